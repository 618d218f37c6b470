/*
 * Rhino command that asks for one or more closed curves, clears the selection and passes the
 * picked object references to csMethods.CreateConcaveHull, which builds the hull.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Geometry.Collections;

namespace TalnoLor
{
    public class CmdHullConcave : Rhino.Commands.Command
    {
        public CmdHullConcave()
        {
            // Holds the most recently constructed command object so Instance can hand it out.
            _instance = this;
        }

        static CmdHullConcave _instance;
        public static CmdHullConcave Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsCreateConcaveHull"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select Curve(s)");
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            go.GeometryAttributeFilter = Rhino.Input.Custom.GeometryAttributeFilter.ClosedCurve;
            // Minimum 1, maximum 0: at least one curve and no upper limit.
            var res = go.GetMultiple(1, 0);

            // On cancel or failure, the getter's result is returned unchanged.
            if (go.CommandResult() != Rhino.Commands.Result.Success)
                return go.CommandResult();
            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            ObjRef[] rfs = go.Objects();
            csMethods.CreateConcaveHull(go.Objects());
            doc.Views.Redraw();

            return Result.Success;
        }

    }
}
