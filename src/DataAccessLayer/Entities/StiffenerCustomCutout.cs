/*
 * Entity for one custom stiffener cutout: type, radius, width, height and center location, linked
 * through StiffenerID to its SeparateStiffenerTable row.
 */
namespace TalnoLor
{
    public partial class StiffenerCustomCutout
    {
        public int ID { get; set; }
        public int StiffenerID { get; set; }
        public string Type { get; set; }
        public double Radius { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string CenterLocation { get; set; }
    
        public virtual SeparateStiffenerTable SeparateStiffenerTable { get; set; }
    }
}
