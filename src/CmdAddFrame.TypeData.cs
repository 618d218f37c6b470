/*
 * Holds the parameter sets for each frame type and the plane-based geometry helpers used to build
 * frames. Section curves are cut from breps with a plane, offset by the part thickness toward a
 * reference center point, and reduced to a single segment when possible. genBulkheads turns the
 * selected edge references into trimmed face breps, then visits frameNum positions spaced
 * frameSpace apart. At each position, processBulkheadPos gets section curves from
 * GetBulkheadCurvesAtPos and adds a planar brep to the document. The collected object ids then go
 * to defineFrames or createSolidFrames, depending on the define flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        #region Abstract

        /// <summary>
        /// Parameters shared by every frame type. genBulkheads reads startPos, frameNum and
        /// frameSpace to lay out the positions, partThickness, addFlatbarToFrames and fbType for
        /// the final step, define to choose that step, and material.
        /// </summary>
        internal abstract class TypeData
        {
            /// <summary>
            /// First position visited; with frameNum and frameSpace it fixes the integer positions
            /// genBulkheads walks through.
            /// </summary>
            internal int startPos { get; set; }
            internal int frameNum { get; set; }
            /// <summary>
            /// Step between positions; zero or a negative step with a positive frameNum gives no
            /// positions, because the loop bound then never exceeds startPos.
            /// </summary>
            internal int frameSpace { get; set; }
            internal double partThickness { get; set; }
            internal bool addFlatbarToFrames { get; set; }
            /// <summary>
            /// When true, genBulkheads passes the new planar breps to defineFrames; otherwise they
            /// go to createSolidFrames.
            /// </summary>
            internal bool define { get; set; }
            internal string fbType { get; set; }
            internal string material { get; set; }
        }

        internal class Type1Data : TypeData
        {
            internal double D { get; set; }
            internal double A { get; set; }
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
            internal bool ConnectStraight { get; set; }
        }

        internal class Type3Data : TypeData
        {
            internal double D { get; set; }
            internal double A { get; set; }
            internal double B { get; set; }
            internal double C { get; set; }
            internal double R5 { get; set; }
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
            internal double R4 { get; set; }
        }

        internal class Type5Data : TypeData
        {
            internal double A { get; set; }
            internal double B { get; set; }
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal bool isAParallel { get; set; }
        }
        internal class Type4Data : TypeData
        {
            internal double A { get; set; }
            internal double B { get; set; }
            internal double C { get; set; }
            internal double R5 { get; set; }
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
        }

        internal class Type2Data : TypeData
        {
            internal double D { get; set; }
            internal double A { get; set; }
            internal double B { get; set; }
            internal double C { get; set; }
            internal double E { get; set; }
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
            internal double R4 { get; set; }
        }

        internal static bool fromFrameGen = false;
        /// <summary>
        /// Class-wide value that genBulkheads overwrites with the material of the data it receives,
        /// so it keeps the last run's material after the call.
        /// </summary>
        internal static string frameMaterial = "";
        internal static string frameBlock = "";

        #endregion 

        #region Type6

        internal class Type6Data : TypeData
        {
            internal double D1 { get; set; }
            internal double D2 { get; set; }
            internal double A { get; set; }
            internal double B { get; set; }
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
            internal double RGirderFBA { get; set; }
            internal double RGirderFBB { get; set; }

        }

        /// <summary>
        /// Cuts every brep of the four groups, and the two optional flat bar breps, with
        /// cutterPlane, and returns the section curves in that order. Breps for which BrepPlane
        /// gives no curves are skipped, so a group can come back as an empty array.
        /// </summary>
        private static (Curve[], Curve[], Curve[], Curve[], Curve[], Curve[])
            getType6SectionInts(
            Brep[] ASideBreps,
            Brep[] BSideBreps,
            Brep[] girderABreps,
            Brep[] girderBBreps,
            Brep fbABrep,
            Brep fbBBrep,
            Plane cutterPlane,
            double tol)
        {
            Curve[] ASideInts = new Curve[0];
            Curve[] BSideInts = new Curve[0];
            Curve[] girderAInts = new Curve[0];
            Curve[] girderBInts = new Curve[0];
            foreach (var item in ASideBreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                // Each brep is cut separately with the same plane and tolerance; the point results
                // are ignored.
                Intersection.BrepPlane(item, cutterPlane, tol, out crvs, out pts);
                if (crvs == null)
                    continue;

                // Enumerable.Union appends the new curves while dropping duplicates under Curve's
                // default equality, so curves from all breps of a group collect in one array.
                ASideInts = ASideInts.Union(crvs).ToArray();
            }
            foreach (var item in BSideBreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                Intersection.BrepPlane(item, cutterPlane, tol, out crvs, out pts);
                if (crvs == null)
                    continue;

                BSideInts = BSideInts.Union(crvs).ToArray();
            }
            foreach (var item in girderABreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                Intersection.BrepPlane(item, cutterPlane, tol, out crvs, out pts);
                if (crvs == null)
                    continue;

                girderAInts = girderAInts.Union(crvs).ToArray();
            }
            foreach (var item in girderBBreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                Intersection.BrepPlane(item, cutterPlane, tol, out crvs, out pts);
                if (crvs == null)
                    continue;

                girderBInts = girderBInts.Union(crvs).ToArray();
            }

            // These stay null when the matching flat bar brep is null.
            Curve[] fbAInt = null;
            Curve[] fbBInt = null;

            if (fbABrep != null)
            {
                Point3d[] pts;
                Intersection.BrepPlane(fbABrep, cutterPlane, tol, out fbAInt, out pts);
            }
            if (fbBBrep != null)
            {
                Point3d[] pts;
                Intersection.BrepPlane(fbBBrep, cutterPlane, tol, out fbBInt, out pts);
            }

            return (ASideInts, BSideInts, girderAInts, girderBInts, fbAInt, fbBInt);
        }

        private static Point3d getGirderUpPt(Curve girderSection, Curve upsideSection, Point3d upsideSideIntPt)
        {
            // A fixed 0.1 tolerance is used for both point and overlap detection, whatever the
            // model tolerance is.
            var intsSecName = Intersection.CurveCurve(girderSection, upsideSection, 0.1, 0.1);
            List<Point3d> retPts = new List<Point3d>();
            foreach (var item in intsSecName)
            {
                if (item.IsPoint)
                    retPts.Add(item.PointA);
                else
                {
                    // For an overlap event only the end nearer upsideSideIntPt is kept, so each
                    // event contributes exactly one candidate point.
                    if (item.PointA.DistanceTo(upsideSideIntPt) < item.PointA2.DistanceTo(upsideSideIntPt))
                        retPts.Add(item.PointA);
                    else
                        retPts.Add(item.PointA2);
                }
            }
            // Takes the candidate nearest upsideSideIntPt. With no intersections, FirstOrDefault
            // yields the default tuple, so the result is the origin (0,0,0) and no error is
            // raised.
            var selectedIntPt =
                   retPts
                   // Map to a project of (point, distance) pairs
                   .Select(r => (
                                    point: new Point3d(r),
                                    distance: r.DistanceTo(upsideSideIntPt)))
                   // Order the list by distance
                   .OrderBy(r => r.distance)
                   // Take the first result (nearest point)
                   .FirstOrDefault()
                   // Get the point; if the list is empty, return default
                   .point;
            return selectedIntPt;
        }

        /// <summary>
        /// Offsets the crvInts curve chosen by getToOffsetCrv2 by thickness on both sides within
        /// cutterPlane, and keeps the side nearer centerPt, which is the offset toward the center.
        /// </summary>
        private static Curve getFinalOffsetCrv2(
            Curve section,
            Curve compareSection1,
            Curve compareSection2,
            Plane cutterPlane,
            double thickness,
            Point3d centerPt,
            double tol,
            Curve[] crvInts)
        {
            var toOffsetCrv = getToOffsetCrv2(section, compareSection1, compareSection2, tol, crvInts);

            // Only the first curve of each Offset result is used, so each Offset call is expected
            // to return at least one curve.
            var normalCrv = toOffsetCrv.Offset(cutterPlane, thickness, tol, CurveOffsetCornerStyle.Smooth)[0];
            var oppositeCrv = toOffsetCrv.Offset(cutterPlane, -thickness, tol, CurveOffsetCornerStyle.Smooth)[0];

            normalCrv.ClosestPoint(centerPt, out double param1);
            oppositeCrv.ClosestPoint(centerPt, out double param2);

            var dist1 = normalCrv.PointAt(param1).DistanceTo(centerPt);
            var dist2 = oppositeCrv.PointAt(param2).DistanceTo(centerPt);

            Curve selectedOffset = null;

            // Ties go to the negative offset. Example: if the closest points lie 12 and 8 units
            // from centerPt, dist1 < dist2 is false and oppositeCrv is kept.
            if (dist1 < dist2)
                selectedOffset = normalCrv;
            else
                selectedOffset = oppositeCrv;

            // Unlike getFinalOffsetCrv, a failure in processForDifferentThk is swallowed here, and
            // the unprocessed offset is returned.
            try
            {
                selectedOffset = processForDifferentThk(selectedOffset, tol);
            }
            catch (Exception)
            {

            }

            return selectedOffset;
        }

        /// <summary>
        /// Finds the stretch of section between the points where it meets compareSection1 and
        /// compareSection2, then returns the join of the crvInts curves that touch that stretch.
        /// </summary>
        private static Curve getToOffsetCrv2(
            Curve section,
            Curve compareSection1,
            Curve compareSection2,
            double tol,
            Curve[] crvInts)
        {
            // Only the first event of each intersection is used, and its OverlapA.T0 is taken as a
            // split parameter, so both intersections must report at least one event.
            var overlap1 =
                Intersection
                .CurveCurve(section, compareSection1, tol, tol);

            var overlap2 =
                Intersection
                .CurveCurve(section, compareSection2, tol, tol);

            // The split pieces are ranked by how far their length midpoint lies from the midpoint
            // of the two split points. Example: split points at (0,0,0) and (10,0,0) give the
            // reference point (5,0,0), and the piece running between them wins.
            var toOffsetCrv =
                section
                .Split(new double[] { overlap1[0].OverlapA.T0, overlap2[0].OverlapA.T0 })
                .OrderBy(r =>
                {
                    var mp = r.PointAtNormalizedLength(0.5);

                    return mp.DistanceTo((section.PointAt(overlap1[0].OverlapA.T0) + section.PointAt(overlap2[0].OverlapA.T0)) / 2);
                }).FirstOrDefault();

            // Keeps the crvInts curves that intersect the chosen piece, joins them, and returns
            // only the first joined curve.
            return Curve
                .JoinCurves(crvInts.Where(r => Intersection.CurveCurve(toOffsetCrv, r, tol, tol).Count > 0).ToArray(), tol)[0];
        }

        /// <summary>
        /// Rotates copies of nurbsCurve by toArcDegree both ways about the cutterPlane normal
        /// through rotateCenter, and returns the copy whose length midpoint ends nearer
        /// distanceComparisonPt.
        /// </summary>
        private static Curve getCloserRotation(double toArcDegree, NurbsCurve nurbsCurve, Plane cutterPlane, Point3d rotateCenter, Point3d distanceComparisonPt)
        {
            // Rotate pull flatbar adjustment (counter-clockwise)
            double toArcRadian = toArcDegree * Math.PI / 180;
            Curve returnCrv = null;
            // Both rotations work on duplicates, so nurbsCurve itself is left unchanged.
            Curve ccwAdjustCrv = nurbsCurve.DuplicateCurve();
            Curve cwAdjustCrv = nurbsCurve.DuplicateCurve();


            // Example: toArcDegree 90 gives about 1.5708 radians; one copy turns by +90 degrees
            // and the other by -90 degrees.
            ccwAdjustCrv.Transform(Transform.Rotation(toArcRadian, cutterPlane.Normal, rotateCenter));
            cwAdjustCrv.Transform(Transform.Rotation(-toArcRadian, cutterPlane.Normal, rotateCenter));

            // On a tie the negative-angle copy is returned.
            if (ccwAdjustCrv.PointAtNormalizedLength(0.5).DistanceTo(distanceComparisonPt) < cwAdjustCrv.PointAtNormalizedLength(0.5).DistanceTo(distanceComparisonPt))
                returnCrv = ccwAdjustCrv;
            else
                returnCrv = cwAdjustCrv;

            return returnCrv;
        }

        /// <summary>
        /// Same offset-and-choose step as getFinalOffsetCrv2, but the curve to offset is the
        /// crvInts curve nearest centerPt, as picked by getToOffsetCrv.
        /// </summary>
        internal static Curve getFinalOffsetCrv(
            Curve[] crvInts,
            Point3d centerPt,
            Plane cutterPlane,
            double thickness,
            double tol)
        {
            var toOffsetCrv = getToOffsetCrv(crvInts, centerPt, tol);

            var normalCrv = toOffsetCrv.Offset(cutterPlane, thickness, tol, CurveOffsetCornerStyle.Smooth)[0];
            var oppositeCrv = toOffsetCrv.Offset(cutterPlane, -thickness, tol, CurveOffsetCornerStyle.Smooth)[0];

            normalCrv.ClosestPoint(centerPt, out double param1);
            oppositeCrv.ClosestPoint(centerPt, out double param2);

            var dist1 = normalCrv.PointAt(param1).DistanceTo(centerPt);
            var dist2 = oppositeCrv.PointAt(param2).DistanceTo(centerPt);

            Curve selectedOffset = null;

            if (dist1 < dist2)
                selectedOffset = normalCrv;
            else
                selectedOffset = oppositeCrv;


            // Exceptions from this step are not caught here and reach the caller.
            selectedOffset = processForDifferentThk(selectedOffset, tol);

            return selectedOffset;
        }

        /// <summary>
        /// Returns the single segment when the curve has exactly one segment, and the curve itself
        /// otherwise. A null or empty segment list is treated as the curve alone, so crv comes back
        /// unchanged.
        /// </summary>
        private static Curve processForDifferentThk(Curve crv, double tol)
        {
            var segments = crv.DuplicateSegments();
            if (segments == null)
                segments = new Curve[] { crv };
            if (segments.Count() == 0)
                segments = new Curve[] { crv };

            if (segments.Count() == 1)
                return segments[0];

            return crv;
        }
        #endregion

        /// <summary>
        /// Checks whether the two points lie on a line parallel to one of the world axes.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="tol"></param>
        /// <returns>True if two of the coordinates match within the tolerance, otherwise False</returns>
        private static bool atSameAxis(Point3d pt1, Point3d pt2, double tol)
        {
            // Each check covers one axis direction; for example, matching X and Y means the line
            // runs along Z. Example: (0,0,0) and (0,0.05,5) with tol 0.1 match on X and Y, so the
            // result is true. Identical points also return true.
            bool retVal = false;

            if (Math.Abs(pt1.X - pt2.X) <= tol && Math.Abs(pt1.Y - pt2.Y) <= tol)
                retVal = true;

            if (Math.Abs(pt1.X - pt2.X) <= tol && Math.Abs(pt1.Z - pt2.Z) <= tol)
                retVal = true;

            if (Math.Abs(pt1.Z - pt2.Z) <= tol && Math.Abs(pt1.Y - pt2.Y) <= tol)
                retVal = true;

            return retVal;
        }

        /// <summary>
        /// Joins the curves, then returns the joined curve whose closest point is nearest centerPt,
        /// or null when there are no curves.
        /// </summary>
        internal static Curve getToOffsetCrv(
            Curve[] crvInts,
            Point3d centerPt,
            double tol)
        {
            Curve selectedCrv = null;
            // A large start value, so the first curve's distance is normally smaller and that
            // curve is taken through the else branch.
            double closestDist = 99999999;
            // Joining uses the fixed 0.1 tolerance rather than tol, so pieces whose ends meet
            // within 0.1 are compared as one curve.
            crvInts = Curve.JoinCurves(crvInts, 0.1);

            foreach (var item in crvInts)
            {
                item.ClosestPoint(centerPt, out double intersectedParameter);
                var curveToPointDistance = item.PointAt(intersectedParameter).DistanceTo(centerPt);

                // if distance are the same 
                if (Math.Abs(curveToPointDistance - closestDist) < tol)
                {
                    var selectedCrvLen = selectedCrv.GetLength();
                    var itemLen = item.GetLength();

                    if (selectedCrvLen < itemLen)
                    {
                        selectedCrv = item;
                        closestDist = curveToPointDistance;
                    }
                }
                else if (curveToPointDistance < closestDist)
                {
                    selectedCrv = item;
                    closestDist = curveToPointDistance;
                }
            }

            return selectedCrv;
        }

        internal static void genBulkheads(List<List<ObjRef>> edgeRefs, TypeData type1Data, bool isTransversal, List<(string, double)> axLimits)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            double tol = 0.1; //all cacluation uses 0.1 modeltol
            int startPos = type1Data.startPos;
            int frameNum = type1Data.frameNum;
            int frameSpace = type1Data.frameSpace;
            double thickness = type1Data.partThickness;
            bool addFB = type1Data.addFlatbarToFrames;
            // Stored in the class-wide static, which keeps this value after the call.
            frameMaterial = type1Data.material;

            csLogger.log("Getting trimmed surface breps..");
            var getSurfaces = new List<List<Surface>>();

            //For each edge list make a surface list
            for (int i = 0; i < edgeRefs.Count; i++)
            {
                // Each ObjRef is resolved to its surface. The next step casts that surface to
                // BrepFace, so the refs are expected to point at brep faces; otherwise the cast
                // gives null and DuplicateFace throws.
                getSurfaces.Add(edgeRefs[i].Select(r => r.Surface()).ToList());
            }

            List<List<Brep>> sideBreps = new List<List<Brep>>();

            for (int i = 0; i < getSurfaces.Count; i++)
            {
                // DuplicateFace(true) keeps the face trims, giving one trimmed single-face brep
                // per edge reference, grouped the same way as edgeRefs.
                sideBreps.Add(
                       getSurfaces[i].Select(r => (r as BrepFace).DuplicateFace(true)).ToList());
            }

            csLogger.log("Trimmed surface breps received.");

            var guids = new List<Guid>();
            int frameCounter = 0;




            // Visits frameNum positions. Example: startPos 10, frameNum 3 and frameSpace 5 give
            // the bound 25 and the positions 10, 15 and 20.
            for (int i = startPos; i < startPos + (frameNum * frameSpace); i = i + frameSpace)
            {
                // frameCounter and guids are passed by ref, so each position can advance the
                // counter and append its new object id.
                processBulkheadPos(i, tol, ref frameCounter, sideBreps, ref guids, type1Data, doc, isTransversal, axLimits);
            }

            // Every id collected above goes to exactly one of the two finishing steps, chosen by
            // the define flag.
            if (type1Data.define)
                defineFrames(guids, doc, thickness, addFB, new List<Dictionary<Guid, Curve>>(), tol, type1Data.fbType);

            else
                createSolidFrames(guids, doc, thickness);
            
            return;


        }
        private static void processBulkheadPos(int pos, double tol, ref int frameCounter, List<List<Brep>> sideBreps, ref List<Guid> guids, TypeData formData, RhinoDoc doc, bool isTransversal, List<(string, double)> axLimits)
        {
            // Any exception in this position is caught and ignored, so a failing position adds no
            // object and the loop in genBulkheads carries on.
            try
            {
                // An empty result means no frame is made at this position.
                var crvInts = GetBulkheadCurvesAtPos(pos, tol, 
                    ref frameCounter, sideBreps, formData, doc, 
                    isTransversal, axLimits);

                if (crvInts.Count() == 0)
                    return;

                // Only the first returned curve becomes the frame outline.
                Curve intCrv = crvInts[0];

                // Simplify returns null when it cannot simplify, and the original curve is kept in
                // that case.
                intCrv = intCrv.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? intCrv;
                // Only the first planar brep built from the outline is added, and its id is
                // recorded for the finishing step.
                var srf = Brep.CreatePlanarBreps(intCrv, tol)[0];
                var intSurface = srf.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];

                var guid = doc.Objects.AddBrep(srf);
                guids.Add(guid);
            }
            catch (Exception) { }
        }

    }
}
