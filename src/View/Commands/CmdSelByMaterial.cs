/*
 * Rhino command that fills the select-by-material form's list with every distinct material name
 * found on curves and breps in the document, then shows the form modally.
 */
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdSelByMaterial : Rhino.Commands.Command
    {
        public CmdSelByMaterial() { Instance = this; }
        /// <summary>The only instance of this command.</summary>
        public static CmdSelByMaterial Instance { get; private set; }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "nsSelByMaterial";


        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormSelByMaterial frmSelByMat = new FormSelByMaterial();
            frmSelByMat.lbMaterial.Items.Clear();
            RhinoObject[] platesAndBars = doc.Objects.FindByObjectType(ObjectType.Curve | ObjectType.Brep);
            List<string> exItems = new List<string>();
            foreach (var item in platesAndBars)
            {
                // The material comes from the first of four user-string keys that is present,
                // checked in this order. Because material starts as null, the first lookup always
                // runs, and an object with none of the keys is listed as "Not Defined".
                string material = null;
                if (material == null) material = item.Attributes.GetUserString("Material");
                if (material == null) material = item.Attributes.GetUserString("NSMaterial");
                if (material == null) material = item.Attributes.GetUserString("NSMaterialName");
                if (material == null) material = item.Attributes.GetUserString("nestedMaterial");
                if (material == null) material = "Not Defined";
// Duplicates are skipped so each name appears once. The comparison is case-sensitive, so names
// that differ only in case are listed separately.
if (!(exItems.Contains(material))) exItems.Add(material);
            }
            foreach (var item in exItems)
            {
                frmSelByMat.lbMaterial.Items.Add(item);
            }
            // Sorted makes the ListBox show its items in alphabetical order whatever order they
            // were added in.
            frmSelByMat.lbMaterial.Sorted = true;
            frmSelByMat.ShowDialog();

            return Result.Success;
        }
    }
}
