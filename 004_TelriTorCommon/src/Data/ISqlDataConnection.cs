/*
 * Combines connecting, connection strings, metadata queries, retained connections, reading,
 * writing and saving into one SQL connection contract. On top of these it adds column metadata,
 * DataTable loading, server-side request building, default queries, non-query execution and a
 * settable logger.
 */
using TelriTor.Common.Connectivity;
using System.Collections.Generic;
using System.Data;

namespace TelriTor.Common.Data
{

    public interface ISqlDataConnection : ISupportConnect, ISupportConnectionString, ISupportConnectionStringFile, ISupportMetadataQuery, ISupportRetainConnection
                                             , ISqlDataReader, ISqlDataWriter, ISqlDataSave
    {
        IColumnInfo        GetColumnInfo(string name, string dbType, int len, int prec, int scale);
        List<IColumnInfo>  GetMetaData(SqlDataRequest request);
        DataTable          GetDataTable(SqlDataRequest request);
        SqlDataRequest     GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause);

        ILogger Logger { get; set; }

        string GetDefaultQuery(string table);
        void ExecuteNonQuery(string sql);

    }
}
