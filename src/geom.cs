/*
 * Positions and builds plate parts in the active Rhino document from curves, surfaces or
 * polysurfaces. A throw value names a signed world axis. VectorBul.decompose picks the axis pair
 * closest to a plane's normal, and yon shows that pair on the definition form. remap moves part
 * curves so their plane sits at the world origin, oriented by the throw. partgen turns the input
 * into a solid by offsetting the largest face by the part thickness toward the throw, falls back
 * to the OffsetSrf command for polysurfaces, and then tags the new object with user strings and a
 * layer.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;

namespace TalnoLor
{
    public class remap
    {
        /// <summary>
        /// Moves the curves in place using the plane of the first key curve, found with a 0.1
        /// tolerance, and returns the same dictionary.
        /// </summary>
        public static Dictionary<Curve, string> Remapobject(Dictionary<Curve, string> curves, GetPartToNestForm.partInfo partInfo, Curve maxcurve)
        {
            var doc = RhinoDoc.ActiveDoc;
            Plane targetWorld = Plane.WorldXY;
            var targetWorld2 = new Plane(Plane.WorldXY.Origin, -Vector3d.ZAxis);
            // Curve parts are laid onto a world-origin plane facing -Z; every other part type
            // targets WorldXY.
            if (partInfo.partType == "Curve") targetWorld = targetWorld2;
            Plane selected;

            curves.Keys.First().TryGetPlane(out selected, 0.1);

            Vector3d normal1 = selected.Normal;
            Vector3d normal2 = -selected.Normal;

            var getThrowDirection = getThrowNormal(partInfo.thrw, normal1, normal2);
            // The fitted plane's normal sign is arbitrary, so the plane is rebuilt at the same
            // origin with whichever normal sign lies closest to the throw.
            selected = new Plane(selected.Origin, getThrowDirection);


            bool getDirection = false;
            // IsParallelTo returns 1 only for same-direction vectors, so a plane that already
            // faces the target only needs a translation.
            if(selected.Normal.IsParallelTo(targetWorld.Normal,doc.ModelAngleToleranceRadians)==1)
            {
                getDirection = true;
            }
            // Non-curve parts are never rotated, only moved to the origin.
            if (partInfo.partType != "Curve") getDirection = true;

            Transform transform = new Transform();
            foreach (var curve in curves.Keys)
            {
                if (getDirection)
                {
                    // The transform is the same for every curve because it depends only on the
                    // selected and target planes.
                    transform = Transform.Translation(targetWorld.Origin - selected.Origin);
                }
                else
                {
                    transform = Transform.PlaneToPlane(selected, targetWorld);
                }

                curve.Transform(transform);
            }
            doc.Views.Redraw();
            FormSelectProject form = new FormSelectProject();
            // The project picker opens only when no active project is stored in the settings.
            if (Properties.Settings.Default.activeproject == "")
                form.ShowDialog();
            return curves;
        }

        /// <summary>
        /// Returns whichever of the two normals makes the smaller angle with the throw's axis, and
        /// normal2 when the angles are equal. Up, Down, Fwd, Aft, Ps and Stb map to +Z, -Z, +X, -X,
        /// +Y and -Y. Example: for Up with normal1 = (0,0,-1) and normal2 = (0,0,1), the angles are
        /// 180° and 0°, so normal2 is returned.
        /// </summary>
        internal static Vector3d getThrowNormal(Logic.Enums.csEnum.Throw thrw, Vector3d normal1, Vector3d normal2)
        {
            Vector3d bestMatchVector = new Vector3d();
            if (thrw == Logic.Enums.csEnum.Throw.Up) bestMatchVector = Vector3d.ZAxis;
            if (thrw == Logic.Enums.csEnum.Throw.Down) bestMatchVector = -Vector3d.ZAxis;
            if (thrw == Logic.Enums.csEnum.Throw.Fwd) bestMatchVector = Vector3d.XAxis;
            if (thrw == Logic.Enums.csEnum.Throw.Aft) bestMatchVector = -Vector3d.XAxis;
            if (thrw == Logic.Enums.csEnum.Throw.Ps) bestMatchVector = Vector3d.YAxis;
            if (thrw == Logic.Enums.csEnum.Throw.Stb) bestMatchVector = -Vector3d.YAxis;


            var angle1 = Vector3d.VectorAngle(bestMatchVector, normal1);
            var angle2 = Vector3d.VectorAngle(bestMatchVector, normal2);

            // VectorAngle already lies between 0 and π, so Math.Abs and the degree conversion
            // leave the comparison unchanged.
            if (Math.Abs(angle1) * 180 / Math.PI < Math.Abs(angle2) * 180 / Math.PI)
            {
                return normal1;
            }
            else
            {
                return normal2;
            }
        }

        /// <summary>
        /// Flips every curve in place by 180° about the Y axis of xyPlane through its origin. This
        /// happens only when the throw is one of the positive directions (Up, Fwd or Ps), and the
        /// same dictionary is returned.
        /// </summary>
        public static Dictionary<Curve, string> checkThicknessDirFlip(Dictionary<Curve, string> curves, Logic.Enums.csEnum.Throw thrw, Curve maxcurve, Plane xyPlane)
        {
            var flattened = Brep.CreatePlanarBreps(maxcurve, 0.1)[0];
            flattened.Faces[0].ClosestPoint(AreaMassProperties.Compute(flattened).Centroid, out var u, out var v);
            if (thrw == Logic.Enums.csEnum.Throw.Up || thrw == Logic.Enums.csEnum.Throw.Fwd || thrw == Logic.Enums.csEnum.Throw.Ps)
            {
                foreach (var curve in curves)
                    curve.Key.Rotate(Math.PI, xyPlane.YAxis, xyPlane.Origin);
            }
            return curves;
        }
    }

    public class trans
    {
        /// <summary>
        /// Shifts all key curves in place by xSpace along world X and returns the same dictionary.
        /// </summary>
        public static Dictionary<Curve, string> transl(Dictionary<Curve, string> curves, double xSpace)
        {
            Transform translate = Rhino.Geometry.Transform.Translation(xSpace, 0, 0);
            foreach (Curve curve in curves.Keys) curve.Transform(translate);
            return curves;
        }

    }
    public class VectorBul
    {

        /// <summary>
        /// Maps a throw to its unit world axis. Any value outside the six named directions falls
        /// back to +X.
        /// </summary>
        public static Vector3d yonvektor(csEnum.Throw yon)
        {
            if (yon == csEnum.Throw.Down) return -Vector3d.ZAxis;
            else if (yon == csEnum.Throw.Stb) return -Vector3d.YAxis;
            else if (yon == csEnum.Throw.Aft) return -Vector3d.XAxis;
            else if (yon == csEnum.Throw.Ps) return Vector3d.YAxis;
            else if (yon == csEnum.Throw.Fwd) return Vector3d.XAxis;
            else if (yon == csEnum.Throw.Up) return Vector3d.ZAxis;
            else return Vector3d.XAxis;
        }
        /// <summary>
        /// Folds an angle in degrees onto the 0 to 90 range for inputs from 0 to 180, so opposite
        /// normals count as the same axis. Examples: 120 becomes 60, 180 becomes 0, and 90 stays
        /// 90.
        /// </summary>
        public double aciduzenle(double aci)
        {
            if (aci > 90 && aci < 180) aci = 180 - aci;
            if (aci >= 180) aci = aci - 180;
            return aci;
        }



        /// <summary>
        /// Measures the normal's folded angle to the Z, X and Y axes and returns the throw pair of
        /// the closest axis. Z gives Up/Down, X gives Aft/Fwd and Y gives Stb/Ps. Example: a normal
        /// of (0,0,-1) gives 0, 90 and 90, so the result is [Up, Down]. When angles tie, more than
        /// one block runs; a normal halfway between Z and X yields [Up, Down, Aft, Fwd], and the
        /// fields end up holding Aft/Fwd.
        /// </summary>
        public List<csEnum.Throw> decompose(Plane p1, Brep brep = null)
        {
            List<csEnum.Throw> throwList = new List<csEnum.Throw>();
            double aci1;
            double aci2;
            double aci3;


            if (brep != null)
            {
                // With a brep, the normal is sampled on the face chosen by csMethods.getMaxFace,
                // at the point nearest the brep's bounding-box center.
                BrepFace bf = csMethods.getMaxFace(brep);
                bf.ClosestPoint(brep.GetBoundingBox(true).Center, out double u, out double v);

                var normal = bf.NormalAt(u, v);

                aci1 = Vector3d.VectorAngle(normal, Plane.WorldXY.Normal) * 180 / (Math.PI);
                aci1 = aciduzenle(aci1); //merkezin normalini kullanarak kalin tabakalarda falan duzensizligi engeller
                // WorldYZ's normal is the X axis, and WorldZX's normal is the Y axis.
                aci2 = Vector3d.VectorAngle(normal, Plane.WorldYZ.Normal) * 180 / (Math.PI);
                aci2 = aciduzenle(aci2);
                aci3 = Vector3d.VectorAngle(normal, Plane.WorldZX.Normal) * 180 / (Math.PI);
                aci3 = aciduzenle(aci3);
            }
            else
            {
                aci1 = Vector3d.VectorAngle(p1.Normal, Plane.WorldXY.Normal) * 180 / (Math.PI);
                aci1 = aciduzenle(aci1);
                aci2 = Vector3d.VectorAngle(p1.Normal, Plane.WorldYZ.Normal) * 180 / (Math.PI);
                aci2 = aciduzenle(aci2);
                aci3 = Vector3d.VectorAngle(p1.Normal, Plane.WorldZX.Normal) * 180 / (Math.PI);
                aci3 = aciduzenle(aci3);
            }

            if (Math.Min(aci1, Math.Min(aci2, aci3)) == aci1)
            {
                throwList.Add(csEnum.Throw.Up);
                throwList.Add(csEnum.Throw.Down);
                strbthrow1 = csEnum.Throw.Up;
                strbthrow2 = csEnum.Throw.Down;
            }
            if (Math.Min(aci1, Math.Min(aci2, aci3)) == aci2)
            {
                throwList.Add(csEnum.Throw.Aft);
                throwList.Add(csEnum.Throw.Fwd);
                strbthrow1 = csEnum.Throw.Aft;
                strbthrow2 = csEnum.Throw.Fwd;
            }
            if (Math.Min(aci1, Math.Min(aci2, aci3)) == aci3)
            {
                throwList.Add(csEnum.Throw.Stb);
                throwList.Add(csEnum.Throw.Ps);
                strbthrow1 = csEnum.Throw.Stb;
                strbthrow2 = csEnum.Throw.Ps;
            }

            return throwList;
        }

        /// <summary>
        /// Fills the form's two throw radio buttons from the curve's plane and checks one of them
        /// by the side of the origin the curve's area centroid lies on. Non-planar curves leave the
        /// form untouched.
        /// </summary>
        public static void yon(Curve curve, FormDefinePart DefForm)
        {
            double tolerance = Properties.Settings.Default.mastori;

            double flattenTolerance = 0.1;

            Plane plane;
            if (curve.TryGetPlane(out plane, 0.1))
            {
                
                VectorBul v = new VectorBul();
                v.decompose(plane);
                // The first entry is always Up, Aft or Stb, because each pair is added with that
                // member first and the earliest matching pair comes first.
                var direction1 = v.decompose(plane)[0];

                var direction2 = v.decompose(plane)[1];

                DefForm.rbThrow1.Text = direction1.ToString();
                DefForm.rbThrow2.Text = direction2.ToString();

                if (direction1 == csEnum.Throw.Up)
                {
                    // A centroid above Z = 0 checks the first button (Up); otherwise the second
                    // one (Down) is checked.
                    if (AreaMassProperties.Compute(curve, flattenTolerance).Centroid.Z > 0)
                    {
                        DefForm.rbThrow1.Checked = true;
                        DefForm.rbThrow2.Checked = false;
                    }
                    else
                    {
                        DefForm.rbThrow1.Checked = false;
                        DefForm.rbThrow2.Checked = true;
                    }
                }
                else if (direction1 == csEnum.Throw.Stb)
                {
                    // A positive centroid Y checks the first button, which holds Stb.
                    if (AreaMassProperties.Compute(curve, flattenTolerance).Centroid.Y > 0)
                    {
                        DefForm.rbThrow1.Checked = true;
                        DefForm.rbThrow2.Checked = false;
                    }
                    else
                    {
                        DefForm.rbThrow1.Checked = false;
                        DefForm.rbThrow2.Checked = true;
                    }
                }
                else if (direction1 == csEnum.Throw.Aft)
                {
                    // Unlike the other two axes, X is compared against the mastori setting rather
                    // than against zero.
                    if (AreaMassProperties.Compute(curve, flattenTolerance).Centroid.X > tolerance)
                    {
                        DefForm.rbThrow1.Checked = true;
                        DefForm.rbThrow2.Checked = false;
                    }
                    else
                    {
                        DefForm.rbThrow1.Checked = false;
                        DefForm.rbThrow2.Checked = true;
                    }
                }

            }
        }

        /// <summary>
        /// Set by decompose to the last throw pair it matched.
        /// </summary>
        public csEnum.Throw strbthrow1;
        public csEnum.Throw strbthrow2;
    }
    public static class partgen
    {

        /// <summary>
        /// Builds a solid from closed planar curves and returns its document id. It first makes
        /// planar breps with a 0.1 tolerance, may simplify the curves and rebuild those breps, and
        /// then keeps the brep with the longest total edge length. That brep's first face is offset
        /// by the thickness in millimetres, positive when its normal lies within 90° of the throw
        /// and negative otherwise.
        /// </summary>
        public static Guid PartOlustur(Curve[] inputCrvs, csEnum.Throw yon, string partidtam, string thickness, string type, string position, string blok, string material, string assemblyName, string customPartName, string customPartNameType, bool unrollNeutralAxis, string symPartId = "")
        {
            var doc = RhinoDoc.ActiveDoc;
            Guid brepid = Guid.Empty;
            var planarBreps = Brep.CreatePlanarBreps(inputCrvs, 0.1);
            if (inputCrvs.Any() == false)
            {
                csLogger.showMB("CURVES ARE NOT JOINED!");
            }
            else if(planarBreps == null)
            {
                csLogger.showMB("CURVE(S) ARE NOT PLANAR!");
            }

            // inputCrvs is passed by reference, so the rebuild on the next line uses the
            // simplified curves whenever they were replaced.
            controlCutoutDisappear(planarBreps, ref inputCrvs);
            planarBreps = Brep.CreatePlanarBreps(inputCrvs, 0.1);
            var resSrfBrep = getResultSrfBrep(planarBreps);

            // The normal is sampled at parameters (0,0) of a duplicate of the face, not at its
            // centroid as the surface variants do.
            if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), resSrfBrep.Faces[0].DuplicateFace(true).Faces[0].NormalAt(0, 0)) * 180 / (Math.PI) < 90)
                brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(resSrfBrep.Faces[0].DuplicateFace(true).Faces[0], GetThicknessMM(thickness), 0.1, false, true));
            else
                brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(resSrfBrep.Faces[0].DuplicateFace(true).Faces[0], -GetThicknessMM(thickness), 0.1, false, true));
            setAttrs("Curve", type, brepid, partidtam, material, thickness, symPartId, blok, position, yon, assemblyName, customPartName, customPartNameType, unrollNeutralAxis);
            return brepid;
        }

        /// <summary>
        /// Parses the thickness string and converts it to millimetres only when the measurement
        /// system setting is Imperial.
        /// </summary>
        internal static double GetThicknessMM(string thickness)
        {
            var parsed = thickness.ParseThickness();//convert string thickness to double           
            if (Properties.Settings.Default.measurementSystem == "Imperial") return parsed.ToMM(); // if imperial -> inches convert to mm else not                      
            else return parsed;
        }

        /// <summary>
        /// Skips null entries and picks the brep whose edges are longest in total, hole edges
        /// included. Example: breps with 400 and 100 of edge length give the first one. An empty
        /// input gives null.
        /// </summary>
        private static Brep getResultSrfBrep(Brep[] planarBreps)
        {
            return planarBreps.Where(r => r != null).OrderByDescending(r => r.DuplicateEdgeCurves().Select(m => m.GetLength()).Sum()).FirstOrDefault();
        }

        /// <summary>
        /// Nothing happens for a single curve. Otherwise the edges of the first brep are joined
        /// into loops; if the loop count differs from the curve count, some input did not become a
        /// boundary of that brep. Example: an outline plus two holes is 3 curves; if only 2 loops
        /// come back, every curve is simplified with 0.1 and the model angle tolerance. A curve is
        /// kept as is when Simplify returns null.
        /// </summary>
        private static void controlCutoutDisappear(Brep[] resBreps,ref Curve[] inputCrvs)
        {
            if (inputCrvs.Count() == 1) return;
            var countResult = Curve.JoinCurves(resBreps[0].DuplicateEdgeCurves(), 0.1).Count();
            if(countResult != inputCrvs.Count())
            {
                List<Curve> newInputs = new List<Curve>();
                foreach (var crv in inputCrvs) newInputs.Add(crv.Simplify(CurveSimplifyOptions.All, 0.1, Rhino.RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) ?? crv);
                inputCrvs = newInputs.ToArray();
            }
        }

        /// <summary>
        /// Looks up the new object, names it by the custom name or else the part id, writes the
        /// part data as user strings, commits, and finally hands the object to the layer handler.
        /// </summary>
        private static void setAttrs(string originType, string type, Guid brepid, string partidtam, string material, string thickness, string symPartId, string blok, string position, csEnum.Throw yon, string assemblyName, string customPartName, string customPartNameType, bool unrollNeutralAxis)
        {
            var doc = RhinoDoc.ActiveDoc;
            var object1 = doc.Objects.Find(brepid);
            object1.Attributes.Name = string.IsNullOrWhiteSpace(customPartName) ? partidtam : customPartName;
            object1.Attributes.SetUserString("PartID", partidtam);
            object1.Attributes.SetUserString("NSCustomPartName", customPartName);
            object1.Attributes.SetUserString("NSCustomPartNameType", customPartNameType);
            object1.Attributes.SetUserString("NSUnrollNeutralAxis", unrollNeutralAxis.ToString());
            object1.Attributes.SetUserString("NSBlock", blok);
            object1.Attributes.SetUserString("NSType", type);
            object1.Attributes.SetUserString("NSPosition", position);
            object1.Attributes.SetUserString("PartType", originType);
            object1.Attributes.SetUserString("Material", material);
            object1.Attributes.SetUserString("NDAssemblyName", assemblyName);
            object1.Attributes.SetUserString("Project", Properties.Settings.Default.activeproject);
            object1.Attributes.SetUserString("Thickness", thickness);
            object1.Attributes.SetUserString("Normal", VectorBul.yonvektor(yon).ToString());
            // isSymTo is written only for symmetric parts, whose symPartId is non-empty.
            if (symPartId != "") object1.Attributes.SetUserString("isSymTo", symPartId);
            object1.Attributes.WireDensity = -1;
            object1.CommitChanges();
            Logic.Handlers.csLayerHandler.setLayer(blok, type, brepid, false);
        }

        /// <summary>
        /// Offsets the largest-area face of the first brep by the thickness in millimetres. The
        /// sign is chosen from the face normal at the point nearest the face's centroid, compared
        /// with the throw axis.
        /// </summary>
        public static Guid SurfacePartOlustur(Brep[] surfaceArray, csEnum.Throw yon, string partidtam, string thickness, string type, string position, string blok, string material, string assemblyName, string customPartName, string customPartNameType, bool unrollNeutralAxis, string symPartId = "")
        {
            var doc = RhinoDoc.ActiveDoc;
            Guid brepid = Guid.Empty;
            var brep = surfaceArray[0];
            var lastFace = brep.Faces[0];
            // Starting from face 0 with an area of zero means face 0 is used if no face has a
            // positive area.
            var areaprev = 0.0;
            foreach (var face in brep.Faces)
            {
                var area = AreaMassProperties.Compute(face).Area;
                if (area > areaprev)
                {
                    areaprev = area;
                    lastFace = face;
                }
            }
            lastFace.ClosestPoint(AreaMassProperties.Compute(lastFace).Centroid, out var u, out var v);
            if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), lastFace.NormalAt(u, v)) * 180 / (Math.PI) < 90)
                brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(lastFace, GetThicknessMM(thickness), 0.1, false, true));
            else
                brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(lastFace, -GetThicknessMM(thickness), 0.1, false, true));

            setAttrs("Surface", type, brepid, partidtam, material, thickness, symPartId, blok, position, yon, assemblyName, customPartName, customPartNameType, unrollNeutralAxis);
            return brepid;
        }

        /// <summary>
        /// Offsets the whole first brep into a solid. The thickness sign comes from the largest
        /// face's normal, as in SurfacePartOlustur. If RhinoCommon gives anything other than one
        /// solid, the OffsetSrf command route is tried; if that also fails, a message is shown and
        /// an exception is thrown.
        /// </summary>
        public static Guid PolySurfacePartOlustur(Brep[] surfaceArray, csEnum.Throw yon, string partidtam, string thickness, string type, string position, string blok, string material, string assemblyName, string customPartName, string customPartNameType, bool unrollNeutralAxis, string symPartId = "")
        {
            var doc = RhinoDoc.ActiveDoc;
            Guid brepid = Guid.Empty;
            var brep = surfaceArray[0];
            var lastFace = brep.Faces[0];
            var areaprev = 0.0;
            foreach (var face in brep.Faces)
            {
                var area = AreaMassProperties.Compute(face).Area;
                if (area > areaprev)
                {
                    areaprev = area;
                    lastFace = face;
                }
            }
            lastFace.ClosestPoint(AreaMassProperties.Compute(lastFace).Centroid, out var u, out var v);
            //create offset brep
            if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), lastFace.NormalAt(u, v)) * 180 / (Math.PI) < 90)
            {

                var breps = Brep.CreateOffsetBrep(brep, GetThicknessMM(thickness), true, true, 0.1, out Brep[] p1, out Brep[] p2);
                // The fallback runs both when the count is wrong and when the single result is not
                // a closed solid.
                if (breps.Count() != 1) breps = getOffsetBreps(brep, GetThicknessMM(thickness), doc);
                else if (breps[0].IsSolid == false) breps = getOffsetBreps(brep, GetThicknessMM(thickness), doc);

                if (breps.Count() != 1)
                {
                    csLogger.showMB("Please control the origin brep! Rhino fails to offset the brep!");
                    throw new Exception();
                }
                if (breps[0].IsSolid == false)
                {
                    csLogger.showMB("Offset operation failed to create a solid!");
                    throw new Exception();
                }
                brepid = doc.Objects.AddBrep(breps[0]);
            }
            else
            {

                var breps = Brep.CreateOffsetBrep(brep, -GetThicknessMM(thickness), true, true, 0.1, out Brep[] p1, out Brep[] p2);
                if (breps.Count() != 1) breps = getOffsetBreps(brep, -GetThicknessMM(thickness), doc);
                else if (breps[0].IsSolid == false) breps = getOffsetBreps(brep, -GetThicknessMM(thickness), doc);

                if (breps.Count() != 1)
                {
                    csLogger.showMB("Please control the origin brep! Rhino fails to offset the brep!");
                    throw new Exception();
                }
                if (breps[0].IsSolid == false)
                {
                    csLogger.showMB("Offset operation failed to create a solid!");
                    throw new Exception();
                }
                brepid = doc.Objects.AddBrep(breps[0]);
            }
            setAttrs("PolySurface", type, brepid, partidtam, material, thickness, symPartId, blok, position, yon, assemblyName, customPartName, customPartNameType, unrollNeutralAxis);
            return brepid;
        }

        //use rhino command to create offset of polysurface breps as it gets complicated
        internal static Brep[] getOffsetBreps(Brep brep, double thickness, RhinoDoc doc)
        {
            // Adds the brep as the only selected object so the scripted OffsetSrf acts on it
            // alone. Every object created between the start and end runtime serial numbers is
            // taken as the command's output.
            doc.Objects.UnselectAll();
            var id = doc.Objects.AddBrep(brep);
            doc.Objects.Select(id, true, true);
            var start = RhinoObject.NextRuntimeSerialNumber;
            if (thickness < 0)
            {
                // OffsetSrf offsets along the surface normal, so a negative thickness is handled
                // by flipping the brep and offsetting by the absolute value.
                brep.Flip();
                doc.Objects.UnselectAll();
                doc.Objects.Replace(id, brep);
                doc.Objects.Select(id, true, true);
                // Re-read after Replace so that only objects added by the OffsetSrf run fall in
                // the collected range.
                start = RhinoObject.NextRuntimeSerialNumber;
            }
            // Invariant culture keeps a '.' decimal separator in the scripted distance regardless
            // of the system locale. Breps with a single face also get Loose=No and BothSides=no.
            if (brep.Faces.Count > 1)
                RhinoApp.RunScript("_-OffsetSrf Corner=Round Solid=Yes DeleteInput=Yes d " + Math.Abs(thickness).ToString(System.Globalization.CultureInfo.InvariantCulture) + " _enter _enter", true);
            else
                RhinoApp.RunScript("_-OffsetSrf Corner=Round Solid=Yes Loose=No BothSides=no DeleteInput=Yes d " + Math.Abs(thickness).ToString(System.Globalization.CultureInfo.InvariantCulture) + " _enter _enter", true);

            var end = RhinoObject.NextRuntimeSerialNumber;
            List<RhinoObject> objlist = new List<RhinoObject>();
            for (uint i = start; i < end; i++)
            {
                var obj = doc.Objects.Find(i);
                if (obj != null)
                    objlist.Add(obj);
            }
            // The results are duplicated and then deleted from the document, so the caller gets
            // breps that are not yet in the model and adds them itself.
            var breps = objlist.Select(r => (r.Geometry as Brep).DuplicateBrep()).ToArray();
            foreach (var obo in objlist) doc.Objects.Delete(obo, true, true);
            return breps;
        }
    }
}
