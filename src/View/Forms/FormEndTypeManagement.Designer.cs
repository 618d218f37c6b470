namespace TalnoLor.View.Forms
{
    partial class FormEndTypeManagement
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.btnDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lvEndTypes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbType = new System.Windows.Forms.PictureBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.tbS = new System.Windows.Forms.TextBox();
            this.lblS = new System.Windows.Forms.Label();
            this.tbY1 = new System.Windows.Forms.TextBox();
            this.lblY1 = new System.Windows.Forms.Label();
            this.tbX1 = new System.Windows.Forms.TextBox();
            this.lblX1 = new System.Windows.Forms.Label();
            this.tbY = new System.Windows.Forms.TextBox();
            this.lblY = new System.Windows.Forms.Label();
            this.tbX = new System.Windows.Forms.TextBox();
            this.lblX = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbR = new System.Windows.Forms.TextBox();
            this.lblR = new System.Windows.Forms.Label();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbEndType = new System.Windows.Forms.ListBox();
            this.btnAddtoFilter = new System.Windows.Forms.Button();
            this.btnDeleteFilter = new System.Windows.Forms.Button();
            this.lblProject = new System.Windows.Forms.Label();
            this.cbFilterProject = new System.Windows.Forms.ComboBox();
            this.lblBlock = new System.Windows.Forms.Label();
            this.cbFilterBlock = new System.Windows.Forms.ComboBox();
            this.gbFilterFor = new System.Windows.Forms.GroupBox();
            this.rbFilterForEachProjectBlock = new System.Windows.Forms.RadioButton();
            this.rbFilterForAll = new System.Windows.Forms.RadioButton();
            this.cbFilterEndTypeLibrary = new System.Windows.Forms.CheckBox();
            this.btnDeleteAllFilter = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.gbFilterFor.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(161, 734);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(128, 27);
            this.btnDelete.TabIndex = 52;
            this.btnDelete.Text = "Delete Selected";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 463);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 51;
            this.label1.Text = "Custom Library";
            // 
            // lvEndTypes
            // 
            this.lvEndTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvEndTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvEndTypes.FullRowSelect = true;
            this.lvEndTypes.HideSelection = false;
            this.lvEndTypes.Location = new System.Drawing.Point(9, 479);
            this.lvEndTypes.Name = "lvEndTypes";
            this.lvEndTypes.Size = new System.Drawing.Size(280, 249);
            this.lvEndTypes.TabIndex = 50;
            this.lvEndTypes.UseCompatibleStateImageBehavior = false;
            this.lvEndTypes.View = System.Windows.Forms.View.Details;
            this.lvEndTypes.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvEndTypes_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID";
            this.columnHeader1.Width = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Name";
            this.columnHeader3.Width = 220;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.pbType);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.tbS);
            this.groupBox1.Controls.Add(this.lblS);
            this.groupBox1.Controls.Add(this.tbY1);
            this.groupBox1.Controls.Add(this.lblY1);
            this.groupBox1.Controls.Add(this.tbX1);
            this.groupBox1.Controls.Add(this.lblX1);
            this.groupBox1.Controls.Add(this.tbY);
            this.groupBox1.Controls.Add(this.lblY);
            this.groupBox1.Controls.Add(this.tbX);
            this.groupBox1.Controls.Add(this.lblX);
            this.groupBox1.Controls.Add(this.cbType);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbR);
            this.groupBox1.Controls.Add(this.lblR);
            this.groupBox1.Location = new System.Drawing.Point(9, 92);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 368);
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Add New";
            // 
            // pbType
            // 
            this.pbType.Location = new System.Drawing.Point(64, 86);
            this.pbType.Name = "pbType";
            this.pbType.Size = new System.Drawing.Size(178, 75);
            this.pbType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbType.TabIndex = 58;
            this.pbType.TabStop = false;
            // 
            // tbName
            // 
            this.tbName.Enabled = false;
            this.tbName.Location = new System.Drawing.Point(64, 59);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(178, 20);
            this.tbName.TabIndex = 57;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(167, 339);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 56;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tbS
            // 
            this.tbS.Location = new System.Drawing.Point(64, 297);
            this.tbS.Name = "tbS";
            this.tbS.Size = new System.Drawing.Size(178, 20);
            this.tbS.TabIndex = 55;
            this.tbS.Visible = false;
            this.tbS.TextChanged += new System.EventHandler(this.Parameter_TextChanged);
            // 
            // lblS
            // 
            this.lblS.AutoSize = true;
            this.lblS.Location = new System.Drawing.Point(23, 300);
            this.lblS.Name = "lblS";
            this.lblS.Size = new System.Drawing.Size(23, 13);
            this.lblS.TabIndex = 54;
            this.lblS.Text = "S : ";
            this.lblS.Visible = false;
            // 
            // tbY1
            // 
            this.tbY1.Location = new System.Drawing.Point(64, 271);
            this.tbY1.Name = "tbY1";
            this.tbY1.Size = new System.Drawing.Size(178, 20);
            this.tbY1.TabIndex = 53;
            this.tbY1.Visible = false;
            this.tbY1.TextChanged += new System.EventHandler(this.Parameter_TextChanged);
            // 
            // lblY1
            // 
            this.lblY1.AutoSize = true;
            this.lblY1.Location = new System.Drawing.Point(23, 274);
            this.lblY1.Name = "lblY1";
            this.lblY1.Size = new System.Drawing.Size(29, 13);
            this.lblY1.TabIndex = 52;
            this.lblY1.Text = "Y1 : ";
            this.lblY1.Visible = false;
            // 
            // tbX1
            // 
            this.tbX1.Location = new System.Drawing.Point(64, 245);
            this.tbX1.Name = "tbX1";
            this.tbX1.Size = new System.Drawing.Size(178, 20);
            this.tbX1.TabIndex = 51;
            this.tbX1.Visible = false;
            this.tbX1.TextChanged += new System.EventHandler(this.Parameter_TextChanged);
            // 
            // lblX1
            // 
            this.lblX1.AutoSize = true;
            this.lblX1.Location = new System.Drawing.Point(23, 248);
            this.lblX1.Name = "lblX1";
            this.lblX1.Size = new System.Drawing.Size(29, 13);
            this.lblX1.TabIndex = 50;
            this.lblX1.Text = "X1 : ";
            this.lblX1.Visible = false;
            // 
            // tbY
            // 
            this.tbY.Location = new System.Drawing.Point(64, 219);
            this.tbY.Name = "tbY";
            this.tbY.Size = new System.Drawing.Size(178, 20);
            this.tbY.TabIndex = 49;
            this.tbY.Visible = false;
            this.tbY.TextChanged += new System.EventHandler(this.Parameter_TextChanged);
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(23, 222);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(23, 13);
            this.lblY.TabIndex = 48;
            this.lblY.Text = "Y : ";
            this.lblY.Visible = false;
            // 
            // tbX
            // 
            this.tbX.Location = new System.Drawing.Point(64, 193);
            this.tbX.Name = "tbX";
            this.tbX.Size = new System.Drawing.Size(178, 20);
            this.tbX.TabIndex = 47;
            this.tbX.Visible = false;
            this.tbX.TextChanged += new System.EventHandler(this.Parameter_TextChanged);
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(23, 196);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(23, 13);
            this.lblX.TabIndex = 46;
            this.lblX.Text = "X : ";
            this.lblX.Visible = false;
            // 
            // cbType
            // 
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new System.Drawing.Point(64, 32);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(178, 21);
            this.cbType.TabIndex = 45;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 43;
            this.label2.Text = "Type : ";
            // 
            // tbR
            // 
            this.tbR.Location = new System.Drawing.Point(64, 167);
            this.tbR.Name = "tbR";
            this.tbR.Size = new System.Drawing.Size(178, 20);
            this.tbR.TabIndex = 42;
            this.tbR.Visible = false;
            this.tbR.TextChanged += new System.EventHandler(this.Parameter_TextChanged);
            // 
            // lblR
            // 
            this.lblR.AutoSize = true;
            this.lblR.Location = new System.Drawing.Point(23, 170);
            this.lblR.Name = "lblR";
            this.lblR.Size = new System.Drawing.Size(24, 13);
            this.lblR.TabIndex = 41;
            this.lblR.Text = "R : ";
            this.lblR.Visible = false;
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(9, 12);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 48;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(412, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 47;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btnDeleteAllFilter);
            this.groupBox2.Controls.Add(this.lbEndType);
            this.groupBox2.Controls.Add(this.btnAddtoFilter);
            this.groupBox2.Controls.Add(this.btnDeleteFilter);
            this.groupBox2.Controls.Add(this.lblProject);
            this.groupBox2.Controls.Add(this.cbFilterProject);
            this.groupBox2.Controls.Add(this.lblBlock);
            this.groupBox2.Controls.Add(this.cbFilterBlock);
            this.groupBox2.Controls.Add(this.gbFilterFor);
            this.groupBox2.Controls.Add(this.cbFilterEndTypeLibrary);
            this.groupBox2.Location = new System.Drawing.Point(295, 92);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(284, 669);
            this.groupBox2.TabIndex = 53;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Visibility";
            // 
            // lbEndType
            // 
            this.lbEndType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbEndType.FormattingEnabled = true;
            this.lbEndType.Location = new System.Drawing.Point(6, 104);
            this.lbEndType.Name = "lbEndType";
            this.lbEndType.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbEndType.Size = new System.Drawing.Size(272, 524);
            this.lbEndType.TabIndex = 60;
            // 
            // btnAddtoFilter
            // 
            this.btnAddtoFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddtoFilter.Location = new System.Drawing.Point(7, 634);
            this.btnAddtoFilter.Name = "btnAddtoFilter";
            this.btnAddtoFilter.Size = new System.Drawing.Size(75, 23);
            this.btnAddtoFilter.TabIndex = 59;
            this.btnAddtoFilter.Text = "Add";
            this.btnAddtoFilter.UseVisualStyleBackColor = true;
            this.btnAddtoFilter.Click += new System.EventHandler(this.btnAddtoFilter_Click);
            // 
            // btnDeleteFilter
            // 
            this.btnDeleteFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteFilter.Location = new System.Drawing.Point(88, 634);
            this.btnDeleteFilter.Name = "btnDeleteFilter";
            this.btnDeleteFilter.Size = new System.Drawing.Size(102, 23);
            this.btnDeleteFilter.TabIndex = 58;
            this.btnDeleteFilter.Text = "Delete Selected";
            this.btnDeleteFilter.UseVisualStyleBackColor = true;
            this.btnDeleteFilter.Click += new System.EventHandler(this.btnDeleteFilter_Click);
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Enabled = false;
            this.lblProject.Location = new System.Drawing.Point(14, 107);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(49, 13);
            this.lblProject.TabIndex = 57;
            this.lblProject.Text = "Project : ";
            this.lblProject.Visible = false;
            // 
            // cbFilterProject
            // 
            this.cbFilterProject.Enabled = false;
            this.cbFilterProject.FormattingEnabled = true;
            this.cbFilterProject.Location = new System.Drawing.Point(68, 104);
            this.cbFilterProject.Name = "cbFilterProject";
            this.cbFilterProject.Size = new System.Drawing.Size(210, 21);
            this.cbFilterProject.TabIndex = 56;
            this.cbFilterProject.Visible = false;
            this.cbFilterProject.SelectedIndexChanged += new System.EventHandler(this.cbFilterProject_SelectedIndexChanged);
            // 
            // lblBlock
            // 
            this.lblBlock.AutoSize = true;
            this.lblBlock.Enabled = false;
            this.lblBlock.Location = new System.Drawing.Point(14, 134);
            this.lblBlock.Name = "lblBlock";
            this.lblBlock.Size = new System.Drawing.Size(43, 13);
            this.lblBlock.TabIndex = 55;
            this.lblBlock.Text = "Block : ";
            this.lblBlock.Visible = false;
            // 
            // cbFilterBlock
            // 
            this.cbFilterBlock.Enabled = false;
            this.cbFilterBlock.FormattingEnabled = true;
            this.cbFilterBlock.Location = new System.Drawing.Point(68, 131);
            this.cbFilterBlock.Name = "cbFilterBlock";
            this.cbFilterBlock.Size = new System.Drawing.Size(210, 21);
            this.cbFilterBlock.TabIndex = 54;
            this.cbFilterBlock.Visible = false;
            this.cbFilterBlock.SelectedIndexChanged += new System.EventHandler(this.cbFilterBlock_SelectedIndexChanged);
            // 
            // gbFilterFor
            // 
            this.gbFilterFor.Controls.Add(this.rbFilterForEachProjectBlock);
            this.gbFilterFor.Controls.Add(this.rbFilterForAll);
            this.gbFilterFor.Enabled = false;
            this.gbFilterFor.Location = new System.Drawing.Point(6, 60);
            this.gbFilterFor.Name = "gbFilterFor";
            this.gbFilterFor.Size = new System.Drawing.Size(272, 38);
            this.gbFilterFor.TabIndex = 3;
            this.gbFilterFor.TabStop = false;
            this.gbFilterFor.Text = "Filter For";
            // 
            // rbFilterForEachProjectBlock
            // 
            this.rbFilterForEachProjectBlock.AutoSize = true;
            this.rbFilterForEachProjectBlock.Location = new System.Drawing.Point(104, 15);
            this.rbFilterForEachProjectBlock.Name = "rbFilterForEachProjectBlock";
            this.rbFilterForEachProjectBlock.Size = new System.Drawing.Size(116, 17);
            this.rbFilterForEachProjectBlock.TabIndex = 1;
            this.rbFilterForEachProjectBlock.Text = "Each Project-Block";
            this.rbFilterForEachProjectBlock.UseVisualStyleBackColor = true;
            // 
            // rbFilterForAll
            // 
            this.rbFilterForAll.AutoSize = true;
            this.rbFilterForAll.Checked = true;
            this.rbFilterForAll.Location = new System.Drawing.Point(62, 15);
            this.rbFilterForAll.Name = "rbFilterForAll";
            this.rbFilterForAll.Size = new System.Drawing.Size(36, 17);
            this.rbFilterForAll.TabIndex = 0;
            this.rbFilterForAll.TabStop = true;
            this.rbFilterForAll.Text = "All";
            this.rbFilterForAll.UseVisualStyleBackColor = true;
            this.rbFilterForAll.CheckedChanged += new System.EventHandler(this.rbFilterForAll_CheckedChanged);
            // 
            // cbFilterEndTypeLibrary
            // 
            this.cbFilterEndTypeLibrary.AutoSize = true;
            this.cbFilterEndTypeLibrary.Location = new System.Drawing.Point(17, 37);
            this.cbFilterEndTypeLibrary.Name = "cbFilterEndTypeLibrary";
            this.cbFilterEndTypeLibrary.Size = new System.Drawing.Size(131, 17);
            this.cbFilterEndTypeLibrary.TabIndex = 1;
            this.cbFilterEndTypeLibrary.Text = "Filter End Type Library";
            this.cbFilterEndTypeLibrary.UseVisualStyleBackColor = true;
            this.cbFilterEndTypeLibrary.CheckedChanged += new System.EventHandler(this.cbFilterEndTypeLibrary_CheckedChanged);
            // 
            // btnDeleteAllFilter
            // 
            this.btnDeleteAllFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteAllFilter.Location = new System.Drawing.Point(196, 634);
            this.btnDeleteAllFilter.Name = "btnDeleteAllFilter";
            this.btnDeleteAllFilter.Size = new System.Drawing.Size(82, 23);
            this.btnDeleteAllFilter.TabIndex = 61;
            this.btnDeleteAllFilter.Text = "Delete All";
            this.btnDeleteAllFilter.UseVisualStyleBackColor = true;
            this.btnDeleteAllFilter.Click += new System.EventHandler(this.btnDeleteAllFilter_Click);
            // 
            // FormEndTypeManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(587, 773);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvEndTypes);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox1);
            this.MinimumSize = new System.Drawing.Size(603, 812);
            this.Name = "FormEndTypeManagement";
            this.Text = "End Type Management";
            this.Load += new System.EventHandler(this.FormEndTypeManagement_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbFilterFor.ResumeLayout(false);
            this.gbFilterFor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvEndTypes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TextBox tbS;
        private System.Windows.Forms.Label lblS;
        private System.Windows.Forms.TextBox tbY1;
        private System.Windows.Forms.Label lblY1;
        private System.Windows.Forms.TextBox tbX1;
        private System.Windows.Forms.Label lblX1;
        private System.Windows.Forms.TextBox tbY;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.TextBox tbX;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbR;
        private System.Windows.Forms.Label lblR;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pbType;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbFilterEndTypeLibrary;
        private System.Windows.Forms.GroupBox gbFilterFor;
        private System.Windows.Forms.RadioButton rbFilterForEachProjectBlock;
        private System.Windows.Forms.RadioButton rbFilterForAll;
        private System.Windows.Forms.ComboBox cbFilterBlock;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.ComboBox cbFilterProject;
        private System.Windows.Forms.Label lblBlock;
        private System.Windows.Forms.Button btnAddtoFilter;
        private System.Windows.Forms.Button btnDeleteFilter;
        private System.Windows.Forms.ListBox lbEndType;
        private System.Windows.Forms.Button btnDeleteAllFilter;
    }
}
