/*
 * Defines the shared base for SSIS tasks that send one HTTP request, or a polling series of
 * requests, and keep what comes back. Its properties, marked TaskProperty and grouped by Category,
 * hold request, status-check, chunked-upload, response, validation and error-handling settings,
 * and the error-handling settings live inside one HttpErrorHandlingOptions object. Validate checks
 * the URL source and the target variables. At run time a derived task calls Execute, which checks
 * the licence. ExecuteRequest then resolves the URL, builds an HttpRequestInfo through
 * PopulateRequestInfo and hands it to WebUtil. Finally it writes the response, status code, error
 * flag, headers and cookies to variables or a file.
 */
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Security;
using TelriTor.Common.Ssis;
using TelriTor.Common.Text;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.PowerPack.Common;
using TelriTor.Rest;

namespace TelriTor.PowerPack.Task.RestApiTask
{
  /// <summary>
  /// Abstract, so only derived tasks are created; they pass the display and class names to the
  /// constructor and the licence types to Execute.
  /// </summary>
  public abstract class RestApiTaskBase : DtsBaseTask
  {
    bool _firstTimeInit = true;

    protected RestApiTaskBase(string displayname, string classname)
      : base(displayname,classname)
    {
      // SetDefaults is a sealed override, so the defaults it assigns cannot be replaced by a
      // derived class and are already in place when a derived constructor body runs.
      SetDefaults();
    }

    /// <summary>
    /// Selects where the URL comes from. DirectUrl uses RequestUrl, UrlFromVariable reads the
    /// variable named by RequestUrlVariableInternal, and UrlFromConnection asks the connection
    /// manager. Validate and ExecuteRequest both branch on this value, and ExecuteRequest throws
    /// for any other value.
    /// </summary>
    protected HttpRequestAccessMode RequestAccessModeInternal { get; set; }
    protected String RequestUrlVariableInternal { get; set; }

    /// <summary>
    /// These four methods only read and write the two protected properties; unlike the public
    /// properties below they carry no TaskProperty or Category attributes.
    /// </summary>
    public HttpRequestAccessMode GetRequestAccessMode()
    {
      return RequestAccessModeInternal;
    }
    public void SetRequestAccessMode(HttpRequestAccessMode value)
    {
      RequestAccessModeInternal = value;
    }
    public String GetRequestUrlVariable()
    {
      return RequestUrlVariableInternal;
    }
    public void SetRequestUrlVariable(String value)
    {
      RequestUrlVariableInternal = value;
    }
  
    #region Status Check
    /// <summary>
    /// Default upper bound of 20 * 60 = 1200 seconds for the whole status-check loop;
    /// ExecuteRequest treats 0 or less as no limit at all.
    /// </summary>
    int _StatusCheckMaxWaitSeconds = 20 * 60;
    /// <summary>
    /// Default pause of 5 seconds between polls; SleepForNextStatusCheck also falls back to 5 when
    /// this is set to 0 or a negative number.
    /// </summary>
    int _StatusCheckIterationWaitSeconds = 5;

    /// <summary>
    /// When true, ExecuteRequest repeats the same request and matches each response with
    /// RegxHelper.IsMatch against StatusContinueValue, StatusSuccessValue and, optionally,
    /// StatusFailedValue.
    /// </summary>
    [TaskProperty]    
    [Description("Enable status check loop. When this option is enabled web requests are tried every N seconds to check desired value in response. Once desired value is found response is returned. Error is returned if failure indicator found or timeout occurs (i.e. Max iteration reached and still no success value found in the response). ")]
    [Category("Status Check Settings")]
    public bool EnableStatusCheck { get; set; }

    [Category("Status Check Settings")]
    [Description("Maximum wait time in seconds until we need to keep checking for success value or failure value indicator.")]
    [TaskProperty]
    public int StatusCheckMaxWaitSeconds
    {
      get { return _StatusCheckMaxWaitSeconds; }
      set { _StatusCheckMaxWaitSeconds = value; }
    }

    [Category("Status Check Settings")]
    [TaskProperty]
    [Description("Extract type for success value / failed value field. For JSON Examples: $.status.value,  For Xml Examples: ./AuthInfo/Token/text()  --or-- ./Auth/@Token --or-- //*[local-name() = 'ResponseData']")]
    public HttpResponseContentType StatusFieldFilterType { get; set; }

    [Category("Status Check Settings")]
    [TaskProperty]
    public string StatusFieldFilterExpr { get; set; }

    [Description("Wait time between each iteration for status check")]
    [TaskProperty]
    [Category("Status Check Settings")]
    public int StatusCheckIterationWaitSeconds
    {
      get { return _StatusCheckIterationWaitSeconds; }
      set { _StatusCheckIterationWaitSeconds = value; }
    }

    /// <summary>
    /// Defaults to false. In that case StatusFailedValue is ignored, and a failing remote job is
    /// only noticed when StatusCheckMaxWaitSeconds runs out.
    /// </summary>
    [TaskProperty]
    [Category("Status Check Settings")]
    [Description("Enable check to look for failure indicator. By default only SuccessValue is searched in response unless you set this option to true. Set StatusFailedValue to indicate failure regex / string pattern.")]
    public bool StatusCheckForFailedValue { get; set; }


    /// <summary>
    /// Tested on every pass in which StatusContinueValue did not match; a match ends the loop and
    /// that pass's response becomes the task's response.
    /// </summary>
    [TaskProperty]
    [Description("Regex pattern or string value you like to search for Success indicator (e.g. Done|Success|Ok ). If you dont want to use Regex match then change StatusFieldFilterType.")]
    [Category("Status Check Settings")]
    public String StatusSuccessValue { get; set; }


    /// <summary>
    /// Tested first and only when non-empty. The max-wait check still runs at the top of the next
    /// pass, so an endless continue state ends with the timeout exception.
    /// </summary>
    [Description(
        "Regex pattern or string value you like to search to continue status check (e.g. Done|Success|Ok ) If this value is found then status check is continue without checking for success or failure value. If you dont want to use Regex match then change StatusFieldFilterType.")
    ]
    [Category("Status Check Settings")]
    [TaskProperty]
    public String StatusContinueValue { get; set; }


    [TaskProperty]
    [Description("Regex pattern or string value you like to search for Failure indicator (e.g. Cancelled|Aborted|Failed ). Set StatusCheckForFailedValue=true to use this value. If you dont want to use Regex match then change StatusFieldFilterType.")]
    [Category("Status Check Settings")]
    public String StatusFailedValue { get; set; }

    #endregion

