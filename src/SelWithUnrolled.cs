/*
 * Extends a user's selection to linked copies. Each picked object is selected together with the
 * first object whose "nestedPartID" equals its "PartID", and the first object whose "PartID"
 * equals its "nestedPartID". This lets either an original part or its nested counterpart be picked
 * and both end up selected.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    public class CmdSelWithUnrolled : Command
    {
        static CmdSelWithUnrolled _instance;
        public CmdSelWithUnrolled()
        {

            _instance = this;

        }

        ///<summary>The only instance of the CmdSelWithUnrolled command.</summary>
        public static CmdSelWithUnrolled Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSelWithUnrolled"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select Object(s)");
            // At least one object is required, and a maximum of 0 means there is no upper limit.
            GetResult res = go.GetMultiple(1, 0);

            if (go.CommandResult() != Result.Success)
            {
                return go.CommandResult();
            }

            ObjRef[] selectedObjRefs = go.Objects();

            // The final selection is exactly the picked objects plus the counterparts found below.
            doc.Objects.UnselectAll();
            foreach (var r in selectedObjRefs)
            {
                doc.Objects.Select(r.ObjectId, true, true);

                RhinoObject rhObj = r.Object();

                RhinoObject[] searched;
                // Only the first match is selected. For example, a part with two nested copies
                // adds just the copy listed first.
                searched = doc.Objects.FindByUserString("nestedPartID", rhObj.Attributes.GetUserString("PartID"), true);
                if (searched.Count() != 0)
                {
                    doc.Objects.Select(searched[0].Id, true, true);
                }

                searched = doc.Objects.FindByUserString("PartID", rhObj.Attributes.GetUserString("nestedPartID"), true);
                if (searched.Count() != 0)
                {
                    doc.Objects.Select(searched[0].Id, true, true);
                }

            }
            // Redraws so the new selection is visible once the command ends.
            doc.Views.Redraw();
            return Result.Success;

        }
    }
}
