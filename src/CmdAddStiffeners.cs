using Rhino;
using Rhino.Commands;
using System.Drawing;
namespace TalnoLor
{
    /// <summary>
    /// Class of command exposed to Rhino. Runs when after add stiffners command is run.
    /// </summary>
    public class CmdAddStiffeners : Command
    {
        private static CmdAddStiffeners _instance;
        //Reference to the form that is displayed.
        internal static FormPlaceStiffeners form = new FormPlaceStiffeners();
        /// <summary>
        /// The constructor.
        /// </summary>
        public CmdAddStiffeners()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdnsAddStiffener command.</summary>
        public static CmdAddStiffeners Instance => _instance;
        /// <summary>
        /// The English name of the command.
        /// </summary>
        public override string EnglishName => "nsAddStiffener";

        /// <summary>
        /// Called when the command is run. Shows up the form and closes it when finished.
        /// </summary>
        /// <param name="doc"> Current rhino document.</param>
        /// <param name="mode"> Run mode.</param>
        /// <returns> Result.</returns>
        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A coordinate that is zero or negative is replaced by 100, so (-20, 300) becomes
            // (100, 300), while a positive position kept from an earlier run stays.
            form.Location = new Point(form.Location.X>0?form.Location.X:100, form.Location.Y > 0 ? form.Location.Y : 100);
            // Show does not wait for the form to close, so the command finishes while the shared
            // form stays open.
            form.Show();
            // Keeps the form above the Rhino window.
            form.TopMost = true;
            form.BringToFront();

            return Result.Success;
        }
    }
}
