/*
 * Tests the plug-in's start-up and its handling of deleted parts against the shared "database"
 * collection. A start without a licence must fail and register no command. The first idle must
 * pick up a newer version row and refuse a second object that reuses a PartID. Deleting a defined
 * part must ask first and remove its PartList, CurveTable and Marker rows only when Yes is
 * clicked. Each test starts the plug-in, seeds rows through the entity contexts, drives the Rhino
 * document and then checks both the document and the database.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Properties;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so these tests and ProjectJobsTests,
    /// also in "database", do not use the shared database at the same time.
    /// </summary>
    [Collection("database")]
    public class PlugInStartTests : IDisposable
    {
        public void Dispose()
        {
            // Runs after every test, so each test starts with the delete listener off and no forms
            // left open by the one before.
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        [Fact]
        public void WithoutALicenceTheLoadIsRefusedAndNoCommandIsRegistered()
        {
            Settings.Default["sqlServerAddress"] = "127.0.0.1";
            // The list is emptied before the start so that the empty check at the end sees only
            // what this refused load would have registered.
            Command.Registered.Clear();
            // Every dialog is answered OK, and Shown is expected to hold both the message text and
            // the name of the activation form.
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Assert.False(RhinoHost.Program.Start());
                Assert.Contains(dialogs.Shown, s => s.Contains("not activated"));
                Assert.Contains("FormActivation", dialogs.Shown);
            }
            Assert.False(FormLicenseInfoControl.cert);
            Assert.Empty(Command.Registered);
        }

        /// <summary>
        /// Creates a 100 by 50 plate tagged with the given PartID user string and returns its id;
        /// the tests look objects up again by that same key.
        /// </summary>
        static Guid AddPart(string partId)
        {
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartID", partId);
            return Licensed.AddPlate(100, 50, attributes);
        }

        [Fact]
        public void FirstIdleFindsANewerVersionAndRefusesCopiesOfDefinedObjects()
        {
            Licensed.Start();
            using (var db = new generalEntities())
            {
                // The version row 99.1.0 is seeded before the idle event, and the check is
                // expected to store it and open the version form.
                db.Versions.Add(new Versions { Plugin = "TalnoLor", Number = "99.1.0", Info = "Faster unrolling" });
                db.SaveChanges();
            }

            // The version check is expected on the first idle event, so that event is raised by
            // hand before the asserts.
            RhinoApp.RaiseIdle();

            Assert.Equal("99.1.0", TalnoLorPlugIn.version);
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is FormVersionControl);

            // The same PartID is added twice, but only one object may carry it afterwards, so the
            // copy is refused.
            AddPart("B1-PL-1");
            AddPart("B1-PL-1");
            Assert.Single(RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", "B1-PL-1", true));
        }

        [Fact]
        public void DeletingADefinedPartAsksAndRemovesItsRowsOnlyOnYes()
        {
            Licensed.Start();
            RhinoApp.RaiseIdle();
            using (var db = new steelerEntities())
            {
                // One row in each of the three tables the deletion must clear, all keyed by
                // B1-PL-7 in project 1.
                db.PartList.Add(new PartList { PartID = "B1-PL-7", ProjectID = 1, MaterialID = 1 });
                db.CurveTable.Add(new CurveTable { PartID = "B1-PL-7", ProjectID = 1 });
                db.Marker.Add(new Marker { containerPartID = "B1-PL-7", ProjectID = 1 });
                db.SaveChanges();
            }
            var id = AddPart("B1-PL-7");

            // Answering No must bring the object back and keep its rows, so the lookup after the
            // delete still finds exactly one object.
            using (new DialogAnswers(DialogResult.OK, form => Licensed.Click(form, "btnNo")))
                RhinoDoc.ActiveDoc.Objects.Delete(id, true);
            var back = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", "B1-PL-7", true);
            Assert.Single(back);
            using (var db = new steelerEntities())
                Assert.Equal(1, db.PartList.Count(r => r.PartID == "B1-PL-7"));

            // The second delete targets the object found again, back[0], not the first id; Yes
            // must remove the object and all three rows.
            using (new DialogAnswers(DialogResult.OK, form => Licensed.Click(form, "btnYes")))
                RhinoDoc.ActiveDoc.Objects.Delete(back[0].Id, true);
            Assert.Empty(RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", "B1-PL-7", true));
            using (var db = new steelerEntities())
            {
                Assert.Equal(0, db.PartList.Count(r => r.PartID == "B1-PL-7"));
                Assert.Equal(0, db.CurveTable.Count(r => r.PartID == "B1-PL-7"));
                Assert.Equal(0, db.Marker.Count(r => r.containerPartID == "B1-PL-7"));
            }
        }

        [Fact]
        public void DeletingAPartKeepsTheSupportRowsOfAPartWhoseIdBeginsWithItsId()
        {
            Licensed.Start();
            RhinoApp.RaiseIdle();
            using (var db = new steelerEntities())
            {
                db.PartList.Add(new PartList { PartID = "B1-PL-7", ProjectID = 1, MaterialID = 1 });
                // The first row belongs to the deleted part; the second belongs to B1-PL-70, whose
                // id begins with B1-PL-7. Only the first may go, so a plain prefix match on the id
                // would fail this test.
                db.CurveTable.Add(new CurveTable { PartID = "S1-B1-PL-7:10:AH36:AH36", ProjectID = 1 });
                db.CurveTable.Add(new CurveTable { PartID = "S1-B1-PL-70:10:AH36:AH36", ProjectID = 1 });
                db.SaveChanges();
            }
            var id = AddPart("B1-PL-7");

            using (new DialogAnswers(DialogResult.OK, form => Licensed.Click(form, "btnYes")))
                RhinoDoc.ActiveDoc.Objects.Delete(id, true);
            using (var db = new steelerEntities())
                Assert.Equal(new[] { "S1-B1-PL-70:10:AH36:AH36" }, db.CurveTable.Select(r => r.PartID).ToArray());
        }
    }
}
