/*
 * Turns a hull part surface into a bending scheme of support outlines and then lays that scheme
 * out on a drawing page. getContourCrvs slices the surface with YZ planes, using either frame
 * positions or a fixed interval (via getFrameContours and processFrame), and with XZ planes spread
 * across its Y extent (getLongitudeContours). Each curve is tagged with the user strings
 * "NSContourType", "contourID" and "NSContourName", which later steps read back.
 * buildMarcheSupports closes each slice into a planar outline and collects marker curves where
 * other supports cross it and label points where part edges cross it. It then flattens each
 * outline into world XY. addLayoutMarche moves the drawn objects far along negative X and shows
 * them in a new page's locked top detail, and addText places black annotation text on the
 * SchemaObjects layer.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic.Handlers;
using Rhino.Display;
using System.Data;
using TalnoLor.Logic.Objects;
using System.Drawing;
using TalnoLor.Properties;
using TalnoLor.Logic.Extensions;

namespace TalnoLor
{
    public partial class CmdAddHullBendingParts : Command
    {
        /// <summary>
        /// Finds the corner where h1 and v1 cross (as infinite lines), offsets it by padding in X
        /// and Y, and adds the text there, justified bottom-left. The new object's id is also kept
        /// in the shared globalTextGuid.
        /// </summary>
        internal static TextEntity addText(string text, Rhino.Geometry.Line h1, Rhino.Geometry.Line v1, int textHeight, int padding)
        {
            double a, b;
            Intersection.LineLine(h1, v1, out a, out b);
            Point3d pt = h1.PointAt(a);
            pt.X += padding;
            pt.Y += padding;

            // The text baseline runs along h1, and the text's up direction is opposite to v1.
            Plane pln = new Plane(pt, h1.Direction, -v1.Direction);
            var textId = RhinoDoc.ActiveDoc.Objects.AddText(text, pln, textHeight, "Arial", false, false, TextJustification.BottomLeft);
            globalTextGuid = textId;
            RhinoObject rObj = RhinoDoc.ActiveDoc.Objects.FindId(textId);
            // Display and plot colour come from the layer, so the black values only take effect if
            // the source is switched to object colour.
            rObj.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
            rObj.Attributes.ObjectColor = System.Drawing.Color.Black;
            rObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromLayer;
            rObj.Attributes.PlotColor = System.Drawing.Color.Black;
            rObj.Attributes.LayerIndex = csLayerHandler.getLayerIndex("SchemaObjects");
            // Without CommitChanges the attribute edits would not reach the document object.
            rObj.CommitChanges();
            return rObj.Geometry as TextEntity;
        }

        /// <summary>
        /// Returns the new page, or null if AddPageView fails, together with the detail scale,
        /// which stays 1 if no detail is set up. The X shift is -999999 - counter*25000 - i*25000;
        /// for example, counter 2 and i 3 give -1124999, so each (counter, i) pair lands 25000
        /// units from its neighbours.
        /// </summary>
        private static ( RhinoPageView rPw , int detailScale) addLayoutMarche(RhinoDoc doc, int counter, List<Guid> dimGuids, List<Curve> onPartContrCrvs)
        {
            int i = csDocStringHandler.GetPlateBendingSchemeCount(doc);
            foreach (Guid guid in dimGuids)
                doc.Objects.Transform(guid, Transform.Translation(new Vector3d(new Point3d((-999999 - counter * 25000) -i * 25000, 0, 0))), true);
            foreach (var onPartContrCrv in onPartContrCrvs)
                onPartContrCrv.Transform(Transform.Translation(new Vector3d(new Point3d((-999999 - counter * 25000) - i * 25000, 0, 0))));

            doc.ModelSpaceAnnotationScalingEnabled = true;
            doc.LayoutSpaceAnnotationScalingEnabled = false;

            var vi1 = new ViewportInfo(doc.Views.ActiveView.ActiveViewport);

            doc.PageUnitSystem = UnitSystem.Millimeters;

            var pvs = doc.Views.GetPageViews();
            // Names the page after the layout size and one more than the current page count; with
            // 3 pages it is "<size>_4".
            int lId = (pvs == null ? 1 : pvs.Length + 1);

            int scale = 1;

            var (layoutWidth, layoutHeight) = csLayoutHandler.getPageSize(Settings.Default.fbSchemeLayoutSize);

            var newPage = doc.Views.AddPageView($"{Settings.Default.fbSchemeLayoutSize}_{lId}", layoutWidth, layoutHeight);
            if (newPage != null)
            {
                var (pTL, pRB) = csLayoutHandler.getCornerPts(Settings.Default.fbSchemeLayoutSize);
                var newDet1 = newPage.AddDetailView("SliceScheme", pTL, pRB, DefinedViewportProjection.Top);
                newDet1.Viewport.DisplayMode = DisplayModeDescription.FindByName("Shaded");
                newDet1.CommitViewportChanges();
                newDet1.CommitChanges();

                if (newDet1 != null)
                {
                    doc.Objects.UnselectAll();
                    foreach (Guid item in dimGuids)
                        doc.Objects.Select(item, true, true);
                    doc.Views.Redraw();
                    var bb = BoundingBox.Empty;

                    // Only curve objects with a non-empty id enlarge the view box; any other
                    // geometry is ignored.
                    foreach (var item in dimGuids.Where(r => r != Guid.Empty).Where(r => new ObjRef(r).Object().Geometry is Curve))//область обзора
                        bb.Union(new ObjRef(item).Object().Geometry.GetBoundingBox(true));
                    newPage.SetPageAsActive();
                    newPage.SetActiveDetail(newDet1.Id);

                    // Приближение сцены к размеру макета
                    double scaleMax = Math.Max(bb.Max.Y - bb.Min.Y, bb.Max.X - bb.Min.X);
                    // Takes 0.003 of the larger box side, rounded by Convert.ToInt32, for example
                    // 5000 → 15 or 1200 → 3.6 → 4. In "FromList" mode it is then snapped to the
                    // nearest listed scale.
                    scale = Convert.ToInt32(scaleMax * 0.003);
                    if (Settings.Default.fbSchemeZoomType == "FromList")
                    {
                        scale = csStiffenerDiagramHandler.GetClosestScale(scale);
                    }
                    // Sets scale model units to equal 1 page unit (millimetres, as set above).
                    newDet1.DetailGeometry.SetScale(scale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                    newDet1.CommitViewportChanges();
                    newDet1.CommitChanges();

                    // Приближение сцены к размеру контура
                    bool zbb = newDet1.Viewport.ZoomBoundingBox(bb);
                    bool zdd = newDet1.CommitViewportChanges();
                    bool zcc = newDet1.CommitChanges();

                    // Закрепить схему сечений
                    newDet1.DetailGeometry.IsProjectionLocked = true;
                    zdd = newDet1.CommitViewportChanges();
                    zcc = newDet1.CommitChanges();
                    newPage.Redraw();
                }

                newPage.SetPageAsActive();
                newPage.Redraw();
                doc.Views.ActiveView = newPage;
                doc.Views.Redraw();
            }
            return (newPage, scale);
        }

        /// <summary>
        /// Returns, for each contour, its closed support outline, marker curves, label points and
        /// labels, all moved into world XY. It also returns transformToVis, which maps world XY
        /// back onto the first outline's anchor plane.
        /// </summary>
        static (List<(Curve partSrfCrv, List<Curve> markerCrvs , List<Point3d> labelPts, List<string> labels)>, Transform rotateTransform) buildMarcheSupports(Brep rotatedBrep, Point3d srfCentroid, string partId, List<Curve> rotatedCntrCrvs, double startSpace)
        {
            var doc = RhinoDoc.ActiveDoc;
            int activeProjectId = Settings.Default.activeProjectId;
            double step = Settings.Default.hullBendInterval;
            double minZ = Settings.Default.hullBendMinSupportHeight;
            double tol = 0.1;
            int marcheDimStepSize = Settings.Default.marcheDimStepSize;
            var lt = rotatedBrep.ClosestPoint(new Point3d(-999999, srfCentroid.Y, srfCentroid.Z));
            var rt = rotatedBrep.ClosestPoint(new Point3d(999999, srfCentroid.Y, srfCentroid.Z));
            lt.Transform(Transform.Translation((rt-lt) * startSpace/(rt-lt).Length));
            rt.Transform(Transform.Translation((lt-rt) * Settings.Default.hullBendEndSpace/(lt-rt).Length));

            // This is the point nearest to a spot far below the centroid, so in practice the
            // lowest surface point. The support base lies minZ below it; for example, Z 200 with
            // minZ 50 gives height 150.
            var top = rotatedBrep.ClosestPoint(new Point3d(srfCentroid.X, srfCentroid.Y, -999999));

            double height = top.Z - minZ;

            var res = new List<(Curve partSrfCrv, List<Curve> markerCrvs, List<Point3d> labelPts, List<string> labels)>();
            int i = 1;
            Transform transformToVis = Transform.Unset;
            var supportCrvs = new List<Curve>();
            // Each slice is closed by two vertical lines from its ends down or up to height and a
            // horizontal line between them. Only the first joined curve is kept.
            foreach (var cont in rotatedCntrCrvs)
            {
                var cpt1 = cont.PointAtStart;
                var cpt2 = cont.PointAtEnd;
                var v1 = new Line(cpt1, new Point3d(cpt1.X, cpt1.Y, height)).ToNurbsCurve();
                var v2 = new Line(cpt2, new Point3d(cpt2.X, cpt2.Y, height)).ToNurbsCurve();
                var h1 = new Line(new Point3d(cpt1.X, cpt1.Y, height), new Point3d(cpt2.X, cpt2.Y, height)).ToNurbsCurve();
                var contCloseLine = Curve.JoinCurves(new[] { cont, v1, v2, h1 }, tol);
                var jContourCrv = contCloseLine[0];
                // имена кривых нужно перенести (так как они не сохраняются в объединении линий)
                jContourCrv.SetUserString("NSContourType", cont.GetUserString("NSContourType"));
                jContourCrv.SetUserString("NSContourName", cont.GetUserString("NSContourName"));
                supportCrvs.Add(jContourCrv);
            }

            foreach (var jContourCrv in supportCrvs)
            {
                // The outline is filled into a planar brep so that it can be cut by the planes of
                // all the other outlines.
                Brep jContourBrep = Brep.CreatePlanarBreps(jContourCrv, 0.1)[0];

                var comparePlanes = new List<(Plane plane, string name)>();
                var otherContrs = supportCrvs.Except(new[] { jContourCrv }).ToList();
                foreach (var contr in otherContrs)
                {
                    contr.TryGetPlane(out Plane pl, 0.1);
                    comparePlanes.Add((pl, contr.GetUserString("NSContourName")));
                }

                List<Curve> crvs = getMarkerCrvsOfSupport(jContourBrep, comparePlanes);
                // Every edge of the rotated brep is tested for a crossing with this outline.
                var (labelPts, labels) = GetLabelPtsAndLabels(jContourCrv, rotatedBrep.Edges.Select(r => r).ToList());

                res.Add((jContourCrv, crvs, labelPts, labels));
            }

            //выравнивание перед выводом
            for (int j = 0; j < res.Count; j++)
            {
                var item = res[j];
                item.partSrfCrv.ClosestPoint(new Point3d(0,999999,-999999), out double t);
                Point3d outst = item.partSrfCrv.PointAt(t);
                Plane pl2 = new Plane(outst, -Vector3d.YAxis, Vector3d.ZAxis);
                if (item.partSrfCrv.GetUserString("NSContourType") == "Longitudinal")
                {
                    item.partSrfCrv.ClosestPoint(new Point3d(-999999, 999999, -999999), out double t2);
                    outst = item.partSrfCrv.PointAt(t2);
                    pl2 = new Plane(outst, Vector3d.XAxis, Vector3d.ZAxis);
                }
                item.partSrfCrv.Transform(Transform.PlaneToPlane(pl2, Plane.WorldXY));
                foreach (Curve crv in item.markerCrvs)
                    crv.Transform(Transform.PlaneToPlane(pl2, Plane.WorldXY));
                // Curves are transformed in place, but labelPts is replaced by a new list inside a
                // tuple copy, so the item must be written back to res[j].
                item.labelPts = GetTransformedPoints(Transform.PlaneToPlane(pl2, Plane.WorldXY), item.labelPts);
                // Only the first item sets transformToVis, always with the transverse axes, even
                // if that item is longitudinal.
                if (transformToVis == Transform.Unset)
                    transformToVis = Transform.PlaneToPlane(Plane.WorldXY, new Plane(outst, -Vector3d.YAxis, Vector3d.ZAxis));
                res[j] = item;
                i++;
            }
            var outRes = (res, transformToVis);
            return outRes;
        }

        /// <summary>
        /// Builds a new list with each point passed through xform, and leaves the input list
        /// untouched.
        /// </summary>
        static List<Point3d> GetTransformedPoints(Transform xform, List<Point3d> pts)
        {
            var res = new List<Point3d>();
            for (int i = 0; i < pts.Count; i++)
            {
                res.Add(pts[i].Xform(xform)); 
            }
            return res;
        }

        /// <summary>
        /// For each edge, only the first point crossing counts, and overlaps are skipped, so an
        /// edge crossed twice gets one label. Labels use the 1-based edge index, so lists stay
        /// parallel but skip uncrossed edges, e.g. "Edge 1", "Edge 3".
        /// </summary>
        private static (List<Point3d> labelPts, List<string> labels) GetLabelPtsAndLabels(Curve jContourCrv, List<BrepEdge> partSrfEdges)//найти пересечения контура и края детали
        {
            var labelPts = new List<Point3d>();
            var labels = new List<string>();
            for (int i = 0; i < partSrfEdges.Count; i++)
            {
                var inters = Intersection.CurveCurve(jContourCrv, partSrfEdges[i], 0.1, 0.1);
                if (inters == null)
                    continue;
                var pt = inters.FirstOrDefault(r => r.IsPoint);
                if (pt == default(IntersectionEvent))
                    continue;
                labelPts.Add(pt.PointA);
                labels.Add($"Edge {i + 1}");
            }
            return (labelPts, labels);
        }

        /// <summary>
        /// A square about two million units wide in world XY is mapped onto each other support's
        /// plane and intersected with this outline. Each crossing curve is tagged in "NSMarkerFrom"
        /// with that support's name, and planes that don't cross give nothing.
        /// </summary>
        static List<Curve> getMarkerCrvsOfSupport(Brep jContourBrep, List<(Plane plane, string name)> comparePlanes) //найти пересечения контура и основных срезов -> кривые меток
        {
            var sCrvs = new List<Curve>();
            foreach (var item in comparePlanes)
            {
                var cutterCrv = new Polyline(new List<Point3d>() { new Point3d(-999999, -999999, 0), new Point3d(-999999, 999999, 0), new Point3d(999999, 999999, 0), new Point3d(999999, -999999, 0), new Point3d(-999999, -999999, 0) }).ToNurbsCurve();
                Brep cutterBrep = Brep.CreatePlanarBreps(cutterCrv, 0.1)[0];
                bool ok = cutterBrep.Transform(Transform.PlaneToPlane(Plane.WorldXY, item.plane));
                var res = Intersection.BrepBrep(jContourBrep, cutterBrep, 0.1, out Curve[] intCurves, out Point3d[] intPts);

                if (intCurves == null)
                    continue;
                foreach (var item1 in intCurves)
                {
                    item1.SetUserString("NSMarkerFrom", item.name);
                    sCrvs.Add(item1);
                }
            }
            return sCrvs;
        }

        /// <summary>
        /// Trims the X range by startSpace at the left and hullBendEndSpace at the right, for
        /// example 100 → 150 and 2000 → 1950 with both 50, and passes it to getFrameContours.
        /// Supports are then renamed "Support 1..n" in list order, transverse first.
        /// </summary>
        public static List<Curve> getContourCrvs(Brep partSrfBrep, Point3d srfCentroid, double startSpace)//бимсы, шпангоуты
        {
            double step = Settings.Default.hullBendInterval;
            double minZ = Settings.Default.hullBendMinSupportHeight;
            double tol = 0.1;
            var lt = partSrfBrep.ClosestPoint(new Point3d(-999999, srfCentroid.Y, srfCentroid.Z));
            var rt = partSrfBrep.ClosestPoint(new Point3d(999999, srfCentroid.Y, srfCentroid.Z));
            lt.Transform(Transform.Translation(Vector3d.XAxis* startSpace));
            rt.Transform(Transform.Translation(-Vector3d.XAxis* Settings.Default.hullBendEndSpace));

            var (contourCrvs, contourIds) = getFrameContours(rt, step, partSrfBrep, lt);

            // Strips "S" from each transverse ID and takes the largest, so IDs S3..S5 make
            // longitudinal numbering start at S6. With no transverse curves it starts at S1.
            double maxTransNum = contourCrvs.Select(r => Convert.ToInt32(r.GetUserString("contourID").Replace("S",""))).DefaultIfEmpty(0).Max();//маскимальный номер контура поперечника
            var longitudeContours = getLongitudeContours(partSrfBrep, (int)maxTransNum);
            contourCrvs.AddRange(longitudeContours);
            int i = 1;
            foreach (var item in contourCrvs)
            {
                item.SetUserString("NSContourName", $"Support {i}");
                i++;
            }
            return contourCrvs;
        }


        /// <summary>
        /// Divides the Y width into count+1 equal gaps and cuts at each inner boundary from right
        /// to left. For example, count 3 over Y -200..200 gives rng 100 and cuts at 100, 0 and
        /// -100; -200 fails the 0.1 margin test and stops the loop.
        /// </summary>
        private static List<Curve> getLongitudeContours(Brep rotatedBrep, int lastSupportNum)
        {
            int n1 = Settings.Default.hullBendLongitudeContourNumber + 1;
            var cpt = AreaMassProperties.Compute(rotatedBrep).Centroid;
            var leftPt = rotatedBrep.ClosestPoint(new Point3d(cpt.X, -999999, cpt.Z));
            var rightPt = rotatedBrep.ClosestPoint(new Point3d(cpt.X, 999999, cpt.Z));
            double rng = (rightPt.Y - leftPt.Y) / n1;

            double cutPlanePos = rightPt.Y;
            var contours = new List<Curve>();
            while (cutPlanePos - rng > leftPt.Y + 0.1)
            {
                cutPlanePos -= rng;
                Plane pln = new Plane(new Point3d(cpt.X, cutPlanePos, cpt.Z), Vector3d.XAxis, Vector3d.ZAxis);
                var cs = Brep.CreateContourCurves(rotatedBrep, pln);
                // A cut that falls apart into pieces is bridged into fewer curves, and every
                // resulting curve gets its own ID.
                if (cs.Count() > 1)
                    cs = MergeContours(cs);
                foreach (var item in cs)
                {
                    item.SetUserString("NSContourType", "Longitudinal");
                    lastSupportNum++;
                    item.SetUserString("contourID", "S"+ lastSupportNum.ToString());
                }
                contours.AddRange(cs);
            }
            return contours;
        }

        /// <summary>
        /// Sorts pieces by start X and bridges each neighbour pair with a line between mutually
        /// nearest points. The joined result can still hold more than one curve.
        /// </summary>
        private static Curve[] MergeContours(Curve[] contours)
        {
            var cs = contours.OrderBy(r => r.PointAtStart.X).ToList();
            var lines = new List<Curve>();
            for (int i = 0; i <= cs.Count - 2; i++)
            {
                cs[i + 1].ClosestPoint(cs[i].PointAtStart, out double t);
                cs[i].ClosestPoint(cs[i + 1].PointAt(t), out double t2);
                lines.Add(new Line(cs[i].PointAt(t2), cs[i + 1].PointAt(t)).ToNurbsCurve());
            }
            cs.AddRange(lines);
            return Curve.JoinCurves(cs, 0.1);
        }

        /// <summary>
        /// In frame mode it slices at each cached frame position and adds "FR" text only for frames
        /// that produced a curve. In other modes it steps from minPt.X by the integer interval and
        /// returns no texts.
        /// </summary>
        static (List<Curve> crvs, List<string> texts) getFrameContours(Point3d maxPt, double interval, Brep partSrfBrep, Point3d minPt)//шпангоуты
        {
            var contourCrvs = new List<Curve>();
            var contourTexts = new List<string>();
            if (distTypes[Settings.Default.distTypesIndex] == "Frames" || onlyLayoutFrameTypeSelected())
            {
                var selectedFrames = csFramePositionHandler.ParseCache();
                List<int> mFramePoss = selectedFrames.Select(r => Convert.ToInt32(r.Position)).ToList();

                for (int i = 0; i < mFramePoss.Count; i++)
                {
                    bool b = processFrame(mFramePoss[i], interval, partSrfBrep, ref contourCrvs);
                    if (b)
                        contourTexts.Add($"FR{selectedFrames[i].NumberV2}");
                }
            }
            else
            {
                int i = Convert.ToInt32(minPt.X);
                for (; i <= maxPt.X; i += Convert.ToInt32(interval))
                {
                    if (i < Convert.ToInt32(minPt.X))
                        continue;
                    processFrame(i, interval, partSrfBrep,ref contourCrvs);
                }
                // Adds a last cut at maxPt.X when the stepping overshot it. For example, min 150,
                // max 1950 and interval 400 cut at 150..1750, and then also at 1950.
                if (maxPt.X > (i - Convert.ToInt32(interval)) && Math.Abs(maxPt.X - i) > 0.1)
                {
                    processFrame(Convert.ToInt32(maxPt.X), interval, partSrfBrep, ref contourCrvs);
                }
            }
            return (contourCrvs, contourTexts);
        }

        /// <summary>
        /// True only when the distribution type is "Marche" or "OnlyLayout" and support positions
        /// are set to "Frame".
        /// </summary>
        private static bool onlyLayoutFrameTypeSelected()
        {
            if((distTypes[Settings.Default.distTypesIndex] == "Marche" ||
                distTypes[Settings.Default.distTypesIndex] == "OnlyLayout")&&
                Settings.Default.onlyLayoutSupportPositions == "Frame")
                return true;
            return false;
        }

        /// <summary>
        /// Slices the surface with the YZ plane moved to X = pos and returns true if the slice gave
        /// any curve. In "Frames" mode the ID is pos/interval rounded, so pos 1200 with interval
        /// 600 gives S2; otherwise it is the next list count.
        /// </summary>
        private static bool processFrame(int pos, double interval, Brep partSrfBrep, ref List<Curve> contourCrvs)
        {
            double i = pos / interval;
            Plane pln = new Plane(Plane.WorldYZ);
            var pt1 = new Point3d(pos, 0, 0);
            pln.Translate(pt1 - pln.Origin);
            var cs = Brep.CreateContourCurves(partSrfBrep, pln);
            if (cs.Count() == 1)
            {
                if (distTypes[Settings.Default.distTypesIndex] == "Frames")
                    cs[0].SetUserString("contourID", "S" + (Convert.ToInt32(i)).ToString());//кадр
                else
                    cs[0].SetUserString("contourID", "S" + (contourCrvs.Count + 1).ToString());
                cs[0].SetUserString("NSContourType", "Latitudinal");
                contourCrvs.Add(cs[0]);
            }
            // Consecutive pieces are bridged by lines from getContourEndPts and joined, and only
            // the first joined curve is kept.
            if (cs.Count() > 1)//множество линий -> формируем одну
            {
                var ls = new List<Curve>();
                ls.AddRange(cs);
                for (int j = 0; j < cs.Count() - 1; j++)
                {
                    var (pt11, pt22) = getContourEndPts(cs[j], cs[j + 1]);
                    ls.Add(new Line(pt11, pt22).ToNurbsCurve());

                }

                var m = Curve.JoinCurves(ls, 0.1)[0];

                if (distTypes[Settings.Default.distTypesIndex] == "Frames")
                    m.SetUserString("contourID", "S" + (Convert.ToInt32(i)).ToString());//кадр
                else
                    m.SetUserString("contourID", "S" + (contourCrvs.Count + 1).ToString());
                m.SetUserString("NSContourType", "Latitudinal");
                contourCrvs.Add(m);
            }
            if (cs == null)
                return false;
            if (cs.Length == 0)
                return false;
            return true;
        }
    }
}
