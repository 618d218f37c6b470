/*
 * Stores and reads material records (name, abbreviation, density) through the steelerEntities
 * context, scoping them by the configured company code held in csDbConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.DataAccessLayer
{
    class repoMaterial
    {
        internal static void create(string name, string abbreviation, double density)
        {
            // Both AddedBy and ShowTo are set to the current company code, so the new record is
            // returned by getCompanyRecs and getAll.
            using (steelerEntities context = new steelerEntities())
            {
                nsMaterial mat = new nsMaterial();
                mat.Name = name;
                mat.Abbreviation = abbreviation;
                mat.Density = density;
                mat.AddedBy = csDbConfig.companyCodeID;
                mat.ShowTo = csDbConfig.companyCodeID;
                context.nsMaterial.Add(mat);
                context.SaveChanges();
            }
        }

        internal static void delete(List<int> recIDs)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // Matching IDs are removed in one save; IDs with no record are ignored, and an
                // empty list removes nothing.
                context.nsMaterial.RemoveRange(context.nsMaterial.Where(r => recIDs.Contains(r.ID)));
                context.SaveChanges();
            }
        }

        internal static List<nsMaterial> getAll()
        {
            using (steelerEntities context = new steelerEntities())
            {
                // Returns records shown to the current company plus those whose ShowTo equals the
                // fixed value 52, sorted by name.
                List<nsMaterial> list = context.nsMaterial.Where(r => new List<int> { csDbConfig.companyCodeID, 52 }.Contains(r.ShowTo.Value))
                                                           .OrderBy(r => r.Name).ToList();
                return list;
            }
        }

        internal static List<nsMaterial> getCompanyRecs()
        {
            using (steelerEntities context = new steelerEntities())
            {
                // Unlike getAll, this keeps only the company's own records and applies no
                // ordering.
                return context.nsMaterial.Where(r => r.ShowTo == csDbConfig.companyCodeID).ToList();
            }
        }
    }
}
