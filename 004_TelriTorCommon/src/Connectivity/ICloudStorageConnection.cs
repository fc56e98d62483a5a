/*
 * Cloud storage connection that lists its tables and creates an ICloudStorageHelper for storage
 * operations.
 */
using TelriTor.Common.Cloud;

namespace TelriTor.Common.Connectivity
{
    public interface ICloudStorageConnection : ISupportTableList
    {
        ICloudStorageHelper CreateHelper();
    }
}
