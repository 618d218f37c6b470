/*
 * Rhino command that adds cutouts to several defined parts where chosen cutout curves cross them.
 * The user picks breps, then cutout curves, while command-line options set the cutout type and its
 * size values, which are read from and saved back to the application settings. Only parts carrying
 * a PartID user string are kept. Each kept part is loaded from repoPart, and for every cutout
 * curve the point intersections with the part's surfaceBCrv are passed to
 * csCutoutHandler.addCutoutToPart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor
{
    [Rhino.Commands.CommandStyle(Rhino.Commands.Style.ScriptRunner)]
    public class CmdAddMultiCutout : Command
    {
        private static CmdAddMultiCutout _instance;
        public CmdAddMultiCutout()
        {
            // Set on construction, so Instance returns the most recently constructed command
            // object.
            _instance = this;
        }

        ///<summary>The only instance of the CmdAddMultiCutout command.</summary>
        public static CmdAddMultiCutout Instance => _instance;

        /// <summary>
        /// Name typed at the Rhino command line to run this command.
        /// </summary>
        public override string EnglishName => "nsAddMultipleCutouts";

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Any result other than Success, such as a cancel, ends the command before any options
            // are shown.
            var rc = RhinoGet.GetMultipleObjects("Select defined part(s)", false, ObjectType.Brep, out ObjRef[] getDefPart);
 
            if (rc != Result.Success)
            {
                csLogger.log("COMMAND ABORTED!");
                return rc;
            }

            // Each option starts from the saved setting, so the last used values carry over
            // between runs.
            OptionDouble optRadius = new OptionDouble(Properties.Settings.Default.addCtRadius);
            OptionDouble optEdgeLength = new OptionDouble(Properties.Settings.Default.addCtEdgeLength);
            OptionDouble optWidth = new OptionDouble(Properties.Settings.Default.addCtWidth);
            OptionDouble optHeight = new OptionDouble(Properties.Settings.Default.addCtHeight);

            ObjRef[] getCutoutLine;

            // Repeats until curves are picked or the prompt is cancelled. Option clicks and
            // rejected picks go round again, and each pass rebuilds the prompt so it matches the
            // current type.
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select cutout line(s)");
                go.AcceptNothing(false);
                go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;

                go.AddOption("Type", Properties.Settings.Default.addCtType);
                // Chamfer shows EdgeLength in place of Radius, and Limber adds Width and Height
                // next to Radius.
                if (Properties.Settings.Default.addCtType == "Chamfer") go.AddOptionDouble("EdgeLength", ref optEdgeLength);
                else go.AddOptionDouble("Radius", ref optRadius);
                if (Properties.Settings.Default.addCtType == "Limber") go.AddOptionDouble("Width", ref optWidth);
                if (Properties.Settings.Default.addCtType == "Limber") go.AddOptionDouble("Height", ref optHeight);

                // Requires at least one curve, with no upper limit.
                GetResult res = go.GetMultiple(1, 0);

                if (res == Rhino.Input.GetResult.Option)
                {
                    // Type is the first option added, so its index is 1. It cycles Round → Limber
                    // → Chamfer → Round, and any other stored value restarts at Round.
                    if (go.OptionIndex() == 1)
                    {
                        if (Properties.Settings.Default.addCtType == "Round")
                            Properties.Settings.Default.addCtType = "Limber";
                        else if (Properties.Settings.Default.addCtType == "Limber")
                            Properties.Settings.Default.addCtType = "Chamfer";
                        else
                            Properties.Settings.Default.addCtType = "Round";

                        Properties.Settings.Default.Save();
                    }
                    else
                    {
                        // For Limber, a changed value is saved only if it passes both limits.
                        // Example: Width 40 with Radius 25 fails because 25 > 40 / 2, so nothing
                        // is saved, though the entered value stays in the option.
                        if (Properties.Settings.Default.addCtType == "Limber")
                        {
                            if (optRadius.CurrentValue > optHeight.CurrentValue)
                            {
                                csLogger.showMB("RADIUS CAN NOT BE GREATER THAN HEIGHT!");
                            }
                            else if (optRadius.CurrentValue > optWidth.CurrentValue / 2)
                            {
                                csLogger.showMB("RADIUS CAN NOT BE GREATER THAN HALF OF THE WIDTH!");
                            }
                            else
                            {
                                Properties.Settings.Default.addCtRadius = optRadius.CurrentValue;
                                Properties.Settings.Default.addCtWidth = optWidth.CurrentValue;
                                Properties.Settings.Default.addCtHeight = optHeight.CurrentValue;
                                Properties.Settings.Default.Save();
                            }
                        }
                        else if (Properties.Settings.Default.addCtType == "Round")
                        {
                            Properties.Settings.Default.addCtRadius = optRadius.CurrentValue;
                            Properties.Settings.Default.Save();
                        }
                        else
                        {
                            Properties.Settings.Default.addCtEdgeLength = optEdgeLength.CurrentValue;
                            Properties.Settings.Default.Save();
                        }
                    }
                }
                else if (res == Rhino.Input.GetResult.Object)
                {
                    // The same limits are checked again on picking, so invalid Limber values
                    // reject the selection and the prompt repeats.
                    if (Properties.Settings.Default.addCtType == "Limber")
                    {
                        if (optRadius.CurrentValue > optHeight.CurrentValue)
                        {
                            csLogger.showMB("CUTOUT RADIUS CAN NOT BE GREATER THAN HEIGHT!");
                            continue;
                        }
                        else if (optRadius.CurrentValue > optWidth.CurrentValue / 2)
                        {
                            csLogger.showMB("CUTOUT RADIUS CAN NOT BE GREATER THAN HALF OF THE WIDTH!");
                            continue;
                        }
                    }

                    getCutoutLine = go.Objects();
                    break;
                }
                else
                {
                    csLogger.log("COMMAND ABORTED!");
                    return Result.Cancel;
                }
            }

            //Keep only defined parts
            var onlyDefinedParts = getDefPart.Where(r => r.Object().Attributes.GetUserString("PartID") != null).ToArray();

            // Parts without a PartID were dropped just above; if none remain, the command cancels.
            if (onlyDefinedParts.Count() == 0)
            {
                csLogger.log("PLEASE SELECT DEFINED PARTS!");
                return Result.Cancel;
            }

            // The sizes pass through ToMM before use, and the type comes from the settings rather
            // than from an option value.
            addMultipleCutouts(onlyDefinedParts, getCutoutLine, optRadius.CurrentValue.ToMM(), optWidth.CurrentValue.ToMM(), optHeight.CurrentValue.ToMM(), optEdgeLength.CurrentValue.ToMM(), Properties.Settings.Default.addCtType);
            return Result.Success;
        }

        /// <summary>
        /// For every part id and every cutout curve, reloads the part from repoPart and passes the
        /// crossing points of the curve and the part's surfaceBCrv to the cutout handler.
        /// </summary>
        private void addMultipleCutouts(ObjRef[] definedPartRefs, ObjRef[] cutoutLineRefs, double radius, double width, double height, double edgeLen, string type)
        {
            var tol = 0.1;

            foreach (var partId in definedPartRefs.Select(r => r.Object().Attributes.GetUserString("PartID")).ToList())
            {
                foreach (var cutoutLine in cutoutLineRefs)
                {
                    var csPart = repoPart.getObject(partId);
                    var cutoutLineCrv = cutoutLine.Curve();

                    // Uses 0.1 for both the point and the overlap tolerance.
                    var intersectionPt = Intersection.CurveCurve(csPart.surfaceBCrv, cutoutLineCrv, tol, tol);

                    // A missing intersection is only logged; addCutoutToPart is still called, with
                    // an empty point list.
                    if (intersectionPt.Count == 0)
                        csLogger.log("Part {" + partId + "} has no intersection with cutout line {" + cutoutLine.ObjectId + "}!");

                    // Overlap events are dropped, so only single crossing points become cutout
                    // positions.
                    csCutoutHandler.addCutoutToPart(csPart, intersectionPt.Where(r => r.IsPoint).Select(r => r.PointA).ToList(), radius, width, height, edgeLen, type);
                }
            }
        }
    }
}
