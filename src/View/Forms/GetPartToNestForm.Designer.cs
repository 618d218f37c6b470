namespace TalnoLor
{
    partial class GetPartToNestForm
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
            this.lblProject = new System.Windows.Forms.Label();
            this.lblProjectValue = new System.Windows.Forms.Label();
            this.lblFilter = new System.Windows.Forms.Label();
            this.tbFilter = new System.Windows.Forms.TextBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lvParts = new System.Windows.Forms.ListView();
            this.chPartID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chBlock = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chThickness = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chMaterial = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chPartType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lblCount = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Location = new System.Drawing.Point(12, 12);
            this.lblProject.Name = "lblProject";
            this.lblProject.TabIndex = 0;
            this.lblProject.Text = "Project :";
            // 
            // lblProjectValue
            // 
            this.lblProjectValue.AutoSize = true;
            this.lblProjectValue.Location = new System.Drawing.Point(70, 12);
            this.lblProjectValue.Name = "lblProjectValue";
            this.lblProjectValue.TabIndex = 1;
            this.lblProjectValue.Text = "-";
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(12, 38);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.TabIndex = 2;
            this.lblFilter.Text = "Filter :";
            // 
            // tbFilter
            // 
            this.tbFilter.Location = new System.Drawing.Point(70, 35);
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Size = new System.Drawing.Size(200, 20);
            this.tbFilter.TabIndex = 3;
            this.tbFilter.TextChanged += new System.EventHandler(this.tbFilter_TextChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(276, 33);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 4;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lvParts
            // 
            this.lvParts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chPartID,
            this.chBlock,
            this.chType,
            this.chThickness,
            this.chMaterial,
            this.chPartType});
            this.lvParts.FullRowSelect = true;
            this.lvParts.GridLines = true;
            this.lvParts.HideSelection = false;
            this.lvParts.UseCompatibleStateImageBehavior = false;
            this.lvParts.View = System.Windows.Forms.View.Details;
            this.lvParts.Location = new System.Drawing.Point(12, 62);
            this.lvParts.Name = "lvParts";
            this.lvParts.Size = new System.Drawing.Size(520, 300);
            this.lvParts.TabIndex = 5;
            // 
            // chPartID
            // 
            this.chPartID.Text = "Part ID";
            this.chPartID.Width = 130;
            // 
            // chBlock
            // 
            this.chBlock.Text = "Block";
            this.chBlock.Width = 60;
            // 
            // chType
            // 
            this.chType.Text = "Type";
            this.chType.Width = 90;
            // 
            // chThickness
            // 
            this.chThickness.Text = "Thickness";
            this.chThickness.Width = 65;
            // 
            // chMaterial
            // 
            this.chMaterial.Text = "Material";
            this.chMaterial.Width = 80;
            // 
            // chPartType
            // 
            this.chPartType.Text = "Part Type";
            this.chPartType.Width = 75;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(12, 372);
            this.lblCount.Name = "lblCount";
            this.lblCount.TabIndex = 6;
            this.lblCount.Text = "0 part(s)";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(432, 368);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 25);
            this.button1.TabIndex = 7;
            this.button1.Text = "Get 2D";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // GetPartToNestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 405);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.lblProjectValue);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.tbFilter);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lvParts);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetPartToNestForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Get Part 2Ds";
            this.Load += new System.EventHandler(this.GetPartToNestForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label lblProjectValue;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox tbFilter;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ListView lvParts;
        private System.Windows.Forms.ColumnHeader chPartID;
        private System.Windows.Forms.ColumnHeader chBlock;
        private System.Windows.Forms.ColumnHeader chType;
        private System.Windows.Forms.ColumnHeader chThickness;
        private System.Windows.Forms.ColumnHeader chMaterial;
        private System.Windows.Forms.ColumnHeader chPartType;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Button button1;
    }
}
