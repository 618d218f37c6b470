
/*
 * Shared static settings with no logic; every reader sees these defaults until other code assigns
 * them.
 */
namespace TalnoLor
{
    public class csDbConfig
    {
        /// <summary>
        /// These two default to null, unlike the empty public strings below.
        /// </summary>
        internal static string encryptedStr;
        internal static string phrase;
        public static string steelerBaseStr = "";
        public static string draftingBaseStr = "";
        public static string generalBaseStr = "";
        public static int companyCodeID = -1;
        public static int licenseDuration = -1;
    }
}
