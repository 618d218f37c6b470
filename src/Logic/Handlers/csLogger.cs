/*
 * Output wrappers. log writes to the Rhino command line, and showMB and ask open message boxes
 * titled TalnoLor. err does both with an error icon, while errLog only logs, with an ERROR prefix.
 */
using System.Windows.Forms;
using Rhino;

namespace TalnoLor.Logic.Handlers
{
    class csLogger
    {
        internal static void log(string message)
        {
            RhinoApp.WriteLine(message);
        }

        internal static void showMB(string message)
        {
            MessageBox.Show(message, "TalnoLor");
        }

        internal static DialogResult ask(string question)
        {
            return MessageBox.Show(question, "TalnoLor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        internal static void err(string message)
        {
            log(message);
            MessageBox.Show(message, "TalnoLor", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void errLog(string message)
        {
            log("ERROR: " + message);
        }
    }
}
