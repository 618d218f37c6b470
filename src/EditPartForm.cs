/*
 * A Windows Forms dialog that edits a plate part already defined in the active Rhino document and
 * writes the edit back through an Entity Framework context. The constructor receives the part id,
 * its type and the ids of its source geometry; loading shows the active project, ticks the unroll
 * flag and draws a throw-direction arrow through a display conduit. On Update, the unlocked
 * geometry in the document is read back, serialized into curve, cutout or surface rows, and the
 * part is rebuilt. Its PartList row is rewritten, and the part id can be renamed across tables and
 * document objects, with an optional mirrored twin rebuilt the same way. Geometry ids and unroll
 * picks live in static lists shared with the static helpers, so the constructor clears them first.
 * Closing without updating undoes the document change and deletes the temporary geometry.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;
using TalnoLor.View.Commands;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using Point = System.Drawing.Point;
using Font = System.Drawing.Font;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace TalnoLor
{
    /// <summary>
    /// Static helpers here also serve outside callers, and RunAddMarker reaches the form through
    /// the first open instance, so the shared lists assume a single dialog at a time.
    /// </summary>
    public class EditPartForm : Form
    {
        #region variables

        /// <summary>
        /// Part id being edited; updatePartData can overwrite it with the renamed id, and later
        /// steps of the update use the new value.
        /// </summary>
        private string partid;
        /// <summary>
        /// Unrolled bounding curve picked in selectUnrollData; it holds at most one curve, and
        /// UpdateUnrollComponents writes nothing while it is empty.
        /// </summary>
        public static List<Curve> UnrollBCurveRefList = new List<Curve>();
        /// <summary>
        /// Unrolled cutout curves picked in selectUnrollData; each becomes one CutoutTable row in
        /// UpdateUnrollComponents.
        /// </summary>
        public static List<Curve> UnrollCtCurveRefList = new List<Curve>();
        /// <summary>
        /// Unrolled marker curves, filled in step with UnrollMrCurveGuidList.
        /// </summary>
        public static List<Curve> UnrollMrCurveRefList = new List<Curve>();
        /// <summary>
        /// Object ids matching the curve lists above, in pick order.
        /// </summary>
        public static List<Guid> UnrollBCurveGuidList = new List<Guid>();
        public static List<Guid> UnrollCtCurveGuidList = new List<Guid>();
        /// <summary>
        /// UpdateUnrollComponents reads marker curves back through these ids so it can find each
        /// marker's TableID.
        /// </summary>
        public static List<Guid> UnrollMrCurveGuidList = new List<Guid>();
        string partType;
        string assemblyName;
        string customName;
        string customNameType;
        /// <summary>
        /// Receives the id of every marker curve passed to AddSelectedMarkerRefs.
        /// </summary>
        private static List<Guid> deletedGuids = new List<Guid>();
        /// <summary>
        /// Ids of the document objects the part is rebuilt from; replaced by getUnlockedBrep or
        /// getUnlockedCurves on update, then read by buildPart, getPartCurveData, showDirArrows and
        /// the cleanup loops.
        /// </summary>
        private static List<Guid> PartOriginGuids = new List<Guid>();
        /// <summary>
        /// Duplicates of the curves serialized by updateObjs.
        /// </summary>
        private static List<Curve> editedCurves = new List<Curve>();
        /// <summary>
        /// Breps serialized by updateObjs and updateSurfaceTable.
        /// </summary>
        private static List<Brep> editedSurfaces = new List<Brep>();
        /// <summary>
        /// For curve parts, after update this holds a single id: the largest closed curve, which is
        /// the plate boundary.
        /// </summary>
        private static List<Guid> curveGuids = new List<Guid>();
        /// <summary>
        /// The remaining closed curves of a curve part, stored as cutouts.
        /// </summary>
        private static List<Guid> cutoutGuids = new List<Guid>();
        /// <summary>
        /// Unlocked surface or brep ids of a surface part; the first one feeds controlAlignment and
        /// the weight calculation.
        /// </summary>
        private static List<Guid> surfaceGuids = new List<Guid>();
        /// <summary>
        /// Ids of mirrored copies made by getSymGeom for the symmetric partner; cleanPartOrigins
        /// deletes them after the partner is rebuilt.
        /// </summary>
        private static List<Guid> symBCurveGuids = new List<Guid>();
        private static List<Guid> symCCurveGuids = new List<Guid>();
        private static List<Guid> symSurfaceGuids = new List<Guid>();
        private static List<Guid> symPartCurves = new List<Guid>();
        private static List<Guid> curveGuidsDeleted = new List<Guid>();
        private static List<Guid> cutoutGuidsDeleted = new List<Guid>();
        private static List<Guid> surfaceGuidsDeleted = new List<Guid>();
        /// <summary>
        /// Throw direction currently shown, set by getYon and the radio handlers and read by
        /// doFlipWRTThrow.
        /// </summary>
        private static csEnum.Throw throwText;
        /// <summary>
        /// Part id of the symmetric partner, resolved in getSymReplica; it stays empty when no
        /// partner is updated and is passed as-is to buildPart.
        /// </summary>
        private string symPartId;
        private bool isSym;
        /// <summary>
        /// Created with a null brep so that setting Enabled to false works before showDirArrows has
        /// made a real conduit.
        /// </summary>
        private static csSurfaceDirConduit Conduit = new csSurfaceDirConduit(null);
        private bool unrollNeutralAxis;

        private PictureBox pictureBox1;
        private CheckBox cbHasUnroll;
        private Label lblPartId;
        private Label label4;
        public Button btnDeleteMarker;
        private CheckBox cbUpdteSym;
        private Button unrollDataButton;
        public GroupBox gbThrow;
        public RadioButton rbThrow1;
        public RadioButton rbThrow2;
        public GroupBox groupBox1;
        public ComboBox cbBlock;
        public TextBox tbPlate;
        public Label label5;
        public Label lblPosition;
        public Label label1;
        public Label label2;
        public TextBox tbPosition;
        public Label label3;
        public Label lblBlockName;
        public ComboBox cbType;
        public ComboBox cbThickness;
        public ComboBox cbMaterial;
        public Label lblActiveProject;
        public Label lbll;
        public Button btnSelectMarker;
        public Button btnUpdate;
        private PictureBox pbInfo;
        private CheckBox cbUnrollNeutralAxis;
        public Button btnAddBendMarkers;
        public TextBox tbCustomName;
        public Label label6;
        private IContainer components = null;
        #endregion variables

        public EditPartForm(string partid, bool _unrollNeutralAxis, List<Guid> cvs, List<Guid> _curveGuids, List<Guid> _cutoutGuids, List<Guid> _markerGuids,
            string _partType, string _assemblyName, string _customName, string _customNameType, bool _isSym = false)
        {
            // The static lists still hold ids from any earlier dialog, so they are cleared before
            // the new values are stored.
            resetVariables();
            isSym = _isSym;
            this.partid = partid;
            unrollNeutralAxis = _unrollNeutralAxis;
            // The caller's list object is stored, not a copy, so later Add calls would be seen by
            // the caller too.
            PartOriginGuids = cvs;
            partType = _partType;
            assemblyName = _assemblyName;
            customName = _customName;
            customNameType = _customNameType;

            curveGuids = _curveGuids;
            surfaceGuids = _curveGuids;
            cutoutGuids = _cutoutGuids;

            InitializeComponent();
            Icon = Resources.valvivellcon;
            StartPosition = FormStartPosition.Manual;
            // A saved coordinate of zero or below falls back to 100: a saved point (-8, 250) opens
            // at (100, 250).
            Point p = Settings.Default.lastPositionFormEditPart;
            p = new Point(p.X > 0 ? p.X : 100, p.Y > 0 ? p.Y : 100);
            Location = p;

            
            // Only "Common" custom names can be edited; any other type keeps the name read-only,
            // and btnUpdate_Click then keeps the original value.
            tbCustomName.ReadOnly = customNameType != "Common" ? true : false;
            tbCustomName.Text = customName;
        }
        #region events

        private void EditPartForm_Load(object sender, EventArgs e)
        {
            // Only surface parts can take hand-picked unroll data, so the button is hidden for
            // curve parts. The single bar evaluates both comparisons.
            if (partType.Equals("Surface") | partType.Equals("PolySurface"))
                unrollDataButton.Visible = true;
#region lblPartId
            lblPartId.Text = partid;
#endregion
            lblActiveProject.Text = Properties.Settings.Default.activeproject;
            // The checkbox starts hidden; getSymReplica and updatePartData act only when it is
            // visible and checked, so non-symmetric parts never touch a partner.
            if (isSym) cbUpdteSym.Visible = true;
            cbUnrollNeutralAxis.Checked = unrollNeutralAxis;
            // getYon must run before showDirArrows, because doFlipWRTThrow reads throwText to
            // orient the arrow.
            controlUnrollState();
            getYon();
            showDirArrows();
        }

        /// <summary>
        /// Ticks the read-only "Has Unroll Data" box when this part has stored unrolled data in the
        /// active project. The CurveTable row is checked first; the SurfaceTable is consulted only
        /// when there is no curve row, so a curve row without unroll data leaves the box clear.
        /// </summary>
        private void controlUnrollState()
        {
            using (steelerEntities ctx = new steelerEntities())
            {
							var projId = Settings.Default.activeProjectId;
							CurveTable cTable = ctx.CurveTable.Where(r => (r.PartID == partid) & (r.ProjectID == projId)).FirstOrDefault();
                if (cTable != null)
                {
                    if (cTable.UnrolledData != null)
                        cbHasUnroll.Checked = true;
                }
                else
                {
									SurfaceTable sTable = ctx.SurfaceTable.Where(r => (r.PartID == partid) & (r.ProjectID == projId)).FirstOrDefault();
									if (sTable != null)
                        if (sTable.UnrollData != null)
                            cbHasUnroll.Checked = true;
                }
            }
        }

        #region resetVariables()
        /// <summary>
        /// Replaces every static list with a new empty one and blanks the instance ids; the conduit
        /// and throwText are left as they are.
        /// </summary>
        private void resetVariables()
        {
            partid = "";
            symPartId = "";
            PartOriginGuids = new List<Guid>();
            partType = "";

            curveGuids = new List<Guid>();
            surfaceGuids = new List<Guid>();
            cutoutGuids = new List<Guid>();

            symBCurveGuids = new List<Guid>();
            symCCurveGuids = new List<Guid>();
            symSurfaceGuids = new List<Guid>();
            symPartCurves = new List<Guid>();

            deletedGuids = new List<Guid>();
            PartOriginGuids = new List<Guid>();
            editedCurves = new List<Curve>();
            editedSurfaces = new List<Brep>();

            curveGuids = new List<Guid>();
            cutoutGuids = new List<Guid>();
            surfaceGuids = new List<Guid>();

            curveGuidsDeleted = new List<Guid>();
            cutoutGuidsDeleted = new List<Guid>();
            surfaceGuidsDeleted = new List<Guid>();

            UnrollBCurveRefList = new List<Curve>();
            UnrollCtCurveRefList = new List<Curve>();
            UnrollMrCurveRefList = new List<Curve>();
            UnrollBCurveGuidList = new List<Guid>();
            UnrollCtCurveGuidList = new List<Guid>();
            UnrollMrCurveGuidList = new List<Guid>();
        }
        #endregion
        /// <summary>
        /// Runs the same update path as the button without a click; the handler ignores its sender
        /// and arguments.
        /// </summary>
        internal void clickUpdate()
        {
            btnUpdate_Click(null, null);
        }
        #region btnUpdate_Click()
        /// <summary>
        /// Order matters: validation, extension cleanup, table writes, the symmetric partner (which
        /// mirrors geometry that still exists), rebuild, PartList update, deletion of the source
        /// geometry, unlock, cutout refresh and marker cleanup. An exception at any step, including
        /// the one getUnlockedCurves throws when the user declines, only shows a message, and rows
        /// already saved stay saved.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (!fieldsAreValid()) return;
            if (!checkIfUpdatedObjValidForPlate())
            {
                return;
            }
            try
            {
                deleteExtMarkers();
                // The direction arrow refers to geometry about to be replaced, so it is hidden
                // first.
                Conduit.Enabled = false;
                if (partType.Equals("Curve"))
                {
                    #region update curve data and get the guids
                    // Item1 holds only the largest closed curve, which becomes the CurveTable
                    // boundary; Item2 holds the other closed curves as cutouts.
                    var pr = getUnlockedCurves();
                    curveGuids = pr.Item1;
                    cutoutGuids = pr.Item2;

                    updateObjs(curveGuids, "CurveTable", partid);
                    updateObjs(cutoutGuids, "CutoutTable", partid);
                    #endregion update curve
                }
                else if (partType.Equals("Surface") | partType.Equals("PolySurface"))
                {
					#region update surface data and get the guids
					// Curve and cutout rows of a surface part hold unroll data; they are cleared
					// here before updateSurfaceTable writes any newly picked unroll set.
					deleteUnrollData(partid);

					surfaceGuids = getUnlockedBrep();
                    updateSurfaceTable(surfaceGuids, partid);
                    #endregion update surface
                }

                // Must run before cleanBuildComponents, because it mirrors curveGuids,
                // cutoutGuids, surfaceGuids and PartOriginGuids while those objects still exist.
                getSymReplica();

                #region part edit
                string thrw = rbThrow1.Checked ? rbThrow1.Text : rbThrow2.Text;
                // If the radio text is not a member of the enum, TryParse fails and throw1 keeps
                // the enum's default value.
                Enum.TryParse(thrw, out csEnum.Throw throw1);
                customName = tbCustomName.ReadOnly ? customName : tbCustomName.Text;
                csPartNameHandler.UpdateCustomNameIfCommon(ref customNameType, ref customName, partid);
                // symPartId is empty unless getSymReplica resolved a partner just before.
                buildPart(throw1, cbBlock.Text, partType, PartOriginGuids, partid, cbThickness.Text, cbType.Text, tbPosition.Text, cbMaterial.Text, assemblyName, customName, customNameType, cbUnrollNeutralAxis.Checked, symPartId);
                // Only surface parts pass a brep to the weight calculation; curve parts pass null.
                Brep brep = null;
                if (surfaceGuids.Count > 0)
                    brep = new ObjRef(surfaceGuids[0]).Brep();
                // This can rename partid, so everything after it uses the new id.
                updatePartData(false, brep);
                // The source objects are deleted only after buildPart has produced the new part
                // from them.
                cleanBuildComponents();
                #endregion part edit

                #region noneditable properties
                saveProperties();
                #endregion noneditable proeprties
                Dispose();
                Close();
                #region selectedObjects changing to unlock lock status

                // Objects locked while the dialog was open are all unlocked again.
                var objs = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.AnyObject);
                foreach (RhinoObject rhObj in objs)
                    RhinoDoc.ActiveDoc.Objects.Unlock(rhObj.Id, false);

                #endregion selectedObjects changing to unlock lock status
                RhinoApp.WriteLine("Checking cutout updates..");
                // Cutouts are re-applied to this part by its possibly renamed id.
                csStiffenerEditer.ApplyStiffenerCutouts(new List<string>() { partid });
                // The Delete overload with ignoreModes set removes the hidden original even while
                // it is hidden or locked.
                RhinoDoc.ActiveDoc.Objects.Delete(EditPart.hiddenObj, true, true);
                EditPart.hiddenObj = null;
                CleanMarkerCurves(partid);
                RhinoDoc.ActiveDoc.Views.Redraw();
                RhinoApp.WriteLine("Part(s) edited.");
                csEventHandler.setDeleteListener(true);
                Close();

                // Saves the window position with the same fallback to 100 used when opening.
                Settings.Default.lastPositionFormEditPart = new Point(Location.X > 0 ? Location.X : 100, Location.Y > 0 ? Location.Y : 100);
                Settings.Default.Save();
            }
            catch
            {
                csLogger.showMB("Failed to update the part!");
            }
        }

        /// <summary>
        /// Removes every curve object whose containerPartID matches the part id, compared without
        /// case sensitivity; non-curve objects with that tag stay.
        /// </summary>
        private void CleanMarkerCurves(string partid)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<RhinoObject> markerRhObjs = doc.Objects.FindByUserString("containerPartID", partid, false).Where(r => r.Geometry is Curve).ToList();
            foreach (var markerRhObj in markerRhObjs)
            {
                doc.Objects.Delete(markerRhObj, true, true);    
            }
        }

        /// <summary>
        /// Checks run in order and the first failure shows one message: material empty, thickness
        /// empty, thickness that cannot be parsed, then a thickness of exactly zero.
        /// </summary>
        private bool fieldsAreValid()
        {

            if (cbMaterial.Text == "")
            {
                csLogger.showMB("Please select material!");
                return false;
            }
            else if (cbThickness.Text == "")
            {
                csLogger.showMB("Please select thickness!");
                return false;
            }
            else
            {
                try
                {
                    // ParseThickness throws on text it cannot read, and the catch below turns that
                    // into a message.
                    double thk = cbThickness.Text.ParseThickness();
                    if (thk == 0)
                    {
                        csLogger.showMB("Thickness value can not be zero!");
                        return false;
                    }
                }
                catch
                {
                    csLogger.showMB("Please enter a valid thickness value!");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When the part has extension rows, they are removed together with this part's markers
        /// whose markingPartID starts with "Ext.". A part with no extensions returns before any
        /// marker is touched, and no message is shown.
        /// </summary>
        private void deleteExtMarkers()
        {
					var projId = Settings.Default.activeProjectId;
            using (steelerEntities ctx = new steelerEntities())
            {
                List<partExtension> extensions = ctx.partExtension.Where(r => (r.PartList.PartID == partid) & (r.PartList.ProjectID == projId)).ToList();
                if (extensions.Count == 0) return;
                ctx.partExtension.RemoveRange(extensions);
                ctx.Marker.RemoveRange(ctx.Marker.Where(r => (r.containerPartID == partid) & (r.ProjectID == projId) & (r.markingPartID.StartsWith("Ext."))));
                // The message is shown before SaveChanges, so it appears even if the save then
                // fails.
                csLogger.showMB("Extension(s) are deleted!");
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Chooses one object to size-check with CmdDefinePart.plateSizeValid: the first unlocked
        /// surface or brep, otherwise the unlocked closed curve of largest area. With neither
        /// present, the check passes. AreaMassProperties.Compute returns null for a curve it cannot
        /// measure, and the Area read that follows throws; that is reported as a non-planar curve.
        /// </summary>
        private bool checkIfUpdatedObjValidForPlate()
        {
            List<Guid> guids = new List<Guid>();
            foreach (var item in RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Surface | ObjectType.Brep))
                if (!item.IsLocked) guids.Add(item.Id);
            bool validity;
            if (guids.Count != 0)
            {
                validity = CmdDefinePart.plateSizeValid(new ObjRef(guids[0]), false);
            }
            else
            {

                foreach (var item in RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Curve))
                    if (!item.IsLocked && (item.Geometry as Curve).IsClosed) guids.Add(item.Id);
                if (guids.Count != 0)
                {
                    try
                    {
                        // Sorting by area descending and taking the first picks the largest: areas
                        // 12, 40 and 7 give the curve of area 40.
                        Guid maxAreGuid = (from r in guids
                                           orderby AreaMassProperties.Compute(new ObjRef(r).Curve(), 0.1).Area descending
                                           select r).FirstOrDefault();
                        validity = CmdDefinePart.plateSizeValid(new ObjRef(maxAreGuid), false);
                    }
                    catch (Exception)
                    {
                        csLogger.showMB("ONE OF THE CURVES IS NOT PLANAR!");
                        return false;
                    }
                }
                else
                    validity = true;
            }
            return validity;
        }

        /// <summary>
        /// Deletes every CurveTable and CutoutTable row of the part in the active project and saves
        /// once.
        /// </summary>
        private void deleteUnrollData(string partId)
        {
            // delete unroll related records
					var projId = Settings.Default.activeProjectId;
            using (steelerEntities ctx = new steelerEntities())
            {
                var curveTables = (from r in ctx.CurveTable
                                   where r.PartID.Equals(partId) & r.ProjectID == projId
                                   select r).ToArray();

                foreach (var item in curveTables)
                {
                    if (item != null)
                        ctx.CurveTable.Remove(item);
                }

                List<CutoutTable> cutoutTable = (from r in ctx.CutoutTable
                                                 where r.PartID.Equals(partId) & r.ProjectID == projId
                                                 select r).ToList();
                foreach (CutoutTable item in cutoutTable)
                    ctx.CutoutTable.Remove(item);

                ctx.SaveChanges();
            }
        }
        #endregion btnUpdate_Click

        #region markers

        /// <summary>
        /// Each curve is serialized with BinaryFormatter and stored twice, as MarkerData and
        /// UnrolledData. The dictionary value becomes the marking part id. Every entry is saved on
        /// its own, so a failure partway leaves the earlier markers stored. An empty dictionary
        /// writes nothing.
        /// </summary>
        internal static void addDirMarkersToDb(Dictionary<Curve, string> dirMarkersLabels, string partid)
        {
            using (steelerEntities ctx = new steelerEntities())
            {
                foreach (var item in dirMarkersLabels)
                {
                    using (MemoryStream mStream = new MemoryStream())
                    {
                        BinaryFormatter bFormatter = new BinaryFormatter();
                        bFormatter.Serialize(mStream, item.Key);
                        var mData = mStream.ToArray();
                        var markingPartId = item.Value;
                        ctx.Marker.Add(new Marker()
                        {
                            containerPartID = partid,
                            UnrolledData = mData,
                            MarkerData = mData,
                            fromStiffener = false,
                            onOtherSide = false,
                            markingPartID = markingPartId,
														ProjectID = Settings.Default.activeProjectId
                        });
                        ctx.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Direction markers are found two ways. Document objects tied to the part by
        /// containerPartID or markerIsOn and flagged NSisDirMarker are removed from the document
        /// along with their Marker rows. After that, Marker rows labelled "isDirMarker" or with one
        /// of the six direction labels are removed by query, which also catches rows that no longer
        /// have a document object.
        /// </summary>
        internal static void deletePreDirMarkers(string _partId)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] r1 = doc.Objects.FindByUserString("containerPartID", _partId, true);
            RhinoObject[] r2 = doc.Objects.FindByUserString("markerIsOn", _partId, true);
            RhinoObject[] rObjDirs = r1.Union(r2).ToArray();
            RhinoObject[] selectedDirMarkers = rObjDirs.Where(r => r.Attributes.GetUserString("NSisDirMarker") == "true").ToArray();
            using (steelerEntities ctx = new steelerEntities())
            {
                foreach (var item in selectedDirMarkers)
                {
                    // Convert.ToInt32 turns a missing TableID into 0; if no row then matches,
                    // Remove throws, and the empty catch lets the document object still be
                    // deleted.
                    int tableId = Convert.ToInt32(item.Attributes.GetUserString("TableID"));
                    Marker mrkr = ctx.Marker.FirstOrDefault(r => r.ID == tableId);
                    try
                    {
                        ctx.Marker.Remove(mrkr);
                        ctx.SaveChanges();
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        doc.Objects.Delete(item, true, true);
                    }
                    catch (Exception)
                    {
                    }
                }
							var projId = Settings.Default.activeProjectId;
                foreach (var drM in ctx.Marker.Where(r => r.containerPartID == _partId & r.markingPartID == "isDirMarker" & r.ProjectID == projId).ToList())
                {
                    ctx.Marker.Remove(drM);
                    ctx.SaveChanges();
                }

                foreach (var drM in ctx.Marker.Where(r => r.containerPartID == _partId & (r.markingPartID == "Fwd" | r.markingPartID == "Down" | r.markingPartID == "Ps" | r.markingPartID == "Stb" | r.markingPartID == "Aft" | r.markingPartID == "Up") & r.ProjectID == projId).ToList())
                {
                    ctx.Marker.Remove(drM);
                    ctx.SaveChanges();
                }
            }
        }

        #endregion

        #region getObjectGuids()
        /// <summary>
        /// Every unlocked surface or brep in the document becomes the part source, so this depends
        /// on everything unrelated having been locked before the dialog opened.
        /// </summary>
        private List<Guid> getUnlockedBrep()
        {
            List<Guid> list = new List<Guid>();
            foreach (var item in RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Surface | ObjectType.Brep))
                if (!item.IsLocked) list.Add(item.Id);
            PartOriginGuids = list;
            return list;
        }

        /// <summary>
        /// Reads the curve part back from the unlocked curves. Curves carrying a TableID are
        /// skipped, because markers carry one. Open curves prompt the user, and declining throws to
        /// stop the update. Of the closed curves, the one with the largest area is the boundary and
        /// the rest are cutouts. If there are none, the boundary list holds Guid.Empty.
        /// </summary>
        private (List<Guid>, List<Guid>) getUnlockedCurves()
        {
            List<Guid> list = new List<Guid>();
            bool notClosedCurveExists = false;
            foreach (var item in RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Curve))
            {
                if (!item.IsLocked && (item.Geometry as Curve).IsClosed && string.IsNullOrWhiteSpace(item.Attributes.GetUserString("TableID")))
                    list.Add(item.Id);
                if (!item.IsLocked && !(item.Geometry as Curve).IsClosed && string.IsNullOrWhiteSpace(item.Attributes.GetUserString("TableID")))
                    notClosedCurveExists = true;
            }
            if (notClosedCurveExists)
            {
                DialogResult di = csLogger.ask("There are not closed curve(s) in the document! Do you want to continue?");
                if (di != DialogResult.Yes)
                {
                    // The exception carries no message; btnUpdate_Click catches it and reports a
                    // failed update.
                    throw new Exception();
                }
            }


            PartOriginGuids = list;
            double maxArea = 0;
            Guid maxAreGuid = Guid.Empty;
            // Only a strictly larger area replaces the current pick, so ties keep the earlier
            // curve. Areas 5, 20 and 3 give a boundary of 20 and cutouts of 5 and 3. A curve whose
            // area cannot be computed is never the boundary but still ends up among the cutouts.
            foreach (Guid guid in list)
            {
                var crv = RhinoDoc.ActiveDoc.Objects.FindId(guid).Geometry as Curve;
                var massProp = AreaMassProperties.Compute(crv, 0.1);
                if (massProp == null) continue;
                if (massProp.Area > maxArea)
                {
                    maxArea = AreaMassProperties.Compute(RhinoDoc.ActiveDoc.Objects.FindId(guid).Geometry as Curve, 0.1).Area;
                    maxAreGuid = guid;
                }
            }
            var lis2 = new List<Guid>();
            foreach (var item in list)
                if (item != maxAreGuid)
                    lis2.Add(item);
            return (new List<Guid> { maxAreGuid }, lis2);
        }
        #endregion
        #region part edit methods

        #region buildPart

        /// <summary>
        /// Dispatches on the type string to the matching partgen builder and returns its id; any
        /// other type returns Guid.Empty without building. Curve ids that do not resolve are
        /// dropped, while surface lists can carry null entries.
        /// </summary>
        internal static Guid buildPart(csEnum.Throw thrw, string block, string _partType, List<Guid> _PartOriginGuids,
           string _partId, string _thk, string _type, string _pos, string _mat, string assemblyName, string customPartName, string customPartNameType, bool unrollNeutralAxis, string _symPartId = "")
        {
            if (_partType.Equals("Curve"))
            {
                var curves = transformGuidsToCurves(_PartOriginGuids);
                return partgen.PartOlustur(curves.ToArray(), thrw, _partId, _thk, _type, _pos, block, _mat, assemblyName, customPartName, customPartNameType, unrollNeutralAxis, _symPartId);
            }
            else if (_partType.Equals("Surface"))
            {
                var surfaces = transformGuidsToSurfaces(_PartOriginGuids);
                return partgen.SurfacePartOlustur(surfaces.ToArray(), thrw, _partId, _thk, _type, _pos, block, _mat, assemblyName, customPartName, customPartNameType, unrollNeutralAxis, _symPartId);
            }
            else if (_partType.Equals("PolySurface"))
            {
                var surfaces = transformGuidsToSurfaces(_PartOriginGuids);
                return partgen.PolySurfacePartOlustur(surfaces.ToArray(), thrw, _partId, _thk, _type, _pos, block, _mat, assemblyName, customPartName, customPartNameType, unrollNeutralAxis, _symPartId);
            }
            else return Guid.Empty;
        }

        #endregion

        #region cleaning
        /// <summary>
        /// Deletes the source objects of all four id lists from the document.
        /// </summary>
        private void cleanBuildComponents()
        {
            foreach (Guid item in PartOriginGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            foreach (Guid item in curveGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            foreach (Guid item in cutoutGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            foreach (Guid item in surfaceGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
        }
        #endregion

        #region save permanent properties
        /// <summary>
        /// Remembers the chosen block, type, thickness and material in user settings.
        /// </summary>
        private void saveProperties()
        {
            Settings.Default.block = cbBlock.Text;
            Settings.Default.type = cbType.Text;
            Settings.Default.thickness = cbThickness.Text;
            Settings.Default.material = cbMaterial.Text;
            Settings.Default.Save();
        }
        #endregion

        #region updateSym
        /// <summary>
        /// Runs only when the symmetry box is visible and checked, and returns whether it did. The
        /// partner is the PartList row whose ID equals this part's isSymOf; a null isSymOf becomes
        /// 0. The mirrored copies are written to the partner's tables, then the partner's old
        /// objects and this part's isSymTo objects are deleted, the partner is rebuilt with
        /// bakePart, and the mirrored temporaries are removed.
        /// </summary>
        private bool getSymReplica()
        {
            if (cbUpdteSym.Visible && cbUpdteSym.Checked)
            {
                using (steelerEntities ctx = new steelerEntities())
                {
                    // If this part has no row, SingleOrDefault returns null and the member access
                    // throws, ending the update in btnUpdate_Click's catch.
                    int symId = ctx.PartList.Where(r => r.PartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId).SingleOrDefault().isSymOf.GetValueOrDefault();
                    symPartId = ctx.PartList.Where(r => r.ID == symId).SingleOrDefault().PartID;
                }
                symBCurveGuids = getSymGeom(curveGuids);
                symCCurveGuids = getSymGeom(cutoutGuids);
                symSurfaceGuids = getSymGeom(surfaceGuids);
                symPartCurves = getSymGeom(PartOriginGuids);
                updateDatabaseForSymPart();
                string thrw;
                if (rbThrow1.Checked) thrw = rbThrow1.Text; else thrw = rbThrow2.Text;
                Enum.TryParse(thrw, out csEnum.Throw throw1);
                string block = cbBlock.Text;
                var doc = RhinoDoc.ActiveDoc;
                var oldsRef = doc.Objects.FindByUserString("isSymTo", partid, true);
                var assemblyObjsOfSymPart = doc.Objects.FindByUserString("isSymTo", symPartId, true);
                string assemblyMappedToUnmappedModel = null;
                bool _unrollNeutralAxis = false;
                // The partner's assembly name and neutral-axis flag are read from its first brep
                // before its objects are deleted; with no brep, First throws and the defaults of
                // null and false stay.
                try
                {
                    var brep = assemblyObjsOfSymPart.First(r => r.Geometry is Brep);
                    assemblyMappedToUnmappedModel = brep.Attributes.GetUserString("NDAssemblyName");
                    _unrollNeutralAxis = brep.GetNeutralAxisState();
                }
                catch
                {

                }
                foreach (var item in oldsRef) doc.Objects.Delete(item, true, true);
                foreach (var item in assemblyObjsOfSymPart) doc.Objects.Delete(item, true, true);
                bakePart(throw1, block, assemblyMappedToUnmappedModel, _unrollNeutralAxis);
                cleanPartOrigins();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the same tables the main update writes, but for symPartId from the mirrored ids,
        /// then updates only the partner's PartList row, since updatePartData returns early when
        /// updateSym is true.
        /// </summary>
        private void updateDatabaseForSymPart()
        {
            if (partType.Equals("Curve"))
            {
                updateObjs(symBCurveGuids, "CurveTable", symPartId);
                updateObjs(symCCurveGuids, "CutoutTable", symPartId);
            }
            else if (partType.Equals("Surface") | partType.Equals("PolySurface"))
                updateSurfaceTable(symSurfaceGuids, symPartId);
            updatePartData(true);
        }

        private void cleanPartOrigins()
        {
            foreach (var id in symPartCurves)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(id), true, true);
            }
            foreach (var id in symBCurveGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(id), true, true);
            }
            foreach (var id in symCCurveGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(id), true, true);
            }

            foreach (var id in symSurfaceGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(id), true, true);
            }
        }
        /// <summary>
        /// Rebuilds the partner from the mirrored source ids with the current form values and empty
        /// custom-name fields. partid goes in the last slot, the same slot where buildPart passes
        /// symPartId for the main part.
        /// </summary>
        private void bakePart(csEnum.Throw thrw, string blok, string assemblyName, bool unrollNeutralAxis)
        {
            if (partType.Equals("Curve"))
            {
                var curves = transformGuidsToCurves(symPartCurves);
                partgen.PartOlustur(curves.ToArray(), thrw, symPartId, cbThickness.Text, cbType.Text, tbPosition.Text, blok, cbMaterial.Text, assemblyName, "", "", unrollNeutralAxis, partid);
            }
            else if (partType.Equals("Surface"))
            {
                var surfaces = transformGuidsToSurfaces(symPartCurves);
                partgen.SurfacePartOlustur(surfaces.ToArray(), thrw, symPartId, cbThickness.Text, cbType.Text, tbPosition.Text, blok, cbMaterial.Text, assemblyName, "", "", unrollNeutralAxis, partid);
            }
            else if (partType.Equals("PolySurface"))
            {
                var surfaces = transformGuidsToSurfaces(symPartCurves);
                partgen.PolySurfacePartOlustur(surfaces.ToArray(), thrw, symPartId, cbThickness.Text, cbType.Text, tbPosition.Text, blok, cbMaterial.Text, assemblyName, "", "", unrollNeutralAxis, partid);
            }
        }
        /// <summary>
        /// Transform.Mirror(Plane.WorldZX) reflects across y = 0, so (3, 5, 2) maps to (3, -5, 2).
        /// Each input is duplicated before transforming, so the originals stay where they are, and
        /// the new ids come back in input order.
        /// </summary>
        private List<Guid> getSymGeom(List<Guid> Guids)
        {
            var mirrorTrans = Transform.Mirror(Plane.WorldZX);
            List<Guid> symPartCrvGuids = new List<Guid>();
            foreach (Guid id in Guids)
            {
                var g = new ObjRef(id).Geometry().Duplicate();
                g.Transform(mirrorTrans);
                Guid ID = RhinoDoc.ActiveDoc.Objects.Add(g);
                symPartCrvGuids.Add(ID);
            }
            return symPartCrvGuids;
        }
        #endregion

        #region surface table commands
        #region update surface table with new surface guids
        /// <summary>
        /// Update the surfaceTable record with the new edited surface data
        /// </summary>
        /// <param name="guids"></param>
        /// <param name="partId"></param>
        internal static void updateSurfaceTable(List<Guid> guids, string partId)
        {
            // A null list is ignored, and only Brep objects are stored. A single-face brep is
            // reduced to a duplicate of that face. Each brep overwrites SurfaceData on every
            // SurfaceTable row of the part, so with several breps the last one stays.
            if (guids != null)
            {
                foreach (Guid id in guids)
                {
                    var rhobj = RhinoDoc.ActiveDoc.Objects.Find(id);
                    if (rhobj != null)
                    {
                        if (rhobj.ObjectType == Rhino.DocObjects.ObjectType.Brep)
                        {
                            var brep = rhobj.Geometry as Rhino.Geometry.Brep;
                            if (brep.Faces.Count == 1)
                                brep = brep.Faces[0].DuplicateFace(true);
                            var stream = csMethods.fnSerialize(brep);
                            // Called once per brep; it does nothing unless unroll data was picked
                            // in selectUnrollData.
                            UpdateUnrollComponents(partId);

                            using (steelerEntities ctx = new steelerEntities())
                            {
                                foreach (SurfaceTable surfTable in from r in ctx.SurfaceTable
																																		where r.PartID == partId & r.ProjectID == Settings.Default.activeProjectId
                                                                   select r)
                                {
                                    surfTable.SurfaceData = stream.ToArray();
                                }
                                ctx.SaveChanges();
                            }
                            editedSurfaces.Add(brep);
                        }
                    }

                }
            }
        }
        #endregion
        #endregion

        #region unroll curve table commands

        #region update unroll tables with new unrolled bestcurve guids
        /// <summary>
        /// Writes hand-picked unroll data. Existing curve and cutout rows are cleared, then one
        /// CurveTable row stores the serialized bounding-curve array as both CurveData and
        /// UnrolledData, and one CutoutTable row is added for each cutout. Each picked marker's
        /// Marker row then gets its UnrolledData from the current document curve.
        /// </summary>
        internal static void UpdateUnrollComponents(string partId)
        {
            if (UnrollBCurveRefList == null) return;
            if (UnrollBCurveRefList.Count == 0) return;
            cleanComponentTables(partId);
            // cleanComponentTables has already run at this point, so a null first entry still
            // leaves the tables cleared.
            if (UnrollBCurveRefList[0] == null) return;
            using (steelerEntities ctx = new steelerEntities())
            {
                BinaryFormatter bFormatter = new BinaryFormatter();
                MemoryStream mStream = new MemoryStream();
                bFormatter.Serialize(mStream, UnrollBCurveRefList.ToArray());
                var bytesArr = mStream.ToArray();
                ctx.CurveTable.Add(new CurveTable() { PartID = partId, CurveData = bytesArr, UnrolledData = bytesArr, ProjectID = Settings.Default.activeProjectId });
                foreach (var item in UnrollCtCurveRefList)
                {
                    bFormatter = new BinaryFormatter();
                    mStream = new MemoryStream();
                    bFormatter.Serialize(mStream, item);
                    var bytesArr2 = mStream.ToArray();
                    ctx.CutoutTable.Add(new CutoutTable() { PartID = partId, CutoutData = bytesArr2, UnrolledData = bytesArr2, ProjectID = Settings.Default.activeProjectId });
                }

                foreach (var item in UnrollMrCurveGuidList)
                {
                    bFormatter = new BinaryFormatter();
                    mStream = new MemoryStream();
                    Curve curve = new ObjRef(item).Curve();
                    bFormatter.Serialize(mStream, curve);
                    var bytesArr2 = mStream.ToArray();

                    // The TableID is looked for on the curve geometry first and then on the
                    // object's attributes. A marker with neither is logged and skipped, and so is
                    // one whose row no longer exists. A TableID that is not a number makes
                    // int.Parse throw.
                    var tableIdStr = curve.GetUserString("TableID");
                    if (tableIdStr == null)
                        tableIdStr = new ObjRef(item).Object().Attributes.GetUserString("TableID");

                    if (tableIdStr == null)
                    {
                        csLogger.log("Marker has no TableID string! Can not define unrolled marker without TableID!");
                        continue;
                    }
                    var tableId = int.Parse(tableIdStr);
                    Marker mrk = ctx.Marker.Where(r => r.ID.Equals(tableId)).SingleOrDefault();
                    if (mrk == null)
                    {
                        csLogger.log("MARKER RECORD WITH ID " + tableId + " IS DELETED!");
                        continue;
                    }
                    mrk.UnrolledData = bytesArr2;
                }
                ctx.SaveChanges();
            }
        }

        #endregion

        #region clean unroll table components
        /// <summary>
        /// Removes the part's CurveTable row and all its CutoutTable rows in the active project.
        /// More than one CurveTable row for the part makes SingleOrDefault throw.
        /// </summary>
        internal static void cleanComponentTables(string partId)
        {
					var projId = Settings.Default.activeProjectId;
            using (steelerEntities ctx = new steelerEntities())
            {
                CurveTable curveTable = ctx.CurveTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == projId).SingleOrDefault();
                if (curveTable != null)
                    ctx.CurveTable.Remove(curveTable);
                List<CutoutTable> cutoutTable = ctx.CutoutTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == projId).ToList();
                foreach (var item in cutoutTable)
                    ctx.CutoutTable.Remove(item);
                ctx.SaveChanges();

            }
        }
        #endregion
        #endregion
        /// <summary>
        /// The document is redrawn before the lookups. Each id is read first as a Brep through
        /// ObjRef, then by casting the object's geometry; an id that yields neither adds null, so
        /// the result keeps the input count.
        /// </summary>
        internal static List<Brep> transformGuidsToSurfaces(List<Guid> partCurves)
        {
            RhinoDoc.ActiveDoc.Views.Redraw();
            var surfaces = new List<Brep>();
            foreach (Guid item in partCurves)
            {
                var objref = new ObjRef(item);
                Brep obj = objref.Brep();
                if (obj == null)
                    obj = RhinoDoc.ActiveDoc.Objects.FindId(item).Geometry as Brep;
                surfaces.Add(obj);
            }
            return surfaces;
        }

        /// <summary>
        /// Same lookup order as transformGuidsToSurfaces, but unresolved ids are dropped, so the
        /// result can be shorter than the input.
        /// </summary>
        internal static List<Curve> transformGuidsToCurves(List<Guid> _partCurves)
        {
            List<Curve> curves = new List<Curve>();
            foreach (Guid item in _partCurves)
            {
                ObjRef objref = new ObjRef(item);
                Curve obj = objref.Curve();
                if (obj == null)
                    obj = RhinoDoc.ActiveDoc.Objects.FindId(item).Geometry as Curve;
                if (obj != null)
                {
                    curves.Add(obj);
                }
            }
            return curves;
        }
        /// <summary>
        /// A null list leaves the table untouched, but an empty list still deletes all of the
        /// part's rows in that table. Curves are stored as NURBS and breps as they are; ids no
        /// longer in the document are skipped. All rows are inserted together after the loop.
        /// </summary>
        internal static void updateObjs(List<Guid> guids, string tableName, string partId)
        {
            if (guids == null) return;
            removeRecords(tableName, partId);
            List<MemoryStream> streams = new List<MemoryStream>();
            foreach (Guid guid in guids)
            {
                var crv = RhinoDoc.ActiveDoc.Objects.Find(guid);
                if (crv != null)
                {
                    if (crv.ObjectType == ObjectType.Curve)
                    {
                        var nurbs = crv.DuplicateGeometry() as Curve;
                        var nurbsCurve = nurbs.ToNurbsCurve();
                        MemoryStream stream = csMethods.fnSerialize(nurbsCurve);
                        streams.Add(stream);
                        editedCurves.Add(nurbs.DuplicateCurve());
                    }
                    else if (crv.ObjectType == ObjectType.Brep)
                    {
                        var brp = crv.Geometry as Brep;
                        MemoryStream stream = csMethods.fnSerialize(brp);
                        streams.Add(stream);
                        editedSurfaces.Add(brp);
                    }
                }
            }
            uploadRecord(tableName, partId, streams);
        }

        #region updatePartData()
        /// <summary>
        /// With updateSym true, only the partner's PartList row is changed, and only when the
        /// symmetry box is visible and checked; then it returns. Otherwise it computes the weight
        /// and mass centre from the thickness in millimetres, writes the form values, geometry
        /// bytes and normal text, then derives a new frame and part id and renames every reference
        /// to the old one.
        /// </summary>
        private void updatePartData(bool updateSym = false, Brep brep = null)
        {
            string thrw;
            if (rbThrow1.Checked) thrw = rbThrow1.Text; else thrw = rbThrow2.Text;
            Enum.TryParse(thrw, out csEnum.Throw throw1);

            using (steelerEntities ctx = new steelerEntities())
            {
                double thickness = double.Parse(cbThickness.Text, CultureInfo.InvariantCulture);
                // First throws when no material has that name, and the update stops.
                int matId = ctx.nsMaterial.Where(r => r.Name.Equals(cbMaterial.Text)).First().ID;
                // The throw vector's ToString text is stored as the part normal, for the partner
                // and the main part alike.
                string normalsAsString = VectorBul.yonvektor(throw1).ToString();
                string typ = cbType.Text;

                if (updateSym & cbUpdteSym.Visible & cbUpdteSym.Checked)
                {
#region calculate weight and masscenter
                    (double symWeight, double symLcgM, double symTcgM, double symVcgM) = CmdGetPartListReport.getPartWeight(symPartId, "", brep);
#endregion
                    PartList symPart = ctx.PartList.Where(r => r.PartID.Equals(symPartId) & r.ProjectID == Settings.Default.activeProjectId).Single();

                    symPart.Thickness = thickness;
                    symPart.MaterialID = matId;
                    symPart.Type = typ;
                    symPart.Throw = throw1.ToString();
                    symPart.Normal = normalsAsString;
                    symPart.Weight = symWeight;
                    symPart.lcgM = symLcgM;
                    symPart.tcgM = symTcgM;
                    symPart.vcgM = symVcgM;
                    ctx.SaveChanges();
                }
                if (updateSym) return;
                #region assign edits to db
                #region calculate weight and masscenter
                (double weight, double lcgM, double tcgM, double vcgM) = CmdGetPartListReport.getPartWeight(partid, GetThicknessStrMM(), brep);
                #endregion
                PartList part = (from r in ctx.PartList
																 where r.PartID == partid & r.ProjectID == Settings.Default.activeProjectId
                                 select r).First();
                part.Thickness = thickness;
                part.BlockNo = cbBlock.Text;
                part.Type = cbType.Text;
                part.MaterialID = matId;
                part.Weight = weight;
                part.lcgM = lcgM;
                part.tcgM = tcgM;
                part.vcgM = vcgM;
                part.Throw = throw1.ToString();
                byte[] crv = getPartCurveData();
                part.CurveData = crv;
                part.Normal = normalsAsString;
				#region update part position.
				// The thickness and vector entries are removed together, keyed on whether the
				// thickness dictionary has the part.
				if (csStiffenerEditer.brepThicknesses.ContainsKey(partid))
                {
                    csStiffenerEditer.brepThicknesses.Remove(partid);
                    csStiffenerEditer.brepVectors.Remove(partid);
                }
                // The block replaces the first dash segment and the old frame is swapped for the
                // new one in the rest. For "B12-P-105-3" with block "B14", old frame "105" and new
                // frame "107": posPlt becomes "B14-P-105-3", resPlt is "105-3", and the result is
                // "B14-P-107-3". Replace swaps every occurrence of the frame text in the
                // remainder.
                string posFr = csPartHandler.getNewPosition(throw1, part.Frame, PartOriginGuids);
                string posPlt = cbBlock.Text + partid.Substring(partid.Split(("-").ToArray())[0].Length);
                string resPlt = posPlt.Substring((cbBlock.Text + "-" + posPlt.Split(new[] { '-' })[1] + "-").Length);
                posPlt = cbBlock.Text + "-" + posPlt.Split(new[] { '-' })[1] + "-" + resPlt.Replace(part.Frame, posFr);
                part.Frame = posFr;

                // Document objects and every table keyed on the old id are renamed before partid
                // itself changes, because each query still filters on the old id.
                updateDocObjects(partid, posPlt, cbBlock.Text);
                foreach (SeparateStiffenerTable item in ctx.SeparateStiffenerTable.Where(r => r.PartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId)) item.PartID = posPlt;
                foreach (CurveTable item in ctx.CurveTable.Where(r => r.PartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId)) item.PartID = posPlt;
                foreach (CutoutTable item in ctx.CutoutTable.Where(r => r.PartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId)) item.PartID = posPlt;
                foreach (Marker item in ctx.Marker.Where(r => r.containerPartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId)) item.containerPartID = posPlt;
                foreach (Marker item in ctx.Marker.Where(r => r.markingPartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId)) item.markingPartID = posPlt;
                foreach (SurfaceTable item in ctx.SurfaceTable.Where(r => r.PartID.Equals(partid) & r.ProjectID == Settings.Default.activeProjectId)) item.PartID = posPlt;
                part.PartID = posPlt;
                partid = posPlt;
                #endregion
                // A single SaveChanges commits the row edits and all the renames together.
                ctx.SaveChanges();
                #endregion
            }
        }

        /// <summary>
        /// Metric settings pass the text through unchanged; otherwise the parsed value is converted
        /// with ToMM and formatted with three decimals in invariant culture.
        /// </summary>
        private string GetThicknessStrMM()
        {
            if (Settings.Default.measurementSystem == "Metric") return cbThickness.Text;
            else
                return cbThickness.Text.ParseThickness().ToMM().ToString("F3", CultureInfo.InvariantCulture);
        }

        // Update doc objects information with new part id
        internal static void updateDocObjects(string _partid, string newPartId, string block)
        {
            // Objects that carry a nestedPartID are skipped in both passes. The first pass
            // rewrites the PartID and NSBlock strings. The second renames objects whose Name still
            // equals the old id, using the set found before the first pass changed their strings.
            // Markers are then repointed through containerPartID and markerIsOn.
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            csLogger.log("Updating part object with new part id");
            var partObjs = doc.Objects.FindByUserString("PartID", _partid, true); // don't use part forms name because it may not exist in the system.
            foreach (var item in partObjs)
            {
                if (item.Attributes.GetUserString("nestedPartID") != null)
                {
                    continue;
                }
                item.Attributes.SetUserString("PartID", newPartId);
                item.Attributes.SetUserString("NSBlock", block);
                item.CommitChanges();
            }
            foreach (var item in partObjs.Where(r => r.Attributes.Name == _partid))
            {
                if (item.Attributes.GetUserString("nestedPartID") != null)
                {
                    continue;
                }
                item.Attributes.Name = newPartId;
                item.Attributes.SetUserString("NSBlock", block);
                item.CommitChanges();
            }

            csLogger.log("Updating marker objects with new part id");
            var markerObjs = RhinoDoc.ActiveDoc.Objects.FindByUserString("containerPartID", _partid, true);
            foreach (var item in markerObjs)
            {
                item.Attributes.SetUserString("containerPartID", newPartId);
                item.CommitChanges();
            }
            markerObjs = RhinoDoc.ActiveDoc.Objects.FindByUserString("markerIsOn", _partid, true);
            foreach (var item in markerObjs)
            {
                item.Attributes.SetUserString("markerIsOn", newPartId);
                item.CommitChanges();
            }

        }

        /// <summary>
        /// The storage form depends on whether the first source id resolves as a curve. Curve parts
        /// become an array of NURBS curves. Otherwise the first id that resolves as a brep is
        /// returned at once as a one-element array, reduced to its face when it has only one. Only
        /// when none does are the surfaces turned into single-face breps. An empty PartOriginGuids
        /// throws at the first index.
        /// </summary>
        private byte[] getPartCurveData()
        {
            using (MemoryStream mStream = new MemoryStream())
            {
                byte[] part = null;
                if (new ObjRef(PartOriginGuids[0]).Curve() != null)
                {
                    List<Curve> curves = new List<Curve>();
                    foreach (Guid id in PartOriginGuids)
                        curves.Add(new ObjRef(id).Curve().ToNurbsCurve());

                    Curve[] arrayOfNurbsCurves = curves.ToArray();

                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(mStream, arrayOfNurbsCurves);
                    part = mStream.ToArray();
                }
                else
                {
                    List<Surface> surfaces = new List<Surface>();
                    foreach (Guid id in PartOriginGuids)
                    {
                        var brep = new ObjRef(id).Brep();
                        if (brep != null)
                        {
                            if (brep.Faces.Count == 1)
                                brep = brep.Faces[0].DuplicateFace(true);
                            BinaryFormatter binaryFormatter = new BinaryFormatter();
                            binaryFormatter.Serialize(mStream, new Brep[] { brep });
                            part = mStream.ToArray();

                            return part;
                        }

                        Surface surface = new ObjRef(id).Surface();
                        surfaces.Add(surface);
                    }

                    Brep[] arrayOfSurfaces = surfaces.Select(m => m.ToBrep().Faces[0].DuplicateFace(true)).ToArray();

                    BinaryFormatter binaryFormatter2 = new BinaryFormatter();
                    binaryFormatter2.Serialize(mStream, arrayOfSurfaces);
                    part = mStream.ToArray();
                }
                return part;
            }
        } 
        
        #endregion updatePartData()

        /// <summary>
        /// Static so it can be called from outside the form. Builds a brep from the part source,
        /// disables and replaces the shared conduit, then flips its arrow to match throwText. When
        /// no brep comes back, the old conduit stays as it was.
        /// </summary>
        public static void showDirArrows()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var brep = getConduitBrep(PartOriginGuids);
            if (brep != null)
            {
                if (Conduit.Enabled) Conduit.Enabled = false;
                doc.Views.Redraw();
                Conduit = new csSurfaceDirConduit(brep);
                Conduit.Enabled = true;
                doFlipWRTThrow(brep);
                doc.Views.Redraw();
            }
            
        }

        /// <summary>
        /// Uses the first source object: a brep as it is, otherwise a planar brep made from that
        /// curve with tolerance 0.1. CreatePlanarBreps returns null or an empty array for a curve
        /// it cannot fill, the index then throws, and the catch falls back to getBBox.
        /// </summary>
        private static Brep getConduitBrep(List<Guid> partOriginGuids)
        {
            if (new ObjRef(partOriginGuids[0]).Brep() != null)
                return new ObjRef(partOriginGuids[0]).Brep();
            else
            {
                try
                {
                    return Brep.CreatePlanarBreps(new ObjRef(partOriginGuids[0]).Curve(), 0.1)[0];
                }
                catch
                {
                    return getBBox(partOriginGuids);
                }
            }
        }

        /// <summary>
        /// An empty list shows a message and throws. A brep first entry is returned as it is.
        /// Otherwise the bounding boxes of all resolvable objects are merged and grown by 0.1 on
        /// every side, so a flat outline with zero height becomes a 0.2-thick box. The box's brep
        /// is then reduced to the face picked by csMethods.getMaxFace.
        /// </summary>
        public static Brep getBBox(List<Guid> partCurves)
        {
            if (partCurves.Count == 0)
            {
                csLogger.showMB("This part is deformed! Please define it again.");
                throw new Exception();
            }
            if (new ObjRef(partCurves[0]).Brep() != null)
                return new ObjRef(partCurves[0]).Brep();

            var boundingB = BoundingBox.Empty;
            foreach (Guid id in partCurves)
            {
                if (new ObjRef(id).Geometry() != null)
                    boundingB.Union(new ObjRef(id).Geometry().GetBoundingBox(true));
            }
            boundingB.Inflate(0.1, 0.1, 0.1);
            return csMethods.getMaxFace(boundingB.ToBrep()).ToBrep();
        }
        /// <summary>
        /// Compares the angle from the conduit normal to the throw vector with the angle to its
        /// reverse, and toggles Flip when the reverse is closer. A normal of (0,0,1) against a
        /// throw of (0,0,-1) gives π against 0, so it flips.
        /// </summary>
        public static void doFlipWRTThrow(Brep brep)
        {
            Vector3d n = Conduit.ExNormal;
            Vector3d w = VectorBul.yonvektor(throwText);
            double n_w = Vector3d.VectorAngle(n, w);
            double n_w_rev = Vector3d.VectorAngle(n, w * -1);
            if (n_w > n_w_rev)
            {
                Conduit.Flip = !Conduit.Flip;
            }
        }
        /// <summary>
        /// Reads whichever throw radio is checked into throwText.
        /// </summary>
        public void getYon()
        {
            if (rbThrow1.Checked)
                throwText = csEnum.getThrow(rbThrow1.Text);
            else
                throwText = csEnum.getThrow(rbThrow2.Text);
        }

        #region database interaction

        #region upload
        /// <summary>
        /// The connection is opened after csMethods.Delay when it is not already open. Column names
        /// come from the table name without "Table", so "CutoutTable" gives CutoutID and
        /// CutoutData. One row is inserted per stream, with a null id and the same bytes in the
        /// data and UnrolledData columns. The table name is concatenated into the SQL text, while
        /// the values are sent as the numbered parameters.
        /// </summary>
        internal static void uploadRecord(string tableName, string partId, List<MemoryStream> streams)
        {
            using (steelerEntities ctx = new steelerEntities())
            {
                if (!(ctx.Database.Connection.State == ConnectionState.Open))
                {
                    csMethods.Delay();
                    ctx.Database.Connection.Open();
                }
                var tbName = tableName.Replace("Table", "");
                foreach (var item in streams)
                {
                    ctx.Database.ExecuteSqlCommand(
                        "Insert into " + tableName + " ([PartID],[" + tbName + "ID],[" + tbName + "Data], [UnrolledData], [ProjectID]) " +
                        "Values({0},{1},{2},{3},{4})", partId, null, item.ToArray(), item.ToArray(), Settings.Default.activeProjectId);
                    ctx.SaveChanges();
                }
            }
        }
        #endregion

        #region delete
        internal static void removeRecords(string tableName, string partId)
        {
            using (steelerEntities ctx = new steelerEntities())
            {
                // The project id is converted to text before it is passed as a parameter.
                ctx.Database.ExecuteSqlCommand("DELETE FROM " + tableName + " WHERE PartID={0} AND ProjectID={1}", partId, Settings.Default.activeProjectId.ToString());
                // This method can not be made entity driven since '-' signs are problematic in naming SQL Entity objects.
                ctx.SaveChanges();

            }
        }
        #endregion
        #endregion database interaction

        /// <summary>
        /// Lets code outside the form add markers through the open dialog; with no EditPartForm
        /// open, editPart is null and the call throws.
        /// </summary>
        internal static void RunAddMarker(ObjRef[] curveData)
        {
            EditPartForm editPart = Application.OpenForms.OfType<EditPartForm>().FirstOrDefault();
            editPart.AddSelectedMarkerRefs(curveData);
        }

        /// <summary>
        /// The form is disabled while the user picks in the viewport. GetMultiple(1, 0) asks for at
        /// least one curve with no upper limit. Cancelling re-enables the form without adding
        /// anything.
        /// </summary>
        private void btnSelectMarker_Click(object sender, EventArgs e)
        {
            Enabled = false;
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select Marker(s)");
            go.AcceptNothing(false);
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            GetResult get = go.GetMultiple(1, 0);
            if (go.CommandResult() != Rhino.Commands.Result.Success)
            {
                Enabled = true;
                BringToFront();
                return;
            }
            ObjRef[] curveData = go.Objects();
            AddSelectedMarkerRefs(curveData);
            Enabled = true;
            BringToFront();
        }

        /// <summary>
        /// Markers are checked against the part first; if any is misaligned, nothing is added and
        /// the offending curves stay selected. Otherwise parallel lists of ids, NURBS copies and
        /// StiffenerID strings (null when absent) go to repoMarker.AddCustomMarkers, which is also
        /// called with empty lists when curveData is null.
        /// </summary>
        private void AddSelectedMarkerRefs(ObjRef[] curveData)
        {
            List<NurbsCurve> markers = new List<NurbsCurve>();
            List<Guid> guidList = new List<Guid>();
            List<string> idList = new List<string>();
            if (curveData != null)
            {
                if (controlAlignment(curveData))
                {
                    csLogger.showMB("Selected marker curve(s) not aligned! Aborting add marker process!");
                    Enabled = true;
                    BringToFront();
                    return;
                }

                foreach (ObjRef gt in curveData)
                {
                    deletedGuids.Add(gt.ObjectId);
                    guidList.Add(gt.ObjectId);
                    markers.Add(gt.Curve().ToNurbsCurve());
                    idList.Add(gt.Object().Attributes.GetUserString("StiffenerID"));
                }
            }

            repoMarker.AddCustomMarkers(idList, guidList, markers, partType, partid);
        }

        /// <summary>
        /// Returns true when at least one marker is misaligned, selecting each failing curve so the
        /// user can see it. For curve parts, a marker must overlap the plane of the first curve in
        /// curveGuids: no intersection result, no events, or a first event that is a point all
        /// fail. For surface parts, the curve-brep intersection must yield at least one overlap
        /// curve.
        /// </summary>
        private bool controlAlignment(ObjRef[] markerRefs)
        {
            bool misAligned = false;
            if (partType == "Curve")
            {
                Curve bCurve = new ObjRef(curveGuids[0]).Curve();
                Plane pln;
                bCurve.TryGetPlane(out pln, 0.1);
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                foreach (ObjRef orf in markerRefs)
                {
                    Curve curve = orf.Curve();
                    CurveIntersections cci = Intersection.CurvePlane(curve, pln, 0.1);
                    if (cci == null)
                    {
                        RhinoDoc.ActiveDoc.Objects.Select(orf);
                        misAligned = true;
                    }

                    else if (cci.Count == 0)
                    {
                        csLogger.log("SELECTED MARKER(S) HAS NO INTERSECTION WITH PART PLANE!");
                        RhinoDoc.ActiveDoc.Objects.Select(orf);
                        misAligned = true;
                    }
                    else if (cci[0].IsPoint)
                    {
                        csLogger.log("SELECTED MARKER(S) DOESN'T OVERLAP WITH PART PLANE!");
                        RhinoDoc.ActiveDoc.Objects.Select(orf);
                        misAligned = true;
                    }
                }
            }
            else
            {
                Brep brep = new ObjRef(surfaceGuids[0]).Brep();
                foreach (ObjRef orf in markerRefs)
                {
                    Curve curve = orf.Curve();
                    Curve[] crvs;
                    Rhino.Geometry.Point3d[] pts;
                    Intersection.CurveBrep(curve, brep, 0.1, out crvs, out pts);
                    if (crvs.Count() == 0)
                    {
                        RhinoDoc.ActiveDoc.Objects.Select(orf);
                        misAligned = true;
                    }
                }
            }
            return misAligned;
        }

        #endregion
        /// <summary>
        /// CheckedChanged fires on both radios when the choice switches, so only the one becoming
        /// checked redraws the arrow.
        /// </summary>
        private void rbThrow1_CheckedChanged(object sender, EventArgs e)
        {
            if (rbThrow1.Checked)
            {
                throwText = csEnum.getThrow(rbThrow1.Text);
                showDirArrows();
            }
        }

        /// <summary>
        /// Saves the position, unlocks all objects, asks the document to undo its last recorded
        /// action, shows the hidden original again, hides the arrow, deletes the working geometry
        /// in all four id lists, and turns the delete listener back on.
        /// </summary>
        private void EditPartForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.lastPositionFormEditPart = new Point(Location.X > 0 ? Location.X : 100, Location.Y > 0 ? Location.Y : 100);
            Settings.Default.Save();
            csMethods.unlockAll();
            e.Cancel = true;
            Dispose();
            Close();

            this.Hide();

            RhinoDoc.ActiveDoc.Undo();
            RhinoDoc.ActiveDoc.Objects.Show(EditPart.hiddenObj, true);
            Conduit.Enabled = false;
            foreach (Guid item in PartOriginGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            foreach (Guid item in curveGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            foreach (Guid item in cutoutGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            foreach (Guid item in surfaceGuids)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(item, true);
            }
            RhinoDoc.ActiveDoc.Views.Redraw();
            csEventHandler.setDeleteListener(true);
        }

        private void rbThrow2_CheckedChanged(object sender, EventArgs e)
        {
            if (rbThrow2.Checked)
            {
                throwText = csEnum.getThrow(rbThrow2.Text);
                showDirArrows();
            }
        }

        /// <summary>
        /// Markers of the part are unlocked and unhidden first so they can be picked.
        /// AcceptNothing(true) lets the user finish with none picked, which leaves curveData null
        /// and deletes nothing. Each picked curve's Marker row, found through a numeric TableID, is
        /// removed, and the object is deleted either way. Any exception just re-enables the form.
        /// </summary>
        private void btnDeleteMarker_Click(object sender, EventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            try
            {
                Enabled = false;
                unlockMarkersOfPart(partid);
                List<NurbsCurve> markers = new List<NurbsCurve>();
                List<string> idList = new List<string>();
                List<Guid> guidList = new List<Guid>();
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select Marker(s)");
                go.AcceptNothing(true);
                go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
                GetResult get = go.GetMultiple(1, 0);
                ObjRef[] curveData = go.Objects();
                if (curveData != null)
                {
                    foreach (ObjRef gt in curveData)
                    {
                        guidList.Add(gt.ObjectId);
                        markers.Add(gt.Curve().ToNurbsCurve());
                        idList.Add(gt.Object().Attributes.GetUserString("StiffenerID"));
                    }
                }
                using (steelerEntities ctx = new steelerEntities())
                {
                    // idList and guidList are filled together, so their counts match.
                    for (int i = 0; i < idList.Count; i++)
                    {
                        RhinoObject re = new ObjRef(guidList[i]).Object();
                        var mrkIdStr = re.Attributes.GetUserString("TableID");
                        if (int.TryParse(mrkIdStr, out int intId))
                        {
                            var mrkrRc = ctx.Marker.Where(r => r.ID.Equals(intId)).SingleOrDefault();
                            if (mrkrRc != null)
                                ctx.Marker.Remove(mrkrRc);
                        }
                        doc.Objects.Delete(re, true, true);
                    }
                    // The row removals are committed once, after every picked object has been
                    // deleted.
                    ctx.SaveChanges();
                }
                doc.Views.Redraw();
                Enabled = true;
                BringToFront();
            }
            catch (Exception)
            {
                doc.Views.Redraw();
                Enabled = true;
                BringToFront();
            }

        }

        /// <summary>
        /// ObjectMode.Normal clears both the locked and the hidden state on every object tied to
        /// the part by containerPartID or markerIsOn.
        /// </summary>
        private void unlockMarkersOfPart(string _partid)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            RhinoObject[] r1 = doc.Objects.FindByUserString("containerPartID", _partid, true);
            RhinoObject[] r2 = doc.Objects.FindByUserString("markerIsOn", _partid, true);
            RhinoObject[] rObjDirs = r1.Union(r2).ToArray();
            foreach (var item in rObjDirs)
            {
                item.Attributes.Mode = ObjectMode.Normal;
                item.CommitChanges();
            }
        }
      
        /// <summary>
        /// KeyPreview is on, so the form sees keys first. Space runs Update, except while the
        /// custom-name box has focus, where a space is text.
        /// </summary>
        private void EditPartForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (tbCustomName.Focused)
                return;
            if (e.KeyCode == Keys.Space)
                btnUpdate.PerformClick();
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hands bend-marker creation to CmdAddBendMark with the active document.
        /// </summary>
        private void btnAddBendMarkers_Click(object sender, EventArgs e)
        {
            CmdAddBendMark.Run(RhinoDoc.ActiveDoc);
        }

        /// <summary>
        /// Stores the last position again, with the same fallback to 100 used when the form opens.
        /// </summary>
        private void EditPartForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.lastPositionFormEditPart = new Point(Location.X > 0 ? Location.X : 100, Location.Y > 0 ? Location.Y : 100);

            Settings.Default.Save();
        }

        /// <summary>
        /// Opens the user manual in Chrome; Process.Start throws when chrome.exe cannot be started.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        /// <summary>
        /// A new ToolTip is made on every hover.
        /// </summary>
        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip tolTip = new ToolTip();
            tolTip.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// Clears earlier picks, then unlocks every curve so unrolled geometry can be picked. It
        /// asks for exactly one bounding curve, then any number of cutouts and markers. Cancelling
        /// the first prompt returns with all lists empty, so UpdateUnrollComponents then writes
        /// nothing. In the later prompts, any result other than Object adds nothing.
        /// </summary>
        private void selectUnrollData(object sender, EventArgs e)
        {
            UnrollBCurveRefList = new List<Curve>();
            UnrollCtCurveRefList = new List<Curve>();
            UnrollMrCurveRefList = new List<Curve>();
            UnrollBCurveGuidList = new List<Guid>();
            UnrollCtCurveGuidList = new List<Guid>();
            UnrollMrCurveGuidList = new List<Guid>();
            Enabled = false;

            var objs = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Curve);
            foreach (RhinoObject rhObj in objs)
                RhinoDoc.ActiveDoc.Objects.Unlock(rhObj.Id, false);

            RhinoDoc.ActiveDoc.Views.Redraw();
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select unrolled bounding curve");
            go.GeometryFilter = ObjectType.Curve;
            go.SubObjectSelect = false;
            GetResult res = go.Get();
            if (res != GetResult.Object)
            {
                Enabled = true;
                BringToFront();
                return;
            }

            UnrollBCurveRefList.Add(go.Object(0).Curve());
            UnrollBCurveGuidList.Add(go.Object(0).ObjectId);
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            go = new GetObject();
            go.SetCommandPrompt("Select unrolled cutout(s)");
            go.GeometryFilter = ObjectType.Curve;
            go.SubObjectSelect = false;
            res = go.GetMultiple(1, 0);
            foreach (var item in res == GetResult.Object ? go.Objects() : new ObjRef[0])
            {
                UnrollCtCurveRefList.Add(item.Curve());
                UnrollCtCurveGuidList.Add(item.ObjectId);
            }
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            go = new GetObject();
            go.SetCommandPrompt("Select unrolled marker(s)");
            go.GeometryFilter = ObjectType.Curve;
            go.SubObjectSelect = false;
            res = go.GetMultiple(1, 0);
            foreach (var item in res == GetResult.Object ? go.Objects() : new ObjRef[0])
            {
                UnrollMrCurveRefList.Add(item.Curve());
                UnrollMrCurveGuidList.Add(item.ObjectId);
            }
            Enabled = true;
            BringToFront();
        }

        /// <summary>
        /// Disposes the designer's component container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. rbThrow1 starts checked, while the symmetry box starts
        /// checked but hidden, and the unroll button starts hidden. The custom-name box is
        /// read-only until the constructor decides otherwise. KeyPreview routes keys to
        /// EditPartForm_KeyDown.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            this.cbHasUnroll = new CheckBox();
            this.lblPartId = new Label();
            this.label4 = new Label();
            this.btnDeleteMarker = new Button();
            this.cbUpdteSym = new CheckBox();
            this.unrollDataButton = new Button();
            this.gbThrow = new GroupBox();
            this.rbThrow1 = new RadioButton();
            this.rbThrow2 = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.cbBlock = new ComboBox();
            this.tbPlate = new TextBox();
            this.label5 = new Label();
            this.lblPosition = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbPosition = new TextBox();
            this.label3 = new Label();
            this.lblBlockName = new Label();
            this.cbType = new ComboBox();
            this.cbThickness = new ComboBox();
            this.cbMaterial = new ComboBox();
            this.lblActiveProject = new Label();
            this.lbll = new Label();
            this.btnSelectMarker = new Button();
            this.btnUpdate = new Button();
            this.pbInfo = new PictureBox();
            this.cbUnrollNeutralAxis = new CheckBox();
            this.btnAddBendMarkers = new Button();
            this.tbCustomName = new TextBox();
            this.label6 = new Label();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbThrow.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.steeler_logo_04;
            this.pictureBox1.Location = new Point(219, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(163, 74);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // cbHasUnroll
            // 
            this.cbHasUnroll.AutoSize = true;
            this.cbHasUnroll.Enabled = false;
            this.cbHasUnroll.Location = new Point(265, 228);
            this.cbHasUnroll.Name = "cbHasUnroll";
            this.cbHasUnroll.Size = new Size(101, 17);
            this.cbHasUnroll.TabIndex = 28;
            this.cbHasUnroll.Text = "Has Unroll Data";
            this.cbHasUnroll.UseVisualStyleBackColor = true;
            // 
            // lblPartId
            // 
            this.lblPartId.AutoSize = true;
            this.lblPartId.Location = new Point(100, 377);
            this.lblPartId.Name = "lblPartId";
            this.lblPartId.Size = new Size(10, 13);
            this.lblPartId.TabIndex = 27;
            this.lblPartId.Text = "-";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(35, 377);
            this.label4.Name = "label4";
            this.label4.Size = new Size(59, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "PART ID : ";
            // 
            // btnDeleteMarker
            // 
            this.btnDeleteMarker.Location = new Point(264, 353);
            this.btnDeleteMarker.Margin = new Padding(2);
            this.btnDeleteMarker.Name = "btnDeleteMarker";
            this.btnDeleteMarker.Size = new Size(118, 24);
            this.btnDeleteMarker.TabIndex = 26;
            this.btnDeleteMarker.Text = "Delete Marker(s)";
            this.btnDeleteMarker.UseVisualStyleBackColor = true;
            this.btnDeleteMarker.Click += new EventHandler(this.btnDeleteMarker_Click);
            // 
            // cbUpdteSym
            // 
            this.cbUpdteSym.AutoSize = true;
            this.cbUpdteSym.Checked = true;
            this.cbUpdteSym.CheckState = CheckState.Checked;
            this.cbUpdteSym.Location = new Point(265, 382);
            this.cbUpdteSym.Name = "cbUpdteSym";
            this.cbUpdteSym.Size = new Size(109, 17);
            this.cbUpdteSym.TabIndex = 25;
            this.cbUpdteSym.Text = "Update Symmetry";
            this.cbUpdteSym.UseVisualStyleBackColor = true;
            this.cbUpdteSym.Visible = false;
            // 
            // unrollDataButton
            // 
            this.unrollDataButton.Location = new Point(264, 250);
            this.unrollDataButton.Margin = new Padding(2);
            this.unrollDataButton.Name = "unrollDataButton";
            this.unrollDataButton.Size = new Size(118, 19);
            this.unrollDataButton.TabIndex = 24;
            this.unrollDataButton.Text = "Select Unroll Data";
            this.unrollDataButton.UseVisualStyleBackColor = true;
            this.unrollDataButton.Visible = false;
            this.unrollDataButton.Click += new EventHandler(this.selectUnrollData);
            // 
            // gbThrow
            // 
            this.gbThrow.Controls.Add(this.rbThrow1);
            this.gbThrow.Controls.Add(this.rbThrow2);
            this.gbThrow.Location = new Point(264, 142);
            this.gbThrow.Margin = new Padding(2);
            this.gbThrow.Name = "gbThrow";
            this.gbThrow.Padding = new Padding(2);
            this.gbThrow.Size = new Size(118, 81);
            this.gbThrow.TabIndex = 23;
            this.gbThrow.TabStop = false;
            this.gbThrow.Text = "Throw";
            // 
            // rbThrow1
            // 
            this.rbThrow1.AutoSize = true;
            this.rbThrow1.Checked = true;
            this.rbThrow1.Location = new Point(9, 24);
            this.rbThrow1.Margin = new Padding(2);
            this.rbThrow1.Name = "rbThrow1";
            this.rbThrow1.Size = new Size(61, 17);
            this.rbThrow1.TabIndex = 9;
            this.rbThrow1.TabStop = true;
            this.rbThrow1.Text = "Throw1";
            this.rbThrow1.UseVisualStyleBackColor = true;
            this.rbThrow1.CheckedChanged += new EventHandler(this.rbThrow1_CheckedChanged);
            // 
            // rbThrow2
            // 
            this.rbThrow2.AutoSize = true;
            this.rbThrow2.Location = new Point(9, 47);
            this.rbThrow2.Margin = new Padding(2);
            this.rbThrow2.Name = "rbThrow2";
            this.rbThrow2.Size = new Size(61, 17);
            this.rbThrow2.TabIndex = 10;
            this.rbThrow2.Text = "Throw2";
            this.rbThrow2.UseVisualStyleBackColor = true;
            this.rbThrow2.CheckedChanged += new EventHandler(this.rbThrow2_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbCustomName);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cbBlock);
            this.groupBox1.Controls.Add(this.tbPlate);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lblPosition);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbPosition);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblBlockName);
            this.groupBox1.Controls.Add(this.cbType);
            this.groupBox1.Controls.Add(this.cbThickness);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Location = new Point(25, 137);
            this.groupBox1.Margin = new Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(2);
            this.groupBox1.Size = new Size(224, 224);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Properties";
            // 
            // cbBlock
            // 
            this.cbBlock.FormattingEnabled = true;
            this.cbBlock.Location = new Point(112, 95);
            this.cbBlock.Margin = new Padding(2);
            this.cbBlock.Name = "cbBlock";
            this.cbBlock.Size = new Size(92, 21);
            this.cbBlock.TabIndex = 7;
            // 
            // tbPlate
            // 
            this.tbPlate.Location = new Point(112, 144);
            this.tbPlate.Margin = new Padding(2);
            this.tbPlate.Name = "tbPlate";
            this.tbPlate.ReadOnly = true;
            this.tbPlate.Size = new Size(92, 20);
            this.tbPlate.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(16, 150);
            this.label5.Margin = new Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(31, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Plate";
            // 
            // lblPosition
            // 
            this.lblPosition.AutoSize = true;
            this.lblPosition.Location = new Point(16, 124);
            this.lblPosition.Margin = new Padding(2, 0, 2, 0);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new Size(59, 13);
            this.lblPosition.TabIndex = 4;
            this.lblPosition.Text = "Position(Fr)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 24);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Material";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 50);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Thickness";
            // 
            // tbPosition
            // 
            this.tbPosition.Location = new Point(112, 120);
            this.tbPosition.Margin = new Padding(2);
            this.tbPosition.Name = "tbPosition";
            this.tbPosition.ReadOnly = true;
            this.tbPosition.Size = new Size(92, 20);
            this.tbPosition.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 76);
            this.label3.Margin = new Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(31, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Type";
            // 
            // lblBlockName
            // 
            this.lblBlockName.AutoSize = true;
            this.lblBlockName.Location = new Point(16, 102);
            this.lblBlockName.Margin = new Padding(2, 0, 2, 0);
            this.lblBlockName.Name = "lblBlockName";
            this.lblBlockName.Size = new Size(34, 13);
            this.lblBlockName.TabIndex = 1;
            this.lblBlockName.Text = "Block";
            // 
            // cbType
            // 
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new Point(112, 70);
            this.cbType.Margin = new Padding(2);
            this.cbType.Name = "cbType";
            this.cbType.Size = new Size(92, 21);
            this.cbType.TabIndex = 2;
            // 
            // cbThickness
            // 
            this.cbThickness.FormattingEnabled = true;
            this.cbThickness.Location = new Point(112, 43);
            this.cbThickness.Margin = new Padding(2);
            this.cbThickness.Name = "cbThickness";
            this.cbThickness.Size = new Size(92, 21);
            this.cbThickness.TabIndex = 2;
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new Point(112, 16);
            this.cbMaterial.Margin = new Padding(2);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new Size(92, 21);
            this.cbMaterial.TabIndex = 2;
            // 
            // lblActiveProject
            // 
            this.lblActiveProject.AutoSize = true;
            this.lblActiveProject.BackColor = Color.Gainsboro;
            this.lblActiveProject.Font = new Font("Microsoft Sans Serif", 16.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblActiveProject.ForeColor = SystemColors.InfoText;
            this.lblActiveProject.Location = new Point(186, 104);
            this.lblActiveProject.Margin = new Padding(2, 0, 2, 0);
            this.lblActiveProject.Name = "lblActiveProject";
            this.lblActiveProject.Size = new Size(20, 26);
            this.lblActiveProject.TabIndex = 20;
            this.lblActiveProject.Text = "-";
            this.lblActiveProject.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbll
            // 
            this.lbll.AutoSize = true;
            this.lbll.Location = new Point(34, 114);
            this.lbll.Margin = new Padding(2, 0, 2, 0);
            this.lbll.Name = "lbll";
            this.lbll.Size = new Size(76, 13);
            this.lbll.TabIndex = 21;
            this.lbll.Text = "Active Project:";
            // 
            // btnSelectMarker
            // 
            this.btnSelectMarker.Location = new Point(264, 298);
            this.btnSelectMarker.Margin = new Padding(2);
            this.btnSelectMarker.Name = "btnSelectMarker";
            this.btnSelectMarker.Size = new Size(118, 24);
            this.btnSelectMarker.TabIndex = 18;
            this.btnSelectMarker.Text = "Add Marker(s)";
            this.btnSelectMarker.UseVisualStyleBackColor = true;
            this.btnSelectMarker.Click += new EventHandler(this.btnSelectMarker_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new Point(300, 409);
            this.btnUpdate.Margin = new Padding(2);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(82, 24);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = Cursors.Hand;
            this.pbInfo.Image = Resources.info_logo;
            this.pbInfo.Location = new Point(25, 21);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new Size(32, 32);
            this.pbInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 57;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new EventHandler(this.pbInfo_MouseHover);
            // 
            // cbUnrollNeutralAxis
            // 
            this.cbUnrollNeutralAxis.AutoSize = true;
            this.cbUnrollNeutralAxis.Location = new Point(265, 274);
            this.cbUnrollNeutralAxis.Name = "cbUnrollNeutralAxis";
            this.cbUnrollNeutralAxis.Size = new Size(112, 17);
            this.cbUnrollNeutralAxis.TabIndex = 58;
            this.cbUnrollNeutralAxis.Text = "Unroll Neutral Axis";
            this.cbUnrollNeutralAxis.UseVisualStyleBackColor = true;
            // 
            // btnAddBendMarkers
            // 
            this.btnAddBendMarkers.Location = new Point(264, 326);
            this.btnAddBendMarkers.Margin = new Padding(2);
            this.btnAddBendMarkers.Name = "btnAddBendMarkers";
            this.btnAddBendMarkers.Size = new Size(118, 24);
            this.btnAddBendMarkers.TabIndex = 59;
            this.btnAddBendMarkers.Text = "Add Bend Marker(s)";
            this.btnAddBendMarkers.UseVisualStyleBackColor = true;
            this.btnAddBendMarkers.Click += new EventHandler(this.btnAddBendMarkers_Click);
            // 
            // tbCustomName
            // 
            this.tbCustomName.Location = new Point(112, 168);
            this.tbCustomName.Margin = new Padding(2);
            this.tbCustomName.Name = "tbCustomName";
            this.tbCustomName.ReadOnly = true;
            this.tbCustomName.Size = new Size(92, 20);
            this.tbCustomName.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 174);
            this.label6.Margin = new Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(73, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Custom Name";
            // 
            // EditPartForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 449);
            this.Controls.Add(this.btnAddBendMarkers);
            this.Controls.Add(this.cbUnrollNeutralAxis);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbHasUnroll);
            this.Controls.Add(this.lblPartId);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnDeleteMarker);
            this.Controls.Add(this.cbUpdteSym);
            this.Controls.Add(this.unrollDataButton);
            this.Controls.Add(this.gbThrow);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblActiveProject);
            this.Controls.Add(this.lbll);
            this.Controls.Add(this.btnSelectMarker);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPartForm";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Edit Part";
            this.FormClosing += new FormClosingEventHandler(this.EditPartForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.EditPartForm_FormClosed);
            this.Load += new EventHandler(this.EditPartForm_Load);
            this.KeyDown += new KeyEventHandler(this.EditPartForm_KeyDown);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbThrow.ResumeLayout(false);
            this.gbThrow.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
#endregion
