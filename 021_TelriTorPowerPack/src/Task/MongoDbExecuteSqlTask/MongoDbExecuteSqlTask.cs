using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.MongoDB;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    /// <summary>
    /// Runs a MongoDB command (the JSON command of MongoDBConnection.RunCommand: a collection,
    /// database or server command) through the MongoDB connection manager and keeps its result.
    /// Written on ExecuteSqlTaskBase (through NoSqlExecuteSqlTaskBase) as the Redshift Execute SQL Task is, from its editor and Consts.
    /// </summary>
    [DtsTask(
        TaskContact = Consts.CONTACT_INFO,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        UITypeName = "TelriTor.PowerPack.Task.MongoDbExecuteSqlTask.MongoDbExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150",
        IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MongoDbExecuteSqlTask : NoSqlExecuteSqlTaskBase<ExecuteSqlResultsetType, SqlStatementSourceType>, IExecuteSqlTask
    {
        protected override List<LicenseType> LicenseTypes => GetLicenseTypes(LicenseType.SQL2012AndAbove, LicenseType.MongoDB, LicenseType.None, ProductInfo.LicenseOptions);

        public object AquireConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr)
        {
            var conn = (MongoDBConnection)connMgr.AcquireConnection(null);
            conn.SetLogger(this);
            return conn;
        }

        public void ReleaseConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr, object conn)
        {
            connMgr.ReleaseConnection(conn);
        }

        static MongoCommandOutput Run(object conn, string sql, int timeout)
        {
            return ((MongoDBConnection)conn).RunCommand(new MongoCommandInput { Sql = sql, Timeout = timeout });
        }

        public object ExecuteQuery(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
        {
            return Run(conn, sql, timeout).ResultJson;
        }

        /// <summary>
        /// The command's whole result document as JSON.
        /// </summary>
        public object ExecuteQueryAsRawResult(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
        {
            return Run(conn, sql, timeout).ResultJson;
        }

        /// <summary>
        /// The result's documents (or the result document) as rows.
        /// </summary>
        public DataTable ExecuteQueryAsDataTable(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
        {
            return Run(conn, sql, timeout).GetDataTable();
        }

        /// <summary>
        /// The command's value (its "OK" member: e.g. the count, or the number of documents found),
        /// converted to the variable's type.
        /// </summary>
        public object ExecuteQueryAsSingleValue(object conn, string sql, int timeout, TypeCode targetType, Dictionary<string, object> extraProps)
        {
            return Convert.ChangeType(Run(conn, sql, timeout).GetValue<string>("OK"), targetType);
        }

        public string GetConnectionType() { return "ZS-MONGODB"; }
    }
}
