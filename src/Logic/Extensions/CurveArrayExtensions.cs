/*
 * Array helpers for curves. Duplicate returns a new array of copies made with DuplicateCurve.
 * Transform applies one transform to each curve in place, so callers duplicate first when the
 * originals must stay unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace TalnoLor.Logic.Extensions
{
    public static class CurveArrayExtensions
    {
        public static Curve[] Duplicate(this Curve[] input) 
        {
            var output = new List<Curve>() { };
            foreach (var item in input)
            {
                output.Add(item.DuplicateCurve());
            }
            return output.ToArray();
        }
        public static void Transform(this Curve[] input,Transform xform) 
        {
            foreach (var item in input)
            {
                item.Transform(xform);
            }
        }
    }
}
