/*
 * Loader that BulkLoaderConnection picks for engines other than SQL Server, PostgreSQL and
 * Redshift; all of its behavior comes from BulkLoaderBase.
 */
namespace TelriTor.Common.Data.Loader
{
    public class GenericSqlLoader : BulkLoaderBase
    {
        public GenericSqlLoader() : base(null) { }
        public GenericSqlLoader(IBulkLoaderArg arg) : base( arg){ }
    }
}
