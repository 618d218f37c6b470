/*
 * Runs a Rhino command that lets the user pick hull parts and produces bending schemes for them.
 * RunCommand loads the material list, then keeps building a selection prompt whose options show
 * the values stored in Settings.Default. Each option the user picks is applied and saved by
 * getOptionValue, and the prompt is rebuilt, until parts are selected or the prompt ends in some
 * other way. getHullBendingSchemes then branches on the bend type read from distTypes at
 * Settings.Default.distTypesIndex: Marche and OnlyLayout go to createMarcheSchemes, while every
 * other type reorients each part, moves it back to its original bounding-box center, builds
 * supports and adds and exports a layout page.
 */
using TalnoLor.Logic.Objects;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Throw = TalnoLor.Logic.Enums.csEnum.Throw;
using Rhino.Display;

namespace TalnoLor
{
    public partial class CmdAddHullBendingParts : Command
    {
        private static CmdAddHullBendingParts _instance;

        public CmdAddHullBendingParts()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdAddHullBendingParts Instance
        {
            get { return _instance; }
        }
        static Guid globalTextGuid;
        /// <returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName
        {
            get { return "nsAddHullBendingParts"; }
        }

        /// <summary>
        /// Returns Failure when the prompt ends with anything other than a selection or an option,
        /// such as cancel or nothing. Returns Success once getHullBendingSchemes has run on the
        /// selected parts.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // When companyCodeID is non-zero, the bend types become exactly these three, so
            // distTypesIndex must stay in 0..2. When it is zero, distTypes keeps the contents it
            // already has.
            if (csDbConfig.companyCodeID != 0) distTypes = new List<string>() { "Frames", "Custom", "OnlyLayout" };
            // Fills the static materials list before the SupportMaterial list option is built from
            // it below.
            getMaterialsFromDb();
            ObjRef[] selPartRefs = new ObjRef[] { };
            // A new GetObject is built on every pass so that option labels show the values just
            // changed by getOptionValue.
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select defined hull part(s)");
                go.AcceptNothing(false);
                // The spacing options StartSpace, SetStartSpaceToFrame, EndSpace and Interval are
                // left out whenever onlyLayoutFrameTypeSelected returns true.
                if (!onlyLayoutFrameTypeSelected()) go.AddOption("StartSpace", Settings.Default.hullBendStartSpace.ToString());
                if (!onlyLayoutFrameTypeSelected()) go.AddOption("SetStartSpaceToFrame", Settings.Default.hullBendSetStartSpaceToFrame);
                if (!onlyLayoutFrameTypeSelected()) go.AddOption("EndSpace", Settings.Default.hullBendEndSpace.ToString());
                if (!onlyLayoutFrameTypeSelected()) go.AddOption("Interval", Settings.Default.hullBendInterval.ToString());
                go.AddOption("MinSupportHeight", Settings.Default.hullBendMinSupportHeight.ToString());
                go.AddOption("SupportThickness", Settings.Default.hullBendSupportThk.ToString());
                // supportMaterialIndex indexes the materials list loaded from the database, so it
                // has to be within that list's range.
                go.AddOptionList("SupportMaterial", materials, Settings.Default.supportMaterialIndex);
                // sides is indexed by supportSideIndex, which the SupportSide toggle in
                // getOptionValue keeps at 0 or 1.
                go.AddOption("SupportSide", sides[Settings.Default.supportSideIndex]);
                go.AddOption("BendType", distTypes[Settings.Default.distTypesIndex]);
                go.AddOption("LongitudinalContourNumber", Settings.Default.hullBendLongitudeContourNumber.ToString());
                // These five options only appear for the Marche and OnlyLayout types, the same two
                // that getHullBendingSchemes sends to createMarcheSchemes.
                if (distTypes[Settings.Default.distTypesIndex] == "Marche" || distTypes[Settings.Default.distTypesIndex] == "OnlyLayout") go.AddOption("SupportPositions", Settings.Default.onlyLayoutSupportPositions);
                if (distTypes[Settings.Default.distTypesIndex] == "Marche" || distTypes[Settings.Default.distTypesIndex] == "OnlyLayout") go.AddOption("DimensionStepSize", Settings.Default.marcheDimStepSize.ToString());
                if (distTypes[Settings.Default.distTypesIndex] == "Marche" || distTypes[Settings.Default.distTypesIndex] == "OnlyLayout") go.AddOption("LayoutSize", Settings.Default.fbSchemeLayoutSize);
                if (distTypes[Settings.Default.distTypesIndex] == "Marche" || distTypes[Settings.Default.distTypesIndex] == "OnlyLayout") go.AddOption("ZoomType", Settings.Default.fbSchemeZoomType);
                if (distTypes[Settings.Default.distTypesIndex] == "Marche" || distTypes[Settings.Default.distTypesIndex] == "OnlyLayout") go.AddOption("AddMarkersToPart", Settings.Default.onlyLayoutAddMarkersToPart);

