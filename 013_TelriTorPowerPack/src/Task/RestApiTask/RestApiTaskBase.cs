/*
 * Defines an abstract SSIS task that sends an HTTP request, or a series of polling requests, and
 * routes the response into package variables or a file. Design-time settings live in properties
 * marked with the TaskProperty attribute and cover the request, response, status check, chunked
 * upload and error handling. Validate checks the URL source, placeholders and target variables.
 * Execute picks the URL by access mode, copies the properties into one HttpRequestInfo, sends it
 * with WebUtil.GetResponseText (directly or through the status-check loop), runs the validation
 * rules, and then writes the body, status code, error flag, headers and cookies. Every
 * error-handling property reads and writes the single _ErrorHandlingOptions object, which is
 * assigned to the request info and returned by GetErrorSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using TelriTor.Common.Web;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    /// <summary>
    /// Abstract base for REST API tasks. Derived tasks supply the display and class names and call
    /// the protected Execute overload, which takes their license types as an extra argument.
    /// </summary>
    public abstract class RestApiTaskBase : TelriTor.PowerPack.Common.DtsBaseTask
    {
        /// <summary>
        /// Chooses where the request URL comes from. Validate and Execute branch on DirectUrl,
        /// UrlFromVariable and UrlFromConnection, and Execute throws for any other value. The mode
        /// is exposed through the Get/Set methods below rather than through a TaskProperty
        /// attribute.
        /// </summary>
        protected HttpRequestAccessMode RequestAccessModeInternal { get; set; }
        /// <summary>
        /// Name of the package variable that holds the URL in UrlFromVariable mode. Execute passes
        /// it to GetResponseText as the third argument on every request and sets the URL argument
        /// to null in that mode.
        /// </summary>
        protected string RequestUrlVariableInternal { get; set; }

        /// <summary>
        /// SetDefaults is a sealed override here, so the defaults below run during construction and
        /// a derived class cannot replace them by overriding.
        /// </summary>
        protected RestApiTaskBase(string displayname, string classname)
            : base(displayname, classname)
        {
            SetDefaults();
        }

        /// <summary>
        /// Plain getter and setter pairs for the two protected members above, so callers can change
        /// the URL source without a mapped property.
        /// </summary>
        public HttpRequestAccessMode GetRequestAccessMode()
        {
            return this.RequestAccessModeInternal;
        }

        public void SetRequestAccessMode(HttpRequestAccessMode value)
        {
            this.RequestAccessModeInternal = value;
        }

        public string GetRequestUrlVariable()
        {
            return this.RequestUrlVariableInternal;
        }

        public void SetRequestUrlVariable(string value)
        {
            this.RequestUrlVariableInternal = value;
        }

        #region Mapped Properties

        //Developer NOTE: Please decorate target property with TaskProperty attribute instead of PropertyHelper for REST API Tasks

        bool _enableStatusCheck;
        /// <summary>
        /// When true, Execute sends the request through GetResponseBodyAndCheckStatus, which
        /// repeats it, instead of making a single GetResponseText call.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Description("Enable status check loop. When this option is enabled web requests are tried every N seconds to check desired value in response. Once desired value is found response is returned. Error is returned if failure indicator found or timeout occurs (i.e. Max iteration reached and still no success value found in the response). ")]
        [Category("Status Check Settings")]
        public bool EnableStatusCheck { get { return _enableStatusCheck; } set { _enableStatusCheck = value; } }

        /// <summary>
        /// Default 1200 seconds (20 minutes). The polling loop enforces the limit only when the
        /// value is greater than 0, so 0 or a negative value lets polling continue until the
        /// success or failure pattern matches.
        /// </summary>
        int _statusCheckMaxWaitSeconds = 1200;
        [TelriTor.Common.Ssis.TaskProperty]
        [Description("Maximum wait time in seconds until we need to keep checking for success value or failure value indicator.")]
        [Category("Status Check Settings")]
        public int StatusCheckMaxWaitSeconds { get { return _statusCheckMaxWaitSeconds; } set { _statusCheckMaxWaitSeconds = value; } }

        HttpResponseContentType _statusFieldFilterType;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Status Check Settings")]
        [Description("Extract type for success value / failed value field. For JSON Examples: $.status.value,  For Xml Examples: ./AuthInfo/Token/text()  --or-- ./Auth/@Token --or-- //*[local-name() = 'ResponseData']")]
        public HttpResponseContentType StatusFieldFilterType { get { return _statusFieldFilterType; } set { _statusFieldFilterType = value; } }

        string _statusFieldFilterExpr;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Status Check Settings")]
        public string StatusFieldFilterExpr { get { return _statusFieldFilterExpr; } set { _statusFieldFilterExpr = value; } }

        /// <summary>
        /// Default 5. WaitABit turns the value into milliseconds by multiplying by 1000, and it
        /// uses 5 seconds whenever the setting is 0 or negative. With the defaults of 1200 and 5,
        /// and ignoring request time, the loop makes about 240 requests before it times out.
        /// </summary>
        int _statusCheckIterationWaitSeconds = 5;
        [TelriTor.Common.Ssis.TaskProperty]
        [Description("Wait time between each iteration for status check")]
        [Category("Status Check Settings")]
        public int StatusCheckIterationWaitSeconds { get { return _statusCheckIterationWaitSeconds; } set { _statusCheckIterationWaitSeconds = value; } }

        /// <summary>
        /// Gates the failure-pattern test in the polling loop. When this is false, a response that
        /// matches neither the continue nor the success pattern is simply retried after WaitABit
        /// until the time limit is reached.
        /// </summary>
        bool _statusCheckForFailedValue;
        [TelriTor.Common.Ssis.TaskProperty]
        [Description("Enable check to look for failure indicator. By default only SuccessValue is searched in response unless you set this option to true. Set StatusFailedValue to indicate failure regex / string pattern.")]
        [Category("Status Check Settings")]
        public bool StatusCheckForFailedValue { get { return _statusCheckForFailedValue; } set { _statusCheckForFailedValue = value; } }

        /// <summary>
        /// Matched with RegxHelper.IsMatch against the full response text on each iteration. It is
        /// tested after the continue pattern and before the failure pattern, so a response that
        /// matches both the success and failure patterns ends the loop as a success.
        /// </summary>
        String _statusSuccessValue;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Status Check Settings")]
        [Description("Regex pattern or string value you like to search for Success indicator (e.g. Done|Success|Ok ). If you dont want to use Regex match then change StatusFieldFilterType.")]
        public string StatusSuccessValue { get { return _statusSuccessValue; } set { _statusSuccessValue = value; } }

        /// <summary>
        /// Tested first on each iteration, and only when it is non-empty. A match sleeps and
        /// restarts the loop, skipping the success and failure tests for that response even if they
        /// would have matched.
        /// </summary>
        String _statusContinueValue;
        [TelriTor.Common.Ssis.TaskProperty]
        [Description("Regex pattern or string value you like to search to continue status check (e.g. Done|Success|Ok ) If this value is found then status check is continue without checking for success or failure value. If you dont want to use Regex match then change StatusFieldFilterType.")]
        [Category("Status Check Settings")]
        public string StatusContinueValue { get { return _statusContinueValue; } set { _statusContinueValue = value; } }

        /// <summary>
        /// Only consulted when StatusCheckForFailedValue is true. A match fails the task.
        /// </summary>
        String _statusFailedValue;
        /// <summary>
        /// On a match, the thrown message includes this pattern, ResponseContentFilter and at most
        /// the first 2000 characters of the response.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Status Check Settings")]
        [Description("Regex pattern or string value you like to search for Failure indicator (e.g. Cancelled|Aborted|Failed ). Set StatusCheckForFailedValue=true to use this value. If you dont want to use Regex match then change StatusFieldFilterType.")]
        public string StatusFailedValue { get { return _statusFailedValue; } set { _statusFailedValue = value; } }

        /// <summary>
        /// This flag and the request settings down to PartsResponseTemplate are copied one to one
        /// onto HttpRequestInfo in GetHttpRequestInfo. This class does not interpret them; WebUtil
        /// receives them with the request.
        /// </summary>
        private bool _isMultiPartUpload;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Set this option if you want to upload file(s) using either raw file data (i.e., POST raw file data) or send data using the multi-part encoding method (i.e. Content-Type: multipart/form-data). \n\nA multi-part request allows you to mix key/value pairs and upload files in the same request. On the other hand, raw upload allows only a single file to be uploaded (without any key/value data).\n\n==== Raw Upload (Content-Type: application/octet-stream) =====\nTo upload a single file in raw mode, check this option and specify the full file path starting with the @ sign in the Body (e.g. @c:\\data\\myfile.zip)\n\n==== Form-Data / Multipart Upload (Content-Type: multipart/form-data) =====\nTo treat your request data as multi-part fields, you must specify key/value pairs separated by new lines in the RequestData field (i.e., Body). Each key/value pair should be entered on a new line, and key/value are separated using an equal sign (=). Leading and trailing spaces are ignored, and blank lines are also ignored.\nIf a field value contains any special character(s), use escape sequences (e.g., for NewLine: \\r\\n, for Tab: \\t, for at (@): @). When the value of any field starts with the at sign (@), it is automatically treated as a file you want to upload. By default, the file content type is determined based on the file extension; however, you can supply a content type manually for any field using this format: [YourFileFieldName.Content-Type=some-content-type].\nBy default, file upload fields always include Content-Type in the request (non-file fields do not have Content-Type by default unless you supply it manually). If, for some reason, you don't want to use the Content-Type header in your request, then supply a blank Content-Type to exclude this header altogether (e.g., SomeFieldName.Content-Type=).\nIn the example below, we have supplied Content-Type for file2 and SomeField1. All other fields are using the default content type.\nSee the example below of uploading multiple files along with additional fields. If some API requires you to pass Content-Type: multipart/form-data rather than multipart/form-data, then manually set Request Header => Content-Type: multipart/mixed (it must start with multipart/ or it will be ignored).\n\nfile1=@c:\\data\\Myfile1.txt\nfile2=@c:\\data\\Myfile2.json\nfile2.Content-Type=application/json\nSomeField1=aaaaaaa\nSomeField1.Content-Type=text/plain\nSomeField2=12345\nSomeFieldWithNewLineAndTab=This is line1\\r\\nThis is line2\\r\\nThis is \\ttab \\ttab \\ttab\nSomeFieldStartingWithAtSign=\\@MyTwitterHandle\n")]
        public bool IsMultiPartUpload { get { return _isMultiPartUpload; } set { _isMultiPartUpload = value; } }

        private bool _addMultiPartPostamble;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Some API server requires Multi-Part Requests to be ended by new line characters (i.e. \\r\\n). Enable this option if you face error such as - Unexpected end of MIME multipart stream. MIME multipart message is not complete - ")]
        public bool AddMultiPartPostamble { get { return _addMultiPartPostamble; } set { _addMultiPartPostamble = value; } }

        /// <summary>
        /// Copied unchanged to HttpRequestInfo.MultiPartBoundary, so a blank value reaches the
        /// request code as blank or null.
        /// </summary>
        String _multiPartBoundary;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("If your API requires custom boundary parameter then set this parameter. If you keep this blank then unique boundary is auto generated for each request (e.g. ---------------------------WebKitFormBoundarye0105838dcb14a098a9a3f355f7dc233). This option is ignored if you didn't set IsMultiPartUpload option to True")]
        public string MultiPartBoundary { get { return _multiPartBoundary; } set { _multiPartBoundary = value; } }

        private bool _DisableAutoConvertMultiPartStream;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        public bool DisableAutoConvertMultiPartStream { get { return _DisableAutoConvertMultiPartStream; } set { _DisableAutoConvertMultiPartStream = value; } }

        private bool _treatResponseAsMultiPart;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        public bool TreatResponseAsMultiPart { get { return _treatResponseAsMultiPart; } set { _treatResponseAsMultiPart = value; } }


        /// <summary>
        /// Copied to HttpRequestInfo.PreventAutoRedirect. This class does not follow or block
        /// redirects itself.
        /// </summary>
        bool _preventAutoRedirect;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("By default HTTP Status 301, 302, 307 and 308 redirects automatically to new URL (Follows Location Header in Response). For some reason you want to disable it then set this option.")]
        public bool PreventAutoRedirect { get { return _preventAutoRedirect; } set { _preventAutoRedirect = value; } }

        /// <summary>
        /// Copied to HttpRequestInfo.AllowAuthRedirectToAnyDomain alongside PreventAutoRedirect.
        /// </summary>
        bool _allowAuthRedirectToAnyDomain;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("By default when redirect happens (i.e. HTTP Code 301, 302, 307 and 308) to a different Host (domain or IP) then it removes the authorization header before redirecting to a new Host. If you trust the new host and you like to pass credentials after redirect then set this option. Without setting this option your HTTP request might fail.")]
        public bool AllowAuthRedirectToAnyDomain { get { return _allowAuthRedirectToAnyDomain; } set { _allowAuthRedirectToAnyDomain = value; } }


        /// <summary>
        /// Copied unchanged to HttpRequestInfo.RequestTimeoutMs. The field starts at 0 because
        /// SetDefaults does not assign it.
        /// </summary>
        int _requestTimeoutMS;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("HTTP request timeout in milliseconds. Enter 0 to use system default timeout.")]
        public int RequestTimeoutMs { get { return _requestTimeoutMS; } set { _requestTimeoutMS = value; } }

        /// <summary>
        /// Used in two ways. GetHttpRequestInfo applies it through SsisHelper.SetSsl when it builds
        /// the request, and SetSecurityProtocol reads it again whenever the request code invokes
        /// the SecurityProtocolSetter callback.
        /// </summary>
        private TelriTor.PowerPack.Common.HttpsSecurityProtocolType _securityProtocolType;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Specifies which security protocol is supported for HTTPS communication. Using this option you can enable legacy protocol or enforce to use latest version of security protocol (Note: TLS 1.2 is only supported in SSIS 2014 or Higher).")]
        public TelriTor.PowerPack.Common.HttpsSecurityProtocolType SecurityProtocol { get { return _securityProtocolType; } set { _securityProtocolType = value; } }


        /// <summary>
        /// SetDefaults turns this on. It is copied to HttpRequestInfo.SupportCompression.
        /// </summary>
        private bool _enableCompressionSupport;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Enable support for gzip or deflate compression (for deflate you must turn on [Tls 1.0 Or Higher] Option on Advanced Settings - Security Protocol for HTTPS). When you check this option compressed response automatically de-compressed saving bandwidth. This option is only valid if web server supports compressed response stream. Check your API documentation for more information.")]
        public bool EnableCompressionSupport { get { return _enableCompressionSupport; } set { _enableCompressionSupport = value; } }

        /// <summary>
        /// Copied to HttpRequestInfo.EnableRequestCompression. It is independent of
        /// EnableCompressionSupport, which concerns the response.
        /// </summary>
        private bool _enableRequestCompression;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Enable this option if you like to compress request body (i.e. Content-Encoding: gzip). Enabling this option can speedup data transfer especially when you are sending large amount data (i.e. Upload file)")]
        public bool EnableRequestCompression { get { return _enableRequestCompression; } set { _enableRequestCompression = value; } }


        //CHUNKED UPLOAD

        private bool _EnableSplitStreamForUpload;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Large File / Chunked Upload Settings")]
        [Description("Enable Chunked Upload option for very large file (Only if API supports this)")]
        public bool EnableSplitStreamForUpload { get { return _EnableSplitStreamForUpload; } set { _EnableSplitStreamForUpload = value; } }

        /// <summary>
        /// Passed through as is, 0 included, so any substitution of the default chunk size happens
        /// in the request code that reads BytesPerSplit.
        /// </summary>
        private int _bytesPerSplit;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Large File / Chunked Upload Settings")]
        [Description("Default Chunk Size in Bytes when EnableSplitStreamForUpload is turned on for large file upload. 0=Default value (32MB i.e. 32 * 1024 * 1024 Bytes)")]
        public int BytesPerSplit { get { return _bytesPerSplit; } set { _bytesPerSplit = value; } }

        private String _ContentRangeHeader;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Large File / Chunked Upload Settings")]
        [Description("Content Range Header Name to send Bytes information (i.e. Range Counter). Default=Content-Range")]
        public string ContentRangeHeader { get { return _ContentRangeHeader; } set { _ContentRangeHeader = value; } }

        /// <summary>
        /// Passed through unchanged. A blank template reaches HttpRequestInfo as blank, and the
        /// default in the description is not applied here.
        /// </summary>
        private String _ContentRangeValueTemplate;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Large File / Chunked Upload Settings")]
        [Description("Header value template to send Bytes information. You can use 3 placeholders anywhere in the template {next-range-start}, {next-range-end} and {total-bytes}. When you keep this value blank it uses default value. Default Value=bytes {next-range-start}-{next-range-end}/{total-bytes}")]
        public string ContentRangeValueTemplate { get { return _ContentRangeValueTemplate; } set { _ContentRangeValueTemplate = value; } }

        /// <summary>
        /// Passed to HttpRequestInfo.PartsResponseTemplate together with the other chunked-upload
        /// settings.
        /// </summary>
        private String _PartsResponseTemplate;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Large File / Chunked Upload Settings")]
        [Description("Template for combined responses of all parts. If this template is not defined then only last response is returned. You can use placeholder {all-responses} anywhere in the template. This is useful to gather part ids or other useful response information after each part is uploaded. All responses are joined using comma and new line.")]
        public string PartsResponseTemplate { get { return _PartsResponseTemplate; } set { _PartsResponseTemplate = value; } }




        private bool _allowUnsecureSuite;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("AllowUnsecureSuite")]
        public bool AllowUnsecureSuite { get { return _allowUnsecureSuite; } set { _allowUnsecureSuite = value; } }

        /// <summary>
        /// Copied to HttpRequestInfo.IgnoreSSLCertificateErrors, a property whose name differs from
        /// this one.
        /// </summary>
        private bool _ignoreCertificatErrors;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("IgnoreCertificateErrors")]
        public bool IgnoreCertificateErrors { get { return _ignoreCertificatErrors; } set { _ignoreCertificatErrors = value; } }

        String _requestUrl;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Request URL where you want to submit HTTP Request")]
        public string RequestUrl { get { return _requestUrl; } set { _requestUrl = value; } }

        /// <summary>
        /// The setter stores what GetConnectionID returns for the assigned name, and the getter
        /// maps the stored value back through GetConnectionName. Both use the task's Connections
        /// collection.
        /// </summary>
        String _requestUrlConnection;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("HTTP Connection Manager for WebRequest to specified URL")]
        public string RequestUrlConnection { get { return GetConnectionName(Connections, _requestUrlConnection); } set { _requestUrlConnection = GetConnectionID(Connections, value); } }

        /// <summary>
        /// Returns null when Connections does not contain the stored key, or when the manager's
        /// InnerObject is not an HttpConnectionManagerBase, because the as-cast fails. Execute
        /// tests the result with an is-check that is false for null, so in either case the URL
        /// stays RequestUrl.
        /// </summary>
        private TelriTor.PowerPack.Common.HttpConnectionManagerBase _requestUrlConnectionObj
        {
            get
            {
                if (!Connections.Contains(_requestUrlConnection)) return null;
                return Connections[_requestUrlConnection].InnerObject as TelriTor.PowerPack.Common.HttpConnectionManagerBase;
            }
        }

        /// <summary>
        /// SetDefaults sets this to "GET". The value is copied verbatim to
        /// HttpRequestInfo.RequestMethod.
        /// </summary>
        String _requestMethod;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Request method (e.g. GET, PUT, POST...)")]
        public string RequestMethod { get { return _requestMethod; } set { _requestMethod = value; } }


        /// <summary>
        /// Copied to HttpRequestInfo.RequestContentTypeCode. A Content-Type entry in RequestHeaders
        /// travels separately in the parsed header list.
        /// </summary>
        HttpRequestContentType _requestContentType;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Specifies content type for data you wish to POST. If you select Default option then system default content type will be used (i.e. application/x-www-form-urlencoded). If you specify Content-Type header along with this option then header value takes precedence.")]
        public HttpRequestContentType RequestContentType { get { return _requestContentType; } set { _requestContentType = value; } }

        /// <summary>
        /// Execute consults this only after the connection object proves to implement ISupportUrl.
        /// It is also copied to HttpRequestInfo for the request code.
        /// </summary>
        private bool _overrideConnectionUrl;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("When this option is checked you can use Direct URL instead of using URL coming from selected HTTP connection manager (This option is only valid when RequestAccessMode = UrlFromConnection)")]
        public bool OverrideConnectionUrl { get { return _overrideConnectionUrl; } set { _overrideConnectionUrl = value; } }

        /// <summary>
        /// SetDefaults fills in a JSON Content-Type header. GetHttpRequestInfo parses the text into
        /// name/value pairs with WebUtil.ParseHeadersAsNameValue, and Validate checks its
        /// placeholders in every access mode.
        /// </summary>
        String _requestHeaders;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Headers you want to send along with your request")]
        public string RequestHeaders { get { return _requestHeaders; } set { _requestHeaders = value; } }

        /// <summary>
        /// Copied as raw text into HttpRequestInfo.RequestData. Validate checks its placeholders in
        /// every access mode, and no substitution is done here.
        /// </summary>
        String _requestData;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Request Settings")]
        [Description("Data you want to send along with request. This is not supported if Request Method is GET")]
        public string RequestData { get { return _requestData; } set { _requestData = value; } }


        // RESPONSE SETTINGS START


        private bool _saveResponse;
        /// <summary>
        /// Gates the body write in Execute. It is also one of the three conditions for
        /// SaveContentAsBinary.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Check this option if you want to save response to variable or file")]
        public bool SaveResponse { get { return _saveResponse; } set { _saveResponse = value; } }

        /// <summary>
        /// Execute writes the status code whenever this is set. Validate checks the variable only
        /// when its name is non-empty and not the literal "!none!".
        /// </summary>
        bool _saveResponseStatusCode;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Check this option if you want to save response status code (numeric) to variable")]
        public bool SaveResponseStatusCode { get { return _saveResponseStatusCode; } set { _saveResponseStatusCode = value; } }

        /// <summary>
        /// Execute handles Variable and File. Any other value saves nothing, even when SaveResponse
        /// is on.
        /// </summary>
        HttpResponseAccessMode _responseAccessMode;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Determines how to save response content")]
        public HttpResponseAccessMode ResponseAccessMode { get { return _responseAccessMode; } set { _responseAccessMode = value; } }

        /// <summary>
        /// Takes effect only together with SaveResponse and ResponseAccessMode File (see
        /// SaveContentAsBinary in GetHttpRequestInfo). With Variable mode it is ignored.
        /// </summary>
        private bool _saveAsBinary;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Treat response data as binary data rather than text data. Check this option when you downloading data which is not in text format or doesn't have encoding (e.g. zip, mp3, jpeg). This option is not available when you save response to Variable. When this option is checked ResponseCharset option is ignored.")]
        public bool SaveAsBinary { get { return _saveAsBinary; } set { _saveAsBinary = value; } }

        /// <summary>
        /// Placeholders are resolved with ReplacePlaceHolders in Execute for the text write. In
        /// binary mode they are also resolved in GetHttpRequestInfo, and the result is stored as
        /// ResponseDataFile.
        /// </summary>
        String _responseDataFilePath;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("File path where response content should be saved")]
        public string ResponseDataFilePath { get { return _responseDataFilePath; } set { _responseDataFilePath = value; } }

        /// <summary>
        /// Used twice: parsed into a name/value list for HttpRequestInfo, and passed again as raw
        /// text to WebUtil.ProcessResponseHeaders after the response arrives.
        /// </summary>
        String _responseHeaderMappings;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Http response header mappings")]
        public string ResponseHeaderMappings { get { return _responseHeaderMappings; } set { _responseHeaderMappings = value; } }

        /// <summary>
        /// Like ResponseHeaderMappings, it is parsed into HttpRequestInfo and also handed as raw
        /// text to WebUtil.ProcessResponseCookies in ReadCookieMappings.
        /// </summary>
        String _responseCookieMappings;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Cookie mapping. Use this setting to map cookie value to variable")]
        public string ResponseCookieMappings { get { return _responseCookieMappings; } set { _responseCookieMappings = value; } }

        /// <summary>
        /// The variable name itself, not a container object, is assigned to
        /// HttpRequestInfo.CookieContainer.
        /// </summary>
        String _cookieContainerVariable;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Cookie Settings")]
        [Description("Cookie Container can be used to maintain state between multiple web requests. Example: You can login to site like wordpress and then extract any private page content by simply passing authentication cookies using this variable.")]
        public string CookieContainerVariable { get { return _cookieContainerVariable; } set { _cookieContainerVariable = value; } }

        /// <summary>
        /// When true, JsonHelper.ConvertXmlToJson is registered on the request info through
        /// SetConvertFunction. When false, no conversion function is set.
        /// </summary>
        private bool _convertXmlToJson;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Convert XML Response to JSON. This setting is helpful to consume services which support XML format but not JSON. By converting XML to JSON you can then consume data using other components/tasks such as JSON Source, JSON Parser.")]
        public bool ConvertXmlToJson { get { return _convertXmlToJson; } set { _convertXmlToJson = value; } }

        /// <summary>
        /// Receives the final response text. Validate requires it to be a valid variable only when
        /// SaveResponse is on and the mode is Variable.
        /// </summary>
        String _responseDataVariable;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Variable name where response content should be saved")]
        public string ResponseDataVariable { get { return _responseDataVariable; } set { _responseDataVariable = value; } }

        String _responseStatusCodeVariable;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Variable name where you want to save response status code")]
        public string ResponseStatusCodeVariable { get { return _responseStatusCodeVariable; } set { _responseStatusCodeVariable = value; } }

        /// <summary>
        /// Selects the filter delegate in GetHttpRequestInfo: JsonPath, XPath and RegEx each map to
        /// one of the GetFiltered methods. Any other value leaves FilterFunc unassigned.
        /// </summary>
        HttpResponseContentType _responseContentType;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Response content type")]
        public HttpResponseContentType ResponseContentType { get { return _responseContentType; } set { _responseContentType = value; } }

        /// <summary>
        /// Copied to HttpRequestInfo and passed as the expression to the selected filter. It also
        /// appears in the status-check success and failure messages.
        /// </summary>
        String _responseContentFilter;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("If you selected ResponseContentType=XML or JSON then use this property to filter Response Content using JSONPath or XPath expression.")]
        public string ResponseContentFilter { get { return _responseContentFilter; } set { _responseContentFilter = value; } }

        private bool _continueOnResponseFilterError;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Continue on response filter error (i.e. Filter property referenced in expression (JSON/XML/RegX) not found in response)")]
        public bool ContinueOnResponseFilterError { get { return _continueOnResponseFilterError; } set { _continueOnResponseFilterError = value; } }


        String _responseCharset;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Response Settings")]
        [Description("Specifies content encoding for response. Leave this blank to auto detect based on Content-Type header. When you specify this property then charset sent in response header is ignored (e.g. Content-Type: text/plain; charset=utf-8).")]
        public string ResponseCharset { get { return _responseCharset; } set { _responseCharset = value; } }

        /// <summary>
        /// When false, ValidateResponseData returns at once and ValidationRules is never
        /// deserialized.
        /// </summary>
        private bool _validateResponse;
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Validation Settings")]
        [Description("If you want to validate for certain condition after response received check this option")]
        public bool ValidateResponse { get { return _validateResponse; } set { _validateResponse = value; } }

        /// <summary>
        /// XML text deserialized into a ResponseValidationSetting each time ValidationConfig is
        /// read. An empty value gives a freshly constructed setting.
        /// </summary>
        String _validationRules;

        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Validation Settings")]
        [Description("Validation rules for response")]
        public string ValidationRules { get { return _validationRules; } set { _validationRules = value; } }


        //When error occurs no data is returned. Use this option to get content eventhough error occurs
        private HttpErrorHandlingOptions _ErrorHandlingOptions = new HttpErrorHandlingOptions();

        /// <summary>
        /// Each error-handling property below has no field of its own: it reads and writes a member
        /// of _ErrorHandlingOptions, so setting a property changes the object that
        /// GetHttpRequestInfo assigns to the request and that GetErrorSettings returns.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("When error occurs no data is returned. Use this option to get content eventhough error occurs. When this option is checked you can't use [continue on error when specific string found in response] option")]
        public bool ConsumeResponseOnError { get { return _ErrorHandlingOptions.ConsumeResponseOnError; } set { _ErrorHandlingOptions.ConsumeResponseOnError = value; } }


        //Continue when any type of exception occurs during http request
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Continue when any type of exception occurs during http request")]
        public bool ContineOnAnyError { get { return _ErrorHandlingOptions.ContineOnAnyError; } set { _ErrorHandlingOptions.ContineOnAnyError = value; } }


        //Continue on error when specific string found in response
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Continue on error when specified substring found in response")]
        public bool ContineOnErrorForMessage { get { return _ErrorHandlingOptions.ContineOnErrorForMessage; } set { _ErrorHandlingOptions.ContineOnErrorForMessage = value; } }





        /// <summary>
        /// Works together with ErrorStatusCodeToMatch, ErrorStatusCodeToMatchRegex and
        /// MatchForEqual, all stored on the same options object.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Continue on error when specified status code returned from web server")]
        public bool ContineOnErrorForStatusCode { get { return _ErrorHandlingOptions.ContineOnErrorForStatusCode; } set { _ErrorHandlingOptions.ContineOnErrorForStatusCode = value; } }


        /// <summary>
        /// A single numeric code. The vertical-bar list is held separately in
        /// ErrorStatusCodeToMatchRegex.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Status code to match when error occurs and ContineOnErrorForStatusCode option is true. If Response status code matches to this code then task continues to run")]
        public int ErrorStatusCodeToMatch { get { return _ErrorHandlingOptions.ErrorStatusCodeToMatch; } set { _ErrorHandlingOptions.ErrorStatusCodeToMatch = value; } }

        /// <summary>
        /// Example value "404|405", a regex alternation of two codes. It is stored on the options
        /// object alongside ErrorStatusCodeToMatch.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Status code(s) to match - separated by vertical bar (e.g. 404|405). When error occurs and ContineOnErrorForStatusCode option is true then if StatusCode matches to this code(s) then task continues to run")]
        public string ErrorStatusCodeToMatchRegex { get { return _ErrorHandlingOptions.ErrorStatusCodeToMatchRegex; } set { _ErrorHandlingOptions.ErrorStatusCodeToMatchRegex = value; } }

        /// <summary>
        /// The DefaultValue attribute is metadata only. The actual starting value true is assigned
        /// in SetDefaults.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Check for Equal or Not-Equal StatusCode when you set [ContineOnErrorForStatusCode] option")]
        [System.ComponentModel.DefaultValue(true)]
        public bool MatchForEqual { get { return _ErrorHandlingOptions.MatchForEqual; } set { _ErrorHandlingOptions.MatchForEqual = value; } }

        //Error substring to match
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Error substring to match when error occurs and ContineOnErrorForMessage option is true. If Response status code matches to this code then task continues to run")]
        public string ErrorSubstringToMatch { get { return _ErrorHandlingOptions.ErrorSubstringToMatch; } set { _ErrorHandlingOptions.ErrorSubstringToMatch = value; } }

        /// <summary>
        /// Stored on the options object like the other continue flags. This class never inspects
        /// the status code itself.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Continue if response code 404 (Usually returned when specified Url is not found)")]
        public bool ContineOn404Error { get { return _ErrorHandlingOptions.ContineOn404Error; } set { _ErrorHandlingOptions.ContineOn404Error = value; } }


        /// <summary>
        /// After response validation, Execute writes httpReqInfo.ErrorIgnored to
        /// ErrorFlagVariableName, so the variable gets whatever the request code left in that flag.
        /// </summary>
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Save Boolean flag into SSIS variable if error is detected  (Only valid if error handling options checked)")]
        public bool SaveErrorFlagToVariable { get { return _ErrorHandlingOptions.SaveErrorFlag; } set { _ErrorHandlingOptions.SaveErrorFlag = value; } }

        //Variable name where you want to store error flag
        [TelriTor.Common.Ssis.TaskProperty]
        [Category("Error Handling Settings")]
        [Description("Variable name where you want to store error flag (Only valid if error handling options checked)")]
        public string ErrorFlagVariableName { get { return _ErrorHandlingOptions.ErrorFlagVariableName; } set { _ErrorHandlingOptions.ErrorFlagVariableName = value; } }

        #endregion

        /// <summary>
        /// Calls the base first so the values below take precedence over any base defaults. Derived
        /// classes cannot extend it because it is sealed.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            RequestMethod = "GET";
            RequestAccessModeInternal = HttpRequestAccessMode.DirectUrl;
            RequestUrl = "http://localhost:80";
            EnableCompressionSupport = true;
            RequestHeaders = "Content-Type: application/json; charset=utf-8";
            MatchForEqual = true;
        }

        /// <summary>
        /// Registers the "RestApiTaskStart" log entry, at occasional frequency, after base
        /// initialization has run.
        /// </summary>
        public override void InitializeTask(Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser, Microsoft.SqlServer.Dts.Runtime.IDTSInfoEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, Microsoft.SqlServer.Dts.Runtime.EventInfos eventInfos, Microsoft.SqlServer.Dts.Runtime.LogEntryInfos logEntryInfos, Microsoft.SqlServer.Dts.Runtime.ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add("RestApiTaskStart", "Start Rest API Task", Microsoft.SqlServer.Dts.Runtime.DTSLogEntryFrequency.Occasional);
        }

        /// <summary>
        /// Reset to true at the start of both Validate and Execute.
        /// </summary>
        bool _isOkToDisplayLicenseMessage = true;

        /// <summary>
        /// Collects failures in a single flag, so every check runs and reports before the result is
        /// decided, instead of stopping at the first bad setting. Any exception is reported through
        /// FireError and returns Failure.
        /// </summary>
        public override Microsoft.SqlServer.Dts.Runtime.DTSExecResult Validate(Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser, Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log)
        {
            Microsoft.SqlServer.Dts.Runtime.DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            _isOkToDisplayLicenseMessage = true;

            bool valid = true;

            try
            {
                if (RequestAccessModeInternal == HttpRequestAccessMode.DirectUrl)
                {

                    // Two checks for DirectUrl. The first checks placeholder syntax on the raw
                    // text; the second requires a non-empty URL after substitution, so a URL made
                    // only of a placeholder that resolves to empty fails.
                    if (!ValidatePlaceHolders(this.RequestUrl, "Web URL", false))
                        valid = false;

                    if (!ValidateForIsNullOrEmpty(ReplacePlaceHolders(this.RequestUrl, false), "Web URL", ""))
                        valid = false;

                }

                // In variable mode only the variable name is validated. Its runtime value is not
                // checked here.
                if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromVariable)
                {
                    if (!ValidateVariable(this.RequestUrlVariableInternal, "Request URL Variable"))
                        valid = false;
                }

                // Uses the name-returning RequestUrlConnection getter, not the stored ID.
                if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromConnection)
                {
                    if (!ValidateConnection(this.RequestUrlConnection, "RequestUrlConnection", "HTTP Connection Manager"))
                        valid = false;
                }

                // The request-data and header placeholder checks below run whatever the access
                // mode.
                if (!ValidatePlaceHolders(this.RequestData, "Request Data", false))
                    valid = false;

                if (!ValidatePlaceHolders(this.RequestHeaders, "Request Headers", false))
                    valid = false;

                if (SaveResponseStatusCode)
                {
                    if (!string.IsNullOrEmpty(ResponseStatusCodeVariable))
                    {
                        // "!none!" serves as an explicit sentinel that skips the variable check
                        // for the status code.
                        if (ResponseStatusCodeVariable != "!none!")
                        {
                            if (!ValidateVariable(this.ResponseStatusCodeVariable, "Response Status Code Variable"))
                                valid = false;
                        }
                    }
                }

                if (SaveResponse)
                {
                    // File mode has no check here; the file path is resolved only when Execute
                    // writes it.
                    if (ResponseAccessMode == HttpResponseAccessMode.Variable)
                    {
                        if (!ValidateVariable(this.ResponseDataVariable, "Response Data Variable"))
                            valid = false;
                    }
                }

                // The base result is replaced here, so the returned status depends only on the
                // checks above unless an exception is thrown.
                result = valid ? Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success : Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            catch (Exception ex)
            {
                FireError("ERROR: " + ex.Message);
                result = Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }

            return result;
        }


        /// <summary>
        /// An overload with an extra license-type list, not an override of the standard signature,
        /// so derived tasks must call it themselves. The order is base Execute, license check,
        /// PreExecute, URL resolution, request, validation, then saving outputs, with Release in
        /// finally.
        /// </summary>
        protected Microsoft.SqlServer.Dts.Runtime.DTSExecResult Execute(Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser, Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, object transaction, List<TelriTor.Common.LicenseType> licTypes)
        {
            Microsoft.SqlServer.Dts.Runtime.DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false, licTypes, TelriTor.Common.LicenseType.Drivers);


            _isOkToDisplayLicenseMessage = true;

            try
            {
                // Starts as RequestUrl. It may be replaced from the connection below and is set to
                // null in variable mode before the request.
                string _reqUrl = RequestUrl;

                PreExecute(connections, varDispenser, events, log);

                TelriTor.Common.Ssis.FileValueAccessMode srcType;

                // Maps the task's access mode onto the helper's source type. Connection mode also
                // uses the Url source type, because its URL is pulled out of the connection object
                // here.
                if (RequestAccessModeInternal == HttpRequestAccessMode.DirectUrl)
                {
                    srcType = TelriTor.Common.Ssis.FileValueAccessMode.Url;
                }
                else if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromVariable)
                {
                    srcType = TelriTor.Common.Ssis.FileValueAccessMode.Variable;
                }
                else if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromConnection)
                {
                    srcType = TelriTor.Common.Ssis.FileValueAccessMode.Url;

                    // When the connection object is missing or does not implement ISupportUrl,
                    // _reqUrl stays RequestUrl. When it does, the connection URL wins unless
                    // OverrideConnectionUrl puts RequestUrl back.
                    if (this._requestUrlConnectionObj is TelriTor.Common.Connectivity.ISupportUrl)
                    {
                        _reqUrl = ((TelriTor.Common.Connectivity.ISupportUrl)_requestUrlConnectionObj).Url;
                        if (OverrideConnectionUrl)
                            _reqUrl = this.RequestUrl;
                    }
                }
                else
                {
                    // Caught by the general catch below, which reports it and returns Failure.
                    throw new Exception("Unsupported Request Access Mode " + RequestAccessModeInternal.ToString());
                }


                // Built once per Execute. In status-check mode the same instance is reused for
                // every polling request.
                var httpReqInfo = GetHttpRequestInfo();
                // The proxy message is logged only when a connection was resolved and its proxy is
                // enabled. Without the null check, DirectUrl and variable modes would dereference
                // a null connection.
                if(httpReqInfo.HttpConnection!=null)
                if (httpReqInfo.HttpConnection.Proxy.EnableProxy)
                {
                    FireInformation("Using Proxy Url=" + httpReqInfo.HttpConnection.Proxy.ProxyUrl);
                }
                    

                // In variable mode the URL argument is null, and GetResponseText receives the
                // variable name as its third argument instead.
                if (srcType == TelriTor.Common.Ssis.FileValueAccessMode.Variable) _reqUrl = null;

                string resp;
                if (EnableStatusCheck)
                {
                    resp = GetResponseBodyAndCheckStatus(srcType, _reqUrl, httpReqInfo);
                }
                else
                {
                    // Arguments, in order: source type, URL, URL variable name, null, an
                    // information logger, a variable reader, the request info, and a variable
                    // writer.
                    resp = TelriTor.Common.WebUtil.GetResponseText(srcType, _reqUrl, RequestUrlVariableInternal, null, (e) => FireInformation(e), ReadVariable, httpReqInfo, WriteVariable);
                }


                // Runs before any output is saved. A rule that throws sends control to the catch
                // blocks, so nothing is written to variables or files.
                ValidateResponseData(httpReqInfo);
                if (SaveErrorFlagToVariable)
                    this.WriteVariable(ErrorFlagVariableName, httpReqInfo.ErrorIgnored);

                if (SaveResponse)
                {
                    if (ResponseAccessMode == HttpResponseAccessMode.Variable)
                    {
                        WriteVariable(ResponseDataVariable, resp);
                        FireInformation("Response Data saved to Variable " + ResponseDataVariable);
                    }
                    else if (ResponseAccessMode == HttpResponseAccessMode.File)
                    {
                        // Resolved here again for the text write and the log message. The binary
                        // path was resolved in GetHttpRequestInfo.
                        string encFilePath = ReplacePlaceHolders(this.ResponseDataFilePath, false);

                        // GetHttpRequestInfo sets ResponseDataFile to the resolved path whenever
                        // SaveContentAsBinary is true, so this byte write is a fallback used when
                        // ResponseDataFile is empty at this point.
                        if (httpReqInfo.SaveContentAsBinary)
                        {
                            //When file is downloaded file is saved by WebUtil function instead of following block
                            if (string.IsNullOrEmpty(httpReqInfo.ResponseDataFile))
                                TelriTor.Common.FileHelper.WriteToFile(encFilePath, httpReqInfo.ResponseDataBytes);
                        }
                        else
                        {
                            TelriTor.Common.FileHelper.WriteToFile(encFilePath, resp);
                        }

                        FireInformation("Response Data saved to File " + encFilePath);
                    }


                }


                // Written whenever the flag is set, after the body and error flag.
                if (SaveResponseStatusCode)
                {
                    WriteVariable(ResponseStatusCodeVariable, httpReqInfo.ResponseStatusCode);
                    FireInformation("Response Status Code is " + httpReqInfo.ResponseStatusCode.ToString() + ". Saved to Variable " + httpReqInfo.ResponseStatusCode.ToString() + ". Saved to Variable " + ResponseStatusCodeVariable);
                }

                // Header and cookie mapping run only when a response object exists. An exception
                // in header mapping also skips cookie mapping and CloseResponse, and the task
                // still returns Success.
                try
                {
                    if (httpReqInfo.ResponseObject != null)
                    {
                        HandleSuccessResponse(httpReqInfo);
                        ReadCookieMappings(httpReqInfo);
                        TelriTor.Common.WebUtil.CloseResponse(httpReqInfo);
                    }
                }
                catch (Exception)
                {
                }//At this stage ignore this error

                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success;
            }
            catch (System.Net.WebException ex)
            {
                // WebExceptions are turned into a message with CommonUtil.GetError before being
                // reported. Any other exception is reported as it is.
                FireError(new Exception(TelriTor.Common.CommonUtil.GetError(ex)));
                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            catch (Exception ex)
            {
                FireError(ex);
                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            finally
            {
                // Runs on every exit path, including the Success return and both catch returns.
                Release();
            }
        }

        /// <summary>
        /// Polls the endpoint until the response matches the success value, matches the failure
        /// value (when enabled), or StatusCheckMaxWaitSeconds passes. It returns the last response
        /// text. A failure match throws.
        /// </summary>
        private string GetResponseBodyAndCheckStatus(TelriTor.Common.Ssis.FileValueAccessMode srcType, string srcValue, HttpRequestInfo httpReqInfo)
        {
            // The intervals and both patterns are logged once before polling starts.
            FireInformation(string.Format("Status check enabled. Request will be retried every {0} seconds for maximum of {1} seconds OR until one of the response value matches (Success={2}, Failed={3})", StatusCheckIterationWaitSeconds, StatusCheckMaxWaitSeconds, StatusSuccessValue, StatusFailedValue));


            string respData;
            // The elapsed-time check measures against this local-clock start point.
            DateTime startUtcTime = DateTime.Now;

            while (true)
            {
                // Elapsed time is checked before each request, not after. The time spent in a
                // request adds to the total, so the last request can start just under the limit
                // and finish past it.
                var taken = DateTime.Now - startUtcTime;
                if (StatusCheckMaxWaitSeconds > 0)
                {
                    if (taken.TotalSeconds >= StatusCheckMaxWaitSeconds)
                    {
                        throw new Exception("Timeout waiting for success response. Waited maximom " + StatusCheckMaxWaitSeconds.ToString() + " Seconds but till no success value found");
                    }
                }

                // Every iteration sends a full request with the same arguments and request info,
                // and the newest response replaces the previous one.
                respData = TelriTor.Common.WebUtil.GetResponseText(srcType, srcValue, RequestUrlVariableInternal, null, (e) => FireInformation(e), ReadVariable, httpReqInfo, WriteVariable);

                if (!string.IsNullOrEmpty(StatusContinueValue))
                {
                    // A match here skips the success and failure tests for this response, even if
                    // they would also match.
                    if (TelriTor.Common.Text.RegxHelper.IsMatch(respData, StatusContinueValue))
                    {
                        WaitABit();
                        continue; //CONTINUE STATUS CHECK
                    }
                }

                // On a success match the loop breaks, and that same response text is returned to
                // Execute.
                if (TelriTor.Common.Text.RegxHelper.IsMatch(respData, StatusSuccessValue))
                {
                    FireInformation("Success value (" + StatusSuccessValue + ") found for STATUS INDICATOR [RESPONSE CONTENT FILTER] (" + ResponseContentFilter);
                    break;
                }

                if (StatusCheckForFailedValue)
                {
                    if (TelriTor.Common.Text.RegxHelper.IsMatch(respData, StatusFailedValue))
                    {
                        // Keeps the exception message bounded; for example, a 5000-character
                        // response contributes only its first 2000 characters.
                        if (respData != null && respData.Length > 2000)
                        {
                            respData = TelriTor.Common.CommonUtil.Left(respData, 2000);
                        }
                        // The exception ends the run, so Execute reports it and returns Failure
                        // without saving this failure response.
                        throw new Exception("Failed value (" + StatusFailedValue + ") found for STATUS INDICATOR [RESPONSE CONTENT FILTER] (" + ResponseContentFilter + "). -->" + respData);
                    }
                }

                // Reached when nothing matched, or when the failure test is disabled. The loop
                // sleeps, then rechecks elapsed time at the top.
                WaitABit();

                // Progress is logged after each wait, unless LogLevel is NoLog.
                if (LogLevel != TelriTor.Common.LogLevel.NoLog)
                    FireInformation("Waiting for response Checking for success value. " + TelriTor.Common.DateTimeExtensions.ToStringInvariant(DateTime.Now, "yyyy-MM-dd HH:mm:ss"));
            }
            // Reached only through the success break, because every other exit throws.
            return respData;
        }

        /// <summary>
        /// Blocks the calling thread for the whole interval. A value of 0 or less becomes 5
        /// seconds, so the loop never retries without waiting.
        /// </summary>
        private void WaitABit()
        {
            var seconds = this.StatusCheckIterationWaitSeconds;

            if (seconds <= 0)
                seconds = 5;

            System.Threading.Thread.Sleep(seconds * 1000);
        }

        /// <summary>
        /// Builds a new request description from the current property values. Execute calls it once
        /// per run, and the status-check loop then reuses the result.
        /// </summary>
        private HttpRequestInfo GetHttpRequestInfo()
        {
            HttpRequestInfo httpReqInfo = new HttpRequestInfo();
            httpReqInfo.RequestData = this.RequestData;

            // Headers become name/value pairs here. The two mapping lists are parsed the same way
            // so the request code can match response headers and cookies by name.
            httpReqInfo.RequestHeaders = TelriTor.Common.WebUtil.ParseHeadersAsNameValue(RequestHeaders);
            httpReqInfo.ResponseHeaderMappings = TelriTor.Common.WebUtil.ParseNaveValueList(ResponseHeaderMappings);

            httpReqInfo.ResponseCookieMappings = TelriTor.Common.WebUtil.ParseNaveValueList(ResponseCookieMappings);
            httpReqInfo.RequestMethod = RequestMethod;
            httpReqInfo.RequestContentTypeCode = RequestContentType;
            httpReqInfo.OverrideConnectionUrl = OverrideConnectionUrl;
            httpReqInfo.ResponseContentType = ResponseContentType;
            httpReqInfo.ResponseContentFilter = ResponseContentFilter;
            httpReqInfo.ContinueOnResponseFilterError = ContinueOnResponseFilterError;

            // Acquires a connection only in connection mode (see ResolveConnectionForRequest).
            // Otherwise HttpConnection is null, which the proxy check in Execute relies on.
            httpReqInfo.HttpConnection = ResolveConnectionForRequest();

            httpReqInfo.CookieContainer = CookieContainerVariable;

            httpReqInfo.RequestTimeoutMs = RequestTimeoutMs;
            httpReqInfo.IgnoreSSLCertificateErrors = IgnoreCertificateErrors;
            httpReqInfo.AllowUnsecureSuite = AllowUnsecureSuite;
            httpReqInfo.SupportCompression = EnableCompressionSupport;
            // Passed as a delegate, so the protocol is applied when the request code calls it,
            // using SecurityProtocol as it is at that moment.
            httpReqInfo.SecurityProtocolSetter = SetSecurityProtocol;
            httpReqInfo.PreventAutoRedirect = PreventAutoRedirect;

            httpReqInfo.IsMultiPart = IsMultiPartUpload;
            httpReqInfo.EnableRequestCompression = EnableRequestCompression;
            httpReqInfo.AddMultiPartPostamble = AddMultiPartPostamble;
            httpReqInfo.MultiPartBoundary = MultiPartBoundary;
            httpReqInfo.AllowAuthRedirectToAnyDomain = AllowAuthRedirectToAnyDomain;

            httpReqInfo.DisableAutoConvertMultiPartStream = DisableAutoConvertMultiPartStream;
            httpReqInfo.TreatResponseAsMultiPart = TreatResponseAsMultiPart;

            // The request info gets the same options object that the error-handling properties
            // write to.
            httpReqInfo.ErrorHandlingOptions = _ErrorHandlingOptions;

            // The task itself serves as the logger, so messages from the request code go through
            // this task's events.
            httpReqInfo.Logger = this;

            httpReqInfo.ResponseCharset = ResponseCharset;

            // True only when all three settings hold. For example, SaveAsBinary with Variable mode
            // gives false, and the response is handled as text.
            httpReqInfo.SaveContentAsBinary = this.SaveAsBinary && this.SaveResponse && this.ResponseAccessMode == HttpResponseAccessMode.File;
            // Lets the request code read package variables through this task.
            httpReqInfo.ReadVariableFunc = ReadVariable; //Assign function pointer for Environment variable support

            httpReqInfo.EnableSplitStreamForUpload = this.EnableSplitStreamForUpload;
            httpReqInfo.BytesPerSplit = this.BytesPerSplit;
            httpReqInfo.ContentRangeHeader = this.ContentRangeHeader;
            httpReqInfo.ContentRangeValueTemplate = this.ContentRangeValueTemplate;
            httpReqInfo.PartsResponseTemplate = this.PartsResponseTemplate;

            // Applies the configured protocol to the request info at build time, in addition to
            // the deferred SecurityProtocolSetter callback.
            TelriTor.PowerPack.Common.SsisHelper.SetSsl(httpReqInfo, this.SecurityProtocol);

            // In binary mode the resolved target path is handed to the request code, which is why
            // Execute then writes bytes only when ResponseDataFile is empty.
            if (httpReqInfo.SaveContentAsBinary)
                httpReqInfo.ResponseDataFile = ReplacePlaceHolders(this.ResponseDataFilePath, false);

            if (ConvertXmlToJson == true)
            {
                httpReqInfo.SetConvertFunction(TelriTor.Json.JsonHelper.ConvertXmlToJson);
            }

            // The three tests check different values of one enum, so at most one filter is
            // assigned.
            if (ResponseContentType == HttpResponseContentType.JsonPath)
                httpReqInfo.FilterFunc = this.GetFilteredJsonResponse;
            if (ResponseContentType == HttpResponseContentType.XPath)
                httpReqInfo.FilterFunc = this.GetFilteredXmlResponse;
            if (ResponseContentType == HttpResponseContentType.RegEx)
                httpReqInfo.FilterFunc = this.GetFilteredRegExResponse;

            return httpReqInfo;
        }

        /// <summary>
        /// Passes the raw mapping text, the task as logger, and WriteVariable so WebUtil can store
        /// mapped cookie values. Execute calls it after header mapping, only when a response object
        /// exists.
        /// </summary>
        private void ReadCookieMappings(HttpRequestInfo req)
        {
            TelriTor.Common.WebUtil.ProcessResponseCookies(req, this.ResponseCookieMappings, this, WriteVariable);
        }

        /// <summary>
        /// Processes only the response header mappings, writing the mapped values to variables
        /// through WriteVariable.
        /// </summary>
        private void HandleSuccessResponse(HttpRequestInfo req)
        {
            TelriTor.Common.WebUtil.ProcessResponseHeaders(req, this.ResponseHeaderMappings, this, WriteVariable);
        }

        /// <summary>
        /// Returns null unless the mode is UrlFromConnection and a connection name is set.
        /// AcquireConnection(null) is as-cast, so a connection that is not an IHttpConnection also
        /// yields null.
        /// </summary>
        private TelriTor.Common.Connectivity.IHttpConnection ResolveConnectionForRequest()
        {
            if (RequestAccessModeInternal != HttpRequestAccessMode.UrlFromConnection || string.IsNullOrEmpty(RequestUrlConnection))
                return null;
            return GetConnectionManager(this.RequestUrlConnection).AcquireConnection(null) as TelriTor.Common.Connectivity.IHttpConnection;
        }

        //Validation
        private TelriTor.Common.Web.ResponseValidationSetting ValidationConfig
        {
            // Deserializes again on every read, so a change to ValidationRules takes effect
            // without a cached copy.
            get
            {
                if (string.IsNullOrEmpty(ValidationRules))
                    return new TelriTor.Common.Web.ResponseValidationSetting();
                else
                    return TelriTor.Common.Xml.XmlHelper.DeserializeFromString<TelriTor.Common.Web.ResponseValidationSetting>(ValidationRules);
            }
        }


        /// <summary>
        /// Every rule in the deserialized setting gets the same request info, in list order. A rule
        /// that throws stops the remaining rules and fails the task through Execute's catch blocks.
        /// </summary>
        private void ValidateResponseData(HttpRequestInfo ReqInfo)
        {
            if (ValidateResponse == false) return;

            TelriTor.Common.Web.ResponseValidationSetting valSetting = null;
            valSetting = ValidationConfig;

            if (valSetting != null)
            {
                FireInformation("Start Response Validation");
                foreach (TelriTor.Common.Web.IResponseValidationRule rule in valSetting.Rules)
                {
                    rule.Validate(ReqInfo);
                }
            }
        }



        /// <summary>
        /// The three filter methods share the (text, expression) to string shape expected by
        /// FilterFunc, and each forwards to its helper with fixed trailing arguments.
        /// </summary>
        private string GetFilteredRegExResponse(string text, string expr)
        {
            return TelriTor.Common.Text.RegxHelper.GetRegxMatchExtended(text, expr, false, "");
        }


        private string GetFilteredXmlResponse(string text, string expr)
        {
            return TelriTor.Common.Xml.XmlHelper.GetFilteredXmlValue(text, expr, false);
        }

        private string GetFilteredJsonResponse(string text, string expr)
        {
            return TelriTor.Json.JsonHelper.GetFilteredJsonValue(text, expr, false);
        }

        /// <summary>
        /// Returns the shared options object, not a copy, so callers see and change the same
        /// settings as the error-handling properties.
        /// </summary>
        public HttpErrorHandlingOptions GetErrorSettings()
        {
            return this._ErrorHandlingOptions;
        }

        /// <summary>
        /// Used as the SecurityProtocolSetter callback, and reads SecurityProtocol at the moment it
        /// is called.
        /// </summary>
        private void SetSecurityProtocol()
        {
            TelriTor.PowerPack.Common.SsisHelper.SetSecurityProtocol(this.SecurityProtocol);
        }
    }
}
