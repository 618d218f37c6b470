/*
 * Collects reference curves and a part in Rhino, fills the profile, material, end-cut and throw
 * lists from the repositories, and places one stiffener for each reference curve. The static
 * fields hold the selection and geometry state that the static helpers read and write, so the
 * stiffener editor and the form-less commands share it with this form. Reference curves must be
 * chosen before the part: setPart uses refCurve to find the face, and setRefLines clears any part
 * already chosen. Placing builds a csStiffener for each curve and passes it to
 * addStiffenerWithoutForm. That method saves a SeparateStiffenerTable record, has
 * csStiffenerEditer build the geometry, then finds the built brep by its StiffenerID user string
 * and deletes the record when there is none.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    /// <summary>
    /// Stiffener placement dialog (nsAddStiffener). Also holds the state and helpers shared with
    /// the stiffener editor, the stringer form and the commands that place stiffeners without a form.
    /// </summary>
    public partial class FormPlaceStiffeners : Form
    {
        #region GLOBAL VARIABLES
        /// <summary>
        /// Passed by ref to csStiffenerHandler.getSweeplineFace in setPart and
        /// controlBrepAndRefCurve, so that call may replace this curve.
        /// </summary>
        public static Curve refCurve;                 //reference (sweep) curve of the stiffener
        public static ObjRef refLine;                 //first selected reference curve
        /// <summary>
        /// Every curve here gets its own stiffener when placing; refLine and refCurve come only
        /// from the first one.
        /// </summary>
        public static ObjRef[] refLines;              //all selected reference curves
        public static bool refLineSelected = false;
        public static bool setRefLinesManually = false; //more than one reference curve selected
        /// <summary>
        /// Set from CmdAddFacePlate.getRefCrvAx; addStiffenerWithoutForm overwrites it for each
        /// stiffener it places, so after a multi-curve placement it holds the axis of the last
        /// curve.
        /// </summary>
        public static string refCrvAxis = "";         //axis the reference curve runs along (X/Y/Z)

        public static ObjRef brepRef;                 //part the stiffeners are placed on
        public static Brep onPartBrep;
        public static Surface brepSurface;            //face of the part the reference curve lies on
        public static bool brepSelected = false;
        public static double brepThickness;
        /// <summary>
        /// Set by findOutBrepDirection: a signed unit vector along one world axis, or
        /// Vector3d.Unset when there is no part.
        /// </summary>
        public static Vector3d brepDirectionVec;      //thickness direction of the part (world axis)
        /// <summary>
        /// Set by getThrowTexts only; getSweepline crosses it with the curve tangent, so
        /// getThrowTexts has to run before copies of the curve are made.
        /// </summary>
        public static Vector3d normal;                //surface normal at the start of the reference curve

        /// <summary>
        /// w1, h1 and profileType are overwritten by createSelectedCrossSection with the values of
        /// the last profile it built.
        /// </summary>
        public static double w1;
        public static double h1;
        public static string profileType = "";
        /// <summary>
        /// The five profile lists run in parallel: loadCbs fills them in record order, so index i
        /// refers to the same record in each list and createSelectedCrossSection can look a name up
        /// by index.
        /// </summary>
        public static List<string> profileNames = new List<string>();
        public static List<double> profileWValues = new List<double>();
        public static List<double> profileHValues = new List<double>();
        public static List<double> profileW2Values = new List<double>();
        public static List<double> profileH2Values = new List<double>();

        public static csEnum.InOut inout = csEnum.InOut.In;
        public static csEnum.Throw thrw = csEnum.Throw.Center;
        /// <summary>
        /// Always starts with Center; getThrowTexts rebuilds it for the current curve and face.
        /// </summary>
        public static List<csEnum.Throw> throwTexts = new List<csEnum.Throw>() { csEnum.Throw.Center };
        /// <summary>
        /// Reset by controlBrepAndRefCurve and exchanged with csStiffenerEditer in setInOutAndMove.
        /// </summary>
        public static int stiffenerInoutNumber = 0;
        public static string movedRefIsCloser = "not set";

        /// <summary>
        /// Read by getSweepline: copy ys is moved ys * spacing across the curve, and with spacing 0
        /// every copy is the unmoved curve.
        /// </summary>
        public static int yStart = 0;                 //copies of the reference curve: indexes yStart..yEnd-1
        public static int yEnd = 1;
        public static int spacing = 0;                //distance between the copies
        #endregion

        /// <summary>
        /// Profile records of the open dialog; cbProfile shows only those whose Type equals the
        /// text of cbProfileTypes.
        /// </summary>
        List<ProfileTypes> records = new List<ProfileTypes>();

        public FormPlaceStiffeners()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
        }

        #region window operations
        private void FormPlaceStiffeners_Load(object sender, EventArgs e)
        {
            loadCbs();
        }

        private void loadCbs()
        {
            records = repoProfileType.GetRecords();
            // The shared lists are cleared first, so reopening the dialog does not append a second
            // set of profiles.
            profileNames.Clear(); profileWValues.Clear(); profileHValues.Clear(); profileW2Values.Clear(); profileH2Values.Clear();
            foreach (var sp in records)
            {
                profileNames.Add(sp.Name);
                profileWValues.Add(sp.w);
                profileHValues.Add(sp.h);
                // A record without w2 or h2 stores 0 here.
                profileW2Values.Add(sp.w2.GetValueOrDefault());
                profileH2Values.Add(sp.h2.GetValueOrDefault());
            }

            // The handler is detached while the data source is replaced, because binding can raise
            // SelectedIndexChanged; the profile list is then refreshed once, below.
            cbProfileTypes.SelectedIndexChanged -= cbProfileTypes_SelectedIndexChanged;
            cbProfileTypes.DataSource = records.Select(r => r.Type).Distinct().ToList();
            cbProfileTypes.SelectedIndexChanged += cbProfileTypes_SelectedIndexChanged;
            refreshProfileList();

            cbMaterial.DataSource = repoMaterial.getAll();
            cbMaterial.DisplayMember = "Name";
            cbMaterial.ValueMember = "ID";

            var endTypes = new List<string>() { "None" };
            // "None" stays first, and any repository entry named "None" is dropped so it does not
            // show twice.
            endTypes.AddRange(csFormHandler.GetFilteredEndTypes(repoStiffenerEndType.GetObjects(false)).Select(r => r.Name).Where(r => r != "None"));
            // Each combo box gets its own copy of the list; binding both to one list would make
            // them share a selection position and change together.
            cbStartCut.DataSource = new List<string>(endTypes);
            cbEndCut.DataSource = new List<string>(endTypes);

            cbThrow.DataSource = new List<csEnum.Throw>(throwTexts);
        }

        private void cbProfileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshProfileList();
        }

        void refreshProfileList()
        {
            // Type matching is exact string equality with the combo text.
            cbProfile.DataSource = records.Where(r => r.Type == cbProfileTypes.Text).ToList();
            cbProfile.DisplayMember = "Name";
            cbProfile.ValueMember = "ID";
        }

        private void FormPlaceStiffeners_FormClosing(object sender, FormClosingEventArgs e)
        {
            // the command keeps one instance of this form, so it is only hidden
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Hide();
        }

        private void btnSelRefCrvs_Click(object sender, EventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The form is disabled while Rhino takes input; the finally block enables it again
            // even when the pick is cancelled.
            Enabled = false;
            try
            {
                refLineSelected = false;
                cbRefCrvSelected.Checked = false;

                GetObject go = new GetObject();
                go.SetCommandPrompt("Select Reference Curve(s)");
                go.GeometryFilter = ObjectType.Curve;
                // At least one curve, with no upper limit.
                go.GetMultiple(1, 0);
                // A cancelled pick leaves the selection cleared, because refLineSelected and the
                // check box were reset above.
                if (go.CommandResult() != Result.Success || go.ObjectCount == 0) return;

                setRefLines(go.Objects());
                doc.Objects.UnselectAll();
                doc.Views.Redraw();
            }
            finally
            {
                Enabled = true;
                BringToFront();
            }
        }

        private void setRefLines(ObjRef[] objRefs)
        {
            refLines = objRefs;
            // For example three picked curves give refLines of length 3, setRefLinesManually true,
            // and refCurve taken from the first curve.
            setRefLinesManually = objRefs.Length > 1;
            refLine = objRefs[0];
            refCurve = refLine.Curve();
            refLineSelected = true;
            cbRefCrvSelected.Checked = true;

            // The start and end labels show the axis along which the start and end positions are
            // read.
            refCrvAxis = CmdAddFacePlate.getRefCrvAx(refCurve);
            lblStart.Text = refCrvAxis + " Start :";
            lblEnd.Text = refCrvAxis + " End :";

            // the part has to be selected again for new curves
            brepSelected = false;
            cbPartSelected.Checked = false;
        }

        private void btnSelPart_Click(object sender, EventArgs e)
        {
            // The part check needs refCurve, so curves must be picked first.
            if (!refLineSelected)
            {
                csLogger.showMB("Please select reference curve(s) first!");
                return;
            }
            Enabled = false;
            try
            {
                Result rc = RhinoGet.GetOneObject("Select the part to place the stiffeners on", false, ObjectType.Brep, out ObjRef objRef);
                if (rc != Result.Success) return;
                setPart(objRef);
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            finally
            {
                Enabled = true;
                BringToFront();
            }
        }

        private bool setPart(ObjRef objRef)
        {
            brepSelected = false;
            cbPartSelected.Checked = false;

            RhinoObject partObj = objRef.Object();
            // Only objects carrying a non-blank PartID user string are accepted as parts.
            if (partObj == null || string.IsNullOrWhiteSpace(partObj.Attributes.GetUserString("PartID")))
            {
                csLogger.showMB("Selected object is not a defined part!");
                return false;
            }

            brepRef = objRef;
            onPartBrep = objRef.Brep();
            // Finds the face of the part under refCurve; refCurve may be replaced through the ref
            // argument.
            brepSurface = csStiffenerHandler.getSweeplineFace(onPartBrep, ref refCurve, false);
            // On failure brepSelected stays false from the reset above, although brepRef and
            // onPartBrep already point at the new part.
            if (brepSurface == null)
            {
                csLogger.showMB("Selected reference curves are not on the part surface!");
                return false;
            }

            // The throw options depend on the face and the curve, so they are rebuilt for each new
            // part.
            getThrowTexts();
            cbThrow.DataSource = new List<csEnum.Throw>(throwTexts);

            string material = partObj.Attributes.GetUserString("Material");
            // Selects the material named in the part's Material user string; with no match the
            // selection is left as it was, and with several matches the last one stays selected.
            for (int i = 0; i < cbMaterial.Items.Count; i++)
                if ((cbMaterial.Items[i] as nsMaterial)?.Name == material)
                    cbMaterial.SelectedIndex = i;

            brepSelected = true;
            cbPartSelected.Checked = true;
            return true;
        }

        private void btnGenerateCrvs_Click(object sender, EventArgs e)
        {
            Enabled = false;
            try
            {
                Result rc = RhinoGet.GetOneObject("Select the part to generate stiffener curves on", false, ObjectType.Brep, out ObjRef objRef);
                if (rc != Result.Success) return;
                // The part's largest face is duplicated as a brep of its own for the curve
                // generator, which gets this form so it can call StiffenerCurvesGenerated.
                Brep srfBrep = csMethods.getMaxFace(objRef.Brep()).DuplicateFace(false);
                new FormGenerateStiffenerCurves(srfBrep, objRef.ObjectId, this).Show();
            }
            finally
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Called by FormGenerateStiffenerCurves: its curves become the reference curves, its part the selected part.
        /// </summary>
        public void StiffenerCurvesGenerated(Guid srfBrepGuid)
        {
            // The result list is read from a static field of the generator form.
            List<Curve> crvs = FormGenerateStiffenerCurves.resultCrvs;
            if (crvs == null || crvs.Count == 0)
            {
                csLogger.showMB("No stiffener curves were generated!");
                return;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Generated curves are added to the document so they can be referenced by ObjRef like
            // picked curves; this also clears the part, which is set again on the next line.
            setRefLines(crvs.Select(r => new ObjRef(doc.Objects.AddCurve(r))).ToArray());
            // The result of setPart is not checked; if it fails, the part stays unselected and
            // btnPlace_Click refuses to place.
            setPart(new ObjRef(srfBrepGuid));
            doc.Views.Redraw();
            Show();
            BringToFront();
        }

        private void btnPlace_Click(object sender, EventArgs e)
        {
            if (!refLineSelected || !brepSelected)
            {
                csLogger.showMB("Please select reference curve(s) and the part first!");
                return;
            }
            ProfileTypes profile = cbProfile.SelectedItem as ProfileTypes;
            if (profile == null)
            {
                csLogger.showMB("Please select a profile!");
                return;
            }
            // Blank fields keep these wide defaults; e.g. start "100" with an empty end gives 100
            // to 999999.
            double startPos = -999999, endPos = 999999;
            try
            {
                // Parsed with the invariant culture, so "." is the decimal separator whatever the
                // system culture is.
                if (!string.IsNullOrWhiteSpace(tbStart.Text)) startPos = double.Parse(tbStart.Text, CultureInfo.InvariantCulture);
                if (!string.IsNullOrWhiteSpace(tbEnd.Text)) endPos = double.Parse(tbEnd.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.showMB("Please check start & end positions!");
                return;
            }
            // Equal values are rejected as well, e.g. start 500 and end 500.
            if (endPos <= startPos)
            {
                csLogger.showMB("Please check start & end positions!");
                return;
            }

            nsMaterial material = cbMaterial.SelectedItem as nsMaterial;
            // The statics are updated too, so the shared helpers see the values used for this
            // placement.
            inout = rbIn.Checked ? csEnum.InOut.In : csEnum.InOut.Out;
            thrw = cbThrow.SelectedItem is csEnum.Throw t ? t : csEnum.Throw.Center;

            Enabled = false;
            int placed = 0;
            try
            {
                // Each reference curve is placed separately and gets its own duplicate of the
                // curve.
                foreach (ObjRef crvRef in refLines)
                {
                    Curve crv = crvRef.Curve();
                    // A curve that cannot be resolved is skipped and counted as a failure, since
                    // placed is not incremented for it.
                    if (crv == null) continue;
                    Guid id = addStiffenerWithoutForm(brepRef, new csStiffener()
                    {
                        rawSweepCurve = crv.DuplicateCurve(),
                        profile = profile.Name,
                        Material = material?.Name,
                        MaterialID = material?.ID,
                        inOut = inout,
                        thrw = thrw,
                        startPos = startPos,
                        endPos = endPos,
                        startCut = cbStartCut.Text,
                        endCut = cbEndCut.Text,
                        Orientation = "Perpendicular",
                        limberCutType = "",
                        startExt = Settings.Default.stiffenerStartExtension,
                        endExt = Settings.Default.stiffenerEndExtension
                    });
                    if (id != Guid.Empty) placed++;
                }
            }
            finally
            {
                Enabled = true;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            csLogger.log(placed + " of " + refLines.Length + " stiffener(s) placed.");
            // The message gives the number of curves that produced no stiffener, e.g. 5 curves
            // with 4 placed reports 1.
            if (placed < refLines.Length) csLogger.showMB("Failed to place " + (refLines.Length - placed) + " stiffener(s)!");
        }
        #endregion

        #region placing without form
        /// <summary>
        /// Records a stiffener on the part (SeparateStiffenerTable) and builds it in the document.
        /// Returns the id of the stiffener object, Guid.Empty when it could not be placed.
        /// </summary>
        internal static Guid addStiffenerWithoutForm(ObjRef onPartRef, csStiffener stiffener)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject onPartObj = onPartRef?.Object();
            // partId is null when the reference, its object or the PartID user string is missing.
            string partId = onPartObj?.Attributes.GetUserString("PartID");
            if (partId == null || stiffener.rawSweepCurve == null)
            {
                csLogger.err("FAILED TO PLACE STIFFENER: PART OR REFERENCE CURVE IS MISSING!");
                return Guid.Empty;
            }
            // The part is looked up in the active project only.
            int projectId = Settings.Default.activeProjectId;

            // the caller's object stays as it was (callers delete or log the source stiffener by these)
            int oldRecID = stiffener.recID;
            // Only recID, Number and rawSweepCurve are put back in the finally block; fields set
            // below, such as onPartId, Material and block, stay changed on the caller's object.
            int? oldNumber = stiffener.Number;
            Curve oldCurve = stiffener.rawSweepCurve;
            int recID;
            try
            {
                // Also writes the shared static refCrvAxis.
                refCrvAxis = CmdAddFacePlate.getRefCrvAx(stiffener.rawSweepCurve);
                stiffener.refCrvAxis = refCrvAxis;
                stiffener.onPartId = partId;
                stiffener.onPartObj = onPartObj;
                if (string.IsNullOrWhiteSpace(stiffener.Orientation)) stiffener.Orientation = "Perpendicular";
                // A new number comes from the repository for each stiffener and is stored in its
                // record.
                stiffener.Number = repoStiffener.getNewStiffenerNumber();

                using (steelerEntities db = new steelerEntities())
                {
                    // An early return here still runs the finally block, so the caller's fields
                    // are restored.
                    PartList part = db.PartList.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projectId);
                    if (part == null)
                    {
                        csLogger.err("FAILED TO FIND PART '" + partId + "' IN THE DATABASE!");
                        return Guid.Empty;
                    }
                    // Material and block are taken from the part record only where the caller left
                    // them null; MaterialID is then looked up by the material name.
                    if (stiffener.Material == null) stiffener.Material = part.nsMaterial?.Name;
                    if (stiffener.MaterialID == null && stiffener.Material != null)
                        stiffener.MaterialID = db.nsMaterial.Where(r => r.Name == stiffener.Material).Select(r => (int?)r.ID).FirstOrDefault();
                    if (stiffener.block == null) stiffener.block = part.BlockNo;

                    SeparateStiffenerTable rec = new SeparateStiffenerTable()
                    {
                        PartID = partId,
                        PartListID = part.ID,
                        ProjectID = projectId,
                        ProfileType = stiffener.profile,
                        Throw = stiffener.thrw.ToString(),
                        InOut = stiffener.inOut.ToString(),
                        refCurve = csMethods.serializeCurve(stiffener.rawSweepCurve),
                        onSweepLine = true,
                        StartPosV2 = stiffener.startPos,
                        EndPosV2 = stiffener.endPos,
                        RefCrvAxis = refCrvAxis,
                        StartCutType = stiffener.startCut,
                        EndCutType = stiffener.endCut,
                        facePlateMoveAmount = stiffener.facePlateMoveAmount,
                        Orientation = stiffener.Orientation,
                        LimberCutType = stiffener.limberCutType,
                        ExtensionStart = stiffener.startExt,
                        Extension = stiffener.endExt,
                        Number = stiffener.Number,
                        MaterialID = stiffener.MaterialID
                    };
                    db.SeparateStiffenerTable.Add(rec);
                    db.SaveChanges();
                    // SaveChanges assigns the record ID, which is the key used to find the built
                    // object below.
                    recID = rec.ID;
                }

                // build the stiffener the way the stiffener editor rebuilds one from its record
                stiffener.recID = recID;
                // Build errors are only logged; success is judged afterwards by searching the
                // document for the built object.
                try { csStiffenerEditer.editStiffener(Guid.Empty, stiffener); }
                catch (Exception ex) { csLogger.errLog(ex.ToString()); }
            }
            finally
            {
                stiffener.recID = oldRecID;
                stiffener.Number = oldNumber;
                stiffener.rawSweepCurve = oldCurve;
            }

            // Searches for a brep whose StiffenerID user string equals the record ID, formatted
            // with the invariant culture.
            RhinoObject created = doc.Objects.FindByUserString("StiffenerID", recID.ToString(CultureInfo.InvariantCulture), true).FirstOrDefault(r => r.Geometry is Brep);
            if (created == null)
            {
                csLogger.err("FAILED TO PLACE STIFFENER ON PART '" + partId + "'!");
                // When nothing was built, the record is deleted again so a failed placement leaves
                // no record behind.
                repoStiffener.delete(new List<int>() { recID });
                return Guid.Empty;
            }

            // the profile was moved through the plate: it stands on the other side of its reference curve
            if (csStiffenerEditer.movedRefIsCloser == "True")
                using (steelerEntities db = new steelerEntities())
                {
                    db.SeparateStiffenerTable.First(r => r.ID == recID).onSweepLine = false;
                    db.SaveChanges();
                }
            return created.Id;
        }

        /// <summary>
        /// Older form of the call: the stiffener's data as plain values.
        /// </summary>
        internal static Guid addStiffenerWithoutForm(ObjRef onPartRef, Curve refCrv, string throwText, string inOutText, string profileText,
                                                     int startExt, int endExt, int facePlateMoveAmount, bool get2D, int startPos, int endPos, string limberCutType)
        {
            // When parsing fails, the out value is the enum's default (underlying value 0).
            Enum.TryParse(throwText, out csEnum.Throw _throw);
            Enum.TryParse(inOutText, out csEnum.InOut _inOut);
            // Start and end cuts are empty, and Material is null, so the material is taken from
            // the part record.
            return addStiffenerWithoutForm(onPartRef, new csStiffener()
            {
                rawSweepCurve = refCrv,
                thrw = _throw,
                inOut = _inOut,
                profile = profileText,
                startExt = startExt,
                endExt = endExt,
                facePlateMoveAmount = facePlateMoveAmount,
                get2D = get2D,
                startPos = startPos,
                endPos = endPos,
                startCut = "",
                endCut = "",
                Orientation = "Perpendicular",
                limberCutType = limberCutType
            });
        }
        #endregion

        #region shared helpers
        /// <summary>
        /// Makes sure the part, its face under the reference curve, its thickness and direction are known before placing.
        /// </summary>
        internal static void controlBrepAndRefCurve()
        {
            // The part brep is read again from its reference, so a changed object is picked up.
            if (brepRef != null && brepRef.Brep() != null) onPartBrep = brepRef.Brep();
            // The face is only searched when none is known yet.
            if (brepSurface == null && onPartBrep != null && refCurve != null)
                brepSurface = csStiffenerHandler.getSweeplineFace(onPartBrep, ref refCurve, false);
            // The order matters: findOutBrepDirection uses brepThickness for its probe distance,
            // and getThrowTexts sets the normal used later by getSweepline.
            brepThickness = getBrepThickness();
            getThrowTexts();
            brepDirectionVec = findOutBrepDirection();
            // Per-placement results of the In/Out step are cleared before a new placement.
            stiffenerInoutNumber = 0;
            movedRefIsCloser = "not set";
        }

        /// <summary>
        /// Thickness of a part brep (the selected part when none is given), measured across its largest face.
        /// </summary>
        internal static double getBrepThickness(Brep brep = null)
        {
            brep = brep ?? onPartBrep;
            if (brep == null) return 0;

            // Casts a line through the middle of the largest face along its normal, 10000 each
            // way, and takes the nearest hit farther than 0.01 from the start point. E.g. on a 10
            // mm plate the hits lie at 0 and 10, so the result is 10; the hit at the face itself
            // is excluded.
            BrepFace face = csMethods.getMaxFace(brep);
            double u = face.Domain(0).Mid, v = face.Domain(1).Mid;
            Point3d pt = face.PointAt(u, v);
            Vector3d n = face.NormalAt(u, v);
            Curve probe = new Line(pt - n * 10000, pt + n * 10000).ToNurbsCurve();
            Intersection.CurveBrep(probe, brep, 0.1, out Curve[] overlaps, out Point3d[] hits);
            double thickness = (hits ?? new Point3d[0]).Select(r => r.DistanceTo(pt)).Where(r => r > 0.01).DefaultIfEmpty(double.NaN).Min();
            // With no usable hit, the smallest bounding box extent is used instead; e.g. a 2000 x
            // 1000 x 12 box gives 12.
            if (double.IsNaN(thickness))
            {
                BoundingBox bb = brep.GetBoundingBox(true);
                thickness = Math.Min(bb.Diagonal.X, Math.Min(bb.Diagonal.Y, bb.Diagonal.Z));
            }
            return thickness;
        }

        /// <summary>
        /// Thickness and direction of the part from its geometry alone (the part record is not read).
        /// </summary>
        internal static void getContainerBrepThicknessNoDb()
        {
            brepThickness = getBrepThickness();
            brepDirectionVec = findOutBrepDirection();
        }

        /// <summary>
        /// The throw options of the reference curve on the part face: Center and the two sides.
        /// </summary>
        internal static void getThrowTexts()
        {
            // The list always starts with Center and keeps only it when the curve or face is
            // missing.
            throwTexts = new List<csEnum.Throw>() { csEnum.Throw.Center };
            if (refCurve == null || brepSurface == null) return;
            brepSurface.ClosestPoint(refCurve.PointAtStart, out double u, out double v);
            normal = brepSurface.NormalAt(u, v);
            // Plane at the curve start with the tangent as its x axis and the face normal as its y
            // axis.
            Plane plane = new Plane(refCurve.PointAtStart, refCurve.TangentAtStart, normal);
            // The throw values VectorBul.decompose returns for that plane are appended after
            // Center.
            throwTexts.AddRange(new VectorBul().decompose(plane, null));
        }

        /// <summary>
        /// Thickness direction of the part at the reference curve, towards its material, as the world axis
        /// the part record keeps in its "Normal".
        /// </summary>
        internal static Vector3d findOutBrepDirection()
        {
            if (onPartBrep == null) return Vector3d.Unset;
            // Uses the face under the curve, or the part's largest face when none is known.
            Surface srf = brepSurface ?? csMethods.getMaxFace(onPartBrep);
            Point3d pt = refCurve != null ? refCurve.PointAtStart : onPartBrep.GetBoundingBox(true).Center;
            srf.ClosestPoint(pt, out double u, out double v);
            Vector3d n = srf.NormalAt(u, v);
            // Probes half the thickness (at least 0.5) along the normal; if that point is not
            // inside the part, the normal points away from the material and is flipped.
            Point3d probe = srf.PointAt(u, v) + n * Math.Max(brepThickness / 2, 0.5);
            if (!onPartBrep.IsPointInside(probe, 0.1, false)) n = -n;

            // The normal is snapped to its largest component, keeping its sign; ties go to X, then
            // Y. E.g. (0.2, -0.9, 0.1) gives (0, -1, 0).
            double ax = Math.Abs(n.X), ay = Math.Abs(n.Y), az = Math.Abs(n.Z);
            if (ax >= ay && ax >= az) return new Vector3d(Math.Sign(n.X), 0, 0);
            if (ay >= az) return new Vector3d(0, Math.Sign(n.Y), 0);
            return new Vector3d(0, 0, Math.Sign(n.Z));
        }

        /// <summary>
        /// Cross section curves of a profile ("FB-8x75", ...) from its name, or from its index in profileNames.
        /// </summary>
        internal static Curve[] createSelectedCrossSection(int index, string profileText)
        {
            // The name is taken from profileNames only when the text is blank and the index is in
            // range.
            if (string.IsNullOrWhiteSpace(profileText) && index >= 0 && index < profileNames.Count)
                profileText = profileNames[index];
            double w2, h2;
            (profileType, w1, h1, w2, h2) = csStiffenerHandler.getProfileInfo(profileText);
            // The dimensions are the part after the first '-', e.g. "FB-8x75" gives "8x75", so
            // names must contain a '-'.
            string dims = profileText.Split('-')[1];
            return csStiffenerEditer.getCrossSection(profileType, dims, w1, w2, h1, h2, profileText, Settings.Default.material);
        }

        /// <summary>
        /// Copy number ys of the reference curve, moved ys * spacing across it on the part face.
        /// sweepCrvIsFiltered: the copy is off the part.
        /// </summary>
        internal static (Curve refCrvDup, bool sweepCrvIsFiltered) getSweepline(Curve refCrv, int ys)
        {
            Curve crv = refCrv.DuplicateCurve();
            // Copy 0, or any copy when spacing is 0, is the unmoved curve and is never filtered.
            if (ys == 0 || spacing == 0) return (crv, false);

            // Normal crossed with the start tangent gives a direction across the curve on the
            // face; e.g. ys 3 with spacing 600 moves the copy 1800 along it.
            Vector3d dir = Vector3d.CrossProduct(normal, refCrv.TangentAtStart);
            dir.Unitize();
            crv.Translate(dir * ys * spacing);
            Point3d mid = crv.PointAtNormalizedLength(0.5);
            // A copy counts as off the part when its midpoint is more than 0.1 from the part, and
            // always when there is no part.
            bool isOff = onPartBrep == null || onPartBrep.ClosestPoint(mid).DistanceTo(mid) > 0.1;
            return (crv, isOff);
        }

        /// <summary>
        /// The sweep line must lie on the part face the stiffener is placed on.
        /// </summary>
        internal static bool sweepLineIsValid(Curve sweepLine, Surface surface)
        {
            bool isValid = sweepLine != null && surface != null;
            if (isValid)
                foreach (double t in new double[] { 0, 0.5, 1 })
                {
                    Point3d pt = sweepLine.PointAtNormalizedLength(t);
                    surface.ClosestPoint(pt, out double u, out double v);
                    if (surface.PointAt(u, v).DistanceTo(pt) > 0.1) isValid = false;
                }
            if (!isValid) csLogger.showMB("Reference curve is not on the surface of the selected part!");
            return isValid;
        }

        /// <summary>
        /// Picks the section (plane or clone plane) on the In/Out side and moves it through the plate when needed;
        /// the stiffener editor's routine, run on this form's state.
        /// </summary>
        internal static (Curve[] cen, Curve[] left, Curve[] right, Plane inPlane) setInOutAndMove(Point3d sectionpoint, Plane plane, Plane clonePlane,
                                                                       Curve[] dupcurveCenter, Curve[] dupcurveCenter2, Curve[] dupcurveLeft,
                                                                       Curve[] dupcurveRight, Curve[] dupcurveLeft2, Curve[] dupcurveRight2)
        {
            // This form's state is copied into csStiffenerEditer's statics before its routine
            // runs, because the routine reads them from there.
            csStiffenerEditer.stiffenerInoutNumber = stiffenerInoutNumber;
            csStiffenerEditer.inOut = inout;
            csStiffenerEditer.onPartBrep = onPartBrep;
            csStiffenerEditer.brepDirectionVec = brepDirectionVec;
            csStiffenerEditer.brepThickness = brepThickness;
            var result = csStiffenerEditer.setInOutAndMove(sectionpoint, plane, clonePlane, dupcurveCenter, dupcurveCenter2,
                                                           dupcurveLeft, dupcurveRight, dupcurveLeft2, dupcurveRight2);
            // The routine's results are copied back, so the next section and later checks see the
            // updated In/Out count and side.
            stiffenerInoutNumber = csStiffenerEditer.stiffenerInoutNumber;
            movedRefIsCloser = csStiffenerEditer.movedRefIsCloser;
            return result;
        }
        #endregion
    }
}
