/*
 * Transforms a point indirectly: a radius-5 circle centred on it in world XY is transformed, and
 * the centre of its bounding box is returned.
 */
using Rhino.Geometry;

namespace TalnoLor.Logic.Extensions
{
    static class Point3dExtensions
    {
        internal static Point3d Xform(this Point3d input,Transform xform)
        {
            var circle = new Circle(Plane.WorldXY,input, 5);
            var curve = circle.ToNurbsCurve();
            curve.Transform(xform);
            return curve.GetBoundingBox(true).Center;
        }
    }
}
