// Settings of the Azure Blob Storage task, written from the task that reads them (PowerPack
// AzureStorageTask): its storage actions, the public access it gives containers, and the names
// of the blob properties it reads.
using TelriTor.Common.Cloud;

namespace TelriTor.Azure.Storage
{
    /// <summary>
    /// Actions numbered above 1000 write their result into the task's result variable
    /// (CloudStorageHelper.ActionRequiresResultVariable). The V2, V3, V6 and V7 transfers sync
    /// the folder: V3 and V7 with its sub-folders, V6 and V7 deleting target files missing at the
    /// source.
    /// </summary>
    public enum AzureStorageAction
    {
        DownloadBlob = 0,
        UploadBlob,
        DownloadBlobV2,
        DownloadBlobV3,
        DownloadBlobV6,
        DownloadBlobV7,
        UploadBlobV2,
        UploadBlobV3,
        UploadBlobV6,
        UploadBlobV7,
        DeleteBlob,
        CopyBlob,
        CopyExtBlob,
        MoveBlob,
        RenameBlob,
        CreateBucket,
        CreateBucketWithPermission,
        DeleteBucket,
        SetFileMetaProperties,
        SetBucketPermission,
        CreateNewFile,

        GetBlobSize = 1001,
        GetBlobContent,
        GetBlobContentType,
        GetBlobContentMD5,
        GetBlobLastModTime,
        GetBlobCreationTime,
        GetBlobTier,
        GetBlobLease,
        GetBlobServiceProperties,
        GetBlobServiceStats,
        GetBlobAndContainerCount,
        GetBlobPath,
        GetBlobPathOldest,
        ListOfBlobFolders
    }

    /// <summary>
    /// Public access of a container; the names match BlobContainerPublicAccessType's (None is
    /// its Off).
    /// </summary>
    public enum AzureStoragePermission
    {
        None,
        Blob,
        Container
    }

    public static class AzureStorageMetaOptions
    {
        /// <summary>
        /// Property name of a blob's content read as text.
        /// </summary>
        public const string DefaultString = CloudStorageHelper.PROP_DATAASSTRING;
    }
}
