/*
 * Returns zero for face plate type "T"; otherwise returns half the width minus half the part
 * thickness minus facePlateWSL.
 */
namespace TalnoLor.Logic.Handlers
{
    internal class csFacePlateHandler
    {
        internal static double getMoveAmount(string facePlateType, double width, double onPartThickness, double facePlateWSL)
        {
            if (facePlateType == "T")
                return 0;
            else
                return width / 2 - onPartThickness / 2 - facePlateWSL;
        }
    }
}
