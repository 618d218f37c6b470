/*
 * Runs a Rhino dialog that collects one or more reference curves, an attached plate brep, a
 * profile type, start and end limits along the curve's main world axis, and end cuts. It then
 * sweeps a profile cross-section along each curve and passes the result to CmdDefinePart.
 * Selection state is kept in static fields of FormPlaceStiffeners, which the selection handlers
 * fill and the placement code reads, so curves are picked before the plate and both before Place
 * Stringers. At each section point along the rail, planes built from the plate surface normal
 * carry the section curves, and the candidate farthest from the plate becomes a sweep guide. Form
 * choices are saved to user settings when placing and restored on load.
 */
namespace TalnoLor
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Rhino;
    using Rhino.DocObjects;
    using Rhino.Commands;
    using Rhino.Geometry.Collections;
    using Rhino.Geometry.Intersect;
    using Rhino.Input;
    using Rhino.Input.Custom;
    using Rhino.Geometry;
    using TalnoLor.Logic.Handlers;
    using TalnoLor.Logic.Enums;
    using TalnoLor.Logic.Extensions;

    /// <summary>
    /// Summary description for FormPlaceStringer.
    /// </summary>
    public class FormPlaceStringer : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox cbStartCut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnSelEnd;
        private System.Windows.Forms.Button btnSelStart;
        private System.Windows.Forms.Label lblEnd;

        private System.Windows.Forms.TextBox tbEnd;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.TextBox tbStart;
        private System.Windows.Forms.ComboBox profileTypesComboBox;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.RadioButton rbIn;
        public System.Windows.Forms.RadioButton rbOut;
        /// <summary>
        /// Indicator only: AutoCheck and Enabled are off in the designer, and code ticks it once a
        /// plate brep has been picked.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Indicator only, ticked by code after a successful curve pick; selectBrep uses its state
        /// to refuse a plate pick before any curve is chosen.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button btnStfnerCrvs;
        /// <summary>
        /// Static, so the axis letter ("X", "Y" or "Z") set by setRefCrvDirAxisTexts outlives this
        /// form instance; while it is empty the start and end pickers refuse to run and
        /// positionsAreValid fills no default limits.
        /// </summary>
        private static string refCrvAxis = "";
        private System.Windows.Forms.ComboBox cbEndCut;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pbInfo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormPlaceStringer()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Icon = TalnoLor.Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// Set true just before each CmdDefinePart.defineBrep call made by the placement code and
        /// set back to false once that call returns.
        /// </summary>
        internal static bool autoDefineSrf = false;

        #region methods
        /// <summary>
        /// cleanForm runs before getProfileTypes, so refLineSelected is already false there and
        /// checkBox1 stays unticked on load; applyCache runs last so saved choices replace the
        /// designer defaults.
        /// </summary>
        private void FormPlaceStringer_Load(object sender, EventArgs e)
        {
            cleanForm();
            getProfileTypes();
            applyCache();
        }
        /// <summary>
        /// A combo index is selected only when an item's text equals the saved string exactly, so a
        /// saved value not among the items leaves the current selection as it is.
        /// </summary>
        private void applyCache()
        {
                                for (int i = 0; i < profileTypesComboBox.Items.Count; i++)
                if (profileTypesComboBox.Items[i] as string == Properties.Settings.Default.stringerFormProfileType)
                    profileTypesComboBox.SelectedIndex = i;

            // cbStartCut is matched against stringerFormEndType, which updateCache fills from
            // cbStartCut.Text, so the saved value is the last start-cut text.
            for (int i = 0; i < cbStartCut.Items.Count; i++)
                if (cbStartCut.Items[i] as string == Properties.Settings.Default.stringerFormEndType)
                    cbStartCut.SelectedIndex = i;

            // Assigning Text after the index loop wins over it, and a combo with the default
            // DropDown style also shows typed text that is not one of its items.
            cbStartCut.Text = Properties.Settings.Default.stringerFormStartCut;
            cbEndCut.Text = Properties.Settings.Default.stringerFormEndCut;

            // Any saved value other than the name of csEnum.InOut.In checks rbOut.
            if (Properties.Settings.Default.stringerFormInOut == csEnum.InOut.In.ToString())
                rbIn.Checked = true;
            else
                rbOut.Checked = true;
        }
        /// <summary>
        /// Clears the plate and reference-curve picks held in FormPlaceStiffeners statics and
        /// unticks both indicators, so a newly loaded form does not show picks from an earlier use
        /// as selected.
        /// </summary>
        private void cleanForm()
        {
            FormPlaceStiffeners.brepSelected = false;
            checkBox4.Checked = false;
            FormPlaceStiffeners.brepRef = null;

            FormPlaceStiffeners.refLineSelected = false;
            checkBox1.Checked = false;
            FormPlaceStiffeners.refCurve = null;
        }
        /// <summary>
        /// Appends each profile-type record's name and dimensions to five parallel lists in
        /// FormPlaceStiffeners, one entry per record in record order, so one index addresses all
        /// five; a missing w2 or h2 is stored as the type's default value. The lists are only
        /// appended to here.
        /// </summary>
        private void getProfileTypes()
        {
            if (FormPlaceStiffeners.refLineSelected)
                                checkBox1.Checked = true;

            List<ProfileTypes> records = DataAccessLayer.repoProfileType.GetRecords();
            foreach (var sp in records)
            {
                FormPlaceStiffeners.profileNames.Add(sp.Name);
                FormPlaceStiffeners.profileWValues.Add(sp.w);
                FormPlaceStiffeners.profileHValues.Add(sp.h);
                FormPlaceStiffeners.profileW2Values.Add(sp.w2.GetValueOrDefault());
                FormPlaceStiffeners.profileH2Values.Add(sp.h2.GetValueOrDefault());
            }
        }
        /// <summary>
        /// Lets the user pick curves in the viewport while the form is disabled. All picks go to
        /// refLines and the first one becomes refLine and refCurve, from which the axis labels are
        /// set. More than one pick sets setRefLinesManually, which makes startPlacingStringers
        /// sweep every picked curve rather than run its single refCurve loop.
        /// </summary>
        private void selectLineClick(object sender, System.EventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // Disabled so the form cannot be used during the viewport pick; the finally block
            // enables it again and brings it to the front on every path.
            this.Enabled = false;

            try
            {

                // Cleared first so a cancelled pick leaves the curves marked unselected rather
                // than keeping an earlier selection flagged.
                FormPlaceStiffeners.refLineSelected = false;
                checkBox1.Checked = false;

                GetObject go = new GetObject();
                go.SetCommandPrompt("Select Reference Line");
                go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
                // A minimum of 1 with a maximum of 0 lets the user pick any number of curves and
                // finish with Enter.
                GetResult rc = go.GetMultiple(1, 0);

                // Escape or any other non-success result ends here with the indicator cleared.
                if (go.CommandResult() != Rhino.Commands.Result.Success)
                {
                    checkBox1.Checked = false;
                    this.Enabled = true;
                    return;
                }

                checkBox1.Checked = true;
                FormPlaceStiffeners.refLineSelected = true;

                doc.Objects.UnselectAll();
                doc.Views.Redraw();

                if (go.Objects().Count() == 0)
                {
                    System.Windows.Forms.MessageBox.Show("You didn't select any reflines!", "TalnoLor");
                    this.Enabled = true;
                    this.BringToFront();
                    return;
                }

				// Number of curves picked; a count above one selects the per-curve placement path.
				int refLenIndex = go.Objects().Length;
                FormPlaceStiffeners.refLines = go.Objects();

                if (refLenIndex > 1)
                    FormPlaceStiffeners.setRefLinesManually = true;
                else
                {
                    FormPlaceStiffeners.setRefLinesManually = false;
                }

                // Only the first picked curve feeds refCurve, so the axis labels and the
                // plate-face search in selectBrep are based on that one curve.
                FormPlaceStiffeners.refLine = go.Objects()[0];
                FormPlaceStiffeners.refCurve = FormPlaceStiffeners.refLine.Curve();


                setRefCrvDirAxisTexts();
            }
            catch
            {

            }
            finally
            {
                this.Enabled = true;
                this.BringToFront();
            }
        }
        /// <summary>
        /// Chooses the signed world axis nearest in angle to refCurve's end tangent and keeps only
        /// its letter, so +X and -X both give "X". Example: an end tangent of (0.2, -0.9, 0.1) is
        /// closest to -Y (index 3), giving "Y" and the labels "Y Start" and "Y End".
        /// </summary>
        private void setRefCrvDirAxisTexts()
        {
            List<double> vecAngles = new List<double>();
            List<Vector3d> axes = new List<Vector3d>()
            {
                new Vector3d(1, 0, 0) ,
                new Vector3d(-1, 0, 0) ,
                new Vector3d(0, 1, 0) ,
                new Vector3d(0, -1, 0) ,
                new Vector3d(0, 0, 1) ,
                new Vector3d(0, 0, -1)
            };

            foreach (var axis in axes)
                vecAngles.Add(Math.Abs(Vector3d.VectorAngle(FormPlaceStiffeners.refCurve.TangentAtEnd, axis) ));

            // On a tie IndexOf returns the first equal angle, so a tangent at 45 degrees between X
            // and Y gives "X", and one between Y and Z gives "Y".
            double minValue = vecAngles.Min();
            int index = vecAngles.IndexOf(minValue);
            if (index == 0 || index == 1)
                refCrvAxis = "X";
            else if (index == 2 || index == 3)
                refCrvAxis = "Y";
            else
                refCrvAxis = "Z";

            lblStart.Text = refCrvAxis + " Start";
            lblEnd.Text = refCrvAxis + " End";
        }
        /// <summary>
        /// Requires a curve pick first, then takes the first picked brep as the plate (brepRef and
        /// onPartBrep). The face of that plate along which refCurve runs becomes brepSurface, and
        /// its normal at the curve's start point is stored as FormPlaceStiffeners.normal for the
        /// placement planes.
        /// </summary>
        private void selectBrep(object sender, System.EventArgs e)
        {
            if (!(checkBox1.Checked))
            {
                csLogger.showMB("Please select curve(s) first!");
            }
            else
            {
                this.Enabled = false;

                try
                {

                    // Reset before the pick so a cancel leaves the plate marked unselected.
                    FormPlaceStiffeners.brepSelected = false;
                    checkBox4.Checked = false;
                    Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
                    doc.Objects.UnselectAll();
                    Rhino.Input.Custom.GetObject go = new Rhino.Input.Custom.GetObject();
                    go.SetCommandPrompt("Select Attached Plate");
                    go.GeometryFilter = Rhino.DocObjects.ObjectType.Brep;
                    go.SubObjectSelect = false;
                    // A maximum of -1 ends selection as soon as one brep has been picked.
                    Rhino.Input.GetResult rc = go.GetMultiple(1, -1);

                    if (go.CommandResult() != Rhino.Commands.Result.Success)
                    {
                        checkBox4.Checked = false;
                        this.Enabled = true;
                        return;
                    }

                    checkBox4.Checked = true;
                    FormPlaceStiffeners.brepSelected = true;
                    doc.Objects.UnselectAll();
                    doc.Views.Redraw();

                    FormPlaceStiffeners.brepRef = go.Objects()[0];

                    FormPlaceStiffeners.onPartBrep = FormPlaceStiffeners.brepRef.Brep();

                    // Null when refCurve does not run along any face of the plate; the user is
                    // told and the handler ends before the normal is read.
                    FormPlaceStiffeners.brepSurface = getSweeplineFace();

	                if (FormPlaceStiffeners.brepSurface == null)
	                {
	                    System.Windows.Forms.MessageBox.Show("Selected reflines are not on brep surface", "TalnoLor");
	                    this.Enabled = true;
	                    return;
	                };


                    double u, v;
                    // The surface parameters nearest the curve's start point locate where the
                    // plate normal is sampled.
                    FormPlaceStiffeners.brepSurface.ClosestPoint(FormPlaceStiffeners.refCurve.PointAtStart, out u, out v);
                    FormPlaceStiffeners.normal = FormPlaceStiffeners.brepSurface.NormalAt(u, v);

                    writelabels();

                }
                catch
                {

                }
                finally
                {
                    this.Enabled = true;
                    this.BringToFront();
                }
            }
        }
        /// <summary>
        /// Walks the plate's faces in order and returns the first face whose first intersection
        /// event with refCurve is an overlap, meaning the curve runs along the face within 0.1
        /// rather than only crossing it at points. Returns null when no face qualifies; onPartBrep
        /// and refCurve must both be set before the call.
        /// </summary>
        public static Surface getSweeplineFace()
        {
            Rhino.RhinoDoc doc = RhinoDoc.ActiveDoc;

            BrepFaceList faces = FormPlaceStiffeners.onPartBrep.Faces;
            foreach(var face in faces)
            {
                CurveIntersections cis = Intersection.CurveSurface(FormPlaceStiffeners.refCurve, face, 0.1, 0.1);
                if (cis.Count > 0)
                {
                    if (cis[0].IsOverlap)
                    {
                        return face;
                    }
                }

            }

            return null;

        }
        public void writelabels()
        {
            // The start tangent gives the plane's X axis and the plate normal its second
            // direction, which the Plane constructor makes perpendicular to X.
            Plane plane = new Plane(FormPlaceStiffeners.refCurve.PointAtStart, FormPlaceStiffeners.refCurve.TangentAtStart, FormPlaceStiffeners.normal);

            VectorBul decompose = new VectorBul();

            decompose.decompose(plane, null);

            csEnum.Throw v = decompose.decompose(plane, null)[0];
            csEnum.Throw vd = decompose.decompose(plane, null)[1];

        }
        /// <summary>
        /// Sets the start limit from a picked brep: the point on it closest to a far point on the
        /// positive side of the axis has nearly the brep's largest coordinate, which is the side of
        /// a start part facing the stringer range. Example: a part spanning X 4990 to 5010 gives
        /// 5010.
        /// </summary>
        private void btnSelStart_Click(object sender, EventArgs e)
        {
            // refCrvAxis stays empty until a reference curve has been picked.
            if (refCrvAxis == "")
                csLogger.showMB("Please select reference line(s) first!");
            else
            {
                ObjRef objref;
                Result rc = RhinoGet.GetOneObject("Select start part", false, Rhino.DocObjects.ObjectType.Brep, out objref);
                if (rc != Result.Success)
                    return;
                Brep brep = objref.Brep();

                double coordinate = 0;
                if (refCrvAxis == "X")
                    coordinate = brep.ClosestPoint(new Point3d() { Y = 0, Z = 0, X = 9999999d }).X;
                else if (refCrvAxis == "Y")
                    coordinate = brep.ClosestPoint(new Point3d() { X = 0, Z = 0, Y = 9999999d }).Y;
                else if (refCrvAxis == "Z")
                    coordinate = brep.ClosestPoint(new Point3d() { X = 0, Y = 0, Z = 9999999d }).Z;

                // Written with the invariant culture so positionsAreValid and
                // startPlacingStringers, which parse with the invariant culture, read the same
                // number whatever the user's locale.
                tbStart.Text = coordinate.ToString(CultureInfo.InvariantCulture);

            }
        }

        /// <summary>
        /// Mirrors btnSelStart_Click with a far point on the negative side, giving nearly the
        /// brep's lowest coordinate, the side of an end part facing back toward the range. Example:
        /// a part spanning X 9990 to 10010 gives 9990.
        /// </summary>
        private void btnSelEnd_Click(object sender, EventArgs e)
        {
            if (refCrvAxis == "")
                csLogger.showMB("Please select reference line(s) first!");
            else
            {
                ObjRef objref;
                Result rc = RhinoGet.GetOneObject("Select end part", false, Rhino.DocObjects.ObjectType.Brep, out objref);
                if (rc != Result.Success)
                    return;
                Brep brep = objref.Brep();

                double coordinate = 0;
                if (refCrvAxis == "X")
                    coordinate = brep.ClosestPoint(new Point3d() { Y = 0, Z = 0, X = -9999999d }).X;
                else if (refCrvAxis == "Y")
                    coordinate = brep.ClosestPoint(new Point3d() { X = 0, Z = 0, Y = -9999999d }).Y;
                else if (refCrvAxis == "Z")
                    coordinate = brep.ClosestPoint(new Point3d() { X = 0, Y = 0, Z = -9999999d }).Z;

                tbEnd.Text = coordinate.ToString(CultureInfo.InvariantCulture);

            }
        }
        /// <summary>
        /// Fills an empty start box with the smaller end coordinate of refCurve along refCrvAxis
        /// and an empty end box with the larger, then parses both. Returns true only when both
        /// parse and end is strictly greater than start. Example: axis "Y" with curve ends at
        /// Y=1200 and Y=300 fills 300 and 1200 and passes; 1200 typed into both boxes fails.
        /// </summary>
        private bool positionsAreValid()
        {
                        // With refCrvAxis empty none of these branches run, the box stays empty,
                        // and the parse below fails.
                        if (tbStart.Text == "")
            {
                if (refCrvAxis == "X")
                {
                    if (FormPlaceStiffeners.refCurve.PointAtStart.X < FormPlaceStiffeners.refCurve.PointAtEnd.X)
                        tbStart.Text = FormPlaceStiffeners.refCurve.PointAtStart.X.ToString(CultureInfo.InvariantCulture);
                    else
                        tbStart.Text = FormPlaceStiffeners.refCurve.PointAtEnd.X.ToString(CultureInfo.InvariantCulture);
                }
                else if (refCrvAxis == "Y")
                {
                    if (FormPlaceStiffeners.refCurve.PointAtStart.Y < FormPlaceStiffeners.refCurve.PointAtEnd.Y)
                        tbStart.Text = FormPlaceStiffeners.refCurve.PointAtStart.Y.ToString(CultureInfo.InvariantCulture);
                    else
                        tbStart.Text = FormPlaceStiffeners.refCurve.PointAtEnd.Y.ToString(CultureInfo.InvariantCulture);
                }
                else if (refCrvAxis == "Z")
                {
                    if (FormPlaceStiffeners.refCurve.PointAtStart.Z < FormPlaceStiffeners.refCurve.PointAtEnd.Z)
                        tbStart.Text = FormPlaceStiffeners.refCurve.PointAtStart.Z.ToString(CultureInfo.InvariantCulture);
                    else
                        tbStart.Text = FormPlaceStiffeners.refCurve.PointAtEnd.Z.ToString(CultureInfo.InvariantCulture);
                }
            }
            if (tbEnd.Text == "")
            {
                if (refCrvAxis == "X")
                {
                    if (FormPlaceStiffeners.refCurve.PointAtStart.X > FormPlaceStiffeners.refCurve.PointAtEnd.X)
                        tbEnd.Text = FormPlaceStiffeners.refCurve.PointAtStart.X.ToString(CultureInfo.InvariantCulture);
                    else
                        tbEnd.Text = FormPlaceStiffeners.refCurve.PointAtEnd.X.ToString(CultureInfo.InvariantCulture);
                }
                else if (refCrvAxis == "Y")
                {
                    if (FormPlaceStiffeners.refCurve.PointAtStart.Y > FormPlaceStiffeners.refCurve.PointAtEnd.Y)
                        tbEnd.Text = FormPlaceStiffeners.refCurve.PointAtStart.Y.ToString(CultureInfo.InvariantCulture);
                    else
                        tbEnd.Text = FormPlaceStiffeners.refCurve.PointAtEnd.Y.ToString(CultureInfo.InvariantCulture);
                }
                else if (refCrvAxis == "Z")
                {
                    if (FormPlaceStiffeners.refCurve.PointAtStart.Z > FormPlaceStiffeners.refCurve.PointAtEnd.Z)
                        tbEnd.Text = FormPlaceStiffeners.refCurve.PointAtStart.Z.ToString(CultureInfo.InvariantCulture);
                    else
                        tbEnd.Text = FormPlaceStiffeners.refCurve.PointAtEnd.Z.ToString(CultureInfo.InvariantCulture);
                }
            }
            double s, e;
            // Float with AllowThousands is also what double.Parse uses by default, so the later
            // parses in startPlacingStringers succeed whenever these did.
            if (!double.TryParse(tbStart.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out s) ||
                !double.TryParse(tbEnd.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out e))
                return false;

            if (e <= s)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Saves the form choices, checks the limits and builds the cross-section. With several
        /// picked curves it hands off to placeStringersOnSelectedLines; otherwise it loops ys from
        /// yStart to yEnd over refCurve. In each case the swept brep is added, end-cut, passed to
        /// CmdDefinePart.defineBrep and then deleted.
        /// </summary>
        private void startPlacingStringers(object sender, EventArgs e) {
            // Saved before validation, so the choices persist even when placement is refused.
            updateCache();

            Rhino.RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (!positionsAreValid())
            {
                csLogger.showMB("Please check start & end positions!");
                return;
            }

            FormPlaceStiffeners.controlBrepAndRefCurve();

            FormPlaceStiffeners.inout = rbIn.Checked ? csEnum.InOut.In : csEnum.InOut.Out;
            // setMaterial reads brepRef, so a plate must have been picked before this point.
            setMaterial();

            // The typed text is passed along with the index, so a profile name not among the items
            // still reaches createSelectedCrossSection.
            Curve[] crossSectionCrv = FormPlaceStiffeners.createSelectedCrossSection(profileTypesComboBox.SelectedIndex,
                                                                                      profileTypesComboBox.Text);
            // With yStart 0 and yEnd 1 the loop below runs exactly once, for ys = 0.
            FormPlaceStiffeners.yStart = 0;
            FormPlaceStiffeners.yEnd = 1;
            FormPlaceStiffeners.spacing = 100;

            // Same culture and number styles as the successful TryParse in positionsAreValid, so
            // these parses succeed.
            double startPos = double.Parse(tbStart.Text, CultureInfo.InvariantCulture);
            double endPos = double.Parse(tbEnd.Text, CultureInfo.InvariantCulture);
            string profileText = profileTypesComboBox.Text;
            string startCut = cbStartCut.Text;
            string endCut = cbEndCut.Text;

            if (FormPlaceStiffeners.setRefLinesManually)
                placeStringersOnSelectedLines(crossSectionCrv, startPos, endPos, profileText, startCut, endCut);
            else
                for (int ys = FormPlaceStiffeners.yStart; ys < FormPlaceStiffeners.yEnd; ys++)
                {
                    // Per-stringer state in FormPlaceStiffeners is reset before each stringer is
                    // built.
                    FormPlaceStiffeners.movedRefIsCloser = "not set";
                    FormPlaceStiffeners.stiffenerInoutNumber = 0;

                    // Working on copies keeps refCurve and the shared cross-section unchanged
                    // between passes.
                    Rhino.Geometry.Curve refCrvDup = FormPlaceStiffeners.refCurve.DuplicateCurve();
                    Rhino.Geometry.Curve[] crossSecDup = crossSectionCrv.Duplicate();
                    

                    bool sweepCrvIsFiltered = false;
                    // PLACE STIFFS ON THEIR REF LINES ACCORDING TO START AND END
                    (refCrvDup, sweepCrvIsFiltered) = FormPlaceStiffeners.getSweepline(refCrvDup, ys);
                    if (sweepCrvIsFiltered) continue;//out of range start and end


                    Rhino.Geometry.Curve sweeplineCrv = refCrvDup;

                    // An invalid rail ends the whole handler, so the redraw and Hide at the end
                    // are skipped.
                    if (!FormPlaceStiffeners.sweepLineIsValid(sweeplineCrv, FormPlaceStiffeners.brepSurface))
                        return;
                    

                    // About one section per 1000 units of rail, with at least 2. Convert.ToInt32
                    // rounds to nearest with ties to even: 3400 gives 3, 2500 gives 2, and 1200
                    // rounds to 1 and is raised to 2.
                    int intervals;
                    if (Convert.ToInt32(sweeplineCrv.GetLength()/1000) < 2) 
                    {
                        intervals = 2;
                    }
                    else
                    {
                        intervals = Convert.ToInt32(sweeplineCrv.GetLength() / 1000);
                    }
                    Point3d[] divisionPoints;
                    // With ends included there are intervals + 1 parameters and points, the first
                    // and last at the rail ends; GetPerpendicularFrames returns one frame per
                    // parameter, which the loop reads by count.
                    double[] pts = sweeplineCrv.DivideByCount(intervals, true, out divisionPoints );
                    Plane[] perpPlanes = sweeplineCrv.GetPerpendicularFrames(pts);
                    // Flipped here and flipped back once the brep has been added, so code called
                    // in between, such as setInOutAndMove, sees the plate with its face
                    // orientation reversed; distances in getStringerThrowResult are the same
                    // either way.
                    FormPlaceStiffeners.onPartBrep.Flip();

                    Rhino.Geometry.Surface refSrfDup = FormPlaceStiffeners.brepSurface;

                    
                    List<Rhino.Geometry.Curve> guides = new List<Curve>();
                    List<Rhino.Geometry.Plane> stringerPlanes = new List<Plane>();
                    int count = 0;

                    // One set of section curves per division point, with count tracking the
                    // matching frame in perpPlanes.
                    foreach (Point3d sectionPoint in divisionPoints)
                    {
                        // New initial curves are requested from the shared cross-section for every
                        // point, so each section has its own curves to transform.
                        var cs = csStiffenerHandler.getInitialCurves(crossSecDup, FormPlaceStiffeners.w1, 0);
                        Curve[] initialC = cs.Item1;
                        Curve[] initialL = cs.Item2;
                        Curve[] iniMovD = cs.Item3;
                        Curve[] childMD = cs.Item4;
                        Curve[] iniMovT = cs.Item5;
                        Curve[] childMT = cs.Item6;

                        (var newInitialPlane, var newClonePlane) = getStringerTransformPlanes(refSrfDup,
                                                                                      sectionPoint,
                                                                                      perpPlanes[count]);
                        
                        csStiffenerHandler.transformCurves(newInitialPlane, newClonePlane, initialC, initialL, iniMovD, childMD, iniMovT, childMT);


                        (var cen, var left, var right, var inPlane) = FormPlaceStiffeners.setInOutAndMove(
                                                                                                sectionPoint,
                                                                                                newInitialPlane,
                                                                                                newClonePlane,
                                                                                                initialC, childMD, initialL,
                                                                                                iniMovD, childMT, iniMovT);
                        // Only the first and last of these frames are used, as the start and end
                        // section planes for endTypeUpdate.
                        stringerPlanes.Add(inPlane);

                        // Of the centre, left and right placements, the one whose section lies
                        // farthest from the plate becomes this point's guides.
                        var crvArr = getStringerThrowResult(cen, left, right);
                        guides.AddRange(crvArr);
                        count += 1;

                    }
                    var sweep = new SweepOneRail();
                    sweep.AngleToleranceRadians = doc.ModelAngleToleranceRadians;
                    sweep.SweepTolerance = 0.1;
                    Brep[] breps = sweep.PerformSweep(sweeplineCrv, guides);

                    // When the rail sweep produces nothing, a box-profile brep is built from the
                    // rail and the first two guide curves.
                    if (breps.Length == 0)
                        breps = csProfileHandler.GetBoxProfileBrep(sweeplineCrv, guides.Take(2).ToArray());
            
    
                    if (breps.Count() > 1)
                        breps = Rhino.Geometry.Brep.JoinBreps(breps, 0.1);
                    // Starts as Guid.Empty; after the loop it holds the id of the last brep added,
                    // which is the one end-cut, defined and deleted below.
                    Guid newid = new Guid();
                    foreach (var brp in breps)
                    {
                        // Profiles whose text starts with "BP" are added open; all others have
                        // their planar end holes capped at 0.1 tolerance.
                        var newBrep = profileText.StartsWith("BP") ? brp : brp.CapPlanarHoles(0.1);
                        newid = doc.Objects.AddBrep(newBrep);
                    }

                    // No brep at all reports the failure and leaves the loop.
                    if (breps.Count() == 0)
                    {
                        csLogger.showMB("Failed to place stiffener!");
                        break;
                    }

                    FormPlaceStiffeners.onPartBrep.Flip();

                    csStiffenerHandler.endTypeUpdate(newid, stringerPlanes.First(), stringerPlanes.Last(), startCut, endCut, FormPlaceStiffeners.w1,
                                                        FormPlaceStiffeners.h1, FormPlaceStiffeners.refCurve,
                                                        FormPlaceStiffeners.refCrvAxis, 0, 0, 0, null);


                    // CmdDefinePart gets a fresh id map and a one-item allBreps list at index 0,
                    // and autoDefCrvOri is saved as true, before defineBrep runs.
                    CmdDefinePart.RawPartAndCreateParts = new Dictionary<Guid, Guid>();
                    Properties.Settings.Default.autoDefCrvOri = true;
                    Properties.Settings.Default.Save();
                    autoDefineSrf = true;


                    CmdDefinePart.allBreps = new ObjRef[] { new ObjRef(newid) };
                    CmdDefinePart.brepIndex = 0;

                    try
                    {

                        CmdDefinePart.defineBrep(new ObjRef(newid), "", "", "");
                        // The swept brep is deleted after defineBrep has run, so it does not
                        // itself stay in the document.
                        doc.Objects.Delete(new ObjRef(newid), true, true);


                        autoDefineSrf =
                            false;
                    }
                    catch
                    {
                    };
                    // Reached even when defineBrep throws, because the empty catch above absorbs
                    // the exception.
                    Properties.Settings.Default.autoDefCrvOri = false;
                    Properties.Settings.Default.Save();

                }

            doc.Views.Redraw();

            this.BringToFront();
            // Hidden rather than closed, so this form instance stays alive.
            this.Hide();
        }
        /// <summary>
        /// Copies the plate object's "Material" user string into saved settings, where later code
        /// can read it; requires brepRef to be set.
        /// </summary>
        private void setMaterial()
        {
            var brep = FormPlaceStiffeners.brepRef.Object();
            string material = brep.Attributes.GetUserString("Material");
            Properties.Settings.Default.material = material;
            Properties.Settings.Default.Save();

        }
        /// <summary>
        /// Saves the current combo texts and In/Out choice; stringerFormEndType and
        /// stringerFormStartCut both receive cbStartCut.Text, and applyCache reads both back into
        /// cbStartCut.
        /// </summary>
        private void updateCache()
        {
            Properties.Settings.Default.stringerFormProfileType = profileTypesComboBox.Text;
            Properties.Settings.Default.stringerFormEndType = cbStartCut.Text;
            Properties.Settings.Default.stringerFormStartCut = cbStartCut.Text;
            Properties.Settings.Default.stringerFormEndCut = cbEndCut.Text;
            Properties.Settings.Default.stringerFormInOut = rbIn.Checked ? "In" : "Out";
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Multi-curve form of the placement loop. Each picked curve is cut to the start/end range
        /// along refCrvAxis, stored as refCurve, and swept with guides chosen at each section
        /// point. The result is end-cut, passed through CmdDefinePart and removed. Section points
        /// and frames come from getPerpPlanes rather than the 1000-unit division of the
        /// single-curve path.
        /// </summary>
        private void placeStringersOnSelectedLines(Curve[] crossSectionCrv, double startPos, double endPos, string profileText, string startCut, string endCut)
        {
            Rhino.RhinoDoc doc = RhinoDoc.ActiveDoc;            
            foreach (var refPart in FormPlaceStiffeners.refLines)
            {
                FormPlaceStiffeners.movedRefIsCloser = "not set";
                FormPlaceStiffeners.stiffenerInoutNumber = 0;

                Rhino.Geometry.Curve[] crossSecDup = crossSectionCrv.Duplicate();
            
                    Rhino.Geometry.Curve refCrvDup = refPart.Curve().DuplicateCurve();


                // refCurve is overwritten with the trimmed copy so endTypeUpdate below gets this
                // stringer's curve rather than the first pick.
                refCrvDup = csStiffenerHandler.getPosFilteredSweepCurve(refCrvDup, refCrvAxis, startPos, endPos);
                FormPlaceStiffeners.refCurve = refCrvDup;

                    Rhino.Geometry.Curve sweeplineCrv = refCrvDup;

	                // An invalid rail returns at once, so any later picked curves are not placed.
	                if (!FormPlaceStiffeners.sweepLineIsValid(sweeplineCrv, FormPlaceStiffeners.brepSurface))
	                    return;

                    

                    (Plane[] perpPlanes, Point3d[] divisionPoints) = csStiffenerHandler.getPerpPlanes(sweeplineCrv);
                    
                    FormPlaceStiffeners.onPartBrep.Flip();

                    
                    List<Rhino.Geometry.Curve> guides = new List<Curve>();
                    List<Rhino.Geometry.Plane> stringerPlanes = new List<Plane>();
                    int count = 0;

                    foreach (Point3d sectionPoint in divisionPoints)
                    {
                        var cs = csStiffenerHandler.getInitialCurves(crossSecDup, FormPlaceStiffeners.w1, 0);
                        Curve[] initialC = cs.Item1;
                        Curve[] initialL = cs.Item2;
                        Curve[] iniMovD = cs.Item3;
                        Curve[] childMD = cs.Item4;
                        Curve[] iniMovT = cs.Item5;
                        Curve[] childMT = cs.Item6;

                        // Stringers
                        (var newInitialPlane, var newClonePlane) = getStringerTransformPlanes(FormPlaceStiffeners.brepSurface,
                                                                                      sectionPoint,
                                                                                      perpPlanes[count]);


                        
                        csStiffenerHandler.transformCurves(newInitialPlane, newClonePlane, initialC, initialL, iniMovD, childMD, iniMovT, childMT);

                    
                        (var cen, var left, var right, var inPlane) = FormPlaceStiffeners.setInOutAndMove(
                                                        sectionPoint,
                                                        newInitialPlane,
                                                        newClonePlane,
                                                        initialC, childMD, initialL, iniMovD, childMT, iniMovT);
                        count += 1;
                        guides.AddRange(getStringerThrowResult(cen, left, right));
                        stringerPlanes.Add(inPlane);
                    }                    

                    var sweep = new SweepOneRail();

                    sweep.AngleToleranceRadians = RhinoDoc.ActiveDoc.ModelAngleToleranceRadians;
                    sweep.SweepTolerance = 0.1;
                    Brep[] breps = sweep.PerformSweep(sweeplineCrv, guides);
                    if (breps.Length == 0)
                        breps = csProfileHandler.GetBoxProfileBrep(sweeplineCrv, guides.Take(2).ToArray());

                    // Several sweep pieces are joined at 0.1 tolerance before being added.
                    if (breps.Count() > 1)
                        breps = Rhino.Geometry.Brep.JoinBreps(breps, 0.1);
                    Guid newid = new Guid();
                    foreach (var brp in breps)
                    {
                        var newBrep = profileText.StartsWith("BP") ? brp : brp.CapPlanarHoles(0.1);
                        newid = doc.Objects.AddBrep(newBrep);
                    }

                    FormPlaceStiffeners.onPartBrep.Flip();

                    csStiffenerHandler.endTypeUpdate(newid, stringerPlanes.First(), stringerPlanes.Last(), startCut, endCut, FormPlaceStiffeners.w1,
                                                        FormPlaceStiffeners.h1, FormPlaceStiffeners.refCurve,
                                                        FormPlaceStiffeners.refCrvAxis, 0, 0, 0, null);


                    CmdDefinePart.RawPartAndCreateParts = new Dictionary<Guid, Guid>();
                Properties.Settings.Default.autoDefCrvOri = true;
                Properties.Settings.Default.Save();

                CmdDefinePart.allBreps = new ObjRef[] { new ObjRef(newid) };
                    CmdDefinePart.brepIndex = 0;
                    autoDefineSrf = true;
                    // autoDefineSrf is true only while defineBrep runs for this stringer.
                    CmdDefinePart.defineBrep(new ObjRef(newid), "", "", "");
                    doc.Objects.Delete(new ObjRef(newid), true, true);
                    autoDefineSrf = false;
                Properties.Settings.Default.autoDefCrvOri = false;
                Properties.Settings.Default.Save();

            }
        }
        /// <summary>
        /// Compares three candidate section sets by the area centroid of each set's first curve, so
        /// that curve must be closed and planar. Each centroid's distance to its closest point on
        /// the plate is measured, and the set farthest from the plate is returned. Ties go to
        /// centre, then left: distances 5, 12, 12 return leftC.
        /// </summary>
        internal static Curve[] getStringerThrowResult(Curve[] centerC, Curve[] leftC, Curve[] rightC)
        {
            double tol = 0.1;
            Point3d cPt = AreaMassProperties.Compute(centerC[0], tol).Centroid;
            Point3d lPt = AreaMassProperties.Compute(leftC[0], tol).Centroid;
            Point3d rPt = AreaMassProperties.Compute(rightC[0], tol).Centroid;

            double cenDist = FormPlaceStiffeners.onPartBrep.ClosestPoint(cPt).DistanceTo(cPt);
            double leftDist = FormPlaceStiffeners.onPartBrep.ClosestPoint(lPt).DistanceTo(lPt);
            double rightDist = FormPlaceStiffeners.onPartBrep.ClosestPoint(rPt).DistanceTo(rPt);

            double[] dists = { cenDist, leftDist, rightDist };

            if (dists.Max() == cenDist)
                return centerC;
            else if (dists.Max() == leftDist)
                return leftC;
            else if (dists.Max() == rightDist)
                return rightC;
            else
                return centerC;
        }
        /// <summary>
        /// Builds the two orientation planes for one section point. The surface normal at the
        /// nearest parameter, after controlPtDist may adjust u, v and brepSurface, makes a plane at
        /// the point. That plane is aligned with the rail's perpendicular frame, flipped, and
        /// turned about its former Y axis by 90 and 270 degrees, giving initial and clone planes
        /// half a turn apart. rotateWRTWaterLine then gives both the same in-plane correction.
        /// </summary>
        internal static (Plane, Plane) getStringerTransformPlanes(Surface surface,
                                                                    Point3d sectionpoint, 
                                                                    Plane perpPlane)
        {
            double u, v;
            // Parameters of the surface point nearest the section point; the normal below is read
            // there.
            surface.ClosestPoint(sectionpoint, out u, out v);
            (u, v) = csStiffenerHandler.controlPtDist(u, v, sectionpoint, ref FormPlaceStiffeners.brepSurface, FormPlaceStiffeners.onPartBrep);
            // get surface 
            if (FormPlaceStiffeners.brepSurface != null)
                surface = FormPlaceStiffeners.brepSurface;

            // get plane

            Plane plane;
            surface.FrameAt(u, v, out plane);
            // get normal

            Vector3d normal = surface.NormalAt(u, v);

            // Plane(origin, normal) makes the surface normal the Z axis; AlignPlane then gets the
            // rail frame's Z axis, which for a perpendicular frame is the rail tangent.
            plane = new Plane(sectionpoint, normal);
            // align according to line
            plane = csMethods.AlignPlane(plane, perpPlane.ZAxis);

            
            // Taken before Flip, which swaps X and Y and reverses Z, so this axis is the flipped
            // plane's X axis.
            Vector3d axis = plane.YAxis;

            plane.Flip();
            Plane clonePlane = plane.Clone();
            // Turns of 1.5π and 0.5π about the same axis through the section point leave the clone
            // and initial planes facing opposite ways.
            clonePlane.Rotate(Math.PI*1.5, axis, sectionpoint);
            plane.Rotate(Math.PI * 0.5, axis, sectionpoint);
            (plane, clonePlane) = rotateWRTWaterLine(plane, clonePlane);
            return (plane, clonePlane);
        }

        /// <summary>
        /// Finds which of world +Y, -Y, +Z and -Z the plane's Y axis is closest to in angle, then
        /// turns both planes about the plane's Z axis by that angle. The sign comes from a trial
        /// turn of half the angle. Example: Y axis 30 degrees from +Z, and a +15 degree trial gives
        /// 15, so the turn is +30, bringing Y onto +Z when +Z lies in the plane.
        /// </summary>
        private static (Plane, Plane) rotateWRTWaterLine(Plane plane, Plane clonePlane)
        {
            double yx = Vector3d.VectorAngle(plane.YAxis, Vector3d.YAxis);
            double ynx = Vector3d.VectorAngle(plane.YAxis, -Vector3d.YAxis);
            double yz = Vector3d.VectorAngle(plane.YAxis, Vector3d.ZAxis);
            double ynz = Vector3d.VectorAngle(plane.YAxis, -Vector3d.ZAxis);

            double[] angles = { yx, ynx, yz, ynz };
            double rotation = 0;
            var movedPlane = new Plane(plane);
            // Equal minima go to the first matching branch, in the order +Y, -Y, +Z, -Z.
            if (angles.Min() == yx)
            {
                movedPlane.Rotate(yx / 2, movedPlane.ZAxis);
                double calculatedAng = Vector3d.VectorAngle(movedPlane.YAxis, Vector3d.YAxis);
                if (calculatedAng < yx)
                    rotation = yx;
                else
                    rotation = -yx;
            
            }
            else if (angles.Min() == ynx)
            {
                movedPlane.Rotate(ynx / 2, movedPlane.ZAxis);
                double calculatedAng = Vector3d.VectorAngle(movedPlane.YAxis, -Vector3d.YAxis);
                if (calculatedAng < ynx)
                    rotation = ynx;
                else
                    rotation = -ynx;
            }
            else if (angles.Min() == yz)
            {
                movedPlane.Rotate(yz / 2, movedPlane.ZAxis);
                double calculatedAng = Vector3d.VectorAngle(movedPlane.YAxis, Vector3d.ZAxis);
                if (calculatedAng < yz)
                    rotation = yz;
                else
                    rotation = -yz;
            }
            else if (angles.Min() == ynz)
            {
                movedPlane.Rotate(ynz / 2, movedPlane.ZAxis);
                double calculatedAng = Vector3d.VectorAngle(movedPlane.YAxis, -Vector3d.ZAxis);
                if (calculatedAng < ynz)
                    rotation = ynz;
                else
                    rotation = -ynz;
            }
            // A turn about the plane's own Z axis leaves that axis unchanged, so the clone turns
            // about the same axis through its own origin.
            plane.Rotate(rotation, plane.ZAxis);
            clonePlane.Rotate(rotation, plane.ZAxis);
            return (plane,clonePlane);
            
        }


        #endregion
        private void label1_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Opens the user manual by starting a browser process with the manual's address as its
        /// argument.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        /// <summary>
        /// Attaches the "User Manual" tooltip text to pbInfo each time the pointer hovers over it.
        /// </summary>
        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolTip t = new System.Windows.Forms.ToolTip();
            t.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbStartCut = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSelEnd = new System.Windows.Forms.Button();
            this.btnSelStart = new System.Windows.Forms.Button();
            this.lblEnd = new System.Windows.Forms.Label();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.profileTypesComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbIn = new System.Windows.Forms.RadioButton();
            this.rbOut = new System.Windows.Forms.RadioButton();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnStfnerCrvs = new System.Windows.Forms.Button();
            this.cbEndCut = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // cbStartCut
            // 
            this.cbStartCut.FormattingEnabled = true;
            this.cbStartCut.Items.AddRange(new object[] {
            "Snipe End",
            "FB Snipe End",
            "Snipe End Type2",
            "FB Snipe End Type2",
            "None"});
            this.cbStartCut.Location = new System.Drawing.Point(94, 270);
            this.cbStartCut.Margin = new System.Windows.Forms.Padding(2);
            this.cbStartCut.Name = "cbStartCut";
            this.cbStartCut.Size = new System.Drawing.Size(168, 21);
            this.cbStartCut.TabIndex = 47;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 273);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 46;
            this.label2.Text = "Start Cut : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(99, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 45;
            this.pictureBox1.TabStop = false;
            // 
            // btnSelEnd
            // 
            this.btnSelEnd.Location = new System.Drawing.Point(160, 186);
            this.btnSelEnd.Margin = new System.Windows.Forms.Padding(2);
            this.btnSelEnd.Name = "btnSelEnd";
            this.btnSelEnd.Size = new System.Drawing.Size(69, 19);
            this.btnSelEnd.TabIndex = 44;
            this.btnSelEnd.Text = "select";
            this.btnSelEnd.UseVisualStyleBackColor = true;
            this.btnSelEnd.Click += new System.EventHandler(this.btnSelEnd_Click);
            // 
            // btnSelStart
            // 
            this.btnSelStart.Location = new System.Drawing.Point(160, 160);
            this.btnSelStart.Margin = new System.Windows.Forms.Padding(2);
            this.btnSelStart.Name = "btnSelStart";
            this.btnSelStart.Size = new System.Drawing.Size(69, 19);
            this.btnSelStart.TabIndex = 43;
            this.btnSelStart.Text = "select";
            this.btnSelStart.UseVisualStyleBackColor = true;
            this.btnSelStart.Click += new System.EventHandler(this.btnSelStart_Click);
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(34, 189);
            this.lblEnd.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(41, 13);
            this.lblEnd.TabIndex = 42;
            this.lblEnd.Text = "- End : ";
            // 
            // tbEnd
            // 
            this.tbEnd.Location = new System.Drawing.Point(80, 186);
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.Size = new System.Drawing.Size(74, 20);
            this.tbEnd.TabIndex = 41;
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(31, 163);
            this.lblStart.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(44, 13);
            this.lblStart.TabIndex = 40;
            this.lblStart.Text = "- Start : ";
            // 
            // tbStart
            // 
            this.tbStart.Location = new System.Drawing.Point(80, 160);
            this.tbStart.Name = "tbStart";
            this.tbStart.Size = new System.Drawing.Size(74, 20);
            this.tbStart.TabIndex = 39;
            // 
            // profileTypesComboBox
            // 
            this.profileTypesComboBox.FormattingEnabled = true;
            this.profileTypesComboBox.Items.AddRange(new object[] {
            "FB-5x50",
            "FB-8x75",
            "FB-8x120",
            "FB-6x200",
            "FB-6x60"});
            this.profileTypesComboBox.Location = new System.Drawing.Point(28, 241);
            this.profileTypesComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.profileTypesComboBox.Name = "profileTypesComboBox";
            this.profileTypesComboBox.Size = new System.Drawing.Size(234, 21);
            this.profileTypesComboBox.TabIndex = 38;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbIn);
            this.groupBox1.Controls.Add(this.rbOut);
            this.groupBox1.Location = new System.Drawing.Point(27, 328);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(232, 47);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "In-Out";
            // 
            // rbIn
            // 
            this.rbIn.AutoSize = true;
            this.rbIn.Checked = true;
            this.rbIn.Location = new System.Drawing.Point(53, 17);
            this.rbIn.Margin = new System.Windows.Forms.Padding(2);
            this.rbIn.Name = "rbIn";
            this.rbIn.Size = new System.Drawing.Size(34, 17);
            this.rbIn.TabIndex = 9;
            this.rbIn.TabStop = true;
            this.rbIn.Text = "In";
            this.rbIn.UseVisualStyleBackColor = true;
            // 
            // rbOut
            // 
            this.rbOut.AutoSize = true;
            this.rbOut.Location = new System.Drawing.Point(116, 17);
            this.rbOut.Margin = new System.Windows.Forms.Padding(2);
            this.rbOut.Name = "rbOut";
            this.rbOut.Size = new System.Drawing.Size(42, 17);
            this.rbOut.TabIndex = 10;
            this.rbOut.Text = "Out";
            this.rbOut.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            this.checkBox4.AutoCheck = false;
            this.checkBox4.AutoSize = true;
            this.checkBox4.Enabled = false;
            this.checkBox4.Location = new System.Drawing.Point(193, 134);
            this.checkBox4.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(66, 17);
            this.checkBox4.TabIndex = 35;
            this.checkBox4.Text = "selected";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(31, 131);
            this.button3.Margin = new System.Windows.Forms.Padding(2);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(158, 23);
            this.button3.TabIndex = 34;
            this.button3.Text = "Select Attached Plate";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.selectBrep);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(80, 379);
            this.button2.Margin = new System.Windows.Forms.Padding(2);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(122, 23);
            this.button2.TabIndex = 33;
            this.button2.Text = "Place Stringers";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.startPlacingStringers);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 224);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 13);
            this.label1.TabIndex = 32;
            this.label1.Text = "Select or Enter Profile Type :";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoCheck = false;
            this.checkBox1.AutoSize = true;
            this.checkBox1.Enabled = false;
            this.checkBox1.Location = new System.Drawing.Point(193, 107);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(66, 17);
            this.checkBox1.TabIndex = 31;
            this.checkBox1.Text = "selected";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnStfnerCrvs
            // 
            this.btnStfnerCrvs.Location = new System.Drawing.Point(31, 104);
            this.btnStfnerCrvs.Margin = new System.Windows.Forms.Padding(2);
            this.btnStfnerCrvs.Name = "btnStfnerCrvs";
            this.btnStfnerCrvs.Size = new System.Drawing.Size(158, 23);
            this.btnStfnerCrvs.TabIndex = 30;
            this.btnStfnerCrvs.Text = "Select Stringer Curve(s)";
            this.btnStfnerCrvs.UseVisualStyleBackColor = true;
            this.btnStfnerCrvs.Click += new System.EventHandler(this.selectLineClick);
            // 
            // cbEndCut
            // 
            this.cbEndCut.FormattingEnabled = true;
            this.cbEndCut.Items.AddRange(new object[] {
            "Snipe End",
            "FB Snipe End",
            "Snipe End Type2",
            "FB Snipe End Type2",
            "None"});
            this.cbEndCut.Location = new System.Drawing.Point(94, 295);
            this.cbEndCut.Margin = new System.Windows.Forms.Padding(2);
            this.cbEndCut.Name = "cbEndCut";
            this.cbEndCut.Size = new System.Drawing.Size(168, 21);
            this.cbEndCut.TabIndex = 49;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 298);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 48;
            this.label3.Text = "End Cut : ";
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(12, 21);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 60;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new System.EventHandler(this.pbInfo_MouseHover);
            // 
            // FormPlaceStringer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 414);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbEndCut);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbStartCut);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnSelEnd);
            this.Controls.Add(this.btnSelStart);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.tbEnd);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.tbStart);
            this.Controls.Add(this.profileTypesComboBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.btnStfnerCrvs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPlaceStringer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Place Stringer";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormPlaceStringer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
