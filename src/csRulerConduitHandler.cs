/*
 * Draws a red frame ruler in the viewport overlay: for each cached frame position it draws two
 * 100-unit ticks, one along +Y and one along -Z, plus a screen-space frame number, full height on
 * every fifth frame in list order and half height otherwise. A red line joins the first and last
 * frames along X, and a 3D CL label sits just behind the origin.
 */
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Policy;

using TalnoLor.Logic.Extensions;

namespace TalnoLor
{    
    class csRulerConduitHandler : DisplayConduit
    {
        public static bool exists;

        public csRulerConduitHandler()
        {
            exists = false;
        }
        protected override void DrawOverlay(DrawEventArgs e)
        {
            // Skips the whole overlay when Rhino signals that this draw should stop early.
            if (e.Display.InterruptDrawing())
                return;

            double projectBeam = Properties.Settings.Default.projectBeam * 1000 / 2;
            double length = Properties.Settings.Default.projectLength * 1000;
            double padding = Properties.Settings.Default.addRulerTextPadding;
            double textHeight = Properties.Settings.Default.addRulerTextHeight;

            List<csFrame> frames = csFramePositionHandler.ParseCache();

            int counter = 0;


            foreach (csFrame f in frames)
            {
                double framePosition = f.Position;

                Point3d ptStart = new Point3d(framePosition, 0, 0);
                Point3d ptEndV = new Point3d(framePosition, 100, 0);
                Point3d ptEndH = new Point3d(framePosition, 0, - 100);

                Line vLine = new Line(ptStart, ptEndV);
                Line hLine = new Line(ptStart, ptEndH);

                e.Display.DrawLine(vLine, System.Drawing.Color.Red);
                e.Display.DrawLine(hLine, System.Drawing.Color.Red);
                    
                // The label anchor is the lower tick end moved by padding in +Y and +Z, e.g. a
                // frame at 2000 with padding 10 gives (2000, 10, -90), which is then projected to
                // client pixels for the 2D text.
                Plane textPosition = new Plane(
                    origin: ptEndH 
                          + new Point3d(0, padding, padding),
                    normal: Vector3d.ZAxis);

                // The counter follows list order, so the larger labels fall on list positions 0,
                // 5, 10 and so on; Convert.ToInt32 rounds halves to even, so a text height of 5
                // gives 2 for the smaller labels.
                if (counter % 5 == 0)
                    e.Display.Draw2dText(text: f.NumberV2.ToStr(),
                               color: Color.Red,
                               point: e.Display.Viewport.WorldToClient(textPosition.Origin),
                               autoSize: true,
                               height: Convert.ToInt32(textHeight)
                        );
                else
                    e.Display.Draw2dText(text: f.NumberV2.ToStr(),
                                color: Color.Red,
                                point: e.Display.Viewport.WorldToClient(textPosition.Origin),
                                autoSize: true,
                                height: Convert.ToInt32(textHeight / 2)
                         );
                counter++;
            }

            // Guards First and Last, which throw on an empty list.
            if (frames.Count > 0)
            e.Display.DrawLine(
                new Line(
                    new Point3d(frames.First().Position, 0, 0),
                    new Point3d(frames.Last().Position, 0, 0)),
               Color.Red);

            Plane textPositionCL = new Plane(
                   origin: Rhino.Geometry.Point3d.Origin
                         + new Point3d(- padding, 0, 0),
                   normal: Vector3d.ZAxis);

            e.Display.Draw3dText("CL",
                             Color.Black,
                             textPositionCL,
                             textHeight,
                             "Arial");
        }
    }
}
