/*
 * Pairs a stiffener object reference with a collar flag, a cutout type and four collar plate
 * cutout types as text.
 */
using Rhino.DocObjects;

namespace TalnoLor.Logic.Objects
{
	class csStiffenerCutData
	{
		internal ObjRef stiffenerRef { get; set; }
		internal bool isCollar { get; set; }
		internal string cutoutType { get; set; }
		internal string collarPlateCutoutTypeFB { get; set; }
		internal string collarPlateCutoutTypeTB { get; set; }
		internal string collarPlateCutoutTypeHP { get; set; }
		internal string collarPlateCutoutTypeAB { get; set; }
	}
}
