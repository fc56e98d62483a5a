/*
 * Lets an object carry free-form notes as one settable string.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiNotes
    {
        string Notes { get; set; }
    }
}
