namespace TalnoLor.View.Forms
{
    partial class FormMaterialManagement
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblAbbreviation;
        private System.Windows.Forms.Label lblDensity;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbAbbreviation;
        private System.Windows.Forms.TextBox tbDensity;
        private System.Windows.Forms.Button btnAddMaterial;
        private System.Windows.Forms.ListView lvMaterials;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colAbbreviation;
        private System.Windows.Forms.ColumnHeader colDensity;
        private System.Windows.Forms.Button btnDeleteSelected;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbFilterMatLibrary;
        private System.Windows.Forms.CheckedListBox clbMat;
        private System.Windows.Forms.Button btnClbMatToggle;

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
            this.lblName = new System.Windows.Forms.Label();
            this.lblAbbreviation = new System.Windows.Forms.Label();
            this.lblDensity = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbAbbreviation = new System.Windows.Forms.TextBox();
            this.tbDensity = new System.Windows.Forms.TextBox();
            this.btnAddMaterial = new System.Windows.Forms.Button();
            this.lvMaterials = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colAbbreviation = new System.Windows.Forms.ColumnHeader();
            this.colDensity = new System.Windows.Forms.ColumnHeader();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbFilterMatLibrary = new System.Windows.Forms.CheckBox();
            this.clbMat = new System.Windows.Forms.CheckedListBox();
            this.btnClbMatToggle = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(96, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(150, 20);
            this.tbName.TabIndex = 1;
            // 
            // lblAbbreviation
            // 
            this.lblAbbreviation.AutoSize = true;
            this.lblAbbreviation.Location = new System.Drawing.Point(12, 41);
            this.lblAbbreviation.Name = "lblAbbreviation";
            this.lblAbbreviation.Size = new System.Drawing.Size(69, 13);
            this.lblAbbreviation.TabIndex = 2;
            this.lblAbbreviation.Text = "Abbreviation:";
            // 
            // tbAbbreviation
            // 
            this.tbAbbreviation.Location = new System.Drawing.Point(96, 38);
            this.tbAbbreviation.Name = "tbAbbreviation";
            this.tbAbbreviation.Size = new System.Drawing.Size(150, 20);
            this.tbAbbreviation.TabIndex = 3;
            // 
            // lblDensity
            // 
            this.lblDensity.AutoSize = true;
            this.lblDensity.Location = new System.Drawing.Point(12, 67);
            this.lblDensity.Name = "lblDensity";
            this.lblDensity.Size = new System.Drawing.Size(45, 13);
            this.lblDensity.TabIndex = 4;
            this.lblDensity.Text = "Density:";
            // 
            // tbDensity
            // 
            this.tbDensity.Location = new System.Drawing.Point(96, 64);
            this.tbDensity.Name = "tbDensity";
            this.tbDensity.Size = new System.Drawing.Size(150, 20);
            this.tbDensity.TabIndex = 5;
            // 
            // btnAddMaterial
            // 
            this.btnAddMaterial.Location = new System.Drawing.Point(252, 62);
            this.btnAddMaterial.Name = "btnAddMaterial";
            this.btnAddMaterial.Size = new System.Drawing.Size(146, 23);
            this.btnAddMaterial.TabIndex = 6;
            this.btnAddMaterial.Text = "Add Material";
            this.btnAddMaterial.UseVisualStyleBackColor = true;
            this.btnAddMaterial.Click += new System.EventHandler(this.btnAddMaterial_Click);
            // 
            // lvMaterials
            // 
            this.lvMaterials.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colName,
            this.colAbbreviation,
            this.colDensity});
            this.lvMaterials.FullRowSelect = true;
            this.lvMaterials.HideSelection = false;
            this.lvMaterials.Location = new System.Drawing.Point(12, 94);
            this.lvMaterials.Name = "lvMaterials";
            this.lvMaterials.Size = new System.Drawing.Size(386, 212);
            this.lvMaterials.TabIndex = 7;
            this.lvMaterials.UseCompatibleStateImageBehavior = false;
            this.lvMaterials.View = System.Windows.Forms.View.Details;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 160;
            // 
            // colAbbreviation
            // 
            this.colAbbreviation.Text = "Abbreviation";
            this.colAbbreviation.Width = 110;
            // 
            // colDensity
            // 
            this.colDensity.Text = "Density";
            this.colDensity.Width = 100;
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Location = new System.Drawing.Point(252, 312);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(146, 23);
            this.btnDeleteSelected.TabIndex = 8;
            this.btnDeleteSelected.Text = "Delete Selected Materials";
            this.btnDeleteSelected.UseVisualStyleBackColor = true;
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnClbMatToggle);
            this.groupBox1.Controls.Add(this.cbFilterMatLibrary);
            this.groupBox1.Controls.Add(this.clbMat);
            this.groupBox1.Location = new System.Drawing.Point(404, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(311, 323);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Visibility";
            // 
            // cbFilterMatLibrary
            // 
            this.cbFilterMatLibrary.AutoSize = true;
            this.cbFilterMatLibrary.Location = new System.Drawing.Point(19, 25);
            this.cbFilterMatLibrary.Name = "cbFilterMatLibrary";
            this.cbFilterMatLibrary.Size = new System.Drawing.Size(130, 17);
            this.cbFilterMatLibrary.TabIndex = 0;
            this.cbFilterMatLibrary.Text = "Filter Material Library";
            this.cbFilterMatLibrary.UseVisualStyleBackColor = true;
            this.cbFilterMatLibrary.CheckedChanged += new System.EventHandler(this.cbFilterMatLibrary_CheckedChanged);
            // 
            // clbMat
            // 
            this.clbMat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.clbMat.CheckOnClick = true;
            this.clbMat.Enabled = false;
            this.clbMat.FormattingEnabled = true;
            this.clbMat.Location = new System.Drawing.Point(19, 50);
            this.clbMat.Name = "clbMat";
            this.clbMat.Size = new System.Drawing.Size(272, 229);
            this.clbMat.TabIndex = 1;
            this.clbMat.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbMat_ItemCheck);
            // 
            // btnClbMatToggle
            // 
            this.btnClbMatToggle.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnClbMatToggle.Enabled = false;
            this.btnClbMatToggle.Location = new System.Drawing.Point(166, 292);
            this.btnClbMatToggle.Name = "btnClbMatToggle";
            this.btnClbMatToggle.Size = new System.Drawing.Size(125, 23);
            this.btnClbMatToggle.TabIndex = 2;
            this.btnClbMatToggle.Text = "Select / Unselect All";
            this.btnClbMatToggle.UseVisualStyleBackColor = true;
            this.btnClbMatToggle.Click += new System.EventHandler(this.btnClbMatToggle_Click);
            // 
            // FormMaterialManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 347);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblAbbreviation);
            this.Controls.Add(this.tbAbbreviation);
            this.Controls.Add(this.lblDensity);
            this.Controls.Add(this.tbDensity);
            this.Controls.Add(this.btnAddMaterial);
            this.Controls.Add(this.lvMaterials);
            this.Controls.Add(this.btnDeleteSelected);
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(435, 386);
            this.Name = "FormMaterialManagement";
            this.Text = "Material Management";
            this.Load += new System.EventHandler(this.FormMaterialManagement_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
