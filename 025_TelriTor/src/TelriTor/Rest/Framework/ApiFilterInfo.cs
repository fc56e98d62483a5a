using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// A filter (JSONPath for JSON responses) that a table applies to its endpoint's rows.
    /// </summary>
    public class ApiFilterInfo : ApiObject, IApiFilterInfo
    {
        public ApiFilterInfo(IApiConfig config) : base(config)
        {
        }

        public string Filter { get; set; }
    }
}
