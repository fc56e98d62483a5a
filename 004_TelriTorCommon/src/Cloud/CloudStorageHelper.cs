/*
 * Shared base logic for cloud storage helpers. It holds transfer defaults and property-name
 * constants, raises log messages through the NotifyStorageAction event filtered by LogLevel, and
 * runs the upload, download, listing and sync steps. _UploadLocalToCloud and _DownloadCloudToLocal
 * normalize the FileSpecs, list the source and let CacheTargetInfo store target lookups on the
 * specs. TransferMultiThreaded then queues one pool work item per file: PrepareTarget and
 * PrepareTargetPath build each target path, and the caller's delegates decide overwrites and do
 * the copy. After the pool drains, DeleteExtraTargetFilesAfterUploadOrDownload reuses those
 * lookups to remove target items that have no source.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using TelriTor.Common.Connectivity;
using TelriTor.Common.ConsoleApp;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Threading;
using TelriTor.Common.Web;
using Amib.Threading;

namespace TelriTor.Common.Cloud
{
    public partial class CloudStorageHelper : ILogger
    {
        public const string PARTIAL_EXT = ".partial";

        public const string FetchSetting_IncludeSignedUrl = "IncludeSignedUrl";

        //Multi threaded Upload / Download
        public TelriTor.Common.Threading.CancellationToken CancelToken; //Set by SSIS Package or User Program

        /// <summary>
        /// Fixed by the constructor for the helper's lifetime. FTP switches PrepareTarget,
        /// PrepareTargetPath, CloudFilePathInLocal and the sync key lookup to paths that keep the
        /// root. AWS makes FilterBlobList read object URIs in bucket-domain style.
        /// </summary>
        protected readonly CloudType CloudTypeInternal;

        public bool PrefixTimestamp
        {
            get { return prefixTimestamp; }
            set { prefixTimestamp = value; }
        }

        private bool prefixTimestamp = false;
        private LogDetailLevel logLevel;

        public LogDetailLevel LogLevel
        {
            get { return logLevel; }
            set { logLevel = value; }
        }

        public Dictionary<string, string> DefaultMetadata;

        public Dictionary<string, string> DefaultTags; //Each cloud should override it and use its own Metadata type class
        /// <summary>
        /// IsSmartSyncReady casts _cloudConn1 to CloudConnectionBase whenever a Limit is set, so it
        /// must hold such a connection before thread counts or limits are checked.
        /// SetTargetPropertiesLocal also passes it to the blob-info delegate.
        /// </summary>
        protected ICloudStorageConnection _cloudConn1, _cloudConn2;
        public string DefaultCacheControl;
        public string DefaultContentDisposition;
        public string DefaultContentEncoding;

        protected string DefaultEncryptionKey;
        protected string DefaultEncryptionKeyMd5;

        public const string PROP_METADATA_BW_LAST_MODIFIEDDATE = "zs_lastmodifieddate"; //Last modified date for BW TS backup
        /// <summary>
        /// ShouldSkipItemFromSync also formats both timestamps with this pattern in its debug-level
        /// sync messages.
        /// </summary>
        public const string PROP_METADATA_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss.fff"; //Metadata date format

        public const string PROP_MD5 = "MD5";
        public const string PROP_SIZE = "SIZE";
        public const string PROP_COUNT = "COUNT";
        public const string PROP_LASTMODIFIEDUTC = "LAST-MODIFIED-DATE-UTC";
        public const string PROP_LASTMODIFIEDLOCAL = "LAST-MODIFIED-DATE-LOCAL";
        public const string PROP_CREATIONTIMELOCAL = "CREATION-DATE-LOCAL";
        public const string PROP_LASTACCESSTIMELOCAL = "LAST-ACCESS-DATE-LOCAL";
        public const string PROP_ETAG = "ETAG";
        public const string PROP_OWNER = "OWNER";

        public const string PROP_CONTENTENCODING = "CONTENT-ENCODING";
        public const string PROP_CONTENTTYPE = "CONTENT-TYPE";
        public const string PROP_CONTENTCACHECONTROL = "CONTENT-EXPIRES";
        public const string PROP_CONTENTDISPOSITION = "CONTENT-DISPOSITION";
        public const string PROP_CONTENTLANGUAGE = "CONTENT-LANGUAGE";

        public const string PROP_HTTP_HEADERS = "HTTP-HEADERS";
        public const string PROP_METADATA = "METADATA";
        public const string PROP_TAGS = "TAGS";

        public const string PROP_FILE_EXISTS_FLAG = "FILE-EXISTS-FLAG";
        public const string PROP_FILE_URL = "FILE-URL";
        public const string PROP_BUCKET_EXISTS_FLAG = "BUCKET-EXISTS-FLAG";
        public const string PROP_STORAGECLASS = "STORAGE-CLASS";
        public const string PROP_SERVER_ENCRYPTMETHOD = "SERVER-SIDE-ENCRYPT-METHOD";

        public const string PROP_DATAASSTREAM = "DATA-AS-STREAM";
        public const string PROP_DATAASSTRING = "DATA-AS-STRING";
        public const string PROP_DATAASBIN = "DATA-AS-BINARY";
        public const string PROP_PRESIGNEDURL = "PRESIGNED-URL";

        public const string PROP_PATH_LATEST = "FILE-PATH-LATEST";
        public const string PROP_PATH_OLDEST = "FILE-PATH-OLDEST";

        /// <summary>
        /// When set, GetContentType falls back to the static ContentTypes map, but only after a
        /// UserDefinedContentTypes miss.
        /// </summary>
        public bool AutoSetContentType;
        /// <summary>
        /// Keys are lowercase extensions without the dot, the form ParseContentType produces and
        /// GetContentType looks up, e.g. "txt" rather than ".TXT".
        /// </summary>
        public Dictionary<string, string> UserDefinedContentTypes;

        /// <summary>
        /// Either this flag or tgtSpecs.KeepLastModifiedDateSameAsSource makes
        /// SetTargetPropertiesLocal copy the source timestamp onto a downloaded file.
        /// </summary>
        public bool SetLastModifiedDateAfterXfer; //Should cloud engine set original LastModifiedDate of source file/blob to Target file/blob after copy

        public bool EnableUpdateMetadata;
        public bool EnableUpdateTags;

        public int
        DefaultMaxThreads
        {
            // Zero or negative backing values read as 8, so an unset default is 8. Because the
            // getter never returns a value of zero or less, GetMaxThreads only ever needs to check
            // whether the value exceeds 128.
            get { return defaultMaxThreadsInternal <= 0 ? 8 : defaultMaxThreadsInternal; }
            set { defaultMaxThreadsInternal = value; }
        }

        public string DefaultContentType;

        public const int KB = 1024;
        public const int MB = 1048576;

        public string UserAgentSuffix = "ZS-Amazon-AWS-UserAgent-Suffix/";
        public string DefaultApiVersion = "";


        private int defaultMaxThreadsInternal;

        public int MaxUploadSpeedKbps;
        public int MaxDownloadSpeedKbps;
        /// <summary>
        /// InitConnectionBase overwrites this with the connection's ProgressUpdateIntervalKB. The
        /// initializer value is 4,194,304.
        /// </summary>
        public int ProgressUpdateIntervalInKB = 1024 * 1024 * 4; //Give progress update every 4 MB

        protected int MaxDownloadSpeedBytesPerSec
        {
            // Converts with the 1024 KB factor, e.g. 512 gives 524,288 bytes per second. The
            // product is computed in int, so settings above 2,097,151 wrap around.
            get { return MaxDownloadSpeedKbps * KB; }
        }

        protected int MaxUploadSpeedBytesPerSec
        {
            get { return MaxUploadSpeedKbps * KB; }
        }

        protected long _bytesLastRateCheckDownload;
        protected long _bytesLastRateCheckUpload;
        protected long _startDownload;
        protected long _startUpload;

        public int DefaultReqestTimeout = 120;
        public int DefaultRetryCount = 3;
        public int DefaultRetryInterval = 30;

        /// <summary>
        /// Both slash kinds. They are used to find the last path separator when checking or
        /// cleaning file names, and to trim leading separators off upload keys in PrepareTarget.
        /// </summary>
        public static char[] Seperators = @"\/".ToCharArray();

        /// <summary>
        /// Static, so all helper instances share it. GetContentType reads it by lowercase, dot-less
        /// extension, and only when AutoSetContentType is true.
        /// </summary>
        public static Dictionary<string, string> ContentTypes = new Dictionary<string, string>();

        private const string InternalMarker = "___zs___";

        public CloudStorageHelper(CloudType type)
        {
            CloudTypeInternal = type;
            WebUtil.SetHigestTlsSecurityProtocol();
        }

        private long CurrentTickCount
        {
            get { return Environment.TickCount; }
        }

        /// <summary>
        /// Returns false only when all four in-memory options are off: an empty WhereClause, no
        /// sort, MaxItemsAfterSort &lt;= 0 and SkipItems &lt;= 0. Any single one, such as SkipItems
        /// = 5 alone, returns true.
        /// </summary>
        protected bool AdvancedFilterUsed(FileSpecs srcSpecs)
        {
            //If you are not using any Where, Sort Functionality manually (using custom Where Clause, Sort By Option on File Specs)
            //Then we dont need to do any processing in memory since it will be processed by server (if support) or user can do it
            //using their app in foreach loop
            if (string.IsNullOrEmpty(srcSpecs.WhereClause)) //Filter
                if (!srcSpecs.EnableSort) //Sort
                    if (srcSpecs.MaxItemsAfterSort <= 0) //Top/Limit
                        if (srcSpecs.SkipItems <= 0) //Skip
                            return false;
            return true;
        }

        protected void Throttle_notused(int maximumBytesPerSecond, long bufferSizeInBytes, ref long byteCount, ref long startTick)
        {
            if (maximumBytesPerSecond <= 0 || bufferSizeInBytes <= 0)
                return;

            if (startTick == 0) { startTick = CurrentTickCount; }

            byteCount = byteCount + bufferSizeInBytes;

            long elapsedMs = CurrentTickCount - startTick;
            if (elapsedMs > 0 && ((byteCount * 1000) / elapsedMs) > maximumBytesPerSecond)
            {
                int delayTime = (int)(((byteCount * 1000) / maximumBytesPerSecond) - elapsedMs);

                //We need to slow down
                if (delayTime > 1)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(delayTime);
                    }
                    catch (ThreadAbortException)
                    {
                    }

                    if (CurrentTickCount - startTick > 1000)
                    {
                        byteCount = 0;
                        startTick = CurrentTickCount;
                    }
                }
            }
        }

        /// <summary>
        /// Pages lazily through a queue. getQueue resolves the queue once, getMessages reads each
        /// batch as a dictionary keyed by message id, and createQueueMessageInfo turns each message
        /// into the yielded QueueMessageInfo. As an iterator, none of this runs, not even the
        /// request changes below, until the caller starts enumerating. All three delegates default
        /// to null and are called unchecked, so every caller must supply them.
        /// </summary>
        protected static IEnumerable<QueueMessageInfo>
            GetQueueMessageInfosGeneric<TRequest>(TRequest request, bool pick, int maxMsgs = 0,
                int defaultBatchSize = 10,
                Func<TRequest, object> getQueue = null,
                Func<TRequest, object, bool, int, IDictionary<string, object>> getMessages = null,
                Func<TRequest, object, QueueMessageInfo> createQueueMessageInfo = null)
            where TRequest : QueueDataRequest
        {
            // This mutates the caller's request. With pick the timeout is forced to 0; otherwise
            // the caller's value stays.
            request.VisibilityTimeout = pick
                ? 0 // If we want to PEAK, set visibility timeout to 0.
                : request.VisibilityTimeout;
            // An unset or negative batch size becomes defaultBatchSize, which is 10 unless the
            // caller passes another value.
            if (request.BatchSize <= 0)
            {
                request.BatchSize = defaultBatchSize;
            }

            // A positive maxMsgs replaces the request's MaxRows. The default of 0 keeps whatever
            // limit the request already carries.
            if (maxMsgs > 0)
            {
                request.MaxRows = maxMsgs;
            }


            var input = getQueue(request);
            var cntPosted = 0;
            // Holds the ids yielded so far across every batch of this enumeration, so a message
            // delivered again in a later batch is detected.
            var processedMessages = new HashSet<string>();
            for (;;)
            {
                if (request.IsMaxRowReached())
                    yield break;

                // Requests no more than the rows still allowed. For example, BatchSize 10 with
                // RemainingRows 3 asks for 3; RemainingRows 0 or below keeps the full batch size.
                var remMessages = request.BatchSize;
                if (request.RemainingRows > 0 && request.RemainingRows < request.BatchSize) //Fix for batchs size issue
                {
                    remMessages = request.RemainingRows;
                }

                /************ Read messages *******************/
                var messages = getMessages(request, input, pick, remMessages);
                /************ Read messages *******************/

                if (request.MaxRetryOnNullMessage > 0 && (messages == null || messages.Count <= 0))
                {
                    // Only runs when a read returns null or an empty set. It makes up to
                    // MaxRetryOnNullMessage further reads, each 2 seconds apart, and stops at the
                    // first non-empty result; with 3 retries the caller may wait about 6 seconds
                    // before giving up.
                    for (var i = 0; i < request.MaxRetryOnNullMessage; i++)
                    {
                        Thread.Sleep(2000);
                        //Its happone many times in SQS that count request says there is more message available but actual received shows null here so lets try few times
                        messages = getMessages(request, input, pick, remMessages);

                        if (messages != null && messages.Count > 0)
                            break;
                    }
                }

                // Null still after the retries ends enumeration. An empty dictionary goes on
                // through the loop, posts nothing and ends at the final yield break.
                if (messages == null) yield break;

                cntPosted = 0;

                foreach (var message in messages)
                {
                    var msgId = message.Key;
                    var msgInfo = message.Value;

                    //NOTE : Check MaxRows before we call GetQueueMessageInfo();

                    if (processedMessages.Contains(msgId))
                    {
                        // In pick mode a repeated id is skipped silently. In receive mode it
                        // throws, which ends the enumeration for the caller.
                        if (pick) // pick = true
                            continue;

                        var errMsg = "You have hit a duplicate message: This is possibly a bug in provider plugin." +
                                     "Commenting HandleVisibility has fix the issue. Please capture logger and raise support case";
                        throw new Exception(errMsg);
                    }

                    // Checked per message, so a batch can be cut off part way when the row limit
                    // is reached inside it.
                    if (request.IsMaxRowReached())
                    {
                        yield break;
                    }

                    var queueMsg = createQueueMessageInfo(request, msgInfo);

                    yield return queueMsg;

                    // These updates run only when the consumer asks for the next item. If
                    // enumeration is abandoned right after a yield, that message is neither
                    // counted nor recorded as processed.
                    cntPosted++;

                    request.IncrementProcessedRows();

                    processedMessages.Add(msgId);
                }

                // Another batch is read only if this one yielded at least one message. A batch
                // made up only of skipped duplicates (pick mode) therefore ends the enumeration.
                if (cntPosted > 0)
                    continue;

                yield break; // No messages left. 
            }
        }

        /// <summary>
        /// Action codes above 1000 need a result variable: 1000 gives false, 1001 gives true.
        /// </summary>
        public static bool ActionRequiresResultVariable(int actionInt)
        {
            return actionInt > 1000;
        }

        protected void SetPermission(FileSpecs specs, List<string> permissions)
        {
        }

        protected void LogMsgCopyOrMoveStart(string srcFilePath, string tgtFilePath, long fileSize, string lbl)
        {
            LogMsgXferStart(srcFilePath, fileSize, tgtFilePath, lbl);
        }

        protected void LogMsgCopyOrMoveEnd(string srcFilePath, string tgtFilePath, long fileSize, DateTime endTime,
            DateTime startTime, string lbl)
        {
            LogMsgXferEnd(srcFilePath, tgtFilePath, endTime, startTime, fileSize, lbl);
        }

        /// <summary>
        /// With isStream the source is logged as "&lt;Stream&gt;" instead of a path.
        /// </summary>
        protected void LogMsgUploadStart(string srcFilePath, string tgtFilePath, long fileSize, bool isStream = false)
        {
            LogMsgXferStart(srcFilePath, fileSize, tgtFilePath, "Uploading", isStream);
        }

        protected void LogMsgUploadEnd(string srcFilePath, string tgtFilePath, long fileSize, DateTime endTime,
            DateTime startTime, bool isStream = false)
        {
            LogMsgXferEnd(srcFilePath, tgtFilePath, endTime, startTime, fileSize, "Uploaded", isStream);
        }

        /// <summary>
        /// The third argument is the size in bytes; zero or less leaves the size out of the
        /// message.
        /// </summary>
        protected void LogMsgDownloadStart(string srcFilePath, string tgtFilePath, long info)
        {
            LogMsgXferStart(srcFilePath, info, tgtFilePath, "Downloading");
        }

        protected void LogMsgDownloadEnd(string srcFilePath, string tgtFilePath, long fileSize, DateTime endTime,
            DateTime startTime)
        {
            LogMsgXferEnd(srcFilePath, tgtFilePath, endTime, startTime, fileSize, "Downloaded");
        }

        /// <summary>
        /// Detailed level or higher logs source, size, target and label. Normal logs only source,
        /// label and size. Anything lower logs nothing. The size part is omitted when fileSize
        /// &lt;= 0.
        /// </summary>
        private void LogMsgXferStart(string srcFilePath, long fileSize, string tgtFilePath, string actionLabel,
            bool isStream = false)
        {
            if (isStream)
                srcFilePath = "<Stream>";

            if (LogLevel >= LogDetailLevel.Detailed)
                FireInfo(string.Format("Starting {0} {1} {2} to {3}", srcFilePath,
                    fileSize <= 0 ? "" : @"(" + FileHelper.ToSize(fileSize) + ")", tgtFilePath, actionLabel));
            else if (LogLevel >= LogDetailLevel.Normal)
                FireInfo(string.Format("{0} {1} {2}", srcFilePath, actionLabel,
                    fileSize <= 0 ? "" : @"(" + FileHelper.ToSize(fileSize) + ")"));
        }

        /// <summary>
        /// Logs only at Detailed level or higher, with the elapsed time (endTime minus startTime)
        /// and the formatted size.
        /// </summary>
        protected void LogMsgXferEnd(string srcFilePath, string tgtFilePath, DateTime endTime, DateTime startTime,
            long fileSize, string actionLabel, bool isStream = false)
        {
            if (isStream)
                srcFilePath = "<Stream>";

            if (LogLevel >= LogDetailLevel.Detailed)
                FireInfo(string.Format("Completed {0} {1}, Time taken: {2}, File Size: {3}", actionLabel,
                    srcFilePath, CommonUtil.FormatTimeSpan(endTime - startTime),
                    CommonUtil.FormatFileSize(fileSize)));
        }

        /// <summary>
        /// Upload variant: each item is a local path string, and the T of TransferMultiThreaded is
        /// string.
        /// </summary>
        protected void UploadMultiThreaded(IEnumerable<string> files, ICloudStorageConnection storageConn,
            FileSpecs srcSpecs, FileSpecs tgtSpecs, int maxParallelThreads, ArchiveSetting archiveSetting,
            TransferActionDelegate HandleUploadAction, HandleOverwriteDelegate handleOverwriteHandler)
        {
            TransferMultiThreaded(true, files, storageConn,
                srcSpecs, tgtSpecs, maxParallelThreads, archiveSetting, HandleUploadAction, handleOverwriteHandler);
        }

        /// <summary>
        /// Download variant: each item is a CloudObjectBase, which PrepareTarget also uses to read
        /// the size.
        /// </summary>
        protected void DownloadMultiThreaded(IEnumerable<CloudObjectBase> files, ICloudStorageConnection storageConn,
            FileSpecs srcSpecs, FileSpecs tgtSpecs, int maxParallelThreads, ArchiveSetting archiveSetting,
            TransferActionDelegate HandleDownloadAction, HandleOverwriteDelegate handleOverwriteHandler)
        {
            TransferMultiThreaded(false, files, storageConn,
                srcSpecs, tgtSpecs, maxParallelThreads, archiveSetting, HandleDownloadAction, handleOverwriteHandler);
        }

        /// <summary>
        /// The pool starts suspended, so every item is prepared and queued on the calling thread
        /// before any transfer begins. That covers target path, size limit and overwrite check. The
        /// thread then blocks on waiter until the post-execute callback signals. All workers share
        /// props, and workers update it under lockObj. The final clean-up and summary run in
        /// finally, so they happen even after an error or a cancellation.
        /// </summary>
        private void TransferMultiThreaded<T>(bool isUpload, IEnumerable<T> files, ICloudStorageConnection storageConn, FileSpecs srcSpecs,
            FileSpecs tgtSpecs, int maxParallelThreads, ArchiveSetting archiveSetting,
            TransferActionDelegate HandleUploadDownloadAction, HandleOverwriteDelegate handleOverwriteHandler)
        {
            var props = new ProcessCounters();

            // Cancellation comes from the source specs here, not from the helper's CancelToken
            // field.
            var cancelToken = srcSpecs.CancelToken;
            var helper = this;
            props.startTime = DateTime.Now;
            var logEnabled = !(LogLevel == LogDetailLevel.Disabled);

            props.cntQueueCount = 0;

            // The resolved count can come from the Limit override, the requested value,
            // DefaultMaxThreads or four per processor, in that priority.
            maxParallelThreads = GetMaxThreads(maxParallelThreads);
            props.maxParallelThreads = maxParallelThreads;
            var pool = new SmartThreadPool(new STPStartInfo {StartSuspended = true})
                {MaxThreads = maxParallelThreads};

            object lockObj = new object();
            props.exList = new List<Exception>();

            // Materialized once, so the count is known up front for the start message and summary,
            // and the source is enumerated a single time.
            var fileList = files.ToList();
            props.cntItemsToProcess = fileList.Count;

            ManualResetEvent waiter = new ManualResetEvent(false);

            props.cntProcessed = 0;

            // Only this callback receives waiter, and nothing else in this method sets it. The
            // wait below therefore depends on the callback signalling after the queued items
            // finish.
            PostExecuteWorkItemCallback pstCallback =
                FileHelper.PostExecuteWorkItemCompletedCallback(lockObj, props, waiter);

            var operation = "Uploading";


            if (maxParallelThreads > 1)
                helper.FireInfo("Starting Multi Threaded " + operation + " Operation Using " +
                                maxParallelThreads.ToString() + " Threads. File Count " + fileList.Count + ".", true);

            try
            {
                foreach (var fileIn in fileList)
                {
                    // Checked before each item is queued. On cancellation the loop stops queuing
                    // more files.
                    if (FileHelper.HandleCacellation(cancelToken, pool, lockObj, props))
                    {
                        break;
                    }

                    // Passes the count this file would bring the queue to, e.g. 5 for the fifth
                    // queued file. Files skipped by the overwrite handler never raise the count.
                    CheckMaxTransferLimit(props.cntQueueCount + 1);

                    // For uploads this is the local path. For downloads it is whatever
                    // CloudObjectBase.ToString returns.
                    var fileName = fileIn.ToString();

                    long chkSize = 0;

                    // Besides the target path, this also enforces the size limit and outputs the
                    // size, which is added to the byte total only if the transfer succeeds.
                    string tgtFilePath = PrepareTarget(isUpload, srcSpecs, tgtSpecs, fileName, fileIn, out chkSize);

                    // A true result means skip. Such files are counted in cntSkipped and never
                    // queued.
                    var overwriteChk = handleOverwriteHandler(fileIn, tgtFilePath, srcSpecs, tgtSpecs);

                    if (overwriteChk)
                    {
                        props.cntSkipped++;
                        continue; //Skip current file
                    }

                    // fileName, tgtFilePath and chkSize are declared inside the foreach, so each
                    // queued delegate captures its own copies rather than the values of the last
                    // iteration.
                    WorkItemCallback DoWorkItemDelegate = delegate(object thrData)
                    {
                        //to prevent issue where uploading thread starts even thou user cancelled
                        if (cancelToken != null && cancelToken.IsCancelled)
                        {
                            // A work item that starts after the user cancelled cancels the pool
                            // and throws from inside the worker, instead of starting a transfer.
                            pool.Cancel();
                            cancelToken.ThrowIfSet(null);
                        }

                        var multiThdArg = (T) thrData;

                        // The final false tells the handler not to repeat the overwrite check,
                        // because it already ran before queuing.
                        bool transfered =
                            HandleUploadDownloadAction(storageConn,
                                srcSpecs, tgtSpecs,
                                fileName, tgtFilePath,
                                archiveSetting, logEnabled, multiThdArg, false);

                        // Workers finish concurrently, so the shared counters are updated under
                        // the lock. A false result counts as skipped, and true adds the
                        // precomputed size.
                        lock (lockObj)
                        {
                            if (transfered)
                                props.cntSizeBytes += chkSize;
                            else
                                props.cntSkipped++;
                        }
                        return null;
                    };

                    IWorkItemResult wir =
                        pool.QueueWorkItem(DoWorkItemDelegate, fileIn, pstCallback, CallToPostExecute.Always);
                    props.cntQueueCount++;
                }

                // Starting only after the loop ensures all items are queued before the first
                // worker runs.
                pool.Start(); //Shared  

                // With nothing queued, no work item would ever run the callback, so waiting would
                // block forever.
                if (props.cntQueueCount > 0)
                {
                    bool ok = waiter.WaitOne(); //Wait for all threads to finish now	
                }
            }
            finally
            {
                // Runs on success, failure and cancellation. The sync-delete pass comes only after
                // every transfer has finished, so target items still being written are never
                // compared.
                pool.Shutdown();

                props.endTime = DateTime.Now;
                int delFiles = DeleteExtraTargetFilesAfterUploadOrDownload(srcSpecs, tgtSpecs, storageConn, isUpload);
                FileHelper.LogProcessSummary(props, cancelToken, helper, operation, CommonUtil.FormatFileSize(props.cntSizeBytes), delFiles);
            }



            // Errors gathered in props.exList during the run surface only here: the first one is
            // rethrown after the summary has been logged.
            if (props.exList.Count > 0)
                throw props.exList[0];
        }

        /// <summary>
        /// Computes the target path and the source size for one item of TransferMultiThreaded, and
        /// enforces the size limit on it.
        /// </summary>
        private string PrepareTarget(bool isUpload, FileSpecs srcSpecs, FileSpecs tgtSpecs, string srcFile,
            object srcObj, out long size)
        {
            string fileName = null;
            bool cleaned = false;

            // Only downloads clean the name, because only then is the target a local file system
            // that rejects certain characters.
            if (!isUpload && HasInvalidCharInFileName(srcFile))
            {
                // The fake ".txt" is what GetFileNameWithoutExtension strips, so the real
                // extension survives: "dir/a.csv" becomes "dir/a.csv.txt" and then "a.csv".
                fileName = Path.GetFileNameWithoutExtension(RemoveInvalidCharInFileName(srcFile, true, "_") + ".txt");
                cleaned = true;
            }

            if (!cleaned)
                fileName = Path.GetFileNameWithoutExtension(srcFile + ".txt");

            if (fileName == null)
                throw new ArgumentNullException("fileName");

            size = 0;
            string tgtFilePath;

            if (isUpload)
            {
                // FTP keeps the full path including the root in the key. Other clouds combine the
                // path without the root and trim leading separators, so "/dir/a.csv" becomes
                // "dir/a.csv".
                if (CloudTypeInternal == CloudType.Ftp)
                {
                    tgtFilePath = FileSpecs.Combine(tgtSpecs.FullPath(), fileName, true, true);
                    tgtFilePath = PrepareCloudTargetPath(srcSpecs, tgtSpecs, srcFile, tgtFilePath, CloudTypeInternal, true);
                }
                else
                {
                    tgtFilePath = FileSpecs.Combine(tgtSpecs.FullPathWithoutRoot(), fileName);
                    tgtFilePath = tgtFilePath.TrimStart(Seperators);
                    tgtFilePath = PrepareCloudTargetPath(srcSpecs, tgtSpecs, srcFile, tgtFilePath, CloudTypeInternal, true);
                }

                // The size comes from the local file, which must exist. FileInfo.Length throws for
                // a missing file.
                size = new FileInfo(srcFile).Length;
                CheckMaxSizeLimit(size);
            }
            else
            {
                tgtFilePath = Path.Combine(tgtSpecs.FullPath(), fileName);

                // The size is known only when the item is a CloudObjectBase; otherwise it stays 0
                // and the size limit is not checked.
                var blob = srcObj as CloudObjectBase;
                if (blob != null)
                {
                    size = blob.Size;
                    CheckMaxSizeLimit(size);
                }

                tgtFilePath = PrepareLocalTargetPath(srcSpecs, tgtSpecs, srcFile, tgtFilePath, CloudTypeInternal, true);
            }

            return tgtFilePath;
        }

        public event CloudStorageActionHandler NotifyStorageAction;

        /// <summary>
        /// Wraps a plain string as an Information message.
        /// </summary>
        protected virtual void OnNotifyStorageAction(string msg)
        {
            if (LogLevel == LogDetailLevel.Disabled)
                return;

            OnNotifyStorageAction(new ActionEventArg(msg, MessageType.Information));
        }

        /// <summary>
        /// When logging is Disabled, every message is dropped, including warnings and errors. The
        /// handler is copied to a local so that an unsubscribe between the null check and the call
        /// cannot null it.
        /// </summary>
        protected virtual void OnNotifyStorageAction(ActionEventArg e)
        {
            if (LogLevel == LogDetailLevel.Disabled)
                return;

            var handler = NotifyStorageAction;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Builds a one-line progress text, prefixed with the file path when one is given. A speed
        /// of zero or less leaves out the speed part.
        /// </summary>
        protected void OnProgressChanged(double pct, long totalBytesTransferred, double speedInBytesPerSec, string action, string filepath)
        {
            string speedString = "Speed: " + FileHelper.ToSize(speedInBytesPerSec) + " per second";
            if (speedInBytesPerSec <= 0)
                speedString = "";

            string progressLabel = "Progress:";
            if (!string.IsNullOrEmpty(filepath))
                progressLabel = filepath + " " + progressLabel;

            string progressMessage = progressLabel + " " + pct + "% (" + FileHelper.ToSize(totalBytesTransferred) + " transferred)" + speedString;

            // At exactly 100 the message shows the raw byte count and no speed, e.g. "Progress:
            // 100% (5242880 bytes transferred)".
            if (pct == 100)
                progressMessage = progressLabel + " " + pct + "% (" + totalBytesTransferred + " bytes transferred)";

            OnNotifyStorageAction(new ActionEventArg(progressMessage, MessageType.Information));
        }


        /// <summary>
        /// Resolves in this order: user map, then the built-in map if AutoSetContentType, then
        /// DefaultContentType, then "binary/octet-stream". For example, "Report.PDF" is looked up
        /// as "pdf".
        /// </summary>
        protected string GetContentType(string file)
        {
            var actualExt = GetContentExtension(file);
            actualExt = actualExt.ToLowerInvariant();

            if (UserDefinedContentTypes != null)
                if (UserDefinedContentTypes.ContainsKey(actualExt))
                    return UserDefinedContentTypes[actualExt];

            if (AutoSetContentType)
                if (ContentTypes.ContainsKey(actualExt))
                    return ContentTypes[actualExt];

            if (!string.IsNullOrEmpty(DefaultContentType))
                return DefaultContentType;

            return "binary/octet-stream"; //default
        }

        /// <summary>
        /// Uses the last dot anywhere in the string. So "a.tar.gz" gives "gz", a name with no dot
        /// or only a leading dot (".gitignore") gives "", and "dir.v2/readme" gives "v2/readme".
        /// </summary>
        private string GetContentExtension(string file)
        {
            int pos = file.LastIndexOf(".", StringComparison.Ordinal);
            if (pos > 0)
                return file.Substring(pos).TrimStart(".".ToCharArray());

            return "";
        }

        /// <summary>
        /// Null input returns null. A repeated key keeps its last value, and key comparison is
        /// case-sensitive.
        /// </summary>
        public Dictionary<string, string> ParseMetadata(List<StringKeyValue> list)
        {
            if (list == null)
                return null;

            Dictionary<string, string> metadata = new Dictionary<string, string>();

            foreach (var keyValuePair in list)
            {
                if (!metadata.ContainsKey(keyValuePair.Key))
                    metadata.Add(keyValuePair.Key, keyValuePair.Value);
                else
                    metadata[keyValuePair.Key] = keyValuePair.Value;
            }

            return metadata;
        }

        /// <summary>
        /// For ".txt : text/plain ; .xml : application/xml" the result is
        /// {"txt":"text/plain","xml":"application/xml"}. Pairs without a colon are ignored, a
        /// repeated extension keeps its last type, and non-empty input with no valid pair gives an
        /// empty dictionary rather than null.
        /// </summary>
        public Dictionary<string, string> ParseContentType(string userDefinedContentTypes)
        {
            //".txt : text/plain ; .xml : application/xml"; in this format
            if (string.IsNullOrEmpty(userDefinedContentTypes))
                return null;

            string[] tokens = userDefinedContentTypes.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            Dictionary<string, string> extToType = new Dictionary<string, string>();

            foreach (string tk in tokens)
            {
                if(tk == null)
                    continue;

                if(tk.Trim() == "")
                    continue;

                if (tk.Contains(":"))
                {
                    // Only the first two colon-separated parts are read, so "ext:a:b" maps "ext"
                    // to "a". Both key and type are lowercased.
                    string[] extTypeTokens = tk.Split(":".ToCharArray());

                    string ext = extTypeTokens[0].ToLowerInvariant().Trim();

                    ext = ext.TrimStart('.'); //.jpg -> jpg (MIME Type format)

                    string type = extTypeTokens[1].ToLowerInvariant().Trim();

                    if (!extToType.ContainsKey(ext))
                        extToType.Add(ext, type);
                    else
                        extToType[ext] = type;
                }
            }

            return extToType;
        }

        public void FireWarning(string msg)
        {
            OnNotifyStorageAction(new ActionEventArg(msg, MessageType.Warning));
        }

        /// <summary>
        /// A forDetailed message needs Detailed level or higher; otherwise it goes through the
        /// normal Disabled check.
        /// </summary>
        public void FireInfo(string msg, bool forDetailed)
        {
            if (forDetailed)
            {
                if (LogLevel < LogDetailLevel.Detailed) //Not in debug mode no need to log this
                    return;
            }

            FireInfo(msg);
        }

        public void FireInfo(string msg)
        {
            if (LogLevel == LogDetailLevel.Disabled)
                return;

            OnNotifyStorageAction(new ActionEventArg(msg, MessageType.Information));
        }

        public void FireError(string msg)
        {
            OnNotifyStorageAction(new ActionEventArg(msg, MessageType.Error));
        }

        /// <summary>
        /// Trims both ends of the bucket and appends the key unchanged, so "/bkt/" plus "a/b" gives
        /// "bkt/a/b".
        /// </summary>
        [Obsolete("Use FileSpecs.Combine")]
        public static string Combine(string bucket, String key)
        {
            return bucket.Trim('/') + "/" + key;
        }

        /// <summary>
        /// Returns true, meaning skip, for every option except FailIfExists, which throws instead.
        /// A path ending in a slash is reported as a Folder. Callers such as
        /// HandleLocalOverwriteActionBase call it only when the option is not Overwrite and the
        /// item exists.
        /// </summary>
        protected bool HandleOverwriteAction(string filepath, OverwriteAction overwriteOption, FileSpecs specs)
        {
            string itemTypeStr = "File";
            if (FileSpecs.EndsWithSlash(filepath))
                itemTypeStr = "Folder";

            if (overwriteOption == OverwriteAction.FailIfExists)
                throw new Exception(String.Format("{0} {1} already exists. Option {2} is set so we can't copy/move this file. " +
                            "If you want to skip this file set option to Skip. If you want to overwrite this file set option to Overwrite",
                            itemTypeStr, filepath, OverwriteAction.FailIfExists));

            FireInfo(String.Format("Skipping {0} {1}. Option {2} is set to Skip existing {3}.", itemTypeStr, filepath, overwriteOption, itemTypeStr));

            return true;
        }


        /// <summary>
        /// Copies the rest of the stream, from its current position, in 16,384-byte chunks until
        /// Read returns 0. The input stream is left open.
        /// </summary>
        public static byte[] ReadAsBinary(Stream input)
        {
            byte[] buffer = new byte[0x4000];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns the text after the last slash or backslash. For example "a/b\c.txt" gives
        /// "c.txt", "name" gives "name" and "dir/" gives "".
        /// </summary>
        public static object GetFileName(string key)
        {
            char[] seps = @"/\".ToCharArray();
            int pos = key.LastIndexOfAny(seps);
            if (pos < 0)
                return key;
            return key.Substring(pos).TrimStart(seps);
        }

        /// <summary>
        /// Deletes all files under the path recursively, then lists only folders and deletes each
        /// one, then deletes the folder itself when no pattern was given. It changes the caller's
        /// srcFileSpecs: Recursive, IsFolder, ExcludeFiles and FetchDirectory are left set.
        /// </summary>
        protected void DeleteFolder(ICloudStorageHelper helper, ICloudStorageConnection srcAcct, FileSpecs srcFileSpecs,
            bool safeDelete, Action<FileSpecs> deletefolderHandler)
        {
            srcFileSpecs.Recursive = true; //Always
            srcFileSpecs.LogInfo("Deleting Folder " + srcFileSpecs.Recursive + " (" + srcFileSpecs.OriginalPath + ")");

            // Captured before IfFolderSetWildcard adds a wildcard, so the final delete of the
            // folder itself still follows the caller's original choice.
            bool hasPat = srcFileSpecs.HasPattern;
            if (!srcFileSpecs.HasPattern)
            {
                srcFileSpecs.IsFolder = true; //Make it folder
                srcFileSpecs.IfFolderSetWildcard(); //Because we want to get all objects
            }

            helper.DeleteFiles(srcAcct, srcFileSpecs, safeDelete); //Delete all files 

            //Now delete subfolders (this only works in recusive mode since we fetch folders time when only filter mode is ON
            srcFileSpecs.ExcludeFiles =
                true; // Dont fetch files since we already deleted them. This trick speed up because we only fetch folders
            // With ExcludeFiles also set, FilterBlobList goes into list mode and returns the
            // folder entries the deletion loop needs.
            srcFileSpecs.FetchDirectory = true;
            var list =
                helper.GetBlobInfoList(srcAcct, srcFileSpecs, true).ToList();

            foreach (var obj in list)
                deletefolderHandler(new FileSpecs(obj.KeyWithBucket) { IsFolder = true }); //Delete all subfolders

            // With a pattern only the matched content goes; the containing folder is kept.
            if (!hasPat)
            {
                string folder = FileSpecs.EnsureEndsWithSlash(srcFileSpecs.FullPath().Trim(FileSpecs.Parts));

                deletefolderHandler(new FileSpecs(folder) { IsFolder = true });
            }
        }

        /// <summary>
        /// Logs the path and leaves all the work to createfolderHandler.
        /// </summary>
        protected void CreateFolder(ICloudStorageHelper helper, ICloudStorageConnection srcAcct,
            FileSpecs srcFileSpecs, bool safe, Action<FileSpecs> createfolderHandler)
        {
            srcFileSpecs.LogInfo("Creating Folder " + srcFileSpecs.OriginalPath);

            createfolderHandler(srcFileSpecs);
        }

        /// <summary>
        /// Takes the URI's absolute path and maps both separator kinds to del. In bucket-domain
        /// style only the leading slash is trimmed; otherwise CommonUtil removes the leading part
        /// or parts. With decoded the result is URL-decoded through DecodeRestoreAngleBracket. A
        /// null uri throws, because the null path is then dereferenced.
        /// </summary>
        public static string NormalizedUrlOnlyFilePath(Uri uri, string del = "/", bool bktDomainStyle = false, bool decoded = false)
        {
            string normalizedFilePath = NormalizePathBeforeNormalization(uri).Replace(@"\", del).Replace("/", del);

            if (bktDomainStyle)
            {
                normalizedFilePath = FileSpecs.TrimStartSlash(normalizedFilePath);
            }
            else if (normalizedFilePath.ToLowerInvariant().StartsWith("https")) //Url Path (http:// or https://)
            {
                normalizedFilePath = CommonUtil.GetPathWithoutFirstAndSecondParts(normalizedFilePath);
            }
            else
            {
                normalizedFilePath = CommonUtil.GetPathWithoutFirstPart(normalizedFilePath);
            }

            if (decoded)
                return DecodeRestoreAngleBracket(normalizedFilePath);

            return normalizedFilePath;
        }

        /// <summary>
        /// Null gives null. Every "%3F" in the URI is swapped for a placeholder before the Uri is
        /// rebuilt and swapped back afterwards, so the returned path keeps each %3F as the literal
        /// three characters.
        /// </summary>
        private static string NormalizePathBeforeNormalization(Uri uri)
        {
            if (uri == null)
                return null;

            if (uri.ToString().Contains("%3F"))
            {
                // The placeholder is a text that does not occur in encoded paths and survives Uri
                // parsing unchanged.
                var uri1 = new Uri(uri.ToString().Replace("%3F", "*!&!*"));    //I am encoding back to account for stripping in absoluteuri

                return uri1.AbsolutePath.Replace("*!&!*", "%3F"); //encoding wasnt working with .Replace
            }

            return uri.AbsolutePath;
        }

        /// <summary>
        /// Returns the input unchanged unless it contains '%' or '+'. For example "my+file%20a.txt"
        /// becomes "my file a.txt".
        /// </summary>
        private static string DecodeRestoreAngleBracket(string normalizedFilePath)
        {
            if (normalizedFilePath == null || normalizedFilePath.IndexOfAny(new []{'%', '+'}) < 0)
                return normalizedFilePath;
            // '+' is turned into a space before decoding, as form encoding does.
            normalizedFilePath = normalizedFilePath.Replace("+", " "); //Decode Space which is not decoding

            var exp = false;
            // Literal '?' characters are hidden behind the placeholder during UrlDecode and
            // restored after it. An encoded %3F, by contrast, decodes to '?' normally.
            if (normalizedFilePath.Contains(@"?"))
            {
                exp = true;
                normalizedFilePath = normalizedFilePath.Replace(@"?", "*!&!*");
            }

            normalizedFilePath = WebUtil.UrlDecode(normalizedFilePath);

            if (exp)
                normalizedFilePath = normalizedFilePath.Replace("*!&!*", @"?"); //Restore It Back

            return normalizedFilePath;
        }

        protected void SetArchiveFunctions(ArchiveSetting archiveSettings, ICloudStorageConnection cloudConn1,
            ICloudStorageHelper cloudStorageHelper)
        {
        }

        /// <summary>
        /// A null setting does nothing. The archive result is not checked, and a message is raised
        /// only for the Delete method.
        /// </summary>
        protected void ArchiveLocalFile(string srcFile, ArchiveSetting archiveSettings)
        {
            if (archiveSettings != null)
            {
                bool ok = FileHelper.ArchiveFile(srcFile, archiveSettings);

                if (archiveSettings.Method == ArchiveMethod.Delete)
                    OnNotifyStorageAction(new ActionEventArg(String.Format("Deleted {0} file after successful upload.", srcFile), MessageType.Information));
            }
        }

        public void ArchiveCloudFile(ICloudStorageConnection conn, string srcFile, ArchiveSetting archiveSettings)
        {
            ArchiveCloudFile(conn, new FileSpecs(srcFile), archiveSettings);
        }

        /// <summary>
        /// Requires the derived helper to implement ICloudStorageHelper, because the cast throws
        /// otherwise. Delete removes the source, and Move copies it into the archive folder through
        /// CopyOrMove. Any other method does nothing.
        /// </summary>
        public void ArchiveCloudFile(ICloudStorageConnection conn, FileSpecs srcFileSpecs,
            ArchiveSetting archiveSettings)
        {
            var helper = (ICloudStorageHelper) this;
            if (archiveSettings != null)
            {
                if (archiveSettings.Method == ArchiveMethod.Delete)
                {
                    helper.DeleteFiles(conn, srcFileSpecs, false);
                    OnNotifyStorageAction(
                        new ActionEventArg(
                            String.Format("Deleted file after successful upload: " + srcFileSpecs.ToString()),
                            MessageType.Information));
                }
                // The target specs point at the archive folder with the placeholder already
                // resolved, and use the source's path delimiter.
                if (archiveSettings.Method == ArchiveMethod.Move)
                {
                    var tgtSpec = new FileSpecs(true, archiveSettings.FolderPathWithoutPlaceholder, "",
                        srcFileSpecs.PathDelimiter, false);

                    helper.CopyOrMove(conn, srcFileSpecs, conn, tgtSpec, true, false);

                    OnNotifyStorageAction(new ActionEventArg(
                        String.Format("Moved file after successful upload."), MessageType.Information));
                }
            }
        }

        /// <summary>
        /// The connection must be a CloudConnectionBase, or the cast throws. Progress interval and
        /// default thread count are always copied. Throttle values are copied only from the
        /// throttling interfaces the connection implements, so values set earlier survive
        /// otherwise.
        /// </summary>
        protected void InitConnectionBase(ICloudStorageConnection conn1)
        {
            var connBase = (CloudConnectionBase) conn1;
            ProgressUpdateIntervalInKB = connBase.ProgressUpdateIntervalKB;

            DefaultMaxThreads = connBase.MaxParallelThreads;

            // A warning is raised for each non-zero speed limit, so the user knows transfers may
            // be slowed.
            if (conn1 is ISupportDownloadThrottling || conn1 is ISupportUploadThrottling)
            {
                var dwnConn = conn1 as ISupportDownloadThrottling;
                if (dwnConn != null)
                    MaxDownloadSpeedKbps = dwnConn.MaxDownloadSpeedKbps;

                var upConn = conn1 as ISupportUploadThrottling;
                if (upConn != null)
                    MaxUploadSpeedKbps = upConn.MaxUploadSpeedKbps;

                if (MaxDownloadSpeedKbps > 0)
                    FireWarning("Download Bandwidth Throttling is Enabled. Max Download Speed is set to " +
                                MaxDownloadSpeedKbps +
                                "kb per sec. So download might be slow.");

                if (MaxUploadSpeedKbps > 0)
                {
                    var unitString = string.Empty;
                    if (CloudTypeInternal == CloudType.Google)
                    {
                        unitString = "The corresponding setting in DFU is 'bandwidthLimit' and supports setting the bandwidth for individual connection instances.";
                    }

                    FireWarning("Upload Bandwidth Throttling is Enabled. Max Upload Speed is set to " +
                                MaxUploadSpeedKbps +
                                "kb per sec. So upload might be slow. " + unitString);
                }
            }
        }

        /// <summary>
        /// An empty list raises a warning and returns false, which makes both transfer entry points
        /// skip the transfer. Any non-empty list returns true.
        /// </summary>
        protected bool ShowMessageStartMultiTransfer(FileSpecs srcSpecs, FileSpecs tgtSpecs, IList srcFilePaths,
            int threads)
        {
            if (srcFilePaths.Count <= 0)
            {
                FireWarning("No Matching files found in path " + srcSpecs.OriginalPath + ".");
                return false;
            }

            if (LogLevel == LogDetailLevel.Disabled)
                return true;

            var logLevel = LogLevel;

            return true;
        }

        /// <summary>
        /// The parsed period is divided by 1000 with integer division to get seconds, e.g. a parsed
        /// 60,000 gives "max-age=60".
        /// </summary>
        protected string GetCacheControlSettings()
        {
            var seconds = CommonUtil.ParsePeriod(DefaultCacheControl, 31536000000) / 1000;
            return "max-age=" + seconds;
        }


        protected static bool HandlePrompt(object objName, FileSpecs srcSpecs, string opLabel)
        {
            return HandlePrompt(srcSpecs, objName.ToString(), opLabel, 0, null);
        }

        /// <summary>
        /// Returns true to go ahead and false to skip. With no confirm handler, or once YesToAllSet
        /// is on, it returns true without asking. No gives false, Cancel throws, and YesAll sets
        /// YesToAllSet on these specs so later calls with them no longer prompt.
        /// </summary>
        protected static bool HandlePrompt(FileSpecs srcSpecs, string objName, string operation, int affectedObj, Func<bool> funExists = null)
        {
            var ret = true;

            // If the delegate reports that the object does not exist, the prompt is skipped and
            // the call proceeds.
            if (funExists != null)
                if (!funExists())
                    return true; //Bucket not existing Do not Skip but Create it!!

            if(srcSpecs.ConfirmHandler != null && !srcSpecs.YesToAllSet)
            {
                var promptResponse = srcSpecs.ConfirmHandler(new TelriTor.Common.ConsoleApp.ConfirmPromptRequest(objName, operation,affectedObj));

                if (promptResponse.Response == ResponseType.No)
                    ret = false;
                else if (promptResponse.Response == ResponseType.Cancel)
                {
                    ret = false; //Skip current obj 
                    throw new Exception("Operation cancelled due to user cancellation!");
                }
                else if (promptResponse.Response == ResponseType.YesAll)
                {
                    ret = true;
                    srcSpecs.YesToAllSet = true;
                }
            }

            return ret;
        }


        /// <summary>
        /// True only when the source is deleted after copy, PatternText is exactly "/" and the
        /// array is non-empty.
        /// </summary>
        protected static bool ShouldCreateFolder(FileSpecs srcSpecs, bool deleteSrcAfterCopy, Array arr)
        {
            if (deleteSrcAfterCopy)
                if (srcSpecs.PatternText == "/")
                    return arr.Length > 0;
            return false;
        }

        protected string ToSize(long length)
        {
            return FileHelper.ToSize(length);
        }

        /// <summary>
        /// Filters a raw listing through FilterBlobList, optionally throws when the requested
        /// folder is absent, then applies any where, sort, skip or top options. Virtual folders
        /// found along the way are added to dirList, which is created when null and passed back by
        /// ref.
        /// </summary>
        protected List<CloudObjectBase> GetBlobListBase(List<CloudObjectBase> list, FileSpecs specs,
            ref List<CloudObjectBase> dirList, bool filterByName = true, int maxitem = 0, bool includefolder = false,
            string baseUri = "", List<string> folderPrefixList = null)
        {
            AssertHelper.AssertNullArgument(specs, "specs");
            string dirPath = specs
                .FullPathWithoutRoot(); // EnsureHasNamePart not used because it was causing subfolder check in a folder not to be fetched

            var ret = new List<CloudObjectBase>();

            if (dirList == null)
                dirList = new List<CloudObjectBase>();

            FilterBlobList(specs, filterByName, maxitem, includefolder, list, dirPath, ret, dirList, baseUri,
                folderPrefixList);

            string dp = dirPath.TrimStart(FileSpecs.Parts);

            // Throws only when all hold: ThrowErrorIfFolderMissing, a pattern, name filtering, a
            // non-empty folder, a non-empty raw list that filtered to nothing, and no decoded raw
            // path containing the folder (case-insensitive). An empty listing never throws here.
            if (specs.ThrowErrorIfFolderMissing && specs.CheckForPattern && filterByName && !string.IsNullOrEmpty(dp))
            {
                //Throw error if path not exists
                if (list.Count > 0 && ret.Count ==
                    0) //Something matched in cloud list but no match for target file when filter applied (path is wrong!)
                        if (!list.Select(blobInfo => NormalizedUrlOnlyFilePath(blobInfo.Uri, decoded: true))
                             .Any(info => info.IndexOf(FileSpecs.EnsureSlash(dp, false, true), StringComparison.InvariantCultureIgnoreCase) >= 0))
                            throw new Exception("Path " + dirPath + " does not exists. Please make sure you have correct path.");
            }

            // The total size output is not used here.
            ret = GetFileInfoBlobList(ret, specs, out var totSize);

            return ret;
        }

        /// <summary>
        /// Copies into ret the items of list that pass the folder and name-pattern rules, up to
        /// maxitem when it is positive. In list mode it also collects virtual folders into dirList,
        /// and it adds folderPrefixList entries as virtual folders at the end.
        /// </summary>
        private void FilterBlobList(FileSpecs specs, bool filterByName, int maxitem, bool includefolder,
            List<CloudObjectBase> list, string dirPath, List<CloudObjectBase> ret, List<CloudObjectBase> dirList,
            string baseUri, List<string> folderPrefixList)
        {
            // Keyed by folder path, so each folder is added once and comes out in key order.
            var dicVirtualDir = new SortedDictionary<string, CloudObjectBase>();

            // Passed as bktDomainStyle, so AWS object paths keep every segment.
            bool isAwsCloud = CloudTypeInternal == CloudType.AWS;

            string rootFolder = specs.RootFolder;

            int totalNumberOfReturnedFromList = 0;
            string pathInclRootAndPattern = specs.FullPathWithoutRoot();

            // List mode, which collects folders, applies only when directories are fetched and the
            // listing is either non-recursive or excludes files.
            bool isList = specs.FetchDirectory && (!specs.Recursive || specs.ExcludeFiles);

            // A non-recursive listing that already came with folder prefixes gets its folders from
            // those prefixes at the end instead.
            if (!specs.Recursive && folderPrefixList != null && folderPrefixList.Count > 0)
            {
                isList = false;  // before decidign we need to check we are checking simple parent folder
            }

            // First pass: folder-marker objects, whose path ends in a slash, become folder entries
            // that carry their real size.
            if (isList)
            {
                foreach (var item in list)
                {
                    if (FileSpecs.EndsWithSlash(NormalizePathBeforeNormalization(item.Uri)))
                        FetchVirtualParentHierarchy(
                            NormalizedUrlOnlyFilePath(item.Uri, specs.PathDelimiter, isAwsCloud, true),
                            pathInclRootAndPattern, rootFolder, dicVirtualDir, false, baseUri, specs, item.Size);
                }
            }

            foreach (var item in list)
            {
                // Folder-marker keys are dropped unless includefolder. An item whose URI ends in
                // the path delimiter is never returned, even with includefolder.
                if (includefolder || !FileSpecs.EndsWithSlash(item.Key))
                {
                    // Counts only returned items. A maxitem of 0 or below means no cap.
                    if (maxitem > 0 && totalNumberOfReturnedFromList >= maxitem)
                        break;

                    var uri = item.Uri;
                    if (!uri.ToString().EndsWith(specs.PathDelimiter))
                    {
                        var del = specs.PathDelimiter;
                        string normalizedFilePath = string.Empty;
                        // In list mode each file also adds its parent folder as a virtual folder.
                        if (isList)
                        {
                            normalizedFilePath = NormalizedUrlOnlyFilePath(uri, del, isAwsCloud, true);
                            FetchVirtualFolder(normalizedFilePath, pathInclRootAndPattern, rootFolder,
                                dicVirtualDir, baseUri, specs);
                        }

                        if (filterByName || specs.CheckForPattern)
                        {
                            string fileName = FileSpecs.GetFileNameWithoutExtension(NormalizePathBeforeNormalization(item.Uri) + ".txt"); // We need extra fake extension so Path library treats real file name as name otherwise it will consider part after path as a extension

                            fileName = DecodeRestoreAngleBracket(fileName); //Fix Issue with % Char which messes filename

                            if (string.IsNullOrEmpty(normalizedFilePath))
                                normalizedFilePath = NormalizedUrlOnlyFilePath(uri, del, isAwsCloud, true);

                            string cmpDirFilter = dirPath.ToLowerInvariant();
                            string normalizedFilePath_fileInfo = normalizedFilePath.ToLowerInvariant();

                            // Without a pattern, name filtering means one exact object. For
                            // dirPath "data/a.csv", only an item whose normalized path equals it,
                            // ignoring case, is kept.
                            if (filterByName && !specs.CheckForPattern && !normalizedFilePath_fileInfo.Equals(dirPath, StringComparison.CurrentCultureIgnoreCase)) //only when negative wildcard
                            {
                                continue;
                            }

                            //*************Filter By File/Fodler Name here ***************
                            if (!specs.Recursive)
                            {
                                // Non-recursive: with a pattern an item must sit directly in the
                                // folder. For dirPath "data/", "data/a.csv" is kept but
                                // "data/sub/a.csv" is dropped because "data/a.csv" differs.
                                // Without a pattern the path must equal the folder.
                                if (specs.CheckForPattern)
                                {
                                    //Object name pattern so compare Main Folder+Object Name Pattern
                                    if (normalizedFilePath_fileInfo.Equals(cmpDirFilter + fileName.ToLowerInvariant()))
                                    {
                                        //Keep It
                                    }
                                    else
                                        continue;
                                }
                                else
                                {
                                    if (normalizedFilePath_fileInfo.Equals(cmpDirFilter))
                                    {
                                        //Keep it
                                    }
                                    else
                                        continue;
                                }
                            }
                            else
                            {
                                // Recursive: any item whose lowercase path starts with the folder
                                // is kept, at any depth.
                                if (normalizedFilePath_fileInfo.StartsWith(cmpDirFilter))
                                {
                                    //Keep it
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            if (fileName != null)
                            {
                                if (specs.CheckForPattern)
                                {
                                    // The pattern is tested against the decoded file name only,
                                    // never against the folder part of the path.
                                    if (!specs.Pattern.IsMatch(fileName))
                                    {
                                        continue;
                                    }
                                }
                            }
                            //*************Filter By File/Fodler Name here ***************
                        }

                        ret.Add(item);
                        totalNumberOfReturnedFromList++;
                    }
                }
            }

            // Appended to the caller's list, so folders from earlier calls are kept.
            if (dicVirtualDir.Count > 0)
                dirList.AddRange(dicVirtualDir.Values);

            if (folderPrefixList != null)
            {
                if (folderPrefixList.Count > 0)
                {
                    // Prefix folders get Size -1 and are not checked against folders already added
                    // from dicVirtualDir.
                    foreach (var folderPrefix in folderPrefixList)
                    {
                        CloudObjectBase obj = new CloudObjectBase(rootFolder, folderPrefix)
                            {
                                IsFolder = true, IsVirtual = true, Size = -1
                            };
                        obj.Uri = new Uri(FileSpecs.Combine(baseUri, folderPrefix));

                        dirList.Add(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Without advanced options the list passes through unchanged. The size total is always
        /// taken over the unfiltered input.
        /// </summary>
        private static List<CloudObjectBase> GetFileInfoBlobList(List<CloudObjectBase> ret, FileSpecs specs, out long totSize)
        {
            if (!specs.HasAdvancedFilter)
            {
                totSize = GetTotalSize(ret);
                return ret;
            }

            // Perform Filter,Sort,Top
            var outputList = new List<CloudObjectBase>();
            var dataTable = GetFileInfoDataTable(ret, specs, ref outputList);
            totSize = GetTotalSize(ret);

            return outputList;
        }

        private static long GetTotalSize(List<CloudObjectBase> list)
        {
            long total = 0;
            foreach (var item in list)
                total += item.Size;
            return total;
        }

        /// <summary>
        /// Loads the objects into a DataTable, applies WhereClause, sort, skip and top, and returns
        /// the table. When filteredList is non-null it is refilled with the surviving objects in
        /// final order.
        /// </summary>
        public static DataTable GetFileInfoDataTable(List<CloudObjectBase> list, FileSpecs srcSpecs,
            ref List<CloudObjectBase> filteredList)
        {
            // A non-null list also adds an "__object" column, which carries each object through
            // sorting and filtering so it can be read back.
            var retFilteredList = filteredList != null;
            var table = CreateAmazonFileInfoDataTable(retFilteredList);

            var isSortApplied = srcSpecs.EnableSort;
            var sortBy = srcSpecs.SortBy;
            var sortDir = srcSpecs.SortDirection;
            var maxItems = srcSpecs.MaxItemsAfterSort;
            var skipItems = srcSpecs.SkipItems;

            var isFilterApplied = !string.IsNullOrEmpty(srcSpecs.WhereClause);


            int skipCount = 0;
            foreach (var item in list)
            {
                // Without a sort, skipping happens while reading: SkipItems 2 drops the first two
                // items. With a sort, every item is loaded and the skip is applied after sorting.
                if (!isSortApplied && skipItems > 0) //If sortdir applied we need full list
                {
                    if (skipCount < skipItems)
                    {
                        skipCount++;
                        continue;
                    }
                }

                var row = table.NewRow();

                row[FileProperty.FileName.ToString()] = item.Key;
                row[FileProperty.ShortName.ToString()] = item.Name;
                row[FileProperty.FileSize.ToString()] = item.Size;

                if (item.CreationDateUtc != null)
                {
                    // Whole days between now and creation, e.g. 10.7 days ago gives 10. Math.Abs
                    // keeps a future date positive.
                    row[FileProperty.CreationTimeInUTCDays.ToString()] =
                        Math.Abs(((DateTimeOffset) DateTime.UtcNow - item.CreationDateUtc).Value.Days);
                    row[FileProperty.CreationTimeLocal.ToString()] = item.CreationDateUtc.Value.LocalDateTime;
                    row[FileProperty.CreationTimeUTC.ToString()] = item.CreationDateUtc.Value.UtcDateTime;
                }
                else
                {
                    row[FileProperty.CreationTimeInUTCDays.ToString()] = DBNull.Value;
                    row[FileProperty.CreationTimeLocal.ToString()] = DBNull.Value;
                    row[FileProperty.CreationTimeUTC.ToString()] = DBNull.Value;
                }

                if (item.LastModifiedDateUtc != null)
                {
                    row[FileProperty.LastModifiedTimeInUTCDays.ToString()] =
                        Math.Abs(((DateTimeOffset) DateTime.UtcNow - item.LastModifiedDateUtc).Value.Days);
                    row[FileProperty.LastModifiedTimeLocal.ToString()] = item.LastModifiedDateUtc.Value.LocalDateTime;
                    row[FileProperty.LastModifiedTimeInUTC.ToString()] = item.LastModifiedDateUtc.Value.UtcDateTime;
                }
                else
                {
                    row[FileProperty.LastModifiedTimeInUTCDays.ToString()] = DBNull.Value;
                    row[FileProperty.LastModifiedTimeLocal.ToString()] = DBNull.Value;
                    row[FileProperty.LastModifiedTimeInUTC
                        .ToString()] = DBNull.Value; //Value to MinValue other Comparison for example B/W will break
                }

                // An item name that Path.GetExtension rejects leaves the extension column DBNull
                // instead of failing the whole listing.
                try
                {
                    row[FileProperty.ExtensionName.ToString()] = Path.GetExtension(item.Name);
                }
                catch (Exception)
                {
                    //Ignore I/O
                }

                // Every row built here is a file.
                row["__IsDir"] = false;

                if (retFilteredList)
                    row["__object"] = item;

                table.Rows.Add(row);

                // Reading stops early only when there is no sort and no filter, e.g. after 5 rows
                // for maxItems 5. A filter may still remove rows, so then every item must be read.
                if (!isSortApplied && maxItems > 0) //If sort applied we need to get full list so sort can be done
                {
                    if (table.Rows.Count >= maxItems && !isFilterApplied)
                        break;
                }
            }

            // True when more rows were read than maxItems allows, or when a sorted listing still
            // needs its skip.
            var skipOnDataOk = (maxItems > 0 && maxItems < table.Rows.Count) || (skipItems > 0 && isSortApplied);


            if (isSortApplied || skipOnDataOk || isFilterApplied)
            {
                // An unsorted skip has already happened in the reading loop, so only a sorted
                // listing passes its skip on to TopDataRow.
                var skip = isSortApplied ? skipItems : 0;

                var dtEntries = table.DefaultView;

                if (isSortApplied)
                    dtEntries.Sort = GetFileInfoSortColumn(sortBy) + " " +
                                     (sortDir == SortDirection.Desc ? "DESC" : "ASC");

                if (!string.IsNullOrEmpty(srcSpecs.WhereClause))
                    dtEntries.RowFilter = srcSpecs.WhereClause;

                // ToTable produces a new table with the sort and RowFilter applied. The where
                // clause uses DataView filter syntax on the column names above, and an invalid
                // clause throws here.
                var tableSorted = dtEntries.ToTable();

                if (maxItems > 0)
                    table = DataHelper.TopDataRow(tableSorted, maxItems, skip);
                else
                    table = tableSorted;
            }

            // Rebuilt from the final rows, so the caller's list follows the sorted, filtered and
            // trimmed order.
            if (retFilteredList)
            {
                filteredList.Clear();
                foreach (DataRow row in table.Rows)
                {
                    var info = (CloudObjectBase) row["__object"];
                    filteredList.Add(info);
                }
            }

            return table;
        }

        // The table has the columns GetFileInfoDataTable fills, under the names it fills them with
        // (FileHelper's local file table names its columns otherwise).
        protected static DataTable CreateAmazonFileInfoDataTable(bool retFilteredList)
        {
            var table = new DataTable("FileInfo");
            table.Columns.Add(FileProperty.FileName.ToString(), typeof(string));
            table.Columns.Add(FileProperty.ShortName.ToString(), typeof(string));
            table.Columns.Add(FileProperty.FileSize.ToString(), typeof(long));
            table.Columns.Add(FileProperty.CreationTimeInUTCDays.ToString(), typeof(int));
            table.Columns.Add(FileProperty.CreationTimeLocal.ToString(), typeof(DateTime));
            table.Columns.Add(FileProperty.CreationTimeUTC.ToString(), typeof(DateTime));
            table.Columns.Add(FileProperty.LastModifiedTimeInUTCDays.ToString(), typeof(int));
            table.Columns.Add(FileProperty.LastModifiedTimeLocal.ToString(), typeof(DateTime));
            table.Columns.Add(FileProperty.LastModifiedTimeInUTC.ToString(), typeof(DateTime));
            table.Columns.Add(FileProperty.ExtensionName.ToString(), typeof(string));
            table.Columns.Add("__IsDir", typeof(bool));
            if (retFilteredList)
                table.Columns.Add("__object", typeof(object));
            return table;
        }

        /// <summary>
        /// The column of CreateAmazonFileInfoDataTable that a sort by the property orders on.
        /// </summary>
        private static string GetFileInfoSortColumn(FileProperty sortBy)
        {
            // Maps a property onto the column that holds it, e.g. Size sorts on FileSize and
            // FileName on ShortName. Unmapped properties use their own name, which must then match
            // a column or the DataView sort throws.
            switch (sortBy)
            {
                case FileProperty.Size: return FileProperty.FileSize.ToString();
                case FileProperty.LastModifiedDate:
                case FileProperty.LastModifiedDateUtc: return FileProperty.LastModifiedTimeInUTC.ToString();
                case FileProperty.CreationDate:
                case FileProperty.CreationDateUtc: return FileProperty.CreationTimeUTC.ToString();
                case FileProperty.AgeInDays: return FileProperty.CreationTimeInUTCDays.ToString();
                case FileProperty.LastEditInDays: return FileProperty.LastModifiedTimeInUTCDays.ToString();
                case FileProperty.FileName: return FileProperty.ShortName.ToString();
                case FileProperty.FolderPath:
                case FileProperty.FilePath: return FileProperty.FileName.ToString();
                case FileProperty.FileExtension: return FileProperty.ExtensionName.ToString();
                default: return sortBy.ToString();
            }
        }

        public static DataTable CreateDirectoryInfoDataTable(bool retFilteredList)
        {
            return FileHelper.CreateDirectoryInfoDataTable(retFilteredList);
        }

        /// <summary>
        /// Fetch virtual folder
        /// </summary>
        /// <param name="normalizedFilePath">The normalized file path.</param>
        /// <param name="dirPath">Main folder path</param>
        /// <param name="rootFolder">The root folder.</param>
        /// <param name="dicVirtualDir">The dic virtual dir.</param>
        /// <param name="baseUri">The base uri.</param>
        /// <param name="specsOpt">The file specs.</param>
        private static void FetchVirtualFolder(string normalizedFilePath, string dirPath,
            string rootFolder, SortedDictionary<string, CloudObjectBase> dicVirtualDir,
            string baseUri, FileSpecs specsOpt = null)
        {
            // An empty remainder means the file sits at the root, which has no virtual folder to
            // add.
            string fp = FileSpecs.RemoveLastPart(normalizedFilePath, false); //Remove file name
            if (fp.Length <= 0)
                return; //No virtual folder to fetch Only root folder

            normalizedFilePath = FileSpecs.EnsureEndsWithSlash(fp); //make it folder
            FetchVirtualParentHierarchy(normalizedFilePath, dirPath, rootFolder, dicVirtualDir,
                true, baseUri, specsOpt, 0);
        }

        /// <summary>
        /// Adds at most one folder entry, for a path longer than and starting with fldPath. Deeper
        /// paths add only their first segment, which is marked virtual with Size -1. A path whose
        /// first segment is already present returns early.
        /// </summary>
        private static void FetchVirtualParentHierarchy(
            string normalizedFilePath,
            string fldPath,
            string rootFolder,
            SortedDictionary<string, CloudObjectBase> dicVirtualFolder,
            bool filterByName,
            string baseUri,
            FileSpecs specsOpt = null,
            long size = 0
        )
        {
            // Paths equal to or outside fldPath add nothing.
            if (normalizedFilePath.Length > fldPath.Length)
            {
                if (normalizedFilePath.StartsWith(fldPath))
                {
                    //NOTE: Remove 'file' or ending slash to treat folder as folder
                    var firstPart = FileSpecs.EnsureSlash(normalizedFilePath, true, false);
                    // secondSlash is the first separator from the end of fldPath onward, and fp is
                    // the last separator. When the two differ, the path is more than one level
                    // below fldPath.
                    var secondSlash = firstPart.IndexOfAny(FileSpecs.Parts,
                        fldPath.Length > 0 ? fldPath.Length - 1 : 0); //-1 because startswith starts counting with offset 1
                    var fp = firstPart.LastIndexOfAny(FileSpecs.Parts);

                    // At the root with files excluded, the path is added as it is, without cutting
                    // it to its first segment.
                    if (fldPath.Length == 0 && specsOpt != null && specsOpt.ExcludeFiles) //Path = /* i.e. Exclude files and fetch directory in root
                    {
                        //Nothing To do here
                    }
                    else
                    {
                        if (secondSlash != fp)
                        {
                            if (fp > 0)
                            {
                                // Keeps the characters from index 1 through the next separator.
                                // For a firstPart of "/a/b/c" with an empty fldPath, this gives
                                // "a/".
                                normalizedFilePath =
                                    firstPart.Substring(1, firstPart.IndexOfAny(FileSpecs.Parts, 1));
                                if (dicVirtualFolder.ContainsKey(normalizedFilePath))
                                {
                                    return;
                                }

                                filterByName = true;
                            }
                            else
                            {
                                return;
                            }
                        }
                    }

                    // Entries cut down from deeper paths, or found through files, are virtual with
                    // Size -1. Folder markers keep the size passed in.
                    var obj = new CloudObjectBase(rootFolder, normalizedFilePath)
                    {
                        IsFolder = true, IsVirtual = filterByName, Size = filterByName ? -1 : size
                    };
                    obj.Uri = new Uri(FileSpecs.Combine(baseUri, normalizedFilePath));
                    // The first entry for a path wins, so a marker with a real size is not
                    // replaced by a later virtual one.
                    if (!dicVirtualFolder.ContainsKey(normalizedFilePath)) //dont re add existing folders
                        dicVirtualFolder.Add(normalizedFilePath, obj);
                }
            }
        }


        /// <summary>
        /// When isfile is set, content is a path: the file is opened for reading and its length
        /// returned, and the caller owns and must dispose the stream. Otherwise content is text
        /// held in a MemoryStream in the given encoding (UTF-8 by default), and content.Length is
        /// returned. The datalen argument is ignored.
        /// </summary>
        protected static long GetStreamForNewFile(string content, bool isfile, long datalen, ref Stream stream,
            Encoding encoding)
        {
            if (encoding == null)
                encoding = Encoding.UTF8;

            if (isfile)
            {
                var fi = new FileInfo(content);
                datalen = fi.Length;
                stream = File.OpenRead(content);
            }
            else
            {
                if (string.IsNullOrEmpty(content))
                    content = string.Empty;
                datalen = content.Length;
                stream = new MemoryStream(encoding.GetBytes(content));
            }

            return datalen;
        }

        /// <summary>
        /// Cancellation is checked before the action runs, and that exception always propagates.
        /// </summary>
        protected object ExecuteAction<T>(Func<FileSpecs, T> action, FileSpecs specs,
            Action cancelCleanupAction = null)
        {
            ThrowIfCancelled(cancelCleanupAction);

            // With ContinueOnError, any exception from the action becomes a warning and the method
            // returns null. Callers must therefore allow for a null result.
            if (specs != null && specs.ContinueOnError)
            {
                try
                {
                    return action(specs);
                }
                catch (Exception ex)
                {
                    var actualEx = GetExceptionForExecute(ex);
                    FireWarning(CommonUtil.GetError(actualEx, true, false, false));
                    return null;
                }
            }

            return action(specs);
        }

        /// <summary>
        /// Only an inner WebException carrying an HttpWebResponse is rewrapped, with the HTTP
        /// status description and response URI in the message and the original exception inside.
        /// Everything else is returned unchanged.
        /// </summary>
        public static Exception GetExceptionForExecute(Exception ex)
        {
            Exception actualEx = ex;

            if (ex.InnerException is WebException webEx)
            {
                if (webEx.Response is HttpWebResponse statusRes)
                {
                    actualEx = new Exception(statusRes.StatusDescription + ". " + statusRes.ResponseUri.AbsoluteUri,
                        ex);
                }
            }
            return actualEx;
        }

        protected void ThrowIfCancelled(Action cancelCleanupAction)
        {
            // A null token means this helper cannot be cancelled.
            if (CancelToken == null) return;
            CancelToken.ThrowIfSet(cancelCleanupAction);
        }

        protected void ExecuteAction(Action<FileSpecs> action, FileSpecs specs, Action cancelCleanupAction = null)
        {
            Func<FileSpecs, object> call = delegate(FileSpecs fileSpecs) { action(fileSpecs); return null; };

            ExecuteAction(call, specs, cancelCleanupAction);
        }

        protected delegate void DeleteBucketDelegate(ICloudStorageConnection conn, FileSpecs specs, bool safe);

        /// <summary>
        /// With a pattern, each matching container is deleted through ExecuteAction, so
        /// ContinueOnError applies per container. Without a pattern the single container is deleted
        /// directly and any error propagates.
        /// </summary>
        protected void DeleteContainerInternal(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safeDelete,
            GetContainerInfoListDelegate funGetBucketInfoList, DeleteBucketDelegate funDeleteBucket)
        {
            if (srcSpecs.CheckForPattern)
            {
                bool safeDel = safeDelete;

                var bucLst = funGetBucketInfoList(srcAcct, srcSpecs, safeDel);
                FileSpecs tmpSpecsClone = null;

                foreach (var buc in bucLst)
                {
                    var specsClone = srcSpecs.Clone(buc.Name);

                    // Carries a "yes to all" answer from the previous container's prompt onto the
                    // next clone, so the user is asked once for the whole pattern.
                    if (tmpSpecsClone != null)
                        specsClone.YesToAllSet = tmpSpecsClone.YesToAllSet;

                    ExecuteAction(fspecs => funDeleteBucket(srcAcct, fspecs, safeDelete), specsClone);

                    tmpSpecsClone = specsClone;
                }
            }
            else
                funDeleteBucket(srcAcct, srcSpecs, safeDelete);
        }


        protected delegate IEnumerable<CloudObjectBase> GetContainerInfoListDelegate(ICloudStorageConnection conn,
            FileSpecs specs, bool safe);

        /// <summary>
        /// Returns true when the item was transferred. TransferMultiThreaded counts false as
        /// skipped and adds no bytes for it.
        /// </summary>
        protected delegate bool TransferActionDelegate(ICloudStorageConnection tgtConn, FileSpecs srcSpecsIn,
            FileSpecs tgtSpecs, String srcFile, string tgtFile, ArchiveSetting archiveSetting, bool log,
            object inputData, bool checkForOverwrite);

        /// <summary>
        /// True only when the primary connection uses development storage. Limit thread overrides
        /// and count and size checks are then bypassed.
        /// </summary>
        private bool IsSmartSyncReady
        {
            get
            {
                if (((CloudConnectionBase) _cloudConn1).UseDevelopmentStorage)
                {
                    return true;
                }

                return false;
            }
        }


        protected int GetMaxThreads(int maxParallelThreads)
        {
            return GetMaxThreads(false, maxParallelThreads);
        }

        protected int GetMaxThreads(FileSpecs specs, bool logOverrideMsg = true)
        {
            var maxParallelThreads = specs.MaxThreads;
            return GetMaxThreads(logOverrideMsg, maxParallelThreads);
        }

        /// <summary>
        /// Priority: a positive Limit.MaxThreads (unless development storage) overrides even an
        /// explicit request; then a positive requested value; then DefaultMaxThreads if it is 128
        /// or less; then four per processor. Requesting 0 with the default unset gives 8, and with
        /// a default of 200 it gives 16 on a 4-core machine.
        /// </summary>
        private int GetMaxThreads(bool logOverrideMsg, int maxParallelThreads)
        {
            // The int-only overload passes false here, so only the FileSpecs overload logs the
            // override warning by default.
            if (Limit != null && Limit.MaxThreads > 0 && !IsSmartSyncReady)
            {
                maxParallelThreads = Limit.MaxThreads;
                if (logOverrideMsg)
                    FireWarning("Overriding Parallel Thread Count to Remaining Connection Count " + maxParallelThreads + ". (In Delete Options less threads can result in better performance and resource usage)");
                return maxParallelThreads;
            }

            if (maxParallelThreads <= 0 && (DefaultMaxThreads > 0))
                if (DefaultMaxThreads <= 128)
                    maxParallelThreads = DefaultMaxThreads;

            if (maxParallelThreads <= 0)
                maxParallelThreads = Environment.ProcessorCount * 4; //Smart Or default CPU Based Count

            return maxParallelThreads;
        }

        /// <summary>
        /// Source is local and target is the cloud.
        /// </summary>
        public static string PrepareCloudTargetPath(FileSpecs localSpecs, FileSpecs cloudSpecs,
            string localFilePath, string cloudFilePath, CloudType cloudType, bool createMissingDir = true)
        {
            return PrepareTargetPath(localSpecs, cloudSpecs, localFilePath, cloudFilePath, true, cloudType,
                createMissingDir);
        }

        /// <summary>
        /// Argument order is swapped: the cloud specs and path are the source, and the local ones
        /// the target.
        /// </summary>
        public static string PrepareLocalTargetPath(FileSpecs cloudSpec, FileSpecs localSpecs,
            string cloudFilePath, string localFilePath, CloudType cloudType, bool createMissingDir = true)
        {
            return PrepareTargetPath(cloudSpec, localSpecs, cloudFilePath, localFilePath, false, cloudType,
                createMissingDir);
        }

        /// <summary>
        /// Only the part after the last slash or backslash is checked, using the platform's invalid
        /// file name characters. On Windows "dir/c?.txt" is true while "a:b/c.txt" is false. Null
        /// or empty gives false.
        /// </summary>
        public static bool HasInvalidCharInFileName(string fullpathOrFileName)
        {
            if (string.IsNullOrEmpty(fullpathOrFileName)) return false;

            int chunkAfterPathIndex = fullpathOrFileName.LastIndexOfAny(Seperators);
            return fullpathOrFileName.IndexOfAny(Path.GetInvalidFileNameChars(), chunkAfterPathIndex + 1) >= 0;
        }

        /// <summary>
        /// Cleaning starts just after the last separator, so folder parts are passed through
        /// unchanged, and invalid characters in the name become replacementChar.
        /// </summary>
        public static string RemoveInvalidCharInFileName(string fullpathOrFileName, bool replaceChar = true, string replacementChar = "_")
        {
            if (string.IsNullOrEmpty(fullpathOrFileName)) return fullpathOrFileName;

            int chunkAfterPathIndex = fullpathOrFileName.LastIndexOfAny(Seperators);
            return fullpathOrFileName.RemoveChars(Path.GetInvalidFileNameChars(), chunkAfterPathIndex + 1, true, replacementChar); //Remove invalid chars return is otherwise
        }

        /// <summary>
        /// Uses the helper's own cloud type and the default of creating missing local folders.
        /// </summary>
        private string PrepareTargetPath(FileSpecs srcSpecs, FileSpecs tgtSpecs, string srcFilePath, string tgtFile,
            bool isTargetCloud)
        {
            return PrepareTargetPath(srcSpecs, tgtSpecs, srcFilePath, tgtFile, isTargetCloud, CloudTypeInternal);
        }

        /// <summary>
        /// Builds a target path. When structure is retained, the source path relative to its folder
        /// is rebuilt under the target folder. The target prefix is then added, the removal text
        /// dropped and invalid name characters cleaned for local targets. tgtSpecs must not be null
        /// even when srcSpecs is.
        /// </summary>
        public static string PrepareTargetPath(FileSpecs srcSpecs, FileSpecs tgtSpecs, string srcFilePath,
            string tgtFile,
            bool isTargetCloud, CloudType cloudType, bool createMissingDir = true)
        {
            bool skipInvalidFileCheck = false;
            // Structure is rebuilt only for pattern or sync sources whose target asks to retain
            // folder structure; otherwise tgtFile is used as passed.
            if (srcSpecs != null)
                if (srcSpecs.CheckForPattern || srcSpecs.Sync)
                    if (tgtSpecs.RetainFolderStructure)
                    {
                        string srcFolder = string.Empty, tgtFolder = string.Empty;

                        // The FTP side keeps its root in both folders; every other side drops it.
                        if (!isTargetCloud && cloudType == CloudType.Ftp)
                        {
                            srcFolder = srcSpecs.FullPath();
                        }
                        else
                        {
                            srcFolder = srcSpecs.FullPathWithoutRoot();
                        }

                        if (isTargetCloud && cloudType == CloudType.Ftp)
                        {
                            tgtFolder = tgtSpecs.FullPath();
                        }
                        else
                        {
                            tgtFolder = tgtSpecs.FullPathWithoutRoot();
                        }

                        string srcFilePathTmp = new FileSpecs(srcFilePath).FullPath();

                        // With a trailing separator added, only whole folder names match. When
                        // FullPath yields "data/sub/a.csv" for srcFolder "data", the cloud case
                        // strips "data/" and leaves "sub/a.csv".
                        if (isTargetCloud)
                        {
                            srcFolder = srcFolder.TrimEnd('\\', '/') + "/";
                        }
                        else
                        {
                            srcFolder = srcFolder.TrimEnd('\\', '/') + @"\";
                        }

                        // A source path that does not start with the folder keeps its full path,
                        // which is then placed under the target folder.
                        if (srcFolder.Length > 0)
                            if (srcFilePathTmp.StartsWith(srcFolder))
                                srcFilePathTmp = srcFilePathTmp.Remove(0, srcFolder.Length);

                        srcFilePathTmp = FileSpecs.TrimStartSlash(srcFilePathTmp);

                        // A local target cleans the relative name here, which is why the final
                        // invalid-character check is skipped for this branch.
                        if (!isTargetCloud)
                        {
                            if (HasInvalidCharInFileName(srcFilePathTmp))
                            {
                                srcFilePathTmp = RemoveInvalidCharInFileName(srcFilePathTmp); //Remove invalid chars ony where chars are badly placed
                            }
                        }

                        skipInvalidFileCheck = true; // Reserve this for download. IN S3 there is case // which fails on windows but NA on AWS

                        var tmp = FileSpecs.Combine(tgtFolder, srcFilePathTmp, isTargetCloud);

                        // An FTP cloud target gets a leading slash. Non-FTP targets lose it. A
                        // local target downloaded from FTP is left as combined.
                        if (cloudType == CloudType.Ftp)
                        {
                            if (isTargetCloud)
                                tmp = FileSpecs.EnsureStartWithSlash(tmp);
                        }
                        else
                        {
                            tmp = FileSpecs.TrimStartSlash(tmp);
                        }

                        tgtFile = tmp;

                        // The target folder is created before the transfer, so the handler can
                        // write into it.
                        if (!isTargetCloud && createMissingDir)
                        {
                            string tgtFolderFinal = Path.GetDirectoryName(tmp+".txt");
                            if (tgtFolderFinal != null)
                                if (!Directory.Exists(tgtFolderFinal))
                                    Directory.CreateDirectory(tgtFolderFinal);
                        }
                    }

            // The prefix goes after the last separator: "dir/a.csv" with "old_" becomes
            // "dir/old_a.csv". With no separator it is put in front.
            if (!string.IsNullOrEmpty(tgtSpecs.PrefixString))
            {
                int sepPos = tgtFile.LastIndexOfAny((@"/\").ToCharArray());
                if (sepPos >= 0)
                    tgtFile = tgtFile.Insert(sepPos + 1, tgtSpecs.PrefixString);
                else
                    tgtFile = tgtSpecs.PrefixString + tgtFile;
            }

            // Replace removes every occurrence anywhere in the path, e.g. removing "tmp_" turns
            // "tmp_dir/tmp_a.csv" into "dir/a.csv".
            if (!string.IsNullOrEmpty(tgtSpecs.PrefixStringToRemove))
                tgtFile = tgtFile.Replace(tgtSpecs.PrefixStringToRemove, ""); //Remove Prefix if matches

            // Runs only for local targets that did not go through the structure branch, which has
            // already cleaned its name.
            if (!skipInvalidFileCheck && !isTargetCloud)
            {
                if (HasInvalidCharInFileName(tgtFile))
                {
                    tgtFile = RemoveInvalidCharInFileName(tgtFile);
                }
            }
            
            return tgtFile;
        }

        /// <summary>
        /// A pattern source lists local files, caches target info for sync or structure, and hands
        /// the list to the multithreaded upload. A single file is uploaded directly, with the
        /// overwrite check left to the handler.
        /// </summary>
        protected void _UploadLocalToCloud(FileSpecs srcSpecs, ICloudStorageConnection tgtConn, FileSpecs tgtSpecs,
            ArchiveSetting archiveSetting, TransferActionDelegate uploadHandler, GetBlobListDelegate GetBlobList,
            HandleOverwriteDelegate handleOverwriteHandler)
        {
            NormalizeSourceTargetSpecs(srcSpecs, tgtSpecs);

            if (srcSpecs.CheckForPattern)
            {
                // Materialized so the list can be counted for the start check and enumerated again
                // by the transfer.
                var files = FileHelper.GetFileList(srcSpecs).ToList();

                CacheTargetInfo(srcSpecs, tgtSpecs, tgtConn, GetBlobList, true);

                int threads = GetMaxThreads(srcSpecs);

                if (ShowMessageStartMultiTransfer(srcSpecs, tgtSpecs, files, threads))
                {
                    UploadMultiThreaded(files, tgtConn, srcSpecs, tgtSpecs, threads, archiveSetting, uploadHandler,
                        handleOverwriteHandler);
                }
            }
            else
            {
                string srcFilePath = srcSpecs.FullPath();

                string tgtFile = "";
                // Uploading into a folder builds the key as folder plus prefix plus the source
                // file name, using the fake-extension step so the real extension is kept.
                if (tgtSpecs.IsFolder)
                    tgtFile = tgtSpecs.FullPathWithoutRoot() + tgtSpecs.PrefixString +
                              Path.GetFileNameWithoutExtension(srcSpecs.FullPath() + ".txt");
                else
                    tgtFile = tgtSpecs.FullPathWithoutRoot();

                // The final true asks the handler to run its own overwrite check, since no
                // handleOverwriteHandler runs on this path.
                uploadHandler(tgtConn,
                    srcSpecs, tgtSpecs,
                    srcSpecs.FullPath(), tgtFile,
                    archiveSetting, true, srcFilePath, true);
            }
        }

        /// <summary>
        /// Acts only when the target has both Sync and EnableSyncWithDelete set, and returns the
        /// number of items actually deleted. tgtConn is the connection the transfer used: the
        /// target cloud on uploads, the source cloud on downloads.
        /// </summary>
        protected int DeleteExtraTargetFilesAfterUploadOrDownload(
            FileSpecs srcSpecs,
            FileSpecs tgtSpecs,
            ICloudStorageConnection tgtConn,
            bool isUpload = false)
        {
            if (tgtSpecs == null || !tgtSpecs.Sync || !tgtSpecs.EnableSyncWithDelete)
            {
                return 0;
            }

            var helper = this;
            int del_cnt = 0;

            // A cached cloud target listing means an upload: each cached blob with no matching
            // local source file is deleted from the cloud.
            if (tgtConn != null && tgtSpecs.SyncLookupCloudObj != null)
            {
                var helper2 = tgtConn.CreateHelper();

                foreach (var old in tgtSpecs.SyncLookupCloudObj.Values)
                {
                    // The blob key is mapped back to a local path. If the check throws, it reports
                    // the file missing, so the blob is deleted.
                    if (!CloudFileExistsInLocal(old, srcSpecs, tgtSpecs))
                    {
                        helper.FireWarning("Deleting Outdated Target Cloud Blob . Blob Path=" + old.KeyWithBucket);

                        // With ContinueOnError a failed delete becomes a warning and the pass goes
                        // on. Otherwise the first failure stops it with an
                        // InvalidOperationException wrapping the cause.
                        if (tgtSpecs.ContinueOnError)
                        {
                            try
                            {
                                helper2.DeleteFiles(tgtConn,
                                    new FileSpecs(false, old.KeyWithBucket) { Logger = null }, false);
                                del_cnt++;
                            }
                            catch (Exception ex)
                            {
                                helper.FireWarning("Failed to delete target blob. Blob Path=" + old.KeyWithBucket +
                                                   ". Error=" + ex.Message);
                            }
                        }
                        else
                        {
                            try
                            {
                                helper2.DeleteFiles(tgtConn,
                                    new FileSpecs(false, old.KeyWithBucket) { Logger = null }, false);
                                del_cnt++;
                            }
                            catch (Exception ex)
                            {
                                throw new InvalidOperationException(
                                    string.Format("Failed to delete target blob. Blob Path={0}. Error={1}",
                                        old.KeyWithBucket,
                                        ex.Message), ex);
                            }
                        }
                    }
                }
            }
            else if (tgtConn != null && tgtSpecs.SyncLookupLocalObj != null)
            {
                // A cached local listing means a download. Local files are compared against the
                // cached source listing when _DownloadCloudToLocal built one, or else checked one
                // by one with Exists calls against the source cloud.
                var helper2 = tgtConn.CreateHelper();

                foreach (var old in tgtSpecs.SyncLookupLocalObj.Values)
                {
                    // The cached source keys are compared without regard to case, as the
                    // dictionary was built with OrdinalIgnoreCase.
                    if (srcSpecs.SyncLookupCloudObj != null)
                    {
                        if (!srcSpecs.SyncLookupCloudObj.ContainsKey(CloudFilePathInLocal(old, tgtSpecs, srcSpecs))) //Copy Only Missing Files
                        {
                            helper.FireWarning("Deleting Outdated Target Local File. File Path=" + old.FullName);
                            if (tgtSpecs.ContinueOnError)
                            {
                                try
                                {
                                    old.Delete();
                                    del_cnt++;
                                }
                                catch (Exception ex)
                                {
                                    helper.FireWarning("Failed to delete File. File Path=" + old.FullName +
                                                       ". Error=" + ex.Message);
                                }
                            }
                            else
                            {
                                try
                                {
                                    old.Delete();
                                    del_cnt++;
                                }
                                catch (Exception ex)
                                {
                                    throw new InvalidOperationException(
                                        string.Format("Failed to delete File. File Path={0}. Error={1}", old.FullName,
                                            ex.Message), ex);
                                }
                            }
                        }
                    }
                    else if (!CloudFileExistsInLocal(helper2, tgtConn, old, tgtSpecs, srcSpecs))
                    {
                        //Copy Only Missing Files
                        helper.FireWarning("Deleting Outdated Target Local File. File Path=" + old.FullName);
                        if (tgtSpecs.ContinueOnError)
                        {
                            try
                            {
                                old.Delete();
                                del_cnt++;
                            }
                            catch (Exception ex)
                            {
                                helper.FireWarning("Failed to delete File. File Path=" + old.FullName + ". Error=" +
                                                   ex.Message);
                            }
                        }
                        else
                        {
                            try
                            {
                                old.Delete();
                                del_cnt++;
                            }
                            catch (Exception ex)
                            {
                                throw new InvalidOperationException(
                                    string.Format("Failed to delete File. File Path={0}. Error={1}", old.FullName,
                                        ex.Message), ex);
                            }
                        }
                    }
                }
            }
            return del_cnt;
        }


        /// <summary>
        /// Maps a local target file to the cloud key it would have come from. The target's
        /// OriginalPath is stripped from the file path, ignoring case, and the remainder is
        /// combined with the source folder in cloud style. A file outside OriginalPath falls back
        /// to its bare name.
        /// </summary>
        private string CloudFilePathInLocal(FileInfo old, FileSpecs tgtSpecs, FileSpecs srcSpecs)
        {
            //Make it using cloud style path
            string oldFullName = null;

            string OriginalPath = tgtSpecs.OriginalPath;
            string bucketPath = old.FullName;

            if (!string.IsNullOrWhiteSpace(OriginalPath))
            {
                var cleanedPath = OriginalPath.Replace(System.IO.Path.AltDirectorySeparatorChar,
                        System.IO.Path.DirectorySeparatorChar)
                    .TrimEnd(System.IO.Path.DirectorySeparatorChar); // final string clean

                // The trailing separator makes only whole folders match, so "C:\dl" does not match
                // "C:\dl2\x".
                if (cleanedPath.Length > 0)
                    cleanedPath = cleanedPath + System.IO.Path.DirectorySeparatorChar;

                var normalizedBucketPath = bucketPath
                    .Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);

                if (normalizedBucketPath.StartsWith(cleanedPath, StringComparison.OrdinalIgnoreCase))
                {
                    oldFullName = normalizedBucketPath.Substring(cleanedPath.Length).TrimStart(
                        System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                }
                else
                {
                    oldFullName = old.Name;
                }
            }
            else
            {
                oldFullName = old.Name;
            }

            string srcSpecsFolderPath = srcSpecs.FolderPath;
            // FTP keys include the folder path with its root; other clouds use the path without
            // the root.
            if (CloudTypeInternal != CloudType.Ftp)
                srcSpecsFolderPath = srcSpecs.FullPathWithoutRoot();

            var tgt_key = FileSpecs.Combine(
                srcSpecsFolderPath, oldFullName.Replace(@"\", "/"),
                true, true, false, true); //Combine using Cloud Style


            return tgt_key;
        }

        /// <summary>
        /// A null connection counts as existing, so nothing is deleted in that case.
        /// </summary>
        private bool CloudFileExistsInLocal(ICloudStorageHelper helper, ICloudStorageConnection conn,
            FileInfo old, FileSpecs tgtSpecs, FileSpecs srcSpecs)
        {
            if (conn == null)
                return true;

            var tgt_key = CloudFilePathInLocal(old, tgtSpecs, srcSpecs);

            return helper.Exists(conn, new FileSpecs(false, tgt_key)); //Check Target Local File exists on source cloud
        }

        /// <summary>
        /// Maps a cloud key to the local path a download would use and checks whether that file
        /// exists. Any exception counts as not existing.
        /// </summary>
        private bool CloudFileExistsInLocal(CloudObjectBase old, FileSpecs tgtSpecs, FileSpecs srcSpecs)
        {
            try
            {
                var blobName = old.Key;

                if (blobName == null) //FTP?
                    blobName = old.KeyWithBucket;

                string source_file_path = PrepareLocalTargetPath(tgtSpecs, srcSpecs, blobName, "", CloudTypeInternal);
                return File.Exists(source_file_path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the target lookups on tgtSpecs. Retaining structure loads the target (cloud on
        /// upload, local on download). Upload with Sync loads the cloud target. Download with Sync
        /// and delete loads local files. Any other case loads nothing and leaves the lookups as
        /// they were.
        /// </summary>
        protected void CacheTargetInfo(FileSpecs srcSpecs, FileSpecs tgtSpecs, ICloudStorageConnection tgtConn,
            GetBlobListDelegate GetBlobList, bool isUpload)
        {
            if (tgtSpecs.RetainFolderStructure)
            {
                if (LogLevel >= LogDetailLevel.Detailed)
                    FireInfo("Loading Target info for Retainng Maximum Folder Structure");
                var specsClone = srcSpecs.Clone(FileSpecs.Combine(tgtSpecs.OriginalPath, srcSpecs.PatternText));
                specsClone.Recursive = srcSpecs.Recursive;
                if (isUpload)
                {
                    CacheCloudTargetObject(tgtSpecs, specsClone, tgtConn, GetBlobList);
                }
                else
                {
                    CacheLocalTargetObject(tgtSpecs, specsClone);
                }
            }
            else if (isUpload && tgtSpecs.Sync)
            {
                if (LogLevel >= LogDetailLevel.Detailed)
                    FireInfo("Loading Target info for Uploading only modified or missing");

                var specsClone = srcSpecs.Clone(FileSpecs.Combine(tgtSpecs.OriginalPath, srcSpecs.PatternText));
                specsClone.Recursive = srcSpecs.Recursive;

                CacheCloudTargetObject(tgtSpecs, specsClone, tgtConn, GetBlobList);
            }
            else if (!isUpload)
            {
                if (tgtSpecs.Sync)
                {
                    if (tgtSpecs.EnableSyncWithDelete)
                    {
                        if (LogLevel >= LogDetailLevel.Detailed)
                            FireInfo(
                                "Loading Target info for Downloading only modified or missing and Deleting unwanted local files");

                        var specsClone =
                            srcSpecs.Clone(FileSpecs.Combine(tgtSpecs.OriginalPath, srcSpecs.PatternText));
                        specsClone.Recursive = srcSpecs.Recursive;
                        CacheLocalTargetObject(tgtSpecs, specsClone);
                    }
                }
            }
        }

        /// <summary>
        /// Lists local files under the clone and stores them, keyed by full path, as the target's
        /// local lookup.
        /// </summary>
        private static void CacheLocalTargetObject(FileSpecs tgtSpecs, FileSpecs specsClone)
        {
            var list = FileHelper.GetFileInfoList(specsClone);
            Dictionary<string, FileInfo> dicLocalObj = CacheLocalFiles(list);
            tgtSpecs.SyncLookupLocalObj = dicLocalObj;
        }

        /// <summary>
        /// Keys ignore case, and a later duplicate replaces an earlier one. Every entry is cast to
        /// FileInfo, so a directory in the list throws InvalidCastException.
        /// </summary>
        private static Dictionary<string, FileInfo> CacheLocalFiles(List<FileSystemInfo> objList)
        {
            var ret = new Dictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);

            foreach (var blob in objList)
            {
                ret[blob.FullName] = (FileInfo) blob;
            }

            return ret;
        }

        private static void CacheCloudTargetObject(FileSpecs tgtSpecs, FileSpecs specsClone,
            ICloudStorageConnection tgtConn, GetBlobListDelegate GetBlobList)
        {
            var list = GetBlobList(tgtConn, specsClone);
            Dictionary<string, CloudObjectBase> dicCloudObj = CacheCloudObjects(list);
            tgtSpecs.SyncLookupCloudObj = dicCloudObj;
        }

        /// <summary>
        /// Keyed by Key (without bucket), ignoring case, with the last duplicate winning.
        /// </summary>
        private static Dictionary<string, CloudObjectBase> CacheCloudObjects(List<CloudObjectBase> objList)
        {
            var ret = new Dictionary<string, CloudObjectBase>(StringComparer.OrdinalIgnoreCase);

            foreach (var blob in objList)
            {
                ret[blob.Key] = blob;
            }

            return ret;
        }

        /// <summary>
        /// Returns true to skip. Sync equality is checked first. Then, with a confirm handler, an
        /// existing target file prompts; without one, any option other than Overwrite goes to
        /// HandleOverwriteAction for an existing file.
        /// </summary>
        protected bool HandleLocalOverwriteActionBase(object srcObj, object tgtObj, FileSpecs srcSpecs,
            FileSpecs tgtSpecs, GetSyncAttrDelegate funSrcGetBlobSyncAttr)
        {
            string tgtFile = tgtObj.ToString();

            OverwriteAction overwriteOption = tgtSpecs.OverwriteAction;

            // The local lookup cached on tgtSpecs lets GetLocalFileSyncAttr find target files
            // without touching the disk.
            if (ShouldSkipItemFromSync(srcObj, tgtObj, srcSpecs, tgtSpecs,
                funSrcGetBlobSyncAttr, GetLocalFileSyncAttr, ref overwriteOption))
                return true;


            // A confirm handler takes precedence, so OverwriteAction is not consulted at all when
            // prompting is set up.
            if (tgtSpecs.ConfirmHandler != null)
            {
                if (File.Exists(tgtFile))
                    if (!HandlePrompt(tgtSpecs, tgtFile, "", 0))
                        return true;
            }
            else
            {
                if (overwriteOption != OverwriteAction.Overwrite)
                {
                    if (File.Exists(tgtFile))
                        if (HandleOverwriteAction(tgtFile, overwriteOption, tgtSpecs))
                            return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A pattern source ensures the local folder exists (creating it or throwing), lists the
        /// source, caches target info and downloads in parallel. A single object is downloaded
        /// directly, with the handler doing its own overwrite check.
        /// </summary>
        protected void _DownloadCloudToLocal(ICloudStorageConnection srcConn, FileSpecs srcSpecs, FileSpecs tgtSpecs,
            ArchiveSetting archiveSettings, TransferActionDelegate downloadHandler, GetBlobListDelegate GetBlobList,
            HandleOverwriteDelegate handleOverwriteHandler)
        {
            // The "download" action lets an existing local directory given without a trailing
            // slash be treated as a folder.
            NormalizeSourceTargetSpecs(srcSpecs, tgtSpecs, true, "download");

            if (srcSpecs.CheckForPattern)
            {
                string tgtPath = tgtSpecs.FullPath();
                string root = AssertLocalFolderExists(tgtPath, tgtSpecs.CreateTargetFolder);

                var fileList =
                    GetBlobList(srcConn, srcSpecs);

                CacheTargetInfo(srcSpecs, tgtSpecs, srcConn, GetBlobList, false);

                // For sync with delete, the source listing is stored on srcSpecs so the delete
                // pass compares keys in memory instead of making one Exists call per local file.
                if (tgtSpecs.Sync)
                {
                    if (tgtSpecs.EnableSyncWithDelete)
                    {
                        if (fileList != null)
                        {
                            var dic =
                                new
                                    Dictionary<string, CloudObjectBase>(StringComparer
                                        .OrdinalIgnoreCase);
                            foreach (var obj in fileList)
                            {
                                dic[obj.Key] = obj;
                            }

                            srcSpecs.SyncLookupCloudObj = dic;
                        }
                    }
                }

                var maxThreads = GetMaxThreads(srcSpecs);

                if (ShowMessageStartMultiTransfer(srcSpecs, tgtSpecs, fileList, maxThreads))
                {
                    DownloadMultiThreaded(fileList, srcConn, srcSpecs, tgtSpecs, maxThreads,
                        archiveSettings,
                        downloadHandler, handleOverwriteHandler);
                }
            }
            else
            {
                var objKey = srcSpecs.FullPathWithoutRoot();

                string tgtPath = tgtSpecs.FolderPath;
                string root = AssertLocalFolderExists(tgtPath, tgtSpecs.CreateTargetFolder);

                var tgtKey = tgtSpecs.FullPath();
                // Downloading into a folder keeps the source file name under it.
                if (tgtSpecs.IsFolder)
                    tgtKey = Path.Combine(tgtSpecs.FullPath(), srcSpecs.FileName);

                bool transfered = downloadHandler(srcConn,
                    srcSpecs, tgtSpecs,
                    objKey, tgtKey, archiveSettings,
                    true, null, true);
            }
        }

        /// <summary>
        /// Returns the folder unchanged. A missing folder is created when allowed; otherwise an
        /// exception names the CreateTargetFolder setting.
        /// </summary>
        protected string AssertLocalFolderExists(string tgtFolder, bool createTargetFolder)
        {
            if (!Directory.Exists(tgtFolder))
            {
                if (createTargetFolder)
                {
                    OnNotifyStorageAction(new ActionEventArg("Creating target folder " + tgtFolder + ".",
                        MessageType.Information));
                    Directory.CreateDirectory(tgtFolder);
                }
                else
                    throw new Exception(string.Format("Folder {0} does not exists. Set CreateTargetFolder=True", tgtFolder));
            }

            return tgtFolder;
        }

        /// <summary>
        /// Copies the source modification time onto the local file, but only when
        /// KeepLastModifiedDateSameAsSource or SetLastModifiedDateAfterXfer is set.
        /// </summary>
        protected void SetTargetPropertiesLocal(
            FileSpecs srcSpecs,
            FileSpecs tgtSpecs,
            string tgtPath,
            object cloudFileInfo,
            Func<ICloudStorageConnection, FileSpecs, CloudObjectBase> funGetBlobInfo = null)
        {
            if (tgtSpecs.KeepLastModifiedDateSameAsSource || SetLastModifiedDateAfterXfer)
            {
                DateTime dtSetTime; // UTC

                var blob = cloudFileInfo as CloudObjectBase;

                // The time comes from the passed object when it has one, else from a fresh lookup
                // through funGetBlobInfo on _cloudConn1. With neither source, or a lookup without
                // a date, it throws.
                if (blob != null && blob.LastModifiedDateUtc != null)
                {
                    dtSetTime = blob.LastModifiedDateUtc.Value.UtcDateTime;
                }
                else if (srcSpecs != null && funGetBlobInfo != null)
                {
                    CloudObjectBase blobInfo = funGetBlobInfo(_cloudConn1, srcSpecs);
                    if (blobInfo.LastModifiedDateUtc != null)
                        dtSetTime = blobInfo.LastModifiedDateUtc.Value.UtcDateTime;
                    else
                        throw new Exception("blob.LastModifiedDateUtc was null for " + blobInfo.KeyWithBucket);
                }
                else
                {
                    throw new Exception(
                        "tgtSpecs.KeepLastModifiedDateSameAsSource or SetLastModifiedDateAfterXfer Impossible either convert cloudFileInfo to diff type, fill property with renamed props or pass proper srcSpecs,GetBlobFunc");
                }

                File.SetLastWriteTimeUtc(tgtPath, dtSetTime);
            }
        }


        /// <summary>
        /// Adjusts both specs before a transfer, changing the caller's objects.
        /// </summary>
        protected void NormalizeSourceTargetSpecs(FileSpecs srcSpecs,
            FileSpecs tgtSpecs,
            bool appendWildcardForSrcFolder = true, string action = "")
        {
            if (!string.IsNullOrEmpty(action) && tgtSpecs != null)
            {
                action = action.ToLowerInvariant();

                // Downloading one object to an existing directory path that lacks a trailing slash
                // marks the target as a folder, so the object is saved inside it.
                if (action.Contains("download"))
                {
                    if (!srcSpecs.CheckForPattern && !tgtSpecs.IsFolder)
                    {
                        if (Directory.Exists(tgtSpecs.OriginalPath))
                            tgtSpecs.EnsureEndsWithSlash(); //Important to avoid "Destination path '' is not on the local volume" // Its a directory specified as file
                    }
                    
                }
            }

            // An empty source path means the root. A folder source such as "\abc\" becomes
            // "\abc\*".
            if (appendWildcardForSrcFolder && srcSpecs != null)
            {
                if (string.IsNullOrWhiteSpace(srcSpecs.OriginalPath)) //If not specified consider current path (root)
                    srcSpecs.SetPath("/");

                srcSpecs.IfFolderSetWildcard(); //If wildcard not given \abc\ then make it \abc\* automatically
            }

            // Runs after the wildcard step, so a folder source that just gained a pattern forces
            // its target to be a folder too.
            if (srcSpecs != null && tgtSpecs != null && srcSpecs.CheckForPattern && !tgtSpecs.IsFolder)
                //Even if target not existing we should use *.* pattern so all files are downloaded in this case NOT target file path not existing
                tgtSpecs.EnsureEndsWithSlash(); //Cause: important to avoid "Destination path '' is not on the local volume" // Its a directory specified as file
        }

        protected void SetLimitsBase(Limit limit)
        {
            Limit = limit;
        }

        /// <summary>
        /// Null means no limits; every check returns at once.
        /// </summary>
        protected Limit Limit;

        /// <summary>
        /// The count is checked against the limit unless development storage is in use.
        /// </summary>
        protected void CheckMaxTransferLimit(long count)
        {
            if (Limit == null)
                return;
            if (IsSmartSyncReady)
                return;
            Limit.CheckMaxFileCountLimit(count);
        }

        protected void CheckMaxSizeLimit(long bytes)
        {
            if (Limit == null)
                return;
            if (IsSmartSyncReady)
                return;
            Limit.CheckMaxSizeLimit(bytes);
        }


        /// <summary>
        /// Lists containers and keeps those whose name matches the pattern, or equals OriginalPath
        /// exactly when there is no pattern. Null specs keep all. An empty provider listing throws
        /// unless safe is set, with the path in the message only when specs exist and
        /// ContinueOnError is off.
        /// </summary>
        protected List<CloudObjectBase> GetContainerListBase(ICloudStorageConnection conn, FileSpecs specs,
            Func<ICloudStorageConnection, FileSpecs, IEnumerable<object>> funGetContainerList,
            Func<object, FileSpecs, CloudObjectBase> funCreateContainerInfo,
            Func<object, string> funGetName, bool safe)
        {
            var arr = funGetContainerList(conn, specs);

            var ret = new List<CloudObjectBase>();
            int cnt = 0;
            foreach (var obj in arr)
            {
                // The count includes containers the filter later drops, so the "does not exist"
                // error fires only when the provider returned none at all.
                cnt++;

                var name = funGetName(obj);

                if (specs != null && specs.CheckForPattern)
                    if (!specs.Pattern.IsMatch(name)) //Filter By wildcard
                        continue;

                // Without a pattern the name must equal OriginalPath exactly, case included.
                if (specs != null)
                    if (!specs.CheckForPattern)
                        if (name != specs.OriginalPath)
                            continue;

                var di = funCreateContainerInfo(obj, specs);
                ret.Add(di);
            }

            if (cnt == 0 && !safe)
            {
                if (specs != null && !specs.ContinueOnError)
                {
                    string msg = specs.OriginalPath;
                    throw new Exception("Container does not exists: " + msg);
                }
                throw new Exception("Container does not exists");
            }

            return ret;
        }


        /// <summary>
        /// Returns the first container found. Under ContinueOnError, an error gives null instead of
        /// throwing.
        /// </summary>
        protected CloudObjectBase GetContainerInfoBase(ICloudStorageConnection conn1, FileSpecs specsIn,
            Func<ICloudStorageConnection, FileSpecs, IEnumerable<CloudObjectBase>> funGetContainerInfoList)
        {
            return (CloudObjectBase) ExecuteAction<CloudObjectBase>(specs =>
                    funGetContainerInfoList(conn1, specs).FirstOrDefault()
                , specsIn);
        }

        /// <summary>
        /// Checks the count limit against the whole list up front, then runs the handler on each
        /// item in parallel. Each item is prompted through HandlePrompt, and a declined item is
        /// skipped. Cancellation uses the helper's CancelToken.
        /// </summary>
        protected void PerformMultiThreadedAction(FileSpecs specs, List<CloudObjectBase> arr, string opLabel,
            Dictionary<string, object> props, AsyncProcessItemHandler handler, bool showPrompt = false)
        {
            IEnumerable<CloudObjectBase> arrObj = arr;
            CheckMaxTransferLimit(arrObj.Count());

            // Returns true, meaning skip, when the prompt answers No.
            HandleOverwriteDelegate overwriteHandler = (object objName, string filepath, FileSpecs srSpecs,
                FileSpecs tgSpecs) => !HandlePrompt(objName, specs, opLabel);

            FileHelper.PerformMultiThreadedAction(
                arr.ToArray(),
                GetMaxThreads(specs),
                handler,
                props,
                CancelToken,
                opLabel,
                this, // So if cancelled, logger message "Cancelling" is based on which cloud plugin the action is being performed
                overwriteHandler
            );
        }

        /// <summary>
        /// The item must be a CloudObjectBase or the cast throws. A missing date falls back to the
        /// current UTC time.
        /// </summary>
        protected static DateTime BlobLastDate(object blob)
        {
            CloudObjectBase blobObj = (CloudObjectBase) blob;
            if (blobObj.LastModifiedDateUtc != null)
                return blobObj.LastModifiedDateUtc.Value.UtcDateTime;
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Resolves a local file from a FileInfo, from the local lookup by its string key, or as a
        /// path that must exist. It returns false when none works, so sync treats the item as
        /// absent.
        /// </summary>
        protected bool GetLocalFileSyncAttr(FileSpecs specs, object localFile, ref long size,
            ref DateTime? lastWriteDtUtc, ref string md5, bool getMd5)
        {
            var blobInfo = localFile as FileInfo;

            blobInfo = FindLocalFileInLookup(specs, localFile, blobInfo);

            if (blobInfo != null)
                return LocalFileSyncAttr(out size, out lastWriteDtUtc, out md5, getMd5, blobInfo);

            var localPath = localFile as string;
            if (localPath != null)
            {
                var fi = new FileInfo(localPath);
                if (fi.Exists)
                    return LocalFileSyncAttr(out size, out lastWriteDtUtc, out md5, getMd5, fi);
            }

            return false;
        }

        /// <summary>
        /// The lookup is consulted only when the object is not already a FileInfo. The key is the
        /// object's ToString, matched without regard to case.
        /// </summary>
        private FileInfo FindLocalFileInLookup(FileSpecs specs, object localFile, FileInfo blobInfo)
        {
            if (specs.SyncLookupLocalObj != null)
            {
                //Highly Optimized for loading blob in dictionary
                if (blobInfo == null)
                {
                    var key = localFile.ToString();

                    if (specs.SyncLookupLocalObj.ContainsKey(key))
                        blobInfo = specs.SyncLookupLocalObj[key];
                }
            }

            return blobInfo;
        }

        /// <summary>
        /// The MD5 hash is computed only on request; the sync comparison here never requests it.
        /// </summary>
        protected static bool LocalFileSyncAttr(out long size, out DateTime? lastWriteDateUtc, out string md5,
            bool getMd5, FileInfo info)
        {
            lastWriteDateUtc = info.LastWriteTimeUtc;
            size = info.Length;
            if (getMd5)
                md5 = FileHelper.HashFile(info.FullName);
            else md5 = "";
            return true;
        }

        /// <summary>
        /// Null gives false. A missing date leaves the ref value as it was.
        /// </summary>
        protected bool GetCloudObjectSyncAttr(CloudObjectBase info, ref long blobSize,
            ref DateTime? blobLastDateUtc)
        {
            if (info != null)
            {
                blobSize = info.Size;

                if (info.LastModifiedDateUtc != null)
                    blobLastDateUtc = info.LastModifiedDateUtc.Value.UtcDateTime;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only with Sync on, when both sides were found, both have timestamps, the
        /// target is at most 2 seconds older and sizes are equal. Source 10:00:00 with target
        /// 09:59:59 skips, but 09:59:57 does not. A target newer by hours also skips.
        /// overwriteOption is not changed.
        /// </summary>
        protected bool ShouldSkipItemFromSync(object srcObj, object tgtObj, FileSpecs srcSpecs, FileSpecs tgtSpecs,
            GetSyncAttrDelegate funGetSyncAttrSrc, GetSyncAttrDelegate funGetSyncAttrTgt,
            ref OverwriteAction overwriteOption)
        {
            if (srcObj != null && srcSpecs != null && tgtSpecs.Sync)
            {
                long srcSize = 0, tgtSize = 0;
                DateTime? srcLastModified = null, tgtLastModified = null;
                string srcMd5 = String.Empty, tgtMd5 = String.Empty;

                // MD5 is never requested, so equal content is decided by size and time only.
                var hasSrcInformation =
                    funGetSyncAttrSrc(srcSpecs, srcObj, ref srcSize, ref srcLastModified, ref srcMd5, false);

                // For a string target with a cached cloud listing, the key loses leading slashes
                // and backslashes, then regains one slash for FTP: "/dir/a.csv" becomes
                // "dir/a.csv", or "/dir/a.csv" again for FTP.
                bool hasTgtInformation;
                //Use lookup object only when target is a string key, otherwise use direct check
                if (tgtSpecs.SyncLookupCloudObj != null && tgtObj != null && tgtObj is string)
                {
                    string key = tgtObj as string;
                    if(key != null)
                    {
                        key = key.TrimStart(new[] { '/', '\\' });

                        if (CloudTypeInternal == CloudType.Ftp)
                            key = "/" + key;
                    }

                    CloudObjectBase info = null;

                    if(tgtSpecs.SyncLookupCloudObj.ContainsKey(key))
                        info = tgtSpecs.SyncLookupCloudObj[key];

                    if(info == null)
                        if(tgtSpecs.SyncLookupCloudObj.Comparer == StringComparer.OrdinalIgnoreCase)
                            foreach (var firstKey in tgtSpecs.SyncLookupCloudObj.Keys)
                            {
                                if(string.Equals(firstKey, key, StringComparison.OrdinalIgnoreCase))
                                {
                                    info = tgtSpecs.SyncLookupCloudObj[firstKey];
                                    break;
                                }
                            }

                    hasTgtInformation = info != null ? GetCloudObjectSyncAttr(info, ref tgtSize, ref tgtLastModified) : false;
                }
                else
                {
                    hasTgtInformation = funGetSyncAttrTgt(tgtSpecs, tgtObj, ref tgtSize, ref tgtLastModified, ref tgtMd5, false);
                }

                // A missing timestamp on either side leaves this false, so the item is always
                // transferred.
                bool isTimestampOk = false;

                if (hasSrcInformation && hasTgtInformation)
                {
                    if (srcLastModified != null && tgtLastModified != null)
                    {
                        TimeSpan timeSpan = ((DateTime) tgtLastModified) - ((DateTime) srcLastModified);
                        isTimestampOk = timeSpan.TotalSeconds >= -2;
                    }
                }

                // Before skipping, a debug-level log gives the reason and both timestamps; at
                // Detailed level a shorter message is logged.
                if (hasSrcInformation && hasTgtInformation &&
                    isTimestampOk &&
                    srcSize == tgtSize)
                {
                    if (LogLevel >= LogDetailLevel.Debug)
                    {
                        string srcDtStr = srcLastModified != null ? srcLastModified.Value.ToString(PROP_METADATA_DATE_FORMAT) : "";
                        string tgtDtStr = tgtLastModified != null ? tgtLastModified.Value.ToString(PROP_METADATA_DATE_FORMAT) : "";

                        var sizeMatch = srcSize == tgtSize;
                        string reason = !hasSrcInformation ? "Src_Missing " :
                            !hasTgtInformation ? "Tgt_Missing " :
                            !isTimestampOk ? "Timestamp_out_sync " + tgtDtStr + "!=" + srcDtStr + " bytes " :
                            !sizeMatch ? "Size_Diff " + tgtSize + "!=" + srcSize + " bytes " :
                            "Items are same";

                        FireInfo(string.Format(
                            "Skipped item {0} due to sync ({1}). dtSrc={2} dtTgt={3} Src={4},Tgt={5} bytes --> Items are same, skipping items.",
                            srcObj, reason, srcDtStr, tgtDtStr, srcSize, tgtSize));
                    }
                    else if (LogLevel >= LogDetailLevel.Detailed)
                        FireInfo(String.Format("Skipped item {0}. Same item in destination.", srcObj.ToString()));

                    //Skip this file
                    return true;
                }

                {
                    // At debug level the first failed condition is logged, in order: missing
                    // source, missing target, timestamp, size.
                    if (LogLevel >= LogDetailLevel.Debug)
                    {
                        var sizeMathc = srcSize == tgtSize;
                        string reasonForSkipping = !hasSrcInformation ? "Src_Missing " :
                            !hasTgtInformation ? "Tgt_Missing " :
                            !isTimestampOk ? "Timestamp_out_sync " :
                            !sizeMathc ? "Size_Diff " + tgtSize + "!=" + srcSize + " bytes " :
                            "Unk Sync issue. ";

                        string srcDtStr = srcLastModified != null ? srcLastModified.Value.ToString(PROP_METADATA_DATE_FORMAT) : "";
                        string tgtDtStr = tgtLastModified != null ? tgtLastModified.Value.ToString(PROP_METADATA_DATE_FORMAT) : "";

                        FireInfo(string.Format(
                            "Did not Skip item {0} due to {1}. dtSrc={2} dtTgt={3} Src={4},Tgt={5} bytes.",
                            srcObj, reasonForSkipping, srcDtStr, tgtDtStr,
                            srcSize, tgtSize));
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only for the target side, and only when no info was found yet. The key comes from
        /// funGetKey when blob is non-null, or else from blobObj.ToString(), and must match a
        /// cached key under the dictionary's comparer.
        /// </summary>
        protected static CloudObjectBase LookupCloudInfoFromCache(FileSpecs specs, object blobObj, bool isSrc,
            CloudObjectBase info, object blob, Func<string> funGetKey)
        {
            if (!isSrc && specs.SyncLookupCloudObj != null && info == null)
            {
                var key = "";
                if (blob != null)
                {
                    key = funGetKey();
                }
                else
                {
                    key = blobObj.ToString();
                }

                if (specs.SyncLookupCloudObj.ContainsKey(key))
                {
                    info = specs.SyncLookupCloudObj[key];
                }
            }

            return info;
        }


        /// <summary>
        /// Throws for names shorter than 3 or longer than 63 characters, names containing '_' and
        /// names ending in '-'. For example "ab" and "my_bucket" both fail.
        /// </summary>
        protected void ThrowIfBucketNameIsNotValid(string bucketName)
        {
            string bnMsgLink = "https://blogs.aws.amazon.com/security/post/Tx1WHSNC8BJ9X9J";

            if (bucketName.Length < 3 || bucketName.Length > 63)
                throw new Exception(string.Format(
                    "Bucket name '{0}' have more than 3 or less than 63 chars length. Please refer \r\n`{1}`", bucketName,
                    bnMsgLink));
            if (bucketName.Contains("_"))
                throw new Exception(string.Format(
                    "Bucket name '{0}' have underscore char \"_\". Please refer \r\n`{1}`", bucketName, bnMsgLink));
            if (bucketName.EndsWith("-"))
                throw new Exception(string.Format(
                    "Bucket name '{0}' ending with \"-\" is not valid. Please refer \r\n`{1}`", bucketName, bnMsgLink));
        }

        /// <summary>
        /// The non-null result lets a caller tell completion apart from the null that
        /// ExecuteAction&lt;T&gt; returns after ContinueOnError has swallowed an exception.
        /// </summary>
        protected object DoAction(Action action)
        {
            action();
            return new object();
        }

        /// <summary>
        /// An item is excluded when any exclude flag matches it, or when it fails the include
        /// flags.
        /// </summary>
        protected static bool ShouldExcludeItem(FileSpecs specs, CloudObjectBase blobInfo)
        {
            if (specs.ExcludeFlagsMatch(blobInfo))
                return true;
            if (!specs.IncludeFlagsMatch(blobInfo))
                return true;

            return false;
        }
    }
}
