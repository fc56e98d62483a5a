// What the Amazon S3 Storage task (PowerPack AmazonStorageTask) asks of the helper besides
// uploads, copies and deletes, written from the task and TransferTaskBase: which settings an
// action uses, downloads, buckets, rename, lists, object properties and permissions. Requests go
// through the AWSSDK.S3 client of the AmazonStorageConnection.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Amazon.S3;
using Amazon.S3.Model;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.AWS.Storage
{
    public partial class AmazonStorageHelper
    {
        /// <summary>
        /// What an action reads and writes. The source is a local path for uploads (S3_Upload and
        /// S3_SyncToLocal*) and the content for S3_CreateFolder; the target is a local path for
        /// downloads (S3_Download, S3_SyncToRemote*); transfers, copies, moves and S3_CreateFolder
        /// have a target (isKeyAction).
        /// </summary>
        public static void ParseStorageAction(AmazonStorageAction action, out bool isSourceAction, out bool isTargetAction, out bool isKeyAction,
            out bool isSourceFolder, out bool isTargetFolder, out bool isPermDeleteAction, out bool isCopyMove, out bool isCreateBucket,
            out bool isChildItemsResultsAction)
        {
            string name = action.ToString();
            bool upload = action == AmazonStorageAction.S3_Upload || name.StartsWith("S3_SyncToLocal");
            bool download = action == AmazonStorageAction.S3_Download || name.StartsWith("S3_SyncToRemote");
            isCopyMove = action == AmazonStorageAction.S3_Copy || action == AmazonStorageAction.S3_Move;
            isSourceAction = upload || action == AmazonStorageAction.S3_CreateFolder;
            isTargetAction = download;
            isKeyAction = upload || download || isCopyMove || action == AmazonStorageAction.S3_CreateFolder;
            isSourceFolder = name.StartsWith("S3_Sync");
            isTargetFolder = isSourceFolder;
            isPermDeleteAction = action == AmazonStorageAction.S3_SetPermission || action == AmazonStorageAction.S3_Delete || action == AmazonStorageAction.S3_DeleteBucket;
            isCreateBucket = action == AmazonStorageAction.S3_CreateBucket || action == AmazonStorageAction.S3_CreateBucketIfNotExists;
            isChildItemsResultsAction = action == AmazonStorageAction.S3_FilesList || action == AmazonStorageAction.S3_FilesListResults
                || action == AmazonStorageAction.S3_FilesAndFoldersList || action == AmazonStorageAction.S3_FoldersList;
        }

        private static bool IsNotFound(AmazonS3Exception ex)
        {
            return ex.StatusCode == HttpStatusCode.NotFound;
        }

        #region Buckets
        public bool BucketExists(ICloudStorageConnection conn, string bucketName)
        {
            try
            {
                GetClient(conn).ListObjectsV2(new ListObjectsV2Request { BucketName = bucketName, MaxKeys = 1 });
                return true;
            }
            catch (AmazonS3Exception ex) when (IsNotFound(ex))
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the bucket the specs name; with safeCreate a bucket that exists is left as it is.
        /// </summary>
        public void CreateBucket(ICloudStorageConnection conn, FileSpecs srcSpecs, bool safeCreate)
        {
            string bucket = srcSpecs.RootFolder;
            if (safeCreate && BucketExists(conn, bucket))
                return;
            var req = new PutBucketRequest { BucketName = bucket };
            if (_defaultAcl != S3CannedACL.NoACL) req.CannedACL = _defaultAcl;
            GetClient(conn).PutBucket(req);
            FireInfo("Created bucket " + bucket, true);
        }

        /// <summary>
        /// Deletes the bucket the specs name (S3 refuses one that still holds objects); a missing
        /// bucket is an error unless safeDelete.
        /// </summary>
        public void DeleteBucket(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safeDelete)
        {
            string bucket = srcSpecs.RootFolder;
            try
            {
                GetClient(srcAcct).DeleteBucket(bucket);
                FireInfo("Deleted bucket " + bucket, true);
            }
            catch (AmazonS3Exception ex) when (safeDelete && IsNotFound(ex))
            {
            }
        }
        #endregion

        #region Objects
        public bool Exists(ICloudStorageConnection conn, string pathOrPattern)
        {
            return Exists(conn, new FileSpecs(pathOrPattern));
        }

        public bool Exists(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            return ListObjects(GetClient(conn), fileSpecs).Any();
        }

        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs)
        {
            return GetBlobInfo(conn, specs, false);
        }

        /// <summary>
        /// The object's size and date from its metadata; with safe a missing object gives null.
        /// </summary>
        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs, bool safe)
        {
            string bucket = specs.RootFolder, key = specs.FullPathWithoutRoot();
            try
            {
                var meta = GetClient(conn).GetObjectMetadata(bucket, key);
                return new CloudObjectBase(bucket, key)
                {
                    Size = meta.ContentLength,
                    LastModifiedDateUtc = new DateTimeOffset(meta.LastModified.ToUniversalTime()),
                    Uri = new Uri("s3://" + bucket + "/" + key),
                    InnerObject = meta
                };
            }
            catch (AmazonS3Exception ex) when (safe && IsNotFound(ex))
            {
                return null;
            }
        }

        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            DownloadCloudStorageToLocal(srcConn, srcSpecs, tgtSpecs, deleteWhenDone ? new ArchiveSetting { Method = ArchiveMethod.Delete } : null);
        }

        /// <summary>
        /// Downloads the object, or every object the pattern or folder selects, into the local
        /// folder (by object name) or as the local file; then archives each downloaded object. A
        /// named object that is missing is an error.
        /// </summary>
        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            var client = GetClient(srcConn);
            var objects = ListObjects(client, srcSpecs);
            if (objects.Count == 0 && !srcSpecs.CheckForPattern && !srcSpecs.IsFolder)
                throw new FileNotFoundException("File not found: " + srcSpecs.OriginalPath);

            string tgtFolder = tgtSpecs.IsFolder ? tgtSpecs.OriginalPath : Path.GetDirectoryName(tgtSpecs.OriginalPath);
            if (!string.IsNullOrEmpty(tgtFolder))
                AssertLocalFolderExists(tgtFolder, tgtSpecs.CreateTargetFolder);

            var options = new ParallelOptions { MaxDegreeOfParallelism = GetMaxThreads(srcSpecs, false) };
            try
            {
                Parallel.ForEach(objects, options, o =>
                {
                    ThrowIfCancelled(null);
                    string localFile = tgtSpecs.IsFolder ? Path.Combine(tgtFolder, FileSpecs.GetLastPart(o.Key)) : tgtSpecs.OriginalPath;
                    DateTime start = DateTime.Now;
                    LogMsgDownloadStart(o.BucketName + "/" + o.Key, localFile, o.Size);
                    using (var resp = client.GetObject(o.BucketName, o.Key))
                        resp.WriteResponseStreamToFile(localFile);
                    LogMsgDownloadEnd(o.BucketName + "/" + o.Key, localFile, o.Size, DateTime.Now, start);
                    ArchiveCloudFile(srcConn, new FileSpecs(o.BucketName + "/" + o.Key), archiveSetting);
                });
            }
            catch (AggregateException ex)
            {
                throw ex.InnerExceptions[0];
            }
        }

        /// <summary>
        /// Renames the object: a target without a folder keeps it in its folder, any other target
        /// is bucket/key. A missing object is an error unless safeRename.
        /// </summary>
        public void RenameBlob(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool safeRename)
        {
            var info = GetBlobInfo(srcAcct, srcSpecs, true);
            if (info == null)
            {
                if (!safeRename) throw new FileNotFoundException("File not found: " + srcSpecs.OriginalPath);
                return;
            }
            string target = tgtSpecs.OriginalPath.Replace('\\', '/').TrimStart('/');
            var tgt = target.Contains("/") ? new FileSpecs(target) : new FileSpecs(info.BucketName + "/" + FileSpecs.RemoveLastPart(info.Key) + target);
            CopyOrMove(srcAcct, srcSpecs, tgtAcct, tgt, true, false);
        }
        #endregion

        #region Lists
        /// <summary>
        /// The sub-folders (common prefixes) of the spec's folder, every level below it when
        /// Recursive, whose name matches the pattern.
        /// </summary>
        private List<CloudObjectBase> ListFolders(AmazonS3Client client, FileSpecs specs)
        {
            string bucket = specs.RootFolder;
            string prefix = specs.CheckForPattern ? specs.FullPathUntilPattern(true, false) : specs.FullPathWithoutRoot();
            if (prefix.Length > 0 && !prefix.EndsWith("/")) prefix += "/";
            var ret = new List<CloudObjectBase>();
            var pending = new Queue<string>();
            pending.Enqueue(prefix);
            while (pending.Count > 0)
            {
                var req = new ListObjectsV2Request { BucketName = bucket, Prefix = pending.Dequeue(), Delimiter = "/" };
                ListObjectsV2Response resp;
                do
                {
                    resp = client.ListObjectsV2(req);
                    foreach (var p in resp.CommonPrefixes)
                    {
                        if (specs.Recursive) pending.Enqueue(p);
                        if (specs.CheckForPattern && !specs.Pattern.IsMatch(FileSpecs.GetLastPart(p.TrimEnd('/')))) continue;
                        ret.Add(new CloudObjectBase(bucket, p) { IsFolder = true, Uri = new Uri("s3://" + bucket + "/" + p) });
                    }
                    req.ContinuationToken = resp.NextContinuationToken;
                } while (resp.IsTruncated);
            }
            return ret;
        }

        private DataTable ToTable(List<CloudObjectBase> items, FileSpecs specs, int maxitem)
        {
            if (maxitem > 0) specs.MaxItems = maxitem;
            List<CloudObjectBase> filtered = null;
            var table = GetFileInfoDataTable(items, specs, ref filtered);
            foreach (DataRow row in table.Rows)
                row["__IsDir"] = FileSpecs.EndsWithSlash((string)row[FileProperty.FileName.ToString()]);
            return table;
        }

        /// <summary>
        /// The objects the specs select (a folder selects its objects), and its sub-folders too
        /// with FetchDirectory (only those with ExcludeFiles), as a file list table sorted,
        /// filtered and paged as the specs say.
        /// </summary>
        public DataTable GetBlobListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            var client = GetClient(conn1);
            var items = specs.ExcludeFiles ? new List<CloudObjectBase>() : ListObjects(client, specs);
            if (specs.FetchDirectory)
                items.AddRange(ListFolders(client, specs));
            return ToTable(items, specs, maxitem);
        }

        public DataTable GetFolderListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            return ToTable(ListFolders(GetClient(conn1), specs), specs, maxitem);
        }
        #endregion

        #region Properties and permissions
        /// <summary>
        /// One property (FileHelper.GetFileProps) of the object, of the objects the specs select
        /// (counts) or of the bucket. A missing object gives null when safe.
        /// </summary>
        public object GetCloudFileProperty(ICloudStorageConnection conn, FileSpecs srcSpecs, string propName, bool safe)
        {
            var client = GetClient(conn);
            switch (propName)
            {
                case FileHelper.GetFileProps.Exists:
                    return Exists(conn, srcSpecs);
                case FileHelper.GetFileProps.BucketExists:
                    return BucketExists(conn, srcSpecs.RootFolder);
                case FileHelper.GetFileProps.BlobCount:
                case FileHelper.GetFileProps.FileCount:
                    return ListObjects(client, srcSpecs).Count;
                case FileHelper.GetFileProps.FolderCount:
                    return ListFolders(client, srcSpecs).Count;
            }

            string bucket = srcSpecs.RootFolder, key = srcSpecs.FullPathWithoutRoot();
            try
            {
                switch (propName)
                {
                    case FileHelper.GetFileProps.TagsDataTable:
                    {
                        var table = new DataTable("Tags");
                        table.Columns.Add("Key", typeof(string));
                        table.Columns.Add("Value", typeof(string));
                        foreach (var tag in client.GetObjectTagging(new GetObjectTaggingRequest { BucketName = bucket, Key = key }).Tagging)
                            table.Rows.Add(tag.Key, tag.Value);
                        return table;
                    }
                    case FileHelper.GetFileProps.PermissionDataTable:
                    {
                        var table = new DataTable("Permissions");
                        table.Columns.Add("Grantee", typeof(string));
                        table.Columns.Add("Permission", typeof(string));
                        foreach (var grant in client.GetACL(new GetACLRequest { BucketName = bucket, Key = key }).AccessControlList.Grants)
                            table.Rows.Add(grant.Grantee.EmailAddress ?? grant.Grantee.URI ?? grant.Grantee.CanonicalUser, grant.Permission.Value);
                        return table;
                    }
                }

                var meta = client.GetObjectMetadata(bucket, key);
                switch (propName)
                {
                    case "BinarySize":
                    case FileHelper.GetFileProps.Size: return meta.ContentLength;
                    case FileHelper.GetFileProps.MD5: return (meta.ETag ?? "").Trim('"');
                    case FileHelper.GetFileProps.ModifiedDate: return meta.LastModified.ToUniversalTime();
                    case FileHelper.GetFileProps.StorageClassName: return meta.StorageClass == null ? S3StorageClass.Standard.Value : meta.StorageClass.Value;
                }
            }
            catch (AmazonS3Exception ex) when (safe && IsNotFound(ex))
            {
                return null;
            }
            throw new NotSupportedException("File property " + propName + " is not available for Amazon S3.");
        }

        /// <summary>
        /// grants: one entry per grantee separated by '|' (user=READ+,WRITE-|...).
        /// </summary>
        public void SetPermission(ICloudStorageConnection conn, FileSpecs srcSpecs, string cannedAcl, string grants, string objectType, bool safe, bool reset)
        {
            var list = string.IsNullOrEmpty(grants) ? new List<string>() : grants.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            SetPermission(conn, srcSpecs, cannedAcl, list, objectType, safe, reset);
        }

        /// <summary>
        /// Gives each object the specs select the canned ACL (unless NoACL), then applies the
        /// grants: "grantee=PERM+,PERM-" adds (+ or no sign) or removes (-) READ, WRITE, READ_ACP,
        /// WRITE_ACP or FULL (FULL_CONTROL); the grantee is an e-mail address, a group URI or a
        /// canonical user id. With reset the grants replace the object's. Nothing selected is an
        /// error unless safe.
        /// </summary>
        public void SetPermission(ICloudStorageConnection conn, FileSpecs srcSpecs, string cannedAcl, List<string> grants, string objectType, bool safe, bool reset)
        {
            var client = GetClient(conn);
            var objects = ListObjects(client, srcSpecs);
            if (objects.Count == 0 && !safe)
                throw new FileNotFoundException("File not found: " + srcSpecs.OriginalPath);

            var canned = string.IsNullOrEmpty(cannedAcl) ? S3CannedACL.NoACL : (S3CannedACL)SdkConstant(typeof(S3CannedACL), cannedAcl);
            foreach (var o in objects)
            {
                if (canned != S3CannedACL.NoACL)
                    client.PutACL(new PutACLRequest { BucketName = o.BucketName, Key = o.Key, CannedACL = canned });
                if (grants == null || grants.Count == 0)
                    continue;

                var acl = client.GetACL(new GetACLRequest { BucketName = o.BucketName, Key = o.Key }).AccessControlList;
                if (reset) acl.Grants.Clear();
                foreach (var entry in grants)
                {
                    int eq = entry.IndexOf('=');
                    if (eq <= 0) throw new ArgumentException("Grant must be grantee=PERMISSION: " + entry);
                    var grantee = ToGrantee(entry.Substring(0, eq).Trim());
                    foreach (var p in entry.Substring(eq + 1).Split(','))
                    {
                        string perm = p.Trim();
                        bool remove = perm.EndsWith("-");
                        perm = perm.TrimEnd('+', '-').ToUpperInvariant();
                        var permission = perm == "FULL" ? S3Permission.FULL_CONTROL : S3Permission.FindValue(perm);
                        acl.Grants.RemoveAll(g => SameGrantee(g.Grantee, grantee) && g.Permission == permission);
                        if (!remove)
                            acl.Grants.Add(new S3Grant { Grantee = grantee, Permission = permission });
                    }
                }
                client.PutACL(new PutACLRequest { BucketName = o.BucketName, Key = o.Key, AccessControlList = acl });
                FireInfo("Updated permissions of " + o.BucketName + "/" + o.Key, true);
            }
        }

        private static S3Grantee ToGrantee(string name)
        {
            if (name.Contains("@")) return new S3Grantee { EmailAddress = name };
            if (name.StartsWith("http", StringComparison.OrdinalIgnoreCase)) return new S3Grantee { URI = name };
            return new S3Grantee { CanonicalUser = name };
        }

        private static bool SameGrantee(S3Grantee a, S3Grantee b)
        {
            return (a.EmailAddress != null && a.EmailAddress == b.EmailAddress) || (a.URI != null && a.URI == b.URI)
                || (a.CanonicalUser != null && a.CanonicalUser == b.CanonicalUser);
        }
        #endregion
    }
}
