// Stand-in for the QLicense licensing library, written from TalnoLor's calls.
// It always answers that a licence is invalid: ValidateLicense never returns true.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace QLicense.Windows.Controls
{
    /// <summary>Shows the machine's UID and takes a pasted licence text.</summary>
    public class LicenseActivateControl : UserControl
    {
        private readonly Label lblMsg = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly TextBox txtUID = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
        private readonly Label lblLicense = new Label { Dock = DockStyle.Top, Height = 20, Text = "License:" };
        private readonly TextBox txtLicense = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public LicenseActivateControl()
        {
            Controls.Add(txtLicense);
            Controls.Add(lblLicense);
            Controls.Add(txtUID);
            Controls.Add(lblMsg);
        }

        public string AppName { get; set; }
        public Type LicenseObjectType { get; set; }
        public byte[] CertificatePublicKeyData { get; set; }
        public bool ShowMessageAfterValidation { get; set; }

        public string LicenseBASE64String => txtLicense.Text.Trim();

        public void setLicenseMsg(string msg) => lblMsg.Text = msg;

        /// <summary>Shows an identifier of this machine and user (not a key).</summary>
        public void ShowUID()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName + "|" + AppName));
                txtUID.Text = BitConverter.ToString(hash, 0, 10);
            }
        }

        /// <summary>Checks the pasted licence through LicenseHandler, which refuses every licence.</summary>
        public bool ValidateLicense()
        {
            LicenseEntity lic = LicenseHandler.ParseLicenseFromBASE64String(LicenseObjectType, LicenseBASE64String, CertificatePublicKeyData, out LicenseStatus status, out string msg);
            if (ShowMessageAfterValidation)
                MessageBox.Show(msg, AppName ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return lic != null && status == LicenseStatus.Valid;
        }
    }
}
