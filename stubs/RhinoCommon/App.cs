// Stand-in for RhinoCommon (RhinoApp, application settings), written from TalnoLor's calls.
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

namespace Rhino.ApplicationSettings
{
    public static class AppearanceSettings
    {
        public static Color TrackingColor { get; set; } = Color.White;
        /// <summary>Rhino's interface language (an LCID): English.</summary>
        public static int LanguageIdentifier => 1033;
    }
}
