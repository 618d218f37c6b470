// Stand-in for RhinoCommon (surfaces and breps), written from TalnoLor's calls.
// Only planar faces bounded by line and arc loops are modelled; what needs a surface kernel answers as Rhino does when it finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public enum IsoStatus { None, X, Y, West, South, East, North }

    [Serializable]
    public abstract class GeometryBase
    {
        public abstract bool Transform(Transform xform);
        public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) => Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
        public abstract BoundingBox GetBoundingBox(bool accurate);
    }

    [Serializable]
    public class Point : GeometryBase
    {
        public Point3d Location;
        public Point(Point3d location) { Location = location; }
        public override bool Transform(Transform xform) { Location = xform * Location; return true; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Location, Location);
    }

    [Serializable]
    public class TextDot : GeometryBase
    {
        public string Text;
        public Point3d Point;
        public TextDot(string text, Point3d location) { Text = text; Point = location; }
        public override bool Transform(Transform xform) { Point = xform * Point; return true; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Point, Point);
    }

    /// <summary>A plane-based surface: the face's plane, unbounded in u and v.</summary>
    [Serializable]
    public class Surface : GeometryBase
    {
        internal Plane Plane;
        internal Surface(Plane plane) { Plane = plane; }

        public Point3d PointAt(double u, double v) => Plane.PointAt(u, v);
        public Vector3d NormalAt(double u, double v) => Plane.Normal;
        public bool ClosestPoint(Point3d testPoint, out double u, out double v) => Plane.ClosestParameter(testPoint, out u, out v);
        public Surface Extend(IsoStatus edge, double extensionLength, bool smooth) => null;
        public virtual Brep ToBrep() => Brep.FromLoops(Plane, new List<Curve>());
        public override bool Transform(Transform xform) { Plane.Transform(xform); return true; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Plane.Origin, Plane.Origin);
    }

    [Serializable]
    public class BrepFace : Surface
    {
        internal readonly Brep Owner;
        internal BrepFace(Brep owner, Plane plane) : base(plane) { Owner = owner; }
        public Brep DuplicateFace(bool duplicateMeshes) => Owner.DuplicateBrep();

        /// <summary>The side of the face's extent in the plane's u,v that lies nearest to (u, v).</summary>
        public IsoStatus ClosestSide(double u, double v)
        {
            var uv = Owner.Loops.SelectMany(l => l.Vertices()).Select(p => { Plane.ClosestParameter(p, out double a, out double b); return new Point2d(a, b); }).ToList();
            if (uv.Count == 0) return IsoStatus.None;
            var sides = new[]
            {
                (IsoStatus.West, u - uv.Min(p => p.X)), (IsoStatus.East, uv.Max(p => p.X) - u),
                (IsoStatus.South, v - uv.Min(p => p.Y)), (IsoStatus.North, uv.Max(p => p.Y) - v)
            };
            return sides.OrderBy(s => Math.Abs(s.Item2)).First().Item1;
        }
        public override Brep ToBrep() => Owner.DuplicateBrep();
    }

    [Serializable]
    public class BrepEdge : Curve
    {
        internal BrepEdge(IEnumerable<Seg> segs) : base(segs) { }
    }

    [Serializable]
    public class Brep : GeometryBase
    {
        /// <summary>Outer loop first, then the holes; all on the face's plane.</summary>
        internal List<Curve> Loops = new List<Curve>();
        public BrepFaceList Faces { get; private set; } = new BrepFaceList();

        internal static Brep FromLoops(Plane plane, List<Curve> loops)
        {
            var b = new Brep { Loops = loops };
            b.Faces.Add(new BrepFace(b, plane));
            return b;
        }

        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) => CreatePlanarBreps(new[] { inputLoop }, tolerance);
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            var loops = inputLoops.Where(c => c != null && c.IsClosed).Select(c => c.DuplicateCurve()).ToList();
            if (loops.Count == 0) return null;
            var plane = PlaneOf(loops[0], tolerance);
            if (plane == null || loops.Any(l => l.Vertices().Any(p => Math.Abs(plane.Value.DistanceTo(p)) > tolerance))) return null;
            var outer = loops.OrderByDescending(l => Math.Abs(AreaMassProperties.SignedArea(l, plane.Value))).First();
            loops.Remove(outer);
            loops.Insert(0, outer);
            return new[] { FromLoops(plane.Value, loops) };
        }

        internal static Plane? PlaneOf(Curve loop, double tolerance)
        {
            var pts = loop.Vertices().ToList();
            var c = new Point3d(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            var n = new Vector3d();
            for (int i = 1; i < pts.Count; i++) n += Vector3d.CrossProduct(pts[i - 1] - c, pts[i] - c);
            if (n.Length <= tolerance * tolerance) return null;
            var first = pts.FirstOrDefault(p => p.DistanceTo(c) > tolerance);
            return new Plane(c, first - c, Vector3d.CrossProduct(n, first - c));
        }

        public Brep DuplicateBrep() => FromLoops(Faces[0].Plane, Loops.Select(l => l.DuplicateCurve()).ToList());
        public Curve[] DuplicateEdgeCurves() => Loops.SelectMany(l => l.DuplicateSegments()).ToArray();
        public Brep[] Split(Curve splitter, double intersectionTolerance) => new Brep[0];
        public Brep[] Split(IEnumerable<Curve> splitters, double intersectionTolerance) => new Brep[0];
        public bool IsSolid => false;

        public Point3d ClosestPoint(Point3d testPoint)
        {
            var onPlane = Faces[0].Plane.ClosestPoint(testPoint);
            if (Loops.Count > 0 && AreaMassProperties.Inside(onPlane, Loops, Faces[0].Plane)) return onPlane;
            Point3d best = onPlane; double bestD = double.MaxValue;
            foreach (var l in Loops)
            {
                l.ClosestPoint(testPoint, out double t);
                var p = l.PointAt(t);
                if (p.DistanceTo(testPoint) < bestD) { bestD = p.DistanceTo(testPoint); best = p; }
            }
            return best;
        }

        public override bool Transform(Transform xform)
        {
            foreach (var l in Loops) l.Transform(xform);
            foreach (var f in Faces) f.Transform(xform);
            return true;
        }
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var box = BoundingBox.Empty;
            foreach (var l in Loops) box.Union(l.GetBoundingBox(accurate));
            return box;
        }
    }

    public class AreaMassProperties
    {
        public double Area { get; private set; }
        public Point3d Centroid { get; private set; }

        public static AreaMassProperties Compute(Brep brep)
        {
            if (brep == null || brep.Loops.Count == 0) return null;
            var plane = brep.Faces[0].Plane;
            double area = 0, cx = 0, cy = 0;
            foreach (var loop in brep.Loops)
            {
                // holes count against the outer loop whatever their direction
                double sign = loop == brep.Loops[0] ? 1 : -1;
                Moments(loop, plane, out double a, out double mx, out double my);
                double s = Math.Sign(a) * sign;
                area += s * a; cx += s * mx; cy += s * my;
            }
            return new AreaMassProperties { Area = Math.Abs(area), Centroid = plane.PointAt(cx / area, cy / area) };
        }

        internal static double SignedArea(Curve loop, Plane plane)
        {
            Moments(loop, plane, out double a, out _, out _);
            return a;
        }

        static void Moments(Curve loop, Plane plane, out double area, out double mx, out double my)
        {
            var pts = loop.Vertices().Select(p => { plane.ClosestParameter(p, out double u, out double v); return new Point2d(u, v); }).ToList();
            area = 0; mx = 0; my = 0;
            for (int i = 1; i < pts.Count; i++)
            {
                double cross = pts[i - 1].X * pts[i].Y - pts[i].X * pts[i - 1].Y;
                area += cross / 2;
                mx += (pts[i - 1].X + pts[i].X) * cross / 6;
                my += (pts[i - 1].Y + pts[i].Y) * cross / 6;
            }
        }

        internal static bool Inside(Point3d p, List<Curve> loops, Plane plane)
        {
            plane.ClosestParameter(p, out double u, out double v);
            int crossings = 0;
            foreach (var loop in loops)
            {
                var pts = loop.Vertices().Select(q => { plane.ClosestParameter(q, out double a, out double b); return new Point2d(a, b); }).ToList();
                for (int i = 1; i < pts.Count; i++)
                {
                    var a = pts[i - 1]; var b = pts[i];
                    if ((a.Y > v) != (b.Y > v) && u < a.X + (v - a.Y) * (b.X - a.X) / (b.Y - a.Y)) crossings++;
                }
            }
            return crossings % 2 == 1;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    [Serializable]
    public class BrepFaceList : List<BrepFace> { }

    [Serializable]
    public class BrepEdgeList : List<BrepEdge> { }
}
