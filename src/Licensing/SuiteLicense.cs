using QLicense;

namespace SuiteLicense
{
    /// <summary>The Valvivel Suite licence: what FormLicenseInfoControl reads from a valid licence.</summary>
    public class MyLicense : LicenseEntity
    {
        /// <summary>Fields split at '_' by FormLicenseInfoControl: field 0 the general database's connection string, field 5 the company code id.</summary>
        public string ConnStr { get; set; }
        /// <summary>Days the licence runs from CreateDateTime.</summary>
        public int LicenseDays { get; set; }
    }
}
