/*
 * Provides a connection manager for REST-style APIs whose settings all live in a lazily created
 * RestConnection property bag and are surfaced as pass-through properties. Changing a setting that
 * affects how the API is reached (provider, service URL, auth name, embedded config, parameters,
 * user name) calls Unbind, which clears any live connection held in __connection. Validate adds a
 * token-cache check on top of the base checks. Persistence stores the connection string as an
 * attribute, config text as a plain element and each non-empty secret as a sensitive element, then
 * hands off to the secure-property helpers.
 */
using System;
using System.ComponentModel;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Properties;
using TelriTor.Rest;
using Microsoft.SqlServer.Dts.Runtime;
using System.Xml;
using TelriTor.Json;

namespace TelriTor.PowerPack.ConnectionManager.ApiConnectionManager
{
    [DtsConnection(ConnectionContact = "API; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support", ConnectionType = "ZS-API", DisplayName = "API", Description = "Connection manager for Popular API services", UITypeName = "TelriTor.PowerPack.ConnectionManager.ApiConnectionManager.ApiConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", IconResource = "TelriTor.PowerPack.Resources.Connection.Generic.ico")]
    public class ApiConnectionManager : HttpConnectionManagerBase, ISupportUrl, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Element name for the config text. LoadFromXML reads through this constant while
        /// SaveToXML writes the literal "ConfigText", so the two must stay equal.
        /// </summary>
        private const string CONFIG_TEXT = "ConfigText";
        /// <summary>
        /// Live connection shared by ref between AcquireConnection and ReleaseConnection; Unbind
        /// sets it to null.
        /// </summary>
        private ISupportConnect __connection;
        public ApiConnectionManager()
        {
            SetPropBag(InnerConnection);
        }
        #region Common Properties

