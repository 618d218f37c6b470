/*
 * Creates, deletes and lists collar cutout type records, each call using its own short-lived
 * steelerEntities context. A record is visible to the current company when its ShowTo is 52 or
 * csDbConfig.companyCodeID. Creation checks that visible set for duplicates and stamps new rows
 * with the company ID. Listing can narrow the result to the company's own rows and to one profile
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;


namespace TalnoLor.DataAccessLayer
{
    class repoCollarCutoutType
    {
        /// <summary>
        /// Returns AlreadyExist when a visible row already has the same type, code and name,
        /// including a row whose ShowTo is 52. Otherwise it inserts one row with AddedBy and ShowTo
        /// set to the company ID. Database errors are not caught here and reach the caller.
        /// </summary>
        internal static csEnum.DatabaseRecordCreateResult Create(string type,string code,string name)
        {
            using (var entities = new steelerEntities())
            {
                var result = entities.StiffenerCollarCutoutType.Any(r => new[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == type & r.Code == code & r.Name == name);
                if (result)
                    return csEnum.DatabaseRecordCreateResult.AlreadyExist;
                entities.StiffenerCollarCutoutType.Add(new StiffenerCollarCutoutType() { Type = type, Code = code, Name = name, AddedBy = csDbConfig.companyCodeID,ShowTo = csDbConfig.companyCodeID });
                entities.SaveChanges();
                return csEnum.DatabaseRecordCreateResult.Successful;
            }
        }
        /// <summary>
        /// Removes every row whose ID is in recIDs with a single SaveChanges. IDs without a row are
        /// ignored, and an empty list saves nothing. Any exception is reported as Failed.
        /// </summary>
        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            using (var entities = new steelerEntities())
            {
                try
                {
                    entities.StiffenerCollarCutoutType.RemoveRange(entities.StiffenerCollarCutoutType.Where(r => recIDs.Contains(r.ID)));
                    entities.SaveChanges();
                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
                catch
                {
                    return csEnum.DatabaseRecordDeleteResult.Failed;
                }
            }
        }
        /// <summary>
        /// A profileType of "All" skips the type filter. With onlyCompany true, rows with ShowTo 52
        /// are left out and only the company's own rows remain. Results are sorted by name in
        /// either case.
        /// </summary>
        internal static List<csStiffenerCutoutType> GetObjects(string profileType, bool onlyCompany = false)
        {
            using (var entities = new steelerEntities())
            {
                List<StiffenerCollarCutoutType> result;
                if (onlyCompany)
                {
                    if (profileType == "All")
                        result = entities.StiffenerCollarCutoutType.Where(r => new[] { csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
                    else
                        result = entities.StiffenerCollarCutoutType.Where(r => new[] { csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == profileType).OrderBy(r => r.Name).ToList();
                }
                else
                {
                    if (profileType == "All")
                        result = entities.StiffenerCollarCutoutType.Where(r => new[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
                    else
                        result = entities.StiffenerCollarCutoutType.Where(r => new[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == profileType).OrderBy(r => r.Name).ToList();
                }
                // The entity's Code is mapped to Type and its Type to Profile, matching how
                // repoStiffenerCutoutType fills csStiffenerCutoutType.
                return result.Select(r => new csStiffenerCutoutType { ID = r.ID, Type = r.Code, Profile = r.Type, Name = r.Name }).ToList();
            }
        }
    }
}
