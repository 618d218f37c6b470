/*
 * Cuts rows of rounded welding slots along curves into a surface object and puts the result back
 * into the document. addSlotsToSrfRef handles each curve in turn: it sizes a repeating
 * slot-plus-gap pattern to fit the curve length, splits the curve into slot and gap pieces with
 * splitWithLengths, builds a round-capped pipe for each slot piece and cuts its footprint out of
 * the surface, keeping the larger piece. A last slot is always placed flush at the end of the
 * usable length. addSlots either slots the given surface directly or slots an origin surface,
 * refreshes the part's stored geometry and deletes that origin object.
 */
using System;

using System.Linq;
using System.Collections.Generic;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Geometry.Intersect;

using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;

using static TalnoLor.Logic.Handlers.csPartHandler;


namespace TalnoLor.Logic.Handlers
{
    class csWeldingSlotHandler
    {
        /// <summary>
        /// All lengths are in model units; the surface is modified in memory across every curve and
        /// written back once at the end.
        /// </summary>
        internal static void addSlotsToSrfRef(ObjRef srfRef, ObjRef[] crvRefs, double slotLength, double slotWidth, double edgeSpace)
        {
            // Largest gap between slots, from a fixed 200 pitch minus the full slot length given.
            var slotDistance = 200d - slotLength;
            // Round pipe caps add slotWidth/2 at each end, so slot pieces are cut short by
            // slotWidth and edge spacing grows by half of it; e.g. 50 long, 10 wide gives 40 long
            // pieces whose pipes are 50 long.
            slotLength -= slotWidth;
            edgeSpace += slotWidth / 2;

            // Accepts either a picked face or a whole Brep, in which case the first face is used.
            var face = srfRef.Geometry() as BrepFace ?? (srfRef.Geometry() as Brep)?.Faces[0];

            // Slot polygon is build as this;
            // line edgeSpace | line (slotWidth / 2) |
            // line... (slotLength - (slotWidth / 2) * 2) | arc (slotWidth / 2) | 
            // line (slotWidth) | arc (slotWidth / 2) | 
            // line (slotLength - (slotWidth / 2) * 2) | line (slotWidth / 2)
            // line edgeSpace


            // In slot boolean, intersecting curve must fit to this geometry
            var slotGeometryLength = (slotLength + slotWidth) * 2 + slotWidth;
            // Example: slotLength 50, slotWidth 10 gives (40 + 10) × 2 + 10 = 110, under the 150
            // cap.
            if (slotGeometryLength > slotDistance) slotGeometryLength = slotDistance;

            var doc = RhinoDoc.ActiveDoc;
            var tolerance = 0.1d;
            // The duplicated face is the working surface that each cut below replaces.
            var normalPlaneBrep = face.DuplicateFace(true);

            int iIncrementor = 1;
            foreach (var crvRef in crvRefs)
            {
                // Reset per curve because gap stretching below changes it.
                var offsetSize = slotGeometryLength;

                csLogger.log("Cutting slots for " + iIncrementor.ToString() + ". curve");
                iIncrementor++;

                var crv = crvRef.Geometry() as Curve;
                var length = crv.GetLength();

                // Curves too short for one slot between the two edge spaces are skipped.
                if (length < 2 * edgeSpace + slotLength) continue;

                var startP = crv.PointAtLength(edgeSpace);
                var endP = crv.PointAtLength(length - edgeSpace);


                // div is the usable length before the final end slot; with length 1000 and edge
                // space 25, div = 1000 - 50 - 40 = 910 and floor(910 / 150) = 6 slots.
                var div = length - 2 * edgeSpace - slotLength;
                var numberOfSlots = Math.Floor(div / Convert.ToDouble(slotLength + offsetSize));
                if (numberOfSlots == 0) numberOfSlots = 1;

                // The remainder, 10 in the example, is shared between gaps, making each gap about
                // 111.67 so six slot-gap pairs fill exactly 910.
                var slotOffset = div % Convert.ToDouble(slotLength + offsetSize);


                var spaceBetweenSlots = slotOffset / numberOfSlots;
                var dif = offsetSize;
                offsetSize += spaceBetweenSlots;
                // When stretched gaps exceed slotDistance, one slot is added and gaps recomputed,
                // unless only one slot fits, in which case a curve too short for two slots drops
                // to zero pattern slots.
                if (offsetSize > slotDistance)
                {
                    if (numberOfSlots == 1 && length - 2 * (slotLength + slotWidth + edgeSpace) < slotDistance)  //If only one slot remained
                    {
                        if (length - 2 * (slotLength + slotWidth + edgeSpace) < 0) numberOfSlots--;
                    }
                    else
                    {
                        numberOfSlots++;
                        offsetSize = (div - (slotLength + slotWidth) * numberOfSlots) / numberOfSlots;
                        offsetSize += slotWidth;
                    }

                }

                // Cumulative lengths 25, 975 and 1000 split off both edge spaces; lines[1] is the
                // usable middle.
                var lines = splitWithLengths(crv, new double[] { edgeSpace, length - 2 * edgeSpace, edgeSpace });
                // Splits the middle at div: piece 0 carries the slot-gap pattern and piece 1,
                // exactly slotLength long, becomes the end slot.
                var slotRegionCrvs = splitWithLengths(lines[1], new double[] { length - 2 * edgeSpace - slotLength });
                List<double> workingDimensions = new List<double>();
                for (int i = 0; i < Convert.ToInt32(numberOfSlots); i++)
                {
                    workingDimensions.Add(slotLength);
                    workingDimensions.Add(offsetSize);
                }

                // Pieces alternate slot, gap, slot, gap, starting with a slot.
                var slotCrvs = splitWithLengths(slotRegionCrvs[0], workingDimensions.ToArray());

                for (int i = 0; i < slotCrvs.Length; i++)
                {
                    // Odd indices are gaps and are not cut.
                    if (i % 2 != 0) continue;
                    // Capsule of radius slotWidth/2 around the slot piece; its boundary with the
                    // surface is the slot outline.
                    var intersectingBrep = Brep.CreatePipe(slotCrvs[i], slotWidth / 2, true, PipeCapMode.Round, true, tolerance, doc.ModelAngleToleranceRadians);
                    if (intersectingBrep.Count() == 0) continue;
                    Curve[] imprintCurves;
                    Point3d[] imprintPoints;

                    var intersection = Intersection.BrepBrep(normalPlaneBrep, intersectingBrep[0], tolerance, out imprintCurves, out imprintPoints);
                    var filteredImprintCurves = imprintCurves.Select(r => r.Simplify(CurveSimplifyOptions.All, tolerance, doc.ModelAngleToleranceRadians)).Where(r => r != null).ToArray();
                    var joinedImprintCurve = Curve.JoinCurves(imprintCurves, tolerance);
                    // Simplified curves are used only when every imprint curve simplified;
                    // otherwise the raw curves are joined.
                    if (filteredImprintCurves.Count() == imprintCurves.Count()) joinedImprintCurve = Curve.JoinCurves(filteredImprintCurves, tolerance);

                    Brep[] cutPieces = normalPlaneBrep.Split(joinedImprintCurve, tolerance);
                    // If the curves fail to divide the surface, the pipe Brep itself is tried as
                    // the cutter.
                    if (cutPieces.Count() == 1) cutPieces = normalPlaneBrep.Split(intersectingBrep[0], tolerance); //If intersectingBrep is the cutter, this works repeatedly.

                    if (cutPieces.Count() == 0) normalPlaneBrep = normalPlaneBrep;
                    else
                    {
                        Dictionary<int, double> indexAreas = new Dictionary<int, double>();
                        int lastIndex;
                        for (int i1 = 0; i1 < cutPieces.Count(); i1++)
                            indexAreas.Add(i1, cutPieces[i1].GetArea());
                        // The largest-area piece is the surface with the slot removed; the smaller
                        // one is the slot's interior.
                        lastIndex = indexAreas.FirstOrDefault(r => r.Value == indexAreas.Max(k => k.Value)).Key;


                        // Three or more pieces leave the surface unchanged, as do zero pieces.
                        if (cutPieces.Count() > 2) normalPlaneBrep = normalPlaneBrep; // There should be only 2 pieces in usual case.
                        else normalPlaneBrep = cutPieces[lastIndex];
                    }
                }

                // Boolean for ending side
                Brep[] intersectingBrep2 = Brep.CreatePipe(slotRegionCrvs[1], slotWidth / 2, true, PipeCapMode.Round, true, tolerance, doc.ModelAngleToleranceRadians);
                Curve[] imprintCurves2;
                Point3d[] imprintPoints2;

                // The end slot uses the same split and largest-piece rules as the loop above.
                var intersection2 = Intersection.BrepBrep(normalPlaneBrep, intersectingBrep2[0], tolerance, out imprintCurves2, out imprintPoints2);
                var joinedImprintCurve2 = Curve.JoinCurves(imprintCurves2, tolerance);

                Brep[] cutPieces2 = normalPlaneBrep.Split(joinedImprintCurve2, tolerance);
                if (cutPieces2.Count() == 1) cutPieces2 = normalPlaneBrep.Split(intersectingBrep2[0], tolerance);

                Brep normalPlaneBrepReplica;
                if (cutPieces2.Count() == 0) normalPlaneBrepReplica = normalPlaneBrep;
                else
                {
                    Dictionary<int, double> indexAreas = new Dictionary<int, double>();
                    int lastIndex;
                    for (int i1 = 0; i1 < cutPieces2.Count(); i1++)
                        indexAreas.Add(i1, cutPieces2[i1].GetArea());
                    lastIndex = indexAreas.FirstOrDefault(r => r.Value == indexAreas.Max(k => k.Value)).Key;


                    if (cutPieces2.Count() > 2) normalPlaneBrepReplica = normalPlaneBrep;
                    else normalPlaneBrepReplica = cutPieces2[lastIndex];
                }

                // The next curve cuts into the surface already slotted by this one.
                normalPlaneBrep = normalPlaneBrepReplica;
            }

            // Writes the slotted surface back in place of the original object, keeping its ID.
            doc.Objects.Replace(srfRef.ObjectId, normalPlaneBrep);
        }

