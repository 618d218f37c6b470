/*
 * Copies and lists nsBlock rows, which pair a block name with a project ID; each call uses its own
 * context.
 */
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.DataAccessLayer
{
    class repoBlock
    {
        /// <summary>
        /// Copies only the block names of projID into sisProjID in one save; blocks already in
        /// sisProjID are not checked, so each call adds the full set again.
        /// </summary>
        internal static void CreateSisterProjectBlocks(int projID, int sisProjID)
        {
            using (steelerEntities db = new steelerEntities())
            {
                List<string> blocks = db.nsBlock.Where(r => r.ProjectID == projID).Select(r => r.Name).ToList();

                foreach (string block in blocks)
                {
                    db.nsBlock.Add(new nsBlock
                    {
                        Name      = block,
                        ProjectID = sisProjID
                    });
                }

                db.SaveChanges();
            }
        }

        internal static List<nsBlock> getProjectBlocks()
        {
            // Uses the active project from settings, while the overload below takes the project ID
            // directly; both sort by name.
            int projId = Properties.Settings.Default.activeProjectId;

            using (steelerEntities db = new steelerEntities())
            {
                return db.nsBlock.Where(r => r.ProjectID == projId).OrderBy(r => r.Name).ToList();
            }
        }

        internal static List<nsBlock> getProjectBlocks(int projectID)
        {
            using (steelerEntities db = new steelerEntities())
            {
                return db.nsBlock.Where(r => r.ProjectID == projectID).OrderBy(r => r.Name).ToList();
            }
        }
    }
}
