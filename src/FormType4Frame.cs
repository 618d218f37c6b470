/*
 * Dialog that collects the dimensions for a series of type 4 frames, previews their reference
 * curves in Rhino and passes the values to CmdAddFrame.genType4 to build them. The user picks
 * three sets of Brep parts, which stay in the part ref fields until a new selection starts. Edits
 * to the dimension boxes restart a short timer, and its tick rebuilds the preview through
 * csFrameConduitHandler. Field values are kept between sessions in a "~"-separated string in the
 * application settings and loaded back when the form opens. Creating frames parses the form, turns
 * off the preview, saves the values, generates the frames and closes the form.
 */
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    public class FormType4Frame : Form
    {
        /// <summary>
        /// Debounce timer: each wired input change restarts it, so the preview is rebuilt once, 200
        /// ms after the last change, not on every keystroke.
        /// </summary>
        private Timer selectionChangedTimer;

        public FormType4Frame()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            // Created here but not started; formInputsChanged starts it.
            selectionChangedTimer = new Timer();
            selectionChangedTimer.Interval = 200;
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }

        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick fires once per burst of edits; the next change starts the
            // timer again.
            selectionChangedTimer.Stop();
            UpdateConduit();
        }
        private TextBox tbR3;
        private System.Windows.Forms.Label label13;
        private TextBox tbA;
        private System.Windows.Forms.Label label12;
        private TextBox tbB;
        private System.Windows.Forms.Label label11;
        private TextBox tbC;
        private System.Windows.Forms.Label label10;
        private TextBox tbFBType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox cbPlaceFB;
        private Button btnCreate;
        private TextBox tbThickness;
        private System.Windows.Forms.Label label5;
        private TextBox tbFrameNum;
        private System.Windows.Forms.Label label6;
        private TextBox tbFrameSpace;
        private System.Windows.Forms.Label label7;
        private TextBox tbStartPos;
        private System.Windows.Forms.Label label8;
        private TextBox tbR2;
        private System.Windows.Forms.Label label4;
        private TextBox tbR1;
        private System.Windows.Forms.Label label3;
        private TextBox tbR5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbl;
        private Button btnStartPosPt;
        private ComboBox cbMaterial;
        private System.Windows.Forms.Label label15;
        private PictureBox pbInfo;
        private CheckBox cbDefine;
        private Button btnSelectRefParts;
        /// <summary>
        /// Breps picked for the first, second and third reference parts. Each is null until picked
        /// and is set back to null when a new selection begins, and refPartsSelected tests exactly
        /// that.
        /// </summary>
        private ObjRef[] part1Refs = null;
        private ObjRef[] part2Refs = null;
        private ObjRef[] part3Refs = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves the form open with a message when parts are missing or a field cannot be parsed,
        /// so the user can correct the input and try again.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {

            if (!refPartsSelected())
            {
                csLogger.showMB("Please select reference parts!");
                return;
            }

            CmdAddFrame.Type4Data type4Data;
            try
            {
                type4Data = getType4FormData();
            }
            catch (Exception)
            {
                csLogger.showMB("Please enter valid numeric values!");
                return;
            }
            // The preview is switched off before generating so its curves are not drawn over the
            // new frames. Values are cached only here, after parsing has succeeded, so rejected
            // input is never saved.
            csFrameConduitHandler.DisableConduit();
            updateCache();
            CmdAddFrame.genType4(part1Refs, part2Refs, part3Refs, type4Data);
            // Closing raises FormClosing, which disables the conduit again and redraws the views.
            Close();

        }

        /// <summary>
        /// Reads every field into a Type4Data, and callers catch anything thrown by Convert.ToInt32
        /// or the parsing helpers on bad text. The dimension boxes go through InchToMM before
        /// ParseThickness, while the thickness box is parsed as entered.
        /// </summary>
        private CmdAddFrame.Type4Data getType4FormData()
        {
            // A spacing of 0 is rejected by throwing, because the preview loop steps by frameSpace
            // and would never advance.
            if (Convert.ToInt32(tbFrameSpace.Text) == 0) throw new Exception();

            var pos = CmdAddFrame.getStartPosition(tbStartPos.Text);

            return new CmdAddFrame.Type4Data()
            {
                startPos = pos,
                frameNum = Convert.ToInt32(tbFrameNum.Text),
                frameSpace = Convert.ToInt32(tbFrameSpace.Text),
                A = tbA.Text.InchToMM().ParseThickness(),
                B = tbB.Text.InchToMM().ParseThickness(),
                C = tbC.Text.InchToMM().ParseThickness(),
                R1 = tbR1.Text.InchToMM().ParseThickness(),
                R2 = tbR2.Text.InchToMM().ParseThickness(),
                R3 = tbR3.Text.InchToMM().ParseThickness(),
                R5 = tbR5.Text.InchToMM().ParseThickness(),
                partThickness = tbThickness.Text.ParseThickness(),
                addFlatbarToFrames = cbPlaceFB.Checked,
                material = cbMaterial.Text,
                fbType = tbFBType.Text,
                define = cbDefine.Checked
            };

        }

        /// <summary>
        /// Saves the material id and the define flag as their own settings. It then writes the
        /// field texts into the shared string cache, whose entries look like "type4_frameNum_10"
        /// joined by "~" and which also holds entries of other form types.
        /// </summary>
        private void updateCache()
        {
            // With no material selected, SelectedValue is null and Convert.ToInt32 stores 0.
            Properties.Settings.Default.type4FormMaterialID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.type4Define = cbDefine.Checked;
            Properties.Settings.Default.Save();


            var cache = Properties.Settings.Default.typeFormCache;
            var types = cache.Split("~".ToArray());

            // If any type4 entry exists, the cache is rebuilt in place: entries of other types are
            // copied unchanged and each type4 entry gets the current text for its key. Keys not
            // already present are not added. Otherwise all thirteen type4 entries are appended.
            var cacheFound = FormType1Frame.typeExists(types, "type4");
            if (cacheFound)
            {
                var newCache = "";
                foreach (var t in types)
                {
                    if (!t.Contains("type4"))
                    {
                        newCache = newCache + "~" + t;
                        continue;
                    }
                    // The key is the middle segment, so "type4_R1_150" gives R1. getCacheKeyValue
                    // maps an unknown key to an empty value.
                    var key = t.Split("_".ToArray())[1];
                    var value = getCacheKeyValue(key);

                    newCache = newCache + "~" + "type4" + "_" + key + "_" + value;
                }
                Properties.Settings.Default.typeFormCache = newCache;
                Properties.Settings.Default.Save();
                return;
            }
            addTypeToCache(cache);
        }
        /// <summary>
        /// Appends each field as one "~type4_key_value" entry to the existing cache, so entries of
        /// other types are kept.
        /// </summary>
        private void addTypeToCache(string cache)
        {
            cache = cache + "~" + "type4" + "_" + "startPos" + "_" + tbStartPos.Text;
            cache = cache + "~" + "type4" + "_" + "frameSpace" + "_" + tbFrameSpace.Text;
            cache = cache + "~" + "type4" + "_" + "frameNum" + "_" + tbFrameNum.Text;
            cache = cache + "~" + "type4" + "_" + "A" + "_" + tbA.Text;
            cache = cache + "~" + "type4" + "_" + "B" + "_" + tbB.Text;
            cache = cache + "~" + "type4" + "_" + "C" + "_" + tbC.Text;
            cache = cache + "~" + "type4" + "_" + "R1" + "_" + tbR1.Text;
            cache = cache + "~" + "type4" + "_" + "R2" + "_" + tbR2.Text;
            cache = cache + "~" + "type4" + "_" + "R3" + "_" + tbR3.Text;
            cache = cache + "~" + "type4" + "_" + "R5" + "_" + tbR5.Text;
            cache = cache + "~" + "type4" + "_" + "partThickness" + "_" + tbThickness.Text;
            cache = cache + "~" + "type4" + "_" + "addFlatbarToFrames" + "_" + cbPlaceFB.Checked.ToString();
            cache = cache + "~" + "type4" + "_" + "fbType" + "_" + tbFBType.Text;
            Properties.Settings.Default.typeFormCache = cache;
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Maps a cache key back to its control text. The flatbar checkbox is stored with
        /// Boolean.ToString, as "True" or "False".
        /// </summary>
        private string getCacheKeyValue(string key)
        {
            var value = "";
            switch (key)
            {
                case "startPos": value = tbStartPos.Text; break;
                case "frameSpace": value = tbFrameSpace.Text; break;
                case "frameNum": value = tbFrameNum.Text; break;
                case "A": value = tbA.Text; break;
                case "B": value = tbB.Text; break;
                case "C": value = tbC.Text; break;
                case "R1": value = tbR1.Text; break;
                case "R2": value = tbR2.Text; break;
                case "R3": value = tbR3.Text; break;
                case "R5": value = tbR5.Text; break;
                case "partThickness": value = tbThickness.Text; break;
                case "addFlatbarToFrames": value = cbPlaceFB.Checked.ToString(); break;
                case "fbType": value = tbFBType.Text; break;
            }
            return value;
        }


        /// <summary>
        /// Runs after InitializeComponent, so cached values overwrite the designer defaults.
        /// Material and define come from their own settings; the other fields come from the type4
        /// entries of the string cache.
        /// </summary>
        private void FormType4Frame_Load(object sender, EventArgs e)
        {
            loadMaterialsAndBlocks();

            cbDefine.Checked = Properties.Settings.Default.type4Define;

            var cache = Properties.Settings.Default.typeFormCache;
            var types = cache.Split("~".ToArray());

            foreach (var t in types)
            {
                // Entries of other form types are skipped. For "type4_frameSpace_500" the key is
                // frameSpace and the value is 500.
                if (!t.Contains("type4")) continue;
                var key = t.Split("_".ToArray())[1];
                var value = t.Split("_".ToArray())[2];

                switch (key)
                {
                    case "startPos": tbStartPos.Text = value; break;
                    case "frameSpace": tbFrameSpace.Text = value; break;
                    case "frameNum": tbFrameNum.Text = value; break;
                    case "A": tbA.Text = value; break;
                    case "B": tbB.Text = value; break;
                    case "C": tbC.Text = value; break;
                    case "R1": tbR1.Text = value; break;
                    case "R2": tbR2.Text = value; break;
                    case "R3": tbR3.Text = value; break;
                    case "R5": tbR5.Text = value; break;
                    case "partThickness": tbThickness.Text = value; break;
                    // Parses the text written by Boolean.ToString back into the checkbox.
                    case "addFlatbarToFrames": cbPlaceFB.Checked = Convert.ToBoolean(value); break;
                    case "fbType": tbFBType.Text = value; break;
                }
            }

        }

        private void loadMaterialsAndBlocks()
        {
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial, Properties.Settings.Default.type4FormMaterialID);
        }

        /// <summary>
        /// Lets the user click a point in the viewport and uses only its X coordinate, formatted by
        /// csFramePositionHandler. Cancelling, or any result other than a point, leaves the box
        /// unchanged.
        /// </summary>
        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            var gp = new GetPoint();
            gp.SetCommandPrompt("Select start position point");
            gp.AcceptNothing(false);
            var result = gp.Get();
            if (result == Rhino.Input.GetResult.Point)
            {
                var pt = gp.Point();
                // Convert.ToInt32 rounds to the nearest integer with halves going to even, so
                // 1234.5 gives 1234 and 1235.5 gives 1236. Setting Text raises TextChanged, which
                // schedules a preview refresh.
                tbStartPos.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(pt.X));
            }
        }

        /// <summary>
        /// Opens the user manual in a web browser process.
        /// </summary>
        private void pbInfo_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        /// <summary>
        /// Asks for the three part sets one after another and stops at the first prompt that does
        /// not succeed.
        /// </summary>
        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            // Clearing all three first means a cancelled prompt leaves the selection incomplete,
            // so creation and preview stay blocked until all three sets are picked again.
            resetRefPartCache();

            var result = RhinoGet.GetMultipleObjects("Select 1. part(s)", false, ObjectType.Brep, out part1Refs);
            if (result != Result.Success)
            {
                csLogger.log("Frame generation failed!");
                return;
            }

            result = RhinoGet.GetMultipleObjects("Select 2. part(s)", false, ObjectType.Brep, out part2Refs);
            if (result != Result.Success)
            {
                csLogger.log("Frame generation failed!");
                return;
            }

            result = RhinoGet.GetMultipleObjects("Select 3. part(s)", false, ObjectType.Brep, out part3Refs);
            if (result != Result.Success)
            {
                csLogger.log("Frame generation failed!");
                return;
            }

            // Schedules a preview with the new parts, the same way an input change does.
            formInputsChanged(null, null);
        }

        /// <summary>
        /// Shared TextChanged handler for the start, spacing, quantity, A, B, C and R boxes.
        /// Thickness, flatbar and material are not wired to it, so changing them does not refresh
        /// the preview. Calling Stop then Start restarts the 200 ms interval.
        /// </summary>
        private void formInputsChanged(object sender, System.EventArgs e)
        {
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }

        /// <summary>
        /// Rebuilds the preview: for each frame position it asks CmdAddFrame.getType4CurvesAtPos
        /// for curves and passes the collected curves to the conduit. If the form cannot be read,
        /// the outer catch skips the conduit update and the previous preview stays.
        /// </summary>
        private void UpdateConduit()
        {
            try
            {
                // Without all three part sets there is nothing to cut, so the preview is left as
                // is.
                if (!refPartsSelected())
                    return;

                var data = getType4FormData();

                var doc = RhinoDoc.ActiveDoc;
                var brepTESm = 0.1;

                var startPos = data.startPos;
                var frameNum = data.frameNum;
                var frameSpace = data.frameSpace;

                var A = data.A;
                var B = data.B;
                var C = data.C;

                var R1 = data.R1;
                var R2 = data.R2;
                var R3 = data.R3;
                var R5 = data.R5;

                var partThickness = data.partThickness;
                var addFlatbarToFrames = data.addFlatbarToFrames;

                // Brep geometry is resolved once here and shared by every position.
                var part1Breps = part1Refs.Select(r => r.Brep()).ToArray();
                var part2Breps = part2Refs.Select(r => r.Brep()).ToArray();
                var part3Breps = part3Refs.Select(r => r.Brep()).ToArray();

                var guids = new List<Guid>();
                var R1ids = new Dictionary<Guid, Curve>();
                var R2ids = new Dictionary<Guid, Curve>();
                var R5ids = new Dictionary<Guid, Curve>();

                var layerIndex = 0;
                var allRefCurves = new List<Curve>();

                // Positions start at startPos and step by frameSpace, frameNum times: with the
                // defaults 0, 500 and 10, i takes 0, 500, …, 4500. A quantity of 0 gives no
                // positions and an empty preview.
                for (int i = startPos; i < startPos + frameNum * frameSpace; i += frameSpace)
                {
                    try
                    {
                        // layerIndex is passed by ref and carries over from one call to the next.
                        // A failure at one position is caught, so the other positions are still
                        // previewed.
                        var r1r2Curves = CmdAddFrame.getType4CurvesAtPos(i, brepTESm, ref layerIndex, part1Breps, part2Breps,
                            part3Breps, data, doc);

                        var part1Cuts = r1r2Curves.Item1;
                        var part2Cuts = r1r2Curves.Item2;

                        // Only the Item1 curves are drawn; Item2 is read but not added to the
                        // preview.
                        allRefCurves.AddRange(part1Cuts);
                    }
                    catch { }


                }

                csFrameConduitHandler.UpdateConduit(allRefCurves);
            }
            catch { }
        }

        /// <summary>
        /// True only after all three selection prompts in btnSelectRefParts_Click have succeeded.
        /// </summary>
        private bool refPartsSelected()
        {
            if (part1Refs == null) return false;
            if (part2Refs == null) return false;
            if (part3Refs == null) return false;
            return true;
        }

        private void resetRefPartCache()
        {
            part1Refs = null;
            part2Refs = null;
            part3Refs = null;
        }

        /// <summary>
        /// Whether frames were created or the dialog was dismissed, the preview is turned off and
        /// the views are redrawn so its curves disappear.
        /// </summary>
        private void FormType4Frame_FormClosing(object sender, FormClosingEventArgs e)
        {
            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Sets "User Manual" as the hover text of the info icon.
        /// </summary>
        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            var tt = new ToolTip();
            tt.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// The flatbar type box is editable only while flatbars are to be placed; the designer
        /// starts it disabled.
        /// </summary>
        private void cbPlaceFB_CheckedChanged(object sender, EventArgs e)
        {
            tbFBType.Enabled = cbPlaceFB.Checked;
        }


        /// <summary>
        /// Disposes the designer components only on an explicit Dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The Text values set here are defaults that FormType4Frame_Load replaces
        /// with cached values where present.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormType4Frame));
            this.tbR3 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbA = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbB = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbC = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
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
            this.tbR2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbR1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbR5 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbl = new System.Windows.Forms.Label();
            this.btnStartPosPt = new System.Windows.Forms.Button();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.cbDefine = new System.Windows.Forms.CheckBox();
            this.btnSelectRefParts = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // tbR3
            // 
            this.tbR3.Location = new System.Drawing.Point(615, 216);
            this.tbR3.Name = "tbR3";
            this.tbR3.Size = new System.Drawing.Size(100, 20);
            this.tbR3.TabIndex = 86;
            this.tbR3.Text = "100";
            this.tbR3.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(579, 219);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(30, 13);
            this.label13.TabIndex = 109;
            this.label13.Text = "R3 : ";
            // 
            // tbA
            // 
            this.tbA.Location = new System.Drawing.Point(615, 60);
            this.tbA.Name = "tbA";
            this.tbA.Size = new System.Drawing.Size(100, 20);
            this.tbA.TabIndex = 80;
            this.tbA.Text = "100";
            this.tbA.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(579, 63);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(23, 13);
            this.label12.TabIndex = 108;
            this.label12.Text = "A : ";
            // 
            // tbB
            // 
            this.tbB.Location = new System.Drawing.Point(615, 86);
            this.tbB.Name = "tbB";
            this.tbB.Size = new System.Drawing.Size(100, 20);
            this.tbB.TabIndex = 81;
            this.tbB.Text = "100";
            this.tbB.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(579, 89);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(23, 13);
            this.label11.TabIndex = 107;
            this.label11.Text = "B : ";
            // 
            // tbC
            // 
            this.tbC.Location = new System.Drawing.Point(615, 112);
            this.tbC.Name = "tbC";
            this.tbC.Size = new System.Drawing.Size(100, 20);
            this.tbC.TabIndex = 82;
            this.tbC.Text = "100";
            this.tbC.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(579, 115);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(23, 13);
            this.label10.TabIndex = 106;
            this.label10.Text = "C : ";
            // 
            // tbFBType
            // 
            this.tbFBType.Enabled = false;
            this.tbFBType.Location = new System.Drawing.Point(615, 433);
            this.tbFBType.Name = "tbFBType";
            this.tbFBType.Size = new System.Drawing.Size(100, 20);
            this.tbFBType.TabIndex = 93;
            this.tbFBType.Text = "FB-80x8";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(534, 436);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 13);
            this.label9.TabIndex = 105;
            this.label9.Text = "Flatbar Type : ";
            // 
            // cbPlaceFB
            // 
            this.cbPlaceFB.AutoSize = true;
            this.cbPlaceFB.Location = new System.Drawing.Point(615, 461);
            this.cbPlaceFB.Name = "cbPlaceFB";
            this.cbPlaceFB.Size = new System.Drawing.Size(88, 17);
            this.cbPlaceFB.TabIndex = 94;
            this.cbPlaceFB.Text = "Place Flatbar";
            this.cbPlaceFB.UseVisualStyleBackColor = true;
            this.cbPlaceFB.CheckedChanged += new System.EventHandler(this.cbPlaceFB_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(615, 495);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 23);
            this.btnCreate.TabIndex = 95;
            this.btnCreate.Text = "Create Frames";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(615, 407);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(100, 20);
            this.tbThickness.TabIndex = 92;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(544, 410);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 104;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new System.Drawing.Point(615, 381);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new System.Drawing.Size(100, 20);
            this.tbFrameNum.TabIndex = 91;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(522, 384);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 103;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new System.Drawing.Point(615, 355);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new System.Drawing.Size(100, 20);
            this.tbFrameSpace.TabIndex = 90;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(530, 358);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 102;
            this.label7.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new System.Drawing.Point(573, 307);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new System.Drawing.Size(100, 20);
            this.tbStartPos.TabIndex = 89;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(489, 310);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 101;
            this.label8.Text = "Start Position : ";
            // 
            // tbR2
            // 
            this.tbR2.Location = new System.Drawing.Point(615, 190);
            this.tbR2.Name = "tbR2";
            this.tbR2.Size = new System.Drawing.Size(100, 20);
            this.tbR2.TabIndex = 85;
            this.tbR2.Text = "100";
            this.tbR2.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(579, 193);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 100;
            this.label4.Text = "R2 : ";
            // 
            // tbR1
            // 
            this.tbR1.Location = new System.Drawing.Point(615, 164);
            this.tbR1.Name = "tbR1";
            this.tbR1.Size = new System.Drawing.Size(100, 20);
            this.tbR1.TabIndex = 84;
            this.tbR1.Text = "150";
            this.tbR1.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(579, 167);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.TabIndex = 99;
            this.label3.Text = "R1 : ";
            // 
            // tbR5
            // 
            this.tbR5.Location = new System.Drawing.Point(615, 268);
            this.tbR5.Name = "tbR5";
            this.tbR5.Size = new System.Drawing.Size(100, 20);
            this.tbR5.TabIndex = 88;
            this.tbR5.Text = "25";
            this.tbR5.TextChanged += new System.EventHandler(formInputsChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(579, 271);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 97;
            this.label1.Text = "R4 : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-92, 82);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(739, 367);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 96;
            this.pictureBox1.TabStop = false;
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl.Location = new System.Drawing.Point(558, 330);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(119, 13);
            this.lbl.TabIndex = 110;
            this.lbl.Text = "FrameNumber+Distance";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new System.Drawing.Point(679, 303);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new System.Drawing.Size(44, 26);
            this.btnStartPosPt.TabIndex = 111;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new System.EventHandler(this.btnStartPosPt_Click);
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(573, 6);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(144, 21);
            this.cbMaterial.TabIndex = 113;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(514, 9);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 112;
            this.label15.Text = "Material : ";
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(12, 12);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 129;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new System.EventHandler(this.pbInfo_MouseHover);
            // 
            // cbDefine
            // 
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new System.Drawing.Point(354, 499);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new System.Drawing.Size(118, 17);
            this.cbDefine.TabIndex = 130;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Location = new System.Drawing.Point(478, 495);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new System.Drawing.Size(131, 23);
            this.btnSelectRefParts.TabIndex = 131;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new System.EventHandler(this.btnSelectRefParts_Click);
            // 
            // FormType4Frame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(740, 526);
            this.Controls.Add(this.btnSelectRefParts);
            this.Controls.Add(this.cbDefine);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnStartPosPt);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.tbR3);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.tbA);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.tbB);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.tbC);
            this.Controls.Add(this.label10);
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
            this.Controls.Add(this.tbR2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbR1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbR5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormType4Frame";
            this.Text = "Type 4 Frame Dimensions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormType4Frame_FormClosing);
            this.Load += new System.EventHandler(this.FormType4Frame_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
