namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// Defines the token's character type
    /// </summary>
    public enum TokenType
    {
        Unknown,
        Id,
        Literal,
        /// <summary>
        /// Keyword is set to 4, so no member has the value 3.
        /// </summary>
        Keyword = 4,

    }
}