    #region Request
    /// <summary>
    /// Backing fields for the request settings. PopulateRequestInfo copies each of them into a new
    /// HttpRequestInfo on every execution, except _SecurityProtocol.
    /// </summary>
    bool _IsMultiPartUpload                    = false;
    bool _AddMultiPartPostamble                = false;
    string _MultiPartBoundary                  = null;
    bool _DisableAutoConvertMultiPartStream    = false;
    bool _TreatResponseAsMultiPart             = false;
    bool _PreventAutoRedirect                  = false;    
    bool _AllowAuthRedirectToAnyDomain         = false;
    /// <summary>
    /// No initializer, so the timeout starts at 0 for a new task.
    /// </summary>
    int _RequestTimeoutMs;
    /// <summary>
    /// Not copied into HttpRequestInfo as a value. PopulateRequestInfo passes it to
    /// SsisHelper.SetSsl, and ApplySecurityProtocol passes it to SsisHelper.SetSecurityProtocol.
    /// </summary>
    HttpsSecurityProtocolType _SecurityProtocol;
    /// <summary>
    /// No initializer, but SetDefaults turns it on, so new tasks start with compression support
    /// enabled.
    /// </summary>
    bool _EnableCompressionSupport;
    bool _EnableRequestCompression             = false;

    /// <summary>
    /// Copied to HttpRequestInfo.IsMultiPart by PopulateRequestInfo; this class forwards the flag
    /// and the raw RequestData text and parses neither.
    /// </summary>
    [Description("Set this option if you want to upload file(s) using either raw file data (i.e., POST raw file data) or send data using the multi-part encoding method (i.e. Content-Type: multipart/form-data). \n" +
        "\n" +
        "A multi-part request allows you to mix key/value pairs and upload files in the same request. On the other hand, raw upload allows only a single file to be uploaded (without any key/value data).\n" +
        "\n" +
        "==== Raw Upload (Content-Type: application/octet-stream) =====\n" +
        "To upload a single file in raw mode, check this option and specify the full file path starting with the @ sign in the Body (e.g. @c:\\data\\myfile.zip)\n" +
        "\n" +
        "==== Form-Data / Multipart Upload (Content-Type: multipart/form-data) =====\n" +
        "To treat your request data as multi-part fields, you must specify key/value pairs separated by new lines in the RequestData field (i.e., Body). Each key/value pair should be entered on a new line, and key/value are separated using an equal sign (=). Leading and trailing spaces are ignored, and blank lines are also ignored.\n" +
        "If a field value contains any special character(s), use escape sequences (e.g., for NewLine: \\r\\n, for Tab: \\t, for at (@): @). When the value of any field starts with the at sign (@), it is automatically treated as a file you want to upload. By default, the file content type is determined based on the file extension; however, you can supply a content type manually for any field using this format: [YourFileFieldName.Content-Type=some-content-type].\n" +
        "By default, file upload fields always include Content-Type in the request (non-file fields do not have Content-Type by default unless you supply it manually). If, for some reason, you don't want to use the Content-Type header in your request, then supply a blank Content-Type to exclude this header altogether (e.g., SomeFieldName.Content-Type=).\n" +
        "In the example below, we have supplied Content-Type for file2 and SomeField1. All other fields are using the default content type.\n" +
        "See the example below of uploading multiple files along with additional fields. If some API requires you to pass Content-Type: multipart/form-data rather than multipart/form-data, then manually set Request Header => Content-Type: multipart/mixed (it must start with multipart/ or it will be ignored).\n" +
        "\n" +
        "file1=@c:\\data\\Myfile1.txt\n" +
        "file2=@c:\\data\\Myfile2.json\n" +
        "file2.Content-Type=application/json\n" +
        "SomeField1=aaaaaaa\n" +
        "SomeField1.Content-Type=text/plain\n" +
        "SomeField2=12345\n" +
        "SomeFieldWithNewLineAndTab=This is line1\\r\\nThis is line2\\r\\nThis is \\ttab \\ttab \\ttab\n" +
        "SomeFieldStartingWithAtSign=\\@MyTwitterHandle\n"
    )]
    [TaskProperty]
    [Category("Request Settings")]
    public bool IsMultiPartUpload
    {
      get { return _IsMultiPartUpload; }
      set { _IsMultiPartUpload = value; }
    }

    [Category("Request Settings")]
    [Description("Some API server requires Multi-Part Requests to be ended by new line characters (i.e. \\r\\n). Enable this option if you face error such as - Unexpected end of MIME multipart stream. MIME multipart message is not complete - ")]
    [TaskProperty]
    public bool AddMultiPartPostamble
    {
      get { return _AddMultiPartPostamble; }
      set { _AddMultiPartPostamble = value; }
    }

    [TaskProperty]
    [Description("If your API requires custom boundary parameter then set this parameter. If you keep this blank then unique boundary is auto generated for each request (e.g. ---------------------------WebKitFormBoundarye0105838dcb14a098a9a3f355f7dc233). This option is ignored if you didn't set IsMultiPartUpload option to True")]
    [Category("Request Settings")]
    public string MultiPartBoundary
    {
      get { return _MultiPartBoundary; }
      set { _MultiPartBoundary = value; }
    }



    /// <summary>
    /// No Description attribute; the value is only forwarded to the HttpRequestInfo member of the
    /// same name.
    /// </summary>
    [Category("Request Settings")]
    [TaskProperty]
    public bool DisableAutoConvertMultiPartStream
    {
      get { return _DisableAutoConvertMultiPartStream; }
      set { _DisableAutoConvertMultiPartStream = value; }
    }

    /// <summary>
    /// No Description attribute; forwarded unchanged to HttpRequestInfo.TreatResponseAsMultiPart.
    /// </summary>
    [Category("Request Settings")]
    [TaskProperty]
    public bool TreatResponseAsMultiPart
    {
      get { return _TreatResponseAsMultiPart; }
      set { _TreatResponseAsMultiPart = value; }
    }


    [TaskProperty]
    [Description("By default HTTP Status 301, 302, 307 and 308 redirects automatically to new URL (Follows Location Header in Response). For some reason you want to disable it then set this option.")]
    [Category("Request Settings")]
    public bool PreventAutoRedirect
    {
      get { return _PreventAutoRedirect; }
      set { _PreventAutoRedirect = value; }
    }

    [Category("Request Settings")]
    [TaskProperty]
    [Description("By default when redirect happens (i.e. HTTP Code 301, 302, 307 and 308) to a different Host (domain or IP) then it removes the authorization header before redirecting to a new Host. If you trust the new host and you like to pass credentials after redirect then set this option. Without setting this option your HTTP request might fail.")]
    public bool AllowAuthRedirectToAnyDomain
    {
      get { return _AllowAuthRedirectToAnyDomain; }
      set { _AllowAuthRedirectToAnyDomain = value; }
    }

    [Category("Request Settings")]
    [TaskProperty]
    [Description("HTTP request timeout in milliseconds. Enter 0 to use system default timeout.")]
    public int RequestTimeoutMs
    {
      get { return _RequestTimeoutMs; }
      set { _RequestTimeoutMs = value; }
    }

    [Category("Request Settings")]
    [Description(
      "Specifies which security protocol is supported for HTTPS communication. Using this option you can enable legacy protocol or enforce to use latest version of security protocol (Note: TLS 1.2 is only supported in SSIS 2014 or Higher)."
      )]
    [TaskProperty]
    public HttpsSecurityProtocolType SecurityProtocol
    {
      get { return _SecurityProtocol; }
      set { _SecurityProtocol = value; }
    }

