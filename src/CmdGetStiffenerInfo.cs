/*
 * Totals the length of stiffener and profile parts in the active document by profile type and
 * material, and the command opens FormGetStiffenerInfo. getStiffenerInfo reads each part's
 * database record and cuts its reference curve to the stored start and end with getCrvInterval or
 * csProfileHandler.GetCurveInterval. It normalises flat-bar names with fbFormatFix and sums the
 * lengths into stiffenerInfo entries. Parts that have no record are selected and reported in one
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace TalnoLor
{

    public class CmdGetStiffenerInfo : Command
    {
        static CmdGetStiffenerInfo _instance;
        public CmdGetStiffenerInfo()
        {
            _instance = this;
        }
        public static CmdGetStiffenerInfo Instance
        {
            get { return _instance; }
        }
        public override string EnglishName
        {
            get { return "nsGetStiffenerInfo"; }
        }

        /// <summary>
        /// If the form is already open, no second one is made. The new form is shown modeless and
        /// topmost, and Success is returned either way.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormGetStiffenerInfo", out bool formExist);
            if (formExist) return Result.Success;

            var fg = new FormGetStiffenerInfo();
            fg.BringToFront();
            fg.TopMost = true;
            fg.Show();
            return Result.Success;
        }

        /// <summary>
        /// Returns one entry per profileType + material key, holding the summed trimmed length of
        /// every matching stiffener and profile.
        /// </summary>
        internal static Dictionary<string, stiffenerInfo> getStiffenerInfo()
        {
            var dict = new Dictionary<string, stiffenerInfo>();
            var doc = RhinoDoc.ActiveDoc;
            var profilePartsList = doc.Objects.FindByUserString("PartType", "Profile", true);
            var stiffenerPartsList = doc.Objects.FindByUserString("PartType", "Stiffener", true);
            // Stiffeners whose NSGetStiffener2D user string is "true" are left out of the totals.
            stiffenerPartsList = stiffenerPartsList.Where(r => r.Attributes.GetUserString("NSGetStiffener2D") != "true").ToArray();
            var invalidObjs = new List<RhinoObject>();

            using (var db = new steelerEntities())
            {
                foreach (var prt in stiffenerPartsList)
                {
                    // The object attribute is read first, and the geometry user string is the
                    // fallback.
                    var stID = prt.Attributes.GetUserString("StiffenerID");
                    if (stID == null) stID = prt.Geometry.GetUserString("StiffenerID");

                    // Convert.ToInt32 turns a null ID into 0, so a part with no ID is looked up as
                    // record 0.
                    var recId = Convert.ToInt32(stID);
                    var stfdbrec = db.SeparateStiffenerTable.FirstOrDefault(r => r.ID == recId);
                    if (stfdbrec == null) { invalidObjs.Add(prt); continue; }
                    var curve = csMethods.DeserializeFromBytes(stfdbrec.refCurve) as Curve;
                    // V2 positions are used when they are set, and the older StartPos/EndPos
                    // values otherwise.
                    var start = stfdbrec.StartPosV2 != null ? (double)stfdbrec.StartPosV2 : (double)stfdbrec.StartPos;
                    var end = stfdbrec.EndPosV2 != null ? (double)stfdbrec.EndPosV2 : (double)stfdbrec.EndPos;
                    var crvInterval = getCrvInterval(curve, start, end, stfdbrec.RefCrvAxis);
                    var mat = stfdbrec.PartList.nsMaterial.Name;
                    var length = crvInterval.GetLength();
                    var profileType = stfdbrec.ProfileType;
                    fbFormatFix(ref profileType);

                    var combined = profileType + mat;
                    // stiffenerInfo is a class, so += updates the stored entry in place. Keys are
                    // plain concatenations, such as "FB-100x10" followed by the material name.
                    if (dict.ContainsKey(combined)) dict[combined].length += length;
                    else dict.Add(combined, new stiffenerInfo { profileType = profileType, material = mat, length = length });
                }
                foreach (var prt in profilePartsList)
                {
                    var pId = prt.Attributes.GetUserString("NSProfileID");

                    var recId = Convert.ToInt32(pId);
                    var prodtdbrec = db.Profile.FirstOrDefault(r => r.ID == recId);
                    if (prodtdbrec == null) { invalidObjs.Add(prt); continue; }
                    var curve = csMethods.DeserializeFromBytes(prodtdbrec.CurveData) as Curve;
                    // Missing stored end points default to the curve's own ends.
                    var startPt = prodtdbrec.StartPointData == null ? curve.PointAtStart : (csMethods.DeserializeFromBytes(prodtdbrec.StartPointData) as Point3d?).Value;
                    var endPt = prodtdbrec.EndPointData == null ? curve.PointAtEnd : (csMethods.DeserializeFromBytes(prodtdbrec.EndPointData) as Point3d?).Value;
                    var crvInterval = csProfileHandler.GetCurveInterval(curve, startPt, endPt);
                    var mat = prodtdbrec.nsMaterial.Name;
                    var length = crvInterval.GetLength();
                    var profileType = prodtdbrec.ProfileTypes.Name;
                    fbFormatFix(ref profileType);

                    var combined = profileType + mat;
                    if (dict.ContainsKey(combined)) dict[combined].length += length;
                    else dict.Add(combined, new stiffenerInfo { profileType = profileType, material = mat, length = length });
                }
            }

            // Clears the selection so that afterwards only the parts without records are selected.
            doc.Objects.UnselectAll();
            foreach (var invalidObj in invalidObjs)
            {
                doc.Objects.Select(invalidObj.Id, true, true);
            }
            if (invalidObjs.Count != 0) csLogger.showMB("Selected stiffener(s) deleted from database!");
            return dict;
        }
        /// <summary>
        /// Rewrites "FB-AxB" so that the larger number comes first. "FB-10x100" becomes
        /// "FB-100x10", and "FB-100x10" stays the same. Names not starting with "FB" are left as
        /// they are.
        /// </summary>
        internal static void fbFormatFix(ref string profileType)
        {
            var split = profileType.Split('-');
            if (split[0] != "FB") return;
            var splitFb = split[1].Split('x');
            var swap = double.Parse(splitFb[0], System.Globalization.CultureInfo.InvariantCulture) > double.Parse(splitFb[1], System.Globalization.CultureInfo.InvariantCulture);
            if (swap) profileType = "FB-" + splitFb[0] + "x" + splitFb[1];
            else profileType = "FB-" + splitFb[1] + "x" + splitFb[0];
        }
        /// <summary>
        /// Mutable holder for one total; getStiffenerInfo changes length on the instance stored in
        /// the dictionary.
        /// </summary>
        internal class stiffenerInfo
        {
            internal string profileType { get; set; }
            internal string material { get; set; }
            internal double length { get; set; }
        }

        /// <summary>
        /// Cuts sweepCurve between two positions measured along the X, Y or Z axis and returns the
        /// piece that lies between them.
        /// </summary>
        internal static Curve getCrvInterval(Curve sweepCurve, double startPos, double endPos, string refCrvAxis)
        {
            var tol = 0.1;
            var startPlane = new Plane();
            var endPlane = new Plane();
            switch (refCrvAxis)
            {
                case "X":
                    // Both planes are perpendicular to the chosen axis, one at startPos and one at
                    // endPos.
                    startPlane = new Plane(new Point3d(startPos, 0, 0), new Point3d(startPos, 10, 0), new Point3d(startPos, 0, 10));
                    endPlane = new Plane(new Point3d(endPos, 0, 0), new Point3d(endPos, 10, 0), new Point3d(endPos, 0, 10));
                    break;
                case "Y":
                    startPlane = new Plane(new Point3d(0, startPos, 0), new Point3d(10, startPos, 0), new Point3d(0, startPos, 10));
                    endPlane = new Plane(new Point3d(0, endPos, 0), new Point3d(10, endPos, 0), new Point3d(0, endPos, 10));
                    break;
                case "Z":
                    startPlane = new Plane(new Point3d(0, 0, startPos), new Point3d(10, 0, startPos), new Point3d(0, 10, startPos));
                    endPlane = new Plane(new Point3d(0, 0, endPos), new Point3d(10, 0, endPos), new Point3d(0, 10, endPos));
                    break;
            }
            var startCrvPlanIntersection = Intersection.CurvePlane(sweepCurve, startPlane, tol);
            var endCrvPlanIntersection = Intersection.CurvePlane(sweepCurve, endPlane, tol);
            var startPoint = 0d;
            var endPoint = 0d;
            // Only the first intersection event is used and turned into a curve parameter.
            if (startCrvPlanIntersection != null) sweepCurve.ClosestPoint(startCrvPlanIntersection[0].PointA, out startPoint);
            else
            {
                // Without an intersection, the curve end nearer the plane's origin is used
                // instead.
                if (sweepCurve.PointAtStart.DistanceTo(startPlane.Origin) < sweepCurve.PointAtEnd.DistanceTo(startPlane.Origin)) sweepCurve.ClosestPoint(sweepCurve.PointAtStart, out startPoint);
                else sweepCurve.ClosestPoint(sweepCurve.PointAtEnd, out startPoint);
            }
            if (endCrvPlanIntersection != null) sweepCurve.ClosestPoint(endCrvPlanIntersection[0].PointA, out endPoint);
            else
            {
                if (sweepCurve.PointAtStart.DistanceTo(endPlane.Origin) < sweepCurve.PointAtEnd.DistanceTo(endPlane.Origin)) sweepCurve.ClosestPoint(sweepCurve.PointAtStart, out endPoint);
                else sweepCurve.ClosestPoint(sweepCurve.PointAtEnd, out endPoint);
            }
            // Splitting at the two parameters gives up to three pieces.
            var curves = sweepCurve.Split(new double[] { startPoint, endPoint });

            foreach (var crv in curves)
            {
                var checkPos = 0d;
                switch (refCrvAxis)
                {
                    case "X":
                        checkPos = crv.PointAtNormalizedLength(0.5).X;
                        break;
                    case "Y":
                        checkPos = crv.PointAtNormalizedLength(0.5).Y;
                        break;
                    case "Z":
                        checkPos = crv.PointAtNormalizedLength(0.5).Z;
                        break;
                }

                // Returns the first piece whose midpoint lies within [startPos, endPos]. For
                // example, with X, 1000 and 3000 on a curve from 0 to 5000, the midpoints are 500,
                // 2000 and 4000, so the middle piece is returned. If no piece matches, the first
                // piece is returned.
                if (startPos <= checkPos && checkPos <= endPos) return crv;
            }
            return curves[0];
        }
    }
}
