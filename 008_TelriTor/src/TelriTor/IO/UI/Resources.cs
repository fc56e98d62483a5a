namespace TelriTor.IO.UI
{
    /// <summary>
    /// Help texts of the connection control. The text is not in the sources: each is blank, so
    /// its help dialog shows only the fixed trailer.
    /// </summary>
    internal static class Resources
    {
        internal const string PCMD_IO_004 = "";
    }
}
