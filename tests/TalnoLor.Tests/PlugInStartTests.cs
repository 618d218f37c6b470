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
    [Collection("database")]
    public class PlugInStartTests : IDisposable
    {
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close();
        }

        [Fact]
        public void WithoutALicenceTheLoadIsRefusedAndNoCommandIsRegistered()
        {
            Settings.Default["sqlServerAddress"] = "127.0.0.1";
            Command.Registered.Clear();
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Assert.False(RhinoHost.Program.Start());
                Assert.Contains(dialogs.Shown, s => s.Contains("not activated"));
                Assert.Contains("FormActivation", dialogs.Shown);
            }
            Assert.False(FormLicenseInfoControl.cert);
            Assert.Empty(Command.Registered);
        }

        /// <summary>Where a licensed load leaves things: fresh databases, the licence's strings, the plug-in and its commands.</summary>
        static void StartBehindTheLicence()
        {
            TestDatabase.Create();
            Settings.Default.activeProjectId = 1;
            Settings.Default.activeproject = "P1";
            using (var db = new generalEntities())
            {
                db.License.Add(new License { LicBase64 = "licence text", isActive = true, UID = "u", Email = "e", Product = "TalnoLor", GenerateDate = DateTime.Now, DurationInDays = 365 });
                db.SaveChanges();
            }
            RhinoDoc.ActiveDoc = new RhinoDoc();
            new TalnoLorPlugIn();
            TalnoLorPlugIn.licenseType = "PCLicense";
            TalnoLorPlugIn.licText = "licence text";
            RhinoHost.Program.CreateCommands(typeof(TalnoLorPlugIn).Assembly);
        }

        static Guid AddPart(string partId)
        {
            var outline = new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(100, 0, 0), new Point3d(100, 50, 0), new Point3d(0, 50, 0), new Point3d(0, 0, 0) });
            var brep = Brep.CreatePlanarBreps(outline.ToNurbsCurve(), 0.01)[0];
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartID", partId);
            return RhinoDoc.ActiveDoc.Objects.AddBrep(brep, attributes);
        }

        [Fact]
        public void FirstIdleFindsANewerVersionAndRefusesCopiesOfDefinedObjects()
        {
            StartBehindTheLicence();
            using (var db = new generalEntities())
            {
                db.Versions.Add(new Versions { Plugin = "TalnoLor", Number = "99.1.0", Info = "Faster unrolling" });
                db.SaveChanges();
            }

            RhinoApp.RaiseIdle();

            Assert.Equal("99.1.0", TalnoLorPlugIn.version);
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is FormVersionControl);

            AddPart("B1-PL-1");
            AddPart("B1-PL-1");
            Assert.Single(RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", "B1-PL-1", true));
        }

        [Fact]
        public void DeletingADefinedPartAsksAndRemovesItsRowsOnlyOnYes()
        {
            StartBehindTheLicence();
            RhinoApp.RaiseIdle();
            using (var db = new steelerEntities())
            {
                db.PartList.Add(new PartList { PartID = "B1-PL-7", ProjectID = 1, MaterialID = 1 });
                db.CurveTable.Add(new CurveTable { PartID = "B1-PL-7", ProjectID = 1 });
                db.Marker.Add(new Marker { containerPartID = "B1-PL-7", ProjectID = 1 });
                db.SaveChanges();
            }
            var id = AddPart("B1-PL-7");

            void click(Form form, string button) =>
                ((Button)form.GetType().GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();

            using (new DialogAnswers(DialogResult.OK, form => click(form, "btnNo")))
                RhinoDoc.ActiveDoc.Objects.Delete(id, true);
            var back = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", "B1-PL-7", true);
            Assert.Single(back);
            using (var db = new steelerEntities())
                Assert.Equal(1, db.PartList.Count(r => r.PartID == "B1-PL-7"));

            using (new DialogAnswers(DialogResult.OK, form => click(form, "btnYes")))
                RhinoDoc.ActiveDoc.Objects.Delete(back[0].Id, true);
            Assert.Empty(RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", "B1-PL-7", true));
            using (var db = new steelerEntities())
            {
                Assert.Equal(0, db.PartList.Count(r => r.PartID == "B1-PL-7"));
                Assert.Equal(0, db.CurveTable.Count(r => r.PartID == "B1-PL-7"));
                Assert.Equal(0, db.Marker.Count(r => r.containerPartID == "B1-PL-7"));
            }
        }
    }
}
