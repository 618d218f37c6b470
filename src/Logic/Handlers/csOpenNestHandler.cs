/*
 * Collects the closed curves tagged with nestedPartID and turns each part's outline, plus the
 * cutouts inside it, into point loops. It then adds one OpenNest drawing per part ID to a new
 * nesting window.
 */
using OpenNest;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    /// <summary>
    /// Hands the part 2Ds in the document (as nsGetPart2Ds lays them out: a part's outline and its cutouts, with user
    /// string nestedPartID) to the OpenNest nesting program and opens its window (nsNest).
    /// </summary>
    class csOpenNestHandler
    {
        internal void runManual()
        {
            var crvObjs = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Curve)
                .Where(r => r.Attributes.GetUserString("nestedPartID") != null && (r.Geometry as Curve).IsClosed).ToList();
            // Outlines and cutouts are told apart only by object colour, compared as ARGB with the
            // colours csUnrollHandler returns for bCurve and ctCurve.
            var outlines = crvObjs.Where(r => r.Attributes.ObjectColor.ToArgb() == csUnrollHandler.getObjectColor("bCurve").ToArgb()).ToList();
            if (outlines.Count == 0)
            {
                csLogger.showMB("There is no part 2D in the document! Get them with nsGetPart2Ds first.");
                return;
            }

            var window = new MainForm();
            // Outlines that share a nestedPartID form one drawing whose quantity is the outline
            // count; the first outline gives the shape.
            foreach (var part in outlines.GroupBy(r => r.Attributes.GetUserString("nestedPartID")))
            {
                var outline = part.First().Geometry as Curve;
                // Cutouts are taken from all part IDs. A cutout is kept only when it lies inside
                // this outline in the world XY plane, with a tolerance of 0.1.
                var cutouts = crvObjs.Where(r => r.Attributes.ObjectColor.ToArgb() == csUnrollHandler.getObjectColor("ctCurve").ToArgb())
                    .Select(r => r.Geometry as Curve)
                    .Where(r => Curve.PlanarClosedCurveRelationship(r, outline, Plane.WorldXY, 0.1) == RegionContainment.AInsideB);
                var loops = new[] { outline }.Concat(cutouts).Select(toPoints).ToList();
                window.AddDrawing(new OpenNest.Drawing(part.Key, part.Count(), loops));
            }
            window.Show();
            csLogger.log(outlines.Count + " part 2D(s) sent to the nesting window.");
        }

        // straight pieces by their ends, arcs by 16 points each
        private static PointF[] toPoints(Curve crv)
        {
            var pts = new List<PointF>();
            foreach (var seg in crv.DuplicateSegments())
            {
                seg.DivideByCount(seg.IsLinear(0.01) ? 1 : 16, true, out Point3d[] segPts);
                // Each segment drops its end point, which is the next segment's start, so a closed
                // rectangle of four lines gives four points.
                pts.AddRange(segPts.Take(segPts.Length - 1).Select(p => new PointF((float)p.X, (float)p.Y)));
            }
            return pts.ToArray();
        }
    }
}
