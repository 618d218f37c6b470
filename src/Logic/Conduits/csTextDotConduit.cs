/*
 * Draws each (point, text) pair in the list as a text dot on every overlay pass. A null list draws
 * nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace TalnoLor.Logic.Conduits
{
    class csTextDotConduit : DisplayConduit
    {
        private readonly List<(Point3d,string)> m_pointList;
        public csTextDotConduit(List<(Point3d, string)> pointList)
        {
            m_pointList = null;
            if (null == pointList)
                return;
            m_pointList = pointList;
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (m_pointList == null)
            {
                return;
            }
            var color = Rhino.ApplicationSettings.AppearanceSettings.TrackingColor;
            if (e.Display.InterruptDrawing())
                return;
            foreach (var item in m_pointList)
            {
                TextDot task = new TextDot(item.Item2, item.Item1);
                // Colours are fill white, text black and border red. The dot is rebuilt from the
                // tuple on each redraw, so replacing entries in the list shows on the next frame.
                e.Display.DrawDot(task, Color.White, Color.Black, Color.Red);
                base.DrawForeground(e);
            }
        }
    }
}
