namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Separator between the key=value pairs of a connection string (the one CommonUtil.AddPair
    /// writes).
    /// </summary>
    public static class CommonDefs
    {
        public const char PROP_TOKENS_SEP_CHAR = ';';
    }
}
