namespace TalnoLor.View.Forms
{
    partial class FormPartNameManager
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnLabelObjects;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpNumberSystem;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbCustomName;
        private System.Windows.Forms.Button btnLabelObjectsWithCustomName;
        private System.Windows.Forms.RadioButton rbKeepExisting;
        private System.Windows.Forms.RadioButton rbResetAll;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListView lvCustomNamePairs;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnDeleteCustomNames;
        private System.Windows.Forms.Button btnDeleteLabels;
        private System.Windows.Forms.Button btnLabelWithObjNames;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnLabelObjects = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpNumberSystem = new System.Windows.Forms.TabPage();
            this.btnDeleteLabels = new System.Windows.Forms.Button();
            this.rbKeepExisting = new System.Windows.Forms.RadioButton();
            this.rbResetAll = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnLabelWithObjNames = new System.Windows.Forms.Button();
            this.btnDeleteCustomNames = new System.Windows.Forms.Button();
            this.lvCustomNamePairs = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.label3 = new System.Windows.Forms.Label();
            this.btnLabelObjectsWithCustomName = new System.Windows.Forms.Button();
            this.tbCustomName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tpNumberSystem.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(132, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Start From";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(136, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // btnLabelObjects
            // 
            this.btnLabelObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLabelObjects.Location = new System.Drawing.Point(144, 96);
            this.btnLabelObjects.Name = "btnLabelObjects";
            this.btnLabelObjects.Size = new System.Drawing.Size(117, 23);
            this.btnLabelObjects.TabIndex = 28;
            this.btnLabelObjects.Text = "Label Objects";
            this.btnLabelObjects.UseVisualStyleBackColor = true;
            this.btnLabelObjects.Click += new System.EventHandler(this.btnLabelObjects_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tpNumberSystem);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 92);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(303, 173);
            this.tabControl1.TabIndex = 29;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpNumberSystem
            // 
            this.tpNumberSystem.Controls.Add(this.btnDeleteLabels);
            this.tpNumberSystem.Controls.Add(this.rbKeepExisting);
            this.tpNumberSystem.Controls.Add(this.rbResetAll);
            this.tpNumberSystem.Controls.Add(this.label1);
            this.tpNumberSystem.Controls.Add(this.btnLabelObjects);
            this.tpNumberSystem.Location = new System.Drawing.Point(4, 22);
            this.tpNumberSystem.Name = "tpNumberSystem";
            this.tpNumberSystem.Padding = new System.Windows.Forms.Padding(3);
            this.tpNumberSystem.Size = new System.Drawing.Size(295, 147);
            this.tpNumberSystem.TabIndex = 0;
            this.tpNumberSystem.Text = "Number System";
            this.tpNumberSystem.UseVisualStyleBackColor = true;
            // 
            // btnDeleteLabels
            // 
            this.btnDeleteLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteLabels.Location = new System.Drawing.Point(144, 118);
            this.btnDeleteLabels.Name = "btnDeleteLabels";
            this.btnDeleteLabels.Size = new System.Drawing.Size(117, 23);
            this.btnDeleteLabels.TabIndex = 31;
            this.btnDeleteLabels.Text = "Delete Labels";
            this.btnDeleteLabels.UseVisualStyleBackColor = true;
            this.btnDeleteLabels.Click += new System.EventHandler(this.btnDeleteLabels_Click);
            // 
            // rbKeepExisting
            // 
            this.rbKeepExisting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbKeepExisting.AutoSize = true;
            this.rbKeepExisting.Location = new System.Drawing.Point(6, 125);
            this.rbKeepExisting.Name = "rbKeepExisting";
            this.rbKeepExisting.Size = new System.Drawing.Size(89, 17);
            this.rbKeepExisting.TabIndex = 30;
            this.rbKeepExisting.Text = "Keep Existing";
            this.rbKeepExisting.UseVisualStyleBackColor = true;
            // 
            // rbResetAll
            // 
            this.rbResetAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbResetAll.AutoSize = true;
            this.rbResetAll.Checked = true;
            this.rbResetAll.Location = new System.Drawing.Point(6, 102);
            this.rbResetAll.Name = "rbResetAll";
            this.rbResetAll.Size = new System.Drawing.Size(67, 17);
            this.rbResetAll.TabIndex = 29;
            this.rbResetAll.TabStop = true;
            this.rbResetAll.Text = "Reset All";
            this.rbResetAll.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnLabelWithObjNames);
            this.tabPage2.Controls.Add(this.btnDeleteCustomNames);
            this.tabPage2.Controls.Add(this.lvCustomNamePairs);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.btnLabelObjectsWithCustomName);
            this.tabPage2.Controls.Add(this.tbCustomName);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(295, 147);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Custom";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnLabelWithObjNames
            // 
            this.btnLabelWithObjNames.Location = new System.Drawing.Point(139, 77);
            this.btnLabelWithObjNames.Name = "btnLabelWithObjNames";
            this.btnLabelWithObjNames.Size = new System.Drawing.Size(144, 23);
            this.btnLabelWithObjNames.TabIndex = 33;
            this.btnLabelWithObjNames.Text = "Label With Object Name";
            this.btnLabelWithObjNames.UseVisualStyleBackColor = true;
            this.btnLabelWithObjNames.Click += new System.EventHandler(this.btnLabelWithObjNames_Click);
            // 
            // btnDeleteCustomNames
            // 
            this.btnDeleteCustomNames.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteCustomNames.Location = new System.Drawing.Point(157, 118);
            this.btnDeleteCustomNames.Name = "btnDeleteCustomNames";
            this.btnDeleteCustomNames.Size = new System.Drawing.Size(132, 23);
            this.btnDeleteCustomNames.TabIndex = 32;
            this.btnDeleteCustomNames.Text = "Delete Custom Names";
            this.btnDeleteCustomNames.UseVisualStyleBackColor = true;
            this.btnDeleteCustomNames.Click += new System.EventHandler(this.btnDeleteCustomNames_Click);
            // 
            // lvCustomNamePairs
            // 
            this.lvCustomNamePairs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvCustomNamePairs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvCustomNamePairs.FullRowSelect = true;
            this.lvCustomNamePairs.HideSelection = false;
            this.lvCustomNamePairs.Location = new System.Drawing.Point(6, 48);
            this.lvCustomNamePairs.Name = "lvCustomNamePairs";
            this.lvCustomNamePairs.Size = new System.Drawing.Size(127, 64);
            this.lvCustomNamePairs.TabIndex = 31;
            this.lvCustomNamePairs.UseCompatibleStateImageBehavior = false;
            this.lvCustomNamePairs.View = System.Windows.Forms.View.Details;
            this.lvCustomNamePairs.SelectedIndexChanged += new System.EventHandler(this.lvCustomNamePairs_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 205;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Count";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 13);
            this.label3.TabIndex = 30;
            this.label3.Text = "Existing Custom Names";
            // 
            // btnLabelObjectsWithCustomName
            // 
            this.btnLabelObjectsWithCustomName.Location = new System.Drawing.Point(139, 48);
            this.btnLabelObjectsWithCustomName.Name = "btnLabelObjectsWithCustomName";
            this.btnLabelObjectsWithCustomName.Size = new System.Drawing.Size(144, 23);
            this.btnLabelObjectsWithCustomName.TabIndex = 29;
            this.btnLabelObjectsWithCustomName.Text = "Label Objects";
            this.btnLabelObjectsWithCustomName.UseVisualStyleBackColor = true;
            this.btnLabelObjectsWithCustomName.Click += new System.EventHandler(this.btnLabelObjectsWithCustomName_Click);
            // 
            // tbCustomName
            // 
            this.tbCustomName.Location = new System.Drawing.Point(110, 22);
            this.tbCustomName.Name = "tbCustomName";
            this.tbCustomName.Size = new System.Drawing.Size(173, 20);
            this.tbCustomName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Custom Name : ";
            // 
            // FormPartNameManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(327, 278);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "FormPartNameManager";
            this.Text = "Part Name Manager";
            this.Load += new System.EventHandler(this.FormPartNumberManager_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tpNumberSystem.ResumeLayout(false);
            this.tpNumberSystem.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
