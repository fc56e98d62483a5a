/*
 * Exposes Azure Blob Storage to SSIS as a connection manager. Its properties forward to one
 * AzureStorageConnection, held lazily in the base class's ConnectionPropBag, and the proxy
 * settings forward to that connection's Proxy object. Validate requires either a SAS value or an
 * account name and key, unless development storage is in use; it then runs the connection object's
 * own checks and reports any exception as an error. SaveToXML and LoadFromXML persist the
 * connection string, plus the account key, SAS and proxy password as separate sensitive elements.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Azure.Storage;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
    /// <summary>
    /// ConnectionType is the identifier this manager is registered under, different from the Amazon
    /// manager's, and UITypeName names the editor class in the UI assembly.
    /// </summary>
    [DtsConnection(ConnectionContact = "Microsoft Azure Blob Storage; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor-support.example/support",
       DisplayName = "Microsoft Azure Blob Storage",
       UITypeName = "TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager.AzureStorageConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       ConnectionType = "ZS-AZURE-STORAGE",
       Description="Connection manager for Microsoft Azure Blob Storage",
       IconResource = "TelriTor.PowerPack.Resources.Connection.AzureStorageConnectionManager.ico")]
    public class AzureStorageConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, ISupportStream
    {
        /// <summary>
        /// Touching InnerConnection creates the AzureStorageConnection before SetPropBag receives
        /// it.
        /// </summary>
        public AzureStorageConnectionManager()
        {
            SetPropBag(InnerConnection);
        }
        AzureStorageConnection _conn;
        /// <summary>
        /// Same lazy pattern as the Amazon manager: create the bag on first use when it is null,
        /// otherwise cast the existing one, which throws InvalidCastException if it holds another
        /// type.
        /// </summary>
        public AzureStorageConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null)
                {
                    this.ConnectionPropBag = new AzureStorageConnection();
                }
                return (AzureStorageConnection)ConnectionPropBag;
            }
        }
        #region Proxy Setting

        /// <summary>
        /// These proxy setters store each flag independently on InnerConnection.Proxy and do
        /// nothing here to enforce the precedence between UseProxy and DoNotUseDefaultProxy that
        /// the descriptions mention.
        /// </summary>
        [Category("Proxy")]
        [Description("Enable custom proxy settings (If this is not set then system default proxy will be used. To disable proxy totally uncheck this option and check DoNotUseDefaultProxy option if available)")]
        public bool UseProxy
        {
            get { return InnerConnection.Proxy.EnableProxy; }
            set { InnerConnection.Proxy.EnableProxy = value; }
        }

        [Category("Proxy")]
        [Description("Web URL of Proxy server (including port  if necessary). [e.g. http://myproxyserver:8080/]")]
        public string ProxyUrl
        {
            get { return InnerConnection.Proxy.ProxyUrl; }
            set { InnerConnection.Proxy.ProxyUrl = value; }
        }

        [Description("Do not use system default proxy (This setting is ignored if UseProxy=true)")]
        [Category("Proxy")]
        public bool DoNotUseDefaultProxy
        {
            get { return InnerConnection.Proxy.DoNotUseDefaultProxy; }
            set { InnerConnection.Proxy.DoNotUseDefaultProxy = value; }
        }

        [Description("Enable passing userid and password to proxy server")]
        [Category("Proxy")]
        public bool ProxyUseCreds
        {
            get { return InnerConnection.Proxy.ProxyUseCreds; }
            set { InnerConnection.Proxy.ProxyUseCreds = value; }
        }

        /// <summary>
        /// The getter is private, so the password can be set from outside but read only inside this
        /// class; SaveToXML reads InnerConnection.Proxy.ProxyPassword directly.
        /// </summary>
        [Category("Proxy")]
        [PasswordPropertyText(true)]
        [Description("Proxy password")]
        public string ProxyPassword
        {
            private get { return InnerConnection.Proxy.ProxyPassword; }
            set { InnerConnection.Proxy.ProxyPassword = value; }
        }

        [Category("Proxy")]
        [Description("Proxy username")]
        public string ProxyUserName
        {
            get { return InnerConnection.Proxy.ProxyUser; }
            set { InnerConnection.Proxy.ProxyUser = value; }
        }
        #endregion Proxy Setting
        public string AccountName
        {
            get { return InnerConnection.AccountName; }
            set { InnerConnection.AccountName = value;  }
        }
        public string CustomBlobEndPoint
        {
            get { return InnerConnection.CustomBlobEndPoint; }
            set { InnerConnection.CustomBlobEndPoint = value;  }
        }
        public string CustomTableEndPoint
        {
            get { return InnerConnection.CustomTableEndPoint; }
            set { InnerConnection.CustomTableEndPoint = value;  }
        }
        public string CustomQueueEndPoint
        {
            get { return InnerConnection.CustomQueueEndPoint; }
            set { InnerConnection.CustomQueueEndPoint = value;  }
        }
        /// <summary>
        /// Write-only, so the key is never returned through this property; Validate and SaveToXML
        /// read InnerConnection.AccountKey instead.
        /// </summary>
        [PasswordPropertyText(true)]
        public string AccountKey { set { InnerConnection.AccountKey = value; } }

        /// <summary>
        /// Write-only for the same reason as AccountKey; Validate and SaveToXML read
        /// InnerConnection.SharedAccessSignature.
        /// </summary>
        [PasswordPropertyText(true)]
        [Description("SAS URL or Token")]
        public string SharedAccessSignature { set { InnerConnection.SharedAccessSignature = value; } }
        public bool UseDevelopmentStorage
        {
            get { return InnerConnection.UseDevelopmentStorage; }
            set { InnerConnection.UseDevelopmentStorage = value;  }
        }
        /// <summary>
        /// LoadFromXML assigns this first, so the sensitive values and options loaded afterward are
        /// applied on top of whatever this setter puts on InnerConnection.
        /// </summary>
        public override string ConnectionString {
            get { return InnerConnection.ConnectionString; }
            set {
                
                InnerConnection.ConnectionString = value;
            }
        }

        /// <summary>
        /// When UseDevelopmentStorage is false, a non-empty SharedAccessSignature alone passes the
        /// credential check; without it, both AccountName and AccountKey must be non-empty.
        /// Example: SAS empty, AccountName set and AccountKey empty fails here, before
        /// InnerConnection.Validate is ever called.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            if(!InnerConnection.UseDevelopmentStorage)
            {
                if (string.IsNullOrEmpty(InnerConnection.SharedAccessSignature))
                {
                    if (string.IsNullOrEmpty(InnerConnection.AccountName) || string.IsNullOrEmpty(InnerConnection.AccountKey))
                    {
                        infoEvents.FireError(0, "ValidateConnection",
                            "AccountName or AccountKey is empty or SAS URL is Empty", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
            }

            // Any exception from the connection's own Validate becomes one error event carrying
            // its message and a Failure result, rather than reaching the caller.
            try
            {
                InnerConnection.Validate();
            }
            catch(Exception exp)
            {
                infoEvents.FireError(0, "ValidateConnection",
                           "Azure Connection validation failed: " + exp.Message, string.Empty, 0);
                return DTSExecResult.Failure;
            }
                
            return DTSExecResult.Success;
        }
       
        /// <summary>
        /// Delegates to the base helper, which receives _conn by reference and may set it.
        /// ReleaseConnection only clears _conn again.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            return this.AcquireConnection(txn, InnerConnection, ref _conn);
        }

        public override void ReleaseConnection(object connection)
        {
           _conn = null;
        }

        /// <summary>
        /// Mirrors SaveToXML. Empty-string defaults mean any secret skipped on save because it was
        /// empty loads back as empty. ProxyPassword is assigned through its property, which writes
        /// to InnerConnection.Proxy.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            ConnectionString=GetConnectionStringAttribute(rootElement);
            AccountKey=GetElement(rootElement, "AccountKey","");
            SharedAccessSignature = GetElement(rootElement, "SharedAccessSignature", "");
            ProxyPassword=GetElement(rootElement, "ProxyPassword", "");
            LoadOptionsFromXML(rootElement, InnerConnection);
        }

        /// <summary>
        /// Secrets go into sensitive elements, separate from the connection-string attribute, and
        /// only when non-empty. SaveOptionsToXML runs last and adds the remaining options to the
        /// same root node.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var rootNode = CreateRootElement(doc);
            var connectionXMLAttribute = CreateConnectionStringAttribute(doc, rootNode,ConnectionString);
            if (!string.IsNullOrEmpty(InnerConnection.AccountKey))
            {
                var accountKey = CreateSensetiveElement(doc,rootNode, "AccountKey", InnerConnection.AccountKey);
            }
            if (!string.IsNullOrEmpty(InnerConnection.SharedAccessSignature))
            {
                var sasURL = CreateSensetiveElement(doc, rootNode, "SharedAccessSignature", InnerConnection.SharedAccessSignature);
            }
            if (!string.IsNullOrEmpty(InnerConnection.Proxy.ProxyPassword))
            {
                XmlNode proxyPswd = CreateSensetiveElement(doc, rootNode, "ProxyPassword", InnerConnection.Proxy.ProxyPassword);
            }
            SaveOptionsToXML(doc, rootNode, InnerConnection);
        }
    }
}
