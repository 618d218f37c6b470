/*
 * Checks the product license: it reads a signed license file from the user's Personal (Documents)
 * folder, verifies it with a public key stored in resources, and on success fills the static
 * connection strings, company code and remaining-days values held by csDbConfig and
 * TalnoLorPlugIn. The TalnoLorLicense file is tried first with the Steeler key, and the
 * ValvivelSuiteLicense file is tried with the Suite key only when the first file is absent. Any
 * status other than Valid shows the message, opens the activation dialog and then exits the
 * application. The static cert flag records the outcome for other code.
 */
using System;

using System.Windows.Forms;
using System.IO;
using System.Reflection;
using QLicense;
using SteelerLicense;
using SuiteLicense;
using System.Linq;
using System.Net.NetworkInformation;
using System.Timers;
using System.Security.Cryptography;
using DbConfigManager;
using System.Globalization;
using System.Data.SqlClient;

namespace TalnoLor
{
    public class FormLicenseInfoControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Public key bytes that verify a Steeler license signature; they are also handed to the
        /// activation dialog.
        /// </summary>
        private byte[] _certPubicKeyData;
        /// <summary>
        /// Public key bytes that verify a Suite license signature.
        /// </summary>
        private byte[] _certSuitePubicKeyData;

        /// <summary>
        /// Shared result of the last check: true after a valid license; otherwise it takes the
        /// value of FormActivation.cert once the activation dialog closes.
        /// </summary>
        internal static bool cert;

        private QLicense.Windows.Controls.LicenseInfoControl licInfo;
        private System.ComponentModel.IContainer components = null;

        public FormLicenseInfoControl()
        {
            InitializeComponent();
            System.Drawing.Icon ico = TalnoLor.Properties.Resources.valvivellcon;
            this.Icon = ico;

        }

