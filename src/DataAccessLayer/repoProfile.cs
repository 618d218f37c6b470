/*
 * Creates, copies, reads, updates and deletes profile records that belong to Rhino curves.
 * Geometry (curve, plane, start and end point) is stored as byte arrays written by
 * csMethods.fnSerialize and read back with csMethods.DeserializeFromBytes. Document objects are
 * linked to their record through the "NSProfileID" user string, and profile breps are linked to
 * their curve through "NSConnectedCurveGuid". Create and Update keep only the selected curves that
 * have a matching brep, and GetObjects turns records back into csProfile objects. Each method
 * opens and disposes its own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using TalnoLor.Logic.Objects;
using Rhino.DocObjects;
using TalnoLor.View.Forms;
using TalnoLor.Logic.Extensions;

namespace TalnoLor.DataAccessLayer
{
    class repoProfile
    {
        /// <summary>
        /// selCrvRefs and crvPlanes are parallel lists matched by index, while start and end points
        /// are looked up by curve object ID. Returns the new record IDs and their numbers in
        /// creation order.
        /// </summary>
        internal static (List<int>, List<int>) Create(List<Brep> profileBreps, List<ObjRef> selCrvRefs, List<(ObjRef, Point3d)> startPtList, 
                                                      List<(ObjRef, Point3d)> endPtList, List<Plane> crvPlanes, int materialID, int profileID,
                                                      string startCut, string endCut, double startExtension, double endExtension)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // select curvesIDs of breps
                List<string> profEdgeCurveIds = profileBreps.Select(r => r.GetUserString("NSConnectedCurveGuid")).ToList();
                List<ObjRef> filteredCrvRefs = new List<ObjRef>();
                List<Plane> filteredCrvPlanes = new List<Plane>();
                // A curve is kept only when some brep names its object ID, and its plane at the
                // same index is kept with it.
                for (int i = 0; i < selCrvRefs.Count; i++)
                {
                    if(profEdgeCurveIds.Contains(selCrvRefs[i].ObjectId.ToString()))
                    {
                        filteredCrvRefs.Add(selCrvRefs[i]);
                        filteredCrvPlanes.Add(crvPlanes[i]);
                    }
                }

                // set Number
                int blockNumber;
                int projectID = Properties.Settings.Default.activeProjectId;
                // Numbers run across all blocks of the active project: with existing numbers 3 and
                // 7, the first new profile gets 8, the next 9; an empty project starts at 1.
                List<int> profileNumbers = context.Profile.Where(r => r.nsBlock.ProjectID == projectID).Select(r => r.Number).ToList();
                if (profileNumbers.Count == 0) blockNumber = 1;
                else blockNumber = profileNumbers.Max() + 1;

                // fill in values and serialize by one before adding to database
                List<Profile> profiles = new List<Profile>();
                for (int i = 0; i < filteredCrvRefs.Count; i++)
                {
                    byte[] seriCrv = csMethods.fnSerialize(filteredCrvRefs[i].Curve()).ToArray();
                    byte[] seriPlane = csMethods.fnSerialize(filteredCrvPlanes[i]).ToArray();
                    // First throws if the curve has no entry in the start point list; the same
                    // applies to the end point list below.
                    byte[] startPtData = csMethods.fnSerialize(startPtList.Where(r => r.Item1.ObjectId == filteredCrvRefs[i].ObjectId).First().Item2).ToArray();
                    byte[] endPtData = csMethods.fnSerialize(endPtList.Where(r => r.Item1.ObjectId == filteredCrvRefs[i].ObjectId).First().Item2).ToArray();

                    profiles.Add(new Profile()
                    {
                        ProfileID = profileID, 
                        BlockID = Properties.Settings.Default.activeBlockID,
                        PlaneData = seriPlane,
                        CurveData = seriCrv,
                        StartPointData = startPtData,
                        EndPointData = endPtData,
                        MaterialID = materialID,
                        Number = blockNumber,
                        StartCut = startCut,
                        EndCut = endCut,
                        StartExtension = startExtension,
                        EndExtension = endExtension
                    });

                    blockNumber += 1;
                }

                // The IDs are read only after SaveChanges, because the database assigns them on
                // save.
                List<Profile> createdRecords = context.Profile.AddRange(profiles).ToList();
                context.SaveChanges();

                return (createdRecords.Select(r => r.ID).ToList(), createdRecords.Select(r => r.Number).ToList());
            }
        }

        /// <summary>
        /// Copies the profile records behind the selected objects into the sister project. Each
        /// copy is placed in the sister block with the same name as the original block, and it
        /// keeps its number, geometry and cut settings.
        /// </summary>
        internal static List<int> CreateSisterProjectProfiles(ObjRef[] selRefs, int sisProjID, FormCreateSisterProjectLogs logForm)
        {
            logForm.SetInfoLabel("Duplicating profile records..");

            // collect all profile recIDs
            List<string> profileIDs = selRefs.Select(r => r.Object().Attributes.GetUserString("NSProfileID")).Where(r => !string.IsNullOrWhiteSpace(r)).ToList();

            using (steelerEntities context = new steelerEntities())
            {
                // get all blocks of sister project (from database)
                List<nsBlock> sisterBlocks = context.nsBlock.Where(r => r.ProjectID == sisProjID).ToList();

                // get profile records data from database
                List<Profile> profs = context.Profile.Where(r => profileIDs.Contains(r.ID.ToString())).ToList();

                // create a new list
                List<Profile> newRecs = new List<Profile>();

                // duplicate profiles in database
                foreach (Profile rec in profs)
                {
                    newRecs.Add(new Profile()
                    {
                        ProfileID = rec.ProfileID,
                        BlockID = sisterBlocks.Where(r => r.Name == rec.nsBlock.Name).First().ID,
                        PlaneData = rec.PlaneData,
                        CurveData = rec.CurveData,
                        MaterialID = rec.MaterialID,
                        Number = rec.Number,
                        StartPointData = rec.StartPointData,
                        EndPointData = rec.EndPointData,
                        StartCut = rec.StartCut,
                        EndCut = rec.EndCut,
                        StartExtension = rec.StartExtension,
                        EndExtension = rec.EndExtension
                    });
                }

                IEnumerable<Profile> addedProfiles = context.Profile.AddRange(newRecs);
                context.SaveChanges();

                // The sequence returned by AddRange is only enumerated here, after SaveChanges, so
                // the database IDs are already filled in.
                List<int> profRecIDs = addedProfiles.Select(r => r.ID).ToList();
                return profRecIDs;
            }
        }

        internal static void Delete(string profileID)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // First throws when no record has this ID.
                context.Profile.Remove(context.Profile.Where(r => r.ID.ToString() == profileID).First());
                context.SaveChanges();
            }
        }

        // returns the objects whose records are deleted from the database (to reconfigure breps and distances)
        internal static List<RhinoObject> getDeletedObjs(List<RhinoObject> profileObjs)
        {
            // int.Parse throws if an object lacks a numeric profile ID.
            List<int> profileIds = profileObjs.Select(r => int.Parse(r.Attributes.GetUserString("NSProfileID"))).ToList();

            // profile ids that are in the database
            using (steelerEntities context = new steelerEntities())
            {
                // The records found in the database are subtracted from the input. For example,
                // objects with IDs 4, 9 and 11 where only 4 and 11 exist return the object with ID
                // 9.
                List<int> inDbRecIDs = context.Profile.Where(r => profileIds.Contains(r.ID)).Select(r => r.ID).ToList();
                List<RhinoObject> notInDb = profileObjs.Where(r => !inDbRecIDs.Contains(int.Parse(r.Attributes.GetUserString("NSProfileID")))).ToList();
                return notInDb;
            }
        }

        internal static List<csProfile> GetObjects(ObjRef[] objRefs)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // -REMINDER- :
                // objects info has to be ordered by ref item selection order (because component compares information of hew items by order)

                var refIDs = objRefs.Select(r => Convert.ToInt32(r.Object().Attributes.GetUserString("NSProfileID"))).ToList();
                // Results are sorted by each ID's position in the selection; refIDs [12, 5] give
                // record 12, then 5. IDs with no record are dropped, and an ID repeated in the
                // selection yields only one entry.
                var profiles = context.Profile.Where(r => refIDs.ToList().Contains(r.ID)).ToList().OrderBy(r => refIDs.IndexOf(r.ID)).ToList();

                List<csProfile> objs = new List<csProfile>();
                for (int i = 0; i < profiles.Count; i++)
                {
                    // The first selected object carrying this ID supplies the document GUID and
                    // assembly name.
                    var matchRef = objRefs.Where(r => r.Object().Attributes.GetUserString("NSProfileID") == profiles[i].ID.ToString()).First();
                    var assemblyName = matchRef.Object().Attributes.GetUserString("NDAssemblyName");
                    Curve crv = csMethods.DeserializeFromBytes(profiles[i].CurveData) as Curve;
                    csProfile pObj = new csProfile()
                    {
                        ID = profiles[i].ID,
                        Number = profiles[i].Number,
                        ProfileTypeID = profiles[i].ProfileID,
                        BlockID = profiles[i].BlockID,
                        MaterialID = profiles[i].MaterialID,
                        ProfileName = profiles[i].ProfileTypes.Name.GetProfileFormat(),
                        ProfileType = profiles[i].ProfileTypes.Type,
                        Block = profiles[i].nsBlock.Name,
                        Material = profiles[i].nsMaterial.Name,
                        Plane = (csMethods.DeserializeFromBytes(profiles[i].PlaneData) as Plane?).Value,
                        Curve = crv,
                        StartPt = profiles[i].StartPointData == null ? crv.PointAtStart : (csMethods.DeserializeFromBytes(profiles[i].StartPointData) as Point3d?).Value,
                        EndPt = profiles[i].EndPointData == null ? crv.PointAtEnd : (csMethods.DeserializeFromBytes(profiles[i].EndPointData) as Point3d?).Value,
                        docGuid = matchRef.ObjectId,
                        StartCut = profiles[i].StartCut,
                        EndCut = profiles[i].EndCut,
                        StartExtension = !profiles[i].StartExtension.HasValue ? 0 : profiles[i].StartExtension.Value,
                        EndExtension = !profiles[i].EndExtension.HasValue ? 0 : profiles[i].EndExtension.Value,
                        AssemblyName = assemblyName
                    };
                    objs.Add(pObj);
                }
                return objs;
            }
        }

        /// <summary>
        /// Unlike the selection overload, no document object is involved, so docGuid is Guid.Empty
        /// and AssemblyName is null. The name is taken as stored, without GetProfileFormat, and the
        /// results follow database order.
        /// </summary>
        internal static List<csProfile> GetObjects(List<int> profileRecIDs)
        {
            using (steelerEntities context = new steelerEntities())
            {
                var refIDs = profileRecIDs;
                var profiles = context.Profile.Where(r => refIDs.ToList().Contains(r.ID)).ToList();

                List<csProfile> objs = new List<csProfile>();
                for (int i = 0; i < profiles.Count; i++)
                {
                    string assemblyName = null;
                    Curve crv = csMethods.DeserializeFromBytes(profiles[i].CurveData) as Curve;
                    csProfile pObj = new csProfile()
                    {
                        ID = profiles[i].ID,
                        Number = profiles[i].Number,
                        ProfileTypeID = profiles[i].ProfileID,
                        BlockID = profiles[i].BlockID,
                        MaterialID = profiles[i].MaterialID,
                        ProfileName = profiles[i].ProfileTypes.Name,
                        ProfileType = profiles[i].ProfileTypes.Type,
                        Block = profiles[i].nsBlock.Name,
                        Material = profiles[i].nsMaterial.Name,
                        Plane = (csMethods.DeserializeFromBytes(profiles[i].PlaneData) as Plane?).Value,
                        Curve = crv,
                        StartPt = profiles[i].StartPointData == null ? crv.PointAtStart : (csMethods.DeserializeFromBytes(profiles[i].StartPointData) as Point3d?).Value,
                        EndPt = profiles[i].EndPointData == null ? crv.PointAtEnd : (csMethods.DeserializeFromBytes(profiles[i].EndPointData) as Point3d?).Value,
                        docGuid = Guid.Empty,
                        StartCut = profiles[i].StartCut,
                        EndCut = profiles[i].EndCut,
                        StartExtension = !profiles[i].StartExtension.HasValue ? 0 : profiles[i].StartExtension.Value,
                        EndExtension = !profiles[i].EndExtension.HasValue ? 0 : profiles[i].EndExtension.Value,
                        AssemblyName = assemblyName
                    };
                    objs.Add(pObj);
                }
                return objs;
            }
        }

        /// <summary>
        /// profiles, selCrvRefs and crvPlanes are parallel lists matched by index. Number and
        /// BlockID are kept, and all other settings are overwritten with the given values.
        /// </summary>
        internal static List<csProfile> Update(List<Brep> profileBreps, List<csProfile> profiles, List<ObjRef> selCrvRefs, List<(ObjRef, Point3d)> startPtList, 
                                               List<(ObjRef, Point3d)> endPtList, List<Plane> crvPlanes, int profileID, int materialID, 
                                               string startCut, string endCut, double startExtension, double endExtension)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // select curvesIDs of breps
                List<string> profEdgeCurveIds = profileBreps.Select(r => r.GetUserString("NSConnectedCurveGuid")).ToList();
                List<ObjRef> filteredCrvRefs = new List<ObjRef>();
                List<Plane> filteredCrvPlanes = new List<Plane>();
                List<csProfile> filteredProfiles = new List<csProfile>();
                for (int i = 0; i < selCrvRefs.Count; i++)
                {
                    if (profEdgeCurveIds.Contains(selCrvRefs[i].ObjectId.ToString()))
                    {
                        filteredCrvRefs.Add(selCrvRefs[i]);
                        filteredCrvPlanes.Add(crvPlanes[i]);
                        // The csProfile is kept together with its curve so the record ID at the
                        // same index is used below.
                        filteredProfiles.Add(profiles[i]);
                    }
                }

                // fill in values and serialize by one before adding to database
                for (int i = 0; i < filteredCrvRefs.Count; i++)
                {
                    byte[] seriCrv = csMethods.fnSerialize(filteredCrvRefs[i].Curve()).ToArray();
                    byte[] seriPlane = csMethods.fnSerialize(filteredCrvPlanes[i]).ToArray();
                    byte[] startPtData = csMethods.fnSerialize(startPtList.Where(r => r.Item1.ObjectId == filteredCrvRefs[i].ObjectId).First().Item2).ToArray();
                    byte[] endPtData = csMethods.fnSerialize(endPtList.Where(r => r.Item1.ObjectId == filteredCrvRefs[i].ObjectId).First().Item2).ToArray();

                    int recID = filteredProfiles[i].ID;
                    var profRec = context.Profile.Where(r => r.ID == recID).FirstOrDefault();

                    profRec.CurveData = seriCrv;
                    profRec.PlaneData = seriPlane;
                    profRec.MaterialID = materialID;
                    profRec.ProfileID = profileID;
                    profRec.StartPointData = startPtData;
                    profRec.EndPointData = endPtData;
                    profRec.StartCut = startCut;
                    profRec.EndCut = endCut;
                    profRec.StartExtension = startExtension;
                    profRec.EndExtension = endExtension;
                    
                    // Each record is saved on its own, so if a later one fails, the earlier ones
                    // stay written.
                    context.SaveChanges();
                }

                // These are the input objects as they were passed in, and they are not reloaded
                // after the update.
                return filteredProfiles;
            }
        }

        /// <summary>
        /// Writes only the geometry (curve, start and end points, plane) from the object; type,
        /// material, cuts and extensions stay as they are.
        /// </summary>
        internal static void UpdateMovement(csProfile profile)
        {
            using (steelerEntities context = new steelerEntities())
            {
                var rec = context.Profile.Where(r => r.ID == profile.ID).FirstOrDefault();
                if(rec == null)
                {
                    // If the record no longer exists, the user is told and nothing is written.
                    csLogger.showMB($"Profile with ID [{profile.ID}] is deleted from the database!");
                    return;
                }

                rec.CurveData = csMethods.fnSerialize(profile.Curve).ToArray();
                rec.StartPointData = csMethods.fnSerialize(profile.StartPt).ToArray();
                rec.EndPointData = csMethods.fnSerialize(profile.EndPt).ToArray();
                rec.PlaneData = csMethods.fnSerialize(profile.Plane).ToArray();

                context.SaveChanges();
            }
        }
    }
}
