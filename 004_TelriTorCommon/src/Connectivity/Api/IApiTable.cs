/*
 * Declares an API table that names its lookup, insert, update, delete, upsert and select endpoints
 * as strings. GetWriteEndpoint resolves an endpoint for a write mode, and its safe flag defaults
 * to false.
 */
using TelriTor.Common.Connectivity.OAuth;

namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiTable : IApiObject, ISupportApiFilter, ISupportApiExpand, ISupportApiParameters
    {
        string LookupEndPoint { get; set; }
        string InsertEndPoint { get; set; }
        string UpdateEndPoint { get; set; }
        string DeleteEndPoint { get; set; }
        string UpsertEndPoint { get; set; }
        string SelectEndPoint { get; set; }

        IApiEndPoint GetWriteEndpoint(ApiDataWriteMode writeMode, bool safe=false);
    }
}
