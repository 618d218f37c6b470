/*
 * Helpers for sweeping stiffener profiles over a part's Brep. They choose the side of a face for a
 * flat-bar face plate, find the face a reference curve lies on, and build the planes that place
 * cross-section curves along a sweep curve. The pieces chain by their signatures: getPerpPlanes
 * gives frames and points along the sweep curve; getTransformPlanes turns a point, a frame and a
 * face into a pair of opposed planes; getInitialCurves offsets the cross-sections; transformCurves
 * maps them onto those planes. In/out decisions measure distances to a point built from the
 * mastori setting, or compare how much Brep lies inside small spheres. Every method is static, and
 * the only shared inputs are the application settings and the active Rhino document.
 */
#region Includes
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Collections;


using TalnoLor.Properties;
using Rhino.Geometry.Intersect;
using TalnoLor.Logic.Extensions;
using Rhino.Commands;
using static TalnoLor.Logic.Enums.csEnum;
using Rhino.DocObjects;
#endregion

namespace TalnoLor.Logic.Handlers
{
    //This class is to just to serve some methods required by stiffener sweeping funtionality.
    //It's for internal uses only!
    internal partial class csStiffenerHandler
    {
        #region Sweepingstiffeners
        /// <summary>
        /// Uses on the point on container surface and detects on wich curve point is closer to. 
        /// </summary>
        /// <param name="inOut"> In or Out select from ui. </param>
        internal static void setAutoInOutForFacePlates(string profileInfo, Surface brepSurface, Brep brep, Point3d[] pts, ref InOut inOut)
        {
            (string profile, double flangeWidth, double flangeThickness, double webHeight, double webThickness) = getProfileInfo(profileInfo);

            // Only flat bars whose flange width exceeds flange thickness are handled; for any
            // other profile, inOut keeps the value the caller passed in.
            if(profile == "FB" && flangeWidth > flangeThickness)
            {
                // Only the first picked point is used, so an empty array throws.
                Point3d selectedPt = pts[0];
                brepSurface.ClosestPoint( selectedPt, out double ptu, out double ptv);
                Vector3d normalDir = brepSurface.NormalAt(ptu, ptv);
                
                double mastori = Settings.Default.mastori;
                Point3d anchorPoint = new Point3d(mastori, 0.5, 5000);
                Point3d point00 = new Point3d(selectedPt);
                Point3d point01 = new Point3d(selectedPt);
                // The two probe points sit 30 units out along the face normal and 30 units back
                // against it.
                point00.Transform(Transform.Translation(normalDir * 30 ));
                point01.Transform(Transform.Translation(-normalDir * 30 ));


                // The probe spheres have radius 20, smaller than the 30 offset, so they don't
                // reach the picked point. The curve length each sphere cuts from the Brep measures
                // how much material lies near that probe.
                Brep sph00 = new Sphere(point00, 20).ToBrep();
                Brep sph01 = new Sphere(point01, 20).ToBrep();
                // The names cross over: sph00 (the +normal probe) fills crv2nd01, and sph01 (the
                // −normal probe) fills crv2nd00.
                Intersection.BrepBrep(sph00, brep, 0.1, out Curve[] crv2nd01, out Point3d[] pts2nd01);
                Intersection.BrepBrep(sph01, brep, 0.1, out Curve[] crv2nd00, out Point3d[] pts2nd00);
                double cr2nd01Length = crv2nd01.Select(r => r.GetLength()).Sum();
                double cr2nd00Length = crv2nd00.Select(r => r.GetLength()).Sum();
                // If neither sphere touches the Brep, the radius is raised to 30, equal to the
                // offset, so each sphere reaches back to the picked point.
                if(cr2nd01Length == 0 && cr2nd00Length == 0)
                {
                    sph00 = new Sphere(point00, 30).ToBrep();
                    sph01 = new Sphere(point01, 30).ToBrep();
                    Intersection.BrepBrep(sph00, brep, 0.1, out crv2nd01, out pts2nd01);
                    Intersection.BrepBrep(sph01, brep, 0.1, out crv2nd00, out pts2nd00);
                    cr2nd01Length = crv2nd01.Select(r => r.GetLength()).Sum();
                    cr2nd00Length = crv2nd00.Select(r => r.GetLength()).Sum();
                }

                // The probe nearer the anchor point picks the branch, and the two branches read
                // the same comparison in opposite ways. For example, if point00 is nearer and the
                // −normal side cuts less length, the result is Out. Equal lengths give In here and
                // Out in the else branch.
                if (point00.DistanceTo(anchorPoint) < point01.DistanceTo(anchorPoint))
                {
                    bool isOut = cr2nd00Length < cr2nd01Length;
                    if (isOut)
                    {
                        inOut = InOut.Out;  
                    }
                    else
                        inOut = InOut.In;
                }
                else
                {
                    bool isIn = cr2nd00Length < cr2nd01Length;
                    if (isIn)
                    {
                        inOut = InOut.In;
                    }
                    else
                        inOut = InOut.Out;
                }
            }
        }
        #endregion

