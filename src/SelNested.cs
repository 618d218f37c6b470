/*
 * Lists the distinct "PlateName" values of all brep objects in a modal FormSelByPlate dialog.
 * Breps without a plate name are grouped under "Not Nested", and an extra "All" entry is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using System.Windows.Forms;

using Rhino.Input;
using System.Data.SqlClient;
using TalnoLor.View.Forms;

namespace TalnoLor
{
    public class CmdSelNested : Command
    {
        static CmdSelNested _instance;
        public CmdSelNested()
        {

            _instance = this;

        }

        ///<summary>The only instance of the CmdSelNested command.</summary>
        public static CmdSelNested Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSelNested"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormSelByPlate knfForm = new FormSelByPlate();


            knfForm.lbPlate.Items.Clear();
            RhinoObject[] plateObjs = doc.Objects.FindByObjectType(ObjectType.Brep);

            // "All" is added first, but enabling Sorted below reorders it alphabetically among the
            // plate names. A plate actually named "All" adds no second entry.
            List<string> plates = new List<string>() { "All" };
            foreach (var item in plateObjs)
            {
                string plate = null;
                plate ??= item.Attributes.GetUserString("PlateName");
                // Every brep without a PlateName falls into this single entry.
                plate ??= "Not Nested";
                if (!plates.Contains(plate))
                    plates.Add(plate);
            }


            foreach (var item in plates)
                knfForm.lbPlate.Items.Add(item);


            knfForm.lbPlate.Sorted = true;
            // Modal; the command returns Success once the dialog closes.
            knfForm.ShowDialog();
            return Result.Success;
        }
    }
}
