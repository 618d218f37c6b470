/*
 * Copies the active project's selected polysurfaces into a new "sister" project, both as database
 * records and as a new .3dm file. After checking that the selection belongs to the active project
 * and getting the new project from FormCreateProject, it duplicates block, part, stiffener,
 * stiffener-cutout and profile records in that order. The part ID map feeds the stiffener step,
 * and both maps feed the relation step. The two creation helpers then rebuild geometry inside a
 * headless document, which they make RhinoDoc.ActiveDoc and restore in finally. Progress goes to a
 * modeless log form that is closed before the save result is reported.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.View.Commands
{
    public class CmdCreateSisterProject : Command
    {
        public CmdCreateSisterProject()
        {
            Instance = this;
        }

        ///<summary>The only instance of the CmdCreateSisterProject command.</summary>
        public static CmdCreateSisterProject Instance { get; private set; }

        public override string EnglishName => "nsCreateSisterProject";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The active project name comes from user settings and is used both in the prompt and
            // to validate the selection.
            string currentProjectName = Properties.Settings.Default.activeproject;

            // Select objects
            Result rc = RhinoGet.GetMultipleObjects($"Select project {currentProjectName}'s objects", false, ObjectType.PolysrfFilter, out ObjRef[] selRefs);
            // Cancel or any other non-success result from the selection is returned unchanged.
            if (rc != Result.Success)
                return rc;

            // Check selected objects has different project value
            bool areValidObjs = SelRefsAreValid(selRefs, currentProjectName);
            if (!areValidObjs)
                return Result.Failure;

            // Create head less doc
            using RhinoDoc headlessDoc = RhinoDoc.CreateHeadless(null);

            // Create project
            int currentProjID = Properties.Settings.Default.activeProjectId;
            // The headless document is created before this dialog, and the using declaration
            // disposes it on every return, including cancel. The dialog's results are read
            // afterwards from static fields of FormCreateProject, and a newProjID of -1 means the
            // dialog was cancelled.
            var createProjectFrm = new TalnoLor.FormCreateProject(currentProjID);
            createProjectFrm.TopMost = true;
            createProjectFrm.ShowDialog();
            int newProjID = FormCreateProject.newProjID;
            string newProjName = FormCreateProject.newProjName;

            // Cancel process
            if (newProjID == -1)
                return Result.Cancel;

            // The log form is shown with Show, not ShowDialog, so the command keeps running. Each
            // later step receives the form and updates its label.
            FormCreateSisterProjectLogs logForm = new TalnoLor.View.Forms.FormCreateSisterProjectLogs(newProjName, "Duplicating block records..");
            logForm.BringToFront();
            logForm.Show();

            // Duplicate blocks
            repoBlock.CreateSisterProjectBlocks(currentProjID, newProjID);
            
            // Duplicate parts
            var preAndPostPartIDs = repoPart.CreateSisterProjectParts(selRefs, newProjID, currentProjID, logForm);

            // Duplicate stiffeners
            var preAndPostStiffIDs = repoStiffener.CreateSisterProjectStiffeners(selRefs, newProjID, preAndPostPartIDs, logForm);

            // Duplicate stif cutout relations
            repoStiffenerCutout.CreateSisterProjectRelations(preAndPostPartIDs, preAndPostStiffIDs, logForm);

            // Duplicate profiles
            var newProfileIDs = repoProfile.CreateSisterProjectProfiles(selRefs, newProjID, logForm);

            // Create parts and stiffeners in new doc in Rhino
            CreatePartsAndStiffenersInDoc(headlessDoc, preAndPostPartIDs, logForm);

            // Create profiles in new doc in Rhino
            CreateProfilesInDoc(headlessDoc, newProfileIDs, logForm);

            // Save Sister Project
            logForm.SetInfoLabel("Saving sister project file..");

            // Removing doc.Name from doc.Path leaves the folder, so "folder\ship.3dm" with new
            // project "B2" becomes "folder\B2.3dm". An unsaved document has an empty Path, which
            // leaves only the file name.
            string savePath = (string.IsNullOrEmpty(doc.Path) ? "" : doc.Path.Replace(doc.Name, "")) + newProjName + ".3dm";
            bool fileSaved = headlessDoc.SaveAs(savePath);

            logForm.Close();

            if (fileSaved)
            {
                csLogger.showMB($"Sister project '{newProjName}' created successfully!\n\nPath: {savePath}");
            }
            else
            {
                // If saving fails, the user can pick another path. The dialog is prefilled with
                // the project file name, and any other answer ends the command without saving.
                DialogResult dr = csLogger.ask($"Failed to save sister project file to this path: '{savePath}'\n\nDo you want to select different path for the file?");

                if (dr == DialogResult.Yes)
                {
                    var saveFileDlg = new SaveFileDialog();
                    saveFileDlg.FileName = newProjName + ".3dm";

                    if (saveFileDlg.ShowDialog() == DialogResult.OK)
                    {
                        string savePathNew = saveFileDlg.FileName;
                        fileSaved = headlessDoc.SaveAs(savePathNew);

                        if (fileSaved)
                        {
                            csLogger.showMB($"Sister project '{newProjName}' created successfully!\n\nPath: {savePathNew}");
                        }
                        else
                        {
                            csLogger.showMB($"Failed to save sister project!\n\nPath: {savePathNew}");
                        }
                    }
                }
            }

            // Success is returned once the records have been created, whether or not the file was
            // saved.
            return Result.Success;
        }

        /// <summary>
        /// Only non-blank "Project" values are compared, so objects without a project tag pass.
        /// With project "A" and values {"A", "", "B"}, "B" differs and the check fails.
        /// </summary>
        private bool SelRefsAreValid(ObjRef[] selRefs, string projectName)
        {
            bool differentProjectValue = selRefs.Select((r) => r.Object().Attributes.GetUserString("Project")).Where((r) => !string.IsNullOrWhiteSpace(r)).Any((r) => r != projectName);
            if (differentProjectValue)
            {
                csLogger.showMB($"There are parts that not belong to project '{projectName}' in selection!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds each new profile record as geometry in the headless document, using its stored
        /// curve, points, plane, end cuts and cross-section dimensions.
        /// </summary>
        private void CreateProfilesInDoc(RhinoDoc headlessDoc, List<int> newProfileIDs, FormCreateSisterProjectLogs logForm)
        {
            var currentActiveDoc = RhinoDoc.ActiveDoc;

            try
            {
                RhinoDoc.ActiveDoc = headlessDoc;

                Vector3d vector = Point3d.Origin - Point3d.Origin;

                var newProfiles = repoProfile.GetObjects(newProfileIDs);

                int totalProfCount = newProfiles.Count;
                int processNum = 1;
                foreach (var profile in newProfiles)
                {
                    logForm.SetInfoLabel($"Creating profiles in new file..{processNum}/{totalProfCount}");

                    try
                    {
                        var profileInfo = csStiffenerHandler.getProfileInfo(profile.ProfileName);

                        string shape = profileInfo.Item1;
                        double H = profileInfo.Item2;
                        double outsideB = profileInfo.Item3;
                        double topB = profileInfo.Item4;
                        double bottomB = profileInfo.Item5;

                        // These settings are written and saved for each profile, so after the loop
                        // they still hold the last processed profile's block.
                        Properties.Settings.Default.activeBlock = profile.Block;
                        Properties.Settings.Default.activeBlockID = profile.BlockID;
                        Properties.Settings.Default.Save();

                        var currentDoc = RhinoDoc.ActiveDoc;

                        var u = profile.Curve;
                        // Because ActiveDoc is now the headless document, the placement curve is
                        // added there and referenced through an ObjRef.
                        var curveId = currentDoc.Objects.AddCurve(u);

                        //SET OBJREF
                        var placementCurveRefs = new List<ObjRef> { new ObjRef(currentDoc, curveId) };

                        //SET SHAPES
                        var shapes = csProfileHandler.GetCrossSectionCurves(profile.ProfileType, profile.ProfileName, profile.Material);

                        // SET POINTS
                        var startPoint = new Point3d(profile.StartPt);
                        var endPoint = new Point3d(profile.EndPt);

                        // SET POINTS
                        var startPoints = new List<(ObjRef, Point3d)> { new(placementCurveRefs[0], startPoint) };
                        var endPoints = new List<(ObjRef, Point3d)> { new(placementCurveRefs[0], endPoint) };

                        //SET PLANES
                        var startPlane = new Plane(profile.Plane);

                        var startPlanes = new List<Plane> { startPlane };

                        // maxOffset is the largest of the four dimensions. For H=200, outsideB=90,
                        // topB=12 and bottomB=12, it is 200.
                        double maxOffset = new double[] { outsideB, topB, bottomB, H }.Max();

                        var breps = csProfileHandler.GetBreps
                        (
                            shapes,
                            placementCurveRefs,
                            startPoints,
                            endPoints,
                            startPlanes,
                            profile.StartCut,
                            profile.EndCut,
                            H,
                            maxOffset,
                            outsideB,
                            topB,
                            shape
                        );

                        // The counter is advanced here because continue skips the increment at the
                        // end of the loop.
                        if (breps.Count == 0)
                        {
                            csLogger.showMB("Failed to generate profile(s)!");
                            processNum++;
                            continue;
                        }
                        else
                        {
                            // The record's ID and Number are passed as one-element lists to match
                            // the list-based signature.
                            csProfileHandler.AddToDocAndSetAttrs(breps, new List<int> { profile.ID }, new List<int> { profile.Number }, profile.MaterialID, profile.Material, profile.ProfileType, profile.ProfileName, false, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception for one profile is logged and the loop goes on with the
                        // next one.
                        csLogger.errLog(ex.ToString());
                    }
                    processNum++;
                }
            }
            finally
            {
                // The caller's active document is restored even if an exception escapes the loop.
                RhinoDoc.ActiveDoc = currentActiveDoc;
            }
        }

        /// <summary>
        /// For each new part record, loads the part, moves its origins with a database update, and
        /// re-links, moves and rebuilds its stiffeners. It then applies the stiffener cutouts with
        /// the delete listener turned off.
        /// </summary>
        private void CreatePartsAndStiffenersInDoc(RhinoDoc headlessDoc, Dictionary<int, int> prePostPartRecIDs, FormCreateSisterProjectLogs logForm)
        {
            var currentActiveDoc = RhinoDoc.ActiveDoc;

            try
            {

                RhinoDoc.ActiveDoc = headlessDoc;

                // Subtracting the origin from itself gives a zero vector, so the move helpers
                // receive no displacement.
                Vector3d vector = Point3d.Origin - Point3d.Origin;

                int totalPartCount = prePostPartRecIDs.Count;

                int processNum = 1;
                // The dictionary values are the record IDs of the new parts, and the keys are the
                // IDs they were copied from.
                foreach (int postPartRecId in prePostPartRecIDs.Values)
                {
                    logForm.SetInfoLabel($"Creating parts and stiffeners in new file..{processNum}/{totalPartCount}");

                    // A missing record is skipped without advancing processNum.
                    var part = repoPart.getObject(postPartRecId);

                    if (part == null)
                        continue;

                    csPartHandler.moveOriginsAndUpdateDatabase(ref part, vector);

                    // stiffener
                    var stiffs = repoStiffener.getStiffenersOnPart(part.recID);
                    if (part == null) continue;


                    if (stiffs != null)
                    {
                        foreach (var stiff in stiffs)
                            stiff.onPartId = part.partId;

                        repoStiffener.moveRefLinesOfStiffeners(ref stiffs, vector);
                        repoStiffenerCustomCutout.moveCutoutCenters(ref stiffs, vector);
                        csStiffenerHandler.rebuildStiffeners(stiffs);
                    }
                    // stiffener cutout
                    try
                    {
                        // Any exception from applying cutouts is swallowed, and the finally block
                        // re-enables the delete listener in every case.
                        csEventHandler.setDeleteListener(false);

                        // activeBlock is set to this part's block and saved before the cutouts are
                        // applied.
                        Properties.Settings.Default.activeBlock = part.block;
                        Properties.Settings.Default.Save();

                        csStiffenerEditer.ApplyStiffenerCutouts(new List<string> { part.partId });
                    }
                    catch
                    {
                    }
                    finally
                    {
                        csEventHandler.setDeleteListener(true);

                        csEventHandler.setDeleteListener(true);
                    }
                    processNum++;
                }
            }
            finally
            {
                // The caller's active document is restored even if an exception escapes the loop.
                RhinoDoc.ActiveDoc = currentActiveDoc;
            }
        }
    }
}
