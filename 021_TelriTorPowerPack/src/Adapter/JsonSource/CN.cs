using TelriTor.Json;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// Custom property names of the JSON/XML/CSV parser components, as JsonParserBase reads and
    /// declares them. Each name is the one the component's Consts (and GlobalConsts) give; the
    /// few that Consts lacks are named after themselves.
    /// </summary>
    internal static class CN
    {
        /// <summary>
        /// Each value is the custom property's stored name. Changing one means a saved setting
        /// under the old name is no longer found, so keep these tied to Consts.
        /// </summary>
        public const string AccessModePropName = Consts.PROP_ACCESSMODE;
        public const string DirectValue = Consts.PROP_DIRECTVALUE;
        public const string DirectPath = Consts.PROP_DIRECTPATH;
        public const string ValueVariable = Consts.PROP_VALUEVARIABLE;
        public const string PathVariable = Consts.PROP_PATHVARIABLE;
        public const string Recursive = Consts.PROP_RECURSIVE;
        public const string MultiPathMode = Consts.PROP_EnableMultiPathMode;
        public const string ContinueOnFileNotFoundError = Consts.PROP_CONTINUE_ON_FILE_NOT_FOUND;
        public const string FormatString = Consts.PROP_FILTER;
        public const string FileCompressionType = Consts.PROP_FILE_COMPRESSION_TYPE;
        public const string MaxRows = Consts.PROP_MAXROWS;
        public const string ThrowErrorWhenNoMatch = Consts.PROP_THROW_ERROR_IF_PROP_MISSING;
        public const string IncludeParentColumns = Consts.PROP_INCLUDE_PARENT_COLUMNS;
        public const string IncludeParentWhenChildNull = Consts.PROP_INCLUDE_PARENT_COLUMNS_WHEN_CHILD_MISSING;
        public const string ParentColumnPrefix = Consts.PROP_PARENT_COLUMN_PREFIX;
        public const string IncludeParentColumnsWithArrayType = Consts.PROP_INCLUDE_PARENT_COLS_WITH_ARRAY_TYPE;
        public const string FilterForParentColumnsWithArrayType = Consts.PROP_FILTER_FOR_PARENT_COLS_WITH_ARRAY_TYPE;
        public const string LevelsToScan = Consts.PROP_MAX_LEVELS_SCAN;
        public const string ExcludeColumns = Consts.PROP_EXCLUDED_PROPS;
        public const string PropSeparator = Consts.PROP_LEVEL_SEP;
        public const string JsonFormat = Consts.PROP_JSONFORMAT;
        public const string DateFormatString = Consts.PROP_DATEFORMATSTRING;
        public const string DateParseHandling = Consts.PROP_DATEPARSEHANDLING;
        public const string FloatParseHandling = Consts.PROP_FLOATPARSEHANDLING;
        /// <summary>
        /// The identifier differs from the property it names. Search by the constant's value, not
        /// the C# name.
        /// </summary>
        public const string OldOutFormatMode = Consts.PROP_OUTPUT_MODE;
        public const string EnableRawOutputMode = Consts.PROP_OUTPUT_RAW;
        public const string IndentOutput = Consts.PROP_INDENT_OUTPUT;
        public const string ConvertFormat = Consts.PROP_CONVERT_FORMAT;
        public const string EnableRawOutputModeSingleRow = Consts.PROP_EnableRawOutputModeSingleRow;
        public const string RawOutputDataRowTemplate = Consts.PROP_RawOutputDataRowTemplate;
        public const string ArrayTransformType = Consts.PROP_TRANS_TYPE;
        public const string ArrayTransColumnName = Consts.PROP_TRANS_COL_FILTER;
        public const string ArrayTransRowValue = Consts.PROP_TRANS_ROW_FILTER;
        public const string ArrayTransEnableCustomColumns = Consts.PROP_TRANS_ENABLE_CUSTOM_COLUMNS;
        public const string ArrayTransCustomColumns = Consts.PROP_TRANS_CUSTOM_COLUMNS;
        public const string EnableArrayFlattening = Consts.PROP_ENABLE_ARRAY_FLATTENING;
        public const string MaxArrayItemsToFlatten = Consts.PROP_MAX_ARRAY_ITEMS_TO_FLATTEN;
        public const string EnablePivot = Consts.PROP_ENABLE_PIVOT;
        public const string IncludePivotPath = Consts.PROP_INCLUDE_PIVOTPATH;
        public const string EnablePivotPathSearchReplace = Consts.PROP_ENABLE_PIVOTPATH_SEARCHREPLACE;
        public const string PivotPathSearchFor = Consts.PROP_PIVOTPATH_SEARCHFOR;
        public const string PivotPathReplaceWith = Consts.PROP_PIVOTPATH_REPLACEWITH;
        /// <summary>
        /// TreatNumberAsString names the large-number handling property; there is no separate
        /// property by that name.
        /// </summary>
        public const string TreatNumberAsString = Consts.PROP_ENABLE_LARGE_NUMBER_HANDLING;
        public const string TreatBlankNumberAsNull = Consts.PROP_TREAT_BLANK_NUMBER_AS_NULL;
        public const string TreatBlankDateAsNull = Consts.PROP_TREAT_BLANK_DATE_AS_NULL;
        public const string TreatBlankBoolAsNull = Consts.PROP_TREAT_BLANK_BOOL_AS_NULL;
        public const string SupportCustomReplace = Consts.PROP_ENABLE_CUSTOM_REPLACE;
        public const string CustomReplaceFind = Consts.PROP_SEARCHFOR;
        /// <summary>
        /// CustomReplaced names the replace-with property, and CustomReplaceFind names the
        /// search-for one.
        /// </summary>
        public const string CustomReplaced = Consts.PROP_REPLACEWITH;
        public const string EncodingType = Consts.PROP_ENCODING;
        public const string ResponseCharset = Consts.PROP_CHARSET;
        public const string CultureInfo = Consts.PROP_CULTURE;
        public const string ElementsToTreatAsArray = Consts.PROP_ELEMENTS_TO_TREAT_AS_ARRAY;
        public const string EnablePerformanceMode = Consts.PROP_ENABLE_PERFORMANCE_MODE;
        public const string OutputFileName = Consts.PROP_OUTPUT_FILENAME;
        public const string OutputFilePath = Consts.PROP_OUTPUT_FILEPATH;
        public const string EnableArchiveFile = Consts.PROP_ENABLE_ARCHIVE_FILE;
        public const string ArchiveFolderPath = Consts.PROP_ARCHIVE_FOLDER_PATH;
        public const string OverwriteExistingArchiveFile = Consts.PROP_OVERWRITE_FILE_IN_ARCHIVE_FOLDER;
        public const string ArchiveFileNamingConvention = Consts.PROP_ARCHIVE_FILE_NAMING_CONV;
        public const string OutputAllUpstreamColumns = Consts.PROP_OUTPUT_ALL_UPSTREAM_COLUMNS;
        /// <summary>
        /// TreatEmptyDocAs and TreatEmptyDocAsQuery name two distinct properties; each needs its
        /// own constant.
        /// </summary>
        public const string TreatEmptyDocAs = Consts.PROP_EMPTY_INPUT_HANDLING;
        public const string TreatEmptyDocAsQuery = Consts.PROP_TREAT_EMPTY_INPUT_AS;
        /// <summary>
        /// StreamRequestData, EnablePreEmptiveAuthentication and IsJsonColumn are literals equal to
        /// their own names, because Consts has no name for them.
        /// </summary>
        public const string StreamRequestData = "StreamRequestData";
        /// <summary>
        /// Taken from JsonHelper rather than Consts, so it follows the JSON helper's default name.
        /// </summary>
        public const string DefaultColumnName = JsonHelper.DEFAULT_RAW_DOC_ATTR;
        public const string IsJsonColumn = "IsJsonColumn";

        // CSV mode
        public const string CsvColumnDelimiter = Consts.PROP_CSV_COLUMN_DELIMITER;
        /// <summary>
        /// Read when JsonParserBase runs as a CsvParserBase.
        /// </summary>
        public const string FirstRowHasColumnNames = Consts.PROP_CSV_HAS_COLUMN_HEADER_ROW;
        public const string CsvThrowErrorOnColumnMismatch = Consts.PROP_CSV_THROW_ERR_ON_COL_MISMATCH;
        public const string CsvThrowErrorOnNoRecord = Consts.PROP_CSV_THROW_ERR_ON_NO_RECORD;
        public const string CsvAllowComments = Consts.PROP_CSV_ALLOW_COMMENT;
        public const string CsvCommentChar = Consts.PROP_CSV_COMMENT_CHAR;
        public const string CsvSkipRows = Consts.PROP_CSV_SKIP_ROWS;
        public const string CsvSkipHeaderCommentRows = Consts.PROP_CSV_SKIP_HEADER_COMMENT_ROWS;
        public const string CsvTreatBlankAsNull = Consts.PROP_CSV_TREAT_BLANK_AS_NULL;
        /// <summary>
        /// CsvEmptyLineAsNull names the ignore-blank-lines property.
        /// </summary>
        public const string CsvEmptyLineAsNull = Consts.PROP_CSV_IGNORE_BLANK_LINES;
        public const string CsvSkipEmptyRecords = Consts.PROP_CSV_SKIP_EMPTY_RECORDS;
        public const string CsvTrimHeaders = Consts.PROP_CSV_TRIM_HEADERS;
        public const string CsvTrimFields = Consts.PROP_CSV_TRIM_FIELDS;
        /// <summary>
        /// CsvDoNotUseQuote names the ignore-quotes property.
        /// </summary>
        public const string CsvDoNotUseQuote = Consts.PROP_CSV_IGNORE_QUOTES;
        public const string CsvQuoteChar = Consts.PROP_CSV_QUOTE_CHAR;

        // HTTP
        public const string UseConnectionManager = Consts.PROP_USE_CONNECTION;
        public const string RequestMethod = Consts.PROP_HTTPREQUEST_METHOD;
        public const string RequestContentType = Consts.PROP_HTTPREQUEST_CONTENTTYPE;
        public const string RequestHeaders = Consts.PROP_HTTPHEADERS;
        public const string RequestData = Consts.PROP_HTTPREQUEST_DATA;
        public const string IsMultiPart = Consts.PROP_IS_MULTIPART_UPLOAD;
        public const string RequestTimeout = Consts.PROP_REQUEST_TIMEOUT;
        public const string ErrorOutputResponseBody = Consts.PROP_ON_ERROR_OUTPUT_RESPONSE_BODY;
        public const string CookieContainer = Consts.PROP_COOKIE_CONTAINER_VARIABLE;
        public const string IgnoreSSLErrors = Consts.PROP_IGNORE_SSL_RELATED_ERRORS;
        public const string AllowInsecureSuites = Consts.PROP_ALLOW_UNSECURE_SUITE;
        public const string SupportCompression = Consts.PROP_ENABLE_COMPRESSION_SUPORT;
        public const string HttpsSecurityProtocolType = Consts.PROP_SECURITY_PROTOCOL;
        public const string EnablePreEmptiveAuthentication = "EnablePreEmptiveAuthentication";
        public const string EnableProxy = Consts.PROP_USE_PROXY;
        public const string ProxyUrl = Consts.PROP_PROXY_URL;
        public const string ProxyUseCreds = Consts.PROP_PROXY_USE_CREDS;
        public const string ProxyUser = Consts.PROP_PROXY_USERNAME;
        /// <summary>
        /// Holds the name of the property, not a password.
        /// </summary>
        public const string ProxyPassword = Consts.PROP_PROXY_PASSWORD;

        // HTTP paging
        public const string HttpPagingMode = Consts.PROP_PAGINGMODE;
        public const string HttpPagingNextUrlPathOrExpr = Consts.PROP_NEXTURL_ATTRIBUTE;
        public const string HttpPagingPrevUrlPathOrExpr = Consts.PROP_PREVURL_ATTRIBUTE;
        public const string HttpPagingNextUrlSuffix = Consts.PROP_NEXTURL_SUFFIX;
        public const string HttpPageEndIndicator = Consts.PROP_NEXTURL_STOP_IND;
        public const string HttpPagingStopIndicatorAttributeOrExpr = Consts.PROP_STOP_IND_ATTRIBUTE;
        public const string HttpPagingWaitMs = Consts.PROP_NEXTURL_WAIT;
        /// <summary>
        /// HasDifferentFirstPageInfo names the different-next-page-info property.
        /// </summary>
        public const string HasDifferentFirstPageInfo = Consts.PROP_HAS_DIFFERENT_NEXT_PAGE_INFO;
        public const string HttpDemoPagePlaceholders = Consts.PROP_PAGEPLACEHOLDERS;
        public const string EnablePageTokenForBody = Consts.PROP_ENABLE_PAGE_TOKEN_FOR_BODY;
        public const string FirstBodyPart = Consts.PROP_FIRST_PAGE_BODY_PART;
        public const string PagedBodyPart = Consts.PROP_NEXT_PAGE_BODY_PART;
        public const string PagingMaxPagesExpr = Consts.PROP_PAGING_MAX_PAGES_EXPR;
        public const string PagingMaxRowsExpr = Consts.PROP_PAGING_MAX_ROWS_EXPR;
        public const string PagingMaxRowsDataPathExpr = Consts.PROP_PAGING_MAX_ROWS_DATAPATH_EXPR;
        public const string PageAttributeName = Consts.PROP_PAGE_NUM_ATTR_IN_URL;
        public const string PagingByUrlMaxPages = Consts.PROP_MAX_PAGE_NUMBER;
        public const string PagingEndRules = Consts.PROP_PagingEndRules;
        public const string PagingIncrementBy = Consts.PROP_PAGE_INCR_BY;
        public const string PagingStartNumberVariable = Consts.PROP_START_PAGE_NUM_VAR;
        public const string HttpPagingEndStrategy = Consts.PROP_PAGING_END_STRATEGY;
        public const string ErrCheckLessThanEqualToResponseCheck = Consts.PROP_LAST_PAGE_CONDITION_CHECK_IF;
        public const string HttpPagingErrCheckMinBytes = Consts.PROP_RESPONSE_MIN_BYTES;
        public const string HttpPagingErrCheckMaxBytes = Consts.PROP_RESPONSE_MAX_BYTES;
        public const string HttpPagingErrCheckText = Consts.PROP_RESPONSE_ERR_STRING;
        public const string HttpPagingErrCheckHttpStatusCode = Consts.PROP_RESPONSE_STATUS_CODE;
    }

    /// <summary>
    /// Defaults of the parser components that other settings name by id.
    /// </summary>
    internal static class L
    {
        /// <summary>
        /// Each member needs a case in Udq; a member without one yields an empty string.
        /// </summary>
        public enum UID
        {
            WebAPIDefaultHeaders
        }

        public static string Udq(UID id)
        {
            switch (id)
            {
                case UID.WebAPIDefaultHeaders: return Consts.PROP_HTTPHEADERS_DEFAULT;
            }
            // Any id without a case gives the empty string rather than an error.
            return "";
        }
    }
}
