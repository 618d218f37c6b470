// Stand-in for the QLicense licensing library, written from TalnoLor's calls.
// It always answers that a licence is invalid.
using System;

namespace QLicense
{
    /// <summary>Base of a product's licence class (TalnoLor's SteelerLicense.MyLicense, SuiteLicense.MyLicense).</summary>
    public abstract class LicenseEntity
    {
        public DateTime CreateDateTime { get; set; }
    }
}
