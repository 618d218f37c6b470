/*
 * Checks that the saved settings name an active project and, if asked, an active block. When
 * either is missing it shows a message and opens the matching selection dialog modally. It then
 * reports whether the required ids are set once the dialogs have closed.
 */
using TalnoLor.Properties;

namespace TalnoLor.Logic.Handlers
{
    class csBlockHandler
    {
        internal static bool DoProjectBlockControl(bool controlBlock = true)
        {
            if (Settings.Default.activeProjectId == -1)
            {
                csLogger.showMB("Please select a project!");
                FormSelectProject formSelectProject = new FormSelectProject();
                formSelectProject.BringToFront();
                formSelectProject.ShowDialog();

                // The block manager opens here only if the project dialog actually set a project;
                // if the user cancels, the method falls through and later returns false.
                if (Settings.Default.activeProjectId != -1)
                {
                    FormBlockManager formBlockManager = new FormBlockManager();
                    formBlockManager.BringToFront();
                    formBlockManager.ShowDialog();
                }
            }
            // A block counts as unset if its id is -1 or its name is the "Not Selected"
            // placeholder, but the final result checks only the id.
            if (controlBlock && (Settings.Default.activeBlockID == -1 || Settings.Default.activeBlock == "Not Selected"))
            {
                csLogger.showMB("Please select an active block!");
                FormBlockManager formBlockManager = new FormBlockManager();
                formBlockManager.BringToFront();
                formBlockManager.ShowDialog();

            }
            // Settings are read again because the dialogs above may have changed them; with
            // controlBlock false, only the project id decides the result.
            if (Settings.Default.activeProjectId == -1 || (controlBlock && Settings.Default.activeBlockID == -1))
                return false;

            return true;
        }
    }
}
