/*
 * Runs the bulkhead, bracket, frame-generator and hull-bending commands end to end. A command
 * opens a WinForms dialog, whose private controls the tests fill and click through Licensed.Field
 * and Licensed.Click. A button then starts a selection, which reads the answers
 * Rhino.Input.Script.Load has queued. Results are read from the PartList, CurveTable and Marker
 * tables, from document objects' user strings and bounding boxes, and from the curve list of the
 * frame generators' preview conduit. Each test first calls StartWithMaterial, which sets frames
 * 600 mm apart, so start position 2 puts the first frame at x = 1200.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;
using TalnoLor.View.Forms;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so tests that share the database
    /// don't overlap.
    /// </summary>
    [Collection("database")]
    public class FrameJobsTests : IDisposable
    {
        /// <summary>
        /// Closing every form leaves Application.OpenForms empty for the next test, which Run and
        /// OpenFrameGenerator need: they expect a single form of each type.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        /// <summary>Project P1/block B1 (frames every 600 mm) with the company's material AH36 in an unfiltered library.</summary>
        internal static void StartWithMaterial()
        {
            Licensed.StartInBlock();
            // With framePositions empty, frame positions follow framespacing: frame 2 lies at 2 ×
            // 600 = 1200, as the bulkhead test checks.
            Settings.Default.framePositions = "";
            Settings.Default.framespacing = 600;
            Settings.Default.projectLength = 100;
            Settings.Default.FilterMaterialLibrary = false;
            using (var db = new steelerEntities())
            {
                // Adds the material without checking for an existing row, so a test calls this
                // only once.
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, Abbreviation = "AH", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
        }

        /// <summary>A planar surface through the corners, added to the document; its id as a prompt answer.</summary>
        internal static string AddSurface(params Point3d[] corners)
        {
            // Appends the first corner so the outline is closed, which CreatePlanarBreps needs;
            // [0] takes the first brep it makes.
            var outline = new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve();
            // Returns the id as a string so it can be queued directly among the prompt answers.
            return RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreatePlanarBreps(outline, 0.01)[0]).ToString();
        }

        /// <summary>Bottom, port side, deck and starboard side of a box 6 m wide and 2 m high (the plates run past each other),
        /// then Escape: the answers to a clockwise side selection.</summary>
        static string[] AddBoxSides() => new[]
        {
            AddSurface(new Point3d(0, -3200, 0), new Point3d(6000, -3200, 0), new Point3d(6000, 3200, 0), new Point3d(0, 3200, 0)),
            AddSurface(new Point3d(0, 3000, -200), new Point3d(6000, 3000, -200), new Point3d(6000, 3000, 2200), new Point3d(0, 3000, 2200)),
            AddSurface(new Point3d(0, -3200, 2000), new Point3d(6000, -3200, 2000), new Point3d(6000, 3200, 2000), new Point3d(0, 3200, 2000)),
            AddSurface(new Point3d(0, -3000, -200), new Point3d(6000, -3000, -200), new Point3d(6000, -3000, 2200), new Point3d(0, -3000, 2200)),
            "Escape",
        };

        /// <summary>The open form of type T after the command line ran.</summary>
        internal static T Run<T>(string commandLine) where T : Form
        {
            RhinoApp.RunScript(commandLine, false);
            // Single throws if the command opened no form of type T, or more than one.
            return Application.OpenForms.OfType<T>().Single();
        }

        [Fact]
        public void AddBulkheadCutsTheSidesAtEachFramePositionAndDefinesTheBulkheads()
        {
            StartWithMaterial();
            var sides = AddBoxSides();

            var form = Run<FormAddBulkhead>("nsAddBulkhead");
            Licensed.Field<RadioButton>(form, "rbTransversal").Checked = true;
            // Start at frame 2, 600 apart, three frames: bulkheads at x 1200, 1800 and 2400, on
            // frames 2, 3 and 4.
            Licensed.Field<TextBox>(form, "tbStartPos").Text = "2";
            Licensed.Field<TextBox>(form, "tbFrameSpace").Text = "600";
            Licensed.Field<TextBox>(form, "tbFrameNum").Text = "3";
            Licensed.Field<TextBox>(form, "tbThickness").Text = "10";
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            // Queues the four sides and Escape for the selection that btnSelectRefParts starts.
            Rhino.Input.Script.Load(sides);
            Licensed.Click(form, "btnSelectRefParts");
            Licensed.Click(form, "btnCreate");

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1-1-FR2", "B1-2-FR3", "B1-3-FR4" }, db.PartList.Where(p => p.Type == "Frame").OrderBy(p => p.POZ).Select(p => p.PartID).ToArray());
            var bulkhead = RhinoDoc.ActiveDoc.Objects.Single(o => o.Attributes.GetUserString("PartID") == "B1-1-FR2");
            var box = bulkhead.Geometry.GetBoundingBox(true);
            // The plate is 10 thick along x and contains the frame plane at 1200. Its y extent,
            // 6000, stops at the sides at ±3000 rather than the bottom's ±3200, and its z extent
            // of 2000 runs between bottom and deck, so the overhanging plates are cut away.
            Assert.InRange(1200, box.Min.X, box.Max.X);
            Assert.Equal(10, box.Max.X - box.Min.X, 3);
            Assert.Equal(6000, box.Max.Y - box.Min.Y, 0);
            Assert.Equal(2000, box.Max.Z - box.Min.Z, 0);
            // The material picked in the form becomes the object's Material user string.
            Assert.Equal("AH36", bulkhead.Attributes.GetUserString("Material"));
        }

        [Fact]
        public void AddBulkheadStartsAtAFrameBelowZeroPlusItsOffset()
        {
            StartWithMaterial();
            // Frames are listed as frame_position pairs separated by '#', starting with frame −1
            // at −600.
            Settings.Default.framePositions = "-1_-600#0_0#1_600#2_1200#3_1800#4_2400";
            var sides = AddBoxSides();

            var form = Run<FormAddBulkhead>("nsAddBulkhead");
            Licensed.Field<RadioButton>(form, "rbTransversal").Checked = true;
            // "-1+1800" is frame −1 plus 1800 mm: −600 + 1800 = 1200, where the single bulkhead
            // must lie.
            Licensed.Field<TextBox>(form, "tbStartPos").Text = "-1+1800";
            Licensed.Field<TextBox>(form, "tbFrameSpace").Text = "600";
            Licensed.Field<TextBox>(form, "tbFrameNum").Text = "1";
            Licensed.Field<TextBox>(form, "tbThickness").Text = "10";
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            Rhino.Input.Script.Load(sides);
            Licensed.Click(form, "btnSelectRefParts");
            Licensed.Click(form, "btnCreate");

            var bulkhead = RhinoDoc.ActiveDoc.Objects.Single(o => o.Attributes.GetUserString("PartID") != null);
            var box = bulkhead.Geometry.GetBoundingBox(true);
            Assert.InRange(1200, box.Min.X, box.Max.X);
        }

        [Fact]
        public void AddBulkheadWithFrameSpaceZeroAsksForValidValuesAndKeepsTheForm()
        {
            StartWithMaterial();
            var sides = AddBoxSides();

            var form = Run<FormAddBulkhead>("nsAddBulkhead");
            Licensed.Field<RadioButton>(form, "rbTransversal").Checked = true;
            Licensed.Field<TextBox>(form, "tbStartPos").Text = "2";
            // A spacing of 0 is refused before any part is created.
            Licensed.Field<TextBox>(form, "tbFrameSpace").Text = "0";
            Licensed.Field<TextBox>(form, "tbFrameNum").Text = "3";
            Licensed.Field<TextBox>(form, "tbThickness").Text = "10";
            Rhino.Input.Script.Load(sides);
            Licensed.Click(form, "btnSelectRefParts");
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(form, "btnCreate");
                Assert.Equal(new[] { "Please enter valid numeric values (frame space must not be zero)!" }, dialogs.Shown);
            }

            // The form stays open so the values can be corrected.
            Assert.False(form.IsDisposed);
            using (var db = new steelerEntities())
                Assert.Empty(db.PartList);
        }

        /// <summary>A bottom plate and a longitudinal girder on it; their ids as prompt answers.</summary>
        static (string bottom, string girder) AddBottomAndGirder() =>
            (AddSurface(new Point3d(0, -3200, 0), new Point3d(6000, -3200, 0), new Point3d(6000, 3200, 0), new Point3d(0, 3200, 0)),
             AddSurface(new Point3d(0, -3000, -200), new Point3d(6000, -3000, -200), new Point3d(6000, -3000, 2200), new Point3d(0, -3000, 2200)));

        /// <summary>nsAddBracket's Normal tab with a 400 x 300 bracket, 20 mm end cuts, no radii, 10 mm AH36, to be defined.</summary>
        internal static FormAddBracket OpenNormalBracketForm()
        {
            // The tab index is set before the form opens, so it opens on that tab.
            Settings.Default.addBracketFormTabIndex = 3;
            var form = Run<FormAddBracket>("nsAddBracket");
            foreach (var (box, text) in new[] { ("tbA", "400"), ("tbB", "300"), ("tbE1", "20"), ("tbE2", "20"), ("tbR1", "0"), ("tbR2", "0"), ("tbR3", "0"), ("tbThicknessParametric", "10") })
                Licensed.Field<TextBox>(form, box).Text = text;
            Licensed.Field<CheckBox>(form, "cbDefineParametric").Checked = true;
            // Index 0 picks the only library material, AH36.
            Licensed.Field<ComboBox>(form, "cbMaterialParametric").SelectedIndex = 0;
            return form;
        }

        /// <summary>
        /// Sorting by PartID lines the objects up with the ascending part ids the tests assert.
        /// </summary>
        static RhinoObject[] Brackets() =>
            RhinoDoc.ActiveDoc.Objects.Where(o => o.Attributes.GetUserString("NSBracketType") == "Normal").OrderBy(o => o.Attributes.GetUserString("PartID")).ToArray();

        [Fact]
        public void AddBracketPlacesNormalBracketsBetweenTwoSurfacesAtThePickedPointsAndDefinesThem()
        {
            StartWithMaterial();
            var (bottom, girder) = AddBottomAndGirder();

            var form = OpenNormalBracketForm();
            // Queues the bottom and the girder as reference surfaces, then two placement points at
            // the girder's foot, then Enter.
            Rhino.Input.Script.Load(new[] { bottom, girder, "1200,-3000,0", "2400,-3000,0", "Enter" });
            Licensed.Click(form, "btnSelectSrfParametric");
            Licensed.Click(form, "btnCreateParametric");

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1-1-FR2", "B1-2-FR4" }, db.PartList.Where(p => p.Type == "Bracket").OrderBy(p => p.POZ).Select(p => p.PartID).ToArray());
            var brackets = Brackets();
            // Each bracket records its picked point, with '#' between the coordinates.
            Assert.Equal(new[] { "1200#-3000#0", "2400#-3000#0" }, brackets.Select(b => b.Attributes.GetUserString("NSBracketPlaneOrigin")).ToArray());
            var box = brackets[0].Geometry.GetBoundingBox(true);
            // A = 400 runs across the bottom along y, and B = 300 runs up the girder along z.
            Assert.Equal(400, box.Max.Y - box.Min.Y, 3);
            Assert.Equal(300, box.Max.Z - box.Min.Z, 3);
        }

        [Fact]
        public void EditPartOnABracketOpensTheBracketEditorWhichRebuildsItWithTheNewSize()
        {
            StartWithMaterial();
            var (bottom, girder) = AddBottomAndGirder();
            var form = OpenNormalBracketForm();
            Rhino.Input.Script.Load(new[] { bottom, girder, "1200,-3000,0", "Enter" });
            Licensed.Click(form, "btnSelectSrfParametric");
            Licensed.Click(form, "btnCreateParametric");

            // nsEditPart on a bracket has to open FormEditBracket; Run throws otherwise.
            var editor = Run<FormEditBracket>("nsEditPart " + Brackets()[0].Id);
            Licensed.Field<TextBox>(editor, "tbA").Text = "500";
            Licensed.Click(editor, "btnUpdateNormal");

            // Single: the old bracket object is replaced, not kept next to the new one.
            var bracket = Brackets().Single();
            Assert.Equal("500", bracket.Attributes.GetUserString("NSBracketA"));
            var box = bracket.Geometry.GetBoundingBox(true);
            // The sizes are sorted before comparing, so the check holds whichever axis the new 500
            // ends up on.
            Assert.Equal(new[] { 300.0, 500.0 }, new[] { box.Max.Y - box.Min.Y, box.Max.Z - box.Min.Z }.Select(d => Math.Round(d, 3)).OrderBy(d => d).ToArray());
            // The rebuilt bracket is left visible.
            Assert.False(bracket.IsHidden);
        }

        [Fact]
        public void CreatingBulkheadsBracketsOrFramesWithoutReferencePartsAsksForThem()
        {
            StartWithMaterial();
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(Run<FormAddBulkhead>("nsAddBulkhead"), "btnCreate");
                Licensed.Click(OpenNormalBracketForm(), "btnCreateParametric");
                // The launcher's Type 1 button opens FormType1Frame, whose Create is then clicked
                // with nothing selected.
                Licensed.Click(Run<FormAddFrames>("nsAddFrame"), "btnType1");
                Licensed.Click(Application.OpenForms.OfType<FormType1Frame>().Single(), "btnCreate");
                // Bulkhead and frame ask for reference parts, the bracket for reference surfaces.
                Assert.Equal(new[] { "Please select reference parts!", "Please select reference surfaces!", "Please select reference parts!" }, dialogs.Shown);
            }
            using (var db = new steelerEntities())
                Assert.Empty(db.PartList);
        }

        /// <summary>A defined flat part B1-1-BL0 with a bending support of S1 and S2 left in the database and document, and a
        /// marker and a curve of other parts; the part's id.</summary>
        static Guid AddPartWithSupports()
        {
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartID", "B1-1-BL0");
            attributes.SetUserString("PartType", "Curve");
            // Tagged as a curve part, so the part counts as flat.
            var part = Licensed.AddPlate(3000, 1000, attributes);
            var support = new ObjectAttributes();
            support.SetUserString("NSSupportCurveName", "S1-B1-1-BL0");
            // A support curve named as support S1 of this part, and further down a curve tagged as
            // one of its bending objects.
            RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(0, 0, -500), new Point3d(0, 1000, -500)), support);
            var legend = new ObjectAttributes();
            legend.SetUserString("NSBendingObjOf", "B1-1-BL0");
            RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(0, 0, -900), new Point3d(500, 0, -900)), legend);
            using (var db = new steelerEntities())
            {
                int project = Settings.Default.activeProjectId;
                // S1-B1-7-FR2 is a support row of another part, which the removal test expects to
                // stay.
                foreach (var id in new[] { "S1-B1-1-BL0", "S2-B1-1-BL0", "S1-B1-7-FR2" })
                    db.CurveTable.Add(new CurveTable { PartID = id, CurveID = "c", ProjectID = project });
                // All three markers name this part as their container. The removal test expects S1
                // and S2 to go and B1-4-FR1 to stay.
                foreach (var marking in new[] { "S1", "S2", "B1-4-FR1" })
                    db.Marker.Add(new Marker { markingPartID = marking, MarkerID = "m", containerPartID = "B1-1-BL0", ProjectID = project });
                db.SaveChanges();
            }
            return part;
        }

        // a 3 m long shell plate from x0 sloping up and out, defined from its surface (the stand-in holds planar surfaces only)
        static Guid AddShellPart(double x0, params string[] earlierSupportRows)
        {
            // The outline is 3000 long in x from x0 and rises from (y −3000, z 0) to (y −3500, z
            // 1000).
            var outline = new Polyline(new[] { new Point3d(x0, -3000, 0), new Point3d(x0 + 3000, -3000, 0), new Point3d(x0 + 3000, -3500, 1000), new Point3d(x0, -3500, 1000), new Point3d(x0, -3000, 0) });
            var surface = Brep.CreatePlanarBreps(outline.ToNurbsCurve(), 0.01)[0];
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartID", "B1-1-SH");
            attributes.SetUserString("PartType", "Surface");
            // The part object is the surface thickened by 10 mm into a solid.
            var part = RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreateFromOffsetFace(surface.Faces[0], 10, 0.01, false, true), attributes);
            using (var db = new steelerEntities())
            {
                db.PartList.Add(new PartList { PartID = "B1-1-SH", ProjectID = Settings.Default.activeProjectId, MaterialID = 1, Type = "Shell", Thickness = 10, Throw = "Up" });
                // The untrimmed surface is stored serialized, keyed by the part id.
                db.SurfaceTable.Add(new SurfaceTable { PartID = "B1-1-SH", ProjectID = Settings.Default.activeProjectId, SurfaceData = csMethods.fnSerialize(surface).ToArray() });
                // Each id is written as a CurveTable row of this project, as an earlier run of the
                // command would leave it.
                foreach (var id in earlierSupportRows)
                    db.CurveTable.Add(new CurveTable { PartID = id, CurveID = "c", ProjectID = Settings.Default.activeProjectId });
                db.SaveChanges();
            }
            Settings.Default.distTypesIndex = 0; // BendType Frames
            // No extra spacing at the start or end of the supports.
            Settings.Default.hullBendStartSpace = 0;
            Settings.Default.hullBendEndSpace = 0;
            return part;
        }

        [Fact]
        public void AddHullBendingPartsBuildsASupportAtEachFrameUnderASurfacePartAndRecordsIt()
        {
            StartWithMaterial();
            // an earlier run's support row of this part goes; that of a part whose id begins with this one's stays
            var part = AddShellPart(0, "S7-B1-1-SH:10:AH36:B1-1-SH", "S1-B1-1-SH2:10:AH36:B1-1-SH2");

            // The options come before the part's object id on the command line.
            RhinoApp.RunScript("nsAddHullBendingParts Interval 600 MinSupportHeight 300 SupportThickness 10 " + part, false);

            using (var db = new steelerEntities())
            {
                // Frames every 600 over x 0…3000 give six supports, S0…S5. Each row reads
                // S{n}-part:thickness:material:part. The earlier S7 row of this part is gone,
                // while the SH2 row stays.
                Assert.Equal(Enumerable.Range(0, 6).Select(i => $"S{i}-B1-1-SH:10:AH36:B1-1-SH").Append("S1-B1-1-SH2:10:AH36:B1-1-SH2").OrderBy(x => x, StringComparer.Ordinal).ToArray(), db.CurveTable.Select(c => c.PartID).OrderBy(x => x).ToArray());
                // The part's Document is set to the bending scheme.
                Assert.Equal("Plate Bending Scheme", db.PartList.Single().Document);
            }
            var supports = RhinoDoc.ActiveDoc.Objects.Where(o => o.Geometry is Curve && o.Attributes.GetUserString("NSBendingObjOf") == "B1-1-SH").Select(o => (Curve)o.Geometry).ToList();
            Assert.Equal(6, supports.Count);
            // Each support is a closed, planar outline.
            Assert.All(supports, c => Assert.True(c.IsClosed && c.IsPlanar()));
        }

        [Fact]
        public void AddHullBendingPartsOnAPartPastTheLastFrameBuildsOnlyLongitudinalSupports()
        {
            StartWithMaterial();
            // The plate starts at x 101000, beyond the frames the test name refers to. One
            // longitudinal contour is asked for.
            var part = AddShellPart(101000);
            Settings.Default.hullBendLongitudeContourNumber = 1;

            RhinoApp.RunScript("nsAddHullBendingParts Interval 600 MinSupportHeight 300 SupportThickness 10 " + part, false);

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "S1-B1-1-SH:10:AH36:B1-1-SH" }, db.CurveTable.Select(c => c.PartID).ToArray());
        }

        static string[] SupportRows()
        {
            using (var db = new steelerEntities())
                return db.CurveTable.Select(c => c.PartID).Concat(db.Marker.Select(m => m.markingPartID)).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void RemoveHullBendingPartsDeletesThePartsSupportCurvesMarkersAndLayoutObjects()
        {
            StartWithMaterial();
            var part = AddPartWithSupports();

            RhinoApp.RunScript("nsRemoveHullBendingParts " + part, false);

            Assert.Equal(new[] { "B1-4-FR1", "S1-B1-7-FR2" }, SupportRows());
            // The part itself is the only object left: its support curve and bending object were
            // deleted.
            Assert.Equal(new[] { part }, RhinoDoc.ActiveDoc.Objects.Select(o => o.Id).ToArray());
        }

        [Fact]
        public void HullBendingJobsLeaveFlatAndUndefinedPartsAlone()
        {
            StartWithMaterial();
            var part = AddPartWithSupports();
            // A plate with no PartID at all.
            var undefined = Licensed.AddPlate(500, 500);
            int objects = RhinoDoc.ActiveDoc.Objects.Count();
            using (var db = new steelerEntities())
            {
                // A PartList row for the flat part, whose Document the add command must leave
                // null.
                db.PartList.Add(new PartList { PartID = "B1-1-BL0", ProjectID = Settings.Default.activeProjectId, MaterialID = 1, Type = "Deck", Thickness = 10 });
                db.SaveChanges();
            }

            // a flat (curve-originated) part has no bending supports to build; an undefined plate has none to remove
            RhinoApp.RunScript("nsAddHullBendingParts " + part, false);
            RhinoApp.RunScript("nsRemoveHullBendingParts " + undefined, false);

            // All six rows from AddPartWithSupports remain.
            Assert.Equal(new[] { "B1-4-FR1", "S1", "S1-B1-1-BL0", "S1-B1-7-FR2", "S2", "S2-B1-1-BL0" }, SupportRows());
            Assert.Equal(objects, RhinoDoc.ActiveDoc.Objects.Count());
            using (var db = new steelerEntities())
                Assert.Null(db.PartList.Single().Document);
        }

        /// <summary>The curves the frame generators' preview conduit shows.</summary>
        static List<Curve> PreviewCurves()
        {
            // Reads csFrameConduitHandler's private static Conduit by reflection, then its private
            // m_curves list. The list returned is the conduit's own object, so comparing
            // references shows when the generator has put a new list in.
            var conduit = typeof(csFrameConduitHandler).GetField("Conduit", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return (List<Curve>)conduit.GetType().GetField("m_curves", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(conduit);
        }

        [Fact]
        public void AddFrameOpensTheNSurfaceClosedGeneratorWhichPreviewsAWebFrameInsideTheSidesAtEachFramePosition()
        {
            StartWithMaterial();
            var sides = AddBoxSides();

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(Run<FormAddFrames>("nsAddFrame"), "btnNSurfaceClosed");
                // at the settings' defaults the start position its timer reads is a valid one
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                Assert.Empty(dialogs.Shown);
            }
            var form = Application.OpenForms.OfType<FormNSurfaceClosedFrame>().Single();
            // The start position box is at its default, 0.
            Assert.Equal("0", Licensed.Field<TextBox>(form, "tbStartPos").Text);
            Licensed.Field<TextBox>(form, "tbStartPos").Text = "2";
            Licensed.Field<RadioButton>(form, "rbTransversal").Checked = true;
            Licensed.Field<TextBox>(form, "tbFrameSpace").Text = "600";
            Licensed.Field<TextBox>(form, "tbFrameNum").Text = "3";
            Rhino.Input.Script.Load(sides);
            Licensed.Click(form, "btnSelectRefParts");

            // the preview: per frame the web's outline along the sides (with its corner cutouts) and its opening 100 mm inside them
            var outlines = PreviewCurves();
            // Two closed outlines per frame, the outer one and the opening, at x 1200, 1800 and
            // 2400 for frames 2–4.
            Assert.Equal(new[] { 1200.0, 1200.0, 1800.0, 1800.0, 2400.0, 2400.0 }, outlines.Select(c => Math.Round(c.PointAtStart.X, 3)).ToArray());
            Assert.All(outlines, c => Assert.True(c.IsClosed));
            var sizes = outlines.Take(2).Select(c => c.GetBoundingBox(true)).Select(b => (Math.Round(b.Max.Y - b.Min.Y), Math.Round(b.Max.Z - b.Min.Z)));
            // Outer 6000 × 2000, fitted to the sides; opening 6000 − 2 × 100 = 5800 by 2000 − 2 ×
            // 100 = 1800.
            Assert.Equal(new[] { (6000.0, 2000.0), (5800.0, 1800.0) }, sizes.OrderByDescending(x => x).ToArray());
        }

        [Fact]
        public void NSurfaceClosedFrameWithTheLongitudinalOptionPreviewsTheWebFramesAtTheirPositionAcross()
        {
            StartWithMaterial();
            // Here bottom and deck run along x, and the end plates stand at x 6000 and x 0.
            var sides = new[]
            {
                AddSurface(new Point3d(-200, -3000, 0), new Point3d(6200, -3000, 0), new Point3d(6200, 3000, 0), new Point3d(-200, 3000, 0)),
                AddSurface(new Point3d(6000, -3000, -200), new Point3d(6000, 3000, -200), new Point3d(6000, 3000, 2200), new Point3d(6000, -3000, 2200)),
                AddSurface(new Point3d(-200, -3000, 2000), new Point3d(6200, -3000, 2000), new Point3d(6200, 3000, 2000), new Point3d(-200, 3000, 2000)),
                AddSurface(new Point3d(0, -3000, -200), new Point3d(0, 3000, -200), new Point3d(0, 3000, 2200), new Point3d(0, -3000, 2200)),
                "Escape",
            };

            using (new DialogAnswers(DialogResult.OK))
                Licensed.Click(Run<FormAddFrames>("nsAddFrame"), "btnNSurfaceClosed");
            var form = Application.OpenForms.OfType<FormNSurfaceClosedFrame>().Single();
            Licensed.Field<RadioButton>(form, "rbLongitudinal").Checked = true;
            // A longitudinal start of −600, 600 apart, three frames: frames at y −600, 0 and 600.
            Licensed.Field<TextBox>(form, "tbStartPos").Text = "-600";
            Licensed.Field<TextBox>(form, "tbFrameSpace").Text = "600";
            Licensed.Field<TextBox>(form, "tbFrameNum").Text = "3";
            Rhino.Input.Script.Load(sides);
            Licensed.Click(form, "btnSelectRefParts");

            var outlines = PreviewCurves();
            Assert.Equal(new[] { -600.0, -600.0, 0, 0, 600.0, 600.0 }, outlines.Select(c => Math.Round(c.PointAtStart.Y, 3)).ToArray());
            Assert.All(outlines, c => Assert.True(c.IsClosed));
        }

        /// <summary>A side shell 2 m high at y = 3000 standing on a bottom plate 3 m wide; their ids as prompt answers.</summary>
        static (string side, string bottom) AddSideAndBottom() =>
            (AddSurface(new Point3d(0, 3000, 0), new Point3d(6000, 3000, 0), new Point3d(6000, 3000, 2000), new Point3d(0, 3000, 2000)),
             AddSurface(new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 3000, 0), new Point3d(0, 3000, 0)));

        /// <summary>nsAddFrame's generator behind the launcher button, its text boxes filled.</summary>
        static T OpenFrameGenerator<T>(string button, params (string box, string text)[] fields) where T : Form
        {
            Licensed.Click(Run<FormAddFrames>("nsAddFrame"), button);
            // Single throws if the launcher button opened no generator of type T.
            var form = Application.OpenForms.OfType<T>().Single();
            foreach (var (box, text) in fields)
                Licensed.Field<TextBox>(form, box).Text = text;
            return form;
        }

        /// <summary>Create clicked with frame space 0: the form shows the message, stays open and builds nothing; the space is set back.</summary>
        static void CreateRefusesFrameSpaceZero(Form form, string message)
        {
            // Keeps the box and its text so the spacing can be put back afterwards.
            var space = Licensed.Field<TextBox>(form, "tbFrameSpace");
            var text = space.Text;
            space.Text = "0";
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(form, "btnCreate");
                Assert.Equal(new[] { message }, dialogs.Shown);
            }
            Assert.False(form.IsDisposed);
            // No object got a PartID, so nothing was defined.
            Assert.DoesNotContain(RhinoDoc.ActiveDoc.Objects, o => o.Attributes.GetUserString("PartID") != null);
            // Restores the spacing so the caller can then create with the real value.
            space.Text = text;
        }

        [Fact]
        public void AddFrameType5WithoutRadiiDefinesTheStraightFrameFromTheUpsidePlateDownTheSideToTheBottomLengthA()
        {
            StartWithMaterial();
            // Upside plate at z 2000, from y 2500 to 3000, against the side.
            var upside = AddSurface(new Point3d(0, 2500, 2000), new Point3d(6000, 2500, 2000), new Point3d(6000, 3000, 2000), new Point3d(0, 3000, 2000));
            var (side, bottom) = AddSideAndBottom();

            var form = OpenFrameGenerator<FormType5Frame>("btnType5", ("tbStartPos", "2"), ("tbFrameSpace", "600"), ("tbFrameNum", "2"),
                ("tbA", "800"), ("tbB", "100"), ("tbR1", "0"), ("tbR2", "0"), ("tbThickness", "10"));
            Licensed.Field<RadioButton>(form, "rbTransversal").Checked = true;
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            // Answers in order: upside, side, bottom.
            Rhino.Input.Script.Load(new[] { upside, side, bottom });
            Licensed.Click(form, "btnSelectRefParts");
            CreateRefusesFrameSpaceZero(form, "Please enter valid values! Frame space must not be zero.");
            Licensed.Click(form, "btnCreate");

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1-1-FR2", "B1-2-FR3" }, db.PartList.Where(p => p.Type == "Frame").OrderBy(p => p.POZ).Select(p => p.PartID).ToArray());
            var box = RhinoDoc.ActiveDoc.Objects.Single(o => o.Attributes.GetUserString("PartID") == "B1-1-FR2").Geometry.GetBoundingBox(true);
            // 10 thick from x 1190 to 1200 on frame 2. It spans y 2200…3000, which is A = 800 in
            // from the side at 3000, and z 0…2000 from the bottom to the upside plate.
            Assert.Equal(new[] { 1190.0, 2200, 0, 1200, 3000, 2000 }, new[] { box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z }.Select(d => Math.Round(d, 3)).ToArray());
        }

        [Fact]
        public void AddFrameType4PreviewsTheFrameBetweenThreePartsWithItsOpeningOffsetFromEachAndFilletedAtTheCorners()
        {
            StartWithMaterial();
            var (side, bottom) = AddSideAndBottom();
            // A slope from the bottom's edge at y 0 up to the side's top at y 3000, z 2000.
            var slope = AddSurface(new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 3000, 2000), new Point3d(0, 3000, 2000));

            var form = OpenFrameGenerator<FormType4Frame>("btnType4", ("tbStartPos", "2"), ("tbFrameSpace", "600"), ("tbFrameNum", "1"),
                ("tbA", "300"), ("tbB", "300"), ("tbC", "300"), ("tbR1", "100"), ("tbR2", "100"), ("tbR3", "100"), ("tbR5", "50"), ("tbThickness", "10"));
            Rhino.Input.Script.Load(new[] { bottom, side, slope });
            // Keeps the current list's reference so the loop below can tell when the timer has put
            // a new one in.
            var earlier = PreviewCurves();
            Licensed.Click(form, "btnSelectRefParts");
            // the dialog previews when its selection timer ticks
            for (int i = 0; i < 100 && PreviewCurves() == earlier; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }

            // the opening runs 300 mm inside the bottom, the side and the slope, its R100 fillets reaching past the offsets' corners
            var opening = PreviewCurves().OrderBy(c => c.GetLength()).First();
            Assert.True(opening.IsClosed);
            var box = opening.GetBoundingBox(true);
            Assert.Equal(new[] { 1221.0, 300, 2700, 1353 }, new[] { box.Min.Y, box.Min.Z, box.Max.Y, box.Max.Z }.Select(d => Math.Round(d)).ToArray());
        }

        /// <summary>Clicks the generator's Create: the frame outline has arcs, which the stand-in can't thicken, so the definition stops
        /// there and the part dialog's load throws (without a handler Mono would end the application and dispose every open form).
        /// The outline left in the document.</summary>
        static Curve CreateUntilTheThickeningStops(Form form)
        {
            // A handler that does nothing; while it is attached, an exception on the UI thread
            // goes to it instead of ending the application.
            System.Threading.ThreadExceptionEventHandler stopped = (s, e) => { };
            Application.ThreadException += stopped;
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(form, "btnCreate");
                Assert.Equal(new[] { "Can not offset the surface!" }, dialogs.Shown);
                // DoEvents runs the queued form load while the handler is attached and the dialogs
                // are still captured.
                Application.DoEvents();
            }
            // Detaching the handler lets later exceptions end the application again.
            Application.ThreadException -= stopped;
            // Single: exactly one curve object, the frame outline, is left in the document.
            var outline = (Curve)RhinoDoc.ActiveDoc.Objects.Single(o => o.Geometry is Curve).Geometry;
            Assert.True(outline.IsClosed);
            return outline;
        }

        [Fact]
        public void AddFrameType6JoinsTheFloorOutlineBetweenTwoGirdersOnAVBottomAndTakesItToTheDefinition()
        {
            StartWithMaterial();
            var aSide = AddSurface(new Point3d(0, -2000, 300), new Point3d(6000, -2000, 300), new Point3d(6000, 0, 0), new Point3d(0, 0, 0));
            // A V bottom: both halves fall from z 300 at y ±2000 to z 0 at y 0. The girders stand
            // at y ±2000, from z 300 up to 1500.
            var bSide = AddSurface(new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 2000, 300), new Point3d(0, 2000, 300));
            var aGirder = AddSurface(new Point3d(0, -2000, 300), new Point3d(6000, -2000, 300), new Point3d(6000, -2000, 1500), new Point3d(0, -2000, 1500));
            var bGirder = AddSurface(new Point3d(0, 2000, 300), new Point3d(6000, 2000, 300), new Point3d(6000, 2000, 1500), new Point3d(0, 2000, 1500));

            var form = OpenFrameGenerator<FormType6Frame>("btnType6", ("tbStartPos", "2"), ("tbFrameSpace", "600"), ("tbFrameNum", "1"), ("tbA", "800"), ("tbB", "800"),
                ("tbD1", "0"), ("tbD2", "0"), ("tbR1", "100"), ("tbR2", "100"), ("tbR3", "50"), ("tbThickness", "10"));
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            Rhino.Input.Script.Load(new[] { aGirder, aSide, "Escape", bGirder, bSide, "Escape" }); // no flat bars on the girders
            Licensed.Click(form, "btnSelectRefParts");
            CreateRefusesFrameSpaceZero(form, "Please enter valid input values!");
            var outline = CreateUntilTheThickeningStops(form);
            var box = outline.GetBoundingBox(true);
            // The outline lies on frame 2 at x 1200 and reaches from one girder to the other.
            Assert.Equal(new[] { 1200.0, -2000, 1200, 2000 }, new[] { box.Min.X, box.Min.Y, box.Max.X, box.Max.Y }.Select(d => Math.Round(d, 3)).ToArray());
        }

        /// <summary>Selects the N-surface open generator's chain: a girder 800 mm high at y = 1000 with its faceplate, the answers
        /// (the start's options, Enter, then the sides with their options), then a deck 1 m wide at z = 2000 that ends it with the deck
        /// end type (a deck side length of 200 mm, an end cut of 50 mm). The question whether to apply it waits for an answer.</summary>
        static void SelectOpenFrameChain(Form form, params string[] answers)
        {
            var girder = AddSurface(new Point3d(0, 1000, 0), new Point3d(6000, 1000, 0), new Point3d(6000, 1000, 800), new Point3d(0, 1000, 800));
            // Tags the girder with NSType Girder.
            new ObjRef(new Guid(girder)).Object().Attributes.SetUserString("NSType", "Girder");
            var faceplate = AddSurface(new Point3d(0, 950, 800), new Point3d(6000, 950, 800), new Point3d(6000, 1050, 800), new Point3d(0, 1050, 800));
            // A faceplate 100 wide centred on the girder's top edge (y 950…1050 at z 800), and a
            // deck at z 2000 from y 2000 to 3000.
            var deck = AddSurface(new Point3d(0, 2000, 2000), new Point3d(6000, 2000, 2000), new Point3d(6000, 3000, 2000), new Point3d(0, 3000, 2000));
            // Answers: girder, faceplate, the caller's answers, Enter, then the deck, its two end
            // options and the closing Enters.
            Rhino.Input.Script.Load(new[] { girder, faceplate }.Concat(answers).Concat(new[] { "Enter", deck, "DeckSideLength", "200", "EndCutLength", "50", "Enter", "Enter" }).ToArray());
            Licensed.Click(form, "btnSelectRefParts");
        }

        /// <summary>
        /// ClosestPoint gives the parameter t; the point counts as on the curve when within 0.001
        /// of it.
        /// </summary>
        static bool OnCurve(Curve curve, Point3d point) => curve.ClosestPoint(point, out double t) && curve.PointAt(t).DistanceTo(point) < 0.001;

        [Fact]
        public void AddFrameOpensTheNSurfaceOpenGeneratorWhichPreviewsAWebFrameAlongTheSidesFromAGirderToADeckAndTakesItToTheDefinition()
        {
            StartWithMaterial();
            var (side, bottom) = AddSideAndBottom();
            // The form's start box isn't filled here, so the start position comes from this
            // setting.
            Settings.Default.frameNSurfaceOpenStartPos = "2";

            var form = OpenFrameGenerator<FormNSurfaceOpenFrame>("btnNSurfaceOpen", ("tbFrameSpace", "600"), ("tbFrameNum", "2"), ("tbThickness", "10"));
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            using (var dialogs = new DialogAnswers(DialogResult.Yes))
            {
                // Create with nothing selected brings the first message. Yes later answers the
                // deck end question.
                Licensed.Click(form, "btnCreate");
                SelectOpenFrameChain(form, "Enter", bottom, side);
                Assert.Equal(new[] { "Please select reference parts!", "Do you want to apply deck end type?" }, dialogs.Shown);
            }

            // per frame the web's outline: up the girder to its faceplate, 100 mm inside the bottom and the side, cut 50 mm under the deck
            var outlines = PreviewCurves();
            // One closed outline per frame, at x 1200 and 1800, with no separate opening.
            Assert.Equal(new[] { 1200.0, 1800.0 }, outlines.Select(c => Math.Round(c.PointAtStart.X, 3)).ToArray());
            Assert.All(outlines, c => Assert.True(c.IsClosed));
            // (2000, 100) is 100 above the bottom; (2900, 1000) 100 inside the side; (2792, 1950)
            // 50 under the deck, the end cut; (1050, 500) lies on the faceplate's outer edge line,
            // down the girder.
            Assert.All(new[] { new Point3d(1200, 2000, 100), new Point3d(1200, 2900, 1000), new Point3d(1200, 2792, 1950), new Point3d(1200, 1050, 500) }, p => Assert.True(OnCurve(outlines[0], p)));
            var box = CreateUntilTheThickeningStops(form).GetBoundingBox(true);
            // The created outline spans y 1000 at the girder to 3000 at the side, and z 0…2000.
            Assert.Equal(new[] { 1200.0, 1000, 0, 1200, 3000, 2000 }, new[] { box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z }.Select(d => Math.Round(d, 3)).ToArray());
        }

        [Fact]
        public void NSurfaceOpenFrameTakesTheConnectionAngleAndSkipOffsetAnsweredAtThePromptsToItsFieldsAndShapesTheWebByThem()
        {
            StartWithMaterial();
            var bottom = AddSurface(new Point3d(0, 0, 0), new Point3d(6000, 0, 0), new Point3d(6000, 2500, 0), new Point3d(0, 2500, 0));
            var bilge = AddSurface(new Point3d(0, 2500, 0), new Point3d(6000, 2500, 0), new Point3d(6000, 3000, 500), new Point3d(0, 3000, 500));
            // The bottom reaches y 2500; the bilge rises from there to (y 3000, z 500); the side
            // continues above.
            var side = AddSurface(new Point3d(0, 3000, 500), new Point3d(6000, 3000, 500), new Point3d(6000, 3000, 2000), new Point3d(0, 3000, 2000));
            Settings.Default.frameNSurfaceOpenStartPos = "2";

            var form = OpenFrameGenerator<FormNSurfaceOpenFrame>("btnNSurfaceOpen", ("tbFrameSpace", "600"), ("tbFrameNum", "1"));
            using (new DialogAnswers(DialogResult.Yes))
                SelectOpenFrameChain(form, "ConnectionAngle", "-30", "Enter", bottom, "SkipOffset", bilge, "SkipOffset", side);

            Assert.Equal("-30", Licensed.Field<TextBox>(form, "tbStartFBAngle").Text);
            // Of the three skip boxes only the second, the bilge's, is checked.
            Assert.Equal(new[] { false, true, false }, Enumerable.Range(1, 3).Select(i => ((CheckBox)form.Controls.Find($"cbSide{i}Skip", true).Single()).Checked).ToArray());
            // the web's end runs from the faceplate's edge down at 30 degrees from the girder; its edge runs on 100 mm inside the bottom,
            // under the bilge, to its fillet into the side's offset
            var outline = PreviewCurves().Single();
            // From the faceplate edge at y 1050, z 800, the end runs down 325 to z 475 at 30°: y =
            // 1050 + 325·tan 30° ≈ 1237.6.
            Assert.True(OnCurve(outline, new Point3d(1200, 1050 + 325 * Math.Tan(Math.PI / 6), 475)));
            Assert.True(OnCurve(outline, new Point3d(1200, 2700, 100)));

            // the parts selected again: the deck end's fields are those of the new selection alone
            using (new DialogAnswers(DialogResult.Yes))
                SelectOpenFrameChain(form, "Enter", bottom, bilge, side);
            // Only one control has that name, so selecting again dropped the earlier selection's
            // fields.
            Assert.Single(form.Controls.Find("tbEndDeckDeckSideLength", true));
        }

        [Fact]
        public void AddFrameType2JoinsTheSideFrameOutlineFromTheGirdersFlatBarUnderTheDeckDownTheSideToTheBottom()
        {
            StartWithMaterial();
            var deck = AddSurface(new Point3d(0, 0, 2000), new Point3d(6000, 0, 2000), new Point3d(6000, 3000, 2000), new Point3d(0, 3000, 2000));
            var (side, bottom) = AddSideAndBottom();
            var girder = AddSurface(new Point3d(0, 1500, 1500), new Point3d(6000, 1500, 1500), new Point3d(6000, 1500, 2000), new Point3d(0, 1500, 2000));
            // The girder stands at y 1500 from z 1500 up to the deck. The flat bar, 200 wide, lies
            // at its foot at z 1500.
            var flatBar = AddSurface(new Point3d(0, 1400, 1500), new Point3d(6000, 1400, 1500), new Point3d(6000, 1600, 1500), new Point3d(0, 1600, 1500));

            var form = OpenFrameGenerator<FormType2Frame>("btnType2", ("tbStartPos", "2"), ("tbFrameSpace", "600"), ("tbFrameNum", "1"), ("tbA", "100"), ("tbB", "150"),
                ("tbC", "150"), ("tbD", "45"), ("tbE", "20"), ("tbR1", "100"), ("tbR2", "150"), ("tbR3", "150"), ("tbR4", "25"), ("tbThickness", "10"));
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            // Answers in order: girder, flat bar, deck, side, bottom.
            Rhino.Input.Script.Load(new[] { girder, flatBar, deck, side, bottom });
            Licensed.Click(form, "btnSelectRefParts");
            CreateRefusesFrameSpaceZero(form, "Please check input values!");
            var outline = CreateUntilTheThickeningStops(form);

            // along the girder, the deck, the side and the bottom, back 100 mm under the deck and 150 mm inside the side
            var box = outline.GetBoundingBox(true);
            Assert.Equal(new[] { 1200.0, 1500, 0, 1200, 3000, 2000 }, new[] { box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z }.Select(d => Math.Round(d, 3)).ToArray());
            foreach (var inner in new[] { new Point3d(1200, 2500, 1900), new Point3d(1200, 2850, 1000) })
                Assert.True(OnCurve(outline, inner));
        }

        /// <summary>A FB 100 × 10 along a girder's upper edge at z 1500, across y0…y1, as nsAddStiffener places it: its solid's id.</summary>
        static string AddFlatBar(double y0, double y1)
        {
            // A section 100 wide from y0 to y1 and 10 thick, from z 1495 to 1505, at x 0.
            var section = new Polyline(new[] { new Point3d(0, y0, 1495), new Point3d(0, y1, 1495), new Point3d(0, y1, 1505), new Point3d(0, y0, 1505), new Point3d(0, y0, 1495) });
            // Swept along x to 6000 and capped into a closed solid.
            var bar = Brep.CreateFromSweep(new Line(new Point3d(0, y0, 1495), new Point3d(6000, y0, 1495)).ToNurbsCurve(), section.ToNurbsCurve(), true, 0.01)[0];
            return RhinoDoc.ActiveDoc.Objects.AddBrep(bar.CapPlanarHoles(0.01)).ToString();
        }

        [Fact]
        public void AddFrameType1JoinsTheFloorUpTheGirdersToTheirFlatBarsAndDownAtAngleDToHeightAAndTakesItToTheDefinition()
        {
            StartWithMaterial();
            var bottom = AddSurface(new Point3d(0, -3000, 0), new Point3d(6000, -3000, 0), new Point3d(6000, 3000, 0), new Point3d(0, 3000, 0));
            var left = AddSurface(new Point3d(0, -2000, 0), new Point3d(6000, -2000, 0), new Point3d(6000, -2000, 1500), new Point3d(0, -2000, 1500));
            var right = AddSurface(new Point3d(0, 2000, 0), new Point3d(6000, 2000, 0), new Point3d(6000, 2000, 1500), new Point3d(0, 2000, 1500));

            var form = OpenFrameGenerator<FormType1Frame>("btnType1", ("tbStartPos", "2"), ("tbFrameSpace", "600"), ("tbFrameNum", "1"),
                ("tbA", "800"), ("tbD", "30"), ("tbR1", "100"), ("tbR2", "50"), ("tbR3", "30"), ("tbThickness", "10"));
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            Licensed.Field<CheckBox>(form, "cbPlaceFB").Checked = false; // placed on the defined frames, which the stand-in doesn't reach
            // Each girder followed by its flat bar, both bars on the side toward y 0 (−2000…−1900
            // and 2000…1900), then the bottom.
            Rhino.Input.Script.Load(new[] { left, AddFlatBar(-2000, -1900), right, AddFlatBar(2000, 1900), bottom });
            Licensed.Click(form, "btnSelectRefParts");
            CreateRefusesFrameSpaceZero(form, "Please enter valid numeric values! Frame spacing must not be zero.");
            var outline = CreateUntilTheThickeningStops(form);

            // from the bottom's corner cutouts up each girder to its flat bar, then 30° off the girder down to the R100 fillet at 800
            var box = outline.GetBoundingBox(true);
            // Max z is 1495, the flat bars' underside.
            Assert.Equal(new[] { 1200.0, -2000, 0, 2000, 1495 }, new[] { box.Min.X, box.Min.Y, box.Min.Z, box.Max.Y, box.Max.Z }.Select(d => Math.Round(d, 3)).ToArray());
            // The only segment with both ends at z 800 (A) is the straight middle.
            var middle = outline.DuplicateSegments().Single(c => Math.Round(c.PointAtStart.Z, 3) == 800 && Math.Round(c.PointAtEnd.Z, 3) == 800);
            // 695 = 1495 − 800 is the drop from the bar to height A, and 100 matches R1. At 30°
            // each end comes in 795·tan 30° ≈ 459 from y ±1900, so the length is 2 × (1900 − 459)
            // ≈ 2882.
            Assert.Equal(2 * (1900 - (695 + 100) * Math.Tan(Math.PI / 6)), middle.GetLength(), 3);
        }

        [Fact]
        public void AddFramesOpensTheFrameLauncherWhoseButtonsOpenTheGeneratorsWithTheLibraryMaterials()
        {
            StartWithMaterial();

            // nsAddFrames opens the same launcher form as nsAddFrame.
            Licensed.Click(Run<FormAddFrames>("nsAddFrames"), "btnType1");

            // The launcher closes once it has opened a generator.
            Assert.Empty(Application.OpenForms.OfType<FormAddFrames>());
            var type1 = Application.OpenForms.OfType<FormType1Frame>().Single();
            // The generator's material box is filled from the library, which holds only AH36.
            Assert.Equal("AH36", Licensed.Field<ComboBox>(type1, "cbMaterial").Text);
        }
    }
}
