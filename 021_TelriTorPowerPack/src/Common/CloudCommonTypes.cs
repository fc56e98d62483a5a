/*
 * Shared enums and interfaces for component settings: access modes, scan depth, SQL statement and
 * result kinds, write operations, HTTPS protocol choices, logging levels, column mapping and
 * variable update modes. Enum members without explicit values number from zero in declaration
 * order, so code that stores them as integers depends on that order.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TelriTor.PowerPack.Common
{
    public enum DataAccessMode
    {
        Table, Query
    }

    public enum CloudFileAccessMode
    {
        Direct,Variable
    }

    public enum ScanOption
    {
        TopDirectoryOnly,AllDirectories
    }

    public enum SqlStatementSourceTypeGeneric
    {
        /// <summary>
        /// Direct reuses DirectValue's value 0, so the two names compare equal.
        /// </summary>
        DirectValue,Variable,
        // The name the Execute SQL editor page uses.
        Direct = DirectValue
    }

    public enum ExecuteSqlResultsetTypeGeneric
    {
        None,
        FullResultset,
        SingleValue,
        /// <summary>
        /// RawResult is fixed at 4, so 3 has no name. The aliases below reuse 0, 1 and 2, so
        /// NoResults equals None, Rowset equals FullResultset, and SingleRow equals SingleValue.
        /// </summary>
        RawResult = 4,
        // The names the Execute SQL editor page uses.
        NoResults = None,
        Rowset = FullResultset,
        SingleRow = SingleValue
    }

    public enum DestinationOperation
    {
        Insert, Reload, Update, UpdateOrInsert, Delete, Replace
    }

    /// <summary>
    /// Description attributes give display text through System.ComponentModel; the members number 0
    /// to 9 in order.
    /// </summary>
    public enum HttpsSecurityProtocolType
    {
        [Description("System Default")]
        Default,
        [Description("SSL v3.0")]
        Ssl3,
        [Description("SSL v3.0 or higher")]
        Ssl3Plus,
        [Description("TLS v1.0")]
        Tls,
        [Description("TLS v1.0 or higher")]
        TlsPlus,
        [Description("TLS v1.1")]
        Tls11,
        [Description("TLS v1.1 or higher")]
        Tls11Plus,
        [Description("TLS v1.2")]
        Tls12,
        [Description("TLS v1.2 or higher")]
        Tls12Plus,
        [Description("TLS v1.3")]
        Tls13
    }

    public interface ISupportMetaScanOptions
    {
        TelriTor.Common.Data.MetaDataScanMode GetDefaultScanMode();
    }

    public interface ISupportOptionalOutputs
    {
        bool DoNotCreateOutputs { get; set; }
        void CreateOptionalOutputsProps();
        void LoadOptionalOutputsProps();
        bool GetDefaultDoNotCreateOutputs();
        void ReinitMetaForOptionalOutputs();
        List<string> GetRequeiredOutputs();
    }

    public enum LoggingMode
    {
        Normal, Medium, Detailed, Debugging
    }

    public enum MappingMethod
    {
        None, MapByName, MapByOrdinal, Custom
    }

    public enum VariableSetMode
    {
        Set,
        Increment,
        IncrementByBuffer,
        IncrementByColumnValue,
        Append,
        AppendAndReplacePlaceholders,
        SetWithReplacePlaceholders
    }

}
