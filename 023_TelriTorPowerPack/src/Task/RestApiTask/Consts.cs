/*
 * Holds the compile-time text for the REST API task. It includes help descriptions for each
 * setting, captions for the settings groups, identity strings for the designer and toolbox, and
 * two bracketed marker values. Nothing here runs; other code reads these members by name. Every
 * member is const, so its value is copied into each referencing assembly when that assembly is
 * compiled, and a changed string only appears after those assemblies are rebuilt. Several
 * descriptions name other settings by their property names, which ties the wording to those names.
 */
namespace TelriTor.PowerPack.Task.RestApiTask
{
    public static class Consts
    {
        /// <summary>
        /// Explains how the status field is located in a response. The examples pair a JSONPath
        /// form for JSON with XPath forms for XML that select element text, an attribute, or a
        /// namespace-agnostic local-name() match.
        /// </summary>
        public const string PROP_StatusFieldFilterType_DESC = "" +
               "Extract type for success value / failed value field. For JSON Examples: $.status.value,  For Xml Examples: ./AuthInfo/Token/text()  --or-- ./Auth/@Token --or-- //*[local-name() = 'ResponseData']";
        /// <summary>
        /// Describes the polling loop. Per this text, a request repeats at a fixed interval until
        /// the success value appears, the failure indicator appears, or the wait limit passes, and
        /// the last of these is reported as an error. The pieces are joined with plus signs into
        /// one continuous string.
        /// </summary>
        public const string PROP_EnableStatusCheck_DESC = ""+
            "Enable status check loop. When this option is enabled web requests are tried every N seconds to check desired value in response. "+
            "Once desired value is found response is returned. Error is returned if failure indicator found or timeout occurs (i.e. Max iteration reached and still no success value found in the response). ";

        /// <summary>
        /// The limit in seconds that bounds the polling loop; the next member covers the pause
        /// between attempts.
        /// </summary>
        public const string PROP_StatucCheckMaxWaitSeconds_DESC = "Maximum wait time in seconds until we need to keep checking for success value or failure value indicator.";
        public const string PROP_StatucCheckIterationWaitSeconds_DESC = "Wait time between each iteration for status check";
        /// <summary>
        /// Per this text, the failure pattern is ignored unless this flag is set, so
        /// StatusFailedValue alone has no effect.
        /// </summary>
        public const string PROP_StatusCheckForFailedValue_DESC = "Enable check to look for failure indicator. By default only SuccessValue is searched in response unless you set this option to true. Set StatusFailedValue to indicate failure regex / string pattern.";

        /// <summary>
        /// The success, continue and failure texts each treat the value as a regex by default, with
        /// alternatives joined by a vertical bar as in Done|Success|Ok. They point to
        /// StatusFieldFilterType for plain matching.
        /// </summary>
        public const string PROP_StatusSuccessValue_DESC = "Regex pattern or string value you like to search for Success indicator (e.g. Done|Success|Ok ). If you dont want to use Regex match then change StatusFieldFilterType.";
        /// <summary>
        /// Per this text, a continue match wins: when it is found, polling goes on without testing
        /// that response for success or failure.
        /// </summary>
        public const string PROP_StatusContinueValue_DESC = "Regex pattern or string value you like to search to continue status check (e.g. Done|Success|Ok ) If this value is found then status check is continue without checking for success or failure value. If you dont want to use Regex match then change StatusFieldFilterType.";

        /// <summary>
        /// Failure detection needs both this pattern and StatusCheckForFailedValue=true, which this
        /// text names as the switch.
        /// </summary>
        public const string PROP_StatusFailedValue_DESC = "Regex pattern or string value you like to search for Failure indicator (e.g. Cancelled|Aborted|Failed ). Set StatusCheckForFailedValue=true to use this value. If you dont want to use Regex match then change StatusFieldFilterType.";

