using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerDiagramHandler
    {
        // Arcs up to this radius are end cut / cutout radii that get radius and position dimensions (as in appendRadiusDimensions).
        private const double dimArcRadiusLimit = 50;

        /// <summary>
        /// Aligned dimension from pt1 to pt2 in the plane. The points are measured from left to right (plane X),
        /// the dimension line lies offset below them (towards -Y of the plane), the text has textHeight and the given format.
        /// </summary>
        private static void AddLinearDimension(RhinoDoc doc, Plane plane, Point3d pt1, Point3d pt2, int offset, int textHeight, csEnum.DimFormat format)
        {
            // Works in plane coordinates. After the swap the start has the smaller plane X, so the
            // side vector below points to plane -Y whatever order the points came in.
            plane.ClosestParameter(pt1, out double u1, out double v1);
            plane.ClosestParameter(pt2, out double u2, out double v2);
            if (u2 < u1)
            {
                (u1, u2) = (u2, u1);
                (v1, v2) = (v2, v1);
            }
            Point3d start = plane.PointAt(u1, v1);
            Point3d end = plane.PointAt(u2, v2);
            double length = start.DistanceTo(end);
            // Points less than 0.1 apart get no dimension. This also keeps Unitize below from
            // working on a zero vector.
            if (length < 0.1) return;

            Vector3d dir = end - start;
            dir.Unitize();
            // dir × Z for a dir along plane +X gives plane -Y, so a positive offset puts the
            // dimension line below the measured points.
            Vector3d side = Vector3d.CrossProduct(dir, plane.ZAxis);
            Point3d dimLinePt = (start + end) / 2 + side * offset;

            LinearDimension dim = LinearDimension.Create(AnnotationType.Aligned, doc.DimStyles.Current, plane, plane.XAxis, start, end, dimLinePt, 0);
            if (dim == null) return;
            dim.TextHeight = textHeight;
            // Integer text uses Convert.ToInt32, which rounds halves to even (1234.5 gives 1234).
            // F1 gives one decimal (1234.56 gives 1234.6).
            dim.Text = format == csEnum.DimFormat.Integer
                ? Convert.ToInt32(length).ToString(CultureInfo.InvariantCulture)
                : length.ToString("F1", CultureInfo.InvariantCulture);
            doc.Objects.AddLinearDimension(dim);
        }

        /// <summary>
        /// Height of the view: vertical dimension over the bounding box of the curves, on their right side.
        /// </summary>
        private static void AddVerticalDimension(List<Curve> crvs, RhinoDoc doc)
        {
            BoundingBox bbox = BoundingBox.Empty;
            foreach (Curve crv in crvs.Where(r => r != null)) bbox.Union(crv.GetBoundingBox(true));
            if (!bbox.IsValid) return;
            Point3d bottom = new Point3d(bbox.Max.X, bbox.Min.Y, bbox.Min.Z);
            Point3d top = new Point3d(bbox.Max.X, bbox.Max.Y, bbox.Min.Z);
            // Plane X is world +Y and plane Y is world -X. The measure runs bottom to top, and the
            // plane -Y offset of 50 puts the dimension to the right of the box.
            Plane verticalPln = new Plane(new Point3d(0, 0, bbox.Min.Z), Vector3d.YAxis, -Vector3d.XAxis);
            AddLinearDimension(doc, verticalPln, bottom, top, 50, 30, csEnum.DimFormat.Integer);
        }

        /// <summary>
        /// Horizontal position dimensions of the small arcs (end cut / cutout radii) of the curves, each measured
        /// from the nearer end of the reference chord of the sweep curve; the chord is shortened to the last measured center
        /// so the dimensions chain from both ends inwards. dimRefCrv returns the rest of the chord.
        /// </summary>
        private static void AddHorizontalDimensions(Curve sweepCurve, List<Curve> projectedCrvs, RhinoDoc doc, ref Curve dimRefCrv)
        {
            if (sweepCurve == null || projectedCrvs == null) return;
            // Null entries are dropped and the rest copied, so the caller's list stays as it was.
            List<Curve> crvs = projectedCrvs.Where(r => r != null).Select(r => r.DuplicateCurve()).ToList();
            FixForLineSegmentArcs(ref crvs, sweepCurve);

            // The reference chord always spans the sweep curve end to end. It is turned so its
            // start is the left end.
            dimRefCrv = new Line(sweepCurve.PointAtStart, sweepCurve.PointAtEnd).ToNurbsCurve();
            fixLeftStart(ref dimRefCrv);

            List<Point3d> centers = new List<Point3d>();
            foreach (Curve crv in crvs)
            {
                foreach (Curve edge in CmdGetFBBendingSchemes.getLinesArcs(crv))
                {
                    if (!edge.TryGetArc(out Arc arc, 0.1) || !arc.IsValid) continue;
                    if (arc.Radius > dimArcRadiusLimit) continue;
                    // A center within 50 of one already kept counts as the same feature and gets
                    // no second dimension.
                    if (centers.Any(r => r.DistanceTo(arc.Center) < dimArcRadiusLimit)) continue;
                    centers.Add(arc.Center);
                }
            }
            // With no small arcs, dimRefCrv is returned as the full chord.
            if (centers.Count == 0) return;

            Point3d chordStart = dimRefCrv.PointAtStart;
            Point3d chordEnd = dimRefCrv.PointAtEnd;
            // Centers are taken in order of distance to the nearer original chord end, so
            // dimensions are placed from both ends inwards.
            foreach (Point3d center in centers.OrderBy(r => Math.Min(Math.Abs(r.X - chordStart.X), Math.Abs(r.X - chordEnd.X))))
            {
                // The start comes from the chord as already shortened, so each dimension chains
                // from the previous center on that side. Example: chord X 0..1000 with centers
                // found at 100, 900, 300 gives 0→100, 1000→900, then 100→300.
                Point3d from = Math.Abs(dimRefCrv.PointAtStart.X - center.X) < Math.Abs(dimRefCrv.PointAtEnd.X - center.X)
                    ? dimRefCrv.PointAtStart : dimRefCrv.PointAtEnd;
                CmdAddHullBendingParts.addHorizontalDimension(from, center, doc, new Point3d(20, -50, 0), 1, true);
                // The center is moved to the chord's Y and Z so the shortened chord stays on the
                // same line.
                UpdateChordCurve(ref dimRefCrv, new Point3d(center.X, from.Y, from.Z));
            }
        }

        /// <summary>
        /// NurbsCurve overload. The result is converted back and stays null if the chord came back
        /// null.
        /// </summary>
        private static void AddHorizontalDimensions(Curve sweepCurve, List<Curve> projectedCrvs, RhinoDoc doc, ref NurbsCurve dimRefCrv)
        {
            Curve refCrv = dimRefCrv;
            AddHorizontalDimensions(sweepCurve, projectedCrvs, doc, ref refCrv);
            dimRefCrv = refCrv as NurbsCurve ?? refCrv?.ToNurbsCurve();
        }

        /// <summary>
        /// Places the unrolled side view (fixXAngle) with its chord horizontal and adds its dimensions:
        /// radius dimensions, chord length, end angles and the template lines from the chord to the sweep curve.
        /// Returns the template table: (step along the chord, distance from chord to sweep curve).
        /// </summary>
        private static List<(int, int)> appendDimensions(ref Curve[] edgeCrvs, double y, double x, ref Curve rawSweepCrv, Curve startRefCrv, Curve bulbFlangeCrv, bool doMirrorForUpperBulb, csStiffener stiffener)
        {
            var doc = RhinoDoc.ActiveDoc;
            List<(int, int)> stepAndHeight = new List<(int, int)>();

            // dimEdge and dimRefCrv only seed fixXAngle. It measures the rotation from them and,
            // at its end, rebuilds both from the placed sweep curve.
            Curve dimEdge = rawSweepCrv.DuplicateCurve();
            Curve dimRefCrv = new Line(rawSweepCrv.PointAtStart, rawSweepCrv.PointAtEnd).ToNurbsCurve();
            fixXAngle(ref edgeCrvs, ref dimEdge, ref dimRefCrv, y, x, ref rawSweepCrv, startRefCrv, bulbFlangeCrv, doMirrorForUpperBulb, stiffener);
            // The chord start must be the left end, because stations, table steps and the first
            // end angle are all measured from it.
            fixLeftStart(ref dimRefCrv);

            appendRadiusDimensions(edgeCrvs);

            Point3d chordStart = dimRefCrv.PointAtStart;
            Point3d chordEnd = dimRefCrv.PointAtEnd;
            double chordLength = chordStart.DistanceTo(chordEnd);
            // A chord shorter than 1 gives an empty template table and no chord, length or angle
            // dimensions. The radius dimensions are already placed by then.
            if (chordLength < 1) return stepAndHeight;
            Vector3d chordDir = chordEnd - chordStart;
            chordDir.Unitize();
            // Z × chord direction is the chord turned 90° counterclockwise; a chord along +X gives
            // +Y.
            Vector3d chordNormal = Vector3d.CrossProduct(Vector3d.ZAxis, chordDir);

            var lineAtts = new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = Color.Red
            };
            doc.Objects.AddLine(new Line(chordStart, chordEnd), lineAtts);
            AddLinearDimension(doc, new Plane(new Point3d(0, 0, chordStart.Z), Vector3d.XAxis, Vector3d.YAxis), chordStart, chordEnd, 150, 30, csEnum.DimFormat.Integer);

            AddChordEndAngle(chordStart, chordDir, dimEdge, doc);
            AddChordEndAngle(chordEnd, -chordDir, dimEdge, doc);

            BoundingBox bbox = dimEdge.GetBoundingBox(true);
            bbox.Union(dimRefCrv.GetBoundingBox(true));
            // Each probe reaches past the whole drawing on both sides, so it crosses the sweep
            // curve wherever that lies.
            double reach = bbox.Diagonal.Length + 10;

            double step = GetSliceStep(chordLength);
            List<double> stations = new List<double>();
            // Stations are placed every step from the left end, stopping 0.5 short of the end, and
            // then the end itself is added. Example: chord 1000.4 with step 100 gives 0, 100, …,
            // 900, 1000.4; 1000 is left out as too close to the end.
            for (double d = 0; d < chordLength - 0.5; d += step) stations.Add(d);
            stations.Add(chordLength);

            foreach (double d in stations)
            {
                Point3d pt = chordStart + chordDir * d;
                Curve probe = new Line(pt - chordNormal * reach, pt + chordNormal * reach).ToNurbsCurve();
                var hits = Intersection.CurveCurve(dimEdge, probe, 0.1, 0.1);
                double height = 0;
                if (hits != null && hits.Count > 0)
                {
                    // Of several crossings, the one nearest the station gives the height.
                    Point3d hitPt = hits.Select(r => r.PointA).OrderBy(r => r.DistanceTo(pt)).First();
                    height = hitPt.DistanceTo(pt);
                    // Heights under 1 draw no line but are still recorded.
                    if (height >= 1) doc.Objects.AddLine(new Line(pt, hitPt), lineAtts);
                }
                int stepValue = Convert.ToInt32(d);
                // Steps are rounded to whole units. A later station that rounds to an existing
                // step is dropped, so the table has no duplicate columns.
                if (stepAndHeight.Any(r => r.Item1 == stepValue)) continue;
                stepAndHeight.Add((stepValue, Convert.ToInt32(height)));
            }
            return stepAndHeight;
        }

        // Angle between the chord and the sweep curve where the curve leaves the chord end.
        private static void AddChordEndAngle(Point3d chordPt, Vector3d alongChord, Curve sweepCrv, RhinoDoc doc)
        {
            double length = sweepCrv.GetLength();
            if (length < 1) return;
            // The sample point lies 200 along the curve from the chord end, or a quarter of the
            // length for curves under 800. Example: length 2000 gives t 0.1 (200); length 400
            // gives t 0.25 (100).
            double t = Math.Min(0.25, 200 / length);
            // Sample from whichever curve end lies at this chord end.
            bool fromStart = sweepCrv.PointAtStart.DistanceTo(chordPt) < sweepCrv.PointAtEnd.DistanceTo(chordPt);
            Point3d curvePt = sweepCrv.PointAtNormalizedLength(fromStart ? t : 1 - t);
            double angle = Vector3d.VectorAngle(curvePt - chordPt, alongChord);
            // No dimension is added for an unset angle or one below 0.5°.
            if (angle == RhinoMath.UnsetValue || angle * 180 / Math.PI < 0.5) return;
            Plane plane = new Plane(chordPt, alongChord, Vector3d.CrossProduct(Vector3d.ZAxis, alongChord));
            AddEndPointAngularDimension(chordPt, curvePt, plane, doc);
        }
    }
}
