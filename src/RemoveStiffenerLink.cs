/*
 * Lets the user pick plates and then stiffeners, and removes the link between every picked plate
 * and every picked stiffener. RunCommand checks both selections by their "PartID" and
 * "StiffenerID" user strings. It then calls removeStiffenerLinks, which deletes the matching
 * cutPartStifRelation rows in the database, deletes the embedded stiffener copy from the document,
 * and has csStiffenerEditer update the affected parts. The _linkRemovalFailed field carries the
 * outcome of removeStiffenerLinks back to RunCommand, so it is only meaningful after that call.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace TalnoLor
{
    public class CmdRemoveStiffenerLink : Command
    {
        /// <summary>
        /// Assigned in the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdRemoveStiffenerLink _instance;
        /// <summary>
        /// Reset to false at the start of removeStiffenerLinks and set to true only in its catch
        /// block; RunCommand maps true to Result.Failure.
        /// </summary>
        private bool _linkRemovalFailed;
        public CmdRemoveStiffenerLink()
        {

            _instance = this;

        }

        ///<summary>The only instance of the CmdRemoveStiffenerLink command.</summary>
        public static CmdRemoveStiffenerLink Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsRemoveStiffenerLink"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result result;

            Rhino.DocObjects.ObjRef[] partRefs;

            result = Rhino.Input.RhinoGet.GetMultipleObjects("Select part(s)", false, Rhino.DocObjects.ObjectType.Brep, out partRefs);




            if (result != Result.Success)
                return result;

            // Clears the selection left by the plate prompt before the stiffener prompt starts.
            doc.Objects.UnselectAll();
            // This check passes when at least one picked object has a PartID, so untagged objects
            // mixed into the selection are not rejected here; removeStiffenerLinks filters them
            // out later.
            if (!PartRefsAreValid(partRefs))
            {
                csLogger.showMB("Please select defined plate(s) first!");
                return Result.Failure;
            }



            Rhino.DocObjects.ObjRef[] stiffenerRefs;

            result = Rhino.Input.RhinoGet.GetMultipleObjects("Select stiffener(s)", false, Rhino.DocObjects.ObjectType.Brep, out stiffenerRefs);


            if (result != Result.Success)
                return result;

            if (!StiffenerRefsAreValid(stiffenerRefs))
            {
                csLogger.showMB("Please select stiffener(s)!");
                return Result.Failure;
            }


            // Exceptions are caught inside this call, so RunCommand learns of a failure only
            // through _linkRemovalFailed.
            removeStiffenerLinks(partRefs, stiffenerRefs);
            if (_linkRemovalFailed)
                return Result.Failure;



            return Result.Success;
        }

        /// <summary>
        /// Returns true when any ref has a StiffenerID that is not null, empty or whitespace. For
        /// example, three picked breps with one tagged stiffener give true.
        /// </summary>
        internal static bool StiffenerRefsAreValid(ObjRef[] stiffenerRefs)
        {
            List<ObjRef> validRefs = stiffenerRefs.Where<ObjRef>(r => !string.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("StiffenerID"))).ToList();

            if (validRefs.Count == 0)
                return false;

            return true;
        }
        internal static bool PartRefsAreValid(ObjRef[] partRefs)
        {
            List<ObjRef> validRefs = partRefs.Where<ObjRef>(r => !string.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("PartID"))).ToList();
            if (validRefs.Count == 0) return false;

            return true;
        }




        /// <summary>
        /// Turns the delete listener off while the embedded stiffener objects are deleted, and
        /// switches it back on after the try/catch.
        /// </summary>
        private void removeStiffenerLinks(ObjRef[] partRefs, ObjRef[] stiffenerRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            _linkRemovalFailed = false;

            csEventHandler.setDeleteListener(false);
            try
            {
                // Pairs each picked object with its PartID and drops objects whose PartID is null.
                // For example, plates "A" and "B" plus one untagged brep give two entries.
                Dictionary<RhinoObject, string> cutPartIDs = partRefs
                   .Select(r => (r.Object(), r.Object().Attributes.GetUserString("PartID")))
                   .Where(r => r.Item2 != null)
                   .ToDictionary(r => r.Item1, r => r.Item2);






                if (cutPartIDs.Count == 0)
                {
                    csLogger.log("THERE ARE NO DEFINED PARTS IN SELECTED OBJECTS!");
                    return;
                }

                Dictionary<RhinoObject, string> stiffenerIDs = stiffenerRefs
                 .Select(r => (r.Object(), r.Object().Attributes.GetUserString("StiffenerID")))
                 .Where(r => r.Item2 != null)
                 .ToDictionary(r => r.Item1, r => r.Item2);



                if (stiffenerIDs.Count == 0)
                {
                    csLogger.log("THERE ARE NO DEFINED STIFFENERS IN SELECTED OBJECTS!");
                    return;
                }

                // Relation rows are matched on the active project as well, so rows with the same
                // PartID in other projects are left alone.
                int projId = TalnoLor.Properties.Settings.Default.activeProjectId;
                using (steelerEntities context = new steelerEntities())
                {
                    // Every plate is paired with every stiffener, so 2 plates and 3 stiffeners
                    // give 6 delete-and-save rounds.
                    foreach (KeyValuePair<RhinoObject, string> objPartId in cutPartIDs)
                        foreach (KeyValuePair<RhinoObject, string> objStiffenerId in stiffenerIDs)
                        {
                            // A StiffenerID that is not an integer makes Convert throw, and the
                            // catch below handles it. Pairs that were already processed stay
                            // removed, because each pair is saved on its own.
                            int stifId = Convert.ToInt32(objStiffenerId.Value);
                            context.cutPartStifRelation.RemoveRange(context.cutPartStifRelation.Where(r => r.PartList.PartID == objPartId.Value && r.PartList.ProjectID == projId && r.StiffenerID == stifId).ToList());
                            context.SaveChanges();

                            // Finds the embedded copy by two user strings: NSLinkedStiffener must
                            // equal the stiffener id and NSLinkedPart must equal the plate's
                            // PartID. Only the first match is taken.
                            RhinoObject stiffenerObjEmbeded = doc.Objects.FindByUserString("NSLinkedStiffener", stifId.ToString(), true).Where(r => r.Attributes.GetUserString("NSLinkedPart") == objPartId.Value).FirstOrDefault();
                            doc.Objects.Delete(stiffenerObjEmbeded, true, true);
                            csLogger.log("Removed stiffener {" + objStiffenerId.Value + "} link from part {" + objPartId.Key + "}");
                        }

                }

                // All selected PartIDs are assigned before UpdateCutParts runs, including plates
                // for which no relation row existed.
                csStiffenerEditer.cutPartIds = cutPartIDs.Select(r => r.Value).ToList();
                csStiffenerEditer.UpdateCutParts();
            }

            catch (Exception ex)
            {
                // Marks the run as failed so RunCommand returns Result.Failure after the message
                // box.
                _linkRemovalFailed = true;
                csLogger.log(ex.ToString());
                csLogger.showMB("Failed to remove stiffener link(s): " + ex.Message);
            }
            csEventHandler.setDeleteListener(true);
        }

    }
}
