/*
 * Holds the settings for turning a JSON, XML or CSV response into rows and for fetching it page by
 * page: the filter path, column exclusion, parent-column tracking, CSV/XML options and REST paging
 * state. SetFilter normalises the filter path and decides between streaming and full loading. For
 * streaming it splits the path into RootProperty, a root-array range (StartIndex, EndIndex, Step)
 * and an InnerFilter that GetFilter later hands out. All paging properties forward to one
 * PagingInfo object: HasNextUrl uses it to decide whether to continue, and GetFullNextUrlWithWait
 * builds each next URL from OriginalUrl, NextUrl and the page counter. Writer options forward to a
 * lazily created CsvGenArgs. SetFilter reads the paging, parent-column and array-transform
 * settings when it runs, so changing them later leaves InnerFilter as it was until SetFilter runs
 * again; the ArrayTransformType setter re-runs it for some transforms.
 */
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Parser;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
// ReSharper disable InconsistentNaming

namespace TelriTor.Json
{
    /// <summary>
    /// Per-run settings object in which several setters (RowFilter, ExcludeColumns, LevelsToScan,
    /// ArrayTransformType) and SetFilter recompute derived fields as a side effect. Assigning
    /// through them rather than through the backing fields keeps caches, flags and the parsed
    /// filter consistent.
    /// </summary>
    public class JsonFilterInfo : ICloneable
    {
        private string _rowFilter;

        public string RowFilter
        {
            get => _rowFilter;
            set
            {
                // Reassigning the same text keeps the already parsed conditions; any different
                // value, including null, drops them so the next GetRowFilterConditions call parses
                // again.
                if (_rowFilter != value)
                {
                    _rowFilter = value;
                    ClearRowFilterCache();
                }
            }
        }

        private List<RowFilterCondition> _rowFilterConditionsCached; // Cache for parsed conditions

        /// <summary>
        /// Parses RowFilter with RowFilterParser on first use and keeps the list until RowFilter
        /// changes, Reset runs or ClearRowFilterCache is called. When RowFilter is null or empty
        /// nothing is parsed and the cached value, null after any clear, is returned. Callers get
        /// the same list instance on every call, so changes they make to it persist.
        /// </summary>
        public List<RowFilterCondition> GetRowFilterConditions()
        {
            if (!String.IsNullOrEmpty(RowFilter) && _rowFilterConditionsCached == null)
            {
                _rowFilterConditionsCached = RowFilterParser.Parse(RowFilter);
            }

            return _rowFilterConditionsCached;
        }

        public void ClearRowFilterCache()
        {
            _rowFilterConditionsCached = null; // Invalidate cached conditions
        }

        public string ExtraFilters { get; set; }
        public string ExtraFilterColumns { get; set; }
        public object CurrentToken;
        /// <summary>
        /// Exclusive upper bound of the kept root-array positions, written by ParsePosition; the
        /// long.MaxValue default leaves the range open. A single index such as [3] yields
        /// StartIndex 3 and EndIndex 4, so exactly one element is kept.
        /// </summary>
        public long EndIndex = long.MaxValue;
        public const int MAX_ITEMS_ALLOWED_FOR_FLATTENING = 200;
        private int _maxArrayItemsToFlatten = 10;

        /// <summary>
        /// _advFlagSet is recalculated only by UpdateAdvFilterFlag and always equals
        /// _advFlagSetExclude; it is the gate ShouldSkipThisProperty checks before reading the
        /// lookup set.
        /// </summary>
        private bool _advFlagSet;
        private bool _advFlagSetNestedLevels;
        private bool _advFlagSetExclude;
        /// <summary>
        /// Built by FillLookup from ExcludeColumns. When ExcludeColumns becomes empty the set keeps
        /// its old contents, but the exclude flag turns off, so ShouldSkipThisProperty no longer
        /// reads it.
        /// </summary>
        private HashSet<string> _excludeColumnsLookup;
        private string _excludeColumns;
        private string _includeColumns;

        private string _innerFilter;
        /// <summary>
        /// First root-array position to keep, written by ParsePosition: a number or slice start
        /// sets it, and [*] resets it to 0.
        /// </summary>
        public int StartIndex;
        /// <summary>
        /// Set by SetFilterInternal when the filter begins with a bare bracket right after the
        /// root, such as $.[0:5]. This forces streaming and makes ParsePosition read the range from
        /// the second filter part.
        /// </summary>
        public bool PreSkipCheckNeeded;

        /// <summary>
        /// Name of the last plain property before the first array bracket, found while walking the
        /// filter parts; for $.store.books[*].title it ends as books.
        /// </summary>
        public string RootProperty = string.Empty;

        /// <summary>
        /// Slice step from a third [start:end:step] part; stays 0 unless that part is given.
        /// </summary>
        public int Step;

        /// <summary>
        /// Filter exactly as passed to SetFilter, except that a lone $ is stored as an empty
        /// string; can be null. ShouldDisableAutoStreamingMode and the ArrayTransformType setter
        /// read it.
        /// </summary>
        public string RawFilter;
        private bool _includeParentColumns;
        public int StreamingModeWarningCount;

        public bool MetaDataMode;
        public MetaDataScanOptions MetaDataScanOptions;
        private string _originalUrlNext;
        private string _originalUrl;
        /// <summary>
        /// Suffixes recognised at the end of a filter: --FULL selects full loading and --FAST
        /// streaming. SetFilterInternal compares them case-insensitively and strips them before
        /// storing OriginalFilter.
        /// </summary>
        public const string FULLLOAD_SUFFIX = "--FULL";
        public const string STREAMMODE_SUFFIX = "--FAST";
        private FloatParseHandling _floatParseHandling;
        private DateParseHandling _dateParseHandling;
        private string _dateFormatString;
        public const string ColumnNameForPivotPropName = "Pivot_Name";
        public const string ColumnNameForPivotPropValue = "Pivot_Value";
        public const string ColumnNameForPivotPropPath = "Pivot_Path";
        public bool IsXmlMode;
        private bool _includeParentWhenChildNull;
        private CsvGenArgs _csvOptions;
        private bool _isSimpleFilter;

        /// <summary>
        /// Receives the streaming-mode warnings from SetFilterInternal; the constructor replaces
        /// this default console logger when one is passed.
        /// </summary>
        public ILogger Logger = new ConsoleLogger();
        public int ProgressInterval = 25000;

        public JsonFilterInfo(string filter, bool inMemoryMode = false, ILogger logger = null)
        {
            if (filter == "$") filter = "";

            if (logger != null)
                Logger = logger;

            // These defaults are set before SetFilter because SetFilterInternal calls
            // ShouldDisableAutoStreamingMode, which reads PagingMode through SupportPagination.
            // With ByNextLink and no next-link expression, pagination alone does not veto
            // streaming unless JsonFormat reads as Odata.
            PagingMode = RestApiPagingMode.ByNextLink;
            PropSeparator = "_";
            ParentColumnPrefix = "P_";

            SetFilter(filter);
        }

        /// <summary>
        /// Returns a shallow MemberwiseClone. Reference fields such as the PagingInfo, CsvGenArgs,
        /// exclude lookup and parent-prop dictionaries are shared with the source, so paging or
        /// option changes made through one object show in the other.
        /// </summary>
        public object Clone()
        {
            var clonedMetaInfo = (JsonFilterInfo)this.MemberwiseClone();

            // The parsed row-filter list is not carried over, so the clone parses its own copy on
            // its first GetRowFilterConditions call.
            clonedMetaInfo._rowFilterConditionsCached = null;

            return clonedMetaInfo;
        }


        /// <summary>
        /// Invoked by CancelCheck; leaving it null turns CancelCheck into a no-op.
        /// </summary>
        public Action CancelCheckHandler { get; set; }

        public bool ParseNestedTextAsDoc { get; set; }
        public bool DoNotKeepDocRefInMemory { get; set; }

        /// <summary>
        /// Static, so one compiled instance of each pattern is shared by all JsonFilterInfo
        /// objects; both are built lazily by the RegArray and RegArrayAny properties.
        /// </summary>
        private static Regex _regArray;
        private static Regex _regArrayAny;

        private string _lastUrl;

        [Obsolete("This is for testing purpose only")]
        public void SetNextUrl(string url)
        {
            NextUrl = url;
        }

        public bool EnableDynamicMetadata { get; set; }

        public bool EnableArrayFlattening { get; set; }
        public ArrayFlatteningMode ArrayFlatteningMode { get; set; }

        public int MaxArrayItemsToFlatten
        {
            get { return _maxArrayItemsToFlatten; }
            set { _maxArrayItemsToFlatten = value; }
        }

        private int _levelsToScan;

        private const string ARR_SUFFIX = "[*]";
        private Regex _nextUrlEndIndicatorRegex;
        private string _elementsToTreatAsArray;

        /// <summary>
        /// Any positive value marks nested-level scanning as an advanced filter through
        /// HasAdvancedFilter; zero or a negative value clears that mark.
        /// </summary>
        public int LevelsToScan
        {
            get { return _levelsToScan; }
            set
            {
                _levelsToScan = value;
                _advFlagSetNestedLevels = _levelsToScan > 0;
            }
        }

        public string ExcludeColumns
        {
            get { return _excludeColumns; }
            set { SetExcludeColumns(value); }
        }

        /// <summary>
        /// Trims surrounding whitespace and then leading or trailing commas before building the
        /// lookup, so a, b , becomes a, b and the set {a, b}. The exclude flag is then recomputed
        /// from the trimmed text.
        /// </summary>
        private void SetExcludeColumns(string value)
        {
            _excludeColumns = value;
            if (_excludeColumns != null)
                _excludeColumns = _excludeColumns.Trim().Trim(",".ToCharArray());

            FillLookup(ref _excludeColumnsLookup, _excludeColumns);

            UpdateAdvFilterFlag();
        }

        public void CancelCheck()
        {
            if (CancelCheckHandler != null)
                CancelCheckHandler();
        }

        /// <summary>
        /// Replaces the set only when cols has text. Each comma-separated name is trimmed and
        /// added, so a,,b also adds an empty name and duplicates collapse. Matching later uses the
        /// default, case-sensitive string comparer. For null or empty input the caller's set is
        /// left untouched.
        /// </summary>
        private void FillLookup(ref HashSet<string> lookup, string cols)
        {
            if (string.IsNullOrEmpty(cols))
                return;

            var colsArr = cols.Split(",".ToCharArray());
            lookup = new HashSet<string>();
            foreach (string colname in colsArr)
            {
                lookup.Add(colname.Trim());
            }
        }

