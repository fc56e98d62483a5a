// PostgreSQL-protocol connections (Redshift speaks it), written from their callers (the transfer
// manager, the PowerPack connection managers and the SQL data-flow components): the settings of an
// Npgsql connection string, the bag's own settings (RetainSameConnection, client certificate)
// beside them, an open Npgsql connection out, and rows read, described and inserted through it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Npgsql;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Web;

namespace TelriTor.PostgreSql
{
    public class PgsqlConnectionBase : ConnectionPropBag, ISqlDataConnection, IClientCertificateSupport, ICloneable
    {
        private readonly NpgsqlConnectionStringBuilder _settings = new NpgsqlConnectionStringBuilder();
        private IDbConnection _client;

        public PgsqlConnectionBase() : base(null, null)
        {
            ClientCertificateInfo = new ClientCertificateInfo();
            FuncConnStringToProps = LoadSettings;
            FuncPropsToConnString = SaveSettings;
        }

        /// <summary>
        /// Keys Npgsql knows go to the Npgsql settings; the others are the bag's own.
        /// </summary>
        private void LoadSettings(string connStr)
        {
            var lookup = CommonUtil.GetConnectionStringLookup(connStr);
            _settings.Clear();
            foreach (var key in new List<string>(lookup.Keys))
            {
                if (!_settings.ContainsKey(key)) continue;
                _settings[key] = lookup[key];
                lookup.Remove(key);
            }
            LoadPropertiesFromConnectionString(connStr, lookup);
        }

        private string SaveSettings(bool hideSensitive)
        {
            var b = new NpgsqlConnectionStringBuilder(_settings.ConnectionString);
            if (hideSensitive)
                b.Remove("Password");
            return CreateConnectionStringFromProperties(hideSensitive, b.ConnectionString);
        }

        public string Host { get { return _settings.Host; } set { _settings.Host = value; } }
        public int Port { get { return _settings.Port; } set { _settings.Port = value; } }
        public string Database { get { return _settings.Database; } set { _settings.Database = value; } }
        public string UserName { get { return _settings.Username; } set { _settings.Username = value; } }
        public string Password { get { return _settings.Password; } set { _settings.Password = value; } }
        public int CommandTimeout { get { return _settings.CommandTimeout; } set { _settings.CommandTimeout = value; } }
        public string ApplicationName { get { return _settings.ApplicationName; } set { _settings.ApplicationName = value; } }
        public string Pooling { get { return _settings.Pooling.ToString(); } set { _settings.Pooling = CommonUtil.GetSafeBool(value, true); } }
        public int Timeout { get { return _settings.Timeout; } set { _settings.Timeout = value; } }
        public bool EnableSsl { get { return _settings.SslMode == SslMode.Require; } set { _settings.SslMode = value ? SslMode.Require : SslMode.Disable; } }
        public bool TcpKeepAlive { get { return _settings.TcpKeepAlive; } set { _settings.TcpKeepAlive = value; } }
        public int TcpKeepAliveTime { get { return _settings.TcpKeepAliveTime; } set { _settings.TcpKeepAliveTime = value; } }
        public int TcpKeepAliveInterval { get { return _settings.TcpKeepAliveInterval; } set { _settings.TcpKeepAliveInterval = value; } }
        public bool IntegratedSecurity { get { return _settings.IntegratedSecurity; } set { _settings.IntegratedSecurity = value; } }
        public bool IncludeRealm { get { return _settings.IncludeRealm; } set { _settings.IncludeRealm = value; } }
        public string KerberosServiceName { get { return _settings.KerberosServiceName; } set { _settings.KerberosServiceName = value; } }
        public string Encoding { get { return _settings.Encoding; } set { _settings.Encoding = value; } }
        public string ClientEncoding { get { return _settings.ClientEncoding; } set { _settings.ClientEncoding = value; } }

        /// <summary>
        /// The connection the last Connect opened.
        /// </summary>
        public IDbConnection Client { get { return _client; } }

