/*
 * Turns support curves into dimensioned bending schemes in the active Rhino document, and fills in
 * the text of drawing legends. For each support, the curve and its marker curves are moved to a
 * layout position. Heights across the curve are then sampled at fixed X steps. The sampled values
 * are written below the curve as a two-row table. A shared yOffset, passed by ref through the
 * layout and table helpers, stacks the schemes. Every object created is collected in a GUID list
 * so the caller can manage the whole scheme. The two legend methods look up text objects by name,
 * colour or content and rewrite their text, height and justification, committing each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using QLicense.Windows.Controls;
using Rhino.Geometry.Intersect;

namespace TalnoLor
{
    public partial class CmdAddHullBendingParts : Rhino.Commands.Command
    {
        /// <summary>
        /// Sets the title, dates, scale, sheet field and part number in a legend block, then
        /// restyles all its text. The named lookups require text objects named "Drawing",
        /// "fbLegendDate", "Date", "fbLegendScale" and "fbLegendSheet" to be in legendGuids.
        /// </summary>
        private static void setCalsavioLegendTexts(List<Guid> legendGuids, int counter, RhinoObject partObj, int zoomScale)
        {
            List<RhinoObject> legendObjs = legendGuids.Select(r => new ObjRef(r).Object()).ToList();

            RhinoObject partKey = legendObjs.FirstOrDefault(r => r.Name == "Drawing");
            var partRule = partObj.Attributes.GetUserString("NSCustomPartName");
            // The custom part name is used when it is set; otherwise the "PartID" user string is
            // used.
            string partName = string.IsNullOrWhiteSpace(partRule) ? partObj.Attributes.GetUserString("PartID") : partObj.Attributes.GetUserString("NSCustomPartName");
            try
            {
                // Keeps only the second dash-separated token, so "AB-123-C" becomes "123". With no
                // dash, the index throws and the catch keeps the full name. A null name is handled
                // the same way.
                partName = partName.Split('-')[1];
            }
            catch
            {

            }
            (partKey as Rhino.DocObjects.TextObject).TextGeometry.Text = partName + " PLATE BENDING SCHEME";
            partKey.CommitChanges();

            var legendDrawDate = legendObjs.FirstOrDefault(r => r.Name == "fbLegendDate");
            (legendDrawDate as Rhino.DocObjects.TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
            legendDrawDate.CommitChanges();

            legendDrawDate = legendObjs.FirstOrDefault(r => r.Name == "Date");
            (legendDrawDate as Rhino.DocObjects.TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
            legendDrawDate.CommitChanges();


            var legendDrawScale = legendObjs.FirstOrDefault(r => r.Name == "fbLegendScale");
            (legendDrawScale as Rhino.DocObjects.TextObject).TextGeometry.Text = "1:"+zoomScale.ToString();
            legendDrawScale.CommitChanges();

            var legendSheetNo = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");
            (legendSheetNo as Rhino.DocObjects.TextObject).TextGeometry.Text = "%<pagenumber>% / %<Numpages>%";
            legendSheetNo.CommitChanges();

            var partNrs = legendObjs.Where(r => r.Name == "PartIDKey").ToArray();
            foreach (var obj in partNrs)
            {
                (obj as Rhino.DocObjects.TextObject).TextGeometry.Text = "Part Number";
                obj.CommitChanges();
            }
            var partValues = legendObjs.Where(r => r.Name == "PartID").ToArray();
            foreach (var obj in partValues)
            {
                (obj as Rhino.DocObjects.TextObject).TextGeometry.Text = partName;
                obj.CommitChanges();
            }

            // Every text object first gets height 1.5 and MiddleLeft. The branches below then
            // override this for recognised texts, so this generic step must come first.
            foreach (var obj in legendObjs)
            {
                // Skips objects that are not text objects.
                if (!(obj as Rhino.DocObjects.TextObject is object))
                    continue;
                (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1.5;
                obj.CommitChanges();
                (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.MiddleLeft;
                obj.CommitChanges();
                if ((obj as Rhino.DocObjects.TextObject).TextGeometry.Text.Contains("www.shipyard.example"))
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.TopLeft;
                    obj.CommitChanges();
                }
                else if ((obj as Rhino.DocObjects.TextObject).TextGeometry.Text.Contains("TERMINI DI LEGGE E' VIETATA LA") ||
                         (obj as Rhino.DocObjects.TextObject).TextGeometry.Text.Contains("ACCORDING TO LAW IT IS STRICTLY"))
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.TopCenter;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1;
                    obj.CommitChanges();
                }
                else if ((obj as Rhino.DocObjects.TextObject).TextGeometry.Text == "REV" || (obj as Rhino.DocObjects.TextObject).TextGeometry.Text == "DRAWN BY" || (obj as Rhino.DocObjects.TextObject).TextGeometry.Text== "- Aquilano 42M -")
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.MiddleCenter;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1.5;
                    obj.CommitChanges();
                }
                else if ((obj as Rhino.DocObjects.TextObject).TextGeometry.Text.StartsWith("A - ") ||
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Text.StartsWith("B - ") ||
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Text.StartsWith("C - ") ||
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Text.StartsWith("D - "))
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.BottomLeft;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1.5;
                    obj.CommitChanges();
                }
                else if ((obj as Rhino.DocObjects.TextObject).TextGeometry.Text == "- Profile Bending Schematics -")
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.MiddleCenter;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1.5;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Text += "-Form Bending Schematics -";
                    obj.CommitChanges();
                }

            }
            (partKey as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.MiddleCenter;
            partKey.CommitChanges();
            // Of the "DRAWN BY" texts, picks the one with the lowest plane origin Y and shifts it
            // 5 units along +X.
            var drawByGuid = legendObjs.Where(r => r is TextObject).Where(r => (r as Rhino.DocObjects.TextObject).TextGeometry.Text == "DRAWN BY").OrderBy(r => (r as Rhino.DocObjects.TextObject).TextGeometry.Plane.OriginY).FirstOrDefault();
            RhinoDoc.ActiveDoc.Objects.Transform(drawByGuid.Id, Rhino.Geometry.Transform.Translation(new Vector3d(5, 0, 0)), true);
            drawByGuid.CommitChanges();
        }

        /// <summary>
        /// Fills in date and scale in a second legend layout and clears its sheet and
        /// drawing-number fields. It then sizes the texts by object colour: mid grey 1.9, light
        /// grey 1.4, black 2.5, all TopLeft. Two title texts and the drawing-number field are
        /// raised to height 5.
        /// </summary>
        private static void setDoggerbankLegendTexts(List<Guid> legendGuids, int counter)
        {
            List<RhinoObject> legendObjs = legendGuids.Select(r => new ObjRef(r).Object()).ToList();

            var legendDrawDate = legendObjs.FirstOrDefault(r => r.Name == "fbLegendDate");
            (legendDrawDate as Rhino.DocObjects.TextObject).TextGeometry.Text = DateTime.Now.ToString("dd-MM-yyyy");
            legendDrawDate.CommitChanges();

            var legendDrawScale = legendObjs.FirstOrDefault(r => r.Name == "fbLegendScale");
            (legendDrawScale as Rhino.DocObjects.TextObject).TextGeometry.Text = "1:" + TalnoLor.Properties.Settings.Default.fbSchemeScale.ToString();
            legendDrawScale.CommitChanges();

            var legendSheetNo = legendObjs.FirstOrDefault(r => r.Name == "fbLegendSheet");
            (legendSheetNo as Rhino.DocObjects.TextObject).TextGeometry.Text = "";
            legendSheetNo.CommitChanges();



            var legendDwgNo = legendObjs.FirstOrDefault(r => r.Name == "fbLegendDwgNo");
            (legendDwgNo as Rhino.DocObjects.TextObject).TextGeometry.Text = "";
            legendDwgNo.CommitChanges();
            foreach (var obj in legendObjs)
            {
                if (!(obj as Rhino.DocObjects.TextObject is object))
                    continue;
                // Colours are compared by ARGB value, so a colour that equals these but was built
                // another way still matches.
                bool isAreaName = obj.Attributes.ObjectColor.ToArgb() == System.Drawing.Color.FromArgb(255, 128, 128, 128).ToArgb();
                bool isSysName = obj.Attributes.ObjectColor == System.Drawing.Color.FromArgb(212, 212, 212);
                bool isBlack = obj.Attributes.ObjectColor.ToArgb() == System.Drawing.Color.Black.ToArgb();
                if (isAreaName)
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1.9;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.TopLeft;
                    obj.CommitChanges();
                }
                else if (isSysName)
                {
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 1.4;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.TopLeft;
                    obj.CommitChanges();
                }
                else if (isBlack)                                             
                {                                                              
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 2.5;
                    obj.CommitChanges();
                    (obj as Rhino.DocObjects.TextObject).TextGeometry.Justification = TextJustification.TopLeft;
                    obj.CommitChanges();
                    if ((obj as Rhino.DocObjects.TextObject).TextGeometry.Text == "DOGGERBANK" || (obj as Rhino.DocObjects.TextObject).TextGeometry.Text == "PROFILE PLOT" || obj.Name == "fbLegendDwgNo")
                    {
                        (obj as Rhino.DocObjects.TextObject).TextGeometry.TextHeight = 5;
                        obj.CommitChanges();
                    }

                }

            }


        }

        /// <summary>
        /// Lays out one scheme per support, stacked upward from a fixed start point. Each scheme
        /// advances yOffset by the curve height plus 180 in createDims. The two table rows each
        /// pull it back by 81, and then 300 is added. A support of height 400 therefore moves the
        /// next one up by 718. A support that throws anywhere is skipped by the empty catch. Any
        /// objects and offset change made before the throw remain.
        /// </summary>
        private static List<Guid> createDimSchemesForSuppCrvs(List<(Curve, List<Curve>, List<Point3d>, List<string>)> supportCrvs, List<string> frameNames, Rhino.RhinoDoc doc)
        {
            var yOffset = 414;
            var xOffset = 6;
            var dimGuids = new List<Guid>();

            for (int i = 0; i < supportCrvs.Count; i++)
            {
                try
                {

                    (List<int> xSteps, List<int> ySteps) = createDims(xOffset, ref yOffset, supportCrvs[i], frameNames, doc, ref dimGuids);
                    // Names come from frameNames by position. Past its end they fall back to a
                    // 1-based "Support n".
                    var name = i < frameNames.Count ? frameNames[i] : "Support " + (i + 1).ToString();
                    dimGuids.Add(doc.Objects.AddText(name, new Plane(new Point3d(xOffset, yOffset, 0) + new Point3d(-40, -60, 0), Vector3d.XAxis, Vector3d.YAxis), 40, "Arial", false, false, TextJustification.BottomRight));

                    // The tables start at the yOffset left by createDims, above the curve, and
                    // each row moves yOffset down by one row height.
                    AddTableRow("Step", xSteps, xOffset, ref yOffset, ref dimGuids);
                    AddTableRow("Height", ySteps, xOffset, ref yOffset, ref dimGuids);
                    yOffset += 300;
                }
                catch
                {

                }
            }
            return dimGuids;
        }

        /// <summary>
        /// Moves the support curve and markers to (xOffset, yOffset) and adds them, the edge labels
        /// and the marker labels to the document. It then samples the curve's vertical thickness at
        /// regular X steps. The curve and marker curves passed in are transformed in place, so the
        /// caller's copies move too. Returns the sampled X distances from the left end and the
        /// matching heights, and advances yOffset by the curve height plus 180.
        /// </summary>
        private static (List<int>, List<int>) createDims(int xOffset, ref int yOffset, (Curve, List<Curve>, List<Point3d>, List<string>) supportCurveAndMarkers, List<string> frameNames, Rhino.RhinoDoc doc, ref List<Guid> dimGuids)
        {
            var xSteps = new List<int>();
            var ySteps = new List<int>();
            var supportCurve = supportCurveAndMarkers.Item1;
            var markerCurves = supportCurveAndMarkers.Item2;
            var labelPts = supportCurveAndMarkers.Item3;

            var translationV = Rhino.Geometry.Transform.Translation(new Vector3d(xOffset, yOffset, 0));
            supportCurve.Transform(translationV);
            foreach (var mrkrCrv in markerCurves)
                mrkrCrv.Transform(translationV);
            foreach (var pt in labelPts)
                pt.Transform(translationV);
            // labelPts is replaced by the translated list from GetTransformedPoints; these are the
            // positions used for the edge labels.
            labelPts = GetTransformedPoints(translationV, labelPts);

            AddEdgeLabelsForSupport(supportCurve, labelPts, doc, supportCurveAndMarkers.Item4, ref dimGuids);

            dimGuids.Add(doc.Objects.AddCurve(supportCurve, new ObjectAttributes() { ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red }));
            foreach (var crv in markerCurves)
                dimGuids.Add(doc.Objects.AddCurve(crv, new ObjectAttributes() { ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Cyan }));

            foreach (var crv in markerCurves)
            {
                // Takes the second space-separated token of "NSMarkerFrom" as a 1-based frame
                // number. "F 5" gives index 4, and frameNames[4] is shown if it exists; otherwise
                // the raw user string is shown.
                var markerName = crv.GetUserString("NSMarkerFrom").Split(' ')[1].ToInt() - 1;
                var markerText = (markerName < frameNames.Count) ? frameNames[markerName] : crv.GetUserString("NSMarkerFrom");
                // The text plane's X axis is world Y, so the label runs vertically, 20 units right
                // of the marker's midpoint.
                dimGuids.Add(doc.Objects.AddText(markerText, new Plane(crv.PointAtNormalizedLength(0.5) + new Point3d(20, 0, 0), Vector3d.YAxis, -Vector3d.XAxis), 30, "Arial", false, false, TextJustification.MiddleCenter));
            }

            // Finding the closest points to far-off lower-left and lower-right targets gives the
            // curve's left and right extremes.
            supportCurve.ClosestPoint(new Point3d(-999999, -999999, 0), out var parLeft);
            supportCurve.ClosestPoint(new Point3d(999999, -999999, 0), out var parRight);

            Point3d leftGridPt = supportCurve.PointAt(parLeft);
            Point3d rightGridPt = supportCurve.PointAt(parRight);

            int dimStepSize = Properties.Settings.Default.calsavioDimStepSize;
            // When the curve is narrower than one step, the step becomes half the width: width 500
            // with step 600 gives 250, so the middle and the right end are sampled.
            if (rightGridPt.X - leftGridPt.X < dimStepSize)
                dimStepSize = Convert.ToInt32((rightGridPt.X - leftGridPt.X) / 2);

            double leftX = leftGridPt.X;
            double rightX = rightGridPt.X;

            var currentX = leftX;
            // Width 1250 with step 300 gives remainder 50 and 4 iterations. The loop samples X =
            // 0, 300, 600, 900 and 1200, and the remainder block adds 1250.
            var rmndr = (rightX - leftX) % dimStepSize;
            var iterations = Convert.ToInt32((rightX - leftX - rmndr) / dimStepSize);
            for (int i = 0; i <= iterations; i++)
            {
                currentX = leftX + i * dimStepSize;

                (var ptA, var ptB) = getABPts(currentX, supportCurve);
                xSteps.Add(i * dimStepSize);
                ySteps.Add(Convert.ToInt32(Math.Abs(ptA.Y - ptB.Y)));

                // The sample at the left end is recorded in the table, but no line is drawn there.
                if (i != 0)
                    dimGuids.Add(doc.Objects.AddLine(ptA, ptB));
            }
            if (rmndr != 0)
            {
                currentX = rightX;
                (var ptA, var ptB) = getABPts(currentX, supportCurve);
                // The Contains check keeps a rounded right-end distance that equals an existing
                // step from being added twice.
                if (!xSteps.Contains(Convert.ToInt32(currentX - leftX)))
                {
                    xSteps.Add(Convert.ToInt32(currentX - leftX));
                    ySteps.Add(Convert.ToInt32(Math.Abs(ptA.Y - ptB.Y)));
                }
            }

            // Closest points to targets far above and below the bounding-box centre give the top
            // and bottom. Their Y difference is the height used to advance yOffset.
            supportCurve.ClosestPoint(new Point3d(supportCurve.GetBoundingBox(true).Center.X, 999999, supportCurve.GetBoundingBox(true).Center.Z), out var parTop);
            supportCurve.ClosestPoint(new Point3d(supportCurve.GetBoundingBox(true).Center.X, -999999, supportCurve.GetBoundingBox(true).Center.Z), out var parBottom);
            yOffset += ((Convert.ToInt32(supportCurve.PointAt(parTop).Y - supportCurve.PointAt(parBottom).Y)) + 180);
            return (xSteps, ySteps);
        }

        /// <summary>
        /// Places one red, rotated label per label point. Points left of the curve's bounding-box
        /// centre are moved 150 left, the others 100 right, and all are moved 100 down. labels must
        /// have at least as many entries as labelPts.
        /// </summary>
        private static void AddEdgeLabelsForSupport(Curve supportCurve, List<Point3d> labelPts, Rhino.RhinoDoc doc, List<string> labels, ref List<Guid> dimGuids)
        {
            Point3d supportCenter = supportCurve.GetBoundingBox(true).Center;
            for (int i = 0; i < labelPts.Count; i++)
            {
                double offsetScalar = labelPts[i].X < supportCenter.X ? -150 : 100;
                var offsetTmp = new Point3d(labelPts[i].X + offsetScalar, labelPts[i].Y - 100, labelPts[i].Z);
                dimGuids.Add(doc.Objects.AddText(labels[i], new Plane(offsetTmp, -Vector3d.YAxis, Vector3d.XAxis), 10, "Arial", false, false, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red }));
            }
        }

        /// <summary>
        /// Intersects the curve with a long vertical line at currentX to get the two points whose Y
        /// difference is the curve's thickness there. With a single intersection event, that
        /// event's PointA and PointA2 are returned. Otherwise the first two events are used, and
        /// any later ones are ignored. With no intersection, indexing x[0] throws, which the
        /// caller's catch absorbs.
        /// </summary>
        private static (Point3d, Point3d) getABPts(double currentX, Curve supportCurve)
        {
            Line aux = new Line(new Point3d(currentX, -999999, 0), new Point3d(currentX, 999999, 0));
            CurveIntersections x = Intersection.CurveCurve(supportCurve, aux.ToNurbsCurve(), .01, .01);

            Point3d ptA;
            Point3d ptB;
            if (x.Count == 1)
            {
                ptA = x[0].PointA;
                ptB = x[0].PointA2;
            }
            else
            {
                ptA = x[0].PointA;
                ptB = x[1].PointA;
            }

            return (ptA, ptB);
        }

        /// <summary>
        /// Draws one table row whose top edge is at yOffset and which is 81 high. It has a
        /// two-column label cell followed by one 108-wide cell per value. Five values give 7
        /// columns, so the row is 756 wide and its right edge is at xOffset + 756. Moves yOffset
        /// down one row and returns that right edge X.
        /// </summary>
        internal static double AddTableRow(string s1, List<int> vals, int xOffset, ref int yOffset, ref List<Guid> tableGuids)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            var fontSize = 30;
            var textSize = 12;
            var yStep = 81;
            var xStep = 108;
            int numIntial = 2;
            var numFields = 1;
            int currentCols = numIntial + (vals.Count * numFields);
            var rowAttribs = new ObjectAttributes
            {
                PlotWeightSource = Rhino.DocObjects.ObjectPlotWeightSource.PlotWeightFromObject,
                PlotWeight = 0.20,
                PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromDisplay,
                PlotColor = System.Drawing.Color.Black,
                ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromLayer,
                LayerIndex = csLayerHandler.getLayerIndex("SchemaObjects")

            };

            var l1 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset + (currentCols * (xStep)), yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(l1, rowAttribs));

            var l2 = new Line(new Point3d(xOffset, yOffset - yStep, 0), new Point3d(xOffset + (currentCols * (xStep)), yOffset - yStep, 0));
            tableGuids.Add(doc.Objects.AddLine(l2, rowAttribs));

            var l3 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset, yOffset - yStep, 0));
            tableGuids.Add(doc.Objects.AddLine(l3, rowAttribs));

            var l4 = new Line(new Point3d(xOffset + xStep * numIntial, yOffset, 0), new Point3d(xOffset + xStep * numIntial, yOffset - yStep, 0));
            tableGuids.Add(doc.Objects.AddLine(l4, rowAttribs));
            // addText stores the new text's ID in the shared globalTextGuid field, so the ID must
            // be read right after each call, before the next text is added.
            addText(s1, l2, l3, fontSize, textSize);
            tableGuids.Add(globalTextGuid);
            var currentLine = l4;
            for (int i = 0; i < vals.Count; i++)
            {
                // Each value cell is bounded by the previous vertical line and this one, and the
                // previous line is passed to addText to place the value.
                var line = new Line(new Point3d(xOffset + xStep * (numIntial + (numFields * (i + 1))), yOffset, 0), new Point3d(xOffset + xStep * (numIntial + (numFields * (i + 1))), yOffset - yStep, 0));
                tableGuids.Add(doc.Objects.AddLine(line, rowAttribs));
                // A value of -1 is written as a blank cell.
                addText((vals[i] == -1 ? " " : vals[i].ToString()), l2, currentLine, fontSize, textSize);
                tableGuids.Add(globalTextGuid);
                currentLine = line;
            }

            yOffset -= yStep;
            return xOffset + (currentCols * (xStep));
        }

        /// <summary>
        /// Draws the same row frame and label as AddTableRow, but closes it with a single line at
        /// the full width instead of drawing value cells. vals only sets the width. Plot colour
        /// comes from the layer, and no object colour source is set.
        /// </summary>
        internal static void AddHeaderRow(string s1, List<int> vals, int xOffset, ref int yOffset, ref List<Guid> tableGuids)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            var fontSize = 30;
            var textSize = 12;
            var yStep = 81;
            var xStep = 108;
            int numIntial = 2;
            var numFields = 1;
            int currentCols = numIntial + (vals.Count * numFields);
            var rowAttribs = new ObjectAttributes
            {
                PlotWeightSource = Rhino.DocObjects.ObjectPlotWeightSource.PlotWeightFromObject,
                PlotWeight = 0.20,
                PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromLayer,
                PlotColor = System.Drawing.Color.Black,
                LayerIndex = csLayerHandler.getLayerIndex("SchemaObjects")
            };

            var l1 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset + (currentCols * (xStep)), yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(l1, rowAttribs));

            var l2 = new Line(new Point3d(xOffset, yOffset - yStep, 0), new Point3d(xOffset + (currentCols * (xStep)), yOffset - yStep, 0));
            tableGuids.Add(doc.Objects.AddLine(l2, rowAttribs));

            var l3 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset, yOffset - yStep, 0));
            tableGuids.Add(doc.Objects.AddLine(l3, rowAttribs));

            var l4 = new Line(new Point3d(xOffset + xStep * currentCols, yOffset, 0), new Point3d(xOffset + xStep * currentCols, yOffset - yStep, 0));
            tableGuids.Add(doc.Objects.AddLine(l4, rowAttribs));
            addText(s1, l2, l3, fontSize, textSize);
            tableGuids.Add(globalTextGuid);

            // Like AddTableRow, moves yOffset down one row height so the next row sits directly
            // below.
            yOffset -= yStep;
        }

    }



}
