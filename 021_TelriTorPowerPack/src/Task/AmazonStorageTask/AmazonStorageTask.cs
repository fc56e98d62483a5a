/*
 * Runs one configurable Amazon S3 storage action as an SSIS task: uploads, downloads, syncs,
 * copies, moves, deletes, bucket and folder creation, permission changes, and queries whose
 * results go into an SSIS variable. Validate asks AmazonStorageHelper.ParseStorageAction to
 * classify the chosen StorageAction, then checks only the connections and paths that kind of
 * action needs. Execute runs PreExecute and then OnExec, with Release in a finally block. OnExec
 * builds an AmazonStorageHelper from the permission, storage class, encryption mode and resolved
 * encryption key, resolves and trims the source and target paths, and dispatches on StorageAction
 * to base-class PerformStorageAction_* methods or the two local helpers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
using A=TelriTor.PowerPack.Strings;
using B=TelriTor.PowerPack.UIStrings;
    /// <summary>
    /// The DtsTask attribute is what SSIS reads to list the task in the designer: it names the
    /// editor type to load from the UI assembly and the embedded icon resource, and the Guid gives
    /// the class a fixed COM identity.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTaskAttribute(
     TaskContact = "Amazon S3 Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support",
     DisplayName = "ZS Amazon S3 Storage Task",
     UITypeName= "TelriTor.PowerPack.Task.AmazonStorageTask.AmazonStorageTaskUI,TelriTor.PowerPack150.UI," + AutoInfo.TaskUIVersionSuffix,
     TaskType = "DTS150",
     IconResource= "TelriTor.PowerPack.Resources.Task.AmazonStorageTask.ico"
     )]
    [Guid("856E8D6E-F1AA-42EA-AD0E-5EA4D95514ED")]
    public class AmazonStorageTask : CloudStorageTaskBase, IS3StorageAndEncryption
    {
        /// <summary>
        /// Holds the connection manager ID rather than its name; EncryptionKeyFileConnection
        /// converts to and from the name through Connections on every get and set.
        /// </summary>
        string _encryptionKeyFileConnectionId;
        /// <summary>
        /// Set back to true at the start of both Validate and Execute.
        /// </summary>
        bool doValidationSetup = true;
        /// <summary>
        /// Passes the localized task name and UI strings to the base, then applies defaults;
        /// SetDefaults is sealed, so no subclass override can run from this constructor before the
        /// subclass is initialized.
        /// </summary>
        public AmazonStorageTask() : base(A.AmazonStorageTask, B.AmazonStorageTask) { SetDefaults(); }

        /// <summary>
        /// Drives both Validate, which classifies it through ParseStorageAction, and the dispatch
        /// chain in OnExec; SetDefaults starts it at S3_Download.
        /// </summary>
        [Description("Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.")]
        [TaskProperty]
        [Category("Settings")]
        public AmazonStorageAction StorageAction { get; set; }

        [Description("Specifies storage class for Amazon S3 object")]
        [Category("Settings")]
        [TaskProperty]
        public AmazonStorageClass StorageClass { get; set; }

        [Category("Security")]
        [TaskProperty]
        [Description("Specifies encryption mode for Amazon S3 object")]
        public AmazonStorageEncryptionMode EncryptionMode { get; set; }

        /// <summary>
        /// Selects which of EncryptionKey, EncryptionKeyVariable or EncryptionKeyFileConnection
        /// GetEncryptionKey reads when OnExec configures the helper.
        /// </summary>
        [Description("Specifies where encryption key is stored. It can be direct value, stored in SSIS variable or stored in file")]
        [TaskProperty]
        [Category("Security")]
        public ValueAccessMode EncryptionKeyAccessMode { get; set; }

        [TaskProperty]
        [Category("Security")]
        [Description("If encryption key is stored in KMS then set this to Master key ID (i.e alias). If encryption key is provided by customer then set this to key file path.")]
        [PasswordPropertyText]
        public string EncryptionKey { get; set; }

        /// <summary>
        /// Returns the raw property text as stored, not the value resolved through
        /// EncryptionKeyAccessMode; GetEncryptionKey does that resolution.
        /// </summary>
        public string GetEncryptionKeyProperty()
        {
            return EncryptionKey;
        }

        [Category("Security")]
        [Description("Variable name which holds user defined encryption key. If Encryption mode is EncryptServersideUsingKMSMasterKey then store KMS MasterKey alias in variable.")]
        [TaskProperty]
        public string EncryptionKeyVariable { get; set; }

        /// <summary>
        /// Reads and writes go through the connection name while only the ID is persisted in
        /// _encryptionKeyFileConnectionId, so the getter depends on Connections being available.
        /// </summary>
        [Category("Security")]
        [TaskProperty]
        [Description("Connection name or ID which points to file path where user defined encryption key is stored.")]
        public string EncryptionKeyFileConnection { get { return GetConnectionName(Connections, _encryptionKeyFileConnectionId); } set { _encryptionKeyFileConnectionId = GetConnectionID(Connections, value); } }

        [Category("Security")]
        [Description("Specifies canned permission for Amazon S3 object")]
        [TaskProperty]
        public AmazonStoragePermission Permission { get; set; }

        /// <summary>
        /// Passed unparsed to AmazonStorageHelper.SetPermission, together with the Permission enum
        /// name, only by the S3_SetPermission action.
        /// </summary>
        [Category("Security")]
        [Description("Specifies grants for specified user(s). Use vertical bar to split multiple users and use comma to separate multiple permission for each user. \r\nExample: user1=READ+,WRITE+|user2=READ+,WRITE-|user3=FULL \r\nUser can be valid Email of grantee, Uri of grantee,Display name of grantee or Canonical name of grantee\r\nValid permission types are: READ, WRITE, READ_ACP, WRITE_ACP, FULL\r\nSuffix permission type with plus (+) sign to add permission. \r\nSuffix permission type with minus (-) sign to add permission\r\nIf no sign suffixed then it will treated as ADD (+)")]
        [TaskProperty]
        public string Grants { get; set; }

        /// <summary>
        /// Base defaults are applied first so these two assignments win; StorageClass and
        /// Permission keep whatever the base or enum default leaves them at.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            StorageAction = AmazonStorageAction.S3_Download;
            EncryptionMode = AmazonStorageEncryptionMode.NoEncryption;
        }

        /// <summary>
        /// Registers a task-specific log entry with Occasional frequency so the runtime offers it
        /// for logging; the base initialization must run first.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            logEntryInfos.Add(A.AmazonStorageTask, String.Concat(A.SERVICE_MARKER, Environment.NewLine, A.AmazonStorageTask_TaskInfo), DTSLogEntryFrequency.Occasional);
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // This base result is returned only from the catch path; when no exception occurs, the
            // outcome comes solely from the checks below.
            DTSExecResult taskResult = base.Validate(connections, varDispenser, events, log);
            doValidationSetup = true;
            bool error = false;

            try
            {

                bool isSourceAction; bool isTargetAction; bool isKeyAction;
                bool isSourceFolder = false;
                bool isTargetFolder = false;
                bool isPermDeleteAction = false;
                bool isCopyMove;
                bool isCreateBucket; bool isChildItemsResultsAction;
                // Only isSourceAction, isTargetAction and isKeyAction decide the checks below; the
                // other flags are filled in by the same call.
                AmazonStorageHelper.ParseStorageAction(StorageAction, out isSourceAction, out isTargetAction, out isKeyAction
                    , out isSourceFolder, out isTargetFolder, out isPermDeleteAction, out isCopyMove, out isCreateBucket
                    , out isChildItemsResultsAction);


                // Actions that return data, such as lists or property queries, need a result
                // variable, and ValidateBase checks that it is set.
                bool requiresResultVariable = CloudStorageHelper.ActionRequiresResultVariable((int)StorageAction);

                // Failures accumulate in error instead of returning early, so the path checks
                // still run and report their own problems in the same pass.
                if (ValidateBase(connections, varDispenser, events, log, requiresResultVariable) == DTSExecResult.Failure) error = true;

                // When the action has no source action flag, the source storage connection must be
                // a valid connection manager.
                if (!isSourceAction)
                {
                    if (ValidateConnection(connections, varDispenser, events, log, SourceStorageConnection, A.SourceStorageConnection) == DTSExecResult.Failure)
                        error = true;
                }
                // The target connection is checked only for key actions without a target action
                // flag, and is skipped once an earlier check has failed.
                if (!error && !isTargetAction && isKeyAction)
                {
                    if (ValidateConnection(connections, varDispenser, events, log, TargetStorageConnection, A.TargetStorageConnection) == DTSExecResult.Failure)
                        error = true;
                }

                if (isSourceAction)
                {
                    // The final argument is true only for S3_CreateFolder, matching OnExec, which
                    // leaves the source value untrimmed for that action.
                    if (ValidatePathSelection(connections, varDispenser, events, log, A.SourcePath, SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, true, StorageAction == AmazonStorageAction.S3_CreateFolder) == DTSExecResult.Failure) error = true;
                }

                if (isTargetAction && isKeyAction)
                {
                    if (ValidatePathSelection(connections, varDispenser, events, log, A.TargetPath, TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, true, false) == DTSExecResult.Failure) error = true;
                }


                if (error) return DTSExecResult.Failure;

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception during validation is raised as an error event and turns the result
                // into Failure rather than escaping to the designer.
                FireError(ex);
                taskResult = DTSExecResult.Failure;
            }

            return taskResult;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            // The base execution and the license check run before the try block, so they come
            // before PreExecute or any storage work.
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false,GetLicenseTypes(LicenseType.SSIS_Task, LicenseType.SSIS_S3Task, LicenseType.Unknown, Assembly.GetExecutingAssembly().FullName) , LicenseType.Unknown);
            doValidationSetup = true;

            try
            {
                // OnExec's bool result is ignored; success means only that no exception escaped,
                // since every failure path in the dispatch throws.
                PreExecute(connections, varDispenser, events, log);
                OnExec();
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Every exception becomes one error event with a message formatted by
                // CommonUtil.GetError, and the task reports Failure.
                FireErrorWithArgs(-1073548540, CommonUtil.GetError(ex, true, false, false));
                return DTSExecResult.Failure;
            }
            finally
            {
                // Release runs after both success and failure, once OnExec's connections and
                // helper work are finished.
                Release();
            }
        }

        bool OnExec()
        {
            AmazonStorageHelper helper = new AmazonStorageHelper();
            // The helper's log level is copied only at the most detailed setting; below that the
            // helper keeps its own default.
            if (LogLevel >= LogDetailLevel.All) helper.LogLevel = this.LogLevel;
            // The storage class travels as its enum name, and the encryption key is resolved once
            // here, so a variable or file change during the action is not picked up.
            helper.SetDefaults(Permission, StorageClass.ToString(), EncryptionMode, GetEncryptionKey());
            SetCommonMetaOptions(helper);
            // Progress notifications raised by the helper are routed back into the task's own
            // handler.
            helper.NotifyStorageAction += OnNotifyStorageAction;

            // Both paths are resolved for every action, even those that use only the source;
            // either may come back null.
            string source = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser);
            string target = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser);
            
            // S3_CreateFolder keeps its source verbatim, so a value like " reports " keeps its
            // surrounding spaces; every other action trims it.
            if( StorageAction != AmazonStorageAction.S3_CreateFolder)
                if (source != null) source = source.Trim();

            if (target != null) target = target.Trim();

            // Only S3_BlobCount and the recursive S3_FilesList keep this delegate; it reports an
            // error when a connection does not use a region-specific endpoint.
            Action<CloudConnectionBase> storageConnectionEnsure = EnsureConnectionCompatible;

            // Download and the SyncToRemote variants share one path, and Upload and the
            // SyncToLocal variants share another; the fifth argument true switches them into sync
            // mode.
            if (StorageAction == AmazonStorageAction.S3_Download)
            {
                return PerformStorageAction_DownloadBlob(source, target, helper, this.DeleteSourceWhenDone);
            }
            if (StorageAction == AmazonStorageAction.S3_Upload)
            {
                return PerformStorageAction_UploadBlob(source, target, helper, this.DeleteSourceWhenDone);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToRemote)
            {
                return PerformStorageAction_DownloadBlob(source, target, helper, this.DeleteSourceWhenDone, true);
            }
            // In the sync variants, the sixth argument enables deleting items that are missing at
            // the source.
            if (StorageAction == AmazonStorageAction.S3_SyncToRemote_DeleteIfMissingAtSource)
            {
                return PerformStorageAction_DownloadBlob(source, target, helper, this.DeleteSourceWhenDone, true,true);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToRemote_UseCheckSum)
            {
                return PerformStorageAction_DownloadBlob(source, target, helper, this.DeleteSourceWhenDone, true);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToRemote_DeleteIfMissingAtSource_UseCheckSum)
            {
                return PerformStorageAction_DownloadBlob(source, target, helper, this.DeleteSourceWhenDone, true,true);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToLocal)
            {
                return PerformStorageAction_UploadBlob(source, target, helper, this.DeleteSourceWhenDone, true);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToLocal_DeleteIfMissingAtSource)
            {
                return PerformStorageAction_UploadBlob(source, target, helper, this.DeleteSourceWhenDone, true,true);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToLocal_UseCheckSum)
            {
                return PerformStorageAction_UploadBlob(source, target, helper, this.DeleteSourceWhenDone, true);
            }
            if (StorageAction == AmazonStorageAction.S3_SyncToLocal_DeleteIfMissingAtSource_UseCheckSum)
            {
                return PerformStorageAction_UploadBlob(source, target, helper, this.DeleteSourceWhenDone, true,true);
            }
            // Destructive and permission-changing actions receive the SafeOperation flag, which
            // the base methods use for their own handling.
            if (StorageAction == AmazonStorageAction.S3_Delete)
            {
                return PerformStorageAction_DeleteBlob(source, target, helper, this.SafeOperation);
            }
            if (StorageAction == AmazonStorageAction.S3_Copy)
            {
                // The fourth argument separates copy (false) from move (true); otherwise both
                // actions take the same path.
                return PerformStorageAction_CopyOrMoveBlob(source, target, helper, false, this.SafeOperation);
            }
            if (StorageAction == AmazonStorageAction.S3_Move)
            {
                return PerformStorageAction_CopyOrMoveBlob(source, target, helper, true, this.SafeOperation);
            }
            if (StorageAction == AmazonStorageAction.S3_CreateBucket)
            {
                // The third argument is true only for S3_CreateBucketIfNotExists, letting an
                // existing bucket pass instead of being treated as a new creation.
                return PerformStorageAction_CreateBucket(source, helper, false);
            }
            if (StorageAction == AmazonStorageAction.S3_CreateBucketIfNotExists)
            {
                return PerformStorageAction_CreateBucket(source, helper, true);
            }
            if (StorageAction == AmazonStorageAction.S3_DeleteBucket)
            {
                return PerformStorageAction_DeleteBucket(source, helper, this.SafeOperation);
            }
            if (StorageAction == AmazonStorageAction.S3_Rename)
            {
                return PerformStorageAction_RenameBlob(source, target, helper, this.SafeOperation);
            }
            // The argument order is swapped here: target goes first, and the untrimmed source is
            // passed as the path of the new folder.
            if (StorageAction == AmazonStorageAction.S3_CreateFolder)
            {
                string path = source;
                return PerformStorageAction_CreateNewFile(target, path, helper);
            }
            if (StorageAction == AmazonStorageAction.S3_SetPermission)
            {
                return setPermissionStorageAction(source, helper, this.SafeOperation);
            }
            // Single-value queries share one method and differ only in the GetFileProps selector;
            // the base writes the value into the result variable.
            if (StorageAction == AmazonStorageAction.S3_Exists)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.Exists);
            }
            if (StorageAction == AmazonStorageAction.S3_GetMD5)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.MD5);
            }
            if (StorageAction == AmazonStorageAction.S3_FileSize)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.Size);
            }
            if (StorageAction == AmazonStorageAction.S3_BlobCount)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.BlobCount, storageConnectionEnsure);
            }
            if (StorageAction == AmazonStorageAction.S3_GetClassName)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.StorageClassName);
            }
            if (StorageAction == AmazonStorageAction.S3_GetTags)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.TagsDataTable);
            }
            if (StorageAction == AmazonStorageAction.S3_GetPermission)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.PermissionDataTable);
            }
            if (StorageAction == AmazonStorageAction.S3_GetModifiedDate)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.ModifiedDate);
            }
            if (StorageAction == AmazonStorageAction.S3_BucketExists)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.BucketExists);
            }
            if (StorageAction == AmazonStorageAction.S3_FileCount)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.FileCount);
            }
            if (StorageAction == AmazonStorageAction.S3_FolderCount)
            {
                return PerformStorageAction_GetFileProps(source, helper, FileHelper.GetFileProps.FolderCount);
            }
            // false picks the oldest blob path and true the latest.
            if (StorageAction == AmazonStorageAction.S3_GetOldestBlobPath)
            {
                return PerformStorageAction_GetFilePathLatestOrOldest(source, helper, false);
            }
            if (StorageAction == AmazonStorageAction.S3_GetLatestBlobPath)
            {
                return PerformStorageAction_GetFilePathLatestOrOldest(source, helper, true);
            }
            // Three list actions share one call. Only S3_FilesList is recursive and keeps the
            // region check; for example, S3_FilesAndFoldersList gives recursive false, a null
            // delegate and a results flag of false, since that flag is true only for
            // S3_FilesListResults.
            if (StorageAction == AmazonStorageAction.S3_FilesList || StorageAction == AmazonStorageAction.S3_FilesListResults || StorageAction == AmazonStorageAction.S3_FilesAndFoldersList  )
            {

                bool recursive = StorageAction == AmazonStorageAction.S3_FilesList;

                if (!recursive)
                {
                    storageConnectionEnsure = null;
                }

                return PerformStorageAction_GetFileListAsDataTable(source, helper, recursive, storageConnectionEnsure, StorageAction == AmazonStorageAction.S3_FilesListResults, true);
            }
            if (StorageAction == AmazonStorageAction.S3_FoldersList)
            {
                return folderListStorageAction(source, helper);
            }
            // An enum value with no branch ends here, and Execute turns the exception into a
            // Failure result.
            throw new NotSupportedException();
        }



        #region Helper methods

        /// <summary>
        /// Picks the direct value, the variable or the file connection according to
        /// EncryptionKeyAccessMode, passing ReadVariable and GetConnectionString as callbacks so
        /// the utility can read variables and connection strings.
        /// </summary>
        string GetEncryptionKey()
        {
 
            return SsisCommonUtil.GetSelectedValue(EncryptionKeyAccessMode, EncryptionKey, EncryptionKeyVariable, EncryptionKeyFileConnection, ReadVariable, GetConnectionString);
        }

        /// <summary>
        /// Needs the source connection to be an AmazonStorageConnection; the "as" cast yields null
        /// for any other connection type, which is then rejected with ArgumentNullException before
        /// the folder listing is stored in the result variable.
        /// </summary>
        bool folderListStorageAction(string path, AmazonStorageHelper helper)
        {
            AmazonStorageConnection storageConn = (Connections[SourceStorageConnection].AcquireConnection(null)) as AmazonStorageConnection;
            if (storageConn == null) throw new ArgumentNullException("ConnectionManager is Null");
            // The path is split using the connection's own delimiter, with the same argument list
            // that setPermissionStorageAction uses, so both interpret a path the same way.
            FileSpecs fileSpec = GetStorageFileSpec(false, false, path, storageConn.PathDelimiter, false, OverwriteAction.Overwrite, false, false, false, true, true);


            DataTable tbl = helper.GetFolderListAsDataTable(storageConn, fileSpec, true);
            SsisHelper.SetVariable(VariableDispenser, this.ResultVariable, tbl, true);

            return true;
        }

        /// <summary>
        /// A null connection is skipped; a connection without a region-specific endpoint reports
        /// the non-region error message.
        /// </summary>
        void EnsureConnectionCompatible(CloudConnectionBase conn)
        {
            if (conn != null)
            {
                if (conn.UseRegionSpecificEndpoint == false)
                    FireError(A.Amazon_NonRegionEx_ErrorMessage);
            }
        }

        /// <summary>
        /// Accepts any CloudConnectionBase, unlike folderListStorageAction. OnExec never passes
        /// isRecursive, so permissions apply non-recursively, and the method returns true whenever
        /// SetPermission does not throw.
        /// </summary>
        bool setPermissionStorageAction(string path, AmazonStorageHelper helper, bool safeOperation, bool isRecursive=false)
        {
            CloudConnectionBase storageConn = (Connections[SourceStorageConnection].AcquireConnection(null)) as CloudConnectionBase;
            if (storageConn == null) throw new ArgumentNullException("ConnectionManager is Null");
            FileSpecs fileSpec = GetStorageFileSpec(false, false, path, storageConn.PathDelimiter, false, OverwriteAction.Overwrite, false, false, false, true, true);

            helper.SetPermission((ICloudStorageConnection)storageConn, fileSpec, Permission.ToString(), Grants, null, safeOperation, isRecursive);

            return true;
        }

        #endregion
    }

}
