/*
 * Carries the outcome of an unroll; a new result starts as UNKNOWN, not border-only controlled,
 * with marker numbers matching.
 */
namespace TalnoLor.Logic.Objects
{
	internal class csAutoUnrollResult
	{
		internal string status { get; set; }
		internal bool onlyBorderControlled { get; set; }
		internal bool MarkerNumbersMatch { get; set; }

		public csAutoUnrollResult()
		{
			status = "UNKNOWN";
			onlyBorderControlled = false;
			MarkerNumbersMatch = true;
		}
	}
}
