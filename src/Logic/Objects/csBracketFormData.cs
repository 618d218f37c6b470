/*
 * Fields shared by the bracket form data subclasses: material id and name, thickness, a solids
 * flag, and the optional edit planes and part ids, which stay null until set.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects {
    partial class csBracketFormData {
        internal int materialID = 0;
        internal bool defineSolids = false;
        internal string materialName = null;
        internal double Thickness = 0;
    
        internal List<Plane> EditPlanes = null;
        internal List<string> EditPartIDs = null;

    }
}
