/*
 * Splits a defined part into several parts along curves the user picks, and updates the project
 * database to match. RunCommand hides the picked part and loads its stored origin geometry from
 * the database: a brep for surface parts, or a boundary curve plus cutout curves for curve parts.
 * It shows that geometry as temporary objects and checks the chosen splitter curves against it.
 * After the split, the first piece regenerates the original part under its existing PartID, and
 * each further piece is defined as a new part copying the original record's block, throw, type,
 * frame, thickness and material. Stiffeners are moved or copied onto the pieces they lie on, with
 * their axis positions and end cuts recomputed. The csEventHandler delete listener is switched off
 * while objects are replaced and switched back on at the end or when an exception escapes.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace TalnoLor
{
    [CommandStyle(Style.ScriptRunner)]
    public class CmdSplitPart : Command
    {
        /// <summary>
        /// Holds the instance assigned by the constructor, so Instance returns null until the
        /// command object has been created.
        /// </summary>
        static CmdSplitPart _instance;
        public CmdSplitPart()
        {
            _instance = this;
        }
        /// <summary>
        /// Gets the only instance of the CmdSplitPart command.
        /// </summary>
        public static CmdSplitPart Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the English command name.
        /// </summary>
        public override string EnglishName
        {
            // Name typed at the Rhino command line to start this command.
            get { return "nsSplitPart"; }
        }

        /// <summary>
        /// Runs the whole command in this order: pick the part, show its origin geometry, pick and
        /// validate splitter curves, split, then clean up the old object and the temporary objects.
        /// Each early exit deletes the temporary objects and makes the hidden part visible again
        /// before returning.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            #region SELECT PART AND CURVES
            // Tolerance in model units used for validation and for the surface split; the curve
            // path and the stiffener code use their own literal 0.1.
            double tol = 0.1;
            // A cancelled or failed pick returns its Result unchanged, before anything in the
            // document has been modified.
            Result selPart = RhinoGet.GetOneObject("Select part", false, ObjectType.Brep, out ObjRef partRef);
            if (selPart != Result.Success)
            {
                return selPart;
            }
            doc.Objects.UnselectAll();
            RhinoObject selectedObj = partRef.Object();
            // Only a missing PartID rejects the object. PartType decides the curve or surface path
            // later and is not checked here.
            string partId = selectedObj.Attributes.GetUserString("PartID");
            string partType = selectedObj.Attributes.GetUserString("PartType");
            if (partId == null)
            {
                csLogger.log("PLEASE SELECT DEFINED PART!");
                return Result.Failure;
            }
            try
            {
            // The part is hidden while its stored origin geometry is drawn in its place, so the
            // splitter curves are picked against that copy. Every exit path below either sets the
            // mode back to Normal or deletes the object.
            selectedObj.Attributes.Mode = ObjectMode.Hidden;
            selectedObj.CommitChanges();
            // Throws if the part has no PartList record in the active project. The catch block
            // then restores the part's visibility.
            var geometries = getOriginGeometries(partId, partType);
            Brep brep = geometries.brep;
            Curve bCrv = geometries.bCrv;
            Curve[] ctCrvs = geometries.ctCrvs;
            Vector3d normal = geometries.normal;
            // Ids of the temporary display objects. The command deletes them on cancel, on invalid
            // splitters and after a successful split.
            List<Guid> newIds = new List<Guid>();
            if (brep != null) newIds.Add(doc.Objects.AddBrep(brep));
            else if (bCrv != null)
            {
                newIds.Add(doc.Objects.AddCurve(bCrv));
                foreach (var row in ctCrvs) newIds.Add(doc.Objects.AddCurve(row));
            }
            doc.Views.Redraw();
            // The splitter curves must already exist in the document. The user picks them, and the
            // command does not create them.
            Result crvRes = RhinoGet.GetMultipleObjects("Select projected splitter curve(s)", false, ObjectType.Curve, out ObjRef[] splitterCrvRefs);
            if (crvRes != Result.Success)
            {
                foreach (var eachId in newIds) doc.Objects.Delete(new ObjRef(eachId), true, true);
                selectedObj.Attributes.Mode = ObjectMode.Normal;
                selectedObj.CommitChanges();
                return crvRes;
            }
            // Validation runs against the origin geometry, not the hidden part, so splitters must
            // cross the stored brep or curves within tol.
            if (!splitterCrvsValid(brep, bCrv, doc, tol, splitterCrvRefs, ctCrvs))
            {
                foreach (var eachId in newIds) doc.Objects.Delete(new ObjRef(eachId), true, true);
                selectedObj.Attributes.Mode = ObjectMode.Normal;
                selectedObj.CommitChanges();
                return Result.Failure;
            }
            List<Curve> splitterCrvs = splitterCrvRefs.Select(r => r.Curve()).ToList();
            // Collected once, before any piece is processed. The same dictionary is passed to
            // every piece so AddCustomCutoutsToStiffener can reattach cutouts to stiffeners on
            // each piece.
            var partStifRelations = repoStiffenerCustomCutout.getPartsStiffenerCustomCutoutsAndDelete(partId);
            // Snapshot of the stiffeners as they were before the split. getNewEndCuts compares
            // their old start and end positions and cuts with the recomputed ones.
            var initialStfnerObjs = repoStiffener.getStiffenersOnPart(partId);
            // The listener is turned off before the split routines delete and replace part, curve
            // and stiffener objects. It is turned back on only after the old part and the
            // temporary objects are gone.
            csEventHandler.setDeleteListener(false);
            #endregion
            // Only the exact string "Curve" takes the curve path. Any other PartType goes to the
            // surface path, where updateOriginBrepPart accepts only "Surface" or "PolySurface"
            // records.
            if (partType == "Curve") splitUpdateCrvOriginated(bCrv, ctCrvs, splitterCrvs.ToArray(), partId, partStifRelations, initialStfnerObjs);
            else splitUpdateSrfOriginated(brep, splitterCrvs.ToArray(), partId, tol, partStifRelations, initialStfnerObjs);
            if (partType != "Curve") csEventHandler.setDeleteListener(false);
            // User strings are cleared before deletion, so the deleted object no longer carries
            // the PartID now held by the regenerated first piece.
            selectedObj.Attributes.DeleteAllUserStrings();
            selectedObj.CommitChanges();
            doc.Objects.Delete(selectedObj, true, true);
            foreach (var eachId in newIds) doc.Objects.Delete(new ObjRef(eachId), true, true);
            doc.Views.Redraw();
            csEventHandler.setDeleteListener(true);
            // Resets the static CmdAddStiffenerCutout.stiffenerRecs to an empty dictionary once
            // the split has finished.
            CmdAddStiffenerCutout.stiffenerRecs = new Dictionary<string, SeparateStiffenerTable>();
            return Result.Success;
            }
            catch
            {
                // The part may already be deleted if the failure came after the Delete call. Only
                // a live object is made visible again. The exception is rethrown after the
                // listener is re-enabled.
                if (!selectedObj.IsDeleted)
                {
                    selectedObj.Attributes.Mode = ObjectMode.Normal;
                    selectedObj.CommitChanges();
                }
                csEventHandler.setDeleteListener(true);
                throw;
            }
        }
        /// <summary>
        /// Returns false after logging a reason, or throws when there is no geometry to test.
        /// Splitters must not cross each other. For a brep, each splitter must overlap it and
        /// together they must split it. For curves, each splitter must cross the boundary and
        /// cutout curves exactly twice in total.
        /// </summary>
        private bool splitterCrvsValid(Brep brep, Curve bCrv, RhinoDoc doc, double tol, ObjRef[] splitterCrvRefs, Curve[] ctCrvs)
        {
            var splitterCrvs = splitterCrvRefs.Select(r => r.Curve()).ToList();
            foreach (var crv in splitterCrvs)
            {
                foreach (var cutCrv in splitterCrvs)
                {
                    // Reference equality skips only the curve itself, so each unordered pair is
                    // intersected twice.
                    if (crv == cutCrv) continue;
                    var intersections = Intersection.CurveCurve(crv, cutCrv, tol, tol);
                    if (intersections.Count > 0)
                    {
                        csLogger.log("SPLITTER CURVES MUST BE NON-INTERSECTING!");
                        return false;
                    }
                }
            }
            if (brep != null)
            {
                foreach (var crv in splitterCrvs)
                {
                    // Only overlap curves count. A splitter that meets the brep only at isolated
                    // points leaves crvs empty and is rejected.
                    bool intersect = Intersection.CurveBrep(crv, brep, tol, out Curve[] crvs, out Point3d[] ponts);
                    if (crvs.Count() == 0)
                    {
                        csLogger.log("SPLITTER CURVE DOESN'T OVERLAP WITH SELECTED PART!");
                        return false;
                    }
                }
                // This is a trial split whose result is discarded. splitUpdateSrfOriginated splits
                // again with the same curves and tolerance.
                var pieces = brep.Split(splitterCrvs, tol);
                if (pieces == null || pieces.Length == 0)
                {
                    csLogger.log("SPLITTER CURVES DO NOT DIVIDE SELECTED PART!");
                    return false;
                }
                return true;
            }
            else if (bCrv != null)
            {
                // Example: a straight chord crossing the outer boundary twice and missing every
                // cutout gives count 2 and passes. The same chord passing through one hole gives 4
                // and fails, as does one ending inside the part with 1.
                foreach (var crv in splitterCrvs)
                {
                    var bCrvIntersections = Intersection.CurveCurve(bCrv, crv, tol, tol);
                    int count = bCrvIntersections.Count;
                    foreach (var ctCrv in ctCrvs)
                    {
                        var ctCrvIntersections = Intersection.CurveCurve(ctCrv, crv, tol, tol);
                        count += ctCrvIntersections.Count;
                    }
                    if (count != 2) return false;
                }
                return true;
            }
            else
            {
                // Reached only when neither geometry was loaded, which happens when PartType is
                // neither "Curve" nor contains "Surface". RunCommand's catch restores the part and
                // rethrows.
                throw new Exception();
            }
        }

        /// <summary>
        /// Rebuilds a planar face from the boundary and its cutouts, splits it, and turns each
        /// piece back into curves. Each piece's edges are joined into closed loops, the loop with
        /// the largest enclosed area becomes the new boundary, and the remaining loops become its
        /// cutouts. Only the first piece updates the original part.
        /// </summary>
        private void splitUpdateCrvOriginated(Curve bCrv, Curve[] ctCrvs, Curve[] splitterCrvs, string partId, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            var doc = RhinoDoc.ActiveDoc;
            double tol = 0.1;
            // Only the first planar brep returned is used. The boundary and cutouts are expected
            // to form a single face with holes.
            var srf = Brep.CreatePlanarBreps(ctCrvs.Union(new Curve[] { bCrv }), tol)[0];
            var splittedBreps = srf.Split(splitterCrvs, tol);
            bool first = true;
            foreach (var brep in splittedBreps)
            {
                Curve[] crvs = brep.DuplicateEdgeCurves();
                Curve[] joinedCrvs = Curve.JoinCurves(crvs, tol);
                // The outer loop encloses the most area. Example: a 1000 x 500 outer loop with a
                // 100 x 100 hole gives areas 500000 and 10000, so the outer loop is chosen and the
                // hole goes to diffCrvs.
                Curve biggestCrv = joinedCrvs.OrderByDescending(r => AreaMassProperties.Compute(r, tol).Area).First();
                // Except removes the chosen loop, leaving the remaining loops in descending area
                // order as the piece's cutout curves.
                List<Curve> diffCrvs = joinedCrvs.OrderByDescending(r => AreaMassProperties.Compute(r, tol).Area).Except(new Curve[] { biggestCrv }).ToList();
                // The order of splittedBreps returned by Split decides which piece keeps the
                // original PartID.
                if (first)
                {
                    updateOriginCurvePart(biggestCrv, diffCrvs, doc, partId, dict, initialStfnerObjs);
                }
                else
                {
                    defineNewCurvePart(biggestCrv, diffCrvs, doc, partId, dict, initialStfnerObjs);
                }
                first = false;
            }
        }
        /// <summary>
        /// Defines a new curve part for one split piece. The boundary and cutouts are added as
        /// temporary objects, passed as ObjRefs to FormDefinePart.createCurvePartNoForm, and
        /// deleted again once the part and its stiffeners exist.
        /// </summary>
        private void defineNewCurvePart(Curve newBCrv, List<Curve> ctCrvsOfBcrv, RhinoDoc doc, string partId, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            int projId = Properties.Settings.Default.activeProjectId;
            var srf = Brep.CreatePlanarBreps(newBCrv, 0.1)[0];
            Guid bCrvId = doc.Objects.AddCurve(newBCrv);
            List<Guid> ctCrvIds = new List<Guid>();
            List<Curve> curves = new List<Curve>();
            curves.Add(newBCrv);
            curves.AddRange(ctCrvsOfBcrv);
            foreach (var item in ctCrvsOfBcrv) ctCrvIds.Add(doc.Objects.AddCurve(item));
            // The boundary alone is serialized here. The boundary plus cutouts are serialized
            // separately by fnSerialize in the call below.
            var byteData = csMethods.serializeCurve(newBCrv);
            using (steelerEntities db = new steelerEntities())
            {
                // Opens the connection explicitly after csMethods.Delay when it is closed. The
                // other database methods in this class use the same pattern.
                if (db.Database.Connection.State == ConnectionState.Closed) { csMethods.Delay(); db.Database.Connection.Open(); }
                // Reads the original part's record, whose attributes the new part copies. The new
                // part has no record of its own yet.
                var partRec = db.PartList.Where(r => r.ProjectID == projId & r.PartID == partId).FirstOrDefault();
                Guid newPartBrepId = FormDefinePart.createCurvePartNoForm(partRec.BlockNo, csEnum.getThrow(partRec.Throw), partRec.Type, partRec.Frame, curves.ToArray(), ctCrvIds.Select(r => new ObjRef(r)).ToArray(), new ObjRef[] { new ObjRef(bCrvId) }, byteData, csMethods.fnSerialize(curves.ToArray()).ToArray(), partRec.Thickness, partRec.nsMaterial.Name, false);
                // Stiffener records are still looked up under the original partId, while the
                // geometry tested against them is the newly created part brep.
                addStiffenersToPart(db, projId, partId, newPartBrepId, new ObjRef(newPartBrepId).Geometry() as Brep, dict, initialStfnerObjs);
            }
            doc.Objects.Delete(new ObjRef(bCrvId), true, true);
            foreach (var item in ctCrvIds) doc.Objects.Delete(new ObjRef(item), true, true);
        }
        /// <summary>
        /// Places a copy of each stiffener record of the original part onto a newly created piece.
        /// For each record it intersects the reference curve with the piece and takes the axis
        /// range it covers. When both reference-curve endpoints lie on this piece, the original
        /// record and its brep object are removed and the copy gets the positions -999999 and
        /// 999999. It then copies custom cutouts and cutPartStifRelation rows to the new stiffener.
        /// </summary>
        private void addStiffenersToPart(steelerEntities db, int projId, string partId, Guid partBrepId, Brep newBrep, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            // Removals below are saved immediately, so a record taken over by one new piece is no
            // longer returned when a later piece runs this query.
            List<SeparateStiffenerTable> stiffenerRecs = db.SeparateStiffenerTable.Where(r => r.ProjectID == projId & r.PartID == partId).ToList();
            foreach (SeparateStiffenerTable stiffenerRec in stiffenerRecs)
            {
                Curve refCrv = csMethods.DeserializeFromBytes(stiffenerRec.refCurve) as Curve;
                csEnum.InOut inout;
                Enum.TryParse(stiffenerRec.InOut, out inout);
                csEnum.Throw t;
                Enum.TryParse(stiffenerRec.Throw, out t);
                Intersection.CurveBrep(refCrv, newBrep, 0.1, out Curve[] crvs, out Point3d[] points);
                string ax = stiffenerRec.RefCrvAxis;
                // These values remain when the reference curve misses the piece entirely. The
                // stiffener is then still placed with positions -999999 and 999999.
                double startPosOld = -999999, endPosOld = 999999;
                if (crvs.Length != 0)
                {
                    // NaN marks "no range yet", so the first intersection curve seeds the range in
                    // the loop below.
                    startPosOld = double.NaN;
                    endPosOld = double.NaN;
                }
                // Takes the union of the ranges of all overlap curves. Example: overlaps spanning
                // X 100..400 and 600..900 give start 100 and end 900.
                foreach (var crv in crvs)
                {
                    (double startTemp, double endTemp) = getVals(crv, ax);
                    if (double.IsNaN(startPosOld))
                    {
                        startPosOld = startTemp;
                        endPosOld = endTemp;
                    }
                    else
                    {
                        if (startTemp < startPosOld) startPosOld = startTemp;
                        if (endTemp > endPosOld) endPosOld = endTemp;
                    }
                }
                var startPosNew = startPosOld;
                var endPosNew = endPosOld;
                string blockNo = stiffenerRec.PartList.BlockNo;
                // Both endpoints within 0.1 of the piece means the whole reference curve is taken
                // to lie on it.
                if (newBrep.ClosestPoint(refCrv.PointAtStart).DistanceTo(refCrv.PointAtStart) < 0.1 &&
                    newBrep.ClosestPoint(refCrv.PointAtEnd).DistanceTo(refCrv.PointAtEnd) < 0.1)
                {
                    startPosNew = -999999;
                    endPosNew = 999999;
                    db.SeparateStiffenerTable.Remove(stiffenerRec);
                    db.SaveChanges();
                    // First throws if no brep object carries this StiffenerID, and the exception
                    // propagates to RunCommand's catch.
                    var sobj = RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", stiffenerRec.ID.ToString(CultureInfo.InvariantCulture), true).Where(r => r.Geometry is Brep).First();
                    sobj.Attributes.DeleteAllUserStrings(); sobj.CommitChanges();
                    RhinoDoc.ActiveDoc.Objects.Delete(sobj, true, true);
                }
                // The snapshot supplies the stiffener's old range, old end cuts and material. The
                // lookup is by record ID, which is the same key AddCustomCutoutsToStiffener
                // receives as its old ID below.
                csStiffener stfnerObj = initialStfnerObjs.FirstOrDefault(r => r.recID == stiffenerRec.ID);
                (string _startCut, string _endCut) = getNewEndCuts(refCrv, ax, stfnerObj.startPos, stfnerObj.endPos, startPosNew, endPosNew, stfnerObj.startCut, stfnerObj.endCut);
                // Builds the new stiffener from the record's profile, orientation, throw, in/out
                // and limber cut type, with the recomputed range and the end cuts getNewEndCuts
                // kept.
                var id = FormPlaceStiffeners.addStiffenerWithoutForm(new ObjRef(partBrepId), new csStiffener()
                {
                    rawSweepCurve = refCrv,
                    thrw = t,
                    inOut = inout,
                    profile = stiffenerRec.ProfileType,
                    startPos = startPosNew,
                    endPos = endPosNew,
                    startCut = _startCut,
                    endCut = _endCut,
                    Orientation = stiffenerRec.Orientation,
                    limberCutType = stiffenerRec.LimberCutType,
                    block = blockNo,
                    Material = stfnerObj.Material,
                });
                var obj = new ObjRef(id).Object();
                // If the new stiffener object cannot be found, its cutouts and relations are
                // skipped and the loop moves to the next record.
                if (obj == null) continue;
                // The new stiffener's database ID is read back from its user string and used as
                // the target for copied cutouts and relations.
                int stifId = getStiffenerID(obj);
                repoStiffenerCustomCutout.AddCustomCutoutsToStiffener(db, stiffenerRec.ID, stifId, dict, ax, startPosNew, endPosNew);
                // Relation rows of the original stiffener are duplicated under the new stiffener
                // ID, keeping PartID, isCollar and CutoutType. SaveChanges runs after each row.
                var rels = db.cutPartStifRelation.Where(r => r.StiffenerID == stiffenerRec.ID).ToArray();
                foreach (var rel in rels)
                {
                    db.cutPartStifRelation.Add(new cutPartStifRelation { StiffenerID = stifId, PartID = rel.PartID, isCollar = rel.isCollar, CutoutType = rel.CutoutType });
                    db.SaveChanges();
                }
                // Only stiffeners that received relation rows are regenerated, with the PartID
                // read from the new part object's user string.
                if (rels.Count() > 0)
                {
                    var sPos = startPosNew;
                    var ePos = endPosNew;
                    FormEditStiffener.updateStiffenerNoForm(new ObjRef(id), inout, t, sPos, ePos, stiffenerRec.ProfileType, new ObjRef(partBrepId).Object().Attributes.GetUserString("PartID"), stiffenerRec.refCurve, _startCut, _endCut, stiffenerRec.Orientation);
                }
            }
        }
        /// <summary>
        /// Reads StiffenerID from the object's attributes, falling back to the geometry's user
        /// string. Convert.ToInt32 returns 0 when both are null.
        /// </summary>
        private int getStiffenerID(RhinoObject stiffenerObj)
        {
            string stifIdStr = stiffenerObj.Attributes.GetUserString("StiffenerID");
            if (stifIdStr == null) stifIdStr = stiffenerObj.Geometry.GetUserString("StiffenerID");
            return Convert.ToInt32(stifIdStr);
        }
        /// <summary>
        /// Regenerates the original curve part from the first piece. It writes the new boundary and
        /// cutouts to CurveTable and CutoutTable through EditPartForm.updateObjs, stores the
        /// serialized curves in PartList.CurveData, and rebuilds the part with partgen.PartOlustur.
        /// It then refreshes weight and centre-of-gravity values and updates the stiffeners that
        /// remain on the part.
        /// </summary>
        private void updateOriginCurvePart(Curve newBCrv, List<Curve> ctCrvsOfBcrv, RhinoDoc doc, string partId, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            int projId = Properties.Settings.Default.activeProjectId;
            var srf = Brep.CreatePlanarBreps(newBCrv, 0.1)[0];

            Guid bCrvId = doc.Objects.AddCurve(newBCrv);
            List<Guid> ctCrvIds = new List<Guid>();
            foreach (var item in ctCrvsOfBcrv) ctCrvIds.Add(doc.Objects.AddCurve(item));
            // The temporary curve objects are passed by id, so they must exist in the document
            // until both table updates have run. They are deleted at the end of the method.
            EditPartForm.updateObjs(new List<Guid> { bCrvId }, "CurveTable", partId);
            EditPartForm.updateObjs(ctCrvIds, "CutoutTable", partId);

            //GET PART PROPS
            string _ndAssemblyName = null, _nsCustomPartName = null, _nsCustomPartNameType = null;
            bool _neutralAx = false;
            // If no brep object carries the PartID, First throws and the defaults remain: null
            // names and neutral axis off.
            try
            {
                var polySrfObj = Rhino.RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Where(r => r.Geometry is Brep).First();
                _ndAssemblyName = polySrfObj.Attributes.GetUserString("NDAssemblyName");
                _nsCustomPartName = polySrfObj.Attributes.GetUserString("NSCustomPartName");
                _nsCustomPartNameType = polySrfObj.Attributes.GetUserString("NSCustomPartNameType");
                _neutralAx = polySrfObj.GetNeutralAxisState();
            }
            catch
            {
            }
            // Name and name type are passed by ref and may be changed before being handed to the
            // part generator.
            csPartNameHandler.CleanCustomNameIfCommon(ref _nsCustomPartNameType, ref _nsCustomPartName, partId);

            //ADD CURVE INTO PART RECORD
            Guid createdPartGuid = new Guid();
            using (steelerEntities db = new steelerEntities())
            {
                if (db.Database.Connection.State == ConnectionState.Closed) { csMethods.Delay(); db.Database.Connection.Open(); }

                using (MemoryStream stream = new MemoryStream())
                {
                    List<Curve> curves = new List<Curve>();
                    curves.Add(newBCrv);
                    foreach (var crv in ctCrvsOfBcrv) curves.Add(crv);

                    Curve[] lst2 = curves.ToArray();

                    // Stores the boundary followed by its cutouts as one serialized Curve array in
                    // the part record's CurveData.
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, lst2);
                    byte[] ax = stream.ToArray();
                    var partRec = db.PartList.Where(r => r.PartID == partId & r.ProjectID == projId).FirstOrDefault();
                    partRec.CurveData = ax;
                    db.SaveChanges();
                    csEnum.Throw thrw;
                    Enum.TryParse(partRec.Throw, out thrw);
                    // Thickness is formatted with the invariant culture before being passed as a
                    // string.
                    createdPartGuid = partgen.PartOlustur(curves.ToArray(), thrw, partId, partRec.Thickness.ToString(CultureInfo.InvariantCulture), partRec.Type, partRec.Frame, partRec.BlockNo, partRec.nsMaterial.Name, _ndAssemblyName, _nsCustomPartName, _nsCustomPartNameType, _neutralAx, "");
                    // Called only after the part has been regenerated, and before stiffeners are
                    // updated against the returned part brep.
                    updatePartListRecord(db, partRec, partId);
                    updateStiffeners(db, partId, projId, doc, new ObjRef(createdPartGuid).Geometry() as Brep, dict, initialStfnerObjs);
                }
            }
            doc.Objects.Delete(new ObjRef(bCrvId), true, true);
            foreach (var item in ctCrvIds) doc.Objects.Delete(new ObjRef(item), true, true);
        }
        /// <summary>
        /// Updates, in place, the stiffeners of the original part that still meet the first piece.
        /// Records with no document object, or whose reference curve misses the piece, are skipped
        /// and left unchanged. The first piece is processed before any new piece, so this runs
        /// while every original stiffener record still exists.
        /// </summary>
        private void updateStiffeners(steelerEntities db, string partId, int projId, RhinoDoc doc, Brep newBrep, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            SeparateStiffenerTable[] stiffenerRecs = db.SeparateStiffenerTable.Where(r => r.PartID == partId & r.ProjectID == projId).ToArray();
            foreach (var stiffenerRec in stiffenerRecs)
            {
                var objs = doc.Objects.FindByUserString("StiffenerID", stiffenerRec.ID.ToString(), true);
                if (objs.Count() == 0)
                {
                    continue;
                }
                ObjRef objRef = new ObjRef(objs[0].Id);
                csEnum.InOut inout;
                Enum.TryParse(stiffenerRec.InOut, out inout);
                csEnum.Throw t;
                Enum.TryParse(stiffenerRec.Throw, out t);
                Curve refCrv = csMethods.DeserializeFromBytes(stiffenerRec.refCurve) as Curve;
                // Unlike addStiffenersToPart, a missed intersection here skips the stiffener
                // instead of placing it with the -999999 and 999999 positions.
                Intersection.CurveBrep(refCrv, newBrep, 0.1, out Curve[] crvs, out Point3d[] points);
                if (crvs.Length == 0)
                {
                    continue;
                }
                string ax = stiffenerRec.RefCrvAxis;
                // The first overlap curve seeds the range, and later ones widen it, as in
                // addStiffenersToPart.
                double startPosOld = double.NaN, endPosOld = double.NaN;
                foreach (var crv in crvs)
                {
                    (double startTemp, double endTemp) = getVals(crv, ax);
                    if (double.IsNaN(startPosOld))
                    {
                        startPosOld = startTemp;
                        endPosOld = endTemp;
                    }
                    else
                    {
                        if (startTemp < startPosOld) startPosOld = startTemp;
                        if (endTemp > endPosOld) endPosOld = endTemp;
                    }
                }
                var startPosNew = startPosOld;
                var endPosNew = endPosOld;
                // A reference curve lying wholly on the piece gets the -999999 and 999999
                // positions instead of the measured range.
                if (newBrep.ClosestPoint(refCrv.PointAtStart).DistanceTo(refCrv.PointAtStart) < 0.1 &&
                    newBrep.ClosestPoint(refCrv.PointAtEnd).DistanceTo(refCrv.PointAtEnd) < 0.1)
                {
                    startPosNew = -999999;
                    endPosNew = 999999;
                }
                var stfnerObj = initialStfnerObjs.FirstOrDefault(r => r.recID == stiffenerRec.ID);
                (string _startCut, string _endCut) = getNewEndCuts(refCrv, ax, stfnerObj.startPos, stfnerObj.endPos, startPosNew, endPosNew, stfnerObj.startCut, stfnerObj.endCut);
                // Old and new IDs are the same because the stiffener keeps its record, and only
                // its cutouts and geometry are refreshed.
                repoStiffenerCustomCutout.AddCustomCutoutsToStiffener(db, stiffenerRec.ID, stiffenerRec.ID, dict, ax, startPosNew, endPosNew);
                FormEditStiffener.updateStiffenerNoForm(objRef, inout, t, startPosNew, endPosNew, stiffenerRec.ProfileType, partId, stiffenerRec.refCurve, _startCut, _endCut, stiffenerRec.Orientation);
            }
        }
        /// <summary>
        /// Decides which end cuts survive a change of range. It builds the sweep curve for the new
        /// range and for the old range and derives start and end cut planes for both. An old cut is
        /// kept only when its plane origin stays within 0.1 of the new one, otherwise it becomes an
        /// empty string. Example: old range 100..900 and new range 100..500 keep the start cut and
        /// drop the end cut.
        /// </summary>
        private (string _startCut, string _endCut) getNewEndCuts(Curve refCrv, string ax, double startPosOld, double endPosOld, double startPosNew, double endPosNew, string _startCut, string _endCut)
        {
            var stfCrv = csStiffenerHandler.getPosFilteredSweepCurve(refCrv, ax, startPosNew, endPosNew);
            var stfCrv2 = csStiffenerHandler.getPosFilteredSweepCurve(refCrv, ax, startPosOld, endPosOld);
            var planeStart = new Plane(stfCrv.PointAtStart, stfCrv.TangentAtStart);
            var planeEnd = new Plane(stfCrv.PointAtEnd, stfCrv.TangentAtEnd);
            var startEndNew = csStiffenerHandler.getStartEndCutPlanes(planeStart, planeEnd, stfCrv, ax);
            var startCutPlane = startEndNew.startCut;
            var endCutPlane = startEndNew.endCut;
            var planeStart2 = new Plane(stfCrv2.PointAtStart, stfCrv2.TangentAtStart);
            var planeEnd2 = new Plane(stfCrv2.PointAtEnd, stfCrv2.TangentAtEnd);
            var startEndOld = csStiffenerHandler.getStartEndCutPlanes(planeStart2, planeEnd2, stfCrv2, ax);
            var planeStart2_ = startEndOld.startCut;
            var planeEnd2_ = startEndOld.endCut;
            string startCuttt = "";
            string endCuttt = "";
            if (startCutPlane.Origin.DistanceTo(planeStart2_.Origin) < 0.1) startCuttt = _startCut;
            if (endCutPlane.Origin.DistanceTo(planeEnd2_.Origin) < 0.1) endCuttt = _endCut;
            return (startCuttt, endCuttt);
        }
        /// <summary>
        /// Finds where a curve starts and ends along one axis. Points far out on that axis through
        /// the bounding-box centre are projected onto the curve, and the axis coordinate of each
        /// closest point is returned. Example: a line from (100,0,0) to (400,0,0) with ax "X"
        /// projects from (-999999,0,0) and (999999,0,0) and returns (100, 400).
        /// </summary>
        private (double startPos, double endPos) getVals(Curve crv, string ax)
        {
            var bBox = crv.GetBoundingBox(true);
            Point3d center = bBox.Center;
            Point3d pushedStartPointMin = Point3d.Unset;
            Point3d pushedStartPointMax = Point3d.Unset;
            switch (ax)
            {
                case "X":
                    pushedStartPointMin = new Point3d(-999999, center.Y, center.Z);
                    pushedStartPointMax = new Point3d(999999, center.Y, center.Z);
                    break;
                case "Y":
                    pushedStartPointMin = new Point3d(center.X, -999999, center.Z);
                    pushedStartPointMax = new Point3d(center.X, 999999, center.Z);
                    break;
                case "Z":
                    pushedStartPointMin = new Point3d(center.X, center.Y, -999999);
                    pushedStartPointMax = new Point3d(center.X, center.Y, 999999);
                    break;
            }
            crv.ClosestPoint(pushedStartPointMin, out double tMin);
            crv.ClosestPoint(pushedStartPointMax, out double tMax);
            double startPosTemp = double.NaN;
            double endPosTemp = double.NaN;
            // Any ax other than "X", "Y" or "Z" leaves both results NaN.
            switch (ax)
            {
                case "X":
                    startPosTemp = crv.PointAt(tMin).X;
                    endPosTemp = crv.PointAt(tMax).X;
                    break;
                case "Y":
                    startPosTemp = crv.PointAt(tMin).Y;
                    endPosTemp = crv.PointAt(tMax).Y;
                    break;
                case "Z":
                    startPosTemp = crv.PointAt(tMin).Z;
                    endPosTemp = crv.PointAt(tMax).Z;
                    break;
            }
            return (startPosTemp, endPosTemp);
        }
        /// <summary>
        /// Defines a new surface part for one split piece. The piece is added as a temporary
        /// object, FormDefinePart's static curveData, allObjectsInByte and UnrollBCurveRefList are
        /// set before createSurfacePartNoForm is called, stiffeners are placed, and the temporary
        /// brep is deleted.
        /// </summary>
        private void defineNewBrepPart(Brep newBrep, RhinoDoc doc, string partId, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            int projId = Properties.Settings.Default.activeProjectId;
            Guid brepId = doc.Objects.AddBrep(newBrep);
            var byteData = csMethods.fnSerialize(newBrep).ToArray();
            using (steelerEntities db = new steelerEntities())
            {
                if (db.Database.Connection.State == ConnectionState.Closed) { csMethods.Delay(); db.Database.Connection.Open(); }
                var partRec = db.PartList.Where(r => r.ProjectID == projId & r.PartID == partId).FirstOrDefault();
                FormDefinePart.curveData = new ObjRef[] { new ObjRef(brepId) };
                FormDefinePart.allObjectsInByte = byteData;
                FormDefinePart.UnrollBCurveRefList = new List<Curve>();
                bool _neutralAx = false;
                // The neutral axis flag is set from the original record's PartType: on for
                // "PolySurface", off otherwise.
                if (partRec.PartType == "PolySurface") _neutralAx = true;
                Guid createdPartId = FormDefinePart.createSurfacePartNoForm(partRec.BlockNo, csEnum.getThrow(partRec.Throw), partRec.Type, partRec.Frame, byteData, partRec.Thickness, false, partRec.nsMaterial.Name, _neutralAx);
                addStiffenersToPart(db, projId, partId, createdPartId, new ObjRef(createdPartId).Geometry() as Brep, dict, initialStfnerObjs);
            }
            doc.Objects.Delete(new ObjRef(brepId), true, true);
        }
        /// <summary>
        /// Regenerates the original surface part from the first piece. It updates SurfaceTable
        /// through EditPartForm, stores the serialized brep in PartList.CurveData, and rebuilds the
        /// part with the partgen method matching the record's PartType. It then refreshes weight
        /// values and updates the remaining stiffeners.
        /// </summary>
        private void updateOriginBrepPart(Brep newBrep, RhinoDoc doc, string partId, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            int projId = Properties.Settings.Default.activeProjectId;
            Guid brepId = doc.Objects.AddBrep(newBrep);
            // Cleared before updateSurfaceTable runs, so that call does not use unroll curves left
            // over from an earlier form use.
            EditPartForm.UnrollBCurveRefList = null;
            EditPartForm.updateSurfaceTable(new List<Guid> { brepId }, partId);
            //GET PART PROPS
            string _ndAssemblyName = null, _nsCustomPartName = null, _nsCustomPartNameType = null;
            bool _neutralAx = false;
            try
            {
                var polySrfObj = Rhino.RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Where(r => r.Geometry is Brep).First();
                _ndAssemblyName = polySrfObj.Attributes.GetUserString("NDAssemblyName");
                _nsCustomPartName = polySrfObj.Attributes.GetUserString("NSCustomPartName");
                _nsCustomPartNameType = polySrfObj.Attributes.GetUserString("NSCustomPartNameType");
                _neutralAx = polySrfObj.GetNeutralAxisState();
            }
            catch
            {
            }
            csPartNameHandler.CleanCustomNameIfCommon(ref _nsCustomPartNameType, ref _nsCustomPartName, partId);

            Guid createdPartGuid = new Guid();
            using (steelerEntities db = new steelerEntities())
            {
                if (db.Database.Connection.State == ConnectionState.Closed) { csMethods.Delay(); db.Database.Connection.Open(); }
                using (MemoryStream stream = new MemoryStream())
                {
                    // The brep is read back from the added document object and stored as a
                    // one-element Brep array.
                    Brep brep = new ObjRef(brepId).Geometry() as Brep;
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, new Brep[] { brep });
                    byte[] ax = stream.ToArray();
                    var partRec = db.PartList.Where(r => r.PartID == partId & r.ProjectID == projId).FirstOrDefault();
                    partRec.CurveData = ax;
                    db.SaveChanges();
                    csEnum.Throw thrw;
                    Enum.TryParse(partRec.Throw, out thrw);
                    if (partRec.PartType == "Surface")
                    {
                        createdPartGuid = partgen.SurfacePartOlustur(new Brep[] { brep }, thrw, partId, partRec.Thickness.ToString(CultureInfo.InvariantCulture), partRec.Type, partRec.Frame, partRec.BlockNo, partRec.nsMaterial.Name, _ndAssemblyName, _nsCustomPartName, _nsCustomPartNameType, _neutralAx, "");
                    }
                    else if (partRec.PartType == "PolySurface")
                    {
                        createdPartGuid = partgen.PolySurfacePartOlustur(new Brep[] { brep }, thrw, partId, partRec.Thickness.ToString(CultureInfo.InvariantCulture), partRec.Type, partRec.Frame, partRec.BlockNo, partRec.nsMaterial.Name, _ndAssemblyName, _nsCustomPartName, _nsCustomPartNameType, _neutralAx, "");
                    }
                    else
                    {
                        // Any PartType other than "Surface" or "PolySurface" throws after
                        // CurveData has already been saved. RunCommand's catch restores the hidden
                        // part.
                        throw new Exception();
                    }
                    updatePartListRecord(db, partRec, partId);
                    updateStiffeners(db, partId, projId, doc, new ObjRef(createdPartGuid).Geometry() as Brep, dict, initialStfnerObjs);
                }
            }
            doc.Objects.Delete(new ObjRef(brepId), true, true);
        }
        /// <summary>
        /// Writes the part's weight and the three centre-of-gravity values from
        /// CmdGetPartListReport.getPartWeight into the record and saves.
        /// </summary>
        private void updatePartListRecord(steelerEntities db, PartList partRec, string partId)
        {
            (double weightt, double lcgMM, double tcgMM, double vcgMM) = CmdGetPartListReport.getPartWeight(partId, "", null);
            partRec.Weight = weightt;
            partRec.lcgM = lcgMM;
            partRec.tcgM = tcgMM;
            partRec.vcgM = vcgMM;
            db.SaveChanges();
        }
        /// <summary>
        /// Splits the surface part's brep with the splitter curves. The first piece returned
        /// regenerates the original part, and every later piece becomes a new part.
        /// </summary>
        private void splitUpdateSrfOriginated(Brep brep, Curve[] splitterCrvs, string partId, double tol, Dictionary<int, List<csStiffenerCustomCutout>> dict, List<csStiffener> initialStfnerObjs)
        {
            var doc = RhinoDoc.ActiveDoc;
            var splittedBreps = brep.Split(splitterCrvs, tol);
            bool first = true;
            foreach (var newBrep in splittedBreps)
            {
                if (first)
                {
                    updateOriginBrepPart(newBrep, doc, partId, dict, initialStfnerObjs);
                }
                else
                {
                    defineNewBrepPart(newBrep, doc, partId, dict, initialStfnerObjs);
                }
                first = false;
            }
        }
        /// <summary>
        /// Loads the part's normal and its origin geometry from the database. Only one of brep or
        /// bCrv and ctCrvs is filled, chosen by partType. If partType is neither "Curve" nor
        /// contains "Surface", both stay null, and splitterCrvsValid later throws.
        /// </summary>
        private (Brep brep, Curve bCrv, Curve[] ctCrvs, Vector3d normal) getOriginGeometries(string partId, string partType)
        {
            Brep brep = null;
            Curve bCrv = null;
            Curve[] ctCrvs = null;
            Vector3d partNormal = new Vector3d();
            int projId = Properties.Settings.Default.activeProjectId;
            using (steelerEntities db = new steelerEntities())
            {
                // Runs first, so a missing part record throws here before any geometry lookup.
                getPartNormal(db, partId, projId, ref partNormal);
                if (partType == "Curve")
                {
                    getCrvOrigins(partId, projId, db, ref bCrv, ref ctCrvs);
                }
                else if (partType.Contains("Surface"))
                {
                    getSrfOrigins(partId, projId, db, ref brep);
                }
            }
            return (brep, bCrv, ctCrvs, partNormal);
        }
        /// <summary>
        /// Parses the record's Normal string as three comma-separated numbers using the current
        /// culture. Example: "0,0,1" gives (0,0,1). It throws when the part has no record in the
        /// active project.
        /// </summary>
        private void getPartNormal(steelerEntities db, string partId, int projId, ref Vector3d partNormal)
        {
            var partRec = db.PartList.Where(r => r.PartID == partId & r.ProjectID == projId).FirstOrDefault();
            if (partRec == null)
            {
                csLogger.log("SELECTED PART MAY NOT BE RELATED TO SELECTED PROJECT OR IT IS DELETED FROM DATABASE!");
                throw new Exception();
            }
            string[] normal = partRec.Normal.Split(",".ToArray());
            partNormal = new Vector3d(Convert.ToDouble(normal[0]), Convert.ToDouble(normal[1]), Convert.ToDouble(normal[2]));
        }
        /// <summary>
        /// SurfaceData may hold either a single Brep or a Brep array. For an array only the first
        /// brep is used.
        /// </summary>
        private void getSrfOrigins(string partId, int projId, steelerEntities db, ref Brep brep)
        {
            SurfaceTable partCrvRec = db.SurfaceTable.Where(r => r.PartID == partId & r.ProjectID == projId).FirstOrDefault();
            var geo = partCrvRec.SurfaceData;
            if (!(csMethods.DeserializeFromBytes(geo) is Rhino.Geometry.Brep[])) brep = csMethods.DeserializeFromBytes(geo) as Brep;
            else brep = (csMethods.DeserializeFromBytes(geo) as Brep[])[0];

        }
        /// <summary>
        /// The boundary comes from the part's first CurveTable row as a single Curve, and the
        /// cutouts come from every CutoutTable row of the part.
        /// </summary>
        private void getCrvOrigins(string partId, int projId, steelerEntities db, ref Curve bCrv, ref Curve[] ctCrvs)
        {
            CurveTable crvTable_result = db.CurveTable.Where(r => r.PartID == partId & r.ProjectID == projId).FirstOrDefault();
            CutoutTable[] ctCrvResult = db.CutoutTable.Where(r => r.PartID == partId & r.ProjectID == projId).ToArray();
            var geo = crvTable_result.CurveData;
            bCrv = csMethods.DeserializeFromBytes(geo) as Curve;
            ctCrvs = getCutoutCrvs(ctCrvResult);
        }
        /// <summary>
        /// Deserializes each cutout row into one curve, keeping row order. No rows yield an empty
        /// array.
        /// </summary>
        private Curve[] getCutoutCrvs(CutoutTable[] ctCrvRecs)
        {
            List<Curve> ctCrvs = new List<Curve>();
            foreach (var item in ctCrvRecs)
            {
                var ctCrv = item.CutoutData;
                ctCrvs.Add(csMethods.DeserializeFromBytes(ctCrv) as Curve);
            }
            return ctCrvs.ToArray();
        }
    }
}