        /// <summary>
        /// Explains that on a 301, 302, 307 or 308 redirect to another host the authorization
        /// header is dropped by default, and that this option keeps it. Like the next member, the
        /// name has no _DESC suffix, yet the value is help text.
        /// </summary>
        public const string PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN = "By default when redirect happens (i.e. HTTP Code 301, 302, 307 and 308) to a different Host (domain or IP) then it removes the authorization header before redirecting to a new Host. If you trust the new host and you like to pass credentials after redirect then set this option. Without setting this option your HTTP request might fail.";
        /// <summary>
        /// Help for turning off automatic redirect following for the same four status codes.
        /// </summary>
        public const string PROP_PREVENT_AUTO_REDIRECT = "By default HTTP Status 301, 302, 307 and 308 redirects automatically to new URL (Follows Location Header in Response). For some reason you want to disable it then set this option.";
        /// <summary>
        /// The timeout is in milliseconds, so 30000 asks for thirty seconds; per the text, 0
        /// selects the system default.
        /// </summary>
        public const string PROP_REQUEST_TIMEOUT_DESC = "HTTP request timeout in milliseconds. Enter 0 to use system default timeout.";
        /// <summary>
        /// The doubled backslashes make the displayed text show \r\n literally, which is the escape
        /// a user would type, rather than an actual line break.
        /// </summary>
        public const string PROP_ADD_MULTIPART_POSTAMBLE_DESC = "Some API server requires Multi-Part Requests to be ended by new line characters (i.e. \\r\\n). Enable this option if you face error such as - Unexpected end of MIME multipart stream. MIME multipart message is not complete - ";

        public const string PROP_IS_MULTIPART_UPLOAD_DESC = "Set this option if you want to upload file(s) using either raw file data (i.e., POST raw file data) or send data using the multi-part encoding method (i.e. Content-Type: multipart/form-data). \n\n"
                + "A multi-part request allows you to mix key/value pairs and upload files in the same request. On the other hand, raw upload allows only a single file to be uploaded (without any key/value data).\n\n"
                + "==== Raw Upload (Content-Type: application/octet-stream) =====\n"
                + "To upload a single file in raw mode, check this option and specify the full file path starting with the @ sign in the Body (e.g. @c:\\data\\myfile.zip)\n\n"
                + "==== Form-Data / Multipart Upload (Content-Type: multipart/form-data) =====\n"
                + "To treat your request data as multi-part fields, you must specify key/value pairs separated by new lines in the RequestData field (i.e., Body). Each key/value pair should be entered on a new line, and key/value are separated using an equal sign (=). Leading and trailing spaces are ignored, and blank lines are also ignored.\n"
                + "If a field value contains any special character(s), use escape sequences (e.g., for NewLine: \\r\\n, for Tab: \\t, for at (@): @). When the value of any field starts with the at sign (@), it is automatically treated as a file you want to upload. By default, the file content type is determined based on the file extension; however, you can supply a content type manually for any field using this format: [YourFileFieldName.Content-Type=some-content-type].\n"
                + "By default, file upload fields always include Content-Type in the request (non-file fields do not have Content-Type by default unless you supply it manually). If, for some reason, you don't want to use the Content-Type header in your request, then supply a blank Content-Type to exclude this header altogether (e.g., SomeFieldName.Content-Type=).\n"
                + "In the example below, we have supplied Content-Type for file2 and SomeField1. All other fields are using the default content type.\n"
                + "See the example below of uploading multiple files along with additional fields. If some API requires you to pass Content-Type: multipart/form-data rather than multipart/form-data, then manually set Request Header => Content-Type: multipart/mixed (it must start with multipart/ or it will be ignored).\n\n"
                + "file1=@c:\\data\\Myfile1.txt\nfile2=@c:\\data\\Myfile2.json\nfile2.Content-Type=application/json\n"
                + "SomeField1=aaaaaaa\nSomeField1.Content-Type=text/plain\nSomeField2=12345\nSomeFieldWithNewLineAndTab=This is line1\\r\\nThis is line2\\r\\nThis is \\ttab \\ttab \\ttab\n"
                + "SomeFieldStartingWithAtSign=\\@MyTwitterHandle\n";
                                                                  

        /// <summary>
        /// Per this text, the boundary is ignored unless IsMultiPartUpload is True, and a blank
        /// value means a fresh boundary for each request.
        /// </summary>
        public const string PROP_MULTIPART_BOUNDARY_DESC = "If your API requires custom boundary parameter then set this parameter. If you keep this blank then unique boundary is auto generated for each request (e.g. ---------------------------WebKitFormBoundarye0105838dcb14a098a9a3f355f7dc233). This option is ignored if you didn't set IsMultiPartUpload option to True";
        /// <summary>
        /// Version number for the task definition. Like the strings, it is fixed into each
        /// referencing assembly at compile time.
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Help link whose src query value equals CLASSNAME; the same pairing holds in every task's
        /// constants here.
        /// </summary>
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=RestApiTask";
        public const string CLASSNAME = "RestApiTask";
        public const string DISPLAY_NAME_BASE = "REST API Task";
        /// <summary>
        /// The toolbox name is the base display name with a two-letter prefix, the same pattern
        /// every task here follows.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS REST API Task";
        public const string CONTACT_INFO = "REST API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        /// <summary>
        /// Shaped like an embedded resource name qualified down to the icon. Such names are matched
        /// case-sensitively, so the path and the name must agree exactly.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.RestApiTask.ico";
        /// <summary>
        /// Assembly-qualified name of the designer type: type name, assembly name, then version,
        /// culture and public key token. Loading the type by this string needs every part to match
        /// the built assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.RestApiTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Using this task you can make HTTP Web Request and get response from any HTTP/HTTPS URL using RESTful approach. "+
            "It allows you set HTTP Headers and other properties. You can also set response validation rules and filter response data.";



