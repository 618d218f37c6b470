/*
 * Exports selected plate groups as PDF sheets and DXF cutting files. RunCommand loops on an object
 * prompt whose options are saved to the application settings. It then makes sure a Top view exists
 * and hands the plate groups either to exportEach, which writes one PDF and one DXF per group, or
 * to exportTogether, which writes one PDF page per group, merges the pages with iTextSharp and
 * lays all groups side by side in a single DXF. Both paths first check curve intersections, and
 * the shared intObjs list collects every offending object; RunCommand selects those objects and
 * aborts. Each export translates document objects so the plate's minimum point sits at the origin,
 * captures or exports the Top view, then translates them back and deletes the temporary texts and
 * exploded sub-curves it added, so the move and move-back steps must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using TalnoLor.Logic.Handlers;
using System.Data;
using Rhino.Display;
using Rhino;
using System.Windows.Forms;
using TalnoLor.Logic.Objects;
using Rectangle = System.Drawing.Rectangle;
using Status = TalnoLor.Logic.Objects.csStatus.Status;

namespace TalnoLor
{
    /// <summary>
    /// ScriptRunner style lets this command call RhinoApp.RunScript, which the _-Export and
    /// _-Explode scripts further down depend on.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdExportSheet : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the object Rhino created when it registered
        /// the command.
        /// </summary>
        private static CmdExportSheet _instance;
        /// <summary>
        /// Objects found crossing each other during validation, filled by the check* methods.
        /// controlCrvInts compares its count before and after its checks, and RunCommand selects
        /// whatever it holds once the export ends.
        /// </summary>
        List<RhinoObject> intObjs = new List<RhinoObject>();

        /// <summary>
        /// Rhino constructs the command once, and that instance becomes the value behind Instance.
        /// </summary>
        public CmdExportSheet()
        {
            _instance = this;
        }

        public static CmdExportSheet Instance { get { return _instance; } }

        /// <summary>
        /// Name the user types to start the command.
        /// </summary>
        public override string EnglishName { get { return "nsExportSheet"; } }
        /// <summary>
        /// The list order fixes the meaning of exportSheetPrintColorIndex: 0 is display color, 1
        /// black and white, 2 print color, matching the checks in getCaptureSettings and
        /// createTogetherDxfFile.
        /// </summary>
        static List<string> colorModes = new List<string> { "DisplayColor", "BlackAndWhite", "PrintColor" };

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Cleared at each run so objects flagged by an earlier run can't trigger the
            // intersection abort.
            intObjs = new List<RhinoObject>();

            ObjRef[] plateRefs = null;

            // The prompt is rebuilt on every pass so option labels show the values just saved by
            // getOptions. Only an object pick leaves the loop; cancel or any other result ends the
            // command with Failure.
            while (true)
            {
                GetObject getObj = new GetObject();
                getObj.SetCommandPrompt("Select plate objects");
                getObj.AcceptNothing(false);
                getObj.GeometryFilter = ObjectType.AnyObject;

                // The order of AddOption calls sets the 1-based indexes that getOptions switches
                // on: SavePath 1, PrintWidth 2, PrintColor 3, AddFBtoDXF 4, Explode 5, AllTogether
                // 6, AddTextsToDXF 7.
                getObj.AddOption("SavePath", Properties.Settings.Default.plateFilePath);
                getObj.AddOption("PrintWidth", Properties.Settings.Default.exportSheetPrintWidth.ToString());

                getObj.AddOptionList("PrintColor", colorModes, Properties.Settings.Default.exportSheetPrintColorIndex);
                
                getObj.AddOption("AddFBtoDXF", Properties.Settings.Default.exportSheetAddFBtoDXF);
                getObj.AddOption("Explode", Properties.Settings.Default.exportSheetExplode);
                getObj.AddOption("AllTogether", Properties.Settings.Default.exportSheetAllTogether);
                
                getObj.AddOption("AddTextsToDXF", Properties.Settings.Default.exportSheetAddTextsToDXF);

                // Minimum 1 and maximum 0 means at least one object and no upper limit.
                GetResult res = getObj.GetMultiple(1, 0);
                
                // Picking an option changes a setting and returns to the top of the loop without
                // any object having been selected.
                if (res == GetResult.Option) getOptions(getObj);
                else if (res == GetResult.Object)
                {
                    // The save path is checked only after objects are picked, just before export
                    // starts.
                    controlFilePath();

                    plateRefs = getObj.Objects();
                    break;
                }
                else return Result.Failure;
            }

            // createPdf and createTogetherDxfFile index views["Top"] directly, so a Top view has
            // to exist before any export.
            ControlRequiredViews(doc);
            csSheetHandler.controlZValues(plateRefs);

            // Group names come from the selected references; the material names are matched
            // against text objects later to find each plate's material label.
            List<string> plateGroups = csSheetHandler.getPlateGroups(plateRefs);
            List<string> materials = getMaterials();

            Status res_;

            // The setting is stored as the strings "Yes"/"No"; any value other than "Yes" takes
            // the per-group path.
            if (Properties.Settings.Default.exportSheetAllTogether == "Yes") res_ = exportTogether(plateGroups, doc, plateRefs, materials);
            else res_ = exportEach(plateGroups, doc, plateRefs, materials);

            // Runs before the intersection report so tagged helper objects are gone even when the
            // command is about to abort.
            CleanTextMarkerCurves(doc);

            // Validation inside both export paths returns Failure when intersections are found.
            // This block then selects the objects involved, redraws so the user can see them, and
            // ends the command by throwing after the message.
            if (intObjs.Count != 0)
            {
                doc.Objects.UnselectAll();
                // Select with persistent selection keeps every flagged object highlighted at once
                // rather than replacing the previous one.
                foreach (RhinoObject obj in intObjs) doc.Objects.Select(obj.Id, true, true);
                doc.Views.Redraw();
                csLogger.showMB("CONTROL SELECTED OBJECT(S) INTERSECTIONS (WITH PLATE OFFSET OR EACH OTHER)!");
                throw new Exception();
            }

            // The selection is cleared and success logged only when the chosen export path
            // reported Success.
            if (res_ == Status.Success)
            {
                doc.Objects.UnselectAll();
                csLogger.log("All plates exported.");
            }

            doc.Views.Redraw();
            return Result.Success;
        }

        /// <summary>
        /// Deletes every object whose user string NSExportSheetTextMarkerCurve equals "true", with
        /// undo recorded and quiet deletion.
        /// </summary>
        private void CleanTextMarkerCurves(RhinoDoc doc)
        {
            List<RhinoObject> rhinoObjects = doc.Objects.FindByUserString("NSExportSheetTextMarkerCurve", "true", true).ToList();

            foreach (RhinoObject rhinoObj in rhinoObjects) doc.Objects.Delete(rhinoObj, true, true);
        }

        /// <summary>
        /// Maps viewport names to their views. GroupBy keeps only the first view per name, so
        /// duplicate names can't make ToDictionary throw. A Top view is added with the first view's
        /// screen rectangle. Perspective is only checked when Top was missing, so a document that
        /// already has Top but no Perspective is left as it is. First() needs at least one open
        /// view.
        /// </summary>
        private void ControlRequiredViews(RhinoDoc doc)
        {
            Dictionary<string, RhinoView> views = doc.Views
                .Select(entry => entry.ActiveViewport)
                .GroupBy(x => x.Name)
                .ToDictionary(v => v.ToList()[0].Name, v => v.ToList()[0].ParentView);

            if (!views.ContainsKey("Top"))
            {
                Rectangle rec = views.First().Value.ScreenRectangle;

                doc.Views.Add("Top", DefinedViewportProjection.Top, rec, false);

                if (!views.ContainsKey("Perspective"))
                {
                    rec = views.Last().Value.ScreenRectangle;
                    doc.Views.Add("Perspective", DefinedViewportProjection.Perspective, rec, false);
                }
            }
        }

        /// <summary>
        /// When the setting still holds the placeholder text, the user is asked for a folder.
        /// Cancelling or choosing a blank path leaves the setting unchanged.
        /// </summary>
        private void controlFilePath()
        {
            if (Properties.Settings.Default.plateFilePath == "PleaseEnterFilePath")
            {
                csLogger.showMB("Please select a file path!");
                using (var dialog = new FolderBrowserDialog())
                {
                    DialogResult result = dialog.ShowDialog();

                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    {
                        Properties.Settings.Default.plateFilePath = dialog.SelectedPath;
                        Properties.Settings.Default.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Reads all material names from the nsMaterial table of the database context and appends
        /// "Grade A". appendOtherGroupsInPlate looks for a text object whose text exactly equals
        /// one of these names to use as the plate's material label.
        /// </summary>
        private List<string> getMaterials()
        {
            List<string> res = new List<string>();
            using (steelerEntities db = new steelerEntities())
            {
                // The connection is opened explicitly when it is not already open, before the
                // query runs.
                if (db.Database.Connection.State != ConnectionState.Open) db.Database.Connection.Open();
                res = db.nsMaterial.Select(r => r.Name).ToList();
            }
            res.Add("Grade A");

            return res;
        }

        /// <summary>
        /// OptionIndex is 1-based in the order the options were added in RunCommand. Each case
        /// writes the new value straight to the settings and saves it, so the choice carries over
        /// to later runs.
        /// </summary>
        private void getOptions(GetObject getObj)
        {
            switch (getObj.OptionIndex())
            {
                case 1: //SavePath
                    using (var dialog = new FolderBrowserDialog())
                    {
                        DialogResult result = dialog.ShowDialog();

                        if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                        {
                            Properties.Settings.Default.plateFilePath = dialog.SelectedPath;
                            Properties.Settings.Default.Save();
                        }
                    }
                    break;
                case 2: //PrintWidth
                    {
                        double printWidth = Properties.Settings.Default.exportSheetPrintWidth;
                        // If the user cancels the number prompt, printWidth keeps the old value
                        // and that value is saved again.
                        RhinoGet.GetNumber("Print Width", true, ref printWidth);
                        Properties.Settings.Default.exportSheetPrintWidth = printWidth;
                        Properties.Settings.Default.Save();
                    }
                    break;
                case 3: //PrintColor
                    // CurrentListOptionIndex is the position in colorModes that the user picked,
                    // e.g. 2 for "PrintColor".
                    Properties.Settings.Default.exportSheetPrintColorIndex = getObj.Option().CurrentListOptionIndex;
                    Properties.Settings.Default.Save();
                    break;
                case 4: //AddFBtoDXF
                    // Two-state toggle: "No" becomes "Yes", and any other stored value becomes
                    // "No".
                    if (Properties.Settings.Default.exportSheetAddFBtoDXF == "No") Properties.Settings.Default.exportSheetAddFBtoDXF = "Yes";
                    else Properties.Settings.Default.exportSheetAddFBtoDXF = "No";
                    Properties.Settings.Default.Save();
                    break;
                case 5: //Explode
                    if (Properties.Settings.Default.exportSheetExplode == "No") Properties.Settings.Default.exportSheetExplode = "Yes";
                    else Properties.Settings.Default.exportSheetExplode = "No";
                    Properties.Settings.Default.Save();
                    break;
                case 6: //AllTogether
                    if (Properties.Settings.Default.exportSheetAllTogether == "No") Properties.Settings.Default.exportSheetAllTogether = "Yes";
                    else Properties.Settings.Default.exportSheetAllTogether = "No";
                    Properties.Settings.Default.Save();
                    break;
                case 7: //AddTextsToDXF
                    // Three-state cycle: "No" → "AsText" → "AsMarkerCurve" → "No". Any unexpected
                    // stored value falls to "No".
                    if (Properties.Settings.Default.exportSheetAddTextsToDXF == "No") Properties.Settings.Default.exportSheetAddTextsToDXF = "AsText";
                    else if (Properties.Settings.Default.exportSheetAddTextsToDXF == "AsText") Properties.Settings.Default.exportSheetAddTextsToDXF = "AsMarkerCurve";
                    else Properties.Settings.Default.exportSheetAddTextsToDXF = "No";
                    Properties.Settings.Default.Save();
                    break;
            }
        }

        /// <summary>
        /// Merged export. The same material, thickness and strPltNum strings are passed by
        /// reference through every group, so the first group with thickness and material data sets
        /// them and later groups are compared against it. Each group writes its own page PDF named
        /// with the 1-based group index. Those pages are merged into one file and all DXF object
        /// sets are exported together at the end.
        /// </summary>
        private Status exportTogether(List<string> plateGroups, RhinoDoc doc, ObjRef[] plateRefs, List<string> materials)
        {
            // Returning Failure here skips all exports and leaves intObjs for RunCommand to
            // report.
            bool valid = controlIntersectionsInGroups(plateGroups);
            if (!valid) return Status.Failure;

            string material = string.Empty;
            string thickness = string.Empty;
            string strPltNum = string.Empty;
            List<(List<ObjRef>, List<Guid>)> listOfDxfObjRefs = new List<(List<ObjRef>, List<Guid>)>();

            for (int i = 0; i < plateGroups.Count; i++)
            {
                // i + 1 makes page numbers start at 1, matching the loop in
                // getFileArrayAndPdfPath.
                bool validPlateGroupForExportTogether = processPlateGroupForExportTogether(ref material, ref thickness, ref strPltNum, ref listOfDxfObjRefs, plateGroups[i], doc, plateRefs, materials, i + 1);
                if (!validPlateGroupForExportTogether) return Status.Failure;
            }

            (var fileArray, var pdfPath) = getFileArrayAndPdfPath(plateGroups, strPltNum);

            // Only page files that exist are merged, so skipped groups leave no blank page. The
            // merged file is named without the page suffix.
            MargeMultiplePDF(fileArray.ToArray(), pdfPath);

            exportDxfTogether(listOfDxfObjRefs, doc, strPltNum);
            return Status.Success;
        }

        /// <summary>
        /// Handles one group in merged mode. Blank group names are skipped as valid. The group's
        /// references are extended with in-plate objects, temporary texts and dimensions. The DXF
        /// set is recorded, thickness and material are checked against earlier groups, and the
        /// group's page PDF is written. Returning false stops exportTogether with Failure.
        /// </summary>
        private bool processPlateGroupForExportTogether(ref string material, ref string thickness, ref string strPltNum, ref List<(List<ObjRef>, List<Guid>)> listOfDxfObjRefs, string group, RhinoDoc doc, ObjRef[] plateRefs, List<string> materials, int i)
        {
            if (string.IsNullOrWhiteSpace(group)) return true;
            doc.Objects.UnselectAll();

            // The plate reference is picked from the group before appendOtherGroupsInPlate
            // replaces groupObjRefs with the extended list.
            var groupObjRefs = csSheetHandler.getGroupObjRefs(plateRefs, group);
            List<ObjRef> dxfObjRefs = new List<ObjRef>();
            List<Guid> dxfTextGuids = new List<Guid>();
            ObjRef plateRef = csSheetHandler.getPlateRef(groupObjRefs, group);

            bool isValid = true;
            (groupObjRefs, dxfObjRefs, dxfTextGuids) = appendOtherGroupsInPlate(groupObjRefs, group, doc, materials);

            if (isNotValid(isValid, doc, dxfTextGuids)) return false;

            // minPt comes from the plate outline; maxPt from the bounding box of open curves in
            // the extended list, which together span the capture area.
            var minPt = csSheetHandler.getPlateMinPt(plateRef.Curve());
            var maxPt = getPlateMaxPt(groupObjRefs);

            // A plate curve without an NSPlateNumber user string makes the group count as valid
            // but export nothing.
            if (!hasValidPlateNumber(plateRef)) return true;
            // The DXF set is recorded before the thickness and material check, which throws and
            // aborts the whole command on a mismatch.
            listOfDxfObjRefs.Add((dxfObjRefs, dxfTextGuids));
            controlThkAndMaterialForAllTogether(ref thickness, ref material, groupObjRefs, ref strPltNum, group);
            doPdfMovementsAndExport(ref groupObjRefs, ref maxPt, doc, plateRef, strPltNum, i, minPt);
            return true;
        }

        /// <summary>
        /// Moves the group so minPt lands on the origin and writes the page PDF. The objects are
        /// then moved back by the same vector. Example: minPt (1200, 350, 0) gives moveVec (-1200,
        /// -350, 0), and maxPt (3400, 900, 0) becomes (2200, 550, 0), so the capture box runs from
        /// the origin to (2200, 550).
        /// </summary>
        private void doPdfMovementsAndExport(ref List<ObjRef> groupObjRefs, ref Point3d maxPt, RhinoDoc doc, ObjRef plateRef, string strPltNum, int i, Point3d minPt)
        {
            var moveVec = Point3d.Origin - minPt;
            movePdfObjs(ref groupObjRefs, moveVec, ref maxPt, doc);

            (groupObjRefs, maxPt, moveVec) = scrapGeometryFix(plateRef.Curve(), groupObjRefs, maxPt, moveVec);
            doc.Views.Redraw();
            // Page files are named "<prefix>_Page_<i>", the pattern getFileArrayAndPdfPath looks
            // for.
            createPdf(Point3d.Origin, maxPt, strPltNum + "_Page_" + i, groupObjRefs, false, false, "");

            // Undoes the move even though createPdf may have projected closed curves to Z = 0, so
            // positions after export can differ in Z only.
            moveBackPdfObjs(ref groupObjRefs, moveVec, doc);
        }

        /// <summary>
        /// Only a missing user string fails; an empty plate number still counts as present.
        /// </summary>
        private bool hasValidPlateNumber(ObjRef plateRef)
        {
            var strPltNum = plateRef.Object().Attributes.GetUserString("NSPlateNumber");
            if (strPltNum == null) return false;
            return true;
        }

        /// <summary>
        /// When isValid is false, deletes the temporary texts in dxfTextGuids and reports true so
        /// the caller can stop; otherwise does nothing and reports false.
        /// </summary>
        private bool isNotValid(bool isValid, RhinoDoc doc, List<Guid> dxfTextGuids)
        {
            if (!isValid)
            {
                foreach (Guid txtGuid in dxfTextGuids) doc.Objects.Delete(new ObjRef(txtGuid), true, true);
                doc.Views.Redraw();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the expected page paths "FOY_PDF_&lt;prefix&gt;_Page_1.pdf" up to one per group
        /// and keeps only files found on disk. The merged output path is
        /// "FOY_PDF_&lt;prefix&gt;.pdf" in the same folder.
        /// </summary>
        private (List<string>, string) getFileArrayAndPdfPath(List<string> plateGroups, string strPltNum)
        {
            List<string> fileArray = new List<string>();
            for (int i = 1; i <= plateGroups.Count; i++)
            {
                string pagePath = Properties.Settings.Default.plateFilePath + "\\FOY_PDF_" + strPltNum + "_Page_" + i + ".pdf";
                if (File.Exists(pagePath)) fileArray.Add(pagePath);
            }

            var pdfPath = Properties.Settings.Default.plateFilePath + "\\FOY_PDF_" + strPltNum + ".pdf";

            return (fileArray, pdfPath);
        }

        /// <summary>
        /// Only open curves count, so closed outlines such as the plate itself don't widen the box.
        /// Starting from BoundingBox.Unset lets the first Union take the first box as it is.
        /// </summary>
        private Point3d getPlateMaxPt(List<ObjRef> groupObjRefs)
        {
            var groupObjsInPlateBBox = BoundingBox.Unset;

            foreach (var obj in groupObjRefs.Where(r => r.Curve() != null).Where(r => !r.Curve().IsClosed)) groupObjsInPlateBBox.Union(obj.Object().Geometry.GetBoundingBox(true));

            var maxPt = groupObjsInPlateBBox.Max;
            return maxPt;
        }

        /// <summary>
        /// Applies the inverse translation. Transform with deleteOriginal set replaces the object
        /// under the same id, so the references stay usable for later steps.
        /// </summary>
        private void moveBackPdfObjs(ref List<ObjRef> groupObjRefs, Vector3d moveVec, RhinoDoc doc)
        {
            foreach (var item in groupObjRefs)
            {
                Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(-moveVec), true);

                var obj = new ObjRef(idd).Object();
                obj.CommitChanges();
            }

            doc.Views.Redraw();
        }

        /// <summary>
        /// Translates each object and forces its plot weight to the PrintWidth setting, so line
        /// width in the PDF follows that option. maxPt is moved by the same vector so it stays
        /// matched with the moved geometry.
        /// </summary>
        private void movePdfObjs(ref List<ObjRef> groupObjRefs, Vector3d moveVec, ref Point3d maxPt, RhinoDoc doc)
        {
            foreach (var item in groupObjRefs)
            {
                Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(moveVec), true);

                var obj = new ObjRef(idd).Object();
                obj.Attributes.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
                obj.Attributes.PlotWeight = Properties.Settings.Default.exportSheetPrintWidth;
                obj.CommitChanges();
            }

            maxPt.Transform(Transform.Translation(moveVec));
        }

        /// <summary>
        /// Copies every page of each input PDF, in array order, into a new file, overwriting any
        /// file already at OutputFile. Page numbers in iTextSharp readers start at 1, hence the
        /// loop bounds.
        /// </summary>
        public static void MargeMultiplePDF(string[] PDFfileNames, string OutputFile)
        {
            // creating a document object 
            iTextSharp.text.Document doc = new iTextSharp.text.Document();

            // creating a outputfilestream object 
            using (FileStream newFileStream = new FileStream(OutputFile, FileMode.Create))
            {
                // using PdfCopy to copy the pages of one file to another 
                iTextSharp.text.pdf.PdfCopy pdf = new iTextSharp.text.pdf.PdfCopy(doc, newFileStream);
                if (pdf == null)
                {
                    return;
                }
                // opening the pdf document 
                doc.Open();

                foreach (string fileName in PDFfileNames)
                {
                    // declaring a PdfReader to read the documents files 
                    iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(fileName);
                    // Named destinations are resolved to explicit ones before the pages are
                    // copied, so internal links in the copied pages keep working.
                    reader.ConsolidateNamedDestinations();

                    // getting the number of pages of a particular PDF file and adding them to the final PDF file 
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                    {
                        iTextSharp.text.pdf.PdfImportedPage page = pdf.GetImportedPage(reader, i);
                        pdf.AddPage(page);
                    }

                    iTextSharp.text.pdf.PrAcroForm form = reader.AcroForm;
                    if (form != null)
                    {
                    }
                    reader.Close();
                }

                pdf.Close(); //close() of PdfCopy is the crucial part, as that "write out" the data collected from Reader to Writer  
                doc.Close();
            }
        }

        /// <summary>
        /// Takes the first reference carrying both nestedThickness and nestedMaterial user strings.
        /// The first group found sets thickness and material and builds the file prefix, e.g. "10"
        /// and "Grade A" give "10mm_Grade_A". Later groups with different values show a message and
        /// throw, ending the command.
        /// </summary>
        private void controlThkAndMaterialForAllTogether(ref string thickness, ref string material, List<ObjRef> groupObjRefs, ref string strPltNum, string group)
        {
            var refWithThkAndMat = groupObjRefs.Where(r => r != null).Where(r => r.Object().Attributes.GetUserString("nestedThickness") != null && r.Object().Attributes.GetUserString("nestedMaterial") != null);
            var plateExplodedPartRef = refWithThkAndMat.FirstOrDefault();

            if (plateExplodedPartRef == null)
            {
                csLogger.log("PLATE GROUP '" + group + "' HAS NO VALID BOUNDING CURVES!");
                // A group with no such reference only logs and clears the prefix. It does not
                // throw.
                strPltNum = "";
            }
            else if (thickness == string.Empty)
            {
                thickness = plateExplodedPartRef.Object().Attributes.GetUserString("nestedThickness");
                material = plateExplodedPartRef.Object().Attributes.GetUserString("nestedMaterial");
                strPltNum = thickness + "mm_" + material.Replace(" ", "_");
            }
            else
            {
                if (thickness != plateExplodedPartRef.Object().Attributes.GetUserString("nestedThickness"))
                {
                    csLogger.showMB("THERE ARE DIFFERENT THICKNESS VALUES IN SELECTED PLATES!");
                    throw new Exception();
                }
                if (material != plateExplodedPartRef.Object().Attributes.GetUserString("nestedMaterial"))
                {
                    csLogger.showMB("THERE ARE DIFFERENT MATERIAL VALUES IN SELECTED PLATES!");
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Lays each group's DXF objects out along X: group i has its plate minimum moved to (i ×
        /// 18000, 0, 0). The group whose untranslated max X is largest provides xMaxPt, which is
        /// then shifted by that group's vector to bound the export. After a single export, every
        /// group is moved back by its stored negative vector, and exploded sub-curves and temporary
        /// texts are deleted.
        /// </summary>
        private void exportDxfTogether(List<(List<ObjRef>, List<Guid>)> listOfDxfObjRefs, RhinoDoc doc, string plateNum)
        {
            List<List<ObjRef>> explodeResRefs = new List<List<ObjRef>>();
            List<(List<ObjRef>, Vector3d)> getBackObjs = new List<(List<ObjRef>, Vector3d)>();

            var xMaxPt = Point3d.Unset;
            var moveVecX = Vector3d.Unset;

            for (int i = 0; i < listOfDxfObjRefs.Count; i++)
            {
                List<ObjRef> dxfObjRefs = listOfDxfObjRefs[i].Item1;
                List<Guid> dxfTextGuids = listOfDxfObjRefs[i].Item2;

                (Vector3d moveVec, Point3d maxPt) = getMoveVecAndMaxPt(i, dxfObjRefs);
                
                if (xMaxPt == Point3d.Unset)
                {
                    xMaxPt = maxPt;
                    moveVecX = moveVec;
                }
                else if (maxPt.X > xMaxPt.X)
                {
                    xMaxPt = maxPt;
                    moveVecX = moveVec;
                }

                // explodeIfWanted edits the same list object stored in listOfDxfObjRefs, so
                // allDxfObjRefs built below already holds the sub-curves instead of the exploded
                // originals.
                var subs = explodeIfWanted(ref dxfObjRefs, doc);
                explodeResRefs.Add(subs);
                foreach (ObjRef item in dxfObjRefs)
                {
                    Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(moveVec), true);

                    var obj = new ObjRef(idd).Object();
                    obj.CommitChanges();
                }

                doc.Views.Redraw();
                // Stores the negated vector so the move-back loop can apply it unchanged.
                getBackObjs.Add((dxfObjRefs, -moveVec));
            }

            xMaxPt.Transform(Transform.Translation(moveVecX));

            var allDxfObjRefs = new List<ObjRef>();
            foreach (var obj in listOfDxfObjRefs) allDxfObjRefs.AddRange(obj.Item1);

            // Every group's objects are selected and written with one export script into
            // "Kesim_DXF_<prefix>.dxf".
            createTogetherDxfFile(Point3d.Origin, xMaxPt, plateNum, allDxfObjRefs, true);

            foreach (var item in getBackObjs)
            {
                Vector3d moveVec = item.Item2;
                foreach (ObjRef item2 in item.Item1)
                {
                    Guid idd = doc.Objects.Transform(item2.ObjectId, Transform.Translation(moveVec), true);

                    var obj = new ObjRef(idd).Object();
                    obj.CommitChanges();
                }
            }

            foreach (List<ObjRef> item in explodeResRefs) removeExplodedCurves(item, doc);
            // Temporary plate-number and material texts created by appendOtherGroupsInPlate are
            // deleted only after every group is exported.
            foreach (var obj in listOfDxfObjRefs) foreach (Guid txtId in obj.Item2) doc.Objects.Delete(new ObjRef(txtId), true, true);
        }

        /// <summary>
        /// Flattens closed curves to Z = 0 and makes the Top view active. It zooms to the layout
        /// box shrunk on each side by 1/30.5 of its size, e.g. 30500 wide gives 1000 per side. The
        /// selected objects are written to the DXF path through the export script, and the original
        /// zoom and active view are restored afterwards.
        /// </summary>
        private void createTogetherDxfFile(Point3d minPt, Point3d maxPt, string strPltNum, List<ObjRef> allDxfObjRefs, bool exportDXF)
        {
            setZposToZero(ref allDxfObjRefs);

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Dictionary<string, RhinoView> views = doc.Views
                .Select(entry => entry.ActiveViewport)
                .GroupBy(x => x.Name)
                .ToDictionary(v => v.ToList()[0].Name, v => v.ToList()[0].ParentView);

            FilePdf pdf = FilePdf.Create();
            double resolution = 300; // dpi
            
            RhinoView activeView = views["Top"];
            doc.Views.ActiveView = views["Top"];
            // RhinoApp.Wait lets Rhino process the view change before zooming.
            RhinoApp.Wait();

            double width = maxPt.X - minPt.X;
            double height = maxPt.Y - minPt.Y;
            Point3d midPt = minPt + new Point3d(width / 2, height / 2, 0);

            bool success = activeView.ActiveViewport.ZoomBoundingBox(
                new BoundingBox(minPt + new Point3d(width / 30.5, height / 30.5, 0),
                                maxPt + new Point3d(-width / 30.5, -height / 30.5, 0)));
            RhinoApp.Wait();

            // The capture page is 16.5 × 11.7 inches at 300 dpi, i.e. 4950 × 3510 pixels.
            ViewCaptureSettings settings = new ViewCaptureSettings(
                activeView,
                new System.Drawing.Size(Convert.ToInt32(16.5 * resolution), (Convert.ToInt32(11.7 * resolution))), resolution);

            settings.OutputColor = ViewCaptureSettings.ColorMode.DisplayColor;
            if (Properties.Settings.Default.exportSheetPrintColorIndex == 1) settings.OutputColor = ViewCaptureSettings.ColorMode.BlackAndWhite;
            else if (Properties.Settings.Default.exportSheetPrintColorIndex == 2) settings.OutputColor = ViewCaptureSettings.ColorMode.PrintColor;
            
            pdf.AddPage(settings);

            bool r2dc = false;

            try
            {
                // Makes sure the export options file exists before the script refers to it.
                controlINIFile();

                string dwgPath = Properties.Settings.Default.plateFilePath + "\\Kesim_DXF_" + strPltNum + ".dxf";

                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\dxfExportOptions.ini";

                // Double quotes are stripped from the output path because the script wraps it in
                // quotes itself.
                string s = "_-Export \"" + dwgPath.Replace("\"", string.Empty) + "\" F \"" + path + "\" _Enter";

                // Objects are added to the current selection, and _-Export writes the selected
                // objects.
                foreach (ObjRef item in allDxfObjRefs) doc.Objects.Select(item.ObjectId, true, true);

                bool res1 = RhinoApp.RunScript(s, false);
            }
            catch (Exception)
            {
                csLogger.showMB("PLEASE CLOSE FILE 'Kesim_DXF_" + strPltNum + ".dxf'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
            }

            r2dc = true;

            activeView.ActiveViewport.ZoomBoundingBox(new BoundingBox(minPt, maxPt));

            // Switching to Perspective and back to Top, with waits between, leaves Top as the
            // active view after the export.
            if (views.Keys.Contains("Perspective")) doc.Views.ActiveView = views["Perspective"];
            RhinoApp.Wait();
            if (views.Keys.Contains("Top")) doc.Views.ActiveView = views["Top"];
            RhinoApp.Wait();
            doc.Views.Redraw();

            if (r2dc) csLogger.log(strPltNum + " sheet saved to '" + Properties.Settings.Default.plateFilePath + "'!");
        }

        /// <summary>
        /// The first entry is the plate outline because getDxfObjects adds it first. minPt comes
        /// from it and maxPt from the open curves. Example: i = 2 and minPt (500, 300, 0) give
        /// moveVec (35500, -300, 0).
        /// </summary>
        private (Vector3d, Point3d) getMoveVecAndMaxPt(int i, List<ObjRef> dxfObjRefs)
        {
            string strPltNum = dxfObjRefs.First().Object().Attributes.GetUserString("NSPlateNumber");
            var outerCrv = dxfObjRefs.First().Curve();
            var minPt = csSheetHandler.getPlateMinPt(outerCrv);

            BoundingBox dxfGroupBBox = BoundingBox.Unset;

            foreach (var obj in dxfObjRefs.Where(r => r.Curve() != null).Where(r => !r.Curve().IsClosed))
            {
                dxfGroupBBox.Union(obj.Object().Geometry.GetBoundingBox(true));
            }

            var maxPt = dxfGroupBBox.Max;
            var moveVec = Point3d.Origin + new Point3d(i * 18000, 0, 0) - minPt;

            var res = (moveVec, maxPt);
            return res;
        }

        /// <summary>
        /// Per-group export. For each group it validates, picks the plate curve and extends the
        /// group with in-plate objects. It moves everything so the plate minimum is at the origin,
        /// writes "FOY_PDF_&lt;plate number&gt;.pdf" and moves back, then hands the DXF set to
        /// exportDxf with the same vector.
        /// </summary>
        private Status exportEach(List<string> plateGroups, RhinoDoc doc, ObjRef[] plateRefs, List<string> materials)
        {
            bool valid = controlIntersectionsInGroups(plateGroups);
            if (!valid) return Status.Failure;

            foreach (string group in plateGroups)
            {
                doc.Objects.UnselectAll();
                // The group's references are the selected objects whose NSPlateGroup user string
                // equals the group name.
                var groupObjRefs = plateRefs.Where(r => r.Object().Attributes.GetUserString("NSPlateGroup") == group).ToList();
                List<ObjRef> dxfObjRefs = new List<ObjRef>();
                List<Guid> dxfTextGuids = new List<Guid>();

                // The plate is the curve with an NSPlateNumber user string and the largest
                // enclosed area. AreaMassProperties returns null for curves it can't measure, such
                // as open ones, so those drop out before ordering.
                ObjRef plateRef = groupObjRefs.Where(r => r.Curve() != null)
                    .Where(r => r.Object().Attributes.GetUserString("NSPlateNumber") != null)
                    .Where(r => AreaMassProperties.Compute(r.Curve(), 0.1) != null)
                    .OrderByDescending(r => AreaMassProperties.Compute(r.Curve(), 0.1).Area).FirstOrDefault();

                // Groups without a measurable, numbered curve are skipped without any message.
                if (plateRef == null) continue;

                (groupObjRefs, dxfObjRefs, dxfTextGuids) = appendOtherGroupsInPlate(groupObjRefs, group, doc, materials);

                var minPt = csSheetHandler.getPlateMinPt(plateRef.Curve());

                var groupObjsInPlateBBox = BoundingBox.Unset;

                foreach (var obj in groupObjRefs.Where(r => r.Curve() != null).Where(r => !r.Curve().IsClosed)) groupObjsInPlateBBox.Union(obj.Object().Geometry.GetBoundingBox(true));

                var maxPt = groupObjsInPlateBBox.Max;

                string strPltNum = plateRef.Object().Attributes.GetUserString("NSPlateNumber");

                if (strPltNum == null) continue;

                var moveVec = Point3d.Origin - minPt;

                // Same move as movePdfObjs: translate and force plot weight from the PrintWidth
                // setting before the capture.
                foreach (ObjRef item in groupObjRefs)
                {
                    Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(moveVec), true);
                    var obj = new ObjRef(idd).Object();
                    obj.Attributes.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
                    obj.Attributes.PlotWeight = Properties.Settings.Default.exportSheetPrintWidth;
                    obj.CommitChanges();
                }
                maxPt.Transform(Transform.Translation(moveVec));
                
                (groupObjRefs, maxPt, moveVec) = scrapGeometryFix(plateRef.Curve(), groupObjRefs, maxPt, moveVec);
                doc.Views.Redraw();

                // exportDXF false makes createPdf write the PDF file instead of running the DXF
                // script.
                createPdf(Point3d.Origin, maxPt, strPltNum, groupObjRefs, false, false, "");

                foreach (ObjRef item in groupObjRefs)
                {
                    Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(-moveVec), true);

                    var obj = new ObjRef(idd).Object();
                    obj.CommitChanges();
                }

                // maxPt was already translated above and is passed by reference, so exportDxf
                // works from the moved value.
                exportDxf(dxfObjRefs, doc, moveVec, ref maxPt, strPltNum, dxfTextGuids);
                doc.Views.Redraw();
            }
            return Status.Success;
        }

        /// <summary>
        /// For each group it finds the plate curve whose NSPlateNumber equals the group name; with
        /// none, it selects the group's objects, reports and throws. It gathers the objects inside
        /// the plate by colour and checks curve intersections. It also checks group attributes. It
        /// returns false at the first failing group, leaving the flagged objects in intObjs or
        /// selected.
        /// </summary>
        private bool controlIntersectionsInGroups(List<string> plateGroups)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (string group in plateGroups)
            {
                RhinoObject[] pltCrvObjs = doc.Objects.FindByUserString("NSPlateNumber", group, true);
                if (pltCrvObjs.Count() == 0)
                {
                    doc.Objects.UnselectAll();
                    var groupObjRefss = doc.Objects.FindByUserString("NSPlateGroup", group, true);
                    foreach (var r in groupObjRefss) doc.Objects.Select(r.Id, true);
                    doc.Views.Redraw();
                    csLogger.log("PLEASE CONTROL PLATE USER ATTRIBUTES OF SELECTED CURVE(S) '" + group + "'!");
                    csLogger.showMB("PLEASE CONTROL PLATE USER ATTRIBUTES OF SELECTED CURVE(S) '" + group + "'!");
                    throw new Exception();
                }

                // When several curves carry the same plate number, the first one found is used.
                RhinoObject pltCrvObj = pltCrvObjs[0];

                Curve plateCrv = pltCrvObj.Geometry as Curve;
                
                (List<RhinoObject> cutoutObjs, List<RhinoObject> markerObjs, List<RhinoObject> bCrvObjs, List<RhinoObject> blueCrvObjs, List<RhinoObject> blueTextObjs) = getInPlateObjs(pltCrvObj);

                bool valid = controlCrvInts(pltCrvObj, bCrvObjs, cutoutObjs);
                if (!valid) return false;

                // This call also removes NSPlateNumber from the inner objects, so it changes the
                // document even when the check passes.
                List<RhinoObject> objsWithDiffGroupAttrs = getNotValidAttributeObjs(group, ref bCrvObjs, ref cutoutObjs, ref markerObjs);
                if (objsWithDiffGroupAttrs.Count > 0)
                {
                    doc.Objects.UnselectAll();
                    foreach (RhinoObject item in objsWithDiffGroupAttrs) doc.Objects.Select(item.Id, true);
                    doc.Views.Redraw();
                    csLogger.showMB("Selected objects in plate have different group attributes!");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes NSPlateNumber from every binding, cutout and marker object, so later lookups by
        /// plate number can't match an inner curve. It collects objects whose PlateName or
        /// NSPlateGroup is set and differs from the group. An object failing both tests appears
        /// twice, which only affects the selection shown.
        /// </summary>
        private List<RhinoObject> getNotValidAttributeObjs(string group, ref List<RhinoObject> bCrvObjs, ref List<RhinoObject> cutoutObjs, ref List<RhinoObject> markerObjs)
        {
            List<RhinoObject> notValidObjs = new List<RhinoObject>();

            List<RhinoObject> allObjs = new List<RhinoObject>();
            allObjs.AddRange(bCrvObjs);
            allObjs.AddRange(cutoutObjs);
            allObjs.AddRange(markerObjs);

            foreach (var obj in allObjs)
            {
                if (!string.IsNullOrWhiteSpace(obj.Attributes.GetUserString("NSPlateNumber")))
                {
                    obj.Attributes.DeleteUserString("NSPlateNumber");
                    obj.CommitChanges();
                }
                if (!string.IsNullOrWhiteSpace(obj.Attributes.GetUserString("PlateName"))) if (obj.Attributes.GetUserString("PlateName") != group) notValidObjs.Add(obj);
                if (!string.IsNullOrWhiteSpace(obj.Attributes.GetUserString("NSPlateGroup"))) if (obj.Attributes.GetUserString("NSPlateGroup") != group) notValidObjs.Add(obj);
            }

            return notValidObjs;
        }

        /// <summary>
        /// Per-group DXF export. It optionally explodes curves into sub-curves and moves the set by
        /// moveVec. createPdf in DXF mode selects and exports it, after which the set is moved
        /// back. The sub-curves and temporary texts are deleted, leaving the re-added copies from
        /// explodeIfWanted in place of the originals.
        /// </summary>
        private void exportDxf(List<ObjRef> dxfObjRefs, RhinoDoc doc, Vector3d moveVec, ref Point3d maxPt, string plateNum, List<Guid> dxfTextGuids)
        {
            var explodeResRefs = explodeIfWanted(ref dxfObjRefs, doc);
            
            foreach (ObjRef item in dxfObjRefs)
            {
                Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(moveVec), true);
                var obj = new ObjRef(idd).Object();
                obj.CommitChanges();
            }

            // maxPt is translated here as well; it bounds the zoom that createPdf applies before
            // the export.
            maxPt.Transform(Transform.Translation(moveVec));

            doc.Views.Redraw();
            createPdf(Point3d.Origin, maxPt, plateNum, dxfObjRefs, true, false, "");
            
            foreach (ObjRef item in dxfObjRefs)
            {
                Guid idd = doc.Objects.Transform(item.ObjectId, Transform.Translation(-moveVec), true);
                var obj = new ObjRef(idd).Object();
                obj.CommitChanges();
            }

            removeExplodedCurves(explodeResRefs, doc);

            foreach (Guid txtId in dxfTextGuids) doc.Objects.Delete(new ObjRef(txtId), true, true);
        }

        /// <summary>
        /// Deletes each exploded sub-curve that explodeIfWanted added, with undo recorded.
        /// </summary>
        private void removeExplodedCurves(List<ObjRef> explodeResRefs, RhinoDoc doc)
        {
            foreach (var explodedRef in explodeResRefs)
            {
                doc.Objects.Delete(explodedRef.Object(), true, true);
            }
        }

        /// <summary>
        /// When Explode is "No", the list is left as is and an empty list is returned. Otherwise
        /// each curve reference is replaced by its sub-curves. A copy of the curve, with its
        /// attributes and user strings, is added back to the document first, because getSubCurves
        /// deletes the original. The returned sub-curve references are what the caller deletes
        /// after the export, so the copy stays behind at the original position.
        /// </summary>
        private List<ObjRef> explodeIfWanted(ref List<ObjRef> dxfObjRefs, RhinoDoc doc)
        {
            if (Properties.Settings.Default.exportSheetExplode == "No") return new List<ObjRef>();

            var curveObjRefs = new List<ObjRef>();
            var notCurveObjRefs = new List<ObjRef>();
            var curveRes = new List<ObjRef>();
            foreach (ObjRef item in dxfObjRefs)
            {
                if (item.Curve() != null)
                {
                    curveObjRefs.Add(item);
                    
                    RhinoObject obj = item.Object();
                    var att = obj.Attributes;
                    // User strings are read before the original is deleted; they are set again on
                    // the copy one key at a time, committing after each.
                    NameValueCollection att2 = obj.Attributes.GetUserStrings();
                    
                    Guid id = doc.Objects.Add(obj.Geometry, obj.Attributes);
                    RhinoObject objCopy = new ObjRef(id).Object();
                    foreach (string key in att2.AllKeys)
                    {
                        objCopy.Attributes.SetUserString(key, att2[key]);
                        objCopy.CommitChanges();
                    }

                    Curve[] subs = getSubCurves(obj, doc);
                    foreach (var subC in subs)
                    {
                        // Sub-curves get the original attributes, so colour and layer carry into
                        // the DXF.
                        Guid subCrvGuid = doc.Objects.AddCurve(subC, att);
                        notCurveObjRefs.Add(new ObjRef(subCrvGuid));
                        curveRes.Add(new ObjRef(subCrvGuid));
                    }
                }
            }
            // Curve entries are removed and sub-curves appended only after the loop, so the list
            // is not edited while it is being enumerated.
            foreach (var item in curveObjRefs) dxfObjRefs.Remove(item);
            foreach (var item in notCurveObjRefs) dxfObjRefs.Add(item);
            return curveRes;
        }

        /// <summary>
        /// Returns the curves of the object's sub-objects, or the object's own curve when there are
        /// none. In both cases the object is deleted from the document. Exceptions while deleting
        /// the sub-objects are swallowed, so the returned array is kept either way.
        /// </summary>
        private Curve[] getSubCurves(RhinoObject obj, RhinoDoc doc)
        {
            RhinoObject[] subs = obj.GetSubObjects();
            Curve[] res;
            if(subs == null)
            {
                res = new Curve[] { obj.Geometry as Curve };
                doc.Objects.Delete(obj, true, true);
            }
            else if(subs.Count() == 0)
            {
                res = new Curve[] { obj.Geometry as Curve };
                doc.Objects.Delete(obj, true, true);
            }
            else
            {
                res = subs.Select(r => r.Geometry as Curve).ToArray();
                try
                {
                    foreach (var sub in subs) doc.Objects.Delete(sub, true, true);
                    doc.Objects.Delete(obj, true, true);
                }
                catch
                {

                }
                
            }

            return res;
        }
        
        /// <summary>
        /// Explodes one object with the _-Explode script. Runtime serial numbers taken before and
        /// after the script cover every object it created, so those objects are found by serial
        /// number, their curves collected and the objects deleted. When nothing was created, the
        /// object's own curve is returned and the object deleted, inside a try that ignores
        /// failure.
        /// </summary>
        internal static Curve[] getEachSeg(RhinoObject _obj, RhinoDoc doc)
        {
            doc.Objects.UnselectAll();
            doc.Objects.Select(_obj.Id, true);
            // NextRuntimeSerialNumber is the number the next new object will get, so the range
            // [firstSn, lastSn) holds exactly the objects added by the script.
            uint firstSn = RhinoObject.NextRuntimeSerialNumber;

            RhinoApp.RunScript("_-Explode", false);

            uint lastSn = RhinoObject.NextRuntimeSerialNumber;

            List<RhinoObject> newobjs = new List<RhinoObject>();

            for (uint i = firstSn; i < lastSn; ++i)
            {
                RhinoObject rObj = doc.Objects.Find(i);
                if (rObj != null) newobjs.Add(rObj);
            }
            Curve[] cArray = newobjs.Select(r => r.Geometry as Curve).ToArray();
            
            foreach (RhinoObject newObj in newobjs) doc.Objects.Delete(newObj, true, true);

            doc.Objects.UnselectAll();

            try
            {
                if (cArray.Count() == 0)
                {
                    cArray = new Curve[] { _obj.Geometry as Curve };
                    doc.Objects.Delete(_obj, true, true);
                }
            }
            catch
            {

            }

            return cArray;
        }

        /// <summary>
        /// Picks again the largest-area curve with a plate number from the moved group and
        /// translates that curve by moveVec. It re-applies the PrintWidth plot weight to every
        /// object and returns the list, maxPt and moveVec unchanged. At least one measurable curve
        /// with NSPlateNumber must be in the list, since FirstOrDefault is dereferenced directly.
        /// </summary>
        private (List<ObjRef>, Point3d, Vector3d) scrapGeometryFix(Curve plateCrv, List<ObjRef> groupObjRefs, Point3d maxPt, Vector3d moveVec)
        {
            plateCrv = groupObjRefs.Where(r => r.Curve() != null).Where(r => r.Object().Attributes.GetUserString("NSPlateNumber") != null).Where(r => AreaMassProperties.Compute(r.Curve(), 0.1) != null).OrderByDescending(r => AreaMassProperties.Compute(r.Curve(), 0.1).Area).FirstOrDefault().Geometry() as Curve;

            plateCrv.Translate(moveVec);

            foreach (ObjRef item in groupObjRefs)
            {
                var obj = item.Object();
                obj.Attributes.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
                obj.Attributes.PlotWeight = Properties.Settings.Default.exportSheetPrintWidth;
                obj.CommitChanges();
            }

            return (groupObjRefs, maxPt, moveVec);
        }

        /// <summary>
        /// Collects the plate's in-plate objects by colour, builds the DXF object list and adds the
        /// in-plate objects to the PDF list. It then tries to add two temporary texts above the
        /// plate: a copy of the text equal to the group name, and the material text resized to the
        /// same height. Dimensions inside the plate are added last. The temporary text ids are
        /// returned so callers can delete them after export.
        /// </summary>
        private (List<ObjRef>, List<ObjRef>, List<Guid>) appendOtherGroupsInPlate(List<ObjRef> groupObjRefs, string group, RhinoDoc doc, List<string> materials)
        {
            RhinoObject[] pltCrvObjs = doc.Objects.FindByUserString("NSPlateNumber", group, true);
            // The plate is the curve whose NSPlateNumber equals the group name; none found shows a
            // message and throws.
            if (pltCrvObjs.Count() == 0)
            {
                csLogger.showMB("PLEASE CONTROL 'NSPlateNumber' AND 'NSPlateGroup' USER ATTRIBUTE!");
                throw new Exception();
            }

            RhinoObject pltCrvObj = pltCrvObjs[0];

            Curve plateCrv = pltCrvObj.Geometry as Curve;

            (List<RhinoObject> cutoutObjs, List<RhinoObject> markerObjs, List<RhinoObject> bCrvObjs, List<RhinoObject> blueCrvObjs, List<RhinoObject> blueTextObjs) = getInPlateObjs(pltCrvObj);
            var dxfObjRefs = getDxfObjects(pltCrvObj, cutoutObjs, markerObjs, bCrvObjs, blueCrvObjs, blueTextObjs);
            appendInPlateObjsToPdfObjs(ref groupObjRefs, blueCrvObjs, blueTextObjs, cutoutObjs, markerObjs, bCrvObjs, group, doc, plateCrv);

            List<Guid> markText = new List<Guid>();

            // Any failure here, such as no text equal to the group name or no text matching a
            // material, skips both temporary texts without a message.
            try
            {
                RhinoObject matEntity = groupObjRefs.Where(r => r.Object() is TextObject).Where(r => (r.Object() as TextObject).TextGeometry != null).Where(r => (r.Object() as TextObject).TextGeometry.Text == group).FirstOrDefault().Object();
                RhinoObject thkEntity = groupObjRefs.Where(r => r.Object() is TextObject).Where(r => materials.Contains((r.Object() as TextObject).TextGeometry.Text)).FirstOrDefault().Object();

                var plateNumberTxt = doc.Objects.AddText((matEntity as TextObject).TextGeometry);

                var materialTxt = (thkEntity as TextObject).TextGeometry;
                materialTxt.TextHeight = (matEntity as TextObject).TextGeometry.TextHeight;
                var materialTxtId = doc.Objects.AddText(materialTxt);

                double yPosText = getTextPosY(plateCrv);

                // Both texts move by the same Y offset, which puts the material text's origin at
                // yPosText; the plate-number text also moves 900 in X. Example: plate top at Y =
                // 1500 gives yPosText 1700; a material text with origin Y 400 moves both texts up
                // 1300.
                doc.Objects.Transform(plateNumberTxt, Transform.Translation(new Vector3d(new Point3d(900, yPosText - materialTxt.Plane.OriginY, 0))), true);
                doc.Objects.Transform(materialTxtId, Transform.Translation(new Vector3d(new Point3d(0, yPosText - materialTxt.Plane.OriginY, 0))), true);

                dxfObjRefs.Add(new ObjRef(plateNumberTxt).Object());
                dxfObjRefs.Add(new ObjRef(materialTxtId).Object());

                markText.Add(plateNumberTxt);
                markText.Add(materialTxtId);
            }
            catch
            {

            }
            
            groupObjRefs = addDimensionsToPdfObjects(groupObjRefs, plateCrv, doc);
            // DXF entries are returned as fresh ObjRefs built from object ids.
            var res = (groupObjRefs, dxfObjRefs.Select(r => new ObjRef(r.Id)).ToList(), markText);
            return res;
        }

        /// <summary>
        /// Finds the top of the plate by taking the closest curve point to a point far above the
        /// area centroid's X, at Y = 999999, and adds 200. Example: a plate whose top edge is at Y
        /// = 1500 gives 1700. This holds while the plate lies below Y = 999999.
        /// </summary>
        private double getTextPosY(Curve plateCrv)
        {
            var plateCrvAreaCentroid = AreaMassProperties.Compute(plateCrv, 0.1).Centroid;

            plateCrv.ClosestPoint(new Point3d(plateCrvAreaCentroid.X, 999999, 0), out double intParam);
            var yMaxPt = plateCrv.PointAt(intParam).Y + 200;
            return yMaxPt;
        }
        /// <summary>
        /// Blue curves and blue texts are always added to the PDF list. Cutout, marker and binding
        /// objects are added only when their NSPlateGroup differs from the group, since the group
        /// list is built from NSPlateGroup and can already hold same-group ones. Other texts are
        /// added when the centre of their bounding box lies inside the plate outline.
        /// </summary>
        private void appendInPlateObjsToPdfObjs(ref List<ObjRef> groupObjRefs, List<RhinoObject> blueCrvObjs, List<RhinoObject> blueTextObjs, List<RhinoObject> cutoutObjs, List<RhinoObject> markerObjs, List<RhinoObject> bCrvObjs, string group, RhinoDoc doc, Curve plateCrv)
        {
            groupObjRefs.AddRange(blueCrvObjs.Select(r => new ObjRef(r.Id)));
            groupObjRefs.AddRange(blueTextObjs.Select(r => new ObjRef(r.Id)));
            groupObjRefs.AddRange(cutoutObjs.Where(r => r.Attributes.GetUserString("NSPlateGroup") != group).Select(r => new ObjRef(r.Id)));
            groupObjRefs.AddRange(markerObjs.Where(r => r.Attributes.GetUserString("NSPlateGroup") != group).Select(r => new ObjRef(r.Id)));
            groupObjRefs.AddRange(bCrvObjs.Where(r => r.Attributes.GetUserString("NSPlateGroup") != group).Select(r => new ObjRef(r.Id)));

            var groupObjsCopy = new List<ObjRef>(groupObjRefs);
            // Scans every text object in the document, so this step grows with document size, not
            // plate size.
            List<RhinoObject> groupTextObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r is TextObject).Where(r => ((r as TextObject).TextGeometry != null) && (r.Attributes.GetUserString("NSPlateGroup") != group) && (!groupObjsCopy.Contains(new ObjRef(r.Id)))).ToList();
            foreach (var txt in groupTextObjs)
            {
                var txtC = txt.Geometry.GetBoundingBox(true).Center;
                if (plateCrv.Contains(txtC) == PointContainment.Inside)
                {
                    if (!blueTextObjs.Select(r => r.Id).ToList().Contains(txt.Id)) groupObjRefs.Add(new ObjRef(txt.Id));
                }
            }
        }

        /// <summary>
        /// Each list holds objects inside the plate outline, sorted by draw colour: yellow for
        /// cutouts, cyan for markers, green for binding curves, blue for blue curves and blue
        /// texts.
        /// </summary>
        private (List<RhinoObject>, List<RhinoObject>, List<RhinoObject>, List<RhinoObject>, List<RhinoObject>) getInPlateObjs(RhinoObject plateCrvObj)
        {
            List<RhinoObject> cutoutObjs = CmdCreateSheet.getObjsInsideByColor(new ObjRef(plateCrvObj.Id), Color.FromArgb(255, 255, 0), false);
            List<RhinoObject> markerObjs = CmdCreateSheet.getObjsInsideByColor(new ObjRef(plateCrvObj.Id), Color.FromArgb(0, 255, 255), true);
            List<RhinoObject> bCrvObjs = CmdCreateSheet.getObjsInsideByColor(new ObjRef(plateCrvObj.Id), Color.FromArgb(0, 255, 0), false);
            List<RhinoObject> blueCrvObjs = CmdCreateSheet.getObjsInsideByColor(new ObjRef(plateCrvObj.Id), Color.FromArgb(0, 0, 255), false);
            List<RhinoObject> blueTextObjs = csSheetHandler.getTextsInPlate(plateCrvObj, Color.FromArgb(0, 0, 255), false);

            return (cutoutObjs, markerObjs, bCrvObjs, blueCrvObjs, blueTextObjs);
        }

        /// <summary>
        /// The plate curve is added first, which getMoveVecAndMaxPt relies on. Cutouts, markers and
        /// binding curves always follow. Blue objects are added only when AddFBtoDXF is "Yes".
        /// Black texts are added in "AsText" mode. Marker curves are added in "AsMarkerCurve" mode.
        /// In any mode other than "AsMarkerCurve", including "AsText", the info texts are added
        /// when addInfoToSheetDxf is set.
        /// </summary>
        private List<RhinoObject> getDxfObjects(RhinoObject plateCrvObj, List<RhinoObject> cutoutObjs, List<RhinoObject> markerObjs, List<RhinoObject> bCrvObjs, List<RhinoObject> blueCrvObjs, List<RhinoObject> blueTextObjs)
        {
            var dxfObjRefs = new List<RhinoObject>();
            dxfObjRefs.Add(plateCrvObj);
            //cutout
            dxfObjRefs.AddRange(cutoutObjs);
            //marker
            dxfObjRefs.AddRange(markerObjs);
            //binding
            dxfObjRefs.AddRange(bCrvObjs);

            if (Properties.Settings.Default.exportSheetAddFBtoDXF == "Yes")
            {
                dxfObjRefs.AddRange(blueCrvObjs);
                dxfObjRefs.AddRange(blueTextObjs);
            }
            if (Properties.Settings.Default.exportSheetAddTextsToDXF == "AsText") dxfObjRefs.AddRange(csSheetHandler.getTextsInPlate(plateCrvObj, Color.FromArgb(0, 0, 0), true));

            if (Properties.Settings.Default.exportSheetAddTextsToDXF == "AsMarkerCurve") dxfObjRefs.AddRange(csSheetHandler.CreateTextMarkerCurves(plateCrvObj));
            else if (Properties.Settings.Default.addInfoToSheetDxf)
            {
                List<RhinoObject> plateTexts = csSheetHandler.getTextsInPlate(plateCrvObj, Color.FromArgb(0, 0, 0), true);
                List<RhinoObject> infoTexts = plateTexts.Where(r => r.Attributes.GetUserString("NSIsInfoText") == "true").ToList();
                dxfObjRefs.AddRange(infoTexts);
            }

            return dxfObjRefs;
        }

        /// <summary>
        /// Every dimension object in the document whose bounding-box centre lies inside the plate
        /// outline is appended to the PDF list.
        /// </summary>
        private List<ObjRef> addDimensionsToPdfObjects(List<ObjRef> groupObjRefs, Curve plateCrv, RhinoDoc doc)
        {
            var dims = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r is DimensionObject).ToList();
            var forGroupDims = new List<RhinoObject>();
            foreach (var dim in dims) if (plateCrv.Contains(dim.Geometry.GetBoundingBox(true).Center) == PointContainment.Inside) forGroupDims.Add(dim);
            groupObjRefs.AddRange(forGroupDims.Select(r => new ObjRef(r.Id)).ToList());
            return groupObjRefs;
        }
        
        /// <summary>
        /// Every green object in the document is checked, not only those inside the plate. A green
        /// object that isn't a curve stops the command. Green curves crossing the plate outline are
        /// added to the binding list. The binding curves are then tested against the inset outline,
        /// each other and the cutouts. The result is true only when none of these tests added
        /// anything to intObjs.
        /// </summary>
        private bool controlCrvInts(RhinoObject plateCrvObj, List<RhinoObject> bCrvObjs, List<RhinoObject> cutoutObjs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Curve plateCrv = plateCrvObj.Geometry as Curve;

            var erroneousPartIntObjs = new List<RhinoObject>();

            List<RhinoObject> otherPartObjs = doc.Objects.FindByDrawColor(Color.FromArgb(0, 255, 0), false).ToList();

            foreach (RhinoObject otherPartObj in otherPartObjs)
            {
                if (otherPartObj.Geometry as Curve == null)
                {
                    doc.Objects.UnselectAll();
                    doc.Objects.Select(otherPartObj.Id, true);
                    csLogger.showMB("THERE ARE GREEN COLORED NOT CURVE OBJECTS IN PLATE!");
                    throw new Exception();
                }

                // 0.1 serves as both the intersection and overlap tolerance here and in the other
                // checks.
                CurveIntersections int2 = Intersection.CurveCurve(otherPartObj.Geometry as Curve, plateCrv, 0.1, 0.1);
                if (int2 == null) continue;
                if (int2.Count == 0) continue;

                erroneousPartIntObjs.Add(otherPartObj);
            }
            bCrvObjs.AddRange(erroneousPartIntObjs);

            (Curve finalPlateCrv, bool f1) = getFinalPltOffsetCrv(plateCrv, plateCrvObj);
            // f1 is true only when the offset areas couldn't be computed, and then the plate
            // counts as invalid.
            if (f1) return false;

            int intObjsCount = intObjs.Count;
            checkPlateBCrvInts(bCrvObjs, finalPlateCrv);
            checkBCrvBCrvInts(bCrvObjs);
            checkBCrvCtCrvInts(bCrvObjs, cutoutObjs);

            return intObjs.Count == intObjsCount;
        }

        private void checkBCrvCtCrvInts(List<RhinoObject> bCrvObjs, List<RhinoObject> cutoutObjs)
        {
            foreach (RhinoObject bCrvObj in bCrvObjs)
            {
                foreach (RhinoObject cutoutObj in cutoutObjs)
                {
                    if (bCrvObj.Id == cutoutObj.Id) continue;

                    Curve bCrv = bCrvObj.Geometry as Curve;
                    Curve cutoutCrv = cutoutObj.Geometry as Curve;

                    CurveIntersections int2 = Intersection.CurveCurve(bCrv, cutoutCrv, 0.1, 0.1);
                    if (int2 == null) continue;
                    if (int2.Count == 0) continue;

                    intObjs.Add(bCrvObj);
                    intObjs.Add(cutoutObj);
                }
            }
        }

        /// <summary>
        /// Each pair is met from both sides, so crossing curves can enter intObjs twice; only the
        /// growth of the list is tested. Curves with the same nestedPartID, including two with none
        /// set, are never compared.
        /// </summary>
        private void checkBCrvBCrvInts(List<RhinoObject> bCrvObjs)
        {
            foreach (RhinoObject bCrvObj in bCrvObjs)
            {

                foreach (RhinoObject otherBCrvObj in bCrvObjs)
                {
                    if (bCrvObj.Id == otherBCrvObj.Id || bCrvObj.Attributes.GetUserString("nestedPartID") == otherBCrvObj.Attributes.GetUserString("nestedPartID")) continue;

                    Curve bCrv = bCrvObj.Geometry as Curve;
                    Curve otherBCrv = otherBCrvObj.Geometry as Curve;
                    CurveIntersections int2 = Intersection.CurveCurve(bCrv, otherBCrv, 0.1, 0.1);
                    if (int2 == null) continue;
                    if (int2.Count == 0) continue;

                    intObjs.Add(bCrvObj);
                    intObjs.Add(otherBCrvObj);
                }
            }
        }

        /// <summary>
        /// The curve used is the plate outline moved 5.5 inward, so a binding curve lying within
        /// 5.5 of the plate edge intersects it and is flagged.
        /// </summary>
        private void checkPlateBCrvInts(List<RhinoObject> bCrvObjs, Curve finalPlateCrv)
        {
            foreach (RhinoObject bCrvObj in bCrvObjs)
            {
                Curve otherBCrv = bCrvObj.Geometry as Curve;
                CurveIntersections int2 = Intersection.CurveCurve(finalPlateCrv, otherBCrv, 0.1, 0.1);
                if (int2 == null) continue;
                if (int2.Count == 0) continue;

                intObjs.Add(bCrvObj);
            }
        }

        /// <summary>
        /// Offsets the plate both ways by 5.5 and keeps the offset with the smaller area, which is
        /// the inner one whatever the curve's direction. Example: a 1000 × 500 rectangle gives an
        /// inner offset of 989 × 489, area 483621, against roughly 516000 for the outer one, so the
        /// inner curve is returned. A failed offset throws; a failed area returns (null, true).
        /// </summary>
        private (Curve, bool) getFinalPltOffsetCrv(Curve plateCrv, RhinoObject plateCrvObj)
        {
            Curve outsideOffsetPltCrv = csMethods.OffsetWithTimeout(plateCrv, 5.5, 10, CurveOffsetCornerStyle.Smooth);
            Curve insideOffsetPltCrv = csMethods.OffsetWithTimeout(plateCrv, -5.5, 10, CurveOffsetCornerStyle.Smooth);
            if (outsideOffsetPltCrv == null || insideOffsetPltCrv == null)
            {
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                RhinoDoc.ActiveDoc.Objects.Select(plateCrvObj.Id, true);
                RhinoDoc.ActiveDoc.Views.Redraw();
                csLogger.showMB("FAILED TO OFFSET PLATE CURVE '" + plateCrvObj.Attributes.GetUserString("NSPlateNumber") + "' AT INTERSECTION CONTROL!");
                throw new Exception();
            }

            AreaMassProperties strkAreaProps = AreaMassProperties.Compute(outsideOffsetPltCrv, 0.1);
            AreaMassProperties engAreaProps = AreaMassProperties.Compute(insideOffsetPltCrv, 0.1);
            if (strkAreaProps == null || engAreaProps == null)
            {
                csLogger.showMB("FAILED TO CALCULATE AREAS OF OFFSET PLATE CURVES '" + plateCrvObj.Attributes.GetUserString("NSPlateNumber") + "' AT INTERSECTION CONTROL!");
                return (null, true);
            }

            if (strkAreaProps.Area < engAreaProps.Area) return (outsideOffsetPltCrv, false);
            return (insideOffsetPltCrv, false);
        }

        /// <summary>
        /// Flattens closed curves and activates and zooms the Top view. It then either runs the DXF
        /// export script for the given objects or writes "FOY_PDF_&lt;name&gt;.pdf" into the save
        /// folder. If the PDF can't be written, the user is asked to close the file and one more
        /// attempt is made; a second failure is silent and nothing is logged. The view is restored
        /// afterwards.
        /// </summary>
        internal static void createPdf(Point3d minPt, Point3d maxPt, string strPltNum, List<ObjRef> groupObjRefs, bool exportDXF = false, bool fromEachPartCmd = false, string eachPartCmdPath = "")
        {
            setZposToZero(ref groupObjRefs);

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            (RhinoView view, Dictionary<string, RhinoView> views) = setRhinoView(ref doc);
            setZoomForView(maxPt, minPt, ref view);
            ViewCaptureSettings settings = getCaptureSettings(view);

            FilePdf pdf = FilePdf.Create();
            // The page is built from the view before the branch, so it reflects the zoom set
            // above.
            pdf.AddPage(settings);

            bool r2dc = false;

            if (exportDXF)
            {
                runExportDxfScript(strPltNum, fromEachPartCmd, eachPartCmdPath, groupObjRefs, doc);
                r2dc = true;
            }
            else
            {
                try
                {
                    pdf.Write(Properties.Settings.Default.plateFilePath + "\\FOY_PDF_" + strPltNum + ".pdf");
                    r2dc = true;
                }
                catch (Exception)
                {
                    csLogger.showMB("PLEASE CLOSE FILE 'FOY_PDF_" + strPltNum + ".pdf'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
                    try
                    {
                        pdf.Write(Properties.Settings.Default.plateFilePath + "\\FOY_PDF_" + strPltNum + ".pdf");
                        r2dc = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            zoomBack(minPt, maxPt, ref view, views, ref doc);
            if (r2dc) csLogger.log(strPltNum + " sheet saved to '" + Properties.Settings.Default.plateFilePath + "'!");
        }

        /// <summary>
        /// Output goes to "Kesim_DXF_&lt;name&gt;.dxf" in the save folder. When called for each
        /// part, it goes instead to "&lt;name&gt;.dxf" in a subfolder of that folder, which is
        /// created if missing. The listed objects are added to the selection and exported through
        /// the options file.
        /// </summary>
        private static void runExportDxfScript(string strPltNum, bool fromEachPartCmd, string eachPartCmdPath, List<ObjRef> groupObjRefs, RhinoDoc doc)
        {
            try
            {
                controlINIFile();
                
                string dwgPath = Properties.Settings.Default.plateFilePath + "\\Kesim_DXF_" + strPltNum + ".dxf";
                if (fromEachPartCmd)
                {
                    var outputPath = Path.Combine(Properties.Settings.Default.plateFilePath, eachPartCmdPath);
                    System.IO.Directory.CreateDirectory(outputPath);

                    dwgPath = outputPath + "\\" + strPltNum + ".dxf";
                }

                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\dxfExportOptions.ini";

                string s = "_-Export \"" + dwgPath.Replace("\"", string.Empty) + "\" F \"" + path + "\" _Enter";

                foreach (ObjRef item in groupObjRefs) doc.Objects.Select(item.ObjectId, true, true);

                bool res1 = RhinoApp.RunScript(s, false);
            }
            catch (Exception)
            {
                if (fromEachPartCmd) csLogger.showMB("PLEASE CLOSE FILE '" + strPltNum + ".dxf'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
                else csLogger.showMB("PLEASE CLOSE FILE 'Kesim_DXF_" + strPltNum + ".dxf'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
            }
        }

        /// <summary>
        /// Zooms to the exact box without the inset, then switches to Perspective and back to Top
        /// so Top ends up active and redrawn. Either switch is skipped when that view name is
        /// absent.
        /// </summary>
        private static void zoomBack(Point3d minPt, Point3d maxPt, ref RhinoView view, Dictionary<string, RhinoView> views, ref RhinoDoc doc)
        {
            view.ActiveViewport.ZoomBoundingBox(new BoundingBox(minPt, maxPt));

            if (views.Keys.Contains("Perspective")) doc.Views.ActiveView = views["Perspective"];
            RhinoApp.Wait();
            if (views.Keys.Contains("Top")) doc.Views.ActiveView = views["Top"];
            RhinoApp.Wait();
            doc.Views.Redraw();
        }

        /// <summary>
        /// 16.5 × 11.7 inches at 300 dpi gives a 4950 × 3510 pixel page. The colour mode follows
        /// the PrintColor option index, defaulting to display colour.
        /// </summary>
        private static ViewCaptureSettings getCaptureSettings(RhinoView view)
        {
            double resolution = 300; // dpi
            ViewCaptureSettings settings = new ViewCaptureSettings(
                view,
                new System.Drawing.Size(Convert.ToInt32(16.5 * resolution), (Convert.ToInt32(11.7 * resolution))), resolution);

            settings.OutputColor = ViewCaptureSettings.ColorMode.DisplayColor;
            if (Properties.Settings.Default.exportSheetPrintColorIndex == 1) settings.OutputColor = ViewCaptureSettings.ColorMode.BlackAndWhite;
            else if (Properties.Settings.Default.exportSheetPrintColorIndex == 2) settings.OutputColor = ViewCaptureSettings.ColorMode.PrintColor;

            return settings;
        }
        
        /// <summary>
        /// Point3d is a struct, so zeroing Z changes only the local copies. The zoom box is shrunk
        /// on each side by 1/30.5 of the extents, e.g. 6100 × 3050 shrinks by 200 and 100.
        /// </summary>
        private static void setZoomForView(Point3d maxPt, Point3d minPt, ref RhinoView view)
        {
            maxPt.Z = 0;
            minPt.Z = 0;

            double width = maxPt.X - minPt.X;
            double height = maxPt.Y - minPt.Y;
            Point3d midPt = minPt + new Point3d(width / 2, height / 2, 0);


            bool success = view.ActiveViewport.ZoomBoundingBox(new BoundingBox(minPt + new Point3d(width / 30.5, height / 30.5, 0), maxPt + new Point3d(-width / 30.5, -height / 30.5, 0)));
            RhinoApp.Wait();
        }

        /// <summary>
        /// Throws KeyNotFoundException when no viewport is named Top; ControlRequiredViews adds one
        /// at the start of the command.
        /// </summary>
        private static (RhinoView, Dictionary<string, RhinoView>) setRhinoView(ref RhinoDoc doc)
        {
            Dictionary<string, RhinoView> views = doc.Views
                .Select(entry => entry.ActiveViewport)
                .GroupBy(x => x.Name)
                .ToDictionary(v => v.ToList()[0].Name, v => v.ToList()[0].ParentView);

            RhinoView r1 = views["Top"];

            doc.Views.ActiveView = views["Top"];
            RhinoApp.Wait();
            return (r1, views);
        }
        
        /// <summary>
        /// Only closed curves whose area centroid has non-zero Z are projected onto the world XY
        /// plane; open curves and non-curve objects are left alone. Closed curves must be
        /// measurable by AreaMassProperties, since its result is used without a null check.
        /// </summary>
        private static void setZposToZero(ref List<ObjRef> groupObjRefs)
        {
            foreach (ObjRef item in groupObjRefs)
            {
                RhinoObject obj = item.Object();
                Curve c = obj.Geometry as Curve;

                if (c == null) continue;
                if(c.IsClosed) if(AreaMassProperties.Compute(c, 0.1).Centroid.Z != 0)
                    {
                        RhinoDoc.ActiveDoc.Objects.Transform(item.ObjectId, Transform.PlanarProjection(Plane.WorldXY), true);
                        obj.CommitChanges();
                    }
                obj = item.Object();
            }
        }

        /// <summary>
        /// Writes the export options file in the user's Documents folder only when it doesn't exist
        /// yet, so edits to an existing file are kept. The folder has to exist already for the
        /// write to succeed.
        /// </summary>
        private static void controlINIFile()
        {
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\dxfExportOptions.ini")) return;

            // The export scripts point at this file, so this content sets how the DXF export
            // writes curves and what it flattens.
            const string opt = "\n[ValvivelDwg]\nIsDELETED=n\nCurrentOption=y\nAcadVersion=2007\nSimplifyTol=0.3\nMinPointDistance=1e-06\nUseMaxAngle=n\nUseChordHeight=y\nUseSegmentLength=n\nMaxAngle=0.5\nChordHeight=0.3\nSegmentLength=1\nWriteMeshesAs=6\nWriteSurfacesAs=5\nWriteLinesAs=3\nWriteArcsAs=1\nWriteSplinesAs=3\nWritePolylinesAs=3\nWritePolycurvesAs=2\nFlatten=1\nSplitPolycurves=y\nSplitSplines=y\nSimplify=y\nNoDxfHeader=n\nIsDefault=n\nFullLayerPath=n\nColorMethod=0\nPreserveArcNormals=y\nUseLwPolylines=y\n";
            File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\dxfExportOptions.ini", opt);
        }


    }
}
