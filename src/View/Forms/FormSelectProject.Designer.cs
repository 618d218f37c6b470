namespace TalnoLor
{
    partial class FormSelectProject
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
            this.lvProjects = new System.Windows.Forms.ListView();
            this.chProject = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chShipyard = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chCreateDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblActiveProject
            // 
            this.lblActiveProject.AutoSize = true;
            this.lblActiveProject.Location = new System.Drawing.Point(12, 12);
            this.lblActiveProject.Name = "lblActiveProject";
            this.lblActiveProject.Size = new System.Drawing.Size(79, 13);
            this.lblActiveProject.TabIndex = 0;
            this.lblActiveProject.Text = "Active Project :";
            // 
            // lblActiveProjectValue
            // 
            this.lblActiveProjectValue.AutoSize = true;
            this.lblActiveProjectValue.Location = new System.Drawing.Point(97, 12);
            this.lblActiveProjectValue.Name = "lblActiveProjectValue";
            this.lblActiveProjectValue.Size = new System.Drawing.Size(68, 13);
            this.lblActiveProjectValue.TabIndex = 1;
            this.lblActiveProjectValue.Text = "Not Selected";
            // 
            // lvProjects
            // 
            this.lvProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chProject,
            this.chShipyard,
            this.chCreateDate});
            this.lvProjects.FullRowSelect = true;
            this.lvProjects.GridLines = true;
            this.lvProjects.HideSelection = false;
            this.lvProjects.Location = new System.Drawing.Point(12, 35);
            this.lvProjects.MultiSelect = false;
            this.lvProjects.Name = "lvProjects";
            this.lvProjects.Size = new System.Drawing.Size(360, 250);
            this.lvProjects.TabIndex = 2;
            this.lvProjects.UseCompatibleStateImageBehavior = false;
            this.lvProjects.View = System.Windows.Forms.View.Details;
            this.lvProjects.DoubleClick += new System.EventHandler(this.lvProjects_DoubleClick);
            // 
            // chProject
            // 
            this.chProject.Text = "Project";
            this.chProject.Width = 150;
            // 
            // chShipyard
            // 
            this.chShipyard.Text = "Shipyard";
            this.chShipyard.Width = 110;
            // 
            // chCreateDate
            // 
            this.chCreateDate.Text = "Created";
            this.chCreateDate.Width = 80;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(216, 295);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 25);
            this.btnSelect.TabIndex = 3;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSelectProject
            // 
            this.AcceptButton = this.btnSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 331);
            this.Controls.Add(this.lblActiveProject);
            this.Controls.Add(this.lblActiveProjectValue);
            this.Controls.Add(this.lvProjects);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectProject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Project";
            this.Load += new System.EventHandler(this.FormSelectProject_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblActiveProject;
        private System.Windows.Forms.Label lblActiveProjectValue;
        private System.Windows.Forms.ListView lvProjects;
        private System.Windows.Forms.ColumnHeader chProject;
        private System.Windows.Forms.ColumnHeader chShipyard;
        private System.Windows.Forms.ColumnHeader chCreateDate;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnCancel;
    }
}
