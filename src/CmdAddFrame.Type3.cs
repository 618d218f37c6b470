/*
 * Cuts frame outlines out of part breps by slicing them with a section plane placed at a given
 * position. The type 3 path takes four part groups A–D and sections each one. It bridges gaps,
 * joins each group into one curve and ties the opposite parts A and C to their neighbours B and D.
 * It then splits every part at its two neighbours and builds the outline from offset pieces,
 * corner arcs (R1–R4), cutout arcs (R5) and connecting lines, and joins them. The bulkhead path
 * does the same slicing for any number of side groups through the csFrameHandler array helpers,
 * then applies axis limits. Both paths share frameCounter, which the caller carries from one call
 * to the next.
 */
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Returns the joined frame curves and four side curves. Each side curve is one corner arc
        /// joined to the line that follows it. Returns (null, null) when any part group is missing
        /// from the section at this position.
        /// </summary>
        internal static (Curve[], Curve[]) getType3CurvesAtPos(int pos, double tol, ref int frameCounter, Brep[] part1Breps, Brep[] part2Breps, Brep[] part3Breps, Brep[] part4Breps, Type3Data type3Data, RhinoDoc doc, bool isTransversal)
        {
            // Per-part values A–D go to the part with the same letter, R1–R4 to the corners AB,
            // BC, CD and DA in that order, and R5 to all four cutouts.
            double A = type3Data.A,
             B = type3Data.B,
             C = type3Data.C,
             D = type3Data.D,
             R1 = type3Data.R1,
             R2 = type3Data.R2,
             R3 = type3Data.R3,
             R4 = type3Data.R4,
             R5 = type3Data.R5,
             partThickness = type3Data.partThickness;

            // The counter is raised before the section is checked. A skipped position still uses
            // up a frame number, and that number is the one the log message shows.
            frameCounter++;
            // A transversal frame uses the YZ plane moved to x = pos, so pos 1200 gives the plane
            // x = 1200. Otherwise the ZX plane is moved to y = pos.
            var cutterPlane = Plane.WorldYZ;
            cutterPlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));

            if (!isTransversal)
            {
                cutterPlane = Plane.WorldZX;
                cutterPlane.Translate(new Vector3d(new Point3d(0, pos, 0)));
            }

            var (part1CrvInts, part2CrvInts, part3CrvInts, part4CrvInts) = getSectionInts(part1Breps, part2Breps, part3Breps, part4Breps, cutterPlane, tol);
            // Stops at the first group with no section curve, because every step below needs all
            // four sections.
            if (!hasValidSectionInts(part1CrvInts, part2CrvInts, part3CrvInts, part4CrvInts, frameCounter, pos)) return (null, null);



            // Adds straight bridges between consecutive pieces that do not touch, so that the join
            // below can give one curve per part.
            part1CrvInts = ConnectNotIntersectingCurves(part1CrvInts, tol);
            part2CrvInts = ConnectNotIntersectingCurves(part2CrvInts, tol);
            part3CrvInts = ConnectNotIntersectingCurves(part3CrvInts, tol);
            part4CrvInts = ConnectNotIntersectingCurves(part4CrvInts, tol);

            // Only the first joined curve is kept. Pieces that still do not join into it are not
            // used for the frame.
            var partASection = Curve.JoinCurves(part1CrvInts, tol)[0];
            var partBSection = Curve.JoinCurves(part2CrvInts, tol)[0];
            var partCSection = Curve.JoinCurves(part3CrvInts, tol)[0];
            var partDSection = Curve.JoinCurves(part4CrvInts, tol)[0];

            // A and C are extended toward both B and D, while B and D stay as they are. Each call
            // does nothing when the two sections already touch within 0.1.
            AddConnectionLineToSectionCurve(ref partCSection, partBSection);
            AddConnectionLineToSectionCurve(ref partCSection, partDSection);
            AddConnectionLineToSectionCurve(ref partASection, partBSection);
            AddConnectionLineToSectionCurve(ref partASection, partDSection);

            var centerPt = getCenterPtType3(new Curve[] { partASection, partBSection, partCSection, partDSection });
            // Each part is split where it meets its two neighbours in the ring A–B–C–D. A uses B
            // and D, and B uses A and C. The meeting points are picked nearest to the shared
            // centre point.
            part1CrvInts = getIntervalCrvs(partASection, partBSection, partDSection, tol, centerPt);
            part2CrvInts = getIntervalCrvs(partBSection, partASection, partCSection, tol, centerPt);
            part3CrvInts = getIntervalCrvs(partCSection, partBSection, partDSection, tol, centerPt);
            part4CrvInts = getIntervalCrvs(partDSection, partASection, partCSection, tol, centerPt);

            // These neighbour meeting events are only used to place the inner cutout arcs further
            // down.
            var partInt_A_B = Intersection.CurveCurve(partASection, partBSection, tol, tol);
            var partInt_B_C = Intersection.CurveCurve(partBSection, partCSection, tol, tol);
            var partInt_C_D = Intersection.CurveCurve(partCSection, partDSection, tol, tol);
            var partInt_D_A = Intersection.CurveCurve(partDSection, partASection, tol, tol);

            // Each part's interval curves are passed with its own value A, B, C or D, together
            // with the centre and the section plane.
            var partAOffsetCrv = getFinalOffsetCrv(part1CrvInts, centerPt, cutterPlane, A, tol);
            var partBOffsetCrv = getFinalOffsetCrv(part2CrvInts, centerPt, cutterPlane, B, tol);
            var partCOffsetCrv = getFinalOffsetCrv(part3CrvInts, centerPt, cutterPlane, C, tol);
            var partDOffsetCrv = getFinalOffsetCrv(part4CrvInts, centerPt, cutterPlane, D, tol);

            // Corner arcs are made between adjacent results in the same ring order, with R1 for
            // A–B through R4 for D–A. The two remaining sections are passed as the last section
            // arguments.
            var arcAB = getArcBetweenPartOffset(partAOffsetCrv, partBOffsetCrv, partASection, partBSection, partDSection, partCSection, R1, tol);
            var arcBC = getArcBetweenPartOffset(partBOffsetCrv, partCOffsetCrv, partBSection, partCSection, partASection, partDSection, R2, tol);
            var arcCD = getArcBetweenPartOffset(partCOffsetCrv, partDOffsetCrv, partCSection, partDSection, partBSection, partASection, R3, tol);
            var arcDA = getArcBetweenPartOffset(partDOffsetCrv, partAOffsetCrv, partDSection, partASection, partCSection, partBSection, R4, tol);

            // Each part gets a line between the two corner arcs that bound it. For example, line1
            // for A runs between arcAB and arcDA.
            var line1 = getLineBetweenArcs(partAOffsetCrv, arcAB, arcDA, tol);
            var line2 = getLineBetweenArcs(partBOffsetCrv, arcBC, arcAB, tol);
            var line3 = getLineBetweenArcs(partCOffsetCrv, arcCD, arcBC, tol);
            var line4 = getLineBetweenArcs(partDOffsetCrv, arcDA, arcCD, tol);

            var toInnerA = getToOffsetCrv(part1CrvInts, centerPt, tol);
            var toInnerB = getToOffsetCrv(part2CrvInts, centerPt, tol);
            var toInnerC = getToOffsetCrv(part3CrvInts, centerPt, tol);
            var toInnerD = getToOffsetCrv(part4CrvInts, centerPt, tol);

            // Cutout arcs follow the same ring order. Each gets the meeting events of the part
            // before and of the part after the adjacent pair, and all of them use R5.
            var cutOutArcA = getCutoutArc(toInnerA, toInnerB, partASection, partBSection, partInt_D_A, partInt_B_C, tol, cutterPlane, R5, centerPt, null);
            var cutOutArcB = getCutoutArc(toInnerB, toInnerC, partBSection, partCSection, partInt_A_B, partInt_C_D, tol, cutterPlane, R5, centerPt, null);
            var cutOutArcC = getCutoutArc(toInnerC, toInnerD, partCSection, partDSection, partInt_B_C, partInt_D_A, tol, cutterPlane, R5, centerPt, null);
            var cutOutArcD = getCutoutArc(toInnerD, toInnerA, partDSection, partASection, partInt_C_D, partInt_A_B, tol, cutterPlane, R5, centerPt, null);

            // Each side line lies between the part's own cutout arc and the cutout arc of the part
            // before it in the ring.
            var secSideLineA = getSecSideLine(toInnerA, cutOutArcA, cutOutArcD, tol);
            var secSideLineB = getSecSideLine(toInnerB, cutOutArcB, cutOutArcA, tol);
            var secSideLineC = getSecSideLine(toInnerC, cutOutArcC, cutOutArcB, tol);
            var secSideLineD = getSecSideLine(toInnerD, cutOutArcD, cutOutArcC, tol);

            // All sixteen pieces are joined at once. The result can hold more than one curve, for
            // example an outer loop and an inner loop.
            var frameCrvs = Curve.JoinCurves(
                [
                arcAB, arcBC, arcCD, arcDA,
                line1, line2, line3, line4,
                secSideLineA, secSideLineB, secSideLineC, secSideLineD,
                cutOutArcA, cutOutArcB, cutOutArcC, cutOutArcD
                ], tol);

            // Each side curve pairs a corner arc with the line of the part that comes before it in
            // the ring. arcAB goes with line1, which belongs to A. Only the first joined curve is
            // returned for each side.
            var boxSideCrv = Curve.JoinCurves([arcAB, line1], tol)[0];
            var bpsSideCrv = Curve.JoinCurves([arcBC, line2], tol)[0];
            var crvSideCrv = Curve.JoinCurves([arcCD, line3], tol)[0];
            var cutSideCrv = Curve.JoinCurves([arcDA, line4], tol)[0];
            frameCrvs = AlignCurvePlanes(frameCrvs);
            return (frameCrvs, new Curve[] { boxSideCrv, bpsSideCrv, crvSideCrv, cutSideCrv });
        }

        /// <summary>
        /// Returns null when a side group has no section and an empty array when no centre point
        /// can be found. Callers may need to tell these two results apart.
        /// </summary>
        internal static Curve[] GetBulkheadCurvesAtPos(int pos, double tol, ref int frameCounter, List<List<Brep>> sideBreps, TypeData type3Data, RhinoDoc doc, bool isTransversal, List<(string, double)> axLimits)
        {
            frameCounter++;
            var cutterPlane = Plane.WorldYZ;
            cutterPlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));

            if (!isTransversal)
            {
                cutterPlane = Plane.WorldZX;
                cutterPlane.Translate(new Vector3d(new Point3d(0, pos, 0)));
            }
            // The slicing gives one list of section curves for each side group, in the same order
            // as sideBreps.
            List<List<Curve>> sideCurves = csFrameHandler.GetArraySectionInts(sideBreps, cutterPlane, tol);
            if (!csFrameHandler.HasValidSectionIntsArray(sideCurves, frameCounter, pos)) return null;
            sideCurves = csFrameHandler.ConnectNotIntersectingCurvesArray(sideCurves, tol);
            List<Curve> sectionCrvs = new List<Curve>();
            // Every side is joined into a single curve, and only the first join result is kept, as
            // in the type 3 path.
            for (int i = 0; i < sideCurves.Count(); i++)
            {
                sectionCrvs.Add(Curve.JoinCurves(sideCurves[i], tol)[0]);
            }
            csFrameHandler.AddConnectionLineToSectionCurveArray(ref sectionCrvs);
            var centerPt = csFrameHandler.GetCenterPtFromSectionArray(sectionCrvs);
            if (centerPt == Point3d.Unset) return new Curve[0];
            var intervalCrvs = csFrameHandler.getIntervalCrvsForArray(sectionCrvs, tol, centerPt);
            var toOffsetCrvs = csFrameHandler.getToOffsetCrvForArray(intervalCrvs, centerPt, tol);
            // The interval curves from every side are joined together into the frame outline.
            var frameCrv = Curve.JoinCurves(toOffsetCrvs, tol);
            frameCrv = AlignCurvePlanes(frameCrv);
            // Axis limits are applied last, after the planes are aligned, so they work on the
            // final outline.
            frameCrv = csFrameHandler.ApplyAxLimitations(frameCrv, axLimits);
            return frameCrv;
        }

        /// <summary>
        /// Extends baseCrv in place with a straight line toward the end of controlCrv that lies
        /// nearest to it. The curves are checked for touching with a fixed 0.1 tolerance, not the
        /// caller's tol.
        /// </summary>
        private static void AddConnectionLineToSectionCurve(ref Curve baseCrv, Curve controlCrv)
        {
            CurveIntersections intersections = Intersection.CurveCurve(baseCrv, controlCrv, 0.1, 0.1);
            if (intersections.Count() > 0) return;

            // ts and te are the base parameters nearest to the control curve's start and end
            // points.
            baseCrv.ClosestPoint(controlCrv.PointAtStart, out double ts);
            baseCrv.ClosestPoint(controlCrv.PointAtEnd, out double te);
            Curve connectionLineCrv;
            // The control end that is closer to the base wins. If the start is 5 away and the end
            // is 40 away, the line runs from base point ts to the control start.
            if (baseCrv.PointAt(ts).DistanceTo(controlCrv.PointAtStart) < baseCrv.PointAt(te).DistanceTo(controlCrv.PointAtEnd))
            {
                connectionLineCrv = new Line(baseCrv.PointAt(ts), controlCrv.PointAtStart).ToNurbsCurve();
                Point3d closerBase = baseCrv.PointAt(ts).DistanceTo(baseCrv.PointAtStart) < baseCrv.PointAt(ts).DistanceTo(baseCrv.PointAtEnd) ? baseCrv.PointAtStart : baseCrv.PointAtEnd;
                // When the foot of the line lies more than 0.1 from the base's nearer endpoint,
                // the base is split there and the longer piece is kept. This trims the overhang
                // past the joint so the line meets an end of the base.
                if (closerBase.DistanceTo(baseCrv.PointAt(ts)) > 0.1)
                    baseCrv = baseCrv.Split(ts).OrderByDescending((r) => r.GetLength()).First();
            }
            else
            {
                connectionLineCrv = new Line(baseCrv.PointAt(te), controlCrv.PointAtEnd).ToNurbsCurve();
                Point3d closerBase = baseCrv.PointAt(te).DistanceTo(baseCrv.PointAtStart) < baseCrv.PointAt(te).DistanceTo(baseCrv.PointAtEnd) ? baseCrv.PointAtStart : baseCrv.PointAtEnd;
                if (closerBase.DistanceTo(baseCrv.PointAt(te)) > 0.1)
                    baseCrv = baseCrv.Split(te).OrderByDescending((r) => r.GetLength()).First();
            }

            // Joining with 0.1 relies on the line starting exactly on the base, at the split point
            // or at the kept end.
            baseCrv = Curve.JoinCurves([baseCrv, connectionLineCrv], 0.1)[0];
        }

        /// <summary>
        /// A single curve is returned unchanged. Otherwise the curves are sorted by length, and the
        /// shortest is projected onto the plane of the longest. The two are returned as a pair,
        /// longest first.
        /// </summary>
        private static Curve[] AlignCurvePlanes(Curve[] frameCrvs)
        {
            if (frameCrvs.Count() == 1) return frameCrvs;

            List<Curve> curves = frameCrvs.OrderByDescending(r => r.GetLength()).ToList();
            Curve baseCurve = curves.FirstOrDefault();
            Curve controlCurve = curves.Last();
            baseCurve.TryGetPlane(out Plane plane, 0.1);
            Curve projectedCrv = Curve.ProjectToPlane(controlCurve, plane);
            return new List<Curve>() { baseCurve, projectedCrv }.ToArray();
        }

        /// <summary>
        /// Walks the pieces in array order and inserts a straight bridge after piece i whenever it
        /// does not meet piece i+1 within tol. There is no bridge between the last piece and the
        /// first.
        /// </summary>
        internal static Curve[] ConnectNotIntersectingCurves(Curve[] sectionCrvs, double tol)
        {
            List<Curve> list = new List<Curve>();
            for (int i = 0; i < sectionCrvs.Count(); i++)
            {
                list.Add(sectionCrvs[i]);
                if (i + 1 < sectionCrvs.Count())
                {
                    CurveIntersections intersections = Intersection.CurveCurve(sectionCrvs[i], sectionCrvs[i + 1], tol, tol);
                    if (intersections.Count == 0)
                    {
                        // All four endpoint distances are compared, and the shortest one decides
                        // the bridge. With ss = 12, se = 3, es = 8 and ee = 20, the line joins the
                        // start of i to the end of i+1. Ties go to the first match in the order
                        // ss, se, es, ee.
                        double ss = sectionCrvs[i].PointAtStart.DistanceTo(sectionCrvs[i + 1].PointAtStart);
                        double se = sectionCrvs[i].PointAtStart.DistanceTo(sectionCrvs[i + 1].PointAtEnd);
                        double es = sectionCrvs[i].PointAtEnd.DistanceTo(sectionCrvs[i + 1].PointAtStart);
                        double ee = sectionCrvs[i].PointAtEnd.DistanceTo(sectionCrvs[i + 1].PointAtEnd);

                        double[] options = new double[] { ss, se, es, ee };
                        Line conL;
                        if (options.Min() == ss)
                            conL = new Line(sectionCrvs[i].PointAtStart, sectionCrvs[i + 1].PointAtStart);
                        else if (options.Min() == se)
                            conL = new Line(sectionCrvs[i].PointAtStart, sectionCrvs[i + 1].PointAtEnd);
                        else if (options.Min() == es)
                            conL = new Line(sectionCrvs[i].PointAtEnd, sectionCrvs[i + 1].PointAtStart);
                        else
                            conL = new Line(sectionCrvs[i].PointAtEnd, sectionCrvs[i + 1].PointAtEnd);

                        list.Add(conL.ToNurbsCurve());
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Folds the pieces left to right into c_crv. Touching pieces are joined, and gaps are
        /// closed with a connection line plus a fillet of radius 150. The flag is true only when
        /// more than one piece was merged.
        /// </summary>
        internal static (Curve[], bool) TrySmoothConnection(Curve[] sectionCrvs)
        {
            Curve c_crv = null;
            for (int i = 0; i < sectionCrvs.Count(); i++)
            {
                try
                {
                    if (i + 1 < sectionCrvs.Count())
                    {
                        // After the first step, the curve built so far stands in for piece i, so
                        // every new piece is attached to everything merged before it.
                        Curve current = c_crv == null ? sectionCrvs[i] : c_crv;
                        CurveIntersections intersections = Intersection.CurveCurve(current, sectionCrvs[i + 1], 0.1, 0.1);
                        if (intersections.Count == 0)
                        {
                            var tangents = GetClosestPointTangents(current, sectionCrvs[i + 1]);
                            var currentTangent = tangents.Item1;
                            var currentPt = tangents.Item2;
                            var nextTangent = tangents.Item3;
                            var nextPt = tangents.Item4;
                            var connectionLineCrvInfo = GetConnectionLineCurve(current, sectionCrvs[i + 1], currentTangent, currentPt, nextTangent, nextPt);
                            Curve connectionLineCrv = connectionLineCrvInfo.Item1;
                            bool connectionAtCurrent = connectionLineCrvInfo.Item2;
                            // When neither tangent line reaches the other curve, the input is
                            // returned untouched with false.
                            if (connectionLineCrv == null) return (sectionCrvs, false);

                            Curve c1, c2;
                            // The connection line is joined to the curve it starts from. The
                            // fillet then runs between that joined curve and the other curve,
                            // picked near the middle of the line and the middle of the other
                            // curve.
                            if (connectionAtCurrent)
                            {
                                c1 = Curve.JoinCurves([current, connectionLineCrv], 0.1).FirstOrDefault();
                                c2 = sectionCrvs[i + 1];
                            }
                            else
                            {
                                c1 = Curve.JoinCurves([sectionCrvs[i + 1], connectionLineCrv], 0.1).FirstOrDefault();
                                c2 = current;
                            }
                            c_crv = Curve.JoinCurves(Curve.CreateFilletCurves(
                                c1,
                                connectionLineCrv.PointAtNormalizedLength(0.5),
                                c2,
                                c2.PointAtNormalizedLength(0.5),
                                150, true, true, true, 0.1, 0.1), 0.1)[0];
                        }
                        else
                            c_crv = Curve.JoinCurves([current, sectionCrvs[i + 1]], 0.1)[0];

                    }
                }
                catch
                {
                    // Any exception from the geometry calls gives up on the whole merge and
                    // returns the original pieces with false.
                    return (sectionCrvs, false);
                }
            }
            // A single piece never enters the merge, so it is reported as not smoothed.
            if (sectionCrvs.Count() == 1) return (sectionCrvs, false);
            return (new[] { c_crv }, true);
        }

        /// <summary>
        /// Tries the current curve's tangent line against the next curve first, then the next
        /// curve's tangent line against the current curve. The flag is true when the line attaches
        /// at the current curve.
        /// </summary>
        private static (Curve, bool) GetConnectionLineCurve(Curve current, Curve next, Vector3d currentTangent, Point3d currentPt, Vector3d nextTangent, Point3d nextPt)
        {
            //checking next curve to current curve
            var intersectionCurveLine1 = Intersection.CurveLine(next, new Line(currentPt, currentTangent), 0.1, 0.1);
            // Each tangent line runs from its point along the tangent vector and is as long as
            // that vector. Only hits within that span at 0.1 count.
            var intersectionCurveLine2 = Intersection.CurveLine(current, new Line(nextPt, nextTangent), 0.1, 0.1);
            if (intersectionCurveLine1 != null)
            {
                if (intersectionCurveLine1.Count > 0)
                {
                    // The line runs from the first hit on the next curve back to currentPt, so it
                    // starts on the curve it will be joined to.
                    return (new Line(intersectionCurveLine1[0].PointA, currentPt).ToNurbsCurve(), true);
                }
            }
            if (intersectionCurveLine2 != null)
            {
                if (intersectionCurveLine2.Count > 0)
                {
                    return (new Line(intersectionCurveLine2[0].PointA, nextPt).ToNurbsCurve(), false);
                }
            }
            return (null, false);
        }

        /// <summary>
        /// Sections every brep of each group with the same plane and collects all the curves per
        /// group. A brep that the plane misses adds nothing, so a group can end up empty but never
        /// null.
        /// </summary>
        private static (Curve[], Curve[], Curve[], Curve[]) getSectionInts(Brep[] part1Breps, Brep[] part2Breps, Brep[] part3Breps, Brep[] part4Breps, Plane cutterPlane, double tol)
        {
            var part1CrvInts = new Curve[0];
            foreach (var part1 in part1Breps)
            {
                var result = Intersection.BrepPlane(part1, cutterPlane, tol, out Curve[] c_crv, out Point3d[] intersectionPts);
                if (c_crv != null)
                    part1CrvInts = part1CrvInts.Union(c_crv).ToArray();
            }

            var part2CrvInts = new Curve[0];
            foreach (var part2 in part2Breps)
            {
                var result = Intersection.BrepPlane(part2, cutterPlane, tol, out Curve[] c_crv, out Point3d[] intersectionPts);
                if (c_crv != null)
                    part2CrvInts = part2CrvInts.Union(c_crv).ToArray();
            }

            var part3CrvInts = new Curve[0];
            foreach (var part3 in part3Breps)
            {
                var result = Intersection.BrepPlane(part3, cutterPlane, tol, out Curve[] c_crv, out Point3d[] intersectionPts);
                if (c_crv != null)
                    part3CrvInts = part3CrvInts.Union(c_crv).ToArray();
            }

            var part4CrvInts = new Curve[0];
            foreach (var part4 in part4Breps)
            {
                var result = Intersection.BrepPlane(part4, cutterPlane, tol, out Curve[] c_crv, out Point3d[] intersectionPts);
                if (c_crv != null)
                    part4CrvInts = part4CrvInts.Union(c_crv).ToArray();
            }

            return (part1CrvInts, part2CrvInts, part3CrvInts, part4CrvInts);
        }

        /// <summary>
        /// A group counts as missing when it is null or empty. Either case logs the frame number
        /// and the position and returns false.
        /// </summary>
        private static bool hasValidSectionInts(Curve[] part1CrvInts, Curve[] part2CrvInts, Curve[] part3CrvInts, Curve[] part4CrvInts, int frameCounter, int pos)
        {
            if (part1CrvInts == null || part2CrvInts == null || part3CrvInts == null || part4CrvInts == null)
            {
                csLogger.log($"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                return false;
            }
            if (part1CrvInts.Count() == 0 || part2CrvInts.Count() == 0 || part3CrvInts.Count() == 0 || part4CrvInts.Count() == 0)
            {
                csLogger.log($"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits partASection at its meeting points with partBSection and partDSection. Point
        /// events give one point, and overlaps give both ends measured on A. The candidate nearest
        /// centerPt is chosen for each neighbour.
        /// </summary>
        private static Curve[] getIntervalCrvs(Curve partASection, Curve partBSection, Curve partDSection, double tol, Point3d centerPt)
        {
            var intersectionsab = Intersection.CurveCurve(partASection, partBSection, tol, tol);
            var intersectionsdc = Intersection.CurveCurve(partASection, partDSection, tol, tol);
            var ptlistab = new List<Point3d>();
            Point3d partA_B_int;
            foreach (var v in intersectionsab)
            {
                if (v.IsPoint)
                    ptlistab.Add(v.PointA);
                else
                {
                    ptlistab.Add(partASection.PointAt(v.OverlapA.T0));
                    ptlistab.Add(partASection.PointAt(v.OverlapA.T1));
                }
            }
            // If A meets B at two points, 300 and 800 from the centre, the point at 300 is used.
            partA_B_int = ptlistab.OrderBy(r => r.DistanceTo(centerPt)).FirstOrDefault();

            var ptlistdc = new List<Point3d>();
            Point3d partA_D_int;
            foreach (var v in intersectionsdc)
            {
                if (v.IsPoint)
                    ptlistdc.Add(v.PointA);
                else
                {
                    ptlistdc.Add(partASection.PointAt(v.OverlapA.T0));
                    ptlistdc.Add(partASection.PointAt(v.OverlapA.T1));
                }
            }
            partA_D_int = ptlistdc.OrderBy(r => r.DistanceTo(centerPt)).FirstOrDefault();


            partASection.ClosestPoint(partA_D_int, out double para);
            partASection.ClosestPoint(partA_B_int, out double parb);

            // Splitting at two parameters gives up to three pieces, including the part of A that
            // lies between its two neighbours.
            var intervalCrvs = partASection.Split([para, parb]);

            return intervalCrvs;
        }
    }


}
