/*
 * Holds a stiffener cutout type's ID, type, name and profile.
 */
namespace TalnoLor.Logic.Objects
{
	internal class csStiffenerCutoutType
	{
		internal int ID { get; set; }
		internal string Type { get; set; }
		internal string Name { get; set; }
		internal string Profile { get; set; }
	}
}
