/*
 * Picks defined parts, lets the user override the marker name, and opens the marker form; it also
 * builds the position-marker curves and their database records for a list of parts. RunCommand
 * keeps only selected objects that carry a PartID, clears their unroll data, stores them in
 * _partObjs, resets or sets markerName, and then shows FormSetPositionMarkers without waiting.
 * setPositionMarkers reads that static markerName, so a custom name from the last command run
 * applies to every label it writes. For each part it loads the stored geometry through getPartBrep
 * and cuts it with planes at the form's X, Y and Z positions in getPosMarkerCrvInfo. Each
 * resulting curve goes into the document and into a Marker row, and the row ID is written back
 * onto the curve.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;

namespace TalnoLor
{
    public class CmdSetPositionMarkers : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdSetPositionMarkers _instance;
        public CmdSetPositionMarkers()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdSetPositionMarkers command.</summary>
        public static CmdSetPositionMarkers Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The command name typed at the Rhino command line.
        /// </summary>
        public override string EnglishName
        {
            get { return "nsSetPositionMarkers"; }
        }

        /// <summary>
        /// Holds the selected objects that carry a PartID user string; RunCommand replaces the
        /// whole list on each run.
        /// </summary>
        internal static List<RhinoObject> _partObjs = new List<RhinoObject>();

        /// <summary>
        /// "usePositions" is the value that keeps position-based labels; any other value replaces
        /// every label written by setPositionMarkers.
        /// </summary>
        private static string markerName = "usePositions";
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Check Form is there
            bool formStatus;
            // When an instance of the form is already open, the command ends with Success and
            // makes no new selection.
            Logic.Handlers.csFormHandler.CheckOpenForm("FormSetPositionMarkers", out formStatus);
            if (formStatus) return Result.Success;

            // Reset on every run so a custom name entered in an earlier run does not carry over.
            markerName = "usePositions";
            ObjRef[] orObjs = null;
            // The loop repeats the prompt after an option is used or nothing is selected; it ends
            // only on a successful selection or on Cancel.
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select defined part(s)");
                go.AcceptNothing(true);
                // Only block instances and breps can be picked.
                go.GeometryFilter = ObjectType.InstanceReference | ObjectType.Brep;
                go.AddOption("markerName", markerName);

                // At least one object is required and there is no upper limit.
                GetResult gr = go.GetMultiple(1, 0);
                if (gr == GetResult.Option)
                {
                    // The entered text replaces markerName; continue builds a fresh prompt whose
                    // option shows the new value.
                    RhinoGet.GetString("Enter custom marker name", false, ref markerName);
                    continue;
                }
                else if (gr == GetResult.Object)
                {
                    orObjs = go.Objects();
                    // Preselected objects skip the prompt that shows the markerName option, so a
                    // second prompt offers it before going on.
                    if (go.ObjectsWerePreselected == true)
                    {
                        while (true)
                        {
                            GetOption goPreselectObj = new GetOption();
                            goPreselectObj.SetCommandPrompt("Press Enter to continue..");
                            goPreselectObj.AcceptNothing(false);
                            goPreselectObj.AddOption("markerName", markerName);

                            gr = goPreselectObj.Get();
                            if (gr == GetResult.Option)
                            {
                                RhinoGet.GetString("Enter custom marker name", false, ref markerName);
                                continue;
                            }
                            // Any result other than Option leaves this inner loop, and the command
                            // then carries on with the preselected objects.
                            break;
                        }
                    }
                    break;
                }
                else if (gr == GetResult.Cancel) return Result.Cancel;



                // Reached when Enter is pressed with nothing selected, or on any other result; the
                // message is shown and the selection prompt starts again.
                csLogger.showMB("Please select defined part(s)!");
            }

            // orObjs is set whenever control reaches here, because the loop only exits this way
            // after an Object result; objects without a PartID are silently dropped.
            _partObjs = orObjs.Where(r => r.Object().Attributes.GetUserString("PartID") != null).Select(r => r.Object()).ToList();

            // Unroll data for the kept parts is cleared before the form opens and before any
            // markers are built.
            repoPart.DeleteUnrollData(_partObjs.Select(r => new ObjRef(r)).ToArray());
            

            // Show is modeless and returns at once, so the command reports Success while the form
            // stays open.
            FormSetPositionMarkers fr = new FormSetPositionMarkers();
            fr.BringToFront();
            fr.Show();



            return Result.Success;


        }



        /// <summary>
        /// All parts share one database context, and changes are saved after each marker so the new
        /// row's ID can be read at once. If getPartBrep throws for a part, the remaining parts are
        /// skipped, but markers already saved for earlier parts stay in the document and in the
        /// database.
        /// </summary>
        internal static void setPositionMarkers(List<RhinoObject> partObjs)
        {

            // The active project ID scopes the part lookup and is stored on every new Marker row.
            var projId = Properties.Settings.Default.activeProjectId;
            using (var entity = new steelerEntities())
            {

                foreach (var partObj in partObjs)
                {
                    var partId = partObj.Attributes.GetUserString("PartID");

                    csLogger.log("Adding position markers to part '" + partId + "'");
                    var partType = partObj.Attributes.GetUserString("PartType");

                    var partBrep = getPartBrep(partObj, entity, projId);
                    var info = getPosMarkerCrvInfo(partBrep);

                    foreach (var i in info)
                    {
                        var label = i.Value;
                        // Labels arrive as an axis prefix followed by the position value. In FR
                        // format, "X_12" gives 12, and GetPositionString(12) supplies the text
                        // after "FR". The part after the prefix must convert to an integer.
                        if (label.Contains("X_") == true)
                        {
                            if (Properties.Settings.Default.setPosXformat == "FR")
                            {
                                var number = Convert.ToInt32(label.Replace("X_", ""));
                                var newLabel = "FR" + Logic.Handlers.csFramePositionHandler.GetPositionString(number);
                                label = newLabel;
                            }
                        }
                        if (label.Contains("Y_") == true)
                        {
                            if (Properties.Settings.Default.setPosYformat == "CL")
                            {
                                // Example: "Y_250" becomes "CL+250", "Y_-250" becomes "CL-250"
                                // because the minus sign is kept, and "Y_0" becomes "CL_0"; the Z
                                // branch below does the same with "BS".
                                if (Convert.ToInt32(label.Replace("Y_", "")) > 0)
                                    label = label.Replace("Y_", "CL+");
                                else if (Convert.ToInt32(label.Replace("Y_", "")) < 0)
                                    label = label.Replace("Y_", "CL");
                                else
                                    label = label.Replace("Y_", "CL_");
                            }
                        }
                        if (label.Contains("Z_") == true)
                        {
                            if (Properties.Settings.Default.setPosZformat == "BS")
                            {
                                if (Convert.ToInt32(label.Replace("Z_", "")) > 0)
                                    label = label.Replace("Z_", "BS+");
                                else if (Convert.ToInt32(label.Replace("Z_", "")) < 0)
                                    label = label.Replace("Z_", "BS");
                                else
                                    label = label.Replace("Z_", "BS_");
                            }
                        }
                        // A custom marker name overrides all position formatting, so every curve
                        // gets the same name.
                        if (markerName != "usePositions")
                        {
                            label = markerName;
                        }

                        // The curve is added to the active document, and the object name is set to
                        // the final label.
                        var id = RhinoDoc.ActiveDoc.Objects.AddCurve(i.Key, new ObjectAttributes()
                        {
                            Name = label,
                        });

                        var crvObj = new ObjRef(id).Object();
                        // containerPartID ties the marker curve to its part in the document,
                        // matching the database row.
                        crvObj.Attributes.SetUserString("containerPartID", partId);

                        byte[] unrolledCurveData = null;
                        var crvData = csMethods.serializeCurve(i.Key);
                        // Only for parts of type "Curve" is the serialized marker curve also
                        // stored as its unrolled data; other part types store null.
                        if (partType == "Curve") unrolledCurveData = crvData;

                        var marker = entity.Marker.Add(new Marker()
                        {
                            containerPartID = partId,
                            MarkerData = crvData,
                            MarkerID = null,
                            markingPartID = label,
                            fromStiffener = false,
                            onOtherSide = false,
                            ProjectID = projId,
                            UnrolledData = unrolledCurveData
                        });
                        // Saving here assigns marker.ID, which is needed on the next line.
                        entity.SaveChanges();

                        // TableID links the document curve to its Marker row; CommitChanges writes
                        // the changed attributes back to the object.
                        crvObj.Attributes.SetUserString("TableID", marker.ID.ToString());
                        crvObj.CommitChanges();
                    }
                }
            }

            RhinoDoc.ActiveDoc.Views.Redraw();

            csLogger.log("Done.");


        }




        /// <summary>
        /// Each X position becomes a plane parallel to world YZ, each Y position a plane parallel
        /// to world ZX, and each Z position a plane parallel to world XY. Every intersection curve
        /// with the brep, at tolerance 0.1, is stored with a label such as "X_1200". Positions that
        /// miss the brep are skipped. Curves matching the brep outline are removed before
        /// returning.
        /// </summary>
        internal static Dictionary<Curve, string> getPosMarkerCrvInfo(Brep partOriginBrep)
        {
            var result = new Dictionary<Curve, string>();

            foreach (var x in FormSetPositionMarkers.xPos)
            {
                var plane = new Plane(Plane.WorldYZ);
                // The plane origin moves to (x, 0, 0); for example, x = 1200 gives a cutting plane
                // at X = 1200.
                plane.Translate(new Vector3d(new Point3d(x, 0, 0)));

                Curve[] crvsx;
                Point3d[] pointsx;
                Intersection.BrepPlane(partOriginBrep, plane, 0.1, out crvsx, out pointsx); //Important => Brrows whole origin brep instead of partmarker brep
                if (crvsx == null)
                {
                    continue;
                }

                foreach (var y in crvsx)
                {
                    var tmpCrv = y;
                    // When the arrow setting is "Yes", the curve may be replaced by an arrow
                    // version before it is stored; the label stays the same.
                    if (Properties.Settings.Default.setPosXDirArrow == "Yes") addDirArrowToCrv(ref tmpCrv, "X", partOriginBrep);
                    result.Add(tmpCrv, "X_" + x.ToString());

                }
            }
            foreach (var x in FormSetPositionMarkers.yPos)
            {
                var plane = new Plane(Plane.WorldZX);
                plane.Translate(new Vector3d(new Point3d(0, x, 0)));

                Curve[] crvsy;
                Point3d[] pointsy;
                Intersection.BrepPlane(partOriginBrep, plane, 0.1, out crvsy, out pointsy);
                if (crvsy == null)
                {
                    continue;
                }

                foreach (var y in crvsy)
                {
                    var tmpCrv = y;
                    if (Properties.Settings.Default.setPosYDirArrow == "Yes") addDirArrowToCrv(ref tmpCrv, "Y", partOriginBrep);
                    result.Add(tmpCrv, "Y_" + x.ToString());
                }
            }
            foreach (var x in FormSetPositionMarkers.zPos)
            {
                var plane = new Plane(Plane.WorldXY);
                plane.Translate(new Vector3d(new Point3d(0, 0, x)));

                Curve[] crvsz;
                Point3d[] pointsz;
                Intersection.BrepPlane(partOriginBrep, plane, 0.1, out crvsz, out pointsz);
                if (crvsz == null)
                {
                    continue;
                }

                foreach (var y in crvsz)
                {
                    var tmpCrv = y;
                    if (Properties.Settings.Default.setPosZDirArrow == "Yes") addDirArrowToCrv(ref tmpCrv, "Z", partOriginBrep);
                    result.Add(tmpCrv, "Z_" + x.ToString());
                }
            }

            // This drops cuts that lie on the part's own outline, such as when a cutting plane
            // lies in the plane of a flat part.
            removeBCrvMatches(ref result, partOriginBrep);

            return result;
        }

        /// <summary>
        /// The curve length is passed through setMagnitude to give mag, and the curve midpoint is
        /// moved by mag. For X the move is toward (mastori, 0.5, mid.Z), for Y toward the plane Y =
        /// 0, and for Z straight up. getThrowResult then gives a throw curve. The point on it
        /// nearest the original midpoint, together with a sphere of radius mag around that
        /// midpoint, is passed to replaceWithThrowArrow. intCrv is only reassigned at the last
        /// step, so a null throw result or any exception leaves the original curve in place.
        /// </summary>
        private static void addDirArrowToCrv(ref Curve intCrv, string ax, Brep partOriginBrep)
        {
            try
            {
                var mag = intCrv.GetLength();
                mag = SetMarkersDB.setMagnitude(mag);
                Point3d mid;
                if (ax == "X")
                {
                    mid = intCrv.PointAtNormalizedLength(0.5);
                    var newPt = new Point3d(Properties.Settings.Default.mastori, 0.5, mid.Z);
                    var vect = newPt - mid;
                    vect.Unitize();
                    mid.Transform(Transform.Translation(vect * mag));
                }
                else if (ax == "Y")
                {
                    mid = intCrv.PointAtNormalizedLength(0.5);
                    var newPt = new Point3d(mid.X, 0.0, mid.Z);
                    var vect = newPt - mid;
                    vect.Unitize();
                    mid.Transform(Transform.Translation(vect * mag));
                }
                else
                {
                    mid = intCrv.PointAtNormalizedLength(0.5);

                    var newPt = new Point3d(mid.X, mid.Y, 999999.0);
                    var vect = newPt - mid;
                    vect.Unitize();
                    mid.Transform(Transform.Translation(vect * mag));
                }

                var throwCrv1 = SetMarkersDB.getThrowResult(mid, intCrv, partOriginBrep, mag);
                if (throwCrv1 == null) return;
               
                throwCrv1.ClosestPoint(intCrv.PointAtNormalizedLength(0.5), out double p);
                var sphereCenterPoint = throwCrv1.PointAt(p);

                var resultSphere1 = new Sphere(intCrv.PointAtNormalizedLength(0.5), mag);
                
                intCrv = SetMarkersDB.replaceWithThrowArrow(intCrv, resultSphere1, sphereCenterPoint, intCrv, partOriginBrep, null);


            }
            catch
            {

            }
        }
        private static void removeBCrvMatches(ref Dictionary<Curve, string> markersLabels, Brep partOriginBrep)
        {
            // The brep's edge curves are joined at tolerance 0.1, and only the first joined curve
            // is used as the outline.
            var bCrv = Curve.JoinCurves(partOriginBrep.DuplicateEdgeCurves(), 0.1)[0];
            // An entry is removable only if its length and midpoint are each within 0.1 of the
            // outline's and its first intersection event with the outline is an overlap. ToList
            // collects the matches first, so the dictionary is not changed while it is being
            // enumerated.
            var removable = markersLabels.Where(r => Math.Abs(r.Key.GetLength() - bCrv.GetLength()) < 0.1 & Math.Abs((r.Key.PointAtNormalizedLength(0.5) - bCrv.PointAtNormalizedLength(0.5)).Length) < 0.1 &
            Intersection.CurveCurve(r.Key, bCrv, 0.1, 0.1).Count > 0).Where(r => Intersection.CurveCurve(r.Key, bCrv, 0.1, 0.1)[0].IsOverlap).ToList();
            foreach (var r in removable) markersLabels.Remove(r.Key);
        }



        /// <summary>
        /// Retrieve original cump brep from the db to build real marker center curves.
        /// </summary>
        internal static Brep getPartBrep(RhinoObject partObj, steelerEntities db, int projId)
        {
            // The part row must match both PartID and the active project; otherwise the method
            // logs and throws, which stops setPositionMarkers.
            var partId = partObj.Attributes.GetUserString("PartID");
            var x = db.PartList.FirstOrDefault(r => r.PartID == partId && r.ProjectID == projId);
          
            if (x == null) 
            {
                csLogger.log("PART BELONGS TO ANOTHER PROJECT OR DELETED FROM THE DATABASE!");
                throw new Exception();
            }
            // For "Curve" parts the brep is rebuilt from stored outline curves plus cutout curves,
            // and the first planar brep made at tolerance 0.1 is returned.
            if (x.PartType.Equals("Curve"))
            {
                var brepCurve = new List<Curve>();
                
                foreach (var y in db.CurveTable.Where(r => r.PartID == partId && r.ProjectID == projId))
                {
                    var crvData = y.CurveData;
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    stream.Write(crvData, 0, crvData.Length);
                    stream.Position = 0;

                    var crv = csMethods.DeserializeFromBytes(crvData) as Curve;

                    brepCurve.Add(crv);
                }
                foreach (var y in db.CutoutTable.Where(r => r.PartID == partId && r.ProjectID == projId))  
                {
                    var crvData = y.CutoutData;
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    stream.Write(crvData, 0, crvData.Length);
                    stream.Position = 0;

                    var crv = csMethods.DeserializeFromBytes(crvData) as Curve;

                    brepCurve.Add(crv);
                }

                return Brep.CreatePlanarBreps(brepCurve, 0.1)[0];
            }

            // For other part types only the first surface record is used. Its data may hold either
            // a single Brep or a Brep array, and for an array the first element is taken.
            var surface = db.SurfaceTable.Where(r => r.PartID == partId && r.ProjectID == projId).ToList();
            foreach (var y in surface)
            {
                Brep srf = null;

                var srfData = y.SurfaceData;
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                stream.Write(srfData, 0, srfData.Length);
                stream.Position = 0;

                if (!(csMethods.DeserializeFromBytes(srfData) is Brep[]))
                    srf = csMethods.DeserializeFromBytes(srfData) as Brep;
                else
                    srf = (csMethods.DeserializeFromBytes(srfData) as Brep[])[0];

                // Side effect: the surface record's unroll data is cleared and saved through the
                // caller's context before the brep is returned.
                y.UnrollData = null;
                db.SaveChanges();

                return srf;
            }

            // Reached when the part has no surface records.
            return null;
        }
    }
   
}