        /// <summary>
        /// True when exclude columns are set or LevelsToScan is positive; each flag is maintained
        /// by its own setter.
        /// </summary>
        public bool HasAdvancedFilter
        {
            get { return _advFlagSetExclude || _advFlagSetNestedLevels; }
        }

        private void UpdateAdvFilterFlag()
        {
            _advFlagSetExclude = string.IsNullOrEmpty(_excludeColumns) == false;
            _advFlagSet = _advFlagSetExclude;
        }

        /// <summary>
        /// Exact, case-sensitive lookup of a property name in the exclude set; returns false
        /// without a lookup when no exclude columns are configured.
        /// </summary>
        public bool ShouldSkipThisProperty(string prop)
        {
            if (_advFlagSet == false)
                return false;
            return _excludeColumnsLookup.Contains(prop);
        }

        /// <summary>
        /// Filter left after the root array part has been consumed, set by SetFilterInternal; only
        /// code in this class can change it.
        /// </summary>
        public string InnerFilter
        {
            get { return _innerFilter; }
            private set { _innerFilter = value; }
        }

        /// <summary>
        /// Chooses which filter to hand to the reader. Pagination always gets the full
        /// OriginalFilter, with [$tag$] swapped for page-specific text when
        /// HasDifferentNextPageInfo is set. Parent-column mode, and XML mode with an array
        /// transform and no parent columns, also get the full filter unless it ends with ].
        /// Everything else gets InnerFilter, the part after the root array.
        /// </summary>
        public string GetFilter()
        {
            if (SupportPagination())
            {
                if (HasDifferentNextPageInfo)
                {
                    return ReplaceNextPageInfoForPagintion(OriginalFilter);
                }

                return OriginalFilter;
            }
            if (IncludeParentColumns && !OriginalFilter.EndsWith("]"))
                return OriginalFilter;

            if (IsXmlMode && ArrayTransformType != ArrayTransformType.None && !IncludeParentColumns && !OriginalFilter.EndsWith("]"))
                return OriginalFilter;

            return InnerFilter;
        }

        public HttpResponseContentType RawOutputExtractMode { get; set; }
        public string RawOutputFilterExpr { get; set; }
        public string RawOutputDataRowTemplate { get; set; }
        public bool EnableRawOutputModeSingleRow { get; set; }

        public bool EnableRawOutputMode { get; set; }
        public bool IndentOutput { get; set; }
        public bool DoNotIndentArray { get; set; }
        public bool DoNotIndentObject { get; set; }

        public string OriginalFilter { get; set; }

        public bool IncludeParentColumns
        {
            get { return _includeParentColumns; }
            set
            {
                _includeParentColumns = value;
            }
        }

        public bool IncludePivotPath { get; set; }
        public bool EnablePivotPathSearchReplace { get; set; }
        public string PivotPathSearchFor { get; set; }
        public string PivotPathReplaceWith { get; set; }

        public bool IncludeParentColumnsWithArrayType { get; set; }
        public string FilterForParentColumnsWithArrayType { get; set; }

        public bool EnableBigNumberHandling { get; set; }
        public bool EnablePivot { get; set; }

        /// <summary>
        /// True when pagination applies, when parent columns are included and RawFilter has no
        /// --FAST suffix, or when any array transform is chosen. The suffix test here is
        /// case-sensitive, unlike the one in SetFilterInternal.
        /// </summary>
        public bool ShouldDisableAutoStreamingMode
        {
            get
            {
                return SupportPagination() || (IncludeParentColumns && RawFilter != null && !RawFilter.EndsWith(JsonFilterInfo.STREAMMODE_SUFFIX))
                           || ArrayTransformType != ArrayTransformType.None
                    ;
            }
        }

        public bool IncludeParentWhenChildNull
        {
            get { return _includeParentWhenChildNull; }
            set { _includeParentWhenChildNull = value; }
        }

        public string ParentColumnPrefix { get; set; }
        /// <summary>
        /// Parent property values for the current parent object, keyed by name; replaced or merged
        /// by UpdateParentProps and cleared by Reset.
        /// </summary>
        internal Dictionary<string, JToken> ParentProps { get; set; }

        /// <summary>
        /// JToken is not a proper key for Dictionary (Hashcode may not always be same for same token as it depends on sibling count)
        /// You can use this for search
        /// </summary>
        internal Dictionary<JToken, Dictionary<string, JToken>> ParentPropsByToken { get; set; }

        /// <summary>
        /// Better approach. We have to maintain path of token to make it searchable in a Dictionary
        /// </summary>
        internal Dictionary<string, Dictionary<string, JToken>> ParentPropsByToken2 { get; set; }

        /// <summary>
        /// Must run before AddParentPropsToken or either lookup, because Reset sets both
        /// dictionaries to null.
        /// </summary>
        public void InitParentPropsByToken()
        {
            this.ParentPropsByToken = new Dictionary<JToken, Dictionary<string, JToken>>();
            this.ParentPropsByToken2 = new Dictionary<string, Dictionary<string, JToken>>();
        }

        /// <summary>
        /// An array token registers each direct child under the same parent-property map, so a
        /// later lookup by any element finds its parents; any other token is registered itself.
        /// Dictionary.Add throws if the same key is registered twice.
        /// </summary>
        public void AddParentPropsToken(JToken token, Dictionary<string, JToken> parentProps)
        {
            if (token.Type == JTokenType.Array)
            {
                var arr = token.Children();
                foreach (JToken c in arr)
                {
                    ParentPropsByToken.Add(c, parentProps);
                }
            }
            else
            {
                ParentPropsByToken.Add(token, parentProps);
            }
        }

        /// <summary>
        /// Non-throwing lookup: returns false with extraProps null when the token was never
        /// registered.
        /// </summary>
        public bool GetParentPropsForTokenTryGet(JToken tkn, out Dictionary<string, JToken> extraProps)
        {
            extraProps = null;
            return this.ParentPropsByToken.TryGetValue(tkn, out extraProps);
        }

        /// <summary>
        /// Indexer lookup, so an unregistered token raises KeyNotFoundException; the TryGet variant
        /// suits cases where absence is expected.
        /// </summary>
        public Dictionary<string, JToken> GetParentPropsForToken(JToken tkn)
        {
            return this.ParentPropsByToken[tkn];
        }


        public string PropSeparator { get; set; }



        /// <summary>
        /// Alias of JsonFormat; both names read and write the same auto-property.
        /// </summary>
        public JsonFormat DataFormat
        {
            get { return this.JsonFormat; }
            set { this.JsonFormat = value; }
        }

        public JsonFormat JsonFormat { get; set; }



        public string OriginalUrl
        {
            get { return _originalUrl; }
            set
            {
                _originalUrl = value;
            }
        }

        /// <summary>
        /// Next-page link read from the last response. HasNextUrl tests it, GetNextPageToken and
        /// GetFullNextUrl build on it, and Reset sets it to an empty string.
        /// </summary>
        internal string NextUrl { get; set; }
        public string StopIndicatorAttributeOrExpr { get; set; }
        internal string CurrentEndIndicator { get; set; }
        public string NextUrlEndIndicator { get; set; }
        internal string PrevUrl { get; set; }
        public string PrevUrlAttributeOrExpr { get; set; }
        public string NextUrlAttributeOrExpr { get; set; }
        public string NextUrlSuffix { get; set; }
        public int NextUrlWaitInMs { get; set; }


        public bool ThrowErrorWhenNoMatch { get; set; }

        /// <summary>
        /// True when JsonFormat is Odata, when NextUrlAttributeOrExpr has text, or when PagingMode
        /// is anything other than ByNextLink.
        /// </summary>
        public bool SupportPagination()
        {
            return
                (JsonFormat != JsonFormat.Odata
                && string.IsNullOrEmpty(NextUrlAttributeOrExpr)) == false
                || PagingMode != RestApiPagingMode.ByNextLink;
        }

        /// <summary>
        /// Decides whether another request should be made. In ByNextLink mode a non-empty NextUrl
        /// means yes, unless PagingMaxPagesExpr is set and the page counter has reached
        /// PagingByUrlMaxPages. Other modes stop once a positive page limit is reached (page 5 of 5
        /// returns false), need OriginalUrl to be a URI, and otherwise continue until LastPageFound
        /// is set. ByNextLink with an empty NextUrl always returns false.
        /// </summary>
        public bool HasNextUrl()
        {
            if (PagingMode == RestApiPagingMode.ByNextLink && string.IsNullOrEmpty(NextUrl) == false)
            {
                if (string.IsNullOrEmpty(PagingMaxPagesExpr) == false && PagingByUrlCurrentPage >= PagingByUrlMaxPages)
                    return false;

                return true;
            }

            if (PagingMode != RestApiPagingMode.ByNextLink && PagingByUrlMaxPages > 0 && PagingByUrlCurrentPage >= PagingByUrlMaxPages)
                return false;

            if (string.IsNullOrEmpty(OriginalUrl) || WebUtil.IsUri(OriginalUrl) == false)
                return false;
            if (PagingMode != RestApiPagingMode.ByNextLink && LastPageFound == false)
                return true;
           
            return false;
        }

        /// <summary>
        /// Set by SetFilterInternal when the filter has more than one [ or has one [ but does not
        /// end with ] as given, such as $.a[*].b; $.a[*] leaves it unset.
        /// </summary>
        public bool HasNestedArrayFilter { get; private set; }

        public DateTimeValueHandling DateTimeValueHandling { get; set; }
        public FloatParseHandling FloatParseHandling { get { return _floatParseHandling; } set { _floatParseHandling = value; } }
        public DateParseHandling DateParseHandling { get { return _dateParseHandling; } set { _dateParseHandling = value; } }
        public string DateFormatString { get { return _dateFormatString; } set { _dateFormatString = value; } }

        public ArrayTransformType ArrayTransformType
        {
            get { return _arrayTransformType; }
            set
            {
                // Stored before SetFilter runs, so ShouldDisableAutoStreamingMode sees the new
                // non-None type and $.data[*] is kept whole as InnerFilter.
                _arrayTransformType = value;
                if (value == ArrayTransformType.TransformColumnslessArray || value == ArrayTransformType.TransformJsonLineArray || value == ArrayTransformType.TransformPivotColumnlessArray)
                {
                    // The JSON-line and pivot columnless transforms always switch the filter to
                    // $.data[*]; the plain columnless transform does so only when RawFilter is
                    // empty.
                    if ((value == ArrayTransformType.TransformJsonLineArray || value == ArrayTransformType.TransformPivotColumnlessArray) || string.IsNullOrEmpty(RawFilter))
                    {
                        SetFilter("$.data[*]");
                        //Force array transform when user chooses transform type
                    }
                }
            }
        }

