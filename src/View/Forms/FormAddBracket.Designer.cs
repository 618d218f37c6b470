namespace TalnoLor.View.Forms
{
    partial class FormAddBracket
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddBracket));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnCreateTrippingBracket = new System.Windows.Forms.Button();
            this.btnSelSrfTrippingBracket = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cbMaterialTrippingBracket = new System.Windows.Forms.ComboBox();
            this.tbThicknessTrippingBracket = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDefineSolidsTrippingBracket = new System.Windows.Forms.CheckBox();
            this.tbCTrippingBracket = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbRTrippingBracket = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnCreateBottomSupport = new System.Windows.Forms.Button();
            this.tbBottomSupportE = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBottomSupportR4 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbBottomSupportR3 = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.tbBottomSupportR2 = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tbBottomSupportD = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.tbBottomSupportB = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.tbBottomSupportR1 = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.tbBottomSupportC = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tbBottomSupportA = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbMaterialBottomSupport = new System.Windows.Forms.ComboBox();
            this.tbThicknessBottomSupport = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbDefineBottomSupport = new System.Windows.Forms.CheckBox();
            this.btnSelSrfBottomSupport = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnCreateBottomSupportT2 = new System.Windows.Forms.Button();
            this.btnSelSrfBottomSupportT2 = new System.Windows.Forms.Button();
            this.tbR2BottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tbE2BottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tbCBottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbE1BottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tbR1BottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cbMaterialBottomSupportT2 = new System.Windows.Forms.ComboBox();
            this.tbThicknessBottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbDefineBottomSupportT2 = new System.Windows.Forms.CheckBox();
            this.tbBBottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbABottomSupportT2 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnCreateParametric = new System.Windows.Forms.Button();
            this.btnSelectSrfParametric = new System.Windows.Forms.Button();
            this.tbR3 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tbR2 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbE2 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbB = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbR1 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cbMaterialParametric = new System.Windows.Forms.ComboBox();
            this.tbThicknessParametric = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbDefineParametric = new System.Windows.Forms.CheckBox();
            this.tbE1 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbA = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(12, 97);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(488, 426);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnCreateTrippingBracket);
            this.tabPage1.Controls.Add(this.btnSelSrfTrippingBracket);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.cbMaterialTrippingBracket);
            this.tabPage1.Controls.Add(this.tbThicknessTrippingBracket);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cbDefineSolidsTrippingBracket);
            this.tabPage1.Controls.Add(this.tbCTrippingBracket);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.tbRTrippingBracket);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(480, 400);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "TrippingBracket";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnCreateTrippingBracket
            // 
            this.btnCreateTrippingBracket.Location = new System.Drawing.Point(351, 374);
            this.btnCreateTrippingBracket.Name = "btnCreateTrippingBracket";
            this.btnCreateTrippingBracket.Size = new System.Drawing.Size(126, 23);
            this.btnCreateTrippingBracket.TabIndex = 69;
            this.btnCreateTrippingBracket.Text = "Create Brackets";
            this.btnCreateTrippingBracket.UseVisualStyleBackColor = true;
            this.btnCreateTrippingBracket.Click += new System.EventHandler(this.btnCreateTrippingBracket_Click);
            // 
            // btnSelSrfTrippingBracket
            // 
            this.btnSelSrfTrippingBracket.Location = new System.Drawing.Point(209, 374);
            this.btnSelSrfTrippingBracket.Name = "btnSelSrfTrippingBracket";
            this.btnSelSrfTrippingBracket.Size = new System.Drawing.Size(136, 23);
            this.btnSelSrfTrippingBracket.TabIndex = 68;
            this.btnSelSrfTrippingBracket.Text = "Select Surfaces";
            this.btnSelSrfTrippingBracket.UseVisualStyleBackColor = true;
            this.btnSelSrfTrippingBracket.Click += new System.EventHandler(this.btnSelSrfTrippingBracket_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(31, 342);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Material : ";
            // 
            // cbMaterialTrippingBracket
            // 
            this.cbMaterialTrippingBracket.FormattingEnabled = true;
            this.cbMaterialTrippingBracket.Location = new System.Drawing.Point(90, 338);
            this.cbMaterialTrippingBracket.Name = "cbMaterialTrippingBracket";
            this.cbMaterialTrippingBracket.Size = new System.Drawing.Size(145, 21);
            this.cbMaterialTrippingBracket.TabIndex = 9;
            // 
            // tbThicknessTrippingBracket
            // 
            this.tbThicknessTrippingBracket.Location = new System.Drawing.Point(90, 312);
            this.tbThicknessTrippingBracket.Name = "tbThicknessTrippingBracket";
            this.tbThicknessTrippingBracket.Size = new System.Drawing.Size(145, 20);
            this.tbThicknessTrippingBracket.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 315);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Thickness : ";
            // 
            // cbDefineSolidsTrippingBracket
            // 
            this.cbDefineSolidsTrippingBracket.AutoSize = true;
            this.cbDefineSolidsTrippingBracket.Location = new System.Drawing.Point(90, 365);
            this.cbDefineSolidsTrippingBracket.Name = "cbDefineSolidsTrippingBracket";
            this.cbDefineSolidsTrippingBracket.Size = new System.Drawing.Size(118, 17);
            this.cbDefineSolidsTrippingBracket.TabIndex = 6;
            this.cbDefineSolidsTrippingBracket.Text = "Define to Database";
            this.cbDefineSolidsTrippingBracket.UseVisualStyleBackColor = true;
            // 
            // tbCTrippingBracket
            // 
            this.tbCTrippingBracket.Location = new System.Drawing.Point(90, 286);
            this.tbCTrippingBracket.Name = "tbCTrippingBracket";
            this.tbCTrippingBracket.Size = new System.Drawing.Size(145, 20);
            this.tbCTrippingBracket.TabIndex = 5;
            this.tbCTrippingBracket.TextChanged += new System.EventHandler(this.formInputsChangedTripping);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 289);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "C : ";
            // 
            // tbRTrippingBracket
            // 
            this.tbRTrippingBracket.Location = new System.Drawing.Point(91, 260);
            this.tbRTrippingBracket.Name = "tbRTrippingBracket";
            this.tbRTrippingBracket.Size = new System.Drawing.Size(144, 20);
            this.tbRTrippingBracket.TabIndex = 3;
            this.tbRTrippingBracket.TextChanged += new System.EventHandler(this.formInputsChangedTripping);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(61, 263);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "R : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(19, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(455, 235);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnCreateBottomSupport);
            this.tabPage2.Controls.Add(this.tbBottomSupportE);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.tbBottomSupportR4);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.tbBottomSupportR3);
            this.tabPage2.Controls.Add(this.label27);
            this.tabPage2.Controls.Add(this.tbBottomSupportR2);
            this.tabPage2.Controls.Add(this.label28);
            this.tabPage2.Controls.Add(this.tbBottomSupportD);
            this.tabPage2.Controls.Add(this.label29);
            this.tabPage2.Controls.Add(this.tbBottomSupportB);
            this.tabPage2.Controls.Add(this.label30);
            this.tabPage2.Controls.Add(this.tbBottomSupportR1);
            this.tabPage2.Controls.Add(this.label31);
            this.tabPage2.Controls.Add(this.tbBottomSupportC);
            this.tabPage2.Controls.Add(this.label32);
            this.tabPage2.Controls.Add(this.tbBottomSupportA);
            this.tabPage2.Controls.Add(this.label33);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.cbMaterialBottomSupport);
            this.tabPage2.Controls.Add(this.tbThicknessBottomSupport);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.cbDefineBottomSupport);
            this.tabPage2.Controls.Add(this.btnSelSrfBottomSupport);
            this.tabPage2.Controls.Add(this.pictureBox2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(480, 400);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "BottomSupport";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnCreateBottomSupport
            // 
            this.btnCreateBottomSupport.Location = new System.Drawing.Point(351, 374);
            this.btnCreateBottomSupport.Name = "btnCreateBottomSupport";
            this.btnCreateBottomSupport.Size = new System.Drawing.Size(126, 23);
            this.btnCreateBottomSupport.TabIndex = 67;
            this.btnCreateBottomSupport.Text = "Create Brackets";
            this.btnCreateBottomSupport.UseVisualStyleBackColor = true;
            this.btnCreateBottomSupport.Click += new System.EventHandler(this.btnCreateBottomSupport_Click);
            // 
            // tbBottomSupportE
            // 
            this.tbBottomSupportE.Location = new System.Drawing.Point(53, 350);
            this.tbBottomSupportE.Name = "tbBottomSupportE";
            this.tbBottomSupportE.Size = new System.Drawing.Size(100, 20);
            this.tbBottomSupportE.TabIndex = 66;
            this.tbBottomSupportE.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 353);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 13);
            this.label4.TabIndex = 65;
            this.label4.Text = "E : ";
            // 
            // tbBottomSupportR4
            // 
            this.tbBottomSupportR4.Location = new System.Drawing.Point(198, 324);
            this.tbBottomSupportR4.Name = "tbBottomSupportR4";
            this.tbBottomSupportR4.Size = new System.Drawing.Size(49, 20);
            this.tbBottomSupportR4.TabIndex = 64;
            this.tbBottomSupportR4.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(162, 327);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.TabIndex = 63;
            this.label3.Text = "R4 : ";
            // 
            // tbBottomSupportR3
            // 
            this.tbBottomSupportR3.Location = new System.Drawing.Point(198, 298);
            this.tbBottomSupportR3.Name = "tbBottomSupportR3";
            this.tbBottomSupportR3.Size = new System.Drawing.Size(49, 20);
            this.tbBottomSupportR3.TabIndex = 62;
            this.tbBottomSupportR3.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(162, 301);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(30, 13);
            this.label27.TabIndex = 61;
            this.label27.Text = "R3 : ";
            // 
            // tbBottomSupportR2
            // 
            this.tbBottomSupportR2.Location = new System.Drawing.Point(198, 272);
            this.tbBottomSupportR2.Name = "tbBottomSupportR2";
            this.tbBottomSupportR2.Size = new System.Drawing.Size(49, 20);
            this.tbBottomSupportR2.TabIndex = 60;
            this.tbBottomSupportR2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(162, 275);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(30, 13);
            this.label28.TabIndex = 59;
            this.label28.Text = "R2 : ";
            // 
            // tbBottomSupportD
            // 
            this.tbBottomSupportD.Location = new System.Drawing.Point(53, 324);
            this.tbBottomSupportD.Name = "tbBottomSupportD";
            this.tbBottomSupportD.Size = new System.Drawing.Size(100, 20);
            this.tbBottomSupportD.TabIndex = 58;
            this.tbBottomSupportD.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(24, 327);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(24, 13);
            this.label29.TabIndex = 57;
            this.label29.Text = "D : ";
            // 
            // tbBottomSupportB
            // 
            this.tbBottomSupportB.Location = new System.Drawing.Point(53, 272);
            this.tbBottomSupportB.Name = "tbBottomSupportB";
            this.tbBottomSupportB.Size = new System.Drawing.Size(100, 20);
            this.tbBottomSupportB.TabIndex = 56;
            this.tbBottomSupportB.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(24, 275);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(23, 13);
            this.label30.TabIndex = 55;
            this.label30.Text = "B : ";
            // 
            // tbBottomSupportR1
            // 
            this.tbBottomSupportR1.Location = new System.Drawing.Point(198, 246);
            this.tbBottomSupportR1.Name = "tbBottomSupportR1";
            this.tbBottomSupportR1.Size = new System.Drawing.Size(49, 20);
            this.tbBottomSupportR1.TabIndex = 54;
            this.tbBottomSupportR1.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(162, 249);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(30, 13);
            this.label31.TabIndex = 53;
            this.label31.Text = "R1 : ";
            // 
            // tbBottomSupportC
            // 
            this.tbBottomSupportC.Location = new System.Drawing.Point(53, 298);
            this.tbBottomSupportC.Name = "tbBottomSupportC";
            this.tbBottomSupportC.Size = new System.Drawing.Size(100, 20);
            this.tbBottomSupportC.TabIndex = 52;
            this.tbBottomSupportC.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(24, 301);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(23, 13);
            this.label32.TabIndex = 51;
            this.label32.Text = "C : ";
            // 
            // tbBottomSupportA
            // 
            this.tbBottomSupportA.Location = new System.Drawing.Point(53, 246);
            this.tbBottomSupportA.Name = "tbBottomSupportA";
            this.tbBottomSupportA.Size = new System.Drawing.Size(100, 20);
            this.tbBottomSupportA.TabIndex = 50;
            this.tbBottomSupportA.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupport);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(24, 249);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(23, 13);
            this.label33.TabIndex = 49;
            this.label33.Text = "A : ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(265, 325);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Material : ";
            // 
            // cbMaterialBottomSupport
            // 
            this.cbMaterialBottomSupport.FormattingEnabled = true;
            this.cbMaterialBottomSupport.Location = new System.Drawing.Point(324, 321);
            this.cbMaterialBottomSupport.Name = "cbMaterialBottomSupport";
            this.cbMaterialBottomSupport.Size = new System.Drawing.Size(145, 21);
            this.cbMaterialBottomSupport.TabIndex = 15;
            // 
            // tbThicknessBottomSupport
            // 
            this.tbThicknessBottomSupport.Location = new System.Drawing.Point(324, 295);
            this.tbThicknessBottomSupport.Name = "tbThicknessBottomSupport";
            this.tbThicknessBottomSupport.Size = new System.Drawing.Size(145, 20);
            this.tbThicknessBottomSupport.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(253, 298);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 13);
            this.label8.TabIndex = 13;
            this.label8.Text = "Thickness : ";
            // 
            // cbDefineBottomSupport
            // 
            this.cbDefineBottomSupport.AutoSize = true;
            this.cbDefineBottomSupport.Location = new System.Drawing.Point(324, 348);
            this.cbDefineBottomSupport.Name = "cbDefineBottomSupport";
            this.cbDefineBottomSupport.Size = new System.Drawing.Size(118, 17);
            this.cbDefineBottomSupport.TabIndex = 12;
            this.cbDefineBottomSupport.Text = "Define to Database";
            this.cbDefineBottomSupport.UseVisualStyleBackColor = true;
            // 
            // btnSelSrfBottomSupport
            // 
            this.btnSelSrfBottomSupport.Location = new System.Drawing.Point(209, 374);
            this.btnSelSrfBottomSupport.Name = "btnSelSrfBottomSupport";
            this.btnSelSrfBottomSupport.Size = new System.Drawing.Size(136, 23);
            this.btnSelSrfBottomSupport.TabIndex = 7;
            this.btnSelSrfBottomSupport.Text = "Select Surfaces";
            this.btnSelSrfBottomSupport.UseVisualStyleBackColor = true;
            this.btnSelSrfBottomSupport.Click += new System.EventHandler(this.btnSelSrfBottomSupport_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::TalnoLor.Properties.Resources.Bottom_Support;
            this.pictureBox2.Location = new System.Drawing.Point(14, 6);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(455, 235);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btnCreateBottomSupportT2);
            this.tabPage3.Controls.Add(this.btnSelSrfBottomSupportT2);
            this.tabPage3.Controls.Add(this.tbR2BottomSupportT2);
            this.tabPage3.Controls.Add(this.label23);
            this.tabPage3.Controls.Add(this.tbE2BottomSupportT2);
            this.tabPage3.Controls.Add(this.label22);
            this.tabPage3.Controls.Add(this.tbCBottomSupportT2);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.tbE1BottomSupportT2);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.tbR1BottomSupportT2);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.cbMaterialBottomSupportT2);
            this.tabPage3.Controls.Add(this.tbThicknessBottomSupportT2);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.cbDefineBottomSupportT2);
            this.tabPage3.Controls.Add(this.tbBBottomSupportT2);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.tbABottomSupportT2);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.pictureBox3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(480, 400);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "BottomSupportT2";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btnCreateBottomSupportT2
            // 
            this.btnCreateBottomSupportT2.Location = new System.Drawing.Point(351, 374);
            this.btnCreateBottomSupportT2.Name = "btnCreateBottomSupportT2";
            this.btnCreateBottomSupportT2.Size = new System.Drawing.Size(126, 23);
            this.btnCreateBottomSupportT2.TabIndex = 69;
            this.btnCreateBottomSupportT2.Text = "Create Brackets";
            this.btnCreateBottomSupportT2.UseVisualStyleBackColor = true;
            this.btnCreateBottomSupportT2.Click += new System.EventHandler(this.btnCreateBottomSupportT2_Click);
            // 
            // btnSelSrfBottomSupportT2
            // 
            this.btnSelSrfBottomSupportT2.Location = new System.Drawing.Point(209, 374);
            this.btnSelSrfBottomSupportT2.Name = "btnSelSrfBottomSupportT2";
            this.btnSelSrfBottomSupportT2.Size = new System.Drawing.Size(136, 23);
            this.btnSelSrfBottomSupportT2.TabIndex = 68;
            this.btnSelSrfBottomSupportT2.Text = "Select Surfaces";
            this.btnSelSrfBottomSupportT2.UseVisualStyleBackColor = true;
            this.btnSelSrfBottomSupportT2.Click += new System.EventHandler(this.btnSelSrfBottomSupportT2_Click);
            // 
            // tbR2BottomSupportT2
            // 
            this.tbR2BottomSupportT2.Location = new System.Drawing.Point(291, 307);
            this.tbR2BottomSupportT2.Name = "tbR2BottomSupportT2";
            this.tbR2BottomSupportT2.Size = new System.Drawing.Size(145, 20);
            this.tbR2BottomSupportT2.TabIndex = 37;
            this.tbR2BottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(255, 310);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(30, 13);
            this.label23.TabIndex = 36;
            this.label23.Text = "R2 : ";
            // 
            // tbE2BottomSupportT2
            // 
            this.tbE2BottomSupportT2.Location = new System.Drawing.Point(386, 333);
            this.tbE2BottomSupportT2.Name = "tbE2BottomSupportT2";
            this.tbE2BottomSupportT2.Size = new System.Drawing.Size(50, 20);
            this.tbE2BottomSupportT2.TabIndex = 35;
            this.tbE2BottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(351, 337);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(29, 13);
            this.label22.TabIndex = 34;
            this.label22.Text = "E2 : ";
            // 
            // tbCBottomSupportT2
            // 
            this.tbCBottomSupportT2.Location = new System.Drawing.Point(291, 255);
            this.tbCBottomSupportT2.Name = "tbCBottomSupportT2";
            this.tbCBottomSupportT2.Size = new System.Drawing.Size(145, 20);
            this.tbCBottomSupportT2.TabIndex = 33;
            this.tbCBottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(255, 258);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(23, 13);
            this.label21.TabIndex = 32;
            this.label21.Text = "C : ";
            // 
            // tbE1BottomSupportT2
            // 
            this.tbE1BottomSupportT2.Location = new System.Drawing.Point(291, 334);
            this.tbE1BottomSupportT2.Name = "tbE1BottomSupportT2";
            this.tbE1BottomSupportT2.Size = new System.Drawing.Size(50, 20);
            this.tbE1BottomSupportT2.TabIndex = 31;
            this.tbE1BottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(255, 337);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(29, 13);
            this.label19.TabIndex = 30;
            this.label19.Text = "E1 : ";
            // 
            // tbR1BottomSupportT2
            // 
            this.tbR1BottomSupportT2.Location = new System.Drawing.Point(291, 281);
            this.tbR1BottomSupportT2.Name = "tbR1BottomSupportT2";
            this.tbR1BottomSupportT2.Size = new System.Drawing.Size(145, 20);
            this.tbR1BottomSupportT2.TabIndex = 29;
            this.tbR1BottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(255, 284);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(30, 13);
            this.label20.TabIndex = 28;
            this.label20.Text = "R1 : ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(36, 337);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 13);
            this.label9.TabIndex = 27;
            this.label9.Text = "Material : ";
            // 
            // cbMaterialBottomSupportT2
            // 
            this.cbMaterialBottomSupportT2.FormattingEnabled = true;
            this.cbMaterialBottomSupportT2.Location = new System.Drawing.Point(95, 333);
            this.cbMaterialBottomSupportT2.Name = "cbMaterialBottomSupportT2";
            this.cbMaterialBottomSupportT2.Size = new System.Drawing.Size(145, 21);
            this.cbMaterialBottomSupportT2.TabIndex = 26;
            // 
            // tbThicknessBottomSupportT2
            // 
            this.tbThicknessBottomSupportT2.Location = new System.Drawing.Point(95, 307);
            this.tbThicknessBottomSupportT2.Name = "tbThicknessBottomSupportT2";
            this.tbThicknessBottomSupportT2.Size = new System.Drawing.Size(145, 20);
            this.tbThicknessBottomSupportT2.TabIndex = 25;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(24, 310);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "Thickness : ";
            // 
            // cbDefineBottomSupportT2
            // 
            this.cbDefineBottomSupportT2.AutoSize = true;
            this.cbDefineBottomSupportT2.Location = new System.Drawing.Point(95, 364);
            this.cbDefineBottomSupportT2.Name = "cbDefineBottomSupportT2";
            this.cbDefineBottomSupportT2.Size = new System.Drawing.Size(118, 17);
            this.cbDefineBottomSupportT2.TabIndex = 23;
            this.cbDefineBottomSupportT2.Text = "Define to Database";
            this.cbDefineBottomSupportT2.UseVisualStyleBackColor = true;
            // 
            // tbBBottomSupportT2
            // 
            this.tbBBottomSupportT2.Location = new System.Drawing.Point(95, 281);
            this.tbBBottomSupportT2.Name = "tbBBottomSupportT2";
            this.tbBBottomSupportT2.Size = new System.Drawing.Size(145, 20);
            this.tbBBottomSupportT2.TabIndex = 22;
            this.tbBBottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(59, 284);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(23, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "B : ";
            // 
            // tbABottomSupportT2
            // 
            this.tbABottomSupportT2.Location = new System.Drawing.Point(95, 255);
            this.tbABottomSupportT2.Name = "tbABottomSupportT2";
            this.tbABottomSupportT2.Size = new System.Drawing.Size(145, 20);
            this.tbABottomSupportT2.TabIndex = 20;
            this.tbABottomSupportT2.TextChanged += new System.EventHandler(this.formInputsChangedBottomSupportT2);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(59, 258);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(23, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "A : ";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::TalnoLor.Properties.Resources.Bracket_BottomSupportT2;
            this.pictureBox3.Location = new System.Drawing.Point(13, 12);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(455, 235);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 17;
            this.pictureBox3.TabStop = false;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnCreateParametric);
            this.tabPage4.Controls.Add(this.btnSelectSrfParametric);
            this.tabPage4.Controls.Add(this.tbR3);
            this.tabPage4.Controls.Add(this.label26);
            this.tabPage4.Controls.Add(this.tbR2);
            this.tabPage4.Controls.Add(this.label25);
            this.tabPage4.Controls.Add(this.tbE2);
            this.tabPage4.Controls.Add(this.label24);
            this.tabPage4.Controls.Add(this.tbB);
            this.tabPage4.Controls.Add(this.label18);
            this.tabPage4.Controls.Add(this.tbR1);
            this.tabPage4.Controls.Add(this.label17);
            this.tabPage4.Controls.Add(this.label13);
            this.tabPage4.Controls.Add(this.cbMaterialParametric);
            this.tabPage4.Controls.Add(this.tbThicknessParametric);
            this.tabPage4.Controls.Add(this.label14);
            this.tabPage4.Controls.Add(this.cbDefineParametric);
            this.tabPage4.Controls.Add(this.tbE1);
            this.tabPage4.Controls.Add(this.label15);
            this.tabPage4.Controls.Add(this.tbA);
            this.tabPage4.Controls.Add(this.label16);
            this.tabPage4.Controls.Add(this.pictureBox4);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(480, 400);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Normal";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnCreateParametric
            // 
            this.btnCreateParametric.Location = new System.Drawing.Point(351, 374);
            this.btnCreateParametric.Name = "btnCreateParametric";
            this.btnCreateParametric.Size = new System.Drawing.Size(126, 23);
            this.btnCreateParametric.TabIndex = 71;
            this.btnCreateParametric.Text = "Create Brackets";
            this.btnCreateParametric.UseVisualStyleBackColor = true;
            this.btnCreateParametric.Click += new System.EventHandler(this.btnCreateParametric_Click);
            // 
            // btnSelectSrfParametric
            // 
            this.btnSelectSrfParametric.Location = new System.Drawing.Point(209, 374);
            this.btnSelectSrfParametric.Name = "btnSelectSrfParametric";
            this.btnSelectSrfParametric.Size = new System.Drawing.Size(136, 23);
            this.btnSelectSrfParametric.TabIndex = 70;
            this.btnSelectSrfParametric.Text = "Select Surfaces";
            this.btnSelectSrfParametric.UseVisualStyleBackColor = true;
            this.btnSelectSrfParametric.Click += new System.EventHandler(this.btnSelectSrfParametric_Click);
            // 
            // tbR3
            // 
            this.tbR3.Location = new System.Drawing.Point(199, 310);
            this.tbR3.Name = "tbR3";
            this.tbR3.Size = new System.Drawing.Size(49, 20);
            this.tbR3.TabIndex = 48;
            this.tbR3.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(163, 313);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(30, 13);
            this.label26.TabIndex = 47;
            this.label26.Text = "R3 : ";
            // 
            // tbR2
            // 
            this.tbR2.Location = new System.Drawing.Point(199, 284);
            this.tbR2.Name = "tbR2";
            this.tbR2.Size = new System.Drawing.Size(49, 20);
            this.tbR2.TabIndex = 46;
            this.tbR2.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(163, 287);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(30, 13);
            this.label25.TabIndex = 45;
            this.label25.Text = "R2 : ";
            // 
            // tbE2
            // 
            this.tbE2.Location = new System.Drawing.Point(54, 336);
            this.tbE2.Name = "tbE2";
            this.tbE2.Size = new System.Drawing.Size(100, 20);
            this.tbE2.TabIndex = 44;
            this.tbE2.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(19, 339);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(29, 13);
            this.label24.TabIndex = 43;
            this.label24.Text = "E2 : ";
            // 
            // tbB
            // 
            this.tbB.Location = new System.Drawing.Point(54, 284);
            this.tbB.Name = "tbB";
            this.tbB.Size = new System.Drawing.Size(100, 20);
            this.tbB.TabIndex = 42;
            this.tbB.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(25, 287);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(23, 13);
            this.label18.TabIndex = 41;
            this.label18.Text = "B : ";
            // 
            // tbR1
            // 
            this.tbR1.Location = new System.Drawing.Point(199, 258);
            this.tbR1.Name = "tbR1";
            this.tbR1.Size = new System.Drawing.Size(49, 20);
            this.tbR1.TabIndex = 40;
            this.tbR1.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(163, 261);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(30, 13);
            this.label17.TabIndex = 39;
            this.label17.Text = "R1 : ";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(268, 312);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 13);
            this.label13.TabIndex = 38;
            this.label13.Text = "Material : ";
            // 
            // cbMaterialParametric
            // 
            this.cbMaterialParametric.FormattingEnabled = true;
            this.cbMaterialParametric.Location = new System.Drawing.Point(327, 309);
            this.cbMaterialParametric.Name = "cbMaterialParametric";
            this.cbMaterialParametric.Size = new System.Drawing.Size(145, 21);
            this.cbMaterialParametric.TabIndex = 37;
            // 
            // tbThicknessParametric
            // 
            this.tbThicknessParametric.Location = new System.Drawing.Point(327, 283);
            this.tbThicknessParametric.Name = "tbThicknessParametric";
            this.tbThicknessParametric.Size = new System.Drawing.Size(145, 20);
            this.tbThicknessParametric.TabIndex = 36;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(256, 286);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 13);
            this.label14.TabIndex = 35;
            this.label14.Text = "Thickness : ";
            // 
            // cbDefineParametric
            // 
            this.cbDefineParametric.AutoSize = true;
            this.cbDefineParametric.Location = new System.Drawing.Point(354, 344);
            this.cbDefineParametric.Name = "cbDefineParametric";
            this.cbDefineParametric.Size = new System.Drawing.Size(118, 17);
            this.cbDefineParametric.TabIndex = 34;
            this.cbDefineParametric.Text = "Define to Database";
            this.cbDefineParametric.UseVisualStyleBackColor = true;
            // 
            // tbE1
            // 
            this.tbE1.Location = new System.Drawing.Point(54, 310);
            this.tbE1.Name = "tbE1";
            this.tbE1.Size = new System.Drawing.Size(100, 20);
            this.tbE1.TabIndex = 33;
            this.tbE1.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(19, 313);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(29, 13);
            this.label15.TabIndex = 32;
            this.label15.Text = "E1 : ";
            // 
            // tbA
            // 
            this.tbA.Location = new System.Drawing.Point(54, 258);
            this.tbA.Name = "tbA";
            this.tbA.Size = new System.Drawing.Size(100, 20);
            this.tbA.TabIndex = 31;
            this.tbA.TextChanged += new System.EventHandler(this.formInputsChangedNormal);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(25, 261);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(23, 13);
            this.label16.TabIndex = 30;
            this.label16.Text = "A : ";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::TalnoLor.Properties.Resources.bracketNormal;
            this.pictureBox4.Location = new System.Drawing.Point(8, 8);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(455, 235);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 28;
            this.pictureBox4.TabStop = false;
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(12, 22);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 28;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new System.EventHandler(this.pbInfo_MouseHover);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox5.Location = new System.Drawing.Point(334, 12);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(163, 74);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 27;
            this.pictureBox5.TabStop = false;
            // 
            // FormAddBracket
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 535);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddBracket";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Bracket";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddBracket_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAddBracket_FormClosed);
            this.Load += new System.EventHandler(this.FormAddBracket_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox tbCTrippingBracket;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbRTrippingBracket;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbDefineSolidsTrippingBracket;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox cbDefineBottomSupport;
        private System.Windows.Forms.Button btnSelSrfBottomSupport;
        private System.Windows.Forms.TextBox tbThicknessTrippingBracket;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbMaterialTrippingBracket;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbMaterialBottomSupport;
        private System.Windows.Forms.TextBox tbThicknessBottomSupport;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbMaterialBottomSupportT2;
        private System.Windows.Forms.TextBox tbThicknessBottomSupportT2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbDefineBottomSupportT2;
        private System.Windows.Forms.TextBox tbBBottomSupportT2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbABottomSupportT2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbMaterialParametric;
        private System.Windows.Forms.TextBox tbThicknessParametric;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox cbDefineParametric;
        private System.Windows.Forms.TextBox tbE1;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbA;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.TextBox tbR1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.TextBox tbE1BottomSupportT2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox tbR1BottomSupportT2;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbCBottomSupportT2;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbR2BottomSupportT2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox tbE2BottomSupportT2;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox tbB;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbE2;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox tbR3;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox tbR2;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tbBottomSupportE;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBottomSupportR4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbBottomSupportR3;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox tbBottomSupportR2;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox tbBottomSupportD;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox tbBottomSupportB;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox tbBottomSupportR1;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox tbBottomSupportC;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox tbBottomSupportA;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Button btnCreateBottomSupport;
        private System.Windows.Forms.Button btnCreateBottomSupportT2;
        private System.Windows.Forms.Button btnSelSrfBottomSupportT2;
        private System.Windows.Forms.Button btnCreateParametric;
        private System.Windows.Forms.Button btnSelectSrfParametric;
        private System.Windows.Forms.Button btnCreateTrippingBracket;
        private System.Windows.Forms.Button btnSelSrfTrippingBracket;
    }
}
