/*
 * Turns selected surfaces into face-plate stiffeners that run along each surface's centre line.
 * For every picked surface, a reference curve is found by offsetting the longest edge across the
 * face by half the shortest edge length. That shortest length is also kept as the part thickness.
 * A loop of command-line options edits width, height, type, cuts, extensions, splits and curve
 * direction. Each edit saves to the application settings and rebuilds a display-conduit preview of
 * the resulting Breps. On Enter, the width and height are cached and one stiffener per reference
 * curve is added through the stiffener-placement form's static API.
 */
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace TalnoLor
{
    /// <summary>
    /// Rhino command "nsAddFacePlate"; its state lives in static fields so that other code can
    /// refresh the preview between runs.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdAddFacePlate : Command
    {
        /// <summary>
        /// Surfaces picked in the latest run, kept so that EndTypePreviewUpdate can rebuild the
        /// preview after the command prompt has returned.
        /// </summary>
        internal static ObjRef[] _srfRefs;
        private static CmdAddFacePlate _instance;
        /// <summary>
        /// Single preview conduit shared by all static methods; updateConduit replaces it with a
        /// new instance each time, so only the latest preview is drawn.
        /// </summary>
        private static csStiffenerConduit Conduit = new csStiffenerConduit(null);
        public CmdAddFacePlate()
        {
            _instance = this;
        }

        /// <summary>
        /// Returns the object stored by the constructor, so it stays null until the command object
        /// has been created.
        /// </summary>
        public static CmdAddFacePlate Instance => _instance;

        public override string EnglishName => "nsAddFacePlate";

        /// <summary>
        /// Lets the user pick one or more surfaces, or faces of objects; a cancelled or failed pick
        /// returns that result without touching the cached surfaces.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result result;
            ObjRef[] srfRefs;
            result = RhinoGet.GetMultipleObjects("Select surface(s)", false, ObjectType.Surface, out srfRefs);
            if (result != Result.Success)
                return result;

            // Stored before building so that a later EndTypePreviewUpdate works on the same
            // selection.
            _srfRefs = srfRefs;
            return createFBFromSrfs(srfRefs, doc);
        }

        /// <summary>
        /// Drives the whole interactive session: it computes reference curves, shows the preview,
        /// lets options change it, and on Enter saves the size and builds the plates. Cancel
        /// disables the preview and builds nothing.
        /// </summary>
        internal static Result createFBFromSrfs(ObjRef[] srfRefs, RhinoDoc doc)
        {
            // Width and height start from the values saved by the previous successful run; the
            // four cut strings are only carried through to saveCache.
            var cache = getCache();
            double width = cache.width;
            double height = cache.height;
            string startCut = cache.startCut;
            string endCut = cache.endCut;
            string startCutL = cache.startCutL;
            string endCutL = cache.endCutL;
            // Each entry holds the picked surface, the curves to sweep along, the thickness taken
            // from the surface's shortest edge, the unsplit curve, whether it is closed, and an
            // empty cutout list.
            List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> stiffenerSrfsRefCrvs = getStiffenerRefCrvsThks(srfRefs);
            // The profile name uses the invariant culture, so a width of 12.5 and a height of 100
            // give "FB-12.5x100" even where the decimal separator is a comma.
            updateConduit(stiffenerSrfsRefCrvs, doc, width, height, $"FB-{width.ToString(CultureInfo.InvariantCulture)}x{height.ToString(CultureInfo.InvariantCulture)}", csEnum.InOut.In, Properties.Settings.Default.addFacePlateStartCut, Properties.Settings.Default.addFacePlateEndCut, csEnum.Throw.Center, "Perpendicular", "", -999999, 999999, Properties.Settings.Default.facePlateType, Properties.Settings.Default.facePlateWeldingSideLength);

            // The options are rebuilt on every pass, so their labels show the current values and
            // the L-only options appear or disappear as soon as the type is toggled.
            while (true)
            {
                GetOption getOption = new GetOption();
                getOption.SetCommandPrompt("Press enter to build face plates..");
                getOption.AcceptNothing(true);
                getOption.AddOption("Width", width.ToString(CultureInfo.InvariantCulture));
                getOption.AddOption("Height", height.ToString(CultureInfo.InvariantCulture));
                getOption.AddOption("Type", Properties.Settings.Default.facePlateType);
                getOption.AddOption("ManualSplit");
                getOption.AddOption("StartExtension", Properties.Settings.Default.stiffenerStartExtension.ToString());
                getOption.AddOption("EndExtension", Properties.Settings.Default.stiffenerEndExtension.ToString());
                getOption.AddOption("Get2D", Properties.Settings.Default.addFacePlateGet2D);
                getOption.AddOption("JoinSurfaces", Properties.Settings.Default.facePlateJoinSrfs);
                getOption.AddOption("StartCut", Properties.Settings.Default.addFacePlateStartCut);
                getOption.AddOption("EndCut", Properties.Settings.Default.addFacePlateEndCut);
                // WeldingSideLength and Flip are added only for type "L", which makes them options
                // 11 and 12; getFBOptions relies on that numbering.
                if (Settings.Default.facePlateType == "L")
                {
                    getOption.AddOption("WeldingSideLength", Settings.Default.facePlateWeldingSideLength.ToString());
                    getOption.AddOption("Flip", "");
                }
                GetResult getResult = getOption.Get();
                if (getResult == GetResult.Cancel)
                {
                    disableConduit();
                    return Result.Cancel;
                }
                // After any option is handled, the preview is rebuilt from the possibly changed
                // width, height, curve list and settings.
                if (getResult == GetResult.Option)
                {
                    getFBOptions(getOption, ref width, ref height, ref stiffenerSrfsRefCrvs, srfRefs);
                    updateConduit(stiffenerSrfsRefCrvs, doc, width, height, $"FB-{width.ToString(CultureInfo.InvariantCulture)}x{height.ToString(CultureInfo.InvariantCulture)}", csEnum.InOut.In, Properties.Settings.Default.addFacePlateStartCut, Properties.Settings.Default.addFacePlateEndCut, csEnum.Throw.Center, "Perpendicular", "", -999999, 999999, Properties.Settings.Default.facePlateType, Properties.Settings.Default.facePlateWeldingSideLength);
                    continue;
                }
                // AcceptNothing makes Enter return GetResult.Nothing, which lands here and ends
                // the loop so the plates get built.
                break;
            }
            disableConduit();
            // Only width and height can differ from what getCache read; the cut strings are
            // written back as loaded, while cut choices from the options are stored in the
            // separate addFacePlate settings.
            saveCache(width, height, startCut, endCut, startCutL, endCutL);
            // Same invariant-culture name as the preview, so the built profile matches what was
            // shown.
            var profile = $"FB-{width.ToString(CultureInfo.InvariantCulture)}x{height.ToString(CultureInfo.InvariantCulture)}";
            buildFBs(stiffenerSrfsRefCrvs, profile, Properties.Settings.Default.addFacePlateStartCut, Properties.Settings.Default.addFacePlateEndCut, Properties.Settings.Default.facePlateType, width, Properties.Settings.Default.facePlateWeldingSideLength);
            return Result.Success;
        }

        /// <summary>
        /// Rebuilds the preview from the surfaces of the last run, using the current settings and
        /// cached size. It recomputes the curves from those surfaces, so manual splits or flips
        /// made in the running command are not reflected. Any exception, including one from no
        /// surfaces having been picked yet, is swallowed and leaves the display as it was.
        /// </summary>
        internal static void EndTypePreviewUpdate()
        {
            try
            {
                double width, height;
                string startCut, endCut, startCutL, endCutL;
                {
                    var cache = getCache();
                    width = cache.width;
                    height = cache.height;
                    startCut = cache.startCut;
                    endCut = cache.endCut;
                    startCutL = cache.startCutL;
                    endCutL = cache.endCutL;
                }
                List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> stiffenerSrfsRefCrvs = getStiffenerRefCrvsThks(_srfRefs);
                updateConduit(stiffenerSrfsRefCrvs, RhinoDoc.ActiveDoc, width, height, $"FB-{width.ToString(CultureInfo.InvariantCulture)}x{height.ToString(CultureInfo.InvariantCulture)}", csEnum.InOut.In, Properties.Settings.Default.addFacePlateStartCut, Properties.Settings.Default.addFacePlateEndCut, csEnum.Throw.Center, "Perpendicular", "", -999999, 999999, Properties.Settings.Default.facePlateType, Properties.Settings.Default.facePlateWeldingSideLength);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the option the user chose. OptionIndex is one-based in the order the options
        /// were added in createFBFromSrfs: 1 is Width, 2 Height, 3 Type, 4 ManualSplit, 5 and 6 the
        /// extensions, 7 Get2D, 8 JoinSurfaces, 9 and 10 the cuts, 11 WeldingSideLength and 12
        /// Flip. Width, height and the curve list come back through ref; everything else is written
        /// to the settings and saved at once.
        /// </summary>
        private static void getFBOptions(GetOption getOption, ref double width, ref double height, ref List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> stiffenerSrfsRefCrvs, ObjRef[] srfRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            switch (getOption.OptionIndex())
            {
                // A cancelled number prompt only disables the preview; createFBFromSrfs calls
                // updateConduit right after this method returns, which enables it again.
                case 1:
                    Result resW = RhinoGet.GetNumber("Width", true, ref width);
                    if (resW == Result.Cancel) disableConduit();
                    break;

                case 2:
                    Result resH = RhinoGet.GetNumber("Height", true, ref height);
                    if (resH == Result.Cancel) disableConduit();
                    break;

                // Toggles between "T" and "L"; any other stored value becomes "T".
                case 3:
                    if (Properties.Settings.Default.facePlateType == "T")
                        Properties.Settings.Default.facePlateType = "L";
                    else
                        Properties.Settings.Default.facePlateType = "T";
                    Settings.Default.Save();
                    break;

                case 4:
                    // Manual splitting only applies to closed reference curves, so with none
                    // present this logs a message and changes nothing.
                    if (stiffenerSrfsRefCrvs.Where(r => r.refCrvIsClosed).Count() == 0)
                    {
                        csLogger.log("THERE IS NO CLOSED STIFFENER REF CURVES!");
                        break;
                    }
                    getManualSplits(ref stiffenerSrfsRefCrvs);
                    break;

                case 5:
                    // The value in newStartExt after the prompt is stored whatever the prompt
                    // result, so a cancelled prompt saves the value it started with.
                    double newStartExt = Properties.Settings.Default.stiffenerStartExtension;
                    RhinoGet.GetNumber("Start Extension", true, ref newStartExt);
                    Properties.Settings.Default.stiffenerStartExtension = newStartExt;
                    Properties.Settings.Default.Save();
                    break;

                case 6:
                    double newEndExt = Properties.Settings.Default.stiffenerEndExtension;
                    RhinoGet.GetNumber("End Extension", true, ref newEndExt);
                    Properties.Settings.Default.stiffenerEndExtension = newEndExt;
                    Properties.Settings.Default.Save();
                    break;

                case 7:
                    // A plain Yes/No toggle; buildFBs reads it as "Yes" meaning get2D is true.
                    if (Properties.Settings.Default.addFacePlateGet2D == "Yes")
                        Properties.Settings.Default.addFacePlateGet2D = "No";
                    else
                        Properties.Settings.Default.addFacePlateGet2D = "Yes";
                    Settings.Default.Save();
                    break;

                case 8:
                    if (Properties.Settings.Default.facePlateJoinSrfs == "Yes")
                        Properties.Settings.Default.facePlateJoinSrfs = "No";
                    else
                        Properties.Settings.Default.facePlateJoinSrfs = "Yes";
                    // The setting is flipped before the list is rebuilt: turning it off calls
                    // getStiffenerRefCrvsThks, which checks the same setting and so returns
                    // unjoined curves. That rebuild also drops any manual splits or flips.
                    if (Settings.Default.facePlateJoinSrfs == "Yes") JoinSrfsRefCurves(ref stiffenerSrfsRefCrvs);
                    else stiffenerSrfsRefCrvs = getStiffenerRefCrvsThks(srfRefs);
                    Settings.Default.Save();
                    break;

                case 9:
                    // The dialog is modal; its choice is read from the form's static selCutType
                    // after it closes, and that value is saved as the new start cut.
                    FormFaceplateCutType formStartCut = new FormFaceplateCutType(Properties.Settings.Default.addFacePlateStartCut, "Start Cut");
                    formStartCut.BringToFront();
                    formStartCut.TopMost = true;
                    formStartCut.ShowDialog();
                    Properties.Settings.Default.addFacePlateStartCut = FormFaceplateCutType.selCutType;
                    Settings.Default.Save();
                    break;

                case 10:
                    FormFaceplateCutType formEndCut = new FormFaceplateCutType(Properties.Settings.Default.addFacePlateEndCut, "End Cut");
                    formEndCut.BringToFront();
                    formEndCut.TopMost = true;
                    formEndCut.ShowDialog();
                    Properties.Settings.Default.addFacePlateEndCut = FormFaceplateCutType.selCutType;
                    Settings.Default.Save();
                    break;

                case 11:
                    // Only a prompt that is not cancelled saves the new length; a cancel disables
                    // the preview until the caller rebuilds it.
                    double newFacePlateWSL = Properties.Settings.Default.facePlateWeldingSideLength;
                    Result res = Rhino.Input.RhinoGet.GetNumber("Welding Side Length", true, ref newFacePlateWSL);
                    if (res == Result.Cancel) disableConduit();
                    else
                    {
                        Properties.Settings.Default.facePlateWeldingSideLength = newFacePlateWSL;
                        Properties.Settings.Default.Save();
                    }
                    break;

                case 12:
                    // Reverses the curves in place, so later previews and the build use the
                    // flipped direction; rawRefCrv is not reversed.
                    foreach (var item in stiffenerSrfsRefCrvs)
                        foreach (var crv in item.RefCrvs)
                            crv.Reverse();
                    break;
            }
        }

        /// <summary>
        /// Lets the user replace the automatic split of each closed reference curve with two picked
        /// points. Open entries, and closed ones where a pick is skipped, are copied unchanged. The
        /// result replaces the caller's list through ref.
        /// </summary>
        private static void getManualSplits(ref List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> stiffenerSrfsRefCrvs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> newGroups = new List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)>();

            foreach (var crv in stiffenerSrfsRefCrvs)
            {
                if (!crv.refCrvIsClosed)
                {
                    newGroups.Add(crv);
                    continue;
                }
                // The view zooms to the curve's box, grown by 150 units on each side, so the user
                // can see which closed curve is being split.
                BoundingBox bb = crv.rawRefCrv.GetBoundingBox(true);
                bb.Inflate(150);
                doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bb);
                doc.Views.Redraw();

                Guid ptGuid = Guid.Empty;
                Point3d ptSplit1, ptSplit2;
                {
                    GetPoint getPs1 = new GetPoint();
                    getPs1.SetCommandPrompt("Select first split point or press space to skip");
                    getPs1.AcceptNothing(false);
                    getPs1.Constrain(crv.rawRefCrv, false);
                    GetResult resultPs1 = getPs1.Get();
                    // Any result other than a point, such as Enter or Esc, keeps the entry as it
                    // was and moves on to the next one.
                    if (resultPs1 != GetResult.Point) { newGroups.Add(crv); continue; }
                    ptSplit1 = getPs1.Point();
                    // A red temporary point marks the first pick while the second is chosen; it is
                    // deleted right after the second prompt, whether or not that prompt returns a
                    // point.
                    ptGuid = doc.Objects.AddPoint(ptSplit1, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Red });

                    GetPoint getPs2 = new GetPoint();
                    getPs2.SetCommandPrompt("Select second split point or press space to skip");
                    getPs2.AcceptNothing(false);
                    getPs2.Constrain(crv.rawRefCrv, false);
                    GetResult resultPs2 = getPs2.Get();
                    doc.Objects.Delete(new ObjRef(ptGuid), true, true);
                    if (resultPs2 != GetResult.Point) { newGroups.Add(crv); continue; }
                    ptSplit2 = getPs2.Point();
                }

                // Picks are constrained to the curve, so the closest-point parameters lie at the
                // picked locations.
                crv.rawRefCrv.ClosestPoint(ptSplit1, out double splitParam1);
                crv.rawRefCrv.ClosestPoint(ptSplit2, out double splitParam2);

                // Splitting the closed curve at two parameters gives the pieces that become the
                // new sweep curves. The raw curve, thickness, closed flag and cutouts are carried
                // over.
                Curve[] splittedCrvs = crv.rawRefCrv.Split(new double[] { splitParam1, splitParam2 });
                newGroups.Add((crv.ObjectId, splittedCrvs.ToList(), crv.ThicknessOnPart, crv.rawRefCrv, crv.refCrvIsClosed, crv.cutouts));
            }
            stiffenerSrfsRefCrvs = newGroups;
        }

        /// <summary>
        /// Persists the size and the four cached cut strings in one settings save.
        /// </summary>
        private static void saveCache(double width, double height, string startCut, string endCut, string startCutL, string endCutL)
        {
            Settings.Default.createFBWidth = width;
            Settings.Default.createFBHeight = height;
            Settings.Default.facePlateTStartCut = startCut;
            Settings.Default.facePlateTEndCut = endCut;
            Settings.Default.facePlateLStartCut = startCutL;
            Settings.Default.facePlateLEndCut = endCutL;
            Settings.Default.Save();
        }

        /// <summary>
        /// Adds one stiffener for each reference curve of each entry, attached to the part the
        /// surface belongs to, with the same fixed throw, in/out, orientation and position bounds
        /// as the preview.
        /// </summary>
        private static void buildFBs(List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> stiffenerSrfsRefCrvs, string profile, string startCut, string endCut, string facePlateType, double width, double facePlateWSL)
        {
            foreach (var item in stiffenerSrfsRefCrvs)
            {
                ObjRef objRef = item.ObjectId;
                // The part is the first Brep with more than one face sharing the surface's
                // "PartID" user string; when none exists, the picked object itself is used.
                var partToAttach = Rhino.RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", objRef.Object().Attributes.GetUserString("PartID"), true).Where(r => r.Geometry is Brep).Where(r => (r.Geometry as Brep).Faces.Count > 1).FirstOrDefault();
                if (partToAttach == null) partToAttach = objRef.Object();
                ObjRef partRef = new ObjRef(partToAttach.Id);
                List<Curve> refCrvs = item.RefCrvs;
                // The offset depends on plate type, width, the surface thickness and the welding
                // side length, so it is computed once per entry and shared by its curves.
                double faceplateMoveAmount = csFacePlateHandler.getMoveAmount(facePlateType, width, item.ThicknessOnPart, facePlateWSL);

                foreach (Curve refCrv in refCrvs)
                {
                    // The form's static axis field is set for each curve just before that curve's
                    // stiffener is added, so it matches the curve being built.
                    FormPlaceStiffeners.refCrvAxis = getRefCrvAx(refCrv);

                    ObjRef objRef1 = partRef;
                    csStiffener stiffener = new csStiffener();
                    stiffener.rawSweepCurve = refCrv;
                    stiffener.thrw = csEnum.Throw.Center;
                    stiffener.inOut = csEnum.InOut.In;
                    stiffener.profile = profile;
                    // These position bounds are the same values passed to updateConduit for the
                    // preview.
                    stiffener.startPos = -999999;
                    stiffener.endPos = 999999;
                    stiffener.startCut = startCut;
                    stiffener.endCut = endCut;
                    stiffener.Orientation = "Perpendicular";

                    stiffener.facePlateMoveAmount = faceplateMoveAmount;
                    stiffener.onPartThickness = item.ThicknessOnPart;
                    stiffener.weldingSideLength = facePlateWSL;

                    stiffener.startExt = Properties.Settings.Default.stiffenerStartExtension;
                    stiffener.endExt = Properties.Settings.Default.stiffenerEndExtension;

                    stiffener.customCutouts = item.cutouts;
                    // Only the exact string "Yes" turns on get2D.
                    stiffener.get2D = Properties.Settings.Default.addFacePlateGet2D == "Yes" ? true : false;
                    stiffener.Material = partToAttach?.Attributes.GetUserString("Material");
                    stiffener.MaterialID = null;
                    FormPlaceStiffeners.addStiffenerWithoutForm(objRef1, stiffener);
                }
            }
        }

        /// <summary>
        /// Reads the last saved width, height and T/L start and end cuts from the application
        /// settings.
        /// </summary>
        private static (double width, double height, string startCut, string endCut, string startCutL, string endCutL) getCache()
        {
            double width = Settings.Default.createFBWidth;
            double height = Settings.Default.createFBHeight;
            string startCut = Settings.Default.facePlateTStartCut;
            string endCut = Settings.Default.facePlateTEndCut;
            string startCutL = Settings.Default.facePlateLStartCut;
            string endCutL = Settings.Default.facePlateLEndCut;
            return (width, height, startCut, endCut, startCutL, endCutL);
        }

        /// <summary>
        /// Runs an option-list prompt seeded with the entry matching inOut, or the first entry when
        /// there is no match. Each pick updates the value and refreshes the preview; Enter returns
        /// the current value, and Cancel returns an empty string with the cancelled flag set.
        /// </summary>
        private static (string inOut, bool isCancelled) getInOut(string prompt, List<string> list, string inOut, List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> srfsRefCrvs, RhinoDoc doc, int width, int height, string startCut, string endCut)
        {
            while (true)
            {
                GetOption getOption = new GetOption();
                getOption.SetCommandPrompt(prompt);
                getOption.AcceptNothing(true);
                int valueIndex = list.FindIndex(r => r == inOut);
                if (valueIndex == -1) valueIndex = 0;
                getOption.AddOptionList("Option", list, valueIndex);
                GetResult getResult = getOption.Get();
                if (getResult == GetResult.Option)
                {
                    inOut = list[getOption.Option().CurrentListOptionIndex];
                    // Unlike the main loop, this profile name formats the integer size with the
                    // current culture.
                    updateConduit(srfsRefCrvs, doc, width, height, $"FB-{width.ToString()}x{height.ToString()}", csEnum.InOut.In, startCut, endCut, csEnum.Throw.Center, "Perpendicular", "", -999999, 999999);
                    continue;
                }
                if (getResult == GetResult.Cancel)
                {
                    return ("", true);
                }
                break;
            }
            return (inOut, false);
        }

        /// <summary>
        /// Hides the preview without discarding the conduit's Breps.
        /// </summary>
        internal static void disableConduit()
        {
            Conduit.Enabled = false;
        }

        /// <summary>
        /// Builds one preview Brep per reference curve and shows them all in a new conduit. It
        /// returns a map from each curve's "NSRefCrvStiffenerID" user string, converted to int, to
        /// its Brep. Geometry is built through static fields of csStiffenerEditer and
        /// FormPlaceStiffeners, so each field is set for a curve before getStiffenerBrep reads it.
        /// </summary>
        internal static Dictionary<int, Brep> updateConduit(List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrvs, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> srfsRefCrvsThks, RhinoDoc doc, double width, double height, string profile, csEnum.InOut inOut, string startCut, string endCut, csEnum.Throw thrw, string orientation, string limberCutType, double startPos, double endPos, string facePlateType = "T", double facePlateWSL = 0)
        {
            // The old conduit is switched off before it is replaced, otherwise it would keep
            // drawing alongside the new one.
            if (Conduit.Enabled) Conduit.Enabled = false;
            List<Brep> list = new List<Brep>();
            Dictionary<int, Brep> dicCrv2FB = new Dictionary<int, Brep>();
            foreach (var item in srfsRefCrvsThks)
            {
                ObjRef objRef = item.ObjectId;
                List<Curve> refCrvs = item.RefCrvs;
                if (objRef == null)
                    continue;

                // Entries with a null object, such as joined curves that matched no source
                // surface, were skipped above, so Object() is only called on a real reference.
                csStiffenerEditer.partId = objRef.Object().Attributes.GetUserString("PartID");
                // Uses the same part lookup as buildFBs, so the preview uses the part's Brep and
                // material.
                var partToAttach = Rhino.RhinoDoc.ActiveDoc.Objects.FindByUserString("PartID", csStiffenerEditer.partId, true).Where(r => r.Geometry is Brep).Where(r => (r.Geometry as Brep).Faces.Count > 1).FirstOrDefault();
                if (partToAttach == null) partToAttach = objRef.Object();

                String material = partToAttach.Attributes.GetUserString("Material");
                csStiffenerEditer.onPartBrep = partToAttach.Geometry as Brep;
                csStiffenerEditer.stiffenerId = "-1";

                var faceplateMoveAmount = csFacePlateHandler.getMoveAmount(facePlateType, width, item.ThicknessOnPart, facePlateWSL);

                foreach (Curve refCrv in refCrvs)
                {
                    // These per-curve static fields are overwritten on every pass, so they always
                    // describe the current curve when its cross-section and Brep are built.
                    csStiffenerEditer.sweepLineCurve = refCrv;
                    FormPlaceStiffeners.refCurve = refCrv;
                    csStiffenerEditer.refCrvAxis = getRefCrvAx(refCrv);

                    FormPlaceStiffeners.refCrvAxis = csStiffenerEditer.refCrvAxis;

                    FormPlaceStiffeners.w1 = width;
                    FormPlaceStiffeners.h1 = height;
                    csStiffenerEditer.startPos = startPos;
                    csStiffenerEditer.endPos = endPos;
                    csStiffenerEditer.setCrossSection(profile, material);
                    // The stiffener passed here only carries the display parameters; extensions,
                    // get2D and material id are left unset for the preview.
                    Brep brep = csStiffenerEditer.getStiffenerBrep(new csStiffener() { width1 = width, inOut = inOut, thrw = thrw, profile = profile, startCut = startCut, endCut = endCut, Orientation = orientation, facePlateMoveAmount = faceplateMoveAmount, onPartThickness = item.ThicknessOnPart, weldingSideLength = facePlateWSL, limberCutType = limberCutType, customCutouts = item.cutouts });
                    list.Add(brep);

                    try
                    {
                        // Curves without a usable id, or with an id already in the map, throw
                        // here; the catch skips them, so the map can hold fewer entries than the
                        // preview.
                        dicCrv2FB.Add(refCrv.GetUserString("NSRefCrvStiffenerID").ToInt(), brep);
                    }
                    catch { }
                }
            }
            // A fresh conduit holds this run's Breps; the static field is replaced so that
            // disableConduit affects the visible one.
            Conduit = new csStiffenerConduit(list);
            Conduit.Enabled = true;
            doc.Views.Redraw();
            return dicCrv2FB;
        }

        /// <summary>
        /// Works like getInOut but for cut types. The list holds names with underscores in place of
        /// spaces, so the current cut is matched in that form and returned with spaces restored.
        /// </summary>
        private static (string cutType, bool isCancelled) getCutType(string prompt, List<string> list, string cut, List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> srfsRefCrvs, RhinoDoc doc, int width, int height, csEnum.InOut inOut, string startCut, string endCut)
        {
            string value;
            while (true)
            {
                GetOption getOption = new GetOption();
                getOption.SetCommandPrompt(prompt);
                getOption.AcceptNothing(true);
                // A cut such as "a b" is looked up as "a_b"; with no match, the first list entry
                // is shown as selected.
                int valueIndex = list.FindIndex(r => r == cut.Replace(" ", "_"));
                if (valueIndex == -1) valueIndex = 0;
                getOption.AddOptionList("Type", list, valueIndex);
                GetResult getResult = getOption.Get();
                if (getResult == GetResult.Option)
                {
                    cut = list[getOption.Option().CurrentListOptionIndex];

                    // Only the cut named by the prompt is replaced in the preview; the other side
                    // keeps its passed-in value.
                    if (prompt == "StartCut")
                        updateConduit(srfsRefCrvs, doc, width, height, $"FB-{width.ToString()}x{height.ToString()}", inOut, cut.Replace("_", " "), endCut, csEnum.Throw.Center, "Perpendicular", "", -999999, 999999);
                    else
                        updateConduit(srfsRefCrvs, doc, width, height, $"FB-{width.ToString()}x{height.ToString()}", inOut, startCut, cut.Replace("_", " "), csEnum.Throw.Center, "Perpendicular", "", -999999, 999999);
                    continue;
                }
                if (getResult == GetResult.Cancel)
                {
                    return ("", true);
                }
                break;
            }
            value = cut.Replace("_", " ");
            return (value, false);
        }

        /// <summary>
        /// Classifies the curve by the world axis closest to its tangent at the point halfway along
        /// its length. Angles to ±X, ±Y and ±Z are compared and the smallest wins. A tangent of
        /// (0.2, 0.9, 0.1) gives "Y". On a tie, the first index wins, so (1, 1, 0) at 45° to both X
        /// and Y gives "X".
        /// </summary>
        internal static string getRefCrvAx(Curve refCurve)
        {
            List<double> angles = new List<double>();
            List<Vector3d> vCoors = new List<Vector3d>() { new Vector3d(1, 0, 0), new Vector3d(-1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, -1, 0), new Vector3d(0, 0, 1), new Vector3d(0, 0, -1) };
            // The parameter at half the length is found through the closest point, since curve
            // parameters are not spaced by length.
            refCurve.ClosestPoint(refCurve.PointAtNormalizedLength(0.5), out double t);
            Vector3d tangent = refCurve.TangentAt(t);
            foreach (Vector3d vCoor in vCoors)
                angles.Add(Math.Abs(Vector3d.VectorAngle(tangent, vCoor)));

            double minAngle = angles.Min();
            int idx = angles.IndexOf(minAngle);
            if (idx == 0 || idx == 1)
                return "X";
            else if (idx == 2 || idx == 3)
                return "Y";
            else
                return "Z";
        }

        /// <summary>
        /// Builds the reference-curve entries for the picked surfaces, skipping any whose
        /// centre-line offset fails, and joins them per object when JoinSurfaces is "Yes".
        /// </summary>
        private static List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawCrv, bool rawCrvIsClosed, List<csStiffenerCustomCutout>)> getStiffenerRefCrvsThks(ObjRef[] srfRefs)
        {
            List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> srfsRefCrvs = new List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)>();

            foreach (ObjRef objRef in srfRefs)
            {
                double offsetTol = 0.1;
                Surface sTempPlate = objRef.Surface();
                Brep bTempPlate = sTempPlate.ToBrep();
                // Edges are sorted longest first, so list[0] is the longest edge, list[1] the next
                // and Last() the shortest.
                List<BrepEdge> list = (from r in bTempPlate.Edges
                                       orderby r.GetLength() descending
                                       select r).ToList();

                // The shortest edge length is used as the plate thickness; offsetting by half of
                // it puts the curve on the centre line. For a 2000 by 20 strip, the long edge is
                // offset by 10 in each direction.
                double length = list.Last().GetLength();
                Curve[] curveArray = list[0].OffsetOnSurface(bTempPlate.Faces[0], length / 2, offsetTol);
                Curve[] curveArray2 = list[0].OffsetOnSurface(bTempPlate.Faces[0], -length / 2, offsetTol);

                // The surface is logged and skipped only when neither direction produced a curve.
                if (curveArray?[0] == null && curveArray2?[0] == null)
                {
                    csLogger.err("FAILED TO OFFSET REFERENCE CURVE! YOU MAY CONSIDER TO SIMPLIFY BOUNDING CURVE OF THE PART!");
                    continue;
                }

                Curve refCurve = null;
                // The midpoint of the second-longest edge picks the side: in the 2000 by 20 strip,
                // the inward offset lies 10 from the opposite long edge and the outward one about
                // 30, so the inward one is kept.
                Point3d pointAtNormalizedLength = list[1].PointAtNormalizedLength(0.5);

                if (curveArray2 == null)
                    refCurve = curveArray[0];
                else if (curveArray == null)
                    refCurve = curveArray2[0];
                else
                {
                    curveArray2[0].ClosestPoint(pointAtNormalizedLength, out double param1);
                    curveArray[0].ClosestPoint(pointAtNormalizedLength, out double param2);

                    if (curveArray2[0].PointAt(param1).DistanceTo(pointAtNormalizedLength) < curveArray[0].PointAt(param2).DistanceTo(pointAtNormalizedLength))
                        refCurve = curveArray2[0];
                    else
                        refCurve = curveArray[0];
                }
                // Joining the single curve at 0.1 tolerance lets a curve whose ends meet within
                // tolerance come out closed.
                refCurve = Curve.JoinCurves(new Curve[] { refCurve }, 0.1)[0];
                List<Curve> refCurves = new List<Curve>() { refCurve };
                // A closed curve is kept whole as rawRefCrv but is swept as the pieces from
                // splitClosedRefCurve; ManualSplit can later replace those pieces.
                if (refCurve.IsClosed)
                {
                    refCurves = csStiffenerHandler.splitClosedRefCurve(refCurve);
                }
                // Every entry starts with its own empty cutout list.
                srfsRefCrvs.Add((objRef, refCurves, length, refCurve, refCurve.IsClosed, new List<csStiffenerCustomCutout>()));
            }
            if (Properties.Settings.Default.facePlateJoinSrfs == "Yes")
                JoinSrfsRefCurves(ref srfsRefCrvs);
            return srfsRefCrvs;
        }

        /// <summary>
        /// Joins the raw curves of entries sharing the same object id, such as several faces picked
        /// from one polysurface, into continuous sweep curves. Any exception leaves the list
        /// unchanged, because it is only replaced at the end.
        /// </summary>
        private static void JoinSrfsRefCurves(ref List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> srfsRefCrvs)
        {
            try
            {
                List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)> newSrfsRefCrvs = new List<(ObjRef ObjectId, List<Curve> RefCrvs, double ThicknessOnPart, Curve rawRefCrv, bool refCrvIsClosed, List<csStiffenerCustomCutout> cutouts)>();
                // Distinct object ids keep the first-seen order, so the output follows the order
                // of the selection.
                List<Guid> objectIds = srfsRefCrvs.Select(r => r.ObjectId.ObjectId).Distinct().ToList();

                foreach (var objGuid in objectIds)
                {
                    var refCurvesPerIsrSrf = srfsRefCrvs.Where(r => r.ObjectId.ObjectId == objGuid).ToList();
                    var joinedRefCrvs = Curve.JoinCurves(refCurvesPerIsrSrf.Select(r => r.rawRefCrv), 0.1).ToList();
                    // A group that joins into one curve while its first raw curve is already
                    // closed is kept as it was, along with its split pieces.
                    if (joinedRefCrvs.Count == 1 && refCurvesPerIsrSrf[0].rawRefCrv.IsClosed)
                    {
                        newSrfsRefCrvs.Add(refCurvesPerIsrSrf[0]);
                    }
                    else
                    {
                        foreach (Curve crv in joinedRefCrvs)
                        {
                            // Defaults used when no source curve touches the joined curve: a null
                            // object and a thickness of -1. updateConduit skips such an entry.
                            var item = (ObjectId: (ObjRef)null, RefCrvs: new List<Curve>(), ThicknessOnPart: -1.0, rawRefCrv: (Curve)null, refCrvIsClosed: false, cutouts: new List<csStiffenerCustomCutout>());
                            foreach (var srfWithRefCrv in srfsRefCrvs)
                            {
                                // Every entry is tested, not only those of this group; the last
                                // one whose raw curve meets the joined curve within 0.1 supplies
                                // the object, thickness and closed flag.
                                var x = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, srfWithRefCrv.rawRefCrv, 0.1, 0.1); ;
                                if (x == null) { continue; }
                                if (x.Count == 0) { continue; }
                                item.ObjectId = srfWithRefCrv.ObjectId;
                                item.RefCrvs = new List<Curve>() { crv };
                                item.ThicknessOnPart = srfWithRefCrv.ThicknessOnPart;
                                item.rawRefCrv = crv;
                                item.refCrvIsClosed = srfWithRefCrv.refCrvIsClosed;
                            }
                            // Each joined curve becomes one entry whose single sweep curve is also
                            // its raw curve, with a new empty cutout list.
                            newSrfsRefCrvs.Add(item);
                        }
                    }
                }
                // The joined list replaces the input through ref only after every group has been
                // processed.
                srfsRefCrvs = newSrfsRefCrvs;
            }
            catch { }
        }
    }
}
