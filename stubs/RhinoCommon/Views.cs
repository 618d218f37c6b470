// Stand-in for RhinoCommon (views, viewports, layouts, details, view capture), written from TalnoLor's calls.
// There is no screen: the view table is real (a document starts with the model views Top, Front, Right and Perspective,
// Top active; layouts and their details are added and closed for real), zooming only remembers the box, redraws do nothing,
// and a view capture gives nothing, so a PDF gets no pages and writes no file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum DefinedViewportProjection { None, Top, Right, Front, Perspective }

    public class RhinoViewport
    {
        readonly DefinedViewportProjection projection;
        internal RhinoViewport() : this(null, "", DefinedViewportProjection.Top) { }
        internal RhinoViewport(RhinoView parent, string name, DefinedViewportProjection projection)
        {
            ParentView = parent; Name = name; this.projection = projection;
        }
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; internal set; }
        public RhinoView ParentView { get; }
        public DisplayModeDescription DisplayMode { get; set; } = DisplayModeDescription.FindByName("Wireframe");
        internal BoundingBox Zoomed = BoundingBox.Empty;
        /// <summary>Remembers the box; answers whether it could zoom (a valid box).</summary>
        public bool ZoomBoundingBox(BoundingBox box)
        {
            if (!box.IsValid) return false;
            Zoomed = box;
            return true;
        }
        public Vector3d CameraDirection =>
            projection == DefinedViewportProjection.Perspective ? new Vector3d(1, 1, -1) :
            projection == DefinedViewportProjection.Front ? Vector3d.YAxis :
            projection == DefinedViewportProjection.Right ? -Vector3d.XAxis : -Vector3d.ZAxis;
        public Vector3d CameraUp => projection == DefinedViewportProjection.Top ? Vector3d.YAxis : Vector3d.ZAxis;
        public Point2d WorldToClient(Point3d worldPoint) => new Point2d(worldPoint.X, worldPoint.Y);
    }

    public class RhinoView
    {
        internal RhinoDoc Document;
        internal RhinoViewport MainViewport;
        internal RhinoView(RhinoDoc doc, string name, DefinedViewportProjection projection, Rectangle screenRectangle)
        {
            Document = doc;
            MainViewport = new RhinoViewport(this, name, projection);
            ScreenRectangle = screenRectangle;
        }
        public virtual RhinoViewport ActiveViewport => MainViewport;
        public Guid ActiveViewportID => ActiveViewport.Id;
        public Rectangle ScreenRectangle { get; }
        public void Redraw() { }
    }

    /// <summary>A layout: its details are DetailViewObjects in the document whose ViewportId is the page's.</summary>
    public class RhinoPageView : RhinoView
    {
        DetailViewObject activeDetail;
        internal RhinoPageView(RhinoDoc doc, string name, double width, double height) : base(doc, name, DefinedViewportProjection.Top, Rectangle.Empty)
        {
            PageWidth = width; PageHeight = height;
        }
        public string PageName { get => MainViewport.Name; set => MainViewport.Name = value; }
        public double PageWidth { get; }
        public double PageHeight { get; }
        public override RhinoViewport ActiveViewport => activeDetail != null && !activeDetail.IsDeleted ? activeDetail.Viewport : MainViewport;
        IEnumerable<DetailViewObject> Details => Document.Objects.OfType<DetailViewObject>().Where(d => d.Attributes.ViewportId == MainViewport.Id);

        public DetailViewObject AddDetailView(string title, Point2d corner0, Point2d corner1, DefinedViewportProjection initialProjection)
        {
            var detail = Document.Objects.AddDetail(new DetailView(corner0, corner1), MainViewport.Id);
            detail.Viewport = new RhinoViewport(this, title, initialProjection);
            return detail;
        }
        public void SetPageAsActive() { activeDetail = null; }
        public bool SetActiveDetail(Guid detailId)
        {
            var d = Details.FirstOrDefault(o => o.Id == detailId);
            if (d == null) return false;
            activeDetail = d;
            return true;
        }
        /// <summary>Takes the layout out of the view table and deletes what lies on it.</summary>
        public void Close()
        {
            if (!Document.Views.Remove(this)) return;
            foreach (var o in Document.Objects.Where(o => o.Attributes.ViewportId == MainViewport.Id)) Document.Objects.Delete(o, true);
        }
    }

    public class DisplayModeDescription
    {
        static readonly string[] names = { "Wireframe", "Shaded", "Rendered", "Ghosted", "X-Ray", "Technical", "Artistic", "Pen" };
        public string EnglishName { get; private set; }
        public static DisplayModeDescription FindByName(string englishName)
        {
            var name = names.FirstOrDefault(n => n.Equals(englishName, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : new DisplayModeDescription { EnglishName = name };
        }
    }

    public class ViewCaptureSettings
    {
        public enum ColorMode { DisplayColor, PrintColor, BlackAndWhite }
        public ViewCaptureSettings(RhinoView sourceView, Size mediaSize, double dpi) { }
        public ColorMode OutputColor { get; set; }
    }

    /// <summary>Pages come from view captures, which give nothing here: no page is added and nothing is written.</summary>
    public class FilePdf
    {
        public static FilePdf Create() => new FilePdf();
        public int AddPage(ViewCaptureSettings settings) => -1;
        public void Write(string filename) { }
    }
}

namespace Rhino.Geometry
{
    /// <summary>A layout's detail: a rectangle on the page (page units).</summary>
    [Serializable]
    public class DetailView : GeometryBase
    {
        Point3d corner0, corner1;
        internal DetailView(Point2d a, Point2d b) { corner0 = new Point3d(a.X, a.Y, 0); corner1 = new Point3d(b.X, b.Y, 0); }
        public bool IsProjectionLocked { get; set; }
        /// <summary>Model length per page length.</summary>
        public double PageToModelRatio { get; private set; } = 1;
        public bool SetScale(double modelLength, UnitSystem modelUnits, double pageLength, UnitSystem pageUnits)
        {
            if (modelLength <= 0 || pageLength <= 0) return false;
            PageToModelRatio = modelLength * UnitScale(modelUnits) / (pageLength * UnitScale(pageUnits));
            return true;
        }
        static double UnitScale(UnitSystem u) =>
            u == UnitSystem.Microns ? 0.001 : u == UnitSystem.Centimeters ? 10 : u == UnitSystem.Meters ? 1000 : u == UnitSystem.Kilometers ? 1e6 :
            u == UnitSystem.Inches ? 25.4 : u == UnitSystem.Feet ? 304.8 : 1;
        public override bool Transform(Transform xform) { corner0 = xform * corner0; corner1 = xform * corner1; return true; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { corner0, corner1 });
    }
}

namespace Rhino.DocObjects
{
    using Rhino.Display;

    public class DetailViewObject : RhinoObject
    {
        RhinoViewport viewport;
        public RhinoViewport Viewport { get => viewport ?? (viewport = new RhinoViewport()); internal set => viewport = value; }
        public DetailView DetailGeometry => Geometry as DetailView;
        public bool CommitViewportChanges() => !IsDeleted;
        public override ObjectType ObjectType => ObjectType.Detail;
    }

    /// <summary>A copy of a viewport's camera.</summary>
    public class ViewportInfo
    {
        public ViewportInfo(RhinoViewport rhinoViewport) { }
    }
}

namespace Rhino.DocObjects.Tables
{
    using Rhino.Display;

    public class ViewTable : IEnumerable<RhinoView>
    {
        readonly RhinoDoc doc;
        readonly List<RhinoView> views = new List<RhinoView>();
        RhinoView active;
        internal ViewTable(RhinoDoc doc, bool standardViews)
        {
            this.doc = doc;
            if (!standardViews) return;
            foreach (var p in new[] { DefinedViewportProjection.Top, DefinedViewportProjection.Front, DefinedViewportProjection.Right, DefinedViewportProjection.Perspective })
                views.Add(new RhinoView(doc, p.ToString(), p, new Rectangle(0, 0, 800, 600)));
            active = views[0];
        }

        /// <summary>The active view; setting a view that is not in the table changes nothing.</summary>
        public RhinoView ActiveView
        {
            get => active;
            set { if (value != null && views.Contains(value)) active = value; }
        }
        public RhinoView Add(string title, DefinedViewportProjection projection, Rectangle position, bool floating)
        {
            var v = new RhinoView(doc, title, projection, position);
            views.Add(v);
            return v;
        }
        public RhinoPageView AddPageView(string title, double pageWidth, double pageHeight)
        {
            var v = new RhinoPageView(doc, title ?? "Page " + (GetPageViews().Length + 1), pageWidth, pageHeight);
            views.Add(v);
            return v;
        }
        public RhinoPageView[] GetPageViews() => views.OfType<RhinoPageView>().ToArray();
        internal bool Remove(RhinoView view)
        {
            if (!views.Remove(view)) return false;
            if (active == view) active = views.FirstOrDefault();
            return true;
        }
        public void EnableRedraw(bool enable, bool redrawDocument, bool redrawLayers) { }
        public void Redraw() { }
        public IEnumerator<RhinoView> GetEnumerator() => views.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
