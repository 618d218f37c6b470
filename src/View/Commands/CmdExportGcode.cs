/*
 * Exports selected curves as G-code files to a folder kept in application settings. The selection
 * loop repeats until curves are picked while a save path is set. The SavePath option opens a
 * folder browser and saves the chosen folder, and any other result ends the command with Failure.
 * Once curves are chosen, csSheetHandler.controlZValues runs on them before
 * csGcodeHandler.ExportGCodeFiles writes the files.
 */
using System;
using System.Windows.Forms;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor.View.Commands
{
    public class CmdExportGcode : Command
    {
        private static CmdExportGcode _instance;

        public CmdExportGcode()
        {
            _instance = this;
        }

        public static CmdExportGcode Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsExportGcode"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] refs;

            while (true)
            {

                GetObject getObj = new GetObject();
                getObj.SetCommandPrompt("Select plate curves");
                getObj.AcceptNothing(false);
                getObj.GeometryFilter = ObjectType.Curve;
                // The option label shows the currently saved path.
                getObj.AddOption("SavePath", Settings.Default.gcodeFilePath);
                // At least one curve must be picked, and 0 as the maximum means there is no upper
                // limit.
                GetResult getRes = getObj.GetMultiple(1, 0);
                if (getRes == GetResult.Object)
                {
                    refs = getObj.Objects();
                    // "PleaseEnterFilePath" marks a path that was never chosen; the selection is
                    // cleared and the prompt repeats.
                    if (Settings.Default.gcodeFilePath == "PleaseEnterFilePath")
                    {
                        csLogger.showMB("PLEASE SELECT G-CODE SAVE PATH!");
                        doc.Objects.UnselectAll();
                        doc.Views.Redraw();
                    }
                    else
                        break;
                }
                else if (getRes == GetResult.Option)
                {
                    using (var folderBrowserDialog = new FolderBrowserDialog())
                    {
                        DialogResult ss = folderBrowserDialog.ShowDialog();

                        if (ss == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                        {
                            string pP = folderBrowserDialog.SelectedPath;
                            // For network paths, all leading backslashes are trimmed and exactly
                            // two are put back, so a path starting with three becomes one starting
                            // with two.
                            if (pP.StartsWith(@"\\"))
                                pP = @"\\" + pP.TrimStart('\\');
                            Settings.Default.gcodeFilePath = pP;
                            Settings.Default.Save();
                        }
                    }

                }
                else
                    return Result.Failure;

            }

            csSheetHandler.controlZValues(refs);

            bool success = csGcodeHandler.ExportGCodeFiles(refs, Settings.Default.gcodeFilePath);

            if (success)
                csLogger.log("G-code files saved successfully!");
            else
                csLogger.log("Failed to save G-code files!");

            // Success is returned even when the export fails; the outcome only shows in the log.
            return Result.Success;
        }
    }
}
