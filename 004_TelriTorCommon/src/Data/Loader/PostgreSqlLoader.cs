/*
 * PostgreSQL and Redshift loaders share PostgreSqlLoaderBase, which adds only constructors to
 * BulkLoaderBase, so both engines load through the same inherited code.
 */
namespace TelriTor.Common.Data.Loader
{
    public class PostgreSqlLoader : PostgreSqlLoaderBase
    {
        /// <summary>
        /// The cast names the IBulkLoaderArg constructor and passes null to it.
        /// </summary>
        public PostgreSqlLoader() : base((IBulkLoaderArg)null) { }
        public PostgreSqlLoader(IBulkLoaderArg arg) : base(arg){ }
    }

    public class RedshiftLoader : PostgreSqlLoaderBase
    {
        public RedshiftLoader() : base((IBulkLoaderArg)null) { }
        public RedshiftLoader(IBulkLoaderArg arg) : base( arg) { }
    }

    public abstract class PostgreSqlLoaderBase : BulkLoaderBase
    {
        public PostgreSqlLoaderBase() : base(null) { }

        public PostgreSqlLoaderBase(IBulkLoaderArg arg) : base( arg) { }
    }


}
