/*
 * Signs outgoing HTTP requests with an AWS Signature Version 4 Authorization header instead of
 * running an OAuth flow. The constructor puts the key into the token slots and may read region and
 * service from a query-string style extra attribute. ModifyRequest takes the target URL and
 * request info, resolves variable placeholders in header values and drops sessionToken. It then
 * computes the signature from key, secret, URL, method, headers, body, Service and Region, and
 * replaces any Authorization header with it.
 */
using Nemiro.OAuth;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using TelriTor.Common.OAuth.Clients;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.OAuth;

namespace TelriTor.Common.OAuth.Clients
{
    public class AmazonAWSClient : OAuthClient, ISupportModifyRequestHeader
    {

        public const string PROP_REGION = "region";
        public const string PROP_SERVICE = "service";


        public override string ProviderName { get { return "AWS"; } }

        private string _region;
        private string _service;

        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }

        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }
        public AmazonAWSClient(string consumerKey, string consumerSecret, string extraAttrForRequest) : base("", "", "", consumerKey, consumerSecret, "", "")
        {
            AccessToken = consumerKey; //Use consumer key to pass access token. this is not a OAuth provider so we need this hack
            Authorization.Token = consumerKey; //Use consumer key to pass access token. this is not a OAuth provider so we need this hack

            if (!string.IsNullOrEmpty(extraAttrForRequest))
            {
                // Parsing is attempted only when the text mentions region or service; otherwise
                // both properties stay null.
                if (extraAttrForRequest.Contains(PROP_REGION) || extraAttrForRequest.Contains(PROP_SERVICE))
                {
                    try
                    {
                        // A dummy first pair is prepended so the text parses as a query string,
                        // e.g. "region=us-east-1&service=s3" becomes
                        // "Key=dummy&region=us-east-1&service=s3", giving Region us-east-1 and
                        // Service s3; a failure leaves whatever was set before it.
                        Region = WebUtil.GetQueryStringValue<string>("Key=dummy&" + extraAttrForRequest, PROP_REGION, "");
                        Service = WebUtil.GetQueryStringValue<string>("Key=dummy&" + extraAttrForRequest, PROP_SERVICE, "");
                    }
                    catch (Exception)
                    {
                        //Do nothing just set default values
                    }
                }

            }

        }

        /// <summary>
        /// Reports ApplicationId, the consumer key given to the constructor, as the token, while
        /// the setter still writes to the base.
        /// </summary>
        public override AccessToken AccessToken { get { return ApplicationId; } protected set { base.AccessToken = value; } }


        public void ModifyRequest(string url, HttpRequestInfo info)
        {
            string uriParams;

            DateTime dt = DateTime.UtcNow;
            string amzDate = dt.ToString("yyyyMMddTHHmmssZ", CultureInfo.InvariantCulture);

            NameValueCollection headers = info.RequestHeaders;
            var serviceFromHeader = info.GetRequestHeadersRaw("~service");

            // Placeholders are replaced only when a variable reader is supplied, and only in
            // header values containing one of the two variable namespaces, so the signature covers
            // the resolved values.
            if (info.ReadVariableFunc != null)
            {
                foreach (var k in headers.AllKeys)
                {
                    string val = headers[k];
                    if (val != null && (val.Contains(DtsExpStr.VarNs) || val.Contains(DtsExpStr.LegacyPkgVarNs)))
                        headers[k] = StringHelper.ReplacePlaceHolders(info.ReadVariableFunc, null, val);
                }
            }

            // Removing sessionToken before signing keeps it out of the headers passed to the
            // signer.
            headers.Remove("sessionToken");

            string authorization;

            // The signed body is the request data with placeholders removed.
            var postBody = info.GetRequestDataWithoutPlaceholders();
            var createBodyAsParams = false;

            bool isMultiPart = info.IsMultiPart;
            authorization = AwsSignatureHelper.GetAwsAuthV4(
                ApplicationId, ApplicationSecret,
                url, info.RequestMethod, out uriParams, headers, postBody, null, createBodyAsParams,
                Service, null, false, isMultiPart, Region);

            // Removing first and then adding leaves exactly one Authorization header, carrying the
            // new signature.
            info.RequestHeaders.Remove("Authorization");
            info.AddHeader("Authorization", authorization);
        }

    }
}
