/*
 * Draws workshop diagrams for stiffeners in the active Rhino document, and gives each stiffener
 * its own page layout. createDiagrams groups the stiffeners by profile into rows and calls
 * placeStiffenerDiagram for each one. That method places an info text, a cross-section, and
 * straight top and side views on the workbench. When the diagram type setting is "Bending", it
 * also places an unrolled side view with a template table and a control-line view with a bend
 * angle. The x and y cursors pass by reference through these placement methods, and each one moves
 * them down or right. Static state links the steps: the two cut-label fields, and the static
 * fields of csStiffenerEditer and FormPlaceStiffeners, which are refilled before each brep is
 * built. After the views are drawn, createLayout adds a page whose detail zooms to the placed
 * objects.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerDiagramHandler
    {
        /// <summary>
        /// Labels for the left and right ends of the unrolled side view. fixXAngle sets them to
        /// "START CUT" or "END CUT" depending on whether it mirrored the outline.
        /// placeNotBendedSideViewWithControlLines later reads them to label its own view. Being
        /// static, they keep the last stiffener's values between calls and start out null.
        /// </summary>
        internal static string firstCutText = null;
        internal static string secondCutText = null;

        /// <summary>
        /// Returns false when no non-null stiffener is given, otherwise true, even if every
        /// stiffener failed. Stiffeners sharing a profile string form one row that runs left to
        /// right. Each row starts 1500 below the lowest point reached by the row above. One blue
        /// frame and one "T:" label are drawn per row.
        /// </summary>
        internal static bool createDiagrams(List<csStiffener> stiffeners)
        {
            // Null entries are dropped first so that the profile grouping and the count check see
            // only real stiffeners. An input list that holds only nulls therefore returns false
            // just like an empty one.
            stiffeners = stiffeners.Where(r => r != null).ToList();
            if (stiffeners.Count == 0) return false;
            double x = 0; double y = 0; double initialY = 0;
            List<string> profiles = stiffeners.Select(r => r.profile).Distinct().ToList();
            bool isFirst = true;
            List<RhinoPageView> pageViews = new List<RhinoPageView>();
            foreach (string profile in profiles)
            {
                // currentInitialY is the top of this row, and every stiffener in the row starts
                // from it. initialY is lowered to the deepest y any stiffener reached, so the next
                // row clears the tallest diagram in this one.
                double currentInitialY = initialY;
                x = 0;
                List<csStiffener> profileBasedStiffeners = stiffeners.Where(r => r.profile == profile).ToList();
                foreach (csStiffener stiffener in profileBasedStiffeners)
                {
                    // A failing stiffener is skipped silently. Objects it had already added to the
                    // document stay there. isFirst only turns false after a success, so the
                    // first-page handling moves to the next stiffener that works.
                    try
                    {
                        y = currentInitialY;
                        pageViews.Add(placeStiffenerDiagram(stiffener, ref x, ref y, isFirst));
                        isFirst = false;
                        // placeStiffenerDiagram leaves y below everything it drew, so y is the
                        // lowest point of this diagram. Keeping the minimum over the row makes
                        // initialY the bottom of the row's tallest diagram.
                        if (y < initialY) initialY = y;
                    }
                    catch
                    {
                    }
                }
                // x now sits past the last diagram in the row, and initialY is the row's bottom.
                // These values give the right and lower edges of the frame.
                placeGroupRectAndText(x, initialY, currentInitialY, profile);
                initialY -= 1500;
            }

            // Only the first successful stiffener returns a page; the rest return null. The first
            // page is an extra copy made in placeStiffenerDiagram and is closed here once all
            // pages exist, leaving the renamed copy in its place.
            foreach (var pageView in pageViews)
            {
                if (pageView != null) pageView.Close();
            }
            return true;
        }

        /// <summary>
        /// Draws a blue closed rectangle around one profile row and a text "T:" plus the profile,
        /// right-justified at (-500, initialY - 500). For example, with x = 5000, y = -2000 and
        /// initialY = 0, the corners are (-400, 400) and (5100, -2700).
        /// </summary>
        private static void placeGroupRectAndText(double x, double y, double initialY, string profile)
        {
            Polyline rect = new Polyline(new Point3d[] {
                            new Point3d(-400, initialY + 400, 0 ),
                            new Point3d(x + 100, initialY + 400, 0 ),
                            new Point3d(x + 100, y - 700, 0 ),
                            new Point3d(-400, y - 700, 0 ),
                            new Point3d(-400, initialY + 400, 0 )});

            ObjectAttributes atts = new ObjectAttributes();
            atts.ColorSource = ObjectColorSource.ColorFromObject;
            atts.ObjectColor = Color.Blue;
            atts.WireDensity = 3;
            RhinoDoc.ActiveDoc.Objects.AddCurve(rect.ToNurbsCurve(), atts);
            RhinoDoc.ActiveDoc.Objects.AddText($"T:{profile}",
                new Plane(new Point3d(-500, initialY - 500, 0), Vector3d.XAxis, Vector3d.YAxis),
                40, "Arial", true, false, TextJustification.TopRight);
        }

        /// <summary>
        /// Lays out one stiffener starting at (x, y) and leaves x and y at the next free spot. It
        /// returns a page only when isFirst is true. The straight views are drawn for every diagram
        /// type, while the unrolled view and the control-line view are drawn only for "Bending".
        /// Errors are not caught here, so any failure reaches createDiagrams.
        /// </summary>
        private static RhinoPageView placeStiffenerDiagram(csStiffener stiffener, ref double x, ref double y, bool isFirst)
        {

            placeInfoText(stiffener, x, y);

            // The info text is right-justified at the start point, so moving x right by 150 and
            // then 120 leaves room for the cross-section before the first view.
            x += 150;
            var (plnCrossSection, plnOriented) = getPlanes(stiffener);
            placeCrossSection(stiffener, x, y, plnCrossSection);

            x += 120;

            List<csFB2Ddata> fbDatas;
            Curve sideCrv, startRefCrv;
            bool doMirrorForUpperBulb;
            // For bending, the flat bar is unrolled from a temporary brep built without cutouts or
            // limber cuts, so holes do not break the unrolled outline. The stiffener's cutout list
            // and limber cut type are saved first and put back after the temporary object is
            // deleted.
            if (Settings.Default.stiffenerDiagramType == "Bending")
            {
                List<csStiffenerCustomCutout> tempCts = new List<csStiffenerCustomCutout>(stiffener.customCutouts);
                string tempString = stiffener.limberCutType;

                setNoCutoutStiffenerProperties(ref stiffener);
                Brep stiffenerBrep = csStiffenerEditer.getStiffenerBrep(stiffener);
                // User strings from the stiffener's document object are copied onto the temporary
                // brep. This lets getFB2DData read the same attributes it would find on the real
                // stiffener.
                var on = new ObjRef(stiffener.docObj.Id).Object();
                var doc = RhinoDoc.ActiveDoc;
                Guid id = doc.Objects.AddBrep(stiffenerBrep);
                var docObj = new Rhino.DocObjects.ObjRef(id).Object();
                foreach (var key in on.Attributes.GetUserStrings().AllKeys)
                {
                    docObj.Attributes.SetUserString(key, on.Attributes.GetUserString(key));
                    docObj.CommitChanges();
                }

                fbDatas = repoStiffener.getFB2DData(new List<ObjRef>() { new ObjRef(id) });
                csUnrollHandler.addExtensionsToFBs(ref fbDatas);
                // The copied strings are cleared and the temporary brep is deleted, so only the
                // extracted flat-bar data remains from this step.
                docObj.Attributes.DeleteAllUserStrings();
                docObj.CommitChanges();
                doc.Objects.Delete(new ObjRef(id), true, true);
                stiffener.customCutouts = tempCts;
                stiffener.limberCutType = tempString;
            }
            else
            {
                // Without bending, the flat-bar data comes straight from the stiffener's own
                // document object, cutouts included.
                fbDatas = repoStiffener.getFB2DData(new List<ObjRef>() { new ObjRef(stiffener.docObj.Id) });
                csUnrollHandler.addExtensionsToFBs(ref fbDatas);
            }

            // The sweep curve and its start-side half are pulled onto the first face of the
            // flat-bar surface. This way they unroll together with it as marker curves. The result
            // is used only when the full curve pulls to exactly one piece.
            try
            {
                var brepFace = ((Surface)fbDatas[0].SrfBrep.Faces[0]).ToBrep().Faces[0];
                var crvsEx = Curve.PullToBrepFace(stiffener.posFilteredSweepCurve, brepFace, 0.1);
                var crvsEx2 = Curve.PullToBrepFace(getStartSideHalfCurve(stiffener), brepFace, 0.1);
                if (crvsEx.Count() != 1) throw new Exception();
                sideCrv = crvsEx[0];
                startRefCrv = crvsEx2[0];
            }
            catch
            {
                sideCrv = stiffener.posFilteredSweepCurve;
                startRefCrv = getStartSideHalfCurve(stiffener);

            }
            // The cutout positions are written onto the side curve as user strings.
            // ApplyCustomCutoutsToCrv can later rebuild the holes on the drawn outline from them.
            if (Settings.Default.AddCustomCutoutsToBendingViews == "Yes")
            {
                AppendCustomCtInfoToCrv(ref sideCrv, stiffener);
            }


            // Adding the markers before getFBUnrolls is what makes them appear in
            // unrolledMarkerCrvs, laid flat in the same frame as the unrolled bar.
            fbDatas[0].markerCrvs.Add(sideCrv);
            fbDatas[0].markerCrvs.Add(startRefCrv);
            if (Settings.Default.stiffenerDiagramType == "Bending") csUnrollHandler.getFBUnrolls(ref fbDatas, "Shellplate");
            // When getWorkmanLeft reports "Start Cut", the views are mirrored left to right. This
            // flag is passed to every view so they all face the same way.
            doMirrorForUpperBulb = CmdGetPartListReport.getWorkmanLeft(new SeparateStiffenerTable() { ProfileType = stiffener.profile, RefCrvAxis = stiffener.refCrvAxis }, stiffener.rawSweepCurve) == "Start Cut";

            CheckUpperBulbMirrorForInOutCase(ref doMirrorForUpperBulb, stiffener);
            Curve flatBar = null;
            Curve bulbFlange = null;
            Curve bulbFlangeCurve = null;
            double controlLineRefCrvAdditionLength = 0;
            if (Settings.Default.stiffenerDiagramType == "Bending")
            {
                flatBar = fbDatas[0].unrolledBCrv;
                // The closest point to a point far above the box centre is the top of the unrolled
                // outline. The translation moves the outline's left edge to x and that top point
                // to y.
                flatBar.ClosestPoint(new Point3d(flatBar.GetBoundingBox(true).Center.X, 999999, 0), out var flatBarClosestPtParam);
                Vector3d toPt = new Point3d(x, y, 0) - new Point3d(flatBar.GetBoundingBox(true).Min.X, flatBar.PointAt(flatBarClosestPtParam).Y, 0); ;
                flatBar.Translate(toPt);
                // The unrolled markers are sorted by length. The longest becomes bulbFlangeCurve
                // and the second longest becomes bulbFlange. Both get the same shift as the bar so
                // they stay registered with it. This needs at least two unrolled markers.
                var edgeCrvs1 = fbDatas[0].unrolledMarkerCrvs.OrderBy(r => r.GetLength()).ToList();
                bulbFlange = edgeCrvs1[edgeCrvs1.Count - 2].DuplicateCurve();
                bulbFlangeCurve = edgeCrvs1.Last().DuplicateCurve();
                bulbFlangeCurve.Translate(toPt);
                bulbFlange.Translate(toPt);

                // GetRotatedCurves moves the three curves in place. Its returned tuple is not
                // needed, because the same curve objects are changed.
                GetRotatedCurves(flatBar, bulbFlangeCurve, bulbFlange, doMirrorForUpperBulb);
                // When the sweep curve bows above its chord, the length of the offset indicator
                // curve replaces the sweep length for the straight views. Otherwise zero is
                // passed, which makes getNotBendedStiffenerBrep use the sweep curve's own length.
                var (tempCrv, isPositive) = GetControlLineRefCrv(bulbFlangeCurve, stiffener, flatBar, true);
                controlLineRefCrvAdditionLength = isPositive ? tempCrv.GetLength() : 0;
            }

            List<Guid> tableGuids = new List<Guid>();
            // Builds the stiffener straight along world X from the origin. The top and side views
            // then show it as it lies on the workbench before bending.
            var (brep, leftRefCrv, newCustomCts) = getNotBendedStiffenerBrep(stiffener, controlLineRefCrvAdditionLength);
            tableGuids.AddRange(placeNotBendedTopView(brep, doMirrorForUpperBulb, stiffener, ref x, ref y));
            // The side view's reference line is a straight line along X whose length equals the
            // raw sweep curve's length.
            tableGuids.AddRange(placeNotBendedSideView(stiffener, brep, ref newCustomCts, new Line(new Point3d(0, 0, 0), new Point3d(stiffener.rawSweepCurve.GetLength(), 0, 0)).ToNurbsCurve(), doMirrorForUpperBulb, ref x, ref y, controlLineRefCrvAdditionLength));

            if (Settings.Default.stiffenerDiagramType == "Bending")
            {
                flatBar.ClosestPoint(new Point3d(flatBar.GetBoundingBox(true).Center.X, -999999, 0), out var flatBarBottomPtParam);
                // Computes the bulb flange line inside the unrolled outline. It is null for
                // profiles other than HP and AB.
                var bulbFlangeCrv = getBulbFlangeCurve(stiffener, bulbFlangeCurve, flatBar);
                // The unrolled view must run before the control-line view. Its fixXAngle step sets
                // the static cut labels and repositions bulbFlangeCurve and flatBar, and the
                // control-line view uses all of these.
                tableGuids.AddRange(placeUnrolledSideView(ref flatBar, ref x, ref y, ref bulbFlangeCurve, bulbFlange, bulbFlangeCrv, doMirrorForUpperBulb, stiffener));
                tableGuids.AddRange(placeNotBendedSideViewWithControlLines(bulbFlangeCurve, flatBar, bulbFlangeCrv, stiffener, ref x, ref y));
            }

            // Creating a layout makes the new page active, so the model view that was active
            // before is restored afterwards. This keeps later objects in model space.
            var activeView = RhinoDoc.ActiveDoc.Views.ActiveView;
            var pageView = createLayout(tableGuids, stiffener);
            RhinoDoc.ActiveDoc.Views.ActiveView = activeView;
            RhinoPageView returnView = null;
            // For the first stiffener a second identical page is made. The first page is returned
            // to createDiagrams, which closes it at the end.
            if (isFirst)
            {
                returnView = pageView;
                var cut = createLayout(tableGuids, stiffener);
                // Page names end in "_" plus the page count at creation, so the number is lowered
                // by one, for example "A3_5" becomes "A3_4". Together with closing the first page,
                // this keeps the remaining page numbers running on without a gap.
                cut.PageName = $"{cut.PageName.Split('_')[0]}_{Convert.ToInt32(cut.PageName.Split('_')[1]) - 1}";
                RhinoDoc.ActiveDoc.Views.ActiveView = activeView;
            }
            else
            {
                pageView.PageName = $"{pageView.PageName.Split('_')[0]}_{Convert.ToInt32(pageView.PageName.Split('_')[1]) - 1}";
            }

            // Moves right by the stiffener's sweep length plus a 1500 gap for the next diagram. y
            // goes down by 1100, which createDiagrams uses only to find the row's bottom.
            x += stiffener.posFilteredSweepCurve.GetLength();
            x += 1500;
            y -= 1100;
            return returnView;
        }

        /// <summary>
        /// When the sweep curve neither touches nor crosses the stiffener's brep within 0.1, the
        /// mirror flag is inverted.
        /// </summary>
        private static void CheckUpperBulbMirrorForInOutCase(ref bool doMirrorForUpperBulb, csStiffener stiffener)
        {
            Rhino.Geometry.Intersect.Intersection.CurveBrep(stiffener.posFilteredSweepCurve, stiffener.docObj.Geometry as Brep, 0.1, out var curvesI, out var pointsI);
            if (!curvesI.Any() && !pointsI.Any()) doMirrorForUpperBulb = !doMirrorForUpperBulb;
        }

        /// <summary>
        /// Rotates the unrolled outline and its two marker curves so the chord of rawSweepCrv runs
        /// along +X. It then turns and flips them so the sweep edge lies below and the start half
        /// lies on the side the mirror flag asks for. Finally it moves them so the outline's left
        /// edge is at x = 500 and its top is near y = -200. All three curves are changed in place.
        /// </summary>
        private static (Curve, Curve) GetRotatedCurves(Curve unrolledSideCrv, Curve rawSweepCrv, Curve startRefCrv, bool doMirrorForUpperBulb)
        {
            double y = -200;
            double x = 500;
            Curve[] movedCrvs = new Curve[] { unrolledSideCrv, rawSweepCrv, startRefCrv };
            Curve chordCrv = new Line(rawSweepCrv.PointAtStart, rawSweepCrv.PointAtEnd).ToNurbsCurve();
            Point3d pivotPt = rawSweepCrv.PointAtStart;
            // VectorAngle gives an unsigned angle, so the turn direction is unknown. The chord is
            // first rotated by -angle. If that does not give +X, it is turned by 2·angle to get a
            // net +angle. For example, a chord pointing -Y gives π/2: rotating by -π/2 points it
            // to -X, so the net turn becomes +π/2, which points it to +X.
            double angle = Vector3d.VectorAngle(rawSweepCrv.PointAtEnd - rawSweepCrv.PointAtStart, Vector3d.XAxis);
            double appliedAngle = angle;
            chordCrv.Rotate(-angle, Vector3d.ZAxis, pivotPt);
            if (Vector3d.VectorAngle(chordCrv.TangentAtEnd, Vector3d.XAxis) * 180 / Math.PI != 0)
            {
                chordCrv.Rotate(2 * angle, Vector3d.ZAxis, pivotPt);
                appliedAngle = -angle;
            }
            // The pivot is the chord's start, so this vertical shift brings the chord, and the
            // sweep start, to y = -200.
            Vector3d shift = new Vector3d(0, y - chordCrv.PointAtStart.Y, 0);

            foreach (var crv in movedCrvs)
            {
                crv.Rotate(-appliedAngle, Vector3d.ZAxis, pivotPt);
                crv.Translate(shift);
            }

            BoundingBox sideBox = unrolledSideCrv.GetBoundingBox(true);
            // If the sweep curve sits above the middle of the outline, a half turn about the
            // outline's centre puts it on the lower side.
            if (rawSweepCrv.GetBoundingBox(true).Center.Y > sideBox.Center.Y)
            {
                foreach (var crv in movedCrvs)
                    crv.Rotate(Math.PI, Vector3d.ZAxis, sideBox.Center);
            }

            sideBox = unrolledSideCrv.GetBoundingBox(true);
            // The start half should lie nearer the outline's lower-left corner than the middle of
            // the full sweep. If it does not, the curves are mirrored across the vertical plane
            // through the outline centre.
            if (startRefCrv.PointAtNormalizedLength(0.5).DistanceTo(sideBox.Min) > rawSweepCrv.PointAtNormalizedLength(0.5).DistanceTo(sideBox.Min))
            {
                var mirror = Transform.Mirror(new Plane(sideBox.Center, Vector3d.YAxis, Vector3d.ZAxis));
                foreach (var crv in movedCrvs)
                    crv.Transform(mirror);
            }

            sideBox = unrolledSideCrv.GetBoundingBox(true);
            // Places the outline's top-left corner at (500, -200).
            Vector3d toCorner = new Point3d(x, y, 0) - new Point3d(sideBox.Min.X, sideBox.Max.Y, 0);
            foreach (var crv in movedCrvs)
                crv.Translate(toCorner);

            // Without the mirror flag, the start half must lie left of the sweep's middle; with
            // it, right. Otherwise the curves are mirrored again. The final shift then puts the
            // left edge back at x = 500, wherever the mirror plane sat.
            bool startOnWrongSide = doMirrorForUpperBulb
                ? startRefCrv.PointAtNormalizedLength(0.5).X < rawSweepCrv.PointAtNormalizedLength(0.5).X
                : startRefCrv.PointAtNormalizedLength(0.5).X > rawSweepCrv.PointAtNormalizedLength(0.5).X;
            if (startOnWrongSide)
            {
                var mirror = Transform.Mirror(new Plane(sideBox.Center, Vector3d.YAxis, Vector3d.ZAxis));
                foreach (var crv in movedCrvs)
                    crv.Transform(mirror);
            }

            sideBox = unrolledSideCrv.GetBoundingBox(true);
            Vector3d toLeft = new Vector3d(x - sideBox.Min.X, 0, 0);
            foreach (var crv in movedCrvs)
                crv.Translate(toLeft);

            return (rawSweepCrv, unrolledSideCrv);
        }


        /// <summary>
        /// Stores the stiffener's cutouts as user strings on firstCrv. The keys are T0, T1 and
        /// length of the curve domain, plus, for each cutout numbered from 1, its closest curve
        /// parameter, type, radius, width and height. Numbers use the invariant culture so
        /// ApplyCustomCutoutsToCrv can parse them on any locale.
        /// </summary>
        private static void AppendCustomCtInfoToCrv(ref Curve firstCrv, csStiffener stiffener)
        {
            // A separate stiffener with a new cutout list receives the limber holes. This way
            // converting them does not add holes to the real stiffener's list or reset its limber
            // cut type.
            csStiffener _stiffener = new csStiffener()
            {
                limberCutType = stiffener.limberCutType,
                rawSweepCurve = stiffener.rawSweepCurve,
                posFilteredSweepCurve = stiffener.posFilteredSweepCurve,
                customCutouts = new List<csStiffenerCustomCutout>(stiffener.customCutouts)
            };

            firstCrv.SetUserString("NSCustomCutoutT0", firstCrv.Domain.T0.ToString(CultureInfo.InvariantCulture));
            firstCrv.SetUserString("NSCustomCutoutT1", firstCrv.Domain.T1.ToString(CultureInfo.InvariantCulture));
            firstCrv.SetUserString("NSCustomCutoutTlength", firstCrv.Domain.Length.ToString(CultureInfo.InvariantCulture));

            // Limber holes become ordinary cutouts before writing. The numbering therefore covers
            // both kinds, with limber holes after the existing cutouts.
            TransformLimberCutsToCustomCutouts(ref _stiffener);
            int i = 0;
            foreach (var ct in _stiffener.customCutouts)
            {
                // Each cutout's centre is stored as the parameter of its closest point on the
                // curve. The reader can then map it onto a curve with a different domain by
                // scaling.
                firstCrv.ClosestPoint(ct.Center, out var customCutoutCenterTval);
                i = i + 1;
                firstCrv.SetUserString($"NSCustomCutout{i}Tval", customCutoutCenterTval.ToString(CultureInfo.InvariantCulture));
                firstCrv.SetUserString($"NSCustomCutout{i}Type", ct.Type);
                firstCrv.SetUserString($"NSCustomCutout{i}Radius", ct.Radius.ToString(CultureInfo.InvariantCulture));
                firstCrv.SetUserString($"NSCustomCutout{i}Width", ct.Width.ToString(CultureInfo.InvariantCulture));
                firstCrv.SetUserString($"NSCustomCutout{i}Height", ct.Height.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Clears the stiffener's cutouts and sets its limber cut type to "None". It then fills the
        /// static fields of csStiffenerEditer and FormPlaceStiffeners from this stiffener and calls
        /// getCrossSection. These fields are shared by the whole process, so each call replaces the
        /// values left by the previous stiffener.
        /// </summary>
        private static void setNoCutoutStiffenerProperties(ref csStiffener stiffener)
        {
            stiffener.customCutouts = new List<csStiffenerCustomCutout>();
            stiffener.limberCutType = "None";
            csStiffenerEditer.partId = "-1";
            csStiffenerEditer.onPartBrep = stiffener.onPartObj.Geometry as Brep;
            csStiffenerEditer.stiffenerId = "-1";
            csStiffenerEditer.sweepLineCurve = stiffener.posFilteredSweepCurve;
            FormPlaceStiffeners.refCurve = stiffener.posFilteredSweepCurve;
            csStiffenerEditer.refCrvAxis = stiffener.refCrvAxis;
            FormPlaceStiffeners.refCrvAxis = csStiffenerEditer.refCrvAxis;
            FormPlaceStiffeners.w1 = stiffener.width1;
            FormPlaceStiffeners.h1 = stiffener.height1;
            // A start and end position of ±999999 sets no trimming limit along the sweep for the
            // next brep.
            csStiffenerEditer.startPos = -999999;
            csStiffenerEditer.endPos = 999999;
            string profileType = "";
            double w1 = 0;
            double h1 = 0;
            double w2 = 0;
            double h2 = 0;
            (profileType, w1, h1, w2, h2) = csStiffenerHandler.getProfileInfo(stiffener.profile);
            FormPlaceStiffeners.w1 = w1;
            FormPlaceStiffeners.h1 = h1;
            FormPlaceStiffeners.profileType = profileType;
            // The part after the first '-' in the profile string is passed as the symbol name. A
            // profile with no '-' throws an index error here.
            string symbName = stiffener.profile.Split('-').ToArray()[1];
            csStiffenerEditer.getCrossSection(profileType, symbName, w1, w2, h1, h2, stiffener.profile, stiffener.Material, -1, -1);
        }

        /// <summary>
        /// Finds the line inside the unrolled outline where the bulb or flange starts, for HP and
        /// AB profiles only; other profiles give null. It offsets the sweep edge by the web height
        /// to both sides and intersects each offset with the outline. It returns the piece between
        /// the crossings whose midpoint is nearest the sweep's midpoint. The inner side is tried
        /// first, and null comes back when neither side crosses.
        /// </summary>
        private static Curve getBulbFlangeCurve(csStiffener stiffener, Curve rawSweepCrv, Curve unrolledSideCrv)
        {
            if (!stiffener.profileType.StartsWith("HP") && !stiffener.profileType.StartsWith("AB")) return null;
            double offsetDist;
            if (stiffener.profileType.StartsWith("HP"))
            {
                string symbName = stiffener.profile.Split('-').ToArray()[1];
                (var crvs, var webHeight) = csStiffenerEditer.drawHPBar(symbName, -1, -1);
                offsetDist = webHeight;
            }
            else
            {
                // For AB profiles the web height is height1 minus height2. The connection radius
                // is taken off, so the line is drawn where the radius begins.
                double webHeight = stiffener.height1 - stiffener.height2;
                double rad = csStiffenerDrawer.getABConnRad(webHeight);
                offsetDist = webHeight - rad;
            }
            // An offset with no corner style is tried first. If it gives nothing, a sharp-corner
            // offset is tried. A side whose both attempts give null is left out of the
            // intersection step.
            var offsetInner1 = csMethods.OffsetWithTimeout(rawSweepCrv, offsetDist, 5, CurveOffsetCornerStyle.None);
            offsetInner1 = offsetInner1 ?? csMethods.OffsetWithTimeout(rawSweepCrv, offsetDist, 5, CurveOffsetCornerStyle.Sharp);

            var offsetOuter1 = csMethods.OffsetWithTimeout(rawSweepCrv, -offsetDist, 5, CurveOffsetCornerStyle.None);
            offsetOuter1 = offsetOuter1 ?? csMethods.OffsetWithTimeout(rawSweepCrv, -offsetDist, 5, CurveOffsetCornerStyle.Sharp);

            CurveIntersections intersectionEvents = null;
            if (offsetInner1 != null)
                intersectionEvents = Intersection.CurveCurve(unrolledSideCrv, offsetInner1, 0.1, 0.1);
            CurveIntersections intersectionEvents2 = null;
            if (offsetOuter1 != null)
                intersectionEvents2 = Intersection.CurveCurve(unrolledSideCrv, offsetOuter1, 0.1, 0.1);

            Point3d midPt = rawSweepCrv.PointAtNormalizedLength(0.5);
            if (intersectionEvents != null)
                if (intersectionEvents.Any())
                {
                    // With one crossing, the offset is split in two. With more, only the first two
                    // crossings are used. Pieces are ranked by how close their midpoint lies to
                    // the sweep's midpoint, so the piece across the middle of the bar wins.
                    if (intersectionEvents.Count == 1)
                    {
                        offsetInner1.ClosestPoint(intersectionEvents[0].PointA, out double i1param);
                        return offsetInner1.Split(new[] { i1param }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First();
                    }

                    offsetInner1.ClosestPoint(intersectionEvents[0].PointA, out double opB1param);
                    offsetInner1.ClosestPoint(intersectionEvents[1].PointA, out double opE1param);

                    return offsetInner1.Split(new[] { opB1param, opE1param }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First();
                }

            if (intersectionEvents2 != null)
                if (intersectionEvents2.Any())
                {
                    if (intersectionEvents2.Count == 1)
                    {
                        offsetOuter1.ClosestPoint(intersectionEvents2[0].PointA, out double e1param);
                        return offsetOuter1.Split(new[] { e1param }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First();
                    }

                    offsetOuter1.ClosestPoint(intersectionEvents2[0].PointA, out double p1param);
                    offsetOuter1.ClosestPoint(intersectionEvents2[1].PointA, out double p2param);
                    return offsetOuter1.Split(new[] { p1param, p2param }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First();
                }

            return null;
        }

        /// <summary>
        /// Returns a whole offset of the sweep edge that crosses the unrolled outline, inner side
        /// first, or null when neither side crosses. External curves always use height1. Other
        /// curves use height1 for plain profiles, the HP web height for HP, and the AB web height
        /// minus its connection radius for AB.
        /// </summary>
        private static Curve getPositiveIndicatorCurve(csStiffener stiffener, Curve rawSweepCrv, Curve unrolledSideCrv, bool forExternalCrv)
        {
            double offsetDist = 0;
            if (forExternalCrv)
                offsetDist = stiffener.height1;
            else
            {
                if (!stiffener.profileType.StartsWith("HP") && !stiffener.profileType.StartsWith("AB"))
                    offsetDist = stiffener.height1;

                if (stiffener.profileType.StartsWith("HP"))
                {
                    string symbName = stiffener.profile.Split('-').ToArray()[1];
                    (var crvs, var webHeight) = csStiffenerEditer.drawHPBar(symbName, -1, -1);
                    offsetDist = webHeight;
                }
                else if (stiffener.profileType.StartsWith("AB"))
                {
                    double webHeight = stiffener.height1 - stiffener.height2;
                    double rad = csStiffenerDrawer.getABConnRad(webHeight);
                    offsetDist = webHeight - rad;
                }
            }


            var offsetInner1 = csMethods.OffsetWithTimeout(rawSweepCrv, offsetDist, 5, CurveOffsetCornerStyle.None);
            offsetInner1 = offsetInner1 ?? csMethods.OffsetWithTimeout(rawSweepCrv, offsetDist, 5, CurveOffsetCornerStyle.Sharp);

            var offsetOuter1 = csMethods.OffsetWithTimeout(rawSweepCrv, -offsetDist, 5, CurveOffsetCornerStyle.None);
            offsetOuter1 = offsetOuter1 ?? csMethods.OffsetWithTimeout(rawSweepCrv, -offsetDist, 5, CurveOffsetCornerStyle.Sharp);

            CurveIntersections intersectionEvents = null;
            if (offsetInner1 != null)
                intersectionEvents = Intersection.CurveCurve(unrolledSideCrv, offsetInner1, 0.1, 0.1);
            CurveIntersections intersectionEvents2 = null;
            if (offsetOuter1 != null)
                intersectionEvents2 = Intersection.CurveCurve(unrolledSideCrv, offsetOuter1, 0.1, 0.1);
            if (intersectionEvents != null)
                if (intersectionEvents.Any())
                {
                    return offsetInner1;
                }

            if (intersectionEvents2 != null)
                if (intersectionEvents2.Any())
                {
                    return offsetOuter1;
                }

            return null;
        }
        /// <summary>
        /// Adds a page sized from the settings and then fills it. The info table uses the part's
        /// custom name when it has one, otherwise its id. A note is added for profiles starting
        /// "HP-" or "AB-". A legend is added, and its text object named "Drawing" is retitled with
        /// the stiffener's custom name or number plus " STIFFENER DIAGRAM".
        /// </summary>
        private static RhinoPageView createLayout(List<Guid> zoomGuids, csStiffener stiffener)
        {
            var (layout, scaleValu) = addLayout(zoomGuids);
            string fbPrefix = string.IsNullOrWhiteSpace(stiffener.onPartCustomName) ? stiffener.onPartId : stiffener.onPartCustomName;
            List<Guid> dimGuids = CmdGetFBBendingSchemes.addFBInfoTableToLayout(fbPrefix, stiffener.profileType, stiffener.posFilteredSweepCurve.GetLength(), stiffener.startCut, stiffener.endCut, string.IsNullOrWhiteSpace(stiffener.CustomName) ? stiffener.Number.ToString() : stiffener.CustomName, stiffener.startExt.ToString(), stiffener.endExt.ToString(), layout, stiffener.Material);
            if (stiffener.profile.StartsWith("HP-") || stiffener.profile.StartsWith("AB-"))
                addDiagramNote(layout, Settings.Default.fbSchemeLayoutSize, "Stiffener");

            List<Guid> designNoteGuids = CmdGetFBBendingSchemes.addLegendToLayout(layout, 1, 1, stiffener.docObj, stiffener.onPartId, scaleValu);
            // Only the first legend object named "Drawing" is retitled. When none exists, the
            // legend stays as it was added.
            RhinoObject dimStyle = designNoteGuids.Select(r => new ObjRef(r).Object()).Where(r => r.Name == "Drawing").FirstOrDefault();
            if (dimStyle != null)
            {
                TextObject justTextObj = dimStyle as TextObject;
                TextEntity entity = justTextObj.TextGeometry;
                entity.Text = (string.IsNullOrWhiteSpace(stiffener.CustomName) ? stiffener.Number.ToString() : stiffener.CustomName) + " STIFFENER DIAGRAM";
                dimStyle.CommitChanges();
            }

            return layout;
        }



        /// <summary>
        /// Makes the page active and then adds a stored note group to it. The group is chosen by
        /// diagram type: "Stiffener" uses the stiffener note for this page size, and "PlateBending"
        /// uses the plate bending note. Any other type, or missing data, adds nothing.
        /// </summary>
        internal static void addDiagramNote(RhinoPageView pageView, string layoutSize, string diagramType)
        {
            var doc = RhinoDoc.ActiveDoc;
            pageView.SetPageAsActive();
            doc.Views.ActiveView = pageView;

            Group bobyModelData = null;
            if (diagramType == "Stiffener")
                bobyModelData = repoGroup.getStiffenerDiagramNoteData(layoutSize);
            else if (diagramType == "PlateBending")
                bobyModelData = repoGroup.getPlateBendingNoteData();

            if (bobyModelData == null) return;
            byte[] plate_PropData = bobyModelData.Data;
            List<Guid> tableGuids = new List<Guid>();
            // The stored bytes deserialize into geometry paired with its attributes. Each pair is
            // added as one document object.
            var dic = csMethods.DeserializeFromBytes(plate_PropData) as Dictionary<GeometryBase, ObjectAttributes>;
            foreach (var item in dic)
                tableGuids.Add(doc.Objects.Add(item.Key, item.Value));

            var tableObjs = tableGuids.Select(r => new ObjRef(r).Object()).ToList();

            foreach (var item in tableObjs)
            {
                // Colour is switched to come from the layer before setLayerForLegendObjs assigns
                // layers, so the notes take their layer's colour.
                item.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
                item.CommitChanges();
            }
            CmdAddHullBendingParts.setLayerForLegendObjs(tableGuids);

            tableObjs = tableGuids.Select(r => new ObjRef(r).Object()).ToList();
            foreach (var item in tableObjs)
            {
                if (!(item is TextObject text))
                    continue;
                // A temporary text is created with the stored font family name to obtain a Font
                // object. That font is copied onto the note text, and the temporary text is
                // deleted again. Text height and justification come from the NDTextHeight and
                // NDTextJustification user strings.
                var textId = RhinoDoc.ActiveDoc.Objects.AddText("test", Plane.WorldXY, 1.0, (string)item.Attributes.GetUserString("NDTextFontFamilyName"), false, false);
                Rhino.DocObjects.Font font = ((TextObject)new ObjRef(textId).Object()).TextGeometry.Font;
                text.TextGeometry.Font = font;
                text.TextGeometry.TextHeight = double.Parse(item.Attributes.GetUserString("NDTextHeight"), CultureInfo.InvariantCulture);
                text.TextGeometry.Justification = CmdGetFBBendingSchemes.getJustificationFromStr(item.Attributes.GetUserString("NDTextJustification"));
                text.CommitChanges();
                item.CommitChanges();
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(textId), true, true);
            }
        }

        /// <summary>
        /// Creates a page named after the layout size setting plus "_" and the page count. It has
        /// one shaded top detail fitted to the curves among zoomGuids, and the projection is
        /// locked. It returns the page and the scale used. The scale stays 1 when the page could
        /// not be created.
        /// </summary>
        private static (RhinoPageView, double) addLayout(List<Guid> zoomGuids)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Annotation scaling is enabled for model space and disabled for layout space, and
            // page units are set to millimetres. The scale chosen below is applied with these
            // settings.
            doc.ModelSpaceAnnotationScalingEnabled = true;
            doc.LayoutSpaceAnnotationScalingEnabled = false;
            ViewportInfo vpInfo = new ViewportInfo(doc.Views.ActiveView.ActiveViewport);
            doc.PageUnitSystem = UnitSystem.Millimeters;
            var pageViews = doc.Views.GetPageViews();
            // The new page's number is one more than the pages already open. placeStiffenerDiagram
            // relies on this when it renumbers.
            int pageCount = pageViews == null ? 1 : pageViews.Length + 1;
            int scaleValue = 1;
            (int width, int height) = csLayoutHandler.getPageSize(Settings.Default.fbSchemeLayoutSize);
            RhinoPageView layout = doc.Views.AddPageView(string.Format(Settings.Default.fbSchemeLayoutSize + "_{0}", pageCount), width, height);
            if (layout != null)
            {
                (Point2d pointA, Point2d pointB) = csLayoutHandler.getCornerPts(Settings.Default.fbSchemeLayoutSize);
                var layoutDetail = layout.AddDetailView("SliceScheme", pointA, pointB, DefinedViewportProjection.Top);
                layoutDetail.Viewport.DisplayMode = DisplayModeDescription.FindByName("Shaded");
                layoutDetail.CommitViewportChanges();
                layoutDetail.CommitChanges();
                if (layoutDetail != null)
                {
                    layout.SetPageAsActive();
                    layout.SetActiveDetail(layoutDetail.Id);
                    doc.Objects.UnselectAll();
                    foreach (Guid key in zoomGuids)
                        doc.Objects.Select(key, true, true);
                    doc.Views.Redraw();
                    BoundingBox wcsBBox = BoundingBox.Empty;
                    // Only curve objects contribute to the zoom box, so texts and dimensions do
                    // not stretch the fit.
                    foreach (Guid k in zoomGuids.Where(r => new ObjRef(r).Object().Geometry is Curve))
                        wcsBBox.Union(new ObjRef(k).Object().Geometry.GetBoundingBox(true));
                    // The box's larger side times 6, divided by the divide factor for the detail's
                    // corner points, gives the auto scale. Convert.ToInt32 rounds it to the
                    // nearest whole number.
                    double testMax = new double[2] { wcsBBox.Max.Y - wcsBBox.Min.Y, wcsBBox.Max.X - wcsBBox.Min.X }.Max();
                    scaleValue = Convert.ToInt32(testMax * (6 / CmdGetFBBendingSchemes.getDivideFactor(pointA, pointB)));
                    if (Settings.Default.fbSchemeZoomType == "FromList")
                    {
                        scaleValue = GetClosestScale(scaleValue);
                    }
                    // The "FromList" zoom type snaps the auto scale to the list. Any type other
                    // than "Manual" applies that scale and updates the dimension texts to match.
                    // "Manual" uses the fixed scale setting instead.
                    if (Settings.Default.fbSchemeZoomType != "Manual")
                    {
                        layoutDetail.DetailGeometry.SetScale((double)scaleValue, doc.ModelUnitSystem, 1.0, doc.PageUnitSystem);
                        CmdGetFBBendingSchemes.updateDimTextsWithAutoScale(zoomGuids, scaleValue);
                    }
                    else
                    {
                        layoutDetail.DetailGeometry.SetScale(Settings.Default.fbSchemeScale, doc.ModelUnitSystem, 1.0, doc.PageUnitSystem);
                    }

                    layoutDetail.CommitViewportChanges();
                    layoutDetail.CommitChanges();
                    // The detail zooms to the curve box after the scale is set and then locks its
                    // projection. Panning or zooming inside the detail later cannot then shift the
                    // drawing.
                    bool flag1 = layoutDetail.Viewport.ZoomBoundingBox(wcsBBox);
                    bool viewportChanges = layoutDetail.CommitViewportChanges();
                    bool objectChanges = layoutDetail.CommitChanges();
                    layoutDetail.DetailGeometry.IsProjectionLocked = true;
                    viewportChanges = layoutDetail.CommitViewportChanges();
                    objectChanges = layoutDetail.CommitChanges();
                    layout.Redraw();
                }
                layout.SetPageAsActive();
                layout.Redraw();
                doc.Views.ActiveView = layout;
                doc.Views.Redraw();
            }
            return (layout, scaleValue);
        }

        /// <summary>
        /// Returns the smallest scale in the '-'-separated LayoutScaleList setting that is at least
        /// scale, or the largest listed scale when all are smaller. With the list "10-20-50-100",
        /// 35 gives 50 and 150 gives 100.
        /// </summary>
        internal static int GetClosestScale(int scale)
        {
            int returnValue;
            try
            {
                List<int> scaleList = Settings.Default.LayoutScaleList.Split('-').Where(r => !string.IsNullOrWhiteSpace(r)).Select(r => Convert.ToInt32(r)).ToList();
                var int32List = scaleList.Where(r => r >= scale);
                if (!int32List.Any())
                    returnValue = scaleList.Max();
                else
                    returnValue = int32List.OrderBy(r => r).First();
            }
            catch
            {
                // A list entry that is not a whole number, or a list with no entries, ends up
                // here, and the computed scale is kept unchanged.
                returnValue = scale;
            }
            return returnValue;
        }

        /// <summary>
        /// Splits the sweep curve at half its length and returns the half whose midpoint has the
        /// smaller coordinate on the reference axis ("X", "Y" or "Z"). Any other axis value returns
        /// the whole raw sweep curve.
        /// </summary>
        private static Curve getStartSideHalfCurve(csStiffener stiffener)
        {
            stiffener.posFilteredSweepCurve.ClosestPoint(stiffener.posFilteredSweepCurve.PointAtNormalizedLength(0.5), out var tOfMidPt);
            var splitCrvs = stiffener.posFilteredSweepCurve.Split(tOfMidPt);
            if (stiffener.refCrvAxis == "X")
                return splitCrvs[0].PointAtNormalizedLength(0.5).X < splitCrvs[1].PointAtNormalizedLength(0.5).X ? splitCrvs[0] : splitCrvs[1];
            else if (stiffener.refCrvAxis == "Y")
                return splitCrvs[0].PointAtNormalizedLength(0.5).Y < splitCrvs[1].PointAtNormalizedLength(0.5).Y ? splitCrvs[0] : splitCrvs[1];
            else if (stiffener.refCrvAxis == "Z")
                return splitCrvs[0].PointAtNormalizedLength(0.5).Z < splitCrvs[1].PointAtNormalizedLength(0.5).Z ? splitCrvs[0] : splitCrvs[1];
            else return stiffener.rawSweepCurve;
        }

        /// <summary>
        /// Draws the bending control-line view and a table of offsets, and returns the table's
        /// object ids. It marks points at a fixed step along the reference edge and grows a
        /// straight line from the first point for as long as it stays inside the outline. When one
        /// line cannot cover the whole length, a second line is grown back from the last point. The
        /// angle between the two lines is then measured. The outline and titles are drawn only when
        /// the control-line view setting is "Yes", but the table is always added.
        /// </summary>
        private static List<Guid> placeNotBendedSideViewWithControlLines(Curve rawSweepCurve, Curve unrolledSideCrv, Curve bulbFlangeCrv, csStiffener stiffener, ref double x, ref double y)
        {
            y -= 300;
            var titleGuid = Guid.Empty;
            var doc = RhinoDoc.ActiveDoc;
            if (Settings.Default.stiffenerDiagramShowControlLineView == "Yes")
            {
                titleGuid = doc.Objects.AddText("SIDE VIEW - BENDING CONTROL LINES", new Plane(new Point3d(x, y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false);
                var titleText = new ObjRef(titleGuid).Object();
                (titleText as TextObject).TextGeometry.DimensionScale = 5;
                titleText.CommitChanges();
                y -= 300;
            }
            // The step depends on the sweep length, for example 250 for a 3000 long stiffener.
            double sliceStep = GetSliceStep(stiffener.posFilteredSweepCurve.GetLength());
            // refCrv is the external variant, used only for the last step's length when the sweep
            // bows above its chord. refCrvInt is the inner variant that the points are placed on.
            // Both are null when the sweep bows above but no offset crosses the outline.
            var (refCrvTemp, isLinePositeOnY) = GetControlLineRefCrv(rawSweepCurve.DuplicateCurve(), stiffener, unrolledSideCrv, true);
            var refCrv = refCrvTemp;
            var (refCrvForIntersect, _) = GetControlLineRefCrv(rawSweepCurve.DuplicateCurve(), stiffener, unrolledSideCrv);
            var refCrvInt = refCrvForIntersect;
            var flatSideCrv = rawSweepCurve.DuplicateCurve();

            var boxM = unrolledSideCrv.GetBoundingBox(true);
            // The outline, flange line, reference edge and flat side copy all move down together,
            // so the outline's top sits 300 below y.
            unrolledSideCrv.Translate(0, y - 300 - boxM.Max.Y, 0);
            bulbFlangeCrv?.Translate(0, y - 300 - boxM.Max.Y, 0);
            refCrvInt.Translate(0, y - 300 - boxM.Max.Y, 0);
            flatSideCrv.Translate(0, y - 300 - boxM.Max.Y, 0);
            boxM = unrolledSideCrv.GetBoundingBox(true);
            if (Settings.Default.stiffenerDiagramShowControlLineView == "Yes") y = boxM.Min.Y - 300;

            // Splitting at every step length and keeping each piece end once (within 0.1) gives
            // the step points. Sorting by X orders them left to right. For a 620 long edge with
            // step 100, this gives 8 points at 0, 100, …, 600 and 620.
            double[] parameters = refCrvInt.DivideByLength(sliceStep, false);
            Curve[] splitCrvs = refCrvInt.Split(parameters);
            List<Point3d> splitPts = new List<Point3d>();
            foreach (Curve curve in splitCrvs)
            {
                if (splitPts.Where(r => r.DistanceTo(curve.PointAtStart) < 0.1).Count() == 0) splitPts.Add(curve.PointAtStart);
                if (splitPts.Where(r => r.DistanceTo(curve.PointAtEnd) < 0.1).Count() == 0) splitPts.Add(curve.PointAtEnd);
            }

            splitPts = splitPts.OrderBy(r => r.X).ToList();

            Brep flatBrep = Brep.CreatePlanarBreps(unrolledSideCrv, 0.1)[0];
            List<csControlLine> controlLines = new List<csControlLine>();
            bool wasBreak = false;

            // A line from the first point to point i is tested against the outline. It fails when
            // it crosses the outline at more than 3 points (2 when the sweep bows above), or when
            // it crosses the flange line in the other case. On failure the line up to the previous
            // point is kept. Reaching the last point without failure gives one line over the whole
            // length and sets wasBreak.
            for (int i = 1; i < splitPts.Count; i++)
            {
                var line = new Line(splitPts[0], splitPts[i]);
                var crv = line.ToNurbsCurve();
                var int1 = Intersection.CurveCurve(unrolledSideCrv, crv, 0.1, 0.1);
                var check = false;
                if (bulbFlangeCrv != null && !isLinePositeOnY) check = Intersection.CurveCurve(bulbFlangeCrv, crv, 0.1, 0.1).Any();
                int intCount = 3;
                if (isLinePositeOnY) intCount = 2;
                if (int1.Where(r => r.IsPoint).Count() > intCount || check)
                {
                    controlLines.Add(new csControlLine() { Curve = new Line(splitPts[0], splitPts[i - 1]).ToNurbsCurve(), StartIndex = 0, EndIndex = i - 1 });
                    break;
                }

                if (i == splitPts.Count - 1)
                {
                    controlLines.Add(new csControlLine() { Curve = new Line(splitPts[0], splitPts[i]).ToNurbsCurve(), StartIndex = 0, EndIndex = i });
                    wasBreak = true;
                    break;
                }
            }

            // When one line could not cover everything, the step is recomputed from the length of
            // the line that was kept, and the forward search runs again on the new, usually finer,
            // points.
            if (!wasBreak)
            {
                sliceStep = GetSliceStep(controlLines.OrderBy(r => r.Curve.GetLength()).First().Curve.GetLength());
                parameters = refCrvInt.DivideByLength(sliceStep, false);
                splitCrvs = refCrvInt.Split(parameters);
                splitPts = new List<Point3d>();
                foreach (Curve curve in splitCrvs)
                {
                    if (splitPts.Where(r => r.DistanceTo(curve.PointAtStart) < 0.1).Count() == 0) splitPts.Add(curve.PointAtStart);
                    if (splitPts.Where(r => r.DistanceTo(curve.PointAtEnd) < 0.1).Count() == 0) splitPts.Add(curve.PointAtEnd);
                }

                splitPts = splitPts.OrderBy(r => r.X).ToList();

                flatBrep = Brep.CreatePlanarBreps(unrolledSideCrv, 0.1)[0];
                controlLines = new List<csControlLine>();
                wasBreak = false;
                for (int i = 1; i < splitPts.Count; i++)
                {
                    var line = new Line(splitPts[0], splitPts[i]);
                    var crv = line.ToNurbsCurve();
                    var int1 = Intersection.CurveCurve(unrolledSideCrv, crv, 0.1, 0.1);
                    var check = false;
                    if (bulbFlangeCrv != null && !isLinePositeOnY) check = Intersection.CurveCurve(bulbFlangeCrv, crv, 0.1, 0.1).Any();
                    int intCount = 3;
                    if (isLinePositeOnY) intCount = 2;
                    if (int1.Where(r => r.IsPoint).Count() > intCount || check)
                    {
                        controlLines.Add(new csControlLine() { Curve = new Line(splitPts[0], splitPts[i - 1]).ToNurbsCurve(), StartIndex = 0, EndIndex = i - 1 });
                        break;
                    }

                    if (i == splitPts.Count - 1)
                    {
                        controlLines.Add(new csControlLine() { Curve = new Line(splitPts[0], splitPts[i]).ToNurbsCurve(), StartIndex = 0, EndIndex = i });
                        wasBreak = true;
                        break;
                    }
                }
            }
            string extraAngle = null;
            // A second line is grown backwards from the last point. It stops at the first point i
            // whose line fails, and then keeps the line from i + 1, or reaches point 0 and spans
            // everything.
            if (!wasBreak)
            {
                for (int i = splitPts.Count - 2; i < splitPts.Count; i--)
                {
                    var line = new Line(splitPts[i], splitPts[splitPts.Count - 1]);
                    var crv = line.ToNurbsCurve();
                    var int1 = Intersection.CurveCurve(unrolledSideCrv, crv, 0.1, 0.1);
                    var check = false;
                    if (bulbFlangeCrv != null && !isLinePositeOnY) check = Intersection.CurveCurve(bulbFlangeCrv, crv, 0.1, 0.1).Any();
                    int intCount = 3;
                    if (isLinePositeOnY) intCount = 2;
                    if (int1.Where(r => r.IsPoint).Count() > intCount || check)
                    {
                        controlLines.Add(new csControlLine() { Curve = new Line(splitPts[i + 1], splitPts[splitPts.Count - 1]).ToNurbsCurve(), StartIndex = i + 1, EndIndex = splitPts.Count - 1 });
                        break;
                    }

                    if (i == 0)
                    {
                        controlLines.Add(new csControlLine() { Curve = new Line(splitPts[i], splitPts[splitPts.Count - 1]).ToNurbsCurve(), StartIndex = i, EndIndex = splitPts.Count - 1 });
                        break;
                    }
                }

                // The two control lines are intersected within 0.1. No crossing means the
                // stiffener cannot be bent with two lines, and the red title says it must be
                // split.
                var int2 = Intersection.CurveCurve(controlLines[0].Curve, controlLines[1].Curve, 0.1, 0.1);

                if (Settings.Default.stiffenerDiagramShowControlLineView == "Yes")
                {
                    if (int2.Count == 0)
                    {
                        var titleText = new ObjRef(titleGuid).Object();
                        (titleText as TextObject).TextGeometry.DimensionScale = 6;
                        (titleText as TextObject).TextGeometry.Text = "SIDE VIEW - BENDING CONTROL LINES [CONTROL LINES DOESN'T INTERSECT! THIS STIFFENER NEEDS TO BE SPLIT!]";
                        titleText.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                        titleText.Attributes.ObjectColor = Color.Red;
                        titleText.CommitChanges();
                    }
                    else
                    {
                        var intersectPt = int2[0].PointA;

                        // A test sphere centred on the crossing starts at radius 270 and shrinks
                        // by 20 until each line cuts it at two points, or the radius reaches 10.
                        // Within that radius both lines are then dimensioned.
                        double radius = 290;
                        Point3d[] intersections1;
                        Point3d[] intersections2;
                        do
                        {
                            radius = radius - 20;
                            Brep testBrep = new Sphere(intersectPt, radius).ToBrep();
                            Rhino.Geometry.Intersect.Intersection.CurveBrep(controlLines[0].Curve, testBrep, 0.1, out var curves1, out intersections1);
                            Rhino.Geometry.Intersect.Intersection.CurveBrep(controlLines[1].Curve, testBrep, 0.1, out var curves2, out intersections2);
                            if (radius <= 10 || intersections1.Count() == 2 && intersections2.Count() == 2)
                                break;
                        } while (true);

                        // The lowest cut points of each line and the point straight below the
                        // crossing define the dimension arc. The angle is converted from radians
                        // to degrees with two decimals and kept for the table.
                        Point3d b1 = intersections1.OrderBy(r => r.Y).First();
                        Point3d b2 = intersections2.OrderBy(r => r.Y).First();
                        Arc arc = new Arc(b1, new Point3d(intersectPt.X, intersectPt.Y - radius, intersectPt.Z), b2);
                        AngularDimension newlinept2 = new AngularDimension(arc, 50);
                        Guid guid6 = doc.Objects.AddAngularDimension(newlinept2);
                        var angularDim = new ObjRef(guid6).Object();
                        (angularDim as AngularDimensionObject).AnnotationGeometry.DimensionScale = 15;
                        extraAngle = (((AngularDimensionObject)angularDim).AngularDimensionGeometry.NumericValue * 180 / Math.PI).ToString("F2", CultureInfo.InvariantCulture) + "°";
                        angularDim.CommitChanges();
                    }
                }
            }
            if (Settings.Default.stiffenerDiagramShowControlLineView == "Yes")
            {
                Curve newSideCrv = unrolledSideCrv.DuplicateCurve();
                if (flatSideCrv.GetUserString("NSCustomCutout1Tval") != null)
                {
                    newSideCrv = ApplyCustomCutoutsToCrv(newSideCrv, flatSideCrv, stiffener);
                }
                RhinoDoc.ActiveDoc.Objects.AddCurve(newSideCrv);
                if (bulbFlangeCrv != null) doc.Objects.AddCurve(bulbFlangeCrv);
                boxM = unrolledSideCrv.GetBoundingBox(true);
                // The end labels come from the static fields set in fixXAngle, so this view is
                // labelled the same way as the unrolled view above it.
                Guid firstCutGuid = RhinoDoc.ActiveDoc.Objects.AddText(firstCutText, new Plane(new Point3d(boxM.Min.X - 100, boxM.Center.Y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false, TextJustification.MiddleRight);
                RhinoObject firstCut = new ObjRef(firstCutGuid).Object();
                (firstCut as TextObject).TextGeometry.DimensionScale = 5;
                firstCut.CommitChanges();
                firstCutGuid = RhinoDoc.ActiveDoc.Objects.AddText(secondCutText, new Plane(new Point3d(boxM.Max.X + 100, boxM.Center.Y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false, TextJustification.MiddleLeft);
                firstCut = new ObjRef(firstCutGuid).Object();
                (firstCut as TextObject).TextGeometry.DimensionScale = 5;
                firstCut.CommitChanges();
                // Radius dimensions go on the outline's arcs without horizontal chains.
                // AddHorizontalDimensions then dimensions against the flat side curve along the X
                // axis.
                Curve[] edgeCrvs = unrolledSideCrv.DuplicateSegments();
                appendRadiusDimensions(edgeCrvs, false);
                Curve xRefLine = new Line(Point3d.Origin, Vector3d.XAxis).ToNurbsCurve();
                AddHorizontalDimensions(flatSideCrv, edgeCrvs.ToList(), doc, ref xRefLine);
                foreach (Point3d pt in splitPts)
                {
                    var ptG = doc.Objects.AddPoint(pt,
                        new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.Aqua
                        });
                }
                foreach (var crv in controlLines)
                {
                    var ptG = doc.Objects.AddCurve(crv.Curve,
                        new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.Red
                        });
                }
            }
            // The step row holds i × step for each point. The last entry holds the full length of
            // the reference edge, external or inner, instead. For the 620 example this gives 0,
            // 100, …, 600, 620.
            List<int> stepDims = new List<int>();
            for (int i = 0; i < splitPts.Count; i++)
            {
                if (i == splitPts.Count - 1)
                {
                    stepDims.Add(Convert.ToInt32(isLinePositeOnY ? refCrv.GetLength() : refCrvInt.GetLength()));
                    break;
                }

                stepDims.Add(Convert.ToInt32(i * sliceStep));
            }
            List<Guid> tableGuids = new List<Guid>();
            var basePt = unrolledSideCrv.GetBoundingBox(true).Min;
            int X = Convert.ToInt32(basePt.X);
            // With the view shown, the table starts 300 below the outline. Otherwise it starts at
            // the current y, because the outline was never drawn there.
            int Y = Settings.Default.stiffenerDiagramShowControlLineView == "Yes" ? Convert.ToInt32(basePt.Y - 300) : Convert.ToInt32(y);
            int titleY = Y;
            // When an angle was measured, the header gets two extra entries and moves left by 216,
            // and an angle column is drawn beside the table.
            if (!string.IsNullOrWhiteSpace(extraAngle))
            {
                List<int> stepDims2 = new List<int>(stepDims);
                stepDims2.Add(1995);
                stepDims2.Add(6);
                CmdAddHullBendingParts.AddHeaderRow("Bending Control Lines", stepDims2, X - 200 - 16, ref Y, ref tableGuids);
                titleY = Y;
                AddAngleColumn(extraAngle, X - 200 - 16, titleY, ref tableGuids);
            }
            else
            {
                CmdAddHullBendingParts.AddHeaderRow("Bending Control Lines", stepDims, X, ref Y, ref tableGuids);
            }
            CmdAddHullBendingParts.AddTableRow("Step", stepDims, X, ref Y, ref tableGuids);

            // Each control line gets a row giving its distance to the flat side curve at every
            // step point it spans. Points outside its index range get -1.
            for (int i = 0; i < controlLines.Count; i++)
            {
                List<int> stepDims2 = new List<int>();
                for (int j = 0; j < splitPts.Count; j++)
                {
                    if (controlLines[i].StartIndex <= j && controlLines[i].EndIndex >= j)
                    {
                        controlLines[i].Curve.ClosestPoint(splitPts[j], out var closestPt);
                        flatSideCrv.ClosestPoint(splitPts[j], out var flatSideClosestInd);
                        Point3d flatSidePoint = flatSideCrv.PointAt(flatSideClosestInd);
                        stepDims2.Add(Convert.ToInt32(controlLines[i].Curve.PointAt(closestPt).DistanceTo(flatSidePoint)));
                    }
                    else stepDims2.Add(-1);
                }

                CmdAddHullBendingParts.AddTableRow($"Line {i + 1}", stepDims2, X, ref Y, ref tableGuids);
            }
            y = Y;
            return tableGuids;
        }

        /// <summary>
        /// Draws two stacked boxes, each two columns of 108 wide. The upper box is 81 high and
        /// reads "Angle". The lower box is 162 high and holds the angle text. Here cellWidth serves
        /// as the box height and is doubled for the second box.
        /// </summary>
        private static void AddAngleColumn(string controlLineAngle, int xOffset, int yOffset, ref List<Guid> tableGuids)
        {
            var doc = RhinoDoc.ActiveDoc;
            int textHeight = 30;
            int cellHeight = 12;
            int cellWidth = 81;
            int originalCellWidth = 108;
            int colCount = 2;
            int currentNumOfColLeft = colCount;
            var ObjAttrib = new ObjectAttributes();
            ObjAttrib.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            ObjAttrib.PlotWeight = 0.2;
            ObjAttrib.PlotColorSource = ObjectPlotColorSource.PlotColorFromDisplay;
            ObjAttrib.PlotColor = Color.Black;
            Line horizontalLine = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset + currentNumOfColLeft * originalCellWidth, yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(horizontalLine, ObjAttrib));
            Line otherHorizontalLine = new Line(new Point3d(xOffset, yOffset - cellWidth, 0), new Point3d(xOffset + currentNumOfColLeft * originalCellWidth, yOffset - cellWidth, 0));
            tableGuids.Add(doc.Objects.AddLine(otherHorizontalLine, ObjAttrib));
            Line firstColLine = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset, yOffset - cellWidth, 0));
            tableGuids.Add(doc.Objects.AddLine(firstColLine, ObjAttrib));
            Line lastColLine = new Line(new Point3d(xOffset + originalCellWidth * colCount, yOffset, 0), new Point3d(xOffset + originalCellWidth * colCount, yOffset - cellWidth, 0));
            tableGuids.Add(doc.Objects.AddLine(lastColLine, ObjAttrib));
            CmdAddHullBendingParts.addText("Angle", otherHorizontalLine, firstColLine, textHeight, cellHeight);
            yOffset -= cellWidth;
            cellWidth += cellWidth;

            horizontalLine = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset + currentNumOfColLeft * originalCellWidth, yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(horizontalLine, ObjAttrib));
            otherHorizontalLine = new Line(new Point3d(xOffset, yOffset - cellWidth, 0), new Point3d(xOffset + currentNumOfColLeft * originalCellWidth, yOffset - cellWidth, 0));
            tableGuids.Add(doc.Objects.AddLine(otherHorizontalLine, ObjAttrib));
            firstColLine = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset, yOffset - cellWidth, 0));
            tableGuids.Add(doc.Objects.AddLine(firstColLine, ObjAttrib));
            lastColLine = new Line(new Point3d(xOffset + originalCellWidth * colCount, yOffset, 0), new Point3d(xOffset + originalCellWidth * colCount, yOffset - cellWidth, 0));
            tableGuids.Add(doc.Objects.AddLine(lastColLine, ObjAttrib));
            CmdAddHullBendingParts.addText(controlLineAngle, otherHorizontalLine, firstColLine, textHeight, cellHeight);

        }

        /// <summary>
        /// Decides whether the sweep bows above its chord by comparing the curve point nearest the
        /// chord's midpoint with that midpoint in Y. When it does, the matching offset indicator
        /// curve is returned, which may be null. Otherwise the sweep curve itself is returned. The
        /// flag is returned either way.
        /// </summary>
        private static (Curve, bool) GetControlLineRefCrv(Curve sweepCrv, csStiffener stiffener, Curve unrolledSideCrv, bool forExternalCrv = false)
        {
            var line = new Line(sweepCrv.PointAtStart, sweepCrv.PointAtEnd).ToNurbsCurve();
            sweepCrv.ClosestPoint(line.PointAtNormalizedLength(0.5), out var _param);
            bool linePositeOnY = sweepCrv.PointAt(_param).Y > line.PointAtNormalizedLength(0.5).Y;
            if (linePositeOnY) return (getPositiveIndicatorCurve(stiffener, sweepCrv, unrolledSideCrv, forExternalCrv), linePositeOnY);
            else return (sweepCrv, linePositeOnY);
        }

        /// <summary>
        /// Lengths up to 1500 use 100, up to 5000 use 250, and up to 10000 use 500. Longer lengths
        /// use 750: for example 1501 gives 250 and 12000 gives 750.
        /// </summary>
        private static double GetSliceStep(double length)
        {
            if (length < 1501) return 100;
            else if (length < 5001) return 250;
            else if (length < 10001) return 500;
            return 750;
        }

        /// <summary>
        /// Rebuilds the stiffener as a straight bar along world X, with its cutouts moved to
        /// distances along the bar. It returns the brep, the part of the X axis between the brep's
        /// extreme X points, and a copy of the cutout list. It overwrites the stiffener's curves,
        /// base plate, axis, side, orientation and throw, and the static editor fields.
        /// </summary>
        internal static (Brep, Curve, List<csStiffenerCustomCutout>) getNotBendedStiffenerBrep(csStiffener stiffener, double positiveIndicatorExternalLength)
        {
            List<csStiffenerCustomCutout> customCutouts = new List<csStiffenerCustomCutout>();
            TransformLimberCutsToCustomCutouts(ref stiffener);
            UpdateStiffenerCustomCutoutCenters(ref stiffener);
            customCutouts = new List<csStiffenerCustomCutout>(stiffener.customCutouts);
            // A non-zero external length replaces the sweep length, so the straight bar matches
            // the indicator curve used in the bending views.
            double curveLength = positiveIndicatorExternalLength == 0 ? stiffener.posFilteredSweepCurve.GetLength() : positiveIndicatorExternalLength;
            stiffener.onPartBrep = null;
            stiffener.refCrvAxis = "X";
            stiffener.inOut = csEnum.InOut.In;
            stiffener.Orientation = "Perpendicular";
            stiffener.thrw = csEnum.Throw.Center;
            stiffener.rawSweepCurve = new Line(new Point3d(0, 0, 0), new Point3d(curveLength, 0, 0)).ToNurbsCurve();
            stiffener.posFilteredSweepCurve = new Line(new Point3d(0, 0, 0), new Point3d(curveLength, 0, 0)).ToNurbsCurve();
            // A flat 1000 wide base plate reaches 500 beyond each end of the line and gives the
            // stiffener builder a surface to stand on.
            Brep bottomPlate = Brep.CreatePlanarBreps(new Polyline(new Point3d[] {
                            new Point3d(-500, -500, 0 ),
                            new Point3d(-500, 500, 0 ),
                            new Point3d(stiffener.rawSweepCurve.GetLength() + 500, 500, 0 ),
                            new Point3d(stiffener.rawSweepCurve.GetLength() + 500, -500, 0 ),
                            new Point3d(-500, -500, 0 )}).ToNurbsCurve(), 0.1)[0];
            stiffener.onPartBrepSurface = bottomPlate.Faces[0];
            csStiffenerEditer.partId = "-1";
            csStiffenerEditer.onPartBrep = bottomPlate;
            csStiffenerEditer.stiffenerId = "-1";
            csStiffenerEditer.sweepLineCurve = stiffener.posFilteredSweepCurve;
            FormPlaceStiffeners.refCurve = stiffener.posFilteredSweepCurve;
            csStiffenerEditer.refCrvAxis = "X";
            FormPlaceStiffeners.refCrvAxis = csStiffenerEditer.refCrvAxis;
            FormPlaceStiffeners.w1 = stiffener.width1;
            FormPlaceStiffeners.h1 = stiffener.height1;
            csStiffenerEditer.startPos = -999999;
            csStiffenerEditer.endPos = 999999;
            string profileType = "";
            double w1 = 0;
            double h1 = 0;
            double w2 = 0;
            double h2 = 0;
            (profileType, w1, h1, w2, h2) = csStiffenerHandler.getProfileInfo(stiffener.profile);
            FormPlaceStiffeners.w1 = w1;
            FormPlaceStiffeners.h1 = h1;
            FormPlaceStiffeners.profileType = profileType;
            string symbName = stiffener.profile.Split('-').ToArray()[1];
            csStiffenerEditer.getCrossSection(profileType, symbName, w1, w2, h1, h2, stiffener.profile, stiffener.Material, -1, -1);
            Brep brep = csStiffenerEditer.getStiffenerBrep(stiffener);

            // The brep points nearest far-left and far-right positions mark its true ends,
            // extensions included. The line piece between them, nearest their midpoint, is the
            // side line.
            var startPt = brep.ClosestPoint(new Point3d(-999999, 0, 0));
            var endPt = brep.ClosestPoint(new Point3d(999999, 0, 0));
            var pMid = (startPt + endPt) / 2;
            var line = stiffener.rawSweepCurve.DuplicateCurve();
            line.ClosestPoint(startPt, out var startTrParam);
            line.ClosestPoint(endPt, out var endTrParam);
            var sideLine = line.Split(new[] { startTrParam, endTrParam }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(pMid)).First();

            return (brep, sideLine, customCutouts);
        }

        /// <summary>
        /// Turns limber holes into cutouts at the parameters from getLimberHolePointsOnSweepCurve.
        /// "Type1" gives "Limber" holes with radius 12 and width 60; other types give "Round" holes
        /// with radius 15 and width 30. In both, height equals the radius.
        /// </summary>
        private static void TransformLimberCutsToCustomCutouts(ref csStiffener stiffener)
        {
            if (stiffener.limberCutType == "None" || string.IsNullOrWhiteSpace(stiffener.limberCutType))
                return;
            List<double> limberCutParams = csStiffenerHandler.getLimberHolePointsOnSweepCurve(stiffener);
            foreach (var item in limberCutParams)
            {
                int defRad = stiffener.limberCutType == "Type1" ? 12 : 15;
                stiffener.customCutouts.Add(new csStiffenerCustomCutout()
                {
                    RecID = -1,
                    StiffenerID = -1,
                    Type = stiffener.limberCutType == "Type1" ? "Limber" : "Round",
                    Radius = defRad,
                    Width = stiffener.limberCutType == "Type1" ? 60 : 30,
                    Height = defRad,
                    Center = stiffener.posFilteredSweepCurve.PointAt(item)
                });
            }
            // Setting the type to "None" makes a repeat call add nothing, so holes are never
            // doubled.
            stiffener.limberCutType = "None";
        }

        /// <summary>
        /// Replaces each cutout centre with (d, 0, 0), where d is its distance along the sweep
        /// curve from the end nearer the far negative point on the reference axis. For example, on
        /// a straight X curve from (1000,0,0) to (3000,0,0), a cutout at (1500,0,0) becomes
        /// (500,0,0).
        /// </summary>
        private static void UpdateStiffenerCustomCutoutCenters(ref csStiffener stiffener)
        {
            var customCts = stiffener.customCutouts;
            Point3d axisRefPt = getAxisRefPt(stiffener.refCrvAxis);
            Point3d refPt = stiffener.posFilteredSweepCurve.PointAtStart.DistanceTo(axisRefPt) < stiffener.posFilteredSweepCurve.PointAtEnd.DistanceTo(axisRefPt) ?
                stiffener.posFilteredSweepCurve.PointAtStart : stiffener.posFilteredSweepCurve.PointAtEnd;
            foreach (var customCt in customCts)
            {
                stiffener.posFilteredSweepCurve.ClosestPoint(customCt.Center, out var ctParam);
                stiffener.posFilteredSweepCurve.ClosestPoint(refPt, out var refPtParam);
                Point3d midPt = (customCt.Center + refPt) / 2;
                // Splitting at the cutout and end parameters and taking the piece nearest their
                // midpoint gives the stretch between the two.
                double distFromEdge = stiffener.posFilteredSweepCurve.Split(new double[] { ctParam, refPtParam })
                    .OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(midPt)).First().GetLength();

                customCt.Center = new Point3d(distFromEdge, 0, 0);

            }
            stiffener.customCutouts = customCts;
        }

        /// <summary>
        /// Returns a point far along the negative reference axis, used to find the end of a curve
        /// with the lowest coordinate. Unknown axis values use X.
        /// </summary>
        private static Point3d getAxisRefPt(string refCrvAxis)
        {
            switch (refCrvAxis)
            {
                case "X":
                    return new Point3d(-999999, 0, 0);
                case "Y":
                    return new Point3d(0, -999999, 0);
                case "Z":
                    return new Point3d(0, 0, -999999);
                default:
                    return new Point3d(-999999, 0, 0);

            }
        }

        /// <summary>
        /// Projects the straight bar onto the ZX plane and lays it into the XY plane, then turns
        /// and flips it so the sweep edge is at the bottom, with an optional mirror. It is then
        /// placed with its lower-left at (x, y - 200) and dimensioned. Only the brep with holes is
        /// added as curves. The copy without holes only guides the radius and vent dimensions.
        /// </summary>
        private static List<Guid> placeNotBendedSideView(csStiffener stiffener, Brep brep, ref List<csStiffenerCustomCutout> customCts, Curve sweepCurve, bool doMirrorForUpperBulb, ref double x, ref double y, double positiveIndicatorExternalLength)
        {
            List<Guid> tableGuids = new List<Guid>();
            var doc = RhinoDoc.ActiveDoc;
            var titleGuid = doc.Objects.AddText("SIDE VIEW - STIFFENER PROFILE ON WORKBENCH", new Plane(new Point3d(x, y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false);
            var titleText = new ObjRef(titleGuid).Object();
            (titleText as TextObject).TextGeometry.DimensionScale = 5;
            titleText.CommitChanges();
            // A second straight brep is built with no cutouts or limber holes, so its edges give
            // clean radii for dimensioning.
            setNoCutoutStiffenerProperties(ref stiffener);
            var (brepTst, _, customCutouts) = getNotBendedStiffenerBrep(stiffener, positiveIndicatorExternalLength);
            List<Curve> brepCrvs = new List<Curve>();
            List<Curve> brepCrvs1 = new List<Curve>();
            // Edges are flattened onto the ZX plane, which is the side of the bar. Projections
            // that give null are dropped before moving.
            foreach (var edge in brep.Edges) brepCrvs.Add(Curve.ProjectToPlane(edge, Plane.WorldZX));
            foreach (var edge in brepTst.Edges) brepCrvs1.Add(Curve.ProjectToPlane(edge, Plane.WorldZX));
            sweepCurve = Curve.ProjectToPlane(sweepCurve, Plane.WorldZX);
            foreach (var ct in customCts)
            {
                ct.Center = new Point3d(ct.Center.X, 0, ct.Center.Z);
            }
            brepCrvs = brepCrvs.Where(r => r != null).ToList();
            brepCrvs1 = brepCrvs1.Where(r => r != null).ToList();
            foreach (Curve edge in brepCrvs) edge.Transform(Transform.PlaneToPlane(Plane.WorldZX, Plane.WorldXY));
            foreach (Curve edge in brepCrvs1) edge.Transform(Transform.PlaneToPlane(Plane.WorldZX, Plane.WorldXY));
            sweepCurve.Transform(Transform.PlaneToPlane(Plane.WorldZX, Plane.WorldXY));
            foreach (var ct in customCts)
            {
                Point3d ctPt = new Point3d(ct.Center);
                ctPt.Transform(Transform.PlaneToPlane(Plane.WorldZX, Plane.WorldXY));
                ct.Center = ctPt;
            }

            // rotateTillMinY turns all four sets together, and its results replace them, keeping
            // edges, sweep line and cutout centres aligned.
            var rotatedCrvs = csMethods.rotateTillMinY(brepCrvs.ToArray(), brepCrvs1, sweepCurve, customCts);
            brepCrvs = rotatedCrvs.Item1.ToList();
            brepCrvs1 = rotatedCrvs.Item2;
            sweepCurve = rotatedCrvs.Item3;
            customCts = rotatedCrvs.Item4;

            BoundingBox borderBox = BoundingBox.Empty;

            foreach (Curve edge in brepCrvs) borderBox.Union(edge.GetBoundingBox(true));
            // Every set turns by the same half turn about the outline centre, so their relative
            // positions do not change.
            foreach (Curve edge in brepCrvs)
                edge.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
            foreach (Curve edge in brepCrvs1)
                edge.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
            sweepCurve.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
            foreach (var ct in customCts)
            {
                Point3d ctPt = new Point3d(ct.Center);
                ctPt.Transform(Transform.Rotation(Math.PI, Vector3d.ZAxis, borderBox.Center));
                ct.Center = ctPt;
            }
            borderBox = BoundingBox.Empty;
            foreach (Curve edge in brepCrvs) borderBox.Union(edge.GetBoundingBox(true));
            // If the outline's centre lies below the sweep line's middle, everything is mirrored
            // across the plane through the sweep start along its tangent and Z. This puts the
            // sweep line at the outline's lower edge.
            if (borderBox.Center.Y < sweepCurve.PointAtNormalizedLength(0.5).Y)
            {
                Plane zxPlane = new Plane(sweepCurve.PointAtStart, sweepCurve.TangentAtStart, Vector3d.ZAxis);
                foreach (Curve edge in brepCrvs)
                    edge.Transform(Transform.Mirror(zxPlane));
                foreach (Curve edge in brepCrvs1)
                    edge.Transform(Transform.Mirror(zxPlane));
                sweepCurve.Transform(Transform.Mirror(zxPlane));
                foreach (var ct in customCts)
                {
                    Point3d ctPt = new Point3d(ct.Center);
                    ctPt.Transform(Transform.Mirror(zxPlane));
                    ct.Center = ctPt;
                }
            }
            borderBox = BoundingBox.Empty;
            foreach (Curve edge in brepCrvs) borderBox.Union(edge.GetBoundingBox(true));
            foreach (Curve edge in brepCrvs) edge.Translate(new Point3d(x, y - 200, 0) - borderBox.Min);
            foreach (Curve edge in brepCrvs1) edge.Translate(new Point3d(x, y - 200, 0) - borderBox.Min);
            sweepCurve.Translate(new Point3d(x, y - 200, 0) - borderBox.Min);
            foreach (var ct in customCts)
            {
                Point3d ctPt = new Point3d(ct.Center);
                ctPt.Transform(Transform.Translation(new Point3d(x, y - 200, 0) - borderBox.Min));
                ct.Center = ctPt;
            }

            borderBox = BoundingBox.Empty;
            foreach (Curve edge in brepCrvs) borderBox.Union(edge.GetBoundingBox(true));
            // The mirror setting flips the view left to right about the outline centre, so it
            // matches the unrolled view.
            if (doMirrorForUpperBulb)
            {
                var sth = new Plane(borderBox.Center, Vector3d.YAxis, Vector3d.ZAxis);
                foreach (Curve edge in brepCrvs)
                    edge.Transform(Transform.Mirror(sth));
                foreach (Curve edge in brepCrvs1)
                    edge.Transform(Transform.Mirror(sth));
                sweepCurve.Transform(Transform.Mirror(sth));
                foreach (var ct in customCts)
                {
                    Point3d ctPt = new Point3d(ct.Center);
                    ctPt.Transform(Transform.Mirror(sth));
                    ct.Center = ctPt;
                }
            }
            foreach (Curve edge in brepCrvs)
                tableGuids.Add(doc.Objects.AddCurve(edge));
            tableGuids.Add(titleGuid);

            // The end labels swap with the mirror flag, so "START CUT" stays on the stiffener's
            // start end.
            var firstText = doMirrorForUpperBulb ? "END CUT" : "START CUT";
            var secondText = doMirrorForUpperBulb ? "START CUT" : "END CUT";
            var firstCutGuid = RhinoDoc.ActiveDoc.Objects.AddText(firstText, new Plane(new Point3d(borderBox.Min.X - 100, borderBox.Center.Y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false, TextJustification.MiddleRight);
            var firstCut = new ObjRef(firstCutGuid).Object();
            (firstCut as TextObject).TextGeometry.DimensionScale = 5;
            firstCut.CommitChanges();
            firstCutGuid = RhinoDoc.ActiveDoc.Objects.AddText(secondText, new Plane(new Point3d(borderBox.Max.X + 100, borderBox.Center.Y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false, TextJustification.MiddleLeft);
            firstCut = new ObjRef(firstCutGuid).Object();
            (firstCut as TextObject).TextGeometry.DimensionScale = 5;
            firstCut.CommitChanges();
            var pt1 = sweepCurve.PointAtStart;
            var pt2 = sweepCurve.PointAtEnd;
            var pln = Plane.WorldXY;
            // The neutral axis length stored for this stiffener is the X distance between the
            // placed sweep line's ends.
            repoStiffener.UpdateNeutralAxisLength(IntegerExtensions.ToStr(stiffener.recID), Math.Abs(pt2.X - pt1.X));
            AddLinearDimension(doc, pln, pt1, pt2, 250, 30, csEnum.DimFormat.F1);
            AddVerticalDimension(brepCrvs, doc);
            appendRadiusDimensions(brepCrvs1.ToArray(), false);
            AddAirVentDimensions(customCts, sweepCurve, brepCrvs1);

            y -= 500;
            return tableGuids;
        }

        /// <summary>
        /// Dimensions the cutouts in X order, as a chain that starts and ends at the sweep end
        /// nearest each of them, with one radius label per cutout. It finishes with horizontal
        /// dimensions of the outline against the sweep line.
        /// </summary>
        private static void AddAirVentDimensions(List<csStiffenerCustomCutout> customCts, Curve sweepCurve, List<Curve> projectedCrvs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            customCts = customCts.OrderBy(r => r.Center.X).ToList();
            for (int i = 0; i < customCts.Count; i++)
            {
                if (i == 0)
                {
                    Point3d tempPt = sweepCurve.PointAtStart.DistanceTo(customCts[i].Center) < sweepCurve.PointAtEnd.DistanceTo(customCts[i].Center) ?
                        sweepCurve.PointAtStart : sweepCurve.PointAtEnd;
                    CmdAddHullBendingParts.addHorizontalDimension(tempPt, customCts[i].Center, doc, new Point3d(20, -50, 0), 1, true);
                }

                // The radius dimension sits on the left arc of the cutout, whose centre is width/2
                // - radius left of the cutout centre. For width 60, radius 12 and centre X = 500,
                // this is X = 482. The arc point lies at 135° from it, and the label sits half a
                // radius the other way.
                Point3d startPt = new Point3d(customCts[i].Center.X - (customCts[i].Width / 2 - customCts[i].Radius), customCts[i].Center.Y, customCts[i].Center.Z);
                Point3d endPt = startPt + new Point3d(-customCts[i].Radius / Math.Sqrt(2), customCts[i].Radius / Math.Sqrt(2), 0);
                Point3d midBallPt = new Line(startPt, endPt).ToNurbsCurve().PointAtNormalizedLength(0.5);
                midBallPt.Transform(Transform.Translation(startPt - endPt));
                RadialDimension dim = RadialDimension.Create(RhinoDoc.ActiveDoc.DimStyles.Current, AnnotationType.Radius, Plane.WorldXY, startPt, endPt, midBallPt);
                dim.DimensionScale = 8;
                dim.TextHeight = 2;
                dim.AnnotationType = AnnotationType.Text;
                dim.Text = "R" + Convert.ToInt32(customCts[i].Radius).ToString();
                doc.Objects.AddRadialDimension(dim);
                // Each cutout is linked to the next. The last one links back to the nearer sweep
                // end, which closes the chain.
                if (i + 1 < customCts.Count)
                    CmdAddHullBendingParts.addHorizontalDimension(customCts[i].Center, customCts[i + 1].Center, doc, new Point3d(20, -50, 0), 1, true);
                else
                {
                    Point3d tempPt = sweepCurve.PointAtStart.DistanceTo(customCts[i].Center) < sweepCurve.PointAtEnd.DistanceTo(customCts[i].Center) ?
                        sweepCurve.PointAtStart : sweepCurve.PointAtEnd;
                    CmdAddHullBendingParts.addHorizontalDimension(customCts[i].Center, tempPt, doc, new Point3d(20, -50, 0), 1, true);
                }
            }
            var dimRefCrv = new Line(Point3d.Origin, Vector3d.XAxis).ToNurbsCurve();
            AddHorizontalDimensions(sweepCurve, projectedCrvs, doc, ref dimRefCrv);
        }

        /// <summary>
        /// Moves whichever end of dimRefCrv lies nearer to centerPt onto centerPt and keeps the
        /// other end, shortening or stretching the chord toward that point.
        /// </summary>
        private static void UpdateChordCurve(ref Curve dimRefCrv, Point3d centerPt)
        {
            if (dimRefCrv.PointAtStart.DistanceTo(centerPt) < dimRefCrv.PointAtEnd.DistanceTo(centerPt))
            {
                dimRefCrv = new Line(centerPt, dimRefCrv.PointAtEnd).ToNurbsCurve();
            }
            else
            {
                dimRefCrv = new Line(dimRefCrv.PointAtStart, centerPt).ToNurbsCurve();
            }
        }

        /// <summary>
        /// Removes curves that overlap the sweep curve. Curves shorter than 5 are joined into
        /// longer chains, and a copy of the sweep curve is added at the end. The list is replaced
        /// by the result.
        /// </summary>
        private static void FixForLineSegmentArcs(ref List<Curve> projectedCrvs, Curve sweepCurve)
        {
            double minLength = 5;
            List<Curve> tempGeoms = new List<Curve>();
            List<Curve> smallArcs = new List<Curve>();
            foreach (var crv in projectedCrvs)
            {
                var test = Intersection.CurveCurve(crv, sweepCurve, 0.1, 0.1).FirstOrDefault(r => r.IsOverlap);
                if (test != null) continue;
                if (crv.GetLength() < minLength)
                    smallArcs.Add(crv);
                else tempGeoms.Add(crv);
            }
            var tempCrvs = Curve.JoinCurves(smallArcs, 0.1);
            tempGeoms.AddRange(tempCrvs);
            tempGeoms.Add(sweepCurve.DuplicateCurve());
            projectedCrvs = tempGeoms;
        }

        /// <summary>
        /// Adds an angular dimension at pS between leftPt and the point at the same distance along
        /// plane's X axis. The shown value is reformatted to one decimal, for example 32.456°
        /// becomes 32.5°. Any error, including an unparsable value, is ignored.
        /// </summary>
        private static void AddEndPointAngularDimension(Point3d pS, Point3d leftPt, Plane plane, RhinoDoc doc)
        {
            try
            {
                double r = pS.DistanceTo(leftPt);
                Curve circ = new Circle(Plane.WorldXY, pS, r).ToNurbsCurve();
                Point3d endPt = new Point3d(pS);
                endPt.Transform(Transform.Translation(r * plane.XAxis));
                if (circ == null) return;
                circ.ClosestPoint((leftPt + endPt) / 2, out var param2);
                Point3d quadPt = circ.PointAt(param2);
                AngularDimension dim = new AngularDimension(new Arc(leftPt, quadPt, endPt), 30);
                string dimS = dim.GetAngleDisplayText(doc.DimStyles.FirstOrDefault());
                Guid guid = doc.Objects.AddAngularDimension(dim);
                var angularDim = new ObjRef(guid).Object();
                (angularDim as AngularDimensionObject).AnnotationGeometry.DimensionScale = 15;
                (angularDim as AngularDimensionObject).AnnotationGeometry.Text = double.Parse(dimS.Replace("°", ""), CultureInfo.InvariantCulture).ToString("F1", CultureInfo.InvariantCulture) + "°";
                angularDim.CommitChanges();
            }
            catch { }
        }

        /// <summary>
        /// Flattens the bar's edges onto the XY plane and puts their lower-left at (x, y - 200). If
        /// the mirror flag is set, they are mirrored about their centre. A vertical dimension is
        /// added, and y moves down 500.
        /// </summary>
        private static List<Guid> placeNotBendedTopView(Brep brep, bool doMirrorForUpperBulb, csStiffener stiffener, ref double x, ref double y)
        {
            List<Guid> tableGuids = new List<Guid>();
            var doc = RhinoDoc.ActiveDoc;
            var titleGuid = doc.Objects.AddText("TOP VIEW - STIFFENER PROFILE ON WORKBENCH", new Plane(new Point3d(x, y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false);
            var titleText = new ObjRef(titleGuid).Object();
            (titleText as TextObject).TextGeometry.DimensionScale = 5;
            titleText.CommitChanges();
            List<Curve> brepCrvs = new List<Curve>();
            foreach (var edge in brep.Edges) brepCrvs.Add(Curve.ProjectToPlane(edge, Plane.WorldXY));
            BoundingBox borderBox = BoundingBox.Empty;
            foreach (Curve edge in brepCrvs) borderBox.Union(edge.GetBoundingBox(true));
            foreach (Curve edge in brepCrvs) edge.Translate(new Point3d(x, y - 200, 0) - borderBox.Min);
            if (doMirrorForUpperBulb)
            {
                borderBox = BoundingBox.Empty;
                foreach (Curve edge in brepCrvs) borderBox.Union(edge.GetBoundingBox(true));
                var sth = new Plane(borderBox.Center, Vector3d.YAxis, Vector3d.ZAxis);
                foreach (Curve edge in brepCrvs)
                    edge.Transform(Transform.Mirror(sth));
            }
            foreach (Curve edge in brepCrvs)
                tableGuids.Add(doc.Objects.AddCurve(edge));
            tableGuids.Add(titleGuid);
            AddVerticalDimension(brepCrvs, doc);
            y -= 500;
            return tableGuids;
        }

        /// <summary>
        /// Builds two planes at the sweep's midpoint from the part's surface normal there and the
        /// sweep tangent. The first plane's X axis is the tangent turned 90° about the normal, with
        /// the normal as Y. When the tangent lies in the face, this plane cuts across the
        /// stiffener's run. The second plane contains the tangent and the normal.
        /// </summary>
        private static (Plane, Plane) getPlanes(csStiffener stiffener)
        {
            var midPt = stiffener.posFilteredSweepCurve.PointAtNormalizedLength(0.5);
            var brepFace = csMethods.getIntersectingBrepFace(stiffener.onPartBrep, midPt);
            brepFace.ClosestPoint(midPt, out var u, out var v);
            var brepVec = brepFace.NormalAt(u, v);
            stiffener.posFilteredSweepCurve.ClosestPoint(midPt, out var trParam);
            var crvVec = stiffener.posFilteredSweepCurve.TangentAt(trParam);
            var crossSecAxis = new Vector3d(crvVec);
            crossSecAxis.Rotate(Math.PI / 2, brepVec);
            var plane1 = new Plane(midPt, crossSecAxis, brepVec);
            var plane2 = new Plane(midPt, crvVec, brepVec);
            return (plane1, plane2);
        }

        /// <summary>
        /// Chooses world-aligned cross-section and side planes from the orientation, the axis the
        /// tangent runs along, and which way the surface normal faces. "Centerline Parallel" splits
        /// on a Z axis against others. Other orientations split on an X axis against others. Each
        /// case picks the pair whose normal-side axis points the way brepVec is closer to.
        /// </summary>
        private static (Plane, Plane) getOrientedPlanes(Point3d midPt, Vector3d crossSecAxis, Vector3d crvTangent, Vector3d brepVec, csStiffener stiffener)
        {
            Plane plane1;
            Plane plane2;
            var refCrvAxis = csStiffenerHandler.getRefCrvAxis(crvTangent);
            if (stiffener.Orientation == "Centerline Parallel")
            {
                if (refCrvAxis == "Z")
                {
                    if (Math.Abs(Vector3d.VectorAngle(brepVec, Vector3d.XAxis)) < Math.Abs(Vector3d.VectorAngle(brepVec, -Vector3d.XAxis)))
                    {
                        plane1 = new Plane(midPt, -Vector3d.YAxis, Vector3d.XAxis);
                        plane2 = new Plane(midPt, -Vector3d.ZAxis, Vector3d.XAxis);
                    }
                    else
                    {
                        plane1 = new Plane(midPt, Vector3d.YAxis, -Vector3d.XAxis);
                        plane2 = new Plane(midPt, Vector3d.ZAxis, -Vector3d.XAxis);
                    }
                }
                else
                {
                    if (Math.Abs(Vector3d.VectorAngle(brepVec, Vector3d.ZAxis)) < Math.Abs(Vector3d.VectorAngle(brepVec, -Vector3d.ZAxis)))
                    {
                        plane1 = new Plane(midPt, -Vector3d.YAxis, Vector3d.ZAxis);
                        plane2 = new Plane(midPt, Vector3d.XAxis, Vector3d.ZAxis);
                    }
                    else
                    {
                        plane1 = new Plane(midPt, Vector3d.YAxis, -Vector3d.ZAxis);
                        plane2 = new Plane(midPt, -Vector3d.XAxis, -Vector3d.ZAxis);
                    }
                }
            }
            else
            {
                if (refCrvAxis == "X")
                {
                    if (Math.Abs(Vector3d.VectorAngle(brepVec, Vector3d.YAxis)) < Math.Abs(Vector3d.VectorAngle(brepVec, -Vector3d.YAxis)))
                    {
                        plane1 = new Plane(midPt, -Vector3d.ZAxis, Vector3d.YAxis);
                        plane2 = new Plane(midPt, Vector3d.XAxis, Vector3d.YAxis);
                    }
                    else
                    {
                        plane1 = new Plane(midPt, Vector3d.ZAxis, -Vector3d.YAxis);
                        plane2 = new Plane(midPt, -Vector3d.XAxis, -Vector3d.YAxis);
                    }
                }
                else
                {
                    if (Math.Abs(Vector3d.VectorAngle(brepVec, Vector3d.XAxis)) < Math.Abs(Vector3d.VectorAngle(brepVec, -Vector3d.XAxis)))
                    {
                        plane1 = new Plane(midPt, -Vector3d.ZAxis, Vector3d.XAxis);
                        if (refCrvAxis == "Y")
                            plane2 = new Plane(midPt, Vector3d.YAxis, Vector3d.ZAxis);
                        else plane2 = new Plane(midPt, Vector3d.YAxis, Vector3d.XAxis);
                    }
                    else
                    {
                        plane1 = new Plane(midPt, Vector3d.ZAxis, -Vector3d.XAxis);
                        if (refCrvAxis == "Y")
                            plane2 = new Plane(midPt, -Vector3d.YAxis, -Vector3d.ZAxis);
                        else plane2 = new Plane(midPt, -Vector3d.YAxis, -Vector3d.XAxis);
                    }
                }
            }

            return (plane1, plane2);
        }

        /// <summary>
        /// Draws the unrolled side outline under its title. appendDimensions dimensions its
        /// segments and returns (step, height) pairs. The segments are rejoined into sideCrv, and a
        /// "Template Bending" table is built below it with steps in ascending order and the
        /// matching distances. y is left at the table's bottom.
        /// </summary>
        private static List<Guid> placeUnrolledSideView(ref Curve sideCrv, ref double x, ref double y, ref Curve rawSweepCrv, Curve startRefCrv, Curve bulbFlangeCrv, bool doMirrorForUpperBulb, csStiffener stiffener)
        {
            var doc = RhinoDoc.ActiveDoc;
            Guid titleGuid = doc.Objects.AddText("SIDE VIEW - STIFFENER PROFILE", new Plane(new Point3d(x, y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false);
            var titleText = new ObjRef(titleGuid).Object();
            (titleText as TextObject).TextGeometry.DimensionScale = 5;
            titleText.CommitChanges();
            y -= 500;
            Curve[] edgeCrvs = sideCrv.DuplicateSegments();
            List<(int, int)> stepAndHeight = appendDimensions(ref edgeCrvs, y, x, ref rawSweepCrv, startRefCrv, bulbFlangeCrv, doMirrorForUpperBulb, stiffener);
            sideCrv = Curve.JoinCurves(edgeCrvs, 0.1)[0];
            List<Guid> tableGuids = new List<Guid>();
            Point3d basePt = sideCrv.GetBoundingBox(true).Min;
            int X = Convert.ToInt32(basePt.X);
            int Y = Convert.ToInt32(basePt.Y - 300);
            CmdAddHullBendingParts.AddHeaderRow("Template Bending",
                stepAndHeight.Select(r => r.Item1).OrderBy(r => r).Select(r => r).ToList(), X, ref Y, ref tableGuids);
            CmdAddHullBendingParts.AddTableRow("Step",
                stepAndHeight.Select(r => r.Item1).OrderBy(r => r).Select(r => r).ToList()
            , X, ref Y, ref tableGuids);
            CmdAddHullBendingParts.AddTableRow("Distance",
                stepAndHeight.OrderBy(r => r.Item1)
                .Select(r => r.Item2).ToList(), X, ref Y, ref tableGuids);
            y = Y;
            return tableGuids;
        }

        /// <summary>
        /// Aligns the segment outline so the chord of dimEdge runs along +X, and turns and mirrors
        /// it like GetRotatedCurves. It places the outline's top-left at (x, y) and draws it, with
        /// cutouts rebuilt when the sweep curve carries them. It sets the static cut labels and
        /// then resets dimRefCrv and dimEdge to the moved sweep curve.
        /// </summary>
        private static void fixXAngle(ref Curve[] edgeCrvs, ref Curve dimEdge, ref Curve dimRefCrv, double y, double x, ref Curve rawSweepCrv, Curve startRefCrv, Curve bulbFlangeCrv, bool doMirrorForUpperBulb, csStiffener stiffener)
        {
            var dimEdgePt1 = new Point3d(dimEdge.PointAtStart);
            double angle = Vector3d.VectorAngle(dimEdge.PointAtEnd - dimEdge.PointAtStart, Vector3d.XAxis);
            double angle1 = angle;
            dimRefCrv.Rotate(-angle, Vector3d.ZAxis, dimEdgePt1);
            // The chord is rotated by -angle. If it does not point along +X, it is rotated back
            // and then by angle again, giving a net +angle, because VectorAngle's result has no
            // sign.
            if (Vector3d.VectorAngle(dimRefCrv.TangentAtEnd, Vector3d.XAxis) * 180 / Math.PI != 0)
            {
                dimRefCrv.Rotate(angle, Vector3d.ZAxis, dimEdgePt1);
                dimRefCrv.Rotate(angle, Vector3d.ZAxis, dimEdgePt1);
                angle1 = -angle;
            }
            Vector3d treTranslateVec = new Vector3d(new Point3d(0, y - dimRefCrv.PointAtStart.Y, 0));
            dimRefCrv.Translate(treTranslateVec);

            foreach (var edgeCrv in edgeCrvs)
            {
                edgeCrv.Rotate(-angle1, Vector3d.ZAxis, dimEdgePt1);
                edgeCrv.Translate(treTranslateVec);
            }
            rawSweepCrv.Rotate(-angle1, Vector3d.ZAxis, dimEdgePt1);
            rawSweepCrv.Translate(treTranslateVec);
            startRefCrv.Rotate(-angle1, Vector3d.ZAxis, dimEdgePt1);
            startRefCrv.Translate(treTranslateVec);
            if (bulbFlangeCrv != null)
            {
                bulbFlangeCrv.Rotate(-angle1, Vector3d.ZAxis, dimEdgePt1);
                bulbFlangeCrv.Translate(treTranslateVec);
            }
            var borderBox = BoundingBox.Empty;
            foreach (var edge in edgeCrvs)
                borderBox.Union(edge.GetBoundingBox(true));

            // A half turn about the outline centre puts the sweep edge on the lower side when it
            // sits above the middle.
            if (rawSweepCrv.GetBoundingBox(true).Center.Y > borderBox.Center.Y)
            {
                foreach (var edgeCrv in edgeCrvs)
                {
                    edgeCrv.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
                }
                rawSweepCrv.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
                startRefCrv.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
                if (bulbFlangeCrv != null)
                    bulbFlangeCrv.Rotate(Math.PI, Vector3d.ZAxis, borderBox.Center);
            }
            borderBox = BoundingBox.Empty;
            foreach (var edge in edgeCrvs)
                borderBox.Union(edge.GetBoundingBox(true));
            // Mirrors left to right when the start half lies farther from the lower-left corner
            // than the middle of the sweep.
            if (startRefCrv.PointAtNormalizedLength(0.5).DistanceTo(borderBox.Min) > rawSweepCrv.PointAtNormalizedLength(0.5).DistanceTo(borderBox.Min))
            {
                var zxPlane = new Plane(borderBox.Center, Vector3d.YAxis, Vector3d.ZAxis);
                foreach (var edgeCrv in edgeCrvs)
                {
                    edgeCrv.Transform(Transform.Mirror(zxPlane));
                }
                rawSweepCrv.Transform(Transform.Mirror(zxPlane));
                startRefCrv.Transform(Transform.Mirror(zxPlane));
                if (bulbFlangeCrv != null)
                    bulbFlangeCrv.Transform(Transform.Mirror(zxPlane));

            }
            borderBox = BoundingBox.Empty;
            foreach (var edge in edgeCrvs)
                borderBox.Union(edge.GetBoundingBox(true));
            foreach (var edgeCrv in edgeCrvs)
            {
                edgeCrv.Translate(new Point3d(x, y, 0) - new Point3d(borderBox.Min.X, borderBox.Max.Y, 0));
            }
            dimRefCrv.Translate(new Point3d(x, 0, 0) - new Point3d(borderBox.Min.X, 0, 0));
            rawSweepCrv.Translate(new Point3d(x, y, 0) - new Point3d(borderBox.Min.X, borderBox.Max.Y, 0));
            startRefCrv.Translate(new Point3d(x, y, 0) - new Point3d(borderBox.Min.X, borderBox.Max.Y, 0));
            if (bulbFlangeCrv != null)
                bulbFlangeCrv.Translate(new Point3d(x, y, 0) - new Point3d(borderBox.Min.X, borderBox.Max.Y, 0));
            bool wasUpper = false;
            // This second mirror depends on the flag. It is recorded in wasUpper, which swaps the
            // end labels so they follow where the start end ended up.
            if (doMirrorForUpperBulb && startRefCrv.PointAtNormalizedLength(0.5).X < rawSweepCrv.PointAtNormalizedLength(0.5).X ||
                (!doMirrorForUpperBulb && startRefCrv.PointAtNormalizedLength(0.5).X > rawSweepCrv.PointAtNormalizedLength(0.5).X))
            {
                wasUpper = true;
                var zxPlane = new Plane(borderBox.Center, Vector3d.YAxis, Vector3d.ZAxis);
                foreach (var crv in edgeCrvs)
                {
                    crv.Transform(Transform.Mirror(zxPlane));
                }
                rawSweepCrv.Transform(Transform.Mirror(zxPlane));
                startRefCrv.Transform(Transform.Mirror(zxPlane));
                if (bulbFlangeCrv != null)
                    bulbFlangeCrv.Transform(Transform.Mirror(zxPlane));

            }
            borderBox = BoundingBox.Empty;
            foreach (var crv in edgeCrvs)
                borderBox.Union(crv.GetBoundingBox(true));
            // The mirror above used the centre before the move, so the left edge is shifted back
            // to x.
            var transform = new Vector3d(x - borderBox.Min.X, 0, 0);
            foreach (var edgeCrv in edgeCrvs)
            {
                edgeCrv.Transform(Transform.Translation(transform));
            }
            rawSweepCrv.Transform(Transform.Translation(transform));
            startRefCrv.Transform(Transform.Translation(transform));
            if (bulbFlangeCrv != null)
                bulbFlangeCrv.Transform(Transform.Translation(transform));
            borderBox = BoundingBox.Empty;
            foreach (var crv in edgeCrvs)
                borderBox.Union(crv.GetBoundingBox(true));
            var joinedCrv = Curve.JoinCurves(edgeCrvs, 0.1)[0];
            // A user string with index 1 is the sign that AppendCustomCtInfoToCrv stored cutouts
            // on this curve, and ApplyCustomCutoutsToCrv needs it to be there.
            if (rawSweepCrv.GetUserString("NSCustomCutout1Tval") != null)
            {
                joinedCrv = ApplyCustomCutoutsToCrv(joinedCrv, rawSweepCrv, stiffener);
            }
            RhinoDoc.ActiveDoc.Objects.AddCurve(joinedCrv);
            firstCutText = wasUpper ? "END CUT" : "START CUT";
            secondCutText = wasUpper ? "START CUT" : "END CUT";
            Guid firstCutGuid = RhinoDoc.ActiveDoc.Objects.AddText(firstCutText, new Plane(new Point3d(borderBox.Min.X - 100, borderBox.Center.Y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false, TextJustification.MiddleRight);
            var firstCut = new ObjRef(firstCutGuid).Object();
            (firstCut as TextObject).TextGeometry.DimensionScale = 5;
            firstCut.CommitChanges();
            firstCutGuid = RhinoDoc.ActiveDoc.Objects.AddText(secondCutText, new Plane(new Point3d(borderBox.Max.X + 100, borderBox.Center.Y, 0), Vector3d.XAxis, Vector3d.YAxis), 10, "Arial", true, false, TextJustification.MiddleLeft);
            firstCut = new ObjRef(firstCutGuid).Object();
            (firstCut as TextObject).TextGeometry.DimensionScale = 5;
            firstCut.CommitChanges();
            if (bulbFlangeCrv != null)
                RhinoDoc.ActiveDoc.Objects.AddCurve(bulbFlangeCrv);
            // After the move, the dimension reference becomes the sweep curve's chord and the edge
            // becomes a copy of the sweep curve, for the caller to use next.
            dimRefCrv = new Line(rawSweepCrv.PointAtStart, rawSweepCrv.PointAtEnd).ToNurbsCurve();
            dimEdge = rawSweepCrv.DuplicateCurve();
        }

        /// <summary>
        /// Rebuilds the cutouts stored as user strings on rawSweepCrv and cuts them out of a 2
        /// thick solid made from bCrv. It returns the outline of the solid face that touches bCrv.
        /// With no cutout solids, it returns the joined edges of the uncut solid instead. The
        /// stiffener's cutouts and raw sweep curve are replaced on the way.
        /// </summary>
        private static Curve ApplyCustomCutoutsToCrv(Curve bCrv, Curve rawSweepCrv, csStiffener stiffener)
        {
            List<csStiffenerCustomCutout> customCts = new List<csStiffenerCustomCutout>();
            var brep = Brep.CreatePlanarBreps(bCrv, 0.1)[0];
            brep = Brep.CreateFromOffsetFace(brep.Faces[0], 2, .1, false, true);
            double tempDom = double.Parse(rawSweepCrv.GetUserString("NSCustomCutoutTlength"), CultureInfo.InvariantCulture);
            double tempTstart = double.Parse(rawSweepCrv.GetUserString("NSCustomCutoutT0"), CultureInfo.InvariantCulture);
            // Stored parameters are mapped onto the current domain by scaling their offset from
            // the old start. For example, with old T0 = 0 and length 10, t = 4 on a new domain [2,
            // 7] becomes 2 + 0.5 × 4 = 4.
            double scaleFactor = rawSweepCrv.Domain.Length / tempDom;
            int i = 1;
            // Reads cutouts 1, 2, 3 and so on until the first missing index, so the numbering must
            // have no gaps. Index 1 must exist, or parsing fails.
            do
            {
                double tValCt = double.Parse(rawSweepCrv.GetUserString($"NSCustomCutout{i}Tval"), CultureInfo.InvariantCulture);
                double t1 = rawSweepCrv.Domain.T0 + scaleFactor * (tValCt - tempTstart);
                customCts.Add(new csStiffenerCustomCutout()
                {
                    Center = rawSweepCrv.PointAt(t1),
                    Type = rawSweepCrv.GetUserString($"NSCustomCutout{i}Type"),
                    Radius = double.Parse(rawSweepCrv.GetUserString($"NSCustomCutout{i}Radius"), CultureInfo.InvariantCulture),
                    Width = double.Parse(rawSweepCrv.GetUserString($"NSCustomCutout{i}Width"), CultureInfo.InvariantCulture),
                    Height = double.Parse(rawSweepCrv.GetUserString($"NSCustomCutout{i}Height"), CultureInfo.InvariantCulture)
                });
                i = i + 1;
            } while (rawSweepCrv.GetUserString($"NSCustomCutout{i}Tval") != null);
            stiffener.customCutouts = customCts;
            stiffener.rawSweepCurve = rawSweepCrv;
            List<Brep> cts = csStiffenerHandler.getCustomCutoutSolids(stiffener, true);
            if (cts.Count == 0) return Curve.JoinCurves(brep.Edges, 0.1)[0];
            Brep result = csStiffenerHandler.splitStiffenerWithLimbers(brep, cts);
            // The two faces with the largest edge length are the flat sides of the solid. The side
            // that meets bCrv is the one in the drawing plane.
            var topFace = result.Faces.OrderByDescending(r => r.DuplicateFace(true).Edges.Sum(c => c.GetLength())).Take(2).ToList();
            Rhino.Geometry.Intersect.Intersection.CurveBrep(bCrv, topFace[0].DuplicateFace(true), 0.1, out var curve, out var pts);
            if (curve.Count() != 0 || pts.Count() != 0) return Curve.JoinCurves(topFace[0].DuplicateFace(true).Edges, 0.1)[0];
            else return Curve.JoinCurves(topFace[1].DuplicateFace(true).Edges, 0.1)[0];
        }

        /// <summary>
        /// Adds one radius dimension per curve for its first arc with radius up to 50. Arcs within
        /// 50 of an arc already seen are skipped. Curves are visited left to right. With horizontal
        /// dims on, it also chains horizontal dimensions from the leftmost start point to each
        /// dimensioned curve's arc centre.
        /// </summary>
        private static void appendRadiusDimensions(Curve[] edgeCrvs, bool addHorizontalDims = true)
        {
            var doc = RhinoDoc.ActiveDoc;
            List<Point3d> pts = new List<Point3d>();
            // The distance to a point far left on the same Y and Z grows only with X, so this
            // picks the leftmost start point.
            var dimPreRefPt = edgeCrvs.Select(r => r.PointAtStart).OrderBy(r => r.DistanceTo(new Point3d(-999999, r.Y, r.Z))).First();
            foreach (var crv in edgeCrvs.OrderBy(r => r.PointAtStart.DistanceTo(new Point3d(-999999, dimPreRefPt.Y, dimPreRefPt.Z))).ToList())
            {
                bool test = false;
                var Lines = CmdGetFBBendingSchemes.getLinesArcs(crv);
                foreach (var edge in Lines)
                {
                    bool tst = edge.TryGetArc(out var arc1, 0.1);
                    if (!arc1.IsValid || !tst) continue;
                    if (arc1.Radius > 50)
                    {
                        continue;
                    }

                    Point3d dimCenter = edge.PointAtNormalizedLength(0.5);
                    // Arcs within 50 of an earlier arc's midpoint are skipped. Arcs on a curve
                    // that already has a label are still recorded, so they block close labels on
                    // later curves.
                    if (pts.Count != 0)
                        if (pts.Select(r => r.DistanceTo(dimCenter)).OrderBy(r => r).FirstOrDefault() < 50)
                        {
                            continue;
                        }

                    pts.Add(dimCenter);
                    // The label point is set half a radius beyond the centre, on the side away
                    // from the arc.
                    Point3d endPt = new Line(arc1.Center, dimCenter).ToNurbsCurve().PointAtNormalizedLength(0.5);
                    endPt.Transform(Transform.Translation(arc1.Center - dimCenter));
                    if (!test)
                    {
                        RadialDimension dim = RadialDimension.Create(doc.DimStyles.Current, AnnotationType.Radius, Plane.WorldXY, arc1.Center, dimCenter, endPt);
                        dim.DimensionScale = 8;
                        dim.TextHeight = 2;
                        dim.AnnotationType = AnnotationType.Text;
                        dim.Text = "R" + Convert.ToInt32(arc1.Radius).ToString();
                        doc.Objects.AddRadialDimension(dim);
                        test = true;
                    }
                }

                if (test && addHorizontalDims)
                {
                    crv.TryGetArc(out var crv1, 0.1);
                    CmdAddHullBendingParts.addHorizontalDimension(dimPreRefPt, crv1.Center, doc, new Point3d(20, -50, 0), 1, true);
                    dimPreRefPt = new Point3d(crv1.Center);
                }
            }
        }

        /// <summary>
        /// Reverses the curve when its end lies further left than its start, so that it runs left
        /// to right.
        /// </summary>
        private static void fixLeftStart(ref Curve dimRefCrv)
        {
            if (dimRefCrv.PointAtStart.DistanceTo(new Point3d(-999999, 0, 0)) > dimRefCrv.PointAtEnd.DistanceTo(new Point3d(-999999, 0, 0))) dimRefCrv.Reverse();
        }

        /// <summary>
        /// Cuts the stiffener's brep with the cross-section plane and maps the cut curves so the
        /// plane's X and Y axes become world X and Y at (x, y). When the cut gives no curves array,
        /// the stiffener is coloured red in the document to flag it, and nothing is drawn.
        /// </summary>
        private static void placeCrossSection(csStiffener stiffener, double x, double y, Plane plnCrossSection)
        {
            Brep brep = stiffener.docObj.Geometry as Brep;
            Rhino.Geometry.Intersect.Intersection.BrepPlane(brep, plnCrossSection,  0.1, out var crvs, out var pointsx);
            if (crvs == null)
            {
                stiffener.docObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                stiffener.docObj.Attributes.ObjectColor = Color.Red;
                stiffener.docObj.CommitChanges();             
                return;
            }
            foreach (var item in crvs)
            {
                item.Transform(Transform.PlaneToPlane(plnCrossSection, new Plane(new Point3d(x, y, 0), Vector3d.XAxis, Vector3d.YAxis)));
                RhinoDoc.ActiveDoc.Objects.AddCurve(item);
            }
            return;
        }

        /// <summary>
        /// Writes a text ending at (x, y) with the block taken from the part id before its first
        /// '-', the profile and the material. It shows the number, or the custom name when set, and
        /// adds start and end extensions only when they are non-zero.
        /// </summary>
        private static void placeInfoText(csStiffener stiffener, double x, double y)
        {
            string txt;
            txt = $"Block: {stiffener.onPartId.Split('-')[0]}\n" +
                $"StiffenerId: {stiffener.recID}\n" +
                $"Type: {stiffener.profile}\n" +
                $"Material: {stiffener.Material}\n" +
                $"Number: 1";

            // Number is read through .Value, so it can be null. A null Number prints as an empty
            // string, and the first text, with the stiffener id and "Number: 1", is then kept.
            if (!string.IsNullOrEmpty(stiffener.Number.ToString()))
            {
                string stiffenerNumId = string.IsNullOrWhiteSpace(stiffener.CustomName) ? stiffener.Number.Value.ToString() : stiffener.CustomName;
                txt = $"Block: {stiffener.onPartId.Split('-')[0]}\n" +
                $"Number: {stiffenerNumId}\n" +
                $"Type: {stiffener.profile}\n" +
                $"Material: {stiffener.Material}";
            }
            if (stiffener.startExt != 0)
                txt += $"\nStartExtension: {stiffener.startExt}";
            if (stiffener.endExt != 0)
                txt += $"\nEndExtension: {stiffener.endExt}";

            Point3d textPt = new Point3d(x, y, 0);
            Guid txtGuid = RhinoDoc.ActiveDoc.Objects.AddText(
                txt,
                new Plane(textPt, Vector3d.XAxis, Vector3d.YAxis),
                20, "Arial", false, false, TextJustification.BottomRight);
        }
    }
}
