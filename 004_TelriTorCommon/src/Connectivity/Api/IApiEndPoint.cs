/*
 * Declares an API endpoint: a URL-bearing object that also carries a filter, parameters, a
 * template, input and output columns and expansion through the interfaces it extends. It holds
 * request settings (method, body, headers, content type, formats) and response handling (failure
 * mode, custom error patterns, caching, row limits, metadata detection). It also holds write-side
 * layout (batch size, request size, document and row headers and footers). BuildRequest turns a
 * connection, parameter overrides and BuildRequestArgs into an HttpRequestInfo, and BuildUrl
 * builds only the URL from the same kind of input.
 */
using System.Collections.Generic;
using TelriTor.Common.Data;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiEndPoint : IApiUrl, ISupportApiFilter, ISupportApiParameters, ISupportApiTemplateParameters, ISupportApiTemplate, ISupportApiOutputColumns, ISupportApiInputColumns, ISupportApiExpand
    {
        bool DotAsPath { get; set; }
        IApiEndPoint RootEndPoint { get; }
        ApiDataFormat RequestFormat { get; set; }
        ApiDataFormat ResponseFormat { get; set; }
        bool AllowParamBindForLayoutMap { get; set; }
        bool DisableChildEndPoint { get; set; }
        string Method { get; set; }
        string Body { get; set; }
        bool TreatBodyAsDirectValue { get; set; }
        string Headers { get; set; }
        string OutputHeaders { get; set; }
        string Filter { get; set; }
        bool IncludeParentColumns { get; set; }
        bool WriteOnly { get; set; }
        int CachedTtl { get; set; }
        string CacheClearFor { get; set; }
        bool UseRawCache { get; set; }
        bool OutputDefaultColumnIfNoMeta { get; set; }
        ApiRequestFailureMode FailIf { get; set; }
        string FailIfExpression { get; set; }
        string CustomErrorRegexPatterns { get; set; }
        string CustomErrorTexts { get; set; }
        HttpRequestContentType ContentType { get; set; }
        /// <summary>
        /// request is optional and defaults to null. The three out lists are the parameters still
        /// to process, the overrides after merging and the template parameters, and C# requires an
        /// implementation to assign all three before it returns.
        /// </summary>
        HttpRequestInfo BuildRequest(IRestConnection connection, List<IApiParameter> parameterOverrides, out List<IApiParameter> listPropsParaToProcess
            , BuildRequestArgs args, out List<IApiParameter> parameterOverridesMerged, out List<IApiParameter> templateParameters,
            SqlDataRequest request = null);
        string BuildUrl(IRestConnection connection, List<IApiParameter> parameterValues, BuildRequestArgs args);
        IApiEndPoint ChildEndPoint { get; set; }
        string SkipEndPointIf { get; set; }
        int MaxRows { get; set; }
        int MetaScanRows { get; set; }
        bool NoOutputColumns { get; set; }
        bool IsSqlEndPoint { get; set; }
        ApiMetaDetectionOrder MetaDetectionOrder {get;set;}
        JsonOutputFormat JsonRowFormat { get; set; }
        bool HasVirtualColumnSupport { get; }
        string LayoutMap { get; set; }
        int BatchSize { get; set; }
        string MaxRequestSize { get; set; }
        bool IsMultiPart { get; set; }
        /// <summary>
        /// UseDocLevelHeaderFooter and UseRowLevelHeaderFooter have only getters; the header and
        /// footer text itself is in the settable DocumentHeader, DocumentFooter, RowHeader and
        /// RowFooter strings.
        /// </summary>
        bool UseDocLevelHeaderFooter { get; } 
        bool UseRowLevelHeaderFooter { get; }
        string DocumentHeader { get; set; }
        string DocumentFooter { get; set; }
        string RowHeader { get; set; }
        string RowFooter { get; set; }
        bool AllowHeaderRowAppendForNonEmptyFile { get; set; }
        
    }
}
