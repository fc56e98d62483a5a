/*
 * Exposes MongoDB reads, saves and truncation through the generic NoSQL context interface by
 * handing each call to a shared helper, passing the context itself along. The query methods build
 * or adjust QuerySpecs before handing them over, so the JSON column output mode and indent flag
 * held here become the defaults for every query. Set ColumnOutputMode and IndentOutput before
 * querying, because the specs copy their values at call time.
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
        private readonly MongoDBHelper helper;
        private JsonColumnOutputMode _columnOutputMode;
        private bool _indentOutput;

        public MongoDBContext(MongoDBConnection connection, MongoDBHelper helper)
        {
            this.helper = helper;
        }

        public void TruncateTable(string tableName)
        {
            helper.TruncateTable(tableName);
        }

        public List<IColumnInfo> GetRequiredColumns(string tableName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// MaxRows and BatchSize are both one so the helper fetches a single document, and
        /// FirstOrDefault yields null when nothing matches.
        /// </summary>
        public INoSQLEntity GetFirstRow(string tableOrQuery)
        {
            var specs = new QuerySpecs(tableOrQuery)
            {
                MaxRows = 1,
                BatchSize = 1,
                JsonColumnOutputMode = ColumnOutputMode,
                Indent = IndentOutput
            };

            return helper.QueryTable(specs, this).FirstOrDefault();
        }

        public IEnumerable<INoSQLEntity> GetRows(string tableOrQuery)
        {
            var specs = new QuerySpecs(tableOrQuery)
            {
                JsonColumnOutputMode = ColumnOutputMode,
                Indent = IndentOutput
            };

            return helper.QueryTable(specs, this);
        }

        public IEnumerable<INoSQLEntity> GetRows(QuerySpecs tableOrQuery, bool returnInBatch, ref object segmentToken)
        {
            // The context defaults apply only when the caller has not chosen an output mode, so
            // explicit spec settings win, and Indent is overwritten along with the mode.
            if (!tableOrQuery.ColumnOutputModeSet)
            {
                tableOrQuery.JsonColumnOutputMode = ColumnOutputMode;
                tableOrQuery.Indent = IndentOutput;
            }

            return helper.QueryTable(tableOrQuery, returnInBatch, ref segmentToken, this);
        }

        public void SaveRecords(QuerySpecs specs, List<Record> rows, ErrorHandlingOptions errorHandlingOptions)
        {
            this.helper.SaveRecords(specs, rows, this, errorHandlingOptions);
        }

        public HashSet<string> GetColumnsToSkip(QuerySpecs specs)
        {
            return null;
        }

        public JsonColumnOutputMode ColumnOutputMode
        {
            get { return _columnOutputMode; }
            set { _columnOutputMode = value; }
        }

        public bool IndentOutput
        {
            get { return _indentOutput; }
            set { _indentOutput = value; }
        }
    }
}
