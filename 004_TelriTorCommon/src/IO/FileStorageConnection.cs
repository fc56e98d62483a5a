/*
 * Lets local paths be used through the stream and cloud storage connection and helper interfaces.
 * FileStorageConnection keeps one Path as its connection string, hands out text readers and
 * writers through FileHelper, and creates a FileStorageHelper. The helper maps storage calls onto
 * local files through FileSpecs paths: property queries, existence checks, copies in either
 * direction, deletes and new files.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.IO
{
    public class FileStorageConnection : ConnectionPropBag, IStreamConnection, ICloudStorageConnection, ISupportTableList
    {
        /// <summary>
        /// Serves as the connection string once Init has wired the two conversions.
        /// </summary>
        public String Path;

        public FileStorageConnection()
            : base(null, null)
        {
            Init();
        }
        /// <summary>
        /// Does not call Init, so Path stays unset unless the given delegates write it.
        /// </summary>
        public FileStorageConnection(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps)
            : base(funcPropsToToConnString, funcConnStringToProps)
        {
        }
        void Init()
        {
            // The two delegates make the connection string and Path the same text; the safe flag
            // is ignored when converting back.
            FuncConnStringToProps = cs => Path = cs;
            FuncPropsToConnString = (safe) => { return Path; };
        }
        /// <summary>
        /// Opens through FileHelper with zip support; the caller owns the returned reader and
        /// disposes it.
        /// </summary>
        public TextReader GetStreamReader(FileSpecs specs)
        {
            return FileHelper.GetReadStreamWithZipSupport(specs);
        }
        public TextWriter GetStreamWriter(FileSpecs specs)
        {
            return FileHelper.GetWriteStreamWithZipSupport(specs);
        }


        public System.Collections.ArrayList GetTables()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a new helper on each call; the helper is not given this connection.
        /// </summary>
        public ICloudStorageHelper CreateHelper()
        {
            return new FileStorageHelper(CloudType.File);
        }
    }

    public class FileStorageHelper : CloudStorageHelper, ICloudStorageHelper
    {
        public FileStorageHelper() : base(CloudType.File) { }
        public FileStorageHelper(CloudType type) : base(type) { }

        /// <summary>
        /// Always File, whatever type was passed to the constructor.
        /// </summary>
        public CloudType CloudType
        {
            get
            {
                return CloudType.File;
            }
        }

        /// <summary>
        /// Names are matched without regard to case by upper-casing them first: size becomes SIZE
        /// and reads FileProperty.Size, the same as BINARYSIZE. CONTENT[DIRECT] reads raw bytes
        /// from the full path and ignores safe. Any other name throws NotImplementedException
        /// carrying the upper-cased name, and a null name throws before any check.
        /// </summary>
        public object GetCloudFileProperty(ICloudStorageConnection conn, FileSpecs srcSpecs, string propName, bool safe)
        {
            propName = propName.ToUpperInvariant();

            if (propName == "FILECOUNT")
                return FileHelper.GetFileProperty(srcSpecs, FileProperty.FileCount, safe);
            else if (propName == "SIZE" || propName == "BINARYSIZE")
                return FileHelper.GetFileProperty(srcSpecs, FileProperty.Size, safe);
            else if (propName == "EXISTS")
                return FileHelper.GetFileProperty(srcSpecs, FileProperty.Exists, safe);
            else if (propName == "CONTENT")
                return FileHelper.GetFileProperty(srcSpecs, FileProperty.Content, safe);
            else if (propName == "CONTENT[DIRECT]")
                return FileHelper.GetFileDataAsByteArray(srcSpecs.FullPath());

            else
                throw new NotImplementedException(propName);
        }

        public string ExecuteCommand(ICloudStorageConnection conn, string command, bool safe)
        {
            throw new NotImplementedException();
        }

        public void CreateBucket(ICloudStorageConnection conn, FileSpecs srcSpecs, bool safeCreate)
        {
            throw new NotImplementedException();
        }

        public void DeleteBucket(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safeDelete)
        {
            throw new NotImplementedException();
        }

        public void RenameBlob(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool safeRename)
        {
            throw new NotImplementedException();
        }

        public void CopyOrMove(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, ICloudStorageConnection tgtAcct, FileSpecs tgtSpecs, bool deleteSrcAfterCopy, bool safeOp)
        {
            throw new NotImplementedException();
        }

        public bool Exists(ICloudStorageConnection conn, string pathOrPattern)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Checks OriginalPath only; the connection is not used.
        /// </summary>
        public bool Exists(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            return FileHelper.FileExists(fileSpecs.OriginalPath);
        }

        /// <summary>
        /// Copies one local file to another, both taken from OriginalPath; the connection argument
        /// is not used. With deleteWhenDone the source is deleted only after the copy succeeds,
        /// which makes the call a move.
        /// </summary>
        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            bool isTgtSpecsDir = tgtSpecs.IsFolder || Directory.Exists(tgtSpecs.OriginalPath);

            string targetFile = tgtSpecs.OriginalPath;
            string sourceFile = srcSpecs.OriginalPath;

            // A target flagged as a folder, or naming an existing directory, gets the source file
            // name: source C:\in\a.csv and target C:\out give C:\out\a.csv.
            if (isTgtSpecsDir)
                targetFile = Path.Combine(targetFile, Path.GetFileName(sourceFile));

            // SkipIfExists skips the copy only when the target file already exists.
            if (tgtSpecs.OverwriteAction == OverwriteAction.SkipIfExists && File.Exists(targetFile))
                return;

            // Overwrites only under AlwaysOverwrite; for any other action that gets here, an
            // existing target makes File.Copy throw IOException.
            File.Copy(sourceFile, targetFile, tgtSpecs.OverwriteAction == OverwriteAction.AlwaysOverwrite);

            if (deleteWhenDone)
                File.Delete(sourceFile);
        }

        public void DownloadCloudStorageToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            throw new NotImplementedException();
        }

        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, ArchiveSetting archiveSetting)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both ends are local paths, so an upload is the same copy; tgtConn fills the connection
        /// parameter, which the copy does not use.
        /// </summary>
        public void UploadLocalToCloudStorage(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs, bool deleteWhenDone)
        {
            DownloadCloudStorageToLocal(tgtConn, srcSpecs, tgtSpecs, deleteWhenDone);
        }

        /// <summary>
        /// Deletion and the safe flag are handled entirely by FileHelper.DeleteFiles.
        /// </summary>
        public void DeleteFiles(ICloudStorageConnection connCloud, FileSpecs srcSpecs, bool safeDelete)
        {
            bool isOK = FileHelper.DeleteFiles(srcSpecs, safeDelete);
        }

        public void DeleteAll(ICloudStorageConnection connStorage, FileSpecs specs)
        {
            throw new NotImplementedException();
        }

        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs)
        {
            throw new NotImplementedException();
        }

        public CloudObjectBase GetBlobInfo(ICloudStorageConnection conn, FileSpecs specs, bool safe)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool filter = true)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CloudObjectBase> GetBlobInfoList(ICloudStorageConnection conn1, string path, bool recursive, bool filter = true, bool includeFolder = false, int maxitem = 0)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1, FileSpecs specs, bool safe)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CloudObjectBase> GetContainerInfoList(ICloudStorageConnection conn1, FileSpecs specs)
        {
            throw new NotImplementedException();
        }

        public CloudObjectBase GetContainerInfo(ICloudStorageConnection conn1, FileSpecs specs)
        {
            throw new NotImplementedException();
        }

        public System.Data.DataTable GetBlobListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            throw new NotImplementedException();
        }

        public System.Data.DataTable GetFolderListAsDataTable(ICloudStorageConnection conn1, FileSpecs specs, bool filterByName = true, int maxitem = 0)
        {
            throw new NotImplementedException();
        }

        public void SetFileProperties(ICloudStorageConnection conn1, FileSpecs specs, bool safe, bool resetMeta, bool resetTags)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// With safe set, an existing file is left untouched and nothing is written. Otherwise
        /// contentOrPath is written to OriginalPath in the spec's encoding, replacing any existing
        /// file.
        /// </summary>
        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe)
        {
            string path = tgtSpecs.OriginalPath;
            if (safe && FileHelper.FileExists(path))
                return;

            FileHelper.WriteToFile(path, contentOrPath, tgtSpecs.Encoding, true, false, OverwriteAction.AlwaysOverwrite);
        }

        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath, bool safe, bool append, bool isfile)
        {
            throw new NotImplementedException();
        }

        public bool BucketExists(ICloudStorageConnection conn, string bucketName)
        {
            throw new NotImplementedException();
        }

        public void CreateNewFile(ICloudStorageConnection conn1, FileSpecs tgtSpecs, string contentOrPath)
        {
            throw new NotImplementedException();
        }

        public void SetPermission(ICloudStorageConnection conn, FileSpecs srcSpecs, string cannedAcl, List<string> grants, string objectType, bool safe, bool reset)
        {
            throw new NotImplementedException();
        }

        public void CreateSnapshot(ICloudStorageConnection conn1, FileSpecs srcSpecs)
        {
            throw new NotImplementedException();
        }

        public void KillCopyOrMove(ICloudStorageConnection conn1, FileSpecs srcSpecs)
        {
            throw new NotImplementedException();
        }

        public Stream GetReadStream(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safe)
        {
            throw new NotImplementedException();
        }

        public System.IO.Stream GetWriteStream(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            throw new NotImplementedException();
        }

        public void DeleteFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool safeDelete)
        {
            throw new NotImplementedException();
        }

        public void CreateFolder(ICloudStorageConnection connCloud, FileSpecs srcFileSpecs, bool ignoreifExist)
        {
            throw new NotImplementedException();
        }
    }

}
