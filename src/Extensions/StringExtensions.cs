/*
 * String helpers that parse numbers with the invariant culture and convert dimension text between
 * millimetres and inches according to the saved measurement system. ParseThickness, ToNum and
 * ToInt return 0, NaN and 0 for unparsable text instead of throwing. The conversion methods reuse
 * the double extensions for the arithmetic and reformat the result with three decimals.
 */
using System;
using System.Globalization;
using System.Diagnostics.Eventing.Reader;
using System.Management.Instrumentation;
using System.Text.RegularExpressions;

namespace TalnoLor.Logic.Extensions
{
    public static class StringExtensions
    {
        public static double ParseThickness(this string input)
        {
            // Rounds to three decimals, so "12.34567" gives 12.346. Null or unparsable text ends
            // in 0.
            if (double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
            {
                return System.Math.Round(result, 3);
            }
            else if (int.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result2))
            {
                return result2;
            }
            else
            {
                return 0;
            }
        }
        public static string ToInches(this string input)
        {
            // Replaces each run of digits, with an optional decimal part, by its inch value and
            // leaves all other characters alone. For example, "100x10" becomes "3.937x0.394".
            string result = Regex.Replace(input, @"\d+(\.\d+)?", match =>
            {
                var value = double.Parse(match.Value, CultureInfo.InvariantCulture);
                return (System.Math.Round(value * 0.0393701, 3)).ToString("F3", CultureInfo.InvariantCulture); // 1 inch = 25.4 mm
            });
            return result;
        }
        
        public static string GetProfileFormat(this string input)
        {
            if(Properties.Settings.Default.measurementSystem == "Imperial")
                return input.ToInches();
            return input;
        }
        public static string InchToMM(this string input)
        {
            // Reads the text as inches and returns millimetres with three decimals, so "2" gives
            // "50.800".
            if (Properties.Settings.Default.measurementSystem == "Imperial")
                return input.ParseThickness().ToMM().ToString("F3", CultureInfo.InvariantCulture);
            return input;
        }
        public static string MMToInch(this string input)
        {
            if (Properties.Settings.Default.measurementSystem == "Imperial")
                return input.ParseThickness().ToInches().ToString("F3", CultureInfo.InvariantCulture);
            return input;
        }
        public static double ToNum(this string input)
        {
            // Any parse failure, including null input, returns NaN. ToMM passes NaN through
            // unchanged.
            try
            {
                return double.Parse(input, CultureInfo.InvariantCulture);
            }
            catch
            {
                return double.NaN;
            }
        }
        public static int ToInt(this string input)
        {
            try
            {
                return int.Parse(input, CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }
    }
}
