using System.Collections.Generic;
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
            return str;
        }

        protected override void LoadPropertiesFromConnectionString(string connStr, Dictionary<string, string> lookup)
        {
            base.LoadPropertiesFromConnectionString(connStr, lookup);
            if (lookup == null) lookup = GetConnectionStringLookup(connStr);
            PropertyType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_PROPERTY_TYPE, PropertyType), PropertyType);
            DefaultProfileId = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_DEFAULT_PROFILE_ID, DefaultProfileId), "");
            ServiceUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_SERVICE_URL, _serviceUrl), "");
        }
    }
}