        public string ArrayTransColumnNameFilter { get; set; }
        public bool ArrayTransEnableCustomColumns { get; set; }
        public string ArrayTransCustomColumns { get; set; }
        public List<string> TransformationColumns { get; set; }
        public List<string> TransformationExpressions { get; set; }

        public string ArrayTransRowValueFilter { get; set; }

        /// <summary>
        /// Single paging-state object behind all Paging* and page-token properties; Reset restores
        /// it and clones share it.
        /// </summary>
        private PagingInfo _pagingInfo = new PagingInfo();


        public PagingInfo PagingInfo => _pagingInfo;

        /// <summary>
        /// Forwards to PagingInfo; the value decides SupportPagination, HasNextUrl and which
        /// URL-building branch GetFullNextUrlWithWait takes.
        /// </summary>
        public RestApiPagingMode PagingMode
        {
            get { return _pagingInfo.PagingMode; }
            set
            {
                _pagingInfo.PagingMode = value;
            }
        }


        public bool EnablePageTokenForBody
        {
            get { return _pagingInfo.EnablePageTokenForBody; }
            set
            {
                _pagingInfo.EnablePageTokenForBody = value;
            }
        }

        /// <summary>
        /// When set and pagination applies, GetFilter substitutes the [$tag$] placeholder in the
        /// filter for the current page, and the last branch of GetFullNextUrlWithWait also advances
        /// the page counter.
        /// </summary>
        public bool HasDifferentNextPageInfo
        {
            get { return _pagingInfo.HasDifferentNextPageInfo; }
            set { _pagingInfo.HasDifferentNextPageInfo = value; }
        }

        public string PagePlaceholders
        {
            get { return _pagingInfo.PagePlaceholders; }
            set { _pagingInfo.PagePlaceholders = value; }
        }
        public string FirstPageBodyPart
        {
            get { return _pagingInfo.FirstPageBodyPart; }
            set { _pagingInfo.FirstPageBodyPart = value; }
        }
        public string NextPageBodyPart
        {
            get { return _pagingInfo.NextPageBodyPart; }
            set { _pagingInfo.NextPageBodyPart = value; }
        }



        public string PagingByUrlAttributeName
        {
            get { return _pagingInfo.PagingByUrlAttributeName; }
            set
            {
                _pagingInfo.PagingByUrlAttributeName = value;
            }
        }


        public string PagingStartNumberVariable
        {
            get { return _pagingInfo.PagingStartNumberVariable; }
            set { _pagingInfo.PagingStartNumberVariable = value; }
        }

        public int PagingIncrementBy
        {
            get { return _pagingInfo.IncrementBy; }
            set
            {
                _pagingInfo.IncrementBy = value;
            }
        }

        public int PagingByUrlCurrentPage
        {
            get { return _pagingInfo.PagingByUrlCurrentPage; }
            set
            {
                _pagingInfo.PagingByUrlCurrentPage = value;
            }
        }

        public string PagingMaxPagesExpr
        {
            get { return _pagingInfo.PagingMaxPagesExpr; }
            set
            {
                _pagingInfo.PagingMaxPagesExpr = value;
            }
        }

        public string PagingEndRules
        {
            get { return _pagingInfo.PagingEndRules; }
            set
            {
                _pagingInfo.PagingEndRules = value;
            }
        }

        public int PagingByUrlMaxPages
        {
            get { return _pagingInfo.PagingByUrlMaxPages; }
            set
            {
                _pagingInfo.PagingByUrlMaxPages = value;
            }
        }

        public string PagingMaxRowsExpr
        {
            get { return _pagingInfo.PagingMaxRowsExpr; }
            set
            {
                _pagingInfo.PagingMaxRowsExpr = value;
            }
        }

        public string PagingMaxRowsDataPathExpr
        {
            get { return _pagingInfo.PagingMaxRowsDataPathExpr; }
            set
            {
                _pagingInfo.PagingMaxRowsDataPathExpr = value;
            }
        }


        public UrlPagingEndDetectionStrategy PagingByUrlEndStrategy
        {
            get { return _pagingInfo.PagingByUrlEndStrategy; }
            set
            {
                _pagingInfo.PagingByUrlEndStrategy = value;
            }
        }

        public bool PagingByUrlLastPageWhenConditionEqualsTo
        {
            get { return _pagingInfo.PagingByUrlLastPageWhenConditionEqualsTo; }
            set
            {
                _pagingInfo.PagingByUrlLastPageWhenConditionEqualsTo = value;
            }
        }

        public int PagingByUrlCheckResponseMinBytes
        {
            get { return _pagingInfo.PagingByUrlCheckResponseMinBytes; }
            set
            {
                _pagingInfo.PagingByUrlCheckResponseMinBytes = value;
            }
        }

        public int PagingByUrlCheckResponseMaxBytes
        {
            get { return _pagingInfo.PagingByUrlCheckResponseMaxBytes; }
            set
            {
                _pagingInfo.PagingByUrlCheckResponseMaxBytes = value;
            }
        }

        public string PagingByUrlCheckResponseErrString
        {
            get { return _pagingInfo.PagingByUrlCheckResponseErrString; }
            set
            {
                _pagingInfo.PagingByUrlCheckResponseErrString = value;
            }
        }

        public int PagingByUrlCheckResponseStatusCode
        {
            get { return _pagingInfo.PagingByUrlCheckResponseStatusCode; }
            set
            {
                _pagingInfo.PagingByUrlCheckResponseStatusCode = value;
            }
        }

        /// <summary>
        /// Stop flag for paging modes other than ByNextLink: HasNextUrl keeps returning true for a
        /// valid OriginalUrl until this is set or the page limit is hit; Reset clears it.
        /// </summary>
        public bool LastPageFound
        {
            get { return _pagingInfo.LastPageFound; }
            set
            {
                _pagingInfo.LastPageFound = value;
            }
        }

        /// <summary>
        /// When set, ReplacePlaceholders resolves {{name}} placeholders through this function; the
        /// function is stored on PagingInfo.
        /// </summary>
        public Func<string, object> ReadVariableFunc
        {
            get { return _pagingInfo.ReadVariableFunc; }
            set { _pagingInfo.ReadVariableFunc = value; }
        }



        public bool IsCsvMode { get; set; }

        /// <summary>
        /// Turns on CSV mode and replaces the option object; option properties assigned earlier on
        /// this instance were written to the previous CsvGenArgs and are not carried over.
        /// </summary>
        public void SetCsvMode(CsvGenArgs arg)
        {
            IsCsvMode = true;
            CsvOptions = arg;
        }

        /// <summary>
        /// Created on first read, so the forwarding properties below never see null; assigning null
        /// makes the next read create a fresh default object.
        /// </summary>
        public CsvGenArgs CsvOptions
        {
            get
            {
                if (_csvOptions == null)
                    _csvOptions = new CsvGenArgs();

                return _csvOptions;
            }
            set { _csvOptions = value; }
        }


        /// <summary>
        /// Both accessors return the same CsvOptions instance, so every forwarding property below
        /// reads and writes one CsvGenArgs and creates it on first use.
        /// </summary>
        CsvGenArgs CsvOptSet
        {
            get { return CsvOptions; }
        }

        CsvGenArgs CsvOptGet
        {
            get { return CsvOptions; }
        }

        public JsonOutputFormat JsonOutputFormat { get { return CsvOptGet.JsonOutputFormat; } set { CsvOptSet.JsonOutputFormat = value; } }
        public string ColumnDelimiter { get { return CsvOptGet.Columndelimiter; } set { CsvOptSet.Columndelimiter = value; } }
        public bool HasColumnHeaderRow { get { return CsvOptGet.FirstRowHasColumnNames; } set { CsvOptSet.FirstRowHasColumnNames = value; } }
        public bool AllowComment { get { return CsvOptGet.CsvAllowComments; } set { CsvOptSet.CsvAllowComments = value; } }
        public string CommentCharacter { get { return CsvOptGet.CsvCommentChar; } set { CsvOptSet.CsvCommentChar = value; } }
        public bool IgnoreBlankLines { get { return CsvOptGet.CsvIgnoreBlankLines; } set { CsvOptSet.CsvIgnoreBlankLines = value; } }
        public bool SkipEmptyRecords { get { return CsvOptGet.CsvSkipEmptyRecords; } set { CsvOptSet.CsvSkipEmptyRecords = value; } }
        public int SkipRows { get { return CsvOptGet.CsvSkipRows; } set { CsvOptSet.CsvSkipRows = value; } }
        public int SkipHeaderCommentRows { get { return CsvOptGet.CsvSkipHeaderCommentRows; } set { CsvOptSet.CsvSkipHeaderCommentRows = value; } }
        public bool TrimHeaders { get { return CsvOptGet.CsvTrimHeaders; } set { CsvOptSet.CsvTrimHeaders = value; } }
        public bool TrimFields { get { return CsvOptGet.CsvTrimFields; } set { CsvOptSet.CsvTrimFields = value; } }
        public bool IgnoreQuotes { get { return CsvOptGet.CsvIgnoreQuotes; } set { CsvOptSet.CsvIgnoreQuotes = value; } }
        public string QuoteCharacter { get { return CsvOptGet.CsvQuoteChar; } set { CsvOptSet.CsvQuoteChar = value; } }
        public string RowDelimiter { get { return CsvOptGet.Rowdelimiter; } set { CsvOptSet.Rowdelimiter = value; } }
        public bool QuotesAroundValue { get { return CsvOptGet.QuotesAroundValue; } set { CsvOptSet.QuotesAroundValue = value; } }
        public bool AlwaysQuoteRegardlessDataType { get { return CsvOptGet.AlwaysQuoteRegardlessDataType; } set { CsvOptSet.AlwaysQuoteRegardlessDataType = value; } }
        public bool DoNotCreateFileIfNoRecords { get { return CsvOptGet.DoNotCreateFileIfNoRecords; } set { CsvOptSet.DoNotCreateFileIfNoRecords = value; } }
        public string WriterDateTimeFormat { get { return CsvOptGet.DatetimeFormat; } set { CsvOptSet.DatetimeFormat = value; } }
        public bool ThrowErrorOnColumnCountMismatch { get { return CsvOptGet.CsvThrowErrorOnColumnMismatch; } set { CsvOptSet.CsvThrowErrorOnColumnMismatch = value; } }
        public bool ThrowErrorOnNoRecordFound { get { return CsvOptGet.CsvThrowErrorOnNoRecord; } set { CsvOptSet.CsvThrowErrorOnNoRecord = value; } }
        /// <summary>
        /// Encoding and CharacterSet are written together through SetEncoding, each setter passing
        /// the other's current value, so setting one keeps the other as it is.
        /// </summary>
        public EncodingType Encoding { get { return CsvOptGet.EncodingType; } set { CsvOptSet.SetEncoding(value, this.CharacterSet); } }
        public string CharacterSet { get { return CsvOptGet.CharSet; } set { CsvOptSet.SetEncoding(this.Encoding, value); } }
        public string Culture { get { return CsvOptGet.Culture; } set { CsvOptSet.Culture = value; } }
        public bool TreatBlankAsNull { get { return CsvOptGet.CsvTreatBlankAsNull; } set { CsvOptSet.CsvTreatBlankAsNull = value; } }



