/*
 * Wraps a SalesforceConnection object as an SSIS connection manager. Every public property reads
 * or writes straight through InnerConnection, which creates the SalesforceConnection in
 * ConnectionPropBag on first use and reapplies default SSL settings on each read. Validate runs
 * the base checks first and then checks by authentication type: a missing user name or password
 * fails UserIdPassword, while gaps in OAuth settings only raise warnings. AcquireConnection checks
 * the license and then hands InnerConnection to the base helper, which shares the _tmpConnection
 * field with ReleaseConnection. LoadFromXML and SaveToXML persist the connection string as an
 * attribute and the write-only secrets as separate sensitive elements.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Diagnostic;
using TelriTor.Common.IO;
using TelriTor.Common.Security;
using TelriTor.Common.Utility;
using TelriTor.Common.Web;
using TelriTor.Crm;
using TelriTor.Crm.Salesforce;
using TelriTor.Json;
using TelriTor.Ssrs;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Shared;

namespace TelriTor.PowerPack.ConnectionManager.SalesforceConnectionManager
{
    /// <summary>
    /// SSIS finds this class by the ZS-SALESFORCE connection type, and the designer loads the
    /// editor named by the assembly-qualified UITypeName.
    /// </summary>
    [DtsConnection(ConnectionType = "ZS-SALESFORCE",
        DisplayName = "Salesforce",
        Description = "Connection manager for Salesforce SOAP/REST API",
        ConnectionContact = "Salesforce; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        IconResource = "TelriTor.PowerPack.Resources.Connection.Generic.ico",
        UITypeName = "TelriTor.PowerPack.ConnectionManager.SalesforceConnectionManager.SalesforceConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    public class SalesforceConnectionManager : HttpConnectionManagerBase, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Working connection that the base AcquireConnection helper fills through a ref parameter.
        /// ReleaseConnection passes the same field back by ref, so an acquire and the release that
        /// follows it work on one shared object. The field is null until the first acquire.
        /// </summary>
        SalesforceConnection _tmpConnection = null;
        #region Constructor
        public SalesforceConnectionManager()
        {
            // Reading InnerConnection here creates the SalesforceConnection when ConnectionPropBag
            // is still null, so the property bag holds a connection from the moment of
            // construction.
            SetPropBag(InnerConnection);
        }
        #endregion

        #region Private members
        /// <summary>
        /// Paid license types accepted by AcquireConnection, where BuildLicenseList combines them
        /// with the trial and tiny types.
        /// </summary>
        internal static readonly List<LicenseType> Features = new List<LicenseType>(new[] { LicenseType.Enterprise, LicenseType.Standard, LicenseType.Professional });
        #endregion

        #region Public properties
        /// <summary>
        /// Lazily creates the SalesforceConnection and stores it in ConnectionPropBag, so every
        /// wrapper property below reads and writes one shared object. SetSSlProps runs with
        /// HttpsSecurityProtocolType.Default on every read, not only on creation, so the default
        /// SSL settings are reapplied each time any property is touched.
        /// </summary>
        public SalesforceConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null)
                {
                    SalesforceConnection temp = new SalesforceConnection();

                    ConnectionPropBag = temp;
                }
                // The cast assumes ConnectionPropBag holds a SalesforceConnection; if it holds any
                // other type, the cast throws InvalidCastException.
                var conn = (SalesforceConnection)ConnectionPropBag;
                TelriTor.PowerPack.Common.HttpConnectionManagerBase.SetSSlProps(conn, HttpsSecurityProtocolType.Default);

                return conn;
            }
        }
        #endregion

        #region Public Dynamic properties bound with SalesforceConnection

        /// <summary>
        /// No property from here on has a backing field in this class, so setting a property and
        /// reading it back returns whatever SalesforceConnection stores.
        /// </summary>
        public SalesforceServiceType ServiceType
        {
            get { return InnerConnection.ServiceType; }
            set { InnerConnection.ServiceType = value; }
        }

        public string ServiceUrl
        {
            get { return InnerConnection.ServiceUrl; }
            set { InnerConnection.ServiceUrl = value; }
        }

        [Category("Client Certificate")]
        [Description("UseClientCertificate")]
        public bool UseClientCertificate
        {
            // The certificate properties go through ClientCertificateInfo, so it must be non-null
            // whenever any of them is used.
            get { return InnerConnection.ClientCertificateInfo.EnableCertificate; }
            set { InnerConnection.ClientCertificateInfo.EnableCertificate = value; }
        }

        [Category("Client Certificate")]
        [Description("CertificateStorageType")]
        public CertificateStorageType ClientCertificateStorageType
        {
            get { return InnerConnection.ClientCertificateInfo.StorageType; }
            set { InnerConnection.ClientCertificateInfo.StorageType = value; }
        }

        [Category("Client Certificate")]
        [Description("CertificateStoreName")]
        public CertificateStoreName ClientCertificateStoreName
        {
            get { return InnerConnection.ClientCertificateInfo.StoreName; }
            set { InnerConnection.ClientCertificateInfo.StoreName = value; }
        }

        [Category("Client Certificate")]
        [Description("CertificateThumbprint")]
        public string ClientCertificateThumbPrint
        {
            get { return InnerConnection.ClientCertificateInfo.Thumbprint; }
            set { InnerConnection.ClientCertificateInfo.Thumbprint = value; }
        }

        [Category("Client Certificate")]
        [Description("CertificatePath")]
        public string ClientCertificatePath
        {
            get { return InnerConnection.ClientCertificateInfo.CertificatePath; }
            set { InnerConnection.ClientCertificateInfo.CertificatePath = value; }
        }

        /// <summary>
        /// Write-only, so the password can only leave the object through SaveToXML, which reads it
        /// from ClientCertificateInfo.
        /// </summary>
        [PasswordPropertyText(true)]
        public string ClientCertificatePassword
        {
            set { InnerConnection.ClientCertificateInfo.CertificatePassword = value; }
        }

        /// <summary>
        /// Validate reads this property instead of InnerConnection.InstanceUrl. Both reach the same
        /// value, and together with RefreshToken it decides whether the OAuth warning is raised.
        /// </summary>
        [Description("Set this URL if you have external system to generate Access Token. You can set AccessToken via Expression at runtime in that case you will need to set InstanceUrl too. If you do not set AccessToken from external system then you do not have to worry about setting Instance URL because it will dynamically fetch your Instance URL from login call.")]
        public string InstanceUrl
        {
            set
            {
                InnerConnection.InstanceUrl = value;
            }
            get { return InnerConnection.InstanceUrl; }
        }

        [Description("Sets options for how to change ownership on write operation for record. You can use comma separated values to control OwnerShip change options (e.g. KeepAccountTeam,TransferAllOwnedCases). You can also add -n and -y suffix to override default execute behavior (e.g. KeepAccountTeam-N, TransferAllOwnedCases-Y). Learn more about each option here https://vendor.example/links/?id=10141")]
        public string OwnerChangeOptions
        {
            set
            {
                InnerConnection.OwnerChangeOptions = value;
            }
            get { return InnerConnection.OwnerChangeOptions; }
        }
        [Description("If true, any failed records in a call cause all changes for the call to be rolled back. Record changes aren't committed unless all records are processed successfully. The default is false. Some records can be processed successfully while others are marked as failed in the call results.")]
        public bool AllOrNone
        {
            set
            {
                InnerConnection.AllOrNone = value;
            }
            get { return InnerConnection.AllOrNone; }
        }

        [Description(@"If true, truncate field values that are too long, which is the behavior in API versions 14.0 and earlier.
Default is false: no change in behavior. If a string or textarea value is too large, the operation fails and the fault code STRING_TOO_LONG is returned.

The following list shows the field types affected by truncation and this header:

anyType, if it represents one of the other datatypes in this list
email
encryptedstring
multipicklist
phone
picklist
string
textarea")]
        public bool AllowFieldTruncation
        {
            set
            {
                InnerConnection.AllowFieldTruncation = value;
            }
            get { return InnerConnection.AllowFieldTruncation; }
        }
        [Description("Set to true to save the duplicate record. Set to false to prevent the duplicate record from being saved.")]
        public bool AllowSaveOnDuplicates
        {
            set
            {
                InnerConnection.AllowSaveOnDuplicates = value;
            }
            get { return InnerConnection.AllowSaveOnDuplicates; }
        }

        [Description("Request timeout in seconds")]
        public int Timeout
        {
            get { return InnerConnection.Timeout; }
            set { InnerConnection.Timeout = value; }
        }

        [Description("User name for UserId / Password Authentication method (*** Legacy ***)")]
        public string UserName
        {
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; }
        }

        /// <summary>
        /// Password, SecurityToken, AccessToken, RefreshToken and ClientSecret have setters only.
        /// The property grid and expressions can write them but cannot read them back, and they
        /// reach the package file only as sensitive elements in SaveToXML.
        /// </summary>
        [PasswordPropertyText(true)]
        [Description("Password for UserId / Password Authentication method (*** Legacy ***)")]
        public string Password
        {
            set { InnerConnection.Password = value; }
        }

        [Description("Security Token for UserId / Password Authentication method (*** Legacy ***)")]
        [PasswordPropertyText(true)]
        public string SecurityToken
        {
            set { InnerConnection.SecurityToken = value; }
        }

        [Category("OAuth")]
        public string AccessToken
        {
            set { InnerConnection.AccessToken = value; }
        }

        [Category("OAuth")]
        [Description("Refresh Token for OAuth. This is populated on Connection UI after you click 'Get Token' and finish the login flow in the browser window. For more information check this link: https://vendor.example/links/?id=10118")]
        public string RefreshToken
        {
            set { InnerConnection.RefreshToken = value; }
        }

        [Category("OAuth")]
        [Description("Client Secret for OAuth. For more information check this link: https://vendor.example/links/?id=10118")]
        public string ClientSecret
        {
            set { InnerConnection.ClientSecret = value; }
        }

        [Category("OAuth")]
        [Description("Client ID for OAuth. For more information check this link: https://vendor.example/links/?id=10118")]
        public string ClientId
        {
            get { return InnerConnection.ClientId; }
            set { InnerConnection.ClientId = value; }
        }

        [Description("API Version to use for SOAP / Bulk API calls. If not supplied then default version is used which is 55.0")]
        public string ApiVersion
        {
            get { return InnerConnection.ApiVersion; }
            set { InnerConnection.ApiVersion = value; }
        }


        public SalesforceAuthType AuthType
        {
            get { return InnerConnection.AuthType; }
            set { InnerConnection.AuthType = value; }
        }

        [Category("OAuth")]
        [Description("Authorization URL for OAuth. For more information check this link: https://vendor.example/links/?id=10154")]
        public string AuthUrl
        {
            get { return InnerConnection.AuthUrl; }
            set { InnerConnection.AuthUrl = value; }
        }
        [Category("OAuth")]
        [Description("Token URL for OAuth. For more information check this link: https://vendor.example/links/?id=10154")]
        public string TokenUrl
        {
            get { return InnerConnection.TokenUrl; }
            set { InnerConnection.TokenUrl = value; }
        }

        [Category("OAuth")]
        [Description("Redirect URL for OAuth. Must match the one configured in Salesforce (including slash). Recommended URL is https://vendor.example/oauth")]
        public string RedirectUrl
        {
            get { return InnerConnection.RedirectUrl; }
            set { InnerConnection.RedirectUrl = value; }
        }

        [Category("OAuth")]
        [Description("Scopes for OAuth. Must match the one configured in Salesforce OAuth App. Recommended value is 'api offline_access'. If you need to call additional APIs, include their scopes here. To access full API, include 'full offline_access' scope (do only if necessary).")]
        public string Scopes
        {
            get { return InnerConnection.Scopes; }
            set { InnerConnection.Scopes = value; }
        }

        [Category("OAuth")]
        [Description("Enable PKCE (Proof Key for Code Exchange) for OAuth 2.0 authorization code flow. Check this option if you have checked PKCE option in Salesforce OAuth App setup screen.")]
        public bool EnablePkceCodeVerifier
        {
            get { return InnerConnection.EnablePkceCodeVerifier; }
            set { InnerConnection.EnablePkceCodeVerifier = value; }
        }
        #endregion

        #region Proxy conenction properties

        /// <summary>
        /// DefaultValue only tells the designer which value counts as the default for display and
        /// serialization; it does not set the initial ProxyType on InnerConnection.Proxy.
        /// </summary>
        [DefaultValue(SocketProxyType.NoProxy)]
        [Category("Proxy")]
        [Description("Proxy server type")]
        public SocketProxyType ProxyType
        {
            // The proxy properties go through InnerConnection.Proxy, so that object must be
            // non-null for any of them to be read or written.
            get { return InnerConnection.Proxy.ProxyType; }
            set { InnerConnection.Proxy.ProxyType = value; }
        }

        [Description("Proxy Server or IP (e.g. MyProxy01 --or-- 192.168.0.1 --or-- proxy1.mydomain.com)")]
        [Category("Proxy")]
        public string ProxyHost
        {
            get { return InnerConnection.Proxy.ProxyHost; }
            set { InnerConnection.Proxy.ProxyHost = value; }
        }

        [Description("Proxy server port number")]
        [Category("Proxy")]
        public int ProxyPort
        {
            get { return InnerConnection.Proxy.ProxyPort; }
            set { InnerConnection.Proxy.ProxyPort = value; }
        }

        [Description("Proxy authentication mode")]
        [Category("Proxy")]
        [DefaultValue(SocketProxyAuthMode.AnonymousAuthentication)]
        public SocketProxyAuthMode ProxyAuthMode
        {
            get { return InnerConnection.Proxy.ProxyAuthMode; }
            set { InnerConnection.Proxy.ProxyAuthMode = value; }
        }

        [Category("Proxy")]
        [Description("Domain to submit to the proxy server for authentication.")]
        public string ProxyDomain
        {
            get { return InnerConnection.Proxy.ProxyDomain; }
            set { InnerConnection.Proxy.ProxyDomain = value; }
        }
        #endregion

        #region Base Overrides
        /// <summary>
        /// Both get and set pass through to the SalesforceConnection. LoadFromXML assigns this
        /// first, so the secrets loaded afterwards from their own elements are applied after
        /// whatever the connection string sets.
        /// </summary>
        public override string ConnectionString
        {
            get { return InnerConnection.ConnectionString; }
            set { InnerConnection.ConnectionString = value; }
        }

        /// <summary>
        /// Base validation comes first. The auth checks then run only on InnerConnection's values,
        /// so a result of Success can still carry warnings.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            DTSExecResult baseResult = base.Validate(infoEvents);
            // A failed base check returns at once, so none of the authentication messages are
            // raised.
            if (baseResult != DTSExecResult.Success) return baseResult;

            // The user name is checked before the password and the method returns on the first
            // failure. With both empty, only the user name error is raised.
            if (InnerConnection.AuthType == SalesforceAuthType.UserIdPassword)
            {
                if (String.IsNullOrEmpty(InnerConnection.UserName))
                {
                    infoEvents.FireError(0, ComponentMetaData.Name, "'Username' cannot be empty for 'UserName / Password' authentication method.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }

                if (String.IsNullOrEmpty(InnerConnection.Password))
                {
                    infoEvents.FireError(0, ComponentMetaData.Name, "'Password' cannot be empty for 'UserName / Password' authentication method.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }
            }

            // For OAuth and OAuthWeb, a missing ClientId or ClientSecret raises a warning but does
            // not change the result from Success.
            if (InnerConnection.AuthType == SalesforceAuthType.OAuth || InnerConnection.AuthType == SalesforceAuthType.OAuthWeb)
            {
                if (String.IsNullOrEmpty(InnerConnection.ClientId))
                {
                    infoEvents.FireWarning(0, ComponentMetaData.Name, "'ClientId' is empty for 'OAuth' authentication method. Setup Salesforce first and get your ClientID and ClientSecret from App Setup. Use full instructions from this link https://vendor.example/links/?id=10154", string.Empty, 0);
                }
                if (String.IsNullOrEmpty(InnerConnection.ClientSecret))
                {
                    infoEvents.FireWarning(0, ComponentMetaData.Name, "'ClientSecret' is empty for 'OAuth' authentication method. Setup Salesforce first and get your ClientID and ClientSecret from App Setup. Use full instructions from this link https://vendor.example/links/?id=10154", string.Empty, 0);
                }
                // Example: OAuth with an empty RefreshToken and an empty InstanceUrl warns.
                // OAuthWeb with the same values does not warn. If either value is set, the inner
                // check is never reached and nothing is raised.
                if (String.IsNullOrEmpty(InnerConnection.RefreshToken) && String.IsNullOrEmpty(InstanceUrl))
                {
                    //If you use OAuth Web and do not have RefreshToken then we dynamically at runtime getting Access Token so InstanceUrl is not required for SOAP/Bulk Call
                    if (InnerConnection.AuthType != SalesforceAuthType.OAuthWeb)
                        infoEvents.FireWarning(0, ComponentMetaData.Name, "'RefreshToken or InstanceUrl' cannot be empty for 'OAuth' authentication method. You need to generate this value from 'Design connection' UI window OR set to InstanceUrl/AccessToken property via expression if you already have that generated from an external source. Click on 'Design Connections' button and Choose 'OAuth' option then press 'Get Token' to open Salesforce Login screen.", string.Empty, 0);
                }
            }

            // Reached whenever no error returned earlier; warnings raised above do not change the
            // result.
            return DTSExecResult.Success;
        }

        /// <summary>
        /// The license check runs before any connection work, using a list of the trial, time-trial
        /// and tiny types plus Features.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            CheckLicenseDts(false, BuildLicenseList(LicenseType.Trial, LicenseType.TimeTrial, LicenseType.Tiny, Features), LicenseType.None, false);

            try
            {
                // SSL defaults are reapplied to InnerConnection before the base helper copies its
                // settings into _tmpConnection and returns that working connection.
                PowerPack.Common.HttpConnectionManagerBase.SetSSlProps(InnerConnection, HttpsSecurityProtocolType.Default);
                //Do not use ConnectionString on connection manager we need to copy all properties from Outer connection to Inner for Global connections
                return AcquireConnection(txn, InnerConnection, ref _tmpConnection);
            }
            finally {
                // Runs after the base helper returns or throws, so the working connection held in
                // _tmpConnection gets the default SSL settings in both cases.
                PowerPack.Common.HttpConnectionManagerBase.SetSSlProps(_tmpConnection, HttpsSecurityProtocolType.Default);
            }
        }

        /// <summary>
        /// Uses the same ref field as AcquireConnection, so the helper releases the working
        /// connection that the last acquire produced.
        /// </summary>
        public override void ReleaseConnection(object connection)
        {
            ReleaseConnection<SalesforceConnection>(connection, ref _tmpConnection);
        }

        #region IDTSConnectionManager Members
        /// <summary>
        /// Checks the root element first, then sets the connection string, and only then sets the
        /// secrets, so the secret values are applied last.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);

            ConnectionString = GetConnectionStringAttribute(rootElement);

            // Each GetElement call falls back to "" when its element is absent. SaveToXML leaves
            // out empty secrets, so a secret that was empty on save loads back as "".
            Password = GetElement(rootElement, "Password", "");
            SecurityToken = GetElement(rootElement, "SecurityToken", "");
            ClientSecret = GetElement(rootElement, "ClientSecret", "");
            RefreshToken = GetElement(rootElement, "RefreshToken", "");
            AccessToken = GetElement(rootElement, "AccessToken", "");
            ClientCertificatePassword = GetElement(rootElement, "ClientCertificatePassword", "");

            // LoadSecureProps runs after the individual secrets, matching SaveSecureProps, which
            // SaveToXML writes last.
            LoadSecureProps(rootElement);
        }

        /// <summary>
        /// Writes the connection string as an attribute of a new root node, then adds each secret
        /// as a sensitive element only when it is non-empty.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootNode = CreateRootElement(doc);
            XmlAttribute xmlAttr = CreateConnectionStringAttribute(doc, rootNode, ConnectionString);

            // Each secret is read from InnerConnection, because the wrapper properties for these
            // values have no getters.
            if (!string.IsNullOrEmpty(InnerConnection.Password))
                CreateSensetiveElement(doc, rootNode, "Password", InnerConnection.Password);

            if (!string.IsNullOrEmpty(InnerConnection.SecurityToken))
                CreateSensetiveElement(doc, rootNode, "SecurityToken", InnerConnection.SecurityToken);

            if (!string.IsNullOrEmpty(InnerConnection.ClientSecret))
                CreateSensetiveElement(doc, rootNode, "ClientSecret", InnerConnection.ClientSecret);

            if (!string.IsNullOrEmpty(InnerConnection.RefreshToken))
                CreateSensetiveElement(doc, rootNode, "RefreshToken", InnerConnection.RefreshToken);

            if (!string.IsNullOrEmpty(InnerConnection.AccessToken))
                CreateSensetiveElement(doc, rootNode, "AccessToken", InnerConnection.AccessToken);

            // The certificate password is read from ClientCertificateInfo directly, because the
            // ClientCertificatePassword wrapper is write-only.
            if (!string.IsNullOrEmpty(InnerConnection.ClientCertificateInfo.CertificatePassword))
                CreateSensetiveElement(doc, rootNode, "ClientCertificatePassword", InnerConnection.ClientCertificateInfo.CertificatePassword);

            // Written last, so it mirrors LoadSecureProps, which runs after all the other elements
            // are read.
            SaveSecureProps(doc, rootNode);
        }
        #endregion

        /// <summary>
        /// Implements ISupportRetainConnection by storing the flag on InnerConnection rather than
        /// in a field of this class.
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
