// PostgreSQL-protocol connections (Redshift speaks it), written from their callers: a connection
// string in, an open Npgsql connection out.
using System;
using System.Data;
using Npgsql;
using TelriTor.Common.Connectivity;

namespace TelriTor.PostgreSql
{
    public class PgsqlConnectionBase : ConnectionPropBag
    {
        private string _connStr = "";
        private NpgsqlConnection _client;

        public PgsqlConnectionBase() : base(null, null)
        {
            FuncConnStringToProps = s => _connStr = s;
            FuncPropsToConnString = hideSensitive => hideSensitive ? HidePassword(_connStr) : _connStr;
        }

        /// <summary>
        /// Opens a new connection each call; the last one opened is closed by Disconnect.
        /// </summary>
        public object Connect()
        {
            var conn = new NpgsqlConnection(_connStr);
            conn.Open();
            _client = conn;
            return conn;
        }

        public void Disconnect()
        {
            if (_client != null)
                _client.Close();
            _client = null;
        }

        private static string HidePassword(string connStr)
        {
            var b = new NpgsqlConnectionStringBuilder(connStr);
            if (!string.IsNullOrEmpty(b.Password))
                b.Password = "*****";
            return b.ConnectionString;
        }
    }

    public class RedshiftConnection : PgsqlConnectionBase
    {
    }
}
