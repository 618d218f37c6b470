/*
 * Cuts a round, limber or chamfer cutout into a part's origin geometry at given points.
 * getOriginsWithCutout builds the cutout profile on a plane taken from the boundary curve, or from
 * the brep face nearest the point. For limber and chamfer it turns that profile to follow the edge
 * tangent. It then either notches the boundary curve, or splits the brep with the profile and
 * keeps the largest piece. addCutoutToPart feeds each point's result into the next call, rebuilds
 * a planar brep from the final outline and the part's existing cutout curves, and stores it
 * through csPartHandler.
 */
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal class csCutoutHandler
    {

        // get new origin curve & extruded brep
        internal static (Curve newOCrv, Brep newOBrp) getOriginsWithCutout(Curve bCurve, Point3d ptOnCrv, double radius, double width, double height, double chamferLen, Brep originBrep, string type = "Round")
        {

            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // Used for the plane fit and curve lengths; the other geometry calls below pass 0.1
            // directly.
            double tol = 0.1;

            Plane originPlane = new Plane();
            Curve bCurveFromBrep = null;
            // get plane from curve
            if (bCurve != null)
            {
                // Fits the plane of the planar boundary curve; the circle and the transformed
                // profiles are placed on this plane.
                bCurve.TryGetPlane(out originPlane, tol);
            }
            else
            {
                // Without a boundary curve, the brep's joined edges are searched for one passing
                // within 0.1 of the point. That edge becomes the reference, and the plane is the
                // frame of the nearest face at the point. If several edges match, the last one
                // wins.
                Curve[] allEdges = Curve.JoinCurves(originBrep.DuplicateEdgeCurves(), 0.1);
                foreach (Curve edge in allEdges)
                {
                    edge.ClosestPoint(ptOnCrv, out double edgePtParam);
                    if (edge.PointAt(edgePtParam).DistanceTo(ptOnCrv) < 0.1)
                    {
                        bCurveFromBrep = edge;

                        BrepFace face = GetClosestFace(originBrep, ptOnCrv);
                        face.ClosestPoint(ptOnCrv, out double u, out double v);
                        face.FrameAt(u, v, out originPlane);
                    }
                }
            }

            // Circle centred on the point; it stays the profile for "Round" and for any type
            // string other than "Limber" or "Chamfer".
            Circle circle = new Circle(originPlane, ptOnCrv, radius);
            Curve cutoutCrv = circle.ToNurbsCurve();

            if (type == "Limber")
            {
                double originRotate;
                if (bCurve != null)
                {
                    Curve refCrvOnEdge = GetRefEdgeCurve(bCurve, ptOnCrv);
                    refCrvOnEdge.ClosestPoint(ptOnCrv, out double refEdgePtParam);
                    // The plane-aware VectorAngle measures the angle inside the plane, so rotating
                    // the plane by it about its Z axis lines its X axis up with the edge tangent
                    // at the point.
                    originRotate = Vector3d.VectorAngle(originPlane.XAxis, refCrvOnEdge.TangentAt(refEdgePtParam), originPlane);
                }
                else
                {
                    Curve refCrvOnEdge = GetRefEdgeCurve(bCurveFromBrep, ptOnCrv);
                    refCrvOnEdge.ClosestPoint(ptOnCrv, out double refEdgePtParam);
                    // rotate origin plane for the angle between curve & xaxis
                    originRotate = Vector3d.VectorAngle(originPlane.XAxis, refCrvOnEdge.TangentAt(refEdgePtParam), originPlane);
                }

                // The frame origin need not be the cutout point, so the plane is moved there
                // before rotating about its own origin.
                originPlane.Translate(ptOnCrv - originPlane.Origin);
                originPlane.Rotate(originRotate, originPlane.ZAxis, originPlane.Origin);

                // get cutout profile curve
                cutoutCrv = getRawLimberCutoutCurve(radius, width, height);

                // transform the cutout profile to plane
                cutoutCrv.Transform(Transform.PlaneToPlane(Plane.WorldXY, originPlane));
            }
            else if (type == "Chamfer")
            {
                // Diamond with corners chamferLen from the centre on each axis; for chamferLen 5
                // each side is about 7.07 and lies at 45° to the edge once transformed.
                Point3d p1 = new Point3d(chamferLen, 0, 0);
                Point3d p2 = new Point3d(0, chamferLen, 0);
                Point3d p3 = new Point3d(-chamferLen, 0, 0);
                Point3d p4 = new Point3d(0, -chamferLen, 0);

                Polyline polyline = new Polyline(new Point3d[] { p1, p2, p3, p4, p1 });
                Curve chamferCrv = polyline.ToNurbsCurve();

                double originRotate;

                if (bCurve != null)
                {
                    // Unlike the limber branch, the whole curve is used without asking which
                    // segment at a corner, so at a corner the tangent is whatever the curve gives
                    // at its closest parameter.
                    Curve refCrvOnEdge = bCurve;
                    refCrvOnEdge.ClosestPoint(ptOnCrv, out double refEdgePtParam);
                    // rotate origin plane for angle btw curve & xaxis
                    originRotate = Vector3d.VectorAngle(originPlane.XAxis, refCrvOnEdge.TangentAt(refEdgePtParam), originPlane);
                }
                else
                {
                    Curve refCrvOnEdge = bCurveFromBrep;
                    refCrvOnEdge.ClosestPoint(ptOnCrv, out double refEdgePtParam);
                    // rotate origin plane for angle btw curve & xaxis
                    originRotate = Vector3d.VectorAngle(originPlane.XAxis, refCrvOnEdge.TangentAt(refEdgePtParam), originPlane);
                }

                originPlane.Translate(ptOnCrv - originPlane.Origin);
                originPlane.Rotate(originRotate, originPlane.ZAxis, originPlane.Origin);

                chamferCrv.Transform(Transform.PlaneToPlane(Plane.WorldXY, originPlane));

                cutoutCrv = chamferCrv;
            }



            // Extrudes the profile one unit along the unit normal, giving a surface the boundary
            // curve can be split against.
            Surface cutoutSurface = Surface.CreateExtrusion(cutoutCrv, originPlane.Normal);

            // for cut lines
            if (bCurve != null)
            {
                // A closed boundary crossed twice by the profile yields exactly two pieces; any
                // other count shows a message and returns the inputs unchanged.
                Curve[] resultCrvs = bCurve.Split(cutoutSurface, 0.1, doc.ModelAngleToleranceRadians);

                if (resultCrvs.Count() != 2)
                {
                    csLogger.showMB("FAILED TO ADD CUTOUT!");
                    return (bCurve, originBrep);
                }

                // The longer piece is the outline that remains; the shorter piece is the stretch
                // lying inside the cutout.
                Curve biggerOne = resultCrvs.OrderByDescending(r => r.GetLength(tol)).First();

                cutoutCrv.ClosestPoint(biggerOne.PointAtStart, out double p1);
                cutoutCrv.ClosestPoint(biggerOne.PointAtEnd, out double p2);
                // Splitting the profile where the kept piece ends gives its two arcs; joining each
                // arc with the kept piece gives two closed candidates.
                Curve[] splitCrvs = cutoutCrv.Split(new double[] { p1, p2 });
                Curve[] lefts = Curve.JoinCurves(new Curve[] { biggerOne, splitCrvs[0] }, 0.1);
                Curve[] rights = Curve.JoinCurves(new Curve[] { biggerOne, splitCrvs[1] }, 0.1);

                Curve[] joined = null;

                // The candidate with the smaller area is the notched outline. For a radius 10
                // round cutout on the edge of a 100×100 square, the candidates are about 10000−157
                // and 10000+157, so the first one is kept.
                AreaMassProperties leftArea = AreaMassProperties.Compute(lefts[0], 0.1);
                AreaMassProperties rightArea = AreaMassProperties.Compute(rights[0], 0.1);

                // for the non-continuous crvs, projecting to plane are needed
                if (leftArea == null || rightArea == null)
                {
                    Curve crv = Curve.ProjectToPlane(lefts[0], originPlane);
                    Curve cutCrv = Curve.ProjectToPlane(rights[0], originPlane);
                    leftArea = AreaMassProperties.Compute(crv, 0.1);
                    rightArea = AreaMassProperties.Compute(cutCrv, 0.1);
                }

                if (leftArea.Area > rightArea.Area)
                    joined = rights;
                else
                    joined = lefts;

                // check if new crv is one
                if (joined.Count() != 1)
                {
                    csLogger.showMB("FAILED TO ADD CUTOUT!");
                    return (bCurve, originBrep); ;
                }

                // Only a curve is returned here; addCutoutToPart rebuilds the brep from it.
                return (joined[0], null);
            }

            // for holes
            else
            {
                // Hole path: splitting by the profile separates the disk from the rest, and the
                // largest-area piece is kept as the new brep. An empty result is logged and raises
                // an exception.
                Brep[] breps = originBrep.Split(new Curve[] { cutoutCrv }, 0.1);
                if (breps.Count() == 0)
                {
                    csLogger.log("FAILED TO ADD CUTOUT TO SURFACE!");
                    System.Exception ex = new Exception();
                    throw ex;
                }
                Brep newOBrep = breps.OrderByDescending(r => AreaMassProperties.Compute(r).Area).First();
                return (null, newOBrep);
            }

        }

        // get closest face maybe not only one face
        private static BrepFace GetClosestFace(Brep originBrep, Point3d ptOnCrv)
        {
            // Each face is duplicated as a trimmed brep, so the measured distance respects trims
            // rather than the untrimmed surface. The distances are sorted, so on a tie the first
            // face in Faces order wins.
            Dictionary<BrepFace, double> faceAndDistance = new Dictionary<BrepFace, double>();


            foreach (BrepFace face in originBrep.Faces)
            {
                Brep duppedFace = face.DuplicateFace(true);
                Point3d p = duppedFace.ClosestPoint(ptOnCrv);
                faceAndDistance.Add(face, p.DistanceTo(ptOnCrv));
            }

            var closest = faceAndDistance.OrderBy(r => r.Value).First();
            BrepFace closestFace = closest.Key;

            return closestFace;
        }

        // if cutout point is not on the limber edge, retrieve limber edge
        private static Curve GetRefEdgeCurve(Curve bCurve, Point3d ptOnCrv)
        {

            // A point within 0.1 of more than one segment sits at a corner shared by those
            // segments, so the tangent direction is ambiguous.
            Curve[] segments = bCurve.DuplicateSegments();
            int count = 0;
            foreach (Curve segment in segments)
            {
                segment.ClosestPoint(ptOnCrv, out double param);
                if (segment.PointAt(param).DistanceTo(ptOnCrv) < 0.1) count++;
            }
            if (count > 1)
            {
                Guid guid = Guid.Empty;
                try
                {
                    // A red text dot marks the point while the user picks the edge; the finally
                    // block removes it, even if the pick is cancelled.
                    guid = RhinoDoc.ActiveDoc.Objects.AddTextDot("Cutout Point", ptOnCrv, new Rhino.DocObjects.ObjectAttributes
                    {
                        ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject,
                        ObjectColor = System.Drawing.Color.Red,
                    });

                    // get a point
                    Rhino.Input.Custom.GetPoint gp = new Rhino.Input.Custom.GetPoint();
                    gp.SetCommandPrompt("Select reference edge for cutout point");
                    gp.Constrain(bCurve, allowElevator: false);
                    Rhino.Input.GetResult res = gp.Get();
                    if (res == Rhino.Input.GetResult.Point)
                    {
                        Point3d selectionPoint = gp.Point();
                        foreach (Curve segment in segments)
                        {
                            segment.ClosestPoint(selectionPoint, out double param);
                            // The picked point is constrained to bCurve, so it lies on a segment;
                            // that segment is returned as the reference edge.
                            if (segment.PointAt(param).DistanceTo(selectionPoint) < 0.1) return segment;
                        }
                    }
                }
                finally
                {
                    RhinoDoc.ActiveDoc.Objects.Delete(new Rhino.DocObjects.ObjRef(guid), true, true);
                }
            }
            // Reached with no ambiguity, or with a cancelled or unmatched pick; the whole curve is
            // then used as the reference.
            return bCurve;
        }

        // get raw limber cutout curve
        private static Curve getRawLimberCutoutCurve(double radius, double width, double height)
        {
            // Builds the upper half of the profile in world XY with the edge along X. Example:
            // width 40, height 20, radius 5 gives (-20,0), (-20,15), a quarter arc through
            // (-18.54,18.54) to (-15,20), a line to (15,20), a quarter arc to (20,15), and a line
            // down to (20,0).
            Point3d p1 = new Point3d(-width / 2, 0, 0);
            Point3d p2 = new Point3d(-width / 2, height - radius, 0);

            Point3d arcMidpt = new Point3d(
                                    p2.X + radius - radius / Math.Sqrt(2),
                                    p2.Y + radius / Math.Sqrt(2),
                                    p2.Z);

            Point3d p3 = new Point3d(p2.X + radius, p2.Y + radius, p2.Z);

            Point3d p4 = new Point3d(width / 2 - radius, height, 0);

            Point3d arcMidpt2 = new Point3d(
                                p4.X + radius / Math.Sqrt(2),
                                p4.Y - radius + radius / Math.Sqrt(2),
                                p4.Z);

            Point3d p5 = new Point3d(p4.X + radius, p4.Y - radius, p4.Z);


            Point3d p6 = new Point3d(width / 2, 0, 0);

            // line 1
            Curve l1 = new Line(p1, p2).ToNurbsCurve();

            // arc 1
            Curve a1 = new Arc(p2, arcMidpt, p3).ToNurbsCurve();

            // line 2
            Curve l2 = new Line(p3, p4).ToNurbsCurve();

            // arc 2
            Curve a2 = new Arc(p4, arcMidpt2, p5).ToNurbsCurve();

            // line 3
            Curve l3 = new Line(p5, p6).ToNurbsCurve();

            // join them
            Curve half = Curve.JoinCurves(new Curve[] { l1, a1, l2, a2, l3 }, 0.1)[0];

            // Mirroring across the ZX plane negates Y, so joining both halves gives a closed
            // outline, 40 wide and 40 tall in the example, centred on the origin.
            Curve mirrored = half.DuplicateCurve();
            mirrored.Transform(Transform.Mirror(Plane.WorldZX));

            return Curve.JoinCurves(new Curve[] { half, mirrored }, 0.1)[0];
        }


        internal static void addCutoutToPart(csPart part, List<Point3d> ptsOnCrv, double radius, double width, double height, double chamferLen, string type)
        {
            // Starts from the part's stored outline and brep; each iteration's output is the next
            // iteration's input.
            Curve nOCrv = part.originBCrv;
            Brep nOBrp = part.originBrep;

            foreach (Point3d pt in ptsOnCrv)
            {
                // The cutout type is read from settings rather than from the type parameter. The
                // curve path returns a null brep, the hole path returns a null curve, and failures
                // return the inputs unchanged.
                var (crv, brp) = csCutoutHandler.getOriginsWithCutout(nOCrv, pt, radius, width, height, chamferLen, nOBrp, Settings.Default.addCtType);

                nOCrv = crv;
                nOBrp = brp;
            }

            if (nOCrv != null)
            {
                List<Curve> crvs = new List<Curve>();
                crvs.Add(nOCrv);
                crvs.AddRange(part.originCutoutCrvs);

                // The outline plus the existing cutout curves become one planar brep, with the
                // cutouts as inner loops; only the first resulting brep is used.
                nOBrp = Brep.CreatePlanarBreps(crvs, 0.1)[0];
            }
            csPartHandler.updatePartGeometriesInDatabase(nOBrp, ref part);
        }

        internal static Curve getlimberArc(Point3d p1, Point3d p2, double tol, Point3d center, double radius = 15)
        {
            // Circle in world XY about center, radius 15 by default. Splitting it at the
            // parameters closest to p1 and p2 gives two arcs, and the shorter is returned. For
            // points a quarter turn apart, that is the quarter arc.
            Curve c = new Circle(Plane.WorldXY, center, radius).ToNurbsCurve();
            c.ClosestPoint(p1, out double t1);
            c.ClosestPoint(p2, out double t2);
            return c.Split(new[] { t1, t2 }).OrderBy(r => r.GetLength()).FirstOrDefault();
        }
    }
}
