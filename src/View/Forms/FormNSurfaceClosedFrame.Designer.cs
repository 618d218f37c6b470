namespace TalnoLor.View.Forms
{
    partial class FormNSurfaceClosedFrame
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbLongitudinal = new System.Windows.Forms.RadioButton();
            this.rbTransversal = new System.Windows.Forms.RadioButton();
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
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox5.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox5.Location = new System.Drawing.Point(241, 12);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(163, 74);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 243;
            this.pictureBox5.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLongitudinal);
            this.groupBox1.Controls.Add(this.rbTransversal);
            this.groupBox1.Location = new System.Drawing.Point(161, 132);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 32);
            this.groupBox1.TabIndex = 238;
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
            this.rbTransversal.CheckedChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // cbDefine
            // 
            this.cbDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new System.Drawing.Point(41, 377);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new System.Drawing.Size(118, 17);
            this.cbDefine.TabIndex = 237;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectRefParts.Location = new System.Drawing.Point(163, 373);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new System.Drawing.Size(131, 23);
            this.btnSelectRefParts.TabIndex = 236;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new System.EventHandler(this.btnSelectRefParts_Click);
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(13, 10);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 235;
            this.pbInfo.TabStop = false;
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(259, 97);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(144, 21);
            this.cbMaterial.TabIndex = 234;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(200, 100);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 233;
            this.label15.Text = "Material : ";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new System.Drawing.Point(360, 166);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new System.Drawing.Size(44, 26);
            this.btnStartPosPt.TabIndex = 232;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new System.EventHandler(this.btnStartPosPt_Click);
            // 
            // lblPosDesc
            // 
            this.lblPosDesc.AutoSize = true;
            this.lblPosDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.lblPosDesc.Location = new System.Drawing.Point(242, 193);
            this.lblPosDesc.Name = "lblPosDesc";
            this.lblPosDesc.Size = new System.Drawing.Size(119, 13);
            this.lblPosDesc.TabIndex = 231;
            this.lblPosDesc.Text = "FrameNumber+Distance";
            // 
            // tbFBType
            // 
            this.tbFBType.Enabled = false;
            this.tbFBType.Location = new System.Drawing.Point(287, 298);
            this.tbFBType.Name = "tbFBType";
            this.tbFBType.Size = new System.Drawing.Size(100, 20);
            this.tbFBType.TabIndex = 223;
            this.tbFBType.Text = "FB-80x8";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(206, 301);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 13);
            this.label9.TabIndex = 230;
            this.label9.Text = "Flatbar Type : ";
            // 
            // cbPlaceFB
            // 
            this.cbPlaceFB.AutoSize = true;
            this.cbPlaceFB.Location = new System.Drawing.Point(287, 326);
            this.cbPlaceFB.Name = "cbPlaceFB";
            this.cbPlaceFB.Size = new System.Drawing.Size(88, 17);
            this.cbPlaceFB.TabIndex = 224;
            this.cbPlaceFB.Text = "Place Flatbar";
            this.cbPlaceFB.UseVisualStyleBackColor = true;
            this.cbPlaceFB.CheckedChanged += new System.EventHandler(this.cbPlaceFB_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreate.Location = new System.Drawing.Point(300, 373);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 23);
            this.btnCreate.TabIndex = 225;
            this.btnCreate.Text = "Create Frames";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(287, 272);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(100, 20);
            this.tbThickness.TabIndex = 222;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(216, 275);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 229;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new System.Drawing.Point(287, 246);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new System.Drawing.Size(100, 20);
            this.tbFrameNum.TabIndex = 221;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(194, 249);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 228;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new System.Drawing.Point(287, 220);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new System.Drawing.Size(100, 20);
            this.tbFrameSpace.TabIndex = 220;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(202, 223);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 227;
            this.label7.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new System.Drawing.Point(254, 170);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new System.Drawing.Size(100, 20);
            this.tbStartPos.TabIndex = 219;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(170, 173);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 226;
            this.label8.Text = "Start Position : ";
            // 
            // FormNSurfaceClosedFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(416, 408);
            this.Controls.Add(this.pictureBox5);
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
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (
                       (byte)(0)));
            this.MinimumSize = new System.Drawing.Size(432, 447);
            this.Name = "FormNSurfaceClosedFrame";
            this.Text = "N-Surface Closed Frame";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormNSurfaceClosedFrame_FormClosing);
            this.Load += new System.EventHandler(this.FormNSurfaceClosedFrame_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbLongitudinal;
        private System.Windows.Forms.RadioButton rbTransversal;
        private System.Windows.Forms.CheckBox cbDefine;
        private System.Windows.Forms.Button btnSelectRefParts;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnStartPosPt;
        private System.Windows.Forms.Label lblPosDesc;
        private System.Windows.Forms.TextBox tbFBType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox cbPlaceFB;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.TextBox tbThickness;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbFrameNum;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFrameSpace;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbStartPos;
        private System.Windows.Forms.Label label8;
    }
}
