// Stand-in for RhinoCommon (planes, transforms, intervals, boxes), written from TalnoLor's calls.
using System;
using System.Collections.Generic;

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
        public double NormalizedParameterAt(double t) => T1 == T0 ? 0 : (t - T0) / (T1 - T0);
        public bool IncludesParameter(double t) => t >= Min && t <= Max;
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

        public static Plane WorldXY => new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public static Plane WorldYZ => new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis);
        public static Plane WorldZX => new Plane(Point3d.Origin, Vector3d.ZAxis, Vector3d.XAxis);
        public Vector3d Normal => ZAxis;
        public bool IsValid => ZAxis.Length > 0.5;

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
        public void Flip()
        {
            var x = XAxis; XAxis = YAxis; YAxis = x; ZAxis = -ZAxis;
        }
    }

    [Serializable]
    public struct Transform
    {
        public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;

        public static Transform Identity => new Transform { M00 = 1, M11 = 1, M22 = 1, M33 = 1 };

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
            Min = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            Max = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            foreach (var p in points) Include(p);
        }
        public static BoundingBox Empty => new BoundingBox(new Point3d[0]);
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => (Min + Max) / 2;
        public Vector3d Diagonal => Max - Min;
        void Include(Point3d p)
        {
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            Include(other.Min); Include(other.Max);
        }
        public static BoundingBox Union(BoundingBox a, BoundingBox b) { a.Union(b); return a; }
        public Point3d[] GetCorners()
        {
            var c = new Point3d[8];
            for (int i = 0; i < 8; i++)
                c[i] = new Point3d((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
            return c;
        }
        public bool Contains(Point3d p) => p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
    }
}
