/*
 * Exposes MongoDB reads, saves and truncation through a generic NoSQL context by delegating every
 * operation to the injected helper. Each read builds or adjusts QuerySpecs and passes them,
 * together with this context, to the helper. ColumnOutputMode and IndentOutput are shared state
 * that is copied into the specs when a query is built, so they must be set before the query runs
 * to take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;

namespace TelriTor.MongoDB
{
    public class MongoDBContext : INoSQLContext, ISupportColumnOutputMode
    {
        readonly MongoDBHelper _mongoDbHelper;

        public MongoDBContext(MongoDBConnection connection,MongoDBHelper helper)
        {
            this._mongoDbHelper = helper;
        }
        public void TruncateTable(string tableName)
        {
            _mongoDbHelper.TruncateTable(tableName);
        }

        public List<IColumnInfo> GetRequiredColumns(string tableName)
        {
            // Any call throws, so callers cannot obtain required columns from this context.
            throw new NotSupportedException();
        }

        public INoSQLEntity GetFirstRow(string tableOrQuery)
        {
            // MaxRows and BatchSize of 1 limit the fetch to a single row, and FirstOrDefault then
            // yields null when the table or query returns nothing.
            var specs = new QuerySpecs(tableOrQuery)
            {
                MaxRows = 1,
                BatchSize = 1,
                JsonColumnOutputMode = ColumnOutputMode,
                Indent = IndentOutput
            };
            return _mongoDbHelper.QueryTable(specs,this).FirstOrDefault();
        }

        public IEnumerable<INoSQLEntity> GetRows(string tableOrQuery)
        {
            var specs = new QuerySpecs(tableOrQuery)
            {
                JsonColumnOutputMode = ColumnOutputMode,
                Indent = IndentOutput
            };
            return _mongoDbHelper.QueryTable(specs,this);            
        }

        public IEnumerable<INoSQLEntity> GetRows(QuerySpecs tableOrQuery,bool returnInBatch, ref object segmentToken)
        {
            // Values the caller set on the specs win; the context's mode and indent fill in only
            // when ColumnOutputModeSet is false.
            if (!tableOrQuery.ColumnOutputModeSet)
            {
                tableOrQuery.JsonColumnOutputMode = ColumnOutputMode;
                tableOrQuery.Indent = IndentOutput;
            }
            // segmentToken is passed by ref so the helper can update it between batch calls.
            return _mongoDbHelper.QueryTable(tableOrQuery,returnInBatch, ref segmentToken,this);
        }

        public void SaveRecords(QuerySpecs specs, List<Record> rows,ErrorHandlingOptions errorHandlingOptions)
        {
            _mongoDbHelper.SaveRecords(specs,rows, this,errorHandlingOptions);
        }

        public HashSet<string> GetColumnsToSkip(QuerySpecs specs)
        {
            return null;
        }

        /// <summary>
        /// This value is read each time specs are built, so a change affects only queries started
        /// afterwards.
        /// </summary>
        JsonColumnOutputMode _colOutputMode;
        public JsonColumnOutputMode ColumnOutputMode { get { return _colOutputMode; } set { _colOutputMode = value; } }

        bool _indent;
        public bool IndentOutput { get { return _indent; } set { _indent = value; } }

    }
}
