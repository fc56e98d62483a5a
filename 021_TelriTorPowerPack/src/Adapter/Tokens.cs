namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Pieces of a destination's default load-options text (written from its caller): options are
    /// Key=value pairs ended by ';', one to a line, as the load options are read
    /// (CommonUtil.GetConnectionStringLookup).
    /// </summary>
    internal static class Tokens
    {
        public const string MULTILINE = "";
        public const string KEY = "Key";
        public const string EQ = ";";
        public const string NEWLINE = "\r\n";
    }
}
