/*
 * Supplies default load-option text and help text for load options and join criteria.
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
