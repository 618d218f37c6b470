/*
 * Adds information text to nested part outlines picked by the user. Curves carrying any of the
 * nested ID user strings are sorted by colour. Lime outlines get a text block from addInfoTexts
 * plus csSheetHandler.AddTextForPart, and aqua curves are passed on as markers to
 * addTextInfoToMarkers. addInfoTexts builds the text from user strings, places it below and left
 * of the outline on the unroll "text" layer, and tries to group it with the outline.
 */
using System;
using System.Drawing;
using System.Linq;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor.View.Commands
{
    public class CmdGetPartProperties : Command
    {
        private static CmdGetPartProperties _instance;
        
        public CmdGetPartProperties()
        {
            _instance = this;
        }
        
        public static CmdGetPartProperties Instance
        {
            get { return _instance; }
        }
        
        public override string EnglishName
        {
            get { return "nsGetPartProperties"; }
        }
        
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result res = RhinoGet.GetMultipleObjects("Select part 2Ds", false, ObjectType.Curve, out ObjRef[] refs);
            if (res != Result.Success)
                return res;

            // System.Drawing.Color equality also compares whether a colour is named, so the named
            // Lime and the same ARGB value 0,255,0 are both tested. The non-short-circuit | and &
            // evaluate every condition.
            var bCurveObjs = refs.Where(r =>
                (r.Object().Attributes.GetUserString("nestedPartID") != null | r.Object().Attributes.GetUserString("nestedPOZ") != null | r.Object().Attributes.GetUserString("nestedPosition") != null)
                & (r.Object().Attributes.ObjectColor == Color.Lime | r.Object().Attributes.ObjectColor == Color.FromArgb(255, 0, 255, 0))).Select(r => (r.Object(), r.Curve())).ToList();

            if (bCurveObjs.Count == 0)
            {
                csLogger.showMB("PLEASE SELECT PART 2D FORMS!");
                
                return Result.Failure;
            }

            foreach (var obj in bCurveObjs)
                addInfoTexts(obj.Item1, obj.Item2);

            foreach (var obj in bCurveObjs)
                csSheetHandler.AddTextForPart(obj.Item1, doc);

            // Markers use the same user-string test as outlines, but are picked out by aqua
            // colour, either named or as ARGB 0,255,255.
            var markers = refs.Where(r => 
            (r.Object().Attributes.GetUserString("nestedPartID") != null | r.Object().Attributes.GetUserString("nestedPosition") != null | r.Object().Attributes.GetUserString("nestedPOZ") != null)
            & (r.Object().Attributes.ObjectColor == Color.Aqua | r.Object().Attributes.ObjectColor == Color.FromArgb(255, 0, 255, 255))).Select(r => r.Object()).ToList();

            csSheetHandler.addTextInfoToMarkers(markers);

            return Result.Success;
        }

        /// <summary>
        /// Builds and adds a text block for one outline. The text goes to RhinoDoc.ActiveDoc rather
        /// than a passed document.
        /// </summary>
        internal static void addInfoTexts(RhinoObject bCurveObj, Curve bCurve)
        {
            var center = bCurve.GetBoundingBox(true).Center;

            // Closest points to far-off points at the centre's height and width find the outline's
            // left and bottom extremes. For a rectangle spanning x 100–200 and y 50–80, the text
            // anchor is (90, 40), with its top-left corner there.
            bCurve.ClosestPoint(new Point3d(-999999, center.Y, center.Z), out double t1);
            bCurve.ClosestPoint(new Point3d(center.X, -999999, center.Z), out double t2);

            Point3d textPt = new Point3d(bCurve.PointAt(t1).X - 10, bCurve.PointAt(t2).Y - 10, center.Z);

            // A custom name takes precedence over nestedPartID.
            string pID = string.IsNullOrWhiteSpace(bCurveObj.Attributes.GetUserString("nestedPartCustomName")) ? bCurveObj.Attributes.GetUserString("nestedPartID") : bCurveObj.Attributes.GetUserString("nestedPartCustomName");

            string nestedBlockName;
            string nestedPartID;
            // Without a name or ID, the position and then the POZ string are used. "B1-P7" gives
            // block B1 and part "<nestedNSProfile> - P7". A string without a dash takes the block
            // from nestedNSBlockName and uses the whole string.
            if (string.IsNullOrWhiteSpace(pID))
            {
                pID = bCurveObj.Attributes.GetUserString("nestedPosition");
                if(string.IsNullOrWhiteSpace(pID))
                    pID = bCurveObj.Attributes.GetUserString("nestedPOZ");

                var posParts = pID.Split('-');
                nestedBlockName = posParts.Length > 1 ? posParts[0] : bCurveObj.Attributes.GetUserString("nestedNSBlockName");
                nestedPartID = bCurveObj.Attributes.GetUserString("nestedNSProfile") + " - " + (posParts.Length > 1 ? posParts[1] : pID);
            }
            else
            {
                // Only the first two dash-separated pieces are used, so "B1-P7-X" gives block B1
                // and part P7.
                var splitted = pID.Split('-');

                if (splitted.Count() > 1)
                {
                    nestedBlockName = splitted[0];
                    nestedPartID = splitted[1];
                }
                else
                {
                    nestedBlockName = bCurveObj.Attributes.GetUserString("nestedNSBlockName");
                    nestedPartID = pID;
                }
            }
            
            string pThickness = bCurveObj.Attributes.GetUserString("nestedThickness");
            string material = bCurveObj.Attributes.GetUserString("nestedMaterial");

            string pGroup = bCurveObj.Attributes.GetUserString("NSPlateGroup");

            // The Number line is always 1.
            string completePartName = "Block: " + nestedBlockName + "\nPartNumber: " + nestedPartID + "\nThickness: " + pThickness + "\nMaterial: " + material + "\nNumber: 1";

            int size = 10;

            Guid completeName = RhinoDoc.ActiveDoc.Objects.AddText(
                completePartName,
                new Plane(textPt, Vector3d.XAxis, Vector3d.YAxis), size, "Arial", false, false,
                TextJustification.TopLeft);

            ObjRef oR = new ObjRef(completeName);
            RhinoObject NSText = oR.Object();
            // The layer is set after the text is added, and CommitChanges writes the changed
            // attributes back to the document object.
            NSText.Attributes.LayerIndex = csLayerHandler.getUnrollLayerIndex("text");
            NSText.CommitChanges();

            // Grouping joins the text to the outline's first group. If the outline has no group,
            // the exception is ignored and the text stays ungrouped.
            try
            {
                RhinoDoc.ActiveDoc.Groups.AddToGroup(bCurveObj.GetGroupList()[0], completeName);
            }
            catch
            {
                // ignored
            }
        }
    }
}
