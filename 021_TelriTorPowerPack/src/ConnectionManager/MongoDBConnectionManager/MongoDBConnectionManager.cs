/*
 * Exposes MongoDB as an SSIS connection manager whose public properties all read or write one
 * MongoDBConnection object, which is held as the base class's property bag. Validate checks that
 * object's host, then asks the object to validate itself. AcquireConnection connects either a
 * clone of the object or a retained connection and returns it to the caller. ReleaseConnection
 * forgets that connection unless retention is on. LoadFromXML and SaveToXML persist the connection
 * string as an attribute and the two passwords as sensitive elements, and leave the remaining
 * options to base-class helpers.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.MongoDB;
using TelriTor.PowerPack.Properties;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager
{
    [DtsConnection(
       ConnectionType = "ZS-MONGODB"
     , DisplayName = "MongoDB"
     , Description = "Connection manager for MongoDB"
     , ConnectionContact = "MongoDB; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://support.vendor.example"
     , IconResource = "TelriTor.PowerPack.Resources.Connection.MongoDBConnectionManager.ico"
     , UITypeName = "TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager.MongoDBConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
    )]
    public class MongoDBConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, TelriTor.Common.Connectivity.ISupportRetainConnection
    {
        /// <summary>
        /// Connection last returned by AcquireConnection; it survives ReleaseConnection only while
        /// RetainSameConnection is true, which lets the next acquire reuse it.
        /// </summary>
        MongoDBConnection _conn = null;

        public MongoDBConnectionManager()
            : base()
        {
            // Reading InnerConnection here creates the MongoDBConnection when the bag is empty and
            // registers it with the base class, so later property writes land in that same object.
            SetPropBag(InnerConnection);
        }

        public MongoDBConnection InnerConnection
        {
            get
            {
                // Lazy creation: the first access builds a default MongoDBConnection, and later
                // accesses return that same instance through the cast.
                if (ConnectionPropBag == null) ConnectionPropBag = new MongoDBConnection();
                return (MongoDBConnection)ConnectionPropBag;
            }
        }

        [PasswordPropertyText(true)]
        public string Password
        {
            // Write-only, so the property grid never reads the secret back; SaveToXML reads it
            // from InnerConnection instead.
            set { InnerConnection.Password = value; }
        }

       

        public string Options
        {
            get { return InnerConnection.Options; }
            set { InnerConnection.Options = value; }
        }

        public string Host { get { return InnerConnection.Host; } set { InnerConnection.Host = value; } }

        public string UserName { get { return InnerConnection.UserName; } set { InnerConnection.UserName = value; } }

        [Category("Ssl")]
        public bool EnableSsl
        {
            get
            {
                return InnerConnection.EnableSsl;
            }
            set
            {
                InnerConnection.EnableSsl = value;
            }
        }

        [Category("Ssl")]
        public bool CheckCertificateRevocation
        {
            get
            {
                return InnerConnection.CheckCertificateRevocation;
            }

            set
            {
                InnerConnection.CheckCertificateRevocation = value;
            }
        }

        [Category("Ssl")]
        public bool AllowInvalidCertificate
        {
            get
            {
                return InnerConnection.AllowInvalidCertificate;
            }

            set
            {
                InnerConnection.AllowInvalidCertificate = value;
            }
        }

        [Category("Certificate")]
        public bool EnableCertificate
        {
            get
            {
                return InnerConnection.EnableCertificate;
            }

            set
            {
                InnerConnection.EnableCertificate = value;
            }
        }

        [Description("ReadConcern level for query. For more information check this link https://docs.mongodb.com/manual/reference/read-concern/")]
        public ReadConcernMode ReadConcern
        {
            get
            {
                return InnerConnection.ReadConcern;
            }

            set
            {
                InnerConnection.ReadConcern = value;
            }
        }

        [Description("Various cursor options. To specify multiple options use vertical bar. If option has value then use comma after option name. (e.g. TAILABLECURSOR|PARTIAL|CURSORTIMEOUT,600) Available options are NOCURSORTIMEOUT, AWAITDATA, EXHAUST, PARTIAL, TAILABLECURSOR, SLAVEOK, QUERYTIMEOUT[,seconds]")]
        public string CursorOptions
        {
            get
            {
                return InnerConnection.CursorOptions;
            }

            set
            {
                InnerConnection.CursorOptions = value;
            }
        }

        public string Database { get { return InnerConnection.Database; } set { InnerConnection.Database = value; } }

        [Category("Certificate")]
        public string CertificatePath { get { return InnerConnection.CertificatePath; } set { InnerConnection.CertificatePath = value; } }

        [PasswordPropertyText(true)]
        [Category("Certificate")]
        public string CertificatePassword
        {
            // Write-only like Password; SaveToXML reads the stored value through
            // InnerConnection.ClientCertificateInfo rather than through this property.
            set { InnerConnection.CertificatePassword = value; }
        }


        public override string ConnectionString { get { return InnerConnection.ConnectionString; } set { InnerConnection.ConnectionString = value; } }

        /// <summary>
        /// Two stages: a null or empty host fails at once with CONN_INVALIDMSG, without calling
        /// InnerConnection. Any exception from InnerConnection.Validate is reported as
        /// CONN_CONNECTFAILED followed by its message, and Failure is returned instead of the
        /// exception propagating.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            if (string.IsNullOrEmpty(InnerConnection.Host))
            {
                infoEvents.FireError(0, Resources.PACKAGE_NAME, Resources.CONN_INVALIDMSG, string.Empty, 0);
                return DTSExecResult.Failure;
            }
            try
            {
                InnerConnection.Validate();
            }
            catch (Exception ex)
            {
                infoEvents.FireError(0, Resources.PACKAGE_NAME, Resources.CONN_CONNECTFAILED + ex.Message, string.Empty, 0);
                return DTSExecResult.Failure;
            }
            return DTSExecResult.Success;
        }



        public override object AcquireConnection(object txn)
        {
            // When retention is on and a connection is already held, that same object gets the
            // current Logger and Connect is called on it again; no clone is made.
            if (RetainSameConnection)
            {
                if (_conn != null)
                {
                    if (_conn != null) _conn.SetLogger(Logger);
                    _conn.Connect();
                    return _conn;
                }
            }


            // Otherwise a clone of the configured connection is connected. The caller therefore
            // gets its own object, and the settings object behind the properties is never opened
            // itself.
            _conn = (MongoDBConnection)InnerConnection.Clone();
            if (_conn != null) _conn.SetLogger(Logger);
            _conn.Connect();

            return _conn;

        }

        /// <summary>
        /// Release only drops the reference and closes nothing here; with retention on even the
        /// reference is kept, so the next AcquireConnection reuses it.
        /// </summary>
        public override void ReleaseConnection(object txn)
        {
            if (RetainSameConnection) return;
            _conn = null;
        }

        #region SaveLoad

        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            // Order matters: the connection string is applied first, then the two passwords, then
            // the remaining options from the XML.
            ConnectionString = GetConnectionStringAttribute(rootElement);
            // A missing element yields "", so a package saved without a password loads with
            // Password set to the empty string.
            Password = GetElement(rootElement, "Password", "");
            CertificatePassword = GetElement(rootElement, "CertificatePassword", "");
            
            LoadOptionsFromXML(rootElement, InnerConnection);
        }

        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootNode = CreateRootElement(doc);
            CreateConnectionStringAttribute(doc, rootNode, ConnectionString);

            // Empty passwords are not written at all, which matches the "" default that
            // LoadFromXML uses when an element is missing.
            if (!String.IsNullOrEmpty(InnerConnection.Password))
                CreateSensetiveElement(doc, rootNode, "Password", InnerConnection.Password);

            if (!String.IsNullOrEmpty(InnerConnection.ClientCertificateInfo.CertificatePassword))
                CreateSensetiveElement(doc, rootNode, "CertificatePassword", InnerConnection.ClientCertificateInfo.CertificatePassword);
            
            SaveOptionsToXML(doc, rootNode, InnerConnection);
        }
        /// <summary>
        /// The flag lives on InnerConnection rather than in this class, and it decides whether
        /// AcquireConnection reuses _conn and whether ReleaseConnection keeps it.
        /// </summary>
        public bool RetainSameConnection
        {
            get
            {
                return InnerConnection.RetainSameConnection;
            }
            set
            {
                InnerConnection.RetainSameConnection = value;
            }
        }
        #endregion
    }
}
