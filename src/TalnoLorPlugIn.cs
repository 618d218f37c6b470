/*
 * Loads a Rhino plug-in at startup: it warns if the SQL Server port check fails, runs the license
 * check picked by a string, builds the database configuration and refreshes the live info text.
 * The cloud path hands Rhino's licensing the key mask and two callbacks; the lease callback
 * validates the lease, fills the company reference and derives the three connection strings. On
 * the first idle event, a PC license is checked against the database, then the delete listener is
 * enabled and a version check runs. A separate command closes profile-related forms and opens the
 * project selection dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.UI;

using System.Security.Cryptography;
using System.Data.Entity;
using TalnoLor.DataAccessLayer;
using System.Data.SqlClient;
using DbConfigManager;
using TalnoLor.Logic.Handlers;
using EntityState = System.Data.Entity.EntityState;
using TalnoLor;
using RhinoWindows;

namespace TalnoLor
{
    public class TalnoLorPlugIn : Rhino.PlugIns.PlugIn
    {
        /// <summary>
        /// Set by controlLicense and read in OnIdle, where only "PCLicense" triggers the database
        /// activation check.
        /// </summary>
        internal static string licenseType;

        public TalnoLorPlugIn()
        {
            Instance = this;
            // OnIdle removes itself from Idle, so its checks run once after load.
            RhinoApp.Idle += OnIdle;
        }

        /// <summary>
        /// Passed to GetLicense as the mask for the product key text.
        /// </summary>
        private static string TextMask => @">S\AMP\LE-AAAAAAAAAA";

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            var config = new DbConfigManager.SQLiteConfiguration();
            // The port check only shows a message; loading goes on either way.
            controlInternetConnection();

            // A failed license check returns before the database configuration is built or the
            // live info text is updated.
            LoadReturnCode resultLic = controlLicense("PCLicense");
            if (resultLic != LoadReturnCode.Success)
                return resultLic;

            csDbConfig dbConfig = new csDbConfig();           
           
            csLiveInfoTextConduitHandler.UpdateLiveInfoText();
            return LoadReturnCode.Success;
        }

        private void controlInternetConnection()
        {
            bool flag = csSqlServerConnectionHandler.IsPortOpen();
            if (!flag)
                csLogger.showMB("PLEASE CONTROL YOUR INTERNET CONNECTION AND BE SURE THAT PORT 1433 IS OPEN!");
        }

        /// <summary>
        /// "CloudLicense" uses Rhino licensing, "PCLicense" runs the version and local license
        /// checks and then prepares a folder, and any other string returns Success with no check.
        /// </summary>
        private LoadReturnCode controlLicense(string licType)
        {
            licenseType = licType;
            if (licType == "CloudLicense")
            {
                bool result = base.GetLicense(Capabilities, TextMask,

                 OnValidateProductKey, OnLeaseChanged);

                // A false result becomes ErrorShowDialog, so Rhino shows its load error dialog.
                if (!result) return LoadReturnCode.ErrorShowDialog;
                else return LoadReturnCode.Success;
                
            }
            else if (licType == "PCLicense")
            {
                if (!checkRhinoVersion())
                {
                    csLogger.showMB("This plugin is compatible with Rhino 6 and Rhino 7!");
                    // ErrorNoDialog is used because a message box has already been shown.
                    return LoadReturnCode.ErrorNoDialog;
                }
                else if (!checkLicense())                
                {
                    return LoadReturnCode.ErrorNoDialog;
                }

                string myDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string dynamicFol = System.IO.Path.Combine(myDocument, "TalnoLorLicense");
                // CreateDirectory does nothing if the folder already exists, so repeated loads are
                // fine.
                System.IO.Directory.CreateDirectory(dynamicFol);
                return LoadReturnCode.Success;
            }
            else
            {
                return LoadReturnCode.Success;
            }
        }

        private bool checkRhinoVersion()
        {
            return true;
        }

        private bool checkLicense()
        {
            FormLicenseInfoControl form = new FormLicenseInfoControl();
            form.controlLicense();
            // The result is the static cert flag as it stands after controlLicense has run on the
            // form.
            return FormLicenseInfoControl.cert;
        }

        private static LicenseCapabilities Capabilities
        {
            get
            {
                return LicenseCapabilities.SupportsRhinoAccounts;
            }
        }

        private static System.Drawing.Icon ProductIcon
        {
            get
            {
                // Scales 32 logical pixels to the current DPI before loading the embedded icon.
                int size = RhinoWindows.Forms.Dpi.ScaleInt(32);
                return Rhino.UI.DrawingUtilities.LoadIconWithScaleDown("TalnoLor.Resources.valvivellcon.ico", size, null);
            }
        }

        private static ValidateResult OnValidateProductKey(string licenseKey, out LicenseData licenseData)
        {
            licenseData = null;

            return default(ValidateResult);

        }

        private static void OnLeaseChanged(LicenseLeaseChangedEventArgs args, out System.Drawing.Icon icon)
        {
            // The out icon is assigned before any of the lease checks can throw.
            icon = ProductIcon;         

            // A missing lease, a different product id or an expiration already passed throws, and
            // nothing below runs.
            if (args.Lease == null)
            {
                throw new Exception("TalnoLor license is not valid! Please contact with support@vendor.example");
            }

            if (args.Lease.ProductId != "00000000-0000-0000-0000-000000000000")
            {
                throw new Exception("TalnoLor license has unvalid product id! Please contact with support@vendor.example");
            }

            if (DateTime.Now > args.Lease.Expiration)
            {
                throw new Exception("TalnoLor license is expired! Please contact with support@vendor.example");
            } 
            
            // A group wins over a user: with GroupId "" and UserId "u1", the type becomes "User"
            // and the id "u1"; with GroupId "g1", they become "Group" and "g1".
            csAppConfig.companyRefType = string.IsNullOrWhiteSpace(args.Lease.GroupId) ? "User" : "Group";
            csAppConfig.companyRefId = string.IsNullOrWhiteSpace(args.Lease.GroupId) ? args.Lease.UserId : args.Lease.GroupId;
            csAppConfig.companyRefName = string.IsNullOrWhiteSpace(args.Lease.GroupName) ? args.Lease.UserName : args.Lease.GroupName;

            csAppConfig.setConnStr();

            // Only the one encrypted connection string is decrypted; the drafting and general
            // strings are text replacements of it, so "catalog=steeler" becomes "catalog=drafting"
            // or "catalog=general".
            string decStr = csCipherHandler.Decrypt(csDbConfig.encryptedStr, csDbConfig.phrase);

            csDbConfig.steelerBaseStr = decStr;
            csDbConfig.draftingBaseStr = decStr.Replace("ModelSteeler", "ModelNSDrafting").Replace("catalog=steeler", "catalog=drafting");
            csDbConfig.generalBaseStr = decStr.Replace("ModelSteeler", "ModelNSGeneral").Replace("catalog=steeler", "catalog=general");

            // Runs only after all three connection strings have been assigned.
            repoCompany.getCompanyCode();
        }

        public static TalnoLorPlugIn Instance { get; private set; }

        public override PlugInLoadTime LoadTime { get { return PlugInLoadTime.AtStartup; } }

        internal static string remainingDays = null;
        internal static string version = "";
        internal static string versionInfo = "";
        /// <summary>
        /// licText is the text that licenseIsActive looks up in the License table.
        /// </summary>
        internal static string licText = "";
              
      
        private void OnIdle(object sender, EventArgs e)
        {
            if(licenseType == "PCLicense")
            {
                bool res = licenseIsActive(licText);
                if (!res)
                {
                    while (true)
                    {
                        csLogger.showMB("License is deactivated! Please close Rhino and delete plugin files!");
                    }                                        
                }
            }   

            // Reached only when the PC license is active or another license type is in use.
            RhinoApp.Idle -= OnIdle;
            csEventHandler.setDeleteListener(true);
            controlVersion();
        }

        private bool licenseIsActive(string licText)
        {
            using (var context = new generalEntities())
            {
                try
                {
                    // No matching record counts as inactive; otherwise the record's isActive flag
                    // decides.
                    var isActive = context.License.Where(r => r.LicBase64 == licText).FirstOrDefault();
                    if (isActive == null)
                    {
                        return false;
                    }
                    else
                    {
                        return isActive.isActive;
                    }
                }
                catch (Exception)
                {
                    // A query exception returns true, so a database failure does not deactivate
                    // the license.
                    return true;
                }               
            }
        }

        internal static void controlVersion()
        {
            // Waits up to 5000 ms for the check. If it takes longer, no form is shown and the task
            // goes on in the background, since Wait does not cancel it.
            Task onthread = Task.Run(() => csAppConfig.ControlVersion());
            onthread.Wait(5000);
            // The form opens only if the task finished in time and version is not empty.
            if(onthread.IsCompleted && version != "")
            {
             FormVersionControl form = new FormVersionControl(version, versionInfo);
             form.BringToFront();
             form.Show();
            }           
        }
     
    }
    /// <summary>
    /// Command "nsSelectProject": closes profile-related forms, then shows the project selection
    /// dialog modally and on top.
    /// </summary>
    public class CmdSelectProject : Command
    {
        static CmdSelectProject _instance;
        public CmdSelectProject()
        {
            // Instance returns the most recently built command object.
            _instance = this;
        }

        public static CmdSelectProject Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSelectProject"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CloseProfileRelatedForms();
            FormSelectProject form = new FormSelectProject();
            form.TopMost = true;
            form.ShowDialog();

            // Success is returned whatever happened in the dialog.
            return Result.Success;
        }
    }
}
