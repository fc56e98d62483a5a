using System.Collections.Generic;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.OAuth;

namespace TelriTor.GoogleData.Common
{
    /// <summary>
    /// OAuth connection to Google Analytics: which API version the property uses, the default
    /// profile, and the service address that the v3 (Universal Analytics) requests go to.
    /// </summary>
    public class GoogleDataConnection : OAuthConnection
    {
        public const string DEFAULT_SERVICE_URL = "https://www.googleapis.com/analytics/v3";
        public const string PROP_PROPERTY_TYPE = "PropertyType";
        public const string PROP_DEFAULT_PROFILE_ID = "DefaultProfileId";
        public const string PROP_SERVICE_URL = "ServiceUrl";

        private string _serviceUrl = DEFAULT_SERVICE_URL;

        public GoogleDataConnection()
        {
            ServiceProvider = OAuthServiceProvider.GoogleAnalytics;
        }

        public GoogleAnalyticsPropertyType PropertyType { get; set; }

        public const string PROP_SERVICE_TYPE = "ServiceType";
        public const string PROP_AUTH_TYPE = "AuthType";
        public const string PROP_SERVICE_ACCOUNT_EMAIL = "ServiceAccountEmail";
        public const string PROP_CERTIFICATE_ACCESS_MODE = "CertificateAccessMode";
        public const string PROP_IGNORE_SSL_ERRORS = "IgnoreSSLCertificateErrors";

        /// <summary>
        /// The Google service the connection is for; a connection manager refuses None.
        /// </summary>
        public GoogleServiceType ServiceType { get; set; }

        public GoogleAuthType AuthType { get; set; }

        public string ServiceAccountEmail { get; set; }

        /// <summary>
        /// The service account's key: a P12/PFX file, or a credentials JSON file or text. It is
        /// the client certificate path of the connection.
        /// </summary>
        public string CertificatePath
        {
            get { return ClientCertificateInfo == null ? null : ClientCertificateInfo.CertificatePath; }
            set
            {
                if (ClientCertificateInfo == null) ClientCertificateInfo = new ClientCertificateInfo();
                ClientCertificateInfo.CertificatePath = value;
            }
        }

        public CertificateAccessMode CertificateAccessMode { get; set; }

        /// <summary>
        /// Accept any server certificate on the data calls.
        /// </summary>
        public bool IgnoreSSLCertificateErrors { get; set; }

        /// <summary>
        /// For APIs that ask for one (e.g. AdWords); kept by the connection manager as a secret.
        /// </summary>
        public string DeveloperToken { get; set; }

        public bool IsGa4 { get { return PropertyType == GoogleAnalyticsPropertyType.GA4; } }

        /// <summary>
        /// Profile (view) or property ids used when a request names none, comma separated.
        /// </summary>
        public string DefaultProfileId { get; set; }

        /// <summary>
        /// Root of the v3 API; an empty value falls back to Google's own address.
        /// </summary>
        public string ServiceUrl
        {
            get { return string.IsNullOrEmpty(_serviceUrl) ? DEFAULT_SERVICE_URL : _serviceUrl; }
            set { _serviceUrl = value; }
        }

        public string GetApiUrl(string resource)
        {
            return ServiceUrl.TrimEnd('/') + resource;
        }

        /// <summary>
        /// The report endpoint: the v3 data resource, or the GA4 runReport path with a "{0}"
        /// placeholder for the property id.
        /// </summary>
        public string GetRequestUrl()
        {
            if (IsGa4)
                return "https://analyticsdata.googleapis.com/v1beta" + GoogleAnalyticsRestHelper.RESOURCE_DATA_GA4;
            return GetApiUrl(GoogleAnalyticsRestHelper.RESOURCE_DATA);
        }

        /// <summary>
        /// Request settings for a data call through this connection: a GET, or a JSON POST when
        /// there is a body.
        /// </summary>
        public HttpRequestInfo CreateRequestInfoForData(string body)
        {
            HttpRequestInfo info = new HttpRequestInfo();
            info.HttpConnection = this;
            info.IgnoreSSLCertificateErrors = IgnoreSSLCertificateErrors;
            info.RequestMethod = string.IsNullOrEmpty(body) ? "GET" : "POST";
            if (!string.IsNullOrEmpty(body))
            {
                info.RequestData = body;
                info.RequestContentTypeCode = HttpRequestContentType.ApplicationJson;
                info.RequestHeaders["Content-Type"] = "application/json";
            }
            return info;
        }

        protected override string CreateConnectionStringFromProperties(bool hidesensetive)
        {
            string str = base.CreateConnectionStringFromProperties(hidesensetive);
            AddPair(ref str, PROP_PROPERTY_TYPE, PropertyType);
            AddPair(ref str, PROP_DEFAULT_PROFILE_ID, DefaultProfileId);
            AddPair(ref str, PROP_SERVICE_URL, _serviceUrl);
            AddPair(ref str, PROP_SERVICE_TYPE, ServiceType);
            AddPair(ref str, PROP_AUTH_TYPE, AuthType);
            AddPair(ref str, PROP_SERVICE_ACCOUNT_EMAIL, ServiceAccountEmail);
            AddPair(ref str, PROP_CERTIFICATE_ACCESS_MODE, CertificateAccessMode);
            AddPair(ref str, PROP_IGNORE_SSL_ERRORS, IgnoreSSLCertificateErrors);
            return str;
        }

        protected override void LoadPropertiesFromConnectionString(string connStr, Dictionary<string, string> lookup)
        {
            base.LoadPropertiesFromConnectionString(connStr, lookup);
            if (lookup == null) lookup = GetConnectionStringLookup(connStr);
            PropertyType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_PROPERTY_TYPE, PropertyType), PropertyType);
            DefaultProfileId = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_DEFAULT_PROFILE_ID, DefaultProfileId), "");
            ServiceUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_SERVICE_URL, _serviceUrl), "");
            ServiceType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_SERVICE_TYPE, ServiceType), ServiceType);
            AuthType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_AUTH_TYPE, AuthType), AuthType);
            ServiceAccountEmail = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_SERVICE_ACCOUNT_EMAIL, ServiceAccountEmail), "");
            CertificateAccessMode = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_CERTIFICATE_ACCESS_MODE, CertificateAccessMode), CertificateAccessMode);
            IgnoreSSLCertificateErrors = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_IGNORE_SSL_ERRORS, IgnoreSSLCertificateErrors), false);
        }
    }

    /// <summary>
    /// The Google service a Google data connection is for.
    /// </summary>
    public enum GoogleServiceType
    {
        None = 0,
        [Description("Google Analytics")] GoogleAnalytics = 1
    }

    /// <summary>
    /// How a Google data connection signs in: a user's refresh token, or a service account's key.
    /// </summary>
    public enum GoogleAuthType
    {
        [Description("User account (OAuth)")] OAuth = 0,
        [Description("Service account")] ServiceAccount = 1
    }

    /// <summary>
    /// The kind of key file a service account uses.
    /// </summary>
    public enum CertificateAccessMode
    {
        [Description("P12 / PFX certificate file")] P12Pfx = 0,
        [Description("Credentials JSON file or text")] JsonFileOrText = 1
    }
}
