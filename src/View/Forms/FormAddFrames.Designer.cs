namespace TalnoLor
{
    partial class FormAddFrames
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnType1;
        private System.Windows.Forms.Button btnType2;
        private System.Windows.Forms.Button btnType4;
        private System.Windows.Forms.Button btnType5;
        private System.Windows.Forms.Button btnType6;
        private System.Windows.Forms.Button btnNSurfaceOpen;
        private System.Windows.Forms.Button btnNSurfaceClosed;
        private System.Windows.Forms.Button btnBulkhead;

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
            this.btnType1 = new System.Windows.Forms.Button();
            this.btnType2 = new System.Windows.Forms.Button();
            this.btnType4 = new System.Windows.Forms.Button();
            this.btnType5 = new System.Windows.Forms.Button();
            this.btnType6 = new System.Windows.Forms.Button();
            this.btnNSurfaceOpen = new System.Windows.Forms.Button();
            this.btnNSurfaceClosed = new System.Windows.Forms.Button();
            this.btnBulkhead = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnType1
            // 
            this.btnType1.Location = new System.Drawing.Point(12, 12);
            this.btnType1.Name = "btnType1";
            this.btnType1.Size = new System.Drawing.Size(230, 26);
            this.btnType1.TabIndex = 0;
            this.btnType1.Text = "Type 1 Frame";
            this.btnType1.UseVisualStyleBackColor = true;
            this.btnType1.Click += new System.EventHandler(this.btnType1_Click);
            // 
            // btnType2
            // 
            this.btnType2.Location = new System.Drawing.Point(12, 44);
            this.btnType2.Name = "btnType2";
            this.btnType2.Size = new System.Drawing.Size(230, 26);
            this.btnType2.TabIndex = 1;
            this.btnType2.Text = "Type 2 Frame";
            this.btnType2.UseVisualStyleBackColor = true;
            this.btnType2.Click += new System.EventHandler(this.btnType2_Click);
            // 
            // btnType4
            // 
            this.btnType4.Location = new System.Drawing.Point(12, 76);
            this.btnType4.Name = "btnType4";
            this.btnType4.Size = new System.Drawing.Size(230, 26);
            this.btnType4.TabIndex = 2;
            this.btnType4.Text = "Type 4 Frame";
            this.btnType4.UseVisualStyleBackColor = true;
            this.btnType4.Click += new System.EventHandler(this.btnType4_Click);
            // 
            // btnType5
            // 
            this.btnType5.Location = new System.Drawing.Point(12, 108);
            this.btnType5.Name = "btnType5";
            this.btnType5.Size = new System.Drawing.Size(230, 26);
            this.btnType5.TabIndex = 3;
            this.btnType5.Text = "Type 5 Frame";
            this.btnType5.UseVisualStyleBackColor = true;
            this.btnType5.Click += new System.EventHandler(this.btnType5_Click);
            // 
            // btnType6
            // 
            this.btnType6.Location = new System.Drawing.Point(12, 140);
            this.btnType6.Name = "btnType6";
            this.btnType6.Size = new System.Drawing.Size(230, 26);
            this.btnType6.TabIndex = 4;
            this.btnType6.Text = "Type 6 Frame";
            this.btnType6.UseVisualStyleBackColor = true;
            this.btnType6.Click += new System.EventHandler(this.btnType6_Click);
            // 
            // btnNSurfaceOpen
            // 
            this.btnNSurfaceOpen.Location = new System.Drawing.Point(12, 172);
            this.btnNSurfaceOpen.Name = "btnNSurfaceOpen";
            this.btnNSurfaceOpen.Size = new System.Drawing.Size(230, 26);
            this.btnNSurfaceOpen.TabIndex = 5;
            this.btnNSurfaceOpen.Text = "N-Surface Open Frame";
            this.btnNSurfaceOpen.UseVisualStyleBackColor = true;
            this.btnNSurfaceOpen.Click += new System.EventHandler(this.btnNSurfaceOpen_Click);
            // 
            // btnNSurfaceClosed
            // 
            this.btnNSurfaceClosed.Location = new System.Drawing.Point(12, 204);
            this.btnNSurfaceClosed.Name = "btnNSurfaceClosed";
            this.btnNSurfaceClosed.Size = new System.Drawing.Size(230, 26);
            this.btnNSurfaceClosed.TabIndex = 6;
            this.btnNSurfaceClosed.Text = "N-Surface Closed Frame";
            this.btnNSurfaceClosed.UseVisualStyleBackColor = true;
            this.btnNSurfaceClosed.Click += new System.EventHandler(this.btnNSurfaceClosed_Click);
            // 
            // btnBulkhead
            // 
            this.btnBulkhead.Location = new System.Drawing.Point(12, 236);
            this.btnBulkhead.Name = "btnBulkhead";
            this.btnBulkhead.Size = new System.Drawing.Size(230, 26);
            this.btnBulkhead.TabIndex = 7;
            this.btnBulkhead.Text = "Bulkhead";
            this.btnBulkhead.UseVisualStyleBackColor = true;
            this.btnBulkhead.Click += new System.EventHandler(this.btnBulkhead_Click);
            // 
            // FormAddFrames
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 274);
            this.Controls.Add(this.btnType1);
            this.Controls.Add(this.btnType2);
            this.Controls.Add(this.btnType4);
            this.Controls.Add(this.btnType5);
            this.Controls.Add(this.btnType6);
            this.Controls.Add(this.btnNSurfaceOpen);
            this.Controls.Add(this.btnNSurfaceClosed);
            this.Controls.Add(this.btnBulkhead);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormAddFrames";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Add Frames";
            this.Load += new System.EventHandler(this.FormAddFrames_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
