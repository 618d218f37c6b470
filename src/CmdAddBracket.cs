/*
 * Adds a Rhino command that builds a flat bracket plate in the corner where two picked surfaces
 * meet. RunCommand repeats the first pick so the user can change four integer sizes and a
 * Normal/Support type, each saved to settings at once. It then asks for an edge curve of the first
 * surface, the second surface and that surface's edge curve. createBracket intersects the surfaces
 * and runs two legs from the start of the intersection curve to the nearest points on the edges.
 * It cuts a round relief at the corner, squares off the leg ends, builds a planar brep from the
 * closed outline, moves it, and hands it to CmdDefinePart.defBrepAsCrv before deleting it.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;

namespace TalnoLor
{
    public class CmdAddBracket : Command
    {
        private static CmdAddBracket _instance;

        public CmdAddBracket()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        /// <summary>The only instance of this command.</summary>
        public static CmdAddBracket Instance => _instance;

        /// <returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "nsAddBracket";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Only the type index is seeded here. The four sizes are read from settings again at
            // the top of each loop pass, so a value changed through an option shows on the next
            // prompt.
            int bracketThickness, sideLength, endCutLen, ctRadius, typeListIndex = Properties.Settings.Default.bracketTypeIndex;
            ObjRef brp1 = null;

            // These strings are both the option labels and the type value passed to createBracket,
            // where a switch matches them. Their order must match the index stored in
            // bracketTypeIndex.
            string[] list = { "Normal", "Support" };

            GetObject getOption;
            ObjRef surfaceEdge1Obj, brp2, surfaceEdge2Obj;

            while (true)
            {
                // A new GetObject is built on each pass so the option labels show the values just
                // reloaded from settings.
                getOption = new GetObject();

                getOption.SetCommandPrompt("Select first part");
                getOption.AcceptNothing(false);
                getOption.GeometryFilter = ObjectType.Surface;

                bracketThickness = Properties.Settings.Default.BracketThickness;
                sideLength = Properties.Settings.Default.BracketSideLength;
                endCutLen = Properties.Settings.Default.BracketEndCutLength;
                ctRadius = Properties.Settings.Default.BracketCutoutRadius;

                getOption.AddOption("BracketThickness", bracketThickness.ToString(), false);
                getOption.AddOption("SideLength", sideLength.ToString(), false);
                getOption.AddOption("EndCutLength", endCutLen.ToString(), false);
                getOption.AddOption("CutoutRadius", ctRadius.ToString(), false);
                getOption.AddOptionList("Type", list, typeListIndex);

                var res = getOption.Get();

                if (res == GetResult.Option)
                {
                    // Rhino numbers command-line options from 1 in the order they were added, so
                    // cases 1 to 5 map to BracketThickness, SideLength, EndCutLength, CutoutRadius
                    // and Type.
                    switch (getOption.OptionIndex())
                    {
                        case 1:
                            // acceptNothing is true, so pressing Enter keeps the current value.
                            // Whatever value results is saved, and the loop shows the prompt
                            // again.
                            RhinoGet.GetInteger("BracketThickness", true, ref bracketThickness);
                            Properties.Settings.Default.BracketThickness = bracketThickness;
                            Properties.Settings.Default.Save();
                            break;

                        case 2:
                            RhinoGet.GetInteger("SideLength", true, ref sideLength);
                            Properties.Settings.Default.BracketSideLength = sideLength;
                            Properties.Settings.Default.Save();
                            break;

                        case 3:
                            RhinoGet.GetInteger("EndCutLength", true, ref endCutLen);
                            Properties.Settings.Default.BracketEndCutLength = endCutLen;
                            Properties.Settings.Default.Save();
                            break;

                        case 4:
                            RhinoGet.GetInteger("CutoutRadius", true, ref ctRadius);
                            Properties.Settings.Default.BracketCutoutRadius = ctRadius;
                            Properties.Settings.Default.Save();
                            break;

                        case 5:
                            // For a list option the chosen entry comes from the option itself, not
                            // from a separate prompt.
                            typeListIndex = getOption.Option().CurrentListOptionIndex;
                            Properties.Settings.Default.bracketTypeIndex = typeListIndex;
                            Properties.Settings.Default.Save();
                            break;
                    }
                }
                else if (res == GetResult.Object)
                {
                    brp1 = getOption.Object(0);
                    break;
                }
                else { break; }
            }

            if (brp1 == null) return Result.Failure;

            // The selection is cleared and the views redrawn before each of the next three picks,
            // so each prompt starts with nothing highlighted.
            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            var getObj1 = RhinoGet.GetOneObject("Select fist surface edge", false, ObjectType.Curve, out surfaceEdge1Obj);
            if (getObj1 != Result.Success) return getObj1;

            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            var getObj2 = RhinoGet.GetOneObject("Select second part", false, ObjectType.Surface, out brp2);
            if (getObj2 != Result.Success) return getObj2;

            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            var getObj3 = RhinoGet.GetOneObject("Select second surface edge", false, ObjectType.Curve, out surfaceEdge2Obj);
            if (getObj3 != Result.Success) return getObj3;

            // The type string is looked up from the saved index. Argument order follows
            // createBracket's signature, where ctRadius comes before endCutLen.
            createBracket(brp1.Surface(), brp2.Surface(), sideLength,
                ctRadius, endCutLen, bracketThickness,
                surfaceEdge1Obj.Curve(), surfaceEdge2Obj.Curve(), list[typeListIndex]);
            return Result.Success;

        }

        /// <summary>
        /// Builds the bracket outline in the plane of the two legs, adds it to the document as a
        /// planar brep, positions it and passes it on to CmdDefinePart. Every failure path shows or
        /// logs a message and returns without adding anything.
        /// </summary>
        private void createBracket(Surface srf1, Surface srf2, int sideLength, int ctRadius, int endCutLen, int bracketThickness, Curve srf1Edge, Curve srf2Edge, string type)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double tol = doc.ModelAbsoluteTolerance;

            Curve[] brp1Brp2Intersection;
            Point3d[] brp1Brp2PointIntersection;

            // Only the first curve of this intersection is used, and only for its midpoint, which
            // sets the final move.
            Intersection.SurfaceSurface(srf1, srf2, tol, out brp1Brp2Intersection, out brp1Brp2PointIntersection);
            if (brp1Brp2Intersection.Count() == 0)
            {
                csLogger.showMB("Surfaces not overlapping!");
                return;
            }

            var INT_crv = brp1Brp2Intersection[0];
            var INT_midPoint = INT_crv.PointAtNormalizedLength(0.5);

            Curve[] intsc1;
            Point3d[] intsc2;
            // The same intersection again. Its first curve replaces INT_crv, and that curve's
            // start point becomes the bracket corner.
            Intersection.SurfaceSurface(srf1, srf2, tol, out intsc1, out intsc2);
            if (intsc1.Count() == 0)
            {
                csLogger.log("SURFACE 1 IS NOT INTERSECTING WITH SURFACE 2!");
                return;
            }

            Curve coni = null, coni_vec = null;
            Point3d int_st;

            INT_crv = intsc1[0];

            int_st = INT_crv.PointAtStart;
            Point3d edge1_pt = new Point3d(), edge2_pt = new Point3d();

            double tempT1 = 0.0, tempT2 = 0.0;

            double t_temp;
            // The closest points on the two chosen edges set where each leg points from the
            // corner.
            srf1Edge.ClosestPoint(int_st, out t_temp);
            edge1_pt = srf1Edge.PointAt(t_temp);

            double t_temp2;
            srf2Edge.ClosestPoint(int_st, out t_temp2);
            edge2_pt = srf2Edge.PointAt(t_temp2);

            coni_vec = new Line(int_st, edge1_pt).ToNurbsCurve();

            if (type == "Support")
            {
                // Builds a 25-unit vector pointing from edge2_pt toward the corner. Example: a
                // corner at (0,0,0) and edge2_pt at (0,100,0) give (0,-100,0) scaled by 25/100,
                // that is (0,-25,0).
                Vector3d len = (int_st - edge2_pt) * (25 / (int_st - edge2_pt).Length);
                coni_vec.Translate(len);
                int_st.Transform(Transform.Translation(len));
                // The first leg and the corner move together, and the cutout radius grows by the
                // same 25 units.
                ctRadius = ctRadius + 25;
            }
            coni = new Line(int_st, edge2_pt).ToNurbsCurve();

            Curve side_1, side_2;
            side_1 = null;
            side_2 = null;

            // Whichever line has an end within tolerance of the corner becomes side_1. The other
            // line becomes side_2.
            if (int_st.DistanceTo(coni_vec.PointAtEnd) < tol || int_st.DistanceTo(coni_vec.PointAtStart) < tol)
            {
                side_1 = coni_vec;
                side_2 = coni;
            }
            else
            {
                side_1 = coni;
                side_2 = coni_vec;
            }

            Point3d pt1 = new Point3d();

            // Finds the point sideLength units along the leg, measured from the corner end.
            // Example: on a 200-unit leg starting at the corner, sideLength 50 gives normalized
            // length 0.25, which is 50 units out. If the corner is at the far end, 0.75 is used
            // instead.
            if (int_st.DistanceTo(side_1.PointAtStart) < tol) pt1 = side_1.PointAtNormalizedLength(sideLength / side_1.GetLength());
            else pt1 = side_1.PointAtNormalizedLength((side_1.GetLength() - sideLength) / side_1.GetLength());

            Point3d pt2 = new Point3d();

            if (int_st.DistanceTo(side_2.PointAtStart) < tol) pt2 = side_2.PointAtNormalizedLength(sideLength / side_2.GetLength());
            else pt2 = side_2.PointAtNormalizedLength((side_2.GetLength() - sideLength) / side_2.GetLength());

            // The plane through the corner and both leg points is the drawing plane for the circle
            // and the offsets.
            Plane rc_Plane = new Plane(int_st, pt1, pt2);

            Curve rc = new Circle(rc_Plane, int_st, ctRadius).ToNurbsCurve();

            Point3d rc_pt1 = new Point3d();
            Point3d rc_pt2 = new Point3d();

            // With no hit the circle does not reach side_1, which the message reports as a radius
            // that is too large.
            var tmpinc1 = Intersection.CurveCurve(rc, side_1, tol, tol);
            if (tmpinc1.Count == 0)
            {
                csLogger.showMB("Cutout radius too large!");
                return;
            }

            if (tmpinc1.Count == 1) rc_pt1 = tmpinc1[0].PointA;
            else
            {
                // With two hits, the one nearer pt1 is kept.
                if (tmpinc1[0].PointA.DistanceTo(pt1) < tmpinc1[1].PointA.DistanceTo(pt1)) rc_pt1 = tmpinc1[0].PointA;
                else rc_pt1 = tmpinc1[1].PointA;
            }

            var tmpinc2 = Intersection.CurveCurve(rc, side_2, tol, tol);
            if (tmpinc2.Count == 0)
            {
                csLogger.showMB("Cutout radius too large!");
                return;
            }

            if (tmpinc2.Count == 1) rc_pt2 = tmpinc2[0].PointA;
            else
            {
                // The hit on side_2 is also chosen by its distance to pt1.
                if (tmpinc2[0].PointA.DistanceTo(pt1) < tmpinc2[1].PointA.DistanceTo(pt1)) rc_pt2 = tmpinc2[0].PointA;
                else rc_pt2 = tmpinc2[1].PointA;
            }

            double temp1, temp2;
            rc.ClosestPoint(rc_pt1, out temp1);
            rc.ClosestPoint(rc_pt2, out temp2);

            // Splitting the closed circle at the two hit parameters gives two arcs. The shorter
            // arc, spanning the smaller angle between the legs, becomes the relief edge.
            var rc_split = rc.Split(new double[] { temp1, temp2 });

            Curve rc_split2 = null;

            if (rc_split[0].GetLength() < rc_split[1].GetLength()) rc_split2 = rc_split[0];
            else rc_split2 = rc_split[1];

            double bk1t0, bk1t1;
            side_1.ClosestPoint(rc_pt1, out bk1t0);
            side_1.ClosestPoint(pt1, out bk1t1);
            // Splitting the leg at the relief point and at pt1 gives three pieces when the relief
            // comes first. Index 1 is the middle piece. Example: a 300-unit leg with radius 20 and
            // sideLength 100 gives pieces 0–20, 20–100 and 100–300, so bk1 covers 20–100.
            var bk1_split = side_1.Split(new double[] { bk1t0, bk1t1 });
            Curve bk1 = bk1_split[1];


            double bk2t0, bk2t1;
            side_2.ClosestPoint(rc_pt2, out bk2t0);
            side_2.ClosestPoint(pt2, out bk2t1);
            var bk2_split = side_2.Split(new double[] { bk2t0, bk2t1 });
            Curve bk2 = bk2_split[1];

            Curve chamfer_line = new Line(pt1, pt2).ToNurbsCurve();
            Point3d cham_pt = chamfer_line.PointAtNormalizedLength(0.5);
            // The leg is offset both ways by endCutLen. The offset nearer the midpoint of the
            // pt1–pt2 chord is kept, which is the one on the side facing the other leg.
            Curve[] offsetCurve = bk1.Offset(rc_Plane, endCutLen, tol, CurveOffsetCornerStyle.None);
            Curve[] offsetCurve2 = bk1.Offset(rc_Plane, -endCutLen, tol, CurveOffsetCornerStyle.None);

            double ctPt1, ctPt2;
            offsetCurve[0].ClosestPoint(cham_pt, out ctPt1);
            offsetCurve2[0].ClosestPoint(cham_pt, out ctPt2);
            var dist1 = offsetCurve[0].PointAt(ctPt1).DistanceTo(cham_pt);
            var dist2 = offsetCurve2[0].PointAt(ctPt2).DistanceTo(cham_pt);
            Curve bk1_end = null;
            if (dist2 < dist1) bk1_end = offsetCurve2[0];
            else bk1_end = offsetCurve[0];

            double temp105;
            bk1_end.ClosestPoint(pt1, out temp105);
            // x100 runs from pt1 to its closest point on the kept offset. For a straight leg this
            // is a square end cut endCutLen long.
            Curve x100 = new Line(pt1, bk1_end.PointAt(temp105)).ToNurbsCurve();

            Curve[] offsetCurve3 = bk2.Offset(rc_Plane, endCutLen, tol, CurveOffsetCornerStyle.None);
            Curve[] offsetCurve4 = bk2.Offset(rc_Plane, -endCutLen, tol, CurveOffsetCornerStyle.None);

            double ctPt1_2, ctPt2_2;
            offsetCurve3[0].ClosestPoint(cham_pt, out ctPt1_2);
            offsetCurve4[0].ClosestPoint(cham_pt, out ctPt2_2);
            var dist1_2 = offsetCurve3[0].PointAt(ctPt1_2).DistanceTo(cham_pt);
            var dist2_2 = offsetCurve4[0].PointAt(ctPt2_2).DistanceTo(cham_pt);

            Curve bk2_end = null;
            if (dist2_2 < dist1_2) bk2_end = offsetCurve4[0];
            else bk2_end = offsetCurve3[0];
            double temp109;
            bk2_end.ClosestPoint(pt2, out temp109);

            Curve quad_1 = new Line(pt2, bk2_end.PointAt(temp109)).ToNurbsCurve();
            // x99 joins the outer ends of the two end cuts and closes the outline.
            Curve x99 = new Line(x100.PointAtEnd, quad_1.PointAtEnd).ToNurbsCurve();

            // The six pieces are joined into one loop, and joined_crv[0] is taken as the closed
            // boundary for the planar brep.
            Curve[] joined_crv = Curve.JoinCurves(new Curve[] { rc_split2, bk1, x100, x99, quad_1, bk2 }, tol);

            Brep[] planarBrps = Brep.CreatePlanarBreps(joined_crv[0], RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
            var mainBrep = doc.Objects.AddBrep(planarBrps[0]);


            switch (type)
            {
                case "Normal":
                    // Moves the plate from the intersection start to its midpoint. Example: an
                    // intersection from (0,0,0) to (400,0,0) moves it 200 along X.
                    doc.Objects.Transform(mainBrep, Transform.Translation(INT_midPoint - int_st), true);
                    break;

                case "Support":
                    INT_midPoint.Z = INT_midPoint.Z - 25;
                    // The midpoint is first lowered by 25 in Z. The plate then moves
                    // bracketThickness units opposite the corner-to-midpoint direction. Example: a
                    // difference of (200,0,0) and thickness 10 give (-10,0,0).
                    doc.Objects.Transform(mainBrep, Transform.Translation(-(INT_midPoint - int_st) * (bracketThickness / (INT_midPoint - int_st).Length)), true);
                    break;

                default:
                    break;
            }

            // autoDefCrvOri is raised and saved only for the defBrepAsCrv call, and the
            // CmdDefinePart static fields are set to a one-item list holding this brep.
            Properties.Settings.Default.autoDefCrvOri = true;
            Properties.Settings.Default.Save();
            CmdDefinePart.allBreps = new ObjRef[] { new ObjRef(mainBrep) };
            CmdDefinePart.brepIndex = 0;

            CmdDefinePart.defBrepAsCrv(mainBrep, doc, bracketThickness.ToString(), new ObjRef(mainBrep).Surface());

            // The plate brep is deleted after defBrepAsCrv has used it, and the flag is saved back
            // to false.
            doc.Objects.Delete(new ObjRef(mainBrep), true, true);
            Properties.Settings.Default.autoDefCrvOri = false;
            Properties.Settings.Default.Save();
        }
    }
}
