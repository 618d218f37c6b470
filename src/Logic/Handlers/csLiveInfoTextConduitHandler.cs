/*
 * Keeps a single on-screen info text conduit in step with the settings. UpdateLiveInfoText copies
 * the project, block and text height from the settings into static fields, then either rebuilds
 * the conduit or turns it off. UpdateConduit swaps in a new conduit built from the cached names
 * and redraws when a document is open.
 */
using TalnoLor.Logic.Conduits;
using Rhino;

namespace TalnoLor.Logic.Handlers
{
    class csLiveInfoTextConduitHandler
    {
        private static string projectName = "";
        private static string blockName = "";

        internal static int textHeight = Properties.Settings.Default.LiveTextHeight;
        /// <summary>
        /// The conduit starts with null names. UpdateConduit uses whatever UpdateLiveInfoText last
        /// cached, so call UpdateLiveInfoText first to get current values.
        /// </summary>
        static csLiveInfoTextConduit Conduit = new csLiveInfoTextConduit(null, null);

        internal static void DisableConduit()
        {
            Conduit.Enabled = false;
        }

        internal static void UpdateConduit()
        {
            if (Conduit.Enabled)
                Conduit.Enabled = false;

            Conduit = new csLiveInfoTextConduit(projectName, blockName);

            Conduit.Enabled = true; // yeniden aciliyor

            RhinoDoc rdoc = RhinoDoc.ActiveDoc;

            if (rdoc != null)
                rdoc.Views.Redraw();
        }

        internal static void UpdateLiveInfoText()
        {
            projectName = Properties.Settings.Default.activeproject;
            blockName = Properties.Settings.Default.activeBlock;

            textHeight = Properties.Settings.Default.LiveTextHeight;

            if (Properties.Settings.Default.ShowLiveInfoText)
                UpdateConduit();
            else
                DisableConduit(); // Conduit'i kapatiyor
        }


    }
}
