/*
 * Rhino command nsPlaceStringer opens a new FormPlaceStringer window and returns Success straight
 * away. No check for an already open window is made, so each run creates another window.
 */
using Rhino;
using Rhino.Commands;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("cec414b5-9d59-421e-af0a-5debee8da78a")]
    public class CmdPlaceStringer : Rhino.Commands.Command
    {
        static CmdPlaceStringer _instance;
        public CmdPlaceStringer()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdPlaceStringer command.</summary>
        public static CmdPlaceStringer Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsPlaceStringer"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormPlaceStringer frm = new FormPlaceStringer();
            frm.BringToFront();
            // Show is modeless, so the command returns before the user finishes in the form.
            frm.Show();
            return Result.Success;
        }
    }
}
