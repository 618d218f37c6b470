/*
 * Runs an interactive Rhino workflow that cuts lightening holes into selected parts and stores the
 * changed geometry. getPartBreps collects part objects and loads each one's origin brep from the
 * database into partSrfBreps. getHolePoints gathers hole centres, and getHoleDims edits the hole
 * shape's settings while a conduit previews where the cutters meet the origin surfaces.
 * cutHolesInParts splits each origin brep with every cutter and writes the result back, and
 * autoDefineFBs can then pass part faces that the cutters cross to flatbar creation. The steps
 * share state through instance fields, so partSrfBreps and partIds must be filled first, and
 * holePts must be filled before cutters are built for any type other than CustomCurve. Hole type
 * and dimensions live in Properties.Settings.Default and are saved on every change, so they carry
 * over to later runs.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TalnoLor
{
    public class lightHoleAdder
    {
        private RhinoDoc doc;
        private ObjRef[] partRefs;
        /// <summary>
        /// Maps each selected part reference to its origin brep read from the database.
        /// Intersections, cutters and splits all work on these breps, not on the document geometry.
        /// </summary>
        private Dictionary<ObjRef, Brep> partSrfBreps;
        /// <summary>
        /// Border curve that Gp_DynamicDraw reads while an alignment point is picked. It is set
        /// just before each GetPoint starts.
        /// </summary>
        private Curve currentEdgeCrv = null;
        /// <summary>
        /// Hole centres in pick order. Index i here pairs with index i in holePtXVecs. This stays
        /// unset when the type is CustomCurve.
        /// </summary>
        private List<Point3d> holePts;
        private List<Brep> cutterBreps;
        /// <summary>
        /// Per-hole x-direction set by SelectAlignments. Vector3d.Zero or a missing entry means the
        /// cutter keeps a plane built from the surface normal alone. The list is never cleared, so
        /// earlier alignments remain at reused indices.
        /// </summary>
        private List<Vector3d> holePtXVecs = new List<Vector3d>();
        /// <summary>
        /// Closed curves chosen in getCustomCurve. While this is null, getCustomCurveCutterBrep
        /// yields no cutters.
        /// </summary>
        private List<Curve> customCrvs = null;
        /// <summary>
        /// PartID user strings of the selected parts. autoDefineFBs uses them to find the part
        /// objects in the document again.
        /// </summary>
        private List<string> partIds;

        public lightHoleAdder(Rhino.RhinoDoc _doc)
        {
            doc = _doc;
            customCrvs = null;
        }

        /// <summary>
        /// Runs the dimension prompt for the saved hole type, then checks the joined intersection
        /// curves. If any of them is open and the user does not answer Yes, the whole method runs
        /// again recursively. An unknown type goes straight to the check.
        /// </summary>
        internal void getHoleDims()
        {
            // Shows the preview for the current settings before the first prompt appears.
            UpdateConduit();
            switch (Properties.Settings.Default.lighteningHoleType)
            {
                case "Circle": getCircleDims(); break;
                case "FullRadius": getFullRadiusDims(); break;
                case "CornerRadius": getCornerRadiusDims(); break;
                case "CustomCurve": getCustomCurve(); break;
                default:
                    break;
            }

            //Check if all intersected curves are closed
            var intCrvs = getCutterBrepIntCrvs();
            if (intCrvs.Any(r => r.IsClosed==false))
            {
                var res = csLogger.ask("There is a not-closed cutout curve in intersections! Do you want to continue?");

                if (res != DialogResult.Yes)
                {
                    // Recursion reopens the prompts. After it returns, this call still goes on to
                    // disable the conduit and redraw.
                    getHoleDims();
                }
            }

            csFrameConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Rebuilds the cutters from the current settings and hands their intersection curves with
        /// the origin surfaces to the frame conduit for preview.
        /// </summary>
        private void UpdateConduit()
        {
            var intCrvs = getCutterBrepIntCrvs();
            csFrameConduitHandler.UpdateConduit(intCrvs);
        }

        /// <summary>
        /// Intersects every origin brep with every cutter at tolerance 0.1. It also refreshes the
        /// cutterBreps field as a side effect.
        /// </summary>
        private List<Curve> getCutterBrepIntCrvs()
        {
            List<Curve> intCrvs = new List<Curve>();
            cutterBreps = getCutterBreps();
            foreach (var srfBrepKey in partSrfBreps)
            {
                foreach (var cutter in cutterBreps)
                {
                    Intersection.BrepBrep(srfBrepKey.Value, cutter, 0.1, out Curve[] crvs, out Point3d[] pts);
                    intCrvs.AddRange(crvs);
                }
            }
            // Joining merges the segments of one hole outline, so the closedness check in
            // getHoleDims looks at whole outlines rather than at pieces.
            return Curve.JoinCurves(intCrvs).ToList();
        }

        /// <summary>
        /// Asks for one or more curves and validates them. Cancelling, an open curve, or a curve
        /// that meets no origin surface ends the command by throwing an Exception.
        /// </summary>
        private void getCustomCurve()
        {
           var res= RhinoGet.GetMultipleObjects("Select custom closed curve(s)", false, ObjectType.Curve, out ObjRef[] crvRefs);
            if (res != Rhino.Commands.Result.Success)
                throw new Exception();

            customCrvs = crvRefs.Select(r => r.Curve()).ToList();

            if (customCrvs.Where(r=>r.IsClosed==false).Count()>0)
            {
                csLogger.showMB("THERE IS AN OPEN CURVE IN THE SELECTION(S)! PLEASE SELECT ONLY THE CLOSED CURVES!");
                throw new Exception();
            }

            var isIntFound = false;
            foreach (var crv in customCrvs)
            {
                // The flag is reset for each curve, so every curve has to meet at least one origin
                // surface on its own.
                isIntFound = false;
                foreach (var srfBrepPair in partSrfBreps)
                {
                    // Only the overlap curves are counted, so a custom curve must lie on an origin
                    // surface within 0.1. A curve that only pierces the surface at points leaves
                    // crvs empty.
                    Intersection.CurveBrep(crv, srfBrepPair.Value, 0.1, out Curve[] crvs, out Point3d[] pts);
                    if (crvs.Count() > 0)
                        isIntFound = true;
                }
                if (isIntFound==false)
                {
                    // The failing curve is added to the document in red and selected, so the user
                    // can see which one it is when the message appears.
                    doc.Objects.UnselectAll();
                    var id = doc.Objects.AddCurve(crv, new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red });
                    doc.Objects.Select(id, true, true);

                    csLogger.showMB("SELECTED CURVE DOESN'T INTERSECT WITH ANY OF THE PART ORIGINS!");
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Loops over the CornerRadius options until Get returns something other than an option,
        /// such as Enter (allowed by AcceptNothing) or Escape. Option indices 1 to 5 follow the
        /// order of the AddOption calls. Each change is saved to the settings at once, and the
        /// preview is refreshed after every pass.
        /// </summary>
        private void getCornerRadiusDims()
        {
            while (true)
            {
                var go = new GetOption();
                go.SetCommandPrompt("Enter CornerRadius Dimensions..");
                go.AcceptNothing(true);
                go.AddOption("Radius", Properties.Settings.Default.lighteningHoleCornerRadRadius.ToString(CultureInfo.InvariantCulture));
                go.AddOption("Width", Properties.Settings.Default.lighteningHoleCornerRadWidth.ToString(CultureInfo.InvariantCulture));
                go.AddOption("Height", Properties.Settings.Default.lighteningHoleCornerRadHeight.ToString(CultureInfo.InvariantCulture));
                go.AddOption("FlipDimensions");
                go.AddOption("SelectAlignments");

                var getRes = go.Get();
                if (getRes != GetResult.Option)
                    break;

                switch (go.OptionIndex())
                {
                    case 1:
                        var list1 = Properties.Settings.Default.lighteningHoleCornerRadRadius;
                        // The return value of GetNumber is not checked. Whatever list1 holds
                        // afterwards is saved.
                        RhinoGet.GetNumber("Radius", true, ref list1);
                        Properties.Settings.Default.lighteningHoleCornerRadRadius = list1; Properties.Settings.Default.Save();
                        break;
                    case 2:
                        var list2 = Properties.Settings.Default.lighteningHoleCornerRadWidth;
                        RhinoGet.GetNumber("Width", true, ref list2);
                        Properties.Settings.Default.lighteningHoleCornerRadWidth = list2; Properties.Settings.Default.Save();
                        break;
                    case 3:
                        var list3 = Properties.Settings.Default.lighteningHoleCornerRadHeight;
                        RhinoGet.GetNumber("Height", true, ref list3);
                        Properties.Settings.Default.lighteningHoleCornerRadHeight = list3; Properties.Settings.Default.Save();
                        break;

                    // FlipDimensions swaps the stored width and height. For example, width 100 and
                    // height 60 become width 60 and height 100.
                    case 4:
                        double _width = Properties.Settings.Default.lighteningHoleCornerRadWidth;
                        double _height = Properties.Settings.Default.lighteningHoleCornerRadHeight;
                        Properties.Settings.Default.lighteningHoleCornerRadWidth = _height; Properties.Settings.Default.lighteningHoleCornerRadHeight = _width; Properties.Settings.Default.Save();
                        break;
                    // For each hole, a red text dot marks it, and the pick is constrained to the
                    // longest border curve of the nearest origin surface. The curve tangent at the
                    // picked point becomes that hole's x-direction. A cancelled pick leaves the
                    // hole's entry as it was.
                    case 5:
                        for (int i = 0; i < holePts.Count; i++)
                        {
                            var ptId = doc.Objects.AddTextDot("Point", holePts[i], new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red });
                            doc.Views.Redraw();
                            this.currentEdgeCrv = GetClosestEdgeCurve(holePts[i]);
                            GetPoint gp = new GetPoint();
                            gp.DynamicDraw += Gp_DynamicDraw;
                            gp.SetCommandPrompt("Select edge point for alignment");
                            gp.Constrain(currentEdgeCrv, false);
                            var res = gp.Get();
                            if (res == Rhino.Input.GetResult.Point)
                            {
                                var pt = gp.Point();
                                currentEdgeCrv.ClosestPoint(pt, out double t);
                                var plVec = currentEdgeCrv.TangentAt(t);
                                // Pads the list with zero vectors so that index i exists. Example:
                                // with an empty list, hole 0 skipped and hole 1 picked, one Zero
                                // is added and the tangent then lands at index 1.
                                while (holePtXVecs.Count < i)
                                    holePtXVecs.Add(Vector3d.Zero);
                                if (holePtXVecs.Count <= i)
                                    holePtXVecs.Add(plVec);
                                else
                                    holePtXVecs[i] = plVec;
                            }
                            // The temporary dot is removed whether or not a point was picked.
                            doc.Objects.Delete(new ObjRef(ptId), true, true);
                            doc.Views.Redraw();
                            UpdateConduit();
                        }
                        break;
                    default:
                        break;
                }
                UpdateConduit();
            }
        }

        private void Gp_DynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            var pt = e.CurrentPoint;
            this.currentEdgeCrv.ClosestPoint(pt, out double t);
            var plVec = currentEdgeCrv.TangentAt(t);
            var newPt = new Point3d(pt);
            var newPt2 = new Point3d(pt);

            newPt.Transform(Transform.Translation(plVec * 250));
            newPt2.Transform(Transform.Translation(-plVec * 250));
            Line ln = new Line(newPt, newPt2);
            var crv = ln.ToNurbsCurve();
            e.Display.DrawCurve(crv, System.Drawing.Color.Red, 3);
        }

        /// <summary>
        /// Picks the origin brep whose closest point is nearest to the hole point. It takes the
        /// curves that csUnrollHandler.UseDupBorderCmd returns for that brep and keeps the longest
        /// one.
        /// </summary>
        private Curve GetClosestEdgeCurve(Point3d holePt)
        {
            var doc = RhinoDoc.ActiveDoc;
            var partBrep = partSrfBreps.OrderBy(r => r.Value.ClosestPoint(holePt).DistanceTo(holePt)).FirstOrDefault().Value;
            var bordCrvs = csUnrollHandler.UseDupBorderCmd(partBrep);

            return bordCrvs.OrderByDescending(r => r.GetLength()).First();
        }

        /// <summary>
        /// Same loop as the CornerRadius prompt, but options are matched by EnglishName. Radius is
        /// only added when the radius type is Custom, which would shift the numeric indices.
        /// </summary>
        private void getFullRadiusDims()
        {
            while (true)
            {
                var go = new GetOption();
                go.SetCommandPrompt("Enter FullRadius Dimensions..");
                go.AcceptNothing(true);
                go.AddOption("Width", Properties.Settings.Default.lighteningHoleFullRadWidth.ToString(CultureInfo.InvariantCulture));
                go.AddOption("RadiusType", Properties.Settings.Default.lighteningHoleFullRadRadiusType);
                if (Properties.Settings.Default.lighteningHoleFullRadRadiusType == "Custom")
                    go.AddOption("Radius", Properties.Settings.Default.lighteningHoleFullRadRadius.ToString(CultureInfo.InvariantCulture));
                go.AddOption("SelectAlignments");

                var getRes = go.Get();
                if (getRes != GetResult.Option)
                    break;
                switch (go.Option().EnglishName)
                {
                    case "Radius":
                        var list2 = Properties.Settings.Default.lighteningHoleFullRadRadius;
                        RhinoGet.GetNumber("Radius", true, ref list2);
                        Properties.Settings.Default.lighteningHoleFullRadRadius = list2; Properties.Settings.Default.Save();
                        break;
                    case "RadiusType":
                        // Toggles between HalfWidth and Custom. Any other stored value becomes
                        // HalfWidth.
                        if (Properties.Settings.Default.lighteningHoleFullRadRadiusType == "HalfWidth")
                        {
                            Properties.Settings.Default.lighteningHoleFullRadRadiusType = "Custom";
                        }
                        else
                            Properties.Settings.Default.lighteningHoleFullRadRadiusType = "HalfWidth";
                        Properties.Settings.Default.Save();
                        break;
                    case "Width":
                        var list3 = Properties.Settings.Default.lighteningHoleFullRadWidth;
                        RhinoGet.GetNumber("Width", true, ref list3);
                        Properties.Settings.Default.lighteningHoleFullRadWidth = list3; Properties.Settings.Default.Save();
                        break;
                    case "SelectAlignments":
                        for (int i = 0; i < holePts.Count; i++)
                        {
                            var ptId = doc.Objects.AddTextDot("Point", holePts[i], new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red });
                            doc.Views.Redraw();
                            this.currentEdgeCrv = GetClosestEdgeCurve(holePts[i]);
                            GetPoint gp = new GetPoint();
                            gp.DynamicDraw += Gp_DynamicDraw;
                            gp.SetCommandPrompt("Select edge point for alignment");
                            gp.Constrain(currentEdgeCrv, false);
                            var res = gp.Get();
                            if (res == Rhino.Input.GetResult.Point)
                            {
                                var pt = gp.Point();
                                currentEdgeCrv.ClosestPoint(pt, out double t);
                                var plVec = currentEdgeCrv.TangentAt(t);

                                while (holePtXVecs.Count < i)
                                    holePtXVecs.Add(Vector3d.Zero);
                                if (holePtXVecs.Count <= i)
                                    holePtXVecs.Add(plVec);
                                else
                                    holePtXVecs[i] = plVec;
                            }
                            doc.Objects.Delete(new ObjRef(ptId), true, true);
                            doc.Views.Redraw();
                            UpdateConduit();
                        }
                        break;
                    default:
                        break;
                }
                UpdateConduit();
            }
        }

        /// <summary>
        /// Single-option loop for the circle radius. The preview is refreshed only when the radius
        /// is edited.
        /// </summary>
        private void getCircleDims()
        {
            while (true)
            {
                var go = new GetOption();
                go.SetCommandPrompt("Enter Circle Dimensions..");
                go.AcceptNothing(true);
                go.AddOption("Radius", Properties.Settings.Default.lighteningHoleCircleRadius.ToString());

                var getRes = go.Get();
                if (getRes != GetResult.Option)
                    break;

                switch (go.OptionIndex())
                {
                    case 1:
                        var list2 = Properties.Settings.Default.lighteningHoleCircleRadius;
                        RhinoGet.GetNumber("Radius", true, ref list2);
                        Properties.Settings.Default.lighteningHoleCircleRadius = list2; Properties.Settings.Default.Save();

                        UpdateConduit();
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Repeats the selection prompt until the chosen parts all have database origins. Option
        /// clicks only change and save settings, then show the prompt again with the new values. A
        /// failed lookup clears the selection and asks again. Any other result, such as cancel,
        /// throws to end the command.
        /// </summary>
        internal void getPartBreps()
        {
            while (true)
            {
                var go = new GetObject();
                go.SetCommandPrompt("Select part(s)");
                go.GeometryFilter = ObjectType.Brep;
                go.AcceptNothing(false);
                go.AddOption("Type", Properties.Settings.Default.lighteningHoleType, false);
                go.AddOption("AutoFlatbar", Properties.Settings.Default.lighteningHoleAutoFB, false);

                // Requires at least one object, with no upper limit.
                var res = go.GetMultiple(1, 0);

                if (res == GetResult.Object)
                {
                    partRefs = go.Objects();
                    partSrfBreps = getDefineSurfaceBreps();
                    if (partSrfBreps==null)
                    {
                        doc.Objects.UnselectAll();
                        doc.Views.Redraw();
                        continue;
                    }
                    getPartIds();

                    break;
                }
                else if (res == GetResult.Option)
                {
                    switch (go.OptionIndex())
                    {
                        case 1:
                            // Cycles through Circle, FullRadius, CornerRadius and CustomCurve,
                            // then back to Circle. An unrecognised stored value is left unchanged.
                            if (Properties.Settings.Default.lighteningHoleType == "Circle")
                                Properties.Settings.Default.lighteningHoleType = "FullRadius";
                            else if (Properties.Settings.Default.lighteningHoleType == "FullRadius")
                                Properties.Settings.Default.lighteningHoleType = "CornerRadius";
                            else if (Properties.Settings.Default.lighteningHoleType == "CornerRadius")
                                Properties.Settings.Default.lighteningHoleType = "CustomCurve";
                            else if (Properties.Settings.Default.lighteningHoleType == "CustomCurve")
                                Properties.Settings.Default.lighteningHoleType = "Circle";

                            Properties.Settings.Default.Save();
                            break;
                        case 2:
                            if (Properties.Settings.Default.lighteningHoleAutoFB == "Yes")
                                Properties.Settings.Default.lighteningHoleAutoFB = "No";
                            else
                                Properties.Settings.Default.lighteningHoleAutoFB = "Yes";

                            Properties.Settings.Default.Save();
                            break;
                        default: break;
                    }
                }
                else
                    throw new Exception();
            }
        }

        /// <summary>
        /// Collects the PartID values in the order of partSrfBreps' keys. Each key's object has
        /// already been checked to carry a PartID.
        /// </summary>
        private void getPartIds()
        {
            partIds = new List<string>();
            foreach (var partRef in partSrfBreps.Keys)
                partIds.Add(partRef.Object().Attributes.GetUserString("PartID"));
        }

        /// <summary>
        /// Builds the reference-to-origin map inside one database context. Objects with PartType
        /// Curve get a surface built from stored curves; all others get a stored surface. The first
        /// part without a PartID or without a database record makes the whole call return null, and
        /// parts already loaded are discarded.
        /// </summary>
        private Dictionary<ObjRef, Brep> getDefineSurfaceBreps()
        {
            var projId = Properties.Settings.Default.activeProjectId;
            Dictionary<ObjRef, Brep> srfBreps = new Dictionary<ObjRef, Brep>();
            using (var db = new steelerEntities())
            {
                foreach (var partRef in partRefs)
                {
                    var obj = partRef.Object();
                    var partId = obj.Attributes.GetUserString("PartID");
                    var partType = obj.Attributes.GetUserString("PartType");
                    if (partId == null)
                    {
                        csLogger.showMB("Please select only defined part(s)!");
                        return null;
                    }

                    Brep originBrep;
                    if (partType=="Curve")
                        originBrep = getCrvOriginSrf(partId, projId, db);
                    else
                        originBrep = getSrfBrepOrigin(partId, projId, db);
                    if (originBrep == null)
                    {
                        csLogger.showMB($"Failed to find part '{partId}' from project '{Properties.Settings.Default.activeproject}' in the database!");
                        return null;
                    }

                    srfBreps.Add(partRef, originBrep);
                }
            }
            return srfBreps;
        }

        /// <summary>
        /// The stored bytes may hold a single Brep or a Brep array. In the array case the first
        /// element is used, and the bytes are deserialized a second time for that check.
        /// </summary>
        private Brep getSrfBrepOrigin(string partId, int projId, steelerEntities db)
        {
            var surf = db.SurfaceTable.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);
            if (surf == null)
                return null;
            Brep originBrep = csMethods.DeserializeFromBytes(surf.SurfaceData) as Brep;
            if (originBrep == null)
                originBrep = (csMethods.DeserializeFromBytes(surf.SurfaceData) as Brep[])[0];
            return originBrep;
        }

        /// <summary>
        /// Rebuilds a planar origin from the stored outline curve plus every cutout curve of the
        /// same part and project. All of them go together to Brep.CreatePlanarBreps at tolerance
        /// 0.1, and only the first resulting brep is kept.
        /// </summary>
        private Brep getCrvOriginSrf(string partId, int projId, steelerEntities db)
        {
            var curveData = db.CurveTable.FirstOrDefault(r => r.PartID == partId & r.ProjectID == projId);
            if (curveData == null)
                return null;

            var cutoutData = db.CutoutTable.Where(r => r.PartID == partId & r.ProjectID == projId).ToList();

            var crv = csMethods.DeserializeFromBytes(curveData.CurveData) as Curve;
            var crvs = cutoutData.Select(r => csMethods.DeserializeFromBytes(r.CutoutData) as Curve).ToList();
            crvs.Add(crv);

            var brep = Brep.CreatePlanarBreps(crvs, 0.1)[0];


            return brep;
        }

        /// <summary>
        /// Collects hole centres until the user presses Enter or cancels. Each pick is shown as a
        /// red point object, and all those points are deleted afterwards, so only holePts keeps the
        /// positions. CustomCurve skips this step because its cutters come from curves.
        /// </summary>
        internal void getHolePoints()
        {
            if (Properties.Settings.Default.lighteningHoleType == "CustomCurve")
                return;

            var addedPtIds = new List<Guid>();
            // Reset on every call, so a new run starts with no holes.
            holePts = new List<Point3d>();

            while (true)
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt("Select Hole Point(s)");
                gp.AcceptNothing(true);

                var gpRes = gp.Get();
                if (gpRes != GetResult.Point)
                {
                    break;
                }
                var pt = gp.Point();
                addedPtIds.Add(doc.Objects.AddPoint(pt, new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Red }));
                doc.Views.Redraw();
                holePts.Add(pt);
            }

            foreach (var ptId in addedPtIds)
                doc.Objects.Delete(new ObjRef(ptId), true, true);

            doc.Views.Redraw();
        }

        /// <summary>
        /// Rebuilds the cutters from the final settings and applies them. The refreshed cutterBreps
        /// field is what autoDefineFBs reads later.
        /// </summary>
        internal void cutHolesInParts()
        {
            cutterBreps = getCutterBreps();
            applyCuttersToParts(cutterBreps);
        }

        /// <summary>
        /// For each part, every cutter is tried in turn on the current brep. The edited brep is
        /// then saved for the part looked up by its PartID.
        /// </summary>
        private void applyCuttersToParts(List<Brep> cutterBreps)
        {
            foreach (var srfBrepPair in partSrfBreps)
            {
                var originBrep = srfBrepPair.Value;
                foreach (var cutter in cutterBreps)
                {
                    var newBs = originBrep.Split(cutter, 0.1);
                    // Zero or one piece means the cutter missed this part. Otherwise the
                    // largest-area piece is kept. Example: a plate split by a round cutter gives
                    // the plate with a hole and a small disc; the disc has less area and is
                    // dropped.
                    if (newBs.Count() == 0 || newBs.Count() == 1)
                        continue;
                    originBrep = newBs.OrderByDescending(r => r.GetArea()).FirstOrDefault();
                }

                var part=repoPart.getObject(srfBrepPair.Key.Object().Attributes.GetUserString("PartID"));
                csPartNameHandler.CleanCustomNameIfCommon(ref part);
                csPartHandler.updatePartGeometriesInDatabase(originBrep, ref part);
            }
        }

        /// <summary>
        /// Builds one cutter per hole point from a single default cutter made at the world origin.
        /// Each copy is mapped from World XY onto a plane at the hole point. That plane's normal is
        /// the normal of the nearest origin brep's first face at that point.
        /// </summary>
        private List<Brep> getCutterBreps()
        {
            if (Properties.Settings.Default.lighteningHoleType == "CustomCurve")
                return getCustomCurveCutterBrep();

            List<Brep> cutterBreps = new List<Brep>();

            var defaultCutter = getDefaultCutterBrep();

            for (int i = 0; i < holePts.Count; i++)
            {
                var closestBrep = partSrfBreps.Values.OrderBy(r => r.ClosestPoint(holePts[i]).DistanceTo(holePts[i])).First();
                closestBrep.Faces[0].ClosestPoint(holePts[i], out double u, out double v);

                var dupCutter = defaultCutter.DuplicateBrep();
                var cutterNormalVec = closestBrep.Faces[0].NormalAt(u, v);
                var plane = new Plane(holePts[i], cutterNormalVec);

                // If an alignment exists, the plane uses it as the x-axis and the same vector
                // turned 90 degrees about the normal as the y-axis. When holePtXVecs has no entry
                // for i, the indexer throws, the empty catch swallows it, and the normal-only
                // plane stays.
                try
                {
                    var xVec = new Vector3d(holePtXVecs[i]);
                    var cutterXVec = new Vector3d(holePtXVecs[i]);
                    cutterXVec.Rotate(Math.PI / 2, cutterNormalVec);
                    if (!xVec.IsZero)
                        plane = new Plane(holePts[i], xVec, cutterXVec);
                }
                catch { }

                dupCutter.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
                cutterBreps.Add(dupCutter);
            }

            return cutterBreps;
        }

        /// <summary>
        /// For each closed curve, finds the origin brep nearest to the curve's bounding-box centre.
        /// The curve is then swept along a 200-unit line through the face point, 100 units each way
        /// along the face normal.
        /// </summary>
        private List<Brep> getCustomCurveCutterBrep()
        {
            var breps = new List<Brep>();
            if (customCrvs == null)
                return breps;
            foreach (var crv in customCrvs)
            {
                var customCrvCenter=crv.GetBoundingBox(true).Center;
                var closestBrep =partSrfBreps.OrderBy(r => r.Value.ClosestPoint(customCrvCenter).DistanceTo(customCrvCenter)).First().Value;
                closestBrep.Faces[0].ClosestPoint(customCrvCenter, out double u, out double v);
                var cutterNormalVec = closestBrep.Faces[0].NormalAt(u, v);
                
                var ln1= new Line(closestBrep.Faces[0].PointAt( u, v),cutterNormalVec, 100);
                var ln2 = new Line(closestBrep.Faces[0].PointAt(u, v), -cutterNormalVec, 100);
                // Both lines start at the same face point, so joining them gives one straight rail
                // from end to end.
                var swCrv=Curve.JoinCurves(new Curve[] { ln1.ToNurbsCurve(), ln2.ToNurbsCurve() }, 0.1)[0];
                breps.Add(Brep.CreateFromSweep(swCrv, crv, true, 0.1)[0]);
            }

            return breps;
        }

        /// <summary>
        /// The rail is a circle in the world ZX plane about the origin, and the profile lies in
        /// world XY with x running from zero outward. The closed sweep therefore carries the
        /// profile around the world Y axis, and its section in XY is the profile mirrored across Y.
        /// Only the first brep from the sweep is returned.
        /// </summary>
        private Brep getDefaultCutterBrep()
        {
            Curve origCrv, cutterCrv;
            (origCrv, cutterCrv) = getSweepProfile();
            var cutterBreps=Brep.CreateFromSweep(cutterCrv, origCrv, true, 0.1);

            return cutterBreps[0];
        }

        private (Curve,Curve) getSweepProfile()
        {
            switch (Properties.Settings.Default.lighteningHoleType)
            {
                case "Circle": return getCircleSweepCurve();
                case "FullRadius": return getFullRadSweepCurve();
                case "CornerRadius": return getCornerRadSweepCurve();
                default:return (null, null);
            }
        }

        /// <summary>
        /// Draws the right half of a rounded rectangle: top straight, corner arc, side, corner arc,
        /// bottom straight, from x = 0 outward. Width and height first lose two radii to give the
        /// straight lengths. Example with radius 10, width 100, height 60 before ToMM: the top line
        /// runs from (0,30) to (40,30), an arc goes to (50,20), the side goes down to (50,-20), an
        /// arc goes to (40,-30), and the bottom line returns to (0,-30). The rail radius is 50.
        /// </summary>
        private (Curve,Curve) getCornerRadSweepCurve()
        {
            var rad = Properties.Settings.Default.lighteningHoleCornerRadRadius;
            var width = Properties.Settings.Default.lighteningHoleCornerRadWidth - 2 * rad;
            var height = Properties.Settings.Default.lighteningHoleCornerRadHeight - 2 * rad;

            rad = rad.ToMM();
            width = width.ToMM();
            height = height.ToMM();

            var crvA = new Line(new Point3d(0, height / 2 + rad, 0), new Point3d(width / 2, height / 2 + rad, 0)).ToNurbsCurve();
            var crvB = new Arc(new Point3d(width / 2, height / 2 + rad, 0), new Point3d(width / 2, height / 2, 0) + new Point3d(rad / Math.Sqrt(2), rad / Math.Sqrt(2), 0), new Point3d(width / 2 + rad, height / 2, 0)).ToNurbsCurve();
            var crvC = new Line(new Point3d(width / 2 + rad, height / 2, 0), new Point3d(width / 2 + rad, -height / 2, 0)).ToNurbsCurve();
            var crvD = new Arc(new Point3d(width / 2 + rad, -height / 2, 0), new Point3d(width / 2, -height / 2, 0) + new Point3d(rad / Math.Sqrt(2), -rad / Math.Sqrt(2), 0), new Point3d(width / 2, -height / 2 - rad, 0)).ToNurbsCurve();
            var crvE = new Line(new Point3d(0, -height / 2 - rad, 0), new Point3d(width / 2, -height / 2 - rad, 0)).ToNurbsCurve();

            var crv = Curve.JoinCurves(new Curve[] { crvA, crvB, crvC, crvD, crvE }, 0.1)[0];

            var crvCutter = new Circle(Plane.WorldZX, Point3d.Origin, width / 2 + rad).ToNurbsCurve();

            return (crv,crvCutter);
        }
        /// <summary>
        /// Draws the right half of a slot: a top line, a half-circle end and a bottom line. The
        /// radius is half the width for HalfWidth, or the stored radius for Custom. Example with
        /// Custom radius 20 and width 100: the straights are 60 long, the lines run from x = 0 to
        /// 30 at y = 20 and y = -20, the arc passes through (50,0), and the rail radius is 50.
        /// </summary>
        private (Curve,Curve) getFullRadSweepCurve()
        {
            var rad = Properties.Settings.Default.lighteningHoleFullRadRadiusType == "Custom" ? Properties.Settings.Default.lighteningHoleFullRadRadius : Properties.Settings.Default.lighteningHoleFullRadWidth / 2;
            var width = Properties.Settings.Default.lighteningHoleFullRadWidth - 2 * rad;
            rad = rad.ToMM();
            width = width.ToMM();

            var crvA = new Line(new Point3d(0, rad, 0), new Point3d(width / 2, rad, 0)).ToNurbsCurve();
            var crvB = new Arc(new Point3d(width / 2, rad, 0), new Point3d(width / 2 + rad, 0, 0), new Point3d(width / 2, -rad, 0)).ToNurbsCurve();
            var crvC = new Line(new Point3d(0, -rad, 0), new Point3d(width / 2, -rad, 0)).ToNurbsCurve();

            var crv = Curve.JoinCurves(new Curve[] { crvA, crvB, crvC }, 0.1)[0];

            var crvCutter = new Circle(Plane.WorldZX, Point3d.Origin, width / 2 + rad).ToNurbsCurve();

            return (crv,crvCutter);
        }

        /// <summary>
        /// The profile is a half-circle of the hole radius in XY, and the rail is a full circle of
        /// the same radius in ZX. Both are centred at the origin.
        /// </summary>
        private (Curve, Curve) getCircleSweepCurve()
        {
            var rad = Properties.Settings.Default.lighteningHoleCircleRadius.ToMM();
            var crvArc = new Arc(new Point3d(0, rad, 0), new Point3d(rad, 0, 0), new Point3d(0, -rad, 0)).ToNurbsCurve();
            var crvCirc = new Circle(Plane.WorldZX, Point3d.Origin, rad).ToNurbsCurve();
            return (crvArc, crvCirc);
        }

        /// <summary>
        /// Runs only when AutoFlatbar is Yes. It finds the current part objects and, for each
        /// cutter, picks a part face that the cutter crosses. Those faces are added as temporary
        /// surfaces carrying the part's user strings and passed to
        /// CmdAddFacePlate.createFBFromSrfs. Afterwards their user strings are removed, committed,
        /// and the surfaces are deleted.
        /// </summary>
        internal void autoDefineFBs()
        {
            if (Properties.Settings.Default.lighteningHoleAutoFB == "No")
                return;


            var newPartSolidBrepObjs = getNewPartSolidBrepsObjs();
            var newFBBreps = getFBSrfRefs(newPartSolidBrepObjs, cutterBreps);
            CmdAddFacePlate.createFBFromSrfs(newFBBreps.ToArray(), RhinoDoc.ActiveDoc);

            foreach (var newFB in newFBBreps)
            {
                var obj2 = newFB.Object();
                obj2.Attributes.DeleteAllUserStrings();
                obj2.CommitChanges();

                doc.Objects.Delete(newFB, true, true);
            }
        }

        /// <summary>
        /// For each cutter, scans every face of every part solid. A face counts when its
        /// intersection with the cutter is one closed curve or more than one curve. The last
        /// matching face wins, together with the attributes of its part object. Cutters that match
        /// no face add nothing.
        /// </summary>
        private List<Rhino.DocObjects.ObjRef> getFBSrfRefs(List<(Brep, RhinoObject)> newPartSolidBrepsObjs, List<Brep> cutterBreps)
        {
            var fbSrfRefs = new List<Rhino.DocObjects.ObjRef>();
            foreach (var cutter in cutterBreps)
            {
                var centroid=AreaMassProperties.Compute(cutter).Centroid;
                BrepFace fbFace = null;
                ObjectAttributes fbAtts = null;
                foreach (var pair in newPartSolidBrepsObjs)
                {
                    var newPartSolidBrep = pair.Item1;
                    var newPartSolidBrepObj = pair.Item2;
                    var faces=newPartSolidBrep.Faces;
                    foreach (var face in faces)
                    {
                        var splitterBrep = face.DuplicateFace(true);
                        Intersection.BrepBrep(cutter, splitterBrep, 0.1, out Curve[] intCrvs, out Point3d[] pts);
                        if (intCrvs.Count() == 0)
                            continue;
                        if (intCrvs.Count()>1 || (intCrvs.Count()==1 && intCrvs[0].IsClosed))
                        {
                            fbFace = face;
                            fbAtts = newPartSolidBrepObj.Attributes.Duplicate();
                        }

                    }
                }
                if (fbFace == null)
                    continue;

                // The face is added as its own surface and given a copy of every user string of
                // the owning part object.
                var id=doc.Objects.AddSurface(fbFace);
                var newFB = new ObjRef(id).Object();
                foreach (var key in fbAtts.GetUserStrings().AllKeys)
                    newFB.Attributes.SetUserString(key, fbAtts.GetUserString(key));
                newFB.CommitChanges();
                fbSrfRefs.Add( new ObjRef(id));
            }

            return fbSrfRefs;
        }

        /// <summary>
        /// Looks up each saved PartID in the document with a case-sensitive match. The first
        /// match's geometry, cast to Brep, is paired with that object itself.
        /// </summary>
        private List<(Brep,RhinoObject)> getNewPartSolidBrepsObjs()
        {
            var res = new List<(Brep, RhinoObject)>();
            foreach (var id in partIds)
            {
                res.Add((doc.Objects.FindByUserString("PartID", id, true)[0].Geometry as Brep, 
                    doc.Objects.FindByUserString("PartID", id, true)[0]));
            }
            return res;
        }
    }
}
