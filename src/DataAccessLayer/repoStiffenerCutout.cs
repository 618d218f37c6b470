/*
 * Copies stiffener cutout relations into a sister project. Old part and stiffener IDs are mapped
 * to their copies through the two dictionaries, and all new rows are saved in one SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using TalnoLor.View.Forms;

namespace TalnoLor.DataAccessLayer
{
    class repoStiffenerCutout
    {
        // copies the part-stiffener cutout relations of the copied parts and stiffeners into the sister project
        internal static void CreateSisterProjectRelations(Dictionary<int, int> prePostPartIDs, Dictionary<int, int> prePostStiffenerIDs, FormCreateSisterProjectLogs logForm)
        {
            logForm.SetInfoLabel("Duplicating stiffener cutout relations..");

            using (steelerEntities db = new steelerEntities())
            {
                List<int> partIDs = prePostPartIDs.Keys.ToList();
                List<int> stiffenerIDs = prePostStiffenerIDs.Keys.ToList();

                // Only relations whose part and stiffener were both copied are taken, so the
                // dictionary lookups below always find their key. For example, a relation (5, 9)
                // with maps 5→105 and 9→209 becomes (105, 209).
                var relations = db.cutPartStifRelation.Where(r => partIDs.Contains(r.PartID) & stiffenerIDs.Contains(r.StiffenerID)).ToList();

                db.cutPartStifRelation.AddRange(relations.Select(r => new cutPartStifRelation
                {
                    PartID = prePostPartIDs[r.PartID],
                    StiffenerID = prePostStiffenerIDs[r.StiffenerID],
                    isCollar = r.isCollar,
                    CutoutType = r.CutoutType
                }));

                db.SaveChanges();
            }
        }
    }
}
