/*
 * A yes/no prompt with a "Do it for all" checkbox. It leaves its answer in two static fields, so
 * the caller reads clickedBtn and cbState after the dialog closes.
 */
using System;

using System.Windows.Forms;

namespace TalnoLor
{
    public class FormMsgBoxCheckbox : Form
    {

        /// <summary>
        /// These fields are static, so their values outlive each instance: closing the window
        /// without pressing a button leaves the previous answer in place.
        /// </summary>
        internal static bool cbState = false;
        internal static string clickedBtn = "No";

        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.CheckBox cbForAll;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private System.ComponentModel.IContainer components = null;

        public FormMsgBoxCheckbox()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// Both button handlers copy the checkbox state before closing, so the recorded answer and
        /// cbState come from the same moment.
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e)
        {
            cbState = cbForAll.Checked;
            clickedBtn = "Yes";
            this.Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            cbState = cbForAll.Checked;
            clickedBtn = "No";
            this.Close();
        }

        /// <summary>
        /// This handler sees keys first because KeyPreview is set in InitializeComponent. D toggles
        /// the checkbox, and Return acts as a click on Yes.
        /// </summary>
        private void FormMsgBoxCheckbox_KeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyCode)
            {
                case System.Windows.Forms.Keys.D:
                    if (cbForAll.Checked)
                        cbForAll.Checked = false;
                    else
                        cbForAll.Checked = true;
                    break;
                case Keys.Return:
                    btnYes.PerformClick();
                    break;
                default:
                    break;

            }
        }

        private void FormMsgBoxCheckbox_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblQuestion = new System.Windows.Forms.Label();
            this.cbForAll = new System.Windows.Forms.CheckBox();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.AutoSize = true;
            this.lblQuestion.Location = new System.Drawing.Point(13, 13);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(243, 13);
            this.lblQuestion.TabIndex = 0;
            this.lblQuestion.Text = "Do you want to remove the object from database?";
            // 
            // cbForAll
            // 
            this.cbForAll.AutoSize = true;
            this.cbForAll.Location = new System.Drawing.Point(16, 43);
            this.cbForAll.Name = "cbForAll";
            this.cbForAll.Size = new System.Drawing.Size(76, 17);
            this.cbForAll.TabIndex = 1;
            this.cbForAll.Text = "Do it for all";
            this.cbForAll.UseVisualStyleBackColor = true;
            // 
            // btnYes
            // 
            this.btnYes.Location = new System.Drawing.Point(12, 79);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.Location = new System.Drawing.Point(93, 79);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 3;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // FormMsgBoxCheckbox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 114);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.cbForAll);
            this.Controls.Add(this.lblQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMsgBoxCheckbox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TalnoLor";
            this.Load += new System.EventHandler(this.FormMsgBoxCheckbox_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMsgBoxCheckbox_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