        /// <summary>
        /// The open connection the data members use: the last one Connect opened, or one handed in.
        /// </summary>
        public IDbConnection Inner { get { return _client; } set { _client = value; } }

        /// <summary>
        /// Opens a new connection each call; the last one opened is closed by Disconnect.
        /// </summary>
        public object Connect()
        {
            var conn = new NpgsqlConnection(_settings.ConnectionString);
            if (ClientCertificateInfo.EnableCertificate)
            {
                string errMsg;
                var cert = ClientCertificateInfo.Load(out errMsg);
                if (cert == null) throw new Exception("Client certificate not loaded. " + errMsg);
                conn.ProvideClientCertificatesCallback = certs => certs.Add(cert);
            }
            conn.Open();
            _client = conn;
            return conn;
        }

        private IDbConnection Open()
        {
            if (_client == null) Connect();
            return _client;
        }

        /// <summary>
        /// The engine whose column types GetMetaData reads.
        /// </summary>
        protected virtual DbEngineType Engine { get { return DbEngineType.PostgreSql; } }

        /// <summary>
        /// The rows of the request's query or table, column name to value (NULL as null), up to
        /// MaxRows.
        /// </summary>
        public IEnumerable<SqlDataRow> GetRows(SqlDataRequest request)
        {
            using (var cmd = request.GetCommand(Open(), CommandTimeout))
            using (var r = cmd.ExecuteReader())
            {
                while (!request.IsMaxRowReached() && r.Read())
                {
                    var row = new SqlDataRow();
                    for (int i = 0; i < r.FieldCount; i++)
                        row.Add(r.GetName(i), r.IsDBNull(i) ? null : r.GetValue(i));
                    request.IncrementProcessedRows();
                    yield return row;
                }
            }
        }

        /// <summary>
        /// The columns of the request's query or table with their SSIS types.
        /// </summary>
        public List<IColumnInfo> GetMetaData(SqlDataRequest request)
        {
            var opt = new ScriptOptions { NewTblName = "t", Connection = Open(), SrcTblName = request.IsQuery ? "(" + request.Query + ") q" : request.TableName, AlwaysAllowNull = true, Engine = Engine, Logger = Logger };
            DataHelper.BuildCreateTableScriptGeneric(opt);
            return opt.Columns.Cast<IColumnInfo>().ToList();
        }

        public IColumnInfo GetColumnInfo(string name, string dbType, int len, int prec, int scale)
        {
            return new DbColumnInfo { Name = name, DbTypeName = dbType, Length = len, Precision = prec, Scale = scale };
        }

        public DataTable GetDataTable(SqlDataRequest request)
        {
            using (var cmd = request.GetCommand(Open(), CommandTimeout))
            using (var r = cmd.ExecuteReader())
                return DataHelper.ConvertDataReaderToDataTable(r, request.MaxRows);
        }

        public SqlDataRequest GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause)
        {
            return null;
        }

        public string GetDefaultQuery(string table)
        {
            return "SELECT * FROM " + table;
        }

        public void ExecuteNonQuery(string sql)
        {
            DataHelper.ExecuteSql(Open(), sql, CommandTimeout);
        }

        /// <summary>
        /// Begins the transaction that SaveRecords writes in and TransactionEnd commits.
        /// </summary>
        public object TransactionStart(SqlDataRequest request)
        {
            return Open().BeginTransaction();
        }

        public void TransactionEnd(object request)
        {
            var trn = request as IDbTransaction;
            if (trn != null && trn.Connection != null)
                trn.Commit();
        }

