/*
 * Builds Azure storage objects for the ICloudStorageFactory interface: it parses a connection's
 * storage string into an account, returns a new helper or connection on each call, and refuses
 * requests for table storage.
 */
using System;
using Microsoft.WindowsAzure.Storage;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;

namespace TelriTor.Azure.Storage {
    public class AzureStorageFactory : ICloudStorageFactory {
        public CloudStorageAccount CreateClient(AzureStorageConnection conn) {
            // Parse throws on a malformed connection string instead of returning null.
            return CloudStorageAccount.Parse(conn.ConnectionStringForStorageEngine);
        }

        public string GetRoot() {
            return "blob://";
        }

        public ICloudStorageHelper CreateStorageHelper() {
            return new AzureStorageHelper();
        }

        public INoSQLHelper CreateTableStorageHelper() {
            // Callers must not ask this factory for a table helper.
            throw new NotSupportedException("Table storage is not supported.");
        }

        public ICloudStorageConnection CreateStorageConnection(string serviceType) {
            return new AzureStorageConnection();
        }
    }
}
