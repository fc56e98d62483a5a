using WebApi = TelriTor.PowerPack.Adapter.WebApiDestination;

namespace TelriTor.PowerPack.Properties
{
    internal static partial class Resources
    {
        /// <summary>
        /// Texts of the Web API destination's properties and messages (its .resx is in no file):
        /// the descriptions and defaults of its Consts, and the messages its checks give.
        /// </summary>
        internal static class Strings
        {
            /// <summary>
            /// Each entry takes its text from WebApi.Consts, so an edit there changes the text
            /// shown here as well.
            /// </summary>
            internal const string ConnNameProp = WebApi.Consts.PROP_RUNTIMECONNECTION_DESC;
            internal const string PropHttpMethod = WebApi.Consts.PROP_HTTPREQUEST_METHOD_DESC;
            internal const string PropHttpUrl = WebApi.Consts.PROP_HTTPREQUEST_URL_DESC;
            internal const string PropContinueOn404 = WebApi.Consts.PROP_CONTINUE_ON_404_DESC;
            internal const string PropDisableExpect100Continue = WebApi.Consts.PROP_DISABLE_EXPECT_CONTINUE_DESC;
            internal const string PropIgnoreSSLCertificateErrors = WebApi.Consts.PROP_IGNORE_SSL_RELATED_ERRORS_DESC;
            internal const string PropAllowUnsecureSuite = WebApi.Consts.PROP_ALLOW_UNSECURE_SUITE_DESC;
            internal const string PropSaveResponse = WebApi.Consts.PROP_ENABLE_PARALLEL_REQUESTS_DESC;
            internal const string PropBatchSize = WebApi.Consts.PROP_MAX_PARALLEL_THREADS_DESC;
            internal const string PropBatchRequestSupported = WebApi.Consts.PROP_ENABLE_BODY_BATCH_DESC;
            internal const string PropBatchRequestPreamble = WebApi.Consts.PROP_BODY_HEADER_DESC;
            internal const string PropBatchRequestPostamble = WebApi.Consts.PROP_BODY_FOOTER_DESC;
            internal const string PropMaximumBatchRequestSize = WebApi.Consts.PROP_BODY_BATCH_SIZE_DESC;
            internal const string PropBatchRequestJoinWith = WebApi.Consts.PROP_BODY_ROW_SEPARATOR_DESC;
            internal const string PropDesc_HttpData = WebApi.Consts.PROP_HTTPREQUEST_DATA_DESC;
            internal const string PropOnErrorOutputResponseBody = WebApi.Consts.PROP_ON_ERROR_OUTPUT_RESPONSE_BODY_DESC;
            internal const string PropSupportCompression = WebApi.Consts.PROP_ENABLE_COMPRESSION_SUPORT_DESC;
            internal const string PropDesc_HttpHeaders = WebApi.Consts.PROP_HTTPHEADERS_DESC;
            /// <summary>
            /// This is the headers property's default value, not a description.
            /// </summary>
            internal const string DefaultHttpDataToScan = WebApi.Consts.PROP_HTTPHEADERS_DEFAULT;
            internal const string PropDesc_HttpContentType = WebApi.Consts.PROP_HTTPREQUEST_CONTENTTYPE_DESC;
            internal const string PropSslProtocol = WebApi.Consts.PROP_SECURITY_PROTOCOL_DESC;
            internal const string PropEnableRequestCompression = WebApi.Consts.PROP_ENABLE_REQUEST_COMPRESSION_DESC;
            internal const string PropAllowAuthRedirectToAnyDomain = WebApi.Consts.PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN_DESC;
            internal const string PropWaitTimeMs = WebApi.Consts.PROP_WAIT_TIME_DESC;
            internal const string PropSaveResponseBinary = WebApi.Consts.PROP_TREAT_RESPONSE_AS_BINARY_DESC;
            /// <summary>
            /// This is the property's name rather than its description, and it serves as a label.
            /// </summary>
            internal const string RequestBodyLabel = WebApi.Consts.PROP_HTTPREQUEST_DATA;
            internal const string InputColsMissing = "Input column(s) not found: map at least one upstream column to the destination.";
            /// <summary>
            /// The property name goes into this message at compile time. The range 1 to 64 exists
            /// only as text, so it must match whatever bound the check enforces.
            /// </summary>
            internal const string ErrorBadBatchConfig = WebApi.Consts.PROP_MAX_PARALLEL_THREADS + " must be between 1 and 64.";
        }
    }
}
