namespace TalnoLor.View.Forms
{
    partial class FormAddBulkhead
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnSelectRefParts;
        private System.Windows.Forms.CheckBox cbDefine;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnStartPosPt;
        private System.Windows.Forms.Label lblPosDesc;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.TextBox tbThickness;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbFrameNum;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFrameSpace;
        private System.Windows.Forms.Label lblFrameSpace;
        private System.Windows.Forms.TextBox tbStartPos;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbLongitudinal;
        private System.Windows.Forms.RadioButton rbTransversal;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbOppAxNegLimit;
        private System.Windows.Forms.CheckBox cbOppAxNegLimit;
        private System.Windows.Forms.TextBox tbOppAxPosLimit;
        private System.Windows.Forms.CheckBox cbOppAxPosLimit;
        private System.Windows.Forms.TextBox tbBottomLimit;
        private System.Windows.Forms.CheckBox cbBottomLimit;
        private System.Windows.Forms.TextBox tbTopLimit;
        private System.Windows.Forms.CheckBox cbTopLimit;
        private System.Windows.Forms.Button btnTopAxLimitPt;
        private System.Windows.Forms.Button btnBottomAxLimitPt;
        private System.Windows.Forms.Button btnOppPosAxLimitPt;
        private System.Windows.Forms.Button btnOppNegAxLimitPt;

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
            this.btnSelectRefParts = new System.Windows.Forms.Button();
            this.cbDefine = new System.Windows.Forms.CheckBox();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.btnStartPosPt = new System.Windows.Forms.Button();
            this.lblPosDesc = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.tbThickness = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbFrameNum = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbFrameSpace = new System.Windows.Forms.TextBox();
            this.lblFrameSpace = new System.Windows.Forms.Label();
            this.tbStartPos = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbLongitudinal = new System.Windows.Forms.RadioButton();
            this.rbTransversal = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnTopAxLimitPt = new System.Windows.Forms.Button();
            this.btnBottomAxLimitPt = new System.Windows.Forms.Button();
            this.btnOppPosAxLimitPt = new System.Windows.Forms.Button();
            this.btnOppNegAxLimitPt = new System.Windows.Forms.Button();
            this.tbOppAxNegLimit = new System.Windows.Forms.TextBox();
            this.cbOppAxNegLimit = new System.Windows.Forms.CheckBox();
            this.tbOppAxPosLimit = new System.Windows.Forms.TextBox();
            this.cbOppAxPosLimit = new System.Windows.Forms.CheckBox();
            this.tbBottomLimit = new System.Windows.Forms.TextBox();
            this.cbBottomLimit = new System.Windows.Forms.CheckBox();
            this.tbTopLimit = new System.Windows.Forms.TextBox();
            this.cbTopLimit = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Location = new System.Drawing.Point(38, 518);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new System.Drawing.Size(131, 23);
            this.btnSelectRefParts.TabIndex = 162;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new System.EventHandler(this.btnSelectRefParts_Click);
            // 
            // cbDefine
            // 
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new System.Drawing.Point(157, 495);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new System.Drawing.Size(118, 17);
            this.cbDefine.TabIndex = 161;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(11, 13);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 160;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(71, 98);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(210, 21);
            this.cbMaterial.TabIndex = 157;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 101);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 156;
            this.label15.Text = "Material : ";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new System.Drawing.Point(212, 328);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new System.Drawing.Size(44, 26);
            this.btnStartPosPt.TabIndex = 155;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new System.EventHandler(this.btnStartPosPt_Click);
            // 
            // lblPosDesc
            // 
            this.lblPosDesc.AutoSize = true;
            this.lblPosDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPosDesc.Location = new System.Drawing.Point(90, 355);
            this.lblPosDesc.Name = "lblPosDesc";
            this.lblPosDesc.Size = new System.Drawing.Size(119, 13);
            this.lblPosDesc.TabIndex = 154;
            this.lblPosDesc.Text = "FrameNumber+Distance";
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(175, 518);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 23);
            this.btnCreate.TabIndex = 149;
            this.btnCreate.Text = "Create Bulkheads";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(130, 444);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(100, 20);
            this.tbThickness.TabIndex = 145;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(59, 447);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 152;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new System.Drawing.Point(130, 418);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new System.Drawing.Size(100, 20);
            this.tbFrameNum.TabIndex = 143;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(37, 421);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 151;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new System.Drawing.Point(130, 392);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new System.Drawing.Size(100, 20);
            this.tbFrameSpace.TabIndex = 142;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // lblFrameSpace
            // 
            this.lblFrameSpace.AutoSize = true;
            this.lblFrameSpace.Location = new System.Drawing.Point(45, 395);
            this.lblFrameSpace.Name = "lblFrameSpace";
            this.lblFrameSpace.Size = new System.Drawing.Size(79, 13);
            this.lblFrameSpace.TabIndex = 150;
            this.lblFrameSpace.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new System.Drawing.Point(106, 332);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new System.Drawing.Size(100, 20);
            this.tbStartPos.TabIndex = 140;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(22, 335);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 148;
            this.label8.Text = "Start Position : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(118, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 163;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLongitudinal);
            this.groupBox1.Controls.Add(this.rbTransversal);
            this.groupBox1.Location = new System.Drawing.Point(12, 125);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(269, 50);
            this.groupBox1.TabIndex = 164;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Orientation";
            // 
            // rbLongitudinal
            // 
            this.rbLongitudinal.AutoSize = true;
            this.rbLongitudinal.Location = new System.Drawing.Point(136, 19);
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
            this.rbTransversal.Location = new System.Drawing.Point(35, 19);
            this.rbTransversal.Name = "rbTransversal";
            this.rbTransversal.Size = new System.Drawing.Size(80, 17);
            this.rbTransversal.TabIndex = 0;
            this.rbTransversal.TabStop = true;
            this.rbTransversal.Text = "Transversal";
            this.rbTransversal.UseVisualStyleBackColor = true;
            this.rbTransversal.CheckedChanged += new System.EventHandler(this.rbTransversal_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnTopAxLimitPt);
            this.groupBox2.Controls.Add(this.btnBottomAxLimitPt);
            this.groupBox2.Controls.Add(this.btnOppPosAxLimitPt);
            this.groupBox2.Controls.Add(this.btnOppNegAxLimitPt);
            this.groupBox2.Controls.Add(this.tbOppAxNegLimit);
            this.groupBox2.Controls.Add(this.cbOppAxNegLimit);
            this.groupBox2.Controls.Add(this.tbOppAxPosLimit);
            this.groupBox2.Controls.Add(this.cbOppAxPosLimit);
            this.groupBox2.Controls.Add(this.tbBottomLimit);
            this.groupBox2.Controls.Add(this.cbBottomLimit);
            this.groupBox2.Controls.Add(this.tbTopLimit);
            this.groupBox2.Controls.Add(this.cbTopLimit);
            this.groupBox2.Location = new System.Drawing.Point(12, 181);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(269, 141);
            this.groupBox2.TabIndex = 165;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Axis Limits";
            // 
            // btnTopAxLimitPt
            // 
            this.btnTopAxLimitPt.Enabled = false;
            this.btnTopAxLimitPt.Location = new System.Drawing.Point(219, 26);
            this.btnTopAxLimitPt.Name = "btnTopAxLimitPt";
            this.btnTopAxLimitPt.Size = new System.Drawing.Size(44, 21);
            this.btnTopAxLimitPt.TabIndex = 169;
            this.btnTopAxLimitPt.Text = "Point";
            this.btnTopAxLimitPt.UseVisualStyleBackColor = true;
            this.btnTopAxLimitPt.Click += new System.EventHandler(this.btnAxLimitPt_Click);
            // 
            // btnBottomAxLimitPt
            // 
            this.btnBottomAxLimitPt.Enabled = false;
            this.btnBottomAxLimitPt.Location = new System.Drawing.Point(219, 52);
            this.btnBottomAxLimitPt.Name = "btnBottomAxLimitPt";
            this.btnBottomAxLimitPt.Size = new System.Drawing.Size(44, 21);
            this.btnBottomAxLimitPt.TabIndex = 168;
            this.btnBottomAxLimitPt.Text = "Point";
            this.btnBottomAxLimitPt.UseVisualStyleBackColor = true;
            this.btnBottomAxLimitPt.Click += new System.EventHandler(this.btnAxLimitPt_Click);
            // 
            // btnOppPosAxLimitPt
            // 
            this.btnOppPosAxLimitPt.Enabled = false;
            this.btnOppPosAxLimitPt.Location = new System.Drawing.Point(219, 78);
            this.btnOppPosAxLimitPt.Name = "btnOppPosAxLimitPt";
            this.btnOppPosAxLimitPt.Size = new System.Drawing.Size(44, 21);
            this.btnOppPosAxLimitPt.TabIndex = 167;
            this.btnOppPosAxLimitPt.Text = "Point";
            this.btnOppPosAxLimitPt.UseVisualStyleBackColor = true;
            this.btnOppPosAxLimitPt.Click += new System.EventHandler(this.btnAxLimitPt_Click);
            // 
            // btnOppNegAxLimitPt
            // 
            this.btnOppNegAxLimitPt.Enabled = false;
            this.btnOppNegAxLimitPt.Location = new System.Drawing.Point(219, 104);
            this.btnOppNegAxLimitPt.Name = "btnOppNegAxLimitPt";
            this.btnOppNegAxLimitPt.Size = new System.Drawing.Size(44, 21);
            this.btnOppNegAxLimitPt.TabIndex = 166;
            this.btnOppNegAxLimitPt.Text = "Point";
            this.btnOppNegAxLimitPt.UseVisualStyleBackColor = true;
            this.btnOppNegAxLimitPt.Click += new System.EventHandler(this.btnAxLimitPt_Click);
            // 
            // tbOppAxNegLimit
            // 
            this.tbOppAxNegLimit.Enabled = false;
            this.tbOppAxNegLimit.Location = new System.Drawing.Point(116, 104);
            this.tbOppAxNegLimit.Name = "tbOppAxNegLimit";
            this.tbOppAxNegLimit.Size = new System.Drawing.Size(100, 20);
            this.tbOppAxNegLimit.TabIndex = 7;
            this.tbOppAxNegLimit.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // cbOppAxNegLimit
            // 
            this.cbOppAxNegLimit.AutoSize = true;
            this.cbOppAxNegLimit.Location = new System.Drawing.Point(24, 106);
            this.cbOppAxNegLimit.Name = "cbOppAxNegLimit";
            this.cbOppAxNegLimit.Size = new System.Drawing.Size(80, 17);
            this.cbOppAxNegLimit.TabIndex = 6;
            this.cbOppAxNegLimit.Text = "checkBox4";
            this.cbOppAxNegLimit.UseVisualStyleBackColor = true;
            this.cbOppAxNegLimit.CheckedChanged += new System.EventHandler(this.cbAxLimit_CheckedChanged);
            // 
            // tbOppAxPosLimit
            // 
            this.tbOppAxPosLimit.Enabled = false;
            this.tbOppAxPosLimit.Location = new System.Drawing.Point(116, 78);
            this.tbOppAxPosLimit.Name = "tbOppAxPosLimit";
            this.tbOppAxPosLimit.Size = new System.Drawing.Size(100, 20);
            this.tbOppAxPosLimit.TabIndex = 5;
            this.tbOppAxPosLimit.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // cbOppAxPosLimit
            // 
            this.cbOppAxPosLimit.AutoSize = true;
            this.cbOppAxPosLimit.Location = new System.Drawing.Point(24, 80);
            this.cbOppAxPosLimit.Name = "cbOppAxPosLimit";
            this.cbOppAxPosLimit.Size = new System.Drawing.Size(80, 17);
            this.cbOppAxPosLimit.TabIndex = 4;
            this.cbOppAxPosLimit.Text = "checkBox3";
            this.cbOppAxPosLimit.UseVisualStyleBackColor = true;
            this.cbOppAxPosLimit.CheckedChanged += new System.EventHandler(this.cbAxLimit_CheckedChanged);
            // 
            // tbBottomLimit
            // 
            this.tbBottomLimit.Enabled = false;
            this.tbBottomLimit.Location = new System.Drawing.Point(116, 52);
            this.tbBottomLimit.Name = "tbBottomLimit";
            this.tbBottomLimit.Size = new System.Drawing.Size(100, 20);
            this.tbBottomLimit.TabIndex = 3;
            this.tbBottomLimit.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // cbBottomLimit
            // 
            this.cbBottomLimit.AutoSize = true;
            this.cbBottomLimit.Location = new System.Drawing.Point(24, 54);
            this.cbBottomLimit.Name = "cbBottomLimit";
            this.cbBottomLimit.Size = new System.Drawing.Size(59, 17);
            this.cbBottomLimit.TabIndex = 2;
            this.cbBottomLimit.Text = "Bottom";
            this.cbBottomLimit.UseVisualStyleBackColor = true;
            this.cbBottomLimit.CheckedChanged += new System.EventHandler(this.cbAxLimit_CheckedChanged);
            // 
            // tbTopLimit
            // 
            this.tbTopLimit.Enabled = false;
            this.tbTopLimit.Location = new System.Drawing.Point(116, 26);
            this.tbTopLimit.Name = "tbTopLimit";
            this.tbTopLimit.Size = new System.Drawing.Size(100, 20);
            this.tbTopLimit.TabIndex = 1;
            this.tbTopLimit.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // cbTopLimit
            // 
            this.cbTopLimit.AutoSize = true;
            this.cbTopLimit.Location = new System.Drawing.Point(24, 28);
            this.cbTopLimit.Name = "cbTopLimit";
            this.cbTopLimit.Size = new System.Drawing.Size(45, 17);
            this.cbTopLimit.TabIndex = 0;
            this.cbTopLimit.Text = "Top";
            this.cbTopLimit.UseVisualStyleBackColor = true;
            this.cbTopLimit.CheckedChanged += new System.EventHandler(this.cbAxLimit_CheckedChanged);
            // 
            // FormAddBulkhead
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(293, 553);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnSelectRefParts);
            this.Controls.Add(this.cbDefine);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnStartPosPt);
            this.Controls.Add(this.lblPosDesc);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.tbThickness);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbFrameNum);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbFrameSpace);
            this.Controls.Add(this.lblFrameSpace);
            this.Controls.Add(this.tbStartPos);
            this.Controls.Add(this.label8);
            this.MinimumSize = new System.Drawing.Size(309, 592);
            this.Name = "FormAddBulkhead";
            this.Text = "Add Bulkhead";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddBulkhead_FormClosing);
            this.Load += new System.EventHandler(this.FormAddBulkhead_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
