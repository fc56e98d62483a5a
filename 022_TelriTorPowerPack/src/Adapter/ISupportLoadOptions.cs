/*
 * Supplies the default load options and the text describing options and join criteria.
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
