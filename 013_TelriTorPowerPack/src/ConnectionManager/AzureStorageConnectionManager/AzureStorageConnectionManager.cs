/*
 * Presents an Azure storage connection to SSIS as a connection manager. Each public property
 * forwards to an AzureStorageConnection that the base class holds as its property bag, and proxy
 * settings go through that object's Proxy member. Validate requires development storage, a shared
 * access signature, or an account name with key, then runs the connection's own Validate and
 * reports any exception as an error. AcquireConnection delegates to a generic base helper that
 * stores the result in a field until ReleaseConnection clears it. LoadFromXML and SaveToXML
 * persist the connection string plus the account key, signature and proxy password as sensitive
 * elements.
 */
using System;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Data.SqlClient;
using TelriTor.Common.Connectivity;
using TelriTor.Azure.Storage;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
    [DtsConnection(ConnectionType = "ZS-AZURE-STORAGE", DisplayName = "Microsoft Azure Blob Storage", Description = "Connection manager for Microsoft Azure Blob Storage", ConnectionContact = "Microsoft Azure Blob Storage; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support", IconResource = "TelriTor.PowerPack.Resources.Connection.AzureStorageConnectionManager.ico", UITypeName = "TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager.AzureStorageConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    public class AzureStorageConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, ISupportStream
    {
        /// <summary>
        /// Receives the acquired connection through the ref argument of the base helper;
        /// ReleaseConnection sets it to null.
        /// </summary>
        AzureStorageConnection ws;


       /// <summary>
       /// Reading InnerConnection first creates the bag when it is absent, so SetPropBag gets a
       /// non-null AzureStorageConnection.
       /// </summary>
       public AzureStorageConnectionManager()
       {
        
           SetPropBag(InnerConnection);  //IMP From CloudConnectionManager class
       }

       /// <summary>
       /// Created on first read; the cast throws InvalidCastException if ConnectionPropBag holds a
       /// different type.
       /// </summary>
       public AzureStorageConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null)
                    ConnectionPropBag = new AzureStorageConnection();
                return (AzureStorageConnection)ConnectionPropBag;
            }
        }
        
        //Proxy settings
       [Description("Enable custom proxy settings (If this is not set then system default proxy will be used. To disable proxy totally uncheck this option and check DoNotUseDefaultProxy option if available)")]
       [Category("Proxy")]
        public bool UseProxy { get { return this.InnerConnection.Proxy.EnableProxy; } set { this.InnerConnection.Proxy.EnableProxy = value; } }
       /// <summary>
       /// These proxy properties, down to ProxyUserName, read and write InnerConnection.Proxy
       /// rather than members of the connection itself.
       /// </summary>
       [Category("Proxy")]
       [Description("Web URL of Proxy server (including port  if necessary). [e.g. http://myproxyserver:8080/]")]
        public string ProxyUrl { get { return this.InnerConnection.Proxy.ProxyUrl; } set { this.InnerConnection.Proxy.ProxyUrl = value; } }
       [Category("Proxy")]
       [Description("Do not use system default proxy (This setting is ignored if UseProxy=true)")]
       public bool DoNotUseDefaultProxy { get { return this.InnerConnection.Proxy.DoNotUseDefaultProxy; } set { this.InnerConnection.Proxy.DoNotUseDefaultProxy = value; } }
        [Description("Enable passing userid and password to proxy server")]
        [Category("Proxy")]
        public bool ProxyUseCreds { get { return this.InnerConnection.Proxy.ProxyUseCreds; } set { this.InnerConnection.Proxy.ProxyUseCreds = value; } }
        /// <summary>
        /// Outside code can set the password but not read it, because the getter is private.
        /// SaveToXML reads InnerConnection.Proxy.ProxyPassword directly.
        /// </summary>
        [Description("Proxy password")]
        [PasswordPropertyText(true)]
        [Category("Proxy")]
        public string ProxyPassword { private get { return InnerConnection.Proxy.ProxyPassword; } set { this.InnerConnection.Proxy.ProxyPassword = value; } }
        [Category("Proxy")]
        [Description("Proxy username")]
        public string ProxyUserName { get { return this.InnerConnection.Proxy.ProxyUser; } set { this.InnerConnection.Proxy.ProxyUser = value; } }
    


        /// <summary>
        /// The account, endpoint and development storage properties carry no Category attribute, so
        /// the property grid shows them under Misc.
        /// </summary>
        public string AccountName
        {
            get { return InnerConnection.AccountName; }
            set { InnerConnection.AccountName = value; }
        }

        public string CustomBlobEndPoint
        {
            get { return InnerConnection.CustomBlobEndPoint; }
            set { InnerConnection.CustomBlobEndPoint = value; }
        }


        public string CustomTableEndPoint
        {
            get { return InnerConnection.CustomTableEndPoint; }
            set { InnerConnection.CustomTableEndPoint = value; }
        }

        public string CustomQueueEndPoint
        {
            get { return InnerConnection.CustomQueueEndPoint; }
            set { InnerConnection.CustomQueueEndPoint = value; }
        }

        /// <summary>
        /// Write-only, so Validate and SaveToXML read InnerConnection.AccountKey instead.
        /// </summary>
        [PasswordPropertyText(true)]
        public string AccountKey
        {
            set { InnerConnection.AccountKey = value; }
        }

        /// <summary>
        /// Write-only like AccountKey; a non-empty value lets Validate skip the account name and
        /// key check.
        /// </summary>
        [PasswordPropertyText(true)]
        [Description("SAS URL or Token")]
        public string SharedAccessSignature
        {
            set { InnerConnection.SharedAccessSignature = value; }
        }

        public bool UseDevelopmentStorage
        {
            get { return this.InnerConnection.UseDevelopmentStorage; }
            set { this.InnerConnection.UseDevelopmentStorage = value; }
        }

        public override string ConnectionString {get{return InnerConnection.ConnectionString;} set{InnerConnection.ConnectionString=value;}}
      
        /// <summary>
        /// Example: with UseDevelopmentStorage false, SharedAccessSignature set and AccountKey
        /// empty, the first check passes and control moves on to InnerConnection.Validate. With no
        /// signature, a missing AccountName or AccountKey fails at once with a single error.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            if (!this.InnerConnection.UseDevelopmentStorage)
            {
                if (string.IsNullOrEmpty(this.InnerConnection.SharedAccessSignature))
                {
                    if (string.IsNullOrEmpty(this.InnerConnection.AccountName) || string.IsNullOrEmpty(this.InnerConnection.AccountKey))
                    {
                        bool cancel = infoEvents.FireError(0, AuzreCommonConstants.CONN_FMT_NAME, AuzreCommonConstants.MSG_PlsProvInfo, string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
            }
            // Runs even with development storage, so connection-level rules still apply. The
            // exception text is appended to the message, so the cause appears in the reported
            // error.
            try
            {
                InnerConnection.Validate();
            }
            catch (Exception ex)
            {
                infoEvents.FireError(0, AuzreCommonConstants.CONN_FMT_NAME, AuzreCommonConstants.MSG_InvalidConn +  ex.Message, string.Empty, 0);
                return DTSExecResult.Failure;
            }
            return DTSExecResult.Success;



        }

        /// <summary>
        /// The ref argument lets the base helper store the acquired connection in ws; both generic
        /// type arguments are AzureStorageConnection.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            return this.AcquireConnection<AzureStorageConnection, AzureStorageConnection>(txn, InnerConnection, ref ws);
        }

   

        /// <summary>
        /// Only clears ws; the connection argument is not used.
        /// </summary>
        public override void ReleaseConnection(object connection)
        {
            ws = null;
        }

        #region IDTSComponentPersist Members
        /// <summary>
        /// Checks the root, reads the connection string, then reads each sensitive element with an
        /// empty default for ones SaveToXML skipped, and loads the remaining options last. The
        /// secrets are assigned after the connection string, so the stored elements take
        /// precedence.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            this.ConnectionString = GetConnectionStringAttribute(rootElement);
            this.AccountKey = GetElement(rootElement, AzureStorageConnection.PROP_ACCOUNT_KEY, "");
            this.SharedAccessSignature = GetElement(rootElement, AzureStorageConnection.PROP_SHARED_ACCESS_SIGNATURE, "");
            // The literal element name must stay equal to the one SaveToXML uses for the proxy
            // password.
            this.ProxyPassword = GetElement(rootElement, "ProxyPassword", ""); ;
            
            LoadOptionsFromXML(rootElement, InnerConnection);
        }

        /// <summary>
        /// Each secret is written only when non-empty. A package saved without a signature
        /// therefore has no signature element, and LoadFromXML falls back to its empty default.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootNode = CreateRootElement(doc);

            var attr= CreateConnectionStringAttribute(doc, rootNode, this.ConnectionString);
            if (!string.IsNullOrEmpty(this.InnerConnection.AccountKey))
            {
                 XmlNode secretKeyNode = base.CreateSensetiveElement(doc, rootNode, AzureStorageConnection.PROP_ACCOUNT_KEY, this.InnerConnection.AccountKey);
            }

            if (!string.IsNullOrEmpty(this.InnerConnection.SharedAccessSignature))
            {
                XmlNode sessToken = base.CreateSensetiveElement(doc, rootNode, AzureStorageConnection.PROP_SHARED_ACCESS_SIGNATURE, this.InnerConnection.SharedAccessSignature);
            }
            if (!string.IsNullOrEmpty(this.InnerConnection.Proxy.ProxyPassword))
            {
                XmlNode sessToken = base.CreateSensetiveElement(doc, rootNode, "ProxyPassword", this.InnerConnection.Proxy.ProxyPassword);
            }

            SaveOptionsToXML(doc, rootNode, InnerConnection);
        }

 
        #endregion
        
   }
}
