/*
 * Wraps an Azure Table Storage client for one connection and forwards reads and writes to the
 * shared helper, passing itself along so the helper can build queries through CreateQuery. A read
 * goes from GetRows or GetFirstRow into the helper's QueryTable, which calls CreateQuery here;
 * CreateQuery parses SQL-style specs when needed and stores the built TableQuery and CloudTable on
 * the specs for the helper to run. Context and helper use the same CloudTableClient, taken from
 * the helper at construction. A static type-to-Edm map is filled by the first instance built and
 * shared by all later ones.
 */
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq;

using Microsoft.WindowsAzure.Storage.Table;
using TelriTor.Common;
using TelriTor.Common.NoSql;
using System.Xml.Linq;
using System.Data;
using TelriTor.Common.Data;
using TelriTor.Common.Connectivity;
using System.Xml;
using TelriTor.Common.Util;
using TelriTor.Common.Parser;
using TelriTor.Common.Ssis;

namespace TelriTor.Azure.Storage
{
    /// <summary>
    /// Implements the NoSQL context contract for Azure tables; it keeps no per-query state of its
    /// own, since query state lives on the QuerySpecs passed in.
    /// </summary>
    public class AzureTableContext : INoSQLContext, ICloneable
    {
        AzureTableStorageHelper _helper;
        AzureStorageConnection _connection;
        /// <summary>
        /// Taken from the helper's TableClient, so queries and truncation go through the same
        /// client the helper writes with.
        /// </summary>
        CloudTableClient _client;
        public AzureTableContext(AzureStorageConnection connection, AzureTableStorageHelper pHelper)
        {
            this._helper = pHelper;
            // The helper exposes its client as object; the cast throws InvalidCastException if it
            // holds anything but a CloudTableClient.
            _client = (CloudTableClient)this._helper.TableClient;
            this._connection = (AzureStorageConnection)connection;

            InitTypeMap(); //Only run once
        }

        /// <summary>
        /// Returns the two key columns every table entity needs, each a string of width 100;
        /// tableName is not consulted, so the answer is the same for every table.
        /// </summary>
        public List<IColumnInfo> GetRequiredColumns(string tableName)
        {
            List<IColumnInfo> list = new List<IColumnInfo>();

            //Set required colmns
            list.Add(new ColumnInfoBaseGeneric("PartitionKey", SsisDataType.String, 100));
            list.Add(new ColumnInfoBaseGeneric("RowKey", SsisDataType.String, 100));

            return list;
        }

        /// <summary>
        /// Asks the helper for at most one row in a one-row batch; FirstOrDefault yields null when
        /// the table or query has no rows.
        /// </summary>
        public INoSQLEntity GetFirstRow(string tableOrQuery)
        {
            return 
                this._helper.QueryTable(new QuerySpecs(tableOrQuery) { MaxRows = 1, BatchSize = 1 }, this).FirstOrDefault();
        }

        /// <summary>
        /// Uses the helper overload that reads with returnInBatch false, so segments are read one
        /// after another until the specs' row limit or the end of the table.
        /// </summary>
        public IEnumerable<INoSQLEntity> GetRows(string tableOrQuery)
        {
            return this._helper.QueryTable(new QuerySpecs(tableOrQuery), this);
        }
        /// <summary>
        /// Paged read: with returnInBatch true the helper reads one segment and writes its
        /// continuation token into segmentToken, which the caller passes back to fetch the next
        /// page; a null token coming out means no further segments.
        /// </summary>
        public IEnumerable<INoSQLEntity> GetRows(QuerySpecs tableOrQuery, bool returnInBatch, ref object segmentToken)
        {
            return this._helper.QueryTable(tableOrQuery
                , returnInBatch
                , ref segmentToken, this);
        }

        /// <summary>
        /// Delegates to the helper, which after the write adds rows.Count to specs.ProcessedRows.
        /// </summary>
        public void SaveRecords(QuerySpecs specs, List<Record> rows, ErrorHandlingOptions errorHandlingOptions)
        {
            this._helper.SaveRecords(specs,rows, this, errorHandlingOptions);
        }

        /// <summary>
        /// Returns the system columns a projected query did not ask for, so callers can leave them
        /// out; null means skip nothing, which is the result for a plain table name, an empty
        /// column list or a list starting with *. Example: with Columns [Name, RowKey],
        /// PartitionKey and Timestamp are skipped.
        /// </summary>
        public HashSet<string> GetColumnsToSkip(QuerySpecs specs)
        {
            HashSet <string> skipCol = null;

            if (specs.IsQuery)
            {
                // Parsing fills Columns; the parsed result stays on specs, so later calls reuse
                // it.
                if (specs.ParsedQuery == null)
                {
                    specs.ParseQuery(TelriTor.Common.Parser.Query.ParserType.AzureTableStorageSQL);
                }

                if (specs.Columns == null  || specs.Columns.Count == 0 || specs.Columns[0] == "*")
                    return null;

                skipCol = new HashSet<string>();
                if (!specs.Columns.Contains("RowKey")) skipCol.Add("RowKey");
                if (!specs.Columns.Contains("PartitionKey")) skipCol.Add("PartitionKey");
                if (!specs.Columns.Contains("Timestamp")) skipCol.Add("Timestamp");
            }
            return skipCol;

        }

