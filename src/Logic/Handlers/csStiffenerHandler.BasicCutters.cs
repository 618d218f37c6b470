/*
 * Builds solid cutter shapes for stiffener ends as Rhino Breps. Most methods read numbers from an
 * underscore-separated endType string and lay out a closed profile in the YZ plane (x = 0), with y
 * running along the stiffener height sH. Where a quarter-circle arc is part of the outline, it is
 * joined to a polyline before the loop is filled as a planar Brep. Each face is then offset to
 * both sides and capped into a solid with Brep.CreateFromOffsetFace. getBL04Brep, getBF40Brep,
 * getBF30Brep and getBF20Brep take no string, size themselves from the stiffener height, an angle
 * or constants, and thicken by 50 instead of 100.
 */
using Rhino.Geometry;
using System;
using System.CodeDom;
using System.Windows.Forms;

namespace TalnoLor.Logic.Handlers
{
    partial class csStiffenerHandler
    {
        /// <summary>
        /// Token 0 of endType is not read, and tokens 1 to 3 are xwidth, curveradius and cutWidth.
        /// With tokens 10, 5, 30 and sH = 100, the (y,z) outline runs (10,0), (30,0), slopes to
        /// (100,5), goes out to (120,5), down to (120,-20), across to (-20,-20), up to (-20,10) and
        /// in to (0,10).
        /// </summary>
        static Brep getPTypeCutterBrep(string endType, double sH)
        {
            // Parsing uses the invariant culture, so decimals need a dot. Too few tokens throws
            // IndexOutOfRangeException, and a non-number throws FormatException. The other
            // string-based methods parse the same way.
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, xwidth, 0), new Point3d(0, cutWidth, 0), new Point3d(0, sH, curveradius), new Point3d(0, sH + 20, curveradius), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, xwidth), new Point3d(0, 0, xwidth) });
            // This three-point arc runs from (y,z) (0,xwidth) through the 45° point (xwidth/√2,
            // xwidth/√2) to (xwidth,0). It is a quarter circle of radius xwidth about the origin,
            // and its ends meet the polyline's last and first points.
            Curve arc = new Arc(new Point3d(0, 0, xwidth), new Point3d(0, 0, 0) + new Point3d(0, xwidth / Math.Sqrt(2), xwidth / Math.Sqrt(2)), new Point3d(0, xwidth, 0)).ToNurbsCurve();

            // Only the first joined curve is used, so the arc and polyline must meet within 0.1
            // for it to be the closed loop that CreatePlanarBreps can fill.
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            // The offset is 100, bothSides is true and createSolid is true, so the planar face
            // becomes a closed solid that extends along X on both sides of the profile plane.
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }

        /// <summary>
        /// Tokens 1 to 3 are xwidth, cutWidth and curveRad. The polyline's first and last points
        /// are equal, so it is already closed and no arc or join is needed.
        /// </summary>
        static Brep getSTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            // The corner is cut by a straight 45° line instead of an arc. Its legs are outRad, so
            // its length is outRad·√2 = xwidth; for example, xwidth 10 gives legs of about 7.07.
            double outRad = xwidth / Math.Sqrt(2);
            double cutWidth = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double curveRad = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);

            // The point at y = sH + (sH − cutWidth), z = 2·curveRad continues the slope from
            // (cutWidth,0) to (sH,curveRad) for the same distance again. For example, cutWidth 30,
            // sH 100 and curveRad 5 reach z = 10 at y = 170.
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, cutWidth - outRad, 0), new Point3d(0, cutWidth, 0), new Point3d(0, sH, curveRad), new Point3d(0, sH + (sH - cutWidth), 2 * curveRad), new Point3d(0, sH + (sH - cutWidth), -20), new Point3d(0, -20, -20), new Point3d(0, -20, outRad), new Point3d(0, 0, outRad), new Point3d(0, outRad, 0), new Point3d(0, cutWidth - outRad, 0) });
            Curve cutC = cutCurve.ToNurbsCurve();
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }

        /// <summary>
        /// Only token 1 (cutWidth) is read, and sH does not affect the shape. The closed outline is
        /// a corner block down to -20 whose edge from (0,cutWidth) to (cutWidth,0) is a 45° chamfer
        /// with legs of cutWidth.
        /// </summary>
        static Brep getXTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double cutWidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, cutWidth, 0), new Point3d(0, cutWidth, -20), new Point3d(0, -20, -20), new Point3d(0, -20, cutWidth), new Point3d(0, 0, cutWidth), new Point3d(0, cutWidth, 0) });
            Curve cutC = cutCurve.ToNurbsCurve();
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }

        /// <summary>
        /// Tokens 1 to 3 are xwidth, curveradius and cutWidth. The outline is a rectangular notch
        /// up to y = curveradius and z = cutWidth, with its inner corner rounded by the arc.
        /// </summary>
        static Brep getZTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, curveradius, cutWidth - xwidth), new Point3d(0, curveradius, 0), new Point3d(0, sH + 20, 0), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, cutWidth), new Point3d(0, curveradius - xwidth, cutWidth) });
            // The arc's centre is (y,z) (curveradius − xwidth, cutWidth − xwidth) and its radius
            // is xwidth. For example, xwidth 5, curveradius 40 and cutWidth 30 put the centre at
            // (35,25), and the arc runs from (35,30) to (40,25).
            Curve arc = new Arc(new Point3d(0, curveradius - xwidth, cutWidth), new Point3d(0, curveradius - xwidth, cutWidth - xwidth) + new Point3d(0, xwidth / Math.Sqrt(2), xwidth / Math.Sqrt(2)), new Point3d(0, curveradius, cutWidth - xwidth)).ToNurbsCurve();

            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];

            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Tokens 1 to 4 are xwidth, curvRad, cutWidth and holeWidth.
        /// </summary>
        static Brep getZHTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curvRad = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);
            double holeWidth = double.Parse(split[4], System.Globalization.CultureInfo.InvariantCulture);

            // From the end of the rounded corner at (cutWidth, holeWidth − xwidth), the edge
            // slopes straight to (sH, curvRad) before running out to sH + 20.
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, cutWidth, holeWidth - xwidth), new Point3d(0, sH, curvRad), new Point3d(0, sH + 20, curvRad), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, holeWidth), new Point3d(0, cutWidth - xwidth, holeWidth) });
            // The rounded corner is centred at (cutWidth − xwidth, holeWidth − xwidth) with radius
            // xwidth, using the same construction as the Z profile.
            Curve arc = new Arc(new Point3d(0, cutWidth - xwidth, holeWidth), new Point3d(0, cutWidth - xwidth, holeWidth - xwidth) + new Point3d(0, xwidth / Math.Sqrt(2), xwidth / Math.Sqrt(2)), new Point3d(0, cutWidth, holeWidth - xwidth)).ToNurbsCurve();
            Curve CutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(CutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }

        /// <summary>
        /// Tokens 1 to 3 are xwidth, curvRad and cutWidth. From the arc's start, the edge drops to
        /// (cutWidth,0), then runs along z = 0 to sH + 20.
        /// </summary>
        static Brep getHRTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curvRad = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, xwidth, curvRad), new Point3d(0, cutWidth, 0), new Point3d(0, sH + 20, 0), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, xwidth + curvRad), new Point3d(0, 0, xwidth + curvRad) });
            // The arc is a quarter circle centred at (y,z) (0, curvRad) with radius xwidth, from
            // (xwidth, curvRad) to (0, curvRad + xwidth).
            Curve arc = new Arc(new Point3d(0, xwidth, curvRad), new Point3d(0, xwidth / Math.Sqrt(2), curvRad + xwidth / Math.Sqrt(2)), new Point3d(0, 0, curvRad + xwidth)).ToNurbsCurve();

            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }

        /// <summary>
        /// Token 1 is R1 and token 2 is xh2. h2 and h21 bound a flat bottom of width R1 centred at
        /// sH/2; for example, sH 100 and R1 10 give 45 and 55.
        /// </summary>
        static Brep getGTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double R1 = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double xh2 = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double h2 = sH / 2 - R1 / 2;
            double h21 = sH / 2 + R1 / 2;

            // Both sides rise to z = 3·xh2 over a run three times the distance from the flat
            // bottom to its nearer end of the 0..sH range. With the numbers above, they reach y =
            // -90 and y = 190, a symmetric V around the flat bottom.
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, -2 * h2, 3 * xh2), new Point3d(0, h2, 0), new Point3d(0, h21, 0), new Point3d(0, sH + 2 * (sH - h21), 3 * xh2), new Point3d(0, sH + 2 * (sH - h21), -20), new Point3d(0, -2 * h2, -20), new Point3d(0, -2 * h2, 3 * xh2) });
            Curve cutC = cutCurve.ToNurbsCurve();
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Only token 1 (curvRad) is read. The closed outline's top edge rises in a straight line
        /// from the origin to (sH, curvRad).
        /// </summary>
        static Brep getJHTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double curvRad = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, -20, 0), new Point3d(0, 0, 0), new Point3d(0, sH, curvRad), new Point3d(0, sH + 20, curvRad), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, 0) });
            Curve cutC = cutCurve.ToNurbsCurve();
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Tokens 1 and 2 are xwidth and curveradius, and there is no cutWidth. The edge runs
        /// straight from the arc's start (xwidth, curveradius) to (sH,0).
        /// </summary>
        static Brep getLTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, xwidth, curveradius), new Point3d(0, sH, 0), new Point3d(0, sH + 20, 0), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, xwidth + curveradius), new Point3d(0, 0, xwidth + curveradius) });
            // The arc is centred at (y,z) (0, curveradius) with radius xwidth, as in the HR
            // profile.
            Curve arc = new Arc(new Point3d(0, xwidth, curveradius), new Point3d(0, xwidth / Math.Sqrt(2), curveradius + xwidth / Math.Sqrt(2)), new Point3d(0, 0, curveradius + xwidth)).ToNurbsCurve();

            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Tokens 1 and 2 are xwidth and curveradius. The outline is a closed polyline that slopes
        /// from (xwidth,0) to (sH,curveradius) and continues the same slope to y = 2·sH − xwidth at
        /// z = 2·curveradius.
        /// </summary>
        static Brep getBTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, -20, 0), new Point3d(0, xwidth, 0), new Point3d(0, sH, curveradius), new Point3d(0, sH + (sH - xwidth), 2 * curveradius), new Point3d(0, sH + (sH - xwidth), -20), new Point3d(0, -20, -20), new Point3d(0, -20, 0) });
            Curve cutC = cutCurve.ToNurbsCurve();
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Tokens 1 and 2 are cutWidth and curveradius. The edge slopes from (cutWidth,0) to (sH,
        /// curveradius).
        /// </summary>
        static Brep getKTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double cutWidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);

            Polyline cutCurve = new Polyline(new[] { new Point3d(0, cutWidth, 0), new Point3d(0, sH, curveradius), new Point3d(0, sH + 20, curveradius), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, cutWidth), new Point3d(0, 0, cutWidth) });
            // The arc is a quarter circle of radius cutWidth about the origin, running from
            // (cutWidth,0) to (0,cutWidth).
            Curve arc = new Arc(new Point3d(0, cutWidth, 0), new Point3d(0, cutWidth / Math.Sqrt(2), cutWidth / Math.Sqrt(2)), new Point3d(0, 0, cutWidth)).ToNurbsCurve();
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Tokens 1 to 3 are xwidth, curveradius and cutWidth. Beyond the rounded corner, the
        /// outline steps along z = 0 to y = curveradius, up to z = cutWidth, then out to sH + 20.
        /// </summary>
        static Brep getTTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, xwidth, 0), new Point3d(0, curveradius, 0), new Point3d(0, curveradius, cutWidth), new Point3d(0, sH + 20, cutWidth), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, xwidth), new Point3d(0, 0, xwidth) });
            Curve arc = new Arc(new Point3d(0, xwidth, 0), new Point3d(0, xwidth / Math.Sqrt(2), xwidth / Math.Sqrt(2)), new Point3d(0, 0, xwidth)).ToNurbsCurve();
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Tokens 1 to 5 are xwidth, curveradius, cutWidth, cutWidth2 and holeWidth.
        /// </summary>
        static Brep getTHTypeCutterBrep(string endType, double sH)
        {
            string[] split = endType.Split('_');
            double xwidth = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            double curveradius = double.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth = double.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);
            double cutWidth2 = double.Parse(split[4], System.Globalization.CultureInfo.InvariantCulture);
            double holeWidth = double.Parse(split[5], System.Globalization.CultureInfo.InvariantCulture);

            // This is like the T outline, but the step slopes from (curveradius,0) to (cutWidth,
            // cutWidth2) before rising straight to z = holeWidth.
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, xwidth, 0), new Point3d(0, curveradius, 0), new Point3d(0, cutWidth, cutWidth2), new Point3d(0, cutWidth, holeWidth), new Point3d(0, sH + 20, holeWidth), new Point3d(0, sH + 20, -20), new Point3d(0, -20, -20), new Point3d(0, -20, xwidth), new Point3d(0, 0, xwidth) });
            Curve arc = new Arc(new Point3d(0, xwidth, 0), new Point3d(0, xwidth / Math.Sqrt(2), xwidth / Math.Sqrt(2)), new Point3d(0, 0, xwidth)).ToNurbsCurve();
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }
        /// <summary>
        /// Only token 1 (R1) is read, and no height is taken.
        /// </summary>
        static Brep getCTypeCutterBrep(string endType)
        {
            string[] split = endType.Split('_');
            double R1 = double.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, 0, R1), new Point3d(0, -20, R1), new Point3d(0, -20, -20), new Point3d(0, R1, -20), new Point3d(0, R1, 0) });
            Curve arc = new Arc(new Point3d(0, R1, 0), new Point3d(0, R1 / Math.Sqrt(2), R1 / Math.Sqrt(2)), new Point3d(0, 0, R1)).ToNurbsCurve();
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            // The Brep is made from this loop: a circle of radius R1 centred at the origin in the
            // world YZ plane, so the cutter is a disc thickened along X.
            cutC = new Circle(Plane.WorldYZ, Point3d.Origin, R1).ToNurbsCurve();
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 100, 0.1, true, true);
        }

        /// <summary>
        /// This profile lies in the XZ plane (y = 0), and its face is thickened by 50 along Y.
        /// </summary>
        static Brep getBL04Brep(double stiffenerHeight, int degree)
        {
            int x1 = 10;
            int x2 = 300;
            // degree is converted from degrees to radians before taking the tangent. The value
            // grows without bound as degree nears 90, which widens the outline accordingly.
            double tan = Math.Tan(degree * Math.PI / 180);
            // Heights up to and including 50 keep x1 at 10; anything above gives 20.
            if (stiffenerHeight > 50)
                x1 = 20;
            // The outline is a block from z = -20 to z = 300 with a V-shaped gap opening upward
            // from width x1 at z = 0, each side leaning out by degree. For example, degree 10 and
            // x1 10 give a half-width at z = 300 of 5 + 300·0.176 ≈ 57.9.
            Polyline cutCurve = new Polyline(new[] { new Point3d(-x1 / 2, 0, 0), new Point3d(-x1 / 2 - x2 * tan, 0, x2), new Point3d(-x1 / 2 - x2 * tan, 0, -20), new Point3d(x1 / 2 + x2 * tan, 0, -20), new Point3d(x1 / 2 + x2 * tan, 0, x2), new Point3d(x1 / 2, 0, 0), new Point3d(-x1 / 2, 0, 0) });
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutCurve.ToNurbsCurve(), 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 50, 0.1, true, true);
        }
        /// <summary>
        /// x1 is a quarter-circle radius picked from the stiffener height.
        /// </summary>
        static Brep getBF40Brep(double stiffenerHeight)
        {
            int x1;
            int x2 = 50;
            // The bounds are inclusive: a height of exactly 50 gives 15, exactly 100 gives 20, and
            // anything above 100 gives 30.
            if (stiffenerHeight <= 50)
                x1 = 15;
            else if (stiffenerHeight <= 100)
                x1 = 20;
            else
                x1 = 30;
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, x1, x2), new Point3d(0, x1, -20), new Point3d(0, -20, -20), new Point3d(0, -20, x2 + x1), new Point3d(0, 0, x2 + x1) });
            // The arc is centred at (y,z) (0, x2) = (0,50) with radius x1, so the rounded part
            // sits 50 above the origin.
            Curve arc = new Arc(new Point3d(0, x1, x2), new Point3d(0, x1 / Math.Sqrt(2), x2 + x1 / Math.Sqrt(2)), new Point3d(0, 0, x2 + x1)).ToNurbsCurve();
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 50, 0.1, true, true);
        }
        /// <summary>
        /// This uses the same height thresholds as getBF40Brep, but the quarter circle of radius x1
        /// is centred at the origin.
        /// </summary>
        static Brep getBF30Brep(double stiffenerHeight)
        {
            int x1;
            if (stiffenerHeight <= 50)
                x1 = 15;
            else if (stiffenerHeight <= 100)
                x1 = 20;
            else
                x1 = 30;
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, 0, x1), new Point3d(0, -20, x1), new Point3d(0, -20, -20), new Point3d(0, x1, -20), new Point3d(0, x1, 0) });
            // The arc bulges away from the origin, from (x1,0) to (0,x1), so the filled region
            // includes the quarter disc plus the margin down to -20.
            Curve arc = new Arc(new Point3d(0, x1, 0), new Point3d(0, x1 / Math.Sqrt(2), x1 / Math.Sqrt(2)), new Point3d(0, 0, x1)).ToNurbsCurve();
            Curve cutC = Curve.JoinCurves(new[] { cutCurve.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutC, 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 50, 0.1, true, true);
        }

        /// <summary>
        /// This is a fixed right-angled triangle thickened by 50; it takes no inputs.
        /// </summary>
        static Brep getBF20Brep()
        {
            // The hypotenuse from (28,-20) to (-20,28) is the line y + z = 8. It crosses the axes
            // at 8, so the triangle covers an 8 by 8 corner at the origin.
            Polyline cutCurve = new Polyline(new[] { new Point3d(0, -20, -20), new Point3d(0, 28, -20), new Point3d(0, -20, 28), new Point3d(0, -20, -20) });
            Brep[] cutbrep = Brep.CreatePlanarBreps(cutCurve.ToNurbsCurve(), 0.1);
            return Brep.CreateFromOffsetFace(cutbrep[0].Faces[0], 50, 0.1, true, true);
        }
    }
}
