/*
 * Builds planar frame outlines by cutting hull and girder breps with a world-YZ plane at a given X
 * position and assembling the section into one closed profile. For type 2, getType2CurvesAtPos
 * sections each brep group, merges the cuts into single curves and finds key corner points, then
 * builds the C, E and D parts from lines, fillets and radius-R4 circle arcs, and joins them into
 * the frame outline plus a flatbar-side curve. For type 6, genType6 turns the selected faces into
 * standalone breps and steps through frame positions, calling processType6Pos for each. Each
 * successful position adds a planar brep to the document and records its id with a curve to move.
 * The collected ids are finally handed to defineFrames or createSolidFrames.
 */
#region Usings
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace TalnoLor
{

    public partial class CmdAddFrame : Command
    {
        #region type2
        internal static (Curve[] crvs, Curve toMove) getType2CurvesAtPos(int pos, double tol, ref int frameCounter,
            Brep[] girderBreps, Brep fbBrep, Brep[] upsideBreps, Brep[] sideBreps, Brep[] bottomBreps,
            Type2Data type2Data, Rhino.RhinoDoc doc)
        {
            double D = type2Data.D; double A = type2Data.A;
            double B = type2Data.B; double C = type2Data.C;
            double R1 = type2Data.R1; double R2 = type2Data.R2;
            double R3 = type2Data.R3; double R4 = type2Data.R4;
            double partThickness = type2Data.partThickness; double E = type2Data.E;
            // The counter is incremented before the validity check, so a position rejected at the
            // check below still uses up a frame number.
            frameCounter += 1;
            // The cutting plane is the world YZ plane shifted to x = pos, so every section is
            // perpendicular to world X; for pos = 1500 the plane is x = 1500.
            Plane basePlane = Plane.WorldYZ; basePlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));
            //get section
            Curve[] girderSectionInts, upsideSectionInts, sideSectionInts, bottomSectionInts,
                fbSectionInts;
            (girderSectionInts, fbSectionInts, upsideSectionInts,
            sideSectionInts, bottomSectionInts) =
            getType2SectionInts(girderBreps, upsideBreps, sideBreps, bottomBreps, fbBrep, basePlane, tol);

            //check if the fb section has been truncated
            if (!type2SectionIntsAreValid(girderSectionInts, fbSectionInts, upsideSectionInts,
                sideSectionInts, bottomSectionInts, frameCounter, pos)) return (null, null);

            // Gaps are closed separately for each group; the flatbar section is not passed through
            // this step.
            girderSectionInts = ConnectNotIntersectingCurves(girderSectionInts, tol);
            upsideSectionInts = ConnectNotIntersectingCurves(upsideSectionInts, tol);
            sideSectionInts = ConnectNotIntersectingCurves(sideSectionInts, tol);
            bottomSectionInts = ConnectNotIntersectingCurves(bottomSectionInts, tol);
            cleanType2MidConnCrvs(ref girderSectionInts, ref upsideSectionInts, ref sideSectionInts, ref bottomSectionInts, tol);
            //get merged crvs
            Curve girderMergeInts, upsideMergeInts, sideMergeInts, bottomMergeInts, fbMergeInts;
            (girderMergeInts, upsideMergeInts, sideMergeInts, bottomMergeInts, fbMergeInts) =
                getType2MergeSectionInts(girderSectionInts, fbSectionInts,
                upsideSectionInts, sideSectionInts, bottomSectionInts, tol);
            // The type 1 centre-point routine is reused here, fed all five merged section curves.
            var centerPt = getCenterPtType1(new Curve[] { upsideMergeInts, girderMergeInts, sideMergeInts,
                bottomMergeInts, fbMergeInts });

            // The reference corner comes from the merged side and bottom curves. outerPt is its
            // projection onto the upside curve, and innerPt is outerPt projected onto the side
            // curve.
            var upsideSideIntPt = getType2UpsideSideIntPt(sideMergeInts, bottomMergeInts, tol, centerPt);
            upsideMergeInts.ClosestPoint(upsideSideIntPt, out double upsideSideIntPt_t);
            var outerPt = upsideMergeInts.PointAt(upsideSideIntPt_t);
            sideMergeInts.ClosestPoint(outerPt, out double outerPt_t);
            var innerPt = sideMergeInts.PointAt(outerPt_t);
            //C part
            var finalCrv2 = getFinalOffsetCrv2(bottomMergeInts, sideMergeInts, fbMergeInts, basePlane, B,
                centerPt, tol, sideSectionInts);
            Curve cCrv = null, crv8 = null, crv9 = null;

            // Exact comparison: only a D of exactly 90.0 takes the tangent branch; any other value
            // goes through the rotation-and-arc branch.
            if (D == 90.0)
            {
                // The tangent is sampled at the middle of the first upside section curve, found by
                // projecting its half-length point back to a parameter.
                upsideSectionInts[0].ClosestPoint(upsideSectionInts[0].PointAtNormalizedLength(0.5), out double tangent_t);
                var tangentDir = upsideSectionInts[0].TangentAt(tangent_t);
                // A line is run 99000 units each way from outerPt along that tangent so it is long
                // enough to reach the bottom curve; its first hit on the bottom gives the end of
                // cCrv.
                var tangentLine2 = Curve.JoinCurves(
                    new Curve[] {new Line(outerPt, 99000*tangentDir).ToNurbsCurve(),
                    new Line(outerPt, -99000*tangentDir).ToNurbsCurve()}, 0.1)
                    .First();
                var tangentPt2 = Intersection.CurveCurve(bottomMergeInts, tangentLine2, 0.1, 0.1).First().PointA;
                cCrv = new Line(outerPt, tangentPt2).ToNurbsCurve();
            }
            else
            {
                // In the non-90 case crv8 and crv9 are filled: an R1 arc from getType2Arc1 and a
                // straight line from outerPt to that arc's end.
                var line3 = new Line(outerPt, innerPt).ToNurbsCurve();
                var closerLine3 = getCloserRotation(D, line3, basePlane, outerPt, upsideSideIntPt);
                cCrv = getFinalOffsetCrv(upsideSectionInts, centerPt, basePlane, A, tol);
                var arc2 = getType2Arc1(closerLine3, upsideSideIntPt, cCrv, R1);
                crv8 = new Line(outerPt, arc2.EndPoint).ToNurbsCurve();
                crv9 = arc2.ToNurbsCurve();
            }
            //E part
            var intersections7 = Intersection.CurveCurve(cCrv, finalCrv2, tol, tol);
            var intPt = new Point3d();
            var mid = finalCrv2.PointAtNormalizedLength(0.5);
            cCrv.ClosestPoint(mid, out double mid_t);
            intPt = cCrv.PointAt(mid_t);
            // Fillets of radius R2 are made between finalCrv2 and cCrv, each picked near its
            // midpoint; only results that are arcs are kept, and the one whose midpoint lies
            // nearest upsideSideIntPt becomes startArc.
            var arcs3 = Curve.CreateFilletCurves(finalCrv2, mid, cCrv, cCrv.PointAtNormalizedLength(0.5),
                R2, false, true, true, tol, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians).Where(r => r.IsArc()).ToArray();
            var startArc = arcs3.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(upsideSideIntPt))
                .FirstOrDefault();
            Curve crv11 = null;
            if (D == 90.0)
            {
                // With D = 90 the joining segment runs from outerPt to whichever end of startArc
                // is nearer to it.
                var pt = startArc.PointAtStart.DistanceTo(outerPt) > startArc.PointAtEnd.DistanceTo(outerPt) ? startArc.PointAtEnd : startArc.PointAtStart;
                crv11 = new Line(outerPt, pt).ToNurbsCurve();
            }
            else crv11 = getType2LineCrv(cCrv, crv9, startArc, tol);
            //D part
            var Dcrv = getToOffsetCrv(bottomSectionInts, centerPt, tol);
            var intersections10 = Intersection.CurveCurve(Dcrv, finalCrv2, tol, tol);
            var finalCrv = getFinalOffsetCrv(bottomSectionInts, centerPt, basePlane, C, tol);
            var intersections11 = Intersection.CurveCurve(finalCrv, finalCrv2, tol, tol);
            Dcrv.ClosestPoint(finalCrv.PointAtNormalizedLength(0.5), out double finalCrvMid_t);
            // With no crossing between the C-offset curve and finalCrv2 there is no corner to
            // build on, and the position is rejected.
            if (intersections11.Count == 0) return (null, null);
            // A 45 value is passed to getCloserRotation together with the first crossing point and
            // the point on Dcrv nearest finalCrv's midpoint.
            var Dcrv2 = getCloserRotation(45, finalCrv.ToNurbsCurve(), basePlane, intersections11[0].PointA, Dcrv.PointAt(finalCrvMid_t));
            var crv12_t = getType2SideOffsetIntT(finalCrv2, upsideSideIntPt);

            #region R3 filet arc
            var line1 = new Line(Dcrv2.PointAtStart, Dcrv2.PointAtEnd);
            var line2 = new Line(Dcrv.PointAtStart, Dcrv.PointAtEnd);
            // The two chords are intersected as infinite lines, so line1.PointAt(ta) is their
            // corner even when the curves themselves do not reach it.
            Rhino.Geometry.Intersect.Intersection.LineLine(line1, line2, out double ta, out double tb);
            Dcrv2.ClosestPoint(line1.PointAt(ta), out double s);
            // The R3 fillet between Dcrv2 and finalCrv2 is picked at parameter s, near that
            // corner, and at crv12_t on finalCrv2.
            var D1Arc = Curve.CreateFillet(Dcrv2, finalCrv2, R3, s, crv12_t);
            var crv13 = getType2LineCrv(finalCrv2, startArc, D1Arc.ToNurbsCurve(), tol);
            // The circle around the corner has radius E/√2; for E = 20 that is about 14.14.
            var cir = new Circle(basePlane, line1.PointAt(ta), E / Math.Sqrt(2.0));
            var circleIntersection = Intersection.CurveCurve(cir.ToNurbsCurve(), Dcrv, tol, tol);
            #endregion

            var finalDCrv = getToOffsetCrv2(bottomMergeInts, sideMergeInts, fbMergeInts, tol, sideSectionInts);
            finalDCrv.ClosestPoint(line1.PointAt(ta), out double D1_t);
            // The rail runs from the circle's hit on Dcrv to the corner, and its first crossing
            // with finalDCrv becomes cirPt, the centre of the R4 circle below.
            var rail1 = new Line(circleIntersection[0].PointA, cir.Center);
            var rail_t = Intersection.CurveLine(finalDCrv, rail1, tol, tol);
            var cirPt = new Point3d();

            cirPt = rail_t[0].PointA;
            var arcPoint = new Point3d();

            // This pattern repeats below: with one hit it is used as is, otherwise the nearer of
            // the first two hits to a reference point is taken and any further hits are ignored.
            if (circleIntersection.Count == 1) arcPoint = circleIntersection[0].PointA;
            else
            {
                if (circleIntersection[0].PointA.DistanceTo(cirPt) < circleIntersection[1].PointA.DistanceTo(cirPt))
                    arcPoint = circleIntersection[0].PointA;
                else arcPoint = circleIntersection[1].PointA;
            }

            var Dcrv3Line = new Line(Dcrv2.PointAtStart, Dcrv2.PointAtEnd);
            var D1ArcIntersections = Intersection.CurveLine(cir.ToNurbsCurve(), Dcrv3Line, tol, tol);

            var D1ArcPopInt = new Point3d();
            if (D1ArcIntersections.Count == 1) D1ArcPopInt = D1ArcIntersections[0].PointA;
            else
            {
                if (D1ArcIntersections[0].PointA.DistanceTo(D1Arc.StartPoint) < D1ArcIntersections[1].PointA.DistanceTo(D1Arc.StartPoint))
                    D1ArcPopInt = D1ArcIntersections[0].PointA;
                else D1ArcPopInt = D1ArcIntersections[1].PointA;
            }
            // Splitting Dcrv2 at the fillet start and the circle hit leaves the piece between them
            // at index 1, used as D2Crv.
            Dcrv2.ClosestPoint(D1Arc.StartPoint, out double t33);
            Dcrv2.ClosestPoint(D1ArcPopInt, out double t44);
            var D1Crvs = Dcrv2.Split(new[] { t33, t44 });
            var D2Crv = D1Crvs[1];

            Dcrv.ClosestPoint(D1ArcPopInt, out double dcrv_t);
            // D4Crv drops from the circle hit on Dcrv2 straight to the nearest point on Dcrv.
            var D4Crv = new Line(D1ArcPopInt, Dcrv.PointAt(dcrv_t)).ToNurbsCurve();
            var cir2 = new Circle(basePlane, cirPt, R4);
            var cir2Crv = cir2.ToNurbsCurve();
            cir2Crv.ClosestPoint(Dcrv.PointAt(dcrv_t), out var t66);
            var D8Crv = new Line(Dcrv.PointAt(dcrv_t), cir2Crv.PointAt(t66)).ToNurbsCurve();
            var board2Int = Intersection.CurveCurve(cir2Crv, finalDCrv, tol, tol);
            var board2Int2 = new Point3d();
            if (board2Int.Count == 1) board2Int2 = board2Int[0].PointA;
            else
            {
                if (board2Int[0].PointA.DistanceTo(upsideSideIntPt) < board2Int[1].PointA.DistanceTo(upsideSideIntPt))
                    board2Int2 = board2Int[0].PointA;
                else board2Int2 = board2Int[1].PointA;
            }

            cir2Crv.ClosestPoint(board2Int2, out var D5_t);
            // A circle split at two parameters gives two arcs; the shorter one is kept as the
            // rounded piece.
            var D5Crvs = cir2Crv.Split(new[] { t66, D5_t });
            Curve D5Crv = null;
            if (D5Crvs[0].GetLength() < D5Crvs[1].GetLength()) D5Crv = D5Crvs[0];
            else D5Crv = D5Crvs[1];

            var cir3 = new Circle(basePlane, upsideSideIntPt, R4);
            var intersection222 = Intersection.CurveCurve(cir3.ToNurbsCurve(), finalDCrv, tol, tol);
            // The point chosen here is the same one stored later as intp2: the single hit, or the
            // hit nearer centerPt.
            finalDCrv.ClosestPoint(intersection222.Count == 1 || intersection222[0].PointA.DistanceTo(centerPt) < intersection222[1].PointA.DistanceTo(centerPt) ? intersection222[0].PointA : intersection222[1].PointA, out double t77);
            var D15Crvs = Intersection.CurveCurve(D5Crv, finalDCrv, tol, tol);
            finalDCrv.ClosestPoint(D15Crvs[0].PointA, out double t88);
            // D6Crv is the stretch of finalDCrv between the R4 corner at upsideSideIntPt and the
            // hit of the D5 arc.
            var finalDCrvCrvs = finalDCrv.Split(new[] { t77, t88 });
            var D6Crv = finalDCrvCrvs[1];


            var upsideCrv = getToOffsetCrv(upsideSectionInts, centerPt, tol);
            var intersection111 = Intersection.CurveCurve(cir3.ToNurbsCurve(), upsideCrv, tol, tol);
            Point3d intp1 = new Point3d();
            Point3d intp2 = new Point3d();
            if (intersection111.Count == 1) intp1 = intersection111[0].PointA;
            else
            {
                if (intersection111[0].PointA.DistanceTo(centerPt) < intersection111[1].PointA.DistanceTo(centerPt)) intp1 = intersection111[0].PointA;
                else intp1 = intersection111[1].PointA;
            }
            if (intersection222.Count == 1) intp2 = intersection222[0].PointA;
            else
            {
                if (intersection222[0].PointA.DistanceTo(centerPt) < intersection222[1].PointA.DistanceTo(centerPt)) intp2 = intersection222[0].PointA;
                else intp2 = intersection222[1].PointA;
            }
            cir3.ToNurbsCurve().ClosestPoint(intp1, out double t11);
            cir3.ToNurbsCurve().ClosestPoint(intp2, out double t22);
            // D7Crv is the shorter R4 arc around upsideSideIntPt between its hits on the upside
            // curve and on finalDCrv.
            var D7Crvs = cir3.ToNurbsCurve().Split(new[] { t11, t22 });
            Curve D7Crv = null;
            if (D7Crvs[0].GetLength() < D7Crvs[1].GetLength()) D7Crv = D7Crvs[0]; else D7Crv = D7Crvs[1];

            var upIntPt = getGirderUpPt(girderMergeInts, sideMergeInts, upsideSideIntPt);
            var cir4 = new Circle(basePlane, upIntPt, R4);
            var cir4Crv = cir4.ToNurbsCurve();
            cir4Crv.ClosestPoint(upsideSideIntPt, out var upIntPt_t);
            girderMergeInts.ClosestPoint(outerPt, out var outerPt_t2);
            var outerPt2 = girderMergeInts.PointAt(outerPt_t2);
            cir4Crv.ClosestPoint(outerPt2, out var outerPt2_t);

            // The cutout arc is built with a fixed 0.1 tolerance instead of tol.
            var cutoutArc = getCutoutArcType1(upIntPt, basePlane, R4, sideMergeInts, girderMergeInts, 0.1, centerPt);
            var intersections12 = Intersection.CurveCurve(upsideCrv, cutoutArc, tol, tol);
            upsideCrv.ClosestPoint(intp1, out var upsideCrv_t1);
            upsideCrv.ClosestPoint(intersections12[0].PointA, out var upsideCrv_t2);
            // D8Crv2 is the stretch of the upside curve between intp1 and the cutout arc's first
            // crossing.
            var upsideCrvs = upsideCrv.Split(new[] { upsideCrv_t1, upsideCrv_t2 });
            var D8Crv2 = upsideCrvs[1];
            cutoutArc.ClosestPoint(outerPt2, out var outerPt2_t2);
            // An R4 circle centred on outerPt2, the girder point nearest outerPt, supplies the
            // shorter arc D9Crv from outerPt toward the cutout.
            Circle cir5 = new Circle(basePlane, outerPt2, R4);
            var cir5Crv = cir5.ToNurbsCurve();
            cir5Crv.ClosestPoint(outerPt, out var outerPt_t3);
            cir5Crv.ClosestPoint(cutoutArc.PointAt(outerPt2_t2), out var cir5Crv_t2);
            var cir5Crvs = cir5Crv.Split(new[] { outerPt_t3, cir5Crv_t2 });
            Curve D9Crv = null;
            if (cir5Crvs[0].GetLength() < cir5Crvs[1].GetLength()) D9Crv = cir5Crvs[0]; else D9Crv = cir5Crvs[1];

            D9Crv.ClosestPoint(outerPt, out var D9Crv_t1);
            D9Crv.ClosestPoint(cutoutArc.PointAt(outerPt2_t2), out var D9Crv_t2);
            // Two short lines tie the cutout point and outerPt onto their nearest points on D9Crv
            // so the joined outline has no gaps.
            var D9Line = new Line(cutoutArc.PointAt(outerPt2_t2), D9Crv.PointAt(D9Crv_t2));
            var D10CrvLine = new Line(D9Crv.PointAt(D9Crv_t1), outerPt);
            var D10Crv = D10CrvLine.ToNurbsCurve();

            // Every piece is joined into the outline; JoinCurves may return more than one curve,
            // and callers use only the first.
            var crvs = Curve.JoinCurves(new[] { D9Crv, crv8, crv9, crv11, startArc,
                crv13, D1Arc.ToNurbsCurve(), D2Crv, D4Crv, D8Crv, D6Crv, D8Crv2,
                D9Line.ToNurbsCurve(), D10Crv, D5Crv, D7Crv, cutoutArc }, tol);
            // The flatbar curve is the first joined curve from the pieces from crv8 through D2Crv.
            var fbCrv = Curve.JoinCurves(new[] { crv8, crv9, crv11, startArc,
                crv13, D1Arc.ToNurbsCurve(), D2Crv }, tol)[0];

            return (crvs, fbCrv);
        }
        #endregion



        #region type6
        internal static void genType6(ObjRef[] ASideRefs, ObjRef[] BSideRefs, ObjRef[] GirderARefs, ObjRef[] GirderBRefs,
            ObjRef fbARef, ObjRef fbBRef, Type6Data type6Data, bool isTransversal)
        {
            //ObjRef, Brep, Surface
            var doc = RhinoDoc.ActiveDoc;
            // A fixed tolerance of 0.1 is used for all type 6 sectioning and brep creation.
            var tol = 0.1;
            int startPos = type6Data.startPos;
            int frameNum = type6Data.frameNum;
            int frameSpace = type6Data.frameSpace;
            double partThickness = type6Data.partThickness;
            bool addFlatbarToFrames = type6Data.addFlatbarToFrames;
            // The shared frameMaterial field is set from the data before any frame is generated.
            frameMaterial = type6Data.material;
            // A missing flatbar reference leaves its brep null, and it is passed on as null.
            var fbABrep = fbARef == null ? null : fbARef.Brep();
            var fbBBrep = fbBRef == null ? null : fbBRef.Brep();
            Surface[] uBottomSrfcs = ASideRefs.Select(r => r.Surface()).ToArray();
            Surface[] vBottomSrfcs = BSideRefs.Select(r => r.Surface()).ToArray();
            Surface[] uGirderSrfcs = GirderARefs.Select(r => r.Surface()).ToArray();
            Surface[] vGirderSrfcs = GirderBRefs.Select(r => r.Surface()).ToArray();
            // DuplicateFace(true) makes a separate brep from each selected face, so sectioning
            // works on copies rather than on the document objects.
            Brep[] uBottomBreps = uBottomSrfcs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            Brep[] vBottomBreps = vBottomSrfcs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            Brep[] uGirderBreps = uGirderSrfcs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            Brep[] vGirderBreps = vGirderSrfcs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            var guids = new List<System.Guid>();
            //crmoves the crv of fbBrep
            var fbRefCrvsToMove = new Dictionary<Guid, Curve>();
            var frameCounter = 0;
            // Positions run from startPos in frameSpace steps, frameNum times; startPos = 100,
            // frameNum = 3, frameSpace = 500 gives 100, 600 and 1100.
            for (int pos = startPos; pos < startPos + frameNum * frameSpace; pos += frameSpace)
            {
                processType6Pos(pos, tol, ref frameCounter, uBottomBreps, vBottomBreps,
                    uGirderBreps, vGirderBreps, fbABrep, fbBBrep, ref guids, ref fbRefCrvsToMove, type6Data, doc, isTransversal);
            }
            // define decides between passing the frames to defineFrames, along with the flatbar
            // curves and fbType, or turning them into solid frames of partThickness.
            if (type6Data.define) defineFrames(guids, doc, partThickness, addFlatbarToFrames, new List<Dictionary<Guid, Curve>> { fbRefCrvsToMove }, tol, type6Data.fbType);
            else createSolidFrames(guids, doc, partThickness);
        }
        static void processType6Pos(int pos, double tol, ref int frameCounter, Brep[] ASideBreps, Brep[] BSideBreps,
            Brep[] girderABreps, Brep[] girderBBreps, Brep fbABrep, Brep fbBBrep, ref List<Guid> guids, ref Dictionary<Guid, Curve> fbRefCrvsToMove,
            Type6Data type6Data, RhinoDoc doc, bool isTransversal)
        {
            // Any exception while building one position is swallowed, so that position adds no
            // frame while the loop continues with the next.
            try
            {
                #region generate brep
                (var crvs, var toMove) =
                    getType6CurvesAtPos(pos, tol, ref frameCounter, ASideBreps, BSideBreps, girderABreps, girderBBreps,
                    fbABrep, fbBBrep, type6Data, doc, isTransversal);
                // A null curve set means the position was rejected, so nothing is added.
                if (crvs == null) return;
                var crv = crvs[0];
                // Simplify returns null when it cannot simplify, so the original curve is kept in
                // that case.
                crv = crv.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? crv;
                toMove = toMove.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? toMove;
                // The first closed outline is filled into a planar brep; only the first result is
                // used.
                var brep1 = Brep.CreatePlanarBreps(crv, tol)[0];
                var srfc = brep1.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                var guid = doc.Objects.AddBrep(brep1);
                guids.Add(guid);
                // The id is recorded both in the list and in the dictionary, so the two stay
                // paired for the later define step.
                fbRefCrvsToMove.Add(guid, toMove);
                #endregion
            }
            catch (Exception) { }
        }

        #endregion
    }
}
