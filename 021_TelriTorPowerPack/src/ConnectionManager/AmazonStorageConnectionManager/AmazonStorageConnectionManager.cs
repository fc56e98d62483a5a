/*
 * Exposes Amazon storage to SSIS as a connection manager. Every designer-visible property reads
 * and writes one AmazonStorageConnection, which is created lazily in the base class's
 * ConnectionPropBag, so the properties, Validate and the XML methods all work on the same object.
 * Validate checks the service type, then the credentials, then the region before use.
 * AcquireConnection gives the runtime a connected clone rather than the property bag itself, and
 * ReleaseConnection drops that clone. SaveToXML and LoadFromXML round-trip the connection string
 * as an attribute and the secret key, session token and proxy password as separate sensitive
 * elements.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager
{
    /// <summary>
    /// ConnectionType is the identifier this manager is registered under, and UITypeName points the
    /// designer to the editor class, which lives in a separate UI assembly.
    /// </summary>
    [DtsConnection(ConnectionContact = "Amazon Storage; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor-support.example/support",
       DisplayName = "Amazon Storage",
       UITypeName = "TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager.AmazonStorageConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       ConnectionType = "ZS-AWS-STORAGE",
       Description = "Connection manager for Amazon services (e.g. S3, DynamoDB, Redshift)",
       IconResource = "TelriTor.PowerPack.Resources.Connection.AmazonStorageConnectionManager.ico")]
    public class AmazonStorageConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, ISupportStream
    {
        /// <summary>
        /// Reading InnerConnection here forces the property bag into existence before it reaches
        /// SetPropBag, so the base class is handed a non-null AmazonStorageConnection.
        /// </summary>
        public AmazonStorageConnectionManager()
        {
            SetPropBag(InnerConnection);
        }
        /// <summary>
        /// Holds the clone made by the latest AcquireConnection; it is a different object from
        /// InnerConnection, and ReleaseConnection sets it back to null.
        /// </summary>
        AmazonStorageConnection _conn;
        /// <summary>
        /// On first access, when ConnectionPropBag is null, this creates the
        /// AmazonStorageConnection; after that it casts the existing bag, and the cast throws
        /// InvalidCastException if the bag was ever set to another type.
        /// </summary>
        public AmazonStorageConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null)
                {
                    this.ConnectionPropBag = new AmazonStorageConnection();
                }
                return (AmazonStorageConnection)ConnectionPropBag;
            }
        }

        /// <summary>
        /// Each public property from here down forwards to the member of the same name on
        /// InnerConnection (Region maps to RegionName), so this class keeps no copy of the settings
        /// that could drift out of sync.
        /// </summary>
        [Description("")]
        [Category("General")]
        public string AccessKey
        {
            get { return InnerConnection.AccessKey; }
            set
            {
                
                InnerConnection.AccessKey = value;
            }
        }
        [Description("")]
        [Category("Advanced")]
        public bool UseDualStackEndPoint
        {
            get { return InnerConnection.UseDualStackEndPoint; }
            set
            {
                
                InnerConnection.UseDualStackEndPoint = value;
            }
        }
        [Category("Advanced")]
        [Description("This option is useful for S3 based services which are hosted on cloud or locally. By default /mybucket/myfile Path is translated to https://mybucket.some-service-host/myfile API call but this can cause issue for non AWS services (i.e. Mini.IO, Veritas, Cloudian, Ceph...). Setting ForcePathStyle=True will call APi like https://some-service-host/mybucket/myfile which is desired while calling 3rd party S3 Protocol compatible service.")]
        public bool ForcePathStyle
        {
            get { return InnerConnection.ForcePathStyle; }
            set
            {
                
                InnerConnection.ForcePathStyle = value;
            }
        }

        [Category("Advanced")]
        [Description("")]
        public bool UseAcceleratedEndPoint
        {
            get { return InnerConnection.UseAcceleratedEndPoint; }
            set
            {
                
                InnerConnection.UseAcceleratedEndPoint = value;
            }
        }

        /// <summary>
        /// The value is stored exactly as given, with no range check in this setter; per the
        /// description, 0 means unlimited.
        /// </summary>
        [Description("Maximum upload speed in KB/second (0=Unlimited)."
                               + " When you enable this option only single thread will be used for larger filer uploads so only set this option if you really need to slow down uploads for good reason.")]
        [Category("Performance")]
        public int MaxUploadSpeedKbps
        {
            get { return InnerConnection.MaxUploadSpeedKbps; }
            set
            {
                
                InnerConnection.MaxUploadSpeedKbps = value;
            }
        }
        [Category("Performance")]
        [Description("Check this option to turn off proxy detection. This may speed up web requests in some cases.")]
        public bool DisableProxyAutoDetect
        {
            get { return InnerConnection.DisableProxyAutoDetect; }
            set
            {
                
                InnerConnection.DisableProxyAutoDetect = value;
            }
        }
        [Description("")]
        public string ServiceUrl
        {
            get { return InnerConnection.ServiceUrl; }
            set
            {
                
                InnerConnection.ServiceUrl = value;
            }
        }
        [Description("Set this option to true if you connecting to specific region rather than US Standard." +
                      " By default all requests made to US Standard region first and then it obtains correct region information for your request" +
                      " but in some rare case AWS server doesn't return correct region and it throws Bad Request error. Setting this option to true can help you to fix such errors. Leave this option to false if you are not sure about your region.")]
        public bool UseRegionSpecificEndpoint
        {
            get { return InnerConnection.UseRegionSpecificEndpoint; }
            set
            {
                
                InnerConnection.UseRegionSpecificEndpoint = value;
            }
        }
        [Description("If you want to enable encryption for content uploaded or downloaded to and from Amazon S3 then check this option. This is not valid for ServiceType=DynamoDB")]
        [Category("Encryption")]
        public bool Encrypt
        {
            get { return InnerConnection.Encrypt; }
            set
            {
                
                InnerConnection.Encrypt = value;
            }
        }
        [Description("Algorithm for encryption. Supported algorithms are AES256, RSA1024 and KMS. If S3 connection is used for Redshift data transfer then only AES256 is supported.")]
        [Category("Encryption")]
        public EncryptionAlgorithmType EncryptionAlgorithm
        {
            get { return InnerConnection.EncryptionAlgorithm; }
            set
            {
                
                InnerConnection.EncryptionAlgorithm = value;
            }
        }
        [Description("Path of secret encryption key file when EncryptionAlgorithm=RSA1024 or AES256." +
                      " If EncryptionAlgorithm=KMS then this must be Key ID (Obtained from KMS Console)." +
                      " Key file content is in base64 format for AES and for RSA encryption key file content is XML format. You can open it in notepad and validate if key is in right form.")]
        [Category("Encryption")]
        public string EncryptionKeyFile
        {
            get { return InnerConnection.EncryptionKeyFile; }
            set
            {
                
                InnerConnection.EncryptionKeyFile = value;
            }
        }
        [Description("")]
        [Category("General")]
        public AmazonServiceType ServiceType
        {
            get { return InnerConnection.ServiceType; }
            set
            {
                
                InnerConnection.ServiceType = value;
            }
        }

        [Description("")]
        [Category("General")]
        public string Region
        {
            get { return InnerConnection.RegionName; }
            set
            {
                
                InnerConnection.RegionName = value;
            }
        }
        [Description("")]
        public bool UseHttp
        {
            get { return InnerConnection.UseHttp; }
            set
            {
                
                InnerConnection.UseHttp = value;
            }
        }


        /// <summary>
        /// Write-only, so the secret cannot be read back through this property; Validate and
        /// SaveToXML read InnerConnection.SecretKey directly.
        /// </summary>
        [Category("General")]
        [PasswordPropertyText(true)]
        public string SecretKey { set { InnerConnection.SecretKey = value; } }
        [DefaultValue(AmazonCredentialType.BasicAuth)]
        [Category("General")]
        public AmazonCredentialType CredentialType
        {
            get { return InnerConnection.CredentialType; }
            set
            {
                
                InnerConnection.CredentialType = value;
            }
        }

        /// <summary>
        /// The getter is private, so only this class can read the token; SaveToXML uses it to
        /// decide whether to write the SessionToken element.
        /// </summary>
        [Category("General")]
        [PasswordPropertyText(true)]
        public string SessionToken { private get { return InnerConnection.SessionToken; } set { InnerConnection.SessionToken = value; } }


        /// <summary>
        /// Write-only like SecretKey; SaveToXML reads InnerConnection.ProxyPassword directly.
        /// </summary>
        [PasswordPropertyText(true)]
        [Category("Proxy")]
        public string ProxyPassword { set { InnerConnection.ProxyPassword = value; } }

        [Description("Proxy Server or IP (e.g. MyProxy01 --or-- 192.168.0.1 --or-- proxy1.mydomain.com)")]
        [Category("Proxy")]
        public string ProxyHost
        {
            get { return InnerConnection.ProxyHost; }
            set
            {
                
                InnerConnection.ProxyHost = value;
            }
        }

        [Description("UserName for proxy authentication")]
        [Category("Proxy")]
        public string ProxyUser
        {
            get { return InnerConnection.ProxyUser; }
            set
            {
                
                InnerConnection.ProxyUser = value;
            }
        }
        [Category("Proxy")]
        [Description("Proxy server port number")]
        public int ProxyPort
        {
            get { return InnerConnection.ProxyPort; }
            set
            {
                
                InnerConnection.ProxyPort = value;
            }
        }

        /// <summary>
        /// LoadFromXML assigns this before the secrets and options, so whatever the setter does to
        /// InnerConnection happens first and the separately stored values are applied on top.
        /// </summary>
        public override string ConnectionString
        {
            get { return InnerConnection.ConnectionString; }
            set
            {
                
                InnerConnection.ConnectionString = value;
            }
        }

        /// <summary>
        /// Checks run in a fixed order (service type, credentials, region) and stop at the first
        /// failure with a single error. Example: ServiceType not None, IsLocal false,
        /// CredentialType InstanceProfile, AccessKey empty and RegionName set returns Success,
        /// because instance-profile credentials skip the key check.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            if (InnerConnection.ServiceType == AmazonServiceType.None)
            {
                infoEvents.FireError(0, "ValidateConnection", "Service Type is not selected.", string.Empty, 0);
                return DTSExecResult.Failure;
            }
            // When IsLocal is true, both the key check and the region check below are skipped, so
            // only the service type is required.
            if (!InnerConnection.IsLocal)
            {
                // Every credential type other than InstanceProfile, including the BasicAuth
                // default, needs both AccessKey and SecretKey to be non-empty.
                if (CredentialType != AmazonCredentialType.InstanceProfile)
                {
                    if (string.IsNullOrEmpty(InnerConnection.AccessKey) || string.IsNullOrEmpty(InnerConnection.SecretKey))
                    {
                        infoEvents.FireError(0, "ValidateConnection", "AccessKey or Secret Key is empty", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
                
            }
            if (!InnerConnection.IsLocal)
            {
                if (string.IsNullOrEmpty(InnerConnection.RegionName))
                {
                    infoEvents.FireError(0, "ValidateConnection", "Region is not selected.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }
            }

            return DTSExecResult.Success;
        }
       
        /// <summary>
        /// Connect runs on a clone of InnerConnection, so the returned connected object is a
        /// separate instance from the property bag. If Connect throws, the exception propagates,
        /// and _conn still holds the clone assigned just before the call.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            _conn = (AmazonStorageConnection)InnerConnection.Clone();
            
            _conn.Connect();
            return _conn;
        }

        /// <summary>
        /// Only clears the reference held in _conn.
        /// </summary>
        public override void ReleaseConnection(object txn)
        {
            _conn = null;
        }

        /// <summary>
        /// Mirrors SaveToXML. The connection string comes from the root attribute first. Each
        /// sensitive element is then read with an empty-string default, so a value that SaveToXML
        /// skipped because it was empty loads back as empty. The base helper loads the remaining
        /// options last.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            ConnectionString=GetConnectionStringAttribute(rootElement);
            SecretKey=GetElement(rootElement, "SecretKey","");
            SessionToken = GetElement(rootElement, "SessionToken", "");
            ProxyPassword = GetElement(rootElement, "ProxyPassword", "");
            LoadOptionsFromXML(rootElement, InnerConnection);
        }

        /// <summary>
        /// The connection string goes into an attribute on the root element, and each secret is
        /// written as a sensitive element only when non-empty. SaveOptionsToXML runs last and adds
        /// the remaining options to the same root node.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var rootNode = CreateRootElement(doc);
            var connectionXMLAttribute = CreateConnectionStringAttribute(doc, rootNode,ConnectionString);
            if (!string.IsNullOrEmpty(InnerConnection.SecretKey))
            {
                var secretKey = CreateSensetiveElement(doc,rootNode, "SecretKey", InnerConnection.SecretKey);
            }
            // Uses the privately readable SessionToken property, which returns
            // InnerConnection.SessionToken, so this check matches the other two.
            if (!string.IsNullOrEmpty(SessionToken))
            {
                var sessionToken = CreateSensetiveElement(doc, rootNode, "SessionToken", SessionToken);
            }
            if (!string.IsNullOrEmpty(InnerConnection.ProxyPassword))
            {
                var proxyPswd = CreateSensetiveElement(doc, rootNode, "ProxyPassword", InnerConnection.ProxyPassword);
            }
            SaveOptionsToXML(doc, rootNode, InnerConnection);
        }
    }
}
