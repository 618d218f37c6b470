// Stand-in for RhinoCommon (planes, transforms, intervals, boxes), written from TalnoLor's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    [Serializable]
    public struct Interval
    {
        public double T0, T1;
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public double Min => Math.Min(T0, T1);
        public double Max => Math.Max(T0, T1);
        public double Length => T1 - T0;
        public double ParameterAt(double normalized) => T0 + normalized * (T1 - T0);
        public bool IncludesParameter(double t) => t >= Min && t <= Max;
        public double Mid => (T0 + T1) / 2;
        public double this[int index]
        {
            get => index == 0 ? T0 : index == 1 ? T1 : throw new IndexOutOfRangeException();
            set { if (index == 0) T0 = value; else if (index == 1) T1 = value; else throw new IndexOutOfRangeException(); }
        }
        public bool IsIncreasing => T0 < T1;
        /// <summary>The common part of a and b (both taken increasing); a decreasing interval when they do not meet.</summary>
        public static Interval FromIntersection(Interval a, Interval b) => new Interval(Math.Max(a.Min, b.Min), Math.Min(a.Max, b.Max));
        public override string ToString() => FormattableString.Invariant($"{T0},{T1}");
    }

    [Serializable]
    public struct Plane
    {
        public Point3d Origin;
        public Vector3d XAxis, YAxis, ZAxis;

        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin;
            ZAxis = normal; ZAxis.Unitize();
            var helper = Math.Abs(ZAxis.Z) < 0.9 ? Vector3d.ZAxis : Vector3d.XAxis;
            XAxis = Vector3d.CrossProduct(helper, ZAxis); XAxis.Unitize();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis);
        }

        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Origin = origin;
            XAxis = xDirection; XAxis.Unitize();
            ZAxis = Vector3d.CrossProduct(xDirection, yDirection); ZAxis.Unitize();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis);
        }

        public Plane(Plane other) { this = other; }

        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

        public static Plane Unset => new Plane { Origin = Point3d.Unset, XAxis = Vector3d.Unset, YAxis = Vector3d.Unset, ZAxis = Vector3d.Unset };
        public static Plane WorldXY => new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public static Plane WorldYZ => new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis);
        public static Plane WorldZX => new Plane(Point3d.Origin, Vector3d.ZAxis, Vector3d.XAxis);
        public Vector3d Normal => ZAxis;
        public bool IsValid => Origin.IsValid && Math.Abs(ZAxis.Length - 1) < 1e-6;
        public double OriginX { get => Origin.X; set => Origin.X = value; }
        public double OriginY { get => Origin.Y; set => Origin.Y = value; }
        public Plane Clone() => this;

        public Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;
        public double DistanceTo(Point3d p) => (p - Origin) * ZAxis;
        public Point3d ClosestPoint(Point3d p) => p - ZAxis * DistanceTo(p);
        public bool ClosestParameter(Point3d p, out double u, out double v)
        {
            var d = p - Origin;
            u = d * XAxis; v = d * YAxis;
            return true;
        }
        public bool Transform(Transform xform)
        {
            var o = xform * Origin;
            var x = xform * (Origin + XAxis) - o;
            var y = xform * (Origin + YAxis) - o;
            this = new Plane(o, x, y);
            return true;
        }
        public bool Translate(Vector3d delta) { Origin += delta; return true; }
        public bool Rotate(double angleRadians, Vector3d rotationAxis) => Rotate(angleRadians, rotationAxis, Origin);
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d centerOfRotation)
        {
            if (rotationAxis.IsZero) return false;
            return Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, centerOfRotation));
        }
        public void Flip()
        {
            var x = XAxis; XAxis = YAxis; YAxis = x; ZAxis = -ZAxis;
        }
        public static bool operator ==(Plane a, Plane b) => a.Origin == b.Origin && a.XAxis == b.XAxis && a.YAxis == b.YAxis && a.ZAxis == b.ZAxis;
        public static bool operator !=(Plane a, Plane b) => !(a == b);
    }

    [Serializable]
    public struct Transform
    {
        public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;

        public static Transform Identity => new Transform { M00 = 1, M11 = 1, M22 = 1, M33 = 1 };
        public static Transform Unset => FromArray(Enumerable.Repeat(RhinoMath.UnsetValue, 16).ToArray());

        public static Transform Translation(Vector3d v)
        {
            var t = Identity; t.M03 = v.X; t.M13 = v.Y; t.M23 = v.Z; return t;
        }
        public static Transform Translation(double x, double y, double z) => Translation(new Vector3d(x, y, z));

        public static Transform Rotation(double angle, Vector3d axis, Point3d center)
        {
            axis.Unitize();
            double c = Math.Cos(angle), s = Math.Sin(angle), k = 1 - c;
            double x = axis.X, y = axis.Y, z = axis.Z;
            var r = Identity;
            r.M00 = c + x * x * k; r.M01 = x * y * k - z * s; r.M02 = x * z * k + y * s;
            r.M10 = y * x * k + z * s; r.M11 = c + y * y * k; r.M12 = y * z * k - x * s;
            r.M20 = z * x * k - y * s; r.M21 = z * y * k + x * s; r.M22 = c + z * z * k;
            return Translation(new Vector3d(center)) * r * Translation(-new Vector3d(center));
        }

        public static Transform Scale(Point3d anchor, double factor)
        {
            var s = Identity; s.M00 = factor; s.M11 = factor; s.M22 = factor;
            return Translation(new Vector3d(anchor)) * s * Translation(-new Vector3d(anchor));
        }

        public static Transform Mirror(Plane plane)
        {
            var n = plane.ZAxis;
            var m = Identity;
            m.M00 = 1 - 2 * n.X * n.X; m.M01 = -2 * n.X * n.Y; m.M02 = -2 * n.X * n.Z;
            m.M10 = -2 * n.Y * n.X; m.M11 = 1 - 2 * n.Y * n.Y; m.M12 = -2 * n.Y * n.Z;
            m.M20 = -2 * n.Z * n.X; m.M21 = -2 * n.Z * n.Y; m.M22 = 1 - 2 * n.Z * n.Z;
            return Translation(new Vector3d(plane.Origin)) * m * Translation(-new Vector3d(plane.Origin));
        }

        public static Transform PlaneToPlane(Plane from, Plane to)
        {
            // world coordinates of a point given in 'from' coordinates, placed in 'to'
            var f = Identity;
            f.M00 = from.XAxis.X; f.M01 = from.XAxis.Y; f.M02 = from.XAxis.Z;
            f.M10 = from.YAxis.X; f.M11 = from.YAxis.Y; f.M12 = from.YAxis.Z;
            f.M20 = from.ZAxis.X; f.M21 = from.ZAxis.Y; f.M22 = from.ZAxis.Z;
            var t = Identity;
            t.M00 = to.XAxis.X; t.M10 = to.XAxis.Y; t.M20 = to.XAxis.Z;
            t.M01 = to.YAxis.X; t.M11 = to.YAxis.Y; t.M21 = to.YAxis.Z;
            t.M02 = to.ZAxis.X; t.M12 = to.ZAxis.Y; t.M22 = to.ZAxis.Z;
            return Translation(new Vector3d(to.Origin)) * t * f * Translation(-new Vector3d(from.Origin));
        }

        /// <summary>Moves every point straight onto the plane (along its normal).</summary>
        public static Transform PlanarProjection(Plane plane)
        {
            var n = plane.ZAxis;
            var m = Identity;
            m.M00 = 1 - n.X * n.X; m.M01 = -n.X * n.Y; m.M02 = -n.X * n.Z;
            m.M10 = -n.Y * n.X; m.M11 = 1 - n.Y * n.Y; m.M12 = -n.Y * n.Z;
            m.M20 = -n.Z * n.X; m.M21 = -n.Z * n.Y; m.M22 = 1 - n.Z * n.Z;
            double d = new Vector3d(plane.Origin) * n;
            m.M03 = n.X * d; m.M13 = n.Y * d; m.M23 = n.Z * d;
            return m;
        }

        public bool TryGetInverse(out Transform inverseTransform)
        {
            // Gauss-Jordan elimination with partial pivoting on [M | I]
            double[] a = ToArray(), r = Identity.ToArray();
            inverseTransform = Identity;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int i = c + 1; i < 4; i++) if (Math.Abs(a[i * 4 + c]) > Math.Abs(a[p * 4 + c])) p = i;
                if (Math.Abs(a[p * 4 + c]) < 1e-14) return false;
                for (int j = 0; j < 4; j++)
                {
                    double t = a[c * 4 + j]; a[c * 4 + j] = a[p * 4 + j]; a[p * 4 + j] = t;
                    t = r[c * 4 + j]; r[c * 4 + j] = r[p * 4 + j]; r[p * 4 + j] = t;
                }
                double d = a[c * 4 + c];
                for (int j = 0; j < 4; j++) { a[c * 4 + j] /= d; r[c * 4 + j] /= d; }
                for (int i = 0; i < 4; i++)
                {
                    if (i == c) continue;
                    double f = a[i * 4 + c];
                    for (int j = 0; j < 4; j++) { a[i * 4 + j] -= f * a[c * 4 + j]; r[i * 4 + j] -= f * r[c * 4 + j]; }
                }
            }
            inverseTransform = FromArray(r);
            return true;
        }

        public static bool operator ==(Transform a, Transform b) => a.ToArray().SequenceEqual(b.ToArray());
        public static bool operator !=(Transform a, Transform b) => !(a == b);

        double[] ToArray() => new[] { M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33 };
        static Transform FromArray(double[] a) => new Transform
        {
            M00 = a[0], M01 = a[1], M02 = a[2], M03 = a[3], M10 = a[4], M11 = a[5], M12 = a[6], M13 = a[7],
            M20 = a[8], M21 = a[9], M22 = a[10], M23 = a[11], M30 = a[12], M31 = a[13], M32 = a[14], M33 = a[15]
        };

        public static Transform operator *(Transform a, Transform b)
        {
            double[] x = a.ToArray(), y = b.ToArray(), r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return FromArray(r);
        }

        public static Point3d operator *(Transform m, Point3d p)
        {
            double w = m.M30 * p.X + m.M31 * p.Y + m.M32 * p.Z + m.M33;
            if (w == 0) w = 1;
            return new Point3d((m.M00 * p.X + m.M01 * p.Y + m.M02 * p.Z + m.M03) / w,
                               (m.M10 * p.X + m.M11 * p.Y + m.M12 * p.Z + m.M13) / w,
                               (m.M20 * p.X + m.M21 * p.Y + m.M22 * p.Z + m.M23) / w);
        }

        public static Vector3d operator *(Transform m, Vector3d v) =>
            new Vector3d(m.M00 * v.X + m.M01 * v.Y + m.M02 * v.Z,
                         m.M10 * v.X + m.M11 * v.Y + m.M12 * v.Z,
                         m.M20 * v.X + m.M21 * v.Y + m.M22 * v.Z);
    }

    [Serializable]
    public struct BoundingBox
    {
        public Point3d Min, Max;
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(IEnumerable<Point3d> points)
        {
            Min = Max = Point3d.Unset;
            foreach (var p in points) Union(p);
        }
        public static BoundingBox Empty => new BoundingBox(new Point3d[0]);
        public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);
        public bool IsValid => Min.IsValid && Max.IsValid && Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => (Min + Max) / 2;
        public Vector3d Diagonal => Max - Min;
        /// <summary>The area of the box's six sides.</summary>
        public double Area { get { if (!IsValid) return 0; var d = Diagonal; return 2 * (d.X * d.Y + d.Y * d.Z + d.Z * d.X); } }
        public double Volume { get { if (!IsValid) return 0; var d = Diagonal; return d.X * d.Y * d.Z; } }
        public void Union(Point3d p)
        {
            if (!p.IsValid) return;
            if (!IsValid) { Min = Max = p; return; }
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            Union(other.Min); Union(other.Max);
        }
        public static BoundingBox Union(BoundingBox a, BoundingBox b) { a.Union(b); return a; }
        public void Inflate(double amount) => Inflate(amount, amount, amount);
        public void Inflate(double xAmount, double yAmount, double zAmount)
        {
            if (!IsValid) return;
            var d = new Vector3d(xAmount, yAmount, zAmount);
            Min -= d; Max += d;
        }
        public Point3d[] GetCorners()
        {
            var c = new Point3d[8];
            // Corners are ordered by bits here: bit 0 picks the X side, bit 1 the Y side and bit 2
            // the Z side. So index 2 is (Min.X, Max.Y, Min.Z) and index 3 is (Max.X, Max.Y,
            // Min.Z). RhinoCommon instead goes counterclockwise around the bottom face and then
            // the top face, so its index 2 is (Max.X, Max.Y, Min.Z) and its index 3 is (Min.X,
            // Max.Y, Min.Z). Index 6 and index 7 are swapped the same way.
            for (int i = 0; i < 8; i++)
                c[i] = new Point3d((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
            return c;
        }
        public Point3d Corner(bool minX, bool minY, bool minZ) => new Point3d(minX ? Min.X : Max.X, minY ? Min.Y : Max.Y, minZ ? Min.Z : Max.Z);
        public bool Contains(Point3d p) => p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        public Point3d ClosestPoint(Point3d p) =>
            new Point3d(Math.Max(Min.X, Math.Min(Max.X, p.X)), Math.Max(Min.Y, Math.Min(Max.Y, p.Y)), Math.Max(Min.Z, Math.Min(Max.Z, p.Z)));

        /// <summary>The box as a closed brep of six rectangles (normals outward); a flat box gives its one rectangle, a thinner one null.</summary>
        public Brep ToBrep()
        {
            if (!IsValid) return null;
            var d = Diagonal;
            int flat = (d.X <= 0 ? 1 : 0) + (d.Y <= 0 ? 1 : 0) + (d.Z <= 0 ? 1 : 0);
            if (flat > 1) return null;
            Point3d a = Min, b = Max;
            Brep Rect(Point3d o, Vector3d u, Vector3d v) =>
                Brep.CreatePlanarBreps(new PolylineCurve(new[] { o, o + u, o + u + v, o + v, o }), 0)[0];
            if (flat == 1)
                return d.Z <= 0 ? Rect(a, new Vector3d(d.X, 0, 0), new Vector3d(0, d.Y, 0))
                     : d.Y <= 0 ? Rect(a, new Vector3d(d.X, 0, 0), new Vector3d(0, 0, d.Z))
                     : Rect(a, new Vector3d(0, d.Y, 0), new Vector3d(0, 0, d.Z));
            Vector3d x = new Vector3d(d.X, 0, 0), y = new Vector3d(0, d.Y, 0), z = new Vector3d(0, 0, d.Z);
            // each side turns counterclockwise seen from outside
            return Brep.MergeBreps(new[]
            {
                Rect(a, y, x), Rect(a + z, x, y),
                Rect(a, x, z), Rect(a + y, z, x),
                Rect(a, z, y), Rect(a + x, y, z)
            }, 0);
        }
    }
}
