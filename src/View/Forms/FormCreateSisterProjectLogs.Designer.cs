namespace TalnoLor.View.Forms
{
    partial class FormCreateSisterProjectLogs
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
            this.lblInfo = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.tbLogs = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Location = new System.Drawing.Point(12, 12);
            this.lblProject.Name = "lblProject";
            this.lblProject.TabIndex = 0;
            this.lblProject.Text = "Sister Project :";
            // 
            // lblProjectValue
            // 
            this.lblProjectValue.AutoSize = true;
            this.lblProjectValue.Location = new System.Drawing.Point(100, 12);
            this.lblProjectValue.Name = "lblProjectValue";
            this.lblProjectValue.TabIndex = 1;
            this.lblProjectValue.Text = "-";
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(12, 36);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TabIndex = 2;
            this.lblInfo.Text = "-";
            // 
            // pbProgress
            // 
            this.pbProgress.MarqueeAnimationSpeed = 30;
            this.pbProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbProgress.Location = new System.Drawing.Point(12, 56);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(400, 15);
            this.pbProgress.TabIndex = 3;
            // 
            // tbLogs
            // 
            this.tbLogs.Multiline = true;
            this.tbLogs.ReadOnly = true;
            this.tbLogs.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLogs.Location = new System.Drawing.Point(12, 80);
            this.tbLogs.Name = "tbLogs";
            this.tbLogs.Size = new System.Drawing.Size(400, 160);
            this.tbLogs.TabIndex = 4;
            // 
            // FormCreateSisterProjectLogs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 252);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.lblProjectValue);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.tbLogs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.TopMost = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCreateSisterProjectLogs";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Creating Sister Project";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label lblProjectValue;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.TextBox tbLogs;
    }
}
