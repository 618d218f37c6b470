// Stand-in for RhinoCommon (the document, its objects and tables), written from TalnoLor's calls. Everything lives in memory.
// Events are raised as Rhino raises them: adding raises AddRhinoObject once the object is in the table; deleting marks the
// object deleted, takes it out of the table and raises DeleteRhinoObject (a handler may add a copy back); Objects.Transform
// raises BeforeTransformObjects, then (deleteOriginal) replaces the object: the old one is deleted and the moved one added with
// the same id and attributes. There is no .3dm writer: SaveAs answers false, and Undo has nothing to undo.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    /// <summary>
    /// Only some of Rhino's unit systems are listed here, and the numbers given match Rhino's, so a
    /// value cast from a stored integer keeps its meaning.
    /// </summary>
    public enum UnitSystem { None = 0, Microns = 1, Millimeters = 2, Centimeters = 3, Meters = 4, Kilometers = 5, Inches = 8, Feet = 9 }

    public class RhinoDoc : IDisposable
    {
        static RhinoDoc active;
        /// <summary>
        /// The getter makes a new document with views when none is set, so here it never answers
        /// null, while Rhino's ActiveDoc can be null when no document is active.
        /// </summary>
        public static RhinoDoc ActiveDoc { get => active ?? (active = new RhinoDoc()); set => active = value; }

        public static event EventHandler<RhinoObjectEventArgs> AddRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> DeleteRhinoObject;
        public static event EventHandler<RhinoTransformObjectsEventArgs> BeforeTransformObjects;
        internal void OnAdd(RhinoObject o) => AddRhinoObject?.Invoke(this, new RhinoObjectEventArgs { TheObject = o });
        internal void OnDelete(RhinoObject o) => DeleteRhinoObject?.Invoke(this, new RhinoObjectEventArgs { TheObject = o });
        internal void OnBeforeTransform(RhinoObject[] objects) => BeforeTransformObjects?.Invoke(this, new RhinoTransformObjectsEventArgs { Objects = objects });

        public ObjectTable Objects { get; }
        public LayerTable Layers { get; } = new LayerTable();
        public GroupTable Groups { get; }
        public DimStyleTable DimStyles { get; } = new DimStyleTable();
        public StringTable Strings { get; } = new StringTable();
        public ViewTable Views { get; }
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = Math.PI / 180;
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
        public UnitSystem PageUnitSystem { get; set; } = UnitSystem.Millimeters;
        public bool ModelSpaceAnnotationScalingEnabled { get; set; } = true;
        public bool LayoutSpaceAnnotationScalingEnabled { get; set; } = true;
        /// <summary>File name and full path; null while the document was never saved.</summary>
        public string Name { get; internal set; }
        public string Path { get; internal set; }
        /// <summary>
        /// Always false here, since no document is ever loading; in Rhino it is true while a
        /// document is still being created or opened.
        /// </summary>
        public bool IsInitializing => false;

        /// <summary>
        /// RhinoCommon gives RhinoDoc no public constructor: its documents come from calls such as
        /// Create, CreateHeadless or Open. This stub's constructor makes a document that has views.
        /// </summary>
        public RhinoDoc() : this(true) { }
        RhinoDoc(bool withViews)
        {
            Objects = new ObjectTable(this);
            Groups = new GroupTable(this);
            Views = new ViewTable(this, withViews);
        }

        /// <summary>A new document without views.</summary>
        public static RhinoDoc CreateHeadless(string file3dmTemplatePath) => new RhinoDoc(false);
        /// <summary>There is no .3dm writer here: nothing is written and the answer is false.</summary>
        public bool SaveAs(string file3dmPath) => false;
        public bool Undo() => false;
        /// <summary>Nothing is held outside memory, so there is nothing to release.</summary>
        public void Dispose() { }
    }
}

