namespace TalnoLor.View.Forms
{
    partial class FormFaceplateCutType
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
            this.lblCurrent = new System.Windows.Forms.Label();
            this.lblCurrentValue = new System.Windows.Forms.Label();
            this.gbCut = new System.Windows.Forms.GroupBox();
            this.lbCutTypes = new System.Windows.Forms.ListBox();
            this.pbCutType = new System.Windows.Forms.PictureBox();
            this.lblFormatValue = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbCutType)).BeginInit();
            this.gbCut.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCurrent
            // 
            this.lblCurrent.AutoSize = true;
            this.lblCurrent.Location = new System.Drawing.Point(12, 12);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.TabIndex = 0;
            this.lblCurrent.Text = "Current :";
            // 
            // lblCurrentValue
            // 
            this.lblCurrentValue.AutoSize = true;
            this.lblCurrentValue.Location = new System.Drawing.Point(70, 12);
            this.lblCurrentValue.Name = "lblCurrentValue";
            this.lblCurrentValue.TabIndex = 1;
            this.lblCurrentValue.Text = "-";
            // 
            // gbCut
            // 
            this.gbCut.Controls.Add(this.lbCutTypes);
            this.gbCut.Controls.Add(this.pbCutType);
            this.gbCut.Controls.Add(this.lblFormatValue);
            this.gbCut.TabStop = false;
            this.gbCut.Location = new System.Drawing.Point(12, 32);
            this.gbCut.Name = "gbCut";
            this.gbCut.Size = new System.Drawing.Size(408, 232);
            this.gbCut.TabIndex = 2;
            this.gbCut.Text = "Cut";
            // 
            // lbCutTypes
            // 
            this.lbCutTypes.FormattingEnabled = true;
            this.lbCutTypes.Location = new System.Drawing.Point(8, 19);
            this.lbCutTypes.Name = "lbCutTypes";
            this.lbCutTypes.Size = new System.Drawing.Size(140, 199);
            this.lbCutTypes.TabIndex = 3;
            this.lbCutTypes.SelectedIndexChanged += new System.EventHandler(this.lbCutTypes_SelectedIndexChanged);
            this.lbCutTypes.DoubleClick += new System.EventHandler(this.lbCutTypes_DoubleClick);
            // 
            // pbCutType
            // 
            this.pbCutType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbCutType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbCutType.TabStop = false;
            this.pbCutType.Location = new System.Drawing.Point(156, 19);
            this.pbCutType.Name = "pbCutType";
            this.pbCutType.Size = new System.Drawing.Size(244, 180);
            this.pbCutType.TabIndex = 4;
            // 
            // lblFormatValue
            // 
            this.lblFormatValue.AutoSize = true;
            this.lblFormatValue.Location = new System.Drawing.Point(156, 205);
            this.lblFormatValue.Name = "lblFormatValue";
            this.lblFormatValue.TabIndex = 5;
            this.lblFormatValue.Text = "";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(264, 272);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(345, 272);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormFaceplateCutType
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 309);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.lblCurrentValue);
            this.Controls.Add(this.gbCut);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFaceplateCutType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Face Plate Cut Type";
            this.Load += new System.EventHandler(this.FormFaceplateCutType_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbCutType)).EndInit();
            this.gbCut.ResumeLayout(false);
            this.gbCut.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCurrent;
        private System.Windows.Forms.Label lblCurrentValue;
        private System.Windows.Forms.GroupBox gbCut;
        private System.Windows.Forms.ListBox lbCutTypes;
        private System.Windows.Forms.PictureBox pbCutType;
        private System.Windows.Forms.Label lblFormatValue;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