        internal void controlLicense()
        {
            SteelerLicense.MyLicense licObj = null;
            SuiteLicense.MyLicense licObjSuite = null;
            string licText = "";
            string msg = string.Empty;
            LicenseStatus status;

            var asm = System.Reflection.Assembly.GetExecutingAssembly();

            using (MemoryStream stream1 = new MemoryStream())
            {
                _certPubicKeyData = Properties.Resources.SteelerLicenseVerify;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                _certSuitePubicKeyData = Properties.Resources.SuiteLicenseVerify;
            }

            // Records which file was parsed, so the Valid branch knows whether licObj or
            // licObjSuite holds the result; the other one stays null.
            bool notSteelerLic = false;

            if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\license.lic"))
            {
                licText = System.IO.File.ReadAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalnoLorLicense\\license.lic");
                licObj = LicenseHandler.ParseLicenseFromBASE64String(typeof(SteelerLicense.MyLicense), licText, _certPubicKeyData, out status, out msg) as SteelerLicense.MyLicense;
            }
            else if(System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValvivelSuiteLicense\\license.lic"))
            {
                notSteelerLic = true;
                licText = System.IO.File.ReadAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValvivelSuiteLicense\\license.lic");
                licObjSuite = LicenseHandler.ParseLicenseFromBASE64String(typeof(SuiteLicense.MyLicense), licText, _certSuitePubicKeyData, out status, out msg) as SuiteLicense.MyLicense;
            }
            else
            {
                // With no license file present, this non-valid status forces the default branch,
                // which shows the message below.
                status = LicenseStatus.InvalidSignature;
                msg = "Your copy of this application is not activated";
            }

            switch (status)
            {
                case LicenseStatus.Valid:
                    cert = true;

                    if (notSteelerLic)
                    {
                        // An expiry more than 3650 days away is logged as lifetime; for example, a
                        // license created today with LicenseDays 5000 has 5000 days left, so only
                        // the lifetime line is logged.
                        if (licObjSuite.CreateDateTime + TimeSpan.FromDays(licObjSuite.LicenseDays) - DateTime.Now > TimeSpan.FromDays(3650))
                            csLogger.log("Lifetime license recognized");
                        else
                            csLogger.log("License is valid until " + (licObjSuite.CreateDateTime + TimeSpan.FromDays(licObjSuite.LicenseDays)).ToString("dd.MM.yyyy"));

                        // The char-array overload splits on every single underscore, so each
                        // four-underscore run yields three empty entries: "A____B" gives A, "",
                        // "", "", B. Indexes such as 5 count those empty entries too.
                        string[] strs = licObjSuite.ConnStr.Split("____".ToArray());
                        // All three base strings come from the first segment by plain text
                        // replacement; a segment without the searched text is copied unchanged.
                        csDbConfig.generalBaseStr = strs[0].Replace("ModelNCGeneral", "ModelNSGeneral");
                        csDbConfig.steelerBaseStr = strs[0].Replace("catalog=general", "catalog=steeler").Replace("ModelNCGeneral", "ModelSteeler");
                        csDbConfig.draftingBaseStr = strs[0].Replace("catalog=general", "catalog=drafting").Replace("ModelNCGeneral", "ModelNSDrafting");
                        csDbConfig.companyCodeID = Convert.ToInt32(strs[5]);
                        // TimeSpan.Days truncates, so 10.7 days left is stored as "10"; the
                        // invariant culture keeps the number free of locale formatting.
                        TalnoLorPlugIn.remainingDays = ((licObjSuite.CreateDateTime + TimeSpan.FromDays(licObjSuite.LicenseDays)) - DateTime.Now).Days.ToString(CultureInfo.InvariantCulture);
                        csDbConfig.licenseDuration = licObjSuite.LicenseDays;
                    }
                    else
                    {
                        if ((licObj.CreateDateTime + TimeSpan.FromDays(licObj.LicenseDays) - DateTime.Now) > TimeSpan.FromDays(3650))
                            csLogger.log("Lifetime license recognized");
                        else
                            csLogger.log("License is valid until " + (licObj.CreateDateTime + TimeSpan.FromDays(licObj.LicenseDays)).ToString("dd.MM.yyyy"));

                        // Unlike the Suite path, this path uses the whole connection string and
                        // reads the company code from its own field.
                        csDbConfig.steelerBaseStr = licObj.ConnStr.Replace("catalog=general", "catalog=steeler").Replace("ModelNCGeneral", "ModelSteeler");
                        csDbConfig.draftingBaseStr = licObj.ConnStr.Replace("catalog=general", "catalog=drafting").Replace("ModelNCGeneral", "ModelNSDrafting");
                        csDbConfig.generalBaseStr = licObj.ConnStr.Replace("ModelNCGeneral", "ModelNSGeneral");
                        csDbConfig.companyCodeID = licObj.CompanyCodeID;
                        TalnoLorPlugIn.remainingDays = ((licObj.CreateDateTime + TimeSpan.FromDays(licObj.LicenseDays)) - DateTime.Now).Days.ToString(CultureInfo.InvariantCulture);
                        csDbConfig.licenseDuration = licObj.LicenseDays;
                    }

                    // The raw license text is stored in the plug-in's static field only on the
                    // valid path.
                    TalnoLorPlugIn.licText = licText;
                    break;
                default:
                    cert = false;
                    // An owner form with TopMost set keeps the warning above other windows.
                    MessageBox.Show(new Form() { TopMost = true }, msg, "TalnoLor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    using (FormActivation f = new FormActivation())
                    {
                        f.TopMost = true;
                        f.BringToFront();
                        // The dialog receives only the Steeler key, whichever license file was
                        // missing or rejected.
                        f.CertificatePublicKeyData = _certPubicKeyData;
                        f.ShowDialog();
                        // cert is copied from the dialog before the application is told to exit,
                        // whatever the dialog's result.
                        cert = FormActivation.cert;
                        Application.Exit();
                    }
                    break;
            }
        }
        /// <summary>
        /// Looks up the License row whose LicBase64 equals the text exactly. It returns false when
        /// there is no match, and otherwise the row's isActive flag. The database context is
        /// disposed on return.
        /// </summary>
        bool licenseIsActive(string licText)
        {
            using (generalEntities db = new generalEntities())
            {
                License lic = db.License.FirstOrDefault(r => r.LicBase64 == licText);
                if (lic == null)
                    return false;

                return lic.isActive;
            }
        }
        private void FormLicenseInfoControl_Load(object sender, EventArgs e)
        {
        }
        private void FormLicenseInfoControl_Shown(object sender, EventArgs e)
        {
            controlLicense();

        }

        /// <summary>
        /// Disposes the designer components only on an explicit Dispose, not during finalization,
        /// and then lets the base form release its controls and handle.
        /// </summary>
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
            this.licInfo = new QLicense.Windows.Controls.LicenseInfoControl();
            this.SuspendLayout();
            // 
            // licInfo
            // 
            this.licInfo.DateFormat = null;
            this.licInfo.DateTimeFormat = null;
            this.licInfo.Location = new System.Drawing.Point(12, 12);
            this.licInfo.Name = "licInfo";
            this.licInfo.Size = new System.Drawing.Size(300, 300);
            this.licInfo.TabIndex = 2;
            // 
            // FormLicenseInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(325, 323);
            this.Controls.Add(this.licInfo);
            this.Name = "FormLicenseInfoControl";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License Info Control";
            this.Load += new System.EventHandler(this.FormLicenseInfoControl_Load);
            this.ResumeLayout(false);
        }
    }
}
