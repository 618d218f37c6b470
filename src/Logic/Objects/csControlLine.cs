/*
 * Pairs a curve with integer start and end indices.
 */
using Rhino.Geometry;

namespace TalnoLor.Logic.Objects
{
	internal class csControlLine
	{
		internal Curve Curve { get; set; }
		internal int StartIndex { get; set; }
		internal int EndIndex { get; set; }
	}
}
