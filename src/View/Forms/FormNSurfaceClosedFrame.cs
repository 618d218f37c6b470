/*
 * Shows a dialog for building closed frames from several picked side surfaces, with a live preview
 * while the user edits inputs. The Select Reference Parts button runs a Rhino picking loop that
 * fills the static sideRefs and per-side values in data, then adds one row of controls per side.
 * Every input change restarts a 200 ms timer, and its tick re-reads the form into data and redraws
 * the preview curves through csFrameConduitHandler. Create Frames parses the same inputs, passes
 * data to csFrameHandler.genNSurfaceClosedFrames and closes the form. Per-side values and the
 * start position are stored in application settings.
 */
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace TalnoLor.View.Forms
{
    public partial class FormNSurfaceClosedFrame : Form
    {
        /// <summary>
        /// Debounce timer for the preview: each input change restarts it, so typing several
        /// characters quickly leads to one preview rebuild 200 ms after the last keystroke.
        /// </summary>
        Timer selectionChangedTimer;

        /// <summary>
        /// One array of picked faces per side, in pick order; index 0 is side 1. Static, so every
        /// instance of this form shares it.
        /// </summary>
        internal static List<ObjRef[]> sideRefs = new List<ObjRef[]>();
        /// <summary>
        /// Shared input for preview and generation. Its per-side lists are indexed in step with
        /// sideRefs and must hold at least sideRefs.Count entries before the form fields are read
        /// back.
        /// </summary>
        internal static csNSurfaceClosedFrameData data = new csNSurfaceClosedFrameData();

        public FormNSurfaceClosedFrame()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;

            selectionChangedTimer = new Timer();
            selectionChangedTimer.Interval = 200;
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }

        /// <summary>
        /// Stopping first makes the tick one-shot until formInputsChanged starts the timer again.
        /// </summary>
        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            UpdateConduit();
        }

        /// <summary>
        /// In transversal mode the picked X coordinate is rounded to an integer and turned into a
        /// frame-position string; otherwise the rounded Y is written as a plain number. For
        /// example, X = 1234.6 becomes 1235 before conversion.
        /// </summary>
        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            GetPoint getPoint = new GetPoint();
            getPoint.SetCommandPrompt("Select start position point");
            getPoint.AcceptNothing(false);
            GetResult getResult = getPoint.Get();

            if (getResult == GetResult.Point)
            {
                Point3d point = getPoint.Point();

                if (rbTransversal.Checked) tbStartPos.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(point.X));
                else tbStartPos.Text = Convert.ToInt32(point.Y).ToString();
            }
            else
            { }
        }

        /// <summary>
        /// Clears previous markers and preview, resets the shared data, then asks for sides one at
        /// a time until the user ends the pick. The form is sent to the back so the viewport is
        /// reachable, and the finally block raises it again even if picking throws.
        /// </summary>
        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            csFrameHandler.cleanSideDots();
            csFrameConduitHandler.DisableConduit();

            data = new csNSurfaceClosedFrameData();
            RhinoDoc.ActiveDoc.Views.Redraw();

            try
            {
                this.SendToBack();
                resetRefPartCache();
                double offset = 100;
                double cutoutr = 20;
                double conr = 100;
                bool skipOffsetCheckbox = false;

                // 1-based side number, used in prompts, markers and, minus one, as the list index.
                int i = 1;

                while (true)
                {
                    try
                    {
                        // When side i has no stored values yet, the read throws and is swallowed,
                        // so the previous side's values stay as this side's defaults.
                        offset = data.SideOffsets[i - 1];
                        cutoutr = data.sideCutoutRs[i - 1];
                        conr = data.sideOffsetConnectionRs[i - 1];
                        skipOffsetCheckbox = data.SideSkips[i - 1];
                    }
                    catch
                    {
                    }

                    GetObject go = new GetObject();
                    go.GeometryFilter = ObjectType.Surface;
                    go.SetCommandPrompt(string.Format("Enter parameters and select {0}. side surface(s)", i));

                    go.AddOption("Offset", offset.ToString(CultureInfo.InvariantCulture));
                    go.AddOption("PreviousCutoutRadius", cutoutr.ToString(CultureInfo.InvariantCulture));
                    go.AddOption("PreviousConnectionRadius", conr.ToString(CultureInfo.InvariantCulture));
                    go.AddOption("SkipOffset", skipOffsetCheckbox ? "Yes" : "No");

                    // At least one surface is required and there is no upper limit. Any result
                    // other than an option or objects, such as cancel, ends the loop.
                    GetResult get_rc = go.GetMultiple(1, 0);

                    if (get_rc == GetResult.Option)
                    {
                        // Rhino numbers options from 1 in the order they were added, so 1 to 4
                        // match Offset, PreviousCutoutRadius, PreviousConnectionRadius and
                        // SkipOffset.
                        switch (go.OptionIndex())
                        {
                            case 1:
                                RhinoGet.GetNumber("Offset", true, ref offset);
                                try
                                {
                                    // The store is attempted only if this side already has an
                                    // entry; otherwise the value stays in the local and is saved
                                    // when surfaces are picked.
                                    data.SideOffsets[i - 1] = offset;
                                }
                                catch { }
                                break;
                            case 2:
                                RhinoGet.GetNumber("PreviousCutoutRadius", true, ref cutoutr);
                                try
                                {
                                    data.sideCutoutRs[i - 1] = cutoutr;
                                }
                                catch { }
                                break;
                            case 3:
                                RhinoGet.GetNumber("PreviousConnectionRadius", true, ref conr);
                                try
                                {
                                    data.sideOffsetConnectionRs[i - 1] = conr;
                                }
                                catch { }
                                break;
                            case 4:
                                skipOffsetCheckbox = !skipOffsetCheckbox;
                                try
                                {
                                    data.SideSkips[i - 1] = skipOffsetCheckbox;
                                }
                                catch { }
                                break;
                        }
                    }
                    else if (get_rc == GetResult.Object)
                    {
                        var ObjRefs = go.Objects();
                        sideRefs.Add(ObjRefs);

                        // Overwrites the side's entries if they exist; if indexing fails the catch
                        // appends them, so after each pick all four lists cover side i.
                        try
                        {
                            data.SideOffsets[i - 1] = offset;
                            data.sideCutoutRs[i - 1] = cutoutr;
                            data.sideOffsetConnectionRs[i - 1] = conr;
                            data.SideSkips[i - 1] = skipOffsetCheckbox;

                        }
                        catch
                        {
                            data.SideOffsets.Add(offset);
                            data.sideCutoutRs.Add(cutoutr);
                            data.sideOffsetConnectionRs.Add(conr);
                            data.SideSkips.Add(skipOffsetCheckbox);
                        }

                        // Puts a numbered marker on the picked faces so the user can see which
                        // side is which.
                        csFrameHandler.addSideDot(go.Objects(), i);

                        i++;
                    }
                    else break;
                }

                // Persists the values before the rows are built so they survive even if building
                // the preview fails.
                saveCache();
                addFormSideFields();

                UpdateConduit();
            }
            finally
            {
                this.BringToFront();
                this.TopMost = true;
            }
        }

        /// <summary>
        /// False when nothing has been picked, whether the list is null or empty.
        /// </summary>
        private bool refPartsSelected()
        {
            if (sideRefs == null) return false;
            else if (!sideRefs.Any()) return false;
            else return true;
        }

        private void FormNSurfaceOpenFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            csFrameHandler.cleanSideDots();
            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void cbPlaceFB_CheckedChanged(object sender, EventArgs e)
        {
            tbFBType.Enabled = cbPlaceFB.Checked;
        }

        /// <summary>
        /// The settings are saved before parsing, so they are stored even when parsing fails.
        /// Markers and preview are removed before generation so they do not remain in the viewport.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (!refPartsSelected())
            {
                csLogger.showMB("Please select reference parts!");
                return;
            }

            saveCache();

            try
            {
                getFormData();
            }
            catch
            {
                csLogger.showMB("Please enter valid numeric values!");
                return;
            }

            csFrameHandler.cleanSideDots();
            csFrameConduitHandler.DisableConduit();

            bool transversal = rbTransversal.Checked;
            csFrameHandler.genNSurfaceClosedFrames(data, transversal, this);

            this.Close();
        }

        // Control.DeviceDpi (.NET Framework 4.7) is missing from Mono's Windows Forms: the same figure from the form's graphics
        private new int DeviceDpi { get { using (var g = CreateGraphics()) return (int)g.DpiX; } }

        /// <summary>
        /// Widens the form and adds, under three "Same for all Sides" checkboxes, one row per side
        /// with labels, three value boxes and a Skip Offset checkbox. Coordinates are given at 96
        /// DPI and scaled; at 144 DPI the factor is 1.5 and the width becomes 1500.
        /// </summary>
        private void addFormSideFields()
        {
            resetFormSideFields();

            double scaleFactor = DeviceDpi / 96f;
            Width = (1000 * scaleFactor).ToInt();

            // Labels use top; text boxes use top2, 4 px higher at 96 DPI, so the text lines up.
            // Rows are 26 px apart.
            int top = (106 * scaleFactor).ToInt();
            int top2 = (102 * scaleFactor).ToInt();

            AddCheckBox("cbOffsetAllSame", "Same for all Sides", new Point((424 * scaleFactor).ToInt(), top - 2), this);
            AddCheckBox("cbPreCutRadAllSame", "Same for all Sides", new Point((580 * scaleFactor).ToInt(), top - 2), this);
            AddCheckBox("cbPreConRadAllSame", "Same for all Sides", new Point((736 * scaleFactor).ToInt(), top - 2), this);


            top += (26 * scaleFactor).ToInt();
            top2 += (26 * scaleFactor).ToInt();

            for (int i = 0; i < sideRefs.Count; i++)
            {
                csFormHandler.AddLabel(string.Format("lblSide{0}", i + 1), string.Format("{0}. Side > ", i + 1), new Point((424 * scaleFactor).ToInt(), top), this);

                csFormHandler.AddLabel(string.Format("lblSide{0}Offset", i + 1), "Offset: ", new Point((482 * scaleFactor).ToInt(), top), this);
                csFormHandler.AddLabel(string.Format("lblSide{0}PreCutRad", i + 1), "Pre Cutout Radius: ", new Point((580 * scaleFactor).ToInt(), top), this);
                csFormHandler.AddLabel(string.Format("lblSide{0}PreConRad", i + 1), "Pre Connection Radius:", new Point((736 * scaleFactor).ToInt(), top), this);

                AddTextbox(string.Format("tbSide{0}Offset", i + 1), data.SideOffsets[i], new Point((529 * scaleFactor).ToInt(), top2));
                AddTextbox(string.Format("tbSide{0}PreCutRad", i + 1), data.sideCutoutRs[i], new Point((685 * scaleFactor).ToInt(), top2));
                AddTextbox(string.Format("tbSide{0}PreConRad", i + 1), data.sideOffsetConnectionRs[i], new Point((861 * scaleFactor).ToInt(), top2));

                AddCheckBox(string.Format("cbSide{0}Skip", i + 1), "Skip Offset", new Point((901 * scaleFactor).ToInt(), top - 2), this);

                top += (26 * scaleFactor).ToInt();
                top2 += (26 * scaleFactor).ToInt();
            }

            // The base height fits nine rows; with 12 sides it grows by 3 × 26 = 78 px at 96 DPI.
            if (sideRefs.Count > 9)
            {
                int row = sideRefs.Count - 9;
                Height += row * (26 * scaleFactor).ToInt();
            }

            Refresh();
        }

        private void AddCheckBox(string name, string text, Point point, Form form)
        {
            CheckBox cb = new CheckBox();
            // Right-to-left places the box after the text.
            cb.RightToLeft = RightToLeft.Yes;
            cb.AutoSize = true;
            cb.Location = point;
            cb.Name = name;
            cb.Text = text;
            form.Controls.Add(cb);
            // Hooked after Checked is set up so creating the control does not trigger a preview.
            cb.CheckedChanged += formInputsChanged;
        }

        private void AddTextbox(string name, double val, Point point)
        {
            TextBox tbox = new TextBox();
            tbox.Location = point;
            tbox.Name = name;
            // Invariant culture always writes a dot as the decimal separator.
            tbox.Text = val.ToString(CultureInfo.InvariantCulture);
            tbox.Size = new Size(40, 20);
            this.Controls.Add(tbox);
            tbox.TextChanged += formInputsChanged;
        }

        private void formInputsChanged(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }

        /// <summary>
        /// Removes row controls side by side from 1 and stops at the first side whose lblSide label
        /// is missing. The "Same for all Sides" checkboxes are not removed here.
        /// </summary>
        private void resetFormSideFields()
        {
            int i = 0;

            while (true)
            {
                var lbl = this.Controls.Find(string.Format("lblSide{0}", i + 1), true).FirstOrDefault();
                if (lbl == null) return;
                this.Controls.Remove(lbl);
                this.Controls.Remove(this.Controls.Find(string.Format("lblSide{0}Offset", i + 1), true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find(string.Format("lblSide{0}PreCutRad", i + 1), true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find(string.Format("lblSide{0}PreConRad", i + 1), true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find(string.Format("tbSide{0}Offset", i + 1), true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find(string.Format("tbSide{0}PreCutRad", i + 1), true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find(string.Format("tbSide{0}PreConRad", i + 1), true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find(string.Format("cbSide{0}Skip", i + 1), true).FirstOrDefault());

                i++;
            }
        }

        private void saveCache()
        {
            // Values are joined with '#' in invariant culture, e.g. radii 100 and 50.5 become
            // "100#50.5". Skip flags are not stored.
            Settings.Default.frameNSurfaceClosedSideCutoutRs = string.Join("#", data.sideCutoutRs.Select(r => r.ToString(CultureInfo.InvariantCulture)));
            Settings.Default.frameNSurfaceClosedSideOffsetConnectionRs = string.Join("#", data.sideOffsetConnectionRs.Select(r => r.ToString(CultureInfo.InvariantCulture)));
            Settings.Default.frameNSurfaceClosedSideOffsets = string.Join("#", data.SideOffsets.Select(r => r.ToString(CultureInfo.InvariantCulture)));
            Settings.Default.frameNSurfaceClosedStartPos = tbStartPos.Text;

            Settings.Default.Save();
        }

        /// <summary>
        /// Rebuilds the preview from the current inputs. Any parse or geometry failure is swallowed
        /// and leaves the preview as it was, so bad input while typing does not raise errors.
        /// </summary>
        private void UpdateConduit()
        {
            try
            {
                getFormData();

                RhinoDoc doc = RhinoDoc.ActiveDoc;

                var tolerance = 0.1;
                int startpos = data.startPos;
                int framenum = data.frameNum;
                int frameSpace = data.frameSpace;

                // For each side: the picked surfaces, standalone copies of those faces, and the
                // breps that own them.
                var sideSrfs = sideRefs.Select(r => r.Select(m => m.Surface()).ToArray()).ToList();
                data.sideSrfBreps = sideSrfs.Select(r => r.Select(m => (m as BrepFace).DuplicateFace(true)).ToArray()).ToList();
                data.sideRefSolidBreps = sideRefs.Select(r => r.Select(m => m.Brep()).ToArray()).ToList();

                data.SideCenters = getSideCenters(sideRefs, data.sideSrfBreps);

                List<Guid> guids = new List<Guid>();
                Dictionary<Guid, Curve> geometry = new Dictionary<Guid, Curve>();
                int preGuidPosition = 0;
                var isTransversal = rbTransversal.Checked;

                List<Curve> allCurves = new List<Curve>();

                // One frame per step: with start 0, quantity 10 and spacing 500 the positions are
                // 0, 500, …, 4500. getFormData rejects zero spacing, which would loop forever
                // here. A negative spacing makes the end less than the start, so no frames are
                // drawn.
                for (int position = startpos; position < startpos + framenum * frameSpace; position += frameSpace)
                {
                    try
                    {
                        int sideError = 0;

                        // preGuidPosition is passed by reference and carries from one position to
                        // the next. A position whose curves cannot be built is skipped and the
                        // rest are still drawn.
                        var tuple = csFrameHandler.getNSurfaceClosedFrameCurvesAtPos(position, ref preGuidPosition, data, doc, isTransversal, ref sideError, this);
                        Curve[] curr = tuple.Item1;
                        Curve[] crvs = tuple.Item2;

                        allCurves.AddRange(curr);
                    }
                    catch { continue; }
                }

                csFrameConduitHandler.UpdateConduit(allCurves);
            }
            catch
            { }
        }

        /// <summary>
        /// For each side, returns the mean of one point per picked face. The point lies midway
        /// between the face and another face of the same brep that has the same edge length within
        /// 0.1 and does not touch it, such as the opposite face of a plate; for an 8 mm plate it
        /// lies 4 mm inside.
        /// </summary>
        private List<Point3d> getSideCenters(List<ObjRef[]> sideRefs, List<Brep[]> sideSrfBreps)
        {
            double tolerance = 0.1;
            List<Point3d> sideCenters = new List<Point3d>();

            for (int i = 0; i < sideRefs.Count; i++)
            {
                List<Point3d> faceCenters = new List<Point3d>();

                for (int j = 0; j < sideRefs[i].Length; j++)
                {
                    var osrf = sideRefs[i][j];
                    var location = sideSrfBreps[i][j];

                    double locationLength = location.Edges.Sum(r => r.GetLength());
                    List<BrepFace> faces = osrf.Brep().Faces.ToList();

                    Brep osolidCopy = null;
                    Point3d srfCenterOnFrameFace = Point3d.Unset;

                    foreach (var face in faces)
                    {
                        var solidCopy = face.DuplicateFace(true);
                        double solidCopyLength = solidCopy.Edges.Sum(r => r.GetLength());

                        // Perimeter equality is the test for a matching opposite face; faces
                        // touching or overlapping the picked one are then rejected by the
                        // intersection check.
                        if (Math.Abs(locationLength - solidCopyLength) < tolerance)
                        {
                            Intersection.BrepBrep(location, solidCopy, tolerance, out var curves, out var points);
                            if (curves != null) if (curves.Any()) continue;
                            if (points != null) if (points.Any()) continue;

                            var pt1 = solidCopy.GetBoundingBox(true).Center;
                            var pt2 = location.ClosestPoint(pt1);

                            // If several faces pass, the last one wins; if none do, the point
                            // stays Point3d.Unset and still goes into the average.
                            srfCenterOnFrameFace = (pt1 + pt2) / 2;
                        }
                    }

                    faceCenters.Add(srfCenterOnFrameFace);
                }

                sideCenters.Add(new Point3d(faceCenters.Sum(r => r.X) / faceCenters.Count, faceCenters.Sum(r => r.Y) / faceCenters.Count,
                    faceCenters.Sum(r => r.Z) / faceCenters.Count));
            }

            return sideCenters;
        }

        /// <summary>
        /// Throws on zero spacing or any text that does not parse; callers rely on this exception
        /// to detect invalid input.
        /// </summary>
        private void getFormData()
        {
            if (Convert.ToInt32(tbFrameSpace.Text) == 0) throw new Exception();

            // In transversal mode the start is read as a frame-position string, the same form the
            // Point button writes.
            if (rbTransversal.Checked)
                data.startPos = CmdAddFrame.getStartPosition(tbStartPos.Text);
            else
                data.startPos = Convert.ToInt32(tbStartPos.Text, CultureInfo.InvariantCulture);

            data.frameNum = Convert.ToInt32(tbFrameNum.Text);
            data.frameSpace = Convert.ToInt32(tbFrameSpace.Text);
            data.partThickness = tbThickness.Text.ParseThickness();
            data.addFlatbarToFrames = cbPlaceFB.Checked;
            data.fbType = tbFBType.Text;
            data.material = cbMaterial.Text;
            data.define = cbDefine.Checked;

            // These checkboxes exist only after side rows are built; before that they are null and
            // the side loop below runs zero times.
            var cb1 = this.Controls.Find("cbOffsetAllSame", true).FirstOrDefault() as CheckBox;
            var cb2 = this.Controls.Find("cbPreCutRadAllSame", true).FirstOrDefault() as CheckBox;
            var cb3 = this.Controls.Find("cbPreConRadAllSame", true).FirstOrDefault() as CheckBox;

            GetGeneratedFieldData(cb1, cb2, cb3);
        }

        /// <summary>
        /// Writes each side's three values and skip flag into data at index i, so the lists must
        /// already have an entry per side. Lengths go through InchToMM before ParseThickness.
        /// </summary>
        private void GetGeneratedFieldData(CheckBox cbOffsetAllSame, CheckBox cbPreCutRadAllSame, CheckBox cbPreConRadAllSame)
        {
            for (int i = 0; i < sideRefs.Count; i++)
            {
                var tb1 = ProcessTextBox(string.Format("tbSide{0}Offset", i + 1), "tbSide1Offset", cbOffsetAllSame, i);
                var tb2 = ProcessTextBox(string.Format("tbSide{0}PreCutRad", i + 1), "tbSide1PreCutRad", cbPreCutRadAllSame, i);
                var tb3 = ProcessTextBox(string.Format("tbSide{0}PreConRad", i + 1), "tbSide1PreConRad", cbPreConRadAllSame, i);

                data.SideOffsets[i] = tb1.Text.InchToMM().ParseThickness();
                data.sideCutoutRs[i] = tb2.Text.InchToMM().ParseThickness();
                data.sideOffsetConnectionRs[i] = tb3.Text.InchToMM().ParseThickness();

                data.SideSkips[i] = (this.Controls.Find(string.Format("cbSide{0}Skip", i + 1), true).FirstOrDefault() as CheckBox).Checked;
            }
        }

        /// <summary>
        /// Returns the text box named t1. For sides after the first, when cb is checked its text is
        /// copied from side 1 (t2) and the box is locked; unchecking unlocks it. Side 1 is always
        /// left editable.
        /// </summary>
        private TextBox ProcessTextBox(string t1, string t2, CheckBox cb, int i)
        {
            TextBox tb1 = this.Controls.Find(t1, true).FirstOrDefault() as TextBox;

            if (i != 0)
            {
                if (cb.Checked)
                {
                    TextBox tb2 = this.Controls.Find(t2, true).FirstOrDefault() as TextBox;

                    // The handler is detached during the copy because this runs inside the preview
                    // rebuild; otherwise setting Text would restart the timer and rebuild the
                    // preview again and again.
                    tb1.TextChanged -= formInputsChanged;
                    tb1.Text = tb2.Text;
                    tb1.Enabled = false;
                    tb1.TextChanged += formInputsChanged;
                }
                else
                {
                    tb1.Enabled = true;
                }
            }
            return tb1;
        }

        /// <summary>
        /// Starts each form session with no picked sides, then restores the material choice and the
        /// last start position from settings.
        /// </summary>
        private void FormNSurfaceClosedFrame_Load(object sender, EventArgs e)
        {
            resetRefPartCache();
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial,
                    Settings.Default.type3FormMaterialID);

            tbStartPos.Text = Settings.Default.frameNSurfaceClosedStartPos;
        }

        internal static void resetRefPartCache()
        {
            data = new csNSurfaceClosedFrameData();
            sideRefs = new List<ObjRef[]>();
        }

        private void FormNSurfaceClosedFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            csFrameHandler.cleanSideDots();
            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// skipIx is the 1-based side number. It ticks that side's Skip Offset box without starting
        /// a preview rebuild, and does nothing if the row does not exist.
        /// </summary>
        internal void CheckSkip(int skipIx)
        {
            var cbSkip = this.Controls[string.Format("cbSide{0}Skip", skipIx)] as CheckBox;
            if (cbSkip == null) return;
            cbSkip.CheckedChanged -= formInputsChanged;
            cbSkip.Checked = true;
            cbSkip.CheckedChanged += formInputsChanged;
        }
    }
}
