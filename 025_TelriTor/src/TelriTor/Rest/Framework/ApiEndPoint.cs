using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.Json;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// One call of the service:
    /// &lt;EndPoint Name="list_items" Method="GET" Url="items/[$category$]" Filter="$.items[*]"&gt;
    ///   &lt;Params&gt;&lt;Param Name="category" Required="True" /&gt;&lt;Param Name="PagingMode" Value="ByPageParameter" Type="Property" /&gt;&lt;/Params&gt;
    ///   &lt;OutputColumns&gt;&lt;Column Name="id" DataType="DT_I4" /&gt;&lt;/OutputColumns&gt;
    ///   &lt;EndPoint ... /&gt; (optional child, called once per row of this one)
    /// &lt;/EndPoint&gt;
    /// A relative Url is joined to the service URL. Property parameters set the reader's paging and
    /// filter properties (JsonFilterInfo).
    /// </summary>
    public class ApiEndPoint : ApiParameterizedObject, IApiEndPoint
    {
        public ApiEndPoint(IApiConfig config) : base(config)
        {
            OutputColumns = new List<IApiColumn>();
            InputColumns = new List<IApiColumn>();
            Method = "GET";
        }

        #region Columns

        /// <summary>
        /// Reads a column list "name[:type[(length)]]" separated by ',' (e.g.
        /// "id:DT_I4,title:DT_WSTR(200),notes") into cols; a missing type is DT_WSTR.
        /// </summary>
        public static void PupulateColumns(IApiConfig config, string columns, List<IApiColumn> cols)
        {
            if (string.IsNullOrEmpty(columns)) return;
            foreach (string item in columns.Split(','))
            {
                string spec = item.Trim();
                if (spec.Length == 0) continue;
                var col = new ApiColumn(config);
                int colon = spec.IndexOf(':');
                col.Name = colon < 0 ? spec : spec.Substring(0, colon).Trim();
                if (colon >= 0)
                {
                    string type = spec.Substring(colon + 1).Trim();
                    int paren = type.IndexOf('(');
                    if (paren >= 0)
                    {
                        col.Length = int.Parse(type.Substring(paren + 1).TrimEnd(')', ' '), CultureInfo.InvariantCulture);
                        type = type.Substring(0, paren).Trim();
                    }
                    col.DataType = (SsisDataType)Enum.Parse(typeof(SsisDataType), type, true);
                }
                cols.Add(col);
            }
        }

        public List<IApiColumn> OutputColumns { get; set; }
        public List<IApiColumn> InputColumns { get; set; }

        /// <summary>
        /// The template's columns followed by this endpoint's own (an own column replaces the
        /// template's column of the same name).
        /// </summary>
        public List<IApiColumn> OutputColumnsWithTemplate
        {
            get { return MergeColumns(OutputColumns, t => t is ISupportApiOutputColumns ? ((ISupportApiOutputColumns)t).OutputColumnsWithTemplate : null); }
        }

        public List<IApiColumn> InputColumnsWithTemplate
        {
            get { return MergeColumns(InputColumns, t => t is ISupportApiInputColumns ? ((ISupportApiInputColumns)t).InputColumnsWithTemplate : null); }
        }

        List<IApiColumn> MergeColumns(List<IApiColumn> own, Func<IApiObject, List<IApiColumn>> fromTemplate)
        {
            var list = new List<IApiColumn>();
            var tmpl = GetTemplate(Template);
            if (tmpl != null && !ReferenceEquals(tmpl, this))
            {
                var cols = fromTemplate(tmpl);
                if (cols != null) list.AddRange(cols);
            }
            foreach (var c in own)
            {
                list.RemoveAll(x => x.Name == c.Name);
                list.Add(c);
            }
            return list;
        }

        public IApiColumn AddOutputColumn(string name, SsisDataType datatype, int len = 0, string alias = null,
            int precision = 0, int scale = 0, string functions = null, string valueTemplate = null)
        {
            var col = new ApiColumn(Config) { Name = name, DataType = datatype, Length = len, Alias = alias, Precision = precision, Scale = scale, Functions = functions, ValueTemplate = valueTemplate, Parent = this };
            OutputColumns.Add(col);
            return col;
        }

        public IApiColumn AddInputColumn(string name, SsisDataType datatype, int len = 0, int precision = 0, int scale = 0, bool isKey = false, string functions = null, bool isRaw = false, string alias = null, string valueTemplate = null, bool hideName = false)
        {
            var col = new ApiColumn(Config) { Name = name, DataType = datatype, Length = len, Precision = precision, Scale = scale, Key = isKey, Functions = functions, Raw = isRaw, Alias = alias, ValueTemplate = valueTemplate, HideName = hideName, Parent = this };
            InputColumns.Add(col);
            return col;
        }

        #endregion

        #region Properties

        public string Url { get; set; }
        public bool Hidden { get; set; }
        public IApiFilterInfo FilterInfo { get; set; }
        public bool DotAsPath { get; set; }

        /// <summary>
        /// The top endpoint of a parent/child chain.
        /// </summary>
        public IApiEndPoint RootEndPoint
        {
            get
            {
                IApiEndPoint ep = this;
                while (ep.Parent is IApiEndPoint) ep = (IApiEndPoint)ep.Parent;
                return ep;
            }
        }

        public ApiDataFormat RequestFormat { get; set; }
        public ApiDataFormat ResponseFormat { get; set; }
        public bool AllowParamBindForLayoutMap { get; set; }
        public bool DisableChildEndPoint { get; set; }
        public string Method { get; set; }
        public string Body { get; set; }
        public bool TreatBodyAsDirectValue { get; set; }

        /// <summary>
        /// Request headers as "Name: value" pairs separated by "||".
        /// </summary>
        public string Headers { get; set; }
        public string OutputHeaders { get; set; }

        /// <summary>
        /// JSONPath of the rows in the response (e.g. $.items[*]).
        /// </summary>
        public string Filter { get; set; }
        public bool IncludeParentColumns { get; set; }
        public bool WriteOnly { get; set; }

        /// <summary>
        /// Seconds a raw response stays in the connection's cache (UseRawCache).
        /// </summary>
        public int CachedTtl { get; set; }
        public string CacheClearFor { get; set; }
        public bool UseRawCache { get; set; }
        public bool OutputDefaultColumnIfNoMeta { get; set; }
        public ApiRequestFailureMode FailIf { get; set; }
        public string FailIfExpression { get; set; }
        public string CustomErrorRegexPatterns { get; set; }
        public string CustomErrorTexts { get; set; }
        public HttpRequestContentType ContentType { get; set; }
        public IApiEndPoint ChildEndPoint { get; set; }
        public string SkipEndPointIf { get; set; }
        public int MaxRows { get; set; }
        public int MetaScanRows { get; set; }
        public bool NoOutputColumns { get; set; }
        public bool IsSqlEndPoint { get; set; }
        public ApiMetaDetectionOrder MetaDetectionOrder { get; set; }
        public JsonOutputFormat JsonRowFormat { get; set; }

        /// <summary>
        /// Endpoints whose detection order includes virtual columns may fall back to the
        /// caller's hint columns.
        /// </summary>
        public bool HasVirtualColumnSupport
        {
            get { return MetaDetectionOrder == ApiMetaDetectionOrder.StaticDynamicVirtual || MetaDetectionOrder == ApiMetaDetectionOrder.DynamicVirtual; }
        }

        public string LayoutMap { get; set; }
        public int BatchSize { get; set; }
        public string MaxRequestSize { get; set; }
        public bool IsMultiPart { get; set; }
        public bool UseDocLevelHeaderFooter { get { return !string.IsNullOrEmpty(DocumentHeader) || !string.IsNullOrEmpty(DocumentFooter); } }
        public bool UseRowLevelHeaderFooter { get { return !string.IsNullOrEmpty(RowHeader) || !string.IsNullOrEmpty(RowFooter); } }
        public string DocumentHeader { get; set; }
        public string DocumentFooter { get; set; }
        public string RowHeader { get; set; }
        public string RowFooter { get; set; }
        public bool AllowHeaderRowAppendForNonEmptyFile { get; set; }

        #endregion

        #region Request

        /// <summary>
        /// Builds the HTTP request of this endpoint. Parameter values come, lowest first, from
        /// the auth's and this endpoint's declarations, the connection's Parameters, the parent
        /// endpoint's pushed parameters and parameterOverrides; an override keeps the declared
        /// parameter's type. [$name$] in URL, body and headers take parameter values, then the
        /// parent row's (or, for writes, the input row's) columns. A write with no Body sends the
        /// request's InputDocument.
        /// </summary>
        public HttpRequestInfo BuildRequest(IRestConnection connection, List<IApiParameter> parameterOverrides, out List<IApiParameter> listPropsParaToProcess
            , BuildRequestArgs args, out List<IApiParameter> parameterOverridesMerged, out List<IApiParameter> templateParameters,
            SqlDataRequest request = null)
        {
            templateParameters = ParametersWithTemplate;
            var merged = new List<IApiParameter>();
            if (connection != null && connection.Auth != null) MergeInto(merged, connection.Auth.ParametersWithTemplate, true);
            MergeInto(merged, templateParameters, true);
            if (connection != null) MergeInto(merged, connection.ParametersKeyValuePairs, false);
            if (args != null && args.ParentParameters != null) MergeInto(merged, args.ParentParameters.Where(p => p.PushToChildEndPoint), false);
            MergeInto(merged, parameterOverrides, false);
            merged.RemoveAll(p => !p.IsTarget(this));
            parameterOverridesMerged = merged;
            listPropsParaToProcess = merged.Where(p => p.Type == ApiParameterType.Property).ToList();

            var info = new HttpRequestInfo();
            info.HttpConnection = connection;
            // The endpoint's own URL, not the connection's service URL, is the one to call.
            info.OverrideConnectionUrl = true;
            info.RequestMethod = string.IsNullOrEmpty(Method) ? "GET" : Method.ToUpperInvariant();
            info.RequestUrl = BuildUrl(connection, merged, args);
            info.RequestContentTypeCode = ContentType;
            info.IsMultiPart = IsMultiPart;
            info.CustomErrorRegexPatterns = CustomErrorRegexPatterns;
            info.CustomErrorTexts = CustomErrorTexts;
            if (request != null)
            {
                info.ReadVariableFunc = request.ReadVariableFunc;
                info.Logger = request.Logger;
            }
            else if (Config != null)
                info.ReadVariableFunc = Config.ReadVariableFunc;
            var apiRequest = request as ApiDataRequest;
            if (apiRequest != null && apiRequest.HttpErrorHandlingOptions != null)
                info.ErrorHandlingOptions = apiRequest.HttpErrorHandlingOptions;

            info.RequestData = BuildBody(merged, args, apiRequest);

            var headers = new List<string>();
            if (!string.IsNullOrEmpty(Headers))
                headers.Add(Replace(Headers, merged, args, false));
            foreach (var p in merged.Where(x => x.Type == ApiParameterType.Header))
            {
                string v = ValueOf(p);
                if (string.IsNullOrEmpty(v) && p.SkipBlankHeader) continue;
                headers.Add((string.IsNullOrEmpty(p.Key) ? p.Name : p.Key) + ": " + v);
            }
            if (headers.Count > 0)
                info.SetRequestHeadersRaw(string.Join(HttpConnectionBase.TOKEN_HDR_SEP_ALT, headers), HttpConnectionBase.TOKEN_HDR_SEP_ALT, true, true);
            return info;
        }

        /// <summary>
        /// The endpoint URL: a relative Url is joined to the service URL (the connection's, else
        /// its auth's default, else the config's); [$name$] placeholders take URL-encoded
        /// parameter values (Raw parameters as they are) or parent row values; Query parameters
        /// with a value are appended.
        /// </summary>
        public string BuildUrl(IRestConnection connection, List<IApiParameter> parameterValues, BuildRequestArgs args)
        {
            string baseUrl = connection == null ? null : connection.ServiceUrl;
            if (string.IsNullOrEmpty(baseUrl) && connection != null && connection.Auth != null) baseUrl = connection.Auth.DefaultServiceUrl;
            if (string.IsNullOrEmpty(baseUrl) && Config != null) baseUrl = Config.ServiceUrl;

            string url = Url ?? "";
            if (!WebUtil.IsUri(url) && !string.IsNullOrEmpty(baseUrl))
                url = url.Length == 0 ? baseUrl : baseUrl.TrimEnd('/') + "/" + url.TrimStart('/');

            url = Replace(url, parameterValues, args, true);

            var query = new List<string>();
            foreach (var p in (parameterValues ?? new List<IApiParameter>()).Where(x => x.Type == ApiParameterType.Query))
            {
                string v = ValueOf(p);
                if (string.IsNullOrEmpty(v)) continue;
                string key = string.IsNullOrEmpty(p.Key) ? p.Name : p.Key;
                if (p.MultiSelect)
                    query.Add(p.BuildMultiValueListToAppend(v, ref key, p.MultiSelectDefaultValue));
                else
                    query.Add(Uri.EscapeDataString(key) + "=" + (p.Raw ? v : Uri.EscapeDataString(v)));
            }
            if (query.Count > 0)
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", query);
            return url;
        }

        /// <summary>
        /// Body template with placeholders filled; without one, Body parameters as JSON (for a
        /// JSON content type or request format) or as form fields; a write with neither sends
        /// the request's InputDocument.
        /// </summary>
        string BuildBody(List<IApiParameter> merged, BuildRequestArgs args, ApiDataRequest request)
        {
            if (!string.IsNullOrEmpty(Body))
                return TreatBodyAsDirectValue ? Body : Replace(Body, merged, args, false);

            var bodyParams = merged.Where(p => p.Type == ApiParameterType.Body && !string.IsNullOrEmpty(ValueOf(p))).ToList();
            if (bodyParams.Count > 0)
            {
                if (ContentType == HttpRequestContentType.ApplicationJson || RequestFormat == ApiDataFormat.Json)
                    return "{" + string.Join(",", bodyParams.Select(p => JsonHelper.EscapeForJson(string.IsNullOrEmpty(p.Key) ? p.Name : p.Key) + ":" + (p.Raw ? ValueOf(p) : JsonHelper.EscapeForJson(ValueOf(p))))) + "}";
                return string.Join("&", bodyParams.Select(p => WebUtil.UrlEncode(string.IsNullOrEmpty(p.Key) ? p.Name : p.Key) + "=" + WebUtil.UrlEncode(ValueOf(p))));
            }
            if (request != null && request.IsWrite) return request.InputDocument;
            return null;
        }

        static string ValueOf(IApiParameter p)
        {
            return p.GetValueWithFunctionApplied(p.GetValueOrDefault());
        }

        static string Replace(string text, List<IApiParameter> parameters, BuildRequestArgs args, bool forUrl)
        {
            return ApiCommon.ReplacePlaceholders(text, name =>
            {
                var p = parameters == null ? null : parameters.LastOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && !x.NoPlaceholder
                    && x.Type != ApiParameterType.Query && x.Type != ApiParameterType.Header && x.Type != ApiParameterType.Property);
                if (p != null)
                {
                    string v = ValueOf(p) ?? "";
                    return forUrl && !p.Raw ? Uri.EscapeDataString(v) : v;
                }
                if (args != null && args.ParentRow != null && args.ParentRow.ContainsKey(name))
                {
                    string v = Convert.ToString(args.ParentRow.GetValueSafe(name), CultureInfo.InvariantCulture) ?? "";
                    return forUrl ? Uri.EscapeDataString(v) : v;
                }
                return null;
            });
        }

        /// <summary>
        /// Adds copies of source to merged. A name already there takes the new value (declared
        /// parameters keep their other settings); with declare a new name keeps its settings,
        /// otherwise an unknown value parameter is added as it is.
        /// </summary>
        static void MergeInto(List<IApiParameter> merged, IEnumerable<IApiParameter> source, bool declare)
        {
            if (source == null) return;
            foreach (var p in source)
            {
                int idx = merged.FindIndex(x => string.Equals(x.Name, p.Name, StringComparison.OrdinalIgnoreCase));
                if (idx >= 0 && !declare)
                {
                    var copy = (IApiParameter)merged[idx].Clone();
                    copy.Value = p.Value;
                    merged[idx] = copy;
                }
                else
                {
                    if (idx >= 0) merged.RemoveAt(idx);
                    merged.Add((IApiParameter)p.Clone());
                }
            }
        }

        #endregion

        #region Settings XML

        public override void Load(XmlNode nd)
        {
            base.Load(nd);
            foreach (XmlNode child in ApiConfig.ChildElements(nd, "OutputColumns", "Column"))
                OutputColumns.Add(ApiConfig.LoadObject(new ApiColumn(Config) { Parent = this }, child));
            foreach (XmlNode child in ApiConfig.ChildElements(nd, "InputColumns", "Column"))
                InputColumns.Add(ApiConfig.LoadObject(new ApiColumn(Config) { Parent = this }, child));
            foreach (XmlNode child in nd.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == "EndPoint")
                {
                    ChildEndPoint = ApiConfig.LoadObject(new ApiEndPoint(Config) { Parent = this }, child);
                    break;
                }
            }
        }

        public override void Save(XmlNode element)
        {
            base.Save(element);
            ApiConfig.SaveList(element, "OutputColumns", "Column", OutputColumns);
            ApiConfig.SaveList(element, "InputColumns", "Column", InputColumns);
            if (ChildEndPoint is ApiObject)
            {
                XmlElement child = element.OwnerDocument.CreateElement("EndPoint");
                element.AppendChild(child);
                ((ApiObject)ChildEndPoint).SaveSettings(child);
            }
        }

        #endregion
    }
}
