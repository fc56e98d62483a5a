/*
 * Holds the fixed settings of the CSV file destination: capability flags, a version number, and
 * for each configurable property a name, a description text and a default value. Each property is
 * spelled as a PROP_X name constant with matching PROP_X_DESC and PROP_X_DEFAULT constants, so
 * code that registers or reads a property can pair the three by that naming. Several descriptions
 * state how properties interact, such as Append making OverwriteFileIfExists ignored and
 * CharacterSet making Encoding ignored.
 */
using System;
using System.Text;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    public class FileReaderWriterConsts
    {
        /// <summary>
        /// The four capability flags are static readonly rather than const, so other assemblies
        /// read their values at run time instead of copying them in when they compile; changing one
        /// only needs this assembly rebuilt.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = false;
        public static readonly bool SupportExternalMetadata = false;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// Unlike the flags, CUR_VERSION is const, so an assembly compiled against it keeps the
        /// number it saw until that assembly is rebuilt.
        /// </summary>
        public const int CUR_VERSION = 4;

        // Contact, help and icon of the CSV File Destination (CsvDestination hands them to its base).
        public const string ContactInfo = "CSV File Destination" + GlobalConsts.CONTACT_INFO_P1;
        /// <summary>
        /// These values are concatenated at compile time, which the language only allows because
        /// the GlobalConsts parts are const strings too.
        /// </summary>
        public const string HelpUrl = GlobalConsts.BASE_HELP_URL + "CsvDestination";
        public const string IconResource = GlobalConsts.ADAPTER_ICO_PREFIX + "CsvDestination.ico";

        /// <summary>
        /// Editing a name constant's string changes the property name everywhere it is used, while
        /// editing a _DESC string only changes the help text; this description offers FILE or
        /// FLATFILE as the connection types.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "RuntimeConnection";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type [FILE or FLATFILE] for this component";

        public const string PROP_APPEND = "Append";
        public const string PROP_APPEND_DESC = "Append data to file";
        public const bool PROP_APPEND_DEFAULT = false;

        public const string PROP_COLUMNSEPARATOR = "ColumnDelimiter";
        public const string PROP_COLUMNSEPARATOR_DESC = @"Field separator for data files. (NOTE: use \t for tab, \r\n for new line (This is default), \r for carriage return, \n for new line). You can type any string here including special values such as {SPACE}, {NEWLINE}, {TAB}, {CR}, {LF}, {CRLF}. To use Hex code for seperator you may use \xNN (for ascii) or \xNNNN (for unicode charcter). For example \x221E will use infinity symbol as column seperator.";
        /// <summary>
        /// The column delimiter default is a plain comma, while the row delimiter default is the
        /// {NEWLINE} placeholder, one of the special values the descriptions list next to \t, \r\n
        /// and \xNN hex codes.
        /// </summary>
        public const string PROP_COLUMNSEPARATOR_DEFAULT = ",";

        public const string PROP_ROWSEPARATOR = "RowDelimiter";
        public const string PROP_ROWSEPARATOR_DESC = @"Row separator for data files (If this is not specified then New line is used). (NOTE: use \t for tab, \r\n for new line (This is default), \r for carriage return, \n for new line). You can type any string here including special values such as {SPACE}, {NEWLINE}, {TAB}, {CR}, {LF}, {CRLF}. To use Hex code for seperator you may use \xNN (for ascii) or \xNNNN (for unicode charcter). For example \x221E will use infinity symbol as column seperator.";
        public const string PROP_ROWSEPARATOR_DEFAULT = "{NEWLINE}";

        public const string PROP_ACCESSMODE = "AccessMode";
        public const string PROP_ACCESSMODE_DESC = "File path access mode (e.g. direct or variable)";
        /// <summary>
        /// Per the descriptions, the access mode chooses between the path typed into FilePath and a
        /// path held in the variable named by FilePathVariable; both text defaults are empty.
        /// </summary>
        public const CloudFileAccessMode PROP_ACCESSMODE_DEFAULT = CloudFileAccessMode.Direct;

        public const string PROP_FILEPATH_VAR = "FilePathVariable";
        public const string PROP_FILEPATH_VAR_DESC = "Variable name which holds file path where you want to write data";
        public const string PROP_FILEPATH_VAR_DEFAULT = "";

        public const string PROP_COMPRESSIONTYPE = "CompressionType";
        public const string PROP_COMPRESSIONTYPE_DESC = "Compression format for source file (e.g. gzip, zip). If you compress files then add correct extension to file path manually (e.g. *.gz or *.zip).";
        /// <summary>
        /// No compression by default; the description says choosing gzip or zip leaves the
        /// extension alone, so the path itself must carry .gz or .zip.
        /// </summary>
        public const FileCompressionType PROP_COMPRESSIONTYPE_DEFAULT = FileCompressionType.None;

        public const string PROP_FILEPATH = "FilePath";
        public const string PROP_FILEPATH_DESC = "File path where you want to write data. You can also use variable placeholders anywhere in the path. Example: myroot/folder/{{User::FileName}}  --OR--  myroot/folder/file_{{System::StartTime,yyyyMMdd}}.dat";
        public const string PROP_FILEPATH_DEFAULT = "";

        public const string PROP_ENABLE_FILE_SPLIT = "EnableFileSplit";
        public const string PROP_ENABLE_FILE_SPLIT_DESC = "Enable splitting large file into multiple files (see FileSplitMode to configure splitting mode).";
        /// <summary>
        /// Splitting is off by default; once on, ByRowCount is the default mode, and with
        /// MaxRowsPerFile at 100000 a 250000-row load, filled to the limit before each new file as
        /// the description says, ends up as three files of 100000, 100000 and 50000 rows.
        /// </summary>
        public const bool PROP_ENABLE_FILE_SPLIT_DEFAULT = false;

        public const string PROP_FILE_SPLIT_MODE = "FileSplitMode";
        public const string PROP_FILE_SPLIT_MODE_DESC = "Specifies file splitting method (i.e. split by row count).";
        public const SplitMode PROP_FILE_SPLIT_MODE_DEFAULT = SplitMode.ByRowCount;

        public const string PROP_FILE_SPLIT_ROW_COUNT = "MaxRowsPerFile";
        public const string PROP_FILE_SPLIT_ROW_COUNT_DESC = "Specifies maximum rows per file when FileSplitMethod is set to ByRowCount. When this row count is reached data is written to new file.";
        public const int PROP_FILE_SPLIT_ROW_COUNT_DEFAULT = 100000;

        public const string PROP_FILE_SPLIT_SIZE = "MaxSizePerFile";
        public const string PROP_FILE_SPLIT_SIZE_DESC = "Specifies maximum size per file when FileSplitMethod is set to BySize. Enter size in following size format specifier allowed bytes, kb, mb, gb, tb (e.g. 100mb)";
        /// <summary>
        /// The size limit is kept as text with a unit suffix from bytes, kb, mb, gb or tb, such as
        /// 10mb, not as a byte count, so whatever reads it has to parse the suffix.
        /// </summary>
        public const string PROP_FILE_SPLIT_SIZE_DEFAULT = "10mb";


        public const string PROP_OVERWRITE = "OverwriteFileIfExists";
        public const string PROP_OVERWRITE_DESC = "Indicates whether you want to overwrite target file if exists. This setting is ignored if Append=true";
        /// <summary>
        /// Overwrite is off by default and, per its description, ignored whenever Append is true.
        /// </summary>
        public const bool PROP_OVERWRITE_DEFAULT = false;


        public const string PROP_DATETIME_FORMAT = "DateTimeFormat";
        public const string PROP_DATETIME_FORMAT_DESC = "Date time format string for any column with DT_DBDATETIME, DT_DBDATETIME2 or DB_DATE format";
        /// <summary>
        /// The default format uses a four-digit year, a 24-hour clock and whole seconds with no
        /// fraction.
        /// </summary>
        public const string PROP_DATETIME_FORMAT_DEFAULT = "yyyy-MM-dd HH:mm:ss";


        public const string PROP_COLUMNNAMESINFIRSTROW = "FirstRowHasColumnNames";
        public const string PROP_COLUMNNAMESINFIRSTROW_DESC = "Indicates whether first row has column names (Default is true)";
        public const bool PROP_COLUMNNAMESINFIRSTROW_DEFAULT = true;


        public const string PROP_QUOTEDATAIFNEEDED = "QuotesAroundValue";
        public const string PROP_QUOTEDATAIFNEEDED_DESC = "Wrap quotes around value in data files";
        public const bool PROP_QUOTEDATAIFNEEDED_DEFAULT = true;

        /// <summary>
        /// AlwaysQuote only counts when QuotesAroundValue is true; with the defaults of true and
        /// false, values are quoted only where needed, and per the description numbers are not
        /// quoted.
        /// </summary>
        public const string PROP_ALWAYS_QUOTE = "AlwaysQuote";
        public const string PROP_ALWAYS_QUOTE_DESC = "Quotes around value regardless data type (E.g. quote around Numbers too). This option is only valid if you enable QuotesAroundValue.";
        public const bool PROP_ALWAYS_QUOTE_DEFAULT = false;

        public const string PROP_QUOTE_CHAR = "QuoteChar";
        public const string PROP_QUOTE_CHAR_DESC = "Character for quote indicator around value";
        /// <summary>
        /// The default quote character is a single double-quote character, written with a C#
        /// escape.
        /// </summary>
        public const string PROP_QUOTE_CHAR_DEFAULT = "\"";

        public const string PROP_ENCODING = "Encoding";
        public const string PROP_ENCODING_DESC = "Specifies encoding for data. If you set CharacterSet property then Encoing is ignored.";
        public const EncodingType PROP_ENCODING_DEFAULT = EncodingType.UTF8;

        public const string PROP_CHARSET = "CharacterSet";
        public const string PROP_CHARSET_DESC = "Character set name (i.e. ISO-8859-1) or code page number. If you set this property then Encoding property will be ignored. To output without BOM set this property to blank and use Encoding instead.";
        /// <summary>
        /// CharacterSet defaults to empty, so Encoding, UTF8 by default, decides the output
        /// encoding until a charset name or code page is entered; the description also gives a
        /// blank CharacterSet as the way to write without a BOM.
        /// </summary>
        public const string PROP_CHARSET_DEFAULT = "";

        public const string PROP_DONOT_CREATE_FILE_IF_NO_ROWS = "DoNotCreateFileIfNoRows";
        public const string PROP_DONOT_CREATE_FILE_IF_NO_ROWS_DESC = "Indicates if empty file should be created or not if no input records found. This option is ignored if you enabled Append option (some destination i.e. S3 may not support append). By default empty file is created if zero input records. Set this to true if you do not want empty file on zero records.";
        /// <summary>
        /// Files are created even with zero input rows by default, and the description says this
        /// option is ignored when Append is on.
        /// </summary>
        public const bool PROP_DONOT_CREATE_FILE_IF_NO_ROWS_DEFAULT = false;


        public const string PROP_DISABLE_MULTI_PART = "DisableMultiPart";
        public const string PROP_DISABLE_MULTI_PART_DESC = "Disable Multi-Part upload. Set this to true if you do not have Permission to issue multi part requests or you dont expect files larger than 5 MB. Disabling this for smaller file may speedup process. For larger files we recommend keep this option off so it uses multi-part upload.";
        /// <summary>
        /// Multi-part upload stays on by default; the description ties its use to files larger than
        /// 5 MB.
        /// </summary>
        public const bool PROP_DISABLE_MULTI_PART_DEFAULT = false;

        public const string PROP_ENABLE_CUSTOM_ESCAPE_SEQ = "EnableCustomEscapeSequence";
        public const string PROP_ENABLE_CUSTOM_ESCAPE_SEQ_DESC = "Enable this option to define custom replacement rules (See also CustomEscapeSequenceRule). Replacement rule should contain key=value pairs separated by semicolon. You can hard code character directly or use designated keyword (e.g. supported keywords are {doublequote} {semicolon} {tab}, {cr}, {lf}, {null}). You can also use Hex chars to search (e.g. \\xff44=something). Use blank value in the second part to replace with blank. Example: {null}=\\0;\"=\"\";{semicolon}=\\{semicolon};{cr}=\\r;{lf}=\\n;{tab}=\\t;{columndelimiter}=\\{columndelimiter};\\xff32=;\\xff31=;{null}=;";
        public const bool PROP_ENABLE_CUSTOM_ESCAPE_SEQ_DEFAULT = true;

        public const string PROP_CUSTOM_ESCAPE_SEQ_RULE = "CustomEscapeSequenceRule";
        public const string PROP_CUSTOM_ESCAPE_SEQ_RULE_DESC = "Define custom replacement rules to search and replace certain characters. This option is only valid when EnableCustomEscapeSequence=true. Replacement rule should contain key=value pairs separated by semicolon (i.e. ; ). In the key=value pairs, left side you have to define character to be searched and on the right side replacement value. You can hard code character directly or use designated keyword (e.g. supported keywords are {doublequote} {semicolon} {tab}, {cr}, {lf}, {null}). You can also use Hex chars to search (e.g. \\xff44=something). Use blank value in the second part to replace with blank. Example: {null}=\\0;\"=\"\";{semicolon}=\\{semicolon};{cr}=\\r;{lf}=\\n;{tab}=\\t;{columndelimiter}=\\{columndelimiter};\\xff32=;\\xff31=;{null}=;";
        /// <summary>
        /// The default rule is one key=value pair ended by a semicolon: the key {doublequote} maps
        /// to two double-quote characters, so an embedded quote is doubled. Since escaping is
        /// enabled by default, this rule applies unless a user turns it off.
        /// </summary>
        public const string PROP_CUSTOM_ESCAPE_SEQ_RULE_DEFAULT = "{doublequote}=\"\";";


    }
}
