/*
 * Rhino command that opens a modeless bulk-edit form for either parts or stiffeners. It does
 * nothing if either edit form is already open. Otherwise it splits the picked breps by their
 * PartID and StiffenerID user strings. Parts take precedence: when the selection mixes both kinds,
 * only the part form opens and the stiffeners are ignored.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using System;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdEditMultipleParts : Command
    {
        private static CmdEditMultipleParts _instance;
        public CmdEditMultipleParts()
        {
            _instance = this;
        }

        public static CmdEditMultipleParts Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsEditMultipleParts"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool isOpen;
            // CheckOpenForm reports through isOpen whether a form with this name is already shown.
            // In that case the command ends as a success rather than opening a second copy.
            csFormHandler.CheckOpenForm("FormEditMultipleParts", out isOpen);
            if (isOpen) { return Result.Success; }

            csFormHandler.CheckOpenForm("FormEditMultipleStiffeners", out isOpen);
            if (isOpen) { return Result.Success; }

            ObjRef[] objRefs;
            Result res = RhinoGet.GetMultipleObjects("Select parts, stiffeners, or faceplates", false,
                ObjectType.Brep, out objRefs);
            if (res != Result.Success) { return res; }

            // An object carrying both keys lands in both arrays.
            ObjRef[] partRefs = objRefs.Where(r => r.Object().Attributes.GetUserString("PartID") != null).ToArray();
            ObjRef[] stiffenerRefs = objRefs.Where(r => 
                            r.Object().Attributes.GetUserString("StiffenerID") != null).ToArray();

            // Faceplates named in the prompt count only if they carry one of these two keys.
            if (partRefs.Count() == 0 && stiffenerRefs.Count() == 0)
            {
                csLogger.showMB("PLEASE SELECT DEFINED PARTS OR STIFFENERS!");
                return Result.Cancel;
            }

            if (partRefs.Count() > 0)
            {
                FormEditMultipleParts frmEditPart = new FormEditMultipleParts(partRefs);
                frmEditPart.BringToFront();
                // TopMost keeps the modeless form above the Rhino window while the user goes on
                // working in the viewport.
                frmEditPart.TopMost = true;
                frmEditPart.Show();
            }
            else if (stiffenerRefs.Count() > 0)
            {
                FormEditMultipleStiffeners frmEditStfr = new FormEditMultipleStiffeners(stiffenerRefs);
                frmEditStfr.BringToFront();
                frmEditStfr.TopMost = true;
                frmEditStfr.Show();
            }
            return Result.Success;
        }
    }
}
