/*
 * Keeps one static display conduit for stiffener curves. Each update disables the current conduit
 * and replaces it with one built on the new list. The new conduit is then enabled and the active
 * document's views are redrawn.
 */
using TalnoLor.Logic.Conduits;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Handlers
{
    class csStiffenerCurveConduitHandler
    {
        private static csStiffenerCurveConduit Conduit = new csStiffenerCurveConduit(null);

        internal static void DisableConduit()
        {
            Conduit.Enabled = false;
        }

        internal static void UpdateConduit(List<Curve> stiffenerCrvs)
        {
            if (Conduit.Enabled)
                Conduit.Enabled = false;
            Conduit = new csStiffenerCurveConduit(stiffenerCrvs);
            Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
