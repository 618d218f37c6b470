/*
 * Describes a profile type by type, name and six dimensions: w1, h1, w2, h2, C and R.
 */
using System;

namespace TalnoLor.Logic.Objects
{
	internal class csProfileType
	{
		internal int ID { get; set; }
		internal bool IsValid { get; set; }
		internal string Type { get; set; }
		internal string Name { get; set; }
		internal double w1 { get; set; }
		internal double h1 { get; set; }
		internal double w2 { get; set; }
		internal double h2 { get; set; }
		internal double C { get; set; }
		internal double R { get; set; }
		public csProfileType()
		{
			// Starts false, so a type whose values were never set reads as not valid.
			IsValid = false;
		}
	}
}
