/*
 * Turns a curved plate surface into flat-based support profiles. getCustomContours first reorients
 * the brep with customRotateBrep, which runs a chain of coarse rotation searches that shrink the
 * part's Y and Z extents, and turns a companion plane through every rotation. It then cuts the
 * brep with planes parallel to world YZ at a fixed spacing between inset end points, tagging each
 * section with a sequential contourID. buildSupports takes the rotated brep and those sections,
 * closes each section down to a common base height and applies interlock cuts. It adds the
 * profiles and the brep to the active Rhino document and writes one CurveTable row per profile
 * through a single database context. getContourEndPts bridges a section that came back in several
 * pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using System.Data.Entity;
using TalnoLor.Properties;
using Rhino.Display;


namespace TalnoLor
{
    public partial class CmdAddHullBendingParts : Command
    {
        /// <summary>
        /// Get the minimum distance endpoint between 2 curves
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static (Point3d pt1, Point3d pt2) getContourEndPts(Curve curve1, Curve curve2)
        {
            // The four endpoint pairings are measured and the pair with the smallest gap is
            // returned. For a curve1 ending at (0,0,0) and a curve2 starting at (3,0,0), the
            // result is curve1's end and curve2's start.
            double L1 = curve1.PointAtStart.DistanceTo(curve2.PointAtStart);
            double L2 = curve1.PointAtStart.DistanceTo(curve2.PointAtEnd);
            double L3 = curve1.PointAtEnd.DistanceTo(curve2.PointAtStart);
            double L4 = curve1.PointAtEnd.DistanceTo(curve2.PointAtEnd);

            double[] distances = new double[] { L1, L2, L3, L4 };
            // Ties are settled in the order L1, L2, L3, L4. If any distance is NaN, Min returns
            // NaN, no comparison matches and both points come back Unset.
            if (distances.Min() == L1)  return (curve1.PointAtStart, curve2.PointAtStart);
            else if (distances.Min() == L2) return (curve1.PointAtStart, curve2.PointAtEnd);
            else if (distances.Min() == L3) return (curve1.PointAtEnd, curve2.PointAtStart);
            else if (distances.Min() == L4) return (curve1.PointAtEnd, curve2.PointAtEnd);
            else return (Point3d.Unset, Point3d.Unset);

        }

        public static void exportLayout(RhinoPageView pageview)
        {
        }

        public static RhinoPageView addLayout(List<Guid> supportGuids)
        {
            return null;
        }

        /// <summary>
        /// Get Custom Contours for Plates
        /// </summary>
        /// <param name="partSrfBrep"></param>
        /// <returns></returns>
        private static (Brep partSrfBrep, List<Curve> contourCrvs, Plane secondPln) getCustomContours(Brep partSrfBrep, Point3d srfCentroid, Vector3d concVec, Plane secondPln, double startSpace)
        {
            (partSrfBrep, secondPln) = customRotateBrep(partSrfBrep, srfCentroid, concVec, secondPln);

            // Station spacing in model units, taken from the saved settings.
            double interval = Settings.Default.hullBendInterval;
            double minSupportHeight = Settings.Default.hullBendMinSupportHeight;
            double tol = 0.1;

            // Points far out on the X-parallel line through the centroid's Y and Z pull the
            // closest-point search to the brep's two X-ends. This relies on the rotation above
            // having shrunk the part's Y extent.
            Point3d p1 = partSrfBrep.ClosestPoint(new Point3d(-999999, srfCentroid.Y, srfCentroid.Z));
            Point3d p2 = partSrfBrep.ClosestPoint(new Point3d(999999, srfCentroid.Y, srfCentroid.Z));

            // Both ends are pulled inward along world X, the start by the caller's startSpace and
            // the end by the stored hullBendEndSpace, so no section is cut closer than those
            // distances to the ends.
            p1.Transform(Transform.Translation(Vector3d.XAxis * startSpace));
            p2.Transform(Transform.Translation(-Vector3d.XAxis * Settings.Default.hullBendEndSpace));

            // p2 is passed as the upper X limit and p1 as the lower one.
            var contourCrvs = getCustomContourCrvs(p2, interval, partSrfBrep, p1);

            return (partSrfBrep, contourCrvs, secondPln);
        }

        /// <summary>
        /// Slices the brep with planes parallel to world YZ at whole-number X positions from
        /// minPt.X up to maxPt.X. It returns at most one curve per station, in increasing X.
        /// </summary>
        private static List<Curve> getCustomContourCrvs(Point3d maxPt, double interval, Brep partSrfBrep, Point3d minPt)
        {
            List<Curve> crvs = new List<Curve>();

            int j = 1;
            // The start is rounded to a whole number, so it can land below minPt.X. With minPt.X =
            // 12.4 the first i is 12, which is skipped, and slicing starts at 12 + interval.
            for (int i = Convert.ToInt32(minPt.X); i <= maxPt.X;)
            {
                if (i < minPt.X) { }
                else
                {
                    var xplane = new Plane(Plane.WorldYZ);
                    Point3d p1 = new Point3d(i, 0, 0);
                    xplane.Translate((p1 - xplane.Origin));

                    Curve[] xCurves = Brep.CreateContourCurves(partSrfBrep, xplane);
                    //Assume only one contour exists, if not use functions below to force contours to be one
                    if (xCurves.Count() == 1)
                    {
                        xCurves[0].SetUserString("contourID", "S" + j);
                        crvs.Add(xCurves[0]);
                    }
                    // Several pieces are bridged with straight lines between the nearest ends of
                    // each consecutive pair, in the order they were returned. They are then joined
                    // with a 0.1 tolerance, and the first joined curve is kept as the station's
                    // single section.
                    if (xCurves.Count() > 1)
                    {
                        List<Curve> joinCrvs = new List<Curve>();
                        joinCrvs.AddRange(xCurves);
                        for (int c = 0; c < xCurves.Count() - 1; c++)
                        {
                            (Point3d pt1, Point3d pt2) = getContourEndPts(xCurves[c], xCurves[c + 1]);
                            joinCrvs.Add(new Line(pt1, pt2).ToNurbsCurve());
                        }
                        Curve joined = Curve.JoinCurves(joinCrvs, 0.1)[0];
                        joined.SetUserString("contourID", "S" + j);
                        crvs.Add(joined);
                    }
                    // j counts every station at or past minPt.X, including stations where no
                    // section was found, so contour IDs can skip numbers.
                    j = j + 1;
                }

                // The step is rounded to a whole number as well. An interval of 150.4 advances i
                // by 150, so in the example above the stations used are 162, 312 and so on.
                i += Convert.ToInt32(interval);
            }

            return crvs;
        }

        /// <summary>
        /// Returns a rotated copy of the brep and the plane turned by the same rotations, so the
        /// plane keeps its relation to the part. Six sweeps run in the order Z, X, Y, X, Y, Z, and
        /// each sweep feeds its chosen copy and a recomputed centroid into the next.
        /// </summary>
        private static (Brep, Plane) customRotateBrep(Brep partSrfBrep, Point3d srfCentroid, Vector3d concVec, Plane secondPln)
        {
            //Find XZ-axis rotation angle when bounding box's x-length is longest
            Dictionary<double, (Brep Item1, Plane Item2)> interationDic = new Dictionary<double, (Brep, Plane)>();

            BoundingBox tBox_ = partSrfBrep.GetBoundingBox(true);
            Point3d centroid_0 = AreaMassProperties.Compute(partSrfBrep).Centroid;

            BoundingBox tBox = partSrfBrep.GetBoundingBox(true);
            Point3d centroid = AreaMassProperties.Compute(partSrfBrep).Centroid;

            // Z axis rotation
            interationDic = new Dictionary<double, (Brep, Plane)>();
            // Each sweep tries 36 angles, from 5 to 180 degrees in 5-degree steps, about an axis
            // through the current centroid. The unrotated input is not among the tried angles.
            for (int angle = 5; angle <= 180; angle += 5)
            {
                Brep duplicate = partSrfBrep.DuplicateBrep();
                Plane duplicatePln = new Plane(secondPln);
                // The duplicate and the plane copy get the same angle about the same axis and
                // centre; turning only one would break the link the caller relies on.
                duplicate.Rotate(Math.PI * angle / 180.0, Vector3d.ZAxis, centroid);
                duplicatePln.Rotate(Math.PI * angle / 180.0, Vector3d.ZAxis, centroid);

                BoundingBox tBox1 = duplicate.GetBoundingBox(true);
                // Candidates are keyed by their bounding-box extent along Y. When two angles give
                // the same extent, the smaller angle is kept because it was added first.
                if (!interationDic.ContainsKey(tBox1.Max.Y - tBox1.Min.Y)) interationDic.Add(tBox1.Max.Y - tBox1.Min.Y, (duplicate, duplicatePln));
            }

            // Sorting by key picks the candidate with the smallest Y extent.
            var firstRotDict = interationDic.OrderBy(r => r.Key).FirstOrDefault().Value;
            Brep firstBrep = firstRotDict.Item1;
            Plane firstPln = firstRotDict.Item2;

            tBox = firstBrep.GetBoundingBox(true);
            centroid = AreaMassProperties.Compute(firstBrep).Centroid;

            // X axis rotation
            interationDic = new Dictionary<double, (Brep brepSrf, Plane frontPln)>();
            for (int angle = 5; angle <= 180; angle += 5)
            {
                Brep duplicate = firstBrep.DuplicateBrep();
                Plane duplicatePln = new Plane(firstPln);
                bool result = duplicate.Rotate(Math.PI * angle / 180.0, Vector3d.XAxis, centroid);
                duplicatePln.Rotate(Math.PI * angle / 180.0, Vector3d.XAxis, centroid);

                BoundingBox tBox1 = duplicate.GetBoundingBox(true);
                // The X- and Y-axis sweeps key on the Z extent instead, so each keeps the
                // orientation in which the part is lowest along Z.
                if (!interationDic.ContainsKey(tBox1.Max.Z - tBox1.Min.Z)) interationDic.Add(tBox1.Max.Z - tBox1.Min.Z, (duplicate, duplicatePln));
            }

            var secondRotDict = interationDic.OrderBy(r => r.Key).FirstOrDefault().Value;
            Brep secondBrep = secondRotDict.Item1;
            Plane secondPln_ = secondRotDict.Item2;

            tBox = secondBrep.GetBoundingBox(true);
            centroid = AreaMassProperties.Compute(secondBrep).Centroid;

            // Y axis rotation
            interationDic = new Dictionary<double, (Brep, Plane)>();
            for (int angle = 5; angle <= 180; angle += 5)
            {
                Brep duplicate = secondBrep.DuplicateBrep();
                Plane duplicatePln = new Plane(secondPln_);
                duplicate.Rotate(Math.PI * angle / 180.0, Vector3d.YAxis, centroid);
                duplicatePln.Rotate(Math.PI * angle / 180.0, Vector3d.YAxis, centroid);

                BoundingBox tBox1 = duplicate.GetBoundingBox(true);
                if (!interationDic.ContainsKey(tBox1.Max.Z - tBox1.Min.Z)) interationDic.Add(tBox1.Max.Z - tBox1.Min.Z, (duplicate, duplicatePln));
            }

            var thirdRotDict = interationDic.OrderBy(r => r.Key).FirstOrDefault().Value;
            Brep thirdBrep = thirdRotDict.Item1;
            Plane thirdPln = thirdRotDict.Item2;

            tBox = thirdBrep.GetBoundingBox(true);
            centroid = AreaMassProperties.Compute(thirdBrep).Centroid;

            // X axis rotation
            interationDic = new Dictionary<double, (Brep, Plane)>();
            for (int angle = 5; angle <= 180; angle += 5)
            {
                Brep duplicate = thirdBrep.DuplicateBrep();
                Plane duplicatePln = new Plane(thirdPln);
                duplicate.Rotate(Math.PI * angle / 180.0, Vector3d.XAxis, centroid);
                duplicatePln.Rotate(Math.PI * angle / 180.0, Vector3d.XAxis, centroid);

                BoundingBox tBox1 = duplicate.GetBoundingBox(true);
                if (!interationDic.ContainsKey(tBox1.Max.Z - tBox1.Min.Z)) interationDic.Add(tBox1.Max.Z - tBox1.Min.Z, (duplicate, duplicatePln));
            }

            var fourthRotDict = interationDic.OrderBy(r => r.Key).FirstOrDefault().Value;
            Brep fourthBrep = fourthRotDict.Item1;
            Plane fourthPln = fourthRotDict.Item2;

            tBox = fourthBrep.GetBoundingBox(true);
            centroid = AreaMassProperties.Compute(fourthBrep).Centroid;

            // Y axis rotation
            interationDic = new Dictionary<double, (Brep, Plane)>();
            for (int angle = 5; angle <= 180; angle += 5)
            {
                Brep duplicate = fourthBrep.DuplicateBrep();
                Plane duplicatePln = new Plane(fourthPln);
                duplicate.Rotate(Math.PI * angle / 180.0, Vector3d.YAxis, centroid);
                duplicatePln.Rotate(Math.PI * angle / 180.0, Vector3d.YAxis, centroid);

                BoundingBox tBox1 = duplicate.GetBoundingBox(true);
                if (!interationDic.ContainsKey(tBox1.Max.Z - tBox1.Min.Z)) interationDic.Add(tBox1.Max.Z - tBox1.Min.Z, (duplicate, duplicatePln));
            }

            var fifthRotDict = interationDic.OrderBy(r => r.Key).FirstOrDefault().Value;
            Brep fifthBrep = fifthRotDict.Item1;
            Plane fifthPln = fifthRotDict.Item2;

            tBox = fifthBrep.GetBoundingBox(true);
            centroid = AreaMassProperties.Compute(fifthBrep).Centroid;

            // Z axis rotation
            interationDic = new Dictionary<double, (Brep, Plane)>();
            for (int angle = 5; angle <= 180; angle += 5)
            {
                Brep duplicate = fifthBrep.DuplicateBrep();
                Plane duplicatePln = new Plane(fifthPln);
                duplicate.Rotate(Math.PI * angle / 180.0, Vector3d.ZAxis, centroid);
                duplicatePln.Rotate(Math.PI * angle / 180.0, Vector3d.ZAxis, centroid);

                BoundingBox tBox1 = duplicate.GetBoundingBox(true);
                if (!interationDic.ContainsKey(tBox1.Max.Y - tBox1.Min.Y)) interationDic.Add(tBox1.Max.Y - tBox1.Min.Y, (duplicate, duplicatePln));
            }

            var sixthRotDict = interationDic.OrderBy(r => r.Key).FirstOrDefault().Value;
            Brep sixthBrep = sixthRotDict.Item1;
            Plane sixthPln = sixthRotDict.Item2;

            //If lowest Z not curved surface
            Vector3d upZdir = -Vector3d.ZAxis;
            // concVec is used as given and is not rotated with the brep. angle1 is its angle to -Z
            // and angle2 the angle of its reverse, so angle1 > angle2 means concVec leans toward
            // +Z.
            double angle1 = Vector3d.VectorAngle(concVec, upZdir);
            double angle2 = Vector3d.VectorAngle(-concVec, upZdir);

            //Flip again
            if (angle1 > angle2 & Settings.Default.supportSideIndex == 0)
            {
                // With supportSideIndex 0 and concVec leaning toward +Z, the part is turned half a
                // turn about an X-parallel axis through the centroid of its first face. With index
                // 1 the flip happens when concVec leans toward -Z, and other indexes never flip.
                sixthBrep.Rotate(Math.PI, Vector3d.XAxis, AreaMassProperties.Compute(sixthBrep.Faces[0]).Centroid);
                // The centroid is recomputed after the brep has flipped. The turn is about an axis
                // through that same centroid, so the point does not move and the plane gets the
                // same rotation.
                sixthPln.Rotate(Math.PI, Vector3d.XAxis, AreaMassProperties.Compute(sixthBrep.Faces[0]).Centroid);
            }

            if (angle1 < angle2 & Settings.Default.supportSideIndex == 1)
            {
                sixthBrep.Rotate(Math.PI, Vector3d.XAxis, AreaMassProperties.Compute(sixthBrep.Faces[0]).Centroid);
                sixthPln.Rotate(Math.PI, Vector3d.XAxis, AreaMassProperties.Compute(sixthBrep.Faces[0]).Centroid);
            }

            return (sixthBrep, sixthPln);
        }


        /// <summary>
        /// Build supporting bars for Custom curved brep
        /// </summary>
        /// <param name="rotatedBrep"></param>
        /// <param name="srfCentroid"></param>
        /// <param name="partName"></param>
        /// <param name="plnTopln"></param>
        /// <param name="contourCrvs"></param>
        public static List<Guid> buildSupports(Brep rotatedBrep, Point3d srfCentroid, string partId, Transform plnTopln, List<Curve> contourCrvs, string partName, double startSpace)
        {
            //Initialize 
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            //Local Variables
            int projId = Settings.Default.activeProjectId;
            double interval = Settings.Default.hullBendInterval;
            double minSupportHeight = Settings.Default.hullBendMinSupportHeight;
            double tol = 0.1;

            //Extend inclined search of perpendicular support points unlimitedly
            Point3d p1 = rotatedBrep.ClosestPoint(new Point3d(-999999, srfCentroid.Y, srfCentroid.Z));
            // As in getCustomContours, far points on the centroid's X-parallel line find the two
            // X-ends of the rotated brep.
            Point3d p2 = rotatedBrep.ClosestPoint(new Point3d(999999, srfCentroid.Y, srfCentroid.Z));

            // Here the ends move along the line joining them rather than along world X. For p1 =
            // (0,0,0), p2 = (1000,0,30) and startSpace 100, p1 moves about 99.96 in X and 3.0 in
            // Z.
            p1.Transform(Transform.Translation((p2 - p1) * startSpace / (p2 - p1).Length));
            p2.Transform(Transform.Translation((p1 - p2) * Settings.Default.hullBendEndSpace / (p1 - p2).Length));

            // The closest point to a spot far below the centroid gives the underside height that
            // every support base is measured from.
            Point3d zMin = rotatedBrep.ClosestPoint(new Point3d(srfCentroid.X, srfCentroid.Y, -999999));

            //Find cutoff plane
            double zClearance = zMin.Z - minSupportHeight;

            // zClearance is that underside height lowered by minSupportHeight (for example 120 -
            // 80 = 40) and is the common base line of every profile. The cutters are built once
            // from all contours and this height, then reused for each profile.
            var interlockCutters = GetInterlockCutters(contourCrvs, zClearance);
            var cutterBreps = interlockCutters.Item1;
            var cutterBrepsBrack = interlockCutters.Item2;

            //Build Latitudinal Support Lines
            int j = 1;
            List<Guid> supportGuids = new List<Guid>();

            // One database context serves the whole loop. Each contour saves its own changes, so
            // profiles written before a failure stay stored.
            using (steelerEntities db = new steelerEntities())
            {
                // Runs once, before any new support row is added in this context.
                cleanPreSupports(db, partId);

                foreach (var contour in contourCrvs)
                {
                    // Sections shorter than 100 units are logged as millimetres and produce no
                    // profile, no document curve, no table row and no returned id.
                    if (contour.GetLength() < 100)
                    {
                        csLogger.log("Skipping a support with contour length " + contour.GetLength().ToString("F2") + "mm, which is lower than 100mm!");
                        continue;
                    }

                    Point3d p1_ = contour.PointAtStart;
                    Point3d p2_ = contour.PointAtEnd;
                    // For longitudinal contours both ends are set to 150 above the base, so their
                    // verticals are 150 high whatever the section's shape.
                    if (contour.GetUserString("NSContourType") == "Longitudinal")
                    {
                        p1_.Z = zClearance + 150;
                        p2_.Z = zClearance + 150;
                    }

                    // The profile is the section closed down to the base: two verticals from its
                    // ends to zClearance and a bottom line between their feet.
                    Curve s1 = new Line(p1_, new Point3d(p1_.X, p1_.Y, zClearance)).ToNurbsCurve();
                    Curve s2 = new Line(p2_, new Point3d(p2_.X, p2_.Y, zClearance)).ToNurbsCurve();
                    Curve Ucrv = new Line(new Point3d(p1_.X, p1_.Y, zClearance), new Point3d(p2_.X, p2_.Y, zClearance)).ToNurbsCurve();
                    // The pieces are joined with tolerance 0.1 and the first result is kept. For
                    // longitudinal contours this join is then overwritten by one that uses a
                    // straight top line between the lowered ends.
                    Curve joinCrv = Curve.JoinCurves(new Curve[] { contour, s1, s2, Ucrv }, tol)[0];

                    //Longitudinal support calculations
                    if (contour.GetUserString("NSContourType") == "Longitudinal")
                        joinCrv = Curve.JoinCurves(new Curve[] { new Line(p1_, p2_).ToNurbsCurve(), s1, s2, Ucrv }, tol)[0];

                    //Add interlock cuts
                    joinCrv = ApplyInterlockCutters(contour, joinCrv, cutterBreps, cutterBrepsBrack);

                    //Add Curve
                    Guid guid = doc.Objects.AddCurve(joinCrv);
                    // Document ids are collected in contour order.
                    supportGuids.Add(guid);
                    RhinoObject obj = new ObjRef(guid).Object();
                    // The user string links the curve to its part, and CommitChanges is needed for
                    // the attribute change to reach the document object.
                    obj.Attributes.SetUserString("NSBendingObjOf", partId);
                    obj.CommitChanges();

                    //Add supportBar to table
                    string partId_ = contour.GetUserString("contourID") + "-" + partId + getThkMatAbbrv(); //partId construct
                    DbSet<CurveTable> CurveTable_ = db.CurveTable;
                    CurveTable newCurveRecord = new CurveTable();
                    // PartID is built from the contourID, a dash, partId, the thickness-material
                    // abbreviation, a colon and partName. partId_ is the same text without the
                    // colon and name, and it is passed to the marker.
                    newCurveRecord.PartID = contour.GetUserString("contourID") + "-" + partId + getThkMatAbbrv() + ":" + partName;
                    newCurveRecord.CurveData = csMethods.serializeCurve(joinCrv);
                    // The same serialized profile is stored as both CurveData and UnrolledData. A
                    // marker follows only for latitudinal contours, and only when distTypesIndex
                    // is 1.
                    newCurveRecord.UnrolledData = csMethods.serializeCurve(joinCrv);
                    newCurveRecord.ProjectID = Settings.Default.activeProjectId;
                    CurveTable_.Add(newCurveRecord);
                    db.SaveChanges();

                    //Add Points for Strip Supports Only
                    if (Settings.Default.distTypesIndex == 1)
                        if (contour.GetUserString("NSContourType") == "Latitudinal")
                            addSupportMarker(db, partId, joinCrv, rotatedBrep, contour.GetUserString("contourID"), contour, plnTopln, partId_);

                    //Remove Cut Out info
                    var cutouts = db.CurveTable.Where(r => r.PartID.Equals(partId) && r.ProjectID == projId).ToArray();
                    // After each profile, rows whose PartID equals partId exactly are removed from
                    // CurveTable and CutoutTable for the active project. The new support rows
                    // carry longer PartIDs, so they never match.
                    foreach (CurveTable r in cutouts)
                    {
                        if (r != null) db.CurveTable.Remove(r);
                    }

                    var cutoutsDb = db.CutoutTable.Where(r => r.PartID.Equals(partId) && r.ProjectID == projId).ToList();
                    foreach (CutoutTable r in cutoutsDb)
                        db.CutoutTable.Remove(r);

                    // Removals are saved per contour, so they are stored even if a later contour
                    // fails.
                    db.SaveChanges();

                    csLogger.log("Support {" + contour.GetUserString("contourID") + "} builded and markered on part {" + partId + "}");

                    j++;
                }
            }

            //Get Part Surface
            Guid guid3 = doc.Objects.AddBrep(rotatedBrep);
            // After the loop the rotated brep itself is added and tagged with the same
            // NSBendingObjOf value, so it sits in support orientation beside its profiles. This
            // happens even when every contour was skipped.
            RhinoObject obj3 = new ObjRef(guid3).Object();
            obj3.Attributes.SetUserString("NSBendingObjOf", partId);
            obj3.CommitChanges();

            // Only the profile curve ids are returned, not the brep's id.
            return supportGuids;
        }
    }
}
