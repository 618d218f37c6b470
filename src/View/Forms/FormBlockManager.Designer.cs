namespace TalnoLor
{
    partial class FormBlockManager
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
            this.lblActiveBlock = new System.Windows.Forms.Label();
            this.lblActiveBlockValue = new System.Windows.Forms.Label();
            this.lbBlocks = new System.Windows.Forms.ListBox();
            this.lblBlockName = new System.Windows.Forms.Label();
            this.tbBlockName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSetActive = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Location = new System.Drawing.Point(12, 12);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(46, 13);
            this.lblProject.TabIndex = 0;
            this.lblProject.Text = "Project :";
            // 
            // lblProjectValue
            // 
            this.lblProjectValue.AutoSize = true;
            this.lblProjectValue.Location = new System.Drawing.Point(90, 12);
            this.lblProjectValue.Name = "lblProjectValue";
            this.lblProjectValue.Size = new System.Drawing.Size(10, 13);
            this.lblProjectValue.TabIndex = 1;
            this.lblProjectValue.Text = "-";
            // 
            // lblActiveBlock
            // 
            this.lblActiveBlock.AutoSize = true;
            this.lblActiveBlock.Location = new System.Drawing.Point(12, 32);
            this.lblActiveBlock.Name = "lblActiveBlock";
            this.lblActiveBlock.Size = new System.Drawing.Size(73, 13);
            this.lblActiveBlock.TabIndex = 2;
            this.lblActiveBlock.Text = "Active Block :";
            // 
            // lblActiveBlockValue
            // 
            this.lblActiveBlockValue.AutoSize = true;
            this.lblActiveBlockValue.Location = new System.Drawing.Point(90, 32);
            this.lblActiveBlockValue.Name = "lblActiveBlockValue";
            this.lblActiveBlockValue.Size = new System.Drawing.Size(68, 13);
            this.lblActiveBlockValue.TabIndex = 3;
            this.lblActiveBlockValue.Text = "Not Selected";
            // 
            // lbBlocks
            // 
            this.lbBlocks.FormattingEnabled = true;
            this.lbBlocks.Location = new System.Drawing.Point(12, 55);
            this.lbBlocks.Name = "lbBlocks";
            this.lbBlocks.Size = new System.Drawing.Size(180, 186);
            this.lbBlocks.TabIndex = 4;
            this.lbBlocks.DoubleClick += new System.EventHandler(this.lbBlocks_DoubleClick);
            // 
            // lblBlockName
            // 
            this.lblBlockName.AutoSize = true;
            this.lblBlockName.Location = new System.Drawing.Point(205, 55);
            this.lblBlockName.Name = "lblBlockName";
            this.lblBlockName.Size = new System.Drawing.Size(65, 13);
            this.lblBlockName.TabIndex = 5;
            this.lblBlockName.Text = "Block Name";
            // 
            // tbBlockName
            // 
            this.tbBlockName.Location = new System.Drawing.Point(205, 72);
            this.tbBlockName.Name = "tbBlockName";
            this.tbBlockName.Size = new System.Drawing.Size(110, 20);
            this.tbBlockName.TabIndex = 6;
            this.tbBlockName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbBlockName_KeyDown);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(205, 98);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(110, 25);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "Add Block";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(205, 140);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(110, 25);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "Delete Block";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSetActive
            // 
            this.btnSetActive.Location = new System.Drawing.Point(205, 216);
            this.btnSetActive.Name = "btnSetActive";
            this.btnSetActive.Size = new System.Drawing.Size(110, 25);
            this.btnSetActive.TabIndex = 9;
            this.btnSetActive.Text = "Set Active Block";
            this.btnSetActive.UseVisualStyleBackColor = true;
            this.btnSetActive.Click += new System.EventHandler(this.btnSetActive_Click);
            // 
            // FormBlockManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 254);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.lblProjectValue);
            this.Controls.Add(this.lblActiveBlock);
            this.Controls.Add(this.lblActiveBlockValue);
            this.Controls.Add(this.lbBlocks);
            this.Controls.Add(this.lblBlockName);
            this.Controls.Add(this.tbBlockName);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSetActive);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBlockManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Block Manager";
            this.Load += new System.EventHandler(this.FormBlockManager_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label lblProjectValue;
        private System.Windows.Forms.Label lblActiveBlock;
        private System.Windows.Forms.Label lblActiveBlockValue;
        private System.Windows.Forms.ListBox lbBlocks;
        private System.Windows.Forms.Label lblBlockName;
        private System.Windows.Forms.TextBox tbBlockName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSetActive;
    }
}
