/*
 * Loads data into Redshift through an S3 stage connection, from either a source query or an
 * existing stage path. StorageClass and EnableServerSideEncryption read and write
 * Args.StorageEncryptionSettings, and S3Region reads the region from the stage connection manager.
 * Validate collects every settings problem as an error event before it returns Failure. Execute
 * runs PreExecute and then InitTransfer. InitTransfer acquires the Redshift and S3 connections,
 * fills Args through InitArgs, and hands Args to a RedshiftTransferManager whose information,
 * warning and error events are passed on as the task's own events.
 */
using System;
using System.ComponentModel;
using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
	[System.Runtime.InteropServices.Guid("8C7B44A0-78E9-4836-B6AA-AB766A763D7F")]
	[DtsTask(
		TaskContact = "Amazon Redshift DataTransfer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
		DisplayName = "ZS Amazon Redshift DataTransfer Task",
		UITypeName = "TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask.AmazonRedshiftDataTransferTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
		TaskType = "DTS150",
		IconResource = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico"
		)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonRedshiftDataTransferTask : DataTransferTaskBase
	{
		/// <summary>
		/// SetDefaults runs after the base constructor has set the task name and version.
		/// </summary>
		public AmazonRedshiftDataTransferTask() : base(AssemblyInfo.BaseName, AssemblyInfo.InformationalVersion) { SetDefaults(); }

		/// <summary>
		/// The value is kept in Args.StorageEncryptionSettings. InitArgs replaces that object on
		/// each run, but it copies this value into the new object, so the setting survives.
		/// </summary>
		[TaskProperty]
		[Category("Settings")]
		[Description("Specifies storage class for Amazon S3 object")]
		public AmazonStorageClass StorageClass
		{
			get
			{
				return this.Args.StorageEncryptionSettings.StorageClass;
			}
			set
			{
				this.Args.StorageEncryptionSettings.StorageClass = value;
			}
		}

		[Description("When this option is checked content is encrypted after its uploaded on AWS server. Depending on what option you choose for Encryption mode, Encryption key is used from KMS or generated automatically at AWS server. Data is automatically decrypted once you receive it.")]
		[TaskProperty]
		[Category("Settings")]
		public bool EnableServerSideEncryption
		{
			get
			{
				return this.Args.StorageEncryptionSettings.ServerSideEncrypt;
			}
			set
			{
				this.Args.StorageEncryptionSettings.ServerSideEncrypt = value;
			}
		}


		/// <summary>
		/// Read-only. It returns "" when no stage connection id is set, when the id is not in
		/// Connections, or when the connection is not an AmazonStorageConnectionManager.
		/// </summary>
		[Category("Target")]
		public string S3Region
		{
			get
			{
				if (string.IsNullOrEmpty(Args.TargetStageConnectionId)) return "";
				if (!Connections.Contains(Args.TargetStageConnectionId)) return "";
				var cm = Connections[Args.TargetStageConnectionId].InnerObject as AmazonStorageConnectionManager;
				if (cm != null) return cm.Region;
				return "";
			}
		}

		public bool IsTask { get { return true; } }

		private bool LogWarnings = true;

		protected sealed override void SetDefaults()
		{
			base.SetDefaults();
		}

		public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
		{
			base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
			// Registers a custom log entry that is reported once, at package end.
			logEntryInfos.Add(AssemblyInfo.BaseName, "Task Source Licensed under GPL3", DTSLogEntryFrequency.LogAtPackageEndOnly);
		}

		public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
		{
			LogWarnings = true;

			string message = ""; ;
			bool validationResult = true;
			try
			{
				// A failed base validation does not stop the checks that follow, so one pass
				// reports every problem it finds.
				var baseTaskExecResult = base.Validate(connections, varDispenser, events, log);
				if (baseTaskExecResult != DTSExecResult.Success)
				{
					events.FireError(0, AssemblyInfo.BaseName, "One or more settings are missing", "", 0);
					validationResult = false;
				}

                if (!Args.Validate(out message))
                {
                    validationResult = false;
                    events.FireError(0, AssemblyInfo.BaseName, message, "", 0);
                }

                // The stage-specific checks below run only when ValidateConnection accepts the
                // stage connection.
                if (!ValidateConnection(TargetStageConnection, "", "Redshift Stage (S3) connection is missing.")) { }
				else
				{
					var connMgr = Connections[TargetStageConnection];
					var connS3 = connMgr.InnerObject as AmazonStorageConnectionManager;
					// The throw is caught below, reported through FireError, and turned into
					// Failure.
					if (connS3 == null) throw new Exception(string.Format("Unable to Unwrap TelriTor connection from '{0}' connection.", connMgr.Name));


					// Client-side encryption with any algorithm other than KMS needs
					// UseCustomCredentials. With KMS, validation passes without it.
					if (connS3.Encrypt)
					{
						if (connS3.EncryptionAlgorithm != EncryptionAlgorithmType.KMS)
						{
							if (!UseCustomCredentials)
							{
								FireError("When Encryption is enabled then You must check 'UseCustomCredentials' to specify Master Key ID Or User CMK for running UNLOAD/COPY commands.");
								validationResult = false;
							}
						}
					}

					if (UseCustomCredentials) ValidateForIsNullOrEmpty(this.CustomCredentials, "UserCMK or KMSKeyID", "You must set UserCMK or KMSKeyID for redshift credentials to pass encryption key ID to run unload/copy command.");

					// Any service type other than S3Compatible fails validation, even when every
					// other check passes.
					if (connS3.ServiceType != AmazonServiceType.S3Compatible)
					{
						FireError("The connection \"" + connS3.ServiceType.ToString() + "\" is derived from the \"" + connMgr.Name + "\" connection manager but AWS Redshift transformation requires connection manager \"" + connMgr.Name + "\" to by replaced by a \"ZS-AWSRedshift\" or \"ZS-AWSStorage\" connection manager.");
						validationResult = false;
					}
				}


				// Each action has its own required input. The query action needs a non-empty
				// SourceQuery, and its placeholders are checked only when the query is present.
				// The stage action needs SourcePath.
				if (Action == RedshiftDataTransferAction.LoadDataFromSourceQuery)
				{
					if (!ValidateForIsNullOrEmpty(this.SourceQuery, "Source Query")) { validationResult = false; }
					else
                    {
                        if(!ValidatePlaceHolders(SourceQuery, "Source Query", false)) validationResult = false;
                    }
				}
				else if (Action == RedshiftDataTransferAction.LoadDataFromStage)
				{
					if (!ValidateForIsNullOrEmpty(this.SourcePath, "Source Path")) { validationResult = false; }
				}


				return validationResult == false ? DTSExecResult.Failure : DTSExecResult.Success;
			}
			catch (Exception ex)
			{
				FireError(ex);
				return DTSExecResult.Failure;
			}

		}

        /// <summary>
        /// Counts Execute calls on this instance. The first run keeps the existing Args id; every
        /// later run, such as the second pass of a loop, calls GenerateNewId first.
        /// </summary>
        private int execCount = 0;
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
            if (execCount > 0)
            {
                Args.GenerateNewId();
            }
            execCount++;

            // base.Execute and the license check run outside the try, so an exception from either
            // leaves Execute instead of becoming a Failure result.
            base.Execute(connections, varDispenser, events, log, transaction);

			CheckLicenseDts(false, GetLicenseTypes( LicenseType.AWSRedshift,  LicenseType.AmazonPlus,  LicenseType.LitePlus, LicenseType.StandardPlus));

			LogWarnings = true;

			try
			{
				PreExecute(connections, varDispenser, events, log);
				InitTransfer();
				return DTSExecResult.Success;
			}
			catch (Exception ex)
			{
				string eMsg = ex.Message;

				// At Debug level or above, the full exception text, including the stack trace,
				// replaces the plain message.
				if (LogLevel >= LogDetailLevel.Debug)
				{
					eMsg = ex.ToString();
				}

				// If this call throws, FireErrorWithArgs is skipped and the exception propagates,
				// while the finally block still calls Release.
				RedshiftTransferManager.ThrowUnlistenError(ex);

				FireErrorWithArgs(-1073548540, eMsg);
				return DTSExecResult.Failure;
			}
			finally
			{
				Release();
			}
		}

		/// <summary>
		/// The lock on Args covers acquiring the Redshift connection and attaching the loggers. The
		/// IDbConnection held in Client is the target connection for the transfer.
		/// </summary>
		private void InitTransfer()
		{

			var cmTargetRedshift = Connections[TargetConnection];

			RedshiftConnection connLocal;
			IDbConnection connLocal1;

			lock (Args)
			{
			    var mgr = (AmazonRedshiftConnectionManager)cmTargetRedshift.InnerObject;
                mgr.Logger = this;
                connLocal = (RedshiftConnection)cmTargetRedshift.AcquireConnection(null);
                connLocal.Logger = this;
				connLocal1 = connLocal.Client;
			}

            try
            {
                var cmTargetStage = Connections[TargetStageConnection];
                AmazonStorageConnection conStage = (AmazonStorageConnection)cmTargetStage.AcquireConnection(null);
                conStage.Logger = this;

                var args = InitArgs(conStage);
                // The finally below releases the Redshift client through its connection manager,
                // so the transfer is told not to close it.
                args.CloseConnectionWhenDone = false;

                args.SourceStageConnection = null; // Source will be either query or stage (It wont be working with both)

                if (args.Action == RedshiftDataTransferAction.LoadDataFromSourceQuery)
                {
                    args.SourceDbConnection = SsisHelper.GetDBConnectionFromSsisConnectionMgr(Connections[SourceConnection]);
                    // Replacement always starts from SourceQueryOriginal, so each run works from
                    // the text that still contains the placeholders.
                    args.SourceQuery = ReplacePlaceHolders(args.SourceQueryOriginal);
                }

                args.TargetDbConnection = connLocal1;
                args.TargetStageConnection = conStage;
                args.RetainTargetConnection = connLocal.RetainSameConnection;


                // The factory lets the manager acquire further Redshift clients from the same
                // connection manager when it needs them.
                var redshiftMgr = new RedshiftTransferManager(connLocal1, conStage, () => ((RedshiftConnection)cmTargetRedshift.AcquireConnection(null)).Client);
                redshiftMgr.OnInformation += redshiftMgr_OnInformation;
                redshiftMgr.OnError += redshiftMgr_OnError;
                redshiftMgr.OnWarning += redshiftMgr_OnWarning;

                redshiftMgr.TransferData(args);
            }
			finally
			{
				// This runs even when TransferData throws, so the acquired Redshift client always
				// goes back to its connection manager.
				cmTargetRedshift.ReleaseConnection(connLocal1);
			}
		}

		/// <summary>
		/// These three handlers relay the manager's messages to the task's warning, error and
		/// information events.
		/// </summary>
		void redshiftMgr_OnWarning(object sender, ActionEventArg e)
		{
			FireWarning(e.Message);
		}

		void redshiftMgr_OnError(object sender, ActionEventArg e)
		{
			FireError(e.Message);
		}

		void redshiftMgr_OnInformation(object sender, ActionEventArg e)
		{
			FireInformation(e.Message);
		}



		/// <summary>
		/// Returns the task's own Args instance rather than a copy, so InitTransfer's later edits
		/// change the task's Args.
		/// </summary>
		private RedshiftTransferArgs InitArgs(AmazonStorageConnection cmStage)
		{
			Args.SetLimits(null);
			this.Args.S3Region = this.S3Region;
		    // The settings object is rebuilt on every run. Client-side encryption and its key come
		    // from the stage connection, where the key is read from the connection's key file.
		    // Server-side encryption and storage class come from the task properties.
		    Args.StorageEncryptionSettings = new RedshiftStorageEncryptionSettings()
		    {
		        ServerSideEncrypt = this.EnableServerSideEncryption,
		        ClientSideEncrypt = cmStage.Encrypt,
		        ClientSideEncryptionKey = FileHelper.ReadAllText(cmStage.EncryptionKeyFile, true),
		        StorageClass = this.StorageClass
		    };


		    return Args;
		}
	}
}
