// Stand-in for RhinoCommon (Rhino.RhinoMath), written from TalnoLor's calls.
namespace Rhino
{
    public static class RhinoMath
    {
        public const double UnsetValue = -1.23432101234321e+308;
        public const double ZeroTolerance = 2.3283064365386963e-10;
    }
}
