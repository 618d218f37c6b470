/*
 * Rhino command that opens the library manager form, modeless and on top. Profile-related forms
 * are closed first, before the open-form check, so they get closed even when the library manager
 * is already open and no new window is created.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;

namespace TalnoLor.View.Commands
{
    public class CmdLibraryManager : Rhino.Commands.Command
    {
        public CmdLibraryManager() { Instance = this; }
        ///<summary>The only instance of this command.</summary>
        public static CmdLibraryManager Instance { get; private set; }

        
        public override string EnglishName => "nsLibraryManager";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Logic.Handlers.csFormHandler.CloseProfileRelatedForms();

            bool isOpen;
            csFormHandler.CheckOpenForm("FormLibraryManager", out isOpen);
            if (isOpen) { return Result.Success; }

            FormLibraryManager frmLibraryMng = new FormLibraryManager();
            frmLibraryMng.TopMost = true;
            frmLibraryMng.BringToFront();
            frmLibraryMng.Show();

            return Result.Success;
        }
    }
}
