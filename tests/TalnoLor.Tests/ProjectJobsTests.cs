/*
 * Runs the project and block commands through RhinoApp.RunScript, answers their dialogs in code,
 * and checks the rows left in the steeler database and the values stored in Settings. Run wraps
 * each command in a DialogAnswers scope whose form handler comes from Once, which answers each
 * form a single time, and it returns the texts that were shown. Fill and Licensed.Click do the
 * typing and clicking. Forms that a test answers or opens are collected in answered. Dispose turns
 * the delete listener off, closes the open forms and then disposes those collected ones.
 * AddDefined, AddPartRows and DefinePart seed document objects and rows for the sister project,
 * rename and purge tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.Properties;
using Xunit;

namespace TalnoLor.Tests
{
    /// <summary>Projects and blocks: create, edit, select, block manager, sister project, purge, standard layers, feedback.</summary>
    [Collection("database")]
    public class ProjectJobsTests : IDisposable
    {
        public ProjectJobsTests()
        {
            // a refused load before (Application.Exit) leaves a quit message that would end the next dialog's loop at once
            Application.DoEvents();
        }

        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
            foreach (var form in answered) form.Dispose();
        }

        // Dialogs the test answered or opened are disposed here, on this thread, not left open or to their finalizers.
        readonly List<Form> answered = new List<Form>();

        /// <summary>Answers a dialog once, posted so that a message box its click opens is answered by the next tick;
        /// if the dialog is still open after that answer, it is cancelled.</summary>
        Action<Form> Once(Action<Form> answer)
        {
            // started holds forms whose answer has been posted and done holds those whose answer
            // has run; both belong to this one handler, so each Once call tracks its own forms.
            var started = new HashSet<Form>();
            var done = new HashSet<Form>();
            return form =>
            {
                // BeginInvoke needs a window handle, so a form that has none cannot be answered
                // through it and is cancelled at once.
                if (!form.IsHandleCreated) form.DialogResult = DialogResult.Cancel; // a file dialog
                else if (started.Add(form))
                {
                    answered.Add(form);
                    // The finally marks the form done even if the answer throws, so a later call
                    // for a form still open cancels it instead of leaving the dialog waiting.
                    form.BeginInvoke((Action)(() => { try { answer(form); } finally { done.Add(form); } }));
                }
                else if (done.Contains(form)) form.DialogResult = DialogResult.Cancel;
            };
        }

        static void Fill(Form form, params string[] fields)
        {
            // Arguments come in name and text pairs, for example ("tbBeam", "20"), so the count
            // must be even or fields[i + 1] runs past the end.
            for (int i = 0; i < fields.Length; i += 2)
                Licensed.Field<Control>(form, fields[i]).Text = fields[i + 1];
        }

        /// <summary>nsCreateProject with frames 0..5 at 600 mm; the messages shown.</summary>
        List<string> CreateProject(string name) => Run("nsCreateProject", form =>
        {
            // First frame number 0 at position 0, step 1, end 5 and spacing 600 give six frames at
            // 0, 600, 1200, 1800, 2400 and 3000.
            Fill(form, "tbProjectname", name, "tbShipyard", "Yard", "tbLength", "100", "tbBeam", "20", "tbDraught", "8", "tbMastori", "50000",
                "tbFirstFRNum", "0", "tbFirstFRPosition", "0", "tbFrameNumberStep", "1", "tbFRSeqEnd", "5", "tbFRSeqSpacing", "600");
            // The sequence is added before button1 is clicked, so the project is saved together
            // with its frames.
            Licensed.Click(form, "btnAddFRSeq");
            Licensed.Click(form, "button1");
        });

        List<string> Run(string command, Action<Form> answer)
        {
            using (var d = new DialogAnswers(DialogResult.Yes, Once(answer)))
            {
                // The script runs with echo off, and d.Shown is read before the scope closes, so
                // it holds everything shown during the whole command.
                RhinoApp.RunScript(command, false);
                return d.Shown;
            }
        }

        /// <summary>The modeless dialog a command opened; disposed with the test's dialogs.</summary>
        T Open<T>() where T : Form
        {
            // Single throws if the command opened none or more than one such form, so a test fails
            // here instead of working on the wrong form.
            var form = Application.OpenForms.OfType<T>().Single();
            answered.Add(form);
            return form;
        }

        [Fact]
        public void CreateProjectStoresTheProjectWithItsFramesAndMakesItActive()
        {
            Licensed.Start();

            CreateProject("Ship1");

            using (var db = new steelerEntities())
            {
                var project = db.ProjectList.Single(r => r.ProjectName == "Ship1");
                // The new row must carry the company id of the test database, and the new project
                // becomes the active one in Settings.
                Assert.Equal(TestDatabase.Company, project.CompanyID);
                Assert.Equal(new double[] { 0, 600, 1200, 1800, 2400, 3000 }, db.SteelerFrame.Where(r => r.ProjectID == project.ID).OrderBy(r => r.NumberV2).Select(r => r.Position).ToArray());
                Assert.Equal(project.ID, Settings.Default.activeProjectId);
            }
            // A new project has no block yet, so the active block reads Not Selected.
            Assert.Equal("Not Selected", Settings.Default.activeBlock);
        }

        [Fact]
        public void CreateProjectKeepsTheFrameNumberDirectionWhileSequencesExist()
        {
            Licensed.Start();

            var shown = Run("nsCreateProject", form =>
            {
                Fill(form, "tbProjectname", "Ship1", "tbShipyard", "Yard", "tbLength", "100", "tbBeam", "20", "tbDraught", "8", "tbMastori", "50000",
                    "tbFirstFRNum", "0", "tbFirstFRPosition", "0", "tbFrameNumberStep", "1", "tbFRSeqEnd", "5", "tbFRSeqSpacing", "600");
                Licensed.Click(form, "btnAddFRSeq");
                // Switching to decreasing numbers after a sequence exists is refused with the
                // clean-sequences message. The second sequence therefore continues upward from 5
                // to 8, which gives nine frames numbered 0 to 8 in position order.
                Licensed.Field<RadioButton>(form, "rbFrNumIncNeg").Checked = true;
                Fill(form, "tbFRSeqEnd", "8", "tbFRSeqSpacing", "600");
                Licensed.Click(form, "btnAddFRSeq");
                Licensed.Click(form, "button1");
            });

            Assert.Contains("Please clean sequences first!", shown);
            using (var db = new steelerEntities())
                Assert.Equal(new double?[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, db.SteelerFrame.OrderBy(r => r.Position).Select(r => r.NumberV2).ToArray());
        }

        [Fact]
        public void CreateProjectRefusesAZeroFrameNumberStepAndAMalformedLength()
        {
            Licensed.Start();

            // The first add fails because the step is 0, and the second add with step 1 succeeds.
            // Saving then fails on the length 1.2.3, so no project row is written at all.
            var shown = Run("nsCreateProject", form =>
            {
                Fill(form, "tbProjectname", "Ship1", "tbShipyard", "Yard", "tbLength", "1.2.3", "tbBeam", "20", "tbDraught", "8", "tbMastori", "50000",
                    "tbFirstFRNum", "0", "tbFirstFRPosition", "0", "tbFrameNumberStep", "0", "tbFRSeqEnd", "5", "tbFRSeqSpacing", "600");
                Licensed.Click(form, "btnAddFRSeq");
                Fill(form, "tbFrameNumberStep", "1");
                Licensed.Click(form, "btnAddFRSeq");
                Licensed.Click(form, "button1");
            });

            Assert.Contains("Please enter valid frame number step for the sequence!", shown);
            Assert.Contains("Please enter valid numbers in length, beam, draught and midship fields!", shown);
            using (var db = new steelerEntities())
                Assert.Empty(db.ProjectList);
        }

        [Fact]
        public void EditProjectSavesTheFieldsAndFrames()
        {
            Licensed.Start();
            CreateProject("Ship1");

            Run("nsEditProject", form =>
            {
                Fill(form, "tbProjectname", "Ship1b", "tbBeam", "23.5");
                // Row 1 holds frame 1 at 600. Setting its position cell to 650 must move that
                // frame while the frame count stays at six.
                Licensed.Field<DataGridView>(form, "dgvFrames").Rows[1].Cells[1].Value = "650";
                Licensed.Click(form, "btnUpdate");
            });

            using (var db = new steelerEntities())
            {
                var project = db.ProjectList.Single();
                Assert.Equal(("Ship1b", 23.5), (project.ProjectName, project.Beam));
                Assert.Equal(650, db.SteelerFrame.Single(r => r.NumberV2 == 1).Position);
                Assert.Equal(6, db.SteelerFrame.Count());
            }
            // The rename and the new position must also reach the active project name and the
            // stored frame position text.
            Assert.Equal("Ship1b", Settings.Default.activeproject);
            Assert.Contains("650", Settings.Default.framePositions);
        }

        [Fact]
        public void ANameTheCompanyHasAndABadFrameRowAreRefusedWithoutWriting()
        {
            Licensed.Start();
            CreateProject("Ship1");
            CreateProject("Ship2");

            // With Ship1 and Ship2 stored, three attempts are each refused: a new Ship1, renaming
            // the edited project to Ship1, and a non-numeric position in grid row index 1, which
            // the message calls row 2. The names therefore stay, and 2 projects of 6 frames leave
            // 12 frame rows.
            Assert.Contains("There is already a project with name 'Ship1'!", CreateProject("Ship1"));
            Assert.Contains("There is already a project with name 'Ship1'!", Run("nsEditProject", form => { Fill(form, "tbProjectname", "Ship1"); Licensed.Click(form, "btnUpdate"); }));
            Assert.Contains("Please enter valid frame number and position in row 2!", Run("nsEditProject", form =>
            {
                Licensed.Field<DataGridView>(form, "dgvFrames").Rows[1].Cells[1].Value = "abc";
                Licensed.Click(form, "btnUpdate");
            }));

            using (var db = new steelerEntities())
            {
                Assert.Equal(new[] { "Ship1", "Ship2" }, db.ProjectList.OrderBy(r => r.ID).Select(r => r.ProjectName).ToArray());
                Assert.Equal(12, db.SteelerFrame.Count());
            }
        }

        [Fact]
        public void SelectProjectSetsTheActiveProjectAndClearsTheBlock()
        {
            Licensed.StartInBlock();
            // Creating Ship2 makes it active, so choosing P1 is a real change; the block set by
            // hand must then reset to -1 and Not Selected.
            CreateProject("Ship2");
            Settings.Default.activeBlockID = 1;
            Settings.Default.activeBlock = "B1";

            Run("nsSelectProject", form =>
            {
                Licensed.Field<ListView>(form, "lvProjects").Items.Cast<ListViewItem>().Single(i => i.Text == "P1").Selected = true;
                Licensed.Click(form, "btnSelect");
            });

            Assert.Equal(("P1", 1), (Settings.Default.activeproject, Settings.Default.activeProjectId));
            Assert.Equal((-1, "Not Selected"), (Settings.Default.activeBlockID, Settings.Default.activeBlock));
        }

        [Fact]
        public void BlockManagerAddsDeletesAndActivatesBlocks()
        {
            Licensed.Start();
            CreateProject("Ship1");
            // The block manager stays open after RunScript returns, so the test fetches it and
            // clicks its buttons directly.
            RhinoApp.RunScript("nsBlockManager", false);
            var form = Open<FormBlockManager>();

            using (var d = new DialogAnswers(DialogResult.Yes))
            {
                // B1, B2 and B3 are added and then B1 again. The duplicate is refused with a
                // message, and B1 is the active block after the loop.
                foreach (var name in new[] { "B1", "B2", "B3", "B1" })
                {
                    Fill(form, "tbBlockName", name);
                    Licensed.Click(form, "btnAdd");
                }
                Assert.Equal("B1", Settings.Default.activeBlock);
                Assert.Contains("There is already a block with name 'B1' in this project!", d.Shown);

                // Index 2 is B3, which is deleted. Index 1 is then B2, which must become active
                // with ID 2, and the form must hide.
                Licensed.Field<ListBox>(form, "lbBlocks").SelectedIndex = 2;
                Licensed.Click(form, "btnDelete");
                Licensed.Field<ListBox>(form, "lbBlocks").SelectedIndex = 1;
                Licensed.Click(form, "btnSetActive");
            }

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1", "B2" }, db.nsBlock.Select(r => r.Name).ToArray());
            Assert.Equal("B2", Settings.Default.activeBlock);
            Assert.Equal(2, Settings.Default.activeBlockID);
            Assert.False(form.Visible);
        }

        [Fact]
        public void ABlockWithPartsIsNotDeleted()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                // A PartList row with BlockNo B1 must keep block B1 from being deleted; btnDelete
                // is clicked without choosing an entry, and the message names B1.
                db.PartList.Add(new PartList { PartID = "B1-1", BlockNo = "B1", ProjectID = 1, MaterialID = 1 });
                db.SaveChanges();
            }
            RhinoApp.RunScript("nsBlockManager", false);

            using (var d = new DialogAnswers(DialogResult.Yes))
            {
                Licensed.Click(Open<FormBlockManager>(), "btnDelete");
                Assert.Contains("Block 'B1' has defined parts or profiles, it can not be deleted!", d.Shown);
            }
            using (var db = new steelerEntities())
                Assert.Equal(1, db.nsBlock.Count());
        }

        /// <summary>A solid carrying the user string of a defined object of project P1.</summary>
        static Guid AddDefined(string key, string value)
        {
            var attributes = new ObjectAttributes();
            attributes.SetUserString(key, value);
            attributes.SetUserString("Project", "P1");
            // The solid is the planar face of a closed triangle through three corners, offset by
            // 10 into a solid. Project is fixed to P1, the project that StartInBlock and the other
            // tests here use.
            var plate = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(100, 0, 0), new Point3d(100, 50, 0), new Point3d(0, 0, 0) }).ToNurbsCurve(), 0.01)[0];
            return RhinoDoc.ActiveDoc.Objects.AddBrep(Brep.CreateFromOffsetFace(plate.Faces[0], 10, 0.01, false, true), attributes);
        }

        static void AddPartRows(params (string partId, string block)[] parts)
        {
            using (var db = new steelerEntities())
            {
                // Each tuple gives one PartList, CurveTable and Marker row in project 1, so the
                // purge tests can count all three tables.
                foreach (var (partId, block) in parts)
                {
                    db.PartList.Add(new PartList { PartID = partId, BlockNo = block, ProjectID = 1, MaterialID = 1 });
                    db.CurveTable.Add(new CurveTable { PartID = partId, ProjectID = 1 });
                    db.Marker.Add(new Marker { containerPartID = partId, ProjectID = 1 });
                }
                db.SaveChanges();
            }
        }

        /// <summary>nsDefinePart on a closed curve (no cutouts, no markers), its dialog filled as a user would; the part's id.</summary>
        Guid DefinePart(params double[] corners)
        {
            // corners holds four points as x, y, z triples, and i % 4 makes the fifth point repeat
            // the first so that the polyline closes. For example, point 4 reads corners[0],
            // corners[1] and corners[2].
            var points = Enumerable.Range(0, 5).Select(i => new Point3d(corners[i % 4 * 3], corners[i % 4 * 3 + 1], corners[i % 4 * 3 + 2]));
            var curve = RhinoDoc.ActiveDoc.Objects.AddCurve(new Polyline(points).ToNurbsCurve());
            // The new curve's id is passed on the command line, and the two _Enter answers end the
            // command's later prompts.
            RhinoApp.RunScript("nsDefinePart " + curve + " _Enter _Enter", false);
            var form = Open<FormDefinePart>();
            // Each combo is set by the text it displays rather than by index, so the order in
            // which the seeded lookups load does not matter.
            foreach (var (combo, text) in new[] { ("cbMaterial", "AH36"), ("cbThickness", "10"), ("cbType", "Frame") })
            {
                var box = Licensed.Field<ComboBox>(form, combo);
                box.SelectedItem = box.Items.Cast<object>().First(o => box.GetItemText(o) == text);
            }
            Licensed.Click(form, "btnCreate");
            // The part is taken to be the last object in the document, so nothing else may be
            // added between btnCreate and this line.
            return RhinoDoc.ActiveDoc.Objects.Last().Id;
        }

        [Fact]
        public void SisterProjectCopiesBlocksPartsAndProfilesIntoTheNewProject()
        {
            Licensed.StartInBlock();
            Settings.Default.activeproject = "P1";
            var line = new LineCurve(new Point3d(100, 250, 0), new Point3d(900, 250, 0));
            int profileId;
            using (var db = new steelerEntities())
            {
                // Seeds a second block B2, a frame at 0, and the AH36, 10 and Frame lookups that
                // DefinePart chooses in its dialog.
                db.nsBlock.Add(new nsBlock { Name = "B2", ProjectID = 1 });
                db.SteelerFrame.Add(new SteelerFrame { Number = 0, NumberV2 = 0, Position = 0, ProjectID = 1 });
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.Thickness.Add(new Thickness { Thickness1 = "10", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.Types.Add(new Types { Type = "Frame", Code = "FR" });
                db.ProfileTypes.Add(new ProfileTypes { Name = "FB-100x10", w = 100, h = 10, Type = "Flat Bar" });
                db.SaveChanges();
            }
            // The first part lies at z 0 and the second at z 1000; the sister part ids expected
            // below end in BL0 and BL1000.
            var parts = new[] { DefinePart(0, 0, 0, 1000, 0, 0, 1000, 500, 0, 0, 500, 0), DefinePart(0, 0, 1000, 800, 0, 1000, 800, 500, 1000, 0, 500, 1000) };
            using (var db = new steelerEntities())
            {
                // The profile row is stored after the parts, and its generated ID is then attached
                // to a solid through the NSProfileID user string.
                var profile = db.Profile.Add(new Profile { ProfileID = 1, BlockID = 1, MaterialID = 1, Number = 1, CurveData = line.serializeCurve(), PlaneData = Plane.WorldYZ.fnSerialize().ToArray() });
                db.SaveChanges();
                profileId = profile.ID;
            }
            var selected = parts.Concat(new[] { AddDefined("NSProfileID", profileId.ToString()) });

            var active = RhinoDoc.ActiveDoc;
            RhinoDoc newFile = null;
            // The sister project fills a document other than the active one. This handler records
            // that document while the command runs and is removed right after it.
            EventHandler<RhinoObjectEventArgs> added = (doc, e) => { if (doc != active) newFile = (RhinoDoc)doc; };
            RhinoDoc.AddRhinoObject += added;
            // The ids of the selection are joined with commas on the command line.
            var shown = Run("nsCreateSisterProject " + string.Join(",", selected), form => { Fill(form, "tbProjectname", "P1-S"); Licensed.Click(form, "button1"); });
            RhinoDoc.AddRhinoObject -= added;

            // Only objects that carry a PartID are compared, so other objects copied into the new
            // document are ignored.
            Assert.Equal(new[] { "B1-1-BL0", "B1-2-BL1000" }, newFile.Objects.Select(o => o.Attributes.GetUserString("PartID")).Where(id => id != null).OrderBy(id => id).ToArray());

            // Saving the sister file is expected to fail, yet its rows must still be written: both
            // blocks, both parts under new ids, their curve rows and the profile under the
            // sister's B1.
            Assert.Contains(shown, s => s.StartsWith("Failed to save sister project file"));
            using (var db = new steelerEntities())
            {
                var sister = db.ProjectList.Single(r => r.ProjectName == "P1-S").ID;
                Assert.Equal(new[] { "B1", "B2" }, db.nsBlock.Where(r => r.ProjectID == sister).Select(r => r.Name).ToArray());
                var sisterParts = db.PartList.Where(r => r.ProjectID == sister).ToList();
                Assert.Equal(new[] { "B1-1-BL0", "B1-2-BL1000" }, sisterParts.Select(r => r.PartID).OrderBy(r => r).ToArray());
                Assert.Equal(2, db.CurveTable.Count(r => r.ProjectID == sister));
                var sisterB1 = db.nsBlock.Single(r => r.ProjectID == sister && r.Name == "B1").ID;
                Assert.Equal(1, db.Profile.Count(r => r.BlockID == sisterB1));
            }
        }

        [Fact]
        public void ARenamedProjectsObjectsCarryTheNewNameAndItsJobsTakeThem()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                db.SteelerFrame.Add(new SteelerFrame { Number = 0, NumberV2 = 0, Position = 0, ProjectID = 1 });
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.Thickness.Add(new Thickness { Thickness1 = "10", AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.Types.Add(new Types { Type = "Frame", Code = "FR" });
                db.SaveChanges();
            }
            var part = DefinePart(0, 0, 0, 1000, 0, 0, 1000, 500, 0, 0, 500, 0);
            // The second solid carries _nestedProject P1 as well as Project P1. After the rename
            // to P1B, both of its keys and the part's Project must read P1B.
            var nested = RhinoDoc.ActiveDoc.Objects.Find(AddDefined("_nestedProject", "P1"));

            Run("nsEditProject", form => { Fill(form, "tbProjectname", "P1B"); Licensed.Click(form, "btnUpdate"); });

            Assert.Equal(new[] { "P1B", "P1B", "P1B" }, new[] { RhinoDoc.ActiveDoc.Objects.Find(part).Attributes.GetUserString("Project"), nested.Attributes.GetUserString("Project"), nested.Attributes.GetUserString("_nestedProject") });
            // nsBringMarkers must show nothing for the renamed part, and a sister made from it
            // must still copy B1-1 as B1-1-BL0.
            Assert.Empty(Run($"nsBringMarkers {part}", null));
            Run($"nsCreateSisterProject {part}", form => { Fill(form, "tbProjectname", "P1B-S"); Licensed.Click(form, "button1"); });
            using (var db = new steelerEntities())
                Assert.Equal("B1-1-BL0", db.PartList.Single(r => r.ProjectList.ProjectName == "P1B-S").PartID);
        }

        [Fact]
        public void SisterProjectRefusesObjectsOfAnotherProject()
        {
            Licensed.StartInBlock();
            // The active project name is P2 while the object carries Project P1, so the only
            // message is the refusal and no project row is added.
            Settings.Default.activeproject = "P2";

            var shown = Run("nsCreateSisterProject " + AddDefined("PartID", "B1-1"), null);

            Assert.Equal(new[] { "There are parts that not belong to project 'P2' in selection!" }, shown.ToArray());
            using (var db = new steelerEntities())
                Assert.Equal(1, db.ProjectList.Count());
        }

        [Fact]
        public void PurgeDeletesTheRowsOfBlockPartsNotInTheDocument()
        {
            Licensed.StartInBlock();
            // B1-1 will be in the document, B1-2 is only in the database, and B2-1 belongs to
            // another block. A stiffener row points at B1-2, and B2-1 gets isSymOf 2.
            AddPartRows(("B1-1", "B1"), ("B1-2", "B1"), ("B2-1", "B2"));
            using (var db = new steelerEntities())
            {
                db.SeparateStiffenerTable.Add(new SeparateStiffenerTable { PartID = "B1-2", PartListID = 2, ProjectID = 1 });
                db.PartList.Single(r => r.PartID == "B2-1").isSymOf = 2;
                db.SaveChanges();
            }
            AddDefined("PartID", "B1-1");

            // Purge must name block B1 twice and remove B1-2 with its curve, marker and stiffener
            // rows. B1-1 and B2-1 must stay, and the isSymOf of B2-1 must be cleared.
            var shown = Run("nsPurgeBlockFromDatabase", null);

            Assert.Equal(2, shown.Count(s => s.Contains("Block: B1")));
            using (var db = new steelerEntities())
            {
                Assert.Equal(new[] { "B1-1", "B2-1" }, db.PartList.OrderBy(r => r.PartID).Select(r => r.PartID).ToArray());
                Assert.Equal(new[] { "B1-1", "B2-1" }, db.CurveTable.OrderBy(r => r.PartID).Select(r => r.PartID).ToArray());
                Assert.Equal(2, db.Marker.Count());
                Assert.Empty(db.SeparateStiffenerTable);
                Assert.Null(db.PartList.Single(r => r.PartID == "B2-1").isSymOf);
            }
        }

        [Fact]
        public void PurgeKeepsTheSupportRowsOfAPartWhoseIdBeginsWithThePurgedOne()
        {
            Licensed.StartInBlock();
            // B1-1 is missing from the document and is purged, while B1-10 is present. Although
            // B1-10 begins with B1-1, only the S1-B1-1 curve row may be removed with it.
            AddPartRows(("B1-1", "B1"), ("B1-10", "B1"));
            using (var db = new steelerEntities())
            {
                db.CurveTable.Add(new CurveTable { PartID = "S1-B1-1:10:AH36:AH36", ProjectID = 1 });
                db.CurveTable.Add(new CurveTable { PartID = "S1-B1-10:10:AH36:AH36", ProjectID = 1 });
                db.SaveChanges();
            }
            AddDefined("PartID", "B1-10");

            Run("nsPurgeBlockFromDatabase", null);

            using (var db = new steelerEntities())
                Assert.Equal(new[] { "B1-10", "S1-B1-10:10:AH36:AH36" }, db.CurveTable.OrderBy(r => r.PartID).Select(r => r.PartID).ToArray());
        }

        [Fact]
        public void PurgeAnsweredNoDeletesNothing()
        {
            Licensed.StartInBlock();
            AddPartRows(("B1-2", "B1"));

            // Every dialog is answered No, so the confirmation is declined and the single row
            // remains.
            using (new DialogAnswers(DialogResult.No))
                RhinoApp.RunScript("nsPurgeBlockFromDatabase", false);

            using (var db = new steelerEntities())
                Assert.Equal(1, db.PartList.Count());
        }

        /// <summary>
        /// FullPath joins parent and child layer names with ::, as in
        /// STRUCTURE::BLOCK_B1::Plate::Deck.
        /// </summary>
        static IEnumerable<string> LayerPaths() => RhinoDoc.ActiveDoc.Layers.Select(l => l.FullPath);

        [Fact]
        public void ImportStandardsMakesTheStructureLayersOfTheActiveBlock()
        {
            Licensed.StartInBlock();

            RhinoApp.RunScript("nsImportStandards", false);

            Assert.Contains("STRUCTURE::BLOCK_B1::Plate::Deck", LayerPaths());
            // Every key of csData.StructureTypes must end some layer path under the active block's
            // layer.
            Assert.All(Logic.Objects.csData.StructureTypes.Keys, type => Assert.Contains(LayerPaths(), p => p.StartsWith("STRUCTURE::BLOCK_B1::") && p.EndsWith("::" + type)));
        }

        [Fact]
        public void WithoutAnActiveProjectTheSelectionDialogsOpenAndTheCommandGoesOn()
        {
            Licensed.StartInBlock();
            // With both ids at -1, the command first asks for a project and then opens the block
            // manager. The handler tells the two forms apart by type and picks the first entry in
            // each.
            Settings.Default.activeProjectId = -1;
            Settings.Default.activeBlockID = -1;

            var shown = Run("nsImportStandards", form =>
            {
                if (form is FormSelectProject)
                {
                    Licensed.Field<ListView>(form, "lvProjects").Items[0].Selected = true;
                    Licensed.Click(form, "btnSelect");
                }
                else
                {
                    Licensed.Field<ListBox>(form, "lbBlocks").SelectedIndex = 0;
                    Licensed.Click(form, "btnSetActive");
                }
            });

            // Take(3) fixes the order of the first three entries only; after the choices the
            // command must go on and make the block's Frame layer.
            Assert.Equal(new[] { "Please select a project!", "FormSelectProject", "FormBlockManager" }, shown.Take(3).ToArray());
            Assert.Equal(("P1", "B1"), (Settings.Default.activeproject, Settings.Default.activeBlock));
            Assert.Contains("STRUCTURE::BLOCK_B1::Frame", LayerPaths());
        }

        [Fact]
        public void WithoutAnActiveBlockChosenTheCommandStops()
        {
            Licensed.StartInBlock();
            Settings.Default.activeBlockID = -1;

            // Cancelling the block manager must stop the command, so only the prompt and the form
            // name are shown and no STRUCTURE layer is made.
            var shown = Run("nsImportStandards", form => form.DialogResult = DialogResult.Cancel);

            Assert.Equal(new[] { "Please select an active block!", "FormBlockManager" }, shown.ToArray());
            Assert.DoesNotContain(LayerPaths(), p => p.StartsWith("STRUCTURE"));
        }

        [Fact]
        public void FeedbackIsStoredForTheCompany()
        {
            Licensed.Start();

            // The first send has a valid address and is stored, while the second, abc, is refused;
            // one feedback row with the test company's id remains.
            var shown = Run("nsFeedback", form => { Fill(form, "tbEmail", "a@b.c", "tbMessage", "Nice tool"); Licensed.Click(form, "btnSend"); });
            shown.AddRange(Run("nsFeedback", form => { Fill(form, "tbEmail", "abc", "tbMessage", "Hi"); Licensed.Click(form, "btnSend"); }));

            Assert.Contains("Please enter a valid e-mail address!", shown);
            using (var db = new steelerEntities())
            {
                var feedback = db.nsFeedback.Single();
                Assert.Equal(("a@b.c", "Nice tool", TestDatabase.Company), (feedback.Email, feedback.Message, feedback.CompanyID));
            }
        }
    }
}
