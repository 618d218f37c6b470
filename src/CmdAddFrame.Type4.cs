/*
 * Builds one Type 4 frame outline at an X position from three groups of part breps. Each group is
 * sliced with a YZ plane and joined into one section curve per part, and a center point is taken
 * from the pairwise crossings of those curves. Each part is offset by A, B or C, adjacent offsets
 * are rounded with R1–R3, the straight runs between the arcs are trimmed, and corner cutouts of
 * radius R5 are cut. processType4Pos turns the outline into a planar brep in the document and
 * records three open arc-plus-line reference curves keyed by the new object id. createSolidFrames
 * later thickens each recorded face toward a settings point and deletes the planar originals.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Returns (null, null) when any part group has no section at this position. Otherwise it
        /// returns the joined outline curves and three open curves, each one corner arc joined to
        /// its following line. The static frameMaterial is set as a side effect, and exceptions
        /// thrown during the retry path propagate to the caller.
        /// </summary>
        internal static (Curve[] partBreps, Curve[] partAtoOffsetCrvs) getType4CurvesAtPos(
    int pos, double tol,
    ref int frameCounter,
    Brep[] part1Breps, Brep[] part2Breps, Brep[] part3Breps,
    Type4Data type4Data,
    RhinoDoc doc)
        {
            // --- 1. Extract Data ---
            double A = type4Data.A;
            double B = type4Data.B;
            double C = type4Data.C;
            double R1 = type4Data.R1;
            double R2 = type4Data.R2;
            double R3 = type4Data.R3;
            double R5 = type4Data.R5;
            double partThickness = type4Data.partThickness;
            bool addFlatbarToFrames = type4Data.addFlatbarToFrames;

            // Material set here for global Create call (used for database assigning later)
            frameMaterial = type4Data.material;

            // Incremented before the intersection checks, so a skipped position still uses a
            // number, and the skip log reports it.
            frameCounter++;

            // The YZ plane moved to x = pos cuts every part square to the X axis; pos = 1200 puts
            // the plane origin at (1200, 0, 0).
            Plane plane = Plane.WorldYZ;
            plane.Translate(new Vector3d(new Point3d(pos, 0, 0)));

            // Empty starting arrays let each loop accumulate with LINQ Union, which appends the
            // new section curves and skips any already present under default equality.
            Curve[] pt1Crv = new Curve[0], pt2Crv = new Curve[0], pt3Crv = new Curve[0];

            // --- 2. Intersect Parts with Plane ---
            foreach (var part1Brep in part1Breps)
            {
                Curve[] part1CrvA;
                Point3d[] pts;
                Rhino.Geometry.Intersect.Intersection.BrepPlane(part1Brep, plane, tol, out part1CrvA, out pts);
                pt1Crv = pt1Crv.Union(part1CrvA).ToArray();
            }
            foreach (var part2Brep in part2Breps)
            {
                Curve[] part2CrvA;
                Point3d[] pts;
                Rhino.Geometry.Intersect.Intersection.BrepPlane(part2Brep, plane, tol, out part2CrvA, out pts);
                pt2Crv = pt2Crv.Union(part2CrvA).ToArray();
            }
            foreach (var part3Brep in part3Breps)
            {
                Curve[] part3CrvA;
                Point3d[] pts;
                Rhino.Geometry.Intersect.Intersection.BrepPlane(part3Brep, plane, tol, out part3CrvA, out pts);
                pt3Crv = pt3Crv.Union(part3CrvA).ToArray();
            }

            // A null or empty section for any of the three parts means this frame cannot be built,
            // so it is logged and skipped.
            if (pt1Crv == null || pt2Crv == null || pt3Crv == null)
            {
                csLogger.log("Passing frame " + frameCounter + " since selected parts not intersecting at the frame position " + pos);
                return (null, null);
            }

            if (pt1Crv.Count() == 0 || pt2Crv.Count() == 0 || pt3Crv.Count() == 0)
            {
                csLogger.log("Passing frame " + frameCounter + " since selected parts not intersecting at the frame position " + pos);
                return (null, null);
            }

            // --- 3. Clean and Join ---
            pt1Crv = cleanMidConnectionCrvs(pt1Crv, tol);
            pt2Crv = cleanMidConnectionCrvs(pt2Crv, tol);
            pt3Crv = cleanMidConnectionCrvs(pt3Crv, tol);

            // Only the first joined curve is kept per part, so section pieces that fail to join
            // within tol are dropped from the frame.
            var partACrv = Curve.JoinCurves(pt1Crv, tol)[0];
            var partBCrv = Curve.JoinCurves(pt2Crv, tol)[0];
            var partCCrv = Curve.JoinCurves(pt3Crv, tol)[0];

            // DuplicateSegments splits a joined polycurve into its pieces; when it returns
            // nothing, the whole curve stands as the single segment.
            pt1Crv = partACrv.DuplicateSegments();
            if (pt1Crv.Count() == 0) pt1Crv = new Curve[] { partACrv };

            pt2Crv = partBCrv.DuplicateSegments();
            if (pt2Crv.Count() == 0) pt2Crv = new Curve[] { partBCrv };

            pt3Crv = partCCrv.DuplicateSegments();
            if (pt3Crv.Count() == 0) pt3Crv = new Curve[] { partCCrv };

            // The center point is derived from where the three joined sections meet pairwise and
            // later decides which side of each offset, arc and cutout is kept.
            Point3d centerPt = getCenterPtType4(new Curve[] { partACrv, partBCrv, partCCrv });

            // The three results hold the crossings of sections A–B, B–C and C–A, in that order.
            var ACSecInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(partACrv, partBCrv, tol, tol);
            var BDSecInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(partBCrv, partCCrv, tol, tol);
            var CASecInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(partCCrv, partACrv, tol, tol);

            // --- 4. Generate Offsets ---
            Curve offA_open, offB_open, offC_open;
            Curve arcAB, arcBC, arcCA;
            // The first attempt offsets the segment lists. If any offset or arc step throws, the
            // catch repeats the work with the whole joined curves, and a second failure
            // propagates.
            try
            {
                offA_open = getFinalOffsetCrv(pt1Crv, centerPt, plane, A, tol);
                offB_open = getFinalOffsetCrv(pt2Crv, centerPt, plane, B, tol);
                offC_open = getFinalOffsetCrv(pt3Crv, centerPt, plane, C, tol);

                // Arcs
                arcAB = getArcBetweenPartOffsetType4(offA_open, offB_open, R1, tol, centerPt, Rhino.Geometry.Point3d.Unset, Rhino.Geometry.Point3d.Unset);
                arcBC = getArcBetweenPartOffsetType4(offB_open, offC_open, R2, tol, centerPt, Rhino.Geometry.Point3d.Unset, Rhino.Geometry.Point3d.Unset);
                arcCA = getArcBetweenPartOffsetType4(offC_open, offA_open, R3, tol, centerPt, Rhino.Geometry.Point3d.Unset, Rhino.Geometry.Point3d.Unset);
            }
            catch
            {
                // Retry with the joined curves instead of their segments
                pt1Crv = new Curve[] { partACrv };
                pt2Crv = new Curve[] { partBCrv };
                pt3Crv = new Curve[] { partCCrv };

                offA_open = getFinalOffsetCrv(pt1Crv, centerPt, plane, A, tol);
                offB_open = getFinalOffsetCrv(pt2Crv, centerPt, plane, B, tol);
                offC_open = getFinalOffsetCrv(pt3Crv, centerPt, plane, C, tol);

                arcAB = getArcBetweenPartOffsetType4(offA_open, offB_open, R1, tol, centerPt, Rhino.Geometry.Point3d.Unset, Rhino.Geometry.Point3d.Unset);
                arcBC = getArcBetweenPartOffsetType4(offB_open, offC_open, R2, tol, centerPt, Rhino.Geometry.Point3d.Unset, Rhino.Geometry.Point3d.Unset);
                arcCA = getArcBetweenPartOffsetType4(offC_open, offA_open, R3, tol, centerPt, Rhino.Geometry.Point3d.Unset, Rhino.Geometry.Point3d.Unset);
            }

            // Each offset is trimmed between the two arcs that touch it: A lies between arcAB and
            // arcCA, B between arcBC and arcAB, and C between arcCA and arcBC.
            Curve lineAB = getLineBetweenArcs(offA_open, arcAB, arcCA, tol); // Logic: arcAB connects A and B, arcCA connects C and A
            Curve lineBC = getLineBetweenArcs(offB_open, arcBC, arcAB, tol);
            Curve lineCA = getLineBetweenArcs(offC_open, arcCA, arcBC, tol);

            // --- 5. Curves to cut out from ---
            Curve toOffsetCrvA = getToOffsetCrv(pt1Crv, centerPt, tol);
            Curve toOffsetCrvB = getToOffsetCrv(pt2Crv, centerPt, tol);
            Curve toOffsetCrvC = getToOffsetCrv(pt3Crv, centerPt, tol);

            // --- 6. Calculate Cutouts ---
            Curve count_seg1 = getCutoutArc(
                toOffsetCrvA,
                toOffsetCrvB,
                partACrv,
                partBCrv,
                CASecInts,
                BDSecInts,
                tol,
                plane, R5, centerPt, null
            );

            Curve count_seg2 = getCutoutArc(
                toOffsetCrvB,
                toOffsetCrvC,
                partBCrv,
                partCCrv,
                ACSecInts,
                CASecInts,
                tol,
                plane, R5, centerPt, null
            );

            Curve count_seg3 = getCutoutArc(
                toOffsetCrvC,
                toOffsetCrvA,
                partCCrv,
                partACrv,
                BDSecInts,
                CASecInts,
                tol,
                plane, R5, centerPt, null
            );

            // --- 7. Final Side Line Generation ---
            Curve sl1 = getSecSideLine(toOffsetCrvA, count_seg1, count_seg3, tol);
            Curve sl2 = getSecSideLine(toOffsetCrvB, count_seg2, count_seg1, tol);
            Curve sl3 = getSecSideLine(toOffsetCrvC, count_seg3, count_seg2, tol);

            // --- 8. Combine ---
            var joinedCrvs = Curve.JoinCurves(new Curve[] {
        arcAB, arcBC, arcCA, lineAB, lineBC, lineCA,
        sl1, sl2, sl3,
        count_seg1, count_seg2, count_seg3
    }, tol);

            // For fillets (open lines)
            var joinedFB1 = Curve.JoinCurves(new Curve[] { arcAB, lineAB }, tol)[0];
            var joinedFB2 = Curve.JoinCurves(new Curve[] { arcBC, lineBC }, tol)[0];
            var joinedFB3 = Curve.JoinCurves(new Curve[] { arcCA, lineCA }, tol)[0];

            return (joinedCrvs, new Curve[] { joinedFB1, joinedFB2, joinedFB3 });
        }
        /// <summary>
        /// Builds and records one frame. Any exception, including the one caused by a skipped
        /// position's null curves, is swallowed, so a failed position adds nothing to guids or the
        /// three dictionaries.
        /// </summary>
        private static void processType4Pos(int pos, double tol, ref int frameCounter, Brep[] part1Breps, Brep[] part2Breps, Brep[] part3Breps, ref List<Guid> guids, ref Dictionary<Guid, Curve> fbRefCrvsToMove, ref Dictionary<Guid, Curve> fbRefCrvsToMove2, ref Dictionary<Guid, Curve> fbRefCrvsToMove3, Type4Data type4Data, RhinoDoc doc)
        {
            try
            {
                var processedData = getType4CurvesAtPos(pos, tol, ref frameCounter, part1Breps, part2Breps, part3Breps, type4Data, doc);
                var frameCurve = processedData.partBreps;
                var flatbarReference = processedData.partAtoOffsetCrvs;
                // Only the first planar brep made from the outline is added to the document.
                var planarBrep = Rhino.Geometry.Brep.CreatePlanarBreps(frameCurve, tol)[0];
                var refBrep = planarBrep.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                Guid id = doc.Objects.AddBrep(planarBrep);
                guids.Add(id);
                // The three dictionaries share the new object id as key, holding reference curves
                // 1, 2 and 3 for that frame.
                fbRefCrvsToMove.Add(id, flatbarReference[0]);
                fbRefCrvsToMove2.Add(id, flatbarReference[1]);
                fbRefCrvsToMove3.Add(id, flatbarReference[2]);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// For every id, this builds a solid offset of the planar face to each side by
        /// partThickness and keeps the one whose bounding-box center lies closer to the settings
        /// point. The planar originals are deleted only after all solids are added.
        /// </summary>
        internal static void createSolidFrames(List<Guid> guids, RhinoDoc doc, double partThickness)
        {
            // Only X comes from settings. For a face at x = 1200 with thickness 10, the two solids
            // center near x = 1205 and x = 1195; with mastori = 0 the 1195 one is kept, so the
            // frame grows toward that point.
            Point3d mastor = new Point3d(Properties.Settings.Default.mastori, 0.5, 5000);
            foreach (var guid in guids)
            {
                var fSurface = (new ObjRef(guid).Object().Geometry as Brep).Faces[0];
                var testSurf = Brep.CreateFromOffsetFace(fSurface, partThickness, 0.1, false, true);
                var testSurf2 = Brep.CreateFromOffsetFace(fSurface, -1 * partThickness, 0.1, false, true);
                Brep testSurf3;
                if (testSurf.GetBoundingBox(true).Center.DistanceTo(mastor) < testSurf2.GetBoundingBox(true).Center.DistanceTo(mastor))
                    testSurf3 = testSurf;
                else
                    testSurf3 = testSurf2;
                doc.Objects.AddBrep(testSurf3);
            }

            // Deletion is quiet and ignores modes, so locked or hidden planar faces are still
            // removed.
            foreach (var g in guids) doc.Objects.Delete(new ObjRef(g), true, true);
        }

        /// <summary>
        /// Takes the first crossing of each section pair (0–1, 1–2, 2–0), using an overlap's start
        /// when the crossing is an overlap. When there is no crossing, the indexer throws and the
        /// midpoint of the pair's closest points is used instead. The result is the bounding-box
        /// center of the three points, not their average.
        /// </summary>
        internal static Point3d getCenterPtType4(Curve[] partCrvs)
        {
            // This uses a fixed 0.1 tolerance, independent of the tol used by the caller.
            double tol = 0.1;
            var RegionPt1 = BoundingBox.Unset;
            var ptInts12 = Rhino.Geometry.Intersect.Intersection.CurveCurve(partCrvs[0], partCrvs[1], tol, tol);
            Point3d ptInts12PtA;
            try
            {
                ptInts12PtA = ptInts12[0].IsPoint ? ptInts12[0].PointA : (partCrvs[0].PointAt(ptInts12[0].OverlapA.T0));
            }
            catch
            {
                var closestPointsVectorsTangents = GetClosestPointTangents(partCrvs[0], partCrvs[1]);
                var a1dir = closestPointsVectorsTangents.Item1;
                var a1 = closestPointsVectorsTangents.Item2;
                var a2dir = closestPointsVectorsTangents.Item3;
                var a2 = closestPointsVectorsTangents.Item4;
                ptInts12PtA = (a1+a2)/2.0;
            }
            var ptInts23 = Rhino.Geometry.Intersect.Intersection.CurveCurve(partCrvs[1], partCrvs[2], tol, tol);
            Point3d ptInts12PtB;
            try
            {

                ptInts12PtB = ptInts23[0].IsPoint ? ptInts23[0].PointA : (partCrvs[1].PointAt(ptInts23[0].OverlapA.T0));
            }
            catch
            {
                var closestPointsVectorsTangents = GetClosestPointTangents(partCrvs[1], partCrvs[2]);
                var a1dir = closestPointsVectorsTangents.Item1;
                var a1 = closestPointsVectorsTangents.Item2;
                var a2dir = closestPointsVectorsTangents.Item3;
                var a2 = closestPointsVectorsTangents.Item4;
                ptInts12PtB = (a1 + a2) / 2.0;
            }
            var ptInts31 = Rhino.Geometry.Intersect.Intersection.CurveCurve(partCrvs[2], partCrvs[0], tol, tol);
            Point3d ptInts12PtC;
            try
            {

                ptInts12PtC = ptInts31[0].IsPoint ? ptInts31[0].PointA : (partCrvs[2].PointAt(ptInts31[0].OverlapA.T0));
            }
            catch
            {
                var closestPointsVectorsTangents = GetClosestPointTangents(partCrvs[2], partCrvs[0]);
                var a1dir = closestPointsVectorsTangents.Item1;
                var a1 = closestPointsVectorsTangents.Item2;
                var a2dir = closestPointsVectorsTangents.Item3;
                var a2 = closestPointsVectorsTangents.Item4;
                ptInts12PtC = (a1 + a2) / 2.0;
            }
            // Points (0,0,0), (0,100,0) and (0,0,50) give a box center of (0,50,25), while their
            // average would be (0,33.3,16.7).
            var pline = new Polyline(new Point3d[] { ptInts12PtA, ptInts12PtB, ptInts12PtC }).ToNurbsCurve();
            var centerPt = pline.GetBoundingBox(true).Center;
            return centerPt;
        }
        /// <summary>
        /// Collects the parameter where the curve first meets each non-null cutout and splits
        /// there. With two parameters it keeps piece 1, the middle one. With one it keeps the piece
        /// whose midpoint lies nearest the whole curve's midpoint. With none it returns the curve
        /// unchanged.
        /// </summary>
        internal static Curve getSecSideLine(Curve toOffsetCrv, Curve ctACrv, Curve ctBCrv, double tol)
        {
            List<double> interParams = new List<double>();
            if (ctACrv != null)
            {
                Rhino.Geometry.Intersect.CurveIntersections acInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(toOffsetCrv, ctACrv, tol, tol);
                toOffsetCrv.ClosestPoint(acInts[0].PointA, out double tAcInts);
                interParams.Add(tAcInts);
            }
            if (ctBCrv != null)
            {
                Rhino.Geometry.Intersect.CurveIntersections bdInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(toOffsetCrv, ctBCrv, tol, tol);
                toOffsetCrv.ClosestPoint(bdInts[0].PointA, out double tBdInts);
                interParams.Add(tBdInts);
            }
            if (interParams.Count == 2) return toOffsetCrv.Split(interParams)[1];
            else if (interParams.Count == 1) return toOffsetCrv.Split(interParams[0]).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(toOffsetCrv.PointAtNormalizedLength(0.5))).First();
            else return toOffsetCrv;
        }
        /// <summary>
        /// Returns null when radius is zero. Otherwise it finds the section corner, places a circle
        /// of the given radius at a point on one curve opposite the other curve's nearest end, and
        /// returns the arc of that circle between its hits on the two curves that lies closer to
        /// centerPt.
        /// </summary>
        internal static Curve getCutoutArc(Curve partAtoOffsetCrv, Curve partBtoOffsetCrv, Curve partASection, Curve partBSection, Rhino.Geometry.Intersect.CurveIntersections ACSecInts, Rhino.Geometry.Intersect.CurveIntersections BDSecInts, double tol, Plane plane, double radius, Point3d centerPt, Curve innerCrv = null)
        {
            if (radius == 0) return null;
            Rhino.Geometry.Intersect.CurveIntersections secInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(partASection, partBSection, tol, tol);
            Point3d secPt;
            Point3d sPtA = partAtoOffsetCrv.PointAtStart;
            Point3d ePtA = partAtoOffsetCrv.PointAtEnd;
            Point3d sPtB = partBtoOffsetCrv.PointAtStart;
            Point3d ePtB = partBtoOffsetCrv.PointAtEnd;

            // When the sections do not cross, the midpoint of their closest points stands in as
            // the corner.
            if (secInts.Count == 0)
            {
                var closestPointsVectorsTangents = GetClosestPointTangents(partASection, partBSection);
                var a1dir = closestPointsVectorsTangents.Item1;
                var a1 = closestPointsVectorsTangents.Item2;
                var a2dir = closestPointsVectorsTangents.Item3;
                var a2 = closestPointsVectorsTangents.Item4;
                secPt = (a1 + a2) / 2.0;
            }
            else secPt = secInts[0].PointA;

            var tA1 = secPt.DistanceTo(sPtA);
            var tA2 = secPt.DistanceTo(sPtB);
            var tB1 = secPt.DistanceTo(ePtA);
            var tB2 = secPt.DistanceTo(ePtB);

            List<double> paramList = new List<double>();
            paramList.Add(tA1);
            paramList.Add(tA2);
            paramList.Add(tB1);
            paramList.Add(tB2);
            Point3d originPt = new Point3d();
            // The curve end nearest the corner marks the shared corner, and it is projected onto
            // the other curve to place the circle. Ties resolve in the order A start, A end, B
            // start, B end; for example, if A's start is nearest, the origin is the closest point
            // on B to that start.
            var minParam = paramList.Min();
            if (minParam == tA1)
            {
                partBtoOffsetCrv.ClosestPoint(sPtA, out double tparam);
                originPt = partBtoOffsetCrv.PointAt(tparam);
            }
            else if (minParam == tB1)
            {
                partBtoOffsetCrv.ClosestPoint(ePtA, out double tparam);
                originPt = partBtoOffsetCrv.PointAt(tparam);
            }
            else if (minParam == tA2)
            {
                partAtoOffsetCrv.ClosestPoint(sPtB, out double tparam);
                originPt = partAtoOffsetCrv.PointAt(tparam);
            }
            else if (minParam == tB2)
            {
                partAtoOffsetCrv.ClosestPoint(ePtB, out double tparam);
                originPt = partAtoOffsetCrv.PointAt(tparam);
            }

            // An unset center is replaced by the point on innerCrv nearest the circle origin, so
            // innerCrv must be given in that case.
            if (centerPt == Rhino.Geometry.Point3d.Unset)
            {
                innerCrv.ClosestPoint(originPt, out double tcenterpt);
                centerPt = innerCrv.PointAt(tcenterpt);
            }

            Circle cutoutCircle = new Circle(plane, originPt, radius);
            Curve cutoutCircleCrv = cutoutCircle.ToNurbsCurve();
            var offAFIntt = Rhino.Geometry.Intersect.Intersection.CurveCurve(cutoutCircleCrv, partAtoOffsetCrv, tol, tol);
            var offBFIntt = Rhino.Geometry.Intersect.Intersection.CurveCurve(cutoutCircleCrv, partBtoOffsetCrv, tol, tol);
            Point3d offInt1 = new Point3d();
            // When the circle crosses a curve more than once, the crossing nearest centerPt is
            // used.
            if (offAFIntt.Count > 1)
            {
                offInt1 = offAFIntt.OrderBy(r => r.PointA.DistanceTo(centerPt)).FirstOrDefault().PointA;
            }
            else
            {
                offInt1 = offAFIntt[0].PointA;
            }
            Point3d offInt2 = new Point3d();
            if (offBFIntt.Count > 1)
            {
                offInt2 = offBFIntt.OrderBy(r => r.PointA.DistanceTo(centerPt)).FirstOrDefault().PointA;
            }
            else
                offInt2 = offBFIntt[0].PointA;

            cutoutCircleCrv.ClosestPoint(offInt1, out double par1);
            cutoutCircleCrv.ClosestPoint(offInt2, out double par2);
            // Splitting the circle at the two hit parameters yields the two arcs between them; the
            // arc whose midpoint is nearer centerPt is the one kept.
            var arcParts = cutoutCircleCrv.Split(new double[] { par1, par2 });

            Point3d centerPtToCheck = centerPt;
            if (arcParts[0].PointAtNormalizedLength(0.5).DistanceTo(centerPtToCheck) < arcParts[1].PointAtNormalizedLength(0.5).DistanceTo(centerPtToCheck))
                return arcParts[0];
            else return arcParts[1];

        }

        /// <summary>
        /// Trims offsetCrv to the part between its meetings with arcA and arcB. When a curve and an
        /// arc do not meet, csFrameHandler.ConnectWithTangent replaces both, and the intersection
        /// is run again on the results.
        /// </summary>
        internal static Curve getLineBetweenArcs(Curve offsetCrv, Curve arcA, Curve arcB, double tol)
        {
            var ofarcAIntt = Rhino.Geometry.Intersect.Intersection.CurveCurve(offsetCrv, arcA, tol, tol);
            var ofarcBIntt = Rhino.Geometry.Intersect.Intersection.CurveCurve(offsetCrv, arcB, tol, tol);
            if (!ofarcAIntt.Any())
            {
                var connectedCrv = TalnoLor.Logic.Handlers.csFrameHandler.ConnectWithTangent(offsetCrv, arcA);
                offsetCrv = connectedCrv.Item1;
                arcA = connectedCrv.Item2;
                ofarcAIntt = Rhino.Geometry.Intersect.Intersection.CurveCurve(offsetCrv, arcA, tol, tol);
            }
            if (!ofarcBIntt.Any())
            {
                var connectedCrv = TalnoLor.Logic.Handlers.csFrameHandler.ConnectWithTangent(offsetCrv, arcB);
                offsetCrv = connectedCrv.Item1;
                arcB = connectedCrv.Item2;
                ofarcBIntt = Rhino.Geometry.Intersect.Intersection.CurveCurve(offsetCrv, arcB, tol, tol);
            }
            Point3d ofarcAInt;
            Point3d ofarcBInt;
            double tArc1, tArc2;
            // For an overlap, the arc end lying nearer offsetCrv is used as the meeting point.
            if (ofarcAIntt[0].IsOverlap)
            {
                offsetCrv.ClosestPoint(arcA.PointAtStart, out double tStrt);
                offsetCrv.ClosestPoint(arcA.PointAtEnd, out double tEnd);
                if (arcA.PointAtStart.DistanceTo(offsetCrv.PointAt(tStrt)) < arcA.PointAtEnd.DistanceTo(offsetCrv.PointAt(tEnd)))
                    ofarcAInt = arcA.PointAtStart;
                else
                    ofarcAInt = arcA.PointAtEnd;
                offsetCrv.ClosestPoint(ofarcAInt, out tArc1);
            }
            else
            {
                ofarcAInt = ofarcAIntt[0].PointA;
                offsetCrv.ClosestPoint(ofarcAInt, out tArc1);
            }
            if (ofarcBIntt[0].IsOverlap)
            {
                offsetCrv.ClosestPoint(arcB.PointAtStart, out double tStrt);
                offsetCrv.ClosestPoint(arcB.PointAtEnd, out double tEnd);
                if (arcB.PointAtStart.DistanceTo(offsetCrv.PointAt(tStrt)) < arcB.PointAtEnd.DistanceTo(offsetCrv.PointAt(tEnd)))
                    ofarcBInt = arcB.PointAtStart;
                else
                    ofarcBInt = arcB.PointAtEnd;
                offsetCrv.ClosestPoint(ofarcBInt, out tArc2);
            }
            else
            {
                ofarcBInt = ofarcBIntt[0].PointA;
                offsetCrv.ClosestPoint(ofarcBInt, out tArc2);
            }

            var brokenParts = offsetCrv.Split(new double[] { tArc1, tArc2 });
            // Two distinct interior parameters give three pieces, and the middle one lies between
            // the arcs. Fewer pieces appear when a parameter falls at an end or both coincide; the
            // piece passing within 0.1 of the two meeting points' midpoint is chosen, or else the
            // first piece.
            if (brokenParts.Count() == 3)
            {
                return brokenParts[1];
            }
            else if (brokenParts.Count() > 1)
            {
                Point3d midPoint = (ofarcAInt + ofarcBInt) / 2;

                foreach (var part in brokenParts)
                {
                    part.ClosestPoint(midPoint, out double tPart);
                    if (part.PointAt(tPart).DistanceTo(midPoint) < 0.1)
                    {
                        return part;
                    }
                }
                return brokenParts[0];
            }
            else
                return brokenParts[0];
        }


        /// <summary>
        /// Fillets two offset curves with the given radius. The tol argument is overridden to 0.1.
        /// It returns the first arc from CreateFilletCurves or null, logging when none is made.
        /// </summary>
        private static Curve getArcBetweenPartOffset(Curve partAOffsetCrv, Curve partBOffsetCrv, Curve PartASection, Curve PartBSection, Curve PartCSection, Curve PartDSection, double radius, double tol)
        {
            tol = 0.1;

            var AC_SecInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(PartASection, PartCSection, tol, tol);
            var BD_SecInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(PartBSection, PartDSection, tol, tol);
            var AB_OFInts = Rhino.Geometry.Intersect.Intersection.CurveCurve(partAOffsetCrv, partBOffsetCrv, tol, tol);
            // When the offsets do not meet, both are added to the active document and selected so
            // they can be inspected.
            if (AB_OFInts.Count == 0)
            {
                csLogger.log("OFFSET CURVES DOESN'T INTERSECT!");
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                var a1 = RhinoDoc.ActiveDoc.Objects.AddCurve(partAOffsetCrv);
                var a2 = RhinoDoc.ActiveDoc.Objects.AddCurve(partBOffsetCrv);
                RhinoDoc.ActiveDoc.Objects.Select(a1, true, true);
                RhinoDoc.ActiveDoc.Objects.Select(a2, true, true);
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            
            Point3d AB_OFInt = new Point3d(AB_OFInts[0].PointA);
            Point3d AB_OFInt2 = new Point3d(AB_OFInts[0].PointA);
            // Pick points are moved a tenth of the way from the offset crossing toward the A–C and
            // B–D section crossings to choose the fillet side. A crossing at (0,0,0) with A–C at
            // (0,50,0) gives a pick at (0,5,0).
            AB_OFInt.Transform(Transform.Translation((AC_SecInts[0].PointA - AB_OFInt) / 10));
            AB_OFInt2.Transform(Transform.Translation((BD_SecInts[0].PointA - AB_OFInt2) / 10));
            partAOffsetCrv.ClosestPoint(AB_OFInt, out double tA);
            partBOffsetCrv.ClosestPoint(AB_OFInt2, out double tB);

            var fillet = Curve.CreateFilletCurves(partAOffsetCrv, AB_OFInt, partBOffsetCrv, AB_OFInt2, radius, false, true, true, tol, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians).Where(r=>r.IsArc()).FirstOrDefault();

            if (fillet == null)
            {
                csLogger.log("FAILED TO GENERATE FRAME");
            }
            return fillet;
        }
    }
}
