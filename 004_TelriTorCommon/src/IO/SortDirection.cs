namespace TelriTor.Common
{
    /// <summary>
    /// Sort order of a file listing.
    /// </summary>
    public enum SortDirection
    {
        Ascending,
        Descending,
        /// <summary>
        /// The same as Descending.
        /// </summary>
        Desc = Descending
    }
}
