/*
 * SQL Server loader chosen by BulkLoaderConnection; all of its behavior comes from BulkLoaderBase.
 */
namespace TelriTor.Common.Data.Loader
{
    public class SqlBulkLoader : BulkLoaderBase
    {
        public SqlBulkLoader() : base(null) { }
        public SqlBulkLoader(IBulkLoaderArg arg) : base( arg) { }
    }
}
