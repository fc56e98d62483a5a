namespace TelriTor.Common.Parser.Query.Engine
{
    /// <summary>
    /// The kind of a grammar symbol, numbered as the grammar tables number them.
    /// </summary>
    public enum SymbolType
    {
        NonTerminal = 0,
        Terminal = 1,
        Whitespace = 2,
        End = 3,
        CommentStart = 4,
        CommentEnd = 5,
        CommentLine = 6,
        Error = 7
    }
}
