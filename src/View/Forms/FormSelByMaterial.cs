/*
 * Gives each curve or brep a material name taken from its user strings, with fallbacks, and
 * selects those whose name matches one of the chosen list entries. Entries are compared by their
 * ToString() text, and objects without a material share the label "Not Defined". After selecting,
 * the form logs the count and closes.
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
    /// Select by material: lists the materials found in the document (filled by nsSelByMaterial)
    /// and selects the objects of the chosen material(s).
    /// </summary>
    public partial class FormSelByMaterial : Form
    {
        public FormSelByMaterial()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// The first non-null value wins, in this order: Material, NSMaterial, NSMaterialName,
        /// nestedMaterial, then "Not Defined". An empty string is kept as a name because only null
        /// is checked.
        /// </summary>
        internal static string getMaterialName(RhinoObject ro)
        {
            string material = null;
            if (material == null) material = ro.Attributes.GetUserString("Material");
            if (material == null) material = ro.Attributes.GetUserString("NSMaterial");
            if (material == null) material = ro.Attributes.GetUserString("NSMaterialName");
            if (material == null) material = ro.Attributes.GetUserString("nestedMaterial");
            if (material == null) material = "Not Defined";
            return material;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lbMaterial.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select material(s)!");
                return;
            }

            var selValues = new HashSet<string>(lbMaterial.SelectedItems.Cast<object>().Select(r => r.ToString()));
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();

            int count = 0;
            // Only curves and breps are checked, so other object types stay unselected.
            foreach (RhinoObject ro in doc.Objects.FindByObjectType(ObjectType.Curve | ObjectType.Brep))
            {
                if (!selValues.Contains(getMaterialName(ro))) continue;
                // Objects that Select cannot select (it returns false) are left out of the logged
                // count.
                if (doc.Objects.Select(ro.Id, true, true)) count++;
            }

            doc.Views.Redraw();
            csLogger.log(count + " object(s) selected.");
            Close();
        }

        private void lbMaterial_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
