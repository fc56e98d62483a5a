/*
 * Exposes the settings of an Amazon storage connection to SSIS as a connection manager. Each
 * public property forwards to an AmazonStorageConnection that the base class holds as its property
 * bag; that object is created on first access. Validate checks the service type first, then
 * credentials and region unless the connection is local. AcquireConnection connects a clone of the
 * bag and keeps it in a field until ReleaseConnection drops it. LoadFromXML and SaveToXML persist
 * the connection string as an attribute and store the secret key, session token and proxy password
 * as separate sensitive elements, skipping empty ones; base class helpers handle the remaining
 * options.
 */
using System;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Data.SqlClient;
using TelriTor.Common.Connectivity;
using TelriTor.AWS.Storage;
using TelriTor.PowerPack.Common;
using TelriTor.AWS;



namespace TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager
{
    [DtsConnection(ConnectionType = "ZS-AWS-STORAGE", DisplayName = "Amazon Storage", Description = "Connection manager for Amazon services (e.g. S3, DynamoDB, Redshift)", ConnectionContact = "Amazon Storage; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support", IconResource = "TelriTor.PowerPack.Resources.Connection.AmazonStorageConnectionManager.ico", UITypeName = "TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager.AmazonStorageConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    public class AmazonStorageConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, ISupportStream
    {

        /// <summary>
        /// Holds the connection returned by the latest AcquireConnection, and ReleaseConnection
        /// sets it back to null. Only one reference is tracked, so a second acquire replaces the
        /// first.
        /// </summary>
        AmazonStorageConnection wr;

        /// <summary>
        /// Reading InnerConnection here creates the AmazonStorageConnection if none exists yet, so
        /// the base class receives a non-null bag before any property setter runs.
        /// </summary>
        public AmazonStorageConnectionManager()
        {
            SetPropBag(InnerConnection);  //IMP From CloudConnectionManager class
        }

        /// <summary>
        /// Creates the bag on first read and casts it on every read; if ConnectionPropBag ever held
        /// another type, the cast would throw InvalidCastException.
        /// </summary>
        public AmazonStorageConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null)
                    ConnectionPropBag = new AmazonStorageConnection();
                return (AmazonStorageConnection)ConnectionPropBag;
            }
        }

        /// <summary>
        /// Each property from here down to ProxyPort is a pass-through to InnerConnection, so
        /// values set in the designer land in the same object that Validate, AcquireConnection and
        /// SaveToXML read. Category only groups them in the property grid.
        /// </summary>
        [Category("General")]
        [Description("")]
        public string AccessKey
        {
            get { return InnerConnection.AccessKey; }
            set { InnerConnection.AccessKey = value; }
        }
        [Category("Advanced")]
        [Description("")]
        public bool UseDualStackEndPoint
        {
            get { return InnerConnection.UseDualStackEndPoint; }
            set { InnerConnection.UseDualStackEndPoint = value; }
        }

        [Category("Advanced")]
        [Description("This option is useful for S3 based services which are hosted on cloud or locally. By default /mybucket/myfile Path is translated to https://mybucket.some-service-host/myfile API call but this can cause issue for non AWS services (i.e. Mini.IO, Veritas, Cloudian, Ceph...). Setting ForcePathStyle=True will call APi like https://some-service-host/mybucket/myfile which is desired while calling 3rd party S3 Protocol compatible service.")]
        public bool ForcePathStyle
        {
            get { return InnerConnection.ForcePathStyle; }
            set { InnerConnection.ForcePathStyle = value; }
        }
        [Category("Advanced")]
        [Description("")]
        public bool UseAcceleratedEndPoint
        {
            get { return InnerConnection.UseAcceleratedEndPoint; }
            set { InnerConnection.UseAcceleratedEndPoint = value; }
        }

        [Category("Performance")]
        [Description("Maximum upload speed in KB/second (0=Unlimited). When you enable this option only single thread will be used for larger filer uploads so only set this option if you really need to slow down uploads for good reason.")]
        public int MaxUploadSpeedKbps
        {
            get { return InnerConnection.MaxUploadSpeedKbps; }
            set { InnerConnection.MaxUploadSpeedKbps = value; }
        }

        [Category("Performance")]
        [Description("Check this option to turn off proxy detection. This may speed up web requests in some cases.")]
        public bool DisableProxyAutoDetect
        {
            get { return InnerConnection.DisableProxyAutoDetect; }
            set { InnerConnection.DisableProxyAutoDetect = value; }
        }

