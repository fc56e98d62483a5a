/*
 * Declares a contract exposing default load options and description texts.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportLoadOptions
    {
        string DefaultLoadOptions { get; }
        string LoadOptionsDescription { get; }
        string JoinCriteriaDescription { get; }

    }
}
