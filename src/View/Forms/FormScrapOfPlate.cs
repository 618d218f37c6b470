/*
 * Loads the plates that are not scrap from the repository into a list view, lets the user pick
 * one, and leaves its record ID in a static field for the caller to read after the dialog closes.
 * The constructor resets that field to -1, so an earlier choice is never carried into a new run.
 * Select and double-click both read the ID back from the first column, and Cancel resets it to -1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Picks the raw plate of the active project that a scrap plate is cut from (nsCreateSheet, option isScrapPlate).
    /// The plate record ID is returned in selectedPlateID (-1 when the dialog is cancelled).
    /// </summary>
    public partial class FormScrapOfPlate : Form
    {
        /// <summary>
        /// Static, so it is shared by every instance. The constructor and Cancel reset it, and only
        /// a valid selection sets it.
        /// </summary>
        internal static int selectedPlateID = -1;

        private List<csPlate> plates = new List<csPlate>();

        public FormScrapOfPlate()
        {
            InitializeComponent();
            Icon = global::TalnoLor.Properties.Resources.valvivellcon;
            selectedPlateID = -1;
        }

        private void FormScrapOfPlate_Load(object sender, EventArgs e)
        {
            try
            {
                // If the read fails, the error is logged and an empty list is used, so the list
                // view stays empty and the "no plate" message appears.
                plates = repoPlate.getNonScrapPlates();
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to read the plates from the database!\n" + ex.Message);
                plates = new List<csPlate>();
            }

            lvPlates.Items.Clear();
            foreach (var plate in plates)
            {
                // The first column must hold recID, because btnSelect_Click converts that text
                // back into the returned ID.
                lvPlates.Items.Add(new ListViewItem(new string[] {
                    plate.recID.ToString(),
                    plate.plateName,
                    plate.materialName,
                    plate.dateStr
                }));
            }

            if (plates.Count == 0)
                csLogger.showMB("There is no plate in the active project!");
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvPlates.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select a plate from list!");
                return;
            }
            // Only the first selected row is used. Its first column came from recID.ToString(), so
            // the conversion back to int matches the record.
            selectedPlateID = Convert.ToInt32(lvPlates.SelectedItems[0].SubItems[0].Text);
            // The result is OK only on this path; closing the window any other way leaves
            // selectedPlateID at -1.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void lvPlates_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            selectedPlateID = -1;
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
