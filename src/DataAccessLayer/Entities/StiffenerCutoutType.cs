/*
 * Entity naming a cutout type by Code and Name for one StiffenerType, with integer AddedBy and
 * ShowTo.
 */
namespace TalnoLor
{
    public partial class StiffenerCutoutType
    {
        public int ID { get; set; }
        public string StiffenerType { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
    }
}