    [Description(
      "Enable support for gzip or deflate compression (for deflate you must turn on [Tls 1.0 Or Higher] Option on Advanced Settings - Security Protocol for HTTPS). When you check this option compressed response automatically de-compressed saving bandwidth. This option is only valid if web server supports compressed response stream. Check your API documentation for more information.")]
    [Category("Request Settings")]
    [TaskProperty]
    public bool EnableCompressionSupport
    {
      get { return _EnableCompressionSupport; }
      set { _EnableCompressionSupport = value; }
    }

    [TaskProperty]
    [Category("Request Settings")]
    [Description("Enable this option if you like to compress request body (i.e. Content-Encoding: gzip). Enabling this option can speedup data transfer especially when you are sending large amount data (i.e. Upload file)")]
    public bool EnableRequestCompression
    {
      get { return _EnableRequestCompression; }
      set { _EnableRequestCompression = value; }
    }

    #endregion

    #region Large File / Chunked upload Request

    /// <summary>
    /// Chunked-upload fields are forwarded to HttpRequestInfo as they are. This class applies none
    /// of the defaults that the descriptions promise for 0 or blank values.
    /// </summary>
    bool _EnableSplitStreamForUpload   = false;
    int _BytesPerSplit                 = 0;
    String _ContentRangeHeader;
    String _ContentRangeValueTemplate  = null;
    String _PartsResponseTemplate      = null;

    [Category("Large File / Chunked Upload Settings")]
    [Description("Enable Chunked Upload option for very large file (Only if API supports this)")]
    [TaskProperty]
    public bool EnableSplitStreamForUpload
    {
      get { return _EnableSplitStreamForUpload; }
      set { _EnableSplitStreamForUpload = value; }
    }

    [Category("Large File / Chunked Upload Settings")]
    [Description("Default Chunk Size in Bytes when EnableSplitStreamForUpload is turned on for large file upload. 0=Default value (32MB i.e. 32 * 1024 * 1024 Bytes)")]
    [TaskProperty]
    public int BytesPerSplit
    {
      get { return _BytesPerSplit; }
      set { _BytesPerSplit = value; }
    }

    [Category("Large File / Chunked Upload Settings")]
    [TaskProperty]
    [Description("Content Range Header Name to send Bytes information (i.e. Range Counter). Default=Content-Range")]
    public String ContentRangeHeader
    {
      get { return _ContentRangeHeader; }
      set { _ContentRangeHeader = value; }
    }

    [Description("Header value template to send Bytes information. You can use 3 placeholders anywhere in the template {next-range-start}, {next-range-end} and {total-bytes}. When you keep this value blank it uses default value. Default Value=bytes {next-range-start}-{next-range-end}/{total-bytes}")]
    [Category("Large File / Chunked Upload Settings")]
    [TaskProperty]
    public String ContentRangeValueTemplate
    {
      get { return _ContentRangeValueTemplate; }
      set { _ContentRangeValueTemplate = value; }
    }

    [Description("Template for combined responses of all parts. If this template is not defined then only last response is returned. You can use placeholder {all-responses} anywhere in the template. This is useful to gather part ids or other useful response information after each part is uploaded. All responses are joined using comma and new line.")]
    [TaskProperty]
    [Category("Large File / Chunked Upload Settings")]
    public String PartsResponseTemplate
    {
      get { return _PartsResponseTemplate; }
      set { _PartsResponseTemplate = value; }
    }

    #endregion

    /// <summary>
    /// Copied into HttpRequestInfo as AllowUnsecureSuite and IgnoreSSLCertificateErrors; nothing
    /// else in this class reads them.
    /// </summary>
    bool _AllowUnsecureSuite                   = false;
    bool _IgnoreCertificateErrors              = false;


    /// <summary>
    /// RequestUrl is used directly in DirectUrl mode and, with OverrideConnectionUrl, in
    /// UrlFromConnection mode.
    /// </summary>
    string _RequestUrl;
    /// <summary>
    /// Holds the connection ID, not the display name; the RequestUrlConnection property converts
    /// between the two.
    /// </summary>
    string _RequestUrlConnection               = null;
    string _RequestMethod;
    HttpRequestContentType _RequestContentType;
    bool _OverrideConnectionUrl                = false;
    string _RequestHeaders;
    string _RequestData                        = null;

    /// <summary>
    /// Response-handling fields. SaveAsBinary has an effect only together with SaveResponse and
    /// File mode, because PopulateRequestInfo combines all three into SaveContentAsBinary.
    /// </summary>
    bool _SaveResponse                         = false;
    bool _SaveResponseStatusCode               = false;
    /// <summary>
    /// Variable is the default mode, so turning on SaveResponse alone makes the task write the text
    /// to ResponseDataVariable.
    /// </summary>
    HttpResponseAccessMode _ResponseAccessMode = HttpResponseAccessMode.Variable;
    bool _SaveAsBinary                         = false;
    String _ResponseDataFilePath               = null;
    String _ResponseHeaderMappings             = null;
    String _ResponseCookieMappings             = null;
    String _CookieContainerVariable            = null;
    bool _ConvertXmlToJson                     = false;
    String _ResponseDataVariable               = null;
    String _ResponseStatusCodeVariable         = null;
    /// <summary>
    /// With None, PopulateRequestInfo assigns no FilterFunc; Json, Xml and Regex each select one of
    /// the three filter methods at the end of this class.
    /// </summary>
    HttpResponseContentType _ResponseContentType= HttpResponseContentType.None;
    String _ResponseContentFilter              = null;
    bool _ContinueOnResponseFilterError;
    String _ResponseCharset                    = null;

    /// <summary>
    /// ValidateResponse gates ProcessErrorFlags; ValidationRules holds the XML text that the
    /// ValidationSetting property deserializes.
    /// </summary>
    bool _ValidateResponse                     = false;
    String _ValidationRules                    = null;
    /// <summary>
    /// The error-handling properties have no backing fields of their own. They read and write
    /// members of this object, which PopulateRequestInfo hands to HttpRequestInfo and
    /// GetErrorSettings returns.
    /// </summary>
    HttpErrorHandlingOptions _ErrorHandling    = new HttpErrorHandlingOptions();


    #region Request

    [TaskProperty]
    [Description("AllowUnsecureSuite")]
    [Category("Request Settings")]
    public bool AllowUnsecureSuite
    {
      get { return _AllowUnsecureSuite; }
      set { _AllowUnsecureSuite = value; }
    }


    [TaskProperty]
    [Description("IgnoreCertificateErrors")]
    [Category("Request Settings")]
    public bool IgnoreCertificateErrors
    {
      get { return _IgnoreCertificateErrors; }
      set { _IgnoreCertificateErrors = value; }
    }

    [Description("Request URL where you want to submit HTTP Request")]
    [TaskProperty]
    [Category("Request Settings")]
    public string RequestUrl
    {
      get { return _RequestUrl; }
      set { _RequestUrl = value; }
    }




