/*
 * Activates a license inside Rhino. On load it picks a trial or purchase prompt from the time
 * since a stored first-use date and configures the activation control; OK validates the license,
 * saves it to a file under the user's documents folder, parses it back and copies connection
 * strings, company code, duration and remaining days into shared static fields. The static cert
 * flag becomes true after a successful OK and false after a confirmed cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QLicense;

using Rhino;
using SteelerLicense;

namespace TalnoLor
{
    public partial class FormActivation : System.Windows.Forms.Form
    {
        public FormActivation()
        {
            InitializeComponent();

            System.Drawing.Icon icon = Properties.Resources.valvivellcon;

            this.Icon = icon;
        }
        

        /// <summary>
        /// Must be set before the form is shown, because the Load handler copies it into the
        /// activation control; only the form itself can read it back.
        /// </summary>
        public byte[] CertificatePublicKeyData { private get; set; }
        internal static bool cert = false;

        private void FormActivation_Load(object sender, EventArgs e)
        {
            // While the stored activation date still equals the fixed marker date parsed here, it
            // is replaced with the current time and saved, so the trial clock starts at the first
            // load.
            if(Properties.Settings.Default.activateDate == DateTime.ParseExact("01/06/1995", "dd/MM/yyyy", null))
            {
                Properties.Settings.Default.activateDate = DateTime.Now;
                Properties.Settings.Default.Save();
            }

            TimeSpan dateDif = DateTime.Now - Properties.Settings.Default.activateDate;

            // Only strictly more than 29 days switches to the purchase prompt, e.g. 29.5 days
            // elapsed shows the purchase text while 28 days shows the trial text.
            if (dateDif > TimeSpan.FromDays(29))
                licActCtrl.setLicenseMsg("Provide the below UID when purchasing the license");
            else
                licActCtrl.setLicenseMsg("Provide the below UID to get free trial license");

            licActCtrl.AppName = "TalnoLor";
            licActCtrl.LicenseObjectType = typeof(SteelerLicense.MyLicense);
            licActCtrl.CertificatePublicKeyData = this.CertificatePublicKeyData;
            licActCtrl.ShowUID();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Form form = new Form() { TopMost = true };

            // A throwaway top-most form owns the confirmation so it appears in front; No is the
            // default button, so pressing Enter keeps the dialog open.
            if (MessageBox.Show(form, "Are you sure to cancel?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                cert = false;
                this.Close();
            }
                
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (licActCtrl.ValidateLicense())
            {
                // The license is written and then read back from the same path, so the text parsed
                // below is exactly what was saved.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense");

                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\license.lic", licActCtrl.LicenseBASE64String);

                cert = true;

                string configPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\license.lic";
                var licTxt = File.ReadAllText(configPath);
                
                // parse the license and verify
                LicenseStatus status;
                MyLicense lic = (MyLicense)LicenseHandler.ParseLicenseFromBASE64String(typeof(MyLicense), licTxt, Properties.Resources.SteelerLicenseVerify, out status, out string errString);

                // All three strings come from the license's one by text replacement, e.g.
                // catalog=general and ModelNCGeneral become catalog=steeler and ModelSteeler here;
                // the general string keeps its catalog and only swaps the model name.
                csDbConfig.steelerBaseStr = lic.ConnStr.Replace("catalog=general", "catalog=steeler").Replace("ModelNCGeneral", "ModelSteeler");
                csDbConfig.draftingBaseStr = lic.ConnStr.Replace("catalog=general", "catalog=drafting").Replace("ModelNCGeneral", "ModelNSDrafting");
                csDbConfig.generalBaseStr = lic.ConnStr.Replace("ModelNCGeneral", "ModelNSGeneral");

                csDbConfig.companyCodeID = lic.CompanyCodeID;
                csDbConfig.licenseDuration = lic.LicenseDays;


                TalnoLorPlugIn.licText = licTxt;
                // Expiry is creation time plus LicenseDays; TimeSpan.Days truncates, so a 30-day
                // license created 10.5 days ago leaves 19.5 days and is stored as 19.
                TalnoLorPlugIn.remainingDays = ((lic.CreateDateTime + TimeSpan.FromDays(lic.LicenseDays)) - DateTime.Now).Days.ToString(System.Globalization.CultureInfo.InvariantCulture);


                Form form = new Form() { TopMost = true };

                MessageBox.Show(form, "License accepted" + "\n\nExpiration date: " + (lic.CreateDateTime + TimeSpan.FromDays(lic.LicenseDays)).ToString("dd.MM.yyyy"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }
            else
            {
                // After a failed validation only Rhino 8 gets extra guidance about switching its
                // .NET runtime; other versions get no message from this handler.
                if(RhinoApp.Version.Major == 8)
                {
                    MessageBox.Show("You have to follow below steps to change .NET selection of Rhino 8 to use ValvivelSoftware Plugins:" + "\n" +
                                    "\n" +
                                    "- Start Rhino for Windows" + "\n" +
                                    "\n" +
                                    "- Type the command SetDotNetRuntime" + "\n" +
                                    "\n" +
                                    "- Select the Runtime option" + "\n" +
                                    "\n" +
                                    "- Set the NETFramework option" + "\n" +
                                    "\n" +
                                    "- Restart Rhino", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void licActCtrl_Load(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.activateDate == DateTime.ParseExact("01/06/1995", "dd/MM/yyyy", null))
            {
                Properties.Settings.Default.activateDate = DateTime.Now;
                Properties.Settings.Default.Save();
            }

            TimeSpan dateDif = DateTime.Now - Properties.Settings.Default.activateDate;

            if (dateDif > TimeSpan.FromDays(29))
                licActCtrl.setLicenseMsg("Provide the below UID when purchasing the license");
            else
                licActCtrl.setLicenseMsg("Provide the below UID to get free trial license");
        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/steeler-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip tooltip = new System.Windows.Forms.ToolTip();
            tooltip.SetToolTip(this.pbInfo, "User Manual");
        }
    }



}
