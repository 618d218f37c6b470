/*
 * Turns 3D part surfaces into flat outlines placed side by side in the active Rhino document, each
 * tagged with part data. nestFBs runs the steps in order: it extends the surface ends, adds
 * frame-section curves as markers, and unrolls each surface, falling back to squish and then
 * smash. It can then rotate each outline to its narrowest X width, and it lays the outlines out
 * left to right from a running X cursor. Several helpers drive Rhino commands (Join, DupBorder) on
 * temporary selected objects and collect what the command created from the range of runtime serial
 * numbers. controlExistingUnrolls deals with earlier unrolled curves: it deletes them, or
 * highlights them and throws to stop the run.
 */
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.Logic.Handlers
{
    /// <summary>
    /// Holds only static helpers and keeps no state of its own; the shared state is the active
    /// document, its selection and the caller's xSpace cursor.
    /// </summary>
    class csUnrollHandler
    {
        /// <summary>
        /// Returns the references that CmdDefinePart.objRefFitsToPlate rejects, in input order; an
        /// empty list means every surface was accepted.
        /// </summary>
        internal static List<ObjRef> controlSrfRefs(IEnumerable<ObjRef> srfRefs)
        {
            List<ObjRef> faultySrfs = new List<ObjRef>();
            foreach (var srfRef in srfRefs)
            {
                bool isAccepted = CmdDefinePart.objRefFitsToPlate(srfRef);
                if (!isAccepted) faultySrfs.Add(srfRef);
            }
            return faultySrfs;
        }

        /// <summary>
        /// Shifts every curve in Y by one shared amount, so their relative layout is kept and the
        /// first curve's lowest point near its centroid lands on Y = 0. For example, if that point
        /// is at Y = 120, every curve moves by -120. Curves are moved in place, and an empty
        /// dictionary throws at First().
        /// </summary>
        internal static void alignBottomYPositions(ref Dictionary<Curve, string> curves)
        {
            var curve = curves.First().Key;
            AreaMassProperties amp = AreaMassProperties.Compute(curve, 0.1);
            // AreaMassProperties.Compute returns null for curves it can't measure, such as open
            // ones, so the bounding box centre is used instead.
            Point3d centroid = amp == null ? curve.GetBoundingBox(true).Center : amp.Centroid;
            // The closest point to a far point straight below the centroid is, in effect, the
            // curve's bottom point under that X.
            curve.ClosestPoint(new Point3d(centroid.X, -999999, 0), out double t);
            var yValue = curve.PointAt(t).Y;

            foreach (var crv in curves) crv.Key.Translate(new Vector3d(0, -yValue, 0));
        }

        /// <summary>
        /// Finds curves carrying a nestedPartID or nestedPOZ user string, which are the curves that
        /// earlier placement runs tag. It returns at once when there are none. Otherwise the user
        /// chooses: Yes deletes them, and No highlights them and throws, which stops the caller.
        /// </summary>
        internal static void controlExistingUnrolls(RhinoDoc doc)
        {
            var rhObjs = doc.Objects.FindByObjectType(ObjectType.Curve).Where(r => r.Attributes.GetUserString("nestedPartID") != null | r.Attributes.GetUserString("nestedPOZ") != null).ToList();
            if (rhObjs.Count == 0) return;

            DialogResult wantsUnrollDelete = MessageBox.Show("THERE ARE UNROLLED PART CURVE(S) IN THE DOCUMENT! DO YOU WANT TO DELETE THEM AND UNROLL NEW PARTS?",
                "TalnoLor",
                MessageBoxButtons.YesNo);

            if (wantsUnrollDelete == DialogResult.Yes)
            {
                DeleteUnrollsAndCategoryObjs(doc, rhObjs);
            }
            else HighlightExistingUnrollCurves(doc, rhObjs);
        }

        /// <summary>
        /// Selects every given curve, zooms the active viewport to the union of their boxes and
        /// then throws, leaving the selection in place for the user to inspect.
        /// </summary>
        private static void HighlightExistingUnrollCurves(RhinoDoc doc, List<RhinoObject> unrollCrvObjs)
        {
            doc.Objects.UnselectAll();

            var totalBBox = BoundingBox.Empty;
            foreach (var unrollCrvObj in unrollCrvObjs)
            {
                totalBBox.Union(unrollCrvObj.Geometry.GetBoundingBox(true));
                doc.Objects.Select(unrollCrvObj.Id, true, true);
            }
            doc.Views.Redraw();
            doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(totalBBox);
            // This plain exception is how a "No" answer aborts the calling unroll run, so callers
            // must let it pass or catch it.
            throw new Exception();
        }

        /// <summary>
        /// Removes the category rectangles and texts, found by their marker user strings set to
        /// "true", and then the given unrolled curves. The deletes are quiet, and ignoreModes lets
        /// locked or hidden objects be removed too.
        /// </summary>
        private static void DeleteUnrollsAndCategoryObjs(RhinoDoc doc, List<RhinoObject> unrollCrvObjs)
        {
            string rectFindStr = "NSUnrollCategoryRectangle";
            string textFindStr = "NSUnrollCategoryText";
            
            var oldRectangles = doc.Objects.FindByUserString(rectFindStr, "true", false);
            var oldTexts = doc.Objects.FindByUserString(textFindStr, "true", false);
            foreach (RhinoObject rectObj in oldRectangles) doc.Objects.Delete(rectObj, true, true);
            foreach (RhinoObject textObj in oldTexts) doc.Objects.Delete(textObj, true, true);
            

            foreach (RhinoObject rhObj in unrollCrvObjs) doc.Objects.Delete(rhObj, true, true);
        }



        /// <summary>
        /// The order matters. Extensions come first so frame markers are cut from the extended
        /// surface, and unrolling needs both the final surface and all markers. Rotation needs the
        /// unrolled outline, and placement comes last. On return, xSpace holds the next free X
        /// position.
        /// </summary>
        internal static void nestFBs(List<csFB2Ddata> fb2Ddata, ref double xSpace)
        {

            addExtensionsToFBs(ref fb2Ddata);
            appendFrameMarkersToFBSrfs(ref fb2Ddata);
            getFBUnrolls(ref fb2Ddata);
            alignToYAx(ref fb2Ddata);
            placeWithSpacings(fb2Ddata, ref xSpace);

        }



        /// <summary>
        /// For each nonzero start or end extension, finds the surface edge at that end, extends the
        /// surface by the amount and records a copy of the edge as a marker labelled, for example,
        /// "Ext.+50". Errors from ExtendSurface are swallowed, leaving that side's surface and
        /// markers unchanged. GetEdge runs outside the try, so its exceptions reach the caller.
        /// </summary>
        internal static void addExtensionsToFBs(ref List<csFB2Ddata> fb2Ddata)
        {
            foreach (var fbData in fb2Ddata)
            {
                //FB start extension
                if (fbData.StartExtension != 0)
                {
                    var edgeCrv = GetEdge(fbData.SrfBrep, fbData.PosFilteredSweepCrv, fbData.Axis, "Start");
                    try
                    {
                        fbData.SrfBrep = csExtensionHandler.ExtendSurface(fbData.SrfBrep, edgeCrv, fbData.StartExtension);
                        // The edge comes from the surface before extension, so the marker shows
                        // where the original surface ended.
                        var marker = edgeCrv.DuplicateCurve();
                        marker.SetUserString("nestedPOZ", $"Ext.+{fbData.StartExtension}");
                        fbData.markerCrvs.Add(marker);
                    }
                    catch { }
                }



                //FB end extension
                if (fbData.EndExtension != 0)
                {
                    // The end side is searched on the surface that may already have been extended
                    // at its start.
                    var edgeCrv = GetEdge(fbData.SrfBrep, fbData.PosFilteredSweepCrv, fbData.Axis, "End");
                    try
                    {
                        fbData.SrfBrep = csExtensionHandler.ExtendSurface(fbData.SrfBrep, edgeCrv, fbData.EndExtension);
                        var marker = edgeCrv.DuplicateCurve();
                        marker.SetUserString("nestedPOZ", $"Ext.+{fbData.EndExtension}");
                        fbData.markerCrvs.Add(marker);
                    }
                    catch { }
                }
            }
        }


        /// <summary>
        /// Picks the end edge on one side. A far point along the named axis (-999999 for "Start",
        /// +999999 otherwise) selects the nearer end of the sweep curve. Among the straight edges,
        /// the two shortest are kept and the one closer to that end is returned. For example, with
        /// axis "X" and "Start", a sweep running from x=0 to x=5000 gives the end at x=0. Any axis
        /// other than "X" or "Y" is treated as Z.
        /// </summary>
        private static Curve GetEdge(Brep srfBrep, Curve posFilteredSweepCrv, string axis, string side)
        {
            var srfEdges = srfBrep.DuplicateEdgeCurves();
            // Edges that are arcs within 0.1 are never candidates; if no straight edges remain,
            // pairedList[0] throws.
            srfEdges = srfEdges.Where(r => !r.IsArc(0.1)).ToArray();

            var bBox = srfBrep.GetBoundingBox(true);
            // Despite the name, this is the box centre, not its bottom.
            var bBoxBottomCenter = bBox.Center;
            Point3d sidePlanePt;
            if (axis == "X")
            {
                sidePlanePt = side == "Start" ?
                            new Point3d(-999999, bBoxBottomCenter.Y, bBoxBottomCenter.Z) : new Point3d(999999, bBoxBottomCenter.Y, bBoxBottomCenter.Z);
            }
            else if (axis == "Y")
            {
                sidePlanePt = side == "Start" ?
                            new Point3d(bBoxBottomCenter.X, -999999, bBoxBottomCenter.Z) : new Point3d(bBoxBottomCenter.X, 999999, bBoxBottomCenter.Z);
            }
            else
            {
                sidePlanePt = side == "Start" ?
                            new Point3d(bBoxBottomCenter.X, bBoxBottomCenter.Y, -999999) : new Point3d(bBoxBottomCenter.X, bBoxBottomCenter.Y, 999999);
            }
            var endPt = posFilteredSweepCrv.PointAtStart.DistanceTo(sidePlanePt) < posFilteredSweepCrv.PointAtEnd.DistanceTo(sidePlanePt) ? posFilteredSweepCrv.PointAtStart : posFilteredSweepCrv.PointAtEnd;

            var pairedList = new List<(Curve, double)>();
            foreach (var edge in srfEdges)
            {
                edge.ClosestPoint(endPt, out double t);
                var endDist = edge.PointAt(t).DistanceTo(endPt);
                pairedList.Add((edge, endDist));
            }
            // Keeps the two shortest edges, then orders them by distance to the chosen end point.
            pairedList = pairedList.OrderBy(r => r.Item1.GetLength()).Take(2).OrderBy(r => r.Item2).Take(2).ToList();

            return pairedList[0].Item1;
        }


        /// <summary>
        /// Moves each unrolled outline so its bounding box minimum sits at (xSpace, 0, 0), adds it
        /// and its markers to the document as one group, then advances xSpace to the outline's
        /// right edge plus the configured spacing. Example: xSpace 0, box minimum (-30, 12), width
        /// 400 and spacing 100 give a move of (30, -12), a span of X 0..400 and a next xSpace of
        /// 500. Parts without an outline are skipped and don't advance the cursor.
        /// </summary>
        private static void placeWithSpacings(List<csFB2Ddata> fB2Ddata, ref double xSpace)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (var fb2Ddata in fB2Ddata)
            {
                if (fb2Ddata.unrolledBCrv == null) continue;
                var translateVec = new Point3d(xSpace, 0d, 0d);

                // Point minus point yields the translation vector.
                var trlVec = translateVec - fb2Ddata.unrolledBCrv.GetBoundingBox(true).Min;
                List<Guid> guids = new List<Guid>();

                fb2Ddata.unrolledBCrv.Translate(trlVec);
                guids.Add(addCrvToDoc(fb2Ddata.unrolledBCrv, "bCurve", doc, fb2Ddata));

                foreach (var markerCrv in fb2Ddata.unrolledMarkerCrvs)
                {
                    markerCrv.Translate(trlVec);
                    guids.Add(addCrvToDoc(markerCrv, "mrCurve", doc, fb2Ddata));
                }

                doc.Groups.Add(guids);



                xSpace = Properties.Settings.Default.spaceBetweenUnrolledParts + fb2Ddata.unrolledBCrv.GetBoundingBox(true).Max.X;
            }
        }


        /// <summary>
        /// Adds the curve and copies the part data onto the document object as user strings. Marker
        /// curves keep their own nestedPOZ, such as "FR45" or "Ext.+50". The border curve's POZ is
        /// rebuilt from BlockNo plus "-Stiffener" or "-Profile" (chosen by whether StiffenerID is
        /// set) and the Number. For example, BlockNo "B12", a set StiffenerID and Number 7 give
        /// "B12-Stiffener7". Returns the object id for grouping.
        /// </summary>
        static Guid addCrvToDoc(Rhino.Geometry.Curve crv, string crvType, RhinoDoc doc, csFB2Ddata fbData)
        {
            Guid obj = doc.Objects.AddCurve(crv);
            RhinoObject rhObj = new ObjRef(obj).Object();


            rhObj.Attributes.SetUserString("nestedThickness", fbData.Thickness.ToString(CultureInfo.InvariantCulture));
            rhObj.Attributes.SetUserString("nestedMaterial", fbData.Material);
            rhObj.Attributes.SetUserString("nestedPOZ", crv.GetUserString("nestedPOZ"));
            rhObj.Attributes.SetUserString("nestedNSProfile", fbData.Profile);
            rhObj.Attributes.SetUserString("nestedNSProfileID", fbData.ProfileID);
            rhObj.Attributes.SetUserString("nestedNSStiffenerID", fbData.StiffenerID);
            rhObj.Attributes.SetUserString("nestedProject", Properties.Settings.Default.activeproject);

            if (crvType == "bCurve")
            {
                // When Number's text is empty, the StiffenerID or ProfileID is used as the suffix
                // instead.
                if (!String.IsNullOrEmpty(fbData.Number.ToString()))
                {
                    if (fbData.StiffenerID != null) rhObj.Attributes.SetUserString("nestedPOZ", fbData.BlockNo + "-Stiffener" + fbData.Number.ToString());
                    else rhObj.Attributes.SetUserString("nestedPOZ", fbData.BlockNo + "-Profile" + fbData.Number.ToString());
                }
                else
                {
                    if (fbData.StiffenerID != null) rhObj.Attributes.SetUserString("nestedPOZ", fbData.BlockNo + "-Stiffener" + fbData.StiffenerID);
                    else rhObj.Attributes.SetUserString("nestedPOZ", fbData.BlockNo + "-Profile" + fbData.ProfileID);
                }
            }

            Color objCol = getObjectColor(crvType);
            rhObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            rhObj.Attributes.ObjectColor = objCol;
            rhObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            rhObj.Attributes.PlotColor = objCol;
            // Display colour, plot colour and layer all follow the curve type.
            rhObj.Attributes.LayerIndex = csLayerHandler.getUnrollLayerIndex(crvType);


            // Attribute edits on the object only take effect in the document after CommitChanges.
            var col = rhObj.CommitChanges();
            return obj;
        }


        /// <summary>
        /// Maps curve types to colours: cyan for markers, green for borders, yellow for "ctCurve"
        /// and red for any other type.
        /// </summary>
        internal static Color getObjectColor(string crvType)
        {
            switch (crvType)
            {
                case "mrCurve": return Color.FromArgb(0, 255, 255);
                case "bCurve": return Color.FromArgb(0, 255, 0);
                case "ctCurve": return Color.FromArgb(255, 255, 0);
                default: return Color.Red;
            }
        }

        /// <summary>
        /// When the placeWithMinX setting is on, this picks, for each outline, the rotation about
        /// the box centre in 5° steps from 5° to 180° that gives the smallest X width. Markers get
        /// the same rotation so they stay in register. The 180° step has the same width as the
        /// original orientation, so that orientation is effectively included. Example: a 1000 × 50
        /// strip along X measures 1000 at 180° and 50 at 90°, so it ends up standing along Y.
        /// </summary>
        private static void alignToYAx(ref List<csFB2Ddata> fB2Ddata)
        {
            if (!Properties.Settings.Default.placeWithMinX) return;
            
            foreach (var fb2Ddata in fB2Ddata)
            {
                if (fb2Ddata.unrolledBCrv == null) continue;

                var bBox = fb2Ddata.unrolledBCrv.GetBoundingBox(true);
                Point3d centroid = bBox.Center;

                var xValuePairedAngleDict = new Dictionary<double, (Curve, Curve[])>();
                for (int i = 5; i <= 180; i += 5)
                {
                    var dupCrv = fb2Ddata.unrolledBCrv.DuplicateCurve();
                    var dupMarkerCrvs = fb2Ddata.unrolledMarkerCrvs.Select(r => r.DuplicateCurve()).ToArray();

                    dupCrv.Rotate(Math.PI * i / 180, Vector3d.ZAxis, centroid);
                    foreach (var markerCrv in dupMarkerCrvs) markerCrv.Rotate(Math.PI * i / 180, Vector3d.ZAxis, centroid);
                    var tempBBox = dupCrv.GetBoundingBox(true);
                    // Widths act as keys, so when two angles give the same width the smaller angle
                    // is kept.
                    if (!xValuePairedAngleDict.ContainsKey(tempBBox.Max.X - tempBBox.Min.X)) xValuePairedAngleDict.Add(tempBBox.Max.X - tempBBox.Min.X, (dupCrv, dupMarkerCrvs));
                }
                // The first angle is always stored, so the dictionary is never empty here.
                var chosenItem = xValuePairedAngleDict.OrderBy(r => r.Key).FirstOrDefault().Value;
                fb2Ddata.unrolledBCrv = chosenItem.Item1;
                fb2Ddata.unrolledMarkerCrvs = chosenItem.Item2;
            }

            
        }

        /// <summary>
        /// Numbers the markers 1..n in NSTempID, passes them with their serialized geometry and
        /// user strings to the unroller, then copies each source nestedPOZ onto the unrolled marker
        /// whose TableID equals its NSTempID. If any lookup fails or the unroll returned null
        /// arrays, the catch marks the document object with the matching StiffenerID in red with a
        /// failure name.
        /// </summary>
        internal static void getFBUnrolls(ref List<csFB2Ddata> fB2Ddata, string type = "Unknown")
        {
            foreach (var data in fB2Ddata)
            {
                for (int i = 1; i <= data.markerCrvs.Count; i++)
                {
                    // NSTempID is rewritten on each call so it always matches the marker's list
                    // position plus one, which is the RecID the unroller receives.
                    data.markerCrvs[i - 1].SetUserString("NSTempID", i.ToString());
                }

                var unrolled = getUnrolledBCurve(data.SrfBrep, data.markerCrvs.Select(r => new csMarker()
                {
                    MarkerData = csMethods.serializeCurve(r),
                    RecID = Convert.ToInt32(r.GetUserString("NSTempID")),
                    markingPartID = r.GetUserString("nestedPOZ"),
                    userStrings = getUserStringDictionary(r)
                }).ToList(), type);

                data.unrolledBCrv = unrolled.Item1;
                data.unrolledMarkerCrvs = unrolled.Item2;


                try
                {
                    for (int i = 0; i < data.markerCrvs.Count; i++)
                    {
                        // First throws when no unrolled marker has the TableID, or when
                        // unrolledMarkerCrvs is null, which sends control to the catch below.
                        var unrolledMarkerCrv = data.unrolledMarkerCrvs.First(r => r.GetUserString("TableID") == data.markerCrvs[i].GetUserString("NSTempID"));
                        unrolledMarkerCrv.SetUserString("nestedPOZ", data.markerCrvs[i].GetUserString("nestedPOZ"));
                    }
                }
                catch
                {
                    if (data.unrolledMarkerCrvs == null)
                    {
                        var rhObj = RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", data.StiffenerID, true).FirstOrDefault();
                        if (rhObj != null)
                        {
                            rhObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                            rhObj.Attributes.ObjectColor = Color.Red;
                            rhObj.Attributes.Name = "FAILED TO UNROLL MARKER CURVES!";
                            rhObj.CommitChanges();
                        }
                        // An empty array replaces null so later rotation and placement can loop
                        // over the markers.
                        data.unrolledMarkerCrvs = new Curve[] { };
                    }
                    if (data.unrolledBCrv == null)
                    {
                        var rhObj = RhinoDoc.ActiveDoc.Objects.FindByUserString("StiffenerID", data.StiffenerID, true).FirstOrDefault();
                        if (rhObj != null)
                        {
                            rhObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                            rhObj.Attributes.ObjectColor = Color.Red;
                            rhObj.Attributes.Name = "FAILED TO UNROLL!";
                            rhObj.CommitChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every user string of the curve into a dictionary; keys from the collection are
        /// distinct, so Add does not collide.
        /// </summary>
        internal static Dictionary<string, string> getUserStringDictionary(Curve r)
        {
            var dict = new Dictionary<string, string>();
            foreach (var userStr in r.GetUserStrings().AllKeys)
                dict.Add(userStr, r.GetUserString(userStr));
            return dict;
        }

        /// <summary>
        /// Reads the cached frame positions and, for each surface, keeps the frames whose X lies
        /// between the surface points closest to far points on the -X and +X axis. For example, a
        /// surface spanning X 1200..3400 with frames at 1000, 1600, 2200, 3000 and 3600 is cut at
        /// 1600, 2200 and 3000. Each cut curve becomes a marker labelled "FR" plus the frame
        /// number.
        /// </summary>
        private static void appendFrameMarkersToFBSrfs(ref List<csFB2Ddata> fB2Ddata)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var frameMarkers = csFramePositionHandler.ParseCache();

            foreach (var fbData in fB2Ddata)
            {
                Brep srf = fbData.SrfBrep;
                var xMinPt = srf.ClosestPoint(new Point3d(-999999, 0, 0));
                var xMaxPt = srf.ClosestPoint(new Point3d(999999, 0, 0));

                var possibleFrames = frameMarkers.Where(r => r.Position >= xMinPt.X & r.Position <= xMaxPt.X).ToList();

                foreach (var possibleFrame in possibleFrames)
                {
                    // The cutting plane is x = Position, with its normal along X; a miss returns
                    // null curves and the frame is skipped.
                    Intersection.BrepPlane(srf, new Plane(new Point3d(possibleFrame.Position, 0, 0), Vector3d.XAxis), 0.1, out var intCrvs, out var intPts);
                    if (intCrvs == null) continue;
                    foreach (var intCrv in intCrvs)
                    {

                        var addedObjRefGuid = doc.Objects.AddCurve(intCrv);
                        var addedObjRef = new ObjRef(addedObjRefGuid).Object();
                        // With the AddDirToFrameMarkersOfStiffeners setting on, SetMarkersDB.yon
                        // receives the temporary document object and a direction toward midship;
                        // otherwise the raw cut curve is used.
                        Curve addedCrv = Properties.Settings.Default.AddDirToFrameMarkersOfStiffeners ? SetMarkersDB.yon(addedObjRef, fbData.SrfBrep, null, null, false, csEnum.Throw.Unset, getDirToMidship(intCrv)) : intCrv;

                        addedCrv.SetUserString("nestedPOZ", $"FR{possibleFrame.NumberV2.ToStr()}");
                        fbData.markerCrvs.Add(addedCrv);

                        // The curve was added only to have a document object for yon, so it is
                        // removed at once.
                        doc.Objects.Delete(addedObjRef, true, true);

                    }
                }
            }
        }

        /// <summary>
        /// Returns the unit vector from the curve's middle point, by length, to the point (mastori
        /// setting, 0.5, 5000). Example: a midpoint of (2000, 800, 300) and mastori 5000 give
        /// (3000, -799.5, 4700) before unitizing.
        /// </summary>
        private static Vector3d getDirToMidship(Curve intCrv)
        {
            var xGetStartPt = intCrv.PointAtNormalizedLength(.5);
            var midShipLoc = Properties.Settings.Default.mastori;
            Vector3d sidePt = new Point3d(midShipLoc, .5, 5000) - xGetStartPt;
            sidePt.Unitize();
            return sidePt;
        }


        /// <summary>
        /// Tries unroll, then squish, then smash. Each attempt must pass validation and return one
        /// reference curve per input marker. If smash also fails, the first unroll comes back only
        /// if it had passed UnrollIsValid, for example with 5 markers in and 4 out; otherwise
        /// (null, null) is returned. The outline is the longest DupBorder curve of the first result
        /// brep.
        /// </summary>
        internal static (Curve, Curve[]) getUnrolledBCurve(Brep brep, List<csMarker> markers, string type = "Unknown")
        {
            bool hasFailed = false;

            var unRolled = GetPartToNestForm.MakeUnroll(brep, markers, type);
            Brep[] unrolledBreps = unRolled.Item1;
            Curve[] refCurves = unRolled.Item2;

            // Multi-face sources unroll into several pieces, which are merged into one brep with
            // their split markers rejoined.
            if (brep.Faces.Count > 1)
            {
                (unrolledBreps, refCurves) = MergeResultsForPolySurfaceOriginated(unrolledBreps, refCurves);
            }

            // Deep copies, taken after merging, so the first unroll can be restored when both
            // later attempts fail.
            var backupBreps = unrolledBreps.Select(r => r.DuplicateBrep()).ToArray();
            var backupCurves = refCurves.ToArray();
            bool isValidUnroll = false;
            
            if (unrolledBreps.Count() == 0) hasFailed = true;
            else
            {
                var retVal = GetPartToNestForm.UnrollIsValid(brep, unrolledBreps.Select(r => r.DuplicateBrep()).ToArray());

                if (retVal.Item1 == false) hasFailed = true;

                else if (!(refCurves.Count() == markers.Count))
                {
                    csLogger.log("UNROLLED MARKER NUMBER DOESN'T MATCH!");
                    hasFailed = true;
                }
                // Records geometric validity on its own, so a result that failed only the marker
                // count can still serve as the fallback.
                if (retVal.Item1 == true) isValidUnroll = true;
            }
                

            bool isFailedSquish = false;
            if (hasFailed)
            {
                csLogger.log("Unroll failed, trying with Squish configuration..");
                //Try squish

                var squish = GetPartToNestForm.MakeSquish(brep, markers,
                    type);
                unrolledBreps = squish.Item1;
                refCurves = squish.Item2;
                // Squish is checked on emptiness, validity and marker count; any failure moves on
                // to smash.
                if (unrolledBreps.Count() == 0) isFailedSquish = true;



                if (!GetPartToNestForm.UnrollIsValidSquish(brep, unrolledBreps)) isFailedSquish = true;

                if (!(refCurves.Count() == markers.Count)) isFailedSquish = true;

            }

            if (isFailedSquish)
            {
                csLogger.log("Squish failed, trying with Smash configuration..");
                var smash = GetPartToNestForm.MakeSmash(brep, markers,
                    type);
                unrolledBreps = smash.Item1;
                refCurves = smash.Item2;

                if (unrolledBreps.Count() == 0)
                {
                    unrolledBreps = isValidUnroll ? backupBreps : null;
                    refCurves = isValidUnroll ? backupCurves : null;
                }
                if (unrolledBreps != null && !GetPartToNestForm.UnrollIsValidSquish(brep, unrolledBreps))
                {
                    unrolledBreps = isValidUnroll ? backupBreps : null;
                    refCurves = isValidUnroll ? backupCurves : null;
                }
                if (refCurves != null && !(refCurves.Count() == markers.Count))
                {
                    unrolledBreps = isValidUnroll ? backupBreps : null;
                    refCurves = isValidUnroll ? backupCurves : null;
                }
                
                
            }
            // Only a full smash failure, with no valid unroll to fall back on, reaches this
            // branch.
            if (unrolledBreps == null) return (null, null);
            else if (!hasFailed && !isFailedSquish && isValidUnroll)
            {
                // The unroll fully passed, so its backup copy supplies the outline.
                var borderBrep = backupBreps[0].DuplicateBrep();
                var borderCrv = GetBorderCurve(borderBrep);
                return (borderCrv, refCurves);
            }
            // Otherwise this is the squish or smash result, or the restored unroll.
            var firstBrep = unrolledBreps[0].DuplicateBrep();
            var firstBorderCrv = GetBorderCurve(firstBrep);
            return (firstBorderCrv, refCurves);
        }




        /// <summary>
        /// Merges unrolled face pieces into one simplified brep and rejoins each marker's pieces by
        /// TableID through the Join command; for example, pieces tagged "3" on two faces become
        /// joined curves tagged "3". Direction labels pass through unchanged. The result is sorted
        /// by numeric TableID, where a missing TableID counts as 0. Any exception, such as a
        /// non-numeric TableID, returns the inputs unchanged.
        /// </summary>
        internal static (Brep[], Curve[]) MergeResultsForPolySurfaceOriginated(Brep[] breps, Curve[] uCurves)
        {
            try
            {
                if (breps.Count() == 0) return (breps, uCurves);

                var mergedBrep = Brep.MergeBreps(breps, 0.1);
                // Tries the separate pieces first and falls back to simplifying the merged brep.
                var simpleBrep = csPartHandler.SimplifyPolySurface(breps) ?? csPartHandler.SimplifyPolySurface(mergedBrep);

                var allBrepEdges = new List<Curve>();
                foreach (var brp in breps) allBrepEdges.AddRange(brp.DuplicateEdgeCurves());

                var mCrvs = new List<Curve>();

                var tempMarkers = uCurves.Where(r => !new string[] { "Aft", "Fwd", "Ps", "Stb", "Up", "Down" }.Contains(r.GetUserString("NSMarkerText"))).ToList();

                var availableTableIDs = tempMarkers.Select(r => r.GetUserString("TableID")).Distinct().ToList();

                foreach (var tableId in availableTableIDs)
                {
                    var tableCrvs = tempMarkers.Where(r => r.GetUserString("TableID") == tableId);
                    List<Curve> joinedCurves = csUnrollHandler.UseJoinCmd(tableCrvs);

                    // Join creates new curves without the source user strings, so TableID is set
                    // again.
                    foreach (var joinedCurve in joinedCurves)
                        joinedCurve.SetUserString("TableID", tableId);

                    mCrvs.AddRange(joinedCurves);
                }
                mCrvs.AddRange(uCurves.Except(tempMarkers));

                mCrvs = mCrvs.OrderBy(r => Convert.ToInt32(r.GetUserString("TableID"))).ToList();

                return (new Brep[] { simpleBrep }, mCrvs.ToArray());

            }
            catch
            {
                return (breps, uCurves);

            }
        }

        /// <summary>
        /// Adds the curves to the document, selects only them and runs the scripted Join. It
        /// collects the curves created by the command from the runtime serial numbers it handed
        /// out, then deletes both the temporary inputs and the created objects. If nothing was
        /// created, the inputs come back as a list.
        /// </summary>
        internal static List<Curve> UseJoinCmd(IEnumerable<Curve> inputCrvs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Clearing the selection first keeps other document objects out of the command.
            doc.Objects.UnselectAll();
            List<Guid> crvGuids = new List<Guid>();
            foreach (Curve crv in inputCrvs) crvGuids.Add(doc.Objects.AddCurve(crv));
            foreach (Guid crvGuid in crvGuids) doc.Objects.Select(crvGuid, true, true);
            doc.Views.Redraw();

            // The inputs are added before this read, so only objects made by the command fall in
            // [sn1, sn2).
            uint sn1 = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_-Join _enter", false);

            uint sn2 = RhinoObject.NextRuntimeSerialNumber;
            List<RhinoObject> newObjects = new List<RhinoObject>();
            for (uint sn = sn1; sn < sn2; sn++)
            {
                RhinoObject rhobj = doc.Objects.Find(sn);
                if (rhobj != null) newObjects.Add(rhobj);
            }
            List<Curve> enumeratedCurves = new List<Curve>();
            foreach (var obj in newObjects) if (obj.Geometry is Curve) enumeratedCurves.Add(obj.Geometry as Curve);

            foreach (Guid crvGuid in crvGuids)
            {
                try { doc.Objects.Delete(new ObjRef(crvGuid), true, true); }
                catch { }
            }
            foreach (RhinoObject obj in newObjects)
            {
                try { doc.Objects.Delete(obj, true, true); }
                catch { }
            }
            
            if (enumeratedCurves.Count == 0) return inputCrvs.ToList();
            return enumeratedCurves;

        }

        /// <summary>
        /// Runs the same temporary-object pattern with DupBorder on a brep and returns null when no
        /// border curves were produced; GetCutouts relies on that null to reach its fallbacks.
        /// </summary>
        internal static List<Curve> UseDupBorderCmd(Brep inputBrep)
        {

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            List<Guid> crvGuids = new List<Guid>();
            crvGuids.Add(doc.Objects.AddBrep(inputBrep));
            foreach (Guid crvGuid in crvGuids) doc.Objects.Select(crvGuid, true, true);
            doc.Views.Redraw();

            uint sn1 = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_-DupBorder _enter", false);

            uint sn2 = RhinoObject.NextRuntimeSerialNumber;
            List<RhinoObject> newObjects = new List<RhinoObject>();
            for (uint sn = sn1; sn < sn2; sn++)
            {
                RhinoObject rhobj = doc.Objects.Find(sn);
                if (rhobj != null) newObjects.Add(rhobj);
            }
            List<Curve> enumeratedCurves = new List<Curve>();
            foreach (var obj in newObjects) if (obj.Geometry is Curve) enumeratedCurves.Add(obj.Geometry as Curve);

            foreach (Guid crvGuid in crvGuids)
            {
                try { doc.Objects.Delete(new ObjRef(crvGuid), true, true); }
                catch { }
            }
            foreach (RhinoObject obj in newObjects)
            {
                try { doc.Objects.Delete(obj, true, true); }
                catch { }
            }

            if (enumeratedCurves.Count == 0) return null;
            return enumeratedCurves;
        }

        /// <summary>
        /// Returns the longest border curve from DupBorder, which is the outer boundary when the
        /// brep also has holes; First throws if the command produced no curves.
        /// </summary>
        internal static Curve GetBorderCurve(Brep brep)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            List<Guid> crvGuids = new List<Guid>();
            crvGuids.Add(doc.Objects.AddBrep(brep));
            foreach (Guid crvGuid in crvGuids) doc.Objects.Select(crvGuid, true, true);
            doc.Views.Redraw();

            uint sn1 = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_-DupBorder _enter", false);

            uint sn2 = RhinoObject.NextRuntimeSerialNumber;
            List<RhinoObject> newObjects = new List<RhinoObject>();
            for (uint sn = sn1; sn < sn2; sn++)
            {
                RhinoObject rhobj = doc.Objects.Find(sn);
                if (rhobj != null) newObjects.Add(rhobj);
            }
            List<Curve> enumeratedCurves = new List<Curve>();
            foreach (var obj in newObjects) if (obj.Geometry is Curve) enumeratedCurves.Add(obj.Geometry as Curve);

            foreach (Guid crvGuid in crvGuids)
            {
                try { doc.Objects.Delete(new ObjRef(crvGuid), true, true); }
                catch { }
            }
            foreach (RhinoObject obj in newObjects)
            {
                try { doc.Objects.Delete(obj, true, true); }
                catch { }
            }
            return enumeratedCurves.OrderByDescending(r => r.GetLength()).First();
       
        }

        /// <summary>
        /// Mesh variant of the DupBorder pattern that returns every border curve, possibly none.
        /// </summary>
        internal static List<Curve> GetBorderCurves(Mesh mesh)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            List<Guid> crvGuids = new List<Guid>();
            crvGuids.Add(doc.Objects.AddMesh(mesh));
            foreach (Guid crvGuid in crvGuids) doc.Objects.Select(crvGuid, true, true);
            doc.Views.Redraw();

            uint sn1 = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_-DupBorder _enter", false);

            uint sn2 = RhinoObject.NextRuntimeSerialNumber;
            List<RhinoObject> newObjects = new List<RhinoObject>();
            for (uint sn = sn1; sn < sn2; sn++)
            {
                RhinoObject rhobj = doc.Objects.Find(sn);
                if (rhobj != null) newObjects.Add(rhobj);
            }
            List<Curve> enumeratedCurves = new List<Curve>();
            foreach (var obj in newObjects) if (obj.Geometry is Curve) enumeratedCurves.Add(obj.Geometry as Curve);

            foreach (Guid crvGuid in crvGuids)
            {
                try { doc.Objects.Delete(new ObjRef(crvGuid), true, true); }
                catch { }
            }
            foreach (RhinoObject obj in newObjects)
            {
                try { doc.Objects.Delete(obj, true, true); }
                catch { }
            }
            return enumeratedCurves;
        }

        /// <summary>
        /// Returns the closed borders except the longest, that is the holes. For example, loops of
        /// length 4000, 300 and 250 give the 300 and 250 loops. When DupBorder yields null, Where
        /// throws and the individually closed edge curves are returned unsorted. If that also
        /// throws, the naked edges are joined into loops and the longest is dropped as before.
        /// </summary>
        internal static List<Curve> GetCutouts(Brep srf)
        {
            try
            {
                var borders = UseDupBorderCmd(srf);
                return borders.Where(r => r.IsClosed).OrderByDescending(r => r.GetLength()).Skip(1).ToList();
            }
            catch
            {
                try
                {
                    var borderCrvs = srf.DuplicateEdgeCurves().Where(r => r.IsClosed).ToList();
                    return borderCrvs;
                }
                catch
                {
                    var borderCrvs = srf.DuplicateNakedEdgeCurves(true, true).ToList();
                    return borderCrvs.Where(r => r.IsClosed).OrderByDescending(r => r.GetLength()).Skip(1).ToList();
                }
            }
        }

        /// <summary>
        /// Returns the middle half of each edge, cut at 25% and 75% of its length; for example, a
        /// 1000-long edge gives its 250..750 segment. The caller's list is copied and the edges are
        /// not changed.
        /// </summary>
        internal static List<Curve> GetPartEdgeMidIntervals(List<Curve> partSrfEdges)
        {
            var crvPool = new List<Curve>();
            var edges = new List<Curve>(partSrfEdges);
            for (var i = 0; i < edges.Count; i++)
            {
                
                var lineStartNormalizedPoint = edges[i].PointAtNormalizedLength(0.25);
                var lineEndNormalizedPoint = edges[i].PointAtNormalizedLength(0.75);

                // The points at given fractions of length are turned into curve parameters, since
                // Split takes parameters.
                edges[i].ClosestPoint(lineStartNormalizedPoint, out var startParam);
                edges[i].ClosestPoint(lineEndNormalizedPoint, out var endParam);

                Curve[] lineSplit = edges[i].Split(new[] { startParam, endParam });

                // With two split points, index 1 is the piece between them.
                crvPool.Add(lineSplit[1]);
            }

            return crvPool;
        }
    }
}