    /// <summary>
    /// The getter maps the stored ID to a name with GetConnectionName, and the setter stores the ID
    /// from GetConnectionID. Callers therefore work with names, while CmRequestUrlConn indexes
    /// Connections by ID.
    /// </summary>
    [Description("HTTP Connection Manager for WebRequest to specified URL")]
    [TaskProperty]
    [Category("Request Settings")]
    public string RequestUrlConnection
    {
      get { return GetConnectionName(Connections, _RequestUrlConnection); }
      set { _RequestUrlConnection = GetConnectionID(Connections, value); }
    }

    /// <summary>
    /// Returns null when no connection with the stored ID exists. Otherwise it casts the manager's
    /// InnerObject to HttpConnectionManagerBase, and that cast throws InvalidCastException for any
    /// other type.
    /// </summary>
    HttpConnectionManagerBase CmRequestUrlConn
    {
      get
      {
        if (!Connections.Contains(_RequestUrlConnection)) return null;
        return (HttpConnectionManagerBase)Connections[_RequestUrlConnection].InnerObject;
      }
    }



    [TaskProperty]
    [Category("Request Settings")]
    [Description("Request method (e.g. GET, PUT, POST...)")]
    public string RequestMethod
    {
      get { return _RequestMethod; }
      set { _RequestMethod = value; }
    }

    [TaskProperty]
    [Category("Request Settings")]
    [Description("Specifies content type for data you wish to POST. If you select Default option then system default content type will be used (i.e. application/x-www-form-urlencoded). If you specify Content-Type header along with this option then header value takes precedence.")]
    public HttpRequestContentType RequestContentType
    {
      get { return _RequestContentType; }
      set { _RequestContentType = value; }
    }

    /// <summary>
    /// ExecuteRequest honours this flag only inside the branch where the connection manager
    /// implements ISupportUrl; the flag is also copied into HttpRequestInfo.
    /// </summary>
    [TaskProperty]
    [Category("Request Settings")]
    [Description("When this option is checked you can use Direct URL instead of using URL coming from selected HTTP connection manager (This option is only valid when RequestAccessMode = UrlFromConnection)")]
    public bool OverrideConnectionUrl
    {
      get { return _OverrideConnectionUrl; }
      set { _OverrideConnectionUrl = value; }
    }

    /// <summary>
    /// Validate checks its placeholders, and PopulateRequestInfo parses it with
    /// ParseHeadersAsNameValue on each run. SetDefaults starts it as a JSON Content-Type header.
    /// </summary>
    [TaskProperty]
    [Description("Headers you want to send along with your request")]
    [Category("Request Settings")]
    public string RequestHeaders
    {
      get { return _RequestHeaders; }
      set { _RequestHeaders = value; }
    }

    /// <summary>
    /// Validate checks its placeholders in every access mode; it is passed unparsed as
    /// HttpRequestInfo.RequestData.
    /// </summary>
    [Category("Request Settings")]
    [TaskProperty]
    [Description("Data you want to send along with request. This is not supported if Request Method is GET")]
    public string RequestData
    {
      get { return _RequestData; }
      set { _RequestData = value; }
    }



    #endregion

    #region Response

    /// <summary>
    /// Gates the ResponseDataVariable check in Validate and the write to a variable or file after
    /// the request; it is also one of the three conditions for saving binary data.
    /// </summary>
    [TaskProperty]
    [Category("Response Settings")]
    [Description("Check this option if you want to save response to variable or file")]
    public bool SaveResponse
    {
      get { return _SaveResponse; }
      set { _SaveResponse = value; }
    }

    /// <summary>
    /// When on, ExecuteRequest writes requestInfo.ResponseStatusCode to ResponseStatusCodeVariable.
    /// Validate skips the variable check when the name is empty or the literal "Nothing".
    /// </summary>
    [Category("Response Settings")]
    [Description("Check this option if you want to save response status code (numeric) to variable")]
    [TaskProperty]
    public bool SaveResponseStatusCode
    {
      get { return _SaveResponseStatusCode; }
      set { _SaveResponseStatusCode = value; }
    }

    [Category("Response Settings")]
    [TaskProperty]
    [Description("Determines how to save response content")]
    public HttpResponseAccessMode ResponseAccessMode
    {
      get { return _ResponseAccessMode; }
      set { _ResponseAccessMode = value; }
    }


    [TaskProperty]
    [Category("Response Settings")]
    [Description("Treat response data as binary data rather than text data. Check this option when you downloading data which is not in text format or doesn't have encoding (e.g. zip, mp3, jpeg). This option is not available when you save response to Variable. When this option is checked ResponseCharset option is ignored.")]
    public bool SaveAsBinary
    {
      get { return _SaveAsBinary; }
      set { _SaveAsBinary = value; }
    }
    
    /// <summary>
    /// Resolved with ReplacePlaceHolders in two places: in PopulateRequestInfo for binary saves,
    /// and in ExecuteRequest when the response is written to a file.
    /// </summary>
    [TaskProperty]
    [Description("File path where response content should be saved")]
    [Category("Response Settings")]
    public String ResponseDataFilePath
    {
      get { return _ResponseDataFilePath; }
      set { _ResponseDataFilePath = value; }
    }

    /// <summary>
    /// Parsed with ParseNaveValueList into HttpRequestInfo, and also passed as raw text to
    /// WebUtil.ProcessResponseHeaders once the response has arrived.
    /// </summary>
    [Category("Response Settings")]
    [Description("Http response header mappings")]
    [TaskProperty]
    public String ResponseHeaderMappings
    {
      get { return _ResponseHeaderMappings; }
      set { _ResponseHeaderMappings = value; }
    }

    /// <summary>
    /// Parsed into HttpRequestInfo like the header mappings, and passed as raw text to
    /// WebUtil.ProcessResponseCookies after the request.
    /// </summary>
    [Description("Cookie mapping. Use this setting to map cookie value to variable")]
    [TaskProperty]
    [Category("Response Settings")]
    public String ResponseCookieMappings
    {
      get { return _ResponseCookieMappings; }
      set { _ResponseCookieMappings = value; }
    }

    /// <summary>
    /// Forwarded as HttpRequestInfo.CookieContainer; what is passed is the variable name string,
    /// not a container object.
    /// </summary>
    [Category("Cookie Settings")]
    [Description("Cookie Container can be used to maintain state between multiple web requests. Example: You can login to site like wordpress and then extract any private page content by simply passing authentication cookies using this variable.")]
    [TaskProperty]
    public String CookieContainerVariable
    {
      get { return _CookieContainerVariable; }
      set { _CookieContainerVariable = value; }
    }

    /// <summary>
    /// When on, PopulateRequestInfo registers JsonHelper.ConvertXmlToJson on HttpRequestInfo with
    /// SetConvertFunction.
    /// </summary>
    [Description("Convert XML Response to JSON. This setting is helpful to consume services which support XML format but not JSON. By converting XML to JSON you can then consume data using other components/tasks such as JSON Source, JSON Parser.")]
    [Category("Response Settings")]
    [TaskProperty]
    public bool ConvertXmlToJson
    {
      get { return _ConvertXmlToJson; }
      set { _ConvertXmlToJson = value; }
    }

