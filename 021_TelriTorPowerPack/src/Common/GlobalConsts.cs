/*
 * Holds the constant strings, flags and numbers that the pack's components share: property names
 * with their description text and default values, property-grid categories, page titles, task
 * identifiers, embedded-resource name prefixes and the parts of assembly and help names. Most
 * properties follow one pattern, a PROP_ name constant with _DESC and _DEFAULT companions, so a
 * property's name, description and start value sit together. Nothing here holds state or has to be
 * called in order; values are read directly. Every member except FriendlyVersion is const, so its
 * text is fixed into any caller built against it.
 */
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Common
{
    public partial class GlobalConsts
    {
        /// <summary>
        /// The three error-column names are plain text; COL_ERR_DATA holds the same text as the
        /// ErrorRawData property of SsisErrorInfo.
        /// </summary>
        public const string COL_ERR_DATA = "ErrorRawData";
        public const string COL_ERR_COL_NAME = "ErrorColumnName";
        public const string COL_ERR_MSG = "ErrorMessage";

        public const string CAT_CLIENT_CERTIFICATE = "Client Certificate";

        /// <summary>
        /// 'Z' and 'T' are not .NET format specifiers, so they are written as literal characters,
        /// and the result is correct only for a UTC value. FFF drops trailing zero digits:
        /// 12:30:05.500 prints as 12:30:05.5, and a whole second prints as 12:30:05 with no dot.
        /// </summary>
        public const string ISO_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss.FFFZ"; //For ISO 8601 STANDART

        public const string NOT_SET = "<NOT SET>"; //Used in misc places.

        public const string CAT_PROXY = "Proxy"; //Used in misc places.

        public const string CLASSNAME_GENERIC = "Generic"; //Used in Connection In BIDS UI

        public const string BETA_SUFFIX = " (Beta)"; //Used in BIDS Title for Beta

        public const string CRYPT_PREFIX = "0x";
        public const string CRYPT_P = "<CRYPT_PASSWORD>";

        public const string CONNECTIONTYPE_PREFIX = "ZS-";

        /// <summary>
        /// These three use the same angle-bracket form as NOT_SET; code that compares list text
        /// with them must match the exact text, brackets and case included.
        /// </summary>
        public const string SELECT_VARIABLE = "<Select Variable>";
        public const string NEW_VARIABLE = "<New Variable>";
        public const string CLEAR_LIST = "<Reset>";

        /// <summary>
        /// The connection type codes are upper case, so a case-sensitive comparison with "File"
        /// will not match CONN_TYPE_FILE.
        /// </summary>
        public const string CONN_TYPE_FILE = "FILE";
        public const string CONN_TYPE_FLATFILE = "FLATFILE";
        public const string CONN_TYPE_OLEDB = "OLEDB";
        public const string CONN_TYPE_EXCEL = "EXCEL";
        public const string CONN_TYPE_SMTP = "SMTP";

        public const string CONNECTION_NODE = "ConnectionManager"; //XML node name

        /// <summary>
        ///  Change This to your own ID
        /// </summary>
        [System.Obsolete("Change This to your own ID")]
        public const string GUID_YOURTASK = "C2B8EC55-C532-4E95-95F3-673EBCE2B4D6";

        /// <summary>
        /// Each GUID_ value is a bare 8-4-4-4-12 hex string without braces, a form Guid.Parse
        /// accepts, and each task constant has its own value; GUID_YOURTASK above carries an
        /// Obsolete attribute, so any use of it is flagged.
        /// </summary>
        public const string GUID_TIMERTASK = "22508511-8E4B-4503-8A82-2CA714075421";
        public const string GUID_AZURECLOUDTASK = "B37FA534-6673-48B4-9E51-02B4A42E2BEA";
        public const string GUID_AMAZONCLOUDTASK = "856E8D6E-F1AA-42EA-AD0E-5EA4D95514ED";
        public const string GUID_REPORTINGSERVICESTASK = "5DE0454E-F2C5-46FB-BF0A-816C2BA94522";
        public const string GUID_AMAZONREDSHIFTCLUSTERTASK = "39E245E5-0B8C-4C20-84FB-62C0CD3B5E01";
        public const string GUID_AMAZONREDSHIFTEXECUTESQLTASK = "5A6316EF-92D2-407C-949E-9430E9AE55FA";
        public const string GUID_AMAZONREDSHIFTDATATRANSFERTASK = "8C7B44A0-78E9-4836-B6AA-AB766A763D7F";
        public const string GUID_AMAZON_DYNAMODB_EXECUTESQL_TASK = "A7DBBDD8-C0D8-4D93-93FB-A8782FDF2FE9";

        public const string GUID_HTMLEMAILTASK = "1960151B-BD45-48E0-89C2-8A0918CFD716";

        public const string GUID_EXCELEXPORT_TASK = "9EAE3FFC-6C10-4285-85B8-DA434DC776AE";
        public const string GUID_JSONEXPORT_TASK = "AEC72B4F-07C7-4388-85D8-66F33313583A";
        public const string GUID_XMLEXPORT_TASK = "C885A542-C44E-468E-B4AE-4AAECDC5AC05";
        public const string GUID_CSVEXPORT_TASK = "B0F47EA0-AAF1-4BE1-8D8E-26E7F1718A9C";
        public const string GUID_RESTAPITASK = "A8FD40B1-BC6D-4477-8DB0-0836C5303AC5";
        public const string GUID_LOGGINGTASK = "80C62BCC-3162-429D-B356-30F2ACBF8D21";
        public const string GUID_JSONPARSERTASK = "F1FC207D-4959-402C-B70D-4C19372F5D3C";
        public const string GUID_REGX_PARSER_TASK = "6484AE69-B0F2-4CFC-BB62-71AA15801A00";
        public const string GUID_XML_PARSER_TASK = "24D822E8-01EE-4F62-9014-B8AB823C3B3F";
        public const string GUID_DOWNLOADFILETASK = "D5A67661-6045-4822-8D64-DD7B3D8402D5";
        public const string GUID_SETVARIABLETASK = "4114C605-876A-4538-9CC5-4EBDC0CC80FD";

        public const string GUID_FILE_OPERATION_TASK = "BCFE8FC6-ABC4-480B-9355-A43A9FCBA4E3";

        public const string GUID_VALIDATIONTASK = "0636B2AB-D247-4EF6-8077-FF9039DACE7C";
        public const string GUID_MONGODB_EXECUTESQL_TASK = "E741C67E-D854-42A1-96AB-A7B06C1ECDD4";
        public const string GUID_POSTGRESQL_EXECUTESQL_TASK = "4FE1C152-55C6-402C-B41B-06A4356C685F";
        public const string GUID_COMPRESSION_TASK = "1AEBDB2E-FB28-4F4D-B370-5A18DECA78EF";
        public const string GUID_ENCRYPTION_TASK = "EDFAB98A-1AAD-4B22-9C32-15C7801E4448";
        public const string GUID_SFTP_TASK = "6B39A125-30F5-48E7-9531-D9A65EFF9DDE";

        public const string GUID_SALESFORCE_API_TASK = "6B0928FE-A69D-44A4-9E3E-82BFACC8D60E";

        //Common Property
        public const string PROP_CONNECTIONSTRING = "ConnectionString";
        public const string PROP_NAME = "Name";
        public const string PROP_DESC = "Description";

        public const string CAT_AUDITING = "Auditing";
        public const string CAT_MAPPING = "Mapping";
        public const string CAT_GENERAL = "General";
        public const string CAT_SETTINGS = "Settings";
        public const string CAT_SOURCE = "Source";
        public const string CAT_TARGET = "Target";
        public const string CAT_METADATA = "Metadata";
        public const string CAT_SECURITY = "Security";
        public const string CAT_PERFORMANCE = "Performance";
        public const string CAT_ENCRYPTION = "Encryption";

        public const string CAT_ADVANCED = "Advanced";
        public const string CAT_RETRY = "Retry";

        public const string CAT_TOKEN = "Token";
        public const string CAT_HMAC = "HMAC";

        //Misc Properties

        public const string PROP_SELFREF = "SelfRef"; //Used to link up UI Connection in BIDS with Package Connection

        /// <summary>
        /// The default of false keeps the behaviour the description names for errors: a failed
        /// batch rejects all of its records, good ones included.
        /// </summary>
        public const string PROP_SwitchToRowByRowOnBatchFail = "SwitchToRowByRowOnBatchFail";
        public const string PROP_SwitchToRowByRowOnBatchFail_DESC = "When this option is true then each batch is processed in bulk mode in first attempt and when it fails that particular batch is processed in row by row mode to detect bad record. By default when error occurs all records from that batch is rejected but when this option is true you can process all good records and only reject records causing error.";
        public const bool PROP_SwitchToRowByRowOnBatchFail_DEFAULT = false;

        public const string PROP_LOGGINGMODE = "LoggingMode";
        public const string PROP_LOGGINGMODE_DESC = "LoggingMode determines how much information is logged during Package Execution. Set Logging mode to Debugging for maximum log.";
        /// <summary>
        /// An enum value is a compile-time constant, so it can be a const default; Normal is the
        /// level a new component starts with.
        /// </summary>
        public const LoggingMode PROP_LOGGINGMODE_DEFAULT = LoggingMode.Normal;

        public const string PROP_LOGLEVEL = "LogLevel";
        public const string PROP_LOGLEVEL_DESC = "LogLevel determines how much information is logged during Package Execution. Set Logging mode to Debugging for maximum log.";

        public const string PROP_PREFIX_TIMESTAMP = "PrefixTimestamp";
        public const string PROP_PREFIX_TIMESTAMP_DESC = "When you enable this property it will prefix timestamp before Log messages.";
        /// <summary>
        /// With the default of false, log messages carry no timestamp prefix until a user turns the
        /// option on.
        /// </summary>
        public const bool PROP_PREFIX_TIMESTAMP_DEFAULT = false;


        /// <summary>
        /// The prefix ends with "/" and the suffix starts with "/", so joining prefix, a segment
        /// and suffix puts exactly one slash on each side of the segment.
        /// </summary>
        public const string BASE_APIHELP_URL_PREFIX = "https://vendor.example/api/integration-hub/";
        public const string BASE_APIHELP_URL_SUFFIX = "/help/ssis/getting-started/";
        /// <summary>
        /// The text ends in "src=", so whatever is appended becomes the value of that query
        /// parameter; characters such as &amp; or spaces would need URL encoding to stay inside
        /// that value.
        /// </summary>
        public const string BASE_HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=";

        /// <summary>
        /// PAGE_GENERAL and PAGE_MAPPINGS hold the same text as CAT_GENERAL and CAT_MAPPING, so the
        /// string alone cannot tell a page title from a category name.
        /// </summary>
        public const string PAGE_GENERAL = "General";
        public const string PAGE_MAPPINGS = "Mapping";
        public const string PAGE_ERROR_OUT = "Error Out";
        public const string PAGE_COLUMNS = "Columns";

        /// <summary>
        /// Unlike the const fields, whose text is copied into each calling assembly when it is
        /// built, this property is read from this assembly at run time.
        /// </summary>
        public static string FriendlyVersion
        {
            get
            {
                return "1.5.2.1";
            }
        }

        /// <summary>
        /// A verbatim string keeps its line breaks and spacing exactly as typed, and the "--//"
        /// markers inside it are literal text, not C# comments.
        /// </summary>
        public const string HELP_QUERY_EXAMPLES = @"select * from MyTable  --// returns all rows and all columns from MyTable
select col1,col2 from MyTable  --// returns all rows and only two columns col1,col2 from MyTable
select top 2 * from MyTable  --// returns first two records from MyTable
select * from MyTable where col1=55 --// returns all rows where col1 = 55 (numeric value)
select * from MyTable where col1 <> 55 --// returns all rows where col1 is not equal to 55 (numeric value)
select * from MyTable where col1=55 and col2=44 --// returns all rows where col1 = 55 and col2=44 (numeric value)
select * from MyTable where col3='ABC' --// returns all rows where col3 = 'ABC' (string value)


-------- see documentation for more information ---------";


        /// <summary>
        /// ISVERSION is built into ASSEMBLY_SUFFIX, so changing it changes the UI assembly name
        /// there; SQL_ASSEMBLY_VERSION is a separate literal and is not derived from ISVERSION.
        /// </summary>
        public const string ISVERSION = "150";
        public const string SQL_ASSEMBLY_VERSION = "15.0.0.0";
        public const string TOOLBOX_PREFIX = "ZS ";
        /// <summary>
        /// Each icon prefix ends in ".", the separator of manifest resource names, so a resource
        /// file name appended to it gives a full resource name.
        /// </summary>
        public const string TRANS_ICO_PREFIX = "TelriTor.PowerPack.Resources.Transform.";
        public const string ADAPTER_ICO_PREFIX = "TelriTor.PowerPack.Resources.Adapter.";
        public const string ADAPTER_ICO_PREFIX_API = "TelriTor.PowerPack.Resources.Api.Adapter.";
        public const string TASK_ICO_PREFIX = "TelriTor.PowerPack.Resources.Task.";
        public const string CONN_ICO_PREFIX = "TelriTor.PowerPack.Resources.Connection.";

        public const string ERROR_OUT_URL = "http://msdn.microsoft.com/en-us/library/ms140083(v=sql.110).aspx";

        //this will be used to get PcmInfo at runtime (do not remove this from here without noticing actual source)
        public const string CLASS_PREFIX = "TelriTor.PowerPack.";
        /// <summary>
        /// The parts are joined when the code is built; with ISVERSION "150" the assembly part
        /// reads PowerPack150.UI after the root name, followed by version, culture and public key
        /// token. The leading comma is the separator that follows a type name in an
        /// assembly-qualified name.
        /// </summary>
        public const string ASSEMBLY_SUFFIX = ",TelriTor.PowerPack" +
                                              ISVERSION +
                                              ".UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Each part begins with "; ", so the whole text can be appended directly to another
        /// message and keeps its separators.
        /// </summary>
        public const string CONTACT_INFO_P1 = "; TelriTor LLC (c) All Rights Reserved" + "; SSIS PowerPack" +
                                               "; http://www.vendor.example/support";

        public const string PROP_USE_PROXY = "UseProxy";
        /// <summary>
        /// Off by default; by its description, the system default proxy then applies.
        /// </summary>
        public const bool PROP_USE_PROXY_DEFAULT = false;
        public const string PROP_USE_PROXY_DESC = "Enable custom proxy settings (If this is not set then system default proxy will be used. To disable proxy totally uncheck this option and check DoNotUseDefaultProxy option if available)";


        public const string PROP_PROXY_URL = "ProxyUrl";
        public const string PROP_PROXY_URL_DESC = "Web URL of Proxy server (including port  if necessary). [e.g. http://myproxyserver:8080/]";
        public const string PROP_PROXY_URL_DEFAULT = "";


        public const string PROP_PROXY_USE_CREDS = "UseProxyCreds";
        /// <summary>
        /// Off by default, so no user id or password goes to the proxy until it is turned on; the
        /// username and password properties below supply them.
        /// </summary>
        public const bool PROP_PROXY_USE_CREDS_DEFAULT = false;
        public const string PROP_PROXY_USE_CREDS_DESC = "Enable passing userid and password to proxy server";


        public const string PROP_PROXY_USERNAME = "ProxyUserName";
        public const string PROP_PROXY_USERNAME_DESC = "Proxy username";
        public const string PROP_PROXY_USERNAME_DEFAULT = "";
        public const string PROP_PROXY_PASSWORD = "ProxyPassword";
        public const string PROP_PROXY_PASSWORD_DESC = "Proxy password";
        public const string PROP_PROXY_PASSWORD_DEFAULT = "";


        public const string PROP_PROXY_DONOTUSE_SYSDEF_DESC = "Do not use system default proxy (This setting is ignored if UseProxy=true)";


        public const string PROP_USERCOMPONENTTYPENAME = "UserComponentTypeName";


        public const string PROP_METADATA_SCAN_MODE = "MetaDataScanMode";
        /// <summary>
        /// Auto is the default; by its description, a few records are scanned to determine each
        /// column's type and length.
        /// </summary>
        public const MetaDataScanMode PROP_METADATA_SCAN_MODE_DEFAULT = MetaDataScanMode.Auto;
        public const string PROP_METADATA_SCAN_MODE_DESC = "Metadata scan mode controls how data type and length is determined. By default few records scanned to determine datatype/length. Changing ScanMode affects length/datatype accuracy.";


        public const string PROP_METADATA_CUSTOM_LEN = "MetaDataCustomLength";
        /// <summary>
        /// 1000 is the length given to every string column, and by its description it is used only
        /// when MetaDataScanMode is Custom.
        /// </summary>
        public const int PROP_METADATA_CUSTOM_LEN_DEFAULT = 1000;
        public const string PROP_METADATA_CUSTOM_LEN_DESC = "Length for all string column. This option is only valid for MetaDataScanMode=Custom";

        public const string PROP_METADATA_TREATSTRINGASASCII = "MetaDataTreatStringAsAscii";
        /// <summary>
        /// With the default of false, strings are detected as DT_WSTR (Unicode); true makes them
        /// DT_STR.
        /// </summary>
        public const bool PROP_METADATA_TREATSTRINGASASCII_DEFAULT = false;
        public const string PROP_METADATA_TREATSTRINGASASCII_DESC = "When this option is true, it detects all string values as DT_STR (Ascii) rather than DT_WSTR (Unicode)";


    }
}
