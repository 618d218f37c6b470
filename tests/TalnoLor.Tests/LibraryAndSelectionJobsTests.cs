/*
 * Tests the library dialogs and the selection commands by running them with RhinoApp.RunScript and
 * setting and clicking their forms' fields. Each test calls Licensed.StartInBlock, seeds database
 * rows through steelerEntities or document objects through AddObject, AddStiffener or
 * AddPlatePart, runs a command, and checks the selection, Settings.Default or the tables. Modal
 * dialogs are handled inside DialogAnswers scopes, whose callback receives each form as it opens.
 * SelectIn wraps that pattern for the list-box selection dialogs. Dispose undoes what a test
 * leaves behind by restoring the settings snapshot taken when the instance was built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
    /// Joins the "database" collection, so xUnit runs these tests one after another with the other
    /// classes in that collection, never in parallel. Each test writes to the active document, to
    /// Settings.Default and to database tables.
    /// </summary>
    [Collection("database")]
    public class LibraryAndSelectionJobsTests : IDisposable
    {
        /// <summary>The settings as the test found them: the jobs save what their dialogs change, and later tests read them.</summary>
        readonly Dictionary<string, object> settingsBefore = Settings.Default.Properties.Cast<System.Configuration.SettingsProperty>().ToDictionary(p => p.Name, p => Settings.Default[p.Name]);

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards. The delete
        /// listener is switched off and open forms are closed before the settings are written back.
        /// </summary>
        public void Dispose()
        {
            csEventHandler.setDeleteListener(false);
            Licensed.CloseForms();
            // Writes back every value captured by settingsBefore when this instance was created,
            // including values a dialog saved during the test.
            foreach (var setting in settingsBefore) Settings.Default[setting.Key] = setting.Value;
            // Saving makes the restored values the persisted ones as well, not only the values
            // held in memory.
            Settings.Default.Save();
        }

        /// <summary>A plate in the document carrying the given user strings (key, value, key, value, …).</summary>
        static Guid AddObject(params string[] userStrings)
        {
            // User strings are read in pairs: an odd count would index past the array and throw.
            // AddObject() with no arguments gives a plate with no user strings, which the
            // selection dialogs list as "Not Defined".
            var attributes = new ObjectAttributes();
            for (int i = 0; i < userStrings.Length; i += 2) attributes.SetUserString(userStrings[i], userStrings[i + 1]);
            return Licensed.AddPlate(100, 50, attributes);
        }

        /// <summary>
        /// Ids are sorted so that comparisons ignore the order in which Rhino returns the selected
        /// objects.
        /// </summary>
        static Guid[] Selected() => RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).Select(o => o.Id).OrderBy(id => id).ToArray();

        static T Open<T>(string command) where T : Form
        {
            // Single throws when no form of type T, or more than one, is open after the command.
            // This checks that the command left exactly one such modeless form.
            RhinoApp.RunScript(command, false);
            return Application.OpenForms.OfType<T>().Single();
        }

        /// <summary>Runs a selection command whose dialog lists values in a list box: picks the items, clicks Select; the items listed.</summary>
        static List<string> SelectIn(string command, string listBox, params string[] items)
        {
            var listed = new List<string>();
            // The callback receives the dialog while RunScript is still running. The scope ends
            // only after the command returns.
            using (new DialogAnswers(DialogResult.OK, form =>
            {
                var list = Licensed.Field<ListBox>(form, listBox);
                // The full list is captured before anything is picked, so the return value shows
                // every entry the dialog offered.
                listed.AddRange(list.Items.Cast<object>().Select(i => i.ToString()));
                // IndexOf returns -1 for an entry that is not listed, and SetSelected(-1) throws.
                // An expected value missing from the list therefore fails the test here.
                foreach (var item in items) list.SetSelected(list.Items.IndexOf(item), true);
                Licensed.Click(form, "btnSelect");
            }))
                RhinoApp.RunScript(command, false);
            return listed;
        }

        /// <summary>
        /// The expected ids are sorted like Selected(), so argument order does not matter. Array
        /// equality also fails if any extra object is selected.
        /// </summary>
        static void AssertSelected(params Guid[] ids) => Assert.Equal(ids.OrderBy(id => id).ToArray(), Selected());

        [Fact]
        public void LibraryManagerKeepsTheCompanysMaterialsThicknessesProfilesAndCutoutTypesBesideTheStandardOnes()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                // Material "A" belongs to owner 52, not to the test company. It is used to show
                // which list shows it and which check rejects it.
                db.nsMaterial.Add(new nsMaterial { Name = "A", Density = 7.85, AddedBy = 52, ShowTo = 52 });
                db.SaveChanges();
            }
            var library = Open<FormLibraryManager>("nsLibraryManager");

            Licensed.Click(library, "btnMaterials");
            var materials = Application.OpenForms.OfType<FormMaterialManagement>().Single();
            using (var answers = new DialogAnswers(DialogResult.OK))
            {
                // "S355" is new and is accepted. "A" is rejected as already existing, even though
                // only owner 52 holds a material with that name.
                foreach (var name in new[] { "S355", "A" })
                {
                    Licensed.Field<TextBox>(materials, "tbName").Text = name;
                    Licensed.Field<TextBox>(materials, "tbDensity").Text = "7.85";
                    Licensed.Click(materials, "btnAddMaterial");
                }
                Assert.Equal(new[] { "Material added successfully!", "Entered material already exists!" }, answers.Shown);
            }
            // Only S355 is listed, so owner 52's "A" stays out of the view. SubItems[1] holds the
            // name column.
            Assert.Equal("S355", Assert.Single(Licensed.Field<ListView>(materials, "lvMaterials").Items.Cast<ListViewItem>()).SubItems[1].Text);

            Licensed.Click(library, "btnPlateThicknesses");
            var thicknesses = Application.OpenForms.OfType<FormPlateThicknessManagement>().Single();
            Licensed.Field<TextBox>(thicknesses, "tbNewThickness").Text = "12.5";
            using (new DialogAnswers(DialogResult.OK)) Licensed.Click(thicknesses, "btnAddThickness");

            // Profile FB100x10 is given W1 10 and H1 100 before the add button is clicked.
            Licensed.Field<TextBox>(library, "tbPrfName").Text = "FB100x10";
            Licensed.Field<TextBox>(library, "tbW1").Text = "10";
            Licensed.Field<TextBox>(library, "tbH1").Text = "100";
            using (new DialogAnswers(DialogResult.OK)) Licensed.Click(library, "btnAddProfileType");

            // The cutout fields live on the tpCutoutTypes page, so that tab is selected before the
            // collar option and its fields are filled.
            var tabs = Licensed.Field<TabControl>(library, "tabControl1");
            tabs.SelectedTab = Licensed.Field<TabPage>(library, "tpCutoutTypes");
            Licensed.Field<RadioButton>(library, "rbCollarCutout").Checked = true;
            Licensed.Field<ComboBox>(library, "cbCutoutProfile").Text = "HP";
            Licensed.Field<TextBox>(library, "tbCutoutCode").Text = "K1";
            Licensed.Field<TextBox>(library, "tbCutoutName").Text = "Collar";
            using (new DialogAnswers(DialogResult.OK)) Licensed.Click(library, "btnAddCutoutType");

            // A fresh context reads what the dialogs wrote. Every added row must carry the test
            // company's id in its owner column.
            using (var db = new steelerEntities())
            {
                Assert.Equal(TestDatabase.Company, db.nsMaterial.Single(r => r.Name == "S355").ShowTo);
                Assert.Equal(TestDatabase.Company, db.Thickness.Single(r => r.Thickness1 == "12.5").AddedBy);
                Assert.Equal(TestDatabase.Company, db.ProfileTypes.Single(r => r.Name == "FB100x10").ShowTo);
                Assert.Equal("K1", db.StiffenerCollarCutoutType.Single(r => r.ShowTo == TestDatabase.Company).Code);
            }
        }
    
        /// <summary>Answers the folder or file dialog that Windows Forms opens (its form keeps the dialog as owner) with a path.</summary>
        static void AnswerFileDialog(Form form, string path)
        {
            // Reads the form's private "owner" field by reflection to reach the dialog behind it.
            const System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var dialog = form.GetType().GetField("owner", own)?.GetValue(form);
            // A folder dialog only needs the path and an OK result on its hosting form.
            if (dialog is FolderBrowserDialog folder)
            {
                folder.SelectedPath = path;
                form.DialogResult = DialogResult.OK;
                return;
            }
            // Otherwise the dialog is treated as a FileDialog. The file and directory are set and
            // the name box is filled before the open/save button is pressed, so the button acts on
            // the given path.
            typeof(FileDialog).GetMethod("SetFileAndDirectory", own).Invoke(dialog, new object[] { path });
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", own).GetValue(dialog)).Text = path;
            ((Button)typeof(FileDialog).GetField("openSaveButton", own).GetValue(dialog)).PerformClick();
        }

        [Fact]
        public void SettingsAreSavedAsTypedAndComeBackFromTheExportedFile()
        {
            Licensed.StartInBlock();
            // A fresh, uniquely named temp folder guarantees that the export is the only file in
            // it, which Single relies on below.
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            var file = "";
            using (new DialogAnswers(DialogResult.OK, form =>
            {
                // The file == "" guard schedules the script only the first time FormSettings
                // appears. BeginInvoke runs it once the modal settings form is processing
                // messages, so the clicks that open further dialogs work.
                if (form is FormSettings settings && file == "")
                    settings.BeginInvoke((Action)(() =>
                {
                    Licensed.Field<TextBox>(settings, "tbPltWidth").Text = "6000";
                    Licensed.Field<CheckBox>(settings, "cbShowProjectInfoLiveText").Checked = true;
                    // Before export, file holds the folder, so the folder dialog opened by
                    // btnExport is answered with dir.
                    file = dir;
                    Licensed.Click(settings, "btnExport");
                    // The exported file's path is taken from the folder, so the file dialog opened
                    // by btnImport is answered with it.
                    file = System.IO.Directory.GetFiles(dir).Single();
                    // Width is changed to 3000 before importing. A final value of 6000 proves the
                    // import restored the exported value.
                    Licensed.Field<TextBox>(settings, "tbPltWidth").Text = "3000";
                    Licensed.Click(settings, "btnImport");
                    Licensed.Click(settings, "btnOk");
                }));
                else if (!(form is FormSettings)) AnswerFileDialog(form, file);
            }))
                RhinoApp.RunScript("nsSettings", false);

            Assert.StartsWith("TalnoLor_Settings_", System.IO.Path.GetFileName(file));
            // The export stores each setting as name#EQTO#value#SETSEP#, as this plateWidth entry
            // shows.
            Assert.Contains("plateWidth#EQTO#6000#SETSEP#", System.IO.File.ReadAllText(file));
            Assert.Equal(6000, Settings.Default.plateWidth);
            Assert.True(Settings.Default.ShowLiveInfoText);
            // Reads the private static Conduit field. Enabling cbShowProjectInfoLiveText must also
            // leave the live info conduit enabled.
            var liveInfo = (Rhino.Display.DisplayConduit)typeof(csLiveInfoTextConduitHandler).GetField("Conduit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.True(liveInfo.Enabled);
        }
    
        [Fact]
        public void AnEndTypeJoinsTheLibraryOnlyWhenItsCutterCanBeBuiltFromItsParameters()
        {
            Licensed.StartInBlock();
            Licensed.Click(Open<FormLibraryManager>("nsLibraryManager"), "btnEndTypes");
            var endTypes = Application.OpenForms.OfType<FormEndTypeManagement>().Single();
            var type = Licensed.Field<ComboBox>(endTypes, "cbType");
            // FindStringExact picks the "X" entry in cbType, whose parameter is typed into tbX.
            type.SelectedIndex = type.FindStringExact("X");
            using (var answers = new DialogAnswers(DialogResult.OK))
            {
                // "30" passes validation. "abc" cannot build a cutter and is refused with the
                // failure message.
                foreach (var x in new[] { "30", "abc" })
                {
                    Licensed.Field<TextBox>(endTypes, "tbX").Text = x;
                    Licensed.Click(endTypes, "btnAdd");
                }
                Assert.Equal(new[] { "New end type added successfully!", "Failed to validate the end type! Please check parameters!" }, answers.Shown);
            }
            using (var db = new steelerEntities())
                Assert.Equal("X_30", db.StiffenerEndType.Single().Name);
        }

        [Fact]
        public void TheMaterialFilterOfTheLibraryNarrowsTheMaterialListsOfThePartDialogs()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                // Owner 52's "A" and the company's "AH36" give the filter one material to keep and
                // one to drop.
                db.nsMaterial.Add(new nsMaterial { Name = "A", Density = 7.85, AddedBy = 52, ShowTo = 52 });
                db.nsMaterial.Add(new nsMaterial { Name = "AH36", Density = 7.85, AddedBy = TestDatabase.Company, ShowTo = TestDatabase.Company });
                db.SaveChanges();
            }
            // The filter starts off and empty, so whatever is stored afterwards comes from the
            // checkbox clicks below.
            Settings.Default.FilterMaterialLibrary = false;
            Settings.Default.FilterMaterialLibraryList = "";
            Licensed.Click(Open<FormLibraryManager>("nsLibraryManager"), "btnMaterials");
            var materials = Application.OpenForms.OfType<FormMaterialManagement>().Single();
            Licensed.Field<CheckBox>(materials, "cbFilterMatLibrary").Checked = true;
            var filter = Licensed.Field<CheckedListBox>(materials, "clbMat");
            // Checks AH36 and unchecks every other entry in clbMat.
            for (int i = 0; i < filter.Items.Count; i++) filter.SetItemChecked(i, filter.Items[i].ToString() == "AH36");

            // A ComboBox that is not on a form needs its own BindingContext before a bound data
            // source fills its Items.
            var partMaterials = new ComboBox { BindingContext = new BindingContext() };
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref partMaterials, 0);

            // The filter list is stored as names each followed by a comma, here "AH36,". It is
            // stored as soon as the boxes change, with no OK click.
            Assert.Equal("AH36,", Settings.Default.FilterMaterialLibraryList);
            Assert.Equal("AH36", Assert.Single(partMaterials.Items.Cast<nsMaterial>()).Name);
        }

        [Fact]
        public void PlateManagerListsTheActiveProjectsRawPlatesAndDeletesOneWithItsScrap()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                // Material "A" is added first so that the plate rows below can refer to a
                // material.
                db.nsMaterial.Add(new nsMaterial { Name = "A", Density = 7.85, ShowTo = 52 });
                db.SaveChanges();
                int project = Settings.Default.activeProjectId;
                // PL-9 goes to the next project id, so the manager must leave it out.
                var plates = new[] { "PL-1", "PL-2", "PL-9" }.Select(n => new Plate { Number = n, MaterialID = 1, ProjectID = n == "PL-9" ? project + 1 : project, Thickness = 8, Width = 6000, Height = 2000, prepareDate = DateTime.Now }).ToList();
                db.Plate.AddRange(plates);
                db.SaveChanges();
                // The scrap row is added after the first SaveChanges, once plates[0].ID holds its
                // generated key.
                db.Plate.Add(new Plate { Number = "PL-1-S", MaterialID = 1, ProjectID = project, scrapOf = plates[0].ID, prepareDate = DateTime.Now });
                db.SaveChanges();
            }
            var manager = Open<FormPlateManager>("nsPlateManager");
            var list = Licensed.Field<ListView>(manager, "lvPlates");
            // Only PL-1 and PL-2 are listed. The scrap row PL-1-S and the other project's PL-9 are
            // not.
            Assert.Equal(new[] { "PL-1", "PL-2" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

            list.Items[0].Selected = true;
            // DialogResult.Yes answers the delete confirmation.
            using (new DialogAnswers(DialogResult.Yes)) Licensed.Click(manager, "btnDeleteSelected");

            Assert.Equal("PL-2", Assert.Single(list.Items.Cast<ListViewItem>()).SubItems[1].Text);
            using (var db = new steelerEntities())
                Assert.Equal(new[] { "PL-2", "PL-9" }, db.Plate.Select(r => r.Number).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void ShowNavigationSwitchesTheNavigationOverlayOnAndOff()
        {
            Licensed.StartInBlock();
            // The command's private conduit is read once, before the command runs.
            var conduit = (Rhino.Display.DisplayConduit)typeof(CmdShowNavigation).GetField("navigationConduit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CmdShowNavigation.Instance);

            // Each run of the command flips both the exists flag and the conduit's Enabled state.
            RhinoApp.RunScript("nsShowNavigation", false);
            Assert.True(csNavigationConduit.exists && conduit.Enabled);
            RhinoApp.RunScript("nsShowNavigation", false);
            Assert.False(csNavigationConduit.exists || conduit.Enabled);
        }

        [Fact]
        public void AddRulerDrawsTheFramesOfTheSelectedProjectAsSelectableGeometryOrAsADisplay()
        {
            Licensed.StartInBlock();
            // With framespacing set to 0, the selected project's FrameSpacing of 600 is expected
            // to set the spacing.
            Settings.Default.framespacing = 0;
            using (var db = new steelerEntities())
            {
                db.ProjectList.Add(new ProjectList { ProjectName = "P7", Lenght = 3, Beam = 10, FrameSpacing = 600, CompanyID = TestDatabase.Company });
                db.SaveChanges();
            }
            using (new DialogAnswers(DialogResult.OK, form =>
            {
                // Picks project P7 in the project dialog, making it the project whose frames the
                // ruler draws.
                Licensed.Field<ListView>(form, "lvProjects").FindItemWithText("P7").Selected = true;
                Licensed.Click(form, "btnSelect");
            }))
                RhinoApp.RunScript("nsSelectProject", false);
            Settings.Default.addRulerType = "Selectable";

            // Text height 40 is typed as a command option, and the command also stores it in
            // addRulerTextHeight.
            RhinoApp.RunScript("nsAddRuler textHeight 40 Enter", false);

            var ruler = RhinoDoc.ActiveDoc.Objects.Where(o => RhinoDoc.ActiveDoc.Layers[o.Attributes.LayerIndex].Name == "FrameRuler").ToList();
            // 6 * 2 + 1 = 13 curves are expected on the FrameRuler layer, along with a label "5"
            // at text height 40.
            Assert.Equal(6 * 2 + 1, ruler.Count(o => o.Geometry is Curve));
            Assert.Contains(ruler, o => o.Geometry is TextEntity t && t.Text == "5" && t.TextHeight == 40);
            Assert.Equal(40, Settings.Default.addRulerTextHeight);

            // Choosing the Type option and pressing Enter leaves a ruler conduit shown. A plain
            // second run removes it again.
            RhinoApp.RunScript("nsAddRuler Type Enter", false);
            Assert.True(csRulerConduitHandler.exists);
            RhinoApp.RunScript("nsAddRuler", false);
            Assert.False(csRulerConduitHandler.exists);
        }

        [Fact]
        public void AddRulerEscapedAddsNoRuler()
        {
            Licensed.StartInBlock();
            Settings.Default.addRulerType = "Display";
            Assert.False(csRulerConduitHandler.exists);

            // Escape cancels the command, so RunScript returns false and no conduit is created.
            Assert.False(RhinoApp.RunScript("nsAddRuler Escape", false));

            Assert.False(csRulerConduitHandler.exists);
        }

        [Fact]
        public void SelByBlockSelectsTheObjectsOfTheChosenBlockFromAnyOfItsUserStrings()
        {
            Licensed.StartInBlock();
            // The three B1 objects carry the block under different keys. For nestedPOZ, the value
            // "B1-12" counts as block B1.
            var part = AddObject("NSBlock", "B1");
            var profile = AddObject("NSBlockName", "B1");
            var unrolled = AddObject("nestedPOZ", "B1-12");
            AddObject("NSBlock", "B2");
            AddObject();

            var listed = SelectIn("nsSelByBlock", "lbBlock", "B1");

            // "B1-12" adds no entry of its own. The stringless plate appears as "Not Defined".
            Assert.Equal(new[] { "B1", "B2", "Not Defined" }, listed);
            AssertSelected(part, profile, unrolled);
        }

        [Fact]
        public void SelByMaterialSelectsTheObjectsOfTheChosenMaterials()
        {
            Licensed.StartInBlock();
            var part = AddObject("Material", "AH36");
            var stiffener = AddObject("NSMaterial", "AH36");
            var undefined = AddObject();
            // This object's material "A" is not chosen, so it must stay unselected.
            AddObject("nestedMaterial", "A");

            // "Not Defined" picks the object without any material string.
            SelectIn("nsSelByMaterial", "lbMaterial", "AH36", "Not Defined");

            AssertSelected(part, stiffener, undefined);
        }

        [Fact]
        public void SelectingWithNothingChosenAsksForAChoiceAndKeepsTheDialogOpen()
        {
            Licensed.StartInBlock();
            AddObject("Material", "AH36");
            bool stillOpen = false;
            int answered = 0;
            using (var answers = new DialogAnswers(DialogResult.OK, form =>
            {
                // Only the first form to appear, the selection dialog, gets the scheduled click.
                // The warning shown after it is simply answered OK.
                if (answered++ == 0) form.BeginInvoke((Action)(() =>
                {
                    Licensed.Click(form, "btnSelect");
                    // Visibility is read right after clicking Select with nothing chosen, before
                    // Close ends the dialog so RunScript can return.
                    stillOpen = form.Visible;
                    form.Close();
                }));
            }))
            {
                RhinoApp.RunScript("nsSelByMaterial", false);
                Assert.Contains("Please select material(s)!", answers.Shown);
            }
            Assert.True(stillOpen);
            Assert.Empty(Selected());
        }

        [Fact]
        public void SelByThicknessReadsPlatesAndTheThicknessInAFlatBarOrBulbProfileName()
        {
            Licensed.StartInBlock();
            // Plates give their thickness under the "Thickness" key. Stiffeners get theirs from
            // the number after the dash in the profile name.
            var plate = AddObject("Thickness", "10");
            var flatBar = AddObject("StiffenerID", "4", "NSProfile", "FB-10x100");
            AddObject("StiffenerID", "5", "NSProfile", "HP-8x120");
            AddObject("THK", "12");

            var listed = SelectIn("nsSelByThickness", "thicknesslb", "10");

            // The list is ordered as text, so "8" from HP-8x120 comes after "12", which comes from
            // the THK key.
            Assert.Equal(new[] { "10", "12", "8" }, listed);
            AssertSelected(plate, flatBar);
        }

        [Fact]
        public void SelNestedSelectsThePartsOfTheChosenPlateOrEveryNestedPartForAll()
        {
            Licensed.StartInBlock();
            var first = AddObject("PlateName", "PL-1");
            var second = AddObject("PlateName", "PL-2");
            AddObject();

            SelectIn("nsSelNested", "lbPlate", "PL-1");
            AssertSelected(first);
            // "All" selects every object that has a PlateName. The stringless plate stays out.
            SelectIn("nsSelNested", "lbPlate", "All");
            AssertSelected(first, second);
        }

        static Guid AddStiffener(int recId, string profile) => AddObject("StiffenerID", recId.ToString(), "NSProfile", profile);

        [Fact]
        public void SelStiffenersSelectsByProfileAndReportsStiffenersWhoseRowsAreGone()
        {
            Licensed.StartInBlock();
            using (var db = new steelerEntities())
            {
                // Stiffener rows 1 to 3 are attached to this one part row, so every stiffener
                // object below except id 99 has a matching row.
                db.PartList.Add(new PartList { PartID = "B1-PL-1", ProjectID = Settings.Default.activeProjectId, MaterialID = 1 });
                db.SaveChanges();
                db.SeparateStiffenerTable.AddRange(new[] { 1, 2, 3 }.Select(n => new SeparateStiffenerTable { PartListID = db.PartList.First().ID, StiffenerID = n }));
                db.SaveChanges();
            }
            var fb = AddStiffener(1, "FB-10x100");
            AddStiffener(2, "HP-8x120");
            var fb2 = AddStiffener(3, "FB-10x100");

            var form = Open<FormSelStiffeners>("nsSelStiffeners");
            var list = Licensed.Field<ListBox>(form, "lbProfile");
            // Stiffeners 1 and 3 carry FB-10x100, so picking it selects both and leaves the HP
            // stiffener unselected.
            list.SetSelected(list.Items.IndexOf("FB-10x100"), true);
            Licensed.Click(form, "btnSelect");
            AssertSelected(fb, fb2);

            Licensed.CloseForms();
            // Id 99 has no SeparateStiffenerTable row.
            var orphan = AddStiffener(99, "FB-10x100");
            using (var answers = new DialogAnswers(DialogResult.OK))
            {
                // Running the command now reports the missing row, selects only the orphan and
                // opens no selection form.
                RhinoApp.RunScript("nsSelStiffeners", false);
                Assert.Contains("SELECTED STIFFENER(S) NOT FOUND IN DATABASE!", answers.Shown);
            }
            AssertSelected(orphan);
            Assert.Empty(Application.OpenForms.OfType<FormSelStiffeners>());
        }

        [Fact]
        public void SelWithUnrolledAddsEachPartsUnrolledTwinAndEachTwinsPart()
        {
            Licensed.StartInBlock();
            var part = AddObject("PartID", "B1-PL-1");
            var twin = AddObject("nestedPartID", "B1-PL-1");
            var otherPart = AddObject("PartID", "B1-PL-2");
            var otherTwin = AddObject("nestedPartID", "B1-PL-2");
            // This part has no unrolled twin and is not on the command line, so it must stay
            // unselected.
            AddObject("PartID", "B1-PL-3");

            // Object ids are passed on the command line. The part brings in its twin through the
            // matching nestedPartID, and the twin brings in its part.
            RhinoApp.RunScript($"nsSelWithUnrolled {part},{otherTwin}", false);

            AssertSelected(part, twin, otherPart, otherTwin);
        }

        [Fact]
        public void ControlPlateSizesTurnsRedOnlyTheSurfacesLargerThanTheRawPlate()
        {
            Licensed.StartInBlock();
            // The usable raw plate is 6000 by 2000, with an offset of 10.
            Settings.Default.plateWidth = 6000;
            Settings.Default.plateHeight = 2000;
            Settings.Default.plateOffset = 10;
            // The 5000 by 1500 plate fits. The 7000 by 1000 plate is longer than 6000 and must be
            // flagged.
            var fits = Licensed.AddPlate(5000, 1500);
            var tooLong = Licensed.AddPlate(7000, 1000);

            using (var answers = new DialogAnswers(DialogResult.OK))
            {
                RhinoApp.RunScript($"nsControlPlateSizes {fits},{tooLong}", false);
                Assert.Equal(new[] { "Selected surface(s) can not fit to specified plate size!" }, answers.Shown);
            }

            // Only the oversized surface is selected and coloured red. The fitting one keeps a
            // colour other than red.
            AssertSelected(tooLong);
            Assert.Equal(Color.Red.ToArgb(), RhinoDoc.ActiveDoc.Objects.Find(tooLong).Attributes.ObjectColor.ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), RhinoDoc.ActiveDoc.Objects.Find(fits).Attributes.ObjectColor.ToArgb());
        }
    
        /// <summary>A plate part defined from a closed outline: its 10 mm slab in the document and its outline row, as nsDefinePart leaves them.</summary>
        static Guid AddPlatePart(string partId, params Point3d[] corners)
        {
            // Repeats the first corner at the end so that the polyline is closed.
            var outline = new Polyline(corners.Concat(new[] { corners[0] })).ToNurbsCurve();
            // The planar face is offset by 10 into a solid, with a tolerance of 0.01.
            var slab = Brep.CreateFromOffsetFace(Brep.CreatePlanarBreps(outline, 0.01)[0].Faces[0], 10, 0.01, false, true);
            using (var db = new steelerEntities())
            {
                // The outline row is stored under the active project id, as read at the moment of
                // the call.
                db.CurveTable.Add(new CurveTable { PartID = partId, ProjectID = Settings.Default.activeProjectId, CurveData = csMethods.serializeCurve(outline) });
                db.SaveChanges();
            }
            var attributes = new ObjectAttributes();
            attributes.SetUserString("PartID", partId);
            attributes.SetUserString("PartType", "Curve");
            return RhinoDoc.ActiveDoc.Objects.AddBrep(slab, attributes);
        }

        [Fact]
        public void CheckInterferenceSelectsPartsThatCrossButNotPartsThatMeetAtAnEdgeAndPassesOverAPartOfAnotherProject()
        {
            Licensed.StartInBlock();
            // The deck is a 1000 by 500 slab in the plane z = 0.
            var deck = AddPlatePart("B1-PL-1", new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 500, 0), new Point3d(0, 500, 0));
            // This plate stands at y = 250 and spans z from -200 to 200, cutting through the deck.
            var crossing = AddPlatePart("B1-PL-2", new Point3d(200, 250, -200), new Point3d(800, 250, -200), new Point3d(800, 250, 200), new Point3d(200, 250, 200));
            // This plate starts at z = 10, where the test expects it only to meet the deck.
            AddPlatePart("B1-PL-3", new Point3d(100, 400, 10), new Point3d(900, 400, 10), new Point3d(900, 400, 300), new Point3d(100, 400, 300));
            // PL-4 also cuts the deck, but its outline row is stored under the next project id.
            // The active id is put back before the check runs.
            Settings.Default.activeProjectId++;
            AddPlatePart("B1-PL-4", new Point3d(500, -100, -100), new Point3d(500, 600, -100), new Point3d(500, 600, 100), new Point3d(500, -100, 100));
            Settings.Default.activeProjectId--;

            RhinoApp.RunScript("nsCheckInterference", false);

            // Only the deck and PL-2 are selected. The touching PL-3 and the other project's PL-4
            // are left out.
            AssertSelected(deck, crossing);
        }
    }
}
