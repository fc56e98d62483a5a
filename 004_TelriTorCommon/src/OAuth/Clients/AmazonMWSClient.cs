/*
 * Signs requests to the MWS API with HMAC-SHA256 query signing, built on an OAuth signature helper
 * configured with no extra OAuth parameters and with the signature in a parameter named Signature.
 * The constructor installs ModifyUrImp as the URL modifier. POST requests go through
 * ModifyUrImp_OnPost, which may merge the body into the URL, add a ContentMD5 for feed
 * submissions, and move the signed query back into the body. Other methods sign the URL directly.
 * The helper's string to sign is built by GetSignatureBase, and its key is the consumer secret
 * alone.
 */
using System;
using System.Text;
using Nemiro.OAuth;
using Nemiro.OAuth.LoginForms;
using TelriTor.Common.Util;

namespace TelriTor.Common.OAuth.Clients
{
    public class AmazonMWSClient : OAuthClient
    {

        /// <summary>
        /// Always reports that tokens are not supported, and assignments are ignored.
        /// </summary>
        public override bool TokenNotSupported
        {
            get { return true; }
            set { }
        }

        public AmazonMWSClient(string consumerKey, string consumerSecret, string signatureMethod = "HMAC-SHA1") : base(string.Empty, string.Empty, string.Empty, consumerKey, consumerSecret, signatureMethod, string.Empty)
        {
            ModifyUrlFunction = ModifyUrImp;
        }

        private String ModifyUrImp(ModifyUrlArgs a)
        {
            if (a.Method == "POST")
                return ModifyUrImp_OnPost(a);
            else
                return ModifyUrImp_OnOther(a);
        }

