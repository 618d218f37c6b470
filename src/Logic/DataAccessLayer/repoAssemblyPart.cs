/*
 * Loads every assembly part of the active project for the current company and maps each one to a
 * csAssemblyPart. Each part carries its assembly's name and description, its attribute key and
 * value, and a destination assembly. The destination is the parent found in the SubAssembly table,
 * where the part's assembly appears as a child. Parts with no such row get an empty destination.
 */
using System.Collections.Generic;
using System.Linq;
using TalnoLor.Logic.Objects;
using static iTextSharp.text.pdf.AcroFields;

namespace TalnoLor.DataAccessLayer
{
    class repoAssemblyPart
    {
        internal static List<csAssemblyPart> GetObjs()
        {
            // The company name is resolved from csDbConfig.companyCodeID, which
            // repoCompany.getCompanyCode sets. The project name comes from the saved settings.
            var company = repoCompany.getCompanyName(csDbConfig.companyCodeID);
            var project = Properties.Settings.Default.activeproject;

            using (var entities = new draftingEntities())
            {
                var dbAssembyParts = entities.AssemblyPart.Where(r => r.Assembly.DraftingProject.DraftingCompany.Name == company & r.Assembly.DraftingProject.Name == project).ToList();
                var assemblyIDs = dbAssembyParts.Select(r => r.AssemblyID).Distinct().ToList();
                // Fetches the relevant SubAssembly rows in one query so the destinations can be
                // matched in memory below.
                var dbSubAssemblies = entities.SubAssembly.Where(r => assemblyIDs.Contains(r.ChildAssemblyID)).ToList();
                // When several SubAssembly rows list the same child assembly, FirstOrDefault takes
                // the first one returned.
                var parts = dbAssembyParts.Select(r => new csAssemblyPart
                {
                    ID = r.ID,
                    AssemblyName = r.Assembly.Name,
                    AssemblyDescription = r.Assembly.Description,
                    DestinationName = dbSubAssemblies.Any(m => m.ChildAssemblyID == r.Assembly.ID) ? dbSubAssemblies.FirstOrDefault(m => m.ChildAssemblyID == r.Assembly.ID).Assembly.Name : "",
                    RefKey = r.AttributeKey,
                    RefValue = r.AttributeValue
                }).ToList();
                return parts;
            }
        }
    }
}
