using System.IO;
using Parsing.Gold;
using TelriTor.Common.Parser.Query.Engine;

namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// Splits a query into tokens with the compiled grammar tables in grammerFile. Whitespace is
    /// dropped; comment tokens are kept for the parser to skip.
    /// </summary>
    public static class TokenReaderFactory
    {
        public static ITokenReader CreateTokenReader(string query, string grammerFile)
        {
            GoldTableReader language;
            // The grammar file is read whole and closed before scanning starts.
            using (var file = new BinaryReader(File.OpenRead(grammerFile)))
            {
                language = new GoldTableReader(file);
            }
            // This catches a file without the table header, or one whose records stop early.
            if (!language.IsValid)
                throw new ParseException("Invalid grammar file [" + grammerFile + "]");

            // A null query scans as empty and yields no tokens.
            var scanner = new Scanner(new StringReader(query ?? string.Empty), language);
            var reader = new TokenReader();
            while (true)
            {
                Symbol symbol = scanner.ReadToken();
                // The End symbol is never added to the reader.
                if (symbol == null || symbol.SymbolType == SymbolType.End)
                    break;
                // Whitespace is dropped only when the scanner trims it.
                if (symbol.SymbolType == SymbolType.Whitespace && scanner.TrimWhitespace)
                    continue;

                var token = new QueryToken(symbol)
                {
                    Text = scanner.Lexeme,
                    LineNumber = scanner.TokenLine,
                    LinePosition = scanner.TokenColumn,
                    Length = scanner.TokenLength
                };
                // An error token stops the whole read. Tokens read before it are discarded, and
                // its position goes into the exception.
                if (symbol.SymbolType == SymbolType.Error)
                {
                    throw new ParseException("Unexpected character '" + token.Text + "' at line " + token.LineNumber + ", column " + token.LinePosition)
                    {
                        LineNumber = token.LineNumber,
                        LinePosition = token.LinePosition,
                        TokenLength = token.Length
                    };
                }
                reader.Add(token);
            }
            return reader;
        }
    }
}
