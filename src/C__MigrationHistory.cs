namespace TalnoLor
{
#pragma warning disable 1591    // will restore after C__MigrationHistory

    public partial class C__MigrationHistory
    {
        /// <summary>
        /// Composite primary key: a row is identified by MigrationId together with ContextKey.
        /// </summary>
        public string MigrationId { get; set; } // MigrationId (Primary key) (length: 150)
        public string ContextKey { get; set; } // ContextKey (Primary key) (length: 300)
        public byte[] Model { get; set; } // Model
        public string ProductVersion { get; set; } // ProductVersion (length: 32)
    }

#pragma warning restore 1591    // restore after C__MigrationHistory
}