        /// <summary>
        /// Captions for the settings groups, one per area: status check, request, response,
        /// cookies, validation, error handling, and large or chunked upload.
        /// </summary>
        public const string CAT_STATUSCHECK_SETTINGS = "Status Check Settings";
        public const string CAT_REQUEST_SETTINGS = "Request Settings";
        public const string CAT_RESPONSE_SETTINGS = "Response Settings";
        public const string CAT_COOKIE_SETTINGS = "Cookie Settings";
        public const string CAT_RESPONSE_VALIDATION_SETTINGS = "Validation Settings";
        public const string CAT_ERROR_HANDLING_SETTINGS = "Error Handling Settings";
        public const string CAT_LARGE_FILE_SETTINGS = "Large File / Chunked Upload Settings";

        /// <summary>
        /// Per this text, a Content-Type header supplied by the user takes precedence over this
        /// setting, and Default means application/x-www-form-urlencoded.
        /// </summary>
        public const string PROP_HTTP_REQUEST_CONTENTTYPE_DESC = "Specifies content type for data you wish to POST. If you select Default option then system default content type will be used (i.e. application/x-www-form-urlencoded). If you specify Content-Type header along with this option then header value takes precedence.";
        public const string PROP_HTTP_REQUEST_ACCESSMODE_DESC = "Determines how to access Request URL";
        public const string PROP_HTTP_REQUEST_URL_DESC = "Request URL where you want to submit HTTP Request";
        public const string PROP_HTTP_REQUEST_URL_CONNECTION_DESC = "HTTP Connection Manager for WebRequest to specified URL";
        public const string PROP_HTTP_REQUEST_VARIABLE_DESC = "Variable name which holds request URL";
        public const string PROP_HTTP_REQUEST_METHOD_DESC = "Request method (e.g. GET, PUT, POST...)";
        /// <summary>
        /// Only applies when RequestAccessMode is UrlFromConnection, one of the
        /// HttpRequestAccessMode members.
        /// </summary>
        public const string PROP_OVERRIDE_CONNECTION_URL_DESC = "When this option is checked you can use Direct URL instead of using URL coming from selected HTTP connection manager (This option is only valid when RequestAccessMode = UrlFromConnection)";
        public const string PROP_HTTP_REQUEST_HEADERS_DESC = "Headers you want to send along with your request";
        public const string PROP_HTTP_REQUEST_DATA_DESC = "Data you want to send along with request. This is not supported if Request Method is GET";
        /// <summary>
        /// Per this text, an explicit charset overrides the one in the Content-Type response
        /// header, and a blank value means the charset is detected from that header.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_CHARSET_DESC = "Specifies content encoding for response. Leave this blank to auto detect based on Content-Type header. When you specify this property then charset sent in response header is ignored (e.g. Content-Type: text/plain; charset=utf-8).";
        public const string PROP_CONTINUE_ON_RESPONSE_FILTER_ERR_DESC = "Continue on response filter error (i.e. Filter property referenced in expression (JSON/XML/RegX) not found in response)";
        public const string PROP_HTTP_RESPONSE_SAVE_DESC = "Check this option if you want to save response to variable or file";
        public const string PROP_HTTP_RESPONSE_SAVE_STATUS_CODE_DESC = "Check this option if you want to save response status code (numeric) to variable";
        public const string PROP_HTTP_RESPONSE_ACCESSMODE_DESC = "Determines how to save response content";
        /// <summary>
        /// Binary mode is described as unavailable when saving to a variable and as overriding
        /// ResponseCharset, so these settings interact.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_SAVEASBINARY_DESC = "Treat response data as binary data rather than text data. Check this option when you downloading data which is not in text format or doesn't have encoding (e.g. zip, mp3, jpeg). This option is not available when you save response to Variable. When this option is checked ResponseCharset option is ignored.";
        public const string PROP_HTTP_RESPONSE_FILE_PATH_DESC = "File path where response content should be saved";
        public const string PROP_HTTP_RESPONSE_VARIABLE_DESC = "Variable name where response content should be saved";

