// Stand-in for RhinoCommon (Rhino.Input.Custom): each Get reads its answer from the script words (see Script.cs).
// A point constrained to a curve is moved to the curve's closest point. DynamicDraw is never raised (no viewport, no mouse).
// An object answer id:n picks face n of a brep, as a click on one face of a polysurface does.
// RhinoGet.GetPlane reads up to three points: the origin, then a point on the X axis and a point in the plane; Enter after
// the origin gives the plane through it parallel to world XY, Enter at the third point answers nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input
{
    public enum GetResult { NoResult, Cancel, Nothing, Option, Number, Point, Object, String }
}

namespace Rhino.Input.Custom
{
    public class OptionDouble
    {
        public double CurrentValue { get; set; }
        public OptionDouble(double initialValue) { CurrentValue = initialValue; }
    }

    public class OptionInteger
    {
        public int CurrentValue { get; set; }
        public OptionInteger(int initialValue) { CurrentValue = initialValue; }
    }

    public class CommandLineOption
    {
        public string EnglishName { get; internal set; }
        public int Index { get; internal set; }
        public int CurrentListOptionIndex { get; internal set; }
        internal string[] List;
        internal OptionDouble Double;
        internal OptionInteger Integer;
    }

    public abstract class GetBaseClass : IDisposable
    {
        internal string Prompt = "";
        internal readonly List<CommandLineOption> Options = new List<CommandLineOption>();
        internal bool Nothing;
        internal bool NumberAccepted;
        CommandLineOption chosen;
        GetResult result = GetResult.NoResult;
        double number;

        public void SetCommandPrompt(string prompt) { Prompt = prompt; }
        public void AcceptNothing(bool enable) { Nothing = enable; }
        /// <summary>
        /// acceptZero is ignored here, so 0 is read as a number whenever numbers are accepted; in
        /// RhinoCommon passing false makes the getter refuse zero.
        /// </summary>
        public void AcceptNumber(bool enable, bool acceptZero) { NumberAccepted = enable; }
        /// <summary>Only GetPoint reads points here, and it always does.</summary>
        public void AcceptPoint(bool enable) { }

        int Add(CommandLineOption o)
        {
            o.Index = Options.Count + 1;
            Options.Add(o);
            return o.Index;
        }
        public int AddOption(string englishOption) => Add(new CommandLineOption { EnglishName = englishOption });
        /// <summary>
        /// englishValue is dropped, so the option never shows a value in the prompt; RhinoCommon
        /// displays it after the option name, as Name=Value.
        /// </summary>
        public int AddOption(string englishName, string englishValue) => Add(new CommandLineOption { EnglishName = englishName });
        public int AddOption(string englishName, string englishValue, bool hiddenIfNotSupported) => AddOption(englishName, englishValue);
        public int AddOptionList(string englishOptionName, IEnumerable<string> listValues, int listCurrentIndex) =>
            Add(new CommandLineOption { EnglishName = englishOptionName, List = listValues.ToArray(), CurrentListOptionIndex = listCurrentIndex });
        public int AddOptionDouble(string englishName, ref OptionDouble numberValue) => Add(new CommandLineOption { EnglishName = englishName, Double = numberValue });
        public int AddOptionInteger(string englishName, ref OptionInteger intValue) => Add(new CommandLineOption { EnglishName = englishName, Integer = intValue });
        /// <summary>
        /// The prompt is dropped: when the option is picked, its value is asked for under the
        /// option's name, while RhinoCommon asks for it with the given prompt.
        /// </summary>
        public int AddOptionInteger(string englishName, ref OptionInteger intValue, string prompt) => AddOptionInteger(englishName, ref intValue);

        public CommandLineOption Option() => chosen;
        public int OptionIndex() => chosen?.Index ?? -1;
        public double Number() => number;
        public GetResult Result() => result;
        public Result CommandResult() =>
            result == GetResult.Cancel ? Commands.Result.Cancel : result == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Success;

        internal static bool TryNumber(string word, out double value) => double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        /// <summary>Reads one answer: Escape cancels, Enter answers nothing, an option name picks that option (and reads its value); the rest goes to <paramref name="parse"/>.</summary>
        internal GetResult Read(Func<string, GetResult> parse)
        {
            chosen = null;
            while (true)
            {
                var word = Script.Next(Prompt);
                if (word == null) return result = GetResult.Cancel;
                if (word == "") return result = GetResult.Nothing;
                var option = Options.FirstOrDefault(o => o.EnglishName.Equals(word.TrimStart('_'), StringComparison.OrdinalIgnoreCase));
                if (option != null)
                {
                    if (!SetOption(option)) continue;
                    chosen = option;
                    return result = GetResult.Option;
                }
                if (NumberAccepted && TryNumber(word, out number)) return result = GetResult.Number;
                var r = parse(word);
                if (r != GetResult.NoResult) return result = r;
                Console.Out.WriteLine("Unknown answer: " + word);
            }
        }

