/*
 * Opens the settings form as a modal dialog when the nsSettings command runs, and reports success
 * however the dialog is closed.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.UI;

namespace TalnoLor
{
    public class CmdSettings : Rhino.Commands.Command
    {
        static CmdSettings _instance;
        public CmdSettings()
        {
            // Instance returns whichever object this constructor stored last.
            _instance = this;
        }

        ///<summary>The only instance of the CmdSettings command.</summary>
        public static CmdSettings Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSettings"; }
        }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FormSettings frmSettings = new FormSettings();

            // ShowDialog blocks until the form closes, and its result is never read.
            frmSettings.ShowDialog();

                    
            return Rhino.Commands.Result.Success;
        }
    }
}
