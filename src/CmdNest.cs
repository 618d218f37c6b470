/*
 * Rhino command nsNest asks whether to save the document, optionally saves it with a scripted
 * -Save, and then opens the nesting window through csOpenNestHandler.runManual.
 */
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using System.Windows.Forms;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("ced520fc-9fa6-43b5-a129-fd75a6fc8c82")]
    [CommandStyle(Style.ScriptRunner)]
    public class CmdNest : Rhino.Commands.Command
    {
        static CmdNest _instance;
        public CmdNest()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdNest command.</summary>
        public static CmdNest Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsNest"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // ask user to save doc
            DialogResult dialogResult =
                csLogger.ask(
                    "Nesting command is still in Beta phase, so we recommend saving file before running nesting command. Do you want to save the file?");
            // Only Yes triggers the save. Any other answer still continues to nesting, and the
            // command always returns Success.
            if (dialogResult == DialogResult.Yes) RhinoApp.RunScript("_-Save", true);

            // open nest window
            var handler = new csOpenNestHandler();
            handler.runManual();

            return Result.Success;
        }
    }
}
