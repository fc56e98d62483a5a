/*
 * Declares an API example: a settable code string plus a read-only ExampleInfo.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiExample : IApiObject
    {
        string Code { get; set; }
        ExampleInfo ExampleInfo { get; }
    }
}
