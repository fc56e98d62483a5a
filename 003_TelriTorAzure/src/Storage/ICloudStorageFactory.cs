// Written from its implementer, AzureStorageFactory: what a cloud creates for the common code.
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;

namespace TelriTor.Common.Cloud
{
    public interface ICloudStorageFactory
    {
        string GetRoot();
        ICloudStorageHelper CreateStorageHelper();
        INoSQLHelper CreateTableStorageHelper();
        ICloudStorageConnection CreateStorageConnection(string serviceType);
    }
}
