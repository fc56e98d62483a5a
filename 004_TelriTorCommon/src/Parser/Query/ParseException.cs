using System;

namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// A query that does not follow the grammar; the position is that of the token at fault when
    /// one is known.
    /// </summary>
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message)
        {
        }

        public int LineNumber { get; set; }
        public int LinePosition { get; set; }
        public int TokenLength { get; set; }
    }
}
