/*
 * An API object with a settable integer Order; it is the type IApiObject compares itself against.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiOrder:IApiObject
    {
        int Order { get; set; }
    }

    
}
