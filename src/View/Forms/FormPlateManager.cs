/*
 * Lists the plate records of the active project, shows the scraps and details of a chosen plate or
 * scrap, and deletes selected records. Selecting a plate loads its scraps and details; selecting a
 * scrap shows its own details through the same showDetails, since both are read by record ID.
 * Deleting clears the plate references held by parts, stiffeners and profiles before removing the
 * plate and scrap records, then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;

namespace TalnoLor
{
    /// <summary>
    /// Raw plate manager (nsPlateManager): the plates (nesting sheets) of the active project as nsCreateSheet recorded them,
    /// the scraps of the selected plate with its details, and deleting plate records.
    /// </summary>
    public partial class FormPlateManager : Form
    {
        public FormPlateManager()
        {
            InitializeComponent();
            Icon = global::TalnoLor.Properties.Resources.valvivellcon;
        }

        private void FormPlateManager_Load(object sender, EventArgs e)
        {
            // Center the window on the monitor the cursor is on.
            var ps = Screen.PrimaryScreen;
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                {
                    ps = s;
                    break;
                }
            }
            // Centers the preferred size on that screen; e.g. a 1920-wide screen at X 1920 with an
            // 800-wide form gives X = 560 + 1920 = 2480.
            Location = new Point(((ps.Bounds.Width - PreferredSize.Width) / 2) + ps.Bounds.X,
                                 ((ps.Bounds.Height - PreferredSize.Height) / 2) + ps.Bounds.Y);
            WindowState = FormWindowState.Normal;
            BringToFront();
            Focus();

            loadPlates();
        }

        /// <summary>
        /// Clear and populate the plate list of the active project.
        /// </summary>
        private void loadPlates()
        {
            List<csPlate> plates;
            try
            {
                plates = repoPlate.getNonScrapPlates();
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to read the plates from the database!\n" + ex.Message);
                // A read failure is logged and leaves the list empty instead of keeping old rows.
                plates = new List<csPlate>();
            }

            lvPlates.Items.Clear();
            foreach (var plate in plates)
            {
                // The first column holds the record ID, which the selection and delete handlers
                // parse back into an int.
                lvPlates.Items.Add(new ListViewItem(new string[] {
                    plate.recID.ToString(),
                    plate.plateName,
                    plate.materialName,
                    plate.dateStr
                }));
            }
            lblPlateCount.Text = plates.Count + " plate(s)";

            // A reload leaves nothing selected, so the scraps and details are cleared too.
            lvScraps.Items.Clear();
            tbDetails.Text = "";
        }

        private void lvPlates_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvScraps.Items.Clear();
            if (lvPlates.SelectedItems.Count == 0)
            {
                tbDetails.Text = "";
                return;
            }

            int id = Convert.ToInt32(lvPlates.SelectedItems[0].SubItems[0].Text);
            foreach (var scrap in repoPlate.getScrapsOfPlate(id))
            {
                lvScraps.Items.Add(new ListViewItem(new string[] {
                    scrap.ID.ToString(),
                    scrap.Number,
                    scrap.prepareDate.ToString("dd.MM.yyyy")
                }));
            }
            showDetails(id);
        }

        private void lvScraps_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvScraps.SelectedItems.Count == 0) return;
            // Scrap IDs are plate record IDs as well, so the same detail view serves both lists.
            showDetails(Convert.ToInt32(lvScraps.SelectedItems[0].SubItems[0].Text));
        }

        /// <summary>
        /// Show the values nsCreateSheet wrote for one plate record.
        /// </summary>
        private void showDetails(int id)
        {
            var plate = repoPlate.getPlateRec(id);
            if (plate == null)
            {
                tbDetails.Text = "";
                return;
            }
            // Numbers are formatted with the invariant culture, so "." is the decimal separator.
            var inv = CultureInfo.InvariantCulture;
            tbDetails.Text = string.Join(Environment.NewLine, new[]
            {
                "Plate: " + plate.Number,
                "Thickness: " + plate.Thickness.ToString(inv),
                "Dimensions: " + plate.Width + "x" + plate.Height,
                "Parts Weight: " + plate.partsWeight.ToString(inv),
                "Scrap (%): " + plate.Scrap.ToString(inv),
                "Cutting / Mark Length: " + plate.CuttingLength.ToString(inv) + " / " + plate.MarkLength.ToString(inv),
                "Date: " + plate.prepareDate.ToString("dd.MM.yyyy"),
                "Notes: " + plate.Notes
            });
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            loadPlates();
        }

        /// <summary>
        /// Delete the selected plates (with their scraps) or the selected scraps. Parts, stiffeners and profiles
        /// nested on them lose their plate reference.
        /// </summary>
        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            var IDs = new List<int>();
            // Selected scraps take precedence: when any scrap is selected, the selected plates are
            // ignored.
            if (lvScraps.SelectedItems.Count > 0)
            {
                for (int i = 0; i < lvScraps.SelectedItems.Count; i++)
                    IDs.Add(Convert.ToInt32(lvScraps.SelectedItems[i].SubItems[0].Text));
            }
            else
            {
                for (int i = 0; i < lvPlates.SelectedItems.Count; i++)
                    IDs.Add(Convert.ToInt32(lvPlates.SelectedItems[i].SubItems[0].Text));
            }

            if (IDs.Count == 0)
            {
                csLogger.showMB("Please select a plate from list!");
                return;
            }

            if (csLogger.ask("Delete " + IDs.Count + " selected plate record(s) and their scraps?") != DialogResult.Yes)
                return;

            try
            {
                using (steelerEntities entities = new steelerEntities())
                {
                    // Loads the selected records together with every record whose scrapOf points
                    // to one of them, so deleting a plate removes its scraps too.
                    var plates = entities.Plate.Where(r => IDs.Contains(r.ID) || (r.scrapOf != null && IDs.Contains(r.scrapOf.Value))).ToList();
                    var plateIDs = plates.Select(r => r.ID).ToList();

                    // The plate references of parts, stiffeners and profiles are cleared before
                    // the plates are removed.
                    foreach (var rec in entities.PartList.Where(r => r.PlateID != null && plateIDs.Contains(r.PlateID.Value)))
                        rec.PlateID = null;
                    foreach (var rec in entities.SeparateStiffenerTable.Where(r => r.PlateID != null && plateIDs.Contains(r.PlateID.Value)))
                        rec.PlateID = null;
                    foreach (var rec in entities.Profile.Where(r => r.PlateID != null && plateIDs.Contains(r.PlateID.Value)))
                        rec.PlateID = null;

                    entities.Plate.RemoveRange(plates);
                    // A single SaveChanges writes the cleared references and the removals
                    // together.
                    entities.SaveChanges();
                    csLogger.log(plates.Count + " plate record(s) deleted.");
                }
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to delete the selected plates!\n" + ex.Message);
            }

            // The list is reloaded whether or not the delete succeeded.
            loadPlates();
        }
    }
}
