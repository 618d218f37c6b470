/*
 * Maintains the company's materials and the material filter kept in user settings as a flag plus a
 * comma-terminated name list. Any change to the list or the filter clears the material lists held
 * by the part and symmetry dialogs, and also calls csFormHandler.ResetCaches. Load centers the
 * window, restores the filter controls without firing their handlers, and fills both lists through
 * loadList. Deletion first checks four tables for references to the selected IDs and refuses the
 * whole batch if any exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Material library (nsLibraryManager): the company's materials (add / delete) and the material filter
    /// (FilterMaterialLibrary, FilterMaterialLibraryList) that the part, profile and bracket dialogs apply.
    /// </summary>
    public partial class FormMaterialManagement : Form
    {
        public FormMaterialManagement()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
        }

        /// <summary>
        /// Forget the material lists the part dialogs keep, so they read the library again.
        /// </summary>
        internal static void resetCaches()
        {
            FormDefinePart.formMaterials = new List<string>();
            FormDefineSymmetry.formMaterials = new List<string>();
        }

        private void FormMaterialManagement_Load(object sender, EventArgs e)
        {
            // Center the window on the monitor the cursor is on.
            var ps = Screen.PrimaryScreen;
            // Uses the first screen that a 10x10 square at the cursor touches, falling back to the
            // primary screen.
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                {
                    ps = s;
                    break;
                }
            }
            Location = new Point(((ps.Bounds.Width - PreferredSize.Width) / 2) + ps.Bounds.X,
                                 ((ps.Bounds.Height - PreferredSize.Height) / 2) + ps.Bounds.Y);
            WindowState = FormWindowState.Normal;
            BringToFront();
            Focus();

            // The handler is detached so applying the saved flag does not save settings and reload
            // the lists a second time.
            cbFilterMatLibrary.CheckedChanged -= cbFilterMatLibrary_CheckedChanged;
            cbFilterMatLibrary.Checked = Settings.Default.FilterMaterialLibrary;
            cbFilterMatLibrary.CheckedChanged += cbFilterMatLibrary_CheckedChanged;
            clbMat.Enabled = Settings.Default.FilterMaterialLibrary;
            btnClbMatToggle.Enabled = Settings.Default.FilterMaterialLibrary;

            loadList();
        }

        /// <summary>
        /// Clear and populate the material list (company records) and the filter list (all visible records).
        /// </summary>
        private void loadList()
        {
            // The static lists are cleared on every reload, not only after edits.
            resetCaches();

            lvMaterials.Items.Clear();
            // The ID goes in the first column because the delete handler reads it from
            // SubItems[0].
            foreach (var material in repoMaterial.getCompanyRecs().OrderBy(r => r.Name))
            {
                lvMaterials.Items.Add(new ListViewItem(new string[] {
                    material.ID.ToString(),
                    material.Name,
                    material.Abbreviation,
                    material.Density.ToString(CultureInfo.InvariantCulture)
                }));
            }

            // The filter list comes from getAll, which can hold more names than the company rows
            // shown above.
            var allMaterials = repoMaterial.getAll();

            // ItemCheck is detached while items are added, so filling the list does not overwrite
            // the saved filter list.
            clbMat.ItemCheck -= clbMat_ItemCheck;
            clbMat.Items.Clear();
            foreach (var material in allMaterials)
            {
                if (Settings.Default.FilterMaterialLibrary)
                    clbMat.Items.Add(material.Name, ("," + Settings.Default.FilterMaterialLibraryList).Contains("," + material.Name + ","));
                else
                    clbMat.Items.Add(material.Name, true);
            }
            clbMat.ItemCheck += clbMat_ItemCheck;
        }

        /// <summary>
        /// Add new material to datastore
        /// </summary>
        private void btnAddMaterial_Click(object sender, EventArgs e)
        {
            string name = tbName.Text.Trim();
            string abbreviation = tbAbbreviation.Text.Trim();

            if (string.IsNullOrWhiteSpace(name))
            {
                csLogger.showMB("Please enter a material name!");
                return;
            }

            double density;
            // The density must parse with invariant culture and be greater than zero. "7.85"
            // passes; "7,85" and "0" fail.
            if (!double.TryParse(tbDensity.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out density) || density <= 0)
            {
                csLogger.showMB("Please enter a valid density value!");
                return;
            }

            // The duplicate test is an exact, case-sensitive name comparison against every
            // material from getAll.
            if (repoMaterial.getAll().Any(r => r.Name == name))
            {
                csLogger.showMB("Entered material already exists!");
                return;
            }

            repoMaterial.create(name, abbreviation, density);

            // With filtering on, the new name is appended with its trailing comma so the new
            // material stays visible.
            if (Settings.Default.FilterMaterialLibrary)
            {
                Settings.Default.FilterMaterialLibraryList = Settings.Default.FilterMaterialLibraryList + name + ",";
                Settings.Default.Save();
            }

            loadList();
            Logic.Handlers.csFormHandler.ResetCaches();
            csLogger.showMB("Material added successfully!");
        }

        /// <summary>
        /// Delete selected materials
        /// </summary>
        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            if (lvMaterials.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select a material from list!");
                return;
            }

            var IDs = new List<int>();
            for (int i = 0; i < lvMaterials.SelectedItems.Count; i++)
                IDs.Add(Convert.ToInt32(lvMaterials.SelectedItems[i].SubItems[0].Text));

            try
            {
                using (steelerEntities entities = new steelerEntities())
                {
                    // A reference from any of the four tables blocks the whole selection. Null
                    // MaterialID values in SeparateStiffenerTable are skipped.
                    bool hasConnections = entities.PartList.Any(r => IDs.Contains(r.MaterialID)) ||
                                          entities.Plate.Any(r => IDs.Contains(r.MaterialID)) ||
                                          entities.Profile.Any(r => IDs.Contains(r.MaterialID)) ||
                                          entities.SeparateStiffenerTable.Any(r => r.MaterialID != null && IDs.Contains(r.MaterialID.Value));
                    if (hasConnections)
                    {
                        csLogger.showMB("Selected materials are used by parts, plates or profiles in the database and can not be deleted!");
                        // Returning here leaves the lists and caches as they were.
                        return;
                    }
                }

                // The delete runs after the checking context is disposed. Its exceptions are
                // logged, and the lists are reloaded either way.
                repoMaterial.delete(IDs);
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to delete the selected materials!\n" + ex.Message);
            }

            loadList();
            Logic.Handlers.csFormHandler.ResetCaches();
        }

        private void cbFilterMatLibrary_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.FilterMaterialLibrary = cbFilterMatLibrary.Checked;
            Settings.Default.Save();

            clbMat.Enabled = cbFilterMatLibrary.Checked;
            btnClbMatToggle.Enabled = cbFilterMatLibrary.Checked;

            loadList();
        }

        private void btnClbMatToggle_Click(object sender, EventArgs e)
        {
            clbMat.ItemCheck -= clbMat_ItemCheck;

            // If nothing is checked, every item is checked. Otherwise every item is unchecked.
            bool newStat = clbMat.CheckedItems.Count == 0;
            for (int i = 0; i < clbMat.Items.Count; i++)
                clbMat.SetItemChecked(i, newStat);

            clbMat.ItemCheck += clbMat_ItemCheck;
            // A null sender saves the current checks unchanged.
            clbMat_ItemCheck(null, null);
        }

        private void clbMat_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string list = "";
            for (int i = 0; i < clbMat.CheckedItems.Count; i++)
                list = list + clbMat.CheckedItems[i].ToString() + ",";

            // ItemCheck fires before the state changes, so the clicked item is toggled in the
            // string by hand. With "A,B,", clicking B leaves "A," and clicking C gives "A,B,C,".
            if (sender != null)
            {
                string item = clbMat.Items[e.Index].ToString();
                if (("," + list).Contains("," + item + ","))
                    list = ("," + list).Replace("," + item + ",", ",").Substring(1);
                else
                    list = list + item + ",";
            }

            Settings.Default.FilterMaterialLibraryList = list;
            Settings.Default.Save();
            // The caches are cleared so the part dialogs pick up the new filter.
            resetCaches();
            Logic.Handlers.csFormHandler.ResetCaches();
        }
    }
}
