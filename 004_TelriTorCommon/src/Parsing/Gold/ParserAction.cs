namespace Parsing.Gold
{
    /// <summary>
    /// What an LALR table edge does, numbered as the grammar tables number it.
    /// </summary>
    internal enum ParserAction
    {
        Shift = 1,
        Reduce = 2,
        Goto = 3,
        Accept = 4
    }
}
