/*
 * Lets an object carry its examples as one settable string.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiExamples
    {
        string Examples { get; set; }
    }
}
