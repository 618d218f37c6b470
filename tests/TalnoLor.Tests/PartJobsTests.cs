/*
 * Tests for defining and editing parts, each run through RhinoApp.RunScript and the commands'
 * WinForms dialogs, with the resulting rows and object user strings checked. StartWithLibrary
 * seeds the materials, thicknesses, types, a second block and frame positions that the dialogs and
 * part ids depend on. DefinePlateWithHole defines a plate from an outline and a hole through
 * nsDefinePart and CreateInForm, and most tests build on it. RunOn and ClickAndAnswer wrap a
 * command or a button click in DialogAnswers, so message boxes are answered OK and their texts
 * come back for assertions. Parts reads PartList in POZ order, so the first part defined comes
 * first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Properties;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>Defining and editing parts: nsDefinePart, nsEditPart, nsEditMultipleParts, nsPartNameManager, nsSetThickness,
    /// nsDelSteelerProperties, nsDelUnrollData.</summary>
    [Collection("database")]
    public class PartJobsTests : IDisposable
    {
        /// <summary>
        /// Runs after each test: it switches off the delete listener and closes the forms the
        /// commands opened.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        /// <summary>In block B1, with the library rows the define and edit dialogs offer and the project's frames.</summary>
        static void StartWithLibrary()
        {
            Licensed.StartInBlock();
            // The frames sit at 0, 600 and 1200. A bulkhead at x = 700 is therefore frame 1 plus
            // 100, giving the id suffix FR1+100.
            Settings.Default.framePositions = "#0_0#1_600#2_1200";
            Settings.Default.measurementSystem = "Metric";
            // Clears the cached numbering start so that part numbers begin from 1 in each test.
            Settings.Default.NumberSystemStartFromCache = "";
            using (var db = new steelerEntities())
            {
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                foreach (var t in new[] { "10", "12" }) db.Thickness.Add(new Thickness { Thickness1 = t, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                // These are the part types the define and edit dialogs offer; the tests use Floor
                // and Bulkhead.
                foreach (var t in new[] { "Floor", "Bulkhead" }) db.Types.Add(new Types { Type = t });
                // The second block B2 in the active project is the target for nsEditMultipleParts.
                db.nsBlock.Add(new nsBlock { Name = "B2", ProjectID = Settings.Default.activeProjectId });
                db.SaveChanges();
            }
        }

        /// <summary>A closed polyline in the plane z = 0 through the corners (x, y pairs); its id.</summary>
        static Guid AddOutline(params double[] xy)
        {
            // Reads the values two at a time as x, y pairs; an odd trailing value would be
            // ignored.
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => new Point3d(xy[2 * i], xy[2 * i + 1], 0)).ToList();
            // Repeats the first point so the polyline is closed, which nsDefinePart requires.
            points.Add(points[0]);
            return RhinoDoc.ActiveDoc.Objects.AddCurve(new Polyline(points).ToNurbsCurve());
        }

        /// <summary>
        /// Takes the last open form of the type, which is the one the latest command opened; it
        /// throws if none is open.
        /// </summary>
        static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().Last();

        /// <summary>Fills the open FormDefinePart as the user does and clicks Create.</summary>
        static void CreateInForm(string type, string thickness, bool symmetric = false)
        {
            var form = Open<FormDefinePart>();
            form.cbType.Text = type;
            form.cbThickness.Text = thickness;
            form.cbMaterial.Text = "AH36";
            // Position 5 is typed for floors, which is why floor ids end in BL5.
            if (type == "Floor") form.tbPosition.Text = "5";
            // cbSymmetric is set through Licensed.Field rather than as a form member, and it is
            // always set, so false clears any earlier tick.
            Licensed.Field<CheckBox>(form, "cbSymmetric").Checked = symmetric;
            form.btnCreate.PerformClick();
        }

        /// <summary>A planar surface bounded by the closed polyline through the points; its id.</summary>
        static Guid AddSurface(params Point3d[] corners)
        {
            var outline = new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve();
            // Takes the first planar Brep built from the closed outline, which for one simple
            // polygon is its face.
            return RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreatePlanarBreps(outline, 0.01)[0]);
        }

        static PartList[] Parts()
        {
            using (var db = new steelerEntities()) return db.PartList.OrderBy(p => p.POZ).ToArray();
        }

        /// <summary>
        /// Runs the query on a fresh context so it sees only committed rows; the callers pass just
        /// the PartID column.
        /// </summary>
        static string[] PartIdsIn(Func<steelerEntities, IQueryable<string>> table)
        {
            using (var db = new steelerEntities()) return table(db).ToArray();
        }

        /// <summary>A 1000 × 500 plate with a 100 × 100 hole, defined from its curves in 10 mm AH36: its part id.</summary>
        static string DefinePlateWithHole(double y = 0, bool symmetric = false)
        {
            // The y offset moves both the 1000 × 500 outline and its 100 × 100 hole, so several
            // plates can be defined without overlapping.
            var outline = AddOutline(0, y, 1000, y, 1000, y + 500, 0, y + 500);
            var hole = AddOutline(100, y + 100, 200, y + 100, 200, y + 200, 100, y + 200);
            // The outline is selected first and then the hole, and Enter ends the selection before
            // the dialog opens.
            RhinoApp.RunScript($"nsDefinePart {outline} {hole} Enter", false);
            CreateInForm("Floor", "10", symmetric);
            // The last row in POZ order is the part just defined.
            return Parts().Last().PartID;
        }

        /// <summary>
        /// Single asserts that exactly one object carries the part id.
        /// </summary>
        static RhinoObject PartObject(string partId) => RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Single();

        [Fact]
        public void DefinePartMakesAPlateFromItsOutlineAndCutoutCurves()
        {
            StartWithLibrary();

            var partId = DefinePlateWithHole();

            var part = Parts().Single();
            Assert.Equal("B1-1-BL5", partId);
            // Throw is Down and MaterialID is 1, the only material seeded.
            Assert.Equal(("Floor", 10.0, "Down", 1), (part.Type, part.Thickness, part.Throw, part.MaterialID));
            // The plate is 0.5 m² minus the 0.01 m² hole, 0.01 m thick, at 7.85 t/m³ × 1000,
            // giving 38.465 kg.
            Assert.Equal(7.85 * (0.5 - 0.01) * 0.01 * 1000, part.Weight.Value, 6);
            Assert.Equal(new[] { partId }, PartIdsIn(db => db.CurveTable.Select(r => r.PartID)));
            Assert.Equal(new[] { partId }, PartIdsIn(db => db.CutoutTable.Select(r => r.PartID)));
            // Single shows the outline and hole curves were consumed and only the solid remains.
            var solid = RhinoDoc.ActiveDoc.Objects.Single();
            Assert.Equal((partId, "10", "AH36"), (solid.Attributes.GetUserString("PartID"), solid.Attributes.GetUserString("Thickness"), solid.Attributes.GetUserString("Material")));
            // The solid is 1000 × 500 × 10 = 5e6 mm³ less the 100 × 100 × 10 hole, so 4.9e6 mm³.
            Assert.Equal(5e6 - 1e5, VolumeMassProperties.Compute((Brep)solid.Geometry).Volume, 3);
        }

        [Fact]
        public void DefinePartTakesSeveralSurfacesOneAfterAnother()
        {
            StartWithLibrary();
            var floor = Licensed.AddPlate(1000, 500);
            var bulkhead = AddSurface(new Point3d(700, 0, 100), new Point3d(700, 500, 100), new Point3d(700, 500, 600), new Point3d(700, 0, 600));

            RhinoApp.RunScript($"nsDefinePart {floor},{bulkhead}", false);
            // The dialog opens once for each selected surface in turn, so the two forms are filled
            // in sequence.
            CreateInForm("Floor", "10");
            CreateInForm("Bulkhead", "12");

            // The floor at z = 0 gets BL5 from its typed position, and the bulkhead at x = 700
            // gets FR1+100.
            Assert.Equal(new[] { ("B1-1-BL5", "Floor", 10.0), ("B1-2-FR1+100", "Bulkhead", 12.0) }, Parts().Select(p => (p.PartID, p.Type, p.Thickness)));
            Assert.Equal(new[] { "B1-1-BL5", "B1-2-FR1+100" }, RhinoDoc.ActiveDoc.Objects.Select(o => o.Attributes.GetUserString("PartID")));
            Assert.Equal(2, PartIdsIn(db => db.CurveTable.Select(r => r.PartID)).Length);
        }

        [Fact]
        public void DefinePartMakesABentPlateFromAnOpenPolysurface()
        {
            StartWithLibrary();
            var floor = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 500, 0), new Point3d(0, 500, 0), new Point3d(0, 0, 0) }).ToNurbsCurve(), 0.01)[0];
            var wall = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(0, 500, 0), new Point3d(1000, 500, 0), new Point3d(1000, 500, 300), new Point3d(0, 500, 300), new Point3d(0, 500, 0) }).ToNurbsCurve(), 0.01)[0];
            // Joins a flat 1000 × 500 face and a vertical 1000 × 300 face along y = 500 into one
            // open polysurface.
            var bent = RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.JoinBreps(new[] { floor, wall }, 0.01)[0]);

            RhinoApp.RunScript($"nsDefinePart {bent}", false);
            CreateInForm("Floor", "10");

            var part = Parts().Single();
            // An open polysurface is stored as the PolySurface part type, with its shape in
            // SurfaceTable instead of CurveTable.
            Assert.Equal("PolySurface", part.PartType);
            // The weight uses the 0.8 m² of both faces: 0.8 × 0.01 × 7.85 × 1000.
            Assert.Equal(7.85 * 0.8 * 0.01 * 1000, part.Weight.Value, 6);
            Assert.Equal(new[] { part.PartID }, PartIdsIn(db => db.SurfaceTable.Select(r => r.PartID)));
            var solid = PartObject(part.PartID);
            // The 10 mm slabs overlap on a 10 × 10 strip 1000 long at the bend: 5e6 + 3e6 − 1e5 =
            // 7.9e6 mm³.
            Assert.Equal(1000 * (5000 + 3000 - 100), VolumeMassProperties.Compute((Brep)solid.Geometry).Volume, 3);
            // The lowest point stays at z = 0, so the thickness is not added below the flat face.
            Assert.Equal(0, solid.Geometry.GetBoundingBox(true).Min.Z, 9);
        }

        [Fact]
        public void DefinePartMirrorsASymmetricPartAndLinksTheTwo()
        {
            StartWithLibrary();

            var partId = DefinePlateWithHole(y: 1000, symmetric: true);
            // The symmetric box opens FormDefineSymmetry after Create, and its Create makes the
            // mirrored part.
            Licensed.Click(Open<FormDefineSymmetry>(), "btnCreate");

            var parts = Parts();
            Assert.Equal(2, parts.Length);
            // Each part's isSymOf holds the other's row id, linking the pair both ways.
            Assert.Equal((parts[1].ID, parts[0].ID), (parts[0].isSymOf.Value, parts[1].isSymOf.Value));
            var mirrored = PartObject(parts[1].PartID);
            Assert.Equal(partId, mirrored.Attributes.GetUserString("isSymTo"));
            // The plate at y 1000..1500 is mirrored about y = 0 to -1500..-1000.
            Assert.Equal(-1500, mirrored.Geometry.GetBoundingBox(true).Min.Y, 6);
            Assert.Equal(parts[0].Weight, parts[1].Weight);
        }

        [Fact]
        public void DefinePartRefusesACurveOffAPlane()
        {
            StartWithLibrary();
            // The corner (1000, 500, 300) lifts the closed polyline off any plane.
            var bent = RhinoDoc.ActiveDoc.Objects.AddCurve(new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 500, 300), new Point3d(0, 500, 0), new Point3d(0, 0, 0) }).ToNurbsCurve());

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // RunScript returns false for the failed command, and no define form stays open.
                Assert.False(RhinoApp.RunScript($"nsDefinePart {bent}", false));
                Assert.Equal(new[] { "Selected curve must be planar and closed !" }, dialogs.Shown);
            }
            Assert.Empty(Application.OpenForms.OfType<FormDefinePart>());
            Assert.Empty(Parts());
        }

        [Fact]
        public void EditPartRebuildsThePlateAndSavesItsNewThicknessAndWeight()
        {
            StartWithLibrary();
            var partId = DefinePlateWithHole();

            RhinoApp.RunScript($"nsEditPart {PartObject(partId).Id}", false);
            var form = Open<EditPartForm>();
            // The edit form opens filled with the part's current thickness, type and material.
            Assert.Equal(("10", "Floor", "AH36"), (form.cbThickness.Text, form.cbType.Text, form.cbMaterial.Text));
            form.cbThickness.Text = "12";
            form.cbType.Text = "Bulkhead";
            Licensed.Click(form, "btnUpdate");

            var part = Parts().Single();
            Assert.Equal(("Bulkhead", 12.0), (part.Type, part.Thickness));
            // The weight is recomputed at 12 mm: 0.49 × 0.012 × 7.85 × 1000 ≈ 46.16 kg.
            Assert.Equal(7.85 * (0.5 - 0.01) * 0.012 * 1000, part.Weight.Value, 6);
            var solid = RhinoDoc.ActiveDoc.Objects.Single();
            Assert.Equal((part.PartID, "12"), (solid.Attributes.GetUserString("PartID"), solid.Attributes.GetUserString("Thickness")));
            // The rebuilt solid is 6e6 − 1.2e5 = 5.88e6 mm³, with the hole kept.
            Assert.Equal(6e6 - 1.2e5, VolumeMassProperties.Compute((Brep)solid.Geometry).Volume, 3);
            // The cutout row follows the part's id after the edit, whatever the new id is.
            Assert.Equal(new[] { part.PartID }, PartIdsIn(db => db.CutoutTable.Select(r => r.PartID)));
        }

        [Fact]
        public void EditPartOfAPartWithoutItsRowSaysSoAndTakesBackTheCurvesItBrought()
        {
            StartWithLibrary();
            var partId = DefinePlateWithHole();
            // Removes the PartList row while the solid and its other rows stay.
            using (var db = new steelerEntities()) { db.PartList.Remove(db.PartList.Single()); db.SaveChanges(); }
            var before = RhinoDoc.ActiveDoc.Objects.Select(o => o.Id).ToArray();

            Assert.Equal(new[] { "This part belongs to another project or deleted from database!" }, RunOn("nsEditPart", PartObject(partId).Id));

            // The document holds the same objects as before, so any curves the command brought in
            // were removed again.
            Assert.Equal(before, RhinoDoc.ActiveDoc.Objects.Select(o => o.Id).ToArray());
            Assert.Empty(Application.OpenForms.OfType<EditPartForm>());
        }

        [Fact]
        public void EditPartOfAnUndefinedObjectSaysSoAndStillAsksBeforeADefinedPartIsDeleted()
        {
            StartWithLibrary();
            var partId = DefinePlateWithHole();

            // An undefined plate is refused with a message box.
            Assert.Equal(new[] { "Selected object is not defined!" }, RunOn("nsEditPart", Licensed.AddPlate(100, 50)));

            // Deleting a defined part by hand still brings up a question, answered by clicking
            // btnYes.
            using (var dialogs = new DialogAnswers(DialogResult.OK, form => Licensed.Click(form, "btnYes")))
            {
                RhinoDoc.ActiveDoc.Objects.Delete(PartObject(partId).Id, true);
                Assert.NotEmpty(dialogs.Shown);
            }
        }

        /// <summary>
        /// Maps part ids to their solids' object ids, in the order given.
        /// </summary>
        static Guid[] PartObjectIds(params string[] partIds) => partIds.Select(p => PartObject(p).Id).ToArray();

        /// <summary>Runs the command on the objects and answers each message box with OK; the messages shown.</summary>
        static string[] RunOn(string command, params Guid[] ids)
        {
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // The ids are joined with commas to form one selection.
                RhinoApp.RunScript(command + " " + string.Join(",", ids), false);
                return dialogs.Shown.ToArray();
            }
        }

        /// <summary>
        /// Clicks a button with every message box answered OK and returns the texts shown.
        /// </summary>
        static string[] ClickAndAnswer(Form form, string button)
        {
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(form, button);
                return dialogs.Shown.ToArray();
            }
        }

        /// <summary>Two plates defined, and nsEditMultipleParts opened on both: its form.</summary>
        static View.Forms.FormEditMultipleParts EditTwoPlates(out Guid[] ids)
        {
            StartWithLibrary();
            // Defines two plates, B1-1-BL5 at y 0 and B1-2-BL5 at y 1000.
            ids = PartObjectIds(DefinePlateWithHole(), DefinePlateWithHole(y: 1000));
            // The messages RunOn returns are ignored; only the form it opens is wanted.
            RunOn("nsEditMultipleParts", ids);
            return Open<View.Forms.FormEditMultipleParts>();
        }

        [Fact]
        public void EditMultiplePartsMovesThePartsToAnotherBlockInAnotherThickness()
        {
            var form = EditTwoPlates(out var ids);
            // Both plates share the material, so the form shows it rather than "varies".
            Assert.Equal("AH36", Licensed.Field<ComboBox>(form, "cbMaterial").Text);
            Licensed.Field<ComboBox>(form, "cbThickness").SelectedItem = "12";
            Licensed.Field<ComboBox>(form, "cbBlock").SelectedItem = "B2";
            Licensed.Click(form, "btnUpdate");

            // Moving the parts to B2 renames them B2-1-BL5 and B2-2-BL5 and saves the new block
            // and the 12 mm thickness.
            Assert.Equal(new[] { ("B2-1-BL5", "B2", 12.0), ("B2-2-BL5", "B2", 12.0) }, Parts().Select(p => (p.PartID, p.BlockNo, p.Thickness)));
            // The cutout rows are renamed with their parts.
            Assert.Equal(new[] { "B2-1-BL5", "B2-2-BL5" }, PartIdsIn(db => db.CutoutTable.Select(r => r.PartID)));
            Assert.Equal(new[] { ("B2-1-BL5", "B2", "12"), ("B2-2-BL5", "B2", "12") }, ids.Select(id => RhinoDoc.ActiveDoc.Objects.Find(id).Attributes)
                .Select(a => (a.GetUserString("PartID"), a.GetUserString("NSBlock"), a.GetUserString("Thickness"))));
        }

        [Fact]
        public void EditMultiplePartsAsksForAValueWhenEveryFieldVaries()
        {
            var form = EditTwoPlates(out _);
            // With every field set to "varies", there is nothing to change.
            foreach (var field in new[] { "cbMaterial", "cbThickness", "cbBlock" }) Licensed.Field<ComboBox>(form, field).SelectedItem = "varies";

            Assert.Equal(new[] { "Please choose a material, thickness or block to change!" }, ClickAndAnswer(form, "btnUpdate"));
            // The parts keep their B1 ids, so nothing was saved.
            Assert.Equal(new[] { "B1-1-BL5", "B1-2-BL5" }, Parts().Select(p => p.PartID));
        }

        [Fact]
        public void PartNameManagerNumbersEachTypeFromItsHundredAndNamesTheMarkersOfTheParts()
        {
            StartWithLibrary();
            var floors = new[] { DefinePlateWithHole(), DefinePlateWithHole(y: 1000) };
            // A bulkhead at x = 700, defined third, gets the id B1-3-FR1+100.
            var bulkhead = AddSurface(new Point3d(700, 0, 100), new Point3d(700, 500, 100), new Point3d(700, 500, 600), new Point3d(700, 0, 600));
            RhinoApp.RunScript($"nsDefinePart {bulkhead}", false);
            CreateInForm("Bulkhead", "12");
            using (var db = new steelerEntities())
            {
                // A marker on the bulkhead names the second floor; its custom name must follow the
                // rename.
                db.Marker.Add(new Marker { containerPartID = "B1-3-FR1+100", markingPartID = floors[1], ProjectID = Settings.Default.activeProjectId });
                db.SaveChanges();
            }

            RunOn("nsPartNameManager", PartObjectIds(floors.Concat(new[] { "B1-3-FR1+100" }).ToArray()));
            var form = Open<View.Forms.FormPartNameManager>();
            var floorStart = (TextBox)form.Controls.Find("tbFloor", true).Single();
            var start = floorStart.Text;
            // A start value that is not a number is refused, and the original value is then
            // restored.
            floorStart.Text = "x";
            Assert.Equal(new[] { "Please control start value of 'Floor'!" }, ClickAndAnswer(form, "btnLabelObjects"));
            floorStart.Text = start;
            Assert.Equal(new[] { "Selected parts are labeled!" }, ClickAndAnswer(form, "btnLabelObjects"));

            // Each type is numbered from its own start value, which the expected names show as 100
            // for Bulkhead and 200 for Floor; the floors become 200 and 201.
            var names = new[] { ("B1-1-BL5", "B1-200-BL5"), ("B1-2-BL5", "B1-201-BL5"), ("B1-3-FR1+100", "B1-100-FR1+100") };
            // The rows keep their PartID and gain a CustomName of type NewNumber.
            Assert.Equal(names.Select(n => (n.Item1, n.Item2, "NewNumber")), Parts().Select(p => (p.PartID, p.CustomName, p.CustomNameType)));
            // The custom name is written both to the object's name and to NSCustomPartName.
            Assert.Equal(names.Select(n => (n.Item2, n.Item2)), names.Select(n => PartObject(n.Item1)).Select(o => (o.Attributes.Name, o.Attributes.GetUserString("NSCustomPartName"))));
            // The marker naming the second floor now holds its new name, B1-201-BL5.
            using (var db = new steelerEntities()) Assert.Equal("B1-201-BL5", db.Marker.Single().markingPartCustomName);
        }

        [Fact]
        public void PartNameManagerGivesACommonNameOnlyWhenOneIsTyped()
        {
            StartWithLibrary();
            var parts = new[] { DefinePlateWithHole(), DefinePlateWithHole(y: 1000) };
            RunOn("nsPartNameManager", PartObjectIds(parts));
            var form = Open<View.Forms.FormPartNameManager>();
            // Tab 1 holds the common custom name field and its button.
            Licensed.Field<TabControl>(form, "tabControl1").SelectedIndex = 1;

            // An empty custom name is refused.
            Assert.Equal(new[] { "Please enter a custom name for part(s)" }, ClickAndAnswer(form, "btnLabelObjectsWithCustomName"));
            Licensed.Field<TextBox>(form, "tbCustomName").Text = "WEB";
            Assert.Equal(new[] { "Selected parts are labeled!" }, ClickAndAnswer(form, "btnLabelObjectsWithCustomName"));

            Assert.All(Parts(), p => Assert.Equal(("WEB", "Common"), (p.CustomName, p.CustomNameType)));
            Assert.All(parts, p => Assert.Equal("WEB", PartObject(p).Attributes.Name));
        }

        [Fact]
        public void SetThicknessWritesTheMeasuredThicknessOfEachSolid()
        {
            Licensed.StartInBlock();
            // A triangle from (0, 0) to (800, 0) to (800, 400) serves as the face for two offset
            // solids.
            var plate = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(800, 0, 0), new Point3d(800, 400, 0), new Point3d(0, 0, 0) }).ToNurbsCurve(), 0.01)[0];
            // The two solids are 12 and 15 mm thick and are not defined as parts.
            var solids = new[] { 12.0, 15.0 }.Select(t => RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreateFromOffsetFace(plate.Faces[0], t, 0.01, false, true))).ToArray();

            RunOn("nsSetThickness", solids);

            // The measured thickness is written both to the object's attributes and to its
            // geometry.
            Assert.Equal(new[] { ("12", "12"), ("15", "15") }, solids.Select(id => RhinoDoc.ActiveDoc.Objects.Find(id))
                .Select(o => (o.Attributes.GetUserString("Thickness"), o.Geometry.GetUserString("Thickness"))));
        }

        [Fact]
        public void DelSteelerPropertiesHidesEveryPropertyOfTheObjectsBehindAnUnderscore()
        {
            StartWithLibrary();
            var partId = DefinePlateWithHole();
            var id = PartObject(partId).Id;

            RunOn("nsDelSteelerProperties", id);

            var attributes = RhinoDoc.ActiveDoc.Objects.Find(id).Attributes;
            // Every key is renamed with a leading underscore, and its value kept: PartID becomes
            // _PartID.
            Assert.Equal((null, partId, "10"), (attributes.GetUserString("PartID"), attributes.GetUserString("_PartID"), attributes.GetUserString("_Thickness")));
            Assert.DoesNotContain(attributes.GetUserStrings().AllKeys, k => !k.StartsWith("_"));
            // The PartList row stays; only the object's strings change.
            Assert.Single(Parts());
            // the geometry's strings emptied are gone too: nsEditPart no longer takes it for a part
            Assert.Equal(new[] { "Selected object is not defined!" }, RunOn("nsEditPart", id));
        }

        [Fact]
        public void DelUnrollDataRemovesTheUnrollRowsOfSurfacePartsOnly()
        {
            StartWithLibrary();
            // A defined flat plate, B1-1-BL5, whose curve rows must stay.
            var plate = PartObject(DefinePlateWithHole()).Id;
            var attributes = new ObjectAttributes();
            // These attributes make a surface that is marked as a PolySurface part B1-2-BL0.
            attributes.SetUserString("PartID", "B1-2-BL0");
            attributes.SetUserString("PartType", "PolySurface");
            var bent = Licensed.AddPlate(1000, 500, attributes);
            using (var db = new steelerEntities())
            {
                // Hand-made curve and cutout rows for the polysurface part, which the command
                // should remove.
                db.CurveTable.Add(new CurveTable { PartID = "B1-2-BL0", ProjectID = Settings.Default.activeProjectId });
                db.CutoutTable.Add(new CutoutTable { PartID = "B1-2-BL0", ProjectID = Settings.Default.activeProjectId });
                db.SaveChanges();
            }

            RunOn("nsDelUnrollData", plate, bent);

            // Only the flat plate's rows remain.
            Assert.Equal(new[] { "B1-1-BL5" }, PartIdsIn(db => db.CurveTable.Select(r => r.PartID)));
            Assert.Equal(new[] { "B1-1-BL5" }, PartIdsIn(db => db.CutoutTable.Select(r => r.PartID)));
        }

        /// <summary>A flat bar on the plate along y, as stiffener placing leaves it: its row and its solid; the solid's id.</summary>
        static Guid AddFlatBar(string partId, string profile, double y)
        {
            int id;
            using (var db = new steelerEntities())
            {
                // The name is stored as given, and the tests pick names whose numbers set the
                // bar's shape.
                db.ProfileTypes.Add(new ProfileTypes { Name = profile, Type = "FB", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                var part = db.PartList.Single(p => p.PartID == partId);
                var row = new SeparateStiffenerTable
                {
                    PartID = partId, PartListID = part.ID, ProjectID = part.ProjectID, ProfileType = profile, Throw = "Up", InOut = "In", onSweepLine = true,
                    refCurve = csMethods.serializeCurve(new LineCurve(new Point3d(100, y, 0), new Point3d(900, y, 0))), RefCrvAxis = "X",
                    StartPosV2 = -999999, EndPosV2 = 999999, StartCutType = "None", EndCutType = "None", facePlateMoveAmount = 0, Orientation = "Perpendicular", MaterialID = part.MaterialID
                };
                db.SeparateStiffenerTable.Add(row);
                db.SaveChanges();
                id = row.ID;
            }
            var attributes = new ObjectAttributes();
            // StiffenerID links the solid to the row; PartType and NSProfile tag it as a stiffener
            // of this profile.
            foreach (var (key, value) in new[] { ("StiffenerID", id.ToString()), ("PartType", "Stiffener"), ("NSProfile", profile), ("NSGetStiffener2D", "False") }) attributes.SetUserString(key, value);
            // The web is an 800 mm long, 100 mm high face standing on the plate at the given y.
            var web = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(100, y, 0), new Point3d(900, y, 0), new Point3d(900, y, 100), new Point3d(100, y, 100), new Point3d(100, y, 0) }).ToNurbsCurve(), 0.01)[0];
            // The web is offset 10 mm into a solid bar.
            return RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreateFromOffsetFace(web.Faces[0], 10, 0.01, false, true), attributes);
        }

        static string[] Profiles()
        {
            // Rows in id order, so indexes match the order in which the bars were added.
            using (var db = new steelerEntities()) return db.SeparateStiffenerTable.OrderBy(r => r.ID).Select(r => r.ProfileType).ToArray();
        }

        [Fact]
        public void EditPartOpensTheStiffenerEditorWithItsRowAndSavesTheNewProfile()
        {
            StartWithLibrary();
            var stiffener = AddFlatBar(DefinePlateWithHole(), "FB-10x100", 250);
            // A second bar, already FB-12x120, on the same plate.
            AddFlatBar("B1-1-BL5", "FB-12x120", 400);

            RunOn("nsEditPart", stiffener);
            var form = Open<FormEditStiffener>();
            // The stiffener editor shows the edited bar's profile, the material and the id of the
            // part it sits on.
            Assert.Equal(("FB-10x100", "AH36", "B1-1-BL5"), (Licensed.Field<ComboBox>(form, "cbProfile").Text, Licensed.Field<ComboBox>(form, "cbMaterial").Text, Licensed.Field<Label>(form, "lblPartIdValue").Text));
            Licensed.Field<ComboBox>(form, "cbProfile").Text = "FB-12x120";
            ClickAndAnswer(form, "btnUpdate");

            // Both rows end up FB-12x120: the edited one and the second, which already was.
            Assert.Equal(new[] { "FB-12x120", "FB-12x120" }, Profiles());
            // StiffenerID 1 is the first row in a fresh database, which is the bar that was
            // edited.
            var rebuilt = RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", "1", true).Single();
            // The rebuilt bar stands 120 mm high, matching the new profile.
            Assert.Equal(("FB-12x120", 120.0), (rebuilt.Attributes.GetUserString("NSProfile"), Math.Round(rebuilt.Geometry.GetBoundingBox(true).Max.Z - rebuilt.Geometry.GetBoundingBox(true).Min.Z, 3)));
        }

        [Fact]
        public void EditPartOpensTheFacePlateEditorForAFlatBarWiderThanHighAndRebuildsItInTheNewProfile()
        {
            StartWithLibrary();
            // In FB-100x10 the first number is larger than the second, so the bar is wider than
            // high, and nsEditPart opens the face plate editor.
            var faceplate = AddFlatBar(DefinePlateWithHole(), "FB-100x10", 250);
            using (var db = new steelerEntities()) { db.ProfileTypes.Add(new ProfileTypes { Name = "FB-120x12", Type = "FB", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company }); db.SaveChanges(); }

            RunOn("nsEditPart", faceplate);

            var form = Open<View.Forms.FormEditFacePlate>();
            Assert.Equal("FB-100x10", Licensed.Field<ComboBox>(form, "cbProfile").Text);
            Assert.Empty(Application.OpenForms.OfType<FormEditStiffener>());
            // an end not past the start is refused and the editor stays open
            var end = Licensed.Field<TextBox>(form, "tbEnd");
            var endText = end.Text;
            // Setting the end equal to the start must be refused while the editor stays open.
            end.Text = Licensed.Field<TextBox>(form, "tbStart").Text;
            Assert.Equal(new[] { "Please check start & end positions!" }, ClickAndAnswer(form, "updateButton"));
            Assert.False(form.IsDisposed);
            end.Text = endText;
            Licensed.Field<ComboBox>(form, "cbProfile").Text = "FB-120x12";
            ClickAndAnswer(form, "updateButton");
            Assert.Equal(new[] { "FB-120x12" }, Profiles());
            var box = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Stiffener", true).Single().Geometry.GetBoundingBox(true);
            // The rebuilt face plate is 120 mm across in y and 12 mm thick in z.
            Assert.Equal((120.0, 12.0), (Math.Round(box.Max.Y - box.Min.Y, 3), Math.Round(box.Max.Z - box.Min.Z, 3)));
        }

        [Fact]
        public void EditMultiplePartsSavesANewProfileForEveryStiffener()
        {
            StartWithLibrary();
            var partId = DefinePlateWithHole();
            var ids = new[] { AddFlatBar(partId, "FB-10x100", 250), AddFlatBar(partId, "FB-10x100", 400) };
            // A third bar, already in FB-12x120, is not selected.
            AddFlatBar(partId, "FB-12x120", 450);

            RunOn("nsEditMultipleParts", ids);
            var form = Open<View.Forms.FormEditMultipleStiffeners>();
            // The two selected bars share FB-10x100, so the form shows it.
            Assert.Equal("FB-10x100", Licensed.Field<ComboBox>(form, "cbProfile").Text);
            Licensed.Field<ComboBox>(form, "cbProfile").SelectedItem = "FB-12x120";
            ClickAndAnswer(form, "btnUpdate");

            // All three rows end up FB-12x120.
            Assert.Equal(new[] { "FB-12x120", "FB-12x120", "FB-12x120" }, Profiles());
        }

        [Fact]
        public void EditPartOpensTheBracketEditorWithTheMeasuresOfTheBracket()
        {
            StartWithLibrary();
            var bracket = PartObject(DefinePlateWithHole());
            // These bracket user strings make an ordinary defined plate read as a Normal bracket
            // with A 300 and B 250.
            foreach (var (key, value) in new[] { ("NSBracketType", "Normal"), ("NSBracketA", "300"), ("NSBracketB", "250"), ("NSBracketE1", "20"), ("NSBracketE2", "20"), ("NSBracketR1", "0"),
                ("NSBracketR2", "0"), ("NSBracketR3", "0"), ("NSBracketPlaneOrigin", "0#0#0"), ("NSBracketPlaneXAxis", "1#0#0"), ("NSBracketPlaneYAxis", "0#1#0") })
                bracket.Attributes.SetUserString(key, value);

            RunOn("nsEditPart", bracket.Id);

            var form = Open<View.Forms.FormEditBracket>();
            // The editor shows A, B and the part's 10 mm thickness.
            Assert.Equal(("300", "250", "10"), (Licensed.Field<TextBox>(form, "tbA").Text, Licensed.Field<TextBox>(form, "tbB").Text, Licensed.Field<TextBox>(form, "tbThicknessParametric").Text));
            // The bracket's object is hidden while its editor is open.
            Assert.True(bracket.IsHidden);
        }

        [Fact]
        public void EditPartRebuildsAProfileInTheProfileChosenAndSavesItsRow()
        {
            StartWithLibrary();
            int id;
            using (var db = new steelerEntities())
            {
                // Two flat bar profiles, so the form's second entry is FB-120x12.
                foreach (var name in new[] { "FB-100x10", "FB-120x12" }) db.ProfileTypes.Add(new ProfileTypes { Name = name, Type = "Flat Bar", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                // A None end type, matching the row's StartCut and EndCut.
                db.StiffenerEndType.Add(new StiffenerEndType { Name = "None", Code = "N", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
                var row = new Profile
                {
                    ProfileID = db.ProfileTypes.First().ID, BlockID = Settings.Default.activeBlockID, MaterialID = db.nsMaterial.Single().ID, Number = 1, StartCut = "None", EndCut = "None",
                    CurveData = csMethods.fnSerialize(new LineCurve(new Point3d(0, 0, 0), new Point3d(1000, 0, 0))).ToArray(), PlaneData = csMethods.fnSerialize(new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis)).ToArray()
                };
                db.Profile.Add(row);
                db.SaveChanges();
                id = row.ID;
            }
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartType", "Profile");
            attributes.SetUserString("NSProfileID", id.ToString());

            // A 1000 × 100 surface tagged as a Profile with the row's id stands in for its object.
            RunOn("nsEditPart", Licensed.AddPlate(1000, 100, attributes));
            var form = Open<View.Forms.FormEditProfile>();
            Assert.Equal(("Flat Bar", "FB-100x10", "AH36"), (Licensed.Field<ComboBox>(form, "cbProfileTypes").Text, Licensed.Field<ComboBox>(form, "cbProfile").Text, Licensed.Field<ComboBox>(form, "cbMaterial").Text));
            // SelectedIndex 1 picks FB-120x12.
            Licensed.Field<ComboBox>(form, "cbProfile").SelectedIndex = 1;
            Licensed.Click(form, "btnUpdate");

            // The row now refers to FB-120x12.
            using (var db = new steelerEntities()) Assert.Equal("FB-120x12", db.Profile.Single().ProfileTypes.Name);
            var profile = RhinoDoc.ActiveDoc.Objects.Single();
            // The rebuilt object keeps the same NSProfileID and names the new profile.
            Assert.Equal(("FB-120x12", id.ToString()), (profile.Attributes.GetUserString("NSProfileName"), profile.Attributes.GetUserString("NSProfileID")));
            // The rebuilt bar is 1000 × 120 × 12 = 1.44e6 mm³.
            Assert.Equal(1000 * 120 * 12, VolumeMassProperties.Compute((Brep)profile.Geometry).Volume, 3);
        }
    }
}