        private string ModifyUrImp_OnPost(ModifyUrlArgs a)
        {
            var oauthSignatureHelper = GetSignatureHelper(a);

            var urlPlusPartner = "";

            var url = a.Url.ToLowerInvariant();
            bool createdBodyData = false;
            if (a.RequestData != null)
            {
                // For a GetFeedSubmissionResult call, the body parameters are merged into the URL,
                // the FeedSubmissionId and Action keys are removed, and SubmissionId keys are then
                // renamed to FeedSubmissionId.
                if (a.RequestData.IndexOf("=GetFeedSubmissionResult&", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    urlPlusPartner = WebUtil.AppendQueryString(a.Url, a.RequestData);
                    urlPlusPartner = WebUtil.RemoveQueryStringByKey(urlPlusPartner, "FeedSubmissionId");
                    urlPlusPartner = WebUtil.RemoveQueryStringByKey(urlPlusPartner, "Action");
                    urlPlusPartner = urlPlusPartner.Replace("SubmissionId=", "FeedSubmissionId=");
                }
            }


            // The Action value is read from the lowercased URL, so it is compared against the
            // lowercase name, and only the URL is checked, not the body.
            if (WebUtil.GetQueryStringValue(url, "Action", "").Contains("submitfeed"))
            {
                // When the URL carries no ContentMD5 yet, the MD5 of the body is appended and the
                // whole URL is signed, leaving the body itself untouched.
                if (!url.Contains("contentmd5"))
                {
                    createdBodyData = true;
                    var md5val = "";
                    // A body starting with @ that names a file is hashed from the file at the path
                    // after the @; any other body is hashed as text.
                    if (a.RequestData != null && a.RequestData.StartsWith("@") && WebUtil.IsFilePath(a.RequestData))
                    {
                        md5val = CryptUtil.CalculateContentMd5ForFile(a.RequestData.TrimStart('@'), true);
                    }
                    else
                    {
                        md5val = CryptUtil.CalculateContentMd5(a.RequestData, true);
                    }


                    urlPlusPartner = a.Url + "&ContentMD5=" + oauthSignatureHelper.UrlEncode(md5val);

                    urlPlusPartner = oauthSignatureHelper.GetOAuthUrl(urlPlusPartner, a.Authorization.ConsumerKey, a.Authorization.ConsumerSecret, a.Method, null, null, SignatureTypes.HMACSHA256, "");
                }
            }

            // In all other cases the body parameters are merged into the URL, unless the
            // feed-result branch already did this, and the whole query is signed.
            if (!createdBodyData)
            {
                if (string.IsNullOrEmpty(urlPlusPartner))
                    urlPlusPartner = WebUtil.AppendQueryString(a.Url, a.RequestData);

                urlPlusPartner = oauthSignatureHelper.GetOAuthUrl(urlPlusPartner, a.Authorization.ConsumerKey, a.Authorization.ConsumerSecret, a.Method, null, null, SignatureTypes.HMACSHA256, "");
            }
            var uriPartner = new Uri(urlPlusPartner);


            if (createdBodyData)
            {
                a.Url = urlPlusPartner;
            }
            else
            {
                // The signed query without its leading '?' becomes the POST body and the returned
                // URL is unchanged; in the feed-submission case the signed URL replaces a.Url and
                // the body stays.
                a.RequestData = uriPartner.Query.Remove(0, 1);
            }

            return a.Url;

        }

        private string ModifyUrImp_OnOther(ModifyUrlArgs a)
        {
            var oauthSignatureHelper = GetSignatureHelper(a);
            return oauthSignatureHelper.GetOAuthUrl(a.Url, a.Authorization.ConsumerKey, a.Authorization.ConsumerSecret, a.Method, null, null, SignatureTypes.HMACSHA256, "");

        }

        /// <summary>
        /// Builds the string to sign as method, host, escaped path and parameters, each separated
        /// by a newline.
        /// </summary>
        private string GetSignatureBase(string method, string url, string parameters)
        {
            var result = new StringBuilder();
            result.Append(method);
            result.Append("\n");

            // Url

            var uri = new Uri(url);

            result.Append(uri.Host.ToLowerInvariant());
            // Default ports are left out of the host line: port 8443 appends ":8443", while 443 or
            // 80 append nothing.
            if (uri.Port != 443 && uri.Port != 80)
            {
                result.Append(":")
                    .Append(uri.Port);
            }
            result.Append("\n");

            var absolutePath = uri.AbsolutePath;
            if (string.IsNullOrEmpty(absolutePath))
                absolutePath = "/";

            result.Append(Escape(absolutePath, true));
            result.Append("\n");

            // Parameters

            result.Append(parameters);

            return result.ToString();
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of value, keeping only letters, digits and -_.~ (plus /
        /// when isUrlEncode is true); e.g. a space becomes %20 and é becomes %C3%A9.
        /// </summary>
        private string Escape(string value, bool isUrlEncode = false)
        {
            var sb = new StringBuilder();
            string legal = "ABCDEFGHIJKLMNOPQRSTUVWXYZ" + "abcdefghijklmnopqrstuvwxyz" + "0123456789" + "-_.~" + (isUrlEncode ? "/" : "");

            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                var ch = (char)b;
                if (legal.IndexOf(ch) != -1)
                {
                    sb.Append(ch);
                }
                else
                {
                    sb.Append("%" + String.Format("{0:X2}", (int)ch));
                }
            }

            return sb.ToString();
        }

        private string GenerateTimeStamp(DateTime dt)
        {
            if (dt.Kind == DateTimeKind.Local)
            {
                // Rebuilding the local value drops ticks below one millisecond before the
                // conversion to UTC; values of other kinds are formatted as given.
                dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, DateTimeKind.Local).ToUniversalTime();
            }

            return dt.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", System.Globalization.CultureInfo.InvariantCulture);
        }

        private OAuthSignatureHelper GetSignatureHelper(ModifyUrlArgs a)
        {
            // Parameters are sorted in binary order and encoded as UTF-8, the required-parameters
            // hook adds nothing, and every OAuth key name is set empty except the signature key,
            // which is Signature.
            var oauthSignatureHelper = new OAuthSignatureHelper()
            {
                EnableBinarySort = true,
                UseUtf8 = true,
                GetSignatureBaseFunction = GetSignatureBase,
                GetSignatureKeyFunction = delegate(string consumerSecret, string tokenSecret) { return consumerSecret; },
                AddRequiredParametersFunction = list =>
                {
                },
                OAuthCallbackKeyCustom = "",
                OAuthConsumerKeyKeyCustom = "",
                OAuthNonceKeyCustom = "",
                OAuthVersionKeyCustom = "",
                OAuthSignatureMethodKeyCustom = "",
                OAuthTimestampKeyCustom = "",
                OAuthSignatureKeyCustom = "Signature",
            };
            return oauthSignatureHelper;
        }

        public override string ProviderName { get { return "MWS"; } }
    }
}
