using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using Newtonsoft.Json.Linq;
using TelriTor.AWS.Storage;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask
{
    /// <summary>
    /// Runs a DynamoDB command (AmazonDynamoDBHelper.ExecuteCommand: create, update or drop a table,
    /// its statistics, insert, update or delete items, read them) through the Amazon storage
    /// connection manager and keeps its result. Written on ExecuteSqlTaskBase (through
    /// NoSqlExecuteSqlTaskBase) as the Redshift Execute SQL Task is, from its editor and constants.
    /// </summary>
    [DtsTask(
        TaskContact = Consts.CONTACT_INFO,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        UITypeName = "TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask.AmazonDynamoDbExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150",
        IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDbExecuteSqlTask : NoSqlExecuteSqlTaskBase<ExecuteSqlResultsetType, SqlStatementSourceType>, IExecuteSqlTask
    {
        protected override List<LicenseType> LicenseTypes => GetLicenseTypes(LicenseType.Standard, LicenseType.SSIS_AWS, LicenseType.Professional, LicenseType.Unlimited);

        public object AquireConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr)
        {
            return new AmazonDynamoDBHelper((AmazonStorageConnection)connMgr.AcquireConnection(null), new AmazonNoSQLFactory());
        }

        public void ReleaseConnection(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr, object conn)
        {
            ((AmazonDynamoDBHelper)conn).Client.Dispose();
        }

        static JObject Run(object conn, string sql)
        {
            return ((AmazonDynamoDBHelper)conn).ExecuteCommand(sql);
        }

        public object ExecuteQuery(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
        {
            return Run(conn, sql).ToString();
        }

        /// <summary>
        /// The command's result as JSON.
        /// </summary>
        public object ExecuteQueryAsRawResult(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
        {
            return Run(conn, sql).ToString();
        }

        /// <summary>
        /// The items a SelectQuery reads as rows, else the result as one row.
        /// </summary>
        public DataTable ExecuteQueryAsDataTable(object conn, string sql, int timeout, Dictionary<string, object> extraProps)
        {
            var result = Run(conn, sql);
            return TelriTor.Json.JsonHelper.GetJsonDataTableFromString(result.ToString(), result["items"] != null ? "$.items[*]" : "$", 0, false, null);
        }

        /// <summary>
        /// The result's first member (a count, the table's item count or status), converted to the
        /// variable's type.
        /// </summary>
        public object ExecuteQueryAsSingleValue(object conn, string sql, int timeout, TypeCode targetType, Dictionary<string, object> extraProps)
        {
            return Convert.ChangeType(((JValue)Run(conn, sql).Properties().First().Value).Value, targetType);
        }

        public string GetConnectionType() { return "ZS-AWS-STORAGE"; }
    }
}
