using System;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Asks for the note written on a cutting sheet (nsCreateSheet, option AddNote). The text is returned in note
    /// (empty when the dialog is cancelled).
    /// </summary>
    public partial class FormSheetNote : Form
    {
        internal static string note = "";

        public FormSheetNote()
        {
            InitializeComponent();
            Icon = global::TalnoLor.Properties.Resources.valvivellcon;
            note = "";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            note = tbNote.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            note = "";
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
