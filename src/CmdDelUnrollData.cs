/*
 * Deletes stored unroll data for the breps the user picks, then writes "Done" to the log.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.DocObjects;
using Rhino.Input.Custom;

using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public class CmdDelUnrollData : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns whichever object was created last for this
        /// command.
        /// </summary>
        static CmdDelUnrollData _instance;
        public CmdDelUnrollData()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdDelUnrollData command.</summary>
        public static CmdDelUnrollData Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsDelUnrollData"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // With acceptNothing false, the user must pick at least one brep. Any result other
            // than Success, such as a cancel, is passed straight back and nothing is deleted.
            Result rc = RhinoGet.GetMultipleObjects("Select Object(s)", false, Rhino.DocObjects.ObjectType.Brep, out Rhino.DocObjects.ObjRef[] objRef);
            if (rc != Result.Success)
                return rc;

            DataAccessLayer.repoPart.DeleteUnrollData(objRef);

            csLogger.log("Done");

            return Result.Success;
        }

        
    }
}
