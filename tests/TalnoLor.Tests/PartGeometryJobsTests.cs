/*
 * Tests that drive the part geometry commands through RhinoApp.RunScript and then check both the
 * Rhino document and the database rows the commands leave behind. StartWithLibrary seeds the
 * material and thicknesses that the define dialog offers. Define fills that dialog the way a user
 * would, so each test starts from a real defined part. Parts reads the PartList rows in POZ order,
 * so index 0 is the first part defined and later indexes are the parts a split or mirror added.
 * Box finds a part's single solid by its PartID user string. Said captures console output so that
 * refusal messages can be asserted.
 */
using System;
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
    /// <summary>Part geometry: nsSplitPart, nsMirror, nsMoveParts, nsAutoTrim, nsTrim, nsExtractSurface, nsOffsetSurface,
    /// nsCreateConcaveHull.</summary>
    [Collection("database")]
    public class PartGeometryJobsTests : IDisposable
    {
        /// <summary>
        /// Runs after every test: it switches off the delete listener and closes any forms the
        /// commands left open, so the next test starts without them.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        /// <summary>Weight in kg of a steel (7.85 t/m³) plate of the area (mm²) and thickness (mm).</summary>
        static double Steel(double area, double thickness) => 7.85e-6 * area * thickness;

        /// <summary>In block B1 with the project's frame spacing, and the material and thicknesses the define dialog offers.</summary>
        static void StartWithLibrary()
        {
            Licensed.StartInBlock();
            // The frame spacing and project length are set before any part is defined, because the
            // define and move commands read these settings.
            Settings.Default.framespacing = 600;
            Settings.Default.projectLength = 100;
            using (var db = new steelerEntities())
            {
                // The density of 7.85 matches the factor in Steel, so weights the commands save
                // can be compared with Steel's result.
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                // Thicknesses are stored as strings, and Define must type one of these ("10" or
                // "12") into cbThickness.
                foreach (var t in new[] { "10", "12" }) db.Thickness.Add(new Thickness { Thickness1 = t, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
        }

        /// <summary>A closed polyline through the corners; its id.</summary>
        static Guid AddOutline(params Point3d[] corners) =>
            RhinoDoc.ActiveDoc.Objects.AddCurve(new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve());

        /// <summary>Defines a part from the outline through nsDefinePart and its dialog, as a Floor of AH36: its object's id.</summary>
        static Guid Define(Guid outline, string thickness = "10")
        {
            // The outline's id is passed as the selection, and the two Enter tokens answer the
            // command's remaining prompts; the dialog is then filled in below.
            RhinoApp.RunScript($"nsDefinePart {outline} Enter Enter", false);
            // Only a visible FormDefinePart is taken, and the last one of those, so a hidden form
            // from an earlier define is not filled by mistake.
            var form = Application.OpenForms.OfType<FormDefinePart>().Last(f => f.Visible);
            form.cbMaterial.Text = "AH36";
            form.cbThickness.Text = thickness;
            form.cbType.Text = "Floor";
            form.btnCreate.PerformClick();
            // Clears the selection so the defined part is not carried as a preselection into the
            // next command the test runs.
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            // The newest Brep in the document is taken as the part's solid, which relies on the
            // define adding that solid last.
            return RhinoDoc.ActiveDoc.Objects.Last(o => o.Geometry is Brep).Id;
        }

        /// <summary>The 1000 × 500 floor plate at z = 0, defined: its object's id.</summary>
        static Guid DefineFloor() =>
            Define(AddOutline(new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 500, 0), new Point3d(0, 500, 0)));

        static PartList[] Parts()
        {
            // A fresh context for each call means the rows read are those the commands committed,
            // not cached entities.
            using (var db = new steelerEntities()) return db.PartList.OrderBy(p => p.POZ).ToArray();
        }

        /// <summary>
        /// Single throws unless exactly one object carries the PartID, so Box also asserts one
        /// solid per part (the tests at 241 and 248 rely on this).
        /// </summary>
        static BoundingBox Box(string partId) =>
            RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Single().Geometry.GetBoundingBox(true);

        /// <summary>What the job writes to the command line.</summary>
        static string Said(string script)
        {
            // Console.Out is swapped for a StringWriter while the script runs; the finally block
            // restores it even if RunScript throws.
            var output = new StringWriter();
            var before = Console.Out;
            Console.SetOut(output);
            try { RhinoApp.RunScript(script, false); }
            finally { Console.SetOut(before); }
            return output.ToString();
        }

        [Fact]
        public void MovePartsMovesThePartAndKeepsItsStoredOriginsAndWeight()
        {
            StartWithLibrary();
            var floor = DefineFloor();

            // Moves the floor by the vector from 0,0,0 to 0,0,100, which lifts it 100 mm.
            RhinoApp.RunScript($"nsMoveParts {floor} 0,0,0 0,0,100", false);

            var part = Parts().Single();
            // A floor defined at z = 0 is B1-1-BL0 (see the split tests), so the id ending in
            // BL100 shows that the id follows the new height.
            Assert.Equal("B1-1-BL100", part.PartID);
            // The weight is unchanged: 7.85e-6 × 500 000 mm² × 10 mm = 39.25 kg.
            Assert.Equal(Steel(1000 * 500, 10), part.Weight.Value, 6);
            Assert.Equal(100, Box(part.PartID).Max.Z, 6);
            using (var db = new steelerEntities())
            {
                // The stored outline curve is moved with the solid: its start point is now at z =
                // 100 as well.
                var origin = (Curve)csMethods.DeserializeFromBytes(db.CurveTable.Single(r => r.PartID == part.PartID).CurveData);
                Assert.Equal(100, origin.PointAtStart.Z, 6);
            }
        }

        [Fact]
        public void MovePartsMovesAProfileWithItsStoredCurvePointsAndPlane()
        {
            StartWithLibrary();
            var curve = new LineCurve(new Point3d(3000, 0, 0), new Point3d(3000, 1000, 0));
            int id;
            using (var db = new steelerEntities())
            {
                // the row and the object nsAddProfile leaves for a flat bar on the line
                var type = db.ProfileTypes.Add(new ProfileTypes { Name = "FB-10x100", w = 10, h = 100, Type = "Flat Bar", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                // Builds the Profile row by hand with its curve, end points and plane serialized,
                // so the move can be checked on each stored field.
                var row = db.Profile.Add(new Profile
                {
                    ProfileTypes = type, BlockID = Settings.Default.activeBlockID, MaterialID = db.nsMaterial.First().ID, Number = 1,
                    CurveData = csMethods.fnSerialize(curve).ToArray(), StartPointData = csMethods.fnSerialize(curve.PointAtStart).ToArray(),
                    EndPointData = csMethods.fnSerialize(curve.PointAtEnd).ToArray(), PlaneData = csMethods.fnSerialize(new Plane(curve.PointAtStart, Vector3d.ZAxis)).ToArray()
                });
                db.SaveChanges();
                id = row.ID;
            }
            var attributes = new ObjectAttributes();
            // The NSProfileID user string is what links the Rhino object to the row just saved.
            attributes.SetUserString("NSProfileID", id.ToString());
            // A 1000 × 100 planar face in the plane x = 3000 stands in as the profile's geometry.
            var profile = RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(3000, 0, 0), new Point3d(3000, 1000, 0), new Point3d(3000, 1000, 100), new Point3d(3000, 0, 100), new Point3d(3000, 0, 0) }).ToNurbsCurve(), 0.01)[0], attributes);

            // The vector (100, 0, 50) moves the object's minimum corner from (3000, 0, 0) to
            // (3100, 0, 50).
            RhinoApp.RunScript($"nsMoveParts {profile} 0,0,0 100,0,50", false);

            Assert.Equal(new Point3d(3100, 0, 50), RhinoDoc.ActiveDoc.Objects.Find(profile).Geometry.GetBoundingBox(true).Min);
            using (var db = new steelerEntities())
            {
                var row = db.Profile.Single();
                // The curve, the end point and the plane origin in the row are each shifted by the
                // same (100, 0, 50) vector.
                Assert.Equal(new Point3d(3100, 0, 50), ((Curve)csMethods.DeserializeFromBytes(row.CurveData)).PointAtStart);
                Assert.Equal(new Point3d(3100, 1000, 50), (Point3d)csMethods.DeserializeFromBytes(row.EndPointData));
                Assert.Equal(new Point3d(3100, 0, 50), ((Plane)csMethods.DeserializeFromBytes(row.PlaneData)).Origin);
            }
        }

        [Fact]
        public void TrimCutsThePlateStraightBetweenTwoPointsOfItsOutline()
        {
            StartWithLibrary();
            var floor = DefineFloor();

            // Cuts between (1000, 100) and (800, 0), two points on the outline, which takes off
            // the right-hand corner triangle.
            RhinoApp.RunScript($"nsTrim {floor} 1000,100,0 800,0,0", false);

            var part = Parts().Single();
            // The triangle removed is 200 × 100 / 2 = 10 000 mm², so the weight comes from 490 000
            // mm².
            Assert.Equal(Steel(1000 * 500 - 200 * 100 / 2, 10), part.Weight.Value, 6);
            // Max.X stays at 1000 because the right edge from y = 100 to 500 remains.
            Assert.Equal(1000, Box(part.PartID).Max.X, 6);
        }

        [Fact]
        public void AutoTrimCutsTwoMeetingPartsBackToWhereTheyCross()
        {
            StartWithLibrary();
            var floor = DefineFloor();
            // A 12 mm wall in the plane x = 800, running from z = -100 to 400, crosses the floor
            // at z = 0.
            var wall = Define(AddOutline(new Point3d(800, 0, -100), new Point3d(800, 0, 400), new Point3d(800, 500, 400), new Point3d(800, 500, -100)), "12");

            RhinoApp.RunScript($"nsAutoTrim {floor},{wall}", false);

            // each ends at the other's face away from its outline: the floor at the wall's thickness side, the wall at the floor's underside
            var parts = Parts();
            var wallBox = Box(parts[1].PartID);
            // The wall's thickness may lie on either side of x = 800, so whichever face is not at
            // 800 is taken as the side the floor is cut back to.
            double wallSide = wallBox.Min.X == 800 ? wallBox.Max.X : wallBox.Min.X;
            // The floor must end at that wall face. The wall must end at z = -10, the underside of
            // the 10 mm floor.
            Assert.Equal((wallSide, -10.0), (Box(parts[0].PartID).Max.X, wallBox.Min.Z));
            // The floor keeps wallSide × 500 mm². The wall keeps its height from -10 to 400, so
            // 410 × 500 mm² at 12 mm. Rounding to 6 places lets the sequences compare exactly.
            Assert.Equal(new[] { Steel(wallSide * 500, 10), Steel(410 * 500, 12) }.Select(w => Math.Round(w, 6)), parts.Select(p => Math.Round(p.Weight.Value, 6)));
        }

        [Fact]
        public void SplitPartMakesTwoPartsOfOneAndKeepsTheRowsOfEach()
        {
            StartWithLibrary();
            var floor = DefineFloor();
            // The splitter at x = 400 runs from y = -100 to 600, past both edges of the 500 mm
            // wide plate, so it divides the plate fully.
            var splitter = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(400, -100, 0), new Point3d(400, 600, 0)));
            // A stiffener at x = 700 lies on the half that will become the second part.
            SheetAndExportJobsTests.AddStiffener(floor, 700);

            RhinoApp.RunScript($"nsSplitPart {floor} {splitter}", false);

            var parts = Parts();
            // The left 400 × 500 piece keeps B1-1 and the right 600 × 500 piece gets B1-2, with
            // weights from 200 000 and 300 000 mm².
            Assert.Equal(new[] { ("B1-1-BL0", Math.Round(Steel(400 * 500, 10), 6)), ("B1-2-BL0", Math.Round(Steel(600 * 500, 10), 6)) }, parts.Select(p => (p.PartID, Math.Round(p.Weight.Value, 6))));
            Assert.Equal(new[] { 0.0, 400.0 }, parts.Select(p => Math.Round(Box(p.PartID).Min.X, 6)));
            using (var db = new steelerEntities())
            {
                Assert.Equal(new[] { "B1-1-BL0", "B1-2-BL0" }, db.CurveTable.Select(r => r.PartID).OrderBy(r => r).ToArray());
                // The stiffener row moves to B1-2, the part that now contains x = 700.
                Assert.Equal("B1-2-BL0", db.SeparateStiffenerTable.Single().PartID);
            }
            Assert.Equal(700, RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Stiffener", true).Single().Geometry.GetBoundingBox(true).Center.X, 6);
        }

        [Fact]
        public void SplitPartKeepsABentPlateThatTheSplitterDoesNotCrossFully()
        {
            StartWithLibrary();
            var floor = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 500, 0), new Point3d(0, 500, 0), new Point3d(0, 0, 0) }).ToNurbsCurve(), 0.01)[0];
            var wall = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(0, 500, 0), new Point3d(1000, 500, 0), new Point3d(1000, 500, 300), new Point3d(0, 500, 300), new Point3d(0, 500, 0) }).ToNurbsCurve(), 0.01)[0];
            // Joins a flat 1000 × 500 face and a vertical 1000 × 300 face along y = 500 into one
            // open polysurface, then defines it as a single bent part.
            var bent = Define(RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.JoinBreps(new[] { floor, wall }, 0.01)[0]));
            // This splitter runs only from y = 100 to 300, so it does not reach any edge of the
            // plate.
            var splitter = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(400, 100, 0), new Point3d(400, 300, 0)));

            Assert.Contains("SPLITTER CURVES DO NOT DIVIDE SELECTED PART!", Said($"nsSplitPart {bent} {splitter}"));

            // The part's object is left in normal mode, not hidden or locked, after the refused
            // split.
            Assert.Equal(ObjectMode.Normal, RhinoDoc.ActiveDoc.Objects.Find(bent).Attributes.Mode);
            Assert.Equal("B1-1-BL0", Parts().Single().PartID);
        }

        [Fact]
        public void MirrorDefinesTheMirroredPartAboutTheCentreLine()
        {
            StartWithLibrary();
            var floor = DefineFloor();
            var stiffener = SheetAndExportJobsTests.AddStiffener(floor, 700);

            // Enter accepts the default mirror plane; the expected box below shows this is about y
            // = 0.
            RhinoApp.RunScript($"nsMirror {floor},{stiffener} Enter", false);

            var parts = Parts();
            Assert.Equal(2, parts.Length);
            Assert.Equal(parts[0].Weight.Value, parts[1].Weight.Value, 6);
            Assert.Equal("Floor", parts[1].Type);
            var mirrored = Box(parts[1].PartID);
            // The plate at y 0..500 is mirrored to -500..0, with x still running 0..1000.
            Assert.Equal((0.0, -500.0, 0.0, 1000.0), (mirrored.Min.X, mirrored.Min.Y, mirrored.Max.Y, mirrored.Max.X));
            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1-1-BL0", "B1-2-BL0" }, db.SeparateStiffenerTable.OrderBy(r => r.ID).Select(r => r.PartID).ToArray());
            var copy = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Stiffener", true).Single(o => o.Id != stiffener).Geometry.GetBoundingBox(true);
            // The copy spans x 695..705 (the 10 mm stiffener centred at 700), and y is mirrored to
            // -500..0.
            Assert.Equal((695.0, -500.0, 0.0), (copy.Min.X, copy.Min.Y, copy.Max.Y));
        }

        [Fact]
        public void JobsAfterSplittingAPartWithAStiffenerAskNothingAndLeaveOneSolidAPart()
        {
            StartWithLibrary();
            var floor = DefineFloor();
            SheetAndExportJobsTests.AddStiffener(floor, 700);
            // Splits the floor at x = 400 as in the split test, leaving B1-1 (x 0..400) and B1-2
            // (which carries the stiffener).
            RhinoApp.RunScript($"nsSplitPart {floor} {RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(400, -100, 0), new Point3d(400, 600, 0)))}", false);
            var wall = Define(AddOutline(new Point3d(800, 0, -100), new Point3d(800, 0, 400), new Point3d(800, 500, 400), new Point3d(800, 500, -100)), "12");
            // Looks up a part's solid by its id each time, because earlier commands may have
            // replaced the object.
            Guid Solid(string partId) => RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Single().Id;

            // Any message box is answered Cancel and any form gets btnNo clicked; Shown records
            // what appeared.
            using (var answers = new DialogAnswers(DialogResult.Cancel, form => Licensed.Click(form, "btnNo")))
            {
                // Trims the corner triangle between (0, 100) and (100, 0), removing 100 × 100 / 2
                // = 5000 mm² from B1-1.
                RhinoApp.RunScript($"nsTrim {Solid("B1-1-BL0")} 0,100,0 100,0,0", false);
                RhinoApp.RunScript($"nsAutoTrim {Solid("B1-2-BL0")},{wall}", false);
                RhinoApp.RunScript($"nsMoveParts {Solid("B1-1-BL0")} 0,0,0 0,0,100", false);
                // None of the three commands opened a dialog.
                Assert.Empty(answers.Shown);

                var parts = Parts();
                // Box throws unless exactly one solid carries the id, so this checks one solid per
                // part.
                Assert.All(parts, p => Box(p.PartID)); // one solid a part
                var moved = parts[0];
                Assert.Equal(Steel(400 * 500 - 100 * 100 / 2, 10), moved.Weight.Value, 6);
                // The stored moments lcgM, tcgM and vcgM divided by the weight give the centre
                // point. Its z of 95 is the middle of the 10 mm plate whose top the move lifted to
                // 100.
                Assert.Equal(0, new Point3d(200, 250, 95).DistanceTo(new Point3d(moved.lcgM.Value, moved.tcgM.Value, moved.vcgM.Value) / moved.Weight.Value), 6);

                // parts[2] is the wall, the third POZ. Deleting its solid by hand brings up
                // FormMsgBoxCheckbox, which is answered No.
                RhinoDoc.ActiveDoc.Objects.Delete(Solid(parts[2].PartID), true); // by hand, answered No: the part comes back
                Assert.Equal(new[] { "FormMsgBoxCheckbox" }, answers.Shown);
                // Box succeeds only if the wall's solid is back in the document after the No
                // answer.
                Box(parts[2].PartID);
            }
        }

        [Fact]
        public void DefinePartAfterMirrorOpensItsDialogAndDefinesThePart()
        {
            StartWithLibrary();
            RhinoApp.RunScript($"nsMirror {DefineFloor()} Enter", false);

            // A define after a mirror must still open its dialog, and the new part takes the next
            // number, 3.
            Define(AddOutline(new Point3d(2000, 0, 0), new Point3d(2600, 0, 0), new Point3d(2600, 300, 0), new Point3d(2000, 300, 0)));

            Assert.Equal(new[] { "B1-1-BL0", "B1-2-BL0", "B1-3-BL0" }, Parts().Select(p => p.PartID));
        }

        [Fact]
        public void MirrorPlacesAMirroredProfileWithItsRowAboutTheCentreLineAndAPickedPlane()
        {
            StartWithLibrary();
            using (var db = new steelerEntities())
            {
                db.ProfileTypes.Add(new ProfileTypes { Name = "FB-10x100", w = 10, h = 100, Type = "Flat Bar", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
            var line = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(3000, 200, 0), new Point3d(3000, 1000, 0)));
            // Runs nsAddProfile on the line; the form's buttons then select the curve and place a
            // flat bar on it.
            RhinoApp.RunScript("nsAddProfile " + line, false);
            var form = Application.OpenForms.OfType<View.Forms.FormAddProfile>().Single();
            Licensed.Click(form, "btnSelectCrvs");
            Licensed.Click(form, "btnPlace");
            var profile = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Profile", true).Single();

            RhinoApp.RunScript($"nsMirror {profile.Id} Enter", false);
            // The three points (4000,0,0), (4000,1,0) and (4000,0,1) define the plane x = 4000 for
            // the second mirror.
            RhinoApp.RunScript($"nsMirror {profile.Id} SelectCustomPlane 4000,0,0 4000,1,0 4000,0,1", false);

            var boxes = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Profile", true).Select(o => o.Geometry.GetBoundingBox(true)).ToList();
            var original = boxes[0];
            // The default mirror negates y, so the copy's y range is the original's range flipped
            // about 0.
            Assert.Equal((-original.Max.Y, -original.Min.Y), (boxes[1].Min.Y, boxes[1].Max.Y));
            // Mirroring about x = 4000 maps x to 8000 − x, while y is unchanged.
            Assert.Equal((8000 - original.Max.X, 8000 - original.Min.X, original.Min.Y), (boxes[2].Min.X, boxes[2].Max.X, boxes[2].Min.Y));
            using (var db = new steelerEntities())
            {
                var rows = db.Profile.OrderBy(r => r.ID).ToList();
                // Each mirrored profile gets its own row, numbered on from the original: 1, 2, 3.
                Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.Number));
                // The line's start (3000, 200, 0) mirrors to (5000, 200, 0) in the stored curve of
                // the third row.
                Assert.Equal(new Point3d(5000, 200, 0), ((Curve)csMethods.DeserializeFromBytes(rows[2].CurveData)).PointAtStart);
            }
        }

        [Fact]
        public void ExtractSurfaceAddsTheLargerFaceOfThePartSolid()
        {
            StartWithLibrary();
            var floor = DefineFloor();

            RhinoApp.RunScript($"nsExtractSurface {floor}", false);

            // The extracted face is the only object without a PartID, and it is named after the
            // part.
            var face = RhinoDoc.ActiveDoc.Objects.Single(o => o.Attributes.GetUserString("PartID") == null);
            Assert.Equal("B1-1-BL0", face.Name);
            // Its area equals the 1000 × 500 plate face, not one of the 10 mm edge faces.
            Assert.Equal(1000 * 500, AreaMassProperties.Compute((Brep)face.Geometry).Area, 6);
        }

        [Fact]
        public void OffsetSurfaceMakesTheSurfaceOfAClosedCurveAndItsSlabOfTheTypedThickness()
        {
            StartWithLibrary();
            var outline = AddOutline(new Point3d(0, 0, 100), new Point3d(400, 0, 100), new Point3d(400, 200, 100), new Point3d(0, 200, 100));

            // Typing 12 sets the slab thickness for the 400 × 200 outline at z = 100.
            RhinoApp.RunScript($"nsOffsetSurface {outline} 12", false);

            // The cast to Brep would throw on a curve, so the outline is no longer in the
            // document; the two objects left are the surface and the slab.
            var breps = RhinoDoc.ActiveDoc.Objects.Select(o => (Brep)o.Geometry).ToList();
            Assert.Equal(2, breps.Count);
            // The solid slab is 400 × 200 × 12 = 960 000 mm³.
            Assert.Equal(400 * 200 * 12, VolumeMassProperties.Compute(breps.Single(b => b.IsSolid)).Volume, 6);
        }

        [Fact]
        public void OffsetSurfaceMakesTheSlabOfASelectedSurface()
        {
            StartWithLibrary();
            var surface = Licensed.AddPlate(400, 200);

            RhinoApp.RunScript($"nsOffsetSurface {surface} 12", false);

            // Single shows that the selected surface is replaced by the slab rather than kept
            // beside it.
            var slab = (Brep)RhinoDoc.ActiveDoc.Objects.Single().Geometry;
            Assert.Equal(400 * 200 * 12, VolumeMassProperties.Compute(slab).Volume, 6);
        }

        [Fact]
        public void ConcaveHullEnclosesTheSelectedCurvesTightlyInTheirPlane()
        {
            Licensed.StartInBlock();
            var rectangle = AddOutline(new Point3d(0, 0, 0), new Point3d(100, 0, 0), new Point3d(100, 50, 0), new Point3d(0, 50, 0));
            var triangle = AddOutline(new Point3d(200, 0, 0), new Point3d(300, 0, 0), new Point3d(250, 80, 0));

            // Builds the hull around a 100 × 50 rectangle and a triangle with base 100 and height
            // 80, placed 100 apart.
            RhinoApp.RunScript($"nsCreateConcaveHull {rectangle},{triangle}", false);

            var hull = (Curve)RhinoDoc.ActiveDoc.Objects.Last().Geometry;
            Assert.True(hull.IsClosed);
            var box = hull.GetBoundingBox(true);
            // The hull's box matches the combined extents of the two outlines.
            Assert.Equal((0.0, 0.0, 300.0, 80.0), (box.Min.X, box.Min.Y, box.Max.X, box.Max.Y));
            // The area must be at least 5000 + 4000 = 9000 mm², the two shapes' own area, and at
            // most 18 000 mm², three quarters of their 300 × 80 bounding box.
            Assert.InRange(AreaMassProperties.Compute(hull).Area, 100 * 50 + 100 * 80 / 2, 300 * 80 * 0.75);

            // a frame's outlines in the plane x = 16000
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            var web = AddOutline(new Point3d(16000, 0, 0), new Point3d(16000, 1000, 0), new Point3d(16000, 1000, 500), new Point3d(16000, 0, 500));
            var bracket = AddOutline(new Point3d(16000, 2000, 0), new Point3d(16000, 3000, 0), new Point3d(16000, 2500, 800));
            RhinoApp.RunScript($"nsCreateConcaveHull {web},{bracket}", false);

            hull = (Curve)RhinoDoc.ActiveDoc.Objects.Last().Geometry;
            Assert.True(hull.IsClosed);
            box = hull.GetBoundingBox(true);
            // Both outlines lie in the plane x = 16000, and the hull stays in that plane, since
            // Min.X and Max.X are both 16000.
            Assert.Equal((16000.0, 0.0, 0.0, 16000.0, 3000.0, 800.0), (box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z));
        }

        [Fact]
        public void SplitPartKeepsThePartWhenTheCurveDoesNotCrossItOrItsRowIsGone()
        {
            StartWithLibrary();
            var floor = DefineFloor();
            var inside = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(400, 100, 0), new Point3d(400, 300, 0)));

            // This splitter lies wholly inside the plate, from y = 100 to 300 at x = 400.
            RhinoApp.RunScript($"nsSplitPart {floor} {inside}", false);

            Assert.Single(Parts());
            Assert.False(RhinoDoc.ActiveDoc.Objects.Find(floor).IsHidden);
            // The two objects are the solid and the splitter curve, so the failed split added
            // nothing.
            Assert.Equal(2, RhinoDoc.ActiveDoc.Objects.Count());

            // its outline row gone: the command fails and leaves the part shown
            using (var db = new steelerEntities()) { db.CurveTable.Remove(db.CurveTable.Single()); db.SaveChanges(); }
            // Record.Exception swallows whatever the command throws, so the test can go on to
            // check the part's visibility.
            Record.Exception(() => RhinoApp.RunScript($"nsSplitPart {floor} {inside}", false));
            Assert.False(RhinoDoc.ActiveDoc.Objects.Find(floor).IsHidden);
        }

        [Fact]
        public void MirrorTakesACustomPlaneAndCopiesCustomMarkersOnRequest()
        {
            StartWithLibrary();
            var floor = DefineFloor();
            // The saved setting says No; the CopyCustomMarkers option in the script below must
            // still copy the marker.
            Settings.Default.mirrorCopyCustomMarkers = "No";
            using (var db = new steelerEntities())
            {
                // A weld marker line from (100, 100) to (300, 100) is stored as a marker of the
                // floor.
                var weld = csMethods.fnSerialize(new LineCurve(new Point3d(100, 100, 0), new Point3d(300, 100, 0))).ToArray();
                db.Marker.Add(new Marker { containerPartID = "B1-1-BL0", markingPartID = "Weld", MarkerData = weld, ProjectID = Settings.Default.activeProjectId });
                db.SaveChanges();
            }

            // Mirrors about the plane x = 1000, given by three points, so x maps to 2000 − x.
            RhinoApp.RunScript($"nsMirror CopyCustomMarkers {floor} SelectCustomPlane 1000,0,0 1000,1,0 1000,0,1", false);

            var mirroredId = Parts()[1].PartID;
            var mirrored = Box(mirroredId);
            // The plate at x 0..1000 is mirrored to 1000..2000, with y unchanged.
            Assert.Equal((1000.0, 2000.0, 0.0, 500.0), (mirrored.Min.X, mirrored.Max.X, mirrored.Min.Y, mirrored.Max.Y));
            using (var db = new steelerEntities())
            {
                var copy = db.Marker.Single(r => r.markingPartID == "Weld" && r.containerPartID == mirroredId);
                // The copied marker's start (100, 100) maps to (1900, 100).
                Assert.Equal(new Point3d(1900, 100, 0), ((Curve)csMethods.DeserializeFromBytes(copy.MarkerData)).PointAtStart);
            }
        }

        [Fact]
        public void JobsRefuseObjectsThatAreNotDefinedParts()
        {
            StartWithLibrary();
            // A plate that has never been defined, so every part command must refuse it.
            var plate = Licensed.AddPlate(100, 50);
            var face = ((Brep)RhinoDoc.ActiveDoc.Objects.Find(plate).Geometry).Faces[0];
            // Two undefined solids, offset 10 mm to either side of the plate face, to feed
            // nsAutoTrim.
            var solids = new[] { 10, -10 }.Select(t => RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreateFromOffsetFace(face, t, 0.01, false, true))).ToArray();
            var open = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(0, 0, 0), new Point3d(50, 50, 0)));

            Assert.Contains("PLEASE SELECT DEFINED PART!", Said($"nsSplitPart {plate}"));
            Assert.Contains("SELECTED PART BELONGS TO ANOTHER PROJECT OR DELETED FROM THE DATABASE!", Said($"nsTrim {plate}"));
            Assert.Contains("Curve is open !", Said($"nsOffsetSurface {open}"));
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript($"nsMoveParts {plate}", false);
                RhinoApp.RunScript($"nsAutoTrim {solids[0]},{solids[1]}", false);
                // These two refusals come as message boxes, answered OK, rather than as
                // command-line text.
                Assert.Equal(new[] { "PLEASE SELECT DEFINED PART(S) OR PROFILE(S)!", "Please select 2 defined parts!" }, dialogs.Shown);
            }
            // The plate, the two solids and the open curve are all that remain: nothing was added
            // or removed.
            Assert.Equal(4, RhinoDoc.ActiveDoc.Objects.Count());
            Assert.Empty(Parts());
        }
    }
}
