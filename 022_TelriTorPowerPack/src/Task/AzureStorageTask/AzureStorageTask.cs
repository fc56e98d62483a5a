/*
 * Runs one Azure Blob storage operation inside an SSIS package, picked by the StorageAction
 * setting. Validate turns the action into flags that decide which connections and path settings
 * must be checked, and collects failures so that several problems are reported in one pass.
 * Execute checks the license, runs PreExecute, then ExecuteInternal, and always calls Release
 * afterwards. ExecuteInternal builds an AzureStorageHelper, resolves the source and target strings
 * from their access modes, and hands them to the base-class routine that matches the action. The
 * three private helpers share one pattern: acquire the source connection, build a file spec using
 * its path delimiter, and pass both to the helper.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.Azure.Storage;
using TelriTor.PowerPack.Task.AzureStorageTask.Properties;
using TelriTor.Common.Cloud;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Package.Common;
namespace TelriTor.PowerPack.Task.AzureStorageTask
{
	/// <summary>
	/// Registers the task with the SSIS designer: its display name, the editor type loaded from a
	/// separate UI assembly, and the icon resource.
	/// </summary>
	[Microsoft.SqlServer.Dts.Runtime.DtsTask(
		TaskContact = "Azure Blob Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
		DisplayName = "ZS Azure Blob Storage Task",
		UITypeName = "TelriTor.PowerPack.Task.AzureStorageTask.AzureStorageTaskUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
		TaskType = "DTS160",
		IconResource = "TelriTor.PowerPack.Resources.Task.AzureStorageTask.ico"
		)]
	[Guid("B37FA534-6673-48B4-9E51-02B4A42E2BEA")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AzureStorageTask : CloudStorageTaskBase
	{


		/// <summary>
		/// Base construction comes first, then SetDefaults, so a new task starts with
		/// DownloadBlobToLocalFile as its action.
		/// </summary>
		public AzureStorageTask() : base(ProductHelper.GetProductName(), LicenseEnforcer.ComponentUsageEventDetail) { SetDefaults(); }

        AzureStorageAction _storageAction;
        /// <summary>
        /// Both the checks in Validate and the branch chosen in ExecuteInternal depend on this
        /// value.
        /// </summary>
        [Category("Settings"), Description("Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies."), TaskPropertyAttribute()]
        public AzureStorageAction StorageAction { get { return _storageAction; } set { _storageAction = value; } }

		AzureStoragePermission _permission;
        /// <summary>
        /// ExecuteInternal copies this value to the helper's DefaultPermission before any action
        /// runs.
        /// </summary>
        [Category("Security"), Description("Specifies permission for new/updated blob"), TaskPropertyAttribute()]
        public AzureStoragePermission Permission { get { return _permission; } set { _permission = value; } }

        protected override sealed void SetDefaults()
        {
            // Base defaults are applied first and then the action is set, so this line overrides
            // whatever action the base may have set.
            base.SetDefaults();
            StorageAction = AzureStorageAction.DownloadBlobToLocalFile;
        }

		public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
		{
			base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

			// Registers the extra log entry type with SSIS, after the base registrations.
			logEntryInfos.Add(DtsLogEvent.Task_PerformingOperation,"Task performing some operations",DTSLogEntryFrequency.Occasional);

		}

		/// <summary>
		/// Validate and Execute both set this field to true, whatever the task's properties say.
		/// </summary>
		bool _taskEnableDebugTrace = true;
		public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
		{
            // On the normal path the method returns from the fireAgain checks, so r is returned
            // only after the catch, where it is set to Failure.
            DTSExecResult r = base.Validate(connections, varDispenser, events, log);
            _taskEnableDebugTrace = true; //enable log always (not based on property because it requires log)

			// Works as a failure accumulator: each check sets it but none returns early, so most
			// problems are reported together.
			bool fireAgain = false;

			try
			{
				bool isSource; bool isTarget; bool needSourceAndTarget;
                bool isCreateCont = false, isRenameBlobSource = false, isRenameBlobTarget = false;
                bool isProps = false, isShowProps = false, isListProps = false;
                // Only isSource, isTarget and needSourceAndTarget are read afterwards; the other
                // flags are filled in but not used in this method.
                AzureStorageHelper.ParseStorageAction(StorageAction, out isSource, out isTarget, out needSourceAndTarget, out isCreateCont, out isRenameBlobSource, out isRenameBlobTarget, out isProps, out isShowProps, out isListProps);
				// Decides from the action's integer code whether ValidateBase must require a
				// result variable.
				bool requiresVar = CloudStorageHelper.ActionRequiresResultVariable((int)StorageAction);


				if (ValidateBase(connections, varDispenser, events, log, requiresVar) == DTSExecResult.Failure) fireAgain = true;

				// When the source side is not a path, it is a storage connection and is checked by
				// its connection name.
				if (!isSource) { if (ValidateConnection(connections, varDispenser, events, log, SourceStorageConnection, "SourceConnection") == DTSExecResult.Failure) fireAgain = true; }
				// The target connection is checked only if nothing has failed yet, the action uses
				// both sides, and the target is not a path.
				if (!fireAgain && !isTarget && needSourceAndTarget) { if (ValidateConnection(connections, varDispenser, events, log, TargetStorageConnection, "TargetConnection") == DTSExecResult.Failure) fireAgain = true; }

				if (isSource)
				{
                    // The last argument is true only for WriteNewFile, the same action whose
                    // source text is left untrimmed at execution.
                    if (ValidatePathSelection(connections, varDispenser, events, log, "SourcePathValue", SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, true, StorageAction == AzureStorageAction.WriteNewFile) == DTSExecResult.Failure) fireAgain = true;
				}
                if (isTarget && needSourceAndTarget)
                {
                    if (ValidatePathSelection(connections, varDispenser, events, log, "TargetPathValue", TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, true) == DTSExecResult.Failure) fireAgain = true;
                }



                if (fireAgain) return DTSExecResult.Failure;
                return DTSExecResult.Success;

			}
			catch (Exception ex)
			{
				// Any exception thrown during the checks is raised as an error event and the
				// result becomes Failure.
				this.FireError(ex);
				r = DTSExecResult.Failure;
			}

			return r;
		}

		public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
			DTSExecResult r = base.Execute(connections, varDispenser, events, log, transaction);

			// This runs outside the try block, so an exception here is not turned into an error
			// event by this method and Release is not reached.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.Professional, LicenseType.Enterprise, default(LicenseType), UiHelper.ExtFullName), default(LicenseType), false);
            _taskEnableDebugTrace = true;

			try
			{
				// PreExecute gets the call's connections and variables, while ExecuteInternal
				// reads the Connections and VariableDispenser members instead of parameters.
				PreExecute(connections,varDispenser,events,log);
				ExecuteInternal();
                return DTSExecResult.Success;
			}
			catch (Exception ex)
			{
                // Every exception becomes an error event with a fixed code, and the method returns
                // Failure instead of rethrowing.
                FireErrorWithArgs(-1073548540, ex.GetError(true));
				return DTSExecResult.Failure;
			}
            finally
            {
                // Runs after both success and failure, once PreExecute has been attempted.
                Release();
            }

		}

		private void ExecuteInternal()
		{
			// A new helper is made for each run, and the task's log level is copied only when it
			// is Debug or higher.
			AzureStorageHelper helper = new AzureStorageHelper();
			if (this.LogLevel >= DtsLogLevel.Debug)
				helper.LogLevel = this.LogLevel;

			helper.DefaultPermission = Permission;

            // Shared options are applied before the event is wired, so helper progress reaches
            // OnNotifyStorageAction during the action.
            SetCommonMetaOptions(helper);
            helper.NotifyStorageAction += OnNotifyStorageAction;

            // Each value comes from the direct value, a variable or a connection, depending on its
            // access mode, and is cast to string.
            string valSource = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode,SourcePathValue,SourcePathVariable,SourcePathConnection,null,Connections,VariableDispenser) ;
			string valTarget = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode,TargetPathValue,TargetPathVariable,TargetPathConnection,null,Connections,VariableDispenser) ;
			
			//due to wildcard pattern in input sometim trim is required !When listing files we want wildcard pattern exactly like in input.
            if (StorageAction != AzureStorageAction.WriteNewFile && valSource != null) valSource = valSource.Trim();
			// Leading and trailing spaces are removed from the target whenever it is not null, so
			// " *.csv " becomes "*.csv". The source was trimmed the same way unless the action is
			// WriteNewFile.
			if (valTarget != null) valTarget = valTarget.Trim();

			// Download and upload variants call one routine and differ only in their boolean
			// flags. WriteNewFile passes the target first and the source second. Later branches
			// compare the integer action code against values labelled in comments, and any action
			// that matches no branch throws.
			if (StorageAction == AzureStorageAction.DownloadBlobToLocalFile)
                PerformStorageAction_DownloadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, false, false);
			else if (StorageAction == AzureStorageAction.UploadBlobFromLocalFile)
                PerformStorageAction_UploadBlob(valSource, valTarget, helper, DeleteSourceWhenDone);
			else if (StorageAction == AzureStorageAction.DownloadBlobToStringVariable)
                PerformStorageAction_DownloadBlob(valSource, valTarget, helper, DeleteSourceWhenDone,true, false);
			else if (StorageAction == AzureStorageAction.DownloadBlobToDataTable)
                PerformStorageAction_DownloadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true, true);
            else if (StorageAction == AzureStorageAction.DownloadBlobToDataReader)
                PerformStorageAction_DownloadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true, false, true);
            else if (StorageAction == AzureStorageAction.DownloadBlobToDataReaderAsync)
                PerformStorageAction_DownloadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true, true,true);
			else if (StorageAction == AzureStorageAction.UploadBlobFromStringVariable)
                PerformStorageAction_UploadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true);
			else if (StorageAction == AzureStorageAction.UploadBlobFromDataTable)
                PerformStorageAction_UploadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true, true);
            else if (StorageAction == AzureStorageAction.UploadBlobFromDataReader)
                PerformStorageAction_UploadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true, false,true);
            else if (StorageAction == AzureStorageAction.UploadBlobFromDataReaderAsync)
                PerformStorageAction_UploadBlob(valSource, valTarget, helper, DeleteSourceWhenDone, true, true,true);
			else if (StorageAction == AzureStorageAction.DeleteBlob)
                PerformStorageAction_DeleteBlob(valSource, valTarget,helper,SafeOperation);
			else if (StorageAction == AzureStorageAction.CopyBlob)
                PerformStorageAction_CopyOrMoveBlob(valSource, valTarget, helper, false, SafeOperation);
			else if (StorageAction == AzureStorageAction.CopyBlobExt)
                PerformStorageAction_CopyExtBlob(valSource, valTarget, helper, SafeOperation);
			else if (StorageAction == AzureStorageAction.MoveBlob)
                PerformStorageAction_CopyOrMoveBlob(valSource, valTarget, helper, true, SafeOperation);
			else if (StorageAction == AzureStorageAction.CreateBucket)
                PerformStorageAction_CreateBucket(valSource, helper);
            else if (StorageAction == AzureStorageAction.CreateBucketIfNotExists)
                PerformStorageAction_CreateBucket(valSource, helper, true);
			else if (StorageAction == AzureStorageAction.DeleteBucket)
                PerformStorageAction_DeleteBucket(valSource, helper,SafeOperation);
			else if (StorageAction == AzureStorageAction.RenameBlob)
                PerformStorageAction_RenameBlob(valSource, valTarget,helper, SafeOperation);
			else if (StorageAction == AzureStorageAction.SetContainerProperties )
                SetContainerProperties(valSource, helper, SafeOperation);
			else if (StorageAction == AzureStorageAction.SetFileProperties)
                SetFilesProperties(valSource, helper, SafeOperation);
			else if (StorageAction == AzureStorageAction.WriteNewFile)
                PerformStorageAction_CreateNewFile(valTarget, valSource, helper, false);
            else if ((int)StorageAction == 1060)//CheckIfFileExist
                PerformStorageAction_GetFileProps(valSource, helper, "CheckIfFileExist");
            else if ((int)StorageAction == 1030)//GetFileExist
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileExist");
            else if ((int)StorageAction == 1010)
                PerformStorageAction_GetFileProps(valSource,helper, "GetFileModifiedDate");
            else if ((int)StorageAction == 1040)
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileSize");
            else if ((int)StorageAction == 1070)//GetFileMD5
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileMD5");
            else if ((int)StorageAction == 1120) //GetFileAttributes
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileAttributes");
            else if ((int)StorageAction == 1050) //GetFileContentTypeHeader
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileContentTypeHeader");
            else if ((int)StorageAction == 1090) //GetFileAccessConditionRequired
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileAccessConditionRequired");
            else if ((int)StorageAction == 1080) //GetFileStorageUrl
                PerformStorageAction_GetFileProps(valSource, helper, "GetFileStorageUrl");
            else if ((int)StorageAction == 1081) //GetContainerStorageUrl
                PerformStorageAction_GetFileProps(valSource, helper, "GetContainerStorageUrl");
            else if ((int)StorageAction == 1100) //GetFileList
                PerformStorageAction_GetFileListAsDataTable(valSource, helper, false, null, false, true);
            else if ((int)StorageAction == 1110) //GetFolderList
                GetFolderListAsDataTable(valSource, helper);
            else if ((int)StorageAction == 1051) //GetFileLatest
                PerformStorageAction_GetFilePathLatestOrOldest(valSource, helper, true);
            else if ((int)StorageAction == 1052) //GetFileOldest
                PerformStorageAction_GetFilePathLatestOrOldest(valSource, helper, false);
            else throw new Exception("Specified Storage Action " + StorageAction.ToString() + " not implimented! Contact TelriTor support.");
        }

/// <summary>
/// Builds a folder list for the source path and stores the returned DataTable in ResultVariable.
/// </summary>
private void GetFolderListAsDataTable(string path, AzureStorageHelper helper)
{
    // The as cast gives null when the acquired object is not an AzureStorageConnection, and the
    // next line turns that into an ArgumentNullException.
    AzureStorageConnection conn = Connections[SourceStorageConnection].AcquireConnection(null) as AzureStorageConnection;
    if (conn == null) throw new ArgumentNullException(CommonErrorMessages.ERROR_CONNECTION_NOT_SPECIFIED);
    // The file spec uses the connection's own path delimiter; the same argument list is used in
    // all three helper methods here.
    FileSpecs fileSpec = GetStorageFileSpec(false, false, path, conn.PathDelimiter, false, OverwriteAction.Ignore,
        false, false, false, true, true);

    DataTable dt = helper.GetFolderListAsDataTable(conn, fileSpec);
    SsisHelper.SetVariable(VariableDispenser, ResultVariable, dt);
}

/// <summary>
/// Applies file properties to the blobs matched by the path, and the failOnException flag is passed
/// on to the helper.
/// </summary>
private void SetFilesProperties(string path, AzureStorageHelper helper, bool failOnException)
{
    AzureStorageConnection conn = Connections[SourceStorageConnection].AcquireConnection(null) as AzureStorageConnection;
    if (conn == null) throw new ArgumentNullException(CommonErrorMessages.ERROR_CONNECTION_NOT_SPECIFIED);
    FileSpecs fileSpec = GetStorageFileSpec(false, false, path, conn.PathDelimiter, false, OverwriteAction.Ignore,
        false, false, false, true, true);

    helper.SetFileProperties(conn, fileSpec, failOnException, true, true);
}

/// <summary>
/// Applies container settings for the path, using the same connection and file-spec steps as the
/// other helpers.
/// </summary>
private void SetContainerProperties(string path, AzureStorageHelper helper, bool failOnException)
{
    AzureStorageConnection conn = Connections[SourceStorageConnection].AcquireConnection(null) as AzureStorageConnection;
    if (conn == null) throw new ArgumentNullException(CommonErrorMessages.ERROR_CONNECTION_NOT_SPECIFIED);
    FileSpecs fileSpec = GetStorageFileSpec(false, false, path, conn.PathDelimiter, false, OverwriteAction.Ignore,
        false, false, false, true, true);

    // Passes the default permission value rather than the task's Permission property.
    helper.SetContainerPermission(conn, fileSpec, failOnException, default(AzureStoragePermission));
}
/// <summary>
/// Always reports true.
/// </summary>
public bool IsTask { get { return true; } }
	}
}
