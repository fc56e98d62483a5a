/*
 * Lets an object be marked hidden through one settable flag.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiHidden
    {
         bool Hidden { get; set; }
    }
}
