namespace TalnoLor
{
    partial class FormEditStiffener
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
            this.lblPartId = new System.Windows.Forms.Label();
            this.lblPartIdValue = new System.Windows.Forms.Label();
            this.lblProfile = new System.Windows.Forms.Label();
            this.cbProfile = new System.Windows.Forms.ComboBox();
            this.lblMaterial = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.lblOrientation = new System.Windows.Forms.Label();
            this.cbOrientation = new System.Windows.Forms.ComboBox();
            this.gbInOut = new System.Windows.Forms.GroupBox();
            this.rbIn = new System.Windows.Forms.RadioButton();
            this.rbOut = new System.Windows.Forms.RadioButton();
            this.gbThrow = new System.Windows.Forms.GroupBox();
            this.rbThrow1 = new System.Windows.Forms.RadioButton();
            this.rbThrow2 = new System.Windows.Forms.RadioButton();
            this.rbCenter = new System.Windows.Forms.RadioButton();
            this.lblStart = new System.Windows.Forms.Label();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.btnSelStart = new System.Windows.Forms.Button();
            this.lblEnd = new System.Windows.Forms.Label();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.btnSelEnd = new System.Windows.Forms.Button();
            this.lblStartExtension = new System.Windows.Forms.Label();
            this.tbStartExtension = new System.Windows.Forms.TextBox();
            this.lblEndExtension = new System.Windows.Forms.Label();
            this.tbEndExtension = new System.Windows.Forms.TextBox();
            this.gbStartCut = new System.Windows.Forms.GroupBox();
            this.cbStartCut = new System.Windows.Forms.ComboBox();
            this.pbStartCut = new System.Windows.Forms.PictureBox();
            this.gbEndCut = new System.Windows.Forms.GroupBox();
            this.cbEndCut = new System.Windows.Forms.ComboBox();
            this.pbEndCut = new System.Windows.Forms.PictureBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartCut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEndCut)).BeginInit();
            this.gbInOut.SuspendLayout();
            this.gbThrow.SuspendLayout();
            this.gbStartCut.SuspendLayout();
            this.gbEndCut.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPartId
            // 
            this.lblPartId.AutoSize = true;
            this.lblPartId.Location = new System.Drawing.Point(12, 12);
            this.lblPartId.Name = "lblPartId";
            this.lblPartId.TabIndex = 0;
            this.lblPartId.Text = "On Part :";
            // 
            // lblPartIdValue
            // 
            this.lblPartIdValue.AutoSize = true;
            this.lblPartIdValue.Location = new System.Drawing.Point(110, 12);
            this.lblPartIdValue.Name = "lblPartIdValue";
            this.lblPartIdValue.TabIndex = 1;
            this.lblPartIdValue.Text = "-";
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(12, 40);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.TabIndex = 2;
            this.lblProfile.Text = "Profile :";
            // 
            // cbProfile
            // 
            this.cbProfile.FormattingEnabled = true;
            this.cbProfile.Location = new System.Drawing.Point(110, 37);
            this.cbProfile.Name = "cbProfile";
            this.cbProfile.Size = new System.Drawing.Size(150, 21);
            this.cbProfile.TabIndex = 3;
            // 
            // lblMaterial
            // 
            this.lblMaterial.AutoSize = true;
            this.lblMaterial.Location = new System.Drawing.Point(12, 67);
            this.lblMaterial.Name = "lblMaterial";
            this.lblMaterial.TabIndex = 4;
            this.lblMaterial.Text = "Material :";
            // 
            // cbMaterial
            // 
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(110, 64);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(150, 21);
            this.cbMaterial.TabIndex = 5;
            // 
            // lblOrientation
            // 
            this.lblOrientation.AutoSize = true;
            this.lblOrientation.Location = new System.Drawing.Point(12, 94);
            this.lblOrientation.Name = "lblOrientation";
            this.lblOrientation.TabIndex = 6;
            this.lblOrientation.Text = "Orientation :";
            // 
            // cbOrientation
            // 
            this.cbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOrientation.FormattingEnabled = true;
            this.cbOrientation.Location = new System.Drawing.Point(110, 91);
            this.cbOrientation.Name = "cbOrientation";
            this.cbOrientation.Size = new System.Drawing.Size(150, 21);
            this.cbOrientation.TabIndex = 7;
            // 
            // gbInOut
            // 
            this.gbInOut.Controls.Add(this.rbIn);
            this.gbInOut.Controls.Add(this.rbOut);
            this.gbInOut.TabStop = false;
            this.gbInOut.Location = new System.Drawing.Point(12, 120);
            this.gbInOut.Name = "gbInOut";
            this.gbInOut.Size = new System.Drawing.Size(120, 45);
            this.gbInOut.TabIndex = 8;
            this.gbInOut.Text = "In / Out";
            // 
            // rbIn
            // 
            this.rbIn.AutoSize = true;
            this.rbIn.Location = new System.Drawing.Point(10, 19);
            this.rbIn.Name = "rbIn";
            this.rbIn.TabIndex = 9;
            this.rbIn.Text = "In";
            this.rbIn.UseVisualStyleBackColor = true;
            // 
            // rbOut
            // 
            this.rbOut.AutoSize = true;
            this.rbOut.Location = new System.Drawing.Point(60, 19);
            this.rbOut.Name = "rbOut";
            this.rbOut.TabIndex = 10;
            this.rbOut.Text = "Out";
            this.rbOut.UseVisualStyleBackColor = true;
            // 
            // gbThrow
            // 
            this.gbThrow.Controls.Add(this.rbThrow1);
            this.gbThrow.Controls.Add(this.rbThrow2);
            this.gbThrow.Controls.Add(this.rbCenter);
            this.gbThrow.TabStop = false;
            this.gbThrow.Location = new System.Drawing.Point(140, 120);
            this.gbThrow.Name = "gbThrow";
            this.gbThrow.Size = new System.Drawing.Size(180, 45);
            this.gbThrow.TabIndex = 11;
            this.gbThrow.Text = "Throw";
            // 
            // rbThrow1
            // 
            this.rbThrow1.AutoSize = true;
            this.rbThrow1.Location = new System.Drawing.Point(10, 19);
            this.rbThrow1.Name = "rbThrow1";
            this.rbThrow1.TabIndex = 12;
            this.rbThrow1.Text = "Throw1";
            this.rbThrow1.UseVisualStyleBackColor = true;
            // 
            // rbThrow2
            // 
            this.rbThrow2.AutoSize = true;
            this.rbThrow2.Location = new System.Drawing.Point(65, 19);
            this.rbThrow2.Name = "rbThrow2";
            this.rbThrow2.TabIndex = 13;
            this.rbThrow2.Text = "Throw2";
            this.rbThrow2.UseVisualStyleBackColor = true;
            // 
            // rbCenter
            // 
            this.rbCenter.AutoSize = true;
            this.rbCenter.Location = new System.Drawing.Point(120, 19);
            this.rbCenter.Name = "rbCenter";
            this.rbCenter.TabIndex = 14;
            this.rbCenter.Text = "Center";
            this.rbCenter.UseVisualStyleBackColor = true;
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(12, 178);
            this.lblStart.Name = "lblStart";
            this.lblStart.TabIndex = 15;
            this.lblStart.Text = "Start :";
            // 
            // tbStart
            // 
            this.tbStart.Location = new System.Drawing.Point(110, 175);
            this.tbStart.Name = "tbStart";
            this.tbStart.Size = new System.Drawing.Size(100, 20);
            this.tbStart.TabIndex = 16;
            // 
            // btnSelStart
            // 
            this.btnSelStart.Location = new System.Drawing.Point(216, 173);
            this.btnSelStart.Name = "btnSelStart";
            this.btnSelStart.Size = new System.Drawing.Size(104, 23);
            this.btnSelStart.TabIndex = 17;
            this.btnSelStart.Text = "Select Start";
            this.btnSelStart.UseVisualStyleBackColor = true;
            this.btnSelStart.Click += new System.EventHandler(this.btnSelStart_Click);
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(12, 205);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.TabIndex = 18;
            this.lblEnd.Text = "End :";
            // 
            // tbEnd
            // 
            this.tbEnd.Location = new System.Drawing.Point(110, 202);
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.Size = new System.Drawing.Size(100, 20);
            this.tbEnd.TabIndex = 19;
            // 
            // btnSelEnd
            // 
            this.btnSelEnd.Location = new System.Drawing.Point(216, 200);
            this.btnSelEnd.Name = "btnSelEnd";
            this.btnSelEnd.Size = new System.Drawing.Size(104, 23);
            this.btnSelEnd.TabIndex = 20;
            this.btnSelEnd.Text = "Select End";
            this.btnSelEnd.UseVisualStyleBackColor = true;
            this.btnSelEnd.Click += new System.EventHandler(this.btnSelEnd_Click);
            // 
            // lblStartExtension
            // 
            this.lblStartExtension.AutoSize = true;
            this.lblStartExtension.Location = new System.Drawing.Point(12, 232);
            this.lblStartExtension.Name = "lblStartExtension";
            this.lblStartExtension.TabIndex = 21;
            this.lblStartExtension.Text = "Start Extension :";
            // 
            // tbStartExtension
            // 
            this.tbStartExtension.Location = new System.Drawing.Point(110, 229);
            this.tbStartExtension.Name = "tbStartExtension";
            this.tbStartExtension.Size = new System.Drawing.Size(100, 20);
            this.tbStartExtension.TabIndex = 22;
            // 
            // lblEndExtension
            // 
            this.lblEndExtension.AutoSize = true;
            this.lblEndExtension.Location = new System.Drawing.Point(12, 259);
            this.lblEndExtension.Name = "lblEndExtension";
            this.lblEndExtension.TabIndex = 23;
            this.lblEndExtension.Text = "End Extension :";
            // 
            // tbEndExtension
            // 
            this.tbEndExtension.Location = new System.Drawing.Point(110, 256);
            this.tbEndExtension.Name = "tbEndExtension";
            this.tbEndExtension.Size = new System.Drawing.Size(100, 20);
            this.tbEndExtension.TabIndex = 24;
            // 
            // gbStartCut
            // 
            this.gbStartCut.Controls.Add(this.cbStartCut);
            this.gbStartCut.Controls.Add(this.pbStartCut);
            this.gbStartCut.TabStop = false;
            this.gbStartCut.Location = new System.Drawing.Point(12, 285);
            this.gbStartCut.Name = "gbStartCut";
            this.gbStartCut.Size = new System.Drawing.Size(150, 150);
            this.gbStartCut.TabIndex = 25;
            this.gbStartCut.Text = "Start Cut";
            // 
            // cbStartCut
            // 
            this.cbStartCut.FormattingEnabled = true;
            this.cbStartCut.Location = new System.Drawing.Point(8, 19);
            this.cbStartCut.Name = "cbStartCut";
            this.cbStartCut.Size = new System.Drawing.Size(134, 21);
            this.cbStartCut.TabIndex = 26;
            this.cbStartCut.TextChanged += new System.EventHandler(this.cbStartCut_TextChanged);
            // 
            // pbStartCut
            // 
            this.pbStartCut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbStartCut.TabStop = false;
            this.pbStartCut.Location = new System.Drawing.Point(8, 46);
            this.pbStartCut.Name = "pbStartCut";
            this.pbStartCut.Size = new System.Drawing.Size(134, 96);
            this.pbStartCut.TabIndex = 27;
            // 
            // gbEndCut
            // 
            this.gbEndCut.Controls.Add(this.cbEndCut);
            this.gbEndCut.Controls.Add(this.pbEndCut);
            this.gbEndCut.TabStop = false;
            this.gbEndCut.Location = new System.Drawing.Point(170, 285);
            this.gbEndCut.Name = "gbEndCut";
            this.gbEndCut.Size = new System.Drawing.Size(150, 150);
            this.gbEndCut.TabIndex = 28;
            this.gbEndCut.Text = "End Cut";
            // 
            // cbEndCut
            // 
            this.cbEndCut.FormattingEnabled = true;
            this.cbEndCut.Location = new System.Drawing.Point(8, 19);
            this.cbEndCut.Name = "cbEndCut";
            this.cbEndCut.Size = new System.Drawing.Size(134, 21);
            this.cbEndCut.TabIndex = 29;
            this.cbEndCut.TextChanged += new System.EventHandler(this.cbEndCut_TextChanged);
            // 
            // pbEndCut
            // 
            this.pbEndCut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbEndCut.TabStop = false;
            this.pbEndCut.Location = new System.Drawing.Point(8, 46);
            this.pbEndCut.Name = "pbEndCut";
            this.pbEndCut.Size = new System.Drawing.Size(134, 96);
            this.pbEndCut.TabIndex = 30;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(164, 445);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 25);
            this.btnUpdate.TabIndex = 31;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(245, 445);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormEditStiffener
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 482);
            this.Controls.Add(this.lblPartId);
            this.Controls.Add(this.lblPartIdValue);
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.cbProfile);
            this.Controls.Add(this.lblMaterial);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.lblOrientation);
            this.Controls.Add(this.cbOrientation);
            this.Controls.Add(this.gbInOut);
            this.Controls.Add(this.gbThrow);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.tbStart);
            this.Controls.Add(this.btnSelStart);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.tbEnd);
            this.Controls.Add(this.btnSelEnd);
            this.Controls.Add(this.lblStartExtension);
            this.Controls.Add(this.tbStartExtension);
            this.Controls.Add(this.lblEndExtension);
            this.Controls.Add(this.tbEndExtension);
            this.Controls.Add(this.gbStartCut);
            this.Controls.Add(this.gbEndCut);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditStiffener";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Stiffener";
            this.Load += new System.EventHandler(this.FormEditStiffener_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbStartCut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEndCut)).EndInit();
            this.gbInOut.ResumeLayout(false);
            this.gbInOut.PerformLayout();
            this.gbThrow.ResumeLayout(false);
            this.gbThrow.PerformLayout();
            this.gbStartCut.ResumeLayout(false);
            this.gbStartCut.PerformLayout();
            this.gbEndCut.ResumeLayout(false);
            this.gbEndCut.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblPartId;
        private System.Windows.Forms.Label lblPartIdValue;
        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.ComboBox cbProfile;
        private System.Windows.Forms.Label lblMaterial;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label lblOrientation;
        private System.Windows.Forms.ComboBox cbOrientation;
        private System.Windows.Forms.GroupBox gbInOut;
        private System.Windows.Forms.RadioButton rbIn;
        private System.Windows.Forms.RadioButton rbOut;
        private System.Windows.Forms.GroupBox gbThrow;
        private System.Windows.Forms.RadioButton rbThrow1;
        private System.Windows.Forms.RadioButton rbThrow2;
        private System.Windows.Forms.RadioButton rbCenter;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.TextBox tbStart;
        private System.Windows.Forms.Button btnSelStart;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.TextBox tbEnd;
        private System.Windows.Forms.Button btnSelEnd;
        private System.Windows.Forms.Label lblStartExtension;
        private System.Windows.Forms.TextBox tbStartExtension;
        private System.Windows.Forms.Label lblEndExtension;
        private System.Windows.Forms.TextBox tbEndExtension;
        private System.Windows.Forms.GroupBox gbStartCut;
        private System.Windows.Forms.ComboBox cbStartCut;
        private System.Windows.Forms.PictureBox pbStartCut;
        private System.Windows.Forms.GroupBox gbEndCut;
        private System.Windows.Forms.ComboBox cbEndCut;
        private System.Windows.Forms.PictureBox pbEndCut;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnCancel;
    }
}
