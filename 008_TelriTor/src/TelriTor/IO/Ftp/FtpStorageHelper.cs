// FTP/SFTP side of the cloud storage helper, written from its callers: the Secure FTP task and
// its page, the browse dialog (BrowseFtpFile), the cloud storage adapters (through
// FtpStorageConnection.CreateHelper) and TransferTaskBase. The server work goes through the
// connection's FtpFileSystem; local file sets through FileSetEx.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Rebex.IO;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.IO.Ftp
{
    public class FtpStorageHelper : CloudStorageHelper, ICloudStorageHelper
    {
        private readonly ILogger _logger;

        public FtpStorageHelper() : base(CloudType.Ftp)
        {
        }

        /// <summary>
        /// The logger also receives the messages of the connections this helper opens.
        /// </summary>
        public FtpStorageHelper(ILogger logger) : this()
        {
            _logger = logger;
        }

        public CloudType CloudType => CloudTypeInternal;

        #region Task support
        /// <summary>
        /// Which side of an action uses the FTP connection (loadMainConnS, loadMainConnT; the other
        /// side is local), whether it works on its source alone with no target (loadRecursive: the
        /// deletes, listings, properties, folders), and which options each side shows. The transfers
        /// and CreateNewFile (its source is the content) write to a target that may need its folder
        /// made and may exist; RenameFile's target is the new remote name.
        /// </summary>
        public static void ParseStorageAction(FtpStorageAction action, out bool loadMainConnS, out bool loadMainConnT, out bool loadRecursive,
            out bool srcShowCreateTargetFolder, out bool srcShowRecursive, out bool srcShowOverwrite,
            out bool tgtShowCreateTargetFolder, out bool tgtShowRecursive, out bool tgtShowOverwrite)
        {
            bool upload = action.ToString().StartsWith("Upload");
            bool download = action.ToString().StartsWith("Download");
            bool hasTarget = upload || download || action == FtpStorageAction.CopyFile || action == FtpStorageAction.CreateNewFile;
            loadMainConnS = !(upload || action == FtpStorageAction.CreateNewFile);
            loadMainConnT = (hasTarget && !download) || action == FtpStorageAction.RenameFile;
            loadRecursive = !hasTarget;
            srcShowCreateTargetFolder = false;
            srcShowRecursive = false;
            srcShowOverwrite = false;
            tgtShowCreateTargetFolder = hasTarget;
            tgtShowRecursive = false;
            tgtShowOverwrite = hasTarget;
        }

        /// <summary>
        /// Columns of a file listing (GetBlobListAsDataTable); FileName is the full remote path.
        /// </summary>
        public static DataTable CreateFileInfoTable()
        {
            var dt = CreateFolderInfoTable();
            dt.TableName = "FileInfo";
            dt.Columns.Add("ExtensionName", typeof(string));
            dt.Columns.Add("FileSize", typeof(long));
            return dt;
        }

        /// <summary>
        /// Columns of a folder listing (GetFolderListAsDataTable).
        /// </summary>
        public static DataTable CreateFolderInfoTable()
        {
            var dt = new DataTable("FolderInfo");
            dt.Columns.Add("FileName", typeof(string));
            dt.Columns.Add("ShortName", typeof(string));
            dt.Columns.Add("LastModifiedTimeInUTC", typeof(DateTime));
            dt.Columns.Add("LastModifiedTimeLocal", typeof(DateTime));
            dt.Columns.Add("LastModifiedTimeInUTCDays", typeof(int));
            dt.Columns.Add("Owner", typeof(string));
            dt.Columns.Add("Permissions", typeof(string));
            return dt;
        }
        #endregion

        #region Paths and listing
        private FtpFileSystem Open(ICloudStorageConnection conn)
        {
            var c = (FtpStorageConnection)conn;
            if (_logger != null) c.Logger = _logger;
            return c.GetFileSystem();
        }

        private static string RemoteFolder(ICloudStorageConnection conn, FileSpecs specs)
        {
            return ((FtpStorageConnection)conn).ResolvePath(specs.FolderPath);
        }

        private static string RemotePath(ICloudStorageConnection conn, FileSpecs specs)
        {
            return Join(RemoteFolder(conn, specs), specs.FileName);
        }

        private static string Join(string folder, string name)
        {
            return string.IsNullOrEmpty(name) ? folder : folder.TrimEnd('/') + "/" + name;
        }

        private static string Parent(string path)
        {
            int i = path.TrimEnd('/').LastIndexOf('/');
            return i <= 0 ? "/" : path.Substring(0, i);
        }

        /// <summary>
        /// A folder spec without pattern selects every file of the folder.
        /// </summary>
        private static bool SelectsMany(FileSpecs specs)
        {
            return specs.CheckForPattern || specs.IsFolder;
        }

        private static FileSetEx CreateFileSet(FileSpecs specs)
        {
            return new FileSetEx(specs.CheckForPattern ? specs : specs.Clone((specs.FolderPath ?? "").TrimEnd('/', '\\') + "/*"));
        }

        /// <summary>
        /// The files the specs select, keyed by their path below the spec's folder: the named file,
        /// or the matching files of the folder (and its subfolders when Recursive), with the
        /// include/exclude rules of FileSetEx. A missing file or folder throws unless safe.
        /// </summary>
        private static List<KeyValuePair<string, FtpItem>> FindFiles(FtpFileSystem fs, ICloudStorageConnection conn, FileSpecs specs, bool safe)
        {
            var found = new List<KeyValuePair<string, FtpItem>>();
            if (!SelectsMany(specs))
            {
                string path = RemotePath(conn, specs);
                var item = fs.GetItem(path);
                if (item != null && !item.IsDirectory)
                    found.Add(new KeyValuePair<string, FtpItem>(item.Name, item));
                else if (!safe)
                    throw new FileNotFoundException("Remote file not found: " + path, path);
                return found;
            }

            string folder = RemoteFolder(conn, specs);
            if (fs.GetItem(folder) == null)
            {
                if (!safe) throw new DirectoryNotFoundException("Remote folder not found: " + folder);
                return found;
            }
            Walk(fs, folder, "", CreateFileSet(specs), specs.Recursive, found);
            return found;
        }

        private static void Walk(FtpFileSystem fs, string folder, string rel, FileSetEx set, bool recursive, List<KeyValuePair<string, FtpItem>> found)
        {
            foreach (var item in fs.List(folder))
            {
                string itemRel = rel + item.Name;
                if (!item.IsDirectory)
                {
                    if (set.IsMatch(itemRel, FileSetMatchMode.File))
                        found.Add(new KeyValuePair<string, FtpItem>(itemRel, item));
                }
                else if (recursive && set.IsMatch(itemRel, FileSetMatchMode.FoundInDirectory))
                    Walk(fs, Join(folder, item.Name), itemRel + "/", set, true, found);
            }
        }

        /// <summary>
        /// Subfolders of the spec's folder (all levels when Recursive) whose names match its
        /// pattern, if any.
        /// </summary>
        private static List<FtpItem> FindFolders(FtpFileSystem fs, string folder, FileSpecs specs)
        {
            var ret = new List<FtpItem>();
            foreach (var item in fs.List(folder).Where(i => i.IsDirectory))
            {
                if (specs.Pattern == null || specs.Pattern.IsMatch(item.Name)) ret.Add(item);
                if (specs.Recursive) ret.AddRange(FindFolders(fs, Join(folder, item.Name), specs));
            }
            return ret;
        }

        /// <summary>
        /// Local files the specs select, keyed by their path below the spec's folder.
        /// </summary>
        private static List<KeyValuePair<string, string>> FindLocalFiles(FileSpecs specs)
        {
            if (!SelectsMany(specs))
            {
                if (!File.Exists(specs.OriginalPath))
                    throw new FileNotFoundException("Local file not found: " + specs.OriginalPath, specs.OriginalPath);
                return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(Path.GetFileName(specs.OriginalPath), specs.OriginalPath) };
            }
            var set = CreateFileSet(specs);
            return set.GetLocalPaths()
                .Select(p => new KeyValuePair<string, string>(p.Substring(set.BasePath.Length).TrimStart('/', '\\').Replace('\\', '/'), p))
                .ToList();
        }

        private static CloudObjectBase ToCloudObject(FtpItem item)
        {
            string path = item.FullPath.TrimStart('/');
            int i = path.IndexOf('/');
            return new CloudObjectBase(i < 0 ? "" : path.Substring(0, i), i < 0 ? path : path.Substring(i + 1))
            {
                Size = item.Size,
                IsFolder = item.IsDirectory,
                ObjectType = item.IsDirectory ? "DIR" : "FILE",
                LastModifiedDateUtc = item.ModifiedUtc == null ? (DateTimeOffset?)null : new DateTimeOffset(DateTime.SpecifyKind(item.ModifiedUtc.Value, DateTimeKind.Utc)),
                InnerObject = item
            };
        }

        /// <summary>
        /// What to do with a target that exists: the FTP action of FtpFileSpecs, else the spec's
        /// OverwriteAction.
        /// </summary>
        private static FileOverwriteAction ExistingAction(FileSpecs specs)
        {
            var ftpSpecs = specs as FtpFileSpecs;
            return ftpSpecs != null ? ftpSpecs.ActionOnExistingFiles : specs.OverwriteAction.ToFileOverwriteAction();
        }

        /// <summary>
        /// False when the target exists and is to be left: skipped by the overwrite action, or by
        /// Sync when it is as new as the source and of the same size. ThrowException throws.
        /// </summary>
        private bool ShouldWrite(FileSpecs tgtSpecs, string target, bool exists, long srcSize, DateTime? srcTimeUtc, long tgtSize, DateTime? tgtTimeUtc)
        {
            if (!exists) return true;
            if (tgtSpecs.Sync && srcSize == tgtSize && srcTimeUtc != null && tgtTimeUtc != null && tgtTimeUtc >= srcTimeUtc)
            {
                FireInfo("Skipped " + target + " (same size, not older than the source)", true);
                return false;
            }
            switch (ExistingAction(tgtSpecs))
            {
                case FileOverwriteAction.SkipAll:
                    FireInfo("Skipped " + target + " (target exists)", true);
                    return false;
                case FileOverwriteAction.ThrowException:
                    throw new IOException("Target file already exists: " + target);
                default:
                    return true;
            }
        }

        private static void CreateRemoteFolders(FtpFileSystem fs, string path)
        {
            string current = "";
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                current += "/" + part;
                var item = fs.GetItem(current);
                if (item == null)
                    fs.CreateDirectory(current);
                else if (!item.IsDirectory)
                    throw new IOException("Remote path is a file, not a folder: " + current);
            }
        }

        private static void DeleteRemoteTree(FtpFileSystem fs, string path)
        {
            foreach (var item in fs.List(path))
            {
                if (item.IsDirectory) DeleteRemoteTree(fs, Join(path, item.Name));
                else fs.DeleteFile(Join(path, item.Name));
            }
            fs.DeleteDirectory(path);
        }

        /// <summary>
        /// Runs one file's work; with ContinueOnError a failure is reported and the next file goes
        /// on.
        /// </summary>
        private void PerFile(FileSpecs specs, string label, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex) when (specs.ContinueOnError)
            {
                FireError(label + " failed: " + ex.Message);
            }
        }
        #endregion

        #region Transfers
        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            DownloadCloudStorageToLocal(srcConn, srcSpecs, tgtSpecs, deleteWhenDone ? new ArchiveSetting { Method = ArchiveMethod.Delete } : null);
        }

        /// <summary>
        /// Downloads the remote file, or each file the specs select, into the local target: a file
        /// path for one file, else a folder (kept subfolders with RetainFolderStructure). With
        /// UsePartialExtWhileTransfer the file gets its name only when complete; archiveSetting
        /// then acts on each remote source.
        /// </summary>
        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            var conn = (FtpStorageConnection)srcConn;
            var fs = Open(conn);
            var files = FindFiles(fs, conn, srcSpecs, false);
            string tgtRoot = tgtSpecs.OriginalPath;
            bool toFolder = SelectsMany(srcSpecs) || tgtSpecs.IsFolder || Directory.Exists(tgtRoot);
            AssertLocalFolderExists(toFolder ? tgtRoot : Path.GetDirectoryName(Path.GetFullPath(tgtRoot)), tgtSpecs.CreateTargetFolder);

            foreach (var file in files)
            {
                var item = file.Value;
                string rel = tgtSpecs.RetainFolderStructure ? file.Key : item.Name;
                string local = toFolder ? Path.Combine(tgtRoot, Path.GetDirectoryName(rel), (tgtSpecs.PrefixString ?? "") + Path.GetFileName(rel)) : tgtRoot;
                PerFile(srcSpecs, "Download of " + item.FullPath, () =>
                {
                    var localInfo = new FileInfo(local);
                    if (!ShouldWrite(tgtSpecs, local, localInfo.Exists, item.Size, item.ModifiedUtc, localInfo.Exists ? localInfo.Length : 0, localInfo.Exists ? localInfo.LastWriteTimeUtc : (DateTime?)null))
                        return;
                    Directory.CreateDirectory(Path.GetDirectoryName(local));
                    string temp = tgtSpecs.UsePartialExtWhileTransfer ? local + PARTIAL_EXT : local;
                    DateTime start = DateTime.Now;
                    LogMsgDownloadStart(item.FullPath, local, item.Size);
                    try
                    {
                        using (var target = File.Create(temp))
                            fs.Download(item.FullPath, target);
                    }
                    catch
                    {
                        if (temp != local && !tgtSpecs.KeepPartialFile) File.Delete(temp);
                        throw;
                    }
                    if (temp != local)
                    {
                        if (File.Exists(local)) File.Delete(local);
                        File.Move(temp, local);
                    }
                    if ((conn.EnableRestoreDateTime || tgtSpecs.KeepLastModifiedDateSameAsSource) && item.ModifiedUtc != null)
                        File.SetLastWriteTimeUtc(local, item.ModifiedUtc.Value);
                    LogMsgDownloadEnd(item.FullPath, local, item.Size, DateTime.Now, start);
                    ArchiveCloudFile(conn, item.FullPath, archiveSetting);
                });
            }
        }

        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            UploadLocalToCloudStorage(srcSpecs, tgtConn, tgtSpecs, deleteWhenDone ? new ArchiveSetting { Method = ArchiveMethod.Delete } : null);
        }

        /// <summary>
        /// Uploads the local file, or each file the specs select, to the remote target: a file
        /// path for one file, else a folder, created when missing if CreateTargetFolder is set.
        /// Append adds to an existing file. archiveSetting then acts on each local source.
        /// </summary>
        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            var conn = (FtpStorageConnection)tgtConn;
            var fs = Open(conn);
            var files = FindLocalFiles(srcSpecs);
            string tgtRoot = RemotePath(conn, tgtSpecs);
            var tgtItem = fs.GetItem(tgtRoot);
            bool toFolder = SelectsMany(srcSpecs) || tgtSpecs.IsFolder || (tgtItem != null && tgtItem.IsDirectory);
            string tgtFolder = toFolder ? tgtRoot : Parent(tgtRoot);
            if (fs.GetItem(tgtFolder) == null)
            {
                if (!tgtSpecs.CreateTargetFolder)
                    throw new DirectoryNotFoundException(string.Format("Folder {0} does not exists. Set CreateTargetFolder=True", tgtFolder));
                CreateRemoteFolders(fs, tgtFolder);
            }

            foreach (var file in files)
            {
                string local = file.Value;
                string rel = tgtSpecs.RetainFolderStructure ? file.Key : Path.GetFileName(local);
                int slash = rel.LastIndexOf('/');
                string remote = toFolder ? Join(tgtRoot, rel.Substring(0, slash + 1) + (tgtSpecs.PrefixString ?? "") + rel.Substring(slash + 1)) : tgtRoot;
                PerFile(srcSpecs, "Upload of " + local, () =>
                {
                    var localInfo = new FileInfo(local);
                    var existing = fs.GetItem(remote);
                    if (!tgtSpecs.Append && !ShouldWrite(tgtSpecs, remote, existing != null, localInfo.Length, localInfo.LastWriteTimeUtc, existing?.Size ?? 0, existing?.ModifiedUtc))
                        return;
                    if (slash > 0) CreateRemoteFolders(fs, Parent(remote));
                    string temp = tgtSpecs.UsePartialExtWhileTransfer && !tgtSpecs.Append ? remote + PARTIAL_EXT : remote;
                    DateTime start = DateTime.Now;
                    LogMsgUploadStart(local, remote, localInfo.Length);
                    using (var source = File.OpenRead(local))
                        fs.Upload(source, temp, tgtSpecs.Append);
                    if (temp != remote)
                    {
                        if (existing != null) fs.DeleteFile(remote);
                        fs.Rename(temp, remote);
                    }
                    if (conn.EnableRestoreDateTime || tgtSpecs.KeepLastModifiedDateSameAsSource)
                        fs.SetModifiedTime(remote, localInfo.LastWriteTimeUtc);
                    LogMsgUploadEnd(local, remote, localInfo.Length, DateTime.Now, start);
                    ArchiveLocalFile(local, archiveSetting);
                });
            }
        }

        /// <summary>
        /// Copies (or with deleteSrcAfterCopy moves) each selected file to the target path or
        /// folder. A move within one connection is a rename; anything else passes through a
        /// temporary local file.
        /// </summary>
        public void CopyOrMove(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool deleteSrcAfterCopy, bool safeOp)
        {
            var srcFs = Open(srcAcct);
            var tgtFs = Open(tgtAcct);
            var files = FindFiles(srcFs, srcAcct, srcSpecs, safeOp);
            string tgtRoot = RemotePath(tgtAcct, tgtSpecs);
            var tgtItem = tgtFs.GetItem(tgtRoot);
            bool toFolder = SelectsMany(srcSpecs) || tgtSpecs.IsFolder || (tgtItem != null && tgtItem.IsDirectory);
            string tgtFolder = toFolder ? tgtRoot : Parent(tgtRoot);
            if (tgtFs.GetItem(tgtFolder) == null)
                CreateRemoteFolders(tgtFs, tgtFolder);

            foreach (var file in files)
            {
                var item = file.Value;
                string remote = toFolder ? Join(tgtRoot, item.Name) : tgtRoot;
                PerFile(srcSpecs, (deleteSrcAfterCopy ? "Move of " : "Copy of ") + item.FullPath, () =>
                {
                    var existing = tgtFs.GetItem(remote);
                    if (!ShouldWrite(tgtSpecs, remote, existing != null, item.Size, item.ModifiedUtc, existing?.Size ?? 0, existing?.ModifiedUtc))
                        return;
                    DateTime start = DateTime.Now;
                    LogMsgCopyOrMoveStart(item.FullPath, remote, item.Size, deleteSrcAfterCopy ? "Moving" : "Copying");
                    if (existing != null) tgtFs.DeleteFile(remote);
                    if (deleteSrcAfterCopy && srcAcct == tgtAcct)
                        srcFs.Rename(item.FullPath, remote);
                    else
                    {
                        string temp = Path.GetTempFileName();
                        try
                        {
                            using (var stream = File.Create(temp))
                                srcFs.Download(item.FullPath, stream);
                            using (var stream = File.OpenRead(temp))
                                tgtFs.Upload(stream, remote, false);
                        }
                        finally
                        {
                            File.Delete(temp);
                        }
                        if (deleteSrcAfterCopy) srcFs.DeleteFile(item.FullPath);
                    }
                    LogMsgCopyOrMoveEnd(item.FullPath, remote, item.Size, DateTime.Now, start, deleteSrcAfterCopy ? "Moved" : "Copied");
                });
            }
        }

        /// <summary>
        /// Renames or moves one remote file or folder. A target without a folder part stays in the
        /// source's folder; a target that exists is handled by the target's overwrite action.
        /// </summary>
        public void RenameBlob(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool safeRename)
        {
            var fs = Open(srcAcct);
            string src = Join(RemoteFolder(srcAcct, srcSpecs), srcSpecs.FileName);
            var item = fs.GetItem(src);
            if (item == null)
            {
                if (safeRename) return;
                throw new FileNotFoundException("Remote file not found: " + src, src);
            }
            string tgtPath = (tgtSpecs.OriginalPath ?? "").Replace('\\', '/');
            string tgt = tgtPath.Contains("/") ? ((FtpStorageConnection)srcAcct).ResolvePath(tgtPath) : Join(Parent(src), tgtPath);
            var existing = fs.GetItem(tgt);
            if (!ShouldWrite(tgtSpecs, tgt, existing != null, 0, null, 0, null))
                return;
            if (existing != null) fs.DeleteFile(tgt);
            fs.Rename(src, tgt);
            FireInfo("Renamed " + src + " to " + tgt);
        }

        /// <summary>
        /// Writes contentOrPath (or with isfile the local file it names) to the remote file,
        /// creating its folder when missing. Append adds to an existing file, content after a new
        /// line. An existing file is overwritten only when the target's overwrite action says so;
        /// otherwise safe (or SkipAll) leaves it and anything else throws.
        /// </summary>
        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe, bool append, bool isfile)
        {
            var fs = Open(conn1);
            string remote = RemotePath(conn1, tgtSpecs);
            var existing = fs.GetItem(remote);
            if (existing != null && !append && ExistingAction(tgtSpecs) != FileOverwriteAction.OverwriteAll)
            {
                if (safe || ExistingAction(tgtSpecs) == FileOverwriteAction.SkipAll) return;
                throw new IOException("Target file already exists: " + remote);
            }
            if (fs.GetItem(Parent(remote)) == null)
                CreateRemoteFolders(fs, Parent(remote));

            if (!isfile && append && existing != null && existing.Size > 0)
                contentOrPath = Environment.NewLine + contentOrPath;
            using (Stream source = isfile ? (Stream)File.OpenRead(contentOrPath) : new MemoryStream(Encoding.UTF8.GetBytes(contentOrPath ?? "")))
                fs.Upload(source, remote, append);
            FireInfo("Created " + remote, true);
        }

        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe)
        {
            CreateNewFile(conn1, tgtSpecs, contentOrPath, safe, false, false);
        }

        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath)
        {
            CreateNewFile(conn1, tgtSpecs, contentOrPath, false, false, false);
        }

        /// <summary>
        /// A copy of the remote file in a temporary file that is removed when the stream closes.
        /// A missing file gives null when safe.
        /// </summary>
        public Stream GetReadStream(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safe)
        {
            var fs = Open(srcAcct);
            string remote = RemotePath(srcAcct, srcSpecs);
            if (fs.GetItem(remote) == null)
            {
                if (safe) return null;
                throw new FileNotFoundException("Remote file not found: " + remote, remote);
            }
            var stream = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
            fs.Download(remote, stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// A stream into a temporary file that is uploaded to the remote file (appended with the
        /// specs' Append) when the stream closes.
        /// </summary>
        public Stream GetWriteStream(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            var fs = Open(conn);
            string remote = RemotePath(conn, fileSpecs);
            if (fs.GetItem(Parent(remote)) == null)
                CreateRemoteFolders(fs, Parent(remote));
            return new UploadOnCloseStream(fs, remote, fileSpecs.Append);
        }

        private class UploadOnCloseStream : FileStream
        {
            private readonly FtpFileSystem _fs;
            private readonly string _remote;
            private readonly bool _append;
            private bool _uploaded;

            public UploadOnCloseStream(FtpFileSystem fs, string remote, bool append)
                : base(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose)
            {
                _fs = fs;
                _remote = remote;
                _append = append;
            }

            protected override void Dispose(bool disposing)
            {
                try
                {
                    if (disposing && !_uploaded)
                    {
                        _uploaded = true;
                        Flush();
                        Position = 0;
                        _fs.Upload(this, _remote, _append);
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
        #endregion

        #region Files and folders
        /// <summary>
        /// Deletes the file, or each file the specs select; a missing one throws unless safeDelete.
        /// </summary>
        public void DeleteFiles(ICloudStorageConnection connCloud, FileSpecs srcSpecs, bool safeDelete)
        {
            var fs = Open(connCloud);
            foreach (var file in FindFiles(fs, connCloud, srcSpecs, safeDelete))
                PerFile(srcSpecs, "Delete of " + file.Value.FullPath, () =>
                {
                    fs.DeleteFile(file.Value.FullPath);
                    FireInfo("Deleted " + file.Value.FullPath, true);
                });
        }

        [Obsolete("Use DeleteFiles instead")]
        public void DeleteAll(ICloudStorageConnection connStorage, FileSpecs specs)
        {
            DeleteFiles(connStorage, specs, true);
        }

        /// <summary>
        /// Deletes the folder with all it holds; a missing folder throws unless safeDelete.
        /// </summary>
        public void DeleteFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool safeDelete)
        {
            var fs = Open(connCloud);
            string path = RemotePath(connCloud, srcFileSpecs);
            var item = fs.GetItem(path);
            if (item == null || !item.IsDirectory)
            {
                if (safeDelete) return;
                throw new DirectoryNotFoundException("Remote folder not found: " + path);
            }
            DeleteRemoteTree(fs, path);
            FireInfo("Deleted folder " + path);
        }

        /// <summary>
        /// FTP has no buckets: a bucket is a folder.
        /// </summary>
        public void DeleteBucket(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safeDelete)
        {
            DeleteFolder(srcAcct, srcSpecs, safeDelete);
        }

        /// <summary>
        /// Creates the folder and any missing parent; an existing one throws unless ignoreifExist.
        /// </summary>
        public void CreateFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool ignoreifExist)
        {
            var fs = Open(connCloud);
            string path = RemotePath(connCloud, srcFileSpecs);
            if (fs.GetItem(path) != null)
            {
                if (ignoreifExist) return;
                throw new IOException("Remote folder already exists: " + path);
            }
            CreateRemoteFolders(fs, path);
            FireInfo("Created folder " + path);
        }

        public void CreateBucket(ICloudStorageConnection conn, FileSpecs srcSpecs, bool safeCreate)
        {
            CreateFolder(conn, srcSpecs, safeCreate);
        }

        public bool BucketExists(ICloudStorageConnection conn, string bucketName)
        {
            var item = Open(conn).GetItem(((FtpStorageConnection)conn).ResolvePath(bucketName));
            return item != null && item.IsDirectory;
        }

        public bool Exists(ICloudStorageConnection conn, string pathOrPattern)
        {
            return Exists(conn, new FileSpecs(pathOrPattern));
        }

        /// <summary>
        /// With a pattern: whether any file matches; else whether the file or folder is there.
        /// </summary>
        public bool Exists(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            var fs = Open(conn);
            if (fileSpecs.CheckForPattern)
                return FindFiles(fs, conn, fileSpecs, true).Count > 0;
            return fs.GetItem(RemotePath(conn, fileSpecs)) != null;
        }

        /// <summary>
        /// Size (also "BinarySize"), ModifiedDate, CreatedDate (FTP keeps none: the modified
        /// date), DoesExists, DoesFolderExists, IsFolderEmpty, FileCount, Owner or Permissions of
        /// the file or folder. A missing file gives null when safe.
        /// </summary>
        public object GetCloudFileProperty(ICloudStorageConnection conn, FileSpecs srcSpecs, string propName, bool safe)
        {
            var fs = Open(conn);
            string path = RemotePath(conn, srcSpecs);
            switch ((propName ?? "").ToUpperInvariant())
            {
                case "DOESEXISTS":
                case "EXISTS":
                    return Exists(conn, srcSpecs);
                case "DOESFOLDEREXISTS":
                    var folder = fs.GetItem(path);
                    return folder != null && folder.IsDirectory;
                case "ISFOLDEREMPTY":
                    return fs.List(path).Count == 0;
                case "FILECOUNT":
                    return FindFiles(fs, conn, srcSpecs, safe).Count;
            }

            var item = fs.GetItem(path);
            if (item == null)
            {
                if (safe) return null;
                throw new FileNotFoundException("Remote file not found: " + path, path);
            }
            switch (propName.ToUpperInvariant())
            {
                case "SIZE":
                case "BINARYSIZE":
                    return item.Size;
                case "MODIFIEDDATE":
                case "CREATEDDATE":
                    return item.ModifiedUtc;
                case "OWNER":
                    return item.Owner;
                case "PERMISSIONS":
                    return item.Permissions;
                default:
                    throw new NotSupportedException("File property " + propName + " is not available for FTP/SFTP.");
            }
        }

        /// <summary>
        /// Output of the command; with safe a failure is reported as a warning and gives null.
        /// </summary>
        public string ExecuteCommand(ICloudStorageConnection conn, string command, bool safe)
        {
            try
            {
                return Open(conn).Execute(command);
            }
            catch (Exception ex) when (safe)
            {
                FireWarning("Command failed: " + ex.Message);
                return null;
            }
        }
        #endregion

        #region Listing
        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool filter = true)
        {
            var list = FindFiles(Open(conn1), conn1, specs, !specs.ThrowErrorIfFolderMissing).Select(f => ToCloudObject(f.Value));
            return (specs.MaxItems > 0 ? list.Take(specs.MaxItems) : list).ToList();
        }

        [Obsolete("Use other overload with FileSpecs as parameter instead")]
        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, string path, bool recursive, bool filter = true, bool includeFolder = false, int maxitem = 0)
        {
            return GetBlobInfoList(conn1, new FileSpecs(path) { Recursive = recursive, MaxItems = maxitem }, filter);
        }

        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs)
        {
            return GetBlobInfo(conn, specs, false);
        }

        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs, bool safe)
        {
            string path = RemotePath(conn, specs);
            var item = Open(conn).GetItem(path);
            if (item == null && !safe)
                throw new FileNotFoundException("Remote file not found: " + path, path);
            return item == null ? null : ToCloudObject(item);
        }

        /// <summary>
        /// The folders at the top (DefaultDirectory or "/") stand for buckets.
        /// </summary>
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
                (conn, s) => Open(conn).List(((FtpStorageConnection)conn).ResolvePath("")).Where(i => i.IsDirectory),
                (obj, s) => new CloudObjectBase(((FtpItem)obj).Name, ((FtpItem)obj).Name) { IsBucket = true, IsFolder = true, InnerObject = obj },
                obj => ((FtpItem)obj).Name, safe);
        }

        public CloudObjectBase GetContainerInfo(ICloudStorageConnection conn1, FileSpecs specs)
        {
            return GetContainerInfoBase(conn1, specs, GetContainerInfoList);
        }

        /// <summary>
        /// The selected files as CreateFileInfoTable rows (the folders too with FetchDirectory,
        /// only those with ExcludeFiles), sorted, filtered by WhereClause and paged as the specs
        /// say.
        /// </summary>
        public DataTable GetBlobListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            var fs = Open(conn1);
            var items = new List<FtpItem>();
            if (!specs.ExcludeFiles)
                items.AddRange(FindFiles(fs, conn1, specs, !specs.ThrowErrorIfFolderMissing).Select(f => f.Value));
            if (specs.FetchDirectory)
                items.AddRange(FindFolders(fs, RemoteFolder(conn1, specs), specs));

            var dt = CreateFileInfoTable();
            foreach (var item in items)
            {
                var row = AddRow(dt, item);
                row["ExtensionName"] = item.IsDirectory ? "" : Path.GetExtension(item.Name);
                row["FileSize"] = item.Size;
            }
            return SortAndPage(dt, specs, maxitem);
        }

        public DataTable GetFolderListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            var dt = CreateFolderInfoTable();
            foreach (var item in FindFolders(Open(conn1), RemoteFolder(conn1, specs), specs))
                AddRow(dt, item);
            return SortAndPage(dt, specs, maxitem);
        }

        private static DataRow AddRow(DataTable dt, FtpItem item)
        {
            var row = dt.NewRow();
            row["FileName"] = item.FullPath;
            row["ShortName"] = item.Name;
            if (item.ModifiedUtc != null)
            {
                row["LastModifiedTimeInUTC"] = item.ModifiedUtc.Value;
                row["LastModifiedTimeLocal"] = DateTime.SpecifyKind(item.ModifiedUtc.Value, DateTimeKind.Utc).ToLocalTime();
                row["LastModifiedTimeInUTCDays"] = (int)(DateTime.UtcNow - item.ModifiedUtc.Value).TotalDays;
            }
            row["Owner"] = item.Owner;
            row["Permissions"] = item.Permissions;
            dt.Rows.Add(row);
            return row;
        }

        private static DataTable SortAndPage(DataTable dt, FileSpecs specs, int maxitem)
        {
            var view = dt.DefaultView;
            if (specs.EnableSort)
                view.Sort = SortColumn(dt, specs.SortBy) + (specs.SortDirection == SortDirection.Descending ? " DESC" : " ASC");
            if (!string.IsNullOrEmpty(specs.WhereClause))
                view.RowFilter = specs.WhereClause;
            var ret = view.ToTable();
            int max = maxitem > 0 ? maxitem : specs.MaxItemsAfterSort;
            return max > 0 || specs.SkipItems > 0 ? DataHelper.TopDataRow(ret, max, specs.SkipItems) : ret;
        }

        private static string SortColumn(DataTable dt, FileProperty sortBy)
        {
            switch (sortBy)
            {
                case FileProperty.Size:
                case FileProperty.FileSize:
                    return dt.Columns.Contains("FileSize") ? "FileSize" : "FileName";
                case FileProperty.LastModifiedDate:
                case FileProperty.LastModifiedDateUtc:
                case FileProperty.CreationDate:
                case FileProperty.CreationDateUtc:
                    return "LastModifiedTimeInUTC";
                default:
                    return dt.Columns.Contains(sortBy.ToString()) ? sortBy.ToString() : "FileName";
            }
        }
        #endregion

        #region Not available for FTP/SFTP
        public void SetFileProperties(ICloudStorageConnection conn1, FileSpecs specs, bool safe, bool resetMeta, bool resetTags) { throw NotAvailable(); }
        public void SetPermission(ICloudStorageConnection conn, FileSpecs srcSpecs, string cannedAcl, List<string> grants, string objectType, bool safe, bool reset) { throw NotAvailable(); }
        public void CreateSnapshot(ICloudStorageConnection conn1, FileSpecs srcSpecs) { throw NotAvailable(); }
        public void KillCopyOrMove(ICloudStorageConnection conn1, FileSpecs srcSpecs) { throw NotAvailable(); }

        private static Exception NotAvailable([System.Runtime.CompilerServices.CallerMemberName] string member = "")
        {
            return new NotSupportedException(member + " is not available for FTP/SFTP storage.");
        }
        #endregion
    }
}
