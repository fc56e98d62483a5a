// PostgreSQL-protocol connections (Redshift speaks it), written from their callers (the transfer
// manager and the PowerPack connection managers): the settings of an Npgsql connection string,
// the bag's own settings (RetainSameConnection, client certificate) beside them, and an open
// Npgsql connection out.
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Web;

namespace TelriTor.PostgreSql
{
    public class PgsqlConnectionBase : ConnectionPropBag, ISupportConnect, ISupportRetainConnection, IClientCertificateSupport, ICloneable
    {
        private readonly NpgsqlConnectionStringBuilder _settings = new NpgsqlConnectionStringBuilder();
        private NpgsqlConnection _client;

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
}

namespace TelriTor.AWS.Redshift
{
    public class RedshiftConnection : TelriTor.PostgreSql.PgsqlConnectionBase
    {
    }
}
