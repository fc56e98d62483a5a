/*
 * Declares the store-facing helper behind a NoSQL context. It wraps an ICloudStorageConnection and
 * offers queries, table listing, creation, existence checks and deletion, inserts (single, bulk
 * and single-threaded bulk), entity creation and record saving. NoSQLInsertHandler has the same
 * parameters as both bulk inserts, so either can be assigned to it. INoSQLTable gives the name of
 * each table that GetTableInfoList returns.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using TelriTor.Common.Data;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.NoSql
{
    public delegate void NoSQLInsertHandler(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions);
    public interface INoSQLHelper
    {
        ICloudStorageConnection Connection { get; }

        List<INoSQLEntity> QueryTable(QuerySpecs specs, INoSQLContext ctx);
        /// <summary>
        /// The continuation token is passed by ref, so the callee can return a new token for the
        /// caller to pass to the next call.
        /// </summary>
        List<INoSQLEntity> QueryTable(QuerySpecs specs, bool returnInBatch, ref object continuationTokenObj, INoSQLContext ctx);

        /// <summary>
        /// fetchFirst is false when the caller leaves it out.
        /// </summary>
        List<INoSQLTable> GetTableInfoList(bool fetchFirst = false);
        void CreateTableIfNotExist(string tableName, object options);
        void CreateTable(string tablename, object options);
        bool TableExists(string tablename);
        void DeleteTable(string tablename);

        void InsertRecord(object @record, string tablename, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions);
        void InsertRecordBulk(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions);
        void InsertRecordBulkSingleThread(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions);

        INoSQLContext CreateContext(ICloudStorageConnection conn);
        INoSQLEntity CreateEntity(string partKey, string rowKey);
        INoSQLEntity CreateEntityFromJson(string jsondata, QuerySpecs specs);
        void SaveRecords(QuerySpecs specs, List<TelriTor.Common.Data.Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions);
        void DeleteTableIfExists(string tableName, bool wait);
    }

    public interface INoSQLTable
    {
        string Name { get; set; }
    }
}
