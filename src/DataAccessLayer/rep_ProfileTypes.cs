/*
 * Reads and writes profile type rows, opening a new steelerEntities context on each call, so calls
 * share no state and each write commits on its own. Lookups show rows whose ShowTo is 52 or the
 * current company code from csDbConfig. New rows get that company code in both AddedBy and ShowTo.
 * GetObjects maps rows to csProfileType objects, while the other readers return entity rows
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;

namespace TalnoLor.DataAccessLayer
{
    class repoProfileType
    {
        internal static bool Create(csProfileType profileType)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // A name match among the visible rows counts as existing, even when the dimensions
                // differ.
                bool recIsAvailable = db.ProfileTypes.Any(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo.Value) && r.Name == profileType.Name);

                // Returns true when the name is already present, and nothing is written; false
                // comes back only after a new row has been saved.
                if (recIsAvailable)
                    return true;

                // w1/h1 are stored as w/h and C/R as hpC/hpR.
                db.ProfileTypes.Add(new ProfileTypes
                {
                    Name    = profileType.Name,
                    w       = profileType.w1,
                    h       = profileType.h1,
                    w2      = profileType.w2,
                    h2      = profileType.h2,
                    hpC     = profileType.C,
                    hpR     = profileType.R,
                    Type    = profileType.Type,
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo  = csDbConfig.companyCodeID
                });

                db.SaveChanges();

                return false;
            }
        }

        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // The IDs are matched against Profile.ProfileID, and if even one matches, nothing
                // in the list is deleted.
                bool hasConnections = db.Profile.Any(r => recIDs.Contains(r.ProfileID));

                if (hasConnections)
                    return csEnum.DatabaseRecordDeleteResult.HasConnections;

                else
                {
                    try
                    {
                        db.ProfileTypes.RemoveRange(db.ProfileTypes.Where(r => recIDs.Contains(r.ID)));
                        db.SaveChanges();

                        return csEnum.DatabaseRecordDeleteResult.Successful;
                    }
                    catch
                    {
                        return csEnum.DatabaseRecordDeleteResult.Failed;
                    }
                }
            }
        }

        internal static ProfileTypes GetRecordByName(string name)
        {
            using (steelerEntities db = new steelerEntities())
            {
                if (db.Database.Connection.State != System.Data.ConnectionState.Open)
                    db.Database.Connection.Open();

                // Returns null when no visible row has exactly this name; with several matches,
                // which one comes back is not fixed because there is no ordering.
                return db.ProfileTypes.Where(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo.Value) & r.Name == name).FirstOrDefault();
            }
        }

        internal static List<ProfileTypes> getFacePlateProfiles()
        {
            using (steelerEntities db = new steelerEntities())
            {
                // Keeps visible rows whose name starts with "FB" and whose w exceeds h: w 100 with
                // h 10 passes, while w 10 with h 100, or equal sides, do not.
                return db.ProfileTypes.Where(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo.Value) & 
                                                  r.Name.StartsWith("FB") & 
                                                  r.w > r.h).OrderBy(r => r.Name).ToList();
            }
        }

        internal static List<csProfileType> GetObjects(bool onlyCompany = false)
        {
            using (steelerEntities db = new steelerEntities())
            {
                List<ProfileTypes> recs = new List<ProfileTypes>();

                // With onlyCompany, rows shown under 52 are left out.
                if (onlyCompany)
                    recs = db.ProfileTypes.Where(r => r.ShowTo.Value == csDbConfig.companyCodeID).ToList();

                else
                    recs = db.ProfileTypes.Where(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo.Value)).ToList();
                
                // Sorting happens in memory on the raw Name, before GetProfileFormat is applied;
                // null w2, h2, hpC and hpR become 0.
                return recs.OrderBy(r => r.Name).Select(r => new csProfileType
                {
                    ID   = r.ID,
                    Name = r.Name.GetProfileFormat(),
                    Type = r.Type,
                    w1   = r.w,
                    h1   = r.h,
                    w2   = r.w2.GetValueOrDefault(),
                    h2   = r.h2.GetValueOrDefault(),
                    C    = r.hpC.GetValueOrDefault(),
                    R    = r.hpR.GetValueOrDefault()
                }).ToList();
            }
        }

        internal static List<ProfileTypes> GetRecords()
        {
            using (steelerEntities db = new steelerEntities())
            {
                return db.ProfileTypes.Where(r => new int[] {52, csDbConfig.companyCodeID}.Contains(r.ShowTo.Value)).OrderBy(r => r.Name).ToList();
            }
        }
    }
}
