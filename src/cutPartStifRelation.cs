namespace TalnoLor
{
#pragma warning disable 1591    // will restore after cutPartStifRelation

    public partial class cutPartStifRelation
    {
        /// <summary>
        /// Links one stiffener to one part; both IDs are required.
        /// </summary>
        public int ID { get; set; } // ID (Primary key)
        public int StiffenerID { get; set; } // StiffenerID
        public int PartID { get; set; } // PartID
        /// <summary>
        /// Nullable, so a link may be marked collar, not collar, or left unset.
        /// </summary>
        public bool? isCollar { get; set; } // isCollar
        public string CutoutType { get; set; } // CutoutType
        // Reverse navigation

        /// <summary>
        /// Child SeparateStiffenerTable where [SeparateStiffenerTable].[cutPartStifRelation_ID] point to this entity (FK_SeparateStiffenerTable_cutPartStifRelation)
        /// </summary>
        public virtual SeparateStiffenerTable SeparateStiffenerTable { get; set; } // SeparateStiffenerTable.FK_SeparateStiffenerTable_cutPartStifRelation

        /// <summary>
        /// Child PartList where [PartList].[cutPartStifRelation_ID] point to this entity (FK_PartList_cutPartStifRelation)
        /// </summary>
        public virtual PartList PartList { get; set; } // PartList.FK_PartList_cutPartStifRelation

        public cutPartStifRelation()
        {
        }
    }

#pragma warning restore 1591    // restore after cutPartStifRelation
}
