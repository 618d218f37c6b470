namespace TalnoLor.View.Forms
{
    partial class FormAddProfile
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
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.btnFlip = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbProfileTypes = new System.Windows.Forms.ComboBox();
            this.btnPlace = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbCrvSelected = new System.Windows.Forms.CheckBox();
            this.btnSelectCrvs = new System.Windows.Forms.Button();
            this.btnRotate = new System.Windows.Forms.Button();
            this.tbAngle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbProfile = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbYmovement = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbXmovement = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnPointSelection = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.cbStartEndType = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblEndCutFormat = new System.Windows.Forms.Label();
            this.pbEndCut = new System.Windows.Forms.PictureBox();
            this.lblStartCutFormat = new System.Windows.Forms.Label();
            this.pbStartCut = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbEndEndType = new System.Windows.Forms.ComboBox();
            this.cbGet2D = new System.Windows.Forms.CheckBox();
            this.tbStartExtension = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbEndExtension = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbEndCut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartCut)).BeginInit();
            this.SuspendLayout();
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(13, 22);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 89;
            this.pbInfo.TabStop = false;
            // 
            // btnFlip
            // 
            this.btnFlip.Location = new System.Drawing.Point(170, 19);
            this.btnFlip.Name = "btnFlip";
            this.btnFlip.Size = new System.Drawing.Size(48, 23);
            this.btnFlip.TabIndex = 62;
            this.btnFlip.Text = "Flip";
            this.btnFlip.UseVisualStyleBackColor = true;
            this.btnFlip.Click += new System.EventHandler(this.btnFlip_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(99, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 84;
            this.pictureBox1.TabStop = false;
            // 
            // cbProfileTypes
            // 
            this.cbProfileTypes.FormattingEnabled = true;
            this.cbProfileTypes.Location = new System.Drawing.Point(86, 131);
            this.cbProfileTypes.Margin = new System.Windows.Forms.Padding(2);
            this.cbProfileTypes.Name = "cbProfileTypes";
            this.cbProfileTypes.Size = new System.Drawing.Size(176, 21);
            this.cbProfileTypes.TabIndex = 77;
            this.cbProfileTypes.SelectedIndexChanged += new System.EventHandler(this.cbProfileTypes_SelectedIndexChanged);
            // 
            // btnPlace
            // 
            this.btnPlace.Location = new System.Drawing.Point(160, 658);
            this.btnPlace.Margin = new System.Windows.Forms.Padding(2);
            this.btnPlace.Name = "btnPlace";
            this.btnPlace.Size = new System.Drawing.Size(102, 23);
            this.btnPlace.TabIndex = 71;
            this.btnPlace.Text = "Place";
            this.btnPlace.UseVisualStyleBackColor = true;
            this.btnPlace.Click += new System.EventHandler(this.btnPlace_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 134);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 70;
            this.label1.Text = "Profile Type :";
            // 
            // cbCrvSelected
            // 
            this.cbCrvSelected.AutoCheck = false;
            this.cbCrvSelected.AutoSize = true;
            this.cbCrvSelected.Enabled = false;
            this.cbCrvSelected.Location = new System.Drawing.Point(179, 107);
            this.cbCrvSelected.Margin = new System.Windows.Forms.Padding(2);
            this.cbCrvSelected.Name = "cbCrvSelected";
            this.cbCrvSelected.Size = new System.Drawing.Size(66, 17);
            this.cbCrvSelected.TabIndex = 69;
            this.cbCrvSelected.Text = "selected";
            this.cbCrvSelected.UseVisualStyleBackColor = true;
            // 
            // btnSelectCrvs
            // 
            this.btnSelectCrvs.Location = new System.Drawing.Point(17, 104);
            this.btnSelectCrvs.Margin = new System.Windows.Forms.Padding(2);
            this.btnSelectCrvs.Name = "btnSelectCrvs";
            this.btnSelectCrvs.Size = new System.Drawing.Size(158, 23);
            this.btnSelectCrvs.TabIndex = 68;
            this.btnSelectCrvs.Text = "select curve(s)";
            this.btnSelectCrvs.UseVisualStyleBackColor = true;
            this.btnSelectCrvs.Click += new System.EventHandler(this.btnSelectCrvs_Click);
            // 
            // btnRotate
            // 
            this.btnRotate.Location = new System.Drawing.Point(116, 19);
            this.btnRotate.Name = "btnRotate";
            this.btnRotate.Size = new System.Drawing.Size(48, 23);
            this.btnRotate.TabIndex = 95;
            this.btnRotate.Text = "Rotate";
            this.btnRotate.UseVisualStyleBackColor = true;
            this.btnRotate.Click += new System.EventHandler(this.btnRotate_Click);
            // 
            // tbAngle
            // 
            this.tbAngle.Location = new System.Drawing.Point(55, 21);
            this.tbAngle.Name = "tbAngle";
            this.tbAngle.Size = new System.Drawing.Size(55, 20);
            this.tbAngle.TabIndex = 96;
            this.tbAngle.Text = "90";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 24);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 97;
            this.label2.Text = "Angle :";
            // 
            // cbProfile
            // 
            this.cbProfile.FormattingEnabled = true;
            this.cbProfile.Items.AddRange(new object[] {
            "Round Tube"});
            this.cbProfile.Location = new System.Drawing.Point(86, 156);
            this.cbProfile.Margin = new System.Windows.Forms.Padding(2);
            this.cbProfile.Name = "cbProfile";
            this.cbProfile.Size = new System.Drawing.Size(176, 21);
            this.cbProfile.TabIndex = 105;
            this.cbProfile.SelectedIndexChanged += new System.EventHandler(this.cbProfile_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 159);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 104;
            this.label6.Text = "Profile :";
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Items.AddRange(new object[] {
            "Round Tube"});
            this.cbMaterial.Location = new System.Drawing.Point(86, 181);
            this.cbMaterial.Margin = new System.Windows.Forms.Padding(2);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(176, 21);
            this.cbMaterial.TabIndex = 107;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 184);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 106;
            this.label3.Text = "Material :";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(-137, 263);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(23, 56);
            this.groupBox1.TabIndex = 108;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbYmovement);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.tbXmovement);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.btnFlip);
            this.groupBox2.Controls.Add(this.btnRotate);
            this.groupBox2.Controls.Add(this.tbAngle);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(17, 207);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(245, 116);
            this.groupBox2.TabIndex = 109;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Orientation";
            // 
            // tbYmovement
            // 
            this.tbYmovement.Location = new System.Drawing.Point(97, 75);
            this.tbYmovement.Name = "tbYmovement";
            this.tbYmovement.Size = new System.Drawing.Size(121, 20);
            this.tbYmovement.TabIndex = 101;
            this.tbYmovement.Text = "0";
            this.tbYmovement.TextChanged += new System.EventHandler(this.tbMovement_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 100;
            this.label5.Text = "Y Movement : ";
            // 
            // tbXmovement
            // 
            this.tbXmovement.Location = new System.Drawing.Point(97, 49);
            this.tbXmovement.Name = "tbXmovement";
            this.tbXmovement.Size = new System.Drawing.Size(121, 20);
            this.tbXmovement.TabIndex = 99;
            this.tbXmovement.Text = "0";
            this.tbXmovement.TextChanged += new System.EventHandler(this.tbMovement_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 98;
            this.label4.Text = "X Movement : ";
            // 
            // btnPointSelection
            // 
            this.btnPointSelection.Location = new System.Drawing.Point(16, 329);
            this.btnPointSelection.Name = "btnPointSelection";
            this.btnPointSelection.Size = new System.Drawing.Size(246, 23);
            this.btnPointSelection.TabIndex = 110;
            this.btnPointSelection.Text = "Select Start && End Points";
            this.btnPointSelection.UseVisualStyleBackColor = true;
            this.btnPointSelection.Click += new System.EventHandler(this.btnPointSelection_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 26);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(38, 13);
            this.label7.TabIndex = 111;
            this.label7.Text = "Start : ";
            // 
            // cbStartEndType
            // 
            this.cbStartEndType.FormattingEnabled = true;
            this.cbStartEndType.Location = new System.Drawing.Point(59, 23);
            this.cbStartEndType.Name = "cbStartEndType";
            this.cbStartEndType.Size = new System.Drawing.Size(180, 21);
            this.cbStartEndType.TabIndex = 112;
            this.cbStartEndType.TextChanged += new System.EventHandler(this.cbStartEndType_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblEndCutFormat);
            this.groupBox3.Controls.Add(this.pbEndCut);
            this.groupBox3.Controls.Add(this.lblStartCutFormat);
            this.groupBox3.Controls.Add(this.pbStartCut);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.cbEndEndType);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.cbStartEndType);
            this.groupBox3.Location = new System.Drawing.Point(17, 358);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(245, 238);
            this.groupBox3.TabIndex = 113;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "End Types";
            // 
            // lblEndCutFormat
            // 
            this.lblEndCutFormat.AutoSize = true;
            this.lblEndCutFormat.Location = new System.Drawing.Point(10, 159);
            this.lblEndCutFormat.Name = "lblEndCutFormat";
            this.lblEndCutFormat.Size = new System.Drawing.Size(10, 13);
            this.lblEndCutFormat.TabIndex = 118;
            this.lblEndCutFormat.Text = "-";
            // 
            // pbEndCut
            // 
            this.pbEndCut.Location = new System.Drawing.Point(97, 159);
            this.pbEndCut.Name = "pbEndCut";
            this.pbEndCut.Size = new System.Drawing.Size(142, 73);
            this.pbEndCut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbEndCut.TabIndex = 117;
            this.pbEndCut.TabStop = false;
            // 
            // lblStartCutFormat
            // 
            this.lblStartCutFormat.AutoSize = true;
            this.lblStartCutFormat.Location = new System.Drawing.Point(10, 50);
            this.lblStartCutFormat.Name = "lblStartCutFormat";
            this.lblStartCutFormat.Size = new System.Drawing.Size(10, 13);
            this.lblStartCutFormat.TabIndex = 116;
            this.lblStartCutFormat.Text = "-";
            // 
            // pbStartCut
            // 
            this.pbStartCut.Location = new System.Drawing.Point(97, 50);
            this.pbStartCut.Name = "pbStartCut";
            this.pbStartCut.Size = new System.Drawing.Size(142, 73);
            this.pbStartCut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbStartCut.TabIndex = 115;
            this.pbStartCut.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(15, 135);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 13);
            this.label8.TabIndex = 113;
            this.label8.Text = "End : ";
            // 
            // cbEndEndType
            // 
            this.cbEndEndType.FormattingEnabled = true;
            this.cbEndEndType.Location = new System.Drawing.Point(59, 132);
            this.cbEndEndType.Name = "cbEndEndType";
            this.cbEndEndType.Size = new System.Drawing.Size(180, 21);
            this.cbEndEndType.TabIndex = 114;
            this.cbEndEndType.TextChanged += new System.EventHandler(this.cbEndEndType_TextChanged);
            // 
            // cbGet2D
            // 
            this.cbGet2D.AutoSize = true;
            this.cbGet2D.Location = new System.Drawing.Point(17, 662);
            this.cbGet2D.Margin = new System.Windows.Forms.Padding(2);
            this.cbGet2D.Name = "cbGet2D";
            this.cbGet2D.Size = new System.Drawing.Size(104, 17);
            this.cbGet2D.TabIndex = 114;
            this.cbGet2D.Text = "Get 2D CNC Cut";
            this.cbGet2D.UseVisualStyleBackColor = true;
            this.cbGet2D.Visible = false;
            // 
            // tbStartExtension
            // 
            this.tbStartExtension.Location = new System.Drawing.Point(119, 604);
            this.tbStartExtension.Name = "tbStartExtension";
            this.tbStartExtension.Size = new System.Drawing.Size(143, 20);
            this.tbStartExtension.TabIndex = 118;
            this.tbStartExtension.Text = "0";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 633);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(84, 13);
            this.label9.TabIndex = 117;
            this.label9.Text = "End Extension : ";
            // 
            // tbEndExtension
            // 
            this.tbEndExtension.Location = new System.Drawing.Point(119, 630);
            this.tbEndExtension.Name = "tbEndExtension";
            this.tbEndExtension.Size = new System.Drawing.Size(143, 20);
            this.tbEndExtension.TabIndex = 116;
            this.tbEndExtension.Text = "0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 607);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(87, 13);
            this.label10.TabIndex = 115;
            this.label10.Text = "Start Extension : ";
            // 
            // FormAddProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(273, 692);
            this.Controls.Add(this.tbStartExtension);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tbEndExtension);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.cbGet2D);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnPointSelection);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbProfile);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbProfileTypes);
            this.Controls.Add(this.btnPlace);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbCrvSelected);
            this.Controls.Add(this.btnSelectCrvs);
            this.MinimumSize = new System.Drawing.Size(289, 674);
            this.Name = "FormAddProfile";
            this.Text = "Add Profile";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddProfile_FormClosing);
            this.Load += new System.EventHandler(this.FormAddProfile_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbEndCut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartCut)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.Button btnFlip;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbProfileTypes;
        private System.Windows.Forms.Button btnPlace;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbCrvSelected;
        private System.Windows.Forms.Button btnSelectCrvs;
        private System.Windows.Forms.Button btnRotate;
        private System.Windows.Forms.TextBox tbAngle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbProfile;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbXmovement;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbYmovement;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnPointSelection;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbStartEndType;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbEndEndType;
        private System.Windows.Forms.Label lblStartCutFormat;
        private System.Windows.Forms.PictureBox pbStartCut;
        private System.Windows.Forms.Label lblEndCutFormat;
        private System.Windows.Forms.PictureBox pbEndCut;
        private System.Windows.Forms.CheckBox cbGet2D;
        private System.Windows.Forms.TextBox tbStartExtension;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbEndExtension;
        private System.Windows.Forms.Label label10;
    }
}
