using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Members of SsisHelper that the generator and template transforms call and that no piece
    /// holds (written from those callers).
    /// </summary>
    public static partial class SsisHelper
    {
        /// <summary>
        /// One empty table per input (attached ones only when attachedOnly), keyed by the input's
        /// dataset id (the idProp input property, else the input's ID) and named after the map's
        /// dataset on that input: a column per input column, binary ones as text (the rows come
        /// base64 encoded). Gives the input columns by name and by lineage ID too.
        /// </summary>
        public static Dictionary<int, DataTable> GetInputDataTables(IDTSComponentMetaData100 metadata,
            out Dictionary<int, Dictionary<string, KeyColumnInfo>> colsByName,
            out Dictionary<int, Dictionary<int, KeyColumnInfo>> colsByLineageId,
            bool attachedOnly, string idProp, MapInfo map)
        {
            var tables = new Dictionary<int, DataTable>();
            colsByName = new Dictionary<int, Dictionary<string, KeyColumnInfo>>();
            colsByLineageId = new Dictionary<int, Dictionary<int, KeyColumnInfo>>();
            foreach (IDTSInput100 input in metadata.InputCollection)
            {
                if (attachedOnly && !input.IsAttached) continue;
                var idCustProp = string.IsNullOrEmpty(idProp) ? null : GetCustPropFromCollection(input.CustomPropertyCollection, idProp);
                int id = idCustProp == null ? input.ID : Convert.ToInt32(idCustProp.Value);
                var ds = map?.Datasets.Find(d => d.InputId == id);

                var table = new DataTable(ds != null ? ds.Id : input.Name);
                var byName = new Dictionary<string, KeyColumnInfo>();
                var byLineage = new Dictionary<int, KeyColumnInfo>();
                int idx = 0;
                foreach (IDTSInputColumn100 col in input.InputColumnCollection)
                {
                    Type type = ToDotnetType(col.DataType);
                    if (type == typeof(byte[])) type = typeof(string);
                    table.Columns.Add(col.Name, type);
                    var info = new KeyColumnInfo(col.Name) { ColumnType = type, ColumnIndex = idx++, ColumnSize = col.Length, LineageId = col.LineageID, LineageName = col.Name };
                    byName[col.Name] = info;
                    byLineage[col.LineageID] = info;
                }

                tables[id] = table;
                colsByName[id] = byName;
                colsByLineageId[id] = byLineage;
            }

            return tables;
        }

        /// <summary>
        /// Reads a buffer cell (binary as base64 text with base64encode).
        /// </summary>
        public static object ConvertFromBufferValue(DataType dataType, int bufferColIndex, PipelineBuffer buffer, bool base64encode)
        {
            return GetRowValue(dataType, bufferColIndex, buffer, base64encode);
        }

        /// <summary>
        /// Writes a value into a buffer cell, converted to the given type.
        /// </summary>
        public static void ConvertToBufferValue(PipelineBuffer buffer, int bufferColIndex, object value, DataType targetDataType, DateTimeConversionArg dtConvertInfo, System.Globalization.CultureInfo culture, ColumnInfoBase colInfo, bool fixDateWhenEmpty, bool fixNumberWhenEmpty, bool fixBooleanWhenEmpty)
        {
            SetBufferValue(buffer, bufferColIndex, value, targetDataType, dtConvertInfo, culture, colInfo, fixDateWhenEmpty, fixNumberWhenEmpty, fixBooleanWhenEmpty);
        }

        /// <summary>
        /// Writes a value into the column's buffer cell, converted to the column's type.
        /// </summary>
        internal static void SetBufferValue(PipelineBuffer buffer, object value, ColumnInfoBase colInfo, DateTimeConversionArg dtConvertInfo)
        {
            SetBufferValue(buffer, colInfo.BufferColumnIndex, value, colInfo.DataType, dtConvertInfo, null, colInfo);
        }
    }
}
