/*
 * Looks up note groups by exact name and returns the first match, or null when none exists; the
 * stiffener variant appends a layout size to the name.
 */
namespace TalnoLor.DataAccessLayer;

using System.Linq;

internal class repoGroup
{
  internal static Group getPlateBendingNoteData()
  {
    using (steelerEntities db = new())
    {
      return db.Group.FirstOrDefault(r => r.Name.Equals("PlateBendingNote"));
    }
  }

  internal static Group getStiffenerDiagramNoteData(string layoutSize)
  {
    using (steelerEntities db = new())
    {
      return db.Group.FirstOrDefault(r => r.Name.Equals("StiffenerDiagramNote_" + layoutSize));
    }
  }
}
