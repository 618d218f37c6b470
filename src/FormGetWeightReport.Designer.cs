namespace TalnoLor
{
    partial class FormGetWeightReport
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnCopyTable = new System.Windows.Forms.Button();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.ColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColMaterial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLCG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTCG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVCG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblVCG = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblTCG = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblLCG = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblWeight = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(1006, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // btnCopyTable
            // 
            this.btnCopyTable.Location = new System.Drawing.Point(1090, 562);
            this.btnCopyTable.Name = "btnCopyTable";
            this.btnCopyTable.Size = new System.Drawing.Size(80, 23);
            this.btnCopyTable.TabIndex = 6;
            this.btnCopyTable.Text = "Copy Table";
            this.btnCopyTable.UseVisualStyleBackColor = true;
            this.btnCopyTable.Click += new System.EventHandler(this.btnCopyTable_Click);
            // 
            // dgv
            // 
            this.dgv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColType,
            this.ColMaterial,
            this.colWeight,
            this.colLCG,
            this.colTCG,
            this.colVCG});
            this.dgv.Location = new System.Drawing.Point(22, 108);
            this.dgv.Name = "dgv";
            this.dgv.Size = new System.Drawing.Size(1148, 448);
            this.dgv.TabIndex = 5;
            this.dgv.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgv_SortCompare);
            // 
            // ColType
            // 
            this.ColType.HeaderText = "PartID";
            this.ColType.Name = "ColType";
            this.ColType.Width = 250;
            // 
            // ColMaterial
            // 
            this.ColMaterial.HeaderText = "Material";
            this.ColMaterial.Name = "ColMaterial";
            this.ColMaterial.Width = 200;
            // 
            // colWeight
            // 
            this.colWeight.HeaderText = "Weight (Kg)";
            this.colWeight.Name = "colWeight";
            this.colWeight.Width = 200;
            // 
            // colLCG
            // 
            this.colLCG.HeaderText = "LCG (m)";
            this.colLCG.Name = "colLCG";
            this.colLCG.Width = 150;
            // 
            // colTCG
            // 
            this.colTCG.HeaderText = "TCG (m)";
            this.colTCG.Name = "colTCG";
            this.colTCG.Width = 150;
            // 
            // colVCG
            // 
            this.colVCG.HeaderText = "VCG (m)";
            this.colVCG.Name = "colVCG";
            this.colVCG.Width = 150;
            // 
            // lblProjectName
            // 
            this.lblProjectName.AutoSize = true;
            this.lblProjectName.BackColor = System.Drawing.Color.Transparent;
            this.lblProjectName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProjectName.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblProjectName.Location = new System.Drawing.Point(38, 32);
            this.lblProjectName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(20, 26);
            this.lblProjectName.TabIndex = 15;
            this.lblProjectName.Text = "-";
            this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblVCG);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lblTCG);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lblLCG);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblWeight);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(22, 575);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(655, 72);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Total";
            // 
            // lblVCG
            // 
            this.lblVCG.AutoSize = true;
            this.lblVCG.Location = new System.Drawing.Point(497, 32);
            this.lblVCG.Name = "lblVCG";
            this.lblVCG.Size = new System.Drawing.Size(10, 13);
            this.lblVCG.TabIndex = 7;
            this.lblVCG.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(454, 32);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(38, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "VCG : ";
            // 
            // lblTCG
            // 
            this.lblTCG.AutoSize = true;
            this.lblTCG.Location = new System.Drawing.Point(363, 32);
            this.lblTCG.Name = "lblTCG";
            this.lblTCG.Size = new System.Drawing.Size(10, 13);
            this.lblTCG.TabIndex = 5;
            this.lblTCG.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(320, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "TCG : ";
            // 
            // lblLCG
            // 
            this.lblLCG.AutoSize = true;
            this.lblLCG.Location = new System.Drawing.Point(235, 32);
            this.lblLCG.Name = "lblLCG";
            this.lblLCG.Size = new System.Drawing.Size(10, 13);
            this.lblLCG.TabIndex = 3;
            this.lblLCG.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(192, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "LCG : ";
            // 
            // lblWeight
            // 
            this.lblWeight.AutoSize = true;
            this.lblWeight.Location = new System.Drawing.Point(96, 32);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(10, 13);
            this.lblWeight.TabIndex = 1;
            this.lblWeight.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Weight (Kg) : ";
            // 
            // FormGetWeightReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1182, 659);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblProjectName);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCopyTable);
            this.Controls.Add(this.dgv);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetWeightReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Weight Report";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormGetWeightReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnCopyTable;
        private System.Windows.Forms.DataGridView dgv;
        public System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblVCG;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblTCG;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblLCG;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColMaterial;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLCG;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTCG;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVCG;
    }
}
