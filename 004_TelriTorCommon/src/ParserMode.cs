namespace TelriTor.Common
{
    /// <summary>
    /// The kind of text a parser task reads: ParserFactory creates the matching setting and
    /// mapping for each.
    /// </summary>
    public enum ParserMode
    {
        Json,
        Xml,
        RegX
    }
}
