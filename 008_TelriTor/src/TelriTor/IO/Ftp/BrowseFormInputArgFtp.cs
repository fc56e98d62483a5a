// Browse-dialog input bound to an FTP/SFTP connection, written from its callers (BrowseFtpFile
// and the Secure FTP task page); the state handling is the cloud base class's.
using TelriTor.Common.UI.Dialogs;

namespace TelriTor.IO.Ftp
{
    public class BrowseFormInputArgFtp : BrowseFormInputArgCloud
    {
        public BrowseFormInputArgFtp(FtpStorageConnection conn, string path)
            : base(conn, path)
        {
        }
    }
}
