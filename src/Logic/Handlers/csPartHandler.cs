/*
 * Moves, trims and rebuilds plate parts in the active Rhino document, and keeps the part records
 * in the database in step with the geometry. A part is either a "Curve" part (one boundary curve
 * plus cutout curves) or a surface part (a Brep), and its stored geometry is restored by trying
 * each serialized shape it may hold. Trimming and moving both end in
 * updatePartGeometriesInDatabase, which deletes the part's document object, adds temporary origin
 * objects, rebuilds the part, works out a new position, id, weight and centre of gravity, and then
 * deletes the temporary objects. The document delete listener is switched off while the handler
 * deletes its own objects and switched back on afterwards. Further helpers restore uncut data,
 * format part numbers, read part ids from user strings and check that a selection of parts
 * matches.
 */
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    class csPartHandler
    {
        /// <summary>
        /// Curve parts get a planar Brep built from the PartList CurveData, which may hold a Curve
        /// array or a single Curve. Other parts read SurfaceTable data stored as a Brep, a Brep
        /// array or a NurbsSurface array, and the first element is taken in the array cases.
        /// </summary>
        internal static Brep getSurfaceBrep(PartList record, SurfaceTable srfRec)
        {

            if (record.PartType == "Curve")
            {
                Curve[] curves = csMethods.DeserializeFromBytes(record.CurveData) as Curve[];

                // When the bytes don't hold an array, they are deserialized again and the single
                // curve is wrapped, so CreatePlanarBreps always gets an array.
                if (curves == null) curves = new[] { csMethods.DeserializeFromBytes(record.CurveData) as Curve };

                // Only the first planar Brep is returned, so if the curves bound several separate
                // regions, all but one are dropped.
                return Brep.CreatePlanarBreps(curves, 0.1)[0];
            }
            else
            {
                Brep surfaceBrep = csMethods.DeserializeFromBytes(srfRec.SurfaceData) as Brep;

                // Each fallback deserializes the bytes again. Because `as` gives null on a type
                // mismatch, the order of the tries (Brep, then Brep[], then NurbsSurface[])
                // decides which stored shape is recognised.
                if (surfaceBrep == null)
                {
                    Brep[] surfaceBreps = csMethods.DeserializeFromBytes(srfRec.SurfaceData) as Brep[];

                    if (surfaceBreps == null)
                    {
                        surfaceBrep = (csMethods.DeserializeFromBytes(srfRec.SurfaceData) as NurbsSurface[])[0].ToBrep();
                    }
                    else
                    {
                        surfaceBrep = surfaceBreps[0];
                    }
                }

                return surfaceBrep;
            }

        }

        /// <summary>
        /// Adds the boundary curve with the largest area and the inner curves of the brep to the document
        /// </summary>
        internal static (Guid originBCrvGuid, List<Guid> originCutoutCrvGuids, List<Guid> allCrvGuids) getCrvOriginGuids(Brep partBrep)
        {

            // Joins the Brep's edges into loops, takes the loop enclosing the largest area as the
            // boundary and adds every other loop to the document as a cutout. Example: a plate
            // with two holes joins into three closed loops, and the outer loop wins on area.
            RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;
            Curve[] allCrvs = Curve.JoinCurves(partBrep.DuplicateEdgeCurves(), 0.1);

            var originBoundaryCrv = allCrvs.OrderByDescending(r => AreaMassProperties.Compute(r, 0.1).Area).FirstOrDefault();
            var inners = allCrvs.Except(new[] { originBoundaryCrv }).ToArray();

            Guid originBCrvGuid = rhinoDoc.Objects.AddCurve(originBoundaryCrv);
            List<Guid> originCutoutCrvGuids = new List<Guid>();

            foreach (var item in inners)
                originCutoutCrvGuids.Add(rhinoDoc.Objects.AddCurve(item));

            // The combined list holds the boundary first, then the cutouts in join order.
            var allCrvGuids = new List<Guid>();
            allCrvGuids.Add(originBCrvGuid);
            allCrvGuids.AddRange(originCutoutCrvGuids);

            return (originBCrvGuid, originCutoutCrvGuids, allCrvGuids);
        }

        /// <summary>
        /// The cut runs along the straight segment startPt to endPt, or along splitCrv when one is
        /// given. When getOriginsWithTrim returns a boundary curve, the unchanged cutouts are added
        /// to it and a new planar Brep is built; otherwise its split Brep is used. On a failed trim
        /// the original boundary comes back, so the part is rebuilt from its old outline.
        /// </summary>
        internal static void trimPart(csPart part, Point3d startPt, Point3d endPt, Curve splitCrv = null)
        {
            var (trimmedOriginCrv, trimmedOriginbreps) = getOriginsWithTrim(part.originBCrv, part.originBrep, startPt, endPt, splitCrv);

            // Non-null whenever the part has a boundary curve, including on failure, so the Brep
            // returned alongside it is replaced here.
            if (trimmedOriginCrv != null)
            {
                var allCrvs = new List<Curve> { trimmedOriginCrv };
                allCrvs.AddRange(part.originCutoutCrvs);

                trimmedOriginbreps = Brep.CreatePlanarBreps(allCrvs, 0.1)[0];
            }

            updatePartGeometriesInDatabase(trimmedOriginbreps, ref part);
        }

        /// <summary>
        /// Works in curve mode when a boundary curve exists and in surface mode otherwise. Curve
        /// mode returns a closed curve and a null Brep; surface mode returns a null curve and the
        /// kept piece of the Brep.
        /// </summary>
        private static (Curve trimmedOriginCrv, Brep trimmedOriginbreps) getOriginsWithTrim(Curve originBCrv, Brep originBrep, Point3d startPt, Point3d endPt, Curve splitCrv)
        {
            RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;

            if (originBCrv != null)
            {
                double t_start, t_end;

                if (splitCrv != null)
                {
                    // With splitCrv given, its end points set the cut parameters and startPt and
                    // endPt are ignored.
                    originBCrv.ClosestPoint(splitCrv.PointAtStart, out t_start);
                    originBCrv.ClosestPoint(splitCrv.PointAtEnd, out t_end);
                }
                else
                {
                    originBCrv.ClosestPoint(startPt, out t_start);
                    originBCrv.ClosestPoint(endPt, out t_end);
                }

                // Splitting the closed boundary at two parameters gives two pieces, and the longer
                // one is kept (by length, despite the variable name). Example: a 1000 x 500
                // rectangle cut straight across 100 from one short side gives pieces of 700 and
                // 2300. The 2300 piece joins the 500 cut to form a 900 x 500 outline.
                var splitInners = originBCrv.Split(new[] { t_start, t_end });
                var maxArea = splitInners.OrderByDescending(r => r.GetLength()).FirstOrDefault();

                Curve[] curves;
                if (splitCrv != null)
                {
                    curves = Curve.JoinCurves(new[] { maxArea, splitCrv }, 0.1);
                }
                else
                {
                    curves = Curve.JoinCurves(new[] { maxArea, new Line(startPt, endPt).ToNurbsCurve() }, 0.1);
                }

                // Exactly one joined curve is needed. If the cutter's ends don't meet the kept
                // piece within 0.1, the join gives more curves, a message is shown and the inputs
                // are returned unchanged.
                if (curves.Count() != 1)
                {
                    csLogger.showMB("FAILED TO TRIM!");
                    return (originBCrv, originBrep);
                }

                return (curves[0], null);
            }
            else
            {
                // Surface mode uses the straight segment as the default cutter and replaces it
                // with splitCrv when one is given.
                Curve cutter = new Line(startPt, endPt).ToNurbsCurve();

                if (splitCrv != null) cutter = splitCrv;

                var newSrfs = originBrep.Split(new[] { cutter }, 0.1);
                // If the cutter doesn't split the Brep, it is projected onto the Brep along the
                // vector from its midpoint to the nearest Brep point, and the split is retried. A
                // second empty result, or any exception such as First on an empty projection, logs
                // a message and returns the inputs.
                if (newSrfs.Count() == 0)
                {
                    try
                    {
                        Point3d closestPoint = originBrep.ClosestPoint(cutter.PointAtNormalizedLength(0.5));
                        cutter = Curve.ProjectToBrep(cutter, originBrep, (closestPoint - cutter.PointAtNormalizedLength(0.5)), 0.1).First();

                        newSrfs = originBrep.Split(new[] { cutter }, 0.1);
                        if (newSrfs.Count() == 0)
                        {
                            csLogger.log("FAILED TO TRIM THE SURFACE!");
                            return (originBCrv, originBrep);
                        }
                    }
                    catch
                    {
                        csLogger.log("FAILED TO TRIM THE SURFACE!");
                        return (originBCrv, originBrep);
                    }
                }

                // Of the split pieces, the one with the largest area is kept.
                return (null, newSrfs.OrderByDescending(r => AreaMassProperties.Compute(r).Area).First());
            }
        }

        /// <summary>
        /// Applies the same vector to each selected part. Objects carrying an NSLinkedPart user
        /// string, and selections whose PartID has no part record, are skipped.
        /// </summary>
        internal static void moveParts(ObjRef[] selPartRefs, Point3d startPt, Point3d endPt)
        {
            RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;
            var movementVector = endPt - startPt;

            foreach (var selRef in selPartRefs)
            {
                if (selRef.Object().Attributes.GetUserString("NSLinkedPart") != null) continue;

                var part = DataAccessLayer.repoPart.getObject(selRef.Object().Attributes.GetUserString("PartID"));
                if (part == null) continue;

                List<csStiffener> stiffeners = DataAccessLayer.repoStiffener.getStiffenersOnPart(part.recID);

                // The document objects and stiffener objects are removed before the move, because
                // the rebuild creates new ones under a new part id.
                removeDocObjAndStiffeners(part, stiffeners);

                // The old id is captured first because moveOriginsAndUpdateDatabase overwrites
                // part.partId, while linked objects still carry the old id.
                string preId = part.partId;

                moveOriginsAndUpdateDatabase(ref part, movementVector);

                // Stiffeners are pointed at the new part id, their reference lines and custom
                // cutout centres are shifted by the same vector, and then they are rebuilt.
                if (stiffeners != null)
                {
                    foreach (var item in stiffeners)
                        item.onPartId = part.partId;

                    DataAccessLayer.repoStiffener.moveRefLinesOfStiffeners(ref stiffeners, movementVector);
                    DataAccessLayer.repoStiffenerCustomCutout.moveCutoutCenters(ref stiffeners, movementVector);

                    csStiffenerHandler.rebuildStiffeners(stiffeners);
                }


                try
                {
                    // The finally block turns the listener back on even if deleting linked objects
                    // or applying cutouts throws.
                    csEventHandler.setDeleteListener(false);

                    var docLinkedPartObjs = rhinoDoc.Objects.FindByUserString("NSLinkedPart", preId, true);
                    foreach (var obj in docLinkedPartObjs)
                        rhinoDoc.Objects.Delete(obj, true, true);

                    // Stiffener cutouts are applied again to the moved part under its new id.
                    csStiffenerEditer.ApplyStiffenerCutouts(new List<string> { part.partId });
                }
                finally
                {
                    csEventHandler.setDeleteListener(true);
                }

            }

        }

        /// <summary>
        /// Moves the part's surface by the given vector, then updates the part in the database.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="movementVector"></param>
        internal static void moveOriginsAndUpdateDatabase(ref csPart part, Vector3d movementVector)
        {
            // Translate changes the part's Brep in place, so the csPart passed in carries the
            // moved geometry.
            part.surfaceBrep.Translate(movementVector);

            updatePartGeometriesInDatabase(part.surfaceBrep, ref part);
        }

        /// <summary>
        /// Expects at least one document object tagged with the part's PartID, since First throws
        /// when there is none. Stiffeners with no document object are skipped.
        /// </summary>
        private static void removeDocObjAndStiffeners(csPart part, List<csStiffener> stiffeners)
        {
            csEventHandler.setDeleteListener(false);
            RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;
            var linkedPartObjs = rhinoDoc.Objects.FindByUserString("PartID", part.partId, true).First();
            rhinoDoc.Objects.Delete(linkedPartObjs, true, true);

            if (stiffeners != null)
            {
                foreach (var item2 in stiffeners)
                {
                    var docObj2 = rhinoDoc.Objects.FindByUserString("StiffenerID", item2.recID.ToString(), true).FirstOrDefault();
                    if (docObj2 == null) continue;
                    rhinoDoc.Objects.Delete(docObj2, true, true);
                }
            }

            csEventHandler.setDeleteListener(true);
        }

        /// <summary>
        /// Returns (null, null) when there is no boundary record or its bytes don't hold a single
        /// Curve. The cutout list must not be null.
        /// </summary>
        internal static (Curve originBoundaryCrv, List<Curve> originInnerCrvs) getCrvOrigins(CurveTable bCrvRec, List<CutoutTable> ctCrvRecs)
        {
            if (bCrvRec == null) return (null, null);

            var decData = csMethods.DeserializeFromBytes(bCrvRec.CurveData) as Curve;
            if (decData == null) return (null, null);

            var collectedList = new List<Curve>();

            foreach (var item in ctCrvRecs)
            {
                var mem = csMethods.DeserializeFromBytes(item.CutoutData) as Curve;
                // Tags each cutout curve with its CutoutTable row ID, formatted with invariant
                // culture, so the curve carries its row id.
                mem.SetUserString("NSTableRecID", item.ID.ToString(CultureInfo.InvariantCulture));

                collectedList.Add(mem);
            }

            return (decData, collectedList);
        }

        /// <summary>
        /// The boundary is the longest joined edge loop, chosen by length rather than by area as in
        /// getCrvOriginGuids. Multi-face Breps are first merged into one face so that inner seams
        /// don't split the outline.
        /// </summary>
        internal static Curve getSurfaceBCrv(Brep surfaceBrep)
        {
            if (surfaceBrep.Faces.Count > 1)
            {
                var simplifiedBrep = SimplifyPolySurface(surfaceBrep);

                return Curve.JoinCurves(simplifiedBrep.DuplicateEdgeCurves(), 0.1).OrderByDescending(r => r.GetLength()).FirstOrDefault();
            }
            else
                return Curve.JoinCurves(surfaceBrep.DuplicateEdgeCurves(), 0.1).OrderByDescending(r => r.GetLength()).FirstOrDefault();
        }

        /// <summary>
        /// Collects intersection curves for every ordered pair of faces, so each pair is
        /// intersected twice. Each edge that overlaps one of those curves counts as an inner seam
        /// and is dropped. The kept edges (collected in the list named seams) are joined into a
        /// single planar Brep. Example: two faces meeting along one shared edge lose that edge and
        /// keep their outer edges. Any exception returns the input unchanged.
        /// </summary>
        internal static Brep SimplifyPolySurface(Brep surfaceBrep)
        {
            try
            {
                var edges = surfaceBrep.DuplicateEdgeCurves().ToList();

                List<Curve> tewels = new List<Curve>();
                List<Curve> seams = new List<Curve>();

                for (int i = 0; i < surfaceBrep.Faces.Count; i++)
                {
                    for (int j = 0; j < surfaceBrep.Faces.Count; j++)
                    {
                        if (i == j) continue;

                        Curve[] intCrvs;
                        Intersection.BrepBrep(surfaceBrep.Faces[i].DuplicateFace(true),
                              surfaceBrep.Faces[j].DuplicateFace(true), 0.1,
                              out intCrvs, out Point3d[] pts2);

                        tewels.AddRange(intCrvs);
                    }
                }


                foreach (var edge in edges)
                {
                    var add = true;

                    foreach (var teweer in tewels)
                    {
                        var res = Intersection.CurveCurve(edge, teweer, 0.1, 0.1).Where(r => r.IsOverlap).FirstOrDefault();

                        if (res != null)
                        {
                            add = false;
                            break;
                        }
                    }

                    if (add)
                        seams.Add(edge);
                }

                return Brep.CreatePlanarBreps(Curve.JoinCurves(seams, 0.1), 0.1)[0];
            }
            catch
            {
                return surfaceBrep;
            };
        }

        /// <summary>
        /// Works the same way on separate Breps, but returns null for a single Brep (nothing to
        /// merge) and on any exception.
        /// </summary>
        internal static Brep SimplifyPolySurface(Brep[] surfaceBreps)
        {
            try
            {
                if (surfaceBreps.Length == 1) return null;

                List<Curve> edges = new List<Curve>();

                foreach (var item in surfaceBreps)
                    edges.AddRange(item.DuplicateEdgeCurves());

                List<Curve> tewels = new List<Curve>();
                List<Curve> seams = new List<Curve>();

                for (int i = 0; i < surfaceBreps.Length; i++)
                {
                    for (int j = 0; j < surfaceBreps.Length; j++)
                    {
                        if (i == j) continue;

                        Curve[] intCrvs;
                        Intersection.BrepBrep(surfaceBreps[i], surfaceBreps[j], 0.1,
                              out intCrvs, out Point3d[] pts2);

                        tewels.AddRange(intCrvs);
                    }
                }


                foreach (var edge in edges)
                {
                    var add = true;

                    foreach (var teweer in tewels)
                    {
                        var res = Intersection.CurveCurve(edge, teweer, 0.1, 0.1).Where(r => r.IsOverlap).FirstOrDefault();

                        if (res != null)
                        {
                            add = false;
                            break;
                        }
                    }

                    if (add)
                        seams.Add(edge);
                }

                return Brep.CreatePlanarBreps(Curve.JoinCurves(seams, 0.1), 0.1)[0];
            }
            catch
            {
                return null;
            };

        }

        /// <summary>
        /// Measures the distance from midPoint to each face and returns the nearest. A Brep with no
        /// faces gives the default pair, whose Key is null.
        /// </summary>
        internal static BrepFace getClosestFace(Brep surf, Point3d midPoint)
        {
            Dictionary<BrepFace, double> distences = new Dictionary<BrepFace, double>();
            Point3d closestPt;

            foreach (var face in surf.Faces)
            {
                closestPt = face.DuplicateFace(true).ClosestPoint(midPoint);

                distences.Add(face, closestPt.DistanceTo(midPoint));
            }

            var closest = distences.OrderBy(r => r.Value).FirstOrDefault();

            return closest.Key;
        }

        /// <summary>
        /// Accepts a stored Brep or Brep array and takes the first element of the array. Any
        /// failure, such as neither cast matching or an empty array, returns null.
        /// </summary>
        internal static Brep getOriginBrep(byte[] serializedData)
        {
            try
            {
                Brep brep = csMethods.DeserializeFromBytes(serializedData) as Brep;

                if (brep == null)
                {
                    var breps = csMethods.DeserializeFromBytes(serializedData) as Brep[];

                    brep = breps[0];
                }

                return brep;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Creates origins for a csPart Object. Updates its regarding records in database.
        /// </summary>
        /// <param name="partBrep"></param>
        /// <param name="part"></param>
        internal static Guid updatePartGeometriesInDatabase(Brep partBrep, ref csPart part)
        {
            RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;
            Guid resGuid = Guid.Empty;

            // The listener is turned back on at the end even after an error, because the catch
            // only logs the error.
            csEventHandler.setDeleteListener(false);

            try
            {
                // The part's current Brep object and direction markers are removed before new
                // objects are added under the same id.
                deleteDocObjRef(part);
                EditPartForm.deletePreDirMarkers(part.partId);

                List<Guid> allCrvObjGuids = new List<Guid>();
                // Curve parts add a boundary, stored through CurveTable, and cutouts, stored
                // through CutoutTable. Surface and PolySurface parts add the Brep and store it
                // through SurfaceTable. Any other type adds nothing, so getNewPosition returns the
                // old position.
                if (part.partType.Equals("Curve"))
                {
                    var (boundaryGuid, cutoutGuids, allCurveGuids) = getCrvOriginGuids(partBrep);

                    allCrvObjGuids.Add(boundaryGuid);
                    allCrvObjGuids.AddRange(cutoutGuids);

                    EditPartForm.updateObjs(new List<Guid> { boundaryGuid }, "CurveTable", part.partId);
                    EditPartForm.updateObjs(cutoutGuids, "CutoutTable", part.partId);
                }
                else if (part.partType.Equals("Surface") | part.partType.Equals("PolySurface"))
                {
                    var srfGuid = rhinoDoc.Objects.AddBrep(partBrep);
                    allCrvObjGuids.Add(srfGuid);

                    EditPartForm.updateSurfaceTable(new List<Guid> { srfGuid }, part.partId);
                }


                var newPosistion = getNewPosition(part.thrw, part.position, allCrvObjGuids);
                // Swaps in the current block, then replaces the position in the tail of the id.
                // Example: block "B2", id "B1-P-1200-05", old position "1200", new "1350" gives
                // "B2-P-1200-05", then tail "1200-05", then "B2-P-1350-05". Replace changes every
                // match in the tail.
                var newPartId = part.block + part.partId.Substring(part.partId.Split("-".ToArray())[0].Length);
                var tempStr = newPartId.Substring((part.block + "-" + newPartId.Split('-')[1] + "-").Length);
                newPartId = part.block + "-" + newPartId.Split('-')[1] + "-" + tempStr.Replace(part.position, newPosistion);

                // The Guid of the rebuilt part is what this method returns, and it stays
                // Guid.Empty if any step throws.
                resGuid = EditPartForm.buildPart(part.thrw, part.block, part.partType, allCrvObjGuids, newPartId, part.thicknessStr, part.type, part.position, part.materialName, part.assemblyName,
                              part.customName, part.customNameType, part.unrollNeutralAxis, "");

                // Weight and centre of gravity are recomputed from the new Brep and stored against
                // the part's record id.
                var (wght, CoGx, CoGy, CoGz) = CmdGetPartListReport.getPartWeight(newPartId, part.thicknessStr, partBrep);
                DataAccessLayer.repoPart.UpdateWeightCoGs(part.recID, wght, CoGx, CoGy, CoGz);

                // The origins are updated under the old id, and only then is the csPart given the
                // new one, so this order must be kept.
                DataAccessLayer.repoPart.updatePartOrigins(part.partId, allCrvObjGuids, newPosistion, newPartId);

                part.partId = newPartId;

                // The origin objects were only needed to build the part and position it, so they
                // are deleted here.
                foreach (var guid in allCrvObjGuids)
                {
                    RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(rhinoDoc, guid), true, true);
                }
            }
            catch (Exception ex) { csLogger.err("FAILED TO UPDATE PART {" + part.partId + "}: " + ex.Message); }

            csEventHandler.setDeleteListener(true);

            return resGuid;
        }

        /// <summary>
        /// Returns the first StructureTypes key found anywhere in the layer's full path, or null if
        /// none is found. Because the match is by substring, key order decides the result when
        /// several keys match.
        /// </summary>
        internal static string GetMatchedTypeInLayer(int layerIndex, RhinoDoc doc)
        {
            foreach (var key in csData.StructureTypes.Keys)
                if (doc.Layers[layerIndex].FullPath.Contains(key)) return key;

            return null;
        }

        /// <summary>
        /// Unions the bounding boxes of the origin objects, reading each object's geometry through
        /// ObjRef and falling back to a document lookup. With no objects the box stays unset and
        /// the previous position is returned. Fwd/Aft use the box's maximum X through the frame
        /// position handler, Bbd/Ps use maximum Y, and Up/Down use minimum Z. Convert.ToInt32
        /// rounds halves to even, so 1234.5 gives 1234 and 1235.5 gives 1236.
        /// </summary>
        internal static string getNewPosition(csEnum.Throw thrw, string prePosition, IEnumerable<Guid> PartOriginGuids)
        {
            var boundingBox = BoundingBox.Unset;

            foreach (var guid in PartOriginGuids)
            {
                var geom = new ObjRef(guid).Geometry() ?? RhinoDoc.ActiveDoc.Objects.FindId(guid).Geometry;

                boundingBox.Union(geom.GetBoundingBox(true));
            }

            if (!boundingBox.IsValid) return prePosition;

            if (thrw == csEnum.Throw.Aft || thrw == csEnum.Throw.Fwd)
            {
                return csFramePositionHandler.GetPositionString(Convert.ToInt32(boundingBox.Corner(false, false, false).X));
            }
            else if (thrw == csEnum.Throw.Bbd || thrw == csEnum.Throw.Ps)
            {
                return Convert.ToInt32(boundingBox.Corner(false, false, false).Y).ToString();
            }
            else if (thrw == csEnum.Throw.Up || thrw == csEnum.Throw.Down)
            {
                return Convert.ToInt32(boundingBox.Corner(false, false, true).Z).ToString();
            }
            else
            {
                csLogger.log("THROW TEXT '" + thrw.ToString() + "' IS NOT DEFINED!");

                return prePosition;
            }
        }

        /// <summary>
        /// Deletes the first object with this PartID whose geometry is a Brep. When there is none,
        /// First throws and the empty catch makes the call a no-op.
        /// </summary>
        private static void deleteDocObjRef(csPart part)
        {
            try
            {
                var docObjRef = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", part.partId, true).First(r => r.Geometry is Brep);
                RhinoDoc.ActiveDoc.Objects.Delete(docObjRef, true, true);
            }
            catch { }
        }

        /// <summary>
        /// Takes the point on each surface closest to the world origin. If recentFace's point is
        /// nearer to finalFace's point than to otherFace's, otherFace is returned; otherwise, ties
        /// included, finalFace is returned.
        /// </summary>
        internal static BrepFace getOtherFace(Surface recentFace, BrepFace finalFace, BrepFace otherFace)
        {
            var T_recent = recentFace.ClosestPoint(Point3d.Origin, out double t_u, out double t_v);
            var T_final = finalFace.ClosestPoint(Point3d.Origin, out double t_u2, out double t_v2);
            var T_other = otherFace.ClosestPoint(Point3d.Origin, out double t_u3, out double t_v3);

            if (recentFace.PointAt(t_u, t_v).DistanceTo(finalFace.PointAt(t_u2, t_v2)) <
                recentFace.PointAt(t_u, t_v).DistanceTo(otherFace.PointAt(t_u3, t_v3)))
                return otherFace;

            return finalFace;
        }

        /// <summary>
        /// Reads the active project's PartList row for the id and rebuilds its origin tables from
        /// the row's CurveData. The row must exist, since a null record throws when PartType is
        /// read.
        /// </summary>
        internal static void updateWithUncutData(steelerEntities db, string cutPartId)
        {
            int projId = Properties.Settings.Default.activeProjectId;

            var record = db.PartList.Where(r => r.ProjectID == projId & r.PartID == cutPartId)
                                                    .FirstOrDefault();

            if (record.PartType == "Curve")
            {
                updateCurveOriginsWithUncutData(db, record);
            }
            else
            {
                updateSrfOriginsWithUncutData(db, record);
            }
        }

        /// <summary>
        /// CurveData holds a Brep array or a single Brep. The old SurfaceTable rows are deleted and
        /// saved before the new row is added, with no unroll data.
        /// </summary>
        private static void updateSrfOriginsWithUncutData(steelerEntities db, PartList record)
        {
            Brep[] curves = csMethods.DeserializeFromBytes(record.CurveData) as Brep[];

            if (curves == null) curves = new[] { csMethods.DeserializeFromBytes(record.CurveData) as Brep };

            var brep = curves[0];

            db.SurfaceTable.RemoveRange(db.SurfaceTable
                                           .Where(r => r.PartID == record.PartID & r.ProjectID == record.ProjectID));

            db.SaveChanges();


            var bytes = csMethods.fnSerialize(brep).ToArray();

            db.SurfaceTable.Add(new SurfaceTable()
            {
                PartID = record.PartID,
                SurfaceData = bytes,
                UnrollData = null,
                ProjectID = record.ProjectID
            });

            db.SaveChanges();

        }

        /// <summary>
        /// The old CurveTable and CutoutTable rows are deleted first. getCurveCategories then sorts
        /// the curves into categories. The first boundary is stored with the same bytes as both
        /// CurveData and UnrolledData, each inner curve becomes a cutout row, and the objects
        /// listed in allCurveIds are deleted from the document at the end.
        /// </summary>
        private static void updateCurveOriginsWithUncutData(steelerEntities db, PartList record)
        {
            Curve[] curves = csMethods.DeserializeFromBytes(record.CurveData) as Curve[];

            if (curves == null) curves = new[] { csMethods.DeserializeFromBytes(record.CurveData) as Curve };

            db.CurveTable.RemoveRange(db.CurveTable
                                           .Where(r => r.PartID == record.PartID & r.ProjectID == record.ProjectID));

            db.CutoutTable.RemoveRange(db.CutoutTable
                                           .Where(r => r.PartID == record.PartID & r.ProjectID == record.ProjectID));

            db.SaveChanges();

            var selection = CmdDefinePart.getCurveCategories(curves, null);

            var boundary = selection.boundaries;
            var inners = selection.inners;
            var seams = selection.seams;
            var allCurveIds = selection.allCurveIds;

            var bytes = csMethods.serializeCurve(boundary.First().Curve());

            db.CurveTable.Add(new CurveTable()
            {
                PartID = record.PartID,
                CurveData = bytes,
                UnrolledData = bytes,
                ProjectID = record.ProjectID
            });
            db.SaveChanges();

            var cutouts = inners.Select(r => r.Curve()).ToList();

            foreach (var item in cutouts)
            {
                db.CutoutTable.Add(new CutoutTable()
                {
                    PartID = record.PartID,
                    CutoutData = csMethods.serializeCurve(item),
                    UnrolledData = csMethods.serializeCurve(item),
                    ProjectID = record.ProjectID
                });
            }

            db.SaveChanges();

            foreach (var guid in allCurveIds) RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guid), true, true);
        }

        /// <summary>
        /// With the setting on and a count of 4, 7 becomes "0007". PadLeft never shortens, so 12345
        /// stays "12345".
        /// </summary>
        internal static string getNumberFormat(int number)
        {
            if (Properties.Settings.Default.partId4Digit)
                return number.ToString().PadLeft(Properties.Settings.Default.partNumberDigitCount, '0');
            else
                return number.ToString();
        }

        /// <summary>
        /// A non-blank custom name takes priority over the id. withNested reads the nested keys
        /// instead.
        /// </summary>
        internal static string GetPartID(RhinoObject bCurveObj, bool withNested = false)
        {
            if (withNested)
                return string.IsNullOrWhiteSpace(bCurveObj.Attributes.GetUserString("nestedPartCustomName")) ? bCurveObj.Attributes.GetUserString("nestedPartID") : bCurveObj.Attributes.GetUserString("nestedPartCustomName");

            return string.IsNullOrWhiteSpace(bCurveObj.Attributes.GetUserString("PartCustomName")) ? bCurveObj.Attributes.GetUserString("PartID") : bCurveObj.Attributes.GetUserString("PartCustomName");
        }

        internal static string GetPartID(Curve kesimCurve)
        {
            return string.IsNullOrWhiteSpace(kesimCurve.GetUserString("PartCustomName")) ? kesimCurve.GetUserString("PartID") : kesimCurve.GetUserString("PartCustomName");
        }

        /// <summary>
        /// Ignores the Stiffener group and loads the CurveTable records for the selected PartIDs.
        /// It then requires each curve length to be within 5% of the first one's (for example 1900
        /// to 2100 for 2000) and every object to share the first object's Material and Thickness
        /// strings. With no curve records it returns true before checking material or thickness.
        /// </summary>
        internal static bool PartsAreCommon(Dictionary<string, List<RhinoObject>> typeGroups)
        {
            typeGroups = typeGroups.Where(r => r.Key != "Stiffener").ToDictionary(r => r.Key, r => r.Value);

            List<RhinoObject> allSelectedPartObjs = typeGroups.SelectMany(r => r.Value).ToList();
            List<string> prePosIds = allSelectedPartObjs.Select(r => r.Attributes.GetUserString("PartID")).ToList();

            var curveTeRecs = DataAccessLayer.repoPart.GetCurveTableRecords(prePosIds);

            List<Curve> odCurves = new List<Curve>();

            foreach (CurveTable item in curveTeRecs)
            {
                var data = item.CurveData;

                odCurves.Add(csMethods.DeserializeFromBytes(data) as Curve);
            }

            if (odCurves.Count == 0) return true;


            var baseCurve = odCurves[0].GetLength();

            double mint = baseCurve * 0.95, maxt = baseCurve * 1.05;

            foreach (var item in odCurves)
            {
                double length = item.GetLength();

                if (!(mint <= length & length <= maxt))
                {
                    csLogger.showMB("Size of selected parts doesn't match! Please be sure that selected parts are at similar sizes.");

                    return false;
                }
            }

            var material = allSelectedPartObjs[0].Attributes.GetUserString("Material");

            foreach (var item in allSelectedPartObjs)
            {
                if (material != item.Attributes.GetUserString("Material"))
                {
                    csLogger.showMB("Materials of selected parts doesn't match!");

                    return false;
                }
            }

            var thickness = allSelectedPartObjs[0].Attributes.GetUserString("Thickness");

            foreach (var item in allSelectedPartObjs)
            {
                if (thickness != item.Attributes.GetUserString("Thickness"))
                {
                    csLogger.showMB("Thickness of selected parts doesn't match!");

                    return false;
                }
            }

            return true;
        }
    }
}
