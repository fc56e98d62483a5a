namespace TelriTor.Common
{
    /// <summary>
    /// How FileHelper.SearchReplace finds the text: plain text, plain text with escape codes
    /// expanded, or a regular expression.
    /// </summary>
    public enum SearchMode
    {
        CaseSensitive,
        Extended,
        RegularExpression
    }
}
