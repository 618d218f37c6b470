/*
 * Rhino command that resets the cutout type where selected stiffeners meet selected parts, then
 * rebuilds the affected geometry. The user picks stiffeners first, then parts. While picking
 * parts, per-profile options let the user choose a default cutout type and save it to settings.
 * For every part and stiffener pair, the matching cutPartStifRelation rows in the active project
 * take the saved type for their profile, and the linked document object is deleted. Finally
 * csStiffenerEditer redraws the cutouts on all selected parts. The delete listener is switched off
 * while this runs.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdUpdateStiffenerCutout : Command
    {
        private static CmdUpdateStiffenerCutout _instance;
        public CmdUpdateStiffenerCutout()
        {
            _instance = this;
        }

        public static CmdUpdateStiffenerCutout Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsUpdateStiffenerCutout"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The selection is cleared first so that previously selected objects are not taken as
            // preselected input by the stiffener prompt.
            doc.Objects.UnselectAll(); doc.Views.Redraw();
            ObjRef[] stiffenerRefs;
            Result res = RhinoGet.GetMultipleObjects("Select stiffener(s)", false,
                ObjectType.Brep, out stiffenerRefs);
            if (res != Result.Success) { return res; }

            // The selection is cleared again so the stiffeners just picked are not carried into
            // the part prompt.
            doc.Objects.UnselectAll(); doc.Views.Redraw();


            ObjRef[] partRefs;
            // The prompt is rebuilt on each pass after an option is handled. Only picking objects
            // leaves the loop; any result other than an option or objects cancels the command.
            while (true)
            {
                GetObject gPart = new GetObject();
                gPart.SetCommandPrompt("Select Part(s)");
                // CmdAddStiffenerCutout.setCutTypeOptions adds the options based on the selected
                // stiffeners. The option names handled below are FB, AB, HP and TB.
                CmdAddStiffenerCutout.setCutTypeOptions(ref gPart, stiffenerRefs);
                gPart.AcceptNothing(true);
                gPart.GeometryFilter = ObjectType.Brep;

                GetResult gRes = gPart.GetMultiple(1, 0);
                if (gRes == GetResult.Option)
                {
                    // Each option opens a modal chooser seeded with the saved type for that
                    // profile family. The form's static selCutoutType is written back to settings
                    // and saved, so later runs start from it and updateStiffenerCutouts reads it.
                    string option = gPart.Option().EnglishName;
                    if (option == "FB")
                    {
                        FormSelectCutoutType frmSCTFB = new FormSelectCutoutType(Properties.Settings.Default.addStfCutoutTypeFB, option, false);
                        frmSCTFB.TopMost = true;
                        frmSCTFB.BringToFront();
                        frmSCTFB.ShowDialog();
                        Properties.Settings.Default.addStfCutoutTypeFB = FormSelectCutoutType.selCutoutType;
                        Properties.Settings.Default.Save();
                    }
                    else if (option == "AB")
                    {
                        FormSelectCutoutType frmSCTAB = new FormSelectCutoutType(Properties.Settings.Default.addStfCutoutTypeAB, option, false);
                        frmSCTAB.TopMost = true;
                        frmSCTAB.BringToFront();
                        frmSCTAB.ShowDialog();
                        Properties.Settings.Default.addStfCutoutTypeAB = FormSelectCutoutType.selCutoutType;
                        Properties.Settings.Default.Save();
                    }
                    else if (option == "HP")
                    {
                        FormSelectCutoutType frmSCTHP = new FormSelectCutoutType(Properties.Settings.Default.addStfCutoutTypeHP, option, false);
                        frmSCTHP.TopMost = true;
                        frmSCTHP.BringToFront();
                        frmSCTHP.ShowDialog();
                        Properties.Settings.Default.addStfCutoutTypeHP = FormSelectCutoutType.selCutoutType;
                        Properties.Settings.Default.Save();
                    }
                    else if (option == "TB")
                    {
                        FormSelectCutoutType frmSCTTB = new FormSelectCutoutType(Properties.Settings.Default.addStfCutoutTypeTB, option, false);
                        frmSCTTB.TopMost = true;
                        frmSCTTB.BringToFront();
                        frmSCTTB.ShowDialog();
                        Properties.Settings.Default.addStfCutoutTypeTB = FormSelectCutoutType.selCutoutType;
                        Properties.Settings.Default.Save();
                    }
                }
                else if (gRes == GetResult.Object)
                {
                    partRefs = gPart.Objects();
                    break;
                }
                else
                {
                    return Result.Cancel;
                }
            }

            updateStiffenerCutouts(stiffenerRefs, partRefs);

            doc.Views.Redraw();

            return Result.Success;
        }

        /// <summary>
        /// Update stiffener cutout type on selected parts.
        /// </summary>
        /// <param name="stiffenerRefs"></param>
        /// <param name="partRefs"></param>
        private void updateStiffenerCutouts(ObjRef[] stiffenerRefs,ObjRef[] partRefs)
        {
            // This method works on the active document, not the doc passed to RunCommand.
            var rhDoc = RhinoDoc.ActiveDoc;

            // Listening for deletes is turned off so that deleting the linked objects below does
            // not fire the listener.
            csEventHandler.setDeleteListener(false);
            try
            {
                //Get stiffener and part ids of selected objects.
                var objPartIds = partRefs.Select(r => new { Object = r.Object(),partId=r.Object().Attributes.GetUserString("PartID") })
                    .Where(r=>r.partId != null).ToDictionary(r => r.Object, r => r.partId);
                if (objPartIds.Count == 0)
                {
                    csLogger.log("THERE ARE NOT DEFINED PARTS IN SELECTED OBJECTS!");
                    return;
                }
                var objStiffenerIds = stiffenerRefs.Select(r => new { Object = r.Object(), stfnrId =r.Object().Attributes.GetUserString("StiffenerID") })
                    .Where(r=>r.stfnrId != null).ToDictionary(r =>r.Object, r => r.stfnrId);
                if (objStiffenerIds.Count == 0)
                {
                    csLogger.log("THERE ARE NOT DEFINED STIFFENERS IN SELECTED OBJECTS!");
                    return;
                }


                //Get cutout type settings from user control library about selected stiffeners
                int projId = Properties.Settings.Default.activeProjectId;
                using (steelerEntities db = new steelerEntities())
                {
                    foreach (var objPartId in objPartIds)
                    {
                        foreach (var objStifId in objStiffenerIds)
                        {
                            // StiffenerID is kept as a string on the object but compared as an
                            // int. A non-numeric value makes Convert throw, which ends the update
                            // through the catch below.
                            int stifId = Convert.ToInt32(objStifId.Value);
                            var targetCutParts = db.cutPartStifRelation.Where(
                                r => r.PartList.PartID == objPartId.Value & r.PartList.ProjectID == projId &
                                r.StiffenerID == stifId).ToList();

                            foreach (var part in targetCutParts)
                            {
                                // The settings key is built from the first two characters of the
                                // profile type. For example, a type starting "HP" reads
                                // addStfCutoutTypeHP, the value set through the HP option. A type
                                // shorter than two characters throws here. The collar flag is
                                // cleared at the same time.
                                part.CutoutType = Properties.Settings.Default["addStfCutoutType" + part.SeparateStiffenerTable.ProfileType.Substring(0, 2)].ToString();
                                part.isCollar = false;
                            }
                            // Changes are saved once per pair, so pairs handled earlier stay
                            // committed if a later pair fails.
                            db.SaveChanges();

                            //Update stiffener geometry
                            var objInProject = rhDoc.Objects.FindByUserString("NSLinkedStiffener", stifId.ToString(),true)
                                        .FirstOrDefault(r=>r.Attributes.GetUserString("NSLinkedPart") == objPartId.Value);
                            rhDoc.Objects.Delete(objInProject, true, true);
                            csLogger.log("Updated stiffener {" + objStifId.Value + "} link on part {"+objPartId.Key+"}");
                        }
                    }
                }
                //Re-eddit stiffener parts. We need to re-draw cutouts on stiffeners
                csStiffenerEditer.cutPartIds = objPartIds.Select(r => r.Value).ToList();
                csStiffenerEditer.UpdateCutParts();
            }
            catch (Exception ex)
            {
                // Failures are only logged. Saved database changes remain in place, and RunCommand
                // still reports success.
                csLogger.log("Stiffener cutout update failed: " + ex.Message);
            }

            csEventHandler.setDeleteListener(true);
        }

    }
}
