/*
 * Asks the user for two polysurfaces that carry a "PartID" user string, loads their part records
 * from repoPart, and trims each part against the other. AutoTrim keeps the faces of each part's
 * document polysurface that do not touch its boundary curve, intersects those face sets, and joins
 * the result into one curve. It extends that curve, pulls it onto each part's base brep, and
 * passes the pulled curve and two boundary points to csPartHandler.trimPart. At each failing step
 * it shows a message and returns before any part is trimmed.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.View.Commands
{
    /// <summary>
    /// Rhino requires the ScriptRunner style for commands that run other commands through
    /// scripting.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdAutoTrim : Command
    {
        public CmdAutoTrim()
        {
            // Rhino constructs the command once, and the constructor stores that object for static
            // access.
            Instance = this;
        }

        ///<summary>The only instance of the CmdAutoTrim command.</summary>
        public static CmdAutoTrim Instance { get; private set; }

        public override string EnglishName => "nsAutoTrim";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var go = new GetObject();
            go.SetCommandPrompt("Select 2 defined parts");
            go.AcceptNothing(false);
            go.GeometryFilter = Rhino.DocObjects.ObjectType.PolysrfFilter;
            // GetMultiple(2, 2) accepts exactly two objects, and any other outcome, such as
            // Escape, ends the command as Cancel.
            var res = go.GetMultiple(2, 2);
            if (res != GetResult.Object) { return Result.Cancel; }
            var rfs = go.Objects();
            // The "PartID" user string links a document object to its part record in the database.
            var firstPartId = rfs[0].Object().Attributes.GetUserString("PartID");
            var secondPartId = rfs[1].Object().Attributes.GetUserString("PartID");
            // Both objects must carry a non-blank PartID, because an object without one has no
            // record to trim.
            if (firstPartId == null || secondPartId == null || string.IsNullOrWhiteSpace(firstPartId) || string.IsNullOrWhiteSpace(secondPartId))
            {
                csLogger.showMB("Please select 2 defined parts!");
                return Result.Failure;
            }
            var firstPart = repoPart.getObject(firstPartId);
            var secondPart = repoPart.getObject(secondPartId);

            // AutoTrim reports its own failures by message box, so this method still logs "Done."
            // and returns Success after a failed trim.
            AutoTrim(doc, firstPart, secondPart);

            doc.Views.Redraw();
            csLogger.log("Done.");
            return Result.Success;
        }

        void AutoTrim(RhinoDoc doc, csPart part1, csPart part2)
        {

            // When no stored boundary curve exists, the base brep's borders are duplicated and the
            // longest one is used. For a plate with one hole, that is the outer border, not the
            // hole.
            var curve1 = part1.originBCrv;
            if (part1.originBCrv == null)
            {
                var origBordCs = csUnrollHandler.UseDupBorderCmd(part1.originBrep);
                curve1 = origBordCs.OrderByDescending(r => r.GetLength()).First();
            }
            var curve2 = part2.originBCrv;
            if (part2.originBCrv == null)
            {
                var origBordCs = csUnrollHandler.UseDupBorderCmd(part2.originBrep);
                curve2 = origBordCs.OrderByDescending(r => r.GetLength()).First();
            }
            // Without a stored base brep, one is built as a planar brep from originBCrv at
            // tolerance 0.1, and the first result is taken.
            var brep1 = part1.originBrep == null ? Brep.CreatePlanarBreps(part1.originBCrv, 0.1)[0] : part1.originBrep;
            var brep2 = part2.originBrep == null ? Brep.CreatePlanarBreps(part2.originBCrv, 0.1)[0] : part2.originBrep;
            // The search is case-sensitive on the PartID value, and First throws if no object with
            // that PartID has Brep geometry.
            var part1actBrep = doc.Objects.FindByUserString("PartID", part1.partId, true).First(r => r.Geometry is Brep).Geometry as Brep;
            var part2actBrep = doc.Objects.FindByUserString("PartID", part2.partId, true).First(r => r.Geometry is Brep).Geometry as Brep;

            // Inner faces are the faces whose intersection with the boundary curve, at tolerance
            // 0.1, yields neither curves nor points. Any face that meets the border is left out.
            var part1Inner = new List<BrepFace>();
            foreach (var bf in part1actBrep.Faces)
            {
                var faceCurves = new Curve[] { };
                var facePts = new Point3d[] { };

                Intersection.CurveBrepFace(curve1, bf, 0.1, out faceCurves, out facePts);

                if (faceCurves.Count() != 0 || facePts.Count() != 0)
                    continue;

                part1Inner.Add(bf);
            }

            var part2Inner = new List<BrepFace>();
            foreach (var bf in part2actBrep.Faces)
            {
                var faceCurves = new Curve[] { };
                var facePts = new Point3d[] { };

                Intersection.CurveBrepFace(curve2, bf, 0.1, out faceCurves, out facePts);

                if (faceCurves.Count() != 0 || facePts.Count() != 0)
                    continue;

                part2Inner.Add(bf);
            }

            // DuplicateFace(true) copies each face with its trims as a separate brep before
            // joining. Only the first joined piece is kept, and the result is null when the join
            // returns nothing.
            var joinedpart1Inner = Brep.JoinBreps(part1Inner.Select(r => r.DuplicateFace(true)), 0.1)?.FirstOrDefault();
            var joinedpart2Inner = Brep.JoinBreps(part2Inner.Select(r => r.DuplicateFace(true)), 0.1)?.FirstOrDefault();
            if (joinedpart1Inner == null || joinedpart2Inner == null)
            {
                csLogger.showMB("Failed to find inner faces of parts!");
                return;
            }

            Curve[] curves;
            Point3d[] pts;

            // The two inner-face sets are intersected first. If that gives no curves, part 1's
            // inner faces are tried against part 2's base brep, and then part 1's base brep
            // against part 2's inner faces. The first attempt that gives curves is used.
            Intersection.BrepBrep(joinedpart1Inner, joinedpart2Inner, 0.1, out curves, out pts);
            if (curves.Count() == 0)
            {
                Intersection.BrepBrep(joinedpart1Inner, brep2, 0.1, out curves, out pts);
                if (curves.Count() == 0)
                {
                    Intersection.BrepBrep(brep1, joinedpart2Inner, 0.1, out curves, out pts);
                }
                if (curves.Count() == 0)
                {
                    csLogger.showMB("Offset curves has no intersection!");
                    return;
                }
            }

            // The segments must join into exactly one curve. Two or more pieces mean the two parts
            // meet along separate paths.
            curves = Curve.JoinCurves(curves, 0.1);

            if (curves.Count() != 1)
            {
                csLogger.showMB("Intersection has discontinuity!");
                return;
            }

            // A smooth extension of 20 model units is added at each end, and only this extended
            // copy is pulled onto the breps.
            var intersectionCurve = curves[0].Extend(CurveEnd.Start, 20, CurveExtensionStyle.Smooth);
            intersectionCurve = intersectionCurve.Extend(CurveEnd.End, 20, CurveExtensionStyle.Smooth);

            var pullCurvesFromPart1 = new List<Curve>();
            // The curve is pulled onto every face of the base brep and the pieces are joined. Each
            // part must end up with exactly one pulled curve.
            foreach (var bf in brep1.Faces)
            {
                pullCurvesFromPart1.AddRange(Curve.PullToBrepFace(intersectionCurve, bf, 0.1));
            }

            var pullCurvesFromPart2 = new List<Curve>();
            foreach (var bf in brep2.Faces)
            {
                pullCurvesFromPart2.AddRange(Curve.PullToBrepFace(intersectionCurve, bf, 0.1));
            }

            var joinedpart1Curves = Curve.JoinCurves(pullCurvesFromPart1, 0.1);
            var joinedpart2Curves = Curve.JoinCurves(pullCurvesFromPart2, 0.1);

            if (joinedpart1Curves.Count() != 1 || joinedpart2Curves.Count() != 1)
            {
                csLogger.showMB("Failed to pull intersection curve! This issue can occur if part is polysurface originated.");
                return;
            }

            double curve1Start, curve1End, curve2Start, curve2End;

            // The trim's end points come from the unextended curves[0]. Its start and end are
            // projected onto each part's boundary curve, and the closest boundary points are
            // passed on with the pulled curve.
            curve1.ClosestPoint(curves[0].PointAtStart, out curve1Start);
            curve1.ClosestPoint(curves[0].PointAtEnd, out curve1End);
            curve2.ClosestPoint(curves[0].PointAtStart, out curve2Start);
            curve2.ClosestPoint(curves[0].PointAtEnd, out curve2End);

            csPartHandler.trimPart(part1, curve1.PointAt(curve1Start), curve1.PointAt(curve1End), joinedpart1Curves[0]);
            csPartHandler.trimPart(part2, curve2.PointAt(curve2Start), curve2.PointAt(curve2End), joinedpart2Curves[0]);
        }

    }
}
