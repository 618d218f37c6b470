/*
 * Serves as the hub for the libraries: three buttons open the material, plate thickness and end
 * type dialogs, and two tabs edit profile types and cutout types. The profile filter is kept in
 * user settings as a flag plus a comma-terminated list of names. Every checked-list event rewrites
 * that list. Load restores the flag and filter-control states without firing their handlers, then
 * fills both lists. After each add or delete the affected list is rebuilt from the repositories
 * rather than edited in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Library manager (nsLibraryManager): opens the material, plate thickness and end type libraries, and keeps the
    /// company's profile types (with the profile filter) and stiffener / collar plate cutout types.
    /// </summary>
    public partial class FormLibraryManager : Form
    {
        /// <summary>
        /// Fixed profile codes offered when creating a cutout type.
        /// </summary>
        private static readonly string[] cutoutProfiles = new[] { "FB", "AB", "HP", "TB" };

        public FormLibraryManager()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
        }

        private void FormLibraryManager_Load(object sender, EventArgs e)
        {
            // Center the window on the monitor the cursor is on.
            var ps = Screen.PrimaryScreen;
            // Uses the first screen that a 10x10 square at the cursor touches, falling back to the
            // primary screen when none does.
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                {
                    ps = s;
                    break;
                }
            }
            // Centers the form on that screen. For example, a 1920-wide screen at X=1920 and an
            // 800-wide form give X = (1920-800)/2 + 1920 = 2480.
            Location = new Point(((ps.Bounds.Width - PreferredSize.Width) / 2) + ps.Bounds.X,
                                 ((ps.Bounds.Height - PreferredSize.Height) / 2) + ps.Bounds.Y);
            WindowState = FormWindowState.Normal;
            BringToFront();
            Focus();

            // Index 0 assumes the profile type combo already has design-time items.
            cbProfileType.SelectedIndex = 0;
            cbCutoutProfile.DataSource = cutoutProfiles.ToList();

            // The handler is detached while the saved flag is applied, so loading does not save
            // settings again or reload the list twice.
            cbFilterPrfLibrary.CheckedChanged -= cbFilterPrfLibrary_CheckedChanged;
            cbFilterPrfLibrary.Checked = Settings.Default.FilterProfileLibrary;
            cbFilterPrfLibrary.CheckedChanged += cbFilterPrfLibrary_CheckedChanged;
            clbPrf.Enabled = Settings.Default.FilterProfileLibrary;
            btnClbPrfToggle.Enabled = Settings.Default.FilterProfileLibrary;

            loadProfileTypes();
            loadCutoutTypes();
        }

        #region Libraries

        /// <summary>
        /// Shows a library dialog above this window unless one of that name is open already.
        /// </summary>
        private void openLibraryForm(string formName, Func<Form> create)
        {
            // Nothing is created when CheckOpenForm reports a form of that name as open.
            csFormHandler.CheckOpenForm(formName, out bool isOpen);
            if (isOpen) return;
            Form form = create();
            form.TopMost = true;
            form.BringToFront();
            form.Show();
        }

        private void btnMaterials_Click(object sender, EventArgs e)
        {
            openLibraryForm("FormMaterialManagement", () => new FormMaterialManagement());
        }

        private void btnPlateThicknesses_Click(object sender, EventArgs e)
        {
            openLibraryForm("FormPlateThicknessManagement", () => new FormPlateThicknessManagement());
        }

        private void btnEndTypes_Click(object sender, EventArgs e)
        {
            openLibraryForm("FormEndTypeManagement", () => new FormEndTypeManagement());
        }

        #endregion

        #region Profile Types

        /// <summary>
        /// Clear and populate the profile type list (company records) and the profile filter list (all visible records).
        /// </summary>
        private void loadProfileTypes()
        {
            // Invariant culture keeps the decimal point as '.' whatever the machine's locale.
            var inv = CultureInfo.InvariantCulture;
            lvProfileTypes.Items.Clear();
            // The ID goes in the first column because the delete handler reads it back from
            // SubItems[0].
            foreach (var prf in repoProfileType.GetObjects(true))
            {
                lvProfileTypes.Items.Add(new ListViewItem(new string[] {
                    prf.ID.ToString(),
                    prf.Name,
                    prf.Type,
                    prf.w1.ToString(inv),
                    prf.h1.ToString(inv),
                    prf.w2.ToString(inv),
                    prf.h2.ToString(inv)
                }));
            }

            // ItemCheck is detached while items are added with their check state, so filling the
            // list does not rewrite the saved filter list.
            clbPrf.ItemCheck -= clbPrf_ItemCheck;
            clbPrf.Items.Clear();
            foreach (var prf in repoProfileType.GetRecords())
            {
                // Prefixing the saved list with a comma makes every name delimited on both sides.
                // For ",HP100,FB80,", the test ",FB80," matches but ",FB8," does not. With the
                // filter off, every item is shown checked.
                if (Settings.Default.FilterProfileLibrary)
                    clbPrf.Items.Add(prf.Name, ("," + Settings.Default.FilterProfileLibraryList).Contains("," + prf.Name + ","));
                else
                    clbPrf.Items.Add(prf.Name, true);
            }
            clbPrf.ItemCheck += clbPrf_ItemCheck;
        }

        /// <summary>
        /// Blank input succeeds only for optional fields, yielding 0. Otherwise the text must parse
        /// in invariant float style and be non-negative. "1.5" passes, while "1,5" (no thousands or
        /// comma decimal allowed) and "-1" fail.
        /// </summary>
        private static bool readValue(TextBox tb, bool required, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(tb.Text)) return !required;
            return double.TryParse(tb.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0;
        }

        private void btnAddProfileType_Click(object sender, EventArgs e)
        {
            string name = tbPrfName.Text.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                csLogger.showMB("Please enter a profile name!");
                return;
            }

            // w1 and h1 are required and must also be non-zero. The optional fields may be blank.
            // Evaluation stops at the first failing field.
            if (!readValue(tbW1, true, out double w1) || !readValue(tbH1, true, out double h1) || w1 == 0 || h1 == 0 ||
                !readValue(tbW2, false, out double w2) || !readValue(tbH2, false, out double h2) ||
                !readValue(tbC, false, out double c) || !readValue(tbR, false, out double r))
            {
                csLogger.showMB("Please enter valid dimension values!");
                return;
            }

            var profileType = new csProfileType
            {
                Name = name,
                Type = cbProfileType.Text,
                w1 = w1,
                h1 = h1,
                w2 = w2,
                h2 = h2,
                C = c,
                R = r
            };

            // A true result is handled as an existing profile. In that case the filter list is
            // left alone and the list is not reloaded.
            bool exists = repoProfileType.Create(profileType);
            if (exists)
            {
                csLogger.showMB("Entered profile already exists!");
                return;
            }

            // While filtering is on, the new name is appended with its trailing comma so the new
            // profile is not hidden by the filter.
            if (Settings.Default.FilterProfileLibrary)
            {
                Settings.Default.FilterProfileLibraryList = Settings.Default.FilterProfileLibraryList + name + ",";
                Settings.Default.Save();
            }

            loadProfileTypes();
            csLogger.showMB("Profile type added successfully!");
        }

        private void btnDeleteProfileTypes_Click(object sender, EventArgs e)
        {
            if (lvProfileTypes.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select a profile type from list!");
                return;
            }

            var IDs = new List<int>();
            for (int i = 0; i < lvProfileTypes.SelectedItems.Count; i++)
                IDs.Add(Convert.ToInt32(lvProfileTypes.SelectedItems[i].SubItems[0].Text));

            // Only HasConnections and Failed produce a message. The list is reloaded whatever the
            // result.
            var result = repoProfileType.Delete(IDs);
            if (result == csEnum.DatabaseRecordDeleteResult.HasConnections)
                csLogger.showMB("Selected profile types are used by profiles in the database and can not be deleted!");
            else if (result == csEnum.DatabaseRecordDeleteResult.Failed)
                csLogger.showMB("Failed to delete the selected profile types!");

            loadProfileTypes();
        }

        /// <summary>
        /// Reloading redraws the check states: the saved list while filtering is on, all checked
        /// while it is off.
        /// </summary>
        private void cbFilterPrfLibrary_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.FilterProfileLibrary = cbFilterPrfLibrary.Checked;
            Settings.Default.Save();

            clbPrf.Enabled = cbFilterPrfLibrary.Checked;
            btnClbPrfToggle.Enabled = cbFilterPrfLibrary.Checked;

            loadProfileTypes();
        }

        private void btnClbPrfToggle_Click(object sender, EventArgs e)
        {
            clbPrf.ItemCheck -= clbPrf_ItemCheck;

            // If nothing is checked, everything gets checked. Otherwise everything is unchecked,
            // so 3 of 5 checked becomes 0 of 5.
            bool newStat = clbPrf.CheckedItems.Count == 0;
            for (int i = 0; i < clbPrf.Items.Count; i++)
                clbPrf.SetItemChecked(i, newStat);

            clbPrf.ItemCheck += clbPrf_ItemCheck;
            // A null sender makes the handler save the current checks as they are, without the
            // single-item adjustment.
            clbPrf_ItemCheck(null, null);
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so CheckedItems still holds the old set
        /// and the clicked item is toggled in the string by hand. For "A,B,": clicking B gives
        /// ",A,B," with ",B," replaced by "," and the leading comma cut off, leaving "A,". Clicking
        /// C gives "A,B,C,".
        /// </summary>
        private void clbPrf_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string list = "";
            for (int i = 0; i < clbPrf.CheckedItems.Count; i++)
                list = list + clbPrf.CheckedItems[i].ToString() + ",";

            if (sender != null)
            {
                string item = clbPrf.Items[e.Index].ToString();
                if (("," + list).Contains("," + item + ","))
                    list = ("," + list).Replace("," + item + ",", ",").Substring(1);
                else
                    list = list + item + ",";
            }

            Settings.Default.FilterProfileLibraryList = list;
            Settings.Default.Save();
        }

        #endregion

        #region Cutout Types

        /// <summary>
        /// Clear and populate the company's stiffener or collar plate cutout types.
        /// </summary>
        private void loadCutoutTypes()
        {
            // The collar radio button chooses which repository supplies the rows.
            var types = rbCollarCutout.Checked ? repoCollarCutoutType.GetObjects("All", true) : repoStiffenerCutoutType.GetObjects("All", true);

            lvCutoutTypes.Items.Clear();
            // Rows are sorted by profile, then by name. The ID stays in the first column for
            // deletion.
            foreach (var type in types.OrderBy(r => r.Profile).ThenBy(r => r.Name))
            {
                lvCutoutTypes.Items.Add(new ListViewItem(new string[] {
                    type.ID.ToString(),
                    type.Profile,
                    type.Type,
                    type.Name
                }));
            }
        }

        private void rbStiffenerCutout_CheckedChanged(object sender, EventArgs e)
        {
            loadCutoutTypes();
        }

        private void btnAddCutoutType_Click(object sender, EventArgs e)
        {
            string code = tbCutoutCode.Text.Trim();
            string name = tbCutoutName.Text.Trim();
            if (string.IsNullOrWhiteSpace(code) || string.IsNullOrWhiteSpace(name))
            {
                csLogger.showMB("Please enter a code and a name!");
                return;
            }

            string profile = cbCutoutProfile.Text;
            // The record is created in the repository chosen by the radio button. Only
            // AlreadyExist is reported; any other result is treated as success.
            var result = rbCollarCutout.Checked ? repoCollarCutoutType.Create(profile, code, name) : repoStiffenerCutoutType.Create(profile, code, name);
            if (result == csEnum.DatabaseRecordCreateResult.AlreadyExist)
            {
                csLogger.showMB("Entered cutout type already exists!");
                return;
            }

            loadCutoutTypes();
            csLogger.showMB("Cutout type added successfully!");
        }

        private void btnDeleteCutoutTypes_Click(object sender, EventArgs e)
        {
            if (lvCutoutTypes.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select a cutout type from list!");
                return;
            }

            var IDs = new List<int>();
            for (int i = 0; i < lvCutoutTypes.SelectedItems.Count; i++)
                IDs.Add(Convert.ToInt32(lvCutoutTypes.SelectedItems[i].SubItems[0].Text));

            // Deletes from the repository chosen by the radio button. Only Failed is reported, and
            // the list is reloaded in every case.
            var result = rbCollarCutout.Checked ? repoCollarCutoutType.Delete(IDs) : repoStiffenerCutoutType.Delete(IDs);
            if (result == csEnum.DatabaseRecordDeleteResult.Failed)
                csLogger.showMB("Failed to delete the selected cutout types!");

            loadCutoutTypes();
        }

        #endregion
    }
}
