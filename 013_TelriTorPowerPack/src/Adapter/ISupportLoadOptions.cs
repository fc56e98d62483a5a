/*
 * Contract exposing read-only default load options text and descriptions for load options and join
 * criteria.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportLoadOptions
    {
        string DefaultLoadOptions
        { get; }
        string LoadOptionsDescription
        { get; }
        string JoinCriteriaDescription
        { get; }
    }
}
