namespace TalnoLor
{
    partial class FormPlateManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPlates;
        private System.Windows.Forms.Label lblScraps;
        private System.Windows.Forms.Label lblPlateCount;
        private System.Windows.Forms.ListView lvPlates;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colPlate;
        private System.Windows.Forms.ColumnHeader colMaterial;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ListView lvScraps;
        private System.Windows.Forms.ColumnHeader colScrapID;
        private System.Windows.Forms.ColumnHeader colScrap;
        private System.Windows.Forms.ColumnHeader colScrapDate;
        private System.Windows.Forms.TextBox tbDetails;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnDeleteSelected;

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
            this.lblPlates = new System.Windows.Forms.Label();
            this.lblScraps = new System.Windows.Forms.Label();
            this.lblPlateCount = new System.Windows.Forms.Label();
            this.lvPlates = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colPlate = new System.Windows.Forms.ColumnHeader();
            this.colMaterial = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.lvScraps = new System.Windows.Forms.ListView();
            this.colScrapID = new System.Windows.Forms.ColumnHeader();
            this.colScrap = new System.Windows.Forms.ColumnHeader();
            this.colScrapDate = new System.Windows.Forms.ColumnHeader();
            this.tbDetails = new System.Windows.Forms.TextBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPlates
            // 
            this.lblPlates.AutoSize = true;
            this.lblPlates.Location = new System.Drawing.Point(12, 12);
            this.lblPlates.Name = "lblPlates";
            this.lblPlates.Size = new System.Drawing.Size(39, 13);
            this.lblPlates.TabIndex = 0;
            this.lblPlates.Text = "Plates:";
            // 
            // lvPlates
            // 
            this.lvPlates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lvPlates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colPlate,
            this.colMaterial,
            this.colDate});
            this.lvPlates.FullRowSelect = true;
            this.lvPlates.HideSelection = false;
            this.lvPlates.Location = new System.Drawing.Point(12, 30);
            this.lvPlates.Name = "lvPlates";
            this.lvPlates.Size = new System.Drawing.Size(360, 300);
            this.lvPlates.TabIndex = 1;
            this.lvPlates.UseCompatibleStateImageBehavior = false;
            this.lvPlates.View = System.Windows.Forms.View.Details;
            this.lvPlates.SelectedIndexChanged += new System.EventHandler(this.lvPlates_SelectedIndexChanged);
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // colPlate
            // 
            this.colPlate.Text = "Plate";
            this.colPlate.Width = 130;
            // 
            // colMaterial
            // 
            this.colMaterial.Text = "Material";
            this.colMaterial.Width = 120;
            // 
            // colDate
            // 
            this.colDate.Text = "Date";
            this.colDate.Width = 100;
            // 
            // lblScraps
            // 
            this.lblScraps.AutoSize = true;
            this.lblScraps.Location = new System.Drawing.Point(384, 12);
            this.lblScraps.Name = "lblScraps";
            this.lblScraps.Size = new System.Drawing.Size(43, 13);
            this.lblScraps.TabIndex = 2;
            this.lblScraps.Text = "Scraps:";
            // 
            // lvScraps
            // 
            this.lvScraps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colScrapID,
            this.colScrap,
            this.colScrapDate});
            this.lvScraps.FullRowSelect = true;
            this.lvScraps.HideSelection = false;
            this.lvScraps.Location = new System.Drawing.Point(384, 30);
            this.lvScraps.Name = "lvScraps";
            this.lvScraps.Size = new System.Drawing.Size(260, 120);
            this.lvScraps.TabIndex = 3;
            this.lvScraps.UseCompatibleStateImageBehavior = false;
            this.lvScraps.View = System.Windows.Forms.View.Details;
            this.lvScraps.SelectedIndexChanged += new System.EventHandler(this.lvScraps_SelectedIndexChanged);
            // 
            // colScrapID
            // 
            this.colScrapID.Text = "ID";
            this.colScrapID.Width = 0;
            // 
            // colScrap
            // 
            this.colScrap.Text = "Scrap";
            this.colScrap.Width = 150;
            // 
            // colScrapDate
            // 
            this.colScrapDate.Text = "Date";
            this.colScrapDate.Width = 100;
            // 
            // tbDetails
            // 
            this.tbDetails.Location = new System.Drawing.Point(384, 158);
            this.tbDetails.Multiline = true;
            this.tbDetails.Name = "tbDetails";
            this.tbDetails.ReadOnly = true;
            this.tbDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbDetails.Size = new System.Drawing.Size(260, 172);
            this.tbDetails.TabIndex = 4;
            // 
            // lblPlateCount
            // 
            this.lblPlateCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPlateCount.AutoSize = true;
            this.lblPlateCount.Location = new System.Drawing.Point(12, 341);
            this.lblPlateCount.Name = "lblPlateCount";
            this.lblPlateCount.Size = new System.Drawing.Size(49, 13);
            this.lblPlateCount.TabIndex = 5;
            this.lblPlateCount.Text = "0 plate(s)";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(384, 336);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(100, 23);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteSelected.Location = new System.Drawing.Point(490, 336);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(154, 23);
            this.btnDeleteSelected.TabIndex = 7;
            this.btnDeleteSelected.Text = "Delete Selected";
            this.btnDeleteSelected.UseVisualStyleBackColor = true;
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // FormPlateManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 371);
            this.Controls.Add(this.lblPlates);
            this.Controls.Add(this.lvPlates);
            this.Controls.Add(this.lblScraps);
            this.Controls.Add(this.lvScraps);
            this.Controls.Add(this.tbDetails);
            this.Controls.Add(this.lblPlateCount);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnDeleteSelected);
            this.MinimumSize = new System.Drawing.Size(672, 300);
            this.Name = "FormPlateManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Plate Manager";
            this.Load += new System.EventHandler(this.FormPlateManager_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
