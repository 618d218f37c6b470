/*
 * Links a frame and a hull by ID and name, with a bending curve, an unfolded flat surface and a
 * folding type.
 */
using Rhino.Geometry;

namespace TalnoLor.Logic.Objects
{
	class csFrameHull
	{
		internal int ID { get; set; }
		internal string Name { get; set; }
		internal int FrameID { get; set; }
		internal string FrameName { get; set; }
		internal int HullID { get; set; }
		internal Curve BendingCurve { get; set; }
		internal Surface UnfoldedFlatSrf { get; set; }
		internal string FoldingType { get; set; }
	}
}
