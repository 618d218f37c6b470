/*
 * Creates, deletes and lists stiffener cutout type records, each call opening its own
 * steelerEntities context. The current company sees rows whose ShowTo is 52 or
 * csDbConfig.companyCodeID. Create checks that set for an existing match before inserting a
 * company-owned row. GetObjects can limit the result to the company's rows and to one stiffener
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;

namespace TalnoLor.DataAccessLayer
{
    class repoStiffenerCutoutType
    {
        /// <summary>
        /// If a visible row already has the same stiffener type, code and name, returns
        /// AlreadyExist without writing, even when that row has ShowTo 52. Otherwise it adds one
        /// row whose AddedBy and ShowTo are the company ID. Database exceptions are not caught
        /// here.
        /// </summary>
        internal static csEnum.DatabaseRecordCreateResult Create(string profile, string code, string name)
        {
            using (var entities = new steelerEntities())
            {
                var result = entities.StiffenerCutoutType.Any(r => new[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.StiffenerType == profile & r.Code == code & r.Name == name);
                if (result)
                    return csEnum.DatabaseRecordCreateResult.AlreadyExist;
                entities.StiffenerCutoutType.Add(new StiffenerCutoutType() { StiffenerType = profile, Code = code, Name = name, AddedBy = csDbConfig.companyCodeID,ShowTo = csDbConfig.companyCodeID });
                entities.SaveChanges();
                return csEnum.DatabaseRecordCreateResult.Successful;
            }
        }
        /// <summary>
        /// Deletes all rows whose IDs appear in recIDs in one SaveChanges. Unknown IDs are ignored
        /// and an empty list changes nothing. Any exception turns into Failed.
        /// </summary>
        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            using (var entities = new steelerEntities())
            {
                try
                {
                    entities.StiffenerCutoutType.RemoveRange(entities.StiffenerCutoutType.Where(r => recIDs.Contains(r.ID)));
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
        /// "All" means no stiffener-type filter. Setting onlyCompany drops the ShowTo 52 rows,
        /// leaving just the company's own. Results are ordered by name.
        /// </summary>
        internal static List<csStiffenerCutoutType> GetObjects(string profileType,bool onlyCompany = false)
        {
            using (var entities = new steelerEntities())
            {
                List<StiffenerCutoutType> result;
                if (onlyCompany)
                {
                    if (profileType == "All")
                        result = entities.StiffenerCutoutType.Where(r => new[] { csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
                    else
                        result = entities.StiffenerCutoutType.Where(r => new[] { csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.StiffenerType == profileType).OrderBy(r => r.Name).ToList();
                }
                else
                {
                    if (profileType == "All")
                        result = entities.StiffenerCutoutType.Where(r => new[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
                    else
                        result = entities.StiffenerCutoutType.Where(r => new[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.StiffenerType == profileType).OrderBy(r => r.Name).ToList();
                }
                // StiffenerType becomes Profile and Code becomes Type, the same field meaning
                // repoCollarCutoutType uses.
                return result.Select(r => new csStiffenerCutoutType { ID = r.ID, Profile = r.StiffenerType, Type = r.Code, Name = r.Name }).ToList();
            }
        }
    }
}
