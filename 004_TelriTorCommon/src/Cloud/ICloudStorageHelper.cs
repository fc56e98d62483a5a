using System;
using System.Collections.Generic;
using System.IO;

namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// Wrapper for .Net to communicate with cloud storages (AWS S3, Azure Storage, DropBox, FTP, SFTP).
    /// Supports buckets create/rename/delete, objects create/copy/move/rename/delete, download to local, upload to storage, list buckets and objects (as .Net objects, DataTable)
    /// find out information about object (as .Net object, DataTable).<br/>
    /// Some helper methods provides ability also to encrypt/decrypt files and archive (zip/unzip) files.
    /// </summary>
    public interface ICloudStorageHelper
    {
        /// <summary>
        /// Identifies which storage provider this helper serves, so callers can branch on it
        /// without testing the concrete type.
        /// </summary>
        CloudType CloudType { get; }
        /// <summary>
        /// Provides ability to execute custom command or get other information about storage. For instance it provides bucket location or version information.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">Instance of <see cref="FileSpecs"/></param>
        /// <param name="propName">Name of property (Bucket Version=bucketversion, Bucket Loc=bucketloc, Bucket Acl=bucketlist, Bucket policy=bucketpolicy, File metadata=metadata, File tags=tags, File acl=filelist )</param>
        /// <param name="safe">When this option is on, it will not raise exception on object not found, It will return Null in that case.</param>
        /// <returns></returns>
        object GetCloudFileProperty(Connectivity.ICloudStorageConnection conn, FileSpecs srcSpecs, string propName, bool safe);

        /// <summary>
        /// Unlike BucketList, ListBuckets gives all the buckets in the account irrespective of the bucket's creation location.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="command">Name of command (Bucket Version=bucketversion, Bucket Loc=bucketloc, Bucket Acl=bucketlist, Bucket policy=bucketpolicy, File metadata=metadata, File tags=tags, File acl=filelist )</param>
        /// <param name="safe">When this option is on, it will not raise exception on object not found, It will return 0 for count queries, and for property queries returned value will be null.</param>
        /// <returns></returns>
        string ExecuteCommand(Connectivity.ICloudStorageConnection conn, string command, bool safe);



        /// <summary>
        /// Create new bucket in specific location. If instance of storage connection has basePath (i.e. http://storage.example/path1/path2)
        /// then instead of '/' (root path) it use supplied path as base path. Sometimes storages doesn't support to create bucket
        /// this way and instead support container path like SFTP/FTP. In such cases it creates bucket path meaning it only works to check if folder exists and create if it doesn't.
        /// It doesn't have any option to create storage location.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">Instance of <see cref="FileSpecs"/></param>
        /// <param name="safeCreate">When this option is on, it will not raise exception on existing object.</param>
        /// <example>
        /// <code>
        /// helper.CreateBucket(connStorage, new FileSpecs("mynewbucket", CloudType.AmazonS3)); 
        /// 
        /// Or
        /// 
        /// helper.CreateBucket(connStorage, new FileSpecs("https://mynewbucket.s3.amazonaws.com/", CloudType.AmazonS3));
        /// </code>
        /// </example>
        ///  Link to technical documentation : https://docs.microsoft.com/en-us/azure/storage/blobs/storage-quickstart-blobs-dotnet
        void CreateBucket(Connectivity.ICloudStorageConnection conn, FileSpecs srcSpecs, bool safeCreate);


        /// <summary>
        /// Delete the storage bucket. Method will throw exception when internal container folder structure is not empty.
        /// </summary>
        /// <param name="srcAcct">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">Instance of <see cref="FileSpecs"/> to delete the bucket.</param>
        /// <param name="safeDelete">When this option is on, it will not raise exception bucket not found.</param>
        /// <example>
        /// <code>
        /// helper.DeleteBucket(connStorage, new FileSpecs("https://myfoldersstr.blob.core.windows.net/containerforuploadcmd:Hellow", CloudType.AzureBlob));
        /// 
        /// Or
        /// 
        /// helper.DeleteBucket(connStorage, new FileSpecs("containerforuploadcmd:Hellow", CloudType.AzureBlob));
        /// </code>
        /// </example>
        void DeleteBucket(Connectivity.ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safeDelete);


        /// <summary>
        /// This method renames the file or folder in storage bucket or container.
        /// Target path should not be container. When source and target storage provider is same, it first tries to utilize storage built-it method to rename.
        /// If it fails, it tries soft method which is part of TelriTor Class library.
        /// </summary>
        /// <param name="srcAcct">Instance of existing source connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">Instance of <see cref="FileSpecs"/>. This specs contains source folder or file path.</param>
        /// <param name="tgtAcct">Instance of existing target connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">Instance of <see cref="FileSpecs"/>. This specs contains target folder or file path.</param>
        /// <param name="safeRename">When this option is on, it will not raise exception bucket not found.</param>
        /// <example>
        /// Example to rename folder.
        /// <code>
        /// helper.RenameBlob(srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder1/"), srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/"));
        /// </code>
        /// 
        /// Example to rename file.
        /// <code>
        /// helper.RenameBlob(srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder1/file1.txt"), srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/file2.txt"));
        /// </code>
        /// 
        /// Example to rename file in current folder.
        /// <code>
        /// helper.RenameBlob(srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/file1.txt"), srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/file2.txt"));
        /// </code>
        /// </example>
        void RenameBlob(Connectivity.ICloudStorageConnection srcAcct, FileSpecs srcSpecs, Connectivity.ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool safeRename);

        /// <summary>
        /// Copy blob objects from local or storage bucket to local or storage bucket target.
        /// Target path should not be container. When source and target storage provider is same, it first tries to utilize storage built-it method to copy, which is faster.
        /// If it fails, it tries soft method which is part of TelriTor Class library. If you specify delete source flag, then it will initially try to rename the object if source and target storage provider is same.
        /// </summary>
        /// <param name="srcAcct">Instance of existing source connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">Instance of <see cref="FileSpecs"/>. This specs contains source folder or file path.</param>
        /// <param name="tgtAcct">Instance of existing target connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">Instance of <see cref="FileSpecs"/>. This specs contains target folder or file path.</param>
        /// <param name="deleteSrcAfterCopy">Set true to delete the source object. If source and target storage provider is same, it will internally call rename function which moves the object in cloud.</param>
        /// <param name="safeOp">When this option is on, it will not raise exception bucket not found.</param>
        /// <example>
        /// Example to copy folder.
        /// <code>
        /// helper.CopyOrMove(srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder1/"), srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/"));
        /// </code>
        /// 
        /// Example to copy file.
        /// <code>
        /// helper.CopyOrMove(srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder1/file1.txt"), srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/file2.txt"));
        /// </code>
        /// 
        /// Example to rename file.
        /// <code>
        /// helper.CopyOrMove(srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder1/file1.txt"), srcConn1, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folder2/file2.txt"), true);
        /// </code>
        /// </example>
        void CopyOrMove(Connectivity.ICloudStorageConnection srcAcct, FileSpecs srcSpecs, Connectivity.ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool deleteSrcAfterCopy, bool safeOp);


        /// <summary>
        /// Checks the existence of Storage Bucket. It doesnt check folder existence. Check more by overloaded method which uses FileSpecs to perform exist check.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="pathOrPattern">Path to check the existence</param>
        bool Exists(Connectivity.ICloudStorageConnection conn, string pathOrPattern);


        /// <summary>
        /// Checks the existence of Storage Bucket / directory or file objects. You can supply path including wildcards.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="fileSpecs">FilSpecs used to perform exist check.</param>
        /// <example>
        /// To check whether folder exists.
        /// <code>
        /// helper.Exists(connStorage, "https://myfoldersstr.blob.core.windows.net/container/folderpath/");
        /// </code>
        /// 
        /// To check whether file exists.
        /// <code>
        /// helper.Exists(connStorage, "https://myfoldersstr.blob.core.windows.net/container/folderpath/file.txt");
        /// </code>
        /// 
        /// To check whether file exists.
        /// <code>
        /// helper.Exists(connStorage, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folderpath/file.txt"));
        /// </code>
        /// 
        /// To check whether file contains txt extention.
        /// <code>
        /// helper.Exists(connStorage, new FileSpecs("https://myfoldersstr.blob.core.windows.net/container/folderpath/*.txt"));
        /// </code>
        /// </example>
        bool Exists(Connectivity.ICloudStorageConnection conn, FileSpecs fileSpecs);

        /// <summary>
        /// Downloads the file or folder from one cloud to local storage.
        /// </summary>
        /// <param name="srcConn">Instance of existing source connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">FileSpecs used for source. A file path or folder path.</param>
        /// <param name="tgtSpecs">FileSpecs used for target. A file path or folder path.</param>
        /// <param name="deleteWhenDone">When true, it will delete the source objects after copy is done.</param>
        /// <example>
        /// <code>
        /// Example (Copy single file) : helper.DownloadCloudStorageToLocal(conn,new FileSpecs(EnumCloudType.AmazonS3,"s3://bucket/path1/", EnumCloudType.Local,"c:\MyFolder"),null)
        /// Example (Copy multiple files) : helper.DownloadCloudStorageToLocal(conn,new FileSpecs(EnumCloudType.AmazonS3,"s3://bucket/path1/*.txt", EnumCloudType.Local,"c:\MyFolder"),null)
        /// </code>
        /// </example>
        void DownloadCloudStorageToLocal(TelriTor.Common.Connectivity.ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, bool deleteWhenDone);

        /// <summary>
        /// Downloads the file or folder from one cloud to local storage with archive support (i.e. .Zip)
        /// </summary>
        /// <param name="srcConn">Instance of existing source connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">FileSpecs used for source. A file path or folder path.</param>
        /// <param name="tgtSpecs">FileSpecs used for target. A file path or folder path.</param>
        /// <param name="archiveSetting">Archive setting with options (i.e. ZIP supported). You can check multiple files if same password are used in decryption and if all files are in root path.</param>
        /// <example>
        /// <code>
        /// ArchiveSetting archSetting = new ArchiveSetting();
        /// archSetting.IsArchiveSource = true;
        /// archSetting.ArchiveType = ArchiveType.Zip;
        /// archSetting.CompressionLevel = ZipCompressionLevel.Normal;     // (i.e. Optimal, Fastest, NoCompression)
        /// archSetting.WorkingPath = @"c:\Temp\Zip";        // This folder is used to unzip a file and use it as source
        /// helper.DownloadCloudStorageToLocal(conn, new FileSpecs(@"c:\Temp\Zip\TextFiles.zip"), new FileSpecs(CloudType.Local, @"c:\Temp\Zip\TgtUnZipped"), archSetting);
        /// </code>
        /// </example>
        void DownloadCloudStorageToLocal(TelriTor.Common.Connectivity.ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, ArchiveSetting archiveSetting);


        /// <summary>
        /// Uploads the file or folder from one local storage to another cloud storage.
        /// </summary>
        /// <param name="srcSpecs">FileSpecs used for source. A file path or folder path.</param>
        /// <param name="tgtConn">Instance of existing target connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">FileSpecs used for target. A file path or folder path.</param>
        /// <param name="deleteWhenDone">When true, it will delete the source objects after copy is done.</param>
        void UploadLocalToCloudStorage(FileSpecs srcSpecs, Connectivity.ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, bool deleteWhenDone);


        /// <summary>
        /// Uploads the file or folder from one local storage to another cloud storage with archive support (i.e. .Zip)
        /// </summary>
        /// <param name="srcSpecs">FileSpecs used for source. A file path or folder path.</param>
        /// <param name="tgtConn">Instance of existing target connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">FileSpecs used for target. A file path or folder path.</param>
        /// <param name="archiveSetting">Archive setting with options (i.e. ZIP supported). You can check multiple files if same password are used in decryption and if all files are in root path.</param>
        void UploadLocalToCloudStorage(FileSpecs srcSpecs, Connectivity.ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, ArchiveSetting archiveSetting);

        /// <summary>
        /// Delete file or folder objects.
        /// </summary>
        /// <param name="connCloud">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">FileSpecs used to delete. A file path or folder path.</param>
        /// <param name="safeDelete">When this option is on, it will not raise exception on object not found.</param>
        /// <remarks> Qualified Path : bucket:myfile.txt</remarks>
        /// <remarks> Folder Path Example : bucket:/mypath1/</remarks>
        /// <remarks> Wildcar File Example : bucket:/mypath1/*.txt</remarks>
        /// <remarks> Wildcar File Example : bucket:/mypath1/2020/*.txt</remarks>
        void DeleteFiles(Connectivity.ICloudStorageConnection connCloud, FileSpecs srcSpecs, bool safeDelete);




        /// <summary>
        /// Delete empty folder. It will throw exception on folder not empty unless SafeDelete parameter is set to true
        /// </summary>
        /// <param name="connCloud">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcFileSpecs">FileSpecs used to delete. A folder path must end with path separator.</param>
        /// <param name="safeDelete">When this option is on, it will not raise exception when folder is not empty.</param>
        void DeleteFolder(Connectivity.ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool safeDelete);

        /// <summary>
        /// Create new empty folder.
        /// </summary>
        /// <param name="connCloud">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcFileSpecs">FileSpecs used to create. A folder path must end with path separator. Example : bucket:myfolder/</param>
        /// <param name="ignoreifExist">When this option is on, it will not raise exception on existing folder.</param>
        /// https://storage.googleapis.com/storage/v1/b/bucket-name/o?alt=media&name=folder/content.txt for download stream
        void CreateFolder(Connectivity.ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool ignoreifExist);



        /// <summary>
        /// Delete all files in path. such as S3:path1/path2/    => It deletes all files inside path2
        /// </summary>
        [Obsolete("Use DeleteFiles instead")]
        void DeleteAll(Connectivity.ICloudStorageConnection connStorage, FileSpecs specs);



        /// <summary>
        /// Overload without a safe flag; unlike the overload below, it gives callers no way to
        /// request null on a missing object.
        /// </summary>
        CloudObjectBase GetBlobInfo(Connectivity.ICloudStorageConnection conn, FileSpecs specs);


        /// <summary>
        /// Get information about one blob object in list. It also supports class based model where you can use Raw() in EACH row block to return data in that model.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of folder or file.</param>
        /// <param name="safe">When this option is on, it will not raise exception on object not found, It will return Null. </param>
        CloudObjectBase GetBlobInfo(Connectivity.ICloudStorageConnection conn, FileSpecs specs, bool safe);

        /// <summary>
        /// Returns information about object (files or folders) as .Net objects
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of folder or file.</param>
        /// <param name="filter">When this option is on, it will filter result by not returning folders.</param>
        /// <returns><see cref="CloudObjectBase" />"/> Object list object</returns>
        /// <example>
        /// Example for file properties.
        /// <code>
        /// helper.GetBlobInfoList(connStorage, new FileSpecs("https://myfoldersstr.blob.core.windows.net/myfolder/"), true, false, false, 0)[0] as BlobObject;
        /// </code>
        /// 
        /// Loop through folder.
        /// <code>
        /// foreach (var e in helper.GetBlobInfoList(connStorage, new FileSpecs("https://myfoldersstr.blob.core.windows.net/myfolder/")))
        ///	{ 
        /// }
        /// </code>
        /// 
        /// </example>
        IEnumerable<CloudObjectBase> GetBlobInfoList(Connectivity.ICloudStorageConnection conn1, FileSpecs specs, bool filter = true);

        /// <summary>
        /// Returns information about object (files or folders) as .Net objects
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="path">Path of files or folders.</param>
        /// <param name="recursive">Include folder recursively.</param>
        /// <param name="filter">When this option is on, it will filter result by not returning folders.</param>
        /// <param name="includeFolder">If true, it will recursively list folders.</param>
        /// <param name="maxitem">The maximum number of results to return. Default is 0 for all records.</param>
        /// <returns><see cref="CloudObjectBase" />"/> Object list object</returns>
        /// ///
        /// <example>
        /// Example for file properties.
        /// <code>
        /// helper.GetBlobInfoList(connStorage, "https://myfoldersstr.blob.core.windows.net/myfolder/", true, false, false, 0)[0] as BlobObject;
        /// </code>
        /// 
        /// Loop through folder.
        /// <code>
        /// foreach (var e in helper.GetBlobInfoList(connStorage, "https://myfoldersstr.blob.core.windows.net/myfolder/", true, false, false, 0))
        ///	{ 
        /// }
        /// </code>
        /// 
        /// </example>
        [Obsolete("Use other overload with FileSpecs as parameter instead")]
        IEnumerable<CloudObjectBase> GetBlobInfoList(Connectivity.ICloudStorageConnection conn1, string path, bool recursive, bool filter = true, bool includeFolder = false, int maxitem = 0);

        /// <summary>
        /// Return bucket objects as .Net objects. Method usage depends on underlining cloud storage provider. You can specify prefix to get wider result. It is easier to
        /// create connection using ConnectionManager.CreateConnectionObject.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <returns><see cref="CloudObjectBase" />"/> Object list object</returns>
        IEnumerable<CloudObjectBase> GetContainerInfoList(Connectivity.ICloudStorageConnection conn1);

        /// <summary>
        /// Return bucket objects as .Net objects. Method usage depends on underlining cloud storage provider. You can specify prefix to get wider result. It is easier to
        /// create connection using ConnectionManager.CreateConnectionObject.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>.</param>
        /// <param name="safe">When this option is on, it will not raise exception on object not found, It will return Null.</param>
        /// <returns><see cref="CloudObjectBase" />"/> Object list object</returns>
        IEnumerable<CloudObjectBase> GetContainerInfoList(Connectivity.ICloudStorageConnection conn1, FileSpecs specs, bool safe);


        /// <summary>
        /// Return bucket objects as .Net objects. Method usage depends on underlining cloud storage provider. You can specify prefix to get wider result. It is easier to
        /// create connection using ConnectionManager.CreateConnectionObject.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>.</param>
        /// <returns><see cref="CloudObjectBase" />"/> Object list object</returns>
        IEnumerable<CloudObjectBase> GetContainerInfoList(Connectivity.ICloudStorageConnection conn1, FileSpecs specs);


        /// <summary>
        /// Return single bucket object as .Net object. Method usage depends on underlining cloud storage provider. It is easier to
        /// create connection using ConnectionManager.CreateConnectionObject.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>.</param>
        /// <returns><see cref="CloudObjectBase" />"/> Object list object</returns>
        CloudObjectBase GetContainerInfo(Connectivity.ICloudStorageConnection conn1, FileSpecs specs);


        /// <summary>
        /// Returns information about object as DataTable. Method usage depends on underlining cloud storage provider.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of folder or file.</param>
        /// <param name="filterByName">When this option is on, it will not apply TableName ExtendedProperty for item name. Not normally enabled (Useful for EASY Scripted Task)</param>
        /// <param name="maxitem">The maximum number of results to return. Default is 0 for all records.</param>
        /// <returns>System.Data.DataTable</returns>
        /// <example>
        /// <code>
        /// Example (Get list of buckets from Amazon S3) : helper.GetBlobListAsDataTable(connS3,new FileSpecs(EnumCloudType.AmazonS3,"s3://BucketName", false)).ToCsv()
        /// <code>
        /// </code>
        /// Example (Get list of blobs from Azure Storage) : helper.GetBlobListAsDataTable(connAzureBlob,new FileSpecs(EnumCloudType.AzureBlob,"https://StorageName.blob.core.windows.net/container/", false)).ToCsv()
        /// </code>
        /// </example>
        System.Data.DataTable GetBlobListAsDataTable(Connectivity.ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0);

        /// <summary>
        /// Return bucket objects as System.Data.DataTable. Method usage depends on underlining cloud storage provider.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>.</param>
        /// <param name="filterByName">When this option is on, it will not apply TableName ExtendedProperty for item name.</param>
        /// <param name="maxitem">The maximum number of results to return. Default is 0 for all records.</param>
        /// <returns>System.Data.DataTable</returns>
        System.Data.DataTable GetFolderListAsDataTable(Connectivity.ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0);

        /// <summary>
        /// Allows to update or reset Metadata or Tag on object (file or folder) in cloud storage. You can use special symbol to reset metadata or tag.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="specs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of folder or file.</param>
        /// <param name="safe">When this option is on, it will not raise exception on object not found, It will return Null.</param>
        /// <param name="resetMeta">Reset the file metadata.</param>
        /// <param name="resetTags">Reset the file tags.</param>
        /// <example>
        /// Examples to reset Tags or Metadata. Multiple tags can be separated by comma (,).
        /// <code>
        /// helper.SetFileProperties(helper.GetConnection(),new FileSpecs("https://mysstrg.blob.core.windows.net/myfolder2/MyText_XYZ.txt",CloudType.AzureBlob) { MetadataContentType = "", Metadata = "RESET",Tags="RESET"}, false, false, false);
        ///	helper.SetFileProperties(helper.GetConnection(),new FileSpecs("https://mysstrg.blob.core.windows.net/myfolder2/MyText_XYZ.txt",CloudType.AzureBlob) { MetadataContentType = "", Metadata = "K1=abc,K2=XYC",Tags="t1=abc,t2=xyz,t3=123"}, false, false, false);
        /// </code>
        /// </example>
        void SetFileProperties(Connectivity.ICloudStorageConnection conn1, FileSpecs specs, bool safe, bool resetMeta, bool resetTags);


        /// <summary>
        /// Create a new file in cloud storage with contents. This method automatically creates storage bucket or container if it doesn't exists already.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of target folder or file.</param>
        /// <param name="contentOrPath">Content of the new file.</param>
        /// <param name="safe">When this option is on, it will not raise exception on existing object.</param>
        void CreateNewFile(Connectivity.ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe);


        /// <summary>
        /// Create a new file in cloud storage with either with contents or file upload. You can append last line to existing file with automatically setting
        /// new line separator. This method automatically creates storage bucket or container if it doesn't exists already.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of target folder or file.</param>
        /// <param name="contentOrPath">Depending on 'isfile' option, it will be file path (if arg 'isfile' is true), and content (if arg 'isfile' is true).</param>
        /// <param name="safe">When this option is on, it will not raise exception on existing object.</param>
        /// <param name="append">Determine whether to create new file or append to existing file. It is useful to track log file.</param>
        /// <param name="isfile">Determine whether 'contentOrPath' argument should be treated as file or content. Set true for file, false for content.</param>
        /// <example>
        /// Example :
        /// <code>
        /// helper.CreateNewFile(connection,new FileSpecs(EnumCloudType.AzureBlob,"https://conn1.blob.core.windows.net/container/mynewdemofile.txt"),"Hello");
        /// helper.CreateNewFile(connection,new FileSpecs(EnumCloudType.AzureBlob,"https://conn1.blob.core.windows.net/container/mynewdemofile.append.txt"),"Hello3 Append on my new Blob", false, true, false);
        /// </code>
        /// </example>
        void CreateNewFile(Connectivity.ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe, bool append, bool isfile);


        /// <summary>
        /// Check whether bucket exists by giving bucket name. It is easier to
        /// create connection using ConnectionManager.CreateConnectionObject.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="bucketName">Bucket name to check for</param>
        /// <returns>Boolean indicating true for exists, false otherwise</returns>
        bool BucketExists(Connectivity.ICloudStorageConnection conn, string bucketName);

        /// <summary>
        /// Create a new file in cloud storage with either with contents or file upload. You can append last line to existing file with automatically setting
        /// new line separator. This method automatically creates storage bucket or container if it doesn't exists already.
        /// </summary>
        /// <param name="conn1">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="tgtSpecs">Instance of <see cref="FileSpecs"/>. This specs contains metadata of target folder or file.</param>
        /// <param name="contentOrPath">Depending on 'isfile' option, it will be file path (if arg 'isfile' is true), and content (if arg 'isfile' is true).</param>
        void CreateNewFile(Connectivity.ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath);



        /// <summary>
        /// Applies either a canned ACL name or an explicit list of grants to the object;
        /// objectType, safe and reset are passed straight through to the provider.
        /// </summary>
        void SetPermission(Connectivity.ICloudStorageConnection conn, FileSpecs srcSpecs, string cannedAcl, List<string> grants, string objectType, bool safe, bool reset);
        /// <summary>
        /// Takes a point-in-time snapshot of the object named by srcSpecs.
        /// </summary>
        void CreateSnapshot(Connectivity.ICloudStorageConnection conn1, FileSpecs srcSpecs);

        /// <summary>
        /// Stops a copy or move that is still running for srcSpecs.
        /// </summary>
        void KillCopyOrMove(Connectivity.ICloudStorageConnection conn1, FileSpecs srcSpecs);

        /// <summary>
        /// Get the readable stream from cloud storage.
        /// </summary>
        /// <param name="srcAcct">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="srcSpecs">Instance of <see cref="FileSpecs"/></param>
        /// <param name="safe">When this option is on, it will not raise exception on object not found, It will return Null.</param>
        Stream GetReadStream(Connectivity.ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safe);

        /// <summary>
        /// Get the writeable stream to write to cloud storage.
        /// </summary>
        /// <param name="conn">Instance of existing connection. It is easier to create connection using <see cref="TelriTor.Common.Connectivity.ConnectionManager.CreateConnectionObject"/>.</param>
        /// <param name="fileSpecs">Instance of <see cref="FileSpecs"/></param>
        Stream GetWriteStream(Connectivity.ICloudStorageConnection conn, FileSpecs fileSpecs);
    }
}
