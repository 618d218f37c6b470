namespace TalnoLor
{
#pragma warning disable 1591    // will restore after CutoutTable

    public partial class CutoutTable
    {
        /// <summary>
        /// PartID and CutoutID are not keys, so several rows may share the same pair; only ID is
        /// unique.
        /// </summary>
        public string PartID { get; set; } // PartID
        public string CutoutID { get; set; } // CutoutID
        public byte[] CutoutData { get; set; } // CutoutData
        public int ID { get; set; } // ID (Primary key)
        public byte[] UnrolledData { get; set; } // UnrolledData
        /// <summary>
        /// Nullable, so a cutout may belong to no project; ProjectList is then null.
        /// </summary>
        public int? ProjectID { get; set; } // ProjectID

        // Foreign keys

        /// <summary>
        /// Parent ProjectList pointed by [CutoutTable].([ProjectID]) (FK_ProjectID)
        /// </summary>
        public virtual ProjectList ProjectList { get; set; } // FK_ProjectID
    }

#pragma warning restore 1591    // restore after CutoutTable
}
