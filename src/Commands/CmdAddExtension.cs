/*
 * Extends a plate part along one of its edges by a whole number of millimetres. RunCommand hides
 * the part and adds its edges as temporary, tagged curves with AddPartOriginsToDoc. The user picks
 * one of those curves and enters the amount. An extension row and a marker are written to the
 * database, and CleanOriginsAndShowPart removes the temporary curves and shows the part again on
 * every exit after the edges were added.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("77420ad7-8fbe-4e38-bf69-7507b5bdf2cb")]
    public class CmdAddExtension : Command
    {
        static CmdAddExtension _instance;
        public CmdAddExtension()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdAddExtension command.</summary>
        public static CmdAddExtension Instance
        {
            get { return _instance; }
        }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName
        {
            get { return "nsAddExtension"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result rc = RhinoGet.GetOneObject("Select part to extent", false, ObjectType.Brep, out ObjRef objRef);
            if (rc != Result.Success)
                return rc;

            var crv = objRef.Object();
            var partId = crv.Attributes.GetUserString("PartID");

            // Only a missing PartID stops here; this branch logs the message and does not show a
            // message box.
            if (partId == null)
            {
                csLogger.log("PLEASE SELECT A DEFINED PLATE! USE EDIT PART COMMAND FOR STIFFENERS AND FACEPLATES");
                return Result.Cancel;
            }

            var part = repoPart.getObject(partId);

            var originGuids = AddPartOriginsToDoc(part, doc, objRef);

            rc = RhinoGet.GetOneObject("Select part edge", false, ObjectType.Curve, out ObjRef objRef2);
            // Only curves tagged by AddPartOriginsToDoc are accepted, so the edge must belong to
            // the part just selected.
            if (rc == Result.Success && objRef2.Object().Attributes.GetUserString("NSForExtensionSelection") != "Yes")
            {
                csLogger.showMB("Please select the edge of selected part!");
                rc = Result.Failure;
            }

            if (rc != Result.Success)
            {
                CleanOriginsAndShowPart(objRef, originGuids, doc);
                doc.Views.Redraw();
                return rc;
            }

            var extensionValue = Settings.Default.extensionValue;
            // The last used amount is the default; Nothing keeps it. Any other non-success result
            // undoes the temporary geometry.
            rc = RhinoGet.GetInteger("Enter extension amount in mm", true, ref extensionValue);
            if (rc != Result.Success && rc != Result.Nothing)
            {
                CleanOriginsAndShowPart(objRef, originGuids, doc);
                doc.Views.Redraw();
                return rc;
            }
            Settings.Default.extensionValue = extensionValue;
            Settings.Default.Save();

            var edgeCrvRef = objRef2;
            var edgeCrv = edgeCrvRef.Object();

            //deletes associated cut files
            repoPart.DeleteUnrollData(objRef);

            addExtensionToPart(crv, partId, edgeCrv, extensionValue);
            CleanOriginsAndShowPart(objRef, originGuids, doc);
            doc.Views.Redraw();
            return Result.Success;
        }

        /// <summary>
        /// Undoes AddPartOriginsToDoc. It deletes each temporary edge curve by GUID and sets the
        /// part's mode back to Normal.
        /// </summary>
        internal static void CleanOriginsAndShowPart(ObjRef partRef, List<Guid> originGuids, RhinoDoc doc)
        {
            foreach (var guid in originGuids)
                doc.Objects.Delete(new ObjRef(guid), true, true);

            var partObj = partRef.Object();
            partObj.Attributes.Mode = ObjectMode.Normal;
            partObj.CommitChanges();
        }

        /// <summary>
        /// Hides the part and adds one curve per edge in its place. Curve parts use the segments of
        /// originBCrv, and other parts use the edges of originBrep. Each copy carries the selection
        /// tag plus the part ID and thrw value as user strings. The returned GUIDs must be passed
        /// to CleanOriginsAndShowPart to restore the document.
        /// </summary>
        internal static List<Guid> AddPartOriginsToDoc(csPart part, RhinoDoc doc, ObjRef partRef)
        {
            var partPrefObj = partRef.Object();
            partPrefObj.Attributes.Mode = ObjectMode.Hidden;
            partPrefObj.CommitChanges();

            var originGuids = new List<Guid>();

            var curvesAry = part.partType == "Curve" ? part.originBCrv.DuplicateSegments() : part.originBrep.DuplicateEdgeCurves();
            foreach (var crv in curvesAry)
            {
                var edgeCrvGuid = doc.Objects.AddCurve(crv);
                var edgeCrvObjRef = new ObjRef(edgeCrvGuid);
                var edgeCrv = edgeCrvObjRef.Object();
                edgeCrv.Attributes.SetUserString("NSForExtensionSelection", "Yes");
                edgeCrv.Attributes.SetUserString("NSPartIDForProjection", part.partId);
                edgeCrv.Attributes.SetUserString("NSThrowForProjection", part.thrw.ToString());
                edgeCrv.CommitChanges();
                originGuids.Add(edgeCrvGuid);
            }
            doc.Views.Redraw();

            return originGuids;
        }

        /// <summary>
        /// The part row is found by its string PartID within the active project. Its integer ID is
        /// used as the key of the new partExtension row, which stores the amount and the serialized
        /// edge curve.
        /// </summary>
        private void addExtensionToPart(RhinoObject partObj, string partId, RhinoObject edgeCrvObj, int extensionValue)
        {
            var projId = Settings.Default.activeProjectId;
            Curve edgeCrv = edgeCrvObj.Geometry as Curve;

            using (steelerEntities se = new steelerEntities())
            {
                var part = se.PartList.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
                var intPartId = part.ID;
                var partType = part.PartType;

                se.partExtension.Add(new partExtension { partID = intPartId, extValue = extensionValue, edgeCurve = edgeCrv.serializeCurve() });
                se.SaveChanges();

                byte[] unrolleDataAry = null;

                var plateCrvBAry = edgeCrv.serializeCurve();
                // Unrolled data is set only for Curve parts; other parts store the edge curve only
                // as MarkerData.
                if (partType == "Curve") unrolleDataAry = plateCrvBAry;

                // The marker label joins "Ext.+" with the amount, e.g. 25 gives "Ext.+25".
                var newMarker = new Marker
                {
                    containerPartID = partId,
                    MarkerData = plateCrvBAry,
                    MarkerID = null,
                    markingPartID = "Ext.+" + extensionValue.ToString(),
                    fromStiffener = false,
                    onOtherSide = false,
                    ProjectID = projId,
                    UnrolledData = unrolleDataAry
                };
                se.Marker.Add(newMarker);

                se.SaveChanges();

                csLogger.showMB("Extension added to part!");
            }
        }
    }
}
