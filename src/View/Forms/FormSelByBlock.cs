/*
 * Gives each curve or brep a block name taken from its user strings, with fallbacks, and selects
 * those whose name matches one of the chosen list entries. Objects without a block name share the
 * label "Not Defined". After selecting, the form logs the count and closes.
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
    /// Select by block: lists the blocks found in the document (filled by nsSelByBlock)
    /// and selects the objects of the chosen block(s).
    /// </summary>
    public partial class FormSelByBlock : Form
    {
        public FormSelByBlock()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// Lookup order is NSBlock, then NSBlockName, then nestedNSBlockName, then the part of
        /// nestedPOZ before its first '-'. For example, "B12-045" gives "B12", and a value with no
        /// '-' is used whole. Any exception in that last step is swallowed, and the name becomes
        /// "Not Defined".
        /// </summary>
        internal static string getBlockName(RhinoObject ro)
        {
            string block = null;
            block ??= ro.Attributes.GetUserString("NSBlock");
            block ??= ro.Attributes.GetUserString("NSBlockName");
            block ??= ro.Attributes.GetUserString("nestedNSBlockName");

            if (block == null)
            {
                try
                {
                    var poz = ro.Attributes.GetUserString("nestedPOZ");

                    if (poz != null)
                        block = poz.Split('-')[0];
                } catch { }
            }
            block ??= "Not Defined";
            return block;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lbBlock.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select block(s)!");
                return;
            }

            var selValues = new HashSet<string>(lbBlock.SelectedItems.Cast<object>().Select(r => r.ToString()));
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();

            int count = 0;
            // Only curves and breps are scanned, so other object types are never selected here
            // even if they carry a block name.
            foreach (RhinoObject ro in doc.Objects.FindByObjectType(ObjectType.Curve | ObjectType.Brep))
            {
                if (!selValues.Contains(getBlockName(ro))) continue;
                // The third argument also syncs highlighting. Only objects for which Select
                // returns true are counted.
                if (doc.Objects.Select(ro.Id, true, true)) count++;
            }

            doc.Views.Redraw();
            csLogger.log(count + " object(s) selected.");
            Close();
        }

        private void lbBlock_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