    [Description("Variable name where response content should be saved")]
    [TaskProperty]
    [Category("Response Settings")]
    public String ResponseDataVariable
    {
      get { return _ResponseDataVariable; }
      set { _ResponseDataVariable = value; }
    }

    [TaskProperty]
    [Category("Response Settings")]
    [Description("Variable name where you want to save response status code")]
    public String ResponseStatusCodeVariable
    {
      get { return _ResponseStatusCodeVariable; }
      set { _ResponseStatusCodeVariable = value; }
    }

    [Description("Response content type")]
    [Category("Response Settings")]
    [TaskProperty]
    public HttpResponseContentType ResponseContentType
    {
      get { return _ResponseContentType; }
      set { _ResponseContentType = value; }
    }

    /// <summary>
    /// Copied into HttpRequestInfo as the filter expression; ResponseContentType decides which
    /// function applies it. The status-check log and error messages also print it.
    /// </summary>
    [TaskProperty]
    [Category("Response Settings")]
    [Description("If you selected ResponseContentType=XML or JSON then use this property to filter Response Content using JSONPath or XPath expression.")]
    public String ResponseContentFilter
    {
      get { return _ResponseContentFilter; }
      set { _ResponseContentFilter = value; }
    }

    [TaskProperty]
    [Category("Response Settings")]
    [Description("Continue on response filter error (i.e. Filter property referenced in expression (JSON/XML/RegX) not found in response)")]
    public bool ContinueOnResponseFilterError
    {
      get { return _ContinueOnResponseFilterError; }
      set { _ContinueOnResponseFilterError = value; }
    }

    [Category("Response Settings")]
    [Description("Specifies content encoding for response. Leave this blank to auto detect based on Content-Type header. When you specify this property then charset sent in response header is ignored (e.g. Content-Type: text/plain; charset=utf-8).")]
    [TaskProperty]
    public String ResponseCharset
    {
      get { return _ResponseCharset; }
      set { _ResponseCharset = value; }
    }
    
    #endregion

    #region Validation

    [Category("Validation Settings")]
    [TaskProperty]
    [Description("If you want to validate for certain condition after response received check this option")]
    public bool ValidateResponse
    {
      get { return _ValidateResponse; }
      set { _ValidateResponse = value; }
    }

    /// <summary>
    /// When blank, ValidationSetting returns a default-constructed ResponseValidationSetting
    /// instead of deserializing.
    /// </summary>
    [Category("Validation Settings")]
    [TaskProperty]
    [Description("Validation rules for response")]
    public String ValidationRules
    {
      get { return _ValidationRules; }
      set { _ValidationRules = value; }
    }
    #endregion

    #region Error Handling

    /// <summary>
    /// Every property in this region forwards to the same-named member of _ErrorHandling, so the
    /// values are stored only there.
    /// </summary>
    [Description("When error occurs no data is returned. Use this option to get content eventhough error occurs. When this option is checked you can't use [continue on error when specific string found in response] option")]
    [Category("Error Handling Settings")]
    [TaskProperty]
    public bool ConsumeResponseOnError
    {
      get { return _ErrorHandling.ConsumeResponseOnError; }
      set { _ErrorHandling.ConsumeResponseOnError = value; }
    }

    [Description("Continue when any type of exception occurs during http request")]
    [Category("Error Handling Settings")]
    [TaskProperty]
    public bool ContineOnAnyError
    {
      get { return _ErrorHandling.ContineOnAnyError; }
      set { _ErrorHandling.ContineOnAnyError = value; }
    }

    [Description("Continue on error when specified substring found in response")]
    [TaskProperty]
    [Category("Error Handling Settings")]
    public bool ContineOnErrorForMessage
    {
      get { return _ErrorHandling.ContineOnErrorForMessage; }
      set { _ErrorHandling.ContineOnErrorForMessage = value; }
    }

    [Description("Continue on error when specified status code returned from web server")]
    [TaskProperty]
    [Category("Error Handling Settings")]
    public bool ContineOnErrorForStatusCode
    {
      get { return _ErrorHandling.ContineOnErrorForStatusCode; }
      set { _ErrorHandling.ContineOnErrorForStatusCode = value; }
    }

    [Description("Status code to match when error occurs and ContineOnErrorForStatusCode option is true. If Response status code matches to this code then task continues to run")]
    [TaskProperty]
    [Category("Error Handling Settings")]
    public int ErrorStatusCodeToMatch
    {
      get { return _ErrorHandling.ErrorStatusCodeToMatch; }
      set { _ErrorHandling.ErrorStatusCodeToMatch = value; }
    }

    [Description("Status code(s) to match - separated by vertical bar (e.g. 404|405). When error occurs and ContineOnErrorForStatusCode option is true then if StatusCode matches to this code(s) then task continues to run")]
    [TaskProperty]
    [Category("Error Handling Settings")]
    public string ErrorStatusCodeToMatchRegex
    {
      get { return _ErrorHandling.ErrorStatusCodeToMatchRegex; }
      set { _ErrorHandling.ErrorStatusCodeToMatchRegex = value; }
    }

    /// <summary>
    /// DefaultValue(true) is only designer metadata and does not set the value; SetDefaults assigns
    /// true so the stored value agrees with it.
    /// </summary>
    [DefaultValue(true)]
    [Description("Check for Equal or Not-Equal StatusCode when you set [ContineOnErrorForStatusCode] option")]
    [Category("Error Handling Settings")]
    [TaskProperty]
    public bool MatchForEqual
    {
      get { return _ErrorHandling.MatchForEqual; }
      set { _ErrorHandling.MatchForEqual = value; }
    }


    [Description("Error substring to match when error occurs and ContineOnErrorForMessage option is true. If Response status code matches to this code then task continues to run")]
    [TaskProperty]
    [Category("Error Handling Settings")]
    public string ErrorSubstringToMatch
    {
      get { return _ErrorHandling.ErrorSubstringToMatch; }
      set { _ErrorHandling.ErrorSubstringToMatch = value; }
    }

    [TaskProperty]
    [Description("Continue if response code 404 (Usually returned when specified Url is not found)")]
    [Category("Error Handling Settings")]
    public bool ContineOn404Error
    {
      get { return _ErrorHandling.ContineOn404Error; }
      set { _ErrorHandling.ContineOn404Error = value; }
    }
    /// <summary>
    /// ExecuteRequest writes requestInfo.ErrorIgnored to ErrorFlagVariableName whenever this is on,
    /// after the validation rules have run.
    /// </summary>
    [TaskProperty]
    [Category("Error Handling Settings")]
    [Description("Save Boolean flag into SSIS variable if error is detected  (Only valid if error handling options checked)")]
    public bool SaveErrorFlagToVariable
    {
      get { return _ErrorHandling.SaveErrorFlag; }
      set { _ErrorHandling.SaveErrorFlag = value; }
    }

    [TaskProperty]
    [Description("Variable name where you want to store error flag (Only valid if error handling options checked)")]
    [Category("Error Handling Settings")]
    public string ErrorFlagVariableName
    {
      get { return _ErrorHandling.ErrorFlagVariableName; }
      set { _ErrorHandling.ErrorFlagVariableName = value; }
    }

