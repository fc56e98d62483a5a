/*
 * Holds the settings for one export or file-generation run: the source query or reader, output
 * format, delimiters, escaping, encoding, culture, and the Excel, XML, JSON and header/footer
 * options; it is passed to the writer it creates. Several setters derive values when assigned:
 * Rowdelimiter and Columndelimiter compile keyword or hex names through ParseDelimeter, Culture
 * builds a CultureInfo, and CustomEscapeSequenceRule rebuilds the escape lookup from the current
 * Columndelimiter. UpdateFields is meant to run after the delimiter and Format are set, because it
 * derives the delimiter character and escape sequences and forces JSON defaults. CreateWriter
 * picks a writer from Format, and SetHeaderFooterArg chooses document-level or row-level headers
 * and footers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Xml;
using TelriTor.Common.Cloud;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.ConsoleApp;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Text;


namespace TelriTor.Common.Data
{
    /// <summary>
    /// Besides plain settings, it carries callbacks (formatters, escaping, confirmation, info
    /// messages, custom writer factory) and run counters such as LogTotalRows and BytesWritten, so
    /// one instance describes both the configuration and the progress of a run.
    /// </summary>
    public class CsvGenArgs : ILimitSupport,IDisposable, ICloneable
    {
        #region Vars
        public JsonOutputFormat JsonOutputFormat { get; set; }

        /// <summary>
        /// When set, this reader supplies rows in place of running SQLQuery over Connection.
        /// </summary>
        public System.Data.IDataReader CustomDataReader;
        public IDbFactory DbFactory;
        /// <summary>
        /// Factory used by CreateWriter for any Format other than Csv, Json or Xml; it receives the
        /// output path and this instance.
        /// </summary>
        public Func<string, CsvGenArgs, IDataWriter> CreateCustomDataWriter;
        public Func<DateTimeOffset, string> FormatDateTimeOffsetFun;
        public Func<DateTime, string> FormatDateTimeFun;
        public Func<string, string> EscapeFun;
        public Func<DbConnection> GetConnection;

        public bool NoBOMForUTF8;
        public long LogTotalRows;
        public long LogTotalFiles;
        public IDbConnection Connection;
        public string SQLQuery;
        public string SQLQueryOriginal;
        public long MaxRowsToExport;
        public Func<ConfirmPromptRequest, ConfirmPromptResponse> ConfirmHandler;
        public Action<string> FireInfoHandler;

        /// <summary>
        /// Defaults to true, but UpdateFields sets it to false when Format is Json.
        /// </summary>
        public bool FirstRowHasColumnNames = true;
        public FileFormat Format = FileFormat.Csv;
        /// <summary>
        /// Named tables kept alongside the run; Clone shares this same dictionary between copies
        /// rather than copying it.
        /// </summary>
        public Dictionary<string, DataTable> Datasets = new Dictionary<string, DataTable>();
        public string MaxSizePerFile = string.Empty;
        /// <summary>
        /// Defaults to 100000 rows per output file.
        /// </summary>
        public long MaxRowsPerFile = 100000L;
        public string DateFormat = DEFAULT_OUTPUT_DATE_FORMAT;
        public string DatetimeFormat = DEFAULT_OUTPUT_DATETIME_FORMAT;
        public string DatetimeOffsetFormat = DEFAULT_OUTPUT_DATETIMEOFFSET_FORMAT;

        /// <summary>
        /// Starting escape set; UpdateFields replaces it with a set in a different order that also
        /// holds the column delimiter character when one is configured.
        /// </summary>
        public char[] EscapeChrs = new char[] { '\r', '"', '\n', '\\' };
        private string _slashEscapeSeq;
        public string SlashEscapeSeq { get { return _slashEscapeSeq; } private set { _slashEscapeSeq = value; } }
        public string CrEscapeSeq { get { return _crEscapeSeq; } private set { _crEscapeSeq = value; } }
        public string LfEscapeSeq { get { return _lfEscapeSeq; } set { _lfEscapeSeq = value; } }

        public string RowdelimiterEscapeSeq { get { return _rowdelimiterEscapeSeq; } private set { _rowdelimiterEscapeSeq = value; } }
        public string ColumndelimiterEscapeSeq { get { return _columndelimiterEscapeSeq; } private set { _columndelimiterEscapeSeq = value; } }

        public string QuotecharEscapeSeq { get { return _quotecharEscapeSeq; } private set { _quotecharEscapeSeq = value; } }

        public string DestinationFile { get => _destinationFile; set => _destinationFile = value; }

        private Limit _limits;

        private string _rowdelimiterEscapeSeq;
        private string _columndelimiterEscapeSeq;

        private string _quotecharEscapeSeq;

        public const string CultureInvariantIdentifier = "none";

        private string _crEscapeSeq;
        private string _lfEscapeSeq;
        private System.Globalization.CultureInfo _currentCulture;
        private string _culture;

        private string _destinationFile;
        private bool _alwaysQuoteRegardlessDataType;
        private char _columndelimiterAsChar;
        private string _rowdelimiter;
        /// <summary>
        /// Starts as "\n" to match the Rowdelimiter the constructor assigns.
        /// </summary>
        private string _rowdelimiterCompiled = "\n";
        private string _columndelimiterCompiled = "";
        private string _csvRejectRowRegEx;
        private string _csvSkipRowRegEx;
        private bool _csvIgnoreQuotes;
        private bool _csvAllowComments;
        private string _csvCommentChar;
        private bool _csvTrimFields;
        private bool _csvTrimHeaders;
        /// <summary>
        /// Quote character for reading CSV sources, a single quote by default.
        /// </summary>
        private string _csvQuoteChar = "'";
        private bool _csvTreatBlankAsNull;
        private bool _csvIgnoreReadingExceptions;
        private bool _csvThrowErrorOnNoRecord;
        private bool _csvThrowErrorOnColumnMismatch;
        private bool _csvSkipEmptyRecords;
        private bool _csvIgnoreBlankLines;
        /// <summary>
        /// Defaults to true; all other CSV reading flags start as false.
        /// </summary>
        private bool _csvIgnoreBlankFile = true;
        private int _csvSkipHeaderCommentRows;
        private int _csvSkipRows;
        private string _columndelimiter;
        private bool _enableCustomEscapeSeq;
        private string _customEscapeSeq;
        private Dictionary<string, string> _customEscapeSeqLookup;
        private char[] _customEscapeSeqChars;
        private bool _customEscapeForNullEnabled;
        private string _customEscapeForNullValue;
        private Encoding _encoding = Encoding.UTF8;
        private string _charset;
        private EncodingType _encodingType = EncodingType.UTF8;
        private bool _excelUseReportTemplate;
        private string _excelReportTemplatePath;
        private string _excelReportTemplateRelations;
        private string _excelStartLocation;
        private bool _excelPreserveTargetFormat;
        private string _excelRangeToClearBeforeWrite;
        /// <summary>
        /// Defaults to true, so the target sheet is cleared before writing unless turned off.
        /// </summary>
        private bool _excelClearTargetSheetBeforeWrite = true;
        private bool _splitFiles;
        private string _sourceSplitChar;
        private SplitMode _splitMode;
        private bool _quotesAroundValue;
        private bool _enableEscapeSequence;
        private System.DateTime _startTime;
        private System.DateTime _endTime;
        private bool _validateColumns;
        private int _expectedColumnCount;
        private int _progressIntervalRows;
        private MapInfo _mapInfo;
        private string[] _columnNames;
        private string _mapFile;
        private bool _serverSideLookup;
        private bool _overwrite;
        private string _xmlStandalone;
        private bool _noXmlDecl;
        private bool _xmlCloseChecking;
        private ConformanceLevel _xmlConformanceLevel;
        private string _xmlNameSpaces;
        private string _xmlPrefix;
        private string _xmlRootElement = "";
        private bool _xmlOutputAsAttribute;
        private string _xmlRowElement = "";
        private int _excelVersion;
        private string _excelOpenPassword;
        private string _excelModifyPassword;
        private bool _excelAlwaysSaveToTabs;
        private bool _append;
        private string _schemaPattern;
        private bool _compressFile;
        private bool _excludeViews;
        private bool _excludeTables;
        private bool _supportMultiContent;
        private bool _doNotAddMultiContentSeparator;
        private bool _indentOutput;
        private Func<string, string> _customIndenter;
        private bool _doNotOutputNullProperty;
        private bool _doNotFlagNillable;
        private bool _doNotOutputEmptyArrayProperty;
        private bool _doNotOutputEmptyNestedProperty;
        private bool _ignoreStaticAttributeForEmptyNestedPropertyCheck;
        private bool _keepRawFile;
        private PaperSize _printPaperSize;
        private bool _printLandscape;
        private string _groupByColumn;
        private bool _splitOnTab;
        private bool _suffixFormatOnPart;
        private bool _yesToAllSet;
        private bool _throwErrorIfSourceDataMissing;

        /// <summary>
        /// Assignment order matters: Columndelimiter is set to "" before CustomEscapeSequenceRule,
        /// because parsing the rule reads Columndelimiter for the "#" key. Culture is set to
        /// "none", which ParseCulture turns into the invariant culture, and the limit object starts
        /// as a TrialLimit until SetLimits replaces it.
        /// </summary>
        public CsvGenArgs()
        {
            ProgressIntervalRows = 20000;
            ExcelStartLocation = "";
            ExcelVersion = 2007;
            Rowdelimiter = "\n";
            Columndelimiter = "";
            QuotesAroundValue = true;
            SourceSplitChar = "";
            _limits = new TrialLimit();
            JsonSupportMultiContent = true;
            CustomEscapeSequenceRule = "";
            Culture = CultureInvariantIdentifier;
        }

        public System.Globalization.CultureInfo CurrentCulture { get { return _currentCulture; } private set { _currentCulture = value; } }
        /// <summary>
        /// Setting the name also rebuilds CurrentCulture, so the two never disagree; an invalid
        /// name throws here and leaves CurrentCulture unchanged.
        /// </summary>
        public string Culture
        { get { return _culture; } set { _culture = value; CurrentCulture = ParseCulture(value); } }

        /// <summary>
        /// Null or empty yields null (no culture), "none" yields the invariant culture, and any
        /// other name goes to CultureInfo.CreateSpecificCulture, which turns a neutral name such as
        /// "de" into a specific culture like de-DE and throws CultureNotFoundException for unknown
        /// names.
        /// </summary>
        public static CultureInfo ParseCulture(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            if (value == CultureInvariantIdentifier)
                return CultureInfo.InvariantCulture;

            return CultureInfo.CreateSpecificCulture(value);
        }

        public bool AlwaysQuoteRegardlessDataType { get => _alwaysQuoteRegardlessDataType; set => _alwaysQuoteRegardlessDataType = value; }
        public char ColumndelimiterAsChar { get => _columndelimiterAsChar; private set => _columndelimiterAsChar = value; }
        /// <summary>
        /// Storing the raw text and its compiled form together lets the setting be shown as entered
        /// while writers use the real characters; for example "rn" is kept as "rn" but compiled to
        /// "\r\n".
        /// </summary>
        public string Rowdelimiter
        {
            get { return _rowdelimiter; }
            set { _rowdelimiter = value; _rowdelimiterCompiled = ParseDelimeter(value); }

        }

        public string RowdelimiterCompiled
        { get { return _rowdelimiterCompiled; } }

        /// <summary>
        /// Built only by the Columndelimiter setter; it starts as "" because the constructor sets
        /// Columndelimiter to "".
        /// </summary>
        public string ColumndelimiterCompiled { get { return _columndelimiterCompiled; } }

        // ---------- Other CSV Conf ( applicable only for CSV Source ) -----------
        public string CsvRejectRowRegEx { get => _csvRejectRowRegEx; set => _csvRejectRowRegEx = value; }
        public string CsvSkipRowRegEx { get => _csvSkipRowRegEx; set => _csvSkipRowRegEx = value; }
        public bool CsvIgnoreQuotes { get => _csvIgnoreQuotes; set => _csvIgnoreQuotes = value; }
        public bool CsvAllowComments { get => _csvAllowComments; set => _csvAllowComments = value; }
        public string CsvCommentChar
        {
            get { return _csvCommentChar; }
            set { _csvCommentChar = value; }
        }
        public bool CsvTrimFields { get => _csvTrimFields; set => _csvTrimFields = value; }
        public bool CsvTrimHeaders { get => _csvTrimHeaders; set => _csvTrimHeaders = value; }
        public string CsvQuoteChar
        {
            get { return _csvQuoteChar; }
            set { _csvQuoteChar = value; }

        }
        public bool CsvTreatBlankAsNull { get => _csvTreatBlankAsNull; set => _csvTreatBlankAsNull = value; }
        public bool CsvIgnoreReadingExceptions { get => _csvIgnoreReadingExceptions; set => _csvIgnoreReadingExceptions = value; }
        public bool CsvThrowErrorOnNoRecord { get => _csvThrowErrorOnNoRecord; set => _csvThrowErrorOnNoRecord = value; }
        public bool CsvThrowErrorOnColumnMismatch { get => _csvThrowErrorOnColumnMismatch; set => _csvThrowErrorOnColumnMismatch = value; }
        public bool CsvSkipEmptyRecords { get => _csvSkipEmptyRecords; set => _csvSkipEmptyRecords = value; }
        public bool CsvIgnoreBlankLines { get => _csvIgnoreBlankLines; set => _csvIgnoreBlankLines = value; }
        public bool CsvIgnoreBlankFile { get => _csvIgnoreBlankFile; set => _csvIgnoreBlankFile = value; }
        public int CsvSkipHeaderCommentRows { get => _csvSkipHeaderCommentRows; set => _csvSkipHeaderCommentRows = value; }
        public int CsvSkipRows { get => _csvSkipRows; set => _csvSkipRows = value; }

        //---------------------------------------------------------------------------

        public string Columndelimiter
        {
            get { return _columndelimiter; }
            set { _columndelimiter = value; _columndelimiterCompiled = ParseDelimeter(value); }
        }

        /// <summary>
        /// Maps keyword names to delimiter characters, ignoring case because the input is
        /// lowercased first. Examples: "Tab" and "t" both give "\t", "rn" always gives "\r\n",
        /// while "newline" gives Environment.NewLine, which depends on the platform. Text that
        /// matches no keyword comes back lowercased, so "ABC" becomes "abc". A null value throws
        /// because ToLowerInvariant is called on it.
        /// </summary>
        public static string ParseDelimeter(string value)
        {
            value = value.ToLowerInvariant();

            if (value == "tab")
            {
                value = "\t";
            }
            else if (value == "space")
            {
                value = " ";
            }
            else if (value == "comma")
            {
                value = ",";
            }
            else if (value == "new-line" || value == "newline")
            {
                value = System.Environment.NewLine;
            }
            else if (value == "r")
            {
                value = "\r";
            }
            else if (value == "n")
            {
                value = "\n";
            }
            else if (value == "bell" || value == "b")
            {
                value = "\a";
            }
            else if (value == "backslash")
            {
                value = "\\";
            }
            else if (value == "t")
            {
                value = "\t";
            }
            else if (value == "v")
            {
                value = "\v";
            }
            else if (value == "f")
            {
                value = "\f";
            }
            else if (value == "rn")
            {
                value = "\r\n";
            }
            else if (value == "pipe")
            {
                value = "|";
            }
            else if (value == "semicolon")
            {
                value = ";";
            }
            else if (value.StartsWith("0x"))
            {
                string hex = TelriTor.Common.Text.RegxHelper.GetRegxMatch(value, "0x(\\w*)", false, 0, 1, "\n", false);

                if (!String.IsNullOrEmpty(hex))
                {
                    value = CommonUtil.FromHex(hex);
                }
            }

            return value;
        }

        public bool EnableCustomEscapeSequence { get { return _enableCustomEscapeSeq; } set { _enableCustomEscapeSeq = value; } }
        /// <summary>
        /// Each assignment re-parses the rule immediately, using whatever Columndelimiter holds at
        /// that moment.
        /// </summary>
        public string CustomEscapeSequenceRule { get { return _customEscapeSeq; } set { _customEscapeSeq = value; ParseCustomEscapeSeq(); } }
        public Dictionary<string, string> CustomEscapeSequenceRuleLookup { get { return _customEscapeSeqLookup; } }
        public char[] CustomEscapeSequenceRuleChars { get { return _customEscapeSeqChars; } }
        /// <summary>
        /// Becomes true only when the rule has a "#NULL#" key; re-parsing never resets it to false.
        /// </summary>
        public bool CustomEscapeForNullEnabled { get { return _customEscapeForNullEnabled; } }
        public string CustomEscapeForNullValue { get { return _customEscapeForNullValue; } }

        /// <summary>
        /// Rebuilds the lookup from the key/value pairs that CommonUtil.GetConnectionStringLookup
        /// returns. Key "#" stands for the Columndelimiter text as currently set, "#NULL#" maps to
        /// the character "\0" and records its value as the null replacement, and any other key is
        /// compiled by ParseDelimeter. In the value, each occurrence of the key text is replaced by
        /// the compiled character, so key "tab" with value "\tab" becomes a tab mapped to a
        /// backslash followed by a tab.
        /// </summary>
        private void ParseCustomEscapeSeq()
        {
            _customEscapeSeqLookup = new Dictionary<string, string>();
            if (String.IsNullOrEmpty(_customEscapeSeq))
                return;

            Dictionary<string, string> tmp = CommonUtil.GetConnectionStringLookup(_customEscapeSeq);

            // Sized to the number of pairs; entries whose character is empty are skipped, so
            // trailing slots stay '\0'. When the rule is empty, the early return above leaves this
            // array as it was.
            _customEscapeSeqChars = new char[tmp.Count];

            int index = 0;
            foreach (KeyValuePair<string, string> kvp in tmp)
            {
                string charvalue = "";
                string keyvalue = "";
                if (kvp.Key == "#")
                {
                    charvalue = this.Columndelimiter;
                    keyvalue = kvp.Value.Replace(kvp.Key, charvalue);
                }
                else if (kvp.Key == "#NULL#")
                {
                    charvalue = "\0";
                    keyvalue = kvp.Value;
                    _customEscapeForNullEnabled = true;
                    _customEscapeForNullValue = keyvalue;
                }
                else
                {
                    charvalue = ParseDelimeter(kvp.Key);
                    keyvalue = kvp.Value.Replace(kvp.Key, charvalue);
                }
                // An empty character, for example "#" while Columndelimiter is "", adds nothing.
                // Two keys that compile to the same text, such as "t" and "tab", make
                // Dictionary.Add throw ArgumentException.
                if (charvalue.Length > 0)
                {
                    _customEscapeSeqLookup.Add(charvalue, keyvalue);
                    _customEscapeSeqChars[index] = charvalue[0];
                    index++;
                }
            }
        }

        public Encoding Encoding { get => _encoding; private set => _encoding = value; }
        public string CharSet { get => _charset; private set => _charset = value; }

        /// <summary>
        /// A non-empty charset takes precedence and is resolved by Encoding.GetEncoding, which
        /// throws for unknown names. Otherwise CharSet is cleared and FileHelper.ParseEncoding maps
        /// the type, with UTF-8 passed as its fallback. EncodingType is recorded in both cases.
        /// </summary>
        public void SetEncoding(EncodingType type, string charset = "")
        {

            this._encodingType = type;
            if (!String.IsNullOrEmpty(charset))
            {

                this.CharSet = charset;
                this.Encoding = Encoding.GetEncoding(charset);
                return;
            }
            this.CharSet = null;
            this.Encoding = FileHelper.ParseEncoding(type, Encoding.UTF8);

        }

        public EncodingType EncodingType { get => _encodingType; }

        public string Nullstring = "";

        private string _excelSheetName;
        /// <summary>
        /// If the name contains any of / \ ? [ ] : *, the setter removes the characters / \ * and
        /// ?; for example "Q1/Q2" is stored as "Q1Q2".
        /// </summary>
        public string ExcelSheetName
        {
            get { return _excelSheetName; }
            set
            {
                _excelSheetName = value;
                if (!String.IsNullOrEmpty(_excelSheetName))
                {
                    if (_excelSheetName.IndexOfAny(@"/\?[]:*".ToCharArray()) >= 0)
                    {
                        _excelSheetName = _excelSheetName.Replace("/", "").Replace(@"\", "").Replace(@"*", "").Replace("?", "");
                    }
                }
            }
        }

        public bool ExcelUseReportTemplate { get => _excelUseReportTemplate; set => _excelUseReportTemplate = value; }
        public string ExcelReportTemplatePath { get => _excelReportTemplatePath; set => _excelReportTemplatePath = value; }
        public string ExcelReportTemplateRelations { get => _excelReportTemplateRelations; set => _excelReportTemplateRelations = value; }
        public string ExcelStartLocation { get => _excelStartLocation; set => _excelStartLocation = value; }



        public bool ExcelPreserveTargetFormat { get => _excelPreserveTargetFormat; set => _excelPreserveTargetFormat = value; }
        public string ExcelRangeToClearBeforeWrite { get => _excelRangeToClearBeforeWrite; set => _excelRangeToClearBeforeWrite = value; }
        public bool ExcelClearTargetSheetBeforeWrite { get => _excelClearTargetSheetBeforeWrite; set => _excelClearTargetSheetBeforeWrite = value; }

        public bool SplitFiles { get => _splitFiles; set => _splitFiles = value; }
        public string SourceSplitChar { get => _sourceSplitChar; set => _sourceSplitChar = value; }
        public SplitMode SplitMode { get => _splitMode; set => _splitMode = value; }

        /// <summary>
        /// XML output never quotes values, whatever was stored; for other formats the stored flag,
        /// true by default from the constructor, is returned.
        /// </summary>
        public bool QuotesAroundValue { get { return Format == FileFormat.Xml ? false : _quotesAroundValue; } set => _quotesAroundValue = value; }
        public bool EnableEscapeSequence { get => _enableEscapeSequence; set => _enableEscapeSequence = value; }

        public System.DateTime StartTime { get => _startTime; set => _startTime = value; }

        public System.DateTime EndTime { get => _endTime; set => _endTime = value; }

        public bool ValidateColumns { get => _validateColumns; set => _validateColumns = value; }
        public int ExpectedColumnCount { get => _expectedColumnCount; set => _expectedColumnCount = value; }
        public int ProgressIntervalRows { get => _progressIntervalRows; set => _progressIntervalRows = value; }

        public MapInfo MapInfo { get => _mapInfo; set => _mapInfo = value; }

        /// <summary>
        /// Returns a new array with each name quoted by DataHelper.QuoteAround using a single
        /// quote, leaving ColumnNames itself untouched; a null ColumnNames returns null.
        /// </summary>
        public string[] ColumnNamesQuoted
        {
            get
            {
                if (this.ColumnNames == null || this.ColumnNames.Length < 0)
                    return this.ColumnNames;
                string[] colNames = (string[])this.ColumnNames.Clone();
                for (int i = 0; i < this.ColumnNames.Length; i++)
                {
                    colNames[i] = DataHelper.QuoteAround(this.ColumnNames[i], "'", false, true);
                }
                return colNames;
            }
        }

        public string[] ColumnNames { get => _columnNames; set => _columnNames = value; }

        public string MapFile { get => _mapFile; set => _mapFile = value; }

        public bool ServerSideLookup { get => _serverSideLookup; set => _serverSideLookup = value; }
        public bool Overwrite { get => _overwrite; set => _overwrite = value; }

        public string XmlStandalone { get => _xmlStandalone; set => _xmlStandalone = value; }
        public bool DoNotOutputXmlDeclaration { get => _noXmlDecl; set => _noXmlDecl = value; }
        public bool ValidateXmlCharacters { get => _xmlCloseChecking; set => _xmlCloseChecking = value; }
        public ConformanceLevel XmlConformanceLevel { get => _xmlConformanceLevel; set => _xmlConformanceLevel = value; }
        public string XmlNameSpaces { get => _xmlNameSpaces; set => _xmlNameSpaces = value; }
        public string XmlPrefix { get => _xmlPrefix; set => _xmlPrefix = value; }

        /// <summary>
        /// A non-empty root element from the loaded MapInfo takes precedence over the value set
        /// here; a null stored value is returned as "".
        /// </summary>
        public string XmlRootElement
        {
            get
            {
                if (MapInfo != null)
                {
                    if (!string.IsNullOrEmpty(MapInfo.XmlRootElement))
                    {
                        return MapInfo.XmlRootElement;
                    }
                }
                if (string.IsNullOrEmpty(_xmlRootElement))
                {
                    return "";
                }
                return _xmlRootElement;
            }
            set => _xmlRootElement = value;
        }
        public bool XmlOutputAsAttribute { get => _xmlOutputAsAttribute; set => _xmlOutputAsAttribute = value; }
        public string XmlRowElement { get => _xmlRowElement; set => _xmlRowElement = value; }


        //Excel Specific
        public int ExcelVersion { get => _excelVersion; set => _excelVersion = value; }
        public string ExcelOpenPassword { get => _excelOpenPassword; set => _excelOpenPassword = value; }
        public string ExcelModifyPassword { get => _excelModifyPassword; set => _excelModifyPassword = value; }
        public bool ExcelAlwaysSaveOnTabs { get => _excelAlwaysSaveToTabs; set => _excelAlwaysSaveToTabs = value; }
        public bool Append { get => _append; set => _append = value; }
        public string SchemaPattern { get => _schemaPattern; set => _schemaPattern = value; }

        public bool CompressFile { get => _compressFile; set => _compressFile = value; }

        public bool ExcludeViews { get => _excludeViews; set => _excludeViews = value; }
        public bool ExcludeTables { get => _excludeTables; set => _excludeTables = value; }

        //Json

        public bool JsonSupportMultiContent { get => _supportMultiContent; set => _supportMultiContent = value; }
        public bool DoNotAddMultiContentSeparator { get => _doNotAddMultiContentSeparator; set => _doNotAddMultiContentSeparator = value; }
        public bool IndentOutput { get => _indentOutput; set => _indentOutput = value; }
        public Func<string, string> CustomIndenter { get => _customIndenter; set => _customIndenter = value; }

        public bool DoNotOutputNullProperty { get => _doNotOutputNullProperty; set => _doNotOutputNullProperty = value; }
        public bool DoNotFlagNillable { get => _doNotFlagNillable; set => _doNotFlagNillable = value; }

        public bool DoNotOutputEmptyArrayProperty { get { return _doNotOutputEmptyArrayProperty; } set { _doNotOutputEmptyArrayProperty = value; } }
        public bool DoNotOutputEmptyNestedProperty { get { return _doNotOutputEmptyNestedProperty; } set { _doNotOutputEmptyNestedProperty = value; } }

        public bool IgnoreStaticAttributeForEmptyNestedPropertyCheck { get { return _ignoreStaticAttributeForEmptyNestedPropertyCheck; } set { _ignoreStaticAttributeForEmptyNestedPropertyCheck = value; } }

        public bool KeepRawFile { get { return _keepRawFile; } set { _keepRawFile = value; } }
        public PaperSize PrintPaperSize { get { return _printPaperSize; } set { _printPaperSize = value; } }
        public bool PrintLandscape { get { return _printLandscape; } set { _printLandscape = value; } }
        public string GroupByColumn { get { return _groupByColumn; } set { _groupByColumn = value; } }
        public bool SplitOnTab { get { return _splitOnTab; } set { _splitOnTab = value; } }
        public bool SuffixFormatOnPart { get { return _suffixFormatOnPart; } set { _suffixFormatOnPart = value; } }

        public bool YesToAllSet { get { return _yesToAllSet; } set { _yesToAllSet = value; } }

        public bool ThrowErrorIfSourceDataMissing { get => _throwErrorIfSourceDataMissing; set => _throwErrorIfSourceDataMissing = value; }

        #endregion

        #region Public Methods
        /// <summary>
        /// Replaces the default TrialLimit set by the constructor; this pair of methods is what
        /// ILimitSupport callers use.
        /// </summary>
        public void SetLimits(Limit limit)
        {
            this._limits = limit;
        }

        public Limit GetLimits()
        {
            return _limits;
        }

        /// <summary>
        /// Replaces any earlier MapInfo, which also changes what XmlRootElement returns when the
        /// map names a root element.
        /// </summary>
        public void LoadMapFile(string mapFile)
        {
            MapFileLoader loader = new MapFileLoader();
            MapInfo = loader.LoadMapFile(mapFile);
        }

        /// <summary>
        /// Same as LoadMapFile, but parses map text held in memory instead of reading a file path.
        /// </summary>
        public void LoadMap(string mapString)
        {
            MapFileLoader loader = new MapFileLoader();
            MapInfo = loader.LoadMap(mapString);
        }



        #endregion

        #region Event Handlers

        /// <summary>
        /// Derives the values writers use for escaping from the current delimiter and Format, so
        /// call it after those are set and again after they change. With Columndelimiter "tab", the
        /// delimiter character is '\t' and it is added to EscapeChrs.
        /// </summary>
        public void UpdateFields()
        {
            if (Columndelimiter != null && Columndelimiter.Length > 0)
            {
                // Only the first character of the compiled delimiter is used here, so a keyword
                // such as "tab" gives a tab character.
                ColumndelimiterAsChar = ColumndelimiterCompiled.ToCharArray()[0];
                // The delimiter character joins the line-break, backslash and double-quote
                // characters, so writers treat it as needing escape.
                EscapeChrs = new char[] { '\n', '\r', '\\', '"', ColumndelimiterAsChar };
            }
            else
            {
                EscapeChrs = new char[] { '\n', '\r', '\\', '"' };
            }

            // When no column delimiter is set, ColumndelimiterAsChar keeps its previous value
            // ('\0' on a new instance), and this sequence becomes a backslash followed by that
            // character.
            ColumndelimiterEscapeSeq = @"\" + ColumndelimiterAsChar;

            // The carriage-return, line-feed, backslash and quote escape sequences are fixed
            // values, reassigned on every call regardless of settings.
            CrEscapeSeq = "╗";
            LfEscapeSeq = "╣";
            SlashEscapeSeq = "\u001D";


            QuotecharEscapeSeq = "╩";


            // JSON output always gets quoted, escaped values and no header row, overriding earlier
            // settings; Format must therefore be set before this call.
            if (Format == FileFormat.Json)
            {
                FirstRowHasColumnNames = false;
                QuotesAroundValue = true;
                EnableEscapeSequence = true;
            }
        }

        /// <summary>
        /// Called with each new value assigned to Output, so a caller can observe output changes.
        /// </summary>
        public Action<string> OutputSetter;

        #endregion

        #region Private Methods

        #endregion

        public string Output
        {
            get => _output;
            // The value is stored before the callback runs, so the callback can read Output and
            // see the new value.
            set
            {
                _output = value;
                if (OutputSetter != null)
                    OutputSetter(value);
            }
        }

        public long BytesWritten { get => _bytesWritten; set => _bytesWritten = value; }
        public IStreamConnection StreamConnection { get => _streamConnection; set => _streamConnection = value; }
        private string _output;
        private long _bytesWritten;
        private IStreamConnection _streamConnection;
        /// <summary>
        /// Default formats: date only, date with 24-hour time, and date-time with milliseconds plus
        /// the offset from the K specifier.
        /// </summary>
        public const string DEFAULT_OUTPUT_DATE_FORMAT = "yyyy-MM-dd";
        public const string DEFAULT_OUTPUT_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        public const string DEFAULT_OUTPUT_DATETIMEOFFSET_FORMAT = "yyyy-MM-dd HH:mm:ss.fff%K";

        private bool _useRowLevelHeaderFooter;
        private bool _rowHeaderFooterNoErrOnFailure;
        private string _rowHeader;
        private string _rowFooter;
        private string _rowHeaderCurrent;
        private string _rowFooterCurrent;
        private bool _allowHeaderRowAppendForNonEmptyFile;
        private bool _useDocumentLevelHeaderFooter;
        private string _documentHeader;
        private string _documentFooter;
        private bool _treatValueAsFormula;
        private bool _disableInMemory;
        private IDataWriter _cachedWriter;
        private bool _doNotCreateFileIfNoRecords;

        public bool UseRowLevelHeaderFooter { get => _useRowLevelHeaderFooter; set => _useRowLevelHeaderFooter = value; }

        public bool RowHeaderFooterContinueOnError { get => _rowHeaderFooterNoErrOnFailure; set => _rowHeaderFooterNoErrOnFailure = value; }
        public string RowHeader { get => _rowHeader; set => _rowHeader = value; }
        public string RowFooter { get => _rowFooter; set => _rowFooter = value; }
        public string RowHeaderCurrent { get => _rowHeaderCurrent; set => _rowHeaderCurrent = value; }
        public string RowFooterCurrent { get => _rowFooterCurrent; set => _rowFooterCurrent = value; }
        public bool AllowHeaderRowAppendForNonEmptyFile { get => _allowHeaderRowAppendForNonEmptyFile; set => _allowHeaderRowAppendForNonEmptyFile = value; }
        public bool UseDocLevelHeaderFooter { get => _useDocumentLevelHeaderFooter; set => _useDocumentLevelHeaderFooter = value; }

        public string DocumentHeader { get => _documentHeader; set => _documentHeader = value; }

        public string DocumentFooter { get => _documentFooter; set => _documentFooter = value; }
        public int Timeout;
        public bool TreatValueAsFormula { get => _treatValueAsFormula; set => _treatValueAsFormula = value; }
        public bool DisableInMemory { get => _disableInMemory; set => _disableInMemory = value; }
        /// <summary>
        /// When set, CreateWriter returns this writer for every path instead of building a new one.
        /// </summary>
        public IDataWriter CachedWriter { get => _cachedWriter; set => _cachedWriter = value; }
        public bool DoNotCreateFileIfNoRecords { get => _doNotCreateFileIfNoRecords; set => _doNotCreateFileIfNoRecords = value; }

        /// <summary>
        /// A cached writer wins over Format and ignores path; otherwise Csv, Json and Xml have
        /// built-in writers, any other format uses CreateCustomDataWriter, and when that is null an
        /// exception naming the format is thrown.
        /// </summary>
        public IDataWriter CreateWriter(string path)
        {
            if (CachedWriter != null) return CachedWriter;
            if (Format == FileFormat.Csv) return new CsvWriter(path, this);
            else if (Format == FileFormat.Json) return new JsonFileWriter(path, this);
            else if (Format == FileFormat.Xml) return new XmlFileWriter(path, this);
            else if (CreateCustomDataWriter != null)
                return CreateCustomDataWriter(path, this);
            else
                throw new Exception("Unknown Output Format:" + Format.ToString());
        }

        /// <summary>
        /// Releases nothing; Connection, CustomDataReader and CachedWriter are left open by this
        /// call.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Fills the document header and footer after placeholder and escape replacement, then
        /// decides on row-level output. Row-level mode turns on when columns are not the source and
        /// the processed header or footer contains a pattern like "${Region}" or "@{Region}". In
        /// that case RowHeader and RowFooter get the raw, unprocessed docHdr and docFooter.
        /// Document-level text is blanked unless UseDocLevelHeaderFooter is set.
        /// </summary>
        public static void SetHeaderFooterArg(CsvGenArgs arg, string docHdr, string docFooter, bool singleFileMode, bool useColumnForHeaderFooter, bool hasDocumentHeaderFromColumn, bool hasDocumentFooterFromColumn, string headerColumnName, string footerColumnName)
        {
            arg.DocumentHeader = DataExportHelper.ReplaceCommonEscapeSeq(StringHelper.ReplacePlaceHolders(docHdr));
            arg.DocumentFooter = DataExportHelper.ReplaceCommonEscapeSeq(StringHelper.ReplacePlaceHolders(docFooter));

            // Example: docHdr "Report ${Region}" matches the pattern "(@|$){...}", so row-level
            // mode is on unless useColumnForHeaderFooter is true. When both values are null, the
            // flag is false.
            arg.UseRowLevelHeaderFooter = !useColumnForHeaderFooter && ((arg.DocumentHeader != null && RegxHelper.IsMatch(arg.DocumentHeader, "(@|\\$){[^}]+}")) || (arg.DocumentFooter != null && RegxHelper.IsMatch(arg.DocumentFooter, "(@|\\$){[^}]+}")));

            // Column mode only takes effect in single-file mode; with several files and column
            // mode, the flag above is false and the processed document header and footer stay as
            // they are.
            if (useColumnForHeaderFooter && singleFileMode)
            {
                //Enable Row Level Header
                arg.UseRowLevelHeaderFooter = true;
                // Builds a placeholder from the column name, so each row's header comes from that
                // row's value in the column, or is empty when there is no header column.
                arg.RowHeader = hasDocumentHeaderFromColumn ? "${" + headerColumnName + "}" : string.Empty;
                arg.RowFooter = hasDocumentFooterFromColumn ? "${" + footerColumnName + "}" : string.Empty;

                //Disable for doc level
                if (!arg.UseDocLevelHeaderFooter)
                {
                    arg.DocumentHeader = string.Empty;
                    arg.DocumentFooter = string.Empty;
                }
            }
            else if (arg.UseRowLevelHeaderFooter)
            {
                arg.RowHeader = docHdr;
                arg.RowFooter = docFooter;

                //Disable for doc level
                if (!arg.UseDocLevelHeaderFooter)
                {
                    arg.DocumentHeader = string.Empty;
                    arg.DocumentFooter = string.Empty;
                }
            }
        }

        /// <summary>
        /// MemberwiseClone is shallow: value fields and strings are copied, but Datasets,
        /// EscapeChrs, MapInfo, Connection, the limit object, callbacks and the cached writer are
        /// shared by the original and the copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }

}
