/*
 * Runs the plug-in's cutout, extension, lightening-hole, welding-slot and interlock commands
 * through RhinoApp.RunScript against the shared test database, then checks stored rows, part
 * weights, brep face counts and saved settings. DefinePlate builds each plate, Part finds it again
 * by its PartID user string, and Weight reads its PartList row. The default 2000 × 1000 × 10 mm
 * plate weighs 2e7 mm³ × 7.85e-6 = 157. Some prompts need ids of objects a command creates while
 * it runs; LaterAnswers answers those through Console.In, and Dispose swaps Console.In back.
 * DialogAnswers records the dialog texts so each test can compare them in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so tests that share the database
    /// don't overlap.
    /// </summary>
    [Collection("database")]
    public class CutoutJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test and disposes it afterwards. This turns the delete
        /// listener off, closes open forms and puts a fresh stdin reader on Console.In, so the next
        /// test's prompts can't read answers a LaterAnswers has left over.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
            Console.SetIn(new StreamReader(Console.OpenStandardInput()));
        }

        /// <summary>A 10 mm floor plate of AH36 (2000 × 1000 mm when no outline is given) defined as nsDefinePart leaves it, in block B1.</summary>
        static string DefinePlate(Point3d[] outline = null, params Point3d[][] holes)
        {
            // Adds the material only when the table is empty, so several plates in one test share
            // a single AH36 row.
            using (var db = new steelerEntities())
                if (!db.nsMaterial.Any())
                {
                    db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, Abbreviation = "AH", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                    db.SaveChanges();
                }
            var doc = RhinoDoc.ActiveDoc;
            // Without an outline the closed rectangle from (0,0) to (2000,1000) is used. Each hole
            // becomes a closed cutout curve next to it.
            Curve boundary = new Polyline(outline ?? new[] { new Point3d(0, 0, 0), new Point3d(2000, 0, 0), new Point3d(2000, 1000, 0), new Point3d(0, 1000, 0), new Point3d(0, 0, 0) }).ToNurbsCurve();
            var cutouts = holes.Select(h => (Curve)new Polyline(h).ToNurbsCurve()).ToList();
            var curves = new[] { boundary }.Concat(cutouts).ToArray();
            // The cutouts and the boundary are also added to the document, so the call gets object
            // references to them as well as the raw and serialized curves. 10 is the thickness and
            // AH36 the material seeded above.
            var id = FormDefinePart.createCurvePartNoForm("B1", csEnum.Throw.Down, "Floor", "0", curves,
                cutouts.Select(c => new ObjRef(doc.Objects.AddCurve(c))).ToArray(), new[] { new ObjRef(doc.Objects.AddCurve(boundary)) },
                boundary.serializeCurve(), curves.fnSerialize().ToArray(), 10, "AH36", false);
            // Returns the part's PartID user string rather than an object id, so later lookups
            // through Part still find the part after a command replaces its object.
            return doc.Objects.Find(id).Attributes.GetUserString("PartID");
        }

        /// <summary>
        /// Closed square with its lower-left corner at (x, y), counter-clockwise, with the first
        /// point repeated at the end. For example, Square(300, 300, 200) spans 300…500 on both
        /// axes.
        /// </summary>
        static Point3d[] Square(double x, double y, double side) =>
            new[] { new Point3d(x, y, 0), new Point3d(x + side, y, 0), new Point3d(x + side, y + side, 0), new Point3d(x, y + side, 0), new Point3d(x, y, 0) };

        /// <summary>
        /// FirstOrDefault gives null when no object carries the id, so a caller that reads .Id on
        /// the result throws.
        /// </summary>
        static RhinoObject Part(string partId) => RhinoDoc.ActiveDoc.Objects.FirstOrDefault(o => o.Attributes.GetUserString("PartID") == partId);

        static double Weight(string partId)
        {
            // Single throws unless exactly one PartList row has the id. A null weight reads as 0.
            using (var db = new steelerEntities()) return db.PartList.Single(p => p.PartID == partId).Weight ?? 0;
        }


        /// <summary>Answers the prompts that come after the command line's own words, each worked out when it is asked (an id of an object the command has just added).</summary>
        sealed class LaterAnswers : TextReader
        {
            /// <summary>
            /// The answers are functions that run only when ReadLine asks for them, so an answer
            /// can look up an object the running command has only just added.
            /// </summary>
            readonly Queue<Func<string>> answers;
            internal LaterAnswers(params Func<string>[] answers) { this.answers = new Queue<Func<string>>(answers); }
            /// <summary>
            /// Once the queue is empty ReadLine returns null, which is how a TextReader signals the
            /// end of input.
            /// </summary>
            public override string ReadLine() => answers.Count > 0 ? answers.Dequeue()() : null;
        }

        /// <summary>nsAddExtension on the plate's edge at y = 0, answered as a user picks it among the edges the command shows.</summary>
        static void AddExtension(string partId, int mm)
        {
            // The first answer picks the curve marked NSForExtensionSelection whose midpoint lies
            // at y = 0. On the default plate that is the edge (0,0)–(2000,0), with midpoint
            // (1000,0). The exact comparison with 0 holds because that edge lies on the x-axis.
            // The second answer is the amount.
            Console.SetIn(new LaterAnswers(
                () => RhinoDoc.ActiveDoc.Objects.First(o => o.Attributes.GetUserString("NSForExtensionSelection") == "Yes"
                    && ((Curve)o.Geometry).PointAtNormalizedLength(0.5).Y == 0).Id.ToString(),
                () => mm.ToString()));
            // The part's object id on the command line selects the part. The edge and the amount
            // are then read from Console.In.
            RhinoApp.RunScript("nsAddExtension " + Part(partId).Id, false);
        }

        [Fact]
        public void AddCutoutCutsChamfersIntoThePlateEdgeAndRebuildsThePart()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            Settings.Default.addCtType = "Round";

            // Both points lie on the plate's y = 0 edge. After the two Type options the cutout
            // type is Chamfer, which the last assertion reads back from the settings.
            RhinoApp.RunScript($"nsAddCutout {Part(partId).Id} Type Type EdgeLength 50 500,0,0 1500,0,0 Enter", false);

            // two notches of half a square with diagonals of 2 × 50 mm (2500 mm² each), 10 mm of steel at 7.85 t/m³
            Assert.Equal(157 - 2 * 2500 * 10 * 7.85e-6, Weight(partId), 6);
            // A plain plate box has 6 faces; the two notches add the other 6.
            Assert.Equal(12, Part(partId).Geometry is Brep b ? b.Faces.Count : 0);
            Assert.Equal("Chamfer", Settings.Default.addCtType);
        }

        [Fact]
        public void AddCutoutRefusesALimberRadiusOverItsHeightAndAnObjectThatIsNoPart()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            var plate = Licensed.AddPlate(100, 50);
            Settings.Default.addCtType = "Limber";
            Settings.Default.addCtRadius = 20;
            Settings.Default.addCtWidth = 200;
            Settings.Default.addCtHeight = 40;

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // A radius of 60 on the command line is above the set height of 40. That brings
                // the height message, which the list expects twice before the selection message.
                RhinoApp.RunScript($"nsAddCutout {Part(partId).Id} Radius 60 500,0,0 Enter", false);
                // This object carries no part data, so the command refuses it.
                RhinoApp.RunScript($"nsAddCutout {plate}", false);
                Assert.Equal(new[] { "CUTOUT RADIUS CAN NOT BE GREATER THAN HEIGHT!", "CUTOUT RADIUS CAN NOT BE GREATER THAN HEIGHT!", "Please select part or stiffener!" }, dialogs.Shown);
            }
            // The weight is still 157 and the radius still 20: refused input neither cuts the
            // plate nor saves the radius.
            Assert.Equal(157, Weight(partId), 6);
            Assert.Equal(20, Settings.Default.addCtRadius);
        }

        [Fact]
        public void CutoutsOfEachTypeFollowTheEdgeTheyArePutOn()
        {
            // The edge runs from the origin down along -Y, so (0, -500) is mid-way along its first
            // side. The outline encloses 2000 × 1000 = 2e6 mm².
            var edge = new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(0, -1000, 0), new Point3d(2000, -1000, 0), new Point3d(2000, 0, 0), new Point3d(0, 0, 0) }).ToNurbsCurve();
            // Area inside the new outline that getOriginsWithCutout returns, for one cutout of the
            // given type at (0, -500).
            double Area(string type, double radius, double width, double height, double chamfer) =>
                AreaMassProperties.Compute(csCutoutHandler.getOriginsWithCutout(edge, new Point3d(0, -500, 0), radius, width, height, chamfer, null, type).newOCrv).Area;

            // A Round cutout of radius 50 removes a half circle, π·50²/2 ≈ 3927 mm². A chamfer of
            // 50 removes 50² = 2500 mm².
            Assert.Equal(2e6 - Math.PI * 50 * 50 / 2, Area("Round", 50, 0, 0, 0), 3);
            Assert.Equal(2e6 - 50 * 50, Area("Chamfer", 0, 0, 0, 50), 3);
            // on a side running along -Y: a limber 200 wide and 40 deep with corners of radius 15, turned to lie along the side
            Assert.Equal(2e6 - (200 * 40 - 2 * (15 * 15 - Math.PI * 15 * 15 / 4)), Area("Limber", 15, 200, 40, 0), 3);
        }

        /// <summary>A flat bar placed through nsAddStiffener across the defined plate at x = 500 (StiffenerID 1): its object's id.</summary>
        static Guid StiffenerOnPlate() => SheetAndExportJobsTests.AddStiffener(Part(DefinePlate()).Id, 500);

        /// <summary>
        /// Single throws unless exactly one object carries StiffenerID 1, so a rebuild that left
        /// the old solid behind, or left none, fails here.
        /// </summary>
        static RhinoObject Stiffener() => RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", "1", true).Single();

        static string[] CustomCutouts()
        {
            // ToList loads the rows before Select, so the string formatting runs in memory rather
            // than in the query. Centre points are stored with '#' between the coordinates.
            using (var db = new steelerEntities())
                return db.StiffenerCustomCutout.OrderBy(r => r.ID).ToList().Select(r => $"{r.StiffenerID} {r.Type} {r.Radius} {r.Width}x{r.Height} {r.CenterLocation}").ToArray();
        }

        [Fact]
        public void AddCutoutStoresCustomCutoutsOnAStiffenerAndRebuildsIt()
        {
            Licensed.StartInBlock();
            var stiffener = StiffenerOnPlate();

            // the stand-in sweeps no circle or arc: the rebuild stops at the cutout solids, after the new stiffener object
            Record.Exception(() => RhinoApp.RunScript($"nsAddCutout {stiffener} 500,100,0 Type Width 80 Height 30 Radius 10 500,400,0 Enter", false));

            // Both rows carry Limber, radius 10 and 80 × 30. That includes the row for the point
            // picked before the options were changed on the line.
            Assert.Equal(new[] { "1 Limber 10 80x30 500#100#0", "1 Limber 10 80x30 500#400#0" }, CustomCutouts());
            // A new object id shows the stiffener was rebuilt.
            Assert.NotEqual(stiffener, Stiffener().Id);
        }

        [Fact]
        public void DeleteCutoutRemovesTheCustomCutoutsNearestThePickedPointsOfAStiffener()
        {
            Licensed.StartInBlock();
            var stiffener = StiffenerOnPlate();
            using (var db = new steelerEntities())
            {
                // Three stored round cutouts on stiffener 1, at y 100, 250 and 400.
                foreach (var y in new[] { 100, 250, 400 }) db.StiffenerCustomCutout.Add(new StiffenerCustomCutout { StiffenerID = 1, Type = "Round", Radius = 20, CenterLocation = $"500#{y}#0" });
                db.SaveChanges();
            }

            // Point 500,90 is nearest the cutout at y 100 and 500,380 nearest the one at y 400, so
            // only the one at 250 is left.
            Record.Exception(() => RhinoApp.RunScript($"nsDeleteCutout {stiffener} 500,90,0 500,380,0 Enter", false));

            Assert.Equal(new[] { "1 Round 20 0x0 500#250#0" }, CustomCutouts());
            Assert.NotEqual(stiffener, Stiffener().Id);
        }

        [Fact]
        public void CustomCutoutJobsRefuseAStiffenerWithoutCutoutsOrOfAnotherProject()
        {
            Licensed.StartInBlock();
            var stiffener = StiffenerOnPlate();

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // The stiffener has no stored cutouts yet, so the delete command refuses it.
                RhinoApp.RunScript($"nsDeleteCutout {stiffener}", false);
                // Switching the active project makes the same stiffener belong to another project
                // when the add command runs.
                Settings.Default.activeProjectId = 2;
                RhinoApp.RunScript($"nsAddCutout {stiffener}", false);
                Assert.Equal(new[] { "Selected stiffener has no custom cutouts!", "Selected stiffener belongs to another project!" }, dialogs.Shown);
            }
            Assert.Empty(CustomCutouts());
            // The id is unchanged, so neither command rebuilt the stiffener.
            Assert.Equal(stiffener, Stiffener().Id);
        }

        [Fact]
        public void AddMultipleCutoutsCutsEveryCrossingOfTheLinesWithThePlates()
        {
            Licensed.StartInBlock();
            var lower = DefinePlate();
            // The upper plate is 1000 × 1000 and spans y 2000…3000, so it weighs 1e7 × 7.85e-6 =
            // 78.5.
            var upper = DefinePlate(Square(0, 2000, 1000));
            // The line at x = 500 runs from y −100 to 3100. It crosses the lower plate's edges at
            // y 0 and 1000 and the upper plate's at y 2000 and 3000: two crossings per plate.
            var line = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(500, -100, 0), new Point3d(500, 3100, 0)));
            Settings.Default.addCtType = "Limber";

            // Both part ids go in one comma-separated answer. EdgeLength 40 is set before the line
            // is picked.
            RhinoApp.RunScript($"nsAddMultipleCutouts {Part(lower).Id},{Part(upper).Id} Type EdgeLength 40 {line} Enter", false);

            // Each of the two crossings removes 1600 mm² from a 10 mm plate.
            Assert.Equal(157 - 2 * 1600 * 10 * 7.85e-6, Weight(lower), 6);
            Assert.Equal(78.5 - 2 * 1600 * 10 * 7.85e-6, Weight(upper), 6);
        }

        [Fact]
        public void DeleteCutoutRunsThePlateEdgesOnOverTheCutoutAgain()
        {
            Licensed.StartInBlock();
            // The outline cuts off the corner at (2000, 0) with a 50 × 50 diagonal, which removes
            // 1250 mm².
            var partId = DefinePlate(new[] { new Point3d(0, 0, 0), new Point3d(1950, 0, 0), new Point3d(2000, 50, 0), new Point3d(2000, 1000, 0), new Point3d(0, 1000, 0), new Point3d(0, 0, 0) });
            Assert.True(Weight(partId) < 157);

            // (1975, 25) is the midpoint of that diagonal. Deleting it runs the two neighbouring
            // edges out to the full corner again, so the weight is back to 157.
            RhinoApp.RunScript($"nsDeleteCutout {Part(partId).Id} 1975,25,0", false);

            Assert.Equal(157, Weight(partId), 6);
        }

        [Fact]
        public void AddExtensionStoresTheEdgeAndItsMarker()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // Adds an extension of 30 mm; OK answers the success dialog.
                AddExtension(partId, 30);
                Assert.Equal(new[] { "Extension added to part!" }, dialogs.Shown);
            }

            using (var db = new steelerEntities())
            {
                var extension = db.partExtension.Single();
                Assert.Equal(partId, extension.PartList.PartID);
                Assert.Equal(30, extension.extValue);
                // The stored edge is the whole 2000 mm edge at y = 0.
                Assert.Equal(2000, ((Curve)csMethods.DeserializeFromBytes(extension.edgeCurve)).GetLength(), 6);
                // The marker id joins "Ext." to the signed amount.
                Assert.Equal("Ext.+30", db.Marker.Single(m => m.markingPartID.StartsWith("Ext.")).markingPartID);
            }
            // After the command the part's mode is Normal again, no temporary selection edges
            // remain, and the amount is saved as the next default.
            Assert.Equal(ObjectMode.Normal, Part(partId).Attributes.Mode);
            Assert.DoesNotContain(RhinoDoc.ActiveDoc.Objects, o => o.Attributes.GetUserString("NSForExtensionSelection") != null);
            Assert.Equal(30, Settings.Default.extensionValue);
        }

        [Fact]
        public void AddExtensionCancelledAtTheAmountAddsNoExtension()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();

            // Picks the same edge as AddExtension, then answers the amount prompt with Escape.
            Console.SetIn(new LaterAnswers(
                () => RhinoDoc.ActiveDoc.Objects.First(o => o.Attributes.GetUserString("NSForExtensionSelection") == "Yes"
                    && ((Curve)o.Geometry).PointAtNormalizedLength(0.5).Y == 0).Id.ToString(),
                () => "Escape"));
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript("nsAddExtension " + Part(partId).Id, false);
                // Cancelling shows no dialog at all.
                Assert.Empty(dialogs.Shown);
            }

            using (var db = new steelerEntities()) Assert.Empty(db.partExtension);
            // Even when cancelled, the command restores the part's mode and deletes its temporary
            // edges.
            Assert.Equal(ObjectMode.Normal, Part(partId).Attributes.Mode);
            Assert.DoesNotContain(RhinoDoc.ActiveDoc.Objects, o => o.Attributes.GetUserString("NSForExtensionSelection") != null);
        }

        [Fact]
        public void AddExtensionRefusesACurveThatIsNoEdgeOfThePart()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            var line = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(0, -50, 0), new Point3d(2000, -50, 0)));

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // The line's id is given as the edge answer in place of one of the shown edges.
                RhinoApp.RunScript($"nsAddExtension {Part(partId).Id} {line}", false);
                Assert.Equal(new[] { "Please select the edge of selected part!" }, dialogs.Shown);
            }
            using (var db = new steelerEntities()) Assert.Empty(db.partExtension);
            Assert.Equal(ObjectMode.Normal, Part(partId).Attributes.Mode);
        }

        [Fact]
        public void DeleteExtensionsRemovesTheExtensionsAndTheirMarkers()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            // Adds an extension first, so the delete has a row and a marker to remove.
            using (new DialogAnswers(DialogResult.OK)) AddExtension(partId, 30);

            RhinoApp.RunScript("nsDeleteExtensions " + Part(partId).Id, false);

            using (var db = new steelerEntities())
            {
                Assert.Empty(db.partExtension);
                Assert.Empty(db.Marker.Where(m => m.markingPartID.StartsWith("Ext.")));
            }
        }

        [Fact]
        public void ShowExtensionsTogglesTextDotsAtTheExtendedEdges()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            // A second defined plate with no extension. Only one dot is expected, so this plate
            // gets none.
            DefinePlate(Square(0, 2000, 1000));
            using (new DialogAnswers(DialogResult.OK)) AddExtension(partId, 30);
            var attributes = new ObjectAttributes();
            attributes.SetUserString("NSProfileID", "99"); // a profile whose row is gone: passed over
            // A plate tagged with a profile id that has no row; the command passes over it.
            Licensed.AddPlate(100, 50, attributes);
            // Dots are found by the NSExtTextDot tag rather than by their geometry type.
            IEnumerable<TextDot> Dots() => RhinoDoc.ActiveDoc.Objects.Where(o => o.Attributes.GetUserString("NSExtTextDot") == "true").Select(o => (TextDot)o.Geometry);

            RhinoApp.RunScript("nsShowExtensions", false);
            var dot = Assert.Single(Dots());
            Assert.Equal("Ext.+30", dot.Text);
            // The dot stands at the midpoint of the extended edge, which runs from (0,0) to
            // (2000,0).
            Assert.Equal(new Point3d(1000, 0, 0), dot.Point);

            // A second run removes the dots the first one added, so the command toggles them.
            RhinoApp.RunScript("nsShowExtensions", false);
            Assert.Empty(Dots());
        }

        [Fact]
        public void DeleteLighteningHoleRemovesThePickedHoleThenAllTheRest()
        {
            Licensed.StartInBlock();
            // Two 200 mm square holes, at x 300…500 and x 1300…1500.
            var partId = DefinePlate(null, Square(300, 300, 200), Square(1300, 300, 200));
            Settings.Default.deleteLighteningHoleType = "All";
            // Counts faces beyond the plate's 6 box faces; each square hole adds 4 wall faces.
            int Holes() => ((Brep)Part(partId).Geometry).Faces.Count - 6;

            // Point 300,400 lies on the left side of the first hole, which is removed. Its 4 faces
            // go, and the one CutoutTable row left is the hole that starts at x 1300.
            RhinoApp.RunScript($"nsDeleteLighteningHole Delete {Part(partId).Id} 300,400,0 Enter", false);
            Assert.Equal(4, Holes());
            using (var db = new steelerEntities()) Assert.Equal(1300, ((Curve)csMethods.DeserializeFromBytes(db.CutoutTable.Single().CutoutData)).GetBoundingBox(true).Min.X);

            // No point is picked this time; with the type set to All, every remaining hole goes.
            RhinoApp.RunScript($"nsDeleteLighteningHole Delete {Part(partId).Id}", false);
            Assert.Equal(0, Holes());
            using (var db = new steelerEntities()) Assert.Empty(db.CutoutTable);
        }

        [Fact]
        public void AddLighteningHoleCutsCustomHolesAndStoresThemAsCutouts()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            var doc = RhinoDoc.ActiveDoc;
            var square = doc.Objects.AddCurve(new Polyline(Square(300, 300, 200)).ToNurbsCurve());
            // The square is 200 × 200 = 40000 mm². The triangle has base 300 and height 300, so
            // 45000 mm².
            var triangle = doc.Objects.AddCurve(new Polyline(new[] { new Point3d(1300, 300, 0), new Point3d(1600, 300, 0), new Point3d(1450, 600, 0), new Point3d(1300, 300, 0) }).ToNurbsCurve());
            Settings.Default.lighteningHoleType = "CornerRadius";
            Settings.Default.lighteningHoleAutoFB = "Yes";

            // The Type and AutoFlatbar options come before the part. The two curve ids,
            // comma-separated, are the holes.
            RhinoApp.RunScript($"nsAddLighteningHole Type AutoFlatbar {Part(partId).Id} {square},{triangle}", false);

            // 157 minus the 85000 mm² of both holes, times 10 mm and 7.85e-6 per mm³.
            Assert.Equal(157 - (200 * 200 + 300 * 300 / 2) * 10 * 7.85e-6, Weight(partId), 6);
            using (var db = new steelerEntities())
                Assert.Equal(new[] { 3, 4 }, db.CutoutTable.ToList().Select(c => ((Curve)csMethods.DeserializeFromBytes(c.CutoutData)).SpanCount).OrderBy(n => n));
            // 6 plate faces, plus one wall face for each side of each hole.
            Assert.Equal(6 + 4 + 3, ((Brep)Part(partId).Geometry).Faces.Count);
        }

        [Fact]
        public void AddLighteningHoleRefusesOpenCurvesAndCurvesOffThePart()
        {
            Licensed.StartInBlock();
            var partId = DefinePlate();
            var doc = RhinoDoc.ActiveDoc;
            // Take(4) drops the closing point, which leaves an open polyline of three segments.
            var open = doc.Objects.AddCurve(new Polyline(Square(300, 300, 200).Take(4)).ToNurbsCurve());
            // This square spans y 3000…3200, outside the plate's 0…1000.
            var away = doc.Objects.AddCurve(new Polyline(Square(300, 3000, 200)).ToNurbsCurve());
            Settings.Default.lighteningHoleType = "CustomCurve";

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // Each run shows its message and also throws, hence ThrowsAny around each.
                Assert.ThrowsAny<Exception>(() => RhinoApp.RunScript($"nsAddLighteningHole {Part(partId).Id} {open}", false));
                Assert.ThrowsAny<Exception>(() => RhinoApp.RunScript($"nsAddLighteningHole {Part(partId).Id} {away}", false));
                Assert.Equal(new[] { "THERE IS AN OPEN CURVE IN THE SELECTION(S)! PLEASE SELECT ONLY THE CLOSED CURVES!", "SELECTED CURVE DOESN'T INTERSECT WITH ANY OF THE PART ORIGINS!" }, dialogs.Shown);
            }
            Assert.Equal(157, Weight(partId), 6);

            // a part without its curve row is refused and the parts are asked for again (Escape there ends the command)
            using (var db = new steelerEntities()) { db.CurveTable.RemoveRange(db.CurveTable.Where(r => r.PartID == partId)); db.SaveChanges(); }
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Assert.ThrowsAny<Exception>(() => RhinoApp.RunScript($"nsAddLighteningHole {Part(partId).Id} Escape", false));
                // The message names the part id and the active project from the settings.
                Assert.Equal(new[] { $"Failed to find part '{partId}' from project '{Settings.Default.activeproject}' in the database!" }, dialogs.Shown);
            }
        }

        [Fact]
        public void AddWeldingSlotsKeepsTheSlotSizesOfItsOptions()
        {
            Licensed.StartInBlock();
            // A 1000 mm square planar face added as a surface object.
            var surface = RhinoDoc.ActiveDoc.Objects.AddSurface(Brep.CreatePlanarBreps(new Polyline(Square(0, 0, 1000)).ToNurbsCurve(), 0.1)[0].Faces[0]);

            // Escape ends the command once the three options are set, so only the settings are
            // checked.
            RhinoApp.RunScript($"nsAddWeldingSlots {surface} SlotLength 80 SlotWidth 20 EdgeSpace 50 Escape", false);

            // All three values were saved even though no slot was cut.
            Assert.Equal(new[] { 80, 20, 50 }, new[] { Settings.Default.slotLength, Settings.Default.slotWidth, Settings.Default.slotEdgeSpace });
        }

        [Fact]
        public void InterlockRefusesStiffenersAndTogglesCuttingOnlyTheFrames()
        {
            Licensed.StartInBlock();
            var frame = Part(DefinePlate()).Id;
            var attributes = new ObjectAttributes();
            attributes.SetUserString("StiffenerID", "1");
            // Any object carrying StiffenerID counts as a stiffener, even without part data.
            var stiffener = Licensed.AddPlate(100, 50, attributes);
            Settings.Default.interlockCutOnlyFrames = "No";

            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // CutOnlyFrames on the command line flips the setting from No before the parts are
                // picked.
                RhinoApp.RunScript($"nsInterlock CutOnlyFrames {frame} {stiffener}", false);
                Assert.Equal(new[] { "Stiffeners or faceplates can not be used for interlock!" }, dialogs.Shown);
            }
            // The flipped option stays saved even though the interlock was refused.
            Assert.Equal("Yes", Settings.Default.interlockCutOnlyFrames);
        }
    }
}
