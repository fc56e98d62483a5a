/*
 * Runs one selected file or folder operation against an FTP-family storage connection, from
 * transfers and deletes to property queries and listings. Validate asks
 * FtpStorageHelper.ParseStorageAction which connections and paths the chosen StorageAction needs,
 * then checks only those. Execute runs the base Execute and the license check, calls PreExecute,
 * and then runs ExecuteCurrentUsingWorker. That method resolves both paths and dispatches on
 * StorageAction to the inherited PerformStorageAction_* helpers. Release sits in a finally block,
 * so it runs whenever the try block has been entered.
 */
#region

using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.IO;
using TelriTor.IO.Ftp;
using TelriTor.PowerPack.Common;

#endregion

namespace TelriTor.PowerPack.Task.SecureFtpTask
{
	[
		Microsoft.SqlServer.Dts.Runtime.DtsTask(
			TaskContact = "Secure FTP Task (SFTP, FTP, FTPS); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
			DisplayName = "ZS Secure FTP Task (SFTP, FTP, FTPS)",
			TaskType = "DTS150", IconResource = "TelriTor.PowerPack.Resources.Task.SecureFtpTask.ico",
			UITypeName = "TelriTor.PowerPack.Task.SecureFtpTask.SecureFtpTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
		),
		EditorBrowsable(EditorBrowsableState.Never), Guid("6B39A125-30F5-48E7-9531-D9A65EFF9DDE")
	]
	public class SecureFtpTask : TransferTaskBase
	{
		/// <summary>
		/// Backing field for StorageAction; SetDefaults sets it to DownloadFile during
		/// construction.
		/// </summary>
		private FtpStorageAction _storageAction;
		/// <summary>
		/// Backing field for FileOverwriteAction, read through the property each time a file spec
		/// is built.
		/// </summary>
		private FileOverwriteAction _storageActionExistingFileAction;
		/// <summary>
		/// Reset to true at the start of both Validate and Execute.
		/// </summary>
		private bool _canCompleteResultSet = true;

		#region Properties (Public)

		/// <summary>
		/// Backed by a field this class does not declare, so the storage comes from the base class.
		/// </summary>
		[
			TaskProperty, Category("Settings"),
			Description(
				"Use .partial extension for during transfer (e.g. data.zip.partial). After Upload/download is done file is renamed back to the original name (e.g. data.zip). This option is useful when you have a consumer process which sometimes starts reading partial file while you are in the middle of uploading or downloading. This can create an issue of reading partial file. Enabling this option ensures that file is only available by its real name once its fully transferred."
			)
		]
		public bool UsePartialExtWhileTransfer
		{
			get { return _usePartialExtWhileTransfer; }
			set { _usePartialExtWhileTransfer = value; }
		}

		/// <summary>
		/// Carries no TaskProperty, Category or Description attribute, unlike the properties around
		/// it.
		/// </summary>
		public bool KeepPartialFile
		{
			get { return _keepPartialFile; }
			set { _keepPartialFile = value; }
		}

		/// <summary>
		/// Drives both the checks in Validate and the dispatch in ExecuteCurrentUsingWorker; a
		/// value matched by neither dispatch branch ends in NotSupportedException.
		/// </summary>
		[
			TaskProperty, Category("Settings"),
			Description(
				"Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies."
			)
		]
		public FtpStorageAction StorageAction
		{
			get { return _storageAction; }
			set { _storageAction = value; }
		}

		/// <summary>
		/// Copied into each FtpFileSpecs as ActionOnExistingFiles when the spec getters set in the
		/// constructor run.
		/// </summary>
		[
			TaskProperty, Category("Settings"), Description("Specifies how to handle overwrite action")
		]
		public FileOverwriteAction FileOverwriteAction
		{
			get { return _storageActionExistingFileAction; }
			set { _storageActionExistingFileAction = value; }
		}

