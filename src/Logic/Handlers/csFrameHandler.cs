/*
 * Builds flat frame outlines at regular positions by cutting side, girder and FB solids with a
 * plane. The section curves are trimmed, filleted and offset into a cutout edge and an offset
 * edge, and the result is added to the active Rhino document as planar breps.
 * genNSurfaceOpenFrames and genNSurfaceClosedFrames step through the positions, process*FramePos
 * turns one position into a brep plus its reference curves, and get*FrameCurvesAtPos does the
 * geometry by chaining the helpers here with CmdAddFrame helpers. The csNSurface*FrameData object
 * is shared state: its radii, SideCenters and SideSkips are rewritten during a run and read at
 * later positions, and frameCounter travels by ref so retries and second passes count a frame
 * once. Gaps between section curves are mostly closed with ConnectWithTangent before splitting,
 * and most calls use a fixed 0.1 tolerance.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

#pragma warning disable CS8604 // Possible null reference argument.
namespace TalnoLor.Logic.Handlers
{
    /// <summary>
    /// Has only static methods and no fields. State between calls travels through the data objects,
    /// ref parameters, the static CmdAddFrame.frameMaterial field and the active document.
    /// </summary>
    class csFrameHandler
    {
        /// <summary>
        /// Makes two section curves meet. If they already intersect within 0.1, both are returned
        /// unchanged. Otherwise it finds which of four endpoints lies closest to the other curve:
        /// b's start or end measured against a, or a's start or end measured against b. The curve
        /// owning that endpoint is extended along its end tangent to the nearest hit on the other
        /// curve. The tuple keeps the input order, and at most one of the two curves is replaced.
        /// </summary>
        internal static (Curve, Curve) ConnectSideSections(Curve aCrv, Curve bCrv)
        {
            if (Intersection.CurveCurve(aCrv, bCrv, 0.1, 0.1).Count != 0) return (aCrv, bCrv);
            else
            {
                aCrv.ClosestPoint(bCrv.PointAtStart, out var aCrvClosestPtParamForStartOfApOfBCrv);
                aCrv.ClosestPoint(bCrv.PointAtEnd, out var aCrvClosestPtParamForEndOfApOfBCrv);
                bCrv.ClosestPoint(aCrv.PointAtStart, out var bCrvClosestPtParamForStartOfApOfACrv);
                bCrv.ClosestPoint(aCrv.PointAtEnd, out var bCrvClosestPtParamForEndOfApOfBCrv);
                // Each distance runs from an endpoint to its projection on the other curve. For
                // example, if bCrv ends 5 units short of aCrv and every other endpoint is farther
                // away, endDistanceToBCrv is the minimum and bCrv gets the bridge.
                var startDistanceToBCrv = aCrv.PointAt(aCrvClosestPtParamForStartOfApOfBCrv).DistanceTo(bCrv.PointAtStart);
                var endDistanceToBCrv = aCrv.PointAt(aCrvClosestPtParamForEndOfApOfBCrv).DistanceTo(bCrv.PointAtEnd);
                var startDistanceToACrv = bCrv.PointAt(bCrvClosestPtParamForStartOfApOfACrv).DistanceTo(aCrv.PointAtStart);
                var endDistanceToACrv = bCrv.PointAt(bCrvClosestPtParamForEndOfApOfBCrv).DistanceTo(aCrv.PointAtEnd);
                double[] distances = new double[] { startDistanceToBCrv, endDistanceToBCrv, startDistanceToACrv, endDistanceToACrv };
                Point3d refPt;
                Vector3d refTangent;
                string refCrvType;
                // Min returns one of the four stored values, so exact equality holds for at least
                // one branch. On ties the earlier branch wins, which gives b's endpoints
                // precedence over a's.
                if (distances.Min() == startDistanceToBCrv)
                {
                    refPt = bCrv.PointAtStart;
                    refTangent = bCrv.TangentAtStart;
                    refCrvType = "B";
                }
                else if (distances.Min() == endDistanceToBCrv)
                {
                    refPt = bCrv.PointAtEnd;
                    refTangent = bCrv.TangentAtEnd;
                    refCrvType = "B";
                }
                else if (distances.Min() == startDistanceToACrv)
                {
                    refPt = aCrv.PointAtStart;
                    refTangent = aCrv.TangentAtStart;
                    refCrvType = "A";
                }
                else
                {
                    refPt = aCrv.PointAtEnd;
                    refTangent = aCrv.TangentAtEnd;
                    refCrvType = "A";
                }
                // refCrvType names the curve that owns the chosen endpoint; that curve receives
                // the bridge and the other is returned as it came in.
                if (refCrvType == "A")
                {
                    // Intersection.CurveLine treats the line as infinite, so the unit-length line
                    // built from the end tangent can reach the other curve at any distance. The
                    // hit nearest the endpoint is kept, and First() throws if there is none. The
                    // bridge from refPt to the hit is joined onto aCrv, and the first joined curve
                    // is returned.
                    var intPt = Intersection.CurveLine(bCrv, new Line(refPt, refTangent), 0.1, 0.1).OrderBy(r => r.PointA.DistanceTo(refPt)).First().PointA;
                    return (Curve.JoinCurves(new Curve[] { aCrv, new Line(refPt, intPt).ToNurbsCurve() }, 0.1)[0], bCrv);
                }
                else
                {
                    // Mirror of the A case: bCrv is extended to its nearest tangent-line hit on
                    // aCrv.
                    var intPt = Intersection.CurveLine(aCrv, new Line(refPt, refTangent), 0.1, 0.1).OrderBy(r => r.PointA.DistanceTo(refPt)).First().PointA;
                    return (aCrv, Curve.JoinCurves(new Curve[] { bCrv, new Line(refPt, intPt).ToNurbsCurve() }, 0.1)[0]);
                }
            }
        }

        /// <summary>
        /// Extends connectingCrv from its end nearer mainCrv so the two curves intersect, which the
        /// split helpers need before they cut. Already-intersecting curves come back untouched and
        /// unsimplified. Otherwise both curves are simplified and the end tangent of connectingCrv
        /// is cast onto mainCrv. If that tangent misses, both curves are extended to where the
        /// connecting tangent line meets the tangent line at mainCrv's nearer end. The tuple is
        /// always (connecting, main).
        /// </summary>
        internal static (Curve, Curve) ConnectWithTangent(Curve connectingCrv, Curve mainCrv)
        {
            if (Intersection.CurveCurve(connectingCrv, mainCrv, 0.1, 0.1).Count != 0) return (connectingCrv, mainCrv);
            else
            {
                // Simplify can return null when it cannot simplify the curve, and the ?? keeps the
                // original in that case. The angle tolerance is read from RhinoDoc.ActiveDoc, so a
                // document must be open.
                mainCrv = mainCrv.Simplify(CurveSimplifyOptions.All, 0.1, Rhino.RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) ?? mainCrv;
                connectingCrv = connectingCrv.Simplify(CurveSimplifyOptions.All, 0.1, Rhino.RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) ?? connectingCrv;
                Point3d refPt;
                Vector3d refTangent;
                Vector3d tangentOnMain;
                Point3d closestEnd;
                mainCrv.ClosestPoint(connectingCrv.PointAtStart, out var mainClosestStartPt);
                mainCrv.ClosestPoint(connectingCrv.PointAtEnd, out var mainClosestEndPt);
                // Compares the two ends of connectingCrv by their distance to mainCrv. The nearer
                // end gets the bridge. The tangent of mainCrv at that end's projection and
                // mainCrv's endpoint nearest the projection are kept for the fallback.
                if (mainCrv.PointAt(mainClosestStartPt).DistanceTo(connectingCrv.PointAtStart) < mainCrv.PointAt(mainClosestEndPt).DistanceTo(connectingCrv.PointAtEnd))
                {
                    refPt = connectingCrv.PointAtStart;
                    refTangent = connectingCrv.TangentAtStart;
                    // closestEnd is the endpoint of mainCrv nearer the projected point. For
                    // example, with mainCrv running from x=0 to x=100 and the projection at x=90,
                    // it is the end at x=100.
                    closestEnd = mainCrv.PointAt(mainClosestStartPt).DistanceTo(mainCrv.PointAtStart) < mainCrv.PointAt(mainClosestStartPt).DistanceTo(mainCrv.PointAtEnd) ? mainCrv.PointAtStart : mainCrv.PointAtEnd;
                    tangentOnMain = mainCrv.TangentAt(mainClosestStartPt);
                }
                else
                {
                    refPt = connectingCrv.PointAtEnd;
                    refTangent = connectingCrv.TangentAtEnd;
                    closestEnd = mainCrv.PointAt(mainClosestEndPt).DistanceTo(mainCrv.PointAtStart) < mainCrv.PointAt(mainClosestEndPt).DistanceTo(mainCrv.PointAtEnd) ? mainCrv.PointAtStart : mainCrv.PointAtEnd;
                    tangentOnMain = mainCrv.TangentAt(mainClosestEndPt);
                }
                // FirstOrDefault yields null when the infinite tangent line misses mainCrv, and
                // that selects the two-line fallback below.
                var intPt = Intersection.CurveLine(mainCrv, new Line(refPt, refTangent), 0.1, 0.1).OrderBy(r => r.PointA.DistanceTo(refPt)).FirstOrDefault();
                if (intPt != null)
                {
                    var intPoint = intPt.PointA;
                    // Joins the straight bridge from the chosen end to the hit onto connectingCrv;
                    // mainCrv is returned in its simplified form.
                    return (Curve.JoinCurves(new Curve[] { connectingCrv, new Line(refPt, intPoint).ToNurbsCurve() }, 0.1)[0], mainCrv);
                }
                else
                {
                    // Fallback used when the connecting tangent misses mainCrv, for example when
                    // it passes beyond mainCrv's end. Both tangent lines are treated as infinite,
                    // and LineLine gives the parameters where they meet. Each curve then gets a
                    // bridge to that common point, so the two results share an endpoint.
                    var extendLine = new Line(closestEnd, tangentOnMain);
                    var connectLine = new Line(refPt, refTangent);
                    Rhino.Geometry.Intersect.Intersection.LineLine(extendLine, connectLine, out var exLinePar, out var connLinePar);
                    return (Curve.JoinCurves(new Curve[] { connectingCrv, new Line(refPt, extendLine.PointAt(exLinePar)).ToNurbsCurve() })[0],
                        Curve.JoinCurves(new Curve[] { mainCrv, new Line(extendLine.PointAt(exLinePar), closestEnd).ToNurbsCurve() })[0]);
                }
            }
        }

        /// <summary>
        /// Keeps the FB section when it reaches far enough past the girder, and otherwise replaces
        /// it with a stepped profile. A null girder returns (null, 0). An existing FB section is
        /// kept, with the radius passed in, when its piece between the point nearest midSection and
        /// the girder is longer than 20 units. Otherwise a four-point open polyline is built in
        /// 20-unit steps, and the radius comes back as 0, which makes getCutoutArcCrv return no arc
        /// for it.
        /// </summary>
        internal static (Curve, double) FixType6FBSection(Curve fbSection, Curve girderSection, Point3d midSection, Plane cutterPlane, Point3d refPt, double radius)
        {
            if (girderSection == null) return (null, 0);
            if (fbSection != null)
            {
                var fbClosest = GetClosestPt(fbSection, midSection);
                var segment = GetSegmentBetweenPtCrv(fbSection, fbClosest, girderSection);
                if (segment.GetLength() > 20) return (fbSection, radius);
            }
            // The two candidate start points sit 20 units in from each girder end by arc length.
            // For a girder 100 long, the normalized lengths are 20/100 = 0.2 and 80/100 = 0.8; the
            // candidate nearer refPt is used.
            Point3d point1on20 = girderSection.PointAtNormalizedLength(20 / girderSection.GetLength()),
                    point2on20 = girderSection.PointAtNormalizedLength((girderSection.GetLength() - 20) / girderSection.GetLength());
            Point3d selectedPt = (point1on20.DistanceTo(refPt) < point2on20.DistanceTo(refPt)) ? point1on20 : point2on20;
            girderSection.ClosestPoint(selectedPt, out double girderClosestParam);
            var vectorGirderPerp = girderSection.TangentAt(girderClosestParam);
            // Turning the girder tangent a quarter turn about the cutter plane normal gives the
            // in-plane perpendicular used for both sideways steps.
            vectorGirderPerp.Rotate(Math.PI / 2, cutterPlane.Normal);
            var upVectorPt = new Point3d(selectedPt);
            var downVectorPt = new Point3d(selectedPt);
            upVectorPt.Transform(Transform.Translation(vectorGirderPerp * 20));
            downVectorPt.Transform(Transform.Translation(-vectorGirderPerp * 20));
            // The first step goes 20 units perpendicular, toward midSection. The second goes 20
            // units along the girder tangent, in whichever direction ends farther from midSection.
            // The third goes 20 units perpendicular, away from midSection.
            Point3d perpOnPt = upVectorPt.DistanceTo(midSection) < downVectorPt.DistanceTo(midSection) ? upVectorPt : downVectorPt;
            var vectorGirderTangent = new Point3d(perpOnPt);
            var vectorGirderTangentFlipped = new Point3d(perpOnPt);
            vectorGirderTangent.Transform(Transform.Translation(girderSection.TangentAt(girderClosestParam) * 20));
            vectorGirderTangentFlipped.Transform(Transform.Translation(-girderSection.TangentAt(girderClosestParam) * 20));
            Point3d tangentOnPt = vectorGirderTangent.DistanceTo(midSection) > vectorGirderTangentFlipped.DistanceTo(midSection) ? vectorGirderTangent
                                : vectorGirderTangentFlipped;
            var upVectorPt2 = new Point3d(tangentOnPt);
            var downVectorPt2 = new Point3d(tangentOnPt);
            upVectorPt2.Transform(Transform.Translation(vectorGirderPerp * 20));
            downVectorPt2.Transform(Transform.Translation(-vectorGirderPerp * 20));
            Point3d perp2OnPt = upVectorPt2.DistanceTo(midSection) > downVectorPt2.DistanceTo(midSection) ? upVectorPt2 : downVectorPt2;
            return (new Polyline(new Point3d[] { selectedPt, perpOnPt, tangentOnPt, perp2OnPt }).ToNurbsCurve(), 0);
        }

        /// <summary>
        /// Returns the point of crv nearest pt, evaluated with PointAt at the parameter that
        /// ClosestPoint reports.
        /// </summary>
        internal static Point3d GetClosestPt(Curve crv, Point3d pt)
        {
            crv.ClosestPoint(pt, out var param);
            return crv.PointAt(param);
        }

        /// <summary>
        /// Builds the cutout arc at one junction. A circle of the given radius in the cutter plane,
        /// centred on ctCenter, is split wherever it crosses bCrv1 or bCrv2, and the arc whose
        /// midpoint lies nearest refPt is returned. A radius of 0 returns null, and the open-frame
        /// caller then cuts with the plain neighbour curve instead. When preIterInnerCrv is given,
        /// refPt becomes the point on it nearest ctCenter, so in the second pass the previous
        /// offset outline decides which arc is kept.
        /// </summary>
        internal static Curve getCutoutArcCrv(Point3d ctCenter, double radius, Curve bCrv1, Curve bCrv2, Point3d refPt, Plane cutterPlane, Curve preIterInnerCrv = null)
        {
            if (radius == 0) return null;                                                                         //Skip side with wrong radius
            var parCircle = new Circle(cutterPlane, ctCenter, radius);
            var parametricCrv = parCircle.ToNurbsCurve();
            var splittingUpperPt = Intersection.CurveCurve(parametricCrv, bCrv1, 0.1, 0.1);                       //Find intersection between the parametric cutout circle and the first curve
            var splittingDownerPt = Intersection.CurveCurve(parametricCrv, bCrv2, 0.1, 0.1);                      //Find intersection between the parametric cutout circle and the second curve
            // Split parameters are taken back from the intersection points with ClosestPoint on
            // the circle. For example, two section curves that each cross the circle once give two
            // parameters, and so two arcs around the junction.
            var splittingPtDoubles = new List<double>();
            var splittingPts = new List<Point3d>();
            foreach (var intPt in splittingUpperPt)
            {
                var pt = intPt.PointA;
                splittingPts.Add(pt);
                parametricCrv.ClosestPoint(pt, out var clPt);
                splittingPtDoubles.Add(clPt);
            }
            foreach (var intPt in splittingDownerPt)
            {
                var pt = intPt.PointA;
                splittingPts.Add(pt);
                parametricCrv.ClosestPoint(pt, out var clPt);
                splittingPtDoubles.Add(clPt);
            }
            if (preIterInnerCrv != null)
            {
                preIterInnerCrv.ClosestPoint(ctCenter, out var preOuterParam);
                refPt = preIterInnerCrv.PointAt(preOuterParam);
            }
            var overlappingIntPtArc = parametricCrv.Split(splittingPtDoubles).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(refPt)).First(); //Split parametric curve with found intersection points and get the closest piece to the reference point
            return overlappingIntPtArc;
        }

        /// <summary>
        /// Finds a reference point for a girder section. A copy of the section is turned a quarter
        /// turn about the cutter plane normal around its own midpoint, and midSection is projected
        /// onto that copy. When an FB section exists, the result is projected once more onto the FB
        /// section. The input curve itself is not rotated, because the rotation is applied to
        /// DuplicateCurve.
        /// </summary>
        internal static Point3d GetGirderCtRef(Curve girderSection, Point3d midSection, Plane cutterPlane, Curve fbSection = null)
        {
            var girderSectionCut = girderSection.DuplicateCurve();
            girderSectionCut.Rotate(Math.PI / 2, cutterPlane.Normal, girderSectionCut.PointAtNormalizedLength(0.5));
            girderSectionCut.ClosestPoint(midSection, out var refOnCRParam);
            var refOnCR = girderSectionCut.PointAt(refOnCRParam);
            if (fbSection != null)
            {
                fbSection.ClosestPoint(refOnCR, out refOnCRParam);
                refOnCR = fbSection.PointAt(refOnCRParam);
            }
            return refOnCR;
        }

        /// <summary>
        /// Returns where two curves meet. If they cross within 0.1, the first intersection point is
        /// returned. Otherwise it returns the point on refPartCrv nearest whichever end of
        /// connectingPartCrv lies closer to it. For example, for a curve ending 3 units short of
        /// the reference while its other end is 50 away, the projection of the near end is
        /// returned.
        /// </summary>
        internal static Point3d GetIntPt(Curve connectingPartCrv, Curve refPartCrv)
        {
            var connectionPartGirderPartIntPt = Intersection.CurveCurve(connectingPartCrv, refPartCrv, 0.1, 0.1);
            if (connectionPartGirderPartIntPt.Count == 0)
            {
                refPartCrv.ClosestPoint(connectingPartCrv.PointAtStart, out var closest1);
                refPartCrv.ClosestPoint(connectingPartCrv.PointAtEnd, out var closest2);
                if (refPartCrv.PointAt(closest1).DistanceTo(connectingPartCrv.PointAtStart) < refPartCrv.PointAt(closest2).DistanceTo(connectingPartCrv.PointAtEnd)) return refPartCrv.PointAt(closest1);
                else return refPartCrv.PointAt(closest2);
            }
            else return connectionPartGirderPartIntPt[0].PointA;
        }

        /// <summary>
        /// Weights p1 twice, giving the point one third of the way from p1 toward p2; for example,
        /// p1 = (0,0,0) and p2 = (3,0,0) give (1,0,0).
        /// </summary>
        internal static Point3d GetMidOfInts(Point3d p1, Point3d p2) => (p1 + p1 + p2) / 3;

        /// <summary>
        /// Fillets offset1 and offset2 with the given radius near the two pick points, using
        /// Curve.CreateFilletCurves with join, trim and arc extension turned off, and returns the
        /// first curve of the result. An empty result makes the indexer throw. The callers in
        /// getNSurfaceOpenFrameCurvesAtPos catch that to retry with other curves or to fall back to
        /// partial output.
        /// </summary>
        internal static Curve GetOffsetArcCrv(Curve offset1, Point3d offset1RefPt, Curve offset2, Point3d offset2RefPt, double radius)
        {
            offset1.ClosestPoint(offset1RefPt, out var p1);
            offset2.ClosestPoint(offset2RefPt, out var p2);
            return Curve.CreateFilletCurves(offset1, offset1RefPt, offset2, offset2RefPt, radius, false, false, false, 0.1, 0.1)[0];
        }

        /// <summary>
        /// Offsets segment by offsetVal in the cutter plane in both directions and keeps the copy
        /// whose midpoint is nearer refPt, so refPt picks the side. For example, a segment along
        /// y=0 with offsetVal 10 and refPt at y=50 yields the copy at y=10. Only the first curve of
        /// each Offset result is used.
        /// </summary>
        internal static Curve GetOffsetCrv(Curve segment, double offsetVal, Point3d refPt, Plane cutterPlane)
        {
            var upper = segment.Offset(cutterPlane, offsetVal, 0.1, CurveOffsetCornerStyle.None)[0];
            var lower = segment.Offset(cutterPlane, -offsetVal, 0.1, CurveOffsetCornerStyle.None)[0];
            if (upper.PointAtNormalizedLength(0.5).DistanceTo(refPt) < lower.PointAtNormalizedLength(0.5).DistanceTo(refPt)) return upper;
            else return lower;
        }

        /// <summary>
        /// Cuts out the piece of rawSegment that lies between two cutter curves. Intersections are
        /// taken first, then rawSegment is bridged toward each cutter, and hits are recomputed only
        /// for a cutter that had none. The curve is split at all hits, and the piece whose midpoint
        /// is nearest the centre of the hits' bounding box wins. For example, a line from x=0 to
        /// x=100 cut at x=20 and x=70 gives three pieces, and the box centre at x=45 selects the
        /// 20–70 piece.
        /// </summary>
        internal static Curve GetSegmentBetweenCrvCrv(Curve rawSegment, Curve cutterCrv1, Curve cutterCrv2)
        {
            var intPtsOnRawAndCrv1 = Intersection.CurveCurve(rawSegment, cutterCrv1, 0.1, 0.1);
            var intPtsRawAndCrv2 = Intersection.CurveCurve(rawSegment, cutterCrv2, 0.1, 0.1);

            var splittingPtsParam = new List<double>();
            var splittingPts = new List<Point3d>();
            BoundingBox bb = BoundingBox.Empty;

            // The extended cutter copies stay local to this method; only the extended rawSegment
            // is carried forward.
            var tangentSegFixResult = ConnectWithTangent(rawSegment, cutterCrv1);
            rawSegment = tangentSegFixResult.Item1;
            cutterCrv1 = tangentSegFixResult.Item2;

            if (!intPtsOnRawAndCrv1.Any())
                intPtsOnRawAndCrv1 = Intersection.CurveCurve(rawSegment, cutterCrv1, 0.1, 0.1);
            var tangentSegFixResult2 = ConnectWithTangent(rawSegment, cutterCrv2);
            rawSegment = tangentSegFixResult2.Item1;
            cutterCrv2 = tangentSegFixResult2.Item2;
            if (!intPtsRawAndCrv2.Any())
                intPtsRawAndCrv2 = Intersection.CurveCurve(rawSegment, cutterCrv2, 0.1, 0.1);

            // Parameters come from ClosestPoint rather than from the intersection events, because
            // rawSegment may have been replaced and simplified after the events were computed.
            foreach (var intPt in intPtsOnRawAndCrv1)
            {
                var pt = intPt.PointA;
                splittingPts.Add(pt);
                rawSegment.ClosestPoint(pt, out var param);
                splittingPtsParam.Add(param);
                bb.Union(pt);
            }
            foreach (var intPt in intPtsRawAndCrv2)
            {
                var pt = intPt.PointA;
                splittingPts.Add(pt);
                rawSegment.ClosestPoint(pt, out var param);
                splittingPtsParam.Add(param);
                bb.Union(pt);
            }

            Point3d avgPt = Point3d.Unset;
            foreach (var pt in splittingPts) avgPt += pt;
            Point3d midPt = bb.Center;                                      //Find the mid point of bounding box
            var overlappingSide = rawSegment.Split(splittingPtsParam).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First(); //Split side segment with the found points
            return overlappingSide;
        }

        /// <summary>
        /// Works like GetSegmentBetweenCrvCrv, but one cut is a point. rawSegment is split at its
        /// hits with cutterCrv and at the projection of cutterPt, and the piece nearest the
        /// bounding-box centre of those points is kept. No gap is closed here. If cutterCrv misses,
        /// the box shrinks to cutterPt, and the piece whose midpoint is nearest cutterPt is
        /// returned.
        /// </summary>
        internal static Curve GetSegmentBetweenPtCrv(Curve rawSegment, Point3d cutterPt, Curve cutterCrv)
        {
            var intPtsOnRawAndCrv = Intersection.CurveCurve(rawSegment, cutterCrv, 0.1, 0.1);

            var splittingPtsParam = new List<double>();
            var splittingPts = new List<Point3d>();
            BoundingBox bb = BoundingBox.Empty;
            foreach (var intPt in intPtsOnRawAndCrv)
            {
                var pt = intPt.PointA;
                splittingPts.Add(pt);
                rawSegment.ClosestPoint(pt, out var param);
                splittingPtsParam.Add(param);
                bb.Union(pt);
            }
            rawSegment.ClosestPoint(cutterPt, out var paramForCutterPt);
            splittingPts.Add(cutterPt);
            splittingPtsParam.Add(paramForCutterPt);
            Point3d avgPt = Point3d.Unset;
            foreach (var pt in splittingPts) avgPt += pt;
            bb.Union(cutterPt);
            Point3d midPt = bb.Center;
            var overlappingSide = rawSegment.Split(splittingPtsParam).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First(); //Split side segment with the found points
            return overlappingSide;
        }

        internal static Curve GetToArcCrv(Point3d fbEndPt, Curve girderSection, double degree, Plane cutterPlane, double length)
        {
            Point3d secondPtOnLine = new Point3d(fbEndPt);
            Point3d thirdPtOnLine = new Point3d(fbEndPt);
            secondPtOnLine.Transform(Transform.Translation(girderSection.TangentAtEnd * length)); // Give the line an appropriate length.
            thirdPtOnLine.Transform(Transform.Translation(-girderSection.TangentAtEnd * length));
            var line = new Line(secondPtOnLine, thirdPtOnLine).ToNurbsCurve();
            line.Transform(Transform.Rotation((degree) * Math.PI / 180, cutterPlane.ZAxis, fbEndPt));
            return line;
        }

        /// <summary>
        /// For each candidate list, picks the curve passing nearest centerPt; when a distance is
        /// within tol of the best so far, the longer curve wins instead. 99999999 serves as the
        /// initial best distance. An empty list adds null, which keeps the result aligned with
        /// sideCrvInts.
        /// </summary>
        internal static List<Curve> getToOffsetCrvForArray(List<List<Curve>> sideCrvInts, Point3d centerPt, double tol)
        {
            List<Curve> toOffsets = new List<Curve>();
            for (int i = 0; i < sideCrvInts.Count; i++)
            {           //find to offset curve for each side section
                Curve closest = null;
                double tmpDistance = 99999999;
                foreach (var pair in sideCrvInts[i])
                {
                    pair.ClosestPoint(centerPt, out double tmpParam);
                    double distance = pair.PointAt(tmpParam).DistanceTo(centerPt);
                    // With tol 0.1, curves at distances 5.00 and 5.05 count as tied, so the longer
                    // one is kept even though it lies slightly farther away.
                    if (Math.Abs(distance - tmpDistance) < tol)
                    {
                        double closestLength = closest.GetLength();
                        double pairLength = pair.GetLength();
                        if (closestLength < pairLength)
                        {
                            closest = pair;
                            tmpDistance = distance;
                        }
                    }
                    else if (distance < tmpDistance)
                    {
                        closest = pair;
                        tmpDistance = distance;
                    }

                }
                toOffsets.Add(closest);
            }
            return toOffsets;
        }

        /// <summary>
        /// Splits each side section at its junctions with both neighbours in the cyclic list, at
        /// indexes i+1 and i-1, wrapping at either end. A neighbour can give several hits; the one
        /// nearest centerPt is used. The result has one list of split pieces per input section. A
        /// neighbour with no hit makes FirstOrDefault yield the default Point3d at the origin, and
        /// that point is then projected as a split point.
        /// </summary>
        internal static List<List<Curve>> getIntervalCrvsForArray(List<Curve> sideSections, double tol, Point3d centerPt)
        {
            var segments = new List<List<Curve>>();
            for (int i = 0; i < sideSections.Count; i++)
            {
                var nextCrvCounter = (i == 0) ? sideSections.Count - 1 : i - 1;
                var preCrvCounter = (i == sideSections.Count - 1) ? 0 : i + 1;
                var splittingPtsCurvePre = Intersection.CurveCurve(sideSections[i], sideSections[preCrvCounter], tol, tol); //Every two sequential side sections intersect each other at ends
                var splittingPtsCurveNext = Intersection.CurveCurve(sideSections[i], sideSections[nextCrvCounter], tol, tol);
                List<Point3d> splittingPtsPre = new List<Point3d>();
                List<Point3d> splittingPtsNext = new List<Point3d>();

                foreach (var intPt in splittingPtsCurvePre)  //find the intersection points
                {
                    // An overlap adds both ends of its interval on section i, so either end can
                    // become the junction chosen by distance to centerPt.
                    if (intPt.IsPoint) splittingPtsPre.Add(intPt.PointA);
                    else
                    {
                        splittingPtsPre.Add(sideSections[i].PointAt(intPt.OverlapA.T0));
                        splittingPtsPre.Add(sideSections[i].PointAt(intPt.OverlapA.T1));
                    }
                }
                var splittingPtPrev = splittingPtsPre.OrderBy(r => r.DistanceTo(centerPt)).FirstOrDefault();
                foreach (var intPt in splittingPtsCurveNext)
                {
                    if (intPt.IsPoint) splittingPtsNext.Add(intPt.PointA);
                    else
                    {
                        splittingPtsNext.Add(sideSections[i].PointAt(intPt.OverlapA.T0));
                        splittingPtsNext.Add(sideSections[i].PointAt(intPt.OverlapA.T1));
                    }
                }
                var splittingPtNext = splittingPtsNext.OrderBy(r => r.DistanceTo(centerPt)).FirstOrDefault();

                sideSections[i].ClosestPoint(splittingPtNext, out var intersectionCrvParamNext);
                sideSections[i].ClosestPoint(splittingPtPrev, out var intersectionCrvParamPrev);
                segments.Add(sideSections[i].Split(new double[] { intersectionCrvParamNext, intersectionCrvParamPrev }).ToList());     //split first curve with found points
            }
            return segments;
        }

        /// <summary>
        /// Estimates the centre of a ring of side sections. Each section's first junction with the
        /// next one, wrapping from last to first, becomes a corner. The bounding-box centre of the
        /// polyline through those corners is returned; for example, four sides of the square from
        /// (0,0) to (10,10) give (5,5,0). An empty list returns Point3d.Unset, and a pair that does
        /// not intersect makes intck[0] throw.
        /// </summary>
        internal static Point3d GetCenterPtFromSectionArray(List<Curve> sideSections)
        {
            if (sideSections.Count == 0) return Point3d.Unset;
            double tol = .1;
            List<Point3d> refPts = new List<Point3d>();
            for (int i = 0; i < sideSections.Count; i++)
            {
                var preIx = (i == sideSections.Count - 1) ? 0 : i + 1;
                var intck = Intersection.CurveCurve(sideSections[i], sideSections[preIx], tol, tol);
                // Only the first intersection event of each pair is used; for an overlap, its
                // start on section i gives the corner.
                var pt = (intck[0].IsPoint) ? intck[0].PointA : sideSections[i].PointAt(intck[0].OverlapA.T0);
                refPts.Add(pt);
            }
            var poly = new Polyline(refPts).ToNurbsCurve();
            if (poly == null) return Point3d.Unset;
            var ctPt = poly.GetBoundingBox(true).Center;
            return ctPt;
        }

        /// <summary>
        /// Walks the ring of sections. Where a section does not reach the next one (cyclic), it
        /// joins on a straight bridge from GetBaseAndControlCrv. The list is updated in place and
        /// in order, so a section joined early is seen in its joined form by later iterations.
        /// </summary>
        internal static void AddConnectionLineToSectionCurveArray(ref List<Curve> sideSections)
        {
            for (int crvIx = 0; crvIx < sideSections.Count; crvIx++)
            {
                var nextIx = (crvIx == sideSections.Count - 1) ? 0 : crvIx + 1;
                var preIx = (crvIx - 1 == -1) ? sideSections.Count - 1 : crvIx - 1;
                var testInt = Intersection.CurveCurve(sideSections[crvIx], sideSections[nextIx], 0.1, 0.1);
                if (testInt.Count > 0)
                {
                }
                else
                {
                    var (BC, CC) = GetBaseAndControlCrv(sideSections, crvIx, preIx, nextIx);

                    BC = Curve.JoinCurves(new Curve[] { BC, CC }, 0.1)[0];
                    sideSections[crvIx] = BC;
                }
            }
        }

        /// <summary>
        /// Builds the bridge for section i, from a base point BC to a control point CC. If another
        /// section touches one end of the next section within 0.1, CC is that section's opposite
        /// end. Failing that, CC is the end of the next section nearest BC. Returns section i
        /// unchanged, together with the bridge line.
        /// </summary>
        private static (Curve, Curve) GetBaseAndControlCrv(List<Curve> curves, int i, int preIndex, int nextIndex)
        {
            var midPrevPt = curves[preIndex].PointAtNormalizedLength(0.5);
            // BC is the end of section i that lies away from the previous section's midpoint. For
            // example, with that midpoint at x=0 and section i running from x=10 to x=20, BC is at
            // x=20.
            var BC = (curves[i].PointAtStart.DistanceTo(midPrevPt) > curves[i].PointAtEnd.DistanceTo(midPrevPt)) ? curves[i].PointAtStart : curves[i].PointAtEnd;
            var CC = Point3d.Unset;
            for (int j = 0; j < curves.Count; j++)
            {
                if (j == i || j == nextIndex) continue;
                curves[j].ClosestPoint(curves[nextIndex].PointAtStart, out var param);
                curves[j].ClosestPoint(curves[nextIndex].PointAtEnd, out var param2);
                if (curves[j].PointAt(param).DistanceTo(curves[nextIndex].PointAtStart) < 0.1)
                {
                    CC = curves[nextIndex].PointAtEnd;
                    break;
                }
                else if (curves[j].PointAt(param2).DistanceTo(curves[nextIndex].PointAtEnd) < 0.1)
                {
                    CC = curves[nextIndex].PointAtStart;
                    break;
                }
            }
            if (CC == Point3d.Unset)
            {
                var distance1 = BC.DistanceTo(curves[nextIndex].PointAtStart);
                var distance2 = BC.DistanceTo(curves[nextIndex].PointAtEnd);
                if (distance1 < distance2) CC = curves[nextIndex].PointAtStart;
                else CC = curves[nextIndex].PointAtEnd;
            }
            var ControlCrv = new Line(BC, CC).ToNurbsCurve();
            return (curves[i], ControlCrv);
        }

        /// <summary>
        /// Copies each group's curves in order. Between two consecutive curves that do not
        /// intersect within tol, it inserts a straight line between their closest pair of
        /// endpoints; for example, a curve ending at (10,0,0) followed by one starting at (12,0,0)
        /// gets the line between those points. Nothing is joined, and the input lists are left as
        /// they were.
        /// </summary>
        internal static List<List<Curve>> ConnectNotIntersectingCurvesArray(List<List<Curve>> sectionCrvs, double tol)
        {
            var result = new List<List<Curve>>();
            for (int crvGroupIx = 0; crvGroupIx < sectionCrvs.Count(); crvGroupIx++)
            {
                var currentLine = new List<Curve>();
                for (int crvIx = 0; crvIx < sectionCrvs[crvGroupIx].Count(); crvIx++)
                {
                    currentLine.Add(sectionCrvs[crvGroupIx][crvIx]);
                    if (crvIx + 1 < sectionCrvs[crvGroupIx].Count())
                    {
                        var tempCheck = Intersection.CurveCurve(sectionCrvs[crvGroupIx][crvIx], sectionCrvs[crvGroupIx][crvIx + 1], tol, tol);    //Check if curves are intersecting or not
                        if (tempCheck.Count == 0)            //if not
                        {
                            //create line between them and add
                            var distance1 = sectionCrvs[crvGroupIx][crvIx].PointAtStart.DistanceTo(sectionCrvs[crvGroupIx][crvIx + 1].PointAtStart);
                            var distance2 = sectionCrvs[crvGroupIx][crvIx].PointAtStart.DistanceTo(sectionCrvs[crvGroupIx][crvIx + 1].PointAtEnd);
                            var distance3 = sectionCrvs[crvGroupIx][crvIx].PointAtEnd.DistanceTo(sectionCrvs[crvGroupIx][crvIx + 1].PointAtStart);
                            var distance4 = sectionCrvs[crvGroupIx][crvIx].PointAtEnd.DistanceTo(sectionCrvs[crvGroupIx][crvIx + 1].PointAtEnd);
                            var distancesForSC = new double[] { distance1, distance2, distance3, distance4 };
                            Line line;
                            // The four cases are start–start, start–end, end–start and end–end.
                            // Min returns one of the stored values, so one branch always matches,
                            // and earlier cases win ties.
                            if (distancesForSC.Min() == distance1)
                                line = new Line(sectionCrvs[crvGroupIx][crvIx].PointAtStart, sectionCrvs[crvGroupIx][crvIx + 1].PointAtStart);
                            else if (distancesForSC.Min() == distance2)
                                line = new Line(sectionCrvs[crvGroupIx][crvIx].PointAtStart, sectionCrvs[crvGroupIx][crvIx + 1].PointAtEnd);
                            else if (distancesForSC.Min() == distance3)
                                line = new Line(sectionCrvs[crvGroupIx][crvIx].PointAtEnd, sectionCrvs[crvGroupIx][crvIx + 1].PointAtStart);
                            else
                                line = new Line(sectionCrvs[crvGroupIx][crvIx].PointAtEnd, sectionCrvs[crvGroupIx][crvIx + 1].PointAtEnd);
                            currentLine.Add(line.ToNurbsCurve());
                        }
                    }
                }
                result.Add(currentLine.ToList());
            }
            return result;
        }

        /// <summary>
        /// Returns false, logging the frame number and position, at the first entry that is null or
        /// holds no curves. Returns true otherwise, including for an empty outer list.
        /// </summary>
        internal static bool HasValidSectionIntsArray(List<List<Curve>> sideCrvInts, int frameCounter, int pos)
        {
            foreach (var sectionTest in sideCrvInts)
            {
                if (sectionTest == null)
                {
                    csLogger.log("Passing frame " + frameCounter.ToString() + " since selected parts not intersecting at the frame position " + pos.ToString());
                    return false;
                }
                if (sectionTest.Count() == 0)
                {
                    csLogger.log("Passing frame " + frameCounter.ToString() + " since selected parts not intersecting at the frame position " + pos.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Intersects every brep of every group with the cutter plane and adds one list per brep
        /// whose output is not null. The result is therefore flat: group boundaries are not kept.
        /// </summary>
        internal static List<List<Curve>> GetArraySectionInts(List<List<Brep>> sideBreps, Plane cutterPlane, double tol)
        {
            //Iterate all side brep arrays and divide them with the help of transversal/longitudinal plane to gain side sections
            List<List<Curve>> sideSections = new List<List<Curve>>();
            for (int i = 0; i < sideBreps.Count; i++)
            {
                foreach (var sideBrep in sideBreps[i])
                {
                    Intersection.BrepPlane(sideBrep, cutterPlane, tol, out var tempInt, out var tmpPts); //Cut the side solid brep with the help of plane
                    if (tempInt != null) sideSections.Add(tempInt.ToList());
                }
            }
            return sideSections;
        }

        /// <summary>
        /// Clips each frame curve against each ax limit in turn. The limit becomes a large planar
        /// square, and the curve is split by it. GetAxLimitSplit picks the piece to keep, and the
        /// cut points are closed with straight lines before everything is joined back into one
        /// curve. Curves are overwritten in the input array, which is also returned. Any exception
        /// for a limit leaves that curve as it was before that limit.
        /// </summary>
        internal static Curve[] ApplyAxLimitations(Curve[] frameCrvs, List<(string, double)> axLimits)
        {
            // An empty limit list returns the same array unchanged.
            if (axLimits.Count == 0) return frameCrvs;
            for (int i = 0; i < frameCrvs.Count(); i++)
            {
                foreach (var axLimitPair in axLimits)
                {
                    try
                    {
                        var axLimitPlane = GetAxLimitPlane(axLimitPair);              //Create an imaginary plane at the value of ax limit. The name showes which ax limit is it, top, bottom etc
                        var axLimitCutterBrep = GetAxLimitCutterBrep(axLimitPlane);   //Get a surface of the plane to cut with

                        Intersection.CurveBrep(frameCrvs[i], axLimitCutterBrep, 0.1, out var cutter, out var cutPts); //Get the points on the cutter surface and cut the curve to obtain a new curve with pts on cutter points and original points

                        // Sorting by Z, then Y, then X puts the cut points in a fixed order, so
                        // neighbouring entries can be paired into closing lines.
                        var cutterPts = cutPts.OrderBy(r => r.Z).ThenBy(r => r.Y).ThenBy(r => r.X).ToList();  //Sort Pts
                        var splittedFrameCrv = frameCrvs[i].Split(axLimitCutterBrep, 0.1);

                        var crvOnAxLimit = GetAxLimitSplit(axLimitPair.Item1, splittedFrameCrv);              //Find which part of the curve is on the side where ax limit plane is
                        List<Curve> subsections = new List<Curve>();
                        // j advances by two per pass (once in the body, once in the header), so
                        // lines join points 0–1, 2–3 and so on. With an odd count, j+1 runs past
                        // the list, and the exception ends up in the catch below.
                        for (int j = 0; j < cutterPts.Count; j++)
                        {
                            subsections.Add(new Line(cutterPts[j], cutterPts[j + 1]).ToNurbsCurve());         //Hownever the cut operation changes the order of the endpts of the curve to make an array of the curves to join
                            j++;
                        }
                        subsections.Add(crvOnAxLimit);                                                        //Set the lines which will not be in ax limitted plzne and merge them with new result curv
                        // The closing lines and the kept piece are joined, and the first joined
                        // curve replaces the frame curve.
                        frameCrvs[i] = Curve.JoinCurves(subsections, 0.1)[0];
                    }
                    catch
                    {
                    }
                }
            }
            return frameCrvs;
        }

        /// <summary>
        /// Picks which split piece to keep for a named limit. Pieces are ordered by descending
        /// distance from their midpoint to a point 999999 units off the common bounding-box centre
        /// along the limit's axis. First() is therefore the piece farthest from that point and
        /// Last() the nearest. "Top" keeps the piece lowest in Z and "Bottom" the highest;
        /// "Portside" and "Starboard" do the same in Y, and "Forward" and "Aft" in X. An unknown
        /// name returns null.
        /// </summary>
        private static Curve GetAxLimitSplit(string axLimitName, Curve[] splitCrvs)
        {
            BoundingBox bb = BoundingBox.Empty;
            foreach (var c in splitCrvs) bb.Union(c.GetBoundingBox(true));
            switch (axLimitName)
            {
                case "Top":
                    return splitCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bb.Center + new Point3d(0, 0, 999999))).First();
                case "Bottom":
                    return splitCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bb.Center + new Point3d(0, 0, 999999))).Last();

                case "Portside":
                    return splitCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bb.Center + new Point3d(0, 999999, 0))).First();
                case "Starboard":
                    return splitCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bb.Center + new Point3d(0, 999999, 0))).Last();
                case "Forward":
                    return splitCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bb.Center + new Point3d(999999, 0, 0))).First();
                case "Aft":
                    return splitCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bb.Center + new Point3d(999999, 0, 0))).Last();
                default: return null;
            }
        }

        /// <summary>
        /// Builds a planar square brep 600000 units on a side, centred on the world origin in XY.
        /// PlaneToPlane then maps it onto limitPlane, so the origin lands on the plane origin and
        /// the square lies in that plane.
        /// </summary>
        internal static Brep GetAxLimitCutterBrep(Plane limitPlane)
        {
            var frame = new Polyline(new List<Point3d>()
            {                                                        // Create limitless surface
                new Point3d(-300000, -300000, 0),                    // to use for cutting operation with planes
                new Point3d(300000, -300000, 0),
                new Point3d(300000,  300000, 0),
                new Point3d(-300000,  300000, 0),
                new Point3d(-300000, -300000, 0)
            });
            var polyCrv = frame.ToNurbsCurve();
            var brp = Brep.CreatePlanarBreps(polyCrv, 0.1)[0];
            brp.Transform(Transform.PlaneToPlane(Plane.WorldXY, limitPlane));
            return brp;
        }

        /// <summary>
        /// Turns an ax limit into a plane: Top and Bottom move WorldXY along Z by the value,
        /// Portside and Starboard move WorldZX along Y, and Forward and Aft move WorldYZ along X.
        /// For example, ("Top", 5000) gives the XY plane at z=5000. Both names of a pair give the
        /// same plane, and GetAxLimitSplit decides which side survives. Unknown names give
        /// Plane.Unset.
        /// </summary>
        private static Plane GetAxLimitPlane((string, double) pair)
        {
            switch (pair.Item1)
            {
                case "Top":
                    var topTransVec = new Vector3d(0, 0, pair.Item2);
                    var topPlane = Plane.WorldXY;
                    topPlane.Translate(topTransVec);
                    return topPlane;
                case "Bottom":
                    var botTransVec = new Vector3d(0, 0, pair.Item2);
                    var botPlane = Plane.WorldXY;
                    botPlane.Translate(botTransVec);
                    return botPlane;
                case "Portside":
                    var portTransVec = new Vector3d(0, pair.Item2, 0);
                    var portPlane = Plane.WorldZX;
                    portPlane.Translate(portTransVec);
                    return portPlane;
                case "Starboard":
                    var starTransVec = new Vector3d(0, pair.Item2, 0);
                    var starPlane = Plane.WorldZX;
                    starPlane.Translate(starTransVec);
                    return starPlane;
                case "Forward":
                    var forwTransVec = new Vector3d(pair.Item2, 0, 0);
                    var forwPlane = Plane.WorldYZ;
                    forwPlane.Translate(forwTransVec);
                    return forwPlane;
                case "Aft":
                    var aftTransVec = new Vector3d(pair.Item2, 0, 0);
                    var aftPlane = Plane.WorldYZ;
                    aftPlane.Translate(aftTransVec);
                    return aftPlane;
            }
            return Plane.Unset;
        }

        /// <summary>
        /// Finds a document object linked to the referenced parts. Each reference contributes its
        /// PartID and Project user strings, and repoStiffener.getConnectedFaceplateIDsOfParts
        /// returns ids. For each id in order, the document is searched for objects whose
        /// StiffenerID user string equals the id in invariant-culture form. The first object of the
        /// first id with a match is returned, or null when none match.
        /// </summary>
        internal static Rhino.DocObjects.RhinoObject GetFaceplateObject(Rhino.DocObjects.ObjRef[] girderRefs)
        {
            var keyValue = girderRefs.Select(r => (r.Object().Attributes.GetUserString("PartID"), r.Object().Attributes.GetUserString("Project"))).ToList();
            List<int> connectedFaceplateIDs = repoStiffener.getConnectedFaceplateIDsOfParts(keyValue);
            foreach (int connectedFaceplateID in connectedFaceplateIDs)
            {
                var tubeStiffObj = Rhino.RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", connectedFaceplateID.ToString(CultureInfo.InvariantCulture), true);
                if (tubeStiffObj is null || !tubeStiffObj.Any())
                {
                    continue;
                }
                else
                {
                    var result = tubeStiffObj[0];
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Produces the cutout-edge pieces and the offset outline of one open frame at pos. Section
        /// curves are joined and bridged, cutout arcs go at every junction, and each section is
        /// trimmed between its cutouts. The sides are then offset and filleted together, and the
        /// pieces are joined. The first call runs without preIterInnerCrv and then reruns itself
        /// once with the offset outline it just built, so inner cutout arcs are chosen against that
        /// outline; only the second result is returned.
        /// </summary>
        internal static (Curve[], Curve) getNSurfaceOpenFrameCurvesAtPos(int pos, ref int frameCounter, csNSurfaceOpenFrameData data,
            RhinoDoc doc, bool isTransversal, Curve preIterInnerCrv = null)
        {
            // Each intermediate curve is appended here, so the catch block can hand back partial
            // geometry.
            var oldCrvResults = new List<Curve>();
            try
            {
                var lastIx = data.sideSrfBreps.Count - 1;
                // frameCounter counts this attempt; the recursive second pass decrements it first,
                // so each frame is counted once.
                frameCounter++;
                // Transversal frames cut with the YZ plane at x=pos and the others with the ZX
                // plane at y=pos; for example, pos 1200 gives a plane through (1200,0,0) or
                // through (0,1200,0).
                Plane cutterPlane = Plane.WorldYZ;
                cutterPlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));
                if (!isTransversal)
                {
                    cutterPlane = Plane.WorldZX;
                    cutterPlane.Translate(new Vector3d(new Point3d(0, pos, 0)));
                }

                var (globalSGirderInts, globalEGirderInts, globalSFBInts,
                    globalEFBInts, globalSideIntArray) = getNSurfaceOpenSectionInts(data, cutterPlane, 0.1);

                // Each side's raw section array goes through CmdAddFrame.TrySmoothConnection. The
                // returned array is kept only when its flag is true; otherwise null is stored
                // beside the flag.
                var connectedGlobalSideIntArray = new List<(Curve[], bool)>();
                for (int j = 0; j < globalSideIntArray.Count; j++)
                {
                    var (connectedUpdatedIntArray, cFailed) = CmdAddFrame.TrySmoothConnection(globalSideIntArray[j]);
                    connectedUpdatedIntArray = (cFailed) ? connectedUpdatedIntArray : null;
                    connectedGlobalSideIntArray.Add((connectedUpdatedIntArray, cFailed));
                }
                // Girder arrays are null when no girder breps were given, so only present ones are
                // passed to CmdAddFrame.ConnectNotIntersectingCurves.
                globalSGirderInts = (globalSGirderInts != null) ? CmdAddFrame.ConnectNotIntersectingCurves(globalSGirderInts, 0.1) : globalSGirderInts;   //Connect separated section curves and merge them
                globalEGirderInts = (globalEGirderInts != null) ? CmdAddFrame.ConnectNotIntersectingCurves(globalEGirderInts, 0.1) : globalEGirderInts;

                var (unitedSGInt, unitedGEInt, unitedFBsInt, unitedFBeInt,
                    unitedSideInt) = getNSurfaceOpenMergedSectionInts(globalSGirderInts, globalEGirderInts, globalSFBInts,
                    globalEFBInts, globalSideIntArray, 0.1);         //Join section curves to create only one curve for each types
                // The start girder is bridged to the first side and the end girder to the last
                // side. The possibly extended side replaces its list entry, so later steps see the
                // bridged form.
                if (unitedSGInt != null)
                {
                    var tangentSegFixResult = ConnectWithTangent(unitedSGInt, unitedSideInt[0]);
                    unitedSGInt = tangentSegFixResult.Item1;
                    unitedSideInt[0] = tangentSegFixResult.Item2;
                }
                if (unitedGEInt != null)
                {
                    var tangentSegFixResult = ConnectWithTangent(unitedGEInt, unitedSideInt.Last());
                    unitedGEInt = tangentSegFixResult.Item1;
                    unitedSideInt[unitedSideInt.Count - 1] = tangentSegFixResult.Item2;
                }

                // Consecutive sides are bridged pairwise. After that, sidePtStart and sidePtEnd
                // are the girder–side junctions, or Unset when that girder is missing.
                unitedSideInt = ConnectNSurfaceOpenSideSections(unitedSideInt);
                var sidePtStart = (unitedSGInt == null) ? Point3d.Unset : GetIntPt(unitedSGInt, unitedSideInt[0]);           //Get the endpts after connections
                var sidePtEnd = (unitedGEInt == null) ? Point3d.Unset : GetIntPt(unitedGEInt, unitedSideInt.Last());


                var middle = Convert.ToInt32(Math.Floor(unitedSideInt.Count / 2.0));
                var secondIntPts = new List<Point3d>();
                // For n sides there are n-1 junctions in secondIntPts and n-2 midpoints between
                // consecutive junctions in thirdIntPts. For example, four sides give three
                // junctions and two midpoints, which later serve as pick points for the offset
                // fillets.
                for (int i = 0; i < unitedSideInt.Count - 1; i++)
                {
                    secondIntPts.Add(GetIntPt(unitedSideInt[i], unitedSideInt[i + 1]));     //Find center points of secondary girders on both side
                }
                var thirdIntPts = new List<Point3d>();
                for (int i = 0; i < secondIntPts.Count - 1; i++)
                {
                    var secondIntPt = secondIntPts[i];
                    var secondIntPtNext = secondIntPts[i + 1];
                    thirdIntPts.Add((secondIntPt + secondIntPtNext) / 2); //Find center points of primary girder
                }
                // With two sides, thirdIntPts is empty and both split references fall back to the
                // single junction. With one side, secondIntPts is empty, the indexer throws, and
                // the catch returns partial results.
                var sSideIntSplitPt = secondIntPts[0];
                var eSideIntSplitPt = secondIntPts[0];
                if (thirdIntPts.Any())
                {
                    sSideIntSplitPt = thirdIntPts[0];
                    eSideIntSplitPt = thirdIntPts.Last();
                }

                // Girder reference points come from the split references. FixType6FBSection,
                // called next, may replace each FB section and writes its radius back into data.
                // After a replacement, the FB cutout radius therefore stays 0 for the second pass
                // and for every later position of the run.
                var sGirderAx = (unitedSGInt == null) ? Point3d.Unset : GetGirderCtRef(unitedSGInt, sSideIntSplitPt, cutterPlane, unitedFBsInt);
                var eGirderAx = (unitedGEInt == null) ? Point3d.Unset : GetGirderCtRef(unitedGEInt, eSideIntSplitPt, cutterPlane, unitedFBeInt);

                (unitedFBsInt, data.startFBCutoutR) = FixType6FBSection(unitedFBsInt, unitedSGInt, sGirderAx, cutterPlane, sGirderAx, data.startFBCutoutR);
                (unitedFBeInt, data.endFBCutoutR) = FixType6FBSection(unitedFBeInt, unitedGEInt, eGirderAx, cutterPlane, eGirderAx, data.endFBCutoutR);

                // A non-zero C value replaces that end's FB section with the closed profile from
                // GetVirtualFBSectionForDeckEnd, built from the E and C values at the girder–side
                // junction. This overrides whatever FixType6FBSection produced.
                if (data.endC != 0) unitedFBeInt = GetVirtualFBSectionForDeckEnd(unitedGEInt, sidePtEnd, cutterPlane, data.endE, data.endC, eGirderAx);
                if (data.startC != 0) unitedFBsInt = GetVirtualFBSectionForDeckEnd(unitedSGInt, sidePtStart, cutterPlane, data.startE, data.startC, sGirderAx);

                // The inner list runs start FB, start girder, sides, end girder, end FB.
                // CmdAddFrame.getCenterPtType1 derives midPt from it, and midPt is the reference
                // for the inner cutouts and the side offsets.
                var inner = new List<Curve>();
                if (unitedFBsInt != null) inner.AddRange(new Curve[] { unitedFBsInt, unitedSGInt });
                inner.AddRange(unitedSideInt);
                inner.AddRange(new Curve[] { unitedGEInt, unitedFBeInt });
                var midPt = CmdAddFrame.getCenterPtType1(inner.ToArray());


                List<Curve> sideCutoutSegments = new List<Curve>();
                List<Curve> sideOffsetSegments = new List<Curve>();

                // The cutter points are the girder reference points projected onto the FB
                // sections; each FB piece is cut there.
                var sStartCutterPt = (unitedFBsInt == null) ? Point3d.Unset : GetClosestPt(unitedFBsInt, sGirderAx);
                var eEndCutterPt = (unitedFBeInt == null) ? Point3d.Unset : GetClosestPt(unitedFBeInt, eGirderAx);

                // Start-side cutouts: one arc at the girder–FB junction with startFBCutoutR, and
                // one at the girder–first-side junction with sideCutoutRs[0]. Either is null
                // without a start girder or with a zero radius.
                var toSCCrv = (unitedSGInt == null) ? Point3d.Unset : GetIntPt(unitedSGInt, unitedFBsInt);
                var startGirderCutoutCrv = (unitedSGInt == null) ? null : getCutoutArcCrv(toSCCrv, data.startFBCutoutR, unitedSGInt, unitedFBsInt, sGirderAx, cutterPlane);  //create parametric cutout curve using two curves and radius to create cut out
                oldCrvResults.Add(startGirderCutoutCrv);
                var startPt = new Point3d(sidePtStart);
                var startCutoutCrv = (unitedSGInt == null) ? null : getCutoutArcCrv(startPt, data.sideCutoutRs[0], unitedSGInt, unitedSideInt[0], sGirderAx, cutterPlane);             //create parametric cutout curve using two curves and radius to create cut out
                oldCrvResults.Add(startCutoutCrv);

                var innerCrvs = new List<Curve>();
                // Junction i, between side i and side i+1, uses radius sideCutoutRs[i+1] and midPt
                // as reference, so sideCutoutRs[0] belongs to the start girder junction.
                // preIterInnerCrv is passed on only here, so only these inner arcs are steered in
                // the second pass.
                for (int i = 0; i <= unitedSideInt.Count - 2; i++)
                {
                    innerCrvs.Add(getCutoutArcCrv(secondIntPts[i], data.sideCutoutRs[i + 1], unitedSideInt[i], unitedSideInt[i + 1], midPt, cutterPlane, preIterInnerCrv)); //create parametric cutout curve using two curves and radius to create cut out
                }
                oldCrvResults.AddRange(innerCrvs);
                // End-side cutouts mirror the start: endGirderCutoutR at the last-side–girder
                // junction and endFBCutoutR at the girder–FB junction.
                var endGirderCutoutCrv = (unitedGEInt == null) ? null : getCutoutArcCrv(sidePtEnd, data.endGirderCutoutR, unitedSideInt.Last(), unitedGEInt, eGirderAx, cutterPlane); //create parametric cutout curve using two curves and radius to create cut out
                oldCrvResults.Add(endGirderCutoutCrv);
                var endPt = (unitedGEInt == null) ? Point3d.Unset : GetIntPt(unitedGEInt, unitedFBeInt);
                var endCutoutCrv = (unitedGEInt == null) ? null : getCutoutArcCrv(endPt, data.endFBCutoutR, unitedGEInt, unitedFBeInt, eGirderAx, cutterPlane); //create parametric cutout curve using two curves and radius to create cut out
                oldCrvResults.Add(endCutoutCrv);


                // Each piece is trimmed between its two neighbouring cutout arcs. Where an arc is
                // null, the neighbouring uncut section curve is used as the cutter, so the piece
                // ends at the plain intersection.
                var sFB = (unitedFBsInt == null) ? null
                    : GetSegmentBetweenPtCrv(unitedFBsInt, sStartCutterPt, (startGirderCutoutCrv == null) ? unitedSGInt : startGirderCutoutCrv);     //Take the part between the closest point and the cutter curve on it
                var sGir = (unitedSGInt == null) ? null
                    : GetSegmentBetweenCrvCrv(unitedSGInt, (startGirderCutoutCrv == null) ? unitedFBsInt : startGirderCutoutCrv, (startCutoutCrv == null) ? unitedSideInt[0] : startCutoutCrv);
                // The trimmed girder and FB pieces are bridged with ConnectWithTangent, so they
                // meet before the final join.
                var (refArcToFBSControlCrv, refArcToFBS) = ConnectWithTangent(sGir, sFB);
                sGir = refArcToFBSControlCrv;
                sFB = refArcToFBS;
                oldCrvResults.Add(sFB);
                oldCrvResults.Add(sGir);
                // First side segment: from the start cutout (else the start girder, else a virtual
                // cutter when both are missing) to the first inner cutout, or to the second side
                // when that cutout is null.
                var sInnerCut = (startCutoutCrv == null) ? unitedSGInt : startCutoutCrv;
                var sInner = (innerCrvs[0] == null) ? unitedSideInt[1] : innerCrvs[0];
                sInnerCut = (sInnerCut == null) ? GetVirtualCutter(unitedSideInt[0], sInner) : sInnerCut;
                var sSideSeg = GetSegmentBetweenCrvCrv(unitedSideInt[0], sInnerCut, sInner);
                oldCrvResults.Add(sSideSeg);
                var sideSegments = new List<Curve>();
                // Middle sides 1 to n-2 are each cut between inner cutouts i-1 and i. A null
                // cutout falls back to unitedSideInt[i] before the side and to unitedSideInt[i+1]
                // after it.
                for (int i = 1; i < unitedSideInt.Count - 1; i++)
                {
                    var preOuter = innerCrvs[i - 1];
                    var sideCut = unitedSideInt[i];
                    sideSegments.Add(GetSegmentBetweenCrvCrv(unitedSideInt[i], (preOuter == null) ? sideCut : preOuter, (innerCrvs[i] == null) ? unitedSideInt[i + 1] : innerCrvs[i]));
                }
                oldCrvResults.AddRange(sideSegments);
                // The last side segment mirrors the first. Its inner end falls back to
                // unitedSideInt.Last() when the last inner cutout is null. Its outer end is the
                // end girder cutout, else the end girder, else a virtual cutter.
                var lastInnerC = (innerCrvs.Last() == null) ? unitedSideInt.Last() : innerCrvs.Last();
                var lastEnd = (endGirderCutoutCrv == null) ? unitedGEInt : endGirderCutoutCrv;
                lastEnd = (lastEnd == null) ? GetVirtualCutter(unitedSideInt.Last(), lastInnerC) : lastEnd;
                var lastSSeg = GetSegmentBetweenCrvCrv(unitedSideInt.Last(), lastInnerC, lastEnd);
                oldCrvResults.Add(lastSSeg);
                // The end girder piece lies between its two cutouts. The end FB piece runs from
                // its cutter point to the FB cutout, or to the girder when there is no cutout. The
                // two are then bridged like the start pair.
                var eArcC = (unitedGEInt == null) ? null : GetSegmentBetweenCrvCrv(unitedGEInt, (endGirderCutoutCrv == null) ? unitedSideInt.Last() : endGirderCutoutCrv, (endCutoutCrv == null) ? unitedFBeInt : endCutoutCrv);
                var eArc = (unitedFBeInt == null) ? null : GetSegmentBetweenPtCrv(unitedFBeInt, eEndCutterPt, (endCutoutCrv == null) ? unitedGEInt : endCutoutCrv);
                var (refArcToFBEControlCrv, refArcToFBE) = ConnectWithTangent(eArcC, eArc);
                eArcC = refArcToFBEControlCrv;
                eArc = refArcToFBE;
                oldCrvResults.Add(eArcC);
                oldCrvResults.Add(eArc);

                // sCut is the slanted line at the start FB cutter point, rotated by -startFBAngle.
                // It reaches the sidePtStart-to-first-junction distance to either side of that
                // point.
                var sCut = (unitedSGInt == null) ? null :
                    GetToArcCrv(sStartCutterPt, unitedSGInt, -data.startFBAngle, cutterPlane, sidePtStart.DistanceTo(secondIntPts[0]));
                // The first and last side segments are offset toward midPt using SideOffsets[0]
                // and SideOffsets[lastIx]; lastIx is the last side index in data.sideSrfBreps.
                var SSideOffset = GetOffsetCrv(sSideSeg, data.SideOffsets[0], midPt, cutterPlane);
                var EndSideOffset = GetOffsetCrv(lastSSeg, data.SideOffsets[lastIx], midPt, cutterPlane);
                var ixcornersOfOffset = new List<Curve>();
                // A skipped side gets a null entry, so indexes stay aligned with sides. Without a
                // stored side centre, the offset goes toward midPt. With one, the centre is
                // projected into the cutter plane and the nearest segment point is pushed 20 units
                // further along the centre-to-segment direction. That puts the reference beyond
                // the segment and makes GetOffsetCrv pick the offset on that side.
                for (int i = 0; i < sideSegments.Count; i++)
                {
                    if (data.SideSkips[i + 1])
                    {
                        ixcornersOfOffset.Add(null);
                        continue;
                    }
                    var refSecondPt = new Point3d(midPt);
                    var tempReference = data.SideCenters[i + 1];
                    if (data.SideCenters[i + 1] != Point3d.Unset)
                    {
                        var projectedRef = cutterPlane.ClosestPoint(data.SideCenters[i + 1]);
                        sideSegments[i].ClosestPoint(projectedRef, out var refPar);
                        refSecondPt = sideSegments[i].PointAt(refPar);
                        var vector = refSecondPt - projectedRef;
                        vector.Unitize();
                        refSecondPt.Transform(Transform.Translation(20 * vector));
                    }
                    ixcornersOfOffset.Add(GetOffsetCrv((sideSegments[i] == null) ? sSideSeg : sideSegments[i], data.SideOffsets[i + 1], refSecondPt, cutterPlane));     //Get the offsetted side section


                }

                // Entry i fillets side i with side i+1 using sideOffsetConnectionRs[i+1]; the
                // first side is SSideOffset and the last is EndSideOffset. Skipped (null) offsets
                // are stepped over toward those outer offsets, and the pick points move along with
                // them. Pick points come from thirdIntPts or the girder junctions, or from a side
                // midpoint when those are Unset. The entry is null when side i+1 is skipped.
                var ixSideConnections = new List<Curve>();
                for (int i = 0; i <= ixcornersOfOffset.Count; i++)
                {
                    var ptPref = startPt;
                    var sNextOff = SSideOffset;
                    if (i != 0)
                    {
                        ptPref = thirdIntPts[i - 1];
                        sNextOff = ixcornersOfOffset[i - 1];
                        int precounter = 1;
                        while (sNextOff is null)
                        {
                            if (!(((i - 1) - precounter) <= -1))
                            {
                                sNextOff = ixcornersOfOffset[(i - 1) - precounter];
                                ptPref = thirdIntPts[(i - 1) - precounter];
                            }
                            else
                            {
                                sNextOff = SSideOffset;
                                ptPref = startPt;
                            }
                            precounter += 1;
                        }

                    }
                    var ptNextEPo = sidePtEnd;
                    var eNextOff = EndSideOffset;
                    if (i != ixcornersOfOffset.Count)
                    {
                        ptNextEPo = thirdIntPts[i];
                        eNextOff = ixcornersOfOffset[i];
                        int postCounter = 1;
                        while (eNextOff is null)
                        {
                            if (i + postCounter < ixcornersOfOffset.Count)
                            {
                                eNextOff = ixcornersOfOffset[i + postCounter];
                                ptNextEPo = thirdIntPts[i + postCounter];
                            }
                            else
                            {
                                eNextOff = EndSideOffset;
                                ptNextEPo = sidePtEnd;
                            }
                            postCounter++;
                        }

                    }

                    if (ptPref == Point3d.Unset) ptPref = unitedSideInt[0].PointAtNormalizedLength(0.5);
                    if (ptNextEPo == Point3d.Unset) ptNextEPo = unitedSideInt.Last().PointAtNormalizedLength(0.5);
                    if (data.SideSkips[i + 1]) ixSideConnections.Add(null);
                    else ixSideConnections.Add(GetOffsetArcCrv(sNextOff, ptPref, eNextOff, ptNextEPo, data.sideOffsetConnectionRs[i + 1]));
                }
                oldCrvResults.AddRange(ixSideConnections);
                var EndOffsetCut = (unitedGEInt == null) ? null : GetToArcCrv(eEndCutterPt, unitedGEInt, data.endFBAngle, cutterPlane, sidePtEnd.DistanceTo(secondIntPts.Last()));
                // notNullRef and notNullEndRef record that the fillet against an outermost side
                // offset failed and was redone against the nearest middle offset. That arc then
                // replaces the first or last connection, the outer side offset is left uncut, and
                // refToSS or EndOffset is dropped from the output, so the arc appears once.
                bool notNullRef = false;
                Curve refToSS;
                // Without a start girder, the start is closed by GetVirtualGirderSection: a
                // straight line between the first side and its offset, at the side's end away from
                // the first inner cutout.
                if (sCut == null) refToSS = GetVirtualGirderSection(unitedSideInt[0], SSideOffset, innerCrvs[0]);
                else
                {
                    try { refToSS = GetOffsetArcCrv(sCut, sStartCutterPt, SSideOffset, secondIntPts[0], data.sideOffsetConnectionRs[0]); }
                    catch
                    {
                        refToSS = GetOffsetArcCrv(sCut, sStartCutterPt, ixcornersOfOffset[0], ixcornersOfOffset[0].PointAtNormalizedLength(0.5), data.sideOffsetConnectionRs[0]);
                        ixSideConnections[0] = refToSS.DuplicateCurve();
                        notNullRef = true;
                    }
                }
                oldCrvResults.Add(refToSS);
                var notNullEndRef = false;
                Curve EndOffset;
                if (EndOffsetCut == null)
                {
                    EndOffset = GetVirtualGirderSection(unitedSideInt.Last(), EndSideOffset, innerCrvs.Last());
                }
                else
                {
                    try { EndOffset = GetOffsetArcCrv(EndSideOffset, secondIntPts.Last(), EndOffsetCut, eEndCutterPt, data.sideOffsetConnectionRs[lastIx]); }
                    catch
                    {
                        EndOffset = GetOffsetArcCrv(ixcornersOfOffset.Last(), ixcornersOfOffset.Last().PointAtNormalizedLength(0.5), EndOffsetCut, eEndCutterPt, data.sideOffsetConnectionRs[lastIx]);
                        ixSideConnections[ixSideConnections.Count - 1] = EndOffset.DuplicateCurve();
                        notNullEndRef = true;
                    }
                    //Get the arc curve between sidesection to use at section profile
                }
                oldCrvResults.Add(EndOffset);
                // sCut is trimmed between the FB cutter point and refToSS, keeping only the part
                // that belongs to the offset outline.
                sCut = (sCut == null) ? null : GetSegmentBetweenPtCrv(sCut, sStartCutterPt, refToSS);
                oldCrvResults.Add(sCut);

                Curve EArcToFBS = null;
                // The first side offset is cut between refToSS and the first non-null connection
                // arc. A virtual cutter is built when refToSS is null.
                if (!notNullRef)
                {
                    int preCounter = 0;
                    while (ixSideConnections[preCounter] is null)
                    {
                        preCounter++;
                    }
                    if (refToSS is null)
                        refToSS = GetVirtualCutter(SSideOffset, ixSideConnections[preCounter]);
                    EArcToFBS = GetSegmentBetweenCrvCrv(SSideOffset, refToSS, ixSideConnections[preCounter]);
                }
                oldCrvResults.Add(EArcToFBS);
                //Get the segment of each offset side section between its connection arcs
                var ixOffsetSCut = new List<Curve>();
                // Each middle offset is cut between the nearest non-null connection before it
                // (else refToSS) and the one after it (else EndOffset). Skipped sides add nothing,
                // so this list is shorter than ixcornersOfOffset when sides are skipped.
                for (int i = 0; i < ixcornersOfOffset.Count; i++)
                {
                    var pre = ixSideConnections[i];
                    int preCounter = 1;
                    while (pre is null)
                    {
                        if (i - preCounter > -1)
                        {
                            pre = ixSideConnections[i - preCounter];
                        }
                        else
                        {
                            pre = refToSS;
                        }
                        preCounter++;
                    }
                    var next = ixSideConnections[i + 1];
                    preCounter = 1;
                    while (next is null)
                    {
                        if (i + preCounter < ixSideConnections.Count)
                        {
                            next = ixSideConnections[i + preCounter];
                        }
                        else
                        {
                            next = EndOffset;
                        }
                        preCounter++;
                    }
                    if (pre is null)
                        pre = GetVirtualCutter(ixcornersOfOffset[i], next);
                    if (next is null)
                        next = GetVirtualCutter(ixcornersOfOffset[i], pre);
                    if (ixcornersOfOffset[i] != null)
                        ixOffsetSCut.Add(GetSegmentBetweenCrvCrv(ixcornersOfOffset[i], pre, next));
                }
                oldCrvResults.AddRange(ixOffsetSCut);
                Curve EArcToFBE = null;
                // Mirror of the start: the last side offset is cut between the last non-null
                // connection arc and EndOffset.
                if (!notNullEndRef)
                {
                    int preCounter = ixSideConnections.Count - 1;
                    while (ixSideConnections[preCounter] is null)
                    {
                        preCounter--;
                    }
                    if (EndOffset is null)
                        EndOffset = GetVirtualCutter(EndSideOffset, ixSideConnections[preCounter]);
                    EArcToFBE = GetSegmentBetweenCrvCrv(EndSideOffset, ixSideConnections[preCounter], EndOffset);
                }
                oldCrvResults.Add(EArcToFBE);
                EndOffsetCut = (EndOffsetCut == null) ? null : GetSegmentBetweenPtCrv(EndOffsetCut, eEndCutterPt, EndOffset);
                if (notNullRef) refToSS = null;
                if (notNullEndRef) EndOffset = null;
                // sideCutoutSegments collects every piece of the cutout edge. Nulls are removed,
                // and the pieces are joined into one or more curves. sideOffsetSegments holds the
                // offset edge, and only its first joined curve is kept.
                sideCutoutSegments = new List<Curve> { sFB, sGir, sSideSeg, lastSSeg, eArcC, eArc,
                startGirderCutoutCrv, startCutoutCrv, endGirderCutoutCrv, endCutoutCrv, sCut, refToSS, EArcToFBS, EArcToFBE, EndOffset, EndOffsetCut };
                sideCutoutSegments.AddRange(innerCrvs);
                sideCutoutSegments.AddRange(ixOffsetSCut);
                sideCutoutSegments.AddRange(ixSideConnections);
                sideCutoutSegments.AddRange(sideSegments);
                sideCutoutSegments = sideCutoutSegments.Where(r => r != null).ToList();
                sideOffsetSegments = new List<Curve>() { sCut, refToSS, EArcToFBS, EArcToFBE, EndOffset, EndOffsetCut };
                sideOffsetSegments.AddRange(ixOffsetSCut);
                sideOffsetSegments.AddRange(ixSideConnections);
                var sideCutoutSegmentsArr = Curve.JoinCurves(sideCutoutSegments, 0.1);
                var finalSideOffsetCrv = Curve.JoinCurves(sideOffsetSegments, 0.1)[0];
                // First pass: the counter increment is undone and the whole position is rerun with
                // the offset outline as preIterInnerCrv. The second pass has that curve set and
                // returns directly.
                if (preIterInnerCrv == null)
                {
                    frameCounter--;
                    return getNSurfaceOpenFrameCurvesAtPos(pos, ref frameCounter, data, doc, isTransversal, finalSideOffsetCrv);
                }
                return (sideCutoutSegmentsArr, finalSideOffsetCrv);
            }
            catch
            {
                // Any failure, in either pass, returns the curves collected so far with a null
                // offset curve. processNSurfaceOpenFramePos then throws on that null and adds no
                // frame for this position.
                return (oldCrvResults.ToArray(), null);
            }
        }

        /// <summary>
        /// Builds a closed four-sided profile at a deck end. A circle of radius CVal around intPt
        /// meets deckSection at topPt, the hit nearest offsetRef. From topPt the outline steps EVal
        /// perpendicular toward offsetRef, then 8 units along the deck away from intPt, then EVal
        /// perpendicular toward intPt, and closes at topPt. For example, with CVal 50 and EVal 100,
        /// topPt lies 50 from the junction and the outline is 100 deep and 8 wide. First() throws
        /// if the circle misses the deck.
        /// </summary>
        private static Curve GetVirtualFBSectionForDeckEnd(Curve deckSection, Point3d intPt, Plane cutterPlane, double EVal, double CVal, Point3d offsetRef)
        {
            var cutterCircle = new Circle(cutterPlane, intPt, CVal).ToNurbsCurve();
            var topPt = Intersection.CurveCurve(deckSection, cutterCircle, 0.1, 0.1).OrderBy(r => r.PointA.DistanceTo(offsetRef)).First().PointA;

            deckSection.ClosestPoint(topPt, out var param);
            var tangent = deckSection.TangentAt(param);
            tangent.Rotate(Math.PI / 2, cutterPlane.Normal);
            var refPt1 = new Point3d(topPt);
            var refPt2 = new Point3d(topPt);
            refPt1.Transform(Transform.Translation(tangent * EVal));
            refPt2.Transform(Transform.Translation(-tangent * EVal));
            Point3d pt1;
            if (refPt1.DistanceTo(offsetRef) < refPt2.DistanceTo(offsetRef)) pt1 = refPt1;
            else pt1 = refPt2;

            // The tangent is read again because Rotate changed the vector in place above.
            tangent = deckSection.TangentAt(param);
            var refPt3 = new Point3d(pt1);
            var refPt4 = new Point3d(pt1);
            refPt3.Transform(Transform.Translation(tangent * 8));
            refPt4.Transform(Transform.Translation(-tangent * 8));
            Point3d pt2;
            if (refPt3.DistanceTo(intPt) < refPt4.DistanceTo(intPt)) pt2 = refPt4;
            else pt2 = refPt3;

            tangent.Rotate(Math.PI / 2, cutterPlane.Normal);
            var refPt5 = new Point3d(pt2);
            var refPt6 = new Point3d(pt2);
            refPt5.Transform(Transform.Translation(tangent * EVal));
            refPt6.Transform(Transform.Translation(-tangent * EVal));
            Point3d pt3;
            if (refPt5.DistanceTo(intPt) < refPt6.DistanceTo(intPt)) pt3 = refPt5;
            else pt3 = refPt6;

            return new Polyline(new Point3d[] { topPt, pt1, pt2, pt3, topPt }).ToNurbsCurve();
        }

        /// <summary>
        /// Closes a side that has no girder: the side's end farther from otherEndRefCrv's midpoint
        /// is projected onto the side offset, and the line runs from that projection back to the
        /// end.
        /// </summary>
        private static Curve GetVirtualGirderSection(Curve sideSection, Curve sideSectionOffset, Curve otherEndRefCrv)
        {
            if (sideSection.PointAtStart.DistanceTo(otherEndRefCrv.PointAtNormalizedLength(0.5)) <
                sideSection.PointAtEnd.DistanceTo(otherEndRefCrv.PointAtNormalizedLength(0.5)))
            {

                sideSectionOffset.ClosestPoint(sideSection.PointAtEnd, out var closestPtParam);
                return new Line(sideSectionOffset.PointAt(closestPtParam), sideSection.PointAtEnd).ToNurbsCurve();
            }
            else
            {
                sideSectionOffset.ClosestPoint(sideSection.PointAtStart, out var closestPtParam);
                return new Line(sideSectionOffset.PointAt(closestPtParam), sideSection.PointAtStart).ToNurbsCurve();
            }
        }
        /// <summary>
        /// Produces a short cutter at the far end of toCutCrv. After bridging with
        /// ConnectWithTangent, the first intersection with otherCutterCrv is taken; the indexer
        /// throws if there is none. A 10-unit line then starts at the end of toCutCrv farther from
        /// that point and points outward along that end's tangent. Because the line starts exactly
        /// on that end, cutting with it keeps the curve up to its end.
        /// </summary>
        private static Curve GetVirtualCutter(Curve toCutCrv, Curve otherCutterCrv)
        {
            var tangentSegFixResult = ConnectWithTangent(toCutCrv, otherCutterCrv);
            toCutCrv = tangentSegFixResult.Item1;
            otherCutterCrv = tangentSegFixResult.Item2;
            var intPtsOnRawAndCrv = Intersection.CurveCurve(toCutCrv, otherCutterCrv, 0.1, 0.1);
            var midPt = intPtsOnRawAndCrv[0].PointA;
            if (toCutCrv.PointAtStart.DistanceTo(midPt) < toCutCrv.PointAtEnd.DistanceTo(midPt))
            {
                var tempPt = new Point3d(toCutCrv.PointAtEnd);
                var tempPt2 = new Point3d(toCutCrv.PointAtEnd);
                tempPt2.Transform(Transform.Translation(toCutCrv.TangentAtEnd * 10));
                return new Line(tempPt, tempPt2).ToNurbsCurve();
            }
            else
            {
                var tempPt = new Point3d(toCutCrv.PointAtStart);
                var tempPt2 = new Point3d(toCutCrv.PointAtStart);
                tempPt2.Transform(Transform.Translation(-toCutCrv.TangentAtStart * 10));
                return new Line(tempPt, tempPt2).ToNurbsCurve();
            }
        }

        /// <summary>
        /// Bridges each side with the next and writes both results back before moving on, so side
        /// i+1 enters the next pair already extended. The same list instance is returned.
        /// </summary>
        private static List<Curve> ConnectNSurfaceOpenSideSections(List<Curve> sideSections)
        {
            for (int i = 0; i < sideSections.Count - 1; i++)
            {
                (sideSections[i], sideSections[i + 1]) = ConnectWithTangent(sideSections[i], sideSections[i + 1]);
            }
            return sideSections;
        }


        /// <summary>
        /// Joins each group of section curves and keeps the first joined curve. Null groups stay
        /// null, and when a group joins into several pieces only the first is used. Side groups use
        /// 0.1 rather than tol.
        /// </summary>
        private static (Curve, Curve, Curve, Curve, List<Curve>) getNSurfaceOpenMergedSectionInts(Curve[] startGirderInts, Curve[] endGirderInts, Curve[] fbStartInts, Curve[] fbEndInts, List<Curve[]> sideSectionInts, double tol)
        {
            var unitedSGirderInts = startGirderInts == null ? null : Curve.JoinCurves(startGirderInts, tol)[0];
            var unitedEGirderInts = endGirderInts == null ? null : Curve.JoinCurves(endGirderInts, tol)[0];
            var unitedSFBInts = fbStartInts == null ? null : Curve.JoinCurves(fbStartInts, tol)[0];
            var unitedEFBInts = fbEndInts == null ? null : Curve.JoinCurves(fbEndInts, tol)[0];
            var unitedSideInts = sideSectionInts.Select(r => Curve.JoinCurves(r, 0.1)[0]).ToList();

            return (unitedSGirderInts, unitedEGirderInts, unitedSFBInts, unitedEFBInts, unitedSideInts);
        }

        /// <summary>
        /// Sections every brep set with the cutter plane. A null girder list gives a null array,
        /// while a present list gives an array that may be empty. FB arrays are null when the brep
        /// is null. Side results keep one array per side in input order, empty when nothing was
        /// hit, and Union merges the outputs of the breps within one set.
        /// </summary>
        internal static (Curve[], Curve[], Curve[], Curve[], List<Curve[]>) getNSurfaceOpenSectionInts(csNSurfaceOpenFrameData data, Plane cutterPlane, double tol = 0.1)
        {
            Curve[] sGirderInts = new Curve[] { };
            Curve[] eGirderInts = new Curve[] { };
            if (data.girderStartBreps != null)
            {
                foreach (var sGirdeBrep in data.girderStartBreps)
                {
                    Intersection.BrepPlane(sGirdeBrep, cutterPlane, tol, out var tempInt, out var tmpPts);
                    if (tempInt == null) continue;
                    sGirderInts = sGirderInts.Union(tempInt).ToArray();
                }
            }
            else sGirderInts = null;
            if (data.girderEndBreps != null)
            {
                foreach (var eGirderBrep in data.girderEndBreps)
                {
                    Intersection.BrepPlane(eGirderBrep, cutterPlane, tol, out var tempInt, out var tmpPts);
                    if (tempInt == null) continue;
                    eGirderInts = eGirderInts.Union(tempInt).ToArray();
                }
            }
            else eGirderInts = null;

            var sideSectionInts = new List<Curve[]>();
            foreach (var sideSrfBrep in data.sideSrfBreps)
            {
                Curve[] tempInts = new Curve[] { };
                foreach (var brep in sideSrfBrep)
                {
                    Intersection.BrepPlane(brep, cutterPlane, tol, out var tempInt, out var tmpPts);
                    if (tempInt == null) continue;
                    tempInts = tempInts.Union(tempInt).ToArray();
                }
                sideSectionInts.Add(tempInts);
            }

            Curve[] fbSInts = null;
            Curve[] fbEInts = null;

            if (data.fbStartBrep != null) Intersection.BrepPlane(data.fbStartBrep, cutterPlane, tol, out fbSInts, out var tmpList);
            if (data.fbEndBrep != null) Intersection.BrepPlane(data.fbEndBrep, cutterPlane, tol, out fbEInts, out var tmpMap);

            return (sGirderInts, eGirderInts, fbSInts, fbEInts, sideSectionInts);
        }

        /// <summary>
        /// Generates open frames at startPos, startPos + frameSpace and so on for frameNum frames.
        /// For example, startPos 1000, frameSpace 600 and frameNum 3 give 1000, 1600 and 2200, and
        /// frameSpace 0 gives no frames. Positions are processed independently. All added breps are
        /// then passed together to CmdAddFrame.defineFrames or CmdAddFrame.createSolidFrames,
        /// depending on data.define.
        /// </summary>
        internal static void genNSurfaceOpenFrames(csNSurfaceOpenFrameData data, bool isTransversal)
        {
            var doc = RhinoDoc.ActiveDoc;

            var tol = .1;
            var startPos = data.startPos;
            var frameNum = data.frameNum;
            var frameSpace = data.frameSpace;

            var partThickness = data.partThickness;
            var addFlatbar = data.addFlatbarToFrames;

            // The material is set on a static field of CmdAddFrame rather than passed along, so it
            // holds for whatever reads that field later.
            CmdAddFrame.frameMaterial = data.material;

            var guids = new List<Guid>();
            var fbRefCrvsToMove = new Dictionary<Guid, Curve>();

            int frameCounter = 0;
            for (int pos = startPos; pos < startPos + frameNum * frameSpace; pos += frameSpace)
            {
                processNSurfaceOpenFramePos(pos, tol, ref frameCounter, ref guids, ref fbRefCrvsToMove, data, doc, isTransversal);
            }

            if (data.define) CmdAddFrame.defineFrames(guids, doc, partThickness, addFlatbar, new List<Dictionary<Guid, Curve>> { fbRefCrvsToMove }, tol, data.fbType);
            else CmdAddFrame.createSolidFrames(guids, doc, partThickness);

        }
        /// <summary>
        /// Turns one position into a document brep. The first joined cutout curve is simplified,
        /// made into a planar brep and added to the document. Its id is stored with the simplified
        /// offset curve for the later defineFrames call. Every exception is swallowed, so a failing
        /// position adds nothing, including the partial-result case, where the null offset curve
        /// makes Simplify throw before AddBrep.
        /// </summary>
        private static void processNSurfaceOpenFramePos(int pos, double tol, ref int frameCounter, ref List<Guid> guids,
            ref Dictionary<Guid, Curve> fbRefCrvsToMove, csNSurfaceOpenFrameData data, RhinoDoc doc,
            bool isTransversal)
        {
            try
            {
                var (curves, fbInt) = getNSurfaceOpenFrameCurvesAtPos(pos, ref frameCounter, data, doc, isTransversal);
                if (curves == null) return;
                var curve = curves[0];
                curve = curve.Simplify(CurveSimplifyOptions.All, tol, doc.ModelAngleToleranceRadians) ?? curve;
                fbInt = fbInt.Simplify(CurveSimplifyOptions.All, tol, doc.ModelAngleToleranceRadians) ?? fbInt;
                var panel = Brep.CreatePlanarBreps(curve, tol)[0];
                var panelSrf = panel.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];

                var frameObjId = doc.Objects.AddBrep(panel);       //Add frame object
                guids.Add(frameObjId);
                fbRefCrvsToMove.Add(frameObjId, fbInt);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same position loop as the open generator, but each FB reference curve of a frame gets
        /// its own single-entry dictionary, so one frame can contribute several entries to
        /// defineFrames.
        /// </summary>
        internal static void genNSurfaceClosedFrames(csNSurfaceClosedFrameData data, bool isTransversal, FormNSurfaceClosedFrame form)
        {
            var doc = RhinoDoc.ActiveDoc;

            var tol = .1;
            var startPos = data.startPos;
            var frameNum = data.frameNum;
            var frameSpace = data.frameSpace;

            var partThickness = data.partThickness;
            var addFlatbar = data.addFlatbarToFrames;

            CmdAddFrame.frameMaterial = data.material;

            var guids = new List<Guid>();
            var fbRefCrvsToMoveList = new List<Dictionary<Guid, Curve>>();

            int frameCounter = 0;
            for (int pos = startPos; pos < startPos + frameNum * frameSpace; pos += frameSpace)
            {
                processNSurfaceClosedFramePos(pos, tol, ref frameCounter, ref guids, ref fbRefCrvsToMoveList, data, doc, isTransversal, form);
            }

            if (data.define) CmdAddFrame.defineFrames(guids, doc, partThickness, addFlatbar, fbRefCrvsToMoveList, tol, data.fbType);
            else CmdAddFrame.createSolidFrames(guids, doc, partThickness);

        }
        /// <summary>
        /// All joined edge curves go to CreatePlanarBreps, and the first brep becomes the frame.
        /// Each FB reference curve is simplified and paired with the new object id. Exceptions are
        /// swallowed, and the position is skipped.
        /// </summary>
        private static void processNSurfaceClosedFramePos(int pos, double tol, ref int frameCounter, ref List<Guid> guids,
            ref List<Dictionary<Guid, Curve>> fbRefCrvsToMove, csNSurfaceClosedFrameData data, RhinoDoc doc,
            bool isTransversal, FormNSurfaceClosedFrame form)
        {
            try
            {
                // Starting at 0 for each position bounds the skip-and-retry recursion in
                // getNSurfaceClosedFrameCurvesAtPos to ten retries per position.
                var iterationCounter = 0;
                var (partsToMerge, fbRef) = getNSurfaceClosedFrameCurvesAtPos(pos, ref frameCounter, data, doc, isTransversal, ref iterationCounter, form);
                if (partsToMerge == null) return;
                var panel = Brep.CreatePlanarBreps(partsToMerge, tol)[0];
                var panelSrf = panel.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];

                var frameObjId = doc.Objects.AddBrep(panel);       //Add frame object
                guids.Add(frameObjId);
                fbRef = GetSimplifiedCrvs(fbRef, doc);
                foreach (var crv in fbRef) fbRefCrvsToMove.Add(new Dictionary<Guid, Curve>() { { frameObjId, crv } });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes every object whose NSFrameSideDot user string is "true", the tag that addSideDot
        /// writes, then redraws the views.
        /// </summary>
        internal static void cleanSideDots()
        {
            var dots = RhinoDoc.ActiveDoc.Objects.FindByUserString("NSFrameSideDot", "true", true);
            foreach (var dot in dots)
                RhinoDoc.ActiveDoc.Objects.Delete(dot, true, true);
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Places a text dot labelled with sideCounter at the average of the selection points; for
        /// example, picks at (0,0,0) and (10,0,0) put it at (5,0,0). It tags the dot with
        /// NSFrameSideDot and commits the change, so cleanSideDots can find it.
        /// </summary>
        internal static void addSideDot(Rhino.DocObjects.ObjRef[] objRefs, int sideCounter)
        {
            var pts = objRefs.Select(r => r.SelectionPoint()).ToList();
            var sumPt = Point3d.Origin;
            foreach (var pt in pts)
            {
                sumPt += pt;
            }
            sumPt = sumPt / objRefs.Count();

            var newDot = RhinoDoc.ActiveDoc.Objects.AddTextDot($"{sideCounter}. Side", sumPt);
            var objr = new Rhino.DocObjects.ObjRef(newDot).Object();
            objr.Attributes.SetUserString("NSFrameSideDot", "true");
            objr.CommitChanges();
        }

        /// <summary>
        /// Simplifies each curve and keeps the original where Simplify returns null; order and
        /// count match the input.
        /// </summary>
        private static Curve[] GetSimplifiedCrvs(Curve[] refCrvs, RhinoDoc doc)
        {
            var results = new List<Curve>();
            foreach (var crv in refCrvs)
            {
                var refCrv = crv.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians);
                results.Add(refCrv ?? crv);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Produces the edge curves and FB reference curves of one closed frame at pos. Side
        /// sections are cut, cleaned, joined and exploded, then offset and filleted into an inner
        /// ring. Cutout arcs are placed between the sides, and all pieces are joined. When a fillet
        /// fails, the offending side is flagged and the same position is retried. A side with no
        /// section curves, or an Unset centre, returns (null, null).
        /// </summary>
        internal static (Curve[], Curve[]) getNSurfaceClosedFrameCurvesAtPos(int pos, ref int frameCounter, csNSurfaceClosedFrameData data,
            RhinoDoc doc, bool isTransversal, ref int iterationCounter, FormNSurfaceClosedFrame form)
        {
            var partThickness = data.partThickness;
            var addFlatbar = data.addFlatbarToFrames;
            double tol = .1;
            CmdAddFrame.frameMaterial = data.material;
            frameCounter++;
            var cutterPlane = Plane.WorldYZ;
            cutterPlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));
            if (!isTransversal)
            {
                cutterPlane = Plane.WorldZX;
                cutterPlane.Translate(new Vector3d(new Point3d(0, pos, 0)));
            }
            var segmentInts = new List<Curve[]>();
            var oldCurves = new List<Curve>();
            // -1 means no side is flagged; GetNSurfaceClosedFrameOffsetAndArcCrvs sets it through
            // ref just before throwing.
            var skipSideIx = -1;
            try
            {
                for (int i = 0; i < data.sideSrfBreps.Count; i++)
                {
                    segmentInts.Add(new Curve[] { });
                    foreach (var brep in data.sideSrfBreps[i])
                    {
                        Intersection.BrepPlane(brep, cutterPlane, tol, out var tempInt, out var tmpPts);
                        if (tempInt == null) continue;
                        segmentInts[i] = segmentInts[i].Union(tempInt).ToArray();
                    }
                }
                if (segmentInts.Any(r => r == null))
                {
                    csLogger.log("Passing frame " + frameCounter.ToString() + " since selected parts not intersecting at the frame position " + pos.ToString());
                    return (null, null);
                }
                // Any side whose breps miss the plane skips the whole frame with a log entry;
                // (null, null) makes processNSurfaceClosedFramePos return without adding anything.
                if (segmentInts.Any(r => !r.Any()))
                {
                    csLogger.log("Passing frame " + frameCounter.ToString() + " since selected parts not intersecting at the frame position " + pos.ToString());
                    return (null, null);
                }

                // After CmdAddFrame.cleanMidConnectionCrvs, each side is joined into one curve
                // (first piece kept) and exploded with DuplicateSegments. A curve that yields no
                // segments is kept whole as its only segment.
                for (int i = 0; i < segmentInts.Count; i++) segmentInts[i] = CmdAddFrame.cleanMidConnectionCrvs(segmentInts[i], tol);
                var united = segmentInts.Select(r => Curve.JoinCurves(r, tol)[0]).ToList();
                for (int i = 0; i < united.Count; i++)
                {
                    segmentInts[i] = united[i].DuplicateSegments();
                    if (!segmentInts[i].Any()) segmentInts[i] = new Curve[] { united[i] };
                }
                var centerPt = getCenterPtNSurfaceClosedFrame(united.ToArray());
                if (centerPt == Point3d.Unset) return (null, null);

                // mids[i] holds the intersections of side i with side i+1, and the last entry
                // holds those of the last side with the first.
                var mids = new List<CurveIntersections>();        //curve intersection points (mids)
                for (int i = 0; i < united.Count; i++)
                {
                    if (i == united.Count - 1) mids.Add(Intersection.CurveCurve(united[i], united[0], tol, tol)); //first&last     //section edge intersection points will be used to cut in center
                    else mids.Add(Intersection.CurveCurve(united[i], united[i + 1], tol, tol));          //middle
                }

                var ixcornersOfOffset = new List<Curve>();          //offsetted side sections
                var ixSideConnections = new List<Curve>();          //offsetted side connection arc curves
                // The first attempt works on per-segment arrays. If it throws, it is retried with
                // one whole joined curve per side. oldCurves and skipSideIx may already have been
                // written by the failed attempt, and a failure of the retry goes to the outer
                // catch.
                try
                {
                    (ixcornersOfOffset, ixSideConnections) = GetNSurfaceClosedFrameOffsetAndArcCrvs(segmentInts, centerPt, cutterPlane, data, tol, ref oldCurves, ref skipSideIx);   //Offset each side and create arcs
                }
                catch
                {
                    segmentInts = united.Select(r => new Curve[] { r }).ToList();
                    (ixcornersOfOffset, ixSideConnections) = GetNSurfaceClosedFrameOffsetAndArcCrvs(segmentInts, centerPt, cutterPlane, data, tol, ref oldCurves, ref skipSideIx);   //Offset each side and create arcs
                }
                var ixOffsetToSide = new List<Curve>();
                // Each non-skipped offset side is trimmed by CmdAddFrame.getLineBetweenArcs
                // between two connection arcs. One is the first non-null arc at index i or later,
                // where arc i follows side i. The other is the nearest non-null arc before index
                // i.
                for (int i = 0; i < ixcornersOfOffset.Count; i++)   //Find segment from offset side section using side connection curves
                {
                    if (ixcornersOfOffset[i] == null) continue;

                    var backUpI = i;
                    var preOuterCrv = ixSideConnections[backUpI];
                    while (preOuterCrv is null)
                    {
                        backUpI++;
                        preOuterCrv = ixSideConnections[backUpI];
                    }
                    var xOffsetSort = i;
                    // For side 0, the preceding arc is the last entry, and the backward search
                    // wraps from index 0 to the end of the list.
                    var preCrv = (xOffsetSort == 0) ? ixSideConnections.Last() : ixSideConnections[xOffsetSort - 1];
                    while (preCrv is null)
                    {
                        xOffsetSort -= 1;
                        if (xOffsetSort < 0) xOffsetSort = ixSideConnections.Count - 1;
                        preCrv = (xOffsetSort == 0) ? ixSideConnections.Last() : ixSideConnections[xOffsetSort - 1];
                    }

                    ixOffsetToSide.Add(CmdAddFrame.getLineBetweenArcs(ixcornersOfOffset[i], preOuterCrv, preCrv, tol));
                }

                // From here on, oldCurves holds just the trimmed offsets and connection arcs, so a
                // later failure returns this offset ring instead of earlier work.
                oldCurves.Clear();
                oldCurves.AddRange(ixOffsetToSide);
                oldCurves.AddRange(ixSideConnections);

                var ixCutoutCrvs = new List<Curve>();              //Cutout arc curves between each side section
                // One cutout reference curve per side comes from CmdAddFrame.getToOffsetCrv. The
                // joined offset ring becomes the cutter passed to every cutout arc.
                for (int i = 0; i < segmentInts.Count; i++) ixCutoutCrvs.Add(CmdAddFrame.getToOffsetCrv(segmentInts[i], centerPt, tol));
                oldCurves.AddRange(ixCutoutCrvs);
                var partJoincutterCrvs = ixSideConnections.Concat(ixOffsetToSide).ToArray();
                var cutter = Curve.JoinCurves(partJoincutterCrvs, tol)[0];
                var arcs = new List<Curve>();
                // For side i, the arc call receives the next side's cutout curve (wrapping to 0)
                // and the joined side. It also gets that next cutout curve again, or united[0] for
                // the last side, plus mids i-1 and i+1 (wrapping). Radius sideCutoutRs[i],
                // Point3d.Unset and the offset ring complete the call.
                for (int i = 0; i < ixCutoutCrvs.Count; i++)
                {
                    var prev = (i == ixCutoutCrvs.Count - 1) ? ixCutoutCrvs[0] : ixCutoutCrvs[i + 1];                       //Get the closest ones in here
                    var preMid = (i == ixCutoutCrvs.Count - 1) ? mids[0] : mids[i + 1];                                     //mid[i+1] and mid[i] can be used for the current one
                    var nextMid = (i == 0) ? mids.Last() : mids[i - 1];
                    var prevToCween = (i == ixCutoutCrvs.Count - 1) ? united[0] : ixCutoutCrvs[i + 1];
                    arcs.Add(CmdAddFrame.getCutoutArc(ixCutoutCrvs[i], prev, united[i],                            //Get cutout arcs between sidesection after applying cutout
                        prevToCween, nextMid, preMid, tol, cutterPlane, data.sideCutoutRs[i], Point3d.Unset, cutter));

                }
                oldCurves.AddRange(arcs);
                var sideLines = new List<Curve>();                 //Seperate cutted area and pipe area for each side sections
                // Each side line is cut by CmdAddFrame.getSecSideLine between that side's arc and
                // the previous side's arc, wrapping to the last arc for side 0.
                for (int i = 0; i < ixCutoutCrvs.Count; i++) sideLines.Add(CmdAddFrame.getSecSideLine(ixCutoutCrvs[i], arcs[i],
                    (i == 0) ? arcs.Last() : arcs[i - 1], tol));
                var extras = new List<Curve>();
                extras.AddRange(ixSideConnections);
                extras.AddRange(ixOffsetToSide);
                extras.AddRange(sideLines);
                extras.AddRange(arcs);
                var finalEdgeCrv = Curve.JoinCurves(extras, tol);    //Join all side cutout part curves to obtain edge curve

                var refArcs = new List<Curve>();                   //Create cutting curves to use for obtain the pieces to set the pipes on and pipe faces
                // One reference curve per trimmed offset, joined from the connection arc and the
                // trimmed offset at the same index; these are returned as the FB reference curves.
                for (int i = 0; i < ixOffsetToSide.Count; i++)
                    refArcs.Add(Curve.JoinCurves(new Curve[] { ixSideConnections[i], ixOffsetToSide[i] }, tol)[0]);

                return (finalEdgeCrv, refArcs.ToArray());
            }
            catch
            {
                // A flagged side is recorded in data.SideSkips, which persists for later positions
                // of the run, and form.CheckSkip gets its one-based number. frameCounter is
                // decremented, so the retry counts as the same frame. After ten retries, or with
                // no flagged side, the collected curves are returned with an empty reference
                // array.
                if (skipSideIx != -1)
                {
                    data.SideSkips[skipSideIx] = true;
                    form.CheckSkip(skipSideIx + 1);
                    if (iterationCounter < 10)
                    {
                        iterationCounter++;
                        frameCounter--;
                        return getNSurfaceClosedFrameCurvesAtPos(pos, ref frameCounter, data, doc, isTransversal, ref iterationCounter, form);
                    }
                }
                return (oldCurves.ToArray(), new Curve[] { });
            }
        }

        /// <summary>
        /// Works like GetCenterPtFromSectionArray, except when a pair of sides does not intersect.
        /// Then intck[0] throws, and the corner becomes the midpoint of the two closest points from
        /// CmdAddFrame.GetClosestPointTangents.
        /// </summary>
        private static Point3d getCenterPtNSurfaceClosedFrame(Curve[] curves)
        {
            var tol = .1;
            var bb = BoundingBox.Unset;
            var refPts = new List<Point3d>();
            for (int i = 0; i < curves.Count(); i++)
            {
                var fCrv = curves[i];
                var sCrv = i == curves.Count() - 1 ? curves[0] : curves[i + 1];
                var intck = Intersection.CurveCurve(fCrv, sCrv, tol, tol);
                Point3d pt;
                try
                {
                    pt = intck[0].IsPoint ? intck[0].PointA : fCrv.PointAt(intck[0].OverlapA.T0);
                }
                catch
                {
                    var (v1, p1, v2, p2) = CmdAddFrame.GetClosestPointTangents(fCrv, sCrv);
                    pt = (p1 + p2) / 2;
                }
                refPts.Add(pt);
            }
            var poly = new Polyline(refPts).ToNurbsCurve();
            if (poly == null) return Point3d.Unset;
            var ctPt = poly.GetBoundingBox(true).Center;
            return ctPt;
        }

        /// <summary>
        /// Offsets every non-skipped side and fillets each offset to the next non-skipped one. For
        /// side i, GetOppositeSidePoint gives a point across the ring, stored in
        /// data.SideCenters[i]. The point on side i nearest it is pushed 20 units along
        /// GetVectorFromFace's direction and passed, with SideOffsets[i], to
        /// CmdAddFrame.getFinalOffsetCrv. Skipped sides get null entries, and offsets and non-null
        /// arcs are also appended to failCaseCrvs.
        /// </summary>
        private static (List<Curve>, List<Curve>) GetNSurfaceClosedFrameOffsetAndArcCrvs(List<Curve[]> partCrvInts, Point3d centerPt, Plane cutterPlane, csNSurfaceClosedFrameData data, double tol, ref List<Curve> failCaseCrvs, ref int skipIx)
        {
            var limitBrep = GetAxLimitCutterBrep(cutterPlane);
            var partCrvOffsets = new List<Curve>();
            var resultArcs = new List<Curve>();
            var toOffsetCrvs = getToOffsetCrvs(partCrvInts, centerPt, tol);    //Get the longest relative curve from each of the relative curve arrays
            for (int i = 0; i < partCrvInts.Count; i++)
            {
                if (data.SideSkips[i])
                {
                    partCrvOffsets.Add(null);
                    continue;
                }
                var refSecondPt = new Point3d(centerPt);
                var toOffsetCrv = toOffsetCrvs[i];
                var projected = GetOppositeSidePoint(toOffsetCrvs, i, toOffsetCrv, cutterPlane, centerPt);
                data.SideCenters[i] = projected;
                var centerRef = data.SideCenters[i];
                if (data.SideCenters[i] != Point3d.Unset)
                {
                    toOffsetCrv.ClosestPoint(projected, out var refPar);
                    refSecondPt = toOffsetCrv.PointAt(refPar);
                    var vector = GetVectorFromFace(data.sideRefSolidBreps[i], toOffsetCrv, projected - refSecondPt);
                    vector.Unitize();
                    refSecondPt.Transform(Transform.Translation(20 * vector));
                }
                partCrvOffsets.Add(CmdAddFrame.getFinalOffsetCrv(partCrvInts[i], refSecondPt, cutterPlane, data.SideOffsets[i], tol));
                failCaseCrvs.Add(partCrvOffsets.Last());
            }
            // Arc i joins offset i to the next non-null offset, wrapping around. Its pick points
            // are the stored side centres projected onto the two control curves, and its radius
            // comes from the side after i. A null arc sets skipIx to the index of that next offset
            // and throws, so the caller can skip that side and retry.
            for (int i = 0; i < partCrvOffsets.Count; i++)
            {
                if (data.SideSkips[i]) resultArcs.Add(null);
                else
                {
                    var tempCrv = partCrvOffsets[i];
                    var tempPt = data.SideCenters[i];
                    var crvControl = toOffsetCrvs[i];
                    crvControl.ClosestPoint(tempPt, out var secondParam);
                    tempPt = crvControl.PointAt(secondParam);
                    var preCounter = i;
                    var nextPartOffsetCrv = (preCounter == partCrvOffsets.Count - 1) ? partCrvOffsets[0] : partCrvOffsets[preCounter + 1];  //get the ref from curves after the current one
                    var nextPt = (preCounter == partCrvOffsets.Count - 1) ? data.SideCenters[0] : data.SideCenters[preCounter + 1];       //it will set the arc curve if found
                    while (nextPartOffsetCrv is null)
                    {
                        preCounter = (preCounter + 1) % partCrvOffsets.Count;
                        nextPartOffsetCrv = (preCounter == partCrvOffsets.Count - 1) ? partCrvOffsets[0] : partCrvOffsets[preCounter + 1];  //get the ref from curves after the current one
                        nextPt = (preCounter == partCrvOffsets.Count - 1) ? data.SideCenters[0] : data.SideCenters[preCounter + 1];
                    }
                    var nextControlCrv = toOffsetCrvs[(preCounter == partCrvOffsets.Count - 1) ? 0 : preCounter + 1];
                    nextControlCrv.ClosestPoint(nextPt, out var nextParam);
                    nextPt = nextControlCrv.PointAt(nextParam);

                    var nextSideRadius = (i == partCrvOffsets.Count - 1) ? data.sideOffsetConnectionRs[0] : data.sideOffsetConnectionRs[i + 1];
                    resultArcs.Add(CmdAddFrame.getArcBetweenPartOffsetType4(tempCrv, nextPartOffsetCrv, nextSideRadius, tol, centerPt, tempPt, nextPt));
                    if (resultArcs.Last() == null)
                    {
                        skipIx = (preCounter + 1) % partCrvOffsets.Count;
                        throw new Exception();
                    }
                    failCaseCrvs.Add(resultArcs.Last());
                }
            }
            return (partCrvOffsets, resultArcs);
        }

        /// <summary>
        /// Finds the point across the ring from side i. At the point of toOffsetCrv nearest
        /// centerPt, a line reaching 99999 units each way along the tangent is turned a quarter
        /// turn about the cutter plane's Z axis, giving the normal there. Its point hits on the
        /// other sides are collected, and the hit nearest centerPt is returned. For example, on the
        /// square (0,0)–(10,10) the bottom side's normal at (5,0) hits the top at (5,10). First()
        /// throws when nothing is hit.
        /// </summary>
        private static Point3d GetOppositeSidePoint(List<Curve> toOffsetCrvs, int i, Curve toOffsetCrv, Plane cutterPlane, Point3d centerPt)
        {
            toOffsetCrv.ClosestPoint(centerPt, out var refCrvParam);
            var ptOnCrv = toOffsetCrv.PointAt(refCrvParam);
            var firstFarPt = new Point3d(ptOnCrv);
            var secondFarPt = new Point3d(ptOnCrv);
            var vector = toOffsetCrv.TangentAt(refCrvParam);
            firstFarPt.Transform(Transform.Translation(vector * 99999));
            secondFarPt.Transform(Transform.Translation(-vector * 99999));

            var lineToRotate = Curve.JoinCurves(new Curve[] { new Line(ptOnCrv, firstFarPt).ToNurbsCurve(), new Line(ptOnCrv, secondFarPt).ToNurbsCurve() }, 0.1)[0];
            lineToRotate.Rotate(Math.PI / 2, cutterPlane.ZAxis, ptOnCrv);

            var intPts = new List<Point3d>();
            for (int j = 0; j < toOffsetCrvs.Count; j++)
            {
                if (i == j) continue;
                // Requiring IsPoint ignores overlap events; a side without a point hit contributes
                // nothing.
                var intPt = Intersection.CurveCurve(toOffsetCrvs[j], lineToRotate, 0.1, 0.1).FirstOrDefault(r => r.IsPoint);
                if (intPt == null) continue;
                intPts.Add(intPt.PointA);
            }
            var opFacePt = intPts.OrderBy(r => r.DistanceTo(centerPt)).First();
            return opFacePt;
        }

        /// <summary>
        /// One offset reference curve per side, via CmdAddFrame.getToOffsetCrv, in side order.
        /// </summary>
        private static List<Curve> getToOffsetCrvs(List<Curve[]> partCrvInts, Point3d centerPt, double tol)
        {
            var toOffsets = new List<Curve>();
            for (int i = 0; i < partCrvInts.Count; i++) toOffsets.Add(CmdAddFrame.getToOffsetCrv(partCrvInts[i], centerPt, tol));
            return toOffsets;
        }

        /// <summary>
        /// Chooses the offset direction from the side's solid; if the first brep is not solid,
        /// currentVec is returned unchanged. Otherwise the two largest faces by area are taken, and
        /// the one within 0.1 of the curve midpoint counts as the face the curve lies on. The
        /// vector runs from the other face to that midpoint. For a solid between z=0 and z=10 with
        /// the curve on the upper face, this gives about (0,0,10).
        /// </summary>
        private static Vector3d GetVectorFromFace(Brep[] solidBreps, Curve toOffsetCrv, Vector3d currentVec)
        {
            var revPolySrf = new List<Point3d>();
            var solid = solidBreps[0];
            if (!solid.IsSolid) return currentVec;
            Brep refFace = null;
            var middlePt = toOffsetCrv.PointAtNormalizedLength(0.5);
            var divided = solid.Faces.OrderByDescending(r => AreaMassProperties.Compute(r, true, false, false, false).Area).Take(2).ToList();
            var scndFace = divided[0].DuplicateFace(true);
            var closestToScndF = scndFace.ClosestPoint(middlePt);
            Brep secondRelevant;
            // If the midpoint is not within 0.1 of the largest face, the second largest is taken
            // as the face the curve lies on.
            if (middlePt.DistanceTo(closestToScndF) < 0.1)
            {
                refFace = scndFace;
                secondRelevant = divided[1].DuplicateFace(true);
            }
            else
            {
                refFace = divided[1].DuplicateFace(true);
                secondRelevant = scndFace;
            }
            return middlePt - secondRelevant.ClosestPoint(middlePt);
        }

        /// <summary>
        /// Averages one point per solid that meets cutterBrep: the area centroid of the joined
        /// intersection curve, or the bounding-box centre of the intersection curves when the area
        /// computation throws.
        /// </summary>
        private static Point3d GetSideCenter(Brep cutterBrep, Brep[] solidBreps)
        {
            var pts = new List<Point3d>();
            foreach (var sBrp in solidBreps)
            {
                Intersection.BrepBrep(sBrp, cutterBrep, .1, out var curves, out var tmpPts);
                if (curves == null) continue;
                if (curves.Length == 0) continue;
                try
                {
                    var areMon = AreaMassProperties.Compute(Curve.JoinCurves(curves, .1)[0]);
                    pts.Add(areMon.Centroid);
                }
                catch
                {
                    var bbx = BoundingBox.Empty;
                    foreach (var crv in curves) bbx.Union(crv.GetBoundingBox(true));
                    pts.Add(bbx.Center);
                }
            }
            // Each coordinate is a plain average over pts.Count; with no contributing solids the
            // count is 0, and the coordinates come out NaN.
            var ct = new Point3d(pts.Select(r => r.X).Sum() / pts.Count, pts.Select(r => r.Y).Sum() / pts.Count, pts.Select(r => r.Z).Sum() / pts.Count);
            return ct;
        }
    }
}
#pragma warning restore CS8604 // Possible null reference argument.
