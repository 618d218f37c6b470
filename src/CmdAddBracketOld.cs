/*
 * Builds bracket geometry in the active Rhino document from two picked surfaces, choosing one of
 * several construction paths by a type string. createBracketWRTType is the dispatcher: for every
 * type except "BottomSupport" it first derives one offset edge curve per surface with getEdgeCrvs,
 * which falls back to getNotIntersectingEdgeCrvs when the surfaces do not meet. It then routes to
 * the T2 bottom-support path, the bottom-support path, the Parametric/Support path (createBracket
 * and its helpers), or the standard B1–B5 path. Dimensions and list indices live in
 * Settings.Default, which is shared state between the prompts, the edge offsets and later runs.
 * Standard and T2 profiles are drawn in world XY by getBracketCurve and then mapped onto a plane
 * derived from the surfaces.
 */
using Rhino;
using Rhino.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic;
using Rhino.Input.Custom;
using Rhino.Input;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using TalnoLor.Logic.Handlers;
using TalnoLor.Properties;
using System.Globalization;

namespace TalnoLor
{
#pragma warning disable CA1416
    /// <summary>
    /// Holds no per-call geometry state; the instance fields are fixed type lists, and the shared
    /// state is Settings.Default, the document, and the static fields touched on CmdDefinePart and
    /// here.
    /// </summary>
    public class CmdAddBracketOld
#pragma warning restore CA1416
    {
        /// <summary>
        /// Positions matter: the "Type" list option reports an index into this array, and that
        /// index is what gets saved as bracketTypeIndex.
        /// </summary>
        private string[] types = { "Parametric", "Support", "BottomSupport", "BottomSupportT2","B1","B2","B3","B4","B5"};
        /// <summary>
        /// The T2 path offers only these names and stores the chosen position in
        /// addBracketT2TypeIndex, so that setting must stay within 0 to 4.
        /// </summary>
        private List<string> standardTypes = new() { "B1", "B2", "B3", "B4", "B5" };


        /// <summary>
        /// The four numeric options are shown as text and the list option comes last;
        /// getAndSaveOption switches on indices 1 to 5, so this registration order has to match
        /// those cases.
        /// </summary>
        private void addOptionsToGetter(ref GetObject getObj, int bracketThickness, int sideLength, int endCutLength, int cutoutRadius, 
            string[] types , int typeListIndex)
        {
            getObj.AddOption("BracketThickness", bracketThickness.ToString());
            getObj.AddOption("SideLength", sideLength.ToString());
            getObj.AddOption("EndCutLength", endCutLength.ToString());
            getObj.AddOption("CutoutRadius", cutoutRadius.ToString());
            getObj.AddOptionList("Type", types, typeListIndex);
        }

        /// <summary>
        /// Overwrites the caller's four dimensions with the persisted ones; the type index is not
        /// read here.
        /// </summary>
        private void getValsFromCache(ref int bracketThickness,ref int sideLength, ref int endCutLength,
            ref int cutoutRadius)
        {
            bracketThickness = Settings.Default.BracketThickness;
            sideLength = Settings.Default.BracketSideLength;
            endCutLength = Settings.Default.BracketEndCutLength;
            cutoutRadius = Settings.Default.BracketCutoutRadius;
        }

        /// <summary>
        /// The first surface supplies the material; the second surface's role depends on the type
        /// (for T2 it is the surface the virtual helper surface is built from).
        /// </summary>
        private void createBracketWRTType(RhinoDoc doc, ObjRef firstRef, ObjRef secondRef, string type, 
            int sideLength, int cutoutRadius, int endCutLength, int bracketThickness)
        {
            // Clears the current selection and redraws so the prompts that follow start from an
            // empty selection.
            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            // The material may be null when the user string is absent; getTypeParams maps null to
            // an empty string, so the thinner steel thickness is then used.
            string material = firstRef.Object().Attributes.GetUserString("Material");
            Curve srf1IntEdge = null;
            Curve srf2IntEdge = null;

            // Only "BottomSupport" skips the edge-curve step; every other type, T2 included, runs
            // the offset logic in getEdgeCrvs before dispatch.
            if (type != "BottomSupport")
            {
                (srf1IntEdge, srf2IntEdge) = getEdgeCrvs(firstRef.Surface(), secondRef.Surface());
            }

            // Any type that is not one of the four named ones falls through to the standard path,
            // where getTypeParams throws unless the name is B1 to B5.
            if (type == "BottomSupportT2")
                createBottomSupportT2(firstRef, secondRef, material);
            else if (type == "BottomSupport")
                createBottomSupport(firstRef, secondRef);
            else if (type == "Parametric" || type == "Support")
                createBracket(firstRef.Surface(), secondRef.Surface(), sideLength, cutoutRadius,
            endCutLength, bracketThickness, srf1IntEdge, srf2IntEdge, type);
            else
                createStandardBracket(firstRef.Surface(), secondRef.Surface(), srf1IntEdge, srf2IntEdge, type, material);
        }

        /// <summary>
        /// Each numeric case prompts with the current value as the default, then writes it to
        /// Settings.Default and saves at once, so the value persists even if later steps fail.
        /// GetInteger's result is not checked, so on Enter or cancel the unchanged value is written
        /// back.
        /// </summary>
        private void getAndSaveOption(GetObject getObj, ref int bracketThickness, ref int sideLength, 
            ref int endCutLength, ref int cutoutRadius, ref int typeListIndex)
        {
            switch (getObj.OptionIndex())
            {
                
                case 1:
                    RhinoGet.GetInteger("BracketThickness", true, ref bracketThickness);
                    Settings.Default.BracketThickness = bracketThickness;
                    Settings.Default.Save();
                    break;
                case 2:
                    RhinoGet.GetInteger("SideLength", true, ref sideLength);
                    Settings.Default.BracketSideLength = sideLength;
                    Settings.Default.Save();
                    break;
                case 3:
                    RhinoGet.GetInteger("EndCutLength", true, ref endCutLength);
                    Settings.Default.BracketEndCutLength = endCutLength;
                    Settings.Default.Save();
                    break;
                case 4:
                    RhinoGet.GetInteger("CutoutRadius", true, ref cutoutRadius);
                    Settings.Default.BracketCutoutRadius = cutoutRadius;
                    Settings.Default.Save();
                    break;
                case 5:
                    // Case 5 is the "Type" list; its CurrentListOptionIndex is an index into the
                    // types array passed to addOptionsToGetter.
                    typeListIndex = getObj.Option().CurrentListOptionIndex;
                    Settings.Default.bracketTypeIndex = typeListIndex;
                    Settings.Default.Save();
                    break;
            }
        }

        /// <summary>
        /// Treats the second pick as surface3 and the first as surface2, builds a temporary
        /// surface1 from them, and places a standard profile on a plane where these surfaces meet.
        /// </summary>
        private void createBottomSupportT2(ObjRef srf1Ref, ObjRef srf2Ref, string material)
        {
            var surface3 = srf2Ref.Surface();


            var surface3SelPoint = srf2Ref.SelectionPoint();


            var surface2 = srf1Ref.Surface();

            var selectionPoint = srf2Ref.SelectionPoint();

            (var surface1, var _, var virtualSrfGuid) = getVirtualSrf1Vals(surface2, surface3);

            // The plane is centred on the surface1/surface2 joint and oriented by surface3's
            // frame, so the profile from getBracketCurve lands in that plane.
            var virtualPlane = getBottomSupportT2Plane(surface1, surface2, surface3);

            // Only the first cut curve is read, so the plane must actually cross the virtual
            // surface or indexing cutCrvs fails.
            Intersection.BrepPlane(surface1.ToBrep(), virtualPlane, 0.1, out var cutCrvs, out var _);


            var virtualSrf1Curve = cutCrvs[0];


            // The virtual surface was added to the document only so that doc.Objects.Transform
            // could move it; it is removed here once the plane has been computed.
            RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(virtualSrfGuid), true, true);


            // Runs the type prompt before the profile is built, so the index read on the next line
            // reflects any change the user just made.
            getBottomSupportT2Type();


            // Despite its name, dimZ receives the plate thickness from getTypeParams, e.g. 6 for
            // B3 in steel or 7 for B3 when the material contains "Aluminium".
            var (bracketCurve, dimZ) = getBracketCurve(RhinoDoc.ActiveDoc, 0.1, standardTypes[Settings.Default.addBracketT2TypeIndex],material);

            // Maps the XY profile, whose inner corner sits at the world origin, onto the computed
            // plane so the corner lands at the plane origin.
            bracketCurve.Transform(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, virtualPlane));


