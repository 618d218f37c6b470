/*
 * Holds a frame's integer ID, its number as a double, and its position.
 */
using Rhino.Geometry;

namespace TalnoLor.Logic.Objects
{
	internal class csFrame
	{
		internal int ID { get; set; }
		internal double NumberV2 { get; set; }
		internal double Position { get; set; }
	}
}
