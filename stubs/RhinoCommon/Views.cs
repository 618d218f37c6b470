// Stand-in for RhinoCommon (views, viewports, layouts, details, view capture), written from TalnoLor's calls.
// There is no screen: the view table is real (a document starts with the model views Top, Front, Right and Perspective,
// Top active; layouts and their details are added and closed for real), zooming only remembers the box, redraws do nothing,
// and a view capture draws the view from the top: the curves and texts of model space that lie in the zoomed box, as a
// PDF page of lines (arcs as short chords) and Helvetica text, written by FilePdf.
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
        /// <summary>
        /// Fixed by the projection the viewport was made with; in Rhino the camera direction
        /// follows the view as it is rotated or changed.
        /// </summary>
        public Vector3d CameraDirection =>
            projection == DefinedViewportProjection.Perspective ? new Vector3d(1, 1, -1) :
            projection == DefinedViewportProjection.Front ? Vector3d.YAxis :
            projection == DefinedViewportProjection.Right ? -Vector3d.XAxis : -Vector3d.ZAxis;
        public Vector3d CameraUp => projection == DefinedViewportProjection.Top ? Vector3d.YAxis : Vector3d.ZAxis;
        /// <summary>
        /// Only drops Z, so the answer is in world units and ignores the camera and the window;
        /// RhinoCommon projects the point to pixel coordinates of the view.
        /// </summary>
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
        internal readonly RhinoView View;
        internal readonly Size MediaSize;
        internal readonly double Dpi;
        public ViewCaptureSettings(RhinoView sourceView, Size mediaSize, double dpi) { View = sourceView; MediaSize = mediaSize; Dpi = dpi; }
        /// <summary>
        /// Stored but never read by FilePdf.AddPage, so every page is drawn in the PDF's default
        /// black; RhinoCommon applies the chosen color mode to the capture.
        /// </summary>
        public ColorMode OutputColor { get; set; }
    }

    /// <summary>A PDF of view captures, one page each: the model space curves and texts seen in the view's zoomed box (wholly or in part, as a view shows them), from the top.</summary>
    public class FilePdf
    {
        readonly List<string> pages = new List<string>();
        readonly List<(double w, double h)> sizes = new List<(double, double)>();

        public static FilePdf Create() => new FilePdf();

        public int AddPage(ViewCaptureSettings settings)
        {
            var doc = settings.View?.Document;
            if (doc == null) return -1;
            var objs = doc.Objects.Where(o => !o.IsHidden && o.Attributes.ViewportId == Guid.Empty && (o.Geometry is Curve || o.Geometry is TextEntity)).ToList();
            var box = settings.View.ActiveViewport.Zoomed;
            if (!box.IsValid) { box = BoundingBox.Empty; foreach (var o in objs) box.Union(o.Geometry.GetBoundingBox(true)); }
            if (!box.IsValid) return -1;
            double w = settings.MediaSize.Width / settings.Dpi * 72, h = settings.MediaSize.Height / settings.Dpi * 72;
            double scale = Math.Min(w / Math.Max(box.Max.X - box.Min.X, 1e-9), h / Math.Max(box.Max.Y - box.Min.Y, 1e-9));
            string P(Point3d p) => F((p.X - box.Min.X) * scale) + " " + F((p.Y - box.Min.Y) * scale);
            var content = new System.Text.StringBuilder("0.5 w\n");
            foreach (var o in objs.Where(o => IsSeen(o.Geometry.GetBoundingBox(true), box)))
            {
                if (o.Geometry is Curve crv)
                {
                    var pts = crv.Segs.SelectMany(seg => Enumerable.Range(0, seg.IsArc ? 16 : 1).Select(k => seg.At(k / (seg.IsArc ? 16.0 : 1.0)))).ToList();
                    pts.Add(crv.PointAtEnd);
                    content.Append(P(pts[0]) + " m " + string.Join(" ", pts.Skip(1).Select(p => P(p) + " l")) + " S\n");
                }
                else if (o.Geometry is TextEntity text)
                {
                    var lines = (text.Text ?? "").Split('\n');
                    double size = text.TextHeight * scale;
                    for (int i = 0; i < lines.Length; i++)
                        content.Append("BT /F1 " + F(size) + " Tf " + P(text.Plane.Origin - text.Plane.YAxis * (text.TextHeight * 1.5 * i)) + " Td ("
                            + lines[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj ET\n");
                }
            }
            pages.Add(content.ToString());
            sizes.Add((w, h));
            return pages.Count - 1;
        }

        static bool IsSeen(BoundingBox b, BoundingBox box) =>
            b.IsValid && b.Max.X >= box.Min.X - 1e-6 && b.Max.Y >= box.Min.Y - 1e-6 && b.Min.X <= box.Max.X + 1e-6 && b.Min.Y <= box.Max.Y + 1e-6;

        static string F(double v) => v.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Writes the pages as a PDF file (objects 1 catalog, 2 page tree, 3 font, then a page and its content for each page).</summary>
        public void Write(string filename)
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + F(sizes[i].w) + " " + F(sizes[i].h) + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + System.Text.Encoding.ASCII.GetByteCount(pages[i]) + " >>\nstream\n" + pages[i] + "endstream");
            }
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) pdf.Append(o.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            System.IO.File.WriteAllText(filename, pdf.ToString(), System.Text.Encoding.ASCII);
        }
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
        /// <summary>
        /// Gives millimetres per unit for the listed systems and 1 for any other, so systems such
        /// as Yards or Miles are taken as millimetres here; RhinoCommon converts every unit system.
        /// </summary>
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
        /// <summary>
        /// Answers only whether the detail still exists; in RhinoCommon it writes the detail
        /// viewport's changes back to the document.
        /// </summary>
        public bool CommitViewportChanges() => !IsDeleted;
        public override ObjectType ObjectType => ObjectType.Detail;
    }

    /// <summary>A copy of a viewport's camera.</summary>
    public class ViewportInfo
    {
        /// <summary>
        /// The viewport is ignored, so nothing is copied here; RhinoCommon's ViewportInfo takes the
        /// viewport's camera and frustum.
        /// </summary>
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
        /// <summary>
        /// floating is ignored and the view only joins the table; RhinoCommon opens it as a
        /// floating window when floating is true.
        /// </summary>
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