		[
			TaskProperty, Category("Source"), DefaultValue(false),
			Description(
				"Treat include/exclude Regular Expression as Full Path expression rather than file name. If you have a use case of checking against Folder name pattern along with file name then use this option. When you check this option then using ^ in the front of expression will not work for File name pattern so instead of something like this ^MyFile\\w+\\.csv$ you need to change prefix check like this  [\\\\|/]MyFile\\w+\\.csv$ this way it works against full path check."
			)
		]
		public override bool TreatRegXForFullPath
		{
			get
			{
				return _filter.TreatRegXForFullPath;
				
			}
			set
			{
				_filter.TreatRegXForFullPath = value;
			}
		}

		#endregion

		#region Methods (Public)

		/// <summary>
		/// Sealed because the constructor calls it; the base defaults are applied first and then
		/// the action is set to DownloadFile.
		/// </summary>
		protected sealed override void SetDefaults()
		{
			base.SetDefaults();
			StorageAction = FtpStorageAction.DownloadFile;
		}

		#endregion

		#region Constructors (Public)

		public SecureFtpTask() : base(AppInfo.Task.SecureFtpTask_Title, AppInfo.Task.SecureFtpTask_Description)
		{
			// SetDefaults runs before the spec getters are assigned, so the defaults are already
			// in place.
			SetDefaults();
			// Both lambdas read FileOverwriteAction when they are invoked, not when they are
			// created, so a later change to the property still reaches new specs; the cloud getter
			// takes four arguments and the local getter three.
			CloudFileSpecsGetter = (b, p, d, i) => new FtpFileSpecs(b, p, d, i){ActionOnExistingFiles = FileOverwriteAction};
			LocalFileSpecsGetter = (b, p, d) => new FtpFileSpecs(b, p, d){ActionOnExistingFiles = FileOverwriteAction};
		}

		#endregion
		/// <summary>
		/// After base initialisation, registers one log entry named with the task title; its text
		/// shows LogLevel as its numeric value, then "=&gt;", then its name.
		/// </summary>
		public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
		{
			base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
			logEntryInfos.Add(AppInfo.Task.SecureFtpTask_Title, $"{(int)LogLevel} => {LogLevel}", DTSLogEntryFrequency.Consistent);
		}

		/// <summary>
		/// Only RenameFile delays placeholder replacement, and only for a path that contains
		/// SYS_RESULT_PATH. For example, "/out/SYS_RESULT_PATH.bak" gives true with RenameFile and
		/// false with CopyFile. A null path gives false, because null == true is false.
		/// </summary>
		protected override bool ShouldDelayReplacePlaceholder(string path)
		{
			if (StorageAction == FtpStorageAction.RenameFile)
				return path?.Contains("SYS_RESULT_PATH") == true;
			return false;
		}

		#region Methods (Public)

