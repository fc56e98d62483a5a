/*
 * Holds the fixed vocabulary of the REST API task. Two enums say where the request URL comes from
 * and where the response is written. A static class holds the task's names, resource identifiers,
 * property category names and the help text for each property. Every member of Consts is const, so
 * an assembly that references one gets the value baked in when it is built, and must be rebuilt to
 * see a change. The help texts cover request, status-check, response, cookie, validation and
 * error-handling settings, grouped under the category names below.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    /// <summary>
    /// Where the request URL is read from. The numbers are set explicitly and no member has the
    /// value 1, so casting a stored 1 to this type gives an unnamed value. If settings are kept as
    /// integers, existing numbers must not change. Each Description attribute carries the display
    /// text, apart from the member name.
    /// </summary>
    public enum HttpRequestAccessMode { [Description("Direct Url")] DirectUrl = 0, [Description("Url from variable")] UrlFromVariable = 2, [Description("Url from connection")] UrlFromConnection = 3 }
    /// <summary>
    /// Where the response body goes. Variable is 0, so a field of this type left at its default
    /// means save to a variable.
    /// </summary>
    public enum HttpResponseAccessMode { [Description("Save to Variable")] Variable = 0, [Description("Save to File")] File = 1 }
    /// <summary>
    /// Help texts here pair with properties by name: a _DESC constant explains the property whose
    /// name it echoes, and the CAT_ strings give the groups those properties appear under.
    /// </summary>
    public static class Consts
    {
        #region Add-on Component Property Descriptions
        /// <summary>
        /// Help text for how the status field is extracted. The samples show a JSONPath form and
        /// three XPath forms: an element's text, an attribute, and a namespace-agnostic
        /// local-name() match.
        /// </summary>
        public const string PROP_StatusFieldFilterType_DESC = "Extract type for success value / failed value field. For JSON Examples: $.status.value,  For Xml Examples: ./AuthInfo/Token/text()  --or-- ./Auth/@Token --or-- //*[local-name() = 'ResponseData']";
        /// <summary>
        /// Help text for the polling switch. Its three outcomes are success value found, failure
        /// indicator found, or timeout, and the status-check constants below configure them.
        /// </summary>
        public const string PROP_EnableStatusCheck_DESC = "Enable status check loop. When this option is enabled web requests are tried every N seconds to check desired value in response. Once desired value is found response is returned. Error is returned if failure indicator found or timeout occurs (i.e. Max iteration reached and still no success value found in the response). ";
        /// <summary>
        /// Read together with the per-iteration wait on the next line. By these texts, a 60-second
        /// maximum with a 5-second wait allows about 12 checks before the timeout outcome.
        /// </summary>
        public const string PROP_StatucCheckMaxWaitSeconds_DESC = "Maximum wait time in seconds until we need to keep checking for success value or failure value indicator.";
        public const string PROP_StatucCheckIterationWaitSeconds_DESC = "Wait time between each iteration for status check";
        /// <summary>
        /// By this text, StatusFailedValue has no effect unless this flag is on. Without it only
        /// the success pattern is searched.
        /// </summary>
        public const string PROP_StatusCheckForFailedValue_DESC = "Enable check to look for failure indicator. By default only SuccessValue is searched in response unless you set this option to true. Set StatusFailedValue to indicate failure regex / string pattern.";
        /// <summary>
        /// The example Done|Success|Ok is a regex alternation, so any one of the three words counts
        /// as a success match.
        /// </summary>
        public const string PROP_StatusSuccessValue_DESC = "Regex pattern or string value you like to search for Success indicator (e.g. Done|Success|Ok ). If you dont want to use Regex match then change StatusFieldFilterType.";
        /// <summary>
        /// By this text, the continue pattern is checked ahead of the other two. A response
        /// matching it keeps polling even if it would also match the success or failure pattern.
        /// </summary>
        public const string PROP_StatusContinueValue_DESC = "Regex pattern or string value you like to search to continue status check (e.g. Done|Success|Ok ) If this value is found then status check is continue without checking for success or failure value. If you dont want to use Regex match then change StatusFieldFilterType.";
        /// <summary>
        /// The example Cancelled|Aborted|Failed matches any one of the three words. It is only used
        /// when StatusCheckForFailedValue is true.
        /// </summary>
        public const string PROP_StatusFailedValue_DESC = "Regex pattern or string value you like to search for Failure indicator (e.g. Cancelled|Aborted|Failed ). Set StatusCheckForFailedValue=true to use this value. If you dont want to use Regex match then change StatusFieldFilterType.";
        /// <summary>
        /// Help text for letting the Authorization header follow a redirect to a different host. It
        /// names the same four redirect codes (301, 302, 307, 308) as the next constant.
        /// </summary>
        public const string PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN = "By default when redirect happens (i.e. HTTP Code 301, 302, 307 and 308) to a different Host (domain or IP) then it removes the authorization header before redirecting to a new Host. If you trust the new host and you like to pass credentials after redirect then set this option. Without setting this option your HTTP request might fail.";
        public const string PROP_PREVENT_AUTO_REDIRECT = "By default HTTP Status 301, 302, 307 and 308 redirects automatically to new URL (Follows Location Header in Response). For some reason you want to disable it then set this option.";
        /// <summary>
        /// Timeout in milliseconds: 30000 is 30 seconds. 0 means the system default, not zero wait.
        /// </summary>
        public const string PROP_REQUEST_TIMEOUT_DESC = "HTTP request timeout in milliseconds. Enter 0 to use system default timeout.";
        /// <summary>
        /// This is a regular string, so each doubled backslash becomes one. The user sees the
        /// literal text \r\n, not a line break.
        /// </summary>
        public const string PROP_ADD_MULTIPART_POSTAMBLE_DESC = "Some API server requires Multi-Part Requests to be ended by new line characters (i.e. \\r\\n). Enable this option if you face error such as - Unexpected end of MIME multipart stream. MIME multipart message is not complete - ";
        /// <summary>
        /// This is a verbatim string. Its line breaks are part of the text, and the \r\n, \t and \@
        /// in it reach the user as literal characters, not C# escapes. A double quote inside would
        /// have to be doubled. In the example each line is name=value, and a name.Content-Type line
        /// sets the content type of the field with that name: file2 gets application/json and
        /// SomeField1 gets text/plain.
        /// </summary>
        public const string PROP_IS_MULTIPART_UPLOAD_DESC = @"Set this option if you want to upload file(s) using either raw file data (i.e., POST raw file data) or send data using the multi-part encoding method (i.e. Content-Type: multipart/form-data). 

A multi-part request allows you to mix key/value pairs and upload files in the same request. On the other hand, raw upload allows only a single file to be uploaded (without any key/value data).

==== Raw Upload (Content-Type: application/octet-stream) =====
To upload a single file in raw mode, check this option and specify the full file path starting with the @ sign in the Body (e.g. @c:\data\myfile.zip)

==== Form-Data / Multipart Upload (Content-Type: multipart/form-data) =====
To treat your request data as multi-part fields, you must specify key/value pairs separated by new lines in the RequestData field (i.e., Body). Each key/value pair should be entered on a new line, and key/value are separated using an equal sign (=). Leading and trailing spaces are ignored, and blank lines are also ignored.
If a field value contains any special character(s), use escape sequences (e.g., for NewLine: \r\n, for Tab: \t, for at (@): @). When the value of any field starts with the at sign (@), it is automatically treated as a file you want to upload. By default, the file content type is determined based on the file extension; however, you can supply a content type manually for any field using this format: [YourFileFieldName.Content-Type=some-content-type].
By default, file upload fields always include Content-Type in the request (non-file fields do not have Content-Type by default unless you supply it manually). If, for some reason, you don't want to use the Content-Type header in your request, then supply a blank Content-Type to exclude this header altogether (e.g., SomeFieldName.Content-Type=).
In the example below, we have supplied Content-Type for file2 and SomeField1. All other fields are using the default content type.
See the example below of uploading multiple files along with additional fields. If some API requires you to pass Content-Type: multipart/form-data rather than multipart/form-data, then manually set Request Header => Content-Type: multipart/mixed (it must start with multipart/ or it will be ignored).

file1=@c:\data\Myfile1.txt
file2=@c:\data\Myfile2.json
file2.Content-Type=application/json
SomeField1=aaaaaaa
SomeField1.Content-Type=text/plain
SomeField2=12345
SomeFieldWithNewLineAndTab=This is line1\r\nThis is line2\r\nThis is \ttab \ttab \ttab
SomeFieldStartingWithAtSign=\@MyTwitterHandle
";
        /// <summary>
        /// A blank boundary means one is generated for each request. The setting does nothing
        /// unless IsMultiPartUpload is true.
        /// </summary>
        public const string PROP_MULTIPART_BOUNDARY_DESC = "If your API requires custom boundary parameter then set this parameter. If you keep this blank then unique boundary is auto generated for each request (e.g. ---------------------------WebKitFormBoundarye0105838dcb14a098a9a3f355f7dc233). This option is ignored if you didn't set IsMultiPartUpload option to True";
        #endregion
        #region General Consts
        /// <summary>
        /// Integer version constant, 1 here as in every task's Consts class in this document.
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Help link for this task. Across the tasks in this document the links differ only in the
        /// query value that names the task.
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=RestApiTask";
        /// <summary>
        /// Class name as text. In every task shown it equals the task's folder name and last
        /// namespace segment.
        /// </summary>
        public const string CLASSNAME = "RestApiTask";
        public const string DISPLAY_NAME_BASE = "REST API Task";
        /// <summary>
        /// Toolbox label: DISPLAY_NAME_BASE with a short prefix. Every task in this document
        /// follows this pattern.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS REST API Task";
        /// <summary>
        /// Semicolon-separated contact line: task name, rights notice, product line and support
        /// site.
        /// </summary>
        public const string CONTACT_INFO = "REST API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        /// <summary>
        /// Manifest resource name of the embedded icon: namespace, folder path and file name joined
        /// by dots. It must match the embedded resource exactly, case included, or looking the icon
        /// up by this name finds nothing.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.RestApiTask.ico";
        /// <summary>
        /// Assembly-qualified name of the editor type: the type name, then the assembly name and
        /// its identity fields. Because the assembly is strong-named, every identity field must
        /// match the deployed UI assembly, or the type does not resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.RestApiTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Using this task you can make HTTP Web Request and get response from any HTTP/HTTPS URL using RESTful approach. It allows you set HTTP Headers and other properties. You can also set response validation rules and filter response data.";

        /// <summary>
        /// Category name for the status-check properties described above. It sits in the general
        /// region, apart from the other CAT_ names.
        /// </summary>
        public const string CAT_STATUSCHECK_SETTINGS = "Status Check Settings";
        #endregion

        #region Category Name
        /// <summary>
        /// Category headings that group the task's properties. The large-file heading also covers
        /// chunked uploads.
        /// </summary>
        public const string CAT_REQUEST_SETTINGS = "Request Settings";
        public const string CAT_RESPONSE_SETTINGS = "Response Settings";
        public const string CAT_COOKIE_SETTINGS = "Cookie Settings";
        public const string CAT_RESPONSE_VALIDATION_SETTINGS = "Validation Settings";
        public const string CAT_ERROR_HANDLING_SETTINGS = "Error Handling Settings";
        public const string CAT_LARGE_FILE_SETTINGS = "Large File / Chunked Upload Settings";
        #endregion

        /// <summary>
        /// A Content-Type request header, if also given, takes precedence over this setting. The
        /// Default choice falls back to application/x-www-form-urlencoded.
        /// </summary>
        public const string PROP_HTTP_REQUEST_CONTENTTYPE_DESC = "Specifies content type for data you wish to POST. If you select Default option then system default content type will be used (i.e. application/x-www-form-urlencoded). If you specify Content-Type header along with this option then header value takes precedence.";
        public const string PROP_HTTP_REQUEST_ACCESSMODE_DESC = "Determines how to access Request URL";
        public const string PROP_HTTP_REQUEST_URL_DESC = "Request URL where you want to submit HTTP Request";
        public const string PROP_HTTP_REQUEST_URL_CONNECTION_DESC = "HTTP Connection Manager for WebRequest to specified URL";
        public const string PROP_HTTP_REQUEST_VARIABLE_DESC = "Variable name which holds request URL";
        public const string PROP_HTTP_REQUEST_METHOD_DESC = "Request method (e.g. GET, PUT, POST...)";
        /// <summary>
        /// The override only applies when the access mode is UrlFromConnection, which is value 3 of
        /// HttpRequestAccessMode.
        /// </summary>
        public const string PROP_OVERRIDE_CONNECTION_URL_DESC = @"When this option is checked you can use Direct URL instead of using URL coming from selected HTTP connection manager (This option is only valid when RequestAccessMode = UrlFromConnection)";
        public const string PROP_HTTP_REQUEST_HEADERS_DESC = "Headers you want to send along with your request";
        /// <summary>
        /// By this text, no request body goes with GET.
        /// </summary>
        public const string PROP_HTTP_REQUEST_DATA_DESC = "Data you want to send along with request. This is not supported if Request Method is GET";
        /// <summary>
        /// A blank value means the charset is taken from the Content-Type header. Any value set
        /// here wins: for a header of text/plain; charset=utf-8, the utf-8 is ignored.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_CHARSET_DESC = "Specifies content encoding for response. Leave this blank to auto detect based on Content-Type header. When you specify this property then charset sent in response header is ignored (e.g. Content-Type: text/plain; charset=utf-8).";
        public const string PROP_CONTINUE_ON_RESPONSE_FILTER_ERR_DESC = "Continue on response filter error (i.e. Filter property referenced in expression (JSON/XML/RegX) not found in response)";
        public const string PROP_HTTP_RESPONSE_SAVE_DESC = "Check this option if you want to save response to variable or file";
        public const string PROP_HTTP_RESPONSE_SAVE_STATUS_CODE_DESC = "Check this option if you want to save response status code (numeric) to variable";
        public const string PROP_HTTP_RESPONSE_ACCESSMODE_DESC = "Determines how to save response content";
        /// <summary>
        /// Binary mode only applies when the response goes to a file (HttpResponseAccessMode.File),
        /// and with it on the charset setting is ignored.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_SAVEASBINARY_DESC = "Treat response data as binary data rather than text data. Check this option when you downloading data which is not in text format or doesn't have encoding (e.g. zip, mp3, jpeg). This option is not available when you save response to Variable. When this option is checked ResponseCharset option is ignored.";
        public const string PROP_HTTP_RESPONSE_FILE_PATH_DESC = "File path where response content should be saved";
        public const string PROP_HTTP_RESPONSE_VARIABLE_DESC = "Variable name where response content should be saved";
        public const string PROP_HTTP_RESPONSE_STATUS_VARIABLE_DESC = "Variable name where you want to save response status code";
        public const string PROP_HTTP_RESPONSE_CONTENTTYPE_DESC = "Response content type";
        /// <summary>
        /// The filter applies only when the response content type is XML or JSON, using XPath or
        /// JSONPath to match.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_CONTENT_FILTER_DESC = "If you selected ResponseContentType=XML or JSON then use this property to filter Response Content using JSONPath or XPath expression.";
        /// <summary>
        /// A cookie container variable carries cookies from one request to the next, so a login
        /// request can supply the cookies a later request needs.
        /// </summary>
        public const string PROP_COOKIE_CONTAINER_VARIABLE_DESC = "Cookie Container can be used to maintain state between multiple web requests. Example: You can login to site like wordpress and then extract any private page content by simply passing authentication cookies using this variable.";
        public const string PROP_HTTP_RESPONSE_HEADER_MAPPING_DESC = "Http response header mappings";
        public const string PROP_HTTP_RESPONSE_ENABLE_VALIDATION_DESC = "If you want to validate for certain condition after response received check this option";
        public const string PROP_HTTP_RESPONSE_VALIDATION_RULES_DESC = "Validation rules for response";
        /// <summary>
        /// Converting an XML response to JSON lets JSON-based components read a service that only
        /// answers in XML.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_CONVERT_XML_TO_JSON_DESC = "Convert XML Response to JSON. This setting is helpful to consume services which support XML format but not JSON. By converting XML to JSON you can then consume data using other components/tasks such as JSON Source, JSON Parser.";
        public const string PROP_HTTP_RESPONSE_COOKIE_MAPPING_DESC = "Cookie mapping. Use this setting to map cookie value to variable";

        /// <summary>
        /// Two marker values. The angle brackets set them apart from plain names.
        /// </summary>
        public const string LOG_TO_OUTPUT = "<LOG-TO-OUTPUT>";
        public const string NOT_MAPPED = "<NOT-MAPPED>";

        /// <summary>
        /// By this text, consuming the response on error cannot be combined with continuing on a
        /// matched substring, so the two options exclude each other.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_CONSUME_RESPONSE_ON_ERROR = "When error occurs no data is returned. Use this option to get content eventhough error occurs. When this option is checked you can't use [continue on error when specific string found in response] option";
        public const string PROP_HTTP_ERR_OPT_CONTINE_ON_ANY_ERROR = "Continue when any type of exception occurs during http request";
        public const string PROP_HTTP_ERR_OPT_CONTINE_ON_ERROR_FOR_MESSAGE = "Continue on error when specified substring found in response";
        public const string PROP_HTTP_ERR_OPT_CONTINE_ON_ERROR_FOR_STATUS_CODE = "Continue on error when specified status code returned from web server";
        /// <summary>
        /// A single status code to match. The next constant describes a regex form that takes
        /// several codes joined by a bar, so 404|405 matches either.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_ERROR_STATUS_CODE_TO_MATCH = "Status code to match when error occurs and ContineOnErrorForStatusCode option is true. If Response status code matches to this code then task continues to run";
        public const string PROP_HTTP_ERR_OPT_ERROR_STATUS_CODE_TO_MATCH_REGEX = "Status code(s) to match - separated by vertical bar (e.g. 404|405). When error occurs and ContineOnErrorForStatusCode option is true then if StatusCode matches to this code(s) then task continues to run";
        /// <summary>
        /// Chooses equal or not-equal matching for the status code set for
        /// ContineOnErrorForStatusCode.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_MATCHFOREQUAL = "Check for Equal or Not-Equal StatusCode when you set [ContineOnErrorForStatusCode] option";
        public const string PROP_HTTP_ERR_OPT_ERROR_SUBSTRING_TO_MATCH = "Error substring to match when error occurs and ContineOnErrorForMessage option is true. If Response status code matches to this code then task continues to run";
        /// <summary>
        /// Covers only status 404, separate from the general status-code match above.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_CONTINEON404_ERROR = "Continue if response code 404 (Usually returned when specified Url is not found)";
        /// <summary>
        /// Flag and variable-name pair. By these texts, the Boolean is written to the named
        /// variable only when error-handling options are on.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_SAVEERRORFLAGTOVARIABLE = "Save Boolean flag into SSIS variable if error is detected  (Only valid if error handling options checked)";
        public const string PROP_HTTP_ERR_OPT_ERRORFLAGVARIABLENAME = "Variable name where you want to store error flag (Only valid if error handling options checked)";
    }
}
