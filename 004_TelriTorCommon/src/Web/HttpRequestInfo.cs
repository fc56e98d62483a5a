/*
 * Holds the settings and per-call state of one HTTP request: headers, body, paging, retry, error
 * handling, status polling, split uploads and cancellation. Response values sit in a private
 * HttpResponseInfo that the response properties pass through to, so ResetResponse can swap in a
 * fresh one between calls. When an HttpConnection is set, Proxy and RetryInfo can fall back to the
 * connection's values, and the connection also gets the last chance to change the body.
 * GetRequestDataWithoutPlaceholders builds the body by applying paging values, optional encoding,
 * variable placeholders and the connection hook, in that order. Cancel aborts the live request and
 * closes every stream registered through AddDisposableObject.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Xml;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Text;
using TelriTor.Common.Xml;
using TelriTor.Common.Log;
using TelriTor.Common.Parser;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;
using TelriTor.Common.OAuth;

#endregion

namespace TelriTor.Common.Web
{
    public class HttpRequestInfo : StreamRequestInfo,ISupportCancel
    {
        /// <summary>
        /// Sets defaults for every new request. The two X-DataPipe headers are added here, so
        /// SetRequestHeadersRaw without updateIfExists discards them along with any other existing
        /// header. Status polling defaults to at most 60 * 60 = 3600 seconds, checked every 5
        /// seconds.
        /// </summary>
        public HttpRequestInfo()
        {
            // Goes through the Proxy setter, so it fills _Proxy; while an HttpConnection is set,
            // the getter returns the connection's proxy instead.
            Proxy = new ProxyInfo();
            SupportCompression = true;
            AddHeader("X-DataPipe-DataSrcType","HTTP");
            AddHeader("X-DataPipe-Format","Binary");
            StatusCheckMaxWaitSeconds = 60 * 60;
            StatusCheckIterationWaitSeconds = 5;
        }

        /// <summary>
        /// Backing store for all response-side pass-through properties (RequestObject,
        /// ResponseObject, status code, data, flags, seekable stream); ResetResponse replaces it as
        /// a whole.
        /// </summary>
        private HttpResponseInfo _ResponseInfo= new HttpResponseInfo();

        public bool ForMetaUrl { get; set; }


        public CacheManager<string> ResponseCacheMgr;


        /// <summary>
        /// Does nothing when no cache manager has been assigned.
        /// </summary>
        public void ClearResponseCache()
        {
            if (ResponseCacheMgr != null)
            {
                ResponseCacheMgr.Clear();
            }
        }

        public bool EnableSplitStreamForUpload { get; set; }
        public int BytesPerSplit { get; set; }
        /// <summary>
        /// Split-upload working state, exposed as public fields rather than properties.
        /// </summary>
        public byte[] CurrentSplitBytes;
        public string CurrentRangeHeaderValue;
        public string ContentRangeHeader { get; set; }


        public string ContentRangeValueTemplate { get; set; }
        public string PartsResponseTemplate { get; set; }
        /// <summary>
        /// Marker token usable in PartsResponseTemplate, next to the range placeholders below.
        /// </summary>
        public const string ALL_RESPONSES = "{all-responses}";

        /// <summary>
        /// Placeholder tokens for the start, end and total byte counts of the next split chunk, for
        /// use in ContentRangeValueTemplate.
        /// </summary>
        public const string PLACEHOLDER_SPLIT_NEXT_RANGE_START = "{next-range-start}";
        public const string PLACEHOLDER_SPLIT_NEXT_RANGE_END = "{next-range-end}";
        public const string PLACEHOLDER_SPLIT_TOTAL_BYTES = "{total-bytes}";

        public bool AddMultiPartPostamble { get; set; }
        public string MultiPartBoundary { get; set; }

        public bool EnableBodyPlaceholderForMultiPart { get; set; }

        public bool AllowAuthRedirectToAnyDomain { get; set; }

        public bool EnableStatusCheck { get; set; }

        public bool StatusCheckForFailedValue { get; set; }

        public HttpResponseContentType StatusFieldFilterType { get; set; } //Xml,Json,Regex

        public string StatusFieldFilterExpr { get; set; }

        public string StatusSuccessValue { get; set; }

        public string StatusFailedValue { get; set; }

        public string StatusContinueValue { get; set; }

        public int StatusCheckMaxWaitSeconds { get; set; }

        public int StatusCheckIterationWaitSeconds { get; set; }

        public FileCompressionType FileCompressionType { get; set; }

        /// <summary>
        /// Specify SSL protocol version to use (Tls, Ssl3 etc).
        /// </summary>
        public SslVersion SslVersion { get; set; }

        public bool EncodePostData { get; set; }

        public bool SupportCompression { get; set; }

        public string CookieContainer { get; set; }

        public bool EnableRequestCompression { get; set; }

        public string CustomErrorRegexPatterns { get; set; }
        public string CustomErrorTexts { get; set; }

        #region Dispose related methods


        /// <summary>
        /// Default variable reader; GetRequestDataWithoutPlaceholders uses it when no reader is
        /// passed in.
        /// </summary>
        public Func<String, Object> ReadVariableFunc;


        /// <summary>
        /// Created lazily on the first registration, so it stays null for requests that never
        /// register a stream.
        /// </summary>
        private List<System.IO.Stream> _DisposeObjects;


        /// <summary>
        /// Registers a stream so that Close, and therefore Cancel, closes it.
        /// </summary>
        internal void AddDisposableObject(System.IO.Stream obj)
        {
            if (_DisposeObjects == null) { _DisposeObjects = new List<System.IO.Stream>(); }
            _DisposeObjects.Add(obj);
        }

        /// <summary>
        /// Closes each registered stream but keeps the list, so a later call closes the same
        /// streams again.
        /// </summary>
        public void Close()
        {
            if (_DisposeObjects != null) { foreach (var x in _DisposeObjects) { x.Close(); } }
        }
        #endregion

        private bool _OverrideConnectionUrl = false;
        /// <summary>
        /// Reads as true whenever a StreamConnection is set, whatever value was stored; the stored
        /// flag only matters without a stream connection.
        /// </summary>
        public bool OverrideConnectionUrl
        {
            get
            {
                if (StreamConnection != null) { return true; }
                return _OverrideConnectionUrl;
            }
            set { _OverrideConnectionUrl = value; }
        }
        /// <summary>
        /// RequestMethod value for a GET request that still carries a body.
        /// </summary>
        public const string GET_WITH_BODY = "GET-WITH-BODY";
        /// <summary>
        /// A meta field is referred to in MetaTemplate as {$name$}.
        /// </summary>
        public const string HTTP_META_URL_PFX = "{$";
        public const string HTTP_META_URL_SFX = "$}";

        public IStreamConnection StreamConnection { get; set; }

        public IHttpConnection HttpConnection { get; set; }


        public string RequestMethod { get; set; }

        public string UserAgent { get; set; }

        public string RequestUrl { get; set; }
        public string RequestData { get; set; }
        string _ORIGINAL_RequestData;

        /// <summary>
        /// Records RequestData the first time it is called. A null value counts as not captured
        /// yet, so a later call records whatever is current then.
        /// </summary>
        private void CHECKPOINT_RequestData()
        {
            if (_ORIGINAL_RequestData != null) { return; } //Already captured
            _ORIGINAL_RequestData = this.RequestData;
        }

        /// <summary>
        /// Returns the body as it was at the first call of this method, even if RequestData has
        /// since been rewritten.
        /// </summary>
        public string GetOriginalRequestData()
        {
            CHECKPOINT_RequestData();
            return _ORIGINAL_RequestData;
        }

        string _ORIGINAL_RequestHeaders;

        /// <summary>
        /// Same one-time capture as CHECKPOINT_RequestData, but stores the headers flattened to raw
        /// "Name: value" text via GetHeadersRaw.
        /// </summary>
        private void CHECKPOINT_RequestHeaders()
        {
            if (_ORIGINAL_RequestHeaders != null) { return; } //Already captured
            _ORIGINAL_RequestHeaders = GetHeadersRaw(this.RequestHeaders);
        }

        public string GetOriginalRequestHeaders()
        {
            CHECKPOINT_RequestHeaders();
            return _ORIGINAL_RequestHeaders;
        }

        string _ORIGINAL_RequestMethod;

        /// <summary>
        /// One-time capture of RequestMethod, following the same null rule as the other
        /// checkpoints.
        /// </summary>
        private void CHECKPOINT_RequestMethod()
        {
            if (_ORIGINAL_RequestMethod != null) { return; } //Already captured
            _ORIGINAL_RequestMethod = this.RequestMethod;
        }

        public string GetOriginalRequestMethod()
        {
            CHECKPOINT_RequestMethod();
            return _ORIGINAL_RequestMethod;
        }

        public bool LogRequestData { get; set; }

        public string LastRequestData { get; set; }
        public string LastResponseData { get; set; }


        public HttpRequestContentType RequestContentTypeCode { get; set; }

        public NameValueCollection RequestHeaders { get; set; }


        public HttpResponseContentType ResponseContentType { get; set; }

        /// <summary>
        /// Public field rather than a property, so it is not covered by the property-based
        /// settings.
        /// </summary>
        public ClientCertificateInfo ClientCertificate;




        public string ResponseContentFilter { get; set; }

        public bool ContinueOnResponseFilterError { get; set; }

        public ResponseValueExtractMode ResponseValueExtractMode { get; set; }

        public Uri ResponseUri { get; set; }

        /// <summary>
        /// The live request; Cancel calls Abort on it if it is set.
        /// </summary>
        public WebRequest RequestObject
        {
            get { return _ResponseInfo.RequestObject; }
            set { _ResponseInfo.RequestObject = value; }
        }

        public WebResponse ResponseObject
        {
            get { return _ResponseInfo.ResponseObject; }
            set { _ResponseInfo.ResponseObject = value; }
        }

        /// <summary>
        /// Like the properties below, this reads and writes _ResponseInfo, so the value is lost
        /// when ResetResponse runs.
        /// </summary>
        public int ResponseStatusCode
        {
            get { return _ResponseInfo.ResponseStatusCode; }
            set { _ResponseInfo.ResponseStatusCode = value; }
        }

        public string ResponseData
        {
            get { return _ResponseInfo.ResponseData; }
            set { _ResponseInfo.ResponseData = value; }
        }

        public byte[] ResponseDataBytes
        {
            get { return _ResponseInfo.ResponseDataBytes; }
            set { _ResponseInfo.ResponseDataBytes = value; }
        }

        public bool ErrorIgnored
        {
            get { return _ResponseInfo.ErrorIgnored; }
            set { _ResponseInfo.ErrorIgnored = value; }
        }

        public bool UrlNotFoundFlag
        {
            get { return _ResponseInfo.UrlNotFoundFlag; }
            set { _ResponseInfo.UrlNotFoundFlag = value; }
        }

        /// <summary>
        /// Public filter delegate taking text and an expression; GetFilterFunction builds delegates
        /// of this same shape per response type.
        /// </summary>
        public Func<string, string, string> FilterFunc;

        //We need method for asyn cancellation
        private object _lock = new object();

        /// <summary>
        /// Set by Cancel under _lock and cleared only by ResetResponse.
        /// </summary>
        private bool _isCancelled = false;

        public bool IsCancelled
        {
            get { return _isCancelled; }
        }

        /// <summary>
        /// Lets long-running loops stop between steps once Cancel has been called.
        /// </summary>
        public void ThrowIfCancelled()
        {
            if (IsCancelled)
            {
                throw new Exception("IProgressDataTransfer Cancelled by user!");
            }
        }

        /// <summary>
        /// Sets the flag first, so code checking IsCancelled stops even if the abort below fails.
        /// </summary>
        public void Cancel()
        {
            lock(_lock)
            {
                _isCancelled = true;
            }

            // Failures to abort are swallowed so that the streams are still closed in the finally
            // block.
            try
            {
                if (this.RequestObject != null)
                {
                    this.RequestObject.Abort();
                }
            }
            catch(Exception)
            {
                
            }
            finally
            {
                // Close failures are also swallowed, so Cancel itself never throws.
                try
                {
                    Close();
                }
                catch 
                {
                    
                }

            }
        }


        /// <summary>
        /// While an HttpConnection is set, the getter returns the connection's proxy and values
        /// written through the setter are not seen.
        /// </summary>
        public ProxyInfo Proxy
        {
            get
            {
                if (HttpConnection != null) { return HttpConnection.Proxy; }
                return _Proxy;
            }
            set { _Proxy = value; }
        }


        public bool AlwaysUseCookies { get; set; }

        /// <summary>
        /// Both are set only through SetConvertFunction.
        /// </summary>
        public Dictionary<string, XmlAttribute> ExtraAttributes { get; private set; }
        public Func<string, Dictionary<string, XmlAttribute>, string> ConvertFunction { get; private set; }

        /// <summary>
        /// Builds the body to send from RequestData. Steps run in a fixed order: paging values,
        /// post-data encoding, variable placeholders, then the connection's ModifyRequestBody.
        /// Because encoding comes before variable replacement, values inserted from variables are
        /// not encoded. Returns null when RequestData is null, unless the connection hook returns
        /// something else.
        /// </summary>
        public string GetRequestDataWithoutPlaceholders(Func<String, Object> readVariableFunc=null, Action<string> fireInformation=null, string url=null, WebRequest request=null)
{
    var req = this;
    string placeholderSearch = req.RequestData;

    if (placeholderSearch != null)
    {
        if (req.PagingInfo != null)
        {
            // Paging values are written into the body only in ByPostData mode; the other paging
            // modes leave the body alone at this step.
            if (req.PagingInfo.PagingMode == RestApiPagingMode.ByPostData)
            {
                // A comma-separated name pair means two tokens: the first is replaced by fromPage
                // and the second by toPage. Only the first two entries of the split are used.
                if (req.PagingInfo.PagingByUrlAttributeName.Contains(","))
                {
                    string[] searchPattern = req.PagingInfo.PagingByUrlAttributeName.Split(',');
                    string pageSizeAttrName = searchPattern[0].Trim();
                    string pageAttrName = searchPattern[1].Trim();
                    int minus = 0;
                    // The suffix is removed from the second token name before replacing. It adds 1
                    // to the first value only after the first page (CurrentPageCounter > 0).
                    if (pageAttrName.EndsWith(PagingInfo.PARAM_START_PAGE_MINUS))
                    {
                        if (req.PagingInfo.CurrentPageCounter > 0) { minus = 1; }
                        pageAttrName = pageAttrName.Replace(PagingInfo.PARAM_START_PAGE_MINUS, "");
                    }
                    // Example: current page 3, IncrementBy 10, suffix present and counter above 0
                    // gives minus 1, so fromPage 4 and toPage 13; on the first page with current
                    // page 0, the values are 0 and 10.
                    long fromPage = req.PagingInfo.PagingByUrlCurrentPage + minus;
                    long toPage = req.PagingInfo.PagingByUrlCurrentPage + req.PagingInfo.IncrementBy;
                    placeholderSearch = placeholderSearch.Replace(pageSizeAttrName, fromPage.ToString()).Replace(pageAttrName, toPage.ToString());
                }
                else
                {
                    // A single name is replaced by the current page value alone.
                    placeholderSearch = placeholderSearch.ToString().Replace(req.PagingInfo.PagingByUrlAttributeName, req.PagingInfo.PagingByUrlCurrentPage.ToString());
                }
            }
        }
    }

    if (req.EncodePostData && placeholderSearch != null)
    {
        placeholderSearch = WebUtil.EncodePostData(placeholderSearch.ToString());
    }

    // An explicitly passed reader takes priority over the instance's ReadVariableFunc.
    if (readVariableFunc == null)
    {
        readVariableFunc = this.ReadVariableFunc;
    }

    if (readVariableFunc != null && string.IsNullOrEmpty(placeholderSearch) == false)
    {
        // Bodies of plain GET requests skip variable replacement. An unset RequestMethod means
        // GET, as it does when the request is sent.
        if (!string.IsNullOrEmpty(RequestMethod) && RequestMethod.ToLowerInvariant() != "get")
        {
            // Placeholders delimited by "<" and ">" are resolved through the variable reader;
            // fireInformation receives any messages that the helper reports.
            placeholderSearch = StringHelper.ReplacePlaceHolders(readVariableFunc,fireInformation,placeholderSearch, null, "<", ">", "{?;?}", "{{", true, null);
        }
    }

    // The connection sees the final body and the target url and may rewrite or replace it; its
    // result is what gets returned.
    if (HttpConnection != null) { var cSrapper = HttpConnection; if (cSrapper != null) { placeholderSearch = cSrapper.ModifyRequestBody(url,placeholderSearch, this); } }
    return placeholderSearch;
}

        private ProxyInfo _Proxy;

        public int RequestTimeoutMs { get; set; }
        public int StreamReadWriteTimeoutMs { get; set; }
        /// <summary>
        /// The error-handling properties below read and write this object, so assigning a new
        /// ErrorHandlingOptions replaces all of their values at once.
        /// </summary>
        public HttpErrorHandlingOptions ErrorHandlingOptions { get; set; }  = new HttpErrorHandlingOptions();



        public bool SaveErrorFlag { get { return ErrorHandlingOptions.SaveErrorFlag; } set { ErrorHandlingOptions.SaveErrorFlag = value; } }
        public string ErrorFlagVariableName { get { return ErrorHandlingOptions.ErrorFlagVariableName; } set { ErrorHandlingOptions.ErrorFlagVariableName = value; } }
        public bool ConsumeResponseOnError { get { return ErrorHandlingOptions.ConsumeResponseOnError; } set { ErrorHandlingOptions.ConsumeResponseOnError = value; } }
        /// <summary>
        /// The Contine* properties and the Continue* properties below read and write the same
        /// fields of ErrorHandlingOptions; Browsable(false) keeps this set out of designer property
        /// grids.
        /// </summary>
        [Browsable(false)]
        public bool ContineOnAnyError { get { return ErrorHandlingOptions.ContineOnAnyError; } set { ErrorHandlingOptions.ContineOnAnyError = value; } }
        [Browsable(false)]
        public bool ContineOnErrorForMessage { get { return ErrorHandlingOptions.ContineOnErrorForMessage; } set { ErrorHandlingOptions.ContineOnErrorForMessage = value; } }
        [Browsable(false)]        
        public bool ContineOnErrorForStatusCode { get { return ErrorHandlingOptions.ContineOnErrorForStatusCode; } set { ErrorHandlingOptions.ContineOnErrorForStatusCode = value; } }
        [Browsable(false)]
        public bool ContineOn404Error { get { return ErrorHandlingOptions.ContineOn404Error; } set { ErrorHandlingOptions.ContineOn404Error = value; } }

        public bool ContinueOnAnyError { get { return ErrorHandlingOptions.ContineOnAnyError; } set { ErrorHandlingOptions.ContineOnAnyError = value; } }
        public bool ContinueOnErrorForMessage { get { return ErrorHandlingOptions.ContineOnErrorForMessage; } set { ErrorHandlingOptions.ContineOnErrorForMessage = value; } }
        public bool ContinueOnErrorForStatusCode { get { return ErrorHandlingOptions.ContineOnErrorForStatusCode; } set { ErrorHandlingOptions.ContineOnErrorForStatusCode = value; } }
        public bool ContinueOn404Error { get { return ErrorHandlingOptions.ContineOn404Error; } set { ErrorHandlingOptions.ContineOn404Error = value; } }

        public int ErrorStatusCodeToMatch { get { return ErrorHandlingOptions.ErrorStatusCodeToMatch; } set { ErrorHandlingOptions.ErrorStatusCodeToMatch = value; } }
        public string ErrorStatusCodeToMatchRegex { get { return ErrorHandlingOptions.ErrorStatusCodeToMatchRegex; } set { ErrorHandlingOptions.ErrorStatusCodeToMatchRegex = value; } }
        public bool MatchForEqual { get { return ErrorHandlingOptions.MatchForEqual; } set { ErrorHandlingOptions.MatchForEqual = value; } }
        public string ErrorSubstringToMatch { get { return ErrorHandlingOptions.ErrorSubstringToMatch; } set { ErrorHandlingOptions.ErrorSubstringToMatch = value; } }


        public bool DisableExpect100Continue { get; set; }

        public bool AllowUnsecureSuite { get; set; }


        public bool IgnoreSSLCertificateErrors { get; set; }

        public Action SecurityProtocolSetter { get; set; }

        public bool PreventAutoRedirect { get; set; }

        /// <summary>
        /// For troubleshooting and debugging
        /// </summary>
        public ILogger Logger { get; set; }
        public List<KeyValueMapping> ResponseCookieMappings { get; set; }
        public List<KeyValueMapping> ResponseHeaderMappings { get; set; }

        public long ResponseContentLength { get; set; }

        public WebHeaderCollection ResponseHeaders { get; set; }

        public bool IsMultiPart { get; set; }

        public string ResponseCharset { get; set; }
        public bool DisableAutoConvertMultiPartStream { get; set; }
        public bool TreatResponseAsMultiPart { get; set; }
        public bool SaveContentAsBinary { get; set; }

        public string ResponseDataFile { get; set; }
        public OverwriteAction FileOverwriteMode { get; set; }

        /// <summary>
        /// Null when headers exist but none is named Content-Type; empty when there are no headers
        /// at all.
        /// </summary>
        public string RequestContentType
        {
            get
            {
                if (RequestHeaders != null && RequestHeaders.Count > 0) { return RequestHeaders["Content-Type"]; }
                return string.Empty;
            }
        }

        /// <summary>
        /// These pass through to _RetryInfo, the request's own retry settings, not to whatever the
        /// RetryInfo getter returns.
        /// </summary>
        public RetryMode RetryMode { get { return _RetryInfo.RetryMode; } set { _RetryInfo.RetryMode = value; } }
        public int MaxRetryCount { get { return _RetryInfo.MaxRetryCount; } set { _RetryInfo.MaxRetryCount = value; } }
        public int RetryWaitTimeMs { get { return _RetryInfo.WaitTimeMs; } set { _RetryInfo.WaitTimeMs = value; } }
        public bool MultiplyWaitTimeForEachAttempt { get { return _RetryInfo.MultiplyWaitTimeForEachAttempt; } set { _RetryInfo.MultiplyWaitTimeForEachAttempt = value; } }
        public string StatusCodeListToHandle { get { return _RetryInfo.StatusCodeListToHandle; } set { _RetryInfo.StatusCodeListToHandle = value; } }
        public string MessageListToHandle { get { return _RetryInfo.MessageListToHandle; } set { _RetryInfo.MessageListToHandle = value; } }
        RetryInfo _RetryInfo = new RetryInfo();
        /// <summary>
        /// Returns this request's retry settings only when their mode is not None; otherwise it
        /// returns the connection's settings, or null when there is no connection.
        /// </summary>
        public RetryInfo RetryInfo { get
        {
            if (_RetryInfo != null && _RetryInfo.RetryMode!= RetryMode.None) { return _RetryInfo; }
            if (HttpConnection != null) { return HttpConnection.RetryInfo; }
            return null; } set { _RetryInfo = value; } }

        public System.Net.IWebRequestCreate RequestCreator { get; set; }

        public bool UseThirdPartyWebRequest { get; set; }
        public bool InteractiveMode { get; set; }

        public bool DonotEscapeUrl { get; set; }

        public int WaitTimeMs { get; set; }

        public FileFormat FileFormat { get; set; }

        public EncodingType EncodingType { get; set; }

        /// <summary>
        /// Passes through to the response info, so it is dropped by ResetResponse like the other
        /// response values.
        /// </summary>
        public System.IO.Stream ResponseSeekableStream
        {
            get { return _ResponseInfo.ResponseSeekableStream; }
            set { _ResponseInfo.ResponseSeekableStream = value; }
        }
        public bool IgnoreContentLengthHeaderForGzipResponse { get; set; }
        public bool OnErrorOutputResponseBody { get; set; }

        public string RequestHashForCache { get; set; }

        /// <summary>
        /// Hook that receives this request, so it can rewrite next-page placeholders on it.
        /// </summary>
        public Action<HttpRequestInfo> ReplaceNextPagePlaceholder;

        /// <summary>
        /// Created with the request, so the paging code in GetRequestDataWithoutPlaceholders
        /// normally finds it non-null.
        /// </summary>
        public PagingInfo PagingInfo = new PagingInfo();

        public bool EnableStringReaderForGzip = true;

        /// <summary>
        /// Replaces the header rather than adding a second value. If placeHolder is given and the
        /// existing value contains it, only the placeholder text is substituted: existing "Bearer
        /// {token}" with placeHolder "{token}" and value "abc" becomes "Bearer abc". In all other
        /// cases the new value replaces the old one whole.
        /// </summary>
        public void AddOrUpdateHeader(string name, string value, string placeHolder= "")
        {
            if (HeaderExists(name)) //If Header exists remove it and add again.
            {
                if (!String.IsNullOrEmpty(placeHolder))
                {
                    var headerValue = RequestHeaders.Get(name);
                    if (headerValue != null && headerValue.Contains(placeHolder))
                    {
                        //Remove placeholder and Preserve Original Value if exists
                        RemoveHeader(name);
                        AddHeader(name, headerValue.Replace(placeHolder, value));
                    }
                    else//remove it and add new value
                    {
                        RemoveHeader(name);
                        AddHeader(name, value);
                    }
                }
                else
                {
                    RemoveHeader(name);
                    AddHeader(name, value);
                }
            }
            else
            {
                AddHeader(name, value);
            }
        }


        public bool HeaderExists(string name)
        {
            return WebUtil.HeaderExists(RequestHeaders, name);
        }

        /// <summary>
        /// Uses the NameValueCollection indexer, which joins multiple values for one name with
        /// commas and gives null for a missing name.
        /// </summary>
        public string GetHeaderValue(string name)
        {
            return RequestHeaders[name];
        }
        /// <summary>
        /// With safe set, the header is removed only after HeaderExists confirms it; a null header
        /// collection is ignored in both modes.
        /// </summary>
        public void RemoveHeader(string name, bool safe = false)
        {
            if (RequestHeaders == null) { return; }
            if (safe)
            {
                if (HeaderExists(name))
                {
                    RequestHeaders.Remove(name);
                }
            }
            else
            {
                RequestHeaders.Remove(name);
            }
        }
        /// <summary>
        /// Creates the header collection on first use, so callers need not set RequestHeaders
        /// first.
        /// </summary>
        public void AddHeader(string name, string value)
        {
            if (RequestHeaders == null) { RequestHeaders = new NameValueCollection(); }

            WebUtil.AddHeader(RequestHeaders, name, value);
        }


        /// <summary>
        /// Returns an empty string when there are no headers. Otherwise each header becomes its own
        /// element with HTML-encoded key and value, e.g. A=1 gives
        /// "&lt;root&gt;&lt;headers&gt;&lt;key&gt;A&lt;/key&gt;&lt;value&gt;1&lt;/value&gt;&lt;/headers&gt;&lt;/root&gt;".
        /// </summary>
        public string GetRequestHeadersAsXml()
        {
            var headers = this.RequestHeaders;
            if (headers == null || headers.Count <= 0) { return string.Empty; }
            StringBuilder sb = new StringBuilder();
            sb.Append("<root>");
            foreach (var key in headers.AllKeys)
            {
                sb.AppendFormat("<headers><key>{0}</key><value>{1}</value></headers>", WebUtil.HtmlEncode(key), WebUtil.HtmlEncode(headers[key]));
            }
            sb.Append("</root>");
            return sb.ToString();
        }

        public string GetRequestHeadersRaw(string sep = "\r\n")
        {
            return GetHeadersRaw(this.RequestHeaders, sep);
        }

        public string GetResponseHeadersRaw(string sep = "\r\n")
        {
            return GetHeadersRaw(this.ResponseHeaders, sep);
        }

        /// <summary>
        /// Joins headers as "Name: value" lines with sep placed only between entries: A=1 and B=2
        /// give "A: 1\r\nB: 2", with no trailing separator. WebHeaderCollection derives from
        /// NameValueCollection, so response headers can be passed in too.
        /// </summary>
        public static string GetHeadersRaw(NameValueCollection headers, string sep = "\r\n")
        {
            if (headers == null || headers.Count <= 0) { return string.Empty; }
            StringBuilder sb = new StringBuilder();
            int cnt = 0;
            foreach (var key in headers.AllKeys)
            {
                if (cnt == 0)
                {
                    sb.AppendFormat("{0}: {1}", key, headers[key]);
                }
                else
                {
                    sb.AppendFormat("{2}{0}: {1}", key, headers[key], sep);
                }

                cnt++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Without updateIfExists, all existing headers are discarded first, including the defaults
        /// added by the constructor; with it, the parsed headers are merged into the current
        /// collection.
        /// </summary>
        public void SetRequestHeadersRaw(string headers, string sep = "\r\n", bool treatSepAsString = false, bool updateIfExists = false)
        {
            if (!updateIfExists)
            {
                this.RequestHeaders = new NameValueCollection();
            }
            else if (this.RequestHeaders == null)
            {
                this.RequestHeaders = new NameValueCollection();
            } 
            WebUtil.SetRequestHeadersRaw(this.RequestHeaders, headers, sep, treatSepAsString, updateIfExists);
        }

        /// <summary>
        /// Parses a header string with WebUtil and flattens it to raw lines through GetHeadersRaw.
        /// </summary>
        public static string ConvertXmlHeadersToRaw(string headersXml, string sep = "\r\n")
        {
            var headers = WebUtil.ParseHeadersAsNameValue(headersXml);
            return GetHeadersRaw(headers, sep);
        }
        public static NameValueCollection ParseHeaderStringXmlOrRaw(string headersXmlOrRaw)
        {
            var headers = WebUtil.ParseHeadersAsNameValue(headersXmlOrRaw);
            return headers;
        }

        /// <summary>
        /// In performance mode no conversion function is stored, but the extra attributes are still
        /// stored in either mode.
        /// </summary>
        public void SetConvertFunction(Func<string, Dictionary<string, XmlAttribute>, string> convertXmlToJson, Dictionary<string, XmlAttribute> additionalAttr = null, bool usePerformanceMode = false)
        {
            if (usePerformanceMode == false)
            {
                this.ConvertFunction = convertXmlToJson;
            }
            else
            {
                this.ConvertFunction = null;
            }

            this.ExtraAttributes = additionalAttr;
        }

        /// <summary>
        /// Clears per-call state before the request is reused: the cancel flag, all response
        /// values, response headers and the multipart-converted flag. Request settings and headers
        /// are kept.
        /// </summary>
        public void ResetResponse()
        {
            this._isCancelled = false;
            this._ResponseInfo = new HttpResponseInfo();
            this.ResponseHeaders = null;

            SetMultiPartStreamFlag(false);

        }

        /// <summary>
        /// fireInfo, when given, is always called. The message then goes to Logger, or to the
        /// console only when no Logger is set.
        /// </summary>
        public void LogInfo(string msg, Action<string> fireInfo)
        {
            if (fireInfo != null) { fireInfo(msg); }
            if (this.Logger != null)
            {
                this.Logger.FireInfo(msg);
            }
            else
            {
                Console.WriteLine(msg);
            }

        }


        private bool _MultiPartStreamConverted;

        public void SetMultiPartStreamFlag(bool converted)
        {
            _MultiPartStreamConverted = converted;
        }
        public bool GetMultiPartStreamFlag()
        {
            return _MultiPartStreamConverted;
        }

        /// <summary>
        /// Reads the body from a file only for multipart requests with body placeholders enabled
        /// and when the text is recognised as a file path. Leading double quotes are trimmed from
        /// the path; in every other case the text is returned unchanged.
        /// </summary>
        public string GetBodyFromFile(string postdata)
        {
            HttpRequestInfo req = this;
            if (req.IsMultiPart)
            {
                if(req.EnableBodyPlaceholderForMultiPart)
                {
                    if (WebUtil.IsFilePath(postdata))
                    {
                        return System.IO.File.ReadAllText(postdata.TrimStart("\"".ToCharArray()));
                    }
                }
            }
            return postdata;
        }

        /// <summary>
        /// Picks a filter delegate for Json, Xml or Regex responses and returns null for any other
        /// type, so callers must handle a null result.
        /// </summary>
        public static Func<string, string, string> GetFilterFunction(HttpResponseContentType httprequestResponseContentType)
        {
            if (httprequestResponseContentType == HttpResponseContentType.Json)
            {
                return delegate (string text, string expression)
                {
                    return HttpRequestInfo.ExtractJson(text, expression);
                };
            }
            else if (httprequestResponseContentType == HttpResponseContentType.Xml)
            {

                return delegate (string text, string expression)
                {
                    return XmlHelper.GetFilteredXmlValue(text, expression, false);
                };
            }
            else if (httprequestResponseContentType == HttpResponseContentType.Regex)
            {
                return delegate (string text, string expression)
                {
                    return RegxHelper.GetRegxMatchExtended( text, expression,false);
                };
            }

            return null;
        }

        /// <summary>
        /// Calls ConnectionInfoHelper.ExtractJson through reflection. The assembly name is derived
        /// from this assembly's full name by replacing "Common" with "Engine". Arguments are passed
        /// in the order content, expression, throwIfMissing, separator.
        /// </summary>
        public static string ExtractJson(string content, string filterExpression, string seperator = " ", bool throwIfMissing = false)
        {
            object objExtractJson = ReflectionHelper.CallMethod(new FileSpecs().GetType().Assembly.FullName.Replace("Common", "Engine"), "TelriTor.Engine.Helpers.ConnectionInfoHelper", "ExtractJson", new object[]
            {
                             content, filterExpression, throwIfMissing,seperator
            });
            // A null result is turned into an exception whose message contains the expression and
            // the full content.
            if (objExtractJson == null) { throw new Exception("Cannot extract value from expression '" + filterExpression + "' using ExtractJson() and Content: " + content); }
            return objExtractJson.ToString();
        }
    }


}
