/*
 * Removes a cutout from a part's boundary, or removes custom cutouts from a stiffener, depending
 * on which user string the picked Brep carries. For a part, the user picks a point on the boundary
 * curve. GetNotCutoutSegmentsAndTangents separates the picked segment from the rest and returns
 * the points where neighbouring segments meet it, with their tangents. The two tangent lines are
 * intersected, and two straight edges to that corner close the gap. The rebuilt outline becomes a
 * new Brep that csPartHandler writes back to the database. "Curve" parts build a planar Brep,
 * while other parts project onto an extended copy of the part's first face and split it. For a
 * stiffener, points picked along its sweep curve go to the cutout repository, and the stiffener is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor.View.Commands
{
    public class CmdDeleteCutout : Command
    {
        public CmdDeleteCutout()
        {
            // Instance is assigned in the constructor, so it refers to the most recently
            // constructed command object.
            Instance = this;
        }

        public static CmdDeleteCutout Instance
        {
            get;
            private set;
        }

        public override string EnglishName => "nsDeleteCutout";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Only Brep objects can be picked, and any result other than Success is turned into
            // Cancel.
            Result getRes = RhinoGet.GetOneObject("Select a stiffener or part", false, ObjectType.Brep, out ObjRef selRef);
            if (getRes != Result.Success)
                return Result.Cancel;

            string stiffenerIDStr = selRef.Object().Attributes.GetUserString("StiffenerID");
            string partIDStr = selRef.Object().Attributes.GetUserString("PartID");

            // When both user strings are present, the stiffener path is taken.
            if (string.IsNullOrWhiteSpace(stiffenerIDStr) && string.IsNullOrWhiteSpace(partIDStr))
            {
                csLogger.showMB("Please select a stiffener or part!");
                return Result.Cancel;
            }
            else if (!string.IsNullOrWhiteSpace(stiffenerIDStr))
                return processStiffener(stiffenerIDStr, doc, selRef);
            else
                return processPart(partIDStr, doc, selRef);
        }

        private Result processPart(string partIDStr, RhinoDoc doc, ObjRef selRef)
        {
            csPart part = DataAccessLayer.repoPart.getObject(partIDStr);
            Result result;

            // "Curve" parts rebuild originBCrv as a planar outline; every other type works on
            // surfaceBCrv and the part's surface.
            if (part.partType == "Curve")
            {
                // The boundary is added to the document only so the point pick has something to
                // snap to, and it is deleted right after the pick whatever the result.
                Guid guid = doc.Objects.AddCurve(part.originBCrv);
                // The segments are taken before the pick, so the returned outer segments are
                // separate pieces that can be rejoined with the new edges.
                Curve[] origSegs = part.originBCrv.DuplicateSegments();
                GetPoint getPt = new GetPoint();
                getPt.SetCommandPrompt("Select cutout to delete");
                // Constraining the pick to the boundary keeps the picked point on a segment, which
                // the 0.1 distance test in GetNotCutoutSegmentsAndTangents relies on.
                getPt.Constrain(part.originBCrv, false);

                GetResult getResult = getPt.Get();
                doc.Objects.Delete(new ObjRef(guid), true, true);
                if (getResult != GetResult.Point)
                {
                    result = Result.Cancel;
                }
                else
                {
                    (Curve[] outerSegs, Point3d outerA, Vector3d tanA, Point3d outerB, Vector3d tanB) =
                        GetNotCutoutSegmentsAndTangents(origSegs, getPt.Point());

                    // Each line starts at a meeting point and runs along the neighbour's tangent,
                    // so their intersection is the corner where the two neighbours would meet if
                    // extended.
                    Line lineA = new Line(outerA, tanA);
                    Line lineB = new Line(outerB, tanB);

                    bool ok = Rhino.Geometry.Intersect.Intersection.LineLine(lineA, lineB, out double a1, out double a2);
                    if (!ok)
                    {
                        // Fallback when LineLine gives no solution: each tangent line is extended
                        // ten times the gap between the two meeting points in both directions and
                        // intersected as curves with 0.1 tolerance. For a gap of 5, each side
                        // reaches 50 units out. A hit is mapped back to a parameter on lineA so
                        // the code after it works unchanged.
                        double mult = (outerA.DistanceTo(outerB)) * 10;
                        Point3d outerA1 = new Point3d(outerA);
                        Point3d outerA2 = new Point3d(outerA);
                        outerA1.Transform(Transform.Translation(mult * tanA));
                        outerA2.Transform(Transform.Translation(mult * -tanA));
                        Point3d outerB1 = new Point3d(outerB);
                        Point3d outerB2 = new Point3d(outerB);
                        outerB1.Transform(Transform.Translation(mult * tanB));
                        outerB2.Transform(Transform.Translation(mult * -tanB));

                        var outerLineACrv = new Line(outerA1, outerA2).ToNurbsCurve();
                        var outerLineBCrv = new Line(outerB1, outerB2).ToNurbsCurve();
                        CurveIntersections intersections = Intersection.CurveCurve(outerLineACrv, outerLineBCrv, 0.1, 0.1);
                        if (intersections != null)
                            if (intersections.Count > 0)
                            {
                                ok = true;
                                a1 = lineA.ClosestParameter(intersections[0].PointA);
                            }
                    }

                    if (!ok)
                    {
                        csLogger.showMB("Failed to delete cutout!");
                        result = Result.Failure;
                    }
                    else
                    {
                        // The two straight edges from outerA and outerB to this corner take the
                        // place of the removed segment.
                        Point3d arcPoint = lineA.PointAt(a1);

                        var cList = outerSegs.ToList();
                        cList.Add(new Line(outerA, arcPoint).ToNurbsCurve());
                        cList.Add(new Line(outerB, arcPoint).ToNurbsCurve());

                        // Only the first joined curve is used; if joining yields nothing, the part
                        // is left unchanged.
                        Curve curve = Curve.JoinCurves(cList, 0.1).FirstOrDefault();

                        if (curve == null)
                        {
                            csLogger.showMB("Failed to delete cutout!");
                            result = Result.Failure;
                        }
                        else
                        {
                            Curve newBCurve = curve;
                            // The new outline comes first, followed by the part's existing cutout
                            // curves, so the remaining cutouts are kept in the rebuilt planar
                            // Brep.
                            List<Curve> crvList = [newBCurve, .. part.originCutoutCrvs];

                            Brep brep = Brep.CreatePlanarBreps(crvList, 0.1)?.FirstOrDefault();
                            if (brep == null)
                            {
                                csLogger.showMB("Failed to delete cutout!");
                                return Result.Failure;
                            }

                            // part is passed by reference to both handlers, and the name cleanup
                            // runs before the geometry update.
                            csPartNameHandler.CleanCustomNameIfCommon(ref part);
                            csPartHandler.updatePartGeometriesInDatabase(brep, ref part);
                            result = Result.Success;
                        }
                    }
                }
            }
            else
            {
                // Non-curve parts use surfaceBCrv, whose segments lie on the part's surface rather
                // than in a plane.
                Guid guid = doc.Objects.AddCurve(part.surfaceBCrv);
                Curve[] origSegs = part.surfaceBCrv.DuplicateSegments();
                GetPoint getPt = new GetPoint();
                getPt.SetCommandPrompt("Select cutout to delete");
                getPt.Constrain(part.surfaceBCrv, false);

                GetResult getResult = getPt.Get();
                doc.Objects.Delete(new ObjRef(guid), true, true);
                if (getResult != GetResult.Point)
                {
                    result = Result.Cancel;
                }
                else
                {
                    (Curve[] outerSegs, Point3d outerA, Vector3d tanA, Point3d outerB, Vector3d tanB) =
                    GetNotCutoutSegmentsAndTangents(origSegs, getPt.Point());
                    // Here the extended tangent lines are always built, as the same ten-times-gap
                    // span used in the fallback above.
                    double mult = (outerA.DistanceTo(outerB)) * 10;
                    Point3d outerA1 = new Point3d(outerA);
                    Point3d outerA2 = new Point3d(outerA);
                    outerA1.Transform(Transform.Translation(mult * tanA));
                    outerA2.Transform(Transform.Translation(mult * -tanA));
                    Point3d outerB1 = new Point3d(outerB);
                    Point3d outerB2 = new Point3d(outerB);
                    outerB1.Transform(Transform.Translation(mult * tanB));
                    outerB2.Transform(Transform.Translation(mult * -tanB));

                    // The part's first face is extended by 50 on all four sides, so projections of
                    // the extended lines and the new corner still land on the surface past the old
                    // edge.
                    Surface ns = part.originBrep.Faces[0];
                    ns = ns.Extend(IsoStatus.West, 50, true);
                    ns = ns.Extend(IsoStatus.East, 50, true);
                    ns = ns.Extend(IsoStatus.North, 50, true);
                    ns = ns.Extend(IsoStatus.South, 50, true);

                    Brep newFace = ns.ToBrep();

                    var outerLineACrv = new Line(outerA1, outerA2).ToNurbsCurve();
                    // The face normal at each line's midpoint becomes the projection direction for
                    // that line and, later, for its closing edge.
                    newFace.Faces[0].ClosestPoint(outerLineACrv.PointAtNormalizedLength(0.5), out double t, out double u);
                    Vector3d normalA = newFace.Faces[0].NormalAt(t, u);
                    Curve[] lineACrvProj = Curve.ProjectToBrep(outerLineACrv, newFace, normalA, 0.1);

                    var outerLineBCrv = new Line(outerB1, outerB2).ToNurbsCurve();
                    newFace.Faces[0].ClosestPoint(outerLineBCrv.PointAtNormalizedLength(0.5), out double t1, out double u1);
                    Vector3d normalB = newFace.Faces[0].NormalAt(t1, u1);
                    Curve[] lineBCrvProj = Curve.ProjectToBrep(outerLineBCrv, newFace, normalB, 0.1);

                    bool ok = false;

                    Point3d mPt = Point3d.Unset;
                    // Every projected A curve is tested against every projected B curve. The outer
                    // loop stops after the first A curve with a hit, and mPt keeps the first
                    // intersection of the last B curve that hit it.
                    foreach (var i in lineACrvProj)
                    {
                        foreach (var j in lineBCrvProj)
                        {
                            CurveIntersections intersections = Intersection.CurveCurve(i, j, 0.1, 0.1);
                            if (intersections != null)
                                if (intersections.Count > 0)
                                {
                                    ok = true;
                                    mPt = intersections[0].PointA;
                                }
                        }
                        if (ok)
                            break;
                    }

                    if (!ok)
                    {
                        csLogger.showMB("Failed to delete cutout!");
                        result = Result.Failure;
                    }
                    else
                    {

                        // The try covers the [0] indexing of projection and join results and
                        // First() on the split pieces, and reports any exception as a failed
                        // delete.
                        try
                        {
                            Curve arcLineACrv = new Line(outerA, mPt).ToNurbsCurve();
                            Curve arcLineBCrv = new Line(outerB, mPt).ToNurbsCurve();
                            // The straight closing edges are projected onto the extended face so
                            // they follow the surface like the rest of the outline.
                            arcLineACrv = Curve.ProjectToBrep(arcLineACrv, newFace, normalA, 0.1)[0];
                            arcLineBCrv = Curve.ProjectToBrep(arcLineBCrv, newFace, normalB, 0.1)[0];

                            List<Curve> cList = outerSegs.ToList();

                            cList.Add(arcLineACrv);
                            cList.Add(arcLineBCrv);

                            Curve curve = Curve.JoinCurves(cList, 0.1)[0];

                            // Splitting the extended face along the closed outline gives several
                            // pieces. The piece nearest the outline's bounding-box centre is kept
                            // as the new part geometry.
                            Point3d center = curve.GetBoundingBox(true).Center;
                            Brep closestBrep = newFace.Split(new List<Curve>(new[] { curve }), 0.1).OrderBy(r => r.ClosestPoint(center).DistanceTo(center)).First();
                            csPartNameHandler.CleanCustomNameIfCommon(ref part);
                            csPartHandler.updatePartGeometriesInDatabase(closestBrep, ref part);
                            result = Result.Success;
                        }
                        catch
                        {
                            csLogger.showMB("Failed to delete cutout!");
                            result = Result.Failure;
                        }
                    }
                }
            }
            // The views are redrawn only on success; failures leave the document as it was.
            if (result == Result.Success)
                doc.Views.Redraw();
            return result;
        }

        /// <summary>
        /// Segments whose closest point lies within 0.1 of selPt count as the cutout segment (the
        /// last such one wins), and all the others are returned as outer segments. Outer segments
        /// that intersect the cutout segment give the meeting points, in array order. The first two
        /// supply outerA and outerB with the tangents of their own segments there, so at least two
        /// neighbours must touch the picked segment.
        /// </summary>
        private (Curve[] outerSegs, Point3d outerA, Vector3d tanA, Point3d outerB, Vector3d tanB) GetNotCutoutSegmentsAndTangents(Curve[] segments, Point3d selPt)
        {
            List<Curve> outerSegs = new List<Curve>();
            Curve holeSeg = null;
            foreach (Curve crv in segments)
            {
                crv.ClosestPoint(selPt, out double t);
                if (crv.PointAt(t).DistanceTo(selPt) < 0.1)
                    holeSeg = crv;
                else
                    outerSegs.Add(crv);
            }

            List<(Curve curve, Point3d pt)> outerPts = new List<(Curve, Point3d)>();
            foreach (Curve crv in outerSegs)
            {
                // Neighbours usually touch the cutout segment only at a shared endpoint, and the
                // first intersection is taken as the meeting point.
                CurveIntersections intsect = Intersection.CurveCurve(crv, holeSeg, 0.1, 0.1);
                if (intsect == null)
                    continue;
                if (intsect.Count == 0)
                    continue;
                outerPts.Add((crv, intsect[0].PointA));
            }

            outerPts[0].curve.ClosestPoint(outerPts[0].pt, out double t2);
            var out2Tan = outerPts[0].curve.TangentAt(t2);

            outerPts[1].curve.ClosestPoint(outerPts[1].pt, out double t3);
            var out3Tan = outerPts[1].curve.TangentAt(t3);

            return (outerSegs.ToArray(), outerPts[0].pt, out2Tan, outerPts[1].pt, out3Tan);
        }

        /// <summary>
        /// Collects cutout positions on the stiffener's sweep curve, deletes the matching custom
        /// cutouts, then replaces the stiffener's document object with a rebuilt one.
        /// </summary>
        private Result processStiffener(string stiffenerIDStr, RhinoDoc doc, ObjRef selRef)
        {
            // Only the first stiffener in the returned list is used from here on.
            List<csStiffener> stList = DataAccessLayer.repoStiffener.getFromIds(new List<string>() { stiffenerIDStr });
            if (stList == null)
            {
                csLogger.showMB("Selected stiffener is deleted from database!");
                return Result.Failure;
            }
            if (stList[0].customCutouts.Count == 0)
            {
                csLogger.showMB("Selected stiffener has no custom cutouts!");
                return Result.Failure;
            }
            List<Point3d> ptList = new List<Point3d>();
            List<Guid> guidList = new List<Guid>();
            // Points are collected until the pick returns anything other than a point, such as
            // Enter or Escape. Each point gets a red text dot numbered 1, 2, 3 … in pick order.
            while (true)
            {
                GetPoint getPt = new GetPoint();
                getPt.SetCommandPrompt("Select cutout centers");
                getPt.Constrain(stList[0].posFilteredSweepCurve, false);
                GetResult getResult = getPt.Get();
                if (getResult == GetResult.Point)
                {
                    Point3d pt = getPt.Point();
                    ptList.Add(pt);
                    guidList.Add(doc.Objects.AddTextDot((guidList.Count + 1).ToString(), pt,
                        new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = System.Drawing.Color.Red
                        }));
                    doc.Views.Redraw();
                }
                else
                {
                    break;
                }
            }
            // The numbering dots are only visual aids and are removed before anything is changed.
            foreach (Guid guid in guidList)
                doc.Objects.Delete(new ObjRef(guid), true, true);

            csStiffener st = stList[0];
            // The repository receives the stiffener by reference together with the picked points,
            // and decides which custom cutouts they match.
            DataAccessLayer.repoStiffenerCustomCutout.Delete(ref st, ptList);

            // The delete listener is switched off only while the selected stiffener object is
            // removed, so this deletion bypasses the listener, and switched back on before the
            // rebuild.
            csEventHandler.setDeleteListener(false);
            doc.Objects.Delete(selRef, true, true);
            csEventHandler.setDeleteListener(true);
            Logic.Handlers.csStiffenerHandler.rebuildStiffeners(new List<csStiffener>() { st });

            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
