/*
 * Collects bulkhead parameters in a dialog, lets the user pick groups of side surfaces in the
 * active Rhino document, previews the resulting curves as inputs change, and passes everything to
 * CmdAddFrame.genBulkheads when Create is pressed. Picked surfaces build up in edgeRefs, one inner
 * list per side, and both the preview (UpdateConduit) and creation read that shared list, so
 * nothing is previewed or created until at least one side exists. Edits to the text boxes trigger
 * UpdateConduit, which swallows any parse or geometry error. Form values are restored from
 * application settings on load and written back only by updateCache during a successful Create.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;

namespace TalnoLor.View.Forms
{
    public partial class FormAddBulkhead : System.Windows.Forms.Form
    {
        /// <summary>
        /// One inner list per side, in the order the sides were picked; resetRefPartCache replaces
        /// the list instead of clearing it.
        /// </summary>
        private List<List<ObjRef>> edgeRefs = new List<List<ObjRef>>();

        public FormAddBulkhead()
        {
            InitializeComponent();
            this.Icon = TalnoLor.Properties.Resources.valvivellcon;
        }

        private void FormAddBulkhead_Load(object sender, EventArgs e)
        {
            // Runs while the designer default (Transversal) is still checked, so the opposite-axis
            // labels start as Portside/Starboard until the saved orientation is applied below.
            UpdateOrientationVariables();
            loadMaterials();

            cbDefine.Checked = Properties.Settings.Default.addBulkheadDefine;
            if (Properties.Settings.Default.addBulkheadOrientation == "Transversal") rbTransversal.Checked = true;
            else rbLongitudinal.Checked = true;
            // Must come after the orientation restore: switching to Longitudinal fires
            // rbTransversal_CheckedChanged, which overwrites tbStartPos with "0". Each of these
            // text assignments also fires formInputsChanged, which returns early because no sides
            // are selected yet.
            tbStartPos.Text = Properties.Settings.Default.addBulkheadStartPos;
            tbFrameSpace.Text = Properties.Settings.Default.addBulkheadFrameSpace;
            tbFrameNum.Text = Properties.Settings.Default.addBulkheadFrameNum;
            tbThickness.Text = Properties.Settings.Default.addBulkheadThickness;
        }
        private void loadMaterials()
        {
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial, Properties.Settings.Default.addBulkheadFormMaterialID);
        }
        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            GetPoint getPt = new GetPoint();

            getPt.SetCommandPrompt("Select start position point");
            getPt.AcceptNothing(false);

            GetResult result = getPt.Get();

            if (result == GetResult.Point)
            {
                Point3d pt = getPt.Point();
                // Transversal turns the picked X into a frame-position string; Longitudinal keeps
                // the Y value as a whole number. Convert.ToInt32 rounds to nearest, with halves
                // going to even, so 12.5 gives 12 and 13.5 gives 14.
                if (rbTransversal.Checked) tbStartPos.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(pt.X));
                else tbStartPos.Text = Convert.ToInt32(pt.Y).ToString();
            }
        }

        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            try
            {
                csFrameHandler.cleanSideDots();

                // Moves the dialog behind the Rhino window so the viewport can be used for
                // picking; the finally block brings it back and keeps it on top.
                SendToBack();
                // Each click starts a new selection, so sides picked earlier are discarded.
                resetRefPartCache();

                int sideNumber = 1;
                while (true)
                {
                    // Prompt user to select side surface.
                    Result res = RhinoGet.GetMultipleObjects(
                        $"Select {sideNumber}. side surface(s) in clockwise or press space to complete selections",
                        false, ObjectType.Surface,
                        out ObjRef[] sideEdges);

                    // Cancel or any other non-success result ends picking; sides already added
                    // stay in edgeRefs and are previewed.
                    if (res == Result.Cancel)
                    {
                        break;
                    }
                    else if (res == Result.Success)
                    {
                        edgeRefs.Add(sideEdges.ToList());
                        csFrameHandler.addSideDot(sideEdges, sideNumber);
                        sideNumber++;
                    }
                    else
                    {
                        break;
                    }
                }

                UpdateConduit();
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        private void UpdateConduit()
        {
            try
            {
                // The early return makes input edits harmless before any side has been picked.
                if (!refPartsSelected()) return;

                // Throws on non-numeric text or zero spacing; the outer catch swallows it, so the
                // earlier preview is not replaced.
                CmdAddFrame.TypeData data = getFormData();

                RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;

                double curveTol = 0.1;

                int startPos = data.startPos;
                int frameNum = data.frameNum;
                int frameSpace = data.frameSpace;


                csLogger.log("Getting trimmed surface breps..");

                List<List<Surface>> edgeSurfaces = new List<List<Surface>>();
                for (int i = 0; i < edgeRefs.Count; i++) edgeSurfaces.Add(edgeRefs[i].Select(r => r.Surface()).ToList());

                List<List<Brep>> breps = new List<List<Brep>>();
                // Each picked surface is cast to a BrepFace and duplicated as a single-face Brep,
                // keeping the per-side grouping of edgeRefs.
                for (int i = 0; i < edgeSurfaces.Count(); i++) breps.Add(edgeSurfaces[i].Select(r => (r as BrepFace).DuplicateFace(true)).ToList());

                csLogger.log("Trimmed surface breps received.");

                List<Guid> guids = new List<Guid>();
                int surfaceErrCount = 0;
                bool onlyTransversalFrames = rbTransversal.Checked;
                List<(string, double)> axLimits = GetAxLimits();

                List<Curve> curves = new List<Curve>();
                // Visits exactly frameNum positions when spacing is positive: start 0, space 500
                // and quantity 10 give 0, 500, … 4500. With a negative spacing the end bound is
                // below the start, so the loop does not run.
                for (int pos = startPos; pos < startPos + (frameNum * frameSpace); pos += frameSpace)
                {
                    // A position that fails is skipped, and the other positions are still
                    // previewed.
                    try
                    {
                        Curve[] result = CmdAddFrame.GetBulkheadCurvesAtPos(pos, curveTol, ref surfaceErrCount, breps,
                            data, rhinoDoc, onlyTransversalFrames, axLimits);

                        curves.AddRange(result);
                    }
                    catch
                    {
                    }
                }

                csFrameConduitHandler.UpdateConduit(curves);
            }
            catch
            { }
        }

        /// <summary>
        /// The limits are collected in the order top, bottom, opposite negative, opposite positive.
        /// Each one is keyed by its checkbox's current text, so the label (for example "Portside"
        /// or "Aft") is the key that consumers receive.
        /// </summary>
        private List<(string, double)> GetAxLimits()
        {
            List<(string, double)> axLimits = new List<(string, double)>();

            AddAxLimit(ref axLimits, cbTopLimit, tbTopLimit);
            AddAxLimit(ref axLimits, cbBottomLimit, tbBottomLimit);
            AddAxLimit(ref axLimits, cbOppAxNegLimit, tbOppAxNegLimit);
            AddAxLimit(ref axLimits, cbOppAxPosLimit, tbOppAxPosLimit);

            return axLimits;
        }

        /// <summary>
        /// A limit is added only when its box is checked and its text is not blank. The text goes
        /// through InchToMM and then ParseThickness, and if either fails that limit is dropped
        /// without a message.
        /// </summary>
        private void AddAxLimit(ref List<(string, double)> axLimits, CheckBox cb, TextBox tb)
        {
            if (cb.Checked)
            {
                if (!string.IsNullOrWhiteSpace(tb.Text))
                {
                    try
                    {
                        axLimits.Add((cb.Text, tb.Text.InchToMM().ParseThickness()));
                    }
                    catch { }
                }
            }
        }

        private CmdAddFrame.TypeData getFormData()
        {
            // Checked first so that zero spacing and non-numeric text both surface as exceptions
            // to the callers, which treat any exception as invalid input.
            if (Convert.ToInt32(tbFrameSpace.Text) == 0)
                throw new Exception();

            int startPos;
            // Transversal start text is parsed by CmdAddFrame.getStartPosition in the
            // frame+distance form; longitudinal start text is a plain integer read with invariant
            // culture, while the other fields use the current culture.
            if (rbTransversal.Checked) startPos = CmdAddFrame.getStartPosition(tbStartPos.Text);
            else startPos = Convert.ToInt32(tbStartPos.Text, CultureInfo.InvariantCulture);

            return new CmdAddFrame.Type1Data()
            {
                startPos = startPos,
                frameSpace = Convert.ToInt32(tbFrameSpace.Text),
                frameNum = Convert.ToInt32(tbFrameNum.Text),
                partThickness = Convert.ToInt32(tbThickness.Text),
                material = cbMaterial.Text,
                define = cbDefine.Checked,
            };
        }

        private bool refPartsSelected() { return edgeRefs != null && edgeRefs.Count > 0; }
        private void resetRefPartCache() { edgeRefs = new List<List<ObjRef>>(); }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // All validation happens before any side effect, so a rejected Create leaves the side
            // dots and preview in place.
            if (!refPartsSelected()) { csLogger.showMB("Please select reference parts!"); return; }

            CmdAddFrame.TypeData data;
            try { data = getFormData(); }
            catch { csLogger.showMB("Please enter valid numeric values (frame space must not be zero)!"); return; }

            csFrameHandler.cleanSideDots();
            csFrameConduitHandler.DisableConduit();

            // Settings are saved before generation, so the entered values persist even if
            // genBulkheads fails.
            updateCache();

            bool onlyTransversalFrames = rbTransversal.Checked;
            List<(string, double)> axLimits = GetAxLimits();

            CmdAddFrame.genBulkheads(edgeRefs, data, onlyTransversalFrames, axLimits);

            // Closing raises FormAddBulkhead_FormClosing, which clears the dots and preview again
            // and redraws.
            Close();
        }

        private void updateCache()
        {
            Properties.Settings.Default.addBulkheadDefine = cbDefine.Checked;
            Properties.Settings.Default.addBulkheadStartPos = tbStartPos.Text;
            Properties.Settings.Default.addBulkheadFrameSpace = tbFrameSpace.Text;
            Properties.Settings.Default.addBulkheadFrameNum = tbFrameNum.Text;
            Properties.Settings.Default.addBulkheadThickness = tbThickness.Text;
            Properties.Settings.Default.addBulkheadFormMaterialID = (int)cbMaterial.SelectedValue;
            Properties.Settings.Default.addBulkheadOrientation = rbTransversal.Checked ? "Transversal" : "Longitudinal";
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Runs on every way the form closes, so side dots and the preview never outlive the
        /// dialog; the redraw makes the viewport show their removal.
        /// </summary>
        private void FormAddBulkhead_FormClosing(object sender, FormClosingEventArgs e)
        {
            csFrameHandler.cleanSideDots();
            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void formInputsChanged(object sender, EventArgs e)
        {
            UpdateConduit();
        }

        private void rbTransversal_CheckedChanged(object sender, EventArgs e)
        {
            // The start field means a frame string in one orientation and a Y coordinate in the
            // other, so it resets to "0". That assignment also fires formInputsChanged.
            tbStartPos.Text = "0";

            UpdateOrientationVariables();

            if (rbTransversal.Checked)
            {
                lblPosDesc.Text = "FrameNumber+Distance";
                lblFrameSpace.Text = "Frame Space : ";
            }
            else
            {
                lblPosDesc.Text = "Y Axis Position";
                lblFrameSpace.Text = "Spacing : ";
            }

            UpdateConduit();
        }

        private void UpdateOrientationVariables()
        {
            // Unchecking fires cbAxLimit_CheckedChanged, which empties and disables the
            // opposite-axis fields. They are reset because their labels, which act as limit keys,
            // change with orientation.
            ClearOppAxLimits();
            if (rbTransversal.Checked)
            {
                cbOppAxPosLimit.Text = "Portside";
                cbOppAxNegLimit.Text = "Starboard";
            }
            else
            {
                cbOppAxPosLimit.Text = "Forward";
                cbOppAxNegLimit.Text = "Aft";
            }
        }

        private void ClearOppAxLimits()
        {
            cbOppAxPosLimit.Checked = false;
            cbOppAxNegLimit.Checked = false;
        }

        private void cbAxLimit_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            TextBox tb = null;
            Button bt = null;

            // The handler is shared by all four limit checkboxes and finds the matching text box
            // and button by control name.
            if (cb.Name == "cbTopLimit") { tb = tbTopLimit; bt = btnTopAxLimitPt; }
            else if (cb.Name == "cbBottomLimit") { tb = tbBottomLimit; bt = btnBottomAxLimitPt; }
            else if (cb.Name == "cbOppAxPosLimit") { tb = tbOppAxPosLimit; bt = btnOppPosAxLimitPt; }
            else if (cb.Name == "cbOppAxNegLimit") { tb = tbOppAxNegLimit; bt = btnOppNegAxLimitPt; }

            // On uncheck the field is still enabled, so its text is cleared; on check the field is
            // disabled beforehand, so existing text is left alone.
            if (tb.Enabled) tb.Text = "";
            tb.Enabled = cb.Checked;
            bt.Enabled = cb.Checked;
        }

        private void btnAxLimitPt_Click(object sender, EventArgs e)
        {
            Result res = RhinoGet.GetPoint($"Select limit position", false, out Point3d result);

            Button bt = sender as Button;

            TextBox tb = null;
            double ax = 0;

            // Top and Bottom use the Z coordinate. Both opposite-axis buttons read
            // cbOppAxPosLimit's label, which changes together with the negative label: Y in
            // transversal mode (Portside) and X otherwise.
            if (bt.Name.Contains("Top")) { tb = tbTopLimit; ax = result.Z; }
            else if (bt.Name.Contains("Bottom")) { tb = tbBottomLimit; ax = result.Z; }
            else if (bt.Name.Contains("OppPos")) { tb = tbOppAxPosLimit; ax = cbOppAxPosLimit.Text == "Portside" ? result.Y : result.X; }
            else if (bt.Name.Contains("OppNeg")) { tb = tbOppAxNegLimit; ax = cbOppAxPosLimit.Text == "Portside" ? result.Y : result.X; }

            // Cancelling the pick empties the field. Otherwise the value is formatted to three
            // decimals with invariant culture and passed through MMToInch, so Z = 1234.5 starts as
            // "1234.500".
            if (res != Result.Success) { tb.Text = ""; return; }
            else tb.Text = ax.ToString("F3", CultureInfo.InvariantCulture).MMToInch();

        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            // Opens the plugin's online documentation in an external browser process.
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/plate-designer");
        }
    }
}