        #region Sweeping stiffener group

        #region first helpers
        internal static (Plane plane, Plane clonePlane) getTransformPlanes(Surface brepSurface, Point3d sectionpoint, Plane perpPlane, Brep onPartBrep, string orientation, double rotateRatio)
        {
            // controlPtDist may replace brepSurface with another face of onPartBrep when the
            // closest point misses sectionpoint by more than 0.1. The normal below then comes from
            // that face.
            brepSurface.ClosestPoint(sectionpoint, out double u, out double v);
            (u, v) = controlPtDist(u, v, sectionpoint, ref brepSurface, onPartBrep);
            Vector3d faceNormal = brepSurface.NormalAt(u, v);
            Plane plane = new Plane(sectionpoint, faceNormal);
            plane = csMethods.AlignPlane(plane, perpPlane.ZAxis);
            // The Y axis is captured before Flip, because Flip swaps X and Y and reverses Z. Both
            // rotations below turn about this pre-flip axis through sectionpoint.
            Vector3d crossAxis = plane.YAxis;
            plane.Flip();
            // The clone turns 270° and the plane 90° about the same axis, so the two end 180°
            // apart, facing opposite ways.
            Plane clonePlane = plane.Clone();
            clonePlane.Rotate((3 * Math.PI / 2), crossAxis, sectionpoint);
            plane.Rotate((Math.PI / 2), crossAxis, sectionpoint);
            // "Perpendicular" returns the planes unrotated. Any other string is treated by
            // rotateWRTOrient as a named orientation or as an "angle_angle" pair.
            if (orientation == "Perpendicular") return (plane, clonePlane);
            else
            {
                rotateWRTOrient(ref plane, ref clonePlane, orientation, rotateRatio);
                return (plane, clonePlane);
            }
        }