        /// <summary>
        /// This property has no Category attribute, and neither do UseRegionSpecificEndpoint or
        /// UseHttp, so the property grid lists all three under its default Misc group.
        /// </summary>
        [Description("")]
        public string ServiceUrl
        {
            get { return InnerConnection.ServiceUrl; }
            set { InnerConnection.ServiceUrl = value; }
        }
        [Description("Set this option to true if you connecting to specific region rather than US Standard. By default all requests made to US Standard region first and then it obtains correct region information for your request but in some rare case AWS server doesn't return correct region and it throws Bad Request error. Setting this option to true can help you to fix such errors. Leave this option to false if you are not sure about your region.")]
        public bool UseRegionSpecificEndpoint
        {
            get { return this.InnerConnection.UseRegionSpecificEndpoint; }
            set { this.InnerConnection.UseRegionSpecificEndpoint = value; }
        }
        [Description("If you want to enable encryption for content uploaded or downloaded to and from Amazon S3 then check this option. This is not valid for ServiceType=DynamoDB")]
        [Category("Encryption")]
        public bool Encrypt
        {
            get { return this.InnerConnection.Encrypt; }
            set { this.InnerConnection.Encrypt = value; }
        }
        [Category("Encryption")]
        [Description("Algorithm for encryption. Supported algorithms are AES256, RSA1024 and KMS. If S3 connection is used for Redshift data transfer then only AES256 is supported.")]
        public EncryptionAlgorithmType EncryptionAlgorithm
        {
            get { return this.InnerConnection.EncryptionAlgorithm; }
            set { this.InnerConnection.EncryptionAlgorithm = value; }
        }
        [Category("Encryption")]
        [Description("Path of secret encryption key file when EncryptionAlgorithm=RSA1024 or AES256. If EncryptionAlgorithm=KMS then this must be Key ID (Obtained from KMS Console). Key file content is in base64 format for AES and for RSA encryption key file content is XML format. You can open it in notepad and validate if key is in right form.")]
        public string EncryptionKeyFile
        {
            get { return this.InnerConnection.EncryptionKeyFile; }
            set { this.InnerConnection.EncryptionKeyFile = value; }
        }

        [Description("")]
        [Category("General")]
        public AmazonServiceType ServiceType
        {
            get { return InnerConnection.ServiceType; }
            set { InnerConnection.ServiceType = value; }
        }
        /// <summary>
        /// Exposed as Region but stored in RegionName, which is the value Validate checks for
        /// emptiness.
        /// </summary>
        [Category("General")]
        [Description("")]
        public string Region
        {
            get { return InnerConnection.RegionName; }
            set { InnerConnection.RegionName = value; }
        }
        [Description("")]
        public bool UseHttp
        {
            get { return InnerConnection.UseHttp; }
            set { InnerConnection.UseHttp = value; }
        }
        /// <summary>
        /// Write-only: with no getter, the designer can set the key but never read it back, so
        /// Validate and SaveToXML read InnerConnection.SecretKey directly. PasswordPropertyText
        /// masks the typed value in the grid.
        /// </summary>
        [Category("General")]
        [PasswordPropertyText(true)]
        public string SecretKey
        {
            set { InnerConnection.SecretKey = value; }
        }
        /// <summary>
        /// DefaultValue only tells the property grid which value to show as non-bold and to restore
        /// on Reset. It does not set the initial CredentialType, which comes from the bag.
        /// </summary>
        [Category("General")]
        [System.ComponentModel.DefaultValue(TelriTor.AWS.Storage.AmazonCredentialType.AccessKey)]
        public AmazonCredentialType CredentialType
        {
            get { return InnerConnection.CredentialType; }
            set { InnerConnection.CredentialType = value; }
        }
        /// <summary>
        /// The getter is private, so outside code can only assign the token, while SaveToXML in
        /// this class can still read it through this property.
        /// </summary>
        [Category("General")]
        [PasswordPropertyText(true)]
        public string SessionToken
        {
            private get { return InnerConnection.SessionToken; }
            set { InnerConnection.SessionToken = value; }
        }

        /// <summary>
        /// Set-only like SecretKey; SaveToXML reads InnerConnection.ProxyPassword instead.
        /// </summary>
        [Category("Proxy")]
        [PasswordPropertyText(true)]
        public string ProxyPassword { set { InnerConnection.ProxyPassword = value; } }

        [Category("Proxy")]
        [Description("Proxy Server or IP (e.g. MyProxy01 --or-- 192.168.0.1 --or-- proxy1.mydomain.com)")]
        public string ProxyHost
        {
            get { return InnerConnection.ProxyHost; }
            set { InnerConnection.ProxyHost = value; }
        }

        [Category("Proxy")]
        [Description("UserName for proxy authentication")]
        public string ProxyUser
        {
            get { return InnerConnection.ProxyUser; }
            set { InnerConnection.ProxyUser = value; }
        }
        [Category("Proxy")]
        [Description("Proxy server port number")]
        public int ProxyPort
        {
            get { return InnerConnection.ProxyPort; }
            set { InnerConnection.ProxyPort = value; }
        }


