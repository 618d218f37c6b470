namespace TalnoLor.View.Forms
{
    partial class FormLibraryManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbLibraries;
        private System.Windows.Forms.Button btnMaterials;
        private System.Windows.Forms.Button btnPlateThicknesses;
        private System.Windows.Forms.Button btnEndTypes;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpProfileTypes;
        private System.Windows.Forms.TabPage tpCutoutTypes;
        private System.Windows.Forms.Label lblProfileType;
        private System.Windows.Forms.ComboBox cbProfileType;
        private System.Windows.Forms.Label lblPrfName;
        private System.Windows.Forms.TextBox tbPrfName;
        private System.Windows.Forms.Label lblW1;
        private System.Windows.Forms.TextBox tbW1;
        private System.Windows.Forms.Label lblH1;
        private System.Windows.Forms.TextBox tbH1;
        private System.Windows.Forms.Label lblW2;
        private System.Windows.Forms.TextBox tbW2;
        private System.Windows.Forms.Label lblH2;
        private System.Windows.Forms.TextBox tbH2;
        private System.Windows.Forms.Label lblC;
        private System.Windows.Forms.TextBox tbC;
        private System.Windows.Forms.Label lblR;
        private System.Windows.Forms.TextBox tbR;
        private System.Windows.Forms.Button btnAddProfileType;
        private System.Windows.Forms.ListView lvProfileTypes;
        private System.Windows.Forms.ColumnHeader colPrfID;
        private System.Windows.Forms.ColumnHeader colPrfName;
        private System.Windows.Forms.ColumnHeader colPrfType;
        private System.Windows.Forms.ColumnHeader colW1;
        private System.Windows.Forms.ColumnHeader colH1;
        private System.Windows.Forms.ColumnHeader colW2;
        private System.Windows.Forms.ColumnHeader colH2;
        private System.Windows.Forms.Button btnDeleteProfileTypes;
        private System.Windows.Forms.GroupBox gbPrfFilter;
        private System.Windows.Forms.CheckBox cbFilterPrfLibrary;
        private System.Windows.Forms.CheckedListBox clbPrf;
        private System.Windows.Forms.Button btnClbPrfToggle;
        private System.Windows.Forms.RadioButton rbStiffenerCutout;
        private System.Windows.Forms.RadioButton rbCollarCutout;
        private System.Windows.Forms.Label lblCutoutProfile;
        private System.Windows.Forms.ComboBox cbCutoutProfile;
        private System.Windows.Forms.Label lblCutoutCode;
        private System.Windows.Forms.TextBox tbCutoutCode;
        private System.Windows.Forms.Label lblCutoutName;
        private System.Windows.Forms.TextBox tbCutoutName;
        private System.Windows.Forms.Button btnAddCutoutType;
        private System.Windows.Forms.ListView lvCutoutTypes;
        private System.Windows.Forms.ColumnHeader colCutID;
        private System.Windows.Forms.ColumnHeader colCutProfile;
        private System.Windows.Forms.ColumnHeader colCutCode;
        private System.Windows.Forms.ColumnHeader colCutName;
        private System.Windows.Forms.Button btnDeleteCutoutTypes;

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
            this.gbLibraries = new System.Windows.Forms.GroupBox();
            this.btnMaterials = new System.Windows.Forms.Button();
            this.btnPlateThicknesses = new System.Windows.Forms.Button();
            this.btnEndTypes = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpProfileTypes = new System.Windows.Forms.TabPage();
            this.tpCutoutTypes = new System.Windows.Forms.TabPage();
            this.lblProfileType = new System.Windows.Forms.Label();
            this.cbProfileType = new System.Windows.Forms.ComboBox();
            this.lblPrfName = new System.Windows.Forms.Label();
            this.tbPrfName = new System.Windows.Forms.TextBox();
            this.lblW1 = new System.Windows.Forms.Label();
            this.tbW1 = new System.Windows.Forms.TextBox();
            this.lblH1 = new System.Windows.Forms.Label();
            this.tbH1 = new System.Windows.Forms.TextBox();
            this.lblW2 = new System.Windows.Forms.Label();
            this.tbW2 = new System.Windows.Forms.TextBox();
            this.lblH2 = new System.Windows.Forms.Label();
            this.tbH2 = new System.Windows.Forms.TextBox();
            this.lblC = new System.Windows.Forms.Label();
            this.tbC = new System.Windows.Forms.TextBox();
            this.lblR = new System.Windows.Forms.Label();
            this.tbR = new System.Windows.Forms.TextBox();
            this.btnAddProfileType = new System.Windows.Forms.Button();
            this.lvProfileTypes = new System.Windows.Forms.ListView();
            this.colPrfID = new System.Windows.Forms.ColumnHeader();
            this.colPrfName = new System.Windows.Forms.ColumnHeader();
            this.colPrfType = new System.Windows.Forms.ColumnHeader();
            this.colW1 = new System.Windows.Forms.ColumnHeader();
            this.colH1 = new System.Windows.Forms.ColumnHeader();
            this.colW2 = new System.Windows.Forms.ColumnHeader();
            this.colH2 = new System.Windows.Forms.ColumnHeader();
            this.btnDeleteProfileTypes = new System.Windows.Forms.Button();
            this.gbPrfFilter = new System.Windows.Forms.GroupBox();
            this.cbFilterPrfLibrary = new System.Windows.Forms.CheckBox();
            this.clbPrf = new System.Windows.Forms.CheckedListBox();
            this.btnClbPrfToggle = new System.Windows.Forms.Button();
            this.rbStiffenerCutout = new System.Windows.Forms.RadioButton();
            this.rbCollarCutout = new System.Windows.Forms.RadioButton();
            this.lblCutoutProfile = new System.Windows.Forms.Label();
            this.cbCutoutProfile = new System.Windows.Forms.ComboBox();
            this.lblCutoutCode = new System.Windows.Forms.Label();
            this.tbCutoutCode = new System.Windows.Forms.TextBox();
            this.lblCutoutName = new System.Windows.Forms.Label();
            this.tbCutoutName = new System.Windows.Forms.TextBox();
            this.btnAddCutoutType = new System.Windows.Forms.Button();
            this.lvCutoutTypes = new System.Windows.Forms.ListView();
            this.colCutID = new System.Windows.Forms.ColumnHeader();
            this.colCutProfile = new System.Windows.Forms.ColumnHeader();
            this.colCutCode = new System.Windows.Forms.ColumnHeader();
            this.colCutName = new System.Windows.Forms.ColumnHeader();
            this.btnDeleteCutoutTypes = new System.Windows.Forms.Button();
            this.gbLibraries.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpProfileTypes.SuspendLayout();
            this.tpCutoutTypes.SuspendLayout();
            this.gbPrfFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbLibraries
            // 
            this.gbLibraries.Location = new System.Drawing.Point(12, 12);
            this.gbLibraries.Size = new System.Drawing.Size(760, 55);
            this.gbLibraries.Text = "Libraries";
            this.gbLibraries.TabStop = false;
            this.gbLibraries.Name = "gbLibraries";
            this.gbLibraries.TabIndex = 0;
            this.gbLibraries.Controls.Add(this.btnMaterials);
            this.gbLibraries.Controls.Add(this.btnPlateThicknesses);
            this.gbLibraries.Controls.Add(this.btnEndTypes);
            // 
            // btnMaterials
            // 
            this.btnMaterials.Location = new System.Drawing.Point(15, 20);
            this.btnMaterials.Size = new System.Drawing.Size(160, 23);
            this.btnMaterials.Text = "Materials";
            this.btnMaterials.UseVisualStyleBackColor = true;
            this.btnMaterials.Name = "btnMaterials";
            this.btnMaterials.TabIndex = 1;
            this.btnMaterials.Click += new System.EventHandler(this.btnMaterials_Click);
            // 
            // btnPlateThicknesses
            // 
            this.btnPlateThicknesses.Location = new System.Drawing.Point(185, 20);
            this.btnPlateThicknesses.Size = new System.Drawing.Size(160, 23);
            this.btnPlateThicknesses.Text = "Plate Thicknesses";
            this.btnPlateThicknesses.UseVisualStyleBackColor = true;
            this.btnPlateThicknesses.Name = "btnPlateThicknesses";
            this.btnPlateThicknesses.TabIndex = 2;
            this.btnPlateThicknesses.Click += new System.EventHandler(this.btnPlateThicknesses_Click);
            // 
            // btnEndTypes
            // 
            this.btnEndTypes.Location = new System.Drawing.Point(355, 20);
            this.btnEndTypes.Size = new System.Drawing.Size(160, 23);
            this.btnEndTypes.Text = "Stiffener End Types";
            this.btnEndTypes.UseVisualStyleBackColor = true;
            this.btnEndTypes.Name = "btnEndTypes";
            this.btnEndTypes.TabIndex = 3;
            this.btnEndTypes.Click += new System.EventHandler(this.btnEndTypes_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(12, 75);
            this.tabControl1.Size = new System.Drawing.Size(760, 390);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.TabIndex = 4;
            this.tabControl1.Controls.Add(this.tpProfileTypes);
            this.tabControl1.Controls.Add(this.tpCutoutTypes);
            // 
            // tpProfileTypes
            // 
            this.tpProfileTypes.Location = new System.Drawing.Point(4, 22);
            this.tpProfileTypes.Size = new System.Drawing.Size(752, 364);
            this.tpProfileTypes.Text = "Profile Types";
            this.tpProfileTypes.Padding = new System.Windows.Forms.Padding(3);
            this.tpProfileTypes.UseVisualStyleBackColor = true;
            this.tpProfileTypes.Name = "tpProfileTypes";
            this.tpProfileTypes.TabIndex = 5;
            this.tpProfileTypes.Controls.Add(this.lblProfileType);
            this.tpProfileTypes.Controls.Add(this.cbProfileType);
            this.tpProfileTypes.Controls.Add(this.lblPrfName);
            this.tpProfileTypes.Controls.Add(this.tbPrfName);
            this.tpProfileTypes.Controls.Add(this.lblW1);
            this.tpProfileTypes.Controls.Add(this.tbW1);
            this.tpProfileTypes.Controls.Add(this.lblH1);
            this.tpProfileTypes.Controls.Add(this.tbH1);
            this.tpProfileTypes.Controls.Add(this.lblW2);
            this.tpProfileTypes.Controls.Add(this.tbW2);
            this.tpProfileTypes.Controls.Add(this.lblH2);
            this.tpProfileTypes.Controls.Add(this.tbH2);
            this.tpProfileTypes.Controls.Add(this.lblC);
            this.tpProfileTypes.Controls.Add(this.tbC);
            this.tpProfileTypes.Controls.Add(this.lblR);
            this.tpProfileTypes.Controls.Add(this.tbR);
            this.tpProfileTypes.Controls.Add(this.btnAddProfileType);
            this.tpProfileTypes.Controls.Add(this.lvProfileTypes);
            this.tpProfileTypes.Controls.Add(this.btnDeleteProfileTypes);
            this.tpProfileTypes.Controls.Add(this.gbPrfFilter);
            // 
            // tpCutoutTypes
            // 
            this.tpCutoutTypes.Location = new System.Drawing.Point(4, 22);
            this.tpCutoutTypes.Size = new System.Drawing.Size(752, 364);
            this.tpCutoutTypes.Text = "Cutout Types";
            this.tpCutoutTypes.Padding = new System.Windows.Forms.Padding(3);
            this.tpCutoutTypes.UseVisualStyleBackColor = true;
            this.tpCutoutTypes.Name = "tpCutoutTypes";
            this.tpCutoutTypes.TabIndex = 6;
            this.tpCutoutTypes.Controls.Add(this.rbStiffenerCutout);
            this.tpCutoutTypes.Controls.Add(this.rbCollarCutout);
            this.tpCutoutTypes.Controls.Add(this.lblCutoutProfile);
            this.tpCutoutTypes.Controls.Add(this.cbCutoutProfile);
            this.tpCutoutTypes.Controls.Add(this.lblCutoutCode);
            this.tpCutoutTypes.Controls.Add(this.tbCutoutCode);
            this.tpCutoutTypes.Controls.Add(this.lblCutoutName);
            this.tpCutoutTypes.Controls.Add(this.tbCutoutName);
            this.tpCutoutTypes.Controls.Add(this.btnAddCutoutType);
            this.tpCutoutTypes.Controls.Add(this.lvCutoutTypes);
            this.tpCutoutTypes.Controls.Add(this.btnDeleteCutoutTypes);
            // 
            // lblProfileType
            // 
            this.lblProfileType.AutoSize = true;
            this.lblProfileType.Location = new System.Drawing.Point(10, 13);
            this.lblProfileType.Text = "Type:";
            this.lblProfileType.Name = "lblProfileType";
            this.lblProfileType.TabIndex = 7;
            // 
            // cbProfileType
            // 
            this.cbProfileType.Location = new System.Drawing.Point(50, 10);
            this.cbProfileType.Size = new System.Drawing.Size(110, 21);
            this.cbProfileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProfileType.FormattingEnabled = true;
            this.cbProfileType.Items.AddRange(new object[] {
            "Flat Bar",
            "Bulb Flat Bar",
            "Angle Bar",
            "T Bar"});
            this.cbProfileType.Name = "cbProfileType";
            this.cbProfileType.TabIndex = 8;
            // 
            // lblPrfName
            // 
            this.lblPrfName.AutoSize = true;
            this.lblPrfName.Location = new System.Drawing.Point(170, 13);
            this.lblPrfName.Text = "Name:";
            this.lblPrfName.Name = "lblPrfName";
            this.lblPrfName.TabIndex = 9;
            // 
            // tbPrfName
            // 
            this.tbPrfName.Location = new System.Drawing.Point(212, 10);
            this.tbPrfName.Size = new System.Drawing.Size(120, 20);
            this.tbPrfName.Name = "tbPrfName";
            this.tbPrfName.TabIndex = 10;
            // 
            // lblW1
            // 
            this.lblW1.AutoSize = true;
            this.lblW1.Location = new System.Drawing.Point(10, 43);
            this.lblW1.Text = "w:";
            this.lblW1.Name = "lblW1";
            this.lblW1.TabIndex = 11;
            // 
            // tbW1
            // 
            this.tbW1.Location = new System.Drawing.Point(34, 40);
            this.tbW1.Size = new System.Drawing.Size(36, 20);
            this.tbW1.Name = "tbW1";
            this.tbW1.TabIndex = 12;
            // 
            // lblH1
            // 
            this.lblH1.AutoSize = true;
            this.lblH1.Location = new System.Drawing.Point(80, 43);
            this.lblH1.Text = "h:";
            this.lblH1.Name = "lblH1";
            this.lblH1.TabIndex = 13;
            // 
            // tbH1
            // 
            this.tbH1.Location = new System.Drawing.Point(104, 40);
            this.tbH1.Size = new System.Drawing.Size(36, 20);
            this.tbH1.Name = "tbH1";
            this.tbH1.TabIndex = 14;
            // 
            // lblW2
            // 
            this.lblW2.AutoSize = true;
            this.lblW2.Location = new System.Drawing.Point(150, 43);
            this.lblW2.Text = "w2:";
            this.lblW2.Name = "lblW2";
            this.lblW2.TabIndex = 15;
            // 
            // tbW2
            // 
            this.tbW2.Location = new System.Drawing.Point(174, 40);
            this.tbW2.Size = new System.Drawing.Size(36, 20);
            this.tbW2.Name = "tbW2";
            this.tbW2.TabIndex = 16;
            // 
            // lblH2
            // 
            this.lblH2.AutoSize = true;
            this.lblH2.Location = new System.Drawing.Point(220, 43);
            this.lblH2.Text = "h2:";
            this.lblH2.Name = "lblH2";
            this.lblH2.TabIndex = 17;
            // 
            // tbH2
            // 
            this.tbH2.Location = new System.Drawing.Point(244, 40);
            this.tbH2.Size = new System.Drawing.Size(36, 20);
            this.tbH2.Name = "tbH2";
            this.tbH2.TabIndex = 18;
            // 
            // lblC
            // 
            this.lblC.AutoSize = true;
            this.lblC.Location = new System.Drawing.Point(290, 43);
            this.lblC.Text = "C:";
            this.lblC.Name = "lblC";
            this.lblC.TabIndex = 19;
            // 
            // tbC
            // 
            this.tbC.Location = new System.Drawing.Point(314, 40);
            this.tbC.Size = new System.Drawing.Size(36, 20);
            this.tbC.Name = "tbC";
            this.tbC.TabIndex = 20;
            // 
            // lblR
            // 
            this.lblR.AutoSize = true;
            this.lblR.Location = new System.Drawing.Point(360, 43);
            this.lblR.Text = "R:";
            this.lblR.Name = "lblR";
            this.lblR.TabIndex = 21;
            // 
            // tbR
            // 
            this.tbR.Location = new System.Drawing.Point(384, 40);
            this.tbR.Size = new System.Drawing.Size(36, 20);
            this.tbR.Name = "tbR";
            this.tbR.TabIndex = 22;
            // 
            // btnAddProfileType
            // 
            this.btnAddProfileType.Location = new System.Drawing.Point(10, 68);
            this.btnAddProfileType.Size = new System.Drawing.Size(160, 23);
            this.btnAddProfileType.Text = "Add Profile Type";
            this.btnAddProfileType.UseVisualStyleBackColor = true;
            this.btnAddProfileType.Name = "btnAddProfileType";
            this.btnAddProfileType.TabIndex = 23;
            this.btnAddProfileType.Click += new System.EventHandler(this.btnAddProfileType_Click);
            // 
            // lvProfileTypes
            // 
            this.lvProfileTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPrfID,
            this.colPrfName,
            this.colPrfType,
            this.colW1,
            this.colH1,
            this.colW2,
            this.colH2});
            this.lvProfileTypes.FullRowSelect = true;
            this.lvProfileTypes.HideSelection = false;
            this.lvProfileTypes.Location = new System.Drawing.Point(10, 98);
            this.lvProfileTypes.Size = new System.Drawing.Size(420, 228);
            this.lvProfileTypes.UseCompatibleStateImageBehavior = false;
            this.lvProfileTypes.View = System.Windows.Forms.View.Details;
            this.lvProfileTypes.Name = "lvProfileTypes";
            this.lvProfileTypes.TabIndex = 24;
            // 
            // colPrfID
            // 
            this.colPrfID.Text = "ID";
            this.colPrfID.Width = 0;
            this.colPrfID.Name = "colPrfID";
            // 
            // colPrfName
            // 
            this.colPrfName.Text = "Name";
            this.colPrfName.Width = 110;
            this.colPrfName.Name = "colPrfName";
            // 
            // colPrfType
            // 
            this.colPrfType.Text = "Type";
            this.colPrfType.Width = 90;
            this.colPrfType.Name = "colPrfType";
            // 
            // colW1
            // 
            this.colW1.Text = "w";
            this.colW1.Width = 50;
            this.colW1.Name = "colW1";
            // 
            // colH1
            // 
            this.colH1.Text = "h";
            this.colH1.Width = 50;
            this.colH1.Name = "colH1";
            // 
            // colW2
            // 
            this.colW2.Text = "w2";
            this.colW2.Width = 50;
            this.colW2.Name = "colW2";
            // 
            // colH2
            // 
            this.colH2.Text = "h2";
            this.colH2.Width = 50;
            this.colH2.Name = "colH2";
            // 
            // btnDeleteProfileTypes
            // 
            this.btnDeleteProfileTypes.Location = new System.Drawing.Point(270, 332);
            this.btnDeleteProfileTypes.Size = new System.Drawing.Size(160, 23);
            this.btnDeleteProfileTypes.Text = "Delete Selected Profile Types";
            this.btnDeleteProfileTypes.UseVisualStyleBackColor = true;
            this.btnDeleteProfileTypes.Name = "btnDeleteProfileTypes";
            this.btnDeleteProfileTypes.TabIndex = 25;
            this.btnDeleteProfileTypes.Click += new System.EventHandler(this.btnDeleteProfileTypes_Click);
            // 
            // gbPrfFilter
            // 
            this.gbPrfFilter.Location = new System.Drawing.Point(440, 10);
            this.gbPrfFilter.Size = new System.Drawing.Size(300, 345);
            this.gbPrfFilter.Text = "Visibility";
            this.gbPrfFilter.TabStop = false;
            this.gbPrfFilter.Name = "gbPrfFilter";
            this.gbPrfFilter.TabIndex = 26;
            this.gbPrfFilter.Controls.Add(this.cbFilterPrfLibrary);
            this.gbPrfFilter.Controls.Add(this.clbPrf);
            this.gbPrfFilter.Controls.Add(this.btnClbPrfToggle);
            // 
            // cbFilterPrfLibrary
            // 
            this.cbFilterPrfLibrary.AutoSize = true;
            this.cbFilterPrfLibrary.Location = new System.Drawing.Point(15, 22);
            this.cbFilterPrfLibrary.Text = "Filter Profile Library";
            this.cbFilterPrfLibrary.UseVisualStyleBackColor = true;
            this.cbFilterPrfLibrary.Name = "cbFilterPrfLibrary";
            this.cbFilterPrfLibrary.TabIndex = 27;
            this.cbFilterPrfLibrary.CheckedChanged += new System.EventHandler(this.cbFilterPrfLibrary_CheckedChanged);
            // 
            // clbPrf
            // 
            this.clbPrf.CheckOnClick = true;
            this.clbPrf.Enabled = false;
            this.clbPrf.FormattingEnabled = true;
            this.clbPrf.Location = new System.Drawing.Point(15, 47);
            this.clbPrf.Size = new System.Drawing.Size(270, 259);
            this.clbPrf.Name = "clbPrf";
            this.clbPrf.TabIndex = 28;
            this.clbPrf.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbPrf_ItemCheck);
            // 
            // btnClbPrfToggle
            // 
            this.btnClbPrfToggle.Enabled = false;
            this.btnClbPrfToggle.Location = new System.Drawing.Point(160, 314);
            this.btnClbPrfToggle.Size = new System.Drawing.Size(125, 23);
            this.btnClbPrfToggle.Text = "Select / Unselect All";
            this.btnClbPrfToggle.UseVisualStyleBackColor = true;
            this.btnClbPrfToggle.Name = "btnClbPrfToggle";
            this.btnClbPrfToggle.TabIndex = 29;
            this.btnClbPrfToggle.Click += new System.EventHandler(this.btnClbPrfToggle_Click);
            // 
            // rbStiffenerCutout
            // 
            this.rbStiffenerCutout.AutoSize = true;
            this.rbStiffenerCutout.Checked = true;
            this.rbStiffenerCutout.Location = new System.Drawing.Point(10, 12);
            this.rbStiffenerCutout.Text = "Stiffener Cutout Types";
            this.rbStiffenerCutout.UseVisualStyleBackColor = true;
            this.rbStiffenerCutout.Name = "rbStiffenerCutout";
            this.rbStiffenerCutout.TabIndex = 30;
            this.rbStiffenerCutout.CheckedChanged += new System.EventHandler(this.rbStiffenerCutout_CheckedChanged);
            // 
            // rbCollarCutout
            // 
            this.rbCollarCutout.AutoSize = true;
            this.rbCollarCutout.Location = new System.Drawing.Point(170, 12);
            this.rbCollarCutout.Text = "Collar Plate Cutout Types";
            this.rbCollarCutout.UseVisualStyleBackColor = true;
            this.rbCollarCutout.Name = "rbCollarCutout";
            this.rbCollarCutout.TabIndex = 31;
            // 
            // lblCutoutProfile
            // 
            this.lblCutoutProfile.AutoSize = true;
            this.lblCutoutProfile.Location = new System.Drawing.Point(10, 43);
            this.lblCutoutProfile.Text = "Profile:";
            this.lblCutoutProfile.Name = "lblCutoutProfile";
            this.lblCutoutProfile.TabIndex = 32;
            // 
            // cbCutoutProfile
            // 
            this.cbCutoutProfile.Location = new System.Drawing.Point(58, 40);
            this.cbCutoutProfile.Size = new System.Drawing.Size(60, 21);
            this.cbCutoutProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCutoutProfile.FormattingEnabled = true;
            this.cbCutoutProfile.Name = "cbCutoutProfile";
            this.cbCutoutProfile.TabIndex = 33;
            // 
            // lblCutoutCode
            // 
            this.lblCutoutCode.AutoSize = true;
            this.lblCutoutCode.Location = new System.Drawing.Point(128, 43);
            this.lblCutoutCode.Text = "Code:";
            this.lblCutoutCode.Name = "lblCutoutCode";
            this.lblCutoutCode.TabIndex = 34;
            // 
            // tbCutoutCode
            // 
            this.tbCutoutCode.Location = new System.Drawing.Point(166, 40);
            this.tbCutoutCode.Size = new System.Drawing.Size(80, 20);
            this.tbCutoutCode.Name = "tbCutoutCode";
            this.tbCutoutCode.TabIndex = 35;
            // 
            // lblCutoutName
            // 
            this.lblCutoutName.AutoSize = true;
            this.lblCutoutName.Location = new System.Drawing.Point(256, 43);
            this.lblCutoutName.Text = "Name:";
            this.lblCutoutName.Name = "lblCutoutName";
            this.lblCutoutName.TabIndex = 36;
            // 
            // tbCutoutName
            // 
            this.tbCutoutName.Location = new System.Drawing.Point(298, 40);
            this.tbCutoutName.Size = new System.Drawing.Size(132, 20);
            this.tbCutoutName.Name = "tbCutoutName";
            this.tbCutoutName.TabIndex = 37;
            // 
            // btnAddCutoutType
            // 
            this.btnAddCutoutType.Location = new System.Drawing.Point(10, 68);
            this.btnAddCutoutType.Size = new System.Drawing.Size(160, 23);
            this.btnAddCutoutType.Text = "Add Cutout Type";
            this.btnAddCutoutType.UseVisualStyleBackColor = true;
            this.btnAddCutoutType.Name = "btnAddCutoutType";
            this.btnAddCutoutType.TabIndex = 38;
            this.btnAddCutoutType.Click += new System.EventHandler(this.btnAddCutoutType_Click);
            // 
            // lvCutoutTypes
            // 
            this.lvCutoutTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCutID,
            this.colCutProfile,
            this.colCutCode,
            this.colCutName});
            this.lvCutoutTypes.FullRowSelect = true;
            this.lvCutoutTypes.HideSelection = false;
            this.lvCutoutTypes.Location = new System.Drawing.Point(10, 98);
            this.lvCutoutTypes.Size = new System.Drawing.Size(420, 228);
            this.lvCutoutTypes.UseCompatibleStateImageBehavior = false;
            this.lvCutoutTypes.View = System.Windows.Forms.View.Details;
            this.lvCutoutTypes.Name = "lvCutoutTypes";
            this.lvCutoutTypes.TabIndex = 39;
            // 
            // colCutID
            // 
            this.colCutID.Text = "ID";
            this.colCutID.Width = 0;
            this.colCutID.Name = "colCutID";
            // 
            // colCutProfile
            // 
            this.colCutProfile.Text = "Profile";
            this.colCutProfile.Width = 70;
            this.colCutProfile.Name = "colCutProfile";
            // 
            // colCutCode
            // 
            this.colCutCode.Text = "Code";
            this.colCutCode.Width = 110;
            this.colCutCode.Name = "colCutCode";
            // 
            // colCutName
            // 
            this.colCutName.Text = "Name";
            this.colCutName.Width = 210;
            this.colCutName.Name = "colCutName";
            // 
            // btnDeleteCutoutTypes
            // 
            this.btnDeleteCutoutTypes.Location = new System.Drawing.Point(270, 332);
            this.btnDeleteCutoutTypes.Size = new System.Drawing.Size(160, 23);
            this.btnDeleteCutoutTypes.Text = "Delete Selected Cutout Types";
            this.btnDeleteCutoutTypes.UseVisualStyleBackColor = true;
            this.btnDeleteCutoutTypes.Name = "btnDeleteCutoutTypes";
            this.btnDeleteCutoutTypes.TabIndex = 40;
            this.btnDeleteCutoutTypes.Click += new System.EventHandler(this.btnDeleteCutoutTypes_Click);
            // 
            // FormLibraryManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 477);
            this.Controls.Add(this.gbLibraries);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormLibraryManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Library Manager";
            this.Load += new System.EventHandler(this.FormLibraryManager_Load);
            this.gbLibraries.ResumeLayout(false);
            this.gbLibraries.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpProfileTypes.ResumeLayout(false);
            this.tpProfileTypes.PerformLayout();
            this.tpCutoutTypes.ResumeLayout(false);
            this.tpCutoutTypes.PerformLayout();
            this.gbPrfFilter.ResumeLayout(false);
            this.gbPrfFilter.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
