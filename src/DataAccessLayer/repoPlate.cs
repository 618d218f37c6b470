/*
 * Reads plate records for the project whose ID is stored in the application settings. Plates form
 * a tree through scrapOf: top-level plates have no scrapOf, and scraps point at the plate they
 * came from. One method returns display objects (csPlate), the others return Plate entities or
 * thickness strings, each opening its own context.
 */
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;
using Rhino.DocObjects;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.DataAccessLayer
{
    class repoPlate
    {
        internal static List<csPlate> getNonScrapPlates()
        {
            // Read once into a local so the query compares against a plain value.
            int projId = Properties.Settings.Default.activeProjectId;

            using (steelerEntities context = new steelerEntities())
            {
                // A null scrapOf marks an original plate rather than a scrap, and these are sorted
                // by material name, then by plate number.
                var recs = context.Plate.Where(r => r.ProjectID == projId & r.scrapOf == null)
                                        .OrderBy(r => r.nsMaterial.Name).ThenBy(r => r.Number).ToList();
                // The projection runs after ToList, in memory, so the date formatting and the
                // material name lookup are done on loaded entities; the date string has two-digit
                // day and month, separated by dots.
                var list = recs.Select(r => new csPlate()
                {
                    recID = r.ID,
                    materialName = r.nsMaterial.Name,
                    dateStr = r.prepareDate.ToString("dd.MM.yyyy"),
                    plateName = r.Number
                }).ToList();
                return list;
            }
        }

        internal static List<Plate> getScrapsOfPlate(int scrapOfId)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // Gives the direct scraps of one plate, sorted by number; an ID with no scraps
                // yields an empty list.
                List<Plate> plates = context.Plate.Where(r => r.scrapOf == scrapOfId).OrderBy(r => r.Number).ToList();
                return plates;
            }
        }

        internal static Plate getPlateRec(int Id)
        {
            using (steelerEntities context = new steelerEntities())
            {
                // Returns null when no plate has this ID.
                Plate plate = context.Plate.FirstOrDefault(r => r.ID == Id);
                return plate;
            }
        }

        internal static List<string> GetThicknesses()
        {
            using (steelerEntities context = new steelerEntities())
            {
                // Distinct is applied to the numeric thicknesses in the query, and the order of
                // the result is not specified.
                List<double> thickness = context.Plate.Where(r => r.ProjectID == Properties.Settings.Default.activeProjectId)
                                                       .Select(r => r.Thickness).Distinct().ToList();
                // Each value is turned into text by the ToStr extension.
                List<string> thicknessAsStrList = thickness.Select(r => r.ToStr()).ToList();
                return thicknessAsStrList;
            }
        }
    }
}
