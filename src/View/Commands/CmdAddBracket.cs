/*
 * Rhino command "nsAddBracket" that shows a modeless FormAddBracket window. If
 * csFormHandler.CheckOpenForm reports a form named "FormAddBracket" as already open, it shows
 * nothing new. Both paths return Success.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Serilog;

namespace TalnoLor.View.Commands
{
    public class CmdAddBracket : Command
    {
        private static CmdAddBracket _instance;

        /// <summary>
        /// Rhino creates the command when the plugin loads, and the constructor stores that object
        /// so that Instance returns it.
        /// </summary>
        public CmdAddBracket()
        {
            _instance = this;
        }

        public static CmdAddBracket Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsAddBracket"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormAddBracket", out bool result);
            if (result)
                return Result.Success;

            FormAddBracket form = new FormAddBracket();
            form.BringToFront();
            form.Show();

            return Result.Success;
        }
    }
}
