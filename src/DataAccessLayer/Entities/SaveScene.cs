/*
 * Entity record with its own ID and the ID of its project.
 */
namespace TalnoLor
{
    public partial class SaveScene
    {
        public int ID { get; set; }
        public int ProjectID { get; set; }
    }
}
