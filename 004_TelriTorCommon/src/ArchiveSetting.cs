/*
 * Holds the settings for archiving into a folder and turns a folder path template with {{...}}
 * placeholders into a real path for a given time and data root. FolderPathWithoutPlaceholder
 * expands the template on its first read, using the current time and the DataRoot field. Once a
 * path that contains placeholders has been expanded, later reads return that cached result.
 * Calling ExpandPlaceHolders again with another time refreshes the cache.
 */
using System;

namespace TelriTor.Common
{
    public class ArchiveSetting
    {
        public bool CreateMissingFolder=true;
        public ArchiveMethod Method;
        public bool AppendTimeStampToFile;
        public String FolderPath;
        public Action<String> FolderCreateFun;
        public int DeleteOlderThan = 0;

        public const string PH_DD = "{{DD}}";
        public const string PH_MM = "{{MM}}";
        public const string PH_MON = "{{MON}}";
        public const string PH_YY = "{{YY}}";
        public const string PH_YYYY = "{{YYYY}}";
        public const string PH_HH = "{{HH}}";
        public const string PH_HH12 = "{{HH12}}";
        public const string PH_HH24 = "{{HH24}}";
        public const string PH_MI = "{{MI}}";
        public const string PH_SS = "{{SS}}";
        public const string PH_MS = "{{MS}}";
        public const string PH_US = "{{US}}";
        public const string PH_ROOT = "{{DATAROOT}}";
        public String DataRoot;
        /// <summary>
        /// Set only after a path that contains placeholders has been expanded, so paths without
        /// placeholders are checked again on every read.
        /// </summary>
        private bool _ExpendedPlaceHolders;
        private string _FolderPathWithoutPlaceholder;

        public void ExpandPlaceHolders(string dataRoot, DateTime dt)
        {
            // A null or empty path is stored as it is, and the expanded flag stays false.
            if (String.IsNullOrEmpty(FolderPath)) { _FolderPathWithoutPlaceholder = FolderPath; return; }

            if (!FolderPath.Contains("{{")) { _FolderPathWithoutPlaceholder = FolderPath; return; }

            // An empty argument falls back to the DataRoot field. If that is also empty or null,
            // {{DATAROOT}} is removed from the path.
            if (String.IsNullOrEmpty(dataRoot))
            {
                dataRoot = DataRoot;
            }

            // DD is not zero-padded, while the other parts are; for 5 Mar 2024 14:07,
            // "{{DD}}-{{MM}}" becomes "5-03". HH12 gives the 12-hour value, and MON uses the
            // current culture's month name.
            String logPath = FolderPath
                .Replace(PH_DD, dt.Day.ToStringInvariant())
                .Replace(PH_MM, dt.ToString("MM"))
                .Replace(PH_MON, dt.ToString("MMM"))
                .Replace(PH_YY, dt.ToString("yy"))
                .Replace(PH_YYYY, dt.ToString("yyyy"))
                .Replace(PH_HH, dt.ToString("HH"))
                .Replace(PH_HH12, dt.ToString("hh"))
                .Replace(PH_HH24, dt.ToString("HH"))
                .Replace(PH_MI, dt.ToString("mm"))
                .Replace(PH_SS, dt.ToString("ss"))
                .Replace(PH_MS, dt.ToString("fff"))
                .Replace(PH_US, dt.ToString("ffff"))
                .Replace(PH_ROOT, dataRoot)
                ;
            // The result and the flag are cached together, so the getter expands the path only
            // once.
            _FolderPathWithoutPlaceholder = logPath;
            _ExpendedPlaceHolders = true;
        }

        public String FolderPathWithoutPlaceholder
        {
            get
            {
                // The first read expands the path with DateTime.Now, so the path reflects the time
                // of that first read and not of later ones.
                if (!_ExpendedPlaceHolders) { ExpandPlaceHolders("", DateTime.Now); }
                // Without this, a null or empty cache would be returned in place of the raw
                // FolderPath.
                if (String.IsNullOrEmpty(_FolderPathWithoutPlaceholder)) return FolderPath;

                return _FolderPathWithoutPlaceholder;
            }
        }
    }
}
