/*
 * Runs one configured file-system action as an SSIS task: copy, move, rename, delete, create file
 * or folder, search/replace, change encoding, read a file or folder property, or list file and
 * folder details into a table. Validate uses ParseStorageAction to decide which path settings must
 * be checked, and IsResultMode to decide whether a result variable is required. Execute calls
 * PreExecute and then PerformStorageAction, and always calls Release afterwards.
 * PerformStorageAction resolves the source and target paths, replaces placeholders, and hands off
 * to one helper method per action. Each helper builds FileSpecs through CreateStorageSpecs, passes
 * them to a fresh FileOperationManager, and writes any result into ResultVariable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using DbConnection = System.Data.IDbConnection;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.FileOperationTask
{
    /// <summary>
    /// SelectDescription:<br/>
    /// Specifies action to run for given patterns<br/>
    /// Specifies source path for given file or folder<br/>
    /// Specifies target path for given file or folder<br/>
    /// Specifies search mode (e.g. Normal, Extended or Regular expression). In Extended and regular expression option you can specify escape sequence<br/>
    /// In Regular expression mode you can also specify groups for capture i.e. (search pattern) \\r or carriage return, \\n for new line, \\t for tab, \\0 for NULL and \\v for vertical tab<br/>
    ///<br/>
    /// </summary>
    [DtsTask(
        TaskContact = "Advanced File System Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS Advanced File System Task",
        TaskType = "DTS110",
        UITypeName = "TelriTor.PowerPack.Task.FileOperationTask.FileOperationTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        IconResource = "TelriTor.PowerPack.Resources.Task.FileOperationTask.ico"
        )]
    [Guid("BCFE8FC6-ABC4-480B-9355-A43A9FCBA4E3")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class FileOperationTask : SourceWithFilterBase
    {
        /// <summary>
        /// Copied into every FileSpecs by CreateStorageSpecs. PerformStorageAction also passes it
        /// positionally as the last argument of most helper calls.
        /// </summary>
        bool _ContinueOnError=false;
        /// <summary>
        /// Holds a connection ID, not a name. SourcePathConnection converts between the two through
        /// the Connections collection.
        /// </summary>
        private string _sourceConnectionId;
        private string _targetConnectionId;

        private FileOperationAction _action;
        private FilePermission _permission;
        private string _searchString;
        private string _replaceString;
        private EncodingType _encodingType;
        private SearchMode _searchMode;
        private bool _searchIgnoreCase = false;
        /// <summary>
        /// Chooses which of SourcePathValue, SourcePathVariable or SourcePathConnection supplies
        /// the source path at run time (see PerformStorageAction).
        /// </summary>
        private ValueAccessMode _srcPathAccessMode;
        private string _srcPathValue;
        private bool _recursiveOption;
        
        private string _resultVariable;
        private ValueAccessMode _tgtPathAccessMode;
        private string _tgtPathValue;
        private string _srcPathVariable;
        private string _tgtPathVariable;
        private OverwriteAction _overwriteOption;
        private bool _createMissingTargetFolder = false;
        /// <summary>
        /// Set to true at the start of both Validate and Execute.
        /// </summary>
        private bool _isPrepared = true;

        public FileOperationTask()
            : base(TaskMeta.LicenseProductCode, TaskMeta.ProductVer)
        {
            SetDefaults();
        }

        [Description("Specifies what action you want to perform")]
        [Category("Settings")]
        [TaskProperty]
        public FileOperationAction Action
        {
            get { return _action; }
            set { _action = value; }
        }

        [TaskProperty]
        [Category("Security")]
        [Description("Specifies permission for file")]
        public FilePermission Permission
        {
            get { return _permission; }
            set { _permission = value; }
        }

        [TaskProperty]
        [Description("String or pattern you want to search in file content")]
        [Category("Search Settings")]
        public string SearchString
        {
            get { return _searchString; }
            set { _searchString = value; }
        }

        [Category("Search Settings")]
        [TaskProperty]
        [Description("New string you want to replace with")]
        public string ReplaceString
        {
            get { return _replaceString; }
            set { _replaceString = value; }
        }

        [TaskProperty]
        [Description("Encoding for target file (Only valid for Create new file, Change Encoding, Search Replace options)")]
        [Category("Settings")]
        public EncodingType Encoding
        {
            get { return _encodingType; }
            set { _encodingType = value; }
        }

        [Description("Search mode (e.g. Normal, Extended or Regular Expression). In extended mode search/replace you can specify whitespace characters such as \\r or carriage return, \\n for new line, \\t for tab, \\0 for NULL and \\v for vertical tab. In Regular expression search you can specify groups for capture i.e. (search pattern) . In group mode replace pattern i.e. $1")]
        [Category("Search Settings")]
        [TaskProperty]
        public SearchMode SearchMode
        {
            get { return _searchMode; }
            set { _searchMode = value; }
        }

        [Description("By default search is case sensitive. Check this option if you want to do case case-insensitive search")]
        [Category("Search Settings")]
        [TaskProperty]
        public bool SearchIgnoreCase
        {
            get { return _searchIgnoreCase; }
            set { _searchIgnoreCase = value; }
        }
        #region Source Properties
        [Category("Source")]
        [TaskProperty]
        [Description("Path access mode for file/folder")]
        public ValueAccessMode SourcePathAccessMode
        {
            get { return _srcPathAccessMode; }
            set { _srcPathAccessMode = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description("Source path or pattern")]
        public string SourcePathValue
        {
            get { return _srcPathValue; }
            set { _srcPathValue = value; }
        }

        [TaskProperty]
        [Description("Connection name which holds source path")]
        [Category("Source")]
        public string SourcePathConnection
        {
            // The getter maps the stored ID back to a name on each read, and the setter stores the
            // ID resolved from the given name.
            get { return GetConnectionName(Connections, _sourceConnectionId); }
            set
            {
                _sourceConnectionId = GetConnectionID(Connections, value);
            }
        }

        [Category("Source")]
        [Description("Variable name which holds source path/pattern")]
        [TaskProperty]
        public string SourcePathVariable
        {
            get { return _srcPathVariable; }
            set { _srcPathVariable = value; }
        }

        [Description("Specifies how to handle scanning of items")]
        [Category("Source")]
        [TaskProperty]
        public bool Recursive
        {
            get { return _recursiveOption; }
            set { _recursiveOption = value; }
        }

        #endregion

        #region Target Properties
        /// <summary>
        /// Required only when IsResultMode is true for the current Action. ValidateCommonThings
        /// then checks that the name is set and exists in the variable dispenser.
        /// </summary>
        [Description("Variable which holds result of Get Property action or Get List As ADO.net table action. Variable has to be object datatype if you are storing list returned from Get action.")]
        [Category("Target")]
        [TaskProperty]
        public string ResultVariable
        {
            get { return _resultVariable; }
            set { _resultVariable = value; }
        }
        
        [Category("Target")]
        [TaskProperty]
        [Description("Path access mode for file/folder")]
        public ValueAccessMode TargetPathAccessMode
        {
            get { return _tgtPathAccessMode; }
            set { _tgtPathAccessMode = value; }
        }

        [Description("Specifies target path")]
        [TaskProperty]
        [Category("Target")]
        public string TargetPathValue
        {
            get { return _tgtPathValue; }
            set { _tgtPathValue = value; }
        }

        [TaskProperty]
        [Category("Target")]
        [Description("Specifies target path")]
        public string TargetPathConnection
        {
            // Uses the same ID-to-name round trip as SourcePathConnection, but for
            // _targetConnectionId.
            get { return GetConnectionName(Connections, _targetConnectionId); }
            set
            {
                _targetConnectionId = GetConnectionID(Connections, value);
            }
        }

        [Category("Target")]
        [Description("Specifies target path")]
        [TaskProperty]
        public string TargetPathVariable
        {
            get { return _tgtPathVariable; }
            set { _tgtPathVariable = value; }
        }

        /// <summary>
        /// Flows into FileSpecs.OverwriteAction through CreateStorageSpecs. It is separate from the
        /// boolean overWrite arguments of the helper methods.
        /// </summary>
        [Description("Specifies how to handle overwrite action")]
        [TaskProperty]
        [Category("Target")]
        public OverwriteAction OverWriteOption
        {
            get { return _overwriteOption; }
            set { _overwriteOption = value; }
        }

        [Description("Specify this option if you want to create target folder automatically if its missing")]
        [TaskProperty]
        [Category("Settings")]
        public bool CreateMissingTargetFolder
        {
            get { return _createMissingTargetFolder; }
            set { _createMissingTargetFolder = value; }
        }
        
        #endregion

        [Category("Source")]
        [Description("Continue on error if source file/folder is missing")]
        [TaskProperty]
        public bool ContinueOnError
        {
            get { return _ContinueOnError; }
            set { _ContinueOnError = value; }
        }


        // Set Task Defaults
        protected sealed override void SetDefaults()
        {
            // The base defaults run first so that the assignments below override anything the base
            // class sets for the same properties.
            base.SetDefaults();
            Action = FileOperationAction.Copy;
            ContinueOnError = false; //Stop on error
            CreateMissingTargetFolder = true; //Create New Missing Target Folders  
            Encoding = EncodingType.AutoDetect; //Default encoding detection for Search - Replace
                          
        }

        #region Boilerplate

        /// <summary>
        /// Standard SSIS initialization, extended only to register this task's custom log entry.
        /// </summary>
        public override void InitializeTask(
           Connections connections,
           VariableDispenser varDispenser,
           IDTSInfoEvents events,
           IDTSLogging log,
           EventInfos eventInfos,
           LogEntryInfos logEntryInfos,
           ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(
                connections,
                varDispenser,
                events,
                log,
                eventInfos,
                logEntryInfos,
                refTracker);

            // Registers a log entry under the task name so package logging can select it.
            // Consistent frequency marks it as emitted on every run.
            logEntryInfos.Add(
                TaskMeta.Name,
                "Task Information",
                DTSLogEntryFrequency.Consistent);
        }

        #endregion

        public override DTSExecResult Validate(
            Connections connections,
            VariableDispenser varDispenser,
            IDTSComponentEvents events,
            IDTSLogging log)
        {

            // Base validation runs first. Its failure is recorded in hasError, but the
            // task-specific checks still run, so every problem is reported in one pass.
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);
            _isPrepared = true;

            bool hasError=result == DTSExecResult.Failure;

            try
            {
                // Only srcOverwiteOpt gets an initializer here. The other flags are definitely
                // assigned as out parameters by ParseStorageAction.
                bool hasSrcAsFile, hasTgt, hasTgtAsFile, srcRecursiveOpt, srcCreateFolderOpt, srcOverwiteOpt = false;
                bool tgtRecursiveOpt = false;
                bool tgtOverwiteOpt = false;
                bool tgtCreateFolderOpt = false;

                // ParseStorageAction always returns hasSrcAsFile and hasTgtAsFile as true. So in
                // practice the source path is always checked, and the target path is checked
                // whenever the action has a target.
                ParseStorageAction(Action, out hasSrcAsFile, out hasTgtAsFile, out hasTgt, out srcRecursiveOpt, out srcOverwiteOpt, out srcCreateFolderOpt, out tgtRecursiveOpt, out tgtOverwiteOpt, out tgtCreateFolderOpt);


                // Result-producing actions are those whose enum value is above 1000.
                bool hasResultMode = IsResultMode((int)Action);
        
                // Validate result if Action is get / set property action
                if (ValidateCommonThings(connections, varDispenser, events, log, hasResultMode) == DTSExecResult.Failure)
                {
                    hasError = true;
                }

                

                if (hasSrcAsFile)
                {
                    // The last flag is true for CreateFile and CreateFileInFolder. For those two
                    // actions PerformStorageAction uses the source value as the new file's content
                    // and the target value as the path.
                    if (ValidatePathSelection(connections, varDispenser, events, log, A.d.aam, SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, hasSrcAsFile, Action == FileOperationAction.CreateFile || Action == FileOperationAction.CreateFileInFolder) == DTSExecResult.Failure)
                        hasError = true;
                }


                if (hasTgt && hasTgtAsFile)
                {
                    // Only actions for which ParseStorageAction reports a target get their target
                    // path checked. For example, Copy checks it and DeleteFile does not.
                    if (ValidatePathSelection(connections, varDispenser, events, log, A.d.aan, TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, hasTgt && hasTgtAsFile, false) == DTSExecResult.Failure)
                        hasError = true;
                }

                // Any base result other than Failure collapses to Success here.
                if (hasError)
                    return DTSExecResult.Failure;
                else
                    return DTSExecResult.Success;
                    
            }
            catch (Exception ex)
            {
                // Any exception thrown while validating is raised as an SSIS error and turns the
                // result into Failure instead of propagating.
                FireError(ex);
                result = DTSExecResult.Failure;
            }

            return result;

        }

        
        // Common things to validate for File System Action Task
        public DTSExecResult ValidateCommonThings(
         Connections connections,
         VariableDispenser varDispenser,
         IDTSComponentEvents events,
         IDTSLogging log,bool hasResultMode)
        {

            // Both checks below apply only in result mode. For other actions this method always
            // returns Success.
            bool hasError=false;

            if(hasResultMode) {
                // An empty or null name is reported here. The existence check below is skipped for
                // it, so it produces only one error.
                if (string.IsNullOrEmpty(ResultVariable))
                {
                    FireError(A.d.ach);
                    hasError = true;
                }
            }

            // Make sure results stores into a variable
            if (hasResultMode)
            {
                if (!string.IsNullOrEmpty(ResultVariable))
                {
                    // A name that is set but unknown to the variable dispenser is reported with
                    // the variable name embedded in the message.
                    if (!varDispenser.Contains(ResultVariable))
                    {
                        FireError(A.d.aci + ResultVariable + A.d.acj);
                        hasError = true;
                    }
                }
            }

            if(hasError)
                return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }

        /// <summary>
        /// Compares against a fixed threshold: an action value of 1001 is result mode, and 1000 is
        /// not.
        /// </summary>
        bool IsResultMode(int action) {
            return action > 1000;
        }

        public override DTSExecResult Execute(
            Connections connections,
            VariableDispenser varDispenser,
            IDTSComponentEvents events,
            IDTSLogging log,
            object transaction)
        {

            // The base result is ignored. Failure in this method comes only from the try block
            // below.
            base.Execute(connections, varDispenser, events, log, transaction);

            // This call sits outside the try, so an exception from it escapes Execute without the
            // error event below and without Release.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.FileSystem, LicenseType.Professional, LicenseType.None, A.d.aau), LicenseType.None, false);
            _isPrepared = true;

            try
            {
                // Must run before PerformStorageAction, which reads Connections and
                // VariableDispenser to resolve paths and store results.
                PreExecute(connections, varDispenser, events, log); //Create connection etc...
                PerformStorageAction();

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // The exception message is raised with a fixed error code, and the task reports
                // Failure instead of rethrowing.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            } finally
            {
                // Runs on both success and failure so that anything prepared in PreExecute is
                // released.
                Release();
            }
        }


        /// <summary>
        /// Pure mapping from an action to validation flags, with no instance state. Validate uses
        /// hasTgt to decide whether the target path must be checked.
        /// </summary>
        public static void ParseStorageAction(FileOperationAction action, out bool srcAsFile, out bool tgtAsFile, out bool hasTgt, out bool srcRecursiveOpt, out bool srcOverwiteOpt, out bool srcCreateFolderOpt, out bool tgtRecursiveOpt, out bool tgtOverwiteOpt, out bool tgtCreateFolderOpt)
        {
            // Defaults for any action not matched below. srcCreateFolderOpt and tgtCreateFolderOpt
            // are assigned after the branches.
            srcAsFile = true;
            tgtAsFile = true;
            hasTgt = false;
            srcRecursiveOpt = false;
            srcOverwiteOpt = false;
            tgtRecursiveOpt = false;
            tgtOverwiteOpt = false;

            // CreateFile and CreateFileInFolder write to the target path and allow overwriting
            // there. Their source value is file content, not a path.
            if (action == FileOperationAction.CreateFile || action == FileOperationAction.CreateFileInFolder)
            {
                hasTgt = true;
                tgtOverwiteOpt = true;
            }
            else if (action == FileOperationAction.Copy || action == FileOperationAction.Move)
            {
                hasTgt = true;
                srcRecursiveOpt = true;
                srcOverwiteOpt = false;
                tgtRecursiveOpt = false;
                tgtOverwiteOpt = true;
            }
            else if (action == FileOperationAction.CreateFolder || action == FileOperationAction.CreateFolderOverwrite)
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
            else if (action == FileOperationAction.DeleteFile || action == FileOperationAction.SearchReplace || action == FileOperationAction.ChangeEncoding)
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

            // Both flags are forced back to true whatever branch ran above.
            tgtAsFile = true;
            srcAsFile = true;

            // Options which should be set for source only when not available
            srcCreateFolderOpt = false;

            // Options which should be set for target only when not available
            tgtCreateFolderOpt = hasTgt && tgtAsFile;

            // Query actions also allow recursive scanning of the source. For example, GetFileCount
            // ends with hasTgt false and srcRecursiveOpt true.
            if (action == FileOperationAction.GetFileSize ||
                action == FileOperationAction.GetFileExists ||
                action == FileOperationAction.ListFilePropertyAsTable ||
                action == FileOperationAction.ListFolderPropertyAsTable ||
                action == FileOperationAction.GetFileCount || 
                action == FileOperationAction.GetFilePathLatestOnly ||
                action == FileOperationAction.GetFilePathOldestOnly)
                srcRecursiveOpt = true;
        }

        /// <summary>
        /// A new FileOperationManager is made on every run. It logs through this task and applies
        /// the Permission setting as its default permission.
        /// </summary>
        void PerformStorageAction()
        {
            var helper = new FileOperationManager();
            helper.Logger = this;
            helper.DefaultPermission = Permission;

            // Each path comes from whichever of value, variable or connection its access mode
            // selects, resolved against the current Connections and VariableDispenser.
            var srcPath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser);
            var tgtPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser);
            // Source placeholders are always replaced now. Target placeholders may be deferred
            // (see ShouldDelayReplacePlaceholder).
            srcPath = ReplacePlaceHolders(srcPath, false);

            // For RenameFile with a deferring marker in the target, the raw target is kept.
            // CreateStorageSpecs then attaches ReplacePlaceHolders to the target spec so it can be
            // evaluated later.
            if (!ShouldDelayReplacePlaceholder(tgtPath))
            {
                tgtPath = ReplacePlaceHolders(tgtPath, false);
            }

            // The source value is not trimmed for the two create-file actions, because it is the
            // new file's content there and its leading or trailing whitespace must be kept.
            if (Action != FileOperationAction.CreateFile)
            {
                if (Action != FileOperationAction.CreateFileInFolder && srcPath!=null)
                    srcPath = srcPath.Trim();
            }

            // The target path is trimmed for every action whenever it is not null.
            if (tgtPath != null)
                tgtPath = tgtPath.Trim();

            // Each action maps to exactly one helper. The order of this chain matters only for
            // CreateFile and CreateFileInFolder, which share a branch.
            if (Action == FileOperationAction.DeleteFile)
            {
                DeleteFile(srcPath, helper, ContinueOnError);
            }
            else if (Action == FileOperationAction.SearchReplace)
            {
                SearchReplace(srcPath, helper, ContinueOnError);
            }
            else if (Action == FileOperationAction.ChangeEncoding)
            {
                ChangeEncoding(srcPath, helper, ContinueOnError);
            }
            else if (Action == FileOperationAction.Copy)
            {
                // Copy and Move share one helper. The deleteAfterMove flag is what turns the copy
                // into a move.
                Copy(srcPath, tgtPath, helper, false, ContinueOnError);
            }
            else if (Action == FileOperationAction.Move)
            {
                Copy(srcPath, tgtPath, helper, true, ContinueOnError);
            }
            else if (Action == FileOperationAction.CreateFolder)
            {
                // The boolean picks between CreateFolder and CreateFolderOverwrite. DeleteFolder
                // and DeleteFolderRecursive below work the same way.
                CreateFolder(srcPath, helper, false);
            }
            else if (Action == FileOperationAction.CreateFolderOverwrite)
            {
                CreateFolder(srcPath, helper, true);
            }
            else if (Action == FileOperationAction.DeleteFolder)
            {
                DeleteFolder(srcPath, helper, ContinueOnError, false);
            }
            else if (Action == FileOperationAction.DeleteFolderRecursive)
            {
                DeleteFolder(srcPath, helper, ContinueOnError, true);
            }
            else if (Action == FileOperationAction.RenameFile)
            {
                RenameFile(srcPath, tgtPath, helper, ContinueOnError);
            }
            else if (Action == FileOperationAction.CreateFile || Action == FileOperationAction.CreateFileInFolder)
            {
                // The source value becomes the content of the file, and the target value becomes
                // the file path.
                string t = srcPath;
                if (Action == FileOperationAction.CreateFileInFolder)
                    tgtPath = tgtPath.TrimEnd('\\') + "\\";

                CreateFile(tgtPath, t, helper, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileExists)
            {
                // Existence, count and size lookups always pass true for continueOnErr, whatever
                // ContinueOnError says. The value after the property is what is stored if the
                // helper returns null.
                GetFileProperty<bool>(srcPath, helper, FileProperty.Exists, false, true);
            }
            else if (Action == FileOperationAction.GetFileCount)
            {
                GetFileProperty<int>(srcPath, helper, FileProperty.FileCount, 0, true);
            }
            else if (Action == FileOperationAction.GetFileSize)
            {
                GetFileProperty<int>(srcPath, helper, FileProperty.Size, 0, true);
            }
            else if (Action == FileOperationAction.GetFileModifiedDate)
            {
                // If the helper returns null, the current time is stored as the modified date.
                GetFileProperty<DateTime>(srcPath, helper, FileProperty.Modified, DateTime.Now, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileLocked)
            {
                GetFileProperty<bool>(srcPath, helper, FileProperty.IsLocked, false, ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFileContent)
            {
                GetFileProperty<string>(srcPath, helper, FileProperty.Content, "", ContinueOnError);
            }
            else if (Action == FileOperationAction.GetFolderExists)
            {
                GetFolderProperty(srcPath, helper, FolderProperty.Exists, ContinueOnError);
            }
            else if (Action == FileOperationAction.ListFilePropertyAsTable)
            {
                ListFilePropertyAsTable(srcPath, helper);
            }
            else if (Action == FileOperationAction.ListFolderPropertyAsTable)
            {
                ListFolderPropertyAsTable(srcPath, helper);
            }
            else if (Action == FileOperationAction.GetFilePathLatestOnly)
            {
                PerformStorageAction_GetFilePathLatestOrOldest(srcPath, helper, true);
            }
            else if (Action == FileOperationAction.GetFilePathOldestOnly)
            {
                PerformStorageAction_GetFilePathLatestOrOldest(srcPath, helper, false);
            }
            else
            {
                // Any action not listed here ends in this exception. Execute catches it and
                // returns Failure.
                throw new Exception("Action " + Action.ToString() + " is not valid for storage actions");
            }
        }

        /// <summary>
        /// Builds a source spec with the task's Recursive setting and asks the manager to set or
        /// read file properties, depending on the set flag.
        /// </summary>
        void SetGetFileProperty(string path, FileOperationManager helper, bool set)
        {
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive);
            helper.SetFileProperties(specs, set);
        }

        /// <summary>
        /// Same spec as SetGetFileProperty, but it goes through the manager's file-permission
        /// operation.
        /// </summary>
        void SetGetFilePermission(string path, FileOperationManager helper, bool set)
        {
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive);
            helper.SetFilePermission(specs, set);
        }

        /// <summary>
        /// The target file is not scanned recursively. Overwrite behaviour comes from both
        /// OverWriteOption on the spec and the overWrite argument. Failures surface as exceptions,
        /// since the method always returns true.
        /// </summary>
        bool CreateFile(string path, string content, FileOperationManager helper, bool overWrite = false)
        {
            FileSpecs specs = CreateStorageSpecs(false, false, path, false, OverWriteOption);

            helper.CreateNewFile(specs, content, overWrite);
            return true;
        }

        bool RenameFile(string path, string target, FileOperationManager helper, bool overWrite = false)
        {
            // The source may match many files recursively. The target is built with future set, so
            // a deferred placeholder in it can be resolved later through ReplacePlaceholdersFunc.
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive, OverWriteOption);
            FileSpecs tgtSpecs = CreateStorageSpecs(true, false, target, false, OverWriteOption);

            helper.RenameFile(specs, tgtSpecs, overWrite);
            return true;
        }

        private bool Copy(string srcPath, string tgtPath, FileOperationManager helper, bool deleteAfterMove, bool overWrite = false)
        {
            // The short overload applies the task's Recursive setting, OverWriteOption, and the
            // filter and sort settings to the source.
            FileSpecs src = CreateStorageSpecs(srcPath);
            // The second argument is true when the source path contains any character from the
            // pattern character set, so a wildcard-style source marks the target spec differently.
            // The target itself is never recursive.
            FileSpecs tgt = CreateStorageSpecs(false, HasPattern(srcPath), tgtPath, false, OverWriteOption);
            helper.CopyOrMove(src, tgt, deleteAfterMove,overWrite);
            return true;
        }

        bool ChangeEncoding(string path, FileOperationManager helper, bool readOnlyFile)
        {
            // AdjustSpecsForFolder turns a bare folder path into that folder plus a fixed file
            // pattern, so every matching file in it is converted.
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive);
            specs = AdjustSpecsForFolder(specs, path);
            helper.ChangeEncoding(specs, readOnlyFile);
            return true;
        }


        bool SearchReplace(string path, FileOperationManager helper, bool readOnlyFile)
        {
            FileSpecs searchParams = CreateStorageSpecs(false, false, path, Recursive);

            // Search and replace text get placeholders replaced at run time. The escape sequences
            // and capture groups that SearchMode allows are handled by the manager.
            SearchReplaceSpecs replaceSpec = new SearchReplaceSpecs() { SearchMode = SearchMode, SearchFor = ReplacePlaceHolders( SearchString), ReplaceWith = ReplacePlaceHolders(ReplaceString), IgnoreCase = SearchIgnoreCase };
            helper.SearchReplace(searchParams, replaceSpec, readOnlyFile);

            return true;
        }

        bool DeleteFile(string path, FileOperationManager helper, bool continueOnErr)
        {
            // As in ChangeEncoding, a folder path is widened to every matching file in that folder
            // before deletion.
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive);
            specs = AdjustSpecsForFolder(specs, path);
            helper.DeleteFiles(specs, continueOnErr);
            return true;
        }

        bool DeleteFolder(string path, FileOperationManager helper, bool continueOnErr, bool recursive)
        {
            // Recursion here comes from the action (DeleteFolderRecursive), not from the Recursive
            // property.
            FileSpecs specs = CreateStorageSpecs(false, false, path, recursive);
            helper.DeleteFolder(specs, continueOnErr);
            return true;
        }

        bool CreateFolder(string path, FileOperationManager helper, bool overWrite)
        {
            FileSpecs specs = CreateStorageSpecs(false, false, path, false);
            helper.CreateFolder(specs,overWrite);
            return true;
        }

        /// <summary>
        /// The result always goes to ResultVariable. defaultValue is stored when the manager
        /// returns null; for example, a null count stores 0.
        /// </summary>
        bool GetFileProperty<T>(string path, FileOperationManager helper, FileProperty property, T defaultValue, bool continueOnErr)
        {
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive);
            // CreateStorageSpecs has already copied ContinueOnError into the spec. This can only
            // switch it on, never off.
            if (continueOnErr)
                specs.ContinueOnError = true;

            object value = helper.GetFileProperty(specs, property, continueOnErr);
            if (value == null)
                SsisHelper.SetVariable(VariableDispenser, ResultVariable, (object)defaultValue, true);
            else
                SsisHelper.SetVariable(VariableDispenser, ResultVariable, value, true);

            return true;
        }

        bool GetFolderProperty(string path, FileOperationManager helper, FolderProperty property, bool continueOnErr = false)
        {
            FileSpecs specs = CreateStorageSpecs(false, false, path, Recursive);
            // No fallback value here: whatever the manager returns, including null, is written to
            // the variable.
            object value = helper.GetFolderProperty(specs, property, continueOnErr);
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, value, true);
            return true;
        }

        /// <summary>
        /// Leaves specs that already have a pattern unchanged.
        /// </summary>
        private FileSpecs AdjustSpecsForFolder(FileSpecs specs, string path)
        {
            if (!specs.HasPattern)
            {
                //If Source Path is Folder then add dummy filename
                if (path.EndsWith("/") || path.EndsWith("\\") || FileHelper.FolderExists(path))
                    specs = CreateStorageSpecs(FileSpecs.EnsureEndsWithSlash(path, null) + A.d.aco);
            }
            return specs;
        }

        private bool ListFilePropertyAsTable(string path, FileOperationManager helper)
        {
            FileSpecs specs = CreateStorageSpecs(path);
            specs = AdjustSpecsForFolder(specs, path);
            // The whole table is stored in the result variable, which is why that variable must be
            // of object type.
            DataTable table = helper.GetFileInfoDataTable(specs);

            SsisHelper.SetVariable(VariableDispenser, ResultVariable, (object)table, true);

            return true;
        }

        protected bool PerformStorageAction_GetFilePathLatestOrOldest(string srcpath, FileOperationManager helper, bool latest)
        {
            // Built without the filter and sort settings. The sort settings are then set
            // explicitly below.
            FileSpecs searchParams = CreateStorageSpecs(srcpath,false, false);

            // Unlike AdjustSpecsForFolder, there is no folder-existence check: any path without a
            // pattern gets the fixed file pattern appended. That rebuilt spec uses the default
            // overload, so it does carry the task's filter and sort settings until the lines below
            // override sorting.
            if (!searchParams.HasPattern)
            {
                //If Source Path is Folder then add dummy filename
                searchParams = CreateStorageSpecs(FileSpecs.EnsureEndsWithSlash(srcpath, null) + A.d.aco); 
            }

            // Sorts by modified time and keeps one row: newest first when latest is true, oldest
            // first otherwise.
            searchParams.EnableSort = true;
            searchParams.SortBy = FileProperty.Modified;
            searchParams.SortDirection = latest ? SortDirection.Descending : SortDirection.Ascending;
            searchParams.MaxItems = 1;
            DataTable table = helper.GetFileInfoDataTable(searchParams);
            
            if (table.Rows.Count > 0)
            {
                // With MaxItems at 1, more than one row means the limit was not honoured, and the
                // run fails with the row count in the message.
                if (table.Rows.Count > 1)
                    throw new Exception(A.d.acp + table.Rows.Count + A.d.aed);

                // The first column of the first row is stored as the path, so this depends on the
                // column order the manager produces.
                var path = table.Rows[0][0];
                SsisHelper.SetVariable(VariableDispenser, ResultVariable, path, true);
            }
            else
            {
                // When nothing matches, only a warning is raised and the result variable keeps its
                // previous value.
                FireWarning(A.d.aee + (latest ? A.d.aef : A.d.aeg) + A.d.aeh + srcpath);
            }
            return true;
        }

        private bool ListFolderPropertyAsTable(string path, FileOperationManager helper)
        {
            FileSpecs specs = CreateStorageSpecs(path);
            // As in the latest/oldest lookup, any path without a pattern gets the fixed file
            // pattern appended, without checking that the folder exists.
            if (!specs.HasPattern)
                specs = CreateStorageSpecs(FileSpecs.EnsureEndsWithSlash(path, null) + A.d.aco); //If Source Path is Folder then add dummy filename

            DataTable table = helper.GetFolderInfoDataTable(specs);
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, (object)table, true);
            return true;
        }

        private FileSpecs CreateStorageSpecs(string path, bool target = false, bool useAlias = true)
        {
            // Shorthand that applies the task's Recursive and OverWriteOption settings, and by
            // default the filter and sort settings.
            return CreateStorageSpecs(false, target, path, Recursive, OverWriteOption, useAlias);
        }


        protected bool ShouldDelayReplacePlaceholder(string path)
        {
            // Deferral applies only to RenameFile targets containing the marker string. Both
            // PerformStorageAction and CreateStorageSpecs use it, so they agree on when
            // replacement is postponed.
            if (Action == FileOperationAction.RenameFile && path != null && path.Contains(A.d.acq))
                return true;

            return false;
        }


        /// <summary>
        /// future is true only for the RenameFile target. useAlias decides whether the filter, sort
        /// and paging properties are copied onto the spec.
        /// </summary>
        private FileSpecs CreateStorageSpecs(bool future, bool target, string path, bool recursive, OverwriteAction overwriteAction = OverwriteAction.Skip, bool useAlias = true)
        {
            FileSpecs fileSpec;

            //We want to evaluate Target path on dynamic mode because eg. for rename we sometimes want to put source file name along with target name.
            Func<string, string> replaceFunc = null;
            // With future set, replacement is either deferred through replaceFunc or done now.
            // Without it, replacement always happens now.
            if (future)
            {
                if (ShouldDelayReplacePlaceholder(path))
                {
                    replaceFunc = ReplacePlaceHolders;
                }
                else
                {
                    path = ReplacePlaceHolders(path, false);
                }
            }
            else
            {
                path = ReplacePlaceHolders(path, false);
            }
            

            //We are using empty pattern if path ends with slash character so that we dont list files under that folder
            if (path.EndsWith("\\") || path.EndsWith("/"))
                fileSpec = new FileSpecs(target, path, "");
            else
                fileSpec = new FileSpecs(target, path, "");


            // Only the deferred case attaches a replacement function. Every other spec has its
            // path fully resolved already.
            if (replaceFunc != null)
                fileSpec.ReplacePlaceholdersFunc = replaceFunc;
            

            fileSpec.Recursive = recursive;

            // Copies the base-class filtering, sorting, paging and where-clause settings. The
            // where clause has its placeholders replaced first.
            if (useAlias)
            {
                fileSpec.ExcludeRegXPattern = ExcludeRegXPattern;
                fileSpec.IncludeRegXPattern = IncludeRegXPattern;
                fileSpec.TreatRegXForFullPath = TreatRegXForFullPath;
                fileSpec.OverwriteAction = overwriteAction;
                fileSpec.CreateTargetFolder = CreateMissingTargetFolder;


                fileSpec.EnableSort = EnableSort;
                fileSpec.SortBy = SortBy;
                fileSpec.SortDirection = SortDirection;
                fileSpec.MaxItems = MaxItems;
                fileSpec.SkipItems = SkipItems;
                fileSpec.WhereClause = ReplacePlaceHolders( WhereClause);
                             
            }

            // Set outside the useAlias block, so specs built without aliases still honour folder
            // creation and ContinueOnError.
            fileSpec.CreateTargetFolder = CreateMissingTargetFolder;
            fileSpec.ContinueOnError = ContinueOnError;

            fileSpec.Logger = this;

            // Every spec gets the task's Encoding, which defaults to AutoDetect (see SetDefaults).
            fileSpec.SetEncoding(Encoding);


            return fileSpec;
        }

        /// <summary>
        /// Null or empty paths never count as patterns. Otherwise the path is a pattern if it
        /// contains any character from the pattern character set.
        /// </summary>
        public bool HasPattern(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            
            if (path.IndexOfAny(A.d.aep.ToCharArray()) >= 0)
            {
                return true;
            }
            else {
                return false;
            }

        }

        /// <summary>
        /// A one-argument form that fixes the second argument to false. It matches Func&lt;string,
        /// string&gt;, so it can be stored as the deferred ReplacePlaceholdersFunc in
        /// CreateStorageSpecs.
        /// </summary>
        string ReplacePlaceHolders(string text)
        {
           return ReplacePlaceHolders(text, false);
        }
    }
}
