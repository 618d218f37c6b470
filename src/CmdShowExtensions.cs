/*
 * Toggles text dots that label extensions on parts, stiffeners and profiles. If any dots tagged
 * NSExtTextDot exist, the command deletes them all and stops. Otherwise it collects the IDs stored
 * on every Brep, loads the extension marker, stiffener and profile records in one batch per kind,
 * and adds a tagged dot for each extension so the next run removes them. GetTextDotPoint picks
 * which end of a stiffener curve carries its start or end label.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using System.Globalization;
using TalnoLor.Logic.Objects;
using Rhino.Geometry;

namespace TalnoLor
{
    public class CmdShowExtensions : Command
    {
        static CmdShowExtensions _instance;
        public CmdShowExtensions()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdShowExtensions command.</summary>
        public static CmdShowExtensions Instance
        {
            get { return _instance; }
        }


        public override string EnglishName
        {
            get { return "nsShowExtensions"; }
        }


        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Tagged dots from a previous run mean this run only removes them.
            var txtDtsOP = doc.Objects.FindByUserString("NSExtTextDot", "true", true);
            if (txtDtsOP.ToList().Count > 0)
            {
                foreach (var r in txtDtsOP)
                {
                    doc.Objects.Delete(r,true,true);
                }
                doc.Views.Redraw();
                return Result.Success;
            }
            // IDs are gathered once so each repository is queried once. StiffenerID and
            // NSProfileID values must parse as invariant-culture integers, or int.Parse throws.
            var ls = doc.Objects.FindByObjectType(ObjectType.Brep);
            var partIds = ls.Select(r => r.Attributes.GetUserString("PartID")).Where(r => !string.IsNullOrWhiteSpace(r)).ToList();
            var stIds = ls.Select(r => r.Attributes.GetUserString("StiffenerID")).Where(r => !string.IsNullOrWhiteSpace(r)).Select(r => int.Parse(r, CultureInfo.InvariantCulture)).ToList();
            var prfIds = ls.Select(r => r.Attributes.GetUserString("NSProfileID")).Where(r => !string.IsNullOrWhiteSpace(r)).Select(r => int.Parse(r, CultureInfo.InvariantCulture)).ToList();

            // markers is looked up by part ID and yields the extension marker records for that
            // part.
            var markers = repoMarker.GetExtensionMarkerRecords(partIds);
            var sepStfs = repoStiffener.getRecWithId(stIds);
            var profiles = repoProfile.GetObjects(prfIds);

            foreach (var obj in ls)
            {
                var partId = obj.Attributes.GetUserString("PartID");
                var stiffenerId = obj.Attributes.GetUserString("StiffenerID");
                var profileId = obj.Attributes.GetUserString("NSProfileID");

                if(partId == null && stiffenerId == null && profileId == null)
                {
                    continue;
                }
                
                // An object with a PartID is handled only as a part, even if it also has a
                // StiffenerID or NSProfileID; StiffenerID takes precedence over NSProfileID.
                if (partId != null)
                {
                    if (!markers.TryGetValue(partId, out var x)) continue;
                   foreach (var y in x)
                    {
                        // Each stored marker curve gets a dot at its midpoint showing its
                        // markingPartID.
                        var curve = csMethods.DeserializeFromBytes(y.MarkerData) as Curve;
                        var txtDotId = doc.Objects.AddTextDot(y.markingPartID, curve.PointAtNormalizedLength(0.5));
                        var txtDot = new ObjRef(txtDotId).Object();
                        txtDot.Attributes.SetUserString("NSExtTextDot","true");
                        txtDot.CommitChanges();
                    }
                }
                else if (stiffenerId != null)
                {
                    var sepStf = sepStfs.FirstOrDefault(r => r.ID.ToString() == stiffenerId);
                    if (sepStf == null)
                    {
                        continue;
                    }
                    var src = sepStf.RefCrvAxis; //variable to avoid calling or calculating each time
                    // The V2 positions are used when present; otherwise the original start and end
                    // positions are used.
                    var st = !sepStf.StartPosV2.HasValue ? sepStf.StartPos.Value : sepStf.StartPosV2.Value;
                    var ed = !sepStf.EndPosV2.HasValue ? sepStf.EndPos.Value : sepStf.EndPosV2.Value;
                    // Stiffener extensions get a dot only when positive; the start and end values
                    // are checked separately.
                    if (sepStf.ExtensionStart.HasValue)
                    {
                        var val = sepStf.ExtensionStart.Value;
                        if (val > 0)
                        {
                            var sepStfCrv = csMethods.DeserializeFromBytes(sepStf.refCurve) as Curve;
                            var sweepFilteredCrv = Logic.Handlers.csStiffenerHandler.getPosFilteredSweepCurve(sepStfCrv, src, st, ed);
                            var pt = GetTextDotPoint(sweepFilteredCrv, sepStf.RefCrvAxis, "Start");
                            var txtDotId = doc.Objects.AddTextDot($"Ext.+{val}",pt);
                            var txtDot = new ObjRef(txtDotId).Object();
                            txtDot.Attributes.SetUserString("NSExtTextDot", "true");
                            txtDot.CommitChanges();
                        }
                    }
                    if (sepStf.Extension.HasValue)
                    {
                        var val = sepStf.Extension.Value;
                        if (val > 0)
                        {
                            var sepStfCrv = csMethods.DeserializeFromBytes(sepStf.refCurve) as Curve;
                            var sweepFilteredCrv = Logic.Handlers.csStiffenerHandler.getPosFilteredSweepCurve(sepStfCrv, src, st, ed);
                            var pt = GetTextDotPoint(sweepFilteredCrv, sepStf.RefCrvAxis, "End");
                            var txtDotId = doc.Objects.AddTextDot($"Ext.+{val}", pt);
                            var txtDot = new ObjRef(txtDotId).Object();
                            txtDot.Attributes.SetUserString("NSExtTextDot", "true");
                            txtDot.CommitChanges();
                        }
                    }
                }
                else
                {
                    var profile = profiles.FirstOrDefault(r => r.ID.ToString() == profileId);
                    if (profile == null)
                    {
                        continue;
                    }
                    // Profile extensions get a dot at the stored start or end point whenever they
                    // are non-zero, so negative values are shown too.
                    if(profile.StartExtension != 0)
                    {
                        var txtDotId = doc.Objects.AddTextDot($"Ext.+{profile.StartExtension}", profile.StartPt);
                        var txtDot = new ObjRef(txtDotId).Object();
                        txtDot.Attributes.SetUserString("NSExtTextDot", "true");
                        txtDot.CommitChanges();
                    }
                    if (profile.EndExtension != 0)
                    {
                        var txtDotId = doc.Objects.AddTextDot($"Ext.+{profile.EndExtension}", profile.EndPt);
                        var txtDot = new ObjRef(txtDotId).Object();
                        txtDot.Attributes.SetUserString("NSExtTextDot", "true");
                        txtDot.CommitChanges();
                    }
                }

            }
            doc.Views.Redraw();
            return Result.Success;
        }
        /// <summary>
        /// A far point is placed along the axis through the curve midpoint: negative for "Start",
        /// positive for "End". The curve end nearer to it is returned. Example: axis "X", side
        /// "Start", and a curve from (100,0,0) to (500,0,0) give a far point at X = -999999, so the
        /// method returns (100,0,0).
        /// </summary>
        private Point3d GetTextDotPoint(Curve filteredCrv, string axis, string side)
        {
            var mPt = filteredCrv.PointAtNormalizedLength(0.5);
            Point3d mEx;
            if (axis == "X")
                mEx = side == "Start" ? new Point3d(-999999, mPt.Y, mPt.Z) : new Point3d(999999, mPt.Y, mPt.Z);
            else if (axis == "Y")
                mEx = side == "Start" ? new Point3d(mPt.X, -999999, mPt.Z) : new Point3d(mPt.X, 999999, mPt.Z);
            else
                mEx = side == "Start" ? new Point3d(mPt.X, mPt.Y, -999999) : new Point3d(mPt.X, mPt.Y, 999999);

            if (filteredCrv.PointAtStart.DistanceTo(mEx) < filteredCrv.PointAtEnd.DistanceTo(mEx))
                return filteredCrv.PointAtStart;
            else return filteredCrv.PointAtEnd;
        }
    }
}
