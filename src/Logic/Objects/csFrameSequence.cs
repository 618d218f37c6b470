/*
 * Describes a frame number range with spacing and step; a new instance is marked not valid and its
 * numbers are zero.
 */
using Rhino;

namespace TalnoLor.Logic.Objects
{
	internal class csFrameSequence
	{
		internal bool isValid { get; set; }
		internal double startFrameNumber { get; set; }
		internal double endFrameNumber { get; set; }
		internal double spacing { get; set; }
		internal double Step { get; set; }

		public csFrameSequence()
		{
			isValid = false;
		}
	}
}
