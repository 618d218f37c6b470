/*
 * Defines a part in Rhino from a picked closed planar curve or from a surface or polysurface, and
 * opens FormDefinePart prefilled with the geometry, a part type, a position and a throw choice.
 * RunCommand clears the shared static state and takes the selection. Breps go through defineBrep,
 * which extracts a surface and hands it to defBrepAsCrv, defBrepAsPolySrf or defBrepAsSrf. Curves
 * go through defineCurveOriginedPart, which first asks for cutouts and markers. Every path
 * serializes geometry into byte arrays for the form, computes strbThrow1/strbThrow2 before
 * checkThrow reads them, and optionally rejects geometry that does not fit the configured plate.
 * unrollIfSurface flattens a brep and stores the unrolled outlines, largest area first, in
 * UnrollDataRefList and optionally in the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;

using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using TalnoLor.DataAccessLayer;
using System.Windows.Forms;
using Rhino.UI;
using TalnoLor.Properties;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Logic;
using TalnoLor.Logic.Extensions;
using System.Security.Policy;
using static TalnoLor.Logic.Enums.csEnum;

namespace TalnoLor
{
    /// <summary>
    /// ScriptRunner style is what allows the RhinoApp.RunScript calls in unrollIfSurface to run
    /// other commands while this command is active.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdDefinePart : Command
    {
        /// <summary>
        /// Each constructed instance overwrites this field, and it is read back through Instance.
        /// </summary>
        private static CmdDefinePart _instance;

        /// <summary>
        /// The two Throw values returned by VectorBul.decompose. setThrowsWithPln, setThrowsWithSrf
        /// and getPartLocType write them, and checkThrow reads them. resetVariables does not clear
        /// them, so a failed plane fit leaves the values from the previous definition.
        /// </summary>
        public static Throw strbThrow1;
        public static Throw strbThrow2;
        public ObjRef[] rhobjs;
        /// <summary>
        /// Both planes are used as out targets by checkCutoutStatus. plane is the plane handed to
        /// PlanarClosedCurveRelationship.
        /// </summary>
        public static Plane plane;
        public static Plane plane1;
        /// <summary>
        /// Outline curves from unrollIfSurface, sorted by enclosed area from largest to smallest.
        /// Curves with no computable area are placed last with area 0.
        /// </summary>
        public static List<Curve> UnrollDataRefList;
        /// <summary>
        /// Exit flag for the cutout selection loop in getCutoutObjs. It becomes true once
        /// checkCutoutStatus accepts the picked curves.
        /// </summary>
        public bool allCutout = false;
        /// <summary>
        /// Prompt for the cutout picker. It switches to a warning after a rejected selection, and
        /// resetVariables restores it.
        /// </summary>
        public string promptText = "Select Cutouts";

        public CmdDefinePart()
        {
            _instance = this;
        }

        public static CmdDefinePart Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsDefinePart"; }
        }

        /// <summary>
        /// Cache of part type names. The first fillCbTypes call fills it from repoType. Later calls
        /// build the combo rows from this cache with an empty Code column.
        /// </summary>
        public static List<string> formTypeList = new List<string>();

        /// <summary>
        /// canDeleteRef is set false by doCentroidControl just before it throws. The two globals
        /// record the source object and the extracted surface id from the latest defineBrep call.
        /// </summary>
        public static bool canDeleteRef = true;
        public static ObjRef globalObjRefToDelete = null;
        public static Guid globalGuidToDelete = Guid.Empty;

        /// <summary>
        /// When non-empty, this value suppresses the throw-based default type in checkThrow and is
        /// applied to cbType last, overriding the layer match.
        /// </summary>
        public static string globalPartLocType = "";

        public static Dictionary<Guid, Guid> RawPartAndCreateParts = new Dictionary<Guid, Guid>();

        /// <summary>
        /// allBreps holds every object picked in the brep path, and brepIndex is the one being
        /// defined. checkThrow reads the layer from allBreps[brepIndex] and falls back to the
        /// passed reference if that lookup throws.
        /// </summary>
        public static ObjRef[] allBreps = null;
        public static int brepIndex = 0;

        #region Their Aci uzenle methodu
        /// <summary>
        /// Folds an angle by one step only. For example, 120 gives 60, 200 gives 20 and 180 gives
        /// 0. 300 gives 120 because only one subtraction happens. Values up to 90, including
        /// negative ones, are returned unchanged.
        /// </summary>
        public double aciduzenle(double aci)
        {
            if (aci > 90 && aci < 180)

                aci = 180 - aci;
            if (aci >= 180)

                aci -= 180;
            return aci;
        }

        /// <summary>
        /// Clears the per-run static state before any selection, because every define path assigns
        /// these fields. Throws, formTypeList and globalPartLocType are not touched here.
        /// </summary>
        private void resetVariables()
        {
            ObjectData = null;
            cutoutData = new List<ObjRef>();
            promptText = "Select Cutouts";
            UnrollDataRefList = new List<Curve>();
            isCurveOriginated = false;

            globalObjRefToDelete = null;
            globalGuidToDelete = Guid.Empty;
            canDeleteRef = true;
            allBreps = null;
            brepIndex = 0;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // If the define form is already open, the command returns Success without doing
            // anything, so only one form exists at a time.
            csFormHandler.CheckOpenForm("FormDefinePart", out bool isOpen);
            if (isOpen) return Result.Success;
            if (!csBlockHandler.DoProjectBlockControl(true))
            {
                return Result.Failure;
            }

            // The autoDefCrvOri setting is forced off and saved on every run.
            Settings.Default.autoDefCrvOri = false;
            Settings.Default.Save();

            csRemap.checkActiveProject();

            // Must run before selection, so the cutout, unroll and delete state left by an earlier
            // run is not reused.
            resetVariables();


            GetObject getObjs = new GetObject();
            getObjs.SetCommandPrompt("Select Object(s) To Create Part");
            getObjs.GeometryFilter = ObjectType.PolysrfFilter | ObjectType.Brep | ObjectType.Curve | ObjectType.Surface;
            getObjs.GeometryAttributeFilter = GeometryAttributeFilter.ClosedCurve;
            // A minimum of 1 and a maximum of 0 means at least one object with no upper limit. Esc
            // or any other non-success result ends the command with that result.
            GetResult res = getObjs.GetMultiple(1, 0);
            if (getObjs.CommandResult() != Result.Success)
                return getObjs.CommandResult();


            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            var objRefs = getObjs.Objects();
            // Only the first picked object decides which path runs. ObjectData keeps all picked
            // objects for now.
            var objectRef = objRefs[0];
            ObjectData = getObjs.Objects();


            Curve crv = objectRef.Curve();
            Brep brep = objectRef.Brep();

            // Brep path. All picks are kept in allBreps, but only objRefs[0] is defined here.
            // defineBrep throws after its message for an already defined part, and that exception
            // leaves this method before the unlock loop runs.
            if (brep != null) //Yüzey seçildi ???
            {
                allBreps = getObjs.Objects();
                brepIndex = 0;
                defineBrep(objRefs[brepIndex]);

                // Unlocks every brep in the document after the form has been shown.
                foreach (var item in doc.Objects.FindByObjectType(ObjectType.Brep))
                {
                    RhinoDoc.ActiveDoc.Objects.Unlock(item.Id, false);
                }

                return Result.Success;
            }

            // Rejects a curve that is open or not planar within 0.1. Surfaces always pass this
            // check.
            if (curveIsBad(objectRef)) return Result.Failure;

            if (crv != null) //Eğri seçildi ???
            {
                // Curve path. Extra picked curves are dropped, and only the first one becomes the
                // part boundary.
                objRefs = new ObjRef[] { objRefs[0] };
                ObjectData = new ObjRef[] { objRefs[0] };
                return defineCurveOriginedPart(objectRef, objRefs);

            }
            // Reached when the first pick is neither a brep nor a curve.
            return Result.Failure;
        }

        /// <summary>
        /// Returns true only for a curve reference that fails checkIfCurveClosedAndPlanar. In that
        /// case it also shows a message.
        /// </summary>
        private bool curveIsBad(ObjRef objectRef)
        {
            if (objectRef.Curve() != null)
                if (!checkIfCurveClosedAndPlanar(objectRef))
                {
                    csLogger.showMB("Selected curve must be planar and closed !");
                    return true;
                }

            return false;
        }

        /// <summary>
        /// The order of steps matters. Cutouts and markers are prompted for before the plate size
        /// check. The size check can still stop the definition at that point. After serialization,
        /// fillCbTypes must run before checkThrow, because checkThrow sets cbType text.
        /// setThrowsWithPln must also run before checkThrow, because checkThrow receives the static
        /// throws.
        /// </summary>
        private Result defineCurveOriginedPart(ObjRef ObjectRef, ObjRef[] objRefs)
        {
            double mastori_distance = Settings.Default.mastori;

            // Records that this definition came from a picked curve. resetVariables clears the
            // flag at the next run.
            isCurveOriginated = true;
            getCutoutObjs();

            ObjRef[] markerRefs = getMarkerObjs();

            if (!plateSizeValid(ObjectRef))
            {
                return Result.Failure;
            }

            MemoryStream markerStream = null;
            MemoryStream memoryStreamFile = null;
            MemoryStream markerNcStreamFile = null;


            // Returns null when there are no marker refs, and the form then receives an empty byte
            // array.
            markerStream = mergeWithMarkerRefs(markerRefs);

            //Arraylistler memory stream olarak gönderildiği zaman bilintili bozuluyormuş, nurbs curv array'e çevirip göndermek gerekiyor.
            NurbsCurve[] nurbsCurveArray = ObjectData.Select(m => m.Curve().ToNurbsCurve()).ToArray(); //normal parça
            memoryStreamFile = csMethods.fnSerialize(nurbsCurveArray);

            List<ObjRef> forNC = null;
            // Builds the NC stream from the boundary curves followed by the cutouts. Union drops
            // entries that compare equal under default equality.
            if (cutoutData != null) forNC = ObjectData.Union(cutoutData).ToList();
            else forNC = ObjectData.ToList();

            NurbsCurve[] nurbsCurveArrayNC = forNC.Select(m => m.Curve().ToNurbsCurve()).ToArray(); //için çentikle birlikte üstün çizgilerini listeye koyup NC'ye yazırırken kullanılacak
            markerNcStreamFile = csMethods.fnSerialize(nurbsCurveArrayNC);

            // Form arguments, in order: boundary bytes, marker bytes, NC bytes, part refs, cutout
            // refs, no surface, the type string "Curve" and the marker refs.
            FormDefinePart form = new FormDefinePart(memoryStreamFile.ToArray(), markerStream == null ? new byte[0] : markerStream.ToArray(),
                  markerNcStreamFile == null ? new byte[0] : markerNcStreamFile.ToArray(), ObjectData, cutoutData.ToArray(), null, "Curve", markerRefs);

            BoundingBox boundingBox = BoundingBox.Unset;
            bool forNormalDef = true;
            fillCbTypes(form);

            setThrowsWithPln(ObjectRef);
            boundingBox = getBBoxFromObjRefs(objRefs);
            // mastori_distance is used only for the Aft throw, as the reference value for the
            // centroid X comparison.
            checkThrow(strbThrow1, strbThrow2, form, ObjectRef, boundingBox, mastori_distance);

            form.TopMost = true;

            // Locks every brep in the document, then unlocks and selects the part and cutout
            // curves and zooms to them.
            focusOnSelObjs(boundingBox);

            form.Show();
            return Result.Success;
        }

        /// <summary>
        /// Returns true immediately when the ControlPlateSizeOnDefineEdit setting is off. For a
        /// stiffener, a misfit is reported and false is returned. Otherwise the user answers Yes or
        /// No, and Yes lets the definition continue. A new TopMost Form is used as owner so the
        /// message box appears above the define form.
        /// </summary>
        internal static bool plateSizeValid(ObjRef objectRef, bool fromStiffener = false)
        {
            if (!Settings.Default.ControlPlateSizeOnDefineEdit) return true;

            bool palaka = objRefFitsToPlate(objectRef);
            if (!palaka)
            {
                if (fromStiffener)
                {
                    MessageBox.Show(new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen },
                        $"Object doesn't fit to plate ({Settings.Default.plateOffset}mm offset applied) !", "TalnoLor");
                    return false;
                }
                else
                {
                    DialogResult dr = MessageBox.Show(new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen },
                        $"Object doesn't fit to plate ({Settings.Default.plateOffset}mm offset applied) ! Do you want to continue?",
                        "TalnoLor", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes) return true;
                    else return false;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// The usable plate is the configured size minus the offset. For example, a width of 3000
        /// with an offset of 20 gives maxWidth 2980. Every failure is reported and answered with
        /// true, so a size check that cannot run never blocks a definition. Objects that are
        /// neither breps nor curves also return true.
        /// </summary>
        internal static bool objRefFitsToPlate(ObjRef objectRef)
        {
            //parça plakaya sığıyor mu?
            var palaka = true;
            int maxPlaka, genisPlaka, maxWidth, maxHeight;

            try
            {
                genisPlaka = Settings.Default.plateWidth;
                maxPlaka = Settings.Default.plateHeight;
                maxWidth = genisPlaka - Settings.Default.plateOffset;
                maxHeight = maxPlaka - Settings.Default.plateOffset;

                var curveRef = objectRef;
                var brep = curveRef.Brep();
                Curve bCrv = curveRef.Curve();

                if (brep != null)
                {
                    // For a solid, only the largest face is measured.
                    if (brep.IsSolid) brep = csMethods.getMaxFace(brep).DuplicateFace(true);//katı modelse

                    var newBrep = brep.DuplicateBrep();
                    var joinCrvs = TalnoLor.Logic.Handlers.csUnrollHandler.getUnrolledBCurve(newBrep, new List<csMarker>(), "Unknown").Item1;
                    if (joinCrvs == null)
                    {
                        try
                        {
                            // Fallback when unrolling gives no outline: join the edges with a
                            // tolerance of 0.1 and keep the closed curve with the largest area.
                            // First throws when no curve is closed, and the empty catch leaves
                            // joinCrvs null.
                            joinCrvs = Curve.JoinCurves(newBrep.DuplicateEdgeCurves(), 0.1) //en dış eğriyi bul
                           .Where(r => r.IsClosed)
                           .OrderByDescending(r => AreaMassProperties.Compute(r, 0.1).Area)
                           .First();
                        }
                        catch
                        {

                        }
                    }

                    // When no outline is found, the size is treated as fitting after the message.
                    if (joinCrvs == null)
                    {
                        csLogger.showMB("Failed to auto-unroll the object! Size control is failed!");
                        return true;
                    }
                    palaka = checkIfFitsToPlate(joinCrvs, newBrep, maxWidth, maxHeight);
                }
                else if (bCrv != null)
                {
                    var cloneBCrv = bCrv.DuplicateCurve();
                    palaka = checkIfFitsToPlate(cloneBCrv, null, maxWidth, maxHeight);
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                csLogger.showMB("Size control is failed!");
                return true;
            }


            return palaka;
        }

        /// <summary>
        /// Rotates a copy of the outline about the Z axis from 0 to 180 degrees in 5-degree steps,
        /// which gives 37 trials. Each trial measures the world-aligned bounding box, and the
        /// method returns true at the first angle where both sides are strictly smaller than the
        /// limits. The longer side is always compared with maxWidth. For example, a 2500 by 900
        /// outline with limits of 2980 and 1480 passes at 0 degrees.
        /// </summary>
        private static bool checkIfFitsToPlate(Curve bCrv, Brep brep, int maxWidth, int maxHeight)
        {
            var bounding = bCrv.GetBoundingBox(true);

            for (int i = 0; i <= 180; i += 5)
            {
                double agi = i * Math.PI / 180;
                var duplicatedCrv = bCrv.DuplicateCurve();

                // The rotation centre only shifts the box and does not change its size. The brep
                // bounding box centre is used instead of an area centroid when a brep is given.
                Point3d centroid;
                if (brep == null)
                    centroid = AreaMassProperties.Compute(duplicatedCrv, 0.1).Centroid;
                else
                    centroid = brep.GetBoundingBox(true).Center;

                duplicatedCrv.Rotate(agi, Vector3d.ZAxis, centroid);

                var newBB = duplicatedCrv.GetBoundingBox(true);
                var width = newBB.Max.X - newBB.Min.X;
                var height = newBB.Max.Y - newBB.Min.Y;

                if (width > height)
                {
                    if (maxWidth > width && maxHeight > height)
                    {
                        return true;
                    }
                }
                else
                {
                    if (maxWidth > height && maxHeight > width)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Needs a curve reference. When the curve has no plane within 0.1, the static throws keep
        /// their earlier values. decompose gets no brep here.
        /// </summary>
        public static void setThrowsWithPln(ObjRef objectRef)
        {
            if (objectRef.Curve().TryGetPlane(out Plane plane, 0.1))
            {
                VectorBul vb = new VectorBul();
                var listThrows = vb.decompose(plane, null);
                strbThrow1 = listThrows[0];
                strbThrow2 = listThrows[1];
            }
        }

        private MemoryStream mergeWithMarkerRefs(ObjRef[] markerRefs)
        {
            if (markerRefs != null)
            {
                NurbsCurve[] nurbsCurveArrayMarker = markerRefs.Select(m => m.Curve().ToNurbsCurve()).ToArray();
                MemoryStream memoryStreamMarker = csMethods.fnSerialize(nurbsCurveArrayMarker);

                return memoryStreamMarker;
            }
            return null;
        }

        /// <summary>
        /// Serializes ObjectData[0] as a brep twice. The first stream is written before the PartID
        /// and PartType user strings are copied from the document object onto the geometry. The
        /// second stream, an array with one element, carries those strings and is used as the NC
        /// stream.
        /// </summary>
        public static (MemoryStream, MemoryStream) getStreams()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Brep singleBrep = ObjectData[0].Brep();
            MemoryStream memoryStreamFile = csMethods.fnSerialize(singleBrep);
            singleBrep.SetUserString("PartID", doc.Objects.FindId(ObjectData[0].ObjectId).Attributes.GetUserString("PartID"));
            singleBrep.SetUserString("PartType", doc.Objects.FindId(ObjectData[0].ObjectId).Attributes.GetUserString("PartType"));
            MemoryStream memoryStreamFileForNC = csMethods.fnSerialize(new[] { singleBrep });

            return (memoryStreamFile, memoryStreamFileForNC);
        }

        /// <summary>
        /// Starts from Unset and unions each box. A union of an Unset box with a valid box gives
        /// the valid box, so the result covers all the refs.
        /// </summary>
        private BoundingBox getBBoxFromObjRefs(ObjRef[] objRefs)
        {
            var boundingBox = BoundingBox.Unset;

            foreach (var objref in objRefs)
            {
                var bbox = objref.Geometry().GetBoundingBox(true);
                boundingBox.Union(bbox);
            }

            return boundingBox;
        }

        #endregion

        /// <summary>
        /// Repeats the cutout prompt until checkCutoutStatus accepts the picked curves. Each
        /// rejected pick empties cutoutData and switches the prompt to a warning. Esc or any other
        /// non-success result ends the loop, leaving cutoutData as it was.
        /// </summary>
        private void getCutoutObjs()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            allCutout = false;
            while (!allCutout)
            {
                GetObject getObjsCutout = new GetObject();
                getObjsCutout.SetCommandPrompt(promptText);
                getObjsCutout.GeometryFilter = ObjectType.Curve;
                getObjsCutout.GeometryAttributeFilter = GeometryAttributeFilter.ClosedCurve;
                getObjsCutout.SubObjectSelect = false;
                GetResult resCutout = getObjsCutout.GetMultiple(1, 0);
                if (getObjsCutout.CommandResult() != Result.Success)
                    return;


                doc.Objects.UnselectAll();
                doc.Views.Redraw();
                cutoutData = getObjsCutout.Objects().ToList();

                allCutout = checkCutoutStatus(cutoutData);
                if (!allCutout) //1 veya daha biri fazla ise true olacaktır. onun için ! ile kullandım
                {
                    promptText = "Please only select Cutouts !";
                    cutoutData = new List<ObjRef>();
                }
            }
        }
        /// <summary>
        /// AcceptNothing lets the user press Enter to skip markers. Open curves are accepted here,
        /// unlike the cutout picker.
        /// </summary>
        private ObjRef[] getMarkerObjs()
        {
            GetObject getObjsMarker = new GetObject();
            getObjsMarker.SetCommandPrompt("Select Markers");
            getObjsMarker.AcceptNothing(true);
            getObjsMarker.GeometryFilter = ObjectType.Curve;
            GetResult resMarker = getObjsMarker.GetMultiple(1, 0);
            ObjRef[] imr = getObjsMarker.Objects();

            return imr;
        }

        #region methods

        /// <summary>
        /// Returns the box face with the largest area. Ties keep the first one found. For a 2000 by
        /// 1000 by 10 box, this is a 2000 by 1000 face. It returns null if no face has a positive
        /// area.
        /// </summary>
        public static Surface getMaxSrf(BoundingBox bb)
        {
            double maxArea = 0;
            Surface maxSurface = null;

            foreach (var surface in bb.ToBrep().Faces)
            {
                double tempArea = AreaMassProperties.Compute(surface, true, false, false, false).Area;
                if (tempArea > maxArea)
                {
                    maxSurface = surface;
                    maxArea = tempArea;
                }
            }
            return maxSurface;
        }
        /// <summary>
        /// The combo shows the Type column and uses the Code column as its value. Only the first
        /// fill, from repoType, provides real codes.
        /// </summary>
        public static void fillCbTypes(FormDefinePart form)
        {
            DataTable dtTypes = new DataTable();
            dtTypes.Columns.Add("Type", Type.GetType("System.String"));
            dtTypes.Columns.Add("Code", Type.GetType("System.String"));

            if (formTypeList.Count > 0)
            {
                foreach (var item in formTypeList)
                    dtTypes.Rows.Add(item, "");
            }
            else
            {
                List<Types> listTypes = repoType.GetRecords();
                foreach (var item in listTypes)
                {
                    dtTypes.Rows.Add(item.Type, item.Code);
                    formTypeList.Add(item.Type);
                }
            }


            form.cbType.DataSource = dtTypes;
            form.cbType.DisplayMember = "Type";
            form.cbType.ValueMember = "Code";
        }


        /// <summary>
        /// Locks every brep so that other parts cannot be picked while the form is open. It then
        /// unlocks and selects the part and cutout objects, ignoring layer lock state, before
        /// redrawing and zooming.
        /// </summary>
        private void focusOnSelObjs(BoundingBox boundingBox)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            foreach (var item in doc.Objects.FindByObjectType(ObjectType.Brep))
            {
                RhinoDoc.ActiveDoc.Objects.Lock(item.Id, true);
            }

            foreach (var item in ObjectData)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(item, true);
                doc.Objects.Select(item, true);
            }
            foreach (var item in cutoutData)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(item, true);
                doc.Objects.Select(item, true);
            }

            doc.Views.Redraw();

            doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(boundingBox);
        }
        #endregion


        #region Brep metods
        /// <summary>
        /// Shows a message and throws a plain Exception when the part is already defined, so
        /// callers must catch it. The part location comes from the caller, or from getPartLocType
        /// when none is given. The result of extractSurface is then dispatched by type: solid,
        /// planar, open polysurface or extrusion, or another single surface.
        /// </summary>
        public static void defineBrep(ObjRef objref, string _partLocType = "", string thicknessFromBracket = "", string material = "")
        {
            globalPartLocType = _partLocType;

            if (ObjectIsDefined(objref))
            {
                csLogger.showMB("This part is already defined!");
                throw new Exception();
            }

            RhinoDoc doc = RhinoDoc.ActiveDoc;

            double tol = 0.1;
            double mastori_distance = Settings.Default.mastori;

            Brep brep = objref.Brep();
            if (brep.Faces.Count == 1)
                brep = brep.Faces[0].DuplicateFace(true);


            string partLocStr = "";

            if (_partLocType == "")
                partLocStr = getPartLocType(objref, tol, doc);
            else
                partLocStr = _partLocType;

            var guid = csMethods.extractSurface(objref, partLocStr, true, thicknessFromBracket);

            // These are recorded before the size check, so the source object and the extracted
            // surface can be found later even when the definition stops here.
            globalGuidToDelete = guid.Item1;
            globalObjRefToDelete = objref;
            var maxSurface = guid.Item5;

            // A misfit hands control to FormDefinePart.continueMultiDef instead of opening a form.
            if (!plateSizeValid(objref))
            {
                FormDefinePart.continueMultiDef();
                return;
            }

            if (guid.Item4.Equals("SolidPolySurface"))
            {
                csLogger.showMB("Please extract surface of this part manually before define process!");
                FormDefinePart.continueMultiDef();
            }
            else
            {
                var surface = guid.Item2;
                var thickness = guid.Item3;

                // A planar extracted surface is redefined from its edge curves and returns early,
                // so the polysurface and surface branches below are skipped.
                if (surface != null) //ek brep'lerde bozukluk vardıysa
                    if (surface.IsPlanar(0.01))
                    {
                        defBrepAsCrv(guid.Item1, doc, thickness, surface, material); return;
                    } //eğri olarak tanımlanan yüzeyi parçalanıp eğri olarak tanımlandı

                // Open polysurfaces and extrusions keep the original picked object. Every other
                // type uses the extracted surface id.
                if (guid.Item4.Equals("OpenPolySurface") || guid.Item4.Equals("OpenExtrusion"))
                    defBrepAsPolySrf(objref, surface, mastori_distance, guid.Item1, thickness, doc);
                else
                    defBrepAsSrf(guid.Item1, doc, surface, mastori_distance, thickness, material);

            }
        }

        /// <summary>
        /// Stiffener parts count as defined without a database check. For other parts, the PartID
        /// user string is looked up in the active project. An object with no matching row has all
        /// of its user strings cleared and committed, and it is then treated as new. This includes
        /// an object that has no PartID.
        /// </summary>
        private static bool ObjectIsDefined(ObjRef objref)
        {//seçilen obje daha önce tanımlanmış mı kontrol ederiz
            if (objref.Object() is not RhinoObject rObj) return false;

            string partType = rObj.Attributes.GetUserString("PartType");
            if (partType == "Stiffener") return true;

            string partGuid = rObj.Attributes.GetUserString("PartID");

            using (steelerEntities ctx = new steelerEntities())
            {
                // Opens the connection explicitly if it is still closed before the query runs.
                if (ctx.Database.Connection.State == ConnectionState.Closed)
                {
                    ctx.Database.Connection.Open();
                }
                PartList part = ctx.PartList.Where(r => r.PartID == partGuid && r.ProjectID == Settings.Default.activeProjectId).FirstOrDefault();
                if (part == null)
                {//guid varken db'de yoksa, guidleri siler..
                    rObj.Attributes.DeleteAllUserStrings();
                    rObj.CommitChanges();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces ObjectData with the extracted surface, and does nothing unless that reference
        /// resolves to a brep. No marker stream is built here, so the form always receives an empty
        /// marker array from this path.
        /// </summary>
        private static void defBrepAsSrf(Guid guid, RhinoDoc doc, Surface surface, double mastori_distance, string thickness, string material = "")
        {
            var ref1 = new ObjRef(guid);
            ObjectData = new ObjRef[] { ref1 };

            if (ref1.Brep() != null) //ref Brep mi ???
            {
                MemoryStream memoryStreamFile = null;
                MemoryStream memoryStreamFile2 = null;
                MemoryStream memoryStreamFile3 = null;

                Brep brep = ObjectData[0].Brep();
                memoryStreamFile3 = csMethods.fnSerialize(brep); //normal parça

                brep.SetUserString("PartID", doc.Objects.FindId(ObjectData[0].ObjectId).Attributes.GetUserString("PartID"));
                brep.SetUserString("PartType", doc.Objects.FindId(ObjectData[0].ObjectId).Attributes.GetUserString("PartType"));
                memoryStreamFile2 = csMethods.fnSerialize(new[] { brep });

                FormDefinePart form = new FormDefinePart(memoryStreamFile3.ToArray(), memoryStreamFile == null ? new byte[0] : memoryStreamFile.ToArray(),
                    memoryStreamFile2 == null ? new byte[0] : memoryStreamFile2.ToArray(), ObjectData, cutoutData.ToArray(), surface, "Surface", null);
                fillCbTypes(form);

                var bbox = ref1.Brep().GetBoundingBox(true);
                Surface maxSurface = null;

                // ToBrep can return null for some bounding boxes. In that case the first brep face
                // is used as the plane source.
                if (bbox.ToBrep() == null) //bazı brepleri toBrep() null dönebiliyor.
                {
                    maxSurface = ref1.Brep().Faces[0]; //bu durumda da brep ile geçen oluyor
                }
                else
                    maxSurface = getMaxSrf(bbox);

                setThrowsWithSrf(maxSurface, ObjectData[0].Brep());
                var boundingBox = ref1.Brep().GetBoundingBox(true);
                checkThrow(strbThrow1, strbThrow2, form, ref1, boundingBox, mastori_distance);

                doc.Objects.Select(ObjectData[0]);
                doc.Views.Redraw();
                doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(boundingBox);
                form.BringToFront();

                // Thickness comes from extractSurface. Material is applied only when a caller
                // supplied it.
                form.cbThickness.Text = thickness;
                if (material != "") form.cbMaterial.Text = material;

                form.Show();
            }
        }
        /// <summary>
        /// Joins the edges of the extracted surface and adds them to the document with that
        /// object's name. The added curves are split into boundaries and cutouts, and the planar
        /// surface is then defined as a curve-originated part.
        /// </summary>
        internal static void defBrepAsCrv(Guid guid, RhinoDoc doc, string thickness, Surface surface, string material = "")
        {
            Curve[] jcurves = Curve.JoinCurves(csMethods.getSurfaceEdges(new ObjRef(RhinoDoc.ActiveDoc, guid).Brep()));
            List<ObjRef> curveList = new List<ObjRef>();
            List<ObjRef> cutoutList = new List<ObjRef>();
            List<ObjRef> markerList = new List<ObjRef>();
            List<Guid> curveGuids = new List<Guid>();

            var result = getCurveCategories(jcurves, new ObjRef(guid).Object().Attributes.Name);
            curveList = result.Item1;
            cutoutList = result.Item2;
            markerList = result.Item3;
            curveGuids = result.Item4;

            doc.Objects.Select(guid);
            doc.Views.Redraw();


            defineCurveOriginedPartFromSurface(curveList, cutoutList, markerList, thickness, surface, material);
        }
        /// <summary>
        /// ObjectData must hold the original polysurface before getStreams runs, because getStreams
        /// reads ObjectData[0]. The first stream is left null, so the marker bytes passed to the
        /// form are empty.
        /// </summary>
        private static void defBrepAsPolySrf(ObjRef objref, Surface surface, double mastori_distance, Guid guid, string thickness, RhinoDoc doc)
        {
            ObjectData = new ObjRef[] { objref };
            string type = "PolySurface";

            MemoryStream memoryStreamFile = null;
            MemoryStream memoryStreamFile2 = null;
            MemoryStream memoryStreamFile3 = null;

            (memoryStreamFile2, memoryStreamFile3) = getStreams();

            FormDefinePart form = new FormDefinePart(memoryStreamFile2.ToArray(), memoryStreamFile == null ? new byte[0] : memoryStreamFile.ToArray(),
                    memoryStreamFile3 == null ? new byte[0] : memoryStreamFile3.ToArray(), ObjectData, cutoutData.ToArray(), surface, type, null);
            fillCbTypes(form);

            var bbox = objref.Brep().GetBoundingBox(true);
            Surface maxSurface = null;

            if (bbox.ToBrep() == null) //bazı brepleri toBrep() null dönebiliyor.
            {
                maxSurface = objref.Brep().Faces[0]; //bu durumda da brep ile geçen oluyor
            }
            else
                maxSurface = getMaxSrf(bbox);

            setThrowsWithSrf(maxSurface, objref.Brep());
            checkThrow(strbThrow1, strbThrow2, form, objref, bbox, mastori_distance);

            doc.Objects.Select(guid);
            form.cbThickness.Text = thickness;

            doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bbox);
            doc.Views.Redraw();
            form.BringToFront();
            form.Show();
        }

        /// <summary>
        /// Runs a temporary surface extraction to classify the part and sets the static throws as a
        /// side effect. Solids, open polysurfaces and extrusions return an empty string at once.
        /// Otherwise, after the throws are computed and the temporary object is deleted, a
        /// layer-configured type takes precedence. After that, Up maps to Deck, Stb to Girder and
        /// Aft to Frame, and any other throw gives an empty string.
        /// </summary>
        private static string getPartLocType(ObjRef objref, double tol, RhinoDoc doc)
        {
            var srf_de = csMethods.extractSurface(objref, "", false, "");

            Guid tempObjGuid = srf_de.Item1;
            var surface = srf_de.Item2;
            var thickness = srf_de.Item3;
            var brepType = srf_de.Item4;
            var maxSurface = srf_de.Item5;

            if (brepType.Equals("SolidPolySurface"))
                return "";
            else if (brepType.Equals("OpenPolySurface") || brepType.Equals("OpenExtrusion"))
                return "";
            else
            {
                var bbox = objref.Brep().GetBoundingBox(true);
                Surface maxSurfaceTemp = null;

                if (bbox.ToBrep() == null) //bazı brepleri toBrep() null dönebiliyor.
                {
                    maxSurfaceTemp = objref.Brep().Faces[0]; //bu durumda da brep ile geçen oluyor
                }
                else
                    maxSurfaceTemp = getMaxSrf(bbox);



                Plane plane;
                string partLocStr = "";

                // A planar surface is decomposed without a brep. A non-planar one also passes the
                // source brep to decompose.
                if (surface.IsPlanar(tol))
                {
                    if (maxSurfaceTemp.TryGetPlane(out plane, 0.1))
                    {
                        VectorBul vb = new VectorBul();
                        var listThrows = vb.decompose(plane, null);
                        strbThrow1 = listThrows[0];
                        strbThrow2 = listThrows[1];
                    }
                }
                else
                {
                    if (maxSurfaceTemp.TryGetPlane(out plane, 0.1))
                    {
                        VectorBul vb = new VectorBul();
                        var listThrows = vb.decompose(plane, objref.Brep());
                        strbThrow1 = listThrows[0];
                        strbThrow2 = listThrows[1];
                    }
                }


                if (brepType != "SolidPolySurface")
                    doc.Objects.Delete(new ObjRef(tempObjGuid), true, true);

                partLocStr = csPartHandler.GetMatchedTypeInLayer(objref.Object().Attributes.LayerIndex, doc);
                if (!string.IsNullOrWhiteSpace(partLocStr))
                    return partLocStr;
                else if (strbThrow1 == Throw.Up)
                    return "Deck";
                else if (strbThrow1 == Throw.Stb)
                    return "Girder";
                else if (strbThrow1 == Throw.Aft)
                    return "Frame";

                return "";
            }
        }

        /// <summary>
        /// Deletes the temporary edge curves, the extracted surface and the source object in quiet
        /// mode, then redraws.
        /// </summary>
        private void cleanDocforPlnrSrf(List<Guid> curveGuids, Guid guid, ObjRef objref)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (var cGuid in curveGuids)
                doc.Objects.Delete(cGuid, true);

            doc.Objects.Delete(new ObjRef(guid), true, true);
            doc.Objects.Delete(objref, true, true);

            doc.Views.Redraw();
        }

        /// <summary>
        /// Adds each joined curve to the document in csMethods.sortCurvesByArea order, each named
        /// objName. Each curve is then classified by csMethods.getObjectType: CurveData goes to
        /// boundaries and CutoutData to inners. Curves of any other type stay in the document and
        /// appear only in allCurveIds. The seams list is returned empty.
        /// </summary>
        public static (List<ObjRef> boundaries, List<ObjRef> inners, List<ObjRef> seams, List<Guid> allCurveIds) getCurveCategories(Curve[] jcurves, string objName)
        {
            List<ObjRef> curveList = new List<ObjRef>();
            List<ObjRef> cutoutList = new List<ObjRef>();
            List<ObjRef> markerList = new List<ObjRef>();
            List<Guid> curveGuids = new List<Guid>();
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            Curve[] sortedCurves = csMethods.sortCurvesByArea(jcurves);

            foreach (var crv in sortedCurves)
            {
                Guid cGuid = doc.Objects.Add(crv, new ObjectAttributes() { Name = objName });
                ObjRef objRef = new ObjRef(doc, cGuid);
                string objType = csMethods.getObjectType(null, objRef.Object());

                switch (objType)
                {
                    case "CurveData":
                        curveList.Add(objRef);
                        break;
                    case "CutoutData":
                        cutoutList.Add(objRef);
                        break;
                    default:
                        break;
                }
                curveGuids.Add(cGuid);
            }

            return (curveList, cutoutList, markerList, curveGuids);
        }

        /// <summary>
        /// Same decomposition as setThrowsWithPln, but for the largest face and with the brep
        /// passed to decompose. A surface that does not fit a plane leaves the throws unchanged.
        /// </summary>
        public static void setThrowsWithSrf(Surface maxsurface, Brep brep)
        {
            if (maxsurface.TryGetPlane(out Plane plane, 0.1))
            {
                VectorBul vb = new VectorBul();
                var listThrows = vb.decompose(plane, brep);
                strbThrow1 = listThrows[0];
                strbThrow2 = listThrows[1];
            }
        }
        /// <summary>
        /// Needs at least one boundary curve, because ObjectData[0] is read right after ObjectData
        /// is assigned. Markers are not serialized here, so the marker bytes are empty. When no
        /// streams come back, no form is shown.
        /// </summary>
        public static void defineCurveOriginedPartFromSurface(List<ObjRef> curveList, List<ObjRef> cutoutList, List<ObjRef> markerList, string thickness, Surface surface, string material = "")
        {
            double mastori_distance = Settings.Default.mastori;
            MemoryStream memoryStreamFile = null;
            MemoryStream memoryStreamFile2 = null;
            MemoryStream markerStream = null;

            ObjectData = curveList.ToArray();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            ObjRef objref = ObjectData[0];


            (memoryStreamFile, memoryStreamFile2) = getStreams4CurveOriginated(ObjectData, cutoutList);


            // getStreams4CurveOriginated reads the static ObjectData, which was assigned just
            // above from curveList.
            if (memoryStreamFile != null)
            {
                string type = "Curve";

                FormDefinePart form = new FormDefinePart(memoryStreamFile.ToArray(), markerStream == null ? new byte[0] : markerStream.ToArray(),
                memoryStreamFile2 == null ? new byte[0] : memoryStreamFile2.ToArray(), ObjectData, cutoutList.ToArray(), surface, type, null);

                BoundingBox bBox = BoundingBox.Unset;
                bool forNormalDef = true;
                fillCbTypes(form);

                setThrowsWithPln(objref);
                bBox = getBBox(curveList);
                checkThrow(strbThrow1, strbThrow2, form, objref, bBox, mastori_distance);

                // A blank thickness stays blank. Any other value is converted with the MMToInch
                // extension before it is shown.
                form.cbThickness.Text = string.IsNullOrWhiteSpace(thickness) ? "" : thickness.MMToInch();
                if (material != "")
                    form.cbMaterial.Text = material;

                focusOnObj(form, curveList, cutoutList, bBox);
            }
        }

        /// <summary>
        /// Returns two null streams when ObjectData is null. Otherwise it returns the boundary
        /// curves, plus a second stream with the cutouts added for NC use.
        /// </summary>
        private static (MemoryStream, MemoryStream) getStreams4CurveOriginated(ObjRef[] objectData, List<ObjRef> cutoutList)
        {
            if (ObjectData != null)
            {
                NurbsCurve[] nurbsCurveArray = ObjectData.Select(m => m.Curve().ToNurbsCurve()).ToArray(); //normal parça
                List<ObjRef> forNC = null;
                if (cutoutList != null) forNC = ObjectData.Union(cutoutList).ToList();
                else forNC = ObjectData.ToList();

                NurbsCurve[] nurbsCurveArrayNC = forNC.Select(m => m.Curve().ToNurbsCurve()).ToArray(); //için çentikle birlikte üstün çizgilerini listeye koyup NC'ye yazırırken kullanılacak

                return (csMethods.fnSerialize(nurbsCurveArray), csMethods.fnSerialize(nurbsCurveArrayNC));
            }

            return (null, null);
        }

        /// <summary>
        /// Same Unset-then-union accumulation as getBBoxFromObjRefs, but over a list.
        /// </summary>
        private static BoundingBox getBBox(List<ObjRef> curveList)
        {
            var boundingBox = BoundingBox.Unset;

            foreach (var objref in curveList)
            {
                var bbox = objref.Geometry().GetBoundingBox(true);
                boundingBox.Union(bbox);
            }
            return boundingBox;
        }

        /// <summary>
        /// Unlocks and selects the boundaries and cutouts, zooms only when there is an active view,
        /// and shows the form. Any exception thrown by Show is caught and ignored.
        /// </summary>
        private static void focusOnObj(FormDefinePart form, List<ObjRef> curveList, List<ObjRef> cutoutList, BoundingBox bBox)
        {
            form.TopMost = true;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (ObjRef ref_ in curveList)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(ref_, true);
                RhinoDoc.ActiveDoc.Objects.Select(ref_, true);
            }
            foreach (ObjRef ref_ in cutoutList)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(ref_, true);
                RhinoDoc.ActiveDoc.Objects.Select(ref_);
            }

            doc.Views.Redraw();
            if (doc.Views.ActiveView != null)
                doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bBox);
            try
            {
                form.Show();
            }
            catch (Exception)
            {
            }

            doc.Views.Redraw();
        }

        #endregion

        #region Throw Finding Regions
        /// <summary>
        /// Fills the throw radio texts and picks the checked radio from the centroid. The part type
        /// is chosen in increasing priority: the throw default when no location type is given, then
        /// the layer match, then globalPartLocType. Corner arguments set to true select the
        /// minimum, so Up reports the bottom Z, while Stb reports the maximum Y and Aft the maximum
        /// X. Convert.ToInt32 rounds, so a Z of 1234.6 shows as 1235.
        /// </summary>
        public static void checkThrow(Throw strbThrow1, Throw strbThrow2, FormDefinePart form, ObjRef curveRef, BoundingBox bBox, double mastori_distance)
        {
            form.rbThrow1.Text = strbThrow1.ToString();
            form.rbThrow2.Text = strbThrow2.ToString();

            Point3d centroid = doCentroidControl(curveRef);

            switch (strbThrow1)
            {
                case Throw.Up:
                    {
                        if(globalPartLocType == "")
                            form.cbType.Text = "Deck";
                        form.tbPosition.Text = Convert.ToInt32(bBox.Corner(false, false, true).Z).ToString();
                        doCentroidComparison(form, centroid.Z, 0);
                        break;
                    }
                case Throw.Stb:
                    {
                        if(globalPartLocType == "")
                            form.cbType.Text = "Girder";

                        form.tbPosition.Text = Convert.ToInt32(bBox.Corner(false, false, false).Y).ToString();
                        // For shell plates during a mirror auto-define, the comparison is
                        // reversed, which selects the second throw when the centroid Y is
                        // positive.
                        if (CmdMirror.doAutoDefine && CmdMirror.Type == "Shellplate") //shellplatelerde direk stbd seçmek için
                        { //centroid muhabatı yapmalıyız
                            doCentroidComparison(form, 0, centroid.Y);
                        }
                        else
                        {
                            doCentroidComparison(form, centroid.Y, 0);
                        }

                        break;
                    }
                case Throw.Aft:
                    {
                        if(globalPartLocType == "")
                            form.cbType.Text = "Frame";
                        form.tbPosition.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(bBox.Corner(false, false, false).X));
                        // Example: with mastori set to 3000 and a centroid X of 2500, rbThrow2 is
                        // checked.
                        doCentroidComparison(form, centroid.X, mastori_distance);
                        break;
                    }
                default:
                    break;
            }

            int layerIndex;
            try
            {
                // When allBreps has no entry at brepIndex, the catch falls back to the passed
                // reference's layer.
                if (allBreps == null)
                    layerIndex = curveRef.Object().Attributes.LayerIndex;
                else
                    layerIndex = allBreps[brepIndex].Object().Attributes.LayerIndex;

            }
            catch
            {
                layerIndex = curveRef.Object().Attributes.LayerIndex;
            }
            string layerConfType = csPartHandler.GetMatchedTypeInLayer(layerIndex, RhinoDoc.ActiveDoc);

            if (!string.IsNullOrWhiteSpace(layerConfType))
                form.cbType.Text = layerConfType;

            if (globalPartLocType != "")
                form.cbType.Text = globalPartLocType;
        }

        /// <summary>
        /// Checks rbThrow1 when v1 is strictly greater than v2, and rbThrow2 otherwise. A throw set
        /// by CmdMirror overrides this. For Up, Down, Fwd and Aft, the radio whose text matches it
        /// is checked. For any other throw, rbThrow1 is checked when its text differs from that
        /// throw.
        /// </summary>
        private static void doCentroidComparison(FormDefinePart form, double v1, double v2)
        {
            if (v1 > v2)
            {
                form.rbThrow1.Checked = true;
                form.rbThrow2.Checked = false;
            }
            else
            {
                form.rbThrow1.Checked = false;
                form.rbThrow2.Checked = true;
            }

            if (CmdMirror.thrw != Throw.Unset)
            {
                if (new Throw[] { Throw.Up, Throw.Down, Throw.Fwd, Throw.Aft }.Contains(CmdMirror.thrw))
                {
                    if (form.rbThrow1.Text == CmdMirror.thrw.ToString())
                        form.rbThrow1.Checked = true;
                    else
                        form.rbThrow2.Checked = true;
                }
                else
                {
                    if (form.rbThrow1.Text != CmdMirror.thrw.ToString())
                        form.rbThrow1.Checked = true;
                    else
                        form.rbThrow2.Checked = true;
                }

            }
        }

        /// <summary>
        /// For a curve, the area centroid is used, with a planar brep built from the curve as a
        /// fallback. If both fail, canDeleteRef is set false and a plain Exception is thrown.
        /// Surfaces and breps use their bounding box centre. Any other reference yields the origin.
        /// </summary>
        private static Point3d doCentroidControl(ObjRef curveRef)
        {
            var tol = 0.1;
            Point3d centroid = new();

            if (curveRef.Curve() != null)
            {
                var areaMass = AreaMassProperties.Compute(curveRef.Curve(), tol);
                if (areaMass == null) 
                {
                    try
                    {
                        areaMass = AreaMassProperties.Compute(Brep.CreatePlanarBreps(curveRef.Curve(), 0.1).First());
                    }
                    catch
                    {

                    }
                }
                if (areaMass != null) centroid = areaMass.Centroid;
                else
                {
                    csLogger.showMB("Can not calculate centroid of selected curve, please check throw!");
                    canDeleteRef = false;
                    throw new Exception();
                }
            }
            else if (curveRef.Surface() != null)
            {
                try
                {
                    centroid = curveRef.Surface().GetBoundingBox(true).Center;
                }
                catch
                {
                    csLogger.showMB("Can not calculate centroid of selected surface, please check throw!");
                    canDeleteRef = false;
                    throw new Exception();
                }

            }
            else if (curveRef.Brep() != null)
            {
                centroid = curveRef.Brep().GetBoundingBox(true).Center;
            }

            return centroid;
        }
        #endregion

        /// <summary>
        /// A reference that resolves to a surface passes unchecked. Otherwise the curve must be
        /// planar within 0.1 and closed.
        /// </summary>
        private bool checkIfCurveClosedAndPlanar(ObjRef curveRef)
        {
            if (curveRef.Surface() == null)
                return curveRef.Curve().IsPlanar(0.1) && curveRef.Curve().IsClosed;
            else return true;

        }
        #region Unroll Surface


        /// <summary>
        /// Creates a planar flat Plane from a surface using the Unroll method
        /// </summary>
        /// <param name="objRef">The input Surface object reference</param>
        /// <param name="doc">The RhinoDoc document</param>
        public static void unrollIfSurface(ObjRef[] objRef, RhinoDoc doc, List<Curve> markerCurves = null, string partId = null, Brep unrollBrep = null)
        {

            // An explicit unrollBrep replaces the brep from the reference. Without any brep, the
            // reference's surface is unrolled instead. With neither, the method returns before
            // touching the document.
            Unroller unroller = null;

            Brep _brep = null;
            Surface _Surface = null;
            ObjRef _objRef = null;

            if (objRef != null)
            {
                // The first reference is also stored in the static surfaceRef.
                surfaceRef = objRef[0];
                _objRef = objRef[0];
                _brep = _objRef.Brep();
            }


            if (unrollBrep != null)
                _brep = unrollBrep;

            if (_brep != null)
                unroller = new Unroller(_brep);

            else
            {
                _Surface = _objRef.Surface();
                if (_Surface != null)
                    unroller = new Unroller(_Surface);
            }

            if (unroller == null) { return; }

            doc.Objects.UnselectAll();

            // Adds a mesh of the brep to the document, starts the scripted Squish command, selects
            // that mesh and confirms with Enter.
            var mesh = Mesh.CreateFromBrep(_brep)[0];
            Guid cGuid = doc.Objects.AddMesh(mesh);

            RhinoApp.RunScript("_-squish", true);
            doc.Objects.Select(cGuid);
            doc.Views.Redraw();
            RhinoApp.RunScript("_Enter", true);

            // to improve accuracy (at the expense of time), increase the absolute tolerance
            unroller.AbsoluteTolerance = 0.1;
            // Both tolerances are set to 0.1 before unrolling.
            unroller.RelativeTolerance = 0.1;

            List<Curve> dummyCurve = new List<Curve>();
            // Given marker curves are used as they are. Otherwise the user is prompted, and only
            // the curves from that pick are followed, while picked points and dots are dropped.
            if (markerCurves != null)
                dummyCurve = markerCurves;
            else
            {
                GetObject markergo = new GetObject();
                markergo.SetCommandPrompt("Select points, curves, and dots to unroll with surface");
                markergo.GeometryFilter = ObjectType.Point | ObjectType.Curve | ObjectType.TextDot;
                markergo.AcceptNothing(true);
                markergo.GetMultiple(0, 0);

                foreach (ObjRef objRef_ in markergo.Objects())
                {
                    Curve dummyCrv_ = objRef_.Geometry() as Curve;
                    if (dummyCrv_ != null)
                        dummyCurve.Add(dummyCrv_);
                }

            }

            // AddFollowingGeometry can be used to "log" the location of points, curves or text
            // dots on the surface as it is unrolled. This is particularly useful if
            // surface features are scribed or marked prior to the unroll operation.
            for (int i = 0; i < dummyCurve.Count; i++)
                unroller.AddFollowingGeometry(dummyCurve[i]);

            // ExplodeOutput determines the unrolled brep is one contiguous object or is broken into pieces
            unroller.ExplodeOutput = false;

            Curve[] ecurves = null;
            // the PerformUnroll method unrolls the object
            Brep[] breps = unroller.PerformUnroll(out Curve[] ncurves, out Point3d[] points, out TextDot[] dots);
            double tol = 0.1;
            // Stops without adding anything when the unroll produces no brep.
            if (breps == null || breps.Length < 1) { return; }

            // output all of the unrolled pieces
            for (int i = 0; i < breps.Length; i++)
            {
                doc.Objects.AddBrep(breps[i]);

                ecurves = breps[i].DuplicateEdgeCurves();
                // The join tolerance grows with each piece: 0.21 for the first, 0.441 for the
                // second and 0.9261 for the third. After the loop, ecurves holds only the last
                // piece's joined edges.
                tol *= 2.1;
                ecurves = Curve.JoinCurves(ecurves, tol);
                for (int j = 0; j < ecurves.Length; j++)
                    doc.Objects.AddCurve(ecurves[j]);
            }

            // Reset so that the area computations below use 0.1.
            tol = 0.1;

            // output all of the unrolled curves
            for (int i = 0; i < ncurves.Length; i++)
                doc.Objects.AddCurve(ncurves[i]);

            // output all of the unrolled points
            doc.Objects.AddPoints(points);

            // output all of the unrolled text dots
            for (int i = 0; i < dots.Length; i++)
                doc.Objects.AddTextDot(dots[i]);


            //0.1 toleransta jııon edilmeyen curveler sonsuz bir alana sahip olduklarından düzgün mapleme yapılamıyor bor :}
            //bunun üzerine yapıyorum eğer alanları sonsuzsa alt listeye atıyorum
            Dictionary<Curve, double> tempDict = new Dictionary<Curve, double>();
            UnrollDataRefList = new List<Curve>();

            foreach (var item in ecurves)
            {
                // A curve whose area cannot be computed is recorded with area 0.
                tempDict.Add(item, AreaMassProperties.Compute(item, tol)?.Area ?? 0);
            }

            foreach (var item in ncurves)
            {
                double tempArea = 0;
                if (AreaMassProperties.Compute(item, tol) == null)
                    tempArea = 0;

                else
                    tempArea = AreaMassProperties.Compute(item, tol).Area;

                tempDict.Add(item, tempArea);
            }

            var mylist = tempDict.ToList();
            // An ascending sort followed by Reverse leaves the largest area first, and that entry
            // is taken as the unrolled outline.
            mylist.Sort(
               delegate (KeyValuePair<Curve, double> pair1,
               KeyValuePair<Curve, double> pair2)
               {
                   return pair1.Value.CompareTo(pair2.Value);
               }
            );
            mylist.Reverse();

            foreach (var item in mylist)
            {
                UnrollDataRefList.Add(item.Key);
            }

            double bronSurfaceArea = 0;

            if (_brep == null)
                bronSurfaceArea = AreaMassProperties.Compute(_Surface, true, false, false, false).Area;
            else
                bronSurfaceArea = AreaMassProperties.Compute(_brep, true, false, false, false).Area;

            // Logs the ratio of the largest unrolled area to the source area, minus one. The value
            // is a fraction, not a percentage. For example, an area of 1002 against 1000 logs
            // 0.0020%.
            csLogger.log("Unroll error percentage : " + ((mylist[0].Value / bronSurfaceArea) - 1).ToString("n4") + "%");

            // Only calls that pass marker curves store the result. The SurfaceTable row for partId
            // in the active project must exist, because First throws otherwise.
            if (markerCurves != null)
            {
                MemoryStream unrollData = csMethods.fnSerialize(UnrollDataRefList.ToArray());

                using (steelerEntities ctx = new steelerEntities())
                {
                    SurfaceTable srfTable = ctx.SurfaceTable.Where(r => r.PartID == partId && r.ProjectID == Settings.Default.activeProjectId).First();
                    srfTable.UnrollData = unrollData.ToArray();
                    ctx.SaveChanges();
                }

            }
            doc.Views.Redraw();

        }

        #endregion

        /// <summary>
        /// Static state shared between the selection steps and the form. ObjectData is replaced by
        /// every define path, and cutoutData is replaced by getCutoutObjs and resetVariables.
        /// </summary>
        public static List<ObjRef> cutoutData = new List<ObjRef>();
        public static ObjRef surfaceRef = null;
        public static ObjRef[] ObjectData = null;

        /// <summary>
        /// Accepts the selection only if every picked cutout lies inside some other curve in the
        /// document, and that curve may itself be a picked cutout. The first cutout with no
        /// enclosing curve stops the check with false. For example, two holes inside a plate
        /// outline pass, but a hole lying outside the plate fails. An empty list passes.
        /// </summary>
        private static bool checkCutoutStatus(List<ObjRef> cutoutData)
        {
            var retVal = false;
            foreach (var item in cutoutData)
            {
                var currentObj = item.Object();
                var currentCurve = currentObj.Geometry as Curve;
                var currentDoc = RhinoDoc.ActiveDoc;
                var objects = currentDoc.Objects.FindByObjectType(ObjectType.Curve);

                foreach (var obj in objects)
                {
                    var objCurve = obj.Geometry as Curve;
                    double tol = 0.1;
                    // The relationship is tested in the plane of the other curve. If that curve
                    // has no plane within 0.1, the plane from the previous test is reused.
                    bool planarTest1 = objCurve.TryGetPlane(out @plane, tol);
                    bool planarTest2 = currentCurve.TryGetPlane(out plane1, tol);
                    if (obj.Id != currentObj.Id)
                    {
                        var response = Curve.PlanarClosedCurveRelationship(currentCurve, objCurve, plane, tol);

                        switch (response)
                        {
                            case RegionContainment.CurveAInsideCurveB:
                                retVal = true;
                                break;
                            case RegionContainment.CurveBInsideCurveA:
                                retVal = false;
                                break;
                            case RegionContainment.Disjoint:
                                retVal = false;
                                break;
                            case RegionContainment.MutualIntersection:
                                retVal = false;  //eğriler birbirlerini kesiyor
                                break;
                            default:
                                break;
                        }

                        if (retVal)
                            break;
                    }
                }

                if (!retVal)
                    break;
            }

            if (cutoutData.Count == 0)
                return true;

            return retVal;
        }

        /// <summary>
        /// Set to true only by the curve path in defineCurveOriginedPart. resetVariables clears it
        /// on each run.
        /// </summary>
        public static bool isCurveOriginated = false;

    }
}
