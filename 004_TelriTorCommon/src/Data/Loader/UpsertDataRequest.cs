/*
 * A SqlDataRequest that also carries a bulk-loader argument for an upsert.
 */
namespace TelriTor.Common.Data.Loader
{
    public class UpsertDataRequest:SqlDataRequest
    {
        public UpsertDataRequest()
        {
            
        }


        IBulkLoaderArg _upsertArg;

        public IBulkLoaderArg UpsertArg
        {
            get { return _upsertArg; }
            set { _upsertArg = value; }
        }

        
    }
}
