/*
 * Builds planar cross-section outlines in the world XY plane, either for a profile or for a cutout
 * shape around one. Each method places points from the given dimensions, turns lines, arcs and
 * circles into NURBS curves and, in most cases, joins them with Curve.JoinCurves at a tolerance of
 * 0.1, returning the resulting array. The string-driven profile creators split their dimensions on
 * 'x', parse them with the invariant culture and pass them through ToMM. The cutout methods take
 * numbers as they are, and DrawABCutoutCrossSection picks one of three cutout shapes from a collar
 * flag and a type-string prefix. No state is shared between calls.
 */
using TalnoLor.Logic.Extensions;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TalnoLor
{
    /// <summary>
    /// Has only static methods and no fields, so the calls need no setup and can run in any order.
    /// </summary>
    class csStiffenerDrawer
    {
        /// <summary>
        /// Returns the closed outline of an L-shaped section. A web of width w1 is centred on x = 0
        /// and runs from y = 0 up to the full height h1. A top flange of thickness h2 runs from x =
        /// -w1/2 to x = w2 - w1/2. Where the web's right face meets the flange underside, a concave
        /// fillet of radius R is added.
        /// </summary>
        internal static Curve[] createAB(double w1, double h1, double w2, double h2, string material)
        {
            w1 = w1.ToMM();
            h1 = h1.ToMM();
            w2 = w2.ToMM();
            h2 = h2.ToMM();

            // Contains is case-sensitive, so only a material string holding "Alum" exactly gets R
            // = 0. With R = 0, p1 and p7 both fall on the corner (w1/2, h1 - h2). The radius is
            // looked up from the converted height before h2 is subtracted, so a converted h1 of 32
            // gives R = 5.0.
            double R = material.Contains("Alum") ? 0 : getABConnRad(h1);

            // From here on, h1 is the web height below the flange, so h1 + h2 restores the full
            // height for the top points p4 and p5.
            h1 = h1 - h2;
            Point3d p1 = new Point3d(w1 / 2, h1 - R, 0);
            Point3d p2 = new Point3d(w1 / 2, 0, 0);
            Point3d p3 = new Point3d(-w1 / 2, 0, 0);
            Point3d p4 = new Point3d(-w1 / 2, h1 + h2, 0);
            Point3d p5 = new Point3d(w2 - w1 / 2, h1 + h2, 0);
            Point3d p6 = new Point3d(w2 - w1 / 2, h1, 0);
            Point3d p7 = new Point3d(w1 / 2 + R, h1, 0);

            Curve pline = new Polyline(new Point3d[] { p1, p2, p3, p4, p5, p6, p7 }).ToNurbsCurve();
            // All three points of this arc lie at distance R from (w1/2 + R, h1 - R). It is
            // therefore the quarter-circle fillet that bridges p1 and p7, the two open ends of the
            // polyline.
            Curve arc = new Arc(new Point3d(w1 / 2, h1 - R, 0), new Point3d(w1 / 2 + R, h1 - R, 0) + new Point3d(-R / Math.Sqrt(2), R / Math.Sqrt(2), 0), p7).ToNurbsCurve();
            Curve[] ret = Curve.JoinCurves(new Curve[] { pline, arc }, 0.1);

            return ret;
        }

        /// <summary>
        /// Maps a height to a fillet radius through half-open bands. Anything below 25, including
        /// values under 20, zero or negatives, keeps 2.5, and 100 or more gives 12.0. For example,
        /// 64.9 falls in [60, 65) and gives 8.0, while 65 moves to 9.0.
        /// </summary>
        internal static double getABConnRad(double h1)
        {
            double R = 2.5;   // profile height 20 - 24.75

            if (25 <= h1 && h1 < 30)
                R = 3.5;
            else if (30 <= h1 && h1 < 40)
                R = 5.0;
            else if (40 <= h1 && h1 < 50)
                R = 6.0;
            else if (50 <= h1 && h1 < 60)
                R = 7.0;
            else if (60 <= h1 && h1 < 65)
                R = 8.0;
            else if (65 <= h1 && h1 < 80)
                R = 9.0;
            else if (80 <= h1 && h1 < 100)
                R = 10.0;
            else if (100 <= h1)
                R = 12.0;

            return R;
        }

        /// <summary>
        /// A collar request wins regardless of cutoutType, and the collar branch ignores h2. A type
        /// string starting with "L2_" selects the parametric shape, and any other string falls
        /// through to the fixed type-1 shape.
        /// </summary>
        internal static Curve[] DrawABCutoutCrossSection(double w1, double h1, double w2, double h2, bool isCollar, string cutoutType)
        {
            if (isCollar)
            {
                return DrawABCollarCutoutCrossSection(w1, h1, w2);
            }
            else if (cutoutType.StartsWith("L2_"))
            {
                return drawABCutoutCSTypeL2(w1, h1, w2, h2, cutoutType);
            }
            else
            {
                return drawABCutoutCSType1(w1, h1, w2, h2);
            }
        }

        /// <summary>
        /// Builds a closed cutout outline whose sizes come from cutoutType, read as
        /// "L2_t_R_r_clearance_theta". The outline has a radius-t round at the bottom left, a
        /// three-quarter relief of radius R at the top left corner and a radius-r round at the top
        /// right. Its right side is tilted to theta degrees and is closed by a strip 3 units below
        /// y = 0.
        /// </summary>
        private static Curve[] drawABCutoutCSTypeL2(double w1, double h1, double w2, double h2, string cutoutType)
        {
            string[] parts = cutoutType.Split('_');

            // Parts 1 to 5 are read with ToNum, so cutoutType needs at least six
            // underscore-separated parts, or the indexing throws.
            double t = parts[1].ToNum();
            double R = parts[2].ToNum();
            double r = parts[3].ToNum();
            double clearance = parts[4].ToNum();
            double theta = parts[5].ToNum();

            // h1 becomes the height below the flange, so every h1 + h2 below is the full section
            // height plus, where added, the clearance.
            h1 = h1 - h2;

            // ch is the depth of the bottom closing strip below y = 0.
            double ch = 3.0;

            Point3d p1 = new Point3d(-t - w1 / 2 - clearance, -ch, 0);
            Point3d p2 = new Point3d(-t - w1 / 2 - clearance, 0, 0);
            // p2, p3 and p4 all lie at distance t from (-w1/2 - clearance, 0), so they form a
            // quarter arc of radius t that joins the bottom to the left wall.
            Point3d p3 = new Point3d(-w1 / 2 - clearance, 0, 0) + new Point3d(-t / Math.Sqrt(2), t / Math.Sqrt(2), 0);
            Point3d p4 = new Point3d(-w1 / 2 - clearance, t, 0);
            Point3d p5 = new Point3d(-w1 / 2 - clearance, h1 + h2 - R + clearance, 0);
            // Let c be the point (-w1/2 - clearance, h1 + h2 + clearance). p5 lies R below c, p6 R
            // to its left and p7 R to its right. The arc p5-p6-p7 is centred on c and sweeps 270
            // degrees through the top, forming a round relief of radius R at that corner.
            Point3d p6 = new Point3d(-R - w1 / 2 - clearance, h1 + h2 + clearance, 0);
            Point3d p7 = new Point3d(-w1 / 2 - clearance + R, h1 + h2 + clearance, 0);
            Point3d p8 = new Point3d(w2 - w1 / 2, h1 + h2 + clearance, 0);
            // p8, p9 and p10 lie at distance r from (w2 - w1/2, h1 + h2 + clearance - r), giving a
            // quarter round of radius r at the top right corner.
            Point3d p9 = new Point3d(w2 - w1 / 2, h1 + h2 + clearance - r, 0) + new Point3d(r / Math.Sqrt(2), r / Math.Sqrt(2), 0);
            Point3d p10 = new Point3d(w2 - w1 / 2 + r, h1 + h2 + clearance - r, 0);
            Point3d p11 = new Point3d(w2 - w1 / 2 + r, 0, 0);

            Curve line1 = new Line(p10, p11).ToNurbsCurve();
            // Rotating the downward segment counterclockwise by 90 - theta degrees about p10
            // leaves it pointing theta degrees below horizontal. With theta = 90 it stays
            // vertical. With theta = 60 its lower end leans 30 degrees toward +x.
            line1.Transform(Transform.Rotation((90 - theta) * Math.PI / 180, Vector3d.ZAxis, p10));

            Line xaxis = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
            Line line2 = new Line(p10, line1.PointAtEnd);
            // LineLine treats both lines as infinite, so b gives the point where the tilted side
            // crosses y = 0, even past the rotated segment's end.
            Intersection.LineLine(xaxis, line2, out double a, out double b);
            Point3d cc1 = line2.PointAt(b);
            // cc2 drops cc1 by ch so that the right side reaches the bottom strip at y = -3.
            Point3d cc2 = cc1 + new Point3d(0, -ch, 0);

            // The pieces follow one loop, p2 to p10 across the top, then down through cc1 and cc2,
            // back across to p1 and up to p2. This lets the join return a single closed curve.
            Curve[] arcCurves = Curve.JoinCurves(new Curve[] {
                new Arc(p2, p3, p4).ToNurbsCurve(),
                new Line(p4, p5).ToNurbsCurve(),
                new Arc(p5, p6, p7).ToNurbsCurve(),
                new Line(p7, p8).ToNurbsCurve(),
                new Arc(p8, p9, p10).ToNurbsCurve(),
                new Polyline(new Point3d[] { p10, cc1, cc2, p1, p2 }).ToNurbsCurve(),
            }, 0.1);

            return arcCurves;
        }

        /// <summary>
        /// Draws a fixed cutout with a clearance of 3 on the web's left face and at the flange's
        /// right end. The bottom edge sits at y = -30 and the top edge at full height plus 3. A
        /// slanted lower-left edge runs from (-(w1/2 + 13), -30) to (-(w1/2 + 3), 6).
        /// </summary>
        private static Curve[] drawABCutoutCSType1(double w1, double h1, double w2, double h2)
        {
            h1 = h1 - h2;

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double clearance = 3.0;

            Point3d p1 = new Point3d(-(w1 / 2 + 10 + clearance), -30, 0);
            Point3d p2 = new Point3d(-(w1 / 2 + clearance), 6, 0);
            Point3d p3 = new Point3d(-(w1 / 2 + clearance), h1 + h2, 0);

            // p1 and p4 are the same point, so the two polylines share their start and join there.
            Point3d[] p123 = new Point3d[] { p1, p2, p3 };

            Point3d p4 = new Point3d(-(w1 / 2 + 10 + clearance), -30, 0);
            Point3d p5 = new Point3d(w2 + clearance - w1 / 2, -30, 0);
            Point3d p6 = new Point3d(w2 + clearance - w1 / 2, h1 + h2, 0);


            Point3d[] p456 = new Point3d[] { p4, p5, p6 };

            // Each arc starts at its wall top with an upward tangent and ends 3 up and 3 inward.
            // Each is therefore a quarter round of radius 3, and the connecting line lies at y =
            // h1 + h2 + 3.
            Arc arc3 = new Arc(p3, Vector3d.YAxis, p3 + new Point3d(3, 3, 0));
            Arc arc6 = new Arc(p6, Vector3d.YAxis, p6 + new Point3d(-3, 3, 0));

            Line line = new Line(arc3.EndPoint, arc6.EndPoint);

            Polyline pline1 = new Polyline(p123);
            Polyline pline2 = new Polyline(p456);

            List<Curve> crvs = new List<Curve>();

            crvs.Add(pline1.ToNurbsCurve());
            crvs.Add(pline2.ToNurbsCurve());
            crvs.Add(arc3.ToNurbsCurve());
            crvs.Add(arc6.ToNurbsCurve());
            crvs.Add(line.ToNurbsCurve());

            Curve[] bcrvs = Curve.JoinCurves(crvs, 0.1);

            return bcrvs;
        }

        /// <summary>
        /// Uses h1 as the full height and does no unit conversion. The sides stand 7 outside x =
        /// -w1/2 and x = w2 - w1/2, and the top edge is at h1 + 7. The bottom is fixed at cutH.
        /// </summary>
        private static Curve[] DrawABCollarCutoutCrossSection(double w1, double h1, double w2)
        {
            double cutH = -30;

            Point3d p1 = new Point3d(-w1 / 2 - 7, cutH, 0);
            Point3d p2 = new Point3d(-w1 / 2 - 7, h1 + 2, 0);
            // p3 lies at distance 5 from (-w1/2 - 2, h1 + 2), as do p2 and p4, so the left top
            // corner is a quarter round of radius 5. p6 mirrors this on the right.
            Point3d p3 = new Point3d(-w1 / 2 - 2, h1 + 2, 0) + new Point3d(-5 / Math.Sqrt(2), 5 / Math.Sqrt(2), 0);
            Point3d p4 = new Point3d(-w1 / 2 - 2, h1 + 7, 0);
            Point3d p5 = new Point3d(w2 - w1 / 2 + 2, h1 + 7, 0);
            Point3d p6 = new Point3d(w2 - w1 / 2 + 2, h1 + 2, 0) + new Point3d(5 / Math.Sqrt(2), 5 / Math.Sqrt(2), 0);
            Point3d p7 = new Point3d(w2 - w1 / 2 + 7, h1 + 2, 0);
            Point3d p8 = new Point3d(w2 - w1 / 2 + 7, cutH, 0);

            // The polyline runs down the right side, across the bottom and up the left side, so
            // with the two arcs and the top line it forms one closed loop.
            Polyline pline = new Polyline(new List<Point3d> { p7, p8, p1, p2 });
            Arc arc1 = new Arc(p2, p3, p4);
            Line line = new Line(p4, p5);
            Arc arc2 = new Arc(p5, p6, p7);

            Curve[] arcCurves = Curve.JoinCurves(new Curve[] {
                pline.ToNurbsCurve(),
                arc1.ToNurbsCurve(),
                line.ToNurbsCurve(),
                arc2.ToNurbsCurve()
            }, 0.1);
            return arcCurves;
        }

        /// <summary>
        /// Expects "DIAxWT". For "60x5", the outer circle gets half the converted 60 as its radius,
        /// and the inner circle gets that radius minus the converted 5. The inner circle is
        /// returned first, then the outer.
        /// </summary>
        internal static Curve[] createRND(string dims)
        {
            double dia = double.Parse(dims.Split('x')[0], CultureInfo.InvariantCulture);
            double wt = double.Parse(dims.Split('x')[1], CultureInfo.InvariantCulture);
            dia = dia.ToMM();
            wt = wt.ToMM();
            Curve o = new Circle(Plane.WorldXY, Point3d.Origin, dia / 2).ToNurbsCurve();
            Curve i = new Circle(Plane.WorldXY, Point3d.Origin, dia / 2 - wt).ToNurbsCurve();

            return new Curve[] { i, o };
        }

        /// <summary>
        /// Builds a half ring above the x axis. Outer and inner semicircles of radii R and r run
        /// from -x to +x through the top, and two segments on y = 0 close the ends into one loop.
        /// </summary>
        internal static Curve[] createHRND(string dims)
        {
            double dia = double.Parse(dims.Split('x')[0], CultureInfo.InvariantCulture);
            double wt = double.Parse(dims.Split('x')[1], CultureInfo.InvariantCulture);
            dia = dia.ToMM();
            wt = wt.ToMM();
            double R = dia / 2;
            double r = dia / 2 - wt;

            Curve arc1 = new Arc(new Point3d(-R, 0, 0), new Point3d(0, R, 0), new Point3d(R, 0, 0)).ToNurbsCurve();
            Curve arc2 = new Arc(new Point3d(-r, 0, 0), new Point3d(0, r, 0), new Point3d(r, 0, 0)).ToNurbsCurve();
            Curve line1 = new Line(new Point3d(-R, 0, 0), new Point3d(-r, 0, 0)).ToNurbsCurve();
            Curve line2 = new Line(new Point3d(R, 0, 0), new Point3d(r, 0, 0)).ToNurbsCurve();

            return Curve.JoinCurves(new Curve[] { arc1, arc2, line1, line2 }, 0.1);
        }

        /// <summary>
        /// The whole string is parsed as one number, so a value with an 'x' in it fails to parse.
        /// The result is a single solid circle centred at the origin.
        /// </summary>
        internal static Curve[] createFRND(string dims)
        {
            double dia = double.Parse(dims, CultureInfo.InvariantCulture);
            dia = dia.ToMM();
            Curve o = new Circle(Plane.WorldXY, Point3d.Origin, dia / 2).ToNurbsCurve();

            return new Curve[] { o };
        }

        /// <summary>
        /// Expects "WxHxT" with an optional fourth corner-radius part. The outer and inner rounded
        /// rectangles are both centred at the origin, and the outer one is returned first.
        /// </summary>
        internal static Curve[] createBoxProfile(string dims)
        {
            string[] parms = dims.Split('x');
            double outerW = double.Parse(parms[0], CultureInfo.InvariantCulture);
            double outerH = double.Parse(parms[1], CultureInfo.InvariantCulture);
            double wt = double.Parse(parms[2], CultureInfo.InvariantCulture);
            double rold = 1;
            // A missing or unparsable fourth part is swallowed and leaves rold at 1, and that
            // default is not passed through ToMM.
            try { rold = double.Parse(parms[3], CultureInfo.InvariantCulture); rold = rold.ToMM(); } catch { }

            outerW = outerW.ToMM();
            outerH = outerH.ToMM();
            wt = wt.ToMM();

            // The inner rectangle is inset by the wall on each side but keeps the same corner
            // radius rold.
            double innerW = outerW - 2 * wt;
            double innerH = outerH - 2 * wt;

            Curve botOL = new Line(new Point3d(-outerW / 2 + rold, -outerH / 2, 0), new Point3d(outerW / 2 - rold, -outerH / 2, 0)).ToNurbsCurve();
            Curve rightOL = new Line(new Point3d(outerW / 2, -outerH / 2 + rold, 0), new Point3d(outerW / 2, outerH / 2 - rold, 0)).ToNurbsCurve();
            Curve topOL = new Line(new Point3d(outerW / 2 - rold, outerH / 2, 0), new Point3d(-outerW / 2 + rold, outerH / 2, 0)).ToNurbsCurve();
            Curve leftOL = new Line(new Point3d(-outerW / 2, outerH / 2 - rold, 0), new Point3d(-outerW / 2, -outerH / 2 + rold, 0)).ToNurbsCurve();
            // Each corner arc passes through a point at 45 degrees from a centre inset by rold
            // from both edges. Every arc therefore meets the ends of its two adjacent straight
            // edges.
            Curve brArcOL = new Arc(new Point3d(outerW / 2 - rold, -outerH / 2, 0), new Point3d(outerW / 2 - rold, -outerH / 2 + rold, 0) + new Point3d(rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(outerW / 2, -outerH / 2 + rold, 0)).ToNurbsCurve();
            Curve trArcOL = new Arc(new Point3d(outerW / 2, outerH / 2 - rold, 0), new Point3d(outerW / 2 - rold, outerH / 2 - rold, 0) + new Point3d(rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(outerW / 2 - rold, outerH / 2, 0)).ToNurbsCurve();
            Curve tlArcOL = new Arc(new Point3d(-outerW / 2 + rold, outerH / 2, 0), new Point3d(-outerW / 2 + rold, outerH / 2 - rold, 0) + new Point3d(-rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(-outerW / 2, outerH / 2 - rold, 0)).ToNurbsCurve();
            Curve blArcOL = new Arc(new Point3d(-outerW / 2, -outerH / 2 + rold, 0), new Point3d(-outerW / 2 + rold, -outerH / 2 + rold, 0) + new Point3d(-rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(-outerW / 2 + rold, -outerH / 2, 0)).ToNurbsCurve();
            // Taking element 0 relies on the join producing at least one curve.
            Curve outer = Curve.JoinCurves(new Curve[] { botOL, rightOL, topOL, leftOL, brArcOL, trArcOL, tlArcOL, blArcOL }, 0.1)[0];
            Curve botIL = new Line(new Point3d(-innerW / 2 + rold, -innerH / 2, 0), new Point3d(innerW / 2 - rold, -innerH / 2, 0)).ToNurbsCurve();
            Curve rightIL = new Line(new Point3d(innerW / 2, -innerH / 2 + rold, 0), new Point3d(innerW / 2, innerH / 2 - rold, 0)).ToNurbsCurve();
            Curve topIL = new Line(new Point3d(innerW / 2 - rold, innerH / 2, 0), new Point3d(-innerW / 2 + rold, innerH / 2, 0)).ToNurbsCurve();
            Curve leftIL = new Line(new Point3d(-innerW / 2, innerH / 2 - rold, 0), new Point3d(-innerW / 2, -innerH / 2 + rold, 0)).ToNurbsCurve();
            Curve brArcIL = new Arc(new Point3d(innerW / 2 - rold, -innerH / 2, 0), new Point3d(innerW / 2 - rold, -innerH / 2 + rold, 0) + new Point3d(rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(innerW / 2, -innerH / 2 + rold, 0)).ToNurbsCurve();
            Curve trArcIL = new Arc(new Point3d(innerW / 2, innerH / 2 - rold, 0), new Point3d(innerW / 2 - rold, innerH / 2 - rold, 0) + new Point3d(rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(innerW / 2 - rold, innerH / 2, 0)).ToNurbsCurve();
            Curve tlArcIL = new Arc(new Point3d(-innerW / 2 + rold, innerH / 2, 0), new Point3d(-innerW / 2 + rold, innerH / 2 - rold, 0) + new Point3d(-rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(-innerW / 2, innerH / 2 - rold, 0)).ToNurbsCurve();
            Curve blArcIL = new Arc(new Point3d(-innerW / 2, -innerH / 2 + rold, 0), new Point3d(-innerW / 2 + rold, -innerH / 2 + rold, 0) + new Point3d(-rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(-innerW / 2 + rold, -innerH / 2, 0)).ToNurbsCurve();
            Curve inner = Curve.JoinCurves(new Curve[] { botIL, rightIL, topIL, leftIL, brArcIL, trArcIL, tlArcIL, blArcIL }, 0.1)[0];

            return new Curve[] { outer, inner };
        }

        /// <summary>
        /// Reads dims like createBoxProfile and builds a U-shaped outline open at the top. The
        /// outer wall has square-rounded bottom corners and two short top edges, one on each leg of
        /// width wt. The inner wall starts wt above the outer bottom and flares out to the top at
        /// each leg.
        /// </summary>
        internal static Curve[] CreateUProfile(string dims)
        {
            string[] parms = dims.Split('x');
            double outerW = double.Parse(parms[0], CultureInfo.InvariantCulture);
            double outerH = double.Parse(parms[1], CultureInfo.InvariantCulture);
            double wt = double.Parse(parms[2], CultureInfo.InvariantCulture);
            double rold = 1;
            try { rold = double.Parse(parms[3], CultureInfo.InvariantCulture); rold = rold.ToMM(); } catch { }

            outerW = outerW.ToMM();
            outerH = outerH.ToMM();
            wt = wt.ToMM();

            // create the outer part
            Curve botOL = new Line(new Point3d(-outerW / 2 + rold, -outerH / 2, 0), new Point3d(outerW / 2 - rold, -outerH / 2, 0)).ToNurbsCurve();
            Curve rightOL = new Line(new Point3d(outerW / 2, -outerH / 2 + rold, 0), new Point3d(outerW / 2, outerH / 2 - rold, 0)).ToNurbsCurve();
            Curve leftOL = new Line(new Point3d(-outerW / 2, outerH / 2 - rold, 0), new Point3d(-outerW / 2, -outerH / 2 + rold, 0)).ToNurbsCurve();
            // Each top edge spans one leg only, from the outer corner arc to the point where the
            // inner flare meets the top.
            Curve topLOL = new Line(new Point3d(-outerW / 2 + rold, outerH / 2, 0), new Point3d(-outerW / 2 + wt - rold, outerH / 2, 0)).ToNurbsCurve();
            Curve topROL = new Line(new Point3d(outerW / 2 - rold, outerH / 2, 0), new Point3d(outerW / 2 - wt + rold, outerH / 2, 0)).ToNurbsCurve();
            Curve brArcOL = new Arc(new Point3d(outerW / 2 - rold, -outerH / 2, 0), new Point3d(outerW / 2 - rold, -outerH / 2 + rold, 0) + new Point3d(rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(outerW / 2, -outerH / 2 + rold, 0)).ToNurbsCurve();
            Curve trArcOL = new Arc(new Point3d(outerW / 2, outerH / 2 - rold, 0), new Point3d(outerW / 2 - rold, outerH / 2 - rold, 0) + new Point3d(rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(outerW / 2 - rold, outerH / 2, 0)).ToNurbsCurve();
            Curve tlArcOL = new Arc(new Point3d(-outerW / 2 + rold, outerH / 2, 0), new Point3d(-outerW / 2 + rold, outerH / 2 - rold, 0) + new Point3d(-rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(-outerW / 2, outerH / 2 - rold, 0)).ToNurbsCurve();
            Curve blArcOL = new Arc(new Point3d(-outerW / 2, -outerH / 2 + rold, 0), new Point3d(-outerW / 2 + rold, -outerH / 2 + rold, 0) + new Point3d(-rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(-outerW / 2 + rold, -outerH / 2, 0)).ToNurbsCurve();

            // Create the inner
            double innerW = outerW - 2 * wt;
            double innerH = outerH - 2 * wt;
            Curve botI = new Line(new Point3d(-innerW / 2 + rold, -innerH / 2, 0), new Point3d(innerW / 2 - rold, -innerH / 2, 0)).ToNurbsCurve();
            // innerH/2 + wt equals outerH/2, so the inner side walls rise to a radius rold below
            // the outer top.
            Curve rightI = new Line(new Point3d(innerW / 2, -innerH / 2 + rold, 0), new Point3d(innerW / 2, innerH / 2 + wt - rold, 0)).ToNurbsCurve();
            Curve leftI = new Line(new Point3d(-innerW / 2, innerH / 2 + wt - rold, 0), new Point3d(-innerW / 2, -innerH / 2 + rold, 0)).ToNurbsCurve();
            Curve brArcI = new Arc(new Point3d(innerW / 2 - rold, -innerH / 2, 0), new Point3d(innerW / 2 - rold, -innerH / 2 + rold, 0) + new Point3d(rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(innerW / 2, -innerH / 2 + rold, 0)).ToNurbsCurve();
            // This arc is centred at (innerW/2 + rold, outerH/2 - rold) and ends at (innerW/2 +
            // rold, outerH/2). That point equals outerW/2 - wt + rold, so the arc meets the end of
            // topROL. tlArcI does the same on the left.
            Curve trArcI = new Arc(new Point3d(innerW / 2, innerH / 2 + wt - rold, 0), new Point3d(innerW / 2 + rold, innerH / 2 + wt - rold, 0) + new Point3d(-rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(innerW / 2 + rold, innerH / 2 + wt, 0)).ToNurbsCurve();
            Curve tlArcI = new Arc(new Point3d(-innerW / 2, innerH / 2 + wt - rold, 0), new Point3d(-innerW / 2 - rold, innerH / 2 + wt - rold, 0) + new Point3d(rold / Math.Sqrt(2), rold / Math.Sqrt(2), 0), new Point3d(-innerW / 2 - rold, innerH / 2 + wt, 0)).ToNurbsCurve();
            Curve blArcI = new Arc(new Point3d(-innerW / 2, -innerH / 2 + rold, 0), new Point3d(-innerW / 2 + rold, -innerH / 2 + rold, 0) + new Point3d(-rold / Math.Sqrt(2), -rold / Math.Sqrt(2), 0), new Point3d(-innerW / 2 + rold, -innerH / 2, 0)).ToNurbsCurve();

            // All sixteen pieces are joined together, and the whole result array is returned
            // rather than only its first curve.
            Curve[] bcrvs = Curve.JoinCurves(new Curve[] { botOL, rightOL, leftOL, topLOL, topROL, brArcOL, trArcOL, tlArcOL, blArcOL, botI, rightI, leftI, brArcI, trArcI, tlArcI, blArcI }, 0.1);

            return bcrvs;
        }

        /// <summary>
        /// Builds the same rounded box profile and shifts it up by half its converted height. This
        /// puts the bottom face on y = 0 and the box above the x axis.
        /// </summary>
        internal static Curve[] createBoxProfileForStiffener(string dims)
        {
            string[] parms = dims.Split('x');
            double outerW = double.Parse(parms[0], CultureInfo.InvariantCulture);
            double outerH = double.Parse(parms[1], CultureInfo.InvariantCulture);

            Curve[] result = createBoxProfile(dims);
            foreach (Curve c in result)
            {
                c.Translate(new Vector3d(0, outerH.ToMM() / 2, 0));
            }

            return result;
        }

        /// <summary>
        /// Reads t, R and r from parts 1 to 3 of an underscore-separated cutoutType, which needs at
        /// least four parts. It builds the right half of the outline and mirrors it across the YZ
        /// plane. The outline has sides at x = ±(w1/2 + r), a top at y = h1 + r and a bottom strip
        /// ch deep that spans both halves.
        /// </summary>
        internal static Curve[] DrawBPCutoutCrossSection(double w1, double h1, double w2, double h2, bool isCollar, string cutoutType)
        {
            string[] parts = cutoutType.Split('_');

            double t = parts[1].ToNum();
            double R = parts[2].ToNum();
            double r = parts[3].ToNum();

            double ch = 3.0;

            Curve boardLine = new Polyline(new Point3d[] {
                new Point3d(-w1/2 - t - r,  0,     0),
                new Point3d(-w1/2 - t - r,  -ch,   0),
                new Point3d(w1/2 + t + r,   -ch,   0),
                new Point3d(w1/2 + t + r,   0,     0),
            }).ToNurbsCurve();
            Curve line1 = new Line(new Point3d(w1 / 2 + r, t, 0), new Point3d(w1 / 2 + r, h1 + r - R, 0)).ToNurbsCurve();
            Curve line2 = new Line(new Point3d(0, h1 + r, 0), new Point3d(w1 / 2 + r - R, h1 + r, 0)).ToNurbsCurve();
            // This arc is centred at (w1/2 + r, 0) with radius t. It carries the bottom-strip end
            // at x = w1/2 + r + t up onto the side wall at y = t.
            Curve cornerArcOut = new Arc(new Point3d(w1 / 2 + r + t, 0, 0), new Point3d(w1 / 2 + r, 0, 0) + new Point3d(t / Math.Sqrt(2), t / Math.Sqrt(2), 0), new Point3d(w1 / 2 + r, t, 0)).ToNurbsCurve();
            // The topArcOut arc is centred at the corner (w1/2 + r, h1 + r). It runs from below
            // that corner, through its right, over the top to its left, sweeping 270 degrees with
            // radius R.
            Curve topArcOut = new Arc(new Point3d(w1 / 2 + r, h1 + r - R, 0), new Point3d(w1 / 2 + r + R, h1 + r, 0), new Point3d(w1 / 2 + r - R, h1 + r, 0)).ToNurbsCurve();
            // Element 0 is the joined right half. It starts at x = 0 on the top edge so that its
            // mirrored copy meets it there.
            Curve railOutline = Curve.JoinCurves(new Curve[] { line1, line2, cornerArcOut, topArcOut }, 0.1)[0];
            Curve mirrorOutline = railOutline.DuplicateCurve();
            // Mirroring in the world YZ plane flips x to -x, which produces the left half.
            mirrorOutline.Transform(Transform.Mirror(Plane.WorldYZ));

            return Curve.JoinCurves(new Curve[] { boardLine, railOutline, mirrorOutline }, 0.1);
        }

    }
}
