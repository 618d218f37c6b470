/*
 * Builds and trims solid geometry for stiffeners in the active Rhino document. Limber-hole cutting
 * solids are made by sweeping a slot-shaped or circular profile along a straight rail. They are
 * then copied onto planes at parameters of the stiffener's sweep curve, which
 * getLimberHolePointsOnSweepCurve derives from cached frame positions. endTypeUpdate takes the
 * stiffener brep from the document or from a passed brep, splits it at the start and then the end
 * with cutter solids, and either returns the result or writes it back into the document. Smaller
 * helpers pick one brep from a multi-solid sweep, compute a face-plate offset and split a closed
 * reference curve in two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using TalnoLor.Logic.Objects;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerHandler
    {
        /// <summary>
        /// Returns one cutting solid per entry of tVals, each a copy of a single template solid.
        /// Every entry is a parameter on stiffener.rawSweepCurve, as produced by
        /// getLimberHolePointsOnSweepCurve. The output order follows tVals.
        /// </summary>
        private static List<Brep> getLimberSolids(csStiffener stiffener, List<double> tVals)
        {
            // r1 and r5 are the Type1 slot's end radius and total length: 60 - 2*12 = 36, so the
            // straight sides span z = -18..18 and the ends reach z = ±30.
            double r1 = 12;

            double r5 = 60;

            double tol = 0.1;

            // The rail runs along world X for 8*width1, and the shift below centres it on the
            // origin. With width1 = 100, the solid spans x = -400..400, reaching 400 to each side
            // of the hole point once placed.
            Curve limberSectionRailLocation = new Line(new Point3d(0, 0, 0), new Point3d(stiffener.width1 * 8, 0, 0)).ToNurbsCurve();

            Curve toRevolve;

            if (stiffener.limberCutType == "Type1") toRevolve = getLimberSolidShapeT1(r1, r5);
            else toRevolve = getLimberSolidShapeT2(15);

            // The profile lies in world YZ, so sweeping it along the X rail gives a prism or
            // cylinder. Only the first sweep result is used, and its open ends are capped to make
            // a closed solid.
            Brep limberBrepA = Brep.CreateFromSweep(limberSectionRailLocation, toRevolve, true, tol)[0].CapPlanarHoles(tol);

            limberBrepA.Translate(new Vector3d(new Point3d(-(stiffener.width1 * 4), 0, 0)));

            List<Brep> limberSolids = new List<Brep>();

            foreach (var point in tVals)
            {
                Point3d crvPoint = stiffener.rawSweepCurve.PointAt(point);
                Vector3d crvVector = stiffener.rawSweepCurve.TangentAt(point);
                double pointU, pointV;
                stiffener.onPartBrepSurface.ClosestPoint(crvPoint, out pointU, out pointV);
                Vector3d objectNormal = stiffener.onPartBrepSurface.NormalAt(pointU, pointV);
                Vector3d planeNormalVector = new Vector3d(objectNormal);
                // Turning the surface normal a quarter turn about the tangent gives a direction
                // lying in the surface and crossing the curve; the rail's X direction is mapped
                // onto it.
                planeNormalVector.Rotate(Math.PI * 0.5, crvVector);
                // The X axis is the crossing direction and the Y axis is the surface normal, so
                // the profile's Y extent stands along the normal.
                Plane plane = new Plane(crvPoint, planeNormalVector, objectNormal);
                // Each hole gets its own copy so that transforming it leaves the template
                // untouched for the next point.
                Brep transformedBrep = limberBrepA.DuplicateBrep();
                transformedBrep.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
                limberSolids.Add(transformedBrep);
            }
            return limberSolids;
        }

        /// <summary>
        /// A circle in world YZ centred at the origin, so the sweep along X becomes a cylinder of
        /// this radius.
        /// </summary>
        private static Curve getLimberSolidShapeT2(int radius)
        {
            return new Circle(Plane.WorldYZ, Point3d.Origin, radius).ToNurbsCurve();
        }

        /// <summary>
        /// Builds a closed slot (stadium) outline in the YZ plane: two semicircles of the given
        /// radius centred at z = ±distFromYAxis, joined by straight sides at y = ±radius. Each
        /// semicircle is made as two arcs meeting at its tip, with 45° points as the middle points.
        /// The overall height equals length, and the joined curve is returned.
        /// </summary>
        private static Curve getLimberSolidShapeT1(double radius, double length)
        {
            // The distance from the origin to each end-arc centre; for length 60 and radius 12
            // this is 18.
            double distFromYAxis = (length - (2 * radius)) / 2;

            Point3d pA = new Point3d(0, -radius, -distFromYAxis);
            Point3d pB = new Point3d(0, 0, -distFromYAxis) + new Point3d(0, -radius / Math.Sqrt(2), -radius / Math.Sqrt(2));
            Point3d pC = new Point3d(0, 0, -distFromYAxis - radius);

            Point3d pD = new Point3d(0, 0, -distFromYAxis) + new Point3d(0, radius / Math.Sqrt(2), -radius / Math.Sqrt(2));
            Point3d pE = new Point3d(0, radius, -distFromYAxis);

            Point3d pG = new Point3d(0, radius, distFromYAxis);
            Point3d pH = new Point3d(0, 0, distFromYAxis) + new Point3d(0, radius / Math.Sqrt(2), radius / Math.Sqrt(2));
            Point3d pI = new Point3d(0, 0, distFromYAxis + radius);

            Point3d pL = new Point3d(0, 0, distFromYAxis) + new Point3d(0, -radius / Math.Sqrt(2), radius / Math.Sqrt(2));
            Point3d pM = new Point3d(0, -radius, distFromYAxis);

            List<Curve> crvEdges = new List<Curve> {
                new Arc(pA, pB, pC).ToNurbsCurve(),
                new Arc(pC, pD, pE).ToNurbsCurve(),
                new Line(pE, pG).ToNurbsCurve(),
                new Arc(pG, pH, pI).ToNurbsCurve(),
                new Arc(pI, pL, pM).ToNurbsCurve(),
                new Line(pM, pA).ToNurbsCurve()
            };

            return Curve.JoinCurves(crvEdges, 0.1)[0];
        }

        /// <summary>
        /// Finds sweep-curve parameters for limber holes, 200 units before and after every cached
        /// frame whose Position lies within the curve's end X range. The range comes from the two
        /// endpoints only, not the curve's full extent. The list holds up to two parameters per
        /// frame, in frame order, and is not sorted.
        /// </summary>
        internal static List<double> getLimberHolePointsOnSweepCurve(csStiffener stiffener)
        {
            double crvStartX = stiffener.rawSweepCurve.PointAtStart.X < stiffener.rawSweepCurve.PointAtEnd.X ? stiffener.rawSweepCurve.PointAtStart.X : stiffener.rawSweepCurve.PointAtEnd.X;
            double crvEndX = stiffener.rawSweepCurve.PointAtStart.X < stiffener.rawSweepCurve.PointAtEnd.X ? stiffener.rawSweepCurve.PointAtEnd.X : stiffener.rawSweepCurve.PointAtStart.X;

            List<csFrame> frames = csFramePositionHandler.ParseCache();
            frames = frames.Where(r => r.Position >= crvStartX & r.Position <= crvEndX).ToList();
            var points = new List<double>();

            foreach (var r in frames)
            {
                // For a frame at 1000, planes normal to X are placed at 800 and 1200; a parameter
                // is added only for a plane whose intersection result is non-null.
                double offsetPointA = r.Position - 200;
                double offsetPointB = r.Position + 200;

                var intersectCrv1 = Intersection.CurvePlane(stiffener.rawSweepCurve, new Plane(new Point3d(offsetPointA, 0, 0), Vector3d.XAxis), 0.1);
                var intersectCrv2 = Intersection.CurvePlane(stiffener.rawSweepCurve, new Plane(new Point3d(offsetPointB, 0, 0), Vector3d.XAxis), 0.1);

                if (intersectCrv1 != null)
                {
                    double pt;
                    // Only the first intersection event is used, turned back into a curve
                    // parameter by a closest-point search.
                    stiffener.rawSweepCurve.ClosestPoint(intersectCrv1.First().PointA, out pt);
                    points.Add(pt);
                }

                if (intersectCrv2 != null)
                {
                    double pt;
                    stiffener.rawSweepCurve.ClosestPoint(intersectCrv2.First().PointA, out pt);
                    points.Add(pt);
                }
            }
            return points;
        }

        /// <summary>
        /// With one brep, returns that brep itself. With several, it logs a warning unless called
        /// for preview and returns a copy of the brep whose single longest edge is longest. For
        /// example, longest edges of 500 and 800 select the second brep. If that selection throws,
        /// it logs an error and falls back to the first brep.
        /// </summary>
        internal static Brep controlSweepResults(Brep[] bps, bool fromPreview = false)
        {
            if (bps.Count() > 1)
            {
                if (!fromPreview) csLogger.log("SWEEP OPERATION RESULTED MULTIPLE SOLIDS, PLACING THE LONGEST RESULT! PLEASE CONTROL STIFFENER REFERENCE CURVE!");
                try
                {
                    return bps.Select(r => (r.DuplicateBrep(), r.Edges.OrderByDescending(m => m.GetLength()).FirstOrDefault())).OrderByDescending(r => r.Item2.GetLength()).FirstOrDefault().Item1;
                }
                catch
                {
                    csLogger.err("FAILED TO SELECT LONGEST SWEEP RESULT! PLACING THE FIRST RESULT!");
                    return bps[0];
                }
            }

            return bps[0];
        }

        /// <summary>
        /// Only FacePlateL gets a shift: width 100, thickness 10 and weld side 5 give 50 - 5 - 5 =
        /// 40. Every other type returns 0, never null.
        /// </summary>
        internal static double? getFacePlateMoveAmount(double width, double onPartThickness, stiffenerType type, double weldingSideLength)
        {
            if (type == stiffenerType.FacePlateL) return width / 2 - onPartThickness / 2 - weldingSideLength;
            return 0;
        }

        /// <summary>
        /// Plane1 and plane2 are structs received by value, so the rotations and moves below change
        /// only the local copies. A passed brep is processed as a copy and returned without
        /// touching the document. Otherwise the cut result replaces the object stiffenerGuid refers
        /// to.
        /// </summary>
        internal static Brep endTypeUpdate(Guid stiffenerGuid, Plane plane1, Plane plane2, string startCut, string endCut, double w1, double h1, Curve refCurve, string refCrvAxis, 
            double facePlateMoveAmount, double onPartThickness = 0, double facePlateWSL = 0, Brep _stiffenerBrep = null)
        {
            Brep _mainBrep;

            // With an empty Guid, _stiffenerBrep must be supplied, since it is duplicated
            // directly.
            if (stiffenerGuid == Guid.Empty) _mainBrep = _stiffenerBrep.DuplicateBrep();

            else
            {
                var rhObject = new ObjRef(stiffenerGuid).Object();

                // Falls back to a document table lookup when the object reference yields no
                // object.
                if (rhObject == null) _mainBrep = RhinoDoc.ActiveDoc.Objects.FindId(stiffenerGuid).Geometry as Brep;

                else _mainBrep = rhObject.Geometry as Brep;
            }

            // For a section wider than it is high, the planes are turned a quarter turn about
            // their normal and moved along -Y. With w1 = 200 and facePlateMoveAmount = 40, each
            // origin moves 100 + 40 = 140.
            if (w1 > h1)
            {
                plane1.Rotate(Math.PI * 0.5, plane1.Normal);
                plane1.Translate(-w1 / 2 * plane1.YAxis);
                plane1.Translate(-facePlateMoveAmount * plane1.YAxis);

                plane2.Rotate(Math.PI * 0.5, plane2.Normal);
                plane2.Translate(-w1 / 2 * plane2.YAxis);
                plane2.Translate(-facePlateMoveAmount * plane2.YAxis);
            }

            // With no cut at either end, the brep is returned as found, and nothing is written to
            // the document.
            if ((startCut == "" || startCut == "None") && (endCut == "" || endCut == "None"))
            {
                return _mainBrep;
            }

            else
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                double tol = 0.1;

                Plane startPlane = plane1, endPlane = plane2;

                (startPlane, endPlane) = getStartEndCutPlanes(plane1, plane2, refCurve, refCrvAxis);

                Brep startCutter = getCutterBrep(startCut, tol, h1, w1, facePlateMoveAmount, onPartThickness, facePlateWSL, _mainBrep, startPlane);
                Brep endCutter = getCutterBrep(endCut, tol, h1, w1, facePlateMoveAmount, onPartThickness, facePlateWSL, _mainBrep, endPlane);

                Brep resultBrep = _mainBrep;

                try
                {
                    if (startCutter != null)
                    {
                        Brep _start = startCutter.DuplicateBrep();
                        _start.Transform(Transform.PlaneToPlane(Plane.WorldXY, startPlane));
                        bool? t;
                        // Face-plate cutters are pushed along the cut plane's X by the weld side
                        // plus half the plate thickness; weld 5 and thickness 10 give 10. The
                        // returned flag is not used.
                        if (facePlateMoveAmount != 0) t = _start.Translate((facePlateWSL + onPartThickness / 2) * startPlane.XAxis);

                        // The fine tolerance of 0.001 is tried first, and the split is retried at
                        // 0.1 only when no valid piece comes back.
                        Brep[] breaks = Brep.CreateBooleanSplit(_mainBrep, _start, 0.001).Where(r => r.IsValid).ToArray();
                        if (breaks.Count() == 0) breaks = Brep.CreateBooleanSplit(_mainBrep, _start, 0.1).Where(r => r.IsValid).ToArray();

                        // Total edge length serves as a size measure, so the largest piece comes
                        // first.
                        List<(Brep, double)> sortedBreaks = breaks.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();

                        Brep intermediateResult;

                        // A piece with total edge length under 0.1, or no split at all, causes the
                        // cutter to be mirrored through the cut plane and the split to be redone.
                        // The largest new piece is kept; if the retry gives nothing, First throws
                        // and the catch leaves resultBrep unchanged.
                        bool mirrorRequired = sortedBreaks.Where(r => r.Item2 < tol).Select(r => r.Item1).FirstOrDefault() != null;
                        if (breaks.Count() == 0) mirrorRequired = true;

                        if (mirrorRequired)
                        {
                            _start.Transform(Transform.Mirror(startPlane));
                            breaks = Brep.CreateBooleanSplit(_mainBrep, _start, tol).Where(r => r.IsValid).ToArray();
                            sortedBreaks = breaks.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(m => m.Item2).ToList();
                            intermediateResult = sortedBreaks.First().Item1;
                        }

                        else
                        {
                            if (breaks.Count() != 0) intermediateResult = sortedBreaks.First().Item1;
                            else intermediateResult = _mainBrep;
                        }

                        // When startCut is empty or None, the uncut brep is kept even though a
                        // cutter exists.
                        if (startCut == "" || startCut == "None") intermediateResult = _mainBrep;

                        resultBrep = intermediateResult;
                    }
                }
                catch { }

                // The end cut works on the start-cut result, so the two cuts add up.
                Brep resultBrep2 = resultBrep;

                try
                {
                    if (endCutter != null)
                    {
                        Brep _start = endCutter.DuplicateBrep();
                        _start.Transform(Transform.PlaneToPlane(Plane.WorldXY, endPlane));

                        bool? t;

                        if (facePlateMoveAmount != 0) t = _start.Translate((facePlateWSL + onPartThickness / 2) * endPlane.XAxis);

                        // This repeats the start-cut steps on resultBrep, using the end plane.
                        Brep[] breaks = Brep.CreateBooleanSplit(resultBrep, _start, 0.001).Where(r => r.IsValid).ToArray();
                        if (breaks.Count() == 0) breaks = Brep.CreateBooleanSplit(resultBrep, _start, 0.1).Where(r => r.IsValid).ToArray();

                        List<(Brep, double)> sortedBreaks = breaks.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();

                        Brep intermediateResult;

                        bool mirrorRequired = sortedBreaks.Where(r => r.Item2 < tol).Select(r => r.Item1).FirstOrDefault() != null;
                        if (breaks.Count() == 0) mirrorRequired = true;

                        if (mirrorRequired)
                        {
                            _start.Transform(Transform.Mirror(endPlane));
                            breaks = Brep.CreateBooleanSplit(resultBrep, _start, tol).Where(r => r.IsValid).ToArray();
                            sortedBreaks = breaks.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(m => m.Item2).ToList();
                            intermediateResult = sortedBreaks.First().Item1;
                        }

                        else
                        {
                            if (breaks.Count() != 0) intermediateResult = sortedBreaks.First().Item1;
                            else intermediateResult = resultBrep;
                        }

                        if (endCut == "" || endCut == "None") intermediateResult = resultBrep;

                        resultBrep2 = intermediateResult;
                    }

                    // A caller-supplied brep is returned here and is never written to the
                    // document.
                    if (_stiffenerBrep != null) return resultBrep2;
                }
                catch { }

                // The delete handler is detached around Replace so that replacing the old geometry
                // does not run csEventHandler.OnDelete, and it is attached again afterwards.
                RhinoDoc.DeleteRhinoObject -= csEventHandler.OnDelete;
                doc.Objects.Replace(stiffenerGuid, resultBrep2);
                RhinoDoc.DeleteRhinoObject += csEventHandler.OnDelete;

                return resultBrep2;
            }
        }

        /// <summary>
        /// Splits a closed reference curve at two parameters and returns the pieces. The line and
        /// arc parts are sorted longest first. With several parts, the split points are the
        /// midpoints of the two longest; for a long thin loop, this cuts both long sides in half.
        /// </summary>
        internal static List<Curve> splitClosedRefCurve(Curve stiffenerRefCrv)
        {
            try
            {
                var bendParts = CmdGetFBBendingSchemes.getLinesArcs(stiffenerRefCrv);
                bendParts = bendParts.OrderByDescending(r => r.GetLength()).ToList();

                if (bendParts.Count == 1)
                {
                    // With a single part, or after any exception, the split points are the curve
                    // points closest to the far corners (-999999, -999999) and (999999, 999999),
                    // which lie near its lower-left and upper-right extremes in XY.
                    stiffenerRefCrv.ClosestPoint(new Point3d(-(1 * 999999), -(1 * 999999), 0), out double t09);
                    stiffenerRefCrv.ClosestPoint(new Point3d((1 * 999999), (1 * 999999), 0), out double t10);
                    return stiffenerRefCrv.Split(new double[] { t09, t10 }).ToList();
                }
                else
                {
                    stiffenerRefCrv.ClosestPoint(bendParts[0].PointAtNormalizedLength(0.5), out double t1);
                    stiffenerRefCrv.ClosestPoint(bendParts[1].PointAtNormalizedLength(0.5), out double t2);
                    return stiffenerRefCrv.Split(new double[] { t1, t2 }).ToList();
                }
            }
            catch
            {
                stiffenerRefCrv.ClosestPoint(new Point3d(-(1 * 999999), -(1 * 999999), 0), out double t09);
                stiffenerRefCrv.ClosestPoint(new Point3d((1 * 999999), (1 * 999999), 0), out double t10);
                return stiffenerRefCrv.Split(new double[] { t09, t10 }).ToList();
            }
        }
    }
}
