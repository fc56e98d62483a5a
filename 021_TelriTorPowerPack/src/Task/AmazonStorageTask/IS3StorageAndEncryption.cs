using TelriTor.AWS.Storage;
using TelriTor.Common;

namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    /// <summary>
    /// The S3 object settings (storage class, permission, grants) and encryption settings of a
    /// task, as its editor page reads and writes them.
    /// </summary>
    public interface IS3StorageAndEncryption
    {
        AmazonStorageEncryptionMode EncryptionMode { get; set; }
        AmazonStorageClass StorageClass { get; set; }
        AmazonStoragePermission Permission { get; set; }
        string Grants { get; set; }
        ValueAccessMode EncryptionKeyAccessMode { get; set; }
        string EncryptionKey { get; set; }
        string EncryptionKeyVariable { get; set; }
        string EncryptionKeyFileConnection { get; set; }

        /// <summary>
        /// The EncryptionKey setting as stored, not the key its access mode resolves to.
        /// </summary>
        string GetEncryptionKeyProperty();
    }
}
