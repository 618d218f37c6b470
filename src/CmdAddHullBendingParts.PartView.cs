/*
 * Builds the flattened drawing of a bent hull plate in the active Rhino document, along with its
 * layout legend. rotateBrepWithOrient fits an orientation plane to the part surface with
 * getOrientPlane. It then moves the surface, its contour curves and its direction markers onto the
 * world XY plane with a single plane-to-plane transform. addPartView adds the edge, marker and
 * support curves with their text labels and appends every new object id to the caller's dimGuids
 * list. addLegendToLayout activates a page view, loads a serialized legend from the database, adds
 * it to the document, moves it to the SchemaObjects layer and fills its named text fields
 * according to the legend style setting.
 */
using TalnoLor.Logic;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Windows.Forms;

namespace TalnoLor
{
    public partial class CmdAddHullBendingParts : Command
    {
        /// <summary>
        /// partSrfBrep and each contour curve are transformed in place; the returned tuple holds
        /// those same instances plus both planes, so a caller can reverse the move with the plane
        /// pair.
        /// </summary>
        private static (Brep partSrfBrep, Plane oldPlane, Plane newPlane,
            List<Curve> contourCrvs, Dictionary<Curve, string> movedDirMarkersLabels)
            rotateBrepWithOrient(Brep partSrfBrep, Vector3d concVec,
            Point3d srfCentroid, List<Curve> contourCrvs)
        {
            Plane planeOrient = getOrientPlane(partSrfBrep, srfCentroid);
            Plane newPlane = Plane.WorldXY;

            // Marche and OnlyLayout parts supported from the other side get a target plane with a
            // reversed X axis, whose normal is therefore -Z, so the part is laid out mirrored.
            if ((distTypes[Properties.Settings.Default.distTypesIndex] == "Marche"
                ||distTypes[Properties.Settings.Default.distTypesIndex] == "OnlyLayout")
                && sides[Properties.Settings.Default.supportSideIndex] == "OtherSide")
                newPlane = new Plane(Point3d.Origin, -Vector3d.XAxis, Vector3d.YAxis);

            // For frame layouts the orientation plane is first turned so that its X axis lies on
            // the target X axis; the later transform then only tilts the part about world X
            // instead of also spinning it in plane.
            if (distTypes[Properties.Settings.Default.distTypesIndex] == "Frames"||onlyLayoutFrameTypeSelected())
            {
                Point3d pt1 = new Point3d(planeOrient.Origin);
                Point3d pt2 = new Point3d(pt1);
                Point3d pt3 = new Point3d(pt2);
                pt2.Transform(Transform.Translation(planeOrient.XAxis));
                pt3.Transform(Transform.Translation(newPlane.XAxis));
                Plane planeOrigin = new Plane(pt1, pt2, pt3);
                // pt2 and pt3 sit one unit along each X axis, so planeOrigin's X follows the
                // orientation X and its Y leans toward the target X; the measured angle is the
                // positive turn about planeOrigin.ZAxis that carries one axis onto the other.
                double angle = Vector3d.VectorAngle(planeOrient.XAxis, newPlane.XAxis, planeOrigin);
                planeOrient.Rotate(angle, planeOrigin.ZAxis, planeOrient.Origin);
            }

            // Markers are taken from the untransformed first face before the surface moves, so the
            // transform below moves them once, together with the surface.
            var movedDirMarkersLabels = FormDefinePart.getDirMarkers(partSrfBrep.Faces[0],
                0.1, Rhino.RhinoDoc.ActiveDoc);
            // All three geometry sets share one transform, which keeps the flattened markers and
            // contours registered with the flattened surface.
            partSrfBrep.Transform(Transform.PlaneToPlane(planeOrient, newPlane));
            foreach (var kp in movedDirMarkersLabels)
                kp.Key.Transform(Transform.PlaneToPlane(planeOrient, newPlane));
            foreach (var contourCrv in contourCrvs)
            {
                contourCrv.Transform(Transform.PlaneToPlane(planeOrient, newPlane));
            }
            return (partSrfBrep, planeOrient, newPlane,
                contourCrvs, movedDirMarkersLabels);
        }

