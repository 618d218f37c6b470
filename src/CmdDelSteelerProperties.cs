/*
 * Strips part properties from the selected objects. It collects every user string key from each
 * object's geometry and attributes. For each key, the attribute value is saved under the same key
 * prefixed with an underscore, the attribute key is deleted, and the geometry key is set to an
 * empty string.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public class CmdDelSteelerProperties : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which the Instance property returns.
        /// </summary>
        static CmdDelSteelerProperties _instance;
        public CmdDelSteelerProperties()
        {
            _instance = this;
        }
        public static CmdDelSteelerProperties Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "nsDelSteelerProperties";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var go = new GetObject();
            go.SetCommandPrompt("Select objects");
            go.GroupSelect = true;
            // A minimum of 1 and a maximum of 0 lets the user pick any number of objects, but at
            // least one.
            go.GetMultiple(1, 0);

            if (go.CommandResult() != Result.Success)
                return go.CommandResult();
                foreach (ObjRef objRef in go.Objects())
                {
                    RhinoObject rhinoObject = objRef.Object();
                    var objStrings = rhinoObject.Geometry.GetUserStrings();
                    // Merging both collections means a key stored on the geometry, the attributes
                    // or both shows up once in AllKeys.
                    objStrings.Add(rhinoObject.Attributes.GetUserStrings());
                    foreach (var key in objStrings.AllKeys)
                    {
                        // The value is read from the attributes only, so for a key that exists
                        // just on the geometry, whatever GetUserString returns for a missing key
                        // is what gets stored under the underscored name.
                        rhinoObject.Attributes.SetUserString("_" + key, rhinoObject.Attributes.GetUserString(key));
                        rhinoObject.Attributes.DeleteUserString(key);

                        rhinoObject.Geometry.SetUserString(key, "");
                        // Changes are committed after every key, not once per object.
                        rhinoObject.CommitChanges();
                    }
                }
            csLogger.log("Steeler properties deleted.");
            return Result.Success;
        }
    }
}
