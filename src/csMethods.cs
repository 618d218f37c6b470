/*
 * Geometry and document helpers for a Rhino plugin that turn selected solids and curves into part
 * data. extractSurface is the main path: it asks getThickness for the distance between the two
 * largest faces, ranks faces with getBrepFaceAreaList, picks a main and an opposite face with
 * getFinalFace, checks the result against the solid's volume, and then adds the main face to the
 * document with createFaceObj. Other helpers classify curve objects, rotate curve sets, run
 * offsets and projections under a time limit, and serialize geometry. Deserialization goes through
 * AllowedTypesBinder, which limits the types that can be created. Most helpers work on
 * RhinoDoc.ActiveDoc.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using Rhino.UI;
using TalnoLor.Logic.Objects;
using System.Drawing;
using Color = System.Drawing.Color;
using TalnoLor.Logic.Extensions;
using Point3d = Rhino.Geometry.Point3d;
using System.Threading.Tasks;
using System.Reflection;
using System.Diagnostics;

namespace TalnoLor 
{
    public static partial class csMethods
    {
        /// <summary>
        /// Static cache of duplicated edge curves for each Brep passed to getSurfaceEdges. It lasts
        /// for the life of the process and is shared by every caller.
        /// </summary>
        static Dictionary<Brep, List<Curve>> srfEdgesCache = new Dictionary<Brep, List<Curve>>();
        /// <summary>
        /// Converts degrees to radians. For example, 180 gives π and 90 gives π/2.
        /// </summary>
        public static double toRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }
        /// <summary>
        /// Estimates plate thickness as the gap between the two largest faces. The second tuple
        /// element, named area, is that raw measured distance. extractSurface multiplies it by a
        /// face area to estimate volume.
        /// </summary>
        public static (double thickVal, double area) getThickness(ObjRef objRef, string thickness = "")
        {
            var surface = objRef.Brep();
            // Each tuple holds a face, its area and the center of its bounding box.
            var vertices = new List<Tuple< Surface, double, Point3d >>();
            var faces = surface.Faces;
            var faceList = faces
                .Select(r => (r, Rhino.Geometry.AreaMassProperties.Compute(r, true, false, false, false)))
                .ToList();

            // Faces whose area cannot be computed are dropped, so they can never be picked as the
            // largest pair.
            foreach ((BrepFace r, AreaMassProperties props) in faceList)
            {
                if(props != null)
                    vertices.Add(new Tuple<Surface, double, Point3d>(r, props.Area, r.GetBoundingBox(true).Center));
            }

            // Sorts by area from largest to smallest, so the first two entries are taken to be the
            // opposite sides of a plate.
            vertices = vertices.OrderByDescending(t => t.Item2).ToList();

            // With fewer than two measurable faces no gap can be measured, and both values come
            // back as zero.
            if (vertices.Count < 2)
                return (0d, 0d);


            var srf1 = vertices[0].Item1;
            var point1 = vertices[0].Item3;

            var srf2 = vertices[1].Item1;

            // Projects the bounding-box center of the largest face onto that face. The center
            // itself can lie off a curved or trimmed face.
            srf1.ClosestPoint(point1, out double u, out double v);
            var point2 = srf1.PointAt(u, v);

            // The nearest point on the second-largest face to point2 gives the gap. For a flat
            // plate with faces 10 apart, the distance is 10.
            srf2.ClosestPoint(point2, out double u2, out double v2);
            var point3 = srf2.PointAt(u2, v2);

            var measureValue = point2.DistanceTo(point3);
            var thicknessVal = measureValue.ToThickness();
            // A non-empty thickness argument replaces the measured value in what is stored. The
            // measured distance is still returned as the second element.
            if (thickness != "")
                thicknessVal = thickness.ParseThickness();
            surface.SetUserString("Thickness", thicknessVal.ToString(CultureInfo.InvariantCulture));

            // The object's Thickness attribute is written only when it is empty or whitespace, so
            // an existing value is kept.
            if (string.IsNullOrWhiteSpace(objRef.Object().Attributes.GetUserString("Thickness")))
            {
                objRef.Object().Attributes.SetUserString("Thickness", thicknessVal.ToString(CultureInfo.InvariantCulture));
            }

            return (thicknessVal, measureValue);
        }
        /// <summary>
        /// Reads the file version from the version resource of the running assembly's file on disk,
        /// not the assembly version.
        /// </summary>
        internal static string getAssemblyVersion()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            string version = versionInfo.FileVersion;
            return version;
        }
        /// <summary>
        /// Returns the face whose closest point lies nearest to pt, or null when the Brep has no
        /// faces.
        /// </summary>
        internal static BrepFace getIntersectingBrepFace(Brep brep, Point3d pt)
        {
            // The starting value is only a distance to beat. A face whose closest point is farther
            // than this is never chosen.
            double tolerance = 999999; // Initialize with a high value
            BrepFace intersectingFace = null;

            foreach (BrepFace face in brep.Faces)
            {
                face.ClosestPoint(pt, out double u, out double v);
                Point3d faceClosestPoint = face.PointAt(u, v);
                double distance = faceClosestPoint.DistanceTo(pt);

                if (distance < tolerance)
                {
                    tolerance = distance;
                    intersectingFace = face;
                }
            }

            return intersectingFace;
        }
        /// <summary>
        /// Returns the face with the largest area. Each face is copied as its own single-face Brep
        /// first, so the result does not belong to br.
        /// </summary>
        public static BrepFace getMaxFace(Brep br)
        {
            var faces = br.Faces.Select(r => r.DuplicateFace(true).Faces[0]).ToList();
            // The first face is the fallback when no area can be computed or none is positive.
            // This indexing needs br to have at least one face.
            var maxFace = faces[0];
            double area = 0;
            foreach (var face in faces)
            {
                // Area errors on a single face are swallowed, so that face is skipped rather than
                // ending the search.
                try
                {
                    var val = AreaMassProperties.Compute(face, true, false, false, false).Area;
                    if (val > area)
                    {
                        area = val;
                        maxFace = face;


                    }
                }
                catch
                {

                }
            }
            return maxFace;
        }
        /// <summary>
        /// Runs OffsetMethod on a thread-pool task and returns null if it has not finished within
        /// the given seconds. A task that times out is not cancelled and keeps running in the
        /// background.
        /// </summary>
        internal static Curve OffsetWithTimeout(Curve inputCrv,double value,int seconds,CurveOffsetCornerStyle cornerStyle)
        {
            var task = Task.Run(() => OffsetMethod(inputCrv,value,cornerStyle));
            if (!task.Wait(TimeSpan.FromSeconds(seconds)))
                return null;
            else
                return task.Result;
        }
        /// <summary>
        /// Offsets the curve in the world XY plane with a tolerance of 0.1. Null means the offset
        /// failed, threw, or gave more than one piece.
        /// </summary>
        internal static Curve OffsetMethod(Curve inputCrv, double value, CurveOffsetCornerStyle cornerStyle)
        {
            try
            {
                var offsetted = inputCrv.Offset(Plane.WorldXY, value, 0.1, cornerStyle);
                // More than one piece is treated as failure. A null result from Offset makes Count
                // throw, which the catch turns into null.
                if (offsetted.Count() > 1)
                    return null;
                // Joining a single curve yields one curve, so index 0 is the result.
                return Curve.JoinCurves(offsetted, 0.1)[0];
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Projection with a time limit. An empty array stands for both a timeout and a failure, so
        /// callers cannot tell them apart.
        /// </summary>
        internal static Curve[] ProjectToBrepWithTimeout(Curve[] realEdges,Brep untrimSrfBrep, Vector3d srfNormal,double seconds)
        {
            var task = Task.Run(() => ProjectToBrep(realEdges, untrimSrfBrep, srfNormal));
            if (!task.Wait(TimeSpan.FromSeconds(seconds)))
                return new Curve[0];
            else
                return task.Result;
        }
        /// <summary>
        /// Projects the edge curves along srfNormal onto the single given Brep with a tolerance of
        /// 0.1. Any exception becomes an empty array.
        /// </summary>
        internal static Curve[] ProjectToBrep(Curve[] realEdges, Brep untrimSrfBrep,Vector3d srfNormal)
        {
            try
            {
                var projCrvs = Curve.ProjectToBrep(realEdges, new Brep[] { untrimSrfBrep }, srfNormal, 0.1);
                return projCrvs;
            }
            catch
            {
                return new Curve[0];
            }
        }
        /// <summary>
        /// Accepts bytes holding either a serialized Curve[] or a single Curve. A single curve
        /// comes back wrapped in a one-element array.
        /// </summary>
        public static Curve[] getCurveArrayFromBytes(byte[] bytes)
        {
            MemoryStream memoryStream1 = new MemoryStream();
            memoryStream1.Write(bytes, 0, bytes.Length);
            memoryStream1.Position = 0L;
            // Deserialization goes through DeserializeFromBytes, so only types allowed by
            // AllowedTypesBinder can be created.
            var deserializeFromBytes1 = csMethods.DeserializeFromBytes(bytes);
            Curve[] curveArray = deserializeFromBytes1 as Curve[];
            // When the data is neither a Curve[] nor a Curve, the result is a one-element array
            // whose element is null.
            if (curveArray == null)
                curveArray = new Curve[1]
                {
          deserializeFromBytes1 as Curve
                };
            return curveArray;
        }
        /// <summary>
        /// Places START and END text on the two top corners of the combined bounding box of crvs.
        /// The side nearer startRefPt gets START, and the new text ids are added to dimGuids.
        /// </summary>
        private static void AddStartEndLabels(RhinoDoc doc, Curve[] crvs, Point3d startRefPt, ref List<Guid> dimGuids)
        {
            var totalBbox = BoundingBox.Empty;
            foreach (var crv in crvs)
                totalBbox.Union(crv.GetBoundingBox(true));
            // Despite their names, midY is the corner at max X and max Y, and midX is the corner
            // at min X and max Y. Both sit at the box's middle Z.
            Point3d midY = new Point3d(totalBbox.Max.X, totalBbox.Max.Y, totalBbox.Center.Z);
            Point3d midX = new Point3d(totalBbox.Min.X, totalBbox.Max.Y, totalBbox.Center.Z);

            // The right corner gets END when it is closer to the box center than to startRefPt.
            // Otherwise it gets START, and the left corner always gets the other word.
            string rightLblText = midY.DistanceTo(totalBbox.Center)  < midY.DistanceTo(startRefPt) ? "END" : "START";
            string leftLblText = rightLblText == "START" ? "END" : "START";

            dimGuids.Add(AddLabelText(rightLblText, new Plane(midY, Vector3d.XAxis, Vector3d.YAxis)));
            dimGuids.Add(AddLabelText(leftLblText,new Plane(midX,Vector3d.XAxis,Vector3d.YAxis)));

        }
        /// <summary>
        /// Adds the text at height 2 in Arial to the active document. It sets the dimension scale
        /// from the plugin settings and tags the object with the NSFBSchemeDimText user string
        /// before committing.
        /// </summary>
        private static Guid AddLabelText(string rightLblText, Plane plane)
        {
            var txtGuid = RhinoDoc.ActiveDoc.Objects.AddText(rightLblText, plane, 2, "Arial", true, false);
            var txtObj = new ObjRef(txtGuid).Object();
            (txtObj as TextObject).AnnotationGeometry.DimensionScale = Properties.Settings.Default.fbSchemeDimScale;
            txtObj.Attributes.SetUserString("NSFBSchemeDimText","true");
            txtObj.CommitChanges();
            return txtGuid;
        }
        /// <summary>
        /// Returns the edges of a solid offset 5 units from the face that overlap the original face
        /// within 0.1. These are the offset solid's edges lying on the face itself.
        /// </summary>
        internal static List<Curve> getBrepFaceEdgeCrvs(BrepFace brepFace)
        {
            // The arguments ask for a one-sided offset that is closed into a solid, so one set of
            // its edges lies on the original face.
            var edgeBrp = Brep.CreateFromOffsetFace(brepFace, 5, 0.1, false, true);
            var edgeCrvs = edgeBrp.DuplicateEdgeCurves();
            List<Curve> finalCrvs = new List<Curve>();
            foreach (var cr in edgeCrvs)
            {
                Curve[] overlapCrvs; Point3d[] intPts;
                Intersection.CurveBrepFace(cr, brepFace, 0.1, out overlapCrvs, out intPts);
                // Curves that only touch the face at points have no overlap curves and are left
                // out.
                if (overlapCrvs != null)
                    if(overlapCrvs.Count() > 0)
                        finalCrvs.Add(cr);
            }


            return finalCrvs;
        }
        /// <summary>
        /// Tries rotations about Z through the center of the curves' combined box and returns the
        /// copy whose box is shortest in Y. The extra curves, the sweep curve and the cutout
        /// centers turn with it so they stay aligned.
        /// </summary>
        internal static (Curve[] crvs,List<Curve> noCutCrvs, Curve sweepCurve, List<csStiffenerCustomCutout> customCts) rotateTillMinY(Curve[] crvs,List<Curve> noCutProjectedCrvs,Curve sweepCurve, List<csStiffenerCustomCutout> customCts)
        {
            var totalBbox = BoundingBox.Unset;
            foreach(var crv in crvs)
                totalBbox.Union(crv.GetBoundingBox(true));
            var yTrialCrvs = new Dictionary<double, (Curve[] crvs, List<Curve> noCutCrvs, Curve sweepCurve, List<csStiffenerCustomCutout> customCts)>();
            // Tries 36 angles from 5 to 180 degrees in steps of 5. For example, i = 90 rotates by
            // π/2.
            for (int i = 5; i <= 180; i+=5)
            {
                var trialCrvs = crvs.Select(r => r.DuplicateCurve()).ToArray();
                var trialSweepCrv = sweepCurve.DuplicateCurve();
                // Only the list is new. The cutout objects themselves are shared with customCts,
                // so setting Center changes those same objects.
                var trialCustomCts = new List<csStiffenerCustomCutout>(customCts);
                var trialNoCutCrv = noCutProjectedCrvs.Select(r => r.DuplicateCurve()).ToList();
                foreach (var crv in trialCrvs)
                    crv.Rotate(Math.PI * i / 180,Vector3d.ZAxis, totalBbox.Center);
                foreach(var crv in trialNoCutCrv)
                    crv.Rotate(Math.PI * i / 180, Vector3d.ZAxis, totalBbox.Center);
                trialSweepCrv.Rotate(Math.PI * i / 180, Vector3d.ZAxis, totalBbox.Center);
                foreach (var ct in trialCustomCts) {
                    var pt = new Point3d(ct.Center);
                    pt.Transform(Transform.Rotation(Math.PI * i / 180, Vector3d.ZAxis, totalBbox.Center));
                    ct.Center = pt;
                }
                var trialCrvsTotalBbox = BoundingBox.Unset;
                foreach (var crv1 in trialCrvs)
                    trialCrvsTotalBbox.Union(crv1.GetBoundingBox(true));
                // The key is the Y extent. When two angles give exactly the same height, only the
                // first one tried is kept.
                if(!yTrialCrvs.ContainsKey(trialCrvsTotalBbox.Max.Y - trialCrvsTotalBbox.Min.Y))
                    yTrialCrvs.Add(trialCrvsTotalBbox.Max.Y - trialCrvsTotalBbox.Min.Y, (trialCrvs,trialNoCutCrv, trialSweepCrv, trialCustomCts));
            }
            // The smallest Y height wins, and its rotated set is returned.
            var yBoudingBox = yTrialCrvs.OrderBy(r => r.Key).FirstOrDefault();
            var selectedCrvForRotation = yBoudingBox.Value;
            return selectedCrvForRotation;
        }
        /// <summary>
        /// Returns the curves ordered from largest to smallest enclosed area. Curves whose area
        /// cannot be computed count as 0, so they come last.
        /// </summary>
        public static Curve[] sortCurvesByArea(Curve[] curves)
        {
            // Keyed by curve, so the same curve instance appearing twice in the input makes Add
            // throw.
            Dictionary<Curve, double> curvesDict = new Dictionary<Curve, double>();
            foreach (var cr in curves)
            {
                var areaProps = Rhino.Geometry.AreaMassProperties.Compute(cr, 0.1);
                if (areaProps == null)
                    curvesDict.Add(cr, 0.0);
                else
                    curvesDict.Add(cr, areaProps.Area);
            }


            var list = curvesDict.ToList();
            list.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));
            // Sorting ascending and then reversing gives descending order by area.
            list.Reverse();
            
            List<Curve> sortedCurves= new List<Curve>();
            for (int i = 0; i < list.Count; i++)
                sortedCurves.Add(list[i].Key);


            return sortedCurves.ToArray();
        }
        /// <summary>
        /// Writes the plane's origin, X axis, Y axis and then the vector yon as 12 comma-separated
        /// numbers. The numbers use the current culture's number format, not the invariant culture
        /// used for Thickness.
        /// </summary>
        internal static string Planetoarray(this Plane pl, Vector3d yon)
        {
            List<double> list = new List<double>();
            list.Add(pl.Origin.X);
            list.Add(pl.Origin.Y);
            list.Add(pl.Origin.Z);
            list.Add(pl.XAxis.X);
            list.Add(pl.XAxis.Y);
            list.Add(pl.XAxis.Z);
            list.Add(pl.YAxis.X);
            list.Add(pl.YAxis.Y);
            list.Add(pl.YAxis.Z);
            list.Add(yon.X);
            list.Add(yon.Y);
            list.Add(yon.Z);
            return string.Join<double>(",", (IEnumerable<double>)list.ToArray());
        }

        /// <summary>
        /// Blocks the calling thread for 100 milliseconds.
        /// </summary>
        public static void Delay()
        {
            System.Threading.Thread.Sleep(100);
        }
        /// <summary>
        /// Classifies the selected object and, for a plate-like solid, returns its main face and
        /// the opposite face with the thickness as text. The objType string is OpenPolySurface,
        /// OpenExtrusion, SolidPolySurface or Brep. Except for Brep, canDeleteRef is set to false.
        /// </summary>
        public static (Guid objGuid, Surface surface, string thickness, string objType, Surface secondFace) extractSurface(ObjRef objRef, string partType = "", bool showMessage = true, string _thickness = "")
        {
            // An open Brep that cannot be read as a single surface is reported as OpenPolySurface.
            // An open one that can is reported as OpenExtrusion.
            if(!objRef.Brep().IsSolid && (objRef.Surface() == null))
            {
                if (showMessage)
                {
                    csLogger.log("Selected object is Open PolySurface!");
                }
                CmdDefinePart.canDeleteRef = false;
                return (objRef.ObjectId, objRef.Surface(), _thickness, "OpenPolySurface", null);
            }
            else if (!objRef.Brep().IsSolid)
            {
                CmdDefinePart.canDeleteRef = false;
                return (objRef.ObjectId, objRef.Surface(), _thickness, "OpenExtrusion", null);
            }    
            var doc = RhinoDoc.ActiveDoc;
            RhinoObject rhinoObject = objRef.Object();
            double mastoriXVal = Properties.Settings.Default.mastori;
            // Reference point for choosing faces. X comes from the mastori setting, Y is fixed at
            // 0.5, and Z at 5000 is replaced in getFinalFace.
            Point3d mastoriPt = new Point3d(mastoriXVal, 0.5, 5000.0);
            double thicknessVal;
            double area;
            (thicknessVal, area) = getThickness(objRef,_thickness);
            string layerName = doc.Layers[rhinoObject.Attributes.LayerIndex].Name;
            string name = rhinoObject.Attributes.Name;
            Brep brep = objRef.Brep();
            // Faces sorted by area from largest to smallest. The first pair is tried as the
            // plate's two sides.
            var faceList = getBrepFaceAreaList(brep);
            (BrepFace finalFace1, BrepFace finalFace2)
                = getFinalFace(faceList, mastoriPt,partType);
            var volumeProp = VolumeMassProperties.Compute(brep, true, false, false, false);
            if (volumeProp == null)
            {
                csLogger.showMB("Failed to calculate volume of the part! Please check surfaces!");
                CmdDefinePart.canDeleteRef = false;
                return (objRef.ObjectId, objRef.Surface(), "", "SolidPolySurface", null);
            }
            double realVolume = volumeProp.Volume;
            // Estimated volume is the main face's area times the measured gap from getThickness.
            // It must fall within 3% of the real volume. For a real volume of 1000 that means
            // between 970 and 1030.
            double calculatedVolume = AreaMassProperties.Compute(finalFace1, true, false, false, false).Area * area;
            double calcPer = 3;
            double lowEnd = realVolume -
                (realVolume * (calcPer / 100));
            double highEnd = realVolume +
                (realVolume * (calcPer / 100));
            if (lowEnd <= calculatedVolume && calculatedVolume <= highEnd)
            {
            }
            else
            {
                (finalFace1, finalFace2) = getFinalFace(faceList.Skip(2).ToList(), mastoriPt,partType);
                volumeProp = VolumeMassProperties.Compute(brep, true, false, false, false);
                if(volumeProp == null)
                {
                    csLogger.showMB("Failed to calculate volume of the part! Please check surfaces!");
                    CmdDefinePart.canDeleteRef = false;
                    return (objRef.ObjectId, objRef.Surface(), "", "SolidPolySurface", null);
                }
                realVolume = volumeProp.Volume;
                calculatedVolume = AreaMassProperties.Compute(finalFace1, true, false, false, false).Area * area;
                calcPer = 3;
                lowEnd = realVolume -
                    (realVolume * (calcPer / 100));
                highEnd = realVolume +
                    (realVolume * (calcPer / 100));
                if (lowEnd <= calculatedVolume && calculatedVolume <= highEnd)
                {
                }
                else
                {
                    // Failing the check with both pairs means the solid is not treated as a plate.
                    csLogger.log("Selected object is solid polysurface!");
                    CmdDefinePart.canDeleteRef = false;
                    return (objRef.ObjectId, objRef.Surface(), "", "SolidPolySurface", null);
                }
            }
            // Thickness is stored with the invariant culture on both faces, so it reads back the
            // same under any locale.
            string text = thicknessVal.ToString((IFormatProvider)CultureInfo.InvariantCulture);
            finalFace1.SetUserString("Thickness", text);
            finalFace2.SetUserString("Thickness", text);
            // Only the main face is added to the document. The opposite face is returned only as
            // geometry.
            Guid item = csMethods.createFaceObj(finalFace1, name);
            return (item, finalFace1, text, "Brep", finalFace2);
        }

        /// <summary>
        /// Adds a copy of the face as its own Brep to the active document, colored red by object
        /// color and given objName, and returns the new object's id.
        /// </summary>
        internal static Guid createFaceObj(BrepFace face, string objName)
        {
            RhinoDoc ad = RhinoDoc.ActiveDoc;
            Brep brep = face.DuplicateFace(true);
            Guid g = ad.Objects.Add((GeometryBase)brep);
            RhinoObject ro = ad.Objects.FindId(g);
            ro.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            ro.Attributes.ObjectColor = Color.Red;
            ro.Attributes.Name = objName;
            ro.CommitChanges();
            return ro.Id;
        }

        /// <summary>
        /// Returns face and area pairs sorted from largest to smallest area. Faces whose area
        /// cannot be computed are left out, so the list can be shorter than brep.Faces.
        /// </summary>
        internal static List<KeyValuePair<BrepFace, double>> getBrepFaceAreaList(Brep brep)
        {
            BrepFaceList faces = brep.Faces;
            Dictionary<BrepFace, double> dictionary = new Dictionary<BrepFace, double>();
            foreach (BrepFace key in faces)
            {
                var areaMass = AreaMassProperties.Compute((Surface)key, true, false, false, false);
                if(areaMass != null)
                    dictionary.Add(key, areaMass.Area);
            }
            List<KeyValuePair<BrepFace, double>> list = dictionary.ToList();
            list.Sort((Comparison<KeyValuePair<BrepFace, double>>)((pair1, pair2) => pair1.Value.CompareTo(pair2.Value)));
            list.Reverse();
            List<KeyValuePair<BrepFace, double>> keyValuePairList = list;
            return keyValuePairList;
        }

        /// <summary>
        /// Orders the two largest faces into main and opposite using the reference point. Needs at
        /// least two entries in faceList.
        /// </summary>
        internal static (BrepFace finalFace1, BrepFace finalFace2) getFinalFace(
  List<KeyValuePair<BrepFace, double>> faceList,
  Point3d mastoriPt,
            string partType = "")
        {
            BrepFace key1 = faceList[0].Key;
            BrepFace key2 = faceList[1].Key;
            Point3d center1 = key1.GetBoundingBox(true).Center;
            Point3d center2 = key2.GetBoundingBox(true).Center;
            // For frames and girders the reference point is moved to the first face's height, so
            // only the horizontal offset decides. The face farther from it becomes the main face.
            mastoriPt.Z = center1.Z;
            double num1 = center1.DistanceTo(mastoriPt);
            double num2 = center2.DistanceTo(mastoriPt);
            if (partType.Equals("Frame") || partType.Equals("Girder"))
            {
                if (num2 > num1)
                    return (key2, key1);
                else
                    return (key1, key2);
            }
            else
            {
                // For other parts the reference is placed far above at Z 999999 over the same XY,
                // and the face farther from it, usually the lower one, becomes the main face.
                var point1 = new Point3d(mastoriPt.X,mastoriPt.Y,999999);
                var point2 = new Point3d(center1);
                var point3 = new Point3d(center2);
                var dist1 = point2.DistanceTo(point1);
                var dist2 = point3.DistanceTo(point1);
                if (dist1 > dist2)
                {
                    return (key1, key2);
                }
                else
                {
                    return (key2, key1);
                }
            }
            
        }

        /// <summary>
        /// Returns the Brep edges that overlap the surface within 0.1. An edge is added once for
        /// each overlap event, so it can appear more than once.
        /// </summary>
        public static List<Curve> getSurfaceEdgesOnBrep(Surface surface, Brep brep)
        {
            List<Curve> curveList = new List<Curve>();
            BrepEdgeList edges = brep.Edges;
            double tolerance = 0.1;
            foreach (BrepEdge edge in edges)
            {
                CurveIntersections curveIntersections = Intersection.CurveSurface((Curve)edge, surface, tolerance, tolerance);
                foreach (IntersectionEvent intersectionEvent in curveIntersections)
                {
                    if (intersectionEvent.IsOverlap)
                        curveList.Add((Curve)edge);
                }
            }
            return curveList;
        }
        /// <summary>
        /// Returns the duplicated edges of the Brep, computed once per Brep and then served from
        /// srfEdgesCache. Later calls return the same list instance, so changing it changes the
        /// cached entry.
        /// </summary>
        public static List<Curve> getSurfaceEdges(Brep surfaceBrep)
        {
            var edgesToCheck = new List<Curve>();
            if (srfEdgesCache.ContainsKey(surfaceBrep))
            {
                edgesToCheck = srfEdgesCache[surfaceBrep];
            }
            else
            {
                var srfEdges = surfaceBrep.DuplicateEdgeCurves();

                foreach (var crv in srfEdges)
                {
                    edgesToCheck.Add(crv);
                }
                srfEdgesCache.Add(surfaceBrep, edgesToCheck);
            }
            return edgesToCheck;
        }
        /// <summary>
        /// Decides whether a closed curve is a cutout by comparing it with every other curve object
        /// in the same plane. It returns CutoutData if it lies inside one of them, and otherwise
        /// CurveData.
        /// </summary>
        public static string checkCutoutOrCurve(Guid refCurveId, Curve curve)
        {
            RhinoDoc ad = RhinoDoc.ActiveDoc;
            RhinoObject[] rhinoObjectArray = ad.Objects.FindByObjectType(ObjectType.Curve);
            foreach (RhinoObject rhinoObject in rhinoObjectArray)
            {
                var regCon = RegionContainment.AInsideB;
                Curve geometry = rhinoObject.Geometry as Curve;
                bool plane1worked = geometry.TryGetPlane(out Plane plane1, 0.1);
                bool plane2worked = curve.TryGetPlane(out Plane plane2, 0.1);
                Curve curve1 = curve;
                Curve curve2 = geometry;
                double tolerance = 0.1;
                bool isOverLap = false;
                // Intersects the other curve with the given curve's plane. An overlap in the first
                // event means the other curve lies in that plane.
                var intersectionevents = Rhino.Geometry.Intersect.Intersection.CurvePlane(curve2, plane2, tolerance);
                if (intersectionevents != null)
                    isOverLap = intersectionevents[0].IsOverlap;
                // Skips the document object whose id is refCurveId so a curve is not compared with
                // itself.
                if (rhinoObject.Id != refCurveId & isOverLap)
                {
                    regCon = Curve.PlanarClosedCurveRelationship(curve, geometry, plane2,
                        0.1);
                    // Curve inside the other gives CutoutData, the other inside the curve gives
                    // CurveData, and any other relationship goes on to the next object.
                    switch (regCon)
                    {
                        case RegionContainment.AInsideB:
                            return "CutoutData";
                        case RegionContainment.BInsideA:
                            return "CurveData";
                    }
                }
            }
            return "CurveData";
        }

        /// <summary>
        /// Returns a type tag for an object taken from an event or passed directly. A Brep gives
        /// SurfaceData and an open curve gives MarkerData. A closed curve is sent to
        /// checkCutoutOrCurve, and anything else gives null.
        /// </summary>
        public static string getObjectType(RhinoObjectEventArgs eventArgs = null,RhinoObject rhinoObj = null)
        {
            // Lets Rhino process pending work before the object is read.
            Rhino.RhinoApp.Wait();
            string strType = (string)null;
            RhinoObject theObject;
            Guid id;
            if (eventArgs != null)
            {
                theObject = eventArgs.TheObject;
                id = theObject.Id;
            }
            else
            {
                theObject = rhinoObj;
                id = theObject?.Id ?? Guid.Empty;
            }
            if (theObject != null)
            {
                if (theObject.Geometry is Brep)
                    return "SurfaceData";
                Curve geometry = theObject.Geometry as Curve;
                if (geometry == null)
                    return strType;
                bool b = geometry.IsClosed;
                if (b)
                    strType = checkCutoutOrCurve(id, geometry);
                else
                    return "MarkerData";
            }
            return strType;
        }
        /// <summary>
        /// Turns the plane about its own Z axis so its X axis points along d projected onto the
        /// plane. For d along the plane's Y, s = 0 and t = 1, so the angle is π/2. Plane is a
        /// struct, so the caller's plane is unchanged.
        /// </summary>
        public static Plane AlignPlane(Plane p, Vector3d d)
        {
            double s;
            double t;
            Point3d pt1 = p.Origin + d;
            p.ClosestParameter(pt1, out s, out t);
            double angleRadians = -Math.Atan2(s, t) + Math.PI/2;
            p.Rotate(angleRadians, p.ZAxis, p.Origin);
            return p;
        }
        /// <summary>
        /// Moves each referenced object by direction and replaces the original with the moved copy.
        /// </summary>
        public static void MoveObjects(ObjRef[] objs, Vector3d direction)
        {
            int num;
            foreach (ObjRef objRef in objs)
                num = RhinoDoc.ActiveDoc.Objects.Transform(objRef, Rhino.Geometry.Transform.Translation(direction), true) != Guid.Empty ? 1 : 0;
        }
        /// <summary>
        /// Union of the bounding boxes of the referenced objects. Each geometry is read as a Curve.
        /// </summary>
        public static BoundingBox getObjArrBBox(ObjRef[] objs)
        {
            var result = BoundingBox.Empty;
            foreach (ObjRef objRef in objs)
            {
                BoundingBox boundingBox = ((GeometryBase)(objRef.Geometry() as Curve)).GetBoundingBox(true);
                result = BoundingBox.Union(result, boundingBox);
            }
            return result;
        }
        /// <summary>
        /// Returns a copy of the curve shifted sideways by moveAmount. It moves along the start
        /// tangent turned 90 degrees about Z, so a tangent of (1,0,0) with moveAmount 5 shifts the
        /// copy 5 units in +Y.
        /// </summary>
        internal static Curve getMovedCurve(Curve markaCurve, double moveAmount)
        {
            Vector3d tangentAtStart = markaCurve.TangentAtStart;
            tangentAtStart.Rotate(1.5707963267948966, Vector3d.ZAxis);
            var seslerHatCrv = markaCurve.DuplicateCurve();
            seslerHatCrv.Translate(tangentAtStart * moveAmount);
            return seslerHatCrv;
        }
        /// <summary>
        /// Returns the ids of active-document objects that match the name filter.
        /// </summary>
        public static List<Guid> getObjectsByName(string name)
        {
            ObjectEnumeratorSettings enumSettings = new ObjectEnumeratorSettings();
            enumSettings.NameFilter = name;
            List<Guid> objList = new List<Guid>();
            foreach (RhinoObject rhinoObject in RhinoDoc.ActiveDoc.Objects.GetObjectList(enumSettings))
                objList.Add(rhinoObject.Id);
            return objList;
        }
        /// <summary>
        /// Deserializes with AllowedTypesBinder, so any type outside its allowed set throws
        /// SerializationException.
        /// </summary>
        public static object DeserializeFromBytes(byte[] bytes)
        {
            using (MemoryStream memoryStream = new MemoryStream(bytes))
                return (object)new BinaryFormatter { Binder = new AllowedTypesBinder() }.Deserialize((Stream)memoryStream);
        }
        /// <summary>
        /// The stream is left positioned at its end after writing, so callers must reset Position
        /// or use ToArray before reading.
        /// </summary>
        public static MemoryStream fnSerialize(this object obj)
        {
            var binaryFormatter = new BinaryFormatter();
            var memoryStream = new MemoryStream();
            binaryFormatter.Serialize(memoryStream, obj);
            return memoryStream;
        }
        /// <summary>
        /// Unlocks every object in the active document, with the ignore-layer-mode flag set.
        /// </summary>
        public static void unlockAll()
        {
            foreach (RhinoObject rhinoObject in (CommonComponentTable<RhinoObject>)RhinoDoc.ActiveDoc.Objects)
                RhinoDoc.ActiveDoc.Objects.Unlock(rhinoObject.Id, true);
        }

        /// <summary>
        /// Unlocks all curve objects and redraws the views so the change shows.
        /// </summary>
        internal static void unlockCurves()
        {
            var crvs = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Curve);
            foreach(var crv in crvs)
                RhinoDoc.ActiveDoc.Objects.Unlock(crv.Id,true);
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Converts to a NURBS curve before serializing, so the bytes deserialize as a NurbsCurve
        /// whatever the input type.
        /// </summary>
        internal static byte[] serializeCurve(this Curve curve)
        {
            byte[] buffer = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, curve.ToNurbsCurve());
                buffer= memoryStream.ToArray();
                return buffer;
            }
        }

        /// <summary>
        /// Returns the curve with the largest computable enclosed area. Returns null when no curve
        /// has a positive area.
        /// </summary>
        internal static Curve getMaxAreaCurve(Curve[] curves)
        {
            double maxArea = 0;
            Curve resultCrv = null;
            foreach (var crv in curves)
            {
                var areaMass = AreaMassProperties.Compute(crv, 0.1);
                if (areaMass == null)
                    continue;
                if (areaMass.Area > maxArea)
                {

                    maxArea = areaMass.Area;
                    resultCrv = crv;
                }
            }
            return resultCrv;
        }

        /// <summary>
        /// Returns the first face that refCrv overlaps along a length within 0.1, or null.
        /// Point-only contacts are not counted.
        /// </summary>
        internal static BrepFace getCrvIntBrepFace(Brep brep, Curve refCrv)
        {
            BrepFace brepF = null;
            foreach(var brpFcs in brep.Faces)
            {
                Rhino.Geometry.Intersect.Intersection.CurveBrepFace(refCrv, 
                    brpFcs, 0.1
                    , out Curve[] overlapCrvs, out Point3d[] intPts);
                if (overlapCrvs == null)
                    continue;
                if (overlapCrvs.Count() == 0)
                    continue;
                return brpFcs;
            }
            return brepF;
        }

        /// <summary>
        /// Binder used by DeserializeFromBytes that limits which types can be created. It allows
        /// RhinoCommon and this plugin's own assembly fully. From mscorlib it allows only generic
        /// collections, Tuple, ValueTuple and Guid.
        /// </summary>
        private sealed class AllowedTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Compares only the short assembly name, so version and key parts of the full name
                // do not affect the check.
                string shortName = new AssemblyName(assemblyName).Name;
                bool allowed = shortName == "RhinoCommon"
                    || shortName == typeof(csMethods).Assembly.GetName().Name
                    || (shortName == "mscorlib"
                        && (typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal)
                            || typeName.StartsWith("System.Tuple`", StringComparison.Ordinal)
                            || typeName.StartsWith("System.ValueTuple`", StringComparison.Ordinal)
                            || typeName == "System.Guid"));
                if (!allowed)
                    throw new SerializationException("Type is not allowed: " + typeName);
                // Resolves with throwOnError set, so a type that passes the name check but cannot
                // be loaded throws instead of returning null.
                Type resolved = Type.GetType(typeName + ", " + assemblyName, true);
                // The name check sees only the outer type. The type arguments are checked next, so
                // a List of Curve passes because Curve comes from RhinoCommon.
                if (!HasAllowedArguments(resolved))
                    throw new SerializationException("Type is not allowed: " + typeName);
                return resolved;
            }

            /// <summary>
            /// Recursively checks array element types and generic arguments. Every argument must
            /// come from RhinoCommon, this assembly, mscorlib or the assembly that defines object.
            /// </summary>
            private static bool HasAllowedArguments(Type type)
            {
                if (type.HasElementType)
                    return HasAllowedArguments(type.GetElementType());
                foreach (Type arg in type.GetGenericArguments())
                {
                    string name = arg.Assembly.GetName().Name;
                    if (name != "RhinoCommon"
                        && name != typeof(csMethods).Assembly.GetName().Name
                        && name != "mscorlib"
                        && name != typeof(object).Assembly.GetName().Name)
                        return false;
                    if (!HasAllowedArguments(arg))
                        return false;
                }
                return true;
            }
        }
    }
}
