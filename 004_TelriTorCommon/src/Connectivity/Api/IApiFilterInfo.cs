/*
 * An API object that carries one settable filter string.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiFilterInfo : IApiObject
    {
        string Filter { get; set; }
    }
}