        /// <summary>
        /// Turns both planes by one shared angle about the plane's Z axis. For the named
        /// orientations, the angle is the shorter turn that brings the plane's Y axis onto a world
        /// reference axis or its negative. For an "a_b" string, the angle is interpolated between a
        /// and b.
        /// </summary>
        internal static void rotateWRTOrient(ref Plane plane, ref Plane clonePlane, string orientation, double rotateRatio)
        {
            double posAngle = 0;
            double negaAngle = 0;
            double rotate = 0;
            Plane dupPlane = new Plane(plane);
            Vector3d refVec;
            // The result is compared with "Z" only. Under "Waterline Parallel", both branches are
            // identical and use world Y as the reference.
            string YAxiReftOrgAxis = getRefCrvAxis(plane.YAxis);
            if (orientation == "Waterline Parallel")
            {
                //angle between Y and vec y
                if (YAxiReftOrgAxis == "Z")
                {
                    posAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, Vector3d.YAxis, plane));
                    negaAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, -Vector3d.YAxis, plane));
                    refVec = Vector3d.YAxis;
                }
                else
                {
                    posAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, Vector3d.YAxis, plane));
                    negaAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, -Vector3d.YAxis, plane));
                    refVec = Vector3d.YAxis;
                }
            }
            else if (orientation == "Centerline Parallel")
            {
                if (YAxiReftOrgAxis == "Z")
                {
                    posAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, Vector3d.ZAxis, plane));
                    negaAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, -Vector3d.ZAxis, plane));
                    refVec = Vector3d.ZAxis;

                    // VectorAngle measured in a plane returns 0 up to 2π, so this test holds when
                    // both angles are exact multiples of 2π. Only then does world X replace world
                    // Z as the reference.
                    if (posAngle % (2 * (Math.PI)) == 0 && negaAngle % (2 * (Math.PI)) == 0)
                    {
                        posAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, Vector3d.XAxis, plane));
                        negaAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, -Vector3d.XAxis, plane));
                        refVec = Vector3d.XAxis;
                    }
                }
                else
                {
                    posAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, Vector3d.XAxis, plane));
                    negaAngle = Math.Abs(Vector3d.VectorAngle(plane.YAxis, -Vector3d.XAxis, plane));
                    refVec = Vector3d.XAxis;
                }
            }
            else
            {
                // The string must split into at least two parts on '_', or indexing throws. For
                // "10_30" with rotateRatio 0.25, the value is 10 + (30 − 10) × 0.25 = 15, passed
                // through ToRadian.
                string[] angles = orientation.Split('_');
                double angle1 = angles[0].ToNum();//getting the first angle
                double angle2 = angles[1].ToNum();//getting the second angle
                double rotAmount = (angle2 - angle1) * rotateRatio;//multiplying angle differance by ratio 
                rotate = (angle1 + rotAmount).ToRadian();//actual angle to rotate

                // Turning a plane about its own Z axis leaves that axis unchanged, so the clone
                // turns about the same axis the plane just used.
                plane.Rotate(rotate, plane.ZAxis);
                clonePlane.Rotate(rotate, plane.ZAxis);
                return;
            }
            // The planes are left as they are when both measured angles are under 0.1 rad.
            if (posAngle < 0.1 && negaAngle < 0.1) return;
            (posAngle, negaAngle) = angleFix(posAngle, negaAngle);
            // The smaller angle wins, and its sign is found by trial: the copy is turned by half
            // the angle and remeasured. For posAngle 0.4, the copy turns 0.2. If its Y axis is now
            // under 0.4 from refVec, positive rotation moves toward the reference and +0.4 is
            // used; otherwise −0.4.
            if (posAngle < negaAngle)
            {
                dupPlane.Rotate(posAngle / 2, dupPlane.ZAxis);
                double angle = Vector3d.VectorAngle(dupPlane.YAxis, refVec, plane);
                if (angle < posAngle) rotate = posAngle;
                else rotate = -posAngle;
            }
            else
            {
                dupPlane.Rotate(negaAngle / 2, dupPlane.ZAxis);
                double negaa = Vector3d.VectorAngle(dupPlane.YAxis, -refVec, plane);
                if (negaa < negaAngle) rotate = negaAngle;
                else rotate = -negaAngle;
            }
            plane.Rotate(rotate, plane.ZAxis);
            clonePlane.Rotate(rotate, plane.ZAxis);
        }

        /// <summary>
        /// Folds each angle to the shorter way round the circle. For example, 5.9 rad becomes 2π −
        /// 5.9 ≈ 0.383, and 1.0 stays 1.0.
        /// </summary>
        static (double, double) angleFix(double posAng, double negAng)
        {
            double posAngleOpponent = 2 * Math.PI - (posAng);
            double fixedposAng = (posAng > Math.Abs(posAngleOpponent)) ? posAngleOpponent : posAng;

            double negAngleOpponent = 2 * Math.PI - (negAng);
            double fixednegAng = (negAng > Math.Abs(negAngleOpponent)) ? negAngleOpponent : negAng;

            return (fixedposAng, fixednegAng);
        }

        /// <summary>
        /// Can overwrite the face.
        /// </summary>
        internal static (double u, double v) controlPtDist(double u, double v, Point3d sectionpoint, ref Surface brepSurface, Brep brep)
        {
            // If the surface point at (u, v) is within 0.1 of sectionpoint, the inputs come back
            // unchanged. Otherwise the faces are scanned in order, and the first face that comes
            // within 0.1 replaces the caller's surface through ref, with its own parameters
            // returned. If none qualifies, the original u, v and surface are returned.
            double Distance = 0.1;
            if (brepSurface.PointAt(u, v).DistanceTo(sectionpoint) > Distance)
            {

                foreach (BrepFace face in brep.Faces)
                {
                    face.ClosestPoint(sectionpoint, out double uPt, out double vPt);
                    if (face.PointAt(uPt, vPt).DistanceTo(sectionpoint) < Distance)
                    {
                        brepSurface = face as Surface;
                        return (uPt, vPt);
                    }
                }
            }
            return (u, v);
        }

        public static Surface getSweeplineFace(Brep onPartBrep, ref Curve refCurve, bool isFaceplate)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var faces = onPartBrep.Faces;
            // Face plates collect every face whose first intersection event with refCurve is an
            // overlap, then merge them into one surface.
            if (isFaceplate)
            {
                try
                {
                    List<BrepFace> tempSurfaces = new List<BrepFace>();
                    foreach (var face in faces)
                    {
                        CurveIntersections intx = Intersection.CurveSurface(refCurve, face as Surface, 0.1, 0.1);
                        if (intx.Count > 0)
                            if (intx[0].IsOverlap)
                                tempSurfaces.Add(face);
                    };
                    // If no face overlaps, the list is empty and this throws; a failed merge fails
                    // on the next line. Either way the catch below falls back to the single-face
                    // search.
                    Brep duplicate = tempSurfaces[0].DuplicateFace(true);

                    // Each round merges with tolerance 0.1 and the document's angle tolerance,
                    // then keeps only the first face duplicated, so the accumulator stays a
                    // one-face Brep.
                    for (int i = 1; i < tempSurfaces.Count; i++)
                        duplicate = Brep.MergeSurfaces(duplicate, tempSurfaces[i].DuplicateFace(true), 1.0e-1, doc.ModelAngleToleranceRadians).Faces[0].DuplicateFace(true);
                    // The face returned on this path belongs to the new merged Brep, not to
                    // onPartBrep.
                    return duplicate.Faces[0];
                }
                catch
                {
                    return GetSweepLineFaceForStiffener(faces, refCurve, doc);
                }
            }
            else
            {
                return GetSweepLineFaceForStiffener(faces, refCurve, doc);
            }
        }

        private static Surface GetSweepLineFaceForStiffener(BrepFaceList faces, Curve refCurve, RhinoDoc doc)
        {
            // The first pass takes the first face whose first intersection event with refCurve is
            // an overlap.
            foreach (var face in faces)
            {
                CurveIntersections intx = Intersection.CurveSurface(refCurve, face as Surface, 0.1, 0.1);
                if (intx.Count > 0)
                    if (intx[0].IsOverlap)
                        return face;
            }

            // The second pass looks at all overlap events on each face and accepts the first face
            // whose longest overlap spans more than 0.1 between its start and end points.
            foreach (var face in faces)
            {
                CurveIntersections intx = Intersection.CurveSurface(refCurve, face as Surface, 0.1, 0.1);
                var overLaps = intx.Where(r => r.IsOverlap);
                var lngthIntx = overLaps.OrderByDescending(r => r.PointA.DistanceTo(r.PointA2))
                                        .FirstOrDefault();
                if (lngthIntx != null)
                {
                    if (lngthIntx.PointA.DistanceTo(lngthIntx.PointA2) > 0.1)
                        return face;
                }


            }

            try
            {
                // The last pass picks the face nearest the curve's midpoint, pulls the curve onto
                // it, and accepts that face if the pulled curve overlaps it. Any exception, such
                // as an empty pull result, drops through the empty catch.
                Point3d midPt = refCurve.PointAtNormalizedLength(0.5);
                List<(BrepFace face, double distance)> tempCrvPt = new List<(BrepFace face, double distance)>();
                foreach (var face in faces)
                {
                    face.ClosestPoint(midPt, out double tempUPt, out double tempVPt);
                    double distance = face.PointAt(tempUPt, tempVPt).DistanceTo(midPt);
                    tempCrvPt.Add((face, distance));
                }

                BrepFace closeFace = tempCrvPt.OrderBy(r => r.distance).First().face;
                Curve[] crvs = Curve.PullToBrepFace(refCurve, closeFace, 0.1);
                CurveIntersections intx = Intersection.CurveSurface(crvs[0], closeFace as Surface, 0.1, 0.1);
                if (intx.Count > 0)
                    if (intx[0].IsOverlap)
                    {
                        refCurve = crvs[0].DuplicateCurve();
                        return closeFace;
                    }
            }
            catch { }

            // When no face is found, the curve is added to the active document in red with a
            // warning name so it can be seen. The method then returns null, which callers have to
            // handle.
            doc.Objects.AddCurve(refCurve, new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Red,
                Name = "THIS REF CURVE DOESN'T INTERSECT WITH PART!"
            });

            return null;
        }
        #endregion

        #region second helpers
        /// <summary>
        /// Offsets are along world X. With width 100 and facePlateMoveAmount 10, left sits at −40,
        /// centre at 10 and right at 60. The second triple gets the same offsets and differs only
        /// in the plane transformCurves later maps it onto.
        /// </summary>
        internal static (Curve[] dcCenter, Curve[] dcLeft, Curve[] dcRight, Curve[] dcCenter2, Curve[] dcLeft2, Curve[] dcRight2) getInitialCurves(Curve[] crossSections, double width, double facePlateMoveAmount)
        {
            var dcCenter = crossSections.Duplicate();
            dcCenter.Transform(Transform.Translation(new Vector3d(facePlateMoveAmount, 0, 0)));

            var dcLeft = crossSections.Duplicate();
            dcLeft.Transform(Transform.Translation(new Vector3d(facePlateMoveAmount - width / 2, 0, 0)));

            var dcRight = crossSections.Duplicate();
            dcRight.Transform(Transform.Translation(new Vector3d(facePlateMoveAmount + width / 2, 0, 0)));

            var dcCenter2 = crossSections.Duplicate();
            dcCenter2.Transform(Transform.Translation(new Vector3d(facePlateMoveAmount, 0, 0)));

            var dcLeft2 = crossSections.Duplicate();
            dcLeft2.Transform(Transform.Translation(new Vector3d(facePlateMoveAmount - width / 2, 0, 0)));

            var dcRight2 = crossSections.Duplicate();
            dcRight2.Transform(Transform.Translation(new Vector3d(facePlateMoveAmount + width / 2, 0, 0)));

            return (dcCenter, dcLeft, dcRight, dcCenter2, dcLeft2, dcRight2);
        }

        internal static (Curve[] dcCenter, Curve[] dcLeft, Curve[] dcRight, Curve[] dcCenter2, Curve[] dcLeft2, Curve[] dcRight2) transformCurves(Plane plane, Plane clonePlane,
                             Curve[] dcCenter, Curve[] dcLeft, Curve[] dcRight, Curve[] dcCenter2, Curve[] dcLeft2, Curve[] dcRight2)
        {
            // The cross-sections are taken as drawn in world XY. The first triple is mapped onto
            // plane and the second onto clonePlane, which faces the opposite way.
            Transform t = Transform.PlaneToPlane(Plane.WorldXY, plane);
            Transform tt = Transform.PlaneToPlane(Plane.WorldXY, clonePlane);
            dcCenter.Transform(t);
            dcLeft.Transform(t);
            dcRight.Transform(t);
            dcCenter2.Transform(tt);
            dcLeft2.Transform(tt);
            dcRight2.Transform(tt);

            return (dcCenter, dcLeft, dcRight, dcCenter2, dcLeft2, dcRight2);
        }
        #endregion

        #region third helpers
        internal static (Plane[] plns, Point3d[] pts) getPerpPlanes(Curve sweepCurve)
        {
            // A closed curve only raises a message; division still proceeds.
            if (sweepCurve.IsClosed)
            {
                csLogger.showMB("Selected sweep curve is closed!");
            }

            // One segment per 100 units of length, with at least 2. Convert.ToInt32 rounds halves
            // to even: length 450 gives 4, 250 gives 2, and 50 gives 0, which is raised to 2.
            int divider;
            if (Convert.ToInt32(sweepCurve.GetLength() / 100) < 2)
            {
                divider = 2;
            }
            else
            {
                divider = Convert.ToInt32(sweepCurve.GetLength() / 100);
            }
            // Ends are included, so divider segments yield divider + 1 parameters, points and
            // frames.
            double[] ts = sweepCurve.DivideByCount(divider, true, out Point3d[] pts);
            Plane[] plns = sweepCurve.GetPerpendicularFrames(ts);

            return (plns, pts);
        }

        #endregion
        #region for Throw brackets
        /// <summary>
        /// Returns 1 or 2 to select a curve. In picks the curve whose point is nearer the anchor,
        /// with ties going to 1. Out picks the farther one, with ties going to 2.
        /// </summary>
        internal static int setInOutThrow(Point3d curve1RefPt, Point3d curve2RefPt, InOut inout)
        {
            double mastori = Settings.Default.mastori;
            Point3d anchorPoint = new Point3d(mastori, 0.5, 5000);
            Point3d RefPt = curve1RefPt;
            double Dis1 = RefPt.DistanceTo(anchorPoint);
            Point3d RefPt2 = curve2RefPt;
            double Dis2 = RefPt2.DistanceTo(anchorPoint);

            if (inout == InOut.In)
            {
                if (Dis1 > Dis2)
                {
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (Dis1 > Dis2)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
        }

        /// <summary>
        /// Chooses a step direction that leads away from the Brep's interior, then reports whether
        /// stepping point that way brings it nearer to curveRefPt.
        /// </summary>
        internal static bool MovedRefCurveCloser(Vector3d moveDir, Point3d curveRefPt, Point3d point, Brep brep, Vector3d brepDirectionVec)
        {
            Point3d pt1 = new Point3d(point);
            Point3d pt2 = new Point3d(point);
            Vector3d vec1 = moveDir;
            Vector3d vec2 = moveDir * -1;
            pt1.Transform(Transform.Translation(vec1));
            pt2.Transform(Transform.Translation(vec2));
            // The strict inside test is made on each probe point one moveDir away. If the forward
            // probe is inside, the step goes backward; otherwise, if the backward probe is inside,
            // it goes forward.
            bool isInOut1 = brep.IsPointInside(pt1, 0.1, true);
            bool isInOut2 = brep.IsPointInside(pt2, 0.1, true);

            Vector3d vec = Vector3d.YAxis;
            if (isInOut1)
            {
                vec = vec2;
            }
            else if (isInOut2)
            {
                vec = vec1;
            }
            else
            {
                // If neither probe is inside, a line of ±20·moveDir through the point is
                // intersected with the Brep. The step heads toward the farthest hit, or, with no
                // hits, toward whichever end's radius-20 sphere cuts more Brep length. Both of
                // these steps are unit length.
                try
                {
                    Point3d inPt = new Point3d(point);
                    Point3d outPt = new Point3d(point);
                    outPt.Transform(Transform.Translation(20 * moveDir));
                    inPt.Transform(Transform.Translation(20 * -moveDir));
                    Curve crv = new Line(inPt, outPt).ToNurbsCurve();
                    Intersection.CurveBrep(crv, brep, 0.1, out Curve[] crvs, out Point3d[] pts);
                    if (pts.Count() == 0)
                    {
                        Brep sph00 = new Sphere(outPt, 20).ToBrep();
                        Brep sph01 = new Sphere(inPt, 20).ToBrep();
                        Intersection.BrepBrep(sph00, brep, 0.1, out Curve[] crv2nd01, out Point3d[] pts2nd01);
                        Intersection.BrepBrep(sph01, brep, 0.1, out Curve[] crv2nd00, out Point3d[] pts2nd00);
                        double cr2nd01Length = crv2nd01.Select(r => r.GetLength()).Sum();
                        double cr2nd00Length = crv2nd00.Select(r => r.GetLength()).Sum();
                        if (cr2nd01Length > cr2nd00Length)
                            vec = outPt - inPt;
                        else
                            vec = inPt - outPt;
                        vec.Unitize();
                    }
                    else
                    {
                        vec = pts.OrderBy(r => r.DistanceTo(point)).Last() - point;
                        vec.Unitize();
                    }
                }
                catch
                {
                    // On an exception, the choice falls back to whichever of ±moveDir makes the
                    // smaller angle with brepDirectionVec.
                    double angle1 = Math.Abs(Vector3d.VectorAngle(brepDirectionVec, vec1));
                    double angle2 = Math.Abs(Vector3d.VectorAngle(brepDirectionVec, vec2));
                    if (angle1 > angle2)
                        vec = vec2;
                    else
                        vec = vec1;
                }

            }
            Point3d refPt = curveRefPt;
            double dist1 = refPt.DistanceTo(point);
            // point is a value parameter, so moving it here affects only this comparison. For
            // example, ref (0,0,0), point (10,0,0) and step (−1,0,0) give distances 10 and 9, so
            // the result is true.
            point.Transform(Transform.Translation(vec));
            double dist2 = refPt.DistanceTo(point);
            var antwort = dist2 < dist1 ? true : false;
            return antwort;
        }
        internal static Brep getOnPartBrep(string partID, string stiffenerID)
        {
            // The part is the first document object, deleted ones included, whose "PartID" user
            // string equals partID.
            var docObj = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partID, true).FirstOrDefault(); //We are searching the part by the ID
            // A missing part only shows a message. The method then returns null, as it also does
            // when the object's geometry isn't a Brep.
            if (docObj == null)
            {
                csLogger.showMB($"FAILED TO FIND CONTAINER PART '{partID}' OF THE STIFFENER '{stiffenerID}' IN THE DOCUMENT!");
            }
            return (docObj?.Geometry as Brep); //We retrieve the Brep geometry of this part
        }
        #endregion
        #endregion
    }
}