		/// <summary>
		/// Returns Failure when any check below fails or when an exception is thrown, which is also
		/// reported through FireError; otherwise it returns Success.
		/// </summary>
		public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
		{
			DTSExecResult result = base.Validate(connections, varDispenser, events, log);

			_canCompleteResultSet = true;
			bool hasErrors = false;
			try
			{
				// Check specific properties
				bool loadMainConnS, loadMainConnT, loadRecursive;
				bool posBasedFilterUsed=false;
				bool usePartialExtWhileTransferTmp = false;
				bool deleteSourceWhenDoneTmp = false;
				bool setFileTimeAsCurrentTmp = false;
				bool matchAndRenameUsingRegX, recursiveDelete;
				// Turns the action into flags. loadMainConnS and loadMainConnT decide whether
				// source and target are checked as storage connections or as paths, and
				// loadRecursive switches off every target check.
				FtpStorageHelper.ParseStorageAction
				(StorageAction, out loadMainConnS, out loadMainConnT, out loadRecursive, out posBasedFilterUsed, out usePartialExtWhileTransferTmp, out matchAndRenameUsingRegX
				, out deleteSourceWhenDoneTmp, out setFileTimeAsCurrentTmp, out recursiveDelete);

				// ValidateBase also requires a result variable when CloudStorageHelper says the
				// action produces one; the helper takes the action as an int.
				bool actionReqiresResV2 = CloudStorageHelper.ActionRequiresResultVariable((int)StorageAction);
				if (ValidateBase(connections, varDispenser, events, log, actionReqiresResV2) == DTSExecResult.Failure)
				{
					hasErrors = true;
				}

				if (loadMainConnS)
				{
					// Every check records its failure in hasErrors and goes on, so one Validate
					// run reports as many problems as it can find.
					if (ValidateConnection(connections, varDispenser, events, log, SourceStorageConnection, "Source Connection") == DTSExecResult.Failure)
					{
						hasErrors = true;
					}
				}

				// The destination connection is checked only if nothing has failed so far, so a
				// bad source connection hides any target-connection error until it is fixed.
				if (!hasErrors && loadMainConnT && !loadRecursive)
				{
					if (ValidateConnection(connections, varDispenser, events, log, TargetStorageConnection, "Destination Connection") == DTSExecResult.Failure)
						hasErrors = true;
				}

				// When the source is not a storage connection, it is a path chosen by access mode.
				// For CreateNewFile an empty value is allowed, because ExecuteCurrentUsingWorker
				// uses that value as the new file's content.
				if (!loadMainConnS)
				{
					if (ValidatePathSelection(connections, varDispenser, events, log
						, "Source Path"
						, SourcePathAccessMode
						, SourcePathValue
						, SourcePathVariable
						, SourcePathConnection
						, supportPlaceholder: true, allowEmptyValue: StorageAction == FtpStorageAction.CreateNewFile
					) == DTSExecResult.Failure)
						hasErrors = true;
				}

				// The destination path is required and may not be empty, but only when the action
				// is not recursive and the target is not a storage connection.
				if (!loadRecursive)
				{
					if (!loadMainConnT)
					{
						if (ValidatePathSelection
						(connections, varDispenser, events, log
						, "Destination Path, a valid folder"
						, TargetPathAccessMode
						, TargetPathValue
						, TargetPathVariable
						, TargetPathConnection
						, supportPlaceholder: true, allowEmptyValue: false
						) == DTSExecResult.Failure)
							hasErrors = true;
					}

				}

				if (hasErrors)
					return DTSExecResult.Failure;

				return DTSExecResult.Success;

			}
			catch (Exception ex)
			{
				FireError(ex);
				result = DTSExecResult.Failure;
			}
			return result;
		}
		public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
			var result = base.Execute(connections, varDispenser, events, log, transaction);

			// This runs before the try block, so anything it throws is neither turned into a
			// Failure result here nor followed by Release.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.SecureFtpTask, LicenseType.SecureFtpTaskFree, LicenseType.None, "~"));

			_canCompleteResultSet = true;

			try
			{
				// PreExecute must run before the worker, and Release in the finally block undoes
				// whatever it set up.
				PreExecute(connections, varDispenser, events, log);

				bool success = ExecuteCurrentUsingWorker();

				return DTSExecResult.Success;
			}
			catch (Exception ex)
			{
				// Any exception raised by PreExecute or by the selected action is reported with
				// this fixed code and its message, and the task returns Failure.
				FireErrorWithArgs(-1073548540, ex.Message);
				return DTSExecResult.Failure;
			}
			finally
			{
				Release();
			}
		}

