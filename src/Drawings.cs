namespace TalnoLor
{
#pragma warning disable 1591    // will restore after Drawings

    public partial class Drawings
    {
        /// <summary>
        /// Same columns as Drawing, but every text column here is limited to 50 characters.
        /// </summary>
        public int ID { get; set; } // ID (Primary key)
        /// <summary>
        /// A value longer than 50 coming from Drawing does not fit here.
        /// </summary>
        public string Name { get; set; } // Name (length: 50)
        public string YachtType { get; set; } // YachtType (length: 50)
        public string LengthCondition { get; set; } // LengthCondition (length: 50)
        public string NameTr { get; set; } // NameTr (length: 50)
        public string ParentName { get; set; } // ParentName (length: 50)
        public string ParentNameTr { get; set; } // ParentNameTr (length: 50)
        public int ParentNumber { get; set; } // ParentNumber
        public int Number { get; set; } // Number
        public bool CE { get; set; } // CE
        public bool RINA { get; set; } // RINA
        public bool BV { get; set; } // BV
    }

#pragma warning restore 1591    // restore after Drawings
}
