/*
 * Runs the plug-in's marker commands through Rhino command scripts and checks what they leave
 * behind: rows in the database's Marker table, curves added to the active document, and the
 * messages recorded by DialogAnswers. The constructor defines a deck and a girder whose top edge
 * lies on the deck along y = 250, so every test starts from two parts that meet along one line.
 * Markers reads the table back as (container, marking) pairs. Some tests fill in and click the
 * command windows directly, and one feeds late prompt answers through the console input.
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
    /// <summary>
    /// Tests in one xUnit collection run one at a time, which these need because they share the
    /// database and the active document.
    /// </summary>
    [Collection("database")]
    public class MarkerJobsTests : IDisposable
    {
        /// <summary>
        /// The IDs nsDefinePart is expected to give the two parts defined below; every Marker
        /// assertion compares against them, so they must match.
        /// </summary>
        const string DeckId = "B1-1-BL1", GirderId = "B1-2-CL250";
        /// <summary>
        /// Object ids of the two part Breps, written into command scripts as text.
        /// </summary>
        readonly Guid deck, girder;

        /// <summary>A deck at z = 0 and a girder under it at y = 250, both defined through nsDefinePart.</summary>
        public MarkerJobsTests()
        {
            Licensed.StartInBlock();
            // With frames 600 apart, x = 700 is frame 1 plus 100, which the FR position format in
            // the position-marker test relies on.
            Settings.Default.framespacing = 600;
            Settings.Default.projectLength = 100;
            using (var db = new steelerEntities())
            {
                // The material has to exist before Define types "St42" into the part form's
                // material box.
                db.nsMaterial.Add(new nsMaterial { Name = "St42", Density = 7.85, Abbreviation = "ST", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
            // Deck: 1000 by 500 in the z = 0 plane. Girder: a vertical plate in the y = 250 plane
            // from z = -300 up to 0, touching the deck along y = 250.
            deck = Define("Deck", "1", new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 500, 0), new Point3d(0, 500, 0));
            girder = Define("Girder", "250", new Point3d(0, 250, -300), new Point3d(1000, 250, -300), new Point3d(1000, 250, 0), new Point3d(0, 250, 0));
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so this runs after
        /// every test.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        static Guid Define(string type, string position, params Point3d[] corners)
        {
            // Repeating the first corner closes the polyline before it becomes the outline curve.
            var curve = RhinoDoc.ActiveDoc.Objects.AddCurve(new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve());
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // The two Enters take the prompts' defaults; the part form is then filled in and
                // submitted by hand below.
                RhinoApp.RunScript("nsDefinePart " + curve + " Enter Enter", false);
                var form = Application.OpenForms.OfType<FormDefinePart>().Last();
                Licensed.Field<Control>(form, "cbMaterial").Text = "St42";
                Licensed.Field<Control>(form, "cbThickness").Text = "10";
                Licensed.Field<Control>(form, "cbType").Text = type;
                Licensed.Field<Control>(form, "tbPosition").Text = position;
                Licensed.Click(form, "btnCreate");
                // Any dialog here would mean the form refused the input.
                Assert.Empty(dialogs.Shown);
            }
            // Takes the newest Brep in the document as the part just created.
            return RhinoDoc.ActiveDoc.Objects.Last(o => o.Geometry is Brep).Id;
        }

        /// <summary>
        /// Rows are loaded first so the tuple projection runs in memory rather than in the query.
        /// </summary>
        static List<(string on, string by)> Markers()
        {
            using (var db = new steelerEntities())
                return db.Marker.ToList().Select(m => (m.containerPartID, m.markingPartID)).ToList();
        }

        /// <summary>
        /// Marking names of direction markers; tests use them to tell direction rows apart from
        /// rows naming other parts.
        /// </summary>
        static readonly string[] directions = { "Fwd", "Down", "Aft", "Up", "Stb", "Ps" };

        /// <summary>
        /// The setting is turned off, so direction markers come only from the
        /// AddAxisDirectionMarkers option; `more` appends further object ids to the comma-separated
        /// selection.
        /// </summary>
        void SetMarkersWithDirections(string more = "")
        {
            Settings.Default.AddDirectionMarkersAtSetMarkersCmd = "No";
            RhinoApp.RunScript($"nsSetMarkers AddAxisDirectionMarkers {deck},{girder}{more}", false);
        }

        /// <summary>A flat bar stiffener placed on the deck at x = 300 through nsAddStiffener.</summary>
        RhinoObject AddStiffener()
        {
            using (var db = new steelerEntities())
            {
                db.ProfileTypes.Add(new ProfileTypes { Name = "FB-10x100", w = 10, h = 100, Type = "Flat Bar", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
            Settings.Default.measurementSystem = "Metric";
            // Reference line across the deck's full 500 mm width at x = 300.
            var line = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(300, 0, 0), new Point3d(300, 500, 0)));
            RhinoApp.RunScript($"nsAddStiffener {line} {deck}", false);
            foreach (var button in new[] { "btnSelRefCrvs", "btnSelPart", "btnPlace" }) Licensed.Click(CmdAddStiffeners.form, button);
            // Single fails if placing added no stiffener or more than one.
            return RhinoDoc.ActiveDoc.Objects.FindByUserString("PartType", "Stiffener", true).Single();
        }

        [Fact]
        public void SetMarkersStoresWhereTwoPartsOrAStiffenerMeetAndDirectionMarkersOnTheOption()
        {
            var stiffener = AddStiffener();
            SetMarkersWithDirections("," + stiffener.Id);

            var rows = Markers();
            // Markers are stored for both parts, each holding a row that names the other.
            Assert.Contains((DeckId, GirderId), rows);
            Assert.Contains((GirderId, DeckId), rows);
            Assert.Contains((DeckId, stiffener.Attributes.GetUserString("StiffenerID")), rows);
            // at the settings' defaults the deck's markers point along its own two axes, a third of its 500 mm width long
            Assert.Equal(new[] { "Fwd", "Ps" }, rows.Where(r => r.on == DeckId && directions.Contains(r.by)).Select(r => r.by).OrderBy(b => b));
            using (var db = new steelerEntities())
            {
                // A third of 500 is about 166.667, compared to three decimals.
                Assert.Equal(500 / 3.0, ((Curve)csMethods.DeserializeFromBytes(db.Marker.First(m => m.containerPartID == DeckId && m.markingPartID == "Fwd").MarkerData)).GetLength(), 3);
                var onDeck = (Curve)csMethods.DeserializeFromBytes(db.Marker.First(m => m.containerPartID == DeckId && m.markingPartID == GirderId).MarkerData);
                // Both ends at y = 250 put the deck's girder marker on the line where the two
                // parts meet.
                Assert.Equal(250, onDeck.PointAtStart.Y, 3);
                Assert.Equal(250, onDeck.PointAtEnd.Y, 3);
            }
        }

        [Fact]
        public void SetMarkersEscapedStillAsksBeforeADefinedPartIsDeleted()
        {
            // Escape ends the command at its first prompt, so no markers are set.
            RhinoApp.RunScript("nsSetMarkers Escape", false);

            using (var dialogs = new DialogAnswers(DialogResult.OK, form => Licensed.Click(form, "btnYes")))
            {
                // The girder is a defined part, so deleting it must still raise a question even
                // after the escaped command.
                RhinoDoc.ActiveDoc.Objects.Delete(girder, true);
                Assert.NotEmpty(dialogs.Shown);
            }
            Assert.Empty(Markers());
        }

        [Fact]
        public void BringMarkersAddsTheStoredCurvesOfTheSelectedPartOnly()
        {
            SetMarkersWithDirections();
            // Deletes every curve, marker curves included, so the curves counted afterwards are
            // only those brought back.
            foreach (var o in RhinoDoc.ActiveDoc.Objects.Where(o => o.Geometry is Curve).ToList()) RhinoDoc.ActiveDoc.Objects.Delete(o, true);

            RhinoApp.RunScript($"nsBringMarkers {deck}", false);

            var brought = RhinoDoc.ActiveDoc.Objects.Where(o => o.Geometry is Curve).Select(o => o.Attributes.GetUserString("NSMarkerPartID")).ToList();
            // One curve per deck row, each tagged with the deck's ID.
            Assert.Equal(Markers().Count(r => r.on == DeckId), brought.Count);
            Assert.All(brought, p => Assert.Equal(DeckId, p));
        }

        [Fact]
        public void ControlMarkersFindsNoOverlapThenAddsOverlappingMarkersInRed()
        {
            SetMarkersWithDirections();
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript("nsControlMarkers", false);
                Assert.Contains("THERE IS NO OVERLAP BETWEEN MARKER CURVES", dialogs.Shown);
            }
            using (var db = new steelerEntities())
            {
                var m = db.Marker.First(r => r.containerPartID == DeckId && r.markingPartID == GirderId);
                // A copy of the deck's girder marker under another marking ID gives two identical
                // curves on the deck, which must count as overlapping.
                db.Marker.Add(new Marker { containerPartID = DeckId, markingPartID = "B1-9-CL250", MarkerData = m.MarkerData, MarkerID = "", ProjectID = m.ProjectID });
                db.SaveChanges();
            }
            int before = RhinoDoc.ActiveDoc.Objects.Count();
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript("nsControlMarkers", false);
                Assert.Contains("OVERLAPPING MARKER CURVES ADDED TO DOCUMENT WITH RED COLOR!", dialogs.Shown);
            }
            // Both overlapping curves are added, and the newest one is coloured red.
            Assert.Equal(before + 2, RhinoDoc.ActiveDoc.Objects.Count());
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), RhinoDoc.ActiveDoc.Objects.Last().Attributes.ObjectColor.ToArgb());
        }

        [Fact]
        public void DeleteMarkersOfSelPartsDeletesOnlyTheChosenKindOfTheSelectedPart()
        {
            var stiffener = AddStiffener();
            SetMarkersWithDirections("," + stiffener.Id);
            // Every kind is switched off so the first run below has none chosen.
            foreach (var kind in new[] { "Part", "Stiffener", "Direction", "Position", "Extension", "Custom" })
                Settings.Default["deleteMarkers" + kind] = "No";
            int girderMarkers = Markers().Count(r => r.on == GirderId);

            using (var dialogs = new DialogAnswers(DialogResult.Yes))
            {
                // With no kind chosen the command shows its message and the script run throws.
                Assert.ThrowsAny<Exception>(() => RhinoApp.RunScript($"nsDeleteMarkersOfSelParts {deck}", false));
                Assert.Contains("Please select at least one marker type!", dialogs.Shown);
                // the stiffener's marker is named "1", shorter than the position markers' prefixes
                RhinoApp.RunScript($"nsDeleteMarkersOfSelParts Part Stiffener {deck}", false);
                Assert.Contains("Part, Stiffener marker type(s) of selected parts will be deleted. Are you sure?", dialogs.Shown);
            }

            var rows = Markers();
            Assert.DoesNotContain((DeckId, GirderId), rows);
            Assert.DoesNotContain((DeckId, stiffener.Attributes.GetUserString("StiffenerID")), rows);
            // Direction rows survive, and the girder's rows stay because only the deck was
            // selected.
            Assert.Contains(rows, r => r.on == DeckId && directions.Contains(r.by));
            Assert.Equal(girderMarkers, rows.Count(r => r.on == GirderId));
        }

        [Fact]
        public void SetPositionMarkersMarksThePartsAtTheGivenPositionsAndRefusesAPositionThatIsNoNumber()
        {
            RhinoApp.RunScript($"nsSetPositionMarkers {deck},{girder}", false);
            var form = Application.OpenForms.OfType<FormSetPositionMarkers>().Single();
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // "x" is not a number, so the whole input is refused and no row is written.
                Licensed.Field<TextBox>(form, "tbXPos").Text = "300,x";
                Licensed.Click(form, "btnApply");
                Assert.Contains("Please enter positions as numbers (mm) separated by commas!", dialogs.Shown);
                Assert.Empty(Markers());
            }

            Licensed.Field<TextBox>(form, "tbXPos").Text = "300,700";
            Licensed.Field<TextBox>(form, "tbZPos").Text = "-150";
            // FR writes x as frame plus offset: 300 = 0 × 600 + 300 gives FR0+300, and 700 = 1 ×
            // 600 + 100 gives FR1+100.
            Licensed.Field<ComboBox>(form, "cbXFormat").SelectedItem = "FR";
            Licensed.Click(form, "btnApply");

            var rows = Markers();
            Assert.Contains((DeckId, "FR0+300"), rows);
            Assert.Contains((GirderId, "FR1+100"), rows);
            Assert.Contains((GirderId, "Z_-150"), rows);
            // The deck lies at z = 0, so the plane z = -150 meets only the girder, which spans
            // -300 to 0.
            Assert.DoesNotContain((DeckId, "Z_-150"), rows);
        }

        /// <summary>Answers the prompts that come after the command line's own words, each when it is asked.</summary>
        sealed class LateAnswers : TextReader
        {
            /// <summary>
            /// Each answer is a function, so it is computed only when the prompt reads it, after
            /// the command has added the curves it asks about.
            /// </summary>
            readonly Queue<Func<string>> answers;
            internal LateAnswers(params Func<string>[] answers) { this.answers = new Queue<Func<string>>(answers); }
            /// <summary>
            /// Null once the queue is empty, the same as end of input.
            /// </summary>
            public override string ReadLine() => answers.Count == 0 ? null : answers.Dequeue()();
        }

        [Fact]
        public void AddProjectedMarkerProjectsTheChosenEdgeOfAnotherPartOntoThePart()
        {
            // Kept so the finally block can restore the console input for the other tests.
            var stdin = Console.In;
            // Of the girder's candidate edges, picks the one whose midpoint is lowest, its bottom
            // edge at z = -300.
            Console.SetIn(new LateAnswers(() => RhinoDoc.ActiveDoc.Objects.FindByUserString("NSPartIDForProjection", GirderId, true)
                .OrderBy(o => ((Curve)o.Geometry).PointAtNormalizedLength(0.5).Z).First().Id.ToString()));
            try { RhinoApp.RunScript($"nsAddProjectedMarker {deck} {girder}", false); }
            finally { Console.SetIn(stdin); }

            // The candidate edges are removed once one has been chosen.
            Assert.Empty(RhinoDoc.ActiveDoc.Objects.FindByUserString("NSPartIDForProjection", GirderId, true));
            using (var db = new steelerEntities())
            {
                var marker = db.Marker.Single(m => m.containerPartID == DeckId);
                Assert.Equal(GirderId, marker.markingPartID);
                var curve = (Curve)csMethods.DeserializeFromBytes(marker.MarkerData);
                // The bottom edge projected onto the deck lands at z = 0, still under the girder
                // at y = 250.
                Assert.Equal(0, curve.PointAtNormalizedLength(0.5).Z, 3);
                Assert.Equal(250, curve.PointAtNormalizedLength(0.5).Y, 3);
                // The chosen edge lies below the deck, and the stored marker is flagged
                // onOtherSide.
                Assert.True(marker.onOtherSide);
            }
        }

        [Fact]
        public void AddBendMarkIsRefusedUnlessTheEditPartWindowIsOpen()
        {
            const string refusal = "This command can be used while Edit Part window is opened!";
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript("nsAddBendMark", false);
                Assert.Contains(refusal, dialogs.Shown);
            }
            RhinoApp.RunScript($"nsEditPart {deck}", false);
            // The edit window is found by its form name.
            Assert.NotNull(Application.OpenForms["EditPartForm"]);
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                // With the window open the command no longer refuses; Escape then ends it.
                RhinoApp.RunScript("nsAddBendMark Escape", false);
                Assert.DoesNotContain(refusal, dialogs.Shown);
                // a flat face has no bend
                RhinoApp.RunScript($"nsAddBendMark {deck}:0", false);
                // The bend refusal is the newest message shown.
                Assert.Equal("Please select a bend surface!", dialogs.Shown.Last());
                // Closed inside the using block, so any dialog raised while closing is still
                // answered.
                Application.OpenForms["EditPartForm"].Close();
            }
        }
    }
}
