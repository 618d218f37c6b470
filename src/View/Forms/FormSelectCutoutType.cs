/*
 * Loads the cutout types of one profile from the stiffener or collar-plate repository, preselects
 * the current type, shows a preview image from the resources, and on OK stores the chosen name in
 * a static field. Cancel leaves that field at the value the constructor set, so the caller gets
 * its current type back unchanged. Both OK and Cancel simply close the window, so the caller reads
 * selCutoutType instead of a DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Picks the stiffener cutout type (or collar plate cutout type) of one profile type from the library.
    /// The choice is returned in selCutoutType (the current type stays when the dialog is cancelled).
    /// </summary>
    public partial class FormSelectCutoutType : Form
    {
        /// <summary>
        /// Static and shared. The constructor sets it to the current type, and only a valid OK
        /// overwrites it.
        /// </summary>
        internal static string selCutoutType = "";

        private readonly string profile;
        private readonly bool isCollar;
        private List<csStiffenerCutoutType> cutoutTypes = new List<csStiffenerCutoutType>();

        public FormSelectCutoutType(string currentType, string _profile, bool _isCollar)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;

            // A null current type becomes "", and the label then shows "-".
            selCutoutType = currentType ?? "";
            profile = _profile;
            isCollar = _isCollar;

            Text = (isCollar ? "Collar Plate Cutout Type - " : "Stiffener Cutout Type - ") + profile;
            lblCurrentValue.Text = string.IsNullOrWhiteSpace(selCutoutType) ? "-" : selCutoutType;
        }

        private void FormSelectCutoutType_Load(object sender, EventArgs e)
        {
            try
            {
                // isCollar decides which repository is read. Both return csStiffenerCutoutType
                // lists, so the rest of the form treats them the same way. A failure falls back to
                // an empty list.
                cutoutTypes = isCollar ? repoCollarCutoutType.GetObjects(profile) : repoStiffenerCutoutType.GetObjects(profile);
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to read the cutout types from the database!\n" + ex.Message);
                cutoutTypes = new List<csStiffenerCutoutType>();
            }

            if (cutoutTypes.Count == 0)
                csLogger.showMB("There is no " + (isCollar ? "collar plate " : "") + "cutout type for profile type '" + profile + "' in the library!");

            lbCutoutTypes.Items.Clear();
            foreach (var type in cutoutTypes)
                lbCutoutTypes.Items.Add(type.Name);

            // The current value is matched by Name first, then by its Type code. If neither
            // matches, the first entry is chosen. Setting SelectedIndex raises
            // SelectedIndexChanged, which loads the preview image.
            int index = cutoutTypes.FindIndex(r => r.Name == selCutoutType);
            if (index < 0) index = cutoutTypes.FindIndex(r => r.Type == selCutoutType);
            if (index >= 0) lbCutoutTypes.SelectedIndex = index;
            else if (lbCutoutTypes.Items.Count > 0) lbCutoutTypes.SelectedIndex = 0;
        }

        private void lbCutoutTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = lbCutoutTypes.SelectedIndex;
            // Covers the -1 index when nothing is selected, for example when the list is empty,
            // and clears the preview.
            if (i < 0 || i >= cutoutTypes.Count)
            {
                pbCutoutType.Image = null;
                return;
            }
            pbCutoutType.Image = getCutoutTypeImage(profile, cutoutTypes[i].Type, cutoutTypes[i].Name, isCollar);
        }

        /// <summary>
        /// Builds candidate resource keys from the name and then the code, skipping blank ones, and
        /// returns the first that resolves to an Image. For example, profile "L" with name "S_2"
        /// tries collarType_S (collar only), cutoutType_L_S, cutoutType_S, cutoutType_LS and
        /// cutoutType_S_2. Lookup exceptions are skipped, and null is returned when no key matches.
        /// </summary>
        internal static Image getCutoutTypeImage(string profile, string code, string name, bool isCollar)
        {
            var keys = new List<string>();
            foreach (var value in new[] { name, code }.Where(r => !string.IsNullOrWhiteSpace(r)))
            {
                string first = value.Split('_')[0];
                if (isCollar) keys.Add("collarType_" + first);
                keys.Add("cutoutType_" + profile + "_" + first);
                keys.Add("cutoutType_" + first);
                keys.Add("cutoutType_" + profile + first);
                keys.Add("cutoutType_" + value);
            }

            foreach (var key in keys)
            {
                try
                {
                    if (Resources.ResourceManager.GetObject(key) is Image img) return img;
                }
                catch { }
            }
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int i = lbCutoutTypes.SelectedIndex;
            if (i < 0 || i >= cutoutTypes.Count)
            {
                csLogger.showMB("Please select a cutout type!");
                return;
            }

            // The Name is stored, not the Type code, so the next time the form opens the value is
            // preselected by the first, Name-based match.
            selCutoutType = cutoutTypes[i].Name;
            Close();
        }

        private void lbCutoutTypes_DoubleClick(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
