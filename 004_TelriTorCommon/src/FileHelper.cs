/*
 * Gathers static file-system helpers for several jobs: turning a path, wildcard or regex pattern
 * into file lists; opening text readers over local files, URLs, stream connections, command output
 * or literal text; and copying, moving, renaming, deleting, searching and re-encoding matched
 * files. Listing runs from GetFileList or GetFileInfoList into GetFileInfoListSub, which
 * enumerates a folder and passes the names to ApplyExcludeIncludeFilterIfNeeded; when
 * post-filtering is on, a DataTable of file properties carries the sort, where clause, skip and
 * top. GetTextStream picks a source by access mode and text prefix, then can wrap the reader for
 * multipart, search-replace and conversion. PerformMultiThreadedAction queues items on a suspended
 * SmartThreadPool and tallies results in a shared ProcessCounters under a lock. Windows Restart
 * Manager imports report which processes hold a file open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using Amib.Threading;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using CancellationToken = TelriTor.Common.Threading.CancellationToken;
using File = System.IO.File;
using Path = System.IO.Path;

namespace TelriTor.Common
{
    public static partial class FileHelper
    {
        /// <summary>
        /// Byte multipliers shared by the size parsers, formatters and dummy-file writers. GB is
        /// 1,073,741,824, which still fits in an int; multiplying it by 1024 again in int
        /// arithmetic would overflow, so larger values are built on long operands, as
        /// ParseSize(string) does.
        /// </summary>
        public const int KB = 1024;
        public const int MB = 1024 * 1024;
        public const int GB = 1024 * 1024 * 1024;
        /// <summary>
        /// The wildcard characters of a path pattern (as FileSpecs reads them).
        /// </summary>
        public const string ANY_WILDCARD = "*?";
        /// <summary>
        /// Initial value of the reboot-reason argument that WhoIsLocking passes to RmGetList.
        /// </summary>
        private const int RmRebootReasonNone = 0;
        /// <summary>
        /// Lengths of the fixed name buffers in RM_PROCESS_INFO. The struct adds one to each for
        /// the terminating character, giving 256 and 64 characters, and these sizes must match the
        /// native layout for marshalling to line up.
        /// </summary>
        private const int CCH_RM_MAX_APP_NAME = 255;
        private const int CCH_RM_MAX_SVC_NAME = 63;

        /// <summary>
        /// Help text for a property. The behaviour it describes is carried out in GetTextStream,
        /// which drains the reader, runs StringHelper.SearchReplaceText on the whole text and
        /// returns a new StringReader before any parsing.
        /// </summary>
        public const string PROP_ENABLE_CUSTOM_REPLACE_DESC =
            "Enables custom search / replace in the document text after its read from the file/url or direct string. This replace operation happens before its parsed. This option can be useful for custom escape sequence in source document which is causing issue in the parser. You can replace such unwanted characters fore parser starts parsing the text.";

        /// <summary>
        /// Help text for the search string; the two suffixes it names are the values of
        /// REGEX_SUFFIX and REGEX_SUFFIX_IC below.
        /// </summary>
        public const string PROP_SEARCHFOR_DESC =
            "String you like to search for (Only valid when EnableCustomReplace option is turned on). If you want to enable Regular Expression pattern search then add --regex or --regex-ic (for case-insensitive search)  at the end of your search string (e.g. ORDER-\\d+--regex OR ORDER-\\d+--regex-ic (case-insensitive search) ) ";

        /// <summary>
        /// Help text for the replacement; the $1 and ${name} placeholders it describes are standard
        /// .NET regular-expression substitution syntax.
        /// </summary>
        public const string PROP_REPLACEWITH_DESC =
            "String you like to replace with (Only valid when EnableCustomReplace option is turned on). If you added --regex or --regex-ic at the end of your SearchFor string then ReplaceWith can use numbered group placeholders (e.g. $1, $2...) or use group name as placeholder (e.g. ${username}, ${domain}) any where in the replacement string. \r\nFor example to search and replace emails and remove just user name from it you can do below \r\nSearchFor=(?<username>\\w+)(?<domain>@\\w+.com)\r\nReplaceWith = ****$2 \r\n-OR- \r\nReplaceWith = ****${domain}\r\n";


        /// <summary>
        /// Suffix markers on a search string. Per the help text above, REGEX_SUFFIX asks for a
        /// regular-expression search and REGEX_SUFFIX_IC for a case-insensitive one.
        /// </summary>
        public const string REGEX_SUFFIX = "--regex";
        public const string REGEX_SUFFIX_IC = "--regex-ic";
        public const string REGEX_SUFFIX_CS = "--regex-cs";

        /// <summary>
        /// Marker for text that is run as a command line rather than read as data. CMDLINE_EXAMPLES
        /// shows the expected shape: the marker, then a program name or quoted path, then its
        /// arguments.
        /// </summary>
        public const string PREFIX_CMD = "cmd:>";

        /// <summary>
        /// Help text for command input. Its advice for batch files follows from RunExternalExe
        /// returning everything the process writes to standard output, so echoed commands would
        /// land in the data.
        /// </summary>
        public const string CMDLINE_EXAMPLES =
            "Syntax: cmd:>[exe / bat folder]<exe-name> [arguments]\r\nFirst argument is exe name or full path for exe or bat file. Second part is arguments for command line program. You can use double quotes around exe / batch file path if it contains space.\r\nFor *.bat or *.cmd file make sure to add [ @echo off ] in the first line (without brackets) else command itself is added in output. To read more please see product help file\r\nFor CSV Reader Set [Ignore Blank Lines] option to True\r\n\r\n====================\r\nExamples:\r\n====================\r\ncmd:>cmd /c dir *.dll /b\r\ncmd:>aws iam list-users --output json\r\ncmd:>az vm list --output json\r\ncmd:>py c:\\scripts\\run-python.py\r\ncmd:>powershell -executionpolicy bypass -File \"c:\\scrips\\run.ps1\"\r\ncmd:>powershell -executionpolicy bypass -Command \"[System.IO.StreamReader]::new((Invoke-WebRequest -URI https://telritor.com/downloads/files/test/invoices.json).RawContentStream).ReadToEnd()\"\r\ncmd:>c:\\folder\\my-batch-file.bat\r\ncmd:>c:\\folder\\my-batch-file.bat option1 option2\r\ncmd:>curl -k https://httpbingo.org/get\r\ncmd:>curl.exe -k https://httpbingo.org/get\r\ncmd:>c:\\folder\\curl.exe -k https://httpbingo.org/get\r\ncmd:>\"c:\\folder with space\\curl.exe\" -k https://httpbingo.org/get\r\n#Multi-Step Example in PowerShell (First command generate file, Second command display file content)\r\ncmd:>powershell -executionpolicy bypass -Command \"echo {{id:1}}{{id:2}} | Out-File c:\\temp\\dump.json ; more c:\\temp\\dump.json\"\r\n";

        /// <summary>
        /// Suffixes on a zip item name that GetReadStreamWithZipSupport checks for tar.gz input:
        /// TAR_TYPE_CSV asks for CSV with a header row, TAR_TYPE_CSV_HDRLESS for CSV without one.
        /// The second does not end with the first, so the two tests cannot both match.
        /// </summary>
        public const string TAR_TYPE_CSV = "--csv";
        public const string TAR_TYPE_CSV_HDRLESS = "--csv-hdrless";


        /// <summary>
        /// Public column names for file listings. The DataTable builders below name their columns
        /// through A.af.aew lookups instead of these constants.
        /// </summary>
        public const string COLUMN_FULL_PATH = "FullPath";
        public const string COLUMN_NAME = "Name";
        public const string COLUMN_SIZE = "Size";
        public const string COLUMN_COUNT = "Count";
        public const string COLUMN_AGE_IN_DAYS = "AgeInDays";
        public const string COLUMN_LAST_EDIT_IN_DAYS = "LastEditInDays";

        public const string COLUMN_LASTMODIFIED_DATE = "LastModifiedDate";
        public const string COLUMN_CREATED_DATE = "CreationDate";

        public const string COLUMN_LASTMODIFIED_DATE_UTC = "LastModifiedDateUtc";
        public const string COLUMN_CREATED_DATE_UTC = "CreationDateUtc";
        public const string COLUMN_DIRECTORY_PATH = "FolderPath";
        public const string COLUMN_EXTENSION = "Extension";
        public const string COLUMN_IS_READONLY = "IsReadOnly";

        public const string COLUMN_FILEINFO = "FileInfo";
        public const string COLUMN_DIRECTORYINFO = "DirectoryInfo";

        /// <summary>
        /// Placeholder tokens for generated file names. PLACEHOLDER_DEFAULT_TS_FORMAT renders a
        /// fourteen-digit stamp of year, month, day, hour, minute and second, which sorts in time
        /// order as plain text.
        /// </summary>
        public const string PLACEHOLDER_FILENUM = "{%filenum%}";
        public const string PLACEHOLDER_TOTALFILES = "{%totalfiles%}";
        public const string PLACEHOLDER_TIMESTAMP = "{%timestamp%}";
        public const string PLACEHOLDER_DEFAULT_TS_FORMAT = "yyyyMMddHHmmss";
        public const string PLACEHOLDER_NAME_BEFORE_DOT = "{%name_before_dot%}";
        public const string PLACEHOLDER_NAME = "{%name%}";
        public const string PLACEHOLDER_EXT = "{%ext%}";

        /// <summary>
        /// Windows Restart Manager entry points. WhoIsLocking calls them in the order start
        /// session, register resources, get list (twice), end session, and the session handle ties
        /// the calls together.
        /// </summary>
        [DllImport("rstrtmgr.dll", EntryPoint = "RmRegisterResources", CharSet = CharSet.Unicode)]
        private static extern int RmRegisterResources(
            uint sessionHandle, uint nFiles, string[] rgsFilenames, uint nApplications,
            [In] RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll", EntryPoint = "RmStartSession", CharSet = CharSet.Auto)]
        private static extern int RmStartSession(out uint sessionHandle, int sessionFlags, string sessionKey);

        [DllImport("rstrtmgr.dll", EntryPoint = "RmEndSession")]
        private static extern int RmEndSession(uint sessionHandle);

        /// <summary>
        /// Called twice by WhoIsLocking: first with a null array and zero capacity to learn how
        /// many entries are needed, then with an array of that size to fill it.
        /// </summary>
        [DllImport("rstrtmgr.dll", EntryPoint = "RmGetList")]
        private static extern int RmGetList(
            uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, [In, Out] RM_PROCESS_INFO[] rgAffectedApps,
            ref uint lpdwRebootReasons);


        /// <summary>
        /// Find out what process(es) have a lock on the specified file.
        /// </summary>
        /// <param name="path">Path of the file.</param>
        /// <returns>Processes locking the file</returns>
        /// <remarks>See also:
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa373661(v=vs.85).aspx
        /// </remarks>
        public static List<Process> WhoIsLocking(string path)
        {
            uint handle;
            // A new GUID string is passed as the session key argument, so separate calls do not
            // share a key.
            string key = Guid.NewGuid().ToString();
            List<Process> processes = new List<Process>();

            // Runs before the try block. If the session cannot start, the exception is thrown
            // while no session exists, so the finally block has nothing to end.
            int res = RmStartSession(out handle, 0, key);

            if (res != 0) throw new Exception(A.af.aew(122373));

            try
            {
                uint pnProcInfoNeeded2 = 0,
                    i = 0,
                    lpdwRebootReasons = RmRebootReasonNone;
                // The resource list holds just the one path, and no applications or services are
                // registered, so the answer covers only handles on that file.
                string[] resources = new string[]
                    { path }; // Just checking on one resource.

                res = RmRegisterResources(handle, (uint)resources.Length, resources, 0, null, 0, null);

                if (res != 0) throw new Exception(A.af.aew(122507));

                // First call, with no array. When nothing holds the file it returns 0 and the
                // empty list is returned. When something does, it returns 234 (ERROR_MORE_DATA)
                // and writes the needed count into i. Any other result throws.
                res = RmGetList(handle, out i, ref pnProcInfoNeeded2, null, ref lpdwRebootReasons);
                if (res == 234) // ERROR_MORE_DATA
                {
                    RM_PROCESS_INFO[] processInfo = new RM_PROCESS_INFO[i];
                    // The capacity passed in is the count from the first call. For example, with
                    // two processes holding the file, i is 2 and a two-entry array is passed; on
                    // return pnProcInfoNeeded2 holds the number of entries actually filled, which
                    // bounds the loop below.
                    pnProcInfoNeeded2 = i;

                    // Get the list
                    res = RmGetList(handle, out i, ref pnProcInfoNeeded2, processInfo, ref lpdwRebootReasons);
                    if (res != 0) throw new Exception(A.af.aew(122564));


                    // The list is rebuilt with exactly the filled count as its capacity.
                    processes = new List<Process>((int)pnProcInfoNeeded2);

                    // Enumerate all of the results and add them to the 
                    // list to be returned
                    for (int j = 0; j < pnProcInfoNeeded2; j++)
                    {
                        try
                        {
                            processes.Add(Process.GetProcessById(processInfo[j].Process.dwProcessId));
                        }
                        // catch the error -- in case the process is no longer running
                        catch (ArgumentException)
                        {
                        }
                    }
                }
                else if (res != 0) throw new Exception(A.af.aew(122649));
            }
            finally
            {
                // Ends the session on every path after a successful start, including when
                // registration or listing throws, so the native session is released.
                RmEndSession(handle);
            }

            return processes;
        }


        /// <summary>
        /// Returns true only after rewinding a StreamReader over a seekable stream. A StringReader,
        /// a reader over a network or decompression stream, or a null argument returns false and
        /// leaves the reader unchanged, so callers must reopen the source in that case.
        /// </summary>
        public static bool ResetStreamReader(TextReader textReader)
        {
            var sr = textReader as StreamReader;

            if (sr != null)
            {
                // Only seekable streams are rewound. Rewinding also discards any data
                // StreamReader has already buffered.
                if (sr.BaseStream.CanSeek)
                {
                    sr.BaseStream.Position = 0;
                    sr.DiscardBufferedData();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies from the stream's current position to its end through a 16 KB buffer and returns
        /// the bytes. Looping until Read returns zero handles streams of unknown length and reads
        /// that return fewer bytes than asked. The input stream is left open for the caller.
        /// </summary>
        public static byte[] StreamReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }

        // <summary>
        // Determines whether the specified file is locked
        // </summary>
        // <param name="filePath">The file path.</param>
        // <returns><c>true</c> if the specified file is locked; otherwise, <c>false</c>.</returns>
        public static bool IsFileLocked(string filePath)
        {
            try
            {
                // File.Open with only FileMode.Open asks for read-write access with no sharing, so
                // any other open handle on the file makes the open fail. The handle is closed
                // again at once.
                using (FileStream fs = File.Open(filePath, FileMode.Open))
                {
                }
            }
            catch (IOException x)
            {
                // The low 16 bits of the HRESULT carry the Win32 error code: a sharing violation
                // arrives as 0x80070020 and masks to 32. A missing file raises
                // FileNotFoundException, an IOException with code 2, so it yields false.
                // Exceptions that are not IOException, such as access denied, propagate.
                var errorCode = Marshal.GetHRForException(x) & ((1 << 16) - 1);
                return errorCode == 32 || errorCode == 33; // Sharing or lock violation.
            }

            // Reached when the open succeeded, meaning no other handle held the file at that
            // moment.
            return false;
        }

        /// <summary>
        /// Tells the caller whether to skip a copy or move. Under AlwaysOverwrite it returns false
        /// (go ahead) without touching the disk; it also returns false when the target does not
        /// exist. FailIfExists with an existing target throws, and any other option with an
        /// existing target logs and returns true. With targetIsFolder, source C:\in\a.txt and
        /// target C:\out, the path checked is C:\out\a.txt.
        /// </summary>
        public static bool HandleOverwrite(string sourceFile, string target, bool targetIsFolder,
            OverwriteAction overwriteOption
        ,ILogger logger   
        )
        {
            string targetFilePath = target;
            if (targetIsFolder)
            {
                targetFilePath = Path.Combine(target, Path.GetFileName(sourceFile));
            }

            if (overwriteOption != OverwriteAction.AlwaysOverwrite)
            {
                if (File.Exists(targetFilePath))
                {
                    return HandleExistingTarget(targetFilePath, overwriteOption, logger);
                }
            }


            return false;
        }

        /// <summary>
        /// The folder text picks between two A.af.aew fragments by FileSpecs.EndsWithSlash, so the
        /// messages differ for slash-terminated paths. The option is formatted into the message as
        /// its enum name.
        /// </summary>
        private static bool HandleExistingTarget(string targetFilePath,
            OverwriteAction overwriteOption,
            ILogger logger)
        {
            var folder = A.af.aew(122795);
            if (FileSpecs.EndsWithSlash(targetFilePath)) folder = A.af.aew(122804);

            if (overwriteOption == OverwriteAction.FailIfExists)
            {
                throw new Exception(string.Format(folder + A.af.aew(122817) + folder +
                                                  A.af.aew(122989),
                    targetFilePath, OverwriteAction.FailIfExists));
            }
            else
            {
                logger?.FireInfo(string.Format(
                    A.af.aew(123110) + folder + A.af.aew(123151) + folder + A.af.aew(123274),
                    targetFilePath, overwriteOption));
                // Every option other than FailIfExists ends here, so SkipIfExists and any further
                // values all mean skip for the caller.
                return true;
            }
        }

        /// <summary>
        /// FileShare.None keeps other readers and writers out until the returned stream is
        /// disposed. The caller owns the stream and holds the lock for as long as it stays open.
        /// </summary>
        public static FileStream LockFileForRead(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
        }

        public static byte[] GetFileDataAsByteArray(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var data = new byte[fs.Length];

                int numBytesToRead = Convert.ToInt32(fs.Length);
                int numBytesRead = fs.Read(data, 0, numBytesToRead);
                return data;
            }
        }

        public static string GetFileDataAsBase64(string path)
        {
            // Base64 with InsertLineBreaks breaks the text into lines of 76 characters, so the
            // result spans several lines for any file over 57 bytes.
            return Convert.ToBase64String(GetFileDataAsByteArray(path), Base64FormattingOptions.InsertLineBreaks);
        }

        public static FileValueAccessMode GetFileListToProcess(ref IEnumerable<string> fileList,
            FileValueAccessMode accessMode, string directPath, string pathVariable, Func<string, object> readVariable,
            Action<string> fireInformation, HttpRequestInfo httpRequestInfo, bool recursive = false,
            bool enableMultiPathMode = false, int maxItems = 0)
        {
            // This overload discards the isFile result.
            bool isFile = false;
            return GetFileListToProcess(ref fileList,
                accessMode, directPath, pathVariable, readVariable,
                fireInformation, httpRequestInfo, out isFile, recursive, enableMultiPathMode, maxItems);
        }

        /// <summary>
        /// Resolves a path setting into the concrete list of paths to read. DirectPath text is
        /// placeholder-expanded first. In multi-path mode either source is split by PathSplit with
        /// no pattern or URL checks; otherwise a local wildcard path is enumerated through
        /// GetFileList, and anything else becomes a one-entry list. The returned mode equals
        /// accessMode, except when a variable held a local pattern, which switches it to DirectPath
        /// because the list now holds concrete paths.
        /// </summary>
        public static FileValueAccessMode GetFileListToProcess(ref IEnumerable<string> fileList,
            FileValueAccessMode accessMode, string directPath, string pathVariable, Func<string, object> readVariable,
            Action<string> fireInformation, HttpRequestInfo httpRequestInfo, out bool isFile,
            bool recursive = false, bool enableMultiPathMode = false, int maxItems = 0)
        {
            isFile = false;

            // default
            var filenewMode = accessMode;
            // A null list becomes a one-slot array, so callers still get a non-null list when
            // accessMode matches neither branch below.
            if (fileList == null) fileList = new string[1];

            // The request's own variable reader stands in when none is passed, so placeholder
            // expansion and variable lookup still work.
            if (httpRequestInfo != null && readVariable == null)
                readVariable = httpRequestInfo.ReadVariableFunc;

            if (accessMode == FileValueAccessMode.DirectPath)
            {
                // Placeholders in the direct path are expanded through readVariable before any
                // pattern or URL test, so a placeholder can supply a wildcard or a full URL.
                directPath = StringHelper.ReplacePlaceHolders(readVariable, fireInformation, directPath,
                    (DateTimeConversionArg)null, A.af.aew(123351), A.af.aew(123360), A.af.aew(83368), A.af.aew(123369),
                    true, (Func<string, bool>)null, true, false);

                if (enableMultiPathMode)
                {
                    // Multi-path mode takes the text as several paths, split at the PathSplit
                    // separators and each trimmed, with no wildcard expansion; isFile stays false
                    // on this DirectPath branch.
                    fileList = PathSplit(directPath);
                }
                else
                {
                    if (WebUtil.IsUri(directPath) == false)
                    {
                        if (directPath == null || !directPath.StartsWith(A.af.aew(123374)))
                        {
                            // A local path with a wildcard is enumerated now, honouring the
                            // recursion flag and the MaxItems cap, and the match count is
                            // reported.
                            if (HasPattern(directPath, httpRequestInfo))
                            {
                                fileList = GetFileList(new FileSpecs(directPath)
                                { Recursive = recursive, MaxItems = maxItems }, false, httpRequestInfo);
                                fireInformation?.Invoke(string.Format(A.af.aew(123385), fileList.Count(), directPath));
                            }
                            else
                            {
                                fileList = new[] { directPath };
                            }
                        }
                        else
                            fileList = new[] { directPath };

                        // Every single non-URL path is marked as a file here, whether or not it
                        // carries the A.af.aew(123374) prefix or a wildcard.
                        isFile = true;
                    }
                    else
                    {
                        // A URL passes through unchanged and leaves isFile false.
                        fileList = new[] { directPath };
                    }
                }
            }
            else if (accessMode == FileValueAccessMode.PathFromVariable)
            {
                // The variable value is cast to string, so a non-string value throws
                // InvalidCastException. readVariable must not be null in this mode.
                string path = (string)readVariable(pathVariable);

                // A value with the A.af.aew(123374) prefix is never expanded as a pattern, but it
                // still sets isFile at the end, including in multi-path mode.
                bool isHttp = path != null && path.StartsWith(A.af.aew(123374));

                if (enableMultiPathMode)
                {
                    fileList = PathSplit(path);
                }
                else
                {
                    // Only a local, non-URL pattern is enumerated; URL values with wildcard
                    // characters are kept as one entry.
                    if (isHttp == false && HasPattern(path, httpRequestInfo))
                    {
                        if (!WebUtil.IsUri(path))
                        {
                            isFile = true;
                            fileList = GetFileList(new FileSpecs(path) { Recursive = recursive, MaxItems = maxItems }, false, httpRequestInfo);
                            // The value has been turned into concrete paths, so the caller is told
                            // to treat them as direct paths.
                            filenewMode = FileValueAccessMode.DirectPath;
                            fireInformation?.Invoke(string.Format(A.af.aew(123385), fileList.Count(), path));
                        }
                        else
                            fileList = new[] { path };
                    }
                    else
                        fileList = new[] { path };
                }

                if (isHttp)
                {
                    isFile = true;
                }
            }


            return filenewMode;
        }

        public static EncodingType DetectEncodingType(string path)
        {
            bool bom;
            return DetectEncodingType(path, out bom);
        }

        /// <summary>
        /// The detected encoding and BOM flag are mapped to an EncodingType through
        /// ParseEncodingType, so the same text encoding yields different members with and without a
        /// byte order mark.
        /// </summary>
        public static EncodingType DetectEncodingType(string path, out bool bomFound)
        {
            return ParseEncodingType(DetectEncoding(path, out bomFound), bomFound);
        }


        // Function to detect the encoding for UTF-7, UTF-8/16/32 (bom, no bom, little
        // & big endian), and local default codepage, and potentially other codepages
        public static Encoding DetectEncoding(string path, out bool bomFound)
        {
            // Read the BOM
            bomFound = true;
            // Up to four bytes are read; a shorter file leaves the remaining entries zero.
            var bom = new byte[4];
            using (var file = new FileStream(path, FileMode.Open))
            {
                file.Read(bom, 0, 4);
            }

            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            // Must be tested before the UTF-16LE check below, since both begin FF FE; only the two
            // zero bytes that follow tell UTF-32LE apart.
            if (bom[0] == 0xff && bom[1] == 0xfe && bom[2] == 0 && bom[3] == 0) return Encoding.UTF32; //UTF-32LE
            // new UTF32Encoding(true, true) is the big-endian UTF-32 encoding with a byte order
            // mark.
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xff && bom[3] == 0xfe) return new UTF32Encoding(true, true); //UTF-32BE
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE

            // No recognised byte order mark was found, so the flag is cleared and StreamReader's
            // own detection gets the final say.
            bomFound = false;

            try
            {
                using (StreamReader sr = new StreamReader(path, true))
                {
                    try
                    {
                        // StreamReader settles its encoding only when it first reads. Peek forces
                        // that read; without it, CurrentEncoding would still report the
                        // constructor's UTF-8 default. An error during the peek is ignored, and
                        // the encoding known so far is returned.
                        sr.Peek();
                    }
                    catch (Exception)
                    {
                    }


                    return sr.CurrentEncoding;
                }
            }
            catch (Exception)
            {
                // Any failure opening the file a second time falls back to UTF-8, with bomFound
                // already false.
                return Encoding.UTF8;
            }
        }

        public static DateTime GetLastModifiedDateUtc(string path)
        {
            return File.GetLastWriteTimeUtc(path);
        }

        public static string HashFile(string file)
        {
            // MD5 yields 16 bytes, so the Base64 result is always 24 characters ending in two
            // padding signs. FileShare.None makes the call throw while another handle has the file
            // open.
            var md5 = System.Security.Cryptography.MD5.Create(); // CLR Standard method to get MD5 hash
            using (var stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }


        public static bool HasPattern(string path, HttpRequestInfo info)
        {
            // With a stream connection the URL prefix test is skipped, so a remote path that
            // starts like a URL can still count as a wildcard pattern for that connection.
            if (info != null && info.StreamConnection != null)
                return HasPattern(path, false);
            else
                return HasPattern(path);
        }

        public static bool HasPattern(string path)
        {
            return HasPattern(path, true);
        }

        /// <summary>
        /// With checForUrl set, a path starting with one of the four prefixes
        /// IsUrlContainsSpecialCharacters tests is never a pattern, so characters such as '?' in a
        /// query string do not trigger enumeration. Otherwise FileSpecs decides from the path text.
        /// </summary>
        public static bool HasPattern(string path, bool checForUrl)
        {
            if (checForUrl)
            {
                //Dont consider special chars for url
                if (IsUrlContainsSpecialCharacters(path))
                    return false;
            }

            var specs = new FileSpecs(path);
            return specs.HasPattern;
        }

        #region GetTextStream Code

        /// <summary>
        /// With DirectValue and no variable reader, the text is not placeholder-expanded. A value
        /// starting with the A.af.aew(123374) prefix runs through GetCommandOutputReader; anything
        /// else is wrapped in a StringReader.
        /// </summary>
        public static TextReader GetTextStreamFromString(string directValue)
        {
            return GetTextStream(FileValueAccessMode.DirectValue, null, directValue, null, null, null, null, null, null);
        }

        /// <summary>
        /// Builds the reader in stages. First come placeholder expansion and moving prefixed path
        /// text to the value branch. Then a source is chosen: web response, stream connection,
        /// local file with optional decompression and encoding, command output, literal text or
        /// variable value. Then come optional multipart wrapping, custom search-replace,
        /// ConvertFunction and a final cancellation check. The caller owns the returned reader; a
        /// FileStream opened for a compressed file is also registered with httpRequestInfo for
        /// disposal.
        /// </summary>
        public static TextReader GetTextStream(FileValueAccessMode accessMode, string directPath, string directValue,
            string pathVariable, string valueVariable, Action<string> fireInformation,
            Func<string, object> readVariable, HttpRequestInfo httpRequestInfo, Action<string, object> writeVariable = null)
        {
            // Checked first, so a cancelled request does no I/O.
            httpRequestInfo?.ThrowIfCancelled();

            if (readVariable != null)
            {
                // Placeholders are expanded only when a variable reader exists; otherwise the
                // texts are used as written. ValueFromVariable values are never expanded.
                if (accessMode == FileValueAccessMode.DirectPath)
                {
                    directPath = StringHelper.ReplacePlaceHolders(readVariable, fireInformation, directPath,
                        (DateTimeConversionArg)null, A.af.aew(123351), A.af.aew(123360), A.af.aew(83368), A.af.aew(123369),
                        true, (Func<string, bool>)null, true, false);
                }

                if (accessMode == FileValueAccessMode.DirectValue)
                {
                    directValue = StringHelper.ReplacePlaceHolders(readVariable, fireInformation, directValue,
                        (DateTimeConversionArg)null, A.af.aew(123351), A.af.aew(123360), A.af.aew(83368), A.af.aew(123369),
                        true, (Func<string, bool>)null, true, false);
                }
            }

            //Some codes are hack to directly allow smart text input without switching mode in UI
            if (accessMode == FileValueAccessMode.DirectPath && directPath != null)
            {
                // Path text carrying the A.af.aew(123374) prefix is moved to the DirectValue
                // branch, which runs it as a command instead of opening it as a file.
                if (directPath.StartsWith(A.af.aew(123374)))
                {
                    accessMode = FileValueAccessMode.DirectValue;
                    directValue = directPath;
                }
            }

            if (accessMode == FileValueAccessMode.DirectValue)
            {
                // An empty direct value falls back to prefixed text left in directPath; unprefixed
                // path text is not used as a value.
                if (string.IsNullOrEmpty(directValue))

                    if (!string.IsNullOrEmpty(directPath))
                    {
                        if (directPath.StartsWith(A.af.aew(123374)))
                        {
                            directValue = directPath;
                        }
                    }
            }

            TextReader reader;

            if (accessMode == FileValueAccessMode.DirectPath ||
                accessMode == FileValueAccessMode.PathFromVariable)
            {
                string path = directPath;


                // With an HTTP connection that supports a URL, the connection's URL replaces the
                // path unless OverrideConnectionUrl is set. A connection without ISupportUrl keeps
                // directPath.
                if (httpRequestInfo != null)
                {
                    if (httpRequestInfo.HttpConnection != null)
                    {
                        ISupportUrl h = httpRequestInfo.HttpConnection as ISupportUrl;

                        if (h != null && !httpRequestInfo.OverrideConnectionUrl)
                        {
                            path = h.Url;
                        }
                        else
                        {
                            path = directPath;
                        }
                    }
                }


                if (accessMode == FileValueAccessMode.PathFromVariable)
                {
                    // For PathFromVariable the variable is read only when directPath is empty, and
                    // its value then replaces whatever was chosen above, including a connection
                    // URL.
                    if (string.IsNullOrEmpty(directPath))
                    {
                        CommonUtil.AssertNotNull(A.af.aew(123460), readVariable);
                        path = (string)readVariable(pathVariable);
                    }
                }

                // From here on path must be non-null; AssertNotNull guards the StartsWith calls
                // that follow.
                CommonUtil.AssertNotNull(A.af.aew(123485), path);

                // The source counts as web in two cases: when it starts with one of the prefixes
                // IsUrlContainsSpecialCharacters tests (case-insensitively), or when it starts
                // with the A.af.aew(5110) text (matched case-sensitively) while an HTTP connection
                // is attached.
                bool isHttp = IsUrlContainsSpecialCharacters(path) ||
                              (path.StartsWith(A.af.aew(5110)) && httpRequestInfo != null &&
                               httpRequestInfo.HttpConnection != null);

                var isRawStmConn = httpRequestInfo != null && httpRequestInfo.StreamConnection != null;

                // A stream connection takes precedence: even a URL-like path is handed to the
                // connection rather than fetched over the web.
                if (isHttp && !isRawStmConn)
                {
                    reader = WebUtil.GetWebResponseTextStream(fireInformation, readVariable, httpRequestInfo,
                        writeVariable, path);
                }
                else if (isRawStmConn)
                {
                    // The connection reads through a FileSpecs built from the path, with the
                    // request's compression, format, encoding type and charset copied onto it.
                    var specs = new FileSpecs(path);
                    specs.CompressionType = httpRequestInfo.FileCompressionType;
                    specs.FileFormat = httpRequestInfo.FileFormat;

                    specs.SetEncoding(httpRequestInfo.EncodingType, httpRequestInfo.ResponseCharset);
                    reader = httpRequestInfo.StreamConnection.GetStreamReader(specs);
                }
                else
                {
                    try
                    {
                        // For a compressed local file, the FileStream is registered with the
                        // request so it is disposed along with it. The decompressed stream is read
                        // with StreamReader's default detection; the request's encoding settings
                        // are not applied on this branch.
                        if (httpRequestInfo != null && httpRequestInfo.FileCompressionType != FileCompressionType.None)
                        {
                            var fileStm = new FileStream(path, FileMode.Open);
                            httpRequestInfo.AddDisposableObject(fileStm);

                            reader = new StreamReader(GetReadStreamWithZipSupport(fileStm,
                                httpRequestInfo.FileCompressionType, null, httpRequestInfo.FileFormat));
                        }
                        else
                        {
                            // An explicit encoding type or charset is resolved through
                            // FileSpecs.SetEncoding; otherwise StreamReader detects a byte order
                            // mark and defaults to UTF-8.
                            if (httpRequestInfo != null &&
                                (httpRequestInfo.EncodingType != EncodingType.Default ||
                                 !string.IsNullOrEmpty(httpRequestInfo.ResponseCharset)))
                            {
                                FileSpecs fs = new FileSpecs(path);
                                fs.SetEncoding(httpRequestInfo.EncodingType, httpRequestInfo.ResponseCharset);

                                reader = new StreamReader(path, fs.Encoding);
                            }
                            else
                            {
                                reader = new StreamReader(path);
                            }
                        }
                    }
                    catch (ArgumentException ex)
                    {
                        // An ArgumentException whose message contains the A.af.aew(123494) text,
                        // on a path holding '?' or '*', is rethrown with a clearer message and the
                        // original as its inner exception. Any other ArgumentException is rethrown
                        // unchanged.
                        if (ex.Message.Contains(A.af.aew(123494)) && path != null)
                        {
                            if (path.IndexOfAny(new char[] { '?', '*' }) >= 0)
                            {
                                throw new ArgumentException(A.af.aew(123547), ex);
                            }
                        }

                        throw;
                    }
                }

                fireInformation?.Invoke(A.af.aew(123763) + path);
            }
            else if (accessMode == FileValueAccessMode.DirectValue)
            {
                // A null direct value reads as empty text, giving an empty StringReader rather
                // than an exception.
                if (directValue == null) directValue = string.Empty;
                if (directValue.StartsWith(A.af.aew(123374)))
                {
                    reader = GetCommandOutputReader(directValue, httpRequestInfo);
                    fireInformation?.Invoke(A.af.aew(123804) + directValue);
                }
                else
                {
                    reader = new StringReader(directValue);
                    fireInformation?.Invoke(A.af.aew(123873));
                }
            }
            else if (accessMode == FileValueAccessMode.ValueFromVariable)
            {
                // readVariable is required here. A non-string value throws InvalidCastException,
                // and a null value reaches the StringReader constructor, which throws
                // ArgumentNullException.
                string value = (string)readVariable(valueVariable);
                if (value != null && value.StartsWith(A.af.aew(123374)))
                {
                    reader = GetCommandOutputReader(value, httpRequestInfo);
                    fireInformation?.Invoke(A.af.aew(123804) + value);
                }
                else
                {
                    reader = new StringReader(value);
                    fireInformation?.Invoke(A.af.aew(123944) + valueVariable);
                }
            }
            else
            {
                // Any access mode other than the four handled above throws, naming the mode.
                throw new Exception(A.af.aew(124041) + accessMode.ToString() + A.af.aew(124068));
            }


            // Multipart wrapping happens before the replace and conversion steps, so they read
            // from the wrapped reader.
            if (httpRequestInfo != null && WebUtil.IsMultiPartResponse(httpRequestInfo))
            {
                reader = WebUtil.GetMultiPartReader(reader, httpRequestInfo, true);
            }

            // Replace and conversion both need the whole payload in memory. The reader is drained
            // and closed, the text is rewritten, and a new StringReader over the result takes its
            // place.
            if (httpRequestInfo != null &&
                (httpRequestInfo.ConvertFunction != null || httpRequestInfo.EnableCustomReplace))
            {
                string payloadStr = string.Empty;

                try
                {
                    if (httpRequestInfo.EnableCustomReplace)
                    {
                        // Custom replace runs before conversion, so ConvertFunction sees the
                        // replaced text.
                        payloadStr = reader.ReadToEnd();
                        reader.Close();
                        payloadStr = StringHelper.SearchReplaceText(payloadStr, httpRequestInfo.SearchFor,
                            httpRequestInfo.ReplaceWith);
                    }

                    // Becomes true once the conversion's finally block has closed the reader, so
                    // the close after it is skipped.
                    bool tempAvoidException = false;

                    if (httpRequestInfo.ConvertFunction != null)
                    {
                        // After a replace the original reader is already drained, so conversion
                        // reads from a fresh StringReader over the replaced text.
                        if (httpRequestInfo.EnableCustomReplace)
                            reader = new StringReader(payloadStr);
                        try
                        {
                            payloadStr =
                                httpRequestInfo.ConvertFunction(reader.ReadToEnd(),
                                    httpRequestInfo.ExtraAttributes);
                        }
                        finally
                        {
                            reader.Close();
                            tempAvoidException = true;
                        }
                    }

                    if (!tempAvoidException)
                        reader.Close();
                }
                catch (XmlException)
                {
                    // An XmlException is swallowed only when paging reports that the last page was
                    // found. payloadStr then keeps its value from before the failure: the replaced
                    // text if replace ran, empty otherwise. The caller receives a reader over that
                    // text instead of an error.
                    if (httpRequestInfo.PagingInfo == null || !httpRequestInfo.PagingInfo.LastPageFound)
                        throw;
                }
                catch (Exception)
                {
                    throw;
                }

                reader = new StringReader(payloadStr);
            }


            try
            {
                // A cancellation that arrived while reading closes the reader and the request
                // before the exception propagates. Errors while closing are ignored, so the
                // cancellation is what surfaces.
                httpRequestInfo?.ThrowIfCancelled();
            }
            catch (Exception)
            {
                try
                {
                    if (reader != null)
                        reader.Close();
                    httpRequestInfo?.Close();
                }
                catch (Exception)
                {
                } // File might be locked . dont worry about ex

                throw;
            }


            return reader;
        }

        /// <summary>
        /// Turns the prefixed command text into a program name and an argument string, runs it
        /// through RunExternalExe and wraps the captured standard output in a StringReader. Output
        /// is decoded as UTF-8 unless the request sets an encoding type or charset, in which case
        /// FileSpecs.SetEncoding resolves it.
        /// </summary>
        private static TextReader GetCommandOutputReader(string directValue, HttpRequestInfo httpInfo)
        {
            TextReader reader;
            FileSpecs fs = new FileSpecs();
            Encoding enc = Encoding.UTF8;

            if (httpInfo != null)
            {
                if (httpInfo.EncodingType != EncodingType.Default || !string.IsNullOrEmpty(httpInfo.ResponseCharset))
                {
                    fs.SetEncoding(httpInfo.EncodingType, httpInfo.ResponseCharset);
                    enc = fs.Encoding;
                }
            }

            // The prefix and the surrounding white space are removed, leaving only the command
            // line.
            var command = directValue.Substring(A.af.aew(123374).Length);
            command = command.Trim();
            var cmdName = command;
            var arguments = "";

            // A leading A.af.aew(29480) text marks a quoted program path. The search for the
            // closing A.af.aew(124105) starts at index 1 so the opening character is not found
            // again. Without a closing one, the whole command with '"' trimmed is the program.
            if (command.StartsWith(A.af.aew(29480)))
            {
                int pos = command.IndexOf(A.af.aew(124105), 1);

                if (pos > 0)
                {
                    // Substring(1, pos) spans index 1 through index pos inclusive, and '"'
                    // characters are then trimmed from both ends; the arguments start just after
                    // index pos.
                    cmdName = command.Substring(1, pos).Trim(new char[] { '"' });
                    arguments = command.Substring(pos + 1);
                }
                else
                {
                    cmdName = command.Trim(new char[] { '"' });
                }
            }
            else if (command.Contains(A.af.aew(20082)))
            {
                // Otherwise the program is everything before the first A.af.aew(20082), and the
                // arguments keep that separator at their start. Without either marker, the whole
                // text is the program and the arguments stay empty.
                cmdName = command.Substring(0, command.IndexOf(A.af.aew(20082)));
                arguments = command.Substring(command.IndexOf(A.af.aew(20082)));
            }

            reader = new StringReader(RunExternalExe(cmdName, arguments, enc));
            return reader;
        }


        /// <summary>
        /// Runs a program with no window, captures standard output and standard error, and returns
        /// the output when the exit code is 0. A start failure is rethrown with the formatted
        /// command line. A non-zero exit code throws with the command line, the code, the error
        /// text and any output.
        /// </summary>
        public static string RunExternalExe(string filename, string arguments = null, Encoding enc = null)
        {
            var stdOutput = new StringBuilder();
            string exeName = filename.ToLowerInvariant();
            if (enc == null) enc = Encoding.UTF8;

            Process process = new Process();
            // The arguments are re-encoded: their UTF-8 bytes are decoded with Encoding.Default.
            // ASCII text is unchanged; where Encoding.Default is not UTF-8, other characters
            // arrive as their UTF-8 bytes read in that code page.
            ProcessStartInfo startInfo = new ProcessStartInfo(filename,
                (!string.IsNullOrEmpty(arguments)
                    ? Encoding.Default.GetString(Encoding.UTF8.GetBytes(arguments))
                    : ""));
            // Both captured streams are decoded with enc, which is UTF-8 when none is given, so
            // the program's output must be in that encoding for non-ASCII text to come through
            // intact.
            startInfo.StandardOutputEncoding = enc;
            startInfo.StandardErrorEncoding = enc;
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // UseShellExecute must be false for output redirection to work.
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardOutput = true;
            var errorOutput = new StringBuilder();

            //Support multi-line commands
            process.OutputDataReceived += (sender, args) => stdOutput.AppendLine(args.Data);
            string errorText = null;
            try
            {
                process.StartInfo = startInfo;
                bool started = process.Start();
                // Standard output is read asynchronously through the event while standard error is
                // read to its end on this thread. With both pipes drained at once, the child
                // cannot block on a full pipe.
                process.BeginOutputReadLine();
                errorText = process.StandardError.ReadToEnd();
                // The parameterless WaitForExit also waits for the asynchronous output events to
                // finish, so stdOutput is complete once it returns.
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                throw new Exception(A.af.aew(124110) + FormatCommandLine(filename, arguments) +
                                    A.af.aew(124161) + ex.Message, ex);
            }

            // Each output line is appended with a line terminator, and the final event, whose data
            // is null, adds one more empty line; two printed lines therefore produce three line
            // breaks in the result.
            if (process.ExitCode == 0)
            {
                return stdOutput.ToString();
            }
            else
            {
                // The error message puts standard error first, then the A.af.aew(124166) text,
                // then whatever the program wrote to standard output.
                var sbMessage = new StringBuilder();
                if (!string.IsNullOrEmpty(errorText))
                {
                    sbMessage.AppendLine(errorText);
                }

                if (stdOutput.Length > 0)
                {
                    sbMessage.AppendLine(A.af.aew(124166));
                    sbMessage.AppendLine(stdOutput.ToString());
                }


                throw new Exception(FormatCommandLine(filename, arguments) +
                                    A.af.aew(124189) + process.ExitCode +
                                    A.af.aew(124161) + sbMessage);
            }
        }

        /// <summary>
        /// Wraps the program and arguments in the A.af.aew(81207) text on both sides, joining them
        /// with A.af.aew(20082) only when arguments exist.
        /// </summary>
        private static string FormatCommandLine(string filename, string arguments)
        {
            return A.af.aew(81207) + filename + (string.IsNullOrEmpty(arguments) ? string.Empty : A.af.aew(20082) + arguments) + A.af.aew(81207);
        }

        public static Stream GetReadStreamWithZipSupport(Stream stream, FileCompressionType typ)
        {
            return GetReadStreamWithZipSupport(stream, typ, null, FileFormat.Unknown);
        }

        /// <summary>
        /// Returns a reading view over stream according to typ. None returns the stream itself,
        /// TarGZip goes through Tar.GetUncompressedTarGzStream, GZip wraps it in a decompressing
        /// GZipStream, and Zip opens one entry of the archive. Any other type throws, naming it.
        /// </summary>
        public static Stream GetReadStreamWithZipSupport(Stream stream, FileCompressionType typ, string zipItemName,
            FileFormat format = FileFormat.Unknown)
        {
            if (typ == FileCompressionType.None) return stream;

            if (typ == FileCompressionType.TarGZip)
            {
                var info = new TarParserInfo();

                // && binds tighter than ||. CSV with a header is chosen when no item name is given
                // and the format is CSV, or when the name ends with TAR_TYPE_CSV. A name ending
                // with TAR_TYPE_CSV_HDRLESS sets CSV without a header; anything else keeps the
                // defaults.
                if (zipItemName == null && format == FileFormat.Csv ||
                    (zipItemName != null && zipItemName.EndsWith(FileHelper.TAR_TYPE_CSV)))
                {
                    info.IsCsv = true;
                    info.HasHeader = true;
                }
                else if (zipItemName != null)
                {
                    if (zipItemName.EndsWith(FileHelper.TAR_TYPE_CSV_HDRLESS))
                    {
                        info.IsCsv = true;
                    }
                }

                return Tar.GetUncompressedTarGzStream(stream, info);
            }
            else if (typ == FileCompressionType.GZip)
            {
                return new GZipStream(stream, CompressionMode.Decompress);
            }
            else if (typ == FileCompressionType.Zip)
            {
                // Only the top level of the archive is listed. With no item name, the first entry
                // listed is opened. Otherwise the first entry whose name, with A.af.aew(87074)
                // characters trimmed from both ends, equals zipItemName ignoring case is opened.
                // No match throws with the item name.
                var zipArchive = new Rebex.IO.Compression.ZipArchive(stream);

                foreach (Rebex.IO.Compression.ZipItem item in zipArchive.GetItems("*", Rebex.IO.TraversalMode.NonRecursive))
                {
                    if (string.IsNullOrEmpty(zipItemName))
                    {
                        return item.Open();
                    }
                    else
                    {
                        if (zipItemName.Equals(item.Name.Trim(A.af.aew(87074).ToCharArray()),
                                StringComparison.OrdinalIgnoreCase))
                        {
                            return item.Open();
                        }
                    }
                }

                throw new Exception(zipItemName + A.af.aew(124282));
            }

            throw new Exception(typ.ToString() + A.af.aew(36515));
        }

        /// <summary>
        /// Only GZip compression can be written; tar and zip types throw. GZipStream writes its
        /// trailer when disposed, so the caller must dispose the returned stream to produce a
        /// complete file.
        /// </summary>
        public static Stream GetWriteStreamWithZipSupport(Stream targetstream, FileCompressionType typ)
        {
            if (typ == FileCompressionType.None) return targetstream;

            if (typ == FileCompressionType.GZip)
            {
                return new GZipStream(targetstream, CompressionMode.Compress);
            }

            throw new Exception(typ.ToString() + A.af.aew(36515));
        }

        #endregion

        // USAGE: use to recognize if source is url or file address
        private static bool IsUrlContainsSpecialCharacters(string path)
        {
            // Lower-casing makes the prefix tests case-insensitive; path must not be null.
            path = path.ToLowerInvariant();
            if (path.StartsWith(A.af.aew(5110)) ||
                path.StartsWith(A.af.aew(124327)) ||
                path.StartsWith(A.af.aew(124342)) ||
                path.StartsWith(A.af.aew(124359)))
                return true;

            return false;
        }


        /// <summary>
        /// Tries the text first as an EncodingType name, ignoring case, then as an integer cast to
        /// EncodingType. Both routes go through ParseEncoding(EncodingType) with no default, so an
        /// unrecognised member throws there. Empty or unparseable text returns null.
        /// </summary>
        public static Encoding ParseEncoding(string encStr, out EncodingType encType)
        {
            Encoding enc = null;
            if (EnumHelper.TryParse<EncodingType>(encStr, true, out encType))
            {
                enc = ParseEncoding(encType);
            }
            else if (!string.IsNullOrEmpty(encStr))
            {
                int encInt;
                if (int.TryParse(encStr, out encInt))
                {
                    enc = ParseEncoding((EncodingType)encInt);
                }
            }

            return enc;
        }

        public static EncodingType ParseEncodingType(Encoding enc, bool bom)
        {
            // HeaderName is lower-cased and the A.af.aew(864) text removed before comparison, so
            // names that differ only in case or in that text compare equal. The BOM flag then
            // picks between the with-BOM and without-BOM members. Names not listed map to Default.
            string key = enc.HeaderName.ToLowerInvariant().Replace(A.af.aew(864), "");

            if (key == A.af.aew(124372)) return EncodingType.ASCII;
            if (key == A.af.aew(124383)) return EncodingType.Default;

            if (key == A.af.aew(124398) && bom) return EncodingType.UTF8;
            if (key == A.af.aew(124398) && !bom) return EncodingType.UTF8WithoutBOM;

            if (key == A.af.aew(124407) && bom) return EncodingType.UTF32;
            if (key == A.af.aew(124407) && !bom) return EncodingType.UTF32WithoutBOM;

            if (key == A.af.aew(124418) && bom) return EncodingType.UTF7;
            if (key == A.af.aew(124418) && !bom) return EncodingType.UTF7WithoutBOM;

            if ((key == A.af.aew(124427) || key == A.af.aew(124442)) && bom) return EncodingType.UTF16;
            if ((key == A.af.aew(124427) || key == A.af.aew(124442)) && !bom) return EncodingType.UTF16WithoutBOM;

            if ((key == A.af.aew(124453) || key == A.af.aew(124472)) && bom) return EncodingType.BigEndian;
            if ((key == A.af.aew(124453) || key == A.af.aew(124472)) && !bom) return EncodingType.BigEndianWithoutBOM;

            return EncodingType.Default;
        }

        public static Encoding ParseEncoding(EncodingType encodingType, Encoding defaultEnc = null)
        {
            // The enum member's name is lower-cased and looked up in the string overload, so each
            // member needs a matching key there; otherwise the call throws unless defaultEnc is
            // given.
            return ParseEncoding(encodingType.ToString().ToLowerInvariant(), defaultEnc);
        }

        public static Encoding ParseEncoding(string encoding, Encoding defaultEnc = null)
        {
            // Each key maps to a ready encoding object. Some keys yield BOM-less instances: new
            // UTF8Encoding(false) writes no preamble, while Encoding.UTF8 does.
            if (encoding == A.af.aew(124372)) return Encoding.ASCII;
            if (encoding == A.af.aew(124383)) return Encoding.Default;

            if (encoding == A.af.aew(124398)) return Encoding.UTF8;
            if (encoding == A.af.aew(124507)) return new UTF8Encoding(false);

            if (encoding == A.af.aew(124407)) return Encoding.UTF32;
            if (encoding == A.af.aew(124536)) return new UTF32Encoding(false, true);

            if (encoding == A.af.aew(124418)) return Encoding.UTF7;
            if (encoding == A.af.aew(124567)) return new UTF7Encoding();

            if (encoding == A.af.aew(124427) || encoding == A.af.aew(124442)) return Encoding.Unicode;
            // new UnicodeEncoding(false, false) is little-endian UTF-16 without a byte order mark;
            // the big-endian form below passes true as the first argument.
            if (encoding == A.af.aew(124596) || encoding == A.af.aew(124631)) return new UnicodeEncoding(false, false);

            if (encoding == A.af.aew(124453) || encoding == A.af.aew(124472)) return Encoding.BigEndianUnicode;
            if (encoding == A.af.aew(124662) || encoding == A.af.aew(124701)) return new UnicodeEncoding(true, false);

            // With no match and no default, the unrecognised name is reported in the exception.
            if (defaultEnc == null)
                throw new Exception(A.af.aew(124758) + encoding);
            return defaultEnc;
        }

        /// <summary>
        /// A BOM check separate from DetectEncoding. The file is opened read-only, there is no
        /// fallback detection, and ASCII is the answer when no listed byte order mark matches.
        /// UTF-32 is recognised here only for the sequence 00 00 FE FF.
        /// </summary>
        public static Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                int nRead = file.Read(bom, 0, 4);
            }

            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76)
                return Encoding.UTF7;
            else if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            else if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            else if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            else if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
            else
                return Encoding.ASCII;
        }


        // USAGE: FileHelper.CreateDummyFile(10, FULL_LOG_PATH + @"10MB.txt");
        public static void CreateDummyFile(int MB, string path)
        {
            // Builds MB * 1024 lines of 1022 'x' characters plus CR LF, 1024 bytes each.
            // CreateDummyFile(10, path) writes 10,240 lines, or 10,485,760 bytes, since
            // WriteAllText without an encoding writes UTF-8 with no byte order mark. The parameter
            // MB hides the MB constant inside this method.
            var sb = new StringBuilder(MB * KB * KB);
            string realisticLine = "".PadLeft(1024 - 2, 'x'); //1022 bytes line (plus crlf)
            for (int i = 0; i < MB * KB; i++)
                sb.AppendLine(realisticLine);

            // The parent folder is created first, so the path may point into a folder that does
            // not exist yet.
            CreateFolderOfFilePath(path, true);
            File.WriteAllText(path, sb.ToString());
        }

        // USAGE: Parse max file size per file
        public static bool ParseSize(string maxSizePerFile, ref decimal size, ref FileSizeSiffix sizeSuffix)
        {
            // Empty input returns false and leaves size and sizeSuffix untouched. Any other input
            // returns true, or throws from Convert.ToDecimal when the number part is not numeric.
            if (string.IsNullOrEmpty(maxSizePerFile)) return false;
            string s = maxSizePerFile.ToLowerInvariant();
            // evaluateStr strips every unit text and every A.af.aew(20082) to leave only the
            // number, while s strips only the A.af.aew(20082) text and keeps the unit for the
            // suffix tests below.
            var evaluateStr = s.Replace(A.af.aew(124805), "").Replace(A.af.aew(124816), "").Replace(A.af.aew(124825), "")
                .Replace(A.af.aew(124830), "").Replace(A.af.aew(124835), "").Replace(A.af.aew(124840), "")
                .Replace(A.af.aew(20082), "");

            s = s.Replace(A.af.aew(20082), "");

            // The unit tests run in this order and the first match wins; the number part was
            // already isolated above, so the unit only decides sizeSuffix.
            if (s.EndsWith(A.af.aew(124805)) || s.EndsWith(A.af.aew(124816)))
            {
                size = Convert.ToDecimal(evaluateStr);
                sizeSuffix = FileSizeSiffix.Bytes;
                return true;
            }

            if (s.EndsWith(A.af.aew(124825)))
            {
                size = Convert.ToDecimal(evaluateStr);
                sizeSuffix = FileSizeSiffix.KB;
                return true;
            }

            if (s.EndsWith(A.af.aew(124830)))
            {
                size = Convert.ToDecimal(evaluateStr);
                sizeSuffix = FileSizeSiffix.MB;
                return true;
            }

            if (s.EndsWith(A.af.aew(124835)))
            {
                size = Convert.ToDecimal(evaluateStr);
                sizeSuffix = FileSizeSiffix.GB;
                return true;
            }

            if (s.EndsWith(A.af.aew(124840)))
            {
                size = Convert.ToDecimal(evaluateStr);
                sizeSuffix = FileSizeSiffix.TB;
                return true;
            }

            // Text without a recognised unit is taken as a plain byte count.
            size = Convert.ToDecimal(evaluateStr);
            sizeSuffix = FileSizeSiffix.Bytes;

            return true;
        }

        /// <summary>
        /// Returns bytes. The first pair of unit texts scales by KB, the second by KB * KB, the
        /// third by KB * KB * KB, and the fourth by one; 5 with a unit from the first pair yields
        /// 5,120. Convert.ToInt64 produces a long first, so 3 with a unit from the third pair gives
        /// 3,221,225,472 without int overflow. Fractional numbers throw FormatException.
        /// </summary>
        public static long ParseSize(string initialSize)
        {
            if (string.IsNullOrEmpty(initialSize)) return 0;
            initialSize = initialSize.ToLowerInvariant();

            // Full format
            if (initialSize.EndsWith(A.af.aew(124825)) || initialSize.EndsWith(A.af.aew(124845)))
                return Convert.ToInt64(initialSize.Replace(A.af.aew(124825), "").Replace(A.af.aew(124845), "")) * KB;

            // Full format
            if (initialSize.EndsWith(A.af.aew(124830)) || initialSize.EndsWith(A.af.aew(86574)))
                return Convert.ToInt64(initialSize.Replace(A.af.aew(124830), "").Replace(A.af.aew(86574), "")) * KB * KB;

            // Full format
            if (initialSize.EndsWith(A.af.aew(124835)) || initialSize.EndsWith(A.af.aew(124848)))
                return Convert.ToInt64(initialSize.Replace(A.af.aew(124835), "").Replace(A.af.aew(124848), "")) * KB * KB *
                       KB;

            // Full format
            if (initialSize.EndsWith(A.af.aew(124851)) || initialSize.EndsWith(A.af.aew(124805)))
                return Convert.ToInt64(initialSize.Replace(A.af.aew(124851), "").Replace(A.af.aew(124805), ""));


            // Text without a recognised unit must be a whole number of bytes.
            return Convert.ToInt64(initialSize);
        }

        /// <summary>
        /// Scales bytes to kibibytes and formats the result with A.af.aew(124854), followed by a
        /// unit text. ToSizeMB and ToSizeGB repeat this with one and two more divisions by 1024.
        /// </summary>
        public static string ToSizeKB(double value)
        {
            double a = value / 1024.0;
            return a.ToString(A.af.aew(124854)) + A.af.aew(124859);
        }

        public static string ToSizeMB(double value)
        {
            double a = value / 1024.0 / 1024.0;
            return a.ToString(A.af.aew(124854)) + A.af.aew(124866);
        }

        public static double ToSizeMBFromBytes(long value)
        {
            // Returns the number itself rather than text, for callers that compare or compute with
            // megabytes.
            return value / 1024.0 / 1024.0;
        }

        public static string ToSizeGB(double value)
        {
            double a = value / 1024.0 / 1024.0 / 1024.0;
            return a.ToString(A.af.aew(124854)) + A.af.aew(124873);
        }

        public static string ToSizeBytes(double value)
        {
            return value.ToString(A.af.aew(124880));
        }


        public static string ToSpeedBytes(long bytesPerSecond)
        {
            // Formats a rate with the same unit choice as ToSize, followed by the A.af.aew(124885)
            // text.
            return ToSize(bytesPerSecond) + A.af.aew(124885);
        }


        /// <summary>
        ///     This method convert raw bytes to closest readable format based on file size
        /// </summary>
        public static string ToSize(double value)
        {
            // Nine unit texts, one for each power of 1024 from 1024^0 up to 1024^8.
            string[] suffix = new[]
            {
                A.af.aew(124805), A.af.aew(124900), A.af.aew(124905), A.af.aew(124910), A.af.aew(124915), A.af.aew(124920),
                A.af.aew(124925), A.af.aew(124930), A.af.aew(124935)
            }; //Longs run out around EB

            // Picks the first unit whose next power of 1024 is at least the value. For 1536, index
            // 0 fails (1536 > 1024) and index 1 passes (1536 <= 1,048,576), so 1536 / 1024 = 1.5
            // is formatted with the second unit. Exactly 1024 still uses the first unit, printed
            // as the whole number 1024.
            for (int i = 0; i < suffix.Length; i++)
            {
                if (value <= (Math.Pow(1024, i + 1)))
                {
                    var str_suffix = suffix[i];
                    var val = value / Math.Pow(1024, i);

                    // The first unit shows whole bytes, dropping any fraction by the cast to long;
                    // larger units go through FormatSizeValue.
                    if (i == 0)
                        return ((long)value) + A.af.aew(20082) + str_suffix;
                    else
                        return FormatSizeValue(val) + A.af.aew(20082) + str_suffix;
                }
            }

            // Values above 1024^9 fall through the loop and are scaled to the last unit.
            return FormatSizeValue((value / Math.Pow(1024, suffix.Length - 1))) + A.af.aew(20082) +
                   suffix[suffix.Length - 1];
        }

        /// <summary>
        /// Uses fewer decimals for larger numbers: one format for values of 100 or more, another
        /// from 10 up, and a third below 10, which negative values also get.
        /// </summary>
        private static string FormatSizeValue(double value)
        {
            if (value >= 100d)
                return value.ToString(A.af.aew(124940));
            if (value >= 10d)
                return value.ToString(A.af.aew(124947));
            return value.ToString(A.af.aew(124954));
        }


        #region File/Folder Properties Methods

        #region HELPERS

        /// <summary>
        /// Builds a throwaway ArchiveSetting only to reuse its placeholder expansion of FolderPath.
        /// </summary>
        public static string ExpandPath(string path)
        {
            var ar = new ArchiveSetting();
            ar.FolderPath = path;
            var folderPath = ar.FolderPathWithoutPlaceholder;
            return folderPath;
        }

        #endregion

        #region ARCHIVE

        /// <summary>
        /// Returns false only for a null setting and true otherwise. Delete removes the file, Move
        /// relocates it, and any other method leaves it alone. Move keeps the file name and places
        /// the file in the placeholder-expanded folder; File.Move throws if a file of that name is
        /// already there.
        /// </summary>
        public static bool ArchiveFile(string sourceFile, ArchiveSetting setting)
        {
            if (setting == null) return false;

            if (setting.Method == ArchiveMethod.Delete) File.Delete(sourceFile);
            if (setting.Method == ArchiveMethod.Move)
            {
                var folderPath = setting.FolderPathWithoutPlaceholder;
                if (setting.CreateMissingFolder)
                {
                    // When present, a caller-supplied FolderCreateFun replaces local folder
                    // creation and receives the expanded folder path.
                    if (setting.FolderCreateFun == null) CreateFolder(folderPath, true);
                    else
                    {
                        setting.FolderCreateFun(folderPath);
                    }
                }

                var destFile = Path.Combine(folderPath, Path.GetFileName(sourceFile));

                File.Move(sourceFile, destFile);
            }

            return true;
        }

        #endregion

        #region PARALEL EXECUTE

        // USAGE: This method is used to run X number of threads in parallel at one time
        public static void PerformMultiThreadedAction(IEnumerable<object> items,
            int maxParallelThreads,
            AsyncProcessItemHandler funProcessItem,
            Dictionary<string, object> propBag,
            CancellationToken cancelToken
            , string actionlabel
            , ILogger logger,
            HandleOverwriteDelegate handleOverwriteHandler
        )
        {
            // ProcessCounters is shared by this method, the completion callback and
            // HandleCacellation; once work runs on pool threads, the callback updates it under
            // lock (dummy). Start and end times feed the elapsed time and speed in the summary.
            ProcessCounters pc = new ProcessCounters();
            pc.startTime = DateTime.Now;

            // Materialised once, so the count is known before queuing and the source is enumerated
            // only once.
            List<object> lst = items.ToList();

            // Zero, negative or over 128 becomes eight threads per processor; on a four-core
            // machine that is 32.
            if (maxParallelThreads <= 0 || maxParallelThreads > 128)
                maxParallelThreads = Environment.ProcessorCount * 8;
            pc.maxParallelThreads = maxParallelThreads;

            // A missing label gets a default. The label then gets a trailing A.af.aew(20082) and
            // is proper-cased; TrimStart with an empty character array trims leading white space.
            if (string.IsNullOrEmpty(actionlabel))
                actionlabel = A.af.aew(124963);
            actionlabel = actionlabel + A.af.aew(20082);
            actionlabel = StringHelper.ProperCase(actionlabel.TrimStart(new char[] { }));

            pc.exList = new List<Exception>();

            // An empty list logs a warning and returns before timing ends or any summary is
            // logged.
            if (lst.Any() == false)
            {
                if (logger != null)
                    logger.FireWarning(A.af.aew(124982));
                return;
            }

            // A single item runs on the calling thread with no pool. An exception, including one
            // from the overwrite handler, is recorded as a failure and rethrown only after the
            // summary is logged.
            if (lst.Count == 1)
            {
                pc.cntItemsToProcess = 1;

                object item = lst[0];
                try
                {
                    if (handleOverwriteHandler != null)
                    {
                        // The overwrite handler gets the item and the FileSpecs stored in propBag
                        // under A.af.aew(125057); true means skip. A missing key throws
                        // KeyNotFoundException, which is recorded here as a failure.
                        if (handleOverwriteHandler(item, null, null, (FileSpecs)propBag[A.af.aew(125057)]))
                        {
                            pc.cntSkipped++;
                        }
                    }

                    if (pc.cntSkipped <= 0)
                    {
                        funProcessItem(item, propBag);
                        pc.cntSuccess++;
                    }
                }
                catch (Exception ex)
                {
                    pc.cntFailed++;
                    pc.exList.Add(ex);
                }
            }
            else
            {
                object dummy = new object();

                // The pool starts suspended so every item is queued before any runs. If items ran
                // during queuing, an early completion could see cntProcessed equal to the
                // still-growing cntQueueCount and release the wait too soon.
                var pool = new SmartThreadPool(new STPStartInfo() { StartSuspended = true });

                pool.MaxThreads = maxParallelThreads;

                // Starts unset and is set by the completion callback once the processed count
                // equals the queued count.
                ManualResetEvent countDownEvent = new ManualResetEvent(false);

                if (logger != null)
                    if (maxParallelThreads > 1)
                        logger.FireInfo(A.af.aew(125074) + actionlabel + A.af.aew(125125) +
                                        maxParallelThreads.ToString() + A.af.aew(125160) + lst.Count.ToString() + A.af.aew(82279),
                            true);

                long[] proItems = new[] { (long)lst.Count }; // to make it capture by ref
                pc.cntProcessed = 0;

                // One callback instance serves every work item; it updates pc under lock (dummy)
                // and signals countDownEvent.
                var callback = PostExecuteWorkItemCompletedCallback(dummy, pc, countDownEvent);

                // Each work item checks the token before running. When cancelled, it cancels the
                // whole pool and returns null without calling funProcessItem.
                WorkItemCallback work = (itemState) =>
                {
                    if (cancelToken != null && cancelToken.IsCancelled)
                    {
                        pool.Cancel();
                        return null;
                    }

                    return funProcessItem(itemState, propBag);
                };

                try
                {
                    pc.cntItemsToProcess = lst.Count;
                    foreach (object item in lst)
                    {
                        // Checked before each item is queued. On cancellation the pool is
                        // cancelled, the cancellation exception is recorded and queuing stops.
                        if (HandleCacellation(cancelToken, pool, dummy,
                            pc)
                        ) 
                            break;

                        if (handleOverwriteHandler != null)
                        {
                            // A skipped item is never queued, so it does not count toward
                            // cntQueueCount and the wait does not depend on it. On this path a
                            // missing propBag key propagates through the finally block instead of
                            // being recorded.
                            if (handleOverwriteHandler(item, null, null, (FileSpecs)propBag[A.af.aew(125057)]))
                            {
                                Interlocked.Decrement(ref proItems[0]);
                                pc.cntSkipped++;
                                continue;
                            }
                        }

                        // CallToPostExecute.Always asks the pool to run the callback even for
                        // items that end up cancelled, so those items still add to cntProcessed.
                        var wi = pool.QueueWorkItem(work, item, callback, CallToPostExecute.Always);
                        pc.cntQueueCount++;
                    }
                    // Wait for the gates to open

                    pool.Start();

                    // With nothing queued, because every item was skipped or cancellation came
                    // before the first, no callback would ever fire, so the wait is skipped.
                    if (pc.cntQueueCount > 0)
                    {
                        bool done = countDownEvent.WaitOne();
                    }
                }
                finally
                {
                    // Shutdown runs even when queuing or waiting throws.
                    pool.Shutdown();
                }
            }

            pc.endTime = DateTime.Now;


            // The summary is logged before the first collected exception is rethrown, so the
            // counts appear even on failure; later exceptions show only in the error count.
            LogProcessSummary(pc, cancelToken, logger, actionlabel);

            if (pc.exList.Count > 0)
                throw pc.exList[0];
        }

        /// <summary>
        /// Builds the per-item completion callback, which runs on pool threads. Every counter
        /// change happens under lock (dummy), the same object HandleCacellation locks. With three
        /// queued items, the third completion brings cntProcessed to 3, which matches cntQueueCount
        /// and sets the event.
        /// </summary>
        public static PostExecuteWorkItemCallback PostExecuteWorkItemCompletedCallback(object dummy,
            ProcessCounters pc, ManualResetEvent countDownEvent)
        {
            PostExecuteWorkItemCallback callback1 = new PostExecuteWorkItemCallback(itemState =>
            {
                lock (dummy)
                {
                    if (itemState.Exception != null)
                    {
                        pc.cntFailed++;
                        pc.exList.Add(itemState.Exception);
                    }
                    else
                        pc.cntSuccess++;

                    pc.cntProcessed++;


                    // The wait is released once every queued work item has completed.
                    if (pc.cntProcessed == pc.cntQueueCount)
                    {
                        countDownEvent.Set();
                    }
                }
            });
            return callback1;
        }

        /// <summary>
        /// Returns true only when a token is given and cancelled. It then cancels the pool, lets
        /// the token throw so its exception can be recorded, and adds to cntCancelled.
        /// </summary>
        public static bool HandleCacellation(CancellationToken cancelToken,
            SmartThreadPool pool, object dummy,
            ProcessCounters pc)
        {
            if (cancelToken == null) return false;
            if (!cancelToken.IsCancelled) return false;

            pool.Cancel();

            //This must be called to enqueue cancellation msg 
            try
            {
                cancelToken.ThrowIfSet(null);
            }
            catch (Exception ex)
            {
                lock (dummy)
                {
                    // The amount added is items minus queued minus processed. For example, with 10
                    // items, 4 queued and 1 of them processed, 10 - 4 - 1 = 5 is added.
                    pc.cntCancelled +=
                        pc.cntItemsToProcess -
                        pc.cntQueueCount -
                        pc.cntProcessed;

                    pc.exList.Add(ex);

                    return true;
                }
            }

            // Reached when ThrowIfSet does not throw, in which case queuing continues.
            return false;
        }


        /// <summary>
        /// Logs up to two lines: an error line with the exception count when any were collected,
        /// then an info line with the totals, elapsed time, thread count and speed. deletedCount is
        /// added to the info line only when above zero, through a different format string. When a
        /// token exists, the text appended to the error line measures endTime minus the token's
        /// CancelOn.
        /// </summary>
        public static void LogProcessSummary(ProcessCounters pc, CancellationToken cancelToken, ILogger logger,
            string actionlabel, string size = "", int deletedCount = 0)
        {
            string durationCancel = "";
            if (cancelToken != null)
                durationCancel = A.af.aew(125193) + (pc.endTime - cancelToken.CancelOn);

            if (pc.exList.Count > 0 && logger != null)
                logger.FireError(A.af.aew(125234) + pc.exList.Count.ToString() + A.af.aew(125247) +
                                 durationCancel);

            string strSize = "";
            if (!string.IsNullOrEmpty(size))
                strSize = A.af.aew(125280) + size;


            // The label is trimmed and, when not empty, proper-cased with a trailing
            // A.af.aew(20082) for the message.
            actionlabel = actionlabel.Trim();
            if (actionlabel.Length > 0)
                actionlabel = StringHelper.ProperCase(actionlabel) + A.af.aew(20082);

            if (logger != null)
                if (deletedCount > 0)
                    logger.FireInfo(string.Format(
                        A.af.aew(26466) + actionlabel + A.af.aew(125317) +
                        strSize + A.af.aew(125675),
                        pc.cntItemsToProcess, pc.cntSuccess, pc.cntFailed, pc.cntCancelled, pc.cntSkipped, deletedCount,
                        pc.ElapsedTimeString, pc.maxParallelThreads, pc.GetSpeed()));
                else
                    logger.FireInfo(string.Format(
                        A.af.aew(26466) + actionlabel + A.af.aew(125722) +
                        strSize + A.af.aew(126038),
                        pc.cntItemsToProcess, pc.cntSuccess, pc.cntFailed, pc.cntCancelled, pc.cntSkipped,
                        pc.ElapsedTimeString, pc.maxParallelThreads, pc.GetSpeed()));
        }


        #endregion

        #region ASSERT FILE

        /// <summary>
        /// A path containing the A.af.aew(81883) text is treated as a pattern over the top folder
        /// only. At least one file must match, at least minFiles when that is positive, and each
        /// match must be at least bytes long, or exactly bytes long with exactSizeMatch. A negative
        /// bytes value turns off the size checks for patterns. Messages show sizes in whole KB by
        /// integer division, so 1,500 bytes shows as 1.
        /// </summary>
        public static void AssertFileSizeGreaterOrEqual(string filePath, int bytes, int minFiles = 0,
            bool exactSizeMatch = false)
        {
            if (filePath.Contains(A.af.aew(81883)))
            {
                var dirName = Path.GetDirectoryName(filePath);
                var pattern = Path.GetFileName(filePath);

                var files = Directory.GetFiles(dirName, pattern, SearchOption.TopDirectoryOnly);
                if (files.Length == 0) throw new Exception(A.af.aew(126085) + filePath);
                if (minFiles > 0)
                {
                    if (files.Length < minFiles) throw new Exception(
                        string.Format(A.af.aew(126140), minFiles, files.Length));
                }


                foreach (string file in files)
                {
                    var fi = new FileInfo(file);

                    if (bytes >= 0)
                    {
                        if (fi.Length < bytes)
                            throw new Exception(string.Format(
                                A.af.aew(126241),
                                file, (bytes / KB), (fi.Length / KB)));


                        if (exactSizeMatch &&
                            fi.Length != bytes)
                            throw new Exception(string.Format(A.af.aew(126391),
                                file, bytes, fi.Length));
                    }
                }
            }
            else
            {
                // For a single path the file must exist, since FileInfo.Length throws
                // FileNotFoundException otherwise.
                var fi = new FileInfo(filePath);

                if (fi.Length < bytes && bytes >= 0)
                    throw new Exception(
                        string.Format(
                            A.af.aew(126241),
                            filePath, (bytes / KB), (fi.Length / KB)));


                if (exactSizeMatch && fi.Length != bytes)
                    throw new Exception(string.Format(A.af.aew(126391),
                        filePath, bytes, fi.Length));
            }
        }

        /// <summary>
        /// The file must have exactly exactRows lines, as counted by GetFileRowCount with no limit.
        /// </summary>
        public static void AssertFileRowCount(string path, int exactRows)
        {
            int actualRows = GetFileRowCount(path);

            if (actualRows != exactRows)
                throw new Exception(string.Format(A.af.aew(126529), exactRows, actualRows, path));
        }

        public static int GetFileRowCount(string path, int maxScanRows = 0)
        {
            string[] lines;
            return GetFileRowCount(path, maxScanRows, out lines);
        }

        /// <summary>
        /// Counts lines with ReadLine, stopping at maxRows when it is positive. lines is filled
        /// only when getData is set and maxRows is positive, and it is sized to maxRows, so a
        /// shorter file leaves trailing null entries. A final line without a line break still
        /// counts: "a\nb" and "a\nb\n" both give 2, and an empty file gives 0.
        /// </summary>
        public static int GetFileRowCount(string path, int maxRows, out string[] lines, bool getData = false)
        {
            int maxLines = maxRows > 0 && getData ? maxRows : 0;

            lines = new string[maxLines];
            int rowCnt = 0;
            using (var sr = new StreamReader(path))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    rowCnt++;
                    if (maxLines > 0)
                    {
                        if (rowCnt <= maxRows)
                            lines[rowCnt - 1] = line;
                    }


                    if (maxRows > 0 && rowCnt >= maxRows)
                        break;
                }
            }

            return rowCnt;
        }


        // USAGE: FileHelper.AssertFileRowCount(pathOut, 10, 15); //10 - 15 lines expected
        public static void AssertFileRowCount(string path, int minRows, int maxRows)
        {
            int rowCnt = 0;
            using (var sr = new StreamReader(path))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    rowCnt++;
                }
            }
        }

        #endregion

        #region Check Exists

        public static bool FolderExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Image.FromFile reports an unrecognised image format as OutOfMemoryException, which is
        /// why that is the exception caught; a missing file still throws FileNotFoundException to
        /// the caller.
        /// </summary>
        public static bool IsValidImage(string filename)
        {
            try
            {
                using (Image newImage = Image.FromFile(filename))
                {
                }
            }
            catch (OutOfMemoryException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A path containing any A.af.aew(126669) character is treated as a pattern: its file-name
        /// part is searched in its directory part, recursively if asked. Otherwise this is a plain
        /// File.Exists check.
        /// </summary>
        public static bool FileExists(string s, bool recursive = false)
        {
            if (s.IndexOfAny(A.af.aew(126669).ToCharArray()) >= 0)
            {
                var fileName = Path.GetFileName(s);
                var files = Directory.GetFiles(Path.GetDirectoryName(s), fileName,
                    recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                if (files.Any()) return true;
                return false;
            }
            else
            {
                if (File.Exists(s)) return true;
                return false;
            }
        }

        /// <summary>
        /// A path containing the A.af.aew(81883) text deletes every match of its file-name part in
        /// its directory part. A plain path is deleted only when it exists, and true is returned in
        /// that case.
        /// </summary>
        public static bool DeleteFileIfExists(string singlePathOrPattern, bool recursive = false)
        {
            if (singlePathOrPattern.Contains(A.af.aew(81883)))
            {
                foreach (string file in Directory.GetFiles(
                             Path.GetDirectoryName(singlePathOrPattern),
                             Path.GetFileName(singlePathOrPattern),
                             recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    File.Delete(file);
                }
            }
            else if (File.Exists(singlePathOrPattern))
            {
                File.Delete(singlePathOrPattern);
                return true;
            }

            return false;
        }

        public static string GetFilePathWithSuffix(string fullpath, string suffixFormat)
        {
            return Path.Combine(DataHelper.GetSafeString(Path.GetDirectoryName(fullpath)),
                GetFileNameWithSuffix(fullpath, suffixFormat));
        }

        /// <summary>
        /// suffixFormat is applied as a date and time format to the current local time, and the
        /// result goes between name and extension; with no format the name comes back unchanged.
        /// For report.csv with format _HHmm at 14:05, the result is report_1405.csv.
        /// </summary>
        public static string GetFileNameWithSuffix(string fullpath, string suffixFormat)
        {
            var file = Path.GetFileNameWithoutExtension(fullpath);
            var ext = Path.GetExtension(fullpath);

            var suffix = suffixFormat;
            if (!string.IsNullOrEmpty(suffix))
            {
                suffix = DateTime.Now.ToStringInvariant(suffix);
            }
            else
            {
                suffix = "";
            }

            return file + suffix + ext;
        }


        #endregion

        #region File Property Functions

        /// <summary>
        /// Builds the file table from an unfiltered listing. Passing null for the filtered list
        /// means the rows carry no info objects and nothing is collected.
        /// </summary>
        public static DataTable GetFileInfoDataTable(FileSpecs srcSpecs)
        {
            List<FileSystemInfo> filteredList = null;
            return GetFileInfoDataTable(GetFileInfoList(srcSpecs), srcSpecs, ref filteredList);
        }

        public static DataTable GetDirectoryInfoDataTable(FileSpecs srcSpecs)
        {
            List<FileSystemInfo> filteredList = null;
            return GetDirectoryInfoDataTable(GetFSIList(srcSpecs), srcSpecs, ref filteredList);
        }

        /// <summary>
        /// Without advanced filters the list is returned as is, with the total length of its files.
        /// With them, the DataTable pass applies the sort, where clause, skip and top, and the
        /// survivors and their size are returned. Folders add nothing to the size, since only
        /// FileInfo lengths are summed.
        /// </summary>
        private static List<FileSystemInfo> GetFSIAndApplyWhereConditionIfNeeded(List<FileSystemInfo> src,
            FileSpecs srcSpecs, out long dirSize)
        {
            if (!srcSpecs.HasAdvancedFilter)
            {
                dirSize = SizeOfFiles(src);
                return src;
            }

            var filteredList = new List<FileSystemInfo>();
            var dt = GetFileInfoDataTable(src, srcSpecs, ref filteredList);

            dirSize = SizeOfFiles(filteredList);
            return filteredList;
        }

        private static long SizeOfFiles(IEnumerable<FileSystemInfo> src)
        {
            long dirSize = 0;
            foreach (FileSystemInfo file in src)
            {
                FileInfo fi = file as FileInfo;
                if (fi != null) dirSize += fi.Length;
            }

            return dirSize;
        }


        /// <summary>
        /// Columns are added in a fixed order. The optional last column holds the FileSystemInfo
        /// itself, so FileInfoDataTable can map surviving rows back to objects; its name is the
        /// same A.af.aew text as the table name.
        /// </summary>
        public static DataTable CreateFileInfoDataTable(bool retFilteredList)
        {
            DataTable dt = new DataTable(A.af.aew(126674));

            dt.Columns.Add(new DataColumn(A.af.aew(126691), typeof(string)));
            dt.Columns.Add(new DataColumn(A.af.aew(126708), typeof(string)));
            dt.Columns.Add(new DataColumn(A.af.aew(126717), typeof(long)));
            dt.Columns.Add(new DataColumn(A.af.aew(126726), typeof(int)));
            dt.Columns.Add(new DataColumn(A.af.aew(126745), typeof(int)));
            dt.Columns.Add(new DataColumn(A.af.aew(126774), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126807), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126832), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126871), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126902), typeof(string)));
            dt.Columns.Add(new DataColumn(A.af.aew(126921), typeof(bool)));
            dt.Columns.Add(new DataColumn(A.af.aew(126942), typeof(string)));

            if (retFilteredList)
                dt.Columns.Add(new DataColumn(A.af.aew(126674), typeof(object)));

            return dt;
        }

        /// <summary>
        /// Folder version of the table: it adds a long column, A.af.aew(340), for the number of
        /// files, and has no extension or folder-path column.
        /// </summary>
        public static DataTable CreateDirectoryInfoDataTable(bool retFilteredList)
        {
            DataTable dt = new DataTable(A.af.aew(126963));

            dt.Columns.Add(new DataColumn(A.af.aew(126691), typeof(string)));
            dt.Columns.Add(new DataColumn(A.af.aew(126708), typeof(string)));
            dt.Columns.Add(new DataColumn(A.af.aew(340), typeof(long)));
            dt.Columns.Add(new DataColumn(A.af.aew(126717), typeof(long)));
            dt.Columns.Add(new DataColumn(A.af.aew(126726), typeof(int)));
            dt.Columns.Add(new DataColumn(A.af.aew(126745), typeof(int)));
            dt.Columns.Add(new DataColumn(A.af.aew(126774), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126807), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126832), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126871), typeof(DateTime)));
            dt.Columns.Add(new DataColumn(A.af.aew(126921), typeof(bool)));

            if (retFilteredList)
                dt.Columns.Add(new DataColumn(A.af.aew(126963), typeof(object)));

            return dt;
        }

        /// <summary>
        /// When sorting is off, skip and top are applied while reading, so enumeration can stop
        /// early. When sorting is on, every folder is read and skip and top are left to
        /// FileInfoDataTable. A where clause also prevents the early stop, since later filtering
        /// may remove rows.
        /// </summary>
        public static DataTable GetDirectoryInfoDataTable(IEnumerable<FileSystemInfo> list, FileSpecs srcSpecs,
            ref List<FileSystemInfo> filteredList)
        {
            bool retFilteredList = filteredList != null;

            DataTable dt = CreateDirectoryInfoDataTable(retFilteredList);


            bool delayReadingFilesCount = srcSpecs.EnableSort;

            FileProperty sortBy = srcSpecs.SortBy;
            SortDirection sortOrder = srcSpecs.SortDirection;
            int top = srcSpecs.MaxItemsAfterSort;
            int skip = srcSpecs.SkipItems;
            bool needWhere = !string.IsNullOrEmpty(srcSpecs.WhereClause);

            int rowCnt = 0;
            foreach (FileSystemInfo file in list)
            {
                // Without sorting, skip 2 over five folders drops the first two and builds rows
                // for three.
                if (!delayReadingFilesCount && skip > 0 && rowCnt < skip)
                {
                    rowCnt++;
                    continue;
                }

                DirectoryInfo folder = (DirectoryInfo)file;


                DataRow dr = dt.NewRow();
                dr[A.af.aew(126691)] = folder.FullName;
                dr[A.af.aew(126708)] = folder.Name;

                // Only the folder's top-level files are listed to fill the count and the byte
                // total; files in subfolders are not included.
                FileInfo[] files = folder.GetFiles(A.af.aew(81883), SearchOption.TopDirectoryOnly);
                dr[A.af.aew(340)] = files.Length;        
                dr[A.af.aew(126717)] = files.Sum(x => x.Length);
                // Ages are whole days made non-negative by Math.Abs, so a timestamp in the future
                // still gives a positive value.
                dr[A.af.aew(126726)] = Math.Abs((folder.CreationTime - DateTime.Now).Days);
                dr[A.af.aew(126745)] = Math.Abs((folder.LastWriteTime - DateTime.Now).Days);
                dr[A.af.aew(126774)] = folder.LastWriteTime;
                dr[A.af.aew(126807)] = folder.CreationTime;
                dr[A.af.aew(126832)] = folder.LastWriteTimeUtc;
                dr[A.af.aew(126871)] = folder.CreationTimeUtc;
                dr[A.af.aew(126921)] = (folder.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                if (retFilteredList)
                    dr[A.af.aew(126963)] = folder;

                dt.Rows.Add(dr);


                // The early stop needs no sort and no where clause; with top 3 the loop ends as
                // soon as three rows exist.
                if (!delayReadingFilesCount && top > 0)
                    if (dt.Rows.Count >= top)
                        if (!needWhere)
                            break;
            }

            // Skip is passed on only when it was not already applied while reading.
            int skipCnt = delayReadingFilesCount ? skip : 0;

            return FileInfoDataTable<DirectoryInfo>(srcSpecs, filteredList, top, dt, delayReadingFilesCount, needWhere,
                sortBy, sortOrder, retFilteredList
                , A.af.aew(126963)
                , ""
                , skipCnt);
        }

        /// <summary>
        /// Mirrors the folder version for files. Entries that are not FileInfo get size 0, an empty
        /// folder path and IsReadOnly false, so every column is filled for mixed lists.
        /// </summary>
        public static DataTable GetFileInfoDataTable(IEnumerable<FileSystemInfo> list, FileSpecs srcSpecs,
            ref List<FileSystemInfo> filteredList)
        {
            bool retFilteredList = filteredList != null;

            DataTable dt = CreateFileInfoDataTable(retFilteredList);

            bool delayReadingFilesCount = srcSpecs.EnableSort;

            FileProperty sortBy = srcSpecs.SortBy;
            SortDirection sortOrder = srcSpecs.SortDirection;
            int top = srcSpecs.MaxItemsAfterSort;
            int skip = srcSpecs.SkipItems;
            bool needWhere = !string.IsNullOrEmpty(srcSpecs.WhereClause);

            int rowCnt = 0;
            foreach (FileSystemInfo f in list)
            {
                if (!delayReadingFilesCount && skip > 0 && rowCnt < skip)
                {
                    rowCnt++;
                    continue;
                }

                FileInfo file = f as FileInfo;

                DataRow dr = dt.NewRow();

                dr[A.af.aew(126691)] = f.FullName; // Query will NAME column, so set it anyway
                dr[A.af.aew(126708)] = f.Name;

                if (file != null)
                {
                    dr[A.af.aew(126717)] = file.Length;
                    dr[A.af.aew(126942)] = file.DirectoryName;
                    dr[A.af.aew(126921)] = file.IsReadOnly;
                }
                else
                {
                    dr[A.af.aew(126717)] = 0;
                    dr[A.af.aew(126942)] = "";
                    dr[A.af.aew(126921)] = false;
                }


                dr[A.af.aew(126726)] = Math.Abs((f.CreationTime - DateTime.Now).Days);
                dr[A.af.aew(126745)] = Math.Abs((f.LastWriteTime - DateTime.Now).Days);
                dr[A.af.aew(126774)] = f.LastWriteTime;
                dr[A.af.aew(126807)] = f.CreationTime;
                dr[A.af.aew(126832)] = f.LastWriteTimeUtc;
                dr[A.af.aew(126871)] = f.CreationTimeUtc;
                dr[A.af.aew(126902)] = f.Extension;

                if (retFilteredList)
                    dr[A.af.aew(126674)] = f;

                dt.Rows.Add(dr);


                if (!delayReadingFilesCount && top > 0)
                    if (dt.Rows.Count >= top)
                        if (!needWhere)
                            break;
            }

            int skipCnt = delayReadingFilesCount ? skip : 0;


            return FileInfoDataTable<FileSystemInfo>(srcSpecs, filteredList, top, dt, delayReadingFilesCount, needWhere,
                sortBy, sortOrder, retFilteredList
                , A.af.aew(126674)
                , ""
                , skipCnt);
        }

        /// <summary>
        /// Applies the sort, where clause, skip and top through the table's DefaultView and copies
        /// the view to a new table; the where clause uses DataColumn expression syntax against the
        /// column names created above. With retFilteredList, the caller's list is cleared and
        /// refilled from the info column, in the final row order.
        /// </summary>
        public static DataTable FileInfoDataTable<T>(FileSpecs srcSpecs, List<FileSystemInfo> filteredList,
            int top, DataTable dt, bool enableSort, bool needWhere,
            FileProperty sortBy, SortDirection sortOrder, bool retFilteredList, string infoCol
            , string sortByAlias = ""
            , int skip = 0
        ) where T : FileSystemInfo

        {
            // Top matters only when it would drop rows; top 10 over 8 rows needs no trim.
            bool needTopSelectAfterSortOrWhere = top > 0 && top < dt.Rows.Count;
            bool needSkip = skip > 0;

            if (enableSort || needTopSelectAfterSortOrWhere || needWhere ||
                needSkip)
            {
                var dv = dt.DefaultView;

                if (enableSort)
                {
                    var sortColName = GetFileSortByColumn(sortBy);

                    if (!string.IsNullOrEmpty(sortByAlias))
                        sortColName = sortByAlias;

                    // The sort string combines the column name with an ascending or descending
                    // keyword taken from A.af.aew texts. sortByAlias, when given, replaces the
                    // column chosen by GetFileSortByColumn.
                    dv.Sort = string.Format(A.af.aew(126990), sortColName,
                        (sortOrder == SortDirection.Desc ? A.af.aew(127012) : A.af.aew(127005)));
                }

                if (!string.IsNullOrEmpty(srcSpecs.WhereClause))
                    dv.RowFilter = srcSpecs.WhereClause;

                var sortedDataTable = dv.ToTable();

                // TopDataRow applies skip and top together; with neither set, the view's copy is
                // used as is.
                if (top > 0 || skip > 0)
                    dt = DataHelper.TopDataRow(sortedDataTable, top, skip);
                else
                    dt = sortedDataTable;
            }

            if (retFilteredList)
            {
                filteredList.Clear();

                foreach (DataRow row in dt.Rows)
                {
                    // Cast to T, so the info column must hold that type; the folder table passes
                    // DirectoryInfo.
                    var fsi = (T)row[infoCol];
                    filteredList.Add(fsi);
                }
            }

            return dt;
        }

        /// <summary>
        /// Only eight properties map to sortable columns; any other, such as the UTC dates, throws
        /// NotImplementedException.
        /// </summary>
        public static string GetFileSortByColumn(FileProperty sortBy)
        {
            switch (sortBy)
            {
                case FileProperty.Size:
                    return A.af.aew(126717);

                case FileProperty.LastModifiedDate:
                    return A.af.aew(126774);

                case FileProperty.CreationDate:
                    return A.af.aew(126807);

                case FileProperty.AgeInDays:
                    return A.af.aew(126726);

                case FileProperty.LastEditInDays:
                    return A.af.aew(126745);

                case FileProperty.FileName:
                    return A.af.aew(126708);

                case FileProperty.FolderPath:
                    return A.af.aew(126942);

                case FileProperty.FileExtension:
                    return A.af.aew(126902);

                default:
                    throw new NotImplementedException(A.af.aew(127021) + sortBy.ToString() +
                                                      A.af.aew(127036));
            }
        }


        #endregion

        // USAGE: Get List of files or folder in a directory
        public static List<System.IO.FileSystemInfo> GetFileInfoList(FileSpecs srcSpecs, bool safe = false)
        {
            int fileCnt = 0; // dummy - cant be used because we only count file and return just file info list
            long sizeBytes = 0;
            return GetFileInfoList(srcSpecs, false, out fileCnt, out sizeBytes, safe );
        }

        private static List<FileSystemInfo> GetFSIList(FileSpecs srcSpecs, bool safe = false)
        {
            int fileCnt = 0; // dummy - cant be used because we only count file and return just file info list
            long dirSize = 0;
            return GetFSIList(srcSpecs, false, out fileCnt, out dirSize, safe);
        }

        /// <summary>
        /// With treatAsFileWhenNoPattern and no pattern, the path is wrapped as one FileInfo
        /// without touching the disk. Even a missing file yields one entry, and both counts stay
        /// zero.
        /// </summary>
        public static List<FileSystemInfo> GetFileInfoList(FileSpecs srcSpecs, bool treatAsFileWhenNoPattern,
            out int fileCnt, out long sizeBytes, bool safe = false)
        {
            fileCnt = 0;
            sizeBytes = 0;

            if (treatAsFileWhenNoPattern)
            {
                if (!srcSpecs.HasPattern)
                {
                    return new List<FileSystemInfo>(){ new FileInfo(srcSpecs.OriginalPath) };
                }
            }

            
            return GetFileInfoList(srcSpecs, out fileCnt, out sizeBytes, safe);
        }

        /// <summary>
        /// Folder counterpart: with no pattern, the path is wrapped as one DirectoryInfo.
        /// </summary>
        private static List<System.IO.FileSystemInfo> GetFSIList(FileSpecs srcSpecs, bool treatAsFileWhenNoPattern, out int fileCnt, out long directorySize, bool safe = false)
        {
            fileCnt = 0;
            directorySize = 0;

            if (treatAsFileWhenNoPattern)
            {
                if (!srcSpecs.HasPattern)
                {
                    return new List<System.IO.FileSystemInfo>() { new DirectoryInfo(srcSpecs.OriginalPath) };
                }
            }


            return GetFSIList(srcSpecs, out fileCnt, out directorySize, safe);
        }

        public static List<FileSystemInfo> GetFileInfoList(FileSpecs srcSpecs, out int fileCnt, out long sizeBytes, bool safe = false)
            {
                // The list passed down is empty but non-null, which turns on post-filtering in
                // ApplyExcludeIncludeFilterIfNeeded, so info objects are built into it.
                List<FileSystemInfo>  retValues = new List<FileSystemInfo>();
                string[] directFiles = GetFileInfoListSub<FileInfo>(srcSpecs, ref retValues, out fileCnt, out sizeBytes, safe);
                return retValues;
            }

        private static List<FileSystemInfo> GetFSIList(FileSpecs srcSpecs, out int fileCnt, out long directorySize, bool safe = false)
        {
            List<FileSystemInfo> retValues = new List<FileSystemInfo>();
            string[] directFiles = GetFileInfoListSub<DirectoryInfo>(srcSpecs, ref retValues, out fileCnt, out directorySize, safe);
            return retValues;
        }

        /// <summary>
        /// Extension method. It splits on two A.af.aew separator texts, drops pieces that are empty
        /// before trimming, then trims each remaining piece.
        /// </summary>
        public static string[] PathSplit(this string val)
        {
            string[] arr = val.Split(new[] { A.af.aew(26466), A.af.aew(127155) },
                StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = arr[i].Trim();
            }

            return arr;
        }

        public static IEnumerable<string> GetFileListSimple(string path, out FileValueAccessMode newMode, bool recursive = false,
            HttpRequestInfo httpRequestInfo = null, bool enableMultiPathMode = false)
        {
            // The seed list is replaced by GetFileListToProcess, which assigns a new list on every
            // DirectPath branch.
            IEnumerable<string> lst = new List<string>() { "" };

            newMode = GetFileListToProcess(ref lst,
                FileValueAccessMode.DirectPath,
                path, "", null,
                null, httpRequestInfo,
                recursive, enableMultiPathMode, 0);

            return lst;
        }

        /// <summary>
        /// Without a pattern, the path is returned unchanged even if it does not exist. With a
        /// pattern, the first match in enumeration order is returned. With no match it throws,
        /// unless throwErrIfNotFound is false, in which case the pattern itself comes back.
        /// </summary>
        public static string GetFirstFileFromPattern(string defaultPath, bool throwErrIfNotFound = true)
        {
            string firstExistingPath = defaultPath;
            if (HasPattern(defaultPath))
            {
                var files = GetFileList(new FileSpecs(defaultPath)).ToArray();

                if (files.Any())
                    firstExistingPath = files.First();
                else if (throwErrIfNotFound)
                    throw new Exception(A.af.aew(127160) + defaultPath);
            }

            return firstExistingPath;
        }

        /// <summary>
        /// Post-filtering is requested only when the specs carry advanced filters, by passing a
        /// non-null list; the returned path array is filtered the same way.
        /// </summary>
        public static IEnumerable<string> GetFileList(FileSpecs srcSpecs, bool safe = false, HttpRequestInfo httpRequestInfo = null)
        {
            int fileCnt = 0;
            long dirSize = 0;

            List<FileSystemInfo> output = null;
            if (srcSpecs.HasAdvancedFilter)
                output = new List<FileSystemInfo>();

            string[] directFiles = GetFileInfoListSub<FileInfo>(srcSpecs, ref output, out fileCnt, out dirSize, safe, httpRequestInfo);

            return directFiles;
        }

        /// <summary>
        /// Enumerates files when T is FileInfo and folders when T is DirectoryInfo. A cloud storage
        /// stream connection is listed through its helper instead, returning blob paths and their
        /// summed size without the local filters. Regex patterns enumerate everything and filter by
        /// file name afterwards, since Directory.GetFiles only understands wildcards.
        /// </summary>
        private static string[] GetFileInfoListSub<T>(FileSpecs srcSpecs, ref List<FileSystemInfo> retValues, out int fileCnt, out long sizeBytes,
            bool safe = false, HttpRequestInfo httpInfo = null) where T : FileSystemInfo
        {

            if (httpInfo != null && httpInfo.StreamConnection != null)
            {
                var cc = httpInfo.StreamConnection as ICloudStorageConnection;

                if (cc != null)
                {
                    List<CloudObjectBase> arr = cc.CreateHelper().GetBlobInfoList(cc, srcSpecs, true).ToList();
                    var fileArr = arr.Select(x => x.Path).ToArray();
                    fileCnt = fileArr.Length;
                    sizeBytes = arr.Sum(x => x.Size);
                    return fileArr;
                }
            }


            string patternText = srcSpecs.PatternText;
            if (srcSpecs.PatternIsRegX)
                patternText = A.af.aew(81883);

            // In safe mode, and only when a pattern exists, a missing folder returns an empty
            // array instead of letting Directory.GetFiles throw DirectoryNotFoundException.
            if (safe)
                if (!string.IsNullOrEmpty(patternText))
                    if (!Directory.Exists(srcSpecs.FolderPath))
                    {
                        fileCnt = 0;
                        sizeBytes = 0;
                        return new string[0];
                    }


            string[] devFiles;

            if (typeof(T) == typeof(FileInfo))
            {
                // A null pattern falls back to every entry for a folder, or to the file name
                // itself, so a single named file is still looked up through GetFiles.
                devFiles = Directory.GetFiles(srcSpecs.FolderPath,
                    patternText ??
                    (srcSpecs.IsFolder
                        ? A.af.aew(81883) //If pattern is null but its a folder then get all files
                        : srcSpecs.FileName),
                    srcSpecs.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
            else
            {
                devFiles = Directory.GetDirectories(srcSpecs.FolderPath,
                        patternText ??
                        (srcSpecs.IsFolder
                            ? A.af.aew(81883)
                            : srcSpecs.FileName),
                        srcSpecs.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
    

            var filesArr = ApplyExcludeIncludeFilterIfNeeded<T>(devFiles, srcSpecs, ref retValues, out fileCnt, out sizeBytes);
            return filesArr;
        }

        /// <summary>
        /// Filters the enumerated names. With include, exclude or regex filters, each name is
        /// tested and the kept names are counted; without them, names pass through. A non-null
        /// output list turns on post-filtering: info objects are built,
        /// GetFSIAndApplyWhereConditionIfNeeded applies the sort, where clause and top, fileCnt
        /// becomes the surviving count, and sizeBytes is set. Without post-filtering, sizeBytes
        /// stays zero.
        /// </summary>
        private static string[] ApplyExcludeIncludeFilterIfNeeded<T>(string[] devFilesText, FileSpecs srcSpecs, ref List<FileSystemInfo> output, out int fileCnt,
            out long sizeBytes) where T : FileSystemInfo
        {
            fileCnt = 0;
            sizeBytes = 0;

            var retList = new List<FileSystemInfo>();

            bool needPostFiltering = output != null;

            bool hasExcludeFilter = srcSpecs.HasExcludeFilter();
            bool hasIncludeFilter = srcSpecs.HasIncludeFilter();
            bool patternIsRegX = srcSpecs.PatternIsRegX;

            if (hasIncludeFilter || hasExcludeFilter || patternIsRegX)
            {
                var retStrList = new List<string>();

                foreach (var file in devFilesText)
                {
                    if (hasExcludeFilter)
                    {
                        // Exclusion is tested first, by age and then by name, then inclusion by
                        // name, then the regex against the file name alone. A name must pass every
                        // test that applies.
                        if (srcSpecs.ExcludeFlagsMatchForAge(file)) continue;
                        if (srcSpecs.ExcludeFlagsMatchForName(file)) continue;
                    }

                    if (hasIncludeFilter)
                    {
                        if (!srcSpecs.IncludeFlagsMatchForName(file)) continue;
                    }

                    if (patternIsRegX)
                    {
                        if (!TelriTor.Common.Text.RegxHelper.IsMatch(Path.GetFileName(file), srcSpecs.PatternText))
                            continue;
                    }

                    retStrList.Add(file);
                    fileCnt++;

                    if (needPostFiltering)
                    {
                        if (typeof(T).Name == A.af.aew(126674))
                            retList.Add(new FileInfo(file));
                        else if (typeof(T).Name == A.af.aew(126963))
                            retList.Add(new DirectoryInfo(file));
                    }
                }

                if (needPostFiltering)
                {
                    output = GetFSIAndApplyWhereConditionIfNeeded(retList, srcSpecs, out sizeBytes);
                    fileCnt = output.Count;
                }

                return retStrList.ToArray();
            }

            // If there is no special filter then just return files
            // this avoids creating another list = speed improvement

            if (needPostFiltering)
            {
                foreach (var file in devFilesText)
                {
                    if (typeof(T) == typeof(FileInfo))
                        retList.Add(new FileInfo(file));
                    else if (typeof(T) == typeof(DirectoryInfo))
                        retList.Add(new DirectoryInfo(file));
                }

                output = GetFSIAndApplyWhereConditionIfNeeded(retList, srcSpecs, out sizeBytes);
                fileCnt = output.Count;

                // Only with advanced filters does the returned path list follow the sorted and
                // filtered output; otherwise it keeps enumeration order.
                if (srcSpecs.HasAdvancedFilter)
                {
                    devFilesText = output.Select(x => x.FullName).ToArray();
                }
            }

            return devFilesText;
        }


        public static string AddSlashAtEndIfFolder(string path)
        {
            // Non-local paths come back unchanged. A local path to an existing folder that lacks
            // the trailing A.af.aew(81237) gets one.
            if (!IsLocalPath(path)) return path;

            if (!path.EndsWith(A.af.aew(81237)))
            {
                if (Directory.Exists(path))
                    return AddSlashAtEnd(path);
            }

            return path;
        }

        /// <summary>
        /// A path is local when it contains A.af.aew(89581), starts with A.af.aew(81237), or
        /// contains A.af.aew(89586) without A.af.aew(127219), and it does not start with the
        /// A.af.aew(123374) prefix. Null or empty is not local.
        /// </summary>
        public static bool IsLocalPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (path.Contains(A.af.aew(89581)) ||
                    path.StartsWith(A.af.aew(81237)) ||
                    (path.Contains(A.af.aew(89586)) && !path.Contains(A.af.aew(127219)))
                   )
                {
                    return !path.StartsWith(A.af.aew(123374));
                }
            }

            return false;
        }


        // USAGE: Append slash separately to support local and remote paths
        public static string AddSlashAtEnd(string path)
        {
            // Trailing characters from A.af.aew(87074) are trimmed and exactly one separator is
            // added: A.af.aew(81237) for the first group of forms, A.af.aew(5110) for the second,
            // and A.af.aew(81237) for anything else. Repeated trailing separators therefore
            // collapse to one.
            if (path.Contains(A.af.aew(89581)) || path.StartsWith(A.af.aew(89618)) ||
                path.StartsWith(A.af.aew(81237)))
            {
                return path.TrimEnd(A.af.aew(87074).ToCharArray()) + A.af.aew(81237);
            }

            if (path.Contains(A.af.aew(127219)) || path.StartsWith(A.af.aew(5110)) || path.Contains(A.af.aew(5110)))
            {
                return path.TrimEnd(A.af.aew(87074).ToCharArray()) + A.af.aew(5110);
            }

            return path.TrimEnd(A.af.aew(87074).ToCharArray()) +
                   A.af.aew(81237);
        }

        public static string[] GetFileList(string directory, string pattern = "*", bool recursive = false)
        {
            // Directory and pattern are joined and handed to FileSpecs, so FolderPath and
            // PatternText are split the same way as elsewhere. Unlike the FileSpecs overload, no
            // include, exclude or advanced filters apply.
            var specs = new FileSpecs(false, AddSlashAtEnd(directory) + pattern, "", (string)null, false);
            specs.Recursive = recursive;
            return Directory.GetFiles(specs.FolderPath, specs.PatternText,
                specs.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Deletes matching files only; folders stay, even when recursive.
        /// </summary>
        public static void DeleteFiles(string path, bool recursive, string pattern = "*")
        {
            foreach (string file in Directory.GetFiles(path, pattern,
                         recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                File.Delete(file);
            }
        }


        public static void CreateFile(string path, int sizeInBytes, bool overwite)
        {
            if (!overwite)
                if (File.Exists(path))
                    throw new Exception(A.af.aew(127226));
            // Writes sizeInBytes 'a' characters; in the default UTF-8 each one is one byte, so the
            // file is exactly that size.
            File.WriteAllText(path, new string('a', sizeInBytes));
        }

        public static void CreateFile(string path, string content, bool overwite)
        {
            if (!overwite)
                if (File.Exists(path))
                    throw new Exception(A.af.aew(127226));
            File.WriteAllText(path, content);
        }

        public static void CreateFolderOfFilePath(string filepath, bool ignoreifExist = true)
        {
            // Creates the parent folder of the file path; the result of CreateFolder is not used.
            var file = CreateFolder(Path.GetDirectoryName(filepath + A.af.aew(89591)), ignoreifExist);
        }

        public static bool CreateFolderIfMissing(string path)
        {
            return CreateFolder(path, true);
        }


        /// <summary>
        /// Returns true when CreateDirectory was called. With ignoreifExist false the existence
        /// check is skipped and CreateDirectory runs anyway; it does nothing for an existing
        /// folder, so true comes back then as well. Null or empty returns false.
        /// </summary>
        public static bool CreateFolder(string path, bool ignoreifExist)
        {
            if (string.IsNullOrEmpty(path)) return false;
            bool exists = false;
            if (ignoreifExist)
                exists = Directory.Exists(path);

            if (!exists)
            {
                Directory.CreateDirectory(path);
                return true;
            }

            return false;
        }


        //USING: Trim slashes at end
        public static string TrimSlashStart(string path)
        {
            return path.TrimStart(A.af.aew(87074).ToCharArray());
        }

        public static string TrimSlashEnd(string path)
        {
            return path.TrimEnd(A.af.aew(87074).ToCharArray());
        }


        public static string TrimSlash(string path)
        {
            return path.Trim(A.af.aew(87074).ToCharArray());
        }


        #region ASSERT

        public static void AssertFileDoesNotExist(string filePath)
        {
            if (File.Exists(filePath))
            {
                throw new Exception(A.af.aew(127265) + filePath + A.af.aew(82279));
            }
        }

        public static void AssertFileDoesNotContain(string filePath, string searchString, int startIndex = 0)
        {
            // Ordinal search from startIndex; a startIndex past the text length throws
            // ArgumentOutOfRangeException.
            if (File.ReadAllText(filePath).IndexOf(searchString, startIndex, StringComparison.Ordinal) >= 0)
                throw new Exception(A.af.aew(127346) + searchString + A.af.aew(82279));
        }

        public static void AssertFileContains(string filePath, string expectedString, int minOccur = 1,
            int maxOccur = 0, Encoding encoding = null)
        {
            string str = encoding != null ? File.ReadAllText(filePath, encoding) : File.ReadAllText(filePath);
            AssertStringContains(str, expectedString, minOccur, maxOccur);
        }

        public static void AssertStringDoesNotContain(string str, string expectedString)
        {
            // minOccur 0 together with throwIfFound makes any occurrence an error.
            AssertStringContainsFor(str, expectedString, 0, 0, true);
        }

        public static void AssertStringContains(string str, string expectedString, int minOccur = 1, int maxOccur = 0)
        {
            AssertStringContainsFor(str, expectedString, minOccur, maxOccur, false);
        }

        /// <summary>
        /// index holds a position for plain text but a match count for regex, and the counting
        /// below reads it accordingly. A string starting with A.af.aew(127421) has that text
        /// removed and is matched as a regular expression over the whole input.
        /// </summary>
        public static void AssertStringContainsFor(string str, string expectedString, int minOccur = 1,
            int maxOccur = 0, bool throwIfFound = false)

        {
            int index = -1;
            bool useRegex = false;
            if (expectedString.StartsWith(A.af.aew(127421)))
            {
                expectedString = expectedString.Replace(A.af.aew(127421), "");
                useRegex = true;
                var matches = TelriTor.Common.Text.RegxHelper.GetRegxMatchAll(str, expectedString, false);
                if (matches.Count > 0) index = matches.Count;
            }
            else
                index = str.IndexOf(expectedString, StringComparison.Ordinal);

            // Negative check: any hit throws when minOccur is zero or less, and the message
            // includes the searched text.
            if (throwIfFound && index >= 0 && minOccur <= 0)
            {
                throw new Exception(string.Format(
                    A.af.aew(127436), expectedString, str));
            }
            else if (index < 0 && !throwIfFound)
            {
                // A miss passes only when both bounds are zero or less; otherwise it throws,
                // showing up to the first 1000 characters of the text.
                if (minOccur <= 0 && maxOccur <= 0) return;

                throw new Exception(string.Format(
                    A.af.aew(127505), expectedString, str.Left(1000)));
            }

            int cntActualOccur = 1;
            // Counting runs only when a minimum is set or the two bounds are equal. A maxOccur of
            // 0 or less means no upper limit.
            if (minOccur > 0 || minOccur == maxOccur)
            {
                if (useRegex)
                {
                    cntActualOccur = index;
                    if (maxOccur > 0 && cntActualOccur > maxOccur)
                        throw new Exception(string.Format(
                            A.af.aew(127600), expectedString,
                            maxOccur, cntActualOccur));
                }
                else
                {
                    // Plain-text counting starts at 1 for the first hit and searches again from
                    // one past each hit, so overlapping hits count: "aaa" contains "aa" twice.
                    while (true)
                    {
                        index = str.IndexOf(expectedString, index + 1, StringComparison.Ordinal);
                        if (index < 0) break;

                        cntActualOccur++;

                        if (maxOccur > 0)
                            if (cntActualOccur > maxOccur)
                                throw new Exception(string.Format(A.af.aew(127600), expectedString,
                                    maxOccur, cntActualOccur));
                    }
                }

                if (cntActualOccur < minOccur)
                    throw new Exception(string.Format(
                        A.af.aew(127752), expectedString, minOccur, cntActualOccur));
            }
        }


        #endregion

        // USAGE: FileHelper.CreateFile("file.txt", strValue, false);
        public static void WriteByteArrayToFile(string path, byte[] arr, Encoding enc = null,
            bool createmissingFolder = false
            , bool keepSameEncoding = false
        )
        {
            WriteToFile(path, arr, enc, createmissingFolder, keepSameEncoding);
        }

        /// <summary>
        /// A path ending with the A.af.aew(5107) text switches to append. TrimEnd removes every
        /// trailing character found in that text, not just one copy of it. With keepSameEncoding
        /// and an existing file, the file's detected encoding replaces enc.
        /// </summary>
        public static void WriteToFile(string path, object contentStrOrArr, Encoding enc = null,
            bool createmissingFolder = false
            , bool keepSameEncoding = false
            , OverwriteAction overwriteAction = OverwriteAction.AlwaysOverwrite
        )
        {
            bool append = false;

            if (path.EndsWith(A.af.aew(5107)))
            {
                path = path.TrimEnd(A.af.aew(5107).ToCharArray());
                append = true;
            }

            bool bomFound = true;

            if (keepSameEncoding)
            {
                if (File.Exists(path))
                    enc = DetectEncoding(path, out bomFound);
            }

            WriteToFile(path, contentStrOrArr, append, enc, createmissingFolder, overwriteAction);
        }

        /// <summary>
        /// FileMode.Append creates the file when it is missing and writes after the existing end.
        /// </summary>
        public static void AppendAllBytes(string path, byte[] bytes)
        {
            using (var stream = new FileStream(path, FileMode.Append))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public static void WriteToFile(string path, object contentStrOrArr, bool append, Encoding enc=null
            , bool createMissingFolder = false
            , OverwriteAction overwriteAction = OverwriteAction.AlwaysOverwrite
        )
        {
            // Exactly one of the two casts succeeds for a string or a byte array. Bytes are
            // written raw, and enc applies only to text.
            string str = contentStrOrArr as string;
            byte[] arr = contentStrOrArr as byte[];


            if (createMissingFolder)
            {
                // Creates the parent folder; the result is not needed.
                bool dummy = FileHelper.CreateFolderIfMissing(Path.GetDirectoryName(path));
            }


            //append still supports overwrite Action: We need to throw an error if overwrite option is prevent and file already exists and we asked to append

            if (overwriteAction != OverwriteAction.AlwaysOverwrite)
                if (File.Exists(path))
                    throw new Exception(A.af.aew(127920));

            

            if (arr != null)
            {
                if (append)
                    AppendAllBytes(path, arr);
                else
                    File.WriteAllBytes(path, arr);
            }
            else
            {
                if (append)
                {
                    if (enc != null)
                        File.AppendAllText(path, str, enc);
                    else
                        File.AppendAllText(path, str);
                }
                else
                {
                    // When enc is null, File.WriteAllText and File.AppendAllText write UTF-8
                    // without a byte order mark.
                    if (enc != null)
                        File.WriteAllText(path, str, enc);
                    else
                        File.WriteAllText(path, str);
                }
            }
        }

        // USAGE: Generate temp/random file under TEMP folder 
        public static string GetTempFilePath(string dir = "", string prefix = "file_", bool addGuid = true,
            string ext = ".tmp")
        {
            string newGuid = "";
            if (addGuid)
            {
                // With the defaults, the name is file_ plus this GUID text plus .tmp under
                // Path.GetTempPath(); the file itself is not created.
                newGuid = CommonUtil.NewGuid(true, A.af.aew(86565));
            }

            if (string.IsNullOrEmpty(dir))
                dir = Path.GetTempPath();

            return Path.Combine(dir, prefix + newGuid + ext);
        }



        public static void DeleteFolderIfExists(string localPath, bool recursive = false)
        {
            DeleteFolder(localPath, recursive, true);
        }

        /// <summary>
        /// With safe, a missing folder is a no-op. Files are deleted first, recursively when asked,
        /// and then the folder; a non-recursive Directory.Delete still throws if subfolders remain.
        /// </summary>
        public static void DeleteFolder(string localPath, bool recursive, bool safe)
        {
            if (safe)
                if (!Directory.Exists(localPath))
                    return;
            FileHelper.DeleteFiles(localPath, recursive, A.af.aew(81883));
            Directory.Delete(localPath, recursive);
        }


        public static FileFormat DetectFormat(string target)
        {
            // The extension has its leading A.af.aew(4961) characters trimmed and is lower-cased;
            // no extension, or an unlisted one, means CSV.
            string ext = Path.GetExtension(target);

            if (string.IsNullOrEmpty(ext)) return FileFormat.Csv;
            ext = ext.TrimStart(A.af.aew(4961).ToCharArray()).ToLowerInvariant();

            if (ext == A.af.aew(30558))
                return FileFormat.Json;
            if (ext == A.af.aew(128118) || ext == A.af.aew(128125) ||
                ext == A.af.aew(128132))
                return FileFormat.Xml;
            if (ext == A.af.aew(128141) || ext == A.af.aew(128148))
                return FileFormat.Excel;

            if (ext == A.af.aew(128157)) return FileFormat.Pdf;
            if (ext == A.af.aew(128164) || ext == A.af.aew(128171))
                return FileFormat.Html;

            return FileFormat.Csv;
        }

        /// <summary>
        /// Returns a buffer of exactly chunksize bytes read from fileOffset, looping because Read
        /// may return fewer bytes than asked. At end of file the loop stops and the rest of the
        /// buffer stays zero: offset 90 in a 100-byte file with chunksize 20 gives 10 data bytes
        /// and 10 zeros.
        /// </summary>
        public static byte[] ReadFileBytes(string path, long fileOffset, int chunksize)
        {
            using (var fs = File.OpenRead(path))
            {
                fs.Position = fileOffset;
                int offset = 0;

                var chunk = new byte[chunksize];
                while (chunksize > 0)
                {
                    int read;
                    if ((read = fs.Read(chunk, offset, chunksize)) > 0)
                    {
                        offset += read;
                        chunksize -= read;
                    }
                    else
                    {
                        break;
                    }
                }

                if (chunksize < 0)
                    throw new EndOfStreamException();

                return chunk;
            }
        }

        /// <summary>
        /// Safe mode returns empty text for a null, empty or missing path instead of throwing.
        /// Otherwise File.ReadAllText detects a byte order mark and defaults to UTF-8.
        /// </summary>
        public static string ReadAllText(string file, bool safe = false)
        {
            if (safe)
                if (string.IsNullOrEmpty(file) || !FileExists(file))
                    return string.Empty;

            return File.ReadAllText(file);
        }

        public static string GetFileNameOrPattern(string path)
        {
            // For a pattern the pattern text is returned; otherwise the file-name part.
            var fl = new FileSpecs(path);
            if (fl.HasPattern)
                return fl.PatternText;

            return fl.FileName;
        }

        public static string GetFirstPathIfPattern(string path, HttpRequestInfo httpRequestInfo, bool recursive,  out bool found)
        {
            List<string> pathlist;
            return GetFirstPathIfPattern(path, httpRequestInfo,
                out pathlist, recursive, out found);
        }

        /// <summary>
        /// found starts true and is cleared only when a pattern matches nothing or the listing is
        /// null. Null, empty and URL paths are returned as given. With a stream connection the URL
        /// test is turned off, the pattern test skips its URL check, and the listing is capped at
        /// 100 items. pathlist receives the full list of matches.
        /// </summary>
        public static string GetFirstPathIfPattern(string path, HttpRequestInfo httpRequestInfo,
            out List<string> pathlist, bool recursive,  out bool found)
        {
            found = true;
            pathlist = null;
            var isUrl = IsUrlContainsSpecialCharacters(path);

            if (httpRequestInfo != null)
            {
                if (httpRequestInfo.StreamConnection != null)
                {
                    isUrl = false;
                }
            }
            

            if (string.IsNullOrEmpty(path) || isUrl)
                return path;

            var isRawStmConn = (httpRequestInfo != null && httpRequestInfo.StreamConnection != null);

            if (HasPattern(path, !isRawStmConn))
            {
                var lst = GetFileList(new FileSpecs(path) { Recursive = recursive, MaxItems = isRawStmConn ? 100 : 0 }, false, httpRequestInfo);
                if (lst != null)
                {
                    pathlist = lst.ToList();
                    found = pathlist != null && pathlist.Count > 0;

                    return lst.FirstOrDefault();
                }

                found = false;
            }


            // A path without a pattern comes back unchanged with found still true, whether or not
            // it exists.
            return path;
        }

        public static object GetFileProperty(string pathOrPattern, FileProperty prop)
        {
            return GetFileProperty(pathOrPattern, false, prop, false);
        }


        public static object GetFileProperty(string pathOrPattern, bool recursive, FileProperty prop, bool safe)
        {
            FileSpecs srcSpecs = new FileSpecs(pathOrPattern);
            srcSpecs.Recursive = recursive;
            object val = GetFileProperty(srcSpecs, prop, safe);
            return val;
        }

        public static object GetFilePropertySafe(string pathOrPattern, FileProperty prop)
        {
            return GetFilePropertySafe(pathOrPattern, false, prop, true);
        }

        /// <summary>
        /// For patterns, a null result becomes false for Exists and 0 for FileCount and Size. That
        /// 0 is a boxed int, while a real size is a boxed long, so callers should convert the value
        /// rather than unbox it to a fixed type.
        /// </summary>
        public static object GetFilePropertySafe(string pathOrPattern, bool recursive, FileProperty prop, bool safe)
        {
            var srcSpecs = new FileSpecs(pathOrPattern);
            srcSpecs.Recursive = recursive;
            object val = GetFileProperty(srcSpecs, prop, safe);

            if (srcSpecs.HasPattern)
            {
                if (val == null)
                {
                    if (prop == FileProperty.Exists) return false;
                    if (prop == FileProperty.FileCount) return 0;
                    if (prop == FileProperty.Size) return 0;
                }
            }

            return val;
        }

        public static object GetDirectoryPropertySafe(string folderpath, FolderProperty prop, string pattern = "",
            bool recursive = false)
        {
            DirectoryInfo info;
            object val = GetDirectoryProperty(folderpath, prop, pattern, recursive, out info);

            // Count and size answer 0 when the lookup gave null.
            if (val == null)
            {
                if (prop == FolderProperty.FileCount) return 0;
                if (prop == FolderProperty.Size) return 0;
            }

            return val;
        }

        /// <summary>
        /// Reads one property of a FileInfo. With safe, DirectoryNotFoundException and
        /// FileNotFoundException give null. Other exceptions propagate, including
        /// ArgumentOutOfRangeException for an unsupported property.
        /// </summary>
        public static object GetFilePropertySingle(FileInfo info, FileProperty prop, bool safe = false)
        {
            object val = null;
            try
            {
                switch (prop)
                {
                    case FileProperty.Size:
                        val = info.Length;
                        break;

                    case FileProperty.LastModifiedDate:
                        val = info.LastWriteTime;
                        break;

                    case FileProperty.CreationDate:
                        val = info.CreationTime;
                        break;

                    case FileProperty.LastModifiedDateUtc:
                        val = info.LastWriteTimeUtc;
                        break;

                    case FileProperty.CreationDateUtc:
                        val = info.CreationTimeUtc;
                        break;

                    case FileProperty.AgeInDays:
                        val = Math.Abs((DateTime.Now - info.CreationTime).Days);
                        break;

                    case FileProperty.LastEditInDays:
                        val = Math.Abs((DateTime.Now - info.LastWriteTime).Days);
                        break;

                    case FileProperty.Content:
                        val = ReadAllText(info.FullName);
                        break;

                    case FileProperty.Exists:
                        // FileInfo.Exists does not throw for a missing file.
                        val = info.Exists;
                        break;

                    case FileProperty.FileName:
                        val = info.Name;
                        break;

                    case FileProperty.FileExtension:
                        val = info.Extension;
                        break;

                    case FileProperty.FilePath:
                        val = info.FullName;
                        break;

                    case FileProperty.FolderPath:
                        val = info.DirectoryName;
                        break;

                    case FileProperty.FileEncoding:
                        bool bomFound = true;
                        // Returns the encoding's display name rather than an EncodingType.
                        val = DetectEncoding(info.FullName, out bomFound).EncodingName;
                        break;

                    case FileProperty.IsLocked:
                        val = IsFileLocked(info.FullName);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (DirectoryNotFoundException)
            {
                if (!safe) throw;
            }
            catch (FileNotFoundException)
            {
                if (!safe) throw;
            }

            return val;
        }


        public static object GetDirectoryProperty(string folderpath, FolderProperty prop, string pattern = "",
            bool recursive = false)
        {
            DirectoryInfo info;
            return GetDirectoryProperty(folderpath, prop, pattern, recursive, out info);
        }


        /// <summary>
        /// Exists is answered from Directory.Exists, with info1 left null. Date and name properties
        /// read a DirectoryInfo. FileCount and Size enumerate the files matching pattern,
        /// recursively if asked, and use the totals the listing reports. Any other property throws
        /// NotImplementedException.
        /// </summary>
        public static object GetDirectoryProperty(string folderpath, FolderProperty prop, string pattern,
            bool recursive, out DirectoryInfo info1, bool isPatternRegX = false)
        {
            if (prop == FolderProperty.Exists)
            {
                info1 = null;
                return Directory.Exists(folderpath);
            }


            info1 = new DirectoryInfo(folderpath);

            object val = null;
            bool needScan = false;
            switch (prop)
            {
                case FolderProperty.LastModifiedDate:
                    val = info1.LastWriteTime;
                    break;

                case FolderProperty.CreationDate:
                    val = info1.CreationTime;
                    break;

                case FolderProperty.LastModifiedDateUtc:
                    val = info1.LastWriteTimeUtc;
                    break;

                case FolderProperty.CreationDateUtc:
                    val = info1.CreationTimeUtc;
                    break;

                case FolderProperty.FolderName:
                    val = info1.Name;
                    break;

                case FolderProperty.AgeInDays:
                    val = (DateTime.Now - info1.CreationTime).Days;
                    break;

                default:
                    needScan = true;
                    break;
            }

            if (needScan)
            {
                int fileCnt = 0;
                long sizeBytes = 0;


                // treatAsFileWhenNoPattern is false, so the folder is always enumerated rather
                // than wrapped as a single entry.
                var lstFileInfo = GetFileInfoList(new FileSpecs(true, folderpath, pattern, (string)null, false)
                {
                    Recursive = recursive
                }, false,  out fileCnt, out sizeBytes, false);

                if (prop == FolderProperty.FileCount)
                    val = fileCnt;
                else if (prop == FolderProperty.Size)
                    val = sizeBytes;
                else
                {
                    throw new NotImplementedException(prop.ToString());
                }
            }

            return val;
        }

        /// <summary>
        /// Size and FileCount come from the listing totals when at least one file was counted;
        /// otherwise the first listed file answers the property. A plain path without a pattern is
        /// wrapped without enumeration and counts zero, so even its Size goes through
        /// GetFilePropertySingle. An empty listing gives null in safe mode and
        /// FileNotFoundException otherwise.
        /// </summary>
        public static object GetFileProperty(FileSpecs srcFileSpecs, FileProperty prop, bool safe)
        {
            int fileCnt = 0;
            long sizeBytes = 0;
            var files = GetFileInfoList(srcFileSpecs, true, out fileCnt, out sizeBytes, false);

            if (fileCnt > 0)
            {
                if (prop == FileProperty.Size) return sizeBytes;
                if (prop == FileProperty.FileCount) return fileCnt;
            }

            foreach (FileSystemInfo sysFile in files)
            {
                return GetFilePropertySingle((FileInfo)sysFile, prop, safe);
            }

            if (safe) return null;
            throw new FileNotFoundException(A.af.aew(128180) + srcFileSpecs.OriginalPath);
        }

        public static bool DeleteFiles(FileSpecs srcFileSpecs, bool safeOp)
        {
            // Thin wrapper that sets the delete flag of FileOperation. This wrapper and the copy,
            // move and rename wrappers below return true unless an exception escapes.
            return FileOperation(srcFileSpecs, null, false, false, false, true, safeOp);
        }

        // USAGE: FileActivity.FileOperation Rename
        public static bool RenameFiles(FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, bool safeRename)
        {
            return FileOperation(srcFileSpecs, tgtFileSpecs, false,
                false, true, false, safeRename);
        }

        public static bool CopyFiles(FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, bool safeOp)
        {
            return FileOperation(srcFileSpecs, tgtFileSpecs, true, false, false,
                false, safeOp);
        }

        public static bool MoveFiles(FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, bool safeOp)
        {
            return FileOperation(srcFileSpecs, tgtFileSpecs, false, true, false,
                false, safeOp);
        }

        /// <summary>
        /// Lists the source files and works out the target folder, plus the target file name when a
        /// single file goes to a non-folder target. It then copies, moves, renames or deletes each
        /// file in turn. With safeOp, failures are counted and the loop continues; otherwise the
        /// first failure propagates. A summary with the counts and the elapsed time is logged, and
        /// true is returned.
        /// </summary>
        private static bool FileOperation(FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, bool copy, bool move,
            bool rename
            , bool delete, bool safeOp)
        {
            DateTime sTime = DateTime.Now;
            List<FileSystemInfo> files = GetFileInfoList(srcFileSpecs, safeOp);

            string targetFolderWithoutFileName = string.Empty;
            string targetFileNameWithoutFolderPath = string.Empty;

            bool needTgtPath = copy || move || rename;

            if (needTgtPath)
            {
                // A source pattern means many files, so the target is used as a folder. The same
                // holds for a target marked as a folder or existing as one on disk. Anything else
                // is a target file path, whose folder comes from the specs.
                if (srcFileSpecs.HasPattern)
                {
                    //DEST is a file if there we have WildCard in source -> then it must be a folder
                    targetFolderWithoutFileName = tgtFileSpecs.OriginalPath;
                }
                else if (tgtFileSpecs.IsFolder)
                    targetFolderWithoutFileName = tgtFileSpecs.OriginalPath;
                else if (Directory.Exists(tgtFileSpecs.OriginalPath))
                    targetFolderWithoutFileName = tgtFileSpecs.OriginalPath;
                else
                {
                    targetFileNameWithoutFolderPath = tgtFileSpecs.OriginalPath;
                    //DEST is file
                    targetFolderWithoutFileName = tgtFileSpecs.FolderPath;
                }

                // Rename stays in the source folder, so only copy and move create the target
                // folder.
                if (!rename && tgtFileSpecs.CreateTargetFolder)
                {
                    bool dummy1 = CreateFolderIfMissing(targetFolderWithoutFileName);
                }
            }

            int cntFiles = files.Count;
            int cntSucesss = 0;
            int cntSkipped = 0;
            int cntFailed = 0;

            // Verb texts for the log messages, chosen by the first operation flag that is set.
            string opPresent = move ? A.af.aew(128301) :
                copy ? A.af.aew(128292) :
                rename ? A.af.aew(128279) :
                delete ? A.af.aew(128266) :
                A.af.aew(128251);

            string opPast = move ? A.af.aew(128359) :
                copy ? A.af.aew(128344) :
                rename ? A.af.aew(128327) :
                delete ? A.af.aew(128310) :
                A.af.aew(128251);


            // USING: each one of the copy, move, rename Or Delete
            int cnt = 0;
            int totalCnt = files.Count;
            foreach (FileSystemInfo fsiFile in files)
            {
                cnt++;
                try
                {
                    FileInfo file = (FileInfo)fsiFile;

                    string targetFileFullPathNoExt = string.Empty;

                    // do all file split logic only if needed (for performance reason)
                    if (needTgtPath)
                    {
                        // The target path is used as given for a rename with a placeholder
                        // function, or when exactly one file goes to a named target; otherwise the
                        // source file name is kept inside the target folder.
                        if (rename && tgtFileSpecs.ReplacePlaceholdersFunc != null ||
                            files.Count == 1 && !string.IsNullOrEmpty(targetFileNameWithoutFolderPath))
                        {
                            targetFileFullPathNoExt = targetFileNameWithoutFolderPath;
                        }
                        else
                        {
                            targetFileFullPathNoExt = Path.Combine(targetFolderWithoutFileName, file.Name);
                        }

                        //Perform simple replace (string)

                        if (rename)
                        {
                            // For a.b.csv, the name without its extension is a.b, and the text
                            // before its first dot is a. The creation time is formatted with the
                            // A.af.aew(116471) format.
                            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(file.FullName);

                            if (srcFileSpecs.HasPattern)
                            {
                                // With a source pattern, the target text is a template whose
                                // placeholders are filled for each file. The counter and the total
                                // use the A.af.aew(128493) format, so three renamed files receive
                                // counters 1, 2 and 3 in turn.
                                targetFileFullPathNoExt = tgtFileSpecs.OriginalPath
                                    .Replace(A.af.aew(128372), fileNameWithoutExt)
                                    .Replace(A.af.aew(128389),
                                        fileNameWithoutExt.Split('.')[0]) //get data before 1th dot
                                    .Replace(A.af.aew(128428), file.Extension) // get file extension
                                    .Replace(A.af.aew(128443),
                                        file.CreationTime.ToString(A.af.aew(116471)))
                                    .Replace(A.af.aew(128470), string.Format(A.af.aew(128493), cnt))
                                    .Replace(A.af.aew(128506), string.Format(A.af.aew(128493), totalCnt))
                                    ;
                            }
                            else
                            {
                                targetFileFullPathNoExt = targetFileFullPathNoExt
                                    .Replace(A.af.aew(128372), fileNameWithoutExt)
                                    .Replace(A.af.aew(128428), file.Extension)
                                    .Replace(A.af.aew(128389),
                                        fileNameWithoutExt.Split('.')[0]) //get data before 1th dot
                                    .Replace(A.af.aew(128443),
                                        file.CreationTime.ToString(A.af.aew(116471)))
                                    ;
                            }


                            if (tgtFileSpecs.ReplacePlaceholdersFunc != null)
                                targetFileFullPathNoExt = tgtFileSpecs.ReplacePlaceholdersFunc(targetFileFullPathNoExt);


                            // The result is combined with the source folder. Path.Combine returns
                            // the second part alone when it is rooted, so an absolute template
                            // still works.
                            targetFileFullPathNoExt = Path.Combine(file.DirectoryName, targetFileFullPathNoExt);
                        }
                    }


                    if (move || rename)
                    {
                        bool wasOp = FileOperationHelper(file.FullName, targetFileFullPathNoExt, safeOp, srcFileSpecs,
                            tgtFileSpecs, rename);
                        if (wasOp)
                            cntSucesss++;
                        else
                            cntSkipped++;
                    }
                    else if (copy)
                    {
                        // SkipIfExists checks the target before copying. CopyTo overwrites only
                        // under AlwaysOverwrite, so under FailIfExists an existing target raises
                        // IOException and counts as a failure.
                        if (tgtFileSpecs.OverwriteAction == OverwriteAction.SkipIfExists)
                            if (File.Exists(targetFileFullPathNoExt))
                            {
                                // dont use {} for info = FileName missing error in UI
                                tgtFileSpecs.LogInfo(A.af.aew(128535) + opPresent + A.af.aew(128546) +
                                                     targetFileFullPathNoExt);
                                cntSkipped++;
                                continue;
                            }

                        tgtFileSpecs.LogInfo(opPast + A.af.aew(128678) +
                                             targetFileFullPathNoExt);

                        var fi = file.CopyTo(targetFileFullPathNoExt,
                            tgtFileSpecs.OverwriteAction == OverwriteAction.AlwaysOverwrite);
                        cntSucesss++;
                    }
                    else if (delete)
                    {
                        srcFileSpecs.LogInfo(opPast + A.af.aew(128697) +
                                             file.FullName);
                        file.Delete();
                        cntSucesss++;
                    }
                }
                catch (Exception)
                {
                    cntFailed++;
                    if (!safeOp) throw;
                }
            }


            DateTime eTime = DateTime.Now;
            srcFileSpecs.LogInfo(string.Format(
                A.af.aew(128714),
                cntFiles, cntSucesss, cntSkipped,
                cntFailed, eTime - sTime));

            return true;
        }

        /// <summary>
        /// Returns false when it skips: a missing source in safe mode, or an existing target under
        /// SkipIfExists. Otherwise RenameFile runs and true is returned; it overwrites only when
        /// the option is AlwaysOverwrite and the target exists.
        /// </summary>
        private static bool FileOperationHelper(string sourceFile, string targetFile, bool safeOp,
            FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, bool rename)
        {
            string opPresent = rename ? A.af.aew(128279) : A.af.aew(128301);
            string opPast = rename ? A.af.aew(128327) : A.af.aew(128359);

            if (safeOp)
                if (!File.Exists(sourceFile))
                {
                    //dont use {} for info = FileName missing error in UI
                    srcFileSpecs.LogWarning(A.af.aew(128535) + opPresent + A.af.aew(128868) + sourceFile);
                    return false;
                }

            if (tgtFileSpecs.OverwriteAction == OverwriteAction.SkipIfExists)
                if (File.Exists(targetFile))
                {
                    tgtFileSpecs.LogInfo(A.af.aew(128535) + opPresent + A.af.aew(128969) + targetFile);
                    return false;
                }

            if (tgtFileSpecs.OverwriteAction == OverwriteAction.AlwaysOverwrite && File.Exists(targetFile))
            {
                srcFileSpecs.LogInfo(opPast + A.af.aew(128678) + targetFile + A.af.aew(129133));
                RenameFile(sourceFile, targetFile, true);
                return true;
            }
            else
            {
                srcFileSpecs.LogInfo(opPast + A.af.aew(128678) + targetFile);
                RenameFile(sourceFile, targetFile, false);
                return true;
            }
        }


        /// <summary>
        /// Identical strings are a no-op. Paths that differ only in case go through a temporary
        /// name (the destination plus A.af.aew(129202) and a GUID), so the case change takes effect
        /// on a case-insensitive file system. With overwrite and a different path, copy then delete
        /// replaces the existing target, since File.Move throws when the target exists.
        /// </summary>
        public static void RenameFile(string sourceFilePath, string destFilePath, bool overwrite = false)
        {
            if (sourceFilePath == destFilePath)
                return;

            // PROBLEM: Cannot change rename abc.txt to ABC.TXT Because its the same file and File.Copy throws an error but its not sever operation cause source file still exists!

            bool isGlobalCaseSame = sourceFilePath.Equals(destFilePath, StringComparison.OrdinalIgnoreCase);

            var tempSuffix = string.Empty;

            if (isGlobalCaseSame)
            {
                tempSuffix = A.af.aew(129202) + Guid.NewGuid().ToString();
            }
            

            if (overwrite && !isGlobalCaseSame)
            {
                File.Copy(sourceFilePath, destFilePath, true);
                File.Delete(sourceFilePath);
            }
            else
            {
                // Without overwrite, File.Move throws IOException when the destination already
                // exists.
                File.Move(sourceFilePath, destFilePath + tempSuffix);

                if (isGlobalCaseSame)
                {
                    File.Move(destFilePath + tempSuffix, destFilePath);
                }
            }
        }

        /// <summary>
        /// Writes through the path overloads using the specs' encoding and folder-creation setting,
        /// then logs the path and the encoding name.
        /// </summary>
        public static void WriteToFile(FileSpecs specs, string content, bool append = false)
        {
            if (append)
                WriteToFile(specs.OriginalPath, content, true, specs.Encoding, specs.CreateTargetFolder);
            else
                WriteToFile(specs.OriginalPath, content, specs.Encoding, specs.CreateTargetFolder);
            specs.LogInfo(string.Format(A.af.aew(129211),
                specs.OriginalPath, specs.Encoding.EncodingName));
        }

        public static void DeleteFolder(FileSpecs srcFileSpecs, bool safeDelete)
        {
            srcFileSpecs.LogInfo(A.af.aew(129288) + srcFileSpecs.OriginalPath);
            // Folder deletion honours the specs' Recursive flag.
            DeleteFolder(srcFileSpecs.OriginalPath, srcFileSpecs.Recursive, safeDelete);
        }

        public static void CreateFolder(FileSpecs srcFileSpecs, bool ignoreifExist)
        {
            srcFileSpecs.LogInfo(A.af.aew(129325) + srcFileSpecs.OriginalPath);
            CreateFolder(srcFileSpecs.OriginalPath, ignoreifExist);
        }


        /// <summary>
        /// Each listed file is read whole and passed to the routine for its search mode;
        /// CaseSensitive and Extended share the plain routine. With safe, files that vanished since
        /// listing are logged and skipped. An empty listing only logs.
        /// </summary>
        public static void SearchReplace(FileSpecs srcFileSpecs, SearchReplaceSpecs searchReplaceSpecs, bool safe)
        {
            List<FileSystemInfo> files = GetFileInfoList(srcFileSpecs, false);

            foreach (var fsiFile in files)
            {
                if (safe)
                    if (!fsiFile.Exists)
                    {
                        srcFileSpecs.LogWarning(A.af.aew(129360) + fsiFile.FullName);
                        continue;
                    }

                srcFileSpecs.LogInfo(A.af.aew(129431) + fsiFile.FullName);
                string fileText = ReadAllText(fsiFile.FullName);
                switch (searchReplaceSpecs.SearchMode)
                {
                    case SearchMode.CaseSensitive:
                    case SearchMode.Extended:
                        SearchReplaceInFile(srcFileSpecs, fileText, fsiFile.FullName,
                            searchReplaceSpecs);
                        break;

                    case SearchMode.RegularExpression:
                        SearchReplace_Regex(srcFileSpecs, fileText, fsiFile.FullName,
                            searchReplaceSpecs);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            if (files.Count == 0)
                srcFileSpecs.LogInfo(A.af.aew(129504) + srcFileSpecs.OriginalPath);
        }

        /// <summary>
        /// Extended mode first expands escape codes in both texts. A case-sensitive search that
        /// finds nothing, or a case-insensitive one that replaces nothing, goes to
        /// SearchReplaceErrorHandle instead of writing, so the file is not rewritten.
        /// </summary>
        private static void SearchReplaceInFile(FileSpecs srcSpecs, string sourceFileText, string targetFile,
            SearchReplaceSpecs searchReplaceSpecs)
        {
            string searchFor = searchReplaceSpecs.SearchFor;
            string replaceWith = searchReplaceSpecs.ReplaceWith;

            if (searchReplaceSpecs.SearchMode == SearchMode.Extended)
            {
                searchFor = SearchReplace_ExpandCodes(searchFor);
                replaceWith = SearchReplace_ExpandCodes(replaceWith);
            }

            // Passed as keepSameEncoding. With the Default encoding type, the file's own detected
            // encoding is kept when rewriting; otherwise the specs' encoding is used.
            bool bomFound = srcSpecs.EncodingType == EncodingType.Default;


            if (!searchReplaceSpecs.IgnoreCase)
            {
                if (sourceFileText.IndexOf(searchFor, StringComparison.Ordinal) < 0)
                {
                    SearchReplaceErrorHandle(srcSpecs, targetFile, searchReplaceSpecs, searchFor);

                    return;
                }

                FileHelper.WriteToFile(targetFile,
                    sourceFileText.Replace(searchFor, replaceWith), srcSpecs.Encoding, false, bomFound);

                string infoMsg = A.af.aew(129623) + searchFor + A.af.aew(129654) +
                                 targetFile;
                srcSpecs.LogInfo(infoMsg);
            }
            else
            {
                int count;
                string replacedContent = sourceFileText.ReplaceCaseInsensitive(searchFor, replaceWith, out count);
                if (count > 0)
                {
                    FileHelper.WriteToFile(targetFile,
                        replacedContent, srcSpecs.Encoding, false, bomFound);

                    string infoMsg = A.af.aew(129623) + searchFor + A.af.aew(129771) + targetFile;
                    srcSpecs.LogInfo(infoMsg);
                }
                else
                {
                    SearchReplaceErrorHandle(srcSpecs, targetFile,
                        searchReplaceSpecs, searchFor);
                }
            }
        }

        private static string SearchReplace_ExpandCodes(string replaceWith)
        {
            // Five code texts are replaced by their character values in this order, so each later
            // replacement sees the output of the earlier ones.
            replaceWith =
                replaceWith.Replace(A.af.aew(115866), A.af.aew(115871)).Replace(A.af.aew(115874), A.af.aew(25084))
                    .Replace(A.af.aew(115879), A.af.aew(115884)).Replace(A.af.aew(115887), A.af.aew(115892))
                    .Replace(A.af.aew(129892), A.af.aew(129897));
            return replaceWith;
        }

        private static void SearchReplaceErrorHandle(FileSpecs srcSpecs, string targetFile,
            SearchReplaceSpecs searchReplaceSpecs, string searchFor)
        {
            string infoMsg = A.af.aew(129623) + searchFor + A.af.aew(129900) + targetFile;

            // ThrowErrorIfSearchStringNotFound turns the miss into an exception; otherwise it is
            // logged as a warning and processing goes on.
            if (searchReplaceSpecs.ThrowErrorIfSearchStringNotFound)
                throw new Exception(infoMsg);
            else
            {
                srcSpecs.LogWarning(infoMsg);
            }
        }

        /// <summary>
        /// There is no match check here: the replaced text is written and logged whether or not the
        /// pattern matched.
        /// </summary>
        private static void SearchReplace_Regex(FileSpecs srcSpecs, string sourceFileText, string targetFile,
            SearchReplaceSpecs searchReplaceSpecs)
        {
            string searchFor = searchReplaceSpecs.SearchFor;
            string replaceWith = searchReplaceSpecs.ReplaceWith;

            bool ignoreCase = searchReplaceSpecs.IgnoreCase;
            bool bomFound = srcSpecs.EncodingType == EncodingType.Default;


            string content = TelriTor.Common.Text.RegxHelper.Replace(sourceFileText, searchFor, replaceWith, ignoreCase);
            FileHelper.WriteToFile(targetFile,
                content, srcSpecs.Encoding, false, bomFound);

            string infoMsg = A.af.aew(129623) + searchFor + A.af.aew(129771) + targetFile;
            srcSpecs.LogInfo(infoMsg);
        }

        /// <summary>
        /// Files already in the target encoding are skipped, except that UTF8WithoutBOM files are
        /// rewritten anyway. The text is read with byte-order-mark detection and a UTF-8 default,
        /// then written back in the specs' encoding.
        /// </summary>
        public static void ChangeEncoding(FileSpecs srcFileSpecs, bool safe)
        {
            List<FileSystemInfo> files = GetFileInfoList(srcFileSpecs, false);

            foreach (var fsiFile in files)
            {
                if (safe && !fsiFile.Exists)
                {
                    srcFileSpecs.LogWarning(A.af.aew(129943) + fsiFile.FullName);
                    continue;
                }

                bool bomFound;
                EncodingType sourceEncodingType = DetectEncodingType(fsiFile.FullName, out bomFound);

                if (srcFileSpecs.EncodingType == sourceEncodingType &&
                    sourceEncodingType != EncodingType.UTF8WithoutBOM)
                {
                    srcFileSpecs.LogInfo(A.af.aew(129978) + fsiFile.FullName +
                                         A.af.aew(129997) + srcFileSpecs.EncodingType.ToString() +
                                         A.af.aew(130040));
                    continue;
                }


                srcFileSpecs.LogInfo(A.af.aew(130061) + fsiFile.FullName);
                string fileText = ReadAllText(fsiFile.FullName);
                WriteToFile(fsiFile.FullName,
                    fileText, srcFileSpecs.Encoding
                    , false
                );


                srcFileSpecs.LogInfo(A.af.aew(130128) + sourceEncodingType.ToString() +
                                     A.af.aew(130175) + srcFileSpecs.EncodingType.ToString() +
                                     A.af.aew(130188) + fsiFile.FullName);
            }

            if (files.Count == 0)
                srcFileSpecs.LogInfo(A.af.aew(130205) + srcFileSpecs.OriginalPath);
        }


        public static string ConvertFolderToPattern(string path)
        {
            // A folder becomes the path with one trailing separator plus A.af.aew(81883), so it
            // can be enumerated; other paths pass through.
            if (IsFolder(path))
            {
                path = FileSpecs.EnsureEndsWithSlash(path, (string)null) + A.af.aew(81883);
            }

            return path;
        }

        public static bool IsFolder(string src)
        {
            // A trailing A.af.aew(81237) or A.af.aew(5110) marks a folder without any disk check;
            // otherwise the path must exist as a local directory.
            if (src.EndsWith(A.af.aew(81237)) || src.EndsWith(A.af.aew(5110))
                                       || Directory.Exists(src)) //fallback for local folders
            {
                return true;
            }

            return false;
        }


        public static void CreateFakeFile(string path, long maxSizeByes, bool createMissingFolder)
        {
            if (createMissingFolder)
                FileHelper.CreateFolderOfFilePath(path, true);
            using (System.IO.FileStream fs = new System.IO.FileStream(path,
                       System.IO.FileMode.CreateNew))
            {
                // Seeking to maxSizeByes and writing one byte gives a file of maxSizeByes + 1
                // bytes, so 1024 becomes 1025, without this code writing the bytes before it.
                // CreateNew throws if the file already exists.
                long offset = fs.Seek(maxSizeByes, System.IO.SeekOrigin.Begin);
                fs.WriteByte(0);

                fs.Close();
            }
        }

        #endregion

        #region Get

 
        public static string GetUserProfileFolderPath()
        {
            // The result is the known user-profiles folder plus the current account name, built
            // from those two parts rather than read from the account's settings.
            return Path.Combine(TelriTor.Common.IO.KnownFolders.GetPath(TelriTor.Common.IO.KnownFolder.UserProfiles), Environment.UserName);
        }

        #endregion


        /// <summary>
        /// The raw FileStream is registered with specs through AddSubStream so it can be released
        /// along with them. The reader uses the specs' encoding when a charset or a non-Default
        /// type is set; otherwise StreamReader detects a byte order mark and defaults to UTF-8.
        /// </summary>
        public static StreamReader GetReadStreamWithZipSupport(FileSpecs specs)
        {
            var fileStm = new FileStream(specs.OriginalPath, FileMode.Open);
            specs.AddSubStream(fileStm);

            Stream uncompStm = GetReadStreamWithZipSupport(fileStm, specs.CompressionType, null, specs.FileFormat);

            if (!string.IsNullOrEmpty(specs.CharSet))
                return new StreamReader(uncompStm, specs.Encoding);

            if (specs.EncodingType != EncodingType.Default)
                return new StreamReader(uncompStm, specs.Encoding);

            return new StreamReader(uncompStm);
        }

        public static StreamWriter GetWriteStreamWithZipSupport(FileSpecs specs)
        {
            var targetFile = specs.OriginalPath;

            Stream fileStm = null;
            // The file mode follows the specs: in memory, append, create-or-truncate under
            // AlwaysOverwrite, CreateNew under FailIfExists (throwing when the file exists), and
            // Open for any other option, which needs the file to exist already.
            if (specs.InMemory)
            {
                fileStm = new MemoryStream();
            } else if (specs.Append)
            {
                fileStm = new FileStream(targetFile, FileMode.Append);
            }
            else if (specs.OverwriteAction == OverwriteAction.AlwaysOverwrite)
            {
                fileStm = new FileStream(targetFile, FileMode.Create);
            }
            else if (specs.OverwriteAction == OverwriteAction.FailIfExists)
            {
                fileStm = new FileStream(targetFile, FileMode.CreateNew);
            }
            else
            {
                fileStm = new FileStream(targetFile, FileMode.Open);
            }

            // Disposing the returned writer also disposes the compression and file streams beneath
            // it, which GZip needs in order to write its trailer.
            Stream compStm = GetWriteStreamWithZipSupport(fileStm, specs.CompressionType);

            if (!string.IsNullOrEmpty(specs.CharSet))
                return new StreamWriter(compStm, specs.Encoding);

            if (specs.EncodingType != EncodingType.Default)
                return new StreamWriter(compStm, specs.Encoding);

            return new StreamWriter(compStm);
        }

        /// <summary>
        /// Native process identity: the id plus the process start time, which together tell a
        /// process apart from a later one that reuses the id.
        /// </summary>
        private struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        /// <summary>
        /// Values match the native application types that Restart Manager reports.
        /// </summary>
        private enum RM_APP_TYPE : int
        {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000,
        }

        /// <summary>
        /// Sequential Unicode layout with fixed-length strings, so each native record is copied
        /// field by field into the array; WhoIsLocking reads only Process.dwProcessId.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;

            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;

            /// <summary>
            /// Marshalled as a four-byte Win32 BOOL rather than a one-byte value.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }
    }
}
