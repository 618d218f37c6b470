/*
 * Creates, deletes and lists stiffener end types, opening a fresh context on each call. Lookups
 * see rows whose ShowTo is 52 or the current company code. New rows carry the company code, so a
 * name can be added only once within what the company sees.
 */
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;

namespace TalnoLor.DataAccessLayer
{
    class repoStiffenerEndType
    {
        internal static csEnum.DatabaseRecordCreateResult Create(string type, string name)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // Only the name is compared, so a new code under an existing visible name is
                // refused as AlreadyExist.
                bool recIsAvailable = db.StiffenerEndType.Any(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo) & r.Name == name);

                if (recIsAvailable)
                    return csEnum.DatabaseRecordCreateResult.AlreadyExist;

                else
                {
                    db.StiffenerEndType.Add(new StiffenerEndType
                    {
                        Code   = type,
                        Name    = name,
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo  = csDbConfig.companyCodeID
                    });

                    db.SaveChanges();

                    return csEnum.DatabaseRecordCreateResult.Successful;
                }
            }
        }

        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // Any exception during removal or saving is reported as Failed instead of being
                // thrown.
                try
                {
                    db.StiffenerEndType.RemoveRange(db.StiffenerEndType.Where(r => recIDs.Contains(r.ID)));
                    db.SaveChanges();
                    
                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
                catch
                {
                    return csEnum.DatabaseRecordDeleteResult.Failed;
                }
            }
        }

        internal static List<csStiffenerEndType> GetObjects(bool onlyCompany = false)
        {
            using (steelerEntities db = new steelerEntities())
            {
                List<StiffenerEndType> recs = null;

                // onlyCompany leaves out rows shown under 52; both branches sort by name in the
                // database.
                if (onlyCompany)
                    recs = db.StiffenerEndType.Where(r => new int[] {csDbConfig.companyCodeID}.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();

                else
                    recs = db.StiffenerEndType.Where(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();

                // Code is mapped to Type on the returned objects.
                return recs.Select(r => new csStiffenerEndType
                {
                    ID   = r.ID,
                    Type = r.Code,
                    Name = r.Name
                }).ToList();
            }
        }
    }
}
