/*
 * Holds the settings for an open frame built on several surfaces, extending the frame type data
 * with start and end girder and flatbar geometry, per-side lists and end values. The constructor
 * reads angles and cutout radii straight from settings and zeroes the start and end C and E
 * values. It then parses the side lists from '#'-separated text.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TalnoLor.Logic.Objects
{
	internal class csNSurfaceOpenFrameData : CmdAddFrame.TypeData
	{
		internal List<Brep[]> sideSrfBreps { get; set; }
		internal Brep[] girderStartBreps { get; set; }         // IN MODEL SPACE START POINT WHERE THE ORIGIN OF FRAME SET         
		internal Brep[] girderEndBreps { get; set; }           // FB CUTOUT IS IN CONNECTION FRAME COORDINATES USING BASE POINT !!!
		internal Brep fbStartBrep { get; set; }                // THIS BREP CAN BE THE WEB OR WEB FRAME BASED ON CONNECTION TYPE
		internal Brep fbEndBrep { get; set; }                  // TYPE OF THIS FB CAN CHANGE BY THE CONNECTION TYPE!!!
		internal double startFBAngle { get; set; }
		internal double startFBCutoutR { get; set; }
		internal double startC { get; set; }                   
		internal double startE { get; set; }                   
		internal List<double> sideCutoutRs { get; set; }
		internal List<double> sideOffsetConnectionRs { get; set; }
		internal List<double> SideOffsets { get; set; }                 
		internal List<bool> SideSkips { get; set; }                               
		internal List<Point3d> SideCenters { get; set; }                
		internal double endC { get; set; }                     
		internal double endE { get; set; }                     
		internal double endFBAngle { get; set; }
		internal double endFBCutoutR { get; set; }
		internal double endGirderCutoutR { get; set; }

		public csNSurfaceOpenFrameData()
		{
			// Null breps mean no girder or flatbar geometry is set; sideSrfBreps and SideCenters
			// are also left null.
			girderStartBreps = null;
			girderEndBreps = null;
			fbStartBrep = null;
			fbEndBrep = null;
			// Each new instance takes the stored setting at construction time, so a later settings
			// change affects only objects made after it.
			startFBAngle = Properties.Settings.Default.frameNSurfaceOpenStartFBAngle;
			startFBCutoutR = Properties.Settings.Default.frameNSurfaceOpenStartFBCutoutR;
			startC = 0;
			startE = 0;
			endC = 0;
			endE = 0;
			endFBAngle = Properties.Settings.Default.frameNSurfaceOpenEndFBAngle;
			endFBCutoutR = Properties.Settings.Default.frameNSurfaceOpenEndFBCutoutR;
			endGirderCutoutR = Properties.Settings.Default.frameNSurfaceOpenEndGirderCutoutR;

			// IF THE SETTINGS CANNOT PARSED RETURN EMPTY LISTS
			try
			{
				// With "5#8" this gives 5 and 8. An empty setting or text such as "5#x" throws,
				// and all four lists are reset to empty, including any already parsed.
				sideCutoutRs = Properties.Settings.Default.frameNSurfaceOpenSideCutoutRs.Split('#').Select(r => double.Parse(r, CultureInfo.InvariantCulture)).ToList();
				sideOffsetConnectionRs = Properties.Settings.Default.frameNSurfaceOpenSideOffsetConnectionRs.Split('#').Select(r => double.Parse(r, CultureInfo.InvariantCulture)).ToList();
				SideOffsets = Properties.Settings.Default.frameNSurfaceOpenSideOffsets.Split('#').Select(r => double.Parse(r, CultureInfo.InvariantCulture)).ToList();
				// One false skip flag per offset keeps SideSkips the same length as SideOffsets.
				SideSkips = SideOffsets.Select(r => false).ToList();
			}
			catch
			{
				sideCutoutRs = new List<double>();
				sideOffsetConnectionRs = new List<double>();
				SideOffsets = new List<double>();
				SideSkips = new List<bool>();
			}
		}
	}
}
