using TelriTor.Common;

// Written from their callers (SqlDataCommon, QueueComponentBase, the PostgreSQL and Redshift
// components); no part holds them.
namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by destinations whose save returns one result per row (SqlDataComponentBase then
    /// maps each result back to its buffer row).
    /// </summary>
    public interface ISupportServerSideBatch
    {
    }

    /// <summary>
    /// Implemented by queue components that read or send message attributes.
    /// </summary>
    public interface ISupportQueueAttributes
    {
    }

    /// <summary>
    /// Names of the SQL components' common properties (the SqlDataConsts names).
    /// </summary>
    public static class ComponentProperties
    {
        public const string AccessMode = SqlDataConsts.PROP_ACCESSMODE;
        public const string BatchSize = SqlDataConsts.PROP_BATCHSIZE;
        public const string Operation = SqlDataConsts.PROP_OPERATION;
    }

    /// <summary>
    /// Common component constants: the OLE DB connection type name.
    /// </summary>
    public static class ComConsts
    {
        public const string CONN_NAME_OLEDB = "OLEDB";
    }

    /// <summary>
    /// Log levels of the destinations: above LogPerEachBatch each saved batch is logged.
    /// </summary>
    public static class LogLevelForDest
    {
        public const LogDetailLevel LogPerEachBatch = LogDetailLevel.Normal;
    }
}
