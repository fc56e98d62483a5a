/*
 * Builds FileSpecs objects that describe the local and cloud-storage sides of a transfer, then
 * runs storage actions (download, upload, copy or move, rename, delete, create, list, property
 * lookup) by acquiring connections and passing those specs to an ICloudStorageHelper. Both spec
 * builders resolve placeholders, apply the inherited filter, sort and paging settings through
 * advOptHandler, and finish with advOptHandlerTransfer, which can force Recursive on when sync and
 * folder retention are both on. Derived tasks can change spec creation through the
 * CloudFileSpecsGetter and LocalFileSpecsGetter delegates, and the partial-file flags. The list,
 * latest-or-oldest and property actions write their result into the SSIS variable named by
 * ResultVariable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Xml.Schema;
using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Design;
using ComponentMetaData = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100;
using FileProperty = TelriTor.Common.FileProperty;
using IDTSComponentMetaData = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using Thread = System.Threading.Thread;


namespace TelriTor.PowerPack.Task
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

    public class TransferTaskBase : SourceWithFilterBase, ISupportContinueOnError
    {
        /// <summary>
        /// Backing field for OverWriteOption; most Perform methods pass it as the overwriteOpt
        /// argument when building specs.
        /// </summary>
        OverwriteAction _overWriteOption;
        /// <summary>
        /// Optional factory for cloud specs, called with (isFolderSpec, path, "", delimiter); when
        /// it is set, GetStorageFileSpec leaves OverwriteAction to whatever the factory produced.
        /// </summary>
        protected Func<bool, string, string, string, FileSpecs> CloudFileSpecsGetter;
        /// <summary>
        /// Optional factory for local specs, called with (isFolderSpec, path, ""); when it is null,
        /// a plain FileSpecs is constructed instead.
        /// </summary>
        protected Func<bool, string, string, FileSpecs> LocalFileSpecsGetter;
        private bool _autoSetContentType;
        private string _userDefinedContentTypes;
        private string _defaultContentType;
        private string _metadataKeyValue;
        private string _tagsKeyValue;


        /// <summary>
        /// Parsed forms of _metadataKeyValue and _tagsKeyValue, rebuilt only by those properties'
        /// setters; null whenever the string form is null or empty.
        /// </summary>
        private List<StringKeyValue> _metadataKeyValueList;
        private List<StringKeyValue> _tagsKeyValueList;
        private bool _enableMetadataUpdate;
        private bool _enableTagsUpdate;
        private int _maxConcurrentTransfers;
        private bool _continueOnError;
        /// <summary>
        /// Defaults to true, so a missing source is an error unless this is turned off;
        /// SafeOperation exposes the inverse.
        /// </summary>
        private bool _throwErrorIfSourceNotFound = true;

        /// <summary>
        /// Copied onto every spec built here by advOptHandlerTransfer, for both local and cloud
        /// sides.
        /// </summary>
        protected bool _usePartialExtWhileTransfer;
        protected bool _keepPartialFile;

        public TransferTaskBase(string task, string className)
            : base(task, className)
        {
        }


        /// <summary>
        /// Builds the local-side spec: resolve or defer placeholders, normalise a folder path with
        /// a trailing slash, create the spec, then layer overwrite, folder creation, error, filter
        /// and transfer settings on top.
        /// </summary>
        protected FileSpecs GetLocalFileSpec(bool isTarget, bool isFolderSpec, String path, bool recursive, OverwriteAction overwriteOpt = OverwriteAction.Overwrite, bool sync = false, bool retainFolderStructure = false)
        {
            // Deferral applies only to target paths and only when a derived class overrides
            // ShouldDelayReplacePlaceholder; the base version returns false, so placeholders are
            // normally resolved at once.
            bool delayReplacePlaceholder = isTarget && ShouldDelayReplacePlaceholder(path);

            if (!delayReplacePlaceholder)
                path = ReplacePlaceHolders(path);

            // Any exception from the trailing-slash helper is swallowed and the path is used
            // exactly as it was after placeholder resolution.
            try
            {
                path = FileHelper.AddSlashAtEndIfFolder(path);
            }
            catch (Exception)
            {

            }

            FileSpecs specs;

            if (LocalFileSpecsGetter != null)
            {
                specs = LocalFileSpecsGetter(isFolderSpec, path, "");
            }
            else
            {
                specs = new FileSpecs(isFolderSpec, path, "");
            }

            if (delayReplacePlaceholder)
            {
                // With deferral, the spec keeps the raw path plus a callback that resolves
                // placeholders later through the same ReplacePlaceHolders logic.
                specs.ReplacePlaceholdersFunc = ReplacePlaceholders;
            }

            specs.Recursive = recursive;

            // FtpFileSpecs objects returned by LocalFileSpecsGetter keep their own
            // OverwriteAction; every other spec takes overwriteOpt.
            if (!(specs is TelriTor.IO.Ftp.FtpFileSpecs))
            {
                specs.OverwriteAction = overwriteOpt;
            }

            specs.CreateTargetFolder = CreateMissingTargetFolder;
            specs.ContinueOnError = ContinueOnError;

            // Filter settings are applied before advOptHandlerTransfer, so the sync rules there
            // get the final say over Recursive.
            advOptHandler(specs);


            specs.Logger = this;





            advOptHandlerTransfer(sync, retainFolderStructure, specs, _usePartialExtWhileTransfer, _keepPartialFile);

            return specs;
        }

        /// <summary>
        /// Copies the inherited include/exclude regex, sort, paging and where-clause settings onto
        /// a spec; WhereClause is placeholder-resolved on every call.
        /// </summary>
        private void advOptHandler(FileSpecs specs)
        {
            specs.ExcludeRegXPattern = ExcludeRegXPattern;
            specs.IncludeRegXPattern = IncludeRegXPattern;
            specs.TreatRegXForFullPath = TreatRegXForFullPath;
            specs.EnableSort = EnableSort;
            specs.SortBy = SortBy;
            specs.SortDirection = SortDirection;
            specs.MaxItems = MaxItems;
            specs.SkipItems = SkipItems;
            specs.WhereClause = ReplacePlaceHolders(WhereClause);
        }

        protected bool HasPattern(String path)
        {

            if (String.IsNullOrEmpty(path))
                return false;

            if (path.IndexOfAny("?*".ToCharArray()) >= 0)
                return true;

            return false;
        }

        //This function also deal with path trim. SO when using this function with multiple parameter you must passs false for all but last one
        protected FileSpecs GetStorageFileSpec(bool istarget, bool isFolderSpec, String path, string delimiter, bool recursive, OverwriteAction overwriteOpt = OverwriteAction.Overwrite,
            bool treatSourceAsUrl = false, bool sync = false, bool retainFolderStructure = false, bool advOp = true, bool trimRoot = true)
        {
            // Unlike the local builder, placeholders here are always resolved immediately,
            // whatever istarget is.
            path = ReplacePlaceHolders(path);
            FileSpecs specs;

            //Ignore URL in case of source is URL ie. https://api.google.com/a/b/file?timestamp=12345
            //Parts such as Host (==>api.google.com) will be passed in connection string

            string filePath = "";
            char[] delimiters = "/\\".ToCharArray();

            // With trimRoot, leading '/' and '\' are always stripped ("/data/a.txt" becomes
            // "data/a.txt"). Without it, only a lone "/" or "\" is kept as the root; any other
            // path is still stripped, so "//x" becomes "x".
            if (trimRoot)
                path = path.TrimStart(delimiters);
            else if (path == "/")
            {
                //When user explicitly asking for root '/' then return root
                //Otherwise they may want to trim "/"
            }
            else if (path == @"\")
            {
                //When user explicitly asking for root '\' then return root
                //Otherwise they may want to trim "\"
            }
            else
            {
                path = path.TrimStart(delimiters);
            }

            if (treatSourceAsUrl == false)
            {
                if (path.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) || path.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
                {
                    filePath = path.Substring(path.IndexOfAny(delimiters, 8));
                    filePath = filePath.TrimStart(delimiters);
                    string hostName = path.Substring(0, path.IndexOfAny(delimiters, 8));
                }
                else
                {
                    filePath = path;
                }
            }
            else
            {
                // In URL mode the path is used whole, scheme, host and query included, which
                // CopyExtBlob relies on when it later builds a Uri from the spec.
                filePath = path;
            }

            if (CloudFileSpecsGetter != null)
            {
                // The factory path gets no OverwriteAction assignment here; only the default
                // construction below applies overwriteOpt.
                specs = CloudFileSpecsGetter(isFolderSpec, filePath, "", delimiter);
            }
            else
            {
                specs = new FileSpecs(isFolderSpec, filePath, "", delimiter);
                specs.OverwriteAction = overwriteOpt;
            }

            specs.Recursive = recursive;
            specs.CreateTargetFolder = CreateMissingTargetFolder;
            specs.ContinueOnError = ContinueOnError;

            // When advOp is false, none of the inherited filter, sort or paging settings reach the
            // spec.
            if (advOp)
                advOptHandler(specs);

            specs.Logger = this;

            advOptHandlerTransfer(sync, retainFolderStructure, specs, _usePartialExtWhileTransfer, _keepPartialFile);

            return specs;
        }

        /// <summary>
        /// Applies the partial-file and sync flags. Sync always keeps the source's last-modified
        /// date, and sync with retainFolderStructure forces Recursive to true, overriding the
        /// recursive argument the builder already set.
        /// </summary>
        private static void advOptHandlerTransfer(bool sync, bool retainFolderStructure, FileSpecs specs, bool usePartialExtWhileTransfer, bool keepPartialFile)
        {
            specs.UsePartialExtWhileTransfer = usePartialExtWhileTransfer;
            specs.KeepPartialFile = keepPartialFile;
            specs.Sync = sync;
            specs.RetainFolderStructure = retainFolderStructure;

            if (sync)
            {
                specs.KeepLastModifiedDateSameAsSource = true;
                if (retainFolderStructure)
                    specs.Recursive = true;
            }
        }

        /// <summary>
        /// Event handler for helper notifications that maps Error to FireError and Warning to
        /// FireWarning; every other message type is logged as information.
        /// </summary>
        protected void OnNotifyStorageAction(object sender, ActionEventArg e)
        {
            if (e.MessageType == MessageType.Error)
            {
                FireError(e.Message);
                return;
            }

            if (e.MessageType == MessageType.Warning)
            {
                FireWarning(e.Message);
                return;
            }

            FireInformation(e.Message);
        }


        #region Properties

        public virtual OverwriteAction OverWriteOption
        {
            get { return _overWriteOption; }
            set { _overWriteOption = value; }
        }

        public virtual bool AutoSetContentType
        {
            get { return _autoSetContentType; }
            set { _autoSetContentType = value; }
        }

        public virtual string UserDefinedContentTypes
        {
            get { return _userDefinedContentTypes; }
            set { _userDefinedContentTypes = value; }
        }

        public virtual string DefaultContentType
        {
            get { return _defaultContentType; }
            set { _defaultContentType = value; }
        }

        /// <summary>
        /// The setter stores the serialized text and re-parses it into MetadataKeyValueList, so the
        /// string and list stay in step; the list has no setter of its own.
        /// </summary>
        public virtual string MetadataKeyValue
        {
            get { return _metadataKeyValue; }
            set
            {
                _metadataKeyValue = value;

                if (String.IsNullOrEmpty(value))
                    _metadataKeyValueList = null;
                else
                    _metadataKeyValueList = SsisHelper.DeserializeListObject<StringKeyValue>(value);
            }
        }

        /// <summary>
        /// Same pairing as MetadataKeyValue, feeding TagsKeyValueList.
        /// </summary>
        public virtual string TagsKeyValue
        {
            get { return _tagsKeyValue; }
            set
            {
                _tagsKeyValue = value;

                if (String.IsNullOrEmpty(value))
                    _tagsKeyValueList = null;
                else
                    _tagsKeyValueList = SsisHelper.DeserializeListObject<StringKeyValue>(value);
            }
        }

        public virtual List<StringKeyValue> MetadataKeyValueList
        {
            get { return _metadataKeyValueList; }
        }

        public virtual List<StringKeyValue> TagsKeyValueList
        {
            get { return _tagsKeyValueList; }
        }

        public virtual bool EnableMetadataUpdate
        {
            get { return _enableMetadataUpdate; }
            set { _enableMetadataUpdate = value; }
        }

        public virtual bool EnableTagsUpdate
        {
            get { return _enableTagsUpdate; }
            set { _enableTagsUpdate = value; }
        }


        /// <summary>
        /// SetDefaults sets this to 6.
        /// </summary>
        public virtual int MaxConcurrentTransfers
        {
            get { return _maxConcurrentTransfers; }
            set { _maxConcurrentTransfers = value; }
        }
        [TaskProperty()]
        [Category("Settings")]
        [Description("This option prevents task failure on error such as transfer of file(s) failed for some reason, delete operation failed for few files.")]
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set { _continueOnError = value; }
        }
        [Category("Source")]
        [TaskProperty]
        [Description("Throw error if source file/folder is missing")]
        public bool ThrowErrorIfSourceNotFound
        {
            get { return _throwErrorIfSourceNotFound; }
            set { _throwErrorIfSourceNotFound = value; }
        }
        /// <summary>
        /// True when ThrowErrorIfSourceNotFound is off; passed to the property lookup so a missing
        /// source does not fail it.
        /// </summary>
        protected bool SafeOperation
        {
            get
            {
                return !ThrowErrorIfSourceNotFound;
            }
        }
        bool _deleteSourceWhenDone;
        [TaskProperty()]
        [Category("Source")]
        [Description("Delete source file after file is transferred successfully")]
        public bool DeleteSourceWhenDone
        {
            get { return _deleteSourceWhenDone; }
            set { _deleteSourceWhenDone = value; }
        }

        string _sourceStorageConnection;
        [Category("Source")]
        [Description("Connection for Storage account")]
        [TaskProperty()]
        public string SourceStorageConnection
        {
            // The stored form is whatever GetConnectionID returns for the given value, and reads
            // convert it back through GetConnectionName, so the stored and shown values can
            // differ. The other connection properties follow the same pattern.
            get
            {
                return GetConnectionName(Connections, _sourceStorageConnection);
            }
            set
            {
                _sourceStorageConnection = GetConnectionID(Connections, value);
            }
        }

        ValueAccessMode _sourceAccessMode;
        string _sourcePath;
        [Category("Source")]
        [Description("")]

        [TaskProperty]
        public ValueAccessMode SourcePathAccessMode
        {
            get { return _sourceAccessMode; }
            set { _sourceAccessMode = value; }
        }
        [Category("Source")]
        [Description("Specifies storage source")]
        [TaskProperty]
        public string SourcePathValue
        {
            get { return _sourcePath; }
            set { _sourcePath = value; }
        }
        string _sourceConnection;
        [Category("Source")]
        [Description("Specifies storage source")]
        [TaskProperty]
        public string SourcePathConnection
        {
            get
            {
                return GetConnectionName(Connections, _sourceConnection);
            }
            set
            {
                _sourceConnection = GetConnectionID(Connections, value);
            }
        }

        string _sourceVar;
        [Category("Source")]
        [Description("Specifies storage source")]
        [TaskProperty]
        public string SourcePathVariable
        {
            get { return _sourceVar; }
            set { _sourceVar = value; }
        }

        bool _recursive;


        [Category("Source")]
        [Description("Specifies how to handle scanning of items")]
        [TaskProperty()]
        public bool Recursive
        {
            get { return _recursive; }
            set { _recursive = value; }
        }
        string _resultVar;
        [Category("Settings")]
        [TaskProperty()]
        [Description("")]
        public string ResultVariable
        {
            get { return _resultVar; }
            set { _resultVar = value; }
        }



        string _targetStorageConnection;
        [Category("Target")]
        [Description("Connection for Storage account")]
        [TaskProperty()]
        public string TargetStorageConnection
        {
            get
            {
                return GetConnectionName(Connections, _targetStorageConnection);
            }
            set
            {
                _targetStorageConnection = GetConnectionID(Connections, value);
            }
        }


        ValueAccessMode _targetAccessMode;
        [Category("Target")]
        [TaskProperty()]
        [Description("")]
        public ValueAccessMode TargetPathAccessMode
        {
            get { return _targetAccessMode; }
            set { _targetAccessMode = value; }
        }

        string _targetStoragePath;
        [Category("Target")]
        [Description("Specifies storage target")]
        [TaskProperty()]
        public string TargetPathValue
        {
            get { return _targetStoragePath; }
            set { _targetStoragePath = value; }
        }

        string _targetConnection;
        [Category("Target")]
        [Description("Specifies storage target")]
        [TaskProperty()]
        public string TargetPathConnection
        {
            get
            {
                return GetConnectionName(Connections, _targetConnection);
            }
            set
            {
                _targetConnection = GetConnectionID(Connections, value);
            }
        }

        string _targetVar;
        [Category("Target")]
        [Description("Specifies storage target")]
        [TaskProperty()]
        public string TargetPathVariable
        {
            get { return _targetVar; }
            set { _targetVar = value; }
        }

        bool _createMissingTargetFolder;
        [Category("Settings")]
        [Description("Specify this option if you want to create target folder automatically if its missing")]
        [TaskProperty()]
        public bool CreateMissingTargetFolder
        {
            get { return _createMissingTargetFolder; }
            set { _createMissingTargetFolder = value; }
        }
        #endregion

        /// <summary>
        /// Checks only the result variable, and only when hasResultMode is true. A blank name and a
        /// name the dispenser lacks each fire their own error, and they cannot both fire, because
        /// the second check needs a non-empty name. Errors are fired before Failure is returned.
        /// </summary>
        protected DTSExecResult ValidateBase(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, bool hasResultMode)
        {
            bool cancel = false;

            if (hasResultMode)
            {
                if (String.IsNullOrEmpty(ResultVariable))
                {
                    FireError("'Result Variable' is blank. Specify valid SSIS Variable");
                    cancel = true;
                }
            }

            if (hasResultMode)
            {
                if (!String.IsNullOrEmpty(ResultVariable))
                {
                    if (!varDispenser.Contains(ResultVariable))
                    {
                        FireError("'Result Variable' [" + ResultVariable + "] is missing. Specify valid SSIS Variable");
                        cancel = true;
                    }
                }
            }



            if (cancel) return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }

        protected virtual bool ShouldDelayReplacePlaceholder(string path) { return false; }

        /// <summary>
        /// The base defaults are applied first so these values win: direct-path access on both
        /// sides, non-recursive, overwrite, create missing target folders, and 6 concurrent
        /// transfers.
        /// </summary>
        protected override void SetDefaults()
        {
            base.SetDefaults();
            SourcePathAccessMode = ValueAccessMode.DirectPath;
            Recursive = false;
            TargetPathAccessMode = ValueAccessMode.DirectPath;
            OverWriteOption = OverwriteAction.Overwrite;
            CreateMissingTargetFolder = true;
            MaxConcurrentTransfers = 6;
        }

        /// <summary>
        /// Resolves the manager by the source connection's name. The logger is attached to the
        /// inner DtsBaseConnection before AcquireConnection so that messages during acquisition
        /// reach this task. A result that is not a CloudConnectionBase throws.
        /// </summary>
        protected CloudConnectionBase AquireSourceStorageConnection()
        {
            ConnectionManager cm = this.Connections[this.SourceStorageConnection];

            DtsBaseConnection baseCon = cm.InnerObject as DtsBaseConnection;
            if (baseCon != null)
                baseCon.Logger = this;

            CloudConnectionBase azCon = null;

            try
            {

                azCon = cm.AcquireConnection(null) as CloudConnectionBase;

                if (azCon == null)
                    throw new ArgumentNullException("Connection is not AZURE_STORAGE connection or its null");

                azCon.Logger = this;

                return azCon;



            }
            catch (Exception ex)
            {
                // azCon is still null here if the cast failed; ThrowEmptyPasswordError gets a
                // chance to raise its own error first, otherwise the original exception is
                // rethrown unchanged.
                SsisHelper.ThrowEmptyPasswordError(ex, azCon, null, "", LogLevel);
                throw;
            }
        }

        /// <summary>
        /// Mirrors the source version for the target connection, but without the catch block, so
        /// acquisition exceptions propagate exactly as thrown.
        /// </summary>
        protected CloudConnectionBase AquireTargetStorageConnection()
        {
            ConnectionManager cm = this.Connections[this.TargetStorageConnection];

            DtsBaseConnection baseCon = cm.InnerObject as DtsBaseConnection;
            if (baseCon != null)
                baseCon.Logger = this;

            CloudConnectionBase azCon = cm.AcquireConnection(null) as CloudConnectionBase;
            if (azCon == null)
                throw new ArgumentNullException("Connection is not AZURE_STORAGE connection or its null");

            azCon.Logger = this;

            return azCon;
        }



        /// <summary>
        /// Private wrapper whose name and signature let it be assigned as ReplacePlaceholdersFunc
        /// on deferred local specs.
        /// </summary>
        private string ReplacePlaceholders(string entry)
        {
            return ReplacePlaceHolders(entry);
        }

        /// <summary>
        /// Downloads from cloud storage to a local target. The source is a cloud spec on the source
        /// connection, and the destination is a local target spec, so placeholder deferral can
        /// apply. Always returns true; failures surface as exceptions from the helper or the
        /// acquisition.
        /// </summary>
        protected bool PerformStorageAction_DownloadBlob(string srcpath, string tgtpath, ICloudStorageHelper helper, bool deleteWhenDone, bool sync = false, bool retainFolderStructure = false, bool enableSyncWithDelete = false)
        {


            CloudConnectionBase s3URI = AquireSourceStorageConnection();

            // Retaining folder structure forces a recursive scan regardless of the Recursive
            // property.
            bool recurse = retainFolderStructure ? true : Recursive;
            FileSpecs source = GetStorageFileSpec(false, HasPattern(tgtpath), srcpath, s3URI.PathDelimiter, recurse, sync: sync, retainFolderStructure: retainFolderStructure);
            FileSpecs dest = GetLocalFileSpec(true, false, tgtpath, false, OverWriteOption, sync, retainFolderStructure);
            // Set after construction because neither spec builder takes this flag.
            dest.EnableSyncWithDelete = enableSyncWithDelete;

            string sybcvalue = "";
            // Label example: sync with retention and enableSyncWithDelete gives " (Sync With
            // Sub-Folder) (Removing Delta)"; sync alone gives " (Sync Folder)".
            if (sync && retainFolderStructure) sybcvalue = " (Sync With Sub-Folder)";
            if (sync && !retainFolderStructure) sybcvalue = " (Sync Folder)";
            if (enableSyncWithDelete) sybcvalue += " (Removing Delta)";

            FireInfo(
                String.Format("Downloading {0} --> {1} {2}",
                srcpath, tgtpath, sybcvalue));

            helper.DownloadCloudStorageToLocal(s3URI, source, dest, deleteWhenDone);
            return true;
        }

        /// <summary>
        /// Creates one file on the target connection: the spec is a non-folder, non-recursive
        /// storage spec that carries the task's overwrite option.
        /// </summary>
        protected bool PerformStorageAction_CreateNewFile(string path, string content, ICloudStorageHelper helper, bool safe = false)
        {
            CloudConnectionBase s3URI = AquireTargetStorageConnection();
            FileSpecs specs = GetStorageFileSpec(false, false, path, s3URI.PathDelimiter, false, OverWriteOption);

            helper.CreateNewFile(s3URI, specs, content, safe);

            return true;
        }


        /// <summary>
        /// Renames within the source connection, which is passed as both the source and target
        /// connection. The new name is built with GetLocalFileSpec as a target, so it gets no root
        /// trimming or URL stripping, and deferral can apply.
        /// </summary>
        protected bool PerformStorageAction_RenameBlob(string srcpath, string tgtpath, ICloudStorageHelper helper, bool safeRename = false)
        {
            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, false, OverWriteOption);
            FileSpecs tgt = GetLocalFileSpec(true, false, tgtpath, false, OverWriteOption);
            helper.RenameBlob(s3URI, src, s3URI, tgt, safeRename);

            return true;
        }


        /// <summary>
        /// Both sides use the target connection. The source is built in URL mode so its full
        /// address survives, but it must still form an absolute URI after leading-slash trimming,
        /// or new Uri throws before the copy starts. The log line shows the URL without its query.
        /// </summary>
        protected bool PerformStorageAction_CopyExtBlob(string srcpath, string tgtpath, ICloudStorageHelper helper, bool safeOp = false)
        {
            CloudConnectionBase s3URI = AquireTargetStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, Recursive, OverWriteOption, treatSourceAsUrl: true);
            FileSpecs tgt = GetStorageFileSpec(false, HasPattern(srcpath), tgtpath, s3URI.PathDelimiter, false, OverWriteOption);
            FireInfo(
               String.Format("Downloading {0} --> {1} {2}",
               WebUtil.UrlWithoutQuery(new Uri(src.OriginalPath)), tgtpath, "(Copy)"));

            helper.CopyOrMove(s3URI, src, s3URI, tgt, false, safeOp);
            return true;
        }


        /// <summary>
        /// Uses separate source and target connections, each with its own path delimiter.
        /// treatPathAsDirectPath is passed as treatSourceAsUrl, so an http(s) source keeps its
        /// prefix. deleteSrcAfterCopy switches both the log label and the helper between copy and
        /// move.
        /// </summary>
        protected bool PerformStorageAction_CopyOrMoveBlob(string srcpath, string tgtpath, ICloudStorageHelper helper, bool deleteSrcAfterCopy, bool safeOp = false, bool treatPathAsDirectPath = false)
        {
            CloudConnectionBase srcConn = AquireSourceStorageConnection();
            CloudConnectionBase tgtConn = AquireTargetStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, srcConn.PathDelimiter, Recursive, OverWriteOption, treatPathAsDirectPath);
            FileSpecs tgt = GetStorageFileSpec(false, HasPattern(srcpath), tgtpath, tgtConn.PathDelimiter, false, OverWriteOption);
            FireInfo(
                String.Format("Transferring {0} --> {1} {2}",
                srcpath, tgtpath, deleteSrcAfterCopy == false ? "(Copy)" : "(Move)"));

            helper.CopyOrMove(srcConn, src, tgtConn, tgt, deleteSrcAfterCopy, safeOp);
            return true;
        }

        /// <summary>
        /// Mirror of the download: a local source spec, and a storage target on the target
        /// connection whose folder mode follows wildcards in srcpath. Retention forces recursion on
        /// the source.
        /// </summary>
        protected bool PerformStorageAction_UploadBlob(string srcpath, string tgtpath, ICloudStorageHelper helper, bool deleteWhenDone, bool sync = false, bool retainFolderStructure = false, bool enableSyncWithDelete = false)
        {
            CloudConnectionBase s3URI = AquireTargetStorageConnection();

            bool recurse = retainFolderStructure ? true : Recursive;
            FileSpecs source = GetLocalFileSpec(false, false, srcpath, recurse, sync: sync, retainFolderStructure: retainFolderStructure);
            FileSpecs dest = GetStorageFileSpec(true, HasPattern(srcpath), tgtpath, s3URI.PathDelimiter, false, OverWriteOption, sync: sync, retainFolderStructure: retainFolderStructure);
            dest.EnableSyncWithDelete = enableSyncWithDelete;

            string sybcvalue = "";
            if (sync && retainFolderStructure) sybcvalue = " (Sync With Sub-Folder)";
            if (sync && !retainFolderStructure) sybcvalue = " (Sync Folder)";
            if (enableSyncWithDelete) sybcvalue += " (Removing Delta)";

            FireInfo(
                String.Format("Uploading {0} --> {1} {2}",
                srcpath, tgtpath, sybcvalue));
            helper.UploadLocalToCloudStorage(source, s3URI, dest, deleteWhenDone);

            return true;
        }
        /// <summary>
        /// Deletes the files matched by srcpath on the source connection; recursion follows the
        /// Recursive property, and the inherited filters narrow the match.
        /// </summary>
        protected bool PerformStorageAction_DeleteBlob(string srcpath, string tgtpath, ICloudStorageHelper helper, bool safeDelete)
        {

            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, Recursive);


            FireInfo(
                String.Format("Deleting Files {0} ",
                srcpath));

            helper.DeleteFiles(s3URI, src, safeDelete);
            return true;
        }

        /// <summary>
        /// Non-recursive spec on the source connection; safeDelete is passed straight to the
        /// helper.
        /// </summary>
        protected bool PerformStorageAction_DeleteBucket(string srcpath, ICloudStorageHelper helper, bool safeDelete)
        {

            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, false);



            helper.DeleteBucket(s3URI, src, safeDelete);
            return true;
        }

        /// <summary>
        /// The spec is built so that srcpath gets placeholder resolution and trimming; the helper
        /// then receives the spec's OriginalPath as the command to run.
        /// </summary>
        protected bool PerformStorageAction_ExecuteSshCommand(string srcpath, ICloudStorageHelper helper, bool safeCreate)
        {
            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, false);

            string xmlResults = helper.ExecuteCommand(s3URI, src.OriginalPath, safeCreate);

            return true;
        }

        /// <summary>
        /// Same shape as DeleteBucket, with safeCreate forwarded to the helper.
        /// </summary>
        protected bool PerformStorageAction_CreateBucket(string srcpath, ICloudStorageHelper helper, bool safeCreate)
        {

            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, false);



            helper.CreateBucket(s3URI, src, safeCreate);
            return true;
        }

        /// <summary>
        /// The optional validation callback gets the acquired connection after the spec is built
        /// and before any lookup. The helper's result is written to ResultVariable.
        /// </summary>
        protected bool PerformStorageAction_GetFileProps(string srcpath, ICloudStorageHelper helper, string prop, Action<CloudConnectionBase> validationFunction = null)
        {
            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, Recursive);

            if (validationFunction != null)
                validationFunction(s3URI);

            object result = helper.GetCloudFileProperty(s3URI, src, prop, SafeOperation);


            SsisHelper.SetVariable(VariableDispenser, ResultVariable, result, true);
            return true;
        }

        /// <summary>
        /// Overrides the sort and paging settings from advOptHandler: sort by Modified, descending
        /// for latest or ascending for oldest, and take one item. The first cell of the single row
        /// goes to ResultVariable.
        /// </summary>
        protected bool PerformStorageAction_GetFilePathLatestOrOldest(string srcpath, ICloudStorageHelper helper, bool latest)
        {
            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, Recursive);
            src.EnableSort = true;
            src.SortBy = FileProperty.Modified;
            src.SortDirection = latest ? SortDirection.Descending : SortDirection.Ascending;
            src.MaxItems = 1;

            DataTable dt = null;
            dt = helper.GetBlobListAsDataTable(s3URI, src);



            // Zero rows only fires a warning and SetVariable is not called; more than one row
            // throws, because MaxItems 1 should have capped the list.
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows.Count > 1)
                    throw new Exception("Internal Error: Too many rows returned (" + dt.Rows.Count.ToString() + "). Was expecting to get 1 row. Please contact support");

                object val = dt.Rows[0][0];
                SsisHelper.SetVariable(VariableDispenser, ResultVariable, val);
            }
            else
            {
                FireWarning("Setting ResultVariable to NULL because " + (latest ? "Latest" : "Olderst") + " File not found at " + srcpath);
            }

            return true;
        }

        /// <summary>
        /// Lists items with metadata into a DataTable stored in ResultVariable. trimRoot is
        /// forwarded so a caller can list the literal root "/".
        /// </summary>
        protected bool PerformStorageAction_GetFileListAsDataTable(string srcpath, ICloudStorageHelper helper, bool includePresignedUrl = false, Action<CloudConnectionBase> validateFunForPreSignedUrl = null, bool folderOnly = false, bool trimRoot = true)
        {
            CloudConnectionBase s3URI = AquireSourceStorageConnection();
            FileSpecs src = GetStorageFileSpec(false, false, srcpath, s3URI.PathDelimiter, Recursive, trimRoot: trimRoot);
            src.FetchMetaData = true;

            // Asks the helper, through the FetchSettings dictionary, to add pre-signed URLs to the
            // listing.
            if (includePresignedUrl)
                src.FetchSettings.Add("IncludePreSignedURL", true);

            if (validateFunForPreSignedUrl != null)
                validateFunForPreSignedUrl(s3URI);

            DataTable dt = null;
            // folderOnly excludes files and fetches directories; both branches then call the same
            // helper overload.
            if (folderOnly)
            {
                src.ExcludeFiles = true;
                src.FetchDirectory = true;
                dt = helper.GetBlobListAsDataTable(s3URI, src, true);
            }
            else
            {
                dt = helper.GetBlobListAsDataTable(s3URI, src, true);
            }

            SsisHelper.SetVariable(VariableDispenser, ResultVariable, dt, true);
            return true;
        }

    }
}
