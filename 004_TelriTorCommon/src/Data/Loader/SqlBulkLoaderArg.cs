/*
 * Settings for SQL Server bulk loads: copy flags, temp-table use, duplicate removal mode and
 * ordering, plus the IUpsertArg contract.
 */
using System.Data.SqlClient;

namespace TelriTor.Common.Data.Loader
{
    public class SqlBulkLoaderArg : BulkLoaderArgBase, IUpsertArg
    {
        public SqlBulkLoaderArg() : base() { }


        public bool KeepIdentity { get; set; }



        public bool CheckConstraints { get; set; }

        public bool TableLock { get; set; }

        public bool KeepNulls { get; set; }

        public bool FireTriggers { get; set; }

        public bool UseInternalTransaction { get; set; }


        public bool UseCustomTempTable { get; set; }

        public DuplicateRemovalMode DuplicateRemovalMode { get; set; }

        /// <summary>
        /// Public constants are compiled into calling code, so callers must be rebuilt after a
        /// value change.
        /// </summary>
        public const string DEFAULT_DUP_ORDERBY = "<Key>";
        public const string DEFAULT_DUP_ORDERBY_NOPROMPT = "/*NO-PROMPT*/";
        public string DuplicateOrderBy { get; set; }
    }
}
