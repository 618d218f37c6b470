namespace TalnoLor
{
#pragma warning disable 1591    // will restore after CurveTable

    public partial class CurveTable
    {
        /// <summary>
        /// PartID and CurveID are not keys, so several rows may share the same pair; only ID is
        /// unique.
        /// </summary>
        public string PartID { get; set; } // PartID
        public string CurveID { get; set; } // CurveID
        public byte[] CurveData { get; set; } // CurveData
        public int ID { get; set; } // ID (Primary key)
        public byte[] UnrolledData { get; set; } // UnrolledData
        /// <summary>
        /// Nullable, so a curve may belong to no project; ProjectList is then null.
        /// </summary>
        public int? ProjectID { get; set; } // ProjectID

        // Foreign keys

        /// <summary>
        /// Parent ProjectList pointed by [CurveTable].([ProjectID]) (FK_ProjectID)
        /// </summary>
        public virtual ProjectList ProjectList { get; set; } // FK_ProjectID
    }

#pragma warning restore 1591    // restore after CurveTable
}
