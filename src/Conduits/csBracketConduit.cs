/*
 * Holds a caller-supplied list of Breps and, on each overlay pass, draws every non-null one shaded
 * in green. A null list makes the conduit draw nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace TalnoLor.Logic.Conduits
{
    class csBracketConduit : DisplayConduit
    {
        private readonly List<Brep> m_breps;
        /// <summary>
        /// Stores a reference to the caller's list, not a copy, so Breps added to or removed from
        /// it later show up on the next redraw.
        /// </summary>
        public csBracketConduit(List<Brep> breps)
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
            // Leaves the frame early when Rhino asks the pipeline to abandon the current redraw.
            if (e.Display.InterruptDrawing())
                return;
            foreach (var brep in m_breps)
            {
                if (brep == null)
                {
                    continue;
                }
                e.Display.DrawBrepShaded(brep, new DisplayMaterial(Color.Green));
            }
        }
    }
}
