/*
 * Holds a stiffener end type's ID, type and name.
 */
namespace TalnoLor.Logic.Objects
{
	internal class csStiffenerEndType
	{
		internal int ID { get; set; }
		internal string Type { get; set; }
		internal string Name { get; set; }
	}
}
