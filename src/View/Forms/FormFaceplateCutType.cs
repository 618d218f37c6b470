/*
 * Lets the user pick one end type name as a face plate cut and returns it through the static
 * selCutType. The constructor seeds selCutType with the caller's current cut, so closing without
 * OK leaves that value in place. Load reads the filtered end types and fills the list, then
 * preselects an item, which raises the preview handler. The preview handler shows the format and
 * picture for the selected type. OK, or a double-click, copies the selected name into selCutType
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Picks the start or end cut (stiffener end type) of face plates. The choice is returned in selCutType
    /// (the current cut stays when the dialog is cancelled).
    /// </summary>
    public partial class FormFaceplateCutType : Form
    {
        /// <summary>
        /// Static, so the caller reads the result after the dialog closes. Every new instance
        /// overwrites it in its constructor.
        /// </summary>
        internal static string selCutType = "";

        private List<csStiffenerEndType> endTypes = new List<csStiffenerEndType>();

        public FormFaceplateCutType(string currentCut, string title)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;

            // A null current cut becomes "" so that the later name comparison and the label test
            // always get a string.
            selCutType = currentCut ?? "";
            Text = "Face Plate " + title;
            gbCut.Text = title;
            lblCurrentValue.Text = string.IsNullOrWhiteSpace(selCutType) ? "-" : selCutType;
        }

        private void FormFaceplateCutType_Load(object sender, EventArgs e)
        {
            try
            {
                endTypes = csFormHandler.GetFilteredEndTypes(repoStiffenerEndType.GetObjects(false));
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to read the end types from the database!\n" + ex.Message);
                // With an empty list nothing is selected, and OK then asks the user to select a
                // type.
                endTypes = new List<csStiffenerEndType>();
            }

            lbCutTypes.Items.Clear();
            foreach (var endType in endTypes)
                lbCutTypes.Items.Add(endType.Name);

            // Names must match exactly. If the current cut is not in the list, the first item is
            // preselected, and pressing OK would commit that item instead of the old cut.
            int index = endTypes.FindIndex(r => r.Name == selCutType);
            if (index >= 0) lbCutTypes.SelectedIndex = index;
            else if (lbCutTypes.Items.Count > 0) lbCutTypes.SelectedIndex = 0;
        }

        private void lbCutTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            string name = lbCutTypes.SelectedItem as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                pbCutType.Image = null;
                lblFormatValue.Text = "";
                return;
            }

            // Only the text before the first underscore is used as the key for the format and the
            // picture, so "X_2" looks up "X" and the resource "endType_X".
            string endType = name.Split('_')[0];
            lblFormatValue.Text = csStiffenerHandler.GetEndTypeFormat(endType);
            try
            {
                // A missing resource name or a non-image object leaves the picture empty rather
                // than failing.
                pbCutType.Image = Resources.ResourceManager.GetObject("endType_" + endType) as Image;
            }
            catch
            {
                pbCutType.Image = null;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = lbCutTypes.SelectedItem as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                csLogger.showMB("Please select a cut type!");
                return;
            }

            selCutType = name;
            Close();
        }

        private void lbCutTypes_DoubleClick(object sender, EventArgs e)
        {
            // A double-click goes through the same empty-selection check as the OK button.
            btnOK_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
