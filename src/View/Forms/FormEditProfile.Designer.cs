namespace TalnoLor.View.Forms
{
    partial class FormEditProfile
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbYmovement = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbXmovement = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnFlip = new System.Windows.Forms.Button();
            this.btnRotate = new System.Windows.Forms.Button();
            this.tbAngle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbProfile = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbProfileTypes = new System.Windows.Forms.ComboBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnPointSelection = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblEndCutFormat = new System.Windows.Forms.Label();
            this.pbEndCut = new System.Windows.Forms.PictureBox();
            this.lblStartCutFormat = new System.Windows.Forms.Label();
            this.pbStartCut = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbEndEndType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbStartEndType = new System.Windows.Forms.ComboBox();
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
            this.pbInfo.Location = new System.Drawing.Point(14, 21);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 61;
            this.pbInfo.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(103, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 60;
            this.pictureBox1.TabStop = false;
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
            this.groupBox2.Location = new System.Drawing.Point(22, 191);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(244, 115);
            this.groupBox2.TabIndex = 119;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Orientation";
            // 
            // tbYmovement
            // 
            this.tbYmovement.Location = new System.Drawing.Point(96, 75);
            this.tbYmovement.Name = "tbYmovement";
            this.tbYmovement.Size = new System.Drawing.Size(121, 20);
            this.tbYmovement.TabIndex = 105;
            this.tbYmovement.Text = "0";
            this.tbYmovement.TextChanged += new System.EventHandler(this.tbMovement_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 104;
            this.label5.Text = "Y Movement : ";
            // 
            // tbXmovement
            // 
            this.tbXmovement.Location = new System.Drawing.Point(96, 49);
            this.tbXmovement.Name = "tbXmovement";
            this.tbXmovement.Size = new System.Drawing.Size(121, 20);
            this.tbXmovement.TabIndex = 103;
            this.tbXmovement.Text = "0";
            this.tbXmovement.TextChanged += new System.EventHandler(this.tbMovement_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 102;
            this.label4.Text = "X Movement : ";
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
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Items.AddRange(new object[] {
            "Round Tube"});
            this.cbMaterial.Location = new System.Drawing.Point(91, 165);
            this.cbMaterial.Margin = new System.Windows.Forms.Padding(2);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(175, 21);
            this.cbMaterial.TabIndex = 118;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 168);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 117;
            this.label3.Text = "Material :";
            // 
            // cbProfile
            // 
            this.cbProfile.FormattingEnabled = true;
            this.cbProfile.Items.AddRange(new object[] {
            "Round Tube"});
            this.cbProfile.Location = new System.Drawing.Point(91, 140);
            this.cbProfile.Margin = new System.Windows.Forms.Padding(2);
            this.cbProfile.Name = "cbProfile";
            this.cbProfile.Size = new System.Drawing.Size(175, 21);
            this.cbProfile.TabIndex = 116;
            this.cbProfile.SelectedIndexChanged += new System.EventHandler(this.cbProfile_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(18, 143);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 115;
            this.label6.Text = "Profile :";
            // 
            // cbProfileTypes
            // 
            this.cbProfileTypes.FormattingEnabled = true;
            this.cbProfileTypes.Location = new System.Drawing.Point(91, 115);
            this.cbProfileTypes.Margin = new System.Windows.Forms.Padding(2);
            this.cbProfileTypes.Name = "cbProfileTypes";
            this.cbProfileTypes.Size = new System.Drawing.Size(175, 21);
            this.cbProfileTypes.TabIndex = 114;
            this.cbProfileTypes.SelectedIndexChanged += new System.EventHandler(this.cbProfileTypes_SelectedIndexChanged);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(165, 636);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(102, 23);
            this.btnUpdate.TabIndex = 113;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 118);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 112;
            this.label1.Text = "Profile Type :";
            // 
            // btnPointSelection
            // 
            this.btnPointSelection.Location = new System.Drawing.Point(22, 312);
            this.btnPointSelection.Name = "btnPointSelection";
            this.btnPointSelection.Size = new System.Drawing.Size(245, 23);
            this.btnPointSelection.TabIndex = 120;
            this.btnPointSelection.Text = "Select Start && End Points";
            this.btnPointSelection.UseVisualStyleBackColor = true;
            this.btnPointSelection.Click += new System.EventHandler(this.btnPointSelection_Click);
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
            this.groupBox3.Location = new System.Drawing.Point(21, 341);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(245, 238);
            this.groupBox3.TabIndex = 121;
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
            // cbGet2D
            // 
            this.cbGet2D.AutoSize = true;
            this.cbGet2D.Location = new System.Drawing.Point(21, 640);
            this.cbGet2D.Margin = new System.Windows.Forms.Padding(2);
            this.cbGet2D.Name = "cbGet2D";
            this.cbGet2D.Size = new System.Drawing.Size(104, 17);
            this.cbGet2D.TabIndex = 122;
            this.cbGet2D.Text = "Get 2D CNC Cut";
            this.cbGet2D.UseVisualStyleBackColor = true;
            this.cbGet2D.Visible = false;
            // 
            // tbStartExtension
            // 
            this.tbStartExtension.Location = new System.Drawing.Point(124, 585);
            this.tbStartExtension.Name = "tbStartExtension";
            this.tbStartExtension.Size = new System.Drawing.Size(143, 20);
            this.tbStartExtension.TabIndex = 126;
            this.tbStartExtension.Text = "0";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(19, 614);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(84, 13);
            this.label9.TabIndex = 125;
            this.label9.Text = "End Extension : ";
            // 
            // tbEndExtension
            // 
            this.tbEndExtension.Location = new System.Drawing.Point(124, 611);
            this.tbEndExtension.Name = "tbEndExtension";
            this.tbEndExtension.Size = new System.Drawing.Size(143, 20);
            this.tbEndExtension.TabIndex = 124;
            this.tbEndExtension.Text = "0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(19, 588);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(87, 13);
            this.label10.TabIndex = 123;
            this.label10.Text = "Start Extension : ";
            // 
            // FormEditProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 666);
            this.Controls.Add(this.tbStartExtension);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tbEndExtension);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.cbGet2D);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnPointSelection);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbProfile);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbProfileTypes);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox1);
            this.MinimumSize = new System.Drawing.Size(288, 424);
            this.Name = "FormEditProfile";
            this.Text = "Edit Profile";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEditProfile_FormClosing);
            this.Load += new System.EventHandler(this.FormEditProfile_Load);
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
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnFlip;
        private System.Windows.Forms.Button btnRotate;
        private System.Windows.Forms.TextBox tbAngle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbProfile;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbProfileTypes;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbYmovement;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbXmovement;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnPointSelection;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblEndCutFormat;
        private System.Windows.Forms.PictureBox pbEndCut;
        private System.Windows.Forms.Label lblStartCutFormat;
        private System.Windows.Forms.PictureBox pbStartCut;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbEndEndType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbStartEndType;
        private System.Windows.Forms.CheckBox cbGet2D;
        private System.Windows.Forms.TextBox tbStartExtension;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbEndExtension;
        private System.Windows.Forms.Label label10;
    }
}
