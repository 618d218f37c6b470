/*
 * Rhino command that lets the user pick breps tagged with an NSType or PartType user string,
 * groups them by type through csPartNameHandler, and opens the part-name manager form with those
 * groups. Before the form opens, the selection is checked against the part and stiffener records
 * in the database. If that check fails, the objects it reports are left selected and the command
 * cancels with a message.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdPartNameManager : Command
    {
        public CmdPartNameManager() { Instance = this; }
        ///<summary>The only instance of this command.</summary>
        public static CmdPartNameManager Instance { get; private set; }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "nsPartNameManager";



        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool isOpen;
            csFormHandler.CheckOpenForm("nsPartNameManager", out isOpen);
            if (isOpen) { return Result.Success; }

            GetObject gObject = new GetObject();
            gObject.SetCommandPrompt("Select parts");
            // The filter restricts picking to tagged breps at pick time, so the objects returned
            // by gObject.Objects() need no further filtering.
            gObject.SetCustomGeometryFilter(filterNumberingObjects);

            // GetMultiple(1, 0) requires at least one object and sets no upper limit. Any result
            // other than Object, such as pressing Escape, cancels the command.
            GetResult res = gObject.GetMultiple(1, 0);
            if (res != GetResult.Object) { return Rhino.Commands.Result.Cancel; }

            ObjRef[] objRefs = gObject.Objects();
            // The grouping is computed before the database check, but it is used only if the check
            // passes.
            Dictionary<string, List<RhinoObject>> typeGroups = csPartNameHandler.GetTypeGroups(objRefs);

            //Control part-stiffner belong to selected project
            List<ObjRef> unListedPartIds;
            bool partsUnrelated = repoPart.CheckPartRecords(objRefs, out unListedPartIds);
            List<ObjRef> unListedStiffIds;
            bool stiffUnrelated = repoStiffener.CheckStiffenerRecords(objRefs, out unListedStiffIds);

            // The check passes only when both repository calls return true. If either returns
            // false, every object named in both out lists is selected and the view is redrawn so
            // the user can see them.
            if ((partsUnrelated & stiffUnrelated) == false)
            {
                doc.Objects.UnselectAll();
                foreach (var item in unListedPartIds) { doc.Objects.Select(item, true, true); }
                foreach (var item in unListedStiffIds) { doc.Objects.Select(item, true, true); }
                doc.Views.Redraw();
                csLogger.showMB("Selected part(s) are belong to another project or deleted from the database!");
                return Result.Cancel;
            }


            Forms.FormPartNameManager frmPartNameMng = new Forms.FormPartNameManager(typeGroups);
            frmPartNameMng.TopMost = true;
            frmPartNameMng.BringToFront();
            frmPartNameMng.Show();

            return Result.Success;
        }


        /// <summary>
        /// Rhino calls this for each candidate object, and a false result makes that object
        /// unpickable. Values that are empty or whitespace only count as untagged.
        /// </summary>
        private bool filterNumberingObjects(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            if (!(geometry is Brep)) return false;

            return !string.IsNullOrWhiteSpace(rhObject.Attributes.GetUserString("NSType")) ||
                   !string.IsNullOrWhiteSpace(rhObject.Attributes.GetUserString("PartType"));
        }
    }
}
