/*
 * Defines the contract an SQL statement task implements. The caller gets a connection object from
 * an SSIS ConnectionManager and runs the statement through one of the execute methods, each
 * returning its result in a different shape. It then hands the same object back for release.
 * Connections and results are typed object, so each implementer chooses their real types, and the
 * generic enum accessors expose its statement-source and resultset settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public interface IExecuteSqlTask
    {
        SqlStatementSourceTypeGeneric GetSqlStatementSourceTypeGeneric();
        void SetSqlStatementSourceTypeGeneric(SqlStatementSourceTypeGeneric value);

        ExecuteSqlResultsetTypeGeneric GetResultsetTypeGeneric();
        void SetResultsetTypeGeneric(ExecuteSqlResultsetTypeGeneric value);

        object AquireConnection(ConnectionManager connMgr);
        void ReleaseConnection(ConnectionManager connMgr,object conn);
        object ExecuteQuery(object conn, string sql, int timeout, Dictionary<string, object> extraProps);
        object ExecuteQueryAsRawResult(object conn, string sql, int timeout, Dictionary<string, object> extraProps);
        DataTable ExecuteQueryAsDataTable(object conn, string sql, int timeout, Dictionary<string, object> extraProps);
        /// <summary>
        /// The TypeCode argument names the target type for the single returned value.
        /// </summary>
        object ExecuteQueryAsSingleValue(object conn, string sql, int timeout, TypeCode targetType, Dictionary<string, object> extraProps);

        string SqlStatementSource { get; set; }

        string SqlStatementVariable { get; set; }

        string ResultsetVariable { get; set; }

        string Connection { get; set; }

        int Timeout { get; set; }

        string GetConnectionType();
    }
}
