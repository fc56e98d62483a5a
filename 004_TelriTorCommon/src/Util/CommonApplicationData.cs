using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace TelriTor.Common.IO
{
    /// <summary>
    /// A folder for data shared by all users (&lt;base&gt;\&lt;company&gt;\&lt;application&gt;), created on
    /// construction and opened to the machine's users so any of them can write licence files.
    /// </summary>
    public class CommonApplicationData
    {
        public CommonApplicationData(string companyFolder, string applicationFolder, string basePath)
        {
            ApplicationFolderPath = Path.Combine(Path.Combine(basePath, companyFolder), applicationFolder);
            Directory.CreateDirectory(ApplicationFolderPath);
            if (IsWindows)
            {
                DirectoryInfo dir = new DirectoryInfo(ApplicationFolderPath);
                DirectorySecurity security = dir.GetAccessControl();
                security.AddAccessRule(new FileSystemAccessRule(UsersSid, FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                dir.SetAccessControl(security);
            }
        }

        public string ApplicationFolderPath { get; private set; }

        /// <summary>
        /// Gives the machine's users full control of the file. Other systems have no ACLs to set.
        /// </summary>
        public static void GrantAccessToFile(string file)
        {
            if (!IsWindows) return;
            FileSecurity security = File.GetAccessControl(file);
            security.AddAccessRule(new FileSystemAccessRule(UsersSid, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(file, security);
        }

        static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        static SecurityIdentifier UsersSid
        {
            get { return new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null); }
        }
    }
}