        public bool AllowHeaderRowAppendForNonEmptyFile { get { return CsvOptGet.AllowHeaderRowAppendForNonEmptyFile; } set { CsvOptSet.AllowHeaderRowAppendForNonEmptyFile = value; } }

        public bool UseDocLevelHeaderFooter { get { return CsvOptGet.UseDocLevelHeaderFooter; } set { CsvOptSet.UseDocLevelHeaderFooter = value; } }
        public bool UseRowLevelHeaderFooter { get { return CsvOptGet.UseRowLevelHeaderFooter; } set { CsvOptSet.UseRowLevelHeaderFooter = value; } }
        public string DocumentHeader { get { return CsvOptGet.DocumentHeader; } set { CsvOptSet.DocumentHeader = value; } }
        public string DocumentFooter { get { return CsvOptGet.DocumentFooter; } set { CsvOptSet.DocumentFooter = value; } }
        public string RowHeader { get { return CsvOptGet.RowHeader; } set { CsvOptSet.RowHeader = value; } }
        public string RowFooter { get { return CsvOptGet.RowFooter; } set { CsvOptSet.RowFooter = value; } }
        public bool RowHeaderFooterContinueOnError { get { return CsvOptGet.RowHeaderFooterContinueOnError; } set { CsvOptSet.RowHeaderFooterContinueOnError = value; } }


               public bool DoNotAddMultiContentSeparator { get { return CsvOptGet.DoNotAddMultiContentSeparator; } set { CsvOptSet.DoNotAddMultiContentSeparator = value; } }
        public bool DoNotOutputEmptyArrayProperty { get { return CsvOptGet.DoNotOutputEmptyArrayProperty; } set { CsvOptSet.DoNotOutputEmptyArrayProperty = value; } }
        public bool DoNotFlagNillable { get { return CsvOptGet.DoNotFlagNillable; } set { CsvOptSet.DoNotFlagNillable = value; } }
        public bool DoNotOutputEmptyNestedProperty { get { return CsvOptGet.DoNotOutputEmptyNestedProperty; } set { CsvOptSet.DoNotOutputEmptyNestedProperty = value; } }
        public bool DoNotOutputNullProperty { get { return CsvOptGet.DoNotOutputNullProperty; } set { CsvOptSet.DoNotOutputNullProperty = value; } }

        public bool DoNotOutputXmlDeclaration { get { return CsvOptGet.DoNotOutputXmlDeclaration; } set { CsvOptSet.DoNotOutputXmlDeclaration = value; } }
        public string XmlStandalone { get { return CsvOptGet.XmlStandalone; } set { CsvOptSet.XmlStandalone = value; } }

        public bool IgnoreStaticAttributeForEmptyNestedPropertyCheck { get { return CsvOptGet.IgnoreStaticAttributeForEmptyNestedPropertyCheck; } set { CsvOptSet.IgnoreStaticAttributeForEmptyNestedPropertyCheck = value; } }
        public string XmlNameSpaces { get { return CsvOptGet.XmlNameSpaces; } set { CsvOptSet.XmlNameSpaces = value; } }
        public string XmlPrefix { get { return CsvOptGet.XmlPrefix; } set { CsvOptSet.XmlPrefix = value; } }
        public bool EnableCustomEscapeSequence { get { return CsvOptGet.EnableCustomEscapeSequence; } set { CsvOptSet.EnableCustomEscapeSequence = value; } }
        public string CustomEscapeSequenceRule { get { return CsvOptGet.CustomEscapeSequenceRule; } set { CsvOptSet.CustomEscapeSequenceRule = value; } }

        public bool EnablePerformanceMode { get; set; }

        internal bool IsSimpleFilter { get => _isSimpleFilter; set => _isSimpleFilter = value; }

        /// <summary>
        /// Public entry for (re)parsing a filter. Calling it again after changing paging,
        /// parent-column or array-transform settings makes the streaming decision and InnerFilter
        /// reflect them.
        /// </summary>
        public void SetFilter(string filter)
        {
            SetFilterInternal(filter);
        }

        /// <summary>
        /// Normalises the filter, picks streaming or full loading, and for streaming splits it into
        /// RootProperty, the index range and InnerFilter. Two flags drive the choice:
        /// forceStreamMode requests streaming and yieldStreamMode vetoes it. Only force without
        /// veto goes on to split the path; every other outcome stores the filter whole as
        /// InnerFilter.
        /// </summary>
        private void SetFilterInternal(string filter)
        {
            bool forceStreamMode = false;
            if (filter == "$")
                filter = "";

            RawFilter = filter;
            if (filter == null)
                filter = "";
            string savedFilter = filter;
            bool isEmptyOrSimpleFilter = string.IsNullOrEmpty(filter);
            // A filter written without the root, such as store.books, becomes $.store.books.
            if (string.IsNullOrEmpty(filter) == false && filter.StartsWith("$.") == false)
                filter = "$." + filter;

            // A bracket-free path like $.store.books gets --FAST appended and is marked simple, so
            // it streams unless streaming is vetoed below.
            if (!isEmptyOrSimpleFilter && filter.IndexOfAny("[]".ToCharArray()) < 0 && !filter.EndsWith(STREAMMODE_SUFFIX))
            {
                filter += STREAMMODE_SUFFIX;
                IsSimpleFilter = true;
            }


            bool yieldStreamMode = true;
            if (!isEmptyOrSimpleFilter)
            {
                // Brackets are counted on the normalised filter, but the ending is tested on the
                // text as given, before $. was added.
                if ((filter.Occurrences('[') > 1 || (filter.Occurrences('[') == 1 && !savedFilter.EndsWith("]"))))
                {
                    HasNestedArrayFilter = true;
                }
            }

            #region Pre-Skip

            // A bracket straight after the root, as in $.[0:5], means the document itself is the
            // array; $.['a'] is excluded because that bracket holds a quoted property name.
            if ((filter.StartsWith("$.[") && !filter.StartsWith("$.['")))
            {
                yieldStreamMode = false;
                forceStreamMode = true;
                this.PreSkipCheckNeeded = true;
            }

            #endregion

            #region Streaving Mode Suffix Check

            // The suffix checks run on upper-cased text, so --full and --fast work too. The suffix
            // appended above for simple filters is stripped here. If both are present, as in
            // $.a--FAST--FULL, the --FAST check runs last and its flags stand.
            if (filter.ToUpperInvariant().EndsWith(FULLLOAD_SUFFIX))
            {
                yieldStreamMode = true;
                forceStreamMode = false;
                filter = filter.Substring(0, filter.Length - FULLLOAD_SUFFIX.Length);
            }

            if (filter.ToUpperInvariant().EndsWith(STREAMMODE_SUFFIX))
            {
                forceStreamMode = true;
                yieldStreamMode = false;
                filter = filter.Substring(0, filter.Length - STREAMMODE_SUFFIX.Length);
            }

            #endregion Streaving Mode Suffix Check

            // A [? expression filter always disables streaming, with a warning only when streaming
            // had been requested; the other branches are then skipped.
            if (filter.IndexOf("[?", StringComparison.Ordinal) >= 0)
            {
                if (forceStreamMode)
                {
                    Logger.FireWarning(
                        "Streaming mode is disabled because you have used advanced filter (e.g. $.store.books[?(@author=='sam')]. Convert your filter to simple mode to use streaming mode (e.g. Use $.store.books[*] instead of other one)");
                }
                
                yieldStreamMode = true;
                forceStreamMode = false;
            }
            else if (ShouldDisableAutoStreamingMode)
            {
                // Pagination, parent columns or an array transform veto streaming; the warning
                // fires whenever this branch is taken, even when streaming was not requested.
                yieldStreamMode = true;


                Logger.FireWarning(
                       "Streaming mode is disabled because [include parent columns] option is selected or pagination option(s) are set or some Array Transform option selected");

            }
            else if (EnablePerformanceMode)
            {
                // With no veto, EnablePerformanceMode on its own requests streaming.
                yieldStreamMode = false;
                forceStreamMode = true;
            }

            // Once streaming has been requested the instance stays in performance mode;
            // SetFilterInternal never turns it off again.
            if (forceStreamMode)
                EnablePerformanceMode = true;

            // OriginalFilter has the mode suffixes removed; GetFilter returns it in pagination and
            // parent-column modes.
            OriginalFilter = filter;

            // Full loading, or streaming that was vetoed: the complete filter becomes the inner
            // filter and no root or range is extracted.
            if (yieldStreamMode || forceStreamMode == false)
            {
                InnerFilter = filter;
                return;
            }

            // Empty filter or bare root: there is nothing to split, and InnerFilter keeps its
            // previous value.
            if (string.IsNullOrEmpty(filter))
                return;

            if (filter == "$")
                return;

            // Descendant searches ($..), a root array followed by a path ($.[*].) and the pre-skip
            // form bypass the per-part walk; only the text after the first array bracket becomes
            // InnerFilter.
            if (OriginalFilter.StartsWith("$..") ||
                 OriginalFilter.StartsWith("$.[*].") || PreSkipCheckNeeded)
            {
                InnerFilter = GetInnerFilterAfterArray(filter);
                if (PreSkipCheckNeeded)
                {
                    // For $.[2:5] the parts are $ and [2:5], so parts[1] yields StartIndex 2 and
                    // EndIndex 5.
                    var parts = SplitFilterParts(OriginalFilter);
                    ParsePosition(parts[1], true);
                }
                return;
            }



            // Walks the dotted parts left to right, updating RootProperty with each plain name
            // until a part with a name followed by a bracket ends the walk.
            var filterParts = SplitFilterParts(OriginalFilter);

            int p = 0;
            foreach (string filterpartOriginal in filterParts)
            {
                p++;
                string filterPart = filterpartOriginal;
                if (filterPart == "$")
                    continue;

                // For a simple filter the first name after $ is the root and GetInnerFilter keeps
                // the rest: $.store.books gives RootProperty store and InnerFilter $.books.
                if (p == 2 && IsSimpleFilter)
                {
                    RootProperty = filterPart;
                    InnerFilter = GetInnerFilter(filter);
                    return;
                }
                // A fully bracket-quoted part like ['a.b'] is a property name and becomes
                // RootProperty as a.b. A quoted name followed by an index, like ['x'][*], loses
                // its quotes and brackets to become x[*] and is handled below.
                if (filterPart.StartsWith("['") || filterPart.StartsWith("[\""))
                {
                    if (filterPart.EndsWith("']") || filterPart.EndsWith("\"]"))
                    {
                        RootProperty = filterPart.Trim("[]'\"".ToCharArray());
                        continue;
                    }
                    else
                        filterPart = filterPart.Replace("['", "").Replace("']", "").Replace("[\"", "").Replace("\"]", "");
                }


                int pos = filterPart.IndexOf("[", StringComparison.Ordinal);

                // A name with an index: the name, with its bracket group removed by
                // RemoveBrackets, becomes RootProperty. A numeric index or slice like books[2:5]
                // is parsed into the range, while [*] matches neither pattern and leaves the range
                // open. Either way the walk stops here.
                if (pos > 0)
                {
                    RootProperty = RemoveBrackets(filterPart);//Remove [* or []
                    if (RegArray.IsMatch(filterPart))
                    {
                        string posFilter = RemovePropNameForBrackets(filterPart);
                        ParsePosition(posFilter, false);
                        break;
                    }
                    else
                    {

                        break;
                    }
                }

                else if (pos == 0)
                {
                    // A part that is only a bracket group is parsed as a range and the loop
                    // continues; the line below then stores the bracket text itself as
                    // RootProperty.
                    ParsePosition(filterPart, true);
                }

                // Plain names overwrite RootProperty in turn; in $.a.b[*] it is set to a here and
                // then to b when b[*] is reached.
                RootProperty = filterPart.Trim("'\"".ToCharArray());
            }

            // InnerFilter is whatever follows the first array bracket, so $.store.books[*].title
            // gives $.title.
            InnerFilter = GetInnerFilterAfterArray(filter);
        }

