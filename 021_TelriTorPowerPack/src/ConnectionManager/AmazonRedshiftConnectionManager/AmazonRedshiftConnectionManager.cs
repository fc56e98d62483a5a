/*
 * Provides a connection manager for Amazon Redshift, built on a shared PostgreSQL-style base whose
 * property bag is either a PostgreSqlConnection or a RedshiftConnection, chosen by a constructor
 * flag. The base exposes host, credentials, timeouts, SSL, TCP keep-alive and client-certificate
 * settings as thin pass-throughs to that bag via InnerConnection. At run time AcquireConnection
 * and ReleaseConnection share the _innerConn field through generic base helpers. The settings are
 * persisted as a connection string attribute plus a separate sensitive Password element.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.ComponentModel;
using System.Xml;
using TelriTor.AWS.Redshift;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Web;
using TelriTor.PostgreSql;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager
{
    [DtsConnection(ConnectionContact = "Amazon Redshift; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support", ConnectionType = "ZS-AWS-REDSHIFT", DisplayName = "Amazon Redshift", Description = "Connection manager for Amazon Redshift database", UITypeName = "TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager.AmazonRedshiftConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", IconResource = "TelriTor.PowerPack.Resources.Connection.AmazonRedshiftConnectionManager.ico")]
    public class AmazonRedshiftConnectionManager : PostgreSqlConnectionManagerBase
    {
        /// <summary>
        /// Passing false makes InnerConnection create, and cast to, a RedshiftConnection rather
        /// than a PostgreSqlConnection.
        /// </summary>
        public AmazonRedshiftConnectionManager() : base(false) { }
    }

    public abstract class PostgreSqlConnectionManagerBase : DtsBaseConnection, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Fixed at construction; decides which concrete bag InnerConnection creates and which type
        /// it casts to.
        /// </summary>
        private bool _isPgSql;
        /// <summary>
        /// Holds the connection handled by AcquireConnection; the same field is passed by ref to
        /// ReleaseConnection, so both base helpers work on one shared slot.
        /// </summary>
        private PgsqlConnectionBase _innerConn;

        protected PostgreSqlConnectionManagerBase(bool isPgSql)
        {
            // Must be assigned before SetPropBag below, because the InnerConnection getter reads
            // it. If the two lines were swapped, the field would still be false, and a PostgreSQL
            // subclass would get a RedshiftConnection.
            this._isPgSql = isPgSql;
            SetPropBag(InnerConnection);
        }
        /// <summary>
        /// Creates the bag lazily on first use and returns it cast to the chosen type. If
        /// ConnectionPropBag already holds an object of the other type, the cast throws
        /// InvalidCastException.
        /// </summary>
        public PgsqlConnectionBase InnerConnection
        {
            get
            {
                if (_isPgSql)
                {
                    if (ConnectionPropBag == null)
                    {
                        ConnectionPropBag = new PostgreSqlConnection();
                    }
                    return (PostgreSqlConnection)ConnectionPropBag;
                }
                else
                {
                    if (ConnectionPropBag == null)
                    {
                        ConnectionPropBag = new RedshiftConnection();
                    }
                    return (RedshiftConnection)ConnectionPropBag;
                }
            }
        }


        #region Common Properties

        /// <summary>
        /// Each client-certificate property reads and writes ClientCertificateInfo on the bag, so
        /// these settings live in the same object as the connection settings.
        /// </summary>
        [Description("UseClientCertificate"), Category("Client Certificate")]
        public bool UseClientCertificate
        {
            get { return InnerConnection.ClientCertificateInfo.EnableCertificate; }
            set { InnerConnection.ClientCertificateInfo.EnableCertificate = value; }
        }
        [Description("CertificateStorageType"), Category("Client Certificate")]
        public CertificateStorageType ClientCertificateStorageType
        {
            get { return InnerConnection.ClientCertificateInfo.StorageType; }
            set { InnerConnection.ClientCertificateInfo.StorageType = value; }
        }
        [Description("CertificateStoreName"), Category("Client Certificate")]
        public CertificateStoreName ClientCertificateStoreName
        {
            get { return InnerConnection.ClientCertificateInfo.StoreName; }
            set { InnerConnection.ClientCertificateInfo.StoreName = value; }
        }
        [Description("CertificateThumbprint"), Category("Client Certificate")]
        public string ClientCertificateThumbPrint
        {
            get { return InnerConnection.ClientCertificateInfo.Thumbprint; }
            set { InnerConnection.ClientCertificateInfo.Thumbprint = value; }
        }
        [Description("CertificatePath"), Category("Client Certificate")]
        public string ClientCertificatePath
        {
            get { return InnerConnection.ClientCertificateInfo.CertificatePath; }
            set { InnerConnection.ClientCertificateInfo.CertificatePath = value; }
        }
        /// <summary>
        /// Write-only: there is no getter, so the certificate password can only be set through this
        /// property.
        /// </summary>
        [Description("Password for X509 Client certificate"), Category("Client Certificate"), PasswordPropertyText(true)]
        public string ClientCertificatePassword
        {
            set { InnerConnection.ClientCertificateInfo.CertificatePassword = value; }
        }


        [Description("")]
        public string Host { get { return InnerConnection.Host; } set { InnerConnection.Host = value; } }
        [Description("")]
        public int Port { get { return InnerConnection.Port; } set { InnerConnection.Port = value; } }
        [Description("")]
        public string Database { get { return InnerConnection.Database; } set { InnerConnection.Database = value; } }
        [Description("")]
        public string UserName { get { return InnerConnection.UserName; } set { InnerConnection.UserName = value; } }
        [Description("Timeout for command execution")]
        public int CommandTimeout { get { return InnerConnection.CommandTimeout; } set { InnerConnection.CommandTimeout = value; } }
        [Description("")]
        public string ApplicationName { get { return InnerConnection.ApplicationName; } set { InnerConnection.ApplicationName = value; } }

        [Description("Connection polling for better performance management. Set to false to disable connection polling")]
        public string Pooling { get { return InnerConnection.Pooling; } set { InnerConnection.Pooling = value; } }

        //By Default Password is masked 
        [PasswordPropertyText(true)]
        public string Password { set { InnerConnection.Password = value; } }

        [Description("Timeout for connect")]
        public int Timeout { get { return InnerConnection.Timeout; } set { InnerConnection.Timeout = value; } }

        [Description("")]
        public bool EnableSsl { get { return InnerConnection.EnableSsl; } set { InnerConnection.EnableSsl = value; } }


        [Description("Enables TCP KeepAlive timer with system defaults if overrides isn't specified (Set TcpKeepAliveTime=0 to use system default). This feature is useful to keep connection alive, if you have long running query / large data load and your connection is being dropped by firewall / network hardware or other restrictions then enable this feature to avoid connection drop.")]
        public bool TcpKeepAlive { get { return InnerConnection.TcpKeepAlive; } set { InnerConnection.TcpKeepAlive = value; } }

        [Description("Specifies the timeout, in seconds, with no activity until the first keep-alive packet is sent. Once this timeout is reached small packets are sent every N seconds specified in this property. Set this to 0 to use system default (5 mins - i.e. Send Keep-Alive Packet Every 5 mins).")]
        public int TcpKeepAliveTime { get { return InnerConnection.TcpKeepAliveTime; } set { InnerConnection.TcpKeepAliveTime = value; } }

        [Description("Specifies the interval, in seconds, between when successive keep-alive packets are sent if no acknowledgement is received (i.e. Retry Interval for No ACK).")]
        public int TcpKeepAliveInterval { get { return InnerConnection.TcpKeepAliveInterval; } set { InnerConnection.TcpKeepAliveInterval = value; } }
        #endregion

        /// <summary>
        /// Delegates to the bag, so LoadFromXML and SaveToXML round-trip the non-secret settings
        /// through whatever the bag puts into and reads from the connection string.
        /// </summary>
        public override string ConnectionString { get { return InnerConnection.ConnectionString; } set { InnerConnection.ConnectionString = value; } }

        [Description("When you set this to True it keeps connection open until package is running. By default connection is released when task using Redshift connection is done executing. But when you need something where multiple tasks utilizing same open connection then set this property.")]
        public bool RetainSameConnection { get { return InnerConnection.RetainSameConnection; } set { InnerConnection.RetainSameConnection = value; } }
        /// <summary>
        /// Performs no checks: every configuration, including an empty Host, is reported as
        /// Success.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            return DTSExecResult.Success;
        }

        /// <summary>
        /// Passes the bag as the settings source and _innerConn by ref, so the base helper can read
        /// and update the stored connection.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            return AcquireConnection<PgsqlConnectionBase, PgsqlConnectionBase>(txn, InnerConnection, ref _innerConn);
        }

        public override void ReleaseConnection(object connection)
        {
            ReleaseConnection<PgsqlConnectionBase>(connection, ref _innerConn);
        }
        /// <summary>
        /// Assigns ConnectionString before Password, so the later Password assignment is the value
        /// left in the bag. A missing Password element yields the default "", which is written into
        /// the bag as an empty password.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            ConnectionString = GetConnectionStringAttribute(rootElement);
            Password = GetElement(rootElement, "Password", "");
        }
        /// <summary>
        /// Password has no getter, so its value is read from InnerConnection. A null or empty
        /// password writes no element, and on load that absence comes back as "" through the
        /// default in LoadFromXML.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var connNode = CreateRootElement(doc);

            var cnAttr = CreateConnectionStringAttribute(doc, connNode, ConnectionString);
            if (!String.IsNullOrEmpty(InnerConnection.Password))
            {
                CreateSensetiveElement(doc, connNode, "Password", InnerConnection.Password);
            }
        }
    }
}
