/*
 * Builds a flat tripping-bracket outline as a planar Brep from a flange curve (fpCrv), a girder
 * curve (gCrv) and a stiffener curve (sCrv) lying in one plane. First it averages three reference
 * points into a center, then trims the girder and flange at their shared intersection, keeping the
 * halves on the center's side. Chamfer points, offset girder curves and end points are then
 * derived from those halves, and a cutout arc of radius data.R is cut around the stiffener end.
 * The points are threaded into a polyline, joined with the arc and filled. All intersections and
 * joins use a 0.1 tolerance.
 */
using TalnoLor.Logic.Objects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    class csBracketGeometryHandler
    {

        /// <summary>
        /// The order of steps matters: gCrv is replaced by its trimmed half before the flange is
        /// cut. Every later helper therefore works only with the girder piece nearest the selection
        /// center.
        /// </summary>
        internal static Brep buildTrippingBracket(Curve fpCrv, Curve gCrv, Curve sCrv, csTrippingBracketFormData data,
            Point3d srf3SelPt, Plane plane)
        {
            // The center uses the selection point of the first stiffener surface reference.
            Point3d selectionCenter = getTrippingBracketCenterRef(fpCrv, gCrv, sCrv, data.stiffenerSrfRefs[0].SelectionPoint());

            gCrv = getCutGCrv(gCrv, fpCrv, selectionCenter);
            Curve cutFPCrv = getCutFPCurve(fpCrv, gCrv, selectionCenter);

            // The first tuple element receives the point on the flange piece, and the second the
            // point on the girder piece. getChamferPoints may reverse cutFPCrv in place.
            var (chPtGCrv, chPtCutFPCrv) = getChamferPoints(cutFPCrv, gCrv, data.C);
            double cutFPCrvLength = cutFPCrv.GetLength();

            // data.C + 2 is used only to decide which side of the girder to offset toward. The
            // actual offsets are max(flange length, 40) and the flange length.
            var (offsetGCrv, offsetLenGCrv) = getOffsetGirderCrv(cutFPCrvLength, gCrv, cutFPCrv, plane, data.C + 2, selectionCenter);
            var (sCrvOffsetEndPt, gOffsetEndPt) = getEndPts(sCrv, cutFPCrv, offsetGCrv, selectionCenter, fpCrv);

            var (arcStartPt, arcEndPt, cutoutCrv) = getCutoutArcPts(gCrv, sCrv, selectionCenter, data.R, plane,
                fpCrv, sCrvOffsetEndPt);

            //Output Points
            var outputPolyline = new Polyline(new Point3d[]
            {
                arcStartPt,           //Point 1
                chPtCutFPCrv,         //Point 2
                chPtGCrv,             //Point 3
                gOffsetEndPt          //Point 4
            });

            // A short flange piece gets an extra corner. With a length of 30, offsetGCrv lies 40
            // from the girder and offsetLenGCrv 30, so a 45° line fills the gap.
            if (cutFPCrvLength < 40)
            {
                //Adding 45 degree int point on offsetGCrv if cutFPCrv length < 40
                var _45DegIntPt = get45DegIntPtOnOffsetGCrv(offsetGCrv, offsetLenGCrv, gOffsetEndPt, plane);
                outputPolyline.Add(_45DegIntPt); //Point 5
            }

            outputPolyline.Add(sCrvOffsetEndPt); //Point 6
            outputPolyline.Add(arcEndPt);        //Point 7

            // The polyline runs open from arcStartPt to arcEndPt, and the cutout arc closes it.
            // The first joined curve is the one filled.
            var joinedOutputCrv = Curve.JoinCurves(new[] { outputPolyline.ToNurbsCurve(), cutoutCrv }, 0.1)[0];
            return Brep.CreatePlanarBreps(joinedOutputCrv, 0.1)[0];
        }

        /// <summary>
        /// The center is the mean of three points: the flange/girder intersection, the
        /// stiffener/girder point nearest it, and the selection point. For example, (0,0,0),
        /// (300,0,0) and (0,300,0) give (100,100,0).
        /// </summary>
        private static Point3d getTrippingBracketCenterRef(Curve fpCrv, Curve gCrv, Curve sCrv, Point3d fpSelPt)
        {
            Point3d fpgPt = Intersection.CurveCurve(fpCrv, gCrv, 0.1, 0.1)[0].PointA;

            var sgIX = Intersection.CurveCurve(gCrv, sCrv, 0.1, 0.1);

            Point3d _2;
            if (sgIX.Count > 0)
                _2 = sgIX.OrderBy(r => r.PointA.DistanceTo(fpgPt)).FirstOrDefault().PointA;
            else
            {
                // With no stiffener/girder intersection, the stiffener's midpoint is projected
                // onto the girder and then back onto the stiffener. This gives an approximate
                // closest approach.
                gCrv.ClosestPoint(sCrv.PointAtNormalizedLength(0.5), out double t1);
                sCrv.ClosestPoint(gCrv.PointAt(t1), out double t2);
                _2 = sCrv.PointAt(t2);
            }

            Point3d _3 = fpSelPt;

            Point3d center = (fpgPt + _2 + _3) / 3;
            return center;
        }

        /// <summary>
        /// Splits the girder at its flange intersection and keeps the piece whose midpoint is
        /// nearest the center. If Split returns null, the whole curve is kept.
        /// </summary>
        private static Curve getCutGCrv(Curve gCrv, Curve fpCrv, Point3d selectionCenter)
        {
            var intPt = Intersection.CurveCurve(gCrv, fpCrv, 0.1, 0.1)[0].PointA;
            gCrv.ClosestPoint(intPt, out double t);

            var gCrvSplit = gCrv.Split(t) ?? new[] { gCrv };

            Curve result = gCrvSplit.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(selectionCenter)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Rotates offsetLenGCrv in place about the given end point, by +45° first. If that misses
        /// offsetGCrv, the further -90° turn gives a net -45°.
        /// </summary>
        private static Point3d get45DegIntPtOnOffsetGCrv(Curve offsetGCrv, Curve offsetLenGCrv, Point3d fpEndPt, Plane plane)
        {
            offsetLenGCrv.Rotate(Math.PI / 4, plane.Normal, fpEndPt);
            var ix = Intersection.CurveCurve(offsetGCrv, offsetLenGCrv, 0.1, 0.1);

            if (ix.Count == 0)
            {
                offsetLenGCrv.Rotate(-Math.PI / 2, plane.Normal, fpEndPt);
                ix = Intersection.CurveCurve(offsetGCrv, offsetLenGCrv, 0.1, 0.1);
            }

            return ix[0].PointA;
        }

        /// <summary>
        /// The first point is where the stiffener crosses the offset girder nearest the center.
        /// Failing that, the stiffener end nearest the flange midpoint is projected onto the offset
        /// curve. The second point is the flange projection of whichever offset-curve end lies
        /// closer to the flange.
        /// </summary>
        private static (Point3d gCrvEndPt, Point3d cutFPCrvEndPt) getEndPts(Curve sCrv, Curve cutFPCurve,
            Curve offsetGCrv, Point3d selectionCenter, Curve fpCrv)
        {
            var sgCrvOffsetIX = Intersection.CurveCurve(sCrv, offsetGCrv, 0.1, 0.1);

            Point3d gCrvEndPt;
            if (sgCrvOffsetIX.Count == 0)
            {
                Point3d midFp = fpCrv.PointAtNormalizedLength(0.5);
                Point3d closestPt = sCrv.PointAtStart.DistanceTo(midFp) > sCrv.PointAtEnd.DistanceTo(midFp) ? sCrv.PointAtEnd : sCrv.PointAtStart;
                _ = offsetGCrv.ClosestPoint(closestPt, out double t);
                gCrvEndPt = offsetGCrv.PointAt(t);
            }
            else gCrvEndPt = sgCrvOffsetIX.OrderBy(r => r.PointA.DistanceTo(selectionCenter)).First().PointA;

            _ = cutFPCurve.ClosestPoint(offsetGCrv.PointAtStart, out double cutFpStartParam);
            _ = cutFPCurve.ClosestPoint(offsetGCrv.PointAtEnd, out double cutFpEndParam);

            double startDist = offsetGCrv.PointAtStart.DistanceTo(cutFPCurve.PointAt(cutFpStartParam));
            double endDist = offsetGCrv.PointAtEnd.DistanceTo(cutFPCurve.PointAt(cutFpEndParam));
            Point3d cutFPCrvEndPt = cutFPCurve.PointAt(cutFpEndParam);

            if (startDist < endDist)
                cutFPCrvEndPt = cutFPCurve.PointAt(cutFpStartParam);

            return (gCrvEndPt, cutFPCrvEndPt);
        }

        /// <summary>
        /// Trial offsets of ±distancePlus2 pick the side whose midpoint is nearer the center, and a
        /// tie keeps the plus side. Both returned offsets use that sign.
        /// </summary>
        private static (Curve offsetGCrv, Curve offsetLenGCrv) getOffsetGirderCrv(double cutFPCrvLength, Curve gCrv,
            Curve cutFPCurve, Plane plane, double distancePlus2, Point3d selectionCenter)
        {
            double seventySevenMaximum = cutFPCrvLength < 40 ? 40 : cutFPCrvLength;
            Curve plusDtOffsetCrv = gCrv.Offset(plane, distancePlus2, 0.1, CurveOffsetCornerStyle.None)[0];
            Curve minusDtOffsetCrv = gCrv.Offset(plane, -distancePlus2, 0.1, CurveOffsetCornerStyle.None)[0];

            bool offsetPlusDt = true;
            if (plusDtOffsetCrv.PointAtNormalizedLength(0.5).DistanceTo(selectionCenter) >
                minusDtOffsetCrv.PointAtNormalizedLength(0.5).DistanceTo(selectionCenter))
                offsetPlusDt = false;

            Curve offsetGCrv, offsetLenGCrv;
            if (offsetPlusDt)
            {
                offsetGCrv = gCrv.Offset(plane, seventySevenMaximum, 0.1, CurveOffsetCornerStyle.None)[0];
                offsetLenGCrv = gCrv.Offset(plane, cutFPCrvLength, 0.1, CurveOffsetCornerStyle.None)[0];
            }
            else
            {
                offsetGCrv = gCrv.Offset(plane, -seventySevenMaximum, 0.1, CurveOffsetCornerStyle.None)[0];
                offsetLenGCrv = gCrv.Offset(plane, -cutFPCrvLength, 0.1, CurveOffsetCornerStyle.None)[0];
            }

            return (offsetGCrv, offsetLenGCrv);
        }

        /// <summary>
        /// Places a point on each curve at arc length `distance` from its start. The point is
        /// accepted only if its straight distance to the intersection is within ±0.1 of `distance`.
        /// Otherwise the flange curve is reversed in place, or the girder point is measured from
        /// its far end. For example, C=20 on a straight 200-long flange gives normalized 0.1 and a
        /// point 20 away.
        /// </summary>
        private static (Point3d chPtGCrv, Point3d chPtCutFPCrv) getChamferPoints(Curve cutFPCurve, Curve gCrv, double distance)
        {
            var intPt = Intersection.CurveCurve(cutFPCurve, gCrv, 0.1, 0.1)[0].PointA;
            double cutFPNormalized = distance / cutFPCurve.GetLength();
            Point3d fpPt = cutFPCurve.PointAtNormalizedLength(cutFPNormalized);

            if (!(fpPt.DistanceTo(intPt) < distance + 0.1 && fpPt.DistanceTo(intPt) > distance - 0.1))
            {
                cutFPCurve.Reverse();
                fpPt = cutFPCurve.PointAtNormalizedLength(cutFPNormalized);
            }

            double gNormalized = distance / gCrv.GetLength();
            Point3d gPt = gCrv.PointAtNormalizedLength(gNormalized);

            if (!(gPt.DistanceTo(intPt) < distance + 0.1 && gPt.DistanceTo(intPt) > distance - 0.1))
            {
                gNormalized = (gCrv.GetLength() - distance) / gCrv.GetLength();
                gPt = gCrv.PointAtNormalizedLength(gNormalized);
            }

            return (fpPt, gPt);
        }

        /// <summary>
        /// Mirrors getCutGCrv: splits the flange at the girder intersection and keeps the piece
        /// whose midpoint is nearest the center.
        /// </summary>
        private static Curve getCutFPCurve(Curve fpCrv, Curve gCrv, Point3d selectionCenter)
        {
            var intPt = Intersection.CurveCurve(fpCrv, gCrv, 0.1, 0.1)[0].PointA;
            fpCrv.ClosestPoint(intPt, out double t);

            var gCrvSplit = fpCrv.Split(t) ?? new[] { fpCrv };

            Curve result = gCrvSplit.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(selectionCenter)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// The arc center is the girder point nearest the stiffener end closest to the flange
        /// midpoint. The circle is split where it meets the girder and at its point nearest sEndPt.
        /// The piece kept is the one whose midpoint is nearest the midpoint of the flange midpoint
        /// and sEndPt. Its girder intersection is the start, and its point nearest sEndPt is the
        /// end.
        /// </summary>
        private static (Point3d arcStartPt, Point3d arcEndPt, Curve cutoutCrv) getCutoutArcPts(Curve gCrv, Curve sCrv,
            Point3d selectionCenter, double radius, Plane plane, Curve fpCrv, Point3d sEndPt)
        {
            Point3d midFp = fpCrv.PointAtNormalizedLength(0.5);
            Point3d closestPt = sCrv.PointAtStart.DistanceTo(midFp) > sCrv.PointAtEnd.DistanceTo(midFp) ? sCrv.PointAtEnd : sCrv.PointAtStart;
            gCrv.ClosestPoint(closestPt, out double t);
            var arcCenter = gCrv.PointAt(t);

            Curve cutoutArcCrv = new Circle(plane, arcCenter, radius).ToNurbsCurve();
            var arcIX = Intersection.CurveCurve(gCrv, cutoutArcCrv, 0.1, 0.1).Select(r => r.PointA).ToList();
            cutoutArcCrv.ClosestPoint(sEndPt, out double sEndPtParam);
            arcIX.Add(cutoutArcCrv.PointAt(sEndPtParam));

            List<double> crvParameters = new List<double>();
            foreach (var ptParam in arcIX)
            {
                cutoutArcCrv.ClosestPoint(ptParam, out double tt);
                crvParameters.Add(tt);
            }

            Curve workingArcCrv = cutoutArcCrv.Split(crvParameters)
                .OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo((midFp + sEndPt) / 2)).First();
            Point3d arcStartPt = Intersection.CurveCurve(gCrv, workingArcCrv, 0.1, 0.1)[0].PointA;

            workingArcCrv.ClosestPoint(sEndPt, out double endPtPrm);
            Point3d arcEndPt = workingArcCrv.PointAt(endPtPrm);
            return (arcStartPt, arcEndPt, workingArcCrv);
        }
    }
}
