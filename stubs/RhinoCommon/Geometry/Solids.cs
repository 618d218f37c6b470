// Stand-in for RhinoCommon (spheres and meshes), written from TalnoLor's calls.
// Neither is planar: what would need a surface kernel or a mesher answers as Rhino does when it finds nothing; a sphere
// meets a planar face in a circle, which the brep/brep intersection gives.
using System;

namespace Rhino.Geometry
{
    [Serializable]
    public struct Sphere
    {
        public Point3d Center;
        public double Radius;
        public Sphere(Point3d center, double radius) { Center = center; Radius = radius; }
        /// <summary>A brep without faces that holds the sphere: only a brep/brep intersection with planar faces reads it.</summary>
        public Brep ToBrep() => new Brep { Ball = this };
    }

    [Serializable]
    public class Mesh : GeometryBase
    {
        public static Mesh[] CreateFromBrep(Brep brep) => new Mesh[0];
        public override bool Transform(Transform xform) => true;
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Mesh;
    }
}
