/*
 * Builds frame geometry in the active Rhino document. One helper trims two offset curves and joins
 * them with a fillet arc whose radius is as close as possible to the requested one. The type-2
 * path slices the selected faces at a series of positions and adds one planar brep per position to
 * the document. It also records each new object's id with a simplified center path in a shared
 * list and dictionary. Once every position is handled, those objects are passed to either the
 * define step or the solid-frame step.
 */
using Microsoft.Win32;
using TalnoLor.Logic;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace TalnoLor
{
    public partial class CmdAddFrame : Command
    {
        /// <summary>
        /// Returns a fillet arc between two offset curves, or null when any step throws. It first
        /// finds where the curves meet, or meets them with a tangent connection if they don't. It
        /// then picks one point on each curve near that meeting point, where the fillet should be
        /// built, and keeps the fillet arc whose radius is nearest to radius.
        /// </summary>
        internal static Curve getArcBetweenPartOffsetType4(Curve partAOffsetCrv, Curve partBOffsetCrv, double radius, double tol, Point3d centerPt, Point3d sideCenterA, Point3d sideCenterB)
        {
            try
            {
                partAOffsetCrv = partAOffsetCrv.ToNurbsCurve();
                partBOffsetCrv = partBOffsetCrv.ToNurbsCurve();

                CurveIntersections intersections = Intersection.CurveCurve(
                    partAOffsetCrv,
                    partBOffsetCrv,
                    tol,
                    tol);
                // Where the curves don't cross, ConnectWithTangent extends them and the
                // intersection is recomputed; if it is still empty, intersections[0] below throws
                // and the method returns null.
                if (!intersections.Any())
                {
                    (partAOffsetCrv, partBOffsetCrv) = csFrameHandler.ConnectWithTangent(partAOffsetCrv, partBOffsetCrv);
                    intersections = Intersection.CurveCurve(
                    partAOffsetCrv,
                    partBOffsetCrv,
                    tol,
                    tol);
                }

                // When side centers are given, the caller's centerPt is replaced by the
                // intersection shifted by both curves' offsets from their side centers: moves of
                // (2,0,0) and (0,3,0) shift it by (2,3,0).
                if (sideCenterA != Point3d.Unset)
                {
                    partAOffsetCrv.ClosestPoint(sideCenterA, out double aT);
                    partBOffsetCrv.ClosestPoint(sideCenterB, out double bT);

                    Vector3d partAMove = partAOffsetCrv.PointAt(aT) - sideCenterA;
                    Vector3d partBMove = partBOffsetCrv.PointAt(bT) - sideCenterB;

                    centerPt = new Point3d(intersections[0].PointA);
                    centerPt.Transform(Transform.Translation(partAMove + partBMove));
                }



                // The plane passes through both ends of curve A and the start of curve B; if those
                // are collinear the plane is invalid and other end points are tried.
                Plane frameGenPlane = new Plane(partAOffsetCrv.PointAtStart, partAOffsetCrv.PointAtEnd, partBOffsetCrv.PointAtStart);
                if (!frameGenPlane.IsValid) frameGenPlane = new Plane(partAOffsetCrv.PointAtEnd, partAOffsetCrv.PointAtStart, partBOffsetCrv.PointAtEnd);
                // A circle of twice the radius around the intersection picks one crossing per
                // curve, the one nearest centerPt; radius 10 gives a circle of radius 20.
                Circle cotanCircle = new Circle(frameGenPlane, intersections[0].PointA, 2 * radius);
                var interA = Intersection.CurveCurve(
                    partAOffsetCrv,
                    cotanCircle.ToNurbsCurve(),
                    tol,
                    tol);
                var interB = Intersection.CurveCurve(
                    partBOffsetCrv,
                    cotanCircle.ToNurbsCurve(),
                    tol,
                    tol);

                // First throws when the circle misses a curve, which ends in the null return.
                Point3d intersectionPointA =
                       interA.Select(r => r.PointA).OrderBy(r => r.DistanceTo(centerPt)).First();

                Point3d intersectionPointB =
                    interB.Select(r => r.PointA).OrderBy(r => r.DistanceTo(centerPt)).First();

                // Both picked points are moved onto a concentric circle 5 units larger, so with
                // radius 10 they go radially from 20 to 25 away from the intersection.
                Curve cutCircle = new Circle(frameGenPlane, intersections[0].PointA, 2 * radius + 5).ToNurbsCurve();
                cutCircle.ClosestPoint(intersectionPointA, out double A);
                cutCircle.ClosestPoint(intersectionPointB, out double B);

                intersectionPointA = cutCircle.PointAt(A);
                intersectionPointB = cutCircle.PointAt(B);

                // Arguments after the radius ask for no join, trimmed inputs and arc extension;
                // only arc-shaped results are kept.
                List<Curve> filetCurves = Curve.CreateFilletCurves(
                        partAOffsetCrv,
                        intersectionPointA,
                        partBOffsetCrv,
                        intersectionPointB,
                        radius,
                        false,
                        true,
                        true,
                        tol,
                        RhinoDoc.ActiveDoc.ModelAngleToleranceRadians).Where(r => r.IsArc()).ToList();

                List<(Curve arc, double Radius)> validArcs = new List<(Curve arc, double Radius)>();
                foreach (var arc in filetCurves)
                {
                    // The 0.1 tolerance decides whether a result counts as an arc; its radius is
                    // stored for ranking.
                    if (!arc.TryGetArc(out Arc _arc, 0.1))
                        continue;

                    if (!_arc.IsValid)
                        continue;

                    validArcs.Add((arc, _arc.Radius));
                }

                (Curve arc, double Radius)? closestArc =
                    validArcs.OrderBy(r => Math.Abs(r.Radius - radius)).FirstOrDefault();

                if (!closestArc.HasValue)
                {
                    csLogger.log("FAILED TO GENERATE FRAME");
                }


                // The candidate whose radius deviates least from the requested one is returned.
                Curve cutArc = closestArc.Value.arc;

                return cutArc;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads spacing, dimensions, radii and flags from type2Data and duplicates each selected
        /// face into its own brep. It then processes each frame position in turn and finishes by
        /// defining or solidifying the added objects.
        /// </summary>
        internal static void genType2(
            ObjRef[] girderRefs,
            ObjRef fbRef,
            ObjRef[] upsideRefs,
            ObjRef[] sideRefs,
            ObjRef[] bottomRefs,
            Type2Data type2Data)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // One fixed tolerance of 0.1 is used for all intersection and planar-brep work in this
            // path.
            double tol = 0.1;

            int startPos = type2Data.startPos;
            int frameNum = type2Data.frameNum;
            int frameSpace = type2Data.frameSpace;

            double D = type2Data.D;
            double A = type2Data.A;
            double B = type2Data.B;
            double C = type2Data.C;

            double R1 = type2Data.R1;
            double R2 = type2Data.R2;
            double R3 = type2Data.R3;
            double R4 = type2Data.R4;

            double partThickness = type2Data.partThickness;

            double fillet = type2Data.E;
            bool useOffset = type2Data.addFlatbarToFrames;
            // Sets the class-level frameMaterial, so it holds this call's material for the steps
            // that follow.
            frameMaterial = type2Data.material;

            // Each selected face is cast to BrepFace and duplicated, so later work runs on
            // standalone breps rather than on document objects.
            Brep flatBarBrep = fbRef.Brep();
            Brep[] girderBreps =
                girderRefs.Select(r => r.Surface())
                          .Select(r => (r as BrepFace).DuplicateFace(true))
                          .ToArray();

            Brep[] upsideBreps =
                upsideRefs.Select(r => r.Surface())
                          .Select(r => (r as BrepFace).DuplicateFace(true))
                          .ToArray();

            Brep[] sideBreps =
                sideRefs.Select(r => r.Surface())
                        .Select(r => (r as BrepFace).DuplicateFace(true))
                        .ToArray();

            Brep[] bottomBreps =
                bottomRefs.Select(r => r.Surface())
                          .Select(r => (r as BrepFace).DuplicateFace(true))
                          .ToArray();
            // List of guids - result of this function
            // essential - even if define is not used
            List<Guid> guids = new List<Guid>();
            // Keyed by each added brep's id and holding its center path; filled together with
            // guids for every position.
            var fbRefCrvsToMove = new Dictionary<Guid, Curve>();
            int frameCounter = 0;

            // generate the params for each frame
            for (int i = startPos; i < startPos + frameNum * frameSpace; i += frameSpace)
            {
                // Positions run from startPos in steps of frameSpace, frameNum times: startPos 10,
                // frameNum 3, frameSpace 5 gives 10, 15 and 20.
                processType2Pos(
                    i, tol,
                    ref frameCounter,
                    girderBreps, flatBarBrep, upsideBreps, sideBreps, bottomBreps, ref guids, ref fbRefCrvsToMove,
                    type2Data, doc);
            }

            // The define step gets the single dictionary wrapped in a list.
            if (type2Data.define)
                defineFrames(guids, doc, partThickness, useOffset, new List<Dictionary<Guid, Curve>>() { fbRefCrvsToMove }, tol, type2Data.fbType);
            else
                createSolidFrames(guids, doc, partThickness);
            return;
        }

        /// <summary>
        /// Adds one planar brep for one frame position, from the first path returned by
        /// getType2CurvesAtPos. Any exception is swallowed, so that position simply adds nothing.
        /// </summary>
        private static void processType2Pos(
            int pos,
            double tol,
            ref int frameCounter,
            Brep[] girderBreps, Brep fbBrep,
            Brep[] upsideBreps, Brep[] sideBreps, Brep[] bottomBreps,
            ref List<Guid> guids,
            ref Dictionary<Guid, Curve> fbRefCrvsToMove,
            Type2Data type2Data,
            RhinoDoc doc
            )
        {

            try
            {

                var tuple = getType2CurvesAtPos(pos, tol, ref frameCounter, girderBreps, fbBrep, upsideBreps, sideBreps, bottomBreps, type2Data, doc);
                Curve[] paths = tuple.Item1;
                Curve centerPath = tuple.Item2;
                Curve intersectionPath = paths[0];
                // Simplify returns null when it cannot simplify, so ?? keeps the unsimplified
                // curve.
                intersectionPath = intersectionPath.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? intersectionPath;
                centerPath = centerPath.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? centerPath;

                // Index 0 throws when no planar brep forms, which skips this position.
                Brep intersectionPlane = Brep.CreatePlanarBreps(intersectionPath, tol)[0];
                Surface intersectionSurface = intersectionPlane.Faces[0].DuplicateFace(true).Faces[0].DuplicateFace(true).Faces[0];

                Guid id = doc.Objects.AddBrep(intersectionPlane);
                // The id goes into guids and fbRefCrvsToMove together, so both stay in step.
                guids.Add(id);
                fbRefCrvsToMove.Add(id, centerPath);
            }
            catch (Exception)
            {
            }
        }
    }
}
