/*
 * Maps each structure type name to its short code, such as Girder to G or Stringer to STR.
 */
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects
{
	class csData
	{
		/// <summary>
		/// Lookup is by full name with the default case-sensitive comparer, and indexing with a
		/// missing key throws.
		/// </summary>
		internal static Dictionary<string, string> StructureTypes = new Dictionary<string, string>
		{
			{ "Frame", "FR" },
			{ "Girder", "G" },
			{ "Shellplate", "SH" },
			{ "Flatbar", "FB" },
			{ "Deck", "DK" },
			{ "Bracket", "BR" },
			{ "Superstructure", "SS" },
			{ "Tanktop", "TT" },
			{ "Outfitting", "OF" },
			{ "Stringer", "STR" },
			{ "Collarplate", "CP" },
			{ "Flange", "FL" },
			{ "Miscellaneous", "MSC" },
			{ "Bulkhead", "BH" },
			{ "Stair", "ST" }
		};
	}
}
