using TalnoLor.Properties;
using System;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    public class FormPlateThicknessManagement : Form
    {
        private PictureBox pbInfo;
        private PictureBox pictureBox1;
        private Button btnDeleteSelected;
        private ListView lvThickness;
        private ColumnHeader colThkValue;
        private ColumnHeader colID;
        private Button btnAddThickness;
        private TextBox tbNewThickness;
        private GroupBox groupBox3;
        private Button btnClbThkToggle;
        private CheckBox cbFilterThkLibrary;
        private CheckedListBox clbThk;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormPlateThicknessManagement()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
        }

        private void FormPlateThicknessManagement_Load(object sender, EventArgs e)
        {
            var activeScreen = Screen.PrimaryScreen;

            foreach (var screen in Screen.AllScreens)
            {
                if (screen.Bounds.IntersectsWith(new System.Drawing.Rectangle(Cursor.Position, new System.Drawing.Size(10, 10))))
                {
                    activeScreen = screen;
                    break;
                }
            }

            int x = (activeScreen.Bounds.X) + ((activeScreen.Bounds.Width - this.PreferredSize.Width) / 2);
            int y = (activeScreen.Bounds.Y) + ((activeScreen.Bounds.Height - this.PreferredSize.Height) / 2);

            this.Location = new System.Drawing.Point(x, y);
            WindowState = FormWindowState.Normal;
            this.BringToFront();
            this.Focus();

            cbFilterThkLibrary.CheckedChanged -= cbFilterThkLibrary_CheckedChanged;
            cbFilterThkLibrary.Checked = Settings.Default.FilterThicknessLibrary;
            cbFilterThkLibrary.CheckedChanged += cbFilterThkLibrary_CheckedChanged;
            clbThk.Enabled = Settings.Default.FilterThicknessLibrary;
            btnClbThkToggle.Enabled = Settings.Default.FilterThicknessLibrary;

            loadList();
        }

        /// <summary>
        /// Clear and populate the plate thickness list
        /// </summary>
        private void loadList()
        {
            FormMaterialManagement.resetCaches();

            var plateThkList = DataAccessLayer.repoPlateThickness.GetObjects(true);
            lvThickness.Items.Clear();

            foreach (var material in plateThkList)
            {
                lvThickness.Items.Add(new ListViewItem(new string[] {
                    material.ID.ToString(),
                    material.ValueStr
                }));
            }

            plateThkList = DataAccessLayer.repoPlateThickness.GetObjects(false);

            clbThk.ItemCheck -= clbThk_ItemCheck;
            clbThk.Items.Clear();
            if (Settings.Default.FilterThicknessLibrary)
            {
                foreach (var thk in plateThkList)
                    clbThk.Items.Add(thk.ValueStr, ("," + Settings.Default.FilterThicknessLibraryList).Contains("," + thk.ValueStr + ","));
            }
            else
            {
                foreach (var thk in plateThkList)
                    clbThk.Items.Add(thk.ValueStr, true);
            }

            clbThk.ItemCheck += clbThk_ItemCheck;
        }

        /// <summary>
        /// Add new plate thickness to datastore
        /// </summary>
        private void btnAddThickness_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbNewThickness.Text))
            {
                csLogger.showMB("Please enter a thickness value!");
                return;
            }

            double thk;
            try
            {
                thk = double.Parse(tbNewThickness.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.showMB("Please enter a valid thickness value!");
                return;
            }

            if (thk <= 0)
            {
                csLogger.showMB("Thickness value can not be a negative number or zero!");
                return;
            }

            var exists = DataAccessLayer.repoPlateThickness.Create(thk);
            if (exists)
            {
                csLogger.showMB("Entered value already exists!");
                return;
            }
            else
            {
                if (Settings.Default.FilterThicknessLibrary)
                {
                    Settings.Default.FilterThicknessLibraryList = Settings.Default.FilterThicknessLibraryList + thk.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                    Settings.Default.Save();
                }

                loadList();
                Logic.Handlers.csFormHandler.ResetCaches();
                csLogger.showMB("Thickness value added successfully!");
            }
        }

        /// <summary>
        /// Delete selected plate thickness
        /// </summary>
        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            if (lvThickness.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select a thickness from list!");
                return;
            }

            var IDs = new System.Collections.Generic.List<int>();

            for (int i = 0; i < lvThickness.SelectedItems.Count; i++)
            {
                IDs.Add(Convert.ToInt32(lvThickness.SelectedItems[i].SubItems[0].Text));
            }

            DataAccessLayer.repoPlateThickness.Delete(IDs);

            loadList();
            Logic.Handlers.csFormHandler.ResetCaches();
        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe",
                "https://docs.example/books/product-manual");
        }

        private void cbFilterThkLibrary_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.FilterThicknessLibrary = cbFilterThkLibrary.Checked;
            Settings.Default.Save();

            clbThk.Enabled = cbFilterThkLibrary.Checked;
            btnClbThkToggle.Enabled = Settings.Default.FilterThicknessLibrary;

            loadList();
        }

        private void btnClbThkToggle_Click(object sender, EventArgs e)
        {
            clbThk.ItemCheck -= clbThk_ItemCheck;

            bool newStat = true;

            if (clbThk.CheckedItems.Count > 0)
                newStat = false;

            for (int i = 0; i < clbThk.Items.Count; i++)
                clbThk.SetItemChecked(i, newStat);

            clbThk.ItemCheck += clbThk_ItemCheck;
            clbThk_ItemCheck(null, null);
        }

        private void clbThk_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string list = "";
            for (int i = 0; i < clbThk.CheckedItems.Count; i++)
            {
                list = list + clbThk.CheckedItems[i].ToString() + ",";
            }

            if (sender != null)
            {
                string item = clbThk.Items[e.Index].ToString();
                if (("," + list).Contains("," + item + ","))
                    list = ("," + list).Replace("," + item + ",", ",").Substring(1);
                else
                    list = list + item + ",";
            }

            Settings.Default.FilterThicknessLibraryList = list;
            Settings.Default.Save();
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.lvThickness = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colThkValue = new System.Windows.Forms.ColumnHeader();
            this.btnAddThickness = new System.Windows.Forms.Button();
            this.tbNewThickness = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnClbThkToggle = new System.Windows.Forms.Button();
            this.cbFilterThkLibrary = new System.Windows.Forms.CheckBox();
            this.clbThk = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(12, 10);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 38;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(552, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Location = new System.Drawing.Point(266, 312);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(132, 23);
            this.btnDeleteSelected.TabIndex = 33;
            this.btnDeleteSelected.Text = "Delete Selected Values";
            this.btnDeleteSelected.UseVisualStyleBackColor = true;
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // lvThickness
            // 
            this.lvThickness.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colThkValue});
            this.lvThickness.FullRowSelect = true;
            this.lvThickness.HideSelection = false;
            this.lvThickness.Location = new System.Drawing.Point(12, 130);
            this.lvThickness.Name = "lvThickness";
            this.lvThickness.Size = new System.Drawing.Size(386, 176);
            this.lvThickness.TabIndex = 32;
            this.lvThickness.UseCompatibleStateImageBehavior = false;
            this.lvThickness.View = System.Windows.Forms.View.Details;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // colThkValue
            // 
            this.colThkValue.Text = "Thickness Value";
            this.colThkValue.Width = 376;
            // 
            // btnAddThickness
            // 
            this.btnAddThickness.Location = new System.Drawing.Point(186, 102);
            this.btnAddThickness.Name = "btnAddThickness";
            this.btnAddThickness.Size = new System.Drawing.Size(211, 23);
            this.btnAddThickness.TabIndex = 31;
            this.btnAddThickness.Text = "Add Plate Thickness";
            this.btnAddThickness.UseVisualStyleBackColor = true;
            this.btnAddThickness.Click += new System.EventHandler(this.btnAddThickness_Click);
            // 
            // tbNewThickness
            // 
            this.tbNewThickness.Location = new System.Drawing.Point(12, 104);
            this.tbNewThickness.Name = "tbNewThickness";
            this.tbNewThickness.Size = new System.Drawing.Size(168, 20);
            this.tbNewThickness.TabIndex = 29;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.btnClbThkToggle);
            this.groupBox3.Controls.Add(this.cbFilterThkLibrary);
            this.groupBox3.Controls.Add(this.clbThk);
            this.groupBox3.Location = new System.Drawing.Point(404, 102);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(311, 233);
            this.groupBox3.TabIndex = 55;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Visibility";
            // 
            // btnClbThkToggle
            // 
            this.btnClbThkToggle.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnClbThkToggle.Enabled = false;
            this.btnClbThkToggle.Location = new System.Drawing.Point(166, 204);
            this.btnClbThkToggle.Name = "btnClbThkToggle";
            this.btnClbThkToggle.Size = new System.Drawing.Size(125, 23);
            this.btnClbThkToggle.TabIndex = 2;
            this.btnClbThkToggle.Text = "Select / Unselect All";
            this.btnClbThkToggle.UseVisualStyleBackColor = true;
            this.btnClbThkToggle.Click += new System.EventHandler(this.btnClbThkToggle_Click);
            // 
            // cbFilterThkLibrary
            // 
            this.cbFilterThkLibrary.AutoSize = true;
            this.cbFilterThkLibrary.Location = new System.Drawing.Point(19, 37);
            this.cbFilterThkLibrary.Name = "cbFilterThkLibrary";
            this.cbFilterThkLibrary.Size = new System.Drawing.Size(134, 17);
            this.cbFilterThkLibrary.TabIndex = 1;
            this.cbFilterThkLibrary.Text = "Filter Thickness Library";
            this.cbFilterThkLibrary.UseVisualStyleBackColor = true;
            this.cbFilterThkLibrary.CheckedChanged += new System.EventHandler(this.cbFilterThkLibrary_CheckedChanged);
            // 
            // clbThk
            // 
            this.clbThk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.clbThk.CheckOnClick = true;
            this.clbThk.Enabled = false;
            this.clbThk.FormattingEnabled = true;
            this.clbThk.Items.AddRange(new object[] {
            "FB60x6",
            "TB45*45*5",
            "AB67*67*4"});
            this.clbThk.Location = new System.Drawing.Point(19, 74);
            this.clbThk.Name = "clbThk";
            this.clbThk.Size = new System.Drawing.Size(272, 124);
            this.clbThk.TabIndex = 0;
            this.clbThk.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbThk_ItemCheck);
            // 
            // FormPlateThicknessManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 347);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnDeleteSelected);
            this.Controls.Add(this.lvThickness);
            this.Controls.Add(this.btnAddThickness);
            this.Controls.Add(this.tbNewThickness);
            this.MinimumSize = new System.Drawing.Size(435, 386);
            this.Name = "FormPlateThicknessManagement";
            this.Text = "Plate Thickness Management";
            this.Load += new System.EventHandler(this.FormPlateThicknessManagement_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
