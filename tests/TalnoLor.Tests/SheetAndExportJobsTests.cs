/*
 * Drives the plug-in's commands through RhinoApp.RunScript against the active Rhino document and
 * the shared database, then checks the document objects, database rows, dialog texts and files
 * they leave behind. The helpers build on each other: StartWithLibrary seeds the library rows,
 * DefinePart turns an outline into a part through its form, TwoPart2Ds lays two parts flat and
 * Sheet encloses them in a plate. Each test starts from whichever helper gives the state it needs.
 * Results are read back through user strings, layer names, a small DXF reader and the PDF page
 * content. DialogAnswers answers message boxes and collects their texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Properties;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>Nesting, sheets, reports and export: parts defined with nsDefinePart, laid flat, made into a sheet and written out.</summary>
    [Collection("database")]
    public class SheetAndExportJobsTests : IDisposable
    {
        // the licence refusal ends with Application.Exit: its quit message, still queued, would close the next dialog at once
        public SheetAndExportJobsTests() => Application.DoEvents();

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs after each one; closing the
        /// forms matters because later lookups use Single() and would throw on a form left open by
        /// an earlier test.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        /// <summary>
        /// Every helper works on whichever document Rhino holds active at the moment of the call.
        /// </summary>
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>
        /// Reads x,y pairs from a flat list, so point i is (xy[2i], xy[2i+1], 0); an odd trailing
        /// value is dropped by the integer division. For example, AddCurve(600, 100, 600, 400) is
        /// the 300 long vertical marker.
        /// </summary>
        static Guid AddCurve(params double[] xy) =>
            Doc.Objects.AddCurve(new Polyline(Enumerable.Range(0, xy.Length / 2).Select(i => new Point3d(xy[2 * i], xy[2 * i + 1], 0))).ToNurbsCurve());

        /// <summary>
        /// Repeats the first corner as a fifth point so the polyline is closed; (0, 0, 1000, 500)
        /// has a perimeter of 3000.
        /// </summary>
        static Guid AddRectangle(double x0, double y0, double x1, double y1) => AddCurve(x0, y0, x1, y0, x1, y1, x0, y1, x0, y0);

        /// <summary>Project P1 with block B1, and the library rows the jobs read: a type, a thickness, a material and the company's icon.</summary>
        static void StartWithLibrary()
        {
            Licensed.StartInBlock();
            // Keeps nsCreateSheet from opening its note form; the scrap test switches this to
            // "Yes" and answers that form itself.
            Settings.Default.createSheetAddNoteState = "No";
            // The gap between laid-out parts; the flat-layout test checks that the second part
            // starts exactly 100 past the first part's right edge.
            Settings.Default.spaceBetweenUnrolledParts = 100;
            using (var db = new steelerEntities())
            {
                db.Types.Add(new Types { Type = "Floor", Code = "FL" });
                // Thickness 8 and density 7.85 are the figures behind the expected weights, area
                // in mm² × 8 × 7.85 / 1e6.
                db.Thickness.Add(new Thickness { Thickness1 = "8", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.nsMaterial.Add(new nsMaterial { Name = "S235", Density = 7.85, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                // The icon is one diagonal curve with default attributes, stored as serialized
                // bytes under the name "Icon_" plus the company.
                var icon = new Dictionary<GeometryBase, ObjectAttributes> { { new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(100, 50, 0) }).ToNurbsCurve(), new ObjectAttributes() } };
                db.Group.Add(new Group { Name = "Icon_" + TestDatabase.Company, Data = csMethods.fnSerialize(icon).ToArray() });
                db.SaveChanges();
            }
        }

        /// <summary>nsDefinePart on an outline with its cutout and marker answered, its dialog filled as a user would; the part's id.</summary>
        static Guid DefinePart(Guid outline, string cutout = "Enter", string marker = "Enter")
        {
            // Each word of the script answers one prompt in turn; an id picks that object and
            // "Enter" moves past the prompt without a pick.
            RhinoApp.RunScript($"nsDefinePart {outline} {cutout} {marker}", false);
            var form = Application.OpenForms.OfType<FormDefinePart>().Single();
            form.cbType.Text = "Floor";
            form.cbThickness.Text = "8";
            form.cbMaterial.Text = "S235";
            form.btnCreate.PerformClick();
            // Takes the newest Brep in the document as the created part, so this relies on
            // nsDefinePart adding the part last.
            return Doc.Objects.Last(o => o.Geometry is Brep).Id;
        }

        /// <summary>Parts B1-1-BL0 (1000 × 500, a 200 × 200 hole, a 300 long marker) and B1-2-BL0 (800 × 400) laid flat by nsGetPart2Ds, 100 apart.</summary>
        static void TwoPart2Ds()
        {
            StartWithLibrary();
            // The first outline is 1000 × 500 with a 200 × 200 cutout from (200, 100) to (400,
            // 300) and a vertical marker at x = 600.
            var first = DefinePart(AddRectangle(0, 0, 1000, 500), AddRectangle(200, 100, 400, 300).ToString(), AddCurve(600, 100, 600, 400).ToString());
            var second = DefinePart(AddRectangle(0, 1000, 800, 1400));
            // The two ids joined by a comma form one selection, and Enter ends it.
            RhinoApp.RunScript($"nsGetPart2Ds {first},{second} Enter", false);
        }

        /// <summary>
        /// Part 2Ds are recognised only by their nestedPartID user string, so outlines, holes and
        /// markers are all included.
        /// </summary>
        static RhinoObject[] Part2Ds => Doc.Objects.Where(o => o.Attributes.GetUserString("nestedPartID") != null).ToArray();

        /// <summary>The two part 2Ds inside a 3050 × 1300 raw plate, made into sheet 8-001 by nsCreateSheet; the plate curve's id.</summary>
        static Guid Sheet()
        {
            TwoPart2Ds();
            // Spans x from -50 to 3000 and y from -50 to 1250, a 3050 × 1300 plate that encloses
            // both laid-out parts.
            var plate = AddRectangle(-50, -50, 3000, 1250);
            RhinoApp.RunScript($"nsCreateSheet {plate}", false);
            return plate;
        }

        /// <summary>
        /// Gives every call its own empty folder under the temp path, so one test's exports can't
        /// be mistaken for another's.
        /// </summary>
        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TalnoLor.Tests", Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>The (layer, text) of each TEXT and the layer of each LINE a DXF file holds.</summary>
        static List<string> DxfEntities(string file)
        {
            // A DXF file alternates group-code lines with value lines, so the outer loop steps two
            // lines at a time over the codes.
            var lines = File.ReadAllLines(file);
            var entities = new List<string>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
                if (lines[i] == "0" && (lines[i + 1] == "LINE" || lines[i + 1] == "TEXT"))
                {
                    int j = i + 2;
                    string layer = null, text = null;
                    // Reads the entity's pairs up to the next group code 0; code 8 gives the layer
                    // and code 1 the text.
                    for (; j + 1 < lines.Length && lines[j] != "0"; j += 2)
                        if (lines[j] == "8") layer = lines[j + 1]; else if (lines[j] == "1") text = lines[j + 1];
                    // Yields entries such as "LINE NTL_CUT" or "TEXT Default B1-1-BL0".
                    entities.Add(lines[i + 1] + " " + layer + (text == null ? "" : " " + text));
                }
            return entities;
        }

        /// <summary>
        /// The comma-joined form a selection prompt accepts as its answer.
        /// </summary>
        static string Ids(IEnumerable<RhinoObject> objs) => string.Join(",", objs.Select(o => o.Id));

        static string Layer(RhinoObject obj) => Doc.Layers[obj.Attributes.LayerIndex].Name;

        [Fact]
        public void GetPart2DsLaysThePartsPickedFromItsListFlatWithTheirCutoutAndMarker()
        {
            StartWithLibrary();
            DefinePart(AddRectangle(0, 0, 1000, 500), AddRectangle(200, 100, 400, 300).ToString(), AddCurve(600, 100, 600, 400).ToString());
            DefinePart(AddRectangle(0, 1000, 800, 1400));

            // The SelectFromList option opens a list of parts instead of asking for a pick in the
            // document.
            RhinoApp.RunScript("nsGetPart2Ds SelectFromList", false);
            var form = Application.OpenForms.OfType<GetPartToNestForm>().Single();
            // Selecting every row and pressing button1 picks both defined parts.
            foreach (ListViewItem item in Licensed.Field<ListView>(form, "lvParts").Items) item.Selected = true;
            Licensed.Click(form, "button1");

            var first = Part2Ds.Where(o => o.Attributes.GetUserString("nestedPartID") == "B1-1-BL0").ToList();
            // One object each for the outline, the cutout and the marker of the first part.
            Assert.Equal(new[] { "NTL_CUT", "NTL_HOLE", "NTL_MARK" }, first.Select(Layer));
            Assert.All(first, o => Assert.Equal("8", o.Attributes.GetUserString("nestedThickness")));
            Assert.All(first, o => Assert.Equal("S235", o.Attributes.GetUserString("nestedMaterial")));
            var second = Part2Ds.Single(o => o.Attributes.GetUserString("nestedPartID") == "B1-2-BL0");
            // The second part is 800 × 400, so its outline is 2 × (800 + 400) = 2400 long.
            Assert.Equal(2400, (second.Geometry as Curve).GetLength(), 6);
            Assert.Equal(first[0].Geometry.GetBoundingBox(true).Max.X + 100, second.Geometry.GetBoundingBox(true).Min.X, 6);
        }

        [Fact]
        public void CreateSheetRecordsThePlateWithItsPartsCutAndMarkLengthsAndWeight()
        {
            var plate = Sheet();

            using (var db = new steelerEntities())
            {
                var row = db.Plate.Single();
                Assert.Equal("8-001", row.Number);
                Assert.Equal(3050, row.Width);
                // Lengths are in metres: outlines 3000 + 2400 plus the hole's 800 give 6200 mm,
                // and the marker's 300 mm gives 0.3.
                Assert.Equal(6.2, row.CuttingLength, 6);
                Assert.Equal(0.3, row.MarkLength, 6);
                // Areas are 500000 − 40000 for the first part with its hole, plus 320000 for the
                // second, giving 780000 mm²; × 8 × 7.85 / 1e6 = 48.984, rounded to 48.98.
                Assert.Equal(Math.Round((500000 - 40000 + 320000) * 8 * 7.85 / 1e6, 2), row.partsWeight, 6);
                Assert.Equal("B1", row.BlockName);
                // Every part row must now point at the new plate.
                Assert.All(db.PartList.ToList(), p => Assert.Equal(row.ID, p.PlateID));
            }
            Assert.Equal("8-001", Doc.Objects.Find(plate).Attributes.GetUserString("NSPlateNumber"));
            Assert.Contains(Doc.Objects, o => o.Geometry is TextEntity && Layer(o) == "SheetObjects");
        }

        [Fact]
        public void CreateSheetWritesTheNoteAndNamesAScrapAfterThePlateItIsCutFrom()
        {
            Sheet();
            // A second plate curve is laid over the same area; nsCreateSheet takes it as a scrap.
            var scrap = AddRectangle(-50, -50, 3000, 1250);
            Settings.Default.createSheetAddNoteState = "Yes";
            using (new DialogAnswers(DialogResult.OK, form =>
            {
                // The note form gets its text, and any other dialog is taken to be the plate list,
                // where the first plate is picked as the parent of the scrap.
                if (form is View.Forms.FormSheetNote)
                {
                    Licensed.Field<TextBox>(form, "tbNote").Text = "Grind the edges";
                    Licensed.Click(form, "btnOK");
                }
                else
                {
                    Licensed.Field<ListView>(form, "lvPlates").Items[0].Selected = true;
                    Licensed.Click(form, "btnSelect");
                }
            }))
                RhinoApp.RunScript($"nsCreateSheet isScrapPlate {scrap}", false);

            using (var db = new steelerEntities())
            {
                var row = db.Plate.OrderByDescending(p => p.ID).First();
                Assert.Equal("Grind the edges", row.Notes);
                // The scrap's parent is the plate that Sheet recorded first.
                Assert.Equal(db.Plate.First().ID, row.scrapOf);
            }
        }

        [Fact]
        public void CreateSheetStopsOnEscapeAndOnAPlateWithoutParts()
        {
            TwoPart2Ds();
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // This square lies well right of both parts, so it encloses none; the message
                // appears and the run ends in an exception.
                Assert.ThrowsAny<Exception>(() => RhinoApp.RunScript($"nsCreateSheet {AddRectangle(5000, 0, 6000, 1000)}", false));
                // Escape at the plate prompt cancels, and RunScript reports the cancel as false.
                Assert.False(RhinoApp.RunScript("nsCreateSheet Escape", false));
                // Only the empty plate showed a message; the Escape run showed none.
                Assert.Equal(new[] { "There is no part in plate!" }, dialogs.Shown);
            }
            // Neither run recorded a plate.
            using (var db = new steelerEntities()) Assert.Empty(db.Plate);
        }

        [Fact]
        public void ExportGcodeWritesOneFileAPlateWithMarkersThenCutoutsThenOutlinesAPartInAHoleAnOutline()
        {
            StartWithLibrary();
            var first = DefinePart(AddRectangle(0, 0, 1000, 500), AddRectangle(200, 100, 400, 300).ToString(), AddCurve(600, 100, 600, 400).ToString());
            // A 150 × 150 part, small enough to sit inside the 200 × 200 hole.
            var second = DefinePart(AddRectangle(0, 1000, 150, 1150));
            RhinoApp.RunScript($"nsGetPart2Ds {first},{second} Enter", false);
            // the nesting places the small part inside the large part's hole
            foreach (var o in Part2Ds.Where(o => o.Attributes.GetUserString("nestedPartID") == "B1-2-BL0")) Doc.Objects.Transform(o, Transform.Translation(-875, 125, 0), true);
            var plate = AddRectangle(-50, -50, 3000, 1250);
            RhinoApp.RunScript($"nsCreateSheet {plate}", false);
            var dir = NewFolder();
            // nsExportGcode writes its file to this folder and names it after the plate number.
            Settings.Default.gcodeFilePath = dir;

            RhinoApp.RunScript($"nsExportGcode {Ids(Part2Ds)},{plate} Enter", false);

            var codes = File.ReadAllLines(dir + "\\G-Code_8-001.mpg");
            // The file's first nine lines must match this fixed sequence exactly.
            Assert.Equal(new[] { "82", "114", "5", "+6500+1500", "6", "110", "+6500+4500", "111", "12" }, codes.Take(9));
            // cut blocks by their start: the hole, then both parts' outlines
            Assert.Equal(new[] { "+2500+1500", "+500+500", "+2750+1750" }, codes.Where((c, i) => i > 0 && codes[i - 1] == "5" && codes[i + 2] == "29"));
        }

        [Fact]
        public void ExportSheetWritesThePdfPagesMergedAndTheDxfOfThePlateWithItsMarker()
        {
            var plate = Sheet();
            var dir = NewFolder();
            Settings.Default.plateFilePath = dir;
            // With this set to "Yes", the pages are merged into a single PDF, which the page count
            // of 1 checks.
            Settings.Default.exportSheetAllTogether = "Yes";
            // Deferred query: it is evaluated when Ids enumerates it, after the sheet exists.
            var sheetObjs = Doc.Objects.Where(o => o.Attributes.GetUserString("NSPlateGroup") == "8-001");

            // the marker's text lies flat on the sheet: a message would say otherwise
            using (new DialogAnswers(DialogResult.OK)) RhinoApp.RunScript($"nsExportSheet {Ids(sheetObjs)} Enter", false);

            var pdf = new iTextSharp.text.pdf.PdfReader(dir + "\\FOY_PDF_8mm_S235.pdf");
            Assert.Equal(1, pdf.NumberOfPages);
            var page = System.Text.Encoding.ASCII.GetString(pdf.GetPageContent(1));
            Assert.Contains("(8-001) Tj", page);
            Assert.Contains("(S235) Tj", page);
            Assert.Contains("(unknown) Tj", page);
            // the plate, both parts and the hole, each drawn as a closed path of four sides
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(page, @"m( \S+ \S+ l){4} S").Count);
            var dxf = DxfEntities(dir + "\\Kesim_DXF_8mm_S235.dxf");
            // Both part outlines and the hole, four lines each; the plate itself is on neither
            // layer.
            Assert.Equal(4 + 4 + 4, dxf.Count(e => e == "LINE NTL_CUT" || e == "LINE NTL_HOLE"));
            Assert.Single(dxf, "LINE NTL_MARK");
        }

        [Fact]
        public void ExportEachPartWritesOneDxfAPartWithItsTextsAndExplodedCurves()
        {
            TwoPart2Ds();
            var dir = NewFolder();
            Settings.Default.plateFilePath = dir;
            Settings.Default.exportEachPartAddText = "Yes";
            // Exploding splits each rectangle into four LINE entities; the added texts go on the
            // Default layer.
            Settings.Default.exportEachPartExplode = "Yes";

            RhinoApp.RunScript($"nsExportEachPart {Ids(Part2Ds)} Enter", false);

            // Part files go into a "B1_BBL" subfolder of plateFilePath, one file per part ID.
            var folder = Path.Combine(dir, "B1_BBL") + "\\";
            Assert.Equal(new[] { "LINE NTL_CUT", "LINE NTL_CUT", "LINE NTL_CUT", "LINE NTL_CUT", "LINE NTL_HOLE", "LINE NTL_HOLE", "LINE NTL_HOLE", "LINE NTL_HOLE", "LINE NTL_MARK", "TEXT Default B1-1-BL0", "TEXT Default unknown" },
                DxfEntities(folder + "B1-1-BL0.dxf").OrderBy(e => e));
            Assert.Equal(new[] { "LINE NTL_CUT", "LINE NTL_CUT", "LINE NTL_CUT", "LINE NTL_CUT", "TEXT Default B1-2-BL0" }, DxfEntities(folder + "B1-2-BL0.dxf").OrderBy(e => e));
        }

        [Fact]
        public void NestHandsThePart2DsToTheNestingWindowOrSaysThereAreNone()
        {
            StartWithLibrary();
            // With no part 2Ds yet, nsNest only shows its message, answered with No.
            using (var dialogs = new DialogAnswers(DialogResult.No))
            {
                RhinoApp.RunScript("nsNest", false);
                Assert.Contains(dialogs.Shown, s => s.StartsWith("There is no part 2D"));
            }

            TwoPart2Ds();
            using (new DialogAnswers(DialogResult.No)) RhinoApp.RunScript("nsNest", false);

            // The nesting window is found by its full type name.
            var window = Application.OpenForms.Cast<Form>().Single(f => f.GetType().FullName == "OpenNest.MainForm");
            var rows = Licensed.Field<ListView>(window, "lvDrawings").Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text);
            Assert.Equal(new[] { "B1-1-BL0 1 2", "B1-2-BL0 1 1" }, rows);
        }

        [Fact]
        public void GetPartPropertiesWritesTheInfoTextOfPart2DsOnly()
        {
            TwoPart2Ds();
            // Holes carry nestedPartID too, yet the command refuses them.
            var hole = Part2Ds.Where(o => Layer(o) == "NTL_HOLE");
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript($"nsGetPartProperties {Ids(hole)} Enter", false);
                Assert.Contains("PLEASE SELECT PART 2D FORMS!", dialogs.Shown);
            }

            RhinoApp.RunScript($"nsGetPartProperties {Ids(Part2Ds)} Enter", false);

            var texts = Doc.Objects.Select(o => o.Geometry).OfType<TextEntity>().Select(t => t.Text).ToList();
            // One info text per part, with its block, part number, thickness, material and count
            // on separate lines.
            Assert.Contains("Block: B1\nPartNumber: 1\nThickness: 8\nMaterial: S235\nNumber: 1", texts);
            Assert.Contains("Block: B1\nPartNumber: 2\nThickness: 8\nMaterial: S235\nNumber: 1", texts);
        }

        /// <summary>A FB-10x100 stiffener placed along x on the part through nsAddStiffener's form (its buttons, Place); its object's id.</summary>
        internal static Guid AddStiffener(Guid part, double x)
        {
            using (var db = new steelerEntities())
            {
                // The profile type is added only once however many stiffeners are placed.
                if (!db.ProfileTypes.Any()) db.ProfileTypes.Add(new ProfileTypes { Name = "FB-10x100", w = 10, h = 100, Type = "Flat Bar", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
            // the form hides itself on closing; one an earlier test disposed is made anew, as the plug-in does on closing profile forms
            if (CmdAddStiffeners.form.IsDisposed) CmdAddStiffeners.form = new FormPlaceStiffeners();
            RhinoApp.RunScript($"nsAddStiffener {AddCurve(x, 0, x, 500)} {part}", false);
            // The clicks run in this order: reference curves, then the part, then Place.
            foreach (var button in new[] { "btnSelRefCrvs", "btnSelPart", "btnPlace" }) Licensed.Click(CmdAddStiffeners.form, button);
            // The newest object with PartType "Stiffener" is taken as the one just placed.
            return Doc.Objects.FindByUserString("PartType", "Stiffener", true).Last().Id;
        }

        [Fact]
        public void StiffenerDiagramDrawsEachStiffenerWithItsInfoOnALayoutAndNotesItOnItsRow()
        {
            StartWithLibrary();
            var part = DefinePart(AddRectangle(0, 0, 1000, 500));
            // Two stiffeners across the 500 high part, at x = 300 and x = 700.
            var stiffeners = new[] { 300, 700 }.Select(x => AddStiffener(part, x)).ToList();

            RhinoApp.RunScript($"nsGetStiffenerDiagram {string.Join(",", stiffeners)} Enter", false);

            // One layout page for each stiffener.
            Assert.Equal(2, Doc.Views.GetPageViews().Length);
            var texts = Doc.Objects.Select(o => o.Geometry).OfType<TextEntity>().Select(t => t.Text).ToList();
            Assert.Contains("Block: B1\nNumber: 2\nType: FB-10x100\nMaterial: S235", texts);
            using (var db = new steelerEntities())
                Assert.Equal(new[] { "Stiffener Diagram", "Stiffener Diagram" }, db.SeparateStiffenerTable.Select(r => r.Document).ToArray());
        }

        [Fact]
        public void FBBendingSchemesPassOverStraightFacePlates()
        {
            StartWithLibrary();
            var part = DefinePart(AddRectangle(0, 0, 1000, 500));
            // with no face plate in the document there is nothing to pass over or to lay out
            RhinoApp.RunScript("nsGetFBBendingSchemes Enter", false);
            (Settings.Default.createFBWidth, Settings.Default.createFBHeight) = (100, 10);
            RhinoApp.RunScript($"nsAddFacePlate {part}:4 Enter", false);
            var output = new StringWriter();
            var before = Console.Out;
            // Console output is captured to read the command's messages, and the finally block
            // restores the old writer even if the command throws.
            Console.SetOut(output);
            try { RhinoApp.RunScript("nsGetFBBendingSchemes Enter", false); }
            finally { Console.SetOut(before); }

            Assert.Contains("Passing stiffener with number '1' since it is straight.", output.ToString());
            // The straight face plate was skipped, so no layout was made.
            Assert.Empty(Doc.Views.GetPageViews());
        }

        [Fact]
        public void StiffenerDiagramAsksForDefinedStiffeners()
        {
            StartWithLibrary();
            var part = DefinePart(AddRectangle(0, 0, 1000, 500));
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // A part is not a stiffener, so the command refuses it and reports false.
                Assert.False(RhinoApp.RunScript($"nsGetStiffenerDiagram {part} Enter", false));
                Assert.Equal(new[] { "Please select defined stiffener(s)!" }, dialogs.Shown);
            }
        }

        [Fact]
        public void PartListReportListsEachPartWithItsWeightAndWarnsOfHiddenParts()
        {
            StartWithLibrary();
            DefinePart(AddRectangle(0, 0, 1000, 500));
            var hidden = DefinePart(AddRectangle(0, 1000, 800, 1400));
            // Hiding the second part makes the report show its warning.
            Doc.Objects.Hide(hidden, true);

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript("nsGetPartListReport", false);
                Assert.Contains(dialogs.Shown, s => s.StartsWith("There are hidden TalnoLor objects"));
            }

            var grid = Licensed.Field<DataGridView>(Application.OpenForms.OfType<FormPartListReport>().Single(), "dgv");
            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => "B1-1-BL0".Equals(r.Cells[0].Value));
            // The shown part is 1000 × 500 × 8 × 7.85 / 1e6 = 31.4, written with three decimals.
            Assert.Equal("31.400", row.Cells[6].Value);
        }
    }
}
