namespace TelriTor.Common
{
    /// <summary>
    /// Constants shared by the products.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Invariant format of stored timestamps (e.g. when a token was created): sortable, to the
        /// millisecond.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    }
}
