/*
 * Draws the dimension part of a faceplate bending scheme in the active Rhino document. addBendPts
 * places a straight bar of the bent curve's total length just below the existing scheme objects,
 * marks and labels each arc that counts as a bend, and dimensions the spans between bend limits.
 * It then tags every added object with the stiffener's recID. setBendSchemeDimProperties marks
 * dimensions and leaders with NSFBSchemeDimText, which updateDimTextsWithAutoScale later looks for
 * when it applies the detail's scale. Plot colour and weights come from the plug-in settings.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;

namespace TalnoLor
{
    public partial class CmdGetFBBendingSchemes : Rhino.Commands.Command
    {
        /// <summary>
        /// Bending instruction of the faceplate: its neutral axis drawn straight under the scheme, each bend
        /// (arc of linesArcs, up to the BendRadiusUpperBound when it is set) marked at its start and end and labelled
        /// with a leader (angle and radius), and chained dimensions of the bend positions along the straight bar.
        /// The added objects are appended to dimGuids, which is returned.
        /// </summary>
        private List<Guid> addBendPts(List<Curve> linesArcs, List<Guid> dimGuids, int counter, csStiffener stiffenerObj)
        {
            var doc = RhinoDoc.ActiveDoc;
            // No segments means nothing to draw, so the list is handed back unchanged.
            if (linesArcs == null || linesArcs.Count == 0) return dimGuids;
            double totalLength = linesArcs.Sum(r => r.GetLength());

            // The bar is placed relative to the lower-left corner of the curves already in
            // dimGuids. When there are none, counter spaces the fallback origin 5000 units apart
            // in Y.
            BoundingBox schemeBbox = BoundingBox.Empty;
            foreach (Guid guid in dimGuids.Where(r => r != Guid.Empty))
            {
                RhinoObject obj = doc.Objects.FindId(guid);
                if (obj != null && obj.Geometry is Curve crv) schemeBbox.Union(crv.GetBoundingBox(true));
            }
            Point3d pt = schemeBbox.IsValid ? new Point3d(schemeBbox.Min.X, schemeBbox.Min.Y, 0) : new Point3d(0, counter * 5000, 0);

            // The bar lies 200 units under the lowest point of the scheme and starts at its left
            // edge.
            double barY = pt.Y - 200;
            Point3d barStart = new Point3d(pt.X, barY, 0);
            Point3d barEnd = new Point3d(pt.X + totalLength, barY, 0);
            List<Guid> addedGuids = new List<Guid>();
            addedGuids.Add(doc.Objects.AddLine(new Line(barStart, barEnd), getBendSchemeCurveAttributes()));

            // A bound of zero or less means every arc counts as a bend; otherwise arcs with a
            // larger radius are treated as straight.
            int radiusUpperBound = Properties.Settings.Default.fbBendArcRadiusUpperBound;
            // The bar ends are always limits, so even without bends one overall span is
            // dimensioned.
            List<double> bendLimits = new List<double> { 0, totalLength };
            double len = 0;
            for (int i = 0; i < linesArcs.Count; i++)
            {
                Curve seg = linesArcs[i];
                double segLength = seg.GetLength();
                if (seg.TryGetArc(out Arc arc, 0.1) && arc.IsValid
                    && (radiusUpperBound <= 0 || arc.Radius <= radiusUpperBound))
                {
                    // Each bend gets a 30-unit tick across the bar at its start length and its end
                    // length.
                    foreach (double at in new[] { len, len + segLength })
                    {
                        bendLimits.Add(at);
                        addedGuids.Add(doc.Objects.AddLine(new Line(new Point3d(pt.X + at, barY - 15, 0), new Point3d(pt.X + at, barY + 15, 0)), getBendSchemeCurveAttributes()));
                    }
                    // For example, an arc of π/2 with radius 50.4 is labelled 90° R50;
                    // Convert.ToInt32 rounds half to even.
                    string bendText = string.Format(CultureInfo.InvariantCulture, "{0}° R{1}", Convert.ToInt32(Math.Abs(arc.Angle) * 180 / Math.PI), Convert.ToInt32(arc.Radius));
                    Guid leaderGuid = doc.Objects.AddLeader(bendText, Plane.WorldXY, getPointArray(linesArcs, i, pt, len + segLength / 2));
                    setBendSchemeDimProperties(leaderGuid);
                    addedGuids.Add(leaderGuid);
                }
                len += segLength;
            }

            List<double> limits = new List<double>();
            foreach (double limit in bendLimits.OrderBy(r => r))
                if (limits.Count == 0 || limit - limits.Last() >= 1) limits.Add(limit);
            for (int i = 0; i < limits.Count - 1; i++)
                addedGuids.Add(addBendSchemeDimension(new Point3d(pt.X + limits[i], barY, 0), new Point3d(pt.X + limits[i + 1], barY, 0), barY - 100));
            // The overall length is added 70 units below the chain only when there is at least one
            // inner limit; otherwise it would repeat the single chained span.
            if (limits.Count > 2)
                addedGuids.Add(addBendSchemeDimension(barStart, barEnd, barY - 170));

            // Failed adds (Guid.Empty) and objects that cannot be found are skipped. The rest get
            // the NSFBSchemeOf mark before they join dimGuids.
            foreach (Guid guid in addedGuids.Where(r => r != Guid.Empty))
            {
                RhinoObject obj = doc.Objects.FindId(guid);
                if (obj == null) continue;
                obj.Attributes.SetUserString("NSFBSchemeOf", stiffenerObj.recID.ToStr());
                obj.CommitChanges();
                dimGuids.Add(guid);
            }
            return dimGuids;
        }

        /// <summary>
        /// After the detail of the scheme got the automatic scale, the dimensions and dimension texts of the
        /// scheme (objects marked NSFBSchemeDimText) take that scale, so they print at their own height.
        /// </summary>
        internal static void updateDimTextsWithAutoScale(List<Guid> dimGuids, int scale)
        {
            // A null list or a non-positive scale leaves everything as it is.
            if (dimGuids == null || scale <= 0) return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (Guid guid in dimGuids.Where(r => r != Guid.Empty).Distinct())
            {
                RhinoObject obj = doc.Objects.FindId(guid);
                // Only objects flagged by setBendSchemeDimProperties are rescaled. Other objects
                // in the list, and objects that are neither text nor annotation, are left alone
                // without a commit.
                if (obj == null || obj.Attributes.GetUserString("NSFBSchemeDimText") != "true") continue;
                if (obj is TextObject textObj) textObj.TextGeometry.DimensionScale = scale;
                else if (obj is AnnotationObjectBase annotationObj) annotationObj.AnnotationGeometry.DimensionScale = scale;
                else continue;
                obj.CommitChanges();
            }
        }

        private static Guid addBendSchemeDimension(Point3d pt1, Point3d pt2, double dimLineY)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double distance = Math.Abs(pt2.X - pt1.X);
            // Spans under 1 unit get no dimension, and Guid.Empty tells the caller that nothing
            // was added.
            if (distance < 1) return Guid.Empty;
            // A rotated dimension along the world X axis measures only the horizontal distance;
            // its dimension line is set at dimLineY.
            LinearDimension dim = LinearDimension.Create(AnnotationType.Rotated, doc.DimStyles.Current, Plane.WorldXY, Vector3d.XAxis,
                pt1, pt2, new Point3d((pt1.X + pt2.X) / 2, dimLineY, 0), 0);
            if (dim == null) return Guid.Empty;
            dim.DimensionScale = Properties.Settings.Default.fbSchemeDimScale;
            // The text is replaced by the rounded distance, so 299.6 shows as 300.
            dim.Text = Convert.ToInt32(distance).ToString(CultureInfo.InvariantCulture);
            Guid guid = doc.Objects.AddLinearDimension(dim);
            setBendSchemeDimProperties(guid);
            return guid;
        }

        private static void setBendSchemeDimProperties(Guid guid)
        {
            RhinoObject obj = RhinoDoc.ActiveDoc.Objects.FindId(guid);
            if (obj == null) return;
            if (obj is AnnotationObjectBase annotationObj) annotationObj.AnnotationGeometry.DimensionScale = Properties.Settings.Default.fbSchemeDimScale;
            obj.Attributes.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            obj.Attributes.PlotWeight = Properties.Settings.Default.fbSchemeDimPrintWidth;
            obj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            obj.Attributes.PlotColor = System.Drawing.Color.Black;
            // This mark is what updateDimTextsWithAutoScale filters on.
            obj.Attributes.SetUserString("NSFBSchemeDimText", "true");
            obj.CommitChanges();
        }

        private static ObjectAttributes getBendSchemeCurveAttributes()
        {
            // Each call builds a new attribute set, so every bar and tick line gets its own
            // instance.
            return new ObjectAttributes()
            {
                PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject,
                PlotWeight = Properties.Settings.Default.fbSchemePrintWidth,
                PlotColorSource = ObjectPlotColorSource.PlotColorFromObject,
                PlotColor = System.Drawing.Color.Black
            };
        }
    }
}
