/*
 * Overlays the wireframes of a given list of Breps in Rhino's tracking colour; a null list draws
 * nothing, null entries are skipped, and since the list reference is kept, later changes to that
 * list show on the next redraw.
 */
using System.Collections.Generic;

using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;

using System.Drawing;

namespace TalnoLor
{
    class csStiffenerConduit : DisplayConduit
    {
        readonly List<Brep> m_breps;

        public csStiffenerConduit(List<Brep> breps)
        {
            m_breps = null;
            if (breps == null) return;

            m_breps = breps;
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (m_breps == null) return;

            Color color = Rhino.ApplicationSettings.AppearanceSettings.TrackingColor;

            if (e.Display.InterruptDrawing())
                return;

            foreach (Brep brep in m_breps)
            {
                if (brep == null) continue;

                e.Display.DrawBrepWires(brep, color, -1);
            }
        }
    }
}
