using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using TalnoLor.View.Forms;
using Xunit;

namespace TalnoLor.Tests
{
    [Collection("database")]
    public class FrameJobsTests : IDisposable
    {
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
        }

        /// <summary>Project P1/block B1 with the company's material AH36 in the library.</summary>
        static void StartWithMaterial()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, Abbreviation = "AH", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
        }

        /// <summary>A planar surface through the corners, added to the document; its id as a prompt answer.</summary>
        static string AddSurface(params Point3d[] corners)
        {
            var outline = new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve();
            return RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreatePlanarBreps(outline, 0.01)[0]).ToString();
        }

        /// <summary>The open form of type T after the command line ran.</summary>
        static T Run<T>(string commandLine) where T : Form
        {
            RhinoApp.RunScript(commandLine, false);
            return Application.OpenForms.OfType<T>().Single();
        }

        [Fact]
        public void AddBulkheadCutsTheSidesAtEachFramePositionAndDefinesTheBulkheads()
        {
            StartWithMaterial();
            // bottom, port side, deck, starboard side of a box 6 m wide and 2 m high; the plates run past each other
            var sides = new[]
            {
                AddSurface(new Point3d(0, -3200, 0), new Point3d(6000, -3200, 0), new Point3d(6000, 3200, 0), new Point3d(0, 3200, 0)),
                AddSurface(new Point3d(0, 3000, -200), new Point3d(6000, 3000, -200), new Point3d(6000, 3000, 2200), new Point3d(0, 3000, 2200)),
                AddSurface(new Point3d(0, -3200, 2000), new Point3d(6000, -3200, 2000), new Point3d(6000, 3200, 2000), new Point3d(0, 3200, 2000)),
                AddSurface(new Point3d(0, -3000, -200), new Point3d(6000, -3000, -200), new Point3d(6000, -3000, 2200), new Point3d(0, -3000, 2200)),
            };

            var form = Run<FormAddBulkhead>("nsAddBulkhead");
            Licensed.Field<RadioButton>(form, "rbTransversal").Checked = true;
            Licensed.Field<TextBox>(form, "tbStartPos").Text = "2";
            Licensed.Field<TextBox>(form, "tbFrameSpace").Text = "600";
            Licensed.Field<TextBox>(form, "tbFrameNum").Text = "3";
            Licensed.Field<TextBox>(form, "tbThickness").Text = "10";
            Licensed.Field<CheckBox>(form, "cbDefine").Checked = true;
            Rhino.Input.Script.Load(sides.Concat(new[] { "Escape" }));
            Licensed.Click(form, "btnSelectRefParts");
            Licensed.Click(form, "btnCreate");

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1-1-FR2", "B1-2-FR3", "B1-3-FR4" }, db.PartList.Where(p => p.Type == "Frame").OrderBy(p => p.POZ).Select(p => p.PartID).ToArray());
            var bulkhead = RhinoDoc.ActiveDoc.Objects.Single(o => o.Attributes.GetUserString("PartID") == "B1-1-FR2");
            var box = bulkhead.Geometry.GetBoundingBox(true);
            Assert.Equal(1200, box.Min.X, 0);
            Assert.Equal(6000, box.Max.Y - box.Min.Y, 0);
            Assert.Equal(2000, box.Max.Z - box.Min.Z, 0);
            Assert.Equal("AH36", bulkhead.Attributes.GetUserString("Material"));
        }

        [Fact]
        public void AddBulkheadWithoutReferencePartsAsksForThem()
        {
            StartWithMaterial();
            var form = Run<FormAddBulkhead>("nsAddBulkhead");
            using (var dialogs = new DialogAnswers(DialogResult.OK))
            {
                Licensed.Click(form, "btnCreate");
                Assert.Contains("Please select reference parts!", dialogs.Shown);
            }
            using (var db = new steelerEntities())
                Assert.Empty(db.PartList);
        }
    }
}
