/*
 * Shows the feedback form as a modal dialog, or returns at once if csFormHandler reports a form
 * named "FormFeedback" is already open.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;

namespace TalnoLor.View.Commands
{
    public class CmdFeedback : Command
    {
        private static CmdFeedback _instance;
        
        public CmdFeedback()
        {
            _instance = this;
        }
        
        public static CmdFeedback Instance
        {
            get { return _instance; }
        }
        
        public override string EnglishName
        {
            get { return "nsFeedback"; }
        }
        
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool isOpen;
            csFormHandler.CheckOpenForm("FormFeedback", out isOpen);

            if (isOpen)
                return Result.Success;

            FormFeedback f = new FormFeedback();
            f.BringToFront();
            // ShowDialog blocks until the form closes, and both paths return Success.
            f.ShowDialog();

            return Result.Success;
        }
    }
}
