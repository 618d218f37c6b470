/*
 * Builds marker curves where selected parts meet stiffeners, other selected parts and faceplate
 * ends, and writes each marker to the database. RunCommand takes the selection from GetInputs,
 * then getSurfacesOfBreps rebuilds each part's brep from stored rows while filling the
 * stiffenerInfo field, and GetFacePlateInfo picks the faceplate subset. processBrep adds each brep
 * to the document for a while, collects intersection curves, and sends them through yon, which
 * turns a curve into an arrow pointing toward the side given by a part normal or stiffener throw.
 * Kept markers are serialized, saved as Marker rows, tagged with the row ID and grouped with their
 * part. The static overlapsWithEdge flag is set inside replaceWithThrowArrow and read by the
 * callers right after yon returns, so that call order must hold.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using static TalnoLor.Logic.Enums.csEnum;

namespace TalnoLor
{
    /// <summary>
    /// Per-run data lives in the instance lists; the static dictionaries persist for as long as the
    /// class is loaded, across runs of the command.
    /// </summary>
    public class SetMarkersDB : Command
    {
        /// <summary>
        /// Used as the tolerance for intersections and offsets; in getThrowResult, 50 times this
        /// value gives the fixed 5-unit reference offsets used to decide the throw side.
        /// </summary>
        private const double DOCTOLERANCE = 0.1;
        /// <summary>
        /// Overlap tolerance passed to Intersection.CurveCurve when arrow pieces are tested against
        /// the surface edges.
        /// </summary>
        private const double ARROW_PARAM_TOLERANCE = 0.1;

        /// <summary>
        /// Shared result channel between replaceWithThrowArrow and the process methods: true means
        /// the last arrow overlapped an edge and the marker must be dropped.
        /// </summary>
        static bool overlapsWithEdge = false;
        public static Vector3d zeroVec = Vector3d.Zero;
        /// <summary>
        /// Keys are "activeProjectId|partID", so the same part ID in two projects gets separate
        /// entries; nothing in this class removes entries.
        /// </summary>
        static Dictionary<string, Vector3d> partNormalsCache = new Dictionary<string, Vector3d>();

        /// <summary>
        /// Filled by getSurfacesOfBreps and read by processBrep and
        /// ProcessCurveOtherSideStiffeners, so getSurfacesOfBreps has to run first or these loops
        /// hit a null list.
        /// </summary>
        private List<csStiffenerMarkerInfo> stiffenerInfo;
        /// <summary>
        /// Subset of stiffenerInfo built by GetFacePlateInfo; entries have StartPointBrep and
        /// EndPointBrep set.
        /// </summary>
        private List<csStiffenerMarkerInfo> faceplateInfo;

        /// <summary>
        /// Border edges per brep object, filled lazily by getSurfaceBorders so repeated markers on
        /// the same brep do not rescan its edges.
        /// </summary>
        private static Dictionary<Brep, List<Curve>> srfBorderCache = new Dictionary<Brep, List<Curve>>();

        public SetMarkersDB()
        {
            // Each construction overwrites the static reference, so Instance returns the most
            // recently constructed command object.
            _instance = this;
        }

        private static SetMarkersDB _instance;

        public static SetMarkersDB Instance => _instance;

        /// <summary>
        /// The name typed at the command line to start this command.
        /// </summary>
        public override string EnglishName => "nsSetMarkers";

        /// <summary>
        /// Size of the arrow for a curve of a given length: it is the sphere radius that cuts the
        /// gap in the curve and, unless constant markers are on, the offset distance to the arrow
        /// tip. Lengths above 250 give 50, above 100 give 25, above 35 give 12, and anything else
        /// gives a third of the length rounded by Convert.ToInt32, so 30 gives 10 and 20 gives 7
        /// (6.67 rounded).
        /// </summary>
        public static double setMagnitude(double length)
        {
            // With constant-size markers enabled, the length is ignored and half the configured
            // marker width is used.
            if (Settings.Default.constantThkDirMarkerLength) return Settings.Default.thkDirMarkerW / 2;

            int magnitude;
            if (length > 250)
            {
                magnitude = 50;
            }
            else if (length > 100)
            {
                magnitude = 25;
            }
            else if (length > 35)
            {
                magnitude = 12;
            }
            else
            {
                magnitude = Convert.ToInt32(length / 3);
            }

            return magnitude;
        }

        /// <summary>
        /// Replaces a marker curve in the document with an arrow: the curve is cut open around its
        /// midpoint and the gap bridged by two legs meeting at a tip offset across the surface
        /// toward the normal. The normal comes from _normal when given, else from getNormal, which
        /// reads a stiffener throw or the stored part normal. The unchanged curve comes back, and
        /// the document is left alone, when the curve is too short, no normal is found, or no
        /// offset can be made; in the last case the part is coloured red.
        /// </summary>
        public static Curve yon(RhinoObject cv1obj, Brep surf, string partID,
            Brep compareBrep = null, bool fromStiffener = false,
            Throw stiffenerThrow = Throw.Unset,
            Vector3d? _normal = null)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Cleared first so a true value from an earlier call does not survive into this one;
            // the early returns below leave it false.
            overlapsWithEdge = false;
            CurveObject curveobj = doc.Objects.Find(cv1obj.Id) as CurveObject;
            Curve cv = curveobj.CurveGeometry.ToNurbsCurve();
            var cvlen = curveobj.CurveGeometry.GetLength();

            // Curves shorter than the configured minimum keep their plain form and get no arrow.
            if (cvlen < Settings.Default.minLenForAddingDirToMarkerCrv)
                return cv;
            double magnitude = setMagnitude(cvlen);

            Curve orgCrv = cv;
            var InformedRhO = cv1obj.Attributes.Name;
            var InformedRhO_Layer = doc.Layers[cv1obj.Attributes.LayerIndex].Name;


            Point3d openp = cv.PointAtNormalizedLength(0.5); // Normalized Length


            // Point3d is a value type, so transforming movedMidpoint below leaves midPoint at the
            // true curve midpoint.
            Point3d midPoint = curveobj.CurveGeometry.PointAtNormalizedLength(0.5); // DeNorm Length
            Point3d movedMidpoint = curveobj.CurveGeometry.PointAtNormalizedLength(0.5); // DeNorm Length


            // Use normal found on param or on database
            Vector3d normal = Vector3d.Unset;
            // An explicit normal wins; otherwise it is looked up by partID, which callers may set
            // to a stiffener ID when fromStiffener is true.
            if (_normal.HasValue)
                normal = _normal.Value;
            else
                normal = getNormal(partID, fromStiffener, stiffenerThrow);

            // getNormal returns Unset for a throw outside its six directions, so such markers stay
            // as plain curves.
            if (normal == Vector3d.Unset)
                return cv;

            // How far the probe point is moved along the normal: the configured marker height when
            // constant, else half the length for curves under 35 (30 gives 15), else 20.
            double magaroni = Settings.Default.constantThkDirMarkerLength ?
                Settings.Default.thkDirMarkerH : cvlen < 35 ?
                    cvlen / 2 : 20;

            // Offset distance for the arrow tip; with variable markers it equals the sphere
            // radius, so a 300-long curve gets a 100-wide gap and a tip 50 off the curve.
            double moveVecLength = Settings.Default.constantThkDirMarkerLength ?
                Settings.Default.thkDirMarkerH : magnitude;

            // The moved point only marks which side of the curve the normal points to;
            // getThrowResult picks the offset curve on that side.
            movedMidpoint.Transform(Transform.Translation(normal * magaroni));
            Curve catchCurve = getThrowResult(movedMidpoint, orgCrv, surf, moveVecLength);

            if (catchCurve == null)
            {
                try
                {
                    // FindByUserString returns an array, and indexing [0] throws when no object
                    // carries the part ID; the catch then returns the plain curve without
                    // colouring anything.
                    var rhObj = doc.Objects.FindByUserString("PartID", partID, true)[0];
                    rhObj.Attributes.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
                    rhObj.Attributes.ObjectColor = Color.Red;
                    rhObj.CommitChanges();

                    return orgCrv;
                }
                catch (Exception)
                {
                    return orgCrv;
                }
            }

            
            
            double t;
            // The arrow tip is the point on the offset curve nearest the real midpoint, so it sits
            // straight across from the gap.
            catchCurve.ClosestPoint(midPoint, out t);
            Point3d moveTo = catchCurve.PointAt(t);
            // Points where the curve leaves this sphere become the two ends of the gap.
            var sphere = new Sphere(midPoint, magnitude);

         
            Curve arrow = replaceWithThrowArrow(orgCrv, sphere, moveTo, orgCrv, surf, compareBrep);
            // Replace keeps the same object ID, so callers that later look up cv1obj.Id find the
            // arrow geometry.
            doc.Objects.Replace(cv1obj.Id, arrow);
            return arrow;
        }

        /// <summary>
        /// Cuts cv with the sphere, keeps the piece before the first hit and the piece after the
        /// second, and joins them with two straight legs from midof to each hit. With fewer than
        /// two hits, as when the curve is shorter than the sphere's diameter, the curve is returned
        /// unchanged. When compareBrep is given, any arrow piece overlapping an edge of brep sets
        /// overlapsWithEdge and returns cv.
        /// </summary>
        internal static Curve replaceWithThrowArrow(Curve cv, Sphere sph, Point3d midof,
            Curve cv2, Brep brep, Brep compareBrep)
        {
            overlapsWithEdge = false;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            bool intersected = Intersection.CurveBrep(cv, sph.ToBrep(), DOCTOLERANCE, out var intersectingCurves,
                out var intersectingCurvePoints);
            if (intersectingCurvePoints.Count() < 2)
                return cv;
            double t1, t2;
            // Parameters of the two hit points on cv; the trims below use them as the ends of the
            // kept pieces.
            cv.ClosestPoint(intersectingCurvePoints[0], out t1);
            cv.ClosestPoint(intersectingCurvePoints[1], out t2);

            Point3d pt1 = intersectingCurvePoints[0];
            Point3d pt2 = intersectingCurvePoints[1];

            // The two legs of the arrow, both starting at the tip.
            Line l1 = new Line(midof, pt1);
            Line l2 = new Line(midof, pt2);


            Curve two = cv.Trim(cv.Domain[0], t1);
            // cv2 is the same curve as cv when called from yon, so its domain matches the
            // parameters found on cv.
            Interval crvInterval = cv2.Domain;
            var avg = (crvInterval[0] + crvInterval[1]) / 2;
            Curve four = cv2.Trim(t2, crvInterval[1]);


            // JoinCurves matches pieces by their endpoints, not by list order, giving start piece,
            // leg, tip, leg and end piece as one curve.
            List<Curve> crvsToJoin = new List<Curve>();
            crvsToJoin.Add(four);
            crvsToJoin.Add(two);
            crvsToJoin.Add(l1.ToNurbsCurve());
            crvsToJoin.Add(l2.ToNurbsCurve());

            List<Curve> brepEdges = new List<Curve>();
            List<Curve> borderEdges = new List<Curve>();
            if (compareBrep != null)
                borderEdges = csMethods.getSurfaceEdges(compareBrep);
            if (brep != null)
                brepEdges = csMethods.getSurfaceEdges(brep);


            // The overlap test runs only when compareBrep is set, that is for part-to-part
            // markers; it tests each arrow piece against the edges of brep.
            if (compareBrep != null)
                foreach (var item in crvsToJoin)
                {
                    foreach (var cp in brepEdges)
                    {
                        var result = Intersection.CurveCurve(item, cp, DOCTOLERANCE, ARROW_PARAM_TOLERANCE);
                        foreach (var x in result)
                        {
                            if (x.IsOverlap)
                            {
                                // An overlap means the arrow would lie along a border of the part;
                                // the caller sees the flag and deletes the marker.
                                overlapsWithEdge = true;
                                return cv;
                            }
                        }
                    }
                }

            Curve[] cLine1 = Curve.JoinCurves(crvsToJoin);
            // Only the first joined curve is returned; if the join yields more than one piece, the
            // others are dropped.
            return cLine1[0];
        }

        /// <summary>
        /// Finds the offset curve on the side of cv where midPoint lies. Faces are tried nearest
        /// first; on each one cv is offset by +mag and -mag, and the first face giving a non-empty
        /// result on either side is used. The side is then chosen by comparing midPoint with fixed
        /// 5-unit offsets on the closest face. Returns null when no face gives an offset on either
        /// side.
        /// </summary>
        internal static Curve getThrowResult(Point3d midPoint, Curve cv, Brep surf, double mag)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Starting as empty arrays, not null: if no face breaks the loop, both stay empty and
            // the case at the Count checks below returns null.
            Curve[] goodLeft = new Curve[] { };
            Curve[] goodRight = new Curve[] { };
            List<KeyValuePair<BrepFace, double>> orderedFaces = OrderFacesByDistance(surf, cv.PointAtNormalizedLength(0.5));
            foreach (var item in orderedFaces)
            {
                (Curve[] ls, Curve[] rs) = getOffsetsOnFace(item.Key, cv, mag);

                var cantLs = ls == null;
                var cantRs = rs == null;

                // When a full-size offset fails on either side, the offset shrinks to the largest
                // whole number that works on both sides: it counts up from 1 until a step fails,
                // then steps back one. If steps 1 to 7 work and 8 fails, 7 is used.
                if (cantLs || cantRs)
                {
                    (Curve[] ls2, Curve[] rs2) = getOffsetsOnFace(item.Key, cv, 1);
                    if (ls2 != null && rs2 != null)
                    {
                        double i = 1;
                        (Curve[] ls3, Curve[] rs3) lastSuccess = getOffsetsOnFace(item.Key, cv, i);
                        while (lastSuccess.Item2 != null && lastSuccess.Item1 != null)
                        {
                            i += 1.0;
                            lastSuccess = getOffsetsOnFace(item.Key, cv, i);
                        }

                        i -= 1.0;

                        (Curve[] ls4, Curve[] rs4) = getOffsetsOnFace(item.Key, cv, i);
                        ls = ls4;
                        rs = rs4;
                    }
                }

                // A non-empty left side ends the search even if the right side is null; that null
                // then selects goodLeft[0] below.
                if (ls != null)
                    if (ls.Count() != 0)
                    {
                        goodLeft = ls;
                        goodRight = rs;
                        break;
                    }

                // Reached with ls null or empty; a non-empty right side ends the search with
                // goodLeft possibly null.
                if (rs != null)
                    if (rs.Count() != 0)
                    {
                        goodLeft = ls;
                        goodRight = rs;
                        break;
                    }
            }

            if (goodLeft == null & goodRight == null)
                return null;

            // The reference offsets below are made on the face csPartHandler.getClosestFace
            // returns for the curve midpoint, which may differ from the face that gave goodLeft
            // and goodRight.
            BrepFace closestFace = csPartHandler.getClosestFace(surf, cv.PointAtNormalizedLength(0.5));


            double t1 = 0;
            double t2 = 0;
            Curve[] dup1 = null;
            Curve[] dup2 = null;
            if (goodLeft != null)
                if (goodLeft.Count() != 0)
                {
                    // The +5 offset; the parameter of its closest point to midPoint is kept to
                    // measure which side midPoint is on.
                    dup1 = cv.OffsetOnSurface(closestFace, DOCTOLERANCE * (50), DOCTOLERANCE);
                    if (dup1 != null)
                        dup1[0].ClosestPoint(midPoint, out t1);
                }

            if (goodRight != null)
                if (goodRight.Count() != 0)
                {
                    // The -5 offset, measured the same way.
                    dup2 = cv.OffsetOnSurface(closestFace, -DOCTOLERANCE * (50), DOCTOLERANCE);
                    if (dup2 != null)
                        dup2[0].ClosestPoint(midPoint, out t2);
                }

            Curve useThis;

            // A null side means only the other side produced an offset, so that side is used
            // without comparison.
            if (goodLeft == null) useThis = goodRight[0];
            else if (goodRight == null) useThis = goodLeft[0];
            else if (goodLeft.Count() == 0 && goodRight.Count() == 0)
                useThis = null;
            else
            {
                // When only one reference offset exists, that 5-unit reference curve itself is
                // returned rather than the mag-sized offset.
                if (dup1 == null && dup2 != null)
                    return dup2[0];
                if (dup2 == null && dup1 != null)
                    return dup1[0];
                if (dup1 == null && dup2 == null)
                    return null;

                // If the +5 reference lies nearer to midPoint, the probe is on the positive side;
                // goodLeft[0] is used when it is also nearer than goodRight[0], otherwise the +5
                // reference is used. The else branch mirrors this for the negative side.
                if (cv.OffsetOnSurface(closestFace, DOCTOLERANCE * (50), DOCTOLERANCE)[0]
                        .PointAt(t1).DistanceTo(midPoint) <
                    cv.OffsetOnSurface(closestFace, -DOCTOLERANCE * (50), DOCTOLERANCE)[0].PointAt(t2)
                        .DistanceTo(midPoint))
                {
                    goodLeft[0].ClosestPoint(midPoint, out t1);
                    goodRight[0].ClosestPoint(midPoint, out t2);
                    if (goodLeft[0].PointAt(t1).DistanceTo(midPoint) <
                        goodRight[0].PointAt(t2).DistanceTo(midPoint))
                        useThis = goodLeft[0];
                    else
                        useThis = cv.OffsetOnSurface(closestFace, DOCTOLERANCE * (50), DOCTOLERANCE)[0];
                }
                else
                {
                    goodLeft[0].ClosestPoint(midPoint, out t1);
                    goodRight[0].ClosestPoint(midPoint, out t2);
                    if (goodLeft[0].PointAt(t1).DistanceTo(midPoint) <
                        goodRight[0].PointAt(t2).DistanceTo(midPoint))
                        useThis = cv.OffsetOnSurface(closestFace, -DOCTOLERANCE * (50), DOCTOLERANCE)[0];
                    else
                        useThis = goodRight[0];
                }
            }

            return useThis;
        }

        /// <summary>
        /// Ranks each face of surf by the distance from point3d to the face duplicated as its own
        /// brep, nearest first; LINQ OrderBy is stable, so equal distances keep face order.
        /// </summary>
        private static List<KeyValuePair<BrepFace, double>> OrderFacesByDistance(Brep surf, Point3d point3d)
        {
            Dictionary<BrepFace, double> distanceDict = new Dictionary<BrepFace, double>();
            foreach (BrepFace face in surf.Faces)
            {
                var srf = face.DuplicateFace(true);
                var closestToMe = srf.ClosestPoint(point3d);
                distanceDict.Add(face, closestToMe.DistanceTo(point3d));
            }

            var achtung =
                distanceDict.OrderBy(r => r.Value).ToList();

            return achtung;
        }

        /// <summary>
        /// Runs both offsets on a thread-pool task and waits at most 5 seconds; on timeout it
        /// returns (null, null), which the caller treats as failure on both sides. The task is not
        /// cancelled, and any late result is discarded.
        /// </summary>
        private static (Curve[] left, Curve[] right) getOffsetsOnFace(
            BrepFace face,
            Curve cv,
            double mag)
        {
            var checkThis = Task.Run(() => runOffsetOnFace(face, cv, mag));
            if (checkThis.Wait(TimeSpan.FromSeconds(5)))
                return checkThis.Result;
            return (null, null);
        }

        /// <summary>
        /// "Left" is the offset by +mag and "right" by -mag; the names follow the sign only.
        /// </summary>
        private static (Curve[] left, Curve[] right) runOffsetOnFace(
            BrepFace face,
            Curve cv,
            double mag)
        {
            var left = cv.OffsetOnSurface(
                face,
                mag,
                DOCTOLERANCE);
            var right = cv.OffsetOnSurface(
                face,
                -mag,
                DOCTOLERANCE);
            return (left, right);
        }

        /// <summary>
        /// Stiffener throws map to world axes: Aft is -X, Fwd +X, Ps +Y, Stb -Y, Up +Z and Down -Z;
        /// any other throw gives Unset. For parts, the normal is read once from the PartList row
        /// and cached per project and part.
        /// </summary>
        private static Vector3d getNormal(string partID, bool fromStiffener, Throw stiffenerThrow)
        {
            Vector3d nrm = Vector3d.Unset;
            if (fromStiffener)
            {
                switch (stiffenerThrow)
                {
                    case Throw.Aft:
                        nrm = new Vector3d(-1, 0, 0);
                        break;
                    case Throw.Fwd:
                        nrm = new Vector3d(1, 0, 0);
                        break;
                    case Throw.Ps:
                        nrm = new Vector3d(0, 1, 0);
                        break;
                    case Throw.Stb:
                        nrm = new Vector3d(0, -1, 0);
                        break;
                    case Throw.Up:
                        nrm = new Vector3d(0, 0, 1);
                        break;
                    case Throw.Down:
                        nrm = new Vector3d(0, 0, -1);
                        break;
                }
            }
            else
            {
                if (partNormalsCache.ContainsKey(Settings.Default.activeProjectId + "|" + partID))
                {
                    nrm = partNormalsCache[Settings.Default.activeProjectId + "|" + partID];
                }
                else
                {
                    using (steelerEntities db = new steelerEntities())
                    {
                        if (db.Database.Connection.State == System.Data.ConnectionState.Closed) { csMethods.Delay(); db.Database.Connection.Open(); }
                        // First throws when the project has no row for this part.
                        var nrmTxt = db.PartList.Where(r => r.PartID == partID && r.ProjectID == Settings.Default.activeProjectId)
                            .First().Normal;
                        // The Normal column holds comma-separated components, so "0,0,1" gives the
                        // vector (0, 0, 1); each piece is parsed by ToNum.
                        var nrmSplitted = nrmTxt.Split(",".ToArray());
                        nrm = new Vector3d(nrmSplitted[0].ToNum(),
                            nrmSplitted[1].ToNum(),
                            nrmSplitted[2].ToNum());
                        partNormalsCache.Add(Settings.Default.activeProjectId + "|" + partID, nrm);
                    }
                }
            }


            return nrm;
        }

        /// <summary>
        /// The delete listener is turned off for the whole run because processBrep adds and deletes
        /// temporary breps and curves. It is turned back on at both the cancel and the success
        /// return; an exception thrown from the steps below leaves it off.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csEventHandler.setDeleteListener(false);
            csLogger.log($"Adding markers, please wait..");
            var projectLoc = Settings.Default.activeproject;

            List<RhinoObject> addedToMarkers = new List<RhinoObject>();

            var rc = GetInputs(out var objRefs);
            if (!rc)
            {
                csEventHandler.setDeleteListener(true);
                return Result.Cancel;
            }

            // getSurfacesOfBreps also fills stiffenerInfo and faceplateInfo, which processBrep
            // needs, so it must come first; each brep is then checked against the whole list.
            var breps = getSurfacesOfBreps(objRefs.Select(r => r.Object()).ToList());
            foreach (var brep in breps)
                processBrep(brep, breps);

            doc.Views.Redraw();
            csLogger.log("Markers placed.");
            csEventHandler.setDeleteListener(true);
            return Result.Success;
        }

        /// <summary>
        /// Prompts for polysurfaces until the user picks some or leaves. Clicking an option flips
        /// its "Yes"/"No" setting, saves it and shows the prompt again with the new value; a pick
        /// returns true, and any other result such as cancel returns false.
        /// </summary>
        private bool GetInputs(out ObjRef[] objRefs)
        {
            objRefs = null;
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select objects to set markers");
                go.AcceptNothing(false);
                go.AddOption("AddMarkerToFaceplateEnds", Settings.Default.AddMarkerToFaceplateEnds);
                go.AddOption("AddAxisDirectionMarkers", Settings.Default.AddDirectionMarkersAtSetMarkersCmd);
                go.GeometryFilter = ObjectType.PolysrfFilter;
                // At least one object, with no upper limit.
                var get_rc = go.GetMultiple(1, 0);
                if (get_rc == GetResult.Option)
                {
                    if (go.Option().EnglishName == "AddMarkerToFaceplateEnds")
                    {
                        Settings.Default.AddMarkerToFaceplateEnds = Settings.Default.AddMarkerToFaceplateEnds == "Yes"
                            ? "No"
                            : "Yes";
                        Settings.Default.Save();
                    }
                    else
                    {
                        Settings.Default.AddDirectionMarkersAtSetMarkersCmd =
                            Settings.Default.AddDirectionMarkersAtSetMarkersCmd == "Yes" ? "No" : "Yes";
                        Settings.Default.Save();
                    }

                    continue;
                }

                if (get_rc == GetResult.Object)
                {
                    objRefs = go.Objects();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Adds the brep to the document for the time it is worked on, grouped with the
        /// intermediate curves under gr. Markers are made in this order: direction markers,
        /// stiffener sweeps crossing the brep, this part's stiffeners whose sweeps miss it, other
        /// selected breps, and faceplate ends. The temporary brep is then deleted and the part's
        /// own document object is grouped with every kept marker in a group named after the part
        /// ID.
        /// </summary>
        private void processBrep(Brep brep, List<Brep> breps)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int gr = doc.Groups.Add();
            Guid brepId = doc.Objects.Add(brep, null);
            doc.Groups.AddToGroup(gr, brepId);


            string curBrepPartID = brep.GetUserString("PartID");

            List<Guid> addedMarkerCurveIds =
                Settings.Default.AddDirectionMarkersAtSetMarkersCmd == "Yes"
                    ? addDirMarkersToPart(brep, curBrepPartID)
                    : new List<Guid>();
            csLogger.log($"Checking intersections of " + curBrepPartID);
            // Each overlap curve between a stiffener sweep and this brep becomes one marker.
            foreach (var stiffenerMarkerInfo in stiffenerInfo)
            {
                if (Intersection.CurveBrep(stiffenerMarkerInfo.SweepCurve, brep, DOCTOLERANCE, out var inCr,
                    out var inPt))
                {
                    foreach (var curve in inCr)
                        processStiffenerIntersection(stiffenerMarkerInfo, brep, curve, gr, addedMarkerCurveIds,
                            curBrepPartID);
                }
            }

            // Covers this part's stiffeners whose sweeps did not touch the brep and so were
            // skipped by the loop above.
            ProcessCurveOtherSideStiffeners(brep, gr, addedMarkerCurveIds, curBrepPartID);

            foreach (var testBrep in breps)
            {
                // Reference comparison, so the brep is not intersected with itself.
                if (brep == testBrep)
                    continue;
                if (Intersection.BrepBrep(brep, testBrep, DOCTOLERANCE, out var intCrvs, out var intPt))
                {
                    foreach (var intCrv in intCrvs)
                        processIntersection(intCrv, brep, testBrep, gr, addedMarkerCurveIds, curBrepPartID);
                }
            }

            if (Settings.Default.AddMarkerToFaceplateEnds == "Yes")
            {
                foreach (var markerInfo in faceplateInfo)
                {
                    ProcessFPEndIntersection(brep, markerInfo, curBrepPartID, doc, gr, addedMarkerCurveIds);
                }
            }

            doc.Objects.Delete(new ObjRef(brepId), true, true);

            var newGr = doc.Groups.Add(curBrepPartID + "_withMarkers");
            // Indexing [0] throws if no document object carries this PartID.
            doc.Groups.AddToGroup(newGr, doc.Objects.FindByUserString("PartID", curBrepPartID, true)[0].Id);
            foreach (var item in addedMarkerCurveIds)
                doc.Groups.AddToGroup(newGr, item);
        }

        /// <summary>
        /// Handles stiffeners attached to this part whose sweep curve does not touch the brep: the
        /// sweep is pulled onto the face csMethods.getMaxFace returns, and each pulled curve
        /// becomes a marker. OnOtherSide is recomputed here, replacing the value loaded from the
        /// database: it is true when the sweep touches the stiffener's own brep.
        /// </summary>
        private void ProcessCurveOtherSideStiffeners(Brep brep, int gr, List<Guid> markerCurveIds, string partID)
        {
            var toProcess = stiffenerInfo
                .Where(r => r.OnPartID == partID).ToList();
            foreach (var inf in toProcess)
            {
                Intersection.CurveBrep(inf.SweepCurve, brep, DOCTOLERANCE, out var inCrs, out var inPts);
                // A touching sweep was already handled by the intersection loop in processBrep.
                if (inCrs != null)
                    if (inCrs.Length != 0)
                    {
                        // Just means that sweep line is touching somewhere
                        continue;
                    }

                Intersection.CurveBrep(inf.SweepCurve, inf.InDocBrep, DOCTOLERANCE,
                    out inCrs, out inPts);
                inf.OnOtherSide = false;
                if (inCrs != null)
                    if (inCrs.Length != 0)
                        inf.OnOtherSide = true;
                var pulled = Curve.PullToBrepFace(inf.SweepCurve, csMethods.getMaxFace(brep), DOCTOLERANCE);
                // A failed pull gives no marker for this stiffener.
                if (pulled == null)
                {
                    continue;
                }

                foreach (var project in pulled)
                    processStiffenerIntersection(inf, brep, project, gr, markerCurveIds, partID);
            }
        }

        /// <summary>
        /// For each end of a faceplate, intersects the part with the end brep and uses only the
        /// first curve found. The marking name is the stiffener ID from ThrowDict plus "_Start" or
        /// "_End", and the custom name gets the same suffix when it exists.
        /// </summary>
        private void ProcessFPEndIntersection(Brep brep, csStiffenerMarkerInfo info, string partID, RhinoDoc doc,
            int gr, List<Guid> markerCurveIds)
        {
            if (info.StartPointBrep != null)
            {
                Intersection.BrepBrep(brep, info.StartPointBrep, DOCTOLERANCE, out var startCrvs, out var startPts);

                var startMarkingName = info.ThrowDict.First().Key + "_Start";
                var startMarkingCustomName = info.CustomName == null ? null : info.CustomName + "_Start";
                if (startCrvs != null && startCrvs.Length != 0)
                    AddFPEndMarker(brep, startCrvs[0], partID, doc, gr, markerCurveIds, startMarkingName,
                        startMarkingCustomName);
            }

            if (info.EndPointBrep != null)
            {
                Intersection.BrepBrep(brep, info.EndPointBrep, DOCTOLERANCE, out var endCrvs, out var endPts);

                var endMarkingName = info.ThrowDict.First().Key + "_End";
                var endMarkingCustomName = info.CustomName == null ? null : info.CustomName + "_End";
                if (endCrvs != null && endCrvs.Length != 0)
                    AddFPEndMarker(brep, endCrvs[0], partID, doc, gr, markerCurveIds, endMarkingName,
                        endMarkingCustomName);
            }
        }

        /// <summary>
        /// Stores a faceplate-end marker with no arrow: the curve gets an empty name, is serialized
        /// with fromStiffener "false", written as a Marker row with an empty MarkerID, and the
        /// temporary copy is removed. The connection is opened, retried once after csMethods.Delay,
        /// and on a second failure a message is shown before the insert is still attempted.
        /// </summary>
        private void AddFPEndMarker(Brep brep, Curve curve, string partID, RhinoDoc doc, int gr,
            List<Guid> markerCurveIds, string markingName, string markingCustomName)
        {
            Guid intCvId = doc.Objects.AddCurve(curve);
            var intCvObj = doc.Objects.Find(intCvId);
            if (intCvObj == null)
                return;

            setLayerAndGroup(intCvObj, "", gr, intCvId);
            var (byteCurveData, byteCurveDataId) =
                getBytesOfMarker(intCvId, markerCurveIds, "false", "false", markingName, partID);

            byte[] unrolledData = byteCurveData;
            if (brep.GetUserString("PartType").Equals("Curve"))
                unrolledData = byteCurveData;

            using (steelerEntities db = new steelerEntities())
            {
                try
                {
                    if (db.Database.Connection.State == System.Data.ConnectionState.Closed)
                        db.Database.Connection.Open();
                }
                catch (Exception)
                {
                    csMethods.Delay();
                    try
                    {
                        if (db.Database.Connection.State == System.Data.ConnectionState.Closed)
                            db.Database.Connection.Open();
                    }
                    catch (Exception)
                    {
                        csLogger.showMB("Failed to write marker {" + byteCurveDataId + "} to database!");
                    }
                }

                var addedMarkerRow = db.Marker.Add(new Marker()
                {
                    containerPartID = partID,
                    markingPartID = markingName,
                    markingPartCustomName = markingCustomName,
                    MarkerData = byteCurveData,
                    MarkerID = "",
                    UnrolledData = unrolledData,
                    ProjectID = Settings.Default.activeProjectId
                });
                // The row ID is read after SaveChanges, so the TableID tags below carry the ID of
                // the saved row.
                db.SaveChanges();
                var x = new ObjRef(byteCurveDataId).Object();
                // TableID is stored both on the object attributes and on the curve geometry,
                // matching the other user strings set in getBytesOfMarker.
                x.Attributes.SetUserString("TableID", addedMarkerRow.ID.ToString());
                new ObjRef(byteCurveDataId).Curve().SetUserString("TableID", addedMarkerRow.ID.ToString());
                x.CommitChanges();
            }

            // Only the temporary curve is deleted; the stored copy made by getBytesOfMarker stays
            // in the document.
            doc.Objects.Delete(new ObjRef(intCvId), true, true);
        }

        /// <summary>
        /// Replaces the part's direction markers: earlier ones are deleted, new ones are computed
        /// from the face csMethods.getMaxFace returns, added as named curves, written to the
        /// database and moved to the marker layer. A null result from getDirMarkers is logged as
        /// too small an area and gives an empty list. An exception gives an empty list too, so
        /// curves added before it stay in the document but are not grouped with the part.
        /// </summary>
        List<Guid> addDirMarkersToPart(Brep brep, string partID)
        {
            try
            {
                csLogger.log("Adding direction markers to part {" + partID + "}");
                EditPartForm.deletePreDirMarkers(partID);
                var face = csMethods.getMaxFace(brep);
                var markers = FormDefinePart.getDirMarkers(face, DOCTOLERANCE, RhinoDoc.ActiveDoc);
                List<Guid> added = new List<Guid>();
                if (markers == null)
                {
                    csLogger.log("AREA OF PART {" + partID + "} IS UNDER THE DIRECTION MARKER THRESHOLD.");
                    return new List<Guid>();
                }

                foreach (var marker in markers)
                    added.Add(RhinoDoc.ActiveDoc.Objects.AddCurve(marker.Key,
                        new Rhino.DocObjects.ObjectAttributes() { Name = marker.Value }));
                EditPartForm.addDirMarkersToDb(markers, partID);

                foreach (var item in added)
                    TalnoLor.Logic.Handlers.csLayerHandler.setMarkerCurveLayer(new ObjRef(item).Object(), partID);

                return added;
            }
            catch (Exception)
            {
                csLogger.log("FAILED TO ADD DIRECTION MARKERS TO PART {" + partID + "}");
                return new List<Guid>();
            }
        }

        /// <summary>
        /// Makes one stiffener marker on brep from an overlap curve. The stiffener ID from
        /// ThrowDict is passed to yon as partID along with its throw, so the arrow follows the
        /// throw direction. With useThisName empty, none of the FR, BL or WL prefixes match, so yon
        /// runs every time this code reaches it.
        /// </summary>
        void processStiffenerIntersection(
            csStiffenerMarkerInfo sInfo,
            Brep brep,
            Curve overlapCurve,
            int gr,
            List<Guid> markerCurveIds,
            string partID)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            string useThisName = "";
            string useThisThrow = sInfo.ThrowDict.First().Key;
            Throw andThis = sInfo.ThrowDict.First().Value;
            // Border edges come from the shared cache; only the first joined curve is used as the
            // border.
            Curve[] borderEdges = getSurfaceBorders(brep);
            var brepBorder = Curve.JoinCurves(borderEdges)[0];
            // The overlap curve is added to the document before the border test so it has an
            // object yon can change in place.
            var intCvId = doc.Objects.AddCurve(overlapCurve);


            var intrsctnsWithBorder = Intersection.CurveCurve(overlapCurve, brepBorder, DOCTOLERANCE,
                DOCTOLERANCE);
            // If there's no interception between curvegeometry and edge set, then it means
            // overlapcurve is a subcurve of borders. In this case do not process curve.
            if (intrsctnsWithBorder == null)
                return;

            var intCvObj = doc.Objects.Find(intCvId);
            if (intCvObj == null)
                return;


            setLayerAndGroup(intCvObj, useThisName, gr, intCvId);

            if (!useThisName.StartsWith("FR") && !useThisName.StartsWith("BL") && !useThisName.StartsWith("WL"))
                yon(intCvObj, brep, useThisThrow, null, true, andThis);

            // yon gets no compareBrep here, so replaceWithThrowArrow skips its overlap test and
            // the flag stays false from yon's reset; stiffener markers reach the else branch.
            if (overlapsWithEdge)
            {
                doc.Objects.Delete(new ObjRef(intCvId), true, true);
            }
            else
            {
                (byte[] byteCurveData, Guid byteCurveDataId) =
                    getBytesOfMarker(intCvId, markerCurveIds, "true",
                        sInfo.OnOtherSide.ToString(), useThisThrow, partID);

                // Unrolled data is stored only for parts of type Curve and is null otherwise.
                byte[] unrolledData = null;
                if (brep.GetUserString("PartType").Equals("Curve"))
                    unrolledData = byteCurveData;
                using (steelerEntities db = new steelerEntities())
                {
                    var addedMarkerRow = db.Marker.Add(new Marker()
                    {
                        containerPartID = partID,
                        markingPartID = useThisThrow,
                        MarkerData = byteCurveData,
                        MarkerID = useThisName,
                        fromStiffener = true,
                        onOtherSide = sInfo.OnOtherSide,
                        UnrolledData = unrolledData,
                        ProjectID = Settings.Default.activeProjectId,
                        markingPartCustomName = sInfo.CustomName
                    });
                    db.SaveChanges();
                    var x = new ObjRef(byteCurveDataId).Object();
                    x.Attributes.SetUserString("TableID", addedMarkerRow.ID.ToString());
                    new ObjRef(byteCurveDataId).Curve().SetUserString("TableID", addedMarkerRow.ID.ToString());
                    x.CommitChanges();
                }

                doc.Objects.Delete(new ObjRef(intCvId), true, true);
            }
        }

        /// <summary>
        /// Makes a marker where brep meets another selected part. curBrepPartID is the PartID of
        /// compareBrep, so the arrow follows the other part's stored normal while being drawn on
        /// brep; compareBrep is passed so arrows overlapping an edge of brep are dropped. The saved
        /// row names the other part as markingPartID.
        /// </summary>
        void processIntersection(Curve intCv, Brep brep, Brep compareBrep, int gr, List<Guid> markerCurveIds,
            string partID)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            string useThisName = "";
            string curBrepPartID = compareBrep.GetUserString("PartID");
            string compareBrepPartCustomName = compareBrep.GetUserString("PartCustomName");
            Curve[] borderEdges = getSurfaceBorders(brep);
            var brepBorder = Curve.JoinCurves(borderEdges)[0];
            var intCvId = doc.Objects.AddCurve(intCv);

            // Intersection.CurveCurve with equal point and overlap tolerances; a null result ends
            // processing for this curve.
            var intrsctnsWithBorder = Intersection.CurveCurve(intCv, brepBorder, DOCTOLERANCE, DOCTOLERANCE);

            // If there's no interception between curvegeometry and edge set, then it means
            // intcv is a subcurve of borders. In this case do not process curve.
            if (intrsctnsWithBorder == null)
                return;

            var intCvObj = doc.Objects.Find(intCvId);
            if (intCvObj == null)
                return;


            setLayerAndGroup(intCvObj, useThisName, gr, intCvId);

            if (!useThisName.StartsWith("FR") && !useThisName.StartsWith("BL") && !useThisName.StartsWith("WL"))
                yon(intCvObj, brep, curBrepPartID, compareBrep, false);

            // Set by replaceWithThrowArrow during the yon call above; a true value drops the
            // marker without a database row.
            if (overlapsWithEdge)
            {
                doc.Objects.Delete(new ObjRef(intCvId), true, true);
            }
            else
            {
                (byte[] byteCurveData, Guid byteCurveDataId) =
                    getBytesOfMarker(intCvId, markerCurveIds, "false", "false", curBrepPartID, partID);

                // For part-to-part markers the unrolled data always equals the marker data.
                byte[] unrolledData = byteCurveData;
                if (brep.GetUserString("PartType").Equals("Curve"))
                    unrolledData = byteCurveData;

                using (steelerEntities db = new steelerEntities())
                {
                    // Opens a closed connection, retries once after csMethods.Delay, and on a
                    // second failure shows a message and goes on to the insert.
                    try
                    {
                        if (db.Database.Connection.State == System.Data.ConnectionState.Closed)
                            db.Database.Connection.Open();
                    }
                    catch (Exception)
                    {
                        csMethods.Delay();
                        try
                        {
                            if (db.Database.Connection.State == System.Data.ConnectionState.Closed)
                                db.Database.Connection.Open();
                        }
                        catch (Exception)
                        {
                            csLogger.showMB("Failed to write marker {" + byteCurveDataId + "} to database!");
                        }
                    }

                    var addedMarkerRow = db.Marker.Add(new Marker()
                    {
                        containerPartID = partID,
                        markingPartID = curBrepPartID,
                        markingPartCustomName = compareBrepPartCustomName,
                        MarkerData = byteCurveData,
                        MarkerID = useThisName,
                        UnrolledData = unrolledData,
                        ProjectID = Settings.Default.activeProjectId
                    });
                    db.SaveChanges();
                    var x = new ObjRef(byteCurveDataId).Object();
                    x.Attributes.SetUserString("TableID", addedMarkerRow.ID.ToString());
                    new ObjRef(byteCurveDataId).Curve().SetUserString("TableID", addedMarkerRow.ID.ToString());
                    x.CommitChanges();
                }

                doc.Objects.Delete(new ObjRef(intCvId), true, true);
            }
        }

        /// <summary>
        /// Puts the curve on the MarkerCurves layer, gives it the given name and adds it to group
        /// gr; CommitChanges is needed for the attribute edits to reach the document object.
        /// </summary>
        private void setLayerAndGroup(RhinoObject intcvObj, string name, int gr, Guid IntCvId)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int newLay = csLayerHandler.getLayerIndex("MarkerCurves");

            intcvObj.Attributes.LayerIndex = newLay;
            intcvObj.Attributes.Name = name;
            intcvObj.CommitChanges();
            doc.Groups.AddToGroup(gr, IntCvId);
        }

        /// <summary>
        /// Adds a NURBS copy of the marker to the document, records its ID in markerCurveIds for
        /// the final group, and stamps fromStiffener, onOtherSide, markingPartID and markerIsOn on
        /// both its geometry and its attributes. Returns the serialized curve bytes with the ID of
        /// the copy, which the callers tag with TableID.
        /// </summary>
        private (byte[] byteCurveData, Guid byteCurveDataId) getBytesOfMarker(Guid IntCvId, List<Guid> markerCurveIds,
            string fromStiffener, string onOtherSide, string markingPartID, string partID)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                var intCrvRef = new ObjRef(IntCvId);
                var intCv = intCrvRef.Curve().ToNurbsCurve();
                var added = doc.Objects.AddCurve(intCv);
                markerCurveIds.Add(added);

                var intCvObj = new ObjRef(added).Object();
                var intCvGeo = new ObjRef(added).Curve();
                intCvGeo.SetUserString("fromStiffener", fromStiffener);
                intCvGeo.SetUserString("onOtherSide", onOtherSide);
                intCvGeo.SetUserString("markingPartID", markingPartID);
                intCvGeo.SetUserString("markerIsOn", partID);

                intCvObj.CommitChanges();

                BinaryFormatter bf = new BinaryFormatter();
                // The serialized curve is intCv, the NURBS copy made before the user strings were
                // set on the document object.
                bf.Serialize(stream, intCv);
                byte[] bdsads = stream.ToArray();

                intCvObj.Attributes.SetUserString("fromStiffener", fromStiffener);
                intCvObj.Attributes.SetUserString("onOtherSide", onOtherSide);
                intCvObj.Attributes.SetUserString("markingPartID", markingPartID);
                intCvObj.Attributes.SetUserString("markerIsOn", partID);
                intCvObj.CommitChanges();
                // csLayerHandler.setMarkerCurveLayer places the copy on the part's marker layer.
                intCvObj = csLayerHandler.setMarkerCurveLayer(intCvObj, partID);
                return (bdsads, added);
            }
        }

        /// <summary>
        /// Turns each selected object into a brep to mark, or into stiffener data. Parts of type
        /// Surface or PolySurface have their unroll rows deleted and their brep read from
        /// SurfaceTable; Curve parts get a planar brep built from CurveTable and CutoutTable;
        /// otherwise a StiffenerID adds a record to stiffenerInfo. Objects matching none of these
        /// give nothing. One database context serves all lookups.
        /// </summary>
        private List<Brep> getSurfacesOfBreps(List<RhinoObject> rhiObjs)
        {
            csLogger.log("Getting surface(s) of " + rhiObjs.Count + " object(s)");
            List<Brep> brepList = new List<Brep>();
            // Reset on every run, so stiffener data from an earlier selection is not reused.
            stiffenerInfo = new List<csStiffenerMarkerInfo>();
            var projId = Settings.Default.activeProjectId;
            using (steelerEntities db = new steelerEntities())
            {
                foreach (var rhiObj in rhiObjs)
                {
                    csLogger.log("Getting surface of " + rhiObj.Id);
                    var partID = rhiObj.Attributes.GetUserString("PartID");
                    var partCustomName = rhiObj.Attributes.GetUserString("NSCustomPartName");
                    var stiffenerId = rhiObj.Attributes.GetUserString("StiffenerID");
                    // When the attributes hold neither ID, the StiffenerID is read from the brep
                    // geometry instead.
                    if (stiffenerId == null && partID == null)
                        stiffenerId = new ObjRef(rhiObj.Id).Brep().GetUserString("StiffenerID");

                    string partType = rhiObj.Attributes.GetUserString("PartType") ?? "";
                    if (partType.Equals("Surface") | partType.Equals("PolySurface"))
                    {
                        deleteUnrollData(
                            partID,
                            projId,
                            db);
                        getBrepFromSurfaceTable(
                            db,
                            partID,
                            partCustomName,
                            projId,
                            rhiObj,
                            partType,
                            ref brepList);
                    }
                    else if (partType.Equals("Curve"))
                    {
                        getBrepFromCurveTable(
                            db,
                            partID,
                            partCustomName,
                            projId,
                            partType,
                            ref brepList);
                    }
                    else if (stiffenerId != null)
                    {
                        getStiffenerDataFromDB(
                            stiffenerId,
                            ref stiffenerInfo,
                            db,
                            rhiObj);
                    }
                }
            }

            // Runs after the loop so all stiffeners of the selection are known before faceplates
            // are picked out.
            GetFacePlateInfo();
            
            csLogger.log("Returning " + brepList.Count + " surface(s)");
            return brepList;
        }

        /// <summary>
        /// Keeps stiffeners whose profile is "FB-" followed by two numbers joined by 'x' and whose
        /// first number is larger: "FB-100x10" gives 100 and 10 and is kept, "FB-10x100" is not. A
        /// profile without the '-' part or the 'x' throws on indexing.
        /// </summary>
        private void GetFacePlateInfo()
        {
            faceplateInfo = new List<csStiffenerMarkerInfo>();
            foreach (var markerInfo in stiffenerInfo)
            {
                if (markerInfo.Profile.StartsWith("FB-"))
                {
                    var dimens = markerInfo.Profile.Split(new char[] { '-' })[1]
                        .Split(new char[] { 'x' })
                        .Select(r => r.ToNum()).ToList();
                    if (dimens[0] > dimens[1])
                    {
                        var (startBrep, endBrep) = GetFPStartEndBreps(markerInfo);
                        markerInfo.StartPointBrep = startBrep;
                        markerInfo.EndPointBrep = endBrep;
                        faceplateInfo.Add(markerInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Builds cutter breps for both ends of a faceplate stiffener. An end with an empty cut
        /// type or "A" gets a tube of radius 3 swept along an L-shaped path; other ends get a flat
        /// 100-by-100 square centred on the origin. Each is moved from the world XY plane onto the
        /// curve's perpendicular frame at the parameter nearest StartPoint or EndPoint, and tubes
        /// are then turned to face the middle of the sweep.
        /// </summary>
        private (Brep startBrep, Brep endBrep) GetFPStartEndBreps(csStiffenerMarkerInfo markerInfo)
        {
            SweepOneRail br = new SweepOneRail();
            br.SweepTolerance = 0.01;
            br.ClosedSweep = true;
            Brep sweepResult = br.PerformSweep(
                new Circle(Plane.WorldXY, Point3d.Origin, 3).ToNurbsCurve(),
                new Polyline(new[]
                {
                    new Point3d(3, 0, 0), new Point3d(50, 0, 0), new Point3d(50, 0, 50)
                }).ToNurbsCurve())[0];

            var sw = markerInfo.SweepCurve;
            sw.ClosestPoint(markerInfo.StartPoint, out var outStart);
            sw.ClosestPoint(markerInfo.EndPoint, out var outEnd);
            sw.PerpendicularFrameAt(outStart, out var pStart);
            sw.PerpendicularFrameAt(outEnd, out var pEnd);

            Brep rectPoly = Brep.CreatePlanarBreps(new Polyline(new Point3d[]
            {
                new Point3d(50, 50, 0),
                new Point3d(50, -50, 0),
                new Point3d(-50, -50, 0),
                new Point3d(-50, 50, 0),
                new Point3d(50, 50, 0)
            }).ToNurbsCurve(), DOCTOLERANCE)[0];
            // A null or blank cut type counts the same as "A".
            bool cutStart = string.IsNullOrWhiteSpace(markerInfo.StartCut) || markerInfo.StartCut == "A";
            bool cutEnd = string.IsNullOrWhiteSpace(markerInfo.EndCut) || markerInfo.EndCut == "A";
            // Each end gets its own duplicate so the two transforms do not act on one shared brep.
            var fStart = cutStart ? sweepResult.DuplicateBrep() : rectPoly.DuplicateBrep();
            var fEnd = cutEnd ? sweepResult.DuplicateBrep() : rectPoly.DuplicateBrep();

            fStart.Transform(Transform.PlaneToPlane(Plane.WorldXY, pStart));
            if (cutStart)
                AlignFPEndBrepDirection(markerInfo, ref fStart, pStart);
            fEnd.Transform(Transform.PlaneToPlane(Plane.WorldXY, pEnd));
            if (cutEnd)
                AlignFPEndBrepDirection(markerInfo, ref fEnd, pEnd);
            return (fStart, fEnd);
        }

        /// <summary>
        /// Mirrors the end brep through the frame plane and keeps whichever copy has its
        /// bounding-box centre nearer the sweep curve's midpoint, so the end brep extends toward
        /// the stiffener body.
        /// </summary>
        private void AlignFPEndBrepDirection(csStiffenerMarkerInfo markerInfo, ref Brep brep, Plane pln)
        {
            var middleSD = markerInfo.SweepCurve.PointAtNormalizedLength(0.5);
            Brep mirrorAdded = brep.DuplicateBrep();
            mirrorAdded.Transform(Transform.Mirror(pln));
            if (mirrorAdded.GetBoundingBox(true).Center.DistanceTo(middleSD) <
                brep.GetBoundingBox(true).Center.DistanceTo(middleSD))
                brep = mirrorAdded;
        }

        /// <summary>
        /// Reads one stiffener row by integer ID and adds its marker data to the list; int.Parse
        /// throws when the ID is not a number, and a missing row is skipped. The V2 start and end
        /// positions win when present; otherwise the older columns are read, and .Value throws if
        /// both are null. The sweep curve is the part of the reference curve between those
        /// positions.
        /// </summary>
        private void getStiffenerDataFromDB(string stiffenerId, ref List<csStiffenerMarkerInfo> stiffenerInfo,
            steelerEntities db, RhinoObject rhiObj)
        {
            var id = int.Parse(stiffenerId);
            var a = db.SeparateStiffenerTable.FirstOrDefault(r => r.ID == id);
            if (a == null)
                return;
            var refCrv = csMethods.DeserializeFromBytes(a.refCurve) as Curve;
            var startPos = a.StartPosV2 == null ? a.StartPos.Value : a.StartPosV2.Value;
            var endPos = a.EndPosV2 == null ? a.EndPos.Value : a.EndPosV2.Value;
            var swep2Crv = CmdGetStiffenerInfo.getCrvInterval(refCrv, startPos, endPos, a.RefCrvAxis);
            var (startPt, endPt) = csStiffenerHandler.GetStartEndPoints(swep2Crv, a.RefCrvAxis);
            stiffenerInfo.Add(new csStiffenerMarkerInfo()
            {
                OnPartID = a.PartID,
                SweepCurve = swep2Crv,
                StartPoint = startPt,
                EndPoint = endPt,
                Profile = a.ProfileType,
                ThrowDict = new Dictionary<string, Throw> { { stiffenerId, getThrow(a.Throw) } },
                OnOtherSide = !a.onSweepLine,
                CustomName = a.CustomName,
                CustomNameType = a.CustomNameType,
                StartCut = a.StartCutType,
                EndCut = a.EndCutType,
                InDocBrep = rhiObj.Geometry as Brep
            });
        }

        /// <summary>
        /// Builds a planar brep from every stored curve and cutout of the part, so the cutouts can
        /// become holes, and tags the first resulting brep with the part's ID, custom name and
        /// type. No curve rows means no brep for this part.
        /// </summary>
        private void getBrepFromCurveTable(steelerEntities db, string partID, string partCustomName, int projId,
            string partType, ref List<Brep> brepList)
        {
            var curveTbls = db.CurveTable.Where(r => r.PartID == partID && r.ProjectID == projId);
            if (curveTbls.Count() == 0)
                return;
            List<Curve> cvs = new List<Curve>();
            foreach (var crv in db.CurveTable.Where(r => r.PartID == partID && r.ProjectID == projId))
            {
                byte[] thk2 = crv.CurveData;
                MemoryStream thk1 = new MemoryStream();
                thk1.Write(thk2, 0, thk2.Length);
                thk1.Position = 0;
                Curve ddqwdqwdqw = csMethods.DeserializeFromBytes(thk2) as Curve;
                cvs.Add(ddqwdqwdqw);
            }

            foreach (var crv in db.CutoutTable.Where(r => r.PartID == partID && r.ProjectID == projId))
            {
                byte[] thk2 = crv.CutoutData;
                MemoryStream thk1 = new MemoryStream();
                thk1.Write(thk2, 0, thk2.Length);
                thk1.Position = 0;
                Curve ddqwdqwdqw = csMethods.DeserializeFromBytes(thk2) as Curve;
                cvs.Add(ddqwdqwdqw);
            }

            // Index [0] throws if no planar brep can be made from the curves.
            var brp = Brep.CreatePlanarBreps(cvs.ToArray(), DOCTOLERANCE);
            brp[0].SetUserString("PartID", partID);
            brp[0].SetUserString("PartCustomName", partCustomName);
            brp[0].SetUserString("PartType", partType);
            brepList.Add(brp[0]);
        }

        /// <summary>
        /// Reads the part's stored surface and tags it with ID, custom name and type. With no row,
        /// the object is selected, a message is shown and an exception is thrown, which ends the
        /// command.
        /// </summary>
        private void getBrepFromSurfaceTable(steelerEntities db, string partID, string partCustomName, int projId,
            RhinoObject surface, string partType, ref List<Brep> brepList)
        {
            var getSurface = db.SurfaceTable.Where(r => r.PartID == partID && r.ProjectID == projId).ToList();
            if (getSurface.Count == 0)
            {
                csLogger.showMB("PLEASE CONTROL SELECTED PART!");
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                surface.Select(true, true);
                RhinoDoc.ActiveDoc.Views.Redraw();
                throw new Exception();
            }

            var sf = getSurface.First();
            byte[] thk2 = sf.SurfaceData;
            MemoryStream thk1 = new MemoryStream();
            thk1.Write(thk2, 0, thk2.Length);
            thk1.Position = 0;
            // Surface data can hold either one Brep or a Brep array; for an array, the first
            // element is used.
            Brep deserialized = csMethods.DeserializeFromBytes(thk2) as Brep;
            if (deserialized == null)
                deserialized = (csMethods.DeserializeFromBytes(thk2) as Brep[])[0];
            deserialized.SetUserString("PartID", partID);
            deserialized.SetUserString("PartCustomName", partCustomName);
            deserialized.SetUserString("PartType", partType);
            RhinoDoc.ActiveDoc.Views.Redraw();
            brepList.Add(deserialized);
        }

        /// <summary>
        /// Removes the part's CurveTable and CutoutTable rows for this project and saves at once;
        /// it runs only for Surface and PolySurface parts, before their markers are made.
        /// </summary>
        private void deleteUnrollData(string partID, int projId, steelerEntities db)
        {
            csLogger.log("Deleting unroll data of " + partID);
            CurveTable[] rows = db.CurveTable.Where(r => r.PartID.Equals(partID) && r.ProjectID == projId).ToArray();
            foreach (var data in rows)
            {
                if (data != null)
                    db.CurveTable.Remove(data);
            }

            var rows2 = db.CutoutTable.Where(r => r.PartID.Equals(partID) && r.ProjectID == projId)
                .ToList();
            foreach (var data in rows2)
                db.CutoutTable.Remove(data);
            db.SaveChanges();
        }

        /// <summary>
        /// Returns every edge except naked edges that lie on an inner trim loop, so holes are left
        /// out while outer borders and edges shared between faces are kept. The result is cached
        /// per brep, and each call returns a new array built from the cached list.
        /// </summary>
        public static Curve[] getSurfaceBorders(Brep brep)
        {
            List<Curve> toRet = new List<Curve>();
            
            if (srfBorderCache.ContainsKey(brep))
            {
                toRet = srfBorderCache[brep];
            }
            else
            {
                bool isInner;
                foreach (var edge in brep.Edges)
                {
                    isInner = false;
                    // Only naked edges can border a hole; interior edges shared by two faces skip
                    // this test and are kept.
                    if (edge.Valence == EdgeAdjacency.Naked)
                    {
                        foreach (var trIndex in edge.TrimIndices())
                            if (brep.Trims[trIndex].Loop.LoopType == BrepLoopType.Inner)
                                isInner = true;
                    }

                    if (!isInner)
                        toRet.Add(edge);
                }
                srfBorderCache.Add(brep, toRet);
            }
            
            return toRet.ToArray();
        }
    }
}
