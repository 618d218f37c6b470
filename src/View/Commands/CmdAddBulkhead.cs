/*
 * Rhino command "nsAddBulkhead" that opens a modeless FormAddBulkhead window, kept above other
 * windows. If csFormHandler.CheckOpenForm finds a "FormAddBulkhead" form already open, it returns
 * Success without creating a second one.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Serilog;

namespace TalnoLor.View.Commands
{
    public class CmdAddBulkhead : Command
    {
        public CmdAddBulkhead()
        {
            Instance = this;
        }

        public static CmdAddBulkhead Instance
        {
            get; private set;
        }

        public override string EnglishName
        {
            get { return "nsAddBulkhead"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormAddBulkhead", out bool result);
            if (result)
                return Result.Success;

            FormAddBulkhead form = new FormAddBulkhead();
            // TopMost keeps the modeless form above other windows while the user goes on working
            // in the Rhino viewports.
            form.TopMost = true;
            form.BringToFront();
            form.Show();

            return Result.Success;
        }
    }
}
