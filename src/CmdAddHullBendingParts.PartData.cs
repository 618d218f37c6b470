/*
 * Builds hull bending supports for a plate part from its contour curves and records them both in
 * the Rhino document and in the project database. getPartData reads the selected part's surface
 * back from the database, and getConcaveVector uses the part's throw direction to choose a side of
 * that surface. GetInterlockCutters turns contours into slab cutters, ApplyInterlockCutters trims
 * a support outline with them, and getPlanarSupportCrv flattens an outline that is not planar.
 * addSupportMarker stores a reference curve and a Marker row under the name "supportName-partId",
 * and cleanPreSupports later matches that name to delete a part's earlier supports.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.UI;

namespace TalnoLor
{
    public partial class CmdAddHullBendingParts : Command
    {
        /// <summary>
        /// Material names read by getThkMatAbbrv at Settings.Default.supportMaterialIndex. The list
        /// starts empty here, so it has to be filled before getThkMatAbbrv runs, or the index
        /// throws.
        /// </summary>
        private static List<string> materials = new List<string>();
        private static List<string> sides = new List<string>() { "DefineSurface", "OtherSide" };
        private static List<string> distTypes = new List<string>() { "Frames", "Custom", "Marche" };

        /// <summary>
        /// Trims a closed support outline with the slab cutters of the crossing direction and
        /// returns the trimmed outline as one curve.
        /// </summary>
        private static Curve ApplyInterlockCutters(Curve contourCrv, Curve joinedCrv, List<Brep> latCutters, List<Brep> lonCutters)
        {
            // The outline becomes a planar face so that the slab breps can split it. First() needs
            // joinedCrv to be closed and planar within 0.1.
            var supportCrvBrep = Brep.CreatePlanarBreps(joinedCrv, tolerance: 0.1).First();

            // Longitudinal contours are cut only by latCutters, and every other type only by
            // lonCutters. After each split, the piece with the largest summed edge length is kept
            // and the notch offcut is dropped. For example, from pieces with perimeters 4600 and
            // 170, the 4600 piece is kept.
            if (contourCrv.GetUserString("NSContourType") == "Longitudinal")
                foreach (var latCutter in latCutters)
                    supportCrvBrep = supportCrvBrep.Split(latCutter, 0.1).OrderByDescending(r => r.Edges.Select(e => e.GetLength()).Sum()).First();
            else
                foreach (var lonCutter in lonCutters)
                    supportCrvBrep = supportCrvBrep.Split(lonCutter, 0.1).OrderByDescending(r => r.Edges.Select(e => e.GetLength()).Sum()).First();

            // Joins the edges of the trimmed face back into a curve. Only the first joined curve
            // is returned.
            var ncontourCrv = Curve.JoinCurves(supportCrvBrep.Edges, 0.1)[0];

            return ncontourCrv;
        }

        /// <summary>
        /// Builds one closed slab per contour, centred on the vertical plane through that contour's
        /// start and end points.
        /// </summary>
        private static (List<Brep> latCutters, List<Brep> lonCutters) GetInterlockCutters(List<Curve> contourCrvs, double baseZval)
        {
            // Half the support thickness is used because the face is offset to both sides. A
            // setting of 10 gives 5 on each side, which makes a slab 10 thick.
            var supportThk = Settings.Default.hullBendSupportThk / 2;
            var lonCutters = new List<Brep>();
            var latCutters = new List<Brep>();
            foreach (var contourCrv in contourCrvs)
            {
                if (contourCrv.GetUserString("NSContourType") == "Longitudinal")
                {
                    // Only the end points are used, so the cutter follows the straight chord
                    // between them and ignores the curve's shape. Longitudinal contours give a
                    // band from baseZval - 10 to baseZval + 75.
                    var cutterCrv = new Polyline(new Point3d[] { new Point3d(contourCrv.PointAtStart.X, contourCrv.PointAtStart.Y, baseZval + 75), new Point3d(contourCrv.PointAtStart.X, contourCrv.PointAtStart.Y, baseZval - 10), new Point3d(contourCrv.PointAtEnd.X, contourCrv.PointAtEnd.Y, baseZval - 10), new Point3d(contourCrv.PointAtEnd.X, contourCrv.PointAtEnd.Y, baseZval + 75), new Point3d(contourCrv.PointAtStart.X, contourCrv.PointAtStart.Y, baseZval + 75) }).ToNurbsCurve();

                    var cutterBrep = Brep.CreatePlanarBreps(cutterCrv, 0.1).First();
                    // bothSides and createSolid are both true, so the offset gives a closed slab
                    // rather than a single sheet. Slabs from longitudinal contours are collected
                    // in latCutters.
                    var interlockCrv = Brep.CreateFromOffsetFace(cutterBrep.Faces[0], supportThk, 0.1, true, true);
                    latCutters.Add(interlockCrv);
                }
                else
                {
                    // Other contours give a band from baseZval + 75 up to baseZval + 7500. The two
                    // bands meet at baseZval + 75, so each crossing cutter removes a different
                    // height range.
                    var cutterCrv = new Polyline(new Point3d[] { new Point3d(contourCrv.PointAtStart.X, contourCrv.PointAtStart.Y, baseZval + 7500), new Point3d(contourCrv.PointAtStart.X, contourCrv.PointAtStart.Y, baseZval + 75), new Point3d(contourCrv.PointAtEnd.X, contourCrv.PointAtEnd.Y, baseZval + 75), new Point3d(contourCrv.PointAtEnd.X, contourCrv.PointAtEnd.Y, baseZval + 7500), new Point3d(contourCrv.PointAtStart.X, contourCrv.PointAtStart.Y, baseZval + 7500) }).ToNurbsCurve();
                    var cutterBrep = Brep.CreatePlanarBreps(cutterCrv, 0.1).First();
                    var interlockCrv = Brep.CreateFromOffsetFace(cutterBrep.Faces[0], supportThk, 0.1, true, true);
                    lonCutters.Add(interlockCrv);
                }
            }
            return (lonCutters, latCutters);
        }

        /// <summary>
        /// Returns the outline unchanged when it is planar. Otherwise it extrudes the outline along
        /// X and flattens that surface with the nesting helpers.
        /// </summary>
        private Curve getPlanarSupportCrv(Curve joinedCrv)
        {
            if (joinedCrv.IsPlanar())
            {
                return joinedCrv;
            }
            else
            {
                // A unit extrusion along X turns the curve into a surface that the flattening
                // helpers accept.
                Surface rotatedUSrf = Surface.CreateExtrusion(joinedCrv, Vector3d.XAxis);
                Brep rotatedUBrep = rotatedUSrf.ToBrep();
                var result = GetPartToNestForm.MakeUnroll(rotatedUBrep, new List<csMarker>(), "Unknown", "Unknown", csEnum.Throw.Unset);
                var nestBreps = result.Item1;
                var nestCrvs = result.Item2;
                // The helpers are tried in order: MakeSquish runs only when MakeUnroll yields no
                // breps, and MakeSmash only when MakeSquish yields none too.
                if (nestBreps.Count() == 0)
                {
                    var result1 = GetPartToNestForm.MakeSquish(rotatedUBrep, new List<csMarker>(), "Unknown", "Unknown", csEnum.Throw.Unset);
                    nestBreps = result1.Item1;
                    nestCrvs = result1.Item2;
                }
                if (nestBreps.Count() == 0)
                {
                    var result2 = GetPartToNestForm.MakeSmash(rotatedUBrep, new List<csMarker>(), "Unknown", "Unknown", csEnum.Throw.Unset);
                    nestBreps = result2.Item1;
                    nestCrvs = result2.Item2;
                }
                // The edges of the first flattened brep are joined, and the first joined curve
                // becomes the planar outline.
                Curve[] edgeCrvs = nestBreps[0].DuplicateEdgeCurves();
                var joinedCrv1 = Curve.JoinCurves(edgeCrvs, 0.1)[0];

                return joinedCrv1;
            }
        }


        /// <summary>
        /// Produces ":" + thickness + ":" + material name. For example, thickness 10 gives ":10:"
        /// followed by the selected material's name.
        /// </summary>
        public static string getThkMatAbbrv()
        {
            return ":" + Settings.Default.hullBendSupportThk + ":" + materials[Settings.Default.supportMaterialIndex];
        }

        /// <summary>
        /// Places the contour as a reference curve, marks it on rotatedBrep using a side vector
        /// derived from the support outline, moves it with plnTopln, tags it, and saves a Marker
        /// row for it.
        /// </summary>
        private static void addSupportMarker(steelerEntities db, string partId,
            Curve joinedCrv, Brep rotatedBrep, string supportName, Curve contourCrv, Transform plnTopln, string supportRecName)
        {
            var doc = RhinoDoc.ActiveDoc;

            // The outline's plane and its bounding-box centre are the references used to pick the
            // marking side.
            joinedCrv.TryGetPlane(out var supportPlane, 0.1);
            var supportBbox = joinedCrv.GetBoundingBox(true);
            var refCrvCenter = contourCrv.PointAtNormalizedLength(0.5);
            var evalPnt = new Point3d(refCrvCenter);
            var evalPntNeg = new Point3d(refCrvCenter);

            // The face normal is taken at the point nearest the contour midpoint, and a point one
            // unit along each direction of it is tested.
            rotatedBrep.Faces[0].ClosestPoint(refCrvCenter, out double u, out double v);

            var normal_onside = rotatedBrep.Faces[0].NormalAt(u, v);
            var normal_otherside = -rotatedBrep.Faces[0].NormalAt(u, v);
            var normal_chosen = Vector3d.Unset;

            evalPnt.Transform(Transform.Translation(normal_onside));
            evalPntNeg.Transform(Transform.Translation(normal_otherside));

            // Keeps the normal whose test point is nearer the outline's bounding-box centre. For
            // example, distances of 40 and 42 choose normal_onside.
            normal_chosen = (evalPnt.DistanceTo(supportBbox.Center) < evalPntNeg.DistanceTo(supportBbox.Center)) ? normal_onside : normal_otherside;
            var evalPntChosen = (evalPnt.DistanceTo(supportBbox.Center) < evalPntNeg.DistanceTo(supportBbox.Center)) ? evalPnt : evalPntNeg;

            evalPnt = new Point3d(refCrvCenter);
            evalPntNeg = new Point3d(refCrvCenter);
            // Repeats the test with the support plane normal, so that sideMarkVector points to the
            // same side as the chosen face normal.
            evalPnt.Transform(Transform.Translation(supportPlane.Normal));
            evalPntNeg.Transform(Transform.Translation(-supportPlane.Normal));

            var sideMarkVector = (evalPnt.DistanceTo(evalPntChosen) < evalPntNeg.DistanceTo(evalPntChosen)) ? supportPlane.Normal : -supportPlane.Normal;


            // Adds the contour to the document so that it can be passed to SetMarkersDB.yon as a
            // document object.
            var refCrvObView = doc.Objects.AddCurve(contourCrv);
            var crvRef_2 = new ObjRef(refCrvObView);
            var refCrvOb = crvRef_2.Object();

            SetMarkersDB.yon(refCrvOb, rotatedBrep, "", null, false, csEnum.Throw.Unset, _normal: sideMarkVector);

            // Move ref crv to top panel location
            doc.Objects.Transform(refCrvObView, plnTopln, true);

            // Upddate uswer attribute of ref crv to help deletion
            var refCrvRef = new ObjRef(refCrvObView);
            var refCrvOb1 = refCrvRef.Object();
            // This "supportName-partId" tag is the key cleanPreSupports compares against
            // markingPartID-partId to find the curve again.
            refCrvOb1.Attributes.SetUserString("NSSupportCurveName", supportName + "-" + partId);
            refCrvOb1.CommitChanges();

            // The serialized curve is read after the transform, so the row stores the moved
            // position.
            db.Marker.Add(new Marker
            {
                markingPartID = supportName,
                MarkerData = csMethods.serializeCurve(refCrvRef.Curve()),
                containerPartID = partId,
                fromStiffener = false,
                onOtherSide = false,
                ProjectID = Settings.Default.activeProjectId
            });

            db.SaveChanges();
        }

        /// <summary>
        /// Deletes a part's earlier support objects from the document and its support rows from the
        /// database in the active project.
        /// </summary>
        public static void cleanPreSupports(steelerEntities db, string partId)
        {

            // Matches curve rows whose PartID ends with "-partId" or contains "-partId:", so IDs
            // with a ':'-separated suffix are also caught. Marker rows are limited to
            // markingPartIDs starting with "S".
            var previousCurveRecords = db.CurveTable.Where(r => (r.PartID.EndsWith("-" + partId) | r.PartID.Contains("-" + partId + ":")) & r.ProjectID == Settings.Default.activeProjectId).ToList();
            var previousMarkerRecords = db.Marker.Where(r => r.containerPartID == partId & r.ProjectID == Settings.Default.activeProjectId & r.markingPartID.StartsWith("S")).ToList();
            var previousMarkerData = previousMarkerRecords.Select(r => $"{r.markingPartID}-{partId}").ToList();

            // Rebuilds the "markingPartID-partId" names written by addSupportMarker and finds the
            // curves that carry them. Objects tagged NSBendingObjOf with this partId are deleted
            // as well.
            var previousCurveObjs = RhinoDoc.ActiveDoc.Objects
                .FindByObjectType(ObjectType.Curve)
                .Where(r => previousMarkerData.Contains(r.Attributes.GetUserString("NSSupportCurveName")))
                .ToList();
            previousCurveObjs.AddRange(RhinoDoc.ActiveDoc.Objects.FindByUserString("NSBendingObjOf", partId, true));

            foreach (var obj in previousCurveObjs)
                RhinoDoc.ActiveDoc.Objects.Delete(obj, true, true);

            // Database rows are removed after the document objects, and all of them are committed
            // in one SaveChanges.
            db.CurveTable.RemoveRange(previousCurveRecords);
            db.Marker.RemoveRange(previousMarkerRecords);
            db.SaveChanges();
            csLogger.log("Previous supports deleted for part {" + partId + "}");
        }

        /// <summary>
        /// Picks the normal of the part's first face that points away from a far point placed in
        /// the throw direction, at the face point nearest the area centroid.
        /// </summary>
        public static (Vector3d markingMeterReferenceVector, Point3d projPntOnPart) getConcaveVector(Brep partBrep, csEnum.Throw thrw)
        {
            // Define concave face picker vector
            var boundSpherePoint = AreaMassProperties.Compute(partBrep).Centroid;
            // Far points sit 999999 along the throw axis. Unset and any unlisted throw leave the
            // point at the origin.
            var concaveReferenceVector = new Point3d();
            switch (thrw)
            {
                case csEnum.Throw.Down:
                    concaveReferenceVector = new Point3d(0, 0, -999999);
                    break;
                case csEnum.Throw.Stb:
                    concaveReferenceVector = new Point3d(0, -999999, 0);
                    break;
                case csEnum.Throw.Aft:
                    concaveReferenceVector = new Point3d(-999999, 0, 0);
                    break;
                case csEnum.Throw.Ps:
                    concaveReferenceVector = new Point3d(0, 999999, 0);
                    break;
                case csEnum.Throw.Fwd:
                    concaveReferenceVector = new Point3d(999999, 0, 0);
                    break;
                case csEnum.Throw.Up:
                    concaveReferenceVector = new Point3d(0, 0, 999999);
                    break;
            }

            // Get the closest point on the part to the centroid
            partBrep.Faces[0].ClosestPoint(boundSpherePoint, out double u, out double v);
            var projPntOnPart = partBrep.Faces[0].PointAt(u, v);
            var normal_0 = partBrep.Faces[0].NormalAt(u, v);

            // Distance control to pick the side facing away from the reference point
            var projPntOnPart_plus = new Point3d(projPntOnPart);
            var projPntOnPart_minus = new Point3d(projPntOnPart);
            projPntOnPart_plus.Transform(Transform.Translation(normal_0));
            projPntOnPart_minus.Transform(Transform.Translation(-normal_0));
            // For example, with Down the reference is (0,0,-999999). A +Z normal moves the plus
            // point away from it, so +Z is returned and points up, away from the throw.
            if (projPntOnPart_plus.DistanceTo(concaveReferenceVector) < projPntOnPart_minus.DistanceTo(concaveReferenceVector)) { return (-normal_0, projPntOnPart); }
            else { return (normal_0, projPntOnPart); }
        }

        /// <summary>
        /// Loads a selected part's Brep and throw from the database. Its first field is false when
        /// the object has no PartID, the part record is missing, or no surface row exists.
        /// </summary>
        public static (bool pass, Brep partBrep, csEnum.Throw thrw, string partId, string customName) getPartData(ObjRef partRef, RhinoDoc doc)
        {
            var partId = doc.Objects.FindId(partRef.ObjectId).Attributes.GetUserString("PartID");

            if (partId == null) { return (false, null, csEnum.Throw.Unset, "", ""); }

            using (var db = new steelerEntities())
            {
                var partDb = db.PartList.FirstOrDefault(r => r.PartID == partId & r.ProjectID == Settings.Default.activeProjectId);
                if (partDb == null) { csLogger.log($"FAILED TO FIND PART RECORD OF '{partId}' IN PROJECT '{Settings.Default.activeproject}'!"); return (false, null, csEnum.Throw.Unset, "", ""); }
                var surfaceDb = db.SurfaceTable.FirstOrDefault(r => r.PartID == partId && r.ProjectID == Settings.Default.activeProjectId);
                if (surfaceDb == null) { csLogger.log($"SELECTED PART IS CURVE ORIGINED!"); return (false, null, csEnum.Throw.Unset, "", ""); }
                // Marks the part record and saves it before the surface is deserialized, so this
                // update remains even if the later steps throw.
                partDb.Document = "Plate Bending Scheme";
                db.SaveChanges();

                var dbBytes = surfaceDb.SurfaceData;
                var dbStream = new System.IO.MemoryStream();
                dbStream.Write(dbBytes, 0, dbBytes.Length);
                dbStream.Position = 0;
                Brep dbBrep;
                // Stored surface data can be a single Brep or an array; for an array, its first
                // Brep is used.
                if (!(csMethods.DeserializeFromBytes(dbBytes) is Brep[]))
                    dbBrep = (csMethods.DeserializeFromBytes(dbBytes) as Brep);
                else
                    dbBrep = (csMethods.DeserializeFromBytes(dbBytes) as Brep[])[0];

                // Uses NSCustomPartName when it is present and not blank, and falls back to the
                // PartID user string otherwise.
                var customName = string.IsNullOrWhiteSpace(partRef.Object().Attributes.GetUserString("NSCustomPartName")) ? partRef.Object().Attributes.GetUserString("PartID") : partRef.Object().Attributes.GetUserString("NSCustomPartName");

                return (true, dbBrep, csEnum.getThrow(partDb.Throw), partId, customName);
            }
        }
    }
}
