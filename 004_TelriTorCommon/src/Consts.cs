namespace TelriTor.Common
{
    /// <summary>
    /// Constants shared by the products.
    /// </summary>
    public static class Consts
    {

        /// <summary>
        /// Product name, the caption of message boxes.
        /// </summary>
        public const string AppName = "TelriTor";

        /// <summary>
        /// Entry a list that loads on demand shows until it is loaded.
        /// </summary>
        public const string InitMsg = "<Click to load list>";

        /// <summary>
        /// Invariant format of stored timestamps (e.g. when a token was created): sortable, to the
        /// millisecond.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    }
}
