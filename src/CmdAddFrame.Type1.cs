/*
 * Builds "Type 1" frame outlines across a run of positions by slicing the selected container,
 * girder and optional flatbar geometry with a plane at each position. RunCommand only opens
 * FormAddFrames; that form is expected to call getStartPosition to turn its text into a start
 * coordinate, then genType1. genType1 steps through the positions and hands each one to
 * processType1Pos, which calls getType1CurvesAtPos for the outline and its top curve, adds the
 * planar surface to the document and records both. Once every position is done, the collected
 * surfaces are either defined as frames together with their top curves or made into solids.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Enums;
using Rhino.DocObjects;
using TalnoLor.Logic.Objects;
using System.Globalization;
using System.Text.RegularExpressions;
using TalnoLor.Logic.Extensions;

namespace TalnoLor
{
    [CommandStyle(Style.ScriptRunner)]
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Holds the most recently constructed command object so Instance can return it.
        /// </summary>
        static CmdAddFrame _instance;

        /// <summary>
        /// Each new instance replaces the stored one, so Instance returns the last object built.
        /// </summary>
        public CmdAddFrame()
        {
            _instance = this;
        }

        /// <summary>
        /// Returns the stored object; it stays null until a constructor has run.
        /// </summary>
        public static CmdAddFrame Instance { get { return _instance; } }

        /// <summary>
        /// The fixed, non-localized name that users type to start the command.
        /// </summary>
        public override string EnglishName { get { return "nsAddFrame"; } }

        /// <summary>
        /// Opens the add-frames window without waiting for it. An already open add-frames window
        /// ends the command with success, while an open type-specific frame window stops it with an
        /// exception.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // When FormAddFrames is already open, a second copy is not created.
            csFormHandler.CheckOpenForm("FormAddFrames", out bool isOpen);
            if(isOpen) return Result.Success;

            // Each of the five per-type frame windows is looked up by name in the open-forms
            // collection. A match shows a message and throws, so the command never reaches the
            // point where a new window is created.
            if (System.Windows.Forms.Application.OpenForms["FormType1Frame"] != null)
            {
                csLogger.showMB("Type 1 Frame Form is already opened!");
                throw new Exception();
            }

            if (System.Windows.Forms.Application.OpenForms["FormType2Frame"] != null)
            {
                csLogger.showMB("Type 2 Frame Form is already opened!");
                throw new Exception();
            }

            if (System.Windows.Forms.Application.OpenForms["FormType3Frame"] != null)
            {
                csLogger.showMB("Type 3 Frame Form is already opened!");
                throw new Exception();
            }

            if (System.Windows.Forms.Application.OpenForms["FormType4Frame"] != null)
            {
                csLogger.showMB("Type 4 Frame Form is already opened!");
                throw new Exception();
            }

            if (System.Windows.Forms.Application.OpenForms["FormType5Frame"] != null)
            {
                csLogger.showMB("Type 5 Frame Form is already opened!");
                throw new Exception();
            }

            // Show is non-blocking, so RunCommand returns Success while the window stays open.
            FormAddFrames form = new FormAddFrames();
            form.BringToFront();
            form.Show();
            return Result.Success;
        }

        /// <summary>
        /// Turns text such as "12", "-5", "12+300", "12-300", "-5+100" or "-5-100" into an integer
        /// coordinate. It looks up the frame whose NumberV2 equals the parsed number in the cached
        /// frame table, then adds the signed offset to that frame's Position.
        /// </summary>
        internal static int getStartPosition(string tbText)
        {
            //parse frame pos
            int startPos = 0;
            try
            {
                // Frame numbers are resolved against this cached list, so the cache must already
                // hold the frame table.
                List<csFrame> frames = csFramePositionHandler.ParseCache();
                double offset = 0;
                double frameNum;

                // Two dashes mean a negative frame number with a negative offset. For "-5-100",
                // the split drops the empty leading part and gives {"5","100"}, so frameNum is the
                // negated ToNum of "5" and offset is -100.
                if (Regex.Matches(tbText, Regex.Escape("-")).Count == 2)
                {
                    string[] numParts = tbText.Split("-".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                    frameNum = -numParts[0].ToNum();
                    offset = -double.Parse(numParts[1], CultureInfo.InvariantCulture);

                }
                else if (Regex.Matches(tbText, Regex.Escape("-")).Count == 1 && Regex.Matches(tbText, Regex.Escape("+")).Count == 1)
                {
                    // Text with one dash and one plus is split on "+". "-5+100" gives
                    // {"-5","100"}, so the minus stays with the frame number and the offset is
                    // +100. This test comes before the single-dash test; otherwise "-5+100" would
                    // be treated as a plain negative number.
                    string[] numParts = tbText.Split("+".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                    frameNum = numParts[0].ToNum();
                    offset = double.Parse(numParts[1], CultureInfo.InvariantCulture);
                }
                else if (Regex.Matches(tbText, Regex.Escape("-")).Count == 1)
                {
                    // A single leading dash is a negative frame number with no offset, so the
                    // whole text goes to ToNum.
                    if (tbText.StartsWith("-"))
                    {
                        frameNum = tbText.ToNum();
                    }
                    else
                    {
                        // A single dash that is not at the start is a subtraction. "12-300" gives
                        // frameNum from "12" and offset -300.
                        string[] numParts = tbText.Split("-".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                        frameNum = numParts[0].ToNum();
                        offset = -double.Parse(numParts[1], CultureInfo.InvariantCulture);
                    }
                }
                    
                else if (Regex.Matches(tbText, Regex.Escape("+")).Count == 1)
                {
                    // A single plus is an addition. "12+300" gives frameNum from "12" and offset
                    // +300.
                    string[] numParts = tbText.Split("+".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                    frameNum = numParts[0].ToNum();
                    offset = double.Parse(numParts[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    // Text with no sign characters is only a frame number, and the offset stays 0.
                    frameNum = tbText.ToNum();
                }

                // First throws when no cached frame has this NumberV2. The catch below reports
                // that as invalid text.
                double corePos = frames.Where(r => r.NumberV2 == frameNum).First().Position;

                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbour. A Position of 1200.5 with offset 0 gives 1200.
                startPos = Convert.ToInt32(corePos + offset);
            }
            catch (Exception)
            {
                // Any parse, index or lookup failure shows a single message, then throws a plain
                // Exception so the caller stops. A text such as "12-" has no second part after
                // splitting, so it ends here.
                csLogger.showMB("Start position text is not valid!");
                throw new Exception();
            }
            return startPos;

        }

        /// <summary>
        /// Generates one frame per step from startPos. With startPos 1000, frameNum 3 and
        /// frameSpace 600, the cut positions are 1000, 1600 and 2200. isTransversal chooses cuts
        /// across X (true) or across Y (false).
        /// </summary>
        internal static void genType1(ObjRef[] containerPartRefs, ObjRef[] leftGirderRefs, ObjRef[] rightGirderRefs, ObjRef leftFBRef, ObjRef rightFBRef, Type1Data type1Data, bool isTransversal)
        {
            //generate curve on x value
            Plane cutPlane = Plane.WorldYZ;

            //active document
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            double tol = 0.1;

            // Only startPos, frameNum, frameSpace, define, fbType, partThickness,
            // addFlatbarToFrames and material are used here. getType1CurvesAtPos reads the shape
            // settings from type1Data itself.
            int startPos = type1Data.startPos;
            int frameNum = type1Data.frameNum;
            int frameSpace = type1Data.frameSpace;
            double angleDeg = type1Data.D;
            double typeAngleDeg = type1Data.A;
            double arcR1 = type1Data.R1;
            double arcR2 = type1Data.R2;
            double arcR3 = type1Data.R3;
            double prtThck = type1Data.partThickness;
            bool constantRFirstBottomFBR = true;
            bool addFlatbarToFrames = type1Data.addFlatbarToFrames;
            // Sets the class-level frameMaterial before any frame is built.
            frameMaterial = type1Data.material;

            csLogger.log("Getting trimmed surface breps..");
            // Every selected ref is taken as a surface and then cast to BrepFace. When the cast
            // gives null, DuplicateFace throws before any frame is created.
            Surface[] containerSurfaces = containerPartRefs.Select(r => r.Surface()).ToArray();
            Surface[] leftGirderSurfaces = leftGirderRefs.Select(r => r.Surface()).ToArray();
            Surface[] rightGirderSurfaces = rightGirderRefs.Select(r => r.Surface()).ToArray();
            // Each face is copied into its own brep together with its trims, so the plane
            // intersections follow the trimmed shape rather than the underlying untrimmed surface.
            Brep[] containerBreps = containerSurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            Brep[] leftGirderBreps = leftGirderSurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            Brep[] rightGirderBreps = rightGirderSurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
            csLogger.log("Trimmed surface breps received.");

            // The flatbar refs are optional. A null ref leaves its brep null, and
            // getType1CurvesAtPos then skips that side's flatbar cut.
            Brep leftFBBrep = leftFBRef == null ? null : leftFBRef.Brep();
            Brep rightFBBrep = rightFBRef == null ? null : rightFBRef.Brep();

            List<Guid> guidList = new List<Guid>();
            Dictionary<Guid, Curve> fbRefCrvsToMove = new Dictionary<Guid, Curve>();
            int frameCounter = 0;
            // The loop runs frameNum times while frameSpace is positive. A frameNum or frameSpace
            // of zero or less leaves the limit at or below startPos, so no position is processed.
            for (int pos = startPos; pos < startPos + frameNum * frameSpace; pos = pos + frameSpace)
            {
                processType1Pos(pos, tol, ref frameCounter, containerBreps, leftGirderBreps, rightGirderBreps, leftFBBrep, rightFBBrep, ref guidList, ref fbRefCrvsToMove, type1Data, doc, isTransversal);
            }


            // Processing begins only after every surface has been added. defineFrames receives the
            // surface ids together with the frame-to-top-curve map, wrapped as a one-item list;
            // otherwise the same ids are made into solids using the part thickness.
            if (type1Data.define)
                defineFrames(guidList, doc, prtThck, addFlatbarToFrames, new List<Dictionary<Guid, Curve>> { fbRefCrvsToMove }, tol, type1Data.fbType);
            else createSolidFrames(guidList, doc, prtThck);

        }

        /// <summary>
        /// Builds and stores the frame for one position. Any exception raised while building it is
        /// swallowed, so that position is skipped with no message and the remaining positions still
        /// run.
        /// </summary>
        private static void processType1Pos(int pos, double tol, ref int frameCounter, Brep[] containerPartBreps, Brep[] leftGirderBreps, Brep[] rightGirderBreps, Brep leftFBBrep, Brep rightFBBrep, ref List<Guid> guids, ref Dictionary<Guid, Curve> fbRefCrvsToMove, Type1Data type1Data, RhinoDoc doc, bool isTransversal)
        {
            try
            {
                (Curve[] frameCrvs, Curve fbCrv) = getType1CurvesAtPos(pos, tol, ref frameCounter, containerPartBreps, leftGirderBreps, rightGirderBreps, leftFBBrep, rightFBBrep, type1Data, doc, isTransversal);
                // A (null, null) result from getType1CurvesAtPos makes Count() throw. The empty
                // catch turns that into a skipped position, and an empty array simply returns.
                if (frameCrvs.Count() == 0) return;
                Curve frameCrv = frameCrvs[0];
                // Simplify returns null when it has nothing to change, so the original curve is
                // kept in that case. Only the first joined outline is used.
                frameCrv = frameCrv.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? frameCrv;
                fbCrv = fbCrv.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? fbCrv;

                // The outline has to be closed and planar to yield a planar brep; otherwise
                // indexing the result throws and the position is skipped.
                Brep frameBrep = Brep.CreatePlanarBreps(frameCrv, tol)[0];
                Surface frameSrf = frameBrep.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];
                // The surface is added to the document before its id is recorded, so guids and the
                // map only hold objects that exist in the document.
                Guid newFrameSurf = doc.Objects.AddBrep(frameBrep);
                guids.Add(newFrameSurf);
                // Keys the frame's top curve by the new surface id. Add throws on a duplicate key,
                // but each id comes from a new document object.
                fbRefCrvsToMove.Add(newFrameSurf, fbCrv);
            }
            catch (Exception)
            {
                
            }

        }

        /// <summary>
        /// Slices every part with the cut plane at pos and builds two things from the sections. The
        /// first is the closed frame outline, including the girder flatbar roots and bottom
        /// cutouts. The second is the top curve from FBPt to FBPt2. Returns (null, null) when the
        /// container or either girder does not cross the plane.
        /// </summary>
        internal static (Curve[] frameCrvs, Curve fbCrv) getType1CurvesAtPos(int pos, double tol, ref int frameCounter, Brep[] containerPartBreps, Brep[] leftGirderBreps, Brep[] rightGirderBreps, Brep leftFBBrep, Brep rightFBBrep, Type1Data type1Data, RhinoDoc doc, bool isTransversal)
        {
            int startPos = type1Data.startPos;
            int frameNum = type1Data.frameNum;
            int frameSpace = type1Data.frameSpace;
            double angleDeg = type1Data.D;
            double typeAngleDeg = type1Data.A;
            double arcR1 = type1Data.R1;
            double arcR2 = type1Data.R2;
            double arcR3 = type1Data.R3;
            double prtThck = type1Data.partThickness;
            bool constantRFirstBottomFBR = true;
            
            //for debuging
            frameCounter++;
            //generate curve on x value
            Plane cutPlane = Plane.WorldYZ;
            // The plane's origin moves to x = pos; WorldYZ has normal +X, so every cut is a
            // section at a fixed X.
            cutPlane.Translate(new Vector3d(new Point3d(pos, 0, 0)));
            // Longitudinal runs cut with WorldZX moved to y = pos, making each section one at a
            // fixed Y.
            if (!isTransversal)
            {
                cutPlane = Plane.WorldZX;
                cutPlane.Translate(new Vector3d(new Point3d(0, pos, 0)));
            }

            //create curves on cut plane
            Curve[] containerCurves = new Curve[] { };
            Curve[] girderCurvesL = new Curve[] { };
            Curve[] girderCurvesR = new Curve[] { };
            //create container curves on cut plane
            foreach (Brep prtBrep in containerPartBreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                // Intersection.BrepPlane gives null curves when the call fails, and that part is
                // then skipped. Successful results are added to the running array for their group.
                Intersection.BrepPlane(prtBrep, cutPlane, tol, out crvs, out pts);
                if (crvs == null)
                {

                    continue;
                }
                containerCurves = containerCurves.Union(crvs).ToArray();
            }
            //create left girder curves on cut plane
            foreach (Brep prtBrep in leftGirderBreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                Intersection.BrepPlane(prtBrep, cutPlane, tol, out crvs, out pts);
                if (crvs == null)
                {

                    continue;
                }
                girderCurvesL = girderCurvesL.Union(crvs).ToArray();
            }
            //create right girder curves on cut plane
            foreach (Brep prtBrep in rightGirderBreps)
            {
                Curve[] crvs;
                Point3d[] pts;
                Intersection.BrepPlane(prtBrep, cutPlane, tol, out crvs, out pts);
                if (crvs == null)
                {

                    continue;
                }
                girderCurvesR = girderCurvesR.Union(crvs).ToArray();
            }

            // Unlike the other sections, these arrays stay null when there is no flatbar brep.
            Curve[] leftFBCurves = null;
            Curve[] rightFBCurves = null;
            //create left FB curves on cut plane
            if(leftFBBrep != null)
            {
                Point3d[] pts;
                Intersection.BrepPlane(leftFBBrep, cutPlane, tol, out leftFBCurves, out pts);
            }

            //create right FB curves on cut plane
            if (rightFBBrep != null)
            {
                Point3d[] pts;
                Intersection.BrepPlane(rightFBBrep, cutPlane, tol, out rightFBCurves, out pts);
            }

            //check if girderCurves and containerCurves is null
            if (!(containerCurves != null && girderCurvesL != null) || girderCurvesR == null)
            {
                csLogger.log("Passing frame " + frameCounter.ToString() + " since selected parts not intersecting at the frame position " + pos.ToString());
                return (null, null);
            }
            else if (!(containerCurves.Count() != 0 && girderCurvesL.Count() != 0) || girderCurvesR.Count() == 0)
            {
                // Each of the three groups needs at least one section curve at this position;
                // otherwise the frame is logged as passed.
                csLogger.log("Passing frame " + frameCounter.ToString() + " since selected parts not intersecting at the frame position " + pos.ToString());
                return (null, null);
            }
            else
            {
                //container curves variables
                containerCurves = connectSrfEnds(containerCurves);
                // Once connectSrfEnds has run, each group is joined and only its first joined
                // curve is used. This assumes the sections form one continuous piece per group.
                girderCurvesL = connectSrfEnds(girderCurvesL);
                girderCurvesR = connectSrfEnds(girderCurvesR);
                Curve containerCrv = Curve.JoinCurves(containerCurves, tol)[0];
                Curve girderCrvL = Curve.JoinCurves(girderCurvesL, tol)[0];
                Curve girderCrvR = Curve.JoinCurves(girderCurvesR, tol)[0];
                Curve leftFBCrv = leftFBCurves == null ? null : Curve.JoinCurves(leftFBCurves, tol)[0];
                Curve rightFBCrv = rightFBCurves == null ? null : Curve.JoinCurves(rightFBCurves, tol)[0];

                #region new logic
                //extend girderCrv
                girderCrvL = extentGirderSection(girderCrvL, containerCrv);
                // A girder section that stops short of the container section is extended to reach
                // it, which the intersection on the following lines depends on.
                girderCrvR = extentGirderSection(girderCrvR, containerCrv);

                //get girder and top line intersection point
                Point3d intTopPtL = Intersection.CurveCurve(containerCrv, girderCrvL, 0.1, 0.1)[0].PointA;
                // Only the first intersection event is taken. An empty result throws, and
                // processType1Pos then skips the position.
                Point3d intTopPtR = Intersection.CurveCurve(containerCrv, girderCrvR, 0.1, 0.1)[0].PointA;
                // The midpoint between the two girder/container intersection points serves as the
                // mid-top reference for the flatbar fixes.
                Point3d intTopPtM = (intTopPtL + intTopPtR) / 2;

                //cut fb sections if any is null
                double fbRL = arcR3;
                // Both sides start from R3 as the flatbar radius. FixType6FBSection may return a
                // different radius per side, and that radius is used later for the cutout arcs.
                double fbRR = arcR3;
                (leftFBCrv, fbRL) = csFrameHandler.FixType6FBSection(leftFBCrv, girderCrvL, intTopPtM, cutPlane, intTopPtL, fbRL);
                (rightFBCrv, fbRR) = csFrameHandler.FixType6FBSection(rightFBCrv, girderCrvR, intTopPtM, cutPlane, intTopPtR, fbRR);

                //get points
                Point3d centerPt = getCenterPtType1(new Curve[] { leftFBCrv, girderCrvL, containerCrv, girderCrvR, rightFBCrv });
                (Point3d FBPt, Point3d FBPt2) = getTypeFBPoints(leftFBCrv, rightFBCrv, girderCrvL, girderCrvR, containerCrv);

                //create center to point lines for angled fb lines
                containerCrv.ClosestPoint(FBPt, out double FBPtParL);
                // FBPt and FBPt2 are projected onto the container section. Each lines up with its
                // projection to form the base line that is tilted next.
                Point3d ontopPtL = containerCrv.PointAt(FBPtParL);
                containerCrv.ClosestPoint(FBPt2, out double FBPtParR);
                Point3d ontopPtR = containerCrv.PointAt(FBPtParR);
                // The tilt uses type1Data.D in degrees. For D = 10 this is about 0.1745 rad.
                double typeAngleRad = angleDeg * Math.PI / 180;
                Curve tiltedFBCrvL = null;
                // The left and right candidates start as the same segment, FBPt to ontopPtL.
                // Transform changes each curve in place, so every tilted variable points at the
                // curve it was built from.
                Curve GofCrvL = new Line(FBPt, ontopPtL).ToNurbsCurve();
                Curve tiltedFBCrvR = null;
                Curve GofCrvR = new Line(FBPt, ontopPtL).ToNurbsCurve();
                Curve FBPtCrv = null;
                Curve GofCrvLC = new Line(FBPt2, ontopPtR).ToNurbsCurve();
                Curve GofCrvRC = new Line(FBPt2, ontopPtR).ToNurbsCurve();
                // One copy is rotated by +D and the other by -D about the plane normal at FBPt.
                // This tries both directions because the side that leans inward depends on the
                // section's orientation.
                tiltedFBCrvL = GofCrvL; tiltedFBCrvL.Transform(Transform.Rotation(typeAngleRad, cutPlane.Normal, FBPt));
                tiltedFBCrvR = GofCrvR; tiltedFBCrvR.Transform(Transform.Rotation(-typeAngleRad, cutPlane.Normal, FBPt));
                // Whichever tilted copy has its end nearer centerPt is kept, so the line from FBPt
                // always leans toward the middle of the frame.
                if (tiltedFBCrvL.PointAtEnd.DistanceTo(centerPt) < tiltedFBCrvR.PointAtEnd.DistanceTo(centerPt)) FBPtCrv = tiltedFBCrvL; else FBPtCrv = tiltedFBCrvR;

                Curve GofCrvC = null;
                Curve tiltedFBCrvLC = null;
                Curve tiltedFBCrvRC = null;
                // The same two-way rotation is done at FBPt2 with the segment FBPt2 to ontopPtR,
                // again keeping the copy that ends nearer centerPt.
                tiltedFBCrvLC = GofCrvLC; tiltedFBCrvLC.Transform(Transform.Rotation(typeAngleRad, cutPlane.Normal, FBPt2));
                tiltedFBCrvRC = GofCrvRC; tiltedFBCrvRC.Transform(Transform.Rotation(-typeAngleRad, cutPlane.Normal, FBPt2));
                // GofCrvC is the right-hand counterpart of FBPtCrv, used for the second fillet.
                if (tiltedFBCrvLC.PointAtEnd.DistanceTo(centerPt) < tiltedFBCrvRC.PointAtEnd.DistanceTo(centerPt)) GofCrvC = tiltedFBCrvLC; else GofCrvC = tiltedFBCrvRC;


                //create type final offset crv
                Curve finalOffsetCrv = getFinalOffsetCrv2(containerCrv, girderCrvL, girderCrvR, cutPlane, typeAngleDeg, centerPt, 0.1, containerCurves);

                //get parameters of FB points
                FBPtCrv.ClosestPoint(FBPtCrv.PointAtStart, out double FBPtCrvPar); // left FB curve point on the center point side
                GofCrvC.ClosestPoint(GofCrvC.PointAtStart, out double FBPtCrv2Par); // right FB curve point on the center point side

                //create line from FBPt to FBPt2
                Curve crvCToFBPt = new Line(FBPt, FBPt2).ToNurbsCurve();

                //get intersection on gravity line so the type3 line can be planar.
                finalOffsetCrv.ClosestPoint(crvCToFBPt.PointAtNormalizedLength(.5), out double finalOffsetCrvIntPar);
                finalOffsetCrv.ClosestPoint(crvCToFBPt.PointAtNormalizedLength(.5), out double finalOffsetCrvIntPar2);

                //final arcLine creation
                Curve arcLineL = getType1ArcCrv(FBPtCrv, finalOffsetCrv, arcR1, tol, centerPt, FBPt);
                // Each tilted line is filleted to the offset curve with radius R1. Both calls pick
                // the offset curve near centerPt, so the two arcs sit on either side of the
                // middle.
                Curve arcLineR = getType1ArcCrv(GofCrvC, finalOffsetCrv, arcR1, tol, centerPt, FBPt2);

                //type3 between the fb point to container top
                Curve type1Lf = new Line(FBPt, arcLineL.PointAtStart).ToNurbsCurve();//container left target point to type3 start point
                Curve type1Ll = arcLineL;//type3
                // The part of finalOffsetCrv between the two arcs is chosen using centerPt. The
                // top path then runs FBPt, line, left arc, this middle piece, right arc, line,
                // FBPt2.
                Curve symL = getGirderInterval(finalOffsetCrv, centerPt, arcLineL, arcLineR);

                // The right-hand pieces are listed arc first and line second, which reverses the
                // left side's order so the chain continues toward FBPt2.
                Curve type1Rf = arcLineR;//type3
                Curve type1Rl = new Line(FBPt2, arcLineR.PointAtStart).ToNurbsCurve();//container right target point to type3 start point

                //remaining girder parts - right
                girderCrvR.ClosestPoint(FBPt2, out double girderRightIntPar);
                // A straight segment from FBPt2 to its closest point on the right girder closes
                // that side to the girder. The cutout branch below replaces it.
                Curve girderRightRemLine = new Line(FBPt2, girderCrvR.PointAt(girderRightIntPar)).ToNurbsCurve();

                //remaining girder parts - left
                girderCrvL.ClosestPoint(FBPt, out double girderLeftIntPar);
                // Same closing segment on the left, from FBPt to the left girder.
                Curve girderLeftRemLine = new Line(FBPt, girderCrvL.PointAt(girderLeftIntPar)).ToNurbsCurve();

                //get crv section
                Curve frameCrv = null;
                Curve[] joinedCrvs = null;
                // Two ways to close the outline below the top path. One uses straight segments
                // along the girders plus a cross line; the other uses R2 cutout circles and
                // flatbar root arcs.
                if (!constantRFirstBottomFBR)
                {
                    //get closest points
                    girderCrvR.ClosestPoint(ontopPtR, out double girderIntPar);
                    // Each girder is trimmed between its flatbar root point and the point nearest
                    // that side's top projection, and sectionCrv joins the two ends across.
                    Curve girderIntLine = new Line(girderCrvR.PointAt(girderRightIntPar), girderCrvR.PointAt(girderIntPar)).ToNurbsCurve();

                    girderCrvL.ClosestPoint(ontopPtL, out double containerLeftIntPar);
                    Curve girderContainerIntLine = new Line(girderCrvL.PointAt(girderLeftIntPar), girderCrvL.PointAt(containerLeftIntPar)).ToNurbsCurve();

                    //join remaining part and girder parts
                    Curve sectionCrv = new Line(girderContainerIntLine.PointAtEnd, girderIntLine.PointAtEnd).ToNurbsCurve();

                    //join type1 lines and remaining section
                    joinedCrvs = Curve.JoinCurves(new Curve[] { type1Lf, type1Ll, symL, type1Rf, type1Rl, girderRightRemLine, girderIntLine, sectionCrv, girderContainerIntLine, girderLeftRemLine }, tol);
                    // frameCrv holds only the top path. joinedCrvs also contains the sides and
                    // bottom, which form the closed outline.
                    frameCrv = Curve.JoinCurves(new Curve[] { type1Lf, type1Ll, symL, type1Rf, type1Rl }, tol)[0];

                    //nonconstant fb curve
                    if (type1Data.ConnectStraight)
                    {
                        // ConnectStraight swaps the tilted lines, arcs and middle piece for a
                        // single straight line from FBPt to FBPt2, in both the outline and the
                        // returned top curve.
                        Curve connectLine = new Line(FBPt, FBPt2).ToNurbsCurve();

                        joinedCrvs = Curve.JoinCurves(new Curve[] { connectLine, girderRightRemLine, girderIntLine, sectionCrv, girderContainerIntLine, girderLeftRemLine }, tol);
                        frameCrv = Curve.JoinCurves(new Curve[] { connectLine }, tol)[0];

                    }
                }
                else
                {
                    //find center point memebers
                    Point3d membersCenterPt = getType1BottomCutoutCenter(containerCrv, girderCrvR, centerPt);
                    // A circle of radius R2 is centred at the bottom corner computed for the right
                    // girder and the container. Its intersections bound the cutout pieces built
                    // below.
                    Circle membersCenterCirR = new Circle(cutPlane, membersCenterPt, arcR2);
                    Curve membersCenterCirRCrv = membersCenterCirR.ToNurbsCurve();

                    //right cutout members segments
                    #region right cutout segments
                    Point3d int12 = containerCrv.PointAt(Intersection.CurveCurve(containerCrv, girderCrvR, 0.1, 0.1)[0].OverlapA.T0);
                    // Builds the arc of radius fbRR at the girder point nearest FBPt2. This may
                    // give null, and the next lines then fall back to the straight root line.
                    Curve fBLInfCrv13 = getCutoutArcType1(girderCrvR.PointAt(girderRightIntPar), cutPlane, fbRR, rightFBCrv, girderCrvR, tol, (FBPt2 + int12) / 2);
                    // The right root segment is rebuilt from the flatbar section, the cutout arc
                    // and the radius, replacing the plain closest-point segment.
                    girderRightRemLine = getFBLine(rightFBCrv, fBLInfCrv13, FBPt2, fbRR, girderCrvR.PointAt(girderRightIntPar));
                    // The girder stretch starts at the cutout arc when there is one, and otherwise
                    // at the root line.
                    Curve connectFBRootCrv12 = fBLInfCrv13 == null ? girderRightRemLine : fBLInfCrv13;
                    // The girder stretch between the root curve and the cutout circle is picked
                    // using the average of the two curves' midpoints, so the choice falls on the
                    // segment lying between them.
                    Curve lBottomLR12Crv15 = getGirderInterval(girderCrvR, (connectFBRootCrv12.PointAtNormalizedLength(.5) + membersCenterCirRCrv.PointAtNormalizedLength(.5))/2, connectFBRootCrv12, membersCenterCirRCrv);
                    #endregion

                    //left cutout members segments
                    #region left cutout segments
                    Point3d membersCenterPtL = getType1BottomCutoutCenter(containerCrv, girderCrvL, centerPt);
                    // The left side repeats the right side, with FBPt, fbRL and the left girder.
                    Circle membersCenterCir = new Circle(cutPlane, membersCenterPtL, arcR2);
                    Curve membersCenterCirCrv = membersCenterCir.ToNurbsCurve();
                    // int12 is reused here and now holds the left girder/container crossing.
                    int12 = containerCrv.PointAt(Intersection.CurveCurve(containerCrv, girderCrvL, 0.1, 0.1)[0].OverlapA.T0);
                    Curve fBLInfCrv9 = getCutoutArcType1(girderCrvL.PointAt(girderLeftIntPar), cutPlane, fbRL, leftFBCrv, girderCrvL, tol, (FBPt + int12) / 2);
                    girderLeftRemLine = getFBLine(leftFBCrv, fBLInfCrv9, FBPt, fbRL, girderCrvL.PointAt(girderLeftIntPar));
                    Curve connectFBRootCrv9 = fBLInfCrv9 == null ? girderLeftRemLine : fBLInfCrv9;
                    Curve lBottomLRCrv10 = getGirderInterval(girderCrvL, (connectFBRootCrv9.PointAtNormalizedLength(.5) + membersCenterCirCrv.PointAtNormalizedLength(.5)) / 2, connectFBRootCrv9, membersCenterCirCrv);
                    // The container stretch between the two cutout circles is chosen near
                    // centerPt, forming the bottom edge between the cutouts.
                    Curve containerCutoutCrv = getGirderInterval(containerCrv, centerPt, membersCenterCirCrv, membersCenterCirRCrv);
                    // Only the arc of each circle between its girder and the container is kept, so
                    // every cutout corner is rounded with radius R2.
                    Curve lBottomLR12CrvL = getGirderInterval(membersCenterCirCrv, centerPt, girderCrvL, containerCrv);
                    Curve lBottomLR12CrvR = getGirderInterval(membersCenterCirRCrv, centerPt, girderCrvR, containerCrv);
                    #endregion

                    //join members segments
                    joinedCrvs = Curve.JoinCurves(new Curve[] 
                    { 
                        fBLInfCrv13,
                        fBLInfCrv9,
                        type1Lf,  
                        type1Ll, 
                        symL, 
                        type1Rf, 
                        type1Rl, 
                        girderRightRemLine, 
                        lBottomLR12Crv15, 
                        lBottomLR12CrvR, 
                        containerCutoutCrv, 
                        lBottomLR12CrvL, 
                        lBottomLRCrv10, 
                        girderLeftRemLine 
                    }, tol);
                    // The pieces above are joined into the closed outline, while the returned top
                    // curve holds only the five top-path pieces.
                    frameCrv = Curve.JoinCurves(new Curve[] { type1Lf, type1Ll, symL, type1Rf, type1Rl }, tol)[0];

                    // With ConnectStraight, the cutout outline is kept but its top path becomes
                    // the straight FBPt to FBPt2 line.
                    if (type1Data.ConnectStraight)
                    {
                        Curve connectLine2 = new Line(FBPt, FBPt2).ToNurbsCurve();

                        joinedCrvs = Curve.JoinCurves(new Curve[] 
                        { 
                            fBLInfCrv13,
                            fBLInfCrv9,
                            connectLine2, 
                            girderRightRemLine, 
                            lBottomLR12Crv15, 
                            lBottomLR12CrvR, 
                            containerCutoutCrv, 
                            lBottomLR12CrvL, 
                            lBottomLRCrv10, 
                            girderLeftRemLine 
                        }, tol);
                        frameCrv = Curve.JoinCurves(new Curve[] { connectLine2 }, tol)[0];
                    }
                }
                // The caller uses joinedCrvs[0] as the planar boundary and pairs frameCrv with the
                // new surface as its top curve.
                return (joinedCrvs, frameCrv);
                #endregion
            }
        }

        /// <summary>
        /// Returns the girder section unchanged when it already touches the container section.
        /// Otherwise a straight piece is added from the nearer girder end to its closest point on
        /// the container.
        /// </summary>
        private static Curve extentGirderSection(Curve GirderSection, Curve containerSection)
        {
            // Any intersection within 0.1, crossing or overlap, counts as already touching.
            if (Intersection.CurveCurve(GirderSection, containerSection, 0.1, 0.1).Count > 0) return GirderSection;
            containerSection.ClosestPoint(GirderSection.PointAtStart, out double par1);
            containerSection.ClosestPoint(GirderSection.PointAtEnd, out double par2);
            Line line = new Line();
            // Both ends are projected onto the container and the shorter gap wins. With gaps of 5
            // at the start and 40 at the end, the line runs from the container to the start point.
            if (containerSection.PointAt(par1).DistanceTo(GirderSection.PointAtStart) < containerSection.PointAt(par2).DistanceTo(GirderSection.PointAtEnd)) line = new Line(containerSection.PointAt(par1), GirderSection.PointAtStart); else line = new Line(containerSection.PointAt(par2), GirderSection.PointAtEnd);
            // Joining at 0.1 works because the line ends exactly on the girder end, and the first
            // joined result is returned.
            return Curve.JoinCurves(new Curve[] { GirderSection, line.ToNurbsCurve() }, 0.1)[0];
        }

        /// <summary>
        /// Rounds the corner between a tilted top line and the offset curve with an arc of
        /// arcRadius. The pick points are the line near FBPt and the offset curve near centerPt.
        /// </summary>
        private static Curve getType1ArcCrv(Curve toArcLineCrv, Curve finalOffsetCrv, double arcRadius, double tol, Point3d centerPt, Point3d FBPt)
        {
            // Pick points tell CreateFilletCurves which ends to fillet, so the arc is placed on
            // the centre-facing part of the offset curve.
            finalOffsetCrv.ClosestPoint(centerPt, out double finalOffsetCrvIntPar);
            Point3d finalOffsetCrvInt = finalOffsetCrv.PointAt(finalOffsetCrvIntPar);
            toArcLineCrv.ClosestPoint(FBPt, out double FBPtCrvPar);
            Point3d FBPtCrvInt = toArcLineCrv.PointAt(FBPtCrvPar);
            // Calls CreateFilletCurves with join false and trim true, so the result holds separate
            // pieces. Only arcs are kept, and the shortest one is chosen.
            Curve arcLine = Curve.CreateFilletCurves(
                    toArcLineCrv,
                    FBPtCrvInt,
                    finalOffsetCrv,
                    finalOffsetCrvInt,
                    arcRadius, false, true, true, tol,
                    RhinoDoc.ActiveDoc.ModelAngleToleranceRadians)
                .Where(r => r.IsArc()).OrderBy(r => r.GetLength()).FirstOrDefault();
            
            // FirstOrDefault returns null when no arc is produced. A later use of that null then
            // throws, and the position is skipped.
            return arcLine;
        }

        
    }
}
