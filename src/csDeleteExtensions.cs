/*
 * Implements two Rhino commands that remove add-ons from the parts a user selects. The extension
 * command only deletes database rows: the "Ext." markers and the extension records of each part in
 * the active project. The lightening-hole command rebuilds each selected part from the origin
 * geometry stored in the database, without the chosen holes. For surface parts it uses a stored
 * surface; for curve parts it uses a stored curve plus its cutout curves. It then deletes
 * stiffener objects that cross the removed holes. The persisted "All"/"Selected" setting decides
 * whether every hole is removed or the user picks them by point, and a per-run failure flag
 * collects errors from all parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using TalnoLor.Logic.Extensions;

namespace TalnoLor
{
    /// <summary>
    /// Touches only database rows; no Rhino document objects are added or deleted.
    /// </summary>
    public class CmdDeleteExtensions : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command, or
        /// null before any exists.
        /// </summary>
        static CmdDeleteExtensions _instance;
        public CmdDeleteExtensions()
        {
            _instance = this;
        }

        public static CmdDeleteExtensions Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            // The name typed at the Rhino command line to start the command.
            get { return "nsDeleteExtensions"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The false argument means pressing Enter with nothing picked does not count as
            // success, so the command returns early without touching the database.
            var result = RhinoGet.GetMultipleObjects("Select defined part(s)", false, ObjectType.Brep, out var defPartRefs);
            if (result != Result.Success)
                return result;

            DeleteExtensions(defPartRefs);
            csLogger.log("Deleted extensions of the selected parts.");
            return Result.Success;
        }

        /// <summary>
        /// Called with one or more object references. Parts are handled one at a time and each is
        /// committed on its own, so if a later part throws, the earlier parts' deletions are
        /// already saved.
        /// </summary>
        internal static void DeleteExtensions(params ObjRef[] defPartRefs)
        {
            // Read once, so every query below is limited to the active project.
            var projId = Properties.Settings.Default.activeProjectId;
            using (var entity = new steelerEntities())
            {
                foreach (var defPartRef in defPartRefs)
                {
                    // A reference with no PartID user string is skipped rather than stopping the
                    // remaining parts.
                    var partId = defPartRef.Object().Attributes.GetUserString("PartID");
                    if (partId == null)
                        continue; //this should not happen

                    // Markers count as extension markers only when their marking part ID starts
                    // with "Ext."; other markers of the same part are kept.
                    var dbMarkers = entity.Marker.Where(r => r.containerPartID == partId && r.ProjectID == projId && r.markingPartID.StartsWith("Ext.")).ToList();
                    // Extensions are matched through their part list entry, so both PartID and
                    // ProjectID of that entry must match.
                    var dbPartExts = entity.partExtension.Where(r => r.PartList.PartID == partId && r.PartList.ProjectID == projId).ToList();
                    entity.Marker.RemoveRange(dbMarkers);
                    entity.partExtension.RemoveRange(dbPartExts);
                    entity.SaveChanges();
                }
            }
        }
    }

    /// <summary>
    /// The ScriptRunner style lets this command run scripts while it is active.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdDeleteLighteningHole : Command
    {
        private static CmdDeleteLighteningHole _instance;
        /// <summary>
        /// Reset at the start of each deletion run and set by either rebuild path's catch block. A
        /// failed part does not stop the others, but it makes the whole command return Failure.
        /// </summary>
        private bool _deleteFailed;

        public CmdDeleteLighteningHole()
        {
            _instance = this;
        }

        public static CmdDeleteLighteningHole Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsDeleteLighteningHole"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] partRefs;
            // Loops so that clicking the Delete option toggles the mode and shows the prompt
            // again, keeping the selection step open.
            while (true)
            {
                var get = new GetObject();
                get.SetCommandPrompt("Select part(s)");
                // Shows the current mode value next to the option; clicking it returns
                // GetResult.Option instead of objects.
                get.AddOption("Delete", Properties.Settings.Default.deleteLighteningHoleType);
                get.AcceptNothing(false);
                get.GeometryFilter = ObjectType.Brep;
                // Requires at least one object and sets no upper limit.
                var gr = get.GetMultiple(1, 0);
                if (gr == GetResult.Option)
                {
                    // Any stored value other than "All" switches to "All", so an unexpected value
                    // self-corrects on the first toggle.
                    if (Properties.Settings.Default.deleteLighteningHoleType == "All")
                        Properties.Settings.Default.deleteLighteningHoleType = "Selected";
                    else
                        Properties.Settings.Default.deleteLighteningHoleType = "All";
                    // Saved at once, so the chosen mode persists for later runs and is read by the
                    // hole-picking helpers.
                    Properties.Settings.Default.Save();
                    continue;
                }
                if (gr == GetResult.Object)
                {
                    partRefs = get.Objects();
                    break;
                }
                // Escape or any other result ends the command without changes.
                return Result.Cancel;
            }

            // The confirmation is asked only when the warning setting is on; any answer other than
            // Yes cancels.
            if (Properties.Settings.Default.warnAtDeleteLighteningHole)
            {
                var dial = csLogger.ask("Are you sure to delete lightening holes of selected part(s)?");
                if (dial != DialogResult.Yes)
                    return Result.Cancel;
            }

            return deleteLighteningHoles(partRefs);
        }

        private Result deleteLighteningHoles(ObjRef[] partRefs)
        {
            _deleteFailed = false;
            foreach (var partRef in partRefs)
            {
                // Zooms to each part in turn so the user can see the holes when picking them in
                // Selected mode.
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(partRef.Geometry().GetBoundingBox(true));
                var partObj = partRef.Object();
                var partId = partObj.Attributes.GetUserString("PartID");
                if (partId == null)
                    continue; //this should not happen

                var part = DataAccessLayer.repoPart.getObject(partId);
                // The PartType user string picks the rebuild path: "Curve" parts are rebuilt from
                // a stored curve and cutouts, and every other value uses the stored surface.
                var partType = partObj.Attributes.GetUserString("PartType");
                if (partType == "Curve")
                    deleteForCurveOrigin(part, partId, partType, partObj);
                else
                    deleteForSrfOrigin(part, partId, partType, partObj);
            }
            // One redraw after all parts, instead of one per part.
            RhinoDoc.ActiveDoc.Views.Redraw();
            return _deleteFailed ? Result.Failure : Result.Success;
        }

        /// <summary>
        /// Order matters here. The part object is deleted first, and then a temporary hole-free
        /// brep is added. buildPart and the part list update use that temporary brep, which is then
        /// deleted. Stiffeners crossing the removed holes go last.
        /// </summary>
        private void deleteForSrfOrigin(Logic.Objects.csPart part, string partId, string partType, Rhino.DocObjects.RhinoObject partObj)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Turned off around the object changes below and turned on again after the try/catch,
            // so it is restored whether or not the rebuild throws.
            csEventHandler.setDeleteListener(false);
            var projId = Properties.Settings.Default.activeProjectId;
            // Declared outside the using block so removeFlatbars can use the hole curves after the
            // database context is disposed.
            var ctCrvs = new List<Rhino.Geometry.Curve>();
            try
            {
                doc.Objects.Delete(partObj, true, true);
                EditPartForm.deletePreDirMarkers(partId);
                Logic.Handlers.csPartNameHandler.CleanCustomNameIfCommon(ref part);
                var partGuids = new List<Guid>();
                using (var db = new steelerEntities())
                {
                    // If no row matches, dbSrf is null and the next line throws; the catch then
                    // logs this part as failed.
                    var dbSrf = db.SurfaceTable.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
                    // Stored surface data may be a single Brep or a Brep array; for the array case
                    // the first element is used.
                    var srfBrep = csMethods.DeserializeFromBytes(dbSrf.SurfaceData) as Rhino.Geometry.Brep;
                    if (srfBrep == null)
                        srfBrep = (csMethods.DeserializeFromBytes(dbSrf.SurfaceData) as Rhino.Geometry.Brep[])[0];
                    // Passed by ref because the helper replaces the brep with its hole-free copy;
                    // it returns the curves of the removed loops.
                    ctCrvs = removeHolesFromBrep(ref srfBrep);
                    // The temporary object supplies a Guid that buildPart and updatePartListTable
                    // can work with; it is deleted again after the part list is updated.
                    var newGuid = doc.Objects.AddBrep(srfBrep);
                    partGuids.Add(newGuid);
                    EditPartForm.updateSurfaceTable(new List<Guid> { newGuid }, partId);

                    // The fourth tuple element, the id, is discarded.
                    var (thr, blckNo, thickness, _, type, frame, material, (ndName, customName, customNameType, neutralAxis)) = getPartData(partId, projId, db);
                    if (customNameType == "Common" && !string.IsNullOrWhiteSpace(customName)) //we should clean common names to ensure that they will be created uniquely
                    {
                        customName = "";
                        customNameType = "";
                    }
                    EditPartForm.buildPart(thr, blckNo, partType, partGuids, partId, thickness, type, frame, material, ndName, customName, customNameType, neutralAxis, "");

                    // Stores the temporary object's geometry as the part's CurveData before that
                    // object is removed below.
                    updatePartListTable(partGuids, partId, projId, db);
                    foreach (var partGuid in partGuids)
                    {
                        Rhino.RhinoDoc.ActiveDoc.Objects.Delete(new Rhino.DocObjects.ObjRef(partGuid), true, true);
                    }
                }

                removeFlatbars(ctCrvs, partId, projId, doc);
            }
            catch (Exception ex)
            {
                csLogger.log($"Failed to delete lightening holes of part {partId}: {ex.Message}");
                _deleteFailed = true;
            }
            csEventHandler.setDeleteListener(true);
        }

        /// <summary>
        /// In All mode, loops are sorted by length and every loop except the longest is taken as a
        /// hole. For example, loop lengths 10, 12, 15 and 200 yield the curves of lengths 10, 12
        /// and 15. In Selected mode, the brep is shown temporarily while the user picks points.
        /// Each point chooses the loop nearest to it. Two picks near the same hole add that loop
        /// twice, and no picks give an empty list.
        /// </summary>
        private List<Rhino.Geometry.Curve> removeHolesFromBrep(ref Rhino.Geometry.Brep partBrep)
        {
            if (Properties.Settings.Default.deleteLighteningHoleType == "All")
            {
                var holeCrvs = partBrep.Loops.Select(r => r.To3dCurve()).OrderBy(r => r.GetLength()).Take(partBrep.Loops.Count - 1).ToList();
                // 0.1 is the tolerance passed to RemoveHoles.
                partBrep = partBrep.RemoveHoles(0.1);
                return holeCrvs;
            }

            var doc = RhinoDoc.ActiveDoc;
            var srfGuid = doc.Objects.AddBrep(partBrep);
            var selectedPt = 1;
            var guids = new List<Guid>();
            var points = new List<Rhino.Geometry.Point3d>();
            while (true)
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt("Select cutouts to delete and press space");
                var tr = gp.Get();
                // Any result other than a point, such as Enter or space, ends picking.
                if (tr != GetResult.Point)
                    break;
                var pt = gp.Point();
                points.Add(pt);
                // Numbered red text dots mark the picks, for example "1.Cutout", "2.Cutout"; they
                // are deleted once picking ends.
                guids.Add(doc.Objects.AddTextDot($"{selectedPt}.Cutout", pt,
                    new Rhino.DocObjects.ObjectAttributes
                    {
                        ColorSource = ObjectColorSource.ColorFromObject,
                        ObjectColor = System.Drawing.Color.Red
                    }));

                selectedPt++;
            }
            foreach (var guid in guids)
                doc.Objects.Delete(new ObjRef(guid), true, true);
            var filteredBrepLoops = new List<Rhino.Geometry.BrepLoop>();
            var ctCrvs = new List<Rhino.Geometry.Curve>();
            foreach (var pt in points)
            {
                // NaN cannot win a comparison, so the first loop is taken through the closestLoop
                // null check and later loops replace it only when strictly closer.
                var minDist = double.NaN;
                Rhino.Geometry.BrepLoop closestLoop = null;
                foreach (var loop in partBrep.Loops)
                {
                    var crv = loop.To3dCurve();
                    crv.ClosestPoint(pt, out var t);
                    var dist = crv.PointAt(t).DistanceTo(pt);
                    if (closestLoop == null)
                    {
                        closestLoop = loop;
                        minDist = dist;
                    }
                    else if (minDist > dist)
                    {
                        minDist = dist;
                        closestLoop = loop;
                    }
                }
                filteredBrepLoops.Add(closestLoop);
                ctCrvs.Add(closestLoop.To3dCurve());
            }
            // The temporary display brep is removed before holes are cut, so only the rebuilt part
            // remains.
            doc.Objects.Delete(new ObjRef(srfGuid), true, true);
            // Holes are removed by the component indices of the chosen loops, using the same 0.1
            // tolerance.
            partBrep = partBrep.RemoveHoles(filteredBrepLoops.Select(r => r.ComponentIndex()).ToArray(), 0.1);

            return ctCrvs;
        }

        /// <summary>
        /// Unlike the surface path, this path deletes the cutout records and the crossing
        /// stiffeners first, before the try block for the stiffeners and before the part object is
        /// deleted. The part is then rebuilt from the stored center curve plus the cutouts that
        /// were not selected.
        /// </summary>
        private void deleteForCurveOrigin(Logic.Objects.csPart part, string partId, string partType, Rhino.DocObjects.RhinoObject partObj)
        {
            var doc = RhinoDoc.ActiveDoc;
            csEventHandler.setDeleteListener(false);
            var projId = Properties.Settings.Default.activeProjectId;
            var selectedHoleCrvsRecIDs = GetSelectedCutoutRecIDs(part);
            var recIDs = selectedHoleCrvsRecIDs.Select(r => r.id).ToList();
            // Runs before the try block, so an exception from the record deletion is not caught by
            // this method's handler.
            DataAccessLayer.repoPart.DeleteCutoutRecs(recIDs);
            try
            {
                var guids = selectedHoleCrvsRecIDs.Select(r => r.crv).ToList();
                removeFlatbars(guids, partId, projId, doc);

                doc.Objects.Delete(partObj, true, true);
                EditPartForm.deletePreDirMarkers(partId);
                Logic.Handlers.csPartNameHandler.CleanCustomNameIfCommon(ref part);
                using (var db = new steelerEntities())
                {
                    var partGuids = new List<Guid>();

                    var dbCrv = db.CurveTable.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
                    var ctCrv = csMethods.DeserializeFromBytes(dbCrv.CurveData) as Rhino.Geometry.Curve;
                    // Keeps cutouts whose NSTableRecID is not being deleted; for example, record
                    // IDs 5, 7 and 9 with 7 selected leave 5 and 9.
                    var cutOuts = part.originCutoutCrvs.Where(r => !recIDs.Contains(Convert.ToInt32(r.GetUserString("NSTableRecID"), System.Globalization.CultureInfo.InvariantCulture))).ToList();
                    var newCtCrvGuid = doc.Objects.AddCurve(ctCrv);
                    var newCutOutGuidList = new List<Guid>();
                    foreach (var co in cutOuts)
                    {
                        newCutOutGuidList.Add(doc.Objects.AddCurve(co));
                    }
                    // The center curve is added first, because getPartCurveData checks only the
                    // first Guid to choose the curve branch.
                    partGuids.Add(newCtCrvGuid);
                    partGuids.AddRange(newCutOutGuidList);

                    var (thr, blckNo, thickness, _, type, frame, material, (ndName, customName, customNameType, neutralAxis)) = getPartData(partId, projId, db);
                    if (customNameType == "Common" && !string.IsNullOrWhiteSpace(customName)) //we should clean common names to ensure that they will be created uniquely
                    {
                        customName = "";
                        customNameType = "";
                    }
                    EditPartForm.buildPart(thr, blckNo, partType, partGuids, partId, thickness, type, frame, material, ndName, customName, customNameType, neutralAxis, "");
                    updatePartListTable(partGuids, partId, projId, db);
                    foreach (var partGuid in partGuids)
                    {
                        RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(partGuid), true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                csLogger.log($"Failed to delete lightening holes of part {partId}: {ex.Message}");
                _deleteFailed = true;
            }
            csEventHandler.setDeleteListener(true);
        }

        /// <summary>
        /// Returns each chosen cutout curve paired with its NSTableRecID, parsed with the invariant
        /// culture. In All mode every origin cutout is returned. In Selected mode, each picked
        /// point maps to the nearest cutout curve, so repeated picks near one cutout repeat it.
        /// </summary>
        private List<(int id, Rhino.Geometry.Curve crv)> GetSelectedCutoutRecIDs(Logic.Objects.csPart part)
        {
            if (Properties.Settings.Default.deleteLighteningHoleType == "All")
                return part.originCutoutCrvs.Select(r => (Convert.ToInt32(r.GetUserString("NSTableRecID"), System.Globalization.CultureInfo.InvariantCulture), r)).ToList();

            var doc = RhinoDoc.ActiveDoc;
            var selectedHoleCrv = 1;
            var guids = new List<Guid>();
            var points = new List<Rhino.Geometry.Point3d>();
            while (true)
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt("Select cutouts to delete and press space");
                var tr = gp.Get();
                if (tr != GetResult.Point)
                    break;
                var pt = gp.Point();
                points.Add(pt);
                guids.Add(doc.Objects.AddTextDot($"{selectedHoleCrv}.Cutout", pt,
                    new Rhino.DocObjects.ObjectAttributes
                    {
                        ColorSource = ObjectColorSource.ColorFromObject,
                        ObjectColor = System.Drawing.Color.Red
                    }));

                selectedHoleCrv++;
            }
            foreach (var guid in guids)
                doc.Objects.Delete(new ObjRef(guid), true, true);

            var recIDs = new List<(int, Rhino.Geometry.Curve)>();
            foreach (var pt in points)
            {
                Rhino.Geometry.Curve closestCutout = null;
                // NaN start works as in removeHolesFromBrep: the first curve is taken through the
                // null check.
                var minDist = double.NaN;
                foreach (var cut in part.originCutoutCrvs)
                {
                    cut.ClosestPoint(pt, out var t);
                    var dist = cut.PointAt(t).DistanceTo(pt);
                    if (closestCutout == null)
                    {
                        closestCutout = cut;
                        minDist = dist;
                    }
                    else if (minDist > dist)
                    {
                        minDist = dist;
                        closestCutout = cut;
                    }
                }
                recIDs.Add((Convert.ToInt32(closestCutout.GetUserString("NSTableRecID"), System.Globalization.CultureInfo.InvariantCulture), closestCutout));
            }

            return recIDs;
        }

        /// <summary>
        /// Finds the stiffeners connected to the part, looked up by part ID and active project
        /// name. Keeps only the stiffener objects whose brep meets any given curve within 0.1
        /// tolerance. Those stiffeners are deleted from the repository and from the document,
        /// together with the curves linked to them.
        /// </summary>
        private void removeFlatbars(List<Rhino.Geometry.Curve> ctCrvs, string partId, int projId, RhinoDoc doc)
        {
            var projName = Properties.Settings.Default.activeproject;
            var stfIds = DataAccessLayer.repoStiffener.getConnectedFaceplateIDsOfParts(new List<(string partID, string projectName)> { (partId, projName) });
            var stfs = new List<Rhino.DocObjects.RhinoObject>();
            foreach (var stfId in stfIds)
            {
                var stfObjs = doc.Objects.FindByUserString("StiffenerID", stfId.ToString(), true);
                foreach (var stfObj in stfObjs)
                {
                    foreach (var ctCrv in ctCrvs)
                    {
                        var cut = stfObj.Geometry as Rhino.Geometry.Brep;
                        Rhino.Geometry.Intersect.Intersection.CurveBrep(ctCrv, cut, 0.1, out var c, out var p);
                        // Either overlap curves or intersection points count as contact.
                        if (c.Length > 0 || p.Length > 0)
                        {
                            stfs.Add(stfObj);
                            // Stops checking further curves once one hits, so a stiffener object
                            // is added at most once.
                            break;
                        }
                    }
                }
            }
            // Replaces the connected IDs with only those of the stiffeners that touch a removed
            // hole.
            stfIds = stfs.Select(r => Convert.ToInt32(r.Attributes.GetUserString("StiffenerID"), System.Globalization.CultureInfo.InvariantCulture)).ToList();

            DataAccessLayer.repoStiffener.delete(stfIds);
            foreach (var stfId in stfIds)
            {
                var stfObjs = doc.Objects.FindByUserString("StiffenerID", stfId.ToString(), true);
                if (stfObjs == null)
                    continue;
                foreach (var stfObj in stfObjs)
                {
                    doc.Objects.Delete(stfObj, true, true);
                    // Curves whose NSConnStiffenerNumber equals the stiffener's NSStiffenerNumber
                    // are removed along with it.
                    var crvsObj = doc.Objects.FindByUserString("NSConnStiffenerNumber", stfObj.Attributes.GetUserString("NSStiffenerNumber"), true);
                    foreach (var crvObj in crvsObj)
                    {
                        doc.Objects.Delete(crvObj, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites CurveData of the part list row with the serialized geometry of the given
        /// objects and saves at once; a missing row makes dbPart null and throws.
        /// </summary>
        private void updatePartListTable(List<Guid> partOriginGuids, string partId, int projId, steelerEntities db)
        {
            var dbPart = db.PartList.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
            dbPart.CurveData = getPartCurveData(partOriginGuids);
            db.SaveChanges();
        }

        /// <summary>
        /// The branch is chosen by the first Guid only. If it is a curve, every object is
        /// serialized as a NurbsCurve array. Otherwise each object's surface becomes a NURBS
        /// surface converted to a Brep. As soon as one object yields no surface, only that object's
        /// Brep is serialized, as a one-element array, and returned.
        /// </summary>
        private byte[] getPartCurveData(List<Guid> partOriginGuids)
        {
            using (var memStream = new System.IO.MemoryStream())
            {
                byte[] partCurveData = null;
                if (new ObjRef(partOriginGuids[0]).Curve() != null)
                {
                    var ctCrvs = new List<Rhino.Geometry.Curve>();
                    foreach (var guid in partOriginGuids)
                        ctCrvs.Add(new ObjRef(guid).Curve().ToNurbsCurve() as Rhino.Geometry.Curve); //We are converting to nurbs curve because this type is serializable
                    var crvsArray = ctCrvs.ToArray();
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(memStream, crvsArray);
                    partCurveData = memStream.ToArray();
                }
                else
                {
                    var srfs = new List<Rhino.Geometry.Surface>();
                    foreach (var guid in partOriginGuids)
                    {
                        var srf = new ObjRef(guid).Surface();
                        if (srf == null)
                        {
                            Rhino.RhinoApp.WriteLine("Can not get surface from part components, trying brep");
                            var brep = new ObjRef(guid).Geometry() as Rhino.Geometry.Brep;
                            var formatter1 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                            formatter1.Serialize(memStream, new Rhino.Geometry.Brep[] { brep });
                            partCurveData = memStream.ToArray();
                            return partCurveData;
                        }

                        srfs.Add(srf);
                    }

                    var brepsArray = srfs.Select(m => m.ToNurbsSurface().ToBrep()).ToArray();
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(memStream, brepsArray);
                    partCurveData = memStream.ToArray();
                }

                return partCurveData;
            }
        }

        /// <summary>
        /// Reads throw, block, thickness, type, frame and material from the PartList row, and
        /// naming data from the document object. The returned id is always an empty string.
        /// </summary>
        private (Logic.Enums.csEnum.Throw thr, string blckNo, string thickness, string id, string type, string frame, string material, (string ndName, string customName, string customNameType, bool neutralAxis))
            getPartData(string partId, int projId, steelerEntities db)
        {
            var dbPart = db.PartList.FirstOrDefault(r => r.ProjectID == projId && r.PartID == partId);
            // After logging, a bare Exception is thrown; the calling rebuild method's catch
            // records the part as failed.
            if (dbPart == null)
            {
                csLogger.log("PART BELONGS TO ANOTHER PROJECT OR DELETED FROM THE DATABASE!");
                throw new Exception();
            }

            string ndName = null;
            string customName = null;
            string customNameType = null;
            bool neutralAxis = false;
            try
            {
                // Uses the first Brep carrying this PartID; if none exists, First throws and the
                // empty catch leaves the names null and neutralAxis false.
                var partObj = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Where(r => r.Geometry is Rhino.Geometry.Brep).First();
                ndName = partObj.Attributes.GetUserString("NDAssemblyName");
                customName = partObj.Attributes.GetUserString("NSCustomPartName");
                customNameType = partObj.Attributes.GetUserString("NSCustomPartNameType");
                neutralAxis = partObj.GetNeutralAxisState();
            }
            catch { }

            var thr = Logic.Enums.csEnum.getThrow(dbPart.Throw);
            var block = dbPart.BlockNo;
            // The invariant culture keeps the decimal point, so 12.5 becomes "12.5" on any system
            // locale.
            var thickness = dbPart.Thickness.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return (thr, block, thickness, "", dbPart.Type, dbPart.Frame, dbPart.nsMaterial.Name, (ndName, customName, customNameType, neutralAxis));
        }
    }
}
