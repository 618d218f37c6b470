/*
 * Implements a Rhino command that cuts matching slots into crossing frame and girder breps so the
 * parts interlock. RunCommand takes two selections, rejects stiffener parts, and then handles
 * every frame–girder pair that intersects. For each pair it splits the frame by the girder to
 * isolate the overlap. It halves that overlap with a plane across its longest edge, then sweeps an
 * extended cutter along that edge. The cutter goes to ApplyCutToPart, which updates the stored
 * part record or replaces the document object. The persisted "interlockCutOnlyFrames" setting,
 * toggled from either prompt, decides whether the girder is cut as well.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Handlers;

namespace TalnoLor.View.Commands
{
    /// <summary>
    /// ScriptRunner style lets this command run other Rhino commands through scripts while it
    /// executes.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdInterlock : Command
    {
        /// <summary>
        /// Rhino creates the command object once, so the static Instance points at that single
        /// registered command.
        /// </summary>
        public CmdInterlock() { Instance = this; }

        public static CmdInterlock Instance { get; private set; }

        /// <summary>
        /// This is the name typed at the Rhino command line to start the command.
        /// </summary>
        public override string EnglishName { get { return "nsInterlock"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] frameRefs;

            // A fresh GetObject is built on each pass so that the option label shows the value
            // just toggled; the loop only ends on a selection or a cancel.
            while (true)
            {
                GetObject go1 = new GetObject();
                go1.SetCommandPrompt("Select frame parts");
                go1.AddOption("CutOnlyFrames", Properties.Settings.Default.interlockCutOnlyFrames); // 1
                go1.GeometryFilter = ObjectType.Brep;

                // At least one brep is required and there is no upper limit.
                GetResult res1 = go1.GetMultiple(1, 0);

                if (res1 == GetResult.Object)
                {
                    frameRefs = go1.Objects();
                    break;
                }
                else if (res1 == GetResult.Option) // Cut only frames changed.
                {
                    // Any stored value other than "Yes" becomes "Yes". Saving at once keeps the
                    // choice for later runs.
                    if (Properties.Settings.Default.interlockCutOnlyFrames == "Yes")
                        Properties.Settings.Default.interlockCutOnlyFrames = "No";
                    else
                        Properties.Settings.Default.interlockCutOnlyFrames = "Yes";
                    Properties.Settings.Default.Save();
                }
                else
                {
                    // Escape or any other non-object result ends the command before anything is
                    // modified.
                    return Rhino.Commands.Result.Cancel;
                }
            }

            // Clearing the selection stops the frames from being taken as preselected objects by
            // the girder prompt.
            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            ObjRef[] girderRefs;

            while (true)
            {
                GetObject go2 = new GetObject();
                go2.SetCommandPrompt("Select girder parts");
                go2.AddOption("CutOnlyFrames", Properties.Settings.Default.interlockCutOnlyFrames); // 1
                go2.GeometryFilter = ObjectType.Brep;

                GetResult res2 = go2.GetMultiple(1, 0);
                if (res2 == GetResult.Object)
                {
                    girderRefs = go2.Objects();
                    break;
                }
                else if (res2 == GetResult.Option) // Cut only frames changed.
                {
                    if (Properties.Settings.Default.interlockCutOnlyFrames == "Yes")
                        Properties.Settings.Default.interlockCutOnlyFrames = "No";
                    else
                        Properties.Settings.Default.interlockCutOnlyFrames = "Yes";
                    Properties.Settings.Default.Save();
                }
                else
                {
                    return Rhino.Commands.Result.Cancel;
                }
            }
            string str;
            // The check fails as soon as any chosen object has a non-blank StiffenerID user
            // string.
            bool isValid = PartsAreValid(frameRefs, girderRefs, out str);
            if (!isValid)
            {
                csLogger.showMB(str);
                return Rhino.Commands.Result.Failure;
            }

            // Maps each selected object id to its PartID user string, which is null for parts that
            // have none.
            var dict = frameRefs.Concat(girderRefs).ToDictionary(r => r.ObjectId, r => r.Object().Attributes.GetUserString("PartID"));

            foreach (var frameRef in frameRefs)
            {
                foreach (var girderRef in girderRefs)
                {
                    // Get Breps.
                    var girderID = dict[girderRef.ObjectId];
                    var frameID = dict[frameRef.ObjectId];

                    // With a PartID, the geometry comes from the first brep in the document
                    // carrying that PartID, which need not be the selected object. Without one, it
                    // comes from the selected object itself.
                    Brep brepFrame = frameID == null ? new ObjRef(frameRef.ObjectId).Object().Geometry as Rhino.Geometry.Brep : doc.Objects.FindByUserString("PartID", frameID, true).First(r => r.Geometry is Rhino.Geometry.Brep).Geometry as Rhino.Geometry.Brep;
                    Brep brepGirder = girderID == null ? new ObjRef(girderRef.ObjectId).Object().Geometry as Rhino.Geometry.Brep : doc.Objects.FindByUserString("PartID", girderID, true).First(r => r.Geometry is Rhino.Geometry.Brep).Geometry as Rhino.Geometry.Brep;

                    Curve[] curves; Point3d[] points;
                    // Pairs whose intersection gives only points or nothing are skipped.
                    Rhino.Geometry.Intersect.Intersection.BrepBrep(brepFrame, brepGirder, 0.1, out curves, out points);
                    if (curves.Length == 0)
                        continue;

                    var cutBreps = Rhino.Geometry.Brep.CreateBooleanSplit(brepFrame, brepGirder, 0.01).Where(r => r.IsValid);
                    if (!cutBreps.Any())
                        continue;

                    // Ordering by descending total edge length and taking Last picks the smallest
                    // piece. For pieces of 900, 400 and 120, the 120 piece is the overlap used as
                    // cutBrep.
                    var cutBrep = cutBreps.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).Last().Item1; // Brep cut with the shortest perimeter.
                    // Point3d.Unset tells GetCutBrepParts to place the halving plane at the
                    // midpoint of the longest edge.
                    var splits = GetCutBrepParts(cutBrep, brepFrame, Point3d.Unset); // cutBrep * brepFrame.
                    var brepCutGirder = splits.Item1;
                    var brepCutFrame = splits.Item2;

                    // A null girder half means the halving plane did not give two valid pieces.
                    if (brepCutGirder == null)
                        continue;

                    // Extend required for cutter.
                    var extend = GetExtendedCutBrep(cutBrep, brepCutGirder, brepCutFrame, brepFrame, brepGirder); // brepCutGirder + brepGirder.
                    // Item1 is the swept cutter, or null when sweeping failed. Item2 is the
                    // longest edge's midpoint taken before the extension.
                    var brepCutGirderLongestEdge = extend.Item1;
                    var brepCutterCrossPt = extend.Item2;// Handle this for the girder split intersection point.

                    // In frames-only mode the whole extended cutter is applied to the frame and
                    // the girder stays untouched.
                    if (Properties.Settings.Default.interlockCutOnlyFrames == "Yes" && brepCutGirderLongestEdge != null)
                    {
                        ApplyCutToPart(frameRef, frameID, brepFrame, brepCutGirderLongestEdge);
                        continue;
                    }

                    if (brepCutGirderLongestEdge == null)
                    {
                        continue;
                    }

                    // Get smaller cut brep part to get correct orientation.
                    splits = GetCutBrepParts(brepCutGirderLongestEdge, brepFrame, brepCutterCrossPt);
                    brepCutGirder = splits.Item1;
                    brepCutFrame = splits.Item2;

                    if (brepCutGirder == null)
                    {
                        continue;
                    }

                    // The half farther from the frame's edge is cut from the girder, and the
                    // nearer half is cut from the frame.
                    ApplyCutToPart(girderRef, girderID, brepGirder, brepCutGirder);
                    ApplyCutToPart(frameRef, frameID, brepFrame, brepCutFrame);
                }
            }
            doc.Views.Redraw();

            csLogger.log("Done.");
            return Rhino.Commands.Result.Success;
        }

        /// <summary>
        /// Builds the cutter by sweeping the outline of the girder half's far face along the
        /// overlap's longest edge after extending it. It returns the cutter with the edge's
        /// original midpoint, or null and Unset after marking a failure dot.
        /// </summary>
        private (Brep, Point3d) GetExtendedCutBrep(Brep cutBrep, Brep brepCutGirder, Brep brepCutFrame, Brep brepFrame, Brep brepGirder)
        {
            var longestEdgeGirder = GetMidLongestEdge(cutBrep, brepFrame);
            var midLongestGirder = longestEdgeGirder.PointAtNormalizedLength(0.5);
            // The extension is twice the edge length. A 50-unit edge grows by 100 at one end,
            // giving a 150-unit rail.
            var newLength = longestEdgeGirder.GetLength() * 2;

            Point3d refPoint = brepCutFrame.GetBoundingBox(true).Center;
            // The end that gets extended is the one closer to the frame half's bounding-box
            // center.
            if (longestEdgeGirder.PointAtStart.DistanceTo(refPoint) < longestEdgeGirder.PointAtEnd.DistanceTo(refPoint))
                longestEdgeGirder = longestEdgeGirder.Extend(CurveEnd.Start, newLength, CurveExtensionStyle.Line);
            else
                longestEdgeGirder = longestEdgeGirder.Extend(CurveEnd.End, newLength, CurveExtensionStyle.Line);

            // Get second part of cut.

            // Get face of brepCutGirder farthest from the brepCutFrame center.
            var refPoint2 = brepCutFrame.GetBoundingBox(true).Center;
            Dictionary<BrepFace, double> disFaceCenter2 = new Dictionary<BrepFace, double>();
            foreach (var face in brepCutGirder.Faces)
            {
                var cPt = face.DuplicateFace(true).ClosestPoint(refPoint2);
                disFaceCenter2.Add(face, cPt.DistanceTo(refPoint2));
            }
            // The face whose nearest point lies farthest from the frame half's center is taken as
            // the outline profile.
            var nBrep = disFaceCenter2.OrderByDescending(r => r.Value).First().Key.DuplicateFace(true);

            // Only the first joined curve is used, so the face edges are expected to join into one
            // loop.
            var crv = Curve.JoinCurves(nBrep.Edges, 0.1)[0];
            var aPt = crv.GetBoundingBox(true).Center;

            // Sweep.
            SweepOneRail sweep = new SweepOneRail();
            sweep.SweepTolerance = 0.1;

            var crv2 = crv.DuplicateCurve();
            // The copied outline is moved so its crossing with the rail lands on the rail
            // midpoint, which gives the sweep a second profile.
            var x = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv2, longestEdgeGirder, 0.1, 0.1);

            if (!x.Any())
            {
                // A red text dot at the rail midpoint marks the failed pair, and that pair's
                // interlock is skipped.
                RhinoDoc.ActiveDoc.Objects.AddTextDot("Failed to interlock!", longestEdgeGirder.PointAtNormalizedLength(0.5), new Rhino.DocObjects.ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red });
                return (null, Point3d.Unset);
            }

            crv2.Translate(longestEdgeGirder.PointAtNormalizedLength(0.5) - x[0].PointA);

            var brepL = sweep.PerformSweep(longestEdgeGirder, new[] { crv, crv2 })[0];
            // Redraw is turned off while the border command runs and turned back on afterwards.
            RhinoDoc.ActiveDoc.Views.EnableRedraw(false, false, false);
            var borders = csUnrollHandler.UseDupBorderCmd(brepL);
            RhinoDoc.ActiveDoc.Views.EnableRedraw(true, true, true);

            List<Brep> breps2 = new List<Brep>();

            // For each border, the first segment is lofted with the first segment that does not
            // touch it, giving a patch across that end. Reversing the segment aligns the
            // directions before lofting.
            var c1s = borders[0].DuplicateSegments().ToList();
            for (int i = 1; i < c1s.Count; i++)
            {
                var intersect1 = Rhino.Geometry.Intersect.Intersection.CurveCurve(c1s[0], c1s[i], 0.1, 0.1);
                if (intersect1.Count() == 0)
                {
                    c1s[0].Reverse();
                    var b1 = Brep.CreateFromLoft(new[] { c1s[0], c1s[i] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];
                    breps2.Add(b1);
                    break;
                }
            }
            var c2s = borders[1].DuplicateSegments().ToList();
            for (int i = 1; i < c2s.Count; i++)
            {
                var intersect2 = Rhino.Geometry.Intersect.Intersection.CurveCurve(c2s[0], c2s[i], 0.1, 0.1);
                if (intersect2.Count() == 0)
                {
                    c2s[0].Reverse();
                    var b1 = Brep.CreateFromLoft(new[] { c2s[0], c2s[i] }, Point3d.Unset, Point3d.Unset, LoftType.Straight, false)[0];
                    breps2.Add(b1);
                    break;
                }
            }
            breps2.Add(brepL);
            // The sweep and patches are joined and any remaining planar holes are capped. If
            // capping returns null, the uncapped join is kept.
            var b2 = Brep.JoinBreps(breps2, 0.1)[0];
            b2 = b2.CapPlanarHoles(0.1) ?? b2;

            // These steps scale the cutter by 1.02 about the outline center aPt. A point 100 units
            // from aPt ends up 102 units away.
            var cenPt = Point3d.Origin - aPt;
            b2.Translate(cenPt);
            b2.Scale(1.02);
            b2.Translate(-cenPt);

            return (b2, midLongestGirder);
        }

        /// <summary>
        /// Cuts cutBrep with a large plane perpendicular to its longest edge at the point nearest
        /// midPt. It returns the girder half and the frame half.
        /// </summary>
        private (Brep, Brep) GetCutBrepParts(Brep cutBrep, Brep brepFrame, Point3d midPt)
        {
            // Using mid long girder edge.
            var longestEdge = GetMidLongestEdge(cutBrep, brepFrame);
            if(midPt == Point3d.Unset)
                midPt = longestEdge.PointAtNormalizedLength(0.5);
            double tm;
            // A supplied midPt may lie off the edge, so its parameter comes from the closest
            // point.
            longestEdge.ClosestPoint(midPt, out tm);
            Plane midPln; longestEdge.PerpendicularFrameAt(tm, out midPln);

            Brep midCutter = GetMidCutterBrep(midPln);
            return ApplyMidCutterToCutBrep(cutBrep, midCutter, brepFrame, longestEdge, midPt);
        }

        /// <summary>
        /// Finds the longest cutBrep edge that crosses a plane through cutBrep's center. The
        /// plane's normal points at the frame face ranked third by distance, or at the farthest
        /// face if the frame has fewer than three.
        /// </summary>
        private Curve GetMidLongestEdge(Brep cutBrep, Brep brepFrame)
        {
            Point3d refPnt = cutBrep.GetBoundingBox(true).Center;

            // Get closest frame faces.
            List<(BrepFace, double)> disFaceCenter = new List<(BrepFace, double)>();
            foreach (var face in brepFrame.Faces)
            {
                var nBrep = face.DuplicateFace(true);
                var cPt = nBrep.ClosestPoint(refPnt);
                disFaceCenter.Add((face, cPt.DistanceTo(refPnt)));
            }
            var d3 = disFaceCenter.OrderBy(r => r.Item2).Take(3).Last();

            // Closest point to refPnt on the third closest face.
            var refCrvPnt = d3.Item1.DuplicateFace(true).ClosestPoint(refPnt);

            // Plane.
            Plane pln = new Plane(refPnt, refCrvPnt - refPnt);

            // Intersect all edges with the plane to get the longest one.
            List<Curve> crvs = new List<Curve>();
            var cutBreps = cutBrep.Edges.ToList().OrderByDescending(r => r.GetLength());
            foreach (var leCut in cutBreps)
            {
                var leInt = Rhino.Geometry.Intersect.Intersection.CurvePlane(leCut, pln, 0.1);
                // A null intersection result is treated the same as no crossing.
                if (leInt == null)
                    continue;
                if (leInt.Count > 0)
                    crvs.Add(leCut);
            }

            // First() requires that at least one edge crosses the plane.
            var longestEdge = crvs.OrderByDescending(r => r.GetLength()).First();

            return longestEdge;
        }

        /// <summary>
        /// Only a non-blank StiffenerID marks a part as unusable. Blank or whitespace values pass
        /// the check.
        /// </summary>
        private bool PartsAreValid(ObjRef[] frameRefs, ObjRef[] girderRefs, out string msg)
        {
            var con = frameRefs.Concat(girderRefs).FirstOrDefault(r => !string.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("StiffenerID")));
            if (con != null)
            {
                msg = "Stiffeners or faceplates can not be used for interlock!";
                return false;
            }

            msg = "";
            return true;
        }

        /// <summary>
        /// Parts without a PartID are split directly in the document. Otherwise the stored surface
        /// brep is reloaded and split, the piece with the longest total edge length is kept, and
        /// the result is written back to the part record.
        /// </summary>
        private void ApplyCutToPart(ObjRef partRef, string partID, Brep partBrep, Brep cutterBrep)
        {
            if (partID == null)
            {
                ApplyCutToNotDefinedPart(partRef, partBrep, cutterBrep);
                return;
            }

            var pbhPart = DataAccessLayer.repoPart.getObject(partID);
            partBrep = pbhPart.surfaceBrep.DuplicateBrep();
            var splitBreps = partBrep.Split(cutterBrep, 0.1);
            // A split that returns no pieces or a single piece means the cutter missed, so the
            // part is left unchanged.
            if (splitBreps.Count() == 0 || splitBreps.Count() == 1)
                return;

            partBrep = splitBreps.OrderByDescending(r => r.Edges.Sum(e => e.GetLength())).FirstOrDefault();
            csPartNameHandler.CleanCustomNameIfCommon(ref pbhPart);
            csPartHandler.updatePartGeometriesInDatabase(partBrep, ref pbhPart);
        }

        /// <summary>
        /// Replaces the document object with its largest boolean-split piece. Any failure,
        /// including an empty split, places a red dot at the cutter center instead, and errors from
        /// that dot are ignored.
        /// </summary>
        private void ApplyCutToNotDefinedPart(ObjRef partRef, Brep partBrep, Brep cutterBrep)
        {
            try
            {
                var ro = partRef.Object();

                var splitBreps = Rhino.Geometry.Brep.CreateBooleanSplit(partBrep, cutterBrep, 0.1).Where(r => r.IsValid);
                var splitedLarger = splitBreps.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).First().r;
                RhinoDoc.ActiveDoc.Objects.Replace(partRef.ObjectId, splitedLarger);
            }
            catch
            {
                try
                {
                    RhinoDoc.ActiveDoc.Objects.AddTextDot("Failed to interlock!", cutterBrep.GetBoundingBox(true).Center, new Rhino.DocObjects.ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red });
                }
                catch { }
            }
        }

        /// <summary>
        /// Keeps the two valid split pieces with the greatest total edge length. It then orders
        /// them by which piece lies farther from the frame edge nearest to longestEdge.
        /// </summary>
        private (Brep, Brep) ApplyMidCutterToCutBrep(Brep cutBrep, Brep midCutter, Brep brepFrame, Curve longestEdge, Point3d midPt)
        {
            // Get brep cross section for girder.
            var splits = Brep.CreateBooleanSplit(cutBrep, midCutter, 0.1).Where(r => r.IsValid).Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).Take(2).Select(r => r.Item1).ToList();

            if (splits.Count < 2)
                return (null, null);

            List<(Point3d, double)> closestPoints = new List<(Point3d, double)>();

            // Find the frame edge point closest to the longest edge.
            foreach (var crv in brepFrame.Edges.ToList())
            {
                double t1;
                crv.ClosestPoint(midPt, out t1);
                double t2; longestEdge.ClosestPoint(crv.PointAt(t1), out t2);
                crv.ClosestPoint(longestEdge.PointAt(t2), out t1);
                closestPoints.Add((crv.PointAt(t1), crv.PointAt(t1).DistanceTo(longestEdge.PointAt(t2))));
            }

            var eCrvPt = closestPoints.OrderBy(r => r.Item2).First().Item1;
            // The piece whose center is farther from that frame point comes first, for the girder
            // cut. The nearer piece comes second, for the frame cut.
            if (splits[0].GetBoundingBox(true).Center.DistanceTo(eCrvPt) > splits[1].GetBoundingBox(true).Center.DistanceTo(eCrvPt))
                return (splits[0], splits[1]);
            return (splits[1], splits[0]);
        }

        /// <summary>
        /// A 10000 by 10000 square centred on the world origin is mapped onto midPln, so it reaches
        /// 5000 units from the plane origin in each direction.
        /// </summary>
        private Brep GetMidCutterBrep(Plane midPln)
        {
            var b1 = Brep.CreatePlanarBreps(new Polyline(new[] { new Point3d(-5000, -5000, 0), new Point3d(-5000, 5000, 0), new Point3d(5000, 5000, 0), new Point3d(5000, -5000, 0), new Point3d(-5000, -5000, 0) }).ToNurbsCurve(), 0.1)[0];
            b1.Transform(Transform.PlaneToPlane(Plane.WorldXY, midPln));
            return b1;
        }
    }
}
