/*
 * Builds the bending support layout for one hull part. The part's brep is oriented along its
 * concave bending vector and turned about Z so it is as narrow in Y as possible. Support contour
 * curves are then taken either from the frames or from spacing that starts at a computed offset,
 * and markers can be added to the part. createMarcheSchemeForPart calls the helpers in a fixed
 * order. The on-part contour curves are moved in place by getMovedPartView and then reused by the
 * dimension and layout steps, so that order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
namespace TalnoLor
{
    public partial class CmdAddHullBendingParts :Command
    {
        #region HULL BENDING PARTS MERGED  ----------------------------------------------------------------------------------


        /// <summary>
        /// Returns the created page view, or null when the part is not defined; in that case
        /// counter is left unchanged. counter is incremented once per produced layout, and the
        /// legend receives the incremented value.
        /// </summary>
        private static RhinoPageView createMarcheSchemeForPart(RhinoDoc doc, ObjRef partRef, ref int counter)
        {
            string partID = partRef.Object().Attributes.GetUserString("PartID");
            Rhino.RhinoDoc.ActiveDoc.Views.ActiveView = Rhino.RhinoDoc.ActiveDoc.Views.FirstOrDefault();
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();

            (bool isDefined, Rhino.Geometry.Brep partBrep, csEnum.Throw onThrow, string partName, string machiningName) = getPartData(partRef, doc);
            // Default start spacing from settings; the frame-based branch below may replace it.
            double startSpace = TalnoLor.Properties.Settings.Default.hullBendStartSpace;
                // Jelen pillanatban nem mindig van defineálva dedikáltan a frame ebben az esetben fogja kiszámolni az első idom felett levő első frame-t
            if (TalnoLor.Properties.Settings.Default.hullBendSetStartSpaceToFrame == "Yes")
            {
                // The closest point on the brep to a far -X point, at the centroid's Y and Z,
                // approximates the part's lowest-X edge at that height.
                var partCentrePnt = AreaMassProperties.Compute(partBrep).Centroid;
                var centerPt = partBrep.ClosestPoint(new Point3d(-999999, partCentrePnt.Y, partCentrePnt.Z));

                // Takes the first cached frame position strictly above that X. Example: edge at
                // X=1200 with frames at 1000, 1500 and 2000 gives startSpace = 1500 - 1200 = 300.
                // If no frame lies above, the settings value is kept.
                var upperSupp = csFramePositionHandler.ParseCache().Where(r => r.Position > centerPt.X).OrderBy(r => r.Position).ToList();
                if (upperSupp.Count > 0) startSpace = upperSupp.First().Position - centerPt.X;
            }
            if (!isDefined)
            {
                csLogger.log($"There is a not defined part in selection!");
                return null;
            }
            csLogger.log($"Processing part {{{partName}}}"); 
            (Vector3d bendingRefVect, Rhino.Geometry.Point3d bendingVectOrg) = getConcaveVector(partBrep, onThrow);
            // Both lists stay empty unless the "Frame" mode fills them. In other modes an empty
            // comIdsOfFrames is passed to every later step.
            List<Rhino.Geometry.Curve> framesFromMarche = new List<Rhino.Geometry.Curve>();
            List<string> comIdsOfFrames = new List<string>();
            // Block if the frame of the part is provided!
            if (TalnoLor.Properties.Settings.Default.onlyLayoutSupportPositions == "Frame")
            {
                (framesFromMarche, comIdsOfFrames) = getFrameContours(Point3d.Unset, 1, partBrep, Point3d.Unset);
            }


            // rotatedCntrCrvs is used as the support contours only in "Frame" mode; otherwise the
            // contours are recomputed from the rotated brep below.
            var (rotatedBrep, bendingDir, bendingRefPln, rotatedCntrCrvs, dirMarkersLabels) = rotateBrepWithOrient(partBrep, bendingRefVect, bendingVectOrg, framesFromMarche); // rotatedCntrCrvs are the contour of the part in the top pls - used for generating supports
            // firstPln is copied from bendingDir before alignForMinYAx runs, so it keeps the
            // pre-alignment orientation. bendingDir and thirdPln are replaced by their rotated
            // versions.
            var thirdPln = new Rhino.Geometry.Plane(bendingRefPln);
            var firstPln = new Rhino.Geometry.Plane(bendingDir);

            // Must run before contours are derived, so that supports and markers follow the
            // Y-minimising rotation.
            alignForMinYAx(ref rotatedBrep, ref dirMarkersLabels, ref rotatedCntrCrvs, ref bendingDir, ref thirdPln);

            // In non-frame mode the contours are spaced from the rotated brep's area centroid,
            // using startSpace as the first offset.
            var contourCrvs = TalnoLor.Properties.Settings.Default.onlyLayoutSupportPositions == "Frame" 
                ? rotatedCntrCrvs
                : getContourCrvs(rotatedBrep, Rhino.Geometry.AreaMassProperties.Compute(rotatedBrep).Centroid,
                    startSpace);
            // A new list that holds the same curve objects as contourCrvs. getMovedPartView
            // transforms these objects in place, so it moves the items of contourCrvs as well.
            var onPartContrCrvs = new List<Rhino.Geometry.Curve>(contourCrvs);
            // ADD Marker
            if (TalnoLor.Properties.Settings.Default.onlyLayoutAddMarkersToPart == "Yes")
            {
                // In "Frame" mode the first and third planes are passed as Plane.Unset; only
                // bendingDir and bendingRefPln describe the orientation.
                if (TalnoLor.Properties.Settings.Default.onlyLayoutSupportPositions == "Frame")
                    repoMarker.AddBendingMarkersToPart(Plane.Unset, bendingDir, bendingRefPln, Plane.Unset, onPartContrCrvs, comIdsOfFrames, partName, partRef);
                else
                repoMarker.AddBendingMarkersToPart(firstPln, bendingDir, bendingRefPln, thirdPln, onPartContrCrvs, comIdsOfFrames, partName, partRef);
            }

            // Runs before getMovedPartView, so the supports are built from contour curves that
            // have not yet been moved.
            var (crvsToCreatePageViews, toticalMoveTrnsfm) = buildMarcheSupports(rotatedBrep, bendingVectOrg, partName, contourCrvs, startSpace);
            // partMoveTransform is the inverse of the view move. Applying it to the moved edge
            // intervals maps them back onto the rotated part for the edge markers.
            var (crvsForPartView, markerLabelsForPartView, partMoveTransform) = getMovedPartView(ref onPartContrCrvs, rotatedBrep, dirMarkersLabels);
            if (TalnoLor.Properties.Settings.Default.onlyLayoutAddMarkersToPart == "Yes")
                repoMarker.AddEdgeMarkersToPart(csUnrollHandler.GetPartEdgeMidIntervals(crvsForPartView), partMoveTransform, firstPln, bendingDir, bendingRefPln, thirdPln, partName, partRef);

            // Create Marche diagrams - dimesions have "PartName" uStr, curves have "PartName' & 'NoteType:NotileMarcheUnrollCurve'
            var dimGuids = createDimSchemesForSuppCrvs(crvsToCreatePageViews, comIdsOfFrames, doc);
            addPartView(ref dimGuids, ref onPartContrCrvs, comIdsOfFrames, crvsForPartView, doc, toticalMoveTrnsfm, machiningName, markerLabelsForPartView);
            addSupportSpaceDimensions(ref dimGuids, crvsForPartView, doc, onPartContrCrvs);
            setLayerForLegendObjs(dimGuids);
            var (addedView, viewCntr) = addLayoutMarche(doc, counter, dimGuids, onPartContrCrvs);
            csStiffenerDiagramHandler.addDiagramNote(addedView, null, "PlateBending");
            // Incremented before the legend is added, so the legend shows the number of this
            // layout, not the previous one.
            counter += 1;
            addLegendToLayout(addedView, counter, partRef.Object(), viewCntr, partID);
            return addedView;
        }


        /// <summary>
        /// Tries 36 rotations about Z, from 0 to 175 degrees in 5-degree steps, all around the same
        /// bounding-box centre. It keeps the one with the smallest Y extent of the brep's bounding
        /// box. 180 degrees is not tried because it gives the same extent as 0. The brep, marker
        /// curves, contour curves and both planes are each rotated by the same transform. The ref
        /// arguments are then replaced with the chosen duplicates, and the caller's original
        /// objects are not transformed.
        /// </summary>
        private static void alignForMinYAx(ref Brep rotatedBrep, ref Dictionary<Rhino.Geometry.Curve, string> dirMarkersLabels, ref List<Rhino.Geometry.Curve> rotatedCntrCrvs, ref Rhino.Geometry.Plane firstPln, ref Rhino.Geometry.Plane thirdPln)
        {
            double angleStep = 5;
            // Kezdő állapotok mentése!
            var brepForTest = rotatedBrep.DuplicateBrep();
            var dirMarkerLblsForTest = new Dictionary<Rhino.Geometry.Curve, string>();
            foreach (var markerDict in dirMarkersLabels) dirMarkerLblsForTest.Add(markerDict.Key.DuplicateCurve(), markerDict.Value);
            var rotatedCntrCrvsForTest = new List<Rhino.Geometry.Curve>();
            foreach (var curve in rotatedCntrCrvs) rotatedCntrCrvsForTest.Add(curve.DuplicateCurve());
            var firstPlnTest = firstPln.Clone(); var thirdPlnTest = thirdPln.Clone();
            // The centre is taken once from the unrotated brep, so every trial pivots about the
            // same point and the candidates stay comparable.
            var centerPoint = brepForTest.GetBoundingBox(true).Center;
            // Végigpróbáljuk az 5 fokonkénti elforgatásokat és eltároljuk a legkisebb hosszúságok
            List<(double, (Brep, Dictionary<Rhino.Geometry.Curve, string>, List<Rhino.Geometry.Curve>, Plane, Plane))> lengths = new List<(double, (Brep, Dictionary<Rhino.Geometry.Curve, string>, List<Rhino.Geometry.Curve>, Plane, Plane))>();
            for (double anlge = 0; anlge < 180; anlge += angleStep)
            {
                Brep tryBrep = brepForTest.DuplicateBrep();
                var tryDirMarkerLbls = new Dictionary<Rhino.Geometry.Curve, string>(); foreach (var markerDict in dirMarkerLblsForTest) tryDirMarkerLbls.Add(markerDict.Key.DuplicateCurve(), markerDict.Value);
                var trtCntCrvs = new List<Rhino.Geometry.Curve>(); foreach (var crv in rotatedCntrCrvsForTest) trtCntCrvs.Add(crv.DuplicateCurve());
                var fstPln = firstPlnTest.Clone(); var thrdPln = thirdPlnTest.Clone();
                // Converts degrees to radians; for example 45 degrees becomes PI/4.
                tryBrep.Transform(Transform.Rotation(Math.PI * anlge/180.0, Vector3d.ZAxis, centerPoint));
                foreach (var markerDict in tryDirMarkerLbls) markerDict.Key.Transform(Transform.Rotation(Math.PI * anlge / 180.0, Vector3d.ZAxis, centerPoint));
                foreach (var crv in trtCntCrvs) crv.Transform(Transform.Rotation(Math.PI * anlge / 180.0, Vector3d.ZAxis, centerPoint));
                fstPln.Transform(Transform.Rotation(Math.PI * anlge / 180.0, Vector3d.ZAxis, centerPoint));
                thrdPln.Transform(Transform.Rotation(Math.PI * anlge / 180.0, Vector3d.ZAxis, centerPoint));
                var brepYDim = tryBrep.GetBoundingBox(true);
                lengths.Add((brepYDim.Max.Y - brepYDim.Min.Y, (tryBrep, tryDirMarkerLbls, trtCntCrvs, fstPln, thrdPln)));
            }
            // OrderBy is a stable sort, so among equal Y extents the smallest angle, first added,
            // wins.
            var resultValues = lengths.OrderBy(r => r.Item1).First().Item2;
            rotatedBrep = resultValues.Item1;
            dirMarkersLabels = new Dictionary<Rhino.Geometry.Curve, string>(resultValues.Item2);
            rotatedCntrCrvs = resultValues.Item3;
            firstPln = resultValues.Item4;
            thirdPln = resultValues.Item5;
        }

        /// <summary>
        /// Moves the edge curves, the marker curves (dictionary keys, changed in place) and
        /// onPartContrCrvs. The part's rightmost point ends at X=-500 and its lowest point at
        /// Y=500. Example: rightmost X=1200 shifts by -1700, and lowest Y=-300 shifts by +800. The
        /// brep itself is not transformed.
        /// </summary>
        private static (List<Rhino.Geometry.Curve>, Dictionary<Rhino.Geometry.Curve, string>, Transform) getMovedPartView(ref List<Rhino.Geometry.Curve> onPartContrCrvs, Brep rotatedBrep, Dictionary<Rhino.Geometry.Curve, string> dirMarkersLabels)
        {
            Rhino.Geometry.Curve[] edgeCrvs = rotatedBrep.DuplicateEdgeCurves();
            // The closest point to a far +X point approximates the brep's maximum-X point.
            Point3d movingInitPoint = rotatedBrep.ClosestPoint(new Point3d(999999, 0, 0));

            // Schweller átfogó elemek X tengelye balra és Y tengelye lefelé
            Transform firstMove = Transform.Translation(new Point3d(-500, movingInitPoint.Y, 0) - movingInitPoint);
            foreach (var crv in edgeCrvs) crv.Transform(firstMove);
            foreach (var markerIdLblPair in dirMarkersLabels) markerIdLblPair.Key.Transform(firstMove);
            foreach (var crv in onPartContrCrvs) crv.Transform(firstMove);

            // Measured on the unmoved brep. The first move changed only X, so the Y offset
            // computed here is still correct, and the X component of the second move is zero.
            movingInitPoint = rotatedBrep.ClosestPoint(new Point3d(0, -999999, 0));

            // Dokk átfogó elemek számára
            Transform secondMove = Transform.Translation(new Point3d(movingInitPoint.X, 500, 0) - movingInitPoint);
            foreach (var crv in edgeCrvs) crv.Transform(secondMove);
            foreach (var markerIdLblPair in dirMarkersLabels) markerIdLblPair.Key.Transform(secondMove);
            foreach (var crv in onPartContrCrvs) crv.Transform(secondMove);

            // Both moves are translations, so the product is invertible and the order of
            // multiplication does not change the result.
            var composedMoveTransform = firstMove * secondMove;
            composedMoveTransform.TryGetInverse(out var invertationTransform);
            return (edgeCrvs.ToList(), dirMarkersLabels, invertationTransform);
        }


        /// <summary>
        /// Adds dimensions from the part outline to the nearest supports: one to the left, one to
        /// the right, one above and one below, plus a neighbour spacing on the right and upper
        /// sides. Everything runs inside a catch-all try. If there is no transverse or no
        /// longitudinal support, First() throws and the remaining dimensions are skipped. Ids added
        /// before the throw stay in dimGuids.
        /// </summary>
        private static void addSupportSpaceDimensions(ref List<Guid> dimGuids, List<Rhino.Geometry.Curve> partEdgeCrvs, RhinoDoc doc, List<Rhino.Geometry.Curve> onPartContrCrvs)
        {
            try
            {
                // Select which curve will be the base for the horizontal and vertical projection (base curve for distance measure)
                var projectedBCrv = Rhino.Geometry.Curve.JoinCurves(partEdgeCrvs.Select(r => Rhino.Geometry.Curve.ProjectToPlane(r, Rhino.Geometry.Plane.WorldXY)).ToList(), 0.1)
                    .OrderByDescending(r => r.GetLength()).First();
                var projContrCrvs = onPartContrCrvs.Select(r => Rhino.Geometry.Curve.ProjectToPlane(r, Rhino.Geometry.Plane.WorldXY)).ToList();
                // A support counts as transverse when its start tangent is closer in angle to ±Y
                // than to ±X. For example, 30 degrees from Y against 60 from X makes it
                // transverse. At exactly 45 degrees the test fails, so the curve is treated as
                // longitudinal.
                var transverseProjSupp =
                    projContrCrvs.Where(r => new double[] { Math.Abs(Vector3d.VectorAngle(r.TangentAtStart, Vector3d.YAxis)), Math.Abs(Vector3d.VectorAngle(r.TangentAtStart, -Vector3d.YAxis)) }.Min() <
                                             new double[] { Math.Abs(Vector3d.VectorAngle(r.TangentAtStart, Vector3d.XAxis)), Math.Abs(Vector3d.VectorAngle(r.TangentAtStart, -Vector3d.XAxis)) }.Min()).ToList();
                // Every curve not classed as transverse is handled as a longitudinal support.
                var longProjSupp = projContrCrvs.Except(transverseProjSupp).ToList();
                // Get the center point to offset lefft and right and then see for minimal points along the base curve
                var centerPnt = getCenterOfCurves(partEdgeCrvs);

                //LEFT ----->
                projectedBCrv.ClosestPoint(
                    new Point3d(-999999, centerPnt.Y, centerPnt.Z),
                    out double tLeft);
                // Picks the transverse support whose midpoint is nearest the leftmost outline
                // point, then measures to the closest point on that support.
                var selectedLeftCrv = transverseProjSupp.OrderBy(r =>
                        r.PointAtNormalizedLength(0.5).DistanceTo(projectedBCrv.PointAt(tLeft)))
                    .First();
                selectedLeftCrv.ClosestPoint(projectedBCrv.PointAt(tLeft), out double nearestSupportTLeft);
                dimGuids.Add(
                    addHorizontalDimension(projectedBCrv.PointAt(tLeft), selectedLeftCrv.PointAt(nearestSupportTLeft), doc, new Point3d(20, 0, 0), 3, true));
                // RIGHT ----->
                projectedBCrv.ClosestPoint(
                    new Point3d(999999, centerPnt.Y, centerPnt.Z),
                    out double tRight);
                // Same as the left side, but the dimension points are passed support first, so the
                // dimension still runs left to right.
                var selectedRightCrv = transverseProjSupp.OrderBy(r =>
                        r.PointAtNormalizedLength(0.5).DistanceTo(projectedBCrv.PointAt(tRight)))
                    .First();
                selectedRightCrv.ClosestPoint(projectedBCrv.PointAt(tRight), out double nearestSupportTRight);
                dimGuids.Add(
                    addHorizontalDimension(selectedRightCrv.PointAt(nearestSupportTRight), projectedBCrv.PointAt(tRight), doc, new Point3d(20, 0, 0), 3, true));

                // Ha van másik transzverzális tartó is amin legyen ott is távok felrakva
                if (transverseProjSupp.Count > 1)
                {
                    // Measures from the right support to the next transverse support whose
                    // midpoint is nearest the measured point, giving one spacing between supports.
                    var neighAtRight =
                        transverseProjSupp.Except(new List<Rhino.Geometry.Curve>() { selectedRightCrv }).OrderBy(r =>
                                r.PointAtNormalizedLength(0.5).DistanceTo(selectedRightCrv.PointAt(nearestSupportTRight)))
                            .First();
                    neighAtRight.ClosestPoint(selectedRightCrv.PointAt(nearestSupportTRight), out double nearestNeigh);
                    dimGuids.Add(
                        addHorizontalDimension(neighAtRight.PointAt(nearestNeigh), selectedRightCrv.PointAt(nearestSupportTRight), doc,
                            new Point3d(20, 0, 0), 3, true));
                }
                ////// UP --------->
                projectedBCrv.ClosestPoint(
                    new Point3d(centerPnt.X, 999999, centerPnt.Z),
                    out double tUp);
                // Uses longitudinal supports for the vertical dimensions, with the probe aimed far
                // up at the centre's X.
                var selectedUpCrv = longProjSupp.OrderBy(r =>
                        r.PointAtNormalizedLength(0.5).DistanceTo(projectedBCrv.PointAt(tUp)))
                    .First();
                selectedUpCrv.ClosestPoint(projectedBCrv.PointAt(tUp), out double nearestSupportTUp);
                dimGuids.Add(
                    addVerticalDimension(projectedBCrv.PointAt(tUp), selectedUpCrv.PointAt(nearestSupportTUp), doc, 3, true));

                ////// DOWN --------->
                projectedBCrv.ClosestPoint(
                    new Point3d(centerPnt.X, -999999, centerPnt.Z),
                    out double tDown);
                // Lower side, mirrored from the upper one; no neighbour spacing is added here.
                var selectedDownCrv = longProjSupp.OrderBy(r =>
                        r.PointAtNormalizedLength(0.5).DistanceTo(projectedBCrv.PointAt(tDown)))
                    .First();
                selectedDownCrv.ClosestPoint(projectedBCrv.PointAt(tDown), out double nearestSupportTDown);
                dimGuids.Add(
                    addVerticalDimension(projectedBCrv.PointAt(tDown), selectedDownCrv.PointAt(nearestSupportTDown), doc, 3, true));
                // Ha van másik hosszirányú tartó is amin legyen ott is távok felrakva
                if (longProjSupp.Count > 1)
                {
                    // Like the right-side neighbour: this dimensions the spacing from the upper
                    // support to its nearest longitudinal neighbour.
                    var neighAtUp =
                        longProjSupp.Except(new List<Rhino.Geometry.Curve>() { selectedUpCrv }).OrderBy(r =>
                                r.PointAtNormalizedLength(0.5).DistanceTo(selectedUpCrv.PointAt(nearestSupportTUp)))
                            .First();
                    neighAtUp.ClosestPoint(selectedUpCrv.PointAt(nearestSupportTUp), out double nearestNeigh);
                    dimGuids.Add(
                        addVerticalDimension(neighAtUp.PointAt(nearestNeigh), selectedUpCrv.PointAt(nearestSupportTUp), doc, 3, true));
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns the centre of the combined bounding box of the curves.
        /// </summary>
        private static Point3d getCenterOfCurves(List<Rhino.Geometry.Curve> partEdgeCrvs)
        {
            // BoundingBox.Empty acts as the starting value for Union, so the first curve's box
            // sets the initial extent.
            BoundingBox bbox = BoundingBox.Empty;
            foreach (var crv in partEdgeCrvs)
                bbox.Union(crv.GetBoundingBox(true));
            return bbox.Center;
        }

        #endregion
    }
}
