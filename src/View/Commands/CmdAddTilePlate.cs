/*
 * Rhino command that asks for part breps and then stiffener breps, keeps only those carrying a
 * PartID or StiffenerID user string, and hands both filtered arrays to
 * csTilePlateHandler.buildPlates. The selection is cleared between the two prompts. If either
 * prompt is not completed, its result is returned unchanged. If either group has no tagged object,
 * nothing is built and the command cancels.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdAddTilePlate : Command
    {
        private static CmdAddTilePlate _instance;
        public CmdAddTilePlate(){ _instance = this;}
        public static CmdAddTilePlate Instance {get { return _instance; }}
        public override string EnglishName { get { return "nsAddTilePlate";} }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] partRefs;
            Result res;
            res = RhinoGet.GetMultipleObjects("Select part(s)", false,ObjectType.Brep, out partRefs);
            if (res != Result.Success) { return res; }
            doc.Objects.UnselectAll();

            ObjRef[] stfnrRefs;
            res = RhinoGet.GetMultipleObjects("Select stiffener(s)", false,ObjectType.Brep, out stfnrRefs);
            if (res != Result.Success) { return res; }

            // controlsPassed swaps in the filtered copies of both arrays only when it returns
            // true, so buildPlates never sees untagged objects.
            if (!controlsPassed(ref partRefs, ref stfnrRefs)) { return Result.Cancel; }

            csTilePlateHandler.buildPlates(partRefs, stfnrRefs);
            return Result.Success;
        }

        private bool controlsPassed(ref ObjRef[] partRefs, ref ObjRef[] stfnrRefs)
        {
            bool partPassed = false; List<ObjRef> passedPart = new List<ObjRef>();
            foreach (var item in partRefs)
            {
                // Objects without a PartID user string are dropped, and the flag records that at
                // least one object passed.
                if (item.Object().Attributes.GetUserString("PartID") != null)
                {
                    partPassed = true; passedPart.Add(item);
                }
            }

            bool stfnrPassed = false; List<ObjRef> passedStfnr = new List<ObjRef>();
            foreach (var item in stfnrRefs)
            {
                if (item.Object().Attributes.GetUserString("StiffenerID") != null)
                {
                    stfnrPassed = true; passedStfnr.Add(item);
                }
            }

            // Both loops have already run, so the non-short-circuit & gives the same result as &&
            // here.
            if (partPassed & stfnrPassed)
            {
                partRefs = passedPart.ToArray();
                stfnrRefs = passedStfnr.ToArray();
                return true;
            }

            return false;
        }
    }
}
