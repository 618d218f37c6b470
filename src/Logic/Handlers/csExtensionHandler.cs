/*
 * Grows a single-face Brep outward past one chosen edge by a given distance. ExtendSurface first
 * swaps the given curve for the Brep's own nearest edge. It then builds an enlarged copy of the
 * face's surface and offsets that edge across it, away from the face. Next it turns the two edges
 * meeting the chosen edge into side curves that run out to the offset edge. These curves and the
 * remaining edges form a loop that splits the enlarged surface, and the piece nearest the old edge
 * is returned. Only Faces[0] is read, and most geometric steps use a fixed 0.1 tolerance.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal class csExtensionHandler
    {
        /// <summary>
        /// The order matters: the edge is snapped first so later intersection and overlap tests
        /// compare against the Brep's real edge geometry. The enlarged surface must exist before
        /// the offset, because the offset is taken on it. extValue is a distance in model units.
        /// </summary>
        internal static Brep ExtendSurface(Brep currentBrep, Curve edgeCrv, double extValue)
        {
            edgeCrv = getNewEdgeCrv(currentBrep, edgeCrv);

            Surface untrimmedSrf = getUntrimmedSrf(currentBrep, edgeCrv, extValue);
            Curve extendedEdgeCrv = getExtendedEdgeCrv(untrimmedSrf, edgeCrv, extValue, currentBrep);
            
            Brep nsrf = getExtendedSrf(currentBrep, untrimmedSrf, edgeCrv, extendedEdgeCrv, extValue);
            
            return nsrf;
        }

        /// <summary>
        /// Measures the distance from each Brep edge to the midpoint of edgeCrv and returns the
        /// closest edge. For example, edges at distances 0.0 and 3.2 give the first edge. With no
        /// edges, FirstOrDefault yields a default tuple, so the result is null.
        /// </summary>
        private static Curve getNewEdgeCrv(Brep currentBrep, Curve edgeCrv)
        {
            Curve[] currentBrepEdges = currentBrep.DuplicateEdgeCurves();
            Point3d edgeCrvMidPt = edgeCrv.PointAtNormalizedLength(0.5);

            List<(Curve c, double tolerance)> closestCrvs = new List<(Curve, double)>();
            foreach(Curve edge in currentBrepEdges)
            {
                edge.ClosestPoint(edgeCrvMidPt, out double param);
                closestCrvs.Add((edge, edge.PointAt(param).DistanceTo(edgeCrvMidPt)));
            }

            Curve newEdgeCrv = closestCrvs.OrderBy(r => r.tolerance).FirstOrDefault().c;

            return newEdgeCrv;
        }

        /// <summary>
        /// Collects the edges that touch the chosen edge, turns them into side curves of the added
        /// strip, and hands everything to getNewSrf for trimming.
        /// </summary>
        private static Brep getExtendedSrf(Brep currentBrep, Surface untrimmedSrf, Curve edgeCrv, Curve extendedEdgeCrv,double extValue)
        {
            Curve[] allCrvs = currentBrep.DuplicateEdgeCurves();
            
            List<Curve> sideCrvs = getToExtendEdges(allCrvs, edgeCrv);
            List<Curve> extSideCrvs = getExtensionSideCrvs(sideCrvs, edgeCrv, extendedEdgeCrv, untrimmedSrf, extValue);

            return getNewSrf(allCrvs, edgeCrv, extSideCrvs, untrimmedSrf, currentBrep);
        }

        /// <summary>
        /// Keeps each edge except those whose first intersection with edgeCrv is an overlap, which
        /// is the edge being replaced. It then adds the new side curves and joins them into the
        /// cutting loop. Only the first intersection event's overlap flag is checked.
        /// </summary>
        private static Brep getNewSrf(Curve[] edges, Curve edgeCrv,List<Curve> extSideCrvs, Surface untrimmedSrf, Brep currentBrep)
        {
            List<Curve> validEdges = new List<Curve>();
            foreach (Curve edge in edges)
            {
                var events = Intersection.CurveCurve(edge, edgeCrv, 0.1, 0.1);
                if (events.Count != 0)
                {
                    if (events.First().IsOverlap)
                        continue;
                    else
                        validEdges.Add(edge);
                }
                else
                    validEdges.Add(edge);
            }
            
            validEdges.AddRange(extSideCrvs);
            Curve[] joinedCrv = Curve.JoinCurves(validEdges, 0.1);
            
            Point3d edgeCrvMidPt = edgeCrv.PointAtNormalizedLength(0.5);
            // Of the pieces the split produces, the one whose closest point lies nearest the old
            // edge's midpoint is the original face plus the new strip. First throws if the split
            // yields nothing.
            var closestSrf = untrimmedSrf.ToBrep().Split(joinedCrv, 0.1).OrderBy(r => r.ClosestPoint(edgeCrvMidPt).DistanceTo(edgeCrvMidPt)).First();


            return closestSrf;
        }

        /// <summary>
        /// Reads sideCrvs[0] and sideCrvs[1], so at least two side edges are needed. Each corner is
        /// where a side edge meets edgeCrv. The tangent at that corner is flipped toward the
        /// extended edge by getLineExtendVecs.
        /// </summary>
        private static List<Curve> getExtensionSideCrvs(List<Curve> sideCrvs, Curve edgeCrv, Curve extendedEdgeCrv, Surface untrimmedSrf, double extValue)
        {
            Point3d interPt1 = Intersection.CurveCurve(sideCrvs[0], edgeCrv, 0.1, 0.1).First().PointA;
            Point3d interPt2 = Intersection.CurveCurve(sideCrvs[1], edgeCrv, 0.1, 0.1).First().PointA;
            sideCrvs[0].ClosestPoint(interPt1, out double param1);
            sideCrvs[1].ClosestPoint(interPt2, out double param2);
            Vector3d v1 = sideCrvs[0].TangentAt(param1);
            Vector3d v2 = sideCrvs[1].TangentAt(param2);
            (v1, v2) = getLineExtendVecs(v1, v2, interPt1, interPt2, extendedEdgeCrv);



            // The side lines are first drawn 1.1 × extValue long and, if that attempt throws
            // anything, redrawn 2 × extValue long. With extValue 5, that is 5.5 and then 10.
            double coef = 1.1;
            try
            {
                return getProjectedSideCrvs(v1, v2, interPt1, interPt2, extendedEdgeCrv, extValue, untrimmedSrf, coef);
            }
            catch
            {
                coef = 2;
                return getProjectedSideCrvs(v1, v2, interPt1, interPt2, extendedEdgeCrv, extValue, untrimmedSrf, coef);

            }
        }

        /// <summary>
        /// Draws a straight line from each corner and projects it onto the enlarged surface,
        /// keeping the longest projected piece. Each projected side curve is paired with the half
        /// of the extended edge nearer to it. If the two cross, both are trimmed at the crossing;
        /// if not, a bridging piece closes the gap. The result holds four to six curves.
        /// </summary>
        private static List<Curve> getProjectedSideCrvs(Vector3d v1, Vector3d v2,Point3d intPt1, Point3d intPt2, Curve extendedEdgeCrv,double extValue, Surface untrimmedSrf, double coef)
        {
            Curve lineDir1 = new Line(intPt1, v1, extValue * coef).ToNurbsCurve();
            Curve lineDir2 = new Line(intPt2, v2, extValue * coef).ToNurbsCurve();

            Brep untrimmedBrep = untrimmedSrf.ToBrep();
            var lineMid1 = lineDir1.PointAtNormalizedLength(0.5);
            var lineMid2 = lineDir2.PointAtNormalizedLength(0.5);

            untrimmedSrf.ClosestPoint(lineMid1, out double xParamLine1, out double yParamLine1);
            untrimmedSrf.ClosestPoint(lineMid2, out double xParamLine2, out double yParamLine2);

            Point3d srfPtLine = untrimmedSrf.PointAt(xParamLine1, yParamLine1);
            Point3d srfPtLine2 = untrimmedSrf.PointAt(xParamLine2, yParamLine2);

            // The projection direction runs from the line's midpoint to its closest surface point.
            // When the midpoint already lies on the surface (gap under 0.00001), that vector is
            // near zero, so the reversed surface normal is used instead.
            Vector3d projectDir1 = (srfPtLine - lineMid1).Length < 0.00001? -untrimmedSrf.NormalAt(xParamLine1, yParamLine1) : srfPtLine - lineMid1;
            Vector3d projectDir2 = (srfPtLine2 - lineMid2).Length < 0.00001? -untrimmedSrf.NormalAt(xParamLine2, yParamLine2) : srfPtLine2 - lineMid2;

            Curve projectedSideCrv1 = Curve.ProjectToBrep(lineDir1, untrimmedBrep, projectDir1, 0.1).OrderByDescending(r => r.GetLength()).FirstOrDefault();
            Curve projectedSideCrv2 = Curve.ProjectToBrep(lineDir2, untrimmedBrep, projectDir2, 0.1).OrderByDescending(r => r.GetLength()).FirstOrDefault();

            var splittedCrv = getExtendedEdgeCrvSplits(extendedEdgeCrv, projectedSideCrv1, projectedSideCrv2);
            Curve extCrv = splittedCrv.ExtendedEdgeCrv;
            Curve extCrv2 = splittedCrv.ExtendedEdgeCrv2;

            var events = Intersection.CurveCurve(projectedSideCrv1, extCrv, 0.1, 0.1);
            var events2 = Intersection.CurveCurve(projectedSideCrv2, extCrv2, 0.1, 0.1);
            var extendedEdgeCrvMid = extendedEdgeCrv.PointAtNormalizedLength(0.5);

            List<Curve> shape = new List<Curve>();

            // No crossing means the side curve stops short of the extended edge half, so a
            // connecting segment is needed.
            if (events.Count == 0)
                shape.AddRange(getNotIntersectingSideCrvs(projectedSideCrv1, extCrv,untrimmedBrep, extValue, intPt1));
            else
                shape.AddRange(getIntersectingSideCrvs(events, projectedSideCrv1, extCrv, intPt1, extendedEdgeCrvMid));

            if (events2.Count == 0)
                shape.AddRange(getNotIntersectingSideCrvs(projectedSideCrv2, extCrv2, untrimmedBrep, extValue, intPt2));
            else
                shape.AddRange(getIntersectingSideCrvs(events2, projectedSideCrv2, extCrv2, intPt2, extendedEdgeCrvMid));


            return shape;
        }

        /// <summary>
        /// Uses only the first crossing. The projected side curve is cut there and the piece whose
        /// midpoint is nearer the corner is kept. The extended half is cut there too, keeping the
        /// piece nearer the extended edge's midpoint. A null Split result, as when the cut falls at
        /// a curve end, keeps the whole curve.
        /// </summary>
        private static IEnumerable<Curve> getIntersectingSideCrvs(CurveIntersections crvInts, Curve projCrv, Curve extCrv, Point3d projCrvRefPt, Point3d extendedEdgeCrvMid)
        {
            List<Curve> newCrvs = new List<Curve>();
            var interPt = crvInts.First().PointA;
            projCrv.ClosestPoint(interPt, out double projCrvParam);

            var splittedProj = projCrv.Split(projCrvParam);
            if (splittedProj == null)
                newCrvs.Add(projCrv);
            else
                newCrvs.Add(splittedProj.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(projCrvRefPt)).First());


            extCrv.ClosestPoint(interPt, out double extCrvParam);

            var splittedExt = extCrv.Split(extCrvParam);
            if (splittedExt == null)
                newCrvs.Add(extCrv);
            else
                newCrvs.Add(splittedExt.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(extendedEdgeCrvMid)).First());

            return newCrvs;
        }

        private static IEnumerable<Curve> getNotIntersectingSideCrvs(Curve projSideCrv, Curve extCrv,  Brep untrimmedBrep, double extValue, Point3d edgeIntPt)
        {

            Point3d projSideCrvMidPt = projSideCrv.PointAtNormalizedLength(0.5);

            Point3d extCrvEndPt = extCrv.PointAtStart.DistanceTo(projSideCrvMidPt) < extCrv.PointAtEnd.DistanceTo(projSideCrvMidPt) ?
                                    extCrv.PointAtStart : extCrv.PointAtEnd;

            Vector3d extCrvEndPtTangentVec = extCrv.PointAtStart.DistanceTo(projSideCrvMidPt) < extCrv.PointAtEnd.DistanceTo(projSideCrvMidPt) ?
                                              extCrv.TangentAtStart : extCrv.TangentAtEnd;
            
            Point3d extCrvEndPt1 = new Point3d(extCrvEndPt);
            Point3d extCrvEndPt2 = new Point3d(extCrvEndPt);
            extCrvEndPt1.Transform(Transform.Translation(extCrvEndPtTangentVec));
            extCrvEndPt2.Transform(Transform.Translation(-extCrvEndPtTangentVec));

            Vector3d extDir = extCrvEndPt1.DistanceTo(projSideCrvMidPt) < extCrvEndPt2.DistanceTo(projSideCrvMidPt) ?
                extCrvEndPtTangentVec : -extCrvEndPtTangentVec;

            Curve newExtLine = new Line(extCrvEndPt, extDir, extValue * 2).ToNurbsCurve();

            var untrimmedBrepSrf = untrimmedBrep.Faces[0];
            untrimmedBrepSrf.ClosestPoint(edgeIntPt, out double xparam, out double yparam);
            var projectedCrv = Curve.ProjectToBrep(newExtLine, untrimmedBrep, -untrimmedBrepSrf.NormalAt(xparam, yparam), 0.1).OrderByDescending(r => r.GetLength()).FirstOrDefault();

            var events = Intersection.CurveCurve(projectedCrv, projSideCrv, 0.1, 0.1);

            List<Curve> retCrvs = new List<Curve>();
            retCrvs.Add(extCrv);

            var interPt = events.First().PointA;

            projectedCrv.ClosestPoint(interPt, out double thirdSegParam);

            retCrvs.Add(projectedCrv.Split(thirdSegParam).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(extCrvEndPt)).First());

            projSideCrv.ClosestPoint(interPt, out double fourthSegParam);
            retCrvs.Add(projSideCrv.Split(fourthSegParam).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(edgeIntPt)).First());

            return retCrvs;
        }

        /// <summary>
        /// Cuts the extended edge at the parameter of its length midpoint. The half whose midpoint
        /// is nearer projCrv1's midpoint is returned first, so each side curve gets its own half.
        /// Only projCrv1 decides the order.
        /// </summary>
        private static (Curve ExtendedEdgeCrv, Curve ExtendedEdgeCrv2) getExtendedEdgeCrvSplits(Curve extendedEdgeCrv, Curve projCrv1, Curve projCrv2)
        {
            Point3d extendedEdgeCrvMid = extendedEdgeCrv.PointAtNormalizedLength(0.5);
            extendedEdgeCrv.ClosestPoint(extendedEdgeCrvMid, out double param);
            Curve[] splittedCurves = extendedEdgeCrv.Split(param);

            Point3d projCrvPt1 = projCrv1.PointAtNormalizedLength(0.5);
            Point3d projCrvPt2 = projCrv2.PointAtNormalizedLength(0.5);

            Point3d projSplittedMid = splittedCurves[0].PointAtNormalizedLength(0.5);
            Point3d projSplitted2Mid = splittedCurves[1].PointAtNormalizedLength(0.5);


            return projCrvPt1.DistanceTo(projSplittedMid) < projCrvPt1.DistanceTo(projSplitted2Mid) ? 
                (splittedCurves[0], splittedCurves[1]) : (splittedCurves[1], splittedCurves[0]);
        }

        /// <summary>
        /// For each corner, the tangent or its negative is kept, whichever moves the corner closer
        /// to the end of the extended edge nearest that corner. For example, a corner at (0,0,0)
        /// with v = (0,1,0) and a nearest end at (0,5,0) gives distances 4 and 6, so +v is kept.
        /// </summary>
        private static (Vector3d v1, Vector3d v2) getLineExtendVecs(Vector3d v1, Vector3d v2, Point3d intPt1, Point3d intPt2, Curve extendedEdgeCrv)
        {
            Point3d pt1 = new Point3d(intPt1);
            Point3d pt2 = new Point3d(intPt1);
            Point3d pt3 = new Point3d(intPt2);
            Point3d pt4 = new Point3d(intPt2);
            pt1.Transform(Transform.Translation(v1));          
            pt2.Transform(Transform.Translation(-v1));
            pt3.Transform(Transform.Translation(v2));
            pt4.Transform(Transform.Translation(-v2));

            Point3d extEndPt1 = extendedEdgeCrv.PointAtStart.DistanceTo(intPt1) < extendedEdgeCrv.PointAtEnd.DistanceTo(intPt1) ? extendedEdgeCrv.PointAtStart : extendedEdgeCrv.PointAtEnd;
            Point3d extEndPt2 = extendedEdgeCrv.PointAtStart.DistanceTo(intPt2) < extendedEdgeCrv.PointAtEnd.DistanceTo(intPt2) ? extendedEdgeCrv.PointAtStart : extendedEdgeCrv.PointAtEnd;

            var dir = pt1.DistanceTo(extEndPt1) < pt2.DistanceTo(extEndPt1) ? v1 : -v1;

            var dir2 = pt3.DistanceTo(extEndPt2) < pt4.DistanceTo(extEndPt2) ? v2 : -v2;
            return (dir, dir2);
        }

        /// <summary>
        /// Keeps edges that meet edgeCrv without overlapping it, meaning its neighbours at the two
        /// ends. If the count is not exactly two, as when a side is split into several edges, the
        /// edges are joined and simplified with the active document's angle tolerance. The pass is
        /// then repeated on the resulting segments, whose count is returned unchecked. This needs
        /// RhinoDoc.ActiveDoc.
        /// </summary>
        private static List<Curve> getToExtendEdges(Curve[] edges, Curve edgeCrv)
        {
            List<Curve> sideEdges = new List<Curve>();
            
            foreach (Curve edge in edges)
            {
                var events = Intersection.CurveCurve(edge, edgeCrv, 0.1, 0.1);
                if (events.Count == 0)
                    continue;

                if (events[0].IsOverlap)
                    continue;

                sideEdges.Add(edge);

            }

            if (sideEdges.Count != 2)
            {
                sideEdges.Clear();
                edges = Curve.JoinCurves(edges, 0.1)[0].Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians).DuplicateSegments();
                foreach (Curve edge in edges)
                {

                    var events = Intersection.CurveCurve(edge, edgeCrv, 0.1, 0.1);
                    if (events.Count == 0)
                        continue;

                    if (events[0].IsOverlap)
                        continue;

                    sideEdges.Add(edge);

                }
            }
            return sideEdges;
        }

        /// <summary>
        /// Offsets the edge by extValue both ways on the enlarged surface and keeps the first curve
        /// from each non-empty result. Of those, the one whose midpoint lies farthest from the
        /// face's centroid is the outward offset. First throws if both offsets fail.
        /// </summary>
        private static Curve getExtendedEdgeCrv(Surface untrimmedSrf, Curve edgeCrv, double extValue, Brep currentBrep)
        {
            var newCrv1 = edgeCrv.OffsetOnSurface(untrimmedSrf, extValue, 0.1);
            var newCrv2 = edgeCrv.OffsetOnSurface(untrimmedSrf, -extValue, 0.1);

            List<Curve> newCrvs = new List<Curve>();

            if(newCrv1 != null)
                if(newCrv1.Count() > 0)
                    newCrvs.Add(newCrv1.First());

            if (newCrv2 != null)
                if (newCrv2.Count() > 0)
                    newCrvs.Add(newCrv2.First());

            // On a curved face the area centroid can lie off the surface, so it is pulled onto the
            // Brep before the distance comparison.
            Point3d centroid = AreaMassProperties.Compute(currentBrep).Centroid;
            centroid = currentBrep.ClosestPoint(centroid);
            
            return newCrvs.OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(centroid)).First();
        }

        /// <summary>
        /// Extends the face's surface smoothly by 2 × extValue on each of its four parameter sides.
        /// With extValue 5, each side grows by 10. This covers the offset (extValue) and the
        /// longest side lines (2 × extValue).
        /// </summary>
        private static Surface getUntrimmedSrf(Brep currentBrep, Curve edgeCrv, double extValue)
        {
            double coef = 2;
            var exSrf = ((Surface)(currentBrep.Faces[0].DuplicateFace(true).Faces[0])).Extend(IsoStatus.East, coef * extValue, true);
            
            exSrf = exSrf.Extend(IsoStatus.West, coef * extValue, true);
            
            exSrf = exSrf.Extend(IsoStatus.North, coef * extValue, true);
            
            exSrf = exSrf.Extend(IsoStatus.South, coef * extValue, true);

            return exSrf;
        }

        /// <summary>
        /// Finds the face parameters closest to edgePt and reports which side of the face's
        /// parameter domain they are nearest.
        /// </summary>
        internal static IsoStatus getIsoStatus(Point3d edgePt, Brep srfBrep)
        {
            var face = srfBrep.Faces[0];
            face.ClosestPoint(edgePt, out double xparam, out double yparam);

            var isoStatus = face.ClosestSide(xparam, yparam);
            return isoStatus;
        }
    }
}