        /// <summary>
        /// Custom column names are split on commas with empty entries dropped. For the
        /// multiple-column-expressions transform the expressions are split the same way but keep
        /// empty entries. ArrayTransCustomColumns must have been set, since Split is called on it
        /// directly.
        /// </summary>
        public void InitTransCustomColumns()
        {
            TransformationColumns = ArrayTransCustomColumns.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            if (ArrayTransformType == ArrayTransformType.TransformMultipleColumnsExpressions)
            {
                TransformationExpressions = ArrayTransRowValueFilter.Split(",".ToCharArray()).ToList();
            }
        }
        /// <summary>
        /// Always returns a two-column table (ColumnName, Expression). Rows are added only for the
        /// multiple-column-expressions transform, pairing names and expressions by position, so a,b
        /// with x,y gives rows (a,x) and (b,y). There must be at least as many expressions as
        /// names.
        /// </summary>
        public DataTable GetTransCustomColumnsAsTable()
        {
            InitTransCustomColumns();
            DataTable dt = new DataTable();
            dt.Columns.Add("ColumnName", typeof(string));
            dt.Columns.Add("Expression", typeof(string));

            if (ArrayTransformType != ArrayTransformType.TransformMultipleColumnsExpressions)
                return dt;

            for (int i = 0; i < TransformationColumns.Count; i++)
            {
                var r = dt.NewRow();
                r[0] = TransformationColumns[i];
                r[1] = TransformationExpressions[i];
                dt.Rows.Add(r);
            }
            return dt;
        }
        /// <summary>
        /// Returns the bracket group after a name, so books[2:5] gives [2:5]; a part that starts
        /// with [ or has none gives null, which ParsePosition rejects.
        /// </summary>
        private string RemovePropNameForBrackets(string part)
        {
            var pos = part.IndexOf("[", StringComparison.Ordinal);
            if (pos > 0)
                return part.Substring(pos);

            return null;
        }

        /// <summary>
        /// Splits a filter on dots while keeping bracket-quoted names whole: $.['a.b'].c gives $,
        /// ['a.b'] and c.
        /// </summary>
        public static string[] SplitFilterParts(string originalFilter)
        {
            string[] filterParts = originalFilter.Split(".".ToCharArray());

            List<string> filterPartsList = new List<string>();

            for (var i = 0; i < filterParts.Length; i++)
            {
                string part = filterParts[i];

                if (part.StartsWith("['") || part.StartsWith("[\""))
                {
                    if (part.StartsWith("[") && part.EndsWith("]"))
                    {
                        filterPartsList.Add(part);
                    }
                    else
                    {
                        string partTmp = part;

                        // Following pieces are joined until one contains a closing quote and
                        // bracket; advancing i consumes them from the outer loop so none is
                        // emitted twice. An unclosed quote takes in the rest of the filter.
                        for (int j = i + 1; j < filterParts.Length; j++)
                        {
                            string nextPart = filterParts[j];
                            partTmp += '.' + nextPart;
                            i++;
                            if (nextPart.Contains("']") || nextPart.Contains("\"]"))
                                break;
                        }

                        filterPartsList.Add(partTmp);
                    }
                }
                else
                {
                    filterPartsList.Add(part);
                }
            }

            return filterPartsList.ToArray();
        }

        /// <summary>
        /// Drops the first property after $. by finding the next dot from index 2: $.store.books
        /// gives $.books and $.store gives an empty string. If the remainder is wholly bracketed,
        /// its first bracket group is dropped too.
        /// </summary>
        private string GetInnerFilter(string filter)
        {
            var dotPos = filter.IndexOf(".", 2, StringComparison.Ordinal);
            if (dotPos <= 0)
                return "";

            string innerFilter = filter.Substring(dotPos);
            innerFilter = innerFilter.TrimStart(".".ToCharArray());

            if (innerFilter.StartsWith("[") && innerFilter.EndsWith("]"))
            {
                innerFilter = innerFilter.Substring(innerFilter.IndexOf("]", StringComparison.Ordinal));
                innerFilter = innerFilter.TrimStart("].".ToCharArray());
            }

            if (string.IsNullOrEmpty(innerFilter))
                return string.Empty;

            return string.Format("$.{0}", innerFilter);
        }

        /// <summary>
        /// Returns what follows the first ] that ends an array index, prefixed with $. It returns
        /// an empty string when that bracket ends the filter or none exists: $.a[*].b gives $.b,
        /// and $.a[*] gives an empty string.
        /// </summary>
        public static string GetInnerFilterAfterArray(string filter)
        {
            int arrInd = filter.IndexOf("]", 2, StringComparison.Ordinal);

            int singQuoteArrInd = filter.IndexOf("']", StringComparison.Ordinal);
            int dblQuoteArrInd = filter.IndexOf("\"]", StringComparison.Ordinal);

            // A ] preceded by a quote closes a bracket-quoted name, not an index, so while such a
            // pair lies before the current candidate the search moves past it. For $.['x'][*].y
            // the first ] at 6 closes ['x'], the search restarts after it and lands on the ] at 9,
            // giving $.y.
            while (
                ((singQuoteArrInd < arrInd && singQuoteArrInd > 0) || (dblQuoteArrInd < arrInd && dblQuoteArrInd > 0)))
            {
                if (singQuoteArrInd < arrInd)
                {
                    arrInd = filter.IndexOf("]", singQuoteArrInd + 2, StringComparison.Ordinal);
                }
                else
                {
                    arrInd = filter.IndexOf("]", dblQuoteArrInd + 2, StringComparison.Ordinal);
                }

                if (singQuoteArrInd > 0)
                    singQuoteArrInd = filter.IndexOf("']", singQuoteArrInd + 2, StringComparison.Ordinal);

                if (dblQuoteArrInd > 0)
                    dblQuoteArrInd = filter.IndexOf("\"]", dblQuoteArrInd + 2, StringComparison.Ordinal);
            }

            if (arrInd == filter.Length - 1 || arrInd < 0)
                return "";
            string innerFilter = filter.Substring(arrInd);
            innerFilter = innerFilter.TrimStart("].".ToCharArray());

            // A remainder that is itself bracketed, as in $.a[*][0] whose remainder is [0], has
            // its first bracket group removed; here that leaves nothing and an empty string is
            // returned.
            if (innerFilter.StartsWith("[") && innerFilter.EndsWith("]"))
            {
                innerFilter = innerFilter.Substring(innerFilter.IndexOf("]", StringComparison.Ordinal));
                innerFilter = innerFilter.TrimStart("].".ToCharArray());
            }

            if (string.IsNullOrEmpty(innerFilter))
                return string.Empty;

            return string.Format("$.{0}", innerFilter);
        }

        public static string GetInnerFilterAfterArray_old(string filter)
        {
            var dotPos = filter.IndexOf(".", 2, StringComparison.Ordinal);
            if (dotPos <= 0)
                return "";

            string innerFilter = filter.Substring(dotPos);
            innerFilter = innerFilter.TrimStart(".".ToCharArray());

            if (innerFilter.StartsWith("[") && innerFilter.EndsWith("]"))
            {
                innerFilter = innerFilter.Substring(innerFilter.IndexOf("]", StringComparison.Ordinal));
                innerFilter = innerFilter.TrimStart("].".ToCharArray());
            }

            if (string.IsNullOrEmpty(innerFilter))
                return string.Empty;

            return string.Format("$.{0}", innerFilter);
        }

