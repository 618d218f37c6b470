/*
 * Builds flat outlines in the world XY plane (Z = 0) for several plate shapes around a stiffener
 * section, and cut-out solids that are positioned along a stiffener and cut from its Brep. Each
 * outline method joins lines, three-point arcs and polylines with a 0.1 tolerance, and sizes
 * everything from the section dimensions it receives. customCutoutUpdate loads the stiffener Brep
 * if given a Guid, asks getCustomCutoutSolids for one swept solid per cutout, splits the Brep with
 * them, and writes the result back into the active document. Two lookups turn short type codes
 * into underscore-separated format strings.
 */
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerHandler
    {
        /// <summary>
        /// Returns two closed curves. The first is a 20-unit-wide band around the left edge (x =
        /// -w1/2) and the top (y = h1), kept 1 unit clear of both edges, with radius-20 outer
        /// corners. The second is a stepped polygon on the right side. For example, w1=10, h1=100,
        /// w2=50, h2=10 gives a band from (-6,0) up to y=101, across to x=67 and out to y=122. The
        /// polygon is (6,0)-(6,89)-(46,89)-(46,101)-(67,101)-(67,0).
        /// </summary>
        internal static Curve[] getABCollarPlate(double w1, double h1, double w2, double h2)
        {
            Point3d p1 = new Point3d(-w1 / 2 - 1, 0, 0);
            Point3d p2 = new Point3d(-w1 / 2 - 1, h1 + 1, 0);
            Point3d p3 = new Point3d(-w1 / 2 + w2 + 22, h1 + 1, 0);
            Point3d p4 = new Point3d(-w1 / 2 + w2 + 22, h1 + 2, 0);
            // Adding (20/√2, 20/√2) to the corner centre gives the 45° point of a radius-20
            // quarter arc, which Arc needs as its middle point; p8 does the same for the left
            // corner.
            Point3d p5 = new Point3d(-w1 / 2 + w2 + 2, h1 + 2, 0) + new Point3d(20 / Math.Sqrt(2), 20 / Math.Sqrt(2), 0);
            Point3d p6 = new Point3d(-w1 / 2 + w2 + 2, h1 + 22, 0);
            Point3d p7 = new Point3d(-w1 / 2 - 2, h1 + 22, 0);
            Point3d p8 = new Point3d(-w1 / 2 - 2, h1 + 2, 0) + new Point3d(-20 / Math.Sqrt(2), 20 / Math.Sqrt(2), 0);
            Point3d p9 = new Point3d(-w1 / 2 - 22, h1 + 2, 0);
            Point3d p10 = new Point3d(-w1 / 2 - 22, 0, 0);

            // The order p4…p9 makes the polyline end where the first arc starts and start where
            // the last arc ends, so the pieces can join into one closed loop, which First() takes.
            Curve c1 = Curve.JoinCurves(new Curve[]{ new Polyline(new Point3d[] { p4, p3, p2, p1, p10, p9 }).ToNurbsCurve(),
                                                    new Arc(p4,p5,p6).ToNurbsCurve(),
                                                    new Line(p6,p7).ToNurbsCurve(),
                                                    new Arc(p7,p8,p9).ToNurbsCurve()}, 0.1
                                                    ).First();

            // The point variables are reused for the second outline. Its top edge from x = w2 -
            // w1/2 + 1 to w2 - w1/2 + 22 at y = h1 + 1 lies on the first outline's inner top edge.
            p1 = new Point3d(w1 / 2 + 1, 0, 0);
            p2 = new Point3d(w1 / 2 + 1, h1 - h2 - 1, 0);
            p3 = new Point3d(w2 - w1 / 2 + 1, h1 - h2 - 1, 0);
            p4 = new Point3d(w2 - w1 / 2 + 1, h1 + 1, 0);
            p6 = new Point3d(-w1 / 2 + w2 + 22, h1 + 1, 0);
            p10 = new Point3d(-w1 / 2 + w2 + 22, 0, 0);

            // Repeating p1 at the end closes the polyline.
            Curve c2 = new Polyline(new List<Point3d>() { p1, p2, p3, p4, p6, p10, p1 }).ToNurbsCurve();

            return new Curve[] { c1, c2 };
        }

        /// <summary>
        /// Maps an end type code to a format string that starts with the code itself and adds
        /// underscore-separated tokens. Matching is exact and case-sensitive, so "t" and "T"
        /// differ. Any unlisted code, including null, falls to the default.
        /// </summary>
        internal static string GetEndTypeFormat(string type)
        {
            switch (type)
            {
                case "A":
                    {
                        return "A";
                    }
                case "C":
                    {
                        return "C_R";
                    }
                case "T":
                    {
                        return "T_R_Y_X1";
                    }
                case "TH":
                    {
                        return "TH_R_Y_Y1_X_X1";
                    }
                case "K1":
                    {
                        return "K1_R_X";
                    }
                case "K":
                    {
                        return "K_R_X";
                    }
                case "B2":
                    {
                        return "B2_Y_A1";
                    }
                case "B1":
                    {
                        return "B1_Y_A1";
                    }
                case "B":
                    {
                        return "B_Y_X1";
                    }
                case "L1":
                    {
                        return "L1_R_X";
                    }
                case "L":
                    {
                        return "L_R_X";
                    }
                case "JH1":
                    {
                        return "JH1_X";
                    }
                case "JH":
                    {
                        return "JH_X";
                    }
                case "G1":
                    {
                        return "G1_Y1_A1";
                    }
                case "G2":
                    {
                        return "G2_Y_Y1_A1";
                    }
                case "G":
                    {
                        return "G_Y1_X1";
                    }
                case "HR":
                    {
                        return "HR_R_X_Y";
                    }
                case "ZH":
                    {
                        return "ZH_R_X_Y_X1";
                    }
                case "Z":
                    {
                        return "Z_R_Y_X1";
                    }
                case "X":
                    {
                        return "X_X";
                    }
                case "S":
                    {
                        return "S_S_Y_X1";
                    }
                case "P":
                    {
                        return "P_R_X1_Y";
                    }
                case "SJ":
                    {
                        return "SJ_S_X_Y_X1";
                    }
                case "SH":
                    {
                        return "SH_S_X_Y_X1";
                    }
                case "PJ":
                    {
                        return "PJ_R_X_Y1_X1";
                    }
                case "PH":
                    {
                        return "PH_R_X_Y_X1";
                    }
                case "E":
                    {
                        return "E_Y_X_Y1_X1";
                    }
                case "EC":
                    {
                        return "EC_Y_X_Y1_X1_R";
                    }
                case "EGC":
                    {
                        return "EGC_Y1_A1_R";
                    }
                // An empty string is the only result for an unknown code.
                default:
                    {
                        return "";
                    }
            }
        }

        /// <summary>
        /// Builds an outline in two parts. The inner part traces the section with a 2-unit
        /// clearance: a left side, a top edge, a rounded corner taken from a circle, a slanted
        /// edge, a radius-R fillet and a right side. The outer part adds chamfered feet, radius-5
        /// lower corners and radius-57 upper corners. Lengths a1 (30) and a2 (44) make the left and
        /// right margins differ.
        /// </summary>
        internal static Curve[] getHPCollarPlate(double stiffenerW, double stiffenerH)
        {
            // The record name uses default double formatting, so 200 and 10 give "HP-200x10" and a
            // fractional size keeps its decimals.
            ProfileTypes profile = DataAccessLayer.repoProfileType.GetRecordByName($"HP-{stiffenerW}x{stiffenerH}");
            double C = profile.hpC.Value;
            double R = profile.hpR.Value;
            double c1 = 32;
            double c2 = 57;
            double l = 8;
            double r1 = 5;
            double r2 = 2;
            double a1 = 30;
            double a2 = 44;
            double e1 = 25;
            double e2 = 30;
            Curve c_L1 = new Line(new Point3d(-stiffenerW / 2 - r2, l, 0), new Point3d(-stiffenerW / 2 - r2, stiffenerH + r2, 0)).ToNurbsCurve();
            Curve c_L2 = new Line(new Point3d(-stiffenerW / 2 - r2, stiffenerH + r2, 0), new Point3d(C - R, stiffenerH + r2, 0)).ToNurbsCurve();
            // The circle's top point (C - R, stiffenerH + r2) is the end of c_L2, so the top edge
            // meets it tangentially.
            Circle circle = new Circle(Plane.WorldXY, new Point3d(C - R, stiffenerH - R, 0), R + r2);
            // A vertical line from (C + r2, stiffenerH) downward, 2·(C + r2) long, is turned 60°
            // clockwise about the circle centre to form the slanted edge.
            Curve c_L3_tmp = new Line(new Point3d(C + r2, stiffenerH, 0), new Point3d(C + r2, stiffenerH - 2 * (C + r2), 0)).ToNurbsCurve();
            c_L3_tmp.Transform(Transform.Rotation(-(Math.PI / 3), Vector3d.ZAxis, circle.Center));
            Curve c_L4 = new Line(new Point3d(stiffenerW / 2 + r2, 0, 0), new Point3d(stiffenerW / 2 + r2, stiffenerH + r2, 0)).ToNurbsCurve();
            c_L4.ClosestPoint(new Point3d(stiffenerW / 2 + r2, 0, 0), out double param1);
            c_L3_tmp.ClosestPoint(c_L3_tmp.PointAtStart, out double param2);
            // The fillet picks the sides of c_L4 and of the slanted line using parameters near the
            // bottom of c_L4 and the start of the slanted line.
            Arc arc_A1 = Curve.CreateFillet(c_L4, c_L3_tmp, R, param1, param2);
            Curve circle_crv1 = circle.ToNurbsCurve();
            circle_crv1.ClosestPoint(c_L2.PointAtEnd, out double param3);
            c_L3_tmp.ClosestPoint(circle.Center, out double param4);
            circle_crv1.ClosestPoint(c_L3_tmp.PointAt(param4), out double param5);
            // Splitting the closed circle at the top tangent point and at the foot of the
            // perpendicular from its centre to the slanted line gives two arcs. The shorter one is
            // the rounded corner that is kept.
            Curve[] c_tmp = circle_crv1.Split(new double[] { param3, param5 });
            Curve temp = c_tmp[0];
            if (c_tmp[0].GetLength() > c_tmp[1].GetLength()) temp = c_tmp[1];
            temp.ClosestPoint(arc_A1.EndPoint, out double param6);
            // A straight piece links the corner arc to the fillet, so the inner loop has no gap
            // when joined.
            Curve c_L = new Line(temp.PointAt(param6), arc_A1.EndPoint).ToNurbsCurve();
            Curve c_L5 = new Line(arc_A1.StartPoint, new Point3d(stiffenerW / 2 + r2, l, 0)).ToNurbsCurve();
            // Starting at (stiffenerW/2 + r2, l), this chain goes round the section and ends at
            // (-stiffenerW/2 - r2, l), where the outer polylines attach.
            Curve c_out = Curve.JoinCurves(new Curve[] { c_L5, arc_A1.ToNurbsCurve(), c_L, temp, c_L2, c_L1 }, 0.1)[0];
            // From each foot of the inner loop, the bottom goes down an l-by-l chamfer to y = 0,
            // runs outward, rises by another chamfer to y = l, and stops r1 short of the outer
            // side.
            Curve c_L5_1 = new Polyline(new Point3d[] { new Point3d(-stiffenerW / 2 - r2, l, 0), new Point3d(-stiffenerW / 2 - r2 - l, 0, 0), new Point3d(-stiffenerW / 2 - a1 + l, 0, 0), new Point3d(-stiffenerW / 2 - a1, l, 0), new Point3d(-stiffenerW / 2 - a1 - e1 + r1, l, 0) }).ToNurbsCurve();
            Curve c_L6_1 = new Polyline(new Point3d[] { new Point3d(stiffenerW / 2 + r2, l, 0), new Point3d(stiffenerW / 2 + r2 + l, 0, 0), new Point3d(stiffenerW / 2 + a2 - l, 0, 0), new Point3d(stiffenerW / 2 + a2, l, 0), new Point3d(stiffenerW / 2 + a2 + e1 - r1, l, 0) }).ToNurbsCurve();
            Curve c_arc1_1 = new Arc(new Point3d(-stiffenerW / 2 - a1 - e1 + r1, l, 0), new Point3d(-stiffenerW / 2 - a1 - e1 + r1, l + r1, 0) + new Point3d(-r1 / Math.Sqrt(2), -r1 / Math.Sqrt(2), 0), new Point3d(-stiffenerW / 2 - a1 - e1, l + r1, 0)).ToNurbsCurve();
            Curve c_arc2_1 = new Arc(new Point3d(stiffenerW / 2 + a2 + e1 - r1, l, 0), new Point3d(stiffenerW / 2 + a2 + e1 - r1, l + r1, 0) + new Point3d(r1 / Math.Sqrt(2), -r1 / Math.Sqrt(2), 0), new Point3d(stiffenerW / 2 + a2 + e1, l + r1, 0)).ToNurbsCurve();
            Curve c_L8_1 = new Line(new Point3d(-stiffenerW / 2 - a1 - e1, l + r1, 0), new Point3d(-stiffenerW / 2 - a1 - e1, stiffenerH + e2 + e1 - c2, 0)).ToNurbsCurve();
            Curve c_L9_1 = new Line(new Point3d(stiffenerW / 2 + a2 + e1, l + r1, 0), new Point3d(stiffenerW / 2 + a2 + e1, stiffenerH + e2 + e1 - c2, 0)).ToNurbsCurve();
            // The upper corners are quarter arcs of radius c2 centred c2 in from the outer sides
            // and the top edge at y = stiffenerH + e2 + e1.
            Curve c_arc3_1 = new Arc(new Point3d(-stiffenerW / 2 - a1 - e1, stiffenerH + e2 + e1 - c2, 0), new Point3d(-stiffenerW / 2 - a1 - e1 + c2, stiffenerH + e2 + e1 - c2, 0) + new Point3d(-c2 / Math.Sqrt(2), c2 / Math.Sqrt(2), 0), new Point3d(-stiffenerW / 2 - a1 - e1 + c2, stiffenerH + e2 + e1, 0)).ToNurbsCurve();
            Curve c_arc4_1 = new Arc(new Point3d(stiffenerW / 2 + a2 + e1, stiffenerH + e2 + e1 - c2, 0), new Point3d(stiffenerW / 2 + a2 + e1 - c2, stiffenerH + e2 + e1 - c2, 0) + new Point3d(c2 / Math.Sqrt(2), c2 / Math.Sqrt(2), 0), new Point3d(stiffenerW / 2 + a2 + e1 - c2, stiffenerH + e2 + e1, 0)).ToNurbsCurve();
            Curve c_L9_1_1 = new Line(new Point3d(-stiffenerW / 2 - a1 - e1 + c2, stiffenerH + e2 + e1, 0), new Point3d(stiffenerW / 2 + a2 + e1 - c2, stiffenerH + e2 + e1, 0)).ToNurbsCurve();
            // This returns whatever JoinCurves produces, normally one closed curve, but the array
            // can hold more if pieces fail to join within 0.1.
            return Curve.JoinCurves(new Curve[] { c_out, c_L5_1, c_L6_1, c_arc1_1, c_arc2_1, c_L8_1, c_L9_1, c_arc3_1, c_arc4_1, c_L9_1_1 }, 0.1);
        }

        /// <summary>
        /// Subtracts the stiffener's custom cutouts from its Brep. With a non-empty Guid, the Brep
        /// is read from that document object, inputBrep is ignored, and the object is replaced with
        /// the split Brep. With Guid.Empty, inputBrep is split and only returned. The input comes
        /// back unchanged when there are no cutouts or no solids.
        /// </summary>
        internal static Brep customCutoutUpdate(csStiffener stiffener, Guid stiffenerGuid, Brep inputBrep = null)
        {
            Brep srfTopPanel = inputBrep;

            if (stiffenerGuid != Guid.Empty) srfTopPanel = new ObjRef(stiffenerGuid).Brep();

            // Custom cutout update

            if (stiffener.customCutouts == null) return srfTopPanel;
            // A null or empty cutout list returns before any solids are built, because
            // getCustomCutoutSolids iterates the list without a null check.
            if (stiffener.customCutouts.Count == 0) return srfTopPanel;

            List<Brep> limberSolids = getCustomCutoutSolids(stiffener, false);
            if (limberSolids.Count == 0) return srfTopPanel;

            // The Brep is split with the solids in the fromDiagram = false placement, which
            // follows the part surface normal.
            Brep split_Brep = splitStiffenerWithLimbers(srfTopPanel, limberSolids);

            if (stiffenerGuid != Guid.Empty)
            {
                // OnDelete is detached while the object is replaced, so the replacement does not
                // reach that handler through DeleteRhinoObject; it is attached again right after.
                RhinoDoc.DeleteRhinoObject -= csEventHandler.OnDelete;
                RhinoDoc.ActiveDoc.Objects.Replace(stiffenerGuid, split_Brep);
                RhinoDoc.DeleteRhinoObject += csEventHandler.OnDelete;
            }
            return split_Brep;
        }

        internal static List<Brep> getCustomCutoutSolids(csStiffener stiffener, bool fromDiagram = false)
        {
            var doc = RhinoDoc.ActiveDoc;
            List<Brep> breps = new List<Brep>();
            foreach (csStiffenerCustomCutout cutout in stiffener.customCutouts)
            {
                // The cutout centre is projected onto the sweep curve, so a centre off the curve
                // still yields a point on it.
                stiffener.rawSweepCurve.ClosestPoint(cutout.Center, out double sweepParam);
                Curve dirL = new Line(new Point3d(0, 0, 0), new Point3d(stiffener.width1 * 8, 0, 0)).ToNurbsCurve();

                Curve trueLimberCrv;
                if (cutout.Type == "Limber")
                {
                    trueLimberCrv = getCustomCutoutLimberSolid(cutout);
                }
                else
                {
                    // Convert.ToInt32 rounds the radius to the nearest integer, with halves going
                    // to the even neighbour (2.5 becomes 2).
                    trueLimberCrv = getLimberSolidShapeT2(Convert.ToInt32(cutout.Radius));
                }

                // The code takes the first sweep result and caps its open ends to make a closed
                // solid.
                Brep limberSolid = Brep.CreateFromSweep(dirL, trueLimberCrv, true, 0.1)[0].CapPlanarHoles(0.1);

                // Moving by -4·width1 centres the 8·width1-long solid on the origin, so it reaches
                // 4·width1 either side of the placement point.
                limberSolid.Translate(new Vector3d(new Point3d(-(stiffener.width1 * 4), 0, 0)));
                var pt = stiffener.rawSweepCurve.PointAt(sweepParam);
                var tan = stiffener.rawSweepCurve.TangentAt(sweepParam);

                stiffener.onPartBrepSurface.ClosestPoint(pt, out double s1, out double s2);
                // The surface normal at the point, turned 90° about the curve tangent, gives a
                // direction across the stiffener. The solid's length (world X) is laid along it,
                // and its profile's Y axis follows the normal.
                Vector3d n = stiffener.onPartBrepSurface.NormalAt(s1, s2);
                Vector3d xdir = new Vector3d(n);
                xdir.Rotate(Math.PI / 2, tan);
                // In diagram mode the normal is ignored. The profile's Y axis becomes the tangent
                // turned 90° about world Z, and the length axis becomes world Z.
                if (fromDiagram)
                {
                    n = new Vector3d(tan);
                    n.Rotate(Math.PI / 2, Vector3d.ZAxis);
                    xdir = Vector3d.ZAxis;
                }
                // The Plane constructor makes the second vector perpendicular to the first. Its
                // normal, xdir × n, then lies along the tangent when n is at right angles to it.
                Plane pln = new Plane(pt, xdir, n);

                Brep duplicate = limberSolid.DuplicateBrep();
                duplicate.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln));
                breps.Add(duplicate);
            }
            return breps;

        }

        /// <summary>
        /// Returns a closed rounded rectangle in the world YZ plane, centred on the origin. It is
        /// width wide in Z, and its Y range is -height to +height, so it is 2·height tall. Corner
        /// radius is radius. For example, width=40, height=20, radius=5 gives straight edges at Z =
        /// ±20 and Y = ±20, with corners ending 5 in from each.
        /// </summary>
        private static Curve getCustomCutoutLimberSolid(csStiffenerCustomCutout cutout)
        {
            double width = cutout.Width;
            double height = cutout.Height;
            double radius = cutout.Radius;
            double a = (width - 2 * radius) / 2;
            double b = (height - 2 * radius) / 2;

            // Each corner arc runs from the end of one straight edge, through the 45° point on its
            // radius circle, to the start of the next edge. The order goes clockwise from the
            // upper left.
            Point3d pt1 = new Point3d(0, height - radius, -width / 2);
            Point3d pt2 = new Point3d(0, height - radius, -width / 2 + radius) + new Point3d(0, radius / Math.Sqrt(2), -radius / Math.Sqrt(2));
            Point3d pt3 = new Point3d(0, height, -width / 2 + radius);
            Point3d pt4 = new Point3d(0, height, width / 2 - radius);
            Point3d pt5 = new Point3d(0, height - radius, width / 2 - radius) + new Point3d(0, radius / Math.Sqrt(2), radius / Math.Sqrt(2));
            Point3d pt6 = new Point3d(0, height - radius, width / 2);
            Point3d pt7 = new Point3d(0, -height + radius, width / 2);
            Point3d pt8 = new Point3d(0, -height + radius, width / 2 - radius) + new Point3d(0, -radius / Math.Sqrt(2), radius / Math.Sqrt(2));
            Point3d pt9 = new Point3d(0, -height, width / 2 - radius);
            Point3d pt10 = new Point3d(0, -height, -width / 2 + radius);
            Point3d pt11 = new Point3d(0, -height + radius, -width / 2 + radius) + new Point3d(0, -radius / Math.Sqrt(2), -radius / Math.Sqrt(2));
            Point3d pt12 = new Point3d(0, -height + radius, -width / 2);

            // The eight pieces meet end to end, so joining gives one closed curve, which [0]
            // takes.
            return Curve.JoinCurves(
                new Curve[] { new Arc(pt1, pt2, pt3).ToNurbsCurve(),
                          new Line(pt3,pt4).ToNurbsCurve(),
                          new Arc(pt4,pt5,pt6).ToNurbsCurve(),
                          new Line(pt6,pt7).ToNurbsCurve(),
                          new Arc(pt7,pt8,pt9).ToNurbsCurve(),
                          new Line(pt9,pt10).ToNurbsCurve(),
                          new Arc(pt10,pt11, pt12).ToNurbsCurve(),
                          new Line(pt12,pt1).ToNurbsCurve() }
                , 0.1)[0];
        }

        /// <summary>
        /// Builds a closed half outline on the positive-X side and mirrors it across the YZ plane,
        /// returning both halves. The section is centred vertically on the origin and cleared by 1
        /// unit. A notch of width girderWidth/2 + 1 drops girderHeight below it and has a fillet
        /// whose radius grows with girderHeight.
        /// </summary>
        internal static Curve[] getTBCollarPlate(double stiffenerWidth, double stiffenerHeight, double girderHeight, double girderWidth)
        {
            // The radius is 2.5 below 25, then steps up by band, with each lower bound inclusive.
            // The result then gains 1, so girderHeight=45 gives 6 + 1 = 7 and girderHeight=100
            // gives 13.
            double extraFilletRadius = 2.5;

            if (25 <= girderHeight && girderHeight < 30)
            {
                extraFilletRadius = 3.50;
            }
            else if (30 <= girderHeight && girderHeight < 40)
            {
                extraFilletRadius = 5;
            }
            else if (40 <= girderHeight && girderHeight < 50)
            {
                extraFilletRadius = 6;
            }
            else if (50 <= girderHeight && girderHeight < 60)
            {
                extraFilletRadius = 7;
            }
            else if (60 <= girderHeight && girderHeight < 65)
            {
                extraFilletRadius = 8;
            }
            else if (65 <= girderHeight && girderHeight < 80)
            {
                extraFilletRadius = 9;
            }
            else if (80 <= girderHeight && girderHeight < 100)
            {
                extraFilletRadius = 10;
            }
            else if (100 <= girderHeight)
            {
                extraFilletRadius = 12;
            }

            extraFilletRadius = extraFilletRadius + 1;

            double girderExtra = 1;
            double cutoutWidth = 30;
            double filletRadius = 15;

            // The outer edge reaches stiffenerWidth/2 + 45 (fillet 15 plus cutout 30). The bottom
            // lies at -stiffenerHeight/2 - girderHeight.
            Line l1 = new Line(new Point3d(girderWidth/2 + girderExtra, -stiffenerHeight/2 - girderHeight, 0), new Point3d(stiffenerWidth / 2 + filletRadius + cutoutWidth , -stiffenerHeight / 2 - girderHeight, 0));
            Line l2 = new Line(new Point3d(stiffenerWidth / 2 + filletRadius + cutoutWidth, -stiffenerHeight / 2 - girderHeight, 0), new Point3d(stiffenerWidth / 2 + filletRadius + cutoutWidth, stiffenerHeight / 2, 0));
            // The quarter arc of radius 45, centred on the section's top corner (stiffenerWidth/2,
            // stiffenerHeight/2), rounds the outer top corner down to the centre line x = 0.
            Arc a1 = new Arc(new Point3d(stiffenerWidth / 2 + filletRadius + cutoutWidth, stiffenerHeight / 2, 0), new Point3d(stiffenerWidth / 2, stiffenerHeight / 2, 0) + new Point3d((filletRadius + cutoutWidth) / Math.Sqrt(2), (filletRadius + cutoutWidth) / Math.Sqrt(2), 0), new Point3d(stiffenerWidth / 2, stiffenerHeight / 2 + filletRadius + cutoutWidth, 0));
            Line l3 = new Line(new Point3d(stiffenerWidth / 2 , stiffenerHeight / 2 + filletRadius + cutoutWidth, 0), new Point3d(0,stiffenerHeight / 2 + filletRadius + cutoutWidth, 0));
            Line l4 = new Line(new Point3d(0, stiffenerHeight / 2 + filletRadius + cutoutWidth, 0), new Point3d(0, stiffenerHeight / 2+ girderExtra, 0));
            Line l5 = new Line(new Point3d(0, stiffenerHeight / 2 + girderExtra, 0), new Point3d(stiffenerWidth / 2 + girderExtra, stiffenerHeight / 2 + girderExtra, 0));
            Line l6 = new Line(new Point3d(stiffenerWidth / 2 + girderExtra, stiffenerHeight / 2 + girderExtra, 0), new Point3d(stiffenerWidth / 2 + girderExtra, -stiffenerHeight/2 -girderExtra, 0));
            Line l7 = new Line(new Point3d(stiffenerWidth/2 + girderExtra, -stiffenerHeight/2 - girderExtra, 0), new Point3d(girderWidth / 2 + girderExtra + extraFilletRadius, -stiffenerHeight / 2 - girderExtra, 0));
            // This arc is centred below and right of the notch corner, so it bows into the notch
            // instead of cutting into the plate. It needs girderWidth/2 + 1 + extraFilletRadius to
            // lie right of stiffenerWidth/2 + 1 for l7 to run outward.
            Arc a2 = new Arc(new Point3d(girderWidth / 2 + girderExtra + extraFilletRadius, -stiffenerHeight / 2 - girderExtra, 0), new Point3d(girderWidth / 2 + girderExtra + extraFilletRadius, -stiffenerHeight / 2 - girderExtra - extraFilletRadius, 0) + new Point3d(-extraFilletRadius/Math.Sqrt(2), extraFilletRadius / Math.Sqrt(2), 0), new Point3d(girderWidth / 2 + girderExtra, -stiffenerHeight / 2 - girderExtra - extraFilletRadius, 0));
            Line l8 = new Line(new Point3d(girderWidth / 2 + girderExtra, -stiffenerHeight / 2 - girderExtra - extraFilletRadius, 0), new Point3d(girderWidth / 2 + girderExtra, -stiffenerHeight/2 - girderHeight, 0));

            Curve cr = Curve.JoinCurves(new Curve[] { l1.ToNurbsCurve(), l2.ToNurbsCurve(), a1.ToNurbsCurve(), l3.ToNurbsCurve(), l4.ToNurbsCurve(), l5.ToNurbsCurve(), l6.ToNurbsCurve(), l7.ToNurbsCurve(), a2.ToNurbsCurve(), l8.ToNurbsCurve() }, 0.1)[0];
            // Mirroring across WorldYZ sends x to -x and leaves Y and Z as they are, giving the
            // matching left half along the shared edge at x = 0.
            Plane plane = Plane.WorldYZ;
            Curve mirrorCrv = cr.DuplicateCurve();
            mirrorCrv.Transform(Transform.Mirror(plane));
            return new Curve[] { cr, mirrorCrv };
        }

        /// <summary>
        /// Returns a closed outline symmetric about the Y axis. It surrounds the section with a
        /// 2-unit clearance, has 60-unit sides and radius-60 top corners, and has two 2-by-2
        /// chamfered recesses along the bottom between 4 and 28 units out from the slot.
        /// </summary>
        internal static Curve[] getFBCollarPlateType2(double stiffenerW, double stiffenerH)
        {
            // The outer sides start at y = 2, not 0, and pt19 repeats pt1, so the polyline passes
            // that point twice before rising to pt2.
            Point3d pt1 = new Point3d(-stiffenerW / 2 - 60, 2, 0);
            Point3d pt2 = new Point3d(-stiffenerW / 2 - 60, stiffenerH, 0);
            Point3d pt3 = new Point3d(-stiffenerW / 2, stiffenerH, 0) + new Point3d(-60 / Math.Sqrt(2), 60 / Math.Sqrt(2), 0);
            Point3d pt4 = new Point3d(-stiffenerW / 2, stiffenerH + 60, 0);
            Point3d pt5 = new Point3d(stiffenerW / 2, stiffenerH + 60, 0);
            Point3d pt6 = new Point3d(stiffenerW / 2, stiffenerH, 0) + new Point3d(60 / Math.Sqrt(2), 60 / Math.Sqrt(2), 0);
            Point3d pt7 = new Point3d(stiffenerW / 2 + 60, stiffenerH, 0);
            Point3d pt8 = new Point3d(stiffenerW / 2 + 60, 2, 0);
            Point3d pt9 = new Point3d(stiffenerW / 2 + 30, 2, 0);
            // The recess bottom at y = 0 runs from stiffenerW/2 + 4 to stiffenerW/2 + 28. Chamfers
            // up to y = 2 link it to the 2-unit ledges on either side.
            Point3d pt10 = new Point3d(stiffenerW / 2 + 28, 0, 0);
            Point3d pt11 = new Point3d(stiffenerW / 2 + 4, 0, 0);
            Point3d pt12 = new Point3d(stiffenerW / 2 + 2, 2, 0);
            Point3d pt13 = new Point3d(stiffenerW / 2 + 2, stiffenerH + 2, 0);
            Point3d pt14 = new Point3d(-stiffenerW / 2 - 2, stiffenerH + 2, 0);
            Point3d pt15 = new Point3d(-stiffenerW / 2 - 2, 2, 0);
            Point3d pt16 = new Point3d(-stiffenerW / 2 - 4, 0, 0);
            Point3d pt17 = new Point3d(-stiffenerW / 2 - 28, 0, 0);
            Point3d pt18 = new Point3d(-stiffenerW / 2 - 30, 2, 0);
            Point3d pt19 = new Point3d(-stiffenerW / 2 - 60, 2, 0);

            // The polyline runs from the right top pt7 round the bottom to the left top pt2. The
            // two arcs and the top line close it from pt2 back to pt7.
            Polyline c1 = new Polyline(new Point3d[] {pt7,pt8,pt9,pt10,pt11,pt12,pt13,pt14,pt15,pt16,pt17,pt18,pt19,pt1,pt2});
            Arc a1 = new Arc(pt2,pt3,pt4);
            Line l1 = new Line(pt4,pt5);
            Arc a2 = new Arc(pt5,pt6,pt7);

            return Curve.JoinCurves(new Curve[] { c1.ToNurbsCurve(),a1.ToNurbsCurve(),l1.ToNurbsCurve(),a2.ToNurbsCurve()},0.1);
        }

        /// <summary>
        /// Maps a cutout type code to a format string that starts with the code. Collar cutouts and
        /// other cutouts use separate tables, and unknown or null codes give an empty string.
        /// </summary>
        internal static string GetCutoutTypeFormat(string type, bool isCollar)
        {
            // When isCollar is true, the second table is never used, so a collar "D" returns ""
            // and not "D_R_X".
            if (isCollar)
                switch (type)
                {
                    case "A":
                        {
                            return "A_R1_R2_L_X";
                        }
                    default:
                        {
                            return "";
                        }
                }
            switch (type)
            {
                case "D":
                    {
                        return "D_R_X";
                    }
                case "L2":
                    {
                        return "L2_R1_R2_R3_X_A";
                    }
                case "FB3":
                    {
                        return "FB3_X1_X2_R1";
                    }
                case "BP1":
                    {
                        return "BP1_R1_R2_X";
                    }
                default:
                    {
                        return "";
                    }
            }
        }
    }

}
