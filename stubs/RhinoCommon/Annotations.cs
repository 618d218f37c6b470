// Stand-in for RhinoCommon (texts, dimensions, dimension styles, fonts), written from TalnoLor's calls.
// Annotations keep their plane and points and transform for real. A text's box is estimated from its characters
// (0.6 × height wide each, lines 1.6 × height apart), as there are no font metrics here; every font family asked for
// counts as installed.
using System;
using System.Globalization;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Geometry
{
    public enum AnnotationType { Unset, Aligned, Angular, Diameter, Radius, Rotated, Ordinate, ArcLen, CenterMark, Text, Leader, Angular3pt }

    [Serializable]
    public abstract class AnnotationBase : GeometryBase
    {
        public Plane Plane;
        public string Text { get; set; } = "";
        public double TextHeight { get; set; } = 1;
        public double DimensionScale { get; set; } = 1;
    }

    [Serializable]
    public abstract class Dimension : AnnotationBase { }

    [Serializable]
    public class AngularDimension : Dimension
    {
        Arc arc;
        readonly double offset;
        public AngularDimension(Arc arc, double offset) { this.arc = arc; this.offset = offset; Plane = arc.Plane; }
        /// <summary>The angle in radians.</summary>
        public double NumericValue => arc.Angle;
        /// <summary>
        /// The style is ignored here: the text is always degrees with up to two decimals, e.g. an
        /// angle of π/2 gives "90°", while Rhino formats it by the style's settings.
        /// </summary>
        public string GetAngleDisplayText(DimensionStyle style) => (arc.Angle * 180 / Math.PI).ToString("0.##", CultureInfo.InvariantCulture) + "°";
        public override bool Transform(Transform xform)
        {
            double scale = (xform * (arc.Center + arc.Plane.XAxis) - xform * arc.Center).Length;
            arc.Plane.Transform(xform);
            arc.Radius *= scale;
            Plane = arc.Plane;
            return true;
        }
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var a = arc;
            a.Radius += offset;
            return a.ToNurbsCurve().GetBoundingBox(accurate);
        }
    }

    [Serializable]
    public class RadialDimension : Dimension
    {
        Point3d center, radiusPoint, dimLinePoint;
        public AnnotationType AnnotationType { get; set; }
        /// <summary>
        /// The dimension style is dropped here, whereas Rhino's dimension takes its style from it.
        /// </summary>
        public static RadialDimension Create(DimensionStyle dimStyle, AnnotationType dimtype, Plane plane, Point3d centerPoint, Point3d radiusPoint, Point3d dimlinepoint) =>
            new RadialDimension { Plane = plane, AnnotationType = dimtype, center = centerPoint, radiusPoint = radiusPoint, dimLinePoint = dimlinepoint };
        public override bool Transform(Transform xform)
        {
            Plane.Transform(xform);
            center = xform * center; radiusPoint = xform * radiusPoint; dimLinePoint = xform * dimLinePoint;
            return true;
        }
        /// <summary>
        /// The box spans only the three points, without the text and arrows that Rhino's box
        /// includes.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { center, radiusPoint, dimLinePoint });
    }
    [Serializable]
    public class LinearDimension : Dimension
    {
        Point3d point1, point2, dimLinePoint;
        /// <summary>
        /// Only the plane and the three points are kept; Rhino uses the type, style, horizontal
        /// direction and rotation too.
        /// </summary>
        public static LinearDimension Create(AnnotationType dimtype, DimensionStyle dimStyle, Plane plane, Vector3d horizontal, Point3d defpoint1, Point3d defpoint2, Point3d dimlinepoint, double rotationInPlane) =>
            new LinearDimension { Plane = plane, point1 = defpoint1, point2 = defpoint2, dimLinePoint = dimlinepoint };
        public override bool Transform(Transform xform)
        {
            Plane.Transform(xform);
            point1 = xform * point1; point2 = xform * point2; dimLinePoint = xform * dimLinePoint;
            return true;
        }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { point1, point2, dimLinePoint });
    }

    [Serializable]
    public class Leader : AnnotationBase
    {
        internal Point3d[] Points = new Point3d[0];
        public override bool Transform(Transform xform)
        {
            Plane.Transform(xform);
            Points = Points.Select(p => xform * p).ToArray();
            return true;
        }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Points);
    }
}

namespace Rhino.DocObjects
{
    [Serializable]
    public class Font
    {
        public string FaceName { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        internal Font(string faceName, bool bold, bool italic) { FaceName = faceName; Bold = bold; Italic = italic; }
        /// <summary>The family in its four faces.</summary>
        public static Font[] InstalledFonts(string familyName) =>
            new[] { new Font(familyName, false, false), new Font(familyName, true, false), new Font(familyName, false, true), new Font(familyName, true, true) };
    }

    public class DimensionStyle
    {
        public string Name { get; internal set; }
        public int Index { get; internal set; }
    }
}

namespace Rhino.DocObjects.Tables
{
    /// <summary>The dimension styles; a document starts with "Default".</summary>
    public class DimStyleTable : System.Collections.Generic.IEnumerable<DimensionStyle>
    {
        readonly System.Collections.Generic.List<DimensionStyle> styles = new System.Collections.Generic.List<DimensionStyle> { new DimensionStyle { Name = "Default", Index = 0 } };
        int current;
        public DimensionStyle Current => styles[current];
        public bool SetCurrent(int index, bool quiet)
        {
            if (index < 0 || index >= styles.Count) return false;
            current = index;
            return true;
        }
        public System.Collections.Generic.IEnumerator<DimensionStyle> GetEnumerator() => styles.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