    #endregion

    


    /// <summary>
    /// Calls base.SetDefaults first, so these assignments override anything the base sets for the
    /// same members. MatchForEqual goes through _ErrorHandling, which its field initializer has
    /// already created before any constructor body runs.
    /// </summary>
    protected sealed override void SetDefaults()
    {
      base.SetDefaults();

      RequestMethod              = "GET";
      RequestAccessModeInternal  = HttpRequestAccessMode.DirectUrl;
      RequestUrl                 = "http://jsonplaceholder.typicode.com/posts";
      EnableCompressionSupport   = true;
      RequestHeaders             = "Content-Type: application/json; charset=utf-8";
      MatchForEqual              = true; //Default matching is equal
    }

 

    /// <summary>
    /// After the base registration, adds a custom log entry named RestApiHttpRequest with
    /// Consistent frequency to logEntryInfos, so package logging can select it.
    /// </summary>
    public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
    {
      base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
      logEntryInfos.Add("RestApiHttpRequest", "Logs Web Service Request Submitted to Web Server", DTSLogEntryFrequency.Consistent);
    }



    public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser,
                                           IDTSComponentEvents events, IDTSLogging log)
    {
      var result = base.Validate(connections, varDispenser, events, log);

      _firstTimeInit = true;

      // A failed check clears bResult but does not return, so every later check still runs after
      // the first failure.
      bool bResult = true;

      try
      {
        // In DirectUrl mode the URL must pass two checks: its placeholders must be valid, and it
        // must still be non-empty once they are replaced.
        if (RequestAccessModeInternal == HttpRequestAccessMode.DirectUrl)
        {
          if (!ValidatePlaceHolders(RequestUrl, "Request URL Property"))
            bResult = false;
          if (!ValidateForIsNullOrEmpty(ReplacePlaceHolders(RequestUrl, false), "Request URL Property", ""))
            bResult = false;
        }


        if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromVariable)
        {
          if (!ValidateVariable(RequestUrlVariableInternal, "Request URL Variable Property"))
            bResult = false;
        }

        // Only the connection is checked here, by name with the "HTTP" argument; the URL it
        // supplies is read at run time in ExecuteRequest.
        if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromConnection)
        {
          if (!ValidateConnection(RequestUrlConnection, "Request Connection Property (To read URL)", "HTTP"))
            bResult = false;
        }

        if (!ValidatePlaceHolders(RequestData, "Request Data Property"))
          bResult = false;

        if (!ValidatePlaceHolders(RequestHeaders, "Request Headers Property"))
          bResult = false;

        if (SaveResponseStatusCode)
        {
          // An empty name or the literal "Nothing" skips ValidateVariable, so
          // SaveResponseStatusCode can be on without failing validation for want of a variable.
          if (!String.IsNullOrEmpty(ResponseStatusCodeVariable) && ResponseStatusCodeVariable != "Nothing")
          {
               if (!ValidateVariable(ResponseStatusCodeVariable, "Response Status Code Variable"))
                 bResult = false;
          }
        }
   
        if (SaveResponse)
        {
          // Only Variable mode is checked here; in that mode ResponseDataVariable must pass
          // ValidateVariable.
          if (ResponseAccessMode == HttpResponseAccessMode.Variable && !ValidateVariable(ResponseDataVariable, "Response Data Variable Property"))
            bResult = false;
        }

