// Stand-in for the QLicense licensing library, written from TalnoLor's calls.
// It always answers that a licence is invalid.
using System.Windows.Forms;

namespace QLicense.Windows.Controls
{
    /// <summary>Shows licence details; the stand-in has none to show.</summary>
    public class LicenseInfoControl : UserControl
    {
        public string DateFormat { get; set; }
        public string DateTimeFormat { get; set; }
    }
}
