/*
 * Reads, writes and copies part records for the active project, given by
 * Settings.Default.activeProjectId, and links them to objects in the active Rhino document through
 * user strings such as "PartID". Each method opens its own steelerEntities context, works inside
 * it and disposes it before returning. Loading a part combines its PartList row with its
 * CurveTable, CutoutTable and SurfaceTable rows, builds geometry through csPartHandler and reads
 * extra attributes from the first matching Brep in the document. Renaming a part ID rewrites the
 * same ID in the SeparateStiffenerTable, CurveTable, CutoutTable, Marker and SurfaceTable rows, so
 * those rows keep pointing at the renamed part. Other methods copy a selection's records into
 * another project, check which selected objects have records, and delete or rename dependent rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using TalnoLor.View.Forms;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace TalnoLor.DataAccessLayer
{
    /// <summary>
    /// All members are static and none keeps state between calls, so entities returned by one call
    /// belong to a context that is already disposed when the caller gets them.
    /// </summary>
    class repoPart
    {

        #region Advanced
        #region GetDefinedPartIDs
        /// <summary>
        /// Returns a small csPart for each requested ID that has a PartList row in the active
        /// project, with only recID and partId set. IDs without a row are left out, so the result
        /// can be shorter than partIDs and its order follows the query, not the input.
        /// </summary>
        static internal List<csPart> GetDefinedPartIDs(List<string> partIDs)
        {
            int projId = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                // partIDs.Contains is turned into a set-membership test in the generated query, so
                // the whole list is checked in a single round trip.
                return edm.PartList
                    .Where(r => r.ProjectID == projId & partIDs.Contains(r.PartID))
                     .Select(r => new csPart() { recID = r.ID, partId = r.PartID })
                      .ToList();
            }
        }
        #endregion GetDefinedPartIDs
        #endregion Advanced


        #region Basic Requests
        #region GetRecord        
        /// <summary>
        /// Returns the first PartList row in the active project whose PartID matches, or null when
        /// none exists.
        /// </summary>
        static internal PartList getRecord(string partId)
        {
            int projId = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                return edm.PartList.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);
            }
        }
        #endregion GetRecord


        #region GetObject
        /// <summary>
        /// Builds a full csPart for a part ID in the active project. It returns null for a blank ID
        /// or when no PartList row exists. Geometry comes from csPartHandler, which works from the
        /// curve, cutout and surface rows, and the assembly name and neutral-axis state come from
        /// the Rhino document. Any exception in the database or geometry steps is logged and
        /// replaced by a plain Exception, so callers get neither the original type nor its message.
        /// </summary>
        static internal csPart getObject(string partId)
        {
            if (string.IsNullOrWhiteSpace(partId)) { return null; }
            int projId = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                try
                {
                    // Opening the connection by hand keeps it open for the rest of the context's
                    // life, so the four lookups below share one connection instead of opening and
                    // closing it for each query.
                    if (edm.Database.Connection.State != ConnectionState.Open) { edm.Database.Connection.Open(); }
                    PartList record = edm.PartList.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);
                    if (record == null) { return null; }
                    // curveTable and surfaceTable may be null and cutoutTables may be empty;
                    // csPartHandler receives them as they are.
                    CurveTable curveTable = edm.CurveTable.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);
                    List<CutoutTable> cutoutTables = edm.CutoutTable.Where(r => r.PartID == partId & r.ProjectID == projId).ToList();
                    SurfaceTable surfaceTable = edm.SurfaceTable.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);

                    // Get curves and brep
                    var crvs = csPartHandler.getCrvOrigins(curveTable, cutoutTables);
                    var partOriginCrv = crvs.Item1;
                    var cutoutOriginCrvs = crvs.Item2;
                    Brep surfaceBrep = csPartHandler.getSurfaceBrep(record, surfaceTable);
                    List<Curve> crvOrigins = null;
                    // crvOrigins holds the part's own origin curve first, followed by its cutout
                    // curves. When there is no part origin curve, the whole list stays null even
                    // if cutout curves exist.
                    if (partOriginCrv != null)
                    {
                        crvOrigins = new List<Curve>() { partOriginCrv };
                        crvOrigins.AddRange(cutoutOriginCrvs);
                    }

                    // Get origin brep if available
                    Brep originSurfaceBrep = null;
                    // The origin Brep is built from the stored surface data only when a surface
                    // row exists; otherwise originBrep is null.
                    if (surfaceTable != null) { originSurfaceBrep = csPartHandler.getOriginBrep(surfaceTable.SurfaceData); }

                    // Get assemblyName
                    string assemblyName = null;
                    bool nauState = false;
                    // First throws when no Brep in the document carries this PartID, and the empty
                    // catch then leaves assemblyName null and nauState false, so a part with no
                    // drawn geometry still loads.
                    try
                    {
                        var firstBrep = RhinoDoc.ActiveDoc.Objects
                                            .FindByUserString("PartID", partId, true)
                                            .First(r => r.Geometry is Brep)
                                            ;
                        assemblyName = firstBrep.Attributes.GetUserString("NDAssemblyName");
                        nauState = firstBrep.GetNeutralAxisState();
                    }
                    catch { }

                    // thicknessStr is formatted with the invariant culture, so a thickness of 12.5
                    // always becomes "12.5" and never "12,5". materialName is read through the
                    // nsMaterial navigation property while the context is still open.
                    return new csPart()
                    {
                        partId = partId,
                        customName = record.CustomName,
                        customNameType = record.CustomNameType,
                        surfaceBrep = surfaceBrep,
                        thickness = record.Thickness,
                        thicknessStr = record.Thickness.ToString(CultureInfo.InvariantCulture),
                        recID = record.ID,
                        thrw = csEnum.getThrow(record.Throw),
                        block = record.BlockNo,
                        type = record.Type,
                        partType = record.PartType,
                        materialName = record.nsMaterial.Name,
                        position = record.Frame,
                        originBrep = originSurfaceBrep,
                        originBCrv = partOriginCrv,
                        originCutoutCrvs = cutoutOriginCrvs,
                        surfaceBCrv = csPartHandler.getSurfaceBCrv(surfaceBrep),
                        crvOrigins = crvOrigins,
                        projectId = record.ProjectID,
                        assemblyName = assemblyName,
                        unrollNeutralAxis = nauState
                    };
                }
                catch (Exception)
                {
                    // The message assumes a connection problem, but the same path is taken for any
                    // failure inside the try block, including geometry conversion.
                    csLogger.log("FAILED TO CONNECT TO THE DATABASE! PLEASE CHECK YOUR CONNECTION!");
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Builds a csPart from the PartList primary key. It follows the same steps as the string
        /// overload, but customName, customNameType and unrollNeutralAxis are not filled and keep
        /// their default values.
        /// </summary>
        static internal csPart getObject(int partRecId)
        {
            int projId = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                try
                {
                    if (edm.Database.Connection.State != ConnectionState.Open) { edm.Database.Connection.Open(); }
                    // The PartList lookup here uses only the record ID and does not filter by
                    // project. The dependent rows below are still filtered by the active project,
                    // using the PartID found on this record.
                    PartList record = edm.PartList.FirstOrDefault(r => r.ID == partRecId);
                    if (record == null) { return null; }
                    CurveTable curveTable = edm.CurveTable.FirstOrDefault(r => r.PartID == record.PartID & r.ProjectID == projId);
                    List<CutoutTable> cutoutTables = edm.CutoutTable.Where(r => r.PartID == record.PartID & r.ProjectID == projId).ToList();
                    SurfaceTable surfaceTable = edm.SurfaceTable.FirstOrDefault(r => r.PartID == record.PartID & r.ProjectID == projId);

                    // Get curves and brep
                    var crvs = csPartHandler.getCrvOrigins(curveTable, cutoutTables);
                    var partOriginCrv = crvs.Item1;
                    var cutoutOriginCrvs = crvs.Item2;
                    Brep surfaceBrep = csPartHandler.getSurfaceBrep(record, surfaceTable);
                    List<Curve> crvOrigins = null;
                    if (partOriginCrv != null)
                    {
                        crvOrigins = new List<Curve>() { partOriginCrv };
                        crvOrigins.AddRange(cutoutOriginCrvs);
                    }

                    // Get origin brep if available
                    Brep originSurfaceBrep = null;
                    if (surfaceTable != null)
                    {
                        originSurfaceBrep = csPartHandler.getOriginBrep(surfaceTable.SurfaceData);
                    }

                    // Get assemblyName
                    string assemblyName = null;
                    // Only the assembly name is read from the document here. A missing Brep or
                    // missing document is swallowed and leaves it null.
                    try
                    {
                        var firstBrep = RhinoDoc.ActiveDoc.Objects
                                            .FindByUserString("PartID", record.PartID, true)
                                            .First(r => r.Geometry is Brep)
                                            ;
                        assemblyName = firstBrep.Attributes.GetUserString("NDAssemblyName");
                    }
                    catch { }

                    return new csPart()
                    {
                        partId = record.PartID,
                        surfaceBrep = surfaceBrep,
                        thickness = record.Thickness,
                        thicknessStr = record.Thickness.ToString(CultureInfo.InvariantCulture),
                        recID = record.ID,
                        thrw = csEnum.getThrow(record.Throw),
                        block = record.BlockNo,
                        type = record.Type,
                        partType = record.PartType,
                        materialName = record.nsMaterial.Name,
                        position = record.Frame,
                        originBrep = originSurfaceBrep,
                        originBCrv = partOriginCrv,
                        originCutoutCrvs = cutoutOriginCrvs,
                        surfaceBCrv = csPartHandler.getSurfaceBCrv(surfaceBrep),
                        crvOrigins = crvOrigins,
                        projectId = record.ProjectID,
                        assemblyName = assemblyName
                    };
                }
                catch (Exception)
                {
                    csLogger.log("FAILED TO CONNECT TO THE DATABASE! PLEASE CHECK YOUR CONNECTION!");
                    throw new Exception();
                }
            }
        }
        #endregion GetObject



        #region Update
        /// <summary>
        /// Renames a part from partId to newPartId in the active project and stores fresh origin
        /// data and frame on its PartList row. All changes are tracked on one context and written
        /// by the single SaveChanges at the end, so the dependent rows and the PartList row are
        /// saved together.
        /// </summary>
        static internal void updatePartOrigins(string partId, List<Guid> partOriginGuids, string newPos, string newPartId)
        {
            int projId = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                // Each of these loops rewrites the part ID in one dependent table. For Marker both
                // containerPartID and markingPartID are rewritten, so markers keep working whether
                // this part holds the marker or is the marked part.
                foreach (var item in edm.SeparateStiffenerTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }
                foreach (var item in edm.CurveTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }
                foreach (var item in edm.CutoutTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }
                foreach (var item in edm.Marker.Where(r => r.containerPartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.containerPartID = newPartId; }
                foreach (var item in edm.Marker.Where(r => r.markingPartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.markingPartID = newPartId; }
                foreach (var item in edm.SurfaceTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }

                PartList record = edm.PartList.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);
                // CurveData is serialized from the current Rhino objects named by partOriginGuids
                // through getPartCurveData, so those objects must exist in the active document
                // when this runs.
                record.CurveData = getPartCurveData(partOriginGuids);
                record.Frame = newPos;
                record.PartID = newPartId;

                edm.SaveChanges();
            }
            return;
        }
        #endregion Update

        /// <summary>
        /// Applies the edits from the multi-part form to every selected object that has a PartID.
        /// It works in two passes: first it clears "Common" custom names on the Rhino objects and
        /// in the records, then it updates material, thickness and block in the database and
        /// mirrors each change into the object's user strings. A field whose text equals "varies"
        /// is left unchanged.
        /// </summary>
        static internal void UpdateMultiple(ref csEditMultiplePartsFormData data)
        {
            int projId = Settings.Default.activeProjectId;

            // Makes sure the message box about deleting custom names appears at most once per
            // call, however many selected parts have such a name.
            bool nameDeleted = false;
            foreach (ObjRef objRef in data.objRefs)
            {
                RhinoObject rObj = objRef.Object();
                var partId = rObj.Attributes.GetUserString("PartID");
                if (partId == null) { continue; }
                var customName = rObj.Attributes.GetUserString("NSCustomPartName");
                var customNameType = rObj.Attributes.GetUserString("NSCustomPartNameType");
                // Check if plate has a custom name and a Common type, if so delete the name
                if (customNameType == "Common" && !string.IsNullOrWhiteSpace(customName))
                {
                    if (!nameDeleted)
                    {
                        csLogger.showMB("Custom name of the part will be deleted!");
                        nameDeleted = true;
                    }
                    customName = "";
                    customNameType = "";
                    // The name pair passes the part ID as the custom name, together with an empty
                    // custom name type.
                    csPartNameHandler.UpdateRecsForCustomNames(new List<csCustomNamePair>() { new csCustomNamePair() { Type = "Plate", RefID = partId, CustomName = partId } }, "");
                    rObj.Attributes.SetUserString("NSCustomPartName", "");
                    rObj.Attributes.SetUserString("NSCustomPartNameType", "");
                    // CommitChanges writes the cleared user strings back to the document object;
                    // attribute edits are not stored without it.
                    rObj.CommitChanges();
                }
            }
            // Objects without a PartID, or whose PartID has no PartList row in the active project,
            // are skipped in this pass.
            using (steelerEntities edm = new steelerEntities())
            {
                foreach (ObjRef objRef in data.objRefs)
                {
                    RhinoObject rObj = objRef.Object();
                    var partId = rObj.Attributes.GetUserString("PartID");
                    if (partId == null) { continue; }
                    PartList record = edm.PartList.FirstOrDefault(r => r.ProjectID == projId & r.PartID == partId);
                    if (record == null) { continue; }

                    // Change material
                    if (data.materialText != "varies")
                    {
                        // Each field change is saved right away, so a later failure does not undo
                        // changes already written for this or earlier objects.
                        record.MaterialID = data.materialID;
                        edm.SaveChanges();
                        rObj.Attributes.SetUserString("Material", data.materialText);
                        rObj.CommitChanges();
                    }

                    // Change thickness
                    if (data.thicknessText != "varies")
                    {
                        try
                        {
                            // A thickness text that cannot be parsed with the invariant culture
                            // throws, and the empty catch skips the thickness change for this
                            // object. Record and attribute are then left as they were, and the
                            // block change below still runs.
                            record.Thickness = Double.Parse(data.thicknessText, CultureInfo.InvariantCulture);
                            edm.SaveChanges();
                            rObj.Attributes.SetUserString("Thickness", data.thicknessText);
                            rObj.CommitChanges();
                        }
                        catch { }
                    }

                    // Change block
                    if (data.blockText != "varies")
                    {
                        // The new ID keeps every dash-separated segment after the first and
                        // replaces the first with the block text. For example, "B1-12-PL" with
                        // blockText "B3" becomes "B3-12-PL". An ID with no dash produces "B3-".
                        string[] baseSplit = record.PartID.Split('-');
                        string newPartId = data.blockText + '-' + string.Join("-", baseSplit.ToList().GetRange(1, baseSplit.Count() - 1));
                        // Dependent rows are found by the old partId read from the object, which
                        // equals record.PartID because the record was looked up by it.
                        foreach (var item in edm.SeparateStiffenerTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }
                        foreach (var item in edm.CurveTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }
                        foreach (var item in edm.CutoutTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }
                        foreach (var item in edm.Marker.Where(r => r.containerPartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.containerPartID = newPartId; }
                        foreach (var item in edm.Marker.Where(r => r.markingPartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.markingPartID = newPartId; }
                        foreach (var item in edm.SurfaceTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Settings.Default.activeProjectId)) { item.PartID = newPartId; }

                        record.BlockNo = data.blockText;
                        record.PartID = newPartId;
                        edm.SaveChanges();
                        // The object is fetched again from objRef and its PartID user string set
                        // to the new ID, so the document keeps matching the renamed records.
                        RhinoObject rEditObj = objRef.Object();
                        rEditObj.Attributes.SetUserString("PartID", newPartId);
                        rEditObj.CommitChanges();
                    }

                }

            }
            return;
        }

        // Weight
        static internal void UpdateWeightCoGs(int recID, double weight, double lcgm, double tcgm, double vcgm)
        {
            // A weight of exactly zero returns without touching the record, so stored weight and
            // centre-of-gravity values stay as they were.
            if (weight == 0) { return; }
            using (steelerEntities edm = new steelerEntities())
            {
                PartList record = edm.PartList.FirstOrDefault(r => r.ID == recID);
                record.Weight = weight;
                record.lcgM = lcgm;
                record.tcgM = tcgm;
                record.vcgM = vcgm;
                edm.SaveChanges();
            }
        }
        #endregion Basic Requests


        #region Active Document Tools

        /// <summary>
        /// Copies the database records of the selected parts from project refProjID into project
        /// sisProjID: curve, cutout, surface, part, extension and marker rows. Each table is copied
        /// and saved in its own step, with logForm showing progress. The returned dictionary maps
        /// each source PartList ID to the ID of its new copy.
        /// </summary>
        static internal Dictionary<int, int> CreateSisterProjectParts(ObjRef[] selRefs, int sisProjID, int refProjID, FormCreateSisterProjectLogs logForm)
        {
            logForm.SetInfoLabel("Duplicating curve records..");
            // Objects that carry an NSLinkedPart user string, or that have a blank PartID, are
            // left out, and only the remaining part IDs are copied.
            var partIDs = selRefs
                                .Where(r => r.Object().Attributes.GetUserString("NSLinkedPart") == null)
                                .Select(r => r.Object().Attributes.GetUserString("PartID"))
                                .Where(r => !string.IsNullOrWhiteSpace(r))
                                .ToList()
                                ;
            Dictionary<int, int> idxDic = new Dictionary<int, int>();
            using (steelerEntities edm = new steelerEntities())
            {
                // CurveTable
                var curveTableRecs = edm.CurveTable
                                            .Where(r => r.ProjectID == refProjID & partIDs.Contains(r.PartID))
                                            .ToList();
                var copyCurveTables = new List<CurveTable>();
                foreach (var item in curveTableRecs)
                {
                    copyCurveTables.Add(new CurveTable
                    {
                        PartID = item.PartID,
                        CurveID = item.CurveID,
                        CurveData = item.CurveData,
                        UnrolledData = item.UnrolledData,
                        ProjectID = sisProjID
                    });
                }
                // Copies keep PartID, CurveID and the data columns unchanged and differ only in
                // ProjectID, so the same part ID exists in both projects afterwards.
                edm.CurveTable.AddRange(copyCurveTables);
                edm.SaveChanges();

                // CutoutTable
                logForm.SetInfoLabel("Duplicating cutout records..");
                var cutTableRecs = edm.CutoutTable
                                            .Where(r => r.ProjectID == refProjID & partIDs.Contains(r.PartID))
                                            .ToList();
                var copyCutTables = new List<CutoutTable>();
                foreach (var item in cutTableRecs)
                {
                    copyCutTables.Add(new CutoutTable
                    {
                        PartID = item.PartID,
                        CutoutID = item.CutoutID,
                        CutoutData = item.CutoutData,
                        UnrolledData = item.UnrolledData,
                        ProjectID = sisProjID
                    });
                }
                edm.CutoutTable.AddRange(copyCutTables);
                edm.SaveChanges();

                // SurfaceTable
                logForm.SetInfoLabel("Duplicating surface records..");
                var surfaceTableRecs = edm.SurfaceTable
                                            .Where(r => r.ProjectID == refProjID & partIDs.Contains(r.PartID))
                                            .ToList();
                var copySurfTables = new List<SurfaceTable>();
                foreach (var item in surfaceTableRecs)
                {
                    copySurfTables.Add(new SurfaceTable
                    {
                        PartID = item.PartID,
                        SurfaceID = item.SurfaceID,
                        SurfaceData = item.SurfaceData,
                        UnrollData = item.UnrollData,
                        ProjectID = sisProjID
                    });
                }
                edm.SurfaceTable.AddRange(copySurfTables);
                edm.SaveChanges();

                // PartList
                logForm.SetInfoLabel("Duplicating part records..");
                var partListRecs = edm.PartList
                                            .Where(r => r.ProjectID == refProjID & partIDs.Contains(r.PartID))
                                            .ToList();
                List<PartList> copyPartLists = new List<PartList>();
                foreach (var item in partListRecs)
                {

                    // The copy resets isSymOf and PlateID to null and takes every other listed
                    // column from the source row, including weight and centre-of-gravity values.
                    copyPartLists.Add(new PartList
                    {
                        POZ = item.POZ,
                        PartID = item.PartID,
                        CustomName = item.CustomName,
                        CustomNameType = item.CustomNameType,
                        Thickness = item.Thickness,
                        CurveData = item.CurveData,
                        MarkerData = item.MarkerData,
                        BlockNo = item.BlockNo,
                        Type = item.Type,
                        Frame = item.Frame,
                        Throw = item.Throw,
                        Plane = item.Plane,
                        Normal = item.Normal,
                        isCut = item.isCut,
                        cutData = item.cutData,
                        PartType = item.PartType,
                        Nested = item.Nested,
                        PartData = item.PartData,
                        ProjectID = sisProjID,
                        MaterialID = item.MaterialID,
                        isSymOf = null,
                        PlateID = null,
                        Weight = item.Weight,
                        lcgM = item.lcgM,
                        tcgM = item.tcgM,
                        vcgM = item.vcgM
                    });
                }
                // AddRange returns the added entities. After SaveChanges their ID properties hold
                // the keys assigned by the database, and the mapping below depends on those keys.
                var externals = edm.PartList.AddRange(copyPartLists);
                edm.SaveChanges();

                // Make refRecID sisRecID value pairs
                foreach (var item in externals)
                {
                    // New and source rows are paired by PartID. Dictionary.Add throws if two
                    // copies map to the same source ID, so the mapping depends on PartID being
                    // unique among the source rows.
                    int refRecID = partListRecs.FirstOrDefault(r => r.PartID == item.PartID).ID;
                    idxDic.Add(refRecID, item.ID);
                }
                var partListRecIDs = partListRecs.Select(r => r.ID).ToList();
                // Extensions
                logForm.SetInfoLabel("Duplicating extension records..");
                // Extensions are selected by source PartList ID, not by project, because
                // partExtension rows point at a PartList row through partID.
                var extensionRecs = edm.partExtension
                                             .Where(r => partListRecIDs.Contains(r.partID))
                                             .ToList();
                List<partExtension> copyExts = new List<partExtension>();
                foreach (var item in extensionRecs)
                {
                    // Each extension is moved to the new PartList row by matching the PartID of
                    // its source row, reached through the PartList navigation property.
                    int recExtID = externals
                                        .Where(r => r.PartID == item.PartList.PartID)
                                        .First().ID;
                    copyExts.Add(new partExtension
                    {
                        partID = recExtID,
                        extValue = item.extValue,
                        edgeCurve = item.edgeCurve
                    });
                }
                edm.partExtension.AddRange(copyExts);
                edm.SaveChanges();

                // Markers
                logForm.SetInfoLabel("Duplicating marker records..");
                // Markers are selected by the part that contains them, and markingPartID is copied
                // unchanged. The copies therefore still name the marked part by ID, and that ID
                // resolves inside the sister project only if that part was copied as well.
                var markerRecs = edm.Marker
                                        .Where(r => partIDs.Contains(r.containerPartID) & r.ProjectID == refProjID)
                                        .ToList();
                var copyMarks = new List<Marker>();
                foreach (var item in markerRecs)
                {
                    copyMarks.Add(new Marker
                    {
                        markingPartID = item.markingPartID,
                        markingPartCustomName = item.markingPartCustomName,
                        MarkerID = item.MarkerID,
                        MarkerData = item.MarkerData,
                        containerPartID = item.containerPartID,
                        fromStiffener = item.fromStiffener,
                        onOtherSide = item.onOtherSide,
                        UnrolledData = item.UnrolledData,
                        ProjectID = sisProjID
                    });
                }
                edm.Marker.AddRange(copyMarks);
                edm.SaveChanges();
            }

            return idxDic;
        }

        /// <summary>
        /// Removes CutoutTable rows by primary key, whatever their project. IDs that do not exist
        /// are ignored.
        /// </summary>
        static internal void DeleteCutoutRecs(List<int> recIDs)
        {
            using (steelerEntities edm = new steelerEntities())
            {
                edm.CutoutTable.RemoveRange(edm.CutoutTable.Where(r => recIDs.Contains(r.ID)).ToList());
                edm.SaveChanges();
            }
        }

        /// <summary>
        /// Checks which selected objects with a non-blank PartID have a PartList row in the active
        /// project. It returns true when none are missing. Objects with a blank PartID are never
        /// checked and never appear in notDefinedRefs.
        /// </summary>
        static internal bool CheckPartRecords(ObjRef[] objRefs, out List<ObjRef> notDefinedRefs)
        {
            var refsToSearch = objRefs
                                    .Where(r => !string.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("PartID"))).ToList();
            // The refs are queried group by group as split by SplitList with 300, so each query
            // carries at most that group's ID list.
            var refGroups = csListHandler.SplitList(refsToSearch, 300);
            var partList = new List<csPart>();
            var allPartIDs = new List<string>();
            using (steelerEntities edm = new steelerEntities())
            {
                foreach (var refGroup in refGroups)
                {
                    var partIDs = refGroup.Select(r => r.Object().Attributes.GetUserString("PartID")).ToList();
                    allPartIDs.AddRange(partIDs);
                    partList.AddRange(
                                edm.PartList
                                    .Where(r => r.ProjectID == Settings.Default.activeProjectId
                                                        && partIDs.Contains(r.PartID))
                                    .Select(r => new csPart() { recID = r.ID, partId = r.PartID }).ToList()
                                );
                }
            }

            var recPartIDs = partList.Select(r => r.partId).ToList();
            // Each object is compared with the IDs found in the database, so several objects that
            // share one PartID are all counted as defined when that ID has a record.
            notDefinedRefs = refsToSearch
                                .Where(r => !recPartIDs.Contains(r.Object().Attributes.GetUserString("PartID")))
                                .ToList();
            bool isAllDefined = notDefinedRefs.Count > 0 ? false : true;
            return isAllDefined;
        }

        /// <summary>
        /// Stores custom names for batches of part IDs in the active project: on PartList rows, on
        /// markers that mark those parts, and in CurveTable part IDs that embed the name. Each
        /// batch is saved in three steps, one for parts, one for markers and one for curves.
        /// </summary>
        static internal void UpdateCustomNames(IEnumerable<List<csCustomNamePair>> plateLists, string customNameType)
        {
            using (steelerEntities edm = new steelerEntities())
            {
                foreach (var pList in plateLists)
                {
                    List<string> refIDs = pList.Select(r => r.RefID).ToList();
                    // ToDictionary throws on a repeated RefID within one batch, which aborts the
                    // call. Batches saved before that point stay saved.
                    Dictionary<string, string> refCustomNames = pList.ToDictionary(r => r.RefID, r => r.CustomName);

                    var recs = edm.PartList
                                    .Where(r => r.ProjectID == Settings.Default.activeProjectId && refIDs.Contains(r.PartID))
                                    .ToList();
                    foreach (var rec in recs)
                    {
                        // The indexer cannot miss here, because the query only returned rows whose
                        // PartID is among the batch's RefIDs.
                        rec.CustomName = refCustomNames[rec.PartID];
                        rec.CustomNameType = customNameType;
                    }
                    edm.SaveChanges();

                    var recsMarker = edm.Marker
                                    .Where(r => r.ProjectID == Settings.Default.activeProjectId && refIDs.Contains(r.markingPartID))
                                    .ToList();
                    foreach (var rec in recsMarker)
                    {
                        rec.markingPartCustomName = refCustomNames[rec.markingPartID];
                    }
                    edm.SaveChanges();

                    // Curves
                    foreach (var rIDkey in refCustomNames.Keys)
                    {
                        // Contains matches rIDkey as a substring, so a key such as "P1" also
                        // selects rows whose PartID contains "P10". The rename below then uses the
                        // name found inside the row, not rIDkey.
                        var recsCurve = edm.CurveTable
                                                .Where(r => r.ProjectID == Settings.Default.activeProjectId && r.PartID.Contains(rIDkey) && r.PartID.Contains(":"))
                                                .ToList();
                        foreach (var rec in recsCurve)
                        {
                            try
                            {
                                // Worked example: PartID "7-P1:a:b:c" splits into "7-P1", "a", "b"
                                // and "c". oldOrderNo is "7" and oldName is "P1", so the row
                                // becomes "7-P1:a:b:7-" plus the custom name stored for "P1". Rows
                                // with fewer than three colon-separated segments, or whose name is
                                // not in the batch, throw and are left unchanged.
                                var nameSplit = rec.PartID.Split(':');
                                var oldOrderNo = nameSplit[0].Split('-')[0];
                                var oldName = nameSplit[0].Substring(oldOrderNo.Length + 1);
                                rec.PartID = nameSplit[0] + ':' + nameSplit[1] + ':' + nameSplit[2] + ':' + oldOrderNo + '-' + refCustomNames[oldName];
                            }
                            catch { }
                        }
                    }
                    edm.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Serializes the Rhino objects named by partOriginGuids with BinaryFormatter and returns
        /// the bytes. The first object decides the format: if it is a curve, all objects are saved
        /// as a Curve array; otherwise they are saved as a Brep array built from surfaces. An empty
        /// list throws when element zero is read.
        /// </summary>
        static internal byte[] getPartCurveData(List<Guid> partOriginGuids)
        {
            var doc = RhinoDoc.ActiveDoc;
            byte[] curveData = null;

            using (var stream = new MemoryStream())
            {
                Curve origCrv = doc.Objects.FindId(partOriginGuids[0]).Geometry as Curve;
                if (origCrv != null)
                {
                    var curves = new List<Curve>();
                    foreach (var guid in partOriginGuids)
                    {
                        // DuplicateCurve copies each curve, so the serialized data does not hold
                        // the document objects themselves. In this branch every guid is expected
                        // to resolve to a curve.
                        curves.Add((doc.Objects.FindId(guid).Geometry as Curve).DuplicateCurve());
                    }
                    var arrCvs = curves.ToArray();
                    var binForm = new BinaryFormatter();
                    binForm.Serialize(stream, arrCvs);
                    curveData = stream.ToArray();
                }
                else
                {
                    var surfaces = new List<Surface>();
                    foreach (var guid in partOriginGuids)
                    {
                        // The surface is read first through an ObjRef and then from the object's
                        // geometry cast to Surface, so both a single face of a Brep and a plain
                        // surface object can be used.
                        Surface srf = new ObjRef(guid).Surface();
                        if (srf == null) { srf = doc.Objects.FindId(guid).Geometry as Surface; }
                        if (srf == null)
                        {
                            RhinoApp.WriteLine("Can not get surface from part components, trying brep");
                            // When any object gives no surface, only that object's Brep is
                            // serialized as a one-element array and returned at once. Surfaces
                            // collected for earlier guids are dropped, and later guids are never
                            // read.
                            Brep brep = new ObjRef(guid).Geometry() as Brep;
                            if (brep == null) { brep = doc.Objects.FindId(guid).Geometry as Brep; }
                            var binForm = new BinaryFormatter();
                            binForm.Serialize(stream, new Brep[] { brep });
                            curveData = stream.ToArray();
                            return curveData;
                        }
                        surfaces.Add(srf);
                    }
                    // Here is an overhead
                    var brps = surfaces.Select(m => m is BrepFace ? (m as BrepFace).DuplicateFace(true) : m.ToBrep()).ToArray();
                    // By this point every surface has been turned into a Brep: faces of a Brep
                    // through DuplicateFace(true), other surfaces through ToBrep. So the stored
                    // data is a Brep array in both surface cases.
                    var binForm2 = new BinaryFormatter();
                    binForm2.Serialize(stream, brps);
                    curveData = stream.ToArray();
                }
            }
            return curveData;
        }

        /// <summary>
        /// Returns every CurveTable row in the active project whose PartID is in the list. Rows
        /// come back as a list built inside the context, before it is disposed.
        /// </summary>
        static internal List<CurveTable> GetCurveTableRecords(List<string> partIDs)
        {
            var projID = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                return edm.CurveTable
                            .Where(r => r.ProjectID == projID && partIDs.Contains(r.PartID))
                            .ToList();
            }
        }


        /// <summary>
        /// Removes the curve and cutout rows of each given object whose PartType user string
        /// contains "Surface". Objects without a PartID are skipped. Changes are saved once per
        /// object, so earlier objects stay deleted if a later one fails.
        /// </summary>
        static internal void DeleteUnrollData(params ObjRef[] objRefs)
        {
            int projId = Settings.Default.activeProjectId;
            using (steelerEntities edm = new steelerEntities())
            {
                foreach (var objRef in objRefs)
                {
                    var rObj = objRef.Object();
                    var partId = rObj.Attributes.GetUserString("PartID");
                    if (partId == null) { continue; }
                    string partType = rObj.Attributes.GetUserString("PartType");
                    // Only surface-type parts lose their curve and cutout rows here. Other part
                    // types pass through without any change to the database.
                    if (partType.Contains("Surface"))
                    {
                        csLogger.log("Deleting unroll data of " + partId);
                        // Delete curve tables
                        var curveTableRecords = edm.CurveTable
                                    .Where(r => r.PartID.Equals(partId) & r.ProjectID == projId).ToArray();

                        foreach (var item in curveTableRecords)
                        {
                            if (item != null)
                            {
                                edm.CurveTable.Remove(item);
                            }
                        }

                        // Delete cutout tables
                        var cutoutTableRecords = edm.CutoutTable
                            .Where(r => r.PartID.Equals(partId) & r.ProjectID == projId).ToList();
                        foreach (var item in cutoutTableRecords)
                        {
                            edm.CutoutTable.Remove(item);
                        }
                        edm.SaveChanges();
                    }
                }
            }
            return;
        }


        #endregion Active Documents Tools

    }
}
