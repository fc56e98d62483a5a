namespace TelriTor.Common
{
    /// <summary>
    /// Delimiters that text settings use around placeholders and names.
    /// </summary>
    public static class StringDelimiters
    {
        public const string CurlyBracketOpen = "{";
        public const string CurlyBracketClose = "}";
    }
}
