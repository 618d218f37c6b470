/*
 * Rhino command nsPurgeBlockFromDatabase deletes from the database every part of the active
 * project and block that has no PartID-tagged Brep in the current document. It asks twice for
 * confirmation, collects the PartIDs present in the document, and then removes each unused part
 * together with its stiffeners, relations, curves, cutouts, markers, surfaces, extensions and
 * nested curve records in one database context.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("883b2d5b-205d-4a81-9945-0fb2da2ce7e2")]
    public class CmdPurgeBlockFromDatabase : Rhino.Commands.Command
    {
        static CmdPurgeBlockFromDatabase _instance;
        public CmdPurgeBlockFromDatabase()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdPurgeBlockFromDatabase command.</summary>
        public static CmdPurgeBlockFromDatabase Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsPurgeBlockFromDatabase"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Two separate Yes answers are required. Declining either one logs Aborted and returns
            // Cancel before anything is read or deleted.
            var dialogResult = MessageBox.Show(new Form() { TopMost = true, StartPosition = FormStartPosition.CenterScreen }, $"File: {doc.Path}\nProject: {Properties.Settings.Default.activeproject} \nBlock: {Properties.Settings.Default.activeBlock} \nAll parts except the parts present in the document will be deleted from the database! Do you want to continue?", "TalnoLor", MessageBoxButtons.YesNo);
            if (dialogResult != DialogResult.Yes)
            {
                csLogger.log("Aborted.");
                return Result.Cancel;
            }

            dialogResult = MessageBox.Show(new Form() { TopMost = true, StartPosition = FormStartPosition.CenterScreen }, $"File: {doc.Path}\nProject: {Properties.Settings.Default.activeproject} \nBlock: {Properties.Settings.Default.activeBlock} \nAre you sure?", "TalnoLor", MessageBoxButtons.YesNo);
            if (dialogResult != DialogResult.Yes)
            {
                csLogger.log("Aborted.");
                return Result.Cancel;
            }

            // Only Brep objects carrying a PartID user string count as present, so parts whose
            // document objects are other types are purged.
            var objectsInDoc = getPartsStiffenersInDoc(doc);
            deleteUnusedParts(objectsInDoc);

            csLogger.log("Done");

            return Result.Success;
        }

        private void deleteUnusedParts(List<RhinoObject> partObjs)
        {
            using (var ctx = new steelerEntities())
            {
                var docPartIds = partObjs.Select(r => r.Attributes.GetUserString("PartID")).ToList();

                csLogger.log("Searching for parts to purge..");

                // Unused means in the active project and active block and not among the document's
                // PartIDs. Parts of other blocks are never touched.
                var unusedParts = ctx.PartList
                    .Where(r => r.ProjectID == Properties.Settings.Default.activeProjectId && !docPartIds.Contains(r.PartID) && r.BlockNo == Properties.Settings.Default.activeBlock).ToList();

                csLogger.log(($"{unusedParts.Count} parts and related stiffeners will be purged from the database"));
                foreach (var unusedPartRec in unusedParts)
                {
                    var partId = unusedPartRec.PartID;
                    csLogger.log("Purging part " + partId);

                    // Each part is purged in its own try block, so a failure is logged and the
                    // loop continues with the next part.
                    try
                    {
                        // cutPartStifRelation

                        var cutPartStifRelations =
                            ctx.cutPartStifRelation.Where(r => r.PartList.PartID.Equals(partId) && r.PartList.ProjectID == Properties.Settings.Default.activeProjectId).ToList();
                        // Relations pointing at the part are removed first, then those of each of
                        // its stiffeners, before the stiffener rows themselves.
                        foreach (var relRec in cutPartStifRelations) ctx.cutPartStifRelation.Remove(relRec);

                        // SeparateStiffenerTable
                        var stiffenerRecs =
                            ctx.SeparateStiffenerTable.Where(r => r.PartID.Equals(partId) && r.ProjectID == Properties.Settings.Default.activeProjectId).ToList();
                        foreach (var stiffenerRec in stiffenerRecs)
                        {
                            var cutPartRelations =
                                ctx.cutPartStifRelation.Where(r => r.StiffenerID == stiffenerRec.ID).ToList();
                            foreach (var relRec in cutPartRelations) ctx.cutPartStifRelation.Remove(relRec);

                            ctx.SeparateStiffenerTable.Remove(stiffenerRec);
                        }

                        // Extensions are matched by the part row's numeric ID rather than by its
                        // PartID string.
                        ctx.partExtension.RemoveRange(
                            ctx.partExtension.Where(r => r.partID == unusedPartRec.ID).ToList());

                        // Relations, stiffeners and extensions are committed before the geometry
                        // rows are removed.
                        ctx.SaveChanges();

                        ctx.CurveTable.RemoveRange(
                            ctx.CurveTable.Where(r => r.PartID.Equals(partId) && r.ProjectID == Properties.Settings.Default.activeProjectId));
                        ctx.CutoutTable.RemoveRange(
                            ctx.CutoutTable.Where(r => r.PartID.Equals(partId) && r.ProjectID == Properties.Settings.Default.activeProjectId));
                        ctx.Marker.RemoveRange(
                            ctx.Marker.Where(r => r.containerPartID.Equals(partId) && r.ProjectID == Properties.Settings.Default.activeProjectId));
                        ctx.SurfaceTable.RemoveRange(
                            ctx.SurfaceTable.Where(r => r.PartID.Equals(partId) && r.ProjectID == Properties.Settings.Default.activeProjectId));

                        // The part's curves, cutouts, markers and surfaces are committed before
                        // the part row itself is removed.
                        ctx.SaveChanges();

                        // remove sym relation
                        foreach (var rec in ctx.PartList.Where(r => r.PartID.Equals(partId) && r.ProjectID == Properties.Settings.Default.activeProjectId))
                        {
                            // Any part recorded as symmetric to this row has isSymOf cleared, so
                            // no reference to the deleted row remains.
                            var duplicates = ctx.PartList.Where(r => r.isSymOf == rec.ID).ToList();
                            foreach (var d in duplicates)
                            {
                                d.isSymOf = null;
                            }
                            ctx.PartList.Remove(rec);
                        }

                        // remove nested relation
                        var nestedTail = "-" + partId;
                        // Nested curve rows are matched by PartID suffix or infix. For part P7,
                        // rows named A-P7 and A-P7:2 both match, but A-P70 does not.
                        var nestedInner = "-" + partId + ":";
                        foreach (var rec in ctx.CurveTable.Where(r => (r.PartID.EndsWith(nestedTail) || r.PartID.Contains(nestedInner)) && r.ProjectID == Properties.Settings.Default.activeProjectId))
                        {
                            ctx.CurveTable.Remove(rec);
                        }
                        // The third save commits the part rows, the cleared symmetry links and the
                        // nested curve deletions together.
                        ctx.SaveChanges();
                    }
                    catch (System.Exception ex)
                    {
                        // Changes committed by earlier saves in this part's block stay in place
                        // when a later step fails.
                        csLogger.log("Failed to purge part " + partId + "!");
                        csLogger.errLog(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns the document Breps that carry a PartID user string; their IDs form the keep list
        /// for the purge.
        /// </summary>
        private List<RhinoObject> getPartsStiffenersInDoc(RhinoDoc doc)
        {
            var docObjs = doc.Objects.FindByObjectType(ObjectType.Brep).ToList();
            var partObjs = docObjs.Where(r => r.Attributes.GetUserString("PartID") != null).ToList();

            return partObjs;
        }
    }
}
