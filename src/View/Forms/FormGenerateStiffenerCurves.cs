/*
 * Builds stiffener curves by slicing the surface Brep with parallel planes along a chosen axis,
 * previews them live, and hands the result to the owning FormPlaceStiffeners. Every input change
 * restarts a 500 ms timer. When the timer fires, GetStiffenerCurves reads the controls,
 * GetCutCurves steps from start to end by spacing, and processCurrentPos moves a large flat cutter
 * onto each plane and intersects it with the surface. Control values are restored from user
 * settings on load and saved back on Generate. Generate then stores the curves in the static
 * resultCrvs, notifies the main form and closes.
 */
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace TalnoLor.View.Forms {
    public partial class FormGenerateStiffenerCurves : Form {
        Brep srfBrep;
        Guid srfBrepGuid;
        /// <summary>
        /// Static, so the curves outlive the form; it is cleared on every load and filled only by a
        /// Generate whose input parses.
        /// </summary>
        internal static List<Curve> resultCrvs;
        /// <summary>
        /// Picked points stay Unset until a pick succeeds; while Unset, an axis change leaves the
        /// matching text box as typed.
        /// </summary>
        Point3d startPt = Point3d.Unset;
        Point3d endPt = Point3d.Unset;
        FormPlaceStiffeners mainForm;
        System.Windows.Forms.Timer selectionChangedTimer;
        public FormGenerateStiffenerCurves(Brep _srfBrep, Guid _srfBrepGuid, FormPlaceStiffeners formPlaceStiffeners) {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            srfBrep = _srfBrep;
            srfBrepGuid = _srfBrepGuid;
            mainForm = formPlaceStiffeners;
            selectionChangedTimer = new System.Windows.Forms.Timer();
            selectionChangedTimer.Interval = 500;  // 500ms debounce
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }
        private void SelectionChangedTimer_Tick(object sender, EventArgs e) {
            // Stopping first makes the timer one-shot, so the preview is rebuilt once per burst of
            // input changes.
            selectionChangedTimer.Stop();
            UpdateConduit();
        }
        private void UpdateConduit() {
            // Every exception is swallowed, for example double.Parse on an empty or half-typed
            // spacing, so the preview keeps its last curves while the user types.
            try {
                List<Curve> crvs = GetStiffenerCurves();
                csStiffenerCurveConduitHandler.UpdateConduit(crvs);
            }
            catch { }
        }
        private void FormGenerateStiffenerCurves_Load(object sender, EventArgs e) {
            // reset variables
            resetVariables();

            // cache
            ApplyCache();
            // ApplyCache sets the controls with handlers detached, so this explicit call is what
            // sets the axis labels and starts the first preview.
            rbOrientationAxis_CheckedChanged(null, null);
        }
        void ApplyCache() {
            // Temporarily unsubscribe so CheckedChanged/TextChanged cache-read events don't fire input change events
            cbSymmetric.CheckedChanged -= cbSymmetric_CheckedChanged;
            rbX.CheckedChanged -= rbOrientationAxis_CheckedChanged;
            rbY.CheckedChanged -= rbOrientationAxis_CheckedChanged;
            rbZ.CheckedChanged -= rbOrientationAxis_CheckedChanged;

            cbSymmetric.Checked = Properties.Settings.Default.genStfCrvsSymmetric;

            // A cached axis that matches none of these branches leaves the designer default, X,
            // checked.
            if (Properties.Settings.Default.genStfCrvsAxis == "X")
                rbX.Checked = true;
            else if (Properties.Settings.Default.genStfCrvsAxis == "Y")
                rbY.Checked = true;
            else if (Properties.Settings.Default.genStfCrvsAxis == "Z")
                rbZ.Checked = true;

            tbStart.TextChanged -= tbStart_TextChanged;
            tbEnd.TextChanged -= tbEnd_TextChanged;
            tbSpacing.TextChanged -= tbSpacing_TextChanged;
            tbStart.Text = Properties.Settings.Default.genStfCrvsStartVal;
            tbEnd.Text = Properties.Settings.Default.genStfCrvsEndVal;
            tbSpacing.Text = Properties.Settings.Default.genStfCrvsSpacingVal;

            // Re-subscribe events after all values are set
            cbSymmetric.CheckedChanged += cbSymmetric_CheckedChanged;
            rbX.CheckedChanged += rbOrientationAxis_CheckedChanged;
            rbY.CheckedChanged += rbOrientationAxis_CheckedChanged;
            rbZ.CheckedChanged += rbOrientationAxis_CheckedChanged;
            tbStart.TextChanged += tbStart_TextChanged;
            tbEnd.TextChanged += tbEnd_TextChanged;
            tbSpacing.TextChanged += tbSpacing_TextChanged;
        }
        /// <summary>
        /// Clears the picked points and the previous result, so a reopened form starts without
        /// stale curves or point conversions.
        /// </summary>
        void resetVariables() {
            startPt = Point3d.Unset;
            endPt = Point3d.Unset;
            resultCrvs = null;
        }
        /// <summary>
        /// Runs both for the button being unchecked and for the one being checked, so one switch
        /// restarts the timer twice, which only delays the same preview.
        /// </summary>
        private void rbOrientationAxis_CheckedChanged(object sender, EventArgs e) {
            string _axis;
            if (rbX.Checked)
                _axis = "X";
            else if (rbY.Checked)
                _axis = "Y";
            else
                _axis = "Z";

            // The label names the coordinate actually measured: axis X uses world Y values and
            // axis Y uses world X, matching GetPtVal, GetBrepEndPtVal and GetValPt.
            string _lblAxis = _axis;
            if (_axis == "X")
                _lblAxis = "Y";
            else if (_axis == "Y")
                _lblAxis = "X";

            lblStart.Text = _lblAxis + " Start : ";
            lblEnd.Text = _lblAxis + " End : ";

            // convert values
            tbStart.TextChanged -= tbStart_TextChanged;
            tbEnd.TextChanged -= tbEnd_TextChanged;
            // Re-reads the stored picked points on the new axis; a hand-typed value is not
            // converted. Handlers are detached so these writes don't restart the timer;
            // formInputsChanged does that once below.
            if (startPt != Point3d.Unset) tbStart.Text = GetPtVal(startPt, _axis).ToString("F2", CultureInfo.InvariantCulture);
            if (endPt != Point3d.Unset) tbEnd.Text = GetPtVal(endPt, _axis).ToString("F2", CultureInfo.InvariantCulture);
            tbStart.TextChanged += tbStart_TextChanged;
            tbEnd.TextChanged += tbEnd_TextChanged;

            // input change event
            formInputsChanged();
        }
        /// <summary>
        /// Returns the coordinate a position is measured on, e.g. point (4, 7, 2) gives 7 on axis
        /// X, 4 on Y and 2 on Z.
        /// </summary>
        double GetPtVal(Point3d pt, string axis) {
            switch (axis) {
                case "X": return pt.Y;
                case "Y": return pt.X;
                case "Z": return pt.Z;
                default: return pt.X;
            }
        }
        private void btnSelStart_Click(object sender, EventArgs e) {
            // A cancelled or failed pick leaves the text box unchanged. Setting tbStart.Text fires
            // tbStart_TextChanged, so a successful pick also refreshes the preview.
            var result = RhinoGet.GetPoint("Select start point", false, out startPt);
            if (result != Result.Success) return;

            string _axis;
            if (rbX.Checked)
                _axis = "X";
            else if (rbY.Checked)
                _axis = "Y";
            else
                _axis = "Z";

            if (startPt != Point3d.Unset) tbStart.Text = GetPtVal(startPt, _axis).ToString("F2", CultureInfo.InvariantCulture);
        }
        private void btnSelEnd_Click(object sender, EventArgs e) {
            // Same flow as the start pick, filling tbEnd instead.
            var result = RhinoGet.GetPoint("Select end point", false, out endPt);
            if (result != Result.Success) return;

            string _axis;
            if (rbX.Checked)
                _axis = "X";
            else if (rbY.Checked)
                _axis = "Y";
            else
                _axis = "Z";

            if (endPt != Point3d.Unset) tbEnd.Text = GetPtVal(endPt, _axis).ToString("F2", CultureInfo.InvariantCulture);
        }
        private void btnGenerate_Click(object sender, EventArgs e) {
            // Saved before parsing, so even invalid text is written to settings and comes back on
            // the next load.
            SaveCache();
            try {
                resultCrvs = GetStiffenerCurves();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException) {
                RhinoApp.WriteLine("Invalid numeric input.");
                return;
            }
            // Close below also runs FormClosing, which disables the conduit again and redraws the
            // views.
            csStiffenerCurveConduitHandler.DisableConduit(); // disable geo conduit
            mainForm.StiffenerCurvesGenerated(srfBrepGuid);
            this.Close();
        }
        void SaveCache() {
            Properties.Settings.Default.genStfCrvsSymmetric = cbSymmetric.Checked;

            string _axis;
            if (rbX.Checked)
                _axis = "X";
            else if (rbY.Checked)
                _axis = "Y";
            else
                _axis = "Z";
            Properties.Settings.Default.genStfCrvsAxis = _axis;

            Properties.Settings.Default.genStfCrvsStartVal = tbStart.Text;
            Properties.Settings.Default.genStfCrvsEndVal = tbEnd.Text;
            Properties.Settings.Default.genStfCrvsSpacingVal = tbSpacing.Text;

            // Without Save, the assignments above would last only for the running process.
            Properties.Settings.Default.Save();
        }
        private void tbStart_TextChanged(object sender, EventArgs e) {
            formInputsChanged();
        }

        void formInputsChanged() {
            // Stop then Start resets the 500 ms countdown, so each keystroke postpones the preview
            // instead of rebuilding it.
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }
        List<Curve> GetStiffenerCurves() {
            string _axis;
            if (rbX.Checked)
                _axis = "X";
            else if (rbY.Checked)
                _axis = "Y";
            else
                _axis = "Z";

            // Spacing has no fallback, so empty or non-numeric text throws FormatException here.
            // The invariant culture means a dot decimal separator, matching the F2 text written by
            // the point picks.
            double spacing = double.Parse(tbSpacing.Text, CultureInfo.InvariantCulture);
            double startVal;
            double endVal;

            // A blank start or end falls back to the surface's bounding box on the measured
            // coordinate, so leaving both blank spans the whole surface.
            if (string.IsNullOrWhiteSpace(tbStart.Text)) startVal = GetBrepEndPtVal(_axis, "Start");
            else startVal = double.Parse(tbStart.Text, CultureInfo.InvariantCulture);

            if (string.IsNullOrWhiteSpace(tbEnd.Text)) endVal = GetBrepEndPtVal(_axis, "End");
            else endVal = double.Parse(tbEnd.Text, CultureInfo.InvariantCulture);

            // Orders the pair so start is the smaller: a typed start of 10 and end of 2 become 2
            // to 10, and equal values give an empty range.
            double _startVal = startVal;
            double _endVal = endVal;
            startVal = startVal < endVal ? startVal : endVal;
            endVal = _endVal > _startVal ? _endVal : _startVal;

            Plane axPln;
            // Each plane's normal lies along the measured coordinate: WorldZX is normal to Y,
            // WorldYZ to X and WorldXY to Z, so the cuts are slices at constant Y, X or Z.
            if (_axis == "X") axPln = Plane.WorldZX;
            else if (_axis == "Y") axPln = Plane.WorldYZ;
            else axPln = Plane.WorldXY;

            // create cutter brep
            Brep rawCutterBrep = GetRawCutterBrep();

            // get stiffener curves
            return GetCutCurves(axPln, rawCutterBrep, startVal, endVal, spacing, _axis);
        }

        /// <summary>
        /// Uses the accurate bounding box of the surface; an axis or end string that matches no
        /// case falls through to 0.
        /// </summary>
        private double GetBrepEndPtVal(string axis, string endType) {
            BoundingBox bb = srfBrep.GetBoundingBox(true);
            switch (endType) {
                case "Start":
                    switch (axis) {
                        case "X": return bb.Min.Y;
                        case "Y": return bb.Min.X;
                        case "Z": return bb.Min.Z;
                    }
                    break;
                case "End":
                    switch (axis) {
                        case "X": return bb.Max.Y;
                        case "Y": return bb.Max.X;
                        case "Z": return bb.Max.Z;
                    }
                    break;
            }
            return 0;
        }

        List<Curve> GetCutCurves(Plane axPln, Brep rawCutterBrep, double startPos, double endPos, double spacing, string axis) {
            List<Curve> crvs = new List<Curve>();
            // A zero or negative spacing would never advance the loop, so it returns no curves.
            if (spacing <= 0) return crvs;
            // The end is exclusive: start 0, end 9, spacing 3 cuts at 0, 3 and 6. With Symmetric
            // checked, each nonzero position is mirrored, adding -3 and -6; 0 equals its negation
            // and is cut once.
            for (double currentPos = startPos; currentPos < endPos; currentPos += spacing) {
                // process current pos
                processCurrentPos(currentPos, axis, axPln, rawCutterBrep, ref crvs);

                // process sym pos
                if (cbSymmetric.Checked && currentPos != -currentPos) {
                    double symPos = -currentPos;
                    processCurrentPos(symPos, axis, axPln, rawCutterBrep, ref crvs);
                }
            }
            return crvs;
        }

        private void processCurrentPos(double currentPos, string axis, Plane axPln, Brep rawCutterBrep, ref List<Curve> crvs) {
            // compose plane
            Plane currentPln = new Plane(GetValPt(currentPos, axis), axPln.XAxis, axPln.YAxis);

            // create cutter brep
            Brep finalCutBrep = rawCutterBrep.DuplicateBrep();
            // Transforming a duplicate keeps the shared raw cutter in WorldXY for every later
            // position; PlaneToPlane carries the square from WorldXY onto the current plane.
            finalCutBrep.Transform(Transform.PlaneToPlane(Plane.WorldXY, currentPln));

            // get cut curve
            Curve[] intCrvs;
            Point3d[] intPts;
            // The intersection uses a 0.1 tolerance, and only its curves are kept: the points in
            // intPts are dropped, and a plane that misses the surface adds nothing.
            Intersection.BrepBrep(srfBrep, finalCutBrep, 0.1,
                out intCrvs, out intPts);

            crvs.AddRange(intCrvs);
        }

        /// <summary>
        /// Builds the origin for a position on the measured coordinate; an axis that matches no
        /// case uses world X.
        /// </summary>
        Point3d GetValPt(double currentPos, string axis) {
            switch (axis) {
                case "X": return new Point3d(0, currentPos, 0);
                case "Y": return new Point3d(currentPos, 0, 0);
                case "Z": return new Point3d(0, 0, currentPos);
            }
            return new Point3d(currentPos, 0, 0);
        }
        /// <summary>
        /// A closed square from -999999 to 999999 in WorldXY, and the first planar Brep made from
        /// it is the cutter; surface parts outside that square are not reached by the cuts.
        /// </summary>
        Brep GetRawCutterBrep() {
            return Brep.CreatePlanarBreps(
                new Rhino.Geometry.Polyline(new Point3d[] {
                    new Point3d(-999999, -999999, 0), new Point3d(-999999, 999999, 0),
                    new Point3d(999999, 999999, 0), new Point3d(999999, -999999, 0), new Point3d(-999999, -999999, 0)}
                    ).ToNurbsCurve(),
                    0.1)[0];
        }
        private void tbEnd_TextChanged(object sender, EventArgs e) {
            formInputsChanged();
        }
        private void tbSpacing_TextChanged(object sender, EventArgs e) {
            formInputsChanged();
        }
        /// <summary>
        /// Runs on every close, including the one from Generate, so the preview is removed however
        /// the form closes, and the redraw clears it from the views.
        /// </summary>
        private void FormGenerateStiffenerCurves_FormClosing(object sender, FormClosingEventArgs e) {
            csStiffenerCurveConduitHandler.DisableConduit(); // disable geo conduit
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
        private void cbSymmetric_CheckedChanged(object sender, EventArgs e) {
            formInputsChanged();
        }
        private void pbInfo_Click(object sender, EventArgs e) {
            Process.Start("chrome.exe", "https://docs.example/books/steeler");
        }

        /// <summary>
        /// Painting of the group box is handed to csFormHandler.DrawGroupBox with two fixed colours
        /// and the form's background.
        /// </summary>
        private void groupBox1_Paint(object sender, PaintEventArgs e) {
            GroupBox box = sender as GroupBox;
            TalnoLor.Logic.Handlers.csFormHandler.DrawGroupBox(box, e.Graphics, System.Drawing.Color.Black,
                System.Drawing.Color.FromArgb(180, 23, 19), this.BackColor);
        }
    }
}
