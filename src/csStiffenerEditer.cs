/*
 * Builds stiffener solids by sweeping a profile cross-section along a reference curve on a
 * container part, and draws outlines that enclose bar profiles with clearance. Cross-sections are
 * built from a profile string and cached per profile plus material; container thickness and
 * direction are cached per part id. The placing methods share one path: trim the rail, flip the
 * container, find its face, orient a section copy at each station through setInOutAndMove and
 * getThrowResult, then sweep, join and cap. State passes through public static fields and
 * FormPlaceStiffeners members, so editStiffener sets ids, positions and the section before
 * placeStiffener runs.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using static TalnoLor.Logic.Enums.csEnum;

namespace TalnoLor
{
    /// <summary>
    /// Every field and method here is static, so the class holds the state of one placement at a
    /// time, and a second placement started before the first ends overwrites its fields.
    /// </summary>
    class csStiffenerEditer
    {
        #region GLOBAL VARIABLES
        /// <summary>
        /// Cross-section cache keyed by the profile string joined directly to the material name,
        /// e.g. "FB-100x10" and "M1" give the key "FB-100x10M1". getCrossSection adds an entry only
        /// when the key is absent, so the first curves built for a key are kept; setCrossSection
        /// looks here before drawing anything.
        /// </summary>
        public static Dictionary<string, Curve[]> stiffenerCSs = new Dictionary<string, Curve[]>();
        /// <summary>
        /// Thickness per container part id. getContainerBrepThickness adds an entry here and one in
        /// brepVectors at the same time, so a key found here is also read from brepVectors.
        /// </summary>
        public static Dictionary<string, double> brepThicknesses = new Dictionary<string, double>();
        /// <summary>
        /// Direction vector per container part id, filled together with brepThicknesses from the
        /// Normal column parsed in getVecFromRec.
        /// </summary>
        public static Dictionary<string, Vector3d> brepVectors = new Dictionary<string, Vector3d>();
        /// <summary>
        /// Current cross-section curves. drawFlatBar, DrawTBar and drawHPBar assign it, as do the
        /// AB and BP cases of getCrossSection, and the placing methods read it, so setCrossSection
        /// has to run before getStiffenerBrep or placeStiffener.
        /// </summary>
        public static Curve[] crossSectionCrvs;
        /// <summary>
        /// Throw of the stiffener being placed; set at the start of each placing method and passed
        /// to getThrowResult, which also reads this field directly to build its far reference
        /// point.
        /// </summary>
        public static Throw throwText;
        /// <summary>
        /// In/out side of the current stiffener. setAutoInOutForFacePlates receives it by ref and
        /// may change it, and setInOutAndMove hands it to setInOutThrow at the first station.
        /// </summary>
        public static InOut inOut;
        /// <summary>
        /// Id of the container part; getBrep looks up the solid by it, and
        /// getContainerBrepThickness uses it as cache key when called without an id.
        /// </summary>
        public static string partId;
        /// <summary>
        /// Record id of the stiffener being edited; written to the StiffenerID user string and
        /// parsed as an integer by UpdateCutPartIDs.
        /// </summary>
        public static string stiffenerId;
        /// <summary>
        /// Ids of parts linked to placed stiffeners in cutPartStifRelation. UpdateCutPartIDs
        /// appends ids not yet present and this class only adds to it, so it grows across
        /// placements until UpdateCutParts processes it.
        /// </summary>
        public static List<string> cutPartIds = new List<string>();
        /// <summary>
        /// Rail of the sweep. editStiffener loads the stiffener's raw curve, the placing methods
        /// replace it with the trimmed curve, and getSweeplineFace can replace it again through its
        /// ref parameter.
        /// </summary>
        public static Curve sweepLineCurve;
        /// <summary>
        /// Raw Normal text of the last part read by getVecFromRec.
        /// </summary>
        public static string brepNormalText;
        /// <summary>
        /// Container thickness used by setInOutAndMove as the shift distance; set by
        /// getContainerBrepThickness from its cache, the database or FormPlaceStiffeners.
        /// </summary>
        public static double brepThickness;
        public static int brepDirection;
        /// <summary>
        /// Container direction passed to MovedRefCurveCloser in setInOutAndMove.
        /// </summary>
        public static Vector3d brepDirectionVec;
        /// <summary>
        /// Face of the container under the rail, found by getSweeplineFace;
        /// getContainerBrepThickness passes it on to FormPlaceStiffeners when no part id is known.
        /// </summary>
        public static Surface brepSurface;
        /// <summary>
        /// Width of the current stiffener, copied from width1; converted with ToMM before going to
        /// getInitialCurves and getThrowResult.
        /// </summary>
        public static double stiffenerWidth;
        /// <summary>
        /// Container solid. placeStiffener loads it through getBrep and placeCutoutStiffener sets
        /// it from its input, while getStiffenerBrep uses whatever a caller left here. It is
        /// flipped during a placement and flipped back before a successful return.
        /// </summary>
        public static Brep onPartBrep;
        /// <summary>
        /// Start and end positions along refCrvAxis that getPosFilteredSweepCurve uses to trim the
        /// rail; placeCutoutStiffener reads them here as well, so they hold the values of the last
        /// editStiffener call.
        /// </summary>
        public static double startPos;
        public static double endPos;
        public static string refCrvAxis;
        public static string endType;
        /// <summary>
        /// Cached side choice from setInOutThrow; 0 means not chosen yet. Each placing method
        /// resets it to 0, so the first station decides and later stations reuse the choice,
        /// keeping the sections of one stiffener on the same side.
        /// </summary>
        public static int stiffenerInoutNumber = 0;
        /// <summary>
        /// Result of the last MovedRefCurveCloser test as text, "True" or "False" from
        /// bool.ToString, or "not set" before any station has been processed.
        /// </summary>
        public static string movedRefIsCloser = "not set";
        #endregion

        /// <summary>
        /// Builds a stiffener solid without leaving it in the document. The brep is added, its wire
        /// density set, read back, passed through end-type, limber-hole and custom-cutout updates
        /// that take and return the brep, and the added object is deleted. Before calling,
        /// onPartBrep, crossSectionCrvs, sweepLineCurve, refCrvAxis, startPos, endPos,
        /// brepThickness and brepDirectionVec must be set. Returns null when the container is null
        /// or no face lies under the rail.
        /// </summary>
        internal static Brep getStiffenerBrep(csStiffener stiffener)
        {
            //SET DEFAULT VALUES
            movedRefIsCloser = "not set";
            // Resetting the side cache makes setInOutAndMove decide the side again for this
            // stiffener instead of reusing the previous stiffener's choice.
            stiffenerInoutNumber = 0;
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            inOut = stiffener.inOut;
            throwText = stiffener.thrw;
            stiffenerWidth = stiffener.width1;

            // Unlike placeStiffener, nothing here loads the container, so a null onPartBrep ends
            // the call with a message box.
            if (onPartBrep == null)
            {
                csLogger.showMB("CONTAINER BREP OF STIFFENER IS DEFORMED!");
                return null;
            }
            // Works from the result of Duplicate rather than crossSectionCrvs itself, which can be
            // the same array held in stiffenerCSs; getInitialCurves receives it at every station.
            Curve[] dupcurve = crossSectionCrvs.Duplicate();

            //COMMANDS
            SweepOneRail sweep = new SweepOneRail();

            // Trims the rail to the startPos–endPos range along refCrvAxis. The station planes and
            // points are taken from this trimmed curve, before getSweeplineFace gets a chance to
            // replace it by ref.
            sweepLineCurve = csStiffenerHandler.getPosFilteredSweepCurve(sweepLineCurve, refCrvAxis, startPos, endPos);
            // perpPlanes and closestPts are read in step: the loop indexes perpPlanes with the
            // running count of visited points.
            var (perpPlanes, closestPts) = csStiffenerHandler.getPerpPlanes(sweepLineCurve);

            // Brep.Flip reverses the container's face normals before the face search and plane
            // setup; it is flipped again near the end, so the container keeps its orientation once
            // the brep is returned.
            onPartBrep.Flip();
            // The flipped container and trimmed rail, and later the face, are copied into
            // FormPlaceStiffeners statics; endTypeUpdate below receives
            // FormPlaceStiffeners.refCurve from here.
            FormPlaceStiffeners.onPartBrep = onPartBrep;
            FormPlaceStiffeners.refCurve = sweepLineCurve;
            // The stiffener keeps the trimmed rail as its raw sweep curve, so a later
            // editStiffener starts from this curve.
            stiffener.rawSweepCurve = sweepLineCurve;
            // IsFaceplate tells getSweeplineFace whether the profile is a flat bar wider than
            // high; sweepLineCurve goes in by ref and may come back changed.
            brepSurface = csStiffenerHandler.getSweeplineFace(onPartBrep, ref sweepLineCurve, IsFaceplate(stiffener.profile));
            FormPlaceStiffeners.brepSurface = brepSurface;
            stiffener.onPartBrepSurface = brepSurface;
            // inOut goes in by ref, so for face plates the side may be rewritten here before any
            // station reads it.
            csStiffenerHandler.setAutoInOutForFacePlates(stiffener.profile, brepSurface, onPartBrep, closestPts, ref inOut);
            if (brepSurface == null)
            {
                csLogger.log("STIFFENER REFERENCE CURVE IS NOT INTERSECTING WITH BREP FACES!");
                return null;
            }
            List<Curve> totalCurveList = new List<Curve>();
            List<Plane> totalPlaneList = new List<Plane>();
            int count = 0;
            // One section per station. The last argument to getTransformPlanes is the station's
            // fraction along the rail: with 5 points it is 0, 0.25, 0.5, 0.75 and 1.
            foreach (Point3d sectionpoint in closestPts)
            {
                //COPY CURVES
                var (dupcurveCenter, dupcurveLeft, dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2) = csStiffenerHandler.getInitialCurves(dupcurve, stiffenerWidth.ToMM(), stiffener.facePlateMoveAmount);

                //GET TRANSFORM PLANES
                var (plane, clonePlane) = csStiffenerHandler.getTransformPlanes(brepSurface, sectionpoint, perpPlanes[count],
                                                                          onPartBrep, stiffener.Orientation, (double)count / (double)(closestPts.Length - 1));
                //TRANSFORM CURVES
                csStiffenerHandler.transformCurves(plane, clonePlane, dupcurveCenter, dupcurveLeft,
                   dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2);

                //SET INOUT AND MOVE||
                var (dupCenter, dupLeft, dupRight, dupPlane) = setInOutAndMove(sectionpoint, plane, clonePlane,
                                                               dupcurveCenter, dupcurveCenter2, dupcurveLeft, dupcurveRight, dupcurveLeft2, dupcurveRight2);
                
                // Picks the center, left or right section variant by throw; the chosen plane is
                // stored so the first and last entries serve as start and end planes for
                // endTypeUpdate.
                var (throwResult,resPlane) = getThrowResult(dupCenter, dupLeft, dupRight, throwText, dupPlane, stiffenerWidth.ToMM(), stiffener.facePlateMoveAmount);
                totalPlaneList.Add(resPlane);
                //KESIT KURVE SET TAMM || END

                totalCurveList.AddRange(throwResult);
                count = count + 1;

            }

            // The sweep uses the document's angle tolerance and a fixed sweep tolerance of 0.1 in
            // model units.
            sweep.AngleToleranceRadians = doc.ModelAngleToleranceRadians;
            sweep.SweepTolerance = 0.1;
            Brep[] pBrep = sweep.PerformSweep(sweepLineCurve, totalCurveList);
            // If the sweep returns nothing, GetBoxProfileBrep receives the rail and the first two
            // section curves; more than one resulting brep is then joined with tolerance 0.1.
            pBrep = pBrep.Length == 0 ? csProfileHandler.GetBoxProfileBrep(sweepLineCurve, totalCurveList.Take(2).ToArray()) : pBrep;
            if (pBrep.Count() > 1) pBrep = Brep.JoinBreps(pBrep, 0.1);
            // objectId1 stays Guid.Empty in this method; the update calls below get the brep as
            // their last argument and their result replaces sweepObjres.
            Guid objectId1 = Guid.Empty;
            if (pBrep.Count() == 0) csLogger.showMB("Failed to create stiffener!");
            var controledBrep = csStiffenerHandler.controlSweepResults(pBrep, true);
            // Profiles starting with BP are kept as swept; all others have planar openings capped
            // with tolerance 0.1.
            var res_profile = stiffener.profile.StartsWith("BP") ? controledBrep : controledBrep.CapPlanarHoles(0.1);
            // Adds the brep to the document for the duration of the updates, sets WireDensity to
            // -1 and commits, then reads the geometry back through an ObjRef.
            var sweepGuid = doc.Objects.AddBrep(res_profile);
            RhinoObject sweepObj = doc.Objects.FindId(sweepGuid);
            sweepObj.Attributes.WireDensity = -1;
            sweepObj.CommitChanges();
            var sweepObjres = new ObjRef(sweepGuid).Object().Geometry as Brep;
            // Start and end cuts are placed on the first and last station planes, with the w1 and
            // h1 that setCrossSection stored in FormPlaceStiffeners.
            sweepObjres = csStiffenerHandler.endTypeUpdate(objectId1, totalPlaneList.First(), totalPlaneList.Last(), stiffener.startCut, stiffener.endCut, FormPlaceStiffeners.w1, FormPlaceStiffeners.h1, 
                                                           FormPlaceStiffeners.refCurve, FormPlaceStiffeners.refCrvAxis, stiffener.facePlateMoveAmount, stiffener.onPartThickness,
                                                           stiffener.weldingSideLength, sweepObjres);
            sweepObjres = csStiffenerHandler.limberHoleUpdate(stiffener,objectId1,sweepObjres);
            sweepObjres = csStiffenerHandler.customCutoutUpdate(stiffener, objectId1, sweepObjres);

            onPartBrep.Flip(); // Flipping Container back!
            // OnDelete is detached around the deletion of the temporary object so that handler
            // does not process it, and reattached right after.
            RhinoDoc.DeleteRhinoObject -= csEventHandler.OnDelete;
            doc.Objects.Delete(new ObjRef(sweepGuid), true, true);
            RhinoDoc.DeleteRhinoObject += csEventHandler.OnDelete;
            return sweepObjres; //Return Brep
        }

        /// <summary>
        /// True only for profile strings starting with FB whose first dimension after the last '-'
        /// is greater than the second. "FB-150x12" gives 150 &gt; 12, so true; "FB-12x150" gives
        /// false. Any other prefix gives false, and a null string, a parse failure or a lone
        /// dimension falls into the catch and also gives false.
        /// </summary>
        internal static bool IsFaceplate(string profile)
        {
            try
            {
                if (!profile.StartsWith("FB")) return false;
                var dims = profile.Split('-').Last().Split('x');
                if (double.Parse(dims[0],CultureInfo.InvariantCulture) > double.Parse(dims[1], CultureInfo.InvariantCulture))
                    return true;
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Rebuilds an existing stiffener from its record. The record's fields are copied into the
        /// static state, setCrossSection prepares the section and container data, and
        /// placeStiffener adds the new solid. The object with the given guid is deleted only when
        /// placement succeeds.
        /// </summary>
        public static void editStiffener(Guid guid, csStiffener stiffener)
        {
            inOut = stiffener.inOut;
            throwText = stiffener.thrw;
            stiffenerId = stiffener.recID.ToString();
            refCrvAxis = stiffener.refCrvAxis;
            startPos = stiffener.startPos;
            endPos = stiffener.endPos;
            partId = stiffener.onPartId;
            sweepLineCurve = stiffener.rawSweepCurve;
            FormPlaceStiffeners.refCurve = stiffener.rawSweepCurve;
            FormPlaceStiffeners.refCrvAxis = refCrvAxis;
            // Has to run before placeStiffener: it sets crossSectionCrvs, FormPlaceStiffeners.w1,
            // h1 and profileType, and the container thickness and direction for the partId set
            // above. The returned w1 becomes width1, which placeStiffener copies into
            // stiffenerWidth.
            stiffener.width1 = setCrossSection(stiffener.profile,stiffener.Material);
            bool successfullyPlaced = placeStiffener(stiffener);
            var doc = RhinoDoc.ActiveDoc;
            // The delete listener is off while the old object is deleted and the view redrawn, and
            // is switched back on afterwards.
            csEventHandler.setDeleteListener(false);
            if (successfullyPlaced)
            {
                // When no object has this guid, FindId returns null and nothing is deleted.
                var obj = doc.Objects.FindId(guid);
                if (obj != null) doc.Objects.Delete(obj, true, true);
            }
            doc.Views.Redraw();
            csEventHandler.setDeleteListener(true);
        }

        /// <summary>
        /// Parses the profile, stores its dimensions in FormPlaceStiffeners, loads container
        /// thickness, and makes crossSectionCrvs the cached or newly drawn section for profile plus
        /// material. dims is the text after the first '-', e.g. "10x100+50x10" for
        /// "TB-10x100+50x10"; a string without '-' throws at this split.
        /// </summary>
        internal static double setCrossSection(string profileInfo, string material)
        {
            string dims = profileInfo.Split(new char[] { '-' })[1];
            string profileType = "";
            double w1 = 0;
            double h1 = 0;
            double w2 = 0;
            double h2 = 0;
            (profileType, w1, h1, w2, h2) = csStiffenerHandler.getProfileInfo(profileInfo);
            FormPlaceStiffeners.w1 = w1;
            FormPlaceStiffeners.h1 = h1;
            FormPlaceStiffeners.profileType = profileType;

            // Called without an argument, so the cache key is the static partId; with partId null
            // the thickness comes through FormPlaceStiffeners from the current onPartBrep and
            // brepSurface.
            getContainerBrepThickness();
            if (stiffenerCSs.ContainsKey(profileInfo + material))
            {
                // A cache hit reuses the stored array itself; the placing methods call Duplicate
                // on it before transforming anything.
                crossSectionCrvs = stiffenerCSs[profileInfo + material];
            }
            else
            {
                // The return value is discarded; for FB, TB, AB, HP and BP profiles
                // getCrossSection assigns crossSectionCrvs, directly or through drawFlatBar,
                // DrawTBar or drawHPBar, and caches it.
                getCrossSection(profileType, dims, w1, w2, h1, h2,profileInfo, material);
            }
            return w1;
        }

        /// <summary>
        /// Draws a section by profile type and caches crossSectionCrvs under profile plus material.
        /// For FB and TB the returned array is the one the drawing method stored in
        /// crossSectionCrvs; for AB, HP and BP a Duplicate of it is returned. C and R of -1 make
        /// drawHPBar look up its values in the profile library by rounded size.
        /// </summary>
        internal static Curve[] getCrossSection(string profileType, string dims, double w1, double w2, double h1, double h2, string profileInfo, string material,
                                                double C = -1, double R = -1)
        {
            Curve[] crvs = null;
            switch (profileType)
            {
                case "FB":
                    crvs = drawFlatBar(dims);
                    break;
                case "TB":
                    crvs = DrawTBar(dims);
                    break;
                case "AB":
                    crossSectionCrvs = csStiffenerDrawer.createAB(w1, h1, w2, h2, material);
                    crvs = crossSectionCrvs.Duplicate();
                    break;
                case "HP":
                    (crossSectionCrvs, var C22) = drawHPBar(dims, C, R);
                    crvs = crossSectionCrvs.Duplicate();
                    break;
                case "BP":
                    crossSectionCrvs = csStiffenerDrawer.createBoxProfileForStiffener(dims);
                    crvs = crossSectionCrvs.Duplicate();
                    break;
                default: break;
            }
            // Only the first section built for a key is cached; later calls with the same key
            // leave the stored curves in place.
            if (!stiffenerCSs.ContainsKey(profileInfo + material)) stiffenerCSs.Add(profileInfo + material, crossSectionCrvs);
            return crvs;
        }

        /// <summary>
        /// Loads the face of the part behind objRef from the database and also stores it in
        /// brepSurface. The part is found by its PartID user string and the active project; Single
        /// throws if there is no such record or more than one. Surface parts deserialize straight
        /// to a Surface; others deserialize to a curve array whose first curve becomes a planar
        /// brep, and its first face is used.
        /// </summary>
        private static Surface getBrepSurfaceFromDB(ObjRef objRef)
        {
            brepSurface = null;
            //CHECK PLATE PART IN DATABASE
            string partId;
            partId = objRef.Object().Attributes.GetUserString("PartID");
            byte[] retrievedBrepByte;
            string partType;
            using (steelerEntities context = new steelerEntities())
            {
                retrievedBrepByte = context.PartList.Where(rec => rec.PartID == partId && rec.ProjectID == Settings.Default.activeProjectId).Select(
                                                rec => new
                                                {
                                                    rec.CurveData
                                                }).Single().CurveData;

                partType = objRef.Object().Attributes.GetUserString("PartType");
                if (partType.Equals("Surface"))
                    brepSurface = csMethods.DeserializeFromBytes(retrievedBrepByte) as Surface;
                else {
                    var crv = (csMethods.DeserializeFromBytes(retrievedBrepByte) as Curve[])[0];
                    var brp = Brep.CreatePlanarBreps(crv, 0.1)[0];
                    brepSurface = brp.Faces[0]; //this is much  faster than using moment of inertia method
                }
            }

            return brepSurface;
        }

        /// <summary>
        /// Places the stiffener in the document. It follows the section and sweep path of
        /// getStiffenerBrep but loads the container through getBrep, which also removes an earlier
        /// object with this StiffenerID, then adds the solid with user strings and layer, records
        /// cut parts, applies end, limber-hole and custom cutout updates by object id, and
        /// optionally checks the 2D plate size. Returns false when no face is found, the sweep
        /// yields nothing, or the added object is not found.
        /// </summary>
        private static bool placeStiffener(csStiffener stiffener)
        {
            //SET DEFAULT VALUES
            movedRefIsCloser = "not set";
            stiffenerInoutNumber = 0;
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            inOut = stiffener.inOut;
            throwText = stiffener.thrw;
            stiffenerWidth = stiffener.width1;

            // getBrep throws when no solid with this PartID exists, so that case leaves this
            // method by exception rather than through the null check below.
            onPartBrep = getBrep();
            if (onPartBrep == null)
            {
                csLogger.showMB("CONTAINER BREP OF STIFFENER IS DEFORMED!");
                return false;
            }
            Curve[] dupcurve = crossSectionCrvs.Duplicate();

            //COMMANDS
            SweepOneRail sweep = new SweepOneRail();

            sweepLineCurve = csStiffenerHandler.getPosFilteredSweepCurve(sweepLineCurve, refCrvAxis, startPos, endPos);
            var (perpPlanes, closestPts) = csStiffenerHandler.getPerpPlanes(sweepLineCurve);

            onPartBrep.Flip();
            FormPlaceStiffeners.onPartBrep = onPartBrep;
            FormPlaceStiffeners.refCurve = sweepLineCurve;
            stiffener.rawSweepCurve = sweepLineCurve;
            brepSurface = csStiffenerHandler.getSweeplineFace(onPartBrep, ref sweepLineCurve, IsFaceplate(stiffener.profile));
            FormPlaceStiffeners.brepSurface = brepSurface;
            stiffener.onPartBrepSurface = brepSurface;
            csStiffenerHandler.setAutoInOutForFacePlates(stiffener.profile,brepSurface,onPartBrep,closestPts,ref inOut);
            if(brepSurface == null)
            {
                csLogger.log("STIFFENER REFERENCE CURVE IS NOT INTERSECTING WITH BREP FACES!");
                return false;
            }
            List<Curve> totalCurveList = new List<Curve>();
            List<Plane> totalPlaneList = new List<Plane>();
            int count = 0;
            foreach (Point3d sectionpoint in closestPts)
            {
                //COPY CURVES
                var (dupcurveCenter, dupcurveLeft, dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2) = csStiffenerHandler.getInitialCurves(dupcurve, stiffenerWidth.ToMM(), stiffener.facePlateMoveAmount);
                
                //GET TRANSFORM PLANES
                var (plane, clonePlane) = csStiffenerHandler.getTransformPlanes(brepSurface,  sectionpoint, perpPlanes[count],
                                                                          onPartBrep, stiffener.Orientation,(double) count/ (double) (closestPts.Length-1));
                //TRANSFORM CURVES
                (dupcurveCenter,dupcurveLeft,dupcurveRight,dupcurveCenter2,dupcurveLeft2,dupcurveRight2) = csStiffenerHandler.transformCurves(plane, clonePlane, dupcurveCenter, dupcurveLeft,
                   dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2);

                //SET INOUT AND MOVE||
                var (dupCenter, dupLeft, dupRight, dupPlane) = setInOutAndMove(sectionpoint, plane, clonePlane,
                                                               dupcurveCenter, dupcurveCenter2, dupcurveLeft, dupcurveRight, dupcurveLeft2, dupcurveRight2);

                var (throwResult,resPlane) = getThrowResult(dupCenter, dupLeft, dupRight, throwText, dupPlane, stiffenerWidth.ToMM(), stiffener.facePlateMoveAmount);
                //KESIT KURVE SET TAMM || END

                totalCurveList.AddRange(throwResult);
                totalPlaneList.Add(resPlane);
                count = count + 1;
                
            }

            sweep.AngleToleranceRadians = doc.ModelAngleToleranceRadians;
            sweep.SweepTolerance = 0.1;
            Brep[] pBrep = sweep.PerformSweep(sweepLineCurve, totalCurveList);
            pBrep = pBrep.Length == 0 ? csProfileHandler.GetBoxProfileBrep(sweepLineCurve, totalCurveList.Take(2).ToArray()) : pBrep;
            if (pBrep.Count() > 1) pBrep = Brep.JoinBreps(pBrep, 0.1);
            Guid objectId1 = Guid.Empty;
            // With nothing to add, the container is flipped back before returning so its normals
            // are as they were before the call.
            if (pBrep.Count() == 0)
            {
                onPartBrep.Flip();
                return false;
            }
            var controledBrep = csStiffenerHandler.controlSweepResults(pBrep,false);
            var res_profile = stiffener.profile.StartsWith("BP") ? controledBrep : controledBrep.CapPlanarHoles(0.1);
            // StiffenerID and PartType go on the brep geometry here and on the object attributes
            // below; the attribute StiffenerID is what getBrep and ApplyStiffenerCutouts search
            // for later.
            var applied = res_profile.SetUserString("StiffenerID", stiffenerId);
            var applied_partType = res_profile.SetUserString("PartType", "Stiffener");  
            objectId1 = RhinoDoc.ActiveDoc.Objects.AddBrep(res_profile);
            RhinoObject sweepObj = doc.Objects.FindId(objectId1);
            if (sweepObj == null) return false;
            sweepObj.Attributes.SetUserString("StiffenerID", stiffenerId);
            sweepObj.Attributes.SetUserString("NSStiffenerNumber", stiffener.Number.ToString());
            sweepObj.Attributes.SetUserString("NSStartCutType", stiffener.startCut);
            sweepObj.Attributes.SetUserString("NSEndCutType", stiffener.endCut);
            // NSBlock comes from the container object's own NSBlock user string when the stiffener
            // holds that object, and from the stiffener's block field otherwise.
            sweepObj.Attributes.SetUserString("NSBlock", stiffener.onPartObj == null ? stiffener.block : stiffener.onPartObj.Attributes.GetUserString("NSBlock"));
            sweepObj.Attributes.SetUserString("PartType", "Stiffener");
            sweepObj.Attributes.SetUserString("NSProfile", stiffener.profile);
            sweepObj.Attributes.SetUserString("NDAssemblyName", stiffener.assemblyName);
            // Stored as lower-case "true" or "false", not via bool.ToString, which would give
            // "True" or "False".
            sweepObj.Attributes.SetUserString("NSGetStiffener2D", stiffener.get2D ? "true" : "false");
            sweepObj.Attributes.SetUserString("NSMaterial", stiffener.Material);
            sweepObj.Attributes.WireDensity = -1;
            sweepObj.CommitChanges();
            // Adds the ids of parts linked to this stiffener in cutPartStifRelation to cutPartIds
            // for a later UpdateCutParts; stiffenerId must parse as an integer here.
            UpdateCutPartIDs(stiffenerId);
            onPartBrep.Flip(); // Flipping Container back!
            // The layer is chosen from the active block setting and the profile string.
            csLayerHandler.setLayer(Settings.Default.activeBlock, stiffener.profile, objectId1, false);
            
            // These updates work on the document object through objectId1, unlike getStiffenerBrep
            // where they receive the brep; their return values are not used here.
            csStiffenerHandler.endTypeUpdate(objectId1, totalPlaneList.First(), totalPlaneList.Last(), stiffener.startCut, stiffener.endCut, FormPlaceStiffeners.w1, FormPlaceStiffeners.h1,FormPlaceStiffeners.refCurve, FormPlaceStiffeners.refCrvAxis, stiffener.facePlateMoveAmount, stiffener.onPartThickness, stiffener.weldingSideLength);
            csStiffenerHandler.limberHoleUpdate(stiffener, objectId1);
            csStiffenerHandler.customCutoutUpdate(stiffener, objectId1);
            // When a 2D part is wanted, plateSizeValid checks the new object; on failure a dark
            // red text dot is placed at the rail's midpoint by length, and the method still
            // returns true.
            if (stiffener.get2D)
            {
                var isplateSizeOk = CmdDefinePart.plateSizeValid(new ObjRef(objectId1),true);
                if(!isplateSizeOk)
                {
                    doc.Objects.AddTextDot("Doesn't Fit to Plate!", sweepLineCurve.PointAtNormalizedLength(0.5), new ObjectAttributes() { ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject, ObjectColor = Color.DarkRed });
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the container solid for the static partId and removes an earlier object carrying
        /// the static stiffenerId. Candidates are objects with a matching PartID user string whose
        /// geometry is a solid Brep, and the first is used; with none, a message is shown and an
        /// exception thrown. Only the first object with the StiffenerID is deleted, with OnDelete
        /// detached during that delete.
        /// </summary>
        internal static Brep getBrep()
        {
            //GETTING BREP FROM CONTAINER PART
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] foundContainerObjList = doc.Objects.FindByUserString("PartID", partId, true).Where(r => r.Geometry is Brep && (r.Geometry as Brep).IsSolid).ToArray();
            if (foundContainerObjList.Count() == 0)
            {
                csLogger.showMB("Container part of the stiffener is not found in the document!");
                throw new Exception();
            }
            //DELETE EXISTING STIFFENER WITH THIS ID
            var containedStiffeners = doc.Objects.FindByUserString("StiffenerID", stiffenerId, true);
            if (containedStiffeners.Length != 0)
            {
                RhinoDoc.DeleteRhinoObject -= csEventHandler.OnDelete;
                doc.Objects.Delete(doc.Objects.FindId(containedStiffeners[0].Id));
                RhinoDoc.DeleteRhinoObject += csEventHandler.OnDelete;
            }
            return foundContainerObjList[0].Geometry as Brep;
        }

        /// <summary>
        /// Collects, without duplicates, the PartList PartID of every relation row for this
        /// stiffener, with no project filter. int.Parse throws FormatException if stiffenerId is
        /// not a whole number.
        /// </summary>
        private static void UpdateCutPartIDs(string stiffenerId)
        {
            int intId = int.Parse(stiffenerId);
            using (steelerEntities context = new steelerEntities())
            {
                var cutpartCollection = context.cutPartStifRelation.Where(r => r.StiffenerID == intId).ToList();
                foreach (var cutpart in cutpartCollection)
                    if(!cutPartIds.Contains(cutpart.PartList.PartID))
                        cutPartIds.Add(cutpart.PartList.PartID);
            }
        }



        /// <summary>
        /// Runs ReplacePartUncuts before ApplyStiffenerCutouts, which then looks up each part
        /// object by its PartID user string after the replacement.
        /// </summary>
        public static void UpdateCutParts()
        {
            ReplacePartUncuts(cutPartIds);
            ApplyStiffenerCutouts(cutPartIds);
        }

        /// <summary>
        /// For each part id that has an object in the document, gathers the stiffeners related to
        /// it in the active project and cuts them out of the part. Relations whose stiffener object
        /// is not in the document are skipped. If at least one stiffener remains, runCutoutPipeline
        /// runs on the part's first object with the CurveData field name; otherwise
        /// updateWithUncutData is called for the part.
        /// </summary>
        public static void ApplyStiffenerCutouts(List<string> cutPartIds)
        {
            var doc = RhinoDoc.ActiveDoc;
            var projId = Settings.Default.activeProjectId;
            using (steelerEntities context = new steelerEntities())
            {
                foreach (var cutPartId in cutPartIds)
                {
                    List<csStiffenerCutData> stifCutData = new List<csStiffenerCutData>();
                    // blckRefs ends up with one entry, the part's first object, and is passed as
                    // an array alongside blckRef itself.
                    List<ObjRef> blckRefs = new List<ObjRef>();
                    //checking the valid of the objects
                    if (doc.Objects.FindByUserString("PartID", cutPartId, true).Count() == 0) continue;
                    var blckObj = doc.Objects.FindByUserString("PartID", cutPartId, true)[0];
                    ObjRef blckRef = new ObjRef(doc, blckObj.Attributes.ObjectId);
                    blckRefs.Add(blckRef);
                    var stifStifRelationCollection = context.cutPartStifRelation.Where(r => r.PartList.PartID == cutPartId && r.PartList.ProjectID == projId).ToList();
                    foreach (var stifRelation in stifStifRelationCollection)
                    {
                        var stiffenerId = stifRelation.StiffenerID;
                        var stiffenerobjs = doc.Objects.FindByUserString("StiffenerID", stiffenerId.ToString(), true);
                        if (stiffenerobjs.Count() == 0) continue;
                        var stifObj = stiffenerobjs[0];
                        // In the entry built below, isCollar.Value throws when the relation's
                        // isCollar is null, and the single CutoutType value fills the cutout type
                        // and all four collar cutout types.
                        var stifRef = new ObjRef(doc, stifObj.Attributes.ObjectId);
                        //adding data
                        stifCutData.Add(new csStiffenerCutData()
                        {
                            stiffenerRef = stifRef,
                            isCollar = stifRelation.isCollar.Value,
                            cutoutType = stifRelation.CutoutType,
                            collarPlateCutoutTypeFB = stifRelation.CutoutType,
                            collarPlateCutoutTypeAB = stifRelation.CutoutType,
                            collarPlateCutoutTypeTB = stifRelation.CutoutType,
                            collarPlateCutoutTypeHP = stifRelation.CutoutType,
                        });
                    }
                    var blckRefArray = blckRefs.ToArray();
                    if (stifCutData.Count > 0)
                        CmdAddStiffenerCutout.runCutoutPipeline(cutPartId, stifCutData, blckRefArray, blckRef, "CurveData");
                    else csPartHandler.updateWithUncutData(context, cutPartId);

                }
            }
        }

        /// <summary>
        /// Replaces each listed part object with one regenerated from its stored data in the active
        /// project. The database record is loaded first; then, when a document object exists, its
        /// assembly name, custom names and neutral-axis state are read, the object is deleted, and
        /// the part is regenerated by PartType with those values. The delete listener is switched
        /// off at the start.
        /// </summary>
        public static void ReplacePartUncuts(List<string> cutPartIds)
        {
            if (cutPartIds.Count > 0) csLogger.log("Updating stiffener cutouts, please wait..");
            csEventHandler.setDeleteListener(false);
            var doc = RhinoDoc.ActiveDoc;
            using (steelerEntities context = new steelerEntities())
            {
                foreach (var cutPartId in cutPartIds)
                {
                    var projId = Settings.Default.activeProjectId;
                    // First throws InvalidOperationException if the part has no record in the
                    // active project, and this runs before the document check below.
                    var selectPart = context.PartList.First(r => r.PartID == cutPartId && r.ProjectID == projId);
                    var partCurveByte = selectPart.CurveData;
                    //checking the valid of the objects
                    if (doc.Objects.FindByUserString("PartID", cutPartId, true).Count() == 0) continue;
                    var selectLayout = doc.Objects.FindByUserString("PartID", cutPartId, true)[0];
                    //PART VALUES
                    string cntractName = selectLayout.Attributes.GetUserString("NDAssemblyName");
                    var customName = selectLayout.Attributes.GetUserString("NSCustomPartName");
                    var customTypeName = selectLayout.Attributes.GetUserString("NSCustomPartNameType");
                    // The user strings and neutral-axis state are read before the delete because
                    // the regenerated part receives them as arguments.
                    var isNeutralAxisUp = selectLayout.GetNeutralAxisState();
                    doc.Objects.Delete(selectLayout, true, true);
                    // If the stored Throw text does not parse, TryParse leaves placedThrow at
                    // default(Throw), the enum value numbered 0.
                    Enum.TryParse(selectPart.Throw, out Throw placedThrow);
                    //partgen METHOD
                    switch (selectPart.PartType)
                    {
                        case "Curve":
                            // CurveData may hold a NurbsCurve array or a plain Curve array; the
                            // second form is converted curve by curve with ToNurbsCurve.
                            var crvUnroll = csMethods.DeserializeFromBytes(partCurveByte) as NurbsCurve[];
                            if (crvUnroll == null)
                                crvUnroll = (csMethods.DeserializeFromBytes(partCurveByte) as Curve[]).Select(m => m.ToNurbsCurve()).ToArray();
                            partgen.PartOlustur(crvUnroll, placedThrow, cutPartId,
                                                    selectPart.Thickness.ToString(CultureInfo.InvariantCulture), selectPart.Type,
                                                    selectPart.Frame, selectPart.BlockNo, selectPart.nsMaterial.Name, cntractName,customName,customTypeName
                                                    ,isNeutralAxisUp,"");
                            break;
                        case "Surface":
                            // CurveData may hold a single Brep or a Brep array; for an array the
                            // first Brep is used, and the PolySurface case below reads it the same
                            // way.
                            var srf = csMethods.DeserializeFromBytes(partCurveByte) as Brep;
                            if (srf == null)
                                srf = (csMethods.DeserializeFromBytes(partCurveByte) as Brep[])[0];
                            partgen.SurfacePartOlustur(new Brep[1] { srf}, placedThrow, cutPartId,
                                                    selectPart.Thickness.ToString(CultureInfo.InvariantCulture), selectPart.Type,
                                                    selectPart.Frame, selectPart.BlockNo, selectPart.nsMaterial.Name, cntractName,customName,customTypeName
                                                    , isNeutralAxisUp, "");
                            break;
                        case "PolySurface":
                            var pSrf = csMethods.DeserializeFromBytes(partCurveByte) as Brep;
                            if (pSrf == null)
                            {
                                pSrf = (csMethods.DeserializeFromBytes(partCurveByte) as Brep[])[0];
                            }
                            partgen.PolySurfacePartOlustur(new Brep[1] { pSrf }, placedThrow, cutPartId,
                                                    selectPart.Thickness.ToString(CultureInfo.InvariantCulture), selectPart.Type,
                                                    selectPart.Frame, selectPart.BlockNo, selectPart.nsMaterial.Name, cntractName,customName,customTypeName
                                                    , isNeutralAxisUp, "");
                            break;
                        default: break;
                    }

                }
            }
        }
        #region NEW CUTOUT METHODS
        /// <summary>
        /// Chooses a flat-bar outline by string prefix. Collars use collarType: Type1, Type2 or
        /// A_&lt;radius&gt;, else Type1. Other outlines use cutoutType: Type1 to Type8,
        /// D_&lt;r1&gt;_&lt;r2&gt; or FB3_&lt;x&gt;_&lt;y&gt;_&lt;r&gt;, else Type1. Tests run in
        /// order with StartsWith, so "Type1B" selects Type1. Outlines are drawn in the XY plane,
        /// with x = ±w/2 as the bar's sides and y = 0 as its base.
        /// </summary>
        public static Curve[] DrawFlatBarCutoutCrossSection(double stiffenerW, double stiffenerH,bool isCollar, string cutoutType,string collarType)
        {
            if (isCollar)
            {
                if (collarType.StartsWith("Type1")) return DrawFlatBarCollarCutoutCrossSectionType1(stiffenerW, stiffenerH);
                else if (collarType.StartsWith("Type2")) return DrawFlatBarCollarCutoutCrossSectionType2(stiffenerW, stiffenerH);
                else if (collarType.StartsWith("A_")) return DrawFlatBarCollarCutoutCrossSectionTypeA(stiffenerW, stiffenerH, collarType);
                else return DrawFlatBarCollarCutoutCrossSectionType1(stiffenerW, stiffenerH);
            }
            else if (cutoutType.StartsWith("Type1")) return drawFBCutoutCSType1(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type2")) return drawFBCutoutCSType2(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type3")) return drawFBCutoutCSType3(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type4")) return drawFBCutoutCSType4(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type5")) return drawFBCutoutCSType5(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type6")) return drawFBCutoutCSType6(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type7")) return drawFBCutoutCSType7(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("Type8")) return drawFBCutoutCSType8(stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("D_")) return drawFBCutoutCSTypeD(cutoutType, stiffenerW, stiffenerH);
            else if (cutoutType.StartsWith("FB3_")) return drawFBCutoutCSTypeFB3(cutoutType, stiffenerW, stiffenerH);
            else return drawFBCutoutCSType1(stiffenerW,stiffenerH); //Default CutoutType
        }

        /// <summary>
        /// Parses x, y and r from "FB3_&lt;x&gt;_&lt;y&gt;_&lt;r&gt;" with ToNum and draws slanted
        /// lower sides, straight upper sides and half-circle bulges at the top. Trace with w 10, h
        /// 100, x 2, y 10, r 10: a1 (-30,-15), a2 (-7,10), a3 (-7,92), arc1 through (-17,102) to
        /// (-7,112); the right side mirrors it, the top line joins (-7,112) to (7,112), and the
        /// bottom joins (-30,-15) to (30,-15).
        /// </summary>
        private static Curve[] drawFBCutoutCSTypeFB3(string cutoutType,double stiffenerW, double stiffenerH)
        {
            var types = cutoutType.Split('_');
            var cutoutX = types[1].ToNum();
            var cutoutY = types[2].ToNum();
            var cutoutR = types[3].ToNum();

            var a1 = new Point3d(-(stiffenerW / 2 + cutoutY + 15), -15, 0);
            var a2 = new Point3d(-(stiffenerW / 2 + cutoutX), cutoutY, 0);
            var a3 = new Point3d(-(stiffenerW / 2 + cutoutX), stiffenerH - cutoutR + cutoutX, 0);

            var a4 = new Point3d(stiffenerW / 2 + cutoutY + 15, -15, 0);
            var a5 = new Point3d(stiffenerW / 2 + cutoutX, cutoutY, 0);
            var a6 = new Point3d(stiffenerW / 2 + cutoutX, stiffenerH - cutoutR + cutoutX, 0);

            // A three-point arc from a3 through a3 + (-r, r) to a3 + (0, 2r) is a half circle of
            // radius r centered r above a3, bulging away from the bar; arc2 mirrors it on the
            // right.
            var arc1 = new Arc(a3, a3 + new Point3d(-cutoutR, cutoutR, 0), a3 + new Point3d(0, 2 * cutoutR, 0));
            var arc2 = new Arc(a6, a6 + new Point3d(cutoutR, cutoutR, 0), a6 + new Point3d(0, 2 * cutoutR, 0));

            var l1 = new Line(a1, a4);
            var l2 = new Line(arc1.EndPoint, arc2.EndPoint);

            var poly1 = new Polyline(new Point3d[3] { a1, a2, a3 });
            var poly2 = new Polyline(new Point3d[3] { a4, a5, a6 });

            List<Curve> boundaryCrvList = new List<Curve>();
            boundaryCrvList.Add(poly1.ToNurbsCurve());
            boundaryCrvList.Add(poly2.ToNurbsCurve());
            boundaryCrvList.Add(arc1.ToNurbsCurve());
            boundaryCrvList.Add(arc2.ToNurbsCurve());
            boundaryCrvList.Add(l2.ToNurbsCurve());
            boundaryCrvList.Add(l1.ToNurbsCurve());

            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }

        /// <summary>
        /// Collar outline of type A: straight sides at ±r from y = -3 up to the bar height h,
        /// closed by a half circle of radius r over the top, with r taken from "A_&lt;r&gt;". With
        /// r 30 and h 100 the corners are (-30,-3), (30,-3), (30,100), (-30,100) and the arc peaks
        /// at (0,130); the opening width is 2r.
        /// </summary>
        private static Curve[] DrawFlatBarCollarCutoutCrossSectionTypeA(double stiffenerW, double stiffenerH, string collarType)
        {
            double collarR = collarType.Split('_')[1].ToNum();
            var a1 = new Point3d(-collarR, -3, 0);
            var a2 = new Point3d(-collarR, stiffenerH, 0);
            var a3 = new Point3d(0, stiffenerH + collarR, 0);

            var a4 = new Point3d(collarR, stiffenerH, 0);
            var a5 = new Point3d(collarR, -3, 0);
            var poly1 = new Polyline(new Point3d[4] { a2, a1, a5, a4 });
            var arc1 = new Arc(a2, a3, a4);

            var joinedcurves = Curve.JoinCurves(new Curve[2] {poly1.ToNurbsCurve(),arc1.ToNurbsCurve()}, 0.1);
            return joinedcurves;
        }

        //FlatBarCutoutType
        private static Curve[] drawFBCutoutCSTypeD(string cutoutType, double w, double h)
        {
            // Parses r1 and r2 from "D_<r1>_<r2>" with the invariant culture; an absent part or a
            // non-number throws. r2 is the side gap between bar and outline; the upper reliefs are
            // quarter arcs of radius r1 around (±(w/2 + r2), 0), the lower ones run from (±(w/2 +
            // r2 + r1), 0) to the bottom line at y = -20, and the top corners round with radius 2
            // to a top line at h + 2.
            var types = cutoutType.Split('_');
            var r1 = double.Parse(types[1], CultureInfo.InvariantCulture);
            var r2 = double.Parse(types[2], CultureInfo.InvariantCulture);

            // Trace with w 10, h 100, r1 20, r2 5: b6 (-30,0), b7 (-24.14,14.14), b8 (-10,20), b11
            // (-10,-20), b12 (-10,100), b14 (-5,102).
            var b6 = new Point3d(-r2 - r1 - w / 2, 0, 0);
            // Adding (±r/√2, ±r/√2) to a center gives the 45° point on a circle of radius r; here
            // and in the other drawers it is the middle point of a three-point quarter arc.
            var b7 = new Point3d(-r2 - w / 2, 0, 0) + new Point3d(-r1 / Math.Sqrt(2), r1 / Math.Sqrt(2), 0);
            var b8 = new Point3d(-r2 - w / 2, r1, 0);
            var b9 = new Point3d(-r2 - r1 - w / 2, 0, 0);
            var b10 = new Point3d(-r2 - w / 2, 0, 0) + new Point3d(-r1 / Math.Sqrt(2), -r1 / Math.Sqrt(2), 0);
            var b11 = new Point3d(-r2 - w / 2, -20, 0);


            var b12 = new Point3d(-r2 - w / 2, h, 0);
            var b13 = new Point3d(-w / 2, h, 0) + new Point3d(-2 / Math.Sqrt(2), 2 / Math.Sqrt(2), 0);
            var b14 = new Point3d(-w / 2, h + 2, 0);

            var b15 = new Point3d(w / 2, h + 2, 0);
            var b20 = new Point3d(w / 2, h, 0) + new Point3d(2 / Math.Sqrt(2), 2 / Math.Sqrt(2), 0);
            var b16 = new Point3d(r2 + w / 2, h, 0);

            var b17 = new Point3d(r2 + w / 2, r1, 0);
            var b18 = new Point3d(r2 + w / 2, 0, 0) + new Point3d(r1 / Math.Sqrt(2), r1 / Math.Sqrt(2), 0);
            var b21 = new Point3d(r2 + r1 + w / 2, 0, 0);

            var b19 = new Point3d(r2 + w / 2, -20, 0);
            var b22 = new Point3d(r2 + w / 2, 0, 0) + new Point3d(r1 / Math.Sqrt(2), -r1 / Math.Sqrt(2), 0);
            var b23 = new Point3d(r2 + r1 + w / 2, 0, 0);

            // The ten pieces are listed out of drawing order; JoinCurves connects them by matching
            // end points within 0.1.
            List<Curve> boundaryCrvList = new List<Curve>(10) {
            new Line(b11,b19).ToNurbsCurve(), new Arc(b6,b7,b8).ToNurbsCurve(),
            new Arc(b9,b10,b11).ToNurbsCurve(), new Line(b8,b12).ToNurbsCurve(),
            new Arc(b12,b13,b14).ToNurbsCurve(), new Line(b14,b15).ToNurbsCurve(),
            new Arc(b15,b20,b16).ToNurbsCurve(), new Line(b16,b17).ToNurbsCurve(),
            new Arc(b17,b18,b21).ToNurbsCurve(), new Arc(b19,b22,b23).ToNurbsCurve()
            };


            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }

        /// <summary>
        /// Type8: sides at ±(w/2 + 2) run down to y = 8, slant out to (±(w/2 + 18), -8) and meet a
        /// bottom line at y = -8; the top rounds the bar's corners with radius 2 up to y = h + 2.
        /// Trace with w 10, h 100: c1 (7,100), c2 (7,8), c3 (23,-8), c4 (-23,-8), c5 (-7,8), c6
        /// (-7,100), top line from (-5,102) to (5,102).
        /// </summary>
        private static Curve[] drawFBCutoutCSType8(double sW, double sH)
        {
            var r = 8;
            double basePadding = 2;
            var c1 = new Point3d(sW / 2 + basePadding, sH, 0);
            var c2 = new Point3d(sW / 2 + basePadding, r, 0);
            var c3 = new Point3d(sW / 2 + basePadding + 2 * r, -r, 0);
            var c4 = new Point3d(-sW / 2 - basePadding - 2 * r, -r, 0);
            var c5 = new Point3d(-sW / 2 - basePadding, r, 0);
            var c6 = new Point3d(-sW / 2 - basePadding, sH, 0);
            var c7 = new Point3d(-sW / 2, sH, 0) + new Point3d(-basePadding / Math.Sqrt(2), basePadding / Math.Sqrt(2), 0);
            var c8 = new Point3d(-sW / 2, sH + basePadding, 0);
            var c9 = new Point3d(sW / 2, sH + basePadding, 0);
            var c10 = new Point3d(sW / 2, sH, 0) + new Point3d(basePadding / Math.Sqrt(2), basePadding / Math.Sqrt(2), 0);

            var jointCrvs = Curve.JoinCurves(new Curve[4] {new Polyline(new Point3d[6] {c1,c2,c3,c4,c5,c6}).ToNurbsCurve(),
                                                           new Arc(c6,c7,c8).ToNurbsCurve(),
                                                           new Line(c8,c9).ToNurbsCurve(),
                                                           new Arc(c9,c10,c1).ToNurbsCurve()},0.1);
            return jointCrvs;
        }

        /// <summary>
        /// Type7 follows the bar's right side: the right edge runs down x = w/2 to y = 8, slants to
        /// (w/2 + 16, -8), the bottom runs back to x = w/2 - 30, and the left edge rises to y = h,
        /// closed by a half circle of radius 15 centered at (w/2 - 15, h). Trace with w 10, h 100:
        /// c1 (5,100), c3 (21,-8), c4 (-25,-8), c5 (-25,100), peak c6 (-10,115).
        /// </summary>
        private static Curve[] drawFBCutoutCSType7(double sW, double sH)
        {
            var r = 8;
            double basePadding = 15;
            var c1 = new Point3d(sW / 2, sH, 0);
            var c2 = new Point3d(sW / 2, r, 0);
            var c3 = new Point3d(sW / 2 + 2 * r, -r, 0);
            var c4 = new Point3d(sW / 2 - 2 * basePadding, -r, 0);
            var c5 = new Point3d(sW / 2 - 2 * basePadding, sH, 0);
            var c6 = new Point3d(sW / 2 - basePadding, sH + basePadding, 0);
            var jointCrvs = Curve.JoinCurves(new Curve[2] {new Polyline(new Point3d[5] {c1,c2,c3,c4,c5}).ToNurbsCurve(),
                                                           new Arc(c5,c6,c1).ToNurbsCurve()},0.1);
            return jointCrvs;
        }

        /// <summary>
        /// Collar type 2: sides at ±(w/2 + 30) from y = -3 to h, quarter arcs of radius 30 around
        /// the bar's top corners (±w/2, h), and a top line at h + 30. Trace with w 10, h 100:
        /// (-35,-3), (-35,100), arc through (-26.21,121.21) to (-5,130), line to (5,130), arc to
        /// (35,100), down to (35,-3).
        /// </summary>
        private static Curve[] DrawFlatBarCollarCutoutCrossSectionType2(double stiffenerW,double stiffenerH)
        {
            var a1 = new Point3d(-stiffenerW/2 - 30, -3,0);
            var a2 = new Point3d(-stiffenerW / 2 - 30, stiffenerH, 0);
            var a3 = new Point3d(-stiffenerW/2 , stiffenerH, 0) + new Point3d(-30 / Math.Sqrt(2), 30 / Math.Sqrt(2), 0);
            var a4 = new Point3d(-stiffenerW / 2, stiffenerH+30, 0);
            var a5 = new Point3d(stiffenerW / 2, stiffenerH + 30, 0);
            var a6 = new Point3d(stiffenerW / 2, stiffenerH, 0) + new Point3d(30 / Math.Sqrt(2), 30 / Math.Sqrt(2), 0);
            var a7 = new Point3d(stiffenerW / 2 + 30, stiffenerH, 0);
            var a8 = new Point3d(stiffenerW / 2 + 30, -3, 0);

            var joinedcurves = Curve.JoinCurves(new Curve[4] { new Polyline(new Point3d[4] {a7,a8,a1,a2}).ToNurbsCurve(),
                                                                    new Arc(a2,a3,a4).ToNurbsCurve(),
                                                                    new Line(a4,a5).ToNurbsCurve(),
                                                                     new Arc(a5,a6,a7).ToNurbsCurve()},0.1);
            return joinedcurves;
        }

        /// <summary>
        /// Type5: the left side keeps close to the bar with a radius-20 relief at the base and a
        /// rounded bulge near the top, the right side stands at x = 30 - w/2 from y = -20 to h + 5,
        /// and the top line is at h + 20. Trace with w 10, h 100: b1 (-25,0), b3 (-5,20), b4
        /// (-5,90), b5 (-20,105), b6 (-5,120), b7 (10,120), b9 (25,105), b10 (25,-20), b11
        /// (-25,-20).
        /// </summary>
        private static Curve[] drawFBCutoutCSType5(double w, double h)
        {
            var r1 = 30;
            var plateType = 20;
            var cutoutR = 10;

            var corner1_1 = 20;
            var corner1_2 = 15;
            var corner2 = 20;
            var b1 = new Point3d(-w / 2 - corner1_1, 0, 0);
            var b2 = new Point3d(-w / 2, 0, 0) + new Point3d(-corner1_1 / Math.Sqrt(2), corner1_1 / Math.Sqrt(2), 0);
            var b3 = new Point3d(-w / 2, corner1_1, 0);
            var b4 = new Point3d(-w / 2, h - cutoutR, 0);
            var b5 = new Point3d(-w / 2 - corner1_2, h - cutoutR + corner1_2, 0);
            var b6 = new Point3d(-w / 2, h + plateType, 0);
            var b7 = new Point3d(r1 - w / 2 - corner1_2, h + plateType, 0);
            var b8 = new Point3d(r1 - w / 2 - corner1_2, h + plateType - corner1_2, 0) + new Point3d(corner1_2 / Math.Sqrt(2), corner1_2 / Math.Sqrt(2), 0);
            var b9 = new Point3d(r1 - w / 2, h + plateType - corner1_2, 0);
            var b10 = new Point3d(r1 - w / 2, -corner2, 0);
            var b11 = new Point3d(-w / 2 - corner1_1, -corner2, 0);

            List<Curve> boundaryCrvList = new List<Curve>();
            boundaryCrvList.Add(new Polyline(new Point3d[4] { b9,b10,b11,b1}).ToNurbsCurve());
            boundaryCrvList.Add(new Arc(b1,b2,b3).ToNurbsCurve());
            boundaryCrvList.Add(new Line(b3,b4).ToNurbsCurve());
            boundaryCrvList.Add(new Arc(b4,b5,b6).ToNurbsCurve());
            boundaryCrvList.Add(new Line(b6,b7).ToNurbsCurve());
            boundaryCrvList.Add(new Arc(b7,b8,b9).ToNurbsCurve());

            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }

        /// <summary>
        /// Type4 yields the same points as drawFBCutoutCSTypeD with r1 = 20 and r2 = 2: radius-20
        /// reliefs at the base on both sides, side lines at ±(w/2 + 2), radius-2 top corners up to
        /// a top line at h + 2, and a bottom line at y = -20.
        /// </summary>
        private static Curve[] drawFBCutoutCSType4(double w,double h)
        {
            var b1 = new Point3d(-22 - w / 2, 0, 0);
            var b2 = new Point3d(-2 - w / 2, 0, 0) + new Point3d(-20 / Math.Sqrt(2), 20 / Math.Sqrt(2), 0);
            var b3 = new Point3d(-2 - w / 2, 20, 0);
            var b6 = new Point3d(-22 - w / 2, 0, 0);
            var b7 = new Point3d(-2 - w / 2, 0, 0) + new Point3d(-20 / Math.Sqrt(2), -20 / Math.Sqrt(2), 0);
            var b11 = new Point3d(-2 - w / 2, -20, 0);


            var b12 = new Point3d(-2 - w / 2, h, 0);
            var b13 = new Point3d(-w / 2, h, 0) + new Point3d(-2 / Math.Sqrt(2), 2 / Math.Sqrt(2), 0);
            var b14 = new Point3d(-w / 2, h + 2, 0);

            var b15 = new Point3d(w / 2, h + 2, 0);
            var b20 = new Point3d(w / 2, h, 0) + new Point3d(2 / Math.Sqrt(2), 2 / Math.Sqrt(2), 0);
            var b16 = new Point3d(2 + w / 2, h, 0);

            var b17 = new Point3d(2 + w / 2, 20, 0);
            var b18 = new Point3d(2 + w / 2, 0, 0) + new Point3d(20 / Math.Sqrt(2), 20 / Math.Sqrt(2), 0);
            var b21 = new Point3d(22 + w / 2, 0, 0);

            var b19 = new Point3d(2 + w / 2, -20, 0);
            var b22 = new Point3d(2 + w / 2, 0, 0) + new Point3d(20 / Math.Sqrt(2), -20 / Math.Sqrt(2), 0);
            var b23 = new Point3d(22 + w / 2, 0, 0);

            List<Curve> boundaryCrvList = new List<Curve>(10) {
            new Line(b11,b19).ToNurbsCurve(), new Arc(b1,b2,b3).ToNurbsCurve(),
            new Arc(b6,b7,b11).ToNurbsCurve(), new Line(b3,b12).ToNurbsCurve(),
            new Arc(b12,b13,b14).ToNurbsCurve(), new Line(b14,b15).ToNurbsCurve(),
            new Arc(b15,b20,b16).ToNurbsCurve(), new Line(b16,b17).ToNurbsCurve(),
            new Arc(b17,b18,b21).ToNurbsCurve(), new Arc(b19,b22,b23).ToNurbsCurve()
            };


            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }

        //DrawFlatBarCollarType1
        private static Curve[] DrawFlatBarCollarCutoutCrossSectionType1(double stiffenerW, double stiffenerH)
        {
            // Collar type 1 is the type 2 shape with 10 in place of 30: sides at ±(w/2 + 10) from
            // y = -3, quarter arcs of radius 10 around (±w/2, h), top line at h + 10. With w 10
            // and h 100 the sides are at x = ±15 and the top at y = 110.
            var a1 = new Point3d(-stiffenerW / 2 - 10 , -3, 0);
            var a2 = new Point3d(-stiffenerW / 2 - 10, stiffenerH, 0);
            var a3 = new Point3d(-stiffenerW / 2, stiffenerH, 0) + new Point3d(-10 / Math.Sqrt(2), 10 / Math.Sqrt(2), 0);
            var a4 = new Point3d(-stiffenerW / 2, stiffenerH + 10, 0);
            var a5 = new Point3d(stiffenerW / 2, stiffenerH + 10, 0);
            var a6 = new Point3d(stiffenerW / 2, stiffenerH, 0) + new Point3d(10 / Math.Sqrt(2), 10 / Math.Sqrt(2), 0);
            var a7 = new Point3d(stiffenerW / 2 + 10, stiffenerH, 0);
            var a8 = new Point3d(stiffenerW / 2 + 10, -3, 0);

            var joinedcurves = Curve.JoinCurves(new Curve[4] { new Polyline(new Point3d[4] {a7,a8,a1,a2}).ToNurbsCurve(),
                                                                    new Arc(a2,a3,a4).ToNurbsCurve(),
                                                                    new Line(a4,a5).ToNurbsCurve(),
                                                                     new Arc(a5,a6,a7).ToNurbsCurve()},0.1);
            return joinedcurves;
        }

        //FlatBarCutoutType2
        private static Curve[] drawFBCutoutCSType2(double stiffenerW, double stiffenerH)
        {
            // Type2: R1 is 20, or 35 when the bar is taller than 60. Two quarter arcs of radius R1
            // around (±(w/2 + 2), 0) form a half-circle relief on each side, the bottom line joins
            // them at y = -R1, and the top corners bulge as half circles of radius 10 around
            // (±(w/2 + 2), h) to a top line at h + 10. Trace with w 10, h 100: R1 35, sides x = ±7
            // from y 35 to 90, reliefs reaching (±42,0), bottom y = -35, top y = 110.
            var R1 = 20;
            double basePadding = 2;
            double weldX = stiffenerW / 2;
            double offsetLength = 10;
            double offsetR = 20;
            if (stiffenerH > 60) R1 = 35;
            var b15 = new Point3d(weldX + basePadding + R1, 0, 0);
            var b16 = new Point3d(weldX + basePadding, 0, 0) + new Point3d(R1 / Math.Sqrt(2), R1 / Math.Sqrt(2), 0);
            var b17 = new Point3d(weldX + basePadding, R1, 0);
            var b18 = new Point3d(weldX + basePadding + R1, 0, 0);
            var b19 = new Point3d(weldX + basePadding, 0, 0) + new Point3d(R1 / Math.Sqrt(2), -R1 / Math.Sqrt(2), 0);
            var b20 = new Point3d(weldX + basePadding, -R1, 0);
            var b21 = new Point3d(weldX + basePadding, stiffenerH - offsetLength, 0);
            var b22 = new Point3d(weldX + basePadding + offsetLength, stiffenerH, 0);
            var b23 = new Point3d(weldX + basePadding, stiffenerH + offsetLength, 0);

            var b24 = new Point3d(-weldX - basePadding, stiffenerH + offsetLength, 0);
            var b25 = new Point3d(-weldX - basePadding - offsetLength, stiffenerH, 0);
            var b26 = new Point3d(-weldX - basePadding, stiffenerH - offsetLength, 0);

            var b27 = new Point3d(-weldX - basePadding, R1, 0);
            var b28 = new Point3d(-weldX - basePadding, 0, 0) + new Point3d(-R1 / Math.Sqrt(2), R1 / Math.Sqrt(2), 0);
            var b29 = new Point3d(-weldX - basePadding - R1, 0, 0);
            var b30 = new Point3d(-weldX - basePadding, -R1, 0);
            var b31 = new Point3d(-weldX - basePadding, 0, 0) + new Point3d(-R1 / Math.Sqrt(2), -R1 / Math.Sqrt(2), 0);
            var b32 = new Point3d(-weldX - basePadding- R1, 0, 0);
            var joinedcurves = Curve.JoinCurves(new Curve[10] { new Line(b20,b30).ToNurbsCurve(), new Arc(b18,b19,b20).ToNurbsCurve(),
                                                                new Arc(b15,b16,b17).ToNurbsCurve(),
                                                                new Line(b17,b21).ToNurbsCurve(),
                                                                new Arc(b21,b22,b23).ToNurbsCurve(),
                                                                new Line(b23,b24).ToNurbsCurve(),
                                                                new Arc(b24,b25,b26).ToNurbsCurve(),
                                                                new Line(b26,b27).ToNurbsCurve(),
                                                                new Arc(b27,b28,b29).ToNurbsCurve(),
                                                                new Arc(b30,b31,b32).ToNurbsCurve()},0.1);
            return joinedcurves;
        }

        /// <summary>
        /// Type6 is the Type2 shape with R1 fixed at 15 and a side gap of 1. Trace with w 10, h
        /// 100: sides at x = ±6 from y 15 to 90, reliefs reaching (±21,0), bottom at y = -15, top
        /// line at y = 110.
        /// </summary>
        private static Curve[] drawFBCutoutCSType6(double stiffenerW, double stiffenerH)
        {
            var R1 = 15;
            double basePadding = 1;
            double weldX = stiffenerW / 2;
            double offsetLength = 10;
            double offsetR = 20;
            var b15 = new Point3d(weldX + basePadding + R1, 0, 0);
            var b16 = new Point3d(weldX + basePadding, 0, 0) + new Point3d(R1 / Math.Sqrt(2), R1 / Math.Sqrt(2), 0);
            var b17 = new Point3d(weldX + basePadding, R1, 0);
            var b18 = new Point3d(weldX + basePadding + R1, 0, 0);
            var b19 = new Point3d(weldX + basePadding, 0, 0) + new Point3d(R1 / Math.Sqrt(2), -R1 / Math.Sqrt(2), 0);
            var b20 = new Point3d(weldX + basePadding, -R1, 0);
            var b21 = new Point3d(weldX + basePadding, stiffenerH - offsetLength, 0);
            var b22 = new Point3d(weldX + basePadding + offsetLength, stiffenerH, 0);
            var b23 = new Point3d(weldX + basePadding, stiffenerH + offsetLength, 0);

            var b24 = new Point3d(-weldX - basePadding, stiffenerH + offsetLength, 0);
            var b25 = new Point3d(-weldX - basePadding - offsetLength, stiffenerH, 0);
            var b26 = new Point3d(-weldX - basePadding, stiffenerH - offsetLength, 0);

            var b27 = new Point3d(-weldX - basePadding, R1, 0);
            var b28 = new Point3d(-weldX - basePadding, 0, 0) + new Point3d(-R1 / Math.Sqrt(2), R1 / Math.Sqrt(2), 0);
            var b29 = new Point3d(-weldX - basePadding - R1, 0, 0);
            var b30 = new Point3d(-weldX - basePadding, -R1, 0);
            var b31 = new Point3d(-weldX - basePadding, 0, 0) + new Point3d(-R1 / Math.Sqrt(2), -R1 / Math.Sqrt(2), 0);
            var b32 = new Point3d(-weldX - basePadding- R1, 0, 0);
            var joinedcurves = Curve.JoinCurves(new Curve[10] { new Line(b20,b30).ToNurbsCurve(), new Arc(b18,b19,b20).ToNurbsCurve(),
                                                                new Arc(b15,b16,b17).ToNurbsCurve(),
                                                                new Line(b17,b21).ToNurbsCurve(),
                                                                new Arc(b21,b22,b23).ToNurbsCurve(),
                                                                new Line(b23,b24).ToNurbsCurve(),
                                                                new Arc(b24,b25,b26).ToNurbsCurve(),
                                                                new Line(b26,b27).ToNurbsCurve(),
                                                                new Arc(b27,b28,b29).ToNurbsCurve(),
                                                                new Arc(b30,b31,b32).ToNurbsCurve()},0.1);
            return joinedcurves;
        }

        /// <summary>
        /// Type3: slanted lower sides and straight upper sides 2 off the bar, with half-circle
        /// bulges of radius 10 at the top. Trace with w 10, h 100: a1 (-30,-15), a2 (-7,10), a3
        /// (-7,90), arc through (-17,100) to (-7,110); mirrored on the right, a top line at y = 110
        /// and a bottom line from (-30,-15) to (30,-15).
        /// </summary>
        private static Curve[] drawFBCutoutCSType3(double stiffenerW, double stiffenerH)
        {
            var a1 = new Point3d(-(stiffenerW / 2 + 25), -15, 0);
            var a2 = new Point3d(-(stiffenerW / 2 + 2), 10, 0);
            var a3 = new Point3d(-(stiffenerW / 2 + 2), stiffenerH - 10, 0);

            var a4 = new Point3d(stiffenerW / 2 + 25, -15, 0);
            var a5 = new Point3d(stiffenerW / 2 + 2, 10, 0);
            var a6 = new Point3d(stiffenerW / 2 + 2, stiffenerH - 10, 0);

            var arc1 = new Arc(a3, a3 + new Point3d(-10, 10, 0), a3 + new Point3d(0, 20, 0));
            var arc2 = new Arc(a6, a6 + new Point3d(10, 10, 0), a6 + new Point3d(0, 20, 0));

            var l1 = new Line(a1, a4);
            var l2 = new Line(arc1.EndPoint, arc2.EndPoint);

            var poly1 = new Polyline(new Point3d[3] { a1, a2, a3 });
            var poly2 = new Polyline(new Point3d[3] { a4, a5, a6 });

            List<Curve> boundaryCrvList = new List<Curve>();
            boundaryCrvList.Add(poly1.ToNurbsCurve());
            boundaryCrvList.Add(poly2.ToNurbsCurve());
            boundaryCrvList.Add(arc1.ToNurbsCurve());
            boundaryCrvList.Add(arc2.ToNurbsCurve());
            boundaryCrvList.Add(l2.ToNurbsCurve());
            boundaryCrvList.Add(l1.ToNurbsCurve());

            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }

        /// <summary>
        /// Type1, the fallback: slanted lower sides, straight sides 1 off the bar, and small inward
        /// quarter arcs of radius 3 at the top. Arc(start, Vector3d.YAxis, end) leaves a3 heading
        /// up and turns toward the bar, ending at a3 + (3, 3). Trace with w 10, h 100: a1
        /// (-30,-19), a2 (-6,6), a3 (-6,100), arc1 end (-3,103); the top line runs from (-3,103) to
        /// (3,103).
        /// </summary>
        private static Curve[] drawFBCutoutCSType1(double stiffenerW, double stiffenerH)
        {
            var a1 = new Point3d(-(stiffenerW / 2 + 25), -19, 0);
            var a2 = new Point3d(-(stiffenerW / 2 + 1), 6, 0);
            var a3 = new Point3d(-(stiffenerW / 2 + 1), stiffenerH, 0);

            var a4 = new Point3d(stiffenerW / 2 + 25, -19, 0);
            var a5 = new Point3d(stiffenerW / 2 + 1, 6, 0);
            var a6 = new Point3d(stiffenerW / 2 + 1, stiffenerH, 0);

            var arc1 = new Arc(a3, Vector3d.YAxis, a3 + new Point3d(3, 3, 0));
            var arc2 = new Arc(a6, Vector3d.YAxis, a6 + new Point3d(-3, 3, 0));

            var l1 = new Line(a1, a4);
            var l2 = new Line(arc1.EndPoint, arc2.EndPoint);

            var poly1 = new Polyline(new Point3d[3] { a1, a2, a3 });
            var poly2 = new Polyline(new Point3d[3] { a4, a5, a6 });

            List<Curve> boundaryCrvList = new List<Curve>();
            boundaryCrvList.Add(poly1.ToNurbsCurve());
            boundaryCrvList.Add(poly2.ToNurbsCurve());
            boundaryCrvList.Add(arc1.ToNurbsCurve());
            boundaryCrvList.Add(arc2.ToNurbsCurve());
            boundaryCrvList.Add(l2.ToNurbsCurve());
            boundaryCrvList.Add(l1.ToNurbsCurve());

            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }
        #endregion

        #region HP
        /// <summary>
        /// Unlike the flat-bar chooser, HP outlines match cutoutType exactly through switch, so
        /// only "Type1", "Type2" and "Type3" select those shapes and any other value draws Type1;
        /// collars draw one fixed shape whatever cutoutType holds.
        /// </summary>
        public static Curve[] DrawHPCutoutCrossSection(double stiffenerW, double stiffenerH,bool isCollar,string cutoutType)
        {
            if (isCollar) return DrawHPCollarCutoutCrossSection(stiffenerW, stiffenerH);
            else
            {
                switch (cutoutType)
                {
                    case "Type1": return drawHPCutoutCSType1(stiffenerW,stiffenerH);
                    case "Type2": return drawHPCutoutCSType2(stiffenerW, stiffenerH);
                    case "Type3": return drawHPCutoutCSType3(stiffenerW, stiffenerH);
                    default: return drawHPCutoutCSType1(stiffenerW, stiffenerH);//First Cutout Type will be default method                
                }
            }
        }

        /// <summary>
        /// Needs the profile's hpC value from the library record HP-&lt;w&gt;x&lt;h&gt; after
        /// rounding, and returns null with a message when no record exists. The outline has a
        /// chamfered left base, a half-circle bulge at the left top corner, a top edge at h + 2,
        /// and on the right a short arc of a radius-15 circle around (C + 1, h - 13) followed by a
        /// tangent line down to y = 0 and a 3 deep step below it.
        /// </summary>
        private static Curve[] drawHPCutoutCSType3(double sW,double sH)
        {
            // Rounding makes the interpolated name match library names: 199.6 by 10.2 becomes
            // HP-200x10.
            sW = (int)Math.Round(sW);
            sH = (int)Math.Round(sH);
            ProfileTypes selectedProfile = repoProfileType.GetRecordByName($"HP-{sW}x{sH}");
            if(selectedProfile == null)
            {
                csLogger.showMB("Failed to find the profile type '" + $"HP-{sW}x{sH}" + "' in the database!");
                return null;
            }
            var C = selectedProfile.hpC.Value;
            var cutR2 = 3;
            var p1 = new Point3d(-5 - sW / 2, -cutR2, 0);
            var p2 = new Point3d(-5 - sW / 2, 0, 0);
            var p3 = new Point3d(-sW / 2, 5, 0);
            var p4 = new Point3d(-sW / 2, sH - 10, 0);
            var p5 = new Point3d(-sW / 2 - 10, sH, 0);
            var p6 = new Point3d(-sW / 2, sH + 10, 0);

            var sHeightLine = new Line(new Point3d(-sW / 2, sH+2, 0), new Point3d(100, sH+2, 0)).ToNurbsCurve();

            var sBottomArc = new Circle(Plane.WorldXY, new Point3d(-sW / 2, sH, 0), 10).ToNurbsCurve();
            var sBottomP1 = new Point3d(-sW / 2, sH, 0) + new Point3d(10 / Math.Sqrt(2), 10 / Math.Sqrt(2), 0);
            // sBottomP3 is where the radius-10 circle around the bar's top-left corner crosses y =
            // h + 2, at x = -w/2 + √96, about -w/2 + 9.80, since the line starts at x = -w/2.
            var sBottomP3 = Rhino.Geometry.Intersect.Intersection.CurveCurve(sHeightLine, sBottomArc, 0.1, 0.1)[0].PointA;

            var arc1 = new Circle(Plane.WorldXY, new Point3d(C + 1, sH - 13, 0), 15).ToNurbsCurve();
            // The line at y = h + 2 lies 15 above arc1's center at y = h - 13, so it touches arc1
            // only at its top point (C + 1, h + 2), and p7 is that point.
            var p7 = Rhino.Geometry.Intersect.Intersection.CurveCurve(sHeightLine, arc1, 0.1, 0.1)[0].PointA;

            var arc2 = new Line(new Point3d(C + 16, sH + 2, 0), new Point3d(C + 16, 0, 0)).ToNurbsCurve();
            // The vertical line at x = C + 16 is tangent to arc1 at its right point, 15 from the
            // center; rotating it 5° about the center keeps it tangent, so its intersection with
            // arc1 is the new tangent point.
            arc2.Transform(Transform.Rotation(5 * Math.PI / 180, Vector3d.ZAxis, new Point3d(C + 1, sH - 13, 0)));
            var tangentIntersects = Rhino.Geometry.Intersect.Intersection.CurveCurve(arc1, arc2, 0.1, 0.1);
            var tangentIntersecPoint = tangentIntersects[0].PointA;
            var newLine = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
            var newLineCont = new Line(tangentIntersecPoint, arc2.PointAtEnd);
            // LineLine intersects the tangent line's extension with the x axis; kB is the
            // parameter on newLineCont, so newLinePnt is where the tangent line reaches y = 0.
            Rhino.Geometry.Intersect.Intersection.LineLine(newLine, newLineCont, out var hB, out var kB);
            var newLinePnt = newLineCont.PointAt(kB);
            var tangentLine = new Line(tangentIntersecPoint, newLinePnt).ToNurbsCurve();


            double t1, t2;
            arc1.ClosestPoint(new Point3d(C + 1, sH + 2, 0), out t1);
            arc1.ClosestPoint(tangentIntersecPoint, out t2);
            // Splitting the circle at its top point and at the tangent point gives two pieces; the
            // shorter one is the arc between them that the outline keeps.
            var connArcs = arc1.Split(new double[] { t1, t2 });
            var arcToKeep = connArcs[0];
            if (connArcs[0].GetLength() > connArcs[1].GetLength()) arcToKeep = connArcs[1];
            var resArcPnt = newLinePnt + new Point3d(0, -cutR2, 0);

            // Polyline from newLinePnt down 3 to resArcPnt, along y = -3 to p1, then up the
            // chamfered left base through p2 and p3 to p4 at h - 10.
            var polyline = new Polyline(new Point3d[6] {newLinePnt,resArcPnt,p1,p2,p3,p4});
            var line = new Line(sBottomP3, p7).ToNurbsCurve();
            var joinedcurves = Curve.JoinCurves(new Curve[6] {polyline.ToNurbsCurve(),
                                                              new Arc(p4,p5,p6).ToNurbsCurve(),
                                                              new Arc(p6,sBottomP1,sBottomP3).ToNurbsCurve(),
                                                              line,
                                                              arcToKeep,
                                                              tangentLine},0.1);
            return joinedcurves;
        }

        /// <summary>
        /// Fixed-size HP outline with a radius-25 relief at the left base, a half-circle bulge of
        /// radius 20 at the left top corner, a top line at h + 20, a radius-20 round over to the
        /// right side at w/2 + 30, and a bottom at y = -3. Trace with w 10, h 100: p2 (-30,0), p6
        /// (-5,25), p7 (-5,80), p8 (-25,100), p9 (-5,120), p10 (15,120), p11 (35,100), p12 (35,0),
        /// p3 (35,-3), p1 (-30,-3).
        /// </summary>
        private static Curve[] drawHPCutoutCSType2(double sW, double sH)
        {
            var offsetARC = 3;
            var p1 = new Point3d(-25 - sW / 2, -offsetARC, 0);
            var p2 = new Point3d(-25 - sW / 2, 0, 0);
            var p5 = new Point3d(-sW / 2, 0, 0) + new Point3d(-25 / Math.Sqrt(2), 25 / Math.Sqrt(2), 0);
            var p6 = new Point3d(-sW / 2, 25, 0);
            var p7 = new Point3d(-sW / 2, sH - 20, 0);
            var p8 = new Point3d(-sW / 2 - 20, sH, 0);
            var p9 = new Point3d(-sW / 2, sH + 20, 0);
            var p10 = new Point3d(sW / 2 + 10, sH + 20, 0);
            var p13 = new Point3d(sW / 2 + 10, sH, 0) + new Point3d(20 / Math.Sqrt(2), 20 / Math.Sqrt(2), 0);
            var p11 = new Point3d(sW / 2 + 30, sH, 0);
            var p12 = new Point3d(sW / 2 + 30, 0, 0);
            var p3 = new Point3d(sW / 2 + 30, -offsetARC, 0);
            var joinedcurves = Curve.JoinCurves(new Curve[6] {new Polyline(new Point3d[5] {p11,p12,p3,p1,p2}).ToNurbsCurve(),
                                                              new Arc(p2,p5,p6).ToNurbsCurve(),
                                                              new Line(p6,p7).ToNurbsCurve(),
                                                              new Arc(p7,p8,p9).ToNurbsCurve(),
                                                              new Line(p9,p10).ToNurbsCurve(),
                                                              new Arc(p10,p13,p11).ToNurbsCurve()},0.1);
            return joinedcurves;
        }

        /// <summary>
        /// Like Type3 on the right, a radius-15 arc around (C + 1, h - 13) and a tangent line
        /// rotated 5° down to y = 0, but with a radius-25 relief at the left base, a straight left
        /// side up to the top line at h + 2, and a bottom 20 below y = 0 joining vertical drops
        /// from both ends. Returns null with a message when HP-&lt;w&gt;x&lt;h&gt; is not in the
        /// library.
        /// </summary>
        private static Curve[] drawHPCutoutCSType1(double stiffenerW, double stiffenerH)
        {
            var doc = RhinoDoc.ActiveDoc;
            var joinTol = 0.1;
            stiffenerW = (int)Math.Round(stiffenerW);
            stiffenerH = (int)Math.Round(stiffenerH);
            ProfileTypes selectedProfile = repoProfileType.GetRecordByName($"HP-{stiffenerW}x{stiffenerH}");
            if (selectedProfile == null)
            {
                csLogger.showMB("Failed to find the profile type '" +$"HP-{stiffenerW}x{stiffenerH}" + "' in the database!");
                return null;
            }
            var C = selectedProfile.hpC.Value;
            // 17.68 is close to 25/√2, so the middle point lies on the radius-25 circle around
            // (-w/2, 0) and the arc is a quarter arc from (-w/2 - 25, 0) to (-w/2, 25).
            var a1 = new Arc(new Point3d(-25 - stiffenerW / 2, 0, 0), new Point3d(-17.68 - stiffenerW / 2, 17.68, 0), new Point3d(-stiffenerW / 2, 25, 0));
            var a2 = new Line(new Point3d(-stiffenerW / 2, 25, 0), new Point3d(-stiffenerW / 2, stiffenerH + 2, 0)).ToNurbsCurve();

            // a3 ends at (C + 1, h + 2), the top of arc1, which is where the kept arc piece
            // begins.
            var a3 = new Line(new Point3d(-stiffenerW / 2, stiffenerH + 2, 0), new Point3d(C + 1, stiffenerH + 2, 0)).ToNurbsCurve();

            var arc1 = new Circle(Plane.WorldXY, new Point3d(C + 1, stiffenerH - 13, 0), 15);
            var cArc1 = arc1.ToNurbsCurve();

            //Cutting start Point
            var arc2 = new Line(new Point3d(C + 16, stiffenerH + 2, 0), new Point3d(C + 16, 0, 0)).ToNurbsCurve();
            arc2.Transform(Transform.Rotation(5 * Math.PI / 180, Vector3d.ZAxis, arc1.Center));
            var tangentIntersects = Rhino.Geometry.Intersect.Intersection.CurveCurve(cArc1, arc2, joinTol, joinTol);
            var tangentIntersecPoint = tangentIntersects[0].PointA;

            //Extending Line from X Axis to line end
            var newLine = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
            var newLineCont = new Line(tangentIntersecPoint, arc2.PointAtEnd);
            Rhino.Geometry.Intersect.Intersection.LineLine(newLine, newLineCont, out var hB, out var kB);
            var newLinePnt = newLineCont.PointAt(kB);


            var tangentLine = new Line(tangentIntersecPoint, newLinePnt).ToNurbsCurve();

            double t1, t2;
            cArc1.ClosestPoint(new Point3d(C + 1, stiffenerH + 2, 0), out t1);
            cArc1.ClosestPoint(tangentIntersecPoint, out t2);


            //Splitting arc from two points and extend the curve we want
            var connArcs = cArc1.Split(new double[] { t1, t2 });
            var arcToKeep = connArcs[0];
            if (connArcs[0].GetLength() > connArcs[1].GetLength()) arcToKeep = connArcs[1];

            // vertLine1 and vertLine2 drop 20 from the tangent line's foot and from the relief's
            // start, and vertLine3 joins their lower ends to close the outline.
            var vertLine1 = new Line(newLinePnt, newLinePnt + new Point3d(0, -20, 0)).ToNurbsCurve();
            var vertLine2 = new Line(a1.StartPoint, a1.StartPoint + new Point3d(0, -20, 0)).ToNurbsCurve();
            var vertLine3 = new Line(vertLine1.PointAtEnd, vertLine2.PointAtEnd).ToNurbsCurve();
            var joinedCrvs = Curve.JoinCurves(new Curve[8] { a1.ToNurbsCurve(), a2, a3, arcToKeep, tangentLine, vertLine1, vertLine3, vertLine2 },joinTol);

            return joinedCrvs;
        }
        #endregion

        /// <summary>
        /// HP collar: sides at -w/2 - 30 and w/2 + 44 from y = -5 up to h - 2, rounded inward by
        /// quarter arcs of radius 32 to a top line at h + 30. Trace with w 10, h 100: left side x =
        /// -35 up to (-35,98), arc to (-3,130), top line to (17,130), arc down to (49,98), right
        /// side down to (49,-5).
        /// </summary>
        private static Curve[] DrawHPCollarCutoutCrossSection(double stiffenerW,double stiffenerH)
        {
            double basePaddingLeft = 30;
            double basePaddingRight = 44;
            double arcRadius = 30;
            double realArcRadius = 32;
            double realBendRadius = realArcRadius - arcRadius;
            var pts = new Point3d[4];
            pts[0] = new Point3d(-(stiffenerW / 2) - basePaddingLeft, stiffenerH - realBendRadius, 0);
            pts[1] = new Point3d(-(stiffenerW / 2) - basePaddingLeft, -5, 0);
            pts[2] = new Point3d(stiffenerW / 2 + basePaddingRight, -5, 0);
            pts[3] = new Point3d(stiffenerW / 2 + basePaddingRight, stiffenerH - realBendRadius, 0);
            var poly = new Polyline(pts).ToNurbsCurve();
            var arc1 = new Arc(new Point3d(-(stiffenerW / 2) - basePaddingLeft, stiffenerH - realBendRadius, 0),
                               new Point3d(-(stiffenerW / 2) - basePaddingLeft + realArcRadius, stiffenerH - realBendRadius, 0) +
                               new Point3d(-realArcRadius / Math.Sqrt(2), realArcRadius / Math.Sqrt(2), 0),
                               new Point3d(-(stiffenerW / 2) - basePaddingLeft + realArcRadius, stiffenerH - realBendRadius + realArcRadius, 0)).ToNurbsCurve();
            var arc2 = new Arc(new Point3d(stiffenerW / 2 + basePaddingRight, stiffenerH - realBendRadius, 0),
                             new Point3d(stiffenerW / 2 + basePaddingRight - realArcRadius, stiffenerH - realBendRadius, 0) +
                             new Point3d(realArcRadius / Math.Sqrt(2), realArcRadius / Math.Sqrt(2), 0),
                             new Point3d(stiffenerW / 2 + basePaddingRight - realArcRadius, stiffenerH - realBendRadius + realArcRadius, 0)).ToNurbsCurve();
            var line = new Line(new Point3d(-(stiffenerW / 2) - basePaddingLeft + realArcRadius, stiffenerH - realBendRadius + realArcRadius, 0),
                             new Point3d(stiffenerW / 2 + basePaddingRight - realArcRadius, stiffenerH - realBendRadius + realArcRadius, 0)).ToNurbsCurve();
            return Curve.JoinCurves(new Curve[4] { poly, arc1, arc2, line }, 0.1);
        }

        #region TBCutout-TYPE1
        /// <summary>
        /// stiffenerHeight is reduced by the flange height, and the width used is the larger of web
        /// and flange widths. Type2 uses a corner radius of 20, Type1 and any other value 3; both
        /// use a base depth of 20.
        /// </summary>
        public static Curve[] DrawTBarCutoutCrossSection(double stiffenerWidth, double stiffenerHeight,double stiffenerW2,double stiffenerH2,bool isCollar,string cutoutType)
        {
            stiffenerHeight -= stiffenerH2;
            double largestW = stiffenerW2 > stiffenerWidth ? stiffenerW2 : stiffenerWidth;
            if (isCollar) drawTBCutoutCSType1(stiffenerHeight, largestW,stiffenerH2);
            switch (cutoutType)
            {
                case "Type1" : return drawTBCutoutCSType1(stiffenerHeight, largestW, stiffenerH2);
                case "Type2" : return drawTBCutoutCSType2(stiffenerHeight, largestW, stiffenerH2);
                default: return drawTBCutoutCSType1(stiffenerHeight, largestW, stiffenerH2);
            }
        }
        //TBType2
        private static Curve[] drawTBCutoutCSType2(double stiffenerHeight, double stiffenerW2, double stiffenerH2)
        {
            var cutoutR = 20;
            var basePadding = 20; //Fixed Value
            return drawTBCutoutCSType(stiffenerHeight, stiffenerW2, stiffenerH2, cutoutR,basePadding);
        }
        //TBType1
        private static Curve[] drawTBCutoutCSType1(double stiffenerHeight, double stiffenerW2, double stiffenerH2)
        {
            var cutoutR = 3;
            var basePadding = 20; //Fixed Value
            return drawTBCutoutCSType(stiffenerHeight,stiffenerW2,stiffenerH2,cutoutR,basePadding);
        }

        /// <summary>
        /// Sides at ±(W/2 + r) from y = -basePadding up to stiffenerHeight + stiffenerH2, which
        /// restores the full height the caller subtracted, then inward quarter arcs of radius r to
        /// a top line r higher. Trace with web 10, height 100, flange 50 by 10, Type1: W 50, r 3,
        /// sides at x = ±28 from y = -20 to 100, arcs to (±25,103), top line at y = 103.
        /// </summary>
        private static Curve[] drawTBCutoutCSType(double stiffenerHeight, double stiffenerW2, double stiffenerH2,double r, double basePadding)
        {
            var a1 = new Point3d(-(stiffenerW2 / 2 + r), stiffenerHeight + stiffenerH2, 0);
            var a2 = new Point3d(-(stiffenerW2 / 2 + r), -basePadding, 0);
            var a3 = new Point3d(stiffenerW2 / 2 + r, -basePadding, 0);
            var a4 = new Point3d(stiffenerW2 / 2 + r, stiffenerHeight + stiffenerH2, 0);

            var arc1 = new Arc(a1, Vector3d.YAxis, a1 + new Point3d(r, r, 0));
            var arc2 = new Arc(a4, Vector3d.YAxis, a4 + new Point3d(-r, r, 0));
            var l1 = new Line(arc1.EndPoint, arc2.EndPoint);

            var poly1 = new Polyline(new Point3d[4] { a1, a2, a3, a4 });

            List<Curve> boundaryCrvList = new List<Curve>();
            boundaryCrvList.Add(poly1.ToNurbsCurve());
            boundaryCrvList.Add(arc1.ToNurbsCurve());
            boundaryCrvList.Add(arc2.ToNurbsCurve());
            boundaryCrvList.Add(l1.ToNurbsCurve());

            var joinedCurves = Curve.JoinCurves(boundaryCrvList, 0.1);
            return joinedCurves;
        }
        #endregion

        #region UNUSED
        /// <summary>
        /// Builds a closed rectangle of width h centered on x = 0, from y = -5 to h + 5; its one
        /// parameter sets both width and height.
        /// </summary>
        private static Curve DrawTBarCollarCutoutCrossSection(double stiffenerHeight)
        {
            var a1 = new Point3d(-(stiffenerHeight/2), -5, 0);
            var a2 = new Point3d(-(stiffenerHeight / 2), stiffenerHeight+5, 0);
            var a3 = new Point3d((stiffenerHeight / 2), stiffenerHeight + 5, 0);
            var a4 = new Point3d((stiffenerHeight / 2), -5, 0);
            var a5 = new Point3d(-(stiffenerHeight / 2), -5, 0);
            var poly = new Polyline(new Point3d[5] { a1, a2, a3, a4, a5 });
            return poly.ToNurbsCurve();
        }
        #endregion

        #region INITIAL CURVES TO WORK
        /// <summary>
        /// Sweeps a stiffener solid and returns it without adding it to the document. The container
        /// is inputBrep when given, else the first solid with PartID _partId, and null is returned
        /// when there is none. The rail is duplicated so the caller's curve stays unchanged, but
        /// trimming reads the static refCrvAxis, startPos and endPos, and setInOutAndMove reads
        /// brepThickness and brepDirectionVec, so those must be set beforehand. Failing to find a
        /// face throws.
        /// </summary>
        public static Brep placeCutoutStiffener(Curve[] crossSectionCurves, Curve sweepLine, string _partId, InOut stiffenerInOut, Throw stiffenerThrow,
                                                double _stiffenerWidth, string orientation, string profileType, Brep inputBrep = null, double facePlateMoveAmount = 0)
        {
            csLogger.log("placing cutout stiffener");
            //SET DEFAULT VALUES
            movedRefIsCloser = "not set";
            stiffenerInoutNumber = 0;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            inOut = stiffenerInOut;
            throwText = stiffenerThrow;
            stiffenerWidth = _stiffenerWidth;
            csLogger.log("Inout : " + inOut.ToString() + " -- Throw : " + throwText.ToString() + " -- Width : " + stiffenerWidth.ToString());
            Brep partBrep = null;
            RhinoObject[] containerPart = null;
            if (inputBrep == null)
            {
                //GETTING BREP FROM CONTAINER PART
                containerPart = doc.Objects.FindByUserString("PartID", _partId, true).Where(r => r.Geometry is Brep && (r.Geometry as Brep).IsSolid).ToArray();
                if (containerPart.Count() == 0)
                {
                    csLogger.err("FAILED TO FIND BUILT ON PART " + _partId + " FOR STIFFENER " + stiffenerId);
                    return null;
                }
                partBrep = containerPart[0].Geometry as Brep;
            }
            else partBrep = inputBrep;

            Curve[] dupcurve = crossSectionCurves.Duplicate();
            Curve sweepLineCurve = sweepLine.DuplicateCurve();

            sweepLineCurve = csStiffenerHandler.getPosFilteredSweepCurve(sweepLineCurve, refCrvAxis, startPos, endPos);

            //COMMANDS
            var sweep = new SweepOneRail();

            var (perpPlanes, closestPts) = csStiffenerHandler.getPerpPlanes(sweepLineCurve);


            partBrep.Flip();//Container partin face'lerini bulabilmesi icin lazim
            Surface brepsurface = null;

            // onPartBrep is set as well because setInOutAndMove reads the static container, not
            // partBrep.
            FormPlaceStiffeners.onPartBrep = partBrep; //setting global brep first time
            onPartBrep = partBrep;
            FormPlaceStiffeners.refCurve = sweepLineCurve;

            //INITIAL VALUES
            brepsurface = csStiffenerHandler.getSweeplineFace(partBrep, ref sweepLineCurve, false);
            if (brepsurface == null)
            {
                csLogger.log("FAILED TO GET BREPFACE OF CONTAINER PART! REF CURVE DOESN'T OVERLAP WITH ANY FACES OF PART!");
                throw new Exception();
            }

            List<Curve> totalCurveList = new List<Curve>();
            int count = 0;
            foreach (Point3d sectionpoint in closestPts)
            {
                var (dupcurveCenter, dupcurveLeft, dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2) = csStiffenerHandler.getInitialCurves(dupcurve, stiffenerWidth.ToMM(), facePlateMoveAmount);
                var (plane, clonePlane) = csStiffenerHandler.getTransformPlanes(brepsurface, sectionpoint, perpPlanes[count],
                                                                          partBrep, orientation, (double)count / (double)(closestPts.Length - 1));

                //TRANSFORM CURVES
                (dupcurveCenter, dupcurveLeft, dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2) = csStiffenerHandler.transformCurves(plane, clonePlane, dupcurveCenter, dupcurveLeft,
                   dupcurveRight, dupcurveCenter2, dupcurveLeft2, dupcurveRight2);

                //SET INOUT AND MOVE||
                var (dupCenter, dupLeft, dupRight, dupPlane) = setInOutAndMove(sectionpoint, plane, clonePlane,
                                                               dupcurveCenter, dupcurveCenter2, dupcurveLeft, dupcurveRight, dupcurveLeft2, dupcurveRight2);

                var (throwResult, resPlane) = getThrowResult(dupCenter, dupLeft, dupRight, throwText, dupPlane, stiffenerWidth.ToMM(), facePlateMoveAmount);
                //KESIT KURVE SET TAMM || END

                //TRANSFORM CURVES||END

                totalCurveList.AddRange(throwResult);
                count = count + 1;
            }

            sweep.AngleToleranceRadians = doc.ModelAngleToleranceRadians;
            sweep.SweepTolerance = 0.1;
            Brep[] pBrep = sweep.PerformSweep(sweepLineCurve, totalCurveList);
            
            pBrep = pBrep.Length == 0 ? csProfileHandler.GetBoxProfileBrep(sweepLineCurve, totalCurveList.Take(2).ToArray()) : pBrep;
            if (pBrep.Count() > 1) pBrep = Brep.JoinBreps(pBrep, 0.1);
            var controledBrep = csStiffenerHandler.controlSweepResults(pBrep, false);
            var sweepedbrep = profileType.StartsWith("BP") ? controledBrep : controledBrep.CapPlanarHoles(0.1);
            // Flips partBrep back, which also restores an inputBrep supplied by the caller, since
            // that same object was flipped above.
            partBrep.Flip();
            csLogger.log("cutout stiffener placed");
            return sweepedbrep;
        }

        /// <summary>
        /// Chooses the section variant for the throw and, for a side variant, where its plane goes.
        /// A reference point far out on the negative axis of the throw is built from the center
        /// section's centroid: z for Up and Down, y for Ps and Stb, x for Fwd and Aft. Callers pass
        /// the static throwText, so the direct read and _throwText agree. Other throw values keep
        /// the center variant and plane.
        /// </summary>
        internal static (Curve[], Plane) getThrowResult(Curve[] centerC, Curve[] leftC, Curve[] rightC, Throw _throwText, Plane resPlane, double width, double facePlateMoveAmount)
        {
            Point3d referenceP = Point3d.Origin;
            Point3d centerPoint = AreaMassProperties.Compute(centerC[0],0.1).Centroid;
            if (throwText == Throw.Up || throwText == Throw.Down) referenceP = new Point3d(centerPoint.X, centerPoint.Y, -100000);
            else if (throwText == Throw.Ps || throwText == Throw.Stb) referenceP = new Point3d(centerPoint.X, -100000, centerPoint.Z);
            else if (throwText == Throw.Fwd || throwText == Throw.Aft) referenceP = new Point3d(-100000, centerPoint.Y, centerPoint.Z);
            Point3d centerPt = centerC[0].PointAtStart;
            Point3d leftPt = leftC[0].PointAtStart;
            Point3d rightPt = rightC[0].PointAtStart;
            // Distances from the start points of the left and right variants' first curves to the
            // reference point decide the side.
            double dl = leftPt.DistanceTo(referenceP);
            double dr = rightPt.DistanceTo(referenceP);
            throwText = _throwText;
            Curve[] resC;
            bool isSide = false;
            // Up, Ps and Fwd take the variant farther from the reference point; Down, Stb and Aft
            // take the nearer one; equal distances keep the center. For Up with the reference at z
            // = -100000, a left start at z 10 and a right start at z 30 give dr > dl, so the right
            // variant is used.
            if (throwText == Throw.Up | throwText == Throw.Ps  | throwText == Throw.Fwd)
            {
                if (dr > dl)
                {
                    resC = rightC;
                    isSide = true;
                }
                else if (dr == dl)
                { 
                    resC = centerC;
                }
                else
                {
                    resC = leftC;
                    isSide = true;
                }
            }
            else if (throwText == Throw.Down | throwText == Throw.Stb | throwText == Throw.Aft)
            {
                if (dr > dl)
                {
                    resC = leftC;
                    isSide = true;
                }
                else if (dr == dl)
                {
                    resC = centerC;
                }
                else
                {
                    resC = rightC;
                    isSide = true;
                }
            }
            else resC = centerC;

            // For a side variant the plane moves along its X axis to facePlateMoveAmount ±
            // width/2. With width 10 and move 0, primary sits at -5 and secondary at +5 along X;
            // Down, Stb and Aft keep the one nearer the reference point, the others the farther
            // one.
            if (isSide)
            {
                var axis = resPlane.XAxis;
                var secondary = new Plane(resPlane);
                var primary = new Plane(resPlane);
                primary.Translate(axis * (facePlateMoveAmount - width / 2));
                secondary.Translate(axis * (facePlateMoveAmount + width / 2));
                if (throwText == Throw.Down | throwText == Throw.Stb | throwText == Throw.Aft)
                    resPlane = referenceP.DistanceTo(primary.Origin) > referenceP.DistanceTo(secondary.Origin) ? secondary : primary;
                else
                    resPlane = referenceP.DistanceTo(primary.Origin) > referenceP.DistanceTo(secondary.Origin) ? primary : secondary;
            }

            return (resC, resPlane);
        }
        /// <summary>
        /// Chooses between the two section sets and planes from transformCurves and may shift the
        /// choice by the container thickness. At the first station, points 20 along each plane's Y
        /// axis go to setInOutThrow with inOut, and the result is cached in stiffenerInoutNumber
        /// for later stations. A result of 1 picks plane and the first set; any other value picks
        /// clonePlane and the second set.
        /// </summary>
        internal static (Curve[] centerC, Curve[] leftC, Curve[] rightC, Plane resPlane) setInOutAndMove(Point3d sectionpoint, Plane plane, Plane clonePlane,
                                                                       Curve[] dupcurveCenter, Curve[] dupcurveCenter2, Curve[] dupcurveLeft,
                                                                       Curve[] dupcurveRight, Curve[] dupcurveLeft2, Curve[] dupcurveRight2)
        {
            Curve[] centerC, leftC, rightC;
            Vector3d centerVec;
            int inoutNumber;
            if (stiffenerInoutNumber != 0) inoutNumber = stiffenerInoutNumber;
            else
            {
                //DIRECTION DETECT || START
                Point3d planeptC = new Point3d(plane.Origin);
                planeptC.Transform(Transform.Translation(plane.YAxis * 20));
                Point3d planeptC2 = new Point3d(clonePlane.Origin);
                planeptC2.Transform(Transform.Translation(clonePlane.YAxis * 20));

                inoutNumber = csStiffenerHandler.setInOutThrow(planeptC, planeptC2, inOut);
                stiffenerInoutNumber = inoutNumber;
                //DIRECTION DETECT || END
            }
            Plane resPlane;
            if (inoutNumber == 1)
            {
                centerC = dupcurveCenter;
                leftC = dupcurveLeft;
                rightC = dupcurveRight;
                centerVec = plane.YAxis;
                resPlane = plane;
            }
            else
            {
                centerC = dupcurveCenter2;
                leftC = dupcurveLeft2;
                rightC = dupcurveRight2;
                centerVec = clonePlane.YAxis;
                resPlane = clonePlane;
            }
            Point3d conPoint = new Point3d(resPlane.Origin);

            // conPoint, 20 along the chosen Y axis, goes with the station point, the static
            // onPartBrep and brepDirectionVec to MovedRefCurveCloser.
            conPoint.Transform(Transform.Translation(resPlane.YAxis * 20));

            bool movedIsCloser = csStiffenerHandler.MovedRefCurveCloser(centerVec, conPoint,
                                                 sectionpoint, onPartBrep, brepDirectionVec);
            movedRefIsCloser = movedIsCloser.ToString();
            // When the moved reference is closer, the three sets and the plane shift by centerVec
            // times brepThickness; with centerVec (0, 0, 1) and thickness 12 they move 12 up in z.
            if (movedIsCloser)
            {
                var moveTransform = Transform.Translation(centerVec * brepThickness * 1);
                centerC.Transform(moveTransform);
                leftC.Transform(moveTransform);
                rightC.Transform(moveTransform);
                resPlane.Transform(moveTransform);
            }
            return (centerC, leftC, rightC, resPlane);
        }

        /// <summary>
        /// Draws a T-bar section from "&lt;web width&gt;x&lt;height&gt;+&lt;flange
        /// width&gt;x&lt;flange height&gt;", parsed with the invariant culture and passed through
        /// ToMM, and stores it in crossSectionCrvs. The web is open at the top, filleted with
        /// radius r into the flange's underside, and the flange box sits on the web. A string
        /// without '+' or with fewer than two numbers around 'x' throws.
        /// </summary>
        public static Curve[] DrawTBar(string profileDims)
        {
            string dims1 = profileDims.Split("+".ToCharArray())[0];
            string dims2 = profileDims.Split("+".ToCharArray())[1]; 
            double stiffenerWidth = double.Parse((dims1.Split("x".ToCharArray())[0]), System.Globalization.CultureInfo.InvariantCulture);
            double stiffenerHeight = double.Parse((dims1.Split("x".ToCharArray())[1]), System.Globalization.CultureInfo.InvariantCulture);
            double stiffenerW2 = double.Parse((dims2.Split("x".ToCharArray())[0]), System.Globalization.CultureInfo.InvariantCulture);
            double stiffenerH2 = double.Parse((dims2.Split("x".ToCharArray())[1]), System.Globalization.CultureInfo.InvariantCulture); //BASEHEIGHT

            stiffenerWidth = stiffenerWidth.ToMM();
            stiffenerHeight = stiffenerHeight.ToMM();
            stiffenerW2 = stiffenerW2.ToMM();
            stiffenerH2 = stiffenerH2.ToMM();

            var r = 2.5;
            // Fillet radius from total height: below 25 it stays 2.5, then 3.5, 5, 6, 7, 8, 9 and
            // 10 for bands starting at 25, 30, 40, 50, 60, 65 and 80, and 12 from 100 up. A height
            // of 64 gives 8.
            if (25 <= stiffenerHeight && stiffenerHeight < 30) r = 3.5;
            else if (30 <= stiffenerHeight && stiffenerHeight < 40) r = 5;
            else if (40 <= stiffenerHeight && stiffenerHeight < 50) r = 6;
            else if (50 <= stiffenerHeight && stiffenerHeight < 60) r = 7;
            else if (60 <= stiffenerHeight && stiffenerHeight < 65) r = 8;
            else if (65 <= stiffenerHeight && stiffenerHeight < 80) r = 9;
            else if (80 <= stiffenerHeight && stiffenerHeight < 100) r = 10;
            else if (100 <= stiffenerHeight) r = 12;
            // From here stiffenerHeight is the web height below the flange. Trace with 10, 100, 50
            // and 10 after ToMM: r 12, web height 90, web sides from (±5,0) up to (±5,78), flange
            // underside from (±17,90) out to (±25,90), flange top at y = 100, fillets centered at
            // (±17,78).
            stiffenerHeight = stiffenerHeight - stiffenerH2;
            Point3d[] a = new Point3d[4];
            a[0] = new Point3d(-stiffenerWidth / 2, 0 + stiffenerHeight - r, 0);
            a[1] = new Point3d(-stiffenerWidth / 2, 0, 0);
            a[2] = new Point3d(stiffenerWidth / 2, 0, 0);
            a[3] = new Point3d(stiffenerWidth / 2, 0 + stiffenerHeight - r, 0);

            Point3d[] b = new Point3d[6];
            b[0] = new Point3d(-stiffenerWidth / 2 - r, 0 + stiffenerHeight, 0);
            b[1] = new Point3d(-stiffenerW2 / 2, 0 + stiffenerHeight, 0);
            b[2] = new Point3d(-stiffenerW2 / 2, 0 + stiffenerHeight + stiffenerH2, 0);
            b[3] = new Point3d(stiffenerW2 / 2, 0 + stiffenerHeight + stiffenerH2, 0);
            b[4] = new Point3d(stiffenerW2 / 2, 0 + stiffenerHeight, 0);
            b[5] = new Point3d(stiffenerWidth / 2 + r, 0 + stiffenerHeight, 0);
            Curve line1 = new Polyline(a).ToNurbsCurve();
            Curve line2 = new Polyline(b).ToNurbsCurve();
            Curve line3 = new Arc(new Point3d(-stiffenerWidth / 2, 0 + stiffenerHeight - r, 0), new Point3d(-stiffenerWidth / 2 - r, stiffenerHeight - r, 0) +
                                     new Point3d(r / Math.Sqrt(2), r / Math.Sqrt(2), 0), new Point3d(-stiffenerWidth / 2 - r, 0 + stiffenerHeight, 0)).ToNurbsCurve();
            Curve line4 = new Arc(new Point3d(stiffenerWidth / 2, 0 + stiffenerHeight - r, 0), new Point3d(stiffenerWidth / 2 + r, stiffenerHeight - r, 0) +
                                     new Point3d(-r / Math.Sqrt(2), r / Math.Sqrt(2), 0), new Point3d(stiffenerWidth / 2 + r, 0 + stiffenerHeight, 0)).ToNurbsCurve();
            List<Curve> boundaryCrvList = new List<Curve>();
            boundaryCrvList.Add(line1);
            boundaryCrvList.Add(line2);
            boundaryCrvList.Add(line3);
            boundaryCrvList.Add(line4);
            crossSectionCrvs = Curve.JoinCurves(boundaryCrvList, 0.1);
            return crossSectionCrvs;
        }

        /// <summary>
        /// Sets brepThickness and brepDirectionVec for a container. With no argument and partId
        /// null they are computed through FormPlaceStiffeners from the current onPartBrep and
        /// brepSurface, without caching. Otherwise the id, inputPartId or else partId, is looked up
        /// in both caches and, on a miss, loaded by getVecFromRec and added to both. The final else
        /// pairs with the outer inputPartId check, because each inner if already has its own else.
        /// </summary>
        public static void getContainerBrepThickness(string inputPartId = null)
        {
            csLogger.log("getting brep thickness of container part");
            if (inputPartId == null)
                if (partId == null)
                {
                    FormPlaceStiffeners.onPartBrep = onPartBrep; //If not passed incase directly needed brepthickness from the stiffenereditor
                    brepThickness = FormPlaceStiffeners.getBrepThickness();
                    FormPlaceStiffeners.brepThickness = brepThickness;
                    FormPlaceStiffeners.brepSurface = brepSurface; // brepSurface should be evaluated before this method
                    FormPlaceStiffeners.getThrowTexts();
                    brepDirectionVec = FormPlaceStiffeners.findOutBrepDirection();
                }    
                else if (brepThicknesses.ContainsKey(partId))
                {
                    brepThickness = brepThicknesses[partId];
                    brepDirectionVec = brepVectors[partId];
                }
                else
                {
                    // inputPartId is null on this path, so getVecFromRec queries by the static
                    // partId.
                    getVecFromRec(inputPartId);
                    brepThicknesses.Add(partId, brepThickness);
                    brepVectors.Add(partId, brepDirectionVec);
                }
            else
            {
                if (brepThicknesses.ContainsKey(inputPartId))
                {
                    brepThickness = brepThicknesses[inputPartId];
                    brepDirectionVec = brepVectors[inputPartId];
                }
                else
                {
                    getVecFromRec(inputPartId);
                    brepThicknesses.Add(inputPartId, brepThickness);
                    brepVectors.Add(inputPartId, brepDirectionVec);
                }
            }
          
        }
        /// <summary>
        /// Reads Thickness and Normal of the part in the active project into brepThickness,
        /// brepNormalText and brepDirectionVec. The query by the static partId runs first and is
        /// replaced by a query by inputPartId when one is given. SingleOrDefault throws if several
        /// rows match; no row logs a message and throws.
        /// </summary>
        private static void getVecFromRec(string inputPartId)
        {
            using (steelerEntities context = new steelerEntities())
            {
                var projId = Settings.Default.activeProjectId;
                var selectedPart = context.PartList.Where(r => r.PartID == partId && r.ProjectID == projId).Select(r => new { r.Thickness, r.Normal }).SingleOrDefault();
                if (inputPartId != null)
                    selectedPart = context.PartList.Where(r => r.PartID == inputPartId && r.ProjectID == projId).Select(r => new { r.Thickness, r.Normal }).SingleOrDefault();

                if(selectedPart == null)
                {
                    csLogger.log("THIS PART BELONGS TO ANOTHER PROJECT OR DELETED FROM THE DATABASE!");
                    throw new Exception();
                }

                brepThickness = selectedPart.Thickness;
                brepNormalText = selectedPart.Normal;
                // Normal is read as three comma-separated integers: "0,0,1" gives the vector (0,
                // 0, 1), while a value such as "0.5" or fewer than three parts makes int.Parse or
                // the index throw.
                var normals = brepNormalText.Split(",".ToCharArray());
                brepDirectionVec = new Vector3d(int.Parse(normals[0]), int.Parse(normals[1]), int.Parse(normals[2]));

            }


        }

        /// <summary>
        /// Draws "WxH" as a closed rectangle from (-W/2, 0) to (W/2, H) after ToMM and stores it in
        /// crossSectionCrvs. With 100 and 10 after conversion the corners are (-50,0), (50,0),
        /// (50,10), (-50,10). The first number is the width, the value IsFaceplate compares against
        /// the second.
        /// </summary>
        public static Curve[] drawFlatBar(string profileDims)
        {
            double width = double.Parse((profileDims.Split("x".ToCharArray())[0]), System.Globalization.CultureInfo.InvariantCulture);
            double height = double.Parse((profileDims.Split("x".ToCharArray())[1]), System.Globalization.CultureInfo.InvariantCulture);

            width = width.ToMM();
            height = height.ToMM();
            Point3d[] pts = new Point3d[5];
            pts[0] = new Point3d(-width / 2, 0, 0);
            pts[1] = new Point3d(width / 2, 0, 0);
            pts[2] = new Point3d(width / 2, height, 0);
            pts[3] = new Point3d(-width / 2, height, 0);
            pts[4] = new Point3d(-width / 2, 0, 0);
            Polyline poly = new Polyline(pts);
            crossSectionCrvs = new Curve[1] { poly.ToNurbsCurve() };
            return crossSectionCrvs;
        }

        /// <summary>
        /// Draws an HP bulb profile and returns it with the Y of the fillet's start point, or
        /// (null, NaN) on failure. With C at -1, width and height are rounded and hpC and hpR come
        /// from the library record HP-&lt;w&gt;x&lt;h&gt;; otherwise the passed C and R are used.
        /// The outline has a left side and base, a top line to x = C - R, a bulb circle of radius R
        /// centered at (C - R, h - R), and a line rotated 60° clockwise meeting the right side
        /// through a fillet of radius R.
        /// </summary>
        internal static (Curve[], double) drawHPBar(string profileDims,double C = -1,double R = -1)
        {
            double width = double.Parse((profileDims.Split("x".ToCharArray())[0]), System.Globalization.CultureInfo.InvariantCulture);
            double height = double.Parse((profileDims.Split("x".ToCharArray())[1]), System.Globalization.CultureInfo.InvariantCulture);
            //Pts are in mm start//
            width = width.ToMM();
            height = height.ToMM();
            double cValue = C;
            double rValue = R;
            if(C == -1)
            {
                width = (int)Math.Round(width);
                height = (int)Math.Round(height);
                ProfileTypes selectedProfile = repoProfileType.GetRecordByName($"HP-{width}x{height}");
                if (selectedProfile == null)
                {
                    csLogger.showMB("Failed to find the profile type '" + $"HP-{width}x{height}" + "' in the database!");
                    return (null,double.NaN);
                }
                cValue = selectedProfile.hpC.Value;
                rValue = selectedProfile.hpR.Value;
            }
           
            var baseLine = new Line(new Point3d(-width / 2, 0, 0), new Point3d((width / 2), 0, 0)).ToNurbsCurve();
            var leftH = new Line(new Point3d(-width / 2, 0, 0), new Point3d(-width / 2, (height), 0)).ToNurbsCurve();
            var topLine = new Line(new Point3d(-width / 2, (height), 0), new Point3d(cValue - rValue, (height), 0)).ToNurbsCurve();
            var circleCurve = new Circle(Plane.WorldXY, new Point3d(cValue - rValue, (height - rValue), 0), rValue);
            
            // The vertical line at x = C lies R from the circle's center at x = C - R, so it is
            // tangent; rotating it about the center keeps that distance, so tParam below marks the
            // tangent point when it falls within the segment.
            var topLineStart = new Line(new Point3d(cValue, (height), 0), new Point3d(cValue, (height - 2 * cValue), 0)).ToNurbsCurve();
            topLineStart.Transform(Transform.Rotation(-60 * Math.PI / 180, Vector3d.ZAxis, circleCurve.Center));
            var rightHLine = new Line(new Point3d(width / 2, 0, 0), new Point3d(width / 2, (height), 0)).ToNurbsCurve();

            double startParam, endParam;
            // Both closest-point calls return the start parameter of each line, which CreateFillet
            // uses to choose the ends near which the fillet is placed.
            rightHLine.ClosestPoint(rightHLine.PointAtStart, out startParam);
            topLineStart.ClosestPoint(topLineStart.PointAtStart, out endParam);

            var jointArc = Curve.CreateFillet(rightHLine, topLineStart, rValue, startParam, endParam);

            var circleCurveO = circleCurve.ToNurbsCurve();
            circleCurveO.ClosestPoint(topLine.PointAtEnd, out var cParam);
            topLineStart.ClosestPoint(circleCurve.Center, out var tParam);
            circleCurveO.ClosestPoint(topLineStart.PointAt(tParam), out var iParamStart);
            // The circle is split at the top line's end and at the tangent point; the shorter
            // piece is the bulb arc that is kept.
            var circle1Segments = circleCurveO.Split(new double[2] { cParam, iParamStart });
            var circle1Seg1 = circle1Segments[0];
            if (circle1Segments[0].GetLength() > circle1Segments[1].GetLength()) circle1Seg1 = circle1Segments[1];
            circle1Seg1.ClosestPoint(jointArc.EndPoint, out var resParam);

            // extendLine runs from the bulb arc's point nearest the fillet's end to that end;
            // bottomLineExt runs from the fillet's start point to (w/2, 0).
            var extendLine = new Line(circle1Seg1.PointAt(resParam), jointArc.EndPoint).ToNurbsCurve();
            var bottomLineExt = new Line(jointArc.StartPoint, new Point3d(width / 2, 0, 0)).ToNurbsCurve();

            //joined
            var joinedCrvs = Curve.JoinCurves(new Curve[7] { baseLine, bottomLineExt, jointArc.ToNurbsCurve(), extendLine, circle1Seg1, topLine, leftH }, 0.1);
            // Only the first joined curve is tested; if it is not closed, a message names the
            // profile and (null, NaN) is returned.
            if (!joinedCrvs[0].IsClosed)
            {
                csLogger.showMB("Failed to generate cross section of '" + $"HP-{width}x{height}" + "', Please check the parameters of this profile type from Library Manager!");
                return (null, double.NaN);
            }
            crossSectionCrvs = joinedCrvs;
            // The second value is the fillet start's Y; getCrossSection takes it into C22 and does
            // not read it further.
            return (crossSectionCrvs,jointArc.StartPoint.Y);
        }
        #endregion
    }
}
