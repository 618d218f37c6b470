/*
 * Writes and reads a project's frame records, with each call opening and disposing its own
 * database context. Create saves a whole list under one project ID in a single SaveChanges.
 * GetPositionString rebuilds frame objects and passes them to a handler for formatting.
 */
namespace TalnoLor.DataAccessLayer;

using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

internal class repoFrame
{
  internal static void Create(List<csFrame> frameObjs, int projId)
  {
    using (steelerEntities db = new())
    {
      db.SteelerFrame.AddRange(
        frameObjs.Select(r => new SteelerFrame
        {
          Number = r.NumberV2.ToInt(),
          NumberV2 = r.NumberV2,
          Position = r.Position,
          ProjectID = projId,
        })
      );

      db.SaveChanges();
    }
  }

  internal static string GetPositionString(int projectID)
  {
    using (steelerEntities db = new())
    {
      var dbRecords = db
        .SteelerFrame.Where(r => r.ProjectID == projectID)
        .Select(r => new csFrame { NumberV2 = r.NumberV2 == null ? (double)r.Number : r.NumberV2.Value, Position = r.Position })
        .ToList();

      return csFramePositionHandler.getFramePositionsString(dbRecords);
    }
  }

  internal static List<SteelerFrame> GetRecords(int projID)
  {
    using (steelerEntities db = new())
    {
      var dbRecords = db.SteelerFrame.Where(r => r.ProjectID == projID).ToList();
      return dbRecords;
    }
  }
}
