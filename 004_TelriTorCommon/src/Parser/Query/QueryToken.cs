/*
 * Carries one token from the parser: its grammar symbol plus the text, line, position and length
 * of the source it matched. The constructor rejects a null symbol and the setter is private, so
 * Name and SymbolType always have one to read. NameEquals and TextEquals ignore case, while
 * IsSymbol and IsLiteral compare symbol names exactly.
 */
using System;
using TelriTor.Common.Parser.Query.Engine;

namespace TelriTor.Common.Parser.Query
{
    public class QueryToken
    {
        private Symbol _symbol;
        private int _lineNumber;
        private int _linePosition;
        private int _length;
        private string _text;

        public QueryToken(Symbol symbol)
        {
            if (symbol == null)
            {
                throw new ArgumentNullException("symbol");
            }
            Symbol = symbol;
        }

        public Symbol Symbol
        {
            get { return _symbol; }
            private set { _symbol = value; }
        }

        public int LineNumber
        {
            get { return _lineNumber; }
            set { _lineNumber = value; }
        }

        public int LinePosition
        {
            get { return _linePosition; }
            set { _linePosition = value; }
        }

        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Name
        {
            get { return Symbol.Name; }
        }
        public SymbolType SymbolType
        {
            get { return Symbol.SymbolType; }
        }
        /// <summary>
        /// Renders as text and symbol name, e.g. 42 [IntegerLiteral]; a null Text leaves just the
        /// bracketed name.
        /// </summary>
        public override string ToString()
        {
            return Text + " [" + Symbol.Name + "]";
        }

        public bool NameEquals(string name)
        {
            return String.Equals(Name, name, StringComparison.OrdinalIgnoreCase);
        }

        public bool TextEquals(string text)
        {
            return String.Equals(Text, text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True for identifiers and for the literal kinds IsLiteral accepts.
        /// </summary>
        public bool IsLiteralOrSymbol()
        {
            return Name == ParserConsts.IdToken || IsLiteral();
        }

        public bool IsSymbol()
        {
            return Name == ParserConsts.IdToken;
        }

        /// <summary>
        /// Covers five literal names; GuidLiteral is not among them, so a GUID token is neither a
        /// literal nor a symbol here.
        /// </summary>
        public bool IsLiteral()
        {
            return Name == ParserConsts.IntegerLiteral ||
                   Name == ParserConsts.StringLiteral ||
                   Name == ParserConsts.RealLiteral ||
                   Name == ParserConsts.DateTimeLiteral ||
                   Name == ParserConsts.BoolLiteral;
        }
    }
}
