/*
 * Rhino command nsMirror mirrors selected parts, stiffeners and profiles across a plane and
 * registers each copy as a new defined object through the data layer. RunCommand repeats a
 * selection prompt until objects are picked, asks for a plane (world ZX by default) and passes the
 * selection to mirrorDefinedObjs. The selection is split by user strings. Parts are mirrored
 * first, and their new objects are keyed by the original part ID so that stiffeners can be placed
 * on the mirrored parts. Profiles are rebuilt on their own. Part definition runs through
 * CmdDefinePart, steered by static fields and settings that are set before each definition and
 * reset after it.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("d76bc9fc-0bce-4787-8edb-22e7e33f50bc")]
    [CommandStyle(Style.ScriptRunner)]
    public class CmdMirror : Rhino.Commands.Command
    {
        /// <summary>
        /// Set from the source part in defineMirroredOrigin before each definition. They are
        /// internal static, so after the command they still hold the values of the last part that
        /// was processed.
        /// </summary>
        internal static string Material;
        internal static string Thickness;
        internal static string Block;
        internal static string Type;
        /// <summary>
        /// Assigned by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdMirror _instance;
        public CmdMirror()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdMirror command.</summary>
        public static CmdMirror Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsMirror"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] rhObjs;
            // Picking the CopyCustomMarkers option does not end selection: the setting is flipped
            // and saved, and the prompt is shown again with the new value.
            while(true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select defined parts, stiffeners, or profiles");
                go.AcceptNothing(false);
                             
                go.GeometryFilter = ObjectType.Brep;

                go.AddOption("CopyCustomMarkers", TalnoLor.Properties.Settings.Default.mirrorCopyCustomMarkers);

                // maximumNumber 0 puts no upper limit on the selection, and at least one Brep is
                // required.
                GetResult res1 = go.GetMultiple(minimumNumber: 1, maximumNumber: 0);

                if (res1 == GetResult.Option)
                {
                    // Any stored value other than "Yes" becomes "Yes", so an unset or unexpected
                    // value toggles to "Yes".
                    if (TalnoLor.Properties.Settings.Default.mirrorCopyCustomMarkers == "Yes") TalnoLor.Properties.Settings.Default.mirrorCopyCustomMarkers = "No";
                    else TalnoLor.Properties.Settings.Default.mirrorCopyCustomMarkers = "Yes";
                    //update the registery with mirrorCopyCustomMarkers
                    TalnoLor.Properties.Settings.Default.Save();
                    continue;
                }
                // Cancel, Escape or any other non-object result ends the command with Cancel
                // before a plane is asked for.
                if (res1 != GetResult.Object) return Result.Cancel;
                rhObjs = go.Objects();
                break;
            }

            Plane mirrorPlane;
            // The returned Result is not checked; GetPlane returns Success on every path, and
            // mirrorPlane always holds a usable plane.
            GetPlane(out mirrorPlane);
            mirrorDefinedObjs(rhObjs, mirrorPlane);



            doc.Views.Redraw();
            csLogger.log("Done.");
            return Result.Success;
        }

        private Result GetPlane(out Plane mirrorPlane)
        {
            // World ZX has its normal along Y, so the default mirror maps y to -y. For example,
            // (1, 2, 3) becomes (1, -2, 3).
            mirrorPlane = Plane.WorldZX;
            GetOption getOp = new GetOption();
            getOp.SetCommandPrompt("Press any key to mirror from centerline");
            getOp.AddOption("SelectCustomPlane");
            // Any result other than the option, such as Enter, a key press or cancel, keeps the
            // default world ZX plane.
            var getOpRes = getOp.Get();
            if (getOpRes == GetResult.Option)
            {
                var res =RhinoGet.GetPlane(out mirrorPlane);
                // A failed or cancelled custom plane pick falls back to world ZX rather than
                // ending the command.
                if (res != Result.Success) mirrorPlane = Plane.WorldZX;
            }

            return Result.Success;
        }

        private void mirrorDefinedObjs(ObjRef[] objRefs, Plane mirrorPlane)
        {
            // An object lands in each list whose user string it carries. Selected Breps with none
            // of the three IDs are ignored.
            var partRefs =
                objRefs.Where(r => r.Object().Attributes.GetUserString("PartID") != null).ToList();
            var stiffenerRefs =
                objRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null).ToList();
            var profileRefs =
                objRefs.Where(r => r.Object().Attributes.GetUserString("NSProfileID") != null).ToList();

            // The order is required: stiffener placement looks up the mirrored part objects in the
            // dictionary this call returns.
            var mirroredIDs = mirrorAndDefineParts(partRefs, mirrorPlane);
            placeStiffenersOnMirrorObjs(mirroredIDs, stiffenerRefs, mirrorPlane);
            MirrorProfiles(profileRefs, mirrorPlane);
        }

        private void MirrorProfiles(List<ObjRef> profileRefs, Plane mirrorPlane)
        {
            // Each profile record is rebuilt from its mirrored path curve, points and plane rather
            // than by mirroring its Brep.
            var profiles = repoProfile.GetObjects(profileRefs.ToArray());
            foreach (var profile in profiles)
            {
                try
                {
                    // The tuple holds the profile type and four section dimensions, which are
                    // passed unchanged to GetBreps.
                    var prfInfo = csStiffenerHandler.getProfileInfo(profile.ProfileName);
                    var selectedType = prfInfo.Item1;
                    var flangeLenght_A = prfInfo.Item2;
                    var flangeLenght_B = prfInfo.Item3;
                    var bulbArc_D = prfInfo.Item4;
                    var bulbArcD = prfInfo.Item5;
                    var doc = RhinoDoc.ActiveDoc;
                    // The curve from the record is mirrored in place and added to the document,
                    // and the new curve becomes the sweep path for the rebuilt profile.
                    var curveDupe = profile.Curve;
                    curveDupe.Transform(Transform.Mirror(mirrorPlane));
                    var newCurveGuid = doc.Objects.AddCurve(curveDupe);
                    var mirroredCurveRef = new List<ObjRef>() { new ObjRef(newCurveGuid) };
                    var crossSectionCurves = Logic.Handlers.csProfileHandler.GetCrossSectionCurves(profile.ProfileType, profile.ProfileName, profile.Material);
                    // The start and end points are mirrored with the same transform so that they
                    // stay on the mirrored curve.
                    var stPtMilr = new Point3d(profile.StartPt);
                    stPtMilr.Transform(Transform.Mirror(mirrorPlane));
                    var edPtMilr = new Point3d(profile.EndPt);
                    edPtMilr.Transform(Transform.Mirror(mirrorPlane));
                    var mirroredstartPts = new List<(ObjRef, Point3d)>() { (mirroredCurveRef[0], stPtMilr) };
                    var mirroredEndPts = new List<(ObjRef, Point3d)>() { (mirroredCurveRef[0], edPtMilr) };

                    var plane = new Plane(profile.Plane);
                    plane.Transform(Transform.Mirror(mirrorPlane));
                    var planes = new List<Plane>() { plane };
                    // The largest of the four dimensions is passed as its own argument. For
                    // example, 100, 50, 0 and 12 give 100.
                    var max = new[] { flangeLenght_A, flangeLenght_B, bulbArc_D, bulbArcD }.Max();
                    var breps = csProfileHandler.GetBreps(crossSectionCurves, mirroredCurveRef,
                        mirroredstartPts, mirroredEndPts, planes, profile.StartCut, profile.EndCut, flangeLenght_A, max, flangeLenght_B,
                        bulbArc_D, selectedType);

                    // If no Breps are produced, a message box is shown and this profile is
                    // skipped; the rest of the profiles still run.
                    if (breps.Count == 0)
                    {
                        csLogger.showMB("Failed to generate profile(s)!");
                        continue;
                    }
                    // The database records are created before the Breps are added to the document,
                    // and the returned order and IDs are passed to AddToDocAndSetAttrs.
                    var (orderedObjects, intIDs) = repoProfile.Create(breps, mirroredCurveRef, mirroredstartPts, mirroredEndPts, planes,
                        profile.MaterialID, profile.ProfileTypeID, profile.StartCut, profile.EndCut, profile.StartExtension, profile.EndExtension);

                    bool is2DMirror = false;
                    // The 2D flag comes from the source object's NSGetProfile2D user string.
                    // bool.Parse throws when the string is missing or is not True or False, and
                    // the flag then stays false.
                    try
                    {
                        is2DMirror = bool.Parse(new ObjRef(profile.docGuid).Object().Attributes.GetUserString("NSGetProfile2D"));
                    }
                    catch { }

                    csProfileHandler.AddToDocAndSetAttrs(breps, orderedObjects, intIDs, profile.MaterialID, profile.Material, profile.ProfileType, profile.ProfileName, is2DMirror, "");
                    csLogger.log("{" + profile.Number + " - " + profile.ProfileName + " } profile mirrored.");
                }
                catch (Exception e)
                {
                    // A failure on one profile is logged and the loop moves on to the next
                    // profile.
                    csLogger.errLog(e.ToString());
                }
            }
        }

        private void placeStiffenersOnMirrorObjs(Dictionary<string, RhinoObject> partIdMirrorObjs, List<ObjRef> stiffenerRefs,
            Plane mirrorPlane)
        {
            // The stiffener records are looked up by the StiffenerID user strings of the selected
            // objects.
            var stiffeners = repoStiffener.getFromIds(
                stiffenerRefs.Select(r => r.Object().Attributes.GetUserString("StiffenerID")).ToList());

            if (stiffeners == null) return; // deleted stiffener

            foreach (var stiffener in stiffeners)
            {
                try
                {
                    // The stiffener is placed on the mirrored copy of its host part. If that part
                    // was not selected or failed to mirror, the lookup throws, and the stiffener
                    // is logged and skipped by the catch below.
                    var mirrorOnPart = partIdMirrorObjs[stiffener.onPartId];
                    var curveDupe = stiffener.rawSweepCurve;
                    curveDupe.Transform(Transform.Mirror(mirrorPlane));

                    // Cutout centres are mirrored on the stiffener's own cutout objects, which are
                    // later stored under the new stiffener ID.
                    foreach (var cc in stiffener.customCutouts)
                    {
                        var miltCenter = new Point3d(cc.Center);
                        miltCenter.Transform(Transform.Mirror(mirrorPlane));
                        cc.Center = miltCenter;
                    }

                    // The original cuts are captured before the possible swap below, so the swap
                    // reads values it has not yet overwritten.
                    var startCut = stiffener.startCut;
                    var endCut = stiffener.endCut;

                    // The dot product with the Y unit vector is exactly ±1 only when the plane
                    // normal lies along Y, as with the world ZX default (normal (0,1,0) gives 1).
                    // A tilted plane gives a value in between and skips the reversal, cut swap and
                    // throw flip.
                    var mirrorPlaneNormal = mirrorPlane.Normal * new Vector3d(0, 1, 0);
                    if (mirrorPlaneNormal == 1 || mirrorPlaneNormal == -1)
                    {
                        // mirrorPlane Normal is Y axis
                        curveDupe.Reverse();
                    }

                    // For Y-axis stiffeners under a Y-normal mirror, the start and end cuts are
                    // exchanged to follow the reversed curve direction.
                    if (stiffener.refCrvAxis == "Y")
                    {
                        if (mirrorPlaneNormal == 1 || mirrorPlaneNormal == -1)
                        {
                            // mirrorPlane Normal is Y axis
                            stiffener.startCut = endCut;
                            stiffener.endCut = startCut;
                        }
                    }
                    // recalculate refCrvAxis for mirrored curve while mirorCrv is dif than stiff crv
                    FormPlaceStiffeners.refCrvAxis =
                        CmdAddFacePlate.getRefCrvAx(curveDupe);
                    // The axis computed from the mirrored curve is stored statically on
                    // FormPlaceStiffeners. The stiffener's own refCrvAxis keeps its original
                    // value, which the next check reads.
                    stiffener.rawSweepCurve = curveDupe;
                    // For X or Z stiffeners with a non-centre throw under a Y-normal mirror,
                    // Positive becomes Negative. Every other non-centre value becomes Positive.
                    if ((stiffener.refCrvAxis == "X" || stiffener.refCrvAxis == "Z") &&
                        stiffener.thrw != csEnum.Throw.Center)
                    {
                        if (mirrorPlaneNormal == 1 || mirrorPlaneNormal == -1)
                        {
                            // mirrorPlane Normal is Y axis
                            stiffener.thrw = stiffener.thrw == csEnum.Throw.Positive ? csEnum.Throw.Negative : csEnum.Throw.Positive;
                        }
                    }

                    // The mirrored stiffener is created on the mirrored part without opening the
                    // form. Its new numeric ID is read back from the created object's StiffenerID
                    // user string, and Convert.ToInt32 throws if that string is not numeric.
                    var createdObjGuid = FormPlaceStiffeners.addStiffenerWithoutForm(new ObjRef(mirrorOnPart), stiffener);
                    var newStiffenerId =
                        Convert.ToInt32(new ObjRef(createdObjGuid).Object().Attributes.GetUserString("StiffenerID"));

                    // The mirrored cutouts are stored under the new stiffener ID, not the original
                    // one.
                    repoStiffenerCustomCutout.Add(newStiffenerId, stiffener.customCutouts);
                    csLogger.log("{" + stiffener.recID + " - " + stiffener.profile + " } stiffener mirrored.");
                }
                catch (Exception e)
                {
                    csLogger.errLog(e.ToString());
                }
            }
        }


        /// <summary>
        /// Returns a map from each original PartID to its mirrored, defined object. Parts missing
        /// from the database or failing definition are logged and left out of the map, so
        /// stiffeners on them fail the later lookup.
        /// </summary>
        private Dictionary<string, RhinoObject> mirrorAndDefineParts(List<ObjRef> partRefs, Plane mirrorPlane)
        {
            var result = new Dictionary<string, RhinoObject>();
            var id = Properties.Settings.Default.activeProjectId;

            foreach (var partRef in partRefs)
            {
                var partId = partRef.Object().Attributes.GetUserString("PartID");
                var part = repoPart.getObject(partId);
                if (part == null)
                {
                    csLogger.err("PART " + partId + " IS DELETED FROM THE DATABASE!");
                    continue;
                }

                var (mirroredCrvOrg, mirroredBrepOrgs) = getMirroredOrigins(part, mirrorPlane);
                var mirroredObj = defineMirroredOrigin(mirroredCrvOrg, mirroredBrepOrgs, part);
                if (mirroredObj == null)
                {
                    csLogger.err("PART " + partId + " COULD NOT BE MIRRORED!");
                    continue;
                }
                // Custom markers are copied only when the CopyCustomMarkers setting is "Yes".
                if (Properties.Settings.Default.mirrorCopyCustomMarkers == "Yes")
                {
                    var markers = repoMarker.getCustomMarkers(part.projectId, part.partId);
                    mirrorMarkers(markers, part, mirrorPlane, mirroredObj);
                }
                result.Add(partId, mirroredObj);
                csLogger.log("{" + partId + "} part mirrored.");
            }

            return result;
        }

        /// <summary>
        /// These statics hold non-default values only around the CmdDefinePart.defineBrep call in
        /// defineMirroredOrigin, and they are reset right after it.
        /// </summary>
        internal static bool doAutoDefine = false;
        internal static csEnum.Throw thrw = csEnum.Throw.Unset;

        /// <summary>
        /// Each marker curve is deserialized, mirrored and reserialized, then inserted as a new
        /// Marker row on the mirrored part. The original rows are left unchanged.
        /// </summary>
        private void mirrorMarkers(List<Marker> recs, csPart part, Plane mirrorPlane, RhinoObject mirrorObj)
        {
            var mirrorPartId = mirrorObj.Attributes.GetUserString("PartID");



            using (var ctx = new steelerEntities())
            {
                foreach (var rec in recs)
                {
                    var orgMarker = csMethods.DeserializeFromBytes(rec.MarkerData) as Curve;
                    orgMarker.Transform(Transform.Mirror(mirrorPlane));

                    var markerData = csMethods.serializeCurve(orgMarker);
                    byte[] unrolledData = null;
                    // For Curve-type parts the unrolled data is the same mirrored curve data; for
                    // other parts it is left null.
                    if (part.partType == "Curve")
                        unrolledData = markerData;
                    ctx.Marker.Add(new Marker()
                    {
                        markingPartID = rec.markingPartID,
                        MarkerData = markerData,
                        UnrolledData = unrolledData,
                        containerPartID = mirrorPartId,
                        fromStiffener = false,
                        onOtherSide = false,
                        ProjectID = part.projectId
                    });
                    // Changes are saved after each marker, so markers added before a failure stay
                    // stored.
                    ctx.SaveChanges();
                }
            }
        }

        #region METHODS

        /// <summary>
        /// Defines the mirrored object as NS part.
        /// </summary>
        /// <param name="curveOrigins">If not null, it will create brep from curve. Has priority over parameter-2</param>
        /// <param name="brepOrigins">If not null and curveOrigins=null, it will create create part from brep</param>
        /// <param name="part">Orginal part object</param>
        /// <returns></returns>
        private RhinoObject defineMirroredOrigin(Curve[] curveOrigins, Brep[] brepOrigins, csPart part)
        {
            // The source part's material, thickness, block and type are published through the
            // static fields before definition starts.
            Material = part.materialName;
            Thickness = part.thicknessStr;
            Block = part.block;
            Type = part.type;

            var doc = RhinoDoc.ActiveDoc;

            // Curve origins take priority: planar Breps are built from them with tolerance 0.1,
            // which replaces any brepOrigins argument.
            if (curveOrigins != null)
                brepOrigins = Brep.CreatePlanarBreps(curveOrigins, 0.1);

            var origGuid = Guid.Empty;

            // Only the first Brep is used. A multi-face Brep is added after SimplifyPolySurface,
            // and a single face is duplicated into its own Brep.
            if (brepOrigins[0].Faces.Count > 1)
            {
                origGuid = doc.Objects.AddBrep(csPartHandler.SimplifyPolySurface(brepOrigins[0]));

            }
            else origGuid = doc.Objects.AddBrep(brepOrigins[0].Faces[0].DuplicateFace(true));

            // The auto-define setting and the statics below are set just for this definition and
            // restored after it.
            Properties.Settings.Default.autoDefCrvOri = true;
            Properties.Settings.Default.Save();
            doAutoDefine = true;
            // CmdDefinePart is given a one-element selection at index 0, pointing at the Brep just
            // added.
            CmdDefinePart.allBreps = new[] { new ObjRef(origGuid) };
            CmdDefinePart.brepIndex = 0;
            thrw = part.thrw;
            var defined = false;
            try
            {
                // Any exception from the definition is caught, so the reset below runs whether it
                // succeeds or fails.
                CmdDefinePart.defineBrep(new ObjRef(origGuid), "", "", "");
                defined = true;
            }
            catch (Exception e)
            {
                csLogger.errLog(e.ToString());
            }

            // The state is restored to its defaults and the setting is saved back, even after a
            // failed definition.
            doAutoDefine = false;
            thrw = csEnum.Throw.Unset;
            Properties.Settings.Default.autoDefCrvOri = false;
            Properties.Settings.Default.Save();

            // On success the new part is looked up by the GUID that FormDefinePart recorded; on
            // failure null tells the caller to skip this part.
            if (!defined) return null;
            return new ObjRef(FormDefinePart.createdPartGuid).Object();
        }

        /// <summary>
        /// Curve-type parts mirror their curve origins; all other parts mirror their single origin
        /// Brep. ToArray copies only references, so the transforms act on the curve and Brep
        /// objects held by the part itself.
        /// </summary>
        private (Curve[] mirroredCrvOrg, Brep[] mirroredBrepOrgs) getMirroredOrigins(csPart part, Plane mirrorPlane)
        {
            Curve[] mirroredCrvOrg = null;
            Brep[] mirroredBrepOrgs = null;
            if (part.partType == "Curve")
            {
                mirroredCrvOrg = part.crvOrigins.ToArray();
                if (mirroredCrvOrg != null)
                {
                    foreach (var crv in mirroredCrvOrg) crv.Transform(Transform.Mirror(mirrorPlane));
                }
            }
            else
            {
                mirroredBrepOrgs = new[] { part.originBrep };
                if (mirroredBrepOrgs != null)
                {
                    foreach (var brepOrg in mirroredBrepOrgs) brepOrg.Transform(Transform.Mirror(mirrorPlane));
                }
            }

            return (mirroredCrvOrg, mirroredBrepOrgs);
        }

        #endregion
    }
}