        public bool RetainSameConnection { get { return InnerConnection.RetainSameConnection; } set { InnerConnection.RetainSameConnection = value; } }
        /// <summary>
        /// First access creates the RestConnection, installs it as ConnectionPropBag, and sets
        /// ExcludeConfigTextInConnStr and DisableTest = false on it. Later accesses just cast the
        /// existing bag, which throws InvalidCastException if the bag is of some other type.
        /// </summary>
        private RestConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null)
                {
                    var restConnection = new RestConnection();
                    ConnectionPropBag = restConnection;
                    // Set only at creation; the config text is instead persisted through its own
                    // ConfigText element in SaveToXML and LoadFromXML.
                    restConnection.ExcludeConfigTextInConnStr = true;
                    ConnectionPropBag.DisableTest= false;
                }
                return (RestConnection)ConnectionPropBag;
            }
        }
        #region ISupportUrl

        public string Url { get { return InnerConnection.Url; } set { InnerConnection.Url = value; } }

        #endregion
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
        [Description("CertificateStoreName"),Category("Client Certificate")]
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
        [Description("Password for X509 Client certificate"), Category("Client Certificate"),PasswordPropertyText(true)]
        public string ClientCertificatePassword
        {
            set { InnerConnection.ClientCertificateInfo.CertificatePassword = value; }
        }


        [Category("General")]
        public string ConfigFile
        {
            get { return InnerConnection.ConfigFile; }
            set { InnerConnection.ConfigFile  = value; }
        }

        /// <summary>
        /// In each Unbind-calling setter the value is stored first, and then any held connection is
        /// cleared. Url, TrustedDomains, ClientId, ConfigFile, Password, ClientSecret, the token
        /// settings and the certificate settings do not call Unbind.
        /// </summary>
        [Category("General")]
        public ApiProvider Provider
        {
            get { return InnerConnection.Provider; }
            set { InnerConnection.Provider = value; Unbind(); }
        }

        [Category("General")]
        public string ServiceUrl
        {
            get { return InnerConnection.ServiceUrl; }
            set
            {
                InnerConnection.ServiceUrl = value; Unbind();
            }
        }

        [Category("General")]
        public string AuthName
        {
            get { return InnerConnection.AuthName; }
            set { InnerConnection.AuthName = value; Unbind(); }
        }

        [Category("General")]
        public string TrustedDomains
        {
            get { return InnerConnection.TrustedDomains; }
            set { InnerConnection.TrustedDomains = value; }
        }

        [Category("General")]
        public bool UseEmbeddedConfig
        {
            get { return InnerConnection.UseEmbeddedConfig; }
            set { InnerConnection.UseEmbeddedConfig = value; Unbind(); }
        }

        /// <summary>
        /// Private: only LoadFromXML sets it, and SaveToXML reads InnerConnection.ConfigText
        /// directly.
        /// </summary>
        private string ConfigText
        { get { return InnerConnection.ConfigText; } set { InnerConnection.ConfigText = value; } }
        
        [Category("General")]
        public string Parameters
        {
            get { return InnerConnection.Parameters; }
            set { InnerConnection.Parameters = value; Unbind(); }
        }

        [Category("General")]
        public string UserName
        {
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; Unbind(); }
        }

        /// <summary>
        /// Write-only, like ClientSecret, RefreshToken and AccessToken; SaveToXML reads these from
        /// InnerConnection because they have no getters.
        /// </summary>
        [Category("General")]
        [PasswordPropertyText(true)]
        public string Password { set { InnerConnection.Password = value; } }


        [Category("General")]
        public string ClientId
        {
            get { return InnerConnection.ClientId; }
            set { InnerConnection.ClientId = value; }
        }

        [Category("General")]
        [PasswordPropertyText(true)]
        public string ClientSecret
        {
            set { InnerConnection.ClientSecret = value; }
        }

        [Category("OAuth"), Description("File path to store token refresh information. Specify this path only if you know that your API keeps changing refresh token when you fetch new access token. For most API you dont have to worry about this option.")]
        public string RefreshTokenFilePath
        {
            get { return InnerConnection.RefreshTokenFilePath; }
            set { InnerConnection.RefreshTokenFilePath = value; }
        }

        [Category("OAuth"), Description("Set this option and enter a valid file path to cache the token. This option is helpful for some API providers, which enforce a limit on the number of active tokens. By checking this option, it reuses tokens across multiple connections / threads and processes so all of them uses only one active token and avoids extra token calls reducing number of token fetch calls. To enable token sharing you must use the same token cache file path in all connections connecting to the same API / using the same credentials.")]
        public bool CacheToken
        {
            get { return InnerConnection.CacheToken; }
            set { InnerConnection.CacheToken = value; }
        }

        [Category("General")]
        [PasswordPropertyText(true)]
        public string RefreshToken { set { InnerConnection.RefreshToken = value; } }

        [Category("General")]
        [PasswordPropertyText(true)]
        public string AccessToken { set { InnerConnection.AccessToken = value; } }


        #endregion
        /// <summary>
        /// A connection kept for RetainSameConnection was made from the old settings: drop it.
        /// </summary>
        private void Unbind()
        {
            __connection = null;
        }

        public override string ConnectionString { get { return InnerConnection.ConnectionString; } set { InnerConnection.ConnectionString = value; } }
       
        /// <summary>
        /// The cache-token check runs before the base result is examined, so it fires its error and
        /// returns Failure even when base validation already failed. Example: CacheToken true with
        /// an empty RefreshTokenFilePath gives Failure whatever the base returned. With CacheToken
        /// false, the base result is returned unchanged.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            DTSExecResult baseResult = base.Validate(infoEvents);

            if (this.CacheToken && String.IsNullOrEmpty(RefreshTokenFilePath))
            {
                    var r=infoEvents.FireError(0, Consts.DISPLAY_NAME_BASE, MiscNative.ZappyTranslate(Loc.A26), "", 0);
                    return DTSExecResult.Failure;
            }

            if (baseResult != DTSExecResult.Success) return baseResult;

            return DTSExecResult.Success;
        }

        /// <summary>
        /// The RestConnection bag supplies the settings. The result is typed as ISupportConnect and
        /// kept through the by-ref __connection field, which Unbind clears when key settings
        /// change.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            return AcquireConnection<RestConnection, ISupportConnect>(txn, InnerConnection, ref __connection);


        }

        /// <summary>
        /// Passes the release on to the base helper only when RetainSameConnection is true. With it
        /// false, this method returns without touching __connection or the given connection.
        /// </summary>
        public override void ReleaseConnection(object connection)
        {
            if (RetainSameConnection)
                ReleaseConnection<ISupportConnect>(connection, ref __connection);
        }

        /// <summary>
        /// ConnectionString is applied first; then every secret is assigned from its element with a
        /// default of "", so an absent element clears that secret in the bag. Config text is the
        /// exception: it is assigned only when non-empty, so an absent or empty ConfigText element
        /// leaves the current value. LoadSecureProps runs last, after all the values above are in
        /// place.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            ConnectionString = GetConnectionStringAttribute(rootElement);

            string configText = GetElement(rootElement, CONFIG_TEXT, "");
            if (!string.IsNullOrEmpty(configText)) ConfigText = configText;
            Password = GetElement(rootElement, "Password", "");
            ClientSecret = GetElement(rootElement, "ClientSecret", "");
            AccessToken = GetElement(rootElement, "AccessToken", "");
            RefreshToken = GetElement(rootElement, "RefreshToken", "");
            // Read from the element named CertificatePassword, which differs from the property
            // name ClientCertificatePassword.
            ClientCertificatePassword = GetElement(rootElement, "CertificatePassword", "");

            LoadSecureProps(rootElement);

        }
        /// <summary>
        /// Each optional element is written only when its value is non-empty, so empty secrets and
        /// empty config text leave no element. On load, those secrets come back as "", and config
        /// text keeps its current value. ConfigText goes out as a plain element and the four
        /// secrets through CreateSensetiveElement. SaveSecureProps is called last on the same node.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var connNode = CreateRootElement(doc);

            var cnAttr = CreateConnectionStringAttribute(doc, connNode, ConnectionString);
            if (!String.IsNullOrEmpty(InnerConnection.ConfigText)) CreateElement(doc, connNode, "ConfigText", InnerConnection.ConfigText);
            if (!String.IsNullOrEmpty(InnerConnection.ClientSecret)) { CreateSensetiveElement(doc, connNode, "ClientSecret", InnerConnection.ClientSecret); }
            if (!String.IsNullOrEmpty(InnerConnection.AccessToken)) { var n=CreateSensetiveElement(doc, connNode, "AccessToken", InnerConnection.AccessToken); }
            if (!String.IsNullOrEmpty(InnerConnection.RefreshToken)) { CreateSensetiveElement(doc, connNode, "RefreshToken", InnerConnection.RefreshToken); }
            if (!String.IsNullOrEmpty(InnerConnection.Password)) { var n = CreateSensetiveElement(doc, connNode, "Password", InnerConnection.Password); }

            SaveSecureProps(doc, connNode);
        }


    }


}
