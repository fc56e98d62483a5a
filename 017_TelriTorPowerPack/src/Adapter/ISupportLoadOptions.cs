/*
 * Exposes default load options and text describing the options and join criteria.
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
