/*
 * Defines a Rhino script-runner command that builds one lightHoleAdder for the active document,
 * calls its five steps in a fixed order on that one object, and reports Success without checking
 * how any step turned out.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;



namespace TalnoLor
{
    [CommandStyle(Style.ScriptRunner)]
    public class CmdAddLighteningHole : Command
    {
        static CmdAddLighteningHole _instance;
        public CmdAddLighteningHole()
        {
            // Instance returns the object built most recently, and stays null until this
            // constructor has run.
            _instance = this;
        }

        ///<summary>The only instance of the CmdAddLighteningHole command.</summary>
        public static CmdAddLighteningHole Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsAddLighteningHole"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            lightHoleAdder lh = new lightHoleAdder(doc);
            lh.getPartBreps();
            lh.getHolePoints();
            lh.getHoleDims();
            lh.cutHolesInParts();
            lh.autoDefineFBs();
            return Result.Success;
        }
    }
}
