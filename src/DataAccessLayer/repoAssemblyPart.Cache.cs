/*
 * Caches assembly part rows in a static list shared by all callers. setList replaces the list with
 * the whole table. getFromIds answers from the cache first, fetches only the missing IDs in one
 * parameterized query, and appends them to the cache. It returns the results in the order of the
 * requested IDs.
 */
using System.Collections.Generic;
using TalnoLor.Logic.Objects;
using System.Linq;

namespace TalnoLor.DataAccessLayer
{
	internal static class repoAssemblyPart
	{
		static List<csAssemblyPart> _objects = new List<csAssemblyPart>();

		// GET ALL LIST
		internal static void setList()
		{
			_objects.Clear();
			using (var ctx = new databaseContext())
				_objects = ctx.csAssemblyParts.ToList();
		}

		// GET OBJECTS FROM IDs
		internal static List<csAssemblyPart> getFromIds(List<string> ids)
		{
			// One slot per requested ID keeps the input order; an ID found neither in the cache
			// nor in the table stays null in its slot.
			csAssemblyPart[] requestedObjects = new csAssemblyPart[ids.Count];

			// CREATE MISSING IDs LIST
			List<string> missingIds = new List<string>();
			for (int i = 0; i < ids.Count; i++)
			{
				csAssemblyPart obj = _objects.FirstOrDefault(r => r.ID.ToString() == ids[i]);
				if (obj == null) missingIds.Add(ids[i]);
				else requestedObjects[i] = obj;
			}

			// GET FROM SERVER THE LIST OF MISSING IDs
			List<csAssemblyPart> missingObjects = new List<csAssemblyPart>();
			if (missingIds.Count != 0)
			{
				// Two missing IDs give "@p0,@p1", and these are bound in order to the ID values
				// passed to SqlQuery.
				string placeholders = string.Join(",", missingIds.Select((r, i) => $"@p{i}"));
				using (databaseContext db = new databaseContext())
				{
					missingObjects = db.csAssemblyParts
										.SqlQuery($"SELECT * FROM {nameof(csAssemblyPart)} WHERE ID IN ({placeholders})", missingIds.Cast<object>().ToArray())
										.ToList();
				}
				_objects.AddRange(missingObjects);
			}

			foreach (var t in missingObjects)
			{
				int i = ids.FindIndex(r => r == t.ID.ToString());
				requestedObjects[i] = t;
			}

			return requestedObjects.ToList();
		}
	}
}
