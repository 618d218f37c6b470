namespace TalnoLor
{
    partial class FormDefineSymmetry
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
            this.lblActiveProject = new System.Windows.Forms.Label();
            this.lblActiveProjectValue = new System.Windows.Forms.Label();
            this.lblSymOf = new System.Windows.Forms.Label();
            this.lblSymOfValue = new System.Windows.Forms.Label();
            this.lblBlockName = new System.Windows.Forms.Label();
            this.lblBlock = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.lblPosition = new System.Windows.Forms.Label();
            this.tbPosition = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbThickness = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.gbThrow = new System.Windows.Forms.GroupBox();
            this.rbThrow1 = new System.Windows.Forms.RadioButton();
            this.rbThrow2 = new System.Windows.Forms.RadioButton();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.gbThrow.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblActiveProject
            // 
            this.lblActiveProject.AutoSize = true;
            this.lblActiveProject.Location = new System.Drawing.Point(12, 12);
            this.lblActiveProject.Name = "lblActiveProject";
            this.lblActiveProject.Size = new System.Drawing.Size(46, 13);
            this.lblActiveProject.TabIndex = 0;
            this.lblActiveProject.Text = "Project :";
            // 
            // lblActiveProjectValue
            // 
            this.lblActiveProjectValue.AutoSize = true;
            this.lblActiveProjectValue.Location = new System.Drawing.Point(110, 12);
            this.lblActiveProjectValue.Name = "lblActiveProjectValue";
            this.lblActiveProjectValue.Size = new System.Drawing.Size(10, 13);
            this.lblActiveProjectValue.TabIndex = 1;
            this.lblActiveProjectValue.Text = "-";
            // 
            // lblSymOf
            // 
            this.lblSymOf.AutoSize = true;
            this.lblSymOf.Location = new System.Drawing.Point(12, 32);
            this.lblSymOf.Name = "lblSymOf";
            this.lblSymOf.Size = new System.Drawing.Size(75, 13);
            this.lblSymOf.TabIndex = 2;
            this.lblSymOf.Text = "Symmetry of :";
            // 
            // lblSymOfValue
            // 
            this.lblSymOfValue.AutoSize = true;
            this.lblSymOfValue.Location = new System.Drawing.Point(110, 32);
            this.lblSymOfValue.Name = "lblSymOfValue";
            this.lblSymOfValue.Size = new System.Drawing.Size(10, 13);
            this.lblSymOfValue.TabIndex = 3;
            this.lblSymOfValue.Text = "-";
            // 
            // lblBlockName
            // 
            this.lblBlockName.AutoSize = true;
            this.lblBlockName.Location = new System.Drawing.Point(12, 56);
            this.lblBlockName.Name = "lblBlockName";
            this.lblBlockName.Size = new System.Drawing.Size(40, 13);
            this.lblBlockName.TabIndex = 4;
            this.lblBlockName.Text = "Block :";
            // 
            // lblBlock
            // 
            this.lblBlock.AutoSize = true;
            this.lblBlock.Location = new System.Drawing.Point(110, 56);
            this.lblBlock.Name = "lblBlock";
            this.lblBlock.Size = new System.Drawing.Size(10, 13);
            this.lblBlock.TabIndex = 5;
            this.lblBlock.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Type :";
            // 
            // cbType
            // 
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new System.Drawing.Point(110, 77);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(120, 21);
            this.cbType.TabIndex = 7;
            // 
            // lblPosition
            // 
            this.lblPosition.AutoSize = true;
            this.lblPosition.Location = new System.Drawing.Point(12, 107);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(50, 13);
            this.lblPosition.TabIndex = 8;
            this.lblPosition.Text = "Position :";
            // 
            // tbPosition
            // 
            this.tbPosition.Location = new System.Drawing.Point(110, 104);
            this.tbPosition.Name = "tbPosition";
            this.tbPosition.Size = new System.Drawing.Size(120, 20);
            this.tbPosition.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Thickness :";
            // 
            // cbThickness
            // 
            this.cbThickness.FormattingEnabled = true;
            this.cbThickness.Location = new System.Drawing.Point(110, 130);
            this.cbThickness.Name = "cbThickness";
            this.cbThickness.Size = new System.Drawing.Size(120, 21);
            this.cbThickness.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 160);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Material :";
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(110, 157);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(120, 21);
            this.cbMaterial.TabIndex = 13;
            // 
            // gbThrow
            // 
            this.gbThrow.Controls.Add(this.rbThrow1);
            this.gbThrow.Controls.Add(this.rbThrow2);
            this.gbThrow.Location = new System.Drawing.Point(12, 186);
            this.gbThrow.Name = "gbThrow";
            this.gbThrow.Size = new System.Drawing.Size(218, 45);
            this.gbThrow.TabIndex = 14;
            this.gbThrow.TabStop = false;
            this.gbThrow.Text = "Throw";
            // 
            // rbThrow1
            // 
            this.rbThrow1.AutoSize = true;
            this.rbThrow1.Checked = true;
            this.rbThrow1.Location = new System.Drawing.Point(10, 19);
            this.rbThrow1.Name = "rbThrow1";
            this.rbThrow1.Size = new System.Drawing.Size(60, 17);
            this.rbThrow1.TabIndex = 0;
            this.rbThrow1.TabStop = true;
            this.rbThrow1.Text = "Throw1";
            this.rbThrow1.UseVisualStyleBackColor = true;
            // 
            // rbThrow2
            // 
            this.rbThrow2.AutoSize = true;
            this.rbThrow2.Location = new System.Drawing.Point(110, 19);
            this.rbThrow2.Name = "rbThrow2";
            this.rbThrow2.Size = new System.Drawing.Size(60, 17);
            this.rbThrow2.TabIndex = 1;
            this.rbThrow2.Text = "Throw2";
            this.rbThrow2.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(12, 241);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(105, 25);
            this.btnCreate.TabIndex = 15;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnSkip
            // 
            this.btnSkip.Location = new System.Drawing.Point(125, 241);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(105, 25);
            this.btnSkip.TabIndex = 16;
            this.btnSkip.Text = "Skip";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // FormDefineSymmetry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(244, 278);
            this.Controls.Add(this.lblActiveProject);
            this.Controls.Add(this.lblActiveProjectValue);
            this.Controls.Add(this.lblSymOf);
            this.Controls.Add(this.lblSymOfValue);
            this.Controls.Add(this.lblBlockName);
            this.Controls.Add(this.lblBlock);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.tbPosition);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbThickness);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.gbThrow);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnSkip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDefineSymmetry";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Define Symmetric Part";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDefineSymmetry_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormDefineSymmetry_KeyDown);
            this.gbThrow.ResumeLayout(false);
            this.gbThrow.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblActiveProject;
        private System.Windows.Forms.Label lblActiveProjectValue;
        private System.Windows.Forms.Label lblSymOf;
        private System.Windows.Forms.Label lblSymOfValue;
        private System.Windows.Forms.Label lblBlockName;
        private System.Windows.Forms.Label lblBlock;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label lblPosition;
        public System.Windows.Forms.TextBox tbPosition;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbThickness;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.GroupBox gbThrow;
        public System.Windows.Forms.RadioButton rbThrow1;
        public System.Windows.Forms.RadioButton rbThrow2;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnSkip;
    }
}
