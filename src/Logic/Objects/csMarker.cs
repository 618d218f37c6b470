/*
 * Holds a marker row keyed by integer RecID, with marking and container part IDs, raw marker bytes
 * and a string map.
 */
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects
{
	class csMarker
	{
		internal int RecID { get; set; }
		public string markingPartID { get; set; }
		public byte[] MarkerData { get; set; }
		public string containerPartID { get; set; }
		public Dictionary<string, string> userStrings { get; set; }
	}
}
