/*
 * Finds or creates the document layers that structure parts, unrolled curves and helper geometry
 * are placed on. setLayer classifies a part type with getParentType. Then defineLayers or
 * defineLayersWithSubType walks the path STRUCTURE, BLOCK_<n>, an optional parent type and the
 * type, creating only the missing levels through createChildLayer. createChildLayer also picks
 * each new layer's colour from the settings. Lookups use FindByFullPath with a not-found value of
 * -1 or -2, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using static TalnoLor.Properties.Settings;

namespace TalnoLor.Logic.Handlers
{
    class csLayerHandler
    {
        /// <summary>
        /// Returns the index of the layer at this full path, creating it in dark gray when it is
        /// absent. An existing layer is reported on the command line.
        /// </summary>
        public static int Checklayer(string layer)
        {
            var index = RhinoDoc.ActiveDoc.Layers.FindByFullPath(layer, -1);

            if (index >= 0)
            {
                RhinoApp.WriteLine("A layer with the name {0} already exists.", layer);
                return index;
            }
            // Otherwise add a new layer

            var layerIndex = RhinoDoc.ActiveDoc.Layers.Add(layer, Color.DarkGray);
            return layerIndex;
        }

        public static void setLayer(string blockNo, string type, Guid br, bool fromProfile = false)
        {
            // A type that getParentType recognises is placed one level deeper. fromProfile forces
            // the parent level to "Profile", even when the type is unrecognised.
            var parentType = getParentType(type);
            if (fromProfile)
                parentType = "Profile";

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Find can return null for an unknown id; the define methods then only create the
            // layers.
            RhinoObject obj = RhinoDoc.ActiveDoc.Objects.Find(br);

            if (parentType != null)
            {
                defineLayersWithSubType(blockNo, parentType, type, obj, doc);
            }
            else
            {
                defineLayers(blockNo, type, obj, doc);
            }
        }

        private static string getParentType(string type)
        {
            // FB types are read as "FB-AxB". "FB-100x10" gives 100 > 10 and so Flatbar, while
            // "FB-10x100" or equal sides give Stiffener. A type without '-' or 'x', or with
            // non-numeric sides, throws here.
            if (type.StartsWith("FB"))
            {
                var nums = type.Split("-".ToArray())[1].Split("x".ToArray());
                if (double.Parse(nums[0], CultureInfo.InvariantCulture) > double.Parse(nums[1], CultureInfo.InvariantCulture))
                    return "Flatbar";
                return "Stiffener";
            }

            if (type.StartsWith("TB") || type.StartsWith("HP") || type.StartsWith("AB"))
                return "Stiffener";

            if (type.StartsWith("TP"))
                return "Bracket";

            // Plate types must match exactly. Anything else returns null and is placed directly
            // under the block.
            if (type == "Deck" || type == "Shellplate" || type == "Tanktop" || type == "Superstructure" || type == "Bulkhead")
                return "Plate";

            return null;
        }

        internal static int getLayerIndex(string layerName)
        {
            var doc = RhinoDoc.ActiveDoc;
            // -2 is passed as the not-found value, and the checks below compare against it.
            var index = doc.Layers.FindByFullPath("STRUCTURE::" + layerName, -2);
            var structParent = doc.Layers.FindByFullPath("STRUCTURE", -2);
            if (index != -2)
            {
                // Layer already defined
            }
            else if (structParent != -2)
            {
                index = createChildLayer(layerName, structParent);
            }
            else
            {
                var ind = doc.Layers.Add("STRUCTURE", System.Drawing.Color.Black);
                index = createChildLayer(layerName, ind);
            }

            // The layer is made visible every time. FrameRuler is locked and any other layer is
            // unlocked, even if it already existed.
            doc.Layers[index].IsVisible = true;
            if (layerName == "FrameRuler")
                doc.Layers[index].IsLocked = true;
            else
                doc.Layers[index].IsLocked = false;

            return index;
        }

        internal static int getOriginGeometryLayerIndex()
        {
            var doc = RhinoDoc.ActiveDoc;
            var index = doc.Layers.FindByFullPath("STRUCTURE::OriginGeometries", -2);
            var structParent = doc.Layers.FindByFullPath("STRUCTURE", -2);
            // Unlike getLayerIndex, this method makes only an existing layer visible and leaves
            // its lock state alone.
            if (index != -2)
            {
                doc.Layers[index].IsVisible = true;
                return index;
            }
            else if (structParent != -2)
            {
                return createChildLayer("OriginGeometries", structParent);
            }
            else
            {
                var ind = doc.Layers.Add("STRUCTURE", System.Drawing.Color.Black);
                return createChildLayer("OriginGeometries", ind);
            }
        }


        internal static void defineLayers(string blockNo, string type, RhinoObject obj, RhinoDoc doc)
        {
            var fullLayerPath = "STRUCTURE::BLOCK_" + blockNo + "::" + type;
            var blockLayerPath = "STRUCTURE::BLOCK_" + blockNo;
            var lParentPath = "STRUCTURE";
            // The checks run from the deepest level upward, so only missing levels are created.
            // "STRUCTURE::BLOCK_7::Girder" with BLOCK_7 already present adds just Girder.
            var index = doc.Layers.FindByFullPath(fullLayerPath, -1);
            var bParentIndex = doc.Layers.FindByFullPath(blockLayerPath, -1);
            var lParentIndex = doc.Layers.FindByFullPath(lParentPath, -1);
            if (index > -1)
            {
                //Structure zaten var.
            }
            else if (bParentIndex > -1)
            {
                createChildLayer(type, bParentIndex);
                // The index is read back by full path rather than taken from the return value of
                // createChildLayer.
                index = doc.Layers.FindByFullPath(fullLayerPath, -1);
            }
            else if (lParentIndex > -1)
            {
                var bInd = createChildLayer("BLOCK_" + blockNo, lParentIndex);
                createChildLayer(type, bInd);
                index = doc.Layers.FindByFullPath(fullLayerPath, -1);
            }
            else
            {
                var ind = doc.Layers.Add("STRUCTURE", System.Drawing.Color.Black);
                var blInd = createChildLayer("BLOCK_" + blockNo, ind);
                createChildLayer(type, blInd);
                index = doc.Layers.FindByFullPath(fullLayerPath, -1);
            }

            if (obj != null)
            {
                // The object moves to the layer only after the layer exists; CommitChanges writes
                // the attribute change to the document.
                obj.Attributes.LayerIndex = index;
                obj.CommitChanges();

            }
        }

        /// <summary>
        /// her parça için blockLayer'a göre yeni layer oluşturur ve bu da structure adı altında bir üst layer ile oluşturuluyor
        /// </summary>
        /// <param name="layerName">parça numan</param>
        /// <param name="parentIndex"></param>
        /// <returns></returns>
        internal static int createChildLayer(string layerName, int parentIndex)
        {
            // Colours come from the settings and apply only when the layer name matches a key
            // exactly. Other names keep the new Layer's default colour.
            var myDic = new Dictionary<string, Color>();
            myDic.Add("Deck", Default.layerDeckColor);
            myDic.Add("Frame", Default.layerFrameColor);
            myDic.Add("Girder", Default.layerGirderColor);
            myDic.Add("Shellplate", Default.layerShellplateColor);
            myDic.Add("Flatbar", Default.layerFlatbarColor);
            myDic.Add("Bracket", Default.layerBracketColor);
            myDic.Add("Superstructure", Default.layerSuperstructureColor);
            myDic.Add("Tanktop", Default.layerTanktopColor);
            myDic.Add("Outfitting", Default.layerOutfittingColor);
            myDic.Add("Stringer", Default.layerStringerColor);
            myDic.Add("Collarplate", Default.layerCollarplateColor);
            myDic.Add("Flange", Default.layerFlangeColor);
            myDic.Add("Miscellaneous", Default.layerMiscellaneousColor);
            myDic.Add("Bulkhead", Default.layerBulkheadColor);
            myDic.Add("Stair", Default.layerStairColor);

            var l = new Layer();
            l.Name = layerName;
            // The parent is linked by its Id, read from the layer at parentIndex.
            l.ParentLayerId = RhinoDoc.ActiveDoc.Layers[parentIndex].Id;
            if (myDic.ContainsKey(layerName))
                l.Color = myDic[layerName];

            // Prefix rules run after the dictionary and override it. FB layers take the flatbar FB
            // colour when the parent's name contains "Flatbar", and the stiffener FB colour
            // otherwise. HP, TB and AB layers take the shared stiffener colour.
            if (layerName.StartsWith("FB"))
            {
                if (RhinoDoc.ActiveDoc.Layers[parentIndex].Name.Contains("Flatbar"))
                    l.Color = Default.layerFlatbarFBColor;
                else
                    l.Color = Default.layerStiffenerFBColor;
            }
            else if (layerName.StartsWith("HP") || layerName.StartsWith("TB") || layerName.StartsWith("AB"))
            {
                l.Color = Default.layerStiffenerHPAndEtcColor;
            }
            return RhinoDoc.ActiveDoc.Layers.Add(l);
        }

        private static void defineLayersWithSubType(string blockNo, string type, string subType, RhinoObject obj, RhinoDoc doc)
        {
            // For setLayer with type "Deck", the path becomes STRUCTURE::BLOCK_<n>::Plate::Deck.
            // The cascade below mirrors defineLayers with one extra level.
            var fullLayerpath = "STRUCTURE::BLOCK_" + blockNo + "::" + type + "::" + subType;
            var typeParentPath = "STRUCTURE::BLOCK_" + blockNo + "::" + type;
            var blockParentPath = "STRUCTURE::BLOCK_" + blockNo;
            var lParentPath = "STRUCTURE";

            var index = doc.Layers.FindByFullPath(fullLayerpath, -1);
            var tParentIndex = doc.Layers.FindByFullPath(typeParentPath, -1);
            var bParentIndex = doc.Layers.FindByFullPath(blockParentPath, -1);
            var lParentIndex = doc.Layers.FindByFullPath(lParentPath, -1);
            if (index > -1)
            {            // Already defined

            }
            else if (tParentIndex > -1)
            {
                createChildLayer(subType, tParentIndex);
                index = doc.Layers.FindByFullPath(fullLayerpath, -1);
            }
            else if (bParentIndex > -1)
            {
                var tInd = createChildLayer(type, bParentIndex);
                createChildLayer(subType, tInd);
                index = doc.Layers.FindByFullPath(fullLayerpath, -1);
            }
            else if (lParentIndex > -1)
            {

                var bInd = createChildLayer("BLOCK_" + blockNo, lParentIndex);
                var tInd = createChildLayer(type, bInd);
                createChildLayer(subType, tInd);
                index = doc.Layers.FindByFullPath(fullLayerpath, -1);
            }
            else
            {
                var ind = doc.Layers.Add("STRUCTURE", Color.Black);
                var blInd = createChildLayer("BLOCK_" + blockNo, ind);
                var tInd = createChildLayer(type, blInd);
                createChildLayer(subType, tInd);
                index = doc.Layers.FindByFullPath(fullLayerpath, -1);
            }

            if (obj != null)
            {
                obj.Attributes.LayerIndex = index;
                obj.CommitChanges();
            }
        }

        /// <summary>
        /// Unroll cizgilerinin olusturuldugu katmanlar... mark cut hole text
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static int getUnrollLayerIndex(string value)
        {
            var doc = RhinoDoc.ActiveDoc;
            // All four unroll layers are ensured on every call, whatever value asks for. Missing
            // ones are added as black top-level layers.
            var markIndex = doc.Layers.FindByFullPath("NTL_MARK", -2);
            var cutIndex = doc.Layers.FindByFullPath("NTL_CUT", -2);
            var holeIndex = doc.Layers.FindByFullPath("NTL_HOLE", -2);
            var textIndex = doc.Layers.FindByFullPath("NTL_TEXT", -2);
            if (markIndex == -2)
                markIndex = doc.Layers.Add("NTL_MARK", System.Drawing.Color.Black);
            if (cutIndex == -2)
                cutIndex = doc.Layers.Add("NTL_CUT", System.Drawing.Color.Black);
            if (holeIndex == -2)
                holeIndex = doc.Layers.Add("NTL_HOLE", System.Drawing.Color.Black);
            if (textIndex == -2)
                textIndex = doc.Layers.Add("NTL_TEXT", System.Drawing.Color.Black);

            switch (value)
            {
                case "mrCurve":
                    return markIndex;
                case "bCurve":
                    return cutIndex;
                case "ctCurve":
                    return holeIndex;
                case "text":
                    return textIndex;
                default:
                    // An unknown key returns 0, which is the first layer in the table, not a
                    // not-found value.
                    return 0;
            }
        }

        internal static RhinoObject setMarkerCurveLayer(RhinoObject cv1obj, string partID)
        {
            try
            {
                // Takes the layer of the last solid Brep tagged with this PartID. When none
                // matches, Last throws, the empty catch swallows it, and the curve is returned
                // unchanged.
                var layerInd =
                    RhinoDoc.ActiveDoc.Objects
                        .FindByUserString("PartID", partID, true)
                        .Where(r => r.Geometry is Brep)
                        .Where(r => (r.Geometry as Brep).IsSolid)
                        .Last()
                        .Attributes
                        .LayerIndex;

                cv1obj.Attributes.LayerIndex = layerInd;
                // The colour is taken from the object, so the curve shows black whatever its
                // layer's colour is.
                cv1obj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                cv1obj.Attributes.ObjectColor = System.Drawing.Color.Black;
                cv1obj.CommitChanges();
                // The object is fetched again by Id, so the caller gets the document's instance
                // after the commit.
                cv1obj = new Rhino.DocObjects.ObjRef(cv1obj.Id).Object();
            }
            catch { }

            return cv1obj;
        }

    }
}
