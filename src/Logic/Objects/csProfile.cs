/*
 * Holds one profile: the IDs of its type, block and material next to their names, cut and assembly
 * names, and start and end extensions. It also keeps its geometry as a plane, a curve and start
 * and end points, plus a document Guid.
 */
using System;

using Rhino.Geometry;

namespace TalnoLor.Logic.Objects
{
	internal class csProfile
	{
		internal int ID { get; set; }
		internal int Number { get; set; }
		internal int ProfileTypeID { get; set; }
		internal int BlockID { get; set; }
		internal int MaterialID { get; set; }
		internal string ProfileName { get; set; }
		internal string ProfileType { get; set; }
		internal string Block { get; set; }
		internal string Material { get; set; }
		internal string StartCut { get; set; }
		internal string EndCut { get; set; }
		internal string AssemblyName { get; set; }
		internal double StartExtension { get; set; }
		internal double EndExtension { get; set; }
		internal Plane Plane { get; set; }
		internal Curve Curve { get; set; }
		internal Guid docGuid { get; set; }
		internal Point3d StartPt { get; set; }
		internal Point3d EndPt { get; set; }
	}
}
