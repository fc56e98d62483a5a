/*
 * Defines the string names, descriptions and default values of every setting for a pipeline
 * destination that sends input rows to an HTTP endpoint, plus its display, help and output-column
 * names. Each setting appears as a PROP_ name constant with a matching _DESC text and, for most, a
 * _DEFAULT value. The block of Prop aliases near the end reuses those same strings under the names
 * the component reads its settings by, so each setting has a single source for its key. The static
 * readonly flags at the end declare what the component supports, such as a connection and an error
 * output.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.Linq;
using System.Text;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.WebApiDestination
{
    /// <summary>
    /// Derives from GlobalConsts, so shared constants defined there can also be reached through
    /// Consts; the members below add only the settings specific to this destination.
    /// </summary>
    public class Consts : GlobalConsts
    {
        public const int CUR_VERSION = 7;

        /// <summary>
        /// Property name under which the runtime connection (HTTP or OAuth) is stored;
        /// WebConnectionKey below resolves to this same string.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "Connection";
        public const string PROP_RUNTIMECONNECTION_DESC = "Connection manager for authentication (e.g. HTTP or OAuth Connection)";

        /// <summary>
        /// SSIS pipeline category for the component, taken from the
        /// Microsoft.SqlServer.Dts.Pipeline ComponentType enum; Destination places it among the
        /// components that consume input rows.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.Destination;
        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=WebApiDestination";
        public const string CLASSNAME = "WebApiDestination";
        public const string DISPLAY_NAME_BASE = "Web API Destination";
        public const string DESCRIPTION = "The Web API destination can be used to send data to Web API URL (e.g. Submit or POST data to REST API/SOAP or other HTTP/HTTPS endpoints)";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Web API Destination";

        public const string CONTACT_INFO = "Web API Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        /// <summary>
        /// Manifest resource name of the icon, written in the dotted Namespace.Folder.FileName form
        /// that embedded resources use, so it must change if the icon file is moved or renamed.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.WebApiDestination.ico";
        /// <summary>
        /// Assembly-qualified type name (type, assembly, version, culture, public key token) for
        /// the designer UI; the type is resolved by this full identity, so a rebuilt or re-signed
        /// UI assembly must still match every part of the string.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.WebApiDestination.WebApiDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Name of the extra output that carries the server reply; StatusCode and ResponseText
        /// below are the column names created on it.
        /// </summary>
        public const string OUTPUT_RESPONSE_OUTPUT_NAME = "Response Output";
        public const string OUTPUT_STATUSCODE_COLUMN = "StatusCode";
        public const string OUTPUT_RESPONSE_TEXT_COLUMN = "ResponseText";
        /// <summary>
        /// When true the reply is kept as raw bytes rather than decoded as text, per its
        /// description; the default is false.
        /// </summary>
        public const string PROP_TREAT_RESPONSE_AS_BINARY = "TreatResponseAsBinary";
        public const string PROP_TREAT_RESPONSE_AS_BINARY_DESC = "Returns response data as binary data (e.g. Byte Array). Check this option is response is Zip file, Image file or any non text data which needs to be exported as raw data without any encoding.";
        public const bool PROP_TREAT_RESPONSE_AS_BINARY_DEFAULT = false;

        /// <summary>
        /// Controls whether the error output gets the exact response body in addition to the
        /// ErrorMessage column; default false.
        /// </summary>
        public const string PROP_ON_ERROR_OUTPUT_RESPONSE_BODY = "OnErrorOutputResponseBody";
        public const string PROP_ON_ERROR_OUTPUT_RESPONSE_BODY_DESC = "When you redirect error to error output by default you get additional information in ErrorMessage column. Check this option if you need exact Response Body (Useful if its in JSON/XML format which needs to be parsed for additional information for later step).";
        public const bool PROP_ON_ERROR_OUTPUT_RESPONSE_BODY_DEFAULT = false;

        /// <summary>
        /// Enables sending several requests at once on parallel threads; MaxParallelThreads below
        /// caps the thread count, with a default of 3.
        /// </summary>
        public const string PROP_ENABLE_PARALLEL_REQUESTS = "EnableParallelRequests";
        public const string PROP_ENABLE_PARALLEL_REQUESTS_DESC = "Enable multiple requests using parallel threads.";
        public const bool PROP_ENABLE_PARALLEL_REQUESTS_DEFAULT = false;

        public const string PROP_MAX_PARALLEL_THREADS = "MaxParallelThreads";
        public const string PROP_MAX_PARALLEL_THREADS_DESC = "Maximum parallel threads to use for processing multiple web requests.";
        public const int PROP_MAX_PARALLEL_THREADS_DEFAULT = 3;

        /// <summary>
        /// Property holding the target URL; its default is empty, so a URL has to be set before any
        /// request can be sent.
        /// </summary>
        public const string PROP_HTTPREQUEST_URL = "HttpRequestUrl";
        public const string PROP_HTTPREQUEST_URL_DESC = "API URL you like to call";
        public const string PROP_HTTPREQUEST_URL_DEFAULT = "";
        /// <summary>
        /// These three column names hold the same strings as the HttpHeaders, HttpRequestData and
        /// HttpRequestUrl property names, so a lookup by either constant uses an identical key.
        /// </summary>
        public const string PROP_HTTPREQUEST_HEADERS_COL = "HttpHeaders";
        public const string PROP_HTTPREQUEST_DATA_COL = "HttpRequestData";
        public const string PROP_HTTPREQUEST_URL_COL = "HttpRequestUrl";



        //---------------------------------------
        public const string PROP_ENABLE_BODY_BATCH = "EnableBodyBatch";
        /// <summary>
        /// Off by default, which keeps the one-request-per-input-row behaviour described in the
        /// text.
        /// </summary>
        public const string PROP_ENABLE_BODY_BATCH_DESC = "By default one request is sent for each input row. If your API supports multiple records in a single call via HTTP Body then enable this setting. See also BodyBatchSize, BodyHeader, BodyFooter and BodyRowSeparator property.";
        public const bool PROP_ENABLE_BODY_BATCH_DEFAULT = false;

        public const string PROP_BODY_BATCH_SIZE = "BodyBatchSize";
        public const string PROP_BODY_BATCH_SIZE_DESC = "If your API supports multiple records via HTTP Body then change this setting > 1 to include multiple upstream records into single call. See also BodyHeader, BodyFooter and BodyRowSeparator property. This property is ignored if EnableBodyBatch=false.";
        /// <summary>
        /// Default of 100 rows per call; per the descriptions, with BodyHeader "{ records: [",
        /// BodyFooter "] }" and separator "," three rows r1, r2, r3 form "{ records: [" + r1 + ","
        /// + r2 + "," + r3 + "] }", with no separator after the last row, and 250 rows go out as
        /// calls of 100, 100 and 50.
        /// </summary>
        public const int PROP_BODY_BATCH_SIZE_DEFAULT = 100;

        public const string PROP_BODY_HEADER = "BodyHeader";
        public const string PROP_BODY_HEADER_DESC = "When you have to wrap input content between opening and closing tags for each call then set this property to specify opening for body content. For Example if you want to build Body like this (send max 100 rows per call) ==> { records : [ {...}, {...}, {...} ] } then you can set BatchSize=100, BodyHeader as \"{ records: [\" , BodyFooter as \"] }\" and BodyRowSeperator as comma {,}. This property is ignored if EnableBodyBatch=false.";
        public const string PROP_BODY_HEADER_DEFAULT = "";

        public const string PROP_BODY_FOOTER = "BodyFooter";
        public const string PROP_BODY_FOOTER_DESC = "When you have to wrap input content between opening and closing tags for each call then set this property to specify closing for body content. For Example if you want to build Body like this (send max 100 rows per call) ==> { records : [ {...}, {...}, {...} ] } then you can set BatchSize=100, BodyHeader as \"{ records: [\" , BodyFooter as \"] }\" and BodyRowSeperator as comma {,}. This property is ignored if EnableBodyBatch=false.";
        public const string PROP_BODY_FOOTER_DEFAULT = "";

        public const string PROP_BODY_ROW_SEPARATOR = "BodyRowSeparator";
        /// <summary>
        /// Blank by default, so batched rows are joined directly one after another unless a
        /// separator is set.
        /// </summary>
        public const string PROP_BODY_ROW_SEPARATOR_DESC = "When you submit multiple rows in a batch you can separate multiple documents / records using custom separator (e.g. in JSON Array you can use comma {,} as record separator if POST document is in array format [ {...}, {...}, {...} ] ). For last row of batch blank separator is used.";
        public const string PROP_BODY_ROW_SEPARATOR_DEFAULT = "";
        //-------------------------------------------
        public const string PROP_IS_MULTIPART_UPLOAD = "IsMultiPartUpload"; //Content-Type: multipart/form-data
        /// <summary>
        /// Help text describing both upload modes: a raw upload takes a single file path prefixed
        /// with @ in the body, and multipart mode reads one key=value pair per line, treats values
        /// starting with @ as files, and lets a Field.Content-Type line override or blank out the
        /// part content type.
        /// </summary>
        public const string PROP_IS_MULTIPART_UPLOAD_DESC = "Set this option if you want to upload file(s) using either raw file data (i.e., POST raw file data) or send data using the multi-part encoding method (i.e. Content-Type: multipart/form-data). \n\nA multi-part request allows you to mix key/value pairs and upload files in the same request. On the other hand, raw upload allows only a single file to be uploaded (without any key/value data).\n\n==== Raw Upload (Content-Type: application/octet-stream) =====\nTo upload a single file in raw mode, check this option and specify the full file path starting with the @ sign in the Body (e.g. @c:\\data\\myfile.zip)\n\n==== Form-Data / Multipart Upload (Content-Type: multipart/form-data) =====\nTo treat your request data as multi-part fields, you must specify key/value pairs separated by new lines in the RequestData field (i.e., Body). Each key/value pair should be entered on a new line, and key/value are separated using an equal sign (=). Leading and trailing spaces are ignored, and blank lines are also ignored.\nIf a field value contains any special character(s), use escape sequences (e.g., for NewLine: \\r\\n, for Tab: \\t, for at (@): @). When the value of any field starts with the at sign (@), it is automatically treated as a file you want to upload. By default, the file content type is determined based on the file extension; however, you can supply a content type manually for any field using this format: [YourFileFieldName.Content-Type=some-content-type].\nBy default, file upload fields always include Content-Type in the request (non-file fields do not have Content-Type by default unless you supply it manually). If, for some reason, you don't want to use the Content-Type header in your request, then supply a blank Content-Type to exclude this header altogether (e.g., SomeFieldName.Content-Type=).\nIn the example below, we have supplied Content-Type for file2 and SomeField1. All other fields are using the default content type.\nSee the example below of uploading multiple files along with additional fields. If some API requires you to pass Content-Type: multipart/form-data rather than multipart/form-data, then manually set Request Header => Content-Type: multipart/mixed (it must start with multipart/ or it will be ignored).\n\nfile1=@c:\\data\\Myfile1.txt\nfile2=@c:\\data\\Myfile2.json\nfile2.Content-Type=application/json\nSomeField1=aaaaaaa\nSomeField1.Content-Type=text/plain\nSomeField2=12345\nSomeFieldWithNewLineAndTab=This is line1\\r\\nThis is line2\\r\\nThis is \\ttab \\ttab \\ttab\nSomeFieldStartingWithAtSign=\\@MyTwitterHandle\n";
        public const bool PROP_IS_MULTIPART_UPLOAD_DEFAULT = false;

        public const string PROP_ENABLE_REQUEST_COMPRESSION = "EnableRequestCompression";
        /// <summary>
        /// Asks for the request body to be gzip-compressed (Content-Encoding: gzip); default false.
        /// </summary>
        public const string PROP_ENABLE_REQUEST_COMPRESSION_DESC = "Enable this option if you like to compress request body (i.e. Content-Encoding: gzip). Enabling this option can speedup data transfer especially when you are sending large amount data (i.e. Upload file)";
        public const bool PROP_ENABLE_REQUEST_COMPRESSION_DEFAULT = false;

        public const string PROP_ADD_POSTAMBLE_MULTIPART = "AddMultiPartPostamble";
        /// <summary>
        /// The \r\n inside this non-verbatim string becomes a real carriage return and line feed in
        /// the displayed description, not the four characters shown.
        /// </summary>
        public const string PROP_ADD_POSTAMBLE_MULTIPART_DESC = "Enable this option if your server is expecting \r\n (i.e. CRLF) after last Multi-Part boundary in the Body. This option is only applicable if you enabled IsMultiPartUpload and sending data in Key=value format (i.e. Mutipart). For raw file upload this option has no effect.";
        public const bool PROP_ADD_POSTAMBLE_MULTIPART_DEFAULT = false;

        public const string PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN = "AllowAuthRedirectToAnyDomain";
        /// <summary>
        /// With the default false, the description states that the authorization header is removed
        /// when a 301, 302, 307 or 308 redirect leads to a different host.
        /// </summary>
        public const string PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN_DESC = "By default when redirect happens (i.e. HTTP Code 301, 302, 307 and 308) to a different Host (domain or IP) then it removes the authorization header before redirecting to a new Host. If you trust the new host and you like to pass credentials after redirect then set this option. Without setting this option your HTTP request might fail.";
        public const bool PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN_DEFAULT = false;

        public const string PROP_MULTIPART_BOUNDARY = "MultiPartBoundary";
        /// <summary>
        /// Blank by default, in which case the description states a unique boundary is generated
        /// for each request; ignored unless IsMultiPartUpload is true.
        /// </summary>
        public const string PROP_MULTIPART_BOUNDARY_DESC = "If your API requires custom boundary parameter then set this parameter. If you keep this blank then unique boundary is auto generated for each request (e.g. ---------------------------WebKitFormBoundarye0105838dcb14a098a9a3f355f7dc233). This option is ignored if you didn't set IsMultiPartUpload option to True";
        public const string PROP_MULTIPART_BOUNDARY_DEFAULT = "";

        public const string PROP_HTTPREQUEST_METHOD = "HttpRequestMethod"; //Set http request method (i.e. GET, PUT, POST, DELETE, LIST, OPTIONS)
        public const string PROP_HTTPREQUEST_METHOD_DESC = "Http Web Request Method (e.g. POST, GET, PUT, LIST, DELETE...). Refer your API documentation if you are not sure which method you have to use.";
        /// <summary>
        /// Requests default to POST when no method is set.
        /// </summary>
        public const string PROP_HTTPREQUEST_METHOD_DEFAULT = "POST";

        public const string PROP_HTTPHEADERS = "HttpHeaders"; //Set custom http request headers
        /// <summary>
        /// The description writes the header XML with &amp;lt; and &amp;gt; entities, while the
        /// default on the next line holds the same kind of XML with literal angle brackets.
        /// </summary>
        public const string PROP_HTTPHEADERS_DESC = "Set this if you want to set custom Http headers. You may use variable anywhere in the header value using syntax {{User::YourVarName}}. Syntax of Header key value pair is : &lt;request&gt;&lt;header&gt;&lt;name&gt;x-myheader-1&lt;/name&gt;&lt;value&gt;AAA&lt;/value&gt;&lt;/header&gt; &lt;header&gt;&lt;name&gt;x-myheader-2&lt;/name&gt;&lt;value&gt;BBB&lt;/value&gt;&lt;/header&gt;&lt;/request&gt;";

        public const string PROP_HTTPHEADERS_DEFAULT = "<request><header><name>Accept</name><value>*/*</value></header><header><name>Cache-Control</name><value>no-cache</value></header></request>";

        public const string PROP_HTTPREQUEST_DATA = "HttpRequestData";
        /// <summary>
        /// Default is empty, so no body is sent unless data is supplied; the description states
        /// that a POST otherwise gets application/x-www-form-urlencoded as its content type.
        /// </summary>
        public const string PROP_HTTPREQUEST_DATA_DESC = "User defined data you wish to send along with your HTTP Request (e.g. Upload file data, Form POST data). Usually you have to set content-type of your data but if you select RequestMethod=POST then system will automatically set content-type=application/x-www-form-urlencoded.";
        public const string PROP_HTTPREQUEST_DATA_DEFAULT = "";

        public const string PROP_HTTPREQUEST_CONTENTTYPE = "HttpRequestContentType"; //Specifies content type for your request data (You don't have to specify Content-Type header if you specify Request Data Type)
        public const string PROP_HTTPREQUEST_CONTENTTYPE_DESC = "Specifies content type for data you wish to POST. If you select Default option then system default content type will be used (i.e. application/x-www-form-urlencoded). If you specify Content-Type header along with this option then header value takes precedence.";
        /// <summary>
        /// Default enum value means the system default content type is used; per the description a
        /// Content-Type header in HttpHeaders takes precedence over this setting.
        /// </summary>
        public const HttpRequestContentType PROP_HTTPREQUEST_CONTENTTYPE_DEFAULT = HttpRequestContentType.Default;

        public const string PROP_DISABLE_EXPECT_CONTINUE = "DisableExpect100Continue"; //Disable Expect:100-continue negotiation for POST requests
        /// <summary>
        /// Default false keeps the Expect: 100-continue handshake on requests that carry a body.
        /// </summary>
        public const string PROP_DISABLE_EXPECT_CONTINUE_DESC = "Set this option to true to disable Expect 100-continue negotiation for POST requests (or any requests with BODY). By default client waits for server response for POST request (this is done via Expect: 100-continue header in POST request). Disable this option to improve response time significantly in some cases (Disabling this option is not recommended for larger POST requests- i.e. File Upload)";
        public const bool PROP_DISABLE_EXPECT_CONTINUE_DEFAULT = false;

        public const string PROP_CONTINUE_ON_404 = "ContinueOnUrlNotFoundError"; // 404
        /// <summary>
        /// When true a 404 from the server lets the component continue instead of raising an
        /// exception; default false.
        /// </summary>
        public const string PROP_CONTINUE_ON_404_DESC = "If this option is true then component will continue without exception on 404 error (Url not found). This allows you to consume data gracefully.";
        public const bool PROP_CONTINUE_ON_404_DEFAULT = false;

        public const string PROP_ALLOW_UNSECURE_SUITE = "AllowUnsecureSuite";
        /// <summary>
        /// Per its description this only takes effect once the SSL/TLS version on the advanced
        /// settings is changed from its default.
        /// </summary>
        public const string PROP_ALLOW_UNSECURE_SUITE_DESC = "Allow unsecure ciphers/suites and curves for SSLS/TLS communication. Use this option to communicate with web servers which needs legacy / unsecured ciphers support. This option is only trigged when you change default SSL/TLS Version on advanced settings tab.";
        public const bool PROP_ALLOW_UNSECURE_SUITE_DEFAULT = false;

        public const string PROP_IGNORE_SSL_RELATED_ERRORS = "IgnoreCertificateErrors";
        /// <summary>
        /// Default false, so certificate errors such as expired, self-signed or untrusted
        /// certificates still fail the request unless this is enabled.
        /// </summary>
        public const string PROP_IGNORE_SSL_RELATED_ERRORS_DESC = "Ignore SSL certificate related errors. Example: if you getting SSL/TLS errors because of certificate expired or certificate is not from trusted authority or certificate is self-signed. By checking this option you will not get SSL/TLS error.";
        public const bool PROP_IGNORE_SSL_RELATED_ERRORS_DEFAULT = false;

        public const string PROP_ENABLE_COMPRESSION_SUPORT = "EnableCompressionSupport"; //For .NET 4.0 - need to use SecurityProtocol=TLS1.0
        public const string PROP_ENABLE_COMPRESSION_SUPORT_DESC = "Enable support for gzip or deflate compression (for deflate you must turn on [Tls 1.0 Or Higher] Option on Advanced Settings - Security Protocol for HTTPS). When you check this option compressed response automatically de-compressed saving bandwidth. This option is only valid if web server supports compressed response stream. Check your API documentation for more information.";
        /// <summary>
        /// The only bool setting in this class whose default is true, so gzip/deflate response
        /// decompression is on unless turned off.
        /// </summary>
        public const bool PROP_ENABLE_COMPRESSION_SUPORT_DEFAULT = true;
        public const string PROP_SECURITY_PROTOCOL = "SecurityProtocol";
        public const string PROP_SECURITY_PROTOCOL_DESC = "Specifies which security protocol is supported for HTTPS communication. Using this option you can enable legacy protocol or enforce to use latest version of security protocol (Note: TLS 1.2 is only supported in SSIS 2014 or Higher).";
        /// <summary>
        /// Default enum value leaves the choice of HTTPS protocol version to the system default.
        /// </summary>
        public const HttpsSecurityProtocolType PROP_SECURITY_PROTOCOL_DEFAULT = HttpsSecurityProtocolType.Default;

        public const string PROP_WAIT_TIME = "WaitTime";
        /// <summary>
        /// Pause in milliseconds after each request; the default 0 means no wait between calls.
        /// </summary>
        public const string PROP_WAIT_TIME_DESC = "Wait time in milliseconds (Pause after each request). 0=No wait. Use this delay time if your API has limit on how many requests you can make in certain time frame.";
        public const int PROP_WAIT_TIME_DEFAULT = 0;


        // The names the component reads its settings under, for the settings above.
        public const string WebConnectionKey = PROP_RUNTIMECONNECTION;
        /// <summary>
        /// Each alias is a const initialised from a PROP_ const, so both names compile to the same
        /// string; because C# inlines const values at compile time, assemblies referencing them
        /// must be rebuilt after a value changes.
        /// </summary>
        public const string PropHttpUrl = PROP_HTTPREQUEST_URL;
        public const string PropHttpMethod = PROP_HTTPREQUEST_METHOD;
        public const string DefaultHttpMethodValue = PROP_HTTPREQUEST_METHOD_DEFAULT;
        public const string PropHttpHeaderXml = PROP_HTTPHEADERS;
        public const string PropHttpRequestData = PROP_HTTPREQUEST_DATA;
        public const string PropHttpContentType = PROP_HTTPREQUEST_CONTENTTYPE;
        public const string PropContinueOn404 = PROP_CONTINUE_ON_404;
        public const string PropDisableExpect100Continue = PROP_DISABLE_EXPECT_CONTINUE;
        public const string PropIgnoreSSLCertificateErrors = PROP_IGNORE_SSL_RELATED_ERRORS;
        public const string PropAllowUnsecureSuite = PROP_ALLOW_UNSECURE_SUITE;
        public const string PropSupportCompression = PROP_ENABLE_COMPRESSION_SUPORT;
        public const string PropSslProtocol = PROP_SECURITY_PROTOCOL;
        public const string PropWaitTimeMs = PROP_WAIT_TIME;
        public const string PropOnErrorOutputResponseBody = PROP_ON_ERROR_OUTPUT_RESPONSE_BODY;
        /// <summary>
        /// Resolves to the string "EnableParallelRequests", so a setting read through this name
        /// returns the parallel-requests flag.
        /// </summary>
        public const string PropSaveResponse = PROP_ENABLE_PARALLEL_REQUESTS;
        /// <summary>
        /// Resolves to the string "MaxParallelThreads", so a setting read through this name returns
        /// the maximum thread count.
        /// </summary>
        public const string PropBatchSize = PROP_MAX_PARALLEL_THREADS;
        /// <summary>
        /// These five aliases map to the body batching settings: the enable flag, the rows per
        /// call, the header, the footer and the row separator.
        /// </summary>
        public const string PropBatchRequestSupported = PROP_ENABLE_BODY_BATCH;
        public const string PropMaximumBatchRequestSize = PROP_BODY_BATCH_SIZE;
        public const string PropBatchRequestPreamble = PROP_BODY_HEADER;
        public const string PropBatchRequestPostamble = PROP_BODY_FOOTER;
        public const string PropBatchRequestJoinWith = PROP_BODY_ROW_SEPARATOR;
        /// <summary>
        /// Resolves to "TreatResponseAsBinary", the flag for keeping the response as raw bytes.
        /// </summary>
        public const string PropSaveResponseBinary = PROP_TREAT_RESPONSE_AS_BINARY;
        /// <summary>
        /// These aliases cover the upload options: the multipart flag, the trailing CRLF after the
        /// last boundary, request compression and a custom boundary.
        /// </summary>
        public const string PropMultiPartUpload = PROP_IS_MULTIPART_UPLOAD;
        public const string PropAddMultiPartPostamble = PROP_ADD_POSTAMBLE_MULTIPART;
        public const string PropEnableRequestCompression = PROP_ENABLE_REQUEST_COMPRESSION;
        public const string PropMultiPartBoundary = PROP_MULTIPART_BOUNDARY;
        /// <summary>
        /// Resolves to "AllowAuthRedirectToAnyDomain", the flag for keeping the authorization
        /// header on redirects to another host.
        /// </summary>
        public const string PropAllowAuthRedirectToAnyDomain = PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN;
        /// <summary>
        /// Start of an input column placeholder (&lt;%Column%&gt;) in the URL, body or headers.
        /// </summary>
        public const string PLACEHOLDER_URLTOKEN = "<%";

        /// <summary>
        /// Unlike the const members above, these are static readonly fields, so their values are
        /// read at run time rather than copied into referencing assemblies.
        /// </summary>
        public static readonly bool SupportConnection = true;
        /// <summary>
        /// True, so the component declares that it supports an error output for failed rows.
        /// </summary>
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        /// <summary>
        /// False, so the component is not declared as an asynchronous transform.
        /// </summary>
        public static readonly bool IsAsyncTransform = false;
    }
}
