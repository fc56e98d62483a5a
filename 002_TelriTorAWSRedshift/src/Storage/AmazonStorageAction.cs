// Actions of the Amazon S3 Storage task, written from the task that runs them (PowerPack
// AmazonStorageTask); AmazonStorageHelper.ParseStorageAction tells which settings each uses.
namespace TelriTor.AWS.Storage
{
    /// <summary>
    /// Actions numbered above 1000 write their result into the task's result variable
    /// (CloudStorageHelper.ActionRequiresResultVariable).
    /// </summary>
    public enum AmazonStorageAction
    {
        S3_Download = 0,
        S3_Upload,
        S3_SyncToRemote,
        S3_SyncToRemote_DeleteIfMissingAtSource,
        S3_SyncToRemote_UseCheckSum,
        S3_SyncToRemote_DeleteIfMissingAtSource_UseCheckSum,
        S3_SyncToLocal,
        S3_SyncToLocal_DeleteIfMissingAtSource,
        S3_SyncToLocal_UseCheckSum,
        S3_SyncToLocal_DeleteIfMissingAtSource_UseCheckSum,
        S3_Delete,
        S3_Copy,
        S3_Move,
        S3_Rename,
        S3_CreateBucket,
        S3_CreateBucketIfNotExists,
        S3_DeleteBucket,
        S3_CreateFolder,
        S3_SetPermission,

        S3_Exists = 1001,
        S3_BucketExists,
        S3_FileSize,
        S3_GetMD5,
        S3_GetModifiedDate,
        S3_GetClassName,
        S3_GetTags,
        S3_GetPermission,
        S3_BlobCount,
        S3_FileCount,
        S3_FolderCount,
        S3_GetLatestBlobPath,
        S3_GetOldestBlobPath,
        S3_FilesList,
        S3_FilesListResults,
        S3_FilesAndFoldersList,
        S3_FoldersList
    }
}
