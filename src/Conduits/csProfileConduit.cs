/*
 * Draws the wireframe edges of a list of Breps during each overlay pass, skipping a null list and
 * any null entries.
 */
using System.Collections.Generic;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace TalnoLor.Logic.Conduits
{
    class csProfileConduit : DisplayConduit
    {
        private readonly List<Brep> m_breps;
        public csProfileConduit(List<Brep> breps)
        {
            m_breps = null;
            if (null == breps)
                return;
            m_breps = breps;
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (m_breps == null)
            {
                return;
            }
            var color = Rhino.ApplicationSettings.AppearanceSettings.TrackingColor;
            if (e.Display.InterruptDrawing())
                return;
            foreach (var brep in m_breps)
            {
                if (brep == null)
                {
                    continue;
                }
                // Uses the tracking colour read from the application's appearance settings, so the
                // outline follows the user's chosen colour.
                e.Display.DrawBrepWires(brep, color, -1);
            }
        }
    }
}
