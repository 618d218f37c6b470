/*
 * Builds a planar intercostal plate at one frame station by cutting three Breps with the YZ plane
 * at x = fNo and assembling an outline from the section curves. genIntercostal picks, from each
 * joined section, the segment nearest the midpoint of the first two sections' centroids. It
 * extends the first two segments to meet the third, adds angled flanges from their far ends up to
 * an offset of the third at distance h, and joins the eight pieces into one curve. The outline
 * becomes a planar face split by circles of radius r1 and r2, and its first face is added to the
 * document. The joined outline is returned, or null when a plane cut fails or a section does not
 * join into one curve.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.Geometry.Intersect;

namespace TalnoLor
{
    class csFrameInterCostal
    {

        /// <summary>
        /// Returns the curve whose nearest point lies closest to pt, or null for an empty array.
        /// The running minimum is passed to ClosestPoint as its distance limit, so later curves
        /// only report a hit when they could beat the current best. On a tie, the earlier curve
        /// stays.
        /// </summary>
        public Curve closestcurve(Curve[] curves, Point3d pt)         // closest curve to a point pt
        {
            double mindist = double.MaxValue;
            Point3d closestpt = Point3d.Unset;
            double t;
            Curve hitc = null;
            foreach (Curve curve in curves)
            {
                if (curve.ClosestPoint(pt, out t, mindist))
                {
                    Point3d closest = curve.PointAt(t);
                    double dt = closest.DistanceTo(pt);
                    if (dt < mindist)
                    {
                        mindist = dt;
                        closestpt = closest;
                        hitc = curve;
                    }
                }
            }

            return hitc;
        }

        public static Curve[] genIntercostal(double fNo, Brep b1, Brep b2, Brep b3, 
            short r1, int h, double d1, double alpha, short r2, short r3)
        {

            RhinoDoc doc = RhinoDoc.ActiveDoc;

            var ms = new MemoryStream();


            Plane p1 = Plane.WorldYZ;
            Vector3d vect1 = new Vector3d(fNo, 0, 0);
            // Moves the world YZ plane along X to x = fNo, the section station.
            p1.Translate(vect1);

            Curve[] plc1, plc2, plc3;
            Point3d[] pti1, pti2, pti3;
            bool isplc1 = Intersection.
                BrepPlane(b1, p1, doc.ModelAbsoluteTolerance, out plc1, out pti1);
            bool isplc2 = Intersection.
                BrepPlane(b2, p1, doc.ModelAbsoluteTolerance, out plc2, out pti2);
            bool isplc3 = Intersection.
               BrepPlane(b3, p1, doc.ModelAbsoluteTolerance, out plc3, out pti3);

            // Every Brep must be cut by the plane, otherwise nothing is built.
            if (!(isplc1 && isplc2 && isplc3))
            {
                csLogger.showMB("something went wrong, check");
                return null;
            }

            List<Curve> fullcurvelist = new List<Curve>();   // full curve list of intercostal

            //
            // div list ...
            // div fr-1--------0*fr-0----------------------0-0------fr1--------------0**fr2
            // div par     1 2       3                    4  5  2   6              7  8   9
            //
            //
            List<Brep> surfdiv = new List<Brep>();
            List<Brep> surfdivoff = new List<Brep>();

            List<Curve> curvelist = new List<Curve>();           //div list
            List<Curve> splitcurvelist = new List<Curve>();      // circles splitting the intercostal face

            Curve[] jplc1 = Curve.JoinCurves(plc1);
            Curve[] jplc2 = Curve.JoinCurves(plc2);
            Curve[] jplc3 = Curve.JoinCurves(plc3);

            // Each section must join into exactly one curve, so that its segments and its centroid
            // refer to a single outline.
            if (jplc1.Length == 1 && jplc2.Length == 1 && jplc3.Length == 1)
            {
                Curve[] d1Curves = jplc1[0].DuplicateSegments();
                Curve[] d2Curves = jplc2[0].DuplicateSegments();
                Curve[] d3Curves = jplc3[0].DuplicateSegments();

                Point3d p1Centroid = AreaMassProperties.Compute(jplc1[0], doc.ModelAbsoluteTolerance).Centroid;
                Point3d p2Centroid = AreaMassProperties.Compute(jplc2[0], doc.ModelAbsoluteTolerance).Centroid;
                // The midpoint of the first two centroids is the reference point. It picks the
                // facing segment of each section and later sets the side toward which plc3 is
                // offset.
                Point3d cen = (p1Centroid + p2Centroid) / 2;

                csFrameInterCostal iCostal = new csFrameInterCostal();

                Curve cc1 = iCostal.closestcurve(d1Curves, cen);       
                Curve cc2 = iCostal.closestcurve(d2Curves, cen);         
                Curve cc3 = iCostal.closestcurve(d3Curves, cen);         

                // plc is divider, part2
                plc1[0] = cc1;
                plc2[0] = cc2;
                plc3[0] = cc3;
                curvelist.Add(plc1[0]);           // div List fr-1
                curvelist.Add(plc2[0]);           // div List 0
                curvelist.Add(plc3[0]);           // div List fr1

                // curve node switch long curve to be intercostal
                Vector3d v1 = new Vector3d(0, 0, 500);

                //================ part5 - div 3 && 4 ============
                Point3d cp1, cp;
                // cp is the point on plc1 nearest plc3. The end of plc1 that cp sits closer to is
                // the end extended toward plc3, and the other end, ps, becomes the flange start.
                plc3[0].ClosestPoints(plc1[0], out cp1, out cp);

                Point3d ps;
                Point3d pend;
                Point3d p1start;
                Curve curx;
                Curve curCS;
                Circle c1;
                double tinsl;
                if (cp.DistanceTo(plc1[0].PointAtStart) < cp.DistanceTo(plc1[0].PointAtEnd))                 //div 3
                {
                    ps = plc1[0].PointAtEnd;
                    p1start = plc1[0].PointAtStart;

                    // The 40-unit straight extension must reach plc3, since insl[0] is read
                    // without a check. Trimming from that hit to the far end leaves plc1 running
                    // right up to plc3.
                    curx = plc1[0].Extend(CurveEnd.Start, 40, CurveExtensionStyle.Line);
                    CurveIntersections insl = Intersection.CurveCurve(curx, plc3[0], doc.ModelAbsoluteTolerance, doc.ModelAbsoluteTolerance);
                    curCS = curx.Trim(insl[0].ParameterA, curx.Domain[1]);          //div 3

                    // The parameter on plc3 is kept for cutting the middle piece of plc3 later.
                    tinsl = insl[0].ParameterB;
                    // A circle of radius r1 at the joint is later used to split the plate.
                    c1 = new Circle(Plane.WorldYZ, insl[0].PointA, r1);
                }
                //else div4
                else        //cp == plc[0].PointAtEnd div 4 
                {
                    ps = plc1[0].PointAtStart;
                    p1start = plc1[0].PointAtEnd;

                    curx = plc1[0].Extend(CurveEnd.End, 40, CurveExtensionStyle.Line);
                    CurveIntersections insl = Intersection.CurveCurve(curx, plc3[0], doc.ModelAbsoluteTolerance, doc.ModelAbsoluteTolerance);
                    curCS = curx.Trim(curx.Domain[0], insl[0].ParameterA);          //div4

                    tinsl = insl[0].ParameterB;
                    c1 = new Circle(Plane.WorldYZ, insl[0].PointA, r1);
                    doc.Objects.AddCircle(c1);

                }

                surfdiv.Add(Brep.CreatePlanarBreps(c1.ToNurbsCurve(), doc.ModelAbsoluteTolerance)[0]);
                splitcurvelist.Add(c1.ToNurbsCurve());

                // The flange steps d1 along Y toward the side where plc2 lies, and the slanted leg
                // leans the same way. For example, with alpha = 30, rotating (0, 0, 500) by -30
                // degrees about X gives about (0, 250, 433).
                if ((plc1[0].PointAtStart.Y - plc2[0].PointAtStart.Y) < 0)
                {
                    pend = ps + new Point3d(0, d1, 0);
                    v1.Rotate(-alpha * (Math.PI / 180), Vector3d.XAxis);
                }
                else
                {
                    pend = ps + new Point3d(0, -d1, 0);
                    v1.Rotate(alpha * (Math.PI / 180), Vector3d.XAxis);
                }

                // A circle of radius r2 marks the flange start at the far end of plc1.
                Circle c2 = new Circle(Plane.WorldYZ, ps, r2);
                surfdiv.Add(Brep.CreatePlanarBreps(c2.ToNurbsCurve(), doc.ModelAbsoluteTolerance)[0]);
                splitcurvelist.Add(c2.ToNurbsCurve());

                Line l1 = new Line(ps, pend);
                fullcurvelist.Add(l1.ToNurbsCurve());
                // This overload takes a direction, so l2 runs 500 units from pend along v1.
                Line l2 = new Line(pend, v1);

                doc.Views.Redraw();

                // ============================ interCS ===========
                Curve[] toffset = plc3[0].
                    Offset(cen, Vector3d.XAxis, h, doc.ModelAbsoluteTolerance, CurveOffsetCornerStyle.None);

                // toffset is plc3 shifted by h within the section plane toward cen. The slanted
                // leg must cross it within its 500 units, and cs1 keeps the part of the leg from
                // pend to that crossing.
                CurveIntersections ip1 = Intersection.CurveCurve(l2.ToNurbsCurve(), toffset[0], doc.ModelAbsoluteTolerance, doc.ModelAbsoluteTolerance);

                Curve cs1 = l2.ToNurbsCurve().Trim(l2.ToNurbsCurve().Domain[0], ip1[0].ParameterA);
                fullcurvelist.Add(cs1);

                plc3[0].ClosestPoints(plc2[0], out cp1, out cp);

                // Makes the same end choice as for plc1, now for plc2 against plc3, using
                // conditional expressions.
                bool atStart2 = cp.DistanceTo(plc2[0].PointAtStart) < cp.DistanceTo(plc2[0].PointAtEnd);
                Point3d ps2 = atStart2 ? plc2[0].PointAtEnd : plc2[0].PointAtStart;
                p1start = atStart2 ? plc2[0].PointAtStart : plc2[0].PointAtEnd;

                Curve cur2 = plc2[0].Extend(atStart2 ? CurveEnd.Start : CurveEnd.End, 40, CurveExtensionStyle.Line);
                CurveIntersections ins2 = Intersection.CurveCurve(cur2, plc3[0], doc.ModelAbsoluteTolerance, doc.ModelAbsoluteTolerance);

                Curve curCS2;
                if (atStart2)                 //div 5
                {
                    curCS2 = cur2.Trim(ins2[0].ParameterA, cur2.Domain[1]);
                }
                else                                            //div 6
                {
                    curCS2 = cur2.Trim(cur2.Domain[0], ins2[0].ParameterA);
                }

                double tins2 = ins2[0].ParameterB;
                Circle c3 = new Circle(Plane.WorldYZ, ins2[0].PointA, r1);

                surfdiv.Add(Brep.CreatePlanarBreps(c3.ToNurbsCurve(), doc.ModelAbsoluteTolerance)[0]);
                splitcurvelist.Add(c3.ToNurbsCurve());

                fullcurvelist.Add(curCS);            // div4 then div5
                fullcurvelist.Add(curCS2);
                
                // Trim is given the smaller parameter first. The piece of plc3 between the two
                // joints closes the outline between the two extended curves.
                if (tinsl > tins2)
                {
                    cur2 = plc3[0].Trim(tins2, tinsl);
                }
                else
                {
                    cur2 = plc3[0].Trim(tinsl, tins2);
                }
                fullcurvelist.Add(cur2);            // partfr0

                v1 = new Vector3d(0, 0, 500);
                // The Y test is mirrored, so this flange steps toward plc1, opposite to the first
                // flange, and its leg leans the same way as its step.
                if ((plc2[0].PointAtStart.Y - plc1[0].PointAtStart.Y) < 0)
                {
                    pend = ps2 + new Point3d(0, d1, 0);
                    v1.Rotate(-alpha * (Math.PI / 180), Vector3d.XAxis);
                }
                else
                {
                    pend = ps2 + new Point3d(0, -d1, 0);
                    v1.Rotate(alpha * (Math.PI / 180), Vector3d.XAxis);
                }

                Circle cSup = new Circle(Plane.WorldYZ, ps2, r2);     // support big circle div 9
                surfdiv.Add(Brep.CreatePlanarBreps(cSup.ToNurbsCurve(), doc.ModelAbsoluteTolerance)[0]);
                splitcurvelist.Add(cSup.ToNurbsCurve());

                Line lx1 = new Line(ps2, pend);             // div 7
                fullcurvelist.Add(lx1.ToNurbsCurve());
                Line lx2 = new Line(pend, v1);            // div 8

                CurveIntersections ip2 = Intersection.CurveCurve(lx2.ToNurbsCurve(), toffset[0], doc.ModelAbsoluteTolerance, doc.ModelAbsoluteTolerance);

                Curve cs2 = lx2.ToNurbsCurve().Trim(lx2.ToNurbsCurve().Domain[0], ip2[0].ParameterA);
                fullcurvelist.Add(cs2);


                // =============================== part6 ========================
                Curve cs3;
                // cs3 is the stretch of the offset curve between the two leg crossings, with its
                // parameters sorted for Trim. It closes the outline on the offset side.
                if (ip1[0].ParameterB > ip2[0].ParameterB)
                {
                    cs3 = toffset[0].Trim(ip2[0].ParameterB, ip1[0].ParameterB);
                }
                else
                {
                    cs3 = toffset[0].Trim(ip1[0].ParameterB, ip2[0].ParameterB);
                }
                fullcurvelist.Add(cs3);

                //========================================== middle beam ==========================


                Curve[] joinb = Curve.JoinCurves(fullcurvelist);
                // The eight pieces must join into one closed planar curve, and only the first
                // joined curve is used.
                Brep[] bx1 = Brep.CreatePlanarBreps(joinb[0], doc.ModelAbsoluteTolerance);


                foreach (Brep wb in surfdiv)
                {
                    // Each circular disk is offset by 10 on both sides into a solid.
                    Brep newwb = Brep.CreateFromOffsetFace(wb.Faces[0], 10, doc.ModelAbsoluteTolerance, true, true);
                    surfdivoff.Add(newwb);
                }

                double tol = doc.ModelAbsoluteTolerance;
                // The circles cut the plate at the joints and at the flange starts. The first face
                // of the split result is taken as the plate and added to the document.
                Brep xxx = bx1[0].Faces[0].Split(splitcurvelist, tol);

                Brep xxxface = xxx.Faces[0].DuplicateFace(true);

                List<Curve> newlc = new List<Curve>();

                newlc.Add(Curve.JoinCurves(xxxface.DuplicateEdgeCurves(true))[0]);

                csLogger.log("InterCostal generated.");
                doc.Objects.AddBrep(xxxface);
                Curve[] rc = joinb;

                doc.Views.Redraw();

                // The returned value is the joined outline, not the split face.
                return rc;
            }
            else        //p1Curves.Length > 1 or == 0 -> no
            {
                csLogger.showMB("something went wrong, check");

                return null;
            }



        }

    }
}
