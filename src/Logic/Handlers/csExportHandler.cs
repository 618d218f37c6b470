/*
 * Gate used before PDF sheet export: it fails with a message while the sheet path setting still
 * holds its placeholder text.
 */
using TalnoLor.Properties;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace TalnoLor.Logic.Handlers {
    class csExportHandler {
        internal static bool PDFExportPathSelected() {
            // Any value other than this exact placeholder passes, including an empty string.
            if (Settings.Default.plateFilePath == "PleaseEnterFilePath") {
                csLogger.showMB("Please select a file path for sheets!");
                return false;
            }

            return true;
        }
    }
}
