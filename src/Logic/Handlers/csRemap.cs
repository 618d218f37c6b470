/*
 * Asks for a project through the modal selection dialog when no active project name is stored.
 */
namespace TalnoLor
{
    class csRemap
    {
        internal static void checkActiveProject()
        {
            if (Properties.Settings.Default.activeproject == "")
            {
                FormSelectProject form = new FormSelectProject();
                form.ShowDialog();
            }
        }
    }
}
