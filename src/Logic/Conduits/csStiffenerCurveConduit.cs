/*
 * Draws each non-null curve in green and labels it with a red 3D number at the midpoint of its
 * length, counting from 1. Null entries are skipped without using up a number, so the labels stay
 * consecutive.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace TalnoLor.Logic.Conduits
{
    class csStiffenerCurveConduit : DisplayConduit
    {
        private readonly List<Curve> m_curves;
        public csStiffenerCurveConduit(List<Curve> curves)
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
            var index = 1;
            foreach (var curve in m_curves)
            {
                if (curve == null)
                {
                    continue;
                }
                else
                {
                    e.Display.DrawCurve(curve, Color.Green, 1);
                    // The label lies on a plane parallel to world XY through the point at half the
                    // curve's length, with a text height of 25 model units.
                    e.Display.Draw3dText(index.ToString(), Color.Red, new Plane(curve.PointAtNormalizedLength(0.5), Vector3d.XAxis, Vector3d.YAxis), 25, "Arial");
                    index += 1;
                }
            }
        }
    }
}