		/// <summary>
		/// Creates a new FtpStorageHelper for each run and forwards its notifications to
		/// OnNotifyStorageAction. It resolves source and target paths through their access modes,
		/// then calls exactly one helper for the current StorageAction.
		/// </summary>
		private bool ExecuteCurrentUsingWorker()
		{
			FtpStorageHelper storageHelper = new FtpStorageHelper(this);

			// The helper receives the task's LogLevel only at Debug or above.
			if (LogLevel >= LogDetailLevel.Debug)
				storageHelper.LogLevel = LogLevel;

			storageHelper.NotifyStorageAction += OnNotifyStorageAction;

			string sourcePath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser, false);//Folder/Blob/Queue
			string targetPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser, false);//Folder/Blob/Queue

			// For CreateNewFile the source value is file content, so it is left untrimmed; leading
			// and trailing spaces or line breaks stay in the file. Every other source path and
			// every target path is trimmed.
			if (StorageAction != FtpStorageAction.CreateNewFile)
			{
				if (sourcePath != null)
					sourcePath = sourcePath.Trim();
			}
			if (targetPath != null)
				targetPath = targetPath.Trim();

			// The three trailing flags follow the action name: the first is true for every Tree
			// variant, the second for Flat variants, and the third for CurrentFolder variants.
			// DownloadTreeCurrentFolderFlat therefore passes true, true, true.
			if (StorageAction == FtpStorageAction.DownloadFile)
			{
				return PerformStorageAction_DownloadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, false, false, false);
			}

			if (StorageAction == FtpStorageAction.DownloadTree)
			{
				return PerformStorageAction_DownloadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, false, false);

			}

			if (StorageAction == FtpStorageAction.DownloadTreeFlat)
			{
				return PerformStorageAction_DownloadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, true, false);
			}
			if (StorageAction == FtpStorageAction.DownloadTreeCurrentFolder)
			{
				return PerformStorageAction_DownloadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, false, true);
			}
			if (StorageAction == FtpStorageAction.DownloadTreeCurrentFolderFlat)
			{
				return PerformStorageAction_DownloadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, true, true);
			}

			// Uploads use the same three-flag pattern as downloads.
			if (StorageAction == FtpStorageAction.UploadFile)
			{
				return PerformStorageAction_UploadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, false, false, false);
			}

			if (StorageAction == FtpStorageAction.UploadTree)
			{
				return PerformStorageAction_UploadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, false, false);

			}

			if (StorageAction == FtpStorageAction.UploadTreeFlat)
			{
				return PerformStorageAction_UploadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, true, false);
			}

			if (StorageAction == FtpStorageAction.UploadTreeCurrentFolder)
			{
				return PerformStorageAction_UploadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, false, true);
			}

			if (StorageAction == FtpStorageAction.UploadTreeCurrentFolderFlat)
			{
				return PerformStorageAction_UploadBlob(sourcePath, targetPath, storageHelper, DeleteSourceWhenDone
				, true, true, true);
			}

			// Delete, copy and rename pass SafeOperation through to the shared helpers.
			if (StorageAction == FtpStorageAction.DeleteFile)
			{
				return PerformStorageAction_DeleteBlob(sourcePath, targetPath, storageHelper, SafeOperation);
			}

			if (StorageAction == FtpStorageAction.CopyFile)
			{
				return PerformStorageAction_CopyOrMoveBlob(sourcePath, targetPath, storageHelper, true, SafeOperation, false);
			}
			// CreateContainer and CreateNewContainer differ only in the final boolean, and both
			// use the source path alone.
			if (StorageAction == FtpStorageAction.CreateContainer)
			{
				return PerformStorageAction_CreateBucket(sourcePath, storageHelper, false);

			}
			if (StorageAction == FtpStorageAction.CreateNewContainer)
			{
				return PerformStorageAction_CreateBucket(sourcePath, storageHelper, true);
			}


			if (StorageAction == FtpStorageAction.DeleteContainer)
			{
				return PerformStorageAction_DeleteBucket(sourcePath, storageHelper, SafeOperation);
			}

			if (StorageAction == FtpStorageAction.RenameFile)
			{
				return PerformStorageAction_RenameBlob(sourcePath, targetPath, storageHelper, SafeOperation);
			}

			// The resolved source value becomes the content, and the target path names the file to
			// create.
			if (StorageAction == FtpStorageAction.CreateNewFile)
			{
				string sourceData = sourcePath;

				return PerformStorageAction_CreateNewFile(targetPath, sourceData, storageHelper, false);

			}

			// Every property query goes through one helper and differs only in the property name
			// string passed to it.
			if (StorageAction == FtpStorageAction.GetFileSize)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "Size", null);

			}

			if (StorageAction == FtpStorageAction.GetFileModifiedDate)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "ModifiedDate", null);

			}

			if (StorageAction == FtpStorageAction.GetFileCreatedDate)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "CreatedDate", null);

			}

			if (StorageAction == FtpStorageAction.DoesFileExists)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "DoesExists", null);

			}

			if (StorageAction == FtpStorageAction.DoesFolderExists)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "DoesFolderExists", null);

			}

			if (StorageAction == FtpStorageAction.IsFolderEmpty)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "IsFolderEmpty", null);

			}

			if (StorageAction == FtpStorageAction.GetFileCount)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "FileCount", null);

			}

			if (StorageAction == FtpStorageAction.GetFileOwner)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "Owner", null);

			}

			if (StorageAction == FtpStorageAction.GetFilePermissions)
			{
				return PerformStorageAction_GetFileProps(sourcePath, storageHelper, "Permissions", null);

			}

            if (StorageAction == FtpStorageAction.GetFileList)
            {
                return PerformStorageAction_GetFileListAsDataTable(sourcePath
                , storageHelper, false
                , null
                , false
                , true
                );

            }
            // Folder listing is handled by this class rather than by a shared
            // PerformStorageAction_* helper.
            if (StorageAction == FtpStorageAction.GetFolderList)
			{
				return ExecuteGetFolderList(sourcePath, storageHelper);
			}

			if (StorageAction == FtpStorageAction.GetLatestFilePath ||
				StorageAction == FtpStorageAction.GetOldestFilePath
			)
			{
				// Passes true for GetLatestFilePath and false for GetOldestFilePath.
				return PerformStorageAction_GetFilePathLatestOrOldest(sourcePath, storageHelper,
					StorageAction == FtpStorageAction.GetLatestFilePath //IsLatestAction 
					);
			}

			// Reached for any action without a branch above; Execute catches the exception and
			// reports it as a failure.
			throw new NotSupportedException();

		}

		/// <summary>
		/// The source connection must be an FtpStorageConnection. The as-cast yields null for any
		/// other type, and that null is turned into an ArgumentNullException. The listing is built
		/// with the connection's own path delimiter and the task's Recursive setting, and the
		/// resulting DataTable is written to ResultVariable. The method returns true whenever it
		/// finishes without throwing.
		/// </summary>
		private bool ExecuteGetFolderList(string sourcePath, FtpStorageHelper storageHelper)
		{
			FtpStorageConnection sourceConnManager = Connections[SourceStorageConnection].AcquireConnection(null) as FtpStorageConnection;

			if (sourceConnManager == null)
				throw new ArgumentNullException("Error: Storage connection manager is not set!");

			FileSpecs srcSpecs = GetStorageFileSpec
			(
				istarget: false,
				isFolderSpec: false,
				path: sourcePath,
				delimiter: sourceConnManager.PathDelimiter,
				recursive: Recursive,
				overwriteOpt: OverwriteAction.Overwrite,
				treatSourceAsUrl: false,
				sync: false,
				retainFolderStructure: false,
				advOp: true,
				trimRoot: false);

			// A source path without a wildcard pattern gets a trailing delimiter, so it is listed
			// as a folder rather than matched as a file name.
			if (!srcSpecs.HasPattern)
				srcSpecs.EnsureEndsWithSlash();

			DataTable dt = storageHelper.GetFolderListAsDataTable
			(
				sourceConnManager,
				srcSpecs,
				true,
				0);

			SsisHelper.SetVariable(VariableDispenser, ResultVariable, dt);

			return true;
		}

		#endregion
	}
}
