/*
 * Plain record for one part: ids, names, type strings, block, material, assembly, position,
 * thickness, surface and origin breps with their boundary and cutout curves, and record and
 * project ids. It has no methods, so every field keeps its null, zero or false default until a
 * caller sets it.
 */
using TalnoLor.Logic.Enums;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects {
    class csPart {
        internal bool unrollNeutralAxis = false;

        internal string partId = null;
        internal string customName = null;
        internal string customNameType = null;
        internal string partType = null;
        internal string type = null;
        /// <summary>
        /// Thickness is stored both as text here and as a number below, and nothing in this class
        /// keeps the two equal.
        /// </summary>
        internal string thicknessStr = null;
        internal string block = null;
        internal string materialName = null;
        internal string assemblyName = null;
        internal string position = null;

        internal csEnum.Throw thrw;

        internal Brep surfaceBrep = null;
        internal Brep originBrep = null;

        internal double thickness = 0;

        internal int recID = 0;
        internal int projectId = 0;

        internal Curve originBCrv = null;
        internal Curve surfaceBCrv = null;
        internal List<Curve> originCutoutCrvs = null;
        internal List<Curve> crvOrigins = null;
    }
}
