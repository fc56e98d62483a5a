/*
 * Runs one Amazon S3 storage action chosen by StorageAction inside an SSIS package, such as
 * download, upload, sync, mirror, copy, move, delete, bucket management, permission changes,
 * file-property lookups or listings. Validate asks AmazonStorageHelper.ParseStorageAction which
 * sides of the action are in use, then checks connections and path selections only for those
 * sides. Execute calls PreExecute before PerformAction and always calls Release afterward, even on
 * failure. PerformAction builds a fresh helper from the task's permission, storage class,
 * encryption mode and resolved key, resolves and trims the paths, and hands them to the base-class
 * routine for the chosen action.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using System.ComponentModel;
using TelriTor.Data.SSIS;
using TelriTor.Common;
using TelriTor.Common.Logging;
using System.Runtime.InteropServices;
using TelriTor.AWS.Database.AmazonDynamoDB;
using TelriTor.Common.Connectivity;
using TelriTor.AWS;
using TelriTor.AWS.Storage;
using TelriTor.Common.Cloud;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    /// <summary>
    /// Registers the class as an SSIS task; the designer shows it under this display name and icon
    /// and opens the UI type named here as its editor.
    /// </summary>
    [DtsTask
    (
        TaskContact = "Amazon S3 Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        DisplayName = "ZS Amazon S3 Storage Task",
        IconResource = "TelriTor.PowerPack.Resources.Task.AmazonStorageTask.ico",
        UITypeName = "TelriTor.PowerPack.Task.AmazonStorageTask.AmazonStorageTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110"
    )]

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("856E8D6E-F1AA-42EA-AD0E-5EA4D95514ED")]

    public class AmazonStorageTask : CloudStorageTaskBase,IS3StorageAndEncryption
    {
        bool val = true;

        /// <summary>
        /// Backing fields for the task properties below; SetDefaults sets only action and enc_mode,
        /// so the others keep their type defaults until the designer or the package sets them.
        /// </summary>
        AmazonStorageAction action;
        AmazonStorageClass _class;
        AmazonStorageEncryptionMode enc_mode;
        ValueAccessMode encKeyAccMode;
        string encKey;
        string encKeyVar;
        string encKeyFile;
        AmazonStoragePermission perm;
        string grants;
        
        /// <summary>
        /// The base class receives the display name and default description, and SetDefaults then
        /// puts the action and encryption settings in their starting state.
        /// </summary>
        public AmazonStorageTask() : base(Res.Amazon_Name, Res.Amazon_DefaultDesc)
        {
            SetDefaults();
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.")]
        public AmazonStorageAction StorageAction { get { return action; } set { action = value; } }

        [TaskProperty]
        [Description("Specifies storage class for Amazon S3 object")]
        [Category("Settings")]
        public AmazonStorageClass StorageClass { get { return _class; } set { _class = value; } }

        [Category("Security")]
        [TaskProperty]
        [Description("Specifies encryption mode for Amazon S3 object")]
        public AmazonStorageEncryptionMode EncryptionMode { get { return enc_mode; } set { enc_mode = value; } }

        [Description("Specifies where encryption key is stored. It can be direct value, stored in SSIS variable or stored in file")]
        [TaskProperty]
        [Category("Security")]
        public ValueAccessMode EncryptionKeyAccessMode { get { return encKeyAccMode; } set { encKeyAccMode = value; } }

        /// <summary>
        /// PasswordPropertyText makes the property grid mask this value; it is read directly only
        /// when EncryptionKeyAccessMode selects a direct value (see EncKey).
        /// </summary>
        [TaskProperty]
        [Category("Security")]
        [Description("If encryption key is stored in KMS then set this to Master key ID (i.e alias). If encryption key is provided by customer then set this to key file path.")]
        [PasswordPropertyText]
        public string EncryptionKey { get { return encKey; } set { encKey = value; } }
        /// <summary>
        /// Returns the raw stored property, not the value resolved through EncryptionKeyAccessMode
        /// as EncKey does, so a variable or file mode yields the stored text, not the key.
        /// </summary>
        public string GetEncryptionKeyProperty()
        {
            return EncryptionKey;
        }

        [TaskProperty]
        [Description("Variable name which holds user defined encryption key. If Encryption mode is EncryptServersideUsingKMSMasterKey then store KMS MasterKey alias in variable.")]
        [Category("Security")]
        public string EncryptionKeyVariable { get { return encKeyVar; } set { encKeyVar = value; } }

        /// <summary>
        /// The setter stores whatever GetConnectionID returns for the given name or ID, and the
        /// getter maps it back through GetConnectionName, so the field keeps the ID form while
        /// callers see a name.
        /// </summary>
        [Category("Security")]
        [Description("Connection name or ID which points to file path where user defined encryption key is stored.")]
        [TaskProperty]
        public string EncryptionKeyFileConnection { get { return GetConnectionName(Connections, encKeyFile); } set { encKeyFile = GetConnectionID(Connections, value); } }

        [Category("Security")]
        [Description("Specifies canned permission for Amazon S3 object")]
        [TaskProperty]
        public AmazonStoragePermission Permission { get { return perm; } set { perm = value; } }

        /// <summary>
        /// This string is not parsed here; it is passed unchanged to helper.SetPermission together
        /// with the Permission name when the action is SetFileOrFolderPermissions.
        /// </summary>
        [Category("Security")]
        [Description(@"Specifies grants for specified user(s). Use vertical bar to split multiple users and use comma to separate multiple permission for each user. 
Example: user1=READ+,WRITE+|user2=READ+,WRITE-|user3=FULL 
User can be valid Email of grantee, Uri of grantee,Display name of grantee or Canonical name of grantee
Valid permission types are: READ, WRITE, READ_ACP, WRITE_ACP, FULL
Suffix permission type with plus (+) sign to add permission. 
Suffix permission type with minus (-) sign to add permission
If no sign suffixed then it will treated as ADD (+)")]
        [TaskProperty]
        public string Grants { get { return grants; } set { grants = value; } }

        /// <summary>
        /// The constructor calls this, and being sealed stops derived classes from overriding a
        /// method that runs during construction. Base defaults are applied first so the two
        /// settings below win over anything the base sets.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            StorageAction = AmazonStorageAction.DownloadBlob;
            EncryptionMode = AmazonStorageEncryptionMode.NoEncryption;
        }



        #region Event handlers / Core methods
        /// <summary>
        /// Adding a log entry under the task name lets package logging enable this task's custom
        /// entries; Consistent marks them as logged at a steady rate.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(Res.Amazon_Name, Res.Amazon_Name, DTSLogEntryFrequency.Consistent);
        }

        /// <summary>
        /// Checks are collected into hasSourceErr instead of returning at the first failure, so one
        /// validation pass can report several problems to the designer.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);
            val = true; // By default validation is true

            bool hasSourceErr = false;

            try
            {
                bool isListAction; //List action can also be source target
                bool isSourceTarget; //List action can also be source target
                bool isSourceActive = false;
                bool isTargetActive = false;
                bool isListFolderAction = false;
                bool isCreateFolderAction = false;
                bool isGetFilePropActions = false;
                bool isSingleResultActions = false;
                bool isFolderPropActions;

                // The flags filled here decide which of the connection and path checks below run;
                // a single action value can set several of them at once.
                AmazonStorageHelper.ParseStorageAction(StorageAction, out isListAction, out isSourceTarget, out isTargetActive, out isSourceActive,out isListFolderAction, out isGetFilePropActions, out isCreateFolderAction, out isSingleResultActions, out isFolderPropActions);

                // Actions that produce output need a result variable, and ValidateBase is told so
                // here.
                bool requiresResult = CloudStorageHelper.ActionRequiresResultVariable((int)StorageAction);

                //Validate
                if (ValidateBase(connections, varDispenser, events, log, requiresResult) == DTSExecResult.Failure)
                {
                    hasSourceErr = true;
                }

                //Check connection on source side if required
                if (!isListAction && ValidateConnection(connections, varDispenser, events, log, this.SourceStorageConnection, "Source Connection") == DTSExecResult.Failure)
                {
                    hasSourceErr = true;
                }

                //Check connection on target side if required
                if (!hasSourceErr && !isSourceTarget && isTargetActive)
                {
                    if (ValidateConnection(connections, varDispenser, events, log, this.TargetStorageConnection, "Target Connection") == DTSExecResult.Failure)
                    {
                        hasSourceErr = true;
                    }
                }

                //Check File selection on source side if required
                if (isListAction)
                {
                    // The last argument is true only for CreateNewFile_Write, so that action's
                    // source selection is validated differently from the other list actions.
                    if (ValidatePathSelection(connections, varDispenser, events, log, "Source File/Folder", this.SourcePathAccessMode, this.SourcePathValue, this.SourcePathVariable, this.SourcePathConnection, true, StorageAction == AmazonStorageAction.CreateNewFile_Write) == DTSExecResult.Failure)
                    {
                        hasSourceErr = true;
                    }
                }
                
                //Check File selection on target side if required
                if (isSourceTarget && isTargetActive)
                {
                    if (ValidatePathSelection(connections, varDispenser, events, log, "Target File/Folder", this.TargetPathAccessMode, this.TargetPathValue, this.TargetPathVariable, this.TargetPathConnection, true, false) == DTSExecResult.Failure)
                    {
                        hasSourceErr = true;
                    }
                }


                if (hasSourceErr) return DTSExecResult.Failure;

                return DTSExecResult.Success;
            }
            catch (Exception ex)// handle exception
            {
                FireError(ex);
                result = DTSExecResult.Failure;
            }
            return result;
        }
        
        /// <summary>
        /// The license check runs before any storage work. PerformAction's boolean is not used, so
        /// any return from it counts as Success, and only an exception produces Failure.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Starter, LicenseType.Professional, LicenseType.None, Settings.Default.ZappyPowerPackLicenseCodes), LicenseType.None, false);
            val = true;
            try
            {
                PreExecute(connections, varDispenser, events, log);
                bool resultVal = PerformAction();
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // The exception text goes out as one formatted error under a fixed event code, and
                // the task then returns Failure, not rethrowing.
                FireErrorWithArgs(-1073548540, CommonUtil.GetError(ex, true, false, false));
                return DTSExecResult.Failure;
            }
            finally
            {
                // Release runs whether PerformAction succeeded or threw, so resources taken in
                // PreExecute are given back on both paths.
                Release();
            }
        }
        

        #endregion
        /// <summary>
        /// A new helper is built on each execution, so settings and the event subscription from one
        /// run do not carry over to the next.
        /// </summary>
        private bool PerformAction()
        {
            AmazonStorageHelper helper = new AmazonStorageHelper();
            // The task's log level is copied only at Debug or above; at lower levels the helper
            // keeps its own default.
            if (LogLevel >= LogLevel.Debug) helper.LogLevel = LogLevel;
            // EncKey is resolved here, at run time, so a key held in a variable or file is read
            // with its current value.
            helper.SetDefaults(Permission, StorageClass.ToString(), EncryptionMode, EncKey);


            SetCommonMetaOptions(helper);

            // Notifications raised by the helper while it works are routed to the task's
            // OnNotifyStorageAction handler.
            helper.NotifyStorageAction += OnNotifyStorageAction;

            string source, destination;

            // Each path can come from a direct value, a variable or a connection, depending on its
            // access mode; either result may be null, hence the null checks before trimming.
            source = (string)SsisHelper.GetValueForSelectedAccessMode(this.SourcePathAccessMode, this.SourcePathValue, this.SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser, false);
            destination = (string)SsisHelper.GetValueForSelectedAccessMode(this.TargetPathAccessMode, this.TargetPathValue, this.TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser, false);

            // For CreateNewFile_Write the source value is passed as the second argument after
            // destination and is left untrimmed, so its leading and trailing whitespace is kept.
            if (StorageAction != AmazonStorageAction.CreateNewFile_Write && source != null) source = source.Trim();
            if (destination != null) destination = destination.Trim();

            // This check is passed only to GetFilePermissions and GetFileListVariableDest; it
            // reports an error when the connection does not use region-specific endpoints.
            Action<CloudConnectionBase> conVerify = VerifyRegionConnectionConfig;

            // The last three flags of the download and upload calls follow the action names. All
            // are false for the plain action. The first is true for every Sync and Mirror variant,
            // the second only for UpdateNew variants, and the third only for Mirror variants.
            // DownloadBlob_MirrorUpdateNew, for example, passes true, true, true.
            switch (StorageAction)
            {
                case AmazonStorageAction.DownloadBlob:
                    return PerformStorageAction_DownloadBlob(source, destination, helper, DeleteSourceWhenDone, false, false, false);
                case AmazonStorageAction.UploadBlob:
                    return PerformStorageAction_UploadBlob(source, destination, helper, DeleteSourceWhenDone, false, false, false);
                case AmazonStorageAction.DownloadBlob_SyncNew:
                    return PerformStorageAction_DownloadBlob(source, destination, helper, DeleteSourceWhenDone, true, false, false);
                case AmazonStorageAction.DownloadBlob_SyncUpdateNew:
                    return PerformStorageAction_DownloadBlob(source, destination, helper, DeleteSourceWhenDone, true, true, false);
                case AmazonStorageAction.DownloadBlob_MirrorNew:
                    return PerformStorageAction_DownloadBlob(source, destination, helper, DeleteSourceWhenDone, true, false, true);
                case AmazonStorageAction.DownloadBlob_MirrorUpdateNew:
                    return PerformStorageAction_DownloadBlob(source, destination, helper, DeleteSourceWhenDone, true, true, true);
                case AmazonStorageAction.UploadBlob_SyncNew:
                    return PerformStorageAction_UploadBlob(source, destination, helper, DeleteSourceWhenDone, true, false, false);
                case AmazonStorageAction.UploadBlob_SyncUpdateNew:
                    return PerformStorageAction_UploadBlob(source, destination, helper, DeleteSourceWhenDone, true, true, false);
                case AmazonStorageAction.UploadBlob_MirrorNew:
                    return PerformStorageAction_UploadBlob(source, destination, helper, DeleteSourceWhenDone, true, false, true);
                case AmazonStorageAction.UploadBlob_MirrorUpdateNew:
                    return PerformStorageAction_UploadBlob(source, destination, helper, DeleteSourceWhenDone, true, true, true);
                case AmazonStorageAction.DeleteBlob:
                    // Delete, copy, move, rename, bucket deletion and permission changes all
                    // receive SafeOperation; CopyBlob and MoveBlob share one routine and differ
                    // only in the move flag.
                    return PerformStorageAction_DeleteBlob(source, destination, helper, SafeOperation);
                case AmazonStorageAction.CopyBlob:
                    return PerformStorageAction_CopyOrMoveBlob(source, destination, helper, false, SafeOperation, false);
                case AmazonStorageAction.MoveBlob:
                    return PerformStorageAction_CopyOrMoveBlob(source, destination, helper, true, SafeOperation, false);
                case AmazonStorageAction.CreateBucket:
                    return PerformStorageAction_CreateBucket(source, helper, false);
                case AmazonStorageAction.CreateBucket_WithSuccessFileAndMetaFile:
                    return PerformStorageAction_CreateBucket(source, helper, true);
                case AmazonStorageAction.DeleteBucket:
                    return PerformStorageAction_DeleteBucket(source, helper, SafeOperation);
                case AmazonStorageAction.RenameBlob:
                    return PerformStorageAction_RenameBlob(source, destination, helper, SafeOperation);
                case AmazonStorageAction.CreateNewFile_Write:
                    return PerformStorageAction_CreateNewFile(destination, source, helper,false);
                case AmazonStorageAction.SetFileOrFolderPermissions:
                    return PerformStorageAction_SetFileOrFolderPermissions(source, helper, SafeOperation,false);
                case AmazonStorageAction.GetFileExist:
                    // Every single-property lookup shares one routine and differs only in the
                    // result-property name, which picks the value written to the result variable.
                    return PerformStorageAction_GetFileProps(source, helper,Res.RESULT_PROP_FileExist);
                case AmazonStorageAction.GetFileCreationTime:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileCreationDate);
                case AmazonStorageAction.GetFileModifiedTime:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileModifiedDate);
                case AmazonStorageAction.GetFilePermissions:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FilePermissions,conVerify);
                case AmazonStorageAction.GetFileSize:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileSize);
                case AmazonStorageAction.GetFileMD5Hash:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileMD5Hash);
                case AmazonStorageAction.GetFileSHAHash:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileSHAHash);
                case AmazonStorageAction.GetFileCRCHash:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileCRCHash);
                case AmazonStorageAction.GetFileETag:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileETag);
                case AmazonStorageAction.GetFileVersionId:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FileVersionId);
                case AmazonStorageAction.GetFileURI:
                    return PerformStorageAction_GetFileProps(source, helper, Res.RESULT_PROP_FilePath);
                case AmazonStorageAction.GetFilePathLatest:
                    // true asks for the newest matching file path and false for the oldest.
                    return PerformStorageAction_GetFilePathLatestOrOldest(source, helper,true);
                case AmazonStorageAction.GetFilePathOldest:
                    return PerformStorageAction_GetFilePathLatestOrOldest(source, helper, false);
                case AmazonStorageAction.GetFileListDest:
                case AmazonStorageAction.GetFileListVariableDest:
                case AmazonStorageAction.GetFileListPropertyObject:
                    // The three list actions share one call. Only GetFileListVariableDest keeps
                    // the region check, and only GetFileListPropertyObject sets the
                    // property-object flag. GetFileListDest, for example, passes false, null,
                    // false.
                    bool vOnly = StorageAction == AmazonStorageAction.GetFileListVariableDest;
                    if(!vOnly) conVerify = null;
                    return PerformStorageAction_GetFileListAsDataTable(source, helper,vOnly , conVerify, StorageAction == AmazonStorageAction.GetFileListPropertyObject, true);
                case AmazonStorageAction.GetFolderList:
                    return PerformStorageAction_GetFolderList(source, helper);
                default:
                    // An unmapped action throws here; Execute catches the exception, reports it
                    // and returns Failure.
                    throw new NotSupportedException();
            }

        }

        /// <summary>
        /// Resolved again on each read: a direct value returns EncryptionKey, a variable mode reads
        /// EncryptionKeyVariable through ReadVariable, and a file mode goes through
        /// EncryptionKeyFileConnection and GetConnectionString.
        /// </summary>
        private string EncKey
        {
            get
            {
                return SsisCommonUtil.GetSelectedValue(this.EncryptionKeyAccessMode, this.EncryptionKey, this.EncryptionKeyVariable, this.EncryptionKeyFileConnection, ReadVariable, GetConnectionString);
            }
        }

        private bool PerformStorageAction_GetFolderList(string source, AmazonStorageHelper helper)
        {
            // The source connection must be an AmazonStorageConnection; a connection of any other
            // type makes the cast yield null and ends the action with an exception.
            AmazonStorageConnection tsConn = Connections[SourceStorageConnection].AcquireConnection(null) as AmazonStorageConnection;
            if (tsConn == null) throw new ArgumentNullException(Res.Err_CreateConnection);
            
            // The file spec is built with the connection's own path delimiter, so folder
            // boundaries in the source path are read the way that connection splits them.
            FileSpecs fileSpecDetail = GetStorageFileSpec(false, false, source, tsConn.PathDelimiter, false, OverwriteAction.IfSourceNewer, false, false, false, true, true);

            DataTable tblOut = helper.GetFolderListAsDataTable(tsConn, fileSpecDetail, true, 0);


            // The folder list goes into the result variable as a DataTable, which is why Validate
            // requires a result variable for actions of this kind.
            SsisHelper.SetVariable(VariableDispenser, ResultVariable, tblOut, true);

            return true;
        }

        private bool PerformStorageAction_SetFileOrFolderPermissions(string source, AmazonStorageHelper helper, bool safeOp, bool vars)
        {
            // Unlike the folder listing, any CloudConnectionBase is accepted here; it is later
            // cast to ICloudStorageConnection for the helper.
            CloudConnectionBase conn = Connections[SourceStorageConnection].AcquireConnection(null) as CloudConnectionBase;
            if (conn == null) throw new ArgumentNullException(Res.Err_CreateConnection);

            FileSpecs fileSpecDetail = GetStorageFileSpec(false, false, source, conn.PathDelimiter, false, OverwriteAction.IfSourceNewer, false, false, false, true, true);

            // The canned Permission is passed by its enum name and Grants as the raw text typed in
            // the property, and the helper handles both together.
            helper.SetPermission((ICloudStorageConnection)conn, fileSpecDetail, Permission.ToString(), Grants, null, safeOp, vars);

            return true;
        }
        
        /// <summary>
        /// Only reports a problem through FireError and does not throw, so the calling routine
        /// decides whether to go on; a null connection is skipped without any message.
        /// </summary>
        private void VerifyRegionConnectionConfig(CloudConnectionBase conn)
        {
            if (conn != null)
            {
                if (!conn.UseRegionSpecificEndpoint)
                {
                    FireError("Please enable 'Region Specific Endpoints' property in S3 Connection for this operation to execute successfully i.e is using S3 regional endpoint");
                }
            }
        }



    }

}
