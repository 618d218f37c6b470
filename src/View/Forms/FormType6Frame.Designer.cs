namespace TalnoLor.View.Forms
{
    partial class FormType6Frame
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormType6Frame));
            this.cbDefine = new System.Windows.Forms.CheckBox();
            this.btnSelectRefParts = new System.Windows.Forms.Button();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.btnStartPosPt = new System.Windows.Forms.Button();
            this.lblPosDesc = new System.Windows.Forms.Label();
            this.tbR3 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbA = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbB = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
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
            this.tbD1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbD2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbLongitudinal = new System.Windows.Forms.RadioButton();
            this.rbTransversal = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbDefine
            // 
            this.cbDefine.AutoSize = true;
            this.cbDefine.Location = new System.Drawing.Point(223, 502);
            this.cbDefine.Name = "cbDefine";
            this.cbDefine.Size = new System.Drawing.Size(118, 17);
            this.cbDefine.TabIndex = 169;
            this.cbDefine.Text = "Define to Database";
            this.cbDefine.UseVisualStyleBackColor = true;
            // 
            // btnSelectRefParts
            // 
            this.btnSelectRefParts.Location = new System.Drawing.Point(347, 498);
            this.btnSelectRefParts.Name = "btnSelectRefParts";
            this.btnSelectRefParts.Size = new System.Drawing.Size(131, 23);
            this.btnSelectRefParts.TabIndex = 168;
            this.btnSelectRefParts.Text = "Select Reference Parts";
            this.btnSelectRefParts.UseVisualStyleBackColor = true;
            this.btnSelectRefParts.Click += new System.EventHandler(this.btnSelectRefParts_Click);
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(9, 8);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 167;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click_1);
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(450, 8);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(144, 21);
            this.cbMaterial.TabIndex = 166;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(391, 11);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 165;
            this.label15.Text = "Material : ";
            // 
            // btnStartPosPt
            // 
            this.btnStartPosPt.Location = new System.Drawing.Point(557, 304);
            this.btnStartPosPt.Name = "btnStartPosPt";
            this.btnStartPosPt.Size = new System.Drawing.Size(44, 26);
            this.btnStartPosPt.TabIndex = 164;
            this.btnStartPosPt.Text = "Point";
            this.btnStartPosPt.UseVisualStyleBackColor = true;
            this.btnStartPosPt.Click += new System.EventHandler(this.btnStartPosPt_Click);
            // 
            // lblPosDesc
            // 
            this.lblPosDesc.AutoSize = true;
            this.lblPosDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPosDesc.Location = new System.Drawing.Point(439, 331);
            this.lblPosDesc.Name = "lblPosDesc";
            this.lblPosDesc.Size = new System.Drawing.Size(119, 13);
            this.lblPosDesc.TabIndex = 163;
            this.lblPosDesc.Text = "FrameNumber+Distance";
            // 
            // tbR3
            // 
            this.tbR3.Location = new System.Drawing.Point(484, 244);
            this.tbR3.Name = "tbR3";
            this.tbR3.Size = new System.Drawing.Size(100, 20);
            this.tbR3.TabIndex = 139;
            this.tbR3.Text = "150";
            this.tbR3.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(448, 247);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(30, 13);
            this.label13.TabIndex = 161;
            this.label13.Text = "R3 : ";
            // 
            // tbA
            // 
            this.tbA.Location = new System.Drawing.Point(484, 62);
            this.tbA.Name = "tbA";
            this.tbA.Size = new System.Drawing.Size(100, 20);
            this.tbA.TabIndex = 132;
            this.tbA.Text = "100";
            this.tbA.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(448, 65);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(23, 13);
            this.label12.TabIndex = 160;
            this.label12.Text = "A : ";
            // 
            // tbB
            // 
            this.tbB.Location = new System.Drawing.Point(484, 88);
            this.tbB.Name = "tbB";
            this.tbB.Size = new System.Drawing.Size(100, 20);
            this.tbB.TabIndex = 133;
            this.tbB.Text = "150";
            this.tbB.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(448, 91);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(23, 13);
            this.label11.TabIndex = 159;
            this.label11.Text = "B : ";
            // 
            // tbFBType
            // 
            this.tbFBType.Enabled = false;
            this.tbFBType.Location = new System.Drawing.Point(484, 436);
            this.tbFBType.Name = "tbFBType";
            this.tbFBType.Size = new System.Drawing.Size(100, 20);
            this.tbFBType.TabIndex = 145;
            this.tbFBType.Text = "FB-80x8";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(403, 439);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 13);
            this.label9.TabIndex = 157;
            this.label9.Text = "Flatbar Type : ";
            // 
            // cbPlaceFB
            // 
            this.cbPlaceFB.AutoSize = true;
            this.cbPlaceFB.Location = new System.Drawing.Point(484, 464);
            this.cbPlaceFB.Name = "cbPlaceFB";
            this.cbPlaceFB.Size = new System.Drawing.Size(88, 17);
            this.cbPlaceFB.TabIndex = 146;
            this.cbPlaceFB.Text = "Place Flatbar";
            this.cbPlaceFB.UseVisualStyleBackColor = true;
            this.cbPlaceFB.CheckedChanged += new System.EventHandler(this.cbPlaceFB_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(484, 498);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 23);
            this.btnCreate.TabIndex = 147;
            this.btnCreate.Text = "Create Frames";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(484, 410);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(100, 20);
            this.tbThickness.TabIndex = 144;
            this.tbThickness.Text = "8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(413, 413);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 156;
            this.label5.Text = "Thickness : ";
            // 
            // tbFrameNum
            // 
            this.tbFrameNum.Location = new System.Drawing.Point(484, 384);
            this.tbFrameNum.Name = "tbFrameNum";
            this.tbFrameNum.Size = new System.Drawing.Size(100, 20);
            this.tbFrameNum.TabIndex = 143;
            this.tbFrameNum.Text = "10";
            this.tbFrameNum.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(391, 387);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 155;
            this.label6.Text = "Frame Quantity : ";
            // 
            // tbFrameSpace
            // 
            this.tbFrameSpace.Location = new System.Drawing.Point(484, 358);
            this.tbFrameSpace.Name = "tbFrameSpace";
            this.tbFrameSpace.Size = new System.Drawing.Size(100, 20);
            this.tbFrameSpace.TabIndex = 142;
            this.tbFrameSpace.Text = "500";
            this.tbFrameSpace.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(399, 361);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 154;
            this.label7.Text = "Frame Space : ";
            // 
            // tbStartPos
            // 
            this.tbStartPos.Location = new System.Drawing.Point(451, 308);
            this.tbStartPos.Name = "tbStartPos";
            this.tbStartPos.Size = new System.Drawing.Size(100, 20);
            this.tbStartPos.TabIndex = 141;
            this.tbStartPos.Text = "0";
            this.tbStartPos.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(367, 311);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 153;
            this.label8.Text = "Start Position : ";
            // 
            // tbR2
            // 
            this.tbR2.Location = new System.Drawing.Point(484, 218);
            this.tbR2.Name = "tbR2";
            this.tbR2.Size = new System.Drawing.Size(100, 20);
            this.tbR2.TabIndex = 138;
            this.tbR2.Text = "150";
            this.tbR2.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(448, 221);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 152;
            this.label4.Text = "R2 : ";
            // 
            // tbR1
            // 
            this.tbR1.Location = new System.Drawing.Point(484, 192);
            this.tbR1.Name = "tbR1";
            this.tbR1.Size = new System.Drawing.Size(100, 20);
            this.tbR1.TabIndex = 137;
            this.tbR1.Text = "100";
            this.tbR1.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(448, 195);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.TabIndex = 151;
            this.label3.Text = "R1 : ";
            // 
            // tbD1
            // 
            this.tbD1.Location = new System.Drawing.Point(484, 114);
            this.tbD1.Name = "tbD1";
            this.tbD1.Size = new System.Drawing.Size(100, 20);
            this.tbD1.TabIndex = 136;
            this.tbD1.Text = "45";
            this.tbD1.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(448, 117);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 150;
            this.label2.Text = "D1 : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-181, 43);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(739, 367);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 148;
            this.pictureBox1.TabStop = false;
            // 
            // tbD2
            // 
            this.tbD2.Location = new System.Drawing.Point(484, 140);
            this.tbD2.Name = "tbD2";
            this.tbD2.Size = new System.Drawing.Size(100, 20);
            this.tbD2.TabIndex = 170;
            this.tbD2.Text = "45";
            this.tbD2.TextChanged += new System.EventHandler(this.formInputsChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(448, 143);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 171;
            this.label1.Text = "D2 : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLongitudinal);
            this.groupBox1.Controls.Add(this.rbTransversal);
            this.groupBox1.Location = new System.Drawing.Point(358, 270);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 32);
            this.groupBox1.TabIndex = 172;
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
            this.rbTransversal.CheckedChanged += new System.EventHandler(this.rbTransversal_CheckedChanged);
            // 
            // FormType6Frame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(619, 529);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tbD2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbDefine);
            this.Controls.Add(this.btnSelectRefParts);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnStartPosPt);
            this.Controls.Add(this.lblPosDesc);
            this.Controls.Add(this.tbR3);
            this.Controls.Add(this.label13);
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
            this.Controls.Add(this.tbD1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormType6Frame";
            this.Text = "Type 6 Frame Dimensions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormType6Frame_FormClosing);
            this.Load += new System.EventHandler(this.FormType6Frame_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbDefine;
        private System.Windows.Forms.Button btnSelectRefParts;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnStartPosPt;
        private System.Windows.Forms.Label lblPosDesc;
        private System.Windows.Forms.TextBox tbR3;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbA;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbB;
        private System.Windows.Forms.Label label11;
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
        private System.Windows.Forms.TextBox tbR2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbR1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbD1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox tbD2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbLongitudinal;
        private System.Windows.Forms.RadioButton rbTransversal;
    }
}
