/*
 * Draws a frame ruler into the active Rhino document from the cached frame list, with every object
 * red and placed on the FrameRuler layer. At each frame's X position it adds a 100-long line along
 * +Y and one along -Z, with the frame number written just past each line's end. A centerline along
 * X then spans the first to the last frame, labelled "CL" left of the origin.
 */
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Input.Custom;

namespace TalnoLor.Logic.Handlers
{
    class csRulerHandler
    {
        internal static void AddSelectableRuler()
        {
            // Padding sets the gap between each line end and its label, and textHeight sets full
            // label size.
            int layerIndex = csLayerHandler.getLayerIndex("FrameRuler");
            double padding = Settings.Default.addRulerTextPadding;
            double textHeight = Settings.Default.addRulerTextHeight;

            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // The list order decides the centerline ends. An empty list makes First() throw
            // InvalidOperationException after the loop.
            List<csFrame> frames = csFramePositionHandler.ParseCache();

            int cnt = 0;
            foreach (var frame in frames)
            {
                double pos = frame.Position;
                var pt1 = new Point3d(pos, 0, 0);
                var pt2 = new Point3d(pos, 100, 0);
                var pt3 = new Point3d(pos, 0, -100);

                doc.Objects.AddCurve(new Line(pt1, pt2).ToNurbsCurve(), new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = Color.Red,
                    LayerIndex = layerIndex
                });

                doc.Objects.AddCurve(new Line(pt1, pt3).ToNurbsCurve(), new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = Color.Red,
                    LayerIndex = layerIndex
                });

                // Bottom labels lie in the XZ plane, padding below the -Z line end. Top labels lie
                // in the XY plane, padding beyond the +Y line end.
                var bottomPlane = new Plane(pt3 + new Point3d(0, 0, -padding), Vector3d.XAxis, Vector3d.ZAxis);
                var topPlane = new Plane(pt2 + new Point3d(0, padding, 0), Vector3d.XAxis, Vector3d.YAxis);

                // cnt starts at 0, so frames 0, 5, 10 and so on in list order get full-height
                // labels. All others get half height, for example 50 versus 25.
                if (cnt % 5 == 0)
                {
                    doc.Objects.AddText(frame.NumberV2.ToStr(), bottomPlane, textHeight, "Arial", false, false,
                        TextJustification.TopLeft, new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.Red,
                            LayerIndex = layerIndex
                        });

                    doc.Objects.AddText(frame.NumberV2.ToStr(), topPlane, textHeight, "Arial", false, false,
                        TextJustification.BottomCenter, new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.Red,
                            LayerIndex = layerIndex
                        });
                }
                else
                {
                    doc.Objects.AddText(frame.NumberV2.ToStr(), bottomPlane, textHeight / 2, "Arial", false, false,
                        TextJustification.TopLeft, new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.Red,
                            LayerIndex = layerIndex
                        });

                    doc.Objects.AddText(frame.NumberV2.ToStr(), topPlane, textHeight / 2, "Arial", false, false,
                        TextJustification.BottomCenter, new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.Red,
                            LayerIndex = layerIndex
                        });
                }
                cnt++;
            }

            // centerline
            doc.Objects.AddCurve(new Line(
                new Point3d(frames.First().Position, 0, 0), new Point3d(frames.Last().Position, 0, 0)
                ).ToNurbsCurve(), new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = Color.Red,
                    LayerIndex = layerIndex
                });

            // MiddleRight justification makes the "CL" text end at (-padding, 0, 0), just left of
            // the origin on the X axis.
            var textPlane = new Plane(Point3d.Origin + new Point3d(-padding, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            doc.Objects.AddText("CL", textPlane, textHeight, "Arial", false, false,
                TextJustification.MiddleRight, new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = Color.Red,
                    LayerIndex = layerIndex
                });
        }
    }
}
