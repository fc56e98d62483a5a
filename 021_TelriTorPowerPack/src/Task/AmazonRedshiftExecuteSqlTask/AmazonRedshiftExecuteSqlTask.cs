/*
 * Runs SQL statements against Redshift through the shared ExecuteSqlTaskBase flow, implementing
 * the IExecuteSqlTask callbacks for this service. AquireConnection wraps a Redshift client in a
 * RedshiftTransferManager that has no storage connection. That manager is the opaque handle the
 * ExecuteQuery methods cast back to and that ReleaseConnection unwraps. The Get/Set wrapper
 * methods translate this task's result-set and statement-source enums to and from the generic
 * enums, matching members by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;

namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
	[Guid("5A6316EF-92D2-407C-949E-9430E9AE55FA")]
	[DtsTask(
		TaskContact = "Amazon Redshift ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
		DisplayName = "ZS Amazon Redshift ExecuteSql Task",
		UITypeName = "TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask.AmazonRedshiftExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
		TaskType = "DTS150",
		IconResource = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftExecuteSqlTask.ico"
		)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonRedshiftExecuteSqlTask : ExecuteSqlTaskBase, IExecuteSqlTask
	{
		public AmazonRedshiftExecuteSqlTask() : base(AssemblyInfo.BaseName, AssemblyInfo.InformationalVersion) { SetDefaults(); }

	    [TaskProperty]
		[Description("ResultSet Type. It can be None, FullResultset or SingleValue. When FullResultset is specified then you have to store result in Object type variable. Full result is ADO.net DataTable. SingleValue is Object datatype")]
		[Category("Settings")]
		public ExecuteSqlResultsetType ResultsetType { get; set; }

        [TaskProperty]
        [Description("Source of SQL Statement. It can be DirectValue or Variable")]
		[Category("Settings")]
		public SqlStatementSourceType SqlStatementSourceType { get; set; }


		protected sealed override void SetDefaults()
		{
			base.SetDefaults();
		}

		public bool IsTask { get { return true; } }

		public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
		{
			base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
			logEntryInfos.Add(AssemblyInfo.BaseName, "Task Source Licensed under GPL3", DTSLogEntryFrequency.LogAtPackageEndOnly);
		}

		public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
		{
			// Validation is left entirely to the base class.
			return base.Validate(connections, varDispenser, events, log);
		}

		public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
			// base.Execute and the license check run before the try, so an exception from either
			// is not turned into a Failure result.
			base.Execute(connections, varDispenser, events, log, transaction);

			CheckLicenseDts(false, GetLicenseTypes( LicenseType.AWSRedshift,  LicenseType.Amazon,  LicenseType.LitePlus, LicenseType.StandardPlus));


			try
			{
				PreExecute(connections, varDispenser, events, log);

				PerformAction();

				return DTSExecResult.Success;
			}
			catch (Exception ex)
			{
				string eMsg = ex.Message;

				// At Debug level the message first becomes the exception plus a stack trace. After
				// ThrowUnlistenError returns, it is overwritten with ex.ToString(), so the event
				// carries only ex.ToString().
				if (LogLevel >= LogDetailLevel.Debug)
				{
					eMsg = ex + Environment.NewLine + DebugHelper.GetStackTrace();
				}

				RedshiftTransferManager.ThrowUnlistenError(ex);

				if (LogLevel >= LogDetailLevel.Debug)
				{
					eMsg = ex.ToString();
				}

				FireErrorWithArgs(-1073548540, eMsg);
				return DTSExecResult.Failure;
			}
			finally
			{
				// Runs on both the success path and the failure path.
				Release();
			}
		}

		private void redshiftMgr_OnInformation(object sender, ActionEventArg e)
		{
			this.FireInformation(e.Message);
		}

		void redshiftMgr_OnWarning(object sender, ActionEventArg e)
		{
			this.FireInformation(e.Message);
		}
		void redshiftMgr_OnError(object sender, ActionEventArg e)
		{
			FireError(e.Message);
		}

		//Wrapper methods
		public SqlStatementSourceTypeGeneric GetSqlStatementSourceTypeGeneric() { return EnumHelper.ConvertEnumTypeByName<SqlStatementSourceType, SqlStatementSourceTypeGeneric>(this.SqlStatementSourceType); }
		public ExecuteSqlResultsetTypeGeneric GetResultsetTypeGeneric() { return EnumHelper.ConvertEnumTypeByName<ExecuteSqlResultsetType, ExecuteSqlResultsetTypeGeneric>(this.ResultsetType); }
		public void SetSqlStatementSourceTypeGeneric(SqlStatementSourceTypeGeneric value) { var valueNew = EnumHelper.ConvertEnumTypeByName<SqlStatementSourceTypeGeneric, SqlStatementSourceType>(value); this.SqlStatementSourceType = valueNew; }
		/// <summary>
		/// RawResult is stored as FullResultset before the by-name conversion. As a result, reading
		/// the value back through GetResultsetTypeGeneric gives FullResultset, not RawResult.
		/// </summary>
		public void SetResultsetTypeGeneric(ExecuteSqlResultsetTypeGeneric value) { if (value == ExecuteSqlResultsetTypeGeneric.RawResult) value = ExecuteSqlResultsetTypeGeneric.FullResultset; var valueNew = EnumHelper.ConvertEnumTypeByName<ExecuteSqlResultsetTypeGeneric, ExecuteSqlResultsetType>(value); this.ResultsetType = valueNew; }



		/// <summary>
		/// Each call acquires a fresh Redshift client. The same acquire delegate is also passed to
		/// the manager so it can open further clients. The storage connection is null because this
		/// task only runs SQL.
		/// </summary>
		public object AquireConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr)
		{
			object connLock = new object();
			IDbConnection conn = null;
			Func<IDbConnection> acquireClient = () => ((RedshiftConnection)connMgr.AcquireConnection(null)).Client;
			lock (connLock)
			{
				conn = acquireClient();
			}

			var redshiftMgr = new RedshiftTransferManager(conn, (AmazonStorageConnection)null, acquireClient);
			redshiftMgr.OnInformation += redshiftMgr_OnInformation;
			redshiftMgr.OnError += redshiftMgr_OnError;
			redshiftMgr.OnWarning += redshiftMgr_OnWarning;

			return redshiftMgr;
		}


		/// <summary>
		/// Handles that are not a RedshiftTransferManager are ignored. Otherwise only the manager's
		/// Redshift connection is returned to connMgr, and only when it is not null.
		/// </summary>
		public void ReleaseConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr, object conn)
		{
			RedshiftTransferManager localConn = conn as RedshiftTransferManager;
			if (localConn == null) return;

			IDbConnection tmp = localConn.ConnectionRedshift;

			if (tmp != null)
				connMgr.ReleaseConnection(tmp);
		}

		public object ExecuteQuery(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
		{
			// The direct cast throws InvalidCastException for any handle that was not created by
			// AquireConnection.
			RedshiftTransferManager redshiftMgr = (RedshiftTransferManager)conn;
			return redshiftMgr.ExecuteQuery(sql, timeout, this);
		}

		public object ExecuteQueryAsRawResult(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
		{
			throw new NotSupportedException("Raw result is not supported for Amazon Redshift.");
		}

		public DataTable ExecuteQueryAsDataTable(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
		{
			RedshiftTransferManager redshiftMgr = (RedshiftTransferManager)conn;
			return redshiftMgr.QueryAsDataTable(sql, timeout, this);
		}

		/// <summary>
		/// Takes the first column of the first row and converts it to targetType. For example, a
		/// row value of 42 stored as a long, with TypeCode.Int32, comes back as the int 42.
		/// </summary>
		public object ExecuteQueryAsSingleValue(object conn, string sql, int timeout, TypeCode targetType, Dictionary<string, object> extraProps)
		{
			RedshiftTransferManager redshiftMgr = (RedshiftTransferManager)conn;
			var result = redshiftMgr.QueryAsDataTable(sql, timeout, this);

			// When the query returns no rows null is returned instead of a converted value.
			if (result.Rows.Count > 0)
				return Convert.ChangeType(result.Rows[0][0], targetType);
			else
				return null;
		}
		/// <summary>
		/// The connection type identifier this task reports for its Redshift connection.
		/// </summary>
		public string GetConnectionType() { return "ZS-AWS-REDSHIFT"; }

	}
}
