/*
 * Lists the active project's parts with a live filter, then places flat 2D outlines of the chosen
 * parts and flat bars side by side in the active Rhino document. Stored curves are used as they
 * are; a surface part with no cached result is unrolled through a chain of looser tolerances, and
 * the result is written back before it is placed. Each placed curve gets part data as user
 * strings, plus a colour and layer by its role, and each part's curves are grouped. A running X
 * offset, passed by ref through the parts and then the flat bars, puts each outline to the right
 * of the last one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;

namespace TalnoLor
{
    /// <summary>
    /// Gets the 2D (unrolled) curves of defined parts and flat bars for nesting (nsGetPart2Ds).
    /// Planar parts are laid flat from their stored curves, surface parts are unrolled (the result is cached in
    /// CurveTable/CutoutTable/Marker.UnrolledData until the part changes), flat bars go through csUnrollHandler.nestFBs.
    /// The static Make* helpers unroll a brep with its marker curves through Rhino's Unroller.
    /// </summary>
    public partial class GetPartToNestForm : Form
    {
        /// <summary>
        /// Passes the PartList row's type and its parsed throw side to remap and the unroll
        /// helpers.
        /// </summary>
        public class partInfo
        {
            public string partType;
            public csEnum.Throw thrw;
        }

        /// <summary>
        /// When either list is set, button1_Click uses these instead of the ListView selection and
        /// then nulls both, so a preselection counts for one run only.
        /// </summary>
        internal List<string> preSelPartList { get; set; }
        internal List<ObjRef> preSelFBList { get; set; }

        /// <summary>
        /// Held in memory so the filter works without a new query; only loadParts reloads it.
        /// </summary>
        private List<PartList> projectParts = new List<PartList>();

        public GetPartToNestForm()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
        }

        #region LIST

        private void GetPartToNestForm_Load(object sender, EventArgs e)
        {
            loadParts();
        }

        private void loadParts()
        {
            int projId = Settings.Default.activeProjectId;
            lblProjectValue.Text = Settings.Default.activeproject;
            try
            {
                using (steelerEntities db = new steelerEntities())
                {
                    // Include loads each row's material now, so fillList can still read nsMaterial
                    // after the context is disposed.
                    projectParts = db.PartList.Include("nsMaterial").Where(r => r.ProjectID == projId).OrderBy(r => r.PartID).ToList();
                }
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to read the parts from the database!\n" + ex.Message);
                // After a failed read the list is emptied rather than left stale, so the view
                // shows zero parts.
                projectParts = new List<PartList>();
            }
            fillList();
        }

        private void fillList()
        {
            string filter = tbFilter.Text.Trim();
            lvParts.BeginUpdate();
            lvParts.Items.Clear();
            foreach (var rec in projectParts)
            {
                // A row stays when the filter is empty or is found case-insensitively anywhere in
                // PartID or CustomName; e.g. "b12" keeps "PB12-3". A null CustomName counts as no
                // match.
                if (filter != "" && rec.PartID.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0 &&
                    (rec.CustomName == null || rec.CustomName.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0))
                    continue;

                // The texts must follow the ListView's column order; SubItems[0] (PartID) is what
                // button1_Click reads back. Thickness uses invariant culture, so it has a decimal
                // point whatever the locale.
                lvParts.Items.Add(new ListViewItem(new string[]
                {
                    rec.PartID,
                    rec.BlockNo,
                    rec.Type,
                    rec.Thickness.ToString(CultureInfo.InvariantCulture),
                    rec.nsMaterial == null ? "" : rec.nsMaterial.Name,
                    rec.PartType
                }));
            }
            lvParts.EndUpdate();
            lblCount.Text = lvParts.Items.Count + " part(s)";
        }

        private void tbFilter_TextChanged(object sender, EventArgs e)
        {
            fillList();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            loadParts();
        }

        #endregion LIST

        #region GET 2D

        internal void button1_Click(object sender, EventArgs e)
        {
            List<string> partIds;
            // Any preselection replaces the ListView selection: a preselection of flat bars only
            // gives an empty part list, not the selected rows.
            if (preSelPartList != null || preSelFBList != null)
                partIds = preSelPartList ?? new List<string>();
            else
                partIds = lvParts.SelectedItems.Cast<ListViewItem>().Select(r => r.SubItems[0].Text).ToList();

            List<ObjRef> fbRefs = preSelFBList ?? new List<ObjRef>();
            // Cleared before the work starts, so a run that throws does not leave its preselection
            // for the next click.
            preSelPartList = null;
            preSelFBList = null;

            if (partIds.Count == 0 && fbRefs.Count == 0)
            {
                csLogger.showMB("Please select part(s)!");
                return;
            }

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The first outline's left edge goes to X = 0; each placement moves xSpace past its
            // own boundary.
            double xSpace = 0;
            int done = 0;

            // The finally block turns the listener back on even when an exception escapes the loop
            // or the flat-bar step.
            csEventHandler.setDeleteListener(false);
            try
            {
                // Distinct places a repeated ID only once. Each part has its own try, so one
                // failure marks that part's brep red and the loop goes on.
                foreach (string partId in partIds.Distinct())
                {
                    try
                    {
                        if (getPart2D(doc, partId, ref xSpace)) done++;
                    }
                    catch (Exception ex)
                    {
                        csLogger.log("FAILED TO GET 2D OF " + partId + "! " + ex.Message);
                        markFailedPart(doc, partId, "FAILED TO UNROLL!");
                    }
                }

                if (fbRefs.Count > 0)
                {
                    var fbData = repoStiffener.getFB2DData(fbRefs);
                    csUnrollHandler.nestFBs(fbData, ref xSpace);
                    // Only flat bars that got an unrolled boundary curve are counted as done.
                    done += fbData.Count(r => r.unrolledBCrv != null);
                }
            }
            finally
            {
                csEventHandler.setDeleteListener(true);
            }

            doc.Views.Redraw();
            csLogger.log(done + " 2D part(s) created.");
        }

        /// <summary>
        /// Returns true only when the part was placed. A missing row, no boundary curve, no surface
        /// data or a failed unroll gives false. All rows are read in one short-lived context, and
        /// the entities are used after it is disposed.
        /// </summary>
        private bool getPart2D(RhinoDoc doc, string partId, ref double xSpace)
        {
            int projId = Settings.Default.activeProjectId;
            PartList rec;
            List<CurveTable> curveRecs;
            List<CutoutTable> cutoutRecs;
            List<Marker> markerRecs;
            SurfaceTable surfaceRec;
            string material;

            using (steelerEntities db = new steelerEntities())
            {
                // The project filter makes a part ID from another project count as missing.
                rec = db.PartList.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
                if (rec == null)
                {
                    csLogger.log("Part " + partId + " belongs to another project or deleted from database!");
                    return false;
                }
                material = rec.nsMaterial == null ? "" : rec.nsMaterial.Name;
                curveRecs = db.CurveTable.Where(r => r.PartID == partId && r.ProjectID == projId).ToList();
                cutoutRecs = db.CutoutTable.Where(r => r.PartID == partId && r.ProjectID == projId).ToList();
                markerRecs = db.Marker.Where(r => r.containerPartID == partId && r.ProjectID == projId).ToList();
                surfaceRec = db.SurfaceTable.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
            }

            var info = new partInfo { partType = rec.PartType, thrw = csEnum.getThrow(rec.Throw) };

            Curve bCrv = null;
            List<Curve> ctCrvs = new List<Curve>();
            List<(Curve crv, Marker rec)> mrCrvs = new List<(Curve, Marker)>();

            // A case-sensitive substring test; any other PartType, or a null one, is treated as
            // planar.
            bool isSurface = rec.PartType != null && rec.PartType.Contains("Surface");
            // storeUnrollCache writes rows with CurveData null and UnrolledData set, so such a row
            // means this surface part was unrolled before.
            bool hasUnrollCache = curveRecs.Any(r => r.CurveData == null && r.UnrolledData != null);

            if (!isSurface || hasUnrollCache)
            {
                // stored 2D data
                var bCrvs = curveRecs.SelectMany(r => toCurves(r.UnrolledData ?? r.CurveData)).ToList();
                // For each row, UnrolledData is used when present, otherwise CurveData.
                if (bCrvs.Count == 0)
                {
                    csLogger.log("Part " + partId + " has no boundary curve!");
                    return false;
                }
                // The longest curve is taken as the boundary and all other curve rows become
                // cutouts; e.g. curves 4000 and 600 long give a 4000 boundary and a 600 hole.
                bCrv = bCrvs.OrderByDescending(r => r.GetLength()).First();
                ctCrvs = bCrvs.Where(r => r != bCrv).ToList();
                ctCrvs.AddRange(cutoutRecs.SelectMany(r => toCurves(r.UnrolledData ?? r.CutoutData)));
                // One marker row can hold several curves; each is paired with its row so the POZ
                // data can follow it.
                foreach (var mk in markerRecs)
                    foreach (var crv in toCurves(mk.UnrolledData ?? mk.MarkerData))
                        mrCrvs.Add((crv, mk));

                // Only planar parts go through remap; cached surface curves are already flat.
                if (!isSurface)
                {
                    // planar part: lay it on the XY plane looking from its throw side
                    var dict = new Dictionary<Curve, string> { { bCrv, "bCurve" } };
                    // The keys are curve references tagged by role. ContainsKey keeps the first
                    // role if the same curve turns up again.
                    foreach (var ct in ctCrvs) if (!dict.ContainsKey(ct)) dict.Add(ct, "ctCurve");
                    foreach (var mr in mrCrvs) if (!dict.ContainsKey(mr.crv)) dict.Add(mr.crv, "mrCurve");
                    remap.Remapobject(dict, info, bCrv);
                }
            }
            else
            {
                Brep brep = surfaceRec == null ? null : toBrep(surfaceRec.SurfaceData);
                if (brep == null)
                {
                    csLogger.log("Part " + partId + " has no surface data!");
                    return false;
                }

                // The unroll starts from each marker's original MarkerData, never from a previous
                // UnrolledData.
                var markers = markerRecs.Select(r => new csMarker
                {
                    RecID = r.ID,
                    MarkerData = r.MarkerData,
                    markingPartID = r.markingPartID,
                    containerPartID = r.containerPartID,
                }).ToList();

                var unrolled = unrollWithFallbacks(brep, markers, rec.Type, info);
                if (unrolled.Item1.Length == 0)
                {
                    csLogger.log("FAILED TO UNROLL " + partId + "!");
                    markFailedPart(doc, partId, "FAILED TO UNROLL!");
                    return false;
                }

                // The edges of the unrolled faces are joined into loops within 0.1 and sorted by
                // length. The longest loop is the boundary, other closed loops are cutouts, and
                // open leftovers are dropped.
                var loops = Curve.JoinCurves(unrolled.Item1.SelectMany(r => r.DuplicateEdgeCurves()), 0.1)
                    .OrderByDescending(r => r.GetLength()).ToList();
                bCrv = loops.First();
                ctCrvs = loops.Skip(1).Where(r => r.IsClosed).ToList();

                // Unrolled marker curves are matched to their rows by the TableID user string that
                // performUnroll sets; a curve with no matching row is dropped.
                foreach (var crv in unrolled.Item2)
                {
                    var tableId = crv.GetUserString("TableID");
                    var mk = markerRecs.FirstOrDefault(r => r.ID.ToString() == tableId);
                    if (mk != null) mrCrvs.Add((crv, mk));
                }

                // This must come before placePart2D, which translates these same curves in place;
                // caching afterwards would store the moved coordinates.
                storeUnrollCache(partId, projId, bCrv, ctCrvs, mrCrvs);
            }

            placePart2D(doc, rec, material, bCrv, ctCrvs, mrCrvs, ref xSpace);
            return true;
        }

        /// <summary>
        /// Tries three stages in turn: unroll (tolerance 0.1, area within 1%), squish (1.0, within
        /// 5%) and smash (10.0, within 5%). The first result that passes is returned, else empty
        /// arrays. E.g. an area of 2.00 unrolled to 2.03 differs by 1.5%: this fails the first
        /// stage but passes the squish check.
        /// </summary>
        private static (Brep[], Curve[]) unrollWithFallbacks(Brep brep, List<csMarker> markers, string type, partInfo info)
        {
            var result = MakeUnroll(brep, markers, type, info.partType, info.thrw);
            if (result.Item1.Length != 0 && UnrollIsValid(brep, result.Item1).Item1) return result;

            csLogger.log("Unroll failed, trying with Squish configuration..");
            result = MakeSquish(brep, markers, type, info.partType, info.thrw);
            if (result.Item1.Length != 0 && UnrollIsValidSquish(brep, result.Item1)) return result;

            csLogger.log("Squish failed, trying with Smash configuration..");
            result = MakeSmash(brep, markers, type, info.partType, info.thrw);
            if (result.Item1.Length != 0 && UnrollIsValidSquish(brep, result.Item1)) return result;

            return (new Brep[0], new Curve[0]);
        }

        /// <summary>
        /// Replaces every curve and cutout row of the part, including its original CurveData rows,
        /// with one boundary row and one row per cutout, each holding only UnrolledData. Existing
        /// marker rows get their unrolled curve. One SaveChanges commits it all.
        /// </summary>
        private static void storeUnrollCache(string partId, int projId, Curve bCrv, List<Curve> ctCrvs, List<(Curve crv, Marker rec)> mrCrvs)
        {
            using (steelerEntities db = new steelerEntities())
            {
                db.CurveTable.RemoveRange(db.CurveTable.Where(r => r.PartID == partId && r.ProjectID == projId));
                db.CutoutTable.RemoveRange(db.CutoutTable.Where(r => r.PartID == partId && r.ProjectID == projId));

                db.CurveTable.Add(new CurveTable
                {
                    PartID = partId,
                    CurveData = null,
                    UnrolledData = csMethods.fnSerialize(new Curve[] { bCrv }).ToArray(),
                    ProjectID = projId,
                });

                foreach (var ct in ctCrvs)
                {
                    db.CutoutTable.Add(new CutoutTable
                    {
                        PartID = partId,
                        CutoutData = null,
                        UnrolledData = csMethods.fnSerialize(ct).ToArray(),
                        ProjectID = projId,
                    });
                }

                foreach (var mr in mrCrvs)
                {
                    // The marker is looked up again by ID because mr.rec belongs to an already
                    // disposed context and is not tracked here.
                    var mk = db.Marker.FirstOrDefault(r => r.ID == mr.rec.ID);
                    if (mk != null) mk.UnrolledData = csMethods.fnSerialize(mr.crv).ToArray();
                }

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Moves every curve of the part by one vector, so the boundary and cutout box's lower
        /// corner lands on (xSpace, 0, 0). E.g. box min (120, 45, 0) with xSpace 500 gives a move
        /// of (380, -45, 0). Marker curves are moved but do not widen the box.
        /// </summary>
        private static void placePart2D(RhinoDoc doc, PartList rec, string material, Curve bCrv, List<Curve> ctCrvs,
            List<(Curve crv, Marker rec)> mrCrvs, ref double xSpace)
        {
            var bBox = bCrv.GetBoundingBox(true);
            foreach (var ct in ctCrvs) bBox.Union(ct.GetBoundingBox(true));
            var move = new Point3d(xSpace, 0, 0) - new Point3d(bBox.Min.X, bBox.Min.Y, bBox.Min.Z);

            string assemblyName = null;
            var partObj = doc.Objects.FindByUserString("PartID", rec.PartID, true).FirstOrDefault(r => r.Geometry is Brep);
            // The assembly name comes from the part's 3D brep found by its PartID user string;
            // with no such brep it stays null.
            if (partObj != null) assemblyName = partObj.Attributes.GetUserString("NDAssemblyName");

            var guids = new List<Guid>();
            // Translate changes the curve objects themselves, so the caller's lists hold the moved
            // geometry afterwards.
            bCrv.Translate(move);
            guids.Add(addPartCurve(doc, bCrv, "bCurve", rec, material, assemblyName, null));
            foreach (var ct in ctCrvs)
            {
                ct.Translate(move);
                guids.Add(addPartCurve(doc, ct, "ctCurve", rec, material, assemblyName, null));
            }
            foreach (var mr in mrCrvs)
            {
                mr.crv.Translate(move);
                guids.Add(addPartCurve(doc, mr.crv, "mrCurve", rec, material, assemblyName, mr.rec));
            }
            doc.Groups.Add(guids);

            var placed = bCrv.GetBoundingBox(true);
            // The next part starts at this boundary's right edge plus the spacing setting; e.g.
            // max X 1380 with spacing 50 gives 1430.
            xSpace = placed.Max.X + Settings.Default.spaceBetweenUnrolledParts;
        }

        private static Guid addPartCurve(RhinoDoc doc, Curve crv, string crvType, PartList rec, string material, string assemblyName, Marker marker)
        {
            Guid id = doc.Objects.AddCurve(crv);
            // The curve is added first and its attributes are then set on the document object;
            // nothing is saved until CommitChanges.
            RhinoObject rhObj = new ObjRef(id).Object();

            rhObj.Attributes.SetUserString("nestedPartID", rec.PartID);
            rhObj.Attributes.SetUserString("nestedThickness", rec.Thickness.ToString(CultureInfo.InvariantCulture));
            rhObj.Attributes.SetUserString("nestedMaterial", material);
            rhObj.Attributes.SetUserString("nestedNSBlockName", rec.BlockNo);
            rhObj.Attributes.SetUserString("nestedPartCustomName", rec.CustomName);
            rhObj.Attributes.SetUserString("nestedPartCustomNameType", rec.CustomNameType);
            rhObj.Attributes.SetUserString("nestedNDAssemblyName", assemblyName);
            rhObj.Attributes.SetUserString("nestedProject", Settings.Default.activeproject);
            // Only marker curves get the POZ and other-side strings.
            if (marker != null)
            {
                rhObj.Attributes.SetUserString("nestedPOZ", marker.markingPartID);
                rhObj.Attributes.SetUserString("nestedNSOnOtherSideForMarker", marker.onOtherSide.ToString());
            }

            // The role sets both display and plot colour to the same object colour, and picks the
            // target layer.
            Color objCol = csUnrollHandler.getObjectColor(crvType);
            rhObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            rhObj.Attributes.ObjectColor = objCol;
            rhObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            rhObj.Attributes.PlotColor = objCol;
            rhObj.Attributes.LayerIndex = csLayerHandler.getUnrollLayerIndex(crvType);
            rhObj.CommitChanges();
            return id;
        }

        /// <summary>
        /// Any error is swallowed, so failing to mark a part cannot replace the error already being
        /// handled in the caller's catch.
        /// </summary>
        private static void markFailedPart(RhinoDoc doc, string partId, string message)
        {
            try
            {
                var rhObj = doc.Objects.FindByUserString("PartID", partId, true).FirstOrDefault(r => r.Geometry is Brep);
                if (rhObj == null) return;
                rhObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                rhObj.Attributes.ObjectColor = Color.Red;
                rhObj.Attributes.Name = message;
                rhObj.CommitChanges();
            }
            catch { }
        }

        /// <summary>
        /// Accepts a single Curve, a Curve[] (nulls dropped) or a GeometryBase[] (non-curves
        /// dropped). Null, unreadable or other data give an empty list instead of an exception.
        /// </summary>
        private static List<Curve> toCurves(byte[] data)
        {
            if (data == null) return new List<Curve>();
            object obj;
            try { obj = csMethods.DeserializeFromBytes(data); }
            catch { return new List<Curve>(); }

            if (obj is Curve crv) return new List<Curve> { crv };
            if (obj is Curve[] crvs) return crvs.Where(r => r != null).ToList();
            if (obj is GeometryBase[] geoms) return geoms.OfType<Curve>().ToList();
            return new List<Curve>();
        }

        /// <summary>
        /// Several breps are joined within 0.1 and the first result is taken; if joining gives
        /// nothing, the first brep is used. Null, unreadable or empty data give null.
        /// </summary>
        private static Brep toBrep(byte[] data)
        {
            if (data == null) return null;
            object obj;
            try { obj = csMethods.DeserializeFromBytes(data); }
            catch { return null; }

            if (obj is Brep brep) return brep;
            if (obj is Brep[] breps && breps.Length > 0)
                return breps.Length == 1 ? breps[0] : (Brep.JoinBreps(breps, 0.1)?.FirstOrDefault() ?? breps[0]);
            return null;
        }

        #endregion GET 2D

        #region UNROLL HELPERS

        /// <summary>Unrolls a developable brep with its markers as following curves. Item1: unrolled breps, Item2: unrolled marker curves (user string TableID = marker RecID).</summary>
        internal static (Brep[], Curve[]) MakeUnroll(Brep brep, List<csMarker> markers, string type, string partType = "Unknown", csEnum.Throw thrw = csEnum.Throw.Unset)
        {
            // Tolerances of 0.1 with output not exploded; the caller judges the result with
            // UnrollIsValid.
            return performUnroll(brep, markers, 0.1, 0.1, false);
        }

        /// <summary>Squish configuration: the unroll with loose tolerances, for slightly doubly curved plates.</summary>
        internal static (Brep[], Curve[]) MakeSquish(Brep brep, List<csMarker> markers, string type, string partType = "Unknown", csEnum.Throw thrw = csEnum.Throw.Unset)
        {
            return performUnroll(brep, markers, 1.0, 1.0, false);
        }

        /// <summary>Smash configuration: the last try, with the loosest tolerances.</summary>
        internal static (Brep[], Curve[]) MakeSmash(Brep brep, List<csMarker> markers, string type, string partType = "Unknown", csEnum.Throw thrw = csEnum.Throw.Unset)
        {
            return performUnroll(brep, markers, 10.0, 10.0, false);
        }

        /// <summary>
        /// Each marker's data is deserialised, copied and tagged, then added as following geometry.
        /// A marker with unreadable or non-curve data is skipped, so followCurves can be shorter
        /// than markers.
        /// </summary>
        private static (Brep[], Curve[]) performUnroll(Brep brep, List<csMarker> markers, double absTol, double relTol, bool explode)
        {
            if (brep == null) return (new Brep[0], new Curve[0]);
            markers = markers ?? new List<csMarker>();

            var unroller = new Unroller(brep);
            unroller.AbsoluteTolerance = absTol;
            unroller.RelativeTolerance = relTol;
            unroller.ExplodeOutput = explode;

            var followCurves = new List<Curve>();
            foreach (var marker in markers)
            {
                Curve crv = null;
                try { crv = csMethods.DeserializeFromBytes(marker.MarkerData) as Curve; }
                catch { }
                if (crv == null) continue;

                crv = crv.DuplicateCurve();
                if (marker.userStrings != null)
                    foreach (var pair in marker.userStrings) crv.SetUserString(pair.Key, pair.Value);
                if (marker.markingPartID != null) crv.SetUserString("markingPartID", marker.markingPartID);
                // TableID carries the Marker row ID, which is how getPart2D pairs each unrolled
                // curve with its row.
                crv.SetUserString("TableID", marker.RecID.ToString());

                unroller.AddFollowingGeometry(crv);
                followCurves.Add(crv);
            }

            Brep[] breps = unroller.PerformUnroll(out Curve[] curves, out Point3d[] points, out TextDot[] dots);
            if (breps == null) breps = new Brep[0];
            if (curves == null) curves = new Curve[0];
            // With no unrolled breps, no curves are returned either, whatever the unroller gave.
            if (breps.Length == 0) return (breps, new Curve[0]);

            // the unrolled curves come back in the order they were added: keep the marker data on them
            if (curves.Length == followCurves.Count)
            {
                // Curve i is taken to come from follow curve i only when the counts match. User
                // strings are copied only onto curves that came back without TableID; otherwise
                // the curves are returned as they are.
                for (int i = 0; i < curves.Length; i++)
                {
                    if (curves[i].GetUserString("TableID") != null) continue;
                    foreach (var key in followCurves[i].GetUserStrings().AllKeys)
                        curves[i].SetUserString(key, followCurves[i].GetUserString(key));
                }
            }

            return (breps, curves);
        }

        /// <summary>An unroll keeps the area: valid when the unrolled area is within 1% of the original. Item2: the relative area difference.</summary>
        internal static (bool, double) UnrollIsValid(Brep brep, Brep[] unrolledBreps)
        {
            double diff = relativeAreaDifference(brep, unrolledBreps);
            // NaN (no area, or a bad input) counts as invalid; the difference is also returned so
            // it can be logged.
            return (!double.IsNaN(diff) && diff <= 0.01, diff);
        }

        /// <summary>Squish/smash stretch the plate a little: valid within 5% of the original area.</summary>
        internal static bool UnrollIsValidSquish(Brep brep, Brep[] unrolledBreps)
        {
            double diff = relativeAreaDifference(brep, unrolledBreps);
            return !double.IsNaN(diff) && diff <= 0.05;
        }

        /// <summary>
        /// Gives |original − unrolled| / original, summed over the non-null unrolled breps; e.g.
        /// 4.0 and 4.1 give 0.025. Null or empty input, a failed area or an original area of zero
        /// or less gives NaN.
        /// </summary>
        private static double relativeAreaDifference(Brep brep, Brep[] unrolledBreps)
        {
            if (brep == null || unrolledBreps == null || unrolledBreps.Length == 0) return double.NaN;

            double original = brepArea(brep);
            double unrolled = unrolledBreps.Where(r => r != null).Sum(r => brepArea(r));
            if (double.IsNaN(original) || double.IsNaN(unrolled) || original <= 0) return double.NaN;

            return Math.Abs(original - unrolled) / original;
        }

        private static double brepArea(Brep brep)
        {
            // Only the area is asked for; the moment calculations are switched off.
            var amp = AreaMassProperties.Compute(brep, true, false, false, false);
            return amp == null ? double.NaN : amp.Area;
        }

        #endregion UNROLL HELPERS
    }
}
