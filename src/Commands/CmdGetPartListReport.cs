/*
 * Builds a part list report for the active Rhino document by matching each plate, stiffener and
 * profile object to its database record and turning it into a WeightInfo row. RunCommand runs
 * three checks before opening the report form: it warns about hidden parts, aborts on duplicate
 * PartIDs, and selects objects that have no matching record. getWeightInfo then collects rows in
 * three passes over shared state: plates first, then stiffeners, then profiles. The
 * materialDensities table is rebuilt on each weight request, while csAreaLUT keeps computed
 * cross-section areas for the whole session.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace TalnoLor
{
    /// <summary>
    /// Rhino command whose single instance is recorded in a static field, so the rest of the plugin
    /// can reach it through Instance.
    /// </summary>
    public class CmdGetPartListReport : Command
    {
        /// <summary>
        /// Set by the constructor. Rhino builds the command once, so this holds that object.
        /// </summary>
        private static CmdGetPartListReport _instance;
        /// <summary>
        /// Material name to density, filled by setDensities. Weight formulas index it directly, so
        /// a material name missing from the table throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, double> materialDensities = new Dictionary<string, double>();
        /// <summary>
        /// Session-wide cache of cross-section areas, keyed only by the profile type string.
        /// getCrossSectionArea adds to it, and nothing here ever clears it.
        /// </summary>
        private static Dictionary<string, double> csAreaLUT = new Dictionary<string, double>();

        public CmdGetPartListReport()
        {
            _instance = this;
        }

        public static CmdGetPartListReport Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsGetPartListReport"; }
        }

        /// <summary>
        /// When the report form is already open, it returns success without running the checks or
        /// opening a second form.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool isOpen;
            csFormHandler.CheckOpenForm("FormPartListReport", out isOpen);

            if (isOpen)
                return Result.Success;

            // The order of these checks matters. controlDuplicateParts throws on the first
            // duplicate, which ends the command before highlightNotDefined runs and before the
            // form opens. highlightNotDefined only selects objects and shows a message, so the
            // form still opens after it.
            WarnAboutHiddenParts(doc);
            controlDuplicateParts(doc);
            highlightNotDefined(doc);

            var frm = new FormPartListReport();
            frm.BringToFront();
            // TopMost keeps the modeless form above the Rhino window while the user works in the
            // viewport.
            frm.TopMost = true;
            frm.Show();

            return Result.Success;
        }

        /// <summary>
        /// Only warns and never changes visibility. Objects carrying just an NSProfileID are not
        /// counted here.
        /// </summary>
        private void WarnAboutHiddenParts(RhinoDoc doc)
        {
            // HiddenObjects = true makes the enumeration include hidden objects, which the Mode
            // check below then picks out.
            var objs = doc.Objects.GetObjectList(new ObjectEnumeratorSettings { HiddenObjects = true });
            var hiddenObjs = objs.Where(r => (r.Attributes.GetUserString("PartID") != null || r.Attributes.GetUserString("StiffenerID") != null) && r.Attributes.Mode == ObjectMode.Hidden)
                .ToList();

            if (hiddenObjs.Count != 0)
            {
                csLogger.showMB("There are hidden TalnoLor objects in the document! Those parts wont be included in part list report!");
            }
        }

        /// <summary>
        /// Looks only at extrusions that carry a PartID. For each one it searches the whole list
        /// for another object with the same PartID, so the cost grows with the square of the part
        /// count. On the first pair found, it selects both objects, redraws, shows a message and
        /// throws a plain Exception. That ends RunCommand, so the report never opens while
        /// duplicates exist.
        /// </summary>
        private void controlDuplicateParts(RhinoDoc doc)
        {
            var parts = doc.Objects.FindByObjectType(ObjectType.Extrusion)
                .Where(r => r.Attributes.GetUserString("PartID") != null).ToList();

            foreach (var rp in parts)
            {
                var currPartId = rp.Attributes.GetUserString("PartID");
                // The Id comparison keeps an object from matching itself. Only the first other
                // object with the same PartID is found.
                var dupeFound = parts.FirstOrDefault(r => r.Attributes.GetUserString("PartID") == currPartId && r.Id != rp.Id);

                if (dupeFound == null)
                    continue;

                doc.Objects.UnselectAll();
                doc.Objects.Select(rp.Id, true, true);
                doc.Objects.Select(dupeFound.Id, true, true);
                doc.Views.Redraw();

                csLogger.showMB("SELECTED PART OBJECTS HAVE SAME PART ID!");
                throw new Exception();
            }
        }

        /// <summary>
        /// Selects every extrusion that cannot be tied to a database record in the active project.
        /// This covers extrusions with none of the three ID strings, and plates, stiffeners and
        /// profiles whose IDs have no matching row. It uses one database context for all three
        /// lookups and shows a single message when anything was selected.
        /// </summary>
        private void highlightNotDefined(RhinoDoc doc)
        {
            using (var ctx = new steelerEntities())
            {
                var toBeSelected = new List<RhinoObject>();
                var objs = doc.Objects.FindByObjectType(ObjectType.Extrusion);

                var recs = new List<PartList>();
                var partObjs = objs.Where(r => r.Attributes.GetUserString("PartID") != null).ToList();
                // The part objects go through SplitList(700), and each resulting group becomes one
                // query. This keeps the OR chain in each query bounded rather than one term per
                // part in the document.
                var splittedList = partObjs.SplitList(700).ToList();
                // Extrusions with no PartID, StiffenerID or NSProfileID are counted as undefined
                // straight away, with no database lookup.
                toBeSelected.AddRange(objs.Where(r => r.Attributes.GetUserString("PartID") == null && r.Attributes.GetUserString("StiffenerID") == null && r.Attributes.GetUserString("NSProfileID") == null).ToList());

                foreach (var group in splittedList)
                {
                    // The r => false seed adds nothing to the OR chain. The chain then grows to
                    // one PartID equality term per object in the group.
                    Expression<Func<PartList, bool>> resultExprPart = r => false;
                    Expression<Func<PartList, bool>> compareExprPart;
                    Expression<Func<PartList, bool>> projectCompareExpr = r => r.ProjectID == Properties.Settings.Default.activeProjectId;

                    foreach (var obj in group)
                    {
                        var partId = obj.Attributes.GetUserString("PartID");
                        // partId is declared inside the loop, so each lambda captures its own
                        // value rather than the last one.
                        compareExprPart = r => r.PartID == partId;

                        resultExprPart = resultExprPart.Or(compareExprPart);
                    }

                    // The project filter is ANDed once around the whole OR chain. Rows from other
                    // projects never match even when their PartID is equal.
                    resultExprPart = resultExprPart.AndAlso(projectCompareExpr);
                    recs.AddRange(ctx.PartList.Where(resultExprPart).ToList());
                }

                // Starts with every part object and removes those found in recs. Because
                // controlDuplicateParts has already run, PartIDs are unique here, so each record
                // removes at most one object. A repeated record finds an object that is already
                // gone, and that Remove does nothing.
                var notFound = partObjs.ToList();

                foreach (var rec in recs)
                {
                    var objMatch = partObjs.FirstOrDefault(r => r.Attributes.GetUserString("PartID") == rec.PartID);
                    notFound.Remove(objMatch);
                }

                toBeSelected.AddRange(notFound);

                // Stiffener check, built the same way as the part check. It matches on the string
                // form of the table ID, since the object stores StiffenerID as text.
                var stiffenerParts = objs.Where(r => r.Attributes.GetUserString("StiffenerID") != null).ToList();
                var splittedListStiffeners = stiffenerParts.SplitList(700).ToList();
                var stiffRecs = new List<SeparateStiffenerTable>();

                foreach (var group in splittedListStiffeners)
                {
                    Expression<Func<SeparateStiffenerTable, bool>> resultExprStiff = r => false;
                    Expression<Func<SeparateStiffenerTable, bool>> compareExprStiff;
                    Expression<Func<SeparateStiffenerTable, bool>> projectCompareExpr = r => r.ProjectID == Properties.Settings.Default.activeProjectId;

                    foreach (var obj in group)
                    {
                        var stiffenerId = obj.Attributes.GetUserString("StiffenerID");
                        compareExprStiff = r => r.ID.ToString() == stiffenerId;

                        resultExprStiff = resultExprStiff.Or(compareExprStiff);
                    }

                    resultExprStiff = resultExprStiff.AndAlso(projectCompareExpr);
                    stiffRecs.AddRange(ctx.SeparateStiffenerTable.Where(resultExprStiff).ToList());
                }

                var notFoundStiffener = stiffenerParts.ToList();

                foreach (var rec in stiffRecs)
                {
                    var objMatch = stiffenerParts.FirstOrDefault(r => r.Attributes.GetUserString("StiffenerID") == rec.ID.ToString());
                    notFoundStiffener.Remove(objMatch);
                }

                toBeSelected.AddRange(notFoundStiffener);

                // Profile check. Unlike the other two, its project filter goes through the
                // profile's block, using nsBlock.ProjectID.
                var profileParts = objs.Where(r => r.Attributes.GetUserString("NSProfileID") != null).ToList();
                var splittedListProfile = profileParts.SplitList(700).ToList();
                var profileRecs = new List<Profile>();

                foreach (var group in splittedListProfile)
                {
                    Expression<Func<Profile, bool>> resultExprProfile = r => false;
                    Expression<Func<Profile, bool>> compareExprProfile;
                    Expression<Func<Profile, bool>> projectCompareExpr = r => r.nsBlock.ProjectID == Properties.Settings.Default.activeProjectId;

                    foreach (var obj in group)
                    {
                        var profileId = obj.Attributes.GetUserString("NSProfileID");
                        compareExprProfile = r => r.ID.ToString() == profileId;

                        resultExprProfile = resultExprProfile.Or(compareExprProfile);
                    }

                    resultExprProfile = resultExprProfile.AndAlso(projectCompareExpr);
                    profileRecs.AddRange(ctx.Profile.Where(resultExprProfile).ToList());
                }

                var notFoundProfile = profileParts.ToList();

                foreach (var rec in profileRecs)
                {
                    var objMatch = profileParts.FirstOrDefault(r => r.Attributes.GetUserString("NSProfileID") == rec.ID.ToString());
                    notFoundProfile.Remove(objMatch);
                }

                toBeSelected.AddRange(notFoundProfile);

                // Existing selection is cleared only when something is undefined, so the user sees
                // exactly the offending objects.
                if (toBeSelected.Count > 0)
                {
                    doc.Objects.UnselectAll();

                    foreach (var obj in toBeSelected)
                        doc.Objects.Select(obj.Id, true, true);

                    doc.Views.Redraw();
                    csLogger.showMB("SELECTED OBJECT(S) ARE NOT DEFINED!");
                }
            }
        }

        /// <summary>
        /// Makes report rows for every object with a PartID, using weight and centre-of-gravity
        /// moments stored on its PartList record rather than computed from geometry. Then it
        /// appends stiffener and profile rows in that order. Densities are refreshed first because
        /// the two later passes compute weights from them.
        /// </summary>
        internal static List<WeightInfo> getWeightInfo()
        {
            setDensities();
            var doc = RhinoDoc.ActiveDoc;
            var objs = doc.Objects.Where(r => r.Attributes.GetUserString("PartID") != null).ToArray();
            List<csAssemblyPart> assemblyParts = new List<csAssemblyPart>();

            // Assembly links are loaded only when a report setting needs assembly or destination
            // columns. Otherwise the list stays empty and those columns come out as "".
            if (Properties.Settings.Default.AddAssemblyToPartListReport || Properties.Settings.Default.AddDestinationToPartListReport)
                assemblyParts = repoAssemblyPart.GetObjs();

            var weightInfos = new List<CmdGetPartListReport.WeightInfo>();
            var projId = Properties.Settings.Default.activeProjectId;

            // Only links whose RefKey is "PartID" apply to plates. The stiffener and profile
            // passes filter the same list by their own keys.
            var partAssemblies = assemblyParts.Where(r => r.RefKey == "PartID").ToList();

            // Chunks objects by index / 400. For 950 objects, the groups hold indexes 0–399,
            // 400–799 and 800–949, giving three Contains queries.
            var splittedList = objs.Select((s, i) => new { Value = s, Index = i })
                .GroupBy(x => x.Index / 400)
                .Select(grp => grp.Select(x => x.Value).ToArray())
                .ToArray();

            var recs = new List<PartList>();

            using (var ctx = new steelerEntities())
            {
                foreach (var group in splittedList)
                {
                    var partIDs = new List<string>();
                    foreach (var str in group)
                    {
                        partIDs.Add(str.Attributes.GetUserString("PartID"));
                    }

                    // The project filter is applied on the database side, so a PartID from another
                    // project yields no record. The object is then logged and skipped below.
                    recs.AddRange(ctx.PartList.Where(r => r.ProjectID == projId && partIDs.Contains(r.PartID)).ToList());
                }

                foreach (var obj in objs)
                {
                    var partid = obj.Attributes.GetUserString("PartID");
                    var materialType = obj.Attributes.GetUserString("Material");
                    csLogger.log("Getting weight info of part {" + partid + "}");

                    var rec = recs.FirstOrDefault(r => r.PartID == partid);

                    if (rec == null)
                    {
                        csLogger.log("PART " + partid + " DOESN'T BELONG TO PROJECT " + Properties.Settings.Default.activeproject + " OR DELETED FROM THE DATABASE!");
                        continue;
                    }

                    // Weight and the three moments come straight from the record. The casts unwrap
                    // the stored values into double.
                    var weight = (double)rec.Weight;
                    var lcgm = (double)rec.lcgM;
                    var tcgm = (double)rec.tcgM;
                    var vcgm = (double)rec.vcgM;
                    var center = obj.Geometry.GetBoundingBox(true).Center;
                    // PartID is split on '-' into block and part number. For example, "B12-7"
                    // gives block "B12" and number "7". "B12" gives block "B12" and number "1".
                    // "B12-7-3" still gives number "7".
                    var splittedName = partid.Split("-".ToArray());
                    string partNumber;

                    if (splittedName.Count() == 1)
                        partNumber = "1";
                    else
                        partNumber = splittedName[1];

                    var partAsm = partAssemblies.FirstOrDefault(r => r.RefValue == partid);

                    // For plates, lengthM, startExt and endExt are set to -1. The stiffener and
                    // profile passes fill these with real values, so -1 separates plate rows from
                    // those.
                    weightInfos.Add(new WeightInfo()
                    {
                        partid = partid,
                        customName = rec.CustomName,
                        partNumber = partNumber,
                        block = splittedName[0],
                        thickness = rec.Thickness.ToString(CultureInfo.InvariantCulture),
                        plate = rec.Plate == null ? "" : rec.Plate.Number,
                        weightKg = weight,
                        material = materialType,
                        LCGM = lcgm,
                        TCGM = tcgm,
                        VCGM = vcgm,
                        guid = obj.Id,
                        lengthM = -1,
                        startExt = -1,
                        endExt = -1,
                        assembly = partAsm == null ? "" : partAsm.AssemblyName,
                        AssemblyDescription = partAsm == null ? "" : partAsm.AssemblyDescription,
                        destination = partAsm == null ? "" : partAsm.DestinationName,
                        workmanLeft = "",
                        document = rec.Document
                    });
                }
            }

            // Each pass adds to the same list and returns it. The report therefore lists plates
            // first, then stiffeners, then profiles.
            weightInfos = getStiffenerWeights(weightInfos, assemblyParts);
            weightInfos = getProfileWeights(weightInfos, assemblyParts);
            csLogger.log("Weights calculated.");
            return weightInfos;
        }

        /// <summary>
        /// Computes profile rows from geometry: it rebuilds the trimmed reference curve from stored
        /// data, then multiplies its length by the cached cross-section area and by the material
        /// density. Records that are missing are collected and selected afterwards. Any other
        /// exception skips that profile with a log line.
        /// </summary>
        private static List<WeightInfo> getProfileWeights(List<WeightInfo> partInfos, List<csAssemblyPart> assemblyParts)
        {
            csLogger.log("Calculating weights of profiles..");
            var doc = RhinoDoc.ActiveDoc;
            // Profiles are picked by PartType "Profile", whatever their geometry type is.
            var profileParts = doc.Objects.Where(r => r.Attributes.GetUserString("PartType") == "Profile").ToArray();
            var notFoundProfile = new List<RhinoObject>();

            var profileMarkingAssemblies = assemblyParts.Where(r => r.RefKey == "NSProfileNumber").ToList();

            var splittedListProfile = profileParts.Select((s, i) => new { Value = s, Index = i })
                .GroupBy(x => x.Index / 400)
                .Select(grp => grp.Select(x => x.Value).ToArray())
                .ToArray();

            var profileRecords = new List<Profile>();

            using (var ctx = new steelerEntities())
            {
                foreach (var group in splittedListProfile)
                {
                    var recIDs = new List<int>();
                    foreach (var obj in group)
                    {
                        // This parse runs outside the per-object try below, so a non-numeric
                        // NSProfileID ends the whole pass.
                        recIDs.Add(Convert.ToInt32(obj.Attributes.GetUserString("NSProfileID"), CultureInfo.InvariantCulture));
                    }

                    profileRecords.AddRange(ctx.Profile.Where(r => recIDs.Contains(r.ID)).ToList());
                }

                foreach (var obj in profileParts)
                {
                    try
                    {
                        var recId = obj.Attributes.GetUserString("NSProfileID");
                        var profileNumber = obj.Attributes.GetUserString("NSProfileNumber");

                        // The lookup is by database ID alone, without a project filter, unlike
                        // highlightNotDefined.
                        var rec = profileRecords.FirstOrDefault(r => r.ID == Convert.ToInt32(recId));

                        if (rec == null)
                        {
                            notFoundProfile.Add(obj);
                            continue;
                        }

                        var fromDb = csMethods.DeserializeFromBytes(rec.CurveData) as Curve;

                        // Stored start and end points override the curve's ends when present.
                        // Otherwise the full curve is used before GetCurveInterval trims it.
                        Point3d startPt = rec.StartPointData == null ? fromDb.PointAtStart : (Point3d)csMethods.DeserializeFromBytes(rec.StartPointData);
                        Point3d endPt = rec.EndPointData == null ? fromDb.PointAtEnd : (Point3d)csMethods.DeserializeFromBytes(rec.EndPointData);

                        var refCrvD = csProfileHandler.GetCurveInterval(fromDb, startPt, endPt);
                        var materialType = rec.nsMaterial.Name;
                        var length = refCrvD.GetLength();
                        // The profile type name is normalised by GetProfileFormat and then by
                        // fbFormatFix. The area cache lookup then uses this final string as its
                        // key.
                        var profileType = rec.ProfileTypes.Name.GetProfileFormat();
                        CmdGetStiffenerInfo.fbFormatFix(ref profileType);
                        var area = getCrossSectionArea(profileType, materialType);
                        var volume = length * area;
                        // Density times volume, divided by 1000 twice. For example, length 2000
                        // and area 300 give a volume of 600000. With density 7.85, that is 7.85 ×
                        // 600000 / 1e6 = 4.71.
                        var weight = materialDensities[materialType] * volume * 1 / 1000d * 1 / 1000d;
                        // The centroid comes from the object's own Brep. The row stores coordinate
                        // times weight, the same moment form as plate rows. For example, cg.X 5000
                        // and weight 4.71 give an LCGM of 23550.
                        var cg = AreaMassProperties.Compute(obj.Geometry as Brep).Centroid;
                        var profileAssembly = profileMarkingAssemblies.FirstOrDefault(r => r.RefValue == profileNumber);

                        partInfos.Add(new WeightInfo()
                        {
                            partid = profileType + " {" + profileNumber + "} Profile",
                            partNumber = "",
                            block = rec.nsBlock.Name,
                            weightKg = weight,
                            material = materialType,
                            thickness = profileType,
                            LCGM = cg.X * weight,
                            TCGM = cg.Y * weight,
                            VCGM = cg.Z * weight,
                            guid = obj.Id,
                            lengthM = length / 1000d,
                            startExt = rec.StartExtension ?? 0,
                            endExt = rec.EndExtension ?? 0,
                            startCut = rec.StartCut,
                            endCut = rec.EndCut,
                            assembly = profileAssembly == null ? "" : profileAssembly.AssemblyName,
                            AssemblyDescription = profileAssembly == null ? "" : profileAssembly.AssemblyDescription,
                            destination = profileAssembly == null ? "" : profileAssembly.DestinationName,
                            workmanLeft = "",
                            document = "",
                            plate = rec.Plate == null ? "" : rec.Plate.Number
                        });
                    }
                    catch (Exception ex)
                    {
                        csLogger.log("Failed to calculate weight of profile {" + obj.Id + "}, it is not included in the report: " + ex.Message);
                        continue;
                    }
                }
            }

            // Selection is cleared even when nothing is missing. Because this pass runs after the
            // stiffener pass, it also drops any stiffeners that pass selected.
            doc.Objects.UnselectAll();

            foreach (var obj in notFoundProfile)
            {
                doc.Objects.Select(obj.Id, true, true);
            }

            if (notFoundProfile.Count != 0)
                csLogger.showMB("Selected profile(s) deleted from database!");

            return partInfos;
        }
        
        /// <summary>
        /// Computes stiffener rows much like the profile pass. The differences are that the ID may
        /// sit on the attributes or on the geometry, stored neutral-axis length and V2 positions
        /// take priority, the centre of gravity is an average of edge midpoints, and a workman-left
        /// label is added.
        /// </summary>
        private static List<WeightInfo> getStiffenerWeights(List<WeightInfo> partInfos, List<csAssemblyPart> assemblyParts)
        {
            csLogger.log("Calculating weights of stiffeners..");
            var doc = RhinoDoc.ActiveDoc;
            // Stiffeners are picked by PartType "Stiffener". The later cast to Brep assumes that
            // geometry type, and a failure there is caught and logged per object.
            var stiffenerParts = doc.Objects.Where(r => r.Attributes.GetUserString("PartType") == "Stiffener").ToArray();
            var notFoundStiffener = new List<RhinoObject>();

            var stiffenerMarkingAssemblies = assemblyParts.Where(r => r.RefKey == "NSStiffenerNumber").ToList();

            var splittedListStiffeners = stiffenerParts.Select((s, i) => new { Value = s, Index = i })
                .GroupBy(x => x.Index / 400)
                .Select(grp => grp.Select(x => x.Value).ToArray())
                .ToArray();

            var stiffRecs = new List<SeparateStiffenerTable>();

            using (var ctx = new steelerEntities())
            {
                foreach (var group in splittedListStiffeners)
                {
                    var recIDs = new List<int>();
                    foreach (var obj in group)
                    {
                        // The geometry's user string is the fallback when the attributes carry no
                        // StiffenerID. The same fallback is repeated inside the loop so that
                        // lookup and batching agree.
                        recIDs.Add(Convert.ToInt32(obj.Attributes.GetUserString("StiffenerID") ?? obj.Geometry.GetUserString("StiffenerID"), CultureInfo.InvariantCulture));
                    }

                    stiffRecs.AddRange(ctx.SeparateStiffenerTable.Where(r => recIDs.Contains(r.ID)).ToList());
                }

                foreach (var obj in stiffenerParts)
                {
                    try
                    {
                        var recId = obj.Attributes.GetUserString("StiffenerID");
                        if (recId == null) recId = obj.Geometry.GetUserString("StiffenerID");
                        var numberStr = obj.Attributes.GetUserString("NSStiffenerNumber");
                        var partName = obj.Attributes.GetUserString("NSCustomPartName");

                        // The display label falls back in two steps, from custom part name to
                        // stiffener number to record ID. An object with only a StiffenerID is
                        // therefore labelled with that ID.
                        if (string.IsNullOrWhiteSpace(numberStr))
                            numberStr = recId;

                        if (string.IsNullOrWhiteSpace(partName))
                            partName = numberStr;

                        var rec_ = stiffRecs.FirstOrDefault(r => r.ID == Convert.ToInt32(recId));

                        if (rec_ == null)
                        {
                            notFoundStiffener.Add(obj);
                            continue;
                        }

                        var fromDb = csMethods.DeserializeFromBytes(rec_.refCurve) as Curve;
                        // V2 positions win when present. Otherwise the original StartPos and
                        // EndPos are unwrapped, which throws if those are null too, and that is
                        // caught below.
                        var startPos = rec_.StartPosV2 == null ? (double)rec_.StartPos : (double)rec_.StartPosV2;
                        var endPos = rec_.EndPosV2 == null ? (double)rec_.EndPos : (double)rec_.EndPosV2;

                        var refCrvD = CmdGetStiffenerInfo.getCrvInterval(fromDb, startPos, endPos, rec_.RefCrvAxis);
                        // A stiffener's own material takes priority. Without one, it uses the
                        // material of the PartList record it is attached to.
                        var materialType = rec_.MaterialID == null ? rec_.PartList.nsMaterial.Name : rec_.nsMaterial.Name;
                        var length = rec_.NeutralAxisLength == null ? refCrvD.GetLength() : rec_.NeutralAxisLength.Value;
                        var profileType = rec_.ProfileType;
                        // The type is taken before fbFormatFix changes profileType, so the
                        // Faceplate test sees the string as stored.
                        var type = GetStiffenerType(profileType);
                        CmdGetStiffenerInfo.fbFormatFix(ref profileType);
                        var area = getCrossSectionArea(profileType, materialType);
                        var volume = length * area;
                        var weight = materialDensities[materialType] * volume * 1 / 1000d * 1 / 1000d;
                        var points = new List<Point3d>();
                        var brepEdgelist = (obj.Geometry as Rhino.Geometry.Brep).Edges;

                        foreach (var edge in brepEdgelist)
                        {
                            points.Add(edge.PointAtNormalizedLength(0.5));
                        }
                        // The centre of gravity is the plain mean of all edge midpoints, with
                        // every edge counted once regardless of length. It is not an area or
                        // volume centroid.
                        var cg = new Point3d(points.Select(r => r.X).Sum() / points.Count, points.Select(r => r.Y).Sum() / points.Count, points.Select(r => r.Z).Sum() / points.Count);
                        var markingAssembly = stiffenerMarkingAssemblies.FirstOrDefault(r => r.RefValue == numberStr);

                        // Block and part number come from the owning part's PartID, using the same
                        // '-' split as plates. The row is therefore grouped under its parent
                        // plate's block.
                        var splittedName = rec_.PartID.Split(new char[] { '-' });

                        partInfos.Add(new WeightInfo()
                        {
                            partid = profileType + " {" + partName + "} " + type,
                            partNumber = splittedName.Length == 1 ? "1" : splittedName[1],
                            block = splittedName[0],
                            weightKg = weight,
                            thickness = profileType,
                            material = materialType,
                            LCGM = cg.X * weight,
                            TCGM = cg.Y * weight,
                            VCGM = cg.Z * weight,
                            guid = obj.Id,
                            lengthM = length / 1000d,
                            startExt = rec_.ExtensionStart == null ? 0d : rec_.ExtensionStart.Value,
                            endExt = rec_.Extension == null ? 0d : rec_.Extension.Value,
                            startCut = rec_.StartCutType,
                            endCut = rec_.EndCutType,
                            assembly = markingAssembly == null ? "" : markingAssembly.AssemblyName,
                            AssemblyDescription = markingAssembly == null ? "" : markingAssembly.AssemblyDescription,
                            destination = markingAssembly == null ? "" : markingAssembly.DestinationName,
                            workmanLeft = getWorkmanLeft(rec_, fromDb),
                            document = rec_.Document,
                            plate = rec_.Plate == null ? "" : rec_.Plate.Number
                        });
                    }
                    catch (Exception ex)
                    {
                        csLogger.log("Failed to calculate weight of stiffener {" + obj.Id + "}, it is not included in the report: " + ex.Message);
                        continue;
                    }
                }
            }

            // The not-found selection happens before the profile pass runs. That pass clears it
            // again, so only this message box reports these stiffeners.
            doc.Objects.UnselectAll();
            foreach (var obj in notFoundStiffener)
            {
                doc.Objects.Select(obj.Id, true, true);
            }

            if (notFoundStiffener.Count != 0)
                csLogger.showMB("Selected stiffener(s) deleted from the database!");

            return partInfos;
        }

        /// <summary>
        /// Labels which end of an HP- or AB- stiffener gets the workman-left cut, and returns ""
        /// for any other profile type. It measures both curve ends against a point pushed far in
        /// the negative direction along RefCrvAxis, so the closer end is roughly the one with the
        /// lower coordinate on that axis.
        /// </summary>
        internal static string getWorkmanLeft(SeparateStiffenerTable stiffenerRec, Curve refCrv)
        {
            if (!stiffenerRec.ProfileType.StartsWith("HP-") && !stiffenerRec.ProfileType.StartsWith("AB-"))
                return "";

            var center = refCrv.PointAtNormalizedLength(0.5);

            // Each probe point keeps the curve midpoint's other two coordinates, so the distance
            // is dominated by the offset along one axis.
            var yzClose = new Point3d(-999999, center.Y, center.Z);
            var xzClose = new Point3d(center.X, -999999, center.Z);
            var xyClose = new Point3d(center.X, center.Y, -999999);

            var xyzClose = new Point3d(-999999, -999999, -999999);

            switch (stiffenerRec.RefCrvAxis)
            {
                // For X, when the start is closer, such as start x 100 and end x 900, the result
                // is "End Cut". Otherwise break falls through to the final "Start Cut". Y behaves
                // the same way.
                case "X":
                    if (refCrv.PointAtStart.DistanceTo(yzClose) < refCrv.PointAtEnd.DistanceTo(yzClose))
                        return "End Cut";
                    break;
                case "Y":
                    if (refCrv.PointAtStart.DistanceTo(xzClose) < refCrv.PointAtEnd.DistanceTo(xzClose))
                        return "End Cut";
                    break;
                // For Z the mapping is the reverse: a lower start gives "Start Cut", and anything
                // else gives "End Cut".
                case "Z":
                    if (refCrv.PointAtStart.DistanceTo(xyClose) < refCrv.PointAtEnd.DistanceTo(xyClose))
                        return "Start Cut";
                    return "End Cut";

                // Any other axis value, null included, measures against the far corner on all
                // three axes, with the same mapping as Z.
                default:
                    if (refCrv.PointAtStart.DistanceTo(xyzClose) < refCrv.PointAtEnd.DistanceTo(xyzClose))
                        return "Start Cut";
                    return "End Cut";
            }

            return "Start Cut";
        }
        
        /// <summary>
        /// Only FB profiles can be faceplates. The last '-' segment is read as widthxheight, so
        /// "FB-100x10" gives Faceplate, while "FB-10x100" or equal sizes give Stiffener. A segment
        /// without 'x', or with a number that does not parse, throws here.
        /// </summary>
        private static string GetStiffenerType(string profileType)
        {
            if (!profileType.StartsWith("FB"))
                return "Stiffener";

            var splittedName = profileType.Split(new char[] { '-' });
            var widthHeight = splittedName.Last().Split(new char[] { 'x' }).ToList();
            var width = double.Parse(widthHeight[0], CultureInfo.InvariantCulture);
            var height = double.Parse(widthHeight[1], CultureInfo.InvariantCulture);

            if (width > height)
                return "Faceplate";
            else
                return "Stiffener";
        }
        
        /// <summary>
        /// Gets a profile's cross-section area by drawing its section curves and measuring them.
        /// The result is cached by type string, so each distinct profile is drawn once per session.
        /// AB sections are also drawn with the material, but the cache key ignores material, so the
        /// first material seen sets the cached area.
        /// </summary>
        private static double getCrossSectionArea(string profileType, string material)
        {
            if (csAreaLUT.ContainsKey(profileType))
                return csAreaLUT[profileType];

            // The code before the first '-' chooses the drawing method, and the second segment
            // carries the dimensions. A string without '-' throws IndexOutOfRangeException.
            var splittedName = profileType.Split(new char[] { '-' });
            var type = splittedName[0];
            var dim = splittedName[1];

            Curve[] crvs = null;

            switch (type)
            {
                case "FB":
                    crvs = csStiffenerEditer.drawFlatBar(dim);
                    // Only the first returned curve is measured, with 0.1 as the area tolerance.
                    // The same holds for TB, AB and HP.
                    Double area = AreaMassProperties.Compute(crvs[0], 0.1).Area;
                    csAreaLUT.Add(profileType, area);
                    return area;
                case "TB":
                    crvs = csStiffenerEditer.DrawTBar(dim);
                    Double area1 = AreaMassProperties.Compute(crvs[0], 0.1).Area;
                    csAreaLUT.Add(profileType, area1);
                    return area1;
                case "AB":
                    // The dimensions are split on 'x'. h is read from the first value, w from the
                    // second, and both L and t from the third.
                    var dimensions = dim.Split('x');
                    var L = double.Parse(dimensions[2], CultureInfo.InvariantCulture);
                    var h = double.Parse(dimensions[0], CultureInfo.InvariantCulture);
                    var w = double.Parse(dimensions[1], CultureInfo.InvariantCulture);
                    var t = double.Parse(dimensions[2], CultureInfo.InvariantCulture);

                    crvs = csStiffenerDrawer.createAB(L, h, w, t, material);
                    Double area2 = AreaMassProperties.Compute(crvs[0], 0.1).Area;
                    csAreaLUT.Add(profileType, area2);
                    return area2;
                case "HP":
                    // drawHPBar returns a tuple, and only its curve array is used.
                    crvs = csStiffenerEditer.drawHPBar(dim, -1, -1).Item1;
                    Double area3 = AreaMassProperties.Compute(crvs[0], 0.1).Area;
                    csAreaLUT.Add(profileType, area3);
                    return area3;
                case "RND":
                    var circle = csStiffenerDrawer.createRND(dim);
                    // Round, hollow round, half round, box and U sections come back as boundary
                    // curves. The first planar Brep made from them is measured instead of a curve.
                    Brep b = Brep.CreatePlanarBreps(circle, 0.1)[0];
                    var areaMass = AreaMassProperties.Compute(b);
                    double area4 = areaMass.Area;
                    csAreaLUT.Add(profileType, area4);
                    return area4;
                case "HRND":
                    var hcircle = csStiffenerDrawer.createHRND(dim);
                    Brep hb = Brep.CreatePlanarBreps(hcircle, 0.1)[0];
                    var hareaMass = AreaMassProperties.Compute(hb);
                    double harea = hareaMass.Area;
                    csAreaLUT.Add(profileType, harea);
                    return harea;
                case "FRND":
                    var fcircle = csStiffenerDrawer.createFRND(dim);
                    Brep fb = Brep.CreatePlanarBreps(fcircle, 0.1)[0];
                    var fareaMass = AreaMassProperties.Compute(fb);
                    double farea = fareaMass.Area;
                    csAreaLUT.Add(profileType, farea);
                    return farea;
                case "BP":
                    var bplates = csStiffenerDrawer.createBoxProfile(dim);
                    Brep bb = Brep.CreatePlanarBreps(bplates, 0.1)[0];
                    var bareaMass = AreaMassProperties.Compute(bb);
                    double barea = bareaMass.Area;
                    csAreaLUT.Add(profileType, barea);
                    return barea;
                case "UP":
                    var uplates = csStiffenerDrawer.CreateUProfile(dim);
                    Brep ub = Brep.CreatePlanarBreps(uplates, 0.1)[0];
                    var uareaMass = AreaMassProperties.Compute(ub);
                    double uarea = uareaMass.Area;
                    csAreaLUT.Add(profileType, uarea);
                    return uarea;
                // Unknown type codes show a message and throw. In the stiffener and profile passes
                // this is caught, and that object is left out.
                default:
                    csLogger.showMB("Area calculation method is not integrated for " + profileType + "!");
                    throw new Exception();
            }
        }

        /// <summary>
        /// Reads the stored surface for a part in the active project. The data may hold a single
        /// Brep or an array, so it is tried as Brep first and then as Brep[]. First() throws when
        /// the table has no matching row.
        /// </summary>
        private static Brep[] getSrfFromDb(RhinoObject partObj)
        {
            var partid = partObj.Attributes.GetUserString("PartID");

            using (var ctx = new steelerEntities())
            {
                var byt = ctx.SurfaceTable.Where(r => r.PartID == partid & r.ProjectID == Properties.Settings.Default.activeProjectId).First().SurfaceData;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                ms.Write(byt, 0, byt.Length);
                ms.Position = 0;

                var breps = new Brep[0];
                Brep singleBrep = csMethods.DeserializeFromBytes(byt) as Brep;
                if (singleBrep == null)
                    breps = csMethods.DeserializeFromBytes(byt) as Brep[];
                else
                    breps = new Brep[] { singleBrep };

                return breps;
            }
        }

        /// <summary>
        /// Computes a plate's weight and its three moments from geometry, as surface area times
        /// thickness times density. It returns all zeros when no object has that PartID. If both
        /// brep and _thickness are given, that brep and thickness replace the object's own.
        /// Otherwise a surface is extracted from the object, which may create a temporary object
        /// that is deleted at the end.
        /// </summary>
        internal static (double, double, double, double) getPartWeight(string partidtam, string _thickness = "", Brep brep = null)
        {
            setDensities();

            var doc = RhinoDoc.ActiveDoc;
            var partObj = doc.Objects.FirstOrDefault(r => r.Attributes.GetUserString("PartID") == partidtam);

            if (partObj == null)
            {
                csLogger.log("Failed to find part " + partidtam + " in active document!");
                return (0, 0, 0, 0);
            }

            var materialType = partObj.Attributes.GetUserString("Material");
            var partid = partObj.Attributes.GetUserString("PartID");

            csLogger.log("Calculating weight of part {" + partid + "}");

            // The thickness string is converted by InchToMM, and ParseThickness later turns it
            // into the number used in the formula.
            var thickness = partObj.Attributes.GetUserString("Thickness").InchToMM();
            var center = partObj.Geometry.GetBoundingBox(true).Center;
            Guid guid = Guid.Empty;
            var whichCheck = "";

            bool isMultipleFace = false;

            Surface srf = null;

            if (brep != null && !string.IsNullOrWhiteSpace(_thickness))
            {
                thickness = _thickness.InchToMM();
                srf = brep.Faces[0];
                isMultipleFace = brep.Faces.Count > 1;
            }
            else
            {
                // Item1 is the id of any object the extraction created, and Item4 names the kind
                // of source geometry. Both decide the area path and the cleanup below.
                var resultExtraction = csMethods.extractSurface(new ObjRef(doc, partObj.Id), "", true, _thickness);
                guid = resultExtraction.Item1;
                srf = resultExtraction.Item2;
                whichCheck = resultExtraction.Item4;
            }

            var thk = thickness.ParseThickness();

            double sub = 0;

            // Polysurface and extrusion sources use the surfaces stored in the database and sum
            // all their face areas. whichCheck is "" on the supplied-brep path, so that path never
            // reaches this branch.
            if (whichCheck.Contains("PolySurface") || whichCheck.Contains("Extrusion"))
            {
                var breps = getSrfFromDb(partObj);
                foreach (var singleBrep in breps)
                {
                    foreach (var face in singleBrep.Faces)
                        sub += AreaMassProperties.Compute(face).Area;
                }
            }
            else if (isMultipleFace)
            {
                foreach (var face in brep.Faces)
                    sub += AreaMassProperties.Compute(face).Area;
            }
            else
            {
                // When the area computation returns null, a message is shown and sub stays 0, so
                // the weight and moments come out as 0.
                var cl = AreaMassProperties.Compute(srf, true, false, false, false);
                if (cl == null)
                    csLogger.showMB("Failed to calculate volume of the part! Please check surfaces!");
                else
                    sub = cl.Area;
            }

            // A part without a Material string is weighed as "Steel St42". That name still has to
            // exist in the density table.
            if (materialType == null)
            {
                csLogger.log("PART MATERIAL IS NOT DEFINED! 'Steel St42' WILL BE USED FOR WEIGHT CALCULATION!");
                materialType = "Steel St42";
            }

            // Area times thickness, divided by 1000, times density, divided by 1000. For example,
            // area 1,000,000 and thickness 10 give 10,000. With density 7.85, that is 78500 / 1000
            // = 78.5.
            var weight = ((sub * thk) * (1d / 1000d)) * materialDensities[materialType] * 1d/1000d;
            // Moments use the bounding-box centre, not a mass centroid.
            var lcgm = center.X * weight;
            var tcgm = center.Y * weight;
            var vcgm = center.Z * weight;

            if (guid != Guid.Empty)
            {
                // A temporary object made by extraction is deleted, except when the source was a
                // SolidPolySurface.
                if (whichCheck != "SolidPolySurface")
                    doc.Objects.Delete(new ObjRef(RhinoDoc.ActiveDoc, guid), true, true);
            }

            return (weight, lcgm, tcgm, vcgm);
        }

        /// <summary>
        /// Replaces the density table with a fresh one from the material repository on each call.
        /// Two materials with the same name would make Add throw.
        /// </summary>
        private static void setDensities()
        {
            materialDensities = new Dictionary<string, double>();
            var materials = repoMaterial.getAll();

            foreach (var item in materials)
                materialDensities.Add(item.Name, item.Density);
        }

        /// <summary>
        /// One report row. LCGM, TCGM and VCGM hold coordinate times weight, not bare coordinates.
        /// guid points back to the Rhino object the row came from.
        /// </summary>
        internal class WeightInfo
        {
            internal string partid { get; set; }
            internal string customName { get; set; }
            internal string partNumber { get; set; }
            internal string block { get; set; }
            internal string thickness { get; set; }
            internal string plate { get; set; }
            internal string assembly { get; set; }
            internal string AssemblyDescription { get; set; }
            internal string destination { get; set; }
            internal string workmanLeft { get; set; }
            internal string document { get; set; }
            internal double weightKg { get; set; }
            internal double lengthM { get; set; }
            internal double startExt { get; set; }
            internal double endExt { get; set; }
            internal string startCut { get; set; }
            internal string endCut { get; set; }
            internal string material { get; set; }
            internal double LCGM { get; set; }
            internal double TCGM { get; set; }
            internal double VCGM { get; set; }
            internal Guid guid { get; set; }
        }
    }
}
