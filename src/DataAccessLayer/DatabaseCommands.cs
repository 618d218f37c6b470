/*
 * Runs parameterized SQL against the SQLite steeler database through plain ADO.NET. DatabaseHelper
 * builds a new SQLiteConnection on each Connection access from the provider part of an entity
 * connection string. DatabaseCommands takes such a connection and sends every query through read,
 * which binds the values as @p0, @p1 and so on, opens the connection if it is not open, and
 * returns a reader that closes the connection when the reader is disposed. Each public method
 * disposes its reader at once and hands its results out through out parameters, falling back to
 * -1, false, null or 0 when no row matches.
 */
using System;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.SQLite;
using TalnoLor.Logic.Enums;

namespace TalnoLor.DataAccessLayer
{
    /// <summary>
    /// Raw writes each SQL text to the log before it runs; the parameter values are not logged.
    /// </summary>
    enum QueryLogLevel
    {
        None,
        Raw
    }

    // the ADO.NET connection to the steeler database, from the licence's entity connection string
    class DatabaseHelper
    {
        /// <summary>
        /// Each access returns a new helper, and each Connection access returns a new, not yet
        /// opened connection, so callers own and dispose what they get.
        /// </summary>
        internal static DatabaseHelper Instance => new DatabaseHelper();

        internal DbConnection Connection => new SQLiteConnection(new EntityConnectionStringBuilder(csDbConfig.steelerBaseStr).ProviderConnectionString);
    }

    // raw SQL on PartList and cutPartStifRelation
    class DatabaseCommands
    {
        private readonly DbConnection connection;
        private readonly QueryLogLevel logLevel;

        internal DatabaseCommands(DbConnection connection, QueryLogLevel logLevel)
        {
            this.connection = connection;
            this.logLevel = logLevel;
        }

        private DbDataReader read(string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            if (logLevel == QueryLogLevel.Raw)
                csLogger.log(sql);
            if (connection.State != System.Data.ConnectionState.Open)
                connection.Open();
            return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Takes the ID of the first matching row, or -1 when the part is not in that project.
        /// </summary>
        internal void GetPartListId(string partId, out int id, int projectId)
        {
            using (var reader = read("SELECT ID FROM PartList WHERE PartID = @p0 AND ProjectID = @p1", partId, projectId))
                id = reader.Read() ? Convert.ToInt32(reader[0]) : -1;
        }

        internal void CheckIfCutPartStifRelationExists(int partListId, int stiffenerId, out bool exists)
        {
            using (var reader = read("SELECT COUNT(*) FROM cutPartStifRelation WHERE PartID = @p0 AND StiffenerID = @p1", partListId, stiffenerId))
                exists = reader.Read() && Convert.ToInt32(reader[0]) > 0;
        }

        /// <summary>
        /// The insert also runs through read; the empty using block only disposes the reader, which
        /// closes the connection again.
        /// </summary>
        internal void InsertIntoCutPartStifRelation(int partListId, int stiffenerId)
        {
            using (read("INSERT INTO cutPartStifRelation (PartID, StiffenerID) VALUES (@p0, @p1)", partListId, stiffenerId)) { }
        }

        /// <summary>
        /// Only cut parts with stored cut data match. projectId then equals activeProjectId, or is
        /// -1 when nothing matches.
        /// </summary>
        internal void GetIntersectPartData(string partId, out bool isPartExist, out byte[] cutData, out int projectId, int activeProjectId)
        {
            using (var reader = read("SELECT cutData, ProjectID FROM PartList WHERE PartID = @p0 AND ProjectID = @p1 AND isCut = 1 AND cutData IS NOT NULL", partId, activeProjectId))
            {
                isPartExist = reader.Read();
                cutData = isPartExist ? (byte[])reader[0] : null;
                projectId = isPartExist ? Convert.ToInt32(reader[1]) : -1;
            }
        }

        internal void GetPartList(string partId, out double thickness, out bool nested, out string blockNo, out string type, out string frame,
            out csEnum.Throw thrw, out string plane, out string normal, out int materialId, out int projectId, out string partType,
            int activeProjectId, out string customName, out string customNameType)
        {
            using (var reader = read("SELECT Thickness, Nested, BlockNo, Type, Frame, Throw, Plane, Normal, MaterialID, ProjectID, PartType, CustomName, CustomNameType " +
                                     "FROM PartList WHERE PartID = @p0 AND ProjectID = @p1", partId, activeProjectId))
            {
                // With no row, the text fields come out null, thickness is 0, nested is false and
                // both IDs are -1. text also returns null for a NULL column.
                bool found = reader.Read();
                string text(int i) => found && !reader.IsDBNull(i) ? Convert.ToString(reader[i]) : null;
                thickness = found ? Convert.ToDouble(reader[0]) : 0;
                nested = found && Convert.ToBoolean(reader[1]);
                blockNo = text(2);
                type = text(3);
                frame = text(4);
                thrw = csEnum.getThrow(text(5));
                plane = text(6);
                normal = text(7);
                materialId = found ? Convert.ToInt32(reader[8]) : -1;
                projectId = found ? Convert.ToInt32(reader[9]) : -1;
                partType = text(10);
                customName = text(11);
                customNameType = text(12);
            }
        }
    }
}
