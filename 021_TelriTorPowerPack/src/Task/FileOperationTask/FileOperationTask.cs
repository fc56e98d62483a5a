/*
 * Performs one chosen file or folder operation as an SSIS control-flow task: copy, move, rename,
 * delete, create, change encoding, search-and-replace, or read a property or listing into a
 * package variable. Design-time properties hold the action, the source and target path settings
 * and the options. Validate maps the action through ParseStorageAction to decide which paths to
 * check and whether ResultVariable is required. Execute resolves both paths from a direct value, a
 * variable or a connection and replaces placeholders; DoWork then dispatches on Action to a helper
 * that builds FileSpecs through GetFileSpecsFromInput and passes them to a FileOperationManager.
 * Read actions write their result into ResultVariable, and any exception becomes a failed result.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;


namespace TelriTor.PowerPack.Task.FileOperationTask
{
    /// <summary>
    /// The task class registered with SSIS; it inherits the include/exclude regex, sort, paging and
    /// where-clause settings that GetFileSpecsFromInput copies into every FileSpecs it builds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(DisplayName = "ZS Advanced File System Task",
        TaskContact =
            "Advanced File System Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        UITypeName =
            "TelriTor.PowerPack.Task.FileOperationTask.FileOperationTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150",
        IconResource = "TelriTor.PowerPack.Resources.Task.FileOperationTask.ico")]

    [Guid("BCFE8FC6-ABC4-480B-9355-A43A9FCBA4E3")]
    public class FileOperationTask : SourceWithFilterBase
    {
        /// <summary>
        /// Backing fields for the task properties; SSIS persists and restores them through the
        /// TaskProperty-marked accessors below.
        /// </summary>
        private bool ContinueOnErrorOpt;
        /// <summary>
        /// Holds the target connection's ID, not its name; TargetPathConnection converts between
        /// the two in both directions.
        /// </summary>
        private string ConnTarget;
        private FileOperationAction ActionOpt;
        private FilePermission PermissionOpt;
        private string SearchPatternOpt;
        private string ReplacePatternOpt;
        private EncodingType EncodingOpt;
        private SearchMode SearchModeOpt;
        private bool SearchIgnoreCaseOpt;
        private ValueAccessMode SourcePathModeOpt;
        private string SourcePathValueOpt;
        /// <summary>
        /// Stores a connection ID, like ConnTarget, so a renamed connection is still resolved by
        /// its ID.
        /// </summary>
        private string SourcePathConnectionOpt;
        private string SourcePathVariableOpt;
        private bool RecursiveOpt;
        private string ResultVariableOpt;
        private ValueAccessMode TargetPathModeOpt;
        private string TargetPathValueOpt;
        private string TargetPathVariableOpt;
        private OverwriteAction OverWriteOpt;
        private bool CreateMissingTargetFolderOpt;
        private bool IsReady = true;

        /// <summary>
        /// The base constructor receives the display name and description, and SetDefaults then
        /// sets the option values so a freshly dropped task starts as a copy operation.
        /// </summary>
        public FileOperationTask() : base("Advanced File System Task","Perform file/folder relating tasks")
        {
            SetDefaults();
        }

        /// <summary>
        /// Selects the branch taken in DoWork and, through ParseStorageAction and
        /// IsFolderReaderAction, which checks Validate runs.
        /// </summary>
        [Description("Specifies what action you want to perform")]
        [Category("Settings")]
        [TaskProperty]
        public FileOperationAction Action
        {
            get { return ActionOpt; }
            set { ActionOpt = value; }
        }

        [Description("Specifies permission for file")]
        [Category("Security")]
        [TaskProperty]
        public FilePermission Permission
        {
            get { return PermissionOpt; }
            set { PermissionOpt = value; }
        }
        [Category("Search Settings")]
        [Description("String or pattern you want to search in file content")]
        [TaskProperty]
        public string SearchString
        {
            get { return SearchPatternOpt; }
            set { SearchPatternOpt = value; }
        }

        [Description("New string you want to replace with")]
        [Category("Search Settings")]
        [TaskProperty]
        public string ReplaceString
        {
            get { return ReplacePatternOpt; }
            set { ReplacePatternOpt = value; }
        }

        /// <summary>
        /// Passed to every FileSpecs through SetEncoding in GetFileSpecsFromInput, so all actions
        /// receive it whatever the description says.
        /// </summary>
        [Description("Encoding for target file (Only valid for Create new file, Change Encoding, Search Replace options)")]
        [Category("Settings")]
        [TaskProperty]
        public EncodingType Encoding
        {
            get { return EncodingOpt; }
            set { EncodingOpt = value; }
        }

        /// <summary>
        /// Copied into SearchReplaceSpecs only by SearchReplaceInFile; other actions ignore it.
        /// </summary>
        [Category("Search Settings")]
        [Description("Search mode (e.g. Normal, Extended or Regular Expression). In extended mode search/replace you can specify whitespace characters such as \\r or carriage return, \\n for new line, \\t for tab, \\0 for NULL and \\v for vertical tab. In Regular expression search you can specify subexpression in replace string using \\$1...\\$9 syntax.")]
        [TaskProperty]
        public SearchMode SearchMode
        {
            get { return SearchModeOpt; }
            set { SearchModeOpt = value; }
        }
        [Description("By default search is case sensitive. Check this option if you want to do case case-insensitive search")]
        [Category("Search Settings")]
        [TaskProperty]
        public bool SearchIgnoreCase
        {
            get { return SearchIgnoreCaseOpt; }
            set { SearchIgnoreCaseOpt = value; }
        }

        [Description("Path access mode for file/folder")]
        [Category("Source")]
        [TaskProperty]
        public ValueAccessMode SourcePathAccessMode
        {
            get { return SourcePathModeOpt; }
            set { SourcePathModeOpt = value; }
        }

        /// <summary>
        /// For CreateNewFile and CreateNewFolder, DoWork treats this resolved value as the content
        /// to write, not as a path.
        /// </summary>
        [Description("Source path or pattern")]
        [Category("Source")]
        [TaskProperty]
        public string SourcePathValue
        {
            get { return SourcePathValueOpt; }
            set { SourcePathValueOpt = value; }
        }

        [Description("Connection name which holds source path")]
        [Category("Source")]
        [TaskProperty]
        public string SourcePathConnection
        {
            // The getter turns the stored ID back into a display name using the current
            // Connections collection; the setter stores the ID found for the given name.
            get { return GetConnectionName(Connections, SourcePathConnectionOpt); }
            set { SourcePathConnectionOpt = GetConnectionID(Connections, value); }
        }

        [Description("Variable name which holds source path/pattern")]
        [Category("Source")]
        [TaskProperty]
        public string SourcePathVariable
        {
            get { return SourcePathVariableOpt; }
            set { SourcePathVariableOpt = value; }
        }

        [Description("Specifies how to handle scanning of items")]
        [Category("Source")]
        [TaskProperty]
        public bool Recursive
        {
            get { return RecursiveOpt; }
            set { RecursiveOpt = value; }
        }

        /// <summary>
        /// Required by Validate for any action that IsFolderReaderAction accepts, and written by
        /// the GetFileProperty, GetFolderProperty and table-producing helpers.
        /// </summary>
        [Description("Variable which holds result of Get Property action or Get List As ADO.net table action. Variable has to be object datatype if you are storing list returned from Get action.")]
        [Category("Target")]
        [TaskProperty]
        public string ResultVariable
        {
            get { return ResultVariableOpt; }
            set { ResultVariableOpt = value; }
        }

        [Category("Target")]
        [Description("Path access mode for file/folder")]
        [TaskProperty]
        public ValueAccessMode TargetPathAccessMode
        {
            get { return TargetPathModeOpt; }
            set { TargetPathModeOpt = value; }
        }

        [Description("Specifies target path")]
        [Category("Target")]
        [TaskProperty]
        public string TargetPathValue
        {
            get { return TargetPathValueOpt; }
            set { TargetPathValueOpt = value; }
        }
        [Description("Specifies target path")]
        [Category("Target")]
        [TaskProperty]
        public string TargetPathConnection
        {
            // Same name-to-ID round trip as SourcePathConnection, but backed by ConnTarget.
            get { return GetConnectionName(Connections, ConnTarget); }
            set { ConnTarget = GetConnectionID(Connections, value); }
        }
        [Description("Specifies target path")]
        [Category("Target")]
        [TaskProperty]
        public string TargetPathVariable
        {
            get { return TargetPathVariableOpt; }
            set { TargetPathVariableOpt = value; }
        }

        [Description("Specifies how to handle overwrite action")]
        [Category("Target")]
        [TaskProperty]
        public OverwriteAction OverWriteOption
        {
            // Handed to target specs in CreateNewFile, RenameFile and CopyOrMoveFile; the delete,
            // encoding, replace and property helpers pass OverwriteAction.Overwrite explicitly
            // instead.
            get { return OverWriteOpt; }
            set { OverWriteOpt = value; }
        }

        [Description("Specify this option if you want to create target folder automatically if its missing")]
        [Category("Settings")]
        [TaskProperty]
        public bool CreateMissingTargetFolder
        {
            // Applied to every FileSpecs, whatever the applyFilters flag in GetFileSpecsFromInput.
            get { return CreateMissingTargetFolderOpt; }
            set { CreateMissingTargetFolderOpt = value; }
        }

        [Description("Continue on error if source file/folder is missing")]
        [Category("Source")]
        [TaskProperty]
        public bool ContinueOnError
        {
            get { return ContinueOnErrorOpt; }
            set { ContinueOnErrorOpt = value; }
        }

        /// <summary>
        /// Runs the base defaults first so these four assignments win; properties not set here keep
        /// their type defaults (false, null or the enum's zero value).
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Action = FileOperationAction.CopyFile;
            ContinueOnError = false;
            CreateMissingTargetFolder = true;
            Encoding = EncodingType.UTF8WithoutBOM;
        }

        /// <summary>
        /// After base initialization, registers one custom log entry type with occasional frequency
        /// so the package's logging can select it.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser,
            IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos,
            ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add("Advanced File System Task", "Task for copy file into a temporary folder and execute for cleanup", DTSLogEntryFrequency.Occasional);   
        }

        /// <summary>
        /// Collects failures from every check into returnValue instead of returning early, so the
        /// designer shows all errors at once; a failed base validation also makes the final result
        /// Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);
            IsReady = true;
            bool returnValue = false;
            if (result == DTSExecResult.Failure) returnValue = true;

            try
            {
                bool hasSource, hasTarget, hasTargetPath;
                bool srcRecursiveOpt;
                bool srcOverwiteOpt;
                bool srcCreateFolderOpt;
                bool tgtRecursiveOpt;
                bool tgtOverwiteOpt;
                bool tgtCreateFolderOpt;
                // srcAsFile and tgtAsFile are always true when ParseStorageAction returns, so
                // hasSource is always true and the target check reduces to hasTgt, which is set
                // only for CreateNewFile, CreateNewFolder, CopyFile, MoveFile and RenameFile.
                ParseStorageAction(Action, out hasSource, out hasTarget, out hasTargetPath, out srcRecursiveOpt, out srcOverwiteOpt, out srcCreateFolderOpt, out tgtRecursiveOpt, out tgtOverwiteOpt, out tgtCreateFolderOpt);

                // The result-variable checks in ValidateCommonThings run only for actions whose
                // enum value IsFolderReaderAction accepts.
                bool usingResultVar = IsFolderReaderAction((int)Action);
                if (ValidateCommonThings(connections, varDispenser, events, log, usingResultVar) == DTSExecResult.Failure) returnValue = true;

                if (hasSource)
                {
                    // The last argument is true only for the two create actions, where the source
                    // value carries content rather than an existing path.
                    if (ValidatePathSelection(connections, varDispenser, events, log, "Source", SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, true, (Action == FileOperationAction.CreateNewFile || Action == FileOperationAction.CreateNewFolder)) == DTSExecResult.Failure)
                        returnValue = true;
                }
                if (hasTarget && hasTargetPath)
                {
                    if (ValidatePathSelection(connections, varDispenser, events, log, "Target", TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, true, false) == DTSExecResult.Failure)
                        returnValue = true;
                }


                if (returnValue) return DTSExecResult.Failure;
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception thrown while validating is reported as an error event and turned
                // into Failure instead of escaping to the designer.
                FireError(ex);
                result = DTSExecResult.Failure;
            }

            return result;
        }
        /// <summary>
        /// With hasResultMode false this always returns Success; with it true it fails either on an
        /// empty ResultVariable or on a name the variable dispenser does not contain, and never on
        /// both at once.
        /// </summary>
        public DTSExecResult ValidateCommonThings(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, bool hasResultMode)
        {
            bool error = false;

            if (hasResultMode)
            {
                if (String.IsNullOrEmpty(ResultVariable))
                {
                    FireError("Missing SSIS variable. Please specify at least read-only variable. ");
                    error = true;
                }
            }

            if (hasResultMode)
            {
                if (!string.IsNullOrEmpty(ResultVariable))
                {
                    if (!varDispenser.Contains(ResultVariable))
                    {
                        FireError("Missing SSIS variable '" + ResultVariable + "'. Please make sure variable exists");
                        error = true;
                    }

                }
            }

            if (error) return DTSExecResult.Failure;
            return DTSExecResult.Success;
        }

        /// <summary>
        /// Compares the raw integer value of the action enum; Validate alone uses it, to decide
        /// whether ResultVariable must exist.
        /// </summary>
        private bool IsFolderReaderAction(int opt) { return opt>1000; }

        /// <summary>
        /// Order matters: base execution and the licence check run first, then PreExecute prepares
        /// state before DoWork, and Release in the finally block runs on success and failure alike.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log, object transaction)
        {

            base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.FileSystemTask, LicenseType.FileSystemTaskPro, LicenseType.None, ProductConstants.FileTaskLicense), LicenseType.None, false);
            IsReady = true;

            try
            {
                PreExecute(connections, varDispenser, events, log);
                DoWork();
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception from PreExecute or DoWork, including the one DoWork throws for an
                // unhandled action, is reported with its message under this error code, and the
                // task returns Failure rather than throwing.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                Release();
            }
        }
        /// <summary>
        /// Maps an action to flags describing its source and target. Only hasTgt varies in a way
        /// Validate reads; srcAsFile and tgtAsFile end as true whatever the action, and
        /// tgtCreateFolderOpt simply mirrors hasTgt.
        /// </summary>
        public static void ParseStorageAction(FileOperationAction action
            , out bool srcAsFile
            , out bool tgtAsFile
            , out bool hasTgt
            , out bool srcRecursiveOpt, out bool srcOverwiteOpt, out bool srcCreateFolderOpt
            , out bool tgtRecursiveOpt, out bool tgtOverwiteOpt, out bool tgtCreateFolderOpt)
        {
            srcAsFile = true; tgtAsFile = true;
            hasTgt = false;
            srcRecursiveOpt = false; srcOverwiteOpt = false;
            tgtRecursiveOpt = false; tgtOverwiteOpt = false;

            // Create actions write to the target path and allow overwriting it; their source value
            // is content, so no source recursion is flagged.
            if (action == FileOperationAction.CreateNewFile || action == FileOperationAction.CreateNewFolder)
            {
                hasTgt = true;
                tgtOverwiteOpt = true;
            }
            else if (action == FileOperationAction.CopyFile || action == FileOperationAction.MoveFile)
            {
                hasTgt = true;
                srcRecursiveOpt = true;
                srcOverwiteOpt = false;
                tgtRecursiveOpt = false;
                tgtOverwiteOpt = true;
            }
            else if (action == FileOperationAction.CreateFolder || action == FileOperationAction.RecreateFolder)
            {
                hasTgt = false;
                srcRecursiveOpt = false;
                srcOverwiteOpt = false;
                tgtRecursiveOpt = false;
                tgtOverwiteOpt = false;
            }
            else if (action == FileOperationAction.DeleteFolder || action == FileOperationAction.DeleteFolderRecursive)
            {
                hasTgt = false;
                srcRecursiveOpt = false;
                srcOverwiteOpt = false;
                tgtRecursiveOpt = false;
                tgtOverwiteOpt = false;
            }
            else if (action == FileOperationAction.DeleteFile || action == FileOperationAction.ReplaceString || action == FileOperationAction.ChangeEncoding)
            {
                hasTgt = false;
                srcRecursiveOpt = true;
                srcOverwiteOpt = false;
                tgtRecursiveOpt = false;
                tgtOverwiteOpt = false;
            }
            else if (action == FileOperationAction.RenameFile)
            {
                hasTgt = true;
                srcRecursiveOpt = true;
                srcOverwiteOpt = false;
                tgtRecursiveOpt = false;
                tgtOverwiteOpt = false;
            }
            else
            {
                hasTgt = false;
            }


            tgtAsFile = true;
            srcAsFile = true;

            srcCreateFolderOpt = false;
            // For example, CopyFile gives hasTgt true and tgtAsFile true, so tgtCreateFolderOpt
            // becomes true; DeleteFile gives false.
            tgtCreateFolderOpt = hasTgt && tgtAsFile;

            // The listing, count, size and read-only actions are flagged as scanning the source
            // recursively, on top of the flags set above.
            if (action == FileOperationAction.GetFileCount
                   || action == FileOperationAction.GetFileIsReadOnly
                   || action == FileOperationAction.GetFileAsADOTable
                   || action == FileOperationAction.GetFolderAsADOTable
                   || action == FileOperationAction.GetFileSize
                   || action == FileOperationAction.GetFileAsADOTableLatest
                   || action == FileOperationAction.GetFileAsADOTableOldest
                ) srcRecursiveOpt = true;
        }
        /// <summary>
        /// Builds one FileOperationManager per run, with this task as its logger and Permission as
        /// its default permission, then resolves both paths before dispatching on Action.
        /// </summary>
        void DoWork()
        {
            FileOperationManager fm = new FileOperationManager();
            fm.Logger = this;
            fm.DefaultPermission = Permission;

            // Each path is read according to its access mode from the direct value, the named
            // variable or the connection; a path that is not needed may resolve to null.
            string srcpath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser, false);
            string tgtpath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser, false);

            srcpath = ReplacePlaceHolders(srcpath);

            // Rename targets holding a relative segment keep their placeholders here; RenameFile
            // later builds the target spec with delayed placeholders so FileSpecs can resolve them
            // through ReplacePlaceholdersFunc.
            if (!ShouldDelayReplacePlaceholder(tgtpath))
            {
                tgtpath = ReplacePlaceHolders(tgtpath);
            }

            // The source is trimmed only when it is a real path; for CreateNewFile and
            // CreateNewFolder it is file content, so leading and trailing whitespace is kept as
            // typed.
            if (Action != FileOperationAction.CreateNewFile)
            {
                if (Action!= FileOperationAction.CreateNewFolder)
                if (srcpath != null) srcpath = srcpath.Trim();
            }

           

            if (tgtpath != null) tgtpath = tgtpath.Trim();

            // DeleteFile passes Recursive as deleteSubFolder, but recursion actually comes from
            // the Recursive property inside the helper.
            if (Action == FileOperationAction.DeleteFile)
            {
                PerformStorageAction_DeleteFile(srcpath, fm, Recursive, ContinueOnError);
            }
            else if (Action == FileOperationAction.ReplaceString)
            {
                SearchReplaceInFile(srcpath, fm, ContinueOnError);
            }
            else if (Action == FileOperationAction.ChangeEncoding)
            {
                DoChangeEncoding(srcpath, fm, ContinueOnError);
            }
            else if (Action == FileOperationAction.CopyFile)
            {
                CopyOrMoveFile(srcpath, tgtpath, fm, false, ContinueOnError);
            }
            else if (Action == FileOperationAction.MoveFile)
            {
                CopyOrMoveFile(srcpath, tgtpath, fm, true, ContinueOnError);
            }
            else if (Action == FileOperationAction.CreateFolder)
            {
                PerformStorageAction_CreateFolder(srcpath, fm, false);
            }
            else if (Action == FileOperationAction.RecreateFolder)
            {
                PerformStorageAction_CreateFolder(srcpath, fm, true);
            }
            else if (Action == FileOperationAction.DeleteFolder)
            {
                PerformStorageAction_DeleteFolder(srcpath, fm, ContinueOnError, false);
            }
            else if (Action == FileOperationAction.DeleteFolderRecursive)
            {
                PerformStorageAction_DeleteFolder(srcpath, fm, ContinueOnError, true);
            }
            else if (Action == FileOperationAction.RenameFile)
            {
                RenameFile(srcpath, tgtpath, fm, ContinueOnError);
            }
            else if (Action == FileOperationAction.CreateNewFile || Action == FileOperationAction.CreateNewFolder)
            {
                // The create branch swaps roles: the resolved source value becomes the text and
                // the target path names what to create.
                string content = srcpath;
                if (Action == FileOperationAction.CreateNewFolder)
                {
                    // Forces exactly one trailing backslash, e.g. "D:\out\\" becomes "D:\out" and
                    // then "D:\out\", so the target is passed on as a folder path.
                    tgtpath = tgtpath.TrimEnd(@"\".ToCharArray()) + @"\";
                }
                CreateNewFile(tgtpath, content, fm, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileIsReadOnly)
            {
                // These first three reads pass true as checkCancel, which sets ContinueOnError on
                // the spec; the later reads follow the task's ContinueOnError setting.
                PerformStorageAction_GetFileProperty(srcpath, fm, FileProperty.IsReadOnly, false, true);
            } 
            else if (Action == FileOperationAction.GetFileSize)
            {
                PerformStorageAction_GetFileProperty(srcpath, fm, FileProperty.Length, 0, true);
            } 
            else if (Action == FileOperationAction.GetFileCount)
            {
                PerformStorageAction_GetFileProperty(srcpath, fm, FileProperty.FileCount, 0, true);
            }
            else if (Action == FileOperationAction.GetFileLastWriteTime)
            {
                // The fallback written when no value comes back is the current time at execution,
                // not a fixed date.
                PerformStorageAction_GetFileProperty(srcpath, fm, FileProperty.LastWriteTime, DateTime.Now, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileExists)
            {
                PerformStorageAction_GetFileProperty(srcpath, fm, FileProperty.Exists, false, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileOwner)
            {
                PerformStorageAction_GetFileProperty(srcpath, fm, FileProperty.Owner, "", ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFolderExists)
            {
                PerformStorageAction_GetFolderProperty(srcpath, fm, FolderProperty.Exists, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileAsADOTable)
            {
                PerformStorageAction_GetFileAsADOTable(srcpath, fm);
            }
            else if (Action == FileOperationAction.GetFolderAsADOTable)
            {
                PerformStorageAction_GetFolderAsTable(srcpath, fm);
            }
            else if (Action == FileOperationAction.GetFileAsADOTableLatest)
            {
                // Latest and oldest share one helper; the flag only flips the sort direction on
                // the last write time.
                PerformStorageAction_GetFilePathLatestOrOldest(srcpath, fm, true); //True means get Latest file or folder
            }
            else if (Action == FileOperationAction.GetFileAsADOTableOldest)
            {
                PerformStorageAction_GetFilePathLatestOrOldest(srcpath, fm, false); //False means get Oldest file or folder
            }
            else
                throw new Exception("Task file operation " + Action.ToString() + " Header file action not available!");
        }



        /// <summary>
        /// Builds the target spec without recursion, using the task's OverWriteOption, and always
        /// returns true; failures surface only as exceptions from the manager.
        /// </summary>
        private bool CreateNewFile(string path,string text,FileOperationManager helper,bool overwrite=false  )
        {
            FileSpecs fileInfoPath = GetFileSpecsFromInput(false, false, path, false, OverWriteOption, true);
            helper.CreateNewFile(fileInfoPath,text,overwrite );
            return true;
        }

        /// <summary>
        /// The source spec may recurse and resolves placeholders now, while the target spec is
        /// built with delayPlaceholders so a relative target such as one containing "\..\" keeps
        /// its placeholders for FileSpecs to resolve.
        /// </summary>
        private bool RenameFile(string path, string newpath, FileOperationManager helper, bool continueOnError = false)
        {
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(false, false, path, Recursive, OverWriteOption, true);

            FileSpecs fileInfoTgt = GetFileSpecsFromInput(true, false, newpath, false, OverWriteOption, true);

            helper.RenameFile(fileInfoSrc, fileInfoTgt, continueOnError);

            return true;

        }
        /// <summary>
        /// When the source holds wildcard characters, the target spec is built with
        /// defaultIsPattern set, so the manager receives both specs as pattern-based.
        /// </summary>
        private bool CopyOrMoveFile(string path, string outpath, FileOperationManager helper, bool move, bool checkCancel = false)
        {
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(path, false, true);

            FileSpecs fileInfoTgt = GetFileSpecsFromInput(false, HasPattern(path), outpath, false, OverWriteOption, true);

            helper.CopyOrMove(fileInfoSrc, fileInfoTgt, move, checkCancel);

            return true;

        }

        /// <summary>
        /// Rewrites the matched files in place using the Encoding from the spec; a bare folder path
        /// is widened to all files in that folder by SelectPathTypeSourceFile.
        /// </summary>
        private bool DoChangeEncoding(string path, FileOperationManager fileExtra, bool checkCancel)
        {
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(false, false, path, Recursive, OverwriteAction.Overwrite, true);
            fileInfoSrc = SelectPathTypeSourceFile(fileInfoSrc, path);
            fileExtra.ChangeEncoding(fileInfoSrc, checkCancel);
            return true;
        }

        private bool SearchReplaceInFile(string path, FileOperationManager fileExtra, bool checkCancel)
        {
            // Unlike DeleteFile and ChangeEncoding, this does not go through
            // SelectPathTypeSourceFile, so a bare folder path is passed to the manager as given.
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(false, false, path, Recursive, OverwriteAction.Overwrite, true);

            // Placeholders in the search and replace strings are resolved at run time, just like
            // the paths.
            SearchReplaceSpecs specs = new SearchReplaceSpecs
            {
                SearchMode = this.SearchMode,
                SearchFor = ReplacePlaceHolders(this.SearchString),
                ReplaceWith = ReplacePlaceHolders(this.ReplaceString),
                IgnoreCase = this.SearchIgnoreCase,
            };
            fileExtra.SearchReplace(fileInfoSrc, specs, checkCancel);

            return true;
        }
        /// <summary>
        /// The source path is widened to a folder-wide pattern when it names a folder, so deleting
        /// by folder path deletes the files it contains.
        /// </summary>
        private bool PerformStorageAction_DeleteFile(string path, FileOperationManager helper, bool deleteSubFolder, bool checkCancel)
        {
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(false, false, path, Recursive, OverwriteAction.Overwrite, true);
            fileInfoSrc = SelectPathTypeSourceFile(fileInfoSrc, path);
            helper.DeleteFiles(fileInfoSrc, checkCancel);

            return true;
        }

        private bool PerformStorageAction_DeleteFolder(string path, FileOperationManager helper, bool checkCancel,bool deleteSubFolder)
        {
            // Recursion comes from deleteSubFolder, which DoWork sets only for
            // DeleteFolderRecursive, not from the Recursive property.
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(false, false, path, deleteSubFolder, OverwriteAction.Overwrite, true);

            helper.DeleteFolder(fileInfoSrc, checkCancel);
            return true;
        }

        private bool PerformStorageAction_CreateFolder(string path, FileOperationManager helper, bool recreate)
        {
            // Recursion is always off; recreate is true only for RecreateFolder.
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(false, false, path, false, OverwriteAction.Overwrite, true);

            helper.CreateFolder(fileInfoSrc, recreate);
            return true;
        }
        

        /// <summary>
        /// The generic defaultValue lets each caller pick the type written when the manager returns
        /// null, e.g. GetFileSize writes 0 and GetFileOwner writes an empty string.
        /// </summary>
        private bool PerformStorageAction_GetFileProperty<T>(string srcpath, FileOperationManager helper, FileProperty prop,T defaultValue, bool checkCancel)
        {
            FileSpecs srcInfo = GetFileSpecsFromInput(false, false, srcpath, Recursive, OverwriteAction.Overwrite, true);

            if (checkCancel)
            {
                // checkCancel never clears ContinueOnError; it only turns it on when the spec
                // built from the task setting has it off.
                srcInfo.ContinueOnError = true;
            }

            var val = helper.GetFileProperty(srcInfo, prop,  checkCancel);

            if(val==null)
            {
                SsisHelper.SetVariable(VariableDispenser, ResultVariable, defaultValue, true);
            }
            else
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, val, true);
            
            return true;
        }

        /// <summary>
        /// Unlike the file-property helper, the returned value is written to ResultVariable as is,
        /// with no default substitution for null.
        /// </summary>
        private bool PerformStorageAction_GetFolderProperty(string srcpath, FileOperationManager helper, FolderProperty folderpro, bool checkCancel = false)
        {
            FileSpecs srcInfo = GetFileSpecsFromInput(false, false, srcpath, Recursive, OverwriteAction.Overwrite, true);
            var val = helper.GetFolderProperty(srcInfo, folderpro, checkCancel);
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, val, true);
            return true;
        }

        /// <summary>
        /// A path with no wildcard is treated as a folder when it ends with a slash or backslash or
        /// names an existing folder; it then becomes that folder with "*" appended, e.g. "C:\data\"
        /// becomes "C:\data\*". Other paths, such as a single file name, keep the spec unchanged.
        /// </summary>
        private FileSpecs SelectPathTypeSourceFile(FileSpecs specs, string path)
        {
            if (!specs.HasPattern)
            {
                if (path.EndsWith("/") || path.EndsWith(@"\") || FileHelper.FolderExists(path))
                {
                    specs = GetFileSpecsFromInput(FileSpecs.EnsureEndsWithSlash(path) + "*", false, true);
                }
            }
            return specs;
        }

        /// <summary>
        /// Writes the whole DataTable object into ResultVariable, which therefore must be an
        /// object-typed variable.
        /// </summary>
        private bool PerformStorageAction_GetFileAsADOTable(string srcpath, FileOperationManager helper)
        {
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(srcpath, false, true);
            fileInfoSrc = SelectPathTypeSourceFile(fileInfoSrc, srcpath);

            DataTable tbl = helper.GetFileInfoDataTable(fileInfoSrc);
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, tbl, true);

            return true;
        }

        protected bool PerformStorageAction_GetFilePathLatestOrOldest(string srcpath, FileOperationManager helper, bool latest)
        {
            // Any wildcard-free path is treated as a folder and widened to all its entries,
            // without checking whether it exists.
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(srcpath, false, true);
            if (!fileInfoSrc.HasPattern) fileInfoSrc = GetFileSpecsFromInput(FileSpecs.EnsureEndsWithSlash(srcpath) + "*", false, true);

            // These assignments run after GetFileSpecsFromInput has copied the task's own sort and
            // paging settings, so they override them: sort by last write time, descending for
            // latest, keep one row.
            fileInfoSrc.EnableSort = true;
            fileInfoSrc.SortBy = FileProperty.LastWriteTime;
            fileInfoSrc.SortDirection = latest ? SortDirection.Descending : SortDirection.Ascending;
            fileInfoSrc.MaxItems = 1;
            DataTable tbl = helper.GetFileInfoDataTable(fileInfoSrc);

            if (tbl.Rows.Count > 0)
            {
                // With MaxItems set to 1, more than one row means the spec was not applied as
                // expected, so the run fails instead of picking a file arbitrarily.
                if (tbl.Rows.Count > 1) throw new Exception(string.Format("Source file isnt set properly. We found {0} files but we expected one file.", tbl.Rows.Count));

                // Only the first column of the single row is stored in ResultVariable.
                object result = tbl.Rows[0][0];
                SsisHelper.SetVariable(VariableDispenser, ResultVariable, result, true);
            }
            else
            {
                // An empty match is only a warning, and ResultVariable keeps whatever value it had
                // before.
                FireWarning("No file found which index is " + (latest ? "Latest" : "Oldest") + " with your specified criteria in " + srcpath);

            }
            return true;
        }

        /// <summary>
        /// Like the latest/oldest helper, a path with no wildcard is widened to all entries in it,
        /// but the manager is asked for folder rows rather than file rows.
        /// </summary>
        private bool PerformStorageAction_GetFolderAsTable(string srcpath, FileOperationManager helper)
        {
            FileSpecs fileInfoSrc = GetFileSpecsFromInput(srcpath, false, true);
            
            if (!fileInfoSrc.HasPattern)
                fileInfoSrc = GetFileSpecsFromInput(FileSpecs.EnsureEndsWithSlash(srcpath) + "*", false, true);

            DataTable tbl = helper.GetFolderInfoDataTable(fileInfoSrc);
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, tbl, true);
            return true;
        }

        /// <summary>
        /// Get FileSpecs based on input directory or file path specified by user
        /// </summary>
        private FileSpecs GetFileSpecsFromInput(string path, bool defaultIsPattern = false, bool hasPath = true)
        {
            // Uses the task's Recursive and OverWriteOption, resolves placeholders immediately and
            // applies the filters only when hasPath is true.
            return GetFileSpecsFromInput(false, defaultIsPattern, path, Recursive, OverWriteOption, hasPath);
        }

        /// <summary>
        /// Returns true only for RenameFile with a path containing a backslash-dot-dot-backslash
        /// segment; DoWork and GetFileSpecsFromInput both call it, so the rule lives in one place.
        /// </summary>
        protected bool ShouldDelayReplacePlaceholder(string path)
        {
            if (Action == FileOperationAction.RenameFile)
            {
                if (path != null && path.Contains(@"\..\"))
                {
                    //We delayed replaceholder occurence because we support relative path syntax like this Folder\HR\..\Finance\ 
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get FileSpecs based on input directory or file path specified by user.
        /// When delayPlaceholders is set and the path needs it, placeholders are resolved later through ReplacePlaceholdersFunc.
        /// </summary>
        private FileSpecs GetFileSpecsFromInput(bool delayPlaceholders, bool defaultIsPattern, string path, bool recursive, OverwriteAction overwriteAction = OverwriteAction.Overwrite, bool applyFilters = true)
        {
            // Builds a FileSpecs from a raw path and copies the task-level settings into it;
            // callers then adjust sort, paging or pattern as needed.
            FileSpecs specs;

            Func<string, string> replaceFunc = null;
            // Placeholders are either resolved now or deferred by storing ReplacePlaceHolders on
            // the spec; both at once never happens.
            if (delayPlaceholders && ShouldDelayReplacePlaceholder(path))
            {
                replaceFunc = ReplacePlaceHolders;
            }
            else
            {
                path = ReplacePlaceHolders(path);

            }

            if (path.EndsWith(@"\") || path.EndsWith("/"))
            {
                specs = new FileSpecs(defaultIsPattern, path, "", null, false);
            }
            else
            {
                specs = new FileSpecs(defaultIsPattern, path, "", null, false);
            }

            

            if (replaceFunc != null)
            {
                specs.ReplacePlaceholdersFunc = replaceFunc;
            }


            specs.Recursive = recursive;
            // With applyFilters set, the inherited include/exclude regexes, sorting, paging and
            // where clause all take effect; the where clause gets its placeholders resolved here.
            if (applyFilters)
            {
                specs.ExcludeRegXPattern = ExcludeRegXPattern;
                specs.IncludeRegXPattern = IncludeRegXPattern;
                specs.TreatRegXForFullPath = TreatRegXForFullPath;
                specs.OverwriteAction = overwriteAction;
                specs.CreateTargetFolder = CreateMissingTargetFolder;
                specs.EnableSort = EnableSort;
                specs.SortBy = SortBy;
                specs.SortDirection = SortDirection;
                specs.MaxItems = MaxItems;
                specs.SkipItems = SkipItems;

                specs.WhereClause = ReplacePlaceHolders(WhereClause);
            }
            // Set again outside the filter block so the folder-creation option applies even when
            // applyFilters is false.
            specs.CreateTargetFolder = CreateMissingTargetFolder;

            // Every spec carries the task's ContinueOnError and logs through this task; encoding
            // is set last for all actions.
            specs.ContinueOnError = ContinueOnError;
            specs.Logger = this;

            specs.SetEncoding(Encoding, "");
            return specs;
           
        }

        /// <summary>
        /// Reports whether the path contains any of the wildcard characters defined by
        /// SSISHelper.DirectoryPathInfo; null or empty input returns false.
        /// </summary>
        public bool HasPattern(string path)
        {

            if (String.IsNullOrEmpty(path)) return false;

            
                if (path.IndexOfAny(SSISHelper.DirectoryPathInfo.WildcardChars) >= 0)
                    return true;
           
            return false;
        }
        /// <summary>
        /// Shorthand used across the task that calls the fuller overload with false and null as its
        /// other two arguments.
        /// </summary>
        string ReplacePlaceHolders(string s)
        {
            return ReplacePlaceHolders(s, false, null);
        }
    }
}
