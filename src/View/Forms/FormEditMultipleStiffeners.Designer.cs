namespace TalnoLor.View.Forms
{
    partial class FormEditMultipleStiffeners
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
            this.lblCount = new System.Windows.Forms.Label();
            this.lblCountValue = new System.Windows.Forms.Label();
            this.lblProfile = new System.Windows.Forms.Label();
            this.cbProfile = new System.Windows.Forms.ComboBox();
            this.lblMaterial = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.lblStartCut = new System.Windows.Forms.Label();
            this.cbStartCut = new System.Windows.Forms.ComboBox();
            this.lblEndCut = new System.Windows.Forms.Label();
            this.cbEndCut = new System.Windows.Forms.ComboBox();
            this.lblStartExt = new System.Windows.Forms.Label();
            this.tbStartExtension = new System.Windows.Forms.TextBox();
            this.lblEndExt = new System.Windows.Forms.Label();
            this.tbEndExtension = new System.Windows.Forms.TextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(12, 18);
            this.lblCount.Name = "lblCount";
            this.lblCount.TabIndex = 0;
            this.lblCount.Text = "Selected Stiffeners :";
            // 
            // lblCountValue
            // 
            this.lblCountValue.AutoSize = true;
            this.lblCountValue.Location = new System.Drawing.Point(120, 18);
            this.lblCountValue.Name = "lblCountValue";
            this.lblCountValue.TabIndex = 1;
            this.lblCountValue.Text = "-";
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(12, 45);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.TabIndex = 2;
            this.lblProfile.Text = "Profile :";
            // 
            // cbProfile
            // 
            this.cbProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProfile.FormattingEnabled = true;
            this.cbProfile.Location = new System.Drawing.Point(120, 42);
            this.cbProfile.Name = "cbProfile";
            this.cbProfile.Size = new System.Drawing.Size(172, 21);
            this.cbProfile.TabIndex = 3;
            // 
            // lblMaterial
            // 
            this.lblMaterial.AutoSize = true;
            this.lblMaterial.Location = new System.Drawing.Point(12, 72);
            this.lblMaterial.Name = "lblMaterial";
            this.lblMaterial.TabIndex = 4;
            this.lblMaterial.Text = "Material :";
            // 
            // cbMaterial
            // 
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(120, 69);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(172, 21);
            this.cbMaterial.TabIndex = 5;
            // 
            // lblStartCut
            // 
            this.lblStartCut.AutoSize = true;
            this.lblStartCut.Location = new System.Drawing.Point(12, 99);
            this.lblStartCut.Name = "lblStartCut";
            this.lblStartCut.TabIndex = 6;
            this.lblStartCut.Text = "Start Cut :";
            // 
            // cbStartCut
            // 
            this.cbStartCut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartCut.FormattingEnabled = true;
            this.cbStartCut.Location = new System.Drawing.Point(120, 96);
            this.cbStartCut.Name = "cbStartCut";
            this.cbStartCut.Size = new System.Drawing.Size(172, 21);
            this.cbStartCut.TabIndex = 7;
            // 
            // lblEndCut
            // 
            this.lblEndCut.AutoSize = true;
            this.lblEndCut.Location = new System.Drawing.Point(12, 126);
            this.lblEndCut.Name = "lblEndCut";
            this.lblEndCut.TabIndex = 8;
            this.lblEndCut.Text = "End Cut :";
            // 
            // cbEndCut
            // 
            this.cbEndCut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEndCut.FormattingEnabled = true;
            this.cbEndCut.Location = new System.Drawing.Point(120, 123);
            this.cbEndCut.Name = "cbEndCut";
            this.cbEndCut.Size = new System.Drawing.Size(172, 21);
            this.cbEndCut.TabIndex = 9;
            // 
            // lblStartExt
            // 
            this.lblStartExt.AutoSize = true;
            this.lblStartExt.Location = new System.Drawing.Point(12, 153);
            this.lblStartExt.Name = "lblStartExt";
            this.lblStartExt.TabIndex = 10;
            this.lblStartExt.Text = "Start Extension :";
            // 
            // tbStartExtension
            // 
            this.tbStartExtension.Location = new System.Drawing.Point(120, 150);
            this.tbStartExtension.Name = "tbStartExtension";
            this.tbStartExtension.Size = new System.Drawing.Size(172, 20);
            this.tbStartExtension.TabIndex = 11;
            // 
            // lblEndExt
            // 
            this.lblEndExt.AutoSize = true;
            this.lblEndExt.Location = new System.Drawing.Point(12, 180);
            this.lblEndExt.Name = "lblEndExt";
            this.lblEndExt.TabIndex = 12;
            this.lblEndExt.Text = "End Extension :";
            // 
            // tbEndExtension
            // 
            this.tbEndExtension.Location = new System.Drawing.Point(120, 177);
            this.tbEndExtension.Name = "tbEndExtension";
            this.tbEndExtension.Size = new System.Drawing.Size(172, 20);
            this.tbEndExtension.TabIndex = 13;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(136, 210);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 25);
            this.btnUpdate.TabIndex = 14;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(217, 210);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormEditMultipleStiffeners
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 247);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblCountValue);
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.cbProfile);
            this.Controls.Add(this.lblMaterial);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.lblStartCut);
            this.Controls.Add(this.cbStartCut);
            this.Controls.Add(this.lblEndCut);
            this.Controls.Add(this.cbEndCut);
            this.Controls.Add(this.lblStartExt);
            this.Controls.Add(this.tbStartExtension);
            this.Controls.Add(this.lblEndExt);
            this.Controls.Add(this.tbEndExtension);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditMultipleStiffeners";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Multiple Stiffeners";
            this.Load += new System.EventHandler(this.FormEditMultipleStiffeners_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Label lblCountValue;
        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.ComboBox cbProfile;
        private System.Windows.Forms.Label lblMaterial;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label lblStartCut;
        private System.Windows.Forms.ComboBox cbStartCut;
        private System.Windows.Forms.Label lblEndCut;
        private System.Windows.Forms.ComboBox cbEndCut;
        private System.Windows.Forms.Label lblStartExt;
        private System.Windows.Forms.TextBox tbStartExtension;
        private System.Windows.Forms.Label lblEndExt;
        private System.Windows.Forms.TextBox tbEndExtension;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnCancel;
    }
}