        result = bResult ? DTSExecResult.Success : DTSExecResult.Failure;

      }
      catch (Exception ex)
      {
        // An exception from any check is reported as one error and turns the result into Failure
        // instead of leaving Validate.
        FireError("Exception occurs during validation - " + ex.Message);
        result = DTSExecResult.Failure;
      }

      return result;

    }


    /// <summary>
    /// Protected and not an override, so only derived tasks call it. base.Execute runs first, then
    /// CheckLicenseDts, and ExecuteRequest is reached only if the licence check returns without
    /// throwing.
    /// </summary>
    protected DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction, List<LicenseType> licTypes) {
      base.Execute(connections, varDispenser, events, log, transaction);
      CheckLicenseDts(false, licTypes, LicenseType.Standard);
      return ExecuteRequest(connections, varDispenser, events, log);
    }

    /// <summary>
    /// What Execute runs once the licence check has passed: the request and what is kept of its
    /// response.
    /// </summary>
    DTSExecResult ExecuteRequest(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
    {
      _firstTimeInit = true;

      try
      {
        // Starts from RequestUrl. The UrlFromConnection branch may replace it, and UrlFromVariable
        // mode clears it further down.
        string sUrl = RequestUrl;
        PreExecute(connections,varDispenser,events,log);

        // sourceType tells WebUtil whether sUrl is the URL itself (DirectPath) or whether the URL
        // must be read from a variable (PathFromVariable). Connection mode also uses DirectPath
        // because the URL is resolved right here.
        FileValueAccessMode sourceType;
        if (RequestAccessModeInternal == HttpRequestAccessMode.DirectUrl)
        {
          sourceType = FileValueAccessMode.DirectPath;
        }
        else if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromVariable)
        {
          sourceType = FileValueAccessMode.PathFromVariable;
        }
        else if (RequestAccessModeInternal == HttpRequestAccessMode.UrlFromConnection)
        {
          sourceType = FileValueAccessMode.DirectPath;
          // If no connection is set, or its manager does not implement ISupportUrl, cm is null and
          // sUrl stays RequestUrl. With OverrideConnectionUrl on, the connection's Url is read and
          // then replaced by RequestUrl, but the connection is still used as HttpConnection.
          var cm     = CmRequestUrlConn as ISupportUrl;

          if (cm != null)
          {
            sUrl = cm.Url;
            if (OverrideConnectionUrl) sUrl = RequestUrl;
          }

        }
        else
          throw new Exception("Unsupported HTTP access mode specified - " + RequestAccessModeInternal.ToString());

        // Built once per execution and reused for every poll of the status-check loop, so all
        // passes send the same settings through the same object.
        HttpRequestInfo requestInfo = PopulateRequestInfo();


        // HttpConnection is non-null only in UrlFromConnection mode with a connection named,
        // because GetHttpConnection returns null otherwise; the proxy message is informational
        // only.
        if (requestInfo.HttpConnection != null) {
          if (((IProxySupport)requestInfo.HttpConnection).Proxy.EnableProxy) {
            FireInformation("Using Proxy: " + ((IProxySupport)requestInfo.HttpConnection).Proxy.ProxyUrl);
          }
        }

        if (sourceType == FileValueAccessMode.PathFromVariable)
        {
          // A null URL makes WebUtil read the URL from RequestUrlVariableInternal through
          // ReadVariable, because sourceType is PathFromVariable.
          sUrl = null;//URL is read from variable
        }

        string sResponse;
        if (EnableStatusCheck)
        {
          FireInformation("Use Status Check Loop: Iteration WaitSeconds=" + StatusCheckIterationWaitSeconds.ToString() + "s, MaxWaitSeconds=" + StatusCheckMaxWaitSeconds.ToString() + "s,SuccessIndicator=" + StatusSuccessValue + " FailedIndicator=" + StatusFailedValue);

          // Elapsed time is measured from here, so the time spent in requests counts toward
          // StatusCheckMaxWaitSeconds as well as the sleeps.
          DateTime dtStart = DateTime.Now;
          while (true)
          {
            TimeSpan diff = DateTime.Now - dtStart;
            // The deadline is checked before each request. With the defaults (1200 s limit, 5 s
            // pause) and near-instant requests, polls go out at 0, 5, ... 1195 seconds. That makes
            // 240 requests before the check at 1200 throws, and the general catch reports that as
            // Failure.
            if (StatusCheckMaxWaitSeconds > 0)
            {
              if (diff.TotalSeconds >= StatusCheckMaxWaitSeconds) {
                throw new Exception("Max wait time reached while Checking for success/failure status. Total Wait Seconds " + StatusCheckMaxWaitSeconds.ToString() + ". This is Likely a Timeout Error.");
              }
            }

            // Each pass sends a fresh request with the same requestInfo; only the text from the
            // last pass survives the loop.
            sResponse = WebUtil.GetResponseText(sourceType, sUrl, RequestUrlVariableInternal, null, FireInformation, ReadVariable, requestInfo, WriteVariable);


            // A continue match skips the success and failure tests even when the same text would
            // also match the success pattern.
            if (!String.IsNullOrEmpty(StatusContinueValue)) {
              if(RegxHelper.IsMatch(sResponse, StatusContinueValue)) {
                SleepForNextStatusCheck();
                continue;
              }
            }

            // Success is tested before failure, so a response matching both patterns ends the loop
            // as a success.
            if (RegxHelper.IsMatch(sResponse, StatusSuccessValue))
            {
              FireInformation("Success indicator found [" + StatusSuccessValue +"] in filtered response: " + ResponseContentFilter);
              break;
            }

            if (StatusCheckForFailedValue)
            {
              if (RegxHelper.IsMatch(sResponse, StatusFailedValue))
              {
                // Responses longer than 2000 characters are shortened with Left(2000) before going
                // into the error message. The Failure return below still passes through the
                // finally block, so Release runs.
                if (sResponse != null && sResponse.Length > 2000) sResponse = sResponse.Left(2000);
                FireError("Failed indicator found [" + StatusFailedValue + "] in filtered response: " + ResponseContentFilter + ". Response=" + sResponse);
                return DTSExecResult.Failure;
              }
            }

            // None of the patterns matched: the loop pauses and then polls again; the debug
            // message is written after the pause.
            SleepForNextStatusCheck();
            if (LogLevel >= LogDetailLevel.Debug)
              FireInformation("Response received at " + DateTime.Now.ToStringInvariant());

          }

        }
        else
        {
          // Without status checking the request is sent exactly once.
          sResponse = WebUtil.GetResponseText(sourceType,  sUrl, RequestUrlVariableInternal, null, FireInformation, ReadVariable, requestInfo, WriteVariable);
        }
        

        // Validation rules run once, on the final response only, before the error flag and the
        // response are written.
        ProcessErrorFlags(requestInfo);

        if (SaveErrorFlagToVariable)
        {
          WriteVariable(ErrorFlagVariableName,requestInfo.ErrorIgnored) ;
        }

        if (SaveResponse)
        {
          // Variable mode stores the text even when SaveAsBinary is set, because
          // SaveContentAsBinary is false outside File mode.
          if (ResponseAccessMode == HttpResponseAccessMode.Variable)
          {
            WriteVariable(ResponseDataVariable, sResponse);
            FireInformation("Response Content assigned to variable " + ResponseDataVariable);
          }
          else if (ResponseAccessMode == HttpResponseAccessMode.File)
          {
            String sDestFile = ReplacePlaceHolders(ResponseDataFilePath, false);
            // SaveContentAsBinary was fixed when requestInfo was built: it is true only if
            // SaveAsBinary, SaveResponse and File mode were all set.
            if (requestInfo.SaveContentAsBinary)
            {
              //Save Binary only if Body is NOT STREAM
              //If we already streamed data to the file then nothing to save 
              if( String.IsNullOrEmpty(requestInfo.ResponseDataFile))
                FileHelper.WriteToFile(sDestFile, requestInfo.ResponseDataBytes, null);
            }
            else
            {
              // Text saves write the same sResponse that Variable mode would store, to the path
              // after placeholder replacement.
              FileHelper.WriteToFile(sDestFile, sResponse, null);
            }
            FireInformation("Response Content assigned to file " + sDestFile);
          }
        }

        if (SaveResponseStatusCode)
        {
          WriteVariable(ResponseStatusCodeVariable , requestInfo.ResponseStatusCode);
          FireInformation("Response Status Code " + requestInfo.ResponseStatusCode.ToString() + " (" + requestInfo.ResponseStatusCode.ToString() + ") assigned to variable " + ResponseStatusCodeVariable);
        }

        // Headers and cookies are mapped only when a response object exists. Any exception from
        // mapping or closing is swallowed, so it never turns the Success result into Failure.
        try
        {
          if (requestInfo.ResponseObject != null)
          {
            ProcessResponseHeaders(requestInfo);
            ProcessResponseCookies(requestInfo);
            WebUtil.CloseResponse(requestInfo);
          }
        }
        catch (Exception)
        {
        }

        return DTSExecResult.Success;
      }
      catch (WebException ex)
      {
        // WebException is caught first and its message rebuilt with CommonUtil.GetError. All other
        // exceptions, including the status-check timeout and the unsupported-mode exception, are
        // fired as they are.
        FireError(new Exception(CommonUtil.GetError(ex)));
        return DTSExecResult.Failure;
      }
      catch (Exception ex)
      {
        FireError(ex);
        return DTSExecResult.Failure;
      }
      finally{
        // Release runs on every exit path, including the early Failure return inside the
        // status-check loop.
        Release();
      }
      
    }

   
    
    /// <summary>
    /// Blocks the task's thread for the whole pause. For example, StatusCheckIterationWaitSeconds =
    /// 0 becomes 5 and gives Thread.Sleep(5000), while a value of 3 gives Thread.Sleep(3000).
    /// </summary>
    void SleepForNextStatusCheck()
    {
      int iDelay = StatusCheckIterationWaitSeconds;
      if (iDelay <= 0) iDelay = 5;//Default value of 5 Seconds
      System.Threading.Thread.Sleep(iDelay * 1000);
    }


    /// <summary>
    /// Copies the current property values into a new HttpRequestInfo and is called once per
    /// execution. Some members receive delegates or objects rather than plain values: ReadVariable
    /// for variable lookups, ApplySecurityProtocol as the protocol setter, and this task as Logger.
    /// </summary>
    HttpRequestInfo PopulateRequestInfo()
    {
      // SaveContentAsBinary needs all three of SaveAsBinary, SaveResponse and File mode. For
      // example, SaveAsBinary on with Variable mode gives false, and the response is handled as
      // text.
      var info = new HttpRequestInfo
      {
        RequestData              = RequestData,
        RequestHeaders           = RequestHeaders.ParseHeadersAsNameValue(),
        ResponseHeaderMappings   = ResponseHeaderMappings.ParseNaveValueList(),
        ResponseCookieMappings   = ResponseCookieMappings.ParseNaveValueList(),
        RequestMethod            = RequestMethod,
        RequestContentTypeCode   = RequestContentType,
        OverrideConnectionUrl    = OverrideConnectionUrl,
        ResponseContentType      = ResponseContentType,
        ResponseContentFilter    = ResponseContentFilter,
        ContinueOnResponseFilterError = ContinueOnResponseFilterError,
        HttpConnection           = GetHttpConnection(),
        CookieContainer          = CookieContainerVariable,
        RequestTimeoutMs         = RequestTimeoutMs,
        IgnoreSSLCertificateErrors = IgnoreCertificateErrors,
        AllowUnsecureSuite       = AllowUnsecureSuite,
        SupportCompression       = EnableCompressionSupport,
        SecurityProtocolSetter   = ApplySecurityProtocol,
        PreventAutoRedirect      = PreventAutoRedirect,
        IsMultiPart              = IsMultiPartUpload,
        EnableRequestCompression = EnableRequestCompression,
        AddMultiPartPostamble    = AddMultiPartPostamble,
        MultiPartBoundary        = MultiPartBoundary,
        AllowAuthRedirectToAnyDomain = AllowAuthRedirectToAnyDomain,
        DisableAutoConvertMultiPartStream = DisableAutoConvertMultiPartStream,
        TreatResponseAsMultiPart = TreatResponseAsMultiPart,
        ErrorHandlingOptions     = _ErrorHandling,
        Logger                   = this,
        ResponseCharset          = ResponseCharset,
        SaveContentAsBinary      = (SaveAsBinary && SaveResponse && ResponseAccessMode == HttpResponseAccessMode.File),
        ReadVariableFunc         = ReadVariable,
        EnableSplitStreamForUpload = EnableSplitStreamForUpload,
        BytesPerSplit            = BytesPerSplit,
        ContentRangeHeader       = ContentRangeHeader,
        ContentRangeValueTemplate = ContentRangeValueTemplate,
        PartsResponseTemplate     = PartsResponseTemplate
    };
      SsisHelper.SetSsl(info, SecurityProtocol);
      // The file path is resolved here only for binary saves; text saves resolve it again in
      // ExecuteRequest after the request.
      if (info.SaveContentAsBinary) info.ResponseDataFile = ReplacePlaceHolders(ResponseDataFilePath, false);
      if (ConvertXmlToJson) info.SetConvertFunction(JsonHelper.ConvertXmlToJson);

      // All three checks test one enum value, so at most one filter function is assigned; None or
      // any other value assigns none here.
      if (ResponseContentType == HttpResponseContentType.Json)
        info.FilterFunc = GetFilteredJsonValue;
      if (ResponseContentType == HttpResponseContentType.Xml)
        info.FilterFunc = GetFilteredXmlValue;
      if (ResponseContentType == HttpResponseContentType.Regex)
        info.FilterFunc = GetRegExMatchValue;

      return info;
    }


    /// <summary>
    /// Forwards the raw cookie mapping text, this task as logger and WriteVariable to WebUtil,
    /// which receives everything it needs to store mapped values in variables.
    /// </summary>
    void ProcessResponseCookies(HttpRequestInfo info)
    {
      WebUtil.ProcessResponseCookies(info, ResponseCookieMappings,this,WriteVariable);    
    }

    
    /// <summary>
    /// Same shape as ProcessResponseCookies, but for the response header mappings.
    /// </summary>
    void ProcessResponseHeaders(HttpRequestInfo info)
    {
      WebUtil.ProcessResponseHeaders(info, ResponseHeaderMappings,this,WriteVariable);    
    }


    /// <summary>
    /// Returns null unless the URL comes from a connection and one is named. Otherwise it acquires
    /// the connection with a null transaction and returns it as IHttpConnection, or null when the
    /// acquired object is another type.
    /// </summary>
    IHttpConnection GetHttpConnection()
    {
       if (RequestAccessModeInternal != HttpRequestAccessMode.UrlFromConnection || String.IsNullOrEmpty(RequestUrlConnection)) return null;
       var cm = GetConnectionManager(RequestUrlConnection);

       return cm.AcquireConnection(null) as IHttpConnection;
    }

    /// <summary>
    /// Deserializes ValidationRules on every access, so each read builds a new object; blank rules
    /// skip parsing entirely.
    /// </summary>
    ResponseValidationSetting ValidationSetting
    {
      get
      {
        if (String.IsNullOrEmpty(ValidationRules)) return new ResponseValidationSetting();
        return XmlHelper.DeserializeFromString<ResponseValidationSetting>(ValidationRules);
      }
    }

    /// <summary>
    /// Does nothing unless ValidateResponse is on. Each rule's Validate receives the whole
    /// HttpRequestInfo after the request has finished and before any response is saved.
    /// </summary>
    void ProcessErrorFlags(HttpRequestInfo info)
    {
      ResponseValidationSetting setting = null;

      if (!ValidateResponse) return;

      setting = ValidationSetting;
      if (setting == null) return;

      FireInformation("Validating Response");
      foreach (ResponseValidationRule rule in setting.Rules)
      {
        IResponseValidationRule r = rule as IResponseValidationRule;
        r.Validate(info);
      }
    }


    /// <summary>
    /// Assigned to HttpRequestInfo.FilterFunc when ResponseContentType is Regex. All three filter
    /// methods share the (response, expression) signature, so any of them fits that slot.
    /// </summary>
    String GetRegExMatchValue(String response, String expr)
    {
      return RegxHelper.GetRegxMatchExtended(response, expr, false, "", true);
    }

    /// <summary>
    /// Used as FilterFunc for Xml, passing the response and the XPath expression straight to
    /// XmlHelper.
    /// </summary>
    String GetFilteredXmlValue(String response, String expr)
    {
      return XmlHelper.GetFilteredXmlValue(response, expr, false);
    }

    /// <summary>
    /// Used as FilterFunc for Json, passing the response and the JSONPath expression straight to
    /// JsonHelper.
    /// </summary>
    String GetFilteredJsonValue(String response, String expr)
    {
      return JsonHelper.GetFilteredJsonValue(response, expr, false);
    }


    /// <summary>
    /// Returns _ErrorHandling, the settings object that the error-handling properties read and
    /// write and that PopulateRequestInfo passes on.
    /// </summary>
    public HttpErrorHandlingOptions GetErrorSettings()
    {
      return _ErrorHandling;
    }


    /// <summary>
    /// Handed to HttpRequestInfo as SecurityProtocolSetter, so the protocol is applied whenever
    /// that delegate is invoked, not when requestInfo is built.
    /// </summary>
    void ApplySecurityProtocol()
    {
      SsisHelper.SetSecurityProtocol(SecurityProtocol);
    }

  }
}
