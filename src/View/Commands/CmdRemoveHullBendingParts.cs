/*
 * Rhino command that finds the selected breps carrying a PartID user string and removes each one's
 * hull bending support records through CmdAddHullBendingParts.cleanPreSupports, using one shared
 * steelerEntities context. It then deletes the parts' unroll data through
 * repoPart.DeleteUnrollData. Untagged breps are dropped, and if none remain the command cancels
 * before touching the database.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using System;
using System.Data.Entity;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdRemoveHullBendingParts : Command
    {
        private static CmdRemoveHullBendingParts _instance;
        public CmdRemoveHullBendingParts()
        {
            _instance = this;
        }

        public static CmdRemoveHullBendingParts Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsRemoveHullBendingParts"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] objRefs;
            Result res = RhinoGet.GetMultipleObjects("Select defined part(s)", false,
                ObjectType.Brep, out objRefs);
            if (res != Result.Success) { return res; }
            objRefs = objRefs.Where(r => r.Object().Attributes.GetUserString("PartID") != null).ToArray();
            if (objRefs.Count() == 0) { return Result.Cancel; }

    
            // The context is disposed at the end of this block, before DeleteUnrollData runs.
            using (steelerEntities db = new steelerEntities())
            {
                foreach (var objRef in objRefs)
                {
                    CmdAddHullBendingParts.cleanPreSupports(db, objRef.Object().Attributes.GetUserString("PartID"));
                }
            }

            repoPart.DeleteUnrollData(objRefs);

            Logic.Handlers.csLogger.log("Done.");
            return Result.Success;
        }
    }
}
