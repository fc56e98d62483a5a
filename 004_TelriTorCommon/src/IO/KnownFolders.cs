using System;
using System.IO;

namespace TelriTor.Common.IO
{
    /// <summary>
    /// Well-known folders of the machine or the current user.
    /// </summary>
    public enum KnownFolder
    {
        /// <summary>
        /// The folder that holds the users' profile folders.
        /// </summary>
        UserProfiles,
        /// <summary>
        /// The current user's roaming application data folder.
        /// </summary>
        RoamingAppData
    }

    public static class KnownFolders
    {
        public static string GetPath(KnownFolder folder)
        {
            switch (folder)
            {
                case KnownFolder.UserProfiles:
                    return Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                case KnownFolder.RoamingAppData:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                default:
                    throw new ArgumentOutOfRangeException("folder");
            }
        }
    }
}
