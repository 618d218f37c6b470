/*
 * Reads the PlateName user string of each brep and selects those nested on the chosen plates. The
 * special entry "All" matches every brep that has a plate name. After selecting, the form logs the
 * count and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using TalnoLor.Logic.Handlers;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Select by nested plate: lists the plate names found on the document's parts (filled by nsSelNested)
    /// and selects the parts nested on the chosen plate(s); "All" selects every nested part.
    /// </summary>
    public partial class FormSelByPlate : Form
    {
        public FormSelByPlate()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// Only PlateName is read. A missing value becomes "Not Nested", the label the "All" rule
        /// excludes.
        /// </summary>
        internal static string getPlateName(RhinoObject ro)
        {
            string plate = null;
            plate ??= ro.Attributes.GetUserString("PlateName");
            plate ??= "Not Nested";
            return plate;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lbPlate.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select plate(s)!");
                return;
            }

            var selValues = new HashSet<string>(lbPlate.SelectedItems.Cast<object>().Select(r => r.ToString()));
            // "All" adds every nested brep to the explicitly chosen entries. "Not Nested" parts
            // are selected only when that entry itself is chosen, so choosing "All" and "Not
            // Nested" together selects every brep.
            bool selectAll = selValues.Contains("All");
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();

            int count = 0;
            // Only breps are scanned, so curves are never selected by plate.
            foreach (RhinoObject ro in doc.Objects.FindByObjectType(ObjectType.Brep))
            {
                string value = getPlateName(ro);
                bool match = selValues.Contains(value) || (selectAll && value != "Not Nested");
                if (!match) continue;
                if (doc.Objects.Select(ro.Id, true, true)) count++;
            }

            doc.Views.Redraw();
            csLogger.log(count + " object(s) selected.");
            Close();
        }

        private void lbPlate_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
