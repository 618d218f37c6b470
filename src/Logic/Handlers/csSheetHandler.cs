/*
 * Sorts and labels plate and marker geometry from the active Rhino document when building sheets.
 * Curves are split into plate, marker and text-marker sets by their object color. For each plate
 * group, the largest-area plate curve is picked, and plate curves are checked to lie at Z=0. Part
 * labels get a plane inside the outline (getPozPlane, which falls back to moveCentroid) and a
 * height scaled from the area. Marker texts pass through several formatting helpers and are added
 * to the shared CmdCreateSheet.plateObjs list, and texts inside a plate can be exploded into
 * curves. Failed checks select the offending objects, show a message and throw a plain Exception.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Properties;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace TalnoLor.Logic.Handlers
{
	internal class csSheetHandler
	{
		/// <summary>
		/// Only the object's own ObjectColor is compared, whatever its ColorSource, and ToArgb
		/// makes alpha count too. A ref with any other color lands in none of the lists, and each
		/// list holds whatever Curve() returns for its refs.
		/// </summary>
		internal static (List<Curve> pltCrvs, List<Curve> markerCrvs, List<Curve> txtMarkerCrvs) getCrvsByType(List<ObjRef> sameGroupRefs)
		{
			var pltCrvs = sameGroupRefs.Where(r => r.Object().Attributes.ObjectColor.ToArgb() == Color.FromKnownColor(KnownColor.Aqua).ToArgb()).Select(r => r.Curve()).ToList();
			var markerCrvs = sameGroupRefs.Where(r => r.Object().Attributes.ObjectColor.ToArgb() == Color.FromKnownColor(KnownColor.Yellow).ToArgb()).Select(r => r.Curve()).ToList();
			var txtMarkerCrvs = sameGroupRefs.Where(r => r.Object().Attributes.ObjectColor.ToArgb() == Color.FromKnownColor(KnownColor.Lime).ToArgb()).Select(r => r.Curve()).ToList();

			return (pltCrvs, markerCrvs, txtMarkerCrvs);
		}

		/// <summary>
		/// Keeps refs that are curves, carry an NSPlateNumber user string and have a computable
		/// area (closed planar curves), then orders them by area so the largest comes first. The
		/// area is computed twice per candidate at tolerance 0.1. If nothing qualifies, the whole
		/// group is selected and redrawn so the user sees it, then the failure is logged, shown and
		/// thrown.
		/// </summary>
		internal static ObjRef getPlateRef(List<ObjRef> groupObjRefs, string group)
		{
			ObjRef r = groupObjRefs
					.Where(r => r.Curve() != null)
					.Where(r => r.Object().Attributes.GetUserString("NSPlateNumber") != null) // curve NS Assembly Stiffeners plugin den geldiyse. 
					.Where(r => AreaMassProperties.Compute(r.Curve(), 0.1) != null) // curve olmadığı zaman hesaplamıyoruz
					.OrderByDescending(r => AreaMassProperties.Compute(r.Curve(), 0.1).Area) // en büyük alanlı curve başta :)
					.FirstOrDefault();

			if (r == null)
			{
				var doc = RhinoDoc.ActiveDoc;
				doc.Objects.UnselectAll();
				foreach (ObjRef r2 in groupObjRefs) doc.Objects.Select(r2.ObjectId, true, true);
				doc.Views.Redraw();

				csLogger.log("SELECTED CURVE(S) HAS NO VALID PLATE CURVE! '" + group + "'"); csLogger.showMB("SELECTED CURVE(S) HAS NO VALID PLATE CURVE! '" + group + "'"); 
				throw new Exception();
			}

			return r;
		}
		/// <summary>
		/// Only the center of the tight bounding box is tested against a tolerance of 0.001. A
		/// curve at Z=0.0005 passes, one at Z=0.002 fails, and a tilted curve whose box is centered
		/// at zero also passes. Failures are collected first so they can all be selected before the
		/// message is shown.
		/// </summary>
		internal static void controlZValues(ObjRef[] plateRefs)
		{
			List<ObjRef> bad = new List<ObjRef>();

            foreach (ObjRef r in plateRefs)
            {
                if (Math.Abs(r.Geometry().GetBoundingBox(true).Center.Z) > 0.001) 
					bad.Add(r);
            }

            if (bad.Count > 0)
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                doc.Objects.UnselectAll();
                foreach (ObjRef r in bad) doc.Objects.Select(r, true, true);

                csLogger.showMB("SELECTED CURVES' Z VALUES SHOULD BE ZERO!");
                throw new Exception();
            }
		}
		/// <summary>
		/// Refs without NSPlateGroup are skipped and duplicates are dropped. The result is then
		/// sorted numerically after removing hyphens, so "1-10" counts as 110 and "2-3" as 23,
		/// putting "2-3" first. Any other non-digit character makes Convert.ToInt32 throw.
		/// </summary>
		internal static List<string> getPlateGroups(ObjRef[] plateRefs)
		{
			List<string> groups = new List<string>(); // plate groupları olacak
			foreach (ObjRef r in plateRefs)
			{
				string groupStr = r.Object().Attributes.GetUserString("NSPlateGroup");

				if (groupStr == null) { continue; }
				if (!groups.Contains(groupStr)) groups.Add(groupStr);
			}

			return groups.OrderBy(r => Convert.ToInt32(r.Replace("-", ""))).ToList();
		}
		/// <summary>
		/// Exact string match; refs without NSPlateGroup yield null and never match a non-null
		/// group.
		/// </summary>
		internal static List<ObjRef> getGroupObjRefs(ObjRef[] plateRefs, string group)
		{
			return plateRefs.Where(r => r.Object().Attributes.GetUserString("NSPlateGroup") == group).ToList();
		}

		/// <summary>
		/// Finds the curve points closest to two probes far away: one in -X at the centroid's Y,
		/// one in -Y at the centroid's X. Their X and Y give an approximate lower-left point of the
		/// plate, placed at Z=0.
		/// </summary>
		internal static Point3d getPlateMinPt(Curve pltCrv)
		{
			var areaMassProp = AreaMassProperties.Compute(pltCrv, 0.1);
			var centroid = areaMassProp.Centroid;

			pltCrv.ClosestPoint(new Point3d(-999999, centroid.Y, 0.0), out double parmX); 
			pltCrv.ClosestPoint(new Point3d(centroid.X, -999999, 0.0), out double parmY); 
			var minPtP0 = new Point3d(pltCrv.PointAt(parmX).X, pltCrv.PointAt(parmY).Y, 0.0); // bu min olmuş oldu

			return minPtP0;
		}
		/// <summary>
		/// When isAllColors is true the color argument is ignored and every document object is
		/// scanned. Only TextObjects are kept.
		/// </summary>
		internal static List<RhinoObject> getTextsInPlate(RhinoObject plateCrvObj, Color color, bool isAllColors = false)
		{
			RhinoDoc doc = RhinoDoc.ActiveDoc;


			Curve plateCrv = plateCrvObj.Geometry as Curve;
			RhinoObject[] partObjs;
			if (!isAllColors) partObjs = doc.Objects.FindByDrawColor(color, false); // text kollarını alıyoruz
			else
			{
				partObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject);
			}

			List<RhinoObject> textsInThePlateCrv = new List<RhinoObject>();
			foreach (var obj in partObjs)
			{
				TextObject textObj = obj as TextObject; if (textObj == null) { continue; }

				plateCrv.TryGetPlane(out Plane plane, 0.1);
				Plane textPlane = textObj.TextGeometry.Plane; 
				double tol = 0.1;
				bool isInPlate = false;
				var intersCrvPlane = Intersection.CurvePlane(plateCrv, textPlane, tol);
				// A curve lying in the text's plane gives an overlap event, whereas a curve that
				// merely crosses the plane gives point events and is rejected.
				if (intersCrvPlane != null) isInPlate = intersCrvPlane[0].IsOverlap; // text bir kere curve çizgisine değiyorsa içindedir diyoruz :) overlap olamıyor galiba
				if (isInPlate) // BIRBIRININ IÇINDEDIR DIYORUZ
				{
					var bbox = plateCrv.GetBoundingBox(true);
					// Strict comparisons exclude origins exactly on the box edge. The test uses
					// the XY bounding box only, so on an L-shaped plate a text in an empty corner
					// of the box still counts.
					if (textPlane.OriginX > bbox.Min.X && textPlane.OriginY > bbox.Min.Y)
						if (textPlane.OriginX < bbox.Max.X && textPlane.OriginY < bbox.Max.Y)
							textsInThePlateCrv.Add(obj);
				}
			}

			return textsInThePlateCrv;
		}
		/// <summary>
		/// The name is the parent's number plus "S" plus the lowest positive index not yet used by
		/// its scraps. With no scraps the result is number+"S1".
		/// </summary>
		internal static string getScrapPlateName(int scrapOfId) // scrap olmasının asıl sebebi: önceki cutlarda içeriden bir kesim önceki nestin içerisine takılmamış olabilir. onu fark edip (bizim tablodan bakarak) böyle bir şey olursa "scrap" diyip ver diyoruz , yeni nestte şöyle dedik 
		{
			var scrapList = repoPlate.getScrapsOfPlate(scrapOfId);
			var scrapRecord = repoPlate.getPlateRec(scrapOfId);

			if (scrapList.Count == 0) { return scrapRecord.Number + "S1"; }


			// A scrap's index is read after whichever of F or S occurs last in its number. For
			// example, "P12F2" gives 2 and "P12S3" gives 3, and both lists are merged. A
			// non-numeric suffix makes Convert.ToInt32 throw.
			var F = scrapList.Where(r => r.Number.Contains("F") && r.Number.LastIndexOfAny(new char[] { 'F', 'S' }) == r.Number.LastIndexOf('F')).Select(r => Convert.ToInt32(r.Number.Substring(r.Number.LastIndexOf('F') + 1))).ToList();
			var S = scrapList.Where(r => r.Number.Contains("S") && r.Number.LastIndexOfAny(new char[] { 'F', 'S' }) == r.Number.LastIndexOf('S')).Select(r => Convert.ToInt32(r.Number.Substring(r.Number.LastIndexOf('S') + 1))).ToList();

			List<int> scrapNumberList = new List<int>();
			scrapNumberList.AddRange(F);
			scrapNumberList.AddRange(S);

			var sortedNumList = scrapNumberList.OrderBy(r => r).ToList();

			string number = string.Empty;
			for (int i = 1; i <= sortedNumList.Count; i++)
			{
				if (sortedNumList[i - 1] != i)
				{
					number = i.ToString();
					break;
				}
			}

			if (number == string.Empty)
				number = (sortedNumList.Count + 1).ToString();

			return scrapRecord.Number + "S" + number;
		}
		/// <summary>
		/// The doc argument is replaced by the active document. The centroid and area must be
		/// computable, otherwise the curve is selected and an exception is thrown. Returns the Id
		/// of the main label; when the format setting is BlockAssemblyNumber, a second number text
		/// is also added.
		/// </summary>
		internal static Guid AddTextForPart(RhinoObject bCurveObj, RhinoDoc doc)
		{
			doc = RhinoDoc.ActiveDoc;

			double tol = 0.1;
			Curve kesimCurve = bCurveObj.Geometry as Curve;
			var areaMassProp = AreaMassProperties.Compute(kesimCurve, tol); 
			if (areaMassProp == null)
			{
				csLogger.showMB($"Can not calculate area of selected curve!");
				doc.Objects.Select(bCurveObj.Id, true, true);
				throw new Exception();
			}

			double area = areaMassProp.Area;
			Point3d centroid = areaMassProp.Centroid;
			// Part ID lookup order: from the curve geometry, then the object with false, the
			// object name, the nestedPOZ user string, and finally the object with true. The first
			// non-null value wins.
			string pozString = csPartHandler.GetPartID(kesimCurve); if (pozString == null) pozString = csPartHandler.GetPartID(bCurveObj, false); if (pozString == null) pozString = bCurveObj.Name; if (pozString == null) pozString = bCurveObj.Attributes.GetUserString("nestedPOZ"); if (pozString == null) pozString = csPartHandler.GetPartID(bCurveObj, true);
			

			Plane pozPlane = getPozPlane(kesimCurve, doc); 
			double height = getTextHeight(kesimCurve, tol);

			string partText = SetPartIDFormat(pozString, bCurveObj);

			Guid texID = Rhino.RhinoDoc.ActiveDoc.Objects.AddText(partText, pozPlane, height, "Arial", false, false, Rhino.Geometry.TextJustification.MiddleCenter); //İşleri karıştırmamak için burada yapıyorum, herşeyi aynı anda koymayı deneme :D
						
			// FindByFullPath returns the given -2 when the layer is missing, which triggers
			// creation of a black layer. The part curve goes to the cut/milling layer and the text
			// to the text layer; any other option value leaves layers untouched.
			if (TalnoLor.Properties.Settings.Default.createSheetLayerOption == "Velvevio")
			{
				RhinoObject texRhObj = new ObjRef(texID).Object();
				var layerIndex_te = doc.Layers.FindByFullPath("SB_TEXT", -2); var layerIndex_mi = doc.Layers.FindByFullPath("SB_MILLING", -2);
				if (layerIndex_te == -2) layerIndex_te = doc.Layers.Add("SB_TEXT", Color.Black); if (layerIndex_mi == -2) layerIndex_mi = doc.Layers.Add("SB_MILLING", Color.Black);
				bCurveObj.Attributes.LayerIndex = layerIndex_mi; bCurveObj.CommitChanges(); texRhObj.Attributes.LayerIndex = layerIndex_te; texRhObj.CommitChanges();
			}
			else if (TalnoLor.Properties.Settings.Default.createSheetLayerOption == "Valvivel")
			{
				RhinoObject texRhObj = new ObjRef(texID).Object();
				var layerIndex_te = doc.Layers.FindByFullPath("NTL_TEXT", -2); var layerIndex_mi = doc.Layers.FindByFullPath("NTL_CUT", -2);
				if (layerIndex_te == -2) layerIndex_te = doc.Layers.Add("NTL_TEXT", Color.Black); if (layerIndex_mi == -2) layerIndex_mi = doc.Layers.Add("NTL_CUT", Color.Black);
				bCurveObj.Attributes.LayerIndex = layerIndex_mi; bCurveObj.CommitChanges(); texRhObj.Attributes.LayerIndex = layerIndex_te; texRhObj.CommitChanges();
			}
				

			if (Properties.Settings.Default.unrolledPlateTextFormat == "BlockAssemblyNumber")
			{
				AddNumberTextSeparate(doc, pozString, pozPlane, height);
			}

			return texID;
		}
		/// <summary>
		/// The origin moves by -2*height along world X, not along the plane's X axis; height 30
		/// moves it 60 units left. Only the part after the first hyphen is shown. With no hyphen,
		/// index 1 throws, the exception is swallowed and the full string is used.
		/// </summary>
		private static void AddNumberTextSeparate(RhinoDoc doc, string pozString, Plane pozPlane, double height)
		{
			pozPlane = new Plane(pozPlane.Origin + new Point3d(-2 * height, 0, 0), pozPlane.XAxis, pozPlane.YAxis);

			try { pozString = pozString.Split(new char[] { '-' })[1]; } catch { }
			Guid texID = RhinoDoc.ActiveDoc.Objects.AddText(pozString, pozPlane, height, "Arial", false, false, TextJustification.MiddleCenter);
			RhinoObject texRhObj = new ObjRef(texID).Object();
			var layerIndex_te = doc.Layers.FindByFullPath("NTL_MARK", -2);
			if (layerIndex_te == -2) layerIndex_te = doc.Layers.Add("NTL_MARK", Color.Black);
			texRhObj.Attributes.LayerIndex = layerIndex_te; texRhObj.CommitChanges();
		}

		/// <summary>
		/// If a custom name is set and its type isn't NewNumber, the nestedNSBlockName line is
		/// prefixed before formatting. The hyphen split below then sees the prefix, so
		/// "BLK\nB12-305" gives ss[0]="BLK\nB12".
		/// </summary>
		private static string SetPartIDFormat(string pozString, RhinoObject bCurveObj)
		{
			if (Settings.Default.AddBlockToCustomName2Ds)
			{
				if (!string.IsNullOrWhiteSpace(bCurveObj.Attributes.GetUserString("nestedPartCustomName")) && bCurveObj.Attributes.GetUserString("nestedPartCustomNameType") != "NewNumber") // nestede assembly kısaltma girmek için (Pro) denilip girilmişshit
					pozString = bCurveObj.Attributes.GetUserString("nestedNSBlockName") + "\n" + pozString;
			}
			string color1 = "";
			if (TalnoLor.Properties.Settings.Default.unrolledPlateTextFormat == "FullPartID")
			{
				color1 = pozString;
			}
			else if (TalnoLor.Properties.Settings.Default.unrolledPlateTextFormat == "BlockAndNumber")
			{
				try 
				{ 
					var ss = pozString.Split(new char[] { '-' }); 
					color1 = ss[0] + "\n" + ss[1]; 
				} 
				catch { color1 = pozString; }
			}
			else
			{
				try 
				{ 
					var ss = pozString.Split(new char[] { '-' }); 
					color1 = ss[0] + "\n" + bCurveObj.Attributes.GetUserString("nestedNDAssemblyName"); 
				}
				catch { color1 = pozString; }
			}

			return color1;
		}
		/// <summary>
		/// Height is 30 up to area 2000 and 60 from 2,000,000; between them it is linear. Area
		/// 1,002,000 gives 30+0.000015*1,000,000=45, and just under the top it reaches about 59.97.
		/// </summary>
		internal static double getTextHeight(Curve kesimCurve, double tol)
		{
			var areaMassProp = AreaMassProperties.Compute(kesimCurve, tol);
			double area = areaMassProp.Area;
			if (area <= 2000) 
				return 30; 
			else 
				if (area >= 2000000) 
					return 60; 
				else 
					return 30 + 0.000015 * (area - 2000);
		}
		/// <summary>
		/// The text X axis follows the longest segment, taken as the chord between 48% and 52% of
		/// its length. Y is that axis rotated 90° about world Z. If the centroid lies inside the
		/// outline it is the origin; otherwise moveCentroid searches toward that segment's
		/// midpoint.
		/// </summary>
		internal static Plane getPozPlane(Curve kesimCurve, RhinoDoc doc)
		{
			double tol = 0.1;
			var areaMassProp = AreaMassProperties.Compute(kesimCurve, tol);
			var centrPt = areaMassProp.Centroid;

			// A single-span curve yields no segments, so the whole curve is measured instead.
			Curve[] segments = kesimCurve.DuplicateSegments();
			if (segments.Count() == 0) segments = new Curve[] { kesimCurve };

			double max = 0;
			Curve maxLenCrv = null;
			foreach (var segment in segments)
			{
				if (segment.GetLength() > max)
				{
					max = segment.GetLength();
					maxLenCrv = segment;
				}
			}

			bool value1 = kesimCurve.Contains(areaMassProp.Centroid, Plane.WorldXY, tol) == PointContainment.Inside;
			if (value1) { var x = maxLenCrv.PointAtNormalizedLength(0.52) - maxLenCrv.PointAtNormalizedLength(0.48); var xPerp = new Vector3d(x); xPerp.Rotate(Math.PI / 2, Vector3d.ZAxis); return new Plane(centrPt, x, xPerp); }

			var midPt = maxLenCrv.PointAtNormalizedLength(0.50);
			var pozPlane = moveCentroid(kesimCurve, maxLenCrv, centrPt, midPt, tol);

			return pozPlane;
		}
		/// <summary>
		/// Steps one unit at a time from the centroid toward midPt. The first inside point becomes
		/// minPt, stepping continues (at most 9000 more) until it leaves the outline, and that
		/// point is maxPt. The origin is their midpoint: entering at 40 and leaving at 100 along
		/// the line gives an origin at 70.
		/// </summary>
		internal static Plane moveCentroid(Curve kesimCurve, Curve maxLenCrv, Point3d centroid, Point3d midPt, double tol)
		{
			// Normalized so each translation moves exactly one model unit.
			Vector3d mainRslDir = (midPt - centroid) / (midPt - centroid).Length;

			int i = 0;
			Point3d nw = new Point3d(centroid);
			Point3d minPt = default(Point3d);
			Point3d maxPt = default(Point3d);
			while (true)
			{
				i++;
				nw.Transform(Transform.Translation(mainRslDir));
				minPt = new Point3d(nw); // ilk kıymetimiz bu olmuş oldu
				if (kesimCurve.Contains(nw, Plane.WorldXY, tol) == PointContainment.Inside)
				{
					for (int jj = 0; jj < 9000; jj++) // o şekilde içinde olmayana kadar yavaş yavaş modif ediyoruz, ikisinin arasındaki değer de total length galiba
					{
						nw.Transform(Transform.Translation(mainRslDir));
						if (kesimCurve.Contains(nw, Plane.WorldXY, tol) != PointContainment.Inside)
						{
							break;
						}
					}

					maxPt = new Point3d(nw);
					break;
				}

				if (i > 100000) { nw = centroid; break; } // inside diye bişi olmayacaksa yapamyz diyo galiba
			}

			Vector3d vec = (maxPt - minPt) / 2;
			minPt.Transform(Transform.Translation(vec));
			maxLenCrv.ClosestPoint(minPt, out double param);
			var x = maxLenCrv.PointAtNormalizedLength(0.52) - maxLenCrv.PointAtNormalizedLength(0.48); var xPerp = new Vector3d(x); xPerp.Rotate(Math.PI / 2, Vector3d.ZAxis);
			return new Plane(minPt, x, xPerp);
		}
		
		/// <summary>
		/// For each marker at least minLenForAddingTextToMarkerCrv long, builds its text, places it
		/// beside the marker on a plane from the start point, a point along the curve and the start
		/// of a copy offset by 50, then adds it in red. Returns only the Ids of the texts created;
		/// skipped markers add nothing.
		/// </summary>
		internal static List<Guid> addTextInfoToMarkers(List<RhinoObject> markerList)
		{
			List<Guid> txtIDList = new List<Guid>();

			var dirLabels = new string[] { "Up", "Down", "Fwd", "Aft", "Stb", "Ps" };

			foreach (var markaObj in markerList)
			{
				Curve markaCrv = markaObj.Geometry as Curve; double markaLenth = markaCrv.GetLength();
				if (markaLenth < Settings.Default.minLenForAddingTextToMarkerCrv) continue;

				RhinoDoc doc = RhinoDoc.ActiveDoc;
				
				string markaText = markaCrv.GetUserString("POZ"); if (markaText == null) { markaText = markaObj.Attributes.GetUserString("nestedPOZ"); }
				if (Settings.Default.setMarkersStiffenerFormat == "WithID") if (markaObj.Attributes.GetUserString("TableID") != null) markaText = markaText + "_" + markaObj.Attributes.GetUserString("TableID");
				// NoText mode keeps only direction labels and texts starting with "Ext.",
				// "Support" or "Frame".
				if (Settings.Default.setMarkersStiffenerFormat == "NoText" && markaText != null && IsNoTextMarker(markaText, dirLabels)) markaText = null;

				if (markaText == null) { continue; }

				// The OS- prefix is added before fixLBformat, which looks for it in the first
				// hyphen segment.
				if (markaObj.Attributes.GetUserString("nestedNSOnOtherSideForMarker") == "True") markaText = "OS-" + markaText;

				markaCrv.TryGetPlane(out Plane markaPlane, 0.1);
				markaCrv.PerpendicularFrameAt(0, out Plane perpFrame);

				Curve pozMovCrv = csMethods.getMovedCurve(markaCrv, 50);
				if (pozMovCrv == null) { continue; }

				// A 30-long marker puts the second plane point at 15; anything 35 or longer uses
				// 20.
				var point2_len = (markaLenth < 35) ? markaLenth / 2 : 20; // 20 mm feed atıyoruz, markaLenth/2 lik bölgeye pozu kırık bir çizgiyle koyuyoruz
				// A downward plane Z is flipped, which swaps X and Y, and then turned a quarter
				// turn about the new Z so that Z faces up.
				Plane plane = new Plane(markaCrv.PointAtStart, markaCrv.PointAtLength(point2_len), pozMovCrv.PointAtStart); markaPlane = plane; if (markaPlane.ZAxis[2] < 0) { markaPlane.Flip(); markaPlane.Rotate(Math.PI / 2, markaPlane.ZAxis);  } // Z -Flip olmuşsa, bu bir bakıssıra zınk diye çıkıyor

				// Includes the current marker itself; locateDirTextPlane skips entries whose text
				// equals the current one.
				var recentTableStiff_OthrSide = markerList.Where(r => r.Attributes.GetUserString("nestedPartID") == markaObj.Attributes.GetUserString("nestedPartID")).ToList();
				if (dirLabels.Contains(markaText)) markaPlane = locateDirTextPlane(markaPlane, recentTableStiff_OthrSide, dirLabels, markaText, markaCrv); // bu aslında yada Stiffener index Order oalrak sıralanan markaları sıraladığımızda bakılabilir. Ancak bu şekil de yapıyorduk. Bölgedeki bütün markaları inceliyor. Böylece Up curveune Down a yazısının yazılmasını engelliyor. İçerden marka çekip çalmayın lan :)

				fixLBformat(ref markaText);

				// Direction texts scale with marker length at 20 per 45, so a 90-long marker gets
				// height 40; all others use 20.
				double textHeight = IsDirMarkerText(markaText) ? GetDirMarkerTextHeight(markaLenth) :  20;
				Guid textID = RhinoDoc.ActiveDoc.Objects.AddText(markaText, markaPlane, textHeight, "Arial", false, false, TextJustification.BottomLeft, new ObjectAttributes() { ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject, ObjectColor = Color.Red });
				txtIDList.Add(textID);

				if (Properties.Settings.Default.createSheetLayerOption == "Velvevio")
				{
					var textRhObj = new ObjRef(textID).Object();
					var layerIndex = doc.Layers.FindByFullPath("SB_TEXT", -2);
					if (layerIndex == -2) layerIndex = doc.Layers.Add("SB_TEXT", Color.Black);
					textRhObj.Attributes.LayerIndex = layerIndex; textRhObj.CommitChanges(); layerIndex = doc.Layers.FindByFullPath("SB_MARKING", -2); if (layerIndex == -2) layerIndex = doc.Layers.Add("SB_MARKING", Color.Black); markaObj.Attributes.LayerIndex = layerIndex; markaObj.CommitChanges();
				}
				else if(Properties.Settings.Default.createSheetLayerOption == "Valvivel")
				{
					var textRhObj = new ObjRef(textID).Object();
					var layerIndex = doc.Layers.FindByFullPath("NTL_TEXT", -2);
					if (layerIndex == -2) layerIndex = doc.Layers.Add("NTL_TEXT", Color.Black);
					textRhObj.Attributes.LayerIndex = layerIndex; textRhObj.CommitChanges(); 
					layerIndex = doc.Layers.FindByFullPath("NTL_MARK", -2); if (layerIndex == -2) layerIndex = doc.Layers.Add("NTL_MARK", Color.Black); 
					markaObj.Attributes.LayerIndex = layerIndex; markaObj.CommitChanges();
				}
				    

				// The angle is between the start and end points taken as position vectors from the
				// world origin. The fetched text entity is then rotated by it about the plane's X
				// axis through the marker start.
				Vector3d yukariYon = new Vector3d(markaCrv.PointAtStart);
				Vector3d asagiYon = new Vector3d(markaCrv.PointAtEnd);

				var angle = Vector3d.VectorAngle(yukariYon, asagiYon);
				TextEntity textEnt = null;
				RhinoObject textObj = RhinoDoc.ActiveDoc.Objects.FindId(textID);
				if (textObj != null) textEnt = textObj.Geometry as TextEntity;

				if (markaCrv != null && textEnt != null) textEnt.Rotate(angle, markaPlane.XAxis, markaCrv.PointAtStart);

				// Union rebuilds the shared list with the new text object appended.
				CmdCreateSheet.plateObjs = CmdCreateSheet.plateObjs.Union(new List<RhinoObject> { new ObjRef(textID).Object() }).ToList(); // yazılar plateler yine dışarıdaki plate listesine eklendi
			}

			return txtIDList;
		}

		/// <summary>
		/// Returns true for texts that NoText mode drops.
		/// </summary>
		private static bool IsNoTextMarker(string markaText, string[] dirLabels)
		{
			if (dirLabels.Contains(markaText)) return false;
			if (markaText.StartsWith("Ext.")) return false;
			if (markaText.StartsWith("Support")) return false;
			if (markaText.StartsWith("Frame")) return false;
			return true;
		}
		private static double GetDirMarkerTextHeight(double markaLength)
		{
			return markaLength * 20 / 45;
		}
		private static bool IsDirMarkerText(string markaText)
		{
			if (new string[] { "Up", "Down", "Aft", "Fwd", "Stb", "Ps" }.Contains(markaText))
				return true;
			else return false;
		}
		/// <summary>
		/// Rewrites LB profile texts. For example, "OS-LB 200x10+50x12" loses its spaces, splits
		/// into "OS" and "LB200x10+50x12", and becomes "OS-L10x50x12". The number before the first
		/// x is dropped.
		/// </summary>
		private static void fixLBformat(ref string markaText)
		{
			if (markaText.Contains("LB"))
			{
				markaText = markaText.Replace(" ", "");
				var OS_rslt = markaText.Split("-".ToArray());
				var parts = OS_rslt.Last().Split("+".ToArray());
				
				var t_w = parts.First().Split("x".ToArray());
				var f_b = parts.Last().Split("x".ToArray());

				string s = "";

				if (OS_rslt[0].Contains("OS")) s += "OS-";
				s += "L" + t_w.Last() + "x" + f_b.First() + "x" + f_b.Last();

				markaText = s;
			}
		}
		/// <summary>
		/// The last other direction marker in the list wins. The plane moves by the vector from the
		/// first intersection point to the current marker's endpoint farther from it. A marker from
		/// (0,0) to (100,0) crossed at (10,0) shifts the plane by (90,0,0). Any exception, such as
		/// no intersection, returns the plane unmoved.
		/// </summary>
		private static Plane locateDirTextPlane(Plane markaPlane, List<RhinoObject> markerList, string[] dirLabels, string recentMarkerText, Curve recentMarkerCurve)
		{
			try //! direction markları farkettirmeden ilerlesin tamamen!
			{
				Curve sisteminRefUpCrv = null;
				foreach (RhinoObject obj in markerList)
				{
					var objCrv = obj.Geometry as Curve;
					var objPoz = objCrv.GetUserString("POZ"); if (objPoz == null) objPoz = obj.Attributes.GetUserString("nestedPOZ");
					if (dirLabels.Contains(objPoz) && recentMarkerText != objPoz) sisteminRefUpCrv = objCrv; // yönlerle ilgili bölgelerde basitçe recenttMarkerCrv' nun karşısındaki diğer ShellModi markerları ile eşleştiriyoruz (direction yazılarının fix olması için bunu yapmamıza gerek yoktu ama)
				}

				if (sisteminRefUpCrv == null) return markaPlane;

				var endPtOfOtherCrv = Intersection.CurveCurve(recentMarkerCurve, sisteminRefUpCrv, 0.1, 0.1)[0].PointA;
				var altranitivePtOnTableMarker = recentMarkerCurve.PointAtStart.DistanceTo(endPtOfOtherCrv) < recentMarkerCurve.PointAtEnd.DistanceTo(endPtOfOtherCrv) ? recentMarkerCurve.PointAtEnd : recentMarkerCurve.PointAtStart;
				markaPlane.Translate(altranitivePtOnTableMarker - endPtOfOtherCrv);
			}
			catch (Exception) { }

			return markaPlane;
		}

		#region Sheet Marker Text
		/// <summary>
		/// Each text found in the plate, of any color, is copied into the document and set to the
		/// first non-italic, non-bold face of the named font. The copy is exploded into curves,
		/// which are tagged with NSExportSheetTextMarkerCurve. Color.FromArgb(0,255,255) has full
		/// alpha and equals KnownColor.Aqua by ARGB, so getCrvsByType would sort these curves into
		/// its plate list.
		/// </summary>
		internal static IEnumerable<RhinoObject> CreateTextMarkerCurves(RhinoObject plateCrvObj)
		{
			var textList_tmp = getTextsInPlate(plateCrvObj, Color.FromArgb(0, 0, 0), true);

			List<RhinoObject> markCrvList = new List<RhinoObject>();

			RhinoDoc doc = RhinoDoc.ActiveDoc;
			foreach (var txtObj in textList_tmp)
			{
				var textEntity = (txtObj as TextObject).TextGeometry;
				Guid textID = doc.Objects.AddText(textEntity);
				RhinoObject textRhObj = new ObjRef(textID).Object();

				(textRhObj as TextObject).TextGeometry.Font = Rhino.DocObjects.Font.InstalledFonts("SLF-RHN Architect").Where(r => !r.Italic & !r.Bold).FirstOrDefault();
				textRhObj.CommitChanges();

				var textCrvs = UseExplodeCmd(textRhObj);
				foreach (RhinoObject crv in textCrvs) { crv.Attributes.ColorSource = ObjectColorSource.ColorFromObject; crv.Attributes.ObjectColor = Color.FromArgb(0, 255, 255); crv.Attributes.SetUserString("NSExportSheetTextMarkerCurve", "true"); crv.CommitChanges(); }
				markCrvList.AddRange(textCrvs);
			}

			return markCrvList;
		}
		/// <summary>
		/// Selects only the input, then runs the scripted Explode between two reads of
		/// NextRuntimeSerialNumber. Existing objects whose serial falls in that range are the ones
		/// created during the command: reads of 500 and 505 check serials 500 to 504.
		/// </summary>
		internal static List<RhinoObject> UseExplodeCmd(RhinoObject inputObj)
		{
			RhinoDoc doc = RhinoDoc.ActiveDoc; doc.Objects.UnselectAll(); doc.Objects.Select(inputObj.Id, true, true); doc.Views.Redraw();
			uint iBeforeComm = RhinoObject.NextRuntimeSerialNumber;
			var s = RhinoApp.RunScript("_-Explode _enter", false);
			uint iAfterComm = RhinoObject.NextRuntimeSerialNumber;

			List<RhinoObject> outObjs = new List<RhinoObject>();
			for (uint i = iBeforeComm; i < iAfterComm; i++) { var obj = doc.Objects.Find(i); if (obj != null) outObjs.Add(obj); }

			return outObjs;
		}
		#endregion
	}

}
