/*
 * Runs a Rhino command that either toggles an on-screen ruler drawn by a display conduit or adds a
 * selectable ruler. A static exists flag on csRulerConduitHandler tells whether the display ruler
 * is showing. If it is, any run turns it off and returns. Otherwise an options loop edits the
 * ruler type, text height and padding, saving each change to the application settings at once.
 * Enter then acts on the chosen type.
 */
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor
{
    public class CmdAddRuler : Command
    {
        /// <summary>
        /// The constructor stores each new object here, so Instance returns the most recently
        /// created command object.
        /// </summary>
        static CmdAddRuler _instance;
        csRulerConduitHandler conduit = new csRulerConduitHandler();

        public CmdAddRuler()
        {
            _instance = this;
        }


      public static CmdAddRuler Instance
      {
        get { return _instance; }
      }

      public override string EnglishName
      {
        get { return "nsAddRuler"; }
      }

      protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // When the display ruler is already showing, the run turns it off and redraws without
            // prompting for options.
            if (csRulerConduitHandler.exists)
            {
                conduit.Enabled = false;
                csRulerConduitHandler.exists = false;
                doc.Views.Redraw();
                return Result.Success;
            }

            while (true)
            {
                GetOption go = new GetOption();
                go.SetCommandPrompt("Press Enter to continue..");
                // Pressing Enter gives a result that is neither Option nor Cancel, so the final
                // else leaves the loop.
                go.AcceptNothing(true);
                go.AddOption("Type", Properties.Settings.Default.addRulerType);
                go.AddOption("textHeight", Properties.Settings.Default.addRulerTextHeight.ToString(), false);
                go.AddOption("textPadding", Properties.Settings.Default.addRulerTextPadding.ToString(), false);
                var result = go.Get();
                if (result == GetResult.Option)
                {
                    // Option indices start at 1 and follow the AddOption order: Type, textHeight,
                    // textPadding.
                    switch (go.OptionIndex())
                    {
                        case 1:
                            // Any value other than "Display" becomes "Display", so the setting
                            // alternates between the two types.
                            if (Properties.Settings.Default.addRulerType == "Display") Properties.Settings.Default.addRulerType = "Selectable";
                            else Properties.Settings.Default.addRulerType = "Display";
                            Properties.Settings.Default.Save();
                            break;
                        case 2:
                            int textHeight = Properties.Settings.Default.addRulerTextHeight;
                            // The saved setting is passed in as the default, and whatever value
                            // comes back is stored and saved.
                            RhinoGet.GetInteger("textHeight", true, ref textHeight);
                            Properties.Settings.Default.addRulerTextHeight = textHeight;
                            Properties.Settings.Default.Save();
                            break;
                        case 3:
                            int textPadding = Properties.Settings.Default.addRulerTextPadding;
                            RhinoGet.GetInteger("textPadding", true, ref textPadding);
                            Properties.Settings.Default.addRulerTextPadding = textPadding;
                            Properties.Settings.Default.Save();
                            break;
                    }
                }
                else if (result == GetResult.Cancel) return Result.Cancel;
                else break;
            }
            if (Properties.Settings.Default.addRulerType == "Display")
            {
                if (csRulerConduitHandler.exists)
                {
                    conduit.Enabled = false;
                    csRulerConduitHandler.exists = false;
                }
                else
                {
                    // Setting the flag here means the next run takes the early turn-off path.
                    conduit.Enabled = true;
                    csRulerConduitHandler.exists = true;
                    doc.Views.Redraw();
                }
            }
            else
            {
                // Selectable mode leaves the conduit and the exists flag as they are.
                csRulerHandler.AddSelectableRuler();
            }
            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
