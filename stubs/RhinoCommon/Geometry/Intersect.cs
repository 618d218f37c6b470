// Stand-in for RhinoCommon (Rhino.Geometry.Intersect), written from TalnoLor's calls.
// Curve/curve intersections are exact between straight pieces; pieces with arcs are not intersected.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Intersect
{
    public class IntersectionEvent
    {
        public Point3d PointA { get; internal set; }
        public Point3d PointB { get; internal set; }
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
        public bool IsPoint => true;
        public bool IsOverlap => false;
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
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            var events = new List<IntersectionEvent>();
            foreach (var a in curveA.Segs)
                foreach (var b in curveB.Segs)
                {
                    if (a.IsArc || b.IsArc) continue;
                    if (!LineLine(new Line(a.A, a.B), new Line(b.A, b.B), out double s, out double t)) continue;
                    const double eps = 1e-9;
                    if (s < -eps || s > 1 + eps || t < -eps || t > 1 + eps) continue;
                    s = Math.Max(0, Math.Min(1, s)); t = Math.Max(0, Math.Min(1, t));
                    var pa = a.At(s); var pb = b.At(t);
                    if (pa.DistanceTo(pb) > tolerance) continue;
                    double ta = a.ParamAt(s);
                    if (events.Exists(e => e.PointA.DistanceTo(pa) <= tolerance)) continue;
                    events.Add(new IntersectionEvent { PointA = pa, PointB = pb, ParameterA = ta, ParameterB = b.ParamAt(t) });
                }
            events.Sort((x, y) => x.ParameterA.CompareTo(y.ParameterA));
            return new CurveIntersections(events);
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
    }
}
