/*
 * Draws a list of curves in the viewport overlay, one pixel wide. Closed curves are green and open
 * curves red; a null list or null entries are skipped.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace TalnoLor.Logic.Conduits
{
    class csFrameConduit : DisplayConduit
    {
        private readonly List<Curve> m_curves;
        /// <summary>
        /// Stores a reference to the caller's list, so later edits to it show on the next redraw.
        /// </summary>
        public csFrameConduit(List<Curve> curves)
        {
            m_curves = null;
            if (null == curves)
                return;
            m_curves = curves;
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (m_curves == null)
            {
                return;
            }
            var color = Rhino.ApplicationSettings.AppearanceSettings.TrackingColor;
            if (e.Display.InterruptDrawing())
                return;
            foreach (var curve in m_curves)
            {
                if(curve == null)
                    continue;
                // The colour encodes closure: for example, a closed rectangle profile draws green
                // and an open polyline draws red.
                if (curve.IsClosed)
                    e.Display.DrawCurve(curve,Color.Green, 1);
                else
                    e.Display.DrawCurve(curve, Color.Red, 1);
            }
        }
    }
}
