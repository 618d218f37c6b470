/*
 * Entity record of a material, keyed by an integer ID.
 */
namespace TalnoLor
{
    public partial class Material
    {
        public int ID { get; set; }
    }
}
