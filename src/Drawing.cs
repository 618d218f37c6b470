namespace TalnoLor
{
    #pragma warning disable 1591

    public partial class Drawing
    {
        /// <summary>
        /// Same columns as Drawings but with wider limits (500, parents 100).
        /// </summary>
        public int ID { get; set; } // ID (Primary key)
        /// <summary>
        /// Text copied into Drawings must be cut to 50 characters there.
        /// </summary>
        public string Name { get; set; } // Name (length: 500)
        public string YachtType { get; set; } // YachtType (length: 500)
        public string LengthCondition { get; set; } // LengthCondition (length: 500)
        public string NameTr { get; set; } // NameTr (length: 500)
        public string ParentName { get; set; } // ParentName (length: 100)
        public string ParentNameTr { get; set; } // ParentNameTr (length: 100)
        public int ParentNumber { get; set; } // ParentNumber
        public int Number { get; set; } // Number
        public bool CE { get; set; } // CE
        public bool RINA { get; set; } // RINA
        public bool BV { get; set; } // BV
    }

#pragma warning restore 1591    // restore after Drawing

}
