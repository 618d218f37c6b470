namespace TalnoLor
{
    partial class FormPlaceStiffeners
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.btnSelRefCrvs = new System.Windows.Forms.Button();
            this.cbRefCrvSelected = new System.Windows.Forms.CheckBox();
            this.btnSelPart = new System.Windows.Forms.Button();
            this.cbPartSelected = new System.Windows.Forms.CheckBox();
            this.btnGenerateCrvs = new System.Windows.Forms.Button();
            this.lblProfileType = new System.Windows.Forms.Label();
            this.cbProfileTypes = new System.Windows.Forms.ComboBox();
            this.lblProfile = new System.Windows.Forms.Label();
            this.cbProfile = new System.Windows.Forms.ComboBox();
            this.lblMaterial = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.lblThrow = new System.Windows.Forms.Label();
            this.cbThrow = new System.Windows.Forms.ComboBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.lblEnd = new System.Windows.Forms.Label();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.lblStartCut = new System.Windows.Forms.Label();
            this.cbStartCut = new System.Windows.Forms.ComboBox();
            this.lblEndCut = new System.Windows.Forms.Label();
            this.cbEndCut = new System.Windows.Forms.ComboBox();
            this.gbInOut = new System.Windows.Forms.GroupBox();
            this.rbIn = new System.Windows.Forms.RadioButton();
            this.rbOut = new System.Windows.Forms.RadioButton();
            this.btnPlace = new System.Windows.Forms.Button();
            this.gbInOut.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelRefCrvs
            // 
            this.btnSelRefCrvs.Location = new System.Drawing.Point(20, 15);
            this.btnSelRefCrvs.Name = "btnSelRefCrvs";
            this.btnSelRefCrvs.Size = new System.Drawing.Size(170, 23);
            this.btnSelRefCrvs.TabIndex = 0;
            this.btnSelRefCrvs.Text = "Select Reference Curve(s)";
            this.btnSelRefCrvs.UseVisualStyleBackColor = true;
            this.btnSelRefCrvs.Click += new System.EventHandler(this.btnSelRefCrvs_Click);
            // 
            // cbRefCrvSelected
            // 
            this.cbRefCrvSelected.AutoCheck = false;
            this.cbRefCrvSelected.AutoSize = true;
            this.cbRefCrvSelected.Enabled = false;
            this.cbRefCrvSelected.Location = new System.Drawing.Point(200, 19);
            this.cbRefCrvSelected.Name = "cbRefCrvSelected";
            this.cbRefCrvSelected.Size = new System.Drawing.Size(70, 17);
            this.cbRefCrvSelected.TabIndex = 1;
            this.cbRefCrvSelected.Text = "selected";
            this.cbRefCrvSelected.UseVisualStyleBackColor = true;
            // 
            // btnSelPart
            // 
            this.btnSelPart.Location = new System.Drawing.Point(20, 44);
            this.btnSelPart.Name = "btnSelPart";
            this.btnSelPart.Size = new System.Drawing.Size(170, 23);
            this.btnSelPart.TabIndex = 2;
            this.btnSelPart.Text = "Select Part";
            this.btnSelPart.UseVisualStyleBackColor = true;
            this.btnSelPart.Click += new System.EventHandler(this.btnSelPart_Click);
            // 
            // cbPartSelected
            // 
            this.cbPartSelected.AutoCheck = false;
            this.cbPartSelected.AutoSize = true;
            this.cbPartSelected.Enabled = false;
            this.cbPartSelected.Location = new System.Drawing.Point(200, 48);
            this.cbPartSelected.Name = "cbPartSelected";
            this.cbPartSelected.Size = new System.Drawing.Size(70, 17);
            this.cbPartSelected.TabIndex = 3;
            this.cbPartSelected.Text = "selected";
            this.cbPartSelected.UseVisualStyleBackColor = true;
            // 
            // btnGenerateCrvs
            // 
            this.btnGenerateCrvs.Location = new System.Drawing.Point(20, 73);
            this.btnGenerateCrvs.Name = "btnGenerateCrvs";
            this.btnGenerateCrvs.Size = new System.Drawing.Size(170, 23);
            this.btnGenerateCrvs.TabIndex = 4;
            this.btnGenerateCrvs.Text = "Generate Stiffener Curves";
            this.btnGenerateCrvs.UseVisualStyleBackColor = true;
            this.btnGenerateCrvs.Click += new System.EventHandler(this.btnGenerateCrvs_Click);
            // 
            // lblProfileType
            // 
            this.lblProfileType.AutoSize = true;
            this.lblProfileType.Location = new System.Drawing.Point(20, 109);
            this.lblProfileType.Name = "lblProfileType";
            this.lblProfileType.Size = new System.Drawing.Size(70, 13);
            this.lblProfileType.TabIndex = 5;
            this.lblProfileType.Text = "Profile Type :";
            // 
            // cbProfileTypes
            // 
            this.cbProfileTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProfileTypes.FormattingEnabled = true;
            this.cbProfileTypes.Location = new System.Drawing.Point(100, 106);
            this.cbProfileTypes.Name = "cbProfileTypes";
            this.cbProfileTypes.Size = new System.Drawing.Size(170, 21);
            this.cbProfileTypes.TabIndex = 6;
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(20, 136);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(70, 13);
            this.lblProfile.TabIndex = 7;
            this.lblProfile.Text = "Profile :";
            // 
            // cbProfile
            // 
            this.cbProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProfile.FormattingEnabled = true;
            this.cbProfile.Location = new System.Drawing.Point(100, 133);
            this.cbProfile.Name = "cbProfile";
            this.cbProfile.Size = new System.Drawing.Size(170, 21);
            this.cbProfile.TabIndex = 8;
            // 
            // lblMaterial
            // 
            this.lblMaterial.AutoSize = true;
            this.lblMaterial.Location = new System.Drawing.Point(20, 163);
            this.lblMaterial.Name = "lblMaterial";
            this.lblMaterial.Size = new System.Drawing.Size(70, 13);
            this.lblMaterial.TabIndex = 9;
            this.lblMaterial.Text = "Material :";
            // 
            // cbMaterial
            // 
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(100, 160);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(170, 21);
            this.cbMaterial.TabIndex = 10;
            // 
            // lblThrow
            // 
            this.lblThrow.AutoSize = true;
            this.lblThrow.Location = new System.Drawing.Point(20, 190);
            this.lblThrow.Name = "lblThrow";
            this.lblThrow.Size = new System.Drawing.Size(70, 13);
            this.lblThrow.TabIndex = 11;
            this.lblThrow.Text = "Throw :";
            // 
            // cbThrow
            // 
            this.cbThrow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbThrow.FormattingEnabled = true;
            this.cbThrow.Location = new System.Drawing.Point(100, 187);
            this.cbThrow.Name = "cbThrow";
            this.cbThrow.Size = new System.Drawing.Size(170, 21);
            this.cbThrow.TabIndex = 12;
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(20, 217);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(70, 13);
            this.lblStart.TabIndex = 13;
            this.lblStart.Text = "- Start :";
            // 
            // tbStart
            // 
            this.tbStart.Location = new System.Drawing.Point(100, 214);
            this.tbStart.Name = "tbStart";
            this.tbStart.Size = new System.Drawing.Size(170, 20);
            this.tbStart.TabIndex = 14;
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(20, 243);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(70, 13);
            this.lblEnd.TabIndex = 15;
            this.lblEnd.Text = "- End :";
            // 
            // tbEnd
            // 
            this.tbEnd.Location = new System.Drawing.Point(100, 240);
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.Size = new System.Drawing.Size(170, 20);
            this.tbEnd.TabIndex = 16;
            // 
            // lblStartCut
            // 
            this.lblStartCut.AutoSize = true;
            this.lblStartCut.Location = new System.Drawing.Point(20, 269);
            this.lblStartCut.Name = "lblStartCut";
            this.lblStartCut.Size = new System.Drawing.Size(70, 13);
            this.lblStartCut.TabIndex = 17;
            this.lblStartCut.Text = "Start Cut :";
            // 
            // cbStartCut
            // 
            this.cbStartCut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartCut.FormattingEnabled = true;
            this.cbStartCut.Location = new System.Drawing.Point(100, 266);
            this.cbStartCut.Name = "cbStartCut";
            this.cbStartCut.Size = new System.Drawing.Size(170, 21);
            this.cbStartCut.TabIndex = 18;
            // 
            // lblEndCut
            // 
            this.lblEndCut.AutoSize = true;
            this.lblEndCut.Location = new System.Drawing.Point(20, 296);
            this.lblEndCut.Name = "lblEndCut";
            this.lblEndCut.Size = new System.Drawing.Size(70, 13);
            this.lblEndCut.TabIndex = 19;
            this.lblEndCut.Text = "End Cut :";
            // 
            // cbEndCut
            // 
            this.cbEndCut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEndCut.FormattingEnabled = true;
            this.cbEndCut.Location = new System.Drawing.Point(100, 293);
            this.cbEndCut.Name = "cbEndCut";
            this.cbEndCut.Size = new System.Drawing.Size(170, 21);
            this.cbEndCut.TabIndex = 20;
            // 
            // gbInOut
            // 
            this.gbInOut.Controls.Add(this.rbIn);
            this.gbInOut.Controls.Add(this.rbOut);
            this.gbInOut.Location = new System.Drawing.Point(20, 322);
            this.gbInOut.Name = "gbInOut";
            this.gbInOut.Size = new System.Drawing.Size(250, 45);
            this.gbInOut.TabIndex = 21;
            this.gbInOut.TabStop = false;
            this.gbInOut.Text = "In-Out";
            // 
            // rbIn
            // 
            this.rbIn.AutoSize = true;
            this.rbIn.Checked = true;
            this.rbIn.Location = new System.Drawing.Point(60, 18);
            this.rbIn.Name = "rbIn";
            this.rbIn.Size = new System.Drawing.Size(40, 17);
            this.rbIn.TabIndex = 22;
            this.rbIn.TabStop = true;
            this.rbIn.Text = "In";
            this.rbIn.UseVisualStyleBackColor = true;
            // 
            // rbOut
            // 
            this.rbOut.AutoSize = true;
            this.rbOut.Location = new System.Drawing.Point(140, 18);
            this.rbOut.Name = "rbOut";
            this.rbOut.Size = new System.Drawing.Size(45, 17);
            this.rbOut.TabIndex = 23;
            this.rbOut.Text = "Out";
            this.rbOut.UseVisualStyleBackColor = true;
            // 
            // btnPlace
            // 
            this.btnPlace.Location = new System.Drawing.Point(70, 377);
            this.btnPlace.Name = "btnPlace";
            this.btnPlace.Size = new System.Drawing.Size(150, 23);
            this.btnPlace.TabIndex = 24;
            this.btnPlace.Text = "Place Stiffeners";
            this.btnPlace.UseVisualStyleBackColor = true;
            this.btnPlace.Click += new System.EventHandler(this.btnPlace_Click);
            // 
            // FormPlaceStiffeners
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 414);
            this.Controls.Add(this.btnSelRefCrvs);
            this.Controls.Add(this.cbRefCrvSelected);
            this.Controls.Add(this.btnSelPart);
            this.Controls.Add(this.cbPartSelected);
            this.Controls.Add(this.btnGenerateCrvs);
            this.Controls.Add(this.lblProfileType);
            this.Controls.Add(this.cbProfileTypes);
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.cbProfile);
            this.Controls.Add(this.lblMaterial);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.lblThrow);
            this.Controls.Add(this.cbThrow);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.tbStart);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.tbEnd);
            this.Controls.Add(this.lblStartCut);
            this.Controls.Add(this.cbStartCut);
            this.Controls.Add(this.lblEndCut);
            this.Controls.Add(this.cbEndCut);
            this.Controls.Add(this.gbInOut);
            this.Controls.Add(this.btnPlace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPlaceStiffeners";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Place Stiffeners";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPlaceStiffeners_FormClosing);
            this.Load += new System.EventHandler(this.FormPlaceStiffeners_Load);
            this.gbInOut.ResumeLayout(false);
            this.gbInOut.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSelRefCrvs;
        private System.Windows.Forms.CheckBox cbRefCrvSelected;
        private System.Windows.Forms.Button btnSelPart;
        private System.Windows.Forms.CheckBox cbPartSelected;
        private System.Windows.Forms.Button btnGenerateCrvs;
        private System.Windows.Forms.Label lblProfileType;
        private System.Windows.Forms.ComboBox cbProfileTypes;
        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.ComboBox cbProfile;
        private System.Windows.Forms.Label lblMaterial;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label lblThrow;
        private System.Windows.Forms.ComboBox cbThrow;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.TextBox tbStart;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.TextBox tbEnd;
        private System.Windows.Forms.Label lblStartCut;
        private System.Windows.Forms.ComboBox cbStartCut;
        private System.Windows.Forms.Label lblEndCut;
        private System.Windows.Forms.ComboBox cbEndCut;
        private System.Windows.Forms.GroupBox gbInOut;
        private System.Windows.Forms.RadioButton rbIn;
        private System.Windows.Forms.RadioButton rbOut;
        private System.Windows.Forms.Button btnPlace;
    }
}
