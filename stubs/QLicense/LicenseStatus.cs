// Stand-in for the QLicense licensing library, written from TalnoLor's calls.
// It always answers that a licence is invalid.
namespace QLicense
{
    /// <summary>Outcome of reading a licence. The stand-in only ever answers InvalidSignature.</summary>
    public enum LicenseStatus
    {
        InvalidSignature,
        Valid
    }
}
