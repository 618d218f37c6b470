/*
 * Plain record of a plate's material, name, date text and record id.
 */
namespace TalnoLor.Logic.Objects {
    class csPlate {
        internal string materialName = null;
        internal string plateName = null;
        internal string dateStr = null;

        internal int recID = 0;
    }
}
