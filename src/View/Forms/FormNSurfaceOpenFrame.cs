/*
 * Collects reference surfaces and parameters for open frames that run across a chain of surfaces
 * in the Rhino document, previews the resulting section curves through a display conduit, and
 * finally generates the frames. The reference-parts button drives a fixed sequence of command-line
 * prompts: first the start girder with optional deck-end values and a flatbar, then any number of
 * side surfaces with per-side values, then the end girder and its values. The results go into
 * static reference fields and the shared data object. Per-side text boxes are created at run time
 * with names built from the side number, and getFormData reads them back by those same names, so
 * both must change together. Every watched input restarts a 200 ms timer whose tick re-parses the
 * form and rebuilds the preview at each frame position; creating parses once more, clears the side
 * dots and the preview, hands the data to csFrameHandler.genNSurfaceOpenFrames and closes the
 * dialog.
 */
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Selection state lives in static fields, so every instance of this dialog shares it and it
    /// outlives a closed dialog; resetRefPartCache, called on Load and before each selection run,
    /// is what clears it.
    /// </summary>
    public class FormNSurfaceOpenFrame : Form
    {
        /// <summary>
        /// Holds one array per side, in the order the sides were picked; entry i lines up with
        /// index i of the data object's side lists and with the run-time controls whose names carry
        /// the number i + 1.
        /// </summary>
        internal static List<ObjRef[]> sideRefs = new List<ObjRef[]>();
        /// <summary>
        /// Surfaces picked as the start and end boundary, null until chosen; UpdateConduit turns a
        /// null here into null girder breps.
        /// </summary>
        internal static ObjRef[] girderStartRefs = null;
        internal static ObjRef[] girderEndRefs = null;
        /// <summary>
        /// Flatbar objects at the start and end, either found from the girder surfaces or picked by
        /// the user. While one is null its FB cutout radius is forced to 0 and AutoFixFBAngles
        /// leaves the angles alone.
        /// </summary>
        internal static ObjRef fbStartRef = null;
        internal static ObjRef fbEndRef = null;
        /// <summary>
        /// Parameter object filled from the prompts and, before each preview or creation, from the
        /// form controls; it is replaced by a fresh instance whenever the selection starts over.
        /// </summary>
        internal static csNSurfaceOpenFrameData data = new csNSurfaceOpenFrameData();
        /// <summary>
        /// Debounce timer: formInputsChanged restarts it on each edit, and its tick rebuilds the
        /// preview once input has been quiet for 200 ms.
        /// </summary>
        private Timer selectionChangedTimer;
        private RadioButton rbTransversal;
        private GroupBox groupBox1;
        private RadioButton rbLongitudinal;
        private CheckBox cbDefine;
        private Button btnSelectRefParts;
        private PictureBox pbInfo;
        private ComboBox cbMaterial;
        private Label label15;
        private Button btnStartPosPt;
        private Label lblPosDesc;
        private TextBox tbFBType;
        private Label label9;
        private CheckBox cbPlaceFB;
        private Button btnCreate;
        private TextBox tbThickness;
        private Label label5;
        private TextBox tbFrameNum;
        private Label label6;
        private TextBox tbFrameSpace;
        private Label label7;
        private TextBox tbStartPos;
        private Label label8;
        private TextBox tbEndFBAngle;
        private Label label1;
        private TextBox tbStartFBAngle;
        private Label label2;
        private PictureBox pictureBox5;
        private TextBox tbStartFBCutoutR;
        private Label label3;
        private TextBox tbEndFBCutoutR;
        private Label label4;
        private TextBox tbEndGirderCutoutR;
        private Label label10;
        private System.ComponentModel.IContainer components = null;

        public FormNSurfaceOpenFrame()
        {
            InitializeComponent();

            this.Icon = Resources.valvivellcon;

            // Created here rather than in the designer code; it does not run until an input
            // changes.
            selectionChangedTimer = new Timer();
            selectionChangedTimer.Interval = 200;
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }

        /// <summary>
        /// Stopping first makes the tick one-shot, so the preview is rebuilt once per burst of
        /// edits instead of every 200 ms.
        /// </summary>
        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            UpdateConduit();
        }

        /// <summary>
        /// Runs the whole interactive selection. Old dots and the preview are removed and the data
        /// object is replaced before any prompt, so stale geometry never shows while the user
        /// picks. The dialog is pushed behind the viewports during picking, and the finally block
        /// brings it forward and keeps it on top even when a prompt throws.
        /// </summary>
        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            cleanSideDots();
            try { data.SideCenters = null; } catch { }
            csFrameConduitHandler.DisableConduit();

            data = new csNSurfaceOpenFrameData();

            RhinoDoc.ActiveDoc.Views.Redraw();

            try
            {
                this.SendToBack();

                resetRefPartCache();
                bool girderStartApplyDeckType = false;
                bool girderEndApplyDeckType = false;

                // Accepts surfaces only, several allowed, with no preselection. The deck-end
                // branch is entered only when none of the picked surfaces carries the "NSType"
                // user string "Girder" and the user agrees.
                RhinoGet.GetMultipleObjects("Select girder surface(s)", false, ObjectType.Surface, out girderStartRefs);
                if (girderStartRefs != null)
                {
                    if (SelectedRefIsNotGirder(girderStartRefs))
                    {
                        DialogResult ask = csLogger.ask("Do you want to apply deck end type?");
                        if (ask == DialogResult.Yes)
                        {
                            girderStartApplyDeckType = true;

                            // Each pass rebuilds the prompt so it shows the latest values. Picking
                            // an option asks for a number; options are numbered in AddOption
                            // order, 1 DeckSideLength and 2 EndCutLength. Any other result, such
                            // as Enter or space, ends the loop.
                            while (true)
                            {
                                GetOption startFBOption = new GetOption();
                                startFBOption.SetCommandPrompt("Enter deck end type parameters or press space to continue");
                                startFBOption.AddOption("DeckSideLength", data.startC.ToString(CultureInfo.InvariantCulture));
                                startFBOption.AddOption("EndCutLength", data.startE.ToString(CultureInfo.InvariantCulture));

                                GetResult getResult = startFBOption.Get();
                                if (getResult == GetResult.Option)
                                {
                                    int optionIndex = startFBOption.OptionIndex();

                                    if (optionIndex == 1)
                                    {
                                        double startC = data.startC;
                                        RhinoGet.GetNumber("DeckSideLength", true, ref startC);
                                        data.startC = startC;
                                    }
                                    else if (optionIndex == 2)
                                    {
                                        double startE = data.startE;
                                        RhinoGet.GetNumber("EndCutLength", true, ref startE);
                                        data.startE = startE;
                                    }
                                }
                                else
                                    break;
                            }
                        }
                    }

                    // A faceplate found from the girder surfaces is used directly. Otherwise the
                    // user is asked for a flatbar only while startC (DeckSideLength) is still 0,
                    // so a deck side length entered above means no start flatbar prompt.
                    RhinoObject fbStart = csFrameHandler.GetFaceplateObject(girderStartRefs);
                    if (fbStart != null)
                        fbStartRef = new ObjRef(fbStart.Id);
                    else
                    {
                        if (data.startC == 0)
                            RhinoGet.GetOneObject("Select flatbar or press space to continue", false, ObjectType.Brep, out fbStartRef);
                    }

                    while (true)
                    {
                        GetOption startOption = new GetOption();
                        startOption.SetCommandPrompt("Enter start side parameters or press space to continue");
                        startOption.AddOption("ConnectionAngle", data.startFBAngle.ToString(CultureInfo.InvariantCulture));
                        // FBCutoutRadius is offered only when there is a start flatbar. Without
                        // one the radius is set to 0 and only option 1, ConnectionAngle, can come
                        // back.
                        if (fbStartRef == null)
                            data.startFBCutoutR = 0;
                        else
                            startOption.AddOption("FBCutoutRadius", data.startFBCutoutR.ToString(CultureInfo.InvariantCulture));

                        GetResult getResult = startOption.Get();
                        if (getResult == GetResult.Option)
                        {
                            int optionIndex = startOption.OptionIndex();

                            if (optionIndex == 1)
                            {
                                double startFBAngle = data.startFBAngle;
                                RhinoGet.GetNumber("ConnectionAngle", true, ref startFBAngle);
                                data.startFBAngle = startFBAngle;
                            }
                            else if (optionIndex == 2)
                            {
                                double startFBCutoutR = data.startFBCutoutR;
                                RhinoGet.GetNumber("FBCutoutRadius", true, ref startFBCutoutR);
                                data.startFBCutoutR = startFBCutoutR;
                            }
                        }
                        else
                            break;
                    }
                }

                // Defaults for the first side. Because these locals live outside the loop, each
                // later side starts from what the previous side used unless stored values exist
                // for its index.
                double sideOffset = 100;
                double sideCutoutR = 20;
                double sideConnectionR = 100;
                bool skipOffset = false;
                int secCounter = 1;

                bool isDone = false;

                while (true)
                {
                    // When the side lists hold no entry at index secCounter - 1, the read throws
                    // and is swallowed, leaving the carried-over values in place. Example: if side
                    // 1 used Offset 150 and the lists have one entry, side 2 is offered 150.
                    try
                    {
                        sideOffset = data.SideOffsets[secCounter - 1];
                        sideCutoutR = data.sideCutoutRs[secCounter - 1];
                        sideConnectionR = data.sideOffsetConnectionRs[secCounter - 1];
                        skipOffset = data.SideSkips[secCounter - 1];
                    }
                    catch { }

                    GetObject getDeck = new GetObject();
                    getDeck.GeometryFilter = ObjectType.Surface;
                    getDeck.SetCommandPrompt($"Enter parameters and select {secCounter}. side surface(s)");
                    getDeck.AddOption("Offset", sideOffset.ToString(CultureInfo.InvariantCulture));
                    getDeck.AddOption("PreviousCutoutRadius", sideCutoutR.ToString(CultureInfo.InvariantCulture));
                    getDeck.AddOption("PreviousConnectionRadius", sideConnectionR.ToString(CultureInfo.InvariantCulture));
                    getDeck.AddOption("SkipOffset", skipOffset ? "Yes" : "No");

                    // Requires at least one surface, with no upper limit (maximum 0). An option
                    // result changes one value and re-prompts the same side. An object result
                    // records the side or, for a confirmed girder, ends the loop. Anything else,
                    // such as Enter, ends the side loop and leads to the end-girder prompt.
                    GetResult getResult = getDeck.GetMultiple(1, 0);
                    if (getResult == GetResult.Option)
                    {
                        var optionIndex = getDeck.OptionIndex();
                        if (optionIndex == 1)
                        {
                            RhinoGet.GetNumber("Offset", true, ref sideOffset);
                            // Writes back only when this side already has an entry; a new side
                            // gets its values appended once its surfaces are picked.
                            try { data.SideOffsets[secCounter - 1] = sideOffset; } catch { }
                        }
                        else if (optionIndex == 2)
                        {
                            RhinoGet.GetNumber("PreviousCutoutRadius", true, ref sideCutoutR);
                            try { data.sideCutoutRs[secCounter - 1] = sideCutoutR; } catch { }
                        }
                        else if (optionIndex == 3)
                        {
                            RhinoGet.GetNumber("PreviousConnectionRadius", true, ref sideConnectionR);
                            try { data.sideOffsetConnectionRs[secCounter - 1] = sideConnectionR; } catch { }
                        }
                        else if (optionIndex == 4)
                        {
                            skipOffset = !skipOffset;
                            try { data.SideSkips[secCounter - 1] = skipOffset; } catch { }
                        }
                    }
                    else if (getResult == GetResult.Object)
                    {
                        var objRefs = getDeck.Objects();
                        // Picking a surface tagged as a girder and confirming makes it the end
                        // girder directly, so the separate end-girder prompt below is skipped.
                        if (IsGirderSelected(objRefs))
                        {
                            // tekrar seçmesine gerek kalmadı
                            girderEndRefs = objRefs;
                            isDone = true;
                            break;
                        }

                        sideRefs.Add(objRefs);

                        // Overwrites the values stored at an existing index. If the write throws,
                        // as it does when this side has no entry yet, all four values are appended
                        // instead.
                        try
                        {
                            data.SideOffsets[secCounter - 1] = sideOffset;
                            data.sideCutoutRs[secCounter - 1] = sideCutoutR;
                            data.sideOffsetConnectionRs[secCounter - 1] = sideConnectionR;
                            data.SideSkips[secCounter - 1] = skipOffset;
                        }
                        catch
                        {
                            data.SideOffsets.Add(sideOffset);
                            data.sideCutoutRs.Add(sideCutoutR);
                            data.sideOffsetConnectionRs.Add(sideConnectionR);
                            data.SideSkips.Add(skipOffset);
                        }
                        // The dot label uses the 1-based side number, matching the prompt and the
                        // form rows.
                        addSideDot(getDeck.Objects(), secCounter);
                        secCounter++;
                    }
                    else
                        break; // enter'a basarsa
                }

                // Asked only when the side loop ended with Enter rather than with a confirmed
                // girder pick.
                if(!isDone)
                {
                    RhinoGet.GetMultipleObjects("Select girder surface(s)", false, ObjectType.Surface, out girderEndRefs);
                }

                if (girderEndRefs != null)
                {
                    // Same flow as the start side, but it stores into the end values endC and
                    // endE.
                    if (SelectedRefIsNotGirder(girderEndRefs))
                    {
                        DialogResult ask = csLogger.ask("Do you want to apply deck end type?");
                        if (ask == DialogResult.Yes)
                        {
                            girderEndApplyDeckType = true;

                            while (true)
                            {
                                GetOption endOption = new GetOption();
                                endOption.SetCommandPrompt("Enter deck end type parameters or press space to continue");
                                endOption.AddOption("DeckSideLength", data.endC.ToString(CultureInfo.InvariantCulture));
                                endOption.AddOption("EndCutLength", data.endE.ToString(CultureInfo.InvariantCulture));

                                GetResult getResult = endOption.Get();
                                if (getResult == GetResult.Option)
                                {
                                    int optionIndex = endOption.OptionIndex();

                                    if (optionIndex == 1)
                                    {
                                        double endC = data.endC;
                                        RhinoGet.GetNumber("DeckSideLength", true, ref endC);
                                        data.endC = endC;
                                    }
                                    else if (optionIndex == 2)
                                    {
                                        double endE = data.endE;
                                        RhinoGet.GetNumber("EndCutLength", true, ref endE);
                                        data.endE = endE;
                                    }
                                }
                                else
                                    break;
                            }
                        }
                    }

                    RhinoObject fbEnd = csFrameHandler.GetFaceplateObject(girderEndRefs);
                    if (fbEnd != null)
                        fbEndRef = new ObjRef(fbEnd.Id);
                    else
                    {
                        // As at the start, a flatbar is asked for only while endC (the end
                        // DeckSideLength) is 0.
                        if (data.endC == 0)
                            RhinoGet.GetOneObject("Select flatbar or press space to continue", false, ObjectType.Brep, out fbEndRef);
                    }

                    // End options are numbered ConnectionAngle 1 and GirderCutoutRadius 2, plus
                    // FBCutoutRadius 3 only when there is an end flatbar.
                    while (true)
                    {
                        GetOption endOption = new GetOption();
                        endOption.SetCommandPrompt("Enter end side parameters or press space to continue");
                        endOption.AddOption("ConnectionAngle", data.endFBAngle.ToString(CultureInfo.InvariantCulture));
                        endOption.AddOption("GirderCutoutRadius", data.endGirderCutoutR.ToString(CultureInfo.InvariantCulture));
                        if (fbEndRef == null)
                            data.endFBCutoutR = 0;
                        else
                            endOption.AddOption("FBCutoutRadius", data.endFBCutoutR.ToString(CultureInfo.InvariantCulture));

                        GetResult getResult = endOption.Get();
                        if (getResult == GetResult.Option)
                        {
                            int optionIndex = endOption.OptionIndex();

                            if (optionIndex == 1)
                            {
                                double endFBAngle = data.endFBAngle;
                                RhinoGet.GetNumber("ConnectionAngle", true, ref endFBAngle);
                                data.endFBAngle = endFBAngle;
                            }
                            else if (optionIndex == 2)
                            {
                                double endGirderCutoutR = data.endGirderCutoutR;
                                RhinoGet.GetNumber("GirderCutoutRadius", true, ref endGirderCutoutR);
                                data.endGirderCutoutR = endGirderCutoutR;
                            }
                            else if (optionIndex == 3)
                            {
                                double endFBCutoutR = data.endFBCutoutR;
                                RhinoGet.GetNumber("FBCutoutRadius", true, ref endFBCutoutR);
                                data.endFBCutoutR = endFBCutoutR;
                            }

                        }
                        else
                            break;
                    }
                }

                // Persists the prompt values before copying them into the fixed text boxes. Those
                // assignments raise TextChanged and restart the preview timer.
                saveCache();
                tbStartFBAngle.Text = data.startFBAngle.ToString(CultureInfo.InvariantCulture);
                tbStartFBCutoutR.Text = data.startFBCutoutR.ToString(CultureInfo.InvariantCulture);
                tbEndFBAngle.Text = data.endFBAngle.ToString(CultureInfo.InvariantCulture);
                tbEndFBCutoutR.Text = data.endFBCutoutR.ToString(CultureInfo.InvariantCulture);
                tbEndGirderCutoutR.Text = data.endGirderCutoutR.ToString(CultureInfo.InvariantCulture);
                // Builds the per-side and deck-end rows from the values just collected. These rows
                // must exist before UpdateConduit, because getFormData looks each one up by name.
                addFormSideFields(girderStartApplyDeckType, girderEndApplyDeckType);

                UpdateConduit();
                // Runs after the preview so it can flip an angle's sign in its text box. That edit
                // restarts the timer, and the preview is rebuilt with the corrected sign 200 ms
                // later.
                AutoFixFBAngles();
            }
            finally
            {
                this.BringToFront();
                this.TopMost = true;
            }
        }

        /// <summary>
        /// Returns true when no reference carries the girder tag, which includes an empty array.
        /// </summary>
        private bool SelectedRefIsNotGirder(ObjRef[] girderRefs)
        {
            return !girderRefs.Any(r => r.Object().Attributes.GetUserString("NSType") == "Girder");
        }
        /// <summary>
        /// Asks only when at least one picked surface is tagged as a girder, and returns true only
        /// for a Yes answer.
        /// </summary>
        private bool IsGirderSelected(ObjRef[] selObjRefs)
        {
            if (selObjRefs.Any(r => r.Object().Attributes.GetUserString("NSType") == "Girder"))
            {
                DialogResult ask = csLogger.ask("Do you want end frame with selected girder?");
                if (ask == DialogResult.Yes)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the sign of the start and end connection angles. A 100-unit test line is centred
        /// on a flatbar curve's start point, along the side frame curve's end tangent. The line is
        /// turned both ways by the angle, and the text is negated when the copy turned by the
        /// negative angle lies nearer the neighbouring side's deck curve. Only the angle text boxes
        /// change, not data.
        /// </summary>
        private void AutoFixFBAngles()
        {
            bool isTransversal = rbTransversal.Checked;

            int startPosition = data.startPos;
            int frameNum = data.frameNum;
            int frameSpace = data.frameSpace;
            // Section plane of the first frame. Transversal uses the YZ plane moved to x =
            // startPos; longitudinal uses the ZX plane moved to y = startPos. For example,
            // startPos 2000 transversal gives the plane x = 2000.
            Plane notMovingPlane = Plane.WorldYZ;
            notMovingPlane.Translate(new Vector3d(new Point3d(startPosition, 0, 0)));
            if (!isTransversal)
            {
                notMovingPlane = Plane.WorldZX;
                notMovingPlane.Translate(new Vector3d(new Point3d(0, startPosition, 0)));
            }

            // Result items are 1 start side frame curves, 2 end side frame curves, 3 start flatbar
            // curves, 4 end flatbar curves and 5 per-side deck curves.
            var curves = csFrameHandler.getNSurfaceOpenSectionInts(data, notMovingPlane);

            Curve[] startSideFrameCurves = curves.Item1;
            Curve[] endSideFrameCurves = curves.Item2;
            Curve[] startFBCurves = curves.Item3;
            Curve[] endFBCurves = curves.Item4;
            List<Curve[]> sideDeckCurves = curves.Item5;

            // Both flatbars are needed; with either one missing, the angles stay as typed.
            if (fbStartRef == null || fbEndRef == null)
                return;

            // While no start flatbar curves come back, queries up to frameNum more times, moving
            // the plane one frame space further after each query (along X for transversal, Y for
            // longitudinal).
            int tries = 0;
            while (startFBCurves == null && tries++ < frameNum)
            {
                curves = csFrameHandler.getNSurfaceOpenSectionInts(data, notMovingPlane);

                startSideFrameCurves = curves.Item1;
                endSideFrameCurves = curves.Item2;
                startFBCurves = curves.Item3;
                endFBCurves = curves.Item4;
                sideDeckCurves = curves.Item5;

                if (isTransversal)
                    notMovingPlane.Translate(new Vector3d(new Point3d(frameSpace, 0, 0)));
                else
                    notMovingPlane.Translate(new Vector3d(new Point3d(0, frameSpace, 0)));
            }

            if (startFBCurves == null)
                return;

            // Both ends start at the flatbar curve's start point and are then pushed 50 units
            // either way along the tangent, giving a line of length 100 centred on that point.
            Point3d start1 = new Point3d(startFBCurves[0].PointAtStart);
            Point3d end1 = new Point3d(startFBCurves[0].PointAtStart);
            start1.Transform(Transform.Translation(startSideFrameCurves[0].TangentAtEnd * 50));
            end1.Transform(Transform.Translation(-startSideFrameCurves[0].TangentAtEnd * 50));

            Curve cw = new Line(start1, end1).ToNurbsCurve();

            Curve ccw = new Line(start1, end1).ToNurbsCurve();

            // Rotates about the plane normal through the flatbar point, with degrees converted to
            // radians (45 gives π/4). cw turns by the negative angle, ccw by the positive one.
            cw.Transform(Transform.Rotation(-(data.startFBAngle * Math.PI) / 180, notMovingPlane.ZAxis, startFBCurves[0].PointAtStart));
            ccw.Transform(Transform.Rotation((data.startFBAngle * Math.PI) / 180, notMovingPlane.ZAxis, startFBCurves[0].PointAtStart));

            // No deck curves on the first side at this plane means there is nothing to measure
            // against.
            if (sideDeckCurves[0].Length == 0)
                return;

            // For each rotated line, the distance is the smaller of its two endpoints' distances
            // to the first side's first deck curve.
            sideDeckCurves[0][0].ClosestPoint(cw.PointAtStart, out double param);
            sideDeckCurves[0][0].ClosestPoint(cw.PointAtEnd, out double param2);

            double cwd1 = new double[] {
                sideDeckCurves[0][0].PointAt(param).DistanceTo(cw.PointAtStart),
                sideDeckCurves[0][0].PointAt(param2).DistanceTo(cw.PointAtEnd) }.Min();


            sideDeckCurves[0][0].ClosestPoint(ccw.PointAtStart, out param);
            sideDeckCurves[0][0].ClosestPoint(ccw.PointAtEnd, out param2);

            double ccwd1 = new double[] {
                sideDeckCurves[0][0].PointAt(param).DistanceTo(ccw.PointAtStart),
                sideDeckCurves[0][0].PointAt(param2).DistanceTo(ccw.PointAtEnd) }.Min();

            // Example with angle 45: if the line turned by -45° ends nearer the deck curve, the
            // start text becomes "-45"; otherwise it keeps its value.
            if (cwd1 < ccwd1)
                tbStartFBAngle.Text = (-data.startFBAngle).ToString(CultureInfo.InvariantCulture);

            // Without end flatbar curves, only the start angle can have changed.
            if (endFBCurves == null)
                return;

            start1 = new Point3d(endFBCurves[0].PointAtStart);
            end1 = new Point3d(endFBCurves[0].PointAtStart);
            start1.Transform(Transform.Translation(endSideFrameCurves[0].TangentAtEnd * 50));
            end1.Transform(Transform.Translation(-endSideFrameCurves[0].TangentAtEnd * 50));

            cw = new Line(start1, end1).ToNurbsCurve();

            ccw = new Line(start1, end1).ToNurbsCurve();

            // Here cw turns by the positive angle, but the rule matches the start. The text is
            // negated when the line turned by the negative angle lies nearer, measured this time
            // against the last side's first deck curve.
            cw.Transform(Transform.Rotation((data.endFBAngle * Math.PI) / 180, notMovingPlane.ZAxis, endFBCurves[0].PointAtStart));
            ccw.Transform(Transform.Rotation(-(data.endFBAngle * Math.PI) / 180, notMovingPlane.ZAxis, endFBCurves[0].PointAtStart));

            sideDeckCurves.Last()[0].ClosestPoint(cw.PointAtStart, out param);
            sideDeckCurves.Last()[0].ClosestPoint(cw.PointAtEnd, out param2);

            cwd1 = new double[] {
                sideDeckCurves.Last()[0].PointAt(param).DistanceTo(cw.PointAtStart),
                sideDeckCurves.Last()[0].PointAt(param2).DistanceTo(cw.PointAtEnd) }.Min();


            sideDeckCurves.Last()[0].ClosestPoint(ccw.PointAtStart, out param);
            sideDeckCurves.Last()[0].ClosestPoint(ccw.PointAtEnd, out param2);

            ccwd1 = new double[] {
                sideDeckCurves.Last()[0].PointAt(param).DistanceTo(ccw.PointAtStart),
                sideDeckCurves.Last()[0].PointAt(param2).DistanceTo(ccw.PointAtEnd) }.Min();

            if (ccwd1 < cwd1)
                tbEndFBAngle.Text = (-data.endFBAngle).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Places a text dot at the mean of the selection points of the picked surfaces. For
        /// example, picks at (0,0,0) and (100,0,0) give a dot at (50,0,0), labelled "1. Side" for
        /// side 1.
        /// </summary>
        private void addSideDot(ObjRef[] objRefs, int sideCounter)
        {
            var centerPoints = objRefs.Select(r => r.SelectionPoint()).ToList();
            Point3d total = Point3d.Origin;

            foreach (var center in centerPoints)
            {
                total += center;
            }
            total = total / objRefs.Count();

            Guid id = RhinoDoc.ActiveDoc.Objects.AddTextDot($"{sideCounter}. Side", total);

            // The user string marks the dot so cleanSideDots can find and delete it later;
            // CommitChanges writes the changed attributes back to the document.
            RhinoObject textDot = new ObjRef(id).Object();
            textDot.Attributes.SetUserString("NSFrameSideDot", "true");
            textDot.CommitChanges();
        }

        // Control.DeviceDpi (.NET Framework 4.7) is missing from Mono's Windows Forms: the same figure from the form's graphics
        private new int DeviceDpi { get { using (var g = CreateGraphics()) return (int)g.DpiX; } }

        /// <summary>
        /// Rebuilds the dynamic rows from scratch: an optional start-deck row, one row per side,
        /// then an optional end-deck row, each 26 units (times the DPI scale) below the last.
        /// Control names must match those that getFormData and resetFormSideFields look up.
        /// </summary>
        private void addFormSideFields(bool deckTypeStart, bool deckTypeEnd)
        {
            resetFormSideFields();

            double scale = DeviceDpi / 96f; // default is 100% at dpi of 96, 200 percent => 2, 62.5% => 0.625

            // Widens the form to fit the columns that start at x = 424. At 144 DPI the scale is
            // 1.5 and the width becomes 1500.
            this.Width = (1000 * scale).ToInt();

            // Labels sit at y 132 and text boxes at y 128, four units higher, so their text lines
            // up; at scale 1.5 these become 198 and 192.
            int line = (132 * scale).ToInt(); // text line
            int lineText = (128 * scale).ToInt(); // text line

            if (deckTypeStart)
            {
                csFormHandler.AddLabel("lblStartDeck", "Start Deck > ", new Point((424 * scale).ToInt(), line), this);
                csFormHandler.AddLabel("lblStartDeckDeckSideLength", "DeckSideLength: ", new Point((502 * scale).ToInt(), line), this);
                csFormHandler.AddLabel("lblStartDeckEndCutLength", "EndCutLength: ", new Point((660 * scale).ToInt(), line), this);

                csFormHandler.AddTextbox("tbStartDeckDeckSideLength", data.startC, (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((609 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));
                csFormHandler.AddTextbox("tbStartDeckEndCutLength", data.startE, (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((765 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));

                line += (26 * scale).ToInt();
                lineText += (26 * scale).ToInt();
            }

            for (int i = 0; i < sideRefs.Count; i++)
            {
                csFormHandler.AddLabel($"lblSide{i + 1}", $"{i + 1}. Side > ", new Point((424 * scale).ToInt(), line), this);
                csFormHandler.AddLabel($"lblSide{i + 1}Offset", "Offset: ", new Point((482 * scale).ToInt(), line), this);
                csFormHandler.AddLabel($"lblSide{i + 1}PreCutRad", "Pre Cutout Radius: ", new Point((580 * scale).ToInt(), line), this);
                csFormHandler.AddLabel($"lblSide{i + 1}PreConRad", "Pre Connection Radius:", new Point((736 * scale).ToInt(), line), this);

                csFormHandler.AddTextbox($"tbSide{i + 1}Offset", data.SideOffsets[i], (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((529 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));
                csFormHandler.AddTextbox($"tbSide{i + 1}PreCutRad", data.sideCutoutRs[i], (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((685 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));
                csFormHandler.AddTextbox($"tbSide{i + 1}PreConRad", data.sideOffsetConnectionRs[i], (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((861 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));
                // The Skip checkbox sits 2 units higher still and starts checked when the side's
                // skip flag is set.
                csFormHandler.AddCheckBox($"cbSide{i + 1}Skip", "Skip Offset", new Point((901 * scale).ToInt(), line - (2 * scale).ToInt()), this, new EventHandler(formInputsChanged), data.SideSkips[i]);

                line += (26 * scale).ToInt();
                lineText += (26 * scale).ToInt();
            }

            if (deckTypeEnd)
            {
                csFormHandler.AddLabel("lblEndDeck", "End Deck > ", new Point((424 * scale).ToInt(), line), this);
                csFormHandler.AddLabel("lblEndDeckDeckSideLength", "DeckSideLength: ", new Point((502 * scale).ToInt(), line), this);
                csFormHandler.AddLabel("lblEndDeckEndCutLength", "EndCutLength: ", new Point((660 * scale).ToInt(), line), this);

                csFormHandler.AddTextbox("tbEndDeckDeckSideLength", data.endC, (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((609 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));
                csFormHandler.AddTextbox("tbEndDeckEndCutLength", data.endE, (40 * scale).ToInt(), (20 * scale).ToInt(), new Point((765 * scale).ToInt(), lineText), this, new EventHandler(formInputsChanged));

                line += (26 * scale).ToInt();
                lineText += (26 * scale).ToInt();
            }

            // Height grows by one row for each side beyond 12. For example, 15 sides at scale 1
            // add 3 × 26 = 78.
            if(sideRefs.Count > 12)
            {
                int count = sideRefs.Count - 12;
                this.Height += (count * (26 * scale).ToInt());
            }

            this.Refresh();
        }

        /// <summary>
        /// Removes the rows added earlier so a new selection does not stack duplicates.
        /// </summary>
        private void resetFormSideFields()
        {
            int i = 0;
            // Walks side numbers from 1 and stops at the first number whose row label is missing.
            while (true)
            {
                Control lb = this.Controls.Find($"lblSide{i + 1}", true).FirstOrDefault();
                if (lb == null)
                    break;

                this.Controls.Remove(lb);
                this.Controls.Remove(this.Controls.Find($"lblSide{i + 1}Offset", true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find($"lblSide{i + 1}PreCutRad", true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find($"lblSide{i + 1}PreConRad", true).FirstOrDefault());

                this.Controls.Remove(this.Controls.Find($"tbSide{i + 1}Offset", true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find($"tbSide{i + 1}PreCutRad", true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find($"tbSide{i + 1}PreConRad", true).FirstOrDefault());
                this.Controls.Remove(this.Controls.Find($"cbSide{i + 1}Skip", true).FirstOrDefault());

                i++;
            }

            foreach (string name in new[] { "lblStartDeck", "lblStartDeckDeckSideLength", "lblStartDeckEndCutLength", "tbStartDeckDeckSideLength", "tbStartDeckEndCutLength",
                "lblEndDeck", "lblEndDeckDeckSideLength", "lblEndDeckEndCutLength", "tbEndDeckDeckSideLength", "tbEndDeckEndCutLength" })
            {
                Control c;
                // Repeats the search until nothing is found and removes each control from its
                // actual parent, so every copy of a deck control goes, wherever it is nested.
                while ((c = this.Controls.Find(name, true).FirstOrDefault()) != null)
                    c.Parent.Controls.Remove(c);
            }
        }

        /// <summary>
        /// Stores the values in user settings and saves them. Lists are joined with "#" in
        /// invariant culture, so offsets 100 and 150.5 become "100#150.5", and the start position
        /// is kept as typed.
        /// </summary>
        private void saveCache()
        {
            Settings.Default.frameNSurfaceOpenStartFBAngle = data.startFBAngle;
            Settings.Default.frameNSurfaceOpenEndFBAngle = data.endFBAngle;

            Settings.Default.frameNSurfaceOpenStartFBCutoutR = data.startFBCutoutR;
            Settings.Default.frameNSurfaceOpenEndFBCutoutR = data.endFBCutoutR;
            Settings.Default.frameNSurfaceOpenEndGirderCutoutR = data.endGirderCutoutR;

            Settings.Default.frameNSurfaceOpenSideCutoutRs = string.Join("#", data.sideCutoutRs.Select(r => r.ToString(CultureInfo.InvariantCulture)));
            Settings.Default.frameNSurfaceOpenSideOffsetConnectionRs = string.Join("#", data.sideOffsetConnectionRs.Select(r => r.ToString(CultureInfo.InvariantCulture)));
            Settings.Default.frameNSurfaceOpenSideOffsets = string.Join("#", data.SideOffsets.Select(r => r.ToString(CultureInfo.InvariantCulture)));

            Settings.Default.frameNSurfaceOpenStartPos = tbStartPos.Text;

            Settings.Default.Save();
        }

        /// <summary>
        /// Rebuilds the preview. Any exception is swallowed, including a parse error or a zero
        /// frame space from getFormData, so the last preview stays until the input is valid again.
        /// </summary>
        private void UpdateConduit()
        {
            try
            {
                getFormData();

                var doc = RhinoDoc.ActiveDoc;
                double offsetMM = 0.1;

                int startPosition = data.startPos;
                int frameNum = data.frameNum;
                int frameSpace = data.frameSpace;

                // Each picked face is duplicated into a standalone brep; the Surface() of a face
                // reference is cast to BrepFace for that.
                data.fbStartBrep = fbStartRef == null ? null : fbStartRef.Brep();
                data.fbEndBrep = fbEndRef == null ? null : fbEndRef.Brep();

                Surface[] girderStartSrfs = girderStartRefs == null ? null : girderStartRefs.Select(r => r.Surface()).ToArray();
                Surface[] girderEndSrfs = girderEndRefs == null ? null : girderEndRefs.Select(r => r.Surface()).ToArray();
                List<Surface[]> sideSrfs = sideRefs.Select(r => r.Select(m => m.Surface()).ToArray()).ToList();

                data.girderStartBreps = girderStartSrfs == null ? null : girderStartSrfs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                data.girderEndBreps = girderEndSrfs == null ? null : girderEndSrfs.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                data.sideSrfBreps = sideSrfs.Select(r => r.Select(m => (m as BrepFace).DuplicateFace(true)).ToArray()).ToList();

                // Side centers are computed once per selection, since the fresh data object starts
                // without them, and are reused on later refreshes.
                if (data.SideCenters == null)
                    data.SideCenters = getSideCenters(sideRefs, data.sideSrfBreps);

                List<Guid> guids = new List<Guid>();
                Dictionary<Guid, Curve> dots = new Dictionary<Guid, Curve>();

                int circleGuideCounter = 0;
                bool isTransversal = rbTransversal.Checked;

                List<Curve> curves = new List<Curve>();

                // Makes one section per frame: start 0, space 500 and count 10 give positions 0,
                // 500, …, 4500. A frameSpace of 0 never reaches this loop, because getFormData
                // throws first, which keeps the loop from running forever.
                for (int pos = startPosition; pos < startPosition + frameNum * frameSpace; pos += frameSpace)
                {
                    // A failure at one position drops only that frame's curves; the counter passed
                    // by ref carries across positions.
                    try
                    {
                        var result = csFrameHandler.getNSurfaceOpenFrameCurvesAtPos(pos, ref circleGuideCounter, data, doc, isTransversal);
                        Curve[] posCurves = result.Item1;
                        Curve dotPointCurve = result.Item2;

                        curves.AddRange(posCurves);
                    }
                    catch { }
                }

                // Hands the curves from all positions to the conduit in one call.
                csFrameConduitHandler.UpdateConduit(curves);
            }
            catch { }
        }

        /// <summary>
        /// For each side, finds a point between its picked face and a matching face of the same
        /// brep, such as the face on the other side of a plate. A face matches when its perimeter
        /// equals the picked face's within 0.1 and it has no intersection curves or points with it
        /// at tolerance 0.1. The point is the midpoint between the matching face's bounding-box
        /// centre and its closest point on the picked face; with no match it stays Point3d.Unset,
        /// and with several the last wins.
        /// </summary>
        private List<Point3d> getSideCenters(List<ObjRef[]> sideRefs, List<Brep[]> sideSrfBreps)
        {
            List<Point3d> centers = new List<Point3d>();

            for (int i = 0; i < sideRefs.Count; i++)
            {
                // Only the first surface picked for a side is used.
                ObjRef sideOffsetRef = sideRefs[i][0];
                Brep sideOffsetBrep = sideSrfBreps[i][0];

                double originalPerimeter = sideOffsetBrep.Edges.Select(r => r.GetLength()).Sum();

                var brpFaces = sideOffsetRef.Brep().Faces.ToList();

                Point3d center = Point3d.Unset;

                foreach (var face in brpFaces)
                {
                    Brep dupFace = face.DuplicateFace(true);

                    double facePerimeter = dupFace.Edges.Select(r => r.GetLength()).Sum();

                    if (Math.Abs(originalPerimeter - facePerimeter) < 0.1)
                    {
                        Intersection.BrepBrep(sideOffsetBrep, dupFace, 0.1, out Curve[] intCurves, out Point3d[] intPoints);
                        if (intCurves != null)
                            if (intCurves.Any())
                                continue;

                        if (intPoints != null)
                            if (intPoints.Any())
                                continue;

                        Point3d dupCenter = dupFace.GetBoundingBox(true).Center;
                        Point3d closestPt1 = sideOffsetBrep.ClosestPoint(dupCenter);
                        center = (dupCenter + closestPt1) / 2d;
                    }
                }

                centers.Add(center);
            }

            return centers;
        }

        /// <summary>
        /// Copies every control into data and throws on a zero frame space or on any text that does
        /// not parse; callers rely on that exception to reject bad input. Deck rows are read only
        /// when they exist, and side rows for every entry of sideRefs.
        /// </summary>
        private void getFormData()
        {
            if (Convert.ToInt32(tbFrameSpace.Text) == 0)
                throw new Exception();

            // Transversal start positions are text parsed by CmdAddFrame.getStartPosition (the
            // hint reads FrameNumber+Distance); longitudinal ones are plain integers.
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

            data.startFBAngle = double.Parse(tbStartFBAngle.Text, CultureInfo.InvariantCulture);
            // Radius and length texts pass through InchToMM before ParseThickness, while angles
            // are parsed directly as invariant-culture numbers.
            data.startFBCutoutR = tbStartFBCutoutR.Text.InchToMM().ParseThickness();

            data.endFBAngle = double.Parse(tbEndFBAngle.Text, CultureInfo.InvariantCulture);
            data.endFBCutoutR = tbEndFBCutoutR.Text.InchToMM().ParseThickness();
            data.endGirderCutoutR = tbEndGirderCutoutR.Text.InchToMM().ParseThickness();

            var t1 = this.Controls.Find("tbStartDeckDeckSideLength", true).FirstOrDefault();
            if (t1 != null)
            {
                data.startC = (t1 as TextBox).Text.InchToMM().ParseThickness();
                data.startE = (this.Controls.Find("tbStartDeckEndCutLength", true).FirstOrDefault() as TextBox).Text.InchToMM().ParseThickness();
            }

            for (int i = 0; i < sideRefs.Count; i++)
            {
                data.SideOffsets[i] = (this.Controls.Find($"tbSide{i + 1}Offset", true).FirstOrDefault() as TextBox).Text.InchToMM().ParseThickness();
                data.sideCutoutRs[i] = (this.Controls.Find($"tbSide{i + 1}PreCutRad", true).FirstOrDefault() as TextBox).Text.InchToMM().ParseThickness();
                data.sideOffsetConnectionRs[i] = (this.Controls.Find($"tbSide{i + 1}PreConRad", true).FirstOrDefault() as TextBox).Text.InchToMM().ParseThickness();
                data.SideSkips[i] = (this.Controls.Find($"cbSide{i + 1}Skip", true).FirstOrDefault() as CheckBox).Checked;
            }

            var t2 = this.Controls.Find("tbEndDeckDeckSideLength", true).FirstOrDefault();
            if (t2 != null)
            {
                data.endC = (t2 as TextBox).Text.InchToMM().ParseThickness();
                data.endE = (this.Controls.Find("tbEndDeckEndCutLength", true).FirstOrDefault() as TextBox).Text.InchToMM().ParseThickness();
            }

        }

        /// <summary>
        /// Restarts the timer on each change, so a burst of keystrokes such as typing "500" quickly
        /// leads to a single preview rebuild 200 ms after the last key.
        /// </summary>
        private void formInputsChanged(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }

        /// <summary>
        /// Fills the start position from a picked point: transversal turns X into a position
        /// string, and longitudinal uses Y rounded to an integer. The text change restarts the
        /// preview timer; cancelling leaves the box unchanged.
        /// </summary>
        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            GetPoint getPoint = new GetPoint();
            getPoint.SetCommandPrompt("Select start position point");
            getPoint.AcceptNothing(false);
            GetResult getResult = getPoint.Get();

            if (getResult == GetResult.Point)
            {
                Point3d p = getPoint.Point();

                if (rbTransversal.Checked)
                    tbStartPos.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(p.X));
                else
                    tbStartPos.Text = Convert.ToInt32(p.Y).ToString();
            }
            else
                return;
        }

        /// <summary>
        /// Needs at least one side. Settings are saved before parsing, so the prompt values and the
        /// typed start position are kept even if parsing then fails and the dialog stays open.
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
                csLogger.showMB("Please check the input values!");
                return;
            }

            // Removes dots and the preview before generating, so only the created frames remain in
            // the views.
            cleanSideDots();
            csFrameConduitHandler.DisableConduit();

            bool isTransversal = rbTransversal.Checked;

            csFrameHandler.genNSurfaceOpenFrames(data, isTransversal);

            // Closing raises FormClosing, which clears the dots and the conduit again and redraws.
            Close();
        }

        /// <summary>
        /// Only the side list is checked; the girders and flatbars may still be null here.
        /// </summary>
        private bool refPartsSelected()
        {
            if (sideRefs == null)
                return false;

            if (!sideRefs.Any())
                return false;

            return true;
        }

        /// <summary>
        /// Runs however the dialog closes, so no side dots or preview curves are left behind.
        /// </summary>
        private void FormNSurfaceOpenFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            cleanSideDots();
            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void cleanSideDots()
        {
            // Finds the dots by the user string that addSideDot sets.
            RhinoObject[] preDots = RhinoDoc.ActiveDoc.Objects.FindByUserString("NSFrameSideDot", "true", true);

            foreach (var dot in preDots)
                RhinoDoc.ActiveDoc.Objects.Delete(dot, true, true);
        }

        /// <summary>
        /// The flatbar type matters only when flatbars are placed, so its box is enabled only while
        /// the checkbox is checked.
        /// </summary>
        private void cbPlaceFB_CheckedChanged(object sender, EventArgs e)
        {
            tbFBType.Enabled = cbPlaceFB.Checked;
        }

        /// <summary>
        /// Starts from an empty selection and fills the fixed parameter boxes from the fresh data
        /// object.
        /// </summary>
        private void FormNSurfaceOpenFrame_Load(object sender, EventArgs e)
        {
            resetRefPartCache();

            // Detaches the handlers while the boxes are filled, so these assignments trigger no
            // preview rebuild, then attaches them again. The -= also removes the designer's
            // subscription, leaving one per box after Load.
            tbStartFBAngle.TextChanged -= new EventHandler(formInputsChanged);
            tbStartFBCutoutR.TextChanged -= new EventHandler(formInputsChanged);
            tbEndFBAngle.TextChanged -= new EventHandler(formInputsChanged);
            tbEndFBCutoutR.TextChanged -= new EventHandler(formInputsChanged);
            tbEndGirderCutoutR.TextChanged -= new EventHandler(formInputsChanged);

            tbStartFBAngle.Text = data.startFBAngle.ToString(CultureInfo.InvariantCulture);
            tbStartFBCutoutR.Text = data.startFBCutoutR.ToString(CultureInfo.InvariantCulture);
            tbEndFBAngle.Text = data.endFBAngle.ToString(CultureInfo.InvariantCulture);
            tbEndFBCutoutR.Text = data.endFBCutoutR.ToString(CultureInfo.InvariantCulture);
            tbEndGirderCutoutR.Text = data.endGirderCutoutR.ToString(CultureInfo.InvariantCulture);

            tbStartFBAngle.TextChanged += new EventHandler(formInputsChanged);
            tbStartFBCutoutR.TextChanged += new EventHandler(formInputsChanged);
            tbEndFBAngle.TextChanged += new EventHandler(formInputsChanged);
            tbEndFBCutoutR.TextChanged += new EventHandler(formInputsChanged);
            tbEndGirderCutoutR.TextChanged += new EventHandler(formInputsChanged);

            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial, Settings.Default.type6FormMaterialID);

            // tbStartPos keeps its designer handler, so this assignment starts the preview timer
            // whenever the stored text differs from the current one.
            tbStartPos.Text = Settings.Default.frameNSurfaceOpenStartPos;
        }

        /// <summary>
        /// Internal and static so code outside the dialog can clear the shared selection; it also
        /// replaces data, dropping any values held in it.
        /// </summary>
        internal static void resetRefPartCache()
        {
            data = new csNSurfaceOpenFrameData();
            sideRefs = new List<ObjRef[]>();
            girderStartRefs = null;
            girderEndRefs = null;

            fbStartRef = null;
            fbEndRef = null;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbTransversal = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbLongitudinal = new System.Windows.Forms.RadioButton();
            this.cbDefine = new System.Windows.Forms.CheckBox();
            this.btnSelectRefParts = new System.Windows.Forms.Button();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.btnStartPosPt = new System.Windows.Forms.Button();
            this.lblPosDesc = new System.Windows.Forms.Label();
            this.tbFBType = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbPlaceFB = new System.Windows.Forms.CheckBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.tbThickness = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbFrameNum = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbFrameSpace = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbStartPos = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbEndFBAngle = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbStartFBAngle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.tbStartFBCutoutR = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbEndFBCutoutR = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbEndGirderCutoutR = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // rbTransversal
            // 
            this.rbTransversal.AutoSize = true;
            this.rbTransversal.Checked = true;
            this.rbTransversal.Location = new System.Drawing.Point(66, 10);
            this.rbTransversal.Name = "rbTransversal";
            this.rbTransversal.Size = new System.Drawing.Size(80, 17);
            this.rbTransversal.TabIndex = 0;
            this.rbTransversal.TabStop = true;
            this.rbTransversal.Text = "Transversal";
            this.rbTransversal.UseVisualStyleBackColor = true;
            this.rbTransversal.CheckedChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLongitudinal);
            this.groupBox1.Controls.Add(this.rbTransversal);
            this.groupBox1.Location = new System.Drawing.Point(159, 261);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 32);
            this.groupBox1.TabIndex = 207;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Orientation";
            // 
            // rbLongitudinal
            // 
            this.rbLongitudinal.AutoSize = true;
            this.rbLongitudinal.Location = new System.Drawing.Point(153, 10);
            this.rbLongitudinal.Name = "rbLongitudinal";
            this.rbLongitudinal.Size = new System.Drawing.Size(82, 17);
            this.rbLongitudinal.TabIndex = 1;
            this.rbLongitudinal.Text = "Longitudinal";
            this.rbLongitudinal.UseVisualStyleBackColor = true;
            // 
            // cbDefine
            // 
            this.cbDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new System.Drawing.Point(21, 496);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new System.Drawing.Size(118, 17);
            this.cbDefine.TabIndex = 204;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectRefParts.Location = new System.Drawing.Point(145, 492);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new System.Drawing.Size(131, 23);
            this.btnSelectRefParts.TabIndex = 203;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new System.EventHandler(this.btnSelectRefParts_Click);
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(10, 10);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 202;
            this.pbInfo.TabStop = false;
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(256, 92);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(144, 21);
            this.cbMaterial.TabIndex = 201;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(197, 95);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 200;
            this.label15.Text = "Material : ";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new System.Drawing.Point(358, 295);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new System.Drawing.Size(44, 26);
            this.btnStartPosPt.TabIndex = 199;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new System.EventHandler(this.btnStartPosPt_Click);
            // 
            // lblPosDesc
            // 
            this.lblPosDesc.AutoSize = true;
            this.lblPosDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPosDesc.Location = new System.Drawing.Point(240, 322);
            this.lblPosDesc.Name = "lblPosDesc";
            this.lblPosDesc.Size = new System.Drawing.Size(119, 13);
            this.lblPosDesc.TabIndex = 198;
            this.lblPosDesc.Text = "FrameNumber+Distance";
            // 
            // tbFBType
            // 
            this.tbFBType.Enabled = false;
            this.tbFBType.Location = new System.Drawing.Point(285, 427);
            this.tbFBType.Name = "tbFBType";
            this.tbFBType.Size = new System.Drawing.Size(100, 20);
            this.tbFBType.TabIndex = 183;
            this.tbFBType.Text = "FB-80x8";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(204, 430);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 13);
            this.label9.TabIndex = 194;
            this.label9.Text = "Flatbar Type : ";
            // 
            // cbPlaceFB
            // 
            this.cbPlaceFB.AutoSize = true;
            this.cbPlaceFB.Location = new System.Drawing.Point(285, 455);
            this.cbPlaceFB.Name = "cbPlaceFB";
            this.cbPlaceFB.Size = new System.Drawing.Size(88, 17);
            this.cbPlaceFB.TabIndex = 184;
            this.cbPlaceFB.Text = "Place Flatbar";
            this.cbPlaceFB.UseVisualStyleBackColor = true;
            this.cbPlaceFB.CheckedChanged += new System.EventHandler(this.cbPlaceFB_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreate.Location = new System.Drawing.Point(282, 492);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 23);
            this.btnCreate.TabIndex = 185;
            this.btnCreate.Text = "Create Frames";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(285, 401);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(100, 20);
            this.tbThickness.TabIndex = 182;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(214, 404);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 193;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new System.Drawing.Point(285, 375);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new System.Drawing.Size(100, 20);
            this.tbFrameNum.TabIndex = 181;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(192, 378);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 192;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new System.Drawing.Point(285, 349);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new System.Drawing.Size(100, 20);
            this.tbFrameSpace.TabIndex = 180;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(200, 352);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 191;
            this.label7.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new System.Drawing.Point(252, 299);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new System.Drawing.Size(100, 20);
            this.tbStartPos.TabIndex = 179;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(168, 302);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 190;
            this.label8.Text = "Start Position : ";
            // 
            // tbEndFBAngle
            // 
            this.tbEndFBAngle.Location = new System.Drawing.Point(300, 177);
            this.tbEndFBAngle.Name = "tbEndFBAngle";
            this.tbEndFBAngle.Size = new System.Drawing.Size(100, 20);
            this.tbEndFBAngle.TabIndex = 210;
            this.tbEndFBAngle.Text = "45";
            this.tbEndFBAngle.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(213, 180);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 211;
            this.label1.Text = "End FB Angle : ";
            // 
            // tbStartFBAngle
            // 
            this.tbStartFBAngle.Location = new System.Drawing.Point(300, 125);
            this.tbStartFBAngle.Name = "tbStartFBAngle";
            this.tbStartFBAngle.Size = new System.Drawing.Size(100, 20);
            this.tbStartFBAngle.TabIndex = 208;
            this.tbStartFBAngle.Text = "45";
            this.tbStartFBAngle.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(210, 128);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 209;
            this.label2.Text = "Start FB Angle : ";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox5.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox5.Location = new System.Drawing.Point(235, 12);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(163, 74);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 212;
            this.pictureBox5.TabStop = false;
            // 
            // tbStartFBCutoutR
            // 
            this.tbStartFBCutoutR.Location = new System.Drawing.Point(300, 151);
            this.tbStartFBCutoutR.Name = "tbStartFBCutoutR";
            this.tbStartFBCutoutR.Size = new System.Drawing.Size(100, 20);
            this.tbStartFBCutoutR.TabIndex = 213;
            this.tbStartFBCutoutR.Text = "45";
            this.tbStartFBCutoutR.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(170, 154);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 13);
            this.label3.TabIndex = 214;
            this.label3.Text = "Start FB Cutout Radius : ";
            // 
            // tbEndFBCutoutR
            // 
            this.tbEndFBCutoutR.Location = new System.Drawing.Point(300, 203);
            this.tbEndFBCutoutR.Name = "tbEndFBCutoutR";
            this.tbEndFBCutoutR.Size = new System.Drawing.Size(100, 20);
            this.tbEndFBCutoutR.TabIndex = 215;
            this.tbEndFBCutoutR.Text = "45";
            this.tbEndFBCutoutR.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(173, 206);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 13);
            this.label4.TabIndex = 216;
            this.label4.Text = "End FB Cutout Radius : ";
            // 
            // tbEndGirderCutoutR
            // 
            this.tbEndGirderCutoutR.Location = new System.Drawing.Point(300, 229);
            this.tbEndGirderCutoutR.Name = "tbEndGirderCutoutR";
            this.tbEndGirderCutoutR.Size = new System.Drawing.Size(100, 20);
            this.tbEndGirderCutoutR.TabIndex = 217;
            this.tbEndGirderCutoutR.Text = "45";
            this.tbEndGirderCutoutR.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(158, 232);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(136, 13);
            this.label10.TabIndex = 218;
            this.label10.Text = "End Girder Cutout Radius : ";
            // 
            // FormNSurfaceOpenFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 527);
            this.Controls.Add(this.tbEndGirderCutoutR);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbEndFBCutoutR);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbStartFBCutoutR);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.tbEndFBAngle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbStartFBAngle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbDefine);
            this.Controls.Add(this.btnSelectRefParts);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnStartPosPt);
            this.Controls.Add(this.lblPosDesc);
            this.Controls.Add(this.tbFBType);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cbPlaceFB);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.tbThickness);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbFrameNum);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbFrameSpace);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbStartPos);
            this.Controls.Add(this.label8);
            this.MinimumSize = new System.Drawing.Size(428, 566);
            this.Name = "FormNSurfaceOpenFrame";
            this.Text = "N-Surface Open Frame";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormNSurfaceOpenFrame_FormClosing);
            this.Load += new System.EventHandler(this.FormNSurfaceOpenFrame_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Disposes the designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
