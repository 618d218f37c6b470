/*
 * Entity record pairing a Name with raw byte Data under an integer ID.
 */
namespace TalnoLor
{
    public partial class Group
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
    }
}
