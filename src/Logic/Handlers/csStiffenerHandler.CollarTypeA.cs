/*
 * Builds 2D outline curves for collar and cutout geometry and answers geometric questions about
 * stiffener sweep curves. getFBCollarPlateTypeA reads three dimensions from an
 * underscore-separated cutout type string and builds a closed profile in the world XY plane from
 * polylines, arcs and one line, then joins them. IsStraight decides whether a stiffener's filtered
 * sweep curve is a straight segment. GetStartEndPoints orders a curve's two end points along a
 * named world axis. None of these methods hold state.
 */
using System;
using System.Linq;

using System.Windows.Forms;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;


using static TalnoLor.DataAccessLayer.repoPart;
using static TalnoLor.Logic.Handlers.csPartHandler;
using static TalnoLor.DataAccessLayer.repoStiffener;
using static TalnoLor.Logic.Handlers.csWeldingSlotHandler;
using static TalnoLor.Logic.Handlers.csTilePlateHandler;


namespace TalnoLor.Logic.Handlers
{
    partial class csStiffenerHandler
    {
        /// <summary>
        /// The profile is symmetric about the Y axis, with the base on y = 0 and the stiffener top
        /// at y = stiffenerH.
        /// </summary>
        internal static Curve[] getFBCollarPlateTypeA(double stiffenerW, double stiffenerH, string cutoutType)
        {
            // cutoutType needs at least five '_'-separated parts; fewer makes the indexing below
            // throw IndexOutOfRangeException.
            string[] cutoutTypeParts = cutoutType.Split('_');

            // Parts 2, 3 and 4 give the central slot half-width and radius, the base chamfer size
            // and the clearance around the stiffener, in that order.
            double filletLength = cutoutTypeParts[2].ToNum();
            double horizontalOffset = cutoutTypeParts[3].ToNum();
            double verticalOffset = cutoutTypeParts[4].ToNum();


            // to be filleted corners
            Point3d clsBasePlateLeft = new Point3d(-filletLength, 0, 0);
            Point3d clsWebStffToBasePlateLeft = new Point3d(-filletLength, stiffenerH, 0);

            // With (-f, H) and (f, H) this gives a semicircle of radius filletLength centred on
            // (0, stiffenerH).
            Point3d clsWebStffBotLeft = new Point3d(0, stiffenerH + filletLength, 0);

            Point3d clsWebStffToBasePlateRight = new Point3d(filletLength, stiffenerH, 0);
            Point3d clsBasePlateRight = new Point3d(filletLength, 0, 0);




            // points for arcs and lines to be drawn
            Point3d clsBasePlateBottomStart = new Point3d(stiffenerW / 2 + verticalOffset + horizontalOffset, 0, 0);

            // The move from (w/2 + v + h, 0) to (w/2 + v, h) is a 45 degree chamfer of size
            // horizontalOffset at the base.
            Point3d clsBasePlateToStgfRight = new Point3d(stiffenerW / 2 + verticalOffset, horizontalOffset, 0);
            Point3d clsWebStffBotRight = new Point3d(stiffenerW / 2 + verticalOffset, stiffenerH, 0);


            // Point at 45 degrees on a circle of radius verticalOffset centred at (w/2, H), so the
            // arc is a quarter circle round the stiffener's top corner.
            Point3d webStffRightSide = new Point3d(stiffenerW / 2, stiffenerH, 0) + new Point3d(verticalOffset/Math.Sqrt(2), verticalOffset/Math.Sqrt(2), 0);
            Point3d clsWebStffTopRight = new Point3d(stiffenerW / 2, stiffenerH + verticalOffset, 0);

            Point3d clsWebStffTop = new Point3d(-stiffenerW / 2, stiffenerH + verticalOffset, 0);


            Point3d clsWebStffRightLeft = new Point3d(-stiffenerW / 2, stiffenerH, 0) + new Point3d(-verticalOffset/Math.Sqrt(2), verticalOffset/Math.Sqrt(2), 0);

            Point3d clsWebStffToStfLeft = new Point3d(-stiffenerW / 2 - verticalOffset, stiffenerH, 0);
            Point3d clsBasePlateToStgfLeft = new Point3d(-stiffenerW / 2 - verticalOffset, horizontalOffset, 0);
            Point3d clsBasePlateBottomEnd = new Point3d(-stiffenerW / 2 - verticalOffset - horizontalOffset, 0, 0);


            // line to line arcs to create fillet
            Curve FilletLeft = new Polyline(new[] { clsWebStffToStfLeft, clsBasePlateToStgfLeft, clsBasePlateBottomEnd, clsBasePlateLeft, clsWebStffToBasePlateLeft }).ToNurbsCurve();

            // line to line arcs to create fillet
            Curve ArcLeft = new Arc(clsWebStffToBasePlateLeft, clsWebStffBotLeft, clsWebStffToBasePlateRight).ToNurbsCurve();

            // line to line arcs to create fillet
            Curve FilletRight = new Polyline(new[] { clsWebStffToBasePlateRight, clsBasePlateRight, clsBasePlateBottomStart, clsBasePlateToStgfRight, clsWebStffBotRight }).ToNurbsCurve();

            // line to line arcs to create fillet
            Curve ArcRight = new Arc(clsWebStffBotRight, webStffRightSide, clsWebStffTopRight).ToNurbsCurve();


            // line to line arcs to create fillet
            Curve FilletTop = new Line(clsWebStffTopRight, clsWebStffTop).ToNurbsCurve();

            // line to line arcs to create fillet
            Curve ArcTop = new Arc(clsWebStffTop, clsWebStffRightLeft, clsWebStffToStfLeft).ToNurbsCurve();


            // Ordered so each piece starts where the last ended, tracing the outline once: for
            // w=100, H=80, f=10, h=15, v=20 it runs from (-10,0) up the slot, over the semicircle,
            // out to (85,0), up to (70,15) and (70,80), round to (50,100), across to (-50,100) and
            // back down the left side.
            Curve[] crvs = new Curve[] { FilletLeft, ArcLeft, FilletRight, ArcRight, FilletTop, ArcTop };

            // Returns an array; one closed curve when all ends meet within 0.1, more curves if any
            // gap exceeds that.
            return Curve.JoinCurves(crvs, 0.1);
        }

