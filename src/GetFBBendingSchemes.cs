/*
 * Builds bending-scheme drawings for flat-bar stiffener breps, one layout page per stiffener, as a
 * Rhino command. RunCommand collects the selection, or every qualifying brep when Enter is
 * pressed, and passes it to getSchemes. For each stiffener, getSchemes calls getSliceScheme to
 * project and align a side outline, addTopsideLook to add an unrolled top view, addBendInstScheme
 * for bend marks, addLayout for a scaled detail page, then the info table and legend, and
 * optionally copies the page content into model space. Shared state sits in persisted Settings, a
 * scheme counter stored in the document strings, and two static fields that helper methods set and
 * read in a fixed order.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Input.Custom;
using Rhino.Input;
using TalnoLor.Logic.Handlers;
using Rhino.Display;
using System.Drawing;
using Line = Rhino.Geometry.Line;
using Point = Rhino.Geometry.Point;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using TalnoLor.Logic.Extensions;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using System.Data.Entity;
using System.Globalization;

namespace TalnoLor
{
    [CommandStyle(Style.ScriptRunner)]
    public partial class CmdGetFBBendingSchemes : Rhino.Commands.Command
    {
        /// <summary>
        /// Set by the constructor. Every new instance replaces it, so Instance returns the most
        /// recently constructed command.
        /// </summary>
        static CmdGetFBBendingSchemes _instance;
        /// <summary>
        /// Holds the id of the text most recently added by addText. AddTableRow reads it right
        /// after each addText call to collect the cell text ids, so the two calls must stay paired.
        /// </summary>
        static Guid globalTextGuid;
        /// <summary>
        /// Stores the layout scale passed to setTextsToLegend so the two legend fillers that do not
        /// take a scale argument can still print it when the zoom type is not Manual.
        /// </summary>
        static double legendDetailScale;
        public CmdGetFBBendingSchemes()
        {
            _instance = this;
        }
    
        ///<summary>The only instance of the CmdGetFBBendingSchemes command.</summary>
        public static CmdGetFBBendingSchemes Instance
        {
            get { return _instance; }
        }
    
        public override string EnglishName
        {
            get { return "nsGetFBBendingSchemes"; }
        }
    
        /// <summary>
        /// Loops on the object prompt until the user selects breps, presses Enter, or cancels.
        /// Option clicks only change Settings and restart the prompt. The chosen objects then go to
        /// getSchemes and the views are redrawn.
        /// </summary>
        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            RhinoObject[] brepObjs = null;
            while (true)
            {
                // A new getter is built on each pass so the option labels show the values just
                // saved by getOptions.
                GetObject getOption = new GetObject();
                getOption.SetCommandPrompt("Select faceplates or press enter without selection to create schemes for all..");
                getOption.GeometryFilter = Rhino.DocObjects.ObjectType.Brep;
                // Pressing Enter with nothing selected ends the loop with brepObjs still null,
                // which later selects every qualifying brep in the document.
                getOption.AcceptNothing(true);
                // Option indices are 1-based in the order added, so ZoomType through
                // BendRadiusUpperBound are always 1 to 5. getOptions relies on this order.
                getOption.AddOption("ZoomType", Settings.Default.fbSchemeZoomType, false);
                getOption.AddOption("CurvePrintWidth", Settings.Default.fbSchemePrintWidth.ToString(CultureInfo.InvariantCulture), false); 
                getOption.AddOption("DimPrintWidth", Settings.Default.fbSchemeDimPrintWidth.ToString(CultureInfo.InvariantCulture), false);
                getOption.AddOption("CopyLayoutsToModel", Settings.Default.fbSchemeCopyLayoutToModel, false);
                getOption.AddOption("BendRadiusUpperBound", Settings.Default.fbBendArcRadiusUpperBound.ToString(CultureInfo.InvariantCulture), false); 

                // DimScale and DetailScale appear only in Manual zoom mode. This shifts the
                // indices of LayoutSize and Legend, which is why getOptions matches indices 6 to 9
                // by option name instead.
                if (Settings.Default.fbSchemeZoomType == "Manual") getOption.AddOption("DimScale", Settings.Default.fbSchemeDimScale.ToString(CultureInfo.InvariantCulture), false);
                if (Settings.Default.fbSchemeZoomType == "Manual") getOption.AddOption("DetailScale", Settings.Default.fbSchemeScale.ToString(CultureInfo.InvariantCulture), false);

                getOption.AddOption("LayoutSize", Settings.Default.fbSchemeLayoutSize, false);
                // The Legend option is offered only when companyCodeID is 0. With any other code
                // the legend style stays at its saved value.
                if(csDbConfig.companyCodeID == 0)getOption.AddOption("Legend", Settings.Default.fbSchemeLegend.ToString(), false);
                
                // GetMultiple(1, 0) requires at least one object and sets no upper limit.
                GetResult res = getOption.GetMultiple(1, 0);
                if (res == GetResult.Option)
                {
                    // After an option is handled, the loop rebuilds the prompt with the updated
                    // settings.
                    getOptions(getOption);
                }
                else if (res == GetResult.Object) { brepObjs = getOption.Objects().Select(r => r.Object()).ToArray(); brepObjs = FilterOrderFBs(brepObjs).ToArray(); break; }
                else if (res == GetResult.Nothing) break;
                else return Rhino.Commands.Result.Cancel;
            }
            
            // Selected objects have already passed through FilterOrderFBs. Only the Enter path
            // reaches getFBObjects, which applies the same filter and ordering to every brep in
            // the document.
            brepObjs = brepObjs ?? getFBObjects(doc);
            getSchemes(brepObjs, doc);
         
            doc.Views.Redraw();
            return Rhino.Commands.Result.Success;

        }

        /// <summary>
        /// Dispatches on the 1-based option index. Cases 1 to 5 map to fixed options. Number
        /// prompts start from the saved value and save whatever value the prompt leaves in the
        /// variable.
        /// </summary>
        private void getOptions(GetObject getOption)
        {
            switch (getOption.OptionIndex())
            {
                case 1: switchSchemeZoomType(); break;
                case 2: double printWidth = Settings.Default.fbSchemePrintWidth; RhinoGet.GetNumber("Curve Print Width", true, ref printWidth); Settings.Default.fbSchemePrintWidth = printWidth; Settings.Default.Save(); break;
                case 3: double dimPrintWidth = Settings.Default.fbSchemeDimPrintWidth; RhinoGet.GetNumber("Dim Print Width", true, ref dimPrintWidth); Settings.Default.fbSchemeDimPrintWidth = dimPrintWidth; Settings.Default.Save(); break;
                case 4: if (Settings.Default.fbSchemeCopyLayoutToModel == "Yes") Settings.Default.fbSchemeCopyLayoutToModel = "No"; else Settings.Default.fbSchemeCopyLayoutToModel = "Yes"; Settings.Default.Save(); break;
                // The bend radius bound is read and stored as an integer, unlike the other numeric
                // options, which are doubles.
                case 5: int radiusLimit = Settings.Default.fbBendArcRadiusUpperBound; RhinoGet.GetInteger("Bending Radius Upper Bound", true, ref radiusLimit); Settings.Default.fbBendArcRadiusUpperBound= radiusLimit; Settings.Default.Save(); break;
                // Index 6 can be DimScale, LayoutSize or Legend depending on zoom mode and company
                // code, so the option name decides. Any name not matched falls through to the
                // legend cycle.
                case 6: if (getOption.Option().EnglishName == "DimScale") getDimScale();else if (getOption.Option().EnglishName == "DetailScale") getDetailScale();else if (getOption.Option().EnglishName == "LayoutSize") switchSizeOption();else switchLegendOption(); break;
                case 7: if (getOption.Option().EnglishName == "DimScale") getDimScale();else if (getOption.Option().EnglishName == "DetailScale") getDetailScale();else if (getOption.Option().EnglishName == "LayoutSize") switchSizeOption();else switchLegendOption(); break;
                case 8: if (getOption.Option().EnglishName == "DimScale") getDimScale();else if (getOption.Option().EnglishName == "DetailScale") getDetailScale();else if (getOption.Option().EnglishName == "LayoutSize") switchSizeOption();else switchLegendOption(); break;
                case 9: if (getOption.Option().EnglishName == "DimScale") getDimScale();else if (getOption.Option().EnglishName == "DetailScale") getDetailScale();else if (getOption.Option().EnglishName == "LayoutSize") switchSizeOption();else switchLegendOption(); break;
            }
        }

        /// <summary>
        /// Cycles Manual to Auto to FromList and back to Manual. Any unrecognised stored value
        /// becomes Manual.
        /// </summary>
        static internal void switchSchemeZoomType()
        {
            if (Settings.Default.fbSchemeZoomType == "Manual") Settings.Default.fbSchemeZoomType = "Auto";
            else if (Settings.Default.fbSchemeZoomType == "Auto") Settings.Default.fbSchemeZoomType = "FromList";
            else Settings.Default.fbSchemeZoomType = "Manual";

            // Settings are persisted immediately so the next prompt pass and later runs see the
            // new mode.
            Settings.Default.Save();
        }

        /// <summary>
        /// Manual-mode detail scale, applied by addLayout as the model-to-page ratio and printed in
        /// the legend scale text.
        /// </summary>
        void getDetailScale()
        {
            double floatingScale = Settings.Default.fbSchemeScale;
            RhinoGet.GetNumber("Detail Scale", true, ref floatingScale);
            Settings.Default.fbSchemeScale = floatingScale;
            Settings.Default.Save();
        }

        /// <summary>
        /// Manual dimension scale, also used as the DimensionScale of the START and END labels in
        /// AddLabelsForTopsideLook.
        /// </summary>
        void getDimScale()
        {
            double dimscale = Settings.Default.fbSchemeDimScale;
            RhinoGet.GetNumber("Dimension Scale", true, ref dimscale);
            Settings.Default.fbSchemeDimScale = dimscale;
            Settings.Default.Save();
        }

        /// <summary>
        /// Cycles A1 to A2 to A3 to A4 and back to A1. Any other value becomes A1. The size drives
        /// page size, table offsets and the names of the database legend groups.
        /// </summary>
        static internal void switchSizeOption()
        {
            if (Settings.Default.fbSchemeLayoutSize == "A1") Settings.Default.fbSchemeLayoutSize = "A2";
            else if (Settings.Default.fbSchemeLayoutSize == "A2") Settings.Default.fbSchemeLayoutSize = "A3";
            else if (Settings.Default.fbSchemeLayoutSize == "A3") Settings.Default.fbSchemeLayoutSize = "A4";
            else Settings.Default.fbSchemeLayoutSize = "A1";

            Settings.Default.Save();
        }

        /// <summary>
        /// Steps through Standard and five named legend variants in a fixed cycle back to Standard.
        /// A stored value outside the cycle is left unchanged and only saved again.
        /// </summary>
        void switchLegendOption()
        {
            if (Settings.Default.fbSchemeLegend == "Standard") Settings.Default.fbSchemeLegend = "Welmetia";
            else if (Settings.Default.fbSchemeLegend == "Welmetia") Settings.Default.fbSchemeLegend = "Calsavio";
            else if (Settings.Default.fbSchemeLegend == "Calsavio") Settings.Default.fbSchemeLegend = "StudioSoldelin";
            else if (Settings.Default.fbSchemeLegend == "StudioSoldelin") Settings.Default.fbSchemeLegend = "Falcon";
            else if (Settings.Default.fbSchemeLegend == "Falcon") Settings.Default.fbSchemeLegend = "JalvirenShipyard";
            else if (Settings.Default.fbSchemeLegend == "JalvirenShipyard") Settings.Default.fbSchemeLegend = "Standard";

            Settings.Default.Save();
        }

        /// <summary>
        /// Resolves the stiffener records, then builds one scheme per record in order. Each pass is
        /// wrapped in try/catch, so a failing stiffener is logged and skipped while the rest
        /// continue. Pages are renumbered and the first page is closed at the end.
        /// </summary>
        private void getSchemes(RhinoObject[] fbObjs, RhinoDoc doc)
        {
           
            List<RhinoObject> fbObjList = fbObjs.ToList();
            // Straight stiffeners are removed here. An empty result ends the method before any
            // page or counter change.
            List<csStiffener> stiffeners = GetStiffenerObjsAndFilterStraights(fbObjList);
            if (stiffeners.Count == 0) return;
            // A copy of the first stiffener is placed at the front, so that stiffener is processed
            // twice. The page from the first successful pass becomes lastPageView and is closed at
            // the end, and that pass is also excluded from CopyLayoutToModel.
            stiffeners.Insert(0, new csStiffener(stiffeners[0]));
            // Counts the objects passed in, including any straight ones dropped above. This total
            // appears in a legend's "counter of total" text.
            int totalFbCount = fbObjs.Count();
            // Starts from the counter stored in the document. Because it is incremented before
            // each scheme, a new document's first scheme gets counter 2.
            int counter = getCounterFromDocStr(ref doc);
            int innerCounter = 1;
            List<RhinoPageView> rhinoPageviews = new List<RhinoPageView>();
            RhinoPageView lastPageView = null;
            Point3d legendCopiedPt = Point3d.Origin;
            foreach (csStiffener stfner in stiffeners)
            {
                try
                {
                    // The counter is raised and persisted even if this pass later fails or skips,
                    // so counters can have gaps.
                    increaseFbSchemeCounter(ref counter, ref doc);
                    // Activates the first view in the document's view table before model geometry
                    // is created, because the previous pass left a layout page active.
                    RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                    RhinoDoc.ActiveDoc.Views.Redraw();

                    var schemeInfos = getSliceScheme(stfner);
                    List<Guid> schemeGuids = schemeInfos.Item1;
                    string material = schemeInfos.Item2;
                    string startCut = schemeInfos.Item3;
                    string endCut = schemeInfos.Item4;
                    string profileNumber = schemeInfos.Item5;
                    string startExt = schemeInfos.Item6;
                    string endExt = schemeInfos.Item7;
                    Curve topsideCurve = schemeInfos.Item8.Item1;
                    Curve midCrv = schemeInfos.Item8.Item2;
                    Point3d startRefPt = schemeInfos.Item8.Item3;
                    // getSliceScheme returns null guids when the sweep curve meets no face of the
                    // container part. In that case this stiffener gets no page.
                    if (schemeGuids == null) continue;

                    // The topside view and bend marks are appended to the same guid list.
                    // addLayout later frames and moves all of them together.
                    schemeGuids = addTopsideLook(schemeGuids, counter, stfner, topsideCurve, startRefPt);

                    // The merged straight and arc pieces of the trimmed mid curve become bend
                    // marks. The returned list replaces schemeGuids.
                    var bendingResults = addBendInstScheme(schemeGuids, midCrv, counter, stfner);
                    schemeGuids = bendingResults.Item1;
                    var length = bendingResults.Item2;
                    // The length stored in the database and printed in the table is the length of
                    // the trimmed mid curve itself.
                    length = midCrv.GetLength();

                    var layoutResult = addLayout(schemeGuids, counter);
                    RhinoPageView pageview = layoutResult.Item1;
                    double scale = layoutResult.Item2;
                    // The custom part name wins over the part id when present. For example,
                    // onPartCustomName "X-7" is shown instead of onPartId.
                    string partName = string.IsNullOrWhiteSpace(stfner.onPartCustomName) ? stfner.onPartId : stfner.onPartCustomName;
                    repoStiffener.UpdateNeutralAxisLength(stfner.recID.ToStr(), length);
                    List<Guid> textTableGuids = addFBInfoTableToLayout(partName, stfner.profile, length, startCut, endCut, string.IsNullOrWhiteSpace(stfner.CustomName) ? profileNumber : stfner.CustomName, startExt, endExt, pageview, material);
                    // The legend receives the layout scale from addLayout. Its ids are merged with
                    // the table ids so CopyLayoutToModel copies both.
                    List<Guid> legendGuids = addLegendToLayout(pageview, totalFbCount, counter, stfner.docObj, stfner.onPartId, scale);
                    legendGuids.AddRange(textTableGuids);

                    // Skipped on the first successful pass, which is the duplicate stiffener.
                    // legendCopiedPt is advanced by reference, so each copy is placed to the right
                    // of the previous one.
                    if (Settings.Default.fbSchemeCopyLayoutToModel == "Yes" && innerCounter != 1)CopyLayoutToModel(schemeGuids, legendGuids, ref legendCopiedPt, scale);
                    exportLayout(pageview, schemeGuids, stfner.docObj);

                    innerCounter++;
                    rhinoPageviews.Add(pageview);
                    // innerCounter counts only successful passes, so lastPageView is the page of
                    // the first pass that did not throw.
                    if (innerCounter == 2) lastPageView = pageview;
                }catch (Exception ex) { csLogger.errLog($"Failed to create the bending scheme of stiffener with number '{stfner.Number}': {ex.Message}"); }
            }

            // Decrements the trailing number of every new page name. For example, A3_4, A3_5 and
            // A3_6 become A3_3, A3_4 and A3_5. The names are built with the current layout size
            // prefix.
            foreach (var item in rhinoPageviews) item.PageName = string.Format(Settings.Default.fbSchemeLayoutSize + "_{0}", Convert.ToInt16(item.PageName.Split('_').Last()) - 1);
            // Closes the page of the duplicated first stiffener, leaving one page per real
            // stiffener.
            if (lastPageView != null) lastPageView.Close();
        }

        /// <summary>
        /// Maps each brep to its StiffenerID user string, loads the matching records, and keeps
        /// only the records that are not straight.
        /// </summary>
        private List<csStiffener> GetStiffenerObjsAndFilterStraights(List<RhinoObject> fbObjList)
        {
            List<string> docIDs = new List<string>();
            // A missing user string gives null, which is still added to the id list. The try/catch
            // only guards against exceptions thrown while reading attributes.
            foreach (var item in fbObjList) try
                {
                    string stfnerID = item.Attributes.GetUserString("StiffenerID");
                    docIDs.Add(stfnerID);
                }
                catch { }

            List<csStiffener> stiffeners = repoStiffener.getFromIds(docIDs);
            // A null repository result is treated as no stiffeners, so getSchemes returns early.
            if (stiffeners == null) return new List<csStiffener>();

            List<csStiffener> finalStfners = new List<csStiffener>();
            foreach (csStiffener item in stiffeners)
            {
                if (csStiffenerHandler.IsStraight(item))
                { csLogger.log(string.Format("Passing stiffener with number '{0}' since it is straight.", item.Number)); continue; }
                else
                    finalStfners.Add(item);
            }
            return finalStfners;
        }

        /// <summary>
        /// Copies the legend and table objects from the layout into model space. They are placed
        /// with their lower-left corner at leftBottom and scaled by detailScale. Then a copy of the
        /// scheme geometry is centred inside them. leftBottom is moved to the right for the next
        /// call.
        /// </summary>
        private void CopyLayoutToModel(List<Guid> allViewGuids, List<Guid> layoutGuids, ref Point3d leftBottom, double detailScale)
        {
            RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<Guid> copiedGuids = new List<Guid>();
            foreach (Guid layoutGuid in layoutGuids)
            {
                RhinoObject layoutRhinObj = new ObjRef(layoutGuid).Object();
                if (layoutRhinObj == null) continue;
                ObjectAttributes atts = layoutRhinObj.Attributes;
                // The copy is attached to the first view's viewport instead of the page, so it
                // becomes model geometry.
                atts.ViewportId = RhinoDoc.ActiveDoc.Views.FirstOrDefault().ActiveViewportID;
                Guid copiedGuid = doc.Objects.Add(layoutRhinObj.Geometry, atts);
                layoutRhinObj = new ObjRef(copiedGuid).Object();
                // Copied texts get DimensionScale 1 so their size comes only from the scale
                // transform below.
                if (layoutRhinObj is TextObject) { (layoutRhinObj as TextObject).TextGeometry.DimensionScale = 1; }
                layoutRhinObj.CommitChanges();
                copiedGuids.Add(copiedGuid);
            }

            //transform them to insert post pos
            BoundingBox copiedBbx = BoundingBox.Empty;
            foreach (Guid i in copiedGuids) copiedBbx.Union(new ObjRef(i).Geometry().GetBoundingBox(true));
            // Moves the combined bounding box so its minimum corner lands on leftBottom before
            // scaling, so the scale keeps that corner fixed.
            Vector3d v = leftBottom - copiedBbx.Min;
            foreach (Guid i in copiedGuids) doc.Objects.Transform(i, Transform.Translation(v), true);
            // Scaling about leftBottom by the layout scale turns page millimetres into model
            // units. For example, a table 432 wide at scale 20 becomes 8640 wide.
            foreach (Guid i in copiedGuids) doc.Objects.Transform(i, Transform.Scale(leftBottom, detailScale), true);
            // The box is recomputed after scaling so the centring and the next start point use the
            // final size.
            copiedBbx = BoundingBox.Empty;
            foreach (Guid i in copiedGuids) copiedBbx.Union(new ObjRef(i).Geometry().GetBoundingBox(true));
            BoundingBox allViewBbx = BoundingBox.Empty;
            foreach (Guid i in allViewGuids) if (new ObjRef(i).Geometry() != null) allViewBbx.Union(new ObjRef(i).Geometry().GetBoundingBox(true));
            var revBBx = BoundingBox.Empty;
            foreach (Guid i in copiedGuids)
            {
                var rhinObj = new ObjRef(i).Object();
                if (rhinObj.Attributes.Name != "revBcrv" + Settings.Default.fbSchemeLayoutSize) continue;
                revBBx.Union(new ObjRef(i).Geometry().GetBoundingBox(true));
            }

            // The offset that moves the centre of the scheme geometry onto the centre of the
            // copied frame.
            v = copiedBbx.Center - allViewBbx.Center;

            List<Guid> copiedGuids2 = new List<Guid>();
            foreach (Guid allViewGuid in allViewGuids)
            {
                RhinoObject rhinObj = new ObjRef(allViewGuid).Object();
                if (rhinObj == null) continue;
                // The scheme geometry is duplicated with its own attributes. The originals stay
                // where addLayout placed them for the detail view.
                Guid copiedGuid = doc.Objects.Add(rhinObj.Geometry, rhinObj.Attributes);
                copiedGuids2.Add(copiedGuid);
            }

            foreach (Guid i in copiedGuids2)
            {
                doc.Objects.Transform(i, Transform.Translation(v), true);
                // Each copy is also shifted along Z by minus the Z of its own bounding-box centre,
                // so it is centred on the XY plane.
                doc.Objects.Transform(i, Transform.Translation(0, 0, -new ObjRef(i).Geometry().GetBoundingBox(true).Center.Z), true);
            }

            // The next copy starts 250 units right of this frame's right edge, on the X axis. For
            // example, Max.X 9000 gives a start of (9250, 0, 0).
            leftBottom = new Point3d(copiedBbx.Max.X + 250, 0, 0);
        }

        /// <summary>
        /// Increments the counter and writes it back at once, so the stored value always matches
        /// the last scheme started.
        /// </summary>
        private void increaseFbSchemeCounter(ref int counter, ref RhinoDoc doc)
        {
            counter = counter + 1;
            doc.Strings.SetString("TalnoLor", "fbSchemeCounter", counter.ToString());
        }

        /// <summary>
        /// Returns the stored counter, creating it as "1" when the document has none.
        /// Convert.ToInt32 turns the stored text into the number.
        /// </summary>
        private int getCounterFromDocStr(ref RhinoDoc doc)
        {
            string counter = doc.Strings.GetValue("TalnoLor", "fbSchemeCounter");
            if(counter == null) doc.Strings.SetString("TalnoLor", "fbSchemeCounter", "1");
            counter = doc.Strings.GetValue("TalnoLor", "fbSchemeCounter");
            return Convert.ToInt32(counter);
        }

        /// <summary>
        /// Activates the page, loads the legend group named after the current legend style and
        /// layout size from the database, and adds its geometry to the page. It then sets layers
        /// and fills in texts. It returns an empty list when no such group exists.
        /// </summary>
        static internal List<Guid> addLegendToLayout(RhinoPageView pageview, int totalFb, int counter, RhinoObject fbObj, string partId, double scale)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;

            Dictionary<GeometryBase, ObjectAttributes> legendObjs = new Dictionary<GeometryBase, ObjectAttributes>();
            using (steelerEntities ent = new steelerEntities())
            {
                // The group name combines legend style and size. For example, Standard with A3
                // gives FBBendSchemeLegend_Standard_A3.
                Group grp = ent.Group.Where(r => r.Name.Equals("FBBendSchemeLegend" + "_" + Settings.Default.fbSchemeLegend + "_" + Settings.Default.fbSchemeLayoutSize)).FirstOrDefault();
                if(grp == null)
                {
                    csLogger.log("THERE IS NO AVAILABLE OPTION FOR SELECTED TYPE AND LAYOUT SIZE!");
                    return new List<Guid>();
                }
                byte[] bytes = grp.Data;
                // The stored bytes deserialize into a map from geometry to the attributes each
                // piece is added with.
                legendObjs = csMethods.DeserializeFromBytes(bytes) as Dictionary<GeometryBase, ObjectAttributes>;
            }

            // For any nonzero company code, logo objects from a separate group are merged into the
            // same map before anything is added.
            if(csDbConfig.companyCodeID != 0) appendCompanyLogo(ref legendObjs);

            List<Guid> legendGuids = new List<Guid>();
            foreach (var pair in legendObjs)
            {
                pair.Value.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromLayer;
                // Non-logo objects take their colour from the layer. Logo objects keep their
                // stored colour, except for company code 120, where they also switch to layer
                // colour.
                if (pair.Value.GetUserString("NSLogoObject") != "true")
                pair.Value.ColorSource = ObjectColorSource.ColorFromLayer;
                if (csDbConfig.companyCodeID == 120)
                    pair.Value.ColorSource = ObjectColorSource.ColorFromLayer;               
                legendGuids.Add(doc.Objects.Add(pair.Key, pair.Value));
            }

            CmdAddHullBendingParts.setLayerForLegendObjs(legendGuids);
            // Text filling runs after the objects are in the document, because the fillers find
            // them by guid and object name.
            setTextsToLegend(legendGuids, totalFb, counter, fbObj, partId, scale);

            doc.Views.Redraw();
            return legendGuids;
        }

        /// <summary>
        /// Loads the Icon_{company code}_{layout size} group and adds its entries to the legend
        /// map, each tagged NSLogoObject "true" so addLegendToLayout can keep their colours.
        /// Nothing happens if the group is missing.
        /// </summary>
        static internal void appendCompanyLogo(ref Dictionary<GeometryBase,ObjectAttributes> legendObjs)
        {
            using(steelerEntities ent = new steelerEntities())
            {
                string iconName = string.Format("Icon_{0}_{1}", csDbConfig.companyCodeID, Settings.Default.fbSchemeLayoutSize);
                var iconGrp = ent.Group.Where(r => r.Name == iconName).FirstOrDefault();
                if (iconGrp == null) return;
                byte[] bytes = iconGrp.Data; Dictionary<GeometryBase,ObjectAttributes> iconObjs = csMethods.DeserializeFromBytes(bytes) as Dictionary<GeometryBase,ObjectAttributes>;
                foreach(var pair in iconObjs) pair.Value.SetUserString("NSLogoObject", "true");
                foreach (var pair in iconObjs) legendObjs.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Records the scale for the fillers, then picks one by legend style. Two named styles have
        /// their own fillers. Every other value, Standard included, uses the filler that also takes
        /// the part id and scale.
        /// </summary>
        private static void setTextsToLegend(List<Guid> legendGuids, int totalFb, int counter, RhinoObject fbObj, string partId, double scale)
        {
            legendDetailScale = scale;
            if (Settings.Default.fbSchemeLegend == "Welmetia") setWelmetiaLegendTexts(legendGuids, totalFb, counter, fbObj);
            else if (Settings.Default.fbSchemeLegend == "Calsavio") setCalsavioLegendTexts(legendGuids, totalFb, counter, fbObj);
            else setStudioSoldelinLegendTexts(legendGuids, totalFb, counter, fbObj, partId, scale);
        }

        /// <summary>
        /// Fills texts found by object name: the date, the block from the part id, project data, a
        /// title, the scale and page-number fields. It then restyles every text from its own user
        /// strings. Name lookups that find nothing are skipped, except fbLegendSheet2, which is
        /// expected whenever fbLegendSheet1 exists.
        /// </summary>
        static private void setStudioSoldelinLegendTexts(List<Guid> legendGuids, int totalFb, int counter, RhinoObject fbObj, string partId, double scale)
        {
            var stfnerNumber = fbObj.Attributes.GetUserString("NSStiffenerNumber");
            var customName = fbObj.Attributes.GetUserString("NSCustomPartName");
            // The number falls back to StiffenerID when NSStiffenerNumber is blank. A non-blank
            // NSCustomPartName then overrides both.
            if (string.IsNullOrWhiteSpace(stfnerNumber)) stfnerNumber = fbObj.Attributes.GetUserString("StiffenerID");
            stfnerNumber = string.IsNullOrWhiteSpace(customName) ? stfnerNumber : customName;

            List<RhinoObject> legendObjs = legendGuids.Select(r => new ObjRef(r).Object()).ToList();
            RhinoObject[] revision = legendObjs.Where(r => r.Name == "fbLegendDate").ToArray();
            foreach (var item in revision)
            {
                (item as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
                item.CommitChanges();
            }

            RhinoObject[] blockName = legendObjs.Where(r => r.Name == "BlockName").ToArray();
            foreach (var item in blockName)
            {
                (item as TextObject).TextGeometry.Text = partId.Split('-')[0];
                item.CommitChanges();
            }

            RhinoObject[] shipyard = legendObjs.Where(r => r.Name == "Shipyard").ToArray();
            foreach (var item in shipyard)
            {
                (item as TextObject).TextGeometry.Text = Settings.Default.activeProjectShipyard;
                item.CommitChanges();
            }

            RhinoObject[] partIDKey = legendObjs.Where(r => r.Name == "PartIDKey").ToArray();
            foreach (var item in partIDKey)
            {
                (item as TextObject).TextGeometry.Text = "Profile Number";
                item.CommitChanges();
            }
            RhinoObject[] partID = legendObjs.Where(r => r.Name == "PartID").ToArray();
            foreach (var item in partID)
            {
                (item as TextObject).TextGeometry.Text = stfnerNumber;
                item.CommitChanges();
            }

            RhinoObject titleTextObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendTitle");
            if (titleTextObj != null)
            {
                (titleTextObj as TextObject).TextGeometry.Text = stfnerNumber + " FB BENDING SCHEME";
                titleTextObj.CommitChanges();
            }

            RhinoObject projectObj = legendObjs.FirstOrDefault(r => r.Name == "Project");
            if (projectObj != null)
            {
                (projectObj as TextObject).TextGeometry.Text = Settings.Default.activeproject;
                projectObj.CommitChanges();
            }

            RhinoObject dwgNameObj = legendObjs.FirstOrDefault(r => r.Name == "Drawing");
            if (dwgNameObj != null)
            {
                (dwgNameObj as TextObject).TextGeometry.Text = stfnerNumber + " FB BENDING SCHEME";
                dwgNameObj.CommitChanges();
            }

            RhinoObject scaleObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendScale");
            if (scaleObj != null)
            {
                (scaleObj as TextObject).TextGeometry.Text = "1 : " + (Settings.Default.fbSchemeZoomType != "Manual" ? scale.ToString(CultureInfo.InvariantCulture) : Settings.Default.fbSchemeScale.ToString(CultureInfo.InvariantCulture));
                scaleObj.CommitChanges();
            }

            RhinoObject sheetObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");
            if (sheetObj != null)
            {
                var item = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");
                (item as TextObject).TextGeometry.Text = "%<pagenumber>% / %<Numpages>%";
                item.CommitChanges();
            }
            else
                {
                    RhinoObject pageNumber = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet1");
                if(pageNumber != null)
                {
                    (pageNumber as TextObject).TextGeometry.Text = "%<pagenumber>%";
                    pageNumber.CommitChanges();

                    RhinoObject numpages = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet2");
                    (numpages as TextObject).TextGeometry.Text = "%<Numpages>%";
                    numpages.CommitChanges();
                }
            }

            //Assign same font format with footer (universal)
            foreach (var item in legendObjs)
            {
                // For each text, a temporary text in the stored NDTextFontFamilyName family is
                // created only to obtain a Font object, then deleted. Every legend text must carry
                // NDTextHeight, because it is parsed with the invariant culture.
                TextObject textOgj = item as TextObject; if (textOgj == null) continue;
                Guid temp = RhinoDoc.ActiveDoc.Objects.AddText("test", Plane.WorldXY, 1, item.Attributes.GetUserString("NDTextFontFamilyName"), false, false);
                Rhino.DocObjects.Font font = (new ObjRef(temp).Object() as TextObject).TextGeometry.Font;
                textOgj.TextGeometry.Font = font;
                textOgj.TextGeometry.TextHeight = double.Parse(item.Attributes.GetUserString("NDTextHeight"), CultureInfo.InvariantCulture);
                // Unknown or missing justification names become MiddleCenter through
                // getJustificationFromStr.
                textOgj.TextGeometry.Justification = getJustificationFromStr(item.Attributes.GetUserString("NDTextJustification"));
                textOgj.CommitChanges();
                item.CommitChanges();
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(temp), true, true);
                
            }


        }

        /// <summary>
        /// Exact, case-sensitive match of a stored name to the TextJustification member of the same
        /// name. For example, "bottomleft" or null falls to MiddleCenter.
        /// </summary>
        static internal TextJustification getJustificationFromStr(string str)
        {
            if (str == "Bottom")
                return TextJustification.Bottom;
            else if (str == "BottomCenter")
                return TextJustification.BottomCenter;
            else if (str == "BottomLeft")
                return TextJustification.BottomLeft;
            else if (str == "BottomRight")
                return TextJustification.BottomRight;
            else if (str == "Center")
                return TextJustification.Center;
            else if (str == "Left")
                return TextJustification.Left;
            else if (str == "Middle")
                return TextJustification.Middle;
            else if (str == "MiddleCenter")
                return TextJustification.MiddleCenter;
            else if (str == "MiddleLeft")
                return TextJustification.MiddleLeft;
            else if (str == "MiddleRight")
                return TextJustification.MiddleRight;
            else if (str == "None")
                return TextJustification.None;
            else if (str == "Right")
                return TextJustification.Right;
            else if (str == "Top")
                return TextJustification.Top;
            else if (str == "TopCenter")
                return TextJustification.TopCenter;
            else if (str == "TopLeft")
                return TextJustification.TopLeft;
            else if (str == "TopRight")
                return TextJustification.TopRight;
            else
                return TextJustification.MiddleCenter;
        }

        /// <summary>
        /// Expects texts named fbLegendDate, Date, fbLegendScale and fbLegendSheet in the legend.
        /// It sets dates, scale and page fields, then gives every text height 1.5 and MiddleLeft,
        /// followed by content-based overrides. Finally it moves the lowest DRAWN BY text.
        /// </summary>
        static private void setCalsavioLegendTexts(List<Guid> legendGuids, int totalFb, int counter, RhinoObject fbObj)
        {
            List<RhinoObject> legendObjs = legendGuids.Select(r => new ObjRef(r).Object()).ToList();

            //Find and set revision
            RhinoObject revision = legendObjs.FirstOrDefault(r => r.Name == "fbLegendDate");

            (revision as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
            revision.CommitChanges();

            RhinoObject version2 = legendObjs.FirstOrDefault(r => r.Name == "Date");

            (version2 as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
            version2.CommitChanges();

            //Find and set legend scale
            RhinoObject legendScaleObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendScale");

            (legendScaleObj as TextObject).TextGeometry.Text = "1:" + (Settings.Default.fbSchemeZoomType != "Manual" ? legendDetailScale.ToString() : Settings.Default.fbSchemeScale.ToString());
            legendScaleObj.CommitChanges();

            //Find and set legend sheet
            RhinoObject legendSheetObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");

            (legendSheetObj as TextObject).TextGeometry.Text = "%<pagenumber>% / %<Numpages>%";
            legendSheetObj.CommitChanges();

            //Find all the texts and change 
            foreach (var item in legendObjs)
            {
                if (item as TextObject == null) continue;
                (item as TextObject).TextGeometry.TextHeight = 1.5; item.CommitChanges();
                (item as TextObject).TextGeometry.Justification = TextJustification.MiddleLeft; item.CommitChanges();
                // Texts that contain certain fixed marker strings get specific justifications and
                // heights. Each change is committed separately.
                if ((item as TextObject).TextGeometry.Text.Contains("www.velnolio.it"))
                {
                    (item as TextObject).TextGeometry.Justification = TextJustification.TopLeft; item.CommitChanges();
                }
                else if ((item as TextObject).TextGeometry.Text.Contains("TERMINI DI LEGGE E' VIETATA LA") ||
                    (item as TextObject).TextGeometry.Text.Contains("ACCORDING TO LAW IT IS STRICTLY"))
                { (item as TextObject).TextGeometry.Justification = TextJustification.TopCenter; item.CommitChanges(); (item as TextObject).TextGeometry.TextHeight = 1; item.CommitChanges(); }
                else if ((item as TextObject).TextGeometry.Text == "REV" || (item as TextObject).TextGeometry.Text == "DRAWN BY" || (item as TextObject).TextGeometry.Text == "- Caldevo 42M -")
                { (item as TextObject).TextGeometry.Justification = TextJustification.MiddleCenter; item.CommitChanges(); (item as TextObject).TextGeometry.TextHeight = 1.5; item.CommitChanges(); }
                else if ((item as TextObject).TextGeometry.Text.StartsWith("A - ") || (item as TextObject).TextGeometry.Text.StartsWith("B - ") ||
                    (item as TextObject).TextGeometry.Text.StartsWith("C - ") || (item as TextObject).TextGeometry.Text.StartsWith("D - "))
                { (item as TextObject).TextGeometry.Justification = TextJustification.BottomLeft; item.CommitChanges(); (item as TextObject).TextGeometry.TextHeight = 1.5; item.CommitChanges(); }
                else if ((item as TextObject).TextGeometry.Text=="- Profile Bending Schematics -")
                {
                    (item as TextObject).TextGeometry.Justification = TextJustification.MiddleCenter; item.CommitChanges(); (item as TextObject).TextGeometry.TextHeight = 1.5; item.CommitChanges();
                    //assign part id
                    var stfnerNumber = fbObj.Attributes.GetUserString("NSStiffenerNumber");
                    if (string.IsNullOrWhiteSpace(stfnerNumber)) stfnerNumber = fbObj.Attributes.GetUserString("StiffenerID");
                    (item as TextObject).TextGeometry.Text += " " + stfnerNumber + " -";
                    item.CommitChanges();
                }
            }

            // Among the texts that read exactly DRAWN BY, the one with the smallest plane origin Y
            // is moved 5 units in +X. At least one such text must exist.
            var legendObj = legendObjs.Where(r => r as TextObject != null).Where(r=>(r as TextObject).TextGeometry.Text=="DRAWN BY").OrderBy(r => (r as TextObject).TextGeometry.Plane.OriginY).FirstOrDefault();
            Rhino.RhinoDoc.ActiveDoc.Objects.Transform(legendObj.Id, Transform.Translation(new Vector3d (5,0,0)), true);
            legendObj.CommitChanges();
        }

        /// <summary>
        /// Expects texts named fbLegendDate, fbLegendScale, fbLegendSheet and fbLegendDwgNo. It
        /// fills the date, scale, a "counter of total" sheet text and the drawing number, then sets
        /// text height and justification by each text's object colour.
        /// </summary>
        static private void setWelmetiaLegendTexts(List<Guid> legendGuids, int totalFb, int counter, RhinoObject fbObj)
        {
            List<RhinoObject> legendObjs = legendGuids.Select(r => new ObjRef(r).Object()).ToList();
            RhinoObject revision = legendObjs.FirstOrDefault(r => r.Name == "fbLegendDate");
            (revision as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
            revision.CommitChanges();

            RhinoObject legendScaleObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendScale");
            (legendScaleObj as TextObject).TextGeometry.Text = "1:" + (Settings.Default.fbSchemeZoomType != "Manual" ? legendDetailScale.ToString() : Settings.Default.fbSchemeScale.ToString());
            legendScaleObj.CommitChanges();

            RhinoObject totalFbObj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");
            (totalFbObj as TextObject).TextGeometry.Text = counter.ToString() + " of " + totalFb.ToString();
            totalFbObj.CommitChanges();

            RhinoObject dwgNumber = legendObjs.FirstOrDefault(r => r.Name == "fbLegendDwgNo");
            var stfnerNumber = fbObj.Attributes.GetUserString("NSStiffenerNumber");
            if (string.IsNullOrWhiteSpace(stfnerNumber)) stfnerNumber = fbObj.Attributes.GetUserString("StiffenerID");
            (dwgNumber as TextObject).TextGeometry.Text = stfnerNumber;
            dwgNumber.CommitChanges();

            foreach (var item in legendObjs)
            {
                if (item as TextObject == null) continue;
                // Colour classes: mid grey (128,128,128) gets height 1.9, light grey (212,212,212)
                // gets 1.4, and black gets 2.5. All are TopLeft, and other colours are left
                // unchanged.
                bool isPartSays = item.Attributes.ObjectColor.ToArgb() == Color.FromArgb(255, 128, 128, 128).ToArgb() ? true : false;
                bool blr = item.Attributes.ObjectColor == Color.FromArgb(212, 212, 212) ? true : false;
                bool black = item.Attributes.ObjectColor.ToArgb() == Color.Black.ToArgb() ? true : false;

                if (isPartSays)
                {
                    (item as TextObject).TextGeometry.TextHeight = 1.9; item.CommitChanges();
                    (item as TextObject).TextGeometry.Justification = TextJustification.TopLeft; item.CommitChanges();
                }
                else if (blr)
                {
                    (item as TextObject).TextGeometry.TextHeight = 1.4; item.CommitChanges();
                    (item as TextObject).TextGeometry.Justification = TextJustification.TopLeft; item.CommitChanges();
                }
                else if (black)
                {
                    (item as TextObject).TextGeometry.TextHeight = 2.5; item.CommitChanges();
                    (item as TextObject).TextGeometry.Justification = TextJustification.TopLeft; item.CommitChanges();
                    // Within the black texts, two fixed heading strings and the drawing number are
                    // enlarged to height 5.
                    if((item as TextObject).TextGeometry.Text == "WELMETIA" || (item as TextObject).TextGeometry.Text == "PROFILE PLOT" || item.Name == "fbLegendDwgNo")
                    { (item as TextObject).TextGeometry.TextHeight = 5; item.CommitChanges(); }
                }
            }
        }

        /// <summary>
        /// Splits the mid curve into merged lines and arcs, passes them to addBendPts together with
        /// the existing guids, and returns that result with the summed length of the pieces.
        /// </summary>
        private (List<Guid>,double) addBendInstScheme(List<Guid> dimGuids, Curve bendedCrv, int counter, csStiffener stiffenerObj)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            var linesArcs = getLinesArcs(bendedCrv);
          
            return (addBendPts(linesArcs, dimGuids, counter, stiffenerObj), linesArcs.Sum(r => r.GetLength()));
        }

        /// <summary>
        /// Orders the segments from the curve start, then walks them. Line segments are kept, and
        /// each run of consecutive non-line segments that fit one arc is replaced by a single
        /// three-point arc. For example, line, arc part, arc part, line on one circle gives line,
        /// arc, line.
        /// </summary>
        static internal List<Curve> getLinesArcs(Curve bendedCrv)
        {
            double joinTol = 0.1;

            // DuplicateSegments splits the curve at its kinks and joins. getOrderedSegs then
            // chains them end to end, because the merging below only compares neighbours.
            List<Curve> segments = bendedCrv.DuplicateSegments().ToList();
            var most = segments.Sum(r => r.GetLength());
            segments = getOrderedSegs(segments, bendedCrv);
            List<Curve> linesArcs = new List<Curve>();
            for (int i = 0; i < segments.Count; i++)
            {
                if (segments[i] is LineCurve) { linesArcs.Add(segments[i]); continue; }
                else if (i == segments.Count - 1)
                {
                    // A curved last segment is added as an arc when it fits within 0.01, otherwise
                    // as it is.
                    Arc lastArc;
                    bool rslt = segments[i].TryGetArc(out lastArc, 0.01);
                    if (rslt && lastArc.IsValid) linesArcs.Add(lastArc.ToNurbsCurve()); else linesArcs.Add(segments[i]);
                }
                else
                {
                    bool isIncomplete = false;
                    Arc arc = new Arc();
                    // Extends the run from segment i while the segments fit one arc. arc.Radius
                    // stays 0 until at least two segments have merged, which marks a run of one.
                    for (int j = i + 1; j < segments.Count; j++)
                    {
                        if (segments[j] is LineCurve)
                        {
                            // A line ends the run. A single curved segment is converted on its own
                            // with tolerance 0.1. A merged run is added after the loop, and i is
                            // set so the outer loop resumes at the line.
                            if (arc.Radius == 0)
                            {
                                bool rslt = segments[i].TryGetArc(out Arc fff, joinTol);
                                linesArcs.Add(fff.ToNurbsCurve());
                                isIncomplete = false;
                            }
                            else
                            {
                                i = j - 1;
                                isIncomplete = true;
                            }
                            break;
                        }
                        else
                        {
                            bool sameArc = belongsToSameArc(segments, i, j);

                            if (sameArc)
                            {
                                // Rebuilds the arc through the start, the length midpoint and the
                                // end of the joined run. This is the same arc that
                                // belongsToSameArc just accepted.
                                Curve nnn = Curve.JoinCurves(segments.GetRange(i, j - i + 1), joinTol)[0];
                                arc = new Arc(nnn.PointAtStart, nnn.PointAtNormalizedLength(0.5), nnn.PointAtEnd);
                                isIncomplete = true;

                                // The run reached the last segment, so setting i to j makes the
                                // outer loop stop after this arc is added.
                                if (j == segments.Count - 1)
                                    i = j;
                            }
                            else
                            {
                                if (arc.Radius == 0)
                                {
                                    segments[i].TryGetArc(out Arc fff, 0.01);
                                    linesArcs.Add(fff.ToNurbsCurve());
                                    isIncomplete = false;
                                }
                                else
                                {
                                    // The merged arc is emitted, and the outer loop resumes at
                                    // segment j, the first one that did not fit.
                                    linesArcs.Add(arc.ToNurbsCurve());
                                    i = j - 1;
                                    isIncomplete = false;
                                }
                                break;
                            }
                        }
                    }
                    // A run ended by a line or by the end of the list is still pending. It is
                    // added here only if an arc was actually built.
                    if (isIncomplete)
                        if (!(arc.Radius == 0))
                            linesArcs.Add(arc.ToNurbsCurve());
                }
            }
            // Null entries are dropped before the list is returned.
            return linesArcs.Where(r => r != null).ToList();
        }

        /// <summary>
        /// Tests whether segments i..j together follow one circle. They are joined, a three-point
        /// arc is fitted, and each segment must overlap that arc across its full length within 0.1.
        /// </summary>
        static private bool belongsToSameArc(List<Curve> segments, int i, int j)
        {
            double joinTol = 0.1;
            Curve nn = Curve.JoinCurves(segments.GetRange(i, j - i + 1), joinTol)[0];
            Arc ar = new Arc(nn.PointAtStart, nn.PointAtNormalizedLength(0.5), nn.PointAtEnd);
            // If the three points are collinear the arc is invalid, and the test then runs against
            // the joined curve itself.
            if (ar.IsValid) nn = ar.ToNurbsCurve();

            foreach (Curve item in segments.GetRange(i, j - i + 1))
            {
                CurveIntersections crvs = Rhino.Geometry.Intersect.Intersection.CurveCurve(nn, item, joinTol, joinTol);
                IntersectionEvent intrsEvent = crvs.Where(r => r.IsOverlap).FirstOrDefault();
                if (intrsEvent == null) return false;

                Point3d s1 = nn.PointAt(intrsEvent.OverlapA.T0), s2 = nn.PointAt(intrsEvent.OverlapA.T1);
                // Both ends of the overlap found on the arc must lie within 0.1 of an end of the
                // segment, so a segment that only partly follows the arc fails the test.
                if ((item.PointAtStart.DistanceTo(s1) < joinTol || item.PointAtEnd.DistanceTo(s1) < joinTol) &&
                   (item.PointAtStart.DistanceTo(s2) < joinTol || item.PointAtEnd.DistanceTo(s2) < joinTol))
                { continue; }
                else return false;
            }
            return true;
        }

        /// <summary>
        /// Chains segments greedily from the curve start. Each pass finds an unused segment with an
        /// end within 0.1 of the current end and continues from its other end. Segments that never
        /// connect are left out, and reversed segments are kept as they are.
        /// </summary>
        static internal List<Curve> getOrderedSegs(List<Curve> segments, Curve bendedCrv)
        {
            Point3d start = bendedCrv.PointAtStart; List<Curve> ordered = new List<Curve>();
            for (int i = 0; i < segments.Count; i++)
            {
                foreach (Curve item in segments)
                {
                    if (ordered.Contains(item)) continue;
                    else if (item.PointAtStart.DistanceTo(start) < 0.1) { start = item.PointAtEnd; ordered.Add(item); break; }
                    else if (item.PointAtEnd.DistanceTo(start) < 0.1) { start = item.PointAtStart; ordered.Add(item); break; }
                }
            }
            return ordered;
        }

        private Point2d[] getPointArray(List<Curve> linesArcs, int i, Point3d pt, double len)
        {
            // With no earlier piece, the first layout of three points is used: one 200 below pt
            // and two 225 below, offset left by 15 and 35 from pt.X + len.
            if (i == 0) return new Point2d[3] { new Point2d(pt.X + len, pt.Y - 200), new Point2d(pt.X + len - 15, pt.Y - 225), new Point2d(pt.X + len - 35, pt.Y - 225) };

            double requiredChunk = 300;
            double passedLength = 0;
            int count = 0;
            // Counts the curved pieces before i whose summed length stays within 300, skipping
            // pieces that are linear within 0.1. An even count keeps the 225 layout and an odd
            // count moves the last two points to 150 below.
            for (int j = i - 1; j > -1; j--)
            {
                if (linesArcs[j].IsLinear(0.1)) continue;
                passedLength += linesArcs[j].GetLength();
                if (passedLength <= requiredChunk) count++;
                else break;
            }
            if (count % 2 == 0)
                return new Point2d[3] { new Point2d(pt.X + len, pt.Y - 200), new Point2d(pt.X + len - 15, pt.Y - 225), new Point2d(pt.X + len - 35, pt.Y - 225) };

            return new Point2d[3] { new Point2d(pt.X + len, pt.Y - 200), new Point2d(pt.X + len - 15, pt.Y - 150), new Point2d(pt.X + len - 35, pt.Y - 150) };
        }

        /// <summary>
        /// Draws a two-row table, a header and one data row, near the top-left of the active page.
        /// The start height depends on layout size: A1 588, A2 414, A3 291, A4 204. The table ids
        /// are returned with the legend layer applied.
        /// </summary>
        static internal List<Guid> addFBInfoTableToLayout(string partId, string profileType, double length, string cutStart, string cutEnd, string profileNumber, string startExt, string endExt, RhinoPageView pageview, string material)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;
            List<Guid> tableGuids = new List<Guid>();

            int yOffset = 588;
            if (Settings.Default.fbSchemeLayoutSize == "A2") yOffset = 414;
            else if (Settings.Default.fbSchemeLayoutSize == "A3") yOffset = 291;
            else if (Settings.Default.fbSchemeLayoutSize == "A4") yOffset = 204;

            int xOffset = 6;
            var returns = AddTableRow("Item #", "Connected Part Name", "Profile Number", "Qty", "Stock Name", "Length (mm)", "Start Cut", "End Cut", "Start Extension (mm)", "End Extension (mm)", xOffset, yOffset, tableGuids);
            yOffset = returns.Item1;
            tableGuids = returns.Item2;
            // The length is rounded to a whole number with Convert.ToInt32, which rounds halves to
            // even. For example, 1234.5 gives 1234 and 1235.5 gives 1236.
            var returns2 = AddTableRow("1", partId, profileNumber, "1", material + "_" + profileType, Convert.ToInt32(length).ToString(CultureInfo.InvariantCulture), cutStart, cutEnd, startExt, endExt, xOffset, yOffset, tableGuids);
            yOffset = returns2.Item1;
            tableGuids = returns2.Item2;
            CmdAddHullBendingParts.setLayerForLegendObjs(tableGuids);

            return tableGuids;
        }

        /// <summary>
        /// Draws one row of ten cells and returns the y of its bottom edge, so the next row reuses
        /// that edge as its top. The column widths are 2,5,4,1,5,3,4,4,4,4 units, 36 in total,
        /// times cellWidth.
        /// </summary>
        static private (int, List<Guid>) AddTableRow(string s1, string s2, string s3, string s4, string s5, string s6, string s7, string s8, string s9, string s10, int xOffset, int yOffset, List<Guid> tableGuids)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            int xlen1 = 3;
            int xlen2 = 3;
            int fontHeight = 9;
            int cellWidth = 12;
            // For A1 and A2 the row is 9 high, a unit is 12 and text height and padding are 3,
            // giving a row 432 wide. A3 uses 6, 8, 2 and 2. A4 uses 4, 7, 2 and 1.
            if (Settings.Default.fbSchemeLayoutSize == "A4") { fontHeight = 4; cellWidth = 7; xlen2 = 1; xlen1 = 2; }
            if (Settings.Default.fbSchemeLayoutSize == "A3") { fontHeight = 6; cellWidth = 8; xlen2 = 2; xlen1 = 2; }

            int a1 = 2;
            int a2 = 5;
            int a3 = 4;
            int a4 = 1;
            int a5 = 5;
            int a6 = 3;
            int a7 = 4;
            int a8 = 4;
            int a9 = 4;
            int a10 = 4;
            int totalLen = a1 + a2 + a3 + a4 + a5 + a6 + a7 + a8 + a9 + a10;

            var att = new ObjectAttributes();
            att.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            att.PlotWeight = 0.2;
            att.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            att.PlotColor = System.Drawing.Color.Black;

            Line topLine1 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset + totalLen * cellWidth, yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(topLine1, att));

            Line bottomLine1 = new Line(new Point3d(xOffset, yOffset - fontHeight, 0), new Point3d(xOffset + totalLen * cellWidth, yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(bottomLine1, att));

            Line leftLine1 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset, yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(leftLine1, att));

            Line rightLine1 = new Line(new Point3d(xOffset + cellWidth * a1, yOffset, 0), new Point3d(xOffset + cellWidth * a1, yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine1, att));

            Line rightLine2 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine2, att));

            Line rightLine3 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine3, att));

            Line rightLine4 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine4, att));

            Line rightLine5 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine5, att));

            Line rightLine6 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine6, att));

            Line rightLine7 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6 + a7), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6 + a7), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine7, att));

            Line rightLine8 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6 + a7 + a8), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6 + a7 + a8), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine8, att));

            Line rightLine9 = new Line(new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6 + a7 + a8 + a9), yOffset, 0), new Point3d(xOffset + cellWidth * (a1 + a2 + a3 + a4 + a5 + a6 + a7 + a8 + a9), yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine9, att));

            Line rightLine10 = new Line(new Point3d(xOffset + cellWidth * totalLen, yOffset, 0), new Point3d(xOffset + cellWidth * totalLen, yOffset - fontHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(rightLine10, att));

            // Each cell's text is anchored where the row's bottom line meets the vertical line on
            // the cell's left edge, offset by the padding. The id is then read from
            // globalTextGuid.
            addText(s1, bottomLine1, leftLine1, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s2, bottomLine1, rightLine1, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s3, bottomLine1, rightLine2, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s4, bottomLine1, rightLine3, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s5, bottomLine1, rightLine4, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s6, bottomLine1, rightLine5, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s7, bottomLine1, rightLine6, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s8, bottomLine1, rightLine7, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s9, bottomLine1, rightLine8, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);
            addText(s10, bottomLine1, rightLine9, xlen1, xlen2);
            tableGuids.Add(globalTextGuid);

            // The returned value is the bottom of this row. For example, starting at 588 on A1
            // gives 579.
            return (yOffset - fontHeight, tableGuids);
        }

        /// <summary>
        /// Places text at the intersection of a horizontal and a vertical table line, shifted by
        /// padding in X and Y. The plane's Y axis is the reverse of the vertical line's direction,
        /// which points up for lines drawn top to bottom. The new id is published through
        /// globalTextGuid.
        /// </summary>
        static private TextEntity addText(string text, Line h1, Line v1, int textHeight, int padding)
        {
            Rhino.Geometry.Intersect.Intersection.LineLine(h1, v1, out double aParam, out double bParam);

            Point3d intPoint = h1.PointAt(aParam);
            intPoint.X += padding;
            intPoint.Y += padding;
            Plane plane = new Plane(
                    intPoint,
                    h1.Direction,
                    -v1.Direction);
            Guid tempText = Rhino.RhinoDoc.ActiveDoc.Objects.AddText(text, plane, textHeight, "Arial", false, false, TextJustification.BottomLeft);
            globalTextGuid = tempText;
            RhinoObject tempTextObj = RhinoDoc.ActiveDoc.Objects.FindId(tempText);
            // Colour is taken from the layer on screen, while plot colour is forced to black.
            tempTextObj.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
            tempTextObj.Attributes.ObjectColor = Color.Black;
            tempTextObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            tempTextObj.Attributes.PlotColor = Color.Black;
            tempTextObj.CommitChanges();

            return tempTextObj.Geometry as TextEntity;
        }

        /// <summary>
        /// Builds the flattened top view of the stiffener and places it under the side outline. The
        /// stiffener's unbent brep is made from the given curve, and its largest face is unrolled,
        /// or squished when unrolling yields nothing. The result is rotated and mirrored into
        /// reading position, added with the print width, and labelled START and END.
        /// </summary>
        private List<Guid> addTopsideLook(List<Guid> guids, int counter, csStiffener stiffenerObj, Curve midCrv, Point3d startRefPt)
        {
            // The first guid from getSliceScheme serves as the reference curve that rotateTillMinY
            // receives and returns in its new position.
            Curve rotatedCrv = new ObjRef(guids[0]).Curve();

            // Both sweep curves on the stiffener object are replaced by the full offset curve.
            // Later steps in this pass that read them see these replaced curves.
            stiffenerObj.rawSweepCurve = midCrv.DuplicateCurve();
            stiffenerObj.posFilteredSweepCurve = midCrv.DuplicateCurve();
            var brepCurveTuple = csStiffenerDiagramHandler.getNotBendedStiffenerBrep(stiffenerObj, 0);
            var toBeNestedBrep = brepCurveTuple.Item1;
            var refCrv = brepCurveTuple.Item2;
            List<csStiffenerCustomCutout> customCutouts = brepCurveTuple.Item3;


            // The face with the largest area is the one that is unrolled.
            var maxFace = toBeNestedBrep.Faces.OrderByDescending(r => AreaMassProperties.Compute(r, true, false, false, false).Area).FirstOrDefault();
            Curve startRefCrv = GetMaxFaceStartRefEdgeCurve(maxFace);

            var markers = new List<csMarker> { 
                    new csMarker{ 
                        MarkerData = csMethods.serializeCurve(startRefCrv), 
                        RecID = Convert.ToInt32(startRefCrv.GetUserString("NSTempID")), 
                        markingPartID = startRefCrv.GetUserString("nestedPOZ"),
                        userStrings = csUnrollHandler.getUserStringDictionary(startRefCrv),
                    }
                };

            // The left-most edge of the face becomes a marker with RecID 1, so its flattened image
            // comes back in the projected curves and is used below as the start reference.
            var unrollResult = GetPartToNestForm.MakeUnroll(maxFace.DuplicateFace(true), markers, "Unknown", "Unknown", Logic.Enums.csEnum.Throw.Unset);
            Brep[] unrolledBreps = unrollResult.Item1;
            Curve[] unrolledCombinedCurves = unrollResult.Item2;
            if (unrolledBreps.Count() == 0) {
                var squishResults = GetPartToNestForm.MakeSquish(maxFace.ToBrep(), markers, "Unknown", "Unknown", Logic.Enums.csEnum.Throw.Unset);
                unrolledBreps = squishResults.Item1;
                unrolledCombinedCurves = squishResults.Item2;
            }

            Curve[] edges = unrolledBreps[0].Edges.ToArray();
            var rotateTillMinY_results = csMethods.rotateTillMinY(edges, unrolledCombinedCurves.ToList(), rotatedCrv.DuplicateCurve(), customCutouts);
            Curve[] rotatedCrvs = rotateTillMinY_results.Item1;
            List<Curve> projectedCrvs = rotateTillMinY_results.Item2;
            rotatedCrv = rotateTillMinY_results.Item3;
            customCutouts = rotateTillMinY_results.Item4;


            // The first projected curve is the flattened start edge. It is rotated and moved with
            // the outline so it stays on the same end.
            startRefCrv = projectedCrvs[0];
            BoundingBox totalBbx = BoundingBox.Unset;
            foreach (Curve item in rotatedCrvs) totalBbx.Union(item.GetBoundingBox(true));
            // Turns the outline 180 degrees about its box centre, then recomputes the box.
            foreach (Curve item in rotatedCrvs) item.Rotate(Math.PI, Vector3d.ZAxis, totalBbx.Center);
            startRefCrv.Rotate(Math.PI, Vector3d.ZAxis, totalBbx.Center);
            totalBbx = BoundingBox.Unset;
            foreach (Curve item in rotatedCrvs) totalBbx.Union(item.GetBoundingBox(true));

            // Finds the point of the reference curve nearest a far-left point in this counter's
            // band. The outline's top-left corner is then placed 400 below it.
            double tt; rotatedCrv.ClosestPoint(new Point3d(-999999, counter * 5000, 0), out tt);
            Point3d clstPt = rotatedCrv.PointAt(tt);
            Vector3d v = new Point3d(clstPt.X, clstPt.Y - 400, 0) - new Point3d(totalBbx.Min.X, totalBbx.Max.Y, 0);
            startRefCrv.Translate(v);

            totalBbx = BoundingBox.Unset;
            foreach (Curve item in rotatedCrvs) { item.Translate(v); totalBbx.Union(item.GetBoundingBox(true)); }

            // The flattened start edge lies near the corner at bbox.Min or bbox.Max. If startRefPt
            // is not on that side, the outline is mirrored.
            MirrorCurvesIfReverseSide(ref rotatedCrvs, ref startRefCrv, totalBbx, startRefPt);

            foreach (Curve item in rotatedCrvs)
            {
                guids.Add(Rhino.RhinoDoc.ActiveDoc.Objects.AddCurve(item,
                new ObjectAttributes()
                {
                    PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject,
                    PlotWeight = Settings.Default.fbSchemePrintWidth,
                    PlotColorSource = ObjectPlotColorSource.PlotColorFromObject,
                    PlotColor = System.Drawing.Color.Black
                }));
            }

            AddLabelsForTopsideLook(rotatedCrvs, startRefCrv, ref guids);
            
            return guids;
        }

        /// <summary>
        /// Picks the box corner farther from the start edge's midpoint. If startRefPt is closer to
        /// that midpoint than to that corner, nothing changes. Otherwise all curves and the start
        /// edge are mirrored across the plane through the box centre with X normal, which flips
        /// them left to right.
        /// </summary>
        private void MirrorCurvesIfReverseSide(ref Curve[] rotatedCrvs, ref Curve startRefCrv, BoundingBox bbox, Point3d startRefPt)
        {
            Point3d midPtOfStartCrv = startRefCrv.PointAtNormalizedLength(0.5);
            Point3d clstPtOfBbx = midPtOfStartCrv.DistanceTo(bbox.Min) < midPtOfStartCrv.DistanceTo(bbox.Max) ? bbox.Max : bbox.Min;
            if (startRefPt.DistanceTo(midPtOfStartCrv) < startRefPt.DistanceTo(clstPtOfBbx)) { return; }
            Transform mirror = Transform.Mirror(new Plane(bbox.Center, Vector3d.XAxis));
            // Only the foreach statement loops. The start edge is mirrored once, after all the
            // outline curves.
            foreach (Curve crv in rotatedCrvs) crv.Transform(mirror); startRefCrv.Transform(mirror);
        }

        /// <summary>
        /// Adds two labels 60 above the outline's top, one over its right end and one over its left
        /// end. The right label reads END when the right point is nearer the box centre than the
        /// start edge's midpoint, otherwise START, and the left label gets the other word.
        /// </summary>
        private void AddLabelsForTopsideLook(Curve[] rotatedCrvs, Curve startRefCrv, ref List<Guid> guids)
        {
            BoundingBox bbox = BoundingBox.Empty;
            foreach (Curve crv in rotatedCrvs) bbox.Union(crv.GetBoundingBox(true));
            Point3d midPt1 = new Point3d(bbox.Max.X, bbox.Max.Y + 60, bbox.Center.Z);
            Point3d midPt2 = new Point3d(bbox.Min.X, bbox.Max.Y + 60, bbox.Center.Z);

            var txt = midPt1.DistanceTo(bbox.Center) < midPt1.DistanceTo(startRefCrv.PointAtNormalizedLength(0.5)) ? "END" : "START";
            var txt2 = txt == "START" ? "END" : "START";

            Guid txtGuid = RhinoDoc.ActiveDoc.Objects.AddText(txt, new Plane(midPt1, Vector3d.XAxis, Vector3d.YAxis), 2, "Arial", true, false);
            RhinoObject txtObj = new ObjRef(txtGuid).Object();
            (txtObj as TextObject).TextGeometry.DimensionScale = Settings.Default.fbSchemeDimScale;
            // Both labels carry NSFBSchemeDimText "true" and take DimensionScale from the
            // dimension-scale setting.
            txtObj.Attributes.SetUserString("NSFBSchemeDimText", "true");
            txtObj.CommitChanges();
            guids.Add(txtGuid);

            txtGuid = RhinoDoc.ActiveDoc.Objects.AddText(txt2, new Plane(midPt2, Vector3d.XAxis, Vector3d.YAxis), 2, "Arial", true, false);
            txtObj = new ObjRef(txtGuid).Object();
            (txtObj as TextObject).TextGeometry.DimensionScale = Settings.Default.fbSchemeDimScale;
            txtObj.Attributes.SetUserString("NSFBSchemeDimText", "true");
            txtObj.CommitChanges();

            guids.Add(txtGuid);
        }

        /// <summary>
        /// Returns a copy of the face edge whose midpoint has the smallest X, as a NURBS curve
        /// tagged NSTempID "1". addTopsideLook parses that tag into the marker RecID.
        /// </summary>
        private Curve GetMaxFaceStartRefEdgeCurve(BrepFace maxFace)
        {
            var dummyBrep = maxFace.DuplicateFace(true);
            Curve startRefCrv = (Curve)dummyBrep.Edges.OrderBy(r => r.PointAtNormalizedLength(0.5).X).First();
            startRefCrv = startRefCrv.ToNurbsCurve();
            startRefCrv.SetUserString("NSTempID", "1");
            return startRefCrv;
        }

        private void exportLayout(RhinoPageView pageview, List<Guid> dimGuids, RhinoObject fbObj)
        {
        }

        /// <summary>
        /// Moves all scheme objects to this counter's band at (-999999, counter × 5000) and adds a
        /// page named "{size}_{number}". A Top detail view is fitted to the objects' curve bounding
        /// box at a scale that depends on the zoom type. It returns the page and the computed
        /// scale, or null and 1 when the page cannot be added.
        /// </summary>
        private (RhinoPageView, double) addLayout(List<Guid> dimGuids, int counter)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Every scheme is moved by the same X and by 5000 times its counter in Y, so
            // consecutive counters sit 5000 apart.
            foreach (Guid i in dimGuids) doc.Objects.Transform(i, Transform.Translation(new Vector3d(new Point3d(-999999, counter * 5000, 0))), true);
            doc.ModelSpaceAnnotationScalingEnabled = true;
            doc.LayoutSpaceAnnotationScalingEnabled = false;
            
            ViewportInfo viewportInfo = new ViewportInfo(doc.Views.ActiveView.ActiveViewport);

            doc.PageUnitSystem = UnitSystem.Millimeters;

            var pageviews = doc.Views.GetPageViews();
            // The new page number is one more than the current number of pages. getSchemes later
            // lowers it by one.
            int pageNumber = pageviews == null ? 1 : pageviews.Length + 1;
            int modelScale = 1;
            var pageSizeTuple = csLayoutHandler.getPageSize(Settings.Default.fbSchemeLayoutSize);
            int pageWidth = pageSizeTuple.Item1;
            int pageHeight = pageSizeTuple.Item2;
            RhinoPageView pageview = doc.Views.AddPageView(string.Format(Settings.Default.fbSchemeLayoutSize + "_{0}", pageNumber), pageWidth, pageHeight);
            if (pageview != null)
            {
                
                var cornerTuple = csLayoutHandler.getCornerPts(Settings.Default.fbSchemeLayoutSize);
                Point2d top_left =  cornerTuple.Item1;
                Point2d bottom_right = cornerTuple.Item2;
                DetailViewObject detailView = pageview.AddDetailView("SliceScheme", top_left, bottom_right, Rhino.Display.DefinedViewportProjection.Top);
                detailView.Viewport.DisplayMode = Rhino.Display.DisplayModeDescription.FindByName("Shaded");
                detailView.CommitViewportChanges();
                detailView.CommitChanges();
                if (detailView != null)
                {

                    pageview.SetPageAsActive();
                    pageview.SetActiveDetail(detailView.Id);
                    doc.Objects.UnselectAll();
                    foreach (Guid i in dimGuids) doc.Objects.Select(i, true, true);
                    doc.Views.Redraw();

                    BoundingBox bbox = BoundingBox.Empty;
                    // Only curve objects set the bounding box, so texts and dimensions do not
                    // affect scale or zoom.
                    foreach (Guid i in dimGuids.Where(r => new ObjRef(r).Object().Geometry as Curve != null)) bbox.Union(new ObjRef(i).Object().Geometry.GetBoundingBox(true));

                    double maxLen = new double[2] { bbox.Max.Y - bbox.Min.Y, bbox.Max.X - bbox.Min.X }.Max();
                    // The scale grows with the larger box side. For example, a detail 408 wide
                    // gives a divide factor of 2000, and a longest side of 6000 gives 6000 × 6 /
                    // 2000 = 18.
                    modelScale = Convert.ToInt32(maxLen * ( 6 / getDivideFactor(top_left, bottom_right)));

                    
                    // FromList snaps the computed scale to the closest entry of a scale list.
                    if (Settings.Default.fbSchemeZoomType == "FromList")
                    {
                        modelScale = csStiffenerDiagramHandler.GetClosestScale(modelScale);
                    }
                    // In Auto and FromList modes the detail uses modelScale:1 and the dimension
                    // texts are updated for it. Manual uses the saved detail scale.
                    if (Settings.Default.fbSchemeZoomType != "Manual")
                    {
                        detailView.DetailGeometry.SetScale(modelScale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                        updateDimTextsWithAutoScale(dimGuids, modelScale);
                    }
                    else
                    {
                        detailView.DetailGeometry.SetScale(Settings.Default.fbSchemeScale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                    }

                    detailView.CommitViewportChanges();
                    detailView.CommitChanges();


                    // The zoom runs after the scale is set. The projection is then locked and
                    // committed again, so the page view cannot be panned or zoomed away.
                    bool zoomRslt = detailView.Viewport.ZoomBoundingBox(bbox);

                    var viewportChange = detailView.CommitViewportChanges();

                    var docChange = detailView.CommitChanges();

                    detailView.DetailGeometry.IsProjectionLocked = true;

                    viewportChange = detailView.CommitViewportChanges();

                    docChange = detailView.CommitChanges();
                    pageview.Redraw();
                }
                pageview.SetPageAsActive();
                pageview.Redraw();
                doc.Views.ActiveView = pageview;
                doc.Views.Redraw();
            }

            return (pageview, (double)modelScale);
        }

        /// <summary>
        /// Scales the constant 2000 by the detail width over 408. For example, a width of 204 gives
        /// 1000, which doubles the resulting scale for the same geometry.
        /// </summary>
        static internal double getDivideFactor(Point2d top_left, Point2d bottom_right)
        {
            return 2000 * (bottom_right.X - top_left.X) / 408;
        }

        /// <summary>
        /// Builds the side outline of one stiffener. Its brep edges are projected onto a plane
        /// through the mid tangent and face normal, brought to world XY, turned so the bend bulges
        /// up, and moved by (2300, -2000). It returns the underline guids, the table texts and the
        /// curves used by the later steps. When no face is found, every field is null and the point
        /// is Unset.
        /// </summary>
        private (List<Guid> , string, string, string, string, string, string, (Curve,Curve,Point3d)) getSliceScheme(csStiffener stfner)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double angTol = 0.1;

            // The container part is found by its PartID user string, and the first match's brep is
            // used.
            var projectOnPartLookup = doc.Objects.FindByUserString("PartID", stfner.onPartId, true);
            if (projectOnPartLookup.Count() == 0) csLogger.log("FAILED TO FIND CONTAINER PART{" + stfner.onPartId + "} OF STIFFENER{" + stfner.recID.ToStr() + "}");
            Brep brep = projectOnPartLookup[0].Geometry as Brep;

            Point3d midPt = stfner.rawSweepCurve.PointAtNormalizedLength(0.5);
            BrepFace brepFace = csMethods.getCrvIntBrepFace(brep, stfner.posFilteredSweepCurve.DuplicateCurve());
            if (brepFace == null) return (null, null, null, null, null, null, null, (null, null, Point3d.Unset));
            brepFace.ClosestPoint(midPt, out double v, out double w);
            // newPln takes its normal from the container face at the point nearest the sweep
            // midpoint.
            Plane newPln = new Plane(midPt, brepFace.NormalAt(v, w));

            double mid_t;

            stfner.rawSweepCurve.ClosestPoint(midPt, out mid_t);

            // The plane's X axis is the face normal and its Y axis is the sweep tangent, so it
            // cuts along the bar through its height. Edges projected onto it form the bar's side
            // outline.
            Plane tempPlane = new Plane(newPln.Origin, newPln.Normal, stfner.rawSweepCurve.TangentAt(mid_t));
            
            var projectedResult = GetFBProjectedEdgeCrvs(stfner.docObj, tempPlane, stfner);

            var projectedCrvs = projectedResult.Item1;
            var startRefPt = projectedResult.Item2;
            Curve refCrv = stfner.posFilteredSweepCurve.DuplicateCurve();
            // Maps the plane onto world XY, so the sweep curve, the outline and the start point
            // become planar XY geometry with Z about 0.
            TransformBatch(tempPlane, ref refCrv, ref projectedCrvs, ref startRefPt);

            var outerMidTuple = GetFBMidAndInnerCurve(projectedCrvs, doc);
            Curve outerCrv = outerMidTuple.Item1;
            Curve innerCrv = outerMidTuple.Item2;

            // The full offset of the sweep curve and the piece of it trimmed to the first tween
            // curve's ends are computed. They are later returned for the topside view and the bend
            // marks.
            var midBendOffsetResult = GetOffsetMidCrv(refCrv, stfner, outerCrv);
            Curve midBendCurve = midBendOffsetResult.Item1;
            Curve tempMidBendCurve = midBendOffsetResult.Item2;

            refCrv = innerCrv.DuplicateCurve();


            // Aligns the outline with the concave side up. ApplyConcaveAlignment replaces refCrv
            // with the shorter joined outline curve after alignment.
            ApplyConcaveAlignment(ref projectedCrvs, ref refCrv, ref midBendCurve, ref startRefPt);

            projectedCrvs.ForEach(r => r.Translate(new Vector3d(new Point3d(2300, -2000, 0))));
            refCrv.Translate(new Vector3d(new Point3d(2300, -2000, 0)));
            midBendCurve.Translate(new Vector3d(new Point3d(2300, -2000, 0)));
            startRefPt = startRefPt.Xform(Transform.Translation(new Vector3d(new Point3d(2300, -2000, 0))));

            // The curves are recomputed after all transforms, because the earlier ones were
            // computed before rotation and translation.
            var innerMidTuple = GetFBMidAndInnerCurve(projectedCrvs, doc);
            outerCrv = innerMidTuple.Item1;
            innerCrv = innerMidTuple.Item2;

            string material = stfner.MaterialAbbrv;
            string startCut = "No Cut", endCut = "No Cut";
            if (!string.IsNullOrWhiteSpace(stfner.startCut)) startCut = stfner.startCut;
            if (!string.IsNullOrWhiteSpace(stfner.endCut)) endCut = stfner.endCut;
            string profileNumber = stfner.Number.ToString();
            // A zero extension prints "No Extension", otherwise two decimals. For example, 12.5
            // gives "12.50".
            string startExt = stfner.startExt == 0? "No Extension" : stfner.startExt.ToString("F2");
            string endExt = stfner.endExt == 0? "No Extension" : stfner.endExt.ToString("F2");


            List<Guid> resultInGuids = csMethods.addUnderLines(projectedCrvs.ToArray(), startRefPt, stfner.recID.ToStr(), stfner.Number.ToString(), outerCrv, refCrv);
            return (resultInGuids, material, startCut, endCut, profileNumber, startExt, endExt, (tempMidBendCurve, midBendCurve, startRefPt));
        }
        
        /// <summary>
        /// Applies one plane-to-world-XY transform to the sweep curve, the projected curves and the
        /// start point, so all three stay in the same frame.
        /// </summary>
        private void TransformBatch(Plane newPln, ref Curve posFilteredSweepCurve, ref List<Curve> projectedCrvs, ref Point3d startRefPt)
        {
            Transform xform = Transform.PlaneToPlane(newPln, Plane.WorldXY);
            posFilteredSweepCurve.Transform(xform);
            projectedCrvs.ForEach(r => r.Transform(xform));
            startRefPt = startRefPt.Xform(xform);
        }

        /// <summary>
        /// Offsets the sweep curve by half of height1 to both sides, each with timeout 5. The first
        /// offset that meets midCrv within 0.1 is used, otherwise the opposite one. That offset is
        /// split at the points nearest midCrv's ends, and the piece whose midpoint is nearest the
        /// offset's own midpoint is returned with the full offset.
        /// </summary>
        private (Curve,Curve) GetOffsetMidCrv(Curve posFilteredSweepCurve, csStiffener stfner, Curve midCrv)
        {
            Curve tempCrv1 = csMethods.OffsetWithTimeout(posFilteredSweepCurve, stfner.height1/2, 5, CurveOffsetCornerStyle.None);
            Curve tempCrv2 = csMethods.OffsetWithTimeout(posFilteredSweepCurve, -stfner.height1/2, 5, CurveOffsetCornerStyle.None);
            if (Rhino.Geometry.Intersect.Intersection.CurveCurve(midCrv, tempCrv1, 0.1, 0.1).Any())
            {
                
                Point3d midPt = tempCrv1.PointAtNormalizedLength(0.5);

                tempCrv1.ClosestPoint(midCrv.PointAtStart, out double startT);
                tempCrv1.ClosestPoint(midCrv.PointAtEnd, out double endT);

                // Splitting at two parameters gives up to three pieces. Picking the one whose
                // midpoint is closest to the offset's midpoint keeps the central span between
                // midCrv's ends.
                Curve shortestCrv = tempCrv1.Split(new[] { startT, endT }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First();

                return (shortestCrv, tempCrv1);
            }
            else
            {
                Point3d midPt = tempCrv2.PointAtNormalizedLength(0.5);

                tempCrv2.ClosestPoint(midCrv.PointAtStart, out double startT);
                tempCrv2.ClosestPoint(midCrv.PointAtEnd, out double endT);

                Curve shortestCrv = tempCrv2.Split(new[] { startT, endT }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First();

                return (shortestCrv, tempCrv2);
            }
        }

        /// <summary>
        /// Reduces the projected outline to its two long sides and returns a tween curve between
        /// them plus the shorter side. Curves no longer than 0.1 are dropped, and so are all curves
        /// within 3 of the shortest length. For example, lengths 10, 10, 500, 502 leave 500 and
        /// 502.
        /// </summary>
        private (Curve, Curve) GetFBMidAndInnerCurve(List<Curve> projectedCrvs, RhinoDoc doc)
        {
           
            projectedCrvs = projectedCrvs.Where(r => r.GetLength() > 0.1).ToList();
            var minLen = projectedCrvs.Select(t => t.GetLength()).OrderBy(r => r).Select(r => r).First();
            projectedCrvs = projectedCrvs.Except(projectedCrvs.Where(r => (Math.Abs(r.GetLength() - minLen) < 3))).ToList();

            const double tol = 0.1;
            // With an odd count, the longest remaining curve is dropped so the curves can pair up.
            if (projectedCrvs.Count % 2 != 0) 
            {
                var sorted = projectedCrvs.OrderBy(r => r.GetLength()).ToList();
                var newTemp = sorted.Take(sorted.Count - 1).ToList();
                projectedCrvs = newTemp;
            }
            List<Curve> barCrvs = new List<Curve>();
            Curve longest = null;
            Curve innerCrv = null;
       
            try
            {
                // The join is expected to give two sides. An exception, such as having fewer than
                // two, falls through to the pairwise path below.
                var tempCrvs = Curve.JoinCurves(projectedCrvs, tol);
                innerCrv = RunTweenCmd(tempCrvs, doc);
                var innerCrv2 = RunTweenCmd(tempCrvs, doc , true);

                // Tweens are built without and with flip, and the one whose length is closer to
                // the first side's length is kept.
                if (Math.Abs(innerCrv2.GetLength() - tempCrvs[0].GetLength()) < Math.Abs(innerCrv.GetLength() - tempCrvs[0].GetLength())) innerCrv = innerCrv2.DuplicateCurve();
                // For sides of equal length within 0.1, the one whose midpoint is lower in Y is
                // chosen. Otherwise the shorter side is.
                if (Math.Abs(tempCrvs[0].GetLength() - tempCrvs[1].GetLength()) < tol)
                {
                    if (tempCrvs[0].PointAtNormalizedLength(0.5).Y > tempCrvs[1].PointAtNormalizedLength(0.5).Y) longest = tempCrvs[1];
                    else longest = tempCrvs[0];
                }
                else
                {
                    longest = tempCrvs[0].GetLength() < tempCrvs[1].GetLength() ? tempCrvs[0] : tempCrvs[1];
                }
                
            }
            catch
            {
                // Fallback: curves are tweened in pairs (0,1), (2,3) and so on, and the tweens are
                // joined. The second curves of each pair are joined into the side, unless one does
                // not overlap, in which case the first curve of that pair is joined instead.
                for (int i = 0; i <= projectedCrvs.Count - 2; i += 2)
                {
                    barCrvs.Add(Curve.CreateTweenCurves(projectedCrvs[i], projectedCrvs[i + 1], 1, tol)[0]);

                    if (longest == null) longest = projectedCrvs[i+1].DuplicateCurve();
                    else
                    {
                        var isOverlapping = Rhino.Geometry.Intersect.Intersection.CurveCurve(longest, projectedCrvs[i + 1], tol, tol);
                        if (isOverlapping != null && isOverlapping.Count > 0)
                            longest = Curve.JoinCurves(new[] { longest, projectedCrvs[i + 1] }, tol)[0];
                        else
                            longest = Curve.JoinCurves(new[] { longest, projectedCrvs[i] }, tol)[0];
                    }
                }
                innerCrv = Curve.JoinCurves(barCrvs, tol)[0];
            }
            

            return (innerCrv, longest);
        }

        /// <summary>
        /// Tweens the first two curves with Rhino's TweenCurves command, which is run as a script
        /// on temporary copies. With doFlip the command's Flip option is used. Inputs and outputs
        /// are then deleted, and the first output curve is returned. If no curve results or
        /// anything throws, Curve.CreateTweenCurves is used instead.
        /// </summary>
        private Curve RunTweenCmd(Curve[] joinedProjCrvs, RhinoDoc doc, bool doFlip = false)
        {
            try
            {
                doc.Objects.UnselectAll();
                List<Guid> guids = new List<Guid>();
                guids.Add(doc.Objects.AddCurve(joinedProjCrvs[0]));
                guids.Add(doc.Objects.AddCurve(joinedProjCrvs[1]));
                foreach (var item in guids) doc.Objects.Select(item, true, true);
                doc.Views.Redraw();

                // Every object the script creates gets a runtime serial number between these two
                // readings. That range is how the outputs are found.
                uint firstSerialNumber = RhinoObject.NextRuntimeSerialNumber;
                if (doFlip) RhinoApp.RunScript("_-TweenCurves Number=1 OutputLayer=CurrentLayer MatchMethod=None Flip _enter", false);
                else RhinoApp.RunScript("_-TweenCurves Number=1 OutputLayer=CurrentLayer MatchMethod=None _enter", false);
                uint lastSerialNumber = RhinoObject.NextRuntimeSerialNumber;

                List<RhinoObject> addedObjects = new List<RhinoObject>();
                for (uint s = firstSerialNumber; s < lastSerialNumber; s++)
                {
                    RhinoObject rhinoObj = doc.Objects.Find(s);
                    if (rhinoObj != null) addedObjects.Add(rhinoObj);
                }

                List<Curve> resultCrvs = new List<Curve>();
                foreach (var item in addedObjects)
                {
                    if (item.Geometry is Curve) resultCrvs.Add(item.Geometry as Curve);
                }

                foreach (var item in guids) { try { doc.Objects.Delete(new ObjRef(item), true, true); } catch { } }
                foreach (var item in addedObjects) { try { doc.Objects.Delete(item, true, true); } catch { } }

                // Throwing here sends the empty result to the fallback tween.
                if(resultCrvs.Count == 0) throw new Exception();

                return resultCrvs[0];
            }
            catch
            {
                return Curve.CreateTweenCurves(joinedProjCrvs[0], joinedProjCrvs[1], 1)[0];
            }
            
        }

        /// <summary>
        /// Projects every brep edge onto the section plane and keeps only projections that do not
        /// overlap one already kept. For example, two edges lying one above the other on the
        /// section plane project onto the same line, and only the first is kept. The start point is
        /// also moved onto the plane.
        /// </summary>
        private (List<Curve>, Point3d) GetFBProjectedEdgeCrvs(RhinoObject fbObj, Plane newPln, csStiffener stfner)
        {
            Curve[] edges = ((Brep)fbObj.Geometry).Edges.ToArray();

            List<Curve> projectedCrvs = new List<Curve>();
            foreach (Curve edge in edges)
            {
                var projectedCrv = Curve.ProjectToPlane(edge, newPln);
                projectedCrvs.Add(projectedCrv);
            }
            Point3d startRefPt = GetStartRefPt(stfner);
            startRefPt = newPln.ClosestPoint(startRefPt);

            var finalProjCrvs = new List<Curve>();

            foreach (var nItem in projectedCrvs)
            {
                bool toBeAdded = true;
                foreach (var exItem in finalProjCrvs)
                {
                    var xx = Rhino.Geometry.Intersect.Intersection.CurveCurve(nItem, exItem, 0.1, 0.1);
                    if (xx != null)
                        if (xx.Count > 0)
                            if (xx.Where(r => r.IsOverlap).FirstOrDefault() != null) toBeAdded = false;
                }

                if (toBeAdded) finalProjCrvs.Add(nItem);
            }
                

            return (finalProjCrvs, startRefPt);
        }

        /// <summary>
        /// Returns the end of the positioned sweep curve with the lower X, Y or Z coordinate as set
        /// by refCrvAxis. Any other axis value returns the curve start.
        /// </summary>
        private Point3d GetStartRefPt(csStiffener stfner)
        {
            Point3d startRefPt = new Point3d(stfner.posFilteredSweepCurve.PointAtStart);

            if (stfner.refCrvAxis == "X")
                startRefPt = stfner.posFilteredSweepCurve.PointAtStart.X < stfner.posFilteredSweepCurve.PointAtEnd.X ? new Point3d(stfner.posFilteredSweepCurve.PointAtStart) : new Point3d(stfner.posFilteredSweepCurve.PointAtEnd);
            else if (stfner.refCrvAxis == "Y")
                startRefPt = stfner.posFilteredSweepCurve.PointAtStart.Y < stfner.posFilteredSweepCurve.PointAtEnd.Y ? new Point3d(stfner.posFilteredSweepCurve.PointAtStart) : new Point3d(stfner.posFilteredSweepCurve.PointAtEnd);
            else if (stfner.refCrvAxis == "Z")
                startRefPt = stfner.posFilteredSweepCurve.PointAtStart.Z < stfner.posFilteredSweepCurve.PointAtEnd.Z ? new Point3d(stfner.posFilteredSweepCurve.PointAtStart) : new Point3d(stfner.posFilteredSweepCurve.PointAtEnd);

            return startRefPt;
        }

        private void ApplyEndCuts(ref Curve posFilteredSweepCurve, List<Curve> projectedCrvs)
        {
            var dupCrv = posFilteredSweepCurve.DuplicateCurve();

            List<Curve> projectedCrvs2 = new List<Curve>();
            for (int i = 0; i < projectedCrvs.Count; i++)
            {
                var isOverLap = false;
                foreach (var item in projectedCrvs2)
                {
                    var coverLapEvnet = Rhino.Geometry.Intersect.Intersection.CurveCurve(item, projectedCrvs[i], 0.1, 0.1);
                    var coverLapEvnetValid = coverLapEvnet.Where(r => r.IsOverlap);
                    if (coverLapEvnetValid.FirstOrDefault() != null) { isOverLap = true; break; }
                }

                if (!isOverLap) projectedCrvs2.Add(projectedCrvs[i]);
            }

            var projectedCrvs3 = new List<Curve>();
            foreach (var item in projectedCrvs2)
            {
                var intWithDummy = Rhino.Geometry.Intersect.Intersection.CurveCurve(dupCrv, item, 0.1, 0.1);
                projectedCrvs3.AddRange(intWithDummy.Where(r => r.IsOverlap).Select(r => dupCrv.Trim(r.OverlapA)).ToList());
            }
            List<Curve> finalList = new List<Curve>();
            for (int i = 0; i < projectedCrvs3.Count; i++)
            {
                bool isSame = false;
                foreach (var item in finalList)
                {
                    if (projectedCrvs3[i].PointAtStart.DistanceTo(item.PointAtStart) < 0.1 &&
                       projectedCrvs3[i].PointAtEnd.DistanceTo(item.PointAtEnd) < 0.1)
                    { isSame = true; break; }
                }
                if (!isSame) finalList.Add(projectedCrvs3[i]);
            }

            posFilteredSweepCurve = Curve.JoinCurves(finalList, 0.1)[0];
        }


        /// <summary>
        /// Rotates everything about the sweep start so its chord runs along +X. If the curve sags
        /// below its chord midpoint, a further half turn is applied. The sweep curve is then
        /// replaced by the shorter outline side, and the method runs once more on that curve with
        /// fromRecursion set.
        /// </summary>
        private void ApplyConcaveAlignment(ref List<Curve> projectedCrvs, ref Curve posFilteredSweepCurve, ref Curve midBendCurve, ref Point3d startRefPt, bool fromRecursion = false)
        {
            // VectorAngle gives 0 to π. The sign is flipped when the start is greater than the end
            // by Point3d comparison, which orders by X, then Y, then Z.
            double angle = Vector3d.VectorAngle(posFilteredSweepCurve.PointAtEnd - posFilteredSweepCurve.PointAtStart, new Vector3d(1.0, 0.0, 0.0));
            angle = posFilteredSweepCurve.PointAtStart > posFilteredSweepCurve.PointAtEnd ?  - angle :  angle;

            // For example, a chord from (0,0) to (0,100) has angle π/2. Start is less than end, so
            // the sign stays positive, and rotating by -π/2 moves the end to (100,0).
            ApplyTransforms(angle, posFilteredSweepCurve.PointAtStart, ref projectedCrvs, ref posFilteredSweepCurve, ref midBendCurve,ref startRefPt);

            Curve midCrv = new LineCurve(posFilteredSweepCurve.PointAtStart, posFilteredSweepCurve.PointAtEnd).ToNurbsCurve();
            Point3d midPt = midCrv.PointAtNormalizedLength(0.5);
            posFilteredSweepCurve.ClosestPoint(midPt, out double t);
            Point3d clstPt = posFilteredSweepCurve.PointAt(t);

            // The curve point nearest the chord midpoint shows which side the bend bulges to.
            // Above the chord means the bend already opens upward.
            if (clstPt.Y > midPt.Y)
            {
                Curve outerCrv, innerCrv;
                var outerMidTuple = GetFBMidAndInnerCurve(projectedCrvs, RhinoDoc.ActiveDoc);
                outerCrv = outerMidTuple.Item1;
                posFilteredSweepCurve = outerMidTuple.Item2;

                if (!fromRecursion)
                {
                    ApplyConcaveAlignment(ref projectedCrvs, ref posFilteredSweepCurve, ref midBendCurve, ref startRefPt,true);
                }
            }
            else
            {
                // The half turn puts the bulge above the chord, with the chord now pointing along
                // -X until the recursive call realigns it.
                angle = Math.PI;
                ApplyTransforms(angle, posFilteredSweepCurve.PointAtStart, ref projectedCrvs, ref posFilteredSweepCurve, ref midBendCurve, ref startRefPt);

                Curve outerCrv2, innerCrv2;
                var outerMidTuple2 = GetFBMidAndInnerCurve(projectedCrvs, RhinoDoc.ActiveDoc);
                outerCrv2 = outerMidTuple2.Item1;
                posFilteredSweepCurve = outerMidTuple2.Item2;
                if (!fromRecursion)
                {
                    ApplyConcaveAlignment(ref projectedCrvs, ref posFilteredSweepCurve, ref midBendCurve, ref startRefPt,true);
                }
            }
        }

        /// <summary>
        /// Rotates the outline, sweep curve, mid curve and start point together by -angle about
        /// pointAtStart, so their relative positions are kept.
        /// </summary>
        private void ApplyTransforms(double angle, Point3d pointAtStart, ref List<Curve> projectedCrvs, ref Curve posFilteredSweepCurve, ref Curve midBendCurve, ref Point3d startRefPt)
        {
            Transform rotation = Transform.Rotation(-angle, Vector3d.ZAxis, pointAtStart);

            projectedCrvs.ForEach(r => r.Transform(rotation));
            posFilteredSweepCurve.Transform(rotation);
            midBendCurve.Transform(rotation);
            startRefPt = startRefPt.Xform(rotation);
        }

        private Curve GetLowerSweepCurve(List<Curve> projectedCrvs, Curve posFilteredSweepCurve)
        {
            try
            {
                var filteredCrvs = new List<Curve>(projectedCrvs);
                BoundingBox bbox = BoundingBox.Unset;
                foreach (var item in filteredCrvs) bbox.Union(item.GetBoundingBox(true));

                Point3d topPt = new Point3d(bbox.Center.X, -999999, 0);
                Point3d leftPt = new Point3d(-999999, bbox.Center.Y, 0);
                Point3d rightPt = new Point3d(999999, bbox.Center.Y, 0);

                filteredCrvs[0].ClosestPoint(topPt, out double a);
                Point3d minPtTop = filteredCrvs[0].PointAt(a);
                filteredCrvs[0].ClosestPoint(leftPt, out double b);
                Point3d minPtLeft = filteredCrvs[0].PointAt(b);
                filteredCrvs[0].ClosestPoint(rightPt, out double c);
                Point3d minPtRight = filteredCrvs[0].PointAt(c);
                foreach (var item in filteredCrvs)
                {
                    item.ClosestPoint(topPt, out double aa);
                    Point3d clstPtTop = item.PointAt(aa);
                    item.ClosestPoint(leftPt, out double bb);
                    Point3d clstPtLeft = item.PointAt(bb);
                    item.ClosestPoint(rightPt, out double cc);
                    Point3d clstPtRight = item.PointAt(cc);

                    if (clstPtTop.DistanceTo(topPt) < minPtTop.DistanceTo(topPt))
                        minPtTop = clstPtTop;
                    if (clstPtLeft.DistanceTo(leftPt) < minPtLeft.DistanceTo(leftPt))
                        minPtLeft = clstPtLeft;
                    if (clstPtRight.DistanceTo(rightPt) < minPtRight.DistanceTo(rightPt))
                        minPtRight = clstPtRight;
                }

                Point3d minPt = new Point3d(minPtLeft.X, minPtTop.Y, 0);
                Point3d maxPt = new Point3d(minPtRight.X, minPtTop.Y, 0);

                var horzCrv = new Line(minPt, maxPt).ToNurbsCurve();

                Point3d midPt = horzCrv.PointAtNormalizedLength(0.5);
                List<(Curve, Point3d, double)> divided = new List<(Curve, Point3d, double)>();
                foreach (var item in filteredCrvs)
                {
                    item.ClosestPoint(midPt, out double a1);
                    divided.Add((item, item.PointAt(a1), (item.PointAt(a1)).DistanceTo(midPt)));

                }
                var collidingCurve = divided.OrderBy(r => r.Item3).ThenByDescending(r => r.Item1.GetLength()).First().Item1;
                collidingCurve.ClosestPoint(minPt, out double e1); collidingCurve.ClosestPoint(maxPt, out double e2);
                var splicedCrv = collidingCurve.Split(new[] { e1, e2 });
                divided = new List<(Curve, Point3d, double)>();
                foreach (var item in splicedCrv)
                {
                    item.ClosestPoint(midPt, out double a1);
                    divided.Add((item, item.PointAt(a1), (item.PointAt(a1)).DistanceTo(midPt)));
                }
                return divided.OrderByDescending(r => r.Item1.GetLength()).ThenBy(r => r.Item3).First().Item1;
            }
            catch
            {
                return posFilteredSweepCurve;
            }
        }

        private Curve getBendedCrv(RhinoObject fbObj, Curve refCrv, Plane plane, string startCut, string endCut)
        {
            List<double> removedRegions = new List<double>();

            if (startCut == "FB Snipe End1" || startCut == "FB Snipe End Type2")
            {
                Point3d pt = refCrv.PointAtNormalizedLength(20 / refCrv.GetLength());
                refCrv.ClosestPoint(pt, out double t); removedRegions.Add(t);
            }

            if (endCut == "FB Snipe End1" || endCut == "FB Snipe End Type2")
            {
                Point3d pt = refCrv.PointAtNormalizedLength((refCrv.GetLength() - 20) / refCrv.GetLength());
                refCrv.ClosestPoint(pt, out double t); removedRegions.Add(t);
            }


            if (removedRegions.Count == 0) return refCrv;

            Curve[] segments = refCrv.Split(removedRegions);
            return segments.OrderByDescending(r => r.GetLength()).FirstOrDefault();

        }

        /// <summary>
        /// Takes every brep in the document and applies the same profile filter and part ordering
        /// as a selection.
        /// </summary>
        private RhinoObject[] getFBObjects(RhinoDoc doc)
        {
            RhinoObject[] brepObjs = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.Brep);
            List<RhinoObject> rslt = FilterOrderFBs(brepObjs);
            return rslt.ToArray();
        }

        /// <summary>
        /// Keeps breps whose NSProfile text gives a first dimension larger than the second. The
        /// text is read after the first hyphen and before any plus sign, then split on x. For
        /// example, "FB-100x10" gives 10 and is kept, while "FB-10x100" gives 0.1 and is dropped.
        /// The kept breps are then ordered by part number when stiffener records exist.
        /// </summary>
        private List<RhinoObject> FilterOrderFBs(RhinoObject[] brepObjs)
        {
            List<RhinoObject> fbObjList = new List<RhinoObject>();

            foreach (var item in brepObjs.Where(r => r.Attributes.GetUserString("NSProfile") != null))
            {
                var str = item.Attributes.GetUserString("NSProfile").Split('-')[1].Split('+')[0].Split('x');
                var ratio = (double.Parse(str[0], CultureInfo.InvariantCulture) / double.Parse(str[1], CultureInfo.InvariantCulture));
                if (ratio > 1) fbObjList.Add(item);
            }

            List<csStiffener> stiffeners = repoStiffener.getFromIds(fbObjList.Select(r => r.Attributes.GetUserString("StiffenerID")).ToList());
            // Without records, the filtered list is returned in document order.
            if (stiffeners == null) return fbObjList;
            OrderByPartIDs(ref fbObjList, stiffeners);
            
            return fbObjList;
        }

        /// <summary>
        /// Rebuilds the list from the stiffener records, ordered by the number after the first
        /// hyphen of the custom part name, or of the part id when the custom name is blank. An
        /// unparsable custom name takes a key from 999999 upward. tempCounter rises for every
        /// record, so the fallback key grows with the record's position.
        /// </summary>
        private void OrderByPartIDs(ref List<RhinoObject> fbObjList, List<csStiffener> stiffeners)
        {
            Dictionary<int, RhinoObject> tempDict = new Dictionary<int, RhinoObject>();
            int tempCounter = 999999;
            int prevCounter = 0;
            foreach (var item in stiffeners)
            {
                int containerPartIDNum = -1;
                if(!string.IsNullOrWhiteSpace(item.onPartCustomName))
                {
                    try
                    {
                        containerPartIDNum = Int32.Parse(item.onPartCustomName.Split('-')[1], CultureInfo.InvariantCulture);
                    }
                    catch 
                    {
                        containerPartIDNum = tempCounter;
                    }
                }
                else
                {
                    containerPartIDNum = Int32.Parse(item.onPartId.Split('-')[1], CultureInfo.InvariantCulture);
                }
                
                // On a duplicate key, prevCounter grows until the key is free, and it stays raised
                // for later records. For example, parts numbered 3, 3 and 5 get keys 3, 4 and 6.
                try { tempDict.Add(containerPartIDNum + prevCounter, item.docObj); } catch { while (tempDict.ContainsKey(containerPartIDNum + prevCounter)) prevCounter++; tempDict.Add(containerPartIDNum + prevCounter, item.docObj); }
                tempCounter++;
            }

            // The result holds each record's docObj in ascending key order, so breps without a
            // matching record are no longer in the list.
            fbObjList = tempDict.OrderBy(r => r.Key).Select(r => r.Value).ToList();
        }
    }
}