        static bool SetOption(CommandLineOption o)
        {
            if (o.List == null && o.Double == null && o.Integer == null) return true;
            var value = Script.Next(o.EnglishName);
            if (value == null || value == "") return false;
            if (o.List != null)
            {
                int i = Array.FindIndex(o.List, v => v.Equals(value, StringComparison.OrdinalIgnoreCase));
                if (i < 0) return false;
                o.CurrentListOptionIndex = i;
            }
            else if (!TryNumber(value, out double d)) return false;
            else if (o.Double != null) o.Double.CurrentValue = d;
            else o.Integer.CurrentValue = (int)d;
            return true;
        }

        /// <summary>
        /// Does nothing, as there is no native getter to release; in RhinoCommon Dispose frees the
        /// native getter.
        /// </summary>
        public void Dispose() { }
    }

    public class GetOption : GetBaseClass
    {
        public GetResult Get() => Read(w => GetResult.NoResult);
    }

    public class GetString : GetBaseClass
    {
        string text;
        public GetResult Get() => Read(w => { text = w; return GetResult.String; });
        public string StringResult() => text;
    }

    public class GetNumber : GetBaseClass
    {
        public GetNumber() { NumberAccepted = true; }
        public GetResult Get() => Read(w => GetResult.NoResult);
    }

    public class GetPoint : GetBaseClass
    {
        Point3d point;
        Curve constraint;
        public event EventHandler<GetPointDrawEventArgs> DynamicDraw;
        public bool Constrain(Curve curve, bool allowElevator) { constraint = curve; return curve != null; }
        public GetResult Get() => Read(w =>
        {
            if (!TryPoint(w, out point)) return GetResult.NoResult;
            if (constraint != null && constraint.ClosestPoint(point, out double t)) point = constraint.PointAt(t);
            return GetResult.Point;
        });
        public Point3d Point() => point;

        internal static bool TryPoint(string word, out Point3d p)
        {
            p = Point3d.Unset;
            var parts = word.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!TryNumber(parts[i], out v[i])) return false;
            p = new Point3d(v[0], v[1], v[2]);
            return true;
        }
    }

    [Flags]
    public enum GeometryAttributeFilter { None = 0, OpenCurve = 1, ClosedCurve = 2 }

    public delegate bool GetObjectGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex);

    public class GetObject : GetBaseClass
    {
        GetObjectGeometryFilter customFilter;
        public GeometryAttributeFilter GeometryAttributeFilter { get; set; }
        public void SetCustomGeometryFilter(GetObjectGeometryFilter filter) { customFilter = filter; }
        readonly List<ObjRef> picked = new List<ObjRef>();
        bool preSelect = true;
        public ObjectType GeometryFilter { get; set; } = ObjectType.AnyObject;
        /// <summary>
        /// Stored but never read: an answer id:n picks a face whether or not this is set, while
        /// RhinoCommon allows sub-object picks only when it is true.
        /// </summary>
        public bool SubObjectSelect { get; set; }
        public bool GroupSelect { get; set; }
        public bool ObjectsWerePreselected { get; private set; }
        public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) { preSelect = enable; }
        /// <summary>
        /// The setting is ignored: when no fitting object is preselected this stub always reads an
        /// answer, while in RhinoCommon disabling post-select leaves the preselected objects as the
        /// only choice.
        /// </summary>
        public void EnablePostSelect(bool enable) { }

        public GetResult Get() => GetMultiple(1, 1);
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            picked.Clear();
            ObjectsWerePreselected = false;
            var doc = RhinoDoc.ActiveDoc;
            if (preSelect)
            {
                var selected = doc.Objects.Where(o => o.IsSelected(false) > 0 && Accepts(o)).ToList();
                if (selected.Count >= Math.Max(1, minimumNumber))
                {
                    picked.AddRange(selected.Take(maximumNumber > 0 ? maximumNumber : selected.Count).Select(o => new ObjRef(o.Id)));
                    ObjectsWerePreselected = true;
                    return GetResult.Object;
                }
            }
            return Read(word =>
            {
                var ids = new List<ObjRef>();
                var parts = word.Split(',');
                for (int i = 0; i < parts.Length; i++)
                {
                    // id:n picks face n of a brep, as a click on one face of a polysurface does; id@x,y,z is a click at that point
                    var at = parts[i].Split('@');
                    var bits = at[0].Split(':');
                    if (!Guid.TryParse(bits[0], out Guid id)) return GetResult.NoResult;
                    var o = doc.Objects.Find(id);
                    if (o == null || !(Accepts(o) || bits.Length > 1 && o.Geometry is Brep && (GeometryFilter & ObjectType.Surface) != 0)) return GetResult.NoResult;
                    var pick = new ObjRef(o.Id) { Face = bits.Length > 1 ? int.Parse(bits[1]) : -1 };
                    if (at.Length > 1 && i + 2 < parts.Length && TryNumber(at[1], out double x) && TryNumber(parts[++i], out double y) && TryNumber(parts[++i], out double z))
                        pick.Picked = new Point3d(x, y, z);
                    ids.Add(pick);
                }
                if (ids.Count < minimumNumber || (maximumNumber > 0 && ids.Count > maximumNumber)) return GetResult.NoResult;
                picked.AddRange(ids);
                return GetResult.Object;
            });
        }

        bool Accepts(RhinoObject o) =>
            (GeometryFilter == ObjectType.AnyObject || (o.Filter & GeometryFilter) != 0)
            && (GeometryAttributeFilter == GeometryAttributeFilter.None || !(o.Geometry is Curve c) ||
                (GeometryAttributeFilter & (c.IsClosed ? GeometryAttributeFilter.ClosedCurve : GeometryAttributeFilter.OpenCurve)) != 0)
            && (customFilter == null || customFilter(o, o.Geometry, new ComponentIndex()));

        public int ObjectCount => picked.Count;
        public ObjRef Object(int index) => picked[index];
        public ObjRef[] Objects() => picked.ToArray();
    }
}

