// File specs of the Secure FTP task, written from its callers (the task's spec getters and
// TransferTaskBase): a FileSpecs that carries the FTP overwrite action.
using TelriTor.Common;

namespace TelriTor.IO.Ftp
{
    /// <summary>
    /// FtpStorageHelper reads ActionOnExistingFiles in place of OverwriteAction for these specs.
    /// </summary>
    public class FtpFileSpecs : FileSpecs
    {
        public FileOverwriteAction ActionOnExistingFiles;

        public FtpFileSpecs(bool isFolder, string path, string searchPattern = "", string pathdelimiter = null)
            : base(isFolder, path, searchPattern, pathdelimiter)
        {
        }
    }
}
