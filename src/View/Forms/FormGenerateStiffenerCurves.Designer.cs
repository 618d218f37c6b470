namespace TalnoLor.View.Forms {
    partial class FormGenerateStiffenerCurves {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbZ = new System.Windows.Forms.RadioButton();
            this.rbY = new System.Windows.Forms.RadioButton();
            this.rbX = new System.Windows.Forms.RadioButton();
            this.btnSelEnd = new System.Windows.Forms.Button();
            this.btnSelStart = new System.Windows.Forms.Button();
            this.lblEnd = new System.Windows.Forms.Label();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSpacing = new System.Windows.Forms.TextBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.cbSymmetric = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(17, 22);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 63;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(89, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 62;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbZ);
            this.groupBox1.Controls.Add(this.rbY);
            this.groupBox1.Controls.Add(this.rbX);
            this.groupBox1.Location = new System.Drawing.Point(17, 110);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(235, 65);
            this.groupBox1.TabIndex = 64;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Orientation Axis";
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // rbZ
            // 
            this.rbZ.AutoSize = true;
            this.rbZ.Location = new System.Drawing.Point(160, 29);
            this.rbZ.Name = "rbZ";
            this.rbZ.Size = new System.Drawing.Size(32, 17);
            this.rbZ.TabIndex = 2;
            this.rbZ.Text = "Z";
            this.rbZ.UseVisualStyleBackColor = true;
            this.rbZ.CheckedChanged += new System.EventHandler(this.rbOrientationAxis_CheckedChanged);
            // 
            // rbY
            // 
            this.rbY.AutoSize = true;
            this.rbY.Location = new System.Drawing.Point(94, 29);
            this.rbY.Name = "rbY";
            this.rbY.Size = new System.Drawing.Size(32, 17);
            this.rbY.TabIndex = 1;
            this.rbY.Text = "Y";
            this.rbY.UseVisualStyleBackColor = true;
            this.rbY.CheckedChanged += new System.EventHandler(this.rbOrientationAxis_CheckedChanged);
            // 
            // rbX
            // 
            this.rbX.AutoSize = true;
            this.rbX.Checked = true;
            this.rbX.Location = new System.Drawing.Point(29, 29);
            this.rbX.Name = "rbX";
            this.rbX.Size = new System.Drawing.Size(32, 17);
            this.rbX.TabIndex = 0;
            this.rbX.TabStop = true;
            this.rbX.Text = "X";
            this.rbX.UseVisualStyleBackColor = true;
            this.rbX.CheckedChanged += new System.EventHandler(this.rbOrientationAxis_CheckedChanged);
            // 
            // btnSelEnd
            // 
            this.btnSelEnd.Location = new System.Drawing.Point(162, 217);
            this.btnSelEnd.Margin = new System.Windows.Forms.Padding(2);
            this.btnSelEnd.Name = "btnSelEnd";
            this.btnSelEnd.Size = new System.Drawing.Size(69, 19);
            this.btnSelEnd.TabIndex = 70;
            this.btnSelEnd.Text = "select";
            this.btnSelEnd.UseVisualStyleBackColor = true;
            this.btnSelEnd.Click += new System.EventHandler(this.btnSelEnd_Click);
            // 
            // btnSelStart
            // 
            this.btnSelStart.Location = new System.Drawing.Point(162, 191);
            this.btnSelStart.Margin = new System.Windows.Forms.Padding(2);
            this.btnSelStart.Name = "btnSelStart";
            this.btnSelStart.Size = new System.Drawing.Size(69, 19);
            this.btnSelStart.TabIndex = 69;
            this.btnSelStart.Text = "select";
            this.btnSelStart.UseVisualStyleBackColor = true;
            this.btnSelStart.Click += new System.EventHandler(this.btnSelStart_Click);
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(36, 220);
            this.lblEnd.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(41, 13);
            this.lblEnd.TabIndex = 68;
            this.lblEnd.Text = "- End : ";
            // 
            // tbEnd
            // 
            this.tbEnd.Location = new System.Drawing.Point(82, 217);
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.Size = new System.Drawing.Size(74, 20);
            this.tbEnd.TabIndex = 67;
            this.tbEnd.TextChanged += new System.EventHandler(this.tbEnd_TextChanged);
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(33, 194);
            this.lblStart.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(44, 13);
            this.lblStart.TabIndex = 66;
            this.lblStart.Text = "- Start : ";
            // 
            // tbStart
            // 
            this.tbStart.Location = new System.Drawing.Point(82, 191);
            this.tbStart.Name = "tbStart";
            this.tbStart.Size = new System.Drawing.Size(74, 20);
            this.tbStart.TabIndex = 65;
            this.tbStart.TextChanged += new System.EventHandler(this.tbStart_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 246);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 72;
            this.label1.Text = "Spacing : ";
            // 
            // tbSpacing
            // 
            this.tbSpacing.Location = new System.Drawing.Point(82, 243);
            this.tbSpacing.Name = "tbSpacing";
            this.tbSpacing.Size = new System.Drawing.Size(74, 20);
            this.tbSpacing.TabIndex = 71;
            this.tbSpacing.TextChanged += new System.EventHandler(this.tbSpacing_TextChanged);
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(156, 281);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(75, 23);
            this.btnGenerate.TabIndex = 73;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // cbSymmetric
            // 
            this.cbSymmetric.AutoSize = true;
            this.cbSymmetric.Location = new System.Drawing.Point(162, 246);
            this.cbSymmetric.Name = "cbSymmetric";
            this.cbSymmetric.Size = new System.Drawing.Size(74, 17);
            this.cbSymmetric.TabIndex = 74;
            this.cbSymmetric.Text = "Symmetric";
            this.cbSymmetric.UseVisualStyleBackColor = true;
            this.cbSymmetric.CheckedChanged += new System.EventHandler(this.cbSymmetric_CheckedChanged);
            // 
            // FormGenerateStiffenerCurves
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 325);
            this.Controls.Add(this.cbSymmetric);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbSpacing);
            this.Controls.Add(this.btnSelEnd);
            this.Controls.Add(this.btnSelStart);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.tbEnd);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.tbStart);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGenerateStiffenerCurves";
            this.Text = "Generate Stiffener Curves";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormGenerateStiffenerCurves_FormClosing);
            this.Load += new System.EventHandler(this.FormGenerateStiffenerCurves_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbZ;
        private System.Windows.Forms.RadioButton rbY;
        private System.Windows.Forms.RadioButton rbX;
        private System.Windows.Forms.Button btnSelEnd;
        private System.Windows.Forms.Button btnSelStart;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.TextBox tbEnd;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.TextBox tbStart;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSpacing;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.CheckBox cbSymmetric;
    }
}
