/*
 * Formats an int with the invariant culture, so the text does not depend on the user's regional
 * settings.
 */
using System.Data.Entity.Migrations.Model;
using System.Globalization;

namespace TalnoLor.Logic.Extensions
{
    static class IntegerExtensions
    {
        internal static string ToStr(this int input)
        {
            return input.ToString(CultureInfo.InvariantCulture);
        }
    }
}