                // A minimum of 1 and a maximum of 0 means at least one object and no upper limit,
                // so selPartRefs is never empty after the break below.
                GetResult result = go.GetMultiple(1, 0);

                if (result == GetResult.Object)
                {
                    selPartRefs = go.Objects();
                    break;
                }
                else
                {
                    // After an option is handled, the loop starts again and re-prompts with the
                    // updated settings.
                    if (result == GetResult.Option)
                    {
                        getOptionValue(go.OptionIndex(), go);
                    }
                    else
                    {
                        return Result.Failure;
                    }
                }
            }
            // Every branch reads the settings saved during the prompt loop, not values passed in.
            getHullBendingSchemes(selPartRefs, doc);
            return Result.Success;
        }
        /// <summary>
        /// Replaces the static materials list with every nsMaterial name, sorted alphabetically.
        /// Spaces are turned into underscores before the names become list option values.
        /// </summary>
        internal static void getMaterialsFromDb()
        {
            materials = new List<string>();
            using (steelerEntities db = new steelerEntities())
            {
                materials = db.nsMaterial.OrderBy(r => r.Name).Select(r => r.Name.Replace(" ", "_")).ToList();
            }
        }
        /// <summary>
        /// Dispatches on the option's English name. Integer options prompt with the current value
        /// as the default and write the result back. Text and index options toggle or cycle. Each
        /// case saves Settings.Default right away, so changes persist across runs.
        /// </summary>
        private void getOptionValue(int optIndex, GetObject getObject)
        {
            switch (getObject.Option().EnglishName)
            {
                case "StartSpace":
                    int startSpace = Settings.Default.hullBendStartSpace;
                    // The value entered replaces the stored start space. It is the fallback
                    // spacing that getHullBendingSchemes uses when no frame snap applies.
                    RhinoGet.GetInteger("Start space", true, ref startSpace);
                    Settings.Default.hullBendStartSpace = startSpace;
                    Settings.Default.Save();
                    break;
                case "SetStartSpaceToFrame":
                    // Yes/No flips between the two strings. Any other stored value becomes Yes.
                    if (Settings.Default.hullBendSetStartSpaceToFrame == "Yes")
                        Settings.Default.hullBendSetStartSpaceToFrame = "No";
                    else
                        Settings.Default.hullBendSetStartSpaceToFrame = "Yes";
                    Settings.Default.Save();
                    break;
                case "EndSpace":
                    int endSpace = Settings.Default.hullBendEndSpace;
                    RhinoGet.GetInteger("End space", true, ref endSpace);
                    Settings.Default.hullBendEndSpace = endSpace;
                    Settings.Default.Save();
                    break;
                case "Interval":
                    int interval = Settings.Default.hullBendInterval;
                    RhinoGet.GetInteger("Interval", true, ref interval);
                    Settings.Default.hullBendInterval = interval;
                    Settings.Default.Save();
                    break;
                case "MinSupportHeight":
                    int minSupportHgt = Settings.Default.hullBendMinSupportHeight;
                    RhinoGet.GetInteger("MinSupportHeight", true, ref minSupportHgt);
                    Settings.Default.hullBendMinSupportHeight = minSupportHgt;
                    Settings.Default.Save();
                    break;
                case "SupportThickness":
                    int supportThk = Settings.Default.hullBendSupportThk;
                    RhinoGet.GetInteger("Support Thickness", true, ref supportThk);
                    Settings.Default.hullBendSupportThk = supportThk;
                    Settings.Default.Save();
                    break;
                case "SupportMaterial":
                    // The list option already carries the newly chosen index, so it is stored as
                    // is.
                    Settings.Default.supportMaterialIndex = getObject.Option().CurrentListOptionIndex;
                    Settings.Default.Save();
                    break;
                case "SupportSide":
                    // Keeps supportSideIndex at 0 or 1, the two entries of sides used for the
                    // prompt label.
                    if (Settings.Default.supportSideIndex == 0)
                        Settings.Default.supportSideIndex = 1;
                    else
                        Settings.Default.supportSideIndex = 0;
                    Settings.Default.Save();
                    break;
                case "BendType":
                    // Both branches cycle 0→1→2→0. In this branch an index outside 0..2 stays
                    // unchanged, while the else branch resets any index other than 0 or 1 to 0.
                    if (csDbConfig.companyCodeID == 0)
                    {
                        if (Settings.Default.distTypesIndex == 0)
                            Settings.Default.distTypesIndex = 1;
                        else if (Settings.Default.distTypesIndex == 1)
                            Settings.Default.distTypesIndex = 2;
                        else if (Settings.Default.distTypesIndex == 2)
                            Settings.Default.distTypesIndex = 0;
                    }
                    else
                    {
                        if (Settings.Default.distTypesIndex == 0)
                            Settings.Default.distTypesIndex = 1;
                        else if (Settings.Default.distTypesIndex == 1)
                            Settings.Default.distTypesIndex = 2;
                        else
                            Settings.Default.distTypesIndex = 0;
                    }
                    Settings.Default.Save();
                    break;
                case "LongitudinalContourNumber":
                    int contourNum = Settings.Default.hullBendLongitudeContourNumber;
                    RhinoGet.GetInteger("Longitudinal contour number", true, ref contourNum);
                    Settings.Default.hullBendLongitudeContourNumber = contourNum;
                    Settings.Default.Save();
                    break;
                case "DimensionStepSize":
                    int dimStepSize = Settings.Default.marcheDimStepSize;
                    RhinoGet.GetInteger("Dimension Step Size", true, ref dimStepSize);
                    Settings.Default.marcheDimStepSize = dimStepSize;
                    Settings.Default.Save();
                    break;
                case "LayoutSize":
                    // Layout size and zoom type are switched through CmdGetFBBendingSchemes, so
                    // the setting is shared with that command.
                    CmdGetFBBendingSchemes.switchSizeOption();
                    break;
                case "ZoomType":
                    CmdGetFBBendingSchemes.switchSchemeZoomType();
                    break;
                case "SupportPositions":
                    // Custom and Frame toggle. Any other stored value becomes Custom.
                    if (Settings.Default.onlyLayoutSupportPositions == "Custom")
                        Settings.Default.onlyLayoutSupportPositions = "Frame";
                    else
                        Settings.Default.onlyLayoutSupportPositions = "Custom";
                    Settings.Default.Save();
                    break;
                case "AddMarkersToPart":
                    if (Settings.Default.onlyLayoutAddMarkersToPart == "No")
                        Settings.Default.onlyLayoutAddMarkersToPart = "Yes";
                    else
                        Settings.Default.onlyLayoutAddMarkersToPart = "No";
                    Settings.Default.Save();
                    break;
            }
        }
        /// <summary>
        /// Public and static, so it depends only on the selected references, the document and
        /// Settings.Default. The distTypes entry at distTypesIndex decides which branch runs.
        /// </summary>
        public static void getHullBendingSchemes(ObjRef[] selPartRefs, RhinoDoc doc)
        {
            if (distTypes[Settings.Default.distTypesIndex] == "Marche" || distTypes[Settings.Default.distTypesIndex] == "OnlyLayout")
            {
                createMarcheSchemes(selPartRefs, doc);
            }
            else
            {
                // Custom and the remaining types share the same per-part steps. The difference is
                // where the contour curves come from: Custom computes them on the rotated and
                // moved brep, the other branch on the original brep before rotation.
                if (distTypes[Settings.Default.distTypesIndex] == "Custom")
                {
                    foreach (var selPartRef in selPartRefs)
                    {
                        var partResult = getPartData(selPartRef, doc);
                        bool partIsDefined = partResult.Item1;
                        Brep brepPart = partResult.Item2;
                        Throw @throw = partResult.Item3;
                        string part = partResult.Item4;
                        string material = partResult.Item5;
                        // An undefined part is logged and skipped, so the remaining parts are
                        // still processed.
                        if (!partIsDefined)
                        {
                            csLogger.log("There is a not defined part in selection!");
                            continue;
                        }
                        double startSpacing = Settings.Default.hullBendStartSpace;

                        #region Start space intervallum set for nearest frame
                        // When snapping is on, startSpacing becomes the distance from the part's
                        // lowest-X point to the first frame strictly beyond it. For example, with
                        // minPt.X = 1230 and frames at 1000, 1500 and 2000, it becomes 1500 − 1230
                        // = 270. With no frame beyond, the stored start space stays.
                        if (Settings.Default.hullBendSetStartSpaceToFrame == "Yes")
                        {
                            Point3d vCenter = AreaMassProperties.Compute(brepPart).Centroid;

                            // Projecting a point far in −X at the centroid's Y and Z onto the brep
                            // gives the part's lowest-X point along that line.
                            Point3d minPt = brepPart.ClosestPoint(new Point3d(-999999, vCenter.Y, vCenter.Z));

                            List<csFrame> frames = csFramePositionHandler.ParseCache().Where(r => r.Position > (minPt.X + 0.0)).OrderBy(r => r.Position).ToList();
                            if (frames.Count > 0) startSpacing = frames.First().Position - minPt.X;
                        }
                        #endregion

                        csLogger.log("Processing part {" + part + "}");

                        // Item1 is the bending direction toward the concave side, and Item2 is a
                        // point on the bending axis. originPt is also passed unchanged to
                        // buildSupports later.
                        var concaveVector = getConcaveVector(brepPart, @throw);
                        Vector3d vec = concaveVector.Item1;//hajlitasi irany (konkav oldal)
                        Point3d originPt = concaveVector.Item2;//hajlitasi tengely pontja

                        #region Hullpart hajlitasa a warehousehoz
                        //rotated surface
                        csLogger.log("Rotating part surface for bending {" + part + "}");
                        // An empty curve list is passed because in this branch the contours are
                        // computed only after rotation.
                        var rotateResult = rotateBrepWithOrient(brepPart, vec, originPt, new List<Curve>());
                        var rotatedBrep = rotateResult.Item1;
                        var rotatedPlane = rotateResult.Item2;
                        var firstPln = rotateResult.Item3;
                        var rotatedCntrCrvs = rotateResult.Item4;
                        var curveNames = rotateResult.Item5;

                        // alignPln starts as rotatedPlane mapped onto firstPln. alignForMinYAx
                        // then updates the brep, curve names, curves and planes in place through
                        // ref.
                        var alignPln = rotatedPlane.Clone();
                        alignPln.Transform(Transform.PlaneToPlane(rotatedPlane, firstPln));
                        var tmppln_aligned = Plane.WorldXY;
                        alignForMinYAx(ref rotatedBrep, ref curveNames, ref rotatedCntrCrvs, ref alignPln, ref tmppln_aligned);

                        // Moves the reoriented part so its bounding-box center matches the
                        // selected object's original bounding-box center.
                        var moveResult = MoveToPartCenter(rotatedBrep, rotatedCntrCrvs, selPartRef.Geometry().GetBoundingBox(true).Center, alignPln);
                        rotatedBrep = moveResult.rotatedBrep;
                        rotatedCntrCrvs = moveResult.rotatedCrvs;
                        alignPln = moveResult.transformedPlane;

                        // Original bend contour calculations            
                        rotatedCntrCrvs = getContourCrvs(rotatedBrep, AreaMassProperties.Compute(rotatedBrep).Centroid, startSpacing);
                        #endregion

                        #region Part2Ware
                        // rotatedCntrCrvs now comes from getContourCrvs on the moved brep,
                        // measured from its own centroid with startSpacing. The transform from
                        // alignPln back to rotatedPlane is passed along with the brep.
                        csLogger.log("Building supports for bending {" + part + "}");
                        List<Guid> curveGuids = buildSupports(rotatedBrep, originPt, part, Transform.PlaneToPlane(alignPln, rotatedPlane), rotatedCntrCrvs, material, startSpacing);
                        #endregion

                        // Each part gets its own layout page built from the support curve ids, and
                        // that page is exported immediately.
                        RhinoPageView pageView = addLayout(curveGuids);
                        exportLayout(pageView);
                    }

                }
                else
                {
                    foreach (var selPartRef in selPartRefs)
                    {
                        var partResult = getPartData(selPartRef, doc);
                        bool partIsDefined = partResult.Item1;
                        Brep brepPart = partResult.Item2;
                        Throw @throw = partResult.Item3;
                        string part = partResult.Item4;
                        string material = partResult.Item5;
                        if (!partIsDefined)
                        {
                            csLogger.log("There is a not defined part in selection!");
                            continue;
                        }
                        // Same start-space rule as in the Custom branch, including the frame snap
                        // below.
                        double startSpacing = Settings.Default.hullBendStartSpace;

                        #region Start space intervallum set for nearest frame
                        if (Settings.Default.hullBendSetStartSpaceToFrame == "Yes")
                        {
                            Point3d vCenter = AreaMassProperties.Compute(brepPart).Centroid;

                            Point3d minPt = brepPart.ClosestPoint(new Point3d(-999999, vCenter.Y, vCenter.Z));

                            List<csFrame> frames = csFramePositionHandler.ParseCache().Where(r => r.Position > (minPt.X + 0.0)).OrderBy(r => r.Position).ToList();
                            if (frames.Count > 0) startSpacing = frames.First().Position - minPt.X;
                        }
                        #endregion

                        csLogger.log("Processing part {" + part + "}");

                        var concaveVector = getConcaveVector(brepPart, @throw);
                        Vector3d vec = concaveVector.Item1;//hajlitasi irany (konkav oldal)
                        Point3d originPt = concaveVector.Item2;//hajlitasi tengely pontja

                        //Original bend contour calculations            
                        var rotatedCntrCrvs = getContourCrvs(brepPart, originPt, startSpacing);

                        #region Hullpart hajlitasa a warehousehoz
                        //rotated surface
                        csLogger.log("Rotating part surface for bending {" + part + "}");
                        // Contours cut from the unrotated part are passed in, so they get the same
                        // rotation as the brep and come back in Item4.
                        var rotateResult = rotateBrepWithOrient(brepPart, vec, originPt, rotatedCntrCrvs);
                        var rotatedBrep = rotateResult.Item1;
                        var rotatedPlane = rotateResult.Item2;
                        var firstPln = rotateResult.Item3;
                        rotatedCntrCrvs = rotateResult.Item4;
                        var curveNames = rotateResult.Item5;

                        var alignPln = rotatedPlane.Clone();
                        alignPln.Transform(Transform.PlaneToPlane(rotatedPlane, firstPln));
                        var tmppln_aligned = Plane.WorldXY;
                        alignForMinYAx(ref rotatedBrep, ref curveNames, ref rotatedCntrCrvs, ref alignPln, ref tmppln_aligned);

                        var moveResult = MoveToPartCenter(rotatedBrep, rotatedCntrCrvs, selPartRef.Geometry().GetBoundingBox(true).Center, alignPln);
                        rotatedBrep = moveResult.rotatedBrep;
                        rotatedCntrCrvs = moveResult.rotatedCrvs;
                        alignPln = moveResult.transformedPlane;
                        #endregion

                        #region Part2Ware
                        csLogger.log("Building supports for bending {" + part + "}");
                        List<Guid> curveGuids = buildSupports(rotatedBrep, originPt, part, Transform.PlaneToPlane(alignPln, rotatedPlane)
                            , rotatedCntrCrvs, material, startSpacing);
                        #endregion

                        RhinoPageView pageView = addLayout(curveGuids);
                        exportLayout(pageView);
                    }
                }
                // Redraw and the final log happen once after all parts. createMarcheSchemes does
                // its own redraw and log.
                RhinoDoc.ActiveDoc.Views.Redraw();
                csLogger.log("Done");
            }
        }

        /// <summary>
        /// Moves the brep by the difference between movePt and its own bounding-box center. The
        /// curves in the list are moved in place. The plane is a struct copy, so the moved plane
        /// only reaches the caller through the returned tuple.
        /// </summary>
        private static (Brep rotatedBrep, List<Curve> rotatedCrvs, Plane transformedPlane) MoveToPartCenter(Brep rotatedBrep, List<Curve> rotatedCntrCrvs, Point3d movePt, Plane firstPln)
        {
            // For example, with the brep centered at (10,0,0) and movePt at (110,5,0), everything
            // shifts by (100,5,0).
            var moveFactor = movePt - rotatedBrep.GetBoundingBox(true).Center;
            rotatedBrep.Translate(moveFactor);
            foreach (Curve contour in rotatedCntrCrvs)
                contour.Translate(moveFactor);
            firstPln.Translate(moveFactor);
            return (rotatedBrep, rotatedCntrCrvs, firstPln);
        }

        /// <summary>
        /// Builds one scheme per selected part plus one more for the first part again. count is
        /// passed by reference to createMarcheSchemeForPart and is later added to the document's
        /// plate bending scheme count.
        /// </summary>
        private static void createMarcheSchemes(ObjRef[] selPartRefs, RhinoDoc doc)
        {
            var marcheCuts = selPartRefs.ToList();
            // First() requires at least one reference, which the selection prompt's minimum of one
            // guarantees.
            marcheCuts.Add(selPartRefs.First());

            List<RhinoPageView> markerViews = new List<RhinoPageView>();
            int count = 1;
            RhinoPageView closeItAfterMarkersAdd = null;
            foreach (var item in marcheCuts)
            {
                RhinoPageView newMarkerView = createMarcheSchemeForPart(doc, item, ref count);
                markerViews.Add(newMarkerView);
                // Keeps the view from the call that leaves count at 2. That view is closed after
                // all pages are renamed.
                if (count == 2)
                {
                    closeItAfterMarkersAdd = newMarkerView;
                }
            }
            foreach (RhinoPageView view in markerViews)
                view.PageName = string.Format("{0}_{1}", Settings.Default.fbSchemeLayoutSize, Convert.ToInt16(view.PageName.Split('_').Last()) - 1);
            closeItAfterMarkersAdd.Close();
            RhinoDoc.ActiveDoc.Views.Redraw();
            // Adds the final count to the plate bending scheme counter stored in the document.
            csDocStringHandler.IncreasePlateBendingSchemeCount(doc, count);
            csLogger.log("Done");
        }
    }
}
