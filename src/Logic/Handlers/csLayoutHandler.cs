/*
 * Supplies fixed sheet sizes, drawing-area corners and placement points for layouts, keyed by
 * paper size and legend name. An unknown size falls back to the A2 values in both size methods.
 */
using Rhino.Geometry;

namespace TalnoLor.Logic.Handlers
{
    class csLayoutHandler
    {
        internal static (int x, int y) getPageSize(string layoutSize)
        {
            // The sizes are the ISO A sheets in millimetres, given landscape as (width, height).
            switch (layoutSize)
            {
                case "A1":
                    return (841, 594);
                case "A2":
                    return (594, 420);
                case "A3":
                    return (420, 297);
                case "A4":
                    return (297, 210);
                default:
                    return (594, 420);
            }
        }

        internal static (Point2d lowCorner, Point2d highCorner) getCornerPts(string layoutSize)
        {
            switch (layoutSize)
            {
                // The first point lies 6 from the left and 6 below the top edge (594 - 6 = 588 for
                // A1). The second point lies 6 above the bottom.
                case "A1":
                    return (new Point2d(6, 588), new Point2d(707, 6));
                case "A2":
                    return (new Point2d(6, 414), new Point2d(406, 6));
                case "A3":
                    return (new Point2d(6, 291), new Point2d(322, 6));
                case "A4":
                    return (new Point2d(6, 204), new Point2d(199, 6));
                default:
                    return (new Point2d(6, 414), new Point2d(406, 6));
            }
        }

        internal static Point3d getDestPtForLayout(string fbSchemeLegend, string fbSchemeLayoutSize)
        {
            // Some legends return one point for every size and others vary by size. An unknown
            // legend gives (459, 69, 0).
            switch (fbSchemeLegend)
            {
                case "Marche":
                    return new Point3d(588, 210, 0);
                case "Standard":
                    // A1 and A2 share a point, and any size other than A1 to A4 gets the A3 point.
                    if (fbSchemeLayoutSize == "A1") return new Point3d(558.915, 22.686, 0);
                    if (fbSchemeLayoutSize == "A2") return new Point3d(558.915, 22.686, 0);
                    if (fbSchemeLayoutSize == "A3") return new Point3d(0, 148.5, 0);
                    if (fbSchemeLayoutSize == "A4") return new Point3d(148.5, 105, 0);
                    return new Point3d(0, 148.5, 0);
                case "StudioSoldelin":
                    return new Point3d(429.845, 26.178, 0);
                case "Falcon":
                    if (fbSchemeLayoutSize == "A2")
                        return new Point3d(510.016, 90.988, 0);
                    return new Point3d(335.429, 17.083, 0);
                case "JalvirenShipyard":
                    if (fbSchemeLayoutSize == "A4")
                        return new Point3d(148.5, 105, 0);
                    return new Point3d(475.462, 30.064, 0);
                default:
                    return new Point3d(459, 69, 0);
            }
        }
    }
}
