/*
 * Projects marked edge curves from other parts onto one chosen part and stores them as that part's
 * projected markers. The user picks the target part, then the source parts, then the edge curves,
 * in that order. Source part origins are added to the document while the curves are projected, and
 * a finally block removes them again. Each projected curve may get a throw-direction arrow, and it
 * is tagged with its source part ID and with whether it lies on the far side of the plate. Curves
 * that fail to project are marked with red text dots.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;
using TalnoLor.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.View.Commands
{
    public class CmdAddProjectedMarker : Command
    {
        public CmdAddProjectedMarker()
        {
            Instance = this;
        }

        public static CmdAddProjectedMarker Instance
        {
            get; private set;
        }

        public override string EnglishName
        {
            get { return "nsAddProjectedMarker"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Any exception thrown while picking the target or source parts propagates before the
            // try block, when no origins have been added yet.
            var (toMarkPart, toMarkObjRef) = GetToMarkPart();
            var projectFromPartData = GetPartsToProjectFrom(doc, toMarkObjRef);

            List<Guid> objectIds = new List<Guid>();

            try
            {
                foreach (var data in projectFromPartData)
                {
                    (var objRef, var part) = (data.Item1, data.Item2);
                    // The returned object IDs are collected so the finally block can remove every
                    // origin added here.
                    objectIds.AddRange(CmdAddExtension.AddPartOriginsToDoc(part, doc, objRef));
                }

                var toProjectCrvObjs = GetToProjectCurves(doc);

                var crvs = BuildMarkerCrvs(toProjectCrvObjs, toMarkPart, doc);

                // The target part's unroll data is deleted before the new markers are stored for
                // it.
                repoPart.DeleteUnrollData(new ObjRef[] { toMarkObjRef });
                repoMarker.AddProjectedMarkersToPart(crvs, toMarkPart.partId, toMarkPart.partType);
            }
            finally
            {
                // Runs also when the curve selection throws, so the added origins are removed and
                // the source parts are shown again.
                foreach (var data in projectFromPartData)
                {
                    (var objRef, var part) = (data.Item1, data.Item2);
                    CmdAddExtension.CleanOriginsAndShowPart(objRef, objectIds, doc);
                }
            }

            csLogger.log("Done.");
            doc.Views.Redraw();
            return Result.Success;
        }

        private List<Curve> BuildMarkerCrvs(List<RhinoObject> toProjectCrvObjs, csPart toMarkPart, RhinoDoc doc)
        {
            List<Curve> crvs = new List<Curve>();
            // When the part has no origin brep, a planar brep is built from its boundary curve
            // with tolerance 0.1, and the first one is used.
            Brep projectToBrep = toMarkPart.originBrep ?? Brep.CreatePlanarBreps(toMarkPart.originBCrv, 0.1)[0];
            List<Point3d> failedProjPoints = new List<Point3d>();

            foreach (RhinoObject rhinoObject in toProjectCrvObjs)
            {
                Curve crv = rhinoObject.Geometry as Curve;
                Point3d midPt = crv.PointAtNormalizedLength(0.5);
                Point3d onPartPt = projectToBrep.ClosestPoint(midPt);
                bool otherSideState = GetOtherSideState(midPt, onPartPt, toMarkPart.thickness, toMarkPart.thrw);

                // The projection direction runs from the curve's midpoint to the nearest point on
                // the target, so each curve is projected straight toward the part.
                Vector3d universeVec = (onPartPt - midPt);

                var intCrvs = Curve.ProjectToBrep(crv, projectToBrep, universeVec, 0.1);
                if (intCrvs.Length == 0)
                {
                    failedProjPoints.Add(midPt);
                    continue;
                }

                Curve intCrv = intCrvs[0];

                // The throw stored on the source curve is turned into a vector for the arrow
                // direction.
                AddDirArrowToCrv(ref intCrv, csEnum.getThrow(rhinoObject.Attributes.GetUserString("NSThrowForProjection")).ToVec(), projectToBrep);

                // The marker carries the source part ID and the other-side flag as user strings on
                // the curve geometry.
                intCrv.SetUserString("NSPartIDForMarker", rhinoObject.Attributes.GetUserString("NSPartIDForProjection"));
                intCrv.SetUserString("NSOnOtherSideForMarker", otherSideState.ToString());
                crvs.Add(intCrv);
            }

            // Failed curves get a red text dot at their midpoint, which stays in the document as a
            // visible marker.
            foreach (var pt in failedProjPoints)
                doc.Objects.AddTextDot("Failed to project", pt, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red });

            return crvs;
        }

        /// <summary>
        /// Shifts the projected point by thickness along the throw vector. With thickness 5 and a
        /// midpoint 6 units from the surface on the throw side, the shifted point is 1 unit away,
        /// so the result is true.
        /// </summary>
        private bool GetOtherSideState(Point3d midPt, Point3d onPartPt, double thickness, csEnum.Throw thrw)
        {
            Point3d otherSidePt = new Point3d(onPartPt);
            otherSidePt.Transform(Transform.Translation(thrw.ToVec() * thickness));

            if (midPt.DistanceTo(onPartPt) > midPt.DistanceTo(otherSidePt))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Exceptions thrown here happen inside the try block, so cleanup still runs; curves
        /// without an "NSPartIDForProjection" user string are dropped.
        /// </summary>
        private List<RhinoObject> GetToProjectCurves(RhinoDoc doc)
        {
            UnselectObjects(doc);

            Result result = RhinoGet.GetMultipleObjects("Select edges to project", false, ObjectType.Curve, out ObjRef[] objRefs);

            if (result != Result.Success || objRefs == null)
                throw new Exception("No curves selected.");

            var objRhinoObjs = objRefs.Select(r => r.Object()).Where(r => !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NSPartIDForProjection"))).ToList();
            if (objRhinoObjs.Count == 0)
            {
                csLogger.showMB("Selected edges must belong to valid TalnoLor parts");
                throw new Exception();
            }

            return objRhinoObjs;
        }

        /// <summary>
        /// Selecting the target part again is refused, and picked breps whose "PartID" does not
        /// resolve to a part are silently left out.
        /// </summary>
        private List<(ObjRef, csPart)> GetPartsToProjectFrom(RhinoDoc doc, ObjRef toMarkObjRef)
        {
            UnselectObjects(doc);

            Result result = RhinoGet.GetMultipleObjects("Select parts to project edges", false, ObjectType.Brep, out ObjRef[] objRefs);

            if (result != Result.Success || objRefs == null)
                throw new Exception("No part selected.");

            if (objRefs.Select(r => r.ObjectId).Contains(toMarkObjRef.ObjectId))
            {
                csLogger.showMB("Same object can not be selected for project edge selection");
                throw new Exception();
            }

            return objRefs.Select(r => (r, repoPart.getObject(r.Object().Attributes.GetUserString("PartID")))).Where(t => t.Item2 != null).ToList();
        }

        private void UnselectObjects(RhinoDoc doc)
        {
            doc.Objects.UnselectAll();
            // Redraw the active view to ensure the deselection is visually updated.
            doc.Views.Redraw();
        }

        /// <summary>
        /// Any exception is swallowed, so the curve then keeps its plain projected shape without an
        /// arrow.
        /// </summary>
        private static void AddDirArrowToCrv(ref Curve intCrv, Vector3d dirVec, Brep partOriginBrep)
        {
            try
            {
                // The arrow length comes from the curve length through SetMarkersDB.setMagnitude,
                // and a probe point is offset that far from the curve midpoint along the throw
                // vector.
                double length = SetMarkersDB.setMagnitude(intCrv.GetLength());
                Point3d translatedPt = intCrv.PointAtNormalizedLength(0.5);
                translatedPt.Transform(Transform.Translation(dirVec * length));
                var res_crv = SetMarkersDB.getThrowResult(translatedPt, intCrv, partOriginBrep, length);

                if (res_crv == null)
                    return;

                // The point on the throw result nearest the curve midpoint, together with a sphere
                // of the arrow length around that midpoint, drives the arrow replacement.
                res_crv.ClosestPoint(intCrv.PointAtNormalizedLength(0.5), out double t);
                Point3d res_pt = res_crv.PointAt(t);

                Point3d sphere_center = intCrv.PointAtNormalizedLength(0.5);
                Sphere sphere = new Sphere(sphere_center, length);

                intCrv = SetMarkersDB.replaceWithThrowArrow(intCrv, sphere, res_pt, intCrv, partOriginBrep, null);
            }
            catch { }
        }

        /// <summary>
        /// Throws unless exactly one brep is picked whose "PartID" user string resolves to a stored
        /// part.
        /// </summary>
        private (csPart, ObjRef) GetToMarkPart()
        {
            Result result = RhinoGet.GetOneObject("Select part to add projected markers to", false, ObjectType.Brep, out ObjRef objRef);

            if (result != Result.Success || objRef == null)
                throw new Exception("No part selected.");

            var toMarkPart = repoPart.getObject(objRef.Object().Attributes.GetUserString("PartID"));

            if (toMarkPart == null)
            {
                csLogger.showMB("Selected part is not a valid TalnoLor part.");
                throw new Exception("Selected part is not a valid TalnoLor part.");
            }

            return (toMarkPart, objRef);
        }
    }
}
