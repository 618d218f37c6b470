// Stand-in for RhinoCommon (Rhino.Geometry.Intersect), written from TalnoLor's calls.
// Exact between line and arc pieces and planar faces (curve/surface and brep/brep included, for planar faces); other surface
// intersections find nothing, as Rhino answers when it finds nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public class IntersectionEvent
    {
        public Point3d PointA { get; internal set; }
        public Point3d PointA2 { get; internal set; }
        public Point3d PointB { get; internal set; }
        public Point3d PointB2 { get; internal set; }
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
        public Interval OverlapA { get; internal set; }
        public Interval OverlapB { get; internal set; }
        public bool IsOverlap { get; internal set; }
        public bool IsPoint => !IsOverlap;

        internal static IntersectionEvent At(Point3d a, double ta, Point3d b, double tb) =>
            new IntersectionEvent { PointA = a, PointA2 = a, PointB = b, PointB2 = b, ParameterA = ta, ParameterB = tb, OverlapA = new Interval(ta, ta), OverlapB = new Interval(tb, tb) };
    }

    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        readonly List<IntersectionEvent> events;
        internal CurveIntersections(List<IntersectionEvent> events) { this.events = events; }
        public int Count => events.Count;
        public IntersectionEvent this[int index] => events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => events.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Intersection
    {
        /// <summary>
        /// overlapTolerance is ignored in this stub, whereas RhinoCommon uses it to decide when two
        /// curves count as overlapping.
        /// </summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            var events = new List<IntersectionEvent>();
            foreach (var a in curveA.Segs)
                foreach (var b in curveB.Segs)
                    events.AddRange(SegSeg(a, b, tolerance));
            return new CurveIntersections(Tidy(events, tolerance));
        }

        /// <summary>The curve against the infinite line through the line's ends; ParameterB is the line's parameter.</summary>
        public static CurveIntersections CurveLine(Curve curve, Line line, double tolerance, double overlapTolerance)
        {
            var events = new List<IntersectionEvent>();
            if (line.Length == 0) return new CurveIntersections(events);
            var reach = curve.GetBoundingBox(true).GetCorners().Select(line.ClosestParameter).ToList();
            double s0 = reach.Min() - 1, s1 = reach.Max() + 1;
            var b = Seg.Straight(line.PointAt(s0), line.PointAt(s1), s0, s1);
            foreach (var a in curve.Segs) events.AddRange(SegSeg(a, b, tolerance));
            return new CurveIntersections(Tidy(events, tolerance));
        }

        /// <summary>Where the curve crosses the plane (pieces lying in it are overlaps); null when it does not meet it.</summary>
        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            var events = new List<IntersectionEvent>();
            foreach (var s in curve.Segs)
            {
                if (InPlane(s, plane, tolerance)) { events.Add(Overlap(s, 0, 1, null, 0, 0)); continue; }
                foreach (double l in SegPlane(s, plane, tolerance))
                {
                    var p = s.At(l);
                    plane.ClosestParameter(p, out double u, out _);
                    events.Add(IntersectionEvent.At(p, s.ParamAt(l), plane.ClosestPoint(p), u));
                }
            }
            var tidy = Tidy(events, tolerance);
            return tidy.Count == 0 ? null : new CurveIntersections(tidy);
        }

        /// <summary>A curve against a planar surface or face: the stretches lying on it (overlaps) and the points where it passes through.</summary>
        public static CurveIntersections CurveSurface(Curve curve, Surface surface, double tolerance, double overlapTolerance)
        {
            var face = surface as BrepFace ?? surface.ToBrep().Faces[0];
            var events = new List<IntersectionEvent>();
            foreach (var s in curve.Segs)
            {
                if (InPlane(s, face.Plane, tolerance))
                {
                    // An arc lying in the face's plane gives no overlap event in this stub,
                    // whereas RhinoCommon reports any stretch of a curve lying on the surface as
                    // an overlap.
                    if (!s.IsArc)
                        foreach (var piece in face.Clip(s.A, s.B - s.A, 0, 1, tolerance)) events.Add(Overlap(s, piece.Item1, piece.Item2, null, 0, 0));
                    continue;
                }
                foreach (double l in SegPlane(s, face.Plane, tolerance))
                    if (face.Contains(face.Plane.ClosestPoint(s.At(l)), tolerance)) events.Add(IntersectionEvent.At(s.At(l), s.ParamAt(l), s.At(l), 0));
            }
            return new CurveIntersections(Tidy(events, tolerance));
        }

        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
        {
            var u = lineA.Direction; var v = lineB.Direction; var w = lineA.From - lineB.From;
            double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w;
            double d = uu * vv - uv * uv;
            a = b = 0;
            if (Math.Abs(d) <= 1e-12 * uu * vv) return false;
            a = (uv * vw - vv * uw) / d;
            b = (uu * vw - uv * uw) / d;
            return true;
        }

        /// <summary>The sections of the brep's faces by the plane, joined.</summary>
        public static bool BrepPlane(Brep brep, Plane plane, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            // intersectionPoints is always empty in this stub, whereas RhinoCommon can also report
            // isolated points where the brep only touches the plane.
            intersectionPoints = new Point3d[0];
            var pieces = new List<Curve>();
            foreach (var f in brep.Faces)
                if (PlanesMeet(f.Plane, plane, out var p, out var d))
                    foreach (var piece in f.Clip(p, d, double.MinValue, double.MaxValue, tolerance))
                        pieces.Add(new LineCurve(p + d * piece.Item1, p + d * piece.Item2));
            intersectionCurves = pieces.Count == 0 ? new Curve[0] : Curve.JoinCurves(pieces, tolerance);
            return intersectionCurves.Length > 0;
        }

        /// <summary>The line p + s·d where two planes meet; false for parallel planes.</summary>
        static bool PlanesMeet(Plane a, Plane b, out Point3d p, out Vector3d d)
        {
            var n1 = a.ZAxis; var n2 = b.ZAxis;
            d = Vector3d.CrossProduct(n1, n2);
            p = Point3d.Origin;
            if (d.Length < 1e-12) return false;
            double h1 = new Vector3d(a.Origin) * n1, h2 = new Vector3d(b.Origin) * n2, c = n1 * n2;
            p = new Point3d((n1 * (h1 - h2 * c) + n2 * (h2 - h1 * c)) / (1 - c * c));
            return true;
        }

        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            var overlaps = new List<Curve>(); var points = new List<Point3d>();
            // a curved brep (a sphere, ...) is null here: nothing found
            if (brep != null) foreach (var f in brep.Faces) CurveFace(curve, f, tolerance, overlaps, points);
            return Collect(overlaps, points, tolerance, out overlapCurves, out intersectionPoints);
        }

        public static bool CurveBrepFace(Curve curve, BrepFace face, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            var overlaps = new List<Curve>(); var points = new List<Point3d>();
            CurveFace(curve, face, tolerance, overlaps, points);
            return Collect(overlaps, points, tolerance, out overlapCurves, out intersectionPoints);
        }

        /// <summary>Where the planar faces of the two breps cross (faces in one plane give nothing), joined.</summary>
        public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            // intersectionPoints is always empty in this stub, whereas RhinoCommon can report
            // isolated touching points between the breps.
            intersectionPoints = new Point3d[0];
            var pieces = new List<Curve>();
            // a sphere has no planar faces: it is met below
            if (brepA != null && brepB != null)
            foreach (var fa in brepA.Faces)
                foreach (var fb in brepB.Faces)
                    if (PlanesMeet(fa.Plane, fb.Plane, out var p, out var d))
                        foreach (var a in fa.Clip(p, d, double.MinValue, double.MaxValue, tolerance))
                            foreach (var b in fb.Clip(p, d, a.Item1, a.Item2, tolerance))
                            {
                                Point3d s = p + d * b.Item1, e = p + d * b.Item2;
                                if (!pieces.Any(x => x.PointAtStart.DistanceTo(s) <= tolerance && x.PointAtEnd.DistanceTo(e) <= tolerance)) pieces.Add(new LineCurve(s, e));
                            }
            // a sphere meets each planar face of the other brep in the circle where it cuts the face's plane, kept within the face
            var ball = brepA?.Ball ?? brepB?.Ball;
            if (ball != null)
                foreach (var f in (brepA?.Ball != null ? brepB : brepA)?.Faces ?? new Collections.BrepFaceList())
                {
                    double h = f.Plane.DistanceTo(ball.Value.Center), r = Math.Sqrt(Math.Max(0, ball.Value.Radius * ball.Value.Radius - h * h));
                    if (r <= tolerance) continue;
                    var circle = new ArcCurve(new Circle(f.Plane, f.Plane.ClosestPoint(ball.Value.Center), r));
                    var cuts = f.Boundary.SelectMany(l => CurveCurve(circle, l, tolerance, tolerance)).Select(e => e.ParameterA).ToList();
                    pieces.AddRange(circle.Split(cuts).Where(c => f.Contains(c.PointAtNormalizedLength(0.5), tolerance)));
                }
            intersectionCurves = pieces.Count == 0 ? new Curve[0] : Curve.JoinCurves(pieces, tolerance);
            return intersectionCurves.Length > 0;
        }
        public static bool BrepSurface(Brep brep, Surface surface, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints) =>
            BrepBrep(brep, surface?.ToBrep(), tolerance, out intersectionCurves, out intersectionPoints);
        public static bool SurfaceSurface(Surface surfaceA, Surface surfaceB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints) =>
            BrepBrep(surfaceA?.ToBrep(), surfaceB?.ToBrep(), tolerance, out intersectionCurves, out intersectionPoints);

        static bool Collect(List<Curve> overlaps, List<Point3d> points, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            overlapCurves = overlaps.Count == 0 ? new Curve[0] : Curve.JoinCurves(overlaps, tolerance);
            var curves = overlapCurves;
            var distinct = new List<Point3d>();
            foreach (var p in points)
                if (!distinct.Any(q => q.DistanceTo(p) <= tolerance) && !curves.Any(c => c.ClosestPoint(p, out double t) && c.PointAt(t).DistanceTo(p) <= tolerance))
                    distinct.Add(p);
            intersectionPoints = distinct.ToArray();
            return overlapCurves.Length + intersectionPoints.Length > 0;
        }

        /// <summary>Pieces of the curve lying on the face (overlaps) and the points where it passes through the face.</summary>
        static void CurveFace(Curve curve, BrepFace face, double tolerance, List<Curve> overlaps, List<Point3d> points)
        {
            foreach (var s in curve.Segs)
            {
                if (InPlane(s, face.Plane, tolerance))
                {
                    // An arc lying on the face gives no overlap curve in this stub, unlike
                    // RhinoCommon, which returns the part of the curve lying on the face.
                    if (s.IsArc) continue;
                    foreach (var piece in face.Clip(s.A, s.B - s.A, 0, 1, tolerance))
                        overlaps.Add(curve.Trim(s.ParamAt(piece.Item1), s.ParamAt(piece.Item2)));
                    continue;
                }
                foreach (double l in SegPlane(s, face.Plane, tolerance))
                {
                    var p = s.At(l);
                    if (face.Contains(face.Plane.ClosestPoint(p), tolerance)) points.Add(p);
                }
            }
        }

        static bool InPlane(Seg s, Plane plane, double tolerance) =>
            s.IsArc ? Math.Abs(plane.DistanceTo(s.Plane.Origin)) <= tolerance && Math.Abs(Math.Abs(s.Plane.ZAxis * plane.ZAxis) - 1) < 1e-9
                    : Math.Abs(plane.DistanceTo(s.A)) <= tolerance && Math.Abs(plane.DistanceTo(s.B)) <= tolerance;

        /// <summary>Local parameters where a piece not lying in the plane meets it.</summary>
        static IEnumerable<double> SegPlane(Seg s, Plane plane, double tolerance)
        {
            if (!s.IsArc)
            {
                double da = plane.DistanceTo(s.A), db = plane.DistanceTo(s.B);
                if (Math.Abs(da) <= tolerance) yield return 0;
                else if (Math.Abs(db) <= tolerance) yield return 1;
                else if (da * db < 0) yield return da / (da - db);
                yield break;
            }
            // n·(c + r cos a X + r sin a Y - o) = 0
            var n = plane.ZAxis;
            double ca = s.Radius * (n * s.Plane.XAxis), cb = s.Radius * (n * s.Plane.YAxis), cc = -plane.DistanceTo(s.Plane.Origin);
            double r = Math.Sqrt(ca * ca + cb * cb);
            if (r < 1e-12 || Math.Abs(cc) > r) yield break;
            double phi = Math.Atan2(cb, ca), off = Math.Acos(Math.Max(-1, Math.Min(1, cc / r)));
            var found = new List<double>();
            foreach (double angle in new[] { phi + off, phi - off })
                for (int k = -2; k <= 2; k++)
                {
                    double l = (angle + 2 * Math.PI * k - s.Angle0) / (s.Angle1 - s.Angle0);
                    if (l >= -1e-12 && l <= 1 + 1e-12 && !found.Any(x => s.At(x).DistanceTo(s.At(l)) <= tolerance)) found.Add(Math.Max(0, Math.Min(1, l)));
                }
            foreach (double l in found) yield return l;
        }

        /// <summary>Intersections of two pieces: crossings, and overlaps of collinear straight pieces.</summary>
        static IEnumerable<IntersectionEvent> SegSeg(Seg a, Seg b, double tolerance)
        {
            if (!a.IsArc && !b.IsArc)
            {
                if (LineLine(new Line(a.A, a.B), new Line(b.A, b.B), out double s, out double t))
                {
                    const double eps = 1e-9;
                    if (s < -eps || s > 1 + eps || t < -eps || t > 1 + eps) yield break;
                    s = Math.Max(0, Math.Min(1, s)); t = Math.Max(0, Math.Min(1, t));
                    var pa = a.At(s); var pb = b.At(t);
                    if (pa.DistanceTo(pb) <= tolerance) yield return IntersectionEvent.At(pa, a.ParamAt(s), pb, b.ParamAt(t));
                    yield break;
                }
                // parallel: collinear pieces overlap over their common stretch
                var line = new Line(a.A, a.B);
                if (line.Length == 0 || line.ClosestPoint(b.A, false).DistanceTo(b.A) > tolerance) yield break;
                double u0 = line.ClosestParameter(b.A), u1 = line.ClosestParameter(b.B);
                double lo = Math.Max(0, Math.Min(u0, u1)), hi = Math.Min(1, Math.Max(u0, u1));
                if ((hi - lo) * line.Length > tolerance) yield return Overlap(a, lo, hi, b, b.Closest(a.At(lo)), b.Closest(a.At(hi)));
                else if (hi - lo >= -tolerance / line.Length)
                {
                    var p = a.At(Math.Max(0, Math.Min(1, lo)));
                    double tb = b.Closest(p);
                    yield return IntersectionEvent.At(p, a.ParamAt(Math.Max(0, Math.Min(1, lo))), b.At(tb), b.ParamAt(tb));
                }
                yield break;
            }
            var hits = new List<Point3d>();
            if (!a.IsArc || !b.IsArc)
            {
                var l = a.IsArc ? b : a; var c = a.IsArc ? a : b;
                var d = l.B - l.A;
                if (Math.Abs(d * c.Plane.ZAxis) < 1e-9 * d.Length)
                    hits.AddRange(c.CrossLine(l.A, d, tolerance).Where(h => h.s >= -1e-9 && h.s <= 1 + 1e-9).Select(h => l.A + d * h.s));
                else hits.AddRange(SegPlane(l, c.Plane, tolerance).Select(l.At));
            }
            else if (Math.Abs(Math.Abs(a.Plane.ZAxis * b.Plane.ZAxis) - 1) < 1e-9 && Math.Abs(a.Plane.DistanceTo(b.Plane.Origin)) <= tolerance)
            {
                // circle/circle in a common plane
                var u = b.Plane.Origin - a.Plane.Origin;
                double dist = u.Length;
                if (dist < 1e-12) yield break;
                double x = (a.Radius * a.Radius - b.Radius * b.Radius + dist * dist) / (2 * dist), h2 = a.Radius * a.Radius - x * x;
                if (h2 < -tolerance * a.Radius) yield break;
                u.Unitize();
                var v = Vector3d.CrossProduct(a.Plane.ZAxis, u);
                double h = Math.Sqrt(Math.Max(0, h2));
                hits.Add(a.Plane.Origin + u * x + v * h);
                if (h > 0) hits.Add(a.Plane.Origin + u * x - v * h);
            }
            foreach (var p in hits)
            {
                double la = a.Closest(p), lb = b.Closest(p);
                if (a.At(la).DistanceTo(p) <= tolerance && b.At(lb).DistanceTo(p) <= tolerance)
                    yield return IntersectionEvent.At(a.At(la), a.ParamAt(la), b.At(lb), b.ParamAt(lb));
            }
        }

        static IntersectionEvent Overlap(Seg a, double lo, double hi, Seg b, double blo, double bhi) => new IntersectionEvent
        {
            IsOverlap = true,
            PointA = a.At(lo), PointA2 = a.At(hi), ParameterA = a.ParamAt(lo), OverlapA = new Interval(a.ParamAt(lo), a.ParamAt(hi)),
            PointB = b == null ? a.At(lo) : b.At(blo), PointB2 = b == null ? a.At(hi) : b.At(bhi),
            ParameterB = b == null ? 0 : b.ParamAt(blo), OverlapB = b == null ? new Interval(0, 0) : new Interval(b.ParamAt(blo), b.ParamAt(bhi))
        };

        /// <summary>Sorted along A; overlaps running on into each other merged; points on an overlap or repeated dropped.</summary>
        static List<IntersectionEvent> Tidy(List<IntersectionEvent> events, double tolerance)
        {
            var result = new List<IntersectionEvent>();
            foreach (var e in events.Where(e => e.IsOverlap).OrderBy(e => e.OverlapA.Min))
            {
                var last = result.LastOrDefault();
                if (last != null && last.PointA2.DistanceTo(e.PointA) <= tolerance && Math.Abs(last.OverlapA.T1 - e.OverlapA.T0) <= 1e-9)
                {
                    last.PointA2 = e.PointA2; last.PointB2 = e.PointB2;
                    last.OverlapA = new Interval(last.OverlapA.T0, e.OverlapA.T1);
                    last.OverlapB = new Interval(last.OverlapB.T0, e.OverlapB.T1);
                }
                else result.Add(e);
            }
            foreach (var e in events.Where(e => e.IsPoint))
            {
                if (result.Any(o => o.IsOverlap ? o.OverlapA.IncludesParameter(e.ParameterA) || o.PointA.DistanceTo(e.PointA) <= tolerance || o.PointA2.DistanceTo(e.PointA) <= tolerance
                                                : o.PointA.DistanceTo(e.PointA) <= tolerance)) continue;
                result.Add(e);
            }
            result.Sort((x, y) => x.ParameterA.CompareTo(y.ParameterA));
            return result;
        }
    }
}
