namespace TalnoLor
{
    partial class FormSelStiffeners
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
            this.lblProfile = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.lbProfile = new System.Windows.Forms.ListBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(12, 12);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.TabIndex = 0;
            this.lblProfile.Text = "Profile :";
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(110, 12);
            this.lblCount.Name = "lblCount";
            this.lblCount.TabIndex = 1;
            this.lblCount.Text = "";
            // 
            // lbProfile
            // 
            this.lbProfile.FormattingEnabled = true;
            this.lbProfile.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbProfile.Location = new System.Drawing.Point(12, 30);
            this.lbProfile.Name = "lbProfile";
            this.lbProfile.Size = new System.Drawing.Size(200, 225);
            this.lbProfile.TabIndex = 2;
            this.lbProfile.DoubleClick += new System.EventHandler(this.lbProfile_DoubleClick);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(56, 263);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 25);
            this.btnSelect.TabIndex = 3;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(137, 263);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormSelStiffeners
            // 
            this.AcceptButton = this.btnSelect;
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 300);
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lbProfile);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelStiffeners";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Stiffeners";
            this.Load += new System.EventHandler(this.FormSelStiffeners_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.ListBox lbProfile;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnClose;
    }
}
