using Rhino.DocObjects;
using Rhino.Geometry;

namespace TalnoLor.Logic.Objects {
    /// <summary>
    /// Adds the tripping bracket inputs: a side surface reference, a surface, stiffener surface
    /// references, and the values R and C.
    /// </summary>
    class csTrippingBracketFormData : csBracketFormData {

        internal ObjRef sideSrfRef = null;
        internal Surface fpSrf = null;
        internal ObjRef[] stiffenerSrfRefs = null;
        internal double R = 0;
        internal double C = 0;
    }
}
