/*
 * Reads and increments a counter kept as text under one key in the Rhino document's string table,
 * converting with the ToInt and ToStr extensions.
 */
using TalnoLor.Logic.Extensions;
using Rhino;

namespace TalnoLor.Logic.Handlers {
    class csDocStringHandler {
        internal static int GetPlateBendingSchemeCount(RhinoDoc doc) {
            return doc.Strings.GetValue("NSPlateBendingCount").ToInt();
        }

        /// <summary>
        /// counter is the amount added, not the new value: a stored "3" with counter 2 is written
        /// back as "5".
        /// </summary>
        internal static void IncreasePlateBendingSchemeCount(RhinoDoc doc, int counter) {
            int c = doc.Strings.GetValue("NSPlateBendingCount").ToInt();
            doc.Strings.SetString("NSPlateBendingCount", (c + counter).ToStr());
        }

    }
}
