/*
 * Groups the plug-in's enums for database operation results, throw directions, in/out sense and
 * dimension formats, and adds a parser from text to Throw.
 */
using System;

namespace TalnoLor.Logic.Enums
{
    public class csEnum
    {
        internal enum DatabaseRecordCreateResult
        {
            Successful,
            AlreadyExist,
            Failed
        }

        internal enum DatabaseRecordDeleteResult
        {
            Successful,
            HasConnections,
            Failed
        }
        public enum Throw
        {
            Stb,
            Ps,
            Aft,
            Fwd,
            Up,
            Down,
            Center,
            Unset,
            Bbd,
            Positive,
            Negative
        }
        public enum InOut
        {
            In,
            Out
        }
        public enum DimFormat
        {
            Integer,
            F1
        }
        /// <summary>
        /// Parsing is case-sensitive, so "Stb" gives Stb while "stb" or null gives Unset. A numeric
        /// string such as "2" parses to Aft, and an undefined number such as "99" still succeeds as
        /// that raw value.
        /// </summary>
        internal static Throw getThrow(string _throw)
        {
            if (!Enum.TryParse(_throw, out Throw output))
                return Throw.Unset;
            return output;
        }
    }
}
