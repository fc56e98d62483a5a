/*
 * Exposes a MongoDB connection to SSIS by forwarding its designer properties to a
 * MongoDBConnection that is created on first use and kept in the base class's ConnectionPropBag.
 * Validate checks that Host is set and then passes any error from the inner connection's own
 * Validate on as an SSIS error. AcquireConnection clones the configured connection, connects the
 * clone and keeps it in wk. When RetainSameConnection is set, the same clone is reused and
 * ReleaseConnection keeps it. The connection string, the two passwords (as sensitive elements) and
 * the options round-trip through SaveToXML and LoadFromXML.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.MongoDB;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Azure;
using TelriTor.GoogleData;
using TelriTor.Common.Ssrs;

namespace TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager
{
    [DtsConnection(
     ConnectionType = "ZS-MONGODB",
     DisplayName = "MongoDB",
     UITypeName = "TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager.MongoDBConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
     Description = "Connection manager for MongoDB",
     IconResource = "TelriTor.PowerPack.Resources.Connection.MongoDBConnectionManager.ico",
     ConnectionContact = "MongoDB; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support")]

    public class MongoDBConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, ISupportRetainConnection
    {
        public MongoDBConnectionManager()
        {
            // Reading InnerConnection here creates the MongoDBConnection if the bag is still null,
            // so SetPropBag always receives a non-null object.
            SetPropBag(InnerConnection);
        }

        public MongoDBConnection InnerConnection
        {
            get
            {
                // Creates the connection lazily on first access; the cast below throws if the bag
                // was filled with any other type.
                if(ConnectionPropBag==null)
                    ConnectionPropBag=new MongoDBConnection();
                return (MongoDBConnection)ConnectionPropBag;
            }
        }
        public string Options
        {
            get { return InnerConnection.Options; }
            set { InnerConnection.Options = value; }
        }
		
        public string Host
        {
            get { return InnerConnection.Host; }
            set { InnerConnection.Host = value; }
        }
        public string UserName
        {
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; }
        }
        /// <summary>
        /// EnableSsl reads and writes the same EnableCertificate value as the EnableCertificate
        /// property below, so setting one changes the other.
        /// </summary>
        [Category("Ssl")]
        public bool EnableSsl
        {
            get { return InnerConnection.EnableCertificate; }
            set { InnerConnection.EnableCertificate = value; }
        }
        [Category("Ssl")]
        public bool CheckCertificateRevocation
        {
            get { return InnerConnection.CheckCertificateRevocation; }
            set { InnerConnection.CheckCertificateRevocation = value; }
        }
        [Category("Ssl")]
        public bool AllowInvalidCertificate
        {
            get { return InnerConnection.AllowInvalidCertificate; }
            set { InnerConnection.AllowInvalidCertificate = value; }
        }
        [Category("Certificate")]
        public bool EnableCertificate
        {
            get { return InnerConnection.EnableCertificate; }
            set { InnerConnection.EnableCertificate = value; }
        }
        [Description("Various cursor options. To specify multiple options use vertical bar. If option has value then use comma after option name. (e.g. TAILABLECURSOR|PARTIAL|CURSORTIMEOUT,600) Available options are NOCURSORTIMEOUT, AWAITDATA, EXHAUST, PARTIAL, TAILABLECURSOR, SLAVEOK, QUERYTIMEOUT[,seconds]")]
        public string CursorOptions
        {
            get { return InnerConnection.CursorOptions; }
            set { InnerConnection.CursorOptions = value; }
        }
        public string Database
        {
            get { return InnerConnection.Database; }
            set { InnerConnection.Database = value; }
        }
        [Category("Certificate")]
        public string CertificatePath
        {
            get { return InnerConnection.CertificatePath; }
            set { InnerConnection.CertificatePath = value; }
        }
        /// <summary>
        /// Write-only, so the value never shows in the property grid; SaveToXML reads
        /// InnerConnection.Password directly instead.
        /// </summary>
        [PasswordPropertyText(true)]
        public string Password
        {
            set { InnerConnection.Password = value; }
        }
        [Category("Certificate")]
        [PasswordPropertyText(true)]
        public string CertificatePassword
        {
            set { InnerConnection.CertificatePassword = value; }
        }

        public override string ConnectionString
        {
            get { return InnerConnection.ConnectionString; }
            set { InnerConnection.ConnectionString = value; }
        }
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            #region Validation
            // An empty Host fails at once, before the inner connection's Validate is called.
            if (string.IsNullOrEmpty(InnerConnection.Host))
            {
                infoEvents.FireError(0, "MongoDB Connection Manager", "Please specify Host", string.Empty, 0);
                return DTSExecResult.Failure;
            }
            try
            {
                InnerConnection.Validate();
            }
            catch (Exception ex)
            {
                infoEvents.FireError(0, "MongoDB Connection Manager", "Connection Error : " + ex.Message, string.Empty, 0);
                return DTSExecResult.Failure;
            }
            #endregion Validation
            return DTSExecResult.Success;
        }

        public override object AcquireConnection(object txn)
        {
            // With retention on and an earlier clone present, that clone is reused, but Connect is
            // still called again on every acquire; its result is ignored.
            if (RetainSameConnection)
            {
                if (wk != null)
                {
                    wk?.SetLogger(Logger);
                    var x = wk.Connect();
                    return wk;
                }
            }

            // Reached on the first acquire, or on every acquire when retention is off; each call
            // replaces wk with a fresh clone of the configured InnerConnection.
            wk = (MongoDBConnection)InnerConnection.Clone();
            wk?.SetLogger(Logger);
            var y = wk.Connect();
            return wk;
        }

        public override void ReleaseConnection(object txn)
        {
            // With retention on, wk is kept for the next AcquireConnection; otherwise only the
            // reference is dropped, and no disconnect is called here.
            if (RetainSameConnection) return;
            wk = null;
        }
        /// <summary>
        /// Holds the most recently acquired clone and is the only state that AcquireConnection and
        /// ReleaseConnection share.
        /// </summary>
        MongoDBConnection wk { set; get; }

        #region Implementation of IDTSComponentPersist

        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            // Order matters: the connection string is applied before the passwords, which are
            // stored as separate elements and default to empty when absent, and the options come
            // last.
            AssertRootElement(rootElement);
            ConnectionString = GetConnectionStringAttribute(rootElement);
            this.Password = GetElement(rootElement, "Pwd", "");
            this.CertificatePassword = GetElement(rootElement, "Cert_Pwd", "");
            LoadOptionsFromXML(rootElement, InnerConnection);
        }

        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var rootNode = CreateRootElement(doc);
            var connectionStringAttr = CreateConnectionStringAttribute(doc, rootNode, ConnectionString);
            // Passwords are written only when they are not empty, so on load a missing element
            // gives the "" default.
            if (!string.IsNullOrEmpty(InnerConnection.Password))
            {
                CreateSensetiveElement(doc, rootNode, "Pwd", InnerConnection.Password);
            }
            // The saved certificate password is read from ClientCertificateInfo, while the
            // CertificatePassword setter writes InnerConnection.CertificatePassword.
            if (!string.IsNullOrEmpty(InnerConnection.ClientCertificateInfo.CertificatePassword))
            {
                var certElement = CreateSensetiveElement(doc, rootNode, "Cert_Pwd", InnerConnection.ClientCertificateInfo.CertificatePassword);
            }
            
            SaveOptionsToXML(doc, rootNode, InnerConnection);
        }



        #endregion
        #region ISupportRetainConnection Implementation

        public bool RetainSameConnection
        {
            // Stored on InnerConnection rather than on this manager; AcquireConnection and
            // ReleaseConnection read it to decide whether wk is reused or dropped.
            get { return InnerConnection.RetainSameConnection; }
            set { InnerConnection.RetainSameConnection=value; }
        }

        #endregion
    }
}
