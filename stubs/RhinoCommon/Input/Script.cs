// Stand-in for RhinoCommon: how prompts are answered. A command line runs as a Rhino macro does: the words after the
// command name answer its prompts in order; when they run out, a prompt reads the next line of standard input.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Rhino.Input
{
    internal static class Script
    {
        static readonly Queue<string> words = new Queue<string>();

        internal static List<string> Split(string line)
        {
            var result = new List<string>();
            foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
                result.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
            return result;
        }

        internal static void Load(IEnumerable<string> answers)
        {
            words.Clear();
            foreach (var w in answers) words.Enqueue(w);
        }

        /// <summary>The next answer: "" for Enter, null for Escape (or the end of the input).</summary>
        internal static string Next(string prompt)
        {
            if (words.Count == 0)
            {
                Console.Out.Write((prompt ?? "") + ": ");
                Console.Out.Flush();
                var line = Console.In.ReadLine();
                if (line == null) return null;
                var parts = Split(line);
                if (parts.Count == 0) return "";
                foreach (var p in parts) words.Enqueue(p);
            }
            var w = words.Dequeue();
            var bare = w.TrimStart('_', '-');
            if (bare.Equals("Escape", StringComparison.OrdinalIgnoreCase)) return null;
            if (bare.Equals("Enter", StringComparison.OrdinalIgnoreCase)) return "";
            return w;
        }
    }
}
