/*
 * Holds bulk load settings: engine type, writer connection, ADO.NET connection, destination table,
 * a NotifyAfter count, and commands for before and after execution.
 */
using System.Data;

namespace TelriTor.Common.Data.Loader
{
    public interface IBulkLoaderArg
    {
        DbEngineType DbEngineType { get; set; }
        ISqlDataConnection WriterConnection { get; set; }
        IDbConnection Connection { get; set; }
        string DestinationTableName { get; set; }
        int NotifyAfter { get; set; }
        string PreExecuteCommand { get; set; }
        string PostExecuteCommand { get; set; }
    }
}
