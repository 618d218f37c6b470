using QLicense;

namespace SteelerLicense
{
    /// <summary>The Steeler licence: what FormLicenseInfoControl and FormActivation read from a valid licence.</summary>
    public class MyLicense : LicenseEntity
    {
        /// <summary>Connection string of the general database; the steeler and drafting ones are made from it.</summary>
        public string ConnStr { get; set; }
        public int CompanyCodeID { get; set; }
        /// <summary>Days the licence runs from CreateDateTime.</summary>
        public int LicenseDays { get; set; }
    }
}
