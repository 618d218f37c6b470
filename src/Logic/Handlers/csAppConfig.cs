using System.Configuration;
using System.Linq;

namespace TalnoLor
{
    class csAppConfig
    {
        // the company reference of the Rhino licence lease (user or group)
        internal static string companyRefType;
        internal static string companyRefId;
        internal static string companyRefName;

        // the encrypted connection string and its pass phrase ship with the installation's configuration
        internal static void setConnStr()
        {
            csDbConfig.encryptedStr = ConfigurationManager.AppSettings["TalnoLorConnectionString"];
            csDbConfig.phrase = ConfigurationManager.AppSettings["TalnoLorConnectionPhrase"];
        }

        // a newer published version of the plug-in is handed to TalnoLorPlugIn.version / versionInfo
        internal static void ControlVersion()
        {
            using (var context = new generalEntities())
            {
                var current = new System.Version(csMethods.getAssemblyVersion());
                var newest = context.Versions.Where(r => r.Plugin == "TalnoLor").ToList()
                                    .OrderByDescending(r => new System.Version(r.Number)).FirstOrDefault();

                if (newest != null && new System.Version(newest.Number) > current)
                {
                    TalnoLorPlugIn.version = newest.Number;
                    TalnoLorPlugIn.versionInfo = newest.Info;
                }
            }
        }
    }
}