        /// <summary>
        /// Reads a root-array range from a bracket group into StartIndex, EndIndex and Step. It
        /// returns false and changes nothing when the text is null or not enclosed in brackets.
        /// Only the fields named in the group change, so omitted parts keep their earlier values.
        /// </summary>
        private bool ParsePosition(string filterPart, bool isRootProp)
        {
            if (filterPart == null)
                return false;
            if (filterPart.StartsWith("[") && filterPart.EndsWith("]"))
            {
                filterPart = filterPart.Trim("[] ".ToCharArray());
                string[] pos = filterPart.Split(":".ToCharArray());
                // Single value: * means from 0 with no end set here, and a number n keeps exactly
                // element n (n to n+1). Text like 2][3 from a doubled group uses the number before
                // the first ].
                if (pos.Length == 1)
                {
                    string pos1 = pos[0];
                    if (pos1 != "*")
                    {
                        int val = 0;
                        if (int.TryParse(pos1, out val))
                        {
                            StartIndex = val;
                            EndIndex = StartIndex + 1;
                        }
                        else
                        {
                            int bpos = pos1.IndexOf("]", StringComparison.Ordinal);
                            int val2 = 0;
                            if (bpos > 0 && int.TryParse(pos1.Substring(0, bpos), out val2))
                            {
                                StartIndex = val2;
                                EndIndex = StartIndex + 1;
                            }
                        }
                    }
                    else
                    {
                        StartIndex = 0;
                    }
                }
                else
                {
                    // Slice form [start:end:step]: empty parts leave the current value, so [:10:2]
                    // sets only EndIndex 10 and Step 2. Non-numeric parts make Convert.ToInt32
                    // throw a FormatException.
                    if (pos.Length > 3)
                        throw new Exception(
                            "Invalid positional parameter. Maximum 3 parts allowed in the format of [<start>:<end>:<step>]");

                    if (pos[0] != "")
                        StartIndex = Convert.ToInt32(pos[0]);
                    if (pos[1] != "")
                        EndIndex = Convert.ToInt32(pos[1]);
                    if (pos.Length >= 3 && pos[2] != "")
                        Step = Convert.ToInt32(pos[2]);
                }

                // Negative positions are rejected after parsing, for single indexes and slices
                // alike.
                if (StartIndex < 0 || EndIndex < 0)
                    throw new Exception(
                        "-ve position not supported at the root level array index. You may use -ve index for child array only.");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the prefix-to-last-property map of the current GetFilter value, building it only
        /// when none exists yet.
        /// </summary>
        public Dictionary<string, string> GetFilterParts(bool withoutBrackets = false)
        {
            if (_filterParts == null)
                GetFilterWithoutLastArrayBrackets(GetFilter(), true);

            return _filterParts;
        }

        /// <summary>
        /// Cuts the last segment off a path and reports its name: $.store.books gives $.store with
        /// books. Returns null when no dot past index 0 remains, as for $.
        /// </summary>
        private static string GetFilterWithoutLastArrayBrackets(string filter, out string propName)
        {
            propName = string.Empty;
            int ind;
            string ret;
            if (!filter.EndsWith("']"))
            {
                ind = filter.LastIndexOf(".", StringComparison.Ordinal);
                if (ind > 0)
                {
                    ret = filter.Substring(0, ind);
                    propName = GetLastPart(filter);
                }
                else ret = null;
            }
            else
            {
                // Searches back from the last [ for the dot before it, so dots inside the quoted
                // name are ignored: $.x.['b.c'] gives $.x with b.c.
                int bstart = filter.LastIndexOf("[", StringComparison.Ordinal);
                ind = filter.LastIndexOf(".", bstart, StringComparison.Ordinal);
                ret = filter.Substring(0, ind);
                propName = filter.Substring(ind + 1).Trim("[]'".ToCharArray());
            }
            return ret;
        }

        /// <summary>
        /// Text after the last dot, with an optional suffix appended; null when there is no dot
        /// past the first character.
        /// </summary>
        private static string GetLastPart(string ret, string suffix = null)
        {
            string propName = null;
            var dotInd = ret.LastIndexOf(".", StringComparison.Ordinal);
            if (dotInd > 0)
                propName = ret.Substring(dotInd + 1);

            if (suffix != null)
                return propName + suffix;

            return propName;
        }

        private bool _cachedWithoutLastArrayBrackets;
        private Dictionary<string, string> _filterPartsRev;
        private Dictionary<string, string> _filterParts;


        /// <summary>
        /// Strips one segment at a time and records each remaining prefix with the segment removed.
        /// So $.store.books.title yields $.store.books mapped to title, $.store to books and $ to
        /// store, stopping when the helper returns null. Results are cached: without force, later
        /// calls return the stored first pair, or a default pair when the map is empty.
        /// </summary>
        private KeyValuePair<string, string> GetFilterWithoutLastArrayBrackets(string filter, bool force = false)
        {
            if (_cachedWithoutLastArrayBrackets && force == false)
            {
                if (_filterParts != null && _filterParts.Count > 0)
                {
                    return _filterParts.First();
                }
                return default(KeyValuePair<string,string>);
            }

            _filterParts = new Dictionary<string, string>();
            _cachedWithoutLastArrayBrackets = true;
            var innerFilter = filter;
            while (true)
            {
                string prop = string.Empty;
                innerFilter = GetFilterWithoutLastArrayBrackets(innerFilter, out prop);

                if (string.IsNullOrEmpty(innerFilter))
                    break;

                _filterParts.Add(innerFilter, prop);
            }

            if (_filterParts.Count > 0)
            {
                return _filterParts.First();
            }

            return default(KeyValuePair<string, string>);
        }

        private const string REGEX_IND = "regex=";
        private string _originalNextUrlAttributeOrExpr;
        private string _originalStopIndicatorAttributeOrExpr;
        private ArrayTransformType _arrayTransformType;

        /// <summary>
        /// Compiled on first use from NextUrlEndIndicator without its regex= prefix, ignoring case
        /// and in multiline mode; later changes to NextUrlEndIndicator do not rebuild it.
        /// </summary>
        private Regex NextUrlEndIndicatorRegex
        {
            get
            {
                if (_nextUrlEndIndicatorRegex == null)
                    _nextUrlEndIndicatorRegex = new Regex(NextUrlEndIndicator.Substring(REGEX_IND.Length),
                        RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
                return _nextUrlEndIndicatorRegex;
            }
        }

        /// <summary>
        /// Matches a numeric index or slice such as [3], [2:5] or [2:5:1], optionally preceded by a
        /// dot; [*] and an empty start like [:5] do not match.
        /// </summary>
        private static Regex RegArray
        {
            get
            {
                if (_regArray == null)


                    _regArray = new Regex(@"\.?\[\d+\:?\d*(\:?\d*)\]",
                        RegexOptions.Compiled | RegexOptions.CultureInvariant);
                return _regArray;
            }
        }

        /// <summary>
        /// Looser pattern that also accepts [*], [] and an empty start like [:5]; RemoveBrackets
        /// uses it to strip any index group from a name.
        /// </summary>
        private static Regex RegArrayAny
        {
            get
            {
                if (_regArrayAny == null)


                    _regArrayAny = new Regex(@"\.?\[\*?\:?\d*\:?\d*(\:?\d*)\]",
                        RegexOptions.Compiled | RegexOptions.CultureInvariant);
                return _regArrayAny;
            }
        }

        public bool DontReturnIntAsLong { get; set; }

        /// <summary>
        /// Stores the comma list and splits it into ListOfElementsToTreatAsArray with empty entries
        /// dropped; null yields an empty list. The names are not trimmed.
        /// </summary>
        public string ElementsToTreatAsArray
        {
            get { return _elementsToTreatAsArray; }
            set
            {
                _elementsToTreatAsArray = value;
                if (value != null)
                    ListOfElementsToTreatAsArray = value.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                else
                    ListOfElementsToTreatAsArray = new string[] { };
            }
        }

        public IEnumerable<string> ListOfElementsToTreatAsArray { get; private set; }
        public bool ConvertFormat { get; set; }
        public string ElementScopeSeparator { get; set; }
        public bool Recursive { get; set; }
        public bool EnableMultiPathMode { get; set; }

        /// <summary>
        /// True when the end marker read from the last response matches NextUrlEndIndicator. A
        /// regex= prefix means a regex test; otherwise the comparison is exact but ignores case, so
        /// done matches DONE. It is false when no marker was read.
        /// </summary>
        public bool CompareEndInd()
        {
            if (CurrentEndIndicator != null)
            {
                if (NextUrlEndIndicator.StartsWith(REGEX_IND))
                    return NextUrlEndIndicatorRegex.IsMatch(CurrentEndIndicator);
                return CurrentEndIndicator.Equals(NextUrlEndIndicator, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }


        /// <summary>
        /// Changes only a part with text before a trailing bracket group: books[*] becomes books,
        /// while a bare [0] or a name without a trailing ] is returned as is.
        /// </summary>
        private static string RemoveBrackets(string filterPart)
        {
            if (!filterPart.StartsWith("[") && filterPart.EndsWith("]"))
            {
                return RegArrayAny.Replace(filterPart, "");
            }
            return filterPart;
        }

        /// <summary>
        /// A column name needs its dots replaced only when a separator is configured and the name
        /// contains a dot; FixElementScope then turns a.b into a_b for separator _.
        /// </summary>
        public static bool ElementScopeFixNeeded(JsonFilterInfo fi, string colname)
        {
            return fi != null && string.IsNullOrEmpty(fi.ElementScopeSeparator) == false
                              && colname.IndexOf(".", StringComparison.Ordinal) >= 0;
        }

        public static string FixElementScope(JsonFilterInfo fi, string colname)
        {
            return colname.Replace(".", fi.ElementScopeSeparator);
        }

        /// <summary>
        /// Returns the last property name of a path, skipping a trailing index.
        /// </summary>
        public static string ParseLastLevel(string filter)
        {
            int start = filter.LastIndexOf("[", StringComparison.Ordinal);
            int dotpos = filter.LastIndexOf(".", StringComparison.Ordinal);

            // The last dot comes after the last bracket, so the name follows the index: $.a[*].b
            // gives b.
            if (start > 0 && dotpos > start)
            {
                start = dotpos;
                return filter.Substring(start).Trim(".".ToCharArray());
            }
            // No bracket at all: $.a.b gives b.
            if (start < 0)
            {
                start = filter.LastIndexOf(".", StringComparison.Ordinal);
                return filter.Substring(start).Trim(".".ToCharArray());
            }
            // The bracket comes after the last dot, so the name sits before the index: $.a.b[*]
            // gives b.
            string t = filter.Substring(0, start);
            int e = filter.LastIndexOf(".", StringComparison.Ordinal);
            return t.Substring(e).Trim(".".ToCharArray());
        }



        /// <summary>
        /// This and the other ReplaceNextPageInfoFor methods differ only in which PagingInfo
        /// placeholder pair they use; each passes the current page so page 1 gets the first-page
        /// text and later pages the next-page text.
        /// </summary>
        public string ReplaceNextPageInfoForPagintion(string str)
        {
            if (str == null) return null;

            var arr = PagingInfo.PagePlaceholdersForPagination;
            return ReplaceNextPageInfo(str, arr, PagingByUrlCurrentPage);
        }

        public string ReplaceNextPageInfoForUrl(string str)
        {
            if (str == null) return null;

            var arr = PagingInfo.PagePlaceholdersForUrl;
            return ReplaceNextPageInfo(str, arr, PagingByUrlCurrentPage);
        }


        /// <summary>
        /// Builds the request body for token paging and changes nothing unless
        /// EnablePageTokenForBody is on. The token comes from the response header in
        /// ByPageTokenInHeader mode and from GetNextPageToken otherwise, and [$pagenumber$] gets
        /// the current page.
        /// </summary>
        public string ReplaceNextPageTokenForBody(string str)
        {
            if (!EnablePageTokenForBody) return str;

            if (str == null) return null;



            string pageToken;
            if (PagingMode == RestApiPagingMode.ByPageTokenInHeader && EnablePageTokenForBody)
            {
                pageToken = _pagingInfo.PagingNextLinkFromHeader;
            }
            else
            {
                pageToken = GetNextPageToken();
            }

            if (str.IndexOf("[$pagenumber$]", StringComparison.Ordinal) >= 0)
            {
                str = str.Replace("[$pagenumber$]", PagingByUrlCurrentPage.ToString());
            }

            // Without a [$pagetoken$] marker the token is appended and {{...}} placeholder
            // resolution is skipped; with one, the token is substituted and placeholders are then
            // resolved.
            if (str.IndexOf("[$pagetoken$]", StringComparison.Ordinal) < 0) //If not found append at the END
                return str + pageToken;

            str = str.Replace("[$pagetoken$]", pageToken);
            str = ReplacePlaceholders(str);
            return str;
        }

        /// <summary>
        /// Resolves {{name}} placeholders through ReadVariableFunc when one is set; otherwise
        /// defers to StringHelper.ReplacePlaceHoldersDirectOnly.
        /// </summary>
        public string ReplacePlaceholders(string str)
        {
            if (ReadVariableFunc != null)
            {

                str = StringHelper.ReplacePlaceHolders(ReadVariableFunc, null, str, null, @"\{\{", @"\}\}", "{{", "}}", true);
            }
            else
            {
                str = StringHelper.ReplacePlaceHoldersDirectOnly(str, null);
            }

            return str;
        }

        public string ReplaceNextPageInfoForMethod(string str)
        {
            if (str == null) return null;

            var arr = PagingInfo.PagePlaceholdersForMethod;
            return ReplaceNextPageInfo(str, arr, PagingByUrlCurrentPage);
        }

        public string ReplaceNextPageInfoForBody(string str)
        {
            if (str == null) return null;

            var arr = PagingInfo.PagePlaceholdersForBody;
            return ReplaceNextPageInfo(str, arr, PagingByUrlCurrentPage, FirstPageBodyPart, NextPageBodyPart);
        }

        public string ReplaceNextPageInfoForHeader(string str)
        {
            if (str == null) return null;

            var arr = PagingInfo.PagePlaceholdersForHeader;
            return ReplaceNextPageInfo(str, arr, PagingByUrlCurrentPage);
        }

        /// <summary>
        /// Replaces every [$tag$] with page-specific text. Page 1 uses firstPagePart, else the
        /// first array entry; any other page number, 0 included, uses nextPagePart, else the second
        /// entry. The array is read only when it has two or more entries, so entries A and B give A
        /// on page 1 and B on page 3. With nothing available, [$tag$] becomes empty.
        /// </summary>
        private static string ReplaceNextPageInfo(string str, string[] arr, int pagingByUrlCurrentPage, string firstPagePart = null, string nextPagePart = null)
        {
            string val = "";
            if (pagingByUrlCurrentPage == 1)
            {
                if (!string.IsNullOrEmpty(firstPagePart))
                {
                    val = firstPagePart;
                }
                else if (arr != null && arr.Length >= 2)
                {
                    val = arr[0];
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(nextPagePart))
                {
                    val = nextPagePart;
                }
                else if (arr != null && arr.Length >= 2)
                {
                    val = arr[1];
                }
            }

            str = str.Replace("[$tag$]", val);
            return str;
        }

        /// <summary>
        /// Puts paging back to its starting state before a new run. The page counter returns to the
        /// configured start page before PagingInfo resets itself, and NextUrl, LastPageFound, the
        /// parent-prop maps and the row-filter cache are cleared. The parent-token dictionaries
        /// become null, so InitParentPropsByToken must run again before they are used.
        /// </summary>
        public void Reset()
        {
            if (_pagingInfo != null)
            {
                PagingByUrlCurrentPage = _pagingInfo.PagingByUrlOriginalStartPage;
                _pagingInfo.Reset();
            }

            ParentProps = null;
            ParentPropsByToken = null;
            ParentPropsByToken2 = null;
            NextUrl = "";
            LastPageFound = false;
            ClearRowFilterCache();
        }

        /// <summary>
        /// Captures StopIndicatorAttributeOrExpr on the first call that finds it non-null and
        /// returns that snapshot afterwards, even if the property changes later.
        /// </summary>
        public string GetOriginalStopIndicatorAttributeOrExpr()
        {
            if (_originalStopIndicatorAttributeOrExpr == null)
                _originalStopIndicatorAttributeOrExpr = StopIndicatorAttributeOrExpr;

            return _originalStopIndicatorAttributeOrExpr;
        }

        /// <summary>
        /// Same snapshot rule, applied to NextUrlAttributeOrExpr.
        /// </summary>
        public string GetOriginalNextUrlAttributeOrExpr()
        {
            if (_originalNextUrlAttributeOrExpr == null)
                _originalNextUrlAttributeOrExpr = NextUrlAttributeOrExpr;

            return _originalNextUrlAttributeOrExpr;
        }

        /// <summary>
        /// Builds the URL of the next page after waiting NextUrlWaitInMs. The explicitly listed
        /// modes advance the page counter first and then build the URL from the counter, a header
        /// link or a token. The last branch resolves NextUrl instead, and it advances the counter
        /// only when HasDifferentNextPageInfo is set.
        /// </summary>
        public string GetFullNextUrlWithWait(string fullurlOriginal)
        {
            if (NextUrlWaitInMs > 0)
            {
                Thread.Sleep(NextUrlWaitInMs);
            }

            // Taken from OriginalUrl for the explicitly listed modes; the last branch reads it
            // from fullurlOriginal instead.
            bool dontEscapeFlag = WebUtil.HasDontEscapeFlag(OriginalUrl);

            string fullUrl;

            if (PagingMode == RestApiPagingMode.ByPageTag_PageNumber || PagingMode == RestApiPagingMode.ByPageTag_RecordNumber || PagingMode == RestApiPagingMode.ByPostData)
            {
                // Post-data paging keeps the URL: the request puts the new page number in its body.
                _pagingInfo.IncrementPageCounter();
                fullUrl = _pagingInfo.ReplacePathPlaceholders(OriginalUrl);
            }
            else if (PagingMode == RestApiPagingMode.ByRelLinkInHeader)
            {
                _pagingInfo.IncrementPageCounter();
                // The link captured from the response header is used as the next URL unchanged.
                fullUrl = _pagingInfo.PagingNextLinkFromHeader;
            }
            else if (PagingMode == RestApiPagingMode.ByPageTokenInHeader)
            {
                _pagingInfo.IncrementPageCounter();
                // When the token goes into the body, the URL is only rebuilt from the OriginalUrl
                // placeholders; otherwise the header value is the URL.
                if (_pagingInfo.EnablePageTokenForBody)
                {
                    fullUrl = _pagingInfo.ReplacePathPlaceholders(OriginalUrl);
                }
                else
                {
                    fullUrl = _pagingInfo.PagingNextLinkFromHeader;
                }
            }
            else if (PagingMode == RestApiPagingMode.ByPageTokenInBody)
            {
                _pagingInfo.IncrementPageCounter();
                fullUrl = _pagingInfo.ReplacePathPlaceholders(OriginalUrl);
                // When both a token and a query-string name are known, name=token is appended to
                // the URL; a name starting with header:: leaves the URL unchanged.
                if (!String.IsNullOrEmpty(_pagingInfo.PagingNextLinkToken) && !String.IsNullOrEmpty(_pagingInfo.PagingNextLinkQueryString))
                {
                    //Header qstring contains header:: prefix
                    if (!_pagingInfo.PagingNextLinkQueryString.StartsWith("header::"))
                        fullUrl = WebUtil.AppendRawQueryToUrl(fullUrl, $"{_pagingInfo.PagingNextLinkQueryString}={_pagingInfo.PagingNextLinkToken}");
                }
            }
            else if (PagingMode == RestApiPagingMode.ByPageParameter || PagingMode == RestApiPagingMode.PageNumber || PagingMode == RestApiPagingMode.Offset || PagingMode == RestApiPagingMode.UrlFindPage)
            {
                _pagingInfo.IncrementPageCounter();
                // Sets the query parameter named by PagingByUrlAttributeName to the advanced
                // counter, so attribute page with counter 3 yields page=3.
                fullUrl = WebUtil.SetUrlParameter(OriginalUrl, PagingByUrlAttributeName, PagingByUrlCurrentPage.ToString());
            }
            else if (PagingMode == RestApiPagingMode.ByResponseHeader)
            {
                _pagingInfo.IncrementPageCounter();
                // The query parameter is set to the token read from the previous response rather
                // than to a number.
                fullUrl = WebUtil.SetUrlParameter(OriginalUrl, PagingByUrlAttributeName, _pagingInfo.PagingNextLinkToken);
            }
            else if (PagingMode == RestApiPagingMode.ByDoubleRecordParameter)
            {
                _pagingInfo.IncrementPageCounter();

                // PagingByUrlAttributeName holds two comma-separated names, start then end;
                // parts[1] is read directly, so a single name fails here. A +1 on the second name
                // shifts the start value up by one and is removed from each name before that name
                // is used.
                var parts = PagingByUrlAttributeName.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                var startPart = parts[1];
                var plus1 = 0;

                if (startPart.EndsWith("+1"))
                    plus1 = 1;

                int startValue = PagingByUrlCurrentPage + plus1; // +1 because each pagination start from next page (# is already in use so start from next number if needed)
                // With counter 100 after the step, PagingIncrementBy 50 and +1 given, the defaults
                // are start 101 and end 150.
                int endValue = (PagingByUrlCurrentPage + PagingIncrementBy);

                var ind = 0;
                fullUrl = OriginalUrl;
                // The first name gets the start value and the second the end value. Each is looked
                // up in the current URL via WebUtil.GetQueryStringValue and written back with
                // SetUrlParameter, so later names see earlier edits.
                foreach (var part in parts)
                {
                    var part2 = part;
                    if (plus1 > 0 && part2.EndsWith("+1"))
                        part2 = part2.Replace("+1", "");

                    int val = 0;
                    bool isFound;
                    if (ind == 0)
                        val = WebUtil.GetQueryStringValue(fullUrl, part2, startValue, out isFound);
                    else
                        val = WebUtil.GetQueryStringValue(fullUrl, part2, endValue, out isFound);

                    //Check found and add +1 or plus existing value
                    if (plus1 == 1 && ind == 0)
                    {
                        if (isFound) //Only add existing value if found
                            val = val + plus1 + PagingByUrlCurrentPage;
                    }
                    else
                    {
                        if (isFound) //Defaults already include the current page
                            val += PagingByUrlCurrentPage;
                    }

                    fullUrl = WebUtil.SetUrlParameter(fullUrl, part2, val.ToString());

                    ind++;
                }
            }
            else
            {
                // Link following and any mode not listed above: the page counter moves only when
                // the filter carries page-specific [$tag$] text, and the URL comes from
                // GetFullNextUrl.
                if (HasDifferentNextPageInfo)
                    _pagingInfo.IncrementPageCounter();

                fullUrl = GetFullNextUrl(fullurlOriginal);
                dontEscapeFlag = WebUtil.HasDontEscapeFlag(fullurlOriginal);
            }

            // Adds the --dont-escape-- marker back at most once.
            if (dontEscapeFlag && !fullUrl.EndsWith("--dont-escape--"))
            {
                fullUrl += "--dont-escape--";
            }


            return fullUrl;
        }

        /// <summary>
        /// A NextUrlSuffix containing &lt;%nextlink is filled with the next link, the previous link
        /// and the URL-encoded next link, and returned instead of the link. A plain suffix is
        /// appended to NextUrl, and with no suffix NextUrl is returned.
        /// </summary>
        private string GetNextPageToken()
        {
            string nextPageToken = NextUrl;
            string suffix = NextUrlSuffix;

            if (!string.IsNullOrEmpty(suffix))
            {
                if (suffix.IndexOf("<%nextlink", StringComparison.Ordinal) >= 0)
                {
                    suffix = suffix.Replace("<%nextlink%>", NextUrl);
                    suffix = suffix.Replace("<%prevlink%>", PrevUrl);
                    suffix = suffix.Replace("<%nextlink_encoded%>", WebUtil.UrlEncode(NextUrl));
                    return suffix;
                }
                else
                {
                    return nextPageToken + suffix;
                }
            }

            return nextPageToken;
        }

        /// <summary>
        /// Resolves NextUrl against the current request URL. Absolute links are used directly, with
        /// any suffix. Otherwise a templated suffix replaces the link handling, while a plain
        /// suffix is kept aside and appended at the end.
        /// </summary>
        private string GetFullNextUrl(string fullurlOriginal)
        {
            // The token travels in the body, so the URL stays as it was.
            if (EnablePageTokenForBody)
                return fullurlOriginal;

            if (WebUtil.IsUri(NextUrl))
                return NextUrl + CommonUtil.GetSafeString(NextUrlSuffix, "");

            string modSuffix = NextUrlSuffix;
            string originalSuffix = NextUrlSuffix;


            // A suffix containing <%nextlink is filled in as modSuffix, and the plain-suffix copy
            // is cleared so it is not appended again; a plain suffix leaves modSuffix empty.
            if (!string.IsNullOrEmpty(modSuffix))
            {
                if (modSuffix.IndexOf("<%nextlink", StringComparison.Ordinal) >= 0)
                {
                    modSuffix = modSuffix.Replace("<%nextlink%>", NextUrl);
                    modSuffix = modSuffix.Replace("<%prevlink%>", PrevUrl);
                    modSuffix = modSuffix.Replace("<%nextlink_encoded%>", WebUtil.UrlEncode(NextUrl));
                    originalSuffix = String.Empty;
                }
                else
                {
                    modSuffix = String.Empty;
                }
            }
            else
            {
                modSuffix = String.Empty;
            }


            string result;
            string relPath;
            // NextUrl looks like a path or query and no template applies, so it is combined with
            // the origin of the current URL.
            if (((NextUrl.IndexOfAny("/?&=".ToCharArray()) >= 0) && String.IsNullOrEmpty(modSuffix)))
            {
                Uri uri = new Uri(fullurlOriginal);
                string baseUrl = uri.AbsoluteUri;

                string url = NextUrl.TrimStart("/".ToCharArray());
                int pos = url.IndexOf("/", StringComparison.Ordinal);

                bool hasFullPath = false;
                // A NextUrl with a slash after its first segment, before any ?, is taken as a path
                // from the host root, so /api/items?page=2 is joined to the scheme and host.
                // Otherwise it replaces the last segment of the current URL through
                // FileSpecs.RemoveLastPart.
                if (pos >= 1)
                {
                    int struriPos = NextUrl.IndexOf("?", StringComparison.Ordinal);
                    if (struriPos > 0 && pos < struriPos)
                    {
                        if (url.Substring(0, struriPos).TrimEnd("/?".ToCharArray()).Occurrences("/", StringComparison.Ordinal) >= 1)
                        {
                            baseUrl = uri.GetLeftPart(UriPartial.Authority);
                            hasFullPath = true;
                        }
                    }
                    else if (url.Occurrences("/", StringComparison.Ordinal) >= 1)
                    {
                        baseUrl = uri.GetLeftPart(UriPartial.Authority);
                        hasFullPath = true;
                    }
                }

                relPath = String.Empty;
                if (hasFullPath)
                {
                    relPath = baseUrl + "/" + NextUrl.TrimStart("/".ToCharArray());
                }
                else
                {
                    relPath = FileSpecs.RemoveLastPart(baseUrl, true) + "/" + NextUrl.TrimStart("/".ToCharArray());
                }

                string fullUrl = uri.Query;

                // The current query is carried over unless NextUrl already contains it or the
                // plain suffix starts with ?. It is joined with & when the new path already has a
                // query, so current query x=1 and NextUrl /api/items?page=2 give
                // /api/items?page=2&x=1 on the current host.
                if (!string.IsNullOrEmpty(fullUrl))
                {
                    if (NextUrl.Contains(fullUrl) || (!String.IsNullOrEmpty(originalSuffix) && originalSuffix.StartsWith("?")))
                    {
                        result = relPath;
                    }
                    else
                    {
                        result = relPath + (relPath.Contains("?") ? "&" : "?") + fullUrl.TrimStart("?".ToCharArray());
                    }
                }
                else
                {
                    result = relPath;
                }
            }
            else if (WebUtil.IsUri(modSuffix))
            {
                // A filled template that is itself an absolute URI becomes the next URL.
                result = modSuffix;
            }
            else
            {
                // Other templated results are merged into the current URL: one starting with ?
                // replaces its query, one containing = is appended as raw query text, and anything
                // else is concatenated. If the merge throws, plain concatenation is used.
                try
                {

                    if (modSuffix.StartsWith("?") && fullurlOriginal.Contains("?"))
                    {
                        result = fullurlOriginal.Substring(0, fullurlOriginal.IndexOf("?")) + (modSuffix);
                    }
                    else if (!WebUtil.IsUri(modSuffix) && modSuffix.Contains("="))
                    {
                        result = WebUtil.AppendRawQueryToUrl(fullurlOriginal, modSuffix);
                    }
                    else
                    {
                        result = fullurlOriginal + (modSuffix);
                    }
                }
                catch (Exception)
                {
                    result = fullurlOriginal + (modSuffix);

                }
            }

            // A plain suffix is appended last: a leading ? becomes & when the URL already has a
            // query, and a leading & is dropped when it has none.
            if (!string.IsNullOrEmpty(originalSuffix))
            {
                if (originalSuffix.StartsWith("?") && result.Contains("?"))
                {
                    originalSuffix = originalSuffix.TrimStart("?".ToCharArray());
                    return result + "&" + originalSuffix;
                }

                if (!result.Contains("?"))
                    return result + originalSuffix.TrimStart("&".ToCharArray());

                return result + originalSuffix;
            }

            return result;
        }

        /// <summary>
        /// In metadata scans the parent maps from successive rows are merged so each property keeps
        /// its widest sample value; otherwise the latest map replaces the old one. The first map is
        /// stored by reference, so later merges change that same dictionary object. Any exception
        /// during a merge falls back to replacing the map.
        /// </summary>
        public void UpdateParentProps(Dictionary<string, JToken> parentProps)
        {
            if (this.MetaDataMode)
            {
                try
                {
                    if (ParentProps == null || ParentProps.Count == 0)
                        ParentProps = parentProps;
                    else
                    {
                        foreach (var p in parentProps)
                        {
                            var isExisting = ParentProps.ContainsKey(p.Key);
                            if (isExisting)
                                UpdateExistingProp(p);
                            else
                                AddNewParentProp(p);
                        }
                    }
                }
                catch (Exception)
                {
                    ParentProps = parentProps;
                }
            }
            else
            {
                ParentProps = parentProps;
            }
        }

        private void AddNewParentProp(KeyValuePair<string, JToken> prop)
        {
            ParentProps.Add(prop.Key, prop.Value);
        }

        /// <summary>
        /// Only JProperty pairs are compared. With the same JSON type the value with the longer
        /// text wins, so abcd replaces ab. With different types the new one wins only when
        /// HasHigherDataType reports that the old column type must change.
        /// </summary>
        private void UpdateExistingProp(KeyValuePair<string, JToken> newPropKV)
        {
            JToken mergedPropVal = ParentProps[newPropKV.Key];

            var newToken = newPropKV.Value;
            if (newToken is JProperty && mergedPropVal is JProperty)
            {
                var oldVal = (((JProperty)(mergedPropVal)).Value);
                var newVal = ((JProperty)(newToken)).Value;

                if (newVal.Type == oldVal.Type)
                {
                    if (newVal.ToString().Length > oldVal.ToString().Length)
                    {
                        ParentProps[newPropKV.Key] = newToken;
                    }
                }
                else if (HasHigherDataType(oldVal, newVal))
                {
                    ParentProps[newPropKV.Key] = newToken;
                }
            }
        }

        /// <summary>
        /// Models the old and new values as columns, doubles the new length, and returns what
        /// SsisCommonUtil.UpdateDataTypeIfCanConvert reports for updating the old column info to
        /// the new type.
        /// </summary>
        private bool HasHigherDataType(JToken valOld, JToken valNew)
        {
            var valNewVal = JsonEntity.GetDotnetValue(valNew);

            JsonColumn oldCol = new JsonColumn("old", valOld.Type, JsonEntity.GetDotnetValue(valOld), false, null);
            JsonColumn newCol = new JsonColumn("new", valNew.Type, valNewVal, false, null);
            newCol.Length *= 2;
            var newColInfo = new ColumnInfoBaseGeneric("old", oldCol.DtsType, oldCol.Length);
            if (SsisCommonUtil.UpdateDataTypeIfCanConvert(null, newColInfo, newCol.DtsType, valNewVal, newCol.Length, newCol.Precision, newCol.Scale, 0, true))
                return true;

            return false;
        }

        /// <summary>
        /// Uses DefaultRawDocAttr when it has text, otherwise the caller's default.
        /// </summary>
        public string GetRawDocAttr(string defaultRawDocAttr)
        {
            if (string.IsNullOrEmpty(DefaultRawDocAttr))
                return defaultRawDocAttr;

            return DefaultRawDocAttr;
        }

        public string DefaultRawDocAttr = string.Empty;
        public const string PAGE_ATTR_SAP = ",";
    }
}
