/*
 * Builds planar "type 3" frame plates at evenly spaced positions between two girder selections and
 * two container selections, and collects flatbar reference curves for each plate. genType3 turns
 * every selection into single-face breps and steps through the positions. At each position
 * processType3Pos gets the section and flatbar curves, adds the plate to the document, and files
 * four curves under the new plate's id. The collected ids then go to defineFrames or
 * createSolidFrames, and the static field frameMaterial is shared with the rest of the partial
 * class. The other helpers trim curves by splitting them at intersections and keeping the piece
 * whose midpoint lies nearest a reference point.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor
{
	public partial class CmdAddFrame : Command
	{

        /// <summary>
        /// Returns the stretch of FBSection that runs from the flatbar point to the circle centre
        /// when there is no arc, or to the arc's first crossing when there is one. A piece no
        /// longer than cutoutRadius is logged as an error but still returned.
        /// </summary>
        static Curve getFBLine(Curve FBSection, Curve arcCrv, Point3d FBPt, double cutoutRadius,Point3d circleCenter)
        {
            if(arcCrv == null)
            {
                double t1,t2;
                FBSection.ClosestPoint(circleCenter, out t1);
                FBSection.ClosestPoint(FBPt, out t2);
                var crvSplit = FBSection.Split(new double[] { t1, t2 });
                // The piece between the two split parameters is chosen by its midpoint. For
                // example, with FBPt at (0,0,0) and circleCenter at (10,0,0), the target is
                // (5,0,0), which lies beside the inner piece and away from the two outer ones.
                var FBLine = crvSplit.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo((FBPt + circleCenter) / 2)).First();
                if (FBLine.GetLength() <= cutoutRadius)
                    csLogger.err("CUTOUT RADIUS IS GREATER THAN THE MAXIMUM VALUE FOR THE FLATBAR CUTOUT!!");

                return FBLine;
            }
            else
            {
                var FBArcCrvInt = Intersection.CurveCurve(FBSection, arcCrv, 0.1, 0.1);
                // When the section never meets the arc, the error is logged and null is returned,
                // so callers must handle a missing line.
                if(FBArcCrvInt.Count == 0)
                {
                    csLogger.err("CUTOUT RADIUS IS GREATER THAN THE MAXIMUM VALUE FOR THE FLATBAR CUTOUT!!");
                    return null;
                }

                // Only the first intersection event is used as the corner, even when the arc
                // crosses the section more than once.
                var cornerPt1 = FBArcCrvInt[0].PointA;
                double t1, t2;
                FBSection.ClosestPoint(cornerPt1, out t1);
                FBSection.ClosestPoint(FBPt, out t2);
                var crvSplit = FBSection.Split(new double[] { t1, t2 });
                // The reference point here is the midpoint between FBPt and the arc's mid-length
                // point.
                var FBLine = crvSplit.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo((FBPt + arcCrv.PointAtNormalizedLength(0.5)) / 2)).First();
                if (FBLine.GetLength() <= cutoutRadius)
                    csLogger.err("CUTOUT RADIUS IS GREATER THAN THE MAXIMUM VALUE FOR THE FLATBAR CUTOUT!!");

                return FBLine;
            }
        }

        /// <summary>
        /// Picks one segment start point from each flatbar section, namely the one that is among
        /// the two nearest the container's mid point and closer to the matching girder.
        /// </summary>
        static (Point3d, Point3d) getTypeFBPoints(Curve leftFBSection, Curve rightFBSection, Curve leftGirderSection, Curve rightGirderSection, Curve containerSection)
        {

            // Start points from rightFBSection give the second item of the tuple, and those from
            // leftFBSection give the first.
            var leftFBPoints = rightFBSection.DuplicateSegments().Select(r => r.PointAtStart).ToList();
            var rightFBPoints = leftFBSection.DuplicateSegments().Select(r => r.PointAtStart).ToList();

            // Each container/girder pair must intersect at least once, because event [0] is read
            // directly.
            var contnrLeftGrdrIntPt = containerSection.PointAt(Intersection.CurveCurve(containerSection, leftGirderSection, 0.1, 0.1)[0].OverlapA.T0);
            var contnrRightGrdrIntPt = containerSection.PointAt(Intersection.CurveCurve(containerSection, rightGirderSection, 0.1, 0.1)[0].OverlapA.T0);
            // centerPt is the midpoint between the container's two girder intersection points.
            var centerPt = new Line(contnrLeftGrdrIntPt, contnrRightGrdrIntPt).ToNurbsCurve().PointAtNormalizedLength(0.5);

            // If the section has no segments, FirstOrDefault yields the default Point3d, which is
            // the origin.
            var rightFBPt = leftFBPoints.OrderBy(r => r.DistanceTo(centerPt)).Take(2).OrderBy(r => r.DistanceTo(contnrRightGrdrIntPt)).FirstOrDefault();
            var leftFBPt = rightFBPoints.OrderBy(r => r.DistanceTo(centerPt)).Take(2).OrderBy(r => r.DistanceTo(contnrLeftGrdrIntPt)).FirstOrDefault();

            return (leftFBPt,rightFBPt);


        }

        /// <summary>
        /// Closes open gaps between the container curves. Their endpoints are sorted by distance
        /// from the bounding box's minimum corner, the nearest and farthest points are dropped, and
        /// the remaining points are paired in order. For example, two open curves give four
        /// endpoints, and after the extremes are removed the two inner points are joined by one
        /// line, unless they already lie within 0.1 of each other.
        /// </summary>
        static Curve[] connectSrfEnds(Curve[] containerCrvInts)
        {
            //add lines to connect ends of container
            containerCrvInts = cleanDuplicateCrvs(containerCrvInts);
            var containerCrvEndPoints = containerCrvInts.Select(r => r.PointAtStart).ToList();
            containerCrvEndPoints.AddRange(containerCrvInts.Select(r => r.PointAtEnd));

            //prendo bbox
            var bboxpoints = BoundingBox.Unset;
            foreach (var pt in containerCrvEndPoints)
            {
                // BoundingBox is a struct, and Union changes this local box in place so that it
                // grows with each point.
                bboxpoints.Union(pt);
            }
            var bboxMin = bboxpoints.Min;
            var bboxMax = bboxpoints.Max;
            var endPointTowers = containerCrvEndPoints.OrderBy(r => r.DistanceTo(bboxMin)).ToList();

            endPointTowers.RemoveAt(0);
            endPointTowers.RemoveAt(endPointTowers.Count - 1);
            for (int i = 0; i < endPointTowers.Count; i += 2)
            {
                if (endPointTowers[i].DistanceTo(endPointTowers[i + 1]) < 0.1)
                {

                }
           else     containerCrvInts = containerCrvInts.Union(new Curve[] { new Line(endPointTowers[i], endPointTowers[i + 1]).ToNurbsCurve() }).ToArray();
            }
            return containerCrvInts;
        }

        /// <summary>
        /// Keeps the first of any group of matching curves. Two curves match when both ends
        /// coincide within 0.1 in either direction and their mid-length points do too, so reversed
        /// copies count as duplicates.
        /// </summary>
        static Curve[] cleanDuplicateCrvs(Curve[] crvs)
        {
            var resultCrvs = new List<Curve>();
            foreach (var crv in crvs)
            {
                //check duplicate, if not add to result
                var toAdd = true;
                foreach (var crvAdd in resultCrvs)
                {
                    if (crv.PointAtStart.DistanceTo(crvAdd.PointAtStart) < 0.1 || crv.PointAtStart.DistanceTo(crvAdd.PointAtEnd) < 0.1)
                    {
                        if (crv.PointAtEnd.DistanceTo(crvAdd.PointAtStart) < 0.1 || crv.PointAtEnd.DistanceTo(crvAdd.PointAtEnd) < 0.1)
                        {
                            if (crv.PointAtNormalizedLength(0.5).DistanceTo(crvAdd.PointAtNormalizedLength(0.5)) < 0.1)
                            {
                                toAdd = false;
                                break;
                            }
                        }
                    }
                }
                if (toAdd)
                    resultCrvs.Add(crv);
            }
            return resultCrvs.ToArray();
        }

        /// <summary>
        /// Splits the girder section wherever it meets the arc and the cutout curve, then returns
        /// the piece whose midpoint is nearest centerPt, or null when the split produces nothing.
        /// </summary>
        static Curve getGirderInterval(Curve girderSection,Point3d centerPt, Curve arcCrv, Curve cutoutCrv)
        {
            var splitPts = new List<double>();
            foreach (var item in Intersection.CurveCurve(girderSection, arcCrv,0.1,0.1))
            {
                splitPts.Add(item.ParameterA);
            }
            foreach (var item in Intersection.CurveCurve(girderSection, cutoutCrv, 0.1, 0.1))
            {
                splitPts.Add(item.ParameterA);
            }
            var girderSplit = girderSection.Split(splitPts);
            var interval = girderSplit.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(centerPt)).FirstOrDefault();
            return interval;
        }
        /// <summary>
        /// Among the intersections of crv1 and crv2, the one nearest centerPt becomes the cutout
        /// centre, evaluated on crv1 at the start of its overlap interval. At least one
        /// intersection is required.
        /// </summary>
        static Point3d getType1BottomCutoutCenter(Curve crv1, Curve crv2, Point3d centerPt)
        {
            var ints = Intersection.CurveCurve(crv1, crv2,0.1,0.1);
            var pt = ints.OrderBy(r => crv1.PointAt(r.OverlapA.T0).DistanceTo(centerPt)).FirstOrDefault();
            
            return crv1.PointAt(pt.OverlapA.T0);
        }

        /// <summary>
        /// Intersects each curve with the next one in the array, but the last curve is not paired
        /// with the first, and returns the bounding-box centre of those corner points. For a
        /// rectangle given as four edges in order, the three corners found span the whole
        /// rectangle, so the result is its centre.
        /// </summary>
        public static Point3d getCenterPtType1(Curve[] partCrvs)
        {
            var tol = 0.1;
            BoundingBox bbox = BoundingBox.Unset;
            List<Point3d> crvPoints = new List<Point3d>();
            for(int i=0; i < partCrvs.Count() - 1; i++)
            {
                // A pair that contains a null curve is skipped, leaving fewer corner points.
                if (partCrvs[i] == null || partCrvs[i + 1] == null)
                    continue;

                var ints = Intersection.CurveCurve(partCrvs[i], partCrvs[i + 1], tol, tol);
                // A point event gives its point directly, while an overlap uses the start of the
                // overlap on the first curve. Each pair must intersect.
                var pt = ints[0].IsPoint? ints[0].PointA : partCrvs[i].PointAt(ints[0].OverlapA.T0);
                    crvPoints.Add(pt);
            }
            var bboxCrv = new Polyline(crvPoints).ToNurbsCurve();
            var centerPt = bboxCrv.GetBoundingBox(true).Center;
            return centerPt;
        }


        /// <summary>
        /// Each key is a raw part id and is mapped to the created part whose "Thickness" and
        /// "Normal" user strings are read. Each curve is moved by half the thickness along the
        /// normal before it becomes a centred stiffener. For example, thickness 10 with normal
        /// "0,0,1" moves the curve 5 units in Z.
        /// </summary>
        private static void addFBToFrames(Dictionary<Guid,Guid> rawPartAndCreateParts, List < Dictionary < Guid,Curve>> fbRefCrvsToMoveList ,double tol,string profileText)
        {
            foreach (var list in fbRefCrvsToMoveList)
            {
                foreach (var fbPt in list)
                {
                    var objr =new ObjRef(rawPartAndCreateParts[fbPt.Key]);
                    //query normal and thickness
                    var flatbar = objr.Object();
                    var thUD = flatbar.Attributes.GetUserString("Thickness");
                    var normalUD = flatbar.Attributes.GetUserString("Normal");
                    var th = Convert.ToDouble(thUD)/2;
                    // The normal is stored as comma-separated x,y,z text, and only the first three
                    // values are used.
                    var normal = normalUD.Split(",".ToArray()).Select(r=>Convert.ToDouble(r)).ToArray();
                    var normalVect = new Vector3d(normal[0], normal[1], normal[2]);
                    //traslate curve to add flatbar in right direction
                    var fb = fbPt.Value;
                       // Translate changes the curve object held in the dictionary, so the offset
                       // remains on that stored curve.
                       fb.Translate((th) * normalVect);

                    var st = new Logic.Objects.csStiffener() {
                        rawSweepCurve = fb,
                        thrw = Logic.Enums.csEnum.Throw.Center,
                        inOut = Logic.Enums.csEnum.InOut.In,
                        profile = profileText,
                        startPos = -999999d,
                        endPos = 999999d,
                        startCut = "",
                        endCut = "",
                        Orientation = "Perpendicular",
                        limberCutType = "",
                    };
                    FormPlaceStiffeners.addStiffenerWithoutForm(new ObjRef(rawPartAndCreateParts[fbPt.Key]),st);
                }
            }

        }

        /// <summary>
        /// Returns the arc of a circle around circCenter that lies between crv1 and crv2 on the
        /// side facing frameCenterPt. A radius of zero means no cutout, and null is returned.
        /// </summary>
        private static Curve getCutoutArcType1(Point3d circCenter, Plane plane, double radius, Curve crv1, Curve crv2,double tol,Point3d frameCenterPt)
        {
            if (radius == 0)
                return null;
            var circ = new Rhino.Geometry.Circle(plane, circCenter, radius);
            var crv = circ.ToNurbsCurve();

            var ptsInts1 = Intersection.CurveCurve(crv, crv1, 0.1, 0.1);
            var ptsInts2 = Intersection.CurveCurve(crv, crv2, 0.1, 0.1);
            //split crv in 3
            var splitPts = new List<double>();
            foreach (var item in ptsInts1)
            {
                splitPts.Add(item.ParameterA);
            }
            foreach (var item in ptsInts2)
            {
                splitPts.Add(item.ParameterA);
            }
            var arcCrvSplit = crv.Split(splitPts);
            var intervalArc = arcCrvSplit.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(frameCenterPt)).FirstOrDefault();
            return intervalArc;
        }

        /// <summary>
        /// Process type3
        /// </summary>
        /// <param name="part1Refs">girder left</param>
        /// <param name="part2Refs">girder right</param>
        /// <param name="part3Refs">container left</param>
        /// <param name="part4Refs">container right</param>
        internal static void genType3(ObjRef[] part1Refs, ObjRef[] part2Refs, ObjRef[] part3Refs, ObjRef[] part4Refs, Type3Data type3Data,bool isTransversal)
        {
            var botPlane = Rhino.Geometry.Plane.WorldYZ;
            var doc = RhinoDoc.ActiveDoc;

            double tol = 0.1;

            //define starting position
            int startPos = type3Data.startPos;

            int frameNum = type3Data.frameNum;

            int frameSpace = type3Data.frameSpace;

            double A = type3Data.A;

            double B = type3Data.B;

            double C = type3Data.C;

            double D = type3Data.D;

            double R1 = type3Data.R1;

            double R2 = type3Data.R2;

            double R3 = type3Data.R3;

            double R4 = type3Data.R4;

            double R5 = type3Data.R5;

            double partThickness = type3Data.partThickness;

            bool addFlatbarToFrames = type3Data.addFlatbarToFrames;


            //comunque salvo info
            frameMaterial = type3Data.material;


            // A selection can be a whole Brep, in which case each face is duplicated, or a single
            // BrepFace. Either way the result is a flat array of single-face breps.
            var part1Breps = part1Refs.Select(r => r.Geometry()).Select(r => r is Brep? (r as Brep).Faces.Select(f=>f.DuplicateFace(true)).ToList() : new List<Brep>() { (r as BrepFace).DuplicateFace(true) }).ToList().SelectMany(r=>r).ToArray();
            var part2Breps = part2Refs.Select(r => r.Geometry()).Select(r => r is Brep ? (r as Brep).Faces.Select(f => f.DuplicateFace(true)).ToList() : new List<Brep>() { (r as BrepFace).DuplicateFace(true) }).ToList().SelectMany(r => r).ToArray();
            var part3Breps = part3Refs.Select(r => r.Geometry()).Select(r => r is Brep ? (r as Brep).Faces.Select(f => f.DuplicateFace(true)).ToList() : new List<Brep>() { (r as BrepFace).DuplicateFace(true) }).ToList().SelectMany(r => r).ToArray();
            var part4Breps = part4Refs.Select(r => r.Geometry()).Select(r => r is Brep ? (r as Brep).Faces.Select(f => f.DuplicateFace(true)).ToList() : new List<Brep>() { (r as BrepFace).DuplicateFace(true) }).ToList().SelectMany(r => r).ToArray();

            //first loop to generate brep
            var guids = new List<Guid>();
            Dictionary<Guid, Curve> fbRefCrvsToMove = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> fbRefCrvsToMove2 = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> fbRefCrvsToMove3 = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> fbRefCrvsToMove4 = new Dictionary<Guid, Curve>();
            var frameCounter = 0;
            // Positions run from startPos in steps of frameSpace for frameNum frames. For example,
            // startPos 100, frameNum 3 and frameSpace 50 give 100, 150 and 200.
            for (int i = startPos; i < startPos+ (frameNum*frameSpace); i+= frameSpace)
            {
                processType3Pos(i, tol, ref frameCounter, part1Breps, part2Breps, part3Breps, part4Breps, ref guids,ref fbRefCrvsToMove, ref fbRefCrvsToMove2, ref fbRefCrvsToMove3, ref fbRefCrvsToMove4, type3Data,doc,isTransversal);
            }

            // The define flag chooses between the defineFrames path, which also receives the four
            // flatbar dictionaries, and plain solid frames.
            if (type3Data.define)
                defineFrames(guids, doc, partThickness, addFlatbarToFrames, new List<Dictionary<Guid, Curve>> { fbRefCrvsToMove, fbRefCrvsToMove2, fbRefCrvsToMove3, fbRefCrvsToMove4 }, tol,type3Data.fbType);
            else
                createSolidFrames(guids, doc, partThickness);

        }

        /// <summary>
        /// Handles one frame position. Any exception from building its curves or brep is caught, so
        /// that position adds no id and no flatbar curves, and generation moves on to the next
        /// position.
        /// </summary>
        private static void processType3Pos(int pos,double tol,ref int frameCounter, Brep[] part1Breps, Brep[] part2Breps, Brep[] part3Breps, Brep[] part4Breps, ref List<Guid> guids, ref Dictionary<Guid, Curve> fbRefCrvsToMove, ref Dictionary<Guid, Curve> fbRefCrvsToMove2, ref Dictionary<Guid, Curve> fbRefCrvsToMove3, ref Dictionary<Guid, Curve> fbRefCrvsToMove4, Type3Data type3Data, RhinoDoc doc,bool isTransversal)
        {
            try
            {
                //get frame curves
                var result = getType3CurvesAtPos(pos, tol, ref frameCounter, part1Breps, part2Breps, part3Breps, part4Breps,type3Data,doc,isTransversal);
                var res1 = result.Item1;
                var res2 = result.Item2;
                // Only the first planar brep made from the boundary curves is kept, and it is
                // added to the document as the frame plate.
                var br = Brep.CreatePlanarBreps(res1, tol)[0];
                var srf = br.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                var id = doc.Objects.AddBrep(br);
                guids.Add(id);
                // All four dictionaries use the new plate's id as their key, so flatbar curve k
                // from res2 always lands in dictionary k, and later lookups by plate id work
                // across all four.
                fbRefCrvsToMove.Add(id, res2[0]);
                fbRefCrvsToMove2.Add(id, res2[1]);
                fbRefCrvsToMove3.Add(id, res2[2]);
                fbRefCrvsToMove4.Add(id, res2[3]);
            }
            catch (Exception e)
            {
            }
        }
    }
}
