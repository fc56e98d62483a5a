/*
 * Bulk-loader argument type that adds only a parameterless constructor to BulkLoaderArgBase.
 */
namespace TelriTor.Common.Data.Loader
{
    public class GenericBulkLoaderArg : BulkLoaderArgBase
    {
        public GenericBulkLoaderArg() : base(){

        }
    }
}
