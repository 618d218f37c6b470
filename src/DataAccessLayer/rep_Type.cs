/*
 * Returns every Types row sorted by Type, with no company or project filter, from a context that
 * is disposed before returning.
 */
using TalnoLor.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.DataAccessLayer
{
    class repoType
    {
        internal static List<Types> GetRecords()
        {
            using (steelerEntities db = new steelerEntities())
            {
                return db.Types.OrderBy(r => r.Type).ToList();
            }
        }
    }
}
