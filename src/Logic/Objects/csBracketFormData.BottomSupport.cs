/*
 * Extends the partial bracket form data with two vertex arrays and two lists of stiffener planes.
 * It also derives bottom support form data, which adds a stiffener surface, object references and
 * named dimension values.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace TalnoLor.Logic.Objects
{
	internal partial class csBracketFormData
	{
		internal Point3d[] vertices;
		internal Point3d[] vertices2;
		internal List<Plane> firstStiffenerPlanes;
		internal List<Plane> secondStiffenerPlanes;
	}

	internal static class manuelBracketDesigner
	{
		/// <summary>
		/// One shared instance, so values set by one caller stay visible to every later caller.
		/// </summary>
		internal static csBottomSupportFormData BS = new csBottomSupportFormData();
	}
	
	internal class csBottomSupportFormData : csBracketFormData
	{
		internal Surface firstStiffenerSrf;
		internal ObjRef sideSrfRef;
		internal ObjRef[] secondStiffenerSrfRefs;

		internal double H1;
		internal double H2;
		internal double A;
		internal double B;
		internal double C;
		internal double D;
		internal double E;
		internal double cutLen;
		internal double E1;
		internal double E2;
		internal double cutoutR;
		internal double R1;
		internal double R2;
		internal double R3;
		internal double R4;

		string type;
	}
}