        /// <summary>
        /// An empty originSrfGuid means srfRef itself is slotted; otherwise the origin surface is
        /// slotted and srfRef only supplies the part ID and unroll data to clear.
        /// </summary>
        internal static void addSlots(ObjRef srfRef, Guid originSrfGuid, ObjRef[] crvRefs, double slotLength, double slotWidth, double edgeSpace)
        {
            if (originSrfGuid == Guid.Empty)
            {
                addSlotsToSrfRef(srfRef, crvRefs, slotLength, slotWidth, edgeSpace);
            }

            else
            {
                var part = repoPart.getObject(srfRef.Object().Attributes.GetUserString("PartID"));
                addSlotsToSrfRef(new ObjRef(originSrfGuid), crvRefs, slotLength, slotWidth, edgeSpace);

                repoPart.DeleteUnrollData(new ObjRef[1] { srfRef });
                // Runs after slotting and before deletion, so the stored part geometry comes from
                // the slotted origin surface.
                updatePartGeometriesInDatabase(new ObjRef(originSrfGuid).Brep(), ref part);
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(originSrfGuid), true, true);
            }
        }


        /// <summary>
        /// Lengths add up, so {25, 950, 25} splits at 25, 975 and 1000 along the curve.
        /// </summary>
        private static Curve[] splitWithLengths(Curve lineCrv, double[] lengths)
        {
            List<double> singlePts = new List<double>();
            double prevLen = 0;
            foreach (double length in lengths)
            {
                prevLen += length;
                singlePts.Add(getLenT(lineCrv, prevLen));
            }

            Curve[] crvs = lineCrv.Split(singlePts);
            return crvs;
        }

        /// <summary>
        /// Turns an arc length into a curve parameter by finding the point at that length and
        /// taking its closest-point parameter.
        /// </summary>
        private static double getLenT(Curve lineCrv, double length)
        {

            Point3d tPoint = lineCrv.PointAtLength(length);
            lineCrv.ClosestPoint(tPoint, out double t);
            return t;
        }
    }
}
