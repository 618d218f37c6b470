// Stand-in for RhinoCommon (Rhino.Commands): a command registers itself by EnglishName when created.
using System;
using System.Collections.Generic;

namespace Rhino.Commands
{
    /// <summary>
    /// ExitRhino is 6 here, whereas in RhinoCommon its value is 0x0FFFFFFF.
    /// </summary>
    public enum Result { Success, Cancel, Nothing, Failure, UnknownCommand, CancelModelessDialog, ExitRhino }
    public enum RunMode { Interactive, Scripted }
    [Flags] public enum Style { None = 0, Hidden = 1, ScriptRunner = 2, Transparent = 4, DoNotRepeat = 8, NotUndoable = 16 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public Style Styles { get; }
        public CommandStyleAttribute(Style styles) { Styles = styles; }
    }

    public abstract class Command
    {
        internal static readonly Dictionary<string, Command> Registered = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

        protected Command() { Registered[EnglishName] = this; }

        public abstract string EnglishName { get; }
        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);
        internal Result Run(RhinoDoc doc, RunMode mode) => RunCommand(doc, mode);
    }
}
