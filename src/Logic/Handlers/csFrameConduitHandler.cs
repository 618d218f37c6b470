/*
 * Keeps one static display conduit for frame curves: each update disables the previous conduit,
 * builds a new one from the given curves, enables it and redraws the active document.
 */
using TalnoLor.Logic.Conduits;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Handlers
{
    internal class csFrameConduitHandler
    {
        static csFrameConduit Conduit = new csFrameConduit(null);

        internal static void DisableConduit()
        {
            Conduit.Enabled = false;
        }

        internal static void UpdateConduit(List<Curve> frameCurves)
        {
            if (Conduit.Enabled)
                Conduit.Enabled = false;

            Conduit = new csFrameConduit(frameCurves);
            Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
