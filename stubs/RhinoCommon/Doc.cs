// Stand-in for RhinoCommon (the document and its tables), written from TalnoLor's calls. Everything lives in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        static RhinoDoc active;
        public static RhinoDoc ActiveDoc { get => active ?? (active = new RhinoDoc()); set => active = value; }

        public ObjectTable Objects { get; }
        public LayerTable Layers { get; } = new LayerTable();
        public StringTable Strings { get; } = new StringTable();
        public ViewTable Views { get; } = new ViewTable();
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = Math.PI / 180;

        public RhinoDoc() { Objects = new ObjectTable(this); }
    }
}

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20, Annotation = 0x200,
        InstanceReference = 0x1000, TextDot = 0x2000, PolysrfFilter = 0x200000, EdgeFilter = 0x400000,
        Extrusion = 0x40000000, AnyObject = 0xFFFFFFFF
    }

    public enum ObjectColorSource { ColorFromLayer, ColorFromObject, ColorFromMaterial, ColorFromParent }

    public class ObjectAttributes
    {
        readonly Dictionary<string, string> userStrings = new Dictionary<string, string>();
        public int LayerIndex { get; set; }
        public ObjectColorSource ColorSource { get; set; }
        public Color ObjectColor { get; set; } = Color.Black;
        public string GetUserString(string key) => userStrings.TryGetValue(key, out var v) ? v : null;
        public bool SetUserString(string key, string value)
        {
            if (value == null) userStrings.Remove(key); else userStrings[key] = value;
            return true;
        }
        public ObjectAttributes Duplicate()
        {
            var a = (ObjectAttributes)MemberwiseClone();
            typeof(ObjectAttributes).GetField(nameof(userStrings), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(a, new Dictionary<string, string>(userStrings));
            return a;
        }
    }

    public class RhinoObject
    {
        internal RhinoDoc Document;
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public GeometryBase Geometry { get; internal set; }
        public ObjectAttributes Attributes { get; set; } = new ObjectAttributes();
        public bool IsDeleted { get; internal set; }
        bool selected;
        public int IsSelected(bool checkSubObjects) => selected ? 2 : 0;
        public int Select(bool on) { selected = on; return on ? 1 : 0; }
        public ObjectType ObjectType =>
            Geometry is Curve ? ObjectType.Curve :
            Geometry is Brep b ? (b.Faces.Count == 1 ? ObjectType.Surface | ObjectType.Brep : ObjectType.Brep | ObjectType.PolysrfFilter) :
            Geometry is Geometry.Point ? ObjectType.Point :
            Geometry is TextDot ? ObjectType.TextDot : ObjectType.None;
        public bool CommitChanges() => Document != null && !IsDeleted;
    }

    public class ObjRef
    {
        readonly RhinoDoc doc;
        public Guid ObjectId { get; }
        internal Point3d? Picked;
        public ObjRef(Guid id) { doc = RhinoDoc.ActiveDoc; ObjectId = id; }
        public RhinoObject Object() => doc.Objects.Find(ObjectId);
        public GeometryBase Geometry() => Object()?.Geometry;
        public Curve Curve() => Geometry() as Curve;
        public Brep Brep() => Geometry() as Brep;
        public Point3d SelectionPoint() => Picked ?? Point3d.Unset;
    }

    public class Layer
    {
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public int Index { get; internal set; } = -1;
        public string Name { get; set; }
        public Color Color { get; set; } = Color.Black;
        public Guid ParentLayerId { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsLocked { get; set; }
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc doc;
        readonly List<RhinoObject> objects = new List<RhinoObject>();
        internal ObjectTable(RhinoDoc doc) { this.doc = doc; }

        public RhinoObject Find(Guid objectId) => objects.FirstOrDefault(o => o.Id == objectId && !o.IsDeleted);
        public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive) =>
            this.Where(o => string.Equals(o.Attributes.GetUserString(key), value, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)).ToArray();
        public IEnumerator<RhinoObject> GetEnumerator() => objects.Where(o => !o.IsDeleted).ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable : IEnumerable<Layer>
    {
        readonly List<Layer> layers = new List<Layer>();
        public int Count => layers.Count;
        public Layer this[int index] => layers[index];

        public int Add(Layer layer)
        {
            if (string.IsNullOrEmpty(layer.Name) || layers.Any(l => l.ParentLayerId == layer.ParentLayerId && l.Name == layer.Name)) return -1;
            layer.Index = layers.Count;
            layers.Add(layer);
            return layer.Index;
        }
        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });

        string FullPath(Layer l)
        {
            var parent = layers.FirstOrDefault(p => p.Id == l.ParentLayerId);
            return parent == null ? l.Name : FullPath(parent) + "::" + l.Name;
        }
        public int FindByFullPath(string layerPath, int notFoundReturnValue) =>
            layers.FirstOrDefault(l => FullPath(l) == layerPath)?.Index ?? notFoundReturnValue;

        public IEnumerator<Layer> GetEnumerator() => layers.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StringTable
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public string GetValue(string key) => values.TryGetValue(key, out var v) ? v : null;
        public string SetString(string key, string value)
        {
            values.TryGetValue(key, out var old);
            values[key] = value;
            return old;
        }
    }

    public class ViewTable
    {
        public void Redraw() { }
    }
}
