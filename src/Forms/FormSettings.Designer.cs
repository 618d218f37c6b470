namespace TalnoLor
{
    partial class FormSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.lblMastori = new System.Windows.Forms.Label();
            this.lblProject = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblPluginVer = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbConvertSt42s = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbAutoUnrollTol = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.rbGPLayerValvivel = new System.Windows.Forms.RadioButton();
            this.rbGPLayerVelvevio = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.tbPltWidth = new System.Windows.Forms.TextBox();
            this.tbPltHeight = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbGetPartsMinX = new System.Windows.Forms.CheckBox();
            this.cbLayerName = new System.Windows.Forms.ComboBox();
            this.cbLayerColor = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.cbNavTextColor = new System.Windows.Forms.ComboBox();
            this.tbSpaceBetweenUnrolledParts = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblLicenseInfo = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbConstantThkDirMarkerLength = new System.Windows.Forms.CheckBox();
            this.tbThkDirMarkerH = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tbThkDirMarkerW = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.cbAddBlockToCustomName2Ds = new System.Windows.Forms.CheckBox();
            this.cbUseNameAtDefinePart = new System.Windows.Forms.CheckBox();
            this.cbAddDirToFrameMarkersOfStiffeners = new System.Windows.Forms.CheckBox();
            this.cbDirMarkerLengthAuto = new System.Windows.Forms.CheckBox();
            this.tbLiveTextHeight = new System.Windows.Forms.TextBox();
            this.cbShowProjectInfoLiveText = new System.Windows.Forms.CheckBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbPartListReportAsmDesc = new System.Windows.Forms.CheckBox();
            this.cbPartListReportDocument = new System.Windows.Forms.CheckBox();
            this.cbAddAssemblyToPartListReport = new System.Windows.Forms.CheckBox();
            this.cbAddDestinationToPartListReport = new System.Windows.Forms.CheckBox();
            this.cbWorkmanLeft = new System.Windows.Forms.CheckBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbDirMarkerLength = new System.Windows.Forms.TextBox();
            this.cbUnrollPartNameFormat = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbImperial = new System.Windows.Forms.RadioButton();
            this.rbMetric = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.cbControlPartPlateSize = new System.Windows.Forms.CheckBox();
            this.tbAreaThresholdForDirMarkers = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbAddTextMarkerMinLength = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbAddDirMarkerMinLength = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbScaleList = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPltOffset = new System.Windows.Forms.TextBox();
            this.tbDigitNumber = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbWarnAtDeleteLighteningHole = new System.Windows.Forms.CheckBox();
            this.cbPartID4Digit = new System.Windows.Forms.CheckBox();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.gbSheetLayer = new System.Windows.Forms.GroupBox();
            this.label24 = new System.Windows.Forms.Label();
            this.rtbSheetDefaultNotes = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            this.gbSheetLayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(92, 207);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Midship (mm) : ";
            // 
            // lblMastori
            // 
            this.lblMastori.AutoSize = true;
            this.lblMastori.Location = new System.Drawing.Point(193, 207);
            this.lblMastori.Name = "lblMastori";
            this.lblMastori.Size = new System.Drawing.Size(10, 13);
            this.lblMastori.TabIndex = 6;
            this.lblMastori.Text = "-";
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Location = new System.Drawing.Point(193, 172);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(10, 13);
            this.lblProject.TabIndex = 8;
            this.lblProject.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(120, 172);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Project : ";
            // 
            // lblPluginVer
            // 
            this.lblPluginVer.AutoSize = true;
            this.lblPluginVer.Location = new System.Drawing.Point(191, 142);
            this.lblPluginVer.Name = "lblPluginVer";
            this.lblPluginVer.Size = new System.Drawing.Size(10, 13);
            this.lblPluginVer.TabIndex = 12;
            this.lblPluginVer.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(118, 142);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(51, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Version : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(85, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // cbConvertSt42s
            // 
            this.cbConvertSt42s.AutoSize = true;
            this.cbConvertSt42s.Location = new System.Drawing.Point(32, 61);
            this.cbConvertSt42s.Name = "cbConvertSt42s";
            this.cbConvertSt42s.Size = new System.Drawing.Size(224, 17);
            this.cbConvertSt42s.TabIndex = 17;
            this.cbConvertSt42s.Text = "Convert 'St42' to 'A Grade' at CreateSheet";
            this.cbConvertSt42s.UseVisualStyleBackColor = true;
            this.cbConvertSt42s.CheckedChanged += new System.EventHandler(this.cbConvertSt42s_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(410, 176);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Auto-Unroll Tolerance : ";
            // 
            // tbAutoUnrollTol
            // 
            this.tbAutoUnrollTol.Location = new System.Drawing.Point(535, 173);
            this.tbAutoUnrollTol.Name = "tbAutoUnrollTol";
            this.tbAutoUnrollTol.Size = new System.Drawing.Size(34, 20);
            this.tbAutoUnrollTol.TabIndex = 19;
            this.tbAutoUnrollTol.TextChanged += new System.EventHandler(this.tbAutoUnrollTol_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(575, 174);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(19, 16);
            this.label8.TabIndex = 20;
            this.label8.Text = "%";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 16);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(137, 13);
            this.label9.TabIndex = 21;
            this.label9.Text = "CreateSheet Layer Config : ";
            this.label9.Click += new System.EventHandler(this.label9_Click);
            // 
            // rbGPLayerValvivel
            // 
            this.rbGPLayerValvivel.AutoSize = true;
            this.rbGPLayerValvivel.Location = new System.Drawing.Point(164, 16);
            this.rbGPLayerValvivel.Name = "rbGPLayerValvivel";
            this.rbGPLayerValvivel.Size = new System.Drawing.Size(57, 17);
            this.rbGPLayerValvivel.TabIndex = 22;
            this.rbGPLayerValvivel.TabStop = true;
            this.rbGPLayerValvivel.Text = "Valvivel";
            this.rbGPLayerValvivel.UseVisualStyleBackColor = true;
            this.rbGPLayerValvivel.CheckedChanged += new System.EventHandler(this.rbGPLayer_CheckedChanged);
            // 
            // rbGPLayerVelvevio
            // 
            this.rbGPLayerVelvevio.AutoSize = true;
            this.rbGPLayerVelvevio.Location = new System.Drawing.Point(227, 16);
            this.rbGPLayerVelvevio.Name = "rbGPLayerVelvevio";
            this.rbGPLayerVelvevio.Size = new System.Drawing.Size(63, 17);
            this.rbGPLayerVelvevio.TabIndex = 23;
            this.rbGPLayerVelvevio.TabStop = true;
            this.rbGPLayerVelvevio.Text = "Valvivel2";
            this.rbGPLayerVelvevio.UseVisualStyleBackColor = true;
            this.rbGPLayerVelvevio.CheckedChanged += new System.EventHandler(this.rbGPLayer_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(410, 229);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(96, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "Plate Width (mm) : ";
            // 
            // tbPltWidth
            // 
            this.tbPltWidth.Location = new System.Drawing.Point(515, 226);
            this.tbPltWidth.Name = "tbPltWidth";
            this.tbPltWidth.Size = new System.Drawing.Size(73, 20);
            this.tbPltWidth.TabIndex = 25;
            this.tbPltWidth.TextChanged += new System.EventHandler(this.tbPltWidth_TextChanged);
            // 
            // tbPltHeight
            // 
            this.tbPltHeight.Location = new System.Drawing.Point(515, 252);
            this.tbPltHeight.Name = "tbPltHeight";
            this.tbPltHeight.Size = new System.Drawing.Size(73, 20);
            this.tbPltHeight.TabIndex = 27;
            this.tbPltHeight.TextChanged += new System.EventHandler(this.tbPltHeight_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(410, 255);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(99, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "Plate Height (mm) : ";
            this.label11.Click += new System.EventHandler(this.label11_Click);
            // 
            // cbGetPartsMinX
            // 
            this.cbGetPartsMinX.AutoSize = true;
            this.cbGetPartsMinX.Location = new System.Drawing.Point(32, 84);
            this.cbGetPartsMinX.Name = "cbGetPartsMinX";
            this.cbGetPartsMinX.Size = new System.Drawing.Size(234, 17);
            this.cbGetPartsMinX.TabIndex = 28;
            this.cbGetPartsMinX.Text = "GetPart2Ds command place with minimum X";
            this.cbGetPartsMinX.UseVisualStyleBackColor = true;
            this.cbGetPartsMinX.CheckedChanged += new System.EventHandler(this.cbGetPartsMinX_CheckedChanged);
            // 
            // cbLayerName
            // 
            this.cbLayerName.FormattingEnabled = true;
            this.cbLayerName.Items.AddRange(new object[] {
            "Bracket",
            "Flatbar",
            "FlatbarFB",
            "Frame",
            "Girder",
            "Outfitting",
            "Deck",
            "Shellplate",
            "Tanktop",
            "Superstructure",
            "StiffenerFB",
            "StiffenerHPAndEtc",
            "Stringer",
            "Collarplate",
            "Flange",
            "Stair",
            "Miscellaneous",
            "Bulkhead"});
            this.cbLayerName.Location = new System.Drawing.Point(409, 107);
            this.cbLayerName.Name = "cbLayerName";
            this.cbLayerName.Size = new System.Drawing.Size(121, 21);
            this.cbLayerName.TabIndex = 29;
            this.cbLayerName.SelectedIndexChanged += new System.EventHandler(this.cbLayerName_SelectedIndexChanged);
            // 
            // cbLayerColor
            // 
            this.cbLayerColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbLayerColor.FormattingEnabled = true;
            this.cbLayerColor.Location = new System.Drawing.Point(545, 107);
            this.cbLayerColor.Name = "cbLayerColor";
            this.cbLayerColor.Size = new System.Drawing.Size(142, 21);
            this.cbLayerColor.TabIndex = 30;
            this.cbLayerColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbLeaderColor_DrawItem);
            this.cbLayerColor.SelectedIndexChanged += new System.EventHandler(this.cbLayerColor_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(410, 87);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(33, 13);
            this.label12.TabIndex = 31;
            this.label12.Text = "Layer";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(546, 87);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(31, 13);
            this.label13.TabIndex = 32;
            this.label13.Text = "Color";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(410, 59);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(115, 13);
            this.label14.TabIndex = 33;
            this.label14.Text = "Navigation Text Color :";
            // 
            // cbNavTextColor
            // 
            this.cbNavTextColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbNavTextColor.FormattingEnabled = true;
            this.cbNavTextColor.Location = new System.Drawing.Point(545, 56);
            this.cbNavTextColor.Name = "cbNavTextColor";
            this.cbNavTextColor.Size = new System.Drawing.Size(142, 21);
            this.cbNavTextColor.TabIndex = 34;
            this.cbNavTextColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbLeaderColor_DrawItem);
            this.cbNavTextColor.SelectedIndexChanged += new System.EventHandler(this.cbNavTextColor_SelectedIndexChanged);
            // 
            // tbSpaceBetweenUnrolledParts
            // 
            this.tbSpaceBetweenUnrolledParts.Location = new System.Drawing.Point(573, 138);
            this.tbSpaceBetweenUnrolledParts.Name = "tbSpaceBetweenUnrolledParts";
            this.tbSpaceBetweenUnrolledParts.Size = new System.Drawing.Size(73, 20);
            this.tbSpaceBetweenUnrolledParts.TabIndex = 37;
            this.tbSpaceBetweenUnrolledParts.TextChanged += new System.EventHandler(this.tbSpaceBetweenUnrolledParts_TextChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(410, 141);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(157, 13);
            this.label15.TabIndex = 36;
            this.label15.Text = "Space between unrolled parts : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblLicenseInfo);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblMastori);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lblProject);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lblPluginVer);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(359, 551);
            this.groupBox1.TabIndex = 38;
            this.groupBox1.TabStop = false;
            // 
            // lblLicenseInfo
            // 
            this.lblLicenseInfo.AutoSize = true;
            this.lblLicenseInfo.Location = new System.Drawing.Point(20, 107);
            this.lblLicenseInfo.Name = "lblLicenseInfo";
            this.lblLicenseInfo.Size = new System.Drawing.Size(0, 13);
            this.lblLicenseInfo.TabIndex = 17;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rtbSheetDefaultNotes);
            this.groupBox2.Controls.Add(this.label24);
            this.groupBox2.Controls.Add(this.cbConstantThkDirMarkerLength);
            this.groupBox2.Controls.Add(this.tbThkDirMarkerH);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.tbThkDirMarkerW);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.btnOk);
            this.groupBox2.Controls.Add(this.cbAddBlockToCustomName2Ds);
            this.groupBox2.Controls.Add(this.cbUseNameAtDefinePart);
            this.groupBox2.Controls.Add(this.cbAddDirToFrameMarkersOfStiffeners);
            this.groupBox2.Controls.Add(this.cbDirMarkerLengthAuto);
            this.groupBox2.Controls.Add(this.tbLiveTextHeight);
            this.groupBox2.Controls.Add(this.cbShowProjectInfoLiveText);
            this.groupBox2.Controls.Add(this.btnExport);
            this.groupBox2.Controls.Add(this.btnImport);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.tbDirMarkerLength);
            this.groupBox2.Controls.Add(this.cbUnrollPartNameFormat);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.cbControlPartPlateSize);
            this.groupBox2.Controls.Add(this.tbAreaThresholdForDirMarkers);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.tbAddTextMarkerMinLength);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.tbAddDirMarkerMinLength);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.tbScaleList);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbPltOffset);
            this.groupBox2.Controls.Add(this.tbDigitNumber);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.cbWarnAtDeleteLighteningHole);
            this.groupBox2.Controls.Add(this.cbPartID4Digit);
            this.groupBox2.Controls.Add(this.pbInfo);
            this.groupBox2.Controls.Add(this.gbSheetLayer);
            this.groupBox2.Controls.Add(this.cbConvertSt42s);
            this.groupBox2.Controls.Add(this.tbSpaceBetweenUnrolledParts);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.tbAutoUnrollTol);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.cbNavTextColor);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.cbLayerColor);
            this.groupBox2.Controls.Add(this.tbPltWidth);
            this.groupBox2.Controls.Add(this.cbLayerName);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.cbGetPartsMinX);
            this.groupBox2.Controls.Add(this.tbPltHeight);
            this.groupBox2.Location = new System.Drawing.Point(377, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(722, 551);
            this.groupBox2.TabIndex = 39;
            this.groupBox2.TabStop = false;
            // 
            // cbConstantThkDirMarkerLength
            // 
            this.cbConstantThkDirMarkerLength.AutoSize = true;
            this.cbConstantThkDirMarkerLength.Location = new System.Drawing.Point(416, 378);
            this.cbConstantThkDirMarkerLength.Name = "cbConstantThkDirMarkerLength";
            this.cbConstantThkDirMarkerLength.Size = new System.Drawing.Size(226, 17);
            this.cbConstantThkDirMarkerLength.TabIndex = 102;
            this.cbConstantThkDirMarkerLength.Text = "Constant thickness direction marker length";
            this.cbConstantThkDirMarkerLength.UseVisualStyleBackColor = true;
            this.cbConstantThkDirMarkerLength.CheckedChanged += new System.EventHandler(this.cbConstantThkDirMarkerLength_CheckedChanged);
            // 
            // tbThkDirMarkerH
            // 
            this.tbThkDirMarkerH.Enabled = false;
            this.tbThkDirMarkerH.Location = new System.Drawing.Point(661, 401);
            this.tbThkDirMarkerH.Name = "tbThkDirMarkerH";
            this.tbThkDirMarkerH.Size = new System.Drawing.Size(32, 20);
            this.tbThkDirMarkerH.TabIndex = 101;
            this.tbThkDirMarkerH.TextChanged += new System.EventHandler(this.tbThkDirMarkerH_TextChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(639, 404);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(18, 13);
            this.label23.TabIndex = 100;
            this.label23.Text = "H:";
            // 
            // tbThkDirMarkerW
            // 
            this.tbThkDirMarkerW.Enabled = false;
            this.tbThkDirMarkerW.Location = new System.Drawing.Point(603, 401);
            this.tbThkDirMarkerW.Name = "tbThkDirMarkerW";
            this.tbThkDirMarkerW.Size = new System.Drawing.Size(32, 20);
            this.tbThkDirMarkerW.TabIndex = 99;
            this.tbThkDirMarkerW.TextChanged += new System.EventHandler(this.tbThkDirMarkerW_TextChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(411, 404);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(188, 13);
            this.label22.TabIndex = 98;
            this.label22.Text = "Thickness direction marker (mm) > W: ";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(616, 469);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 97;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cbAddBlockToCustomName2Ds
            // 
            this.cbAddBlockToCustomName2Ds.AutoSize = true;
            this.cbAddBlockToCustomName2Ds.Location = new System.Drawing.Point(413, 329);
            this.cbAddBlockToCustomName2Ds.Name = "cbAddBlockToCustomName2Ds";
            this.cbAddBlockToCustomName2Ds.Size = new System.Drawing.Size(229, 17);
            this.cbAddBlockToCustomName2Ds.TabIndex = 96;
            this.cbAddBlockToCustomName2Ds.Text = "Add block name to custom named 2D texts";
            this.cbAddBlockToCustomName2Ds.UseVisualStyleBackColor = true;
            this.cbAddBlockToCustomName2Ds.CheckedChanged += new System.EventHandler(this.cbAddBlockToCustomName2Ds_CheckedChanged);
            // 
            // cbUseNameAtDefinePart
            // 
            this.cbUseNameAtDefinePart.AutoSize = true;
            this.cbUseNameAtDefinePart.Location = new System.Drawing.Point(32, 200);
            this.cbUseNameAtDefinePart.Name = "cbUseNameAtDefinePart";
            this.cbUseNameAtDefinePart.Size = new System.Drawing.Size(212, 17);
            this.cbUseNameAtDefinePart.TabIndex = 95;
            this.cbUseNameAtDefinePart.Text = "Use existing object name at Define Part";
            this.cbUseNameAtDefinePart.UseVisualStyleBackColor = true;
            this.cbUseNameAtDefinePart.CheckedChanged += new System.EventHandler(this.cbUseNameAtDefinePart_CheckedChanged);
            // 
            // cbAddDirToFrameMarkersOfStiffeners
            // 
            this.cbAddDirToFrameMarkersOfStiffeners.AutoSize = true;
            this.cbAddDirToFrameMarkersOfStiffeners.Location = new System.Drawing.Point(32, 177);
            this.cbAddDirToFrameMarkersOfStiffeners.Name = "cbAddDirToFrameMarkersOfStiffeners";
            this.cbAddDirToFrameMarkersOfStiffeners.Size = new System.Drawing.Size(330, 17);
            this.cbAddDirToFrameMarkersOfStiffeners.TabIndex = 94;
            this.cbAddDirToFrameMarkersOfStiffeners.Text = "Add direction to frame markers of CNC cut stiffeners && faceplates";
            this.cbAddDirToFrameMarkersOfStiffeners.UseVisualStyleBackColor = true;
            this.cbAddDirToFrameMarkersOfStiffeners.CheckedChanged += new System.EventHandler(this.cbAddDirToFrameMarkersOfStiffeners_CheckedChanged);
            // 
            // cbDirMarkerLengthAuto
            // 
            this.cbDirMarkerLengthAuto.AutoSize = true;
            this.cbDirMarkerLengthAuto.Location = new System.Drawing.Point(643, 354);
            this.cbDirMarkerLengthAuto.Name = "cbDirMarkerLengthAuto";
            this.cbDirMarkerLengthAuto.Size = new System.Drawing.Size(48, 17);
            this.cbDirMarkerLengthAuto.TabIndex = 93;
            this.cbDirMarkerLengthAuto.Text = "Auto";
            this.cbDirMarkerLengthAuto.UseVisualStyleBackColor = true;
            this.cbDirMarkerLengthAuto.CheckedChanged += new System.EventHandler(this.cbDirMarkerLengthAuto_CheckedChanged);
            // 
            // tbLiveTextHeight
            // 
            this.tbLiveTextHeight.Enabled = false;
            this.tbLiveTextHeight.Location = new System.Drawing.Point(254, 152);
            this.tbLiveTextHeight.Name = "tbLiveTextHeight";
            this.tbLiveTextHeight.Size = new System.Drawing.Size(43, 20);
            this.tbLiveTextHeight.TabIndex = 92;
            this.tbLiveTextHeight.TextChanged += new System.EventHandler(this.tbLiveTextHeight_TextChanged);
            // 
            // cbShowProjectInfoLiveText
            // 
            this.cbShowProjectInfoLiveText.AutoSize = true;
            this.cbShowProjectInfoLiveText.Location = new System.Drawing.Point(32, 154);
            this.cbShowProjectInfoLiveText.Name = "cbShowProjectInfoLiveText";
            this.cbShowProjectInfoLiveText.Size = new System.Drawing.Size(223, 17);
            this.cbShowProjectInfoLiveText.TabIndex = 91;
            this.cbShowProjectInfoLiveText.Text = "Show Project Info Live Text | Text Height:";
            this.cbShowProjectInfoLiveText.UseVisualStyleBackColor = true;
            this.cbShowProjectInfoLiveText.CheckedChanged += new System.EventHandler(this.cbShowProjectInfoLiveText_CheckedChanged);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(616, 440);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 90;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(535, 440);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 89;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbPartListReportAsmDesc);
            this.groupBox4.Controls.Add(this.cbPartListReportDocument);
            this.groupBox4.Controls.Add(this.cbAddAssemblyToPartListReport);
            this.groupBox4.Controls.Add(this.cbAddDestinationToPartListReport);
            this.groupBox4.Controls.Add(this.cbWorkmanLeft);
            this.groupBox4.Location = new System.Drawing.Point(32, 228);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(348, 78);
            this.groupBox4.TabIndex = 88;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Optional columns for part list report";
            // 
            // cbPartListReportAsmDesc
            // 
            this.cbPartListReportAsmDesc.AutoSize = true;
            this.cbPartListReportAsmDesc.Location = new System.Drawing.Point(196, 42);
            this.cbPartListReportAsmDesc.Name = "cbPartListReportAsmDesc";
            this.cbPartListReportAsmDesc.Size = new System.Drawing.Size(126, 17);
            this.cbPartListReportAsmDesc.TabIndex = 74;
            this.cbPartListReportAsmDesc.Text = "Assembly Description";
            this.cbPartListReportAsmDesc.UseVisualStyleBackColor = true;
            this.cbPartListReportAsmDesc.CheckedChanged += new System.EventHandler(this.cbPartListReportAsmDesc_CheckedChanged);
            // 
            // cbPartListReportDocument
            // 
            this.cbPartListReportDocument.AutoSize = true;
            this.cbPartListReportDocument.Location = new System.Drawing.Point(99, 42);
            this.cbPartListReportDocument.Name = "cbPartListReportDocument";
            this.cbPartListReportDocument.Size = new System.Drawing.Size(75, 17);
            this.cbPartListReportDocument.TabIndex = 73;
            this.cbPartListReportDocument.Text = "Document";
            this.cbPartListReportDocument.UseVisualStyleBackColor = true;
            this.cbPartListReportDocument.CheckedChanged += new System.EventHandler(this.cbPartListReportDocument_CheckedChanged);
            // 
            // cbAddAssemblyToPartListReport
            // 
            this.cbAddAssemblyToPartListReport.AutoSize = true;
            this.cbAddAssemblyToPartListReport.Location = new System.Drawing.Point(13, 19);
            this.cbAddAssemblyToPartListReport.Name = "cbAddAssemblyToPartListReport";
            this.cbAddAssemblyToPartListReport.Size = new System.Drawing.Size(70, 17);
            this.cbAddAssemblyToPartListReport.TabIndex = 70;
            this.cbAddAssemblyToPartListReport.Text = "Assembly";
            this.cbAddAssemblyToPartListReport.UseVisualStyleBackColor = true;
            this.cbAddAssemblyToPartListReport.CheckedChanged += new System.EventHandler(this.cbAddAssemblyToPartListReport_CheckedChanged);
            // 
            // cbAddDestinationToPartListReport
            // 
            this.cbAddDestinationToPartListReport.AutoSize = true;
            this.cbAddDestinationToPartListReport.Location = new System.Drawing.Point(13, 42);
            this.cbAddDestinationToPartListReport.Name = "cbAddDestinationToPartListReport";
            this.cbAddDestinationToPartListReport.Size = new System.Drawing.Size(79, 17);
            this.cbAddDestinationToPartListReport.TabIndex = 71;
            this.cbAddDestinationToPartListReport.Text = "Destination";
            this.cbAddDestinationToPartListReport.UseVisualStyleBackColor = true;
            this.cbAddDestinationToPartListReport.CheckedChanged += new System.EventHandler(this.cbAddDestinationToPartListReport_CheckedChanged);
            // 
            // cbWorkmanLeft
            // 
            this.cbWorkmanLeft.AutoSize = true;
            this.cbWorkmanLeft.Location = new System.Drawing.Point(99, 19);
            this.cbWorkmanLeft.Name = "cbWorkmanLeft";
            this.cbWorkmanLeft.Size = new System.Drawing.Size(117, 17);
            this.cbWorkmanLeft.TabIndex = 72;
            this.cbWorkmanLeft.Text = "Workman Left Side";
            this.cbWorkmanLeft.UseVisualStyleBackColor = true;
            this.cbWorkmanLeft.CheckedChanged += new System.EventHandler(this.cbWorkmanLeft_CheckedChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(413, 355);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(155, 13);
            this.label21.TabIndex = 86;
            this.label21.Text = "Direction Marker Length (mm) : ";
            // 
            // tbDirMarkerLength
            // 
            this.tbDirMarkerLength.Location = new System.Drawing.Point(578, 352);
            this.tbDirMarkerLength.Name = "tbDirMarkerLength";
            this.tbDirMarkerLength.Size = new System.Drawing.Size(59, 20);
            this.tbDirMarkerLength.TabIndex = 87;
            this.tbDirMarkerLength.TextChanged += new System.EventHandler(this.tbDirMarkerLength_TextChanged);
            // 
            // cbUnrollPartNameFormat
            // 
            this.cbUnrollPartNameFormat.FormattingEnabled = true;
            this.cbUnrollPartNameFormat.Items.AddRange(new object[] {
            "FullPartID",
            "BlockAndNumber",
            "BlockAssemblyNumber"});
            this.cbUnrollPartNameFormat.Location = new System.Drawing.Point(559, 302);
            this.cbUnrollPartNameFormat.Name = "cbUnrollPartNameFormat";
            this.cbUnrollPartNameFormat.Size = new System.Drawing.Size(132, 21);
            this.cbUnrollPartNameFormat.TabIndex = 85;
            this.cbUnrollPartNameFormat.SelectedIndexChanged += new System.EventHandler(this.cbUnrollPartNameFormat_SelectedIndexChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(410, 305);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(138, 13);
            this.label20.TabIndex = 84;
            this.label20.Text = "Part Name Format for 2Ds : ";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbImperial);
            this.groupBox3.Controls.Add(this.rbMetric);
            this.groupBox3.Location = new System.Drawing.Point(85, 301);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(295, 36);
            this.groupBox3.TabIndex = 83;
            this.groupBox3.TabStop = false;
            // 
            // rbImperial
            // 
            this.rbImperial.AutoSize = true;
            this.rbImperial.Location = new System.Drawing.Point(70, 13);
            this.rbImperial.Name = "rbImperial";
            this.rbImperial.Size = new System.Drawing.Size(61, 17);
            this.rbImperial.TabIndex = 1;
            this.rbImperial.TabStop = true;
            this.rbImperial.Text = "Imperial";
            this.rbImperial.UseVisualStyleBackColor = true;
            // 
            // rbMetric
            // 
            this.rbMetric.AutoSize = true;
            this.rbMetric.Location = new System.Drawing.Point(10, 13);
            this.rbMetric.Name = "rbMetric";
            this.rbMetric.Size = new System.Drawing.Size(54, 17);
            this.rbMetric.TabIndex = 0;
            this.rbMetric.TabStop = true;
            this.rbMetric.Text = "Metric";
            this.rbMetric.UseVisualStyleBackColor = true;
            this.rbMetric.CheckedChanged += new System.EventHandler(this.rbMetric_CheckedChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(29, 316);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(50, 13);
            this.label19.TabIndex = 82;
            this.label19.Text = "System : ";
            // 
            // cbControlPartPlateSize
            // 
            this.cbControlPartPlateSize.AutoSize = true;
            this.cbControlPartPlateSize.Location = new System.Drawing.Point(413, 203);
            this.cbControlPartPlateSize.Name = "cbControlPartPlateSize";
            this.cbControlPartPlateSize.Size = new System.Drawing.Size(265, 17);
            this.cbControlPartPlateSize.TabIndex = 81;
            this.cbControlPartPlateSize.Text = "Control part size w.r.t. plate size on define and edit ";
            this.cbControlPartPlateSize.UseVisualStyleBackColor = true;
            this.cbControlPartPlateSize.CheckedChanged += new System.EventHandler(this.cbControlPartPlateSize_CheckedChanged);
            // 
            // tbAreaThresholdForDirMarkers
            // 
            this.tbAreaThresholdForDirMarkers.Location = new System.Drawing.Point(287, 418);
            this.tbAreaThresholdForDirMarkers.Name = "tbAreaThresholdForDirMarkers";
            this.tbAreaThresholdForDirMarkers.Size = new System.Drawing.Size(93, 20);
            this.tbAreaThresholdForDirMarkers.TabIndex = 80;
            this.tbAreaThresholdForDirMarkers.TextChanged += new System.EventHandler(this.tbAreaThresholdForDirMarkers_TextChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(29, 421);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(239, 13);
            this.label18.TabIndex = 79;
            this.label18.Text = "Area threshold for plate direction markers (mm2) : ";
            // 
            // tbAddTextMarkerMinLength
            // 
            this.tbAddTextMarkerMinLength.Location = new System.Drawing.Point(324, 392);
            this.tbAddTextMarkerMinLength.Name = "tbAddTextMarkerMinLength";
            this.tbAddTextMarkerMinLength.Size = new System.Drawing.Size(56, 20);
            this.tbAddTextMarkerMinLength.TabIndex = 78;
            this.tbAddTextMarkerMinLength.TextChanged += new System.EventHandler(this.tbAddTextMarkerMinLength_TextChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(29, 395);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(271, 13);
            this.label17.TabIndex = 77;
            this.label17.Text = "Minimum length for adding texts to marker curves (mm) : ";
            // 
            // tbAddDirMarkerMinLength
            // 
            this.tbAddDirMarkerMinLength.Location = new System.Drawing.Point(324, 366);
            this.tbAddDirMarkerMinLength.Name = "tbAddDirMarkerMinLength";
            this.tbAddDirMarkerMinLength.Size = new System.Drawing.Size(56, 20);
            this.tbAddDirMarkerMinLength.TabIndex = 76;
            this.tbAddDirMarkerMinLength.TextChanged += new System.EventHandler(this.tbAddDirMarkerMinLength_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(29, 369);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(289, 13);
            this.label16.TabIndex = 75;
            this.label16.Text = "Minimum length for adding direction to marker curves (mm) : ";
            // 
            // tbScaleList
            // 
            this.tbScaleList.Location = new System.Drawing.Point(245, 340);
            this.tbScaleList.Name = "tbScaleList";
            this.tbScaleList.Size = new System.Drawing.Size(135, 20);
            this.tbScaleList.TabIndex = 74;
            this.tbScaleList.TextChanged += new System.EventHandler(this.tbScaleList_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(29, 343);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(213, 13);
            this.label6.TabIndex = 73;
            this.label6.Text = "Layout Scale List (Separate with dash \"-\") : ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(410, 281);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 13);
            this.label3.TabIndex = 68;
            this.label3.Text = "Plate Offset (mm) : ";
            // 
            // tbPltOffset
            // 
            this.tbPltOffset.Location = new System.Drawing.Point(515, 278);
            this.tbPltOffset.Name = "tbPltOffset";
            this.tbPltOffset.Size = new System.Drawing.Size(73, 20);
            this.tbPltOffset.TabIndex = 69;
            this.tbPltOffset.TextChanged += new System.EventHandler(this.tbPltOffset_TextChanged);
            // 
            // tbDigitNumber
            // 
            this.tbDigitNumber.Enabled = false;
            this.tbDigitNumber.Location = new System.Drawing.Point(162, 128);
            this.tbDigitNumber.Name = "tbDigitNumber";
            this.tbDigitNumber.Size = new System.Drawing.Size(23, 20);
            this.tbDigitNumber.TabIndex = 67;
            this.tbDigitNumber.TextChanged += new System.EventHandler(this.tbDigitNumber_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(600, 176);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 66;
            this.label1.Text = "(Max Value is 0.5)";
            // 
            // cbWarnAtDeleteLighteningHole
            // 
            this.cbWarnAtDeleteLighteningHole.AutoSize = true;
            this.cbWarnAtDeleteLighteningHole.Location = new System.Drawing.Point(32, 107);
            this.cbWarnAtDeleteLighteningHole.Name = "cbWarnAtDeleteLighteningHole";
            this.cbWarnAtDeleteLighteningHole.Size = new System.Drawing.Size(237, 17);
            this.cbWarnAtDeleteLighteningHole.TabIndex = 65;
            this.cbWarnAtDeleteLighteningHole.Text = "Warn before delete lightening hole command";
            this.cbWarnAtDeleteLighteningHole.UseVisualStyleBackColor = true;
            this.cbWarnAtDeleteLighteningHole.CheckedChanged += new System.EventHandler(this.cbWarnAtDeleteLighteningHole_CheckedChanged);
            // 
            // cbPartID4Digit
            // 
            this.cbPartID4Digit.AutoSize = true;
            this.cbPartID4Digit.Location = new System.Drawing.Point(32, 130);
            this.cbPartID4Digit.Name = "cbPartID4Digit";
            this.cbPartID4Digit.Size = new System.Drawing.Size(183, 17);
            this.cbPartID4Digit.TabIndex = 64;
            this.cbPartID4Digit.Text = "Set PartID format to be          digit";
            this.cbPartID4Digit.UseVisualStyleBackColor = true;
            this.cbPartID4Digit.CheckedChanged += new System.EventHandler(this.cbPartID4Digit_CheckedChanged);
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(28, 15);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 63;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new System.EventHandler(this.pbInfo_MouseHover);
            // 
            // gbSheetLayer
            // 
            this.gbSheetLayer.Controls.Add(this.label9);
            this.gbSheetLayer.Controls.Add(this.rbGPLayerVelvevio);
            this.gbSheetLayer.Controls.Add(this.rbGPLayerValvivel);
            this.gbSheetLayer.Location = new System.Drawing.Point(32, 501);
            this.gbSheetLayer.Name = "gbSheetLayer";
            this.gbSheetLayer.Size = new System.Drawing.Size(296, 44);
            this.gbSheetLayer.TabIndex = 38;
            this.gbSheetLayer.TabStop = false;
            this.gbSheetLayer.Visible = false;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(29, 445);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(145, 13);
            this.label24.TabIndex = 103;
            this.label24.Text = "Nesting sheet default notes : ";
            // 
            // rtbSheetDefaultNotes
            // 
            this.rtbSheetDefaultNotes.Location = new System.Drawing.Point(180, 444);
            this.rtbSheetDefaultNotes.Name = "rtbSheetDefaultNotes";
            this.rtbSheetDefaultNotes.Size = new System.Drawing.Size(200, 48);
            this.rtbSheetDefaultNotes.TabIndex = 104;
            this.rtbSheetDefaultNotes.Text = "";
            this.rtbSheetDefaultNotes.TextChanged += new System.EventHandler(this.rtbSheetDefaultNotes_TextChanged);
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1111, 575);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ParametersForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            this.gbSheetLayer.ResumeLayout(false);
            this.gbSheetLayer.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblMastori;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblPluginVer;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox cbConvertSt42s;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbAutoUnrollTol;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.RadioButton rbGPLayerValvivel;
        private System.Windows.Forms.RadioButton rbGPLayerVelvevio;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbPltWidth;
        private System.Windows.Forms.TextBox tbPltHeight;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox cbGetPartsMinX;
        private System.Windows.Forms.ComboBox cbLayerName;
        private System.Windows.Forms.ComboBox cbLayerColor;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbNavTextColor;
        private System.Windows.Forms.TextBox tbSpaceBetweenUnrolledParts;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox gbSheetLayer;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.CheckBox cbPartID4Digit;
        private System.Windows.Forms.CheckBox cbWarnAtDeleteLighteningHole;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbDigitNumber;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbPltOffset;
        private System.Windows.Forms.CheckBox cbAddAssemblyToPartListReport;
        private System.Windows.Forms.CheckBox cbAddDestinationToPartListReport;
        private System.Windows.Forms.CheckBox cbWorkmanLeft;
        private System.Windows.Forms.TextBox tbScaleList;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbAddTextMarkerMinLength;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbAddDirMarkerMinLength;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbAreaThresholdForDirMarkers;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lblLicenseInfo;
        private System.Windows.Forms.CheckBox cbControlPartPlateSize;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbImperial;
        private System.Windows.Forms.RadioButton rbMetric;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cbUnrollPartNameFormat;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbDirMarkerLength;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbPartListReportDocument;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.CheckBox cbShowProjectInfoLiveText;
        private System.Windows.Forms.CheckBox cbPartListReportAsmDesc;
        private System.Windows.Forms.TextBox tbLiveTextHeight;
        private System.Windows.Forms.CheckBox cbDirMarkerLengthAuto;
        private System.Windows.Forms.CheckBox cbAddDirToFrameMarkersOfStiffeners;
        private System.Windows.Forms.CheckBox cbUseNameAtDefinePart;
        private System.Windows.Forms.CheckBox cbAddBlockToCustomName2Ds;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox tbThkDirMarkerW;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox tbThkDirMarkerH;
        private System.Windows.Forms.CheckBox cbConstantThkDirMarkerLength;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.RichTextBox rtbSheetDefaultNotes;
    }
}
