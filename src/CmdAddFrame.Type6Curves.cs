/*
 * Builds the 2D cut-out and offset outline curves of a frame part at one position along the model,
 * and turns the resulting curve objects into defined parts. getType6CurvesAtPos slices the side,
 * girder and flat-bar breps with a plane, and checks that the four side and girder sections exist.
 * It then cleans, joins and connects them, and lays cut-out arcs, trimmed segments, offset sides
 * and fillet arcs along them. Those pieces are joined into the part's base curves and one offset
 * curve. The type 2 helpers below do the same slicing, validating, cleaning and joining for a
 * five-group layout. defineFrames resets CmdDefinePart's shared state before converting the frame
 * objects and can then attach flat bars to the parts it recorded.
 */
using Rhino;
using Rhino.Commands;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Rhino.UI;
using System.Linq;
using System.Globalization;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Geometry.Intersect;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Returns (null, null) when any of the four side or girder groups has no section at pos,
        /// so callers must check for that before using the tuple. The counter is passed by ref and
        /// increments on every call, including skipped positions, so logged frame numbers stay
        /// sequential across a run. type6Data is written to: both RGirderFB radii may be replaced
        /// by FixType6FBSection.
        /// </summary>
        internal static (Curve[] cuts, Curve offCrv) getType6CurvesAtPos(int pos, double tol, ref int frameCounter, Brep[] ASideBreps, Brep[] BSideBreps, Brep[] girderABreps, Brep[] girderBBreps, Brep fbABrep, Brep fbBBrep, Type6Data type6Data, RhinoDoc doc, bool isTransversal)
        {
            frameCounter++;

            // GET THE SECTION CURVES, FOR A & B SIDE & GIRDER
            Plane cutterPlane = Plane.WorldYZ;
            // Transversal frames cut with a YZ plane moved to x = pos; for pos = 1200 the plane
            // passes through (1200, 0, 0).
            cutterPlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));

            // Longitudinal frames replace the plane with ZX moved to y = pos instead, so pos is
            // read along Y rather than X.
            if (!isTransversal)
            {
                cutterPlane = Plane.WorldZX;
                cutterPlane.Translate(new Vector3d(new Point3d(0, pos, 0)));
            }

            // The flat-bar sections are not checked by the validity test that follows, and may
            // come back null.
            var (aSideInts, bSideInts, aSideGirderInts, bSideGirderInts, fbAInts, fbBInts) = getType6SectionInts(ASideBreps, BSideBreps, girderABreps, girderBBreps, fbABrep, fbBBrep, cutterPlane, tol);

            // GET THE RESULTANT LINES AND CURVES
            if (!type6SectionIntsAreValid(aSideInts, bSideInts, aSideGirderInts, bSideGirderInts, fbAInts, fbBInts, frameCounter, pos))
                return (null, null);

            // CHECK IF THE ASIDE AND BSIDE IS SMOOTH BECAUSE MULTIPLE POINTS WITH ZERO LENGTH
            // IS TROUBLING THE TANGENTIAL CONNECTION FUNCTION BECAUSE DIRECTION IS NOT AVAIL.
            var (smoothASide, isSmoothA) = TrySmoothConnection(aSideInts);
            // The smoothed A side is kept only when smoothing succeeded; later it replaces the
            // trimmed segment as the base of the A-side offset.
            var smoothASideInt = isSmoothA ? smoothASide : null;

            // The smoothing attempt uses the raw B-side intersections, before they are reconnected
            // below.
            var (smoothBSide, isSmoothB) = TrySmoothConnection(bSideInts);
            var smoothBSideInt = isSmoothB ? smoothBSide : null;

            // Fragments that touch without intersecting are bridged here, so the joins further
            // down yield one curve per group.
            aSideInts = ConnectNotIntersectingCurves(aSideInts, tol);
            bSideInts = ConnectNotIntersectingCurves(bSideInts, tol);
            aSideGirderInts = ConnectNotIntersectingCurves(aSideGirderInts, tol);
            bSideGirderInts = ConnectNotIntersectingCurves(bSideGirderInts, tol);

            // The type 2 cleaner is reused by position: the A side, B side, A girder and B girder
            // arrays fill its girder, upside, side and bottom slots.
            cleanType2MidConnCrvs(ref aSideInts, ref bSideInts, ref aSideGirderInts, ref bSideGirderInts, tol);

            // Each group is joined and only the first resulting curve is kept. The flat-bar
            // results stay null when their arrays were null.
            var (aSide, bSide, aSideGirder, bSideGirder, fbA, fbB) = getType6MergeSectionInts(aSideInts, bSideInts, aSideGirderInts, bSideGirderInts, fbAInts, fbBInts, tol);
            (aSideGirder, aSide) = csFrameHandler.ConnectWithTangent(aSideGirder, aSide);
            (bSideGirder, bSide) = csFrameHandler.ConnectWithTangent(bSideGirder, bSide);

            (aSide, bSide) = csFrameHandler.ConnectSideSections(aSide, bSide);

            // int1 and int2 are the girder-to-side corners and cent is the corner where the A and
            // B sides meet. These three points anchor the midpoints, cut-outs and arc lengths
            // below.
            Point3d int2 = csFrameHandler.GetIntPt(bSideGirder, bSide);
            Point3d int1 = csFrameHandler.GetIntPt(aSideGirder, aSide);
            Point3d cent = csFrameHandler.GetIntPt(aSide, bSide);

            // The midpoints between each girder corner and the centre corner are later used as
            // pick points for the offset arc between the two sides.
            Point3d middle1 = csFrameHandler.GetMidOfInts(int1, cent);
            Point3d middle2 = csFrameHandler.GetMidOfInts(int2, cent);

            // One reference point per girder is taken within the cutting plane. It is used to find
            // the flat-bar point nearest the girder and as the side hint for the girder cut-out
            // arcs.
            Point3d girderCtRef1 = csFrameHandler.GetGirderCtRef(aSideGirder, middle1, cutterPlane);
            Point3d girderCtRef2 = csFrameHandler.GetGirderCtRef(bSideGirder, middle2, cutterPlane);

            (fbA, type6Data.RGirderFBA) = csFrameHandler.FixType6FBSection(fbA, aSideGirder, girderCtRef1, cutterPlane, int1, type6Data.RGirderFBA);
            (fbB, type6Data.RGirderFBB) = csFrameHandler.FixType6FBSection(fbB, bSideGirder, girderCtRef2, cutterPlane, int2, type6Data.RGirderFBB);

            // brPt1 is computed from all six connected sections. It is the reference for the side
            // offsets and for the cut-out at the centre corner.
            Point3d brPt1 = getCenterPtType1(new Curve[] { fbA, aSideGirder, aSide, bSide, bSideGirder, fbB });

            // CONSTRUCT OUTER CURVES FOR PART
            var baseCrv = new List<Curve>();
            var offsetCrv = new List<Curve>();

            // These nearest flat-bar points are where the outline starts and ends on each flat
            // bar.
            Point3d fbAClosestPt = csFrameHandler.GetClosestPt(fbA, girderCtRef1);
            Point3d fbBClosestPt = csFrameHandler.GetClosestPt(fbB, girderCtRef2);

            Point3d fbAIntPt = csFrameHandler.GetIntPt(aSideGirder, fbA);
            // Cut-out arcs sit at each corner, using the flat-bar radii at the girder/flat-bar
            // corners and R3 at the three side corners. They may be null, which is why every
            // segment call below falls back to the neighbouring section with ??.
            Curve cutoutFBA = csFrameHandler.getCutoutArcCrv(fbAIntPt, type6Data.RGirderFBA, aSideGirder, fbA, girderCtRef1, cutterPlane);
            Point3d int1P = new Point3d(int1);
            Curve cutoutLS1 = csFrameHandler.getCutoutArcCrv(int1P, type6Data.R3, aSideGirder, aSide, girderCtRef1, cutterPlane);
            Curve cutoutLS2 = csFrameHandler.getCutoutArcCrv(cent, type6Data.R3, aSide, bSide, brPt1, cutterPlane);
            Curve cutoutRS = csFrameHandler.getCutoutArcCrv(int2, type6Data.R3, bSide, bSideGirder, girderCtRef2, cutterPlane);

            Point3d fbBIntPt = csFrameHandler.GetIntPt(bSideGirder, fbB);
            Curve cutoutFBB2 = csFrameHandler.getCutoutArcCrv(fbBIntPt, type6Data.RGirderFBB, bSideGirder, fbB, girderCtRef2, cutterPlane);

            // Each section is trimmed between its two neighbours, or their cut-outs, giving the
            // base outline. The order runs from flat bar A through girder A, side A, side B and
            // girder B to flat bar B.
            Curve cutBA1 = csFrameHandler.GetSegmentBetweenPtCrv(fbA, fbAClosestPt, cutoutFBA ?? aSideGirder);
            Curve cutBA2 = csFrameHandler.GetSegmentBetweenCrvCrv(aSideGirder, cutoutFBA ?? fbA, cutoutLS1 ?? aSide);
            Curve cutBLS1 = csFrameHandler.GetSegmentBetweenCrvCrv(aSide, cutoutLS1 ?? aSideGirder, cutoutLS2 ?? bSide);
            Curve cutBLS2 = csFrameHandler.GetSegmentBetweenCrvCrv(bSide, cutoutLS2 ?? aSide, cutoutRS ?? bSideGirder);
            Curve cutBRS1 = csFrameHandler.GetSegmentBetweenCrvCrv(bSideGirder, cutoutRS ?? bSide, cutoutFBB2 ?? fbB);
            Curve cutBRS2 = csFrameHandler.GetSegmentBetweenPtCrv(fbB, fbBClosestPt, cutoutFBB2 ?? bSideGirder);

            // The two tangent lines leave the flat-bar points with opposite signs: -D1 on the A
            // side and +D2 on the B side. Each is bounded by the corner-to-centre distance of its
            // own side.
            Curve tangArcA = csFrameHandler.GetToArcCrv(fbAClosestPt, aSideGirder, -type6Data.D1, cutterPlane, int1.DistanceTo(cent));
            // The A side is offset by A and the B side by B toward brPt1. A smoothed side, when
            // available, replaces the trimmed segment as the base.
            Curve offLS = csFrameHandler.GetOffsetCrv(smoothASideInt == null ? cutBLS1 : smoothASideInt[0], type6Data.A, brPt1, cutterPlane);
            Curve offRS = csFrameHandler.GetOffsetCrv(smoothBSideInt == null ? cutBLS2 : smoothBSideInt[0], type6Data.B, brPt1, cutterPlane);
            Curve tangArcB = csFrameHandler.GetToArcCrv(fbBClosestPt, bSideGirder, type6Data.D2, cutterPlane, int2.DistanceTo(cent));

            // The middle arc of radius R2 joins the two offset sides near middle1 and middle2.
            Curve off1 = csFrameHandler.GetOffsetArcCrv(offLS, middle1, offRS, middle2, type6Data.R2);

            // WE CAN USE LEFT OFFSET SIDE TO CREATE THIS ARC ALSO. 
            // THIS PART IS VERY TRICKY SINCE TAKING VALUE AS THE DIRECTION OF THE OFFSET SIDE ORIGIN POINT.
            // GIRDER PLACEMENTS CAN MAKE THIS INTERSECTION CALCULATION TO FAIL.
            var used1 = false;

            Curve halfArc1;
            try
            {
                // The first try fillets the A tangent line to the A offset side near cent with
                // radius R1.
                halfArc1 = csFrameHandler.GetOffsetArcCrv(tangArcA, fbAClosestPt, offLS, cent, type6Data.R1);
            }
            catch
            {
                // If the first fillet throws, it is made against the B offset side, picked at its
                // half length, and that arc takes the place of the middle arc. A throw here is not
                // caught and leaves the method.
                halfArc1 = csFrameHandler.GetOffsetArcCrv(tangArcA, fbAClosestPt, offRS, offRS.PointAtNormalizedLength(0.5), type6Data.R1);
                off1 = halfArc1;
                used1 = true;
            }

            // WE CAN USE RIGHT OFFSET SIDE TO CREATE THIS ARC ALSO
            var used2 = false;

            Curve halfArc2;
            try
            {
                // The B-side arc mirrors the A-side one: first the B offset side near cent, then,
                // on failure, the A offset side at its half length.
                halfArc2 = csFrameHandler.GetOffsetArcCrv(offRS, cent, tangArcB, fbBClosestPt, type6Data.R1);
            }
            catch
            {
                halfArc2 = csFrameHandler.GetOffsetArcCrv(offLS, offLS.PointAtNormalizedLength(0.5), tangArcB, fbBClosestPt, type6Data.R1);
                off1 = halfArc2;
                used2 = true;
            }

            // The tangent lines are trimmed so that they run from the flat-bar point to their
            // fillet arc.
            tangArcA = csFrameHandler.GetSegmentBetweenPtCrv(tangArcA, fbAClosestPt, halfArc1);

            Curve cutAOff = null;
            Curve cut2 = null;

            // The offset-side trims exist only when their fillet used the normal route. In the
            // fallback case the fillet arc already spans from one tangent line to the other side.
            if (!used1)
                cutAOff = csFrameHandler.GetSegmentBetweenCrvCrv(offLS, halfArc1, off1);
            if (!used2)
                cut2 = csFrameHandler.GetSegmentBetweenCrvCrv(offRS, off1, halfArc2);

            tangArcB = csFrameHandler.GetSegmentBetweenPtCrv(tangArcB, fbBClosestPt, halfArc2);

            // After any fallback, off1 holds a fillet arc that is already in the lists, so it is
            // cleared to avoid adding that arc twice.
            if (used1 || used2)
                off1 = null;

            baseCrv = new List<Curve>() { cutBA1, cutBA2, cutBLS1, cutBLS2, cutBRS1, cutBRS2, cutoutFBA, cutoutLS1, cutoutLS2, cutoutRS, cutoutFBB2, tangArcA, halfArc1, cutAOff, off1, cut2, halfArc2, tangArcB };
            // Null entries from missing cut-outs, skipped trims or the cleared middle arc are
            // dropped before joining.
            baseCrv = (baseCrv.Where(r => r != null).ToList());

            // The offset outline reuses the inner chain only: the tangent lines, fillet arcs,
            // offset trims and middle arc.
            offsetCrv = new List<Curve>() { tangArcA, halfArc1, cutAOff, off1, cut2, halfArc2, tangArcB }.Where(r => r != null).ToList();

            // JOIN ALL THE SEGMENTS TO CREATE ONE CURVE
            var cutCrvs = Curve.JoinCurves(baseCrv, tol);
            // The base curves may join into several curves and all of them are returned. Only the
            // first joined offset curve is kept.
            var offCrv = Curve.JoinCurves(offsetCrv, tol)[0];

            return (cutCrvs, offCrv);
        }

        #region MergingSectionProcessingsForType6
        /// <summary>
        /// Joins each section group within tol and keeps the first joined curve. A side, B side and
        /// both girder arrays must be non-empty, while a null flat-bar array yields a null curve.
        /// </summary>
        private static (
            Curve aSideInts,
            Curve bSideInts,
            Curve aSideGirderInts,
            Curve bSideGirderInts,
            Curve fbAInts,
            Curve fbBInts
            ) getType6MergeSectionInts(Curve[] aSideInts, Curve[] bSideInts, Curve[] aSideGirderInts, Curve[] bSideGirderInts, Curve[] fbAInts, Curve[] fbBInts, double tol)
        {
            Curve topSideCrvInt = Curve.JoinCurves(aSideInts, tol)[0];
            Curve bottomSideCrvInt = Curve.JoinCurves(bSideInts, tol)[0];
            Curve girderASideCrvInt = Curve.JoinCurves(aSideGirderInts, tol)[0];
            Curve girderBSideCrvInt = Curve.JoinCurves(bSideGirderInts, tol)[0];
            Curve fbACrvInt = fbAInts == null ? null : Curve.JoinCurves(fbAInts, tol)[0];
            Curve fbBCrvInt = fbBInts == null ? null : Curve.JoinCurves(fbBInts, tol)[0];

            return (topSideCrvInt, bottomSideCrvInt, girderASideCrvInt, girderBSideCrvInt, fbACrvInt, fbBCrvInt);
        }

        /// <summary>
        /// Only the two side groups and the two girder groups are checked. A null array means the
        /// plane missed those breps, and an empty array is treated the same way; both are logged
        /// with the frame number and position.
        /// </summary>
        private static bool type6SectionIntsAreValid(Curve[] aSideInts, Curve[] bSideInts, Curve[] aSideGirderInts, Curve[] bSideGirderInts, Curve[] fbAInts, Curve[] fbBInts, int frameCounter, int pos)
        {
            if (aSideInts == null || bSideInts == null || aSideGirderInts == null || bSideGirderInts == null)
            {
                // MEANS THE GROUPS ARE NOT INTERSECTING AT THIS POINT
                csLogger.log($"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                return false;
            }

            if (aSideInts.Count() == 0 || bSideInts.Count() == 0 || aSideGirderInts.Count() == 0 || bSideGirderInts.Count() == 0)
            {
                csLogger.log($"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Converts the given frame objects into parts through CmdDefinePart and then deletes the
        /// source objects from the document. When nothing is given it only logs a message and
        /// returns.
        /// </summary>
        internal static void defineFrames(List<Guid> guids, RhinoDoc doc, double partThickness, bool addFlatbarToFrames, List<Dictionary<Guid, Curve>> fbRefCrvsToMoveList, double tol, string fbType)
        {
            // REMOVE TYPE 2 SPECIFIC CURVE DICTIONARY SO IT IS EMPTY TO BE FILLED WITH PART CREATIONS
            CmdDefinePart.RawPartAndCreateParts = new Dictionary<Guid, Guid>();

            if (guids.Count == 0)
            {
                csLogger.log("COULD NOT CREATE ANY FRAMES WITH GIVEN INPUTS!");
                return;
            }

            // Automatic curve orientation and the frame-generation flag are switched on only for
            // the conversion. Both are saved and switched back off below.
            Properties.Settings.Default.autoDefCrvOri = true;
            fromFrameGen = true;
            Properties.Settings.Default.Save();

            // The whole list is handed over through CmdDefinePart.allBreps with the index reset to
            // 0, while the call below names only the first object. The thickness is formatted
            // invariantly so that the decimal separator is always a dot.
            CmdDefinePart.allBreps = guids.Select(m => new ObjRef(m)).ToArray();
            CmdDefinePart.brepIndex = 0;

            CmdDefinePart.defBrepAsCrv(guids[0], doc, partThickness.ToString(CultureInfo.InvariantCulture), new ObjRef(guids[0]).Surface(), frameMaterial);

            // Every source object is deleted once conversion has been started.
            foreach (var o in guids)
                doc.Objects.Delete(new ObjRef(o), true, true);

            Properties.Settings.Default.autoDefCrvOri = false;
            fromFrameGen = false;
            Properties.Settings.Default.Save();

            // Flat bars are added only after the flags are restored, using the part map filled
            // during conversion.
            if (addFlatbarToFrames)
                addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbRefCrvsToMoveList, tol, fbType);

            return;
        }

        #region TYPE2
        /// <summary>
        /// Returns the part of crv1 between its first intersection with crv2 and its first
        /// intersection with crv3, so both pairs must intersect. For example, on a domain of 0..10
        /// with t0 = 3 and t1 = 7, the split pieces are [0,3], [3,7] and [7,10], and index 1
        /// returns [3,7].
        /// </summary>
        private static Curve getType2LineCrv(Curve crv1, Curve crv2, Curve crv3, double tol)
        {
            var ces = Intersection.CurveCurve(crv1, crv2, tol, tol);
            var ces2 = Intersection.CurveCurve(crv1, crv3, tol, tol);
            double t0;
            crv1.ClosestPoint(ces[0].PointA, out t0);
            double t1;
            crv1.ClosestPoint(ces2[0].PointA, out t1);
            return crv1.Split(new double[] { t0, t1 })[1];
        }

        /// <summary>
        /// Returns the parameter of whichever end of the curve lies nearer the point. If the start
        /// is 2 away and the end is 5 away, the start parameter is returned; ties go to the end.
        /// </summary>
        private static double getType2SideOffsetIntT(Curve sideFinalOffsetCrv, Point3d upsideSideIntPt)
        {
            Point3d ptToUse = new Point3d();

            if (sideFinalOffsetCrv.PointAtStart.DistanceTo(upsideSideIntPt) < sideFinalOffsetCrv.PointAtEnd.DistanceTo(upsideSideIntPt))
                ptToUse = sideFinalOffsetCrv.PointAtStart;
            else
                ptToUse = sideFinalOffsetCrv.PointAtEnd;

            sideFinalOffsetCrv.ClosestPoint(ptToUse, out double t3);

            return t3;
        }
        
        /// <summary>
        /// Fillets the end of the offset curve nearest upsideSideIntPt to the start of toArcLineCrv
        /// with the given radius. Among the arc-shaped results the shortest is kept, so at least
        /// one arc must come back for TryGetArc to be reached.
        /// </summary>
        private static Arc getType2Arc1(Curve toArcLineCrv, Point3d upsideSideIntPt, Curve upsideFinalOffsetCrv, double arcRadius1)
        {
            toArcLineCrv.ClosestPoint(toArcLineCrv.PointAtStart, out double t01);

            Point3d closestPt = new Point3d();
            if (upsideFinalOffsetCrv.PointAtStart.DistanceTo(upsideSideIntPt) < upsideFinalOffsetCrv.PointAtEnd.DistanceTo(upsideSideIntPt))
                closestPt = upsideFinalOffsetCrv.PointAtStart;
            else
                closestPt = upsideFinalOffsetCrv.PointAtEnd;

            upsideFinalOffsetCrv.ClosestPoint(closestPt, out double t12);

            // The arguments mean no join, trimmed inputs, arc extension enabled, a 0.1 tolerance
            // and the active document's angle tolerance.
            Curve.CreateFilletCurves(upsideFinalOffsetCrv, upsideFinalOffsetCrv.PointAt(t12), toArcLineCrv, toArcLineCrv.PointAt(t01), arcRadius1, false, true, true, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians)
                .Where(r => r.IsArc())
                .OrderBy(r => r.GetLength())
                .FirstOrDefault()
                .TryGetArc(out Arc resAr, 0.1);

            return resAr;
        }

        /// <summary>
        /// Returns the first point-type intersection of the two sections. When only overlaps occur,
        /// it falls back to the point nearest centerPt on the shorter of the first two pieces of
        /// upsideSection, split at the first overlap's range.
        /// </summary>
        private static Point3d getType2UpsideSideIntPt(Curve upsideSection, Curve sideSection, double tol, Point3d centerPt)
        {
            var ces5 = Intersection.CurveCurve(upsideSection, sideSection, tol, tol);
            Point3d upsideSideIntPt = new Point3d();

            foreach (IntersectionEvent intse in ces5)
            {
                if (!intse.IsPoint)
                    continue;

                upsideSideIntPt = intse.PointA;

                break;
            }

            // The default Point3d (the origin) serves as the not-found marker for the fallback
            // branch.
            if (upsideSideIntPt == new Point3d())
            {
                var spltBot = upsideSection.Split(new double[] { ces5[0].OverlapA.T0, ces5[0].OverlapA.T1 });

                Curve spltBotCrv = null;
                if (spltBot[0].GetLength() < spltBot[1].GetLength())
                    spltBotCrv = spltBot[0];
                else
                    spltBotCrv = spltBot[1];

                spltBotCrv.ClosestPoint(centerPt, out double josho11);
                upsideSideIntPt = spltBotCrv.PointAt(josho11);
            }

            return upsideSideIntPt;
        }

        /// <summary>
        /// Joins each array within tol and returns the first joined curve of each. The results come
        /// back by position, in the same order as the five input arrays; every array must be
        /// non-empty.
        /// </summary>
        private static (
            Curve girderInt,
            Curve fbCrvInt,
            Curve topSideCrvInt,
            Curve bottomSideCrvInt,
            Curve sideSideCrvInt
            ) getType2MergeSectionInts(
                Curve[] girderCrvInts, 
                Curve[] fbCrvInts, 
                Curve[] upsideCrvInts, 
                Curve[] sideCrvInts, 
                Curve[] bottomCrvInts,
                double tol)
        {
            Curve givenFBCrvInt = Curve.JoinCurves(girderCrvInts, tol)[0];
            Curve bpCrvInt = Curve.JoinCurves(fbCrvInts, tol)[0];
            Curve girderCrvInt = Curve.JoinCurves(upsideCrvInts, tol)[0];
            Curve sideCrvInt = Curve.JoinCurves(sideCrvInts, tol)[0];
            Curve botCrvInt = Curve.JoinCurves(bottomCrvInts, tol)[0];

            return (givenFBCrvInt, bpCrvInt, girderCrvInt, sideCrvInt, botCrvInt);           
        }

        /// <summary>
        /// Cleans all four arrays in place by ref, so the caller's variables point to the cleaned
        /// arrays afterwards.
        /// </summary>
        private static void cleanType2MidConnCrvs(ref Curve[] girderCrvInts, ref Curve[] upsideCrvInts, ref Curve[] sideCrvInts, ref Curve[] bottomCrvInts, double tol)
        {
            girderCrvInts = CmdAddFrame.cleanMidConnectionCrvs(girderCrvInts, tol);
            upsideCrvInts = CmdAddFrame.cleanMidConnectionCrvs(upsideCrvInts, tol);
            sideCrvInts = CmdAddFrame.cleanMidConnectionCrvs(sideCrvInts, tol);
            bottomCrvInts = CmdAddFrame.cleanMidConnectionCrvs(bottomCrvInts, tol);
        }

        /// <summary>
        /// Unlike the type 6 check, the flat-bar array must also be present and non-empty here, so
        /// all five groups need a section.
        /// </summary>
        private static bool type2SectionIntsAreValid(Curve[] girderCrvInts, Curve[] fbCrvInts, Curve[] upsideCrvInts, Curve[] sideCrvInts, Curve[] bottomCrvInts, int frameCounter, int pos)
        {
            // WHEN THERE IS NO INTERSECTION FOR BREPS, ARRAY CONTAINING FROM THEM IS NULL
            if (girderCrvInts == null || fbCrvInts == null || upsideCrvInts == null || sideCrvInts == null || bottomCrvInts == null)
            {
                // MEANS THE GROUPS ARE NOT INTERSECTING AT THIS POINT
                csLogger.log($"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                return false;
            }
            // THIS METHOD ALLOCATES EMPTY CURVES IN AN ARRAY IT RETURNS TRUE IF NOT NULL
            if (girderCrvInts.Count() == 0 || fbCrvInts.Count() == 0 || upsideCrvInts.Count() == 0 || sideCrvInts.Count() == 0 || bottomCrvInts.Count() == 0)
            {
                csLogger.log($"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Slices each brep group with the plane and gathers the curves per group. Breps with no
        /// section are skipped, so a group stays empty rather than null. The flat-bar result comes
        /// straight from one intersection and can be null, which the type 2 validity check handles.
        /// </summary>
        private static (Curve[] girderInts, Curve[] fbInts, Curve[] upsideInts, Curve[] sideInts, Curve[] bottomInts) getType2SectionInts(Brep[] girderBreps, Brep[] upsideBreps, Brep[] sideBreps, Brep[] bottomBreps, Brep fbBrep, Plane cutterPlane, double tol)
        {
            Curve[] girderCrvInts = new Curve[0];
            Curve[] upsideCrvInts = new Curve[0];
            Curve[] sideCrvInts = new Curve[0];
            Curve[] bottomCrvInts = new Curve[0];
            Curve[] fbCrvInt;
            Point3d[] pOut3;

            // RETRIEVE INTERSECTION CURVES OF THE BREPS IN GIVEN PLANE
            foreach (var item in girderBreps)
            {
                Intersection.BrepPlane(item, cutterPlane, tol, out Curve[] xOut2, out Point3d[] pOut2);

                if (xOut2 == null)
                    continue;

                // Union appends the new curves and also drops any entry equal to one already
                // collected.
                girderCrvInts = girderCrvInts.Union(xOut2).ToArray();
            }

            // The intersection points from this call and from the loops are not used.
            Intersection.BrepPlane(fbBrep, cutterPlane, tol, out fbCrvInt, out pOut3);

            foreach (var item in upsideBreps)
            {
                Intersection.BrepPlane(item, cutterPlane, tol, out Curve[] xOut2, out Point3d[] pOut2);

                if (xOut2 == null)
                    continue;

                upsideCrvInts = upsideCrvInts.Union(xOut2).ToArray();
            }

            foreach (var item in sideBreps)
            {
                Intersection.BrepPlane(item, cutterPlane, tol, out Curve[] xOut2, out Point3d[] pOut2);

                if (xOut2 == null)
                    continue;

                sideCrvInts = sideCrvInts.Union(xOut2).ToArray();
            }

            foreach (var item in bottomBreps)
            {
                Intersection.BrepPlane(item, cutterPlane, tol, out Curve[] xOut2, out Point3d[] pOut2);

                if (xOut2 == null)
                    continue;

                bottomCrvInts = bottomCrvInts.Union(xOut2).ToArray();
            }

            return (girderCrvInts, fbCrvInt, upsideCrvInts, sideCrvInts, bottomCrvInts);
        }

        #endregion
    }
}
