// Stand-in for Rhino's own commands that TalnoLor runs by name through RhinoApp.RunScript (they are no Command
// classes of a plug-in): DupBorder, which adds the joined border curves of each selected surface or polysurface (-Export and
// -Explode are in App.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Commands;
using Rhino.Geometry;

namespace Rhino
{
    internal static partial class RhinoCommands
    {
        internal static readonly Dictionary<string, Func<RhinoDoc, Result>> Own = new Dictionary<string, Func<RhinoDoc, Result>>(StringComparer.OrdinalIgnoreCase)
        {
            ["DupBorder"] = DupBorder,
        };

        static Result DupBorder(RhinoDoc doc)
        {
            foreach (var o in doc.Objects.GetSelectedObjects(false, false).ToList())
                if (o.Geometry is Brep brep)
                    foreach (var border in Curve.JoinCurves(brep.DuplicateNakedEdgeCurves(true, true), 0.01))
                        doc.Objects.AddCurve(border);
            return Result.Success;
        }
    }
}