        #region Utilities
        /// <summary>
        /// Checks run cheapest first: invalid curves give false, then a LineCurve or a single-span
        /// degree-1 curve gives true before any intersection is computed.
        /// </summary>
        internal static bool IsStraight(csStiffener stiffenerObj)
        {
            Curve curve = stiffenerObj.posFilteredSweepCurve.DuplicateCurve();
            if (curve == null || !curve.IsValid)
                return false;
            if (curve is LineCurve)
                return true;
            if (curve.Degree == 1 && curve.SpanCount == 1)
                return true;

            // Chord joining the two end points; a straight curve lies along it.
            Curve referenceLine = new Line(curve.PointAtStart, curve.PointAtEnd).ToNurbsCurve();

            // Any overlap event within 0.1 counts, so a curve that overlaps its chord over only
            // part of its length also returns true.
            var intersectResult = Intersection.CurveCurve(curve, referenceLine, 0.1, 0.1).FirstOrDefault(r => r.IsOverlap);
            if (intersectResult != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the end lying further toward the negative side of the named axis as start.
        /// </summary>
        internal static (Point3d start, Point3d end) GetStartEndPoints(Curve crvInterval, string refCrvAxis)
        {
            var midPoint = crvInterval.PointAtNormalizedLength(0.5);
            // A point about a million units out on the negative side of the axis, level with the
            // midpoint on the other two axes, so distances to it are ruled by the axis coordinate;
            // any axis text other than "Y" or "Z" uses X.
            var outCompare = new Point3d(-999999, midPoint.Y, midPoint.Z);

            switch (refCrvAxis)
            {
                case "X":
                    outCompare = new Point3d(-999999, midPoint.Y, midPoint.Z);
                    break;

                case "Y":
                    outCompare = new Point3d(midPoint.X, -999999, midPoint.Z);
                    break;
                case "Z":
                    outCompare = new Point3d(midPoint.X, midPoint.Y, -999999);
                    break;
            }

            // Example: a curve from (10,0,0) to (0,0,0) with "X" returns ((0,0,0), (10,0,0));
            // equal distances return (end, start).
            if (crvInterval.PointAtStart.DistanceTo(outCompare) < crvInterval.PointAtEnd.DistanceTo(outCompare))
                return (crvInterval.PointAtStart, crvInterval.PointAtEnd);
            else
                return (crvInterval.PointAtEnd, crvInterval.PointAtStart);
        }
        #endregion
    }
}
