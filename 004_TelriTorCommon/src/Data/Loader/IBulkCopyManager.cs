using System;
using System.Data;

namespace TelriTor.Common.Data.Loader
{
    /// <summary>
    /// Bulk copy into one destination table (SqlBulkCopyManager or GenericBulkCopyManager).
    /// </summary>
    public interface IBulkCopyManager : IDisposable
    {
        ILogger Logger { get; set; }
        string DestinationTableName { get; set; }
        int BulkCopyTimeout { get; set; }
        int BatchSize { get; set; }
        int NotifyAfter { get; set; }

        /// <summary>
        /// The provider's own copier, or null when there is none.
        /// </summary>
        object GetInnerCopyManager();
        void WriteToServer(RecordReader reader);
        void WriteToServer(DataTable dt);
        void ColumnMappingsAdd(int ordinal, string externalColumnName);
        void Close();
    }

    /// <summary>
    /// Engine specific options handed to BulkCopyManagerFactory.CreateCopyManager.
    /// </summary>
    public interface IBulkCopyManagerOptions
    {
    }

    /// <summary>
    /// A bulk loader that can stage rows and upsert them into the destination.
    /// </summary>
    public interface IBulkUpsertLoader
    {
    }

    /// <summary>
    /// Bulk loader settings that carry upsert options.
    /// </summary>
    public interface IUpsertArg
    {
    }
}
