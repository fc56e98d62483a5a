using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// Column layout of a request worked out from sample rows.
    /// </summary>
    public static class SqlDataConnection
    {
        /// <summary>
        /// Scans up to request.MaxRows rows (all when 0) and returns one column per field with
        /// the widest type and length seen (numbers with a fraction become DT_R8 when
        /// TreatNumericAsDouble, else DT_DECIMAL). With no rows, noRowsCallback (when given and
        /// callbackWhenEmpty) supplies the columns, else the list is empty. The rows are already
        /// parsed, so isJsonLines and dataFormat only describe where they came from.
        /// </summary>
        public static List<IColumnInfo> GetMetaDataForSqlRequest(SqlDataRequest request, IEnumerable<SqlDataRow> rows, HashSet<string> columnsToSkip,
            MetaDataScanMode scanMode, Func<List<IColumnInfo>> noRowsCallback, bool isJsonLines, ApiDataFormat dataFormat, bool callbackWhenEmpty)
        {
            var entities = new List<INoSQLEntity>();
            foreach (var row in rows)
            {
                var entity = new GenericNoSqlEntity();
                foreach (var pair in row.KeyValuePairs)
                {
                    int len = 0;
                    SsisDataType type = GetDataType(pair.Value, request.TreatNumericAsDouble, ref len);
                    entity.AddProperty(pair.Key, pair.Value, type, len);
                }
                entities.Add(entity);
                if (request.MaxRows > 0 && entities.Count >= request.MaxRows) break;
            }

            if (entities.Count == 0)
            {
                if (callbackWhenEmpty && noRowsCallback != null) return noRowsCallback();
                return new List<IColumnInfo>();
            }

            var options = new MetaDataScanOptions { ScanMode = scanMode };
            return NoSqlUtil.PopulateOutputColumnsFromNoSQLRowsGeneric(false, entities, null, true, columnsToSkip, metaScanOptions: options);
        }

        static SsisDataType GetDataType(object value, bool numericAsDouble, ref int len)
        {
            if (value == null || value is DBNull) return SsisDataType.DT_WSTR;
            if (value is bool) return SsisDataType.DT_BOOL;
            if (value is int || value is short || value is byte) return SsisDataType.DT_I4;
            if (value is long) return SsisDataType.DT_I8;
            if (value is double || value is float) return SsisDataType.DT_R8;
            if (value is decimal)
            {
                return numericAsDouble ? SsisDataType.DT_R8 : SsisDataType.DT_DECIMAL;
            }
            if (value is DateTime) return SsisDataType.DT_DBTIMESTAMP;
            if (value is DateTimeOffset) return SsisDataType.DT_DBTIMESTAMPOFFSET;
            if (value is Guid) return SsisDataType.DT_GUID;
            if (value is byte[])
            {
                len = ((byte[])value).Length;
                return SsisDataType.DT_BYTES;
            }
            return NoSQLColumnBase.GetSsisDataTypeForString(value, ref len);
        }
    }
}
