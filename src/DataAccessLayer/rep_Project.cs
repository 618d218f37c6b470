/*
 * Reads project list rows, and each call disposes its own context before returning.
 */
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.DataAccessLayer
{
    internal class repoProject
    {
        internal static ProjectList GetRecord(int createSisterOf)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // Returns null when no project has this ID.
                return db.ProjectList.Where(r => r.ID == createSisterOf).FirstOrDefault();
            }
        }

        internal static List<ProjectList> GetRecordsOfCompany()
        {
            using (steelerEntities db = new steelerEntities())
            {
                // Only projects of the current company code, sorted by ProjectName.
                return db.ProjectList.Where(r => r.CompanyID == csDbConfig.companyCodeID).OrderBy(r => r.ProjectName).ToList();
            }
        }
    }
}
