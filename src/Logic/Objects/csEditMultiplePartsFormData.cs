/*
 * Holds the inputs of a multiple-part edit: material, thickness and block as text, material and
 * block ids, and the picked object references.
 */
using Rhino.DocObjects;
using Rhino.Geometry;

namespace TalnoLor.Logic.Objects
{
    class csEditMultiplePartsFormData
    {
        internal string materialText = null;
        internal string thicknessText = null;
        internal string blockText = null;

        internal int materialID = 0;
        internal int blockID = 0;

        internal ObjRef[] objRefs = null;
    }
}