namespace Rhino.Input
{
    using Rhino.Input.Custom;

    public static class RhinoGet
    {
        static Result ToResult(GetResult r) => r == GetResult.Cancel ? Result.Cancel : r == GetResult.Nothing ? Result.Nothing : Result.Success;

        public static Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
        {
            var go = new GetObject { GeometryFilter = filter };
            go.SetCommandPrompt(prompt);
            go.AcceptNothing(acceptNothing);
            var r = go.Get();
            rhObject = r == GetResult.Object ? go.Object(0) : null;
            return ToResult(r);
        }

        public static Result GetMultipleObjects(string prompt, bool acceptNothing, ObjectType filter, out ObjRef[] rhObjects)
        {
            var go = new GetObject { GeometryFilter = filter };
            go.SetCommandPrompt(prompt);
            go.AcceptNothing(acceptNothing);
            var r = go.GetMultiple(1, 0);
            rhObjects = r == GetResult.Object ? go.Objects() : null;
            return ToResult(r);
        }

        public static Result GetPoint(string prompt, bool acceptNothing, out Point3d point)
        {
            var gp = new GetPoint();
            gp.SetCommandPrompt(prompt);
            gp.AcceptNothing(acceptNothing);
            var r = gp.Get();
            point = r == GetResult.Point ? gp.Point() : Point3d.Unset;
            return ToResult(r);
        }

        public static Result GetPlane(out Plane plane)
        {
            plane = Plane.WorldXY;
            var r = GetPoint("Plane origin", false, out Point3d origin);
            if (r != Result.Success) return r;
            plane = new Plane(origin, Vector3d.XAxis, Vector3d.YAxis);
            r = GetPoint("Plane X axis direction", true, out Point3d x);
            if (r != Result.Success) return r == Result.Nothing ? Result.Success : r;
            r = GetPoint("Plane orientation", true, out Point3d y);
            if (r != Result.Success) return r;
            plane = new Plane(origin, x - origin, y - origin);
            return plane.IsValid ? Result.Success : Result.Failure;
        }

        public static Result GetNumber(string prompt, bool acceptNothing, ref double outputNumber)
        {
            var gn = new GetNumber();
            gn.SetCommandPrompt(prompt);
            gn.AcceptNothing(acceptNothing);
            var r = gn.Get();
            if (r == GetResult.Number) outputNumber = gn.Number();
            return ToResult(r);
        }

        public static Result GetInteger(string prompt, bool acceptNothing, ref int outputNumber)
        {
            double d = outputNumber;
            var r = GetNumber(prompt, acceptNothing, ref d);
            outputNumber = (int)d;
            return r;
        }

        public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
        {
            var gs = new GetString();
            gs.SetCommandPrompt(prompt);
            gs.AcceptNothing(acceptNothing);
            var r = gs.Get();
            if (r == GetResult.String) outputString = gs.StringResult();
            return ToResult(r);
        }
    }
}
