/*
 * Holds the fixed text and values that describe the JSON source component: its identity strings
 * for help, toolbox and UI, then a group of constants for each configurable setting. Most groups
 * share one shape: a PROP_X string that is the setting's name, a PROP_X_DESC help text, and a
 * PROP_X_DEFAULT whose type (string, bool, int or an enum) is the setting's value type, so a new
 * setting normally needs all three. Nothing here runs or keeps state. The const members are copied
 * into any other assembly that reads them when that assembly is compiled, so such readers keep old
 * values until rebuilt. The four static readonly flags at the end are read at run time instead.
 * Deriving from GlobalConsts lets callers reach that class's public static members through the
 * name Consts too.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using System.Drawing;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Json;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// Declares only const and static readonly members, so it is used through its type name and
    /// never needs an instance; public static members of GlobalConsts are readable as Consts.Name
    /// through inheritance.
    /// </summary>
    public class Consts:GlobalConsts
    {
        /// <summary>
        /// Kept as const, so another assembly that reads it embeds the number at its own compile
        /// time; after changing it here, that assembly keeps the previous number until it is
        /// rebuilt too.
        /// </summary>
        public const int CUR_VERSION = 38;

        /// <summary>
        /// The quoted value, not the C# identifier, is the setting's name, and the same pattern
        /// runs through the settings below; renaming an identifier changes nothing at run time,
        /// while editing the quoted text changes the name itself.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "Connection";
        /// <summary>
        /// The accepted connection types exist only as wording in this help text; nothing in this
        /// class lists or checks them, so supporting another type means editing this text by hand
        /// as well.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type (allowed ZS-OAUTH, ZS-HTTP, ZS-SALESFORCE)";

        /// <summary>
        /// Classifies the component as Transform in the pipeline's ComponentType enumeration;
        /// IsAsyncTransform near the end of the class is false, so together they describe a
        /// synchronous transform.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.Transform;
        /// <summary>
        /// The help link's query part repeats the CLASSNAME text as its own literal, so changing
        /// the class string leaves the link pointing at the old value.
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=JsonSource";
        public const string CLASSNAME = "JsonSource";
        public const string DISPLAY_NAME_BASE = "JSON Source (REST API or File)";
        public const string DESCRIPTION = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.";
        /// <summary>
        /// Written out in full instead of being built from DISPLAY_NAME_BASE, so the toolbox name
        /// and the base display name must be kept in step by hand; they differ only by a short
        /// prefix.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS JSON Source (REST API or File)";
        /// <summary>
        /// One string whose fields are separated by semicolons; as a const it cannot be changed at
        /// run time.
        /// </summary>
        public const string CONTACT_INFO = "JSON Source (REST API or File); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://vendor.example/support";
        /// <summary>
        /// Dotted name in the form the C# build gives embedded resources, namespace then folder
        /// path then file name, so moving or renaming the icon file in the project changes the
        /// resource name and this string must follow.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico";
        /// <summary>
        /// Assembly-qualified type name: type, assembly, version, culture and public key token,
        /// separated by commas. A load by this name needs the whole assembly identity to match, so
        /// building the UI assembly under any other identity means updating this string.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_ACCESSMODE = "AccessMode";
        public const string PROP_ACCESSMODE_DESC = "Defines how to read the JSON file or direct string";
        /// <summary>
        /// Starts at DirectClipboard. Going by their help texts, DirectValue, DirectPath,
        /// ValueVariable and PathVariable below each hold the input for a different way of
        /// supplying the data, and this setting chooses the way.
        /// </summary>
        public const FileValueAccessMode PROP_ACCESSMODE_DEFAULT = FileValueAccessMode.DirectClipboard;

        public const string PROP_DIRECTVALUE = "DirectValue";
        /// <summary>
        /// Built from literals joined with +, which C# folds into one constant string at compile
        /// time. Lines end in \r\n, and each \\ becomes a single backslash in the text, so
        /// c:\\scripts reads as c:\scripts. The cmd:&gt; prefix in the examples marks a command
        /// line whose output becomes the input. The doubled braces in the last example stay
        /// doubled, because this literal is neither interpolated nor formatted here.
        /// </summary>
        public const string PROP_DIRECTVALUE_DESC = "Defines how to read the JSON file or direct string or command line output. If you like to read from command line then simply prefix any valid command line with cmd:>. Here is more information about streaming data from command line output. Syntax: cmd:>[exe / bat folder]<exe-name> [arguments]\r\n"
          + "First argument is exe name or full path for exe or bat file. Second part is arguments for command line program. You can use double quotes around exe / batch file path if it contains space.\r\n"
          + "For *.bat or *.cmd file make sure to add [ @echo off ] in the first line (without brackets) else command itself is added in output. To read more please see product help file\r\n"
          + "For CSV Reader Set [Ignore Blank Lines] option to True\r\n\r\n"
          + "====================\r\n"
          + "Examples:\r\n"
          + "====================\r\n"
          + "cmd:>cmd /c dir *.dll /b\r\n"
          + "cmd:>aws iam list-users --output json\r\n"
          + "cmd:>az vm list --output json\r\n"
          + "cmd:>py c:\\scripts\\run-python.py\r\n"
          + "cmd:>powershell -executionpolicy bypass -File \"c:\\scrips\\run.ps1\"\r\n"
          + "cmd:>powershell -executionpolicy bypass -Command \"[System.IO.StreamReader]::new((Invoke-WebRequest -URI https://vendor.example/downloads/files/test/invoices.json).RawContentStream).ReadToEnd()\"\r\n"
          + "cmd:>c:\\folder\\my-batch-file.bat\r\n"
          + "cmd:>c:\\folder\\my-batch-file.bat option1 option2\r\n"
          + "cmd:>curl -k https://httpbingo.org/get\r\n"
          + "cmd:>curl.exe -k https://httpbingo.org/get\r\n"
          + "cmd:>c:\\folder\\curl.exe -k https://httpbingo.org/get\r\n"
          + "cmd:>\"c:\\folder with space\\curl.exe\" -k https://httpbingo.org/get\r\n"
          + "#Multi-Step Example in PowerShell (First command generate file, Second command display file content)\r\n"
          + "cmd:>powershell -executionpolicy bypass -Command \"echo {{id:1}}{{id:2}} | Out-File c:\\temp\\dump.json ; more c:\\temp\\dump.json\"\r\n";


        public const string PROP_DIRECTVALUE_DEFAULT = "";

        public const string PROP_DIRECTPATH = "DirectPath";
        /// <summary>
        /// The help shows both a single file and a wildcard pattern such as *.json; Recursive,
        /// next, extends such a pattern to subfolders by its own help text.
        /// </summary>
        public const string PROP_DIRECTPATH_DESC = "JSON file path (e.g. c:\\data\\myfile.json) or pattern to process multiple files (e.g. c:\\data\\*.json)";
        public const string PROP_DIRECTPATH_DEFAULT = "";

        public const string PROP_RECURSIVE = "Recursive";
        public const string PROP_RECURSIVE_DESC = "Include files from sub folders too.";
        /// <summary>
        /// False keeps a pattern search to the named folder unless a user turns subfolders on.
        /// </summary>
        public const bool PROP_RECURSIVE_DEFAULT = false;

        public const string PROP_VALUEVARIABLE = "ValueVariable";
        /// <summary>
        /// ValueVariable names a variable that holds the JSON text itself, while PathVariable names
        /// one that holds a file path or URL to read; both start empty.
        /// </summary>
        public const string PROP_VALUEVARIABLE_DESC = "Variable name which holds JSON string";
        public const string PROP_VALUEVARIABLE_DEFAULT = "";

        public const string PROP_PATHVARIABLE = "PathVariable";
        public const string PROP_PATHVARIABLE_DESC = "Variable name which holds data file path or url";
        public const string PROP_PATHVARIABLE_DEFAULT = "";


        public const string PROP_FILTER = "Filter";
        /// <summary>
        /// The sample $.Users[*].UserName is a JSONPath expression: [*] takes every element of the
        /// Users array and .UserName takes that property from each one, giving one value per user.
        /// </summary>
        public const string PROP_FILTER_DESC = "Enter expression here to filter data.(Example:  $.Users[*].UserName ) This will fetch User names from users records";
        public const string PROP_FILTER_DEFAULT = "";


        public const string PROP_FILE_COMPRESSION_TYPE = "FileCompressionType";
        public const string PROP_FILE_COMPRESSION_TYPE_DESC = "Compression format for source file (e.g. gzip, zip)";
        /// <summary>
        /// Auto is the starting choice; the help names gzip and zip as the formats meant by this
        /// setting.
        /// </summary>
        public const FileCompressionType PROP_FILE_COMPRESSION_TYPE_DEFAULT = FileCompressionType.Auto;

        public const string PROP_THROW_ERROR_IF_PROP_MISSING = "ThrowErrorIfPropertyMissing";
        public const string PROP_THROW_ERROR_IF_PROP_MISSING_DESC = "Throw error if property name specified in filter expression is missing. By default it will ignore any missing property errors.";
        /// <summary>
        /// False matches the help's wording that missing-property errors in the filter are ignored
        /// by default; true turns them into errors.
        /// </summary>
        public const bool PROP_THROW_ERROR_IF_PROP_MISSING_DEFAULT = false;

        public const string PROP_INCLUDE_PARENT_COLUMNS = "IncludeParentColumns";
        public const string PROP_INCLUDE_PARENT_COLUMNS_DESC = "Use this option to include parent properties (Non array) in the output along with Filtered Rows";
        /// <summary>
        /// On by default, so per the help non-array parent properties are emitted next to each
        /// filtered row; ParentColumnPrefix below sets the text placed before their names.
        /// </summary>
        public const bool PROP_INCLUDE_PARENT_COLUMNS_DEFAULT = true;

        public const string PROP_INCLUDE_PARENT_COLUMNS_WHEN_CHILD_MISSING = "IncludeParentColumnsWhenChildMissing";
        /// <summary>
        /// The help likens turning this on to a LEFT OUTER JOIN: with $.Customers[*].Orders[*],
        /// customers with no orders still give a row whose order columns are null, which the help
        /// calls resource intensive.
        /// </summary>
        public const string PROP_INCLUDE_PARENT_COLUMNS_WHEN_CHILD_MISSING_DESC = "By default child and parent information is not included in the output if children not found for specified expression. For example if you want to extract all orders from all customers nodes then you can type $.Customers[*].Orders[*]. This will fetch all orders from all customers. By default customers records without orders wont be included in the output. If you want to include those customers where orders not found then check this option (Output null information for order attributes). This behavior is similar to LEFT OUTER JOIN in SQL (Left side is parent, right side is child). This option is ***resource intensive*** so only check if you really care about this behavior.";
        public const bool PROP_INCLUDE_PARENT_COLUMNS_WHEN_CHILD_MISSING_DEFAULT = false;

        public const string PROP_PARENT_COLUMN_PREFIX = "ParentColumnPrefix";
        public const string PROP_PARENT_COLUMN_PREFIX_DESC = "Prefix for parent column name. This option is only valid if you have set IncludeParentColumns=True";
        /// <summary>
        /// The help ties this to IncludeParentColumns=True. The same P_ text also appears typed out
        /// at the start of five entries in PROP_EXCLUDED_PROPS_DEFAULT_FOR_XML, and those entries
        /// do not change if this default does.
        /// </summary>
        public const string PROP_PARENT_COLUMN_PREFIX_DEFAULT = "P_";

        public const string PROP_HTTPHEADERS = "HttpHeaders";
        /// <summary>
        /// Writes the markup with &amp;lt; and &amp;gt; entities while the default below uses
        /// literal angle brackets; both show the same request, header, name and value nesting.
        /// {{User::YourVarName}} is the help's syntax for putting a variable into a header value.
        /// </summary>
        public const string PROP_HTTPHEADERS_DESC = "Set this if you want to set custom Http headers. You may use variable anywhere in the header value using syntax {{User::YourVarName}}. Syntax of Header key value pair is : &lt;request&gt;&lt;header&gt;&lt;name&gt;x-myheader-1&lt;/name&gt;&lt;value&gt;AAA&lt;/value&gt;&lt;/header&gt; &lt;header&gt;&lt;name&gt;x-myheader-2&lt;/name&gt;&lt;value&gt;BBB&lt;/value&gt;&lt;/header&gt;&lt;/request&gt;";
        public const string PROP_HTTPHEADERS_DEFAULT = "<request><header><name>Accept</name><value>*/*</value></header><header><name>Cache-Control</name><value>no-cache</value></header></request>";

        public const string PROP_HTTPREQUEST_DATA = "HttpRequestData";
        /// <summary>
        /// Per the help, choosing POST without a content type gives
        /// application/x-www-form-urlencoded for this body.
        /// </summary>
        public const string PROP_HTTPREQUEST_DATA_DESC = "User defined data you wish to send along with your HTTP Request (e.g. Upload file data, Form POST data). Usually you have to set content-type of your data but if you select RequestMethod=POST then system will automatically set content-type=application/x-www-form-urlencoded.";
        public const string PROP_HTTPREQUEST_DATA_DEFAULT = "";

        public const string PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN = "AllowAuthRedirectToAnyDomain";
        /// <summary>
        /// 301, 302, 307 and 308 are the HTTP redirect status codes the help covers; false keeps
        /// the help's described behaviour of dropping the authorization header when the redirect
        /// goes to a different host.
        /// </summary>
        public const string PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN_DESC = "By default when redirect happens (i.e. HTTP Code 301, 302, 307 and 308) to a different Host (domain or IP) then it removes the authorization header before redirecting to a new Host. If you trust the new host and you like to pass credentials after redirect then set this option. Without setting this option your HTTP request might fail.";
        public const bool PROP_ALLOW_AUTH_REDIRECT_TO_ANY_DOMAIN_DEFAULT = false;

        public const string PROP_IS_MULTIPART_UPLOAD = "IsMultiPartUpload";
        public const string PROP_IS_MULTIPART_UPLOAD_DESC = "Set this option if you want to upload file(s) using either raw file data (i.e., POST raw file data) or send data using the multi-part encoding method (i.e. Content-Type: multipart/form-data). "
            + "\n\nA multi-part request allows you to mix key/value pairs and upload files in the same request. On the other hand, raw upload allows only a single file to be uploaded (without any key/value data)."
           + "\n\n==== Raw Upload (Content-Type: application/octet-stream) =====\n"
          + "To upload a single file in raw mode, check this option and specify the full file path starting with the @ sign in the Body (e.g. @c:\\data\\myfile.zip)"
          + "\n\n==== Form-Data / Multipart Upload (Content-Type: multipart/form-data) =====\n"
          + "To treat your request data as multi-part fields, you must specify key/value pairs separated by new lines in the RequestData field (i.e., Body). Each key/value pair should be entered on a new line, and key/value are separated using an equal sign (=). Leading and trailing spaces are ignored, and blank lines are also ignored.\n"
          + "If a field value contains any special character(s), use escape sequences (e.g., for NewLine: \\r\\n, for Tab: \\t, for at (@): @). When the value of any field starts with the at sign (@), it is automatically treated as a file you want to upload. By default, the file content type is determined based on the file extension; however, you can supply a content type manually for any field using this format: [YourFileFieldName.Content-Type=some-content-type]."
          + "\nBy default, file upload fields always include Content-Type in the request (non-file fields do not have Content-Type by default unless you supply it manually). If, for some reason, you don't want to use the Content-Type header in your request, then supply a blank Content-Type to exclude this header altogether (e.g., SomeFieldName.Content-Type=)."
          + "\nIn the example below, we have supplied Content-Type for file2 and SomeField1. All other fields are using the default content type."
          + "\nSee the example below of uploading multiple files along with additional fields. If some API requires you to pass Content-Type: multipart/form-data rather than multipart/form-data, then manually set Request Header => Content-Type: multipart/mixed (it must start with multipart/ or it will be ignored)."
           + "\n\nfile1=@c:\\data\\Myfile1.txt"
           + "\nfile2=@c:\\data\\Myfile2.json"
           + "\nfile2.Content-Type=application/json"
           + "\nSomeField1=aaaaaaa"
           + "\nSomeField1.Content-Type=text/plain"
           + "\nSomeField2=12345"
           + "\nSomeFieldWithNewLineAndTab=This is line1\\r\\nThis is line2\\r\\nThis is \\ttab \\ttab \\ttab"
           + "\nSomeFieldStartingWithAtSign=\\@MyTwitterHandle\n";


        public const bool PROP_IS_MULTIPART_UPLOAD_DEFAULT = false;

        public const string PROP_ADD_POSTAMBLE_MULTIPART = "AddMultiPartPostamble";
        /// <summary>
        /// Per the help, only the key=value multipart form is affected; raw file upload ignores it.
        /// </summary>
        public const string PROP_ADD_POSTAMBLE_MULTIPART_DESC = "Enable this option if your server is expecting \r\n (i.e. CRLF) after last Multi-Part boundary in the Body. This option is only applicable if you enabled IsMultiPartUpload and sending data in Key=value format (i.e. Mutipart). For raw file upload this option has no effect.";
        public const bool PROP_ADD_POSTAMBLE_MULTIPART_DEFAULT = false;

        public const string PROP_MULTIPART_BOUNDARY = "MultiPartBoundary";
        /// <summary>
        /// The help says an empty value makes a new boundary for each request; the sample shown is
        /// only what such a generated boundary looks like.
        /// </summary>
        public const string PROP_MULTIPART_BOUNDARY_DESC = "If your API requires custom boundary parameter then set this parameter. If you keep this blank then unique boundary is auto generated for each request (e.g. ---------------------------WebKitFormBoundarye0105838dcb14a098a9a3f355f7dc233). This option is ignored if you didn't set IsMultiPartUpload option to True";
        public const string PROP_MULTIPART_BOUNDARY_DEFAULT = "";

        public const string PROP_HTTPREQUEST_CONTENTTYPE = "HttpRequestContentType";
        /// <summary>
        /// The help notes that a Content-Type request header, when also set, wins over this
        /// setting.
        /// </summary>
        public const string PROP_HTTPREQUEST_CONTENTTYPE_DESC = "Specifies content type for data you wish to POST. If you select Default option then system default content type will be used (i.e. application/x-www-form-urlencoded). If you specify Content-Type header along with this option then header value takes precedence.";
        public const HttpRequestContentType PROP_HTTPREQUEST_CONTENTTYPE_DEFAULT = HttpRequestContentType.Default;
        public const string PROP_HTTPREQUEST_METHOD = "HttpRequestMethod";
        public const string PROP_HTTPREQUEST_METHOD_DESC = "Http Web Request Method (e.g. POST, GET, PUT, LIST, DELETE...). Refer your API documentation if you are not sure which method you have to use.";
        /// <summary>
        /// Stored as free text rather than an enum, so any verb is kept exactly as typed, including
        /// the LIST the help mentions.
        /// </summary>
        public const string PROP_HTTPREQUEST_METHOD_DEFAULT = "GET";

        public const string PROP_JSONFORMAT = "JsonFormat";
        /// <summary>
        /// The help limits this to JSON from an HTTP request; with OData, following the next-link
        /// to get every page is what it describes.
        /// </summary>
        public const string PROP_JSONFORMAT_DESC = "Data format coming from HTTP Response. This is useful for example when you have OData service and you want to automatically consume all pages of data using odata.netUrl. Setting JsonFormat=Odata will automatically do it for you. This setting is only applicable if JSON is coming from HTTP WebRequest.";
        public const JsonFormat PROP_JSONFORMAT_DEFAULT = JsonFormat.Default;

        public const string PROP_ENABLE_CUSTOM_REPLACE = "EnableCustomReplace";
        /// <summary>
        /// Per the help, the search/replace runs on the raw text after reading and before parsing,
        /// so it can remove characters the parser would reject.
        /// </summary>
        public const string PROP_ENABLE_CUSTOM_REPLACE_DESC = "Enables custom search / replace in the document text after its read from the file/url or direct string. This replace operation happens before its parsed. This option can be useful for custom escape sequence in source document which is causing issue in the parser. You can replace such unwanted characters fore parser starts parsing the text.";
        public const bool PROP_ENABLE_CUSTOM_REPLACE_DEFAULT = false;

        public const string PROP_SEARCHFOR = "SearchFor";
        /// <summary>
        /// A trailing --regex turns the search text into a regular expression and --regex-ic does
        /// the same ignoring case; ORDER-\\d+--regex in source reads ORDER-\d+--regex, matching
        /// ORDER- followed by one or more digits.
        /// </summary>
        public const string PROP_SEARCHFOR_DESC = "String you like to search for (Only valid when EnableCustomReplace option is turned on). If you want to enable Regular Expression pattern search then add --regex or --regex-ic (for case-insensitive search)  at the end of your search string (e.g. ORDER-\\d+--regex OR ORDER-\\d+--regex-ic (case-insensitive search) ) ";
        public const string PROP_SEARCHFOR_DEFAULT = "";

        public const string PROP_REPLACEWITH = "ReplaceWith";
        /// <summary>
        /// In the sample, the username group takes the word before the @ and the domain group takes
        /// the @ plus the domain, so ****$2 and ****${domain} give the same result: four asterisks
        /// followed by only the domain part.
        /// </summary>
        public const string PROP_REPLACEWITH_DESC = "String you like to replace with (Only valid when EnableCustomReplace option is turned on). If you added --regex or --regex-ic at the end of your SearchFor string then ReplaceWith can use numbered group placeholders (e.g. $1, $2...) or use group name as placeholder (e.g. ${username}, ${domain}) any where in the replacement string. " +
                                              "\r\nFor example to search and replace emails and remove just user name from it you can do below " +
                                              "\r\nSearchFor=(?<username>\\w+)(?<domain>@\\w+.com)" +
                                              "\r\nReplaceWith = ****$2 " +
                                              "\r\n-OR- " +
                                              "\r\nReplaceWith = ****${domain}\r\n";
        public const string PROP_REPLACEWITH_DEFAULT = "";





        public const string PROP_MAXROWS = "MaxRows";
        /// <summary>
        /// The help gives 0 as no limit, which is also the default, so all records are read unless
        /// a positive cap is set.
        /// </summary>
        public const string PROP_MAXROWS_DESC = "Maximum JSON records to fetch. Set this value to 0 for all records";
        public const int PROP_MAXROWS_DEFAULT = 0;

        public const string PROP_PREVURL_ATTRIBUTE = "PrevUrlAttribute";
        /// <summary>
        /// Holds the attribute in the JSON response that carries the previous-page URL; empty by
        /// default.
        /// </summary>
        public const string PROP_PREVURL_ATTRIBUTE_DESC = "If Service response support pagination using some sort of prev/next url attribute then specify which previous link attribute name from JSON Response string which holds previous url.";
        public const string PROP_PREVURL_ATTRIBUTE_DEFAULT = "";

        public const string PROP_NEXTURL_ATTRIBUTE = "NextUrlAttribute";
        /// <summary>
        /// Per the help, paging stops when the attribute is missing or null; $.pagingInfo.nextUrl
        /// is a JSONPath to a nested nextUrl.
        /// </summary>
        public const string PROP_NEXTURL_ATTRIBUTE_DESC = "If Service response support pagination using some sort of next url attribute then specify which attribute name in JSON Response string which holds next url. If no attribute found or its null then component will stop fetching next resultset. Example: $.pagingInfo.nextUrl";
        public const string PROP_NEXTURL_ATTRIBUTE_DEFAULT = "";

        public const string PROP_NEXTURL_SUFFIX = "NextUrlSuffix";
        /// <summary>
        /// &lt;%nextlink%&gt; and &lt;%nextlink_encoded%&gt; are the help's placeholders for the
        /// extracted link or token, the second in encoded form; e.g.
        /// &amp;cursor=&lt;%nextlink_encoded%&gt; appends it as a query parameter.
        /// </summary>
        public const string PROP_NEXTURL_SUFFIX_DESC = "If you want to include certain text (or parameters) at the end of Next url then specify this attribute (e.g. &format=json). Another common use case of this property is to supply pagination token to next Page URL. You can also use <%nextlink%> or  <%nextlink_encoded%> placeholder (e.g. &cursor=<%nextlink_encoded%> )";
        public const string PROP_NEXTURL_SUFFIX_DEFAULT = "";

        public const string PROP_NEXTURL_STOP_IND = "NextUrlStopIndicator";
        /// <summary>
        /// Static text is compared as given; the regex= prefix switches to a pattern, and regex=
        /// with nothing after it is the help's way to treat a blank or missing indicator as the
        /// last page.
        /// </summary>
        public const string PROP_NEXTURL_STOP_IND_DESC = "Specifies value for NextUrlAttribute or StopIndicatorAttribute which indicates last page to stop pagination. If you have specified StopIndicatorAttribute then you can use Regular expression rather than static value to indicate last page. To use regular expression value of this property must start with regex= prefix. Example : regex=FALSE|N or use regex= to detect blank value or missing value (assuming you set StopIndicatorAttribute to something like $.hasMore)";
        public const string PROP_NEXTURL_STOP_IND_DEFAULT = "";

        public const string PROP_STOP_IND_ATTRIBUTE = "StopIndicatorAttribute";
        /// <summary>
        /// The help names NextUrlAttribute as the fallback when this is blank, so the two settings
        /// share one stop check.
        /// </summary>
        public const string PROP_STOP_IND_ATTRIBUTE_DESC = "Attribute name or expression for attribute which can be used as stop indicator (e.g. $.hasMore --OR-- $.pagination.hasMore --OR-- $.data[0].hasMore). If this value is blank then NextUrlAttribute is used";
        public const string PROP_STOP_IND_ATTRIBUTE_DEFAULT = "";

        public const string PROP_NEXTURL_WAIT = "NextUrlWait";
        public const string PROP_NEXTURL_WAIT_DESC = "This property indicates total number of milliseconds you want to wait before sending next request. This option allows you to adjust how many API calls can be made within certain timeframe. If your API Service has no limit then set this option to zero";
        /// <summary>
        /// Milliseconds, unlike RequestTimeout, which is in seconds; 1000 waits one second before
        /// each next request, and 0 sends the next request with no pause. As an int it tops out at
        /// 2,147,483,647 ms, about 24.8 days.
        /// </summary>
        public const int PROP_NEXTURL_WAIT_DEFAULT = 0;

        public const string PROP_MAX_LEVELS_SCAN = "MaxLevelsToScan";
        /// <summary>
        /// Zero is the help's value for scanning every level, and it is the default.
        /// </summary>
        public const string PROP_MAX_LEVELS_SCAN_DESC = "This property how many nested levels should be scanned to fetch various properties. 0=Scan all child levels.";
        public const int PROP_MAX_LEVELS_SCAN_DEFAULT = 0;

        public const string PROP_EXCLUDED_PROPS = "ExcludedProperties";
        /// <summary>
        /// Comma-separated; per the help, naming a parent property excludes all of its children as
        /// well.
        /// </summary>
        public const string PROP_EXCLUDED_PROPS_DESC = "List comma separated property names from JSON document which you want to exclude from output. Specify parent property name to exclude all child nodes.";
        public const string PROP_EXCLUDED_PROPS_DEFAULT = "";

        /// <summary>
        /// Eight comma-separated names. Five start with P_, the same text as
        /// PROP_PARENT_COLUMN_PREFIX_DEFAULT, and their parts are joined with _, the same text as
        /// PROP_LEVEL_SEP_DEFAULT; these names are plain text and do not follow changes to either
        /// of those constants.
        /// </summary>
        public const string PROP_EXCLUDED_PROPS_DEFAULT_FOR_XML = "@xsi:nil,soap:Envelope_@xmlns:xsd,soap:Envelope_@xmlns:xsi,P_soap:Envelope_@xmlns:xsd,P_soap:Envelope_@xmlns:xsi,P_soap:Envelope_@xmlns:soap,P_?xml_@version,P_?xml_@encoding";

        public const string PROP_LEVEL_SEP = "LevelSeparator";
        public const string PROP_LEVEL_SEP_DESC = "Property level separator used in generated property name (separator for outer properties - Above selected filter node). Use this if default separator is producing duplicate property name which is conflicting with existing name.";
        /// <summary>
        /// The help applies this to names of properties above the filtered node and suggests
        /// changing it when the default produces duplicate column names.
        /// </summary>
        public const string PROP_LEVEL_SEP_DEFAULT = "_";

        public const string PROP_ELEMENT_SCOPE_SEPARATOR = "ElementScopeSeparator";
        /// <summary>
        /// The help's example: under $.contacts[*], a nested AddressInfo, ZipInfo, Zip becomes the
        /// column AddressInfo.ZipInfo.Zip with a blank value, where dot applies, or
        /// AddressInfo_ZipInfo_Zip with _.
        /// </summary>
        public const string PROP_ELEMENT_SCOPE_SEPARATOR_DESC = "Scope separator for nested properties (Child properties under selected filter). For example you may have $.contacts[*] as your filter and for each contact you may have nested node e.g AddressInfo / ZipInfo / Zip. By default column name will be AddressInfo.ZipInfo.Zip (Default separator is dot) but if you want column name like AddressInfo_ZipInfo_Zip in the output then change this property to any custom value (e.g. _). If you dont set this property then dot will be used.";
        public const string PROP_ELEMENT_SCOPE_SEPARATOR_DEFAULT = "";

        public const string PROP_ENABLE_JSONPATH = "EnableJsonPath";
        /// <summary>
        /// Off by default; the help describes it as reaching array content and sub-documents inside
        /// arrays.
        /// </summary>
        public const string PROP_ENABLE_JSONPATH_DESC = "This option allows you to extract array content and sub documents of array.";
        public const bool PROP_ENABLE_JSONPATH_DEFAULT = false;

        public const string PROP_COOKIE_CONTAINER_VARIABLE = "CookieContainerVariable";
        /// <summary>
        /// Holds a variable name; per the help, the variable carries cookies between requests, e.g.
        /// keeping a login session for later pages.
        /// </summary>
        public const string PROP_COOKIE_CONTAINER_VARIABLE_DESC = "Cookie Container can be used to maintain state between multiple web requests. Example: You can login to site like wordpress and then extract any private page content by simply passing authentication cookies using this variable.";
        public const string PROP_COOKIE_CONTAINER_VARIABLE_DEFAULT = "";

        public const string PROP_ELEMENTS_TO_TREAT_AS_ARRAY = "ElementsToTreatAsArray";
        /// <summary>
        /// Per the help, by default only an element repeated at the same level becomes an array, so
        /// an element that occurs once is a single value unless it is listed here.
        /// </summary>
        public const string PROP_ELEMENTS_TO_TREAT_AS_ARRAY_DESC = "Comma separated element names which you want to treat as Array regardless how many times element repeats at the same level. By default only those elements are treated as array if element appears more than once at the same level.";
        public const string PROP_ELEMENTS_TO_TREAT_AS_ARRAY_DEFAULT = "";

        public const string PROP_ENABLE_PERFORMANCE_MODE = "EnablePerformanceMode";
        /// <summary>
        /// The help warns that some features are lost when this memory-saving mode is on and
        /// suggests it only after out-of-memory errors.
        /// </summary>
        public const string PROP_ENABLE_PERFORMANCE_MODE_DESC = "Enables memory optimized mode. You may lose certain functionality when you turn on this. Only turn on this feature if you getting out of memory error.";
        public const bool PROP_ENABLE_PERFORMANCE_MODE_DEFAULT = false;

        public const string PROP_REQUEST_TIMEOUT = "RequestTimeout";
        /// <summary>
        /// Seconds, unlike NextUrlWait, which is in milliseconds; the help gives 100 seconds as
        /// what 0 falls back to.
        /// </summary>
        public const string PROP_REQUEST_TIMEOUT_DESC = "Http request Timeout in seconds. Set this to 0 if you want to use system default value (i.e. 100 seconds)";
        public const int PROP_REQUEST_TIMEOUT_DEFAULT = 0;///0=default timeout

        public const string PROP_SECURITY_PROTOCOL = "SecurityProtocol";
        /// <summary>
        /// Default keeps the system's protocol choice; the help notes TLS 1.2 needs SSIS 2014 or
        /// later.
        /// </summary>
        public const string PROP_SECURITY_PROTOCOL_DESC = "Specifies which security protocol is supported for HTTPS communication. Using this option you can enable legacy protocol or enforce to use latest version of security protocol (Note: TLS 1.2 is only supported in SSIS 2014 or Higher).";
        public const HttpsSecurityProtocolType PROP_SECURITY_PROTOCOL_DEFAULT = HttpsSecurityProtocolType.Default;

        public const string PROP_ENABLE_COMPRESSION_SUPORT = "EnableCompressionSupport";
        /// <summary>
        /// On by default, so per the help gzip or deflate responses are decompressed; the help ties
        /// deflate to choosing a TLS 1.0 or higher protocol.
        /// </summary>
        public const string PROP_ENABLE_COMPRESSION_SUPORT_DESC = "Enable support for gzip or deflate compression (for deflate you must turn on [Tls 1.0 Or Higher] Option on Advanced Settings - Security Protocol for HTTPS). When you check this option compressed response automatically de-compressed saving bandwidth. This option is only valid if web server supports compressed response stream. Check your API documentation for more information.";
        public const bool PROP_ENABLE_COMPRESSION_SUPORT_DEFAULT = true;


        public const string PROP_ENABLE_REQUEST_COMPRESSION = "EnableRequestCompression";
        /// <summary>
        /// Independent of the response-side option above; this one compresses the request body with
        /// Content-Encoding: gzip.
        /// </summary>
        public const string PROP_ENABLE_REQUEST_COMPRESSION_DESC = "Enable this option if you like to compress request body (i.e. Content-Encoding: gzip). Enabling this option can speedup data transfer especially when you are sending large amount data (i.e. Upload file)";
        public const bool PROP_ENABLE_REQUEST_COMPRESSION_DEFAULT = false;

        public const string PROP_EnableSplitStreamForUpload = "EnableSplitStreamForUpload";
        /// <summary>
        /// Off by default; the help limits chunked upload to APIs that support it.
        /// </summary>
        public const string PROP_EnableSplitStreamForUpload_DESC = "Enable Chunked Upload option for very large file (Only if API supports this)";
        public const bool PROP_EnableSplitStreamForUpload_DEFAULT = false;

        public const string PROP_BytesPerSplit = "BytesPerSplit";
        /// <summary>
        /// 0 selects the help's default of 32 × 1024 × 1024 = 33,554,432 bytes; at that size a
        /// 100,000,000-byte file splits into two full chunks plus a last chunk of 32,891,136 bytes.
        /// As an int, the chunk size cannot exceed 2,147,483,647 bytes.
        /// </summary>
        public const string PROP_BytesPerSplit_DESC = "Default Chunk Size in Bytes when EnableSplitStreamForUpload is turned on for large file upload. 0=Default value (32MB i.e. 32 * 1024 * 1024 Bytes)";
        public const int PROP_BytesPerSplit_DEFAULT = 0;///0=defaultvalue 32 MB (32 * 1024 * 1024)

        public const string PROP_ContentRangeHeader = "ContentRangeHeader";
        /// <summary>
        /// Blank falls back to Content-Range per the help.
        /// </summary>
        public const string PROP_ContentRangeHeader_DESC = "Content Range Header Name to send Bytes information (i.e. Range Counter). Default=Content-Range";
        public const string PROP_ContentRangeHeader_DEFAULT = "";

        public const string PROP_ContentRangeValueTemplate = "ContentRangeValueTemplate";
        /// <summary>
        /// Three placeholders: {next-range-start}, {next-range-end} and {total-bytes}; blank means
        /// the help's default template bytes {next-range-start}-{next-range-end}/{total-bytes}.
        /// </summary>
        public const string PROP_ContentRangeValueTemplate_DESC = "Header value template to send Bytes information. You can use 3 placeholders anywhere in the template {next-range-start}, {next-range-end} and {total-bytes}. When you keep this value blank it uses default value. Default Value=bytes {next-range-start}-{next-range-end}/{total-bytes}";
        public const string PROP_ContentRangeValueTemplate_DEFAULT = "";

        public const string PROP_PartsResponseTemplate = "PartsResponseTemplate";
        /// <summary>
        /// Without a template only the last part's response is kept; with one, {all-responses}
        /// receives every part's response joined by comma and new line, per the help.
        /// </summary>
        public const string PROP_PartsResponseTemplate_DESC = "Template for combined responses of all parts. If this template is not defined then only last response is returned. You can use placeholder {all-responses} anywhere in the template. This is useful to gather part ids or other useful response information after each part is uploaded. All responses are joined using comma and new line.";
        public const string PROP_PartsResponseTemplate_DEFAULT = "";

        public const string PROP_ALLOW_UNSECURE_SUITE = "AllowUnsecureSuite";
        /// <summary>
        /// The help says this only takes effect after the SSL/TLS version is changed away from the
        /// default on the advanced settings.
        /// </summary>
        public const string PROP_ALLOW_UNSECURE_SUITE_DESC = "Allow unsecure ciphers/suites and curves for SSLS/TLS communication. Use this option to communicate with web servers which needs legacy / unsecured ciphers support. This option is only trigged when you change default SSL/TLS Version on advanced settings tab.";
        public const bool PROP_ALLOW_UNSECURE_SUITE_DEFAULT = false;

        public const string PROP_IGNORE_SSL_RELATED_ERRORS = "IgnoreCertificateErrors";
        public const string PROP_IGNORE_SSL_RELATED_ERRORS_DESC = "Ignore SSL certificate related errors. Example: if you getting SSL/TLS errors because of certificate expired or certificate is not from trusted authority or certificate is self-signed. By checking this option you will not get SSL/TLS error.";
        /// <summary>
        /// False by default, so certificate problems such as expired, untrusted or self-signed
        /// certificates raise errors unless a user turns this on.
        /// </summary>
        public const bool PROP_IGNORE_SSL_RELATED_ERRORS_DEFAULT = false;



        public const string PROP_OUTPUT_MODE = "OutputMode";
        public const string PROP_OUTPUT_MODE_DESC = "Specifies how you want to output columns. If you select RAW JSON Document mode then only single document will output for each record in DT_NTEXT datatype";
        /// <summary>
        /// TextAndNumbers is the starting mode; the help says the raw document mode gives one
        /// DT_NTEXT document per record instead of separate columns.
        /// </summary>
        public const JsonColumnOutputMode PROP_OUTPUT_MODE_DEFAULT = JsonColumnOutputMode.TextAndNumbers;

        public const string PROP_INDENT_OUTPUT = "IndentOutput";
        public const string PROP_INDENT_OUTPUT_DESC = "Indent JSON output so its easy to read.";
        /// <summary>
        /// Affects only how JSON text is laid out, not which values are output.
        /// </summary>
        public const bool PROP_INDENT_OUTPUT_DEFAULT = false;

        public const string PROP_FLOATPARSEHANDLING = "FloatParseHandling";
        public const string PROP_FLOATPARSEHANDLING_DESC = "Specifies how decimal values are parsed when reading JSON. Change this setting to Decimal if you like to have large precision / scale.";
        /// <summary>
        /// Double by default; the help suggests Decimal when large precision or scale must survive
        /// parsing.
        /// </summary>
        public const FloatParseHandling PROP_FLOATPARSEHANDLING_DEFAULT = FloatParseHandling.Double;

        public const string PROP_DATEPARSEHANDLING = "DateParseHandling";
        public const string PROP_DATEPARSEHANDLING_DESC = "Specifies how date formatted strings, e.g. Date(1198908717056) and 2012-03-21T05:40Z, are parsed when reading JSON.";
        /// <summary>
        /// The help's two samples, Date(1198908717056) and 2012-03-21T05:40Z, show the string forms
        /// that are read as dates when this stays DateTime.
        /// </summary>
        public const DateParseHandling PROP_DATEPARSEHANDLING_DEFAULT = DateParseHandling.DateTime;

        public const string PROP_DATEFORMATSTRING = "DateFormatString";
        public const string PROP_DATEFORMATSTRING_DESC = "Specifies how custom date formatted strings are parsed when reading JSON.";
        /// <summary>
        /// A custom date format to parse with; empty by default.
        /// </summary>
        public const string PROP_DATEFORMATSTRING_DEFAULT = "";



        public const string PROP_OUTPUT_RAW = "OutputRawDocument";
        /// <summary>
        /// Off by default, so documents are parsed into columns; on passes each whole document
        /// downstream as a string.
        /// </summary>
        public const string PROP_OUTPUT_RAW_DESC = "Output as raw JSON document rather than parsing individual fields. This option is helpful if you have documents stored in a file and you want to pass them downstream as raw JSON string rather than parsing into columns.";
        public const bool PROP_OUTPUT_RAW_DEFAULT = false;

        public const string PROP_ON_ERROR_OUTPUT_RESPONSE_BODY = "OnErrorOutputResponseBody";
        /// <summary>
        /// Off by default, so the error output gets the ErrorMessage column text; on adds the exact
        /// response body for later parsing.
        /// </summary>
        public const string PROP_ON_ERROR_OUTPUT_RESPONSE_BODY_DESC = "When you redirect error to error output by default you get additional information in ErrorMessage column. Check this option if you need exact Response Body (Useful if its in JSON/XML format which needs to be parsed for additional information for later step).";
        public const bool PROP_ON_ERROR_OUTPUT_RESPONSE_BODY_DEFAULT = false;

        public const string PROP_CONVERT_FORMAT = "ConvertFormat";
        /// <summary>
        /// The help makes this depend on OutputRawDocument: with that off it is ignored, and with
        /// it on an XML document is output as JSON.
        /// </summary>
        public const string PROP_CONVERT_FORMAT_DESC = "Output convert raw XML document to JSON (Recommended). This option is ignored if OutputRawDocument=false. Once you do that any further parsing downstream must use JSON Parser rather than XML Parser.";
        public const bool PROP_CONVERT_FORMAT_DEFAULT = false;

        public const string PROP_INCLUDE_PARENT_COLS_WITH_ARRAY_TYPE = "IncludeParentColumnsWithArrayType";
        /// <summary>
        /// Off by default, so parent properties that are arrays are left out;
        /// FilterForParentColumnsWithArrayType, next, picks values from them when this is on.
        /// </summary>
        public const string PROP_INCLUDE_PARENT_COLS_WITH_ARRAY_TYPE_DESC = "Set this option to true if you want to output parent columns which are array. By default any parent column which is an array is not included in output. See also FilterForParentColumnsWithArrayType property if you set this property";
        public const bool PROP_INCLUDE_PARENT_COLS_WITH_ARRAY_TYPE_DEFAULT = false;

        public const string PROP_FILTER_FOR_PARENT_COLS_WITH_ARRAY_TYPE = "FilterForParentColumnsWithArrayType";
        public const string PROP_FILTER_FOR_PARENT_COLS_WITH_ARRAY_TYPE_DESC = "Filter expression to extract value form parent";
        public const string PROP_FILTER_FOR_PARENT_COLS_WITH_ARRAY_TYPE_DEFAULT = "";

        /// <summary>
        /// The help texts of OutputFilePath and OutputFileName repeat these two column names as
        /// literals, so renaming a column here means editing that help text too.
        /// </summary>
        public const string PROP_OUTPUT_FILEPATH_COLUMN_NAME_DEFAULT = "__FilePath";
        public const string PROP_OUTPUT_FILENAME_COLUMN_NAME_DEFAULT = "__FileName";
        /// <summary>
        /// File names get 150 and full paths 255 as their column lengths.
        /// </summary>
        public const int PROP_OUTPUT_FILENAME_COLUMN_LEN = 150;
        public const int PROP_OUTPUT_FILEPATH_COLUMN_LEN = 255;

        public const string PROP_OUTPUT_FILEPATH = "OutputFilePath";
        public const string PROP_OUTPUT_FILEPATH_DESC = "Set this option to true if you want to output FilePath. This option is ignored when you consume DirectValue or data from Url rather than local files. Output column name will be __FilePath";
        /// <summary>
        /// Path output starts off and name output starts on; per the help both apply only to local
        /// files, not to DirectValue or URLs.
        /// </summary>
        public const bool PROP_OUTPUT_FILEPATH_DEFAULT = false;

        public const string PROP_OUTPUT_FILENAME = "OutputFileName";
        public const string PROP_OUTPUT_FILENAME_DESC = "Set this option to true if you want to output FileName. This option is ignored when you consume DirectValue or data from Url rather than local files. Output column name will be __FileName";
        public const bool PROP_OUTPUT_FILENAME_DEFAULT = true;




        public const string PROP_ENABLE_ARCHIVE_FILE = "EnableArchiveFile";
        /// <summary>
        /// Off by default; when on, ArchiveFolderPath, OverwriteFileInArchiveFolder and
        /// ArchiveFileNamingConvention below describe where and how the processed file is moved.
        /// </summary>
        public const string PROP_ENABLE_ARCHIVE_FILE_DESC = "Set this option to true if you want to move processed file to archive folder.";
        public const bool PROP_ENABLE_ARCHIVE_FILE_DEFAULT = false;

        public const string PROP_ARCHIVE_FOLDER_PATH = "ArchiveFolderPath";
        public const string PROP_ARCHIVE_FOLDER_PATH_DESC = "Folder path where you want to move processed file.";
        public const string PROP_ARCHIVE_FOLDER_PATH_DEFAULT = "";


        public const string PROP_OVERWRITE_FILE_IN_ARCHIVE_FOLDER = "OverwriteFileInArchiveFolder";
        public const string PROP_OVERWRITE_FILE_IN_ARCHIVE_FOLDER_DESC = "Folder path where you want to move processed file.";
        /// <summary>
        /// False by default, so a file already in the archive folder is not overwritten unless a
        /// user opts in.
        /// </summary>
        public const bool PROP_OVERWRITE_FILE_IN_ARCHIVE_FOLDER_DEFAULT = false;


        public const string PROP_ARCHIVE_FILE_NAMING_CONV = "ArchiveFileNamingConvention";
        /// <summary>
        /// Placeholders {%name%}, {%ext%} and {%timestamp%} come from the help, as does
        /// {{System::ContainerStartTime,yyyyMMdd_HHmmss_fff}}, which inserts a variable formatted
        /// with a .NET custom date pattern down to milliseconds.
        /// </summary>
        public const string PROP_ARCHIVE_FILE_NAMING_CONV_DESC = "File naming convention for archived file. By default it will use same name as original source file processed. But you can control naming format using {%name%} and {%ext%} placeholders. Examples: {%name%}_{%timestamp%}_processed{%ext%} or {%name%}{%ext%}.{{System::ContainerStartTime,yyyyMMdd_HHmmss_fff}}";
        public const string PROP_ARCHIVE_FILE_NAMING_CONV_DEFAULT = "";




        public const string PROP_ENABLE_ARRAY_FLATTENING = "EnableArrayFlattening";
        /// <summary>
        /// Per the help, with $.customers[*] and an Addresses array, each item's fields become
        /// numbered columns such as Addresses.1.City; with the default cap of 10 items and two
        /// fields, City and State, that gives 20 columns.
        /// </summary>
        public const string PROP_ENABLE_ARRAY_FLATTENING_DESC = "Enables deep array flattening for selected filtered hierarchy. When you turn on this property it will flatten each property of each array item and expose as column (e.g. If you have Filter set as $.customers[*] and for each customer you have an array of Addresses then you may see output columns like Addresses.1.City, Addresses.1.State, Addresses.2.City, Addresses.2.State .... Addresses.N.City, Addresses.N.State). You can control how many array items you want to flatten by setting MaxArrayItemsToFlatten property.";
        public const bool PROP_ENABLE_ARRAY_FLATTENING_DEFAULT = false;

        public const string PROP_MAX_ARRAY_ITEMS_TO_FLATTEN = "MaxArrayItemsToFlatten";
        public const string PROP_MAX_ARRAY_ITEMS_TO_FLATTEN_DESC = "Maximum number of array items to flatten. inner array flattening. Adjust this property to control how many columns being generated. This option is ignored if you set EnableArrayFlattening=false";
        /// <summary>
        /// Caps the item numbers used in flattened column names, which limits the column count; the
        /// help says it is ignored while EnableArrayFlattening is false.
        /// </summary>
        public const int PROP_MAX_ARRAY_ITEMS_TO_FLATTEN_DEFAULT = 10;


        public const string PROP_USE_CONNECTION = "UseConnection";
        /// <summary>
        /// Off by default, so no connection credentials are used unless a user turns this on.
        /// </summary>
        public const string PROP_USE_CONNECTION_DESC = "Use connection to pass credentials for authentication (e.g. Use UserID/Password or Use OAuth Protocol for token based approach)";
        public const bool PROP_USE_CONNECTION_DEFAULT = false;

        public const string PROP_ENABLE_PIVOT = "EnablePivot";
        /// <summary>
        /// Per the help, pivoting turns columns into rows under two fixed columns, Pivot_Name and
        /// Pivot_Value.
        /// </summary>
        public const string PROP_ENABLE_PIVOT_DESC = "When this property is true then Column is converted to Row. Pivoted names will appear under  Pivot_Name column and values will appear under Pivot_Value field.";
        public const bool PROP_ENABLE_PIVOT_DEFAULT = false;

        public const string PROP_INCLUDE_PIVOTPATH = "IncludePivotPath";
        /// <summary>
        /// Adds a third pivot column, Pivot_Path, which carries the parent hierarchy of each
        /// pivoted value.
        /// </summary>
        public const string PROP_INCLUDE_PIVOTPATH_DESC = "When this property is true then one extra column Pivot_Path appears in the output along with Pivot_Name and Pivot_Value. This option is really useful to see parent hierarchy for pivoted value.";
        public const bool PROP_INCLUDE_PIVOTPATH_DEFAULT = false;

        public const string PROP_ENABLE_PIVOTPATH_SEARCHREPLACE = "EnablePivotPathSearchReplace";
        /// <summary>
        /// Depends on IncludePivotPath=true, so it only affects the Pivot_Path column.
        /// </summary>
        public const string PROP_ENABLE_PIVOTPATH_SEARCHREPLACE_DESC = "Enables custom search/replace function on Pivot_Path before final value appears in the output. This option is only valid when IncludePivotPath=true.";
        public const bool PROP_ENABLE_PIVOTPATH_SEARCHREPLACE_DEFAULT = false;

        public const string PROP_PIVOTPATH_SEARCHFOR = "PivotPathSearchFor";
        /// <summary>
        /// Uses the same --regex suffix convention as SearchFor; the sample MyData-(\\d+)--regex in
        /// source reads MyData-(\d+)--regex, capturing the digits after MyData-.
        /// </summary>
        public const string PROP_PIVOTPATH_SEARCHFOR_DESC = "Search string (static string or regex pattern) for search/replace operation on Pivot_Path. You can use --regex suffix to treat search string as Regular Expression (e.g. MyData-(\\d+)--regex ). To invoke case in-sensitive regex search use --regex. This option is only valid when EnablePivotPathSearchReplace=true.";
        public const string PROP_PIVOTPATH_SEARCHFOR_DEFAULT = "";

        public const string PROP_PIVOTPATH_REPLACEWITH = "PivotPathReplaceWith";
        /// <summary>
        /// In the help's sample, (\w+)@(\w+.com)--regex with ***@$2 replaces the part before the @
        /// with three asterisks and keeps the domain captured by group 2.
        /// </summary>
        public const string PROP_PIVOTPATH_REPLACEWITH_DESC = "Replacement string for search/replace operation on Pivot_Path. If you used --regex suffix in PivotPathSearchFor then you can use placeholders like $0, $1, $2... anywhere in this string (e.g. To remove first part of email id and just keep domain part you can do this way. Set PivotPathSearchFor=(\\w+)@(\\w+.com)--regex, and set current property i.e. PivotPathReplaceWith=***@$2 ). This option is only valid when EnablePivotPathSearchReplace=true.";
        public const string PROP_PIVOTPATH_REPLACEWITH_DEFAULT = "";


        public const string PROP_ENABLE_LARGE_NUMBER_HANDLING = "EnableBigNumberHandling";
        /// <summary>
        /// The help's sample number, 76000009353950433247780, has 23 digits, while Int64 tops out
        /// at 9,223,372,036,854,775,807, which has 19, so such a value cannot fit a 64-bit integer;
        /// this option is the help's answer to that, at a speed cost.
        /// </summary>
        public const string PROP_ENABLE_LARGE_NUMBER_HANDLING_DESC = "When this option is checked, system allows to parse large number (Higher than Int64) in JSON document (i.e. { id: 76000009353950433247780 } ). If you do not turn on this option then it may throw error if large number is encountered. This option is SLOW because it has to perform additional checks in order to avoid Large number overflow error so do not turn on unless you getting Large number error.";
        public const bool PROP_ENABLE_LARGE_NUMBER_HANDLING_DEFAULT = false;

        public const string PROP_ENABLE_PAGE_TOKEN_FOR_BODY = "EnablePageTokenForBody";
        /// <summary>
        /// Placeholders [$pagetoken$] and [$pagenumber$] go in the body; per the help, a body
        /// without [$pagetoken$] gets the token appended at its end.
        /// </summary>
        public const string PROP_ENABLE_PAGE_TOKEN_FOR_BODY_DESC = "If you wish to pass extracted pagination token or current page number in the body of next request then set this option to true. You can use [$pagetoken$] and [$pagenumber$] placeholders anywhere in the Body where you wish to insert extracted Page token. If you must set encoded token then you can use <%nextlink_encoded%> inside SuffixForNextUrl Property. If you dont use SuffixForNextUrl then raw nextLink or Token will be inserted inside the body. If you dont specify [$pagetoken$] placeholder in the body then NextPage Token will be appended at the end. NextPage Token is extracted by filter expression specified using property NextUrlSuffix";
        public const bool PROP_ENABLE_PAGE_TOKEN_FOR_BODY_DEFAULT = false;

        public const string PROP_PAGING_MAX_PAGES_EXPR = "PagingMaxPagesExpr";
        /// <summary>
        /// For APIs that keep returning the last page, this reads the total page count from a
        /// response, e.g. $.page_count.
        /// </summary>
        public const string PROP_PAGING_MAX_PAGES_EXPR_DESC = "Expression to extract Maximum pages to loop through. Some APIs don't stop pagination and keep returning last page data when you try to read data after last page. Specify expression (e.g. $.page_count ) to read total pages to loop through using this property.";
        public const string PROP_PAGING_MAX_PAGES_EXPR_DEFAULT = "";

        public const string PROP_PAGING_MAX_ROWS_EXPR = "PagingMaxRowsExpr";
        /// <summary>
        /// The help says PagingMaxPagesExpr wins when both are set, so this row-based limit only
        /// matters while that one is empty.
        /// </summary>
        public const string PROP_PAGING_MAX_ROWS_EXPR_DESC = "Expression to extract Maximum records to loop through. Some APIs don't stop pagination and keep returning last page data when you try to read data after last page. Specify expression (e.g. $.total_rows ) to read total pages to loop through using this property. This setting is ignored if you set PagingMaxPagesExpr.";
        public const string PROP_PAGING_MAX_ROWS_EXPR_DEFAULT = "";

        public const string PROP_PAGING_MAX_ROWS_DATAPATH_EXPR = "PagingMaxRowsDataPathExpr";
        /// <summary>
        /// Counts rows in each response for the row limit: if the first response reports 250 total
        /// rows and each response holds 100 items under $.orders[*], the running count reaches 250
        /// during the third response.
        /// </summary>
        public const string PROP_PAGING_MAX_ROWS_DATAPATH_EXPR_DESC = "When you enable PagingMaxRowsExpr (end pagination based on MaxRowCount) then you need to count records coming in each response. This expression extract all rows found under specified expression (e.g. $.orders[*] if all records found under orders node).";
        public const string PROP_PAGING_MAX_ROWS_DATAPATH_EXPR_DEFAULT = "";

        public const string PROP_FIRST_PAGE_BODY_PART = "FirstPageBodyPart";
        /// <summary>
        /// Per the help, this first-page fragment and NextPageBodyPart, below, only apply when
        /// HasDifferentNextPageInfo is true.
        /// </summary>
        public const string PROP_FIRST_PAGE_BODY_PART_DESC = "Use this property to set request body fragment for first page. HasDifferentNextPageInfo must be set to true to use this property.";
        public const string PROP_FIRST_PAGE_BODY_PART_DEFAULT = "";

        public const string PROP_NEXT_PAGE_BODY_PART = "NextPageBodyPart";
        public const string PROP_NEXT_PAGE_BODY_PART_DESC = "Use this property to set request body fragment for any request after first request. HasDifferentNextPageInfo must be set to true to use this property.";
        public const string PROP_NEXT_PAGE_BODY_PART_DEFAULT = "";

        public const string PROP_HAS_DIFFERENT_NEXT_PAGE_INFO = "HasDifferentNextPageInfo";
        public const string PROP_HAS_DIFFERENT_NEXT_PAGE_INFO_DESC = "Set this to true if you wish to specify different URL, Header, Body or Filter for first page and next page (i.e. Paginated response). Some APIs like Amazon MWS, NetSuite, Zuora) you may need to set this to true.";
        /// <summary>
        /// False by default, so per the help the first page and later pages use the same URL,
        /// header, body and filter.
        /// </summary>
        public const bool PROP_HAS_DIFFERENT_NEXT_PAGE_INFO_DEFAULT = false;

        public const string PROP_PAGEPLACEHOLDERS = "PagePlaceholders";
        /// <summary>
        /// Key=first|next pairs separated by semicolons, with keys url, header, body, filter or
        /// method; in the help's sample url=get|getNext, [$tag$] in the URL becomes get on the
        /// first request and getNext after that.
        /// </summary>
        public const string PROP_PAGEPLACEHOLDERS_DESC = "When HasDifferentNextPageInfo=true you can set this property to indicate first page and next page. You can specify different URL, Header, Body or Filter for first page and next page (i.e. Paginated response). Use [$tag$] as placeholder anywhere in the URL, Header, Body or Filter and at runtime system will replace it with correct value (first page or next page value). Syntax to specify placeholder for first page vs next page is like a connectionstring url=FirstPageValue|NextPageValue;header=FirstPageValue|NextPageValue;body=FirstPageValue|NextPageValue;filter=FirstPageValue|NextPageValue;method=FirstPageValue|NextPageValue; You can use one or more key/value pairs to make things dynamic (e.g. url, header, body, filter or method)  .For example if you have pagination in your API and First URL is http://abc.com/api/items/get and to get more records you have to call http://abc.com/api/items/getNext then you can use [$tag$] as placeholder in the URL http://abc.com/api/items/[$tag$] and specify this property with first page tag and next page tag as url=get|getNext  (Tags are separated using vertical bar). ";
        public const string PROP_PAGEPLACEHOLDERS_DEFAULT = "";

        public const string PROP_PAGINGMODE = "PagingMode";
        public const string PROP_PAGINGMODE_DESC = "Specified how you want to loop through multiple pages returned by REST API.";
        /// <summary>
        /// ByUrlPageNumber is the starting mode, which matches the page-number settings that
        /// follow.
        /// </summary>
        public const RestApiPagingMode PROP_PAGINGMODE_DEFAULT = RestApiPagingMode.ByUrlPageNumber;

        public const string PROP_PAGE_NUM_ATTR_IN_URL = "PageNumberAttributeNameInUrl";
        /// <summary>
        /// Several forms per the help: a query name such as page_num, a &lt;%page%&gt; placeholder
        /// in the URL path, or, for header-token paging, HEADER, PARAM=HEADER or
        /// PARAM=HEADER(regex). The sample cursor=X-CONTINUE-TOKEN(\\d*) in source reads with one
        /// backslash and keeps only the digits of the header value. The second literal starts with
        /// a space, so the joined text keeps a gap between sentences.
        /// </summary>
        public const string PROP_PAGE_NUM_ATTR_IN_URL_DESC = "e.g. Type page_num if URL looks like this => http://abc.com/?page_num=1&sort=true  (page number via query string)\r\n--or-- Type <%page%> if page number is inside URL path like this => http://abc.com/1/?sort=true  (e.g. replace page number in url with placeholder http://abc.com/<%page%>/?sort=true)\r\nPage number will be incremented by one for next URL until last page is reached or [Max Page Number] is reached. This parameter also controls pagination mode [ByResponseHeaderContinuationToken]. When this mode is used you can enter RESPONSE_HEADER_NAME --OR-- NEXT_QUERY_PARAM=RESPONSE_HEADER_NAME --OR-- NEXT_QUERY_PARAM=RESPONSE_HEADER_NAME(regular_expression)."
                                                                + " If NEXT_QUERY_PARAM (left side) is omitted then Response Header value is sent to next request in the same Header name. If you like to pass response header value in the next URL then use two parts (e.g. cursor=X-CONTINUE-TOKEN) ... this example will read X-CONTINUE-TOKEN header from response and pass it to next request in the URL like http://myapi.com/?cursor=[value-from-previous-response]. You can also use advanced syntax using Regular expression to extract substring from response header value (e.g. cursor=X-CONTINUE-TOKEN(\\d*)) will extract only numeric part from header value. Another example is cursor=X-CONTINUE-TOKEN(^((?!null\\b).)*$) ... this will return value if its other than \"null\" (word). For more information about using regular expression check this link https://vendor.example/links/?id=10124";
        public const string PROP_PAGE_NUM_ATTR_IN_URL_DEFAULT = "";


        public const string PROP_MAX_PAGE_NUMBER = "MaxPageNumber";
        public const string PROP_MAX_PAGE_NUMBER_DESC = "Maximum page number until which auto increment is allowed. Type zero for no limit. Next URL contains next page number (increment by one) until last page is detected or [Max Page Number] limit is reached.";
        /// <summary>
        /// Zero means no limit per the help, which is also the default, so counting continues until
        /// the last page is detected.
        /// </summary>
        public const int PROP_MAX_PAGE_NUMBER_DEFAULT = 0;

        public const string PROP_PagingEndRules = "PagingEndRules";
        /// <summary>
        /// The sample XML holds four PagingEndRule entries, with modes
        /// DetectBasedOnResponseStatusCode, DetectBasedOnRecordCount, DetectBasedOnResponseSize and
        /// DetectBasedOnResponseErrorMessage, and per the help any one match stops paging.
        /// </summary>
        public const string PROP_PagingEndRules_DESC = "Rules to end pagination. You can use XML markup to include multiple rules. Here is an example of XML with multiple rules. This will stop pagination if any of these rule matches (Status Code, Size, Error Message)  <ArrayOfPagingEndRule><PagingEndRule><Mode>DetectBasedOnResponseStatusCode</Mode><StatusCode>401</StatusCode></PagingEndRule><PagingEndRule><Mode>DetectBasedOnRecordCount</Mode></PagingEndRule><PagingEndRule><Mode>DetectBasedOnResponseSize</Mode><MinBytes>3</MinBytes><MaxBytes>200</MaxBytes></PagingEndRule><PagingEndRule><Mode>DetectBasedOnResponseErrorMessage</Mode><ErrString>key not found</ErrString></PagingEndRule></ArrayOfPagingEndRule>";
        public const string PROP_PagingEndRules_DEFAULT = "";

        public const string PROP_PAGE_INCR_BY = "PageNumberIncrement";
        public const string PROP_PAGE_INCR_BY_DESC = "Page counter increment. By default next page is incremented by one if this value is zero. You can also enter negative number if you want to decrease page counter.";
        /// <summary>
        /// Default 1, and the help treats 0 as 1 as well; a negative step counts down, so starting
        /// at 5 with -1 requests pages 5, 4, 3 and so on.
        /// </summary>
        public const int PROP_PAGE_INCR_BY_DEFAULT = 1;

        public const string PROP_START_PAGE_NUM_VAR = "StartPageNumberVariable";
        /// <summary>
        /// Per the help, this variable is ignored when the page number comes from a query-string
        /// parameter name.
        /// </summary>
        public const string PROP_START_PAGE_NUM_VAR_DESC = "Variable name which will hold starting page number. This is ignored if you using parameter name from query string to indicate page number.";
        public const string PROP_START_PAGE_NUM_VAR_DEFAULT = "";

        public const string PROP_PAGING_END_STRATEGY = "PagingEndStrategy";
        public const string PROP_PAGING_END_STRATEGY_DESC = "Specified how you want detect last page.";
        /// <summary>
        /// DetectWhenResultEmpty is the starting strategy for finding the last page.
        /// </summary>
        public const UrlPagingEndDetectionStrategy PROP_PAGING_END_STRATEGY_DEFAULT = UrlPagingEndDetectionStrategy.DetectWhenResultEmpty;

        public const string PROP_LAST_PAGE_CONDITION_CHECK_IF = "LastPageWhenConditionEqualsTo";
        public const string PROP_LAST_PAGE_CONDITION_CHECK_IF_DESC = "Condition result to compare to detect last page. Set this property to True if you want detect last page if condition is true else set this to False.";
        /// <summary>
        /// True means the last page is the one where the condition holds; false reverses that.
        /// </summary>
        public const bool PROP_LAST_PAGE_CONDITION_CHECK_IF_DEFAULT = true;

        public const string PROP_RESPONSE_MIN_BYTES = "ResponseMinBytes";
        public const string PROP_RESPONSE_MIN_BYTES_DESC = "Minimum bytes expected from response.";
        public const int PROP_RESPONSE_MIN_BYTES_DEFAULT = 0;

        public const string PROP_RESPONSE_MAX_BYTES = "ResponseMaxBytes";
        public const string PROP_RESPONSE_MAX_BYTES_DESC = "Maximum bytes from response.";
        /// <summary>
        /// Defaults give a byte range of 0 to 3; the PagingEndRules help sample uses the same two
        /// settings, as MinBytes and MaxBytes, in a DetectBasedOnResponseSize rule with 3 and 200.
        /// </summary>
        public const int PROP_RESPONSE_MAX_BYTES_DEFAULT = 3;





        public const string PROP_RESPONSE_ERR_STRING = "ResponseErrorString";
        public const string PROP_RESPONSE_ERR_STRING_DESC = "Expected error message sub string from response.";
        /// <summary>
        /// Substring looked for in a response; not found is the starting text.
        /// </summary>
        public const string PROP_RESPONSE_ERR_STRING_DEFAULT = "not found";


        public const string PROP_RESPONSE_STATUS_CODE = "ResponseStatusCode";
        public const string PROP_RESPONSE_STATUS_CODE_DESC = "Expected status code from response when page number you trying to access not found.";
        /// <summary>
        /// 404 is also the default of ErrorStatusCodeToMatch further down; the two are separate
        /// constants, so changing one leaves the other at 404.
        /// </summary>
        public const int PROP_RESPONSE_STATUS_CODE_DEFAULT = 404;



        public const string PROP_SAMPLE_DATA = "SampleData";
        /// <summary>
        /// Empty by default; per the help, this JSON is what output columns are worked out from.
        /// </summary>
        public const string PROP_SAMPLE_DATA_DESC = "Sample JSON data used to parse output columns.";
        public const string PROP_SAMPLE_DATA_DEFAULT = "";




        public const string PROP_EnableMultiPathMode = "EnableMultiPathMode";
        public const string PROP_EnableMultiPathMode_DESC = "Enable this option to treat DirectPath as list of paths / urls (separated by new line or double colon :: ). This option is very useful if you have many URLs / Paths with similar data structure and you want to return response from all URLs in one step (UNION all URLs with single dataset). Examples:  http://someurl1::http://someurl2 --OR-- c:\\file1::c:\\file2 --OR-- c:\\file1::https://someurl";
        public const bool PROP_EnableMultiPathMode_DEFAULT = false;




        public const string PROP_EnableRawOutputModeSingleRow = "EnableRawOutputModeSingleRow";
        /// <summary>
        /// Unlike the other raw mode, the help says no row terminator is searched for: the whole
        /// source becomes one row in one column, optionally wrapped in RawOutputDataRowTemplate.
        /// </summary>
        public const string PROP_EnableRawOutputModeSingleRow_DESC = "Enable Raw Document Output Mode with unstructured data processing option for any format (i.e. XML, Html, Text, Json). Unlike other option EnableRawOutputMode, this option doesn't invoke parser to extract documents by finding row terminator. It will source string as row value in single row/ single column. You can also define RawOutputDataTemplate along with this property (e.g. Template can be {data: [$1] } ). This will wrap response inside template string before sending to parser.";
        public const bool PROP_EnableRawOutputModeSingleRow_DEFAULT = false;

        public const string PROP_RawOutputDataRowTemplate = "RawOutputDataRowTemplate";
        /// <summary>
        /// [$1] is the content from the first expression, or the raw data when there is none; with
        /// expressions split by ||, [$2] up to [$N] follow in order. The help adds that with
        /// SaveContentAsBinary the template only runs when ResponseDataFile is set.
        /// </summary>
        public const string PROP_RawOutputDataRowTemplate_DESC = "When you enable EnableRawOutputModeSingleRow you can use this property. Template must be in JSON format (e.g. { data: [$1] } ). [$1] means content extracted using first expression or no expression (i.e. raw data). If RawOutputFilterExpr contains multiple expressions (separated by || ) then you can use multiple placeholders (i.e. [$1], [$2]...[$N]). RawOutputFilterExpr can have JsonPath, XmlPath, RegEx (set RawOutputExtractMode). If you using this along with SaveContentAsBinary then make sure to set ResponseDataFile else Template will not be invoked.";
        public const string PROP_RawOutputDataRowTemplate_DEFAULT = "";

        public const string PROP_RawOutputExtractMode = "RawOutputExtractMode";
        public const string PROP_RawOutputExtractMode_DESC = "Set this property to use Regex, JsonPath or XmlPath as expression to extract unstructured data when EnableRawOutputModeSingleRow=true and RawOutputDataRowTemplate is set.";
        /// <summary>
        /// JsonPath is the default way expressions are read; the help names Regex and XmlPath as
        /// the others.
        /// </summary>
        public const HttpResponseContentType PROP_RawOutputExtractMode_DEFAULT = HttpResponseContentType.JsonPath;

        public const string PROP_RawOutputFilterExpr = "RawOutputFilterExpr";
        public const string PROP_RawOutputFilterExpr_DESC = "Use this property to define one or multiple expressions (i.e. JsonPath,XPath,Regex) to extract information from source. This property is only valid when EnableRawOutputModeSingleRow=true and RawOutputDataRowTemplate is set.";
        /// <summary>
        /// Holds the expressions behind [$1], [$2] and so on in the row template; per the help it
        /// only applies with EnableRawOutputModeSingleRow=true and a template set.
        /// </summary>
        public const string PROP_RawOutputFilterExpr_DEFAULT = "";




        public const string PROP_EMPTY_INPUT_HANDLING = "EmptyInputProcessingMode";
        public const string PROP_EMPTY_INPUT_HANDLING_DESC = "Defines how to handle empty input. By default NULL or Empty input is skipped from parsing.";
        /// <summary>
        /// Ignore is the starting choice, so per the help null or empty input is skipped instead of
        /// parsed.
        /// </summary>
        public const EmptyInputProcessingMode PROP_EMPTY_INPUT_HANDLING_DEFAULT = EmptyInputProcessingMode.Ignore;

        public const string PROP_TREAT_EMPTY_INPUT_AS = "TreatEmptyInputAs";
        public const string PROP_TREAT_EMPTY_INPUT_AS_DESC = "Defines how to handle empty input. By default NULL or Empty input is skipped from parsing.";
        /// <summary>
        /// An empty JSON object with a space inside; per its name and help, this is the text put in
        /// place of empty input when that input is not skipped.
        /// </summary>
        public const string PROP_TREAT_EMPTY_INPUT_AS_DEFAULT = "{ }";




        public const string PROP_OUTPUT_ALL_UPSTREAM_COLUMNS = "OutputAllUpstreamColumns";
        /// <summary>
        /// Off by default, so only parsed columns reach the output; on also copies the other
        /// upstream columns.
        /// </summary>
        public const string PROP_OUTPUT_ALL_UPSTREAM_COLUMNS_DESC = "Include all upstream parent columns into output except the one you selected to parse. By default only parsed columns from Input document is included in the output. If you wish to include all other upstream columns in the output too then check this option.";
        public const bool PROP_OUTPUT_ALL_UPSTREAM_COLUMNS_DEFAULT = false;




        public const string PROP_TRANS_TYPE = "ArrayTransformationType";
        public const string PROP_TRANS_TYPE_DESC = "Array Transformation you want to apply. Useful for case when you have 2-Dimensional arrays with rows/columns in separate arrays.";
        /// <summary>
        /// None by default; per the help, the other choices target two-dimensional arrays whose
        /// rows and column names sit in separate arrays.
        /// </summary>
        public const ArrayTransformType PROP_TRANS_TYPE_DEFAULT = ArrayTransformType.None;

        public const string PROP_TRANS_COL_FILTER = "ArrayTransColumnNameFilter";
        public const string PROP_TRANS_COL_FILTER_DESC = "Filter expression to use to extract column names for array transformation.";
        /// <summary>
        /// Expression that finds the column names, paired with ArrayTransRowValueFilter for the row
        /// values.
        /// </summary>
        public const string PROP_TRANS_COL_FILTER_DEFAULT = "";

        public const string PROP_TRANS_ROW_FILTER = "ArrayTransRowValueFilter";
        public const string PROP_TRANS_ROW_FILTER_DESC = "Filter expression for row values (Not applicable for simple array transformation).";
        public const string PROP_TRANS_ROW_FILTER_DEFAULT = "";

        public const string PROP_TRANS_ENABLE_CUSTOM_COLUMNS = "ArrayTransEnableCustomColumns";
        /// <summary>
        /// For arrays such as { arr: [[10,11],[21,22]] } that lack a column-name array; the help
        /// adds that for column-less array or JSON Lines choices it means names come from the first
        /// line.
        /// </summary>
        public const string PROP_TRANS_ENABLE_CUSTOM_COLUMNS_DESC = "When you have 2D array but don't have column list specified in a separate array then use this option (e.g. { arr: [[10,11],[21,22]] } ). If you selected Column less array or JSON Lines option then this property means Column Names coming from First Line of array.";
        public const bool PROP_TRANS_ENABLE_CUSTOM_COLUMNS_DEFAULT = false;

        public const string PROP_TRANS_CUSTOM_COLUMNS = "ArrayTransCustomColumns";
        public const string PROP_TRANS_CUSTOM_COLUMNS_DESC = "When you have 2D array but don't have column list specified in a separate array then use specify column names here. Use comma separated list (e.g col1,col2,col3 ). Column name Order must match value order.";
        /// <summary>
        /// Names are matched to values by position, so col1,col2 against [10,11] gives col1=10 and
        /// col2=11.
        /// </summary>
        public const string PROP_TRANS_CUSTOM_COLUMNS_DEFAULT = "";



        public const string PROP_CSV_COLUMN_DELIMITER = "ColumnDelimiter";
        /// <summary>
        /// \\x in source becomes \x in the help, followed by four hex digits per character: \x0009
        /// is one tab, and \x00090009 repeats the group for two tabs.
        /// </summary>
        public const string PROP_CSV_COLUMN_DELIMITER_DESC = "Column delimiter for data you like to parse. To use custom delimiter type it directly or enter 4-digit hex string starting with \\x (e.g. you can enter \\x0009 for Tab character). For multiple characters repeat group. e.g. \\x00090009 if you need two tabs.";
        public const string PROP_CSV_COLUMN_DELIMITER_DEFAULT = ",";

        public const string PROP_CSV_HAS_COLUMN_HEADER_ROW = "HasColumnHeaderRow";
        public const string PROP_CSV_HAS_COLUMN_HEADER_ROW_DESC = "Column delimiter for data you like to parse.";
        /// <summary>
        /// True by default, so the first row is read as column names.
        /// </summary>
        public const bool PROP_CSV_HAS_COLUMN_HEADER_ROW_DEFAULT = true;

        public const string PROP_CSV_ALLOW_COMMENT = "AllowComment";
        public const string PROP_CSV_ALLOW_COMMENT_DESC = "Allow comment lines which can be skipped by parser. When comment line found row is skipped. See CommentCharacter to configure first character for commented line.";
        public const bool PROP_CSV_ALLOW_COMMENT_DEFAULT = false;


        public const string PROP_CSV_COMMENT_CHAR = "CommentCharacter";
        public const string PROP_CSV_COMMENT_CHAR_DESC = "Allow lines with comment. When comment line found row is skipped. See LineCommentCharacter property to configure first character for commented line.";
        /// <summary>
        /// # is the default first character marking a comment line, used only when AllowComment is
        /// on.
        /// </summary>
        public const string PROP_CSV_COMMENT_CHAR_DEFAULT = "#";

        public const string PROP_CSV_IGNORE_BLANK_LINES = "IgnoreBlankLines";
        public const string PROP_CSV_IGNORE_BLANK_LINES_DESC = "When this option is enabled, blank lines are skipped.";
        /// <summary>
        /// Off by default; DirectValue's help advises turning it on for CSV read from command-line
        /// output.
        /// </summary>
        public const bool PROP_CSV_IGNORE_BLANK_LINES_DEFAULT = false;

        public const string PROP_CSV_TREAT_BLANK_AS_NULL = "TreatBlankAsNull";
        public const string PROP_CSV_TREAT_BLANK_AS_NULL_DESC = "When this option is enabled, blank values for any column is treated as null so for string type rather than empty value you will see null value in the output.";
        /// <summary>
        /// Separate from TreatBlankNumberAsNull, TreatBlankDateAsNull and TreatBlankBoolAsNull
        /// further down, which default to true; this one covers any column, including strings, and
        /// starts off.
        /// </summary>
        public const bool PROP_CSV_TREAT_BLANK_AS_NULL_DEFAULT = false;


        public const string PROP_CSV_SKIP_EMPTY_RECORDS = "SkipEmptyRecords";
        public const string PROP_CSV_SKIP_EMPTY_RECORDS_DESC = "When this option is enabled, any row with empty values in all fields is skipped (e.g. , , , , ).";
        /// <summary>
        /// Per the help, a row such as , , , , with every field empty is dropped when this is on.
        /// </summary>
        public const bool PROP_CSV_SKIP_EMPTY_RECORDS_DEFAULT = false;


        public const string PROP_CSV_SKIP_ROWS = "SkipRows";
        public const string PROP_CSV_SKIP_ROWS_DESC = "Total data rows you like to skip (after header row)";
        public const int PROP_CSV_SKIP_ROWS_DEFAULT = 0;

        public const string PROP_CSV_SKIP_HEADER_COMMENT_ROWS = "SkipHeaderCommentRows";
        public const string PROP_CSV_SKIP_HEADER_COMMENT_ROWS_DESC = "Total rows you like to skip before header row. If its header less file then skip initial N rows (before any data row).";
        public const int PROP_CSV_SKIP_HEADER_COMMENT_ROWS_DEFAULT = 0;

        public const string PROP_CSV_TRIM_HEADERS = "TrimHeaders";
        public const string PROP_CSV_TRIM_HEADERS_DESC = "Trim column names if whitespace found before or after name";
        public const bool PROP_CSV_TRIM_HEADERS_DEFAULT = false;




        public const string PROP_CSV_TRIM_FIELDS = "TrimFields";
        /// <summary>
        /// Field trimming is separate from TrimHeaders above; both start off.
        /// </summary>
        public const string PROP_CSV_TRIM_FIELDS_DESC = "Trim value for each field if whitespace found before or after";
        public const bool PROP_CSV_TRIM_FIELDS_DEFAULT = false;

        public const string PROP_CSV_IGNORE_QUOTES = "IgnoreQuotes";
        /// <summary>
        /// When on, quote characters stay in values as ordinary text.
        /// </summary>
        public const string PROP_CSV_IGNORE_QUOTES_DESC = "Ignore quote character and consider it part of actual value";
        public const bool PROP_CSV_IGNORE_QUOTES_DEFAULT = false;


        public const string PROP_CSV_QUOTE_CHAR = "QuoteCharacter";
        public const string PROP_CSV_QUOTE_CHAR_DESC = "Quote character for quoted values.";
        /// <summary>
        /// One double-quote character: \" is the C# escape for it.
        /// </summary>
        public const string PROP_CSV_QUOTE_CHAR_DEFAULT = "\"";

        public const string PROP_CSV_THROW_ERR_ON_COL_MISMATCH = "ThrowErrorOnColumnCountMismatch";
        /// <summary>
        /// Per the help, the expected column count comes from the first row.
        /// </summary>
        public const string PROP_CSV_THROW_ERR_ON_COL_MISMATCH_DESC = "Throw error if record has different number of columns than actual columns detected based on first row";
        public const bool PROP_CSV_THROW_ERR_ON_COL_MISMATCH_DEFAULT = false;

        public const string PROP_CSV_THROW_ERR_ON_NO_RECORD = "ThrowErrorOnNoRecordFound";
        /// <summary>
        /// Off by default, so a blank file or no records is not treated as an error.
        /// </summary>
        public const string PROP_CSV_THROW_ERR_ON_NO_RECORD_DESC = "Throw error if no record found or file is blank";
        public const bool PROP_CSV_THROW_ERR_ON_NO_RECORD_DEFAULT = false;



        public const string PROP_ENCODING = "Encoding";
        public const string PROP_ENCODING_DESC = "Encoding of source file";
        /// <summary>
        /// Auto is the starting encoding; CharacterSet, next, names a specific one such as
        /// windows-1250.
        /// </summary>
        public const EncodingType PROP_ENCODING_DEFAULT = EncodingType.Auto;


        public const string PROP_CHARSET = "CharacterSet";
        public const string PROP_CHARSET_DESC = "Character set for text (e.g. windows-1250 )";
        public const string PROP_CHARSET_DEFAULT = "";

        public const string PROP_CULTURE = "Culture";
        public const string PROP_CULTURE_DESC = "Culture code (e.g. pt-BT). This helps to parse culture specific number formats (e.g. In some culture you may have comma rather than decimal points 0.1 can be 0,1)";
        /// <summary>
        /// Two defaults: none for a new setting and an empty string for when the property is
        /// absent, named by the MISSING_PROP suffix; they are different strings, so a test for one
        /// does not match the other.
        /// </summary>
        public const string PROP_CULTURE_DEFAULT = "none";
        public const string PROP_CULTURE_DEFAULT_MISSING_PROP = "";

        public const string PROP_TREAT_BLANK_NUMBER_AS_NULL = "TreatBlankNumberAsNull";
        /// <summary>
        /// The three blank-as-null options for numbers, dates and bools all default to true, so an
        /// empty string in such a column becomes NULL unless turned off.
        /// </summary>
        public const string PROP_TREAT_BLANK_NUMBER_AS_NULL_DESC = "Treat empty string as NULL for any numeric data types";
        public const bool PROP_TREAT_BLANK_NUMBER_AS_NULL_DEFAULT = true;


        public const string PROP_TREAT_BLANK_DATE_AS_NULL = "TreatBlankDateAsNull";
        public const string PROP_TREAT_BLANK_DATE_AS_NULL_DESC = "Treat empty string as NULL for any date/time data types";
        public const bool PROP_TREAT_BLANK_DATE_AS_NULL_DEFAULT = true;

        public const string PROP_TREAT_BLANK_BOOL_AS_NULL = "TreatBlankBoolAsNull";
        public const string PROP_TREAT_BLANK_BOOL_AS_NULL_DESC = "Treat empty string as NULL for bool data types";
        public const bool PROP_TREAT_BLANK_BOOL_AS_NULL_DEFAULT = true;



        public const string PROP_CONTINUE_ON_FILE_NOT_FOUND = "ContinueOnFileNotFoundError";
        /// <summary>
        /// False by default, so a missing local file stops processing with an error.
        /// </summary>
        public const string PROP_CONTINUE_ON_FILE_NOT_FOUND_DESC = "By default process stops with error if specified local file is not found. Set this property to true if you wish to continue rather than throwing file not found error.";
        public const bool PROP_CONTINUE_ON_FILE_NOT_FOUND_DEFAULT = false;

        public const string PROP_DISABLE_EXPECT_CONTINUE = "DisableExpect100Continue";
        /// <summary>
        /// Expect: 100-continue is the HTTP handshake where the client waits for the server's
        /// go-ahead before sending the body; false keeps that wait, which the help recommends for
        /// large uploads.
        /// </summary>
        public const string PROP_DISABLE_EXPECT_CONTINUE_DESC = "Set this option to true to disable Expect 100-continue negotiation for POST requests (or any requests with BODY). By default client waits for server response for POST request (this is done via Expect: 100-continue header in POST request). Disable this option to improve response time significantly in some cases (Disabling this option is not recommended for larger POST requests- i.e. File Upload)";
        public const bool PROP_DISABLE_EXPECT_CONTINUE_DEFAULT = false;

        public const string PROP_CONTINUE_ON_404 = "ContinueOnUrlNotFoundError";
        /// <summary>
        /// Per the help, true lets a 404 pass without an exception.
        /// </summary>
        public const string PROP_CONTINUE_ON_404_DESC = "If this option is true then component will continue without exception on 404 error (Url not found). This allows you to consume data gracefully.";
        public const bool PROP_CONTINUE_ON_404_DEFAULT = false;

        public const string PROP_CONSUME_RESPONSE_ON_ERROR = "ConsumeResponseOnError";
        /// <summary>
        /// The help says that with this on, the continue-on-message option cannot be used, so the
        /// two are not meant to be combined.
        /// </summary>
        public const string PROP_CONSUME_RESPONSE_ON_ERROR_DESC = "When error occurs no data is returned. Use this option to get content eventhough error occurs. When this option is checked you can't use [continue on error when specific string found in response] option";
        public const bool PROP_CONSUME_RESPONSE_ON_ERROR_DEFAULT = false;

        public const string PROP_CONTINUE_ON_ANY_ERROR = "ContineOnAnyError";
        /// <summary>
        /// Off by default, so any HTTP request exception stops the run.
        /// </summary>
        public const string PROP_CONTINUE_ON_ANY_ERROR_DESC = "Continue when any type of exception occurs during http request";
        public const bool PROP_CONTINUE_ON_ANY_ERROR_DEFAULT = false;

        public const string PROP_CONTINUE_ON_ERROR_FOR_MESSAGE = "ContineOnErrorForMessage";
        /// <summary>
        /// Pairs with ErrorSubstringToMatch below, which holds the text to look for in the
        /// response.
        /// </summary>
        public const string PROP_CONTINUE_ON_ERROR_FOR_MESSAGE_DESC = "Continue on error when specified substring found in response";
        public const bool PROP_CONTINUE_ON_ERROR_FOR_MESSAGE_DEFAULT = false;

        public const string PROP_CONTINUE_ON_ERROR_FOR_STATUS_CODE = "ContineOnErrorForStatusCode";
        /// <summary>
        /// Pairs with ErrorStatusCodeToMatch, a single code, and ErrorStatusCodeToMatchRegex,
        /// several codes, below.
        /// </summary>
        public const string PROP_CONTINUE_ON_ERROR_FOR_STATUS_CODE_DESC = "Continue on error when specified status code returned from web server";
        public const bool PROP_CONTINUE_ON_ERROR_FOR_STATUS_CODE_DEFAULT = false;

        public const string PROP_ERROR_STATUS_CODE_TO_MATCH = "ErrorStatusCodeToMatch";
        public const string PROP_ERROR_STATUS_CODE_TO_MATCH_DESC = "Status code to match when error occurs and ContineOnErrorForStatusCode option is true. If Response status code matches to this code then task continues to run";
        /// <summary>
        /// 404 by default, the same number as ResponseStatusCode above, but kept as a separate
        /// constant.
        /// </summary>
        public const int PROP_ERROR_STATUS_CODE_TO_MATCH_DEFAULT = 404;

        public const string PROP_ERROR_STATUS_CODE_TO_MATCH_REGEX = "ErrorStatusCodeToMatchRegex";
        public const string PROP_ERROR_STATUS_CODE_TO_MATCH_REGEX_DESC = "Status code(s) to match - separated by vertical bar (e.g. 404|405). When error occurs and ContineOnErrorForStatusCode option is true then if StatusCode matches to this code(s) then task continues to run";
        /// <summary>
        /// Codes are separated by vertical bars, so 404|405 matches either status.
        /// </summary>
        public const string PROP_ERROR_STATUS_CODE_TO_MATCH_REGEX_DEFAULT = "";

        public const string PROP_ERROR_SUBSTRING_TO_MATCH = "ErrorSubstringToMatch";
        public const string PROP_ERROR_SUBSTRING_TO_MATCH_DESC = "Error substring to match when error occurs and ContineOnErrorForMessage option is true. If Response status code matches to this code then task continues to run";
        public const string PROP_ERROR_SUBSTRING_TO_MATCH_DEFAULT = "";

        /// <summary>
        /// static readonly rather than const: the values are read at run time, not copied into
        /// callers at compile time, and cannot be used where C# demands a constant, such as
        /// attribute arguments or case labels.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        /// <summary>
        /// False, so with COMP_TYPE set to Transform the component is described as synchronous.
        /// </summary>
        public static readonly bool IsAsyncTransform = false;
        public static readonly bool SupportExternalMetadata = true;

    }
}
