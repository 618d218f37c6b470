/*
 * Static helpers of csStiffenerHandler that classify, trim, split and rebuild stiffener geometry
 * in the active Rhino document. Several geometric steps depend on a reference-curve axis string of
 * "X", "Y" or "Z", which getRefCrvAxis produces. That axis later decides which end of a curve
 * counts as the start: the end with the lower coordinate on that axis. Splitting reuses one
 * csStiffener per source object: it rewrites the stiffener's sweep curve and end cuts for each
 * piece, re-adds it through FormPlaceStiffeners, and deletes the sources through repoStiffener
 * only afterwards. Other helpers derive type and welding values, read throw directions from part
 * geometry stored in the database, draw a collar-plate outline, cut limber holes and toggle
 * visibility.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerHandler
    {
        // ** REFERENCE CURVE AXIS
        internal static string getRefCrvAxis(Vector3d vector)
        {
            // Picks the signed world axis closest in angle to the vector and reduces it to its
            // unsigned letter, so a vector and its reverse give the same letter. For example,
            // (0.2,-1,0) is nearest to -Y at index 3, which gives "Y".
            var dists = new List<double>();
            var axises = new List<Vector3d>()
            {
                new Vector3d(1,0,0),
                new Vector3d(-1,0,0),
                new Vector3d(0,1,0),
                new Vector3d(0,-1,0),
                new Vector3d(0,0,1),
                new Vector3d(0,0,-1)
            };

            foreach (var ax in axises)
                dists.Add(Math.Abs(Vector3d.VectorAngle(vector, ax)));

            // IndexOf returns the first minimum, so ties resolve in list order. (1,1,0) is 45
            // degrees from both +X and +Y and yields "X", while (0,1,1) yields "Y".
            double min = dists.Min();
            int minIndex = dists.IndexOf(min);

            if (minIndex == 0 || minIndex == 1)
                return "X";
            else if (minIndex == 2 || minIndex == 3)
                return "Y";
            else
                return "Z";
        }

        /// <summary>
        /// Returns the piece of the sweep curve lying between two coordinates along the given axis.
        /// Both cut planes are built from three points so that their normal runs along that axis
        /// and they cross the axis at startPos and endPos.
        /// </summary>
        internal static Curve getPosFilteredSweepCurve(Curve sweepLineCurve, string refCrvAxis, double startPos, double endPos)
        {
            Plane startPlane = new Plane();
            Plane endPlane = new Plane();

            switch (refCrvAxis)
            {
                case "X":
                    startPlane = new Plane(new Point3d(startPos, 0, 0), new Point3d(startPos, 10, 0), new Point3d(startPos, 0, 10));
                    endPlane = new Plane(new Point3d(endPos, 0, 0), new Point3d(endPos, 10, 0), new Point3d(endPos, 0, 10));
                    break;
                case "Y":
                    startPlane = new Plane(new Point3d(0, startPos, 0), new Point3d(10, startPos, 0), new Point3d(0, startPos, 10));
                    endPlane = new Plane(new Point3d(0, endPos, 0), new Point3d(10, endPos, 0), new Point3d(0, endPos, 10));
                    break;
                case "Z":
                    startPlane = new Plane(new Point3d(0, 0, startPos), new Point3d(10, 0, startPos), new Point3d(0, 10, startPos));
                    endPlane = new Plane(new Point3d(0, 0, endPos), new Point3d(10, 0, endPos), new Point3d(0, 10, endPos));
                    break;
            }
            // Both intersections use a 0.1 tolerance, and only the first reported event of each is
            // used. A curve crossing a plane several times is therefore cut at that first event
            // only.
            var cISS = Intersection.CurvePlane(sweepLineCurve, startPlane, 0.1);
            var cISE = Intersection.CurvePlane(sweepLineCurve, endPlane, 0.1);

            double splitRefStart = 0;
            double splitRefEnd = 0;

            // When there is no intersection result, the cut falls back to whichever curve end is
            // nearer the plane origin. That origin sits on the axis itself, so the distance also
            // counts the end's offset in the other two coordinates.
            if (cISS != null)
                sweepLineCurve.ClosestPoint(cISS[0].PointA, out splitRefStart);
            else
            {
                if (sweepLineCurve.PointAtStart.DistanceTo(startPlane.Origin) < sweepLineCurve.PointAtEnd.DistanceTo(startPlane.Origin))
                    sweepLineCurve.ClosestPoint(sweepLineCurve.PointAtStart, out splitRefStart);
                else
                    sweepLineCurve.ClosestPoint(sweepLineCurve.PointAtEnd, out splitRefStart);
            }

            if (cISE != null)
                sweepLineCurve.ClosestPoint(cISE[0].PointA, out splitRefEnd);
            else
            {
                if (sweepLineCurve.PointAtStart.DistanceTo(endPlane.Origin) < sweepLineCurve.PointAtEnd.DistanceTo(endPlane.Origin))
                    sweepLineCurve.ClosestPoint(sweepLineCurve.PointAtStart, out splitRefEnd);
                else
                    sweepLineCurve.ClosestPoint(sweepLineCurve.PointAtEnd, out splitRefEnd);
            }

            Curve[] splitRefCurves = sweepLineCurve.Split(new double[] { splitRefStart, splitRefEnd });

            foreach (Curve c in splitRefCurves)
            {
                double checkPos = 0;

                switch (refCrvAxis)
                {
                    case "X":
                        checkPos = c.PointAtNormalizedLength(0.5).X;
                        break;
                    case "Y":
                        checkPos = c.PointAtNormalizedLength(0.5).Y;
                        break;
                    case "Z":
                        checkPos = c.PointAtNormalizedLength(0.5).Z;
                        break;
                }

                // Each piece is judged by the axis coordinate of its mid-length point, which must
                // lie strictly between startPos and endPos, so startPos has to be the smaller
                // value. Example: a curve along X from 0 to 1000 with startPos 200 and endPos 700
                // splits into pieces with midpoints at 100, 450 and 850, and the middle piece is
                // returned.
                if (startPos < checkPos && checkPos < endPos)
                    return c;
            }

            // If no piece falls in range, the first piece is returned instead of null.
            return splitRefCurves[0];
        }

        /// <summary>
        /// Collects the distinct two-character prefixes of the NSProfile user string across the
        /// referenced objects, skipping objects that have none. Each stored value needs at least
        /// two characters for Substring to succeed.
        /// </summary>
        internal static List<string> getProfileTypes(ObjRef[] stiffenerRefs)
        {
            return stiffenerRefs.Where(r => r.Object().Attributes.GetUserString("NSProfile") != null)
                .Select(r => r.Object().Attributes.GetUserString("NSProfile").Substring(0, 2)).Distinct().ToList();
        }

        internal static void splitStiffeners(List<csStiffener> stiffeners, List<Point3d> splitPts)
        {
            foreach (csStiffener s in stiffeners)
            {
                // Every split point is projected onto this stiffener's own curve, so points lying
                // off the curve still cut it at their nearest location.
                List<Curve> splitSweepCrvs = getSplitRefCrvs(s.rawSweepCurve, splitPts);
                var origSweepCrv = s.rawSweepCurve;
                var origStartCut = s.startCut;
                var origEndCut = s.endCut;

                foreach (Curve splitCrv in splitSweepCrvs)
                {
                    // The same csStiffener is mutated for every piece, so its original curve and
                    // cuts are restored first. getSplitRefCrvsEndCutTypes compares the piece
                    // against these originals and would otherwise see the previous piece instead.
                    s.rawSweepCurve = origSweepCrv;
                    s.startCut = origStartCut;
                    s.endCut = origEndCut;
                    var (Start, End) = getSplitRefCrvsEndCutTypes(s, splitCrv);
                    var startType = Start;
                    var endType = End;

                    // The piece and its inherited cuts are written onto the stiffener before it is
                    // added as a new object on the same part, the one referenced by onPartObj.
                    s.rawSweepCurve = splitCrv;
                    s.startCut = startType;
                    s.endCut = endType;

                    FormPlaceStiffeners.addStiffenerWithoutForm(new ObjRef(s.onPartObj.Id), s);
                }
            }

            // The source stiffeners are deleted only after all their pieces have been added.
            repoStiffener.delete(stiffeners);
        }

        /// <summary>
        /// Orders both curves by the axis coordinate, so "start" means the lower end whichever way
        /// the curve runs. A piece inherits the original start or end cut only where its end lies
        /// within 0.1 of the original's matching end; ends created by the split get "None".
        /// Example: an original along X from 0 to 1000 with cuts A and B, split at 400, gives (A,
        /// None) for 0 to 400 and (None, B) for 400 to 1000.
        /// </summary>
        private static (string, string) getSplitRefCrvsEndCutTypes(csStiffener stiffener, Curve splitRefCrv)
        {
            bool a = false;
            bool b = false;

            switch (stiffener.refCrvAxis)
            {
                case "X":
                    a = stiffener.rawSweepCurve.PointAtStart.X < stiffener.rawSweepCurve.PointAtEnd.X;
                    b = splitRefCrv.PointAtStart.X < splitRefCrv.PointAtEnd.X;
                    break;
                case "Y":
                    a = stiffener.rawSweepCurve.PointAtStart.Y < stiffener.rawSweepCurve.PointAtEnd.Y;
                    b = splitRefCrv.PointAtStart.Y < splitRefCrv.PointAtEnd.Y;
                    break;
                case "Z":
                    a = stiffener.rawSweepCurve.PointAtStart.Z < stiffener.rawSweepCurve.PointAtEnd.Z;
                    b = splitRefCrv.PointAtStart.Z < splitRefCrv.PointAtEnd.Z;
                    break;
            }

            Point3d sSP = a ? stiffener.rawSweepCurve.PointAtStart : stiffener.rawSweepCurve.PointAtEnd;
            Point3d sEP = a ? stiffener.rawSweepCurve.PointAtEnd : stiffener.rawSweepCurve.PointAtStart;
            Point3d tSP = b ? splitRefCrv.PointAtStart : splitRefCrv.PointAtEnd;
            Point3d tEP = b ? splitRefCrv.PointAtEnd : splitRefCrv.PointAtStart;

            string startType = "None";
            string endType = "None";

            if (sSP.DistanceTo(tSP) < 0.1)
                startType = stiffener.startCut;

            if (sEP.DistanceTo(tEP) < 0.1)
                endType = stiffener.endCut;

            return (startType, endType);
        }

        /// <summary>
        /// Converts each split point to the parameter of its closest point on the curve, then
        /// splits at all of those parameters in one call.
        /// </summary>
        private static List<Curve> getSplitRefCrvs(Curve rawSweepCurve, List<Point3d> splitPts)
        {
            List<double> splitRefs = new List<double>();

            foreach (Point3d spt in splitPts)
            {
                double r = 0;
                rawSweepCurve.ClosestPoint(spt, out r);
                splitRefs.Add(r);
            }

            return rawSweepCurve.Split(splitRefs).ToList();
        }

        /// <summary>
        /// Reads StiffenerID from the object attributes first and falls back to the user string on
        /// the Brep geometry when that is blank. One entry is added per reference in input order,
        /// even when both lookups return nothing.
        /// </summary>
        internal static List<string> getStiffenerIds(ObjRef[] stiffenerRefs)
        {
            List<string> stiffIds = new List<string>();

            foreach (ObjRef o in stiffenerRefs)
            {
                var id = o.Object().Attributes.GetUserString("StiffenerID");

                if (string.IsNullOrWhiteSpace(id))
                    id = o.Brep().GetUserString("StiffenerID");

                stiffIds.Add(id);
            }

            return stiffIds;
        }

        internal static void rebuildStiffeners(List<csStiffener> stiffeners)
        {
            foreach (csStiffener s in stiffeners)
            {
                // These three stored values are zeroed on each stiffener before it is handed to
                // csStiffenerEditer.editStiffener with an empty Guid.
                s.facePlateMoveAmount = 0;
                s.onPartThickness = 0;
                s.weldingSideLength = 0;

                csStiffenerEditer.editStiffener(Guid.Empty, s);
            }
        }

        /// <summary>
        /// Only the L-shaped face plate has a welding side length. Example: w1 100, thickness 10
        /// and moveAmount 20 give 50 - 5 - 20 = 25.
        /// </summary>
        internal static double getWeldingSideLength(stiffenerType type, double w1, double thickness, double moveAmount)
        {
            if (type != stiffenerType.FacePlateL)
                return 0;

            return w1 / 2 - thickness / 2 - moveAmount;
        }

        /// <summary>
        /// Only flat bars (profile type FB) that are not narrower than they are high become face
        /// plates, so equal width and height counts as a face plate. Among those, a zero move gives
        /// FacePlateT and any other move gives FacePlateL. Example: an FB with w1 150 and h1 12
        /// gives FacePlateT with move 0 and FacePlateL with move 30.
        /// </summary>
        internal static stiffenerType getStiffenerType(string profileType, double w1, double h1, double facePlateMoveAmount)
        {
            if (profileType != "FB")
                return stiffenerType.Stiffener;
            else
            {
                if (w1 < h1)
                    return stiffenerType.Stiffener;

                if (facePlateMoveAmount == 0)
                    return stiffenerType.FacePlateT;

                return stiffenerType.FacePlateL;
            }
        }

        /// <summary>
        /// The two named orientations map to fixed throw pairs without touching the database. Any
        /// other orientation derives the throws from the part's stored geometry in the active
        /// project.
        /// </summary>
        internal static (csEnum.Throw, csEnum.Throw) getThrowOptions(string PartID, Curve refCurve, string orientation)
        {
            if (orientation == "Waterline Parallel")
                return (csEnum.Throw.Up, csEnum.Throw.Down);
            else if (orientation == "Centerline Parallel")
                return (csEnum.Throw.Stb, csEnum.Throw.Ps);

            csEnum.Throw throwA = csEnum.Throw.Unset;
            csEnum.Throw throwB = csEnum.Throw.Unset;

            using (steelerEntities db = new steelerEntities())
            {
                var part = db.PartList
                    .Where(r => r.PartID == PartID & r.ProjectID == Properties.Settings.Default.activeProjectId)
                    .Select(r => new { r.CurveData, r.PartType })
                    .FirstOrDefault();

                // A part not found in the active project is logged and raised as an exception
                // instead of returning Unset throws.
                if (part == null)
                {
                    csLogger.log("FAILED TO FIND PART '" + PartID + "' OF PROJECT '" + Properties.Settings.Default.activeproject + "'!");
                    throw new Exception();
                }

                byte[] curveData = part.CurveData;
                string partType = part.PartType;

                // Curve parts are stored either as a Curve[] or as a single Curve, so the array
                // form is tried first and its first curve is used.
                if (partType.Equals("Curve"))
                {
                    Curve partCurve = null;
                    Curve[] partCurves = csMethods.DeserializeFromBytes(curveData) as Curve[];

                    if (partCurves == null)
                        partCurve = csMethods.DeserializeFromBytes(curveData) as Curve;
                    else
                        partCurve = partCurves[0];

                    // The part curve is filled into a planar Brep at 0.1 tolerance to get a face
                    // normal near the reference curve's start. The throw plane takes the curve
                    // tangent as its X axis and that normal as its Y axis, and the first two
                    // throws that VectorBul.decompose returns for it are used.
                    Brep planarBrep = Brep.CreatePlanarBreps(partCurve, 0.1)[0];
                    BrepFace face = planarBrep.Faces[0];

                    double u, v;
                    face.ClosestPoint(refCurve.PointAtStart, out u, out v);
                    Vector3d normal = face.NormalAt(u, v);
                    Plane throwPlane = new Plane(refCurve.PointAtStart, refCurve.TangentAtStart, normal);

                    VectorBul vectorBul = new VectorBul();
                    List<csEnum.Throw> throws = vectorBul.decompose(throwPlane, null);
                    throwA = throws[0];
                    throwB = throws[1];
                }
                else if (partType.Equals("Surface") | partType.Equals("PolySurface"))
                {
                    // Surface parts are tried as a Brep, then as a Brep[], then as a Surface[],
                    // taking the first element of whichever array matches.
                    Brep partBrep = csMethods.DeserializeFromBytes(curveData) as Brep;

                    if (partBrep == null)
                    {
                        Brep[] partBreps = csMethods.DeserializeFromBytes(curveData) as Brep[];

                        if (partBreps != null)
                            partBrep = partBreps[0];
                        else
                            partBrep = (csMethods.DeserializeFromBytes(curveData) as Surface[])[0].ToBrep();
                    }

                    // The normal comes from the largest face of the part's world-aligned bounding
                    // box rather than from the part's own faces. Because the comparison is strict,
                    // a tie keeps the first face found.
                    BoundingBox bbox = partBrep.GetBoundingBox(true);
                    Surface largestFace = null;
                    double largestArea = 0;

                    foreach (Surface bboxFace in bbox.ToBrep().Faces)
                    {
                        double area = AreaMassProperties.Compute(bboxFace, true, false, false, false).Area;

                        if (area > largestArea)
                        {
                            largestFace = bboxFace;
                            largestArea = area;
                        }
                    }

                    double u, v;
                    largestFace.ClosestPoint(refCurve.PointAtStart, out u, out v);
                    Vector3d normal = largestFace.NormalAt(u, v);
                    Plane throwPlane = new Plane(refCurve.PointAtStart, refCurve.TangentAtStart, normal);

                    VectorBul vectorBul = new VectorBul();
                    List<csEnum.Throw> throws = vectorBul.decompose(throwPlane, null);
                    throwA = throws[0];
                    throwB = throws[1];
                }
            }

            // Any part type other than Curve, Surface or PolySurface leaves both throws Unset.
            return (throwA, throwB);
        }

        internal static (Plane startCut, Plane endCut) getStartEndCutPlanes(Plane plane1, Plane plane2, Curve refCurve, string refCrvAxis)
        {
            Plane startPlane = new Plane(plane1);
            Plane endPlane = new Plane(plane2);

            // stable way to get the start/end cut direction relative to the plane
            Point3d cP_1 = refCurve.PointAtNormalizedLength(10 / refCurve.GetLength());
            Point3d cP_2 = refCurve.PointAtNormalizedLength((refCurve.GetLength() - 10) / refCurve.GetLength());

            Vector3d dir1;
            Vector3d dir2;

            // cP_1 and cP_2 sit 10 length units in from the curve's start and end. The sample
            // nearer plane1's origin is paired with plane1 and the other with plane2, so each dir
            // vector points from its plane into the curve.
            if (startPlane.Origin.DistanceTo(cP_1) < endPlane.Origin.DistanceTo(cP_1))
            {
                dir1 = cP_1 - startPlane.Origin;
                dir2 = cP_2 - endPlane.Origin;
            }
            else
            {
                dir1 = cP_2 - startPlane.Origin;
                dir2 = cP_1 - endPlane.Origin;
            }

            // Each plane's Z axis is flipped when its normal is closer in angle to -dir than to
            // dir, so both normals end up pointing inward along the curve. The plane with the
            // lower axis coordinate is then returned as startCut. Example: a curve along X from 0
            // to 1000, with plane1 at x 1000 and plane2 at x 0 and normals along X, gives dir1
            // toward -X and dir2 toward +X. The result is (plane2, plane1) with normals +X and -X.
            if (refCrvAxis == "X")
            {
                if (startPlane.Origin.X < endPlane.Origin.X)
                {
                    if (Math.Abs(Vector3d.VectorAngle(startPlane.Normal, dir1)) > Math.Abs(Vector3d.VectorAngle(startPlane.Normal, -dir1)))
                        startPlane.ZAxis = -startPlane.ZAxis;

                    if (Math.Abs(Vector3d.VectorAngle(endPlane.Normal, dir2)) > Math.Abs(Vector3d.VectorAngle(endPlane.Normal, -dir2)))
                        endPlane.ZAxis = -endPlane.ZAxis;

                    return (startPlane, endPlane);
                }
                else
                {
                    // The two flips do not depend on each other, so their order here has no
                    // effect; only the returned order is swapped.
                    if (Math.Abs(Vector3d.VectorAngle(endPlane.Normal, dir2)) > Math.Abs(Vector3d.VectorAngle(endPlane.Normal, -dir2)))
                        endPlane.ZAxis = -endPlane.ZAxis;

                    if (Math.Abs(Vector3d.VectorAngle(startPlane.Normal, dir1)) > Math.Abs(Vector3d.VectorAngle(startPlane.Normal, -dir1)))
                        startPlane.ZAxis = -startPlane.ZAxis;

                    return (endPlane, startPlane);
                }
            }
            else if (refCrvAxis == "Y")
            {
                if (startPlane.Origin.Y < endPlane.Origin.Y)
                {
                    if (Math.Abs(Vector3d.VectorAngle(startPlane.Normal, dir1)) > Math.Abs(Vector3d.VectorAngle(startPlane.Normal, -dir1)))
                        startPlane.ZAxis = -startPlane.ZAxis;

                    if (Math.Abs(Vector3d.VectorAngle(endPlane.Normal, dir2)) > Math.Abs(Vector3d.VectorAngle(endPlane.Normal, -dir2)))
                        endPlane.ZAxis = -endPlane.ZAxis;

                    return (startPlane, endPlane);
                }
                else
                {
                    if (Math.Abs(Vector3d.VectorAngle(endPlane.Normal, dir2)) > Math.Abs(Vector3d.VectorAngle(endPlane.Normal, -dir2)))
                        endPlane.ZAxis = -endPlane.ZAxis;

                    if (Math.Abs(Vector3d.VectorAngle(startPlane.Normal, dir1)) > Math.Abs(Vector3d.VectorAngle(startPlane.Normal, -dir1)))
                        startPlane.ZAxis = -startPlane.ZAxis;

                    return (endPlane, startPlane);
                }
            }
            else if (refCrvAxis == "Z")
            {
                if (startPlane.Origin.Z < endPlane.Origin.Z)
                {
                    if (Math.Abs(Vector3d.VectorAngle(startPlane.Normal, dir1)) > Math.Abs(Vector3d.VectorAngle(startPlane.Normal, -dir1)))
                        startPlane.ZAxis = -startPlane.ZAxis;

                    if (Math.Abs(Vector3d.VectorAngle(endPlane.Normal, dir2)) > Math.Abs(Vector3d.VectorAngle(endPlane.Normal, -dir2)))
                        endPlane.ZAxis = -endPlane.ZAxis;

                    return (startPlane, endPlane);
                }
                else
                {
                    if (Math.Abs(Vector3d.VectorAngle(endPlane.Normal, dir2)) > Math.Abs(Vector3d.VectorAngle(endPlane.Normal, -dir2)))
                        endPlane.ZAxis = -endPlane.ZAxis;

                    if (Math.Abs(Vector3d.VectorAngle(startPlane.Normal, dir1)) > Math.Abs(Vector3d.VectorAngle(startPlane.Normal, -dir1)))
                        startPlane.ZAxis = -startPlane.ZAxis;

                    return (endPlane, startPlane);
                }
            }
            else
            {
                // Without a known axis, the planes come back in input order with their original
                // normals.
                csLogger.log("REF CURVE AXIS IS NOT DEFINED! STIFFENER END CUT POSITIONS MIGHT NOT BE STABLE!");
                return (new Plane(plane1), new Plane(plane2));
            }
        }

        /// <summary>
        /// Draws a closed collar-plate outline in the XY plane around a flat bar of width
        /// stiffenerW and height stiffenerH, centred on x = 0 and standing from y = 0. The outer
        /// edge lies 40 beyond the bar on both sides and above it. Its top corners are quarter arcs
        /// of radius 40 centred on the bar's top corners, and c3 and c6 are the 45-degree midpoints
        /// of those arcs.
        /// </summary>
        internal static Curve[] getFBCollarPlateType1(double stiffenerW, double stiffenerH)
        {
            // Polyline 1
            Point3d c1 = new Point3d(-stiffenerW / 2 - 40, 0, 0);
            Point3d c2 = new Point3d(-stiffenerW / 2 - 40, stiffenerH, 0);
            Point3d c3 = new Point3d(-stiffenerW / 2, stiffenerH, 0)
                + new Point3d((-40 / Math.Sqrt(2)), (40 / Math.Sqrt(2)), 0);

            Point3d c4 = new Point3d(-stiffenerW / 2, stiffenerH + 40, 0);

            // Polyline 2
            Point3d c5 = new Point3d(stiffenerW / 2, stiffenerH + 40, 0);
            Point3d c6 = new Point3d(stiffenerW / 2, stiffenerH, 0)
                + new Point3d((40 / Math.Sqrt(2)), (40 / Math.Sqrt(2)), 0);

            Point3d c7 = new Point3d(stiffenerW / 2 + 40, stiffenerH, 0);
            Point3d c8 = new Point3d(stiffenerW / 2 + 40, 0, 0);

            // The inner cut-out leaves 2 of clearance around the bar and widens into a chamfer at
            // the base, from half-width plus 2 at y 7 out to half-width plus 9 at y 0. Example: W
            // 100 and H 200 give outer sides at x ±90 with a top line at y 240, and a cut-out at x
            // ±52 reaching y 202.
            Point3d c9 = new Point3d(stiffenerW / 2 + 9, 0, 0);
            Point3d c10 = new Point3d(stiffenerW / 2 + 2, 7, 0);
            Point3d c11 = new Point3d(stiffenerW / 2 + 2, stiffenerH + 2, 0);
            Point3d c12 = new Point3d(-stiffenerW / 2 - 2, stiffenerH + 2, 0);
            Point3d c13 = new Point3d(-stiffenerW / 2 - 2, 7, 0);
            // The polyline runs down the right outer side, along the base into the cut-out, around
            // it and out to the left outer side. The two arcs and the top line close the loop, and
            // JoinCurves joins the pieces at 0.1 tolerance and returns the result as an array.
            Point3d c14 = new Point3d(-stiffenerW / 2 - 9, 0, 0);

            // Join into Curves
            return Curve.JoinCurves(new Curve[]
            {
                new Polyline(new Point3d[] {c7, c8, c9, c10, c11, c12, c13, c14, c1, c2}).ToNurbsCurve(),

                new Arc(c2, c3, c4).ToNurbsCurve(),

                new Line(c4, c5).ToNurbsCurve(),

                new Arc(c5, c6, c7).ToNurbsCurve(),

            }, 0.1);
        }

        // 11112025 limber hole cutting
        /// <summary>
        /// method to update limber hole given the provideded inputBrep
        /// method also updates stiffener (changes make it into undo command)
        /// </summary>
        /// <param name="stiffener"></param>
        /// <param name="stiffenerGuid"></param>
        /// <param name="inputBrep"></param>
        /// <returns></returns>
        internal static Brep limberHoleUpdate(csStiffener stiffener, Guid stiffenerGuid, Brep inputBrep = null)
        {
            // intiate brep for manipulation either from brep of stiffenerGuid, or from passed in inputBrep
            Brep sBrep = inputBrep;

            // if stiffenerGuid not empty override manipulated brep
            if (stiffenerGuid != Guid.Empty)
                sBrep = new ObjRef(stiffenerGuid).Brep();

            // if limber cut type is none return stiffenerBrep
            // 01122025 additional check on limber cut type being none or even empty string
            if (string.IsNullOrWhiteSpace(stiffener.limberCutType))
                return sBrep;
            if (stiffener.limberCutType == "None")
                return sBrep;

            // get limber hole cutter points as it is on the sweep curve
            List<double> limberHolePositions = getLimberHolePointsOnSweepCurve(stiffener);

            // create potential limber hole curvess
            List<Brep> limberSolids = getLimberSolids(stiffener, limberHolePositions);

            //if there are no solids return stiffenerBrep
            if (limberSolids.Count == 0)
                return sBrep;

            // Only the largest piece of the boolean split survives as the new stiffener body.
            Brep newStiffenerBrep = splitStiffenerWithLimbers(sBrep, limberSolids);

            // store manipulated brep back into the stiffener guid if guid not empty
            if (stiffenerGuid != Guid.Empty)
            {
                // csEventHandler.OnDelete is detached around Replace so that the handler does not
                // run for any delete event the replacement raises, and it is reattached right
                // after.
                RhinoDoc.DeleteRhinoObject -= csEventHandler.OnDelete;
                RhinoDoc.ActiveDoc.Objects.Replace(stiffenerGuid, newStiffenerBrep);
                RhinoDoc.DeleteRhinoObject += csEventHandler.OnDelete;
            }

            // return manipulated brep
            return newStiffenerBrep;
        }

        /// <summary>
        /// function handlers splitting of brep (typically stiffener) with list of limber solid(s). 
        /// Note: in the event solids do not overlap with stiffener, split returns empty brep array, and
        /// we revert to provided input brep.
        /// </summary>
        /// <param name="brep"></param>
        /// <param name="limberSolids"></param>
        /// <returns></returns>
        internal static Brep splitStiffenerWithLimbers(Brep brep, List<Brep> limberSolids)
        {
            Brep[] splitResult = Brep.CreateBooleanSplit(new Brep[] { brep }, limberSolids, 0.1);

            if (splitResult.Count() == 0)
                return brep;

            // Null entries are dropped, and the piece with the largest bounding-box volume, not
            // solid volume, is kept. Cut-away limber chunks are therefore discarded whenever the
            // body's box is larger than theirs.
            return splitResult.Where(r => r != null).OrderByDescending(r => r.GetBoundingBox(true).Volume).First();
        }

        internal static void setStiffenersVisibility(List<csStiffener> stiffeners, bool isVisible)
        {
            foreach (csStiffener s in stiffeners)
            {
                if (isVisible)
                {
                    // CommitChanges is needed for the changed mode to take effect on the document
                    // object; the same applies in the hidden branch.
                    s.docObj.Attributes.Mode = ObjectMode.Normal;
                    s.docObj.CommitChanges();
                }
                else
                {
                    s.docObj.Attributes.Mode = ObjectMode.Hidden;
                    s.docObj.CommitChanges();
                }
            }
        }
    }
}
