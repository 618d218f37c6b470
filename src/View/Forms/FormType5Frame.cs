/*
 * Collects the dimensions for type 5 frames in a Rhino dialog, previews the frame profiles through
 * a display conduit and passes the final values to CmdAddFrame to build them. The user first picks
 * upside, side and bottom reference surfaces. Each edit to a watched text box restarts a 200 ms
 * timer, and its tick rebuilds preview curves at every frame position. Create reads the form into
 * a Type5Data, turns the preview off, saves the inputs to application settings as a "~"-separated
 * cache string, and closes. On load that cache is read back so the last values reappear.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using TalnoLor.Logic.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Linq;
using System.Collections.Generic;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    public class FormType5Frame : Form
    {
        /// <summary>
        /// Reference surfaces picked by btnSelectRefParts_Click, one array per role. They are reset
        /// to null before every selection, and both preview and creation refuse to run while any of
        /// the three is null.
        /// </summary>
        private ObjRef[] upsideRefs;
        private ObjRef[] sideRefs;
        private ObjRef[] bottomRefs;
        /// <summary>
        /// Debounce timer: it is restarted on every input change, so the preview is rebuilt only
        /// after edits pause for its interval.
        /// </summary>
        private Timer selectionChangedTimer;

        private CheckBox cbDefine;
        private PictureBox pbInfo;
        private ComboBox cbMaterial;
        private Label label15;
        private Button btnStartPosPt;
        private Label lblPosDesc;
        private TextBox tbA;
        private Label label12;
        private TextBox tbB;
        private Label label11;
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
        private TextBox tbR2;
        private Label label4;
        private TextBox tbR1;
        private Label label3;
        private PictureBox pictureBox1;
        private CheckBox cbAParallel;
        private Button btnSelectRefParts;
        private GroupBox groupBox1;
        private RadioButton rbLongitudinal;
        private RadioButton rbTransversal;
        private System.ComponentModel.IContainer components = null;
        
        public FormType5Frame()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            selectionChangedTimer = new Timer();
            selectionChangedTimer.Interval = 200;
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }

        /// <summary>
        /// Stops the timer before rebuilding so the tick runs once per pause in input rather than
        /// repeating every 200 ms.
        /// </summary>
        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            updateConduit();
        }

        /// <summary>
        /// Input is parsed before the conduit is disabled, so invalid values leave the preview on
        /// screen and the form open. Close then raises FormClosing, which disables the conduit
        /// again and redraws the view.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (!refPartsSelected())
            {
                csLogger.showMB("Please select reference parts!");
                return;
            }
            CmdAddFrame.Type5Data type5Data;
            try
            {
                type5Data = getType5FormData();
            }
            catch
            {
                csLogger.showMB("Please enter valid values! Frame space must not be zero.");
                return;
            }
            csFrameConduitHandler.DisableConduit();
            updateCache();
            bool transversal = rbTransversal.Checked;
            CmdAddFrame.genType5(upsideRefs, sideRefs, bottomRefs, type5Data,transversal);
            Close();
        }

        /// <summary>
        /// Throws on any text Convert.ToInt32 cannot parse, which btnCreate_Click turns into the
        /// "valid values" message and updateConduit silently ignores.
        /// </summary>
        private CmdAddFrame.Type5Data getType5FormData()
        {
            // A zero spacing is rejected because updateConduit steps its loop by frameSpace, and a
            // step of 0 would never reach the end bound.
            if (Convert.ToInt32(tbFrameSpace.Text) == 0) throw new Exception();
            int startPos;
            // The two orientations use different start formats: transversal text is parsed by
            // CmdAddFrame.getStartPosition, matching the "FrameNumber+Distance" label, while
            // longitudinal text is a plain integer Y position read with the invariant culture.
            if (rbTransversal.Checked)
                startPos = CmdAddFrame.getStartPosition(tbStartPos.Text);
            else
                startPos = Convert.ToInt32(tbStartPos.Text,CultureInfo.InvariantCulture);
           
            return new CmdAddFrame.Type5Data()
            {
                startPos = startPos,
                frameNum = Convert.ToInt32(tbFrameNum.Text),
                frameSpace = Convert.ToInt32(tbFrameSpace.Text),
                A = tbA.Text.InchToMM().ParseThickness(),
                B = tbB.Text.InchToMM().ParseThickness(),
                R1 = tbR1.Text.InchToMM().ParseThickness(),
                R2 = tbR2.Text.InchToMM().ParseThickness(),
                partThickness = tbThickness.Text.ParseThickness(),
                addFlatbarToFrames = cbPlaceFB.Checked,
                fbType = tbFBType.Text,
                define = cbDefine.Checked,
                isAParallel = cbAParallel.Checked,
                material = cbMaterial.Text
            };
        }

        /// <summary>
        /// Material and the define flag are stored as their own settings. The other fields go into
        /// the shared cache string, where type5 entries sit next to entries of other frame types.
        /// </summary>
        private void updateCache()
        {
            Settings.Default.type5FormMaterialID = Convert.ToInt32(cbMaterial.SelectedValue);
            Settings.Default.type5Define = cbDefine.Checked;
            Settings.Default.Save();
            string cache = Settings.Default.typeFormCache;
            string[] cachedItems = cache.Split("~".ToArray());
            var hasType = FormType1Frame.typeExists(cachedItems, "type5");
            if (hasType)
            {
                var updatedCache = "";
                foreach (string cachedItem in cachedItems)
                {
                    // Entries without "type5" anywhere in them are copied through unchanged and in
                    // their original order.
                    if (!cachedItem.Contains("type5"))
                    {
                        updatedCache += "~" + cachedItem;
                        continue;
                    }
                    // A type5 entry has the form "type5_key_value". Only its key is reused, and
                    // the value is replaced with the current control contents; a key not handled
                    // by getCacheKeyValue gets an empty value.
                    var itemKey = cachedItem.Split("_".ToArray())[1];
                    var itemValue = getCacheKeyValue(itemKey);
                    updatedCache += "~type5_" + itemKey + "_" + itemValue;
                }
                Settings.Default.typeFormCache = updatedCache;
                Settings.Default.Save();
            }
            else
            {
                addTypeToCache(cache);
            }
        }

        /// <summary>
        /// Used the first time, when the cache holds no type5 entries: all ten keys are appended
        /// after the existing cache text.
        /// </summary>
        private void addTypeToCache(string cache)
        {
            cache += "~type5_startPos_" + tbStartPos.Text;
            cache += "~type5_frameSpace_" + tbFrameSpace.Text;
            cache += "~type5_frameNum_" + tbFrameNum.Text;
            cache += "~type5_A_" + tbA.Text; 
            cache += "~type5_B_" + tbB.Text; 
            cache += "~type5_R1_" + tbR1.Text; 
            cache += "~type5_R2_" + tbR2.Text; 
            cache += "~type5_partThickness_" + tbThickness.Text; 
            cache += "~type5_addFlatbarToFrames_" + cbPlaceFB.Checked.ToString();
            cache += "~type5_fbType_" + tbFBType.Text;

            Settings.Default.typeFormCache = cache;
            Settings.Default.Save();
        }

        /// <summary>
        /// Maps a cache key to the live control text; for example "frameSpace" returns
        /// tbFrameSpace.Text and "addFlatbarToFrames" returns "True" or "False".
        /// </summary>
        private string getCacheKeyValue(string key)
        {
            var result = "";
            switch (key)
            {
                case "startPos":
                    result = tbStartPos.Text;
                    break;
                case "frameSpace":
                    result = tbFrameSpace.Text;
                    break;
                case "frameNum":
                    result = tbFrameNum.Text;
                    break;                
                case "A":
                    result = tbA.Text;
                    break;
                case "B":
                    result = tbB.Text;
                    break;
                case "R1":
                    result = tbR1.Text;
                    break;
                case "R2":
                    result = tbR2.Text;
                    break;                
                case "partThickness":
                    result = tbThickness.Text;
                    break;
                case "addFlatbarToFrames":
                    result = cbPlaceFB.Checked.ToString();
                    break;
                case "fbType":
                    result = tbFBType.Text;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Filling the text boxes here raises TextChanged and therefore the debounce timer, but
        /// updateConduit returns at once because no reference surfaces are selected yet.
        /// </summary>
        private void FormType5Frame_Load(object sender, EventArgs e)
        {
            loadMaterialsAndBlocks();
            cbDefine.Checked = Settings.Default.type5Define;
            cbAParallel.Checked = Settings.Default.type5AParallel;
            // Keeps tbA consistent with the stored parallel flag, as cbAParallel_CheckedChanged
            // does at run time.
            tbA.Enabled = !Settings.Default.type5AParallel;
            string cache = Settings.Default.typeFormCache;
            string[] cachedItems = cache.Split("~".ToArray());

            foreach (var cachedItem in cachedItems)
            {
                if (!cachedItem.Contains("type5")) continue;
                // Index 1 is the key and index 2 the value of a "type5_key_value" entry; keys
                // outside the switch are skipped.
                var itemKey = cachedItem.Split("_".ToArray())[1];
                var itemValue = cachedItem.Split("_".ToArray())[2];

                switch (itemKey)
                {
                    case "startPos":
                        tbStartPos.Text = itemValue;
                        break;
                    case "frameSpace":
                        tbFrameSpace.Text = itemValue;
                        break;
                    case "frameNum":
                        tbFrameNum.Text = itemValue;
                        break;                    
                    case "A":
                        tbA.Text = itemValue;
                        break;
                    case "B":
                        tbB.Text = itemValue;
                        break;
                    case "R1":
                        tbR1.Text = itemValue;
                        break;
                    case "R2":
                        tbR2.Text = itemValue;
                        break;                     
                    case "partThickness":
                        tbThickness.Text = itemValue;
                        break;
                    case "addFlatbarToFrames":
                        cbPlaceFB.Checked = Convert.ToBoolean(itemValue);
                        break;
                    case "fbType":
                        tbFBType.Text = itemValue;
                        break;
                }
            }
        }

        private void loadMaterialsAndBlocks()
        {
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial, Settings.Default.type5FormMaterialID);
        }

        /// <summary>
        /// Fills the start position from a point picked in the viewport; cancelling the pick leaves
        /// the text unchanged.
        /// </summary>
        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            var pt = new GetPoint();
            pt.SetCommandPrompt("Select start position point");
            pt.AcceptNothing(false);
            var rc = pt.Get();
            if (rc == GetResult.Point)
            {
                Point3d point = pt.Point();
                // Convert.ToInt32 rounds to nearest, with halves going to the even integer: Y =
                // 2.5 gives "2", Y = 3.5 gives "4". Transversal mode formats X through
                // csFramePositionHandler instead.
                if (rbTransversal.Checked)
                    tbStartPos.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(point.X));
                else tbStartPos.Text = Convert.ToInt32(point.Y).ToString();
            }
        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://www.usermanual.example/");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip toolTip = new System.Windows.Forms.ToolTip();
            toolTip.SetToolTip(pbInfo, "User Manual");
        }

        private void cbPlaceFB_CheckedChanged(object sender, EventArgs e)
        {
            tbFBType.Enabled = cbPlaceFB.Checked;
        }

        /// <summary>
        /// The parallel choice is saved at once rather than on create, and the preview is refreshed
        /// immediately instead of through the timer.
        /// </summary>
        private void cbAParallel_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.type5AParallel = cbAParallel.Checked;
            Settings.Default.Save();
            tbA.Enabled = !cbAParallel.Checked;
            updateConduit();
        }

        /// <summary>
        /// Wired to the TextChanged event of A, B, R1, R2, start position, frame space and frame
        /// quantity.
        /// </summary>
        private void formInputsChanged(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }

        /// <summary>
        /// Every failure is swallowed, so bad input or a missing selection leaves the previous
        /// preview in place.
        /// </summary>
        private void updateConduit()
        {
            try
            {
                if (!refPartsSelected()) return;

                CmdAddFrame.Type5Data type5Data = getType5FormData();
                
                var doc = RhinoDoc.ActiveDoc;
                // Thickness used only for the preview curves, not for the frames that
                // CmdAddFrame.genType5 builds.
                double conduitThickness = 0.1;

                List<Curve> curves = new List<Curve>();
                var startPos = type5Data.startPos;
                var frameNum = type5Data.frameNum;
                var frameSpace = type5Data.frameSpace;

                var upSides = upsideRefs.Select(r => r.Surface()).ToArray();
                var sides = sideRefs.Select(r => r.Surface()).ToArray();
                var bottoms = bottomRefs.Select(r => r.Surface()).ToArray();

                // Each face is duplicated to a Brep once, before the loop, and reused for every
                // position. A surface that is not a BrepFace gives null here, so the outer catch
                // skips the whole update.
                var upSideBreps = upSides.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                var sideBreps = sides.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                var bottomBreps = bottoms.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();

                // The same counter is passed by reference through every getType5CurvesAtPos call
                // of this rebuild.
                int complete = 0;

                bool transversal = rbTransversal.Checked;

                // Positions run from startPos in steps of frameSpace, frameNum times. For example,
                // start 0, space 500 and quantity 10 give 0, 500, ..., 4500. A negative space
                // makes the bound smaller than the start, so no curves are made.
                for (int i = startPos; i < startPos + frameNum*frameSpace; i+=frameSpace)
                {
                    // A failure at one position only drops that section, so the other positions
                    // still appear in the preview.
                    try
                    {
                        var retCurves = CmdAddFrame.getType5CurvesAtPos(i,
                            conduitThickness, ref complete, upSideBreps, sideBreps, bottomBreps, type5Data, doc, transversal);

                        var profile = retCurves.Item1;
                        var orientation = retCurves.Item2;

                        curves.AddRange(profile);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                // Replaces the conduit contents with the collected profiles, even if the list is
                // empty.
                csFrameConduitHandler.UpdateConduit(curves);
            }
            catch
            {
                //ignored
            }
        }

        private bool refPartsSelected()
        {
            if (upsideRefs == null) return false;
            if (sideRefs == null) return false;
            if (bottomRefs == null) return false;
            return true;
        }

        private void FormType5Frame_FormClosing(object sender, FormClosingEventArgs e)
        {
            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Fires for both orientation changes, because choosing Longitudinal unchecks
        /// rbTransversal. The start text is reset because the two modes use different formats, so
        /// the old text could not be parsed in the new mode.
        /// </summary>
        private void rbTransversal_CheckedChanged(object sender, EventArgs e)
        {
            tbStartPos.Text = "0";
            if (rbTransversal.Checked)
                lblPosDesc.Text = "FrameNumber+Distance";
            else lblPosDesc.Text = "Y Axis Position";
            formInputsChanged(null,null);
        }

        /// <summary>
        /// The three prompts run in order, and cancelling any of them logs a message and stops
        /// before the preview is drawn.
        /// </summary>
        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            // Clearing first means a selection abandoned partway keeps refPartsSelected false
            // instead of mixing in surfaces from an earlier pick.
            resetRefPartCache();
            Result getUpSideSurface = RhinoGet.GetMultipleObjects("Select upside surface(s)", false,ObjectType.Surface,out upsideRefs);
            if (getUpSideSurface != Result.Success)
            {
                csLogger.log("Frame generation canceled!");
                return;
            }
            Result getSideSurface = RhinoGet.GetMultipleObjects("Select side surface(s)", false,ObjectType.Surface,out sideRefs);
            if (getSideSurface != Result.Success)
            {
                csLogger.log("Frame generation canceled!");
                return;
            }

            Result getBottomSurface = RhinoGet.GetMultipleObjects("Select bottom surface(s)", false, ObjectType.Surface,out bottomRefs);
            if (getBottomSurface != Result.Success)
            {
                csLogger.log("Frame generation canceled!");
                return;
            }
            updateConduit();
        }

        private void resetRefPartCache()
        {
            upsideRefs = null;
            sideRefs = null;
            bottomRefs = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Transversal starts checked and the flatbar type box starts disabled.
        /// Thickness and flatbar type are not wired to formInputsChanged, so editing them does not
        /// refresh the preview until another watched input changes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormType5Frame));
            this.cbDefine = new CheckBox();
            this.pbInfo = new PictureBox();
            this.cbMaterial = new ComboBox();
            this.label15 = new Label();
            this.btnStartPosPt = new Button();
            this.lblPosDesc = new Label();
            this.tbA = new TextBox();
            this.label12 = new Label();
            this.tbB = new TextBox();
            this.label11 = new Label();
            this.tbFBType = new TextBox();
            this.label9 = new Label();
            this.cbPlaceFB = new CheckBox();
            this.btnCreate = new Button();
            this.tbThickness = new TextBox();
            this.label5 = new Label();
            this.tbFrameNum = new TextBox();
            this.label6 = new Label();
            this.tbFrameSpace = new TextBox();
            this.label7 = new Label();
            this.tbStartPos = new TextBox();
            this.label8 = new Label();
            this.tbR2 = new TextBox();
            this.label4 = new Label();
            this.tbR1 = new TextBox();
            this.label3 = new Label();
            this.pictureBox1 = new PictureBox();
            this.cbAParallel = new CheckBox();
            this.btnSelectRefParts = new Button();
            this.groupBox1 = new GroupBox();
            this.rbLongitudinal = new RadioButton();
            this.rbTransversal = new RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbDefine
            // 
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new System.Drawing.Point(350, 500);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new System.Drawing.Size(118, 17);
            this.cbDefine.TabIndex = 163;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = Cursors.Hand;
            this.pbInfo.Image = Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(8, 13);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 162;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new EventHandler(this.pbInfo_MouseHover);
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(569, 7);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(144, 21);
            this.cbMaterial.TabIndex = 161;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(510, 10);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 160;
            this.label15.Text = "Material : ";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new System.Drawing.Point(675, 304);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new System.Drawing.Size(44, 26);
            this.btnStartPosPt.TabIndex = 159;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new EventHandler(this.btnStartPosPt_Click);
            // 
            // lblPosDesc
            // 
            this.lblPosDesc.AutoSize = true;
            this.lblPosDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPosDesc.Location = new System.Drawing.Point(554, 331);
            this.lblPosDesc.Name = "lblPosDesc";
            this.lblPosDesc.Size = new System.Drawing.Size(119, 13);
            this.lblPosDesc.TabIndex = 158;
            this.lblPosDesc.Text = "FrameNumber+Distance";
            // 
            // tbA
            // 
            this.tbA.Location = new System.Drawing.Point(611, 61);
            this.tbA.Name = "tbA";
            this.tbA.Size = new System.Drawing.Size(100, 20);
            this.tbA.TabIndex = 131;
            this.tbA.Text = "100";
            this.tbA.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(575, 64);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(23, 13);
            this.label12.TabIndex = 156;
            this.label12.Text = "A : ";
            // 
            // tbB
            // 
            this.tbB.Location = new System.Drawing.Point(611, 111);
            this.tbB.Name = "tbB";
            this.tbB.Size = new System.Drawing.Size(100, 20);
            this.tbB.TabIndex = 132;
            this.tbB.Text = "100";
            this.tbB.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(575, 114);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(23, 13);
            this.label11.TabIndex = 155;
            this.label11.Text = "B : ";
            // 
            // tbFBType
            // 
            this.tbFBType.Enabled = false;
            this.tbFBType.Location = new System.Drawing.Point(611, 434);
            this.tbFBType.Name = "tbFBType";
            this.tbFBType.Size = new System.Drawing.Size(100, 20);
            this.tbFBType.TabIndex = 142;
            this.tbFBType.Text = "FB-80x8";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(530, 437);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 13);
            this.label9.TabIndex = 153;
            this.label9.Text = "Flatbar Type : ";
            // 
            // cbPlaceFB
            // 
            this.cbPlaceFB.AutoSize = true;
            this.cbPlaceFB.Location = new System.Drawing.Point(611, 462);
            this.cbPlaceFB.Name = "cbPlaceFB";
            this.cbPlaceFB.Size = new System.Drawing.Size(88, 17);
            this.cbPlaceFB.TabIndex = 143;
            this.cbPlaceFB.Text = "Place Flatbar";
            this.cbPlaceFB.UseVisualStyleBackColor = true;
            this.cbPlaceFB.CheckedChanged += new EventHandler(this.cbPlaceFB_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(611, 496);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 23);
            this.btnCreate.TabIndex = 144;
            this.btnCreate.Text = "Create Frames";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(611, 408);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(100, 20);
            this.tbThickness.TabIndex = 141;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(540, 411);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 152;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new System.Drawing.Point(611, 382);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new System.Drawing.Size(100, 20);
            this.tbFrameNum.TabIndex = 140;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(518, 385);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 151;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new System.Drawing.Point(611, 356);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new System.Drawing.Size(100, 20);
            this.tbFrameSpace.TabIndex = 139;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(526, 359);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 150;
            this.label7.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new System.Drawing.Point(569, 308);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new System.Drawing.Size(100, 20);
            this.tbStartPos.TabIndex = 138;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(485, 311);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 149;
            this.label8.Text = "Start Position : ";
            // 
            // tbR2
            // 
            this.tbR2.Location = new System.Drawing.Point(611, 191);
            this.tbR2.Name = "tbR2";
            this.tbR2.Size = new System.Drawing.Size(100, 20);
            this.tbR2.TabIndex = 135;
            this.tbR2.Text = "100";
            this.tbR2.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(575, 194);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 148;
            this.label4.Text = "R2 : ";
            // 
            // tbR1
            // 
            this.tbR1.Location = new System.Drawing.Point(611, 165);
            this.tbR1.Name = "tbR1";
            this.tbR1.Size = new System.Drawing.Size(100, 20);
            this.tbR1.TabIndex = 134;
            this.tbR1.Text = "150";
            this.tbR1.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(575, 168);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.TabIndex = 147;
            this.label3.Text = "R1 : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-97, 67);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(739, 367);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 145;
            this.pictureBox1.TabStop = false;
            // 
            // cbAParallel
            // 
            this.cbAParallel.AutoSize = true;
            this.cbAParallel.Location = new System.Drawing.Point(611, 88);
            this.cbAParallel.Name = "cbAParallel";
            this.cbAParallel.Size = new System.Drawing.Size(60, 17);
            this.cbAParallel.TabIndex = 164;
            this.cbAParallel.Text = "Parallel";
            this.cbAParallel.UseVisualStyleBackColor = true;
            this.cbAParallel.CheckedChanged += new EventHandler(this.cbAParallel_CheckedChanged);
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Location = new System.Drawing.Point(474, 496);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new System.Drawing.Size(131, 23);
            this.btnSelectRefParts.TabIndex = 165;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new EventHandler(this.btnSelectRefParts_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLongitudinal);
            this.groupBox1.Controls.Add(this.rbTransversal);
            this.groupBox1.Location = new System.Drawing.Point(476, 266);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 32);
            this.groupBox1.TabIndex = 174;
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
            this.rbTransversal.CheckedChanged += new EventHandler(this.rbTransversal_CheckedChanged);
            // 
            // FormType5Frame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(728, 525);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSelectRefParts);
            this.Controls.Add(this.cbAParallel);
            this.Controls.Add(this.cbDefine);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnStartPosPt);
            this.Controls.Add(this.lblPosDesc);
            this.Controls.Add(this.tbA);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.tbB);
            this.Controls.Add(this.label11);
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
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormType5Frame";
            this.Text = "Type 5 Frame Dimensions";
            this.FormClosing += new FormClosingEventHandler(this.FormType5Frame_FormClosing);
            this.Load += new EventHandler(this.FormType5Frame_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
