/*
 * Entity record of a drafting parameter, keyed by an integer ID.
 */
namespace TalnoLor
{
    public partial class DraftingParameter
    {
        public int ID { get; set; }
    }
}
