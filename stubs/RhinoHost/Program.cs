// The host example: plays Rhino's part for the TalnoLor plug-in and no more. It loads TalnoLor.dll, creates its
// PlugIn class and calls its load as Rhino does, creates every Command class when the load succeeded, then reads
// command lines from standard input and runs each through RhinoApp.RunScript. Dialogs open on the X display.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;

namespace RhinoHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => Report(e.Exception);

            Start();

            while (true)
            {
                try { RhinoApp.RaiseIdle(); }
                catch (Exception e) { Report(e); }
                Console.Out.Write("Command: ");
                Console.Out.Flush();
                var read = Task.Run(() => Console.In.ReadLine());
                while (!read.IsCompleted)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                var line = read.Result;
                if (line == null) return 0;
                if (string.IsNullOrWhiteSpace(line)) continue;
                try { RhinoApp.RunScript(line, true); }
                catch (Exception e) { Report(e); }
            }
        }

        /// <summary>Loads the plug-in as Rhino does; its commands are created only when the load succeeded.</summary>
        internal static bool Start()
        {
            var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalnoLor.dll"));
            var plugInType = assembly.GetTypes().First(t => typeof(PlugIn).IsAssignableFrom(t) && !t.IsAbstract);
            var plugIn = (PlugIn)Activator.CreateInstance(plugInType);

            string message = "";
            LoadReturnCode loaded;
            try { loaded = plugIn.Load(ref message); }
            catch (Exception e) { Report(e); loaded = LoadReturnCode.ErrorShowDialog; }

            if (loaded != LoadReturnCode.Success)
            {
                RhinoApp.WriteLine($"Unable to load {plugInType.Name}. {message}".Trim());
                return false;
            }
            CreateCommands(assembly);
            RhinoApp.WriteLine($"{plugInType.Name} loaded.");
            return true;
        }

        internal static void CreateCommands(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => typeof(Command).IsAssignableFrom(t) && !t.IsAbstract))
                Activator.CreateInstance(type, true);
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            RhinoApp.WriteLine($"An exception occurred: {e.GetType().FullName}: {e.Message}");
        }
    }
}
