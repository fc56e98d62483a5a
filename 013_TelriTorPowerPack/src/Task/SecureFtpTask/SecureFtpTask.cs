/*
 * Runs SSIS file operations such as transfer, sync, delete, rename, folder management, file info
 * and listings over FTP-family storage connections, using a single StorageAction to choose what to
 * do. The constructor sets defaults and installs factories that build FtpFileSpecs carrying the
 * current overwrite option. Validate breaks the action into flags that decide which connection and
 * path checks apply, and gathers failures in a shared success flag. Execute runs the base
 * execution and the license check, then PreExecute, then PerformStorageAction.
 * PerformStorageAction resolves and trims the paths and hands off to one action method per enum
 * value. Release runs at the end whatever the outcome.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime; //SSIS
using System.Data;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.CloudConnectionMgr;
using TelriTor.PowerPack.Common.Licensing;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.IO;
using TelriTor.IO.Ftp;
using LicenseType = TelriTor.Common.LicenseType;



namespace TelriTor.PowerPack.Task.SecureFtpTask
{
    [Guid("6B39A125-30F5-48E7-9531-D9A65EFF9DDE")]
    [DtsTask(
        TaskContact = "Secure FTP Task (SFTP, FTP, FTPS); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS Secure FTP Task (SFTP, FTP, FTPS)",
        UITypeName = "TelriTor.PowerPack.Task.SecureFtpTask.SecureFtpTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110",
        IconResource = "TelriTor.PowerPack.Resources.Task.SecureFtpTask.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SecureFtpTask : TransferTaskBase
    {
        /// <summary>
        /// Backing store for StorageAction. SetDefaults sets it to Download while the constructor
        /// runs.
        /// </summary>
        FtpStorageAction _ftpStorageAction;
        /// <summary>
        /// Backing store for FileOverwriteAction. The spec factories read it through the property
        /// each time they run, not once at construction.
        /// </summary>
        FileOverwriteAction _fileOverwriteAction;
        /// <summary>
        /// Collects failures across the separate checks in Validate. Both Validate and Execute
        /// reset it to true first, so a failure from an earlier call does not carry over.
        /// </summary>
        bool _basetaskSuccess = true;

        public SecureFtpTask()
            : base(SecureFtpTaskApiHelp.DesignOptions,SecureFtpTaskApiHelp.RuntimeOptions)
        {
            // Runs before the factories are assigned, so StorageAction is already Download when
            // the designer first shows the task.
            SetDefaults();

            // Factory for the remote side; it takes the extra sFolder and sFileMask arguments. The
            // lambda reads FileOverwriteAction when it is called, so a value set after
            // construction still reaches every spec it builds.
            CloudFileSpecsGetter = (folder, fileMask, sFolder, sFileMask) => new FtpFileSpecs(folder, fileMask, sFolder, sFileMask)
            {
                ActionOnExistingFiles = FileOverwriteAction
            };

            // Factory for the local side. It takes three arguments and copies the same live
            // overwrite setting.
            LocalFileSpecsGetter = (folder, fileMask, sFolder) => new FtpFileSpecs(folder, fileMask, sFolder)
            {
                ActionOnExistingFiles = FileOverwriteAction
            };
        }
        
        [Description("Use .partial extension for during transfer (e.g. data.zip.partial). After Upload/download is done file is renamed back to the original name (e.g. data.zip). This option is useful when you have a consumer process which sometimes starts reading partial file while you are in the middle of uploading or downloading. This can create an issue of reading partial file. Enabling this option ensures that file is only available by its real name once its fully transferred.")]
        [TaskProperty]
        [Category("Settings")]
        public bool UsePartialExtWhileTransfer
        {
            get { return _usePartialExtWhileTransfer; }
            set { _usePartialExtWhileTransfer = value; }
        }
        /// <summary>
        /// Unlike UsePartialExtWhileTransfer, this property has no TaskProperty, Category or
        /// Description attribute.
        /// </summary>
        public bool KeepPartialFile
        {
            get { return _keepPartialFile; }
            set { _keepPartialFile = value; }
        }

        [TaskProperty]
        [Category("Settings")]
        [Description("Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.")]
        public FtpStorageAction StorageAction
        {
            get { return _ftpStorageAction; }
            set { _ftpStorageAction = value; }
        }


        [TaskProperty]
        [Category("Settings")]
        [Description("Specifies how to handle overwrite action")]
        public FileOverwriteAction FileOverwriteAction
        {
            get { return _fileOverwriteAction; }
            set { _fileOverwriteAction = value; }
        }

        [Category("Source")]
        [DefaultValue(false)]
        [TaskProperty]
        [Description("Treat include/exclude Regular Expression as Full Path expression rather than file name. If you have a use case of checking against Folder name pattern along with file name then use this option. When you check this option then using ^ in the front of expression will not work for File name pattern so instead of something like this ^MyFile\\w+\\.csv$ you need to change prefix check like this  [\\\\|/]MyFile\\w+\\.csv$ this way it works against full path check.")]
        public override bool TreatRegXForFullPath
        {
            // The value lives on the _filter object rather than in a field of this task. Reads and
            // writes pass straight through to whatever filter instance is current.
            get { return _filter.TreatRegXForFullPath; }
            set { _filter.TreatRegXForFullPath = value; }
        }

        /// <summary>
        /// Sealed, so subclasses cannot change it, and it is called from the constructor. Download
        /// is assigned after base.SetDefaults, so it is the StorageAction value left in place.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            StorageAction = FtpStorageAction.Download;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Adds this task's own log entry, keyed by the design-options name, after the base has
            // registered its entries.
            logEntryInfos.Add(SecureFtpTaskApiHelp.DesignOptions, "Secure FTP Task uploads, downloads, deletes, renames files/folders (SFTP, FTP, FTPS)",
                DTSLogEntryFrequency.Consistent);
        }

        protected override bool ShouldDelayReplacePlaceholder(string path)
        {
            // Only RenameFile can delay placeholder replacement. Every other action returns false,
            // whatever the path.
            if (StorageAction == FtpStorageAction.RenameFile)
            {
                // A null path returns false instead of throwing. Example: RenameFile with a path
                // holding "URL|" returns true, and RenameFile with null returns false.
                return path!=null && path.Contains("URL|");
            }
            return false;
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // The base result is used only if an exception is caught. On the normal path the
            // return value comes from the checks below alone.
            DTSExecResult taskStatus = base.Validate(connections, varDispenser, events, log);

            _basetaskSuccess = true;

            try
            {
                bool sourceIsLocal, targetIsLocal, hasTarget, isDelete, hasResult, includeFiles, includeDirs, hasSource, isAppend;
                // ParseStorageAction fills all nine flags, but this method reads only
                // sourceIsLocal, targetIsLocal and hasTarget.
                FtpStorageHelper.ParseStorageAction(StorageAction, out sourceIsLocal, out targetIsLocal, out hasTarget, out isDelete, out hasResult, out includeFiles, out includeDirs, out hasSource, out isAppend);

                // Some actions, such as info and list actions, write their result to a variable,
                // and ValidateBase is told whether one is required. The helper takes the action as
                // an int.
                bool needResultVariable = CloudStorageHelper.ActionRequiresResultVariable((int)StorageAction);

                if (ValidateBase(connections, varDispenser, events, log, needResultVariable) == DTSExecResult.Failure)
                {
                    _basetaskSuccess = false;
                }

                // A remote source needs a valid source connection. A local source is checked as a
                // path further down instead.
                if (!sourceIsLocal)
                {
                    if (ValidateConnection(connections, varDispenser, events, log, SourceStorageConnection, "Select Source Connection within Source section.") == DTSExecResult.Failure)
                    {
                        _basetaskSuccess = false;
                    }
                }

                // Unlike the other checks, this one is skipped once any earlier check has failed.
                // It also runs only for remote targets on actions that have a target.
                if (_basetaskSuccess && !targetIsLocal && hasTarget)
                {
                    if (ValidateConnection(connections, varDispenser, events, log, TargetStorageConnection, "Select Target Connection within Target section.") == DTSExecResult.Failure)
                    {
                        _basetaskSuccess = false;
                    }
                }

                if (sourceIsLocal)
                {
                    // The last argument is true only for CreateNewFile. That is also the one
                    // action whose source value PerformStorageAction leaves untrimmed.
                    if (ValidatePathSelection(connections, varDispenser, events, log, "Source.", SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection ,true, StorageAction== FtpStorageAction.CreateNewFile) == DTSExecResult.Failure)
                    {
                        _basetaskSuccess = false;
                    }
                }


                if (targetIsLocal && hasTarget)
                {
                    // The local target path is checked only when the action has a target. Delete
                    // and info actions skip it, for example.
                    if (ValidatePathSelection(connections, varDispenser, events, log, "Target.", TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection,true, false) == DTSExecResult.Failure)
                    {
                        _basetaskSuccess = false;
                    }
                }

                // One failed check is enough to fail validation. The error messages were already
                // raised by the individual checks.
                if (!_basetaskSuccess)
                {
                    return DTSExecResult.Failure;
                }

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception during validation becomes an error event and a Failure result, not
                // a thrown exception.
                FireError(ex);
                taskStatus = DTSExecResult.Failure;
            }
            return taskStatus;
        }

        /// <summary>
        /// Executes an SSIS package task.  Called by the SSIS designer, package
        ///     runtime, or Enterprise Manager executing the package to obtain the
        ///     component's task object.
        /// </summary>
        /// <param name="connections">Connections available at execute time.
        ///     Language based implementations require this parameter be cast to
        ///     Microsoft.SqlServer.Dts.Runtime.Connections.</param>
        /// <param name="varDispenser">A Microsoft.SqlServer.Dts.Runtime.VariableDispenser
        ///     collection available at execute time.  Language based
        ///     implementations require this parameter be cast to
        ///     Microsoft.SqlServer.Dts.Runtime.VariableDispenser.</param>
        /// <param name="events">A Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents
        ///     interface reference used to raise events.</param>
        /// <param name="log">An Microsoft.SqlServer.Dts.Runtime.IDTSLogging interface
        ///     reference for logging.</param>
        /// <returns>Success or failure of the component, as defined by
        ///     Microsoft.SqlServer.Dts.Runtime.DTSExecResult.</returns>

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult execResult = base.Execute(connections, varDispenser, events, log, transaction);
            // The license is checked against this task's license types after the base Execute and
            // before any file work starts.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SecureFtpTask, LicenseType.SecureFtpTaskPack, LicenseType.None, PowerPackLicense.UniversalTaskLicenses), LicenseType.None, false);

            // Reset so the flag left over from Validate does not affect this run.
            _basetaskSuccess = true;
            
            try
            {
                // Must run before PerformStorageAction. That method reads the Connections and
                // VariableDispenser properties rather than these parameters.
                PreExecute(connections, varDispenser, events, log);

                // The bool it returns is ignored here. Success is reported unless an exception is
                // thrown, so an action method that returns false still ends as Success.
                PerformStorageAction();

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Every exception from PreExecute or the storage action becomes one error event
                // with the exception message, and the task returns Failure.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs on both the success and failure paths, so resources are released even when
                // the action throws.
                Release();
            }
        }

        private bool PerformStorageAction()
        {
            // A new helper is created on each call, so nothing from a previous run, including
            // event subscriptions, carries over.
            var helper = new FtpStorageHelper(this);
            // The helper's log level changes only when the task logs at RequestAndResponse or
            // above. Below that, the helper keeps its own level.
            if (LogLevel >= LoggingLevel.RequestAndResponse)
            {
                helper.LogLevel = LogLevel;
            }

            // Progress notifications from the helper are routed to this task's handler for the
            // whole of the action.
            helper.NotifyStorageAction += OnNotifyStorageAction;

            // Each path is resolved through its access mode, which picks the direct value, a
            // variable or a connection. The cast assumes a string or null.
            string sourcePath=(string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser);
            string targetPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser);

            // The source is not trimmed for CreateNewFile, so any surrounding whitespace in it is
            // kept. For every other action " /in/a.csv " becomes "/in/a.csv".
            if (StorageAction != FtpStorageAction.CreateNewFile)
            {
                if (sourcePath != null)
                    sourcePath = sourcePath.Trim();
            }

            // The target is trimmed for every action when it is not null.
            if (targetPath != null)
                targetPath = targetPath.Trim();

            // A plain download sets includeDirs and includeFiles to false. The sync variants below
            // differ only in these two flags.
            if (StorageAction==FtpStorageAction.Download)
            {
                return PerformStorageAction_DownloadBlob(sourcePath, targetPath, helper, DeleteSourceWhenDone,
                    includeDirs: false, includeFiles: false);
            }

            if (StorageAction == FtpStorageAction.SyncFolderDown)
            {
                return PerformStorageAction_DownloadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: false);
            }

            if (StorageAction == FtpStorageAction.SyncAllDown)
            {
                return PerformStorageAction_DownloadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: true);
            }
            
            // DownloadAppend uses the same flags as SyncFolderDown, with append set as well.
            if (StorageAction == FtpStorageAction.DownloadAppend)
            {
                return PerformStorageAction_DownloadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: false, append: true);
            }
            // SyncAllDownAppend is SyncAllDown with append set.
            if (StorageAction == FtpStorageAction.SyncAllDownAppend)
            {
                return PerformStorageAction_DownloadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: true, append: true);
            }

            // The upload branches mirror the download ones flag for flag, with the same pattern of
            // includeDirs, includeFiles and append.
            if (StorageAction==FtpStorageAction.Upload)
            {
                return PerformStorageAction_UploadBlob(sourcePath, targetPath, helper, DeleteSourceWhenDone,
                    includeDirs: false, includeFiles: false);
            }

            if (StorageAction == FtpStorageAction.SyncFolderUp)
            {
                return PerformStorageAction_UploadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: false);
            }

            if (StorageAction == FtpStorageAction.SyncAllUp)
            {
                return PerformStorageAction_UploadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: true);
            }

            // UploadAppend uses the same flags as SyncFolderUp, with append set as well.
            if (StorageAction == FtpStorageAction.UploadAppend)
            {
                return PerformStorageAction_UploadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: false, append: true);
            }

            if (StorageAction == FtpStorageAction.SyncAllUpAppend)
            {
                return PerformStorageAction_UploadBlob(sourcePath, targetPath, helper,
                    DeleteSourceWhenDone, includeDirs: true, includeFiles: true, append: true);
            }

            if (StorageAction == FtpStorageAction.DeleteFiles)
            {
                // Delete, move, rename and delete-folder all pass SafeOperation. The other actions
                // do not.
                return PerformStorageAction_DeleteBlob(sourcePath, targetPath, helper,SafeOperation);
            }

            if (StorageAction == FtpStorageAction.MoveFile)
            {
                // true selects move. This task has no separate copy action.
                return PerformStorageAction_CopyOrMoveBlob(sourcePath, targetPath, helper, true, SafeOperation);
            }

            if (StorageAction == FtpStorageAction.CreateFolder)
            {
                // The final flag is false here and true for CreateFolderIfNotExists. That flag is
                // the only difference between the two branches.
                return PerformStorageAction_CreateBucket(sourcePath, helper, false);
            }

            if (StorageAction == FtpStorageAction.CreateFolderIfNotExists)
            {
                return PerformStorageAction_CreateBucket(sourcePath, helper, true);
            }

            if (StorageAction == FtpStorageAction.DeleteFolder)
            {
                return PerformStorageAction_DeleteBucket(sourcePath, helper, SafeOperation);
            }

            if (StorageAction == FtpStorageAction.RenameFile)
            {
                return PerformStorageAction_RenameBlob(sourcePath, targetPath, helper,SafeOperation);
            }

            if (StorageAction == FtpStorageAction.CreateNewFile)
            {
                // The arguments are swapped here: the target path comes first and the untrimmed
                // source value second.
                return PerformStorageAction_CreateNewFile(targetPath, sourcePath, helper, false);
            }
            else if (StorageAction == FtpStorageAction.InfoFileExists)
            {
                // All the Info* actions share one method and differ only in the FileCheckFunction
                // they pass. The trailing argument is null in every case.
                return PerformStorageAction_GetFileProps(sourcePath,helper,FileCheckFunction.Exist,null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileExtension)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.Extension, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileModifiedDate)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.ModifiedDate, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileCreatedDate)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.CreatedDate, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileCreatedOrModifiedDate)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.CreatedOrModifiedDate, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileSize)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.Size, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileContentType)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.ContentType, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFolderExists)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.FolderExists, null);
            }
            else if (StorageAction == FtpStorageAction.InfoFileCount)
            {
                return PerformStorageAction_GetFileProps(sourcePath, helper, FileCheckFunction.Count, null);
            }
            else if (StorageAction == FtpStorageAction.GetFileList)
            {
                // The file and folder lists use separate methods, both with the source path only.
                return PerformStorageAction_GetFileListAsDataTable(sourcePath, helper);
            }
            else if (StorageAction == FtpStorageAction.GetFolderList)
            {
                return PerformStorageAction_GetFolderListAsDataTable(sourcePath, helper);
            }
            else if (StorageAction == FtpStorageAction.InfoPathLatest)
            {
                // true asks for the latest path, and false in the branch below asks for the
                // oldest.
                return PerformStorageAction_GetFilePathLatestOrOldest(sourcePath, helper,true);
            }
            else if (StorageAction == FtpStorageAction.InfoPathOldest)
            {
                return PerformStorageAction_GetFilePathLatestOrOldest(sourcePath, helper, false);
            }

            // An action value that matches no branch lands here. Execute turns the exception into
            // a Failure result.
            throw new NotSupportedException();
        }

        private bool PerformStorageAction_GetFolderListAsDataTable(string sourcePath, FtpStorageHelper helper)
        {
            // The source connection is looked up by name and acquired with no transaction. The
            // as-cast means a connection of another type also ends up null.
            var connection = Connections[SourceStorageConnection].AcquireConnection(null) as FtpStorageConnection;
            if (connection == null)
            {
                // A missing connection and a connection of the wrong type both raise this same
                // exception, naming the property.
                throw new ArgumentNullException("SourceStorageConnection");
            }

            // The spec is built from the connection's own path delimiter and the task's Recursive
            // setting, with overwrite mode fixed at Overwrite.
            FileSpecs spec = GetStorageFileSpec(false, false, sourcePath, connection.PathDelimiter, Recursive, OverwriteAction.Overwrite, false, false, false, true, false);
            // A path without a wildcard pattern gets EnsureEndsWithSlash, so it is listed as a
            // folder rather than matched as a name.
            if (!spec.HasPattern)
            {
                spec.EnsureEndsWithSlash();
            }

            DataTable table = helper.GetFolderListAsDataTable(connection, spec, true, 0);
            // The folder list reaches the package only through ResultVariable, which Validate
            // requires for actions that need a result variable.
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, table, true);
            return true;
        }

    }
}