        /// <summary>
        /// The plane passes through the three edge start points farthest from srfCentroid; with
        /// exactly two edges it uses the first edge's endpoints and the second edge's midpoint,
        /// since two start points cannot fix a plane.
        /// </summary>
        private static Plane getOrientPlane(Brep partSrfBrep, Point3d srfCentroid)
        {
            Point3d centroid = AreaMassProperties.Compute(partSrfBrep).Centroid;
            var curvePoints = partSrfBrep.DuplicateEdgeCurves()
                .Select(r => r.PointAtStart)
                .ToList().OrderByDescending(r=> r.DistanceTo(srfCentroid)).Take(3).ToList();
            Plane planeResult;
            if (curvePoints.Count == 2)
                planeResult = new Plane(partSrfBrep.DuplicateEdgeCurves()[0].PointAtStart,
                    partSrfBrep.DuplicateEdgeCurves()[0].PointAtEnd,
                    partSrfBrep.DuplicateEdgeCurves()[1].PointAtNormalizedLength(0.5));
            else
                planeResult = new Plane(curvePoints[0], curvePoints[1], curvePoints[2]);
            // The area centroid is stepped one unit to each side of the normal. If the +normal
            // step lands farther from srfCentroid, the X axis is reversed, which flips the normal
            // toward srfCentroid. Example: srfCentroid 5 units along +normal gives 4 versus 6, so
            // the plane is kept.
            Point3d pNormal = new Point3d(centroid);
            Point3d mNormal = new Point3d(centroid);
            pNormal.Transform(Transform.Translation(planeResult.Normal));
            mNormal.Transform(Transform.Translation(-planeResult.Normal));
            if (pNormal.DistanceTo(srfCentroid) > mNormal.DistanceTo(srfCentroid))
                planeResult = new Plane(planeResult.Origin, -planeResult.XAxis, planeResult.YAxis);
            return planeResult;
        }

        /// <summary>
        /// Returns a plane at srfCentroid whose X axis follows concVec and which also contains the
        /// downward vertical; concVec must not be vertical, or the three points are collinear.
        /// </summary>
        private static Plane getAnglePlane(Point3d srfCentroid, Vector3d concVec)
        {
            Point3d p1 = new Point3d(srfCentroid);
            Point3d p2 = new Point3d(srfCentroid);
            p1.Transform(Transform.Translation(concVec));
            p2.Transform(Transform.Translation(-Vector3d.ZAxis));
            return new Plane(srfCentroid, p1, p2);
        }

