/*
 * Stiffener subtype that adds a center move amount and a welding side length.
 */
namespace TalnoLor.Logic.Objects
{
    class csFacePlate : csStiffener
    {
        internal double centerMoveAmount = 0;
        internal double weldingSideLength = 0;
    }
}
