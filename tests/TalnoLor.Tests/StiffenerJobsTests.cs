/*
 * These xUnit tests drive the stiffener, profile, stringer, face plate and cutout commands the way
 * a user would, with scripted command lines and form button clicks. They then check the resulting
 * rows through steelerEntities and the solids in the active Rhino document. Every test first calls
 * StartWithPart, which sets up project P1 and block B1, the library rows and a floor plate. The
 * other helpers build on that floor: AddPart adds more plates, Lines adds reference curves,
 * PlaceStiffeners runs the add form and StiffenerLinkedToAWeb adds a web crossing a stiffener.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Properties;
using TalnoLor.View.Forms;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>
    /// xUnit runs classes that share a collection name one after another, so these tests never run
    /// in parallel with other tests that use the same database.
    /// </summary>
    [Collection("database")]
    public class StiffenerJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so every test
        /// ends with the delete listener off and the forms closed.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        /// <summary>Project P1/block B1 with the library rows the jobs read, and a defined 10 mm floor of 2000 x 1000 below z = 0.</summary>
        static Guid StartWithPart()
        {
            Licensed.StartInBlock();
            // the first idle of plug-ins that earlier tests created without one adds their delete listeners too: keep one, as in Rhino
            for (int i = 0; i < 20; i++) csEventHandler.setDeleteListener(false);
            csEventHandler.setDeleteListener(true);
            // All sizes in these tests are millimetres, and this setting keeps the commands
            // reading them that way.
            Settings.Default.measurementSystem = "Metric";
            // Entries are separated by '#' and each holds an index, '_', and a position: frames 0
            // to 4 sit at 600 mm steps from 0 to 2400.
            Settings.Default.framePositions = "0_0#1_600#2_1200#3_1800#4_2400"; // P1's frames, as nsCreateProject leaves them
            using (var db = new steelerEntities())
            {
                // The jobs need exactly these two library rows: the AH36 material and a flat bar
                // 10 wide and 100 high.
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, Abbreviation = "AH", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.ProfileTypes.Add(new ProfileTypes { Name = "FB-10x100", w = 10, h = 100, Type = "Flat Bar", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
            // The floor's corners lie in the z = 0 plane and span 2000 along X by 1000 along Y, so
            // reference lines at x between 0 and 2000 cross it fully.
            return AddPart("B1-PL-1", new Point3d(0, 0, 0), new Point3d(2000, 0, 0), new Point3d(2000, 1000, 0), new Point3d(0, 1000, 0));
        }

        /// <summary>A defined 10 mm part on the outline (its row and its slab, offset against the outline's normal).</summary>
        static Guid AddPart(string partId, params Point3d[] corners)
        {
            // Appending the first corner closes the polyline, because a planar brep needs a closed
            // curve; the single resulting face is the outline.
            var face = Brep.CreatePlanarBreps(new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve(), 0.01)[0].Faces[0];
            // Each normal component is rounded to an integer and negated, so a face normal of
            // (0,0,1) is stored as "0,0,-1"; only axis-aligned outlines give a meaningful value.
            var normal = string.Join(",", new[] { face.NormalAt(0, 0).X, face.NormalAt(0, 0).Y, face.NormalAt(0, 0).Z }.Select(c => -(int)Math.Round(c)));
            using (var db = new steelerEntities())
            {
                // POZ counts on from the existing rows, so the floor gets 1 and the second part
                // gets 2; the material is the first material row.
                db.PartList.Add(new PartList { PartID = partId, POZ = db.PartList.Count() + 1, Thickness = 10, BlockNo = "B1", Normal = normal, ProjectID = Settings.Default.activeProjectId, MaterialID = db.nsMaterial.First().ID });
                db.SaveChanges();
            }
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartID", partId);
            attributes.SetUserString("Material", "AH36");
            // Offsetting by -10 with a solid result puts the slab behind the face's normal: for
            // the floor it runs from z = -10 to z = 0, which the stringer assertion relies on.
            return RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreateFromOffsetFace(face, -10, 0.01, false, true), attributes);
        }

        /// <summary>
        /// Each x gives a line from (x, 0, 0) to (x, 1000, 0) across the floor's full width, and
        /// the new ids are joined with commas for a command line.
        /// </summary>
        static string Lines(params double[] xs) =>
            string.Join(",", xs.Select(x => RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(x, 0, 0), new Point3d(x, 1000, 0)))));

        static FormPlaceStiffeners PlaceStiffeners(Guid part, params double[] xs) => PlaceStiffeners(part, Lines(xs));

        /// <summary>nsAddStiffener's form: reference curves and part picked through its buttons, the first profile, Place.</summary>
        static FormPlaceStiffeners PlaceStiffeners(Guid part, string curves)
        {
            // The ids after the command name are what the two select buttons take up: the curves
            // first, then the part. Place then uses the first profile the form offers.
            RhinoApp.RunScript("nsAddStiffener " + curves + " " + part, false);
            var form = CmdAddStiffeners.form;
            Licensed.Click(form, "btnSelRefCrvs");
            Licensed.Click(form, "btnSelPart");
            Licensed.Click(form, "btnPlace");
            return form;
        }

        /// <summary>
        /// The final true makes the value match case-sensitive.
        /// </summary>
        static RhinoObject[] Stiffeners() => RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Stiffener", true);

        [Fact]
        public void AddStiffenerPlacesSeveralStiffenersOnAPartWithTheirSolidsAndRows()
        {
            var part = StartWithPart();

            // Two lines at x = 500 and x = 1000 give two stiffeners.
            PlaceStiffeners(part, 500, 1000);

            using (var db = new steelerEntities())
            {
                var rows = db.SeparateStiffenerTable.OrderBy(r => r.ID).ToList();
                Assert.Equal(2, rows.Count);
                // The axis is Y because the reference lines run along Y.
                Assert.All(rows, r => Assert.Equal(("B1-PL-1", "FB-10x100", "Y"), (r.PartID, r.ProfileType, r.RefCrvAxis)));
                Assert.Equal(new int?[] { 1, 2 }, rows.Select(r => r.Number));
            }
            var solids = Stiffeners();
            Assert.Equal(2, solids.Length);
            var box = solids[0].Geometry.GetBoundingBox(true);
            // A 1000 long, 100 high, 10 thick box shows the flat bar standing upright along the
            // line, with its 10 mm thickness across X.
            Assert.Equal(1000, box.Max.Y - box.Min.Y, 3);
            Assert.Equal(100, box.Max.Z - box.Min.Z, 3);
            Assert.Equal(10, box.Max.X - box.Min.X, 3);
            Assert.Contains("FB-10x100", RhinoDoc.ActiveDoc.Layers[solids[0].Attributes.LayerIndex].FullPath);
        }

        [Fact]
        public void AddStiffenerOnALineInsideThePartStandsOnThePartsFace()
        {
            var part = StartWithPart();

            // This line stops at y = 200 and y = 800, short of the part's edges at 0 and 1000.
            PlaceStiffeners(part, RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(500, 200, 0), new Point3d(500, 800, 0))).ToString());

            var box = Stiffeners().Single().Geometry.GetBoundingBox(true);
            // The stiffener spans z 0 to 100, so it sits on the floor's top face rather than in
            // the slab, which lies below z = 0.
            Assert.Equal((0.0, 100.0), (box.Min.Z, box.Max.Z));
            using (var db = new steelerEntities())
                Assert.True(db.SeparateStiffenerTable.Single().onSweepLine);
        }

        [Fact]
        public void GetStiffenerInfoTotalsTheLengthPerProfileAndMaterial()
        {
            PlaceStiffeners(StartWithPart(), 500, 1000);

            RhinoApp.RunScript("nsGetStiffenerInfo", false);

            var form = Application.OpenForms.OfType<FormGetStiffenerInfo>().Single();
            // Rows whose first cell is empty are skipped, so an empty trailing grid row cannot be
            // taken as the result.
            var row = Licensed.Field<DataGridView>(form, "dgv").Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value != null);
            // The form names the profile FB-100x10, not by the library row's Name FB-10x100. The
            // third cell is "2" for the two stiffeners at x = 500 and 1000.
            Assert.Equal(new object[] { "FB-100x10", "AH36", "2" }, row.Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        }

        [Fact]
        public void SplitStiffenerTurnsOneStiffenerIntoPiecesWithTheirRows()
        {
            PlaceStiffeners(StartWithPart(), 500);
            var stiffener = Stiffeners().Single();

            // The stiffener runs from y = 0 to 1000, so splitting at y = 400 and 700 gives pieces
            // of 400, 300 and 300, and Enter ends the point picking.
            using (new DialogAnswers(DialogResult.OK))
                RhinoApp.RunScript($"nsSplitStiffener {stiffener.Id} 500,400,0 500,700,0 Enter", false);

            Assert.Null(RhinoDoc.ActiveDoc.Objects.FindId(stiffener.Id));
            // each piece, the inner one too, stands on the part's face
            Assert.All(Stiffeners(), o => Assert.Equal((0.0, 100.0), (o.Geometry.GetBoundingBox(true).Min.Z, o.Geometry.GetBoundingBox(true).Max.Z)));
            using (var db = new steelerEntities())
            {
                var rows = db.SeparateStiffenerTable.ToList();
                // The original row (ID 1) is gone and three new rows take IDs 2 to 4.
                Assert.Equal(new[] { 2, 3, 4 }, rows.Select(r => r.ID));
                // The lengths are sorted before comparing, so the order of the pieces does not
                // matter.
                Assert.Equal(new[] { 300.0, 300.0, 400.0 }, rows.Select(r => ((Curve)csMethods.DeserializeFromBytes(r.refCurve)).GetLength()).OrderBy(l => l));
            }
        }

        [Fact]
        public void SplitStiffenerKeepsTheEndCutsAtTheStiffenersOwnEnds()
        {
            PlaceStiffeners(StartWithPart(), 500);
            using (var db = new steelerEntities())
            {
                // The cut name must exist as an end type row before the stiffener's row can use
                // it.
                db.StiffenerEndType.Add(new StiffenerEndType { Code = "X", Name = "X_30", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                var row = db.SeparateStiffenerTable.Single();
                (row.StartCutType, row.EndCutType) = ("X_30", "X_30");
                db.SaveChanges();
            }

            using (new DialogAnswers(DialogResult.OK))
                RhinoApp.RunScript($"nsSplitStiffener {Stiffeners().Single().Id} 500,400,0 500,700,0 Enter", false);

            using (var db = new steelerEntities())
            {
                // Sorting by the midpoint's Y orders the pieces from y = 0 up: 0–400, 400–700 and
                // 700–1000.
                var pieces = db.SeparateStiffenerTable.ToList().OrderBy(r => ((Curve)csMethods.DeserializeFromBytes(r.refCurve)).PointAtNormalizedLength(0.5).Y);
                // Only the piece at y = 0 keeps the start cut and only the piece at y = 1000 keeps
                // the end cut; the new inner ends get None.
                Assert.Equal(new[] { ("X_30", "None"), ("None", "None"), ("None", "X_30") }, pieces.Select(r => (r.StartCutType, r.EndCutType)));
            }
        }

        [Fact]
        public void AddProfilePlacesAProfileOnEachCurveWithItsRow()
        {
            StartWithPart();

            // The lines at x = 3000 and 3500 lie outside the 2000-wide floor, so the profiles are
            // placed on the curves alone, with no part picked.
            RhinoApp.RunScript("nsAddProfile " + Lines(3000, 3500), false);
            var form = Application.OpenForms.OfType<FormAddProfile>().Single();
            Licensed.Click(form, "btnSelectCrvs");
            Licensed.Click(form, "btnPlace");

            using (var db = new steelerEntities())
            {
                var rows = db.Profile.ToList();
                Assert.Equal(2, rows.Count);
                Assert.All(rows, r => Assert.Equal(("FB-10x100", "AH36"), (r.ProfileTypes.Name, r.nsMaterial.Name)));
            }
            // Only objects whose geometry is a Brep are counted, so each curve must yield one
            // profile solid.
            Assert.Equal(2, RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Profile", true).Count(o => o.Geometry is Brep));
        }

        [Fact]
        public void EvenlySpacedReferenceCurvesAreGeneratedOnThePartAndStiffenedThere()
        {
            var part = StartWithPart();
            RhinoApp.RunScript("nsAddStiffener " + part, false);
            var form = CmdAddStiffeners.form;
            Licensed.Click(form, "btnGenerateCrvs");

            var generator = Application.OpenForms.OfType<FormGenerateStiffenerCurves>().Single();
            // With axis Y the generated curves run along Y and are spaced along X.
            Licensed.Field<RadioButton>(generator, "rbY").Checked = true;
            // a picked start point gives the box its coordinate across the chosen axis, also when the axis changes after the pick
            Rhino.Input.Script.Load(new[] { "400,900,0" });
            Licensed.Click(generator, "btnSelStart");
            Licensed.Field<RadioButton>(generator, "rbX").Checked = true;
            // After switching to X the start box shows the picked point's Y (900), and switching
            // back to Y gives its X (400), so the box follows the axis after the pick.
            Assert.Equal("900.00", Licensed.Field<TextBox>(generator, "tbStart").Text);
            Licensed.Field<RadioButton>(generator, "rbY").Checked = true;
            Assert.Equal("400.00", Licensed.Field<TextBox>(generator, "tbStart").Text);
            Licensed.Field<TextBox>(generator, "tbStart").Text = "400";
            Licensed.Field<TextBox>(generator, "tbEnd").Text = "1700";
            // From 400 to 1700 in steps of 600 gives 400, 1000 and 1600; the next step, 2200, is
            // past the end.
            Licensed.Field<TextBox>(generator, "tbSpacing").Text = "600";
            Licensed.Click(generator, "btnGenerate");
            Licensed.Click(form, "btnPlace");

            using (var db = new steelerEntities())
                Assert.Equal(new[] { 400.0, 1000.0, 1600.0 }, db.SeparateStiffenerTable.ToList().Select(r => ((Curve)csMethods.DeserializeFromBytes(r.refCurve)).PointAtStart.X));
            Assert.Equal(3, Stiffeners().Length);
        }

        [Fact]
        public void PlaceStringerDefinesTheStringerAsAPartStandingOnThePart()
        {
            var part = StartWithPart();

            // a reference line reaching the part's edges, the stringer on the Out side
            RhinoApp.RunScript($"nsPlaceStringer {Lines(600)} {part}", false);
            var form = Application.OpenForms.OfType<FormPlaceStringer>().Single();
            Licensed.Click(form, "btnStfnerCrvs");
            Licensed.Click(form, "button3");
            // The public rbOut field is set directly; the other controls are reached through
            // Licensed.Field and Licensed.Click.
            form.rbOut.Checked = true;
            Licensed.Field<ComboBox>(form, "profileTypesComboBox").Text = "FB-10x100";
            Licensed.Click(form, "button2");

            // The stringer is found as the one PartID-tagged object that is not the floor, so it
            // must carry a PartID like a defined part.
            var stringer = RhinoDoc.ActiveDoc.Objects.Where(o => o.Id != part && o.Attributes.GetUserString("PartID") != null).Single();
            var box = stringer.Geometry.GetBoundingBox(true);
            // it stands against the part's lower face (z = -10), not inside the part
            Assert.Equal((1000.0, -110.0, -10.0, 10.0), (box.Max.Y - box.Min.Y, box.Min.Z, box.Max.Z, box.Max.X - box.Min.X));
            using (var db = new steelerEntities())
                Assert.Equal(stringer.Attributes.GetUserString("PartID"), db.PartList.OrderByDescending(r => r.ID).First().PartID);
        }

        [Fact]
        public void AddFacePlateBuildsAFlatBarOnThePickedEdgeFaceOfAPart()
        {
            StartWithPart();
            // The web stands in the plane y = 300, 2000 along X and 100 high. Offset against its
            // outline's normal, its slab spans y 300 to 310, as the face plate assertion below
            // expects.
            var web = AddPart("B1-PL-2", new Point3d(0, 300, 0), new Point3d(2000, 300, 0), new Point3d(2000, 300, 100), new Point3d(0, 300, 100));

            // the sizes saved as an earlier run leaves them (the face plate type not read yet)
            (Settings.Default.createFBWidth, Settings.Default.createFBHeight) = (100, 10);
            // Saving makes these sizes what the command reads as the saved 100 wide and 10 thick
            // flat bar.
            Settings.Default.Save();

            // The id followed by :4 selects one face of the web's solid; Enter then accepts the
            // options.
            RhinoApp.RunScript($"nsAddFacePlate {web}:4 Enter", false);

            using (var db = new steelerEntities())
                Assert.Equal(("B1-PL-2", "FB-100x10", "X"), db.SeparateStiffenerTable.Select(r => new { r.PartID, r.ProfileType, r.RefCrvAxis }).ToList().Select(r => (r.PartID, r.ProfileType, r.RefCrvAxis)).Single());
            // a T face plate (the default type) sits on the web's top edge face, centred on the web (y 300..310)
            var box = Stiffeners().Single().Geometry.GetBoundingBox(true);
            // A face plate 100 wide centred on the web's mid-plane at y = 305 spans y 255 to 355,
            // and at 10 thick it spans z 100 to 110 on the top face.
            Assert.Equal((new Point3d(0, 255, 100), new Point3d(2000, 355, 110)), (box.Min, box.Max));
        }

        [Fact]
        public void AddFacePlateCancelledAtItsOptionsBuildsNothing()
        {
            StartWithPart();
            var web = AddPart("B1-PL-2", new Point3d(0, 300, 0), new Point3d(2000, 300, 0), new Point3d(2000, 300, 100), new Point3d(0, 300, 100));

            // Escape at the options prompt must leave both the table and the document without a
            // face plate.
            RhinoApp.RunScript($"nsAddFacePlate {web}:4 Escape", false);

            using (var db = new steelerEntities())
                Assert.Empty(db.SeparateStiffenerTable);
            Assert.Empty(Stiffeners());
        }

        /// <summary>A stiffener at x = 500 on the floor, crossing a web at y = 500 (a part defined from its outline curve), linked
        /// to it with a Type1 cutout as nsAddStiffenerCutout records it; the web's part id.</summary>
        static (RhinoObject stiffener, string web) StiffenerLinkedToAWeb()
        {
            PlaceStiffeners(StartWithPart(), 500);
            // The web spans x 0 to 2000 at y = 500 and reaches z = 300, so it crosses the
            // stiffener at x = 500, which runs y 0 to 1000 and z 0 to 100.
            var corners = new[] { new Point3d(0, 500, 0), new Point3d(2000, 500, 0), new Point3d(2000, 500, 300), new Point3d(0, 500, 300) };
            AddPart("B1-PL-2", corners);
            using (var db = new steelerEntities())
            {
                // A Type2 cutout row for flat bars is added so the update test can switch to it.
                db.StiffenerCutoutType.Add(new StiffenerCutoutType { StiffenerType = "FB", Code = "T2", Name = "Type2", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                var web = db.PartList.Single(r => r.PartID == "B1-PL-2");
                (web.PartType, web.Type, web.Throw, web.isCut) = ("Curve", "Floor", "Stb", 1);
                // The closed outline, serialized, is saved both as the part's curve data and as
                // its cut data.
                web.CurveData = web.cutData = new[] { new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve() }.fnSerialize().ToArray();
                // The link ties the first stiffener row to the web's row with a Type1 cutout and
                // no collar.
                db.cutPartStifRelation.Add(new cutPartStifRelation { StiffenerID = db.SeparateStiffenerTable.First().ID, PartID = web.ID, isCollar = false, CutoutType = "Type1" });
                db.SaveChanges();
            }
            return (Stiffeners().Single(), "B1-PL-2");
        }

        /// <summary>
        /// Single throws unless exactly one object carries the part id, so the helper also checks
        /// that each part has one solid.
        /// </summary>
        static Guid PartObject(string partId) => RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Single().Id;

        [Fact]
        public void RemoveStiffenerLinkDropsTheLinkAndGivesThePartBackUncut()
        {
            var (stiffener, web) = StiffenerLinkedToAWeb();
            var before = PartObject(web);

            // The web's object is picked first and the stiffener second.
            RhinoApp.RunScript($"nsRemoveStiffenerLink {before} {stiffener.Id}", false);

            using (var db = new steelerEntities())
                Assert.Empty(db.cutPartStifRelation);
            // A different object id shows the web was replaced in the document after the link was
            // dropped.
            Assert.NotEqual(before, PartObject(web));
        }

        [Fact]
        public void UpdateStiffenerCutoutGivesTheLinkTheCutoutTypeNowChosenForItsProfile()
        {
            var (stiffener, web) = StiffenerLinkedToAWeb();
            // The update takes the cutout type from this FB setting, not from the type already
            // stored on the link.
            Settings.Default.addStfCutoutTypeFB = "Type2";

            RhinoApp.RunScript($"nsUpdateStiffenerCutout {stiffener.Id} {PartObject(web)}", false);

            using (var db = new steelerEntities())
                Assert.Equal(("Type2", false), db.cutPartStifRelation.ToList().Select(r => (r.CutoutType, r.isCollar.Value)).Single());
        }

        [Fact]
        public void AddStiffenerCutoutSaysSoOfAStiffenerWhoseRowIsDeleted()
        {
            var (stiffener, web) = StiffenerLinkedToAWeb();
            CmdAddStiffenerCutout.stiffenerRecs.Clear(); // as in a new session: no row read before
            using (var db = new steelerEntities())
            {
                // The link row is removed before the stiffener rows it refers to.
                db.cutPartStifRelation.RemoveRange(db.cutPartStifRelation);
                db.SeparateStiffenerTable.RemoveRange(db.SeparateStiffenerTable);
                db.SaveChanges();
            }

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript($"nsAddStiffenerCutout {stiffener.Id} {PartObject(web)}", false);
                // The message names ID 1, the row the placed stiffener had before it was deleted,
                // and it is the only dialog shown.
                Assert.Equal(new[] { "STIFFENER WITH ID '1' DELETED FROM THE DATABASE!" }, dialogs.Shown);
            }
            using (var db = new steelerEntities())
                Assert.Empty(db.cutPartStifRelation);
        }

        [Fact]
        public void CutoutAndLinkCommandsRefuseObjectsTheyCannotUse()
        {
            var (stiffener, web) = StiffenerLinkedToAWeb();
            var floor = PartObject("B1-PL-1");
            using (var d = new DialogAnswers(DialogResult.OK))
            {
                // The three runs below misuse the commands in turn: the floor, which contains the
                // stiffener, given as the plate; the floor as the only object, then Escape; and a
                // stiffener with no plate. Each gives its message, in this order.
                RhinoApp.RunScript($"nsAddStiffenerCutout {stiffener.Id} {floor}", false);
                RhinoApp.RunScript($"nsAddStiffenerCutout {floor} Escape", false);
                RhinoApp.RunScript($"nsRemoveStiffenerLink {stiffener.Id}", false);
                Assert.Equal(new[] { "Please don't select container parts of stiffener(s)!", "Please select stiffener(s) first!", "Please select defined plate(s) first!" }, d.Shown);
            }
            // The tile plate command gets the web and the floor; afterwards the web must still be
            // a single object and the one link must remain.
            RhinoApp.RunScript($"nsAddTilePlate {PartObject(web)} {floor}", false);

            Assert.Single(RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", web, true));
            using (var db = new steelerEntities())
                Assert.Single(db.cutPartStifRelation);
        }
    }
}