        private static void addPartView(ref List<Guid> dimGuids, ref List<Curve> supportCrvs,
            List<string> frameNames, List<Curve> partEdgeCrvs, RhinoDoc doc, Transform xform2,
            string partName, Dictionary<Curve, string> movedDirMarkersLabels)
        {
            #region register part
            for (int i = 0; i < partEdgeCrvs.Count; i++)
            { 
                var guid = doc.Objects.AddCurve(partEdgeCrvs[i], new ObjectAttributes
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = System.Drawing.Color.Green,
                });
                // The new curve is fetched again by id to set its name; CommitChanges writes that
                // attribute change back to the document.
                var crv = new ObjRef(guid).Object();
                crv.Attributes.Name = partName;
                crv.CommitChanges();
                dimGuids.Add(guid);
            }
            #endregion
            AddMainPartEdgeLabels(partEdgeCrvs, doc, ref dimGuids);
            try
            {
                // The first and last marker curves are expected to cross, and their first
                // intersection is the point labels are pushed away from. Any exception here, such
                // as an empty marker dictionary or no crossing, ends marker drawing silently;
                // objects added so far stay, and the support lines are still drawn.
                var crvDirIntersect = Rhino.Geometry.Intersect.Intersection.CurveCurve(movedDirMarkersLabels.First().Key,
                    movedDirMarkersLabels.Last().Key, 0.1, 0.1)[0].PointA;
                foreach (var kp in movedDirMarkersLabels)
                {
                    var guid = doc.Objects.AddCurve(kp.Key, new ObjectAttributes
                    {
                        ColorSource = ObjectColorSource.ColorFromObject,
                        ObjectColor = System.Drawing.Color.Cyan,
                    });
                    var crv = new ObjRef(guid).Object();
                    crv.Attributes.Name = partName;
                    crv.CommitChanges();
                    dimGuids.Add(guid);
                    var alignmentParameters = getTextAlignmentParameters(kp.Key);
                    var ptAl = alignmentParameters.Item1;
                    var vecTextDim = alignmentParameters.Item2;
                    var vecUp = alignmentParameters.Item3;
                    // The label sits at the marker midpoint shifted by the vector from the
                    // crossing to the marker's farther end, replacing the fixed offset from
                    // getTextAlignmentParameters. Example: crossing (0,0) and marker (0,0)-(100,0)
                    // put the label at (50,0)+(100,0)=(150,0).
                    var ptToSelect = kp.Key.PointAtStart.DistanceTo(crvDirIntersect) <
                        kp.Key.PointAtEnd.DistanceTo(crvDirIntersect) ? kp.Key.PointAtEnd : kp.Key.PointAtStart;
                    ptAl = new Point3d(ptToSelect - crvDirIntersect);
                    dimGuids.Add(doc.Objects.AddText(kp.Value,
                    new Plane(kp.Key.PointAtNormalizedLength(0.5) + ptAl, vecTextDim, vecUp),
                    30, "Arial", false, false, TextJustification.BottomCenter));
                }
            }
            catch { }
            #region register support lines
            for (int i = 0; i< supportCrvs.Count; i++)
            {
                dimGuids.Add(doc.Objects.AddCurve(supportCrvs[i], new ObjectAttributes
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = System.Drawing.Color.Red,
                }));
                var alignmentParameters = getTextAlignmentParameters(supportCrvs[i]);
                var ptAl = alignmentParameters.Item1;
                var vecTextDim = alignmentParameters.Item2;
                var vecUp = alignmentParameters.Item3;
                // Support i is labelled with frameNames[i] when one exists, otherwise with a
                // number counted from 1; with three supports and two frame names the third reads
                // Support 3.
                var text = i<frameNames.Count? frameNames[i] : string.Format("Support {0}", i + 1);
                dimGuids.Add(doc.Objects.AddText(text,
                    new Plane(supportCrvs[i].PointAtNormalizedLength(0.5) + ptAl, vecTextDim, vecUp),
                    30, "Arial", false, false, TextJustification.BottomLeft));
            }
            #endregion
        }

        private static void AddMainPartEdgeLabels(List<Curve> partEdgeCrvs, RhinoDoc doc,
            ref List<Guid> dimGuids)
        {
            #region text - TOP VIEW
            // The union of tight edge bounding boxes gives the part extent; the title is centred
            // over it, 250 units above its top, at Z=0.
            BoundingBox res = BoundingBox.Empty;
            foreach (var crv in partEdgeCrvs)
                res.Union(crv.GetBoundingBox(true));
            dimGuids.Add(doc.Objects.AddText("TOP VIEW - CURVED PLATE",
                new Plane(new Point3d(res.Center.X, res.Max.Y + 250, 0), Vector3d.XAxis, Vector3d.YAxis),
                25, "Arial", false, false, TextJustification.BottomCenter));
            #endregion
            #region text - add edge identifiers
            for (int i = 0; i < partEdgeCrvs.Count; i++)
            {
                Point3d edgeCrvMiddlePoint = partEdgeCrvs[i].PointAtNormalizedLength(0.5);
                // The vector from the box centre to the edge midpoint points outward, so each Edge
                // n label lands 200 units outside its edge.
                Vector3d vecEdgeToPartCenter = edgeCrvMiddlePoint - res.Center;
                vecEdgeToPartCenter.Unitize();
                edgeCrvMiddlePoint.Transform(Transform.Translation(vecEdgeToPartCenter * 200));
                Plane textPlane = new Plane(edgeCrvMiddlePoint, Vector3d.XAxis, Vector3d.YAxis);
                // The three tests run in order and a later match overrides an earlier one:
                // right-hand edges get text rotated to run along -Y, left-hand edges the same
                // rotation shifted 100 left, lower edges horizontal text shifted 100 down.
                // Example: direction (-0.6,-0.8) passes the left test, then the lower test, so it
                // ends horizontal below the edge.
                if ((vecEdgeToPartCenter.X > 0) && (vecEdgeToPartCenter.X > vecEdgeToPartCenter.Y))
                    textPlane = new Plane(edgeCrvMiddlePoint, -Vector3d.YAxis, Vector3d.XAxis);
                if ((vecEdgeToPartCenter.X < 0) && (Math.Abs(vecEdgeToPartCenter.X) > vecEdgeToPartCenter.Y))
                    textPlane = new Plane(edgeCrvMiddlePoint + new Point3d(-100, 0, 0),
                        -Vector3d.YAxis, Vector3d.XAxis);
                if ((vecEdgeToPartCenter.Y < 0) && (Math.Abs(vecEdgeToPartCenter.Y) > vecEdgeToPartCenter.X))
                    textPlane = new Plane(edgeCrvMiddlePoint + new Point3d(0, -100, 0),
                        Vector3d.XAxis, Vector3d.YAxis);
                dimGuids.Add(doc.Objects.AddText(string.Format("Edge {0}", i + 1),
                    textPlane, 25, "Arial", false, false, new ObjectAttributes
                    {
                        ColorSource = ObjectColorSource.ColorFromObject,
                        ObjectColor = System.Drawing.Color.Red,
                    }));
            }
            #endregion
        }

        /// <summary>
        /// A curve counts as horizontal when its start tangent is closest in angle to ±X, and ties
        /// go to horizontal because the X angles are tested first. Example: a tangent 30° off +X
        /// gives 30°, 150°, 60° and 120°, so the text runs along X with a 20-unit X offset;
        /// otherwise it runs along Y, up toward -X, offset 20 in Y.
        /// </summary>
        private static (Point3d txtPlnOrigin, Vector3d textdimDir, Vector3d textupDir)
            getTextAlignmentParameters(Curve curve)
        {
            double valXpx = Math.Abs(Vector3d.VectorAngle(curve.TangentAtStart, Vector3d.XAxis));
            double valXmx = Math.Abs(Vector3d.VectorAngle(curve.TangentAtStart, -Vector3d.XAxis));
            double valYpy = Math.Abs(Vector3d.VectorAngle(curve.TangentAtStart, Vector3d.YAxis));
            double valYmy = Math.Abs(Vector3d.VectorAngle(curve.TangentAtStart, -Vector3d.YAxis));
            double[] vals = { valXpx, valXmx, valYpy,valYmy};
            Point3d textPlnOrigin; Vector3d vecTextDim, vecUp;
            if (vals.Min() == valXpx || vals.Min() == valXmx)
            {
                textPlnOrigin = new Point3d(20, 0, 0);
                vecTextDim = Vector3d.XAxis;
                vecUp = Vector3d.YAxis;
            }
            else
            {
                textPlnOrigin = new Point3d(0, 20, 0);
                vecTextDim = Vector3d.YAxis;
                vecUp = -Vector3d.XAxis;
            }
            return (textPlnOrigin, vecTextDim, vecUp);
        }
        /// <summary>
        /// The legend group name joins the style and layout-size settings, so style S and size Z
        /// look up FBBendSchemeLegend_S_Z.
        /// </summary>
        private static void addLegendToLayout(RhinoPageView pageview, int counter,
            RhinoObject partObj, int zoomScale, string partID)
        {
            var doc = RhinoDoc.ActiveDoc;
            #region input legend to layout
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;
            Dictionary<GeometryBase, ObjectAttributes> legendSchemeData = new Dictionary<GeometryBase, ObjectAttributes>();
            using (steelerEntities entities = new steelerEntities())
            {
                var legend = entities.Group
                    .FirstOrDefault(r => r.Name.Equals("FBBendSchemeLegend_"
                    + Properties.Settings.Default.fbSchemeLegend + "_"
                    + Properties.Settings.Default.fbSchemeLayoutSize));
                // The stored bytes deserialize back into geometry/attribute pairs; if no group
                // matches, legend is null and this line throws out of the method.
                var stLegend = legend.Data;
                legendSchemeData = csMethods.DeserializeFromBytes(stLegend) as Dictionary<GeometryBase, ObjectAttributes>;
            }
            if (csDbConfig.companyCodeID != 0)
                CmdGetFBBendingSchemes.appendCompanyLogo(ref legendSchemeData);
            var guids = new List<Guid>();
            foreach (var kp in legendSchemeData)
            {
                // Plot weight always follows the layer. Colour follows the layer except on objects
                // tagged NSLogoObject = true, which keep their own, and company code 120 forces
                // layer colour on those too.
                kp.Value.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromLayer;
                if (kp.Value.GetUserString("NSLogoObject") != "true")
                    kp.Value.ColorSource = ObjectColorSource.ColorFromLayer;
                if (csDbConfig.companyCodeID == 120)
                    kp.Value.ColorSource = ObjectColorSource.ColorFromLayer;
                // doc.Objects.Add returns Guid.Empty when an object cannot be added, and
                // setLayerForLegendObjs skips such ids.
                guids.Add(doc.Objects.Add(kp.Key, kp.Value));
            }
            // Layer assignment and text filling act on the ids just collected, so they must follow
            // the loop; the redraw comes last to show the finished legend.
            setLayerForLegendObjs(guids);
            setTextsToLegend(guids, counter, partObj, zoomScale, partID);
            doc.Views.Redraw();
            #endregion
        }

        internal static void setLayerForLegendObjs(List<Guid> legendGuids)
        {
            int index = csLayerHandler.getLayerIndex("SchemaObjects");
            foreach (var guid in legendGuids)
            {
                if (guid == Guid.Empty) continue;
                var rhObj = new Rhino.DocObjects.ObjRef(guid).Object();
                rhObj.Attributes.LayerIndex = index;
                rhObj.CommitChanges();
            }
        }

        private static void setTextsToLegend(List<Guid> legendGuids, int counter,
            RhinoObject partObj, int zoomScale, string partID)
        {
            // The legend style setting selects the text filler: Welmetia and Marche have their
            // own, and any other value uses setStudioSoldelinLegendTexts.
            if (Properties.Settings.Default.fbSchemeLegend == "Welmetia")
                setWelmetiaLegendTexts(legendGuids, counter);
            else if (Properties.Settings.Default.fbSchemeLegend == "Marche")
                setMarcheLegendTexts(legendGuids, counter, partObj, zoomScale);
            else setStudioSoldelinLegendTexts(legendGuids, counter, partObj, partID, zoomScale);
        }

        private static void setStudioSoldelinLegendTexts(List<Guid> legendGuids, int counter,
            RhinoObject rhiObj, string partID, int zoomScale)
        {
            // The shown name is the custom part name if set, else the PartID user string, cut to
            // its second hyphen-separated segment, so B12-P034-S becomes P034. A name with no
            // hyphen, or a null name, throws inside the try and stays unchanged.
            string customName = string.IsNullOrWhiteSpace(rhiObj.Attributes.GetUserString("NSCustomPartName"))
                ? rhiObj.Attributes.GetUserString("PartID")
                : rhiObj.Attributes.GetUserString("NSCustomPartName");
            try
            {
                customName = customName.Split('-')[1];
            }
            catch { }

            var legendObjs = legendGuids.Select(r => new ObjRef(r).Object()).ToList();

            #region date
            foreach (var obj in legendObjs.Where(r => r.Name == "Date" | r.Name == "revDate").ToArray())
            {
                (obj as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                obj.CommitChanges();
            }
            #endregion
            #region BlockName
            // BlockName takes the text of partID before the first hyphen, e.g. B12 from B12-P034;
            // a partID with no hyphen is used whole.
            foreach (var obj in legendObjs.Where(r => r.Name == "BlockName").ToArray())
            {
                (obj as TextObject).TextGeometry.Text = partID.Split('-')[0];
                obj.CommitChanges();
            }
            #endregion
            // The scale field reads 1: followed by zoomScale, e.g. 1:50; when the legend has no
            // fbLegendScale object, obj is null and the exception is swallowed.
            try
            {
                var obj = legendObjs.FirstOrDefault(r => r.Name == "fbLegendScale");
                (obj as TextObject).TextGeometry.Text = "1:" + zoomScale;
                obj.CommitChanges();
            }
            catch { }
            #region Shipyard
            foreach (var obj in legendObjs.Where(r => r.Name == "Shipyard").ToArray())
            {
                (obj as TextObject).TextGeometry.Text = Properties.Settings.Default.activeProjectShipyard;
                obj.CommitChanges();
            }
            #endregion
            #region partID
            foreach (var obj in legendObjs.Where(r => r.Name == "PartID").ToArray())
            {
                (obj as TextObject).TextGeometry.Text = customName;
                obj.CommitChanges();
            }
            #endregion
            // Title, Project and Drawing fields are optional in the legend, hence the null checks;
            // title and Drawing both get the PLATE BENDING SCHEME caption.
            var fbLegendTitle = legendObjs.FirstOrDefault(r => r.Name == "fbLegendTitle");
            if (fbLegendTitle != null)
            {
                (fbLegendTitle as TextObject).TextGeometry.Text = customName + " PLATE BENDING SCHEME";
                fbLegendTitle.CommitChanges();
            }
            var project = legendObjs.FirstOrDefault(r => r.Name == "Project");
            if (project != null)
            {
                (project as TextObject).TextGeometry.Text = Properties.Settings.Default.activeproject;
                project.CommitChanges();
            }
            var fbLegendSheetObj = legendObjs.FirstOrDefault(r => r.Name == "Drawing");
            if(fbLegendSheetObj != null)
            {
                (fbLegendSheetObj as TextObject).TextGeometry.Text = customName + " PLATE BENDING SCHEME";
                fbLegendSheetObj.CommitChanges();
            }
            #region PartIDKey
            foreach (var obj in legendObjs.Where(r => r.Name == "PartIDKey").ToArray())
            {
                (obj as TextObject).TextGeometry.Text = "Part Number";
                obj.CommitChanges();
            }
            #endregion

            var fbLegendSheet = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");
            // Every text object is restyled from its stored user strings. A throwaway text is
            // added with the stored font family name only to obtain a Font instance; that font is
            // copied to the legend text and the helper is then deleted. Each text must carry
            // NDTextHeight as an invariant-culture number such as 2.5, or double.Parse throws.
            foreach (var rhobj in legendObjs)
            {
                if (!(rhobj is TextObject txt)) continue;
                var guidD = Rhino.RhinoDoc.ActiveDoc.Objects.AddText("test", Plane.WorldXY, 1,
                rhobj.Attributes.GetUserString("NDTextFontFamilyName"), false, false);
                var fontRhObj = new Rhino.DocObjects.ObjRef(guidD).Object();
                var font = (fontRhObj as TextObject).TextGeometry.Font;
                txt.TextGeometry.Font = font;
                txt.TextGeometry.TextHeight = double.Parse(rhobj.Attributes.GetUserString("NDTextHeight"), CultureInfo.InvariantCulture);
                txt.TextGeometry.Justification = CmdGetFBBendingSchemes.getJustificationFromStr(rhobj.Attributes.GetUserString("NDTextJustification"));
                txt.CommitChanges();
                rhobj.CommitChanges();
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guidD), true, true);
            }
        }
    }
}
