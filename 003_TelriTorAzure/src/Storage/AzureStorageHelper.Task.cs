// What the Azure Blob Storage task (PowerPack AzureStorageTask) asks of the helper besides
// transfers, written from the task and TransferTaskBase: which settings an action uses,
// server-side copy, move and rename of blobs, folder lists, blob and service properties, blob
// metadata and container access.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.WindowsAzure.Storage.Blob;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.Azure.Storage
{
    public partial class AzureStorageHelper
    {
        /// <summary>
        /// Public access given to the containers this helper creates, and by SetContainerPermission
        /// when it is asked for None.
        /// </summary>
        public AzureStoragePermission DefaultPermission { get; set; }

        /// <summary>
        /// What an action reads and writes. A source path is local for uploads and is the content
        /// for CreateNewFile; a target path is local for downloads; transfers, copies, moves and
        /// CreateNewFile have a target.
        /// </summary>
        public static void ParseStorageAction(AzureStorageAction action, out bool isSourcePathApplicable, out bool isTargetPathApplicable,
            out bool isTargetActionApplicable, out bool isSourceDeleteApplicable, out bool isTargetConnApplicable, out bool isContainerApplicable,
            out bool isFinderApplicable, out bool isRecursiveApplicable, out bool isMaskApplicable)
        {
            string name = action.ToString();
            bool upload = name.StartsWith("UploadBlob");
            bool download = name.StartsWith("DownloadBlob");
            bool copy = action == AzureStorageAction.CopyBlob || action == AzureStorageAction.MoveBlob || action == AzureStorageAction.CopyExtBlob;

            isSourcePathApplicable = upload || action == AzureStorageAction.CreateNewFile;
            isTargetPathApplicable = download;
            isTargetActionApplicable = upload || download || copy || action == AzureStorageAction.CreateNewFile;
            isSourceDeleteApplicable = upload || download;
            isTargetConnApplicable = isTargetActionApplicable && !download;
            isContainerApplicable = action == AzureStorageAction.CreateBucket || action == AzureStorageAction.CreateBucketWithPermission
                || action == AzureStorageAction.DeleteBucket || action == AzureStorageAction.SetBucketPermission;
            isFinderApplicable = upload || download || copy || action == AzureStorageAction.DeleteBlob || action == AzureStorageAction.SetFileMetaProperties
                || action == AzureStorageAction.GetBlobAndContainerCount || action == AzureStorageAction.GetBlobPath || action == AzureStorageAction.GetBlobPathOldest;
            isRecursiveApplicable = isFinderApplicable || action == AzureStorageAction.ListOfBlobFolders;
            isMaskApplicable = isFinderApplicable && action != AzureStorageAction.CopyExtBlob;
        }

        /// <summary>
        /// The columns of a blob or folder list (GetBlobListAsDataTable, GetFolderListAsDataTable).
        /// </summary>
        public static DataTable CreateFileInfoTable()
        {
            return CreateAmazonFileInfoDataTable(false);
        }

        private static BlobContainerPublicAccessType PublicAccess(AzureStoragePermission permission)
        {
            switch (permission)
            {
                case AzureStoragePermission.Blob: return BlobContainerPublicAccessType.Blob;
                case AzureStoragePermission.Container: return BlobContainerPublicAccessType.Container;
                default: return BlobContainerPublicAccessType.Off;
            }
        }

        /// <summary>
        /// The blobs a spec names: every matching blob with a pattern, else the one blob (none when
        /// it is missing).
        /// </summary>
        private List<ICloudBlob> FindBlobs(ICloudStorageConnection conn, FileSpecs specs)
        {
            if (specs.CheckForPattern)
                return ListBlobs(conn, specs).Select(b => (ICloudBlob)b.InnerObject).ToList();
            var info = GetBlobInfo(conn, specs, true);
            return info == null ? new List<ICloudBlob>() : new List<ICloudBlob> { (ICloudBlob)info.InnerObject };
        }

        /// <summary>
        /// Server-side copy into the target and wait for it to finish; a blob source is deleted
        /// afterwards when asked.
        /// </summary>
        private void CopyBlob(Uri source, ICloudBlob sourceBlob, CloudBlobContainer container, string key, bool deleteSource)
        {
            var target = container.GetBlockBlobReference(key);
            DateTime start = DateTime.Now;
            LogMsgCopyOrMoveStart(source.ToString(), target.Uri.ToString(), sourceBlob == null ? 0 : sourceBlob.Properties.Length, deleteSource ? "Moving" : "Copying");
            target.StartCopy(source);
            while (target.CopyState != null && target.CopyState.Status == CopyStatus.Pending)
            {
                ThrowIfCancelled(null);
                Thread.Sleep(200);
                target.FetchAttributes();
            }
            if (target.CopyState != null && target.CopyState.Status != CopyStatus.Success)
                throw new Exception("Copy of " + source + " to " + target.Uri + " ended " + target.CopyState.Status + ": " + target.CopyState.StatusDescription);
            if (deleteSource && sourceBlob != null)
                sourceBlob.Delete();
            LogMsgCopyOrMoveEnd(source.ToString(), target.Uri.ToString(), target.Properties.Length, DateTime.Now, start, deleteSource ? "Moved" : "Copied");
        }

        /// <summary>
        /// Copies each blob the source names (or the URL the source is) into the target: into the
        /// target folder under its own name, or as the target blob. With deleteSrcAfterCopy the
        /// source blobs are deleted after their copy. Nothing to copy is an error unless safeOp.
        /// </summary>
        public void CopyOrMove(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool deleteSrcAfterCopy, bool safeOp)
        {
            ExecuteAzureAction(s =>
            {
                var container = GetContainer(tgtAcct, tgtSpecs);
                string folder = tgtSpecs.FullPathWithoutRoot();
                if (srcSpecs.IsUrl)
                {
                    var url = new Uri(srcSpecs.OriginalPath);
                    CopyBlob(url, null, container, tgtSpecs.IsFolder ? folder + FileSpecs.GetLastPart(url.AbsolutePath) : folder, false);
                    return;
                }

                var blobs = FindBlobs(srcAcct, srcSpecs);
                if (blobs.Count == 0 && !safeOp)
                    throw new Exception("Blob not found: " + srcSpecs.OriginalPath);
                foreach (var blob in blobs)
                    CopyBlob(blob.Uri, blob, container, tgtSpecs.IsFolder ? folder + FileSpecs.GetLastPart(blob.Name) : folder, deleteSrcAfterCopy);
            }, srcSpecs);
        }

        /// <summary>
        /// Renames the blob: a target without a folder keeps the blob in its folder, any other
        /// target is container/path. A missing blob is an error unless safeRename.
        /// </summary>
        public void RenameBlob(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool safeRename)
        {
            ExecuteAzureAction(s =>
            {
                var blobs = FindBlobs(srcAcct, srcSpecs);
                if (blobs.Count == 0)
                {
                    if (!safeRename) throw new Exception("Blob not found: " + srcSpecs.OriginalPath);
                    return;
                }
                string target = tgtSpecs.OriginalPath.Replace('\\', '/').TrimStart('/');
                foreach (var blob in blobs)
                {
                    if (target.Contains("/"))
                        CopyBlob(blob.Uri, blob, GetContainer(tgtAcct, new FileSpecs(target)), new FileSpecs(target).FullPathWithoutRoot(), true);
                    else
                        CopyBlob(blob.Uri, blob, blob.Container, FileSpecs.RemoveLastPart(blob.Name) + target, true);
                }
            }, srcSpecs);
        }

        /// <summary>
        /// The virtual folders under the spec's folder (every level below it when Recursive) as a
        /// file list table with __IsDir set.
        /// </summary>
        public DataTable GetFolderListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            return (DataTable)ExecuteAzureAction(s =>
            {
                var container = GetContainer(conn1, s);
                string prefix = s.CheckForPattern ? s.FullPathUntilPattern(true, false) : s.FullPathWithoutRoot();
                if (prefix.Length > 0 && !prefix.EndsWith("/")) prefix += "/";
                var folders = new List<CloudObjectBase>();
                var pending = new Queue<string>();
                pending.Enqueue(prefix);
                while (pending.Count > 0)
                {
                    BlobContinuationToken token = null;
                    string current = pending.Dequeue();
                    do
                    {
                        var segment = container.ListBlobsSegmented(current, false, BlobListingDetails.None, null, token, null, null);
                        foreach (var dir in segment.Results.OfType<CloudBlobDirectory>())
                        {
                            if (s.Recursive) pending.Enqueue(dir.Prefix);
                            if (s.CheckForPattern && !s.Pattern.IsMatch(FileSpecs.GetLastPart(dir.Prefix.TrimEnd('/')))) continue;
                            folders.Add(new CloudObjectBase(container.Name, dir.Prefix) { Uri = dir.Uri, IsFolder = true, InnerObject = dir });
                        }
                        token = segment.ContinuationToken;
                    } while (token != null);
                }

                if (maxitem > 0) s.MaxItems = maxitem;
                List<CloudObjectBase> filtered = null;
                var table = GetFileInfoDataTable(folders, s, ref filtered);
                foreach (DataRow row in table.Rows)
                    row["__IsDir"] = true;
                return table;
            }, specs);
        }

        /// <summary>
        /// One property of the blob (blobTier, contentType, lastModifiedTime, size, contentMD5,
        /// creationTime, lease, or its text with AzureStorageMetaOptions.DefaultString), or of the
        /// account's blob service (serviceProperties, serviceStats). A missing blob gives null when
        /// safe.
        /// </summary>
        public object GetCloudFileProperty(ICloudStorageConnection conn, FileSpecs srcSpecs, string propName, bool safe)
        {
            string name = (propName ?? "").ToLowerInvariant();
            if (name == "serviceproperties")
                return GetClient(conn).GetServiceProperties();
            if (name == "servicestats")
                return GetClient(conn).GetServiceStats();

            var info = (BlobInfo)GetBlobInfo(conn, srcSpecs, safe);
            if (info == null) return null;
            var p = info.Properties;
            switch (name)
            {
                case "blobtier": return p.StandardBlobTier == null ? null : p.StandardBlobTier.ToString();
                case "contenttype": return p.ContentType;
                case "lastmodifiedtime": return p.LastModified == null ? (object)null : p.LastModified.Value.UtcDateTime;
                case "creationtime": return p.Created == null ? (object)null : p.Created.Value.UtcDateTime;
                case "size":
                case "binarysize": return p.Length;
                case "contentmd5": return p.ContentMD5;
                case "lease": return p.LeaseStatus.ToString();
            }
            if (propName == AzureStorageMetaOptions.DefaultString)
                using (var reader = new StreamReader(((CloudBlob)info.InnerObject).OpenRead()))
                    return reader.ReadToEnd();
            throw new NotSupportedException("Blob property " + propName + " is not available.");
        }

        /// <summary>
        /// Gives each blob the spec names the helper's metadata (EnableUpdateMetadata; resetMeta
        /// drops what the blob had) and content type (AutoSetContentType from the name, else
        /// DefaultContentType when set). Blob index tags have no counterpart in this client, so
        /// EnableUpdateTags is not acted on. A missing blob is an error unless safe.
        /// </summary>
        public void SetFileProperties(ICloudStorageConnection conn1, FileSpecs specs, bool safe, bool resetMeta, bool resetTags)
        {
            ExecuteAzureAction(s =>
            {
                var blobs = FindBlobs(conn1, s);
                if (blobs.Count == 0 && !safe)
                    throw new Exception("Blob not found: " + s.OriginalPath);
                foreach (CloudBlob blob in blobs)
                {
                    blob.FetchAttributes();
                    if (EnableUpdateMetadata && DefaultMetadata != null)
                    {
                        if (resetMeta) blob.Metadata.Clear();
                        foreach (var kv in DefaultMetadata)
                            blob.Metadata[kv.Key] = kv.Value;
                        blob.SetMetadata();
                    }
                    string contentType = AutoSetContentType ? GetContentType(blob.Name) : DefaultContentType;
                    if (!string.IsNullOrEmpty(contentType))
                    {
                        blob.Properties.ContentType = contentType;
                        blob.SetProperties();
                    }
                    FireInfo("Updated properties of " + blob.Uri, true);
                }
            }, specs);
        }

        /// <summary>
        /// Sets the public access of the container the spec names (DefaultPermission when asked for
        /// None). A missing container is an error unless safe.
        /// </summary>
        public void SetContainerPermission(ICloudStorageConnection conn, FileSpecs specs, bool safe, AzureStoragePermission permission)
        {
            ExecuteAzureAction(s =>
            {
                var container = GetContainer(conn, s);
                if (!container.Exists())
                {
                    if (!safe) throw new Exception("Container not found: " + s.RootFolder);
                    return;
                }
                var access = PublicAccess(permission == AzureStoragePermission.None ? DefaultPermission : permission);
                container.SetPermissions(new BlobContainerPermissions { PublicAccess = access });
            }, specs);
        }
    }
}
