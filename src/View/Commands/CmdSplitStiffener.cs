/*
 * Rhino command that splits one or more stiffeners at points the user picks. The selected breps
 * are filtered to those carrying a StiffenerID, and their stiffener records are loaded through
 * repoStiffener.getFromIds. The user then picks points on the first stiffener's raw sweep curve.
 * Each pick is echoed as a numbered red text dot on every selected stiffener's curve. The dots are
 * removed before the points go to csStiffenerHandler.splitStiffeners.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Input.Custom;
using Rhino.Display;
using Rhino.Geometry;
using System.Drawing;

namespace TalnoLor.View.Commands
{
    public class CmdSplitStiffener : Command
    {
        private static CmdSplitStiffener _instance;
        public CmdSplitStiffener()
        {
            _instance = this;
        }

        public static CmdSplitStiffener Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsSplitStiffener"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] stiffenerRefs;
            Result res = RhinoGet.GetMultipleObjects("Select stiffener(s)", false,
                ObjectType.Brep, out stiffenerRefs);
            if (res != Result.Success) { return res; }
            // After filtering, untagged breps are gone, so the count check below counts stiffeners
            // only.
            filterSelectedRefs(ref stiffenerRefs);

            if (stiffenerRefs.Count() == 0)
            {
                csLogger.showMB("PLEASE SELECT STIFFENER OBJECT(S)!");
                return Result.Cancel;
            }

            List<csStiffener> stfnrEntities = repoStiffener.getFromIds(stiffenerRefs.Select(r => r.Object().Attributes.GetUserString("StiffenerID")).ToList());

            // Cancelling the point prompt throws out of getSplitPoints, so splitStiffeners is
            // never reached on a cancel.
            List<Point3d> splitPoints = getSplitPoints(stfnrEntities, doc);

            csStiffenerHandler.splitStiffeners(stfnrEntities, splitPoints);
            doc.Views.Redraw();
            return Result.Success;
        }

        private List<Point3d> getSplitPoints(List<csStiffener> stiffeners, RhinoDoc doc)
        {
            List<Point3d> splitPoints = new List<Point3d>();

            List<Guid> splitPointDotGuids = new List<Guid>();
            // Each pass handles one pick. A point is stored and marked, Escape deletes the markers
            // and throws, and Enter or any other result ends the loop.
            while (true)
            {
                GetPoint pti = new GetPoint();
                pti.SetCommandPrompt("Select split point(s), Press Enter to continue..");
                pti.AcceptNothing(true);
                pti.AcceptPoint(true);
                // Picks are constrained to the first stiffener's curve only, and false means
                // points off that curve are not accepted. The other stiffeners get their dots at
                // the nearest point on their own curves.
                pti.Constrain(stiffeners.First().rawSweepCurve, false);

                GetResult res = pti.Get();

                if (res == Rhino.Input.GetResult.Point)
                {
                    Point3d spPoint = pti.Point();
                    splitPoints.Add(spPoint);

                    foreach (var stfnr in stiffeners)
                    {
                        double param;
                        // ClosestPoint gives the parameter of the nearest point on this
                        // stiffener's curve. For example, the third pick puts a dot labelled 3 at
                        // that nearest point on each selected stiffener.
                        stfnr.rawSweepCurve.ClosestPoint(spPoint, out param);

                        splitPointDotGuids.Add(doc.Objects.AddTextDot(splitPoints.Count.ToString(), stfnr.rawSweepCurve.PointAt(param),
                            new ObjectAttributes()
                            {
                                ColorSource = ObjectColorSource.ColorFromObject,
                                ObjectColor = System.Drawing.Color.Red
                            }));
                    }
                    doc.Views.Redraw();
                    csLogger.log(splitPoints.Count.ToString() + ". split point selected!");
                    continue;
                }
                else if (res == Rhino.Input.GetResult.Cancel)
                {
                    // The dots are removed before throwing, so a cancelled run leaves no markers
                    // in the document.
                    foreach (var item in splitPointDotGuids) { doc.Objects.Delete(new ObjRef(item), true, true); }
                    throw new Exception();
                }

                break;
            }

            // Only the points as picked are returned, not their projections onto the other
            // stiffeners' curves.
            foreach (var item in splitPointDotGuids) { doc.Objects.Delete(new ObjRef(item), true, true); }
            return splitPoints;
        }

        private void filterSelectedRefs(ref ObjRef[] stiffenerRefs)
        {
            stiffenerRefs = stiffenerRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null).ToArray();
        }
    }
}