        /// <summary>
        /// Forwarded to the bag, so LoadFromXML assigning it writes straight into InnerConnection.
        /// </summary>
        public override string ConnectionString { get { return InnerConnection.ConnectionString; } set { InnerConnection.ConnectionString = value; } }

        /// <summary>
        /// Checks run in a fixed order, and the first failure fires one error and returns Failure.
        /// The service type must be set; then, unless IsLocal, AccessKey and SecretKey are both
        /// required except with Role credentials; then, unless IsLocal, a region is required.
        /// Example: ServiceType S3, CredentialType Role, IsLocal false and an empty RegionName skip
        /// the key check but fail on the region.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {

            // Checked before locality, so even a local connection fails without a service type.
            if (this.InnerConnection.ServiceType == AmazonServiceType.NotSet)
            {
                bool cancel = infoEvents.FireError(0, AmazonCommonConstants.CONN_FMT_NAME, AmazonCommonConstants.MSG_PlsSerServType, string.Empty, 0);
                return DTSExecResult.Failure;
            }

            if(!this.InnerConnection.IsLocal)
            { 
            // Role credentials need no stored keys, so only non-Role types must supply both
            // values. An empty AccessKey or an empty SecretKey on its own is enough to fail.
            if ( CredentialType != AmazonCredentialType.Role )
            {
                if (string.IsNullOrEmpty(this.InnerConnection.AccessKey) || string.IsNullOrEmpty(this.InnerConnection.SecretKey))
                {
                    infoEvents.FireError(0, AmazonCommonConstants.CONN_FMT_NAME, AmazonCommonConstants.MSG_PlsProvAccKey, string.Empty, 0);
                    return DTSExecResult.Failure;
                }
            }
        }
            // A local connection passes with no region at all.
            if (!this.InnerConnection.IsLocal)
            { 
            if (string.IsNullOrEmpty(this.InnerConnection.RegionName))
            {
                infoEvents.FireError(0, AmazonCommonConstants.CONN_FMT_NAME, AmazonCommonConstants.MSG_PlsProvReg, string.Empty, 0);
                return DTSExecResult.Failure;
            }
            }
            return DTSExecResult.Success;
        }
        

        /// <summary>
        /// Connects the object returned by InnerConnection.Clone rather than the bag itself. The
        /// caller gets that object back, not the result of Connect, and the reference is also kept
        /// in wr.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            wr = (AmazonStorageConnection)InnerConnection.Clone();

            object rv = wr.Connect();
            return wr;
        }

        /// <summary>
        /// Only clears wr; nothing is called on the connection object, and txn is not used.
        /// </summary>
        public override void ReleaseConnection(object txn)
        {
            wr = null;

         
        }
        
      
        #region IDTSComponentPersist Members
        /// <summary>
        /// Mirrors SaveToXML. The root is checked first, then the connection string attribute is
        /// read, then each sensitive element. An empty default is passed for elements that
        /// SaveToXML omitted because their value was empty, and the remaining options are loaded
        /// last.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            // Secrets are assigned after the connection string, so the stored elements override
            // any value the string may have set for the same properties.
            this.ConnectionString = GetConnectionStringAttribute(rootElement);
            this.SecretKey = GetElement(rootElement, AmazonStorageConnection.PROP_SECRET_KEY, "");
            this.SessionToken = GetElement(rootElement, AmazonStorageConnection.PROP_SESSION_TOKEN, "");
            // The element name is a literal that must match the one SaveToXML writes.
            this.ProxyPassword = GetElement(rootElement, "ProxyPassword", ""); ;
            
            LoadOptionsFromXML(rootElement, InnerConnection);

        }

        /// <summary>
        /// Builds the root, writes the connection string as an attribute and adds one sensitive
        /// element per non-empty secret. The base class then writes the other options into the same
        /// node.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var connectionNode= CreateRootElement(doc);
            var attr = CreateConnectionStringAttribute(doc,connectionNode, this.ConnectionString);

            // An empty secret produces no element, and LoadFromXML then falls back to its empty
            // default, so the round trip keeps the value empty.
            if (!string.IsNullOrEmpty(this.InnerConnection.SecretKey))
            { 
                XmlNode secretKeyNode = base.CreateSensetiveElement(doc,connectionNode,AmazonStorageConnection.PROP_SECRET_KEY,  this.InnerConnection.SecretKey);
            }

            if (!string.IsNullOrEmpty(this.SessionToken))
            {
                XmlNode sessToken = base.CreateSensetiveElement(doc, connectionNode, AmazonStorageConnection.PROP_SESSION_TOKEN, this.SessionToken);
            }
            if (!string.IsNullOrEmpty(this.InnerConnection.ProxyPassword))
            { 
                XmlNode sessToken = base.CreateSensetiveElement(doc, connectionNode, "ProxyPassword", this.InnerConnection.ProxyPassword);
            }

            SaveOptionsToXML(doc, connectionNode, InnerConnection);
        }


        #endregion  
        

    
    }
}
