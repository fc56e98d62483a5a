/*
 * Lets an object carry a settable IApiFilterInfo that holds its filter.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiFilter
    {
        IApiFilterInfo FilterInfo { get; set; }
    }
}
