/*
 * Toggles a viewport display conduit on or off each time the nsShowNavigation command runs. The
 * static exists flag on csNavigationConduit records whether it is showing, and both branches
 * redraw the views so the change appears at once.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.UI;

namespace TalnoLor
{
    public class CmdShowNavigation : Rhino.Commands.Command
    {
        static CmdShowNavigation _instance;
        /// <summary>
        /// This one conduit object is enabled and disabled on each run rather than created again.
        /// </summary>
        csNavigationConduit navigationConduit = new csNavigationConduit();

        public CmdShowNavigation()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdShowNavigation command.</summary>
        public static CmdShowNavigation Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsShowNavigation"; }
        }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {

            // The test reads the class-wide flag, not this conduit's Enabled property, so each
            // branch sets both to keep them in step.
            if (csNavigationConduit.exists)
            {
                navigationConduit.Enabled = false;
                csNavigationConduit.exists = false;
                doc.Views.Redraw();
            }
            else
            {
                navigationConduit.Enabled = true;
                csNavigationConduit.exists = true;
                doc.Views.Redraw();
            }

            return Rhino.Commands.Result.Success;
        }

    }
}
