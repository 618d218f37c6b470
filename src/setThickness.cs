/*
 * Lets the user pick one or more Brep objects and passes each picked reference to
 * csMethods.getThickness, after csRemap.checkActiveProject has run once. A completion message is
 * then logged, and the command returns success unless the pick did not succeed.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino.DocObjects;

namespace TalnoLor
{
    public class setThickness : Rhino.Commands.Command
    {
        static setThickness _instance;
        public setThickness()
        {
            _instance = this;
        }

        ///<summary>The only instance of the setThickness command.</summary>
        public static setThickness Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSetThickness"; }
        }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {


            GetObject go = new GetObject();
            go.SetCommandPrompt("Select Part(s)");
            go.AcceptNothing(true);
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Brep;
            // The minimum is one object, and a maximum of 0 sets no upper limit on how many can be
            // picked.
            GetResult res = go.GetMultiple(1, 0);
            // A cancelled or failed pick returns its own result before the selection is cleared or
            // any object is processed.
            if (go.CommandResult() != Rhino.Commands.Result.Success)
                return go.CommandResult();

            // Clearing the selection and redrawing removes the pick highlight before the objects
            // are processed.
            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            ObjRef[] objects = go.Objects();

            //Check for project

            csRemap.checkActiveProject();

            //Loop thru objects

            foreach (Rhino.DocObjects.ObjRef objectRef in objects)
            {
                csMethods.getThickness(objectRef,"");
            }
            

            // This message is logged whatever getThickness did with each object.
            csLogger.log("Thickness values added to object(s).");
            return Rhino.Commands.Result.Success;
        }
    }
}