        /// <summary>
        /// Inserts the records into the request's table, one parameterised INSERT each. In the
        /// request's transaction a failed batch is rolled back to its savepoint and the error thrown,
        /// so the batches before it stay.
        /// </summary>
        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest request, bool firstRequest)
        {
            var sqlRequest = request as SqlDataRequest;
            var trn = sqlRequest == null ? null : sqlRequest.Transaction as NpgsqlTransaction;
            var cols = request.Columns;
            string sql = "INSERT INTO " + request.TableName + " (" + string.Join(",", cols.Select(c => DataHelper.QuoteAround(c.GetExternalOrDefaultColumnName()))) + ") VALUES (" + string.Join(",", cols.Select((c, i) => "@p" + i)) + ")";
            if (trn != null) trn.Save("batch");
            try
            {
                using (var cmd = new NpgsqlCommand(sql, (NpgsqlConnection)Open(), trn) { CommandTimeout = CommandTimeout })
                {
                    for (int i = 0; i < cols.Count; i++)
                        cmd.Parameters.Add(new NpgsqlParameter("p" + i, DBNull.Value));
                    foreach (var rec in request.Records)
                    {
                        for (int i = 0; i < cols.Count; i++)
                            cmd.Parameters[i].Value = rec.Values[i] ?? DBNull.Value;
                        cmd.ExecuteNonQuery();
                    }
                }
                if (trn != null) trn.Release("batch");
            }
            catch
            {
                if (trn != null) trn.Rollback("batch");
                throw;
            }
            return new List<ISaveResult>();
        }

        public List<string> GetTables()
        {
            return DataHelper.GetTables(Open());
        }

        public List<string> GetViews()
        {
            return DataHelper.GetViews(Open());
        }

        public List<string> GetTablesAndViews()
        {
            return DataHelper.GetTablesAndViews(Open());
        }

        public List<string> GetTableFields(string requestTableName)
        {
            return GetMetaData(new SqlDataRequest { TableName = requestTableName }).Select(c => c.Name).ToList();
        }

        public List<string> GetKeyFields(string requestTableName)
        {
            return GetMetaData(new SqlDataRequest { TableName = requestTableName }).Cast<DbColumnInfo>().Where(c => c.IsKey).Select(c => c.Name).ToList();
        }

        public void Disconnect()
        {
            if (_client != null)
                _client.Close();
            _client = null;
        }

        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            var copy = (PgsqlConnectionBase)Clone();
            try
            {
                copy.Connect();
                return new TestConnectionResult(true);
            }
            catch (Exception ex)
            {
                return new TestConnectionResult(false, ex.Message);
            }
            finally
            {
                copy.Disconnect();
            }
        }

        /// <summary>
        /// A bag of the older driver, without encoding, keep-alive and Greenplum options; this build
        /// has the one driver (Npgsql), so never.
        /// </summary>
        public bool IsLegacy => false;

        bool _useEmail, _useCredentialPassword;
        string _credentialPassword;

        /// <summary>
        /// The Greenplum options of the PostgreSQL page (log on by email; an alternate credential
        /// password); kept, no connection reads them.
        /// </summary>
        public void GetOptions(out bool useEmail, out string credentialPassword, out bool useCredentialPassword)
        {
            useEmail = _useEmail;
            credentialPassword = _credentialPassword;
            useCredentialPassword = _useCredentialPassword;
        }

        public void SetOptions(bool useEmail, string credentialPassword, bool useCredentialPassword)
        {
            _useEmail = useEmail;
            _credentialPassword = credentialPassword;
            _useCredentialPassword = useCredentialPassword;
        }

        public object Clone()
        {
            var copy = (PgsqlConnectionBase)Activator.CreateInstance(GetType());
            copy.ConnectionString = ConnectionStringFull;
            copy.Logger = Logger;
            return copy;
        }
    }

    public class PostgreSqlConnection : PgsqlConnectionBase
    {
    }

    public class PostgreSqlDataRequest : SqlDataRequest
    {
    }
}

namespace TelriTor.AWS.Redshift
{
    public class RedshiftConnection : TelriTor.PostgreSql.PgsqlConnectionBase
    {
        protected override DbEngineType Engine { get { return DbEngineType.Redshift; } }
    }

    public class RedshiftDataRequest : SqlDataRequest
    {
    }
}
