using TelriTor.Common.Cloud;

namespace TelriTor.Common
{
    public static partial class FileHelper
    {
        /// <summary>
        /// Names of the file and bucket properties a storage task reads through
        /// ICloudStorageHelper.GetCloudFileProperty (the helper's PROP_ names where it has one).
        /// </summary>
        public static class GetFileProps
        {
            public const string Exists = CloudStorageHelper.PROP_FILE_EXISTS_FLAG;
            public const string BucketExists = CloudStorageHelper.PROP_BUCKET_EXISTS_FLAG;
            public const string MD5 = CloudStorageHelper.PROP_MD5;
            public const string Size = CloudStorageHelper.PROP_SIZE;
            public const string ModifiedDate = CloudStorageHelper.PROP_LASTMODIFIEDUTC;
            public const string StorageClassName = CloudStorageHelper.PROP_STORAGECLASS;
            public const string TagsDataTable = CloudStorageHelper.PROP_TAGS;
            public const string PermissionDataTable = "PERMISSIONS";
            public const string BlobCount = CloudStorageHelper.PROP_COUNT;
            public const string FileCount = "FILE-COUNT";
            public const string FolderCount = "FOLDER-COUNT";
        }
    }
}
