/*
 * Places tile plates on parts where stiffeners cross them. buildPlates pairs every selected part
 * with every selected stiffener, loads both records through their user-string IDs and looks up
 * plate dimensions from the stiffener height, skipping heights not in the table. It builds a
 * rounded plate outline, copies stiffener values into static fields of CmdAddStiffenerCutout,
 * FormPlaceStiffeners and csStiffenerEditer, then gets a plane from CmdAddStiffenerCutout, aligns
 * its normal with the sweep curve direction and passes plane and outline to
 * CmdAddStiffenerCutout.defineCollarPlate. The static fields are set before the plane and plate
 * calls in each pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Display;

using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;

using static TalnoLor.DataAccessLayer.repoPart;
using static TalnoLor.DataAccessLayer.repoStiffener;
using static TalnoLor.Logic.Handlers.csPartHandler;
using static TalnoLor.Logic.Handlers.csWeldingSlotHandler;
using static TalnoLor.Logic.Handlers.csStiffenerHandler;



namespace TalnoLor.Logic.Handlers
{
    class csTilePlateHandler
    {
        /// <summary>
        /// Runs once per part-stiffener pair, so n parts and m stiffeners give up to n × m plates;
        /// First() throws if a stiffener ID matches no record.
        /// </summary>
        internal static void buildPlates(ObjRef[] partRefs, ObjRef[] stfnrRefs)
        {
            foreach (var partRef in partRefs)
            {
                foreach (var stfnrRef in stfnrRefs)
                {

                    var stfnrRhinoObj = stfnrRef.Object();
                    var partRhinoObj = partRef.Object();

                    var part = repoPart.getObject(partRhinoObj.Attributes.GetUserString("PartID"));
                    var stiffener = repoStiffener.getFromIds(new List<string>() { stfnrRhinoObj.Attributes.GetUserString("StiffenerID") }).First();

                    // Tile plate line on sweep curve.
                    var closestSweepCurvePt = getClosestSweepCurvePt(part.surfaceBrep, stiffener.rawSweepCurve);

                    // getTilePlateDimensions returns -1 for unlisted heights; checking before
                    // building stops a plate being made from negative sizes.
                    if (getTilePlateDimensions(stiffener.height1).plateHeight < 0) continue;
                    var tilePlateCurve = getTilePlateCurve(stiffener.width1, stiffener.height1, part.thickness);


                    #region Helper
                    // These static fields are shared with other handlers and forms; each pass
                    // overwrites them with the current stiffener's values before the plane and
                    // collar plate calls.
                    CmdAddStiffenerCutout.sweepLine = stiffener.rawSweepCurve;
                    CmdAddStiffenerCutout.stiffenerWidth = stiffener.width1;

                    FormPlaceStiffeners.onPartBrep = stiffener.onPartBrep;
                    FormPlaceStiffeners.refCrvAxis = stiffener.refCrvAxis;
                    FormPlaceStiffeners.refCurve = stiffener.rawSweepCurve;

                    CmdAddStiffenerCutout.stiffenerInOut = stiffener.inOut;
                    FormPlaceStiffeners.thrw = stiffener.thrw;
                    CmdAddStiffenerCutout.stiffenerThrow = stiffener.thrw;
                    csStiffenerEditer.throwText = stiffener.thrw;

                    #endregion

                    var plane = CmdAddStiffenerCutout.getFBStiffenerCollarPltPlane(closestSweepCurvePt, stfnrRef, part.thickness, part.surfaceBrep);

                    // Tangent of the sweep curve at the point nearest the plane origin, used to
                    // orient the plate.
                    stiffener.rawSweepCurve.ClosestPoint(plane.Origin, out double t);
                    Vector3d tangetVector = stiffener.rawSweepCurve.TangentAt(t);
                    double angleToNormal = Vector3d.VectorAngle(plane.Normal, tangetVector);
                    double angleToNegativeNormal = Vector3d.VectorAngle(plane.Normal, -tangetVector);
                    

                    // If the normal is closer to the reversed tangent, negating the X axis while
                    // keeping Y reverses the normal (X × Y), so the plate faces along the curve
                    // direction.
                    if (angleToNormal > angleToNegativeNormal)
                    {
                        // Flip the plane to get the right side
                        plane = new Plane(plane.Origin, -plane.XAxis, plane.YAxis);
                    }

                    // The outline is passed as a one-item array with the part thickness and ID;
                    // the returned IDs are not used here.
                    var newPlateIds = CmdAddStiffenerCutout.defineCollarPlate(plane, new Curve[] { tilePlateCurve },
                                                                                part.thickness, stfnrRef, part.partId, "");

                }
            }
        }

        #region Utilities
        /// <summary>
        /// Matches exact height values only, so 80.0 gives "TP80" but 80.5 gives "UnknownTP".
        /// </summary>
        private static string getTilePlatePartName(double height1)
        {
            switch (height1)
            {
                case 60: return "TP60";
                case 80: return "TP80";
                case 100: return "TP100";
                case 120: return "TP120";
                default: return "UnknownTP";
            }
        }

        private static Curve getTilePlateCurve(double width1, double height1, double thickness)
        {
            // Variables, Dimensions based on height1
            var (plateOffsetXY, plateHeight, plateWidth) = getTilePlateDimensions(height1);

            var outerCurve = buildTilePlateCurve(width1, plateWidth, plateHeight, plateOffsetXY, thickness);

            return outerCurve;
        }

        /// <summary>
        /// Traces a plateWidth × plateHeight outline clockwise from its bottom-left corner, with
        /// the two right-hand corners rounded at radius 10 and a square left side on x = width1/2;
        /// plateHeight must be at least 20 for the right side to stay in order.
        /// </summary>
        private static Curve buildTilePlateCurve(double width1, int plateWidth, int plateHeight, int bottomOffset, double thickness)
        {
            int radius = 10;

            Point3d bottomLeft = new Point3d(width1 / 2, bottomOffset, 0);
            Point3d bottomRight = bottomLeft + new Point3d(plateWidth - radius, 0, 0);
            // Point at -45 degrees on a circle of radius 10 centred at (bottomRight.X,
            // bottomRight.Y + 10), making the arc a quarter circle.
            Point3d bottomRightRadius = bottomRight + new Point3d(0, radius, 0) + new Point3d(radius / Math.Sqrt(2), -radius / Math.Sqrt(2), 0);
            Point3d TopRight = bottomRight + new Point3d(radius, radius, 0);
            Point3d TopRightTop = TopRight + new Point3d(0, plateHeight - 2 * radius, 0);
            Point3d TopLeftRadius = TopRightTop + new Point3d(-radius, 0, 0) + new Point3d(radius / Math.Sqrt(2), radius / Math.Sqrt(2), 0);
            Point3d TopLeft = TopRightTop + new Point3d(-radius, radius, 0);
            // Example for height1 80, width1 100: (20, 40, 60) gives corners (50,20), (100,20),
            // (110,30), (110,50), (100,60) and (50,60).
            Point3d TopLeftBottom = bottomLeft + new Point3d(0, plateHeight, 0);


            var crvOne = new Line(bottomLeft, bottomRight).ToNurbsCurve();
            var crvTwo = new Arc(bottomRight, bottomRightRadius, TopRight).ToNurbsCurve();
            var crvThree = new Line(TopRight, TopRightTop).ToNurbsCurve();
            var crvFour = new Arc(TopRightTop, TopLeftRadius, TopLeft).ToNurbsCurve();
            var crvFive = new Line(TopLeft, TopLeftBottom).ToNurbsCurve();
            var crvSix = new Line(TopLeftBottom, bottomLeft).ToNurbsCurve();

            // Only the first joined curve is kept; the six pieces share end points, so the join
            // normally yields one closed curve.
            var outCrv = Curve.JoinCurves(new Curve[] { crvOne, crvTwo, crvThree, crvFour, crvFive, crvSix }, 0.1)[0];

            // put plate at top
            outCrv.Transform(Transform.Translation(new Vector3d(0, -thickness, 0)));

            // Mirroring in the world YZ plane negates X, so after the downward shift by thickness
            // the example plate spans x = -110 to -50.
            outCrv.Transform(Transform.Mirror(Plane.WorldYZ));

            return outCrv;
        }

        /// <summary>
        /// Returns (bottom offset, height, width); (-1, -1, -1) marks an unlisted height.
        /// </summary>
        private static (int plateOffsetXY, int plateHeight, int plateWidth) getTilePlateDimensions(double height1)
        {
            switch (height1)
            {
                case 60: return (20, 25, 50);
                case 80: return (20, 40, 60);
                case 100: return (40, 40, 60);
                case 120: return (40, 60, 60);
                default: return (-1, -1, -1);
            }
        }

        /// <summary>
        /// Projects the curve midpoint onto the surface, then back onto the curve, returning the
        /// curve point nearest that surface point.
        /// </summary>
        private static Point3d getClosestSweepCurvePt(Brep surfaceBrep, Curve rawSweepCurve)
        {
            var forwardPointer = rawSweepCurve.PointAtNormalizedLength(.5);
            var closestSurfacePt = surfaceBrep.ClosestPoint(forwardPointer);
            rawSweepCurve.ClosestPoint(closestSurfacePt, out double t);
            forwardPointer = rawSweepCurve.PointAt(t);

            return forwardPointer;
        }
        #endregion
    }
}