        public const string PROP_HTTP_RESPONSE_STATUS_VARIABLE_DESC = "Variable name where you want to save response status code";

        public const string PROP_HTTP_RESPONSE_CONTENTTYPE_DESC = "Response content type";

        /// <summary>
        /// The filter language follows ResponseContentType: JSONPath for JSON and XPath for XML.
        /// </summary>
        public const string PROP_HTTP_RESPONSE_CONTENT_FILTER_DESC = "If you selected ResponseContentType=XML or JSON then use this property to filter Response Content using JSONPath or XPath expression.";
        public const string PROP_COOKIE_CONTAINER_VARIABLE_DESC = "Cookie Container can be used to maintain state between multiple web requests. Example: You can login to site like wordpress and then extract any private page content by simply passing authentication cookies using this variable.";

        public const string PROP_HTTP_RESPONSE_HEADER_MAPPING_DESC = "Http response header mappings";
        public const string PROP_HTTP_RESPONSE_ENABLE_VALIDATION_DESC = "If you want to validate for certain condition after response received check this option";
        public const string PROP_HTTP_RESPONSE_VALIDATION_RULES_DESC = "Validation rules for response";
        public const string PROP_HTTP_RESPONSE_CONVERT_XML_TO_JSON_DESC = "Convert XML Response to JSON. This setting is helpful to consume services which support XML format but not JSON. By converting XML to JSON you can then consume data using other components/tasks such as JSON Source, JSON Parser.";
        public const string PROP_HTTP_RESPONSE_COOKIE_MAPPING_DESC = "Cookie mapping. Use this setting to map cookie value to variable";


        /// <summary>
        /// Short bracketed marker values rather than help text. As constants, their exact spelling
        /// is compiled into each caller.
        /// </summary>
        public const string LOG_TO_OUTPUT = "<LOG-TO-OUTPUT>";
        public const string NOT_MAPPED = "<NOT-MAPPED>";

        /// <summary>
        /// Per this text, consuming the response on error cannot be combined with continuing when a
        /// substring is matched.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_CONSUME_RESPONSE_ON_ERROR = "When error occurs no data is returned. Use this option to get content eventhough error occurs. When this option is checked you can't use [continue on error when specific string found in response] option";
        public const string PROP_HTTP_ERR_OPT_CONTINE_ON_ANY_ERROR = "Continue when any type of exception occurs during http request";
        /// <summary>
        /// These error-option texts spell property names such as ContineOnErrorForStatusCode and
        /// ContineOnErrorForMessage. Being plain strings, they do not follow a rename of those
        /// properties.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_CONTINE_ON_ERROR_FOR_MESSAGE = "Continue on error when specified substring found in response";
        public const string PROP_HTTP_ERR_OPT_CONTINE_ON_ERROR_FOR_STATUS_CODE = "Continue on error when specified status code returned from web server";
        public const string PROP_HTTP_ERR_OPT_ERROR_STATUS_CODE_TO_MATCH = "Status code to match when error occurs and ContineOnErrorForStatusCode option is true. If Response status code matches to this code then task continues to run";
        /// <summary>
        /// The multi-code form joins codes with a vertical bar, as in 404|405, matching the _REGEX
        /// suffix on the name.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_ERROR_STATUS_CODE_TO_MATCH_REGEX = "Status code(s) to match - separated by vertical bar (e.g. 404|405). When error occurs and ContineOnErrorForStatusCode option is true then if StatusCode matches to this code(s) then task continues to run";
        /// <summary>
        /// Per the text, this switches the status-code match between equal and not-equal.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_MATCHFOREQUAL = "Check for Equal or Not-Equal StatusCode when you set [ContineOnErrorForStatusCode] option";
        public const string PROP_HTTP_ERR_OPT_ERROR_SUBSTRING_TO_MATCH = "Error substring to match when error occurs and ContineOnErrorForMessage option is true. If Response status code matches to this code then task continues to run";
        public const string PROP_HTTP_ERR_OPT_CONTINEON404_ERROR = "Continue if response code 404 (Usually returned when specified Url is not found)";
        /// <summary>
        /// Both error-flag texts apply only when some error handling option is checked.
        /// </summary>
        public const string PROP_HTTP_ERR_OPT_SAVEERRORFLAGTOVARIABLE = "Save Boolean flag into SSIS variable if error is detected  (Only valid if error handling options checked)";
        public const string PROP_HTTP_ERR_OPT_ERRORFLAGVARIABLENAME = "Variable name where you want to store error flag (Only valid if error handling options checked)";
    }
}
