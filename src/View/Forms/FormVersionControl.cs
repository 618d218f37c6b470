/*
 * Shows that a newer version is published, with its notes. Line breaks in the notes are normalised
 * to Environment.NewLine so the text box shows them as lines; blank notes give an empty box.
 */
using System;
using System.Windows.Forms;

namespace TalnoLor
{
    public partial class FormVersionControl : Form
    {
        public FormVersionControl(string version, string versionInfo)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;

            lblVersion.Text = "A new version of TalnoLor is published: " + version;
            tbVersionInfo.Text = string.IsNullOrWhiteSpace(versionInfo) ? "" : versionInfo.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
