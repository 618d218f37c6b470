/*
 * Collects the dimensions for type 2 frames, previews them in Rhino and creates them. The user
 * picks reference geometry into five ObjRef fields: girder surfaces, one flatbar brep, and upside,
 * side and bottom surfaces. Editing the dimension boxes restarts a 200 ms timer. Its tick parses
 * the form and draws curves at each frame position through csFrameConduitHandler. Create requires
 * all five references and parseable inputs, saves settings and a "~"-separated cache string, then
 * hands everything to CmdAddFrame.genType2 and closes the form. Loading the form reads that cache
 * back into the controls, and closing it turns the preview conduit off.
 */
using TalnoLor.Logic.Handlers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Font = System.Drawing.Font;
using System.Linq;
using System.Windows.Forms;
using Rhino.DocObjects;
using TalnoLor.Logic.Extensions;

namespace TalnoLor
{
    public class FormType2Frame : Form
    {
        public FormType2Frame()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            // Timer resolves to System.Windows.Forms.Timer, so Tick runs on the UI thread and can
            // read controls and the Rhino document directly. The timer is not started here; only
            // formInputsChanged starts it.
            selectionChangedTimer = new Timer();
            selectionChangedTimer.Interval = 200; // 0.2초 후에 실행
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }

        // === Conduit Triggering ===
        private Timer selectionChangedTimer;
        /// <summary>
        /// Works as a one-shot: the timer stops itself before redrawing, so a burst of edits
        /// produces a single preview refresh.
        /// </summary>
        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            UpdateConduit();
        }

        /// <summary>
        /// These are filled by btnSelectRefParts_Click, and null means not chosen yet.
        /// refPartsSelected needs all five to be non-null before a preview or creation can run.
        /// </summary>
        private ObjRef[] girderRefs = null;
        private ObjRef[] upsideRefs = null;
        private ObjRef[] sideRefs = null;
        private ObjRef[] bottomRefs = null;
        private ObjRef fbRef = null;

        // === Form Load ===
        private void FormType2Frame_Load(object sender, EventArgs e)
        {
            // The references are cleared first, so a reopened form shows no preview until parts
            // are selected again.
            resetRefPartCache();
            loadMaterialsAndBlocks();
            cbDefine.Checked = Properties.Settings.Default.type2Define;


            // 캐시 값 불러오기
            string typeFormCache = Properties.Settings.Default.typeFormCache;
            // Example cache "~type2_A_100~type2_B_150" splits into "", "type2_A_100" and
            // "type2_B_150". Entries without "type2", such as those of other frame types, are
            // skipped.
            string[] cachedTypes = typeFormCache.Split("~".ToArray());
            foreach (string cache in cachedTypes)
            {
                if (cache.Contains("type2"))
                {
                    // For "type2_R1_100", index 1 is the key "R1" and index 2 is the value "100".
                    // Setting a text box here fires TextChanged and starts the timer, but
                    // UpdateConduit returns early because no references exist yet.
                    string cacheType = cache.Split("_".ToArray())[1];
                    string cacheVal = cache.Split("_".ToArray())[2];
                    setFormValueFromCache(cacheType, cacheVal);
                }
            }
        }

        private void resetRefPartCache()
        {
            girderRefs = null;
            upsideRefs = null;
            sideRefs = null;
            bottomRefs = null;
            fbRef = null;
        }

        // key : val
        private void setFormValueFromCache(string key, string val)
        {

            // Unknown keys fall through and change nothing. addFlatbarToFrames is read with
            // Convert.ToBoolean, matching the "True"/"False" text that bool.ToString writes when
            // saving.
            switch (key)
            {
                case "startPos":
                    tbStartPos.Text = val;
                    break;
                case "frameSpace":
                    tbFrameSpace.Text = val;
                    break;
                case "frameNum":
                    tbFrameNum.Text = val;
                    break;
                case "A":
                    tbA.Text = val;
                    break;
                case "B":
                    tbB.Text = val;
                    break;
                case "C":
                    tbC.Text = val;
                    break;
                case "E":
                    tbE.Text = val;
                    break;
                case "D":
                    tbD.Text = val;
                    break;
                case "R1":
                    tbR1.Text = val;
                    break;
                case "R2":
                    tbR2.Text = val;
                    break;
                case "R3":
                    tbR3.Text = val;
                    break;
                case "R4":
                    tbR4.Text = val;
                    break;
                case "partThickness":
                    tbThickness.Text = val;
                    break;
                case "addFlatbarToFrames":
                    cbPlaceFB.Checked = Convert.ToBoolean(val);
                    break;
                case "fbType":
                    tbFBType.Text = val;
                    break;
            }
        }

        private void loadMaterialsAndBlocks()
        {
            // Fills cbMaterial and passes the material ID that updateCache stored from
            // cbMaterial.SelectedValue.
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial, Properties.Settings.Default.type2FormMaterialID);
        }

        // === BUTTONS FUNCTIONS ===

        private void btnCreate_Click(object sender, EventArgs e)
        {

            // References are checked before parsing. Either failure shows a message and returns,
            // leaving the form open and the preview as it was.
            if (!refPartsSelected())
            {
                csLogger.showMB("Please select reference parts!");
                return;
            }

            CmdAddFrame.Type2Data data;
            try
            {
                data = getType2FormData();
            }
            catch
            {
                csLogger.showMB("Please check input values!");
                return;
            }

            // The preview is switched off before generation. The cache is saved before genType2
            // runs, so the entered values persist even if generation throws.
            csFrameConduitHandler.DisableConduit();
            // cache to settings
            updateCache();
            // 생성
            CmdAddFrame.genType2(girderRefs, fbRef, upsideRefs, sideRefs, bottomRefs, data);

            Close();
        }

        // 폼 입력값 타입2 data로 반환
        private CmdAddFrame.Type2Data getType2FormData()
        {
            // Zero spacing is rejected because the frame loop in UpdateConduit advances by
            // frameSpace and would never end. Non-numeric text throws from Convert.ToInt32, and
            // both callers treat any exception as invalid input.
            if (Convert.ToInt32(tbFrameSpace.Text) == 0) throw new Exception();
            int startPos = CmdAddFrame.getStartPosition(tbStartPos.Text);
            // A–E and R1–R4 go through InchToMM before ParseThickness, while partThickness goes
            // only through ParseThickness.
            return new CmdAddFrame.Type2Data
            {
                startPos = startPos,
                frameNum = Convert.ToInt32(tbFrameNum.Text),
                frameSpace = Convert.ToInt32(tbFrameSpace.Text),
                A = tbA.Text.InchToMM().ParseThickness(),
                B = tbB.Text.InchToMM().ParseThickness(),
                C = tbC.Text.InchToMM().ParseThickness(),
                D = tbD.Text.InchToMM().ParseThickness(),
                E = tbE.Text.InchToMM().ParseThickness(),
                R1 = tbR1.Text.InchToMM().ParseThickness(),
                R2 = tbR2.Text.InchToMM().ParseThickness(),
                R3 = tbR3.Text.InchToMM().ParseThickness(),
                R4 = tbR4.Text.InchToMM().ParseThickness(),
                partThickness = tbThickness.Text.ParseThickness(),
                addFlatbarToFrames = cbPlaceFB.Checked,
                fbType = tbFBType.Text,
                material = cbMaterial.Text,
                define = cbDefine.Checked
            };
        }

        // 레퍼런스 파트 모두 선텍되였는지 체크
        private bool refPartsSelected()
        {
            // Returns false at the first null, so a selection cancelled partway through blocks
            // both preview and creation.
            if (girderRefs == null) return false;
            if (upsideRefs == null) return false;
            if (sideRefs == null) return false;
            if (bottomRefs == null) return false;
            if (fbRef == null) return false;
            return true;
        }

        // 폼 입력값 변경시
        private void formInputsChanged(object sender, EventArgs e)
        {
            // Stop followed by Start restarts the 200 ms wait. Typing "150" fires three
            // TextChanged events, but only one tick follows, 200 ms after the last keystroke. The
            // designer wires this handler to A–E, R1–R4, start position, spacing and quantity.
            // Thickness, flatbar type, the flatbar checkbox and material do not refresh the
            // preview.
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }

        // 타입2 값으로 컨듀잇 업데이트
        private void UpdateConduit()
        {
            // The whole body sits in a try, so events fired during loading, parse errors or
            // geometry failures leave the previous preview in place.
            try
            {
                if (!refPartsSelected()) return;
                CmdAddFrame.Type2Data pdata = getType2FormData();
                Rhino.RhinoDoc rdoc = Rhino.RhinoDoc.ActiveDoc;
                // The preview passes this fixed 0.1 thickness to getType2CurvesAtPos. The entered
                // partThickness reaches it only inside pdata.
                double partThickness = 0.1;
                // 프레임 생성 파라미터
                int startPos = pdata.startPos;
                int frameNum = pdata.frameNum;
                int frameSpace = pdata.frameSpace;
                // 어퍼사이드 파라미터
                double D = pdata.D;
                double A = pdata.A, B = pdata.B, C = pdata.C, R1 = pdata.R1, R2 = pdata.R2, R3 = pdata.R3, R4 = pdata.R4;
                double mainPartThickness = pdata.partThickness;
                double E = pdata.E;
                bool addFlatbarToFrames = pdata.addFlatbarToFrames;

                // 레퍼런스 좌표에서 서피스를 잘라 떼옴
                Rhino.Geometry.Brep gdrFace = fbRef.Brep();
                // Each selected surface is cast to BrepFace and duplicated into a standalone Brep.
                // If Surface() is not a BrepFace, the cast yields null, and the outer catch
                // abandons the whole preview.
                Rhino.Geometry.Surface[] girderSurfaces = girderRefs.Select(r => r.Surface()).ToArray();
                Rhino.Geometry.Surface[] upsideSurfaces = upsideRefs.Select(r => r.Surface()).ToArray();
                Rhino.Geometry.Surface[] sideSurfaces = sideRefs.Select(r => r.Surface()).ToArray();
                Rhino.Geometry.Surface[] bottomSurfaces = bottomRefs.Select(r => r.Surface()).ToArray();

                Rhino.Geometry.Brep[] girderFaces = girderSurfaces.Select(r => (r as Rhino.Geometry.BrepFace).DuplicateFace(true)).ToArray();
                Rhino.Geometry.Brep[] upsideFaces = upsideSurfaces.Select(r => (r as Rhino.Geometry.BrepFace).DuplicateFace(true)).ToArray();
                Rhino.Geometry.Brep[] sideFaces = sideSurfaces.Select(r => (r as Rhino.Geometry.BrepFace).DuplicateFace(true)).ToArray();
                Rhino.Geometry.Brep[] bottomFaces = bottomSurfaces.Select(r => (r as Rhino.Geometry.BrepFace).DuplicateFace(true)).ToArray();

                List<Guid> polylineIds = new List<Guid>();
                Dictionary<Guid, Rhino.Geometry.Curve> idPlMap = new Dictionary<Guid, Rhino.Geometry.Curve>();
                // typ is passed by ref to every call, so a value set at one position carries into
                // the next.
                int typ = 0;

                // 발생한 커브들을 저장할 리스트
                var allCurves = new List<Rhino.Geometry.Curve>();
                // startPos부터 frameSpace 거리만큼 떨어진 구간마다 프레임 생성
                for (int pos = startPos; pos < startPos + (frameNum * frameSpace); pos += frameSpace)
                {
                    // Example: startPos 0, frameNum 10 and frameSpace 500 give pos 0, 500, … 4500,
                    // which is ten frames. A negative spacing makes the loop condition false at
                    // once, so nothing is drawn. A position that throws is skipped while the
                    // others are still drawn.
                    try
                    {
                        // 타입2 프레임을 생성하는 메서드(재사용 위해 메서드화 하였음)
                        var result = CmdAddFrame.getType2CurvesAtPos(pos, partThickness, ref typ, girderFaces, gdrFace, upsideFaces, sideFaces, bottomFaces, pdata, rdoc);
                        // Only the outline curves in Item1 are gathered into allCurves for the
                        // conduit.
                        Rhino.Geometry.Curve[] outlineCurves = result.Item1;
                        Rhino.Geometry.Curve flatbarCurve = result.Item2;

                        // 이 프레임에서 생성된 커브들을 모음
                        allCurves.AddRange(outlineCurves);
                    }
                    catch { }
                }

                // 컨듀잇으로 모든 커브 표시
                csFrameConduitHandler.UpdateConduit(allCurves);
            }
            catch
            {
                // 폼 생성시 접근값이 null 인점 방지
            }
        }

        // 부재 선택
        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            // The references are reset first, so cancelling at any prompt leaves the later ones
            // null and refPartsSelected false until a full selection succeeds.
            resetRefPartCache();

            // The prompts run in a fixed order: girders, flatbar, upside, side, bottom. Girder,
            // upside, side and bottom prompts accept surfaces, and the flatbar prompt accepts a
            // brep.
            Rhino.Commands.Result girdRes = Rhino.Input.RhinoGet.GetMultipleObjects("Select girder(s)", false, Rhino.DocObjects.ObjectType.Surface, out girderRefs);
            if (girdRes != Rhino.Commands.Result.Success) { csLogger.log("Frame generation failed!"); return; }
            Rhino.Commands.Result fbRes = Rhino.Input.RhinoGet.GetOneObject("Select Flatbar", false, Rhino.DocObjects.ObjectType.Brep, out fbRef);
            if (fbRes != Rhino.Commands.Result.Success) { csLogger.log("Frame generation failed!"); return; }
            Rhino.Commands.Result upsideRes = Rhino.Input.RhinoGet.GetMultipleObjects("Select upside part(s)", false, Rhino.DocObjects.ObjectType.Surface, out upsideRefs);
            if (upsideRes != Rhino.Commands.Result.Success) { csLogger.log("Frame generation failed!"); return; }
            Rhino.Commands.Result sideRes = Rhino.Input.RhinoGet.GetMultipleObjects("Select side part(s)", false, Rhino.DocObjects.ObjectType.Surface, out sideRefs);
            if (sideRes != Rhino.Commands.Result.Success) { csLogger.log("Frame generation failed!"); return; }
            Rhino.Commands.Result bottomRes = Rhino.Input.RhinoGet.GetMultipleObjects("Select bottomside part(s)", false, Rhino.DocObjects.ObjectType.Surface, out bottomRefs);
            if (bottomRes != Rhino.Commands.Result.Success) { csLogger.log("Frame generation failed!"); return; }

            // Calls the input handler directly to schedule a preview with the new references.
            formInputsChanged(null, null);
        }

        private void updateCache()
        {
            // The material ID and define flag are saved on every Create, separately from the
            // typeFormCache string.
            Properties.Settings.Default.type2FormMaterialID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.type2Define = cbDefine.Checked;
            Properties.Settings.Default.Save();
            // 캐시 값 저장
            string cache = Properties.Settings.Default.typeFormCache;
            string[] datas = cache.Split("~".ToArray());
            // The result of typeExists decides between rewriting the existing type2 entries and
            // appending a full set.
            bool check = FormType1Frame.typeExists(datas, "type2");
            if (check)
            {
                // Non-type2 entries are copied unchanged. Each type2 entry keeps its key and takes
                // the current control value from getCacheKeyValue. Keys missing from the old cache
                // are not added on this path.
                string newCache = "";
                foreach (string cacheD in datas)
                {
                    if (!cacheD.Contains("type2"))
                    {
                        newCache = newCache + "~" + cacheD;
                        continue;
                    }
                    string type = cacheD.Split("_".ToArray())[1];
                    string val = getCacheKeyValue(type);
                    newCache = newCache + "~type2_" + type + "_" + val;
                }
                Properties.Settings.Default.typeFormCache = newCache;
                Properties.Settings.Default.Save();
            }
            else
            {
                addTypeToCache(cache);
            }
        }
        private void addTypeToCache(string cache)
        {
            // Appends all fifteen keys in the "~type2_key_value" shape that FormType2Frame_Load
            // and setFormValueFromCache read. For example, start position "0" becomes
            // "~type2_startPos_0".
            cache = cache + "~type2_startPos_" + tbStartPos.Text;
            cache = cache + "~type2_frameSpace_" + tbFrameSpace.Text;
            cache = cache + "~type2_frameNum_" + tbFrameNum.Text;
            cache = cache + "~type2_A_" + tbA.Text;
            cache = cache + "~type2_B_" + tbB.Text;
            cache = cache + "~type2_C_" + tbC.Text;
            cache = cache + "~type2_E_" + tbE.Text;
            cache = cache + "~type2_D_" + tbD.Text;
            cache = cache + "~type2_R1_" + tbR1.Text;
            cache = cache + "~type2_R2_" + tbR2.Text;
            cache = cache + "~type2_R3_" + tbR3.Text;
            cache = cache + "~type2_R4_" + tbR4.Text;
            cache = cache + "~type2_partThickness_" + tbThickness.Text;
            cache = cache + "~type2_addFlatbarToFrames_" + cbPlaceFB.Checked.ToString();
            cache = cache + "~type2_fbType_" + tbFBType.Text;
            Properties.Settings.Default.typeFormCache = cache;
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Mirrors setFormValueFromCache key for key and returns "" for an unknown key.
        /// </summary>
        private string getCacheKeyValue(string key)
        {
            string val = "";
            switch (key)
            {
                case "startPos":
                    val = tbStartPos.Text;
                    break;
                case "frameSpace":
                    val = tbFrameSpace.Text;
                    break;
                case "frameNum":
                    val = tbFrameNum.Text;
                    break;
                case "A":
                    val = tbA.Text;
                    break;
                case "B":
                    val = tbB.Text;
                    break;
                case "C":
                    val = tbC.Text;
                    break;
                case "E":
                    val = tbE.Text;
                    break;
                case "D":
                    val = tbD.Text;
                    break;
                case "R1":
                    val = tbR1.Text;
                    break;
                case "R2":
                    val = tbR2.Text;
                    break;
                case "R3":
                    val = tbR3.Text;
                    break;
                case "R4":
                    val = tbR4.Text;
                    break;
                case "partThickness":
                    val = tbThickness.Text;
                    break;
                case "addFlatbarToFrames":
                    val = cbPlaceFB.Checked.ToString();
                    break;
                case "fbType":
                    val = tbFBType.Text;
                    break;
            }
            return val;
        }

        private void FormType2Frame_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the Close in btnCreate_Click. The redraw clears the
            // preview curves from the viewports.
            csFrameConduitHandler.DisableConduit();
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void cbPlaceFB_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts tbFBType disabled and cbPlaceFB unchecked. When the cache
            // restores "True", CheckedChanged enables the box.
            tbFBType.Enabled = cbPlaceFB.Checked;
        }

        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            // AcceptNothing(false) means only a picked point updates the field. Convert.ToInt32
            // rounds the X coordinate to the nearest integer, so 1234.6 becomes 1235. Setting the
            // text then fires TextChanged, which refreshes the preview.
            Rhino.Input.Custom.GetPoint gp = new Rhino.Input.Custom.GetPoint();
            gp.SetCommandPrompt("Select start position point");
            gp.AcceptNothing(false);
            Rhino.Input.GetResult gr = gp.Get();
            if (gr == Rhino.Input.GetResult.Point)
            {
                Rhino.Geometry.Point3d pt = gp.Point();
                tbStartPos.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(pt.X));
            }

        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            // Opens the user manual in an external browser process, separate from Rhino.
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip tp = new ToolTip();
            tp.SetToolTip(pbInfo, "User Manual");
        }

        // === designer component ===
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
        private TextBox tbD;
        private Label label2;
        private TextBox tbE;
        private Label label1;
        private PictureBox pictureBox1;
        private TextBox tbC;
        private Label label10;
        private TextBox tbB;
        private Label label11;
        private TextBox tbA;
        private Label label12;
        private TextBox tbR3;
        private Label label13;
        private TextBox tbR4;
        private Label label14;
        private Label lbl;
        private Button btnStartPosPt;
        private ComboBox cbMaterial;
        private Label label15;
        private PictureBox pbInfo;
        private Button btnSelectRefParts;
        private CheckBox cbDefine;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Releases the container and then lets the base Form dispose the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and sets their defaults. These are A 100, B 150, C 150, E 20, D
        /// 45, R1 100, R2 150, R3 150, R4 25, start 0, spacing 500, quantity 10 and thickness 8. It
        /// also wires TextChanged to formInputsChanged and attaches Load, FormClosing and the
        /// button handlers.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.tbD = new TextBox();
            this.label2 = new Label();
            this.tbE = new TextBox();
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.tbC = new TextBox();
            this.label10 = new Label();
            this.tbB = new TextBox();
            this.label11 = new Label();
            this.tbA = new TextBox();
            this.label12 = new Label();
            this.tbR3 = new TextBox();
            this.label13 = new Label();
            this.tbR4 = new TextBox();
            this.label14 = new Label();
            this.lbl = new Label();
            this.btnStartPosPt = new Button();
            this.cbMaterial = new ComboBox();
            this.label15 = new Label();
            this.pbInfo = new PictureBox();
            this.btnSelectRefParts = new Button();
            this.cbDefine = new CheckBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // tbFBType
            // 
            this.tbFBType.Enabled = false;
            this.tbFBType.Location = new Point(422, 433);
            this.tbFBType.Name = "tbFBType";
            this.tbFBType.Size = new Size(100, 20);
            this.tbFBType.TabIndex = 13;
            this.tbFBType.Text = "FB-80x8";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(341, 436);
            this.label9.Name = "label9";
            this.label9.Size = new Size(75, 13);
            this.label9.TabIndex = 38;
            this.label9.Text = "Flatbar Type : ";
            // 
            // cbPlaceFB
            // 
            this.cbPlaceFB.AutoSize = true;
            this.cbPlaceFB.Location = new Point(422, 461);
            this.cbPlaceFB.Name = "cbPlaceFB";
            this.cbPlaceFB.Size = new Size(88, 17);
            this.cbPlaceFB.TabIndex = 14;
            this.cbPlaceFB.Text = "Place Flatbar";
            this.cbPlaceFB.UseVisualStyleBackColor = true;
            this.cbPlaceFB.CheckedChanged += new EventHandler(this.cbPlaceFB_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new Point(422, 495);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new Size(100, 23);
            this.btnCreate.TabIndex = 15;
            this.btnCreate.Text = "Create Frames";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new Point(422, 407);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new Size(100, 20);
            this.tbThickness.TabIndex = 12;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(351, 410);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 13);
            this.label5.TabIndex = 37;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new Point(422, 381);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new Size(100, 20);
            this.tbFrameNum.TabIndex = 11;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(329, 384);
            this.label6.Name = "label6";
            this.label6.Size = new Size(87, 13);
            this.label6.TabIndex = 36;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new Point(422, 355);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new Size(100, 20);
            this.tbFrameSpace.TabIndex = 10;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(337, 358);
            this.label7.Name = "label7";
            this.label7.Size = new Size(79, 13);
            this.label7.TabIndex = 35;
            this.label7.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new Point(389, 305);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new Size(100, 20);
            this.tbStartPos.TabIndex = 9;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(305, 308);
            this.label8.Name = "label8";
            this.label8.Size = new Size(78, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Start Position : ";
            // 
            // tbR2
            // 
            this.tbR2.Location = new Point(422, 215);
            this.tbR2.Name = "tbR2";
            this.tbR2.Size = new Size(100, 20);
            this.tbR2.TabIndex = 6;
            this.tbR2.Text = "150";
            this.tbR2.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(386, 218);
            this.label4.Name = "label4";
            this.label4.Size = new Size(30, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "R2 : ";
            // 
            // tbR1
            // 
            this.tbR1.Location = new Point(422, 189);
            this.tbR1.Name = "tbR1";
            this.tbR1.Size = new Size(100, 20);
            this.tbR1.TabIndex = 5;
            this.tbR1.Text = "100";
            this.tbR1.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(386, 192);
            this.label3.Name = "label3";
            this.label3.Size = new Size(30, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "R1 : ";
            // 
            // tbD
            // 
            this.tbD.Location = new Point(422, 163);
            this.tbD.Name = "tbD";
            this.tbD.Size = new Size(100, 20);
            this.tbD.TabIndex = 4;
            this.tbD.Text = "45";
            this.tbD.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(386, 166);
            this.label2.Name = "label2";
            this.label2.Size = new Size(24, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "D : ";
            // 
            // tbE
            // 
            this.tbE.Location = new Point(422, 137);
            this.tbE.Name = "tbE";
            this.tbE.Size = new Size(100, 20);
            this.tbE.TabIndex = 3;
            this.tbE.Text = "20";
            this.tbE.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(386, 140);
            this.label1.Name = "label1";
            this.label1.Size = new Size(23, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "E : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.valvivel_steller_menu_02;
            this.pictureBox1.Location = new Point(-187, 55);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(739, 367);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // tbC
            // 
            this.tbC.Location = new Point(422, 111);
            this.tbC.Name = "tbC";
            this.tbC.Size = new Size(100, 20);
            this.tbC.TabIndex = 2;
            this.tbC.Text = "150";
            this.tbC.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(386, 114);
            this.label10.Name = "label10";
            this.label10.Size = new Size(23, 13);
            this.label10.TabIndex = 40;
            this.label10.Text = "C : ";
            // 
            // tbB
            // 
            this.tbB.Location = new Point(422, 85);
            this.tbB.Name = "tbB";
            this.tbB.Size = new Size(100, 20);
            this.tbB.TabIndex = 1;
            this.tbB.Text = "150";
            this.tbB.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(386, 88);
            this.label11.Name = "label11";
            this.label11.Size = new Size(23, 13);
            this.label11.TabIndex = 42;
            this.label11.Text = "B : ";
            // 
            // tbA
            // 
            this.tbA.Location = new Point(422, 59);
            this.tbA.Name = "tbA";
            this.tbA.Size = new Size(100, 20);
            this.tbA.TabIndex = 0;
            this.tbA.Text = "100";
            this.tbA.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(386, 62);
            this.label12.Name = "label12";
            this.label12.Size = new Size(23, 13);
            this.label12.TabIndex = 44;
            this.label12.Text = "A : ";
            // 
            // tbR3
            // 
            this.tbR3.Location = new Point(422, 241);
            this.tbR3.Name = "tbR3";
            this.tbR3.Size = new Size(100, 20);
            this.tbR3.TabIndex = 7;
            this.tbR3.Text = "150";
            this.tbR3.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(386, 244);
            this.label13.Name = "label13";
            this.label13.Size = new Size(30, 13);
            this.label13.TabIndex = 46;
            this.label13.Text = "R3 : ";
            // 
            // tbR4
            // 
            this.tbR4.Location = new Point(422, 267);
            this.tbR4.Name = "tbR4";
            this.tbR4.Size = new Size(100, 20);
            this.tbR4.TabIndex = 8;
            this.tbR4.Text = "25";
            this.tbR4.TextChanged += new EventHandler(this.formInputsChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(386, 270);
            this.label14.Name = "label14";
            this.label14.Size = new Size(30, 13);
            this.label14.TabIndex = 48;
            this.label14.Text = "R4 : ";
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Font = new Font("Microsoft Sans Serif", 7.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.lbl.Location = new Point(377, 328);
            this.lbl.Name = "lbl";
            this.lbl.Size = new Size(119, 13);
            this.lbl.TabIndex = 84;
            this.lbl.Text = "FrameNumber+Distance";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new Point(495, 301);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new Size(44, 26);
            this.btnStartPosPt.TabIndex = 112;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new EventHandler(this.btnStartPosPt_Click);
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new Point(388, 5);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new Size(144, 21);
            this.cbMaterial.TabIndex = 117;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(329, 8);
            this.label15.Name = "label15";
            this.label15.Size = new Size(53, 13);
            this.label15.TabIndex = 116;
            this.label15.Text = "Material : ";
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = Cursors.Hand;
            this.pbInfo.Image = Properties.Resources.info_logo;
            this.pbInfo.Location = new Point(12, 8);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new Size(32, 32);
            this.pbInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 127;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new EventHandler(this.pbInfo_Click);
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Location = new Point(285, 495);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new Size(131, 23);
            this.btnSelectRefParts.TabIndex = 128;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new EventHandler(this.btnSelectRefParts_Click);
            // 
            // cbDefine
            // 
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new Point(161, 499);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new Size(118, 17);
            this.cbDefine.TabIndex = 131;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // FormType2Frame
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(544, 530);
            this.Controls.Add(this.cbDefine);
            this.Controls.Add(this.btnSelectRefParts);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnStartPosPt);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.tbR4);
            this.Controls.Add(this.label14);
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
            this.Controls.Add(this.tbD);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbE);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormType2Frame";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Type 2 Frame Dimensions";
            this.FormClosing += new FormClosingEventHandler(this.FormType2Frame_FormClosing);
            this.Load += new EventHandler(this.FormType2Frame_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
