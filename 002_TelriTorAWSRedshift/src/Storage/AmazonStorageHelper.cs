// S3 side of the cloud storage helper, written from its callers (the Redshift transfer stages,
// archives and lists its files through it). Requests go through the AWSSDK.S3 client of an
// AmazonStorageConnection.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Amazon.S3;
using Amazon.S3.Model;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.AWS.Storage
{
    public enum AmazonStorageEncryptionMode
    {
        Default,
        EncryptServerSide,
        /// <summary>
        /// The same as Default.
        /// </summary>
        NoEncryption = Default
    }

    /// <summary>
    /// Names match the S3StorageClass constants of the SDK.
    /// </summary>
    public enum AmazonStorageClass
    {
        Standard,
        ReducedRedundancy,
        StandardInfrequentAccess,
        OneZoneInfrequentAccess,
        IntelligentTiering,
        Glacier
    }

    /// <summary>
    /// Canned ACLs; names match the S3CannedACL constants of the SDK. NoACL sends none.
    /// </summary>
    public enum AmazonStoragePermission
    {
        NoACL,
        Private,
        PublicRead,
        PublicReadWrite,
        AuthenticatedRead,
        BucketOwnerRead,
        BucketOwnerFullControl
    }

    public partial class AmazonStorageHelper : CloudStorageHelper, ICloudStorageHelper
    {
        private S3CannedACL _defaultAcl = S3CannedACL.NoACL;
        private S3StorageClass _defaultStorageClass;
        private AmazonStorageEncryptionMode _defaultEncryptionMode;

        public AmazonStorageHelper() : base(CloudType.AWS)
        {
        }

        public CloudType CloudType => CloudTypeInternal;

        /// <summary>
        /// Permission, storage class and encryption given to every object this helper writes.
        /// </summary>
        public void SetDefaults(AmazonStoragePermission permission, string storageClass, AmazonStorageEncryptionMode encryptionMode, string encryptionKey)
        {
            _defaultAcl = (S3CannedACL)SdkConstant(typeof(S3CannedACL), permission.ToString());
            _defaultStorageClass = string.IsNullOrEmpty(storageClass) ? null : (S3StorageClass)SdkConstant(typeof(S3StorageClass), storageClass);
            _defaultEncryptionMode = encryptionMode;
            DefaultEncryptionKey = encryptionKey;
        }

        private static object SdkConstant(Type type, string name)
        {
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null) throw new ArgumentException("Unknown " + type.Name + ": " + name);
            return field.GetValue(null);
        }

        private static AmazonS3Client GetClient(ICloudStorageConnection conn)
        {
            var c = (AmazonStorageConnection)conn;
            if (c.Client == null) c.Connect();
            return c.Client;
        }

        /// <summary>
        /// Uploads to an S3-compatible server (ServiceUrl set) are sent unchunked, since not all
        /// such servers read aws-chunked bodies.
        /// </summary>
        private PutObjectRequest CreatePutRequest(ICloudStorageConnection conn, string bucket, string key)
        {
            var req = new PutObjectRequest { BucketName = bucket, Key = key };
            req.UseChunkEncoding = string.IsNullOrEmpty(((AmazonStorageConnection)conn).ServiceUrl);
            if (_defaultAcl != S3CannedACL.NoACL) req.CannedACL = _defaultAcl;
            if (_defaultStorageClass != null) req.StorageClass = _defaultStorageClass;
            if (_defaultEncryptionMode == AmazonStorageEncryptionMode.EncryptServerSide)
                req.ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256;
            return req;
        }

        /// <summary>
        /// Key of a file uploaded into the target: folder + prefix + file name, or the target key
        /// itself when the target is a file.
        /// </summary>
        private static string TargetKey(FileSpecs tgtSpecs, string localFile)
        {
            if (!tgtSpecs.IsFolder) return tgtSpecs.FullPathWithoutRoot();
            return tgtSpecs.FullPathWithoutRoot() + tgtSpecs.PrefixString + Path.GetFileName(localFile);
        }

        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            UploadLocalToCloudStorage(srcSpecs, tgtConn, tgtSpecs, deleteWhenDone ? new ArchiveSetting { Method = ArchiveMethod.Delete } : null);
        }

        /// <summary>
        /// Uploads the local file, or every file matching the pattern, then archives each uploaded
        /// file as archiveSetting says. The first failure is rethrown once all have run.
        /// </summary>
        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            var client = GetClient(tgtConn);
            var files = srcSpecs.CheckForPattern ? FileHelper.GetFileList(srcSpecs).ToList() : new List<string> { srcSpecs.OriginalPath };
            string bucket = tgtSpecs.RootFolder;

            var options = new ParallelOptions { MaxDegreeOfParallelism = GetMaxThreads(srcSpecs, false) };
            try
            {
                Parallel.ForEach(files, options, file =>
                {
                    ThrowIfCancelled(null);
                    string key = TargetKey(tgtSpecs, file);
                    long size = new FileInfo(file).Length;
                    DateTime start = DateTime.Now;
                    LogMsgUploadStart(file, bucket + "/" + key, size);

                    var req = CreatePutRequest(tgtConn, bucket, key);
                    req.FilePath = file;
                    client.PutObject(req);

                    LogMsgUploadEnd(file, bucket + "/" + key, size, DateTime.Now, start);
                    ArchiveLocalFile(file, archiveSetting);
                });
            }
            catch (AggregateException ex)
            {
                throw ex.InnerExceptions[0];
            }
        }

        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath)
        {
            CreateNewFile(conn1, tgtSpecs, contentOrPath, false, false, false);
        }

        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe)
        {
            CreateNewFile(conn1, tgtSpecs, contentOrPath, safe, false, false);
        }

        /// <summary>
        /// Writes contentOrPath as the object's content, or the local file it names when isfile
        /// is set. S3 cannot append to an object, so append is refused.
        /// </summary>
        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe, bool append, bool isfile)
        {
            if (append) throw new NotSupportedException("Amazon S3 cannot append to an existing file.");

            var client = GetClient(conn1);
            var req = CreatePutRequest(conn1, tgtSpecs.RootFolder, tgtSpecs.FullPathWithoutRoot());
            if (isfile)
                req.FilePath = contentOrPath;
            else
                req.ContentBody = contentOrPath ?? "";

            ExecuteAction(s => client.PutObject(req), new FileSpecs { ContinueOnError = safe });
        }

        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool filter = true)
        {
            return ListObjects(GetClient(conn1), specs);
        }

        [Obsolete("Use other overload with FileSpecs as parameter instead")]
        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, string path, bool recursive, bool filter = true, bool includeFolder = false, int maxitem = 0)
        {
            return GetBlobInfoList(conn1, new FileSpecs(path) { Recursive = recursive, MaxItems = maxitem }, filter);
        }

        /// <summary>
        /// Objects of the bucket that the specs name: the exact key, or with a pattern (or a folder)
        /// every key in the folder (and its subfolders when Recursive) whose name matches.
        /// </summary>
        private List<CloudObjectBase> ListObjects(AmazonS3Client client, FileSpecs specs)
        {
            string bucket = specs.RootFolder;
            bool many = specs.CheckForPattern || specs.IsFolder;
            string folder = many ? specs.FullPathWithoutRoot() : "";
            string prefix = specs.CheckForPattern ? specs.FullPathUntilPattern(true) : specs.FullPathWithoutRoot();
            var ret = new List<CloudObjectBase>();

            var req = new ListObjectsV2Request { BucketName = bucket, Prefix = prefix };
            ListObjectsV2Response resp;
            do
            {
                resp = client.ListObjectsV2(req);
                foreach (var o in resp.S3Objects)
                {
                    if (!many)
                    {
                        if (o.Key != prefix) continue;
                    }
                    else
                    {
                        string rest = o.Key.Substring(folder.Length);
                        if (rest.Length == 0 || (!specs.Recursive && rest.Contains("/"))) continue;
                        if (specs.CheckForPattern && !specs.Pattern.IsMatch(FileSpecs.GetLastPart(o.Key))) continue;
                    }

                    ret.Add(new CloudObjectBase(bucket, o.Key)
                    {
                        Size = o.Size,
                        LastModifiedDateUtc = new DateTimeOffset(o.LastModified.ToUniversalTime()),
                        Uri = new Uri("s3://" + bucket + "/" + o.Key),
                        InnerObject = o
                    });
                    if (specs.MaxItems > 0 && ret.Count >= specs.MaxItems) return ret;
                }
                req.ContinuationToken = resp.NextContinuationToken;
            } while (resp.IsTruncated);

            return ret;
        }

        /// <summary>
        /// Deletes the object, or every object matching the pattern. A named object that is
        /// missing is an error unless safeDelete is set.
        /// </summary>
        public void DeleteFiles(ICloudStorageConnection connCloud, FileSpecs srcSpecs, bool safeDelete)
        {
            var client = GetClient(connCloud);
            var list = ListObjects(client, srcSpecs);
            if (list.Count == 0 && !srcSpecs.CheckForPattern && !safeDelete)
                throw new Exception("File not found: " + srcSpecs.OriginalPath);

            foreach (var o in list)
            {
                client.DeleteObject(o.BucketName, o.Key);
                FireInfo("Deleted " + o.BucketName + "/" + o.Key, true);
            }
        }

        [Obsolete("Use DeleteFiles instead")]
        public void DeleteAll(ICloudStorageConnection connStorage, FileSpecs specs)
        {
            DeleteFiles(connStorage, specs, true);
        }

        /// <summary>
        /// Copies each matching object into the target (folder keeps the object's name), and with
        /// deleteSrcAfterCopy removes the source after its copy.
        /// </summary>
        public void CopyOrMove(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool deleteSrcAfterCopy, bool safeOp)
        {
            var srcClient = GetClient(srcAcct);
            var tgtClient = GetClient(tgtAcct);
            var list = ListObjects(srcClient, srcSpecs);
            if (list.Count == 0 && !safeOp)
                throw new Exception("File not found: " + srcSpecs.OriginalPath);

            foreach (var o in list)
            {
                string tgtKey = tgtSpecs.IsFolder ? tgtSpecs.FullPathWithoutRoot() + FileSpecs.GetLastPart(o.Key) : tgtSpecs.FullPathWithoutRoot();
                tgtClient.CopyObject(new CopyObjectRequest
                {
                    SourceBucket = o.BucketName, SourceKey = o.Key,
                    DestinationBucket = tgtSpecs.RootFolder, DestinationKey = tgtKey
                });
                if (deleteSrcAfterCopy)
                    srcClient.DeleteObject(o.BucketName, o.Key);
            }
        }

        #region Not used on S3 by the project's callers
        public string ExecuteCommand(ICloudStorageConnection conn, string command, bool safe) { throw NotUsed(); }
        public void DeleteFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool safeDelete) { throw NotUsed(); }
        public void CreateFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool ignoreifExist) { throw NotUsed(); }
        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1) { throw NotUsed(); }
        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool safe) { throw NotUsed(); }
        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1, FileSpecs specs) { throw NotUsed(); }
        public CloudObjectBase GetContainerInfo(ICloudStorageConnection conn1, FileSpecs specs) { throw NotUsed(); }
        public void SetFileProperties(ICloudStorageConnection conn1, FileSpecs specs, bool safe, bool resetMeta, bool resetTags) { throw NotUsed(); }
        public void CreateSnapshot(ICloudStorageConnection conn1, FileSpecs srcSpecs) { throw NotUsed(); }
        public void KillCopyOrMove(ICloudStorageConnection conn1, FileSpecs srcSpecs) { throw NotUsed(); }

        private static Exception NotUsed([System.Runtime.CompilerServices.CallerMemberName] string member = "")
        {
            return new NotSupportedException("AmazonStorageHelper." + member + " is not available yet.");
        }
        #endregion
    }
}
