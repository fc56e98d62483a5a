/*
 * Declares table-level work on a NoSQL store: truncating a table, listing required columns,
 * reading the first or all rows, saving Records and listing columns to skip.
 */
using TelriTor.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.NoSql
{
    public interface INoSQLContext
    {
        void TruncateTable(string tableName);

        List<IColumnInfo> GetRequiredColumns(string tableName);

        INoSQLEntity GetFirstRow(string tableOrQuery);

        IEnumerable<INoSQLEntity> GetRows(string tableOrQuery);
        /// <summary>
        /// The segment token is passed by ref, so the callee can hand a new token back to the
        /// caller for the next call.
        /// </summary>
        IEnumerable<INoSQLEntity> GetRows(QuerySpecs tableOrQuery, bool returnInBatch, ref object segmentToken);
        
        void SaveRecords(QuerySpecs specs, List<TelriTor.Common.Data.Record> rows, ErrorHandlingOptions errorHandlingOptions);
        HashSet<String> GetColumnsToSkip(QuerySpecs specs);
    }
}
