/*
 * Holds a source or target path for file operations together with its transfer options: the path
 * split into folder, file name and wildcard pattern, name and age filters, sort and paging limits,
 * text encoding, sync lookups, logging and cancellation. SetPath and SetPathInfo parse the path
 * once and fill OriginalPath, PathDelimiter, IsFolder, FolderPath, FileName, PatternText and
 * Pattern. FullPath and its variants rebuild strings from those fields afterwards. The static
 * helpers (Combine, the trim and ensure slash methods, GetLastPart, RemoveLastPart) treat both '\'
 * and '/' as separators. Clone is a shallow copy, so lists, dictionaries and delegates are shared
 * with the copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.Common.Cloud;
using TelriTor.Common.ConsoleApp;
using TelriTor.Common.Data;
using TelriTor.Common.Text;
using TelriTor.Common.Threading;
using TelriTor.Common.Web;

namespace TelriTor.Common
{

    public class FileSpecs
    {
        public FileSpecs() {}
        /// <summary>
        /// SetPath decides folder or file from a trailing separator, then parses the path.
        /// </summary>
        public FileSpecs(string path) { SetPath(path); }

        /// <summary>
        /// searchPattern is appended to path to form OriginalPath. A null or empty pathdelimiter is
        /// inferred from that combined text.
        /// </summary>
        public FileSpecs(bool isFolder, string path, string searchPattern = "", string pathdelimiter = null, bool patternIsRegx = false)
        {
            SetPathInfo(isFolder, path, searchPattern, pathdelimiter, patternIsRegx);
        }

        public Func<string, string> ReplacePlaceholdersFunc;

        public List<Stream> SubStreams;

        public string SubItem;
        /// <summary>
        /// Separator characters accepted by every static helper here: backslash and forward slash.
        /// </summary>
        public static char[] Parts = new[] { '\\', '/' };
        public FileCompressionType CompressionType;
        public FileFormat FileFormat;

        private int _skipItems = 0;
        public int SkipItems
        {
            get { return _skipItems; }
            set { _skipItems = value; }
        }

        private int _maxItems = 0;

        /// <summary>
        /// While EnableSort is set this reports 0, so no limit is applied before sorting; the
        /// stored limit stays readable through MaxItemsAfterSort.
        /// </summary>
        public int MaxItems
        {
            get { return EnableSort ? 0 : _maxItems; }
            set { _maxItems = value; }
        }

        public int MaxItemsAfterSort
        {
            get { return _maxItems; }
        }
         /// <summary>
         /// UTF-8 unless SetEncoding or the EncodingType setter replaces it.
         /// </summary>
         Encoding _encoding=Encoding.UTF8;
        public Encoding Encoding
        {
           get { return _encoding; }
            set { _encoding = value; }
        }

        public bool UsePartialExtWhileTransfer;
        public bool KeepPartialFile;

        public string ExcludeRegXPattern;
        public string IncludeRegXPattern;
        public bool TreatRegXForFullPath;
        public bool EnableSort;
        public FileProperty SortBy;
        public SortDirection SortDirection;
        public bool ContinueOnError;
        public bool Append;

        public string InitialType;
        public long InitialSize;
        Dictionary<string, object> _fetchSettings;
        /// <summary>
        /// Created lazily on first read, so callers never get null.
        /// </summary>
        public Dictionary<string, object> FetchSettings
        {
            get
            {
                if (_fetchSettings == null)
                    _fetchSettings = new Dictionary<string, object>();

                return _fetchSettings;
            }
        }

        public bool IncludePendingCopy = true;

        public bool FetchExtendedInfo;

        public bool ExcludeFiles;
        public bool FetchVirtualDirectory;

        public bool FetchDirectory;
        public bool InMemory;
        public bool FetchCopyStatus;

        public bool FetchMetaData;
        public bool FetchUncommitted;
        public bool ExcludeNonCopy;
        public bool IncludeSuccessCopy;
        public bool IncludeFailedCopy;
        public bool IncludeAbortCopy;

        public FileIncludeType FileIncType;
        public string PrefixString;


        private string _pathDelimiter;

        /// <summary>
        /// Written only by SetPathInfo: either the delimiter passed in, or one derived from
        /// OriginalPath.
        /// </summary>
        public string PathDelimiter
        {
            get { return _pathDelimiter; }
            private set { _pathDelimiter = value; }
        }

        private string _folderPath;

        public string FolderPath
        {
            get { return _folderPath; }
            private set { _folderPath = value; }
        }

        /// <summary>
        /// Built by SetPathInfo from PatternText and reset to null on every parse; CheckForPattern
        /// just tests it for null.
        /// </summary>
        public Wildcard Pattern;

        public bool CheckForPattern
        {
            get { return Pattern != null; }
        }

        public bool PatternIsRegX { get; private set; }
        private string _patternText;
        public string PatternText
        {
            get { return _patternText; }
        }

        public string FileName;
        public bool Recursive;

        public bool YesToAllSet;
        public Func<ConfirmPromptRequest, ConfirmPromptResponse> ConfirmHandler;

        public Boolean ThrowErrorIfFolderMissing = true;
        public bool IsFolder;

        public OverwriteAction OverwriteAction;
        public bool CreateTargetFolder;
        public ILogger Logger;

        public void LogInfo(string msg)
        {
            if (Logger != null)
                Logger.FireInfo(msg);
        }

        public override string ToString()
        {
            return OriginalPath;
        }

        /// <summary>
        /// Unlike LogInfo, errors and warnings also go to the console even when no Logger is
        /// attached.
        /// </summary>
        public void LogError(string msg)
        {
            if (Logger != null)
                Logger.FireError(msg);
            ConsoleUtil.WriteLine(msg, ConsoleColor.Red);
        }

        public void LogWarning(string msg)
        {
            if (Logger != null)
                Logger.FireWarning(msg);
            ConsoleUtil.WriteLine(msg, ConsoleColor.Yellow);
        }

        /// <summary>
        /// MemberwiseClone copies field references, so SubStreams, FetchSettings (once created),
        /// the sync lookups and the handlers are shared. A non-empty newpath is re-parsed on the
        /// copy while all other options are kept.
        /// </summary>
        public FileSpecs Clone(string newpath = "")
        {
            FileSpecs newFile = (FileSpecs)MemberwiseClone();
            if (!string.IsNullOrEmpty(newpath))
                newFile.SetPath(newpath);
            return newFile;
        }

        public string OriginalPath;

        public void IfFolderSetWildcard(bool force = false)
        {

            if (IsFolder)
            {
                SetPath(OriginalPath + "*");
                return;
            }
            if (force)
                SetPath(OriginalPath.Trim(Parts) + PathDelimiter + "*");

        }
        DateTime _lastModifiedDateUtc;
        private string _excludeOlderThan;
        private string _excludeNewerThan;
        private bool _yesPropSet;


        /// <summary>
        /// The local file's timestamp is read through a deferred function, so the disk is touched
        /// only when an age filter is actually set.
        /// </summary>
        public bool ExcludeFlagsMatchForAge(string localPath)
        {
            Func<DateTime> fileTimestampFunc=() => FileHelper.GetLastModifiedDateUtc(localPath);
             return this.ExcludeFlagsMatchForAge(_lastModifiedDateUtc, fileTimestampFunc);
        }

        /// <summary>
        /// Returns true when the item must be excluded: newer than ExcludeNewerThan or older than
        /// ExcludeOlderThan. When fileTimestampFunc is given it replaces timestampUtc, and
        /// timestampFetched makes sure it is called at most once across both checks.
        /// </summary>
        bool ExcludeFlagsMatchForAge(DateTime timestampUtc, Func<DateTime> fileTimestampFunc = null)
        {
            var isOpt = this;
            var timestampFetched = false;
            //we want last modffied date

            if (!string.IsNullOrEmpty(isOpt.ExcludeNewerThan))
            {
                //"yyyy-MM-dd"
                var dt = str_date(isOpt.ExcludeNewerThan);
                if (fileTimestampFunc != null)
                {
                    timestampFetched = true;
                    timestampUtc = fileTimestampFunc();
                }

                // Strict comparison, so a timestamp exactly at the limit is not excluded.
                if (timestampUtc > dt)
                {
                    return true; //Dont include
                }

            }

            if (!string.IsNullOrEmpty(isOpt.ExcludeOlderThan))
            {
                //"yyyy-MM-dd"
                var dt = str_date(isOpt.ExcludeOlderThan);

                // Reuses the timestamp already fetched by the newer-than check.
                if (!timestampFetched && fileTimestampFunc != null)
                {
                    timestampUtc = fileTimestampFunc();
                }

                if (timestampUtc < dt)
                {
                    return true; //Dont include
                }
            }

            return false;
        }

        /// <summary>
        /// Unless TreatRegXForFullPath is set, only the last segment is tested, e.g.
        /// "a/b/report.csv" is matched as "report.csv". Matching ignores case, and an empty
        /// ExcludeRegXPattern excludes nothing.
        /// </summary>
        public bool ExcludeFlagsMatchForName(string fileName)
        {
            var fName = fileName;
            if (!TreatRegXForFullPath)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    fName = GetLastPart(fileName);
                }
            }


            if (!string.IsNullOrEmpty(ExcludeRegXPattern))
            {
                if (RegxHelper.IsMatchCaseInsensetive(fName, ExcludeRegXPattern)) return true;
            }

            return false;
        }

        /// <summary>
        /// With no include pattern every name is included. Otherwise the same last-segment rule as
        /// the exclude check applies, also ignoring case.
        /// </summary>
        public bool IncludeFlagsMatchForName(string fileName)
        {
            if (string.IsNullOrEmpty(IncludeRegXPattern))
                return true;

            var fName = fileName;
            if (!TreatRegXForFullPath)
            {
                fName = GetLastPart(fileName);
            }

            if (RegxHelper.IsMatchCaseInsensetive(fName, IncludeRegXPattern))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// A trailing "Z" marks the text as already UTC: it is stripped and the parsed value is
        /// kept as is. Other parseable text is converted with ToUniversalTime, which treats an
        /// unspecified kind as local time. Text that does not parse as a date goes to
        /// CommonUtil.ParsePeriod (default 0), and the result is subtracted as milliseconds from
        /// the current UTC time.
        /// </summary>
        static DateTime str_date(string str_date)
        {
            DateTime utc;
            bool utcSet = false;
            if (str_date.EndsWith("Z"))
            {
                str_date = str_date.TrimEnd("Z".ToCharArray());
                utcSet = true;
            }
            DateTime parsedDt;
            if (DateTime.TryParse(str_date, out parsedDt))
            {
                utc = parsedDt;
                if (!utcSet)
                {
                    utc = parsedDt.ToUniversalTime();
                }
            }
            else
            {
                long days = CommonUtil.ParsePeriod(str_date, 0);
                utc = DateTime.UtcNow.AddMilliseconds(-1 * days);
            }
            return utc;
        }
        public bool IncludeFlagsMatch(string localPath)
        {
            return true;
        }

        public bool IncludeFlagsMatch(DateTime fileWriteTimeUtc)
        {
            return true;
        }
        /// <summary>
        /// Cloud objects are included by key name only.
        /// </summary>
        public bool IncludeFlagsMatch(CloudObjectBase info)
        {
            if (IncludeFlagsMatchForName(info.Key)) return true;
           
            return false;
        }

        /// <summary>
        /// Without a last-modified value the age check is skipped. With one, the object's own
        /// timestamp is used and no fetch function is passed. A match on either age or name
        /// excludes the object.
        /// </summary>
        public bool ExcludeFlagsMatch(CloudObjectBase info)
        {
            bool byAge = false;
            if (info.LastModifiedDateUtc != null)
                byAge = ExcludeFlagsMatchForAge(info.LastModifiedDateUtc.Value.UtcDateTime);


            bool byName = ExcludeFlagsMatchForName(info.Key);

            if (byAge || byName) return true;
            return false;
        }


        /// <summary>
        /// A trailing '\' or '/' marks a folder. A null path goes down the file branch, and
        /// SetPathInfo treats it as empty.
        /// </summary>
        public void SetPath(string path)
        {
            if (path != null)
            {
                if (path.EndsWith(@"\") || path.EndsWith("/"))
                {
                    SetPathInfo(true, path);
                    return;
                }
            }

            SetPathInfo(false, path);
        }

        /// <summary>
        /// OriginalPath and the delimiter are set before path is null-normalized, and Pattern is
        /// cleared first so an earlier parse does not leave a stale wildcard behind. URLs are not
        /// split into folder and file name here.
        /// </summary>
        private void SetPathInfo(bool isFolder, string path, string pattern = "", string pathdelimiter = null, bool patternIsRegx = false)
        {
            PatternIsRegX = patternIsRegx;
            OriginalPath = path + pattern;
            if (string.IsNullOrEmpty(pathdelimiter))
               pathdelimiter  = DeterminePathDelimiter(OriginalPath);
            PathDelimiter = pathdelimiter;
            IsFolder = isFolder;
            Pattern = null;

            if (path == null) path = "";
            //find if * is there in a folder or in a file, then assume pattern
            bool hasWildcard = path.IndexOfAny("*?".ToCharArray()) >= 0 || patternIsRegx;
            //Check if folder or ends in folder
            if (isFolder || path.EndsWith(@"\") || path.EndsWith("/") || !string.IsNullOrEmpty(pattern))
            {
                // Folder branch: FolderPath is the path without trailing separators. When no
                // explicit pattern is given but the path itself has a wildcard, the whole trimmed
                // path becomes the pattern, e.g. folder "logs*" gives PatternText "logs*" and an
                // empty FolderPath.
                _patternText = pattern;
                FileName = "";
                FolderPath = path.TrimEnd(new[] { '\\', '/' });
                IsFolder = true;
                if (string.IsNullOrEmpty(pattern))
                {
                    if (hasWildcard)
                    {
                        _patternText = FolderPath;
                        FolderPath = "";
                    }
                }

            }
            else if (!string.IsNullOrEmpty(path))
            {
                // For a file path, a path that GetDirectoryName rejects with ArgumentException
                // falls back to cutting at the last separator. The flag then makes GetFileName
                // take the last segment the same way.
                if (!IsUrl)
                {
                    bool remLastPartHack = false;
                    try
                    {
                        FolderPath = System.IO.Path.GetDirectoryName(path);
                    }
                    catch (ArgumentException)
                    {
                        FolderPath = RemoveLastPart(path, true);
                        remLastPartHack = true;
                    }

                    // When the delimiter is backslash, forward slashes in the folder part are
                    // normalized to it.
                    if (FolderPath != null)
                        if (pathdelimiter == @"\")
                            FolderPath = FolderPath.Replace("/", "\\");

                    FileName = GetFileName(path, remLastPartHack);
                    if (FileName != null)
                        if (FileName.IndexOfAny("*?".ToCharArray()) >= 0)
                        {
                            _patternText = FileName;
                            FileName = "";
                        }
                }
            }

            // The wildcard always ignores case; patternIsRegx tells Wildcard to treat the text as
            // a regular expression.
            if (!string.IsNullOrEmpty(_patternText))
                Pattern = new Wildcard(_patternText, RegexOptions.IgnoreCase,patternIsRegx);
        }

        /// <summary>
        /// With safe set, the name is the text after the last '\' or '/'.
        /// </summary>
        public static string GetFileName(string path, bool safe = false)
        {
            if (safe || IsVirtualProtocol(path))
                return GetLastPart(path);

            // A backslash separates folders on every system (Mono's Path knows only '/').
            return Path.GetFileName(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        static bool IsVirtualProtocol(string path)
        {
            if (path.Contains(""))
            {
                if (!path.Contains(@"\"))
                    return !path.Contains("");
            }
            return false;
        }

        /// <summary>
        /// Takes GetParentFolder's result, re-parses it as a new FileSpecs and drops its first
        /// segment through FullPathWithoutRoot.
        /// </summary>
        public string GetParentFolderWithoutRoot(bool endEithSlash = false, string folder = null)
        {
            string parentFolder = GetParentFolder(endEithSlash, folder);
            FileSpecs path = new FileSpecs(parentFolder);
            parentFolder = path.FullPathWithoutRoot();
            if (endEithSlash)
                return FileSpecs.EnsureEndsWithSlash(parentFolder);

            return parentFolder;
        }



        /// <summary>
        /// An explicit folder argument replaces the lookup. On Windows the appended backslash makes
        /// GetDirectoryName return FolderPath itself with normalized separators, e.g. "a/b" gives
        /// "a\b". All separators are then rewritten to the delimiter derived from OriginalPath. A
        /// null result stays null unless endEithSlash is set, in which case the delimiter alone is
        /// returned.
        /// </summary>
        public string GetParentFolder(bool endEithSlash = false, string folder = null)
        {
            string pathdelimiter = DeterminePathDelimiter(OriginalPath);
            string parentFolder;

            if (!string.IsNullOrEmpty(folder))
                parentFolder = folder;
            else
                parentFolder = Path.GetDirectoryName(TrimEndSlash(FolderPath) + @"\");

            if (parentFolder != null)
                parentFolder = parentFolder.Replace("/", pathdelimiter).Replace(@"\", pathdelimiter);

            if (endEithSlash)
                parentFolder = FileSpecs.EnsureEndsWithSlash(parentFolder, pathdelimiter);
            return parentFolder;
        }

        public string FullPathWithoutRoot()
        {
            return this.FullPath(true);
        }

        /// <summary>
        /// Cuts the root-stripped full path at its last separator, e.g. "b/c/file.txt" gives "b/c"
        /// plus PathDelimiter. A path with no separator yields an empty string, or just the
        /// delimiter when appendSlash is set.
        /// </summary>
        public string FullPathWithoutRootAndLastPart(bool appendSlash = true)
        {
            char[] parts = { '/', '\\' };
            string fullpath = this.FullPath(true);
            int i = fullpath.LastIndexOfAny(parts);
            if (i >= 0)
            {
                fullpath = fullpath.Substring(0, i).TrimEnd(parts);
            }
            else
            {
                fullpath = "";
            }
            if (appendSlash)
                fullpath = fullpath + PathDelimiter;

            return fullpath;
        }

        public bool HasPattern
        {
            get { return !string.IsNullOrEmpty(PatternText); }
        }

        /// <summary>
        /// True when there is no pattern or its only '*' is the last character: "*" and "log*"
        /// qualify, "*.txt" and "a*b*" do not.
        /// </summary>
        public bool IsSimplePatternOrNoPattern
        {
            get
            {
                if (!CheckForPattern) return true;
                if (PatternText == "*" || (PatternText.EndsWith("*") && PatternText.IndexOf("*", StringComparison.Ordinal) == PatternText.Length - 1)) return true;
                return false;
            }
        }

        /// <summary>
        /// With a pattern, the literal text before its first wildcard is appended to the folder
        /// path, e.g. FolderPath "data" and pattern "rep*.csv" give "data/rep" for a non-local
        /// path. A pattern starting with a wildcard adds nothing. Without a pattern, a file path
        /// loses its name only when includePatternOrFileName is false.
        /// </summary>
        public string FullPathUntilPattern(bool excluderootfolder = false,bool includePatternOrFileName = true)
        {
            string fullpath = this.FullPath(excluderootfolder);


            if (CheckForPattern)
            {
                int i = PatternText.IndexOfAny("*?".ToCharArray());
                string patternRoot = "";
                if (i > 0)
                    patternRoot = PatternText.Substring(0, i);

                string tmpFullpath = FileSpecs.TrimStartSlash(fullpath);
                if (string.IsNullOrEmpty(tmpFullpath) && string.IsNullOrEmpty(patternRoot))
                    return "";
                if (string.IsNullOrEmpty(tmpFullpath) && !string.IsNullOrEmpty(patternRoot) && includePatternOrFileName)
                    return patternRoot;

                if (includePatternOrFileName)
                    return FileSpecs.EnsureEndsWithSlash(fullpath) + patternRoot;
                else
                    return FileSpecs.EnsureEndsWithSlash(fullpath);
            }
            else
            {
                if(includePatternOrFileName) 
                return fullpath;

                if (this.IsFolder)
                    return fullpath;
                else
                    return FileSpecs.RemoveLastPart(fullpath);
            }
        }


        public string FullPath()
        {
            return this.FullPath(false, false);
        }

        public string FullPath(bool excluderootfolder)
        {
            return this.FullPath(excluderootfolder, false);
        }

        /// <summary>
        /// Pattern text is never part of the result, because a pattern leaves FileName empty. Local
        /// paths use backslashes and end in exactly one backslash only for folders;
        /// excluderootfolder is ignored for them. Other paths use PathDelimiter with outer
        /// delimiters trimmed, plus one trailing delimiter for folders or patterns.
        /// excluderootfolder drops the first segment, e.g. "bucket/dir/f.txt" gives "dir/f.txt",
        /// and a single segment gives "".
        /// </summary>
        public string FullPath(bool excluderootfolder, bool trimSlash)
        {
            string fullpath = "";
            // Nulls are replaced on the object itself, so Path.Combine always receives non-null
            // arguments.
            if (FolderPath == null) FolderPath = "";
            if (FileName == null) FileName = "";

            char[] parts = { '/', '\\' };
            if (FileHelper.IsLocalPath(FolderPath))
            {
                fullpath = Path.Combine(FolderPath, FileName);
                if (IsFolder)
                    fullpath = fullpath.Replace("/", @"\").TrimEnd('\\') + @"\";
                else
                    fullpath = fullpath.Replace("/", @"\").TrimEnd('\\');
            }
            else
            {
                if (FolderPath != null) fullpath = Path.Combine(FolderPath, FileName);
                if (IsFolder || CheckForPattern)
                {
                    fullpath = fullpath.Replace(@"\", "/").Replace("/", PathDelimiter).Replace(@"\", PathDelimiter).Trim(PathDelimiter.ToCharArray()) + PathDelimiter;

                }
                else
                    fullpath = fullpath.Replace(@"\", "/").Replace("/", PathDelimiter).Replace(@"\", PathDelimiter).Trim(PathDelimiter.ToCharArray());

                if (excluderootfolder)
                {
                    int idx = fullpath.IndexOfAny(parts);
                    if (idx < 0 && !trimSlash)
                        return "";
                    else if (idx < 0 & trimSlash)
                        return "";

                    fullpath = fullpath.Substring(idx).TrimStart(parts);

                }
            }

            if (trimSlash)
                fullpath = fullpath.Trim(parts);

            return fullpath;

        }

        /// <summary>
        /// Returns the first segment of FullPath. When the path has no separator or starts with
        /// one, the whole path trimmed of outer separators is returned instead, e.g. "/a/b/" gives
        /// "a/b".
        /// </summary>
        public string RootFolder
        {

            get
            {
                string fullpath = this.FullPath();

                if (string.IsNullOrEmpty(fullpath))
                    return fullpath;

                char[] parts = { '/', '\\' };
                int idx = fullpath.IndexOfAny(parts);
                if (idx <= 0)
                    return fullpath.Trim(parts);

                return fullpath.Substring(0, idx).Trim(parts);
            }
        }


        public int MaxThreads { get; set; }
        public CancellationToken CancelToken { get; set; }
        public bool AsynchronousCopy { get; set; }
        public long ProgressInterval { get; set; }

        public bool RetainFolderStructure { get; set; }
        public string PrefixStringToRemove { get; set; }

        public bool KeepCreationDateSameAsSource { get; set; }
        public bool KeepLastModifiedDateSameAsSource { get; set; }

        public string ExcludeOlderThan
        {
            get { return _excludeOlderThan; }
            set { _excludeOlderThan = value; }
        }
        public string ExcludeNewerThan
        {
            get { return _excludeNewerThan; }
            set { _excludeNewerThan = value; }
        }

        public bool Sync
        {
            get { return _yesPropSet; }
            set { _yesPropSet = value; }
        }
        public bool EnableSyncWithDelete { get; set; }

        private Dictionary<string, FileInfo> syncLookupLocalObj;
        public Dictionary<string, FileInfo> SyncLookupLocalObj
        {
            get { return syncLookupLocalObj; }
            set { syncLookupLocalObj = value; }
        }

        private Dictionary<string, CloudObjectBase> syncLookupCloudObj;
        public Dictionary<string, CloudObjectBase> SyncLookupCloudObj
        {
            get { return syncLookupCloudObj; }
            set { syncLookupCloudObj = value; }
        }
        /// <summary>
        /// For a folder this is the last segment of OriginalPath with outer slashes trimmed, e.g.
        /// "data/in/" gives "in". For a file it is the last segment of FolderPath, or empty when
        /// there is no folder part.
        /// </summary>
        public string FolderName
        {
            get
            {
                if (IsFolder)
                {
                    var key = TrimSlash(OriginalPath);
                    if (key.IndexOfAny(Parts) >= 0) return GetLastPart(key);
                    return key;
                }

                var dir = FolderPath;
                if (string.IsNullOrEmpty(dir)) return string.Empty;

                // The name is the last FolderPath segment, ignoring trailing slashes.
                return GetLastPart(TrimEndSlash(dir));

            }
        }

        private string _whereClause;


        public string WhereClause
        {
            get { return _whereClause; }
            set { _whereClause = value; }
        }

        private EncodingType _encodingType = EncodingType.Default;
         string _charSet = "";
        /// <summary>
        /// Maps each BOM-writing Unicode type to its no-BOM counterpart; any other type is returned
        /// unchanged.
        /// </summary>
        public EncodingType EncodingTypeWithoutBOM
        {
            get
            {
                switch (_encodingType)
                {
                    case EncodingType.UTF7: return EncodingType.UTF7WithoutBOM;
                    case EncodingType.UTF8: return EncodingType.UTF8WithoutBOM;
                    case EncodingType.UTF16: return EncodingType.UTF16WithoutBOM;
                    case EncodingType.UTF32: return EncodingType.UTF32WithoutBOM;
                    case EncodingType.BigEndian: return EncodingType.BigEndianWithoutBOM;
                    default: return _encodingType;
                }
            }
        }

        public EncodingType EncodingType
        {
            get { return _encodingType; }
            // Setting the type also re-derives _encoding, so the two stay in step.
            private set {
                _encodingType = value;
                // A name ParseEncoding does not know keeps the current encoding.
                _encoding = FileHelper.ParseEncoding(value, _encoding);
            }
        }

        public string CharSet
        {
            get { return _charSet; }
            private set { _charSet = value; }
        }

        /// <summary>
        /// A charset takes precedence: the encoding comes from Encoding.GetEncoding, which throws
        /// for unknown names, and the type is reset to Default. Without a charset, the EncodingType
        /// setter derives the encoding from typ.
        /// </summary>
        public void SetEncoding(EncodingType typ, string charset = "")
        {
            _charSet = charset;
            if (string.IsNullOrEmpty(charset))
            {
                this.EncodingType = typ;
            }
            else
            {
                _charSet = charset;
                _encodingType = EncodingType.Default;
                _encoding = System.Text.Encoding.GetEncoding(charset);
            }
        }

        /// <summary>
        /// Uses MaxItemsAfterSort rather than MaxItems, so a limit counts here even while sorting
        /// is enabled.
        /// </summary>
        public bool HasAdvancedFilter
        {
            get
            {
                if (!EnableSort && string.IsNullOrEmpty(WhereClause) && MaxItemsAfterSort <= 0 && SkipItems <= 0) return false;

                return true;
            }
        }

        public bool IsUrl
        {
            get { return WebUtil.IsUri(OriginalPath); }
        }

        /// <summary>
        /// Cuts at the last separator: "a/b/c" gives "a/b", while "a/b/" only loses its trailing
        /// slash and gives "a/b". With no separator the result is "", and null stays null.
        /// trimEndSlash also strips leftover trailing separators, e.g. "a//b" gives "a".
        /// </summary>
        public static string RemoveLastPart(string path, bool trimEndSlash = false)
        {
            if (path != null)
            {
                int i = path.LastIndexOfAny(Parts);
                if (i >= 0)
                {
                    path = path.Remove(i);
                }
                else
                    return "";

                if (trimEndSlash)
                    path = path.TrimEnd(Parts);
            }
            return path;
        }
        /// <summary>
        /// Any separator in path1, even a backslash, yields "/" and therefore cloud-style joining.
        /// Only an empty or separator-free path1 joins the local way.
        /// </summary>
        public static string Combine(string path1, string path2)
        {
            bool iscloud=DeterminePathDelimiter(path1) == @"/";
            return Combine(path1, path2, iscloud);
        }

        public static string Combine(string path1, string path2, bool iscloud,bool treatSlashAsEmpty=true)
        {
            return Combine(path1, path2, iscloud, false, false, treatSlashAsEmpty);
        }
        /// <summary>
        /// A path2 of a lone slash returns that slash in the mode's style when path1 is empty;
        /// otherwise it counts as empty if treatSlashAsEmpty is set. A leading ".." steps back one
        /// segment of path1, e.g. ("a/b/c", "../d") in cloud mode gives "a/b/d". Local joins use
        /// Path.Combine and then backslashes. Cloud joins put exactly one "/" between the parts,
        /// except that a path2 starting with "./" after a path1 ending in "/" is concatenated
        /// unchanged. An empty path2 returns path1 with separators not switched.
        /// </summary>
        public static string Combine(string path1, string path2, bool iscloud, bool trimSlashStart, bool trimSlashEnd, bool treatSlashAsEmpty = true)
        {
            if (path1 == null) path1 = "";

            if (path2 == @"/" || path2 == @"\")
            {
                if (path1 == string.Empty) return SwitchClouldPathDel(iscloud, path2);
                if(treatSlashAsEmpty) path2 = "";
            }

            string mergedPath = path1;
            if (path2 != null && path2.StartsWith(@"..")) // Its back step
            {
                path2 = path2.Remove(0, 2);//TrimStartSlash inside
                if (path1.Length > 0)
                {
                    if (path2.IndexOfAny(Parts) == 0)
                    {
                        path2 = path2.Remove(0, 1);
                    }
                }
                path1 = path1.TrimEnd(Parts);
                path1 = FileSpecs.RemoveLastPart(path1, true);

                mergedPath = path1;
            }

            if (!iscloud && !string.IsNullOrEmpty(path2))
            {
                mergedPath = Path.Combine(path1, path2);
                mergedPath = SwitchClouldPathDel(false, mergedPath);
            }
            else if (iscloud && !string.IsNullOrEmpty(path2))
            {
                if (path1.EndsWith("/") && path2.StartsWith(@"./"))
                {
                    mergedPath = string.Format("{0}{1}", path1, path2);
                }
                else
                {
                    path1 = path1.TrimEnd('/');
                    path2 = path2.TrimStart('/');
                    mergedPath = string.Format("{0}/{1}", path1, path2);
                }

                mergedPath = SwitchClouldPathDel(true, mergedPath);
            }

            if (trimSlashStart)
                mergedPath = mergedPath.TrimStart(Parts);

            if (trimSlashEnd)
                mergedPath = mergedPath.TrimEnd(Parts);

            return mergedPath;
        }

        static String SwitchClouldPathDel(bool iscloud, string path)
        {
            if (iscloud)
                path = path.Replace(@"\", "/");
            else
                //autoswitch to local delimiter
                path = path.Replace("/", @"\");
            return path;
        }
        
        static public string GetLastPart(string key)
        {
            return StringHelper.GetLastPart(key, FileSpecs.Parts, false);
        }
        public static bool EndsWithSlash(string key)
        {
            foreach (var p in FileSpecs.Parts)
            {
                if (key.EndsWith(p.ToString(CultureInfo.InvariantCulture))) return true;
            }
            return false;
        }

        #region Trim Slash

        /// <summary>
        /// A null dir gives the slash alone; otherwise any leading separators are replaced by
        /// exactly one defaultSlash.
        /// </summary>
        public static string EnsureStartWithSlash(string dir, string defaultSlash = "/")
        {
            if (dir == null) return defaultSlash;

            return defaultSlash + dir.TrimStart(Parts);
        }

        /// <summary>
        /// Re-parses the path with a trailing delimiter, so the object becomes a folder from then
        /// on.
        /// </summary>
        public void EnsureEndsWithSlash()
        {
            SetPath(EnsureEndsWithSlash(OriginalPath, PathDelimiter));
        }

        /// <summary>
        /// Returns "/" when the path contains either separator. Only empty or separator-free paths
        /// get the "\" default.
        /// </summary>
        static string DeterminePathDelimiter(string path)
        {
            if (string.IsNullOrEmpty(path))
                return @"\";//Default

            if (path.Contains("/") || path.Contains("\\") || path.StartsWith("/"))
            {
                return @"/";
            }
            return @"\";
        }

        /// <summary>
        /// A null dir returns the delimiter alone; several trailing separators collapse into one.
        /// </summary>
        public static string EnsureEndsWithSlash(string dir, string defaultSlash = null)
        {
            if (string.IsNullOrEmpty(defaultSlash))
                defaultSlash = DeterminePathDelimiter(dir);

            if (dir == null) return defaultSlash;

            return dir.TrimEnd(Parts) + defaultSlash;
        }

        public static string TrimEndSlash(string key)
        {
            return key != null ? key.TrimEnd(Parts) : null;
        }

        public static string TrimSlash(string key)
        {
            return TrimEndSlash(TrimStartSlash(key));
        }

        /// <summary>
        /// Because of the early return, a leading "/" is kept, so TrimSlash("/a/") gives "/a". Only
        /// leading backslashes are actually trimmed.
        /// </summary>
        public static string TrimStartSlash(string key)
        {
            if (key == null) return null;
            if (key.StartsWith("/") || key.StartsWith("::")) return key; //Could be such as '/.', special case in Azure


            return key.TrimStart(Parts);
        }

        /// <summary>
        /// With startSlash false, TrimStartSlash is used, so a leading "/" survives.
        /// </summary>
        public static string EnsureSlash(string folderPath, bool startSlash, bool endSlash)
        {
            if (startSlash)
                folderPath = FileSpecs.EnsureStartWithSlash(folderPath, "/");
            else
                folderPath = FileSpecs.TrimStartSlash(folderPath);

            if (endSlash)
                folderPath = FileSpecs.EnsureEndsWithSlash(folderPath);
            else
                folderPath = FileSpecs.TrimEndSlash(folderPath);
            return folderPath;
        }

        /// <summary>
        /// With no token this does nothing; otherwise the token's ThrowIfSet gets the cleanup
        /// action.
        /// </summary>
        public void ThrowIfCancelled(Action cleanUpAction = null)
        {
            if (this.CancelToken != null)
                this.CancelToken.ThrowIfSet(cleanUpAction);
        }

        public void ThrowIfPatternUsed()
        {
            if (this.CheckForPattern)
                throw new NotSupportedException("Invalid Path specified. This path does not support wildcard pattern (*?)");
        }

        #endregion

        public bool HasExcludeFilter()
        {
            if (!string.IsNullOrEmpty(ExcludeRegXPattern) ||
                !string.IsNullOrEmpty(ExcludeNewerThan) ||
                !string.IsNullOrEmpty(ExcludeOlderThan))
                return true;

            return false;
        }
        public bool HasIncludeFilter()
        {
            if (!string.IsNullOrEmpty(IncludeRegXPattern))
                return true;

            return false;
        }

        /// <summary>
        /// For the virtual-protocol case the extension is cut at the last '.', and a name without a
        /// dot is returned whole.
        /// </summary>
        public static string GetFileNameWithoutExtension(string path)
        {
            if (FileSpecs.IsVirtualProtocol(path))
            {
                string name = GetFileName(path);
                int i = name.LastIndexOf('.');
                if (i < 0) return name;
                return name.Substring(0, i);
            }
            else
            {
                return Path.GetFileNameWithoutExtension(path);
            }

        }

        /// <summary>
        /// The list is created on the first add. Close later closes every stream in it.
        /// </summary>
        internal void AddSubStream(Stream subStream)
        {
            if (SubStreams == null)
                SubStreams = new List<Stream>();
            SubStreams.Add(subStream);
        }

        /// <summary>
        /// Closes the streams but does not clear the list, so a second call reaches the same
        /// streams again.
        /// </summary>
        public void Close()
        {
            if (SubStreams != null)
                foreach (var str in SubStreams)
                {
                    str.Close();
                }
        }
    }
}
