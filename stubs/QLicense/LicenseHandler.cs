// Stand-in for the QLicense licensing library, written from TalnoLor's calls.
// It always answers that a licence is invalid: no licence text, key or setting is accepted.
using System;

namespace QLicense
{
    public static class LicenseHandler
    {
        private const string InvalidLicenseMessage = "The license is not valid.";

        /// <summary>Reads a licence of type <paramref name="licenseObjType"/> from its BASE64 text.
        /// The stand-in verifies nothing and accepts nothing: it answers null and InvalidSignature.</summary>
        public static LicenseEntity ParseLicenseFromBASE64String(Type licenseObjType, string licenseString, byte[] certPubKeyData, out LicenseStatus licStatus, out string validationMsg)
        {
            licStatus = LicenseStatus.InvalidSignature;
            validationMsg = InvalidLicenseMessage;
            return null;
        }
    }
}
