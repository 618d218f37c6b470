/*
 * Holds a plate thickness as an ID, a number and its text form.
 */
namespace TalnoLor.Logic.Objects
{
	internal class csPlateThickness
	{
		internal int ID { get; set; }
		internal double Value { get; set; }
		internal string ValueStr { get; set; }
	}
}
