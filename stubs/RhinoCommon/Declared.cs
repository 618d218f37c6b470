// Stand-in for RhinoCommon: types the plug-in names (members are added where the callers use them).
using System;
using System.Collections.Generic;

namespace Rhino.DocObjects
{
    public class RhinoObjectEventArgs : EventArgs
    {
        public RhinoObject TheObject { get; internal set; }
        public Guid ObjectId => TheObject.Id;
    }

    public class RhinoTransformObjectsEventArgs : EventArgs
    {
        public RhinoObject[] Objects { get; internal set; }
    }
}

namespace Rhino.Display
{
    public class RhinoView { }
    public class RhinoPageView : RhinoView { }
    public class ViewCaptureSettings { }
}

namespace Rhino.Geometry
{
    public enum TextJustification { None = 0, Left = 1, Center = 2, Right = 4, Bottom = 65536, Middle = 131072, Top = 262144, BottomLeft = 65537, BottomCenter = 65538, BottomRight = 65540, MiddleLeft = 131073, MiddleCenter = 131074, MiddleRight = 131076, TopLeft = 262145, TopCenter = 262146, TopRight = 262148 }
    public enum CurveEnd { None = 0, Start = 1, End = 2, Both = 3 }
    public enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, BrepTrim = 4, BrepLoop = 5 }

    public struct ComponentIndex
    {
        public ComponentIndexType ComponentIndexType;
        public int Index;
    }

    [Serializable]
    public struct Sphere
    {
        public Point3d Center;
        public double Radius;
        public Sphere(Point3d center, double radius) { Center = center; Radius = radius; }
    }

    [Serializable]
    public class TextEntity : GeometryBase
    {
        public override bool Transform(Transform xform) => true;
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
    }

    [Serializable]
    public class Mesh : GeometryBase
    {
        public override bool Transform(Transform xform) => true;
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
    }
}

namespace Rhino.Input.Custom
{
    public class GetPointDrawEventArgs : EventArgs
    {
        public Rhino.Display.DisplayPipeline Display { get; } = new Rhino.Display.DisplayPipeline();
        public Geometry.Point3d CurrentPoint { get; internal set; }
    }
}
