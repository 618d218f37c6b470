/*
 * Opens the project editing form as a modal, topmost window and returns Success once it closes,
 * whatever the user did in it.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;

using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public class CmdEditProject : Command
    {
        static CmdEditProject _instance;
        public CmdEditProject()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdEditProject command.</summary>
        public static CmdEditProject Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsEditProject"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormEditProject form = new FormEditProject();
            // TopMost keeps the form above the Rhino window, while ShowDialog blocks the command
            // until the form is closed.
            form.TopMost = true;
            
            form.ShowDialog();

            return Result.Success;
        }
    }
}