        void GenericTableContext_ReadingEntity(object sender, ReadingWritingEntityEventArgs e)
        {
        }

        /// <summary>
        /// Converts text to the CLR type named by an Edm type, for example Edm.Int32 with "42"
        /// gives the int 42. The null flag wins over any value, an empty type returns the string
        /// unchanged, and an unknown type throws NotSupportedException. Numeric cases use
        /// Convert.ChangeType with the current culture and throw on text that does not parse.
        /// </summary>
        private static object GetTypedEdmValue(string type, string value, bool isnull)
        {
            if (isnull)
                return null;

            if (string.IsNullOrEmpty(type))
                return value;

            switch (type)
            {
                case "Edm.String":
                    return value;
                case "Edm.Byte":
                    return Convert.ChangeType(value, typeof(byte));
                case "Edm.SByte":
                    return Convert.ChangeType(value, typeof(sbyte));
                case "Edm.Int16":
                    return Convert.ChangeType(value, typeof(Int16));
                case "Edm.Int32":
                    return Convert.ChangeType(value, typeof(Int32));
                case "Edm.Int64":
                    return Convert.ChangeType(value, typeof(Int64));
                case "Edm.Double":
                    return Convert.ChangeType(value, typeof(Double));
                case "Edm.Single":
                    return Convert.ChangeType(value, typeof(Single));
                case "Edm.Boolean":
                    return Convert.ChangeType(value, typeof(Boolean));
                case "Edm.Decimal":
                    return Convert.ChangeType(value, typeof(Decimal));
                case "Edm.DateTime":
                    // RoundtripKind keeps the zone marker of the text, so a value ending in Z
                    // comes back with Kind Utc.
                    return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind);
                case "Edm.Binary":
                    return CryptUtil.ByteArrayFromBase64String(value);                    
                case "Edm.Guid":
                    return new Guid(value);
                default:
                    throw new NotSupportedException("Not supported type " + type);
            }

        }

        /// <summary>
        /// Static, so shared by every context: maps a CLR type to the Edm name MapType writes.
        /// Types not listed, such as float or short, get no type attribute.
        /// </summary>
        static readonly Dictionary<Type, string> typesMapping = new Dictionary<Type, string>();
        private void InitTypeMap()
        {
            if (typesMapping.Count > 0) return; 

            typesMapping.Add(typeof(int), "Edm.Int32");
            typesMapping.Add(typeof(double), "Edm.Double");
            typesMapping.Add(typeof(decimal), "Edm.Decimal");
            typesMapping.Add(typeof(byte[]), "Edm.Binary");
            typesMapping.Add(typeof(Guid), "Edm.Guid");
            typesMapping.Add(typeof(DateTime), "Edm.DateTime");
            typesMapping.Add(typeof(bool), "Edm.Boolean");
            typesMapping.Add(typeof(long), "Edm.Int64");
            typesMapping.Add(typeof(string), "Edm.String");

              
        }

        /// <summary>
        /// Adds a type attribute in namespace m only for mapped types; an unmapped property is left
        /// with none.
        /// </summary>
        private void MapType(System.Xml.Linq.XNamespace m, Type propertyType, System.Xml.Linq.XElement property)
        {
            if (typesMapping.ContainsKey(propertyType))
                property.Add(new XAttribute(m + "type", typesMapping[propertyType]));
        }

        /// <summary>
        /// Builds a fresh context over the same connection and helper, so the clone shares the
        /// helper's client and the static type map.
        /// </summary>
        public object Clone()
        {
            
            AzureTableContext tableContext = new AzureTableContext(this._connection,this._helper);
            return tableContext;
        }

        /// <summary>
        /// Builds the table query and also stores it and the table reference on specs.LinqQuery and
        /// specs.TableObject, which the helper's read loop reads back; it must run on the specs
        /// before that loop.
        /// </summary>
        public TableQuery<AzureTableEntity> CreateQuery(QuerySpecs specs)
        {
            if (specs.IsQuery)
            {
                if (specs.ParsedQuery == null)
                {
                    specs.ParseQuery(TelriTor.Common.Parser.Query.ParserType.AzureTableStorageSQL);
                }
            }
            // A batch size of zero or less means no Take, so each segment is as large as the
            // service returns.
            var adjustedBatchSize = specs.GetAdjustedBatchSize();
            CloudTable tableReference = _client.GetTableReference(specs.TableName);

            TableQuery<AzureTableEntity> query=new TableQuery<AzureTableEntity>().Where(specs.Filter).Select(specs.Columns).Take(adjustedBatchSize<=0 ? (int?)null : adjustedBatchSize);
            specs.LinqQuery = query;
            specs.TableObject = tableReference;

            return query;
        }


        /// <summary>
        /// Empties a table by deleting and recreating it; when a one-row read finds nothing,
        /// neither call is made.
        /// </summary>
        public void TruncateTable(string tableName)
        {
            var exits = this.GetFirstRow(tableName) != null;

            if (exits == false) return;

            var tableRef = _client.GetTableReference(tableName);

            // Azure keeps a deleted table's name unavailable for a while and a create in that
            // window fails with a conflict, which the recreate below has to cope with.
            tableRef.Delete();
            //Wait
            tableRef.SafeCreateIfNotExists();
        }
    }
}
