/*
 * Caches marker rows in a static list shared by all callers, keyed by RecID compared as text.
 * setList reloads the whole table. getFromIds serves cached markers, fetches the rest in one query
 * and keeps them cached for later calls.
 */
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Objects;

namespace TalnoLor.DataAccessLayer
{
	static class repoMarker
	{
		static List<csMarker> _objects = new List<csMarker>();

		// GET ALL LIST
		internal static void setList()
		{
			_objects.Clear();
			using (var ctx = new databaseContext())
				_objects = ctx.csMarkers.ToList();
		}

		// GET OBJECTS FROM IDs
		internal static List<csMarker> getFromIds(List<string> ids)
		{
			// Results follow the order of ids; an ID with no row in the cache or the table gives
			// null in its slot.
			csMarker[] requestedObjects = new csMarker[ids.Count];

			// CREATE MISSING IDs LIST
			List<string> missingIds = new List<string>();
			for (int i = 0; i < ids.Count; i++)
			{
				csMarker obj = _objects.FirstOrDefault(r => r.RecID.ToString() == ids[i]);
				if (obj == null) missingIds.Add(ids[i]);
				else requestedObjects[i] = obj;
			}

			// GET FROM SERVER THE LIST OF MISSING IDs
			if (missingIds.Count != 0)
			{
				List<csMarker> missingObjects = new List<csMarker>();
				// For three missing IDs this is "@p0,@p1,@p2", each bound to the ID at the same
				// position.
				string placeholders = string.Join(",", missingIds.Select((r, i) => $"@p{i}"));
				using (databaseContext db = new databaseContext())
				{
					missingObjects = db.csMarkers
										.SqlQuery($"SELECT * FROM {nameof(csMarker)} WHERE {nameof(csMarker.RecID)} IN ({placeholders})", missingIds.Cast<object>().ToArray())
										.ToList();
				}
				_objects.AddRange(missingObjects);

				foreach (var t in missingObjects)
				{
					int i = ids.FindIndex(r => r == t.RecID.ToString());
					requestedObjects[i] = t;
				}
			}


			return requestedObjects.ToList();
		}
	}
}