            var crvs = Brep.CreatePlanarBreps(bracketCurve, 0.1);

            var bracketBrep = crvs[0];

            // Shifts the flat plate by its own thickness along its face normal, in the direction
            // chosen by alignBracketBrep.
            bracketBrep = alignBracketBrep(bracketBrep, dimZ);

            var bracketId = RhinoDoc.ActiveDoc.Objects.AddBrep(bracketBrep);


            // Convert.ToInt32 rounds the double thickness to the nearest integer; all values from
            // getTypeParams are already whole, e.g. 10.0 becomes 10.
            csBracketHandler.defineBracket(bracketId, bracketBrep.GetUserStrings(), RhinoDoc.ActiveDoc,
                Convert.ToInt32(dimZ),
                "Steel St42",
                asSrf: false);
        }

        /// <summary>
        /// Builds the placement plane for the T2 path from the first intersection curve of
        /// surface1/surface2 and the first of surface2/surface3; both intersections must yield at
        /// least one curve.
        /// </summary>
        private Plane getBottomSupportT2Plane(Surface surface1, Surface surface2, Surface surface3)
        {
            Intersection.SurfaceSurface(surface1, surface2, 0.1, out var srf12Crvs, out var _);


            Intersection.SurfaceSurface(surface2, surface3, 0.1, out var srf23Crvs, out var _);


            var srf23IntMidPt = csBracketHandler.getSrf23MidPt(srf12Crvs, srf23Crvs, surface2, surface3);


            // Projects the handler's reference point onto the surface1/surface2 joint; that
            // projected point becomes the plane origin.
            srf12Crvs[0].ClosestPoint(srf23IntMidPt, out var t);
            var planeCtPt = srf12Crvs[0].PointAt(t);


            // The frame of surface3 at the point nearest the origin supplies the axes, so the
            // plane's Z axis is surface3's normal there.
            surface3.ClosestPoint(planeCtPt, out var u, out var v);
            surface3.FrameAt(u, v, out var plane);


            var surface3Pt3d = surface3.PointAt(u, v);



            surface2.ClosestPoint(planeCtPt, out var s, out var r);


            // VectorAngle is unsigned (0 to π), so the turn about Z is always in the negative
            // sense; e.g. an X axis perpendicular to surface2's normal gives π/2 and a −90° turn.
            var angle = Vector3d.VectorAngle(plane.XAxis, surface2.NormalAt(s, r));
            plane.Rotate(-angle, plane.ZAxis);


            // Moves only the origin onto the joint point; the rotated axes are kept.
            plane.Translate(planeCtPt - plane.Origin);
            return plane;
        }

        /// <summary>
        /// Re-creates the prompt after each option pick so the list shows the newly saved index as
        /// its default; Enter (allowed by AcceptNothing), cancel or any other result ends the loop.
        /// </summary>
        private void getBottomSupportT2Type()
        {
            while (true)
            {

                var customGet = new GetOption();
                customGet.SetCommandPrompt("Select Type");
                customGet.AcceptNothing(true);
                customGet.AddOptionList("Type", standardTypes.ToArray(), Settings.Default.addBracketT2TypeIndex);
                GetResult result = customGet.Get();

                if (result == GetResult.Option)
                {
                    // The index is saved immediately, which is how createBottomSupportT2 learns
                    // the choice: it reads addBracketT2TypeIndex rather than a return value.
                    Settings.Default.addBracketT2TypeIndex = customGet.Option().CurrentListOptionIndex;
                    Settings.Default.Save();
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Picks one side of the planar plate's first face and translates the plate that way by the
        /// given thickness, returning the same moved instance.
        /// </summary>
        private Brep alignBracketBrep(Brep bracketBrep, double thickness)
        {
            double partMastori = Settings.Default.mastori;

            var box = bracketBrep.GetBoundingBox(true);

            var center = box.Center;

            // Reference point on the plane Y = 0.5 directly beside the plate's centre, used only
            // to decide which side of the plate faces it.
            var targetPoint = new Point3d(center.X, 0.5, center.Z);

            var centerPlusNormalMest = new Point3d(center);
            var centerMinusNormalMest = new Point3d(center);

            // The normal is taken at the face point nearest the bounding-box centre, and the two
            // test points sit one normal length to either side of the centre.
            bracketBrep.Faces[0].ClosestPoint(center, out double u, out double v);
            var normal = bracketBrep.Faces[0].NormalAt(u, v);

            centerPlusNormalMest.Transform(Rhino.Geometry.Transform.Translation(normal));
            centerMinusNormalMest.Transform(Rhino.Geometry.Transform.Translation(-normal));

            Vector3d overThirdDimension;
            // The side whose test point is farther from the reference wins, so the plate moves
            // away from it; e.g. centre Y = 10 and normal +Y gives test points at 11 and 9, and
            // +normal is chosen.
            overThirdDimension = centerPlusNormalMest.DistanceTo(targetPoint) < centerMinusNormalMest.DistanceTo(targetPoint) ? -normal : normal;

            bracketBrep.Translate(overThirdDimension * thickness);

            return bracketBrep;
        }


        /// <summary>
        /// Creates a temporary copy of surface3's first face in the document, moves and rotates it
        /// against surface2, and returns it with a point and its id; the caller must delete it by
        /// that id.
        /// </summary>
        private (Surface surface1Virt, Point3d surface1CtPtVirt, Guid virtualSrfGuid) getVirtualSrf1Vals(Surface surface2, Surface surface3)
        {
            var doc = RhinoDoc.ActiveDoc;


            Curve[] edgeCurves = surface3.ToBrep().DuplicateEdgeCurves();

            Point3d srf2Center = AreaMassProperties.Compute(surface2).Centroid;

            // Chooses the edge of surface3 whose midpoint is nearest surface2's centroid,
            // comparing every edge; the first edge wins ties.
            var longerCurve = edgeCurves.Select(r => (r.DuplicateCurve(), r.PointAtNormalizedLength(0.5).DistanceTo(srf2Center)))
      .OrderBy(r => r.Item2)
      .First().Item1;

            var dimZ = longerCurve.GetLength();

            // The surface2 point nearest the chosen edge's midpoint is the landing point used by
            // the moves below.
            surface2.ClosestPoint(longerCurve.PointAtNormalizedLength(0.5), out var u, out var v);



            var surf1Virt1 = surface3.ToBrep().DuplicateBrep().Faces[0];


            // Added to the document so that doc.Objects.Transform can move it in place; the id is
            // returned for later deletion.
            var virtualSrfGuid = doc.Objects.AddSurface(surf1Virt1);


            // Moves the copy so the chosen edge's midpoint lands on surface2, then turns it 90°
            // about an axis along that same move vector through the landing point.
            Vector3d translation = surface2.PointAt(u,v) - longerCurve.PointAtNormalizedLength(0.5);

            doc.Objects.Transform(virtualSrfGuid, Rhino.Geometry.Transform.Translation(translation), true);

            doc.Objects.Transform(virtualSrfGuid, Rhino.Geometry.Transform.Rotation(Math.PI / 2, translation, surface2.PointAt(u, v)), true);


            // The edge tangent gives the direction in which the copy is slid further.
            var curveTangent = longerCurve.TangentAtEnd;

            var tangentTestPoint = new Rhino.Geometry.Point3d(surface2.PointAt(u, v));
            var tangentTestPointMinus = new Rhino.Geometry.Point3d(tangentTestPoint);

            tangentTestPoint.Transform(Rhino.Geometry.Transform.Translation(curveTangent));
            tangentTestPointMinus.Transform(Rhino.Geometry.Transform.Translation(-curveTangent));


            Vector3d curveTangentUsing;

            // Keeps whichever sign of the tangent takes a unit step from the landing point closer
            // to surface2's centroid, so the slide heads toward surface2's interior.
            curveTangentUsing = tangentTestPoint.DistanceTo(srf2Center) < tangentTestPointMinus.DistanceTo(srf2Center) ? curveTangent : -curveTangent;

            var translatedSurface2CtPt = surface2.PointAt(u, v);

            // Half the edge length minus 25, after rounding the length to an integer; e.g. a
            // length of 301.4 rounds to 301, halves to 150 under integer division, and yields 125.
            var normalizationDimZ = (int)Convert.ToInt32(dimZ) / 2 - 25;

            // The surface and the reference point are shifted by the same vector so the returned
            // point stays paired with the moved surface.
            doc.Objects.Transform(virtualSrfGuid, Rhino.Geometry.Transform.Translation(curveTangentUsing * (normalizationDimZ)), true);
            translatedSurface2CtPt.Transform(Rhino.Geometry.Transform.Translation(curveTangentUsing * (normalizationDimZ)));

            // Re-reads the geometry through the document so the returned surface carries all three
            // transforms.
            var surface1Virt = new ObjRef(virtualSrfGuid).Surface();

            return (surface1Virt, translatedSurface2CtPt, virtualSrfGuid);
        }

        /// <summary>
        /// Asks for a third surface and stops silently on anything but success; all three surfaces
        /// are then cut by the plane the handler returns for them.
        /// </summary>
        private void createBottomSupport(ObjRef srf1Ref, ObjRef srf2Ref)
        {
            var result = RhinoGet.GetOneObject("Select third surface", false, ObjectType.Surface, out ObjRef surface3Ref);
            if (result != Result.Success)
                return;
            var surface3 = surface3Ref.Surface();
            var tol = 0.1;

            Surface surface1 = srf1Ref.Surface();
            Surface surface2 = srf2Ref.Surface();

            (var bPlane, var refIntPt) = csBracketHandler.getBottomSupportPlaneAndRefIntPt(surface1, surface2, surface3, tol);


            Intersection.BrepPlane(surface1.ToBrep(), bPlane, tol, out var srf1IntCrvs, out var _);
            Intersection.BrepPlane(surface2.ToBrep(), bPlane, tol, out var srf2IntCrvs, out var _);
            Intersection.BrepPlane(surface3.ToBrep(), bPlane, tol, out var srf3IntCrvs, out var _);


            // Indexing the first curve requires the plane to cross surface1.
            Curve longSide = srf1IntCrvs[0];

            // The H1 and H2 dimensions are gathered into Settings.Default here.
            getBottomSupportParams();
        }

        /// <summary>
        /// Each pass rebuilds both OptionDouble values from settings and, after any option change,
        /// writes both back and saves; Enter or cancel ends the loop.
        /// </summary>
        private void getBottomSupportParams()
        {
            while (true)
            {
                var customGet = new GetOption();
                customGet.SetCommandPrompt("Bracket Dimensions");
                customGet.AcceptNothing(true);

                var h1 = new OptionDouble(Settings.Default.addBracketH1);
                var h2 = new OptionDouble(Settings.Default.addBracketH2);

                customGet.AddOptionDouble("H1", ref h1);
                customGet.AddOptionDouble("H2", ref h2);

                GetResult result = customGet.Get();

                if (result == GetResult.Option)
                {
                    Settings.Default.addBracketH1 = h1.CurrentValue;
                    Settings.Default.addBracketH2 = h2.CurrentValue;
                    Settings.Default.Save();
                }
                else
                {
                    return;
                }
            }
        }



        /// <summary>
        /// Places a B1–B5 profile at the joint of two surfaces at a user-picked position along it,
        /// then passes it to CmdDefinePart as a curve-based part.
        /// </summary>
        private void createStandardBracket(Surface surface1, Surface surface2, Curve edge1Crv, Curve edge2Crv, string type, string material)
        {
            var doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;

            Curve intCrv;

            Intersection.SurfaceSurface(surface1, surface2, tol, out var intCurves, out var _);

            // When the surfaces do not touch, a substitute joint curve is made by moving the
            // nearest edge pair onto the opposite surface.
            if (intCurves.Count() == 0)
                intCrv = getDistinctIntCrv(surface1, surface2);
            else
                intCrv = intCurves[0];


            (var bracketCurve, var profileThickness) = getBracketCurve(doc, tol, type, material);

            // The bracket corner slides along the joint to the parameter nearest this pick; the
            // result of GetPoint is not checked.
            RhinoGet.GetPoint("Select point for bracket position", false, out Point3d pointOnSurface3);


            intCrv.ClosestPoint(pointOnSurface3, out var t);

            (var edge1Cloest, var edge2Closest) = getPlanePoints(edge1Crv, edge2Crv, intCrv);

            // The plane origin is the picked joint point, while both axis directions run from the
            // joint's midpoint toward the nearest points on the two offset edges, so every
            // placement along one joint shares the same orientation. The Plane constructor makes Y
            // perpendicular to X within the span of the two vectors.
            var plane = new Plane(intCrv.PointAt(t), edge1Cloest - intCrv.PointAtNormalizedLength(0.5), edge2Closest - intCrv.PointAtNormalizedLength(0.5));

            // The profile's legs run along world +X and +Y from its corner, so after mapping they
            // follow the two surfaces.
            bracketCurve.Transform(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, plane));

            var breps = Brep.CreatePlanarBreps(bracketCurve, tol);


            // This brep is temporary: it exists so CmdDefinePart can work on a document object and
            // is deleted afterwards.
            var bracketId = doc.Objects.AddBrep(breps[0]);

            // autoDefCrvOri is switched on only for the duration of the definition and is reset
            // below even when the definition throws.
            Settings.Default.autoDefCrvOri = true;
            Settings.Default.Save();


            // CmdDefinePart reads these static fields, so they must be set before defBrepAsCrv is
            // called.
            CmdDefinePart.allBreps = new ObjRef[] { new ObjRef(bracketId) };


            CmdDefinePart.brepIndex = 0;

            try
            {
                // Thickness is formatted with the invariant culture so the string is the same in
                // every locale, e.g. 7.5 stays "7.5" rather than "7,5".
                CmdDefinePart.defBrepAsCrv(bracketId, doc, profileThickness.ToString(CultureInfo.InvariantCulture), new ObjRef(bracketId).Surface(), "");

                // Runs only if the definition did not throw; any exception is swallowed so the
                // settings reset below still happens.
                doc.Objects.Delete(new ObjRef(bracketId), true, true);
            }
            catch (Exception)
            {

            }

            // Clears the shared static name after each standard bracket.
            standardBracketPartName = "";

            Settings.Default.autoDefCrvOri = false;
            Settings.Default.Save();
        }

        /// <summary>
        /// Returns the points on each edge curve nearest the joint's midpoint; these set the axis
        /// directions of the standard bracket plane.
        /// </summary>
        private (Point3d, Point3d) getPlanePoints(Curve edge1Crv, Curve edge2Crv, Curve intCrv)
        {
            var centerPt = intCrv.PointAtNormalizedLength(0.5);

            edge1Crv.ClosestPoint(centerPt, out var _t1);
            edge2Crv.ClosestPoint(centerPt, out var _t2);

            return (edge1Crv.PointAt(_t1), edge2Crv.PointAt(_t2));
        }

        /// <summary>
        /// Scores every pair of edges, one from each surface, by the distance between their
        /// midpoints and works from the closest pair.
        /// </summary>
        private Curve getDistinctIntCrv(Surface surface1, Surface surface2)
        {
            var edges1 = surface1.ToBrep().DuplicateEdgeCurves();
            var edges2 = surface2.ToBrep().DuplicateEdgeCurves();

            var dict = new Dictionary<(Curve, Curve), double>();

            foreach (var crv1 in edges1)
            {
                foreach (var crv2 in edges2)
                {
                    dict.Add((crv1, crv2), crv1.PointAtNormalizedLength(0.5).DistanceTo(crv2.PointAtNormalizedLength(0.5)));
                }
            }

            var curveSet = dict.OrderBy(r => r.Value).FirstOrDefault().Key;

            var curve1 = curveSet.Item1;
            var curve2 = curveSet.Item2;


            // Each edge's midpoint is projected onto the other surface; the edge that lies closer
            // to the opposite surface is kept.
            surface2.ClosestPoint(curve1.PointAtNormalizedLength(0.5), out var _u1, out var _v1);
            surface1.ClosestPoint(curve2.PointAtNormalizedLength(0.5), out var _u2, out var _v2);


            Curve crv;
            Point3d ctPt;
            if (surface1.PointAt(_u2, _v2).DistanceTo(curve2.PointAtNormalizedLength(0.5)) < surface2.PointAt(_u1, _v1).DistanceTo(curve1.PointAtNormalizedLength(0.5)))
            {
                crv = curve2;
                ctPt = surface1.PointAt(_u2, _v2);
            }
            else
            {
                crv = curve1;
                ctPt = surface2.PointAt(_u1, _v1);
            }

            crv.Translate(ctPt - crv.PointAtNormalizedLength(0.5));

            return crv;
        }

        /// <summary>
        /// Draws a closed plate outline in the world XY plane with its inner corner at the origin.
        /// For B1 (truss 125, arc depth 15, flange 15, offset 25) it runs (25,0)→(125,0)→(125,15),
        /// a concave arc to (15,125), then (0,125)→(0,25), and a radius-25 arc centred on the
        /// origin back to (25,0).
        /// </summary>
        private (Curve bracketCurve, double profileThickness) getBracketCurve(RhinoDoc doc, double tol, string type, string material)
        {
            (double planeTruss, double diagArcDepth, double thickness, double flangeWidth, 
                double diagOffsetDistance) = getTypeParams(type, material);

            var firstCrv = new Line(new Point3d(diagOffsetDistance, 0, 0), new Point3d(planeTruss, 0, 0)).ToNurbsCurve();

            var secondCrv = new Line(new Point3d(planeTruss, 0, 0), new Point3d(planeTruss, flangeWidth, 0)).ToNurbsCurve();

            // This straight diagonal is used only to find its midpoint, e.g. (70,70) for B1.
            var diagCrv = new Line(new Point3d(planeTruss, flangeWidth, 0), new Point3d(flangeWidth, planeTruss, 0)).ToNurbsCurve();

            var diagArcPt = diagCrv.PointAtNormalizedLength(0.5);

            // Pushes the diagonal's midpoint toward the origin by the arc depth, e.g. (70,70)
            // moves about 10.6 along each axis to roughly (59.4,59.4) for B1, so the outer edge
            // curves inward.
            diagArcPt.Transform(Rhino.Geometry.Transform.Translation((Point3d.Origin - diagArcPt) / (Point3d.Origin - diagArcPt).Length * diagArcDepth));

            var diagArc = new Arc(new Point3d(planeTruss, flangeWidth, 0), diagArcPt, new Point3d(flangeWidth, planeTruss, 0));
            var arcCurve = diagArc.ToNurbsCurve();

            Curve thirdCurve = new Line(new Point3d(flangeWidth, planeTruss, 0), new Point3d(0, planeTruss, 0)).ToNurbsCurve();
            Curve fourthCurve = new Line(new Point3d(0, planeTruss, 0), new Point3d(0, diagOffsetDistance, 0)).ToNurbsCurve();

            var cActrIdealDiag = Point3d.Origin;
            // The point (d/√2, d/√2) lies on the circle of radius d about the origin, so the arc
            // through it with ends (0,d) and (d,0) is a quarter circle.
            cActrIdealDiag.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(1 / Math.Sqrt(2), 1 / Math.Sqrt(2), 0) * diagOffsetDistance));

            var arcCurve2 = new Arc(new Point3d(0, diagOffsetDistance, 0), cActrIdealDiag, new Point3d(diagOffsetDistance, 0, 0)).ToNurbsCurve();

            // The six pieces share endpoints in sequence, so joining them yields one closed curve,
            // taken as the first result.
            var crvs = Curve.JoinCurves(new Curve[] { firstCrv, secondCrv, arcCurve, thirdCurve, fourthCurve, arcCurve2 }, tol);

            var bracketCurve = crvs[0];

            return (bracketCurve, thickness);
        }

        /// <summary>
        /// Looks up the fixed dimensions for B1–B5; flange width 15 and corner offset 25 are the
        /// same for all, and thickness rises by one (by two for B5) when the material text contains
        /// "Aluminium" (case-sensitive).
        /// </summary>
        private (double planeTruss, double diagArcDepth, double thickness, double flangeWidth, double diagOffsetDistance)
            getTypeParams(string type, string material)
        {
            material = material ?? "";

            double thickness = 0;

            switch (type)
            {
                case "B1":
                    thickness = 4;
                    if (material.Contains("Aluminium"))
                        thickness = 5;
                    return (125, 15, thickness, 15, 25);

                case "B2":
                    thickness = 5;
                    if (material.Contains("Aluminium"))
                        thickness = 6;
                    return (150, 20, thickness, 15, 25);

                case "B3":
                    thickness = 6;
                    if (material.Contains("Aluminium"))
                        thickness = 7;
                    return (180, 25, thickness, 15, 25);

                case "B4":
                    thickness = 7;
                    if (material.Contains("Aluminium"))
                        thickness = 8;
                    return (210, 30, thickness, 15, 25);

                case "B5":
                    thickness = 8;
                    if (material.Contains("Aluminium"))
                        thickness = 10;
                    return (240, 35, thickness, 15, 25);

                default:
                    // Any other type name throws, which ends the standard and T2 paths.
                    throw new Exception();
            }
        }

        /// <summary>
        /// For intersecting surfaces, returns for each one the copy of the joint curve offset
        /// across that surface by BracketSideLength + 1, on the side that faces the other surface.
        /// </summary>
        private (Curve srf1, Curve srf2) getEdgeCrvs(Surface surface1, Surface surface2)
        {
            var tol = 0.1;

            Intersection.SurfaceSurface(surface1, surface2, tol, out var intCurves, out var _);

            var edges1 = surface1.ToBrep().DuplicateEdgeCurves();
            var edges2 = surface2.ToBrep().DuplicateEdgeCurves();


            // Surfaces that do not meet take the nearest-edge route instead.
            if (intCurves.Count() < 1)
                return getNotIntersectingEdgeCrvs(surface1, surface2, edges1, edges2);


            var intCrv = intCurves[0];

            var intPt = intCrv.PointAtNormalizedLength(0.5);

            surface1.ClosestPoint(intPt, out var _u1, out var _v1);
            var normal1 = surface1.NormalAt(_u1, _v1);

            surface2.ClosestPoint(intPt, out var _u2, out var _v2);
            var normal2 = surface2.NormalAt(_u2, _v2);

            // The intersection midpoint plus the sum of both unit normals; this point lies on the
            // side of the joint that the normals point to and decides which offset is kept.
            var insideMidPt = intPt + new Point3d(normal1 + normal2);


            // The distance comes from Settings.Default rather than a parameter, e.g. a side length
            // of 100 gives offsets of ±101 on each surface.
            Curve[] curvesSrf1First = intCrv.OffsetOnSurface(surface1, Settings.Default.BracketSideLength + 1, tol);
            Curve[] curvesSrf1Second = intCrv.OffsetOnSurface(surface1, -(Settings.Default.BracketSideLength + 1), tol);
            Curve[] curvesSrf2First = intCrv.OffsetOnSurface(surface2, Settings.Default.BracketSideLength + 1, tol);
            Curve[] curvesSrf2Second = intCrv.OffsetOnSurface(surface2, -(Settings.Default.BracketSideLength + 1), tol);


            Curve crv1 = null;
            Curve crv2 = null;

            // A null offset means that direction failed; the other one is used. When both succeed,
            // the offset whose midpoint is nearer the reference point is kept.
            if (curvesSrf1First == null)
                crv1 = curvesSrf1Second[0];
            else if (curvesSrf1Second == null)
                crv1 = curvesSrf1First[0];
            else
            {
                crv1 = curvesSrf1First[0].PointAtNormalizedLength(0.5).DistanceTo(insideMidPt) <
                    curvesSrf1Second[0].PointAtNormalizedLength(0.5).DistanceTo(insideMidPt) ?
                curvesSrf1First[0] : curvesSrf1Second[0];
            }


            if (curvesSrf2First == null)
                crv2 = curvesSrf2Second[0];
            else if (curvesSrf2Second == null)
                crv2 = curvesSrf2First[0];
            else
            {
                crv2 = curvesSrf2First[0].PointAtNormalizedLength(0.5).DistanceTo(insideMidPt) <
                    curvesSrf2Second[0].PointAtNormalizedLength(0.5).DistanceTo(insideMidPt) ?
                curvesSrf2First[0] : curvesSrf2Second[0];

            }

            return (crv1, crv2);
        }

        /// <summary>
        /// Follows the same offset-and-choose pattern as getEdgeCrvs, but offsets the closest edge
        /// pair instead of an intersection curve; each edge gets its own reference point, both
        /// shifted by the same normal sum.
        /// </summary>
        private (Curve srf1, Curve srf2) getNotIntersectingEdgeCrvs(Surface surface1, Surface surface2, Curve[] edges1, Curve[] edges2)
        {
            var dict = new Dictionary<(Curve, Curve), double>();

            foreach (var edge1 in edges1)
            {
                foreach (var edge2 in edges2)
                {
                    dict.Add((edge1, edge2), edge1.PointAtNormalizedLength(0.5).DistanceTo(edge2.PointAtNormalizedLength(0.5)));
                }
            }


            // The pair with the smallest midpoint-to-midpoint distance comes first after ordering.
            var curveSet = dict.OrderBy(r => r.Value).FirstOrDefault().Key;

            var curve1 = curveSet.Item1;
            var curve2 = curveSet.Item2;

            (Point3d intPt, Point3d intPt2) = getIntCrvMidPts(curve1, curve2);

            surface1.ClosestPoint(intPt, out var _u1, out var _v1);
            var edge1Normal = surface1.NormalAt(_u1, _v1);

            surface2.ClosestPoint(intPt2, out var _u2, out var _v2);
            var edge2Normal = surface2.NormalAt(_u2, _v2);

            Point3d cPtBracket = intPt + new Point3d(edge1Normal + edge2Normal);
            Point3d cPtBracket2 = intPt2 + new Point3d(edge1Normal + edge2Normal);




            Curve[] curves1First = curve1.OffsetOnSurface(surface1, Settings.Default.BracketSideLength + 1, 0.1);
            Curve[] curves1Second = curve1.OffsetOnSurface(surface1, -(Settings.Default.BracketSideLength + 1), 0.1);
            Curve[] curves2First = curve2.OffsetOnSurface(surface2, Settings.Default.BracketSideLength + 1, 0.1);
            Curve[] curves2Second = curve2.OffsetOnSurface(surface2, -(Settings.Default.BracketSideLength + 1), 0.1);


            Curve crv1 = null;
            Curve crv2 = null;

            if (curves1First == null)
                crv1 = curves1Second[0];
            else if (curves1Second == null)
                crv1 = curves1First[0];
            else
            {
                crv1 = curves1First[0].PointAtNormalizedLength(0.5).DistanceTo(cPtBracket) <
                    curves1Second[0].PointAtNormalizedLength(0.5).DistanceTo(cPtBracket) ?
                curves1First[0] : curves1Second[0];
            }


            if (curves2First == null)
                crv2 = curves2Second[0];
            else if (curves2Second == null)
                crv2 = curves2First[0];
            else
            {
                crv2 = curves2First[0].PointAtNormalizedLength(0.5).DistanceTo(cPtBracket2) <
                    curves2Second[0].PointAtNormalizedLength(0.5).DistanceTo(cPtBracket2) ?
                curves2First[0] : curves2Second[0];
            }

            return (crv1, crv2);
        }

        /// <summary>
        /// Takes the midpoint of the shorter curve and its nearest point on the longer one; equal
        /// lengths use the second branch.
        /// </summary>
        private (Point3d, Point3d) getIntCrvMidPts(Curve intCrv1, Curve intCrv2)
        {
            if (intCrv1.GetLength() < intCrv2.GetLength())
            {
                var _intPt1 = intCrv1.PointAtNormalizedLength(0.5);

                intCrv2.ClosestPoint(_intPt1, out var t);

                return (_intPt1, intCrv2.PointAt(t));
            }
            else
            {
                var _intPt2 = intCrv2.PointAtNormalizedLength(0.5);

                intCrv1.ClosestPoint(_intPt2, out var t);

                return (intCrv1.PointAt(t), _intPt2);
            }
        }

        #region Create Bracket Helpers

        /// <summary>
        /// Builds a flat bracket plate in the plane of the joint corner: legs toward both offset
        /// edges, a circular cutout at the corner, end cuts, and a closing connector, then aligns
        /// and defines it.
        /// </summary>
        private void createBracket(Surface srf1, Surface srf2, int sideLength, int ctRadius, int endCutLen, int bracketThickness, Curve srf1Edge, Curve srf2Edge, string type)
        {
            var doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;


            (var intCrv, var intPt) = getIntCrvAndMidPt(srf1, srf2, tol);


            (var sSrfEdge, var lSsrfEdge, var ctIntPt) = getSrfIntEdgesAndIntCrv(intCrv, srf1Edge, srf2Edge, type, ref ctRadius);


            (var shortIntSideCrv, var longIntSideCrv, var shortSideCenterPt, var longSideCenterPt) = getShortLongCrvsPts(sSrfEdge, lSsrfEdge, sideLength, ctIntPt, tol);

            // The plane's origin is the corner, and its X axis points toward the short-side point.
            var plane = new Plane(ctIntPt, shortSideCenterPt, longSideCenterPt);


            // The cutout radius already includes the extra 25 added for "Support" types.
            var ctCircCrv = new Circle(plane, ctIntPt, ctRadius).ToNurbsCurve();

            (var ctShortPt, var ctLongPt) = getCutoutShortLongPts(ctCircCrv, shortIntSideCrv, longIntSideCrv, shortSideCenterPt, tol);

            var ctArc = getCtArc(ctCircCrv, ctShortPt, ctLongPt);

            (var shortSideCrv, var longSideCrv) = getShortLongSideCrvs(shortIntSideCrv, longIntSideCrv,
                ctShortPt, shortSideCenterPt, ctLongPt, longSideCenterPt);

            // The midpoint of the line between the two side points is the inside reference for
            // choosing offset directions.
            var hypotenuse = new Line(shortSideCenterPt, longSideCenterPt).ToNurbsCurve();

            var hypotenuseCenter = hypotenuse.PointAtNormalizedLength(0.5);


            (var finalShortCurve, var shortSideEndCutCrv, var shortFinalOffsetDist) = getFinalOffsetAndEndCutCrv(shortSideCrv, plane, endCutLen, tol, hypotenuseCenter, shortSideCenterPt);

            (var finalLongCurve, var longSideEndCutCrv, var longFinalOffsetDist) = getFinalOffsetAndEndCutCrv(longSideCrv, plane, endCutLen, tol, hypotenuseCenter, longSideCenterPt);

            // Links the two offset curves at the parameters where the end cuts meet them, closing
            // the outline.
            var finalConnector = new Line(finalShortCurve.PointAt(shortFinalOffsetDist), finalLongCurve.PointAt(longFinalOffsetDist)).ToNurbsCurve();


            // Listed in loop order: cutout arc, short leg, short end cut, connector, long end cut,
            // long leg; the first joined curve must be closed for CreatePlanarBreps to succeed.
            var joinedCurves = Curve.JoinCurves(new Curve[] { ctArc, shortSideCrv, shortSideEndCutCrv, finalConnector, longSideEndCutCrv, longSideCrv }, tol);

            var crvs = Brep.CreatePlanarBreps(joinedCurves[0], 0.1);

            var bracketBrep = crvs[0];

            var bracketId = doc.Objects.AddBrep(bracketBrep);

            // The corner point passed is the possibly shifted ctIntPt, and it is used as the
            // anchor for the Parametric move.
            alignWrtType(type, bracketId, intCrv, intPt, bracketThickness, doc, ctIntPt);


            csBracketHandler.defineBracket(bracketId, bracketBrep.GetUserStrings(), doc, bracketThickness,
                 "Steel St42",
                asSrf: false);
        }

        /// <summary>
        /// Throws after a message box when the surfaces do not intersect; otherwise returns the
        /// first intersection curve and its midpoint.
        /// </summary>
        private (Curve intCrv, Point3d intCrvMidPt) getIntCrvAndMidPt(Surface srf1, Surface srf2, double tol)
        {
            Curve intCrv;
            Intersection.SurfaceSurface(srf1, srf2, tol, out var intCurves, out var intPts);
            if (intCurves.Count() == 0)
            {
                csLogger.showMB("Surfaces not overlapping!");
                throw new Exception();
            }

            intCrv = intCurves[0];
            var intCrvMidPt = intCrv.PointAtNormalizedLength(0.5);

            Intersection.SurfaceSurface(srf1, srf2, tol, out var curvesInt, out var _);

            if (curvesInt.Count() == 0)
            {
                csLogger.log("SURFACE 1 IS NOT INTERSECTING WITH SURFACE 2!");
                throw new Exception();
            }

            intCrv = curvesInt[0];

            return (intCrv, intCrvMidPt);
        }

        /// <summary>
        /// The corner is the start of the joint curve, and each leg runs from it to the nearest
        /// point on the matching offset edge.
        /// </summary>
        private (Curve sSrfEdge, Curve lSsrfEdge, Point3d ctIntPt) getSrfIntEdgesAndIntCrv(Curve intCrv, Curve srf1Edge, Curve srf2Edge, string type, ref int ctRadius)
        {
            Curve shortIntSideCrv = null;
            Curve longIntSideCrv = null;


            Point3d ctIntPt = new Point3d();
            ctIntPt = intCrv.PointAtStart;

            Point3d edge1Pt = new Point3d();
            Point3d edge2Pt = new Point3d();

            srf1Edge.ClosestPoint(ctIntPt, out var s1t);
            edge1Pt = srf1Edge.PointAt(s1t);

            srf2Edge.ClosestPoint(ctIntPt, out var s2t);
            edge2Pt = srf2Edge.PointAt(s2t);


            shortIntSideCrv = new Line(ctIntPt, edge1Pt).ToNurbsCurve();

            if (type == "Support")
            {
                // For "Support" the corner moves 25 units directly away from the long-side point;
                // e.g. with that point 200 units below, the corner rises by 25. The short leg
                // moves with it.
                var richTranslation = (ctIntPt - edge2Pt) * (25 / (ctIntPt - edge2Pt).Length);

                shortIntSideCrv.Translate(richTranslation);

                ctIntPt.Transform(Rhino.Geometry.Transform.Translation(richTranslation));

                // Enlarges the cutout by the same 25 through the ref parameter.
                ctRadius += 25;


            }

            // Built after the shift, so the long leg starts at the moved corner.
            longIntSideCrv = new Line(ctIntPt, edge2Pt).ToNurbsCurve();

            return (shortIntSideCrv, longIntSideCrv, ctIntPt);
        }

        /// <summary>
        /// Parametric: asks for a point and moves the plate so its corner lands on the nearest
        /// joint point. Support: moves it by the bracket thickness in the direction from the joint
        /// midpoint, lowered by 25 in Z, toward the corner. Other types are left in place.
        /// </summary>
        private void alignWrtType(string type, Guid brepid, Curve intCrv, Point3d midPt, int bracketThickness, RhinoDoc doc, Point3d intPt)
        {
            switch (type)
            {
                case "Parametric":
                    RhinoGet.GetPoint("Select point for bracket position", false, out Point3d pointOnSurface3);
                    intCrv.ClosestPoint(pointOnSurface3, out var t);

                    doc.Objects.Transform(brepid, Rhino.Geometry.Transform.Translation(intCrv.PointAt(t) - intPt), true);
                    break;

                case "Support":
                    // midPt is a struct copy, so lowering it does not affect the caller's value.
                    midPt.Z -= 25;
                    doc.Objects.Transform(brepid, Rhino.Geometry.Transform.Translation(-(midPt - intPt) * (bracketThickness / (midPt - intPt).Length)), true);
                    break;
            }
        }

        /// <summary>
        /// Offsets the leg by endCutLen on both sides within the plane and keeps the offset nearer
        /// the inside reference point; the end cut runs from the leg's outer point to its foot on
        /// that offset, and the foot's parameter is returned.
        /// </summary>
        private (Curve finalCurve, Curve endCutCurve, double finalOffsetDist) getFinalOffsetAndEndCutCrv(Curve sideCrv, Plane plane, int endCutLen, double tol, Point3d centerPt, Point3d sidePt)
        {
            var offset1 = sideCrv.Offset(plane, endCutLen, tol, CurveOffsetCornerStyle.None);
            var offset2 = sideCrv.Offset(plane, -endCutLen, tol, CurveOffsetCornerStyle.None);

            offset1[0].ClosestPoint(centerPt, out var t1);
            offset2[0].ClosestPoint(centerPt, out var t2);

            var dist1 = offset1[0].PointAt(t1).DistanceTo(centerPt);
            var dist2 = offset2[0].PointAt(t2).DistanceTo(centerPt);

            Curve finalCurve = null;

            if (dist2 < dist1)
                finalCurve = offset2[0];
            else
                finalCurve = offset1[0];

            finalCurve.ClosestPoint(sidePt, out var t3);

            var endCutCurve = new Line(sidePt, finalCurve.PointAt(t3)).ToNurbsCurve();

            return (finalCurve, endCutCurve, t3);
        }

        /// <summary>
        /// Trims each leg to the stretch between the cutout point and the side point; when both
        /// parameters are interior, Split gives three pieces, and index 1 is the middle one.
        /// </summary>
        private (Curve shortSideOffsetCurve, Curve longSideOffsetCurve) getShortLongSideCrvs(Curve shortCrv, Curve longCrv,
            Point3d ctShortPt, Point3d shortSidePt, Point3d ctLongPt, Point3d longSidePt)
        {
            shortCrv.ClosestPoint(ctShortPt, out var s1t);
            shortCrv.ClosestPoint(shortSidePt, out var s2t);
            var sideCurve1 = shortCrv.Split(new double[] { s1t, s2t })[1];


            longCrv.ClosestPoint(ctLongPt, out var l1t);
            longCrv.ClosestPoint(longSidePt, out var l2t);
            var sideCurve2 = longCrv.Split(new double[] { l1t, l2t })[1];

            return (sideCurve1, sideCurve2);
        }

        /// <summary>
        /// Splits the cutout circle at the two leg crossings and keeps the shorter arc; with equal
        /// lengths the second piece is used.
        /// </summary>
        private Curve getCtArc(Curve ctCircCrv, Point3d ctShortPt, Point3d ctLongPt)
        {
            ctCircCrv.ClosestPoint(ctShortPt, out var st);
            ctCircCrv.ClosestPoint(ctLongPt, out var lt);

            var curves = ctCircCrv.Split(new double[] { st, lt });

            if (curves[0].GetLength() < curves[1].GetLength())
                return curves[0];
            else
                return curves[1];
        }

        /// <summary>
        /// Uses the circle's single crossing with each leg when there is one; with two crossings,
        /// the crossing nearer shortSidePt is kept, and that same point is the reference for the
        /// long leg too.
        /// </summary>
        private (Point3d ctShortPt, Point3d ctLongPt) getCutoutShortLongPts(Curve ctCircCrv, Curve shortCrv, Curve longCrv,
            Point3d shortSidePt, double tol)
        {
            Point3d ctShortPt = new Point3d();
            Point3d ctLongPt = new Point3d();


            var eventsShortCrv = Intersection.CurveCurve(ctCircCrv, shortCrv, tol, tol);

            if (eventsShortCrv.Count == 1)
                ctShortPt = eventsShortCrv[0].PointA;
            else
            {
                if (eventsShortCrv[0].PointA.DistanceTo(shortSidePt) < eventsShortCrv[1].PointA.DistanceTo(shortSidePt))
                    ctShortPt = eventsShortCrv[0].PointA;
                else
                    ctShortPt = eventsShortCrv[1].PointA;
            }


            var eventsLongCrv = Intersection.CurveCurve(ctCircCrv, longCrv, tol, tol);


            if (eventsLongCrv.Count == 1)
                ctLongPt = eventsLongCrv[0].PointA;
            else
            {
                if (eventsLongCrv[0].PointA.DistanceTo(shortSidePt) < eventsLongCrv[1].PointA.DistanceTo(shortSidePt))
                    ctLongPt = eventsLongCrv[0].PointA;
                else
                    ctLongPt = eventsLongCrv[1].PointA;
            }

            return (ctShortPt, ctLongPt);
        }

        /// <summary>
        /// The edge whose end lies on the corner point (within tol) becomes the short one. Each
        /// side point sits sideLength from the corner end; e.g. length 400, side 150, corner at the
        /// end gives (400−150)/400 = 0.625 normalized, which is 150 from the corner.
        /// </summary>
        private (Curve shortSrfCurve, Curve longSrfCurve, Point3d shortSideCenterPt, Point3d longSideCenterPt) getShortLongCrvsPts(Curve srf1IntEdge, Curve srf2IntEdge, int sideLength,
            Point3d intPt, double tol)
        {
            Curve shortIntSideCrv = null;
            Curve longIntSideCrv = null;

            if (intPt.DistanceTo(srf1IntEdge.PointAtEnd) < tol || intPt.DistanceTo(srf1IntEdge.PointAtStart) < tol)
            {
                shortIntSideCrv = srf1IntEdge;
                longIntSideCrv = srf2IntEdge;
            }
            else
            {
                shortIntSideCrv = srf2IntEdge;
                longIntSideCrv = srf1IntEdge;
            }


            Point3d shortSideCenterPt = new Point3d();
            if (intPt.DistanceTo(shortIntSideCrv.PointAtStart) < tol)
                shortSideCenterPt = shortIntSideCrv.PointAtNormalizedLength(sideLength / shortIntSideCrv.GetLength());
            else
                shortSideCenterPt = shortIntSideCrv.PointAtNormalizedLength((shortIntSideCrv.GetLength() - sideLength) / shortIntSideCrv.GetLength());


            Point3d longSideCenterPt = new Point3d();
            if (intPt.DistanceTo(longIntSideCrv.PointAtStart) < tol)
                longSideCenterPt = longIntSideCrv.PointAtNormalizedLength(sideLength / longIntSideCrv.GetLength());
            else
                longSideCenterPt = longIntSideCrv.PointAtNormalizedLength((longIntSideCrv.GetLength() - sideLength) / longIntSideCrv.GetLength());

            return (shortIntSideCrv, longIntSideCrv, shortSideCenterPt, longSideCenterPt);
        }

        #endregion

        /// <summary>
        /// Static, so it is shared by every instance; createStandardBracket resets it to empty
        /// after each run.
        /// </summary>
        internal static string standardBracketPartName = "";
    }
}
