/*
 * Finds solid parts in the Rhino document that interfere with each other and selects them. For
 * each Brep that carries a PartID, it loads that part's stored origin curve or surface for the
 * active project from the database and rebuilds a single origin face from it. It then takes the
 * solid's large face on the opposite side as the other side. Every ordered pair of parts has its
 * four origin/other-side face combinations intersected, and each result is counted as an edge
 * contact or a surface contact. Pairs whose counts fall outside the accepted combinations are
 * selected, and the outcome is logged.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Data.Entity.Core.Objects;
using TalnoLor.Logic.Extensions;
using TalnoLor.DataAccessLayer;

namespace TalnoLor
{
    public class CmdCheckInterference : Command
    {
        /// <summary>
        /// Set by the constructor when the command object is created and returned by Instance.
        /// </summary>
        static CmdCheckInterference _instance;
        public CmdCheckInterference()
        {
            _instance = this;
        }

        public static CmdCheckInterference Instance
        {
            get { return _instance; }
        }
        public override string EnglishName
        {
            get { return "nsCheckInterference"; }
        }
        /// <summary>
        /// Builds partInfo keyed by PartID, then hands it to highlightInterfereParts. The command
        /// returns Success whether or not interferences are found; the outcome is reported only
        /// through the log.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            //get all defined parts
            List<RhinoObject> definedPartRefs = doc.Objects.FindByObjectType(ObjectType.Brep).
                                                Where(r => r.Attributes.GetUserString("PartID") != null).ToList();

            //create part info dictionary
            Dictionary<string, (RhinoObject rhinoPart, Brep solidBrep, Brep originSrf, Brep otherSideSrf)> partInfo = 
                            new Dictionary<string, (RhinoObject rhinoPart, Brep solidBrep, Brep originSrf, Brep otherSideSrf)>();

            // The context is disposed at the end of this block, so getDbRecs materializes both
            // record lists with ToList before they are used below.
            using (steelerEntities db = new steelerEntities())
            {
                //get original surfaces from db
                List<string> partIds = definedPartRefs.Select(r => r.Attributes.GetUserString("PartID")).ToList();
                // This id is passed to the origin lookups; getDbRecs filters on the same setting,
                // read again.
                int projId = Properties.Settings.Default.activeProjectId;

                //get original srf and crvs of the document
                (List<SurfaceTable> srfRecs, List<CurveTable> crvRecs) = getDbRecs(db, projId, partIds);

                //fill part info dict
                foreach (RhinoObject rhinoPart in definedPartRefs)
                {
                    string partId = rhinoPart.Attributes.GetUserString("PartID");
                    string partType = rhinoPart.Attributes.GetUserString("PartType");
                    // A "Curve" part needs a curve record, and any other PartType needs a surface
                    // record. A part with no matching record is logged and left out of partInfo,
                    // so it is never checked for interference.
                    if (partType == "Curve" ? !crvRecs.Any(r => r.PartID == partId) : !srfRecs.Any(r => r.PartID == partId))
                    {
                        csLogger.log("PART " + partId + " BELONGS TO ANOTHER PROJECT OR DELETED FROM THE DATABASE!");
                        continue;
                    }

                    //get origin brep
                    Brep originBrep;
                    if (partType == "Curve")
                        originBrep = getCrvOriSrf(crvRecs, partId, projId);
                    else
                        originBrep = getSrfOriSrf(srfRecs, partId, projId);

                    //get other side surface                
                    Brep otherSideBrep = getOtherSideBrep((rhinoPart.Geometry as Brep), originBrep);

                    //fill info
                    partInfo[partId] = (rhinoPart, (rhinoPart.Geometry as Brep), originBrep, otherSideBrep);
                }
            }

            //get interfering parts
            bool retVal = highlightInterfereParts(partInfo, doc);
            if (retVal)
                csLogger.log("Interfering part(s) are selected!");
            else
                csLogger.log("There is no interfering part in the document.");
        
            return Result.Success;
        }

        /// <summary>
        /// Sorts the solid's faces by area, largest first, treating the two largest as the plate's
        /// two sides. If the largest face's centroid lies within 0.1 of the origin surface's
        /// centroid, that face is the origin side and the second largest is returned; otherwise the
        /// largest is returned. Example: a 100x50x10 plate has two faces of area 5000; whichever of
        /// them matches the origin is skipped.
        /// </summary>
        private Brep getOtherSideBrep(Brep solidBrep, Brep originSrf)
        {

            // Each face is duplicated into its own single-face Brep so that AreaMassProperties
            // measures one face at a time.
            List<BrepFace> sortedFaceList = solidBrep.DuplicateBrep().Faces.Select(r => r.DuplicateFace(true).Faces[0]).OrderByDescending(r => AreaMassProperties.Compute(r).Area).ToList();

            Point3d topFaceCentroid = AreaMassProperties.Compute(sortedFaceList[0]).Centroid;
            Point3d origigSrfCentroid = AreaMassProperties.Compute(originSrf).Centroid;

            if (topFaceCentroid.DistanceTo(origigSrfCentroid) < 0.1)
                return sortedFaceList[1].DuplicateFace(true);
            else
                return sortedFaceList[0].DuplicateFace(true);
        }

        /// <summary>
        /// Compares every ordered pair, so each pair of parts is evaluated in both orders (A,B and
        /// B,A).
        /// </summary>
        private bool highlightInterfereParts(Dictionary<string, (RhinoObject rhinoPart, Brep solidBrep, Brep originSrf, Brep otherSideSrf)> partInfo,
                                             RhinoDoc doc)
        {
            bool intPartsFound = false;
            // Clears the selection first so that afterwards only parts flagged here are selected.
            doc.Objects.UnselectAll();
            foreach (var item1 in partInfo)
            {
                csLogger.log("Checking interferences of the part " + item1.Key);

                foreach (var item2 in partInfo)
                {
                    if (item1.Key == item2.Key)
                        continue;

                    Dictionary<string, int> intCaseNumbers = getIntCaseNumbers(item1, item2);

                    // The (srf, edge) counts (0,0), (1,0), (1,1), (0,1) and (0,2) are accepted as
                    // non-interfering. Any other combination falls through and flags the pair.
                    // Example: two plates meeting along a shared edge on both sides give srf 0,
                    // edge 2 and pass; a pair with srf 2 is flagged.
                    if (intCaseNumbers["srf"] == 0 && intCaseNumbers["edge"] == 0)
                        continue;
                    else if (intCaseNumbers["srf"] == 1 && intCaseNumbers["edge"] == 0)
                        continue;
                    else if (intCaseNumbers["srf"] == 1 && intCaseNumbers["edge"] == 1)
                        continue;
                    else if (intCaseNumbers["srf"] == 0 && intCaseNumbers["edge"] == 1)
                        continue;
                    else if (intCaseNumbers["srf"] == 0 && intCaseNumbers["edge"] == 2)
                        continue;

                    intPartsFound = true;
                    doc.Objects.Select(item1.Value.rhinoPart.Id, true, true);
                    doc.Objects.Select(item2.Value.rhinoPart.Id, true, true);
                }
            }
            // Redraws so the new selection is visible.
            doc.Views.Redraw();

            return intPartsFound;
        }

        /// <summary>
        /// Runs four face-to-face intersections at 0.1 tolerance, one for each pairing of part1's
        /// origin or other side with part2's origin or other side. Each test adds at most one to
        /// either "srf" or "edge", so the two counts sum to no more than 4.
        /// </summary>
        private Dictionary<string, int> getIntCaseNumbers(KeyValuePair<string, (RhinoObject rhinoPart, Brep solidBrep, Brep originSrf, Brep otherSideSrf)> info1,
                                                          KeyValuePair<string, (RhinoObject rhinoPart, Brep solidBrep, Brep originSrf, Brep otherSideSrf)> info2)
        {
            Dictionary<string, int> intInfo = new Dictionary<string, int>();
            intInfo.Add("srf", 0);
            intInfo.Add("edge", 0);

            //check int among all faces
            Brep part1Origin = info1.Value.originSrf;
            Brep part2Origin = info2.Value.originSrf;
            Brep part1TopSrf = info1.Value.otherSideSrf;
            Brep part2TopSrf = info2.Value.otherSideSrf;

            //int with both origin
            bool retVal1 = Intersection.BrepBrep(part1Origin, part2Origin, 0.1, out Curve[] intCrvs1, out Point3d[] intPnts1);
            //int with part1 origin, part2 top
            bool retVal2 = Intersection.BrepBrep(part1Origin, part2TopSrf, 0.1, out Curve[] intCrvs2, out Point3d[] intPnts2);
            //int with part1 top, part2 origin
            bool retVal3 = Intersection.BrepBrep(part1TopSrf, part2Origin, 0.1, out Curve[] intCrvs3, out Point3d[] intPnts3);
            //int with top faces
            bool retVal4 = Intersection.BrepBrep(part1TopSrf, part2TopSrf, 0.1, out Curve[] intCrvs4, out Point3d[] intPnts4);

            //get all edge crvs of parts
            Curve[] allEdgeCrvs = new Curve[0];
            // Pools the edge curves of all four faces so that an intersection curve can be matched
            // against an edge of either part.
            allEdgeCrvs = allEdgeCrvs.Union(part1Origin.DuplicateEdgeCurves()).ToArray();
            allEdgeCrvs = allEdgeCrvs.Union(part2Origin.DuplicateEdgeCurves()).ToArray();
            allEdgeCrvs = allEdgeCrvs.Union(part1TopSrf.DuplicateEdgeCurves()).ToArray();
            allEdgeCrvs = allEdgeCrvs.Union(part2TopSrf.DuplicateEdgeCurves()).ToArray();

            //update int number with all combinations
            updateIntInfoDict(ref intInfo, retVal1, allEdgeCrvs, intCrvs1);
            updateIntInfoDict(ref intInfo, retVal2, allEdgeCrvs, intCrvs2);
            updateIntInfoDict(ref intInfo, retVal3, allEdgeCrvs, intCrvs3);
            updateIntInfoDict(ref intInfo, retVal4, allEdgeCrvs, intCrvs4);

            return intInfo;
        }

        /// <summary>
        /// Only the first intersection curve of a test is classified. A test that returns false, or
        /// that yields no curves, adds nothing to either count.
        /// </summary>
        private void updateIntInfoDict(ref Dictionary<string, int> intInfo, bool coupleInts, Curve[] allEdgeCrvs, Curve[] intCrvs)
        {
            // update int number if there are intCrvs and coupleInts
            if (coupleInts && intCrvs.Count() > 0)
            {
                //only get and check first type of int curve
                Curve crv = intCrvs[0];

                //check if it is edge or srf int
                bool intWithEdge = checkIfEdgeInt(allEdgeCrvs, crv);

                //update intnumber accordingly
                if (intWithEdge)
                    intInfo["edge"]++;
                else
                    intInfo["srf"]++;

            }
        }

        /// <summary>
        /// An intersection curve counts as an edge contact only when it overlaps some edge curve
        /// within 0.1; a mere crossing point does not count. The method returns on the first
        /// overlap it finds.
        /// </summary>
        private bool checkIfEdgeInt(Curve[] allEdgeCrvs, Curve intCrv)
        {
            foreach (Curve partEdgeCrv in allEdgeCrvs)
            {
                CurveIntersections ints = Intersection.CurveCurve(intCrv, partEdgeCrv, 0.1, 0.1);
                IntersectionEvent overlapEvent = ints.FirstOrDefault(r => r.IsOverlap);
                if (overlapEvent != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the first record matching both the part and the project. The stored bytes may hold
        /// a single Curve or a Curve array; for an array, the first element is used. The curve is
        /// turned into a planar Brep at 0.1 tolerance, so it needs to yield at least one planar
        /// region, and the first face of that region is returned as a standalone Brep.
        /// </summary>
        private Brep getCrvOriSrf(List<CurveTable> crvRecs, string partId, int projId)
        {
            byte[] crvBytes = crvRecs.Where(r => r.PartID == partId && r.ProjectID == projId).First().CurveData;
            Curve crv = csMethods.DeserializeFromBytes(crvBytes) as Curve;
            if ((crv == null))
                crv = (csMethods.DeserializeFromBytes(crvBytes) as Curve[])[0];

            Brep srfBrep = Brep.CreatePlanarBreps(crv, 0.1)[0].Faces[0].DuplicateFace(true);
            return srfBrep;
        }

        /// <summary>
        /// Accepts either a single stored Brep or an array, using the first element of an array. It
        /// returns the largest-area face of that Brep as a single-face Brep, matching how
        /// getOtherSideBrep picks its candidate faces.
        /// </summary>
        private Brep getSrfOriSrf(List<SurfaceTable> srfRecs, string partId, int projId)
        {
            byte[] srfBytes = srfRecs.Where(r => r.PartID == partId && r.ProjectID == projId).First().SurfaceData;
            Brep srfBrep = csMethods.DeserializeFromBytes(srfBytes) as Brep;
            if ((srfBrep == null))
                srfBrep = (csMethods.DeserializeFromBytes(srfBytes) as Brep[])[0];

            return srfBrep.DuplicateBrep().Faces.Select(r => r.DuplicateFace(true).Faces[0]).OrderByDescending(r => AreaMassProperties.Compute(r).Area).FirstOrDefault().DuplicateFace(true);
        }

        /// <summary>
        /// Builds one predicate per table: a PartID match for each requested id is joined with
        /// csFilter.Or onto a starting predicate that is false for every record. The result is then
        /// combined with a ProjectID match through csFilter.AndAlso and passed to Where.
        /// </summary>
        private (List<SurfaceTable> srfRecs,List<CurveTable> crvRecs) getDbRecs(steelerEntities db, int projId, List<string> partIds)
        {
            System.Linq.Expressions.Expression<Func<SurfaceTable, bool>> p0 = r => false;
            System.Linq.Expressions.Expression<Func<SurfaceTable, bool>> pSurface;
            // ProjectID is matched against the active project setting, the same value RunCommand
            // passes in as projId.
            System.Linq.Expressions.Expression<Func<SurfaceTable, bool>> ppSurface = r => r.ProjectID == Properties.Settings.Default.activeProjectId;

            foreach (string partId in partIds)
            {
                // foreach gives each iteration its own partId variable, so each lambda keeps its
                // own id.
                pSurface = r => r.PartID == partId;
                p0 = csFilter.Or(p0, pSurface);
            }
            p0 = csFilter.AndAlso(p0, ppSurface);

            List<SurfaceTable> srfRecs = db.SurfaceTable.Where(p0).ToList();

            System.Linq.Expressions.Expression<Func<CurveTable, bool>> c0 = r => false;
            System.Linq.Expressions.Expression<Func<CurveTable, bool>> cCurve;
            System.Linq.Expressions.Expression<Func<CurveTable, bool>> ccCurve = r => r.ProjectID == Properties.Settings.Default.activeProjectId;

            foreach (string partId in partIds)
            {
                cCurve = r => r.PartID == partId;
                c0 = csFilter.Or(c0, cCurve);
            }

            c0 = csFilter.AndAlso(c0, ccCurve);
            // Same filter as for surfaces, applied to the curve table; both lists are returned
            // together.
            List<CurveTable> crvRecs = db.CurveTable.Where(c0).ToList();

            return (srfRecs,crvRecs);
        }
    }
}
