/*
 * Lets the user build stiffener end-type names from a type code and its parameters, check each
 * name by asking for its cutter geometry, store it through the end-type repository, and delete
 * stored ones by ID. A second panel keeps a visibility filter of end-type names in application
 * settings, either one comma-separated list for all work or a marked segment per project and
 * block. loadLists is the shared refresh: it fills the library view and the filter list box,
 * optionally rebinding the project and block combo boxes first. Change handlers are detached while
 * controls are rebound, and each filter edit is saved before the lists reload.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    public partial class FormEndTypeManagement : Form
    {
        /// <summary>
        /// Shared by the constructor, which installs it as the list view's sorter, and by
        /// lvEndTypes_ColumnClick, which changes its column and order; it carries the current sort
        /// state from one click to the next.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;
        public FormEndTypeManagement()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;

            // Create an instance of a ListView column sorter and assign it to the ListView control.
            lvwColumnSorter = new ListViewColumnSorter();
            // After this assignment the list view orders its items through the sorter whenever it
            // sorts, so the column-click handler only has to adjust the sorter and call Sort.
            lvEndTypes.ListViewItemSorter = lvwColumnSorter;
        }

        /// <summary>
        /// Runs once when the form loads. It centers the window on the monitor under the cursor and
        /// fills the type combo box. It then restores the filter checkbox, radio buttons and layout
        /// from settings before the first loadLists.
        /// </summary>
        private void FormEndTypeManagement_Load(object sender, EventArgs e)
        {
            // Get primary screen.
            var ps = Screen.PrimaryScreen;

            // Find the monitor which cursor in on.
            foreach (Screen s in Screen.AllScreens)
            {
                // A 10 by 10 rectangle at the cursor is tested against each screen's bounds; the
                // first screen that touches it wins, and if none does the primary screen kept from
                // above is used.
                if (s.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                {
                    ps = s;
                    break;
                }
            }

            // Now we'll find center x and y coordinates for the window.
            int windowPosX = ((ps.Bounds.Width - this.PreferredSize.Width) / 2) + ps.Bounds.X;
            // Centering subtracts the form's preferred size from the screen size, halves it with
            // integer division and adds the screen origin; for a 1920-wide monitor at X 1920 and a
            // preferred width of 603, X is (1920 - 603) / 2 + 1920 = 2578.
            int windowPosY = ((ps.Bounds.Height - this.PreferredSize.Height) / 2) + ps.Bounds.Y;

            // Apply position.
            Location = new Point(windowPosX, windowPosY);
            this.WindowState = FormWindowState.Normal;
            this.BringToFront();
            this.Focus();

            // The handler is detached while DataSource is assigned, because binding a list selects
            // its first item and would fire the handler mid-setup; it is then called by hand with
            // null arguments so the first code, C, sets up its picture, fields and name.
            cbType.SelectedIndexChanged -= cbType_SelectedIndexChanged;
            cbType.DataSource = new List<string>()
            {
                "C", "TH", "T", "K1", "K", "B", "B1", "B2", "L1", "L", "JH1", "JH", "G", "G1", "G2", "HR", "Z", "ZH", "X", "S", "SJ", "SH", "P", "PJ", "PH", "E", "EC", "EGC"
            };
            cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;
            cbType_SelectedIndexChanged(null, null);

            cbFilterEndTypeLibrary.CheckedChanged -= cbFilterEndTypeLibrary_CheckedChanged;
            // The checkbox is set with its handler detached so that restoring the saved value does
            // not write it back to settings and reload the lists; the enabled states that handler
            // would set are applied by hand below from the same setting.
            cbFilterEndTypeLibrary.Checked = Properties.Settings.Default.FilterEndTypeLibrary;
            cbFilterEndTypeLibrary.CheckedChanged += cbFilterEndTypeLibrary_CheckedChanged;
            lbEndType.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            btnAddtoFilter.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            btnDeleteFilter.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            gbFilterFor.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            lblProject.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            lblBlock.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            cbFilterProject.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            cbFilterBlock.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;

            rbFilterForAll.CheckedChanged -= rbFilterForAll_CheckedChanged;
            // Only rbFilterForAll carries a handler, so detaching it is enough to set both radio
            // buttons from the stored mode without saving it again; any stored value other than
            // All selects the per-project-block button.
            rbFilterForAll.Checked = Properties.Settings.Default.FilterEndTypeLibraryType == "All";
            rbFilterForEachProjectBlock.Checked = Properties.Settings.Default.FilterEndTypeLibraryType != "All";
            rbFilterForAll.CheckedChanged += rbFilterForAll_CheckedChanged;

            // The same layout switch appears in cbFilterEndTypeLibrary_CheckedChanged and
            // rbFilterForAll_CheckedChanged: in All mode the project and block rows are hidden and
            // the list box starts at Y 104 with height 529; otherwise it moves to Y 164 with
            // height 469, so both layouts end at Y 633.
            if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
            {
                lblProject.Visible = false;
                cbFilterProject.Visible = false;
                lblBlock.Visible = false;
                cbFilterBlock.Visible = false;

                lbEndType.Location = new Point(6, 104);
                lbEndType.Size = new Size(lbEndType.Width, 529);
            }
            else
            {
                lblProject.Visible = true;
                cbFilterProject.Visible = true;
                lblBlock.Visible = true;
                cbFilterBlock.Visible = true;

                lbEndType.Location = new Point(6, 164);
                lbEndType.Size = new Size(lbEndType.Width, 469);
            }

            // Called with its default argument so the project and block combo boxes are bound and
            // preselected before the filter list is parsed from their text.
            loadLists();
        }

        /// <summary>
        /// Refreshes both lists. The library view gets one row per end type with ID, type and name;
        /// the ID column has width 0, so it is hidden yet still readable by btnDelete_Click. When
        /// loadProjectBlocks is true the project and block combo boxes are rebound first; callers
        /// pass false when only end types or filters changed. The filter list box then shows every
        /// end type, the names in the All list, or the names in the current project-block segment,
        /// following the stored filter settings.
        /// </summary>
        private void loadLists(bool loadProjectBlocks = true)
        {
            // CUSTOM LIBRARY LIST-VIEW -START
            // loading databases
            List<Logic.Objects.csStiffenerEndType> endTypes = repoStiffenerEndType.GetObjects(true);

            lvEndTypes.Items.Clear();

            foreach (Logic.Objects.csStiffenerEndType et in endTypes)
                lvEndTypes.Items.Add(new ListViewItem(new string[] { et.ID.ToString(), et.Type, et.Name }));
            // CUSTOM LIBRARY LIST-VIEW -END

            // CUSTOM END TYPE FILTER PART
            if (loadProjectBlocks)
            {
                // Both selection handlers are detached while binding, so setting DataSource and
                // SelectedIndex does not run loadProjectBlockFilterList before both lists are
                // complete.
                cbFilterProject.SelectedIndexChanged -= cbFilterProject_SelectedIndexChanged;
                cbFilterBlock.SelectedIndexChanged -= cbFilterBlock_SelectedIndexChanged;

                cbFilterProject.DataSource = repoProject.GetRecordsOfCompany();
                cbFilterProject.DisplayMember = "ProjectName";
                cbFilterProject.ValueMember = "ID";
                // Selects the project whose ID equals the stored active project; if none matches,
                // the selection stays where the binding left it.
                for (int i = 0; i < cbFilterProject.Items.Count; i++)
                    if ((cbFilterProject.Items[i] as ProjectList).ID == Properties.Settings.Default.activeProjectId)
                    {
                        cbFilterProject.SelectedIndex = i;
                        break;
                    }

                // Blocks are fetched for whichever project ended up selected, and the stored
                // active block is then looked up among them by ID in the same way.
                cbFilterBlock.DataSource = repoBlock.getProjectBlocks((int)cbFilterProject.SelectedValue);
                cbFilterBlock.DisplayMember = "Name";
                cbFilterBlock.ValueMember = "ID";
                for (int i = 0; i < cbFilterBlock.Items.Count; i++)
                    if ((cbFilterBlock.Items[i] as nsBlock).ID == Properties.Settings.Default.activeBlockID)
                    {
                        cbFilterBlock.SelectedIndex = i;
                        break;
                    }

                cbFilterProject.SelectedIndexChanged += cbFilterProject_SelectedIndexChanged;
                cbFilterBlock.SelectedIndexChanged += cbFilterBlock_SelectedIndexChanged;
            }

            lbEndType.Items.Clear();

            // Filter entries are matched by name against this list, so a stored name whose end
            // type no longer exists shows nothing.
            List<Logic.Objects.csStiffenerEndType> endTypeList = repoStiffenerEndType.GetObjects(false);

            // getting added filter list
            if (Properties.Settings.Default.FilterEndTypeLibrary)
            {
                // if filtering all projects
                if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
                {
                    foreach (Logic.Objects.csStiffenerEndType r in endTypeList)
                    {
                        // The All list is comma-separated with a trailing comma; for
                        // 'C_10,K_5_20,' the split gives C_10, K_5_20 and an empty entry, and an
                        // end type appears only if its whole name equals one entry.
                        if (Properties.Settings.Default.FilterEndTypeLibraryList.Split(',').Contains(r.Name))
                            lbEndType.Items.Add(r.Name);
                    }
                }
                // if filtering project+block
                else
                {
                    // Each project-block filter is stored as a segment
                    // #Project_Block_Start#name:name:#Project_Block_End# inside one settings
                    // string. For project P1, block B1 and '#P1_B1_Start#C_10:K_5_20:#P1_B1_End#',
                    // splitting on the start marker and taking the last piece gives
                    // 'C_10:K_5_20:#P1_B1_End#', and splitting that on the end marker and taking
                    // the first piece gives 'C_10:K_5_20:'.
                    string curPBFilterList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList;
                    curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" }, StringSplitOptions.None).Last();
                    curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#" }, StringSplitOptions.None).First();
                    // Without a start marker the first split returns the whole string unchanged,
                    // so the segment is forced to empty here instead.
                    if (!Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#")) curPBFilterList = "";

                    foreach (Logic.Objects.csStiffenerEndType r in endTypeList)
                    {
                        // An empty or missing segment means no restriction for this project and
                        // block, so every end type is listed; otherwise only names among the
                        // colon-separated entries are.
                        if (string.IsNullOrWhiteSpace(curPBFilterList))
                            lbEndType.Items.Add(r.Name);
                        else if (curPBFilterList.Split(':').Contains(r.Name))
                        {
                            lbEndType.Items.Add(r.Name);
                        }
                    }
                }
            }
            else
            {
                // With filtering off the list box shows every end type, although the list box is
                // disabled in that state.
                foreach (Logic.Objects.csStiffenerEndType r in endTypeList)
                    lbEndType.Items.Add(r.Name);
            }
        }

        /// <summary>
        /// Reconfigures the Add New panel for the chosen type code: it loads the matching picture,
        /// rebuilds the name, hides all parameter rows and then shows only those the code uses.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The S label is reset first because the lip types below rename it to A1, and it would
            // otherwise keep that text after switching to S, SJ or SH.
            lblS.Text = "S : ";
            // The picture resource is looked up as endType_ plus the text before any underscore,
            // so K1 gives endType_K1; GetObject returns null for an unknown name, which leaves the
            // picture box empty.
            var selectedName = cbType.Text.Split('_')[0];
            pbType.Image = (Image)Properties.Resources.ResourceManager.GetObject("endType_" + selectedName);
            // Called directly so the name follows the new type before any parameter is typed; with
            // the K fields blank the name becomes 'K__'.
            Parameter_TextChanged(null, null);

            HideAll();

            // Each array lists the codes that use one parameter, and a code may appear in several;
            // TH is in the R, X, Y, X1 and Y1 arrays, matching the five values in its name in
            // Parameter_TextChanged. Hidden boxes keep their text, but a code's name only reads
            // the boxes it uses.
            if (new string[] { "C", "TH", "T", "K1", "K", "L1", "L", "HR", "Z", "ZH", "P", "PJ", "PH", "EC", "EGC" }.Contains(cbType.Text))
            {
                lblR.Visible = true;
                tbR.Visible = true;
            }
            if (new string[] { "K1", "K", "TH", "L1", "L", "JH1", "JH", "HR", "ZH", "X", "SJ", "SH", "PJ", "PH", "E", "EC" }.Contains(cbType.Text))
            {
                lblX.Visible = true;
                tbX.Visible = true;
            }
            if (new string[] { "G2", "T", "TH", "B", "B1", "B2", "HR", "Z", "ZH", "S", "SJ", "SH", "PH", "E", "EC" }.Contains(cbType.Text))
            {
                lblY.Visible = true;
                tbY.Visible = true;
            }
            if (new string[] { "T", "TH", "B", "G", "Z", "ZH", "S", "SJ", "SH", "P", "PJ", "PH", "E", "EC" }.Contains(cbType.Text))
            {
                lblX1.Visible = true;
                tbX1.Visible = true;
            }
            if (new string[] { "G", "G1", "G2", "TH", "P", "PJ", "E", "EC", "EGC" }.Contains(cbType.Text))
            {
                lblY1.Visible = true;
                tbY1.Visible = true;
            }
            if (new string[] { "S", "SJ", "SH" }.Contains(cbType.Text))
            {
                lblS.Visible = true;
                tbS.Visible = true;
            }
            // These codes reuse the S row for a lip value labelled A1; no code is both here and in
            // the S array above, so the label text never conflicts.
            if (new string[] { "G1", "G2", "B1", "B2", "EGC" }.Contains(cbType.Text))
            {
                lblS.Text = "A1 : "; //lip
                lblS.Visible = true;
                tbS.Visible = true;
            }
        }

        /// <summary>
        /// Hides all six label and text box pairs so cbType_SelectedIndexChanged can start from a
        /// blank panel; the text in the boxes is left as it is.
        /// </summary>
        private void HideAll()
        {
            lblR.Visible = false;
            lblX.Visible = false;
            lblY.Visible = false;
            lblX1.Visible = false;
            lblY1.Visible = false;
            lblS.Visible = false;

            tbR.Visible = false;
            tbX.Visible = false;
            tbY.Visible = false;
            tbX1.Visible = false;
            tbY1.Visible = false;
            tbS.Visible = false;
        }

        /// <summary>
        /// Wired to every parameter text box and called directly on a type change. It builds the
        /// name as the code followed by that code's parameters joined with underscores, in a
        /// code-specific order that is not the row order on screen; for TH with R 10, Y 20, Y1 30,
        /// X 40 and X1 50 the name is TH_10_20_30_40_50. Text matching no case leaves the name
        /// unchanged.
        /// </summary>
        private void Parameter_TextChanged(object sender, EventArgs e)
        {
            // bulunan parametrelere ve type a göre name değiştirme
            switch (cbType.Text)
            {
                case "C":
                    tbName.Text = "C_" + tbR.Text;
                    break;
                case "T":
                    tbName.Text = "T_" + tbR.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "TH":
                    tbName.Text = "TH_" + tbR.Text + "_" + tbY.Text + "_" + tbY1.Text + "_" + tbX.Text + "_" + tbX1.Text;
                    break;
                case "K1":
                    tbName.Text = "K1_" + tbR.Text + "_" + tbX.Text;
                    break;
                case "K":
                    tbName.Text = "K_" + tbR.Text + "_" + tbX.Text;
                    break;
                case "B":
                    tbName.Text = "B_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "B1":
                    tbName.Text = "B1_" + tbY.Text + "_" + tbS.Text;
                    break;
                case "B2":
                    tbName.Text = "B2_" + tbY.Text + "_" + tbS.Text;
                    break;
                case "L1":
                    tbName.Text = "L1_" + tbR.Text + "_" + tbX.Text;
                    break;
                case "L":
                    tbName.Text = "L_" + tbR.Text + "_" + tbX.Text;
                    break;
                case "JH1":
                    tbName.Text = "JH1_" + tbX.Text;
                    break;
                case "JH":
                    tbName.Text = "JH_" + tbX.Text;
                    break;
                case "G":
                    tbName.Text = "G_" + tbY1.Text + "_" + tbX1.Text;
                    break;
                case "G1":
                    tbName.Text = "G1_" + tbY1.Text + "_" + tbS.Text;
                    break;
                case "G2":
                    tbName.Text = "G2_" + tbY.Text + "_" + tbY1.Text + "_" + tbS.Text;
                    break;
                case "HR":
                    tbName.Text = "HR_" + tbR.Text + "_" + tbX.Text + "_" + tbY.Text;
                    break;
                case "ZH":
                    tbName.Text = "ZH_" + tbR.Text + "_" + tbX.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "Z":
                    tbName.Text = "Z_" + tbR.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "X":
                    tbName.Text = "X_" + tbX.Text;
                    break;
                case "S":
                    tbName.Text = "S_" + tbS.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "P":
                    tbName.Text = "P_" + tbR.Text + "_" + tbX1.Text + "_" + tbY1.Text;
                    break;
                case "SJ":
                    tbName.Text = "SJ_" + tbS.Text + "_" + tbX.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "SH":
                    tbName.Text = "SH_" + tbS.Text + "_" + tbX.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "PJ":
                    tbName.Text = "PJ_" + tbR.Text + "_" + tbX.Text + "_" + tbY1.Text + "_" + tbX1.Text;
                    break;
                case "PH":
                    tbName.Text = "PH_" + tbR.Text + "_" + tbX.Text + "_" + tbY.Text + "_" + tbX1.Text;
                    break;
                case "E":
                    tbName.Text = "E_" + tbY.Text + "_" + tbX.Text + "_" + tbY1.Text + "_" + tbX1.Text;
                    break;
                case "EC":
                    tbName.Text = "EC_" + tbY.Text + "_" + tbX.Text + "_" + tbY1.Text + "_" + tbX1.Text + "_" + tbR.Text;
                    break;
                case "EGC":
                    tbName.Text = "EGC_" + tbY1.Text + "_" + tbS.Text + "_" + tbR.Text;
                    break;
            }
        }

        /// <summary>
        /// Adds the end type named in the name box. The name is stored only if building a cutter
        /// from it yields geometry; type code and name then go to the repository, and on success
        /// the name is also appended to the active filter so the new type stays visible in the
        /// filter list.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Called before validation, so these forms close even when the end type is then
            // rejected.
            csFormHandler.CloseProfileRelatedForms();
            csEnum.DatabaseRecordCreateResult result;
            // try to create end type with parameters
            try
            {
                // The numeric arguments are fixed numbers, the same for every type; a null result
                // or any exception counts as an invalid parameter set and returns before anything
                // is stored.
                var brep = csStiffenerHandler.getCutterBrep(tbName.Text, 0.1, 200, 6, 0, 5, 0, null, Rhino.Geometry.Plane.Unset);
                if (brep == null)
                {
                    csLogger.showMB("Failed to validate the end type! Please check parameters!");
                    return;
                }
            }
            catch
            {
                csLogger.showMB("Failed to validate the end type! Please check parameters!");
                return;
            }

            // adding end type to database
            result = repoStiffenerEndType.Create(cbType.Text, tbName.Text);

            if (result == csEnum.DatabaseRecordCreateResult.Successful)
            {
                // Add to current filter list
                // if filteration is active
                if (Properties.Settings.Default.FilterEndTypeLibrary)
                {
                    if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
                    {
                        // Appends the name with the trailing comma the All list format keeps, so
                        // 'C_10,' becomes 'C_10,K_5_20,'.
                        Properties.Settings.Default.FilterEndTypeLibraryList = Properties.Settings.Default.FilterEndTypeLibraryList + tbName.Text + ",";
                        Properties.Settings.Default.Save();
                    }
                    // if filtering project+block
                    else
                    {
                        // The current segment is cut out as in loadLists, removed from the
                        // settings string if its start marker exists, and written back at the end
                        // with the new name and a colon added, so the segment moves to the end of
                        // the string.
                        string curPBFilterList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList;
                        curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" }, StringSplitOptions.None).Last();
                        curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#" }, StringSplitOptions.None).First();
                        if (!Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#")) curPBFilterList = "";
                        if (Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#"))
                        {
                            Properties.Settings.Default.FilterEndTypeLibraryProjBlockList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Replace("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" + curPBFilterList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#", "");
                            Properties.Settings.Default.Save();
                        }
                        curPBFilterList = curPBFilterList + tbName.Text + ":";
                        Properties.Settings.Default.FilterEndTypeLibraryProjBlockList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" + curPBFilterList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#";
                        Properties.Settings.Default.Save();
                    }
                }

                // loadLists is called with false in all three outcomes, leaving the project and
                // block selection untouched.
                loadLists(false);
                csLogger.showMB("New end type added successfully!");
            }
            else if (result == csEnum.DatabaseRecordCreateResult.AlreadyExist)
            {
                csLogger.showMB("End type already exists!");
                loadLists(false);
            }
            else
            {
                loadLists(false);
                csLogger.showMB("Failed to create new end type!");
            }
        }

        /// <summary>
        /// Deletes every selected row of the library view in one repository call, using each row's
        /// hidden ID column.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            csFormHandler.CloseProfileRelatedForms();
            if (lvEndTypes.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select an end type from the list!");
                return;
            }

            List<int> endTypes = new List<int>();
            for (int i = 0; i < lvEndTypes.SelectedItems.Count; i++)
                endTypes.Add(Convert.ToInt32(lvEndTypes.SelectedItems[i].SubItems[0].Text));

            var result = repoStiffenerEndType.Delete(endTypes);

            if (result == csEnum.DatabaseRecordDeleteResult.Successful)
            {
                loadLists(false);
                csLogger.showMB("End type(s) deleted successfully!");
            }
            else
            {
                // On failure the lists are not reloaded, so the view still shows the rows the user
                // selected.
                csLogger.showMB("Failed to delete selected end type(s)!");
            }
        }

        /// <summary>
        /// Saves the filter on/off state at once, enables or disables each filter control to match,
        /// applies the All or per-project-block layout and reloads the lists without rebinding the
        /// combo boxes.
        /// </summary>
        private void cbFilterEndTypeLibrary_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.FilterEndTypeLibrary = cbFilterEndTypeLibrary.Checked;
            Properties.Settings.Default.Save();

            lbEndType.Enabled = cbFilterEndTypeLibrary.Checked;
            btnAddtoFilter.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            btnDeleteFilter.Enabled = Properties.Settings.Default.FilterEndTypeLibrary;
            gbFilterFor.Enabled = cbFilterEndTypeLibrary.Checked;
            lblProject.Enabled = cbFilterEndTypeLibrary.Checked;
            lblBlock.Enabled = cbFilterEndTypeLibrary.Checked;
            cbFilterProject.Enabled = cbFilterEndTypeLibrary.Checked;
            cbFilterBlock.Enabled = cbFilterEndTypeLibrary.Checked;

            // whether combobox list are visible or not visible while filtering
            if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
            {
                lblProject.Visible = false;
                cbFilterProject.Visible = false;
                lblBlock.Visible = false;
                cbFilterBlock.Visible = false;

                lbEndType.Location = new Point(6, 104);
                lbEndType.Size = new Size(lbEndType.Width, 529);
            }
            else
            {
                lblProject.Visible = true;
                cbFilterProject.Visible = true;
                lblBlock.Visible = true;
                cbFilterBlock.Visible = true;

                lbEndType.Location = new Point(6, 164);
                lbEndType.Size = new Size(lbEndType.Width, 469);
            }

            loadLists(false);
        }

        /// <summary>
        /// Opens the help documentation by starting an external browser process with a fixed
        /// address.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/steel-tool");
        }

        /// <summary>
        /// Rebinds the block list to the newly selected project with the block handler detached, so
        /// the filter list is rebuilt once here rather than also from a block change during
        /// binding.
        /// </summary>
        private void cbFilterProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbFilterBlock.SelectedIndexChanged -= cbFilterBlock_SelectedIndexChanged;

            cbFilterBlock.DataSource = repoBlock.getProjectBlocks((int)cbFilterProject.SelectedValue);
            cbFilterBlock.DisplayMember = "Name";
            cbFilterBlock.ValueMember = "ID";

            cbFilterBlock.SelectedIndexChanged += cbFilterBlock_SelectedIndexChanged;

            loadProjectBlockFilterList();
        }

        /// <summary>
        /// Each project and block pair has its own segment, so a block change only needs the filter
        /// list reparsed.
        /// </summary>
        private void cbFilterBlock_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadProjectBlockFilterList();
        }

        /// <summary>
        /// Only this radio button has a handler; both share the Filter For group, so checking the
        /// other one unchecks this one and runs it too. The mode is stored as All or Each and the
        /// layout switches; All reloads through loadLists, which also rebinds the combo boxes,
        /// while Each only rebuilds the filter list from the current combo selections.
        /// </summary>
        private void rbFilterForAll_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.FilterEndTypeLibraryType = rbFilterForAll.Checked ? "All" : "Each";
            Properties.Settings.Default.Save();

            if (rbFilterForAll.Checked)
            {
                lblProject.Visible = false;
                cbFilterProject.Visible = false;
                lblBlock.Visible = false;
                cbFilterBlock.Visible = false;

                lbEndType.Location = new Point(6, 104);
                lbEndType.Size = new Size(lbEndType.Width, 529);

                loadLists();
            }
            else
            {
                lblProject.Visible = true;
                cbFilterProject.Visible = true;
                lblBlock.Visible = true;
                cbFilterBlock.Visible = true;

                lbEndType.Location = new Point(6, 164);
                lbEndType.Size = new Size(lbEndType.Width, 469);

                loadProjectBlockFilterList();
            }
        }

        /// <summary>
        /// Rebuilds the filter list box from the current project and block segment alone, with the
        /// same parsing and empty-means-all rule as the per-project-block branch of loadLists, but
        /// without checking whether filtering is switched on.
        /// </summary>
        private void loadProjectBlockFilterList()
        {
            string curPBFilterList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList;
            curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" }, StringSplitOptions.None).Last();
            curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#" }, StringSplitOptions.None).First();
            if (!Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#")) curPBFilterList = "";

            lbEndType.Items.Clear();

            List<Logic.Objects.csStiffenerEndType> endTypeList = repoStiffenerEndType.GetObjects(false);
            foreach (Logic.Objects.csStiffenerEndType r in endTypeList)
            {
                if (string.IsNullOrWhiteSpace(curPBFilterList))
                    lbEndType.Items.Add(r.Name);
                else if (curPBFilterList.Split(':').Contains(r.Name))
                {
                    lbEndType.Items.Add(r.Name);
                }
            }
        }

        /// <summary>
        /// Clicking the sorted column flips its order; clicking another column makes it the sort
        /// column in ascending order. The ListView's own Sorting property is set to the same order
        /// before Sort is called.
        /// </summary>
        private void lvEndTypes_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView myList = (ListView)sender;
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                    myList.Sorting = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                    myList.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
                myList.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            myList.Sort();
            return;
        }

        /// <summary>
        /// Lets the user add end types to the filter. It starts the new filter text from the names
        /// the list box already shows, with commas in All mode and colons per project-block, offers
        /// only end types not already shown, appends what the dialog returns, and replaces the
        /// stored list or segment with the result.
        /// </summary>
        private void btnAddtoFilter_Click(object sender, EventArgs e)
        {
            List<Logic.Objects.csStiffenerEndType> endTypeList = repoStiffenerEndType.GetObjects(false);

            string filterEndTypeLibraryList = "";

            List<string> currentEndTypes = new List<string>();
            for (int i = 0; i < lbEndType.Items.Count; i++)
            {
                currentEndTypes.Add(lbEndType.Items[i].ToString());
                // getting old filters
                if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
                    filterEndTypeLibraryList = filterEndTypeLibraryList + lbEndType.Items[i].ToString() + ",";
                else
                    filterEndTypeLibraryList = filterEndTypeLibraryList + lbEndType.Items[i].ToString() + ":";
            }

            // Names already in the list box are left out, so a name already in the filter is not
            // offered again.
            List<string> avaibleListToAdd = endTypeList.Select(r => r.Name).Where(r => !currentEndTypes.Contains(r)).ToList();

            // list form
            FormList dialog = new FormList(avaibleListToAdd);
            dialog.SetUILabels("Add End Types to Filter List", "Add");
            dialog.TopMost = true;
            dialog.BringToFront();
            // ShowDialog blocks until the dialog closes, so the static FormList.selectedEndTypes
            // read below already holds the user's choice.
            dialog.ShowDialog();

            for (int i = 0; i < FormList.selectedEndTypes.Count; i++)
            {
                if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
                    filterEndTypeLibraryList = filterEndTypeLibraryList + FormList.selectedEndTypes[i].ToString() + ",";
                else
                    filterEndTypeLibraryList = filterEndTypeLibraryList + FormList.selectedEndTypes[i].ToString() + ":";
            }

            if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
            {
                // In All mode the whole list is overwritten, which is why the names already shown
                // were copied into it first.
                Properties.Settings.Default.FilterEndTypeLibraryList = filterEndTypeLibraryList;
                Properties.Settings.Default.Save();
            }
            else
            {
                // The old segment is located as in loadLists and removed only when its start
                // marker exists, then the rebuilt segment is appended at the end of the settings
                // string.
                string curPBFilterList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList;
                curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" }, StringSplitOptions.None).Last();
                curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#" }, StringSplitOptions.None).First();

                if (Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#"))
                {
                    Properties.Settings.Default.FilterEndTypeLibraryProjBlockList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Replace("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" + curPBFilterList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#", "");
                    Properties.Settings.Default.Save();
                }
                Properties.Settings.Default.FilterEndTypeLibraryProjBlockList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" + filterEndTypeLibraryList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#";
                Properties.Settings.Default.Save();
            }


            // Passing true rebinds the project and block combo boxes and reselects the active
            // project and block from settings before the filter list is reparsed.
            loadLists(true);
        }

        /// <summary>
        /// Removes the selected names from the filter. It rebuilds the filter text from every name
        /// in the list box, strips each selected name, and stores the result as the All list or as
        /// the current project-block segment. A null sender skips the removal and stores the shown
        /// names unchanged.
        /// </summary>
        private void btnDeleteFilter_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.FilterEndTypeLibraryType == "All")
            {
                string filterEndTypeLibraryList = "";

                // getting old filters
                for (int i = 0; i < lbEndType.Items.Count; i++)
                {
                    filterEndTypeLibraryList = filterEndTypeLibraryList + lbEndType.Items[i].ToString() + ",";
                }

                // Each removal prefixes a separator so the first name matches too, then drops it
                // with Substring(1): removing B from 'A,B,C,' goes ',A,B,C,' to ',A,C,' to 'A,C,'.
                // Matching whole separated names keeps B from being cut out of a name like BB.
                if (sender != null)
                {
                    // remove unwanted filters
                    for (int i = 0; i < lbEndType.SelectedItems.Count; i++)
                        filterEndTypeLibraryList = ("," + filterEndTypeLibraryList).Replace("," + lbEndType.SelectedItems[i].ToString() + ",", ",").Substring(1);
                }
                // An empty All list matches no name, so removing every entry leaves the filter
                // list box empty.
                Properties.Settings.Default.FilterEndTypeLibraryList = filterEndTypeLibraryList;
                Properties.Settings.Default.Save();
            }
            else
            {
                string curPBFilterList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList;
                curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" }, StringSplitOptions.None).Last();
                curPBFilterList = curPBFilterList.Split(new string[] { "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#" }, StringSplitOptions.None).First();

                string filterEndTypeLibraryList = "";

                // getting old filters
                for (int i = 0; i < lbEndType.Items.Count; i++)
                {
                    filterEndTypeLibraryList = filterEndTypeLibraryList + lbEndType.Items[i].ToString() + ":";
                }

                if (sender != null)
                {
                    // remove unwanted filters
                    for (int i = 0; i < lbEndType.SelectedItems.Count; i++)
                        filterEndTypeLibraryList = (":" + filterEndTypeLibraryList).Replace(":" + lbEndType.SelectedItems[i].ToString() + ":", ":").Substring(1);
                }

                if (Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#"))
                {
                    Properties.Settings.Default.FilterEndTypeLibraryProjBlockList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList.Replace("#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" + curPBFilterList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#", "");
                    Properties.Settings.Default.Save();
                }
                // An emptied segment is stored with nothing between its markers, which loadLists
                // treats as no restriction, so every end type is listed again for this project and
                // block.
                Properties.Settings.Default.FilterEndTypeLibraryProjBlockList = Properties.Settings.Default.FilterEndTypeLibraryProjBlockList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_Start#" + filterEndTypeLibraryList + "#" + cbFilterProject.Text + "_" + cbFilterBlock.Text + "_End#";
                Properties.Settings.Default.Save();
            }

            // The combo boxes are rebound only in per-project-block mode.
            loadLists(rbFilterForEachProjectBlock.Checked);
        }

        /// <summary>
        /// Selects every item in the multi-select list box and then clicks the delete button in
        /// code; PerformClick raises the click with the button as sender, so the removal step in
        /// btnDeleteFilter_Click runs and all names are cleared from the current filter.
        /// </summary>
        private void btnDeleteAllFilter_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lbEndType.Items.Count; i++)
            {
                lbEndType.SelectedItems.Add(lbEndType.Items[i]);
            }

            // deleting selected items
            btnDeleteFilter.PerformClick();
        }
    }
}
