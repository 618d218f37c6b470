/*
 * Gathers stiffener geometry and info: its sweep curve, start and end points, and breps in the
 * document and at each end. It also holds a string-keyed map of csEnum.Throw values, the part it
 * sits on, its profile, custom name and name type, cut names and a side flag.
 */
using TalnoLor.Logic.Enums;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects
{
	class csStiffenerMarkerInfo
	{
		// GENERAL PARAMS
		internal Curve SweepCurve { get; set; }
		internal Point3d StartPoint { get; set; }
		internal Point3d EndPoint { get; set; }
		internal Brep InDocBrep { get; set; }
		internal Brep StartPointBrep { get; set; }
		internal Brep EndPointBrep { get; set; }
		internal Dictionary<string, csEnum.Throw> ThrowDict { get; set; }

		// STIFFENER INFO
		internal string OnPartID { get; set; }
		internal string Profile { get; set; }
		internal string CustomName { get; set; }
		internal string CustomNameType { get; set; }
		internal string StartCut { get; set; }
		internal string EndCut { get; set; }
		internal bool OnOtherSide { get; set; }
	}
}
