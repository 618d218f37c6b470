/*
 * Saves one feedback row from the message box and an optional e-mail address, together with the
 * company ID, licence duration and current time taken from csDbConfig. A missing message or a
 * malformed address stops the send with a prompt. A database failure is logged and keeps the
 * dialog open with the typed text intact. Only a successful save thanks the user and closes the
 * dialog.
 */
using System;
using System.Windows.Forms;
using TalnoLor.Logic.Handlers;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Feedback dialog (nsFeedback): stores the user's e-mail and message as an nsFeedback record of the company.
    /// </summary>
    public partial class FormFeedback : Form
    {
        public FormFeedback()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbMessage.Text))
            {
                csLogger.showMB("Please enter your message!");
                return;
            }

            string email = tbEmail.Text.Trim();
            // An empty address is accepted. A non-empty one only has to contain "@", so "a@"
            // passes.
            if (email != "" && !email.Contains("@"))
            {
                csLogger.showMB("Please enter a valid e-mail address!");
                return;
            }

            try
            {
                // A short-lived context is opened for this single insert and disposed after
                // SaveChanges.
                using (steelerEntities db = new steelerEntities())
                {
                    db.nsFeedback.Add(new nsFeedback
                    {
                        Email = email,
                        Message = tbMessage.Text,
                        CompanyID = csDbConfig.companyCodeID,
                        LicenseDuration = csDbConfig.licenseDuration,
                        CreateDate = DateTime.Now
                    });
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to send the feedback!\n" + ex.Message);
                // Returning here skips the thank-you message and Close, so the user can try again.
                return;
            }

            csLogger.showMB("Thank you for your feedback!");
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
