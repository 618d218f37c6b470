/*
 * Draws orientation labels over the viewport: FWD/AFT along world X, PS/STB along world Y, and
 * UP/DOWN at the top and bottom edges. Each axis is projected to the screen, pushed out from the
 * view centre in both directions, and clamped inside a margin of the frame. The labels therefore
 * sit near the edges on the side each axis points to.
 */
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Windows.Forms;

namespace TalnoLor
{
    class csNavigationConduit : Rhino.Display.DisplayConduit
    {
        public static bool exists;
        public csNavigationConduit() 
        {
            exists = false;

        }
        /// <summary>
        /// Clamps X to 30..width and Y to 50..height, where width and height already have 50 pixels
        /// taken off the frame size.
        /// </summary>
        Point2d NormalizeToClient(Point2d point, int width, int height)
        {
            Point2d normPoint = new Point2d(point);
            if (normPoint.X < 30)
                normPoint.X = 30;
            if (normPoint.X > width)
                normPoint.X = width;
            if (normPoint.Y < 50)
                normPoint.Y = 50;
            if (normPoint.Y > height)
                normPoint.Y = height;
            return normPoint;
        }

        protected override void DrawOverlay(Rhino.Display.DrawEventArgs e)
        {
            if (e.Display.InterruptDrawing())
                return;

            int width;
            int height;
            width = e.Display.FrameSize.Width - 50;
            height = e.Display.FrameSize.Height - 50;
            double lookUpUpVector = e.Display.Viewport.CameraDirection.Z;
            double lookUpUpVector2 = e.Display.Viewport.CameraUp.Z;

            updateAxisTexts(new Point3d(1, 0, 0), "FWD", "AFT", e, width, height);
            updateAxisTexts(new Point3d(0, 1, 0), "PS", "STB", e, width, height);
            if (Math.Abs(lookUpUpVector) != 100)
            {
                Point2d UP;
                Point2d DOWN;
                // UP goes to the top edge when the camera's up vector has positive Z; otherwise
                // the two labels swap. Client Y grows downward, so 10 is near the top.
                if (lookUpUpVector2 > 0)
                {
                    UP = new Point2d(width / 2, 10);
                    DOWN = new Point2d(width / 2, height + 20);
                }
                else
                {
                    DOWN = new Point2d(width / 2, 10);
                    UP = new Point2d(width / 2, height + 20);
                }
                e.Display.Draw2dText("UP", Properties.Settings.Default.navTextColor, UP, false);
                e.Display.Draw2dText("DOWN", Properties.Settings.Default.navTextColor, DOWN, false);
            }
        }

        private void updateAxisTexts(Point3d point3d, string v1, string v2, DrawEventArgs e, int width, int height)
        {
            Point2d wp1 = e.Display.Viewport.WorldToClient(new Point3d(0, 0, 0));
            Point2d wp2 = e.Display.Viewport.WorldToClient(point3d);
            // Screen direction of the world axis, found from the projections of the origin and the
            // unit point. A tiny vector means the axis faces the camera, and no labels are drawn.
            Vector3d dv = new Vector3d(wp2.X - wp1.X, wp2.Y - wp1.Y, 0);
            if (dv.IsTiny())
                return;

            // Scaled to the usable width so both label points land beyond the frame and are pulled
            // back onto its edge. Example: an 800x600 frame gives width 750 and height 550. A
            // rightward X axis gives dv (750, 0), so FWD at (1125, 275) is clamped to (750, 275)
            // and AFT at (-375, 275) is clamped to (30, 275).
            dv *= width / dv.Length;

            Point2d p1 = new Point2d(width / 2, height / 2);
            Point2d p2 = new Point2d(width / 2, height / 2);
            p1.Transform(Transform.Translation(dv));
            p2.Transform(Transform.Translation(-dv));

            e.Display.Draw2dText(v1, Properties.Settings.Default.navTextColor, NormalizeToClient(p1, width, height), false);
            e.Display.Draw2dText(v2, Properties.Settings.Default.navTextColor, NormalizeToClient(p2, width, height), false);
        }
    }
}
