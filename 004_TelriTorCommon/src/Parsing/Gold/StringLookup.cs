namespace Parsing.Gold
{
    /// <summary>
    /// The engine's hidden strings live in the same table as A.af; this hands the lookups on to it.
    /// </summary>
    internal static class StringLookup
    {
        internal static string aew(int id)
        {
            return A.af.aew(id);
        }
    }
}
