/*
 * Adds bend-marker curves to surfaces the user picks, but only while a window named "EditPartForm"
 * is open. Run first loops over the selection prompt, where the option flips a saved text-format
 * setting and prompts again. For each picked surface it builds a curve midway between the two
 * longest edges and measures a radius and angle from a cross-section arc. It then adds the curve
 * to the document, names it with that label and passes it to EditPartForm.RunAddMarker.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.View.Commands
{
    public class CmdAddBendMark : Command
    {
        public CmdAddBendMark()
        {
            Instance = this;
        }
        public static CmdAddBendMark Instance { get; private set; }

        public override string EnglishName
        {
            get { return "nsAddBendMark"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // A null lookup in the open-forms collection means no form with that name is currently
            // shown.
            if (System.Windows.Forms.Application.OpenForms["EditPartForm"] == null)
            {
                csLogger.showMB("This command can be used while Edit Part window is opened!");
                return Result.Cancel;
            }
            return Run(doc);
        }

        internal static Result Run(RhinoDoc doc)
        {
            ObjRef[] objRefs;
            // Each pass builds a new GetObject, so the option is shown with the format value saved
            // on the previous pass; any result other than an option click or picked objects
            // returns Cancel.
            while (true)
            {
                GetObject getObject = new GetObject();
                getObject.SetCommandPrompt("Select bend surface(s)");
                getObject.AcceptNothing(false);
                getObject.GeometryFilter = ObjectType.Surface;
                getObject.AddOption("MarkerTextFormat", Properties.Settings.Default.bendMarkerTextFormat);
                // At least one surface is required and there is no upper limit.
                GetResult result = getObject.GetMultiple(1, 0);
                if (result == GetResult.Option)
                {
                    if (Properties.Settings.Default.bendMarkerTextFormat == "OnlyAngle")
                        Properties.Settings.Default.bendMarkerTextFormat = "RadiusAndAngle";
                    else
                        Properties.Settings.Default.bendMarkerTextFormat = "OnlyAngle";
                    Properties.Settings.Default.Save();
                    continue;
                }
                if (result == GetResult.Object)
                {
                    objRefs = getObject.Objects();
                    break;
                }
                return Result.Cancel;
            }

            bool markerAdded = false;
            foreach (var objRef in objRefs)
            {
                Curve crv = GetTweenCurve(objRef);

                var (radius, angle) = GetRadiusAndAngle(objRef);
                // Both values are rounded integers, so a surface whose arc rounds to radius 0 and
                // angle 0 is rejected; markers already added for earlier surfaces in the same
                // selection stay in the document.
                if (radius == 0 && angle == 0)
                {
                    csLogger.showMB("Please select a bend surface!");
                    return Result.Failure;
                }

                var id = doc.Objects.AddCurve(crv);
                var addedCrv = new ObjRef(id).Object();
                // For example, angle 90 and radius 5 give "Bend 90° Radius 5", or just "Bend 90°"
                // in the OnlyAngle format.
                addedCrv.Attributes.Name = (Properties.Settings.Default.bendMarkerTextFormat == "OnlyAngle") ? $"Bend {angle}°" : $"Bend {angle}° Radius {radius}";
                addedCrv.CommitChanges();

                // Each marker curve is passed to the form on its own, one call per surface.
                EditPartForm.RunAddMarker((new ObjRef[] { new ObjRef(addedCrv.Id) }));

                markerAdded = true;
            }

            if (markerAdded)
                csLogger.showMB("Bend marker(s) added!");

            return Result.Success;
        }

        /// <summary>
        /// Cuts the face with a plane perpendicular to the middle of its longest edge and fits a
        /// three-point arc through the start, midpoint and end of the first section curve.
        /// Convert.ToInt32 rounds half to even, so a radius of 4.5 gives 4 and an angle of 89.5
        /// gives 90.
        /// </summary>
        private static (double, double) GetRadiusAndAngle(ObjRef srfRef)
        {
            var face = srfRef.Geometry() as BrepFace;
            var brep = face.DuplicateFace(true);
            var edge = brep.Edges.OrderByDescending(r => r.GetLength()).First();
            edge.PerpendicularFrameAt(edge.Domain.Mid, out Plane plane);
            Intersection.BrepPlane(brep, plane, 0.1, out Curve[] curves, out Point3d[] pts);
            Arc arc = new Arc(curves[0].PointAtStart, curves[0].PointAtNormalizedLength(0.5), curves[0].PointAtEnd);
            int rad = Convert.ToInt32(arc.Radius);
            int ang = Convert.ToInt32(arc.AngleDegrees);
            return (rad, ang);
        }

        /// <summary>
        /// The two longest edges are taken as the sides of the bend, and one tween curve is made
        /// between them. A tween shorter than 20 units is replaced by ManualTween, and the result
        /// is pulled onto the face, keeping the first piece.
        /// </summary>
        private static Curve GetTweenCurve(ObjRef srfRef)
        {
            var face = srfRef.Geometry() as BrepFace;
            var brep = face.DuplicateFace(true);
            var edges = brep.Edges.OrderByDescending(r => r.GetLength()).Take(2).ToList<BrepEdge>();
            var tweens = Curve.CreateTweenCurves(edges[0], edges[1], 1, 0.1);
            var tween = tweens[0];
            if (tween.GetLength() < 20)
            {
                //invalid tween length
                tween = ManualTween(edges[0], edges[1]);
            }
            return Curve.PullToBrepFace(tween, face, 0.1)[0];
        }

        /// <summary>
        /// Copies the first edge and shifts it by half the vector from its midpoint to the closest
        /// point on the second edge, so it lies halfway between the two edges at their middle.
        /// </summary>
        private static Curve ManualTween(BrepEdge crv1, BrepEdge crv2)
        {
            Curve tweenCrv = crv1.DuplicateCurve();
            crv2.ClosestPoint(tweenCrv.PointAtNormalizedLength(0.5), out double t);
            Vector3d translateVec = (crv2.PointAt(t) - tweenCrv.PointAtNormalizedLength(0.5));
            translateVec = translateVec / 2;
            tweenCrv.Translate(translateVec);
            return tweenCrv;
        }
    }
}
