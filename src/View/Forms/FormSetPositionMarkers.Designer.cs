namespace TalnoLor
{
    partial class FormSetPositionMarkers
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblZ;
        private System.Windows.Forms.Label lblPositions;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Label lblPartCount;
        private System.Windows.Forms.TextBox tbXPos;
        private System.Windows.Forms.TextBox tbYPos;
        private System.Windows.Forms.TextBox tbZPos;
        private System.Windows.Forms.ComboBox cbXFormat;
        private System.Windows.Forms.ComboBox cbYFormat;
        private System.Windows.Forms.ComboBox cbZFormat;
        private System.Windows.Forms.CheckBox cbXDirArrow;
        private System.Windows.Forms.CheckBox cbYDirArrow;
        private System.Windows.Forms.CheckBox cbZDirArrow;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;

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
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblZ = new System.Windows.Forms.Label();
            this.lblPositions = new System.Windows.Forms.Label();
            this.lblFormat = new System.Windows.Forms.Label();
            this.lblPartCount = new System.Windows.Forms.Label();
            this.tbXPos = new System.Windows.Forms.TextBox();
            this.tbYPos = new System.Windows.Forms.TextBox();
            this.tbZPos = new System.Windows.Forms.TextBox();
            this.cbXFormat = new System.Windows.Forms.ComboBox();
            this.cbYFormat = new System.Windows.Forms.ComboBox();
            this.cbZFormat = new System.Windows.Forms.ComboBox();
            this.cbXDirArrow = new System.Windows.Forms.CheckBox();
            this.cbYDirArrow = new System.Windows.Forms.CheckBox();
            this.cbZDirArrow = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPositions
            // 
            this.lblPositions.AutoSize = true;
            this.lblPositions.Location = new System.Drawing.Point(40, 12);
            this.lblPositions.Name = "lblPositions";
            this.lblPositions.Size = new System.Drawing.Size(150, 13);
            this.lblPositions.TabIndex = 0;
            this.lblPositions.Text = "Positions (mm, comma separated)";
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Location = new System.Drawing.Point(262, 12);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(39, 13);
            this.lblFormat.TabIndex = 1;
            this.lblFormat.Text = "Format";
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(12, 37);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(17, 13);
            this.lblX.TabIndex = 2;
            this.lblX.Text = "X:";
            // 
            // tbXPos
            // 
            this.tbXPos.Location = new System.Drawing.Point(40, 34);
            this.tbXPos.Name = "tbXPos";
            this.tbXPos.Size = new System.Drawing.Size(214, 20);
            this.tbXPos.TabIndex = 3;
            // 
            // cbXFormat
            // 
            this.cbXFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbXFormat.FormattingEnabled = true;
            this.cbXFormat.Items.AddRange(new object[] {
            "X",
            "FR"});
            this.cbXFormat.Location = new System.Drawing.Point(262, 33);
            this.cbXFormat.Name = "cbXFormat";
            this.cbXFormat.Size = new System.Drawing.Size(55, 21);
            this.cbXFormat.TabIndex = 4;
            // 
            // cbXDirArrow
            // 
            this.cbXDirArrow.AutoSize = true;
            this.cbXDirArrow.Location = new System.Drawing.Point(325, 36);
            this.cbXDirArrow.Name = "cbXDirArrow";
            this.cbXDirArrow.Size = new System.Drawing.Size(98, 17);
            this.cbXDirArrow.TabIndex = 5;
            this.cbXDirArrow.Text = "Direction Arrow";
            this.cbXDirArrow.UseVisualStyleBackColor = true;
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(12, 65);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(17, 13);
            this.lblY.TabIndex = 6;
            this.lblY.Text = "Y:";
            // 
            // tbYPos
            // 
            this.tbYPos.Location = new System.Drawing.Point(40, 62);
            this.tbYPos.Name = "tbYPos";
            this.tbYPos.Size = new System.Drawing.Size(214, 20);
            this.tbYPos.TabIndex = 7;
            // 
            // cbYFormat
            // 
            this.cbYFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbYFormat.FormattingEnabled = true;
            this.cbYFormat.Items.AddRange(new object[] {
            "Y",
            "CL"});
            this.cbYFormat.Location = new System.Drawing.Point(262, 61);
            this.cbYFormat.Name = "cbYFormat";
            this.cbYFormat.Size = new System.Drawing.Size(55, 21);
            this.cbYFormat.TabIndex = 8;
            // 
            // cbYDirArrow
            // 
            this.cbYDirArrow.AutoSize = true;
            this.cbYDirArrow.Location = new System.Drawing.Point(325, 64);
            this.cbYDirArrow.Name = "cbYDirArrow";
            this.cbYDirArrow.Size = new System.Drawing.Size(98, 17);
            this.cbYDirArrow.TabIndex = 9;
            this.cbYDirArrow.Text = "Direction Arrow";
            this.cbYDirArrow.UseVisualStyleBackColor = true;
            // 
            // lblZ
            // 
            this.lblZ.AutoSize = true;
            this.lblZ.Location = new System.Drawing.Point(12, 93);
            this.lblZ.Name = "lblZ";
            this.lblZ.Size = new System.Drawing.Size(17, 13);
            this.lblZ.TabIndex = 10;
            this.lblZ.Text = "Z:";
            // 
            // tbZPos
            // 
            this.tbZPos.Location = new System.Drawing.Point(40, 90);
            this.tbZPos.Name = "tbZPos";
            this.tbZPos.Size = new System.Drawing.Size(214, 20);
            this.tbZPos.TabIndex = 11;
            // 
            // cbZFormat
            // 
            this.cbZFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbZFormat.FormattingEnabled = true;
            this.cbZFormat.Items.AddRange(new object[] {
            "Z",
            "BS"});
            this.cbZFormat.Location = new System.Drawing.Point(262, 89);
            this.cbZFormat.Name = "cbZFormat";
            this.cbZFormat.Size = new System.Drawing.Size(55, 21);
            this.cbZFormat.TabIndex = 12;
            // 
            // cbZDirArrow
            // 
            this.cbZDirArrow.AutoSize = true;
            this.cbZDirArrow.Location = new System.Drawing.Point(325, 92);
            this.cbZDirArrow.Name = "cbZDirArrow";
            this.cbZDirArrow.Size = new System.Drawing.Size(98, 17);
            this.cbZDirArrow.TabIndex = 13;
            this.cbZDirArrow.Text = "Direction Arrow";
            this.cbZDirArrow.UseVisualStyleBackColor = true;
            // 
            // lblPartCount
            // 
            this.lblPartCount.AutoSize = true;
            this.lblPartCount.Location = new System.Drawing.Point(12, 127);
            this.lblPartCount.Name = "lblPartCount";
            this.lblPartCount.Size = new System.Drawing.Size(90, 13);
            this.lblPartCount.TabIndex = 14;
            this.lblPartCount.Text = "0 part(s) selected";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(262, 122);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 23);
            this.btnApply.TabIndex = 15;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(348, 122);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSetPositionMarkers
            // 
            this.AcceptButton = this.btnApply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(440, 157);
            this.Controls.Add(this.lblPositions);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.tbXPos);
            this.Controls.Add(this.cbXFormat);
            this.Controls.Add(this.cbXDirArrow);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.tbYPos);
            this.Controls.Add(this.cbYFormat);
            this.Controls.Add(this.cbYDirArrow);
            this.Controls.Add(this.lblZ);
            this.Controls.Add(this.tbZPos);
            this.Controls.Add(this.cbZFormat);
            this.Controls.Add(this.cbZDirArrow);
            this.Controls.Add(this.lblPartCount);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormSetPositionMarkers";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Set Position Markers";
            this.Load += new System.EventHandler(this.FormSetPositionMarkers_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
