/*
 * Reads the object's "NSUnrollNeutralAxis" user string as a bool. A null object or a blank value
 * gives false.
 */
using Rhino.DocObjects;

namespace TalnoLor.Logic.Extensions
{
    public static class RhinoObjectExtensions
    {
        public static bool GetNeutralAxisState(this RhinoObject obj)
        {
            if (obj == null) return false;
            var value = obj.Attributes.GetUserString("NSUnrollNeutralAxis");
            return !string.IsNullOrWhiteSpace(value) && bool.Parse(value);
        }
    }
}
