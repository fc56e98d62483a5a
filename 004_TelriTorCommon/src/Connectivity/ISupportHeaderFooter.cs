/*
 * Header and footer text at two levels, per row and per document. Each level has its own Use flag.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportHeaderFooter
    {
        bool UseRowLevelHeaderFooter { get; set; }
        string RowHeader { get; set; }
        string RowFooter { get; set; }

        bool UseDocLevelHeaderFooter { get; set; }
        string DocumentHeader { get; set; }
        string DocumentFooter { get; set; }
    }
}
