/*
 * An API object with a settable URL string and a Hidden flag.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiUrl : IApiObject, ISupportApiHidden
    {
        string Url { get; set; }
    }
}
