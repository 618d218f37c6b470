namespace TalnoLor
{
    partial class FormEditProject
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
            this.label1 = new System.Windows.Forms.Label();
            this.tbProjectname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbShipyard = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbLength = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBeam = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbDraught = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbMastori = new System.Windows.Forms.TextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dgvFrames = new System.Windows.Forms.DataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFrames)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Project Name :";
            // 
            // tbProjectname
            // 
            this.tbProjectname.Location = new System.Drawing.Point(105, 15);
            this.tbProjectname.Name = "tbProjectname";
            this.tbProjectname.Size = new System.Drawing.Size(167, 20);
            this.tbProjectname.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Shipyard :";
            // 
            // tbShipyard
            // 
            this.tbShipyard.Location = new System.Drawing.Point(105, 41);
            this.tbShipyard.Name = "tbShipyard";
            this.tbShipyard.Size = new System.Drawing.Size(167, 20);
            this.tbShipyard.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 70);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Length :";
            // 
            // tbLength
            // 
            this.tbLength.Location = new System.Drawing.Point(105, 67);
            this.tbLength.Name = "tbLength";
            this.tbLength.Size = new System.Drawing.Size(167, 20);
            this.tbLength.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Beam :";
            // 
            // tbBeam
            // 
            this.tbBeam.Location = new System.Drawing.Point(105, 93);
            this.tbBeam.Name = "tbBeam";
            this.tbBeam.Size = new System.Drawing.Size(167, 20);
            this.tbBeam.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 122);
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "Draught :";
            // 
            // tbDraught
            // 
            this.tbDraught.Location = new System.Drawing.Point(105, 119);
            this.tbDraught.Name = "tbDraught";
            this.tbDraught.Size = new System.Drawing.Size(167, 20);
            this.tbDraught.TabIndex = 9;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 148);
            this.label7.Name = "label7";
            this.label7.TabIndex = 10;
            this.label7.Text = "Midship (mm) :";
            // 
            // tbMastori
            // 
            this.tbMastori.Location = new System.Drawing.Point(105, 145);
            this.tbMastori.Name = "tbMastori";
            this.tbMastori.Size = new System.Drawing.Size(167, 20);
            this.tbMastori.TabIndex = 11;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(116, 177);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 25);
            this.btnUpdate.TabIndex = 12;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(197, 177);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dgvFrames
            // 
            this.dgvFrames.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colNumber, this.colPosition });
            this.dgvFrames.Location = new System.Drawing.Point(285, 15);
            this.dgvFrames.Name = "dgvFrames";
            this.dgvFrames.RowHeadersVisible = false;
            this.dgvFrames.Size = new System.Drawing.Size(205, 187);
            this.dgvFrames.TabIndex = 14;
            // 
            // colNumber
            // 
            this.colNumber.HeaderText = "Frame No";
            this.colNumber.Name = "colNumber";
            this.colNumber.Width = 80;
            // 
            // colPosition
            // 
            this.colPosition.HeaderText = "Position (mm)";
            this.colPosition.Name = "colPosition";
            this.colPosition.Width = 100;
            // 
            // FormEditProject
            // 
            this.AcceptButton = this.btnUpdate;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 214);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbProjectname);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbShipyard);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbLength);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbBeam);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbDraught);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbMastori);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgvFrames);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditProject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Project";
            this.Load += new System.EventHandler(this.FormEditProject_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFrames)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbProjectname;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbShipyard;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbLength;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBeam;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbDraught;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbMastori;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridView dgvFrames;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPosition;
    }
}
