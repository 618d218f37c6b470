/*
 * Builds frame section curves by cutting selected part solids with a plane at each frame position
 * and trimming the cut curves into a closed profile. For type 5, getType5CurvesAtPos cuts the
 * upside, side and bottom breps with one large planar sheet and finds where the side meets the
 * other two. It can round the upper corner with radius R1 and cut a slot of radius R2 around the
 * lower corner, then closes the profile with a straight line. getLimberCutCurve supplies the slot
 * outline and getCornerPt the corner points. genType4 steps through frame positions, passes each
 * to processType4Pos with shared guid and curve collections, then either defines frames or creates
 * solid ones from them.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Returns the joined frame curves and a one-element hook array, or (null, null) when any
        /// part group misses the plane or any step throws. frameCounter is incremented before any
        /// check, so skipped positions still consume a frame number. When isAParallel is set,
        /// type5Data.A is overwritten with this position's upside length, so the shared data object
        /// changes from call to call.
        /// </summary>
        internal static (Curve[] frame, Curve[] hook) getType5CurvesAtPos(int pos, double tol, ref int frameCounter, Brep[] upsideBreps, Brep[] sideBreps, Brep[] bottomBreps, Type5Data type5Data, RhinoDoc doc, bool isTransversal)
        {

            var plane = Plane.WorldYZ;
            // A closed square about 2,000,000 units wide in world XY, made into a planar brep so
            // it can be intersected with solids as if it were an unbounded plane.
            var solidPlaneparallelTof1 = Brep.CreatePlanarBreps(new Polyline(new List<Point3d> { new Point3d(-999999, -999999, 0), new Point3d(-999999, 999999, 0), new Point3d(999999, 999999, 0), new Point3d(999999, -999999, 0), new Point3d(-999999, -999999, 0) }).ToNurbsCurve(), 0.1).FirstOrDefault();
            try
            {
                frameCounter++;
                plane = Plane.WorldYZ;
                // Transversal frames sit in a YZ plane at x = pos; otherwise the plane is ZX at y
                // = pos, e.g. pos 1200 gives the plane y = 1200.
                plane.Translate(new Vector3d(new Point3d(pos, 0, 0)));
                if (!isTransversal)
                {
                    plane = Plane.WorldZX;
                    plane.Translate(new Vector3d(new Point3d(0, pos, 0)));
                }

                // Moves the sheet from world XY onto the frame plane, keeping its extent, so each
                // group below is cut at the same section.
                solidPlaneparallelTof1.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));

                Curve[] upsideIntCurves = new Curve[0];
                foreach (var upsideBrep in upsideBreps)
                {
                    Rhino.Geometry.Intersect.Intersection.BrepBrep(solidPlaneparallelTof1, upsideBrep, tol, out Curve[] intCurves, out Point3d[] intPoints);
                    // Cuts from every brep in the group are accumulated into one array before
                    // joining.
                    upsideIntCurves = upsideIntCurves.Union(intCurves).ToArray();
                }

                Curve[] sideIntCurves = new Curve[0];
                foreach (var sideBrep in sideBreps)
                {
                    Rhino.Geometry.Intersect.Intersection.BrepBrep(solidPlaneparallelTof1, sideBrep, tol, out Curve[] intCurves, out Point3d[] intPoints);
                    sideIntCurves = sideIntCurves.Union(intCurves).ToArray();
                }

                Curve[] bottomIntCurves = new Curve[0];
                foreach (var bottomBrep in bottomBreps)
                {
                    Rhino.Geometry.Intersect.Intersection.BrepBrep(solidPlaneparallelTof1, bottomBrep, tol, out Curve[] intCurves, out Point3d[] intPoints);
                    bottomIntCurves = bottomIntCurves.Union(intCurves).ToArray();
                }

                if (upsideIntCurves == null || sideIntCurves == null || bottomIntCurves == null)
                {
                    csLogger.log($@"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                    return (null, null);
                }

                // A frame needs all three groups; a missing cut at this position makes the profile
                // impossible, so the position is logged and skipped.
                if (upsideIntCurves.Count() == 0 || sideIntCurves.Count() == 0 || bottomIntCurves.Count() == 0)
                {
                    csLogger.log($@"Passing frame {frameCounter} since selected parts not intersecting at the frame position {pos}");
                    return (null, null);
                }

                // Only the first joined curve is kept, so a group whose cuts do not join into one
                // curve is reduced to a single piece.
                var upsideSection = Curve.JoinCurves(upsideIntCurves, tol).FirstOrDefault();
                // Side cuts are first passed through ConnectNotIntersectingCurves with gap 0.1
                // before joining.
                sideIntCurves = sideIntCurves == null ? null : ConnectNotIntersectingCurves(sideIntCurves, 0.1);
                var sideSection = Curve.JoinCurves(sideIntCurves, tol).FirstOrDefault();
                var bottomSection = Curve.JoinCurves(bottomIntCurves, tol).FirstOrDefault();
                type5Data.A = type5Data.isAParallel ? upsideSection.GetLength() : type5Data.A;

                var upsideSideCornerPt = getCornerPt(sideSection, upsideSection);
                var bottomSideCornerPt = getCornerPt(sideSection, bottomSection);
                // The average of the upside endpoints and the lower corner lies inside the
                // profile; it is used below to choose the arc or slot piece facing the interior.
                var centerPt = (upsideSection.PointAtStart + upsideSection.PointAtEnd + bottomSideCornerPt) / 3;

                Curve hook_upsideSection = null;
                Curve hook_sideSection = null;
                Curve hook_upsideSectionLimberCut = null;
                // R1 > 0 rounds the upside/side corner: a circle of radius R1 centred on that
                // corner is split where it crosses both sections, and the arc nearest centerPt
                // becomes the fillet.
                if (type5Data.R1 > 0)
                {
                    // The circle must lie in the same plane as the section, YZ for transversal
                    // frames and ZX otherwise.
                    var upsideSectionIntPlane = isTransversal ? Plane.WorldYZ : Plane.WorldZX;
                    var upsideSectionCorner = new Circle(upsideSectionIntPlane, upsideSideCornerPt, type5Data.R1).ToNurbsCurve();
                    var upsideSectionIntCurveRes1 = Rhino.Geometry.Intersect.Intersection.CurveCurve(upsideSectionCorner, upsideSection, 0.1, 0.1);
                    var sideSectionIntCurveRes2 = Rhino.Geometry.Intersect.Intersection.CurveCurve(upsideSectionCorner, sideSection, 0.1, 0.1);
                    var intPtList = upsideSectionIntCurveRes1.Select(r => r.PointA).ToList();
                    intPtList.AddRange(sideSectionIntCurveRes2.Select(r => r.PointA).ToList());
                    List<double> intPtCorner = new List<double>();
                    foreach (var intPt in intPtList)
                    {
                        upsideSectionCorner.ClosestPoint(intPt, out double crv_t);
                        intPtCorner.Add(crv_t);
                    }
                    hook_upsideSectionLimberCut = upsideSectionCorner.Split(intPtCorner).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(centerPt)).FirstOrDefault();
                    // Trims the upside at the fillet and keeps the piece whose midpoint is farther
                    // from the corner, dropping the short stub inside the circle.
                    var upsideSectionIntPt = Rhino.Geometry.Intersect.Intersection.CurveCurve(upsideSection, hook_upsideSectionLimberCut, 0.1, 0.1).First().PointA;
                    upsideSection.ClosestPoint(upsideSectionIntPt, out double param);
                    hook_upsideSection = upsideSection.Split(param).OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(upsideSideCornerPt)).First();
                    var hook_sideSectionIntPt = Rhino.Geometry.Intersect.Intersection.CurveCurve(sideSection, hook_upsideSectionLimberCut, 0.1, 0.1).First().PointA;
                    sideSection.ClosestPoint(hook_sideSectionIntPt, out double param1);
                    sideSection.ClosestPoint(bottomSideCornerPt, out double param2);
                    // Splitting at the fillet point and at the lower corner gives up to three side
                    // pieces; the one whose midpoint is nearest the middle of that span is the
                    // segment between them.
                    hook_sideSection = sideSection.Split(new double[] { param1, param2 }).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo((bottomSideCornerPt + upsideSectionIntPt) / 2)).First();
                }
                else
                {
                    // Without a fillet the upside is used whole and the side is trimmed to the
                    // part between the two corners.
                    hook_upsideSection = upsideSection;
                    sideSection.ClosestPoint(bottomSideCornerPt, out double param1);
                    sideSection.ClosestPoint(upsideSideCornerPt, out double param2);
                    hook_sideSection = sideSection.Split(new double[] { param1, param2 }).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo((upsideSideCornerPt + bottomSideCornerPt) / 2)).First();
                }

                if (type5Data.addFlatbarToFrames)
                {
                    // Thickness is the text after the last '-' and then after the last 'x' of
                    // fbType, e.g. "FB-100x10" gives 10; a non-integer value throws and ends in
                    // the catch.
                    var thickness = Convert.ToInt32(type5Data.fbType.Split('-').Last().Split('x').Last());
                    Point3d fbEndPt;
                    // Removes thickness length from the upside end away from the corner: for a 500
                    // long section and thickness 10 the split is at normalized 0.02 or 0.98, and
                    // the piece nearer the corner is kept.
                    if (hook_upsideSection.PointAtNormalizedLength(0).DistanceTo(upsideSideCornerPt) > hook_upsideSection.PointAtNormalizedLength(1).DistanceTo(upsideSideCornerPt))
                        fbEndPt = hook_upsideSection.PointAtNormalizedLength(thickness / hook_upsideSection.GetLength());
                    else
                        fbEndPt = hook_upsideSection.PointAtNormalizedLength((hook_upsideSection.GetLength() - thickness) / hook_upsideSection.GetLength());
                    hook_upsideSection.ClosestPoint(fbEndPt, out double param);
                    hook_upsideSection = hook_upsideSection.Split(param).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(upsideSideCornerPt)).First();
                }

                Curve hook_bottomSectionLimberCut = null;
                Curve hook_sideSectionLimberCut = null;
                Curve crsSection = null;
                // R2 > 0 cuts a slot around the lower corner: the slot outline is split where it
                // crosses the side and bottom, and the piece nearest centerPt becomes the cut
                // edge.
                if (type5Data.R2 > 0)
                {
                    var limberCutCurve = getLimberCutCurve(type5Data, bottomSideCornerPt, sideSection, isTransversal);
                    var hook_sideSectionIntCurveRes = Rhino.Geometry.Intersect.Intersection.CurveCurve(hook_sideSection, limberCutCurve, 0.1, 0.1);
                    var bottomSectionIntCurveRes = Rhino.Geometry.Intersect.Intersection.CurveCurve(bottomSection, limberCutCurve, 0.1, 0.1);
                    List<Point3d> yoPrintIntPt = new List<Point3d>();
                    yoPrintIntPt.AddRange(hook_sideSectionIntCurveRes.Select(r => r.PointA));
                    yoPrintIntPt.AddRange(bottomSectionIntCurveRes.Select(r => r.PointA));
                    List<double> intPtCorner = new List<double>();
                    foreach (var intPt in yoPrintIntPt)
                    {
                        limberCutCurve.ClosestPoint(intPt, out double crv_t);
                        intPtCorner.Add(crv_t);
                    }
                    hook_bottomSectionLimberCut = limberCutCurve.Split(intPtCorner).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(centerPt)).First();
                    var hookSideSectionIntPt = Rhino.Geometry.Intersect.Intersection.CurveCurve(hook_sideSection, hook_bottomSectionLimberCut, 0.1, 0.1)[0].PointA;
                    hook_sideSection.ClosestPoint(hookSideSectionIntPt, out double hook_sideSection_param);
                    // The side keeps only the part from the slot towards the upside corner.
                    hook_sideSectionLimberCut = hook_sideSection.Split(hook_sideSection_param).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(upsideSideCornerPt)).First();

                    Point3d crsPt;
                    // The cross section runs A along the bottom from whichever end is nearer the
                    // lower corner, e.g. A = 300 on a 1000 long bottom gives normalized 0.3 or
                    // 0.7.
                    if (bottomSection.PointAtNormalizedLength(0).DistanceTo(bottomSideCornerPt) < bottomSection.PointAtNormalizedLength(1).DistanceTo(bottomSideCornerPt))
                    {
                        crsPt = bottomSection.PointAtNormalizedLength(type5Data.A / bottomSection.GetLength());
                    }
                    else
                    {
                        crsPt = bottomSection.PointAtNormalizedLength((bottomSection.GetLength() - type5Data.A) / bottomSection.GetLength());
                    }
                    bottomSection.ClosestPoint(crsPt, out double param);
                    var crsBottomSection = bottomSection.Split(param).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(bottomSideCornerPt)).First();

                    var crsSectionLimberCutIntPt = Rhino.Geometry.Intersect.Intersection.CurveCurve(crsBottomSection, hook_bottomSectionLimberCut, 0.1, 0.1)[0].PointA;
                    crsBottomSection.ClosestPoint(crsSectionLimberCutIntPt, out double crsSection_param);
                    // The corner end of that A-length piece lies inside the slot, so it is cut
                    // where the slot meets it and the part farther from the corner is kept.
                    crsSection = crsBottomSection.Split(crsSection_param).OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(bottomSideCornerPt)).First();
                }
                else
                {
                    sideSection.ClosestPoint(bottomSideCornerPt, out double param1);
                    sideSection.ClosestPoint(upsideSideCornerPt, out double param2);
                    // Without a slot the side is trimmed between the two corners straight from
                    // sideSection, and the cross section is the A-length bottom piece at the
                    // corner.
                    hook_sideSectionLimberCut = sideSection.Split(new double[] { param1, param2 }).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo((upsideSideCornerPt + bottomSideCornerPt) / 2)).First();
                    Point3d crsPt;
                    if (bottomSection.PointAtNormalizedLength(0).DistanceTo(bottomSideCornerPt) < bottomSection.PointAtNormalizedLength(1).DistanceTo(bottomSideCornerPt))
                    {
                        crsPt = bottomSection.PointAtNormalizedLength(type5Data.A / bottomSection.GetLength());
                    }
                    else
                    {
                        crsPt = bottomSection.PointAtNormalizedLength((bottomSection.GetLength() - type5Data.A) / bottomSection.GetLength());
                    }
                    bottomSection.ClosestPoint(crsPt, out double param);
                    crsSection = bottomSection.Split(param).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(bottomSideCornerPt)).First();
                }

                if (type5Data.addFlatbarToFrames)
                {
                    var thickness = Convert.ToInt32(type5Data.fbType.Split('-').Last().Split('x').Last());
                    Point3d fbEndPt;
                    // Same flat bar shortening as for the upside, here removing thickness at the
                    // bottom end away from the lower corner.
                    if (crsSection.PointAtNormalizedLength(0).DistanceTo(bottomSideCornerPt) > crsSection.PointAtNormalizedLength(1).DistanceTo(bottomSideCornerPt))
                        fbEndPt = crsSection.PointAtNormalizedLength(thickness / crsSection.GetLength());
                    else
                        fbEndPt = crsSection.PointAtNormalizedLength((crsSection.GetLength() - thickness) / crsSection.GetLength());

                    crsSection.ClosestPoint(fbEndPt, out double param);
                    crsSection = crsSection.Split(param).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(bottomSideCornerPt)).First();
                }

                // The free ends of the cross section and of the upside are their ends farther from
                // the respective corners; a straight line between them closes the profile.
                var sw_crossSectionInt_side__Pt = crsSection.PointAtStart.DistanceTo(bottomSideCornerPt) > crsSection.PointAtEnd.DistanceTo(bottomSideCornerPt) ? crsSection.PointAtStart : crsSection.PointAtEnd;
                var upsideSectionInt_hook_sectionInt_Pt = hook_upsideSection.PointAtStart.DistanceTo(upsideSideCornerPt) > hook_upsideSection.PointAtEnd.DistanceTo(upsideSideCornerPt) ? hook_upsideSection.PointAtStart : hook_upsideSection.PointAtEnd;
                Curve closingCurve = new Line(sw_crossSectionInt_side__Pt, upsideSectionInt_hook_sectionInt_Pt).ToNurbsCurve();
                // Pieces left null by a skipped fillet or slot are passed to the join along with
                // the rest.
                var newFrameCurves = Curve.JoinCurves(new Curve[]
                {
                    hook_upsideSection,
                    hook_upsideSectionLimberCut ,
                    hook_sideSectionLimberCut ,
                    hook_bottomSectionLimberCut,
                    crsSection,
                    closingCurve
                }, tol);

                // The hook output is a copy of the closing line, so it is separate from the curve
                // used in the frame join.
                Curve hookCurve = closingCurve.DuplicateCurve();
                return (newFrameCurves, new Curve[] { hookCurve, });
            }
            catch
            {

            }

            // Reached only after an exception in the try block, giving the same (null, null)
            // result as a skipped position.
            return (null, null);
        }

        /// <summary>
        /// Returns a closed slot outline around the lower corner, aligned with the side's direction
        /// there, with straight sides 2·R2 apart and semicircular ends of radius R2.
        /// </summary>
        private static Curve getLimberCutCurve(Type5Data type5Data, Point3d bottomSideCornerPt, Curve sideSection, bool isTransversal)
        {
            sideSection.ClosestPoint(bottomSideCornerPt, out double crv_t);
            var tan = sideSection.TangentAt(crv_t);
            Vector3d normal = new Vector3d(tan);
            // The tangent is turned a quarter turn about the axis normal to the section plane, X
            // for transversal and Y otherwise, so the slot's width direction stays in that plane.
            if (isTransversal)
                normal.Rotate(Math.PI / 2, Vector3d.XAxis);
            else
                normal.Rotate(Math.PI / 2, Vector3d.YAxis);

            var plane = new Plane(bottomSideCornerPt, tan, normal);
            var limberCutRadius = type5Data.R2;
            // Half the slot in local XY: lines at y = ±R2 from x = 0 to B, closed by an arc
            // through (B + R2, 0); e.g. B = 50 and R2 = 20 reaches x = 70.
            var limberCutCurve = Curve.JoinCurves(new Curve[] {new Line(new Point3d(0, limberCutRadius, 0), new Point3d(type5Data.B, limberCutRadius, 0)).ToNurbsCurve(),
                new Arc(new Point3d(type5Data.B, limberCutRadius, 0), new Point3d(type5Data.B+limberCutRadius, 0, 0), new Point3d(type5Data.B, -limberCutRadius, 0)).ToNurbsCurve(),
                new Line(new Point3d(0, -limberCutRadius, 0), new Point3d(type5Data.B, -limberCutRadius, 0)).ToNurbsCurve()},0.1).First();
            var mirrord_limberCutCurve = limberCutCurve.DuplicateCurve();
            // Mirroring across world YZ gives the half for negative x; joined, the slot spans from
            // −(B + R2) to B + R2 and is centred on the local origin.
            mirrord_limberCutCurve.Transform(Transform.Mirror(Plane.WorldYZ));
            limberCutCurve = Curve.JoinCurves(new Curve[] { limberCutCurve, mirrord_limberCutCurve }, 0.1).First();
            // Moves the local origin onto the lower corner, with local x along the side tangent.
            limberCutCurve.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
            return limberCutCurve;
        }

        /// <summary>
        /// Returns the first crossing of the two sections; when they do not meet, returns the point
        /// on sectionA closest to whichever end of sectionB lies nearer to it.
        /// </summary>
        private static Point3d getCornerPt(Curve sectionA, Curve sectionB)
        {
            var intRes = Rhino.Geometry.Intersect.Intersection.CurveCurve(sectionA, sectionB, 0.1, 0.1);
            if (intRes.Count == 0)
            {
                sectionA.ClosestPoint(sectionB.PointAtStart, out double param1);
                sectionA.ClosestPoint(sectionB.PointAtEnd, out double param2);
                if (sectionA.PointAt(param1).DistanceTo(sectionB.PointAtStart) < sectionA.PointAt(param2).DistanceTo(sectionB.PointAtEnd))
                    return sectionA.PointAt(param1);
                else
                    return sectionA.PointAt(param2);
            }

            return intRes.First().PointA;
        }

        /// <summary>
        /// Each loop step hands one position to processType4Pos, which fills the shared guid list
        /// and the three colour-keyed curve dictionaries passed by ref.
        /// </summary>
        internal static void genType4(ObjRef[] part1Refs, ObjRef[] part2Refs, ObjRef[] part3Refs, Type4Data type4Data)
        {
            Plane plane;
            var doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;
            var startPos = type4Data.startPos;
            var frameNum = type4Data.frameNum;
            var frameSpace = type4Data.frameSpace;
            var A = type4Data.A;
            var B = type4Data.B;
            var C = type4Data.C;
            var R1 = type4Data.R1;
            var R2 = type4Data.R2;
            var R3 = type4Data.R3;
            var R5 = type4Data.R5;
            var partThickness = type4Data.partThickness;
            var addFlatbarToFrames = type4Data.addFlatbarToFrames;
            // Assigns frameMaterial from type4Data.material before any frame is processed.
            frameMaterial = type4Data.material;

            var part1Breps = part1Refs.Select(r => r.Brep()).ToArray();
            var part2Breps = part2Refs.Select(r => r.Brep()).ToArray();
            var part3Breps = part3Refs.Select(r => r.Brep()).ToArray();

            List<Guid> frameGuids = new List<Guid>();
            Dictionary<Guid, Curve> greenFrameCurves = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> blueFrameCurves = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> violetFrameCurves = new Dictionary<Guid, Curve>();

            int frameCounter = 0; bool alertedAlready = false;
            // Visits frameNum positions spaced frameSpace apart, e.g. startPos 100, frameNum 3,
            // frameSpace 500 gives 100, 600 and 1100 and stops before 1600.
            for (int pos = startPos; pos < startPos + frameNum * frameSpace; pos += frameSpace)
            {
                processType4Pos(pos, tol, ref frameCounter, part1Breps, part2Breps, part3Breps, ref frameGuids, ref greenFrameCurves, ref blueFrameCurves, ref violetFrameCurves, type4Data, doc);
            }

            // The define path gets the dictionaries in the order green, blue, violet along with
            // the flat bar settings; otherwise only the guids and part thickness are used to make
            // solids.
            if (type4Data.define)
                defineFrames(frameGuids, doc, partThickness, addFlatbarToFrames, new List<Dictionary<Guid, Curve>> { greenFrameCurves, blueFrameCurves, violetFrameCurves }, tol, type4Data.fbType);
            else
                createSolidFrames(frameGuids, doc, partThickness);
        }
    }
}
