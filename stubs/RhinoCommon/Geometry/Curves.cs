// Stand-in for RhinoCommon (curves), written from TalnoLor's calls.
// Every curve is a chain of exact line and arc pieces; what needs a NURBS kernel answers as Rhino does when it finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>
    /// Curves here are lists of exact line and arc pieces, each carrying its own parameter span,
    /// and every member works piece by piece on those lists. NurbsCurve, LineCurve, PolylineCurve
    /// and ArcCurve differ only in how they build that list. Unlike RhinoCommon, a NurbsCurve here
    /// has no control points, knots or weights.
    /// </summary>
    public enum CurveOffsetCornerStyle { None, Sharp, Round, Smooth, Chamfer }
    public enum CurveExtensionStyle { Line, Arc, Smooth }
    public enum PointContainment { Unset, Inside, Outside, Coincident }
    public enum RegionContainment { Disjoint, MutualIntersection, AInsideB, BInsideA, CurveAInsideCurveB = AInsideB, CurveBInsideCurveA = BInsideA }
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
        /// <summary>The piece lengthened by 'length' before its start (atStart) or after its end, along its own line or circle.</summary>
        internal Seg Lengthened(bool atStart, double length)
        {
            var r = (Seg)MemberwiseClone();
            double dt = Length > 0 ? (T1 - T0) * length / Length : length;
            if (IsArc)
            {
                double da = length / Radius * Math.Sign(Angle1 - Angle0);
                if (atStart) { r.Angle0 -= da; r.T0 -= dt; } else { r.Angle1 += da; r.T1 += dt; }
                r.A = r.At(0); r.B = r.At(1);
            }
            else
            {
                var d = B - A; d.Unitize();
                if (atStart) { r.A = A - d * length; r.T0 -= dt; } else { r.B = B + d * length; r.T1 += dt; }
            }
            return r;
        }
        /// <summary>Local parameters (0..1) where the piece meets the infinite line p + s·d; s is returned alongside.</summary>
        internal List<(double local, double s)> CrossLine(Point3d p, Vector3d d, double tolerance)
        {
            var hits = new List<(double, double)>();
            if (!IsArc)
            {
                if (!Intersect.Intersection.LineLine(new Line(A, B), new Line(p, p + d), out double a, out double b)) return hits;
                if (a < -1e-9 || a > 1 + 1e-9 || At(Math.Max(0, Math.Min(1, a))).DistanceTo(p + d * b) > tolerance) return hits;
                hits.Add((Math.Max(0, Math.Min(1, a)), b));
                return hits;
            }
            // the line must lie in the arc's plane: |p + s d - c|^2 = r^2
            if (Math.Abs(Plane.DistanceTo(p)) > tolerance || Math.Abs(d * Plane.ZAxis) > 1e-9 * d.Length) return hits;
            var w = p - Plane.Origin;
            double qa = d * d, qb = 2 * (w * d), qc = w * w - Radius * Radius, disc = qb * qb - 4 * qa * qc;
            // a line touching the circle within tolerance meets it once, at its nearest point (a tangent's rounding gives disc < 0)
            if (disc < 0 && Math.Abs((w + d * (-qb / (2 * qa))).Length - Radius) > tolerance) return hits;
            foreach (double s in disc <= 0 ? new[] { -qb / (2 * qa) } : new[] { (-qb - Math.Sqrt(disc)) / (2 * qa), (-qb + Math.Sqrt(disc)) / (2 * qa) })
            {
                var q = p + d * s;
                double l = Closest(q);
                if (At(l).DistanceTo(q) <= tolerance) hits.Add((l, s));
            }
            return hits;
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
            var c = CloneBase<Curve>();
            c.Segs = segs.ToList();
            return c;
        }
        public override GeometryBase Duplicate() => DuplicateCurve();
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Curve;
        public bool IsValid => Segs.Count > 0 && GetLength() > 0;
        public int Degree => Segs.Any(s => s.IsArc) ? 2 : 1;
        public int SpanCount => Segs.Count;

        public Interval Domain => Segs.Count == 0 ? new Interval(0, 0) : new Interval(Segs[0].T0, Segs[Segs.Count - 1].T1);
        public Point3d PointAtStart => Segs[0].A;
        public Point3d PointAtEnd => Segs[Segs.Count - 1].B;
        public bool IsClosed => Segs.Count > 0 && PointAtStart.DistanceTo(PointAtEnd) < 1e-8 && GetLength() > 1e-8;
        public double GetLength() => Segs.Sum(s => s.Length);
        /// <summary>
        /// The fractional tolerance is ignored and the exact sum of piece lengths is returned,
        /// where Rhino integrates the length to the requested accuracy.
        /// </summary>
        public double GetLength(double fractionalTolerance) => GetLength();
        public double GetLength(Interval subdomain) => Trim(subdomain.Min, subdomain.Max)?.GetLength() ?? 0;
        public bool IsShort(double tolerance) => GetLength() <= tolerance;

        internal Seg SegAt(double t, out double local)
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

        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance) =>
            ClosestPoint(testPoint, out t) && (maximumDistance <= 0 || PointAt(t).DistanceTo(testPoint) <= maximumDistance);

        public bool ClosestPoints(Curve otherCurve, out Point3d pointOnThisCurve, out Point3d pointOnOtherCurve)
        {
            pointOnThisCurve = pointOnOtherCurve = Point3d.Unset;
            if (Segs.Count == 0 || otherCurve == null || otherCurve.Segs.Count == 0) return false;
            double best = double.MaxValue;
            Point3d pa = Point3d.Unset, pb = Point3d.Unset;
            void Try(Point3d a, Point3d b) { double d = a.DistanceTo(b); if (d < best) { best = d; pa = a; pb = b; } }
            foreach (var a in Segs)
                foreach (var b in otherCurve.Segs)
                    if (!a.IsArc && !b.IsArc && Intersect.Intersection.LineLine(new Line(a.A, a.B), new Line(b.A, b.B), out double s, out double u)
                        && s >= 0 && s <= 1 && u >= 0 && u <= 1)
                        Try(a.At(s), b.At(u));
            // otherwise the nearest pair has an end on one side (arcs: their sample points)
            foreach (var p in Vertices()) { otherCurve.ClosestPoint(p, out double t); Try(p, otherCurve.PointAt(t)); }
            foreach (var q in otherCurve.Vertices()) { ClosestPoint(q, out double t); Try(PointAt(t), q); }
            pointOnThisCurve = pa; pointOnOtherCurve = pb;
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
        public Point3d PointAtLength(double length) => PointAt(ParamAtLength(length));

        public double[] DivideByCount(int segmentCount, bool includeEnds) => DivideByCount(segmentCount, includeEnds, out _);
        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            points = null;
            if (segmentCount < 1 || Segs.Count == 0) return null;
            double length = GetLength();
            int first = includeEnds ? 0 : 1, last = includeEnds && !IsClosed ? segmentCount : segmentCount - 1;
            var t = Enumerable.Range(first, Math.Max(0, last - first + 1)).Select(i => ParamAtLength(length * i / segmentCount)).ToArray();
            points = t.Select(PointAt).ToArray();
            return t;
        }

        /// <summary>Parameters every segmentLength along the curve from its start; includeEnds adds the start and the end.</summary>
        public double[] DivideByLength(double segmentLength, bool includeEnds)
        {
            double length = GetLength();
            if (segmentLength <= 0 || Segs.Count == 0 || segmentLength > length) return null;
            var t = new List<double>();
            if (includeEnds) t.Add(Domain.T0);
            for (int i = 1; i * segmentLength < length - 1e-9; i++) t.Add(ParamAtLength(i * segmentLength));
            if (includeEnds && !IsClosed) t.Add(Domain.T1);
            return t.ToArray();
        }

        /// <summary>The plane at t whose normal is the tangent.</summary>
        public bool PerpendicularFrameAt(double t, out Plane plane)
        {
            plane = Plane.Unset;
            if (Segs.Count == 0) return false;
            plane = new Plane(PointAt(t), TangentAt(t));
            return true;
        }

        /// <summary>Perpendicular frames at the parameters, each turned as little as possible from the one before.</summary>
        public Plane[] GetPerpendicularFrames(IEnumerable<double> parameters)
        {
            var frames = new List<Plane>();
            foreach (double t in parameters)
            {
                PerpendicularFrameAt(t, out Plane f);
                if (frames.Count > 0)
                {
                    var x = frames[frames.Count - 1].XAxis;
                    x -= f.ZAxis * (x * f.ZAxis);
                    if (x.Unitize()) f = new Plane(f.Origin, x, Vector3d.CrossProduct(f.ZAxis, x));
                }
                frames.Add(f);
            }
            return frames.ToArray();
        }

        public override bool Transform(Transform xform)
        {
            Segs = Segs.Select(s => s.Transformed(xform)).ToList();
            return true;
        }

        public Curve DuplicateCurve() => Make(Segs);

        /// <summary>Lengthens an end: a straight end along its line; an arc end along its circle (Arc, Smooth) or its tangent (Line).</summary>
        public Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            if (Segs.Count == 0 || IsClosed || length < 0) return null;
            var segs = Segs.ToList();
            if (side == CurveEnd.Start || side == CurveEnd.Both)
            {
                var s = segs[0];
                if (!s.IsArc || style != CurveExtensionStyle.Line) segs[0] = s.Lengthened(true, length);
                else segs.Insert(0, Seg.Straight(s.A - s.Tangent(0) * length, s.A, s.T0 - (s.T1 - s.T0) * length / s.Length, s.T0));
            }
            if (side == CurveEnd.End || side == CurveEnd.Both)
            {
                var s = segs[segs.Count - 1];
                if (!s.IsArc || style != CurveExtensionStyle.Line) segs[segs.Count - 1] = s.Lengthened(false, length);
                else segs.Add(Seg.Straight(s.B, s.B + s.Tangent(1) * length, s.T1, s.T1 + (s.T1 - s.T0) * length / s.Length));
            }
            return Make(segs);
        }
        public Curve[] DuplicateSegments() => Segs.Select(s => (Curve)new NurbsCurve(new[] { s })).ToArray();
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(Segs);

        public bool Reverse()
        {
            double t0 = Domain.T0, t1 = Domain.T1;
            Segs = Segs.AsEnumerable().Reverse().Select(s => s.Reversed(t0 + t1 - s.T1, t0 + t1 - s.T0)).ToList();
            return true;
        }

        public Curve[] Split(double t) => t > Domain.T0 && t < Domain.T1 ? Split(new[] { t }) : null;
        /// <summary>The pieces between the parameters inside the domain (the whole curve when none is inside).</summary>
        public Curve[] Split(IEnumerable<double> t)
        {
            // parameters nearer than eps to an end or to each other count as one
            double eps = 1e-9 * Math.Max(1, Domain.Length);
            var cuts = new List<double>();
            foreach (var x in t.Where(x => x > Domain.T0 + eps && x < Domain.T1 - eps).OrderBy(x => x))
                if (cuts.Count == 0 || x - cuts[cuts.Count - 1] > eps) cuts.Add(x);
            // a closed curve cut at its seam too keeps its last piece apart from the first
            bool atSeam = IsClosed && t.Any(x => x <= Domain.T0 + eps || x >= Domain.T1 - eps);
            if (cuts.Count == 0) return new[] { DuplicateCurve() };
            var bounds = new List<double> { Domain.T0 };
            bounds.AddRange(cuts);
            bounds.Add(Domain.T1);
            var pieces = new List<Curve>();
            for (int i = 1; i < bounds.Count; i++) pieces.Add(Trim(bounds[i - 1], bounds[i]));
            if (IsClosed && pieces.Count > 1 && !atSeam)
            {
                // a closed curve splits into one piece fewer: the last piece runs on into the first
                var last = pieces[pieces.Count - 1];
                var joined = Make(last.Segs.Concat(pieces[0].Segs));
                pieces[0] = joined;
                pieces.RemoveAt(pieces.Count - 1);
            }
            return pieces.ToArray();
        }

        public Curve Trim(Interval domain) => Trim(domain.Min, domain.Max);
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

        /// <summary>
        /// The tolerance is ignored here, unlike Rhino, which uses it to fit the offset curve.
        /// </summary>
        public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle) => CurveOffset.Planar(this, plane.ZAxis, distance, cornerStyle);
        /// <summary>
        /// Always null in this stub, unlike Rhino, which offsets the curve toward the side of the
        /// direction point.
        /// </summary>
        public Curve[] Offset(Point3d directionPoint, Vector3d normal, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle) => null;
        public static Curve[] PullToBrepFace(Curve curve, BrepFace face, double tolerance) => JoinCurves(ProjectToFace(curve, face, face.Plane.ZAxis, tolerance), tolerance);
        public static Curve[] ProjectToBrep(IEnumerable<Curve> curves, IEnumerable<Brep> breps, Vector3d direction, double tolerance) =>
            JoinCurves(curves.SelectMany(c => breps.SelectMany(b => b.Faces.SelectMany(f => ProjectToFace(c, f, direction, tolerance)))), tolerance);
        public static Curve[] CreateTweenCurves(Curve curve0, Curve curve1, int numCurves) => CreateTweenCurves(curve0, curve1, numCurves, 0);

        /// <summary>Curves between two straight-pieced curves, each point taken at the same share of both lengths.</summary>
        public static Curve[] CreateTweenCurves(Curve curve0, Curve curve1, int numCurves, double tolerance)
        {
            // Any arc piece in either curve gives an empty array here, and the tolerance is
            // ignored, while Rhino tweens curved input as well.
            if (curve0 == null || curve1 == null || numCurves < 1 || curve0.Segs.Concat(curve1.Segs).Any(s => s.IsArc)) return new Curve[0];
            var at = curve0.BreakLengths().Concat(curve1.BreakLengths()).Select(x => Math.Round(x, 12)).Distinct().OrderBy(x => x).ToList();
            return Enumerable.Range(1, numCurves).Select(k =>
            {
                double f = k / (numCurves + 1.0);
                var pts = at.Select(x => curve0.PointAtNormalizedLength(x) * (1 - f) + curve1.PointAtNormalizedLength(x) * f);
                return (Curve)new PolylineCurve(pts);
            }).ToArray();
        }
        IEnumerable<double> BreakLengths()
        {
            double total = GetLength(), run = 0;
            yield return 0;
            foreach (var s in Segs) { run += s.Length; yield return Math.Min(1, run / total); }
        }

        /// <summary>The arc of the given radius tangent to the straight pieces at t0 and t1, on the sides of those points; an invalid arc otherwise.</summary>
        public static Arc CreateFillet(Curve curve0, Curve curve1, double radius, double t0, double t1)
        {
            var s0 = curve0.SegAt(t0, out _); var s1 = curve1.SegAt(t1, out _);
            // An arc under either parameter gives an invalid arc in this stub, where Rhino fillets
            // curved pieces too.
            if (s0.IsArc || s1.IsArc || radius <= 0) return default(Arc);
            if (!Intersect.Intersection.LineLine(new Line(s0.A, s0.B), new Line(s1.A, s1.B), out double a, out double b)) return default(Arc);
            var x = new Line(s0.A, s0.B).PointAt(a);
            if (x.DistanceTo(new Line(s1.A, s1.B).PointAt(b)) > 1e-6 * Math.Max(1, x.DistanceTo(Point3d.Origin))) return default(Arc);
            Vector3d Side(Seg s, Point3d pick)
            {
                var d = s.B - s.A; d.Unitize();
                if ((pick - x) * d < 0) d = -d;
                return d;
            }
            var u0 = Side(s0, curve0.PointAt(t0)); var u1 = Side(s1, curve1.PointAt(t1));
            double theta = Vector3d.VectorAngle(u0, u1);
            if (theta < 1e-9 || Math.PI - theta < 1e-9) return default(Arc);
            var tangent0 = x + u0 * (radius / Math.Tan(theta / 2));
            var tangent1 = x + u1 * (radius / Math.Tan(theta / 2));
            var bisector = u0 + u1; bisector.Unitize();
            var centre = x + bisector * (radius / Math.Sin(theta / 2));
            return new Arc(new Plane(centre, tangent0 - centre, tangent1 - centre), radius, Math.PI - theta);
        }

        /// <summary>The fillet arc; with trim also both curves cut back (or run on) to it, with join those three joined.</summary>
        public static Curve[] CreateFilletCurves(Curve curve0, Point3d point0, Curve curve1, Point3d point1, double radius, bool join, bool trim, bool arcExtension, double tolerance, double angleTolerance)
        {
            // arcExtension and angleTolerance are ignored, unlike Rhino, where arcExtension
            // chooses whether an arc end is lengthened along its circle or by a line to meet the
            // fillet.
            if (curve0 == null || curve1 == null || !curve0.ClosestPoint(point0, out double t0) || !curve1.ClosestPoint(point1, out double t1)) return new Curve[0];
            var arc = CreateFillet(curve0, curve1, radius, t0, t1);
            if (!arc.IsValid) return new Curve[0];
            Curve arcCurve = new ArcCurve(arc);
            if (!trim) return new[] { arcCurve };
            var c0 = curve0.EndAt(arc.StartPoint, tolerance); var c1 = curve1.EndAt(arc.EndPoint, tolerance);
            if (c0 == null || c1 == null) return new[] { arcCurve };
            var pieces = new[] { c0, arcCurve, c1 };
            return join ? JoinCurves(pieces, tolerance) : pieces;
        }

        /// <summary>The curve cut back or run on (along its straight end piece) so that its end nearer p lies at p.</summary>
        Curve EndAt(Point3d p, double tolerance)
        {
            bool atStart = PointAtStart.DistanceTo(p) < PointAtEnd.DistanceTo(p);
            ClosestPoint(p, out double t);
            if (PointAt(t).DistanceTo(p) <= tolerance)
            {
                if (t <= Domain.T0 || t >= Domain.T1) return DuplicateCurve();
                return atStart ? Trim(t, Domain.T1) : Trim(Domain.T0, t);
            }
            var end = atStart ? Segs[0] : Segs[Segs.Count - 1];
            if (end.IsArc) return null;
            var segs = Segs.ToList();
            if (atStart) segs[0] = Seg.Straight(p, end.B, end.T0 - (end.T1 - end.T0) * p.DistanceTo(end.A) / Math.Max(end.Length, 1e-12), end.T1);
            else segs[segs.Count - 1] = Seg.Straight(end.A, p, end.T0, end.T1 + (end.T1 - end.T0) * p.DistanceTo(end.B) / Math.Max(end.Length, 1e-12));
            return Make(segs);
        }

        public bool IsArc() => IsArc(RhinoMath.ZeroTolerance);
        public bool IsArc(double tolerance) => TryGetArc(out _, tolerance);
        public bool IsLinear() => IsLinear(RhinoMath.ZeroTolerance);
        public bool IsLinear(double tolerance)
        {
            if (Segs.Count == 0 || PointAtStart.DistanceTo(PointAtEnd) <= tolerance) return false;
            var line = new Line(PointAtStart, PointAtEnd);
            return Vertices().All(p => line.ClosestPoint(p, true).DistanceTo(p) <= tolerance);
        }
        public bool IsPlanar() => IsPlanar(RhinoMath.ZeroTolerance);
        public bool IsPlanar(double tolerance) => TryGetPlane(out _, tolerance);
        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, RhinoMath.ZeroTolerance);

        /// <summary>The curve's plane (a closed curve runs counterclockwise about its normal); a straight curve gives a plane through it.</summary>
        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            var pts = Vertices().ToList();
            if (pts.Count < 2 || GetLength() <= tolerance) return false;
            var fit = FitPlane(pts, tolerance);
            if (fit == null)
            {
                var d = PointAtEnd - PointAtStart;
                if (d.Length <= tolerance) d = pts.OrderBy(p => -p.DistanceTo(pts[0])).First() - pts[0];
                if (pts.Any(p => Vector3d.CrossProduct(p - pts[0], d).Length > Math.Max(tolerance, 1e-9) * d.Length)) return false; // off a plane
                var up = Math.Abs(d.Z) < 0.9 * d.Length ? Vector3d.ZAxis : Vector3d.XAxis;
                fit = new Plane(pts[0], d, Vector3d.CrossProduct(up, d));
            }
            plane = fit.Value;
            return true;
        }

        /// <summary>The plane through the points (null when they lie on a line, or off a plane by more than tolerance); its normal follows their turning.</summary>
        internal static Plane? FitPlane(IList<Point3d> pts, double tolerance)
        {
            var c = new Point3d(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            var far = pts.OrderByDescending(p => p.DistanceTo(c)).First();
            var n = pts.Select(p => Vector3d.CrossProduct(far - c, p - c)).OrderByDescending(v => v.Length).First();
            if (n.Length <= 1e-12 * Math.Pow(Math.Max(far.DistanceTo(c), 1e-300), 2)) return null;
            n.Unitize();
            var turn = new Vector3d();
            for (int i = 1; i < pts.Count; i++) turn += Vector3d.CrossProduct(pts[i - 1] - c, pts[i] - c);
            if (turn * n < 0) n = -n;
            var plane = new Plane(c, far - c, Vector3d.CrossProduct(n, far - c));
            return pts.Any(p => Math.Abs(plane.DistanceTo(p)) > Math.Max(tolerance, 1e-9)) ? (Plane?)null : plane;
        }

        public PointContainment Contains(Point3d testPoint) =>
            TryGetPlane(out Plane plane) ? Contains(testPoint, plane, RhinoMath.ZeroTolerance) : PointContainment.Unset;

        /// <summary>Where the point lies against the closed curve, both seen along the plane's normal.</summary>
        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!IsClosed) return PointContainment.Unset;
            var q = plane.ClosestPoint(testPoint);
            ClosestPoint(q, out double t);
            if (plane.ClosestPoint(PointAt(t)).DistanceTo(q) <= tolerance) return PointContainment.Coincident;
            return AreaMassProperties.Inside(q, new List<Curve> { this }, plane) ? PointContainment.Inside : PointContainment.Outside;
        }

        /// <summary>How two closed planar curves lie to each other, seen along the plane's normal.</summary>
        public static RegionContainment PlanarClosedCurveRelationship(Curve curveA, Curve curveB, Plane testPlane, double tolerance)
        {
            if (curveA == null || curveB == null || !curveA.IsClosed || !curveB.IsClosed) return RegionContainment.Disjoint;
            var a = ProjectToPlane(curveA, testPlane) ?? curveA; var b = ProjectToPlane(curveB, testPlane) ?? curveB;
            if (Intersect.Intersection.CurveCurve(a, b, tolerance, tolerance).Count > 0) return RegionContainment.MutualIntersection;
            var inB = a.Vertices().Select(p => b.Contains(p, testPlane, tolerance)).ToList();
            var inA = b.Vertices().Select(p => a.Contains(p, testPlane, tolerance)).ToList();
            if (inB.Contains(PointContainment.Inside) && inB.Contains(PointContainment.Outside) ||
                inA.Contains(PointContainment.Inside) && inA.Contains(PointContainment.Outside)) return RegionContainment.MutualIntersection;
            if (inB.Contains(PointContainment.Inside)) return RegionContainment.AInsideB;
            if (inA.Contains(PointContainment.Inside)) return RegionContainment.BInsideA;
            return inB.All(c => c == PointContainment.Coincident) ? RegionContainment.MutualIntersection : RegionContainment.Disjoint;
        }

        /// <summary>The curve moved straight onto the plane; null when an arc would become an ellipse.</summary>
        public static Curve ProjectToPlane(Curve curve, Plane plane)
        {
            if (curve == null || curve.Segs.Any(s => s.IsArc && Math.Abs(Math.Abs(s.Plane.ZAxis * plane.ZAxis) - 1) > 1e-9)) return null;
            var c = curve.DuplicateCurve();
            c.Transform(Geometry.Transform.PlanarProjection(plane));
            return c;
        }

        /// <summary>Split where the curve meets the brep's faces.</summary>
        public Curve[] Split(Brep cutter, double tolerance) => Split(cutter, tolerance, 0);
        public Curve[] Split(Brep cutter, double tolerance, double angleToleranceRadians)
        {
            if (cutter == null || !Intersect.Intersection.CurveBrep(this, cutter, tolerance, out _, out Point3d[] points)) return new Curve[0];
            var t = points.Select(p => { ClosestPoint(p, out double u); return u; }).ToList();
            return Split(t) ?? new[] { DuplicateCurve() };
        }
        public Curve[] Split(Surface cutter, double tolerance, double angleToleranceRadians)
        {
            if (!(cutter is ExtrusionSurface run)) return Split(cutter?.ToBrep(), tolerance, angleToleranceRadians);
            var crossings = run.Crossings(this, tolerance).ToList();
            return crossings.Count == 0 ? new Curve[0] : Split(crossings);
        }
        /// <summary>A straight curve on a planar surface moved across itself in the surface's plane (positive: to the left of its
        /// direction seen from the normal). Other curves would need a surface kernel: null.</summary>
        public Curve[] OffsetOnSurface(Surface surface, double distance, double fittingTolerance)
        {
            if (surface == null || !IsLinear(fittingTolerance)) return null;
            var across = Vector3d.CrossProduct(surface.Plane.ZAxis, PointAtEnd - PointAtStart);
            across.Unitize();
            var moved = new LineCurve(PointAtStart + across * distance, PointAtEnd + across * distance);
            return new Curve[] { moved };
        }
        public static Curve[] ProjectToBrep(Curve curve, Brep brep, Vector3d direction, double tolerance) => ProjectToBrep(new[] { curve }, new[] { brep }, direction, tolerance);

        /// <summary>The pieces of the curve, moved along the direction into the face's plane, that lie on the face. Arcs project
        /// only onto a face parallel to them (where they stay arcs); a curve with another arc gives nothing.</summary>
        static List<Curve> ProjectToFace(Curve curve, BrepFace face, Vector3d direction, double tolerance)
        {
            var n = face.Plane.ZAxis; double dn = direction * n;
            if (curve == null || Math.Abs(dn) < 1e-12 * direction.Length || curve.Segs.Any(s => s.IsArc && Vector3d.CrossProduct(s.Plane.ZAxis, n).Length > 1e-9)) return new List<Curve>();
            double h = new Vector3d(face.Plane.Origin) * n;
            var x = Geometry.Transform.Identity;
            double[] d = { direction.X, direction.Y, direction.Z }, nn = { n.X, n.Y, n.Z };
            var m = new double[3, 4];
            for (int i = 0; i < 3; i++) { for (int j = 0; j < 3; j++) m[i, j] = (i == j ? 1 : 0) - d[i] * nn[j] / dn; m[i, 3] = d[i] * h / dn; }
            x.M00 = m[0, 0]; x.M01 = m[0, 1]; x.M02 = m[0, 2]; x.M03 = m[0, 3];
            x.M10 = m[1, 0]; x.M11 = m[1, 1]; x.M12 = m[1, 2]; x.M13 = m[1, 3];
            x.M20 = m[2, 0]; x.M21 = m[2, 1]; x.M22 = m[2, 2]; x.M23 = m[2, 3];
            var c = curve.DuplicateCurve();
            c.Transform(x);
            var cuts = face.Boundary.SelectMany(l => Intersect.Intersection.CurveCurve(c, l, tolerance, tolerance)).SelectMany(e => new[] { e.ParameterA, e.OverlapA.Max }).ToList();
            var pieces = (cuts.Count == 0 ? null : c.Split(cuts)) ?? new[] { c };
            return pieces.Where(p => face.Contains(p.PointAtNormalizedLength(0.5), tolerance)).ToList();
        }

        public Curve Simplify(CurveSimplifyOptions options, double distanceTolerance, double angleToleranceRadians)
        {
            // The options and the distance tolerance are ignored: only neighbouring straight
            // pieces within the angle tolerance are merged, where Rhino applies each requested
            // option.
            var segs = new List<Seg>();
            foreach (var s in Segs)
            {
                var prev = segs.LastOrDefault();
                if (prev != null && !prev.IsArc && !s.IsArc && Vector3d.VectorAngle(prev.B - prev.A, s.B - s.A) <= angleToleranceRadians)
                    segs[segs.Count - 1] = Seg.Straight(prev.A, s.B, prev.T0, s.T1);
                else segs.Add(s);
            }
            // a chain of several pieces comes back rebuilt piece by piece (lines and arcs); a single piece has nothing to simplify
            return segs.Count == 1 && Segs.Count == 1 ? null : new NurbsCurve(segs);
        }

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves) => JoinCurves(inputCurves, 1e-6);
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
                // as Rhino does, a gap within the tolerance is closed: the straight piece beside it is moved to meet the other
                for (int i = 1; i <= chain.Count; i++)
                {
                    if (i == chain.Count && (chain.Count < 2 || chain[0].A.DistanceTo(chain[i - 1].B) > joinTolerance)) break;
                    Seg a = chain[i - 1], b = chain[i % chain.Count];
                    if (a.B.DistanceTo(b.A) == 0) continue;
                    if (!b.IsArc) chain[i % chain.Count] = Seg.Straight(a.B, b.B, b.T0, b.T1);
                    else if (!a.IsArc) chain[i - 1] = Seg.Straight(a.A, b.A, a.T0, a.T1);
                }
                // Each joined chain comes back as a NurbsCurve whose pieces span one unit of
                // parameter each, where Rhino returns a PolyCurve for a chain of several curves.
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

        /// <summary>
        /// The accurate flag is ignored and each arc is sampled at 65 points, so the box can fall
        /// slightly short of the arc's true extent, while Rhino with accurate set gives the tight
        /// box.
        /// </summary>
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
