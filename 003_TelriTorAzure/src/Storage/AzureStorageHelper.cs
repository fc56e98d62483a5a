// Blob side of the Azure storage helper, written from its callers (connection test, storage
// factory, browse dialog, storage task): containers and blobs of an AzureStorageConnection through
// the WindowsAzure.Storage client; files move through BlobTransferUtilV2.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.Azure.Storage
{
    public partial class AzureStorageHelper : AzureStorageHelperBase, ICloudStorageHelper
    {
        public AzureStorageHelper() : base(CloudType.AzureStorage)
        {
        }

        /// <summary>
        /// Values below zero keep the defaults; a retry count of 0 means no retry.
        /// </summary>
        public AzureStorageHelper(int timeoutSec, int retryCount, int retryIntervalSec, int maxThreads) : this()
        {
            // Timeout, interval and threads change only for a value above 0, while retry count
            // also accepts 0. For example, (30, 0, -1, 4) gives a 30 s timeout, no retry, the
            // default interval and 4 threads.
            if (timeoutSec > 0) DefaultReqestTimeout = timeoutSec;
            if (retryCount >= 0) DefaultRetryCount = retryCount;
            if (retryIntervalSec > 0) DefaultRetryInterval = retryIntervalSec;
            if (maxThreads > 0) DefaultMaxThreads = maxThreads;
        }

        public CloudType CloudType => CloudTypeInternal;

        private CloudBlobClient GetClient(ICloudStorageConnection conn)
        {
            var c = (AzureStorageConnection)conn;
            if (c.StorageAccount == null) c.Connect();
            // A new client is made per call with the helper's current timeout and retry settings,
            // so changing them applies from the next call.
            var client = c.StorageAccount.CreateCloudBlobClient();
            client.DefaultRequestOptions.ServerTimeout = TimeSpan.FromSeconds(DefaultReqestTimeout);
            // A count of 0 gives NoRetry. A count of 3 with an interval of 5 retries up to 3
            // times, 5 seconds apart.
            client.DefaultRequestOptions.RetryPolicy = DefaultRetryCount > 0
                ? (IRetryPolicy)new LinearRetry(TimeSpan.FromSeconds(DefaultRetryInterval), DefaultRetryCount)
                : new NoRetry();
            return client;
        }

        private CloudBlobContainer GetContainer(ICloudStorageConnection conn, FileSpecs specs)
        {
            return GetClient(conn).GetContainerReference(specs.RootFolder);
        }

        #region Containers
        public bool BucketExists(ICloudStorageConnection conn, string bucketName)
        {
            // The empty FileSpecs only supplies ExecuteAzureAction's argument; bucketName is used
            // as given.
            return (bool)ExecuteAzureAction(s => GetClient(conn).GetContainerReference(bucketName).Exists(), new FileSpecs());
        }

        public void CreateBucket(ICloudStorageConnection conn, FileSpecs srcSpecs, bool safeCreate)
        {
            ExecuteAzureAction(s =>
            {
                var container = GetContainer(conn, s);
                // With safeCreate, an existing container is no error and keeps its current public
                // access. Without it, Create throws when the container exists.
                if (safeCreate)
                    container.CreateIfNotExists(PublicAccess(DefaultPermission));
                else
                    container.Create(PublicAccess(DefaultPermission));
            }, srcSpecs);
        }

        /// <summary>
        /// Deletes the container, or every container matching the pattern. A missing container is
        /// an error unless safeDelete is set.
        /// </summary>
        public void DeleteBucket(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safeDelete)
        {
            ExecuteAzureAction(s => DeleteContainerInternal(srcAcct, s, safeDelete, GetContainerInfoList, DeleteOneContainer), srcSpecs);
        }

        private void DeleteOneContainer(ICloudStorageConnection conn, FileSpecs specs, bool safe)
        {
            var container = GetContainer(conn, specs);
            if (safe)
                container.DeleteIfExists();
            else
                container.Delete();
        }

        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1)
        {
            return GetContainerInfoList(conn1, null, true);
        }

        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1, FileSpecs specs)
        {
            return GetContainerInfoList(conn1, specs, false);
        }

        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool safe)
        {
            return GetContainerListBase(conn1, specs,
                (conn, s) => GetClient(conn).ListContainers(),
                (obj, s) =>
                {
                    var c = (CloudBlobContainer)obj;
                    // InnerObject keeps the CloudBlobContainer so callers can reach the container
                    // itself.
                    return new ContainerInfo(c.Name, c.Properties.LastModified) { Uri = c.Uri, InnerObject = c };
                },
                obj => ((CloudBlobContainer)obj).Name, safe);
        }

        public CloudObjectBase GetContainerInfo(ICloudStorageConnection conn1, FileSpecs specs)
        {
            return GetContainerInfoBase(conn1, specs, GetContainerInfoList);
        }
        #endregion

        #region Listing
        /// <summary>
        /// Blobs of the container that the specs name: the exact blob, or with a pattern every
        /// blob in the folder (and its subfolders when Recursive) whose name matches.
        /// </summary>
        private List<CloudObjectBase> ListBlobs(ICloudStorageConnection conn, FileSpecs specs)
        {
            var container = GetContainer(conn, specs);
            // Without a pattern, the prefix is the whole blob path. A prefix listing for a.csv
            // would also return a.csv.old, and the exact-name test below keeps only a.csv.
            string folder = specs.CheckForPattern ? specs.FullPathWithoutRoot() : "";
            string prefix = specs.CheckForPattern ? specs.FullPathUntilPattern(true) : specs.FullPathWithoutRoot();
            var ret = new List<CloudObjectBase>();

            BlobContinuationToken token = null;
            do
            {
                // A flat listing returns blobs at every depth under the prefix, so non-recursive
                // specs are filtered below. Metadata fills BlobInfo.Metadata.
                var segment = container.ListBlobsSegmented(prefix, true, BlobListingDetails.Metadata, null, token, null, null);
                foreach (var blob in segment.Results.OfType<ICloudBlob>())
                {
                    if (!specs.CheckForPattern)
                    {
                        if (blob.Name != prefix) continue;
                    }
                    else
                    {
                        // Anything after the folder that still holds a '/' lies in a subfolder,
                        // such as sub/x.csv.
                        if (!specs.Recursive && blob.Name.Substring(folder.Length).Contains("/")) continue;
                        // The pattern is tested on the last name part only, not on the path.
                        if (!specs.Pattern.IsMatch(FileSpecs.GetLastPart(blob.Name))) continue;
                    }

                    ret.Add(ToBlobInfo(container.Name, blob));
                    // MaxItems counts kept blobs and stops at once, without reading further pages.
                    if (specs.MaxItems > 0 && ret.Count >= specs.MaxItems) return ret;
                }
                token = segment.ContinuationToken;
            } while (token != null);

            return ret;
        }

        private static BlobInfo ToBlobInfo(string container, ICloudBlob blob)
        {
            return new BlobInfo(container, blob.Name)
            {
                Properties = blob.Properties,
                Metadata = blob.Metadata,
                CopyState = blob.CopyState,
                InnerObject = blob,
                Uri = blob.Uri
            };
        }

        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool filter = true)
        {
            return (List<CloudObjectBase>)ExecuteAzureAction(s => ListBlobs(conn1, s), specs);
        }

        [Obsolete("Use other overload with FileSpecs as parameter instead")]
        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, string path, bool recursive, bool filter = true, bool includeFolder = false, int maxitem = 0)
        {
            return GetBlobInfoList(conn1, new FileSpecs(path) { Recursive = recursive, MaxItems = maxitem }, filter);
        }

        public DataTable GetBlobListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            // A maxitem above 0 stays set on the caller's specs after the call.
            if (maxitem > 0) specs.MaxItems = maxitem;
            List<CloudObjectBase> filtered = null;
            return GetFileInfoDataTable(GetBlobInfoList(conn1, specs, filterByName).ToList(), specs, ref filtered);
        }

        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs)
        {
            return GetBlobInfo(conn, specs, false);
        }

        /// <summary>
        /// The blob with its properties; with safe a missing blob gives null.
        /// </summary>
        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs, bool safe)
        {
            return (CloudObjectBase)ExecuteAzureAction(s =>
            {
                var container = GetContainer(conn, s);
                try
                {
                    // GetBlobReferenceFromServer asks the service, so the blob's real type and
                    // properties are known. A missing blob throws a 404 StorageException.
                    return ToBlobInfo(container.Name, container.GetBlobReferenceFromServer(s.FullPathWithoutRoot()));
                }
                catch (StorageException ex) when (safe && ex.RequestInformation.HttpStatusCode == 404)
                {
                    return null;
                }
            }, specs);
        }

        public bool Exists(ICloudStorageConnection conn, string pathOrPattern)
        {
            return Exists(conn, new FileSpecs(pathOrPattern));
        }

        public bool Exists(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            // This is true when the listing finds anything; with a pattern, one match is enough.
            return GetBlobInfoList(conn, fileSpecs).Any();
        }
        #endregion

        #region Transfer
        /// <summary>
        /// Moves one file through BlobTransferUtilV2 and waits for it; a failed transfer rethrows
        /// its error here.
        /// </summary>
        private void TransferFile(bool upload, ICloudBlob blob, string localFile)
        {
            // The cast makes the product long, so multiplying the two values cannot overflow int.
            var util = new BlobTransferUtilV2
            {
                CancelToken = CancelToken,
                ProgressIntervalInBytes = ProgressUpdateIntervalInKB * (long)KB
            };
            string action = upload ? "Uploading" : "Downloading";
            Exception error = null;
            using (var done = new ManualResetEvent(false))
            {
                // Handlers are attached before the transfer starts, so an early finish is not
                // missed. The event is set on failure too, and the error is rethrown on this
                // thread below.
                util.TransferCompleted += (s, e) => { error = e.Error; done.Set(); };
                util.TransferProgressChanged += (s, e) => OnProgressChanged(e.ProgressPercentage, e.BytesSent, e.Speed, action, localFile);
                if (upload)
                    util.UploadBlobAsync(blob, localFile, false);
                else
                    util.DownloadBlobAsync(blob, localFile, false);
                // This blocks the worker until the transfer reports completion. Cancellation
                // reaches the transfer through CancelToken.
                done.WaitOne();
            }
            if (error != null)
                throw error;
        }

        /// <summary>
        /// Runs the action on each item, at most GetMaxThreads at a time; the first failure is
        /// rethrown once all have run.
        /// </summary>
        private void ForEachParallel<T>(FileSpecs specs, IEnumerable<T> items, Action<T> action)
        {
            try
            {
                // The items are listed once before any work starts, and only the first failure
                // reaches the caller.
                Parallel.ForEach(items.ToList(), new ParallelOptions { MaxDegreeOfParallelism = GetMaxThreads(specs, false) }, action);
            }
            catch (AggregateException ex)
            {
                throw ex.InnerExceptions[0];
            }
        }

        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            // deleteWhenDone maps to the Delete archive method; false passes no setting.
            UploadLocalToCloudStorage(srcSpecs, tgtConn, tgtSpecs, deleteWhenDone ? new ArchiveSetting { Method = ArchiveMethod.Delete } : null);
        }

        /// <summary>
        /// Uploads the local file, or every file matching the pattern, as block blobs: into the
        /// target folder (with its PrefixString) or as the target blob. Each uploaded file is then
        /// archived as archiveSetting says.
        /// </summary>
        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            ExecuteAzureAction(s =>
            {
                var container = GetContainer(tgtConn, tgtSpecs);
                // Without a pattern, the single file is OriginalPath as given.
                var files = srcSpecs.CheckForPattern ? FileHelper.GetFileList(srcSpecs).ToList() : new List<string> { srcSpecs.OriginalPath };
                ForEachParallel(srcSpecs, files, file =>
                {
                    // For a folder target the key is folder path + PrefixString + file name; for
                    // example, in/ + x_ + b.csv gives in/x_b.csv.
                    string key = tgtSpecs.IsFolder
                        ? tgtSpecs.FullPathWithoutRoot() + tgtSpecs.PrefixString + Path.GetFileName(file)
                        : tgtSpecs.FullPathWithoutRoot();
                    var blob = container.GetBlockBlobReference(key);
                    long size = new FileInfo(file).Length;
                    DateTime start = DateTime.Now;
                    LogMsgUploadStart(file, blob.Uri.ToString(), size);
                    TransferFile(true, blob, file);
                    LogMsgUploadEnd(file, blob.Uri.ToString(), size, DateTime.Now, start);
                    // A file is archived only after its upload succeeded; a failed transfer throws
                    // before it is reached.
                    ArchiveLocalFile(file, archiveSetting);
                });
            }, srcSpecs);
        }

        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            DownloadCloudStorageToLocal(srcConn, srcSpecs, tgtSpecs, deleteWhenDone ? new ArchiveSetting { Method = ArchiveMethod.Delete } : null);
        }

        /// <summary>
        /// Downloads the blob, or every blob matching the pattern, into the local folder (keeping
        /// blob names) or as the local file; then archives each downloaded blob.
        /// </summary>
        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            ExecuteAzureAction(s =>
            {
                List<ICloudBlob> blobs;
                if (srcSpecs.CheckForPattern)
                    blobs = ListBlobs(srcConn, srcSpecs).Select(b => (ICloudBlob)b.InnerObject).ToList();
                else
                    blobs = new List<ICloudBlob> { GetContainer(srcConn, srcSpecs).GetBlobReferenceFromServer(srcSpecs.FullPathWithoutRoot()) };

                // For a file target this is its directory. A bare file name gives an empty folder,
                // so no folder check is made.
                string tgtFolder = tgtSpecs.IsFolder ? tgtSpecs.OriginalPath : Path.GetDirectoryName(tgtSpecs.OriginalPath);
                if (!string.IsNullOrEmpty(tgtFolder))
                    AssertLocalFolderExists(tgtFolder, tgtSpecs.CreateTargetFolder);

                ForEachParallel(srcSpecs, blobs, blob =>
                {
                    // Only the last name part is kept; for example, a/b/c.csv goes to
                    // tgtFolder\c.csv.
                    string localFile = tgtSpecs.IsFolder ? Path.Combine(tgtFolder, FileSpecs.GetLastPart(blob.Name)) : tgtSpecs.OriginalPath;
                    DateTime start = DateTime.Now;
                    LogMsgDownloadStart(blob.Uri.ToString(), localFile, blob.Properties.Length);
                    TransferFile(false, blob, localFile);
                    LogMsgDownloadEnd(blob.Uri.ToString(), localFile, blob.Properties.Length, DateTime.Now, start);
                    ArchiveCloudFile(srcConn, new FileSpecs(blob.Container.Name + "/" + blob.Name), archiveSetting);
                });
            }, srcSpecs);
        }

        /// <summary>
        /// Deletes the blob, or every blob matching the pattern. A named blob that is missing is
        /// an error unless safeDelete is set.
        /// </summary>
        public void DeleteFiles(ICloudStorageConnection connCloud, FileSpecs srcSpecs, bool safeDelete)
        {
            ExecuteAzureAction(s =>
            {
                var list = ListBlobs(connCloud, s);
                // A pattern with no matches is never an error.
                if (list.Count == 0 && !s.CheckForPattern && !safeDelete)
                    throw new Exception("Blob not found: " + s.OriginalPath);

                // ListBlobs only builds BlobInfo, so the cast holds.
                foreach (BlobInfo b in list)
                {
                    b.Blob.Delete();
                    FireInfo("Deleted " + b.Uri, true);
                }
            }, srcSpecs);
        }

        [Obsolete("Use DeleteFiles instead")]
        public void DeleteAll(ICloudStorageConnection connStorage, FileSpecs specs)
        {
            DeleteFiles(connStorage, specs, true);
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
        /// Writes contentOrPath (or the local file it names when isfile) as a block blob; with
        /// append it is added to the end of an append blob, which is created when missing.
        /// </summary>
        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe, bool append, bool isfile)
        {
            // The specs are cloned so ContinueOnError does not change the caller's specs.
            var specs = tgtSpecs.Clone();
            specs.ContinueOnError = safe;
            ExecuteAzureAction(s =>
            {
                var container = GetContainer(conn1, s);
                string key = s.FullPathWithoutRoot();
                if (append)
                {
                    var blob = container.GetAppendBlobReference(key);
                    // CreateOrReplace would empty an existing append blob, so it runs only when
                    // the blob is missing.
                    if (!blob.Exists()) blob.CreateOrReplace();
                    if (isfile) blob.AppendFromFile(contentOrPath); else blob.AppendText(contentOrPath ?? "");
                }
                else
                {
                    var blob = container.GetBlockBlobReference(key);
                    // Both calls replace any existing content of the blob.
                    if (isfile) blob.UploadFromFile(contentOrPath); else blob.UploadText(contentOrPath ?? "");
                }
            }, specs);
        }

        /// <summary>
        /// An open stream over the blob's content; with safe a missing blob gives null.
        /// </summary>
        public Stream GetReadStream(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safe)
        {
            var blob = GetBlobInfo(srcAcct, srcSpecs, safe) as BlobInfo;
            return blob == null ? null : blob.Blob.OpenRead();
        }

        /// <summary>
        /// A stream into a block blob; with the specs' Append, onto the end of an append blob (as
        /// CreateNewFile appends), made when missing.
        /// </summary>
        public Stream GetWriteStream(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            var container = GetContainer(conn, fileSpecs);
            if (fileSpecs.Append)
            {
                var blob = container.GetAppendBlobReference(fileSpecs.FullPathWithoutRoot());
                // createNew is true only when the blob is missing, so an existing append blob
                // keeps its content and the stream adds to its end.
                return blob.OpenWrite(!blob.Exists());
            }
            // A block blob stream commits its content when closed, replacing what the blob held.
            return container.GetBlockBlobReference(fileSpecs.FullPathWithoutRoot()).OpenWrite();
        }
        #endregion

        #region Not used on Azure by the project's callers
        public string ExecuteCommand(ICloudStorageConnection conn, string command, bool safe) { throw NotUsed(); }
        public void DeleteFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool safeDelete) { throw NotUsed(); }
        public void CreateFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool ignoreifExist) { throw NotUsed(); }
        public void SetPermission(ICloudStorageConnection conn, FileSpecs srcSpecs, string cannedAcl, List<string> grants, string objectType, bool safe, bool reset) { throw NotUsed(); }
        public void CreateSnapshot(ICloudStorageConnection conn1, FileSpecs srcSpecs) { throw NotUsed(); }
        public void KillCopyOrMove(ICloudStorageConnection conn1, FileSpecs srcSpecs) { throw NotUsed(); }

        /// <summary>
        /// CallerMemberName fills in the calling method, giving for example
        /// "AzureStorageHelper.CreateSnapshot is not available yet."
        /// </summary>
        private static Exception NotUsed([System.Runtime.CompilerServices.CallerMemberName] string member = "")
        {
            return new NotSupportedException("AzureStorageHelper." + member + " is not available yet.");
        }
        #endregion
    }
}
