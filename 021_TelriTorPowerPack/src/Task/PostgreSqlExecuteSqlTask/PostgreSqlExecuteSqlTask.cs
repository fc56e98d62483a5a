using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PostgreSql;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
	/// <summary>
	/// Runs SQL through a PostgreSQL connection manager (ZS-POSTGRESQL), as the Amazon Redshift
	/// Execute SQL Task does through its Redshift connection; the PostgreSQL protocol work is the
	/// transfer manager's.
	/// </summary>
	[Guid("0B7E3D27-6A41-4C9E-8F5A-2E6D1C4B9A37")]
	[DtsTask(
		TaskContact = Consts.CONTACT_INFO,
		DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
		UITypeName = "TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask.PostgreSqlExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
		TaskType = "DTS150",
		IconResource = Consts.ICO_FILE
		)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PostgreSqlExecuteSqlTask : ExecuteSqlTaskBase, IExecuteSqlTask
	{
		public PostgreSqlExecuteSqlTask() : base(Consts.DISPLAY_NAME_BASE, Consts.CLASSNAME) { }

		[TaskProperty]
		[Description(PROP_RESULTSETTYPE_DESC)]
		[Category("Settings")]
		public ExecuteSqlResultsetType ResultsetType { get; set; }

		[TaskProperty]
		[Description(PROP_SQLSOURCETYPE_DESC)]
		[Category("Settings")]
		public SqlStatementSourceType SqlStatementSourceType { get; set; }

		public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
			// The base call comes first, and its return value is ignored.
			base.Execute(connections, varDispenser, events, log, transaction);

			// This is outside the try, so a throw here skips both the error report and Release.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.PGSQL, LicenseType.LitePlus, LicenseType.StandardPlus));

			try
			{
				PreExecute(connections, varDispenser, events, log);
				PerformAction();
				return DTSExecResult.Success;
			}
			catch (Exception ex)
			{
				// At Debug level or above the full exception text is logged; otherwise only the
				// message.
				FireErrorWithArgs(-1073548540, LogLevel >= LogDetailLevel.Debug ? ex.ToString() : ex.Message);
				return DTSExecResult.Failure;
			}
			finally
			{
				Release();
			}
		}

		public SqlStatementSourceTypeGeneric GetSqlStatementSourceTypeGeneric() { return EnumHelper.ConvertEnumTypeByName<SqlStatementSourceType, SqlStatementSourceTypeGeneric>(this.SqlStatementSourceType); }
		public ExecuteSqlResultsetTypeGeneric GetResultsetTypeGeneric() { return EnumHelper.ConvertEnumTypeByName<ExecuteSqlResultsetType, ExecuteSqlResultsetTypeGeneric>(this.ResultsetType); }
		public void SetSqlStatementSourceTypeGeneric(SqlStatementSourceTypeGeneric value) { this.SqlStatementSourceType = EnumHelper.ConvertEnumTypeByName<SqlStatementSourceTypeGeneric, SqlStatementSourceType>(value); }
		/// <summary>
		/// RawResult has no counterpart here, so it is kept as FullResultset.
		/// </summary>
		public void SetResultsetTypeGeneric(ExecuteSqlResultsetTypeGeneric value) { if (value == ExecuteSqlResultsetTypeGeneric.RawResult) value = ExecuteSqlResultsetTypeGeneric.FullResultset; this.ResultsetType = EnumHelper.ConvertEnumTypeByName<ExecuteSqlResultsetTypeGeneric, ExecuteSqlResultsetType>(value); }

		public object AquireConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr)
		{
			// Each call of this delegate acquires a client through the connection manager again,
			// so the transfer manager can obtain further clients later.
			Func<IDbConnection> acquireClient = () => ((PgsqlConnectionBase)connMgr.AcquireConnection(null)).Client;
			// The Redshift transfer manager runs the SQL over the PostgreSQL client, and no Amazon
			// storage connection is given.
			return new RedshiftTransferManager(acquireClient(), (AmazonStorageConnection)null, acquireClient);
		}

		public void ReleaseConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr, object conn)
		{
			// Only the client held by a RedshiftTransferManager is released; for null or any other
			// object nothing is released.
			var client = (conn as RedshiftTransferManager)?.ConnectionRedshift;
			if (client != null)
				connMgr.ReleaseConnection(client);
		}

		public object ExecuteQuery(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
		{
			return ((RedshiftTransferManager)conn).ExecuteQuery(sql, timeout, this);
		}

		public object ExecuteQueryAsRawResult(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
		{
			// Raw results are refused, which matches SetResultsetTypeGeneric storing RawResult as
			// FullResultset.
			throw new NotSupportedException("Raw result is not supported for PostgreSQL.");
		}

		public DataTable ExecuteQueryAsDataTable(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
		{
			return ((RedshiftTransferManager)conn).QueryAsDataTable(sql, timeout, this);
		}

		public object ExecuteQueryAsSingleValue(object conn, string sql, int timeout, TypeCode targetType, Dictionary<string, object> extraProps)
		{
			var result = ((RedshiftTransferManager)conn).QueryAsDataTable(sql, timeout, this);
			// Takes the first column of the first row; with no rows the result is null. For
			// example, 42 with TypeCode.Int64 gives 42L.
			return result.Rows.Count > 0 ? Convert.ChangeType(result.Rows[0][0], targetType) : null;
		}

		/// <summary>
		/// The connection managers used must be of this type, because AquireConnection casts their
		/// connection to PgsqlConnectionBase.
		/// </summary>
		public string GetConnectionType() { return "ZS-POSTGRESQL"; }
	}
}
