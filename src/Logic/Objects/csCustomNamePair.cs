/*
 * Ties a custom name to a type and a reference ID, all as text.
 */
using System;

namespace TalnoLor.Logic.Objects
{
	internal class csCustomNamePair
	{
		internal string Type { get; set; }
		internal string RefID { get; set; }
		internal string CustomName { get; set; }
	}
}
