/*
 * Lets the user pick parts in the viewport, or open a part-picking form through a command option,
 * and passes the picked part IDs and flatbar object references to that form. Each selected object
 * is read through its user strings: PartID, Project and two flag keys decide what is collected.
 * Before the hand-off, project names from the selection are compared with the active project
 * setting, and the user may be asked to choose a project. The form instance lives on the command
 * and is recreated only after it has been disposed, so it persists between runs.
 */
using TalnoLor.Logic;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    [CommandStyle(Style.Transparent)]
    public class Getparts : Command
    {
        /// <summary>
        /// Set by the constructor, so it holds the most recently constructed command object.
        /// </summary>
        private static Getparts _instance;
        /// <summary>
        /// Reused across runs of the command; RunCommand replaces it only once the user has closed
        /// it.
        /// </summary>
        private GetPartToNestForm gp = new GetPartToNestForm();

        public Getparts()
        {
            _instance = this;
        }

        public static Getparts Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsGetPart2Ds"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.WarnIfRhinoIsNotEnglish();
            csUnrollHandler.controlExistingUnrolls(doc);

            GetObject go = new GetObject();
            go.SetCommandPrompt("Select parts and press enter..");
            go.EnablePostSelect(true);
            go.EnablePreSelect(true, false);

            go.AddOption("SelectFromList");
            // GetMultiple(1, 0) needs at least one object and allows any number; choosing
            // SelectFromList returns GetResult.Option instead.
            GetResult getResult = go.GetMultiple(1, 0);

            if (getResult == GetResult.Option)
            {
                if (gp.IsDisposed) gp = new GetPartToNestForm(); //user may closed task
                gp.Show();
            }
            else
            {
                // Any other result with no selected objects fails the command.
                if (go.Objects().Length == 0) return Rhino.Commands.Result.Failure;

                WarnDirectToProjectSelection(go.Objects());
                List<string> partIDs = new List<string>();
                List<string> projects = new List<string>();
                List<ObjRef> flatbarRefs = new List<ObjRef>();
                foreach (var obj in go.Objects())
                {
                    // Objects without a PartID are left out of partIDs, but their Project value is
                    // still recorded.
                    string partID = obj.Object().Attributes.GetUserString("PartID");
                    projects.Add(obj.Object().Attributes.GetUserString("Project"));

                    if (partID != null) partIDs.Add(partID);

                    if (obj.Object().Attributes.GetUserString("NSGetStiffener2D") == "true") flatbarRefs.Add(obj);
                    if (obj.Object().Attributes.GetUserString("NSGetProfile2D") == "true") flatbarRefs.Add(obj);
                }

                // This only logs; the command still continues with empty lists.
                if (partIDs.Count == 0 && flatbarRefs.Count == 0)
                    csLogger.log("Please select defined parts or flatbars!");
                // Blank project values are dropped before counting, so a selection with no project
                // data passes both checks below.
                projects = projects.Where(r => !string.IsNullOrWhiteSpace(r)).Distinct().ToList();
                if (projects.Count > 1)
                {
                    csLogger.showMB("Selected parts are belong to multiple projects! Please only select one project's parts at once.");
                    return Rhino.Commands.Result.Failure;
                }
                else if (projects.Count == 1)
                {
                    // The modal project dialog blocks until it closes, and execution then goes on
                    // whatever was chosen; this can follow the prompt already shown by
                    // WarnDirectToProjectSelection.
                    if (projects[0] != Properties.Settings.Default.activeproject)
                    {
                        csLogger.showMB($"Selected part(s) are belong to another project! Please select the right project.");
                        FormSelectProject fsp = new FormSelectProject();
                        fsp.TopMost = true;
                        fsp.ShowDialog();
                    }
                }

                // The form's button handler uses these lists, so they are set before the call
                // below.
                gp.preSelPartList = partIDs;
                gp.preSelFBList = flatbarRefs;
                gp.button1_Click(null, null);
            }

            return Rhino.Commands.Result.Success;
        }

        private void WarnDirectToProjectSelection(ObjRef[] selRefs)
        {
            // Objects carrying a StiffenerID user string are removed, so only the rest affect the
            // warning.
            selRefs = selRefs.Except(selRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null)).ToArray();
            if (selRefs.Count() == 0) return;

            List<string> projects = selRefs.Select(r => r.Object().Attributes.GetUserString("Project")).Distinct().Where(r => !string.IsNullOrWhiteSpace(r)).ToList();
            string msg = "";
            if (projects.Count == 0) return;
            else
            if (projects.Count == 1)
            {
                // Example: a single project "A" with active project "B" sets the message; a match
                // returns with no prompt.
                if (projects.First() != Properties.Settings.Default.activeproject.ToString())
                    msg = "Selected part(s) belongs to different project!";
                else
                    return;
            }
            else
            {
                // With several projects, the wording depends only on whether the active project is
                // among them.
                if (projects.Contains(Properties.Settings.Default.activeproject.ToString()))
                    msg = "Some of the part(s) belongs to different project!";
                else
                    msg = "Selected part(s) belongs to different project!";
            }

            // A new TopMost form is passed as the owner so the message box appears above other
            // windows.
            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form() { TopMost = true, StartPosition = FormStartPosition.CenterScreen }, msg + " Do you want select a new project?", "TalnoLor", MessageBoxButtons.YesNo);

            // On No, the method returns and the active project is left unchanged.
            if (dr == DialogResult.Yes)
            {
                FormSelectProject fsp = new FormSelectProject();
                fsp.TopMost = true;
                fsp.ShowDialog();
            }
        }
    }
}
