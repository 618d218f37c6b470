/*
 * Opens a non-modal FormSelStiffeners for the stiffener breps in the document together with their
 * "NSProfile" values. The two helpers collect breps tagged with a stiffener or profile id and
 * compare them with the database through repoStiffener or repoProfile. If any tagged object is
 * missing from the database, a helper selects those objects, redraws, shows a message and returns
 * null instead of a list.
 */
using TalnoLor.DataAccessLayer;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor
{
    public class CmdSelStiffeners : Command
    {
        static CmdSelStiffeners _instance;
        public CmdSelStiffeners()
        {

            _instance = this;

        }

        ///<summary>The only instance of the CmdSelStiffeners command.</summary>
        public static CmdSelStiffeners Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSelStiffeners"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            List<RhinoObject> stiffeners = getDefinedStiffeners(doc);
            // Null means the database check found missing stiffeners; they are already selected
            // and reported.
            if (stiffeners == null) return Result.Failure;

            // Built in the same order as stiffeners, so index i of both lists refers to the same
            // object. A stiffener without NSProfile gives a null entry.
            List<string> bricoles = stiffeners.Select(r => r.Attributes.GetUserString("NSProfile")).ToList();
            FormSelStiffeners knfForm = new FormSelStiffeners(stiffeners, bricoles);
            knfForm.BringToFront();

            // Non-modal, so the command returns Success while the form stays open.
            knfForm.Show();
            return Result.Success;
        }

        /// <summary>
        /// Returns every brep with a StiffenerID, or null if any of them is missing from the
        /// database. In that case the selection is replaced by the missing objects so the user can
        /// see them.
        /// </summary>
        internal static List<RhinoObject> getDefinedStiffeners(RhinoDoc doc)
        {
            List<RhinoObject> res = doc.Objects.FindByObjectType(ObjectType.Brep).Where(r => r.Attributes.GetUserString("StiffenerID") != null).ToList();
            List<RhinoObject> deletedObjs = repoStiffener.getDeletedStiffenerObjs(res);
            if (deletedObjs.Count > 0)
            {
                doc.Objects.UnselectAll();

                foreach (var item in deletedObjs)
                    doc.Objects.Select(item.Id, true, true);

                doc.Views.Redraw();
                csLogger.showMB("SELECTED STIFFENER(S) NOT FOUND IN DATABASE!");
                return null;
            }

            return res;
        }
        /// <summary>
        /// Same flow as getDefinedStiffeners, but keyed on NSProfileID and checked through
        /// repoProfile.
        /// </summary>
        internal static List<RhinoObject> getDefinedProfiles(RhinoDoc doc)
        {
            List<RhinoObject> res = doc.Objects.FindByObjectType(ObjectType.Brep).Where(r => r.Attributes.GetUserString("NSProfileID") != null).ToList();
            List<RhinoObject> deletedObjs = repoProfile.getDeletedObjs(res);
            if (deletedObjs.Count > 0)
            {
                doc.Objects.UnselectAll();

                foreach (var item in deletedObjs)
                    doc.Objects.Select(item.Id, true, true);

                doc.Views.Redraw();
                csLogger.showMB("SELECTED PROFILES(S) NOT FOUND IN DATABASE!");
                return null;
            }

            return res;
        }
    }
}
