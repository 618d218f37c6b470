/*
 * Builds flat plate frames at evenly spaced X positions through selected Rhino Breps, in three
 * cross-section layouts. Each generator cuts its inputs with a YZ plane at every position and
 * joins the section curves. It then builds a closed outline from offsets toward a reference
 * centre, fillets, trimmed segments and circular cutouts, and adds that outline to the document as
 * a temporary planar Brep. Once all positions are done, the temporary Breps are handed to
 * CmdDefinePart while the autoDefCrvOri setting is switched on, and then deleted. Optional flatbar
 * stiffeners are then placed on the resulting parts through the raw-to-created id map that
 * CmdDefinePart exposes. The command itself only opens the input form; the shared private helpers
 * do the curve picking, offsetting, filleting and arc trimming that all three layouts reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.DocObjects;
using Rhino.Input.Custom;
using TalnoLor.Properties;
using System.Windows.Forms;

namespace TalnoLor
{
    /// <summary>
    /// Rhino command whose run step only opens the frame form; the generators below are internal
    /// static, so other code in the assembly can call them directly without a command instance.
    /// </summary>
    public class CmdAddFrames : Command
    {
        /// <summary>
        /// Holds the most recently constructed command object; each call to the constructor
        /// overwrites it.
        /// </summary>
        private static CmdAddFrames _instance;
        public CmdAddFrames()
        {
            _instance = this;
        }
        public static CmdAddFrames Instance
        {
            get { return _instance; }
        }
        public override string EnglishName
        {
            // Name typed at the Rhino prompt to start the command.
            get { return "nsAddFrames"; }
        }
        /// <summary>
        /// Shows the form modelessly and returns Success at once, because Form.Show does not block;
        /// the form stays open after the command has ended.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormAddFrames f1 = new FormAddFrames();
            f1.BringToFront();
            f1.Show();
            return Result.Success;
        }

        #region MAIN GENERATION

        /// <summary>
        /// Builds one frame per X position from a container section, two girder sections and two
        /// flatbar sections. The frame is a plate bounded by the container, inset by A, with a
        /// T-shaped cutout between the flatbars and R2 arcs where it meets the girders. Frame ids
        /// are collected and defined as parts at the end. A position where any of the five Breps
        /// misses the plane is logged and skipped.
        /// </summary>
        internal static void genType1(ObjRef containerPartRef, ObjRef leftGirderRef, ObjRef rightGirderRef, ObjRef leftFBRef, ObjRef rightFBRef, Type1Data type1Data)
        {
            // Reassigned to a fresh WorldYZ at the start of every loop pass, so this first value
            // is only a starting value.
            Plane frameGenerationYZPlane = Plane.WorldYZ;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Model absolute tolerance, reused for every intersection, join, offset and planar
            // Brep call below.
            double tol = doc.ModelAbsoluteTolerance;

            int startPos = type1Data.startPos;
            int frameNum = type1Data.frameNum;
            int frameSpace = type1Data.frameSpace;
            double D = type1Data.D;
            double A = type1Data.A;
            double R1 = type1Data.R1;
            double R2 = type1Data.R2;
            double partThickness = type1Data.partThickness;
            // Chooses between a straight-sided outline along the girders and one with R2 circles
            // around the girder points; here it is set to true.
            bool addCentralCirc = true;
            bool addFlatbarToFrames = type1Data.addFlatbarToFrames;

            Brep containerPart = containerPartRef.Brep();
            Brep leftGirder = leftGirderRef.Brep();
            Brep rightGirder = rightGirderRef.Brep();
            Brep leftFB = leftFBRef.Brep();
            Brep rightFB = rightFBRef.Brep();

            List<Guid> framesToAdd = new List<Guid>();
            // Maps each temporary frame Brep id to the T-shape curve that later carries the
            // flatbar stiffener for that frame.
            Dictionary<Guid,Curve> fbCrvsToMove = new Dictionary<Guid, Curve>();

            int currentFrameNo = 0;
            // Visits frameNum + 1 positions, because the end value is included. For example,
            // startPos 100, frameNum 3 and frameSpace 500 give x = 100, 600, 1100 and 1600.
            for (int i = startPos; i <= startPos + frameNum * frameSpace; i += frameSpace)
            {
                currentFrameNo++;
                // Resetting the plane before translating keeps each position absolute; without the
                // reset, positions 100 then 600 would place the second plane at x = 700.
                frameGenerationYZPlane = Plane.WorldYZ;
                // The vector from the origin to (i, 0, 0) moves the plane to x = i, so every
                // section lies in a plane parallel to world YZ.
                frameGenerationYZPlane.Translate(new Vector3d(new Point3d(i, 0, 0)));

                Curve[] containerPart_crv;
                Point3d[] rest;
                // Only the section curves are used; the point outputs from each BrepPlane call are
                // ignored.
                Intersection.BrepPlane(containerPart, frameGenerationYZPlane, tol, out containerPart_crv, out rest);
                Curve[] leftGirder_crv;
                Point3d[] rest2;
                Intersection.BrepPlane(leftGirder, frameGenerationYZPlane, tol, out leftGirder_crv, out rest2);
                Curve[] rightGirder_crv;
                Point3d[] rest3;
                Intersection.BrepPlane(rightGirder, frameGenerationYZPlane, tol, out rightGirder_crv, out rest3);
                Curve[] leftFB_crv;
                Point3d[] rest4;
                Intersection.BrepPlane(leftFB, frameGenerationYZPlane, tol, out leftFB_crv, out rest4);
                Curve[] rightFB_crv;
                Point3d[] rest5;
                Intersection.BrepPlane(rightFB, frameGenerationYZPlane, tol, out rightFB_crv, out rest5);

                // A null curve array means the intersection itself returned nothing usable, so
                // this position cannot produce a frame.
                if (containerPart_crv == null || leftGirder_crv == null || rightGirder_crv == null || leftFB_crv == null || rightFB_crv == null)
                {
                    csLogger.log("Passing frame " + currentFrameNo + " since selected parts not intersecting at the frame position " + i);
                    continue;
                }
                else
                {
                    // Empty arrays mean the plane misses at least one part at this X, for example
                    // beyond the end of a girder.
                    if (containerPart_crv.Count() == 0 || leftGirder_crv.Count() == 0 || rightGirder_crv.Count() == 0 || leftFB_crv.Count() == 0 || rightFB_crv.Count() == 0)
                    {
                        csLogger.log("Passing frame " + currentFrameNo + " since selected parts not intersecting at the frame position " + i);
                        continue;
                    }
                }

                // LINQ Union drops repeated references. The container section is left out, so the
                // reference centre below depends only on the girders and flatbars.
                Curve[] allFrameCutterCrvs = leftGirder_crv.Union(rightGirder_crv).Union(leftFB_crv).Union(rightFB_crv).ToArray();

                // Only the first joined curve of each set is kept, so a section that splits into
                // several separate loops is represented by one of them.
                Curve outerBorderCrv = Curve.JoinCurves(containerPart_crv, tol)[0];
                Curve leftBorderCrv = Curve.JoinCurves(leftGirder_crv, tol)[0];
                Curve rightBorderCrv = Curve.JoinCurves(rightGirder_crv, tol)[0];
                Curve leftFBBorderCrv = Curve.JoinCurves(leftFB_crv, tol)[0];
                // Despite its name, innerBorderCrv is the joined section of the right flatbar.
                Curve innerBorderCrv = Curve.JoinCurves(rightFB_crv, tol)[0];

                // Starts unset. The first box whose area reads 0 is replaced outright, and every
                // later curve box is merged in with Union.
                BoundingBox allBorderCrvsBB = BoundingBox.Unset;
                foreach (Curve bordCrv in allFrameCutterCrvs)
                {
                    if (allBorderCrvsBB.Area == 0)
                        allBorderCrvsBB = bordCrv.GetBoundingBox(true);
                    else
                        allBorderCrvsBB.Union(bordCrv.GetBoundingBox(true));
                }
                // This centre is the "inside" reference for every later choice between two
                // candidates: rotation direction, offset side and nearest section segment.
                Point3d BBcenterMidPt = allBorderCrvsBB.Center;

                double param1, param2;
                // clPt1 and clPt2 are the points on the left and right flatbar sections nearest
                // the centre; the T-shape legs start there.
                leftFBBorderCrv.ClosestPoint(BBcenterMidPt, out param1);
                Point3d clPt1 = leftFBBorderCrv.PointAt(param1);
                innerBorderCrv.ClosestPoint(BBcenterMidPt, out param2);
                Point3d clPt2 = innerBorderCrv.PointAt(param2);

                double param3, param4;
                // clPt3 and clPt4 project those flatbar points onto the container section; they
                // give the leg directions and later locate the girder circles.
                outerBorderCrv.ClosestPoint(clPt1, out param3);
                Point3d clPt3 = outerBorderCrv.PointAt(param3);
                outerBorderCrv.ClosestPoint(clPt2, out param4);
                Point3d clPt4 = outerBorderCrv.PointAt(param4);

                // Converts the angle D from degrees to radians for Transform.Rotation; for
                // example, D = 30 gives about 0.5236.
                double Do = D * Math.PI / 180;

                Curve tShapeLArc1L = null;
                Curve tShapeLArc1L1 = new Line(clPt1, clPt3).ToNurbsCurve();
                Curve tShapeLArc1L2 = new Line(clPt1, clPt3).ToNurbsCurve();
                Curve tShapeLArc2L = null;
                Curve tShapeLArc2L1 = new Line(clPt2, clPt4).ToNurbsCurve();
                Curve tShapeLArc2L2 = new Line(clPt2, clPt4).ToNurbsCurve();
                // Each leg is rotated by +D and by -D about its flatbar point. The copy whose far
                // end lies closer to the centre is kept, so both legs tilt inward.
                tShapeLArc1L1.Transform(Transform.Rotation(Do, frameGenerationYZPlane.Normal, clPt1));
                tShapeLArc1L2.Transform(Transform.Rotation(-Do, frameGenerationYZPlane.Normal, clPt1));
                if (tShapeLArc1L1.PointAtEnd.DistanceTo(BBcenterMidPt) < tShapeLArc1L2.PointAtEnd.DistanceTo(BBcenterMidPt)) tShapeLArc1L = tShapeLArc1L1; else tShapeLArc1L = tShapeLArc1L2;
                tShapeLArc2L1.Transform(Transform.Rotation(Do, frameGenerationYZPlane.Normal, clPt2));
                tShapeLArc2L2.Transform(Transform.Rotation(-Do, frameGenerationYZPlane.Normal, clPt2));
                if (tShapeLArc2L1.PointAtEnd.DistanceTo(BBcenterMidPt) < tShapeLArc2L2.PointAtEnd.DistanceTo(BBcenterMidPt)) tShapeLArc2L = tShapeLArc2L1; else tShapeLArc2L = tShapeLArc2L2;

                // Searches the raw, unjoined container section pieces so that only the piece
                // nearest the centre is offset, not the whole joined outline.
                Curve selGApart = null;
                // The start value acts as an upper bound; a piece farther than this from the
                // centre is never chosen.
                double minDist = 99000000;
                foreach (Curve crv in containerPart_crv)
                {
                    double pm;
                    crv.ClosestPoint(BBcenterMidPt, out pm);
                    double distToBBoxCenter = crv.PointAt(pm).DistanceTo(BBcenterMidPt);
                    if (distToBBoxCenter < minDist)
                    {
                        selGApart = crv;
                        minDist = distToBBoxCenter;
                    }
                }
                // Offsets the chosen piece by A to both sides and keeps the first curve of each
                // result. The side nearer the centre is kept below, so the T-shape top runs A
                // inside the container.
                Curve selGA1 = selGApart.Offset(frameGenerationYZPlane, A, tol, CurveOffsetCornerStyle.None)[0];
                Curve selGA2 = selGApart.Offset(frameGenerationYZPlane, -A, tol, CurveOffsetCornerStyle.None)[0];
                double param3GA1, param4GA2;
                selGA1.ClosestPoint(BBcenterMidPt, out param3GA1);
                selGA2.ClosestPoint(BBcenterMidPt, out param4GA2);
                double ptGA1DistToFrameMidPt = selGA1.PointAt(param3GA1).DistanceTo(BBcenterMidPt);
                double ptGA2DistToFrameMidPt = selGA2.PointAt(param4GA2).DistanceTo(BBcenterMidPt);
                Curve selGA = null;
                if (ptGA1DistToFrameMidPt < ptGA2DistToFrameMidPt)
                    selGA = selGA1;
                else
                    selGA = selGA2;

                double param5, param6;
                double param7, param8;
                // The closest point to a curve's own start returns its start parameter; this is
                // the pick point that tells CreateFillet which end of each leg to round.
                tShapeLArc1L.ClosestPoint(tShapeLArc1L.PointAtStart, out param5);
                tShapeLArc2L.ClosestPoint(tShapeLArc2L.PointAtStart, out param6);
                Curve centralLine = new Line(clPt1, clPt2).ToNurbsCurve();
                // Both fillets use the same pick point on the offset line, halfway between clPt1
                // and clPt2, so each R1 fillet lands on the inner stretch of the offset.
                selGA.ClosestPoint(centralLine.PointAtNormalizedLength(0.5), out param7);
                selGA.ClosestPoint(centralLine.PointAtNormalizedLength(0.5), out param8);
                // Rounds each leg into the offset line with radius R1. The arcs' start and end
                // points are then used to trim the legs and to bridge the two arcs.
                Arc tShapeArc1 = Curve.CreateFillet(tShapeLArc1L, selGA, R1, param5, param7);
                Arc tShapeArc2 = Curve.CreateFillet(tShapeLArc2L, selGA, R1, param6, param8);
                // The T-shape runs clPt1 → leg → arc 1 → bridging line → arc 2 → leg → clPt2; the
                // pieces must touch end to end within tolerance for the joins below.
                Curve tShapeLine = new Line(clPt1, tShapeArc1.StartPoint).ToNurbsCurve();
                Curve tShapeArc1crv = tShapeArc1.ToNurbsCurve();
                Curve extTShapeLine = new Line(tShapeArc1.EndPoint, tShapeArc2.EndPoint).ToNurbsCurve();
                Curve tShapeArc2crv = tShapeArc2.ToNurbsCurve();
                Curve tShapeLine2 = new Line(clPt2, tShapeArc2.StartPoint).ToNurbsCurve();

                Curve topSideIntersectionCrv1 = null;
                Curve bottomSideIntersectionCrv1 = null;

                double param9;
                // First versions of the links from each flatbar point to the nearest girder point;
                // the circle branch replaces both with links that end on R2 arcs.
                rightBorderCrv.ClosestPoint(clPt2, out param9);
                topSideIntersectionCrv1 = new Line(clPt2, rightBorderCrv.PointAt(param9)).ToNurbsCurve();

                double param0;
                leftBorderCrv.ClosestPoint(clPt1, out param0);
                bottomSideIntersectionCrv1 = new Line(clPt1, leftBorderCrv.PointAt(param0)).ToNurbsCurve();

                Curve cutoutCurve = null;
                Curve tShapeCrv = null;
                // Without the circle option, the outline follows straight lines along each girder
                // section to the points nearest clPt3 and clPt4, and a transition line closes it.
                if (!addCentralCirc)
                {
                    double param10;
                    rightBorderCrv.ClosestPoint(clPt4, out param10);
                    Curve topSideToAddFrame = new Line(rightBorderCrv.PointAt(param9), rightBorderCrv.PointAt(param10)).ToNurbsCurve();

                    double param12;
                    leftBorderCrv.ClosestPoint(clPt3, out param12);
                    Curve bottomSideToAddFrame = new Line(leftBorderCrv.PointAt(param0), leftBorderCrv.PointAt(param12)).ToNurbsCurve();

                    Curve sideTransitionLine = new Line(bottomSideToAddFrame.PointAtEnd, topSideToAddFrame.PointAtEnd).ToNurbsCurve();
                    cutoutCurve = Curve.JoinCurves(new Curve[]{ tShapeLine, tShapeArc1crv, extTShapeLine, tShapeArc2crv, tShapeLine2, topSideIntersectionCrv1, topSideToAddFrame, sideTransitionLine, bottomSideToAddFrame, bottomSideIntersectionCrv1 }, tol)[0];
                }
                else
                {
                    // param10 marks the right girder point nearest clPt4; it is the centre of the
                    // top R2 circle.
                    double param10;
                    rightBorderCrv.ClosestPoint(clPt4, out param10);
                    Circle topSideFrame = new Circle(frameGenerationYZPlane, rightBorderCrv.PointAt(param10), R2);
                    Curve topSideFrameCrv = topSideFrame.ToNurbsCurve();
                    // Intersects that circle with the segment from the param9 girder point to the
                    // circle's centre. A segment longer than R2 crosses the circle once, and that
                    // hit is read as index 0 at the transition line.
                    CurveIntersections topSideFrameCrvInt = Intersection.CurveCurve(topSideFrame.ToNurbsCurve(), new Line(rightBorderCrv.PointAt(param9), rightBorderCrv.PointAt(param10)).ToNurbsCurve(), tol, tol);
                    // A second R2 arc is cut around the param9 girder point, between the
                    // directions of clPt2 and the param10 point; it rounds the corner where the
                    // flatbar link meets the girder.
                    Curve topSideFrameArc = getCutoutArcType1(rightBorderCrv.PointAt(param9), frameGenerationYZPlane, R2, clPt2, rightBorderCrv.PointAt(param10), tol);

                    double param11;
                    topSideFrameArc.ClosestPoint(clPt2, out param11);
                    double param12;
                    topSideFrameArc.ClosestPoint(rightBorderCrv.PointAt(param10), out param12);
                    // Bridges from the arc's end nearest the param10 point to where the girder
                    // segment enters the top circle.
                    Curve topSideFrameTransitionLine = new Line(topSideFrameArc.PointAt(param12), topSideFrameCrvInt[0].PointA).ToNurbsCurve();
                    // Replaces the earlier link, so it now ends on the R2 arc instead of on the
                    // girder section.
                    topSideIntersectionCrv1 = new Line(clPt2, topSideFrameArc.PointAt(param11)).ToNurbsCurve();

                    double param13;
                    leftBorderCrv.ClosestPoint(clPt3, out param13);
                    // Mirrors the top-side construction on the left girder, with centres at the
                    // points nearest clPt3 (param13) and clPt1 (param0).
                    Circle bottomSideframe = new Circle(frameGenerationYZPlane, leftBorderCrv.PointAt(param13), R2);
                    Curve bottomSideframeCrv = bottomSideframe.ToNurbsCurve();
                    CurveIntersections bottomSideframeCrvInt = Intersection.CurveCurve(bottomSideframe.ToNurbsCurve(), new Line(leftBorderCrv.PointAt(param0), leftBorderCrv.PointAt(param13)).ToNurbsCurve(), tol, tol);
                    Curve bottomSideframeArc = getCutoutArcType1(leftBorderCrv.PointAt(param0), frameGenerationYZPlane, R2, clPt1, leftBorderCrv.PointAt(param13), tol);

                    double param14;
                    bottomSideframeArc.ClosestPoint(clPt1, out param14);
                    bottomSideIntersectionCrv1 = new Line(clPt1, bottomSideframeArc.PointAt(param14)).ToNurbsCurve();
                    double param15;
                    bottomSideframeArc.ClosestPoint(bottomSideframeCrvInt[0].PointA, out param15);
                    Curve bottomSideframeTransitionLine = new Line(bottomSideframeArc.PointAt(param15), bottomSideframeCrvInt[0].PointA).ToNurbsCurve();

                    // Joins the two circle centres. Its From end lies on the right girder and its
                    // To end on the left girder.
                    Line preConnectLine = new Line(rightBorderCrv.PointAt(param10), leftBorderCrv.PointAt(param13));

                    double param16;
                    // Each circle is queried with the other circle's centre, which gives the two
                    // points where the circles face each other; the short line between them closes
                    // the outline across the gap.
                    bottomSideframeCrv.ClosestPoint(preConnectLine.From, out param16);
                    double param17;
                    topSideFrameCrv.ClosestPoint(preConnectLine.To, out param17);
                    Curve preConnectShortLine = new Line(bottomSideframeCrv.PointAt(param16), topSideFrameCrv.PointAt(param17)).ToNurbsCurve();

                    double param18, param19;
                    topSideFrameCrv.ClosestPoint(rightBorderCrv.PointAt(param9), out param18);
                    bottomSideframeCrv.ClosestPoint(leftBorderCrv.PointAt(param0), out param19);
                    // Each full circle is cut at the point toward its own girder link and at the
                    // facing point, and the shorter piece is kept. For example, cuts 90° apart
                    // leave a 90° arc and a 270° arc, and the 90° arc is kept.
                    Curve[] splitArc1 = bottomSideframeCrv.Split(new double[] { param19, param16 });
                    Curve[] splitArc2 = topSideFrameCrv.Split(new double[] { param18, param17 });
                    Curve splitArc1L = null, splitArc2L = null;
                    if (splitArc1[0].GetLength() < splitArc1[1].GetLength())
                        splitArc1L = splitArc1[0];
                    else
                        splitArc1L = splitArc1[1];
                    if (splitArc2[0].GetLength() < splitArc2[1].GetLength())
                        splitArc2L = splitArc2[0];
                    else
                        splitArc2L = splitArc2[1];
                    // All 14 pieces must form one closed loop within tolerance; only the first
                    // joined curve is used as the frame outline.
                    cutoutCurve = Curve.JoinCurves(new Curve[]{ topSideFrameArc, bottomSideframeArc, tShapeLine, tShapeArc1crv, extTShapeLine, tShapeArc2crv, tShapeLine2, topSideIntersectionCrv1, topSideFrameTransitionLine, splitArc2L, preConnectShortLine, splitArc1L, bottomSideframeTransitionLine, bottomSideIntersectionCrv1 }, tol)[0];
                    // The T-shape is joined a second time on its own so that it can later carry
                    // the flatbar for this frame.
                    tShapeCrv = Curve.JoinCurves(new Curve[]{ tShapeLine, tShapeArc1crv, extTShapeLine, tShapeArc2crv, tShapeLine2 }, tol)[0];
                }

                // The first planar Brep built from the closed outline becomes the temporary frame
                // Brep.
                Brep leftPartCutter = Brep.CreatePlanarBreps(cutoutCurve, tol)[0];
                Surface leftPart = leftPartCutter.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                // The Brep is added to the document so that it has an id; CmdDefinePart works from
                // ids and ObjRefs.
                Guid framePartGuid = doc.Objects.AddBrep(leftPartCutter);
                framesToAdd.Add(framePartGuid);
                fbCrvsToMove.Add(framePartGuid, tShapeCrv);
            }

            // The shared map is cleared before the empty check, so entries from an earlier run are
            // removed even when no frame is produced.
            CmdDefinePart.RawPartAndCreateParts = new Dictionary<Guid, Guid>();
            if (framesToAdd.Count == 0)
            {
                csLogger.log("COULD NOT CREATE ANY FRAMES WITH GIVEN INPUTS!");
                return;
            }
            // The setting is switched on and saved before defining the parts, then switched off
            // and saved again afterwards; both writes persist to user settings.
            Settings.Default.autoDefCrvOri = true;
            Settings.Default.Save();
            // CmdDefinePart receives the full list of frame ObjRefs and a start index of 0; only
            // the first id is passed directly to defBrepAsCrv.
            CmdDefinePart.allBreps = framesToAdd.Select(m => new ObjRef(m)).ToArray();
            CmdDefinePart.brepIndex = 0;
            // The thickness is passed as text, together with the surface of the first temporary
            // Brep.
            CmdDefinePart.defBrepAsCrv(framesToAdd[0], doc, partThickness.ToString(), new ObjRef(framesToAdd[0]).Surface());
            // The temporary Breps are deleted after definition; the flatbar step works only with
            // the created parts found through RawPartAndCreateParts.
            foreach (var partTobeDef in framesToAdd)
                doc.Objects.Delete(new ObjRef(partTobeDef), true, true);
            Settings.Default.autoDefCrvOri = false;
            Settings.Default.Save();

            if (addFlatbarToFrames)
            {
                // Passes the map that was read after defBrepAsCrv ran, keyed by the temporary
                // frame ids stored in fbCrvsToMove.
                addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbCrvsToMove, tol, type1Data.fbType);
            }
        }

        /// <summary>
        /// For each temporary frame id, looks up the created part, reads its Thickness and Normal
        /// user strings, moves the stored curve half a thickness along that normal, and places one
        /// stiffener on the part with the given profile text.
        /// </summary>
        private static void addFBToFrames(Dictionary<Guid,Guid> rawPartAndCreateParts, Dictionary<Guid,Curve> fbRefCrvsToMove, double tol, string profileText)
        {
            foreach (var crvToMove in fbRefCrvsToMove)
            {
                
                // The indexer throws if a temporary id has no entry in the map, so every frame
                // stored in the curve map must have a created part.
                RhinoObject createdFrame = new ObjRef(rawPartAndCreateParts[crvToMove.Key]).Object();
                string frameThicknessText = createdFrame.Attributes.GetUserString("Thickness");
                string frameNormalText = createdFrame.Attributes.GetUserString("Normal");
                // The user string must parse as a number; for example, "12" gives a move distance
                // of 6.
                double halfFrameThickness = Convert.ToDouble(frameThicknessText) / 2;
                // The normal is stored as comma-separated components; for example, "1,0,0" becomes
                // the vector (1, 0, 0). At least three components are needed.
                double[] normalAsArr = frameNormalText.Split(",".ToArray()).Select(r => Convert.ToDouble(r)).ToArray();
                Vector3d normal = new Vector3d(normalAsArr[0],normalAsArr[1], normalAsArr[2]);


                Curve selGirderFB = crvToMove.Value;
                // Translates the curve object held in the dictionary itself. With thickness 12 and
                // normal (1, 0, 0), the curve moves 6 units in +X.
                selGirderFB.Translate(halfFrameThickness*normal);
                // Places the stiffener against the created part, with the shifted curve as its
                // path.
                FormPlaceStiffeners.addStiffenerWithoutForm(new ObjRef(rawPartAndCreateParts[crvToMove.Key]), selGirderFB, "Center", "In", profileText, 0, 0, 0, true, -999999, 999999, "");
            }
        }

        /// <summary>
        /// Draws a circle of the given radius around circCenter in the plane, cuts it at the points
        /// nearest basePt1 and basePt2, and returns the shorter piece. The two base points must
        /// project to different circle parameters so that Split yields the two pieces compared
        /// below.
        /// </summary>
        private static Curve getCutoutArcType1(Point3d circCenter, Plane plane, double radius, Point3d basePt1, Point3d basePt2, double tol)
        {
            Circle firstCircle = new Circle(plane, circCenter, radius);
            Curve firstCircleCrv = firstCircle.ToNurbsCurve();
            double paramA;
            firstCircleCrv.ClosestPoint(basePt1, out paramA);
            double paramB;
            firstCircleCrv.ClosestPoint(basePt2, out paramB);
            Curve[] splitedCircleCrv = firstCircleCrv.Split(new double[] { paramA, paramB });
            if (splitedCircleCrv[0].GetLength() < splitedCircleCrv[1].GetLength())
                return splitedCircleCrv[0];
            else
                return splitedCircleCrv[1];
        }

        /// <summary>
        /// Builds one ring-shaped frame per X position inside four parts that meet in the order
        /// 1-2-3-4-1. The inner edge is each part's nearest segment, offset toward the centre by A,
        /// B, C and D respectively, with fillets R1 to R4 between neighbours. The outer edge
        /// follows the raw segments, with R5 cutouts at the four corners.
        /// </summary>
        internal static void genType3(ObjRef part1Ref, ObjRef part2Ref, ObjRef part3Ref, ObjRef part4Ref, Type3Data type3Data)
        {
            Plane frameGenerationYZPlane = Plane.WorldYZ;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double tol = doc.ModelAbsoluteTolerance;

            int startPos = type3Data.startPos;
            int frameNum = type3Data.frameNum;
            int frameSpace = type3Data.frameSpace;
            double A = type3Data.A;
            double B = type3Data.B;
            double C = type3Data.C;
            double D = type3Data.D;
            double R1 = type3Data.R1;
            double R2 = type3Data.R2;
            double R3 = type3Data.R3;
            double R4 = type3Data.R4;
            double R5 = type3Data.R5;
            double partThickness = type3Data.partThickness;
            bool addFlatbarToFrames = type3Data.addFlatbarToFrames;

            Brep part1 = part1Ref.Brep();
            Brep part2 = part2Ref.Brep();
            Brep part3 = part3Ref.Brep();
            Brep part4 = part4Ref.Brep();

            List<Guid> framesToAdd = new List<Guid>();

            Dictionary<Guid, Curve> fbCrvsToMove1 = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> fbCrvsToMove2 = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> fbCrvsToMove3 = new Dictionary<Guid, Curve>();
            Dictionary<Guid, Curve> fbCrvsToMove4 = new Dictionary<Guid, Curve>();

            int currentFrameNo = 0;
            // Uses the same inclusive stepping as genType1, so frameNum + 1 positions are tried.
            for (int i = startPos; i <= startPos + frameNum * frameSpace; i += frameSpace)
            {
                currentFrameNo++;
                frameGenerationYZPlane = Plane.WorldYZ;
                frameGenerationYZPlane.Translate(new Vector3d(new Point3d(i, 0, 0)));

                Curve[] part1_crv;
                Point3d[] rest;
                Intersection.BrepPlane(part1, frameGenerationYZPlane, tol, out part1_crv, out rest);
                Curve[] part2_crv;
                Point3d[] rest2;
                Intersection.BrepPlane(part2, frameGenerationYZPlane, tol, out part2_crv, out rest2);
                Curve[] part3_crv;
                Point3d[] rest3;
                Intersection.BrepPlane(part3, frameGenerationYZPlane, tol, out part3_crv, out rest3);
                Curve[] part4_crv;
                Point3d[] rest5;
                Intersection.BrepPlane(part4, frameGenerationYZPlane, tol, out part4_crv, out rest5);

                if (part1_crv == null || part2_crv == null || part3_crv == null || part4_crv == null)
                {
                    csLogger.log("Passing frame " + currentFrameNo + " since selected parts not intersecting at the frame position " + i);
                    continue;
                }
                else
                {
                    if (part1_crv.Count() == 0 || part2_crv.Count() == 0 || part3_crv.Count() == 0 || part4_crv.Count() == 0)
                    {
                        csLogger.log("Passing frame " + currentFrameNo + " since selected parts not intersecting at the frame position " + i);
                        continue;
                    }
                }

                // All four parts contribute to the reference centre here, and the raw section
                // curves are captured before the arrays are replaced below.
                Curve[] allFrameCutterCrvs = part1_crv.Union(part2_crv).Union(part3_crv).Union(part4_crv).ToArray();

                // Keeps only the first joined curve of each part; this curve is the section used
                // for the corner intersections.
                Curve part1BorderCrv = Curve.JoinCurves(part1_crv, tol)[0];
                Curve part2BorderCrv = Curve.JoinCurves(part2_crv, tol)[0];
                Curve part3BorderCrv = Curve.JoinCurves(part3_crv, tol)[0];
                Curve part4BorderCrv = Curve.JoinCurves(part4_crv, tol)[0];
                // Replaces each section with its individual segments, so the nearest-segment
                // helpers pick a single straight run, not a whole polyline.
                part1_crv = part1BorderCrv.DuplicateSegments();
                part2_crv = part2BorderCrv.DuplicateSegments();
                part3_crv = part3BorderCrv.DuplicateSegments();
                part4_crv = part4BorderCrv.DuplicateSegments();


                BoundingBox allBorderCrvsBB = BoundingBox.Unset;
                foreach (Curve bordCrv in allFrameCutterCrvs)
                {
                    if (allBorderCrvsBB.Area == 0)
                        allBorderCrvsBB = bordCrv.GetBoundingBox(true);
                    else
                        allBorderCrvsBB.Union(bordCrv.GetBoundingBox(true));
                }

                Point3d BBcenterMidPt = allBorderCrvsBB.Center;

                #region INTERSECTION POINTS AND CENTRAL LINES
                // Corner points of the ring. Each adjacent pair must actually intersect, because
                // later steps read the first event of each result.
                CurveIntersections part1ToPart2Ints = Intersection.CurveCurve(part1BorderCrv, part2BorderCrv, tol, tol);
                CurveIntersections part2ToPart3Ints = Intersection.CurveCurve(part2BorderCrv, part3BorderCrv, tol, tol);
                CurveIntersections part3ToPart4Ints = Intersection.CurveCurve(part3BorderCrv, part4BorderCrv, tol, tol);
                CurveIntersections part4ToPart1Ints = Intersection.CurveCurve(part4BorderCrv, part1BorderCrv, tol, tol);

                // Each nearest segment is offset toward the centre by its own distance: A for part
                // 1, B for part 2, C for part 3 and D for part 4.
                Curve part1OffsetCrv = getFinalOffsetCrv(part1_crv, BBcenterMidPt, frameGenerationYZPlane, A, tol);
                Curve part2OffsetCrv = getFinalOffsetCrv(part2_crv, BBcenterMidPt, frameGenerationYZPlane, B, tol);
                Curve part3OffsetCrv = getFinalOffsetCrv(part3_crv, BBcenterMidPt, frameGenerationYZPlane, C, tol);
                Curve part4OffsetCrv = getFinalOffsetCrv(part4_crv, BBcenterMidPt, frameGenerationYZPlane, D, tol);

                // The arguments pair each part with its next neighbour and pass the two parts
                // across from them, so each fillet can find the far corners it uses as pick
                // directions.
                Curve part1mainShape = getArcBetweenPartOffset(part1OffsetCrv, part2OffsetCrv, part1BorderCrv, part2BorderCrv, part4BorderCrv, part3BorderCrv, R1, tol);
                Curve part2mainShape = getArcBetweenPartOffset(part2OffsetCrv, part3OffsetCrv, part2BorderCrv, part3BorderCrv, part1BorderCrv, part4BorderCrv, R2, tol);
                Curve part3mainShape = getArcBetweenPartOffset(part3OffsetCrv, part4OffsetCrv, part3BorderCrv, part4BorderCrv, part2BorderCrv, part1BorderCrv, R3, tol);
                Curve part4mainShape = getArcBetweenPartOffset(part4OffsetCrv, part1OffsetCrv, part4BorderCrv, part1BorderCrv, part3BorderCrv, part2BorderCrv, R4, tol);

                // Each offset line is trimmed between its two neighbouring fillets; for example,
                // part 1 is trimmed between the 1-2 arc and the 4-1 arc.
                Curve part1LineToPart2 = getLineBetweenArcs(part1OffsetCrv, part1mainShape, part4mainShape, tol);
                Curve part2LineToPart3 = getLineBetweenArcs(part2OffsetCrv, part2mainShape, part1mainShape, tol);
                Curve part3LineToPart4 = getLineBetweenArcs(part3OffsetCrv, part3mainShape, part2mainShape, tol);
                Curve part4LineToPart1 = getLineBetweenArcs(part4OffsetCrv, part4mainShape, part3mainShape, tol);

                // The raw nearest segments, without offset, which form the frame's outer edge.
                Curve offsetedCrvAllSehLine1 = getToOffsetCrv(part1_crv, BBcenterMidPt);
                Curve offsetedCrvAllSehLine2 = getToOffsetCrv(part2_crv, BBcenterMidPt);
                Curve offsetedCrvAllSehLine3 = getToOffsetCrv(part3_crv, BBcenterMidPt);
                Curve offsetedCrvAllSehLine4 = getToOffsetCrv(part4_crv, BBcenterMidPt);

                // Each corner receives an R5 arc that cuts away the meeting point of two adjacent
                // raw segments. The other corners of both parts are passed along so the arc's side
                // can be chosen.
                Curve cutoutPartCrv1 = getCutoutArc(offsetedCrvAllSehLine1, offsetedCrvAllSehLine2, part1BorderCrv, part2BorderCrv, part4ToPart1Ints, part2ToPart3Ints, tol, frameGenerationYZPlane, R5);
                Curve cutoutPartCrv2 = getCutoutArc(offsetedCrvAllSehLine2, offsetedCrvAllSehLine3, part2BorderCrv, part3BorderCrv, part1ToPart2Ints, part3ToPart4Ints, tol, frameGenerationYZPlane, R5);
                Curve cutoutPartCrv3 = getCutoutArc(offsetedCrvAllSehLine3, offsetedCrvAllSehLine4, part3BorderCrv, part4BorderCrv, part2ToPart3Ints, part4ToPart1Ints, tol, frameGenerationYZPlane, R5);
                Curve cutoutPartCrv4 = getCutoutArc(offsetedCrvAllSehLine4, offsetedCrvAllSehLine1, part4BorderCrv, part1BorderCrv, part3ToPart4Ints, part1ToPart2Ints, tol, frameGenerationYZPlane, R5);

                // Each raw segment is trimmed between the cutout arcs at its two ends.
                Curve secSideLine1 = getSecSideLine(offsetedCrvAllSehLine1, cutoutPartCrv1, cutoutPartCrv4, tol);
                Curve secSideLine2 = getSecSideLine(offsetedCrvAllSehLine2, cutoutPartCrv2, cutoutPartCrv1, tol);
                Curve secSideLine3 = getSecSideLine(offsetedCrvAllSehLine3, cutoutPartCrv3, cutoutPartCrv2, tol);
                Curve secSideLine4 = getSecSideLine(offsetedCrvAllSehLine4, cutoutPartCrv4, cutoutPartCrv3, tol);

                // The 16 pieces are joined into an array. The offset fillets and lines form one
                // loop and the raw segments and cutouts another, and both loops are handed to the
                // planar Brep call together.
                Curve[] raw4ptInshapeCrvInt = Curve.JoinCurves(new Curve[] { part1mainShape, part2mainShape, part3mainShape, part4mainShape, part1LineToPart2, part2LineToPart3, part3LineToPart4, part4LineToPart1, secSideLine1, secSideLine2, secSideLine3, secSideLine4, cutoutPartCrv1, cutoutPartCrv2, cutoutPartCrv3, cutoutPartCrv4 }, tol);

                // Each part's fillet and trimmed offset line are joined on their own to carry one
                // flatbar per side.
                Curve final4ptInternalShapePart1 = Curve.JoinCurves(new Curve[] { part1mainShape, part1LineToPart2 }, tol)[0];
                Curve final4ptInternalShapePart2 = Curve.JoinCurves(new Curve[] { part2mainShape, part2LineToPart3 }, tol)[0];
                Curve final4ptInternalShapePart3 = Curve.JoinCurves(new Curve[] { part3mainShape, part3LineToPart4 }, tol)[0];
                Curve final4ptInternalShapePart4 = Curve.JoinCurves(new Curve[] { part4mainShape, part4LineToPart1 }, tol)[0];
                #endregion

                // Given both loops, CreatePlanarBreps can use the inner loop as a hole; the first
                // Brep returned is kept as the frame.
                Brep leftPartCutter = Brep.CreatePlanarBreps(raw4ptInshapeCrvInt, tol)[0];
                Surface leftPart = leftPartCutter.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                Guid framePartGuid = doc.Objects.AddBrep(leftPartCutter);
                framesToAdd.Add(framePartGuid);

                // A dictionary holds only one curve per key, so four dictionaries are needed to
                // keep four flatbar curves for the same frame id.
                fbCrvsToMove1.Add(framePartGuid, final4ptInternalShapePart1);
                fbCrvsToMove2.Add(framePartGuid, final4ptInternalShapePart2);
                fbCrvsToMove3.Add(framePartGuid, final4ptInternalShapePart3);
                fbCrvsToMove4.Add(framePartGuid, final4ptInternalShapePart4);
            }

            // The map is reset and the frames are defined exactly as in genType1.
            CmdDefinePart.RawPartAndCreateParts = new Dictionary<Guid, Guid>();
            if (framesToAdd.Count == 0)
            {
                csLogger.log("COULD NOT CREATE ANY FRAMES WITH GIVEN INPUTS!");
                return;
            }
            Settings.Default.autoDefCrvOri = true;
            Settings.Default.Save();
            CmdDefinePart.allBreps = framesToAdd.Select(m => new ObjRef(m)).ToArray();
            CmdDefinePart.brepIndex = 0;
            CmdDefinePart.defBrepAsCrv(framesToAdd[0], doc, partThickness.ToString(), new ObjRef(framesToAdd[0]).Surface());
            foreach (var partTobeDef in framesToAdd)
            {
                doc.Objects.Delete(new ObjRef(partTobeDef), true, true);
            }
            Settings.Default.autoDefCrvOri = false;
            Settings.Default.Save();

            if (addFlatbarToFrames)
            {
                // Each frame is processed four times, once per side, with the same profile text.
                addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbCrvsToMove1, tol, type3Data.fbType);
                addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbCrvsToMove2, tol, type3Data.fbType);
                addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbCrvsToMove3, tol, type3Data.fbType);
                addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbCrvsToMove4, tol, type3Data.fbType);
            }
        }
        /// <summary>
        /// Trims a raw segment between its intersections with two cutout arcs. Index 1 of the split
        /// is taken as the piece between the two cuts, which requires both arcs to cross the
        /// segment.
        /// </summary>
        private static Curve getSecSideLine(Curve toOffsetCrv, Curve ctACrv, Curve ctBCrv, double tol)
        {
            CurveIntersections ACInt = Intersection.CurveCurve(toOffsetCrv, ctACrv, tol, tol);
            CurveIntersections BDint = Intersection.CurveCurve(toOffsetCrv, ctBCrv, tol, tol);

            double propA;
            toOffsetCrv.ClosestPoint(ACInt[0].PointA, out propA);
            double propB;
            toOffsetCrv.ClosestPoint(BDint[0].PointA, out propB);
            // Only the first intersection event of each arc is used to set the cut parameters.
            return toOffsetCrv.Split(new double[]{propA, propB})[1];

        }

        /// <summary>
        /// Builds the R5 cutout arc at the corner where sections A and B meet. ACSecInts and
        /// BDSecInts hold each part's other corner; they decide which circle hit to keep on each
        /// segment.
        /// </summary>
        private static Curve getCutoutArc(Curve partAtoOffsetCrv, Curve partBtoOffsetCrv, Curve partASection, Curve partBSection, CurveIntersections ACSecInts, CurveIntersections BDSecInts, double tol, Plane plane, double radius)
        {

            // The corner point of the two sections; the segment endpoint nearest it shows which
            // end of A or B sits at this corner.
            CurveIntersections ABSecInts = Intersection.CurveCurve(partASection, partBSection, tol, tol);
            Point3d partAOCrvStart = partAtoOffsetCrv.PointAtStart;
            Point3d partAOCrvEnd = partAtoOffsetCrv.PointAtEnd;
            Point3d partBOCrvStart = partBtoOffsetCrv.PointAtStart;
            Point3d partBOCrvEnd = partBtoOffsetCrv.PointAtEnd;

            double dist1 = ABSecInts[0].PointA.DistanceTo(partAOCrvStart);
            double dist2 = ABSecInts[0].PointA.DistanceTo(partBOCrvStart);
            double dist3 = ABSecInts[0].PointA.DistanceTo(partAOCrvEnd);
            double dist4 = ABSecInts[0].PointA.DistanceTo(partBOCrvEnd);
            List<double> dists = new List<double>();
            dists.Add(dist1);
            dists.Add(dist2);
            dists.Add(dist3);
            dists.Add(dist4);
            Point3d closestPt = new Point3d();
            double minDist = dists.Min();
            // Checks run in the order A start, A end, B start, B end, so on equal distances the
            // earlier case wins. The chosen endpoint is projected onto the other segment to give
            // the circle centre.
            if (minDist == dist1)
            {
                double paramPt1;
                partBtoOffsetCrv.ClosestPoint(partAOCrvStart, out paramPt1);
                closestPt = partBtoOffsetCrv.PointAt(paramPt1);
            }
            else if (minDist == dist3)
            {
                double paramPt2;
                partBtoOffsetCrv.ClosestPoint(partAOCrvEnd, out paramPt2);
                closestPt = partBtoOffsetCrv.PointAt(paramPt2);
            }
            else if (minDist == dist2)
            {
                double paramPt3;
                partAtoOffsetCrv.ClosestPoint(partBOCrvStart, out paramPt3);
                closestPt = partAtoOffsetCrv.PointAt(paramPt3);
            }
            else if (minDist == dist4)
            {
                double paramPt4;
                partAtoOffsetCrv.ClosestPoint(partBOCrvEnd, out paramPt4);
                closestPt = partAtoOffsetCrv.PointAt(paramPt4);
            }

            // The circle is centred on that projected point, close to the corner, so it crosses
            // both segments near the corner.
            Circle R5circle = new Circle(plane, closestPt, radius);
            Curve R5 = R5circle.ToNurbsCurve();
            CurveIntersections R5Ints1 = Intersection.CurveCurve(R5, partAtoOffsetCrv, tol, tol);
            CurveIntersections R5Ints2 = Intersection.CurveCurve(R5, partBtoOffsetCrv, tol, tol);

            Point3d RintA = new Point3d();
            // When the circle crosses segment A twice, the hit nearer A's far corner is kept,
            // which is the one lying along the part and away from this corner.
            if (R5Ints1.Count > 1)
            {
                Point3d ptV1 = ACSecInts[0].PointA;
                if (R5Ints1[0].PointA.DistanceTo(ptV1) < R5Ints1[1].PointA.DistanceTo(ptV1))
                    RintA = R5Ints1[0].PointA;
                else
                    RintA = R5Ints1[1].PointA;
            }
            else
            {
                // With one hit, that hit is used; with no hits, the index read here would throw.
                RintA = R5Ints1[0].PointA;
            }


            Point3d RintC = new Point3d();
            if (R5Ints2.Count > 1)
            {
                Point3d ptV2 = BDSecInts[0].PointA;
                if (R5Ints2[0].PointA.DistanceTo(ptV2) < R5Ints2[1].PointA.DistanceTo(ptV2))
                    RintC = R5Ints2[0].PointA;
                else
                    RintC = R5Ints2[1].PointA;
            }
            else
            {
                RintC = R5Ints2[0].PointA;
            }

            double param11;
            double param12;
            R5.ClosestPoint(RintA, out param11);
            R5.ClosestPoint(RintC, out param12);
            // The circle is cut at the two kept hits and the shorter arc is returned. For example,
            // hits 120° apart leave 120° and 240° pieces, and the 120° piece is returned.
            Curve[] cutoutArcs = R5.Split(new double[] { param11, param12 });

            if (cutoutArcs[0].GetLength() < cutoutArcs[1].GetLength())
                return cutoutArcs[0];       
            else
                return cutoutArcs[1];
        }

        /// <summary>
        /// Trims an offset line between its crossings with two fillet arcs; index 1 of the split is
        /// taken as the piece between them. Only the first intersection event with each arc is
        /// used.
        /// </summary>
        private static Curve getLineBetweenArcs(Curve offsetCrv, Curve arcA, Curve arcB, double tol)
        {
            CurveIntersections offCSectionInt = Intersection.CurveCurve(offsetCrv, arcA, tol, tol);
            CurveIntersections offBSectionInt = Intersection.CurveCurve(offsetCrv, arcB, tol, tol);
            double propA;
            offsetCrv.ClosestPoint(offCSectionInt[0].PointA, out propA);
            double propB;
            offsetCrv.ClosestPoint(offBSectionInt[0].PointA, out propB);
            return offsetCrv.Split(new double[] { propA, propB })[1];
        }

        /// <summary>
        /// Fillets two adjacent offset lines with the given radius. The pick points are found by
        /// starting at the offsets' crossing and moving one tenth of the way toward each part's
        /// other corner (A with C, B with D). For example, a crossing at (0, 0) and a far corner at
        /// (0, 1000) give a pick point at (0, 100).
        /// </summary>
        private static Curve getArcBetweenPartOffset(Curve partAOffsetCrv, Curve partBOffsetCrv, Curve PartASection, Curve PartBSection, Curve PartCSection, Curve PartDSection, double radius, double tol)
        {
            CurveIntersections partASectionInt = Intersection.CurveCurve(PartASection, PartCSection, tol, tol);
            CurveIntersections partBSectionInt = Intersection.CurveCurve(PartBSection, PartDSection, tol, tol);
            CurveIntersections offABSectionInt = Intersection.CurveCurve(partAOffsetCrv, partBOffsetCrv, tol, tol);
            Point3d ptV1 = new Point3d(offABSectionInt[0].PointA);
            Point3d ptV2 = new Point3d(offABSectionInt[0].PointA);
            ptV1.Transform(Transform.Translation(new Vector3d(partASectionInt[0].PointA - ptV1) / 10));
            ptV2.Transform(Transform.Translation(new Vector3d(partBSectionInt[0].PointA - ptV2) / 10));
            double para1;
            partAOffsetCrv.ClosestPoint(ptV1, out para1);
            double para2;
            partBOffsetCrv.ClosestPoint(ptV2, out para2);
            Curve nTShapeArc = Curve.CreateFillet(partAOffsetCrv, partBOffsetCrv, radius, para1, para2).ToNurbsCurve();
            // A failed fillet is only logged here; the null curve is still returned, and the
            // caller joins it with the rest of the outline.
            if (nTShapeArc == null)
            {
                csLogger.log("FAILED TO GENERATE FRAME");
            }
            return nTShapeArc;
        }

        /// <summary>
        /// Builds one frame per X position inside an upside, side and bottom plating, with a girder
        /// and a flatbar. The outline starts at the flatbar, follows a D-angled line with an R1
        /// fillet into the upside offset (A), an R2 fillet onto the side offset (B), and an R3
        /// fillet into a D-rotated bottom offset (C). The E-sized notch and R4 corner arcs then
        /// close it along the raw plating and girder.
        /// </summary>
        internal static void genType2(ObjRef girderRef, ObjRef fbRef, ObjRef upsideRef, ObjRef sideRef, ObjRef bottomRef, Type2Data type2Data)
        {
            Plane frameGenerationYZPlane = Plane.WorldYZ;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double tol = doc.ModelAbsoluteTolerance;

            int startPos = type2Data.startPos;
            int frameNum = type2Data.frameNum;
            int frameSpace = type2Data.frameSpace;
            double D = type2Data.D;
            double A = type2Data.A;
            double B = type2Data.B;
            double C = type2Data.C;
            double R1 = type2Data.R1;
            double R2 = type2Data.R2;
            double R3 = type2Data.R3;
            double R4 = type2Data.R4;
            double partThickness = type2Data.partThickness;
            double E = type2Data.E;
            bool addFlatbarToFrames = type2Data.addFlatbarToFrames;

            Brep girder = girderRef.Brep();
            Brep fb = fbRef.Brep();
            Brep upside = upsideRef.Brep();
            Brep side = sideRef.Brep();
            Brep bottom = bottomRef.Brep();

            List<Guid> framesToAdd = new List<Guid>();
            Dictionary<Guid, Curve> fbCrvsToMove = new Dictionary<Guid, Curve>();

            int currentFrameNo = 0;
            for (int i = startPos; i <= startPos + frameNum * frameSpace; i += frameSpace)
            {
                currentFrameNo++;
                frameGenerationYZPlane = Plane.WorldYZ;
                frameGenerationYZPlane.Translate(new Vector3d(new Point3d(i, 0, 0)));

                Curve[] girder_crv;
                Point3d[] rest;
                Intersection.BrepPlane(girder, frameGenerationYZPlane, tol, out girder_crv, out rest);
                Curve[] fb_crv;
                Point3d[] rest2;
                Intersection.BrepPlane(fb, frameGenerationYZPlane, tol, out fb_crv, out rest2);
                Curve[] upside_crv;
                Point3d[] rest3;
                Intersection.BrepPlane(upside, frameGenerationYZPlane, tol, out upside_crv, out rest3);
                Curve[] side_crv;
                Point3d[] rest4;
                Intersection.BrepPlane(side, frameGenerationYZPlane, tol, out side_crv, out rest4);
                Curve[] bottom_crv;
                Point3d[] rest5;
                Intersection.BrepPlane(bottom, frameGenerationYZPlane, tol, out bottom_crv, out rest5);

                if (girder_crv == null || fb_crv == null || upside_crv == null || side_crv == null || bottom_crv == null)
                {
                    csLogger.log("Passing frame " + currentFrameNo + " since selected parts not intersecting at the frame position " + i);
                    continue;
                }
                else
                {
                    if (girder_crv.Count() == 0 || fb_crv.Count() == 0 || upside_crv.Count() == 0 || side_crv.Count() == 0 || bottom_crv.Count() == 0)
                    {
                        csLogger.log("Passing frame " + currentFrameNo + " since selected parts not intersecting at the frame position " + i);
                        continue;
                    }
                }

                // Only the girder and flatbar sections set the reference centre for this layout.
                Curve[] allFrameCutterCrvs = girder_crv.Union(fb_crv).ToArray();

                Curve girderBorderCrv = Curve.JoinCurves(girder_crv, tol)[0];
                Curve fbBorderCrv = Curve.JoinCurves(fb_crv, tol)[0];
                Curve upsideBorderCrv = Curve.JoinCurves(upside_crv, tol)[0];
                Curve sideBorderCrv = Curve.JoinCurves(side_crv, tol)[0];
                Curve bottomBorderCrv = Curve.JoinCurves(bottom_crv, tol)[0];
                // Only the bottom is split into segments; the upside and side arrays stay as the
                // raw section pieces.
                bottom_crv = bottomBorderCrv.DuplicateSegments();

                BoundingBox allBorderCrvsBB = BoundingBox.Unset;
                foreach (Curve bordCrv in allFrameCutterCrvs)
                {
                    if (allBorderCrvsBB.Area == 0)
                        allBorderCrvsBB = bordCrv.GetBoundingBox(true);
                    else
                        allBorderCrvsBB.Union(bordCrv.GetBoundingBox(true));
                }

                Point3d BBcenterMidPt = allBorderCrvsBB.Center;

                // Despite the variable names, this is the intersection of the upside and side
                // sections, and it serves as the main corner point for the rest of the outline.
                CurveIntersections bottomCrvandSideCrvInt = Intersection.CurveCurve(upsideBorderCrv, sideBorderCrv, tol, tol);
                Point3d bottomcrvandSideCrvIntPt = new Point3d() ;
                // The first point event wins; overlap events are skipped in this loop.
                foreach(IntersectionEvent isEvent in bottomCrvandSideCrvInt)
                {
                    if(isEvent.IsPoint)
                    {
                        bottomcrvandSideCrvIntPt = isEvent.PointA;
                        break;
                    }
                }

                // When no point event is found, the value stays at the origin. The first event is
                // then treated as an overlap, and the point is taken from the shorter piece of the
                // upside split at that overlap, at its point nearest the centre.
                if(bottomcrvandSideCrvIntPt == new Point3d())
                {
                    Curve[] splitedBottomLine = upsideBorderCrv.Split(new double[] { bottomCrvandSideCrvInt[0].OverlapA.T0, bottomCrvandSideCrvInt[0].OverlapA.T1 });
                    Curve selBottomCrv = null;
                    if (splitedBottomLine[0].GetLength() < splitedBottomLine[1].GetLength())
                        selBottomCrv = splitedBottomLine[0];
                    else
                        selBottomCrv = splitedBottomLine[1];

                    double parambottomCrv;
                    selBottomCrv.ClosestPoint(BBcenterMidPt, out parambottomCrv);
                    bottomcrvandSideCrvIntPt = selBottomCrv.PointAt(parambottomCrv);
                }

                double paramFb;
                // fbAndBottomLineIntPt is the flatbar point nearest the corner; clPt1 projects it
                // onto the upside, giving the first line of the outline.
                fbBorderCrv.ClosestPoint(bottomcrvandSideCrvIntPt, out paramFb);
                Point3d fbAndBottomLineIntPt = fbBorderCrv.PointAt(paramFb);
                double paramBottom;
                upsideBorderCrv.ClosestPoint(fbAndBottomLineIntPt, out paramBottom);
                Point3d clPt1 = upsideBorderCrv.PointAt(paramBottom);

                // The line from the flatbar point to the upside is rotated by D about the flatbar
                // point, toward the side whose midpoint lies nearer the corner.
                Curve FramePart1 = getCloserRotation(D, new Line(fbAndBottomLineIntPt, clPt1).ToNurbsCurve(), frameGenerationYZPlane, fbAndBottomLineIntPt, bottomcrvandSideCrvIntPt);

                // The nearest upside piece, offset by A toward the centre.
                Curve FramePart2LineOff = getFinalOffsetCrv(upside_crv, BBcenterMidPt, frameGenerationYZPlane, A, tol);
                double paramF2;
                // paramF2 is the rotated line's start parameter, used as the fillet pick point.
                FramePart1.ClosestPoint(FramePart1.PointAtStart, out paramF2);
                Point3d pointOnParentFramePart2Line;
                // The offset's end nearer the corner is the R1 pick point; the end farther away is
                // used for the R2 fillet below.
                if (FramePart2LineOff.PointAtStart.DistanceTo(bottomcrvandSideCrvIntPt) < FramePart2LineOff.PointAtEnd.DistanceTo(bottomcrvandSideCrvIntPt))
                    pointOnParentFramePart2Line = FramePart2LineOff.PointAtStart;
                else
                    pointOnParentFramePart2Line = FramePart2LineOff.PointAtEnd;
                double paramF1;
                FramePart2LineOff.ClosestPoint(pointOnParentFramePart2Line, out paramF1);
                // Rounds the upside offset into the rotated line with radius R1.
                Arc FramePart2Arc = Curve.CreateFillet(FramePart2LineOff, FramePart1, R1, paramF1, paramF2);
                // Connects the flatbar point straight to the end point of the R1 fillet.
                Curve FramePart7PartLine = new Line(fbAndBottomLineIntPt, FramePart2Arc.EndPoint).ToNurbsCurve();
                Curve FramePart2Arccrv = FramePart2Arc.ToNurbsCurve();

                // The nearest side piece, offset by B toward the centre.
                Curve FramePart3LineOff = getFinalOffsetCrv(side_crv, BBcenterMidPt, frameGenerationYZPlane, B, tol);
                CurveIntersections part7andFrame2ArcIntPts = Intersection.CurveCurve(FramePart2LineOff, FramePart3LineOff, tol, tol);
                Point3d pointOnParentFrame3Line;
                // Both pick points for the R2 fillet are the offset ends farther from the corner,
                // so this fillet lands at the opposite end of the upside offset.
                if (FramePart2LineOff.PointAtStart.DistanceTo(bottomcrvandSideCrvIntPt) > FramePart2LineOff.PointAtEnd.DistanceTo(bottomcrvandSideCrvIntPt))
                    pointOnParentFrame3Line = FramePart2LineOff.PointAtStart;
                else
                    pointOnParentFrame3Line = FramePart2LineOff.PointAtEnd;
                double paramF3;
                FramePart2LineOff.ClosestPoint(pointOnParentFrame3Line, out paramF3);
                Point3d pointOnParentFrame3;
                if (FramePart3LineOff.PointAtStart.DistanceTo(bottomcrvandSideCrvIntPt) > FramePart3LineOff.PointAtEnd.DistanceTo(bottomcrvandSideCrvIntPt))
                    pointOnParentFrame3 = FramePart3LineOff.PointAtStart;
                else
                    pointOnParentFrame3 = FramePart3LineOff.PointAtEnd;
                double paramF4;
                FramePart3LineOff.ClosestPoint(pointOnParentFrame3, out paramF4);
                Arc FramePart3Arc = Curve.CreateFillet(FramePart3LineOff, FramePart2LineOff, R2, paramF4, paramF3);

                CurveIntersections frame7QutPartInts = Intersection.CurveCurve(FramePart2LineOff, FramePart2Arc.ToNurbsCurve(), tol, tol);
                CurveIntersections frame7QutPartInt2s = Intersection.CurveCurve(FramePart2LineOff, FramePart3Arc.ToNurbsCurve(), tol, tol);
                // paramF3 and paramF4 are reused here as the trim parameters where the upside
                // offset meets the R1 and R2 fillets.
                FramePart2LineOff.ClosestPoint(frame7QutPartInts[0].PointA, out paramF3);
                FramePart2LineOff.ClosestPoint(frame7QutPartInt2s[0].PointA, out paramF4);
                // Index 1 is taken as the stretch of upside offset between the two fillets.
                Curve FramePart2LineVertical = FramePart2LineOff.Split(new double[] { paramF3, paramF4 })[1];

                // The raw nearest bottom segment, and its copy offset by C toward the centre.
                Curve FramePart4LineOff = getToOffsetCrv(bottom_crv, BBcenterMidPt);
                CurveIntersections frame4Linein1Ints = Intersection.CurveCurve(FramePart4LineOff, FramePart3LineOff, tol, tol);
                Curve FramePart5LineOff = getFinalOffsetCrv(bottom_crv, BBcenterMidPt, frameGenerationYZPlane, C, tol);
                CurveIntersections frame4Linein2Ints = Intersection.CurveCurve(FramePart5LineOff, FramePart3LineOff, tol, tol);
                FramePart4LineOff.ClosestPoint(FramePart5LineOff.PointAtNormalizedLength(0.5), out paramF3);
                // If the bottom offset does not reach the side offset, this position adds no
                // frame, and no log entry is written for it.
                if (frame4Linein2Ints.Count > 0)
                {
                    // The bottom offset is rotated by D about its crossing with the side offset,
                    // toward the side whose midpoint lies nearer the raw bottom segment.
                    Curve FramePart4Arc = getCloserRotation(D, FramePart5LineOff.ToNurbsCurve(), frameGenerationYZPlane, frame4Linein2Ints[0].PointA, FramePart4LineOff.PointAt(paramF3));

                    Point3d FramePart4Arc1;
                    // The end of the side offset nearer the corner is the R3 fillet pick point on
                    // the side offset.
                    if (FramePart3LineOff.PointAtStart.DistanceTo(bottomcrvandSideCrvIntPt) < FramePart3LineOff.PointAtEnd.DistanceTo(bottomcrvandSideCrvIntPt))
                        FramePart4Arc1 = FramePart3LineOff.PointAtStart;
                    else
                        FramePart4Arc1 = FramePart3LineOff.PointAtEnd;
                    double paramF16;
                    FramePart3LineOff.ClosestPoint(FramePart4Arc1, out paramF16);
                    Line FramePart4Arc1InfiniteLine = new Line(FramePart4Arc.PointAtStart, FramePart4Arc.PointAtEnd);
                    Line FramePart4LineOffInfiniteLine = new Line(FramePart4LineOff.PointAtStart, FramePart4LineOff.PointAtEnd);
                    double param251;
                    double param26;
                    double paramT;
                    // Intersects the infinite extensions of the rotated line and the raw bottom
                    // segment; param251 locates that meeting point on the rotated line.
                    Intersection.LineLine(FramePart4Arc1InfiniteLine, FramePart4LineOffInfiniteLine, out param251, out param26);
                    FramePart4Arc.ClosestPoint(FramePart4Arc1InfiniteLine.PointAt(param251), out paramT);
                    // Rounds the rotated bottom line into the side offset with radius R3.
                    Arc FramePart4Fillet = Curve.CreateFillet(FramePart4Arc, FramePart3LineOff, R3, paramT, paramF16);
                    CurveIntersections frame4Linein3Ints = Intersection.CurveCurve(FramePart3Arc.ToNurbsCurve(), FramePart3LineOff, tol, tol);
                    CurveIntersections frame4Linein4Ints = Intersection.CurveCurve(FramePart4Fillet.ToNurbsCurve(), FramePart3LineOff, tol, tol);
                    FramePart3LineOff.ClosestPoint(frame4Linein3Ints[0].PointA, out paramF3);
                    FramePart3LineOff.ClosestPoint(frame4Linein4Ints[0].PointA, out paramF4);
                    // Index 1 is taken as the side offset between the R2 and R3 fillets.
                    Curve FramePart3LineOffSplit3 = FramePart3LineOff.Split(new double[] { paramF3, paramF4 })[1];

                    // The notch circle is centred where the rotated line meets the bottom, with
                    // radius E / √2; for example, E = 100 gives a radius of about 70.71.
                    Circle framepart4arcInternalToCenter = new Circle(frameGenerationYZPlane, FramePart4Arc1InfiniteLine.PointAt(param251), E / Math.Sqrt(2));
                    CurveIntersections frame4Linein6Ints = Intersection.CurveCurve(framepart4arcInternalToCenter.ToNurbsCurve(), FramePart4LineOff, tol, tol);
                    Curve sideOffsetCrv = getToOffsetCrv(side_crv, BBcenterMidPt);
                    double paramSide;
                    sideOffsetCrv.ClosestPoint(FramePart4Arc1InfiniteLine.PointAt(param251), out paramSide);
                    Line framepart4arcInternalToCenterCrvInfLine = new Line(frame4Linein6Ints[0].PointA, framepart4arcInternalToCenter.Center);
                    // CurveLine treats the line through the first bottom hit and the circle's
                    // centre as infinite, so it finds where that direction reaches the raw side;
                    // this point centres the lower R4 circle.
                    CurveIntersections frame4Linein7Ints = Intersection.CurveLine(sideOffsetCrv, framepart4arcInternalToCenterCrvInfLine, tol, tol);
                    Point3d parampart4arcMovePt1 = frame4Linein7Ints[0].PointA;
                    Point3d parampart4arcMovePt2 = new Point3d();
                    if (frame4Linein6Ints.Count == 1)
                    {
                        parampart4arcMovePt2 = frame4Linein6Ints[0].PointA;
                    }
                    else
                    {
                        if (frame4Linein6Ints[0].PointA.DistanceTo(parampart4arcMovePt1) < frame4Linein6Ints[1].PointA.DistanceTo(parampart4arcMovePt1))
                            parampart4arcMovePt2 = frame4Linein6Ints[0].PointA;
                        else
                            parampart4arcMovePt2 = frame4Linein6Ints[1].PointA;
                    }
                    Line prefilletLine = new Line(FramePart4Arc.PointAtStart, FramePart4Arc.PointAtEnd);
                    // Where the notch circle crosses the rotated line. With two crossings, the one
                    // nearer the R3 fillet's start is kept.
                    CurveIntersections part4FilletInt = Intersection.CurveLine(framepart4arcInternalToCenter.ToNurbsCurve(), prefilletLine, tol, tol);
                    Point3d param4arcMovePt1 = new Point3d();
                    if (part4FilletInt.Count == 1)
                    {
                        param4arcMovePt1 = part4FilletInt[0].PointA;
                    }
                    else
                    {
                        if (part4FilletInt[0].PointA.DistanceTo(FramePart4Fillet.StartPoint) < part4FilletInt[1].PointA.DistanceTo(FramePart4Fillet.StartPoint))
                            param4arcMovePt1 = part4FilletInt[0].PointA;
                        else
                            param4arcMovePt1 = part4FilletInt[1].PointA;
                    }
                    double param4arcMovePt2param;
                    FramePart4Arc.ClosestPoint(FramePart4Fillet.StartPoint, out param4arcMovePt2param);
                    double param4arcMovePt1param;
                    FramePart4Arc.ClosestPoint(param4arcMovePt1, out param4arcMovePt1param);
                    // The rotated line is cut at the fillet start and at the notch point, and
                    // index 1 is taken as the piece between them.
                    Curve[] splitArcInParts = FramePart4Arc.Split(new double[] { param4arcMovePt2param, param4arcMovePt1param });
                    Curve framepart4arcInternalArc = splitArcInParts[1];

                    double paramBottomLine;
                    FramePart4LineOff.ClosestPoint(param4arcMovePt1, out paramBottomLine);
                    // Drops straight from the notch point to the raw bottom segment.
                    Curve framepart4LineInternalFill = new Line(param4arcMovePt1, FramePart4LineOff.PointAt(paramBottomLine)).ToNurbsCurve();

                    // The lower R4 circle sits on the side point found through the notch
                    // direction; its arc links the bottom foot line to the raw side.
                    Circle bottomCornerCircle = new Circle(frameGenerationYZPlane, parampart4arcMovePt1, R4);
                    Curve bottomCornerCircleCrv = bottomCornerCircle.ToNurbsCurve();
                    double paramBC1;
                    bottomCornerCircleCrv.ClosestPoint(FramePart4LineOff.PointAt(paramBottomLine), out paramBC1);
                    Curve bottomCornerLine = new Line(FramePart4LineOff.PointAt(paramBottomLine), bottomCornerCircleCrv.PointAt(paramBC1)).ToNurbsCurve();
                    CurveIntersections bottomCornerSideInts = Intersection.CurveCurve(bottomCornerCircleCrv, sideOffsetCrv, tol, tol);
                    Point3d bottomCornerSidePt;
                    // The || short-circuits, so with a single hit the second event is never read;
                    // with two hits, the one nearer the main corner is kept.
                    if (bottomCornerSideInts.Count == 1 || bottomCornerSideInts[0].PointA.DistanceTo(bottomcrvandSideCrvIntPt) < bottomCornerSideInts[1].PointA.DistanceTo(bottomcrvandSideCrvIntPt))
                        bottomCornerSidePt = bottomCornerSideInts[0].PointA;
                    else
                        bottomCornerSidePt = bottomCornerSideInts[1].PointA;
                    double paramBC2;
                    bottomCornerCircleCrv.ClosestPoint(bottomCornerSidePt, out paramBC2);
                    Curve[] bottomCornerArcs = bottomCornerCircleCrv.Split(new double[] { paramBC1, paramBC2 });
                    Curve bottomCornerArc = null;
                    if (bottomCornerArcs[0].GetLength() < bottomCornerArcs[1].GetLength())
                        bottomCornerArc = bottomCornerArcs[0];
                    else
                        bottomCornerArc = bottomCornerArcs[1];

                    // The upper R4 circle is centred on the upside-side corner point; it rounds
                    // that corner between the raw side and the raw upside.
                    Circle topCornerCircle = new Circle(frameGenerationYZPlane, bottomcrvandSideCrvIntPt, R4);
                    Curve topCornerCircleCrv = topCornerCircle.ToNurbsCurve();
                    CurveIntersections topCornerSideInts = Intersection.CurveCurve(topCornerCircleCrv, sideOffsetCrv, tol, tol);
                    double paramS1;
                    // With two hits on the side, the one nearer the centre is the cut point for
                    // the side trim.
                    sideOffsetCrv.ClosestPoint(topCornerSideInts.Count == 1 || topCornerSideInts[0].PointA.DistanceTo(BBcenterMidPt) < topCornerSideInts[1].PointA.DistanceTo(BBcenterMidPt) ? topCornerSideInts[0].PointA : topCornerSideInts[1].PointA, out paramS1);
                    CurveIntersections bottomCornerArcSideInts = Intersection.CurveCurve(bottomCornerArc, sideOffsetCrv, tol, tol);
                    double paramS2;
                    sideOffsetCrv.ClosestPoint(bottomCornerArcSideInts[0].PointA, out paramS2);
                    // Index 1 is taken as the raw side between the upper and lower R4 arcs.
                    Curve sideLineBetweenCorners = sideOffsetCrv.Split(new double[] { paramS1, paramS2 })[1];

                    // The raw nearest upside piece, without offset.
                    Curve upsideOffsetCrv = getToOffsetCrv(upside_crv, BBcenterMidPt);
                    CurveIntersections topCornerUpsideInts = Intersection.CurveCurve(topCornerCircleCrv, upsideOffsetCrv, tol, tol);
                    Point3d topCornerUpsidePt;
                    Point3d topCornerSidePt;
                    if (topCornerUpsideInts.Count == 1)
                    {
                        topCornerUpsidePt = topCornerUpsideInts[0].PointA;
                    }
                    else
                    {
                        if (topCornerUpsideInts[0].PointA.DistanceTo(BBcenterMidPt) < topCornerUpsideInts[1].PointA.DistanceTo(BBcenterMidPt))
                            topCornerUpsidePt = topCornerUpsideInts[0].PointA;
                        else
                            topCornerUpsidePt = topCornerUpsideInts[1].PointA;
                    }
                    if (topCornerSideInts.Count == 1)
                    {
                        topCornerSidePt = topCornerSideInts[0].PointA;
                    }
                    else
                    {
                        if (topCornerSideInts[0].PointA.DistanceTo(BBcenterMidPt) < topCornerSideInts[1].PointA.DistanceTo(BBcenterMidPt))
                            topCornerSidePt = topCornerSideInts[0].PointA;
                        else
                            topCornerSidePt = topCornerSideInts[1].PointA;
                    }
                    double paramTC1;
                    topCornerCircleCrv.ClosestPoint(topCornerUpsidePt, out paramTC1);
                    double paramTC2;
                    topCornerCircleCrv.ClosestPoint(topCornerSidePt, out paramTC2);
                    Curve[] topCornerArcs = topCornerCircleCrv.Split(new double[] { paramTC1, paramTC2 });
                    Curve topCornerArc = null;
                    if (topCornerArcs[0].GetLength() < topCornerArcs[1].GetLength())
                        topCornerArc = topCornerArcs[0];
                    else
                        topCornerArc = topCornerArcs[1];

                    // A third R4 circle is centred on the girder point nearest the corner. Its
                    // shorter arc runs between the directions of the corner and of the girder
                    // point nearest the flatbar.
                    double paramG1;
                    girderBorderCrv.ClosestPoint(bottomcrvandSideCrvIntPt, out paramG1);
                    Point3d girderCornerCenter = girderBorderCrv.PointAt(paramG1);
                    Circle girderCornerCircle = new Circle(frameGenerationYZPlane, girderCornerCenter, R4);
                    Curve girderCornerCircleCrv = girderCornerCircle.ToNurbsCurve();
                    double paramGC1;
                    girderCornerCircleCrv.ClosestPoint(bottomcrvandSideCrvIntPt, out paramGC1);
                    double paramG2;
                    girderBorderCrv.ClosestPoint(fbAndBottomLineIntPt, out paramG2);
                    Point3d girderFbPt = girderBorderCrv.PointAt(paramG2);
                    double paramGC2;
                    girderCornerCircleCrv.ClosestPoint(girderFbPt, out paramGC2);
                    Curve[] girderCornerArcs = girderCornerCircleCrv.Split(new double[] { paramGC1, paramGC2 });
                    Curve girderCornerArc = null;
                    if (girderCornerArcs[0].GetLength() < girderCornerArcs[1].GetLength())
                        girderCornerArc = girderCornerArcs[0];
                    else
                        girderCornerArc = girderCornerArcs[1];

                    // The raw upside is trimmed between the upper R4 arc and the first crossing
                    // with the girder arc.
                    CurveIntersections upsideGirderArcInts = Intersection.CurveCurve(upsideOffsetCrv, girderCornerArc, tol, tol);
                    double paramU1;
                    upsideOffsetCrv.ClosestPoint(topCornerUpsidePt, out paramU1);
                    double paramU2;
                    upsideOffsetCrv.ClosestPoint(upsideGirderArcInts[0].PointA, out paramU2);
                    Curve upsideLineBetweenCorners = upsideOffsetCrv.Split(new double[] { paramU1, paramU2 })[1];

                    double paramGA;
                    girderCornerArc.ClosestPoint(girderFbPt, out paramGA);
                    // A fourth R4 circle at the girder point nearest the flatbar; its shorter arc
                    // turns from the girder arc toward the flatbar point.
                    Circle fbCornerCircle = new Circle(frameGenerationYZPlane, girderFbPt, R4);
                    Curve fbCornerCircleCrv = fbCornerCircle.ToNurbsCurve();
                    double paramFC1;
                    fbCornerCircleCrv.ClosestPoint(fbAndBottomLineIntPt, out paramFC1);
                    double paramFC2;
                    fbCornerCircleCrv.ClosestPoint(girderCornerArc.PointAt(paramGA), out paramFC2);
                    Curve[] fbCornerArcs = fbCornerCircleCrv.Split(new double[] { paramFC1, paramFC2 });
                    Curve fbCornerArc = null;
                    if (fbCornerArcs[0].GetLength() < fbCornerArcs[1].GetLength())
                        fbCornerArc = fbCornerArcs[0];
                    else
                        fbCornerArc = fbCornerArcs[1];
                    double paramFA1;
                    fbCornerArc.ClosestPoint(fbAndBottomLineIntPt, out paramFA1);
                    double paramFA2;
                    fbCornerArc.ClosestPoint(girderCornerArc.PointAt(paramGA), out paramFA2);
                    // Two short lines close the gaps between the girder arc, the flatbar arc and
                    // the flatbar point.
                    Curve girderToFbCornerLine = new Line(girderCornerArc.PointAt(paramGA), fbCornerArc.PointAt(paramFA2)).ToNurbsCurve();
                    Curve fbCornerToFbLine = new Line(fbCornerArc.PointAt(paramFA1), fbAndBottomLineIntPt).ToNurbsCurve();

                    // All 17 pieces must close into one loop within tolerance; only the first
                    // joined curve becomes the frame outline.
                    Curve cutoutCurve = Curve.JoinCurves(new Curve[] { fbCornerArc, FramePart7PartLine, FramePart2Arccrv, FramePart2LineVertical, FramePart3Arc.ToNurbsCurve(), FramePart3LineOffSplit3, FramePart4Fillet.ToNurbsCurve(), framepart4arcInternalArc, framepart4LineInternalFill, bottomCornerLine, sideLineBetweenCorners, upsideLineBetweenCorners, girderToFbCornerLine, fbCornerToFbLine, bottomCornerArc, topCornerArc, girderCornerArc }, tol)[0];
                    // The flatbar curve runs from the flatbar point through the R1, R2 and R3
                    // fillets to the notch.
                    Curve selFbCrvToMove = Curve.JoinCurves(new Curve[] { FramePart7PartLine, FramePart2Arccrv, FramePart2LineVertical, FramePart3Arc.ToNurbsCurve(), FramePart3LineOffSplit3, FramePart4Fillet.ToNurbsCurve(), framepart4arcInternalArc }, tol)[0];

                    Brep leftPartCutter = Brep.CreatePlanarBreps(cutoutCurve, tol)[0];
                    Surface leftPart = leftPartCutter.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                    Guid framePartGuid = doc.Objects.AddBrep(leftPartCutter);
                    framesToAdd.Add(framePartGuid);
                    fbCrvsToMove.Add(framePartGuid, selFbCrvToMove);
                }
            }

            // Same part definition sequence as genType1, written with an else instead of an early
            // return.
            CmdDefinePart.RawPartAndCreateParts = new Dictionary<Guid, Guid>();
            if(framesToAdd.Count == 0)
            {
                csLogger.log("COULD NOT CREATE ANY FRAMES WITH GIVEN INPUTS!");
            }
            else
            {
                Settings.Default.autoDefCrvOri = true;
                Settings.Default.Save();
                CmdDefinePart.allBreps = framesToAdd.Select(m => new ObjRef(m)).ToArray();
                CmdDefinePart.brepIndex = 0;
                CmdDefinePart.defBrepAsCrv(framesToAdd[0], doc, partThickness.ToString(), new ObjRef(framesToAdd[0]).Surface());
                foreach (var partTobeDef in framesToAdd)
                {
                    doc.Objects.Delete(new ObjRef(partTobeDef), true, true);
                }
                Settings.Default.autoDefCrvOri = false;
                Settings.Default.Save();

                if (addFlatbarToFrames)
                {
                    addFBToFrames(CmdDefinePart.RawPartAndCreateParts, fbCrvsToMove, tol, type2Data.fbType);
                }

            }

        }


        /// <summary>
        /// Rotates copies of the curve by +angle and -angle (in degrees) about rotateCenter in the
        /// plane, and returns the copy whose length midpoint lies nearer distanceComparisonPt. For
        /// example, with 30 the two copies differ by 60°.
        /// </summary>
        private static Curve getCloserRotation(double toArcDegree, NurbsCurve nurbsCurve, Plane cutterPlane, Point3d rotateCenter, Point3d distanceComparisonPt)
        {
            double Do = toArcDegree * Math.PI / 180;
            Curve FramePart1 = null;
            // Both copies are duplicates, so the input curve itself is not moved.
            Curve FramePart6Line1 = nurbsCurve.DuplicateCurve();
            Curve FramePart6Line2 = nurbsCurve.DuplicateCurve();
            FramePart6Line1.Transform(Transform.Rotation(Do, cutterPlane.Normal, rotateCenter));
            FramePart6Line2.Transform(Transform.Rotation(-Do, cutterPlane.Normal, rotateCenter));

            if (FramePart6Line1.PointAtNormalizedLength(0.5).DistanceTo(distanceComparisonPt) < FramePart6Line2.PointAtNormalizedLength(0.5).DistanceTo(distanceComparisonPt))
            {
                FramePart1 = FramePart6Line1;
            }
            else
            {
                FramePart1 = FramePart6Line2;
            }

            return FramePart1;
        }

        /// <summary>
        /// Picks the section piece nearest centerPt, offsets it by thickness to both sides, and
        /// returns the offset nearer centerPt. For example, a piece 500 from the centre with
        /// thickness 20 gives offsets about 480 and 520 away, and the 480 one is returned. The
        /// first curve of each Offset result is used.
        /// </summary>
        private static Curve getFinalOffsetCrv(Curve[] crvInts, Point3d centerPt, Plane cutterPlane, double thickness, double tol)
        {
            Curve selOffsetCrvPartAPart = getToOffsetCrv(crvInts, centerPt);
            Curve FramePart5Line1 = selOffsetCrvPartAPart.Offset(cutterPlane, thickness, tol, CurveOffsetCornerStyle.None)[0];
            Curve FramePart5Line2 = selOffsetCrvPartAPart.Offset(cutterPlane, -thickness, tol, CurveOffsetCornerStyle.None)[0];
            double param5;
            FramePart5Line1.ClosestPoint(centerPt, out param5);
            double param6;
            FramePart5Line2.ClosestPoint(centerPt, out param6);
            double part5Line1Dist = FramePart5Line1.PointAt(param5).DistanceTo(centerPt);
            double part5Line2Dist = FramePart5Line2.PointAt(param6).DistanceTo(centerPt);
            Curve FramePart5LineOff = null;
            if (part5Line1Dist < part5Line2Dist)
                FramePart5LineOff = FramePart5Line1;
            else
                FramePart5LineOff = FramePart5Line2;

            return FramePart5LineOff;
        }

        /// <summary>
        /// Returns the piece whose closest point lies nearest centerPt. Two pieces meeting at a
        /// corner can both be nearest through that shared point; distances within the model
        /// tolerance count as equal, and then the longer piece wins. It returns null when the array
        /// is empty or every piece is farther than the starting bound.
        /// </summary>
        private static Curve getToOffsetCrv(Curve[] crvInts, Point3d centerPt)
        {
            Curve selOffsetCrvPartA = null;
            // Starting bound for the search; a piece farther than this is never selected.
            double minDistPartA = 99000000;
            foreach (Curve crv in crvInts)
            {
                double paramsGA;
                crv.ClosestPoint(centerPt, out paramsGA);
                double distToBBoxCenterPartA = crv.PointAt(paramsGA).DistanceTo(centerPt);
                // Tie case: a new piece only replaces the current one when it is longer, so among
                // pieces that share the nearest corner, the longer run is kept.
                if (Math.Abs(distToBBoxCenterPartA - minDistPartA) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                {
                    double previousCrvLength = selOffsetCrvPartA.GetLength();
                    double newCrvLength = crv.GetLength();
                    if (previousCrvLength < newCrvLength)
                    {
                        selOffsetCrvPartA = crv;
                        minDistPartA = distToBBoxCenterPartA;
                    }
                }
                else if (distToBBoxCenterPartA < minDistPartA)
                {
                    selOffsetCrvPartA = crv;
                    minDistPartA = distToBBoxCenterPartA;
                }
            }

            return selOffsetCrvPartA;
        }
        #endregion

        /// <summary>
        /// Input values for genType1, copied into locals at the start of generation.
        /// </summary>
        internal class Type1Data
        {
            /// <summary>
            /// startPos, frameNum and frameSpace are whole model units along X; positions run from
            /// startPos, one step past frameNum steps.
            /// </summary>
            internal int startPos { get; set; }
            internal int frameNum { get; set; }
            internal int frameSpace { get; set; }
            /// <summary>
            /// Leg angle in degrees, converted to radians before the rotation.
            /// </summary>
            internal double D { get; set; }
            /// <summary>
            /// Inset of the T-shape top from the container section.
            /// </summary>
            internal double A { get; set; }
            /// <summary>
            /// R1 rounds the T-shape legs into the inset line; R2 sizes the girder circles.
            /// </summary>
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            /// <summary>
            /// Sent as text to CmdDefinePart when the parts are defined.
            /// </summary>
            internal double partThickness { get; set; }
            internal bool addFlatbarToFrames { get; set; }
            /// <summary>
            /// Profile text passed to the stiffener call for each flatbar.
            /// </summary>
            internal string fbType { get; set; }
        }

        /// <summary>
        /// Input values for genType3; A, B, C and D are the offsets of parts 1 to 4.
        /// </summary>
        internal class Type3Data
        {
            internal int startPos { get; set; }
            internal int frameNum { get; set; }
            internal int frameSpace { get; set; }
            /// <summary>
            /// Used as the offset of part 4, not as an angle.
            /// </summary>
            internal double D { get; set; }
            internal double A { get; set; }
            internal double B { get; set; }
            internal double C { get; set; }
            /// <summary>
            /// Radius of the four corner cutouts on the raw sections.
            /// </summary>
            internal double R5 { get; set; }
            /// <summary>
            /// R1 to R4 are the fillets at corners 1-2, 2-3, 3-4 and 4-1 of the offset ring.
            /// </summary>
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
            internal double R4 { get; set; }
            internal double partThickness { get; set; }
            internal bool addFlatbarToFrames { get; set; }
            internal string fbType { get; set; }
        }

        /// <summary>
        /// Input values for genType2.
        /// </summary>
        internal class Type2Data
        {
            internal int startPos { get; set; }
            internal int frameNum { get; set; }
            internal int frameSpace { get; set; }
            /// <summary>
            /// Angle in degrees, used both for the flatbar-to-upside line and for the rotated
            /// bottom offset.
            /// </summary>
            internal double D { get; set; }
            //upside
            internal double A { get; set; }
            //side
            internal double B { get; set; }
            //bottom
            internal double C { get; set; }
            /// <summary>
            /// Sets the notch circle radius to E / √2.
            /// </summary>
            internal double E { get; set; }
            /// <summary>
            /// R1 rounds the flatbar line into the upside offset, R2 rounds the upside offset into
            /// the side offset, and R3 rounds the side offset into the rotated bottom line.
            /// </summary>
            internal double R1 { get; set; }
            internal double R2 { get; set; }
            internal double R3 { get; set; }
            /// <summary>
            /// Shared radius of all four corner circles at the side, upside, girder and flatbar.
            /// </summary>
            internal double R4 { get; set; }
            internal double partThickness { get; set; }
            internal bool addFlatbarToFrames { get; set; }
            internal string fbType { get; set; }

        }
    }
}
