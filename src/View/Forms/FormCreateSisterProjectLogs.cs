using System;
using System.Windows.Forms;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Progress window shown while a sister project is created (nsCreateSisterProject): the current step and a log of the steps done.
    /// </summary>
    public partial class FormCreateSisterProjectLogs : Form
    {
        public FormCreateSisterProjectLogs(string projectName, string info)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;

            lblProjectValue.Text = projectName;
            Text = "Creating Sister Project '" + projectName + "'";
            SetInfoLabel(info);
        }

        internal void SetInfoLabel(string info)
        {
            lblInfo.Text = info;
            tbLogs.AppendText(DateTime.Now.ToString("HH:mm:ss") + "  " + info + Environment.NewLine);
            csLogger.log(info);

            // the work runs on the UI thread: let the window paint the new state
            if (Visible)
            {
                Refresh();
                Application.DoEvents();
            }
        }
    }
}
