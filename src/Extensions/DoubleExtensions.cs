/*
 * Numeric helpers for rounding to three decimals, converting between millimetres and inches,
 * converting degrees to radians, and turning doubles into invariant-culture text or integers.
 */
using System.Globalization;

namespace TalnoLor.Logic.Extensions
{
    public static class DoubleExtensions
    {
        public static double ToThickness(this double input)
        {
            return System.Math.Round(input, 3);
        }
        public static double ToInches(this double input)
        {
            var result = input / 25.4;
            return System.Math.Round(result, 3);
        }
        /// <summary>
        /// Converts only when the saved measurement system is "Imperial", so 2.5 becomes 63.5.
        /// Otherwise the input is treated as already metric and returned unrounded. NaN passes
        /// straight through.
        /// </summary>
        public static double ToMM(this double input)
        {
            if (double.IsNaN(input))
                return double.NaN;
            if (Properties.Settings.Default.measurementSystem == "Imperial")
            {
                var result = input * 25.4;
                return System.Math.Round(result, 3);
            }
            else
            {
                return input;
            }
        }
        public static string ToStr(this double input)
        {
            return input.ToString(CultureInfo.InvariantCulture);
        }
        public static double ToRadian(this double input)
        {
            return input*System.Math.PI / 180;
        }
        public static int ToInt(this double input)
        {
            // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. Values outside
            // the int range throw OverflowException.
            return System.Convert.ToInt32(input,CultureInfo.InvariantCulture);
        }
    }
}
