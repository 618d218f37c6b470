/*
 * Implements a Rhino command that lets the user pick one or more Brep parts and opens the matching
 * edit form, chosen from the first pick's user strings. Stiffeners and faceplates, profiles and
 * brackets go straight to their own forms. Any other part has its stored curves, cutouts or
 * surfaces and its markers rebuilt from the database as new document objects. The original is then
 * hidden, everything else is locked, and EditPartForm opens. Static fields carry the part's
 * metadata and the GUID lists of the added objects; resetVariables must clear them before loading,
 * and readPartData hands the same lists to the form.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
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
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;

namespace TalnoLor
{
    /// <summary>
    /// Edit Part
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class EditPart : Command
    {
        /// <summary>
        /// Read from the first selected object's attributes in editPartRun and passed unchanged to
        /// the EditPartForm constructor in readPartData.
        /// </summary>
        public static string partType;
        public static string assemblyName;
        public static string customName;
        public static string customNameType;
        public static string strbthrow1 = "t1", strbthrow2 = "t1";
        /// <summary>
        /// Taken from the selected object's GetNeutralAxisState before the form is built.
        /// </summary>
        public static bool unrollNeutralAxis;
        public static int formBlockCount;
        /// <summary>
        /// Set as a side effect of checkIfStiffener and read by showEditStiffenerForm, so the check
        /// must run before the form is opened.
        /// </summary>
        public static string stiffenerId = null;
        /// <summary>
        /// Every curve, cutout and surface added for editing, but not the markers;
        /// removeAddedObjects deletes this list together with markerGuids.
        /// </summary>
        public static List<Guid> allCurveGuids = new List<Guid>();
        /// <summary>
        /// Holds the boundary curves of a Curve part, or the rebuilt surfaces of any other part,
        /// which readSurfacesAndMarkers fills through its guids parameter.
        /// </summary>
        public static List<Guid> curveGuids = new List<Guid>();
        public static List<Guid> cutoutGuids = new List<Guid>();
        public static List<Guid> markerGuids = new List<Guid>();
        /// <summary>
        /// Appended with every type name by fillComboboxes; it is not among the lists that
        /// resetVariables replaces.
        /// </summary>
        public static List<string> formTypes = new List<string>();
        /// <summary>
        /// The selected part that is hidden while its pieces are edited; it is assigned only after
        /// readPartData succeeds.
        /// </summary>
        public static ObjRef hiddenObj = null;

        public EditPart()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }
        ///<summary>The only instance of this command.</summary>
        public static EditPart Instance { get; private set; }
        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "nsEditPart";

        /// <summary>
        /// Folds an angle into a smaller range. A value strictly between 90 and 180 becomes its
        /// supplement, for example 120 becomes 60. A value of 180 or more loses 180 once, so 200
        /// gives 20, 180 gives 0 and 400 gives 220. Angles of 90 or less, including negatives, come
        /// back unchanged. The first branch always yields less than 90, so the second branch can
        /// never fire after it.
        /// </summary>
        public double aciduzenle(double aci)
        {

            if (aci > 90 && aci < 180)
            {
                aci = 180 - aci;
            }

            if (aci >= 180)
            {
                aci -= 180;
            }

            return aci;
        }
        /// <summary>
        /// Exits with Failure if the project block check fails. It returns Success without
        /// prompting while any of the three edit forms is already open. Because those forms are
        /// shown modelessly, this check is what keeps a second edit session from starting.
        /// </summary>
        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!csBlockHandler.DoProjectBlockControl(true)) return Result.Failure;

            bool isFormOpen;
            //none of them should be open
            csFormHandler.CheckOpenForm("EditPartForm", out isFormOpen);
            if (isFormOpen) return Result.Success;
            csFormHandler.CheckOpenForm("FormEditFacePlate", out isFormOpen);
            if (isFormOpen) return Result.Success;
            csFormHandler.CheckOpenForm("FormEditProfile", out isFormOpen);
            if (isFormOpen) return Result.Success;

            GetObject go = new GetObject();
            go.SetCommandPrompt("Select Part(s)");
            go.AcceptNothing(true);
            go.GeometryFilter = ObjectType.Brep;
            // A minimum of 1 with a maximum of 0 puts no upper limit on the selection.
            // AcceptNothing lets the user finish with no pick instead of cancelling.
            GetResult res = go.GetMultiple(1, 0);
            if (go.CommandResult() != Result.Success) return go.CommandResult();
            // Only the selected references are forwarded; an empty array is handled in
            // editPartRun.
            Result partRunCommand = editPartRun(go.Objects());

            return partRunCommand;
        }



        /// <summary>
        /// Routes the selection and, for plain parts, loads their geometry. The delete listener is
        /// switched off first. It is switched back on only on the failure paths, and every success
        /// path returns with it still off. Only the first selected object decides the route, but
        /// the whole array goes to the stiffener, profile and bracket forms.
        /// </summary>
        internal static Result editPartRun(ObjRef[] selectedObjects)
        {
            csEventHandler.setDeleteListener(false);
            // The lists must start empty so that the cleanup and the form only see objects added
            // in this run.
            resetVariables();

            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoObject selectedObj;
            ObjectAttributes objAttr;
            string partId;



            // Nothing was picked: the listener is restored and Failure returned before anything is
            // added.
            if (selectedObjects.Count() == 0)
            {
                csEventHandler.setDeleteListener(true);
                RhinoDoc.ActiveDoc.Views.Redraw();
                return Result.Failure;
            }
            else
            {
                selectedObj = selectedObjects[0].Object();
                objAttr = selectedObj.Attributes;
                partId = objAttr.GetUserString("PartID");
                partType = objAttr.GetUserString("PartType");
                assemblyName = objAttr.GetUserString("NDAssemblyName");
                customName = objAttr.GetUserString("NSCustomPartName");
                customNameType = objAttr.GetUserString("NSCustomPartNameType");
                unrollNeutralAxis = selectedObj.GetNeutralAxisState();
                // Falls back to the Brep geometry's own user string when the object attribute is
                // missing.
                if (partType == null) partType = (selectedObj.Geometry as Brep).GetUserString("PartType");
                // With no part type in either place nothing has been added yet, so restoring the
                // listener is the only cleanup needed.
                if (partType == null)
                {
                    csLogger.showMB("Selected object is not defined!");
                    csEventHandler.setDeleteListener(true);
                    return Result.Failure;
                }

                //check if this is a stiffener
                var stffnrType = checkIfStiffener(selectedObjects[0]);
                if (stffnrType != stiffenerType.NotStiffener)
                {
                    //if yes, open stiffener edit or faceplate edit form
                    showEditStiffenerForm(selectedObjects, stffnrType);
                    return Result.Success;
                }
                else if (objAttr.GetUserString("PartType") == "Profile")
                {
                    showEditProfileForm(selectedObjects);
                    return Result.Success;
                }
                else if (objAttr.GetUserString("NSBracketType") is not null)
                {
                    ShowBracketEditForm(selectedObjects);
                    return Result.Success;
                }


                //if not, open part edit form
                csRemap.checkActiveProject();
                // Captured before any objects are added, so getMaxLevel and commitObjChanges only
                // see what was already in the document.
                RhinoObject[] allObjs = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.AnyObject);
                // Loaded curves get maxLevel + 1 so they draw above everything else; if the
                // highest existing display order is 7, they get 8.
                int maxLevel = getMaxLevel(allObjs);

                if (partType.Equals("Curve"))
                {
                    using (steelerEntities entities = new steelerEntities())
                    {
                        if (entities.Database.Connection.State == ConnectionState.Closed)
                        {
                            csMethods.Delay();  //connection limit of 5 per second must wait a little
                            entities.Database.Connection.Open();
                        }
                        // The timeout is in seconds and applies to every query made through this
                        // context.
                        entities.Database.CommandTimeout = 60;

                        List<Curve> curvesList = new List<Curve>();

                        //add curves:
                        foreach (CurveTable curvet in entities.CurveTable.Where(r => r.PartID == partId & r.ProjectID == Settings.Default.activeProjectId))
                        {
                            byte[] curveBytes = curvet.CurveData;
                            var stream = new MemoryStream();
                            stream.Write(curveBytes, 0, curveBytes.Length);
                            stream.Position = 0;
                            Curve curve = csMethods.DeserializeFromBytes(curveBytes) as Curve;
                            curvesList.Add(curve);
                            Guid curveGuid = RhinoDoc.ActiveDoc.Objects.AddCurve(curve, new ObjectAttributes() { DisplayOrder = maxLevel + 1, ObjectColor = Color.Red });
                            ObjRef objx = new ObjRef(curveGuid);
                            RhinoObject ro = objx.Object();
                            ro.Attributes.LayerIndex = csLayerHandler.getOriginGeometryLayerIndex();
                            ro.CommitChanges();
                            allCurveGuids.Add(curveGuid);
                            curveGuids.Add(curveGuid);
                        }
                        Curve[] curvesArray = curvesList.ToArray();
                        List<Curve> cutoutsList = new List<Curve>();

                        //add cutouts:
                        foreach (CutoutTable cutout in entities.CutoutTable.Where(r => r.PartID == partId & r.ProjectID == Settings.Default.activeProjectId))
                        {
                            byte[] cutoutBytes = cutout.CutoutData;
                            var stream = new MemoryStream();
                            stream.Write(cutoutBytes, 0, cutoutBytes.Length);
                            stream.Position = 0;
                            Curve cutoutCurve = csMethods.DeserializeFromBytes(cutoutBytes) as Curve;
                            cutoutsList.Add(cutoutCurve);
                            Guid cutoutGuid = RhinoDoc.ActiveDoc.Objects.AddCurve(cutoutCurve, new ObjectAttributes() { DisplayOrder = maxLevel + 1, ObjectColor = Color.Red });
                            ObjRef cutoutobj = new ObjRef(cutoutGuid);
                            RhinoObject ro = cutoutobj.Object();
                            ro.Attributes.LayerIndex = csLayerHandler.getOriginGeometryLayerIndex();
                            ro.CommitChanges();
                            allCurveGuids.Add(cutoutGuid);
                            cutoutGuids.Add(cutoutGuid);
                        }
                        Curve[] cutoutsArray = cutoutsList.ToArray();

                        //add markers:
                        List<Curve> markersList = new List<Curve>();
                        // Markers are matched by containerPartID rather than PartID. Their
                        // TableID, container and marker name are stored as user strings on the new
                        // object, and they are tracked only in markerGuids.
                        foreach (Marker marker in entities.Marker.Where(r => r.containerPartID == partId & r.ProjectID == Settings.Default.activeProjectId))
                        {
                            byte[] markerBytes = marker.MarkerData;
                            var stream = new MemoryStream();
                            stream.Write(markerBytes, 0, markerBytes.Length);
                            stream.Position = 0;
                            Curve markerCurve = csMethods.DeserializeFromBytes(markerBytes) as Curve;
                            markersList.Add(markerCurve);
                            Guid markerGuid = RhinoDoc.ActiveDoc.Objects.AddCurve(markerCurve, new ObjectAttributes() { DisplayOrder = maxLevel + 1, ObjectColor = Color.Red });
                            ObjRef markerObj = new ObjRef(markerGuid);
                            RhinoObject ro = markerObj.Object();
                            ro.Attributes.LayerIndex = csLayerHandler.getOriginGeometryLayerIndex();
                            ro.Attributes.SetUserString("TableID", marker.ID.ToString());
                            ro.Attributes.SetUserString("containerPartID", partId);
                            ro.Attributes.SetUserString("NSMarkerName", marker.markingPartID);
                            ro.CommitChanges();
                            markerGuids.Add(markerGuid);
                        }
                        Curve[] markerArray = markersList.ToArray();
                    }
                }
                else
                {
                    // For non-curve parts the surfaces are collected into curveGuids through the
                    // guids parameter.
                    readSurfacesAndMarkers(RhinoDoc.ActiveDoc, maxLevel, "SurfaceData", curveGuids, partId);
                }
                try
                {
                    // Both throws in readPartData happen after it has deleted the added objects
                    // and restored the listener, so the catch only has to report Failure.
                    readPartData(partId);
                }
                catch (Exception)
                {
                    return Result.Failure;
                }

                // The original is hidden only once loading has succeeded, so a failed load leaves
                // it visible.
                hiddenObj = selectedObjects[0];
                RhinoDoc.ActiveDoc.Objects.Hide(hiddenObj, true);

                // Called with allCurveGuids; the hidden original is skipped there because it is
                // now hidden.
                commitObjChanges(allObjs, allCurveGuids);
                RhinoDoc.ActiveDoc.Views.Redraw();
                return Result.Success;
            }
        }

        /// <summary>
        /// The form is topmost and modeless, so this command returns while the form stays open.
        /// </summary>
        private static void ShowBracketEditForm(ObjRef[] selectedObjects)
        {
            var be = new View.Forms.FormEditBracket(selectedObjects) { TopMost = true };
            be.Show();
        }

        private static void showEditProfileForm(ObjRef[] selectedObjects)
        {
            var fep = new View.Forms.FormEditProfile(selectedObjects) { TopMost = true };
            fep.Show();
        }

        /// <summary>
        /// New lists are created rather than cleared, so any list already handed to an earlier
        /// EditPartForm keeps its contents.
        /// </summary>
        internal static void resetVariables()
        {
            allCurveGuids = new List<Guid>();
            curveGuids = new List<Guid>();
            cutoutGuids = new List<Guid>();
            markerGuids = new List<Guid>();
            hiddenObj = null;
        }

        /// <summary>
        /// Only the Stiffener type gets FormEditStiffener, which uses the static stiffenerId. Every
        /// other non-NotStiffener type opens the faceplate form.
        /// </summary>
        private static void showEditStiffenerForm(ObjRef[] objRefs, stiffenerType type)
        {
            if (type == stiffenerType.Stiffener)
            {
                FormEditStiffener fes = new FormEditStiffener(objRefs, stiffenerId);
                fes.TopMost = true;
                fes.Show();
            }
            else
            {
                View.Forms.FormEditFacePlate fef = new View.Forms.FormEditFacePlate(objRefs);
                fef.TopMost = true;
                fef.Show();
            }
        }

        /// <summary>
        /// Looks for the id first under the attribute key StiffenerID, then under the Brep key
        /// StiffenerId, which is spelled with different casing. A missing id, a null repository
        /// result or an empty result all give NotStiffener; otherwise the stored record's type is
        /// returned.
        /// </summary>
        private static stiffenerType checkIfStiffener(ObjRef objRef)
        {

            stiffenerId = objRef.Object().Attributes.GetUserString("StiffenerID");
            if (stiffenerId == null) stiffenerId = objRef.Brep().GetUserString("StiffenerId");
            if (stiffenerId == null) return stiffenerType.NotStiffener;

            var stffnr = repoStiffener.getFromIds(new List<string> { stiffenerId });
            if (stffnr == null) return stiffenerType.NotStiffener;

            var result = stffnr.FirstOrDefault();
            if (result == null) return stiffenerType.NotStiffener;

            return result.type;
        }

        /// <summary>
        /// Loads the PartList row for this part in the active project. Zero or several rows both
        /// remove the added objects, restore the listener, redraw and throw. Otherwise it builds
        /// and shows EditPartForm with the shared static lists.
        /// </summary>
        private static void readPartData(string partNo)
        {
            using (steelerEntities entities = new steelerEntities())
            {
                var result = from r in entities.PartList
                             where r.PartID == partNo && r.ProjectID == Settings.Default.activeProjectId
                             select new
                             {
                                 r.Thickness,
                                 r.Type,
                                 r.BlockNo,
                                 r.Frame,
                                 r.nsMaterial,
                                 r.Throw,
                                 r.isSymOf,
                                 r.Plate
                             };
                // Counting first means a duplicate PartID gets its own message, rather than an
                // exception from SingleOrDefault.
                if (result.Count() > 1)
                {
                    csLogger.showMB("There are multiple parts with PartID: " + partNo + " This parts can't be edited!");
                    removeAddedObjects();
                    csEventHandler.setDeleteListener(true);
                    RhinoDoc.ActiveDoc.Views.Redraw();
                    throw new Exception();
                }
                var query = result.SingleOrDefault();
                if (query == null)
                {
                    csLogger.showMB("This part belongs to another project or deleted from database!");
                    removeAddedObjects();
                    csEventHandler.setDeleteListener(true);
                    RhinoDoc.ActiveDoc.Views.Redraw();
                    throw new Exception();
                };

                // The part counts as symmetric whenever isSymOf holds any value.
                bool symFlag = query.isSymOf.HasValue;

                EditPartForm editform = new EditPartForm(partNo, unrollNeutralAxis, allCurveGuids, curveGuids, cutoutGuids, markerGuids, partType, assemblyName, customName, customNameType, symFlag);

                // The combo box items are filled before their texts are set below.
                fillComboboxes(editform);

                // Invariant culture keeps the decimal point, so 12.5 is shown as 12.5 and not 12,5
                // under a comma locale.
                editform.cbThickness.Text = query.Thickness.ToString(System.Globalization.CultureInfo.InvariantCulture);
                editform.cbType.Text = query.Type.ToString();
                editform.cbBlock.Text = query.BlockNo.ToString();
                editform.tbPosition.Text = query.Frame.ToString();
                editform.cbMaterial.Text = query.nsMaterial.Name ?? "";
                // The plate box is left as it is when the part has no plate.
                if (query.Plate != null) editform.tbPlate.Text = query.Plate.Number ?? "";
                setThrowTextsInForm(editform, csEnum.getThrow(query.Throw));
                editform.TopMost = true;
                editform.Show();
            }
        }

        /// <summary>
        /// Uses quiet deletion. The ToList snapshot is enumerated rather than the live lists.
        /// </summary>
        private static void removeAddedObjects()
        {
            foreach (Guid guid in allCurveGuids.Concat(markerGuids).ToList())
            {
                RhinoDoc.ActiveDoc.Objects.Delete(guid, true);
            }
        }

        /// <summary>
        /// Each library can be narrowed to the names saved in the settings. If a filter leaves
        /// nothing, a message is shown but loading continues with that combo box empty. Blocks come
        /// only from the active project.
        /// </summary>
        private static void fillComboboxes(EditPartForm editform)
        {
            List<csPlateThickness> thicknessItems = repoPlateThickness.GetObjects(false);
            if (Settings.Default.FilterThicknessLibrary)
            {
                thicknessItems = thicknessItems.Where(r => Settings.Default.FilterThicknessLibraryList.Contains(r.ValueStr)).ToList();
                if (thicknessItems.Count == 0) csLogger.showMB("Please add a thickness to filtered list or uncheck thickness filter in the Library Manager!");
            }
            foreach (csPlateThickness item in thicknessItems)
            {
                editform.cbThickness.Items.Add(item.ValueStr);
            }
            List<nsMaterial> materials = repoMaterial.getAll();
            if (Settings.Default.FilterMaterialLibrary)
            {
                materials = materials.Where(r => Settings.Default.FilterMaterialLibraryList.Contains(r.Name)).ToList();
                if (materials.Count == 0) csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
            }
            foreach (nsMaterial item in materials)
            {
                editform.cbMaterial.Items.Add(item.Name);
            }
            var types = repoType.GetRecords();
            foreach (Types type in types)
            {
                editform.cbType.Items.Add(type.Type);
                formTypes.Add(type.Type);
            }
            string activeproject = Settings.Default.activeproject;
            editform.lblActiveProject.Text = activeproject;
            var blocks = repoBlock.getProjectBlocks(Settings.Default.activeProjectId);
            foreach (var block in blocks)
            {
                editform.cbBlock.Items.Add(block.Name);
            }
        }

        /// <summary>
        /// A stored surface may deserialize to one Brep or to an array; for an array only the first
        /// Brep is added. Each surface is named with the part id and tagged with PartID and
        /// PartType Surface. It goes into allCurveGuids and the caller's list, without the display
        /// order or red colour used for curves.
        /// </summary>
        private static void readSurfacesAndMarkers(RhinoDoc doc, int maxLevel, string dataColumn, List<Guid> guids, string partId)
        {
            using (steelerEntities entities = new steelerEntities())
            {
                foreach (SurfaceTable surface in entities.SurfaceTable.Where(r => r.PartID == partId && r.ProjectID == Settings.Default.activeProjectId))
                {
                    byte[] surfaceBytes = surface.SurfaceData;
                    var stream = new MemoryStream();
                    stream.Write(surfaceBytes, 0, surfaceBytes.Length);
                    stream.Position = 0;
                    Brep body;
                    if (!(csMethods.DeserializeFromBytes(surfaceBytes) is Brep[])) body = csMethods.DeserializeFromBytes(surfaceBytes) as Brep;
                    else body = (csMethods.DeserializeFromBytes(surfaceBytes) as Brep[])[0];
                    Guid interiorGuid = RhinoDoc.ActiveDoc.Objects.AddBrep(body);
                    ObjRef objRef = new ObjRef(interiorGuid);
                    RhinoObject bro = objRef.Object();
                    bro.Attributes.Name = partId;
                    bro.Attributes.SetUserString("PartID", partId);
                    bro.Attributes.SetUserString("PartType", "Surface");
                    bro.Attributes.WireDensity = -1;
                    bro.Attributes.LayerIndex = csLayerHandler.getOriginGeometryLayerIndex();
                    bro.CommitChanges();
                    allCurveGuids.Add(interiorGuid);
                    guids.Add(interiorGuid);
                }
                //add markers:
                List<Curve> receivedMarkersList = new List<Curve>();
                foreach (Marker marker in entities.Marker.Where(r => r.containerPartID == partId & r.ProjectID == Settings.Default.activeProjectId))
                {
                    byte[] markerBytes = marker.MarkerData;
                    var stream = new MemoryStream();
                    stream.Write(markerBytes, 0, markerBytes.Length);
                    stream.Position = 0;
                    Curve markerCurve = csMethods.DeserializeFromBytes(markerBytes) as Curve;
                    receivedMarkersList.Add(markerCurve);
                    Guid markerGuid = RhinoDoc.ActiveDoc.Objects.AddCurve(markerCurve, new ObjectAttributes() { DisplayOrder = maxLevel + 1, ObjectColor = Color.Red });
                    ObjRef objMarker = new ObjRef(markerGuid);
                    RhinoObject roMarker = objMarker.Object();
                    roMarker.Attributes.SetUserString("TableID", marker.ID.ToString());
                    roMarker.Attributes.SetUserString("containerPartID", partId);
                    roMarker.Attributes.SetUserString("NSMarkerName", marker.markingPartID);
                    // A marker whose markingPartID is isDirMarker also gets NSisDirMarker set to
                    // true.
                    if (marker.markingPartID == "isDirMarker") roMarker.Attributes.SetUserString("NSisDirMarker", "true");
                    roMarker.Attributes.LayerIndex = csLayerHandler.getOriginGeometryLayerIndex();
                    roMarker.CommitChanges();
                    markerGuids.Add(markerGuid);
                }
                Curve[] markerArray = receivedMarkersList.ToArray();
            }
        }

        /// <summary>
        /// Locks every object from the earlier snapshot except grips, hidden objects and those
        /// whose id is in the curveGuids parameter or the static cutoutGuids. The parameter hides
        /// the static field of the same name. Objects added by this command are not in the
        /// snapshot, so they stay editable.
        /// </summary>
        private static void commitObjChanges(RhinoObject[] allObjs, List<Guid> curveGuids)
        {
            foreach (RhinoObject obj in allObjs)
            {
                if (obj is GripObject)
                {
                    continue;
                }

                if (!curveGuids.Contains(obj.Id) && !cutoutGuids.Contains(obj.Id) && !obj.IsHidden)
                {
                    obj.Attributes.Mode = ObjectMode.Locked;
                    obj.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Starts at 0, so an empty document or only negative orders give 0; orders -2, 3 and 5
        /// give 5.
        /// </summary>
        private static int getMaxLevel(RhinoObject[] allObjs)
        {
            int level = 0;
            foreach (RhinoObject obj in allObjs)
            {
                if (obj.Attributes.DisplayOrder > level)
                {
                    level = obj.Attributes.DisplayOrder;
                }
            }
            return level;
        }

        /// <summary>
        /// Picks the axis pair the stored throw belongs to. For Fwd the buttons read Aft and Fwd
        /// and the second is checked. A throw outside the six named values leaves both buttons
        /// untouched.
        /// </summary>
        private static void setThrowTextsInForm(EditPartForm form, csEnum.Throw throwText)
        {
            if (throwText == csEnum.Throw.Aft | throwText == csEnum.Throw.Fwd)
            {
                setThrowTexts(form, throwText, csEnum.Throw.Aft, csEnum.Throw.Fwd);
            }
            if (throwText == csEnum.Throw.Up | throwText == csEnum.Throw.Down)
            {
                setThrowTexts(form, throwText, csEnum.Throw.Up, csEnum.Throw.Down);
            }
            if (throwText == csEnum.Throw.Stb | throwText == csEnum.Throw.Ps)
            {
                setThrowTexts(form, throwText, csEnum.Throw.Stb, csEnum.Throw.Ps);
            }
        }

        /// <summary>
        /// Any throwText other than throw1 checks the second button, even one from another pair.
        /// </summary>
        public static void setThrowTexts(EditPartForm form, csEnum.Throw throwText, csEnum.Throw throw1, csEnum.Throw throw2)
        {
            form.rbThrow1.Text = throw1.ToString();
            form.rbThrow2.Text = throw2.ToString();
            if (throwText == throw1)
            {
                form.rbThrow1.Checked = true;
            }
            else
            {
                form.rbThrow2.Checked = true;
            }
        }
    }
}
