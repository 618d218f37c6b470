/*
 * Holds per-side settings for a closed frame built on several surfaces, extending the frame type
 * data. The constructor fills cutout radii, connection radii and offsets from '#'-separated
 * settings and gives each offset a false skip flag. The brep lists and the centers stay null for
 * callers to fill.
 */
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TalnoLor.Logic.Objects
{
	internal class csNSurfaceClosedFrameData : CmdAddFrame.TypeData
	{
		internal List<Brep[]> sideSrfBreps { get; set; }	// SIDE SURFACE BREPS
		internal List<Brep[]> sideRefSolidBreps { get; set; }
		internal List<double> sideCutoutRs { get; set; }
		internal List<double> sideOffsetConnectionRs { get; set; }
		internal List<double> SideOffsets { get; set; }					
		internal List<bool> SideSkips { get; set; }						
		internal List<Point3d> SideCenters { get; set; }				

		public csNSurfaceClosedFrameData()
		{
			try
			{
				// Parsing uses the invariant culture, so "10#12.5" gives 10 and 12.5. An empty
				// setting or any bad number throws, and the catch then sets all four lists to
				// empty.
				sideCutoutRs = Properties.Settings.Default.frameNSurfaceClosedSideCutoutRs.Split('#').Select(r => double.Parse(r, CultureInfo.InvariantCulture)).ToList();
				sideOffsetConnectionRs = Properties.Settings.Default.frameNSurfaceClosedSideOffsetConnectionRs.Split('#').Select(r => double.Parse(r, CultureInfo.InvariantCulture)).ToList();
				SideOffsets = Properties.Settings.Default.frameNSurfaceClosedSideOffsets.Split('#').Select(r => double.Parse(r, CultureInfo.InvariantCulture)).ToList();
				SideSkips = SideOffsets.Select(r => false).ToList(); ;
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
