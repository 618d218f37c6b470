// Stand-in for RhinoCommon: the offset of a planar curve made of line and arc pieces, written from TalnoLor's calls.
// Each piece moves sideways (to the right of its direction, seen from the plane's normal, for a positive distance);
// neighbours are cut back or run on to meet, and with Round or Smooth corners an open corner gets an arc about the old vertex.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    internal static class CurveOffset
    {
        internal static Curve[] Planar(Curve curve, Vector3d normal, double distance, CurveOffsetCornerStyle style)
        {
            if (curve == null || curve.Segs.Count == 0 || !normal.Unitize()) return null;
            var pieces = new List<Seg>();
            foreach (var s in curve.Segs)
            {
                var side = Vector3d.CrossProduct(s.Tangent(0.5), normal);
                side.Unitize();
                if (!s.IsArc) { pieces.Add(Seg.Straight(s.A + side * distance, s.B + side * distance, 0, 1)); continue; }
                var radial = s.At(0.5) - s.Plane.Origin; radial.Unitize();
                double r = s.Radius + distance * Math.Sign(side * radial);
                if (r <= 1e-9) return null;
                pieces.Add(Seg.Circular(s.Plane, r, s.Angle0, s.Angle1, 0, 1));
            }
            var result = new List<Seg>();
            int n = pieces.Count;
            bool closed = curve.IsClosed;
            for (int i = 0; i < n; i++)
            {
                result.Add(pieces[i]);
                if (i == n - 1 && !closed) break;
                int j = (i + 1) % n;
                var joint = Meet(pieces[i], pieces[j], curve.Segs[i].B, distance, style);
                if (joint == null) return null;
                pieces[i] = joint.Item1; result[result.Count - 1] = joint.Item1; pieces[j] = joint.Item2;
                if (joint.Item3 != null) result.Add(joint.Item3);
            }
            if (closed) result[0] = pieces[0];
            double t = 0;
            var numbered = result.Where(s => s.Length > 1e-9).Select(s => { var r = s.Sub(0, 1); r.T0 = t; t += 1; r.T1 = t; return r; }).ToList();
            return numbered.Count == 0 ? null : new Curve[] { new NurbsCurve(numbered) };
        }

        /// <summary>The two offset pieces made to meet at the old vertex's corner, and any corner piece between them.</summary>
        static Tuple<Seg, Seg, Seg> Meet(Seg a, Seg b, Point3d vertex, double distance, CurveOffsetCornerStyle style)
        {
            if (a.B.DistanceTo(b.A) < 1e-6) return Tuple.Create(a, Restart(b, a.B), (Seg)null);
            var hits = new List<(double la, double lb, Point3d p)>();
            if (!a.IsArc && !b.IsArc)
            {
                if (Intersect.Intersection.LineLine(new Line(a.A, a.B), new Line(b.A, b.B), out double pa, out double pb))
                    hits.Add((pa, pb, new Line(a.A, a.B).PointAt(pa)));
            }
            else if (!a.IsArc || !b.IsArc)
            {
                var line = a.IsArc ? b : a; var arc = a.IsArc ? a : b;
                var d = line.B - line.A;
                foreach (var h in arc.CrossLine(line.A, d, 1e-6))
                    hits.Add(a.IsArc ? (h.local, h.s, arc.At(h.local)) : (h.s, h.local, arc.At(h.local)));
            }
            var open = hits.Count > 0 && hits.All(h => h.la > 1 + 1e-9 && h.lb < -1e-9);
            if (hits.Count > 0 && !(open && (style == CurveOffsetCornerStyle.Round || style == CurveOffsetCornerStyle.Smooth)))
            {
                var x = hits.OrderBy(h => h.p.DistanceTo(vertex)).First().p;
                return Tuple.Create(Finish(a, x), Restart(b, x), (Seg)null);
            }
            var u = a.B - vertex; var w = b.A - vertex;
            if (Math.Abs(u.Length - Math.Abs(distance)) < 1e-6 && Math.Abs(w.Length - Math.Abs(distance)) < 1e-6)
            {
                var plane = new Plane(vertex, u, w);
                return Tuple.Create(a, b, Seg.Circular(new Plane(vertex, u, Vector3d.CrossProduct(plane.ZAxis, u)), u.Length, 0, Vector3d.VectorAngle(u, w), 0, 1));
            }
            return Tuple.Create(a, b, Seg.Straight(a.B, b.A, 0, 1));
        }

        static Seg Finish(Seg s, Point3d p) => s.IsArc ? s.Sub(0, s.Closest(p)) : Seg.Straight(s.A, p, 0, 1);
        static Seg Restart(Seg s, Point3d p) => s.IsArc ? s.Sub(s.Closest(p), 1) : Seg.Straight(p, s.B, 0, 1);
    }
}
