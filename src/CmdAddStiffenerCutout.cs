/*
 * Cuts stiffener-shaped openings into selected plate parts and writes each changed part back to
 * the Rhino document and the database. RunCommand collects the stiffener breps and the part breps,
 * and rejects any part that is the container plate of a chosen stiffener. It then runs
 * runCutoutPipeline once for each part. The pipeline rebuilds the part as a planar brep from its
 * stored outline, cutouts and markers, adds the stiffeners already related to it, and splits the
 * brep once per stiffener, keeping the largest piece. Collar plates are added where needed, and
 * the old object is replaced. Much of the data moves through static fields filled by
 * getStiffenerInfo and getPartData, so the order of calls matters, and the stiffenerCSs and
 * stiffenerRecs caches outlive a single run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Commands;
using Rhino;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Geometry;
using System.IO;
using TalnoLor.Logic;
using TalnoLor.View.Forms;
using TalnoLor.DataAccessLayer;
using System.Runtime.Serialization.Formatters.Binary;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino.Geometry.Intersect;
using System.Runtime.InteropServices;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Enums;
using System.Collections.Specialized;
using System.Globalization;

namespace TalnoLor
{
    [CommandStyle(Style.ScriptRunner)]
    public class CmdAddStiffenerCutout : Command
    {
        //---Variables for tblPartList---
        public static double partThickness;
        public static bool partNested;
        public static bool partUnrollNeutralAxis;
        public static string partBlockNo;
        public static string partType;
        public static string partFrame;
        public static string partAssemblyName;
        public static string partCustomName;
        public static string partCustomNameType;
        public static int partProjectID;
        public static int partMaterialID;
        /// <summary>
        /// Set only by getPartData. Its text ("Curve", "Surface" or "PolySurface") picks the
        /// rebuild branch in createCutPartInDoc and the serialization branch in updateCutPartInDb.
        /// </summary>
        static string partGeometryType;
        public static csEnum.Throw partThrow;
        public static string partSymmetry;
        public static string partMaterial;
        public static string partPlane;
        public static string partNormal;

        static CmdAddStiffenerCutout _instance;


        //---Variables for cutting---
        public static Curve[] Curves;
        /// <summary>
        /// Copy of the part's stored surface brep. GetOriginGeometryFromTables sets it only when
        /// CurveTable has no rows for the part.
        /// </summary>
        public static Brep OriginBrep;

        //---Variables for intersect part---
        public static byte[] intersectPartBytes;


        //---Defined stiffener datas---
        public static Curve sweepLine;
        /// <summary>
        /// Raw profile text of the current stiffener record. It prefixes every key in stiffenerCSs,
        /// so cached cross sections are kept apart per profile.
        /// </summary>
        static string profileInfoTextG;
        public static string profileType;
        public static string stiffenerPartId;
        public static string stiffenerId;
        public static string stiffenerRefCrvAxis;
        public static string stiffenerOrientation;
        /// <summary>
        /// In/out side and throw of the current stiffener, taken from its record by
        /// getStiffenerInfo or found by geometry tests in getStiffenerInfoNoDb.
        /// </summary>
        public static csEnum.InOut stiffenerInOut;
        public static csEnum.Throw stiffenerThrow;
        /// <summary>
        /// Start and end positions along the reference curve. addCutoutForStiffener copies them
        /// into csStiffenerEditer before placing the cutout.
        /// </summary>
        public static double stiffenerStartPos;
        public static double stiffenerEndPos;
        /// <summary>
        /// Profile dimensions in model units. getStiffenerInfo and getCutoutCrossSection overwrite
        /// them for each stiffener, and getCutoutCrossSection converts them with ToMM before
        /// drawing.
        /// </summary>
        public static double stiffenerWidth, stiffenerHeight, stiffenerW2, stiffenerH2;

        //---UNDEFINED---
        public static Dictionary<string, Curve[]> stiffenerCSs = new Dictionary<string, Curve[]>();

        public CmdAddStiffenerCutout()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdAddStiffenerCutout Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Cache of stiffener database rows keyed by the StiffenerID text and filled by
        /// getStiffenerInfo. While a key is present the row is not queried again, so later database
        /// edits to that stiffener are not seen in this session.
        /// </summary>
        public static Dictionary<string, SeparateStiffenerTable> stiffenerRecs = new Dictionary<string, SeparateStiffenerTable>();

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName
        {
            get { return "nsAddStiffenerCutout"; }
        }

        /// <summary>
        /// Returns the largest Attributes.DisplayOrder among the given objects, starting from 0. An
        /// empty array or all-negative orders therefore give 0. For example, orders 2, 7 and 3
        /// return 7, and the value is logged.
        /// </summary>
        public static int getMaxLevel(RhinoObject[] allObjs)
        {
            int maxLevel = 0;
            //
            foreach (RhinoObject foundObj in allObjs)
            {
                if (foundObj.Attributes.DisplayOrder > maxLevel)
                {
                    maxLevel = foundObj.Attributes.DisplayOrder;
                }
            }
            csLogger.log("Max level is " + maxLevel);
            return maxLevel;
        }

        /// <summary>
        /// Per-stiffener dimension lists used by getProfileDimensions, where position i holds the
        /// value picked for the i-th stiffener. They start out null until resetProfileDimensions
        /// creates them.
        /// </summary>
        static List<double> stiffenerH2List, stiffenerW2List, stiffenerWidthList, stiffenerHeightList;
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The delete listener is switched off for the length of the command, and every return
            // path below switches it back on. Any new early exit must do the same.
            csRemap.checkActiveProject();
            csEventHandler.setDeleteListener(false);

            // The dimension fields and lists are static, so values from a previous run are cleared
            // before anything else.
            resetProfileDimensions();

            //select stiffeners here first select:
            GetObject goStiffeners = new GetObject();
            goStiffeners.SetCommandPrompt("Select Stiffener(s)");
            goStiffeners.AcceptNothing(true);
            goStiffeners.GeometryFilter = ObjectType.Brep;
            // GetMultiple(1, 0) accepts one or more breps with no upper limit. Any result other
            // than Success, such as a cancel or an empty Enter, is returned as the command result.
            goStiffeners.GetMultiple(1, 0);
            if (goStiffeners.CommandResult() != Result.Success)
            {
                csEventHandler.setDeleteListener(true);
                return goStiffeners.CommandResult();
            }

            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            ObjRef[] stiffenerRefs = goStiffeners.Objects();
            if (!CmdRemoveStiffenerLink.StiffenerRefsAreValid(stiffenerRefs))
            {
                csLogger.showMB("Please select stiffener(s) first!");
                csEventHandler.setDeleteListener(true);
                return Result.Failure;
            }

            //select parts to cut, options change the cutout type of a profile
            ObjRef[] selectedParts;
            // The part prompt repeats until parts are picked. Choosing a profile option opens the
            // cutout-type dialog and asks again, while a cancel or an empty Enter ends the
            // command.
            while (true)
            {
                GetObject goParts = new GetObject();
                goParts.SetCommandPrompt("Select Part(s)");
                setCutTypeOptions(ref goParts, stiffenerRefs);
                goParts.AcceptNothing(true);
                goParts.GeometryFilter = ObjectType.Brep;
                GetResult rc = goParts.GetMultiple(1, 0);

                if (rc == GetResult.Option)
                {
                    string profile = goParts.Option().EnglishName;
                    // Only these five profile codes open the dialog. The chosen type is saved in
                    // the setting "addStfCutoutType" plus the code (for example
                    // addStfCutoutTypeFB), which is read later for every selected stiffener of
                    // that profile.
                    if (new[] { "FB", "AB", "HP", "TB", "BP" }.Contains(profile))
                    {
                        string settingKey = "addStfCutoutType" + profile;
                        FormSelectCutoutType formSelectCutoutType = new FormSelectCutoutType((string)Properties.Settings.Default[settingKey], profile, false);
                        formSelectCutoutType.TopMost = true;
                        formSelectCutoutType.BringToFront();
                        formSelectCutoutType.ShowDialog();
                        // selCutoutType is a static field of the form, read after the modal dialog
                        // has closed.
                        Properties.Settings.Default[settingKey] = FormSelectCutoutType.selCutoutType;
                        Properties.Settings.Default.Save();
                    }
                }
                else if (rc == GetResult.Object)
                {
                    selectedParts = goParts.Objects();
                    break;
                }
                else
                {
                    csEventHandler.setDeleteListener(true);
                    return goParts.CommandResult();
                }
            }

            if (!CmdRemoveStiffenerLink.PartRefsAreValid(selectedParts))
            {
                csLogger.showMB("Please select defined plate(s)!");
                csEventHandler.setDeleteListener(true);
                return Result.Failure;
            }

            // Stiffener IDs are parsed from the StiffenerID user string with the invariant
            // culture, and non-numeric text throws FormatException. The PartID of each matching
            // record names the stiffener's container plate, and that plate may not be cut by its
            // own stiffener.
            List<SeparateStiffenerTable> stiffenerRecords = repoStiffener.getRecWithId(stiffenerRefs.Select(r => Convert.ToInt32(r.Object().Attributes.GetUserString("StiffenerID"), CultureInfo.InvariantCulture)).ToList());
            List<string> toCutPartIDs = selectedParts.Select(r => r.Object().Attributes.GetUserString("PartID")).ToList();
            List<string> containerPartIDs = stiffenerRecords.Select(r => r.PartID).ToList();
            // If any picked part is such a container plate, the whole command stops before
            // anything is cut.
            if (containerPartIDs.Any(r => toCutPartIDs.Contains(r)))
            {
                csLogger.showMB("Please don't select container parts of stiffener(s)!");
                csEventHandler.setDeleteListener(true);
                return Result.Failure;
            }

            GetSelectedSweepLines();
            GetContainerPart();
            csLogger.log("Placing cutouts, please wait..");

            // Each selected stiffener gets a non-collar entry whose cutout type comes from the
            // setting for the first two characters of its NSProfile string. For example, NSProfile
            // "HP200x10" reads addStfCutoutTypeHP.
            List<csStiffenerCutData> stiffenerCutData = stiffenerRefs.Select(r => new csStiffenerCutData
            {
                stiffenerRef = r,
                isCollar = false,
                cutoutType = Properties.Settings.Default["addStfCutoutType" + r.Object().Attributes.GetUserString("NSProfile").Substring(0, 2)].ToString()
            }).ToList();

            // Each part runs the full pipeline on its own. The same stiffener list is passed every
            // time, and runCutoutPipeline copies it before appending related stiffeners, so one
            // part's additions do not reach the next part.
            foreach (ObjRef selectedPart in selectedParts)
            {
                string partId = selectedPart.Object().Attributes.GetUserString("PartID");
                partMaterial = selectedPart.Object().Attributes.GetUserString("Material");

                runCutoutPipeline(partId, stiffenerCutData, new[] { selectedPart }, selectedPart, "cutData");
            }

            doc.Views.Redraw();
            csEventHandler.setDeleteListener(true);
            return Result.Success;
        }

        /// <summary>
        /// Adds a command-line option for each profile code returned by getProfileTypes. Each
        /// option shows the cutout type currently saved for that code, so the user sees it before
        /// picking parts.
        /// </summary>
        internal static void setCutTypeOptions(ref GetObject go, ObjRef[] stiffenerRefs)
        {
            List<string> profileTypes = csStiffenerHandler.getProfileTypes(stiffenerRefs);
            foreach (string profile in profileTypes)
                go.AddOption(profile, Properties.Settings.Default["addStfCutoutType" + profile].ToString());
        }

        /// <summary>
        /// Read only by getStiffenerInfoNoDb and findInoutAndThrow. Entry i of selectedSweepLines
        /// pairs with the i-th stiffener, and containerPart supplies the plate brep for the
        /// geometry tests.
        /// </summary>
        public static ObjRef[] selectedSweepLines;
        public static ObjRef containerPart;
        /// <summary>
        /// Written by getStfContainerBrep from the container part's Normal text.
        /// </summary>
        public static Vector3d brepDirectionVec;
        internal static Result GetContainerPart()
        {
            return Result.Success;
        }
        internal static Result GetSelectedSweepLines()
        {
            return Result.Success;
        }

        /// <summary>
        /// Rebuilds one part with the cutouts of all the given stiffeners and replaces it in the
        /// document and database. When cutDataType is "cutData", stiffeners already related to the
        /// part are added and new relations are recorded; other values skip both steps.
        /// </summary>
        internal static void runCutoutPipeline(string _partId, List<csStiffenerCutData> stiffenerCutData, Rhino.DocObjects.ObjRef[] selectedParts, Rhino.DocObjects.ObjRef selectedPart, string cutDataType)
        {
            csLogger.log("Cutout pipeline is starting");
            // Geometry state left from the previous part is cleared, so the branches below only
            // see what this part supplies.
            intersectPartBytes = null;
            Curves = null;
            OriginBrep = null;

            var doc = RhinoDoc.ActiveDoc;
            partMaterial = new ObjRef(doc, selectedPart.ObjectId).Object().Attributes.GetUserString("Material");
            RhinoObject[] allObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject);

            int maxLevel = getMaxLevel(allObjs);

            // True when the database holds cut data for the part. As a side effect,
            // intersectPartBytes is filled with that data.
            bool existRecordData = checkIfRecordExists(_partId, cutDataType);

            // The copy keeps getOtherStiffeners from growing the caller's list, which RunCommand
            // reuses for every selected part.
            stiffenerCutData = new List<csStiffenerCutData>(stiffenerCutData);
            if (cutDataType == "cutData")
                getOtherStiffeners(ref stiffenerCutData, _partId);

            Curve intersectPartCurve = null;
            NurbsCurve[] nCurves = null;
            if (existRecordData)
            {
                // Stored cut data is read first as a NurbsCurve array, then as a Curve array
                // converted to NURBS, and the first curve is taken as the outline. If either read
                // fails or the array is empty, an exception lands in the catch, leaving
                // intersectPartCurve and Curves null. getIntersectPartBrep then returns the
                // selected object's brep unchanged.
                try
                {
                    nCurves = csMethods.DeserializeFromBytes(intersectPartBytes) as NurbsCurve[];
                    if (nCurves == null)
                        nCurves = (csMethods.DeserializeFromBytes(intersectPartBytes) as Curve[]).Select(c => c.ToNurbsCurve()).ToArray();
                    if (nCurves != null)  // if it is surface- or poly surface-originated part
                        intersectPartCurve = nCurves[0];
                    else // if it is curve-originated part stored in CurveTable
                        intersectPartCurve = csMethods.DeserializeFromBytes(intersectPartBytes) as Curve;

                }
                catch { csLogger.log("PART THAT IS GOING TO GET CUTOUT FROM STIFFENER MUST BE CURVE ORIGINATED!"); }
            }
            else Curves = GetOriginGeometryFromTables(_partId);

            // Earlier cutouts and markers of the part are merged into the outline before the
            // planar brep is made, so earlier cuts survive the rebuild.
            Curve[] Cutouts = getCutoutArray(_partId);
            Curve[] Markers = getMarkerArray(_partId);
            Brep intersectPartBrep = getIntersectPartBrep(intersectPartCurve, nCurves, Cutouts, Markers, selectedPart);

            // The index advances for every entry, including skipped ones, so it always equals the
            // entry's position in stiffenerCutData.
            int stiffenerIndex = 0;
            foreach (csStiffenerCutData cutData in stiffenerCutData)
            {
                // Each successful cut becomes the input of the next, so cutouts build up in order.
                // A null result, from a deleted stiffener, the stiffener's own container plate or
                // a failed placement, leaves the brep as it was.
                Brep cutBrep = addCutoutForStiffener(intersectPartBrep, stiffenerIndex, cutDataType, _partId, cutData);
                if (cutBrep != null)
                    intersectPartBrep = cutBrep;
                stiffenerIndex++;
            }

            // Reads the assembly name and neutral-axis state while the part object still exists.
            // The later call inside getPartData runs after the delete below, finds no Brep, and
            // keeps these values.
            GetDocObjectData(_partId);

            // The old object is removed first, and createCutPartInDoc then deletes any other
            // objects carrying this PartID before adding the rebuilt part.
            doc.Objects.Delete(new ObjRef(doc, selectedPart.ObjectId), true, true);

            doUpdatesForPart(intersectPartBrep, _partId, cutDataType);
        }

        /// <summary>
        /// Returns the part's CurveTable curves; the local Curves hides the static field, and the
        /// caller assigns the result to it. When the table has no rows, it also copies the stored
        /// surface brep into OriginBrep, which getIntersectPartBrep returns as the part.
        /// </summary>
        private static Rhino.Geometry.Curve[] GetOriginGeometryFromTables(string _partId)
        {
            Curve[] Curves = getFromCurveTable(_partId);
            if (Curves.Length == 0)
                OriginBrep = repoPart.getObject(_partId).surfaceBrep.DuplicateBrep();
            return Curves;
        }

        /// <summary>
        /// Joins the edge curves of the finished brep into loops, for example the outer boundary
        /// and one loop per opening. The part is written back only when joining yields at least one
        /// curve.
        /// </summary>
        private static void doUpdatesForPart(Brep intersectPartBrep, string _partId, string cutDataType)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            Curve[] curves = Curve.JoinCurves(intersectPartBrep.DuplicateEdgeCurves());
            if (curves.Length > 0)
                updateCutPartData(_partId, curves, cutDataType, intersectPartBrep);

        }

        /// <summary>
        /// Places the cutout solid for one stiffener, splits the part brep with it and returns a
        /// copy of the largest piece. It returns null when the stiffener record is gone, when the
        /// part is the stiffener's own container plate, or when placement produces no brep.
        /// </summary>
        private static Brep addCutoutForStiffener(Brep intersectPartBrep, int stiffenerIndex, string cutDataType, string _partId, csStiffenerCutData cutData)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // Loads the sweep line, dimensions, positions and container id into the static fields.
            // A null stiffenerPartId signals that the record was not found in the database.
            getStiffenerInfo(cutData.stiffenerRef, stiffenerIndex);
            if (stiffenerPartId == null)
                return null;

            // if stiffener'S container part is equal to _partId (the part that is going to cutted) don't cut
            if (stiffenerPartId == _partId)
            {
                csLogger.log("CAN NOT ADD CUTOUT TO STIFFENER'S CONTAINER PART!");
                return null;
            }

            csLogger.log("adding cutout to " + _partId + " for stiffener with index " + stiffenerIndex);
            // Has to follow getStiffenerInfo, because the cache key is built from profileInfoTextG
            // set by that call.
            Curve[] cutoutCS = getCutoutCrossSection(cutData);


            // csStiffenerEditer holds its inputs in static fields, so these assignments must come
            // before placeCutoutStiffener.
            csStiffenerEditer.getContainerBrepThickness(stiffenerPartId);
            csStiffenerEditer.refCrvAxis = stiffenerRefCrvAxis;
            csStiffenerEditer.startPos = stiffenerStartPos;
            csStiffenerEditer.endPos = stiffenerEndPos;
            csStiffenerEditer.stiffenerId = stiffenerId;
            Brep placedCutout = null;

            placedCutout = csStiffenerEditer.placeCutoutStiffener(cutoutCS, sweepLine, stiffenerPartId, stiffenerInOut, stiffenerThrow, stiffenerWidth, stiffenerOrientation, profileType, null, 0);

            if (placedCutout == null)
                return null;

            // Recording the relation lets getOtherStiffeners reapply this cutout when the part is
            // cut again later.
            if (cutDataType == "cutData")
                addCutoutRelation(_partId, stiffenerId, cutData);


            // The split uses a tolerance of 0.1. The largest piece by area is kept as the
            // remaining plate; for example, pieces of 2.40 and 0.03 square units keep the 2.40
            // one. If the split returns no pieces, a copy of the unsplit brep is kept.
            Brep[] splittedBreps = intersectPartBrep.Split(placedCutout, .1);
            csLogger.log("After split op, brep array size is " + splittedBreps.Length);

            Brep largestBrep = intersectPartBrep.DuplicateBrep();
            if (splittedBreps.Length != 0)
            {
                double maxArea = splittedBreps[0].GetArea();
                largestBrep = splittedBreps[0];
                foreach (Brep splittedBrep in splittedBreps)
                {
                    double splittedArea = splittedBrep.GetArea();
                    if (splittedArea > maxArea)
                    {
                        maxArea = splittedArea;
                        largestBrep = splittedBrep;
                    }
                }
            }

            // Collar plate placement works on the brep as it was before this stiffener's split.
            ifItsCollarAddPlate(cutData, stiffenerRefCrvAxis, intersectPartBrep, _partId);
            return largestBrep.DuplicateBrep();
        }

        /// <summary>
        /// Acts only for collar entries. It deletes collar plates made earlier for this stiffener
        /// and part, then defines a new plate on a plane that depends on the profile. The thickness
        /// is the part's Thickness user string read as an integer. If the lookup or the parse
        /// fails, for example on "10.5", it stays 5.
        /// </summary>
        private static void ifItsCollarAddPlate(csStiffenerCutData data, string stiffenerRefCrvAxis, Brep intersectPartBrep, string _partId)
        {
            if (!data.isCollar)
                return;

            int thickness = 5;
            try
            {
                string thicknessText = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", _partId, true).Where(r => r.Geometry is Brep).First().Attributes.GetUserString("Thickness");
                thickness = Convert.ToInt32(thicknessText, CultureInfo.InvariantCulture);
            }
            catch { }

            deletePrePlatesFromDoc(data.stiffenerRef, _partId);
            Point3d linePt = getClosestSweepLinePt(intersectPartBrep);
            Curve[] collarPltCrvs = buildCollarPlateCrvs(data);
            Plane cpPlane = getCollarPlatePlane(linePt, data.stiffenerRef, thickness, intersectPartBrep);
            defineCollarPlate(cpPlane, collarPltCrvs, thickness, data.stiffenerRef, _partId, "");
        }

        /// <summary>
        /// Chooses the collar plate outline for the current profileType, using the dimensions
        /// loaded by getStiffenerInfo. For FB, the prefix Type1, Type2 or A_ of
        /// collarPlateCutoutTypeFB picks the shape. Any other FB text, and any profile other than
        /// AB, HP or TB, gets the FB Type1 outline.
        /// </summary>
        private static Curve[] buildCollarPlateCrvs(csStiffenerCutData data)
        {
            switch (profileType)
            {
                case "FB":
                    if (data.collarPlateCutoutTypeFB.StartsWith("Type1"))
                        return csStiffenerHandler.getFBCollarPlateType1(stiffenerWidth, stiffenerHeight);
                    if (data.collarPlateCutoutTypeFB.StartsWith("Type2"))
                        return csStiffenerHandler.getFBCollarPlateType2(stiffenerWidth, stiffenerHeight);
                    if (data.collarPlateCutoutTypeFB.StartsWith("A_"))
                        return csStiffenerHandler.getFBCollarPlateTypeA(stiffenerWidth, stiffenerHeight, data.collarPlateCutoutTypeFB);
                    return csStiffenerHandler.getFBCollarPlateType1(stiffenerWidth, stiffenerHeight);
                case "AB":
                    return csStiffenerHandler.getABCollarPlate(stiffenerWidth, stiffenerHeight, stiffenerW2, stiffenerH2);
                case "HP":
                    return csStiffenerHandler.getHPCollarPlate(stiffenerWidth, stiffenerHeight);
                case "TB":
                    // The third argument is the height less H2; for example, a height of 200 and
                    // an H2 of 20 pass 180.
                    return csStiffenerHandler.getTBCollarPlate(stiffenerW2, stiffenerH2, stiffenerHeight - stiffenerH2, stiffenerWidth);
                default:
                    return csStiffenerHandler.getFBCollarPlateType1(stiffenerWidth, stiffenerHeight);
            }
        }

        /// <summary>
        /// For each outline, this moves the curve from world XY onto cpPlane, builds a planar brep
        /// and adds it to the document. The brep is then defined as a curve part of the given
        /// thickness. The created part is tagged with the linked stiffener and part ids. The
        /// outlines are transformed in place, and the returned array is always empty.
        /// </summary>
        internal static Guid[] defineCollarPlate(Plane cpPlane, Curve[] collarPltCrvs, double thickness, ObjRef stfner, string _partId, string manualPartName = "CollarPlate")
        {
            string stfnrId = new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Object().Attributes.GetUserString("StiffenerID");

            foreach (Curve collarPltCrv in collarPltCrvs)
            {
                collarPltCrv.Transform(Transform.PlaneToPlane(Plane.WorldXY, cpPlane));
                Brep plateBrep = Brep.CreatePlanarBreps(collarPltCrv, 0.1)[0];
                Guid plateGuid = RhinoDoc.ActiveDoc.Objects.AddBrep(plateBrep);

                // autoDefCrvOri and standardBracketPartName are global switches read during part
                // definition. They are set just for defBrepAsCrv and reset after the try block,
                // whether or not it threw.
                Properties.Settings.Default.autoDefCrvOri = true;
                Properties.Settings.Default.Save();
                CmdAddBracketOld.standardBracketPartName = manualPartName;
                // CmdDefinePart takes its input brep list and index through these static fields.
                CmdDefinePart.allBreps = new[] { new ObjRef(RhinoDoc.ActiveDoc, plateGuid) };
                CmdDefinePart.brepIndex = 0;
                try
                {
                    CmdDefinePart.defBrepAsCrv(plateGuid, RhinoDoc.ActiveDoc, thickness.ToString(CultureInfo.InvariantCulture), new ObjRef(RhinoDoc.ActiveDoc, plateGuid).Surface(), "");
                    // After a successful definition, the temporary plate brep is deleted. The
                    // object named by CmdDefinePart.globalGuidToDelete is deleted in either case.
                    RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(RhinoDoc.ActiveDoc, plateGuid), true, true);
                }
                catch (Exception)
                {
                }
                CmdAddBracketOld.standardBracketPartName = "";
                Properties.Settings.Default.autoDefCrvOri = false;
                Properties.Settings.Default.Save();
                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(RhinoDoc.ActiveDoc, CmdDefinePart.globalGuidToDelete), true, true);

                // createdPartGuid is the static id left by the definition. The NSLinkedStiffener
                // and NSLinkedPart strings are what deletePrePlatesFromDoc searches for on the
                // next run.
                RhinoObject createdPart = new ObjRef(RhinoDoc.ActiveDoc, FormDefinePart.createdPartGuid).Object();
                createdPart.Attributes.SetUserString("NSLinkedStiffener", stfnrId);
                createdPart.Attributes.SetUserString("NSLinkedPart", _partId);
                createdPart.CommitChanges();
            }

            return new Guid[0];
        }

        /// <summary>
        /// FB uses the contact-based plane. TB uses the same plane moved along its Y axis by height
        /// − H2 + H2/2; for example, a height of 200 and an H2 of 20 move it 190. AB and every
        /// other profile use the sweep-face-based plane.
        /// </summary>
        internal static Plane getCollarPlatePlane(Point3d linePt, ObjRef stfner, int thickness, Brep intersectPartBrep)
        {
            switch (profileType)
            {
                case "AB":
                    return getABStiffenerCollarPltPlane(stfner, intersectPartBrep);
                case "FB":
                    return getFBStiffenerCollarPltPlane(linePt, stfner, thickness, intersectPartBrep);
                case "TB":
                    Plane tbPlane = getFBStiffenerCollarPltPlane(linePt, stfner, thickness, intersectPartBrep);
                    tbPlane.Translate((stiffenerHeight - stiffenerH2 + stiffenerH2 / 2) * tbPlane.YAxis);
                    return tbPlane;
                default:
                    return getABStiffenerCollarPltPlane(stfner, intersectPartBrep);
            }
        }

        /// <summary>
        /// Builds a plane with its origin on the curve where the part meets the stiffener's
        /// container plate, its Y axis pointing toward the centre of the stiffener/part
        /// intersection, and its X axis a quarter turn of Y about the part's face normal.
        /// doThkMovement then moves the plane by the thickness.
        /// </summary>
        internal static Plane getFBStiffenerCollarPltPlane(Point3d linePt, ObjRef stfner, double thickness, Brep intersectPartBrep)
        {
            Curve[] stfIntersectCrvs;
            Point3d[] stfIntersectPts;
            // The centre used below is the centre of the combined bounding box of every
            // intersection curve between the stiffener and the part.
            Intersection.BrepBrep(new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Brep(), intersectPartBrep, 0.1, out stfIntersectCrvs, out stfIntersectPts);

            BoundingBox intersectBox = BoundingBox.Empty;
            foreach (Curve stfIntersectCrv in stfIntersectCrvs)
                intersectBox.Union(stfIntersectCrv.GetBoundingBox(true));
            Point3d center = intersectBox.Center;

            double faceU, faceV;
            // The normal is taken on face 0 of the part at the point nearest that centre. It
            // serves as the axis for turning Y into X.
            intersectPartBrep.Faces[0].ClosestPoint(center, out faceU, out faceV);
            Vector3d faceNormal = intersectPartBrep.Faces[0].NormalAt(faceU, faceV);

            var container = getStfContainerBrep(stfner);
            Brep containerBrep = container.Item1;
            // sweepFace is used only in the fallback below. sweepLine is passed by ref, so it may
            // be replaced here.
            Surface sweepFace = csStiffenerHandler.getSweeplineFace(containerBrep, ref sweepLine, false);

            Curve[] containerIntersectCrvs;
            Point3d[] containerIntersectPts;
            Intersection.BrepBrep(intersectPartBrep, containerBrep, 0.1, out containerIntersectCrvs, out containerIntersectPts);

            // The contact curve is the first part/container intersection curve that touches the
            // stiffener brep, either as an overlap or at a hit point.
            Curve contactCrv = null;
            foreach (Curve containerIntersectCrv in containerIntersectCrvs)
            {
                Curve[] overlapCrvs;
                Point3d[] hitPts;
                Intersection.CurveBrep(containerIntersectCrv, new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Brep(), 0.1, out overlapCrvs, out hitPts);
                if (overlapCrvs.Length > 0 || hitPts.Length > 0)
                {
                    contactCrv = containerIntersectCrv;
                    break;
                }
            }

            // When no curve touches the stiffener, the two intersection curves whose midpoints lie
            // nearest linePt are joined by a line between their points closest to linePt. That
            // line is projected onto the container brep along the sweep face normal at its
            // midpoint, which needs at least two intersection curves.
            if (contactCrv == null)
            {
                List<Curve> nearestCrvs = containerIntersectCrvs.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(linePt)).Take(2).ToList();
                double firstT, secondT;
                nearestCrvs[0].ClosestPoint(linePt, out firstT);
                nearestCrvs[1].ClosestPoint(linePt, out secondT);
                Curve bridgeCrv = new Line(nearestCrvs[0].PointAt(firstT), nearestCrvs[1].PointAt(secondT)).ToNurbsCurve();

                double sweepU, sweepV;
                sweepFace.ClosestPoint(bridgeCrv.PointAtNormalizedLength(0.5), out sweepU, out sweepV);
                Vector3d projectDir = sweepFace.NormalAt(sweepU, sweepV);
                contactCrv = Curve.ProjectToBrep(bridgeCrv, containerBrep, projectDir, 0.1).FirstOrDefault();
            }

            double contactT;
            contactCrv.ClosestPoint(center, out contactT);
            Point3d origin = contactCrv.PointAt(contactT);
            // yDir runs from the contact point to the centre. xDir is a copy of it turned a
            // quarter turn about faceNormal.
            Vector3d yDir = center - origin;
            Vector3d xDir = new Vector3d(yDir);
            xDir.Rotate(Math.PI / 2, faceNormal);
            Plane plane = new Plane(origin, xDir, yDir);
            doThkMovement(ref plane, thickness);
            return plane;
        }

        /// <summary>
        /// Joins the stiffener/part intersection curves and intersects the first joined curve with
        /// the container plate's sweep face. With no overlap, the first two hit points are the
        /// ends. With an overlap, its parameter interval gives the start, middle and end. The plane
        /// sits at the midpoint with X toward the end nearer the joined curve's box centre and Y
        /// along the sweep face normal. It is then moved 5 units along its negative normal.
        /// </summary>
        private static Plane getABStiffenerCollarPltPlane(ObjRef stfnerRef, Brep intersectPartBrep)
        {
            Brep stfBrep = stfnerRef.Brep();
            Curve[] intersectCrvs;
            Point3d[] intersectPts;
            Intersection.BrepBrep(stfBrep, intersectPartBrep, 0.1, out intersectCrvs, out intersectPts);
            Curve joinedCrv = Curve.JoinCurves(intersectCrvs, 0.1).First();
            Point3d center = joinedCrv.GetBoundingBox(true).Center;

            var container = getStfContainerBrep(stfnerRef);
            Surface sweepFace = csStiffenerHandler.getSweeplineFace(container.Item1, ref sweepLine, false);
            CurveIntersections intersections = Intersection.CurveSurface(joinedCrv, sweepFace, 0.1, 0.1);

            Point3d startPt, endPt, midPt;
            if (intersections.Where(r => r.IsOverlap).Count() == 0)
            {
                startPt = intersections[0].PointA;
                endPt = intersections[1].PointA;
                midPt = (startPt + endPt) / 2;
            }
            else
            {
                Interval overlap = intersections.Where(r => r.IsOverlap).First().OverlapA;
                midPt = joinedCrv.PointAt(overlap.Mid);
                startPt = joinedCrv.PointAt(overlap.T0);
                endPt = joinedCrv.PointAt(overlap.T1);
            }

            double sweepU, sweepV;
            sweepFace.ClosestPoint(midPt, out sweepU, out sweepV);
            Vector3d sweepNormal = sweepFace.NormalAt(sweepU, sweepV);
            Vector3d xDir;
            if (startPt.DistanceTo(center) < endPt.DistanceTo(center))
                xDir = startPt - midPt;
            else
                xDir = endPt - midPt;

            Plane plane = new Plane(midPt, xDir, sweepNormal);
            plane.Translate(-5 * plane.Normal);
            return plane;
        }

        /// <summary>
        /// Moves the plane by the thickness along whichever of its normal or reversed normal makes
        /// the smaller angle with the direction to the point (mastori, 0.5, 5000), where mastori is
        /// a saved setting. For example, with the origin at the world origin, normal +Z and mastori
        /// 0, that direction is nearly +Z, so the plane moves +thickness in Z.
        /// </summary>
        internal static void doThkMovement(ref Plane item2, double thickness)
        {
            double mastori = Properties.Settings.Default.mastori;
            Point3d refPt = new Point3d(mastori, 0.5, 5000);
            Vector3d normal = item2.Normal;
            Vector3d reversedNormal = -item2.Normal;
            Vector3d toRefPt = refPt - item2.Origin;
            double angle = Vector3d.VectorAngle(toRefPt, normal);
            double reversedAngle = Vector3d.VectorAngle(toRefPt, reversedNormal);
            if (Math.Abs(angle) < Math.Abs(reversedAngle))
                item2.Translate(normal * thickness);
            else
                item2.Translate(reversedNormal * thickness);
        }

        /// <summary>
        /// Finds the stiffener's row by StiffenerID, then the document Brep with the row's PartID
        /// and that part's Normal text in PartList. The normal is stored in brepDirectionVec, and
        /// the container brep is returned together with its Thickness user string.
        /// </summary>
        private static (Brep, string) getStfContainerBrep(ObjRef stfner)
        {
            string stfnrId = new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Object().Attributes.GetUserString("StiffenerID");
            using (steelerEntities db = new steelerEntities())
            {
                SeparateStiffenerTable rec = db.SeparateStiffenerTable.FirstOrDefault(r => r.ID.ToString() == stfnrId);
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                // The first Brep carrying the container PartID is used.
                RhinoObject containerObj = doc.Objects.FindByUserString("PartID", rec.PartID, true).Where(r => r.Geometry is Brep).ToArray()[0];
                string normalText = db.PartList.FirstOrDefault(r => r.PartID == rec.PartID & r.ProjectID == rec.ProjectID).Normal;
                // The Normal text must be three comma-separated integers. For example, "0,0,-1"
                // gives (0, 0, -1), and decimals such as "0.5" make int.Parse throw.
                string[] normalParts = normalText.Split(",".ToCharArray());
                brepDirectionVec = new Vector3d(int.Parse(normalParts[0]), int.Parse(normalParts[1]), int.Parse(normalParts[2]));
                string thickness = containerObj.Attributes.GetUserString("Thickness");
                return (containerObj.Geometry as Brep, thickness);
            }
        }

        /// <summary>
        /// Projects twice: from the sweep line's midpoint to the nearest brep point, then from
        /// there back to the nearest point on the sweep line. This gives a line point close to
        /// where the line passes the part.
        /// </summary>
        private static Point3d getClosestSweepLinePt(Brep intersectPartBrep)
        {
            Point3d linePt = sweepLine.PointAtNormalizedLength(0.5);
            Point3d brepPt = intersectPartBrep.ClosestPoint(linePt);
            double lineT;
            sweepLine.ClosestPoint(brepPt, out lineT);
            linePt = sweepLine.PointAt(lineT);
            return linePt;
        }

        /// <summary>
        /// Deletes the document objects tagged with this stiffener's id and this part's id, meaning
        /// the collar plates defineCollarPlate made earlier. For each one it also removes the
        /// PartList row in the active project. Each removal is saved on its own, and an object with
        /// no row is still deleted.
        /// </summary>
        private static void deletePrePlatesFromDoc(ObjRef stfner, string _partId)
        {
            string stfnrId = new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Object().Attributes.GetUserString("StiffenerID");
            int projId = Properties.Settings.Default.activeProjectId;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] prePlates = doc.Objects.FindByUserString("NSLinkedStiffener", stfnrId, true).Where(r => r.Attributes.GetUserString("NSLinkedPart") == _partId).ToArray();
            if (prePlates.Length == 0)
                return;

            using (steelerEntities db = new steelerEntities())
            {
                foreach (RhinoObject prePlate in prePlates)
                {
                    string collarPlatePartID = prePlate.Attributes.GetUserString("PartID");
                    doc.Objects.Delete(new ObjRef(doc, prePlate.Id), true, true);
                    PartList rec = db.PartList.FirstOrDefault(r => r.PartID == collarPlatePartID & r.ProjectID == projId);
                    if (rec == null)
                        continue;
                    db.PartList.Remove(rec);
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Deserializes every CurveTable row of the part in the active project, in query order. An
        /// empty result tells GetOriginGeometryFromTables to use the stored surface brep.
        /// </summary>
        private static Curve[] getFromCurveTable(string _partId)
        {
            csLogger.log("getting curves of " + _partId + " from curvetable");
            List<Curve> curves = new List<Curve>();
            using (steelerEntities db = new steelerEntities())
            {
                foreach (CurveTable rec in db.CurveTable.Where(r => r.PartID == _partId & r.ProjectID == Properties.Settings.Default.activeProjectId).ToList())
                {
                    byte[] curveData = rec.CurveData;
                    Curve curve = csMethods.DeserializeFromBytes(curveData) as Curve;
                    curves.Add(curve);
                    csLogger.log("added curve of " + _partId + " from curvetable with size " + curveData.Length);
                }
            }
            return curves.ToArray();
        }

        /// <summary>
        /// If stored cut data gave an outline, those curves are the boundary. Otherwise the
        /// CurveTable curves are used. An empty table returns OriginBrep, and null Curves (cut data
        /// that failed to load) returns the selected object's own brep. In the boundary cases,
        /// cutouts and markers are merged and the first planar brep is returned.
        /// </summary>
        private static Brep getIntersectPartBrep(Curve intersectPartCurve, NurbsCurve[] dbCurves, Curve[] Cutouts, Curve[] Markers, ObjRef selectedPart)
        {
            csLogger.log("getting instersect part brep");
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Brep[] breps = new Brep[0];
            if (intersectPartCurve != null)
            {
                Curve[] unionCurves = ControlUnion(dbCurves, Cutouts, Markers, doc);
                breps = Brep.CreatePlanarBreps(unionCurves, 0.1);
            }
            else
            {
                if (Curves == null)
                    return selectedPart.Brep();
                if (Curves.Length == 0)
                    return OriginBrep;
                Curve[] unionCurves = ControlUnion(Curves, Cutouts, Markers, doc);
                breps = Brep.CreatePlanarBreps(unionCurves, 0.1);
            }
            csLogger.log("brep list size is " + breps.Length + ", returning first element");
            return breps[0];
        }

        /// <summary>
        /// Returns the outline curves plus each cutout or marker that overlaps none of the curves
        /// gathered so far. Curves that only cross still count as non-overlapping. Because the set
        /// grows as curves are added, a marker overlapping an earlier cutout is also left out. For
        /// example, a cutout sharing an edge segment with the outline is skipped, while one lying
        /// wholly inside the plate is added.
        /// </summary>
        private static Curve[] ControlUnion(IEnumerable<Curve> curves, IEnumerable<Curve> cutoutCurves, IEnumerable<Curve> markerCurves, RhinoDoc doc)
        {
            // cutouts first, then markers; a curve overlapping the outline is not added
            foreach (Curve extraCurve in cutoutCurves.Concat(markerCurves))
            {
                bool overlaps = false;
                foreach (Curve curve in curves)
                {
                    CurveIntersections intersections = Intersection.CurveCurve(curve, extraCurve, 0.1, 0.1);
                    foreach (IntersectionEvent intersection in intersections)
                    {
                        if (intersection.IsOverlap)
                            overlaps = true;
                    }
                }
                if (!overlaps)
                    curves = curves.Union(new[] { extraCurve });
            }
            return curves.ToArray();
        }

        /// <summary>
        /// Markers are matched on containerPartID rather than PartID and are filtered to the active
        /// project.
        /// </summary>
        private static Curve[] getMarkerArray(string _partId)
        {
            csLogger.log("getting marker array of " + _partId);
            List<Curve> markers = new List<Curve>();
            using (steelerEntities db = new steelerEntities())
            {
                foreach (Marker rec in db.Marker.Where(r => r.containerPartID == _partId & r.ProjectID == Properties.Settings.Default.activeProjectId).ToList())
                {
                    byte[] markerData = rec.MarkerData;
                    Curve marker = csMethods.DeserializeFromBytes(markerData) as Curve;
                    markers.Add(marker);
                    csLogger.log("added marker of " + _partId + " with size " + markerData.Length);
                }
            }
            return markers.ToArray();
        }

        /// <summary>
        /// Reads the part's CutoutTable rows in the active project and deserializes each into a
        /// curve, the same way getMarkerArray reads markers.
        /// </summary>
        private static Curve[] getCutoutArray(string _partId)
        {
            csLogger.log("getting cutout array of " + _partId);
            List<Curve> cutouts = new List<Curve>();
            using (steelerEntities db = new steelerEntities())
            {
                foreach (CutoutTable rec in db.CutoutTable.Where(r => r.PartID == _partId & r.ProjectID == Properties.Settings.Default.activeProjectId).ToList())
                {
                    byte[] cutoutData = rec.CutoutData;
                    Curve cutout = csMethods.DeserializeFromBytes(cutoutData) as Curve;
                    cutouts.Add(cutout);
                    csLogger.log("added cutout of " + _partId + " with size " + cutoutData.Length + " to cutout list");
                }
            }
            return cutouts.ToArray();
        }

        /// <summary>
        /// Appends every stiffener that has a cutPartStifRelation row for this part and still
        /// exists in the document. Each entry carries the relation's collar flag, and its
        /// CutoutType is copied into the cutout type and all four collar type fields. Only the
        /// first document object with the StiffenerID is used.
        /// </summary>
        private static void getOtherStiffeners(ref List<csStiffenerCutData> stiffenerCutData, string partId)
        {
            csLogger.log("Getting other stiffeners, selected stiffener list size is " + stiffenerCutData.Count);
            using (steelerEntities db = new steelerEntities())
            {
                foreach (cutPartStifRelation relation in db.cutPartStifRelation.Where(r => r.PartList.PartID.Equals(partId)))
                {
                    int relStiffenerId = relation.StiffenerID;
                    RhinoObject[] foundStiffeners = RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", relStiffenerId.ToString(), true);
                    csLogger.log("Found " + foundStiffeners.Length + " objects with StiffenerID " + relStiffenerId + " in doc");
                    if (foundStiffeners.Length > 0)
                    {
                        ObjRef stiffenerRef = new ObjRef(RhinoDoc.ActiveDoc, foundStiffeners[0].Id);
                        stiffenerCutData.Add(new csStiffenerCutData
                        {
                            stiffenerRef = stiffenerRef,
                            isCollar = relation.isCollar.Value,
                            cutoutType = relation.CutoutType,
                            collarPlateCutoutTypeFB = relation.CutoutType,
                            collarPlateCutoutTypeTB = relation.CutoutType,
                            collarPlateCutoutTypeAB = relation.CutoutType,
                            collarPlateCutoutTypeHP = relation.CutoutType
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cutout profile for the current stiffener from the cache. For example,
        /// profile text "FB100x10" with type "Type1" and a collar entry uses the key
        /// "FB100x10CutoutType1Collar". On a miss it reads the profile dimensions again, converts
        /// them with ToMM and draws the section for FB, HP, TB, AB or BP. Other profile types store
        /// and return null.
        /// </summary>
        internal static Curve[] getCutoutCrossSection(csStiffenerCutData cutData)
        {
            string returnKey = "Cutout" + cutData.cutoutType;
            if (cutData.isCollar)
                returnKey += "Collar";

            Curve[] splittedCrossSection = null;

            if (stiffenerCSs.ContainsKey(profileInfoTextG + returnKey))
            {
                splittedCrossSection = stiffenerCSs[profileInfoTextG + returnKey];
                csLogger.log("received crossSection from cache");
            }

            else
            {
                var dimensions = csStiffenerHandler.getProfileInfo(profileInfoTextG);
                profileType = dimensions.Item1;
                stiffenerWidth = dimensions.Item2;
                stiffenerHeight = dimensions.Item3;
                stiffenerW2 = dimensions.Item4;
                stiffenerH2 = dimensions.Item5;

                double width_mm = stiffenerWidth.ToMM();
                double height_mm = stiffenerHeight.ToMM();
                double w2_mm = stiffenerW2.ToMM();
                double h2_mm = stiffenerH2.ToMM();

                switch (profileType)
                {
                    case "FB":
                        splittedCrossSection = csStiffenerEditer.DrawFlatBarCutoutCrossSection(width_mm, height_mm, cutData.isCollar, cutData.cutoutType, cutData.collarPlateCutoutTypeFB);
                        break;
                    case "HP":
                        splittedCrossSection = csStiffenerEditer.DrawHPCutoutCrossSection(width_mm, height_mm, cutData.isCollar, cutData.cutoutType);
                        break;
                    case "TB":
                        splittedCrossSection = csStiffenerEditer.DrawTBarCutoutCrossSection(width_mm, height_mm, w2_mm, h2_mm, cutData.isCollar, cutData.cutoutType);
                        break;
                    case "AB":
                        splittedCrossSection = csStiffenerDrawer.DrawABCutoutCrossSection(width_mm, height_mm, w2_mm, h2_mm, cutData.isCollar, cutData.cutoutType);
                        break;
                    case "BP":
                        splittedCrossSection = csStiffenerDrawer.DrawBPCutoutCrossSection(width_mm, height_mm, w2_mm, h2_mm, cutData.isCollar, cutData.cutoutType);
                        break;
                }

                stiffenerCSs.Add(profileInfoTextG + returnKey, splittedCrossSection);
                csLogger.log("created crossSection of " + profileInfoTextG);
            }

            return splittedCrossSection;
        }

        /// <summary>
        /// Finds the integer PartList id of the part in the active project and parses stiffenerId
        /// as an integer. A cutPartStifRelation row is inserted only when no row already links the
        /// two.
        /// </summary>
        internal static void addCutoutRelation(string partId, string stiffenerId, csStiffenerCutData cutData)
        {
            csLogger.log("Adding cutout relation to partid " + partId + " with stiffenerId " + stiffenerId);

            bool relExist = false;
            int intPartId;

            var m_dbCommands = new DatabaseCommands(DatabaseHelper.Instance.Connection, QueryLogLevel.Raw);
            m_dbCommands.GetPartListId(partId, out intPartId, Properties.Settings.Default.activeProjectId);
            int intstiffenerId = Int32.Parse(stiffenerId);
            m_dbCommands.CheckIfCutPartStifRelationExists(intPartId, intstiffenerId, out relExist);

            if (!relExist)
            {
                m_dbCommands.InsertIntoCutPartStifRelation(intPartId, intstiffenerId);
                csLogger.log("Relation added");

            }
            else
                csLogger.log("Relation already exists!!");
        }

        /// <summary>
        /// Fills the static stiffener fields from the database row for the object's stiffener id,
        /// using stiffenerRecs as a cache. A null cache entry is removed and queried again. If the
        /// row is missing, a message is shown and stiffenerPartId is set to null, which makes
        /// addCutoutForStiffener skip this stiffener.
        /// </summary>
        public static void getStiffenerInfo(ObjRef stfner, int index)
        {
            SeparateStiffenerTable record = null;

            stiffenerId = getStiffenerId(stfner);

            if (stiffenerRecs.ContainsKey(stiffenerId))
            {
                csLogger.log("Received stiffener record from cache");
                record = stiffenerRecs[stiffenerId];
                if (record == null) stiffenerRecs.Remove(stiffenerId);
            }

            if (record == null)
            {
                int intId = Int32.Parse(stiffenerId);
                using (steelerEntities db = new steelerEntities())
                {
                    db.Database.Connection.Open();
                    record = db.SeparateStiffenerTable.FirstOrDefault(r => r.ID == intId);
                    if (record == null)
                    {
                        csLogger.showMB(string.Format("STIFFENER WITH ID '{0}' DELETED FROM THE DATABASE!", intId));
                        stiffenerPartId = null;
                        return;
                    }
                    stiffenerRecs.Add(stiffenerId, record);
                }
                csLogger.log("Received stiffener record from database");
            }

            byte[] refCurveData = record.refCurve;

            var refms = new MemoryStream();
            refms.Write(refCurveData, 0, refCurveData.Length);
            refms.Position = 0;

            // The reference curve bytes are deserialized straight into sweepLine, which every
            // placement and plane step that follows uses.
            sweepLine = csMethods.DeserializeFromBytes(refCurveData) as Curve;
            stiffenerPartId = record.PartID;

            var profileInfoText = record.ProfileType;
            profileInfoTextG = profileInfoText;
            // getProfileInfo splits the profile text into its type code and four dimensions, in
            // the order width, height, W2 and H2.
            var dimensions = csStiffenerHandler.getProfileInfo(profileInfoText);
            profileType = dimensions.Item1;
            stiffenerWidth = dimensions.Item2;
            stiffenerHeight = dimensions.Item3;
            stiffenerW2 = dimensions.Item4;
            stiffenerH2 = dimensions.Item5;

            csEnum.InOut tmpInOut;
            // If record.InOut names no enum member, TryParse sets the out value to the enum's
            // default.
            Enum.TryParse<csEnum.InOut>(record.InOut, out tmpInOut);
            stiffenerInOut = tmpInOut;
            stiffenerThrow = csEnum.getThrow(record.Throw);

            stiffenerRefCrvAxis = record.RefCrvAxis;

            // Positions prefer the StartPosV2 and EndPosV2 columns and fall back to StartPos and
            // EndPos when those are null. For example, a null StartPosV2 with StartPos 150 gives
            // 150.
            stiffenerStartPos = record.StartPosV2 == null ? (double)record.StartPos : (double)record.StartPosV2;
            stiffenerEndPos = record.EndPosV2 == null ? (double)record.EndPos : (double)record.EndPosV2;

            stiffenerOrientation = record.Orientation;
        }

        /// <summary>
        /// Works out stiffener data from geometry instead of the database. A brep with exactly 10
        /// faces is taken as TB and any other as FB. The sweep line comes from selectedSweepLines
        /// at the same index, and the dimensions are asked from the user. In/out and throw are
        /// found by testing six pairs in order: In/Aft, In/Fwd, In/Center, Out/Aft, Out/Fwd and
        /// Out/Center. If none matches, the previous values stay.
        /// </summary>
        private static void getStiffenerInfoNoDb(ObjRef stfner, int index)
        {
            if (stfner.Brep().Faces.Count == 10)
                profileType = "TB";
            else
                profileType = "FB";

            sweepLine = selectedSweepLines[index].Curve();
            getProfileDimensions(index);

            if (findInoutAndThrow(stfner, csEnum.InOut.In, csEnum.Throw.Aft))
            {
                stiffenerInOut = csEnum.InOut.In;
                stiffenerThrow = csEnum.Throw.Aft;
            }
            else if (findInoutAndThrow(stfner, csEnum.InOut.In, csEnum.Throw.Fwd))
            {
                stiffenerInOut = csEnum.InOut.In;
                stiffenerThrow = csEnum.Throw.Fwd;
            }
            else if (findInoutAndThrow(stfner, csEnum.InOut.In, csEnum.Throw.Center))
            {
                stiffenerInOut = csEnum.InOut.In;
                stiffenerThrow = csEnum.Throw.Center;
            }
            else if (findInoutAndThrow(stfner, csEnum.InOut.Out, csEnum.Throw.Aft))
            {
                stiffenerInOut = csEnum.InOut.Out;
                stiffenerThrow = csEnum.Throw.Aft;
            }
            else if (findInoutAndThrow(stfner, csEnum.InOut.Out, csEnum.Throw.Fwd))
            {
                stiffenerInOut = csEnum.InOut.Out;
                stiffenerThrow = csEnum.Throw.Fwd;
            }
            else if (findInoutAndThrow(stfner, csEnum.InOut.Out, csEnum.Throw.Center))
            {
                stiffenerInOut = csEnum.InOut.Out;
                stiffenerThrow = csEnum.Throw.Center;
            }
        }

        /// <summary>
        /// Tests one in/out and throw guess. The stiffener cross section is placed on the sweep
        /// line with two orientations and three sideways offsets. One placement is picked from the
        /// guessed side and throw. The guess matches when that placement's first curve meets the
        /// stiffener brep in exactly 8 overlap curves.
        /// </summary>
        private static bool findInoutAndThrow(ObjRef stiffener, csEnum.InOut testInOut, csEnum.Throw testThrowText)
        {
            csEnum.Throw testThrow = testThrowText;

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Brep portal = containerPart.Brep();
            Curve[] crossSectionCrvs = getCrossSection();

            int distX;
            // The sweep line is split into one segment per 1000 units of length, rounded to the
            // nearest integer, with a minimum of 2. For example, 1400 gives 1, which is raised to
            // 2, and 5300 gives 5.
            if (Convert.ToInt32((sweepLine.GetLength() / 1000)) < 2)
                distX = 2;
            else
                distX = Convert.ToInt32((sweepLine.GetLength() / 1000));

            Point3d[] divPts;
            double[] dist = sweepLine.DivideByCount(distX, true, out divPts);
            Plane[] frames = sweepLine.GetPerpendicularFrames(dist);

            portal.Flip();
            FormPlaceStiffeners.onPartBrep = containerPart.Brep();
            FormPlaceStiffeners.refCurve = sweepLine;
            Surface stiffenerExtrusionTarget = csStiffenerHandler.getSweeplineFace(FormPlaceStiffeners.onPartBrep, ref sweepLine, false);
            List<Curve> crvPoints = new List<Curve>();
            int stiffenerOrder = 0;
            foreach (Point3d item1 in divPts)
            {
                Point3d miniMidRefPt = item1;

                // Each set of copies is shifted by half the stiffener width to the left and right
                // of the centred copy.
                Curve[] tmpStfProfileAft = crossSectionCrvs.Duplicate();
                Curve[] tmpStfProfileLeft = crossSectionCrvs.Duplicate();
                tmpStfProfileLeft.Transform(Transform.Translation(new Vector3d(-stiffenerWidth / 2, 0, 0)));
                Curve[] tmpStfProfileRight = crossSectionCrvs.Duplicate();
                tmpStfProfileRight.Transform(Transform.Translation(new Vector3d(+stiffenerWidth / 2, 0, 0)));
                Curve[] tmpStfProfileFwd = crossSectionCrvs.Duplicate();
                Curve[] tmpStfProfileLeftFwd = crossSectionCrvs.Duplicate();
                tmpStfProfileLeftFwd.Transform(Transform.Translation(new Vector3d(-stiffenerWidth / 2, 0, 0)));
                Curve[] tmpStfProfileRightFwd = crossSectionCrvs.Duplicate();
                tmpStfProfileRightFwd.Transform(Transform.Translation(new Vector3d(+stiffenerWidth / 2, 0, 0)));

                double uMid, vMid;
                stiffenerExtrusionTarget.ClosestPoint(miniMidRefPt, out uMid, out vMid);
                Plane frame;
                stiffenerExtrusionTarget.FrameAt(uMid, vMid, out frame);
                // The frame at a point is rebuilt from the sweep face normal and aligned to the Z
                // axis of the curve's perpendicular frame at the same division. It is then flipped
                // and turned a quarter turn and a three-quarter turn about its Y axis.
                frame = new Plane(miniMidRefPt, stiffenerExtrusionTarget.NormalAt(uMid, vMid));
                Plane sticker = frames[stiffenerOrder];
                frame = csMethods.AlignPlane(frame, sticker.ZAxis);
                Point3d rstPnt = frame.Origin;
                Vector3d yax = frame.YAxis;
                frame.Flip();
                Plane frameAft = frame.Clone();
                frameAft.Rotate(3 * 0.5 * Math.PI, yax, miniMidRefPt);
                frame.Rotate(0.5 * Math.PI, yax, miniMidRefPt);

                Transform pl1Fwd = Transform.PlaneToPlane(Plane.WorldXY, frame);
                Transform targetPlane = Transform.PlaneToPlane(Plane.WorldXY, frameAft);

                tmpStfProfileAft.Transform(pl1Fwd);
                tmpStfProfileLeft.Transform(pl1Fwd);
                tmpStfProfileRight.Transform(pl1Fwd);
                tmpStfProfileFwd.Transform(targetPlane);
                tmpStfProfileLeftFwd.Transform(targetPlane);
                tmpStfProfileRightFwd.Transform(targetPlane);

                csStiffenerEditer.inOut = testInOut;

                #region aft or fwd
                //ToCheckIf the stiffener is AFT or FWD            
                Curve[] formulresult, formulresultLeft, formulresultRight;
                Vector3d divs;
                Plane chosenFrame;
                Point3d origSt = new Point3d(frame.Origin);
                Vector3d refOrig = frame.YAxis;
                origSt.Transform(Transform.Translation(refOrig * 20));

                Point3d origTheSt = new Point3d(frameAft.Origin);
                Vector3d refTheOrig = frameAft.YAxis;
                origTheSt.Transform(Transform.Translation(refTheOrig * 20));
                // setInOutThrow compares points 20 units along each candidate frame's Y axis. A
                // result of 1 keeps the quarter-turn copies, and any other result keeps the
                // three-quarter-turn copies.
                int firSecOrThird = csStiffenerHandler.setInOutThrow(origSt, origTheSt, csStiffenerEditer.inOut);
                if (firSecOrThird == 1)
                { formulresult = tmpStfProfileAft; formulresultLeft = tmpStfProfileLeft; formulresultRight = tmpStfProfileRight; divs = frame.YAxis; chosenFrame = frame; }
                else
                { formulresult = tmpStfProfileFwd; formulresultLeft = tmpStfProfileLeftFwd; formulresultRight = tmpStfProfileRightFwd; divs = frameAft.YAxis; chosenFrame = frameAft; }
                #endregion

                #region Difference Control between Container part and Stiffener Orig
                FormPlaceStiffeners.onPartBrep = containerPart.Brep();
                FormPlaceStiffeners.getContainerBrepThicknessNoDb();
                csStiffenerEditer.brepDirectionVec = FormPlaceStiffeners.brepDirectionVec;

                Point3d target = new Point3d(chosenFrame.Origin);
                target.Transform(Transform.Translation(chosenFrame.YAxis * 20));

                // When MovedRefCurveCloser returns true, all three chosen copies slide along the
                // chosen Y axis by the container plate's thickness.
                if (csStiffenerHandler.MovedRefCurveCloser(divs, target, miniMidRefPt, csStiffenerEditer.onPartBrep, csStiffenerEditer.brepDirectionVec))
                {
                    Transform slide = Transform.Translation(divs * FormPlaceStiffeners.brepThickness * 1);
                    formulresult.Transform(slide);
                    formulresultLeft.Transform(slide);
                    formulresultRight.Transform(slide);
                }
                #endregion

                // The distances from a fixed point to the starts of the left and right copies
                // decide the throw side. Down, Ps and Aft take the copy whose distance is larger,
                // and Up, Stb and Fwd take the one whose distance is smaller. Equal distances and
                // any other throw use the centred copy. For example, with left 100 and right 120,
                // Aft takes right and Fwd takes left.
                Point3d src = new Point3d(0, 0, 12000);
                Point3d srcDist1 = formulresult[0].PointAtStart;
                Point3d srcDist2 = formulresultLeft[0].PointAtStart;
                Point3d srcDist3 = formulresultRight[0].PointAtStart;
                double srcOrigDist2 = srcDist2.DistanceTo(src);
                double srcOrigDist3 = srcDist3.DistanceTo(src);

                Curve[] chosenCrv;

                if (testThrowText == csEnum.Throw.Down | testThrowText == csEnum.Throw.Ps | testThrowText == csEnum.Throw.Aft)
                {

                    if (srcOrigDist3 > srcOrigDist2)
                    {
                        chosenCrv = formulresultRight;
                    }
                    else if (srcOrigDist3 == srcOrigDist2)
                        chosenCrv = formulresult;
                    else
                        chosenCrv = formulresultLeft;
                }
                else if (testThrowText == csEnum.Throw.Up | testThrowText == csEnum.Throw.Stb | testThrowText == csEnum.Throw.Fwd)
                {

                    if (srcOrigDist3 > srcOrigDist2)
                    {
                        chosenCrv = formulresultLeft;
                    }
                    else if (srcOrigDist3 == srcOrigDist2)
                        chosenCrv = formulresult;
                    else
                        chosenCrv = formulresultRight;
                }
                else
                    chosenCrv = formulresult;

                portal.Flip();
                Point3d[] sectEvt;
                Curve[] intEvt;
                // The 0.1 tolerance matches the one used for the other intersection and split
                // calls in this class.
                Intersection.CurveBrep(chosenCrv[0], stiffener.Brep(), 0.1, out intEvt, out sectEvt);

                if (intEvt.Length == 8)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns the plain stiffener section cached under profileInfoTextG alone. On a miss it
        /// rebuilds the profile text as width x height + W2 x H2 with current-culture number
        /// formatting, for example "100x10+0x0". For FB, TB or HP, csStiffenerEditer draws the
        /// section, and a duplicate of csStiffenerEditer.crossSectionCrvs is cached.
        /// </summary>
        private static Curve[] getCrossSection()
        {
            Curve[] crossSectionCrvsTemp = null;
            if (stiffenerCSs.ContainsKey(profileInfoTextG))
            {
                crossSectionCrvsTemp = stiffenerCSs[profileInfoTextG];
            }
            else
            {
                string stiffenerTextTemp = stiffenerWidth.ToString() + "x" + stiffenerHeight.ToString() + "+" + stiffenerW2.ToString() + "x" + stiffenerH2.ToString();

                switch (profileType)
                {
                    case "FB":
                        csStiffenerEditer.drawFlatBar(stiffenerTextTemp);
                        break;
                    case "TB":
                        csStiffenerEditer.DrawTBar(stiffenerTextTemp);
                        break;
                    case "HP":
                        csStiffenerEditer.drawHPBar(stiffenerTextTemp, -1, -1);
                        break;
                }
                crossSectionCrvsTemp = csStiffenerEditer.crossSectionCrvs.Duplicate();
                stiffenerCSs.Add(profileInfoTextG, crossSectionCrvsTemp);
            }

            return crossSectionCrvsTemp;
        }



        /// <summary>
        /// On the first visit to an index, asks the user to pick one curve for each dimension and
        /// stores the lengths; W2 and H2 are asked only for TB. Later visits reuse the stored
        /// values. Indexes must be visited in order 0, 1, 2 and so on, because Add appends to the
        /// end instead of writing at the index.
        /// </summary>
        static void getProfileDimensions(int index)
        {
            if (stiffenerWidthList.Count < index + 1)
            {
                stiffenerWidth = lengthGetter(index, "Width-1");
                stiffenerWidthList.Add(stiffenerWidth);
                csRemap.checkActiveProject();
                stiffenerHeight = lengthGetter(index, "Height-1");
                stiffenerHeightList.Add(stiffenerHeight);
                if (profileType == "TB")
                {
                    stiffenerW2 = lengthGetter(index, "Width-2");
                    stiffenerW2List.Add(stiffenerW2);
                    stiffenerH2 = lengthGetter(index, "Height-2");
                    stiffenerH2List.Add(stiffenerH2);
                }
            }
            else
            {
                stiffenerWidth = stiffenerWidthList[index];
                stiffenerHeight = stiffenerHeightList[index];
                if (profileType == "TB")
                {
                    stiffenerW2 = stiffenerW2List[index];
                    stiffenerH2 = stiffenerH2List[index];
                }
            }
        }

        /// <summary>
        /// Returns the length of one picked curve, or 0 when the pick is cancelled, the curve
        /// cannot be read, or IsShort reports it shorter than the given tolerance. For example,
        /// index 0 with "Width-1" prompts "Select Width-1 of the 1.stiffener".
        /// </summary>
        private static double lengthGetter(int index, string lengthText)
        {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select " + lengthText + " of the " + (index + 1) + ".stiffener");
            go.AcceptNothing(true);
            go.GeometryFilter = ObjectType.Curve;
            GetResult rc = go.GetMultiple(1, 1);

            if (go.CommandResult() != Result.Success)
            {
                return 0;
            }
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoDoc.ActiveDoc.Views.Redraw();

            Curve dimensionLine = go.Objects()[0].Curve();
            if (dimensionLine == null || dimensionLine.IsShort(2.3283064365386963e-10)) return 0;
            return dimensionLine.GetLength();

        }

        /// <summary>
        /// Must run before getProfileDimensions, which appends to these lists and would fail on the
        /// null lists left before the first reset.
        /// </summary>
        internal static void resetProfileDimensions()
        {
            stiffenerH2 = 0; stiffenerW2 = 0; stiffenerWidth = 0; stiffenerHeight = 0;
            stiffenerH2List = new List<double>();
            stiffenerW2List = new List<double>();
            stiffenerWidthList = new List<double>();
            stiffenerHeightList = new List<double>();
        }

        /// <summary>
        /// A StiffenerId user string on the brep geometry takes precedence over the StiffenerID
        /// string on the object attributes. If neither exists, both the static stiffenerId and the
        /// return value are null.
        /// </summary>
        static string getStiffenerId(ObjRef stfner)
        {
            csLogger.log("getting stiffener id of stiffener object{" + stfner.ObjectId.ToString() + "}");
            NameValueCollection strs = new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Object().Attributes.GetUserStrings();
            string[] keys = strs.AllKeys;
            stiffenerId = null;

            string stiffenerIdOfBrep = new ObjRef(RhinoDoc.ActiveDoc, stfner.ObjectId).Brep().GetUserString("StiffenerId");
            if (stiffenerIdOfBrep != null)
            {
                stiffenerId = stiffenerIdOfBrep;
                return stiffenerId;
            }
            else if (keys.Contains("StiffenerID"))
            {
                stiffenerId = strs.Get("StiffenerID");
                return stiffenerId;
            }

            return stiffenerId;
        }





        /// <summary>
        /// getPartData must run first, because it loads the part fields both following calls read,
        /// including partGeometryType, which picks their branches.
        /// </summary>
        public static void updateCutPartData(string _partId, Curve[] cutPartCurves, string cutDataType, Brep brep)
        {
            getPartData(_partId);
            createCutPartInDoc(_partId, cutPartCurves, brep);
            updateCutPartInDb(_partId, cutPartCurves, brep);
        }

        /// <summary>
        /// Deletes every document object with this PartID, then has partgen recreate the part with
        /// the static part attributes. Curve parts are rebuilt from the joined curves, and Surface
        /// and PolySurface parts from the brep. The thickness text uses the invariant culture, so
        /// 12.5 becomes "12.5".
        /// </summary>
        public static void createCutPartInDoc(string partId, Curve[] cutPartCurves, Brep brep)
        {
            csLogger.log("creating cut part{" + partId + "} in document");
            //Add into doc
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            deleteMatchedObjects("PartID", partId);

            switch (partGeometryType)
            {
                case "Curve":
                    partgen.PartOlustur(cutPartCurves, partThrow, partId, partThickness.ToString(CultureInfo.InvariantCulture), partType, partFrame, partBlockNo, partMaterial, partAssemblyName, partCustomName, partCustomNameType,
                             partUnrollNeutralAxis, "");
                    break;
                case "Surface":
                    partgen.SurfacePartOlustur(new[] { brep }, partThrow, partId, partThickness.ToString(CultureInfo.InvariantCulture), partType, partFrame, partBlockNo, partMaterial, partAssemblyName, partCustomName, partCustomNameType,
                             partUnrollNeutralAxis, "");
                    break;
                case "PolySurface":
                    partgen.PolySurfacePartOlustur(new[] { brep }, partThrow, partId, partThickness.ToString(CultureInfo.InvariantCulture), partType, partFrame, partBlockNo, partMaterial, partAssemblyName, partCustomName, partCustomNameType,
                             partUnrollNeutralAxis, "");
                    break;
            }
        }

        private static void deleteMatchedObjects(string key, string value)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] matchedObjs = doc.Objects.FindByUserString(key, value, true);

            if (matchedObjs.Length != 0)
            {
                foreach (RhinoObject matchedObj in matchedObjs)
                {
                    doc.Objects.Delete(matchedObj);
                    csLogger.log("deleted matched object");
                }
            }
        }

        /// <summary>
        /// Returns whether the database holds intersect data for the part in the active project.
        /// The bytes are written to intersectPartBytes and their length is logged.
        /// </summary>
        public static bool checkIfRecordExists(string _partId, string cutDataType)
        {
            bool isCut = false;
            bool isPartExist;
            int projectId;
            var m_dbCommands = new DatabaseCommands(DatabaseHelper.Instance.Connection, QueryLogLevel.Raw);

            m_dbCommands.GetIntersectPartData(_partId, out isPartExist, out intersectPartBytes, out projectId, Properties.Settings.Default.activeProjectId);

            if (isPartExist)
            {
                isCut = true;
                switch (cutDataType)
                {
                    case "cutData":
                        intersectPartBytes = intersectPartBytes;
                        break;
                    case "CurveData":
                        intersectPartBytes = intersectPartBytes;
                        break;
                }

                csLogger.log("Cut record exists, Intersect part data size is " + intersectPartBytes.Length);
            }

            return isCut;
        }

        /// <summary>
        /// Marks the part's PartList row as cut, stores the new cut data and recomputes its weight
        /// values. Curve parts store a NURBS curve array and have their tables rewritten; surface
        /// parts store the serialized brep. Single() throws unless exactly one row matches the part
        /// id in the active project.
        /// </summary>
        public static void updateCutPartInDb(string partId, Curve[] cutPartCurves, Brep brep)
        {
            csLogger.log("updating cut data of " + partId + " at database");
            //Update the Part!
            using (steelerEntities db = new steelerEntities())
            {
                PartList partRec = db.PartList.Where(r => r.PartID.Equals(partId) & r.ProjectID == Properties.Settings.Default.activeProjectId).Single();
                partRec.isCut = 1;

                switch (partGeometryType)
                {
                    case "Curve":
                        // The curves are turned into NURBS so that runCutoutPipeline can read them
                        // back as a NurbsCurve array the next time this part is cut.
                        partRec.cutData = serializeCurve(cutPartCurves.Select(m => m.ToNurbsCurve()).ToArray());
                        updateCurveAndCutoutTable(cutPartCurves, db, partId);
                        break;
                    case "Surface":
                        partRec.cutData = csMethods.fnSerialize(brep).ToArray();
                        break;
                    case "PolySurface":
                        partRec.cutData = csMethods.fnSerialize(brep).ToArray();
                        break;
                }

                // getPartWeight runs after the rebuilt part is in the document, and for curve
                // parts after the table rewrite has been saved. Its first value is the weight, and
                // the other three go into lcgM, tcgM and vcgM.
                var weights = CmdGetPartListReport.getPartWeight(partId, "", null);
                partRec.Weight = weights.Item1;
                partRec.lcgM = weights.Item2;
                partRec.tcgM = weights.Item3;
                partRec.vcgM = weights.Item4;
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Replaces the part's CurveTable and CutoutTable rows. The curve chosen by getMaxAreaCurve
        /// becomes the only CurveTable row, and every other curve becomes a CutoutTable row. The
        /// same bytes are stored as both the data and UnrolledData. For example, an outer loop and
        /// two hole loops give one curve row and two cutout rows.
        /// </summary>
        private static void updateCurveAndCutoutTable(Curve[] cutPartCurves, steelerEntities dbase, string partId)
        {
            csLogger.log("updating Curve and Cutout table records of " + partId);

            // deleting previous curve's and cutout's data 
            foreach (CurveTable curveRec in dbase.CurveTable.Where(r => r.PartID == partId & r.ProjectID == Properties.Settings.Default.activeProjectId))
                dbase.CurveTable.Remove(curveRec);
            foreach (CutoutTable cutoutRec in dbase.CutoutTable.Where(r => r.PartID == partId & r.ProjectID == Properties.Settings.Default.activeProjectId))
                dbase.CutoutTable.Remove(cutoutRec);

            Curve[] cutPrtCrvs = cutPartCurves.Select(m => m.ToNurbsCurve().DuplicateCurve() as Curve).ToArray();
            Curve observedCurve = csMethods.getMaxAreaCurve(cutPrtCrvs);

            foreach (Curve curve in cutPrtCrvs)
            {
                // == compares references here, so this relies on getMaxAreaCurve returning an
                // element of cutPrtCrvs.
                if (curve == observedCurve) // To save bounding box curve of part in curve table
                    dbase.CurveTable.Add(new CurveTable
                    {
                        PartID = partId,
                        CurveData = csMethods.fnSerialize(curve).ToArray(),
                        UnrolledData = csMethods.fnSerialize(curve).ToArray(),
                        ProjectID = Properties.Settings.Default.activeProjectId
                    });
                else
                    dbase.CutoutTable.Add(new CutoutTable
                    {
                        PartID = partId,
                        CutoutData = csMethods.fnSerialize(curve).ToArray(),
                        UnrolledData = csMethods.fnSerialize(curve).ToArray(),
                        ProjectID = Properties.Settings.Default.activeProjectId
                    });
            }

            // This save also commits the isCut flag and cutData already set on the PartList row by
            // the caller.
            dbase.SaveChanges();
        }

        /// <summary>
        /// Writes the NURBS curve array to a memory stream with BinaryFormatter and returns the
        /// bytes, the form runCutoutPipeline tries first when it reads cut data back.
        /// </summary>
        public static byte[] serializeCurve(NurbsCurve[] cutPartCurves)
        {
            var ms = new MemoryStream();
            var bf1 = new BinaryFormatter();
            bf1.Serialize(ms, cutPartCurves);
            return ms.ToArray();
        }

        public static void getPartData(string partId)
        {
            csLogger.log("getting part data of " + partId + " from database");
            bool dataTypes = false;

            GetDocObjectData(partId);

            var m_dbCommands = new DatabaseCommands(DatabaseHelper.Instance.Connection, QueryLogLevel.Raw);
            // Fills thickness, nesting, block, type, frame, throw, plane, normal, material id,
            // project id, geometry type and custom names from the part's PartList row in the
            // active project.
            m_dbCommands.GetPartList(partId, out partThickness, out partNested, out partBlockNo, out partType, out partFrame, out partThrow, out partPlane, out partNormal, out partMaterialID, out partProjectID, out partGeometryType, Properties.Settings.Default.activeProjectId, out partCustomName, out partCustomNameType);

        }

        /// <summary>
        /// Reads the assembly name and neutral-axis state from the first Brep with this PartID.
        /// When none exists, First() throws, the catch swallows it, and both fields keep their
        /// earlier values. runCutoutPipeline relies on this by calling it before the part is
        /// deleted.
        /// </summary>
        private static void GetDocObjectData(string partId)
        {
            try
            {
                var partRef = RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", partId, true).Where(r => r.Geometry is Brep).First();
                partAssemblyName = partRef.Attributes.GetUserString("NDAssemblyName");
                partUnrollNeutralAxis = partRef.GetNeutralAxisState();
            }
            catch { }
        }

        private static void getPartDataNoDb()
        {
            // Reads the thickness from FormPlaceStiffeners.getBrepThickness with a null argument
            // instead of from the database.
            partThickness = FormPlaceStiffeners.getBrepThickness(null);
        }
    }
}
