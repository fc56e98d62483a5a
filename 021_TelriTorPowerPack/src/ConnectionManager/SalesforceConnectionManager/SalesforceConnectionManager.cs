/*
 * Implements an SSIS connection manager for the Salesforce SOAP/REST APIs on top of
 * HttpConnectionManagerBase. Every designer property forwards to one SalesforceConnection kept in
 * ConnectionPropBag, which InnerConnection creates on first use and refreshes with default HTTPS
 * settings on each access. Validate checks the base settings, then the fields each AuthType needs.
 * AcquireConnection checks the license and hands InnerConnection plus the cached connection field
 * to the base implementation, and ReleaseConnection reuses that same cache. LoadFromXML and
 * SaveToXML persist the connection string as an attribute and each secret as its own sensitive
 * element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Web;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.SalesforceConnectionManager
{
    /// <summary>
    /// Registers the class with SSIS as connection type ZS-SALESFORCE and names the designer class
    /// that edits it. IDTSComponentPersist makes SSIS call LoadFromXML and SaveToXML to persist the
    /// manager, and RetainSameConnection at the end meets ISupportRetainConnection.
    /// </summary>
    [DtsConnection(
             DisplayName = "Salesforce"
            ,IconResource = "TelriTor.PowerPack.Resources.Connection.Generic.ico"
            ,UITypeName = "TelriTor.PowerPack.ConnectionManager.SalesforceConnectionManager.SalesforceConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
            ,ConnectionType = "ZS-SALESFORCE"
            ,Description = "Connection manager for Salesforce SOAP/REST API"
             , ConnectionContact = "Salesforce; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support"
             )]
    public class SalesforceConnectionManager : HttpConnectionManagerBase, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Generic license types that AcquireConnection merges with the three Salesforce-specific
        /// ones, so the license check receives both groups together.
        /// </summary>
        internal static readonly List<LicenseType> ResxLicType = new List<LicenseType>() { LicenseType.PowerPackPro, LicenseType.PowerPackStandard, LicenseType.BasicConnMgr };
        /// <summary>
        /// Connection cache passed by reference to both the base AcquireConnection and
        /// ReleaseConnection, so both calls see and update the same object. The local named con
        /// inside the InnerConnection getter is a separate variable that only shadows this field.
        /// </summary>
        SalesforceConnection con = null; //Cache fo AcquireConnection

        public SalesforceConnectionManager()
        {
            // Sets the default HTTPS security protocol through SsisHelper as soon as the manager
            // is created, before any property or connection work runs.
            SsisHelper.SetSecurityProtocol(HttpsSecurityProtocolType.Default);
            this.SetPropBag(InnerConnection); //We must do this in case when they just drag and drop connection manager and do not set any additional properties
        }

        /// <summary>
        /// Creates the SalesforceConnection in ConnectionPropBag on the first read and returns that
        /// same object afterwards. Every property below goes through this getter, so each get or
        /// set also reapplies the default SSL settings. If the prop bag held some other type, the
        /// cast would throw InvalidCastException.
        /// </summary>
        public SalesforceConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null) ConnectionPropBag = new SalesforceConnection();
                var con = (SalesforceConnection)ConnectionPropBag;
                SetSSlProps(con, HttpsSecurityProtocolType.Default);
                return con;
            }
        }

        /// <summary>
        /// ServiceType and the properties that follow have no storage of their own. Reads and
        /// writes go to InnerConnection, so changing one here changes the object that
        /// AcquireConnection later passes on.
        /// </summary>
        public SalesforceServiceType ServiceType
        {
            get
            {
                return InnerConnection.ServiceType;
            }

            set
            {
                InnerConnection.ServiceType = value;
            }
        }


        public string ServiceUrl
        {
            get
            {
                return InnerConnection.ServiceUrl;
            }

            set
            {
                InnerConnection.ServiceUrl = value;
            }
        }

        /// <summary>
        /// The five Client Certificate properties forward to InnerConnection.ClientCertificateInfo
        /// rather than to the connection itself.
        /// </summary>
        [Category("Client Certificate")]
        [Description("UseClientCertificate")]
        public bool UseClientCertificate
        {
            get
            {
                return InnerConnection.ClientCertificateInfo.EnableCertificate;
            }
            set
            {
                InnerConnection.ClientCertificateInfo.EnableCertificate = value;
            }
        }

        [Category("Client Certificate")]
        [Description("CertificateStorageType")]
        public CertificateStorageType ClientCertificateStorageType
        {
            get
            {
                return InnerConnection.ClientCertificateInfo.StorageType;
            }
            set
            {
                InnerConnection.ClientCertificateInfo.StorageType = value;
            }
        }

        [Description("CertificateStoreName")]
        [Category("Client Certificate")]
        public CertificateStoreName ClientCertificateStoreName
        {
            get
            {
                return InnerConnection.ClientCertificateInfo.StoreName;
            }
            set
            {
                InnerConnection.ClientCertificateInfo.StoreName = value;
            }
        }

        [Description("CertificateThumbprint")]
        [Category("Client Certificate")]
        public string ClientCertificateThumbPrint
        {
            get
            {
                return InnerConnection.ClientCertificateInfo.Thumbprint;
            }
            set
            {
                InnerConnection.ClientCertificateInfo.Thumbprint = value;
            }
        }

        [Category("Client Certificate")]
        [Description("CertificatePath")]
        public string ClientCertificatePath
        {
            get
            {
                return InnerConnection.ClientCertificateInfo.CertificatePath;
            }
            set
            {
                InnerConnection.ClientCertificateInfo.CertificatePath = value;
            }
        }


        /// <summary>
        /// Write-only, so the password cannot be read back through this class. SaveToXML reads it
        /// from ClientCertificateInfo directly and stores it as a sensitive element when it is
        /// non-empty.
        /// </summary>
        [PasswordPropertyText(true)]
        public string ClientCertificatePassword
        {
            set
            {
                InnerConnection.ClientCertificateInfo.CertificatePassword = value;
            }
        }


        [Description("Set this URL if you have external system to generate Access Token. You can set AccessToken via Expression at runtime in that case you will need to set InstanceUrl too. If you do not set AccessToken from external system then you do not have to worry about setting Instance URL because it will dynamically fetch your Instance URL from login call.")]
        public string InstanceUrl
        {
            get
            {
                return InnerConnection.InstanceUrl;
            }

            set
            {
                InnerConnection.InstanceUrl = value;
            }
        }

        [Description("Sets options for how to change ownership on write operation for record. You can use comma separated values to control OwnerShip change options (e.g. KeepAccountTeam,TransferAllOwnedCases). You can also add -n and -y suffix to override default execute behavior (e.g. KeepAccountTeam-N, TransferAllOwnedCases-Y). Learn more about each option here https://vendor.example/links/?id=10141")]
        public string OwnerChangeOptions
        {
            get
            {
                return InnerConnection.OwnerChangeOptions;
            }

            set
            {
                InnerConnection.OwnerChangeOptions = value;
            }
        }

        [Description("If true, any failed records in a call cause all changes for the call to be rolled back. Record changes aren't committed unless all records are processed successfully. The default is false. Some records can be processed successfully while others are marked as failed in the call results.")]
        public bool AllOrNone
        {
            get
            {
                return InnerConnection.AllOrNone;
            }

            set
            {
                InnerConnection.AllOrNone = value;
            }
        }
        [Description("If true, truncate field values that are too long, which is the behavior in API versions 14.0 and earlier.\r\nDefault is false: no change in behavior. If a string or textarea value is too large, the operation fails and the fault code STRING_TOO_LONG is returned.\r\n\r\nThe following list shows the field types affected by truncation and this header:\r\n\r\nanyType, if it represents one of the other datatypes in this list\r\nemail\r\nencryptedstring\r\nmultipicklist\r\nphone\r\npicklist\r\nstring\r\ntextarea")]
        public bool AllowFieldTruncation
        {
            get
            {
                return InnerConnection.AllowFieldTruncation;
            }

            set
            {
                InnerConnection.AllowFieldTruncation = value;
            }
        }

        [Description("Set to true to save the duplicate record. Set to false to prevent the duplicate record from being saved.")]
        public bool AllowSaveOnDuplicates
        {
            get
            {
                return InnerConnection.AllowSaveOnDuplicates;
            }

            set
            {
                InnerConnection.AllowSaveOnDuplicates = value;
            }
        }


        [Description("Request timeout in seconds")]
        public int Timeout
        {
            get
            {
                return InnerConnection.Timeout;
            }
            set
            {
                InnerConnection.Timeout = value;
            }
        }

        [Description("User name for UserId / Password Authentication method (*** Legacy ***)")]
        public string UserName
        {
            get
            {
                return InnerConnection.UserName;
            }
            set
            {
                InnerConnection.UserName = value;
            }
        }
        /// <summary>
        /// Password, SecurityToken, AccessToken, RefreshToken and ClientSecret are set-only here.
        /// Validate and SaveToXML read them from InnerConnection instead, and LoadFromXML fills
        /// them from their own elements after the connection string.
        /// </summary>
        [Description("Password for UserId / Password Authentication method (*** Legacy ***)")]
        [PasswordPropertyText(true)]
        public string Password
        {
            set
            {
                InnerConnection.Password = value;
            }
        }

        [Description("Security Token for UserId / Password Authentication method (*** Legacy ***)")]
        [PasswordPropertyText(true)]
        public string SecurityToken
        {
            set
            {
                InnerConnection.SecurityToken = value;
            }
        }


        /// <summary>
        /// SaveToXML writes a non-empty access token as COMPROP_ACCESSTOKEN and LoadFromXML reads
        /// it back, so a token set at design time survives saving the package.
        /// </summary>
        [Category("OAuth")]
        public string AccessToken
        {
            set
            {
                InnerConnection.AccessToken = value;
            }
        }

        [Category("OAuth")]
        [Description("Refresh Token for OAuth. This is populated on Connection UI after you click 'Get Token' and finish the login flow in the browser window. For more information check this link: https://vendor.example/links/?id=10118")]
        public string RefreshToken
        {
            set
            {
                InnerConnection.RefreshToken = value;
            }
        }
        [Description("Client Secret for OAuth. For more information check this link: https://vendor.example/links/?id=10118")]
        [Category("OAuth")]
        public string ClientSecret
        {
            set
            {
                InnerConnection.ClientSecret = value;
            }
        }

        [Category("OAuth")]
        [Description("Client ID for OAuth. For more information check this link: https://vendor.example/links/?id=10118")]
        public string ClientId
        {
            get
            {
                return InnerConnection.ClientId;
            }

            set
            {
                InnerConnection.ClientId = value;
            }
        }
        [Description("API Version to use for SOAP / Bulk API calls. If not supplied then default version is used which is 55.0")]
        public string ApiVersion
        {
            get
            {
                return InnerConnection.ApiVersion;
            }

            set
            {
                InnerConnection.ApiVersion = value;
            }
        }
        /// <summary>
        /// Selects which checks Validate runs. UserIdPassword makes user name and password
        /// mandatory, while the two JsonWebToken values only raise warnings for missing OAuth
        /// fields.
        /// </summary>
        public SalesforceAuthType AuthType
        {
            get
            {
                return InnerConnection.AuthType;
            }

            set
            {
                InnerConnection.AuthType = value;
            }
        }


        [Description("Authorization URL for OAuth. For more information check this link: https://vendor.example/links/?id=10154")]
        [Category("OAuth")]
        public string AuthUrl { get { return InnerConnection.AuthUrl; } set { InnerConnection.AuthUrl = value; } }

        [Description("Token URL for OAuth. For more information check this link: https://vendor.example/links/?id=10154")]
        [Category("OAuth")]
        public string TokenUrl { get { return InnerConnection.TokenUrl; } set { InnerConnection.TokenUrl = value; } }

        [Category("OAuth")]
        [Description("Redirect URL for OAuth. Must match the one configured in Salesforce (including slash). Recommended URL is https://vendor.example/oauth")]
        public string RedirectUrl { get { return InnerConnection.RedirectUrl; } set { InnerConnection.RedirectUrl = value; } }

        [Category("OAuth")]
        [Description("Scopes for OAuth. Must match the one configured in Salesforce OAuth App. Recommended value is 'api offline_access'. If you need to call additional APIs, include their scopes here. To access full API, include 'full offline_access' scope (do only if necessary).")]
        public string Scopes { get { return InnerConnection.Scopes; } set { InnerConnection.Scopes = value; } }

        [Category("OAuth")]
        [Description("Enable PKCE (Proof Key for Code Exchange) for OAuth 2.0 authorization code flow. Check this option if you have checked PKCE option in Salesforce OAuth App setup screen.")]
        public bool EnablePkceCodeVerifier { get { return InnerConnection.EnablePkceCodeVerifier; } set { InnerConnection.EnablePkceCodeVerifier = value; } }


        /// <summary>
        /// Reads and writes InnerConnection.ConnectionString instead of base storage. LoadFromXML
        /// assigns it before the secret properties, so if the string touches any of those fields,
        /// the values from their own elements still win.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                return InnerConnection.ConnectionString;
            }
            set
            {
                InnerConnection.ConnectionString = value;
            }
        }

        /// <summary>
        /// Runs the base checks first and returns their result unchanged on anything but Success,
        /// then checks the settings the chosen AuthType needs. Only a missing user name or password
        /// in UserIdPassword mode fails; every OAuth gap is reported as a warning and Success is
        /// still returned.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            DTSExecResult dtsBaseResult = base.Validate(infoEvents);
            if (dtsBaseResult != DTSExecResult.Success) return dtsBaseResult;


            // Both fields are checked in order and the first empty one stops validation, so with
            // an empty user name and an empty password only the user name error is fired.
            if (InnerConnection.AuthType == SalesforceAuthType.UserIdPassword)
            {
                if (string.IsNullOrEmpty(InnerConnection.UserName))
                {
                    infoEvents.FireError(0, SsisHelper.ConnectionErrMsgSource, "Connection Username is required !", string.Empty, 0);
                    return DTSExecResult.Failure;
                }
                if (string.IsNullOrEmpty(InnerConnection.Password))
                {
                    infoEvents.FireError(0, SsisHelper.ConnectionErrMsgSource, "Connection Password is required !", string.Empty, 0);
                    return DTSExecResult.Failure;
                }
            }

            // A missing client ID or secret only warns, since the messages allow running without a
            // custom OAuth app.
            if (InnerConnection.AuthType == SalesforceAuthType.JsonWebToken || InnerConnection.AuthType == SalesforceAuthType.JsonWebToken3Legged)
            {
                if (string.IsNullOrEmpty(InnerConnection.ClientId))
                    infoEvents.FireWarning(0, SsisHelper.ConnectionErrMsgSource,
                            "Client Id missing. If you want to use your own Client ID to connect then configure a custom Client ID in Salesforce Dashboard. " +
                            "More details on how to setup OAuth App is available at https://vendor.example/links/?id=10118 . You can skip Client ID/Secret if you want to use TelriTor provided integration", string.Empty, 0);

                if (string.IsNullOrEmpty(InnerConnection.ClientSecret))
                    infoEvents.FireWarning(0, SsisHelper.ConnectionErrMsgSource, "Client Secret missing. If you want to use your own Client ID to connect then configure a custom Client ID in Salesforce Dashboard. " +
                                                                                 "More details on how to setup OAuth App is available at https://vendor.example/links/?id=10118 . You can skip Client ID/Secret if you want to use TelriTor provided integration", string.Empty, 0);

                // Warns only when both the refresh token and InstanceUrl are empty and the mode is
                // not JsonWebToken3Legged. For example, JsonWebToken with neither value warns,
                // JsonWebToken3Legged with neither value does not, and either value alone
                // suppresses the warning.
                if (string.IsNullOrEmpty(InnerConnection.RefreshToken) && string.IsNullOrEmpty(InstanceUrl) && InnerConnection.AuthType != SalesforceAuthType.JsonWebToken3Legged)
                {
                    infoEvents.FireWarning(0, SsisHelper.ConnectionErrMsgSource, "Refresh Token / Instance Url missing. Please generate refresh token by clicking 'Generate Token'. In case if you want to use external system to generate record token then configure AccessToken via expression and also configure InstanceUrl. This creates circular reference which gives false warnings you can ignore this warning", string.Empty, 0);
                }
            }
            // Any other AuthType value gets no extra checks and passes once the base validation
            // has succeeded.
            return DTSExecResult.Success;
        }

        /// <summary>
        /// Checks the license first against the Salesforce source, destination and lookup types
        /// merged with ResxLicType. It then reapplies the default SSL settings to InnerConnection
        /// and calls the base AcquireConnection, passing the cached field by reference so the base
        /// can update it.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            CheckLicenseDts(false, MergeLicenseTypes(LicenseType.SalesforceSource, LicenseType.SalesforceDestination, LicenseType.SalesforceLookup, ResxLicType), LicenseType.None, false);
            try
            {
                SetSSlProps(InnerConnection, HttpsSecurityProtocolType.Default);
                return AcquireConnection(txn, InnerConnection, ref con);
            }
            finally
            {
                // The finally block runs on success and on exceptions, so the SSL settings are
                // reapplied to whatever the base left in the cache field, even when acquiring
                // fails.
                SetSSlProps(con, HttpsSecurityProtocolType.Default);
            }
        }

        /// <summary>
        /// Releases through the same cache field that AcquireConnection fills, so both calls must
        /// keep using this one field.
        /// </summary>
        public override void ReleaseConnection(object connection)
        {
            ReleaseConnection(connection, ref con);
        }

        /// <summary>
        /// Restores the manager from the package XML. It checks the root element, loads the
        /// connection string attribute, then reads each secret element, and finally loads any
        /// further secure properties through LoadSecureProps.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            this.ConnectionString = GetConnectionStringAttribute(rootElement);

            // An absent element yields an empty string. A secret that SaveToXML skipped because it
            // was empty or null therefore comes back as an empty string and overwrites any value
            // already set.
            this.Password = GetElement(rootElement, "COMPROP_PASSWORD", "");
            this.SecurityToken = GetElement(rootElement, "COMPROP_SECURITYTOKEN", "");
            this.ClientSecret = GetElement(rootElement, "COMPROP_CLIENTSECRET", "");
            this.RefreshToken = GetElement(rootElement, "COMPROP_REFRESHTOKEN", "");
            this.AccessToken = GetElement(rootElement, "COMPROP_ACCESSTOKEN", "");
            this.ClientCertificatePassword = GetElement(rootElement, "COMPROP_CLIENTCERTIFICATEPASSWORD", "");
            this.LoadSecureProps(rootElement);
        }

        /// <summary>
        /// Mirrors LoadFromXML: a root element carrying the connection string attribute, one
        /// sensitive element per non-empty secret, then SaveSecureProps. The element names must
        /// match those LoadFromXML looks for.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            var root = CreateRootElement(doc);
            CreateConnectionStringAttribute(doc, root, ConnectionString);

            // Empty or null secrets are skipped, so a package saved with no password holds no
            // COMPROP_PASSWORD element at all.
            if (!string.IsNullOrEmpty(this.InnerConnection.Password))
            {
                var el = CreateSensetiveElement(doc, root, "COMPROP_PASSWORD", this.InnerConnection.Password);
            }

            if (!string.IsNullOrEmpty(this.InnerConnection.SecurityToken))
            {
                var el = CreateSensetiveElement(doc, root, "COMPROP_SECURITYTOKEN", this.InnerConnection.SecurityToken);
            }

            if (!string.IsNullOrEmpty(this.InnerConnection.ClientSecret))
            {
                var el = CreateSensetiveElement(doc, root, "COMPROP_CLIENTSECRET", this.InnerConnection.ClientSecret);
            }
            if (!string.IsNullOrEmpty(this.InnerConnection.RefreshToken))
            {
                var el = CreateSensetiveElement(doc, root, "COMPROP_REFRESHTOKEN", this.InnerConnection.RefreshToken);
            }
            if (!string.IsNullOrEmpty(this.InnerConnection.AccessToken))
            {
                var el = CreateSensetiveElement(doc, root, "COMPROP_ACCESSTOKEN", this.InnerConnection.AccessToken);
            }

            // The certificate password is read from ClientCertificateInfo because the
            // ClientCertificatePassword property has no getter.
            if (!string.IsNullOrEmpty(this.InnerConnection.ClientCertificateInfo.CertificatePassword))
            {
                var el = CreateSensetiveElement(doc, root, "COMPROP_CLIENTCERTIFICATEPASSWORD", this.InnerConnection.ClientCertificateInfo.CertificatePassword);
            }
            SaveSecureProps(doc, root);
        }

        /// <summary>
        /// Satisfies ISupportRetainConnection by storing the flag on InnerConnection, the same
        /// object passed to the base AcquireConnection.
        /// </summary>
        public bool RetainSameConnection { get { return InnerConnection.RetainSameConnection; } set { InnerConnection.RetainSameConnection = value; } }
    }
}
