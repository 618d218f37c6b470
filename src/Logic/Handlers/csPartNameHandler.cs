/*
 * Assigns custom part names to selected Rhino objects and records them through the data layer.
 * Objects are grouped by a type user string, then labeled in one of three ways: with one shared
 * name, with each object's own name, or with sequential numbers per type. Each labeling writes
 * user strings and the object name, commits the change and returns csCustomNamePair records.
 * UpdateRecsForCustomNames then splits those records into plates and stiffeners and sends them in
 * batches of 300. The IfCommon methods act on a single plate only when its name type is "Common",
 * either clearing the name or re-sending it.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    internal class csPartNameHandler
    {
        //get objects separated out by type
        internal static Dictionary<string, List<RhinoObject>> GetTypeGroups(ObjRef[] objRefs)
        {
            // Null objects are dropped. The group key is taken from NSType, or from PartType when
            // that is null, or else "Undefined", so objects with neither string still end up in
            // one group.
            return objRefs
                .Select(objRef => objRef.Object())
                .Where(rhObj => rhObj != null)
                .GroupBy(rhObj => rhObj.Attributes.GetUserString("NSType") ?? rhObj.Attributes.GetUserString("PartType") ?? "Undefined")
                .ToDictionary(
                    group => group.Key,
                    group => group.ToList()
                );
        }

        //labeling names to all the passed rhinos
        internal static List<csCustomNamePair> LabelCustomName(Dictionary<string, List<RhinoObject>> typeGroups, string customName)
        {
            List<csCustomNamePair> customNamePairs = new List<csCustomNamePair>();

            foreach (string type in typeGroups.Keys)
            {
                foreach(RhinoObject rhinoObject in typeGroups[type])
                {
                    // Only the "Stiffener" group reads StiffenerID. Every other key, including
                    // "Undefined", is treated as a plate and uses PartID, which may be null if the
                    // object has none.
                    string refId = type == "Stiffener" ? rhinoObject.Attributes.GetUserString("StiffenerID") : rhinoObject.Attributes.GetUserString("PartID");

                    customNamePairs.Add(new csCustomNamePair
                    {
                        Type = type == "Stiffener" ? "Stiffener" : "Plate",
                        RefID = refId,
                        CustomName = customName
                    });

                    // The "Common" name type marks a name shared by all selected objects. The
                    // IfCommon methods below act only on this type.
                    rhinoObject.Attributes.SetUserString("NSCustomPartName", customName);
                    rhinoObject.Attributes.SetUserString("NSCustomPartNameType", "Common");
                    rhinoObject.Attributes.Name = customName;
                    // Attribute edits are written back to the document only by CommitChanges.
                    rhinoObject.CommitChanges();
                }
            }

            return customNamePairs;
        }

        //use the object names from rhino as custom names
        internal static List<csCustomNamePair> LabelWithObjName(Dictionary<string, List<RhinoObject>> typeGroups)
        {
            List<csCustomNamePair> customNamePairs = new List<csCustomNamePair>();

            foreach (string type in typeGroups.Keys)
            {
                foreach (RhinoObject rhinoObject in typeGroups[type])
                {
                    // Objects with a blank name are skipped and produce no pair, so the result can
                    // hold fewer entries than the input.
                    if (string.IsNullOrWhiteSpace(rhinoObject.Attributes.Name))
                        continue;

                    string refId = type == "Stiffener" ? rhinoObject.Attributes.GetUserString("StiffenerID") : rhinoObject.Attributes.GetUserString("PartID");

                    customNamePairs.Add(new csCustomNamePair
                    {
                        Type = type == "Stiffener" ? "Stiffener" : "Plate",
                        RefID = refId,
                        CustomName = rhinoObject.Attributes.Name
                    });

                    rhinoObject.Attributes.SetUserString("NSCustomPartName", rhinoObject.Attributes.Name);
                    rhinoObject.Attributes.SetUserString("NSCustomPartNameType", "Common");
                    rhinoObject.Attributes.Name = rhinoObject.Attributes.Name;
                    rhinoObject.CommitChanges();
                }
            }

            return customNamePairs;
        }

        //labeling custom numbers: in a format <prefix>-<number>-<subfix> or <number>
        internal static List<csCustomNamePair> LabelCustomNumbers(Dictionary<string, List<RhinoObject>> typeGroups, Dictionary<string, int> typeStarts, bool keepExisting = false)
        {
            List<csCustomNamePair> customNamePairs = new List<csCustomNamePair>();

            // Only types listed in typeStarts are numbered. Each of its keys must exist in
            // typeGroups, or the indexer throws KeyNotFoundException.
            foreach (var typeStart in typeStarts)
            {
                int currentNumber = typeStart.Value;

                // Numbering continues after the highest existing number. For example, with a start
                // of 1 and existing names "P-5-A" and "3", getMaxExistingNumber returns 5, so
                // numbering starts at 6.
                if(keepExisting)
                    currentNumber = getMaxExistingNumber(typeGroups[typeStart.Key], currentNumber) + 1;

                foreach(var obj in typeGroups[typeStart.Key])
                {
                    // Objects that already have a custom name keep it and do not use up a number.
                    if (keepExisting && !string.IsNullOrWhiteSpace(obj.Attributes.GetUserString("NSCustomPartName")))
                        continue;

                    string partID = obj.Attributes.GetUserString("PartID");
                    string stiffenerID = obj.Attributes.GetUserString("StiffenerID");

                    // PartID takes priority over StiffenerID. If both are blank, nothing is
                    // labeled, but the number below still increments, so that number is skipped.
                    if (!string.IsNullOrWhiteSpace(partID))
                        LabelPlateObj(obj, partID, currentNumber, ref customNamePairs);
                    else if (!string.IsNullOrWhiteSpace(stiffenerID))
                        LabelStiffenerObj(obj, stiffenerID, currentNumber, ref customNamePairs);

                    currentNumber++;
                }
            }

            return customNamePairs;
        }

        //labeling stiffener with a custom number
        private static void LabelStiffenerObj(RhinoObject obj, string stiffenerID, int number, ref List<csCustomNamePair> customNamePairs)
        {
            // A stiffener name is the bare number; for example, 7 becomes "7".
            string customName = number.ToString();

            customNamePairs.Add(new csCustomNamePair
            {
                Type = "Stiffener",
                RefID = stiffenerID,
                CustomName = customName
            });

            obj.Attributes.SetUserString("NSCustomPartName", customName);
            obj.Attributes.SetUserString("NSCustomPartNameType", "NewNumber");
            obj.Attributes.Name = customName;
            obj.CommitChanges();
        }

        //labeling plate with a custom number, partID split: <prefix>-<number>-<subfix>
        private static void LabelPlateObj(RhinoObject obj, string partID, int number, ref List<csCustomNamePair> customNamePairs)
        {
            // The part ID must have at least three dash-separated segments, or split[2] throws.
            // Segments after the third are dropped.
            string[] split = partID.Split('-');

            // Only the middle segment is replaced. For example, "A-0012-B" with the number 7
            // becomes "A-", then csPartHandler.getNumberFormat(7), then "-B".
            string customName = split[0] + "-" + csPartHandler.getNumberFormat(number) + "-" + split[2];

            customNamePairs.Add(new csCustomNamePair
            {
                Type = "Plate",
                RefID = partID,
                CustomName = customName
            });

            obj.Attributes.SetUserString("NSCustomPartName", customName);
            obj.Attributes.SetUserString("NSCustomPartNameType", "NewNumber");
            obj.Attributes.Name = customName;
            obj.CommitChanges();
        }

        /// <summary>
        /// Pairs whose Type is neither "Plate" nor "Stiffener" are ignored. Both repositories are
        /// called even when their list is empty.
        /// </summary>
        internal static void UpdateRecsForCustomNames(List<csCustomNamePair> customNamePairs, string customNameType)
        {
            List<csCustomNamePair> customNamePlates = customNamePairs.Where(r => r.Type == "Plate").ToList();
            List<csCustomNamePair> customNameStiffs = customNamePairs.Where(r => r.Type == "Stiffener").ToList();

            var batchesPlates = customNamePlates.SplitList(300);
            var batchedStiffs = customNameStiffs.SplitList(300);

            repoPart.UpdateCustomNames(batchesPlates, customNameType);
            repoStiffener.UpdateCustomNames(batchedStiffs, customNameType);
        }

        /// <summary>
        /// The search starts at number - 1, so adding 1 to the result never drops below the
        /// requested start. For example, with a start of 10 and only "5" present, it returns 9 and
        /// numbering begins at 10.
        /// </summary>
        private static int getMaxExistingNumber(List<RhinoObject> rhinoObjects, int number)
        {
            int output = number - 1;

            List<string> customNameIDs = rhinoObjects.Select(r => r.Attributes.GetUserString("NSCustomPartName")).ToList();

            foreach (var customNameID in customNameIDs)
            {
                if (string.IsNullOrWhiteSpace(customNameID))
                    continue;

                string[] split = customNameID.Split('-');

                // A name with a dash takes its number from the second segment ("P-12-A" gives 12).
                // A name without one is parsed whole ("12").
                int numberIndex = split.Length > 1 ? 1 : 0;

                if (split.Length < 1)
                    continue;
                else
                    try
                    {
                        // Values that are not integers throw in Convert.ToInt32; the empty catch
                        // swallows this, so those names do not affect the maximum.
                        if (Convert.ToInt32(split[numberIndex]) > output)
                            output = Convert.ToInt32(split[numberIndex]);
                    }
                    catch { }
            }

            return output;
        }

        internal static void CleanCustomNameIfCommon(ref csPart part)
        {
            // Only "Common" names are cleared; "NewNumber" names are left as they are.
            if (part.customNameType == "Common" && !string.IsNullOrWhiteSpace(part.customName))
            {
                csLogger.showMB("Custom name of the part will be deleted!");

                // Clearing the fields on the csPart instance lets the caller see the blank name
                // and type.
                part.customName = ""; part.customNameType = "";

                // The stored record is reset with CustomName set to the part's own ID and an empty
                // name type.
                UpdateRecsForCustomNames(new List<csCustomNamePair> {
                    new csCustomNamePair
                    {
                        Type = "Plate",
                        RefID = part.partId,
                        CustomName = part.partId
                    }
                }, "");
            }
        }

        /// <summary>
        /// The existing "Common" name is re-sent with an empty name type. The ref arguments are
        /// read but not changed.
        /// </summary>
        internal static void UpdateCustomNameIfCommon(ref string customPartNameType, ref string customPartName, string partId)
        {
            if (customPartNameType == "Common" && !string.IsNullOrWhiteSpace(customPartName))
            {
                UpdateRecsForCustomNames(new List<csCustomNamePair> {
                    new csCustomNamePair
                    {
                        Type = "Plate",
                        RefID = partId,
                        CustomName = customPartName
                    }
                }, "");
            }
        }

        /// <summary>
        /// This works like the csPart overload, but clears the caller's string variables through
        /// ref and writes the part ID back as the name.
        /// </summary>
        internal static void CleanCustomNameIfCommon(ref string customPartNameType, ref string customPartName, string partId)
        {
            if (customPartNameType == "Common" && !string.IsNullOrWhiteSpace(customPartName))
            {
                csLogger.showMB("Custom name of the part will be deleted!");

                customPartName = ""; customPartNameType = "";

                UpdateRecsForCustomNames(new List<csCustomNamePair> {
                    new csCustomNamePair
                    {
                        Type = "Plate",
                        RefID = partId,
                        CustomName = partId
                    }
                }, "");
            }
        }
    }
}
