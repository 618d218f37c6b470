/*
 * Manages plate thickness records stored as invariant-culture strings and visible by ShowTo to
 * either code 52 or the current company code. Create skips values already visible, Delete removes
 * records by ID, and GetObjects returns them sorted.
 */
namespace TalnoLor.DataAccessLayer;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;

internal class repoPlateThickness
{
  internal static bool Create(double val)
  {
    using (steelerEntities db = new())
    {
      var valStr = val.ToString(CultureInfo.InvariantCulture);

      // The match compares the invariant text, so 12.5 is looked up as "12.5". The method returns
      // true when the value existed and false after adding it.
      var recordExist = db.Thickness.Any(r => new int[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo.Value) & r.Thickness1 == valStr);
      if (recordExist)
        return true;

      _ = db.Thickness.Add(new Thickness
      {
        Thickness1 = val.ToString(CultureInfo.InvariantCulture),
        AddedBy = csDbConfig.companyCodeID,
        ShowTo = csDbConfig.companyCodeID,
      });

      db.SaveChanges();
      return false;
    }
  }

  internal static void Delete(List<int> recIDs)
  {
    using (steelerEntities db = new())
    {
      db.Thickness.RemoveRange(db.Thickness.Where(r => recIDs.Contains(r.ID)));
      db.SaveChanges();
    }
  }

  internal static List<csPlateThickness> GetObjects(bool onlyCompany = false)
  {
    using (steelerEntities db = new())
    {
      List<Thickness> dbRecords;
      if (onlyCompany)
        dbRecords = db.Thickness.Where(r => csDbConfig.companyCodeID == r.ShowTo.Value).ToList();
      else
        dbRecords = db.Thickness.Where(r => new int[] { 52, csDbConfig.companyCodeID }.Contains(r.ShowTo.Value)).ToList();

      // Parsing is invariant to match Create. With Imperial selected, values are converted to
      // inches and shown with three decimals; sorting is by numeric value.
      var result = dbRecords
        .Select(r => new csPlateThickness
        {
          ID = r.ID,
          Value = Properties.Settings.Default.measurementSystem == "Imperial" ? double.Parse(r.Thickness1, CultureInfo.InvariantCulture).ToInches() : double.Parse(r.Thickness1, CultureInfo.InvariantCulture),
          ValueStr = Properties.Settings.Default.measurementSystem == "Imperial" ? double.Parse(r.Thickness1, CultureInfo.InvariantCulture).ToInches().ToString("F3", CultureInfo.InvariantCulture) : r.Thickness1
        })
        .OrderBy(r => r.Value)
        .ToList();

      return result;
    }
  }
}
