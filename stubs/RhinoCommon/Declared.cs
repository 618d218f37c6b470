// Stand-in for RhinoCommon: types the plug-in names (members are added where the callers use them).
using System;
using System.Collections.Generic;
using System.Linq;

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


    /// <summary>A text (see Annotations.cs for how its box is estimated).</summary>
    [Serializable]
    public class TextEntity : AnnotationBase
    {
        public DocObjects.Font Font { get; set; }
        public TextJustification Justification { get; set; }
        public override bool Transform(Transform xform)
        {
            TextHeight *= (xform * (Plane.Origin + Plane.YAxis) - xform * Plane.Origin).Length;
            return Plane.Transform(xform);
        }
        /// <summary>
        /// The box is estimated from the character count (0.6 × height per character, 1.6 × height
        /// line spacing), not measured from the font's glyphs as in Rhino; e.g. "123" at height 2
        /// gives 3.6 by 2.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var lines = (Text ?? "").Split('\n');
            double w = 0.6 * TextHeight * lines.Max(l => l.Length), h = TextHeight * (1 + 1.6 * (lines.Length - 1));
            var j = (int)Justification;
            double x = (j & 2) != 0 ? -w / 2 : (j & 4) != 0 ? -w : 0, y = (j & 131072) != 0 ? -h / 2 : (j & 262144) != 0 ? -h : 0;
            return new BoundingBox(new[] { Plane.PointAt(x, y), Plane.PointAt(x + w, y), Plane.PointAt(x, y + h), Plane.PointAt(x + w, y + h) });
        }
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
