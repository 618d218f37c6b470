/*
 * Adds two kinds of drawing to the active Rhino document. For a faceplate scheme, addUnderLines
 * adds the curves, then addChordUnderLines draws the reference curve's chord with perpendicular
 * lines and rounded step and distance texts styled by addSchemeDimText, then AddStartEndLabels
 * runs. The ids from all three steps go into one list passed by reference, so the final loop in
 * addUnderLines tags every one of them with user strings. For a concave hull, CreateConcaveHull
 * samples the selected curves and maps the points into the XY plane. getConcaveHullPoints then
 * retries tryConcaveHull with a growing k and falls back to a convex hull, and the result is
 * mapped back to the curves' plane.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public static partial class csMethods
    {
        /// <summary>
        /// Slice scheme of a bent faceplate: its projected edge curves (longest first), the chord of the reference
        /// edge with the template lines ("under lines") from the chord to the edge at regular steps, the step and
        /// distance texts of each line, and the START / END labels. Every object carries the stiffener's id and number.
        /// </summary>
        internal static List<Guid> addUnderLines(Curve[] crvs, Point3d startRefPt, string stiffenerId, string stiffenerNumber, Curve outerCrv, Curve refCrv)
        {
            var doc = RhinoDoc.ActiveDoc;
            var guids = new List<Guid>();
            if (crvs == null) return guids;
            // Null curves are dropped and the rest are sorted longest first, so the first returned
            // id belongs to the longest curve.
            Curve[] schemeCrvs = crvs.Where(r => r != null).OrderByDescending(r => r.GetLength()).ToArray();

            foreach (var crv in schemeCrvs)
                guids.Add(doc.Objects.AddCurve(crv, getSchemeAttributes(Properties.Settings.Default.fbSchemePrintWidth)));

            // The chord lines need a reference curve longer than 1 unit; addChordUnderLines also
            // returns early when start and end lie within 1 unit, as for a closed curve.
            if (refCrv != null && refCrv.GetLength() > 1)
                addChordUnderLines(doc, schemeCrvs, outerCrv, refCrv, ref guids);

            AddStartEndLabels(doc, schemeCrvs, startRefPt, ref guids);

            // Empty ids from failed adds are skipped; CommitChanges is needed for the user strings
            // to reach the document object.
            foreach (var guid in guids.Where(r => r != Guid.Empty))
            {
                var obj = doc.Objects.FindId(guid);
                if (obj == null) continue;
                obj.Attributes.SetUserString("NSFBSchemeOf", stiffenerId);
                obj.Attributes.SetUserString("NSFBSchemeNumber", stiffenerNumber);
                obj.CommitChanges();
            }
            return guids;
        }

        private static void addChordUnderLines(RhinoDoc doc, Curve[] schemeCrvs, Curve outerCrv, Curve refCrv, ref List<Guid> guids)
        {
            Point3d chordStart = refCrv.PointAtStart;
            Point3d chordEnd = refCrv.PointAtEnd;
            double chordLength = chordStart.DistanceTo(chordEnd);
            // A closed reference curve has a chord of length 0 and gets no chord line or under
            // lines.
            if (chordLength < 1) return;
            Vector3d dir = chordEnd - chordStart;
            dir.Unitize();

            // normal of the chord pointing towards the bar
            Vector3d normal = Vector3d.CrossProduct(Vector3d.ZAxis, dir);
            Point3d barPt = (outerCrv ?? refCrv).PointAtNormalizedLength(0.5);
            if ((barPt - chordStart) * normal < 0) normal = -normal;

            BoundingBox bbox = BoundingBox.Empty;
            foreach (var crv in schemeCrvs) bbox.Union(crv.GetBoundingBox(true));
            bbox.Union(refCrv.GetBoundingBox(true));
            // The probe reaches the scheme's diagonal plus 10 to each side, so it spans the whole
            // drawing wherever the reference curve bends.
            double reach = bbox.Diagonal.Length + 10;
            // Text offset from the chord: chord/150 but at least 5, e.g. 3000 gives 20, 600 gives
            // 5.
            double gap = Math.Max(chordLength / 150, 5);

            var lineAtts = getSchemeAttributes(Properties.Settings.Default.fbSchemeDimPrintWidth);
            guids.Add(doc.Objects.AddLine(new Line(chordStart, chordEnd), lineAtts));

            // Stations run 0, step, 2·step… while below length−0.5, then the chord end itself;
            // e.g. length 1200.3 with step 100 gives 0…1100 and 1200.3, not 1200 as well, so no
            // two stations lie within 0.5.
            double step = getUnderLineStep(chordLength);
            var stations = new List<double>();
            for (double d = 0; d < chordLength - 0.5; d += step) stations.Add(d);
            stations.Add(chordLength);

            foreach (double d in stations)
            {
                // Each station text sits gap units on the side away from the bar; its x axis
                // points toward the bar and it is right-justified, so it ends at its origin and
                // runs away from the chord.
                Point3d pt = chordStart + dir * d;
                Curve probe = new Line(pt - normal * reach, pt + normal * reach).ToNurbsCurve();
                // Where the curve crosses the probe more than once, the hit nearest the station is
                // used; with no hit, the height stays 0 and only the step text is drawn.
                var hits = Intersection.CurveCurve(refCrv, probe, 0.1, 0.1);
                double height = 0;
                Point3d hitPt = pt;
                if (hits != null && hits.Count > 0)
                {
                    hitPt = hits.Select(r => r.PointA).OrderBy(r => r.DistanceTo(pt)).First();
                    height = hitPt.DistanceTo(pt);
                }

                // step: under the chord, reading along the under line
                guids.Add(addSchemeDimText(Convert.ToInt32(d).ToString(CultureInfo.InvariantCulture),
                    new Plane(pt - normal * gap, normal, Vector3d.CrossProduct(Vector3d.ZAxis, normal)), TextJustification.MiddleRight));
                // Heights under 0.5, as at chord ends where the curve meets the chord, get no
                // under line and no distance text.
                if (height < 0.5) continue;

                guids.Add(doc.Objects.AddLine(new Line(pt, hitPt), lineAtts));
                // distance: beside the under line, reading along it
                Vector3d toCurve = hitPt - pt;
                toCurve.Unitize();
                // textUp is the left normal of the under line; the distance text is centred at the
                // line's midpoint and raised gap/2 to that side, with its bottom resting there.
                Vector3d textUp = Vector3d.CrossProduct(Vector3d.ZAxis, toCurve);
                // Convert.ToInt32 rounds to the nearest integer, halves to even, e.g. 312.5 gives
                // "312".
                guids.Add(addSchemeDimText(Convert.ToInt32(height).ToString(CultureInfo.InvariantCulture),
                    new Plane(pt + toCurve * (height / 2) + textUp * (gap / 2), toCurve, textUp), TextJustification.BottomCenter));
            }
        }

        /// <summary>
        /// Step by chord length: below 1501 gives 100, below 5001 gives 250, below 10001 gives 500,
        /// else 750; e.g. 3200 gives 250.
        /// </summary>
        private static double getUnderLineStep(double length)
        {
            if (length < 1501) return 100;
            else if (length < 5001) return 250;
            else if (length < 10001) return 500;
            return 750;
        }

        private static Guid addSchemeDimText(string text, Plane plane, TextJustification justification)
        {
            var doc = RhinoDoc.ActiveDoc;
            Guid txtGuid = doc.Objects.AddText(text, plane, 2, "Arial", false, false, justification);
            var txtObj = new ObjRef(txtGuid).Object();
            // When the text object cannot be found, its id is still returned unstyled, so the
            // caller still records and tags it.
            if (txtObj == null) return txtGuid;
            (txtObj as TextObject).TextGeometry.DimensionScale = Properties.Settings.Default.fbSchemeDimScale;
            // The user string marks scheme dimension texts; plot weight and colour are set per
            // object, as getSchemeAttributes does for curves.
            txtObj.Attributes.SetUserString("NSFBSchemeDimText", "true");
            txtObj.Attributes.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            txtObj.Attributes.PlotWeight = Properties.Settings.Default.fbSchemeDimPrintWidth;
            txtObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            txtObj.Attributes.PlotColor = System.Drawing.Color.Black;
            txtObj.CommitChanges();
            return txtGuid;
        }

        private static ObjectAttributes getSchemeAttributes(double printWidth)
        {
            // A new attribute set on each call: object plot weight and black plot colour instead
            // of the layer's.
            return new ObjectAttributes()
            {
                PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject,
                PlotWeight = printWidth,
                PlotColorSource = ObjectPlotColorSource.PlotColorFromObject,
                PlotColor = System.Drawing.Color.Black
            };
        }

        /// <summary>
        /// Concave hull of the selected closed curves: their outlines are sampled, a k-nearest-neighbours concave hull
        /// is taken around the points in the curves' plane and added to the document as a closed polyline curve.
        /// </summary>
        public static void CreateConcaveHull(ObjRef[] objRefs)
        {
            var doc = RhinoDoc.ActiveDoc;
            // A null selection counts as empty; references that do not yield a curve are dropped.
            List<Curve> crvs = (objRefs ?? new ObjRef[0]).Select(r => r.Curve()).Where(r => r != null).ToList();
            if (crvs.Count == 0)
            {
                csLogger.log("No curve selected!");
                return;
            }

            // Only the first curve sets the plane: if it is planar and its normal is not parallel
            // to world Z (IsParallelTo gives 0), a plane through the origin with that normal is
            // used; otherwise WorldXY.
            Plane plane = crvs[0].TryGetPlane(out Plane crvPlane) && crvPlane.ZAxis.IsParallelTo(Vector3d.ZAxis, doc.ModelAngleToleranceRadians) == 0 ? new Plane(Point3d.Origin, crvPlane.ZAxis) : Plane.WorldXY;
            Transform toXY = Transform.PlaneToPlane(plane, Plane.WorldXY);
            BoundingBox bbox = BoundingBox.Empty;
            foreach (var crv in crvs) bbox.Union(crv.GetBoundingBox(true));
            // All mapped points share the z of the bounding box centre, so the hull is flat when
            // mapped back.
            double z = (toXY * bbox.Center).Z;
            // Sampling spacing is 1% of the diagonal but at least 1; e.g. diagonal 2000 gives 20.
            double spacing = Math.Max(bbox.Diagonal.Length / 100, 1);

            var keys = new HashSet<(long, long)>();
            var pts = new List<Point3d>();
            foreach (var crv in crvs)
            {
                var samples = new List<Point3d>();
                foreach (var seg in crv.DuplicateSegments()) samples.Add(seg.PointAtStart);
                // Segment start points keep polyline corners; then 8 to 400 samples by length,
                // e.g. length 500 at spacing 20 gives 25; i/count stops before 1, so a closed
                // curve's seam is not repeated.
                int count = Math.Max(8, Math.Min(400, Convert.ToInt32(Math.Ceiling(crv.GetLength() / spacing))));
                for (int i = 0; i < count; i++) samples.Add(crv.PointAtNormalizedLength((double)i / count));
                foreach (var pt in samples.Select(r => toXY * r))
                {
                    // Points whose X and Y round to the same thousandth are kept once.
                    if (keys.Add((Convert.ToInt64(Math.Round(pt.X * 1000)), Convert.ToInt64(Math.Round(pt.Y * 1000)))))
                        pts.Add(new Point3d(pt.X, pt.Y, z));
                }
            }

            List<Point3d> hull = getConcaveHullPoints(pts, 3);
            if (hull == null || hull.Count < 3)
            {
                csLogger.log("Failed to create the concave hull of the selected curves!");
                return;
            }
            // The first point is repeated to close the polyline before it is mapped back by the
            // inverse plane transform.
            hull.Add(hull[0]);
            Guid hullGuid = doc.Objects.AddCurve(new Polyline(hull.Select(r => Transform.PlaneToPlane(Plane.WorldXY, plane) * r)).ToNurbsCurve());
            doc.Objects.Select(hullGuid, true);
            csLogger.log(string.Format("Concave hull created from {0} curve(s).", crvs.Count));
        }

        // k-nearest-neighbours concave hull (Moreira & Santos), counterclockwise; k grows until every point is enclosed.
        private static List<Point3d> getConcaveHullPoints(List<Point3d> points, int k)
        {
            // Fewer than 3 points gives null, which the caller logs as failure; exactly 3 are
            // returned in input order.
            if (points.Count < 3) return null;
            if (points.Count == 3) return new List<Point3d>(points);
            // k rises to at most k+60 or n−1, e.g. 500 points and k 3 try 3…63, before the convex
            // hull is used.
            int maxK = Math.Min(points.Count - 1, k + 60);
            for (int kk = Math.Max(k, 3); kk <= maxK; kk++)
            {
                var hull = tryConcaveHull(points, kk);
                if (hull != null) return hull;
            }
            return getConvexHullPoints(points);
        }

        private static List<Point3d> tryConcaveHull(List<Point3d> points, int k)
        {
            var remaining = new List<Point3d>(points);
            // The lowest point (then leftmost) surely lies on the hull.
            Point3d first = remaining.OrderBy(r => r.Y).ThenBy(r => r.X).First();
            var hull = new List<Point3d> { first };
            remaining.Remove(first);
            Point3d current = first;
            // The back direction starts as −X, so the first edge takes the candidate with the
            // smallest counterclockwise angle from west; candidates at 10° and 80° give 190° and
            // 260°, so the 10° one is taken and the hull runs counterclockwise.
            double backAngle = Math.PI;
            int step = 2;
            while ((current != first || step == 2) && remaining.Count > 0)
            {
                // The start point is put back as a candidate only after three points are on the
                // hull, so the hull can close without closing at once.
                if (step == 5) remaining.Add(first);
                Point3d from = current;
                double fromAngle = backAngle;
                // The k nearest remaining points are ordered by counterclockwise turn from the
                // direction back to the previous point.
                var candidates = remaining.OrderBy(r => squaredDistance2d(r, from)).Take(k)
                    .OrderBy(r => ccwAngleFrom(fromAngle, Math.Atan2(r.Y - from.Y, r.X - from.X))).ToList();

                bool intersects = true;
                int i = -1;
                while (intersects && i < candidates.Count - 1)
                {
                    i++;
                    int lastPoint = candidates[i] == first ? 1 : 0;
                    int j = 2;
                    intersects = false;
                    // j starts at 2 to skip the edge ending at the last hull point; when closing
                    // to the start, lastPoint 1 also skips the first edge, which shares that
                    // point.
                    while (!intersects && j < hull.Count - lastPoint)
                    {
                        intersects = segmentsIntersect2d(hull[hull.Count - 1], candidates[i], hull[hull.Count - 1 - j], hull[hull.Count - j]);
                        j++;
                    }
                }
                // All k candidates crossing the hull fails this k, and the caller retries with
                // k+1.
                if (intersects) return null;

                current = candidates[i];
                hull.Add(current);
                // The new back direction points from the new point to the previous one.
                backAngle = Math.Atan2(hull[hull.Count - 2].Y - current.Y, hull[hull.Count - 2].X - current.X);
                remaining.Remove(current);
                step++;
            }
            if (hull.Count > 1 && hull[hull.Count - 1] == first) hull.RemoveAt(hull.Count - 1);
            if (hull.Count < 3) return null;
            // Any input point outside the hull fails this k; an open chain left when points run
            // out is closed by the polygon test.
            foreach (var pt in points)
                if (!isInsideOrOnPolygon2d(pt, hull)) return null;
            return hull;
        }

        private static List<Point3d> getConvexHullPoints(List<Point3d> points)
        {
            var sorted = points.OrderBy(r => r.X).ThenBy(r => r.Y).ToList();
            if (sorted.Count < 3) return sorted;
            var lower = new List<Point3d>();
            foreach (var pt in sorted)
            {
                while (lower.Count >= 2 && cross2d(lower[lower.Count - 2], lower[lower.Count - 1], pt) <= 0) lower.RemoveAt(lower.Count - 1);
                lower.Add(pt);
            }
            var upper = new List<Point3d>();
            for (int i = sorted.Count - 1; i >= 0; i--)
            {
                while (upper.Count >= 2 && cross2d(upper[upper.Count - 2], upper[upper.Count - 1], sorted[i]) <= 0) upper.RemoveAt(upper.Count - 1);
                upper.Add(sorted[i]);
            }
            // Each chain ends on the other's first point, so both last points are removed before
            // joining into one counterclockwise ring.
            lower.RemoveAt(lower.Count - 1);
            upper.RemoveAt(upper.Count - 1);
            lower.AddRange(upper);
            return lower;
        }

        // counterclockwise angle from the direction 'from' to the direction 'to', in (0, 2PI]
        private static double ccwAngleFrom(double from, double to)
        {
            // C# % keeps the dividend's sign, so negative differences are lifted by 2π; e.g. from
            // π to 0 gives −π, then π. A zero turn gives 2π, sorting the direction straight back
            // last.
            double angle = (to - from) % (2 * Math.PI);
            if (angle <= 1e-12) angle += 2 * Math.PI;
            return angle;
        }

        private static double squaredDistance2d(Point3d a, Point3d b) => (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y);

        /// <summary>
        /// Positive when b lies left of o→a, e.g. o (0,0), a (1,0), b (0,1) gives 1.
        /// </summary>
        private static double cross2d(Point3d o, Point3d a, Point3d b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

        // true when the segments cross or overlap anywhere but at a shared end point
        private static bool segmentsIntersect2d(Point3d a1, Point3d a2, Point3d b1, Point3d b2)
        {
            // Point3d equality is exact; on a shared end, only a fold back along the same line
            // counts, e.g. a (0,0)–(2,0) and b (0,0)–(1,0) give a dot product of 2, so true.
            if (a1 == b1 || a1 == b2 || a2 == b1 || a2 == b2)
            {
                // sharing an end point: only a collinear overlap counts
                if (Math.Abs(cross2d(a1, a2, b1)) > 1e-9 || Math.Abs(cross2d(a1, a2, b2)) > 1e-9) return false;
                Point3d shared = (a1 == b1 || a1 == b2) ? a1 : a2;
                Point3d aOther = shared == a1 ? a2 : a1;
                Point3d bOther = shared == b1 ? b2 : b1;
                return (aOther - shared) * (bOther - shared) > 0;
            }
            // Opposite signs on both sides give a proper crossing; an exact zero falls to
            // onSegment2d, which checks the box only because the point is then collinear.
            double d1 = cross2d(b1, b2, a1), d2 = cross2d(b1, b2, a2);
            double d3 = cross2d(a1, a2, b1), d4 = cross2d(a1, a2, b2);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            return (d1 == 0 && onSegment2d(b1, b2, a1)) || (d2 == 0 && onSegment2d(b1, b2, a2))
                || (d3 == 0 && onSegment2d(a1, a2, b1)) || (d4 == 0 && onSegment2d(a1, a2, b2));
        }

        private static bool onSegment2d(Point3d s1, Point3d s2, Point3d p)
        {
            return p.X >= Math.Min(s1.X, s2.X) - 1e-9 && p.X <= Math.Max(s1.X, s2.X) + 1e-9
                && p.Y >= Math.Min(s1.Y, s2.Y) - 1e-9 && p.Y <= Math.Max(s1.Y, s2.Y) + 1e-9;
        }

        private static bool isInsideOrOnPolygon2d(Point3d pt, List<Point3d> polygon)
        {
            bool inside = false;
            // Even-odd ray cast toward +X, closing the polygon by pairing each vertex with the
            // previous one; points within 1e-6 of an edge count as inside. b.Y−a.Y cannot be zero
            // in the division because the edge must straddle pt.Y.
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            {
                Point3d a = polygon[i], b = polygon[j];
                if (Math.Abs(cross2d(a, b, pt)) < 1e-6 && onSegment2d(a, b, pt)) return true;
                if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
