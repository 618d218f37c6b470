/*
 * Lets the user add cutouts to a plate part or a stiffener by picking points on its curve.
 * RunCommand checks the picked brep's user strings to tell plates from stiffeners. For a plate, it
 * clears the unroll data and extensions, collects points and sizes with getPtOnCrv, and passes
 * them to csCutoutHandler. For a stiffener, getPtsOnStiffener collects points and sizes, the
 * stiffener object is deleted with the delete listener off, the cutout is stored, and the
 * stiffener is rebuilt from the repository. Both pickers loop until the user stops, and keep the
 * chosen sizes in Settings.Default for the next run.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("9d53e3f2-2212-4fa6-98df-ff660b81f20d")]
    [CommandStyle(Style.ScriptRunner)]
    public class CmdAddCutout : Command
    {
        static CmdAddCutout _instance;
        public CmdAddCutout()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdAddCutout command.</summary>
        public static CmdAddCutout Instance
        {
            get { return _instance; }
        }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName
        {
            get { return "nsAddCutout"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result rc = RhinoGet.GetOneObject("Select part or stiffener", false, ObjectType.Brep, out ObjRef objRef);
            if (rc != Result.Success)
                return rc;

            // Only non-blank IDs count; if a brep has both user strings, the plate branch wins.
            bool objectIsPlate = !String.IsNullOrWhiteSpace(objRef.Object().Attributes.GetUserString("PartID"));
            bool objectIsStiffener = !String.IsNullOrWhiteSpace(objRef.Object().Attributes.GetUserString("StiffenerID"));

            if (objectIsPlate)
            {
                // Unroll data and extensions are removed before any point is picked, so they are
                // gone even if the user picks no points.
                repoPart.DeleteUnrollData(objRef);
                CmdDeleteExtensions.DeleteExtensions(objRef);

                csPart part = repoPart.getObject(objRef.Object().Attributes.GetUserString("PartID"));

                (List<Point3d> ptsOnCtAry, double radius, double width, double height, double edgeValue, string type) = getPtOnCrv(part.originBCrv, part.originBrep);

                // The name is cleaned before the cutout is added, so the handler gets the updated
                // part.
                csPartNameHandler.CleanCustomNameIfCommon(ref part);

                csCutoutHandler.addCutoutToPart(part, ptsOnCtAry, radius, width, height, edgeValue, type);
            }
            else if (objectIsStiffener)
            {
                string stfnerId = objRef.Object().Attributes.GetUserString("StiffenerID");

                // The repository returns a list for the given IDs; the first entry is taken as the
                // selected stiffener.
                csStiffener stiffener = repoStiffener.getFromIds(new List<string>() { stfnerId })[0];
                // Cutouts are only allowed on stiffeners of the active project; any other
                // stiffener aborts the command before the object is touched.
                if (!(stiffener.projectID == Settings.Default.activeProjectId))
                {
                    csLogger.showMB("Selected stiffener belongs to another project!");
                    return Result.Failure;
                }

                (List<Point3d> ptsOnStiffnerAry, double radius, double width, double height, string type) = getPtsOnStiffener(stiffener);


                // The delete listener is turned off only around this deletion, so csEventHandler
                // does not react to the stiffener's own removal.
                csEventHandler.setDeleteListener(false);
                doc.Objects.Delete(objRef, true, true);
                csEventHandler.setDeleteListener(true);

                // The cutout is saved against the stiffener's record ID. The stiffener is then
                // reloaded, and that fresh copy is the one rebuilt.
                repoStiffenerCustomCutout.Add(stiffener.recID, ptsOnStiffnerAry, radius, width, height, type);
                stiffener = repoStiffener.getFromIds(new List<string>() { stfnerId })[0];
                csStiffenerHandler.rebuildStiffeners(new List<csStiffener>() { stiffener });

                csEventHandler.setDeleteListener(true);
            }
            else
                csLogger.showMB("Please select part or stiffener!");

            // The message branch above also ends here and returns Success.
            doc.Views.Redraw();

            return Result.Success;
        }

        /// <summary>
        /// Collects cutout points on a stiffener's sweep curve, with the type, radius, width and
        /// height held in Settings.Default. Each pass of the loop builds a new GetPoint, so the
        /// options always show the saved values. Width and height are only offered while the type
        /// is Limber. Width and height come back as 0 for Round.
        /// </summary>
        private (List<Point3d>, double, double, double, string) getPtsOnStiffener(csStiffener stiffener)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var pointGuids = new List<Guid>();
            var pointsOnStiffnerAry = new List<Point3d>();
            double width = 0, height = 0;

            while (true)
            {
                GetPoint gp = new GetPoint();
                gp.SetCommandPrompt("Select points on stiffener curve, Press space to continue");
                gp.AcceptNothing(true);
                // The point is constrained to the stiffener's filtered sweep curve, so every
                // picked point lies on it.
                gp.Constrain(stiffener.posFilteredSweepCurve, false);
                gp.AddOption("Type", Settings.Default.stiffenerCustomCutoutType);
                gp.AddOption("Radius", Settings.Default.stiffenerCustomCutoutRadius.ToString(CultureInfo.InvariantCulture));
                if (Settings.Default.stiffenerCustomCutoutType == "Limber")
                {
                    gp.AddOption("Width", Settings.Default.stiffenerCustomCutoutWidth.ToString(CultureInfo.InvariantCulture));
                    gp.AddOption("Height", Settings.Default.stiffenerCustomCutoutHeight.ToString(CultureInfo.InvariantCulture));
                }

                GetResult res = gp.Get();
                if (res == GetResult.Option)
                {
                    // Option indexes follow the order the options were added: 1 Type, 2 Radius,
                    // and 3 Width and 4 Height only when Limber is active.
                    switch (gp.OptionIndex())
                    {
                        case 1:
                            // Type toggles between Round and Limber; any other saved value becomes
                            // Round.
                            if (Settings.Default.stiffenerCustomCutoutType == "Round")
                                Settings.Default.stiffenerCustomCutoutType = "Limber";
                            else
                                Settings.Default.stiffenerCustomCutoutType = "Round";

                            Settings.Default.Save();
                            break;
                        case 2:
                            double rad = Settings.Default.stiffenerCustomCutoutRadius;
                            RhinoGet.GetNumber("Radius", true, ref rad);
                            // The typed number is stored only after passing through ToMM, and is
                            // saved right away so the next prompt shows it.
                            Settings.Default.stiffenerCustomCutoutRadius = rad.ToMM();
                            Settings.Default.Save();
                            break;
                        case 3:
                            double w = Settings.Default.stiffenerCustomCutoutWidth;
                            RhinoGet.GetNumber("Width", true, ref w);
                            Settings.Default.stiffenerCustomCutoutWidth = w.ToMM();
                            Settings.Default.Save();
                            break;
                        case 4:
                            double h = Settings.Default.stiffenerCustomCutoutHeight;
                            RhinoGet.GetNumber("Height", true, ref h);
                            Settings.Default.stiffenerCustomCutoutHeight = h.ToMM();
                            Settings.Default.Save();
                            break;
                    }
                }
                else if (res == GetResult.Point)
                {
                    var pointOnEdge = gp.Point();
                    pointsOnStiffnerAry.Add(pointOnEdge);
                    // Each pick gets a red text dot numbered from 1 in pick order, e.g. the third
                    // point shows "3". The dot GUIDs are kept so the dots can be removed
                    // afterwards.
                    pointGuids.Add(doc.Objects.AddTextDot((pointGuids.Count + 1).ToString(), pointOnEdge, new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red }));
                    doc.Views.Redraw();
                }
                else
                {
                    // Any result other than an option or a point, such as Enter on the accepted
                    // empty input, ends picking.
                    break;
                }
            }

            // The temporary number dots are removed after picking, whether or not any points were
            // picked.
            foreach (var pointGuid in pointGuids) doc.Objects.Delete(new ObjRef(pointGuid), true, true);


            width = Settings.Default.stiffenerCustomCutoutType == "Round" ? 0 : Settings.Default.stiffenerCustomCutoutWidth;
            height = Settings.Default.stiffenerCustomCutoutType == "Round" ? 0 : Settings.Default.stiffenerCustomCutoutHeight;

            // The radius is returned as stored in the settings, which were already passed through
            // ToMM when edited.
            return (pointsOnStiffnerAry, Settings.Default.stiffenerCustomCutoutRadius, width, height, Settings.Default.stiffenerCustomCutoutType);
        }


        /// <summary>
        /// Collects cutout points on a plate boundary with type Round, Limber or Chamfer. Radius,
        /// edge length, width and height are read as OptionDouble values, which the GetPoint
        /// updates in place. Edited values are saved to Settings.Default only after they pass the
        /// Limber checks. All four sizes are returned through ToMM, along with the type.
        /// </summary>
        private (List<Point3d>, double, double, double, double, string) getPtOnCrv(Curve bCurve, Brep originBrep)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            OptionDouble radiusOp = new OptionDouble(Settings.Default.addCtRadius);
            OptionDouble edgeLengthOp = new OptionDouble(Settings.Default.addCtEdgeLength);
            OptionDouble widthOp = new OptionDouble(Settings.Default.addCtWidth);
            OptionDouble heightOp = new OptionDouble(Settings.Default.addCtHeight);
            var pointGuids = new List<Guid>();
            var pointsOnCurveAry = new List<Point3d>();

            while (true)
            {
                GetPoint gp = new GetPoint();
                gp.SetCommandPrompt("Select Point(s) and press space to continue..");
                gp.AcceptNothing(false);

                // With no stored boundary curve, the brep edges are joined with a 0.1 tolerance
                // and picks are constrained to the longest joined curve.
                if (bCurve == null)
                {
                    var planarEdges = originBrep.DuplicateEdgeCurves();
                    var joinedCrvs = Curve.JoinCurves(planarEdges, .1);
                    var longestCrv = joinedCrvs.OrderByDescending(r => r.GetLength()).First();
                    gp.Constrain(longestCrv, false);
                }
                else gp.Constrain(bCurve, false);

                // Option 1 is always Type. Option 2 is EdgeLength for Chamfer and Radius
                // otherwise. Width and Height follow only for Limber.
                gp.AddOption("Type", Settings.Default.addCtType, false);
                if (Settings.Default.addCtType == "Chamfer")
                    gp.AddOptionDouble("EdgeLength", ref edgeLengthOp);
                else
                    gp.AddOptionDouble("Radius", ref radiusOp);

                if (Settings.Default.addCtType == "Limber")
                    gp.AddOptionDouble("Width", ref widthOp);

                if (Settings.Default.addCtType == "Limber")
                    gp.AddOptionDouble("Height", ref heightOp);

                GetResult res = gp.Get();
                if (res == GetResult.Option)
                {
                    if (gp.OptionIndex() == 1)
                    {
                        // The type cycles Round → Limber → Chamfer → Round.
                        if (Settings.Default.addCtType == "Round") Settings.Default.addCtType = "Limber";
                        else if (Settings.Default.addCtType == "Limber") Settings.Default.addCtType = "Chamfer";
                        else Settings.Default.addCtType = "Round";

                        Settings.Default.Save();
                    }
                    else
                    {
                        // Any index other than 1 means a numeric option was edited. The
                        // OptionDouble already holds the new value, so this branch only validates
                        // it and saves it.
                        if (Settings.Default.addCtType == "Limber")
                        {
                            // Limber needs radius ≤ height and radius ≤ width / 2. For example,
                            // radius 20 with width 30 fails because 20 > 15. A failing value stays
                            // in the option but is not saved.
                            if (radiusOp.CurrentValue > heightOp.CurrentValue)
                                csLogger.showMB("CUTOUT RADIUS CAN NOT BE GREATER THAN HEIGHT!");
                            else if (radiusOp.CurrentValue > widthOp.CurrentValue / 2)
                                csLogger.showMB("CUTOUT RADIUS CAN NOT BE GREATER THAN HALF OF THE WIDTH!");
                            else
                            {
                                Settings.Default.addCtRadius = radiusOp.CurrentValue;
                                Settings.Default.addCtWidth = widthOp.CurrentValue;
                                Settings.Default.addCtHeight = heightOp.CurrentValue;
                                Settings.Default.Save();
                            }
                        }
                        else if (Settings.Default.addCtType == "Round")
                        {
                            Settings.Default.addCtRadius = radiusOp.CurrentValue;
                            Settings.Default.Save();
                        }
                        else
                        {
                            Settings.Default.addCtEdgeLength = edgeLengthOp.CurrentValue;
                            Settings.Default.Save();
                        }
                    }
                }
                else if (res == GetResult.Point)
                {
                    // The same Limber checks run again on each pick, because a bad value may still
                    // sit in the options. A failing pick is dropped and the prompt repeats.
                    if (Settings.Default.addCtType == "Limber")
                    {
                        if (radiusOp.CurrentValue > heightOp.CurrentValue)
                        {
                            csLogger.showMB("CUTOUT RADIUS CAN NOT BE GREATER THAN HEIGHT!");
                            continue;
                        }
                        if (radiusOp.CurrentValue > widthOp.CurrentValue / 2)
                        {
                            csLogger.showMB("CUTOUT RADIUS CAN NOT BE GREATER THAN HALF OF THE WIDTH!");
                            continue;
                        }
                    }

                    var pointOnEdge = gp.Point();
                    pointsOnCurveAry.Add(pointOnEdge);
                    // The picks are marked with red numbered text dots, as in getPtsOnStiffener.
                    // The dots are removed once picking ends.
                    pointGuids.Add(doc.Objects.AddTextDot((pointGuids.Count + 1).ToString(), pointOnEdge, new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red }));
                    doc.Views.Redraw();
                }
                else
                {
                    break;
                }
            }

            foreach (var pointGuid in pointGuids) doc.Objects.Delete(new ObjRef(pointGuid), true, true);

            // Values are returned even for options the type does not use; e.g. a Round cutout
            // still carries the current width, height and edge length.
            var result = (pointsOnCurveAry, radiusOp.CurrentValue.ToMM(), widthOp.CurrentValue.ToMM(), heightOp.CurrentValue.ToMM(), edgeLengthOp.CurrentValue.ToMM(), Settings.Default.addCtType);
            return result;
        }
    }
}