namespace Rhino.DocObjects
{
    /// <summary>
    /// Only some of Rhino's object types and filters are listed, each with Rhino's bit value, so
    /// masks combined from them test the same bits.
    /// </summary>
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20, Annotation = 0x200,
        InstanceReference = 0x1000, TextDot = 0x2000, Grip = 0x4000, Detail = 0x8000, PolysrfFilter = 0x200000, EdgeFilter = 0x400000,
        Extrusion = 0x40000000, AnyObject = 0xFFFFFFFF
    }

    public enum ObjectColorSource { ColorFromLayer, ColorFromObject, ColorFromMaterial, ColorFromParent }
    public enum ObjectPlotColorSource { PlotColorFromLayer, PlotColorFromObject, PlotColorFromDisplay }
    public enum ObjectPlotWeightSource { PlotWeightFromLayer, PlotWeightFromObject }
    public enum ObjectMode { Normal, Hidden, Locked }

    [Serializable]
    public class ObjectAttributes
    {
        Dictionary<string, string> userStrings = new Dictionary<string, string>();
        public Guid ObjectId { get; internal set; }
        public string Name { get; set; }
        public int LayerIndex { get; set; }
        public ObjectMode Mode { get; set; }
        public ObjectColorSource ColorSource { get; set; }
        // colours are kept as ARGB numbers: serialized attributes hold RhinoCommon types only
        int objectColor = Color.Black.ToArgb(), plotColor = Color.Black.ToArgb();
        public Color ObjectColor { get => Color.FromArgb(objectColor); set => objectColor = value.ToArgb(); }
        public ObjectPlotColorSource PlotColorSource { get; set; }
        public Color PlotColor { get => Color.FromArgb(plotColor); set => plotColor = value.ToArgb(); }
        public ObjectPlotWeightSource PlotWeightSource { get; set; }
        public double PlotWeight { get; set; }
        public int DisplayOrder { get; set; }
        public int WireDensity { get; set; } = 1;
        /// <summary>The viewport (a page or detail) the object lives in; empty for model space.</summary>
        public Guid ViewportId { get; set; }

        // keys compare without case, as in openNURBS
        string Key(string key) => userStrings.Keys.FirstOrDefault(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase)) ?? key;
        public string GetUserString(string key) => userStrings.TryGetValue(Key(key), out var v) ? v : null;
        public bool SetUserString(string key, string value)
        {
            key = Key(key);
            if (string.IsNullOrEmpty(value)) userStrings.Remove(key); else userStrings[key] = value;
            return true;
        }
        public bool DeleteUserString(string key) => userStrings.Remove(Key(key));
        public void DeleteAllUserStrings() => userStrings.Clear();
        public NameValueCollection GetUserStrings()
        {
            var c = new NameValueCollection();
            foreach (var kv in userStrings) c.Add(kv.Key, kv.Value);
            return c;
        }
        public ObjectAttributes Duplicate()
        {
            var a = (ObjectAttributes)MemberwiseClone();
            a.userStrings = new Dictionary<string, string>(userStrings);
            return a;
        }
    }

    public class RhinoObject
    {
        static uint nextSerial = 1;
        /// <summary>The serial number the next object made will get; numbers only grow.</summary>
        public static uint NextRuntimeSerialNumber => nextSerial;
        public uint RuntimeSerialNumber { get; } = nextSerial++;

        internal RhinoDoc Document;
        ObjectAttributes attributes = new ObjectAttributes();
        bool selected;
        public Guid Id { get; internal set; } = Guid.NewGuid();
        GeometryBase geometry, edited;
        public GeometryBase Geometry
        {
            get => edited ?? geometry;
            internal set { geometry = value; edited = null; if (value != null) value.DocObject = this; }
        }
        /// <summary>As in Rhino, an edit of Geometry stays on this object until CommitChanges; the document keeps its own geometry and a new look-up finds that.</summary>
        internal void Edit(GeometryBase g)
        {
            if (g != geometry || edited != null) return;
            geometry = ObjectTable.Copy(g); geometry.DocObject = this; edited = g; g.DocObject = null;
        }
        internal RhinoObject Found() { edited = null; return this; }
        public ObjectAttributes Attributes
        {
            get => attributes;
            set { attributes = value ?? new ObjectAttributes(); attributes.ObjectId = Id; }
        }
        public string Name { get => attributes.Name; set => attributes.Name = value; }
        public bool IsDeleted { get; internal set; }
        public bool IsHidden => attributes.Mode == ObjectMode.Hidden;
        public bool IsLocked => attributes.Mode == ObjectMode.Locked;
        /// <summary>
        /// checkSubObjects is ignored, and a selected object always answers 2 (selected and
        /// highlighted). Rhino can also answer 1 for a selected object that is not highlighted, and
        /// 3 when checkSubObjects is true and only sub-objects are selected.
        /// </summary>
        public int IsSelected(bool checkSubObjects) => selected ? 2 : 0;
        /// <summary>Hidden and locked objects can't be selected (answer 0).</summary>
        public int Select(bool on, bool syncHighlights = true)
        {
            if (on && attributes.Mode != ObjectMode.Normal) return 0;
            selected = on;
            return on ? 1 : 0;
        }
        /// <summary>A brep object is a brep (single faces and polysurfaces alike); the filters below also match it as a surface or polysurface.</summary>
        public virtual ObjectType ObjectType => Geometry is Brep ? ObjectType.Brep : Filter;
        internal ObjectType Filter =>
            Geometry is Curve ? ObjectType.Curve :
            Geometry is Brep b ? (b.Faces.Count == 1 ? ObjectType.Surface | ObjectType.Brep : ObjectType.Brep | ObjectType.PolysrfFilter) :
            Geometry is Surface ? ObjectType.Surface :
            Geometry is Geometry.Point ? ObjectType.Point :
            Geometry is TextDot ? ObjectType.TextDot :
            Geometry is Mesh ? ObjectType.Mesh :
            Geometry is AnnotationBase ? ObjectType.Annotation : ObjectType.None;
        /// <summary>Puts a held edit of Geometry into the document (attributes are edited in place) and checks the object is still in a document.</summary>
        public bool CommitChanges()
        {
            attributes.ObjectId = Id;
            if (edited != null) Geometry = edited;
            return Document != null && !IsDeleted;
        }
        public GeometryBase DuplicateGeometry() => ObjectTable.Copy(Geometry);
        public int[] GetGroupList() => Document?.Groups.GroupsOf(Id) ?? new int[0];
        /// <summary>Objects here have no sub-objects (polysurfaces are not split into faces).</summary>
        public RhinoObject[] GetSubObjects() => new RhinoObject[0];
        internal static RhinoObject For(GeometryBase g) =>
            g is Curve ? new CurveObject() : g is TextEntity ? new TextObject() : g is AngularDimension ? new AngularDimensionObject() :
            g is Dimension ? new DimensionObject() : g is AnnotationBase ? new AnnotationObjectBase() : g is DetailView ? new DetailViewObject() : new RhinoObject();
    }

    public class CurveObject : RhinoObject
    {
        public Curve CurveGeometry => Geometry as Curve;
    }

    public class AnnotationObjectBase : RhinoObject
    {
        public AnnotationBase AnnotationGeometry => Geometry as AnnotationBase;
    }

    public class TextObject : AnnotationObjectBase
    {
        public TextEntity TextGeometry => Geometry as TextEntity;
    }

    public class DimensionObject : AnnotationObjectBase { }

    public class AngularDimensionObject : DimensionObject
    {
        public AngularDimension AngularDimensionGeometry => Geometry as AngularDimension;
    }

    /// <summary>Control points shown while editing; none are ever made here.</summary>
    public class GripObject : RhinoObject { }

    public class ObjRef
    {
        readonly RhinoDoc doc;
        public Guid ObjectId { get; }
        internal Point3d? Picked;
        public ObjRef(Guid id) : this(RhinoDoc.ActiveDoc, id) { }
        /// <summary>The object as it was when the reference was made: a deleted object stays reachable (Rhino keeps it for undo).</summary>
        readonly RhinoObject made;
        public ObjRef(RhinoDoc doc, Guid id) { this.doc = doc; ObjectId = id; made = doc?.Objects.Find(id); }
        public ObjRef(RhinoObject rhinoObject) : this(rhinoObject.Document ?? RhinoDoc.ActiveDoc, rhinoObject.Id) { }
        public RhinoObject Object() => doc.Objects.Find(ObjectId) ?? made;
        /// <summary>The object's geometry; for a picked face of a brep (a sub-object), that face.</summary>
        public GeometryBase Geometry() => Face >= 0 && Object()?.Geometry is Brep picked ? picked.Faces[Face] : Object()?.Geometry;
        public Curve Curve() => Geometry() as Curve;
        public Brep Brep() => Object()?.Geometry as Brep;
        internal int Face = -1;
        /// <summary>A surface object, the picked face of a brep, or the face of a single-face brep.</summary>
        public Surface Surface() => Object()?.Geometry is Brep b ? (Face >= 0 ? b.Faces[Face] : b.Faces.Count == 1 ? b.Faces[0] : null) : Geometry() as Surface;
        public Point3d SelectionPoint() => Picked ?? Point3d.Unset;
    }

    public class Layer
    {
        internal LayerTable Table;
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public int Index { get; internal set; } = -1;
        public string Name { get; set; }
        public Color Color { get; set; } = Color.Black;
        public Guid ParentLayerId { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsLocked { get; set; }
        /// <summary>Layers of linked (worksession) files; there are none here.</summary>
        public bool IsReference => false;
        public string FullPath => Table?.FullPath(this) ?? Name;
    }

    public class ObjectEnumeratorSettings
    {
        public bool NormalObjects { get; set; } = true;
        public bool LockedObjects { get; set; } = true;
        public bool HiddenObjects { get; set; }
        public string NameFilter { get; set; }
        public ObjectType ObjectTypeFilter { get; set; } = ObjectType.AnyObject;
    }

    public abstract class CommonComponentTable<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : CommonComponentTable<RhinoObject>
    {
        readonly RhinoDoc doc;
        readonly List<RhinoObject> objects = new List<RhinoObject>();
        internal ObjectTable(RhinoDoc doc) { this.doc = doc; }

        /// <summary>A deep copy (geometry classes are serializable).</summary>
        internal static T Copy<T>(T geometry) where T : class
        {
            if (geometry == null) return null;
            var f = new BinaryFormatter();
            using (var s = new MemoryStream())
            {
                f.Serialize(s, geometry);
                s.Position = 0;
                return (T)f.Deserialize(s);
            }
        }

        RhinoObject Put(GeometryBase geometry, ObjectAttributes attributes, Guid id)
        {
            var o = RhinoObject.For(geometry);
            o.Document = doc;
            if (id != Guid.Empty) o.Id = id;
            o.Geometry = geometry;
            o.Attributes = attributes?.Duplicate();
            objects.Add(o);
            // groups travel with the attributes: an object added with another's attributes joins its groups
            if (attributes != null && attributes.ObjectId != Guid.Empty)
                foreach (var g in doc.Groups.GroupsOf(attributes.ObjectId)) doc.Groups.AddToGroup(g, o.Id);
            doc.OnAdd(o);
            return o;
        }

        /// <summary>Adds a copy of the geometry; answers the new object's id (empty for no geometry).</summary>
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes = null) =>
            geometry == null ? Guid.Empty : Put(Copy(geometry), attributes, Guid.Empty).Id;
        public Guid AddBrep(Brep brep, ObjectAttributes attributes = null) => Add(brep, attributes);
        public Guid AddSurface(Surface surface, ObjectAttributes attributes = null) => Add(surface, attributes);
        public Guid AddCurve(Curve curve, ObjectAttributes attributes = null) => Add(curve, attributes);
        public Guid AddMesh(Mesh mesh, ObjectAttributes attributes = null) => Add(mesh, attributes);
        public Guid AddLine(Line line, ObjectAttributes attributes = null) => Add(new LineCurve(line), attributes);
        public Guid AddLine(Point3d from, Point3d to) => AddLine(new Line(from, to));
        public Guid AddCircle(Circle circle, ObjectAttributes attributes = null) => Add(new ArcCurve(circle), attributes);
        public Guid AddPoint(Point3d point, ObjectAttributes attributes = null) => Add(new Geometry.Point(point), attributes);
        public Guid[] AddPoints(IEnumerable<Point3d> points, ObjectAttributes attributes = null) => points.Select(p => AddPoint(p, attributes)).ToArray();
        public Guid AddTextDot(TextDot dot, ObjectAttributes attributes = null) => Add(dot, attributes);
        public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes = null) => Add(new TextDot(text, location), attributes);
        public Guid AddText(TextEntity text, ObjectAttributes attributes = null) => Add(text, attributes);
        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, TextJustification justification = TextJustification.None, ObjectAttributes attributes = null) =>
            Add(new TextEntity { Text = text, Plane = plane, TextHeight = height, Font = new Font(fontName, bold, italic), Justification = justification }, attributes);
        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, ObjectAttributes attributes) =>
            AddText(text, plane, height, fontName, bold, italic, TextJustification.None, attributes);
        public Guid AddAngularDimension(AngularDimension dimension, ObjectAttributes attributes = null) => Add(dimension, attributes);
        public Guid AddRadialDimension(RadialDimension dimension, ObjectAttributes attributes = null) => Add(dimension, attributes);
        public Guid AddLinearDimension(LinearDimension dimension, ObjectAttributes attributes = null) => Add(dimension, attributes);
        public Guid AddLeader(string text, Plane plane, IEnumerable<Point2d> points) =>
            Add(new Leader { Text = text, Plane = plane, Points = points.Select(p => plane.PointAt(p.X, p.Y)).ToArray() }, null);
        internal DetailViewObject AddDetail(DetailView detail, Guid pageViewportId) =>
            (DetailViewObject)Put(detail, new ObjectAttributes { ViewportId = pageViewportId }, Guid.Empty);

        public RhinoObject Find(Guid objectId) => objects.FirstOrDefault(o => o.Id == objectId)?.Found();
        public RhinoObject Find(uint runtimeSerialNumber) => objects.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber);
        public RhinoObject FindId(Guid id) => Find(id);
        /// <summary>Objects, hidden ones too, that carry the key with this value (no object matches a null value).</summary>
        public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive) =>
            objects.ToList().Where(o => value != null && string.Equals(o.Attributes.GetUserString(key), value, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)).ToArray();
        public RhinoObject[] FindByObjectType(ObjectType filter) => this.Where(o => (o.Filter & filter) != 0).ToArray();
        /// <summary>Objects drawn in the colour: their own colour, or their layer's.</summary>
        public RhinoObject[] FindByDrawColor(Color drawColor, bool includeLights) =>
            this.Where(o => DrawColor(o).ToArgb() == drawColor.ToArgb()).ToArray();
        /// <summary>
        /// Every colour source other than ColorFromObject is read as the layer's colour here. Rhino
        /// takes the material's or the parent's colour for ColorFromMaterial and ColorFromParent. A
        /// layer index outside the table falls back to the object's own colour.
        /// </summary>
        Color DrawColor(RhinoObject o) =>
            o.Attributes.ColorSource == ObjectColorSource.ColorFromObject || o.Attributes.LayerIndex < 0 || o.Attributes.LayerIndex >= doc.Layers.Count
                ? o.Attributes.ObjectColor : doc.Layers[o.Attributes.LayerIndex].Color;
        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) =>
            objects.ToList().Where(o => (o.Attributes.Mode == ObjectMode.Normal ? settings.NormalObjects : o.Attributes.Mode == ObjectMode.Locked ? settings.LockedObjects : settings.HiddenObjects)
                && (settings.NameFilter == null || settings.NameFilter == o.Name) && (o.Filter & settings.ObjectTypeFilter) != 0);
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => this.Where(o => o.IsSelected(false) > 0);
        /// <summary>The normal and locked objects, as ObjectEnumeratorSettings choose by default (hidden ones only through GetObjectList).</summary>
        public override IEnumerator<RhinoObject> GetEnumerator() => objects.Where(o => !o.IsHidden).ToList().GetEnumerator();

        public bool Select(Guid objectId, bool select = true, bool syncHighlight = true) => Find(objectId)?.Select(select, syncHighlight) > 0;
        public bool Select(ObjRef objref, bool select = true, bool syncHighlight = true) => Select(objref.ObjectId, select, syncHighlight);
        public int Select(IEnumerable<Guid> objectIds, bool select = true) => objectIds.Count(id => Select(id, select));
        public int UnselectAll()
        {
            int n = 0;
            foreach (var o in objects.Where(o => o.IsSelected(false) > 0)) { o.Select(false); n++; }
            return n;
        }

        bool SetMode(Guid id, ObjectMode mode, ObjectMode from)
        {
            var o = Find(id);
            if (o == null || o.Attributes.Mode != from) return false;
            o.Select(false);
            o.Attributes.Mode = mode;
            return true;
        }
        public bool Lock(Guid objectId, bool ignoreLayerMode) => SetMode(objectId, ObjectMode.Locked, ObjectMode.Normal);
        public bool Lock(RhinoObject obj, bool ignoreLayerMode) => Lock(obj.Id, ignoreLayerMode);
        public bool Unlock(Guid objectId, bool ignoreLayerMode) => SetMode(objectId, ObjectMode.Normal, ObjectMode.Locked);
        public bool Unlock(ObjRef objref, bool ignoreLayerMode) => Unlock(objref.ObjectId, ignoreLayerMode);
        public bool Hide(Guid objectId, bool ignoreLayerMode) => SetMode(objectId, ObjectMode.Hidden, ObjectMode.Normal);
        public bool Hide(ObjRef objref, bool ignoreLayerMode) => Hide(objref.ObjectId, ignoreLayerMode);
        public bool Show(Guid objectId, bool ignoreLayerMode) => SetMode(objectId, ObjectMode.Normal, ObjectMode.Hidden);
        public bool Show(ObjRef objref, bool ignoreLayerMode) => Show(objref.ObjectId, ignoreLayerMode);

        /// <summary>Marks the object deleted, takes it out of the table and raises DeleteRhinoObject. Locked objects stay.</summary>
        public bool Delete(RhinoObject obj, bool purgeHistory, bool quiet)
        {
            if (obj == null || obj.IsDeleted || !objects.Contains(obj) || obj.IsLocked) return false;
            obj.Select(false);
            obj.IsDeleted = true;
            objects.Remove(obj);
            doc.OnDelete(obj);
            return true;
        }
        public bool Delete(RhinoObject obj, bool quiet) => Delete(obj, false, quiet);
        public bool Delete(RhinoObject obj) => Delete(obj, false, true);
        public bool Delete(Guid objectId, bool purgeHistory, bool quiet) => Delete(Find(objectId), purgeHistory, quiet);
        public bool Delete(Guid objectId, bool quiet) => Delete(Find(objectId), false, quiet);
        public bool Delete(ObjRef objref, bool purgeHistory, bool quiet) => objref != null && Delete(Find(objref.ObjectId), purgeHistory, quiet);
        public bool Delete(ObjRef objref, bool quiet) => Delete(objref, false, quiet);
        public int Delete(IEnumerable<Guid> objectIds, bool quiet) => objectIds.ToList().Count(id => Delete(id, quiet));

        /// <summary>Puts the new geometry (a copy) in place of the object: the old one is deleted, the new one added with the same id and attributes.</summary>
        bool Swap(RhinoObject old, GeometryBase geometry, ObjectAttributes attributes)
        {
            if (old == null || geometry == null || !Delete(old, false, true)) return false;
            Put(geometry, attributes, old.Id);
            return true;
        }
        public bool Replace(Guid objectId, GeometryBase geometry) { var o = Find(objectId); return Swap(o, Copy(geometry), o?.Attributes); }
        public bool Replace(ObjRef objref, GeometryBase geometry) => Replace(objref.ObjectId, geometry);
        public bool Replace(Guid objectId, Curve curve) => Replace(objectId, (GeometryBase)curve);
        public bool Replace(Guid objectId, Brep brep) => Replace(objectId, (GeometryBase)brep);
        public bool Replace(ObjRef objref, Curve curve) => Replace(objref.ObjectId, (GeometryBase)curve);
        public bool Replace(ObjRef objref, Brep brep) => Replace(objref.ObjectId, (GeometryBase)brep);

        /// <summary>Raises BeforeTransformObjects, then moves the object (deleteOriginal: it keeps its id) or adds a moved copy.
        /// Answers the id of the transformed object, or empty when it can't be transformed (missing or locked).</summary>
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
        {
            var o = Find(objectId);
            if (o == null || o.IsLocked) return Guid.Empty;
            doc.OnBeforeTransform(new[] { o });
            var g = Copy(o.Geometry);
            if (!g.Transform(xform)) return Guid.Empty;
            var attributes = o.Attributes.Duplicate();
            if (!deleteOriginal) return Put(g, attributes, Guid.Empty).Id;
            return Swap(o, g, attributes) ? o.Id : Guid.Empty;
        }
        public Guid Transform(ObjRef objref, Transform xform, bool deleteOriginal) => Transform(objref.ObjectId, xform, deleteOriginal);
        public Guid Transform(RhinoObject obj, Transform xform, bool deleteOriginal) => Transform(obj.Id, xform, deleteOriginal);
    }

    /// <summary>Layers by index; a document starts with the layer "Default" (index 0, where objects go by default).</summary>
    public class LayerTable : IEnumerable<Layer>
    {
        readonly List<Layer> layers = new List<Layer>();
        internal LayerTable() { Add(new Layer { Name = "Default" }); }
        public int Count => layers.Count;
        public Layer this[int index] => layers[index];

        public int Add(Layer layer)
        {
            if (string.IsNullOrEmpty(layer.Name) || layers.Any(l => l.ParentLayerId == layer.ParentLayerId && l.Name == layer.Name)) return -1;
            layer.Index = layers.Count;
            layer.Table = this;
            layers.Add(layer);
            return layer.Index;
        }
        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });

        internal string FullPath(Layer l)
        {
            var parent = l.ParentLayerId == Guid.Empty ? null : layers.FirstOrDefault(p => p.Id == l.ParentLayerId);
            return parent == null ? l.Name : FullPath(parent) + "::" + l.Name;
        }
        public int FindByFullPath(string layerPath, int notFoundReturnValue) =>
            layers.FirstOrDefault(l => FullPath(l) == layerPath)?.Index ?? notFoundReturnValue;

        public IEnumerator<Layer> GetEnumerator() => layers.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Groups by index; members are object ids (a replaced object keeps its id and so its groups).</summary>
    public class GroupTable
    {
        readonly RhinoDoc doc;
        readonly List<(string Name, List<Guid> Members)> groups = new List<(string, List<Guid>)>();
        internal GroupTable(RhinoDoc doc) { this.doc = doc; }

        public int Count => groups.Count;
        public int Add() => Add((string)null);
        public int Add(string groupName)
        {
            if (groupName != null && groups.Any(g => g.Name == groupName)) return -1;
            groups.Add((groupName ?? "Group" + (groups.Count + 1).ToString("00"), new List<Guid>()));
            return groups.Count - 1;
        }
        public int Add(IEnumerable<Guid> objectIds)
        {
            int index = Add((string)null);
            foreach (var id in objectIds) AddToGroup(index, id);
            return index;
        }
        public bool AddToGroup(int groupIndex, Guid objectId)
        {
            if (groupIndex < 0 || groupIndex >= groups.Count || doc.Objects.Find(objectId) == null) return false;
            if (!groups[groupIndex].Members.Contains(objectId)) groups[groupIndex].Members.Add(objectId);
            return true;
        }
        public RhinoObject[] GroupMembers(int groupIndex) =>
            groupIndex < 0 || groupIndex >= groups.Count ? new RhinoObject[0] : groups[groupIndex].Members.Select(doc.Objects.Find).Where(o => o != null).ToArray();
        internal int[] GroupsOf(Guid id) => Enumerable.Range(0, groups.Count).Where(i => groups[i].Members.Contains(id)).ToArray();
    }

    /// <summary>Document strings, kept by section and entry.</summary>
    public class StringTable
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string Key(string section, string entry) => section + "\\" + entry;
        public string GetValue(string key) => values.TryGetValue(key, out var v) ? v : null;
        public string GetValue(string section, string entry) => GetValue(Key(section, entry));
        public string SetString(string key, string value)
        {
            values.TryGetValue(key, out var old);
            values[key] = value;
            return old;
        }
        public string SetString(string section, string entry, string value) => SetString(Key(section, entry), value);
    }
}
