/*
 * Builds frame parts for a hull-like selection by slicing the chosen upper, side and bottom faces
 * at evenly spaced positions, turning each slice into a planar Brep added to the active document.
 * genType5 drives the run: it copies the picked faces, asks getType5CurvesAtPos for the outline at
 * each position, and then either defines the frames or makes them solid. cleanMidConnectionCrvs
 * trims overlapping or heavily crossed segments out of a set of intersection curves and rejoins
 * what is left. getCenterPtType3 and GetClosestPointTangents find corners where consecutive curves
 * meet, falling back to the nearest endpoints when the curves do not meet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Explodes the curves into segments, cuts the doubled-up stretch out of any segment that
        /// overlaps another by more than tol, and drops segments that touch four or more others.
        /// The survivors are joined, simplified and exploded again, so callers get single segments
        /// back.
        /// </summary>
        internal static Curve[] cleanMidConnectionCrvs(Curve[] partCrvInts, double tol)
        {
            List<Curve> segments = new List<Curve>();
            foreach (var curve in partCrvInts)
            {
                // DuplicateSegments gives an empty array for a curve that is not made of segments,
                // so that curve is kept whole.
                Curve[] potSegments = curve.DuplicateSegments();
                if (potSegments.Count() == 0)
                {
                    segments.Add(curve);
                }
                else
                {
                    segments.AddRange(potSegments);
                }
            }
            List<Curve> elabSegments = new List<Curve>();
            for (var segInd = 0; segInd < segments.Count; segInd++)
            {
                Curve seg = segments[segInd];
                bool addSeg = true;
                for (var indOtherBTCN = 0; indOtherBTCN < segments.Count; indOtherBTCN++)
                {
                    if (segInd == indOtherBTCN)
                        continue;
                    var intersections = Intersection.CurveCurve(seg, segments[indOtherBTCN], tol, tol);
                    // Only overlaps longer than tol count; a plain crossing point leaves the
                    // segment untouched.
                    if (intersections.Where(r => r.IsOverlap).Where(r => r.OverlapA.Length > tol).Count() > 0)
                    {
                        var overlapEvent = intersections.Where(r => r.IsOverlap).First(r => r.OverlapA.Length > tol);
                        // Example: a segment on [0,10] overlapping another on [4,6] splits into
                        // [0,4], [4,6] and [6,10].
                        Curve[] splitCrv = seg.Split(new double[] { overlapEvent.OverlapA.T0, overlapEvent.OverlapA.T1 });
                        foreach (Curve segm in splitCrv)
                        {
                            // A piece is kept only when its midpoint lies farther than tol from
                            // the overlapping stretch. In the example, the [4,6] piece has its
                            // midpoint at 5, which sits on the overlap, so it is dropped and the
                            // two outer pieces are kept.
                            Point3d midSegPoint = segm.PointAtNormalizedLength(0.5);
                            var trCrv = seg.Trim(overlapEvent.OverlapA);
                            trCrv.ClosestPoint(midSegPoint, out var crvClosestPoint);
                            if (trCrv.PointAt(crvClosestPoint).DistanceTo(midSegPoint) > tol)
                                elabSegments.Add(segm);
                        }
                        // The overlapping segment is never added whole; only its surviving pieces
                        // go into the result.
                        addSeg = false;
                    }
                }
                if (addSeg)
                    elabSegments.Add(seg);
            }
            segments = elabSegments;
            elabSegments = new List<Curve>();
            for (var segInd = 0; segInd < segments.Count; segInd++)
            {
                Curve seg = segments[segInd];
                int intCount = 0;
                for (var indOtherBTCN = 0; indOtherBTCN < segments.Count; indOtherBTCN++)
                {
                    if (segInd == indOtherBTCN)
                        continue;
                    var intersections = Intersection.CurveCurve(seg, segments[indOtherBTCN], tol, tol);
                    if (intersections.Count > 0)
                        intCount++;
                }
                // A segment that meets four or more other segments is treated as an inner
                // connection and removed. Each other segment counts once, however many events it
                // has with this one.
                if (intCount < 4)
                {
                    elabSegments.Add(seg);
                }
            }
            // A lone open segment is returned as is. Otherwise each joined curve is simplified
            // with the model angle tolerance; when Simplify returns null, the joined curve is used
            // unchanged.
            if (elabSegments.Count() == 1 && !elabSegments[0].IsClosed)
                return elabSegments.ToArray();
            else
                return Curve.JoinCurves(elabSegments, tol).SelectMany(j => (((Curve)j.ToNurbsCurve()).Simplify(CurveSimplifyOptions.All, tol, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) ?? j).DuplicateSegments()).ToArray();
        }
        /// <summary>
        /// Needs at least four curves ordered around a loop. It takes the corners between pairs
        /// 0-1, 1-2, 2-3 and 3-0 and returns the centre of their axis-aligned bounding box, which
        /// is not the same as their centroid.
        /// </summary>
        private static Point3d getCenterPtType3(Curve[] partCrvs)
        {
            double tol = 0.1;
            BoundingBox bbox = BoundingBox.Unset;
            var firstIntersCurveIntersections = Intersection.CurveCurve(partCrvs[0], partCrvs[1], tol, tol);
            Point3d p0;
            try
            {
                // A point event gives the corner directly; an overlap gives the point at the
                // overlap's start on the first curve.
                p0 = firstIntersCurveIntersections[0].IsPoint ? firstIntersCurveIntersections[0].PointA : partCrvs[0].PointAt(firstIntersCurveIntersections[0].OverlapA.T0);
            }
            catch
            {
                // Used when reading the first event fails, as when the curves do not meet within
                // tol. The corner becomes the midpoint between the two nearest endpoints.
                var (c2Tv, c2Pov, c3Tv, c3Pov) = GetClosestPointTangents(partCrvs[0], partCrvs[1]);
                p0 = (c2Pov + c3Pov) / 2;
            }
            var secondIntersCurveIntersections = Intersection.CurveCurve(partCrvs[1], partCrvs[2], tol, tol);
            Point3d p1;
            try
            {
                p1 = secondIntersCurveIntersections[0].IsPoint ? secondIntersCurveIntersections[0].PointA : partCrvs[1].PointAt(secondIntersCurveIntersections[0].OverlapA.T0);
            }
            catch
            {
                var (c2Tv, c2Pov, c3Tv, c3Pov) = GetClosestPointTangents(partCrvs[1], partCrvs[2]);
                p1 = (c2Pov + c3Pov) / 2;
            }
            var thirdIntersCurveIntersections = Intersection.CurveCurve(partCrvs[2], partCrvs[3], tol, tol);
            Point3d p2;
            try
            {
                p2 = thirdIntersCurveIntersections[0].IsPoint ? thirdIntersCurveIntersections[0].PointA : partCrvs[2].PointAt(thirdIntersCurveIntersections[0].OverlapA.T0);
            }
            catch
            {
                var (c2Tv, c2Pov, c3Tv, c3Pov) = GetClosestPointTangents(partCrvs[2], partCrvs[3]);
                p2 = (c2Pov + c3Pov) / 2;
            }
            var fourthIntersCurveIntersections = Intersection.CurveCurve(partCrvs[3], partCrvs[0], tol, tol);
            Point3d p3;
            try
            {
                p3 = fourthIntersCurveIntersections[0].IsPoint ? fourthIntersCurveIntersections[0].PointA : partCrvs[3].PointAt(fourthIntersCurveIntersections[0].OverlapA.T0);
            }
            catch
            {
                var (c2Tv, c2Pov, c3Tv, c3Pov) = GetClosestPointTangents(partCrvs[3], partCrvs[0]);
                p3 = (c2Pov + c3Pov) / 2;
            }

            Curve polyAtExt = new Polyline(new Point3d[] { p0, p1, p2, p3 }).ToNurbsCurve();
            var centerPt = polyAtExt.GetBoundingBox(true).Center;
            return centerPt;
        }
        /// <summary>
        /// Measures the four endpoint-to-endpoint distances and returns the point and tangent at
        /// the closest pair, current first. Ties go to the first match in the order start-start,
        /// start-end, end-start, end-end.
        /// </summary>
        internal static (Vector3d, Point3d, Vector3d, Point3d) GetClosestPointTangents(Curve current, Curve next)
        {
            var sS = current.PointAtStart.DistanceTo(next.PointAtStart);
            var sE = current.PointAtStart.DistanceTo(next.PointAtEnd);
            var eS = current.PointAtEnd.DistanceTo(next.PointAtStart);
            var eE = current.PointAtEnd.DistanceTo(next.PointAtEnd);
            if (sS == new[] { sS, sE, eS, eE }.Min())
                return (current.TangentAtStart, current.PointAtStart, next.TangentAtStart, next.PointAtStart);
            else if (sE == new[] { sS, sE, eS, eE }.Min())
                return (current.TangentAtStart, current.PointAtStart, next.TangentAtEnd, next.PointAtEnd);
            else if (eS == new[] { sS, sE, eS, eE }.Min())
                return (current.TangentAtEnd, current.PointAtEnd, next.TangentAtStart, next.PointAtStart);
            else
                return (current.TangentAtEnd, current.PointAtEnd, next.TangentAtEnd, next.PointAtEnd);
        }
        /// <summary>
        /// Picks must be Brep faces, since each surface is cast to BrepFace before its face is
        /// copied.
        /// </summary>
        internal static void genType5(ObjRef[] upsideRefs, ObjRef[] sideRefs, ObjRef[] bottomRefs, Type5Data type5Data, bool isTransversal)
        {
            Plane cs = Plane.WorldYZ;
            RhinoDoc rd = RhinoDoc.ActiveDoc;
            double tol = .1;
            int startPos = type5Data.startPos;
            int frameNum = type5Data.frameNum;
            int frameSpace = type5Data.frameSpace;
            double partThickness = type5Data.partThickness;
            bool addFrameFlatbared = type5Data.addFlatbarToFrames;
            // Sets the class-level frameMaterial, which the later frame steps can read.
            frameMaterial = type5Data.material;
            var upsideSrfs = upsideRefs.Select(r => r.Surface()).ToArray();
            var sideSrfs = sideRefs.Select(r => r.Surface()).ToArray();
            var bottomSrfs = bottomRefs.Select(r => r.Surface()).ToArray();

            var upsideBreps = upsideSrfs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            var sideBreps = sideSrfs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            var bottomBreps = bottomSrfs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();

            List<Guid> framesIds = new List<Guid>();
            Dictionary<Guid, Curve> jolliesCenters = new Dictionary<Guid, Curve>();
            int strType = 0;
            // Runs frameNum times, stepping by frameSpace. For example, startPos 100, frameNum 3
            // and frameSpace 50 give positions 100, 150 and 200. It runs no times when frameNum or
            // frameSpace is zero or negative.
            for (var pos = startPos; pos < startPos + frameNum * frameSpace; pos += frameSpace)
            {
                // strType is passed by ref, so a value set at one position carries over to the
                // next. Positions that return no curves are skipped.
                var (partCrvs, partCrvPreCleanJolly) = getType5CurvesAtPos(pos, tol, ref strType, upsideBreps, sideBreps, bottomBreps, type5Data, rd, isTransversal);
                if (partCrvs == null)
                    continue;
                // Only the first planar Brep built from the outline becomes the part.
                Brep partBrep = Brep.CreatePlanarBreps(partCrvs, tol)[0];
                var partBrepFaceDup = partBrep.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                var thisPartId = rd.Objects.AddBrep(partBrep);
                framesIds.Add(thisPartId);
                // Each part's document id is keyed to the first curve from before the jolly
                // cleanup, so later steps can find that curve for the part.
                jolliesCenters.Add(thisPartId, partCrvPreCleanJolly[0]);
            }
            // The define flag picks between defining the frames, with optional flatbars, and
            // building solid frames of partThickness.
            if (type5Data.define)
                defineFrames(framesIds, rd, partThickness, addFrameFlatbared, new List<Dictionary<Guid, Curve>>() { jolliesCenters }, tol, type5Data.fbType);
            else
                createSolidFrames(framesIds, rd, partThickness);

            return;
        }

    }
}
