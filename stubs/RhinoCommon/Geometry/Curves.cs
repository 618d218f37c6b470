// Stand-in for RhinoCommon (curves), written from TalnoLor's calls.
// Every curve is a chain of exact line and arc pieces; what needs a NURBS kernel answers as Rhino does when it finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum CurveOffsetCornerStyle { None, Sharp, Round, Smooth, Chamfer }
    [Flags] public enum CurveSimplifyOptions { None = 0, SplitAtFullyMultipleKnots = 1, RebuildLines = 2, RebuildArcs = 4, RebuildRationals = 8, AdjustG1 = 16, Merge = 32, All = 63 }

    /// <summary>One exact piece of a curve: a straight segment or a circular arc, over the parameters T0..T1.</summary>
    [Serializable]
    internal class Seg
    {
        internal Point3d A, B;
        internal bool IsArc;
        internal Plane Plane;
        internal double Radius, Angle0, Angle1;
        internal double T0, T1;

        internal static Seg Straight(Point3d a, Point3d b, double t0, double t1) => new Seg { A = a, B = b, T0 = t0, T1 = t1 };
        internal static Seg Circular(Plane plane, double radius, double a0, double a1, double t0, double t1)
        {
            var s = new Seg { IsArc = true, Plane = plane, Radius = radius, Angle0 = a0, Angle1 = a1, T0 = t0, T1 = t1 };
            s.A = s.At(0); s.B = s.At(1);
            return s;
        }

        internal Point3d At(double s)
        {
            if (!IsArc) return A + (B - A) * s;
            double a = Angle0 + (Angle1 - Angle0) * s;
            return Plane.Origin + Plane.XAxis * (Radius * Math.Cos(a)) + Plane.YAxis * (Radius * Math.Sin(a));
        }
        internal Vector3d Tangent(double s)
        {
            Vector3d v;
            if (!IsArc) v = B - A;
            else
            {
                double a = Angle0 + (Angle1 - Angle0) * s;
                v = (Plane.YAxis * Math.Cos(a) - Plane.XAxis * Math.Sin(a)) * Math.Sign(Angle1 - Angle0);
            }
            v.Unitize();
            return v;
        }
        internal double Length => IsArc ? Radius * Math.Abs(Angle1 - Angle0) : A.DistanceTo(B);
        internal double Closest(Point3d p)
        {
            if (!IsArc) return Math.Max(0, Math.Min(1, new Line(A, B).ClosestParameter(p)));
            Plane.ClosestParameter(p, out double u, out double v);
            double best = 0, bestD = double.MaxValue;
            double ang = Math.Atan2(v, u);
            var candidates = new List<double> { 0, 1 };
            for (int k = -2; k <= 2; k++)
                candidates.Add((ang + 2 * Math.PI * k - Angle0) / (Angle1 - Angle0));
            foreach (var c in candidates.Where(c => c >= 0 && c <= 1))
            {
                double d = At(c).DistanceTo(p);
                if (d < bestD) { bestD = d; best = c; }
            }
            return best;
        }
        internal double ParamAt(double s) => T0 + (T1 - T0) * s;
        internal double Local(double t) => T1 == T0 ? 0 : (t - T0) / (T1 - T0);
        internal Seg Sub(double s0, double s1)
        {
            var r = (Seg)MemberwiseClone();
            if (IsArc) { r.Angle0 = Angle0 + (Angle1 - Angle0) * s0; r.Angle1 = Angle0 + (Angle1 - Angle0) * s1; }
            r.A = At(s0); r.B = At(s1); r.T0 = ParamAt(s0); r.T1 = ParamAt(s1);
            return r;
        }
        internal Seg Reversed(double t0, double t1)
        {
            var r = (Seg)MemberwiseClone();
            r.A = B; r.B = A; r.Angle0 = Angle1; r.Angle1 = Angle0; r.T0 = t0; r.T1 = t1;
            return r;
        }
        internal Seg Transformed(Transform x)
        {
            var r = (Seg)MemberwiseClone();
            r.A = x * A; r.B = x * B;
            if (IsArc)
            {
                var o = x * Plane.Origin;
                var xa = x * (Plane.Origin + Plane.XAxis) - o;
                var ya = x * (Plane.Origin + Plane.YAxis) - o;
                r.Radius = Radius * xa.Length;
                r.Plane = new Plane(o, xa, ya);
                if (Vector3d.Multiply(r.Plane.YAxis, ya) < 0) { r.Angle0 = -Angle0; r.Angle1 = -Angle1; }
            }
            return r;
        }
    }

    [Serializable]
    public class Curve : GeometryBase
    {
        internal List<Seg> Segs = new List<Seg>();

        internal Curve() { }
        internal Curve(IEnumerable<Seg> segs) { Segs = segs.ToList(); }

        internal Curve Make(IEnumerable<Seg> segs)
        {
            var c = (Curve)MemberwiseClone();
            c.Segs = segs.ToList();
            return c;
        }

        public Interval Domain => Segs.Count == 0 ? new Interval(0, 0) : new Interval(Segs[0].T0, Segs[Segs.Count - 1].T1);
        public Point3d PointAtStart => Segs[0].A;
        public Point3d PointAtEnd => Segs[Segs.Count - 1].B;
        public bool IsClosed => Segs.Count > 0 && PointAtStart.DistanceTo(PointAtEnd) < 1e-8 && GetLength() > 1e-8;
        public double GetLength() => Segs.Sum(s => s.Length);

        Seg SegAt(double t, out double local)
        {
            var s = Segs.FirstOrDefault(g => t <= g.T1) ?? Segs[Segs.Count - 1];
            if (t < Segs[0].T0) s = Segs[0];
            local = s.Local(t);
            return s;
        }
        public Point3d PointAt(double t) { var s = SegAt(t, out double l); return s.At(l); }
        public Vector3d TangentAt(double t) { var s = SegAt(t, out double l); return s.Tangent(l); }
        public Vector3d TangentAtStart => Segs[0].Tangent(0);
        public Vector3d TangentAtEnd => Segs[Segs.Count - 1].Tangent(1);

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = 0;
            if (Segs.Count == 0) return false;
            double best = double.MaxValue;
            foreach (var s in Segs)
            {
                double l = s.Closest(testPoint);
                double d = s.At(l).DistanceTo(testPoint);
                if (d < best) { best = d; t = s.ParamAt(l); }
            }
            return true;
        }

        double ParamAtLength(double length)
        {
            foreach (var s in Segs)
            {
                if (length <= s.Length || s == Segs[Segs.Count - 1])
                    return s.ParamAt(s.Length == 0 ? 0 : Math.Min(1, length / s.Length));
                length -= s.Length;
            }
            return Domain.T1;
        }
        public Point3d PointAtNormalizedLength(double length) => PointAt(ParamAtLength(length * GetLength()));

        public override bool Transform(Transform xform)
        {
            Segs = Segs.Select(s => s.Transformed(xform)).ToList();
            return true;
        }

        public Curve DuplicateCurve() => Make(Segs);
        public Curve[] DuplicateSegments() => Segs.Select(s => (Curve)new NurbsCurve(new[] { s })).ToArray();
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(Segs);

        public bool Reverse()
        {
            double t0 = Domain.T0, t1 = Domain.T1;
            Segs = Segs.AsEnumerable().Reverse().Select(s => s.Reversed(t0 + t1 - s.T1, t0 + t1 - s.T0)).ToList();
            return true;
        }

        public Curve[] Split(double t) => Split(new[] { t });
        public Curve[] Split(IEnumerable<double> t)
        {
            var cuts = t.Where(x => x > Domain.T0 && x < Domain.T1).Distinct().OrderBy(x => x).ToList();
            if (cuts.Count == 0) return null;
            var bounds = new List<double> { Domain.T0 };
            bounds.AddRange(cuts);
            bounds.Add(Domain.T1);
            var pieces = new List<Curve>();
            for (int i = 1; i < bounds.Count; i++) pieces.Add(Trim(bounds[i - 1], bounds[i]));
            if (IsClosed && pieces.Count > 1)
            {
                // a closed curve splits into one piece fewer: the last piece runs on into the first
                var last = pieces[pieces.Count - 1];
                var joined = Make(last.Segs.Concat(pieces[0].Segs));
                pieces[0] = joined;
                pieces.RemoveAt(pieces.Count - 1);
            }
            return pieces.ToArray();
        }

        public Curve Trim(double t0, double t1)
        {
            var segs = new List<Seg>();
            foreach (var s in Segs)
            {
                if (s.T1 <= t0 || s.T0 >= t1) continue;
                double a = Math.Max(0, s.Local(t0)), b = Math.Min(1, s.Local(t1));
                if (b - a > 1e-12) segs.Add(s.Sub(a, b));
            }
            return segs.Count == 0 ? null : Make(segs);
        }

        public bool TryGetArc(out Arc arc, double tolerance)
        {
            arc = default(Arc);
            if (Segs.Count == 0 || !Segs.All(s => s.IsArc)) return false;
            var f = Segs[0];
            if (Segs.Any(s => s.Plane.Origin.DistanceTo(f.Plane.Origin) > tolerance || Math.Abs(s.Radius - f.Radius) > tolerance)) return false;
            var plane = f.Plane;
            double sweep = Segs.Sum(s => s.Angle1 - s.Angle0);
            if (sweep < 0) { plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis); }
            plane.ClosestParameter(PointAtStart, out double u, out double v);
            double a0 = Math.Atan2(v, u);
            arc = new Arc { Plane = plane, Radius = f.Radius, AngleDomain = new Interval(a0, a0 + Math.Abs(sweep)) };
            return true;
        }

        public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle) => null;
        public Curve[] OffsetOnSurface(Surface surface, double distance, double fittingTolerance) => null;
        public static Curve[] ProjectToBrep(Curve curve, Brep brep, Vector3d direction, double tolerance) => new Curve[0];

        public Curve Simplify(CurveSimplifyOptions options, double distanceTolerance, double angleToleranceRadians)
        {
            var segs = new List<Seg>();
            foreach (var s in Segs)
            {
                var prev = segs.LastOrDefault();
                if (prev != null && !prev.IsArc && !s.IsArc && Vector3d.VectorAngle(prev.B - prev.A, s.B - s.A) <= angleToleranceRadians)
                    segs[segs.Count - 1] = Seg.Straight(prev.A, s.B, prev.T0, s.T1);
                else segs.Add(s);
            }
            return segs.Count == Segs.Count ? null : new NurbsCurve(segs);
        }

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            var open = inputCurves.Where(c => c != null).Select(c => c.Segs.ToList()).ToList();
            var result = new List<Curve>();
            while (open.Count > 0)
            {
                var chain = open[0];
                open.RemoveAt(0);
                bool grew = true;
                while (grew)
                {
                    grew = false;
                    for (int i = 0; i < open.Count && !grew; i++)
                    {
                        var c = open[i];
                        Point3d cs = c[0].A, ce = c[c.Count - 1].B, s = chain[0].A, e = chain[chain.Count - 1].B;
                        if (e.DistanceTo(cs) <= joinTolerance) chain.AddRange(c);
                        else if (e.DistanceTo(ce) <= joinTolerance) chain.AddRange(Reversed(c));
                        else if (s.DistanceTo(ce) <= joinTolerance) chain.InsertRange(0, c);
                        else if (s.DistanceTo(cs) <= joinTolerance) chain.InsertRange(0, Reversed(c));
                        else continue;
                        open.RemoveAt(i);
                        grew = true;
                    }
                }
                result.Add(new NurbsCurve(Renumber(chain)));
            }
            return result.ToArray();
        }
        static IEnumerable<Seg> Reversed(List<Seg> c) => c.AsEnumerable().Reverse().Select(s => s.Reversed(0, 1));
        static IEnumerable<Seg> Renumber(List<Seg> c)
        {
            double t = 0;
            foreach (var s in c)
            {
                var r = s.Sub(0, 1);
                r.T0 = t; t += 1; r.T1 = t;
                yield return r;
            }
        }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var pts = new List<Point3d>();
            foreach (var s in Segs)
                for (int i = 0; i <= (s.IsArc ? 64 : 1); i++) pts.Add(s.At(i / (s.IsArc ? 64.0 : 1.0)));
            return new BoundingBox(pts);
        }

        internal IEnumerable<Point3d> Vertices()
        {
            foreach (var s in Segs)
            {
                int n = s.IsArc ? 64 : 1;
                for (int i = 0; i < n; i++) yield return s.At(i / (double)n);
            }
            if (Segs.Count > 0) yield return PointAtEnd;
        }
    }

    [Serializable]
    public class NurbsCurve : Curve
    {
        internal NurbsCurve(IEnumerable<Seg> segs) : base(segs) { }
    }

    [Serializable]
    public class LineCurve : Curve
    {
        public LineCurve(Point3d from, Point3d to) : base(new[] { Seg.Straight(from, to, 0, from.DistanceTo(to)) }) { }
        public LineCurve(Line line) : this(line.From, line.To) { }
    }

    [Serializable]
    public class PolylineCurve : Curve
    {
        public PolylineCurve(IEnumerable<Point3d> points) : base(new Polyline(points).ToSegs()) { }
    }

    [Serializable]
    public class ArcCurve : Curve
    {
        public ArcCurve(Arc arc) : base(arc.ToNurbsCurve().Segs) { }
        public ArcCurve(Circle circle) : base(circle.ToNurbsCurve().Segs) { }
    }
}
