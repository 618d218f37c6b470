/*
 * Resolves the company ID that the repositories filter by, and looks up company names by ID.
 */
using System.Linq;

namespace TalnoLor.DataAccessLayer
{
    class repoCompany
    {
        /// <summary>
        /// Queries only while companyCodeID is still -1, so once it is set, later calls do nothing.
        /// If no EntityCompanyCode row matches the configured reference fields and the "TalnoLor"
        /// plug-in name, it shows a message box and leaves the ID at -1.
        /// </summary>
        internal static void getCompanyCode()
        {
            if (csDbConfig.companyCodeID != -1) return;

            using (var entities = new generalEntities())
            {
                var result = entities.EntityCompanyCode.FirstOrDefault(r => r.ReferenceID == csAppConfig.companyRefId & r.ReferenceName == csAppConfig.companyRefName & r.ReferenceType == csAppConfig.companyRefType & r.PlugIn == "TalnoLor");

                if (result == null)
                {
                    csLogger.showMB("Please contact with support@plugin-vendor.example for floating license activation!");
                    return;
                }
                csDbConfig.companyCodeID = result.CompanyID;
            }
        }
        /// <summary>
        /// Reads the Name of the SteelerCompany row with the given ID from a fresh steelerEntities
        /// context.
        /// </summary>
        internal static string getCompanyName(int companyID)
        {
            using (var entities = new steelerEntities())
            {
                var result = entities.SteelerCompany.FirstOrDefault(r => r.ID == companyID);
                return result.Name;
            }
        }
    }
}
