/*
 * Edits the X, Y and Z marker positions, the label format and direction-arrow setting of each
 * axis, and then calls CmdSetPositionMarkers.setPositionMarkers on the parts held in
 * CmdSetPositionMarkers._partObjs. The position lists are static, so the values last applied are
 * shown again the next time the form opens. On Apply, all three boxes are parsed and checked, and
 * there must be at least one position and one part. Only then are the lists and settings stored
 * and the markers added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;

namespace TalnoLor
{
    /// <summary>
    /// Position markers (nsSetPositionMarkers): the X, Y and Z positions (mm) where the selected parts get marker lines,
    /// the label format of each axis and whether a direction arrow is drawn. Apply marks the parts chosen by the command.
    /// </summary>
    public partial class FormSetPositionMarkers : Form
    {
        /// <summary>
        /// These lists are shared by every instance and are replaced only by an Apply that passes
        /// validation.
        /// </summary>
        internal static List<int> xPos = new List<int>();
        internal static List<int> yPos = new List<int>();
        internal static List<int> zPos = new List<int>();

        public FormSetPositionMarkers()
        {
            InitializeComponent();
            Icon = global::TalnoLor.Properties.Resources.valvivellcon;
        }

        private void FormSetPositionMarkers_Load(object sender, EventArgs e)
        {
            // Center the window on the monitor the cursor is on.
            var ps = Screen.PrimaryScreen;
            // A 10x10 rectangle at the cursor is tested against each screen, and the first screen
            // it touches wins. The primary screen is the fallback.
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                {
                    ps = s;
                    break;
                }
            }
            // Centers the form on the chosen screen. For example, a 1920-wide screen at X=1920 and
            // a form 600 wide give X = (1920-600)/2 + 1920 = 2580.
            Location = new Point(((ps.Bounds.Width - PreferredSize.Width) / 2) + ps.Bounds.X,
                                 ((ps.Bounds.Height - PreferredSize.Height) / 2) + ps.Bounds.Y);

            // Joined with commas, which parsePositions splits on again.
            tbXPos.Text = string.Join(",", xPos);
            tbYPos.Text = string.Join(",", yPos);
            tbZPos.Text = string.Join(",", zPos);

            // Any stored format other than "FR" (or "CL", "BS" for the other axes) shows the
            // default axis letter.
            cbXFormat.SelectedItem = Settings.Default.setPosXformat == "FR" ? "FR" : "X";
            cbYFormat.SelectedItem = Settings.Default.setPosYformat == "CL" ? "CL" : "Y";
            cbZFormat.SelectedItem = Settings.Default.setPosZformat == "BS" ? "BS" : "Z";

            // The arrow settings are stored as the strings "Yes" and "No", not as booleans.
            cbXDirArrow.Checked = Settings.Default.setPosXDirArrow == "Yes";
            cbYDirArrow.Checked = Settings.Default.setPosYDirArrow == "Yes";
            cbZDirArrow.Checked = Settings.Default.setPosZDirArrow == "Yes";

            lblPartCount.Text = CmdSetPositionMarkers._partObjs.Count + " part(s) selected";
        }

        /// <summary>
        /// Reads a list of positions separated by commas, semicolons or spaces. Returns null when an entry is not a number.
        /// </summary>
        internal static List<int> parsePositions(string text)
        {
            var result = new List<int>();
            // Empty entries are removed, so blank text gives an empty list rather than null.
            // Values are parsed in invariant culture, so a comma cannot be a decimal mark: "12,5"
            // becomes the two positions 12 and 5.
            foreach (var entry in text.Split(new[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!double.TryParse(entry, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    return null;
                // Convert.ToInt32 rounds half to even, so 12.5 gives 12 and 13.5 gives 14. A value
                // outside the int range throws OverflowException here instead of returning null.
                result.Add(Convert.ToInt32(value));
            }
            // Duplicates left after rounding are dropped in order of first appearance, so
            // "100,100.2,50" gives [100, 50].
            return result.Distinct().ToList();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            var x = parsePositions(tbXPos.Text);
            var y = parsePositions(tbYPos.Text);
            var z = parsePositions(tbZPos.Text);
            // All three boxes are checked before anything is stored, so one bad entry leaves every
            // list and setting unchanged.
            if (x == null || y == null || z == null)
            {
                csLogger.showMB("Please enter positions as numbers (mm) separated by commas!");
                return;
            }
            // Any box may be empty, but all three cannot be empty together.
            if (x.Count + y.Count + z.Count == 0)
            {
                csLogger.showMB("Please enter at least one position!");
                return;
            }
            if (CmdSetPositionMarkers._partObjs.Count == 0)
            {
                csLogger.showMB("There is no defined part selected!");
                return;
            }

            xPos = x;
            yPos = y;
            zPos = z;

            Settings.Default.setPosXformat = cbXFormat.Text;
            Settings.Default.setPosYformat = cbYFormat.Text;
            Settings.Default.setPosZformat = cbZFormat.Text;
            Settings.Default.setPosXDirArrow = cbXDirArrow.Checked ? "Yes" : "No";
            Settings.Default.setPosYDirArrow = cbYDirArrow.Checked ? "Yes" : "No";
            Settings.Default.setPosZDirArrow = cbZDirArrow.Checked ? "Yes" : "No";
            Settings.Default.Save();

            // If marking throws, the error is logged and the form stays open. The position lists
            // and settings have already been stored by then.
            try
            {
                CmdSetPositionMarkers.setPositionMarkers(CmdSetPositionMarkers._partObjs);
            }
            catch (Exception ex)
            {
                csLogger.log("Failed to add position markers! " + ex.Message);
                return;
            }
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
