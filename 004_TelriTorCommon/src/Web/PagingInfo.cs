/*
 * Holds both the settings and the running state of a paged REST fetch loop. Configuration covers
 * the paging mode, step size, page and row limits, end-of-data checks and placeholder lists; state
 * covers the current page, page counter, rows read, next-link values and the last-page flag.
 * Setting PagingEndRules deserializes an XML list of PagingEndRule objects, and setting
 * PagePlaceholders splits a key/value string into one placeholder array per target. Each page
 * advance goes through IncrementPageCounter, ReplacePathPlaceholders writes the current page into
 * a URL, and Reset clears part of the state between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Rebex.Net;
using FtpWebRequest = System.Net.FtpWebRequest;
using FtpWebResponse = System.Net.FtpWebResponse;
using HttpWebResponse = System.Net.HttpWebResponse;
using WebResponse = System.Net.WebResponse;

namespace TelriTor.Common.Web
{
    /// <summary>
    /// Each rule owns a fresh PagingInfo, so any field the XML leaves unset takes PagingInfo's
    /// defaults: status code 404, the "404 Page Not Found" text and record-count detection. Info is
    /// get-only and so is not written by XmlSerializer; only the five settable properties travel in
    /// the XML.
    /// </summary>
    [Serializable]
    public class PagingEndRule
    {

        PagingInfo _inst;
        public PagingEndRule()
        {
            _inst = new PagingInfo();
        }
        public PagingInfo Info { get { return _inst; } }


        public UrlPagingEndDetectionStrategy Mode { get { return _inst.PagingByUrlEndStrategy; } set { _inst.PagingByUrlEndStrategy = value; } }
        public int StatusCode { get { return _inst.PagingByUrlCheckResponseStatusCode; } set { _inst.PagingByUrlCheckResponseStatusCode = value; } }
        public int MinBytes { get { return _inst.PagingByUrlCheckResponseMinBytes; } set { _inst.PagingByUrlCheckResponseMinBytes = value; } }
        public int MaxBytes { get { return _inst.PagingByUrlCheckResponseMaxBytes; } set { _inst.PagingByUrlCheckResponseMaxBytes = value; } }
        public string ErrString { get { return _inst.PagingByUrlCheckResponseErrString; } set { _inst.PagingByUrlCheckResponseErrString = value; } }


    }
    public class PagingInfo
    {
        #region Constants
        public const string PAGETOKEN_IND = "[$pagetoken$]";
        public const string PAGENUM_IND = "[$pagenumber$]";
        public const string PLACEHOLDER_IND = "[$tag$]";
        /// <summary>
        /// Suffix of a page token in the body that starts one after the current page (after the
        /// first page).
        /// </summary>
        public const string PARAM_START_PAGE_MINUS = "--start-page-minus";
        #endregion

        /// <summary>
        /// Raw XML text of the end rules. Every assignment through PagingEndRules rebuilds the
        /// parsed list below.
        /// </summary>
        private string _pagingEndRules;
        private List<PagingEndRule> _pagingEndRulesInfoList;
        private bool _hasDetectBasedOnRecordCountRule;


        public string PagingEndRules
        {
            get { return _pagingEndRules; }
            set
            {
                _pagingEndRules = value;
                buildPagingEndRulesInfoList(value);
            }
        }
        public List<PagingEndRule> GetPagingEndRulesInfoList()
        {
            return _pagingEndRulesInfoList;
        }
        public bool HasDetectBasedOnRecordCountRule { get { return _hasDetectBasedOnRecordCountRule; } }

        /// <summary>
        /// Null or empty text yields an empty list and leaves the record-count flag at its previous
        /// value. Otherwise the flag is recomputed and becomes true when any rule's Mode is
        /// DetectBasedOnRecordCount. Until PagingEndRules is first assigned,
        /// GetPagingEndRulesInfoList returns null.
        /// </summary>
        void buildPagingEndRulesInfoList(string pagingEndRules)
        {
            if (string.IsNullOrEmpty(pagingEndRules)){
                _pagingEndRulesInfoList = new List<PagingEndRule>();
                return;

            }

            _pagingEndRulesInfoList = TelriTor.Common.Xml.XmlHelper.DeserializeFromString<List<PagingEndRule>>(pagingEndRules);


            _hasDetectBasedOnRecordCountRule = false;
            foreach (PagingEndRule rule in _pagingEndRulesInfoList)
            {
                if (rule.Mode == UrlPagingEndDetectionStrategy.DetectBasedOnRecordCount)
                {
                    _hasDetectBasedOnRecordCountRule = true;
                }

            }
        }

        private bool _enablePageTokenForBody;
        public bool EnablePageTokenForBody
        {
            get { return _enablePageTokenForBody; }
            set { _enablePageTokenForBody = value; }
        }

        private bool _hasDifferentNextPageInfo;
        public bool HasDifferentNextPageInfo { get { return _hasDifferentNextPageInfo; } set { _hasDifferentNextPageInfo = value; } }

        //>------Begin Replacement Logic specific code for different page url

        private Dictionary<string, string> _pagePlaceholdersDictionary;
        internal Dictionary<string, string> PagePlaceholdersDictionary { get { return _pagePlaceholdersDictionary; } private set { _pagePlaceholdersDictionary = value; } }


        private string _firstPageBodyPart;

        public string FirstPageBodyPart { get { return _firstPageBodyPart; } set { _firstPageBodyPart = value; } }

        private string _nextPageBodyPart;

        public string NextPageBodyPart { get { return _nextPageBodyPart; } set { _nextPageBodyPart = value; } }


        private string _pagePlaceholders;
        public string PagePlaceholders
        {
            get { return _pagePlaceholders; }
            set
            {
                _pagePlaceholders = value;

                buildPagePlaceholderAndResponseValuesDictionary();
            }
        }
        /// <summary>
        /// Empty input sets the dictionary to null and leaves the five placeholder arrays holding
        /// whatever they had before. Non-empty input refills all five arrays, so a target missing
        /// from the new text becomes an empty array.
        /// </summary>
        void buildPagePlaceholderAndResponseValuesDictionary()
        {
            if (string.IsNullOrEmpty(_pagePlaceholders))
            {
                PagePlaceholdersDictionary = null;
                return;
            }

            PagePlaceholdersDictionary = new Dictionary<string, string>();
            Dictionary<string, string> dic = CommonUtil.GetKeyValueLookup(this._pagePlaceholders, "#;#", "=", true, false, false);
            PagePlaceholdersForUrl = getPlaceholderDicKeyValue("for_url",dic);
            PagePlaceholdersForBody = getPlaceholderDicKeyValue("for_body", dic);
            PagePlaceholdersForHeader = getPlaceholderDicKeyValue("for_header", dic);
            PagePlaceholdersForPagination = getPlaceholderDicKeyValue("for_pagination", dic);
            PagePlaceholdersForMethod = getPlaceholderDicKeyValue("for_method", dic);

        }
        /// <summary>
        /// Each value is split on '|'. For example, a lookup holding for_url mapped to "a|b" gives
        /// PagePlaceholdersForUrl the array {"a","b"}. A missing key gives an empty array, never
        /// null.
        /// </summary>
        string[] getPlaceholderDicKeyValue(string key,Dictionary<string,string> dic)
        {
            if (dic.ContainsKeyCI(key))
                return dic.GetCI(key).Split('|');
            
            return new string[0];

        }
        /// <summary>
        /// These public arrays stay null until PagePlaceholders is given non-empty text.
        /// </summary>
        public string[] PagePlaceholdersForUrl;
        public string[] PagePlaceholdersForBody;
        public string[] PagePlaceholdersForHeader;
        public string[] PagePlaceholdersForPagination;
        public string[] PagePlaceholdersForMethod;
        //<------End Replacement Logic specific code for different page url

        #region Pagination By Header Atrribute
        private RestApiPagingMode _pagingMode;

        public RestApiPagingMode PagingMode
        {
            get { return _pagingMode; }
            set { _pagingMode = value; }
        }
        private string _pagingByUrlAttributeName;

        public string PagingByUrlAttributeName
        {
            get { return _pagingByUrlAttributeName; }
            set { _pagingByUrlAttributeName = value; }
        }

        private string _pagingStartNumberVariable;

        public string PagingStartNumberVariable
        {
            get { return _pagingStartNumberVariable; }
            set { _pagingStartNumberVariable = value; }
        }

        /// <summary>
        /// A value of 0 is treated as a step of 1 in IncrementPageCounter. Negative values are used
        /// as they are.
        /// </summary>
        private int _incrementBy = 1;

        public int IncrementBy
        {
            get { return _incrementBy; }
            set { _incrementBy = value; }
        }

        /// <summary>
        /// -1 means no start page has been captured yet. The initializer of _pagingByUrlCurrentPage
        /// bypasses the setter, so this stays -1 until PagingByUrlCurrentPage is first assigned.
        /// </summary>
        private int _pagingByUrlOriginalStartPage = -1;


        public int PagingByUrlMaxRows = -1;
        /// <summary>
        /// Grows only through IncrementRowCounter and goes back to 0 in Reset.
        /// </summary>
        public int TotalDataRowsRead;
        public int PagingByUrlOriginalStartPage { get { return _pagingByUrlOriginalStartPage; } }

        /// <summary>
        /// False after construction and after Reset. The first assignment to PagingByUrlCurrentPage
        /// sets it to true.
        /// </summary>
        bool _currPageFirstTimeInit;



        private int _pagingByUrlCurrentPage = 1;
        /// <summary>
        /// Only the first assignment after construction or Reset records the original start page.
        /// If the UI sets 3, the original start page becomes 3, and later increments to 4 and 5
        /// leave it at 3.
        /// </summary>
        public int PagingByUrlCurrentPage { get { return _pagingByUrlCurrentPage; }
            set {
                _pagingByUrlCurrentPage = value;
                if (!_currPageFirstTimeInit)
                     _pagingByUrlOriginalStartPage = value;
                _currPageFirstTimeInit = true;
            } }

        /// <summary>
        /// Current page, page counter, LastPageFound and PagingNextLinkQueryString are not touched
        /// here. Because the first-time flag is cleared, the next assignment to
        /// PagingByUrlCurrentPage becomes the new original start page.
        /// </summary>
        public void Reset()
        {
            _currPageFirstTimeInit = false;
            TotalDataRowsRead = 0;
            PagingNextLinkToken = null;
            PagingNextLinkFromHeader = null;
        }

        private string _pagingMaxRowsExpr;

        public string PagingMaxRowsExpr
        {
            get { return _pagingMaxRowsExpr; }
            set { _pagingMaxRowsExpr = value; }
        }

        private string _pagingMaxRowsDataPathExpr;

        public string PagingMaxRowsDataPathExpr
        {
            get { return _pagingMaxRowsDataPathExpr; }
            set { _pagingMaxRowsDataPathExpr = value; }
        }

        private string _pagingMaxPagesExpr;

        public string PagingMaxPagesExpr
        {
            get { return _pagingMaxPagesExpr; }
            set { _pagingMaxPagesExpr = value; }
        }

        private int _pagingByUrlMaxPages;

        public int PagingByUrlMaxPages
        {
            get { return _pagingByUrlMaxPages; }
            set { _pagingByUrlMaxPages = value; }
        }

        /// <summary>
        /// Record-count detection is the default. PagingEndRule instances inherit it for any rule
        /// whose XML omits Mode.
        /// </summary>
        private UrlPagingEndDetectionStrategy _pagingByUrlEndStrategy = UrlPagingEndDetectionStrategy.DetectBasedOnRecordCount;

        public UrlPagingEndDetectionStrategy PagingByUrlEndStrategy
        {
            get { return _pagingByUrlEndStrategy; }
            set { _pagingByUrlEndStrategy = value; }
        }

        /// <summary>
        /// True only for ByUrlParameter, ByUrlPath, ByPostData, ByUrlParameterMulti and
        /// ByResponseAttribute.
        /// </summary>
        public bool HasStopValueSupport
        {
            get
            {
                return IsPagingModeValidForStopValueSupport(PagingMode);
            }
        }

        public bool IsMaxPagesExprSet
        {
            get
            {
                return !string.IsNullOrEmpty(PagingMaxPagesExpr);
            }
        }
        public bool IsMaxRowsExprSet
        {
            get
            {
                return !string.IsNullOrEmpty(PagingMaxRowsExpr);
            }
        }

        public static bool IsPagingModeValidForStopValueSupport(RestApiPagingMode pageMode)
        {
            return (pageMode == RestApiPagingMode.ByUrlParameter
                  || pageMode == RestApiPagingMode.ByUrlPath
                  || pageMode == RestApiPagingMode.ByPostData
                  || pageMode == RestApiPagingMode.ByUrlParameterMulti
                  || pageMode == RestApiPagingMode.ByResponseAttribute);

        }

        private bool _pagingByUrlLastPageWhenConditionEqualsTo;

        public bool PagingByUrlLastPageWhenConditionEqualsTo
        {
            get { return _pagingByUrlLastPageWhenConditionEqualsTo; }
            set { _pagingByUrlLastPageWhenConditionEqualsTo = value; }
        }

        private int _pagingByUrlCheckResponseMinBytes;

        public int PagingByUrlCheckResponseMinBytes
        {
            get { return _pagingByUrlCheckResponseMinBytes; }
            set { _pagingByUrlCheckResponseMinBytes = value; }
        }

        private int _pagingByUrlCheckResponseMaxBytes;

        public int PagingByUrlCheckResponseMaxBytes
        {
            get { return _pagingByUrlCheckResponseMaxBytes; }
            set { _pagingByUrlCheckResponseMaxBytes = value; }
        }

        private string _pagingByUrlCheckResponseErrString = "404 Page Not Found"; //Error message string to consider last page

        public string PagingByUrlCheckResponseErrString
        {
            get { return _pagingByUrlCheckResponseErrString; }
            set { _pagingByUrlCheckResponseErrString = value; }
        }

        private int _pagingByUrlCheckResponseStatusCode = 404;

        public int PagingByUrlCheckResponseStatusCode
        {
            get { return _pagingByUrlCheckResponseStatusCode; }
            set { _pagingByUrlCheckResponseStatusCode = value; }
        }

        private bool _lastPageFound;

        public bool LastPageFound
        {
            get { return _lastPageFound; }
            set { _lastPageFound = value; }
        }

        private string _pagingNextLinkFromHeader;

        public string PagingNextLinkFromHeader
        {
            get { return _pagingNextLinkFromHeader; }
            set { _pagingNextLinkFromHeader = value; }
        }

        private string _pagingNextLinkToken;
        public string PagingNextLinkToken
        {
            get { return _pagingNextLinkToken; }
            set { _pagingNextLinkToken = value; }
        }

        private string _pagingNextLinkQueryString;
        public string PagingNextLinkQueryString
        {
            get { return _pagingNextLinkQueryString; }
            set { _pagingNextLinkQueryString = value; }
        }
        #endregion



        public Func<string, object> ReadVariableFunc;

        /// <summary>
        /// Counts calls to IncrementPageCounter. No shown member resets it, Reset included.
        /// </summary>
        private int _pagingCounter;
        public int CurrentPageCounter
        {
            get
            {
                return _pagingCounter;
            }
        }
        /// <summary>
        /// The count is added without range checks, so a negative count lowers the total.
        /// </summary>
        public void IncrementRowCounter(int curPageDataRows)
        {
            TotalDataRowsRead += curPageDataRows;
        }
        /// <summary>
        /// Advances the page by the configured step and returns false once a positive
        /// PagingByUrlMaxPages is exceeded.
        /// </summary>
        public bool IncrementPageCounter()
        {
            //Make sure value passed from UI are always set for first time only(when paging counter is 0 o starting of pagination)
            PagingByUrlCurrentPage = PagingByUrlCurrentPage;
            //If start page is set then assign it first time only and then start increment. This will ensure that the first time we don't double inrement page

            _pagingCounter++;

            // IncrementBy of 0 becomes a step of 1. A negative IncrementBy moves the page
            // backwards.
            int incrementBy = 1;
            if (IncrementBy != 0)
                incrementBy = IncrementBy;

            // In ByUrlParameterMulti the first call sets the page to the step itself and ignores
            // the start page: with IncrementBy 50, successive calls give 50, 100, 150. Every other
            // mode adds the step to the current page, so start page 1 with step 1 gives 2 on the
            // first call.
            if (PagingMode == RestApiPagingMode.ByUrlParameterMulti)
            {
                if (_pagingCounter == 1)
                    PagingByUrlCurrentPage = incrementBy;
                else PagingByUrlCurrentPage = PagingByUrlCurrentPage + incrementBy;
            }
            else
            {
                PagingByUrlCurrentPage = PagingByUrlCurrentPage + incrementBy;
            }


            // Returns false once the page passes the limit, so with max 5 starting at 1 the pages
            // fetched end after page 5. A max of 0 or less means no page
            // limit.
            if (PagingByUrlMaxPages > 0 && PagingByUrlCurrentPage > PagingByUrlMaxPages)
                return false;

            return true;
        }

        /// <summary>
        /// Acts only in ByUrlPath mode with a non-empty PagingByUrlAttributeName, and
        /// string.Replace swaps every occurrence of that name. With name "{p}" and current page 3,
        /// ".../page/{p}" becomes ".../page/3". Any other mode returns the URL unchanged.
        /// </summary>
        public string ReplacePathPlaceholders(string url)
        {
            if (PagingMode == RestApiPagingMode.ByUrlPath)
            {
                if (!string.IsNullOrEmpty(PagingByUrlAttributeName))
                {
                    url = url.Replace(PagingByUrlAttributeName, PagingByUrlCurrentPage.ToString());

                }
            }

            return url;

        }
    }
}
