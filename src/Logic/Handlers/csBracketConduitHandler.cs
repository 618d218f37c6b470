/*
 * Keeps one static display conduit for bracket previews. Each update disables the current conduit,
 * swaps in a new one built from the given breps, enables it and redraws the active document's
 * views.
 */
using TalnoLor.Logic.Conduits;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Handlers {
    class csBracketConduitHandler {

        static csBracketConduit Conduit = new csBracketConduit(null);

        internal static void DisableConduit() {
            Conduit.Enabled = false;
        }

        internal static void UpdateConduit(List<Brep> breps) {

            // The old conduit must be disabled before its reference is replaced, or it stays
            // registered and keeps drawing alongside the new one.
            if (Conduit.Enabled)
                Conduit.Enabled = false;

            Conduit = new csBracketConduit(breps);

            Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
