// Stand-in for RhinoCommon (RhinoApp, application settings, Rhino's own -Export of DXF files and -Explode of curves), written from TalnoLor's calls.
using System;
using System.Drawing;
using System.Linq;
using Rhino.Commands;
using Rhino.Input;

namespace Rhino
{
    public static class RhinoApp
    {
        /// <summary>Raised by the host when it has nothing to do (see RaiseIdle).</summary>
        public static event EventHandler Idle;
        /// <summary>For the host: Rhino raises Idle when it waits for input.</summary>
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
        /// <summary>Lets Windows messages through, as Rhino's Wait does.</summary>
        public static void Wait() => System.Windows.Forms.Application.DoEvents();
        public static Version Version { get; } = new Version(7, 0);

        public static void WriteLine(string message) => Console.Out.WriteLine(message);
        public static void WriteLine(string format, params object[] args) => Console.Out.WriteLine(format, args);

        /// <summary>Runs a command line as a macro: the first word names the command, the rest answer its prompts.</summary>
        public static bool RunScript(string script, bool echo)
        {
            var words = Script.Split(script);
            if (words.Count == 0) return false;
            var name = words[0].TrimStart('_', '-', '!');
            if (name == "Export" && words.Count > 1) return RhinoCommands.Export(words[1]);
            if (name == "Explode") return RhinoCommands.Explode();
            if (!Command.Registered.TryGetValue(name, out var command))
            {
                if (RhinoCommands.Own.TryGetValue(name, out var own)) return own(RhinoDoc.ActiveDoc) == Result.Success;
                WriteLine("Unknown command: " + name);
                return false;
            }
            Script.Load(words.Skip(1));
            return command.Run(RhinoDoc.ActiveDoc, RunMode.Interactive) == Result.Success;
        }
    }
}

namespace Rhino
{
    using Rhino.Geometry;

    /// <summary>Rhino's own commands that TalnoLor runs as macros. -Export, for a file name ending in .dxf: the selected curves (lines and arcs) and texts as DXF entities on their layers; the export options that follow are taken as given.</summary>
    static partial class RhinoCommands
    {
        internal static bool Export(string fileName)
        {
            if (!fileName.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase)) return false;
            var doc = RhinoDoc.ActiveDoc;
            var dxf = new System.Text.StringBuilder();
            void Add(params object[] pairs) { for (int i = 0; i < pairs.Length; i += 2) dxf.Append(pairs[i] + "\n" + Convert.ToString(pairs[i + 1], System.Globalization.CultureInfo.InvariantCulture) + "\n"); }
            Add(0, "SECTION", 2, "ENTITIES");
            foreach (var o in doc.Objects.GetSelectedObjects(false, false))
            {
                var layer = o.Attributes.LayerIndex >= 0 && o.Attributes.LayerIndex < doc.Layers.Count ? doc.Layers[o.Attributes.LayerIndex].Name : "0";
                if (o.Geometry is Curve crv)
                    foreach (var seg in crv.Segs)
                    {
                        if (!seg.IsArc) { Add(0, "LINE", 8, layer, 10, seg.A.X, 20, seg.A.Y, 30, seg.A.Z, 11, seg.B.X, 21, seg.B.Y, 31, seg.B.Z); continue; }
                        double a0 = Math.Atan2(seg.A.Y - seg.Plane.Origin.Y, seg.A.X - seg.Plane.Origin.X) * 180 / Math.PI;
                        double a1 = Math.Atan2(seg.B.Y - seg.Plane.Origin.Y, seg.B.X - seg.Plane.Origin.X) * 180 / Math.PI;
                        bool counterclockwise = (seg.Angle1 - seg.Angle0) * seg.Plane.ZAxis.Z > 0;
                        Add(0, "ARC", 8, layer, 10, seg.Plane.Origin.X, 20, seg.Plane.Origin.Y, 30, seg.Plane.Origin.Z, 40, seg.Radius, 50, counterclockwise ? a0 : a1, 51, counterclockwise ? a1 : a0);
                    }
                else if (o.Geometry is TextEntity text)
                    Add(0, "TEXT", 8, layer, 10, text.Plane.Origin.X, 20, text.Plane.Origin.Y, 30, text.Plane.Origin.Z, 40, text.TextHeight, 1, (text.Text ?? "").Replace("\n", " "));
            }
            Add(0, "ENDSEC", 0, "EOF");
            System.IO.File.WriteAllText(fileName, dxf.ToString());
            return true;
        }

        /// <summary>Rhino's own -Explode for curves: each selected curve of several pieces is replaced by its pieces, with its attributes.</summary>
        internal static bool Explode()
        {
            var doc = RhinoDoc.ActiveDoc;
            foreach (var o in doc.Objects.GetSelectedObjects(false, false).Where(o => o.Geometry is Curve c && c.Segs.Count > 1).ToList())
            {
                foreach (var piece in ((Curve)o.Geometry).DuplicateSegments()) doc.Objects.AddCurve(piece, o.Attributes.Duplicate());
                doc.Objects.Delete(o, true);
            }
            return true;
        }
    }
}

namespace Rhino.ApplicationSettings
{
    public static class AppearanceSettings
    {
        public static Color TrackingColor { get; set; } = Color.White;
        /// <summary>Rhino's interface language (an LCID): English.</summary>
        public static int LanguageIdentifier => 1033;
    }
}
