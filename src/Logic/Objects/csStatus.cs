/*
 * Numbers the outcomes: success 0, failure 1, and part found with the selected material 2.
 */
namespace TalnoLor.Logic.Objects
{
	class csStatus
	{
		internal enum Status
		{
			Success = 0,
			Failure = 1,
			HasPartWithSelectedMaterial = 2,
		}
	}
}
