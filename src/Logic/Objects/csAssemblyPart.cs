/*
 * Holds one assembly part row: an integer ID, company, project, assembly and destination names,
 * and a reference key and value.
 */
namespace TalnoLor.Logic.Objects
{
	internal class csAssemblyPart
	{
		internal int ID { get; set; }
		internal string CompanyName { get; set; }
		internal string ProjectName { get; set; }
		internal string AssemblyName { get; set; }
		internal string AssemblyDescription { get; set; }
		internal string DestinationName { get; set; }
		internal string RefKey { get; set; }
		internal string RefValue { get; set; }
	}
}
