/*
 * Stores and edits custom cutouts of stiffeners, keeping each center in CenterLocation as X#Y#Z
 * text written and parsed with the invariant culture, so (1.5, 2, -3) is stored as "1.5#2#-3"
 * whatever the machine locale. The Add overloads insert cutouts for one stiffener.
 * getPartsStiffenerCustomCutoutsAndDelete snapshots the cutouts of a part's stiffeners and removes
 * them from the database. AddCustomCutoutsToStiffener then re-adds chosen snapshot entries under a
 * new stiffener ID inside the caller's context. Delete and moveCutoutCenters change both the
 * database rows and the caller's csStiffener objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalnoLor.Logic.Objects;
using Rhino.Geometry;

namespace TalnoLor.DataAccessLayer
{
    class repoStiffenerCustomCutout
    {
        #region public methods

        /// <summary>
        /// Writes one row per point, all sharing the same type, radius, width and height; an empty
        /// list saves nothing.
        /// </summary>
        internal static void Add(int recID, List<Point3d> ptsOnCrv, double radius, double width, double height, string type)
        {
            using (steelerEntities db = new steelerEntities())
            {
                db.StiffenerCustomCutout.AddRange(ptsOnCrv.Select(r => new StiffenerCustomCutout
                {
                    StiffenerID    = recID,
                    Type           = type,
                    Radius         = radius,
                    Width          = width,
                    Height         = height,
                    CenterLocation = $"{r.X.ToString(CultureInfo.InvariantCulture)}#{r.Y.ToString(CultureInfo.InvariantCulture)}#{r.Z.ToString(CultureInfo.InvariantCulture)}"
                }));

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Uses the caller's context, so the SaveChanges here also commits anything else pending in
        /// it.
        /// </summary>
        internal static void AddCustomCutoutsToStiffener(steelerEntities db, int stiffenerID, int newStiffenerID, Dictionary<int, List<csStiffenerCustomCutout>> dict, string ax, double startPos, double endPos)
        {
            // A stiffener missing from the snapshot gets no cutouts.
            if (!dict.ContainsKey(stiffenerID))
                return;

            List<csStiffenerCustomCutout> cutouts = new List<csStiffenerCustomCutout>();

            foreach (csStiffenerCustomCutout cutout in dict[stiffenerID])
            {
                // A cutout is copied when its coordinate on the given axis lies within
                // startPos..endPos, ends included. With ax "Y", 0 and 100, a center at Y 100 is
                // copied and one at Y 100.5 is not. Any ax other than "X", "Y" or "Z" copies
                // nothing.
                switch (ax)
                {
                    case "X":
                        if ((startPos <= cutout.Center.X && cutout.Center.X <= endPos))
                            cutouts.Add(cutout);

                        break;

                    case "Y":
                        if ((startPos <= cutout.Center.Y && cutout.Center.Y <= endPos))
                            cutouts.Add(cutout);

                        break;

                    case "Z":
                        if ((startPos <= cutout.Center.Z && cutout.Center.Z <= endPos))
                            cutouts.Add(cutout);

                        break;
                }
            }

            // Copies keep their original centers; only StiffenerID changes, to newStiffenerID.
            db.StiffenerCustomCutout.AddRange(cutouts.Select(r => new StiffenerCustomCutout
            {
                StiffenerID    = newStiffenerID,
                Type           = r.Type,
                Radius         = r.Radius,
                Width          = r.Width,
                Height         = r.Height,
                CenterLocation = $"{r.Center.X.ToString(CultureInfo.InvariantCulture)}#{r.Center.Y.ToString(CultureInfo.InvariantCulture)}#{r.Center.Z.ToString(CultureInfo.InvariantCulture)}"
            }));

            db.SaveChanges();
        }

        internal static void Add(int recID, List<csStiffenerCustomCutout> customCutouts)
        {
            using (steelerEntities db = new steelerEntities())
            {
                db.StiffenerCustomCutout.AddRange(customCutouts.Select(r => new StiffenerCustomCutout
                {
                    StiffenerID    = recID,
                    Type           = r.Type,
                    Radius         = r.Radius,
                    Width          = r.Width,
                    Height         = r.Height,
                    CenterLocation = $"{r.Center.X.ToString(CultureInfo.InvariantCulture)}#{r.Center.Y.ToString(CultureInfo.InvariantCulture)}#{r.Center.Z.ToString(CultureInfo.InvariantCulture)}"
                }));

                db.SaveChanges();
            }
        }

        /// <summary>
        /// stiffener is passed by ref so that the filtered customCutouts list reaches the caller.
        /// </summary>
        internal static void Delete(ref csStiffener stiffener, List<Point3d> pts)
        {
            using (steelerEntities db = new steelerEntities())
            {
                List<int> recIDs = new List<int>();

                foreach (Point3d pt in pts)
                {
                    // Each point picks the nearest remaining cutout by center distance; the result
                    // is null only once the list is empty.
                    csStiffenerCustomCutout cutout = stiffener.customCutouts.OrderBy(r => r.Center.DistanceTo(pt)).FirstOrDefault();

                    if (cutout == null)
                        continue;

                    // Right after this, the cutout is dropped from the in-memory list, so two
                    // points near the same cutout remove two different cutouts rather than one
                    // twice.
                    recIDs.Add(cutout.RecID);

                    //remove from selection list
                    stiffener.customCutouts = stiffener.customCutouts.Where(r => !recIDs.Contains(r.RecID)).ToList();
                }
                
                //remove from database
                db.StiffenerCustomCutout.RemoveRange(db.StiffenerCustomCutout.Where(r => recIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }

        internal static Dictionary<int, List<csStiffenerCustomCutout>> getPartsStiffenerCustomCutoutsAndDelete(string partId)
        {
            Dictionary<int, List<csStiffenerCustomCutout>> dict = new Dictionary<int, List<csStiffenerCustomCutout>>();
            // Stiffeners are looked up in the active project from settings.
            int projId = Properties.Settings.Default.activeProjectId;

            using (steelerEntities db = new steelerEntities())
            {
                List<SeparateStiffenerTable> recs = db.SeparateStiffenerTable.Where(r => r.PartID == partId & r.ProjectID == projId).ToList();

                foreach (SeparateStiffenerTable stif in recs)
                {
                    // Keyed by stiffener ID; the center text is split on '#' and parsed back with
                    // the invariant culture.
                    dict.Add(stif.ID, stif.StiffenerCustomCutout.Select(r => new csStiffenerCustomCutout
                    {
                        RecID          = r.ID,
                        StiffenerID    = r.StiffenerID,
                        Type           = r.Type,
                        Radius         = r.Radius,
                        Width          = r.Width,
                        Height         = r.Height,
                        Center         = new Point3d(double.Parse(r.CenterLocation.Split('#')[0], CultureInfo.InvariantCulture),
                                                     double.Parse(r.CenterLocation.Split('#')[1], CultureInfo.InvariantCulture),
                                                     double.Parse(r.CenterLocation.Split('#')[2], CultureInfo.InvariantCulture))
                    }).ToList());
                }

                List<int> stiffenerIDs = recs.Select(r => r.ID).ToList();

                // The snapshot is built first because this removes every cutout of these
                // stiffeners, which leaves the returned dictionary as their only copy.
                db.StiffenerCustomCutout.RemoveRange(db.StiffenerCustomCutout.Where(r => stiffenerIDs.Contains(r.StiffenerID)));

                db.SaveChanges();
            }

            return dict;
        }

        internal static void moveCutoutCenters(ref List<csStiffener> stiffeners, Vector3d movementVector)
        {
            //update database
            using (steelerEntities db = new steelerEntities())
            {
                foreach (csStiffener stiffener in stiffeners)
                {
                    List<StiffenerCustomCutout> cutouts = db.StiffenerCustomCutout.Where(r => r.StiffenerID == stiffener.recID).ToList();

                    foreach (StiffenerCustomCutout cutOut in cutouts)
                    {
                        // Each stored center is parsed, translated and written back: "1#2#3" moved
                        // by (10, 0, -1) becomes "11#2#2".
                        string[] pt = cutOut.CenterLocation.Split('#');
                        Point3d center = new Point3d(double.Parse(pt[0], CultureInfo.InvariantCulture), double.Parse(pt[1], CultureInfo.InvariantCulture), double.Parse(pt[2], CultureInfo.InvariantCulture));
                        center.Transform(Rhino.Geometry.Transform.Translation(movementVector));

                        cutOut.CenterLocation = center.X.ToString(CultureInfo.InvariantCulture) + '#' + center.Y.ToString(CultureInfo.InvariantCulture) + '#' + center.Z.ToString(CultureInfo.InvariantCulture);
                    }
                }

                // The rows of all stiffeners are saved together in one call.
                db.SaveChanges();
            }

            //update client
            foreach (csStiffener stiffener in stiffeners)
            {
                // The same translation is applied in place to the caller's in-memory cutouts so
                // that they match the saved rows.
                foreach (csStiffenerCustomCutout cutOut in stiffener.customCutouts)
                {
                    Point3d center = new Point3d(cutOut.Center);

                    center.Transform(Rhino.Geometry.Transform.Translation(movementVector));
                    cutOut.Center = center;
                }
            }
        }
        #endregion public methods
    }
}
