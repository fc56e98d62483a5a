/*
 * Runs one chosen Azure Blob Storage operation as an SSIS control-flow task, such as a download or
 * upload in several sync variants, a copy, move, rename or delete, container creation or
 * permission, a property read or a listing. The StorageAction property drives both stages.
 * Validate asks AzureStorageHelper.ParseStorageAction which inputs the action uses and checks the
 * matching connections and paths. At run time Execute checks the license, then
 * ExecuteStorageAction resolves the source and target paths, sets up one AzureStorageHelper and
 * hands it to the method for that action. Release runs in a finally block after every attempt.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Ssis;
using TelriTor.Azure.Storage;
using TelriTor.Azure;
using TelriTor.Common.Connectivity;
using System.IO;
using System.Collections.Generic;
using System.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    /// <summary>
    /// These attributes register the class with SSIS as a task, with its display name, designer UI
    /// type and icon. EditorBrowsableState.Never hides the class from editor IntelliSense.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]

    [DtsTask(TaskContact = "Azure Blob Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        DisplayName = "ZS Azure Blob Storage Task",
        UITypeName = "TelriTor.PowerPack.Task.AzureStorageTask.AzureStorageTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150",
        IconResource = "TelriTor.PowerPack.Resources.Task.AzureStorageTask.ico")]
    [Guid("B37FA534-6673-48B4-9E51-02B4A42E2BEA")]
    public class AzureStorageTask : CloudStorageTaskBase
    {
        /// <summary>
        /// The base constructor gets the task name and contact text. SetDefaults then gives a new
        /// task DownloadBlob as its action.
        /// </summary>
        public AzureStorageTask()
            : base("Azure Blob Storage Task", "Azure Blob Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support")
        {
            // SetDefaults is sealed in this class, so the call from the constructor runs this
            // class's version, which applies the base defaults first.
            SetDefaults();
        }


        /// <summary>
        /// Holds the operation that Validate and ExecuteStorageAction branch on. It keeps the
        /// enum's zero value until SetDefaults assigns DownloadBlob.
        /// </summary>
        AzureStorageAction _storageAction;
        /// <summary>
        /// Given to the helper as DefaultPermission for blobs the task creates or updates. Nothing
        /// in this class sets it, so it stays at the enum's zero value unless assigned through the
        /// property.
        /// </summary>
        AzureStoragePermission _permission;
        bool _isStorageAction = true;

        [Category("Settings"), TaskPropertyAttribute]
        [Description("Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.")]
        public AzureStorageAction StorageAction
        {
            get { return _storageAction; }
            set { _storageAction = value; }
        }

        [Category("Security"), TaskPropertyAttribute]
        [Description("Specifies permission for new/updated blob")]
        public AzureStoragePermission Permission
        {
            get { return _permission; }
            set { _permission = value; }
        }

        protected override sealed void SetDefaults()
        {
            base.SetDefaults();
            StorageAction = AzureStorageAction.DownloadBlob;

        }

        /// <summary>
        /// The base initialization runs first. The custom log entry is then registered so package
        /// logging can list and select it.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events,
            IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add("Azure Blob Storage Task", "Task is used for working with azure blob storage", DTSLogEntryFrequency.Occasional);
        }

        /// <summary>
        /// Each check that applies to the current StorageAction sets foundError, and later checks
        /// still run, so several problems can be reported in one pass. When the try block
        /// completes, the result comes only from foundError. An exception becomes an error event
        /// and Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            _isStorageAction = true;

            bool foundError = false;

            try
            {

                bool isSourcePathApplicable, isTargetPathApplicable, isTargetActionApplicable;
                bool isSourceDeleteApplicable = false, isTargetConnApplicable = false, isContainerApplicable = false, isFinderApplicable = false, isRecursiveApplicable = false, isMaskApplicable = false;

                // Of the flags filled here, this method reads only isSourcePathApplicable,
                // isTargetPathApplicable and isTargetActionApplicable.
                AzureStorageHelper.ParseStorageAction(StorageAction, out isSourcePathApplicable, out isTargetPathApplicable, out isTargetActionApplicable, out isSourceDeleteApplicable, out isTargetConnApplicable, out isContainerApplicable, out isFinderApplicable, out isRecursiveApplicable, out isMaskApplicable);

                // The action is passed as its numeric value to the shared cloud helper.
                // ValidateBase then uses the answer to decide whether a result variable must be
                // configured.
                bool resultVariableIsRequired = CloudStorageHelper.ActionRequiresResultVariable((int)StorageAction);

                if (ValidateBase(connections, varDispenser, events, log, resultVariableIsRequired) == DTSExecResult.Failure)
                {
                    foundError = true;
                }

                // The source storage connection is validated only when the action's flags say the
                // source path does not apply.
                if (!isSourcePathApplicable)
                {
                    if (ValidateConnection(connections, varDispenser, events, log,
                        SourceStorageConnection, @"Source") == DTSExecResult.Failure)
                    {
                        foundError = true;
                    }
                }

                // The target connection is checked only when no error has been found yet, the
                // action has a target step and the target path does not apply. A failed source
                // check therefore skips this check.
                if (!foundError && !isTargetPathApplicable && isTargetActionApplicable)
                {
                    if (ValidateConnection(connections, varDispenser, events, log,
                        TargetStorageConnection, @"Target") == DTSExecResult.Failure)
                    {
                        foundError = true;
                    }
                }

                if (isSourcePathApplicable)
                {
                    // The last argument is true only for CreateNewFile, which is also the one
                    // action whose source value ExecuteStorageAction leaves untrimmed.
                    if (ValidatePathSelection(connections, varDispenser, events, log,
                        "Source Path", SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, true, StorageAction == AzureStorageAction.CreateNewFile) == DTSExecResult.Failure)
                    {
                        foundError = true;
                    }
                }

                if (isTargetPathApplicable && isTargetActionApplicable)
                {
                    if (ValidatePathSelection(connections, varDispenser, events, log,
                        "Target Path", TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, true, false) == DTSExecResult.Failure)
                    {
                        foundError = true;
                    }
                }

                if (foundError) return DTSExecResult.Failure;
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                FireError(ex);
                result = DTSExecResult.Failure;
            }
            return result;
        }

        /// <summary>
        /// The license check runs after the base execution step and before any storage work. It
        /// accepts any of the four listed license types.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Azure, LicenseType.AzureV2, LicenseType.Trial, LicenseType.ProAzure));
            return ExecuteStorageAction(connections, varDispenser, events, log);
        }

        /// <summary>
        /// Resolves the paths, configures a new helper and calls exactly one action method chosen
        /// by StorageAction. Any exception, including the one thrown for an unsupported action, is
        /// reported with stack details and turned into Failure.
        /// </summary>
        DTSExecResult ExecuteStorageAction(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            _isStorageAction = true;

            try
            {
                // PreExecute runs inside the try block, so a failure there is reported like any
                // other and still reaches Release.
                PreExecute(connections, varDispenser, events, log);
                AzureStorageHelper s = new AzureStorageHelper();

                // The helper's log level is copied only when the task logs at Debug or above.
                // Otherwise the helper keeps its own default.
                if (LogLevel >= LogDetailLevel.Debug)
                    s.LogLevel = LogLevel;

                s.DefaultPermission = Permission; //Set Default Blob permission

                // Applies the shared base-class metadata settings to the helper before any action
                // uses it.
                SetCommonMetaOptions(s);

                // Progress notifications raised by this local helper are routed to
                // OnNotifyStorageAction while the action runs.
                s.NotifyStorageAction += OnNotifyStorageAction;


                // The access mode picks where the path comes from: the direct value, the variable
                // or the connection. The result is cast to string, so the source must yield a
                // string or null.
                string sourcePath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode
                      , SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser);


                string targetPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode
                     , TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser);

                // For CreateNewFile the source value is passed on as the second argument of
                // PerformStorageAction_CreateNewFile, so its whitespace is kept. Any other
                // action's path is trimmed, so " box/a.txt " becomes "box/a.txt". A null path
                // stays null.
                if (StorageAction != AzureStorageAction.CreateNewFile && sourcePath != null) sourcePath = sourcePath.Trim();

                if (targetPath != null) targetPath = targetPath.Trim();



                // The download and upload variants differ only in flags. The plain action has no
                // sync; V2 syncs; V3 also retains folder structure; V6 adds sync-with-delete; V7
                // sets all three. All of them pass DeleteSourceWhenDone unchanged.
                if (StorageAction == AzureStorageAction.DownloadBlob) //Download Blob - Simple
                {
                    PerformStorageAction_DownloadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: false, retainFolderStructure: false, enableSyncWithDelete: false);
                }
                else if (StorageAction == AzureStorageAction.UploadBlob)
                {
                    PerformStorageAction_UploadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: false, retainFolderStructure: false, enableSyncWithDelete: false);
                }
                else if (StorageAction == AzureStorageAction.DownloadBlobV2) //Download Blob - Adv
                {
                    PerformStorageAction_DownloadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: false, enableSyncWithDelete: false);
                }
                else if (StorageAction == AzureStorageAction.DownloadBlobV3) //Download Blob - Adv + ACL
                {
                    PerformStorageAction_DownloadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: true, enableSyncWithDelete: false);
                }
                else if (StorageAction == AzureStorageAction.DownloadBlobV6) //Download Blob - Adv + Meta
                {
                    PerformStorageAction_DownloadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: false, enableSyncWithDelete: true);
                }
                else if (StorageAction == AzureStorageAction.DownloadBlobV7) //Download Blob - Adv + ACL + Meta
                {
                    PerformStorageAction_DownloadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: true, enableSyncWithDelete: true);
                }
                else if (StorageAction == AzureStorageAction.UploadBlobV2)
                {
                    PerformStorageAction_UploadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: false, enableSyncWithDelete: false);
                }
                else if (StorageAction == AzureStorageAction.UploadBlobV3)
                {
                    PerformStorageAction_UploadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: true, enableSyncWithDelete: false);
                }
                else if (StorageAction == AzureStorageAction.UploadBlobV6)
                {
                    PerformStorageAction_UploadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: false, enableSyncWithDelete: true);
                }
                else if (StorageAction == AzureStorageAction.UploadBlobV7)
                {
                    PerformStorageAction_UploadBlob(sourcePath, targetPath, s, DeleteSourceWhenDone, sync: true, retainFolderStructure: true, enableSyncWithDelete: true);
                }
                else if (StorageAction == AzureStorageAction.DeleteBlob)
                {
                    // Delete, copy, move, rename, property-setting and container-deletion actions
                    // all pass the base SafeOperation setting through to their action method.
                    PerformStorageAction_DeleteBlob(sourcePath, targetPath, s, this.SafeOperation);
                }
                else if (StorageAction == AzureStorageAction.CopyBlob)
                {
                    // Copy and move share one method, and its fourth argument selects a move. Both
                    // pass treatPathAsDirectPath false.
                    PerformStorageAction_CopyOrMoveBlob(sourcePath, targetPath, s, false, this.SafeOperation, treatPathAsDirectPath: false);
                }
                else if (StorageAction == AzureStorageAction.CopyExtBlob)
                {
                    PerformStorageAction_CopyExtBlob(sourcePath, targetPath, s, this.SafeOperation);
                }
                else if (StorageAction == AzureStorageAction.MoveBlob)
                {
                    PerformStorageAction_CopyOrMoveBlob(sourcePath, targetPath, s, true, this.SafeOperation, treatPathAsDirectPath: false);
                }
                else if (StorageAction == AzureStorageAction.CreateBucket) //CreateContainer
                {
                    // Creating a container with or without permission uses the same method. Only
                    // the final flag differs.
                    PerformStorageAction_CreateBucket(sourcePath, s,false);
                }
                else if (StorageAction == AzureStorageAction.CreateBucketWithPermission)
                {
                    PerformStorageAction_CreateBucket(sourcePath, s, true);
                }
                else if (StorageAction == AzureStorageAction.DeleteBucket)
                {
                    PerformStorageAction_DeleteBucket(sourcePath, s,this.SafeOperation);
                }
                else if (StorageAction == AzureStorageAction.RenameBlob)
                {

                    PerformStorageAction_RenameBlob(sourcePath, targetPath, s,this.SafeOperation);
                }
                else if (StorageAction == AzureStorageAction.SetFileMetaProperties)
                {
                    ProcessStorageAction_SetFileProps(sourcePath, s,this.SafeOperation);
                }
                else if (StorageAction == AzureStorageAction.SetBucketPermission)
                {
                    ProcessStorageAction_SetContainerPermission(sourcePath, s,this.SafeOperation);
                }
                else if (StorageAction == AzureStorageAction.CreateNewFile)
                {
                    // The argument order is reversed here: the target path comes first and the
                    // untrimmed source value second.
                    PerformStorageAction_CreateNewFile(targetPath, sourcePath, s);
                }
                else if (StorageAction == AzureStorageAction.GetBlobTier)
                    PerformStorageAction_GetFileProps(sourcePath, s, "blobTier");
                else if (StorageAction == AzureStorageAction.ListOfBlobFolders)
                    ProcessStorageAction_GetFolderList(sourcePath, s);
                else if (StorageAction == AzureStorageAction.GetBlobContentType)
                    PerformStorageAction_GetFileProps(sourcePath, s, "contentType");
                else if (StorageAction == AzureStorageAction.GetBlobLastModTime)
                    PerformStorageAction_GetFileProps(sourcePath, s, "lastModifiedTime");
                else if (StorageAction == AzureStorageAction.GetBlobSize)
                    PerformStorageAction_GetFileProps(sourcePath, s, "size");
                else if (StorageAction == AzureStorageAction.GetBlobContent)
                    PerformStorageAction_GetFileProps(sourcePath, s, AzureStorageMetaOptions.DefaultString);
                else if (StorageAction == AzureStorageAction.GetBlobContentMD5)
                    PerformStorageAction_GetFileProps(sourcePath, s, "contentMD5");
                else if (StorageAction == AzureStorageAction.GetBlobCreationTime)
                    PerformStorageAction_GetFileProps(sourcePath, s, "creationTime");
                else if (StorageAction == AzureStorageAction.GetBlobLease)
                    PerformStorageAction_GetFileProps(sourcePath, s, "lease");
                else if (StorageAction == AzureStorageAction.GetBlobServiceProperties)
                    PerformStorageAction_GetFileProps(sourcePath, s, "serviceProperties");
                else if (StorageAction == AzureStorageAction.GetBlobServiceStats)
                    PerformStorageAction_GetFileProps(sourcePath, s, "serviceStats");
                else if (StorageAction == AzureStorageAction.GetBlobAndContainerCount)
                    PerformStorageAction_GetFileListAsDataTable(sourcePath, s,false,null,false,true);
                else if (StorageAction == AzureStorageAction.GetBlobPath)
                    PerformStorageAction_GetFilePathLatestOrOldest(sourcePath, s, true);
                else if (StorageAction == AzureStorageAction.GetBlobPathOldest)
                    PerformStorageAction_GetFilePathLatestOrOldest(sourcePath, s,false);
                else
                    throw new Exception("Storage Action - '" + StorageAction.ToString() + "' not supported in this version");

                // Success is returned only when the chosen action method finishes without
                // throwing.
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {

                // Use below method instead of just triggering error event - So we get Stack info and LogLevel will be applied
                FireErrorWithArgs(-1073548540, CommonUtil.GetError(ex, true));

                // Failure is returned instead of rethrowing, so the exception stops here once it
                // has been reported.
                return DTSExecResult.Failure;
            }
            finally
            {
                // Release is in finally, so it runs after success, after a caught error and after
                // an unsupported action alike.
                Release();
            }


        }

        /// <summary>
        /// Lists folders under the source path and stores the DataTable in ResultVariable,
        /// overwriting what it held. The source connection must be an AzureStorageConnection: the
        /// as-cast gives null for any other type, and that null raises ArgumentNullException.
        /// </summary>
        void ProcessStorageAction_GetFolderList(string sourcePath, AzureStorageHelper s)
        {
            AzureStorageConnection conn = Connections[SourceStorageConnection].AcquireConnection(null) as AzureStorageConnection;
            if (conn == null) throw new ArgumentNullException(Constants.CantReadConnInfo);

            // The file spec is split on the connection's own PathDelimiter and built as
            // non-recursive.
            FileSpecs sourceFileSpec = GetStorageFileSpec(false, false, sourcePath, conn.PathDelimiter, recursive: false, overwriteOpt: OverwriteAction.FailIfExists);


            DataTable outputTable = s.GetFolderListAsDataTable(conn, sourceFileSpec, true);

            SsisHelper.SetVariable(VariableDispenser, ResultVariable, outputTable, true);
        }

        /// <summary>
        /// Builds a non-recursive spec for the source path and applies blob properties through the
        /// helper, passing the SafeOperation setting and two fixed true flags.
        /// </summary>
        void ProcessStorageAction_SetFileProps(string sourcePath, AzureStorageHelper s, bool safeOperation)
        {
            AzureStorageConnection conn = Connections[SourceStorageConnection].AcquireConnection(null) as AzureStorageConnection;
            if (conn == null) throw new ArgumentNullException(Constants.CantReadConnInfo);

            FileSpecs sourceFileSpec = GetStorageFileSpec(false, false, sourcePath, conn.PathDelimiter, recursive: false, overwriteOpt: OverwriteAction.FailIfExists);

            s.SetFileProperties(conn, sourceFileSpec, safeOperation, true, true);

        }

        /// <summary>
        /// Sets container permission using the source path spec. The helper receives
        /// AzureStoragePermission.None here, not the task's Permission property.
        /// </summary>
        void ProcessStorageAction_SetContainerPermission(string sourcePath, AzureStorageHelper s, bool safeOperation)
        {
            AzureStorageConnection conn = Connections[SourceStorageConnection].AcquireConnection(null) as AzureStorageConnection;
            if (conn == null) throw new ArgumentNullException(Constants.CantReadConnInfo);

            FileSpecs sourceFileSpec = GetStorageFileSpec(false, false, sourcePath, conn.PathDelimiter, recursive: false, overwriteOpt: OverwriteAction.FailIfExists);

            s.SetContainerPermission(conn, sourceFileSpec, safeOperation, AzureStoragePermission.None);

        }
 

        /// <summary>
        /// Constant true, with no dependence on task state.
        /// </summary>
        public bool IsTask { get { return true; } }
    }
}
