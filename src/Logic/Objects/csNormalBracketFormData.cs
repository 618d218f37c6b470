/*
 * Adds to the shared bracket form data the values A, B, E1, E2, R1, R2 and R3, the two picked
 * surface references plus the support surfaces, placement points and a type string.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects {
    class csNormalBracketFormData : csBracketFormData {
        internal double A = 0;
        internal double B = 0;
        internal double E1 = 0;
        internal double E2 = 0;
        internal double R1 = 0;
        internal double R2 = 0;
        internal double R3 = 0;

        internal ObjRef firstSrfRef = null;
        internal ObjRef secondSrfRef = null;
        /// <summary>
        /// An array of references, null until set, unlike the two single surface references above.
        /// </summary>
        internal ObjRef[] supportSrfRefs = null;

        internal List<Point3d> placementPoints = null;

        internal string type = null;
    }
}
