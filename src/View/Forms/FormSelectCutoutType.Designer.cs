namespace TalnoLor.View.Forms
{
    partial class FormSelectCutoutType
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
            this.lbCutoutTypes = new System.Windows.Forms.ListBox();
            this.pbCutoutType = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbCutoutType)).BeginInit();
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
            // lbCutoutTypes
            // 
            this.lbCutoutTypes.FormattingEnabled = true;
            this.lbCutoutTypes.Location = new System.Drawing.Point(12, 35);
            this.lbCutoutTypes.Name = "lbCutoutTypes";
            this.lbCutoutTypes.Size = new System.Drawing.Size(150, 225);
            this.lbCutoutTypes.TabIndex = 2;
            this.lbCutoutTypes.SelectedIndexChanged += new System.EventHandler(this.lbCutoutTypes_SelectedIndexChanged);
            this.lbCutoutTypes.DoubleClick += new System.EventHandler(this.lbCutoutTypes_DoubleClick);
            // 
            // pbCutoutType
            // 
            this.pbCutoutType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbCutoutType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbCutoutType.TabStop = false;
            this.pbCutoutType.Location = new System.Drawing.Point(170, 35);
            this.pbCutoutType.Name = "pbCutoutType";
            this.pbCutoutType.Size = new System.Drawing.Size(250, 225);
            this.pbCutoutType.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(264, 270);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(345, 270);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSelectCutoutType
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 307);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.lblCurrentValue);
            this.Controls.Add(this.lbCutoutTypes);
            this.Controls.Add(this.pbCutoutType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectCutoutType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Cutout Type";
            this.Load += new System.EventHandler(this.FormSelectCutoutType_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbCutoutType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCurrent;
        private System.Windows.Forms.Label lblCurrentValue;
        private System.Windows.Forms.ListBox lbCutoutTypes;
        private System.Windows.Forms.PictureBox pbCutoutType;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
