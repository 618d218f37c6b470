/*
 * Describes one custom cutout on a stiffener: its record and stiffener IDs, type, radius, width,
 * height and center point.
 */
using System;

using Rhino.Geometry;

namespace TalnoLor.Logic.Objects
{
	internal class csStiffenerCustomCutout
	{
		internal int RecID { get; set; }
		internal int StiffenerID { get; set; }
		internal string Type { get; set; }
		internal double Radius { get; set; }
		internal double Width { get; set; }
		internal double Height { get; set; }
		internal Point3d Center { get; set; }
	}
}
