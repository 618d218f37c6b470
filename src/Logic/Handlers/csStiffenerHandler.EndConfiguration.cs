/*
 * Builds solid cutter Breps for the start end (x = 0) of stiffeners from an end-type string whose
 * '_'-separated fields, from index 1 on, are parsed as invariant-culture numbers. Each builder
 * draws a closed outline, in the YZ plane or, for the E-family main cutter, in the XZ plane. It
 * turns that outline into a planar Brep and thickens the face on both sides into a solid with
 * Brep.CreateFromOffsetFace. The EG and EC builders also make a quarter-circle aid solid and
 * combine it with the main cutter through splits and MergeBreps; EC does this through
 * GetMergeOfNotIntFaces. The methods share no state, but E, EC and EG read the active document's
 * angle tolerance, so a Rhino document must be open.
 */
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerHandler
    {
        #region  EndConfiguration
        /// <summary>
        /// for starting side of stiffeners which are J type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getJH1TypeCutterBrep(string endType, double sH)
        {
            // Field 1 is the outline's z height at y = 0. A missing field throws
            // IndexOutOfRangeException and a non-numeric one throws FormatException from
            // double.Parse.
            string[] splittedEndType = endType.Split('_');
            double firstLocationCoeff = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            // Closed YZ outline: a straight slope from (y 0, z f) down to (y sH, z 0), with
            // 20-unit margins beyond y = sH, before y = 0 and below z = 0. With f = 30 and sH =
            // 150 the slope drops 30 over 150, and everything under it down to z = -20 belongs to
            // the cutter.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(0,  - 20, firstLocationCoeff),
                    new Point3d(0,  0  , firstLocationCoeff),
                    new Point3d(0,  sH, 0 ),
                    new Point3d(0,  sH + 20, 0 ),
                    new Point3d(0,  sH + 20, - 20 ),
                    new Point3d(0,  - 20  , - 20 ),
                    new Point3d(0,  - 20, firstLocationCoeff)
                });

            Curve paCrv = geoDlk.ToNurbsCurve();
            // Index 0 assumes CreatePlanarBreps returned at least one Brep for the closed curve.
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            // The face lies in the YZ plane, so offsetting it 100 on both sides gives a solid
            // spanning x = -100 to 100 around the stiffener end.
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);

            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are L type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getL1TypeCutterBrep(string endType, double sH)
        {
            string[] splittedEndType = endType.Split('_');
            // Field 1 is the circle radius and field 2 is the z of its centre on the y = 0 axis.
            double radious = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double offMeasure = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            Circle circle = new Circle(Plane.WorldYZ, new Point3d(0, 0, offMeasure), radious);
            Curve curve = circle.ToNurbsCurve();
            // param1 is the circle point nearest (0, sH, 0), where the ray from the centre towards
            // that point meets the circle. param2 is the circle's top point (0, 0, offMeasure +
            // radious), which lies exactly on the circle.
            curve.ClosestPoint(new Point3d(0, sH, 0), out double param1);
            curve.ClosestPoint(new Point3d(0, 0, offMeasure + radious), out double param2);

            // The circle is split at both points into two arcs. The arc nearer the midpoint of
            // their chord is kept, which is the shorter arc between the top point and the point
            // facing (0, sH, 0).
            Point3d mPoint = (curve.PointAt(param1) + curve.PointAt(param2)) / 2;
            Curve[] subCrvs = curve.Split(new double[] { param1, param2 });
            subCrvs[0].ClosestPoint(mPoint, out double sdas);
            subCrvs[1].ClosestPoint(mPoint, out double wdaw);
            Curve protCrv = subCrvs[0].PointAt(sdas).DistanceTo(mPoint) < subCrvs[1].PointAt(wdaw).DistanceTo(mPoint) ? subCrvs[0] : subCrvs[1];

            // The outline runs from the arc's lower end straight to (sH, 0), 20 beyond y = sH,
            // down to z = -20, back to y = -20, up to the circle top's height and across to y = 0.
            // The kept arc closes it, so the corner near the origin follows the circle.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    curve.PointAt(param1),
                    new Point3d(0, sH, 0 ),
                    new Point3d(0, sH + 20, 0 ),
                    new Point3d(0, sH + 20, -20 ),
                    new Point3d(0, -20  , -20 ),
                    new Point3d(0, -20 ,offMeasure + radious),
                    new Point3d(0, 0 ,offMeasure + radious),
                });

            // The polyline and arc must join into one closed curve; only the first joined curve is
            // passed to CreatePlanarBreps.
            Curve paCrv = Curve.JoinCurves(new Curve[] { geoDlk.ToNurbsCurve(), protCrv }, 0.1)[0];
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);

            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are EG type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getEGCTypeCutterBrep(string endType, double sW, double sMaxW)
        {
            string[] splittedEndType = endType.Split('_');
            // Field 1 is the flat width of the notch across X, field 2 the flank angle in degrees,
            // and field 3 the radius of the quarter circle at the origin corner.
            double offMeasure = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double Angle = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double circleDiameter = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);


            // The aid outline in YZ is open. The arc from (r, 0) through (r/√2, r/√2) to (0, r)
            // closes it, giving a quarter disk of radius circleDiameter at the origin plus a
            // 20-wide strip at y between -20 and 0.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(0, circleDiameter, 0 ),
                    new Point3d(0, -20  , 0 ),
                    new Point3d(0, -20 ,circleDiameter),
                    new Point3d(0, 0 ,circleDiameter),
                });

            Arc arc = new Arc(new Point3d(0, circleDiameter, 0), new Point3d(0, circleDiameter / Math.Sqrt(2), circleDiameter / Math.Sqrt(2)), new Point3d(0, 0, circleDiameter));
            Curve pcrv = arc.ToNurbsCurve();
            Curve paCrv = Curve.JoinCurves(new Curve[] { geoDlk.ToNurbsCurve(), pcrv },0.1)[0];
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalGTypeAidCut = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);

            // txTsl is the length of each sloped flank. With offMeasure 30 and Angle 45, the
            // flanks start at x = ±15 on z = 0 and end near x = ±297.8, z ≈ 282.8, while the base
            // lies at z = -20.
            double txTsl = 400;
            // The outline lies in the XZ plane (y = 0): a flat bottom of width offMeasure centred
            // on x = 0, two flanks rising outward at Angle, vertical drops to z = -20 and the
            // base, closed at (-offMeasure/2, 0, 0).
            Polyline baCurve = new Polyline(new Point3d[] {
                new Point3d(-(offMeasure/2),0,0),
                new Point3d(offMeasure/2,0,0),
                new Point3d(offMeasure/2 + txTsl * Math.Cos(Math.PI * Angle/180),0,txTsl * Math.Sin(Math.PI * Angle/180)),
                new Point3d(offMeasure/2 + txTsl * Math.Cos(Math.PI * Angle/180),0,-20),
                new Point3d(-(offMeasure/2)- txTsl * Math.Cos(Math.PI * Angle/180),0,-20),
                new Point3d(-(offMeasure/2)- txTsl * Math.Cos(Math.PI * Angle/180),0,txTsl * Math.Sin(Math.PI * Angle/180)),
                new Point3d(-(offMeasure/2),0,0)
            });

            Curve curve = baCurve.ToNurbsCurve();
            // Simplify can merge collinear segments (for example when Angle is 0) and returns null
            // if it cannot simplify, so the original curve is kept in that case.
            Curve simpedCurve = curve.Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
            if (simpedCurve != null) curve = simpedCurve;

            Brep[] curveBrep = Brep.CreatePlanarBreps(curve, 0.1);
            // This face lies in XZ, so the 200 offset on both sides extends the main cutter along
            // Y.
            Brep cutterPart = Brep.CreateFromOffsetFace(curveBrep[0].Faces[0], 200, 0.1, true, true);

            // The aid solid is cut by the main cutter, the pieces are ordered by total edge
            // length, and the second shortest is kept. The split must yield at least two pieces.
            Brep[] splitBrep1 = orjinalGTypeAidCut.Split(cutterPart, 0.1);
            Brep res = splitBrep1.OrderBy(r => r.Edges.Sum(c => c.GetLength())).ToArray()[1];
            List<Brep> aidBReps = new List<Brep>() { res };
            // The main cutter is split by the kept aid piece and its fragment with the most edge
            // curves is kept. The two Breps are then merged into one result.
            cutterPart = cutterPart.Split(res, 0.1).OrderBy(r => r.DuplicateEdgeCurves().Length).Last();
            aidBReps.Add(cutterPart);
            Brep mergedCutter =Brep.MergeBreps(aidBReps, 0.1);
            return mergedCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are B1 type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getB1TypeCutterBrep(string endType, double stiffenerHeight)
        {
            string[] splittedEndType = endType.Split('_');
            // Field 1 is the length of the flat step along Y from y = 0, and field 2 is the rising
            // angle in degrees.
            double offMeasure = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double Angle = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);

            double txTsl = 400;
            // YZ outline: flat along z = 0 from y = -20 to offMeasure, then a 400-long slope at
            // Angle, then down to z = -20 and back. With offMeasure 40 and Angle 30, the slope
            // ends at y ≈ 386.4, z = 200.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(0, -20 , 0 ),
                    new Point3d(0, offMeasure ,0),
                    new Point3d(0, offMeasure + txTsl * Math.Cos(Math.PI * Angle/180) , txTsl * Math.Sin(Math.PI * Angle/180)),
                    new Point3d(0, offMeasure + txTsl * Math.Cos(Math.PI * Angle/180),-20),
                    new Point3d(0, -20 ,-20),
                    new Point3d(0, -20 , 0 ),
                });

            Curve paCrv = geoDlk.ToNurbsCurve();
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);

            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are G1 type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getG1TypeCutterBrep(string endType, double sH, double cutterHeight)
        {
            string[] splittedEndType = endType.Split('_');
            double offMeasure = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double Angle = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);

            // The flat of width offMeasure is centred on mid-height, so sH 200 and offMeasure 40
            // give a flat from y = 80 to y = 120.
            double firstPointCoeff = sH / 2 - offMeasure / 2;
            double secondPointCoeff = sH / 2 + offMeasure / 2;

            double txTsl = 400;
            // YZ outline: the flat at z = 0, 400-long flanks rising outward at Angle from both
            // ends, vertical drops to z = -20 and the base between them.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(0, secondPointCoeff , 0 ),
                    new Point3d(0, secondPointCoeff + txTsl * Math.Cos(Math.PI * Angle/180) , txTsl * Math.Sin(Math.PI * Angle/180)),
                    new Point3d(0, secondPointCoeff + txTsl * Math.Cos(Math.PI * Angle/180),-20),
                    new Point3d(0, firstPointCoeff - txTsl * Math.Cos(Math.PI * Angle/180),-20),
                    new Point3d(0, firstPointCoeff - txTsl * Math.Cos(Math.PI * Angle/180), txTsl * Math.Sin(Math.PI * Angle/180)),
                    new Point3d(0, firstPointCoeff ,0),
                    new Point3d(0, secondPointCoeff , 0 ),
                });

            Curve paCrv = geoDlk.ToNurbsCurve();
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            // Unlike the other YZ cutters, this one is thickened by the caller's cutterHeight on
            // both sides instead of 100.
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], cutterHeight, 0.1, true, true);

            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are E type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getETypeCutterBrep(string endType, double sW, double sMaxW)
        {
            string[] splittedEndType = endType.Split('_');
            // Fields are read out of order. Field 1 (a) is the x offset of the first bend on z =
            // 0, field 2 (b) the z of the second bend, field 3 (c) its x offset, and field 4 (d)
            // the z at the far end sMaxW. All x offsets count from x = -sW/2.
            double shortSideTopWeldLocation = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double maxSideTopWeldLocation = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);
            double maxSideBottomWeldLocation = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double shortSideBottomWeldLocation = double.Parse(splittedEndType[4], CultureInfo.InvariantCulture);

            // Left extension: when field 1 is 0, the outline starts on the edge and the segment
            // towards (c, b) is continued backwards by twice its vector. Otherwise the start is
            // pushed 40 further out along -X.
            Point3d sideExtention = 2 * (shortSideTopWeldLocation == 0 ? new Point3d(maxSideTopWeldLocation, 0, maxSideBottomWeldLocation) : new Point3d(20, 0, 0));

            // The right extension continues the last segment (sMaxW - c, d - b) by twice its
            // vector. A zero X component is replaced by c - a, and a zero Z component is replaced
            // by b.
            double rightSideXLocation = sMaxW - maxSideTopWeldLocation == 0 ? maxSideTopWeldLocation - shortSideTopWeldLocation : sMaxW - maxSideTopWeldLocation;
            double rightSideZLocation = shortSideBottomWeldLocation - maxSideBottomWeldLocation == 0 ? maxSideBottomWeldLocation : shortSideBottomWeldLocation - maxSideBottomWeldLocation;
            Point3d topExtention = 2 * new Point3d(rightSideXLocation, 0, rightSideZLocation);
            // Both ends then drop by three times the extension's length to close the outline.
            // Example with sW 100, sMaxW 100, a 10, b 20, c 60, d 20: the start is at (-90, 0) and
            // the bends at (-40, 0), (10, 20) and (50, 20). Since d - b is 0, topExtention is (80,
            // 40), ending at (130, 60), and the drop is ≈ 268.3.
            Point3d SubtractionPoint = new Point3d(0, 0, new Vector3d(topExtention).Length * 3);
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(new Point3d(-(sW/2), 0, 0) - sideExtention),
                    new Point3d(-(sW/2) + shortSideTopWeldLocation, 0, 0),
                    new Point3d(-(sW/2)+maxSideTopWeldLocation, 0, maxSideBottomWeldLocation),
                    new Point3d(-(sW/2) + sMaxW, 0, shortSideBottomWeldLocation),
                    new Point3d(new Point3d(-(sW/2) + sMaxW, 0, shortSideBottomWeldLocation) + topExtention),
                    new Point3d(new Point3d(-(sW/2) + sMaxW, 0, shortSideBottomWeldLocation) + topExtention - SubtractionPoint),
                    new Point3d(new Point3d(new Point3d(-(sW / 2), 0, 0) - sideExtention) - SubtractionPoint),
                    new Point3d(new Point3d(-(sW /2), 0, 0) - sideExtention),
                });

            Curve curve = geoDlk.ToNurbsCurve();
            Curve simpedCurve = curve.Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
            if (simpedCurve != null) curve = simpedCurve;
            Brep[] curveBrep = Brep.CreatePlanarBreps(curve, 0.1);
            // The outline lies in XZ, so the 200 offset on both sides extends the cutter along Y.
            Brep cutterPart = Brep.CreateFromOffsetFace(curveBrep[0].Faces[0], 200, 0.1, true, true);
            return cutterPart;
        }

        /// <summary>
        /// for starting side of stiffeners which are EC type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getECTypeCutterBrep(string endType, double sW, double sMaxW)
        {
            string[] splittedEndType = endType.Split('_');
            // The fields match the E type, plus field 5, the radius of the quarter circle at the
            // origin corner.
            double radious = double.Parse(splittedEndType[5], CultureInfo.InvariantCulture);
            double shortSideTopWeldLocation = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double maxSideTopWeldLocation = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);
            double maxSideBottomWeldLocation = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double shortSideBottomWeldLocation = double.Parse(splittedEndType[4], CultureInfo.InvariantCulture);


            // The aid outline has the same shape as in the EG builder: a quarter disk of radius
            // radious at the origin in YZ plus a 20-wide strip at negative y, thickened 100 each
            // way along X.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(0, radious, 0 ),
                    new Point3d(0, -20  , 0 ),
                    new Point3d(0, -20 ,radious),
                    new Point3d(0, 0 ,radious),
                });

            Arc arc = new Arc(new Point3d(0, radious, 0), new Point3d(0, radious / Math.Sqrt(2), radious / Math.Sqrt(2)), new Point3d(0, 0, radious));
            Curve pcrv = arc.ToNurbsCurve();
            Curve paCrv = Curve.JoinCurves(new Curve[] { geoDlk.ToNurbsCurve(), pcrv }, 0.1)[0];
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalGTypeAidCut = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);



            // From here the main cutter repeats the E-type outline with the same extension and
            // drop rules, thickened 200 each way along Y.
            Point3d sideExtention = 2 * (shortSideTopWeldLocation == 0 ? new Point3d(maxSideTopWeldLocation, 0, maxSideBottomWeldLocation) : new Point3d(20, 0, 0));

            double rightSideXLocation = sMaxW - maxSideTopWeldLocation == 0 ? maxSideTopWeldLocation - shortSideTopWeldLocation : sMaxW - maxSideTopWeldLocation;
            double rightSideZLocation = shortSideBottomWeldLocation - maxSideBottomWeldLocation == 0 ? maxSideBottomWeldLocation : shortSideBottomWeldLocation - maxSideBottomWeldLocation;
            Point3d topExtention = 2 * new Point3d(rightSideXLocation, 0, rightSideZLocation);
            Point3d SubtractionPoint = new Point3d(0, 0, new Vector3d(topExtention).Length * 3);
            Polyline eshape = new Polyline(new Point3d[] {
                    new Point3d(new Point3d(-(sW / 2), 0, 0) - sideExtention),
                    new Point3d(-(sW / 2) + shortSideTopWeldLocation, 0, 0),
                    new Point3d(-(sW / 2) + maxSideTopWeldLocation, 0, maxSideBottomWeldLocation),
                    new Point3d(-(sW / 2) + sMaxW, 0, shortSideBottomWeldLocation),
                    new Point3d(new Point3d(-(sW / 2) + sMaxW, 0, shortSideBottomWeldLocation) + topExtention),
                    new Point3d(new Point3d(-(sW / 2) + sMaxW, 0, shortSideBottomWeldLocation) + topExtention - SubtractionPoint),
                    new Point3d(new Point3d(new Point3d(-(sW / 2), 0, 0) - sideExtention) - SubtractionPoint),
                    new Point3d(new Point3d(-(sW / 2), 0, 0) - sideExtention),
                });

            Curve curve = eshape.ToNurbsCurve();
            Curve simpedCurve = curve.Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
            if (simpedCurve != null) curve = simpedCurve;
            planarBreps = Brep.CreatePlanarBreps(curve, 0.1);
            Brep cutterPart = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 200, 0.1, true, true);

            // The aid solid is split by the main cutter. If piece 0's bounding-box centre lies
            // inside the main cutter, piece 1 is passed on; otherwise piece 0 is. In the first
            // case the split needs at least two pieces.
            Brep[] splitBrep1 = orjinalGTypeAidCut.Split(cutterPart, 0.1);
            Brep circlRes;
            if (cutterPart.IsPointInside(splitBrep1[0].GetBoundingBox(true).Center, 0.1, false))
            {
                (circlRes, cutterPart) = GetMergeOfNotIntFaces(splitBrep1[1], cutterPart);
            }
            else (circlRes, cutterPart) = GetMergeOfNotIntFaces(splitBrep1[0], cutterPart);

            // The result is the trimmed main cutter merged with the aid faces that do not lie on
            // it.
            return Brep.MergeBreps(new[] { cutterPart, circlRes }, 0.1);
        }

        /// <summary>
        /// Returns two Breps. The first is the faces of faceControlBrep that do not lie on refBrep,
        /// merged into one Brep. The second is refBrep split by faceControlBrep and reduced to its
        /// fragment with the most edge curves.
        /// </summary>
        private static (Brep,Brep) GetMergeOfNotIntFaces(Brep faceControlBrep, Brep refBrep)
        {
            List<Brep> aidBreps = new List<Brep>();
            foreach (BrepFace face in faceControlBrep.Faces)
            {
                // Each face is tested at one sample point. The face's bounding-box centre is
                // projected onto its surface, and the face is copied only when refBrep's nearest
                // point is more than 0.1 away, so faces lying on refBrep are dropped.
                Point3d eventPoint = face.GetBoundingBox(true).Center;
                face.ClosestPoint(eventPoint, out double u, out double v);
                Point3d closestPoint = refBrep.ClosestPoint(face.PointAt(u, v));
                if (closestPoint.DistanceTo(face.PointAt(u, v)) > 0.1) aidBreps.Add(face.DuplicateFace(true));
            }


            // Last needs Split to return at least one fragment.
            refBrep = refBrep.Split(faceControlBrep, 0.1).OrderBy(r => r.DuplicateEdgeCurves().Length).Last();
            return (Brep.MergeBreps(aidBreps, 0.1), refBrep);
        }

        /// <summary>
        /// for starting side of stiffeners which are PH type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getPHTypeCutterBrep(string endType, double sH)
        {
            string[] splittedEndType = endType.Split('_');
            // Field 1 is used as the circle's radius, fields 2 and 3 are the z and y of the bend
            // point, and field 4 is the further z rise from that point up to y = sH.
            double diameter = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double firstLocation = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double secondLocation = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);
            double shortLocation = double.Parse(splittedEndType[4], CultureInfo.InvariantCulture);

            // p1 is where the line from the origin to the bend point (secondLocation,
            // firstLocation) crosses the circle of radius diameter about the origin. The bend
            // point must lie outside the circle, or [0] finds no crossing. With diameter 20,
            // firstLocation 30 and secondLocation 40, the line is 50 long and p1 is (y 16, z 12).
            Curve line = new Line(Point3d.Origin, new Point3d(0, secondLocation, firstLocation)).ToNurbsCurve();
            Curve circle = new Circle(Plane.WorldYZ, Point3d.Origin, diameter).ToNurbsCurve();
            Point3d p1 = Intersection.CurveCurve(circle, line, 0.1, 0.1)[0].PointA;
            // u2 is the circle point nearest the midpoint between p1 and the circle's top (0, 0,
            // diameter). It gives the three-point arc below an interior point on the circle
            // between those two ends.
            circle.ClosestPoint((p1 + new Point3d(0, 0, diameter)) / 2, out double u2);
            // Outline: from p1 along the line to the bend point, on to (sH, firstLocation +
            // shortLocation), 20 beyond y = sH, down to z = -20, back to y = -20, up to z =
            // diameter and across to the circle's top. The arc then closes it back to p1.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    p1,
                    new Point3d(0,  secondLocation, firstLocation),
                    new Point3d(0,  sH, firstLocation + shortLocation ),
                    new Point3d(0,  sH + 20, firstLocation + shortLocation ),
                    new Point3d(0,  sH + 20, -20 ),
                    new Point3d(0,  -20  , -20 ),
                    new Point3d(0, -20 ,diameter),
                    new Point3d(0, 0 ,diameter)
                });

            Curve arc = new Arc(new Point3d(0, 0, diameter), circle.PointAt(u2), p1).ToNurbsCurve();
            Curve paCrv = Curve.JoinCurves(new Curve[] { geoDlk.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);
            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are PJ type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getPJTypeCutterBrep(string endType, double sH)
        {
            string[] splittedEndType = endType.Split('_');
            // Field 1 is the circle radius, field 2 the z of the circle centre on y = 0, field 3
            // the y where the slope reaches z = 0, and field 4 the z at y = sH.
            double diameter = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double firstLocation = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double secondLocation = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);
            double thirdLocation = double.Parse(splittedEndType[4], CultureInfo.InvariantCulture);

            Point3d mPoint = new Point3d(0, 0, firstLocation);
            double halfDiameter = diameter / Math.Sqrt(2);
            // The line from the centre (0, 0, firstLocation) to (0, secondLocation, 0) is
            // intersected with the circle around that centre to find p1. With diameter 10,
            // firstLocation 30 and secondLocation 40, the line is 50 long and p1 is (y 8, z 24).
            Curve line = new Line(mPoint, new Point3d(0, secondLocation, 0)).ToNurbsCurve();
            Curve circle = new Circle(Plane.WorldYZ, mPoint, diameter).ToNurbsCurve();
            Point3d p1 = Intersection.CurveCurve(circle, line, 0.1, 0.1)[0].PointA;
            // Outline: from p1 down the slope to (secondLocation, 0), on to (sH, thirdLocation),
            // 20 beyond y = sH, down to z = -20, back to y = -20 and up to the height of the
            // circle's top.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    p1,
                    new Point3d(0,  secondLocation, 0),
                    new Point3d(0,  sH, thirdLocation ),
                    new Point3d(0,  sH + 20, thirdLocation ),
                    new Point3d(0,  sH + 20, -20 ),
                    new Point3d(0,  -20  , -20 ),
                    new Point3d(0, -20 ,diameter+ firstLocation),
                    new Point3d(0, 0 ,diameter + firstLocation)
                });
            // The arc runs from the circle's top through its 45° point (centre plus diameter/√2 in
            // y and z) to p1.
            Curve arc = new Arc(new Point3d(0, 0, diameter + firstLocation), new Point3d(0, 0, firstLocation) + new Point3d(0, halfDiameter, halfDiameter), p1).ToNurbsCurve();
            Curve paCrv = Curve.JoinCurves(new Curve[] { geoDlk.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);
            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are SH type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getSHTypeCutterBrep(string endType, double sH)
        {
            string[] splittedEndType = endType.Split('_');
            double diameter = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double halfDiameter = (diameter) / Math.Sqrt(2);
            double firstLocation = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double secondLocation = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);
            double thirdLocation = double.Parse(splittedEndType[4], CultureInfo.InvariantCulture);

            // firstLocationShrink is the z of the line from the origin to (secondLocation,
            // firstLocation) at y = halfDiameter, so the chamfer's lower end sits on that line;
            // secondLocation must not be 0. With diameter 20 (halfDiameter ≈ 14.14), firstLocation
            // 30 and secondLocation 60, it is ≈ 7.07.
            double firstLocationShrink = firstLocation * (halfDiameter) / secondLocation;

            // Outline: a 45° chamfer of length diameter from (0, shrink + halfDiameter) to
            // (halfDiameter, shrink), then along the line to (secondLocation, firstLocation), up
            // by thirdLocation at y = sH, then the 20-unit margins, closing at its start.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    new Point3d(0,  0 , firstLocationShrink + halfDiameter),
                    new Point3d(0, halfDiameter , firstLocationShrink),
                    new Point3d(0,  secondLocation, firstLocation ),
                    new Point3d(0,  sH, firstLocation + thirdLocation ),
                    new Point3d(0,  sH + 20, firstLocation + thirdLocation ),
                    new Point3d(0,  sH + 20, -20 ),
                    new Point3d(0,  -20  , -20 ),
                    new Point3d(0, -20 ,firstLocationShrink + halfDiameter),
                    new Point3d(0, 0 ,firstLocationShrink + halfDiameter),
                });

            Curve paCrv = geoDlk.ToNurbsCurve();
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);
            return orjinalETypeCutter;
        }

        /// <summary>
        /// for starting side of stiffeners which are SJ type
        /// by starting side it refers to x = 0 
        /// </summary>
        private static Brep getSJTypeCutterBrep(string endType, double sH)
        {
            string[] splittedEndType = endType.Split('_');
            double diameter = double.Parse(splittedEndType[1], CultureInfo.InvariantCulture);
            double halfDiameter = (diameter) / Math.Sqrt(2);
            double firstLocation = double.Parse(splittedEndType[2], CultureInfo.InvariantCulture);
            double secondLocation = double.Parse(splittedEndType[3], CultureInfo.InvariantCulture);
            double thirdLocation = double.Parse(splittedEndType[4], CultureInfo.InvariantCulture);

            // ufline is the 45° segment where y + z = halfDiameter. beLine runs from (0,
            // firstLocation) on the Z axis to (secondLocation, 0) on the Y axis.
            Line ufline = new Line(new Point3d(0, 0, halfDiameter), new Point3d(0, halfDiameter, 0));

            Line beLine = new Line(new Point3d(0, 0, firstLocation), new Point3d(0, secondLocation, 0));

            // LineLine works on the infinite lines, so pt1 is their crossing even outside the
            // segments, and pt2 sits on y = 0 at halfDiameter above pt1. With halfDiameter 20,
            // firstLocation 10 and secondLocation 40, pt1 ≈ (y 13.33, z 6.67) and pt2's z ≈ 26.67.
            Intersection.LineLine(ufline, beLine, out double locationInLOne, out double locationInLTbe);
            Point3d pt1 = ufline.PointAt(locationInLOne);
            Point3d pt2 = new Point3d(0, 0, pt1.Z + halfDiameter);

            // Outline: from pt1 along beLine to (secondLocation, 0), to (sH, thirdLocation), then
            // on by the same vector to (2·sH − secondLocation, 2·thirdLocation). It then drops to
            // z = -20, returns to y = -20, rises to pt2 and closes diagonally at pt1.
            Polyline geoDlk = new Polyline(new Point3d[] {
                    pt1,
                    new Point3d(0,  secondLocation, 0 ),
                    new Point3d(0,  sH, thirdLocation ),
                    new Point3d(0,  sH +(sH- secondLocation), 2 * thirdLocation),
                    new Point3d(0,  sH + (sH-secondLocation), -20 ),
                    new Point3d(0,  -20  , -20 ),
                    new Point3d(0, -20 ,pt2.Z),
                    pt2,
                    pt1
                });

            Curve paCrv = geoDlk.ToNurbsCurve();
            Brep[] planarBreps = Brep.CreatePlanarBreps(paCrv, 0.1);
            // The YZ face is offset 100 on both sides, so this cutter also spans x = -100 to 100.
            Brep orjinalETypeCutter = Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100, 0.1, true, true);
            return orjinalETypeCutter;
        }
        #endregion
    }
}
