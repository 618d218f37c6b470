/*
 * Shows a caller-supplied list of strings as check boxes and returns the checked ones through the
 * static selectedEndTypes. The constructor clears the result and fills the list. SetUILabels lets
 * the caller set the title and OK text. Cancel resets the result to an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Generic list picker: the caller gives the items and the labels, the checked items come back in selectedEndTypes.
    /// </summary>
    public partial class FormList : Form
    {
        /// <summary>
        /// Static, so the caller reads it after the dialog closes. A fresh dialog always starts
        /// with an empty list.
        /// </summary>
        internal static List<string> selectedEndTypes = new List<string>();

        public FormList(List<string> items)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;

            selectedEndTypes = new List<string>();
            // A null items argument gives an empty list instead of an exception.
            foreach (var item in items ?? new List<string>())
                clbItems.Items.Add(item);
        }

        internal void SetUILabels(string title, string buttonText)
        {
            Text = title;
            btnOK.Text = buttonText;
        }

        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Every item follows the select-all box, both when it is checked and when it is
            // unchecked.
            for (int i = 0; i < clbItems.Items.Count; i++)
                clbItems.SetItemChecked(i, cbSelectAll.Checked);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each checked item is converted with ToString and kept in list order.
            selectedEndTypes = clbItems.CheckedItems.Cast<object>().Select(r => r.ToString()).ToList();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            selectedEndTypes = new List<string>();
            Close();
        }
    }
}
