/*
 * Rhino command "nsAddProfile" that calls csBlockHandler.DoProjectBlockControl(true) and then
 * opens FormAddProfile with the curves currently selected in the document. If
 * csFormHandler.CheckOpenForm reports that form as already open, the command returns Success
 * without opening a second one.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Serilog;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdAddProfile : Command
    {
        public CmdAddProfile()
        {
            Instance = this;
        }

        public static CmdAddProfile Instance
        {
            get; private set;
        }

        public override string EnglishName
        {
            get { return "nsAddProfile"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // This runs before the open-form check, so it happens even when the form is already
            // shown.
            csBlockHandler.DoProjectBlockControl(true);

            csFormHandler.CheckOpenForm("FormAddProfile", out bool result);
            if (result)
            {
                return Result.Success;
            }

            // Only selected objects whose geometry is a Curve are passed; the list may be empty
            // when nothing suitable is selected.
            var objs = doc.Objects.GetSelectedObjects(false, false).Where(r => r.Geometry is Curve).ToList();
            FormAddProfile form = new FormAddProfile(objs);

            form.BringToFront();
            form.Show();

            return Result.Success;
        }
    }
}
