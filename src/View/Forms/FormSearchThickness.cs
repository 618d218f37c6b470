/*
 * Gives each document object a thickness label taken from its user strings, with fallbacks, and
 * selects every object whose label equals one of the list entries the user chose. The entries are
 * compared by their ToString() text, so they must use the same labels that getThicknessString
 * returns. Objects without any thickness share the label "Not Defined" and can be selected through
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;

namespace TalnoLor
{
    /// <summary>
    /// Select by thickness: lists the thicknesses found in the document (filled by nsSelByThickness)
    /// and selects the objects of the chosen thickness(es).
    /// </summary>
    public partial class FormSearchThickness : Form
    {
        public FormSearchThickness()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// The first non-null value wins, in this order: THK, Thickness, nestedThickness, the
        /// stiffener profile thickness, the same lookup called with true, and finally "Not
        /// Defined". Only null is treated as missing, so an empty user string counts as a
        /// thickness.
        /// </summary>
        internal static string getThicknessString(RhinoObject ro)
        {
            var thkStr = ro.Attributes.GetUserString("THK");
            if (thkStr == null) thkStr = ro.Attributes.GetUserString("Thickness");
            if (thkStr == null) thkStr = ro.Attributes.GetUserString("nestedThickness");
            if (thkStr == null) thkStr = CmdSelByThickness.GetStiffenerProfileThk(ro);
            if (thkStr == null) thkStr = CmdSelByThickness.GetStiffenerProfileThk(ro, true);
            if (thkStr == null) thkStr = "Not Defined";
            return thkStr;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (thicknesslb.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select thickness(es)!");
                return;
            }

            // A set makes the per-object check a single lookup while every document object is
            // scanned.
            var selThks = new HashSet<string>(thicknesslb.SelectedItems.Cast<object>().Select(r => r.ToString()));
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The previous selection is cleared first, so afterwards only matching objects stay
            // selected.
            doc.Objects.UnselectAll();

            int count = 0;
            foreach (RhinoObject ro in doc.Objects.FindByObjectType(ObjectType.AnyObject))
            {
                if (!selThks.Contains(getThicknessString(ro))) continue;
                // RhinoObject.Select returns 0 when the object could not be selected, and such
                // objects are not counted.
                if (ro.Select(true) != 0) count++;
            }

            doc.Views.Redraw();
            csLogger.log(count + " object(s) selected.");
            Close();
        }

        private void thicknesslb_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
