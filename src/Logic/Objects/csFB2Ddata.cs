using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects
{
	/// <summary>
	/// One numbered item of the scheme: identifiers, section data, extensions and curves before and
	/// after unrolling. SrfBrep may be null in the cases noted below.
	/// </summary>
	class csFB2Ddata
	{
		internal int Number { get; set; }
		internal string StiffenerID { get; set; }
		internal string ProfileID { get; set; }
		internal string BlockNo { get; set; }
		internal string Profile { get; set; }
		internal string Material { get; set; }
		internal string Axis { get; set; }
		internal double Thickness { get; set; }
		internal double StartExtension { get; set; }
		internal double EndExtension { get; set; }
		internal Brep SrfBrep { get; set; }				// IF SCHEME IS NORMAL IT IS FB2D BREP
														// IF IT IS A PROFILE FRAME SCHEME THAT GIRDER BREP OR FLATBAR BREP
		internal Curve PosFilteredSweepCrv { get; set; }// IF SCHEME IS NORMAL BENDING SWEEP CURVE IS BREP CURVE
														// IF IT IS A PROFILE FRAME SCHEME THAT GIRDER BENDING SWEEP CURVE OR FLATBAR BENDING SWEEP CURVE
														// AND SRFBREP IS NULL
		internal Curve unrolledBCrv { get; set; }
		internal List<Curve> markerCrvs { get; set; }
		internal Curve[] unrolledMarkerCrvs { get; set; }
	}
}
