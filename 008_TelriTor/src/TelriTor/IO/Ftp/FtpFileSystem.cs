// The open session of an FtpStorageConnection, written from what FtpStorageHelper asks of a
// server: SFTP through SSH.NET (SftpFileSystem), FTP and FTPS through FluentFTP
// (ClassicFtpFileSystem).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TelriTor.IO.Ftp
{
    /// <summary>
    /// One entry of a remote folder.
    /// </summary>
    public class FtpItem
    {
        public string Name;
        public string FullPath;
        public bool IsDirectory;
        public long Size;
        public DateTime? ModifiedUtc;
        public string Owner;
        public string Permissions;
    }

    /// <summary>
    /// Remote paths are absolute ('/' between parts); the helper resolves relative ones first.
    /// </summary>
    public abstract class FtpFileSystem : IDisposable
    {
        public abstract bool IsConnected { get; }

        /// <summary>
        /// Files and folders directly in the folder, without "." and "..".
        /// </summary>
        public abstract List<FtpItem> List(string folder);

        /// <summary>
        /// The file or folder at path, or null when there is none.
        /// </summary>
        public abstract FtpItem GetItem(string path);

        public abstract void Download(string path, Stream target);
        public abstract void Upload(Stream source, string path, bool append);
        public abstract void DeleteFile(string path);
        public abstract void CreateDirectory(string path);

        /// <summary>
        /// Removes an empty folder.
        /// </summary>
        public abstract void DeleteDirectory(string path);

        public abstract void Rename(string path, string newPath);
        public abstract void SetModifiedTime(string path, DateTime utc);

        /// <summary>
        /// Runs a command on the server (SSH shell for SFTP, raw command for FTP) and returns its
        /// output.
        /// </summary>
        public abstract string Execute(string command);

        public abstract void Dispose();

        /// <summary>
        /// Copies with at most kbPerSec KB each second (0 means no limit).
        /// </summary>
        protected static void Copy(Stream source, Stream target, int kbPerSec)
        {
            var buffer = new byte[81920];
            var watch = Stopwatch.StartNew();
            long total = 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                target.Write(buffer, 0, read);
                total += read;
                if (kbPerSec > 0)
                {
                    long wait = total * 1000 / (kbPerSec * 1024L) - watch.ElapsedMilliseconds;
                    if (wait > 0) Thread.Sleep((int)wait);
                }
            }
        }
    }
}
