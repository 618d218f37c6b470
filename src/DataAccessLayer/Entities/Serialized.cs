/*
 * Entity record named Serialized, keyed by an integer ID.
 */
namespace TalnoLor
{
    public partial class Serialized
    {
        public int ID { get; set; }
    }
}
