/*
 * Collects the distinct block names found on curve and brep objects in the document and lists them
 * in a modal FormSelByBlock dialog. Each object's name comes from the first of "NSBlock",
 * "NSBlockName" and "nestedNSBlockName" that is present. If none is present, the name is the text
 * of "nestedPOZ" before its first dash, and otherwise "Not Defined".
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
    public class CmdSelByBlock : Command
    {
        static CmdSelByBlock _instance;
        public CmdSelByBlock()
        {

            _instance = this;

        }

        ///<summary>The only instance of the CmdSelByBlock command.</summary>
        public static CmdSelByBlock Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSelByBlock"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            FormSelByBlock knfForm = new FormSelByBlock();


            knfForm.lbBlock.Items.Clear();
            RhinoObject[] nestedPartObjs = doc.Objects.FindByObjectType(ObjectType.Curve | ObjectType.Brep);

            List<string> blocks = new List<string>();
            foreach (var item in nestedPartObjs)
            {
                // Each ??= step applies only while block is still null, so the first user string
                // found wins. For example, NSBlockName "B1" with nestedNSBlockName "X" gives "B1".
                string block = null;
                block ??= item.Attributes.GetUserString("NSBlock");
                block ??= item.Attributes.GetUserString("NSBlockName");
                block ??= item.Attributes.GetUserString("nestedNSBlockName");

                if (block == null)
                {
                    try
                    {
                        var poz = item.Attributes.GetUserString("nestedPOZ");

                        // For example, "B2-17" gives "B2". A value without a dash is used whole.
                        if (poz != null)
                            block = poz.Split('-')[0];
                    } catch { }
                }
                block ??= "Not Defined";

                // Duplicates are removed with an exact, case-sensitive string comparison.
                if (!blocks.Contains(block))
                    blocks.Add(block);
            }


            foreach (var item in blocks)
                knfForm. lbBlock.Items.Add(item);

            // Sorting is enabled after the items are added, so the whole list, "Not Defined"
            // included, appears in alphabetical order.
            knfForm.lbBlock.Sorted = true;
            // Blocks until the dialog closes. The command reports Success whatever the dialog
            // returns.
            knfForm.ShowDialog();
            return Result.Success;
        }
    }
}
