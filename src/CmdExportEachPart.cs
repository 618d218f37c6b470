/*
 * Exports each selected unrolled part to its own PDF. The picked curves are reduced to their Rhino
 * groups, and in each group the largest closed curve is taken as the part outline. Depending on
 * persisted settings, the code adds a part ID text and marker texts, moves curves onto named
 * layers, and substitutes per-segment curve copies before exporting. Each group is translated so
 * its outline's lower bounding corner sits at the world origin, exported through
 * CmdExportSheet.createPdf, then moved back, after which the segment copies are deleted. Settings
 * toggled at the prompt are saved immediately, and a PDF export path must be chosen before any
 * group is processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;


using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.DocObjects;
using Rhino.Input.Custom;

using TalnoLor.Logic.Handlers;
using Rhino.Geometry.Intersect;
using System.Collections.Specialized;

namespace TalnoLor
{
    /// <summary>
    /// The ScriptRunner style lets this command run scripted commands from within itself.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdExportEachPart : Command
    {
        static CmdExportEachPart _instance;
        public CmdExportEachPart()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdExportEachPart command.</summary>
        public static CmdExportEachPart Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsExportEachPart"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] res = null;

            // The prompt loops until objects are picked. An option click toggles or sets a saved
            // setting and re-prompts, and any other result, such as Escape, returns Failure.
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select unrolled part(s)");
                go.AcceptNothing(false);
                go.GeometryFilter = ObjectType.Curve;
                go.AddOption("AddText", Properties.Settings.Default.exportEachPartAddText, false);
                go.AddOption("Explode", Properties.Settings.Default.exportEachPartExplode, false);
                go.AddOption("SavePath", Properties.Settings.Default.plateFilePath, false);


                GetResult gr = go.GetMultiple(1, 0);
                if (gr == Rhino.Input.GetResult.Option)
                {
                    switch (go.OptionIndex())
                    {
                        case 1:
                            string a = "Yes";
                            if (Properties.Settings.Default.exportEachPartAddText == "Yes") a = "No";
                            Properties.Settings.Default.exportEachPartAddText = a;
                            Properties.Settings.Default.Save();
                            break;
                        case 2:
                            string b = "Yes";
                            if (Properties.Settings.Default.exportEachPartExplode == "Yes") b = "No";
                            Properties.Settings.Default.exportEachPartExplode = b;
                            Properties.Settings.Default.Save();
                            break;
                        // SavePath opens a folder browser. A cancelled dialog or a blank path
                        // leaves plateFilePath as it was.
                        case 3:
                            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                            {
                                DialogResult result = fbd.ShowDialog();

                                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                                {
                                    Properties.Settings.Default.plateFilePath = fbd.SelectedPath;
                                    Properties.Settings.Default.Save();
                                }
                            }
                            break;
                    }
                }
                else if (gr == Rhino.Input.GetResult.Object)
                {
                    res = go.Objects();
                    break;
                }
                else
                    return Rhino.Commands.Result.Failure;
            }

            // This is checked after selection, so an unselected PDF export path stops the command
            // before any document change.
            if (!csExportHandler.PDFExportPathSelected())
                return Result.Failure;

            // Only the first group of each object is used, objects without a group are skipped,
            // and duplicates are dropped. For example, ten curves from two parts give two indexes.
            List<int> distinctGroupIndexes = new List<int>();
            foreach (ObjRef item in res)
            {
                int[] grList = item.Object().GetGroupList();

                if (grList == null)
                    continue;
                if (grList.Length == 0)
                    continue;

                if (distinctGroupIndexes.Contains(grList[0]))
                    continue;
                else
                    distinctGroupIndexes.Add(grList[0]);
            }


            exportPartGroups(distinctGroupIndexes);

            csLogger.log("Done");


            return Rhino.Commands.Result.Success;
        }

        private void exportPartGroups(List<int> groupIndexes)
        {
            // The delete listener stays off across the whole loop, during which objects are added,
            // transformed and deleted. It is switched back on after the last group.
            csEventHandler.setDeleteListener(false);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach(int grIndex in groupIndexes)
            {
                doc.Objects.UnselectAll();
                RhinoObject[] groupObjs =  doc.Groups.GroupMembers(grIndex);
                // The part outline is the closed curve with the largest area, computed with a 0.1
                // tolerance. A group with no closed curve, or whose outline lacks a nestedPartID
                // user string, is skipped.
                RhinoObject scrap = groupObjs.Where
                                                    (r => r.Geometry is Curve).Where
                                                    (r => (r.Geometry as Curve).IsClosed).OrderByDescending
                                                    (r => AreaMassProperties.Compute(r.Geometry as Curve, 0.1).Area).FirstOrDefault();
                if (scrap == null)
                    continue;
                Curve scrapCurve = scrap.Geometry as Curve;

                string partID = scrap.Attributes.GetUserString("nestedPartID");
                if (partID == null)
                    continue;


                // ClosestPoint to a far-off negative point clamps x and y to the box minimum, and
                // z to 0 when 0 lies within the box. For an outline from (100,50,0) to
                // (300,150,0), vec is (-100,-50,0), and the opposite corner later becomes
                // (200,100,0).
                Point3d boundingPnt = scrapCurve.GetBoundingBox(true).ClosestPoint(new Point3d(-999999, -999999, 0));
                Point3d boundingPntOpp = scrapCurve.GetBoundingBox(true).Max;
                Vector3d vec = Point3d.Origin - boundingPnt;


                List<Guid> guids = new List<Guid>();
                // With AddText on, the part ID text is placed on the plane and at the height that
                // csSheetHandler derives from the outline.
                if (Properties.Settings.Default.exportEachPartAddText == "Yes")
                {
                    Plane textPlane = csSheetHandler.getPozPlane(scrapCurve, doc);
                    double textHeight = csSheetHandler.getTextHeight(scrapCurve, 0.1);
                    Guid partIDText = Rhino.RhinoDoc.ActiveDoc.Objects.AddText(partID, textPlane, textHeight, "Arial", false, false, Rhino.Geometry.TextJustification.MiddleCenter);

                    //dynamically set part text to correct layer based on preferences
                    if (Properties.Settings.Default.createSheetLayerOption == "Velvevio")
                    {
                        // For the Velvevio option, every closed curve with a matching
                        // nestedPartID, the outline included, goes on SB_MILLING, and the text
                        // goes on SB_TEXT. Since -2 is the not-found value passed to
                        // FindByFullPath, a missing layer is created in black.
                        var scrapTxt = new ObjRef(partIDText).Object();
                        int sbTxt = doc.Layers.FindByFullPath("SB_TEXT", -2);
                        int sbMill = doc.Layers.FindByFullPath("SB_MILLING", -2);
                        if (sbTxt == -2)
                            sbTxt = doc.Layers.Add("SB_TEXT", System.Drawing.Color.Black);
                        if (sbMill == -2)
                            sbMill = doc.Layers.Add("SB_MILLING", System.Drawing.Color.Black);

                        foreach (var obj in doc.Objects.FindByUserString("nestedPartID", scrap.Attributes.GetUserString("nestedPartID"), true).ToList())
                        {
                            if (obj.Geometry is Curve)
                                if ((obj.Geometry as Curve).IsClosed)
                                {
                                    obj.Attributes.LayerIndex = sbMill;
                                    obj.CommitChanges();
                                }
                        }
                        scrap.Attributes.LayerIndex = sbMill;
                        scrap.CommitChanges();
                        scrapTxt.Attributes.LayerIndex = sbTxt;
                        scrapTxt.CommitChanges();
                    }
                    else if (Properties.Settings.Default.createSheetLayerOption == "Valvivel")
                    {
                        // For Valvivel, the matching closed curves go to NTL_HOLE first. The
                        // outline matches too, so it is reassigned to NTL_CUT afterwards, and that
                        // order is what separates it from the holes.
                        var scrapTxt = new ObjRef(partIDText).Object();
                        int ntlTxt = doc.Layers.FindByFullPath("NTL_TEXT", -2);
                        int ntlCut = doc.Layers.FindByFullPath("NTL_CUT", -2);
                        int ntlHole = doc.Layers.FindByFullPath("NTL_HOLE", -2);
                        if (ntlTxt == -2)
                            ntlTxt = doc.Layers.Add("NTL_TEXT", System.Drawing.Color.Black);
                        if (ntlCut == -2)
                            ntlCut = doc.Layers.Add("NTL_CUT", System.Drawing.Color.Black);
                        if (ntlHole == -2)
                            ntlHole = doc.Layers.Add("NTL_HOLE", System.Drawing.Color.Black);

                        foreach (var obj in doc.Objects.FindByUserString("nestedPartID", scrap.Attributes.GetUserString("nestedPartID"), true).ToList())
                        {
                            if (obj.Geometry is Curve)
                                if ((obj.Geometry as Curve).IsClosed)
                                {
                                    obj.Attributes.LayerIndex = ntlHole;
                                    obj.CommitChanges();
                                }
                        }
                        scrap.Attributes.LayerIndex = ntlCut;
                        scrap.CommitChanges();
                        scrapTxt.Attributes.LayerIndex = ntlTxt;
                        scrapTxt.CommitChanges();
                    }



                    // guids collects the new text objects: the ID text plus whatever
                    // addTextInfoToMarkers returns for the group's open curves.
                    guids.Add(partIDText);


                    guids.AddRange(
                        csSheetHandler.addTextInfoToMarkers(
                                groupObjs.Where
                                        (r => r.Geometry is Curve).Where
                                        (r => !(r.Geometry as Curve).IsClosed).ToList()
                                        )
                                    );

                    // Union adds the new text objects to the group members, so they are moved with
                    // the part and passed to the PDF export.
                    groupObjs = groupObjs.Union(guids.Select(r => new Rhino.DocObjects.ObjRef(r).Object())).ToArray();
                }

                //explode
                List<Rhino.DocObjects.ObjRef> explodeResRefs = explodeIfWanted(ref groupObjs, doc);

                //move to world's origin point
                foreach (var obj in groupObjs)
                    doc.Objects.Transform(obj.Id, Rhino.Geometry.Transform.Translation(vec), true);
                // The opposite corner is moved by the same vector, so it stays the far corner of
                // the export window, whose near corner is the origin.
                boundingPntOpp.Transform(Rhino.Geometry.Transform.Translation(vec));


                //get part id and grade
                string partId = partID.Split('-')[0].Contains('S') ? partID.Split('-')[1] : partID.Split('-')[0];
                // When the first dash-separated piece contains an uppercase S, the ID is the
                // second piece and the grade is all letters of the full ID minus the first one;
                // otherwise the first piece and all letters are used. For example, "S3-12-AH" and
                // "12-AH" both give "12" and "AH", so the file is named "12_AH" either way. An ID
                // of the first kind must contain a dash for the second piece to exist.
                string grade = partID.Split('-')[0].Contains('S') ? new string(partID.Where(c => char.IsLetter(c)).ToArray()).Substring(1) : new string(partID.Where(c => char.IsLetter(c)).ToArray());

                string pdfFileName = partId + '_' + grade;

                //create pdf of group objects
                CmdExportSheet.createPdf(Rhino.Geometry.Point3d.Origin, boundingPntOpp, partID, groupObjs.Select(r => new Rhino.DocObjects.ObjRef(r.Id)).ToList(), true, true, pdfFileName);

                //undo transformation
                foreach (var obj in groupObjs)
                    doc.Objects.Transform(obj.Id, Rhino.Geometry.Transform.Translation(-vec), true);


                //remove explosions
                removeExplodedCurves(explodeResRefs, doc);
            }
            csEventHandler.setDeleteListener(true);
        }

        /// <summary>
        /// Deletes the per-segment curves that explodeIfWanted added, once the group has been
        /// exported and moved back.
        /// </summary>
        private void removeExplodedCurves(List<Rhino.DocObjects.ObjRef> explodeResRefs, RhinoDoc doc)
        {
            foreach(var item in explodeResRefs)
            {
                doc.Objects.Delete(item.Object(), true, true);
            }
        }

        /// <summary>
        /// With Explode set to No, returns an empty list and leaves groupObjs as it is. Otherwise,
        /// each curve member is dropped from the array and replaced by new curves, one per segment
        /// from CmdExportSheet.getEachSeg, carrying the source attributes; non-curve members stay.
        /// The source curves remain in the document, and the returned refs are what
        /// removeExplodedCurves deletes later.
        /// </summary>
        private List<ObjRef> explodeIfWanted(ref RhinoObject[] groupObjs, RhinoDoc doc)
        {
            List<Rhino.DocObjects.RhinoObject> groupObjsList = groupObjs.ToList();
            if (Properties.Settings.Default.exportEachPartExplode == "No")
                return new List<ObjRef>();

            //EXPLODE
            List<RhinoObject> toBeRemoved = new List<RhinoObject>();
            List<RhinoObject> toBeAdded = new List<RhinoObject>();
            List<ObjRef> explodeResRefs = new List<ObjRef>();
            foreach (var rhobj in groupObjsList)
            {
                if ((rhobj.Geometry as Curve) == null)
                    continue;

                toBeRemoved.Add(rhobj);


                //clone source curve
                ObjectAttributes atts = rhobj.Attributes;
                NameValueCollection userStrings = rhobj.Attributes.GetUserStrings();


                // A clone of the source curve is added with its attributes, and every user string
                // is copied onto it, committing after each key.
                Guid srcCrvClonedID = doc.Objects.Add(rhobj.Geometry, rhobj.Attributes);
                var srcCrvCloned = new Rhino.DocObjects.ObjRef(srcCrvClonedID).Object();
                foreach (string key in userStrings.AllKeys)
                {
                    srcCrvCloned.Attributes.SetUserString(key, userStrings[key]);
                    srcCrvCloned.CommitChanges();
                }


                Curve[] segsToBeExported = CmdExportSheet.getEachSeg(rhobj, doc);
                // If getEachSeg yields nothing, the whole curve is exported as one piece and the
                // clone is deleted; otherwise the clone stays in the document.
                if (segsToBeExported.Count() == 0)
                {
                    segsToBeExported = new Curve[] { rhobj.Geometry as Curve };

                    doc.Objects.Delete(srcCrvCloned, true, true);
                }


                foreach (Curve seg in segsToBeExported)
                {
                    // Each segment is added with the source object's attributes, so it keeps the
                    // same layer and user strings for the export.
                    Guid curveGuid = doc.Objects.AddCurve(seg, atts);
                    //add curve to objects
                    toBeAdded.Add(new Rhino.DocObjects.ObjRef(curveGuid).Object());
                    explodeResRefs.Add(new Rhino.DocObjects.ObjRef(curveGuid));
                }
            }
            // The list is changed only after the loop, because groupObjsList is being enumerated
            // above and cannot be modified inside it.
            foreach (var item in toBeRemoved)
                groupObjsList.Remove(item);
            foreach (var item in toBeAdded)
                groupObjsList.Add(item);


            groupObjs = groupObjsList.ToArray();

            return explodeResRefs;
        }
    }
}
