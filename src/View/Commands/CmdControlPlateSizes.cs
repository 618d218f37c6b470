/*
 * Rhino command that checks selected surfaces against the configured plate size through
 * csUnrollHandler.controlSrfRefs. It marks every surface that call returns by colouring it red at
 * object level and leaving it selected, so the failures stand out. A message box appears only when
 * at least one surface failed.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Geometry;
using System;
using System.Linq;
using System.Drawing;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;

namespace TalnoLor.View.Commands
{
    [Rhino.Commands.CommandStyle(Rhino.Commands.Style.ScriptRunner)]
    public class CmdControlPlateSizes : Command
    {
        private static CmdControlPlateSizes _instance;
        public CmdControlPlateSizes() { _instance = this;}
        public static CmdControlPlateSizes Instance {get { return _instance; }}
        public override string EnglishName {get { return "nsControlPlateSizes";}}

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] surfaceRefs;
            Result res;
            res = RhinoGet.GetMultipleObjects("Select surface(s)", false,
                ObjectType.Surface, out surfaceRefs);
            if (res != Result.Success) { return res; }

            // The returned list holds the surfaces that do not fit, so an empty list means every
            // surface passed.
            var controlPassed = csUnrollHandler.controlSrfRefs(surfaceRefs);
            doc.Objects.UnselectAll();
            foreach (var item in controlPassed)
            {
                RhinoObject srf = item.Object();
                // The colour source must be switched to the object, or the red ObjectColor would
                // not override the layer colour.
                srf.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                srf.Attributes.ObjectColor = Color.Red;
                srf.CommitChanges();

                doc.Objects.Select(srf.Id, true, true);
            }

            if (controlPassed.Count > 0)
                csLogger.showMB("Selected surface(s) can not fit to specified plate size!");
            return Result.Success;
        }
    }
}
