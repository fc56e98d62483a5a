/*
 * Describes a metadata request with URL, template, body, headers, method, fields, filters and the
 * expected response content type.
 */
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    public interface ISupportMetaUrl
    {
        string MetaUrl { get; set; }
        string MetaTemplate { get; set; }
        string MetaBody { get; set; }
        string MetaHeaders { get; set; }
        string MetaMethod { get; set; }
        string MetaFields { get; set; }
        string MetaFilters { get; set; }
        HttpResponseContentType MetaContentType { get; set; }
    }
}
