/*
 * Holds the state of a table-driven scanner and LALR parser over a TextReader. That state is a
 * character buffer with line tracking, the current token, a two-slot lookahead, a fixed 256-entry
 * parse stack, and comment collection. The constructor needs a GoldTableReader, whose CurrentState
 * and CurrentSymbol seed the bottom stack entry. Token properties expose either a span in the
 * buffer or its text. Value reads the current token while depth is Unset and the top stack item
 * otherwise.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	internal sealed partial class Scanner
	{
		private const int BufferSize = 4096;

		private const char NullChar = '\0';

		private const int LookaheadSize = 2;

		private const int StackSize = 256;

		private const int Unset = -1;

		private GoldTableReader language;

		private TextReader source;

		private char[] buffer;

		private int bufferSize;

		private int bufferStart;

		private int bufferPosition;

		private int bufferLength;

		private int lineStart;

		private int lineLength;

		private int commentDepth;

		private StringBuilder commentBuilder;

		private ParseListener handler;

		private TokenState token;

		private TokenState[] lookahead;

		private int lookaheadCount;

		private StackItem[] stack;

		private int stackTop;

		private ParseState state;

		private int depth;

		private Symbol[] expectedSymbols;

		private bool trimWhitespace = true;

		private int lineNumber = 1;

		public Scanner(TextReader tr, GoldTableReader language)
		{
			if (tr == null)
			{
				throw new ArgumentNullException(StringLookup.aew(355769));
			}
			if (language == null)
			{
				throw new ArgumentNullException(StringLookup.aew(355790));
			}
			this.source = tr;
			this.bufferSize = Scanner.BufferSize;
			// One slot more than BufferSize is allocated.
			this.buffer = new char[this.bufferSize + 1];
			// Unset means the current line's end is not known yet, so CurrentText ends at
			// bufferPosition.
			this.lineLength = Scanner.Unset;
			this.ResetBuffer();
			this.lookahead = new TokenState[Scanner.LookaheadSize];
			this.stack = new StackItem[Scanner.StackSize];
			this.language = language;
			// The bottom stack item pairs the reader's current state with its current symbol;
			// stackTop starts at 0.
			this.state = this.language.CurrentState;
			StackItem item = default(StackItem);
			item.Token.Symbol = this.language.CurrentSymbol;
			item.State = this.state;
			this.stack[this.stackTop] = item;
			// While depth is Unset, Value works on the current token instead of the stack.
			this.depth = Scanner.Unset;
		}

		public GoldTableReader Reader
		{
			get
			{
				return this.language;
			}
		}

		public bool TrimWhitespace
		{
			get
			{
				return this.trimWhitespace;
			}
			set
			{
				this.trimWhitespace = value;
			}
		}

		public TextReader Source
		{
			get
			{
				return this.source;
			}
		}

		/// <summary>
		/// Absolute offset in the source: with bufferStart 4096 and bufferPosition 10 it is 4106.
		/// </summary>
		public int Position
		{
			get
			{
				return this.bufferPosition + this.bufferStart;
			}
		}

		public int LineNumber
		{
			get
			{
				return this.lineNumber;
			}
		}

		/// <summary>
		/// One-based: a position equal to lineStart gives column 1.
		/// </summary>
		public int ColumnNumber
		{
			get
			{
				return this.bufferPosition - this.lineStart + 1;
			}
		}

		public string CurrentText
		{
			get
			{
				// lineStart can lie before the buffer's start, so it is clamped to 0 and the
				// length shortened by the dropped part. With lineStart -5 and lineLength 20, start
				// is 0 and length 15.
				int start = Math.Max(this.lineStart, 0);
				int length = (this.lineLength != Scanner.Unset) ? (this.lineLength - (start - this.lineStart)) : (this.bufferPosition - start);
				string result;
				if (length > 0)
				{
					result = new string(this.buffer, start, length);
				}
				else
				{
					result = string.Empty;
				}
				return result;
			}
		}

		public ParseListener Handler
		{
			get
			{
				return this.handler;
			}
			set
			{
				this.handler = value;
			}
		}

		public Symbol CurrentSymbol
		{
			get
			{
				return this.token.Symbol;
			}
			set
			{
				this.token.Symbol = value;
			}
		}

		/// <summary>
		/// Built once from the buffer and cached in the token. token.start is absolute, so
		/// bufferStart is subtracted: start 4106 with bufferStart 4096 reads from index 10. The
		/// setter replaces the cached text.
		/// </summary>
		public string Lexeme
		{
			get
			{
				if (this.token.lexeme == null)
				{
					string lexeme;
					if (this.token.length <= 0)
					{
						lexeme = string.Empty;
					}
					else
					{
						lexeme = new string(this.buffer, this.token.start - this.bufferStart, this.token.length);
					}
					this.token.lexeme = lexeme;
				}
				return this.token.lexeme;
			}
			set
			{
				this.token.lexeme = value;
			}
		}

		public int TokenStart
		{
			get
			{
				return this.token.start;
			}
			set
			{
				this.token.start = value;
			}
		}

		public int TokenLength
		{
			get
			{
				return this.token.length;
			}
			set
			{
				this.token.length = value;
			}
		}

		public int TokenLine
		{
			get
			{
				return this.token.line;
			}
			set
			{
				this.token.line = value;
			}
		}

		public int TokenColumn
		{
			get
			{
				return this.token.column;
			}
			set
			{
				this.token.column = value;
			}
		}

		/// <summary>
		/// The target switches on depth, so the same property reads and writes either the scanned
		/// token or the item on top of the stack.
		/// </summary>
		public object Value
		{
			get
			{
				object result;
				if (this.depth == Scanner.Unset)
				{
					result = this.token.value;
				}
				else
				{
					result = this.stack[this.stackTop].Token.value;
				}
				return result;
			}
			set
			{
				if (this.depth == Scanner.Unset)
				{
					this.token.value = value;
				}
				else
				{
					this.stack[this.stackTop].Token.value = value;
				}
			}
		}

		/// <summary>
		/// For terminals, tab, line feed and carriage return are replaced by lookup strings, other
		/// characters below space are dropped, and the rest are copied. Nonterminals use
		/// Symbol.ToString.
		/// </summary>
		public string Literal
		{
			get
			{
				string result;
				if (this.token.Symbol.symbolType != SymbolType.Terminal)
				{
					result = this.token.Symbol.ToString();
				}
				else
				{
					StringBuilder stringBuilder = new StringBuilder(this.token.length);
					for (int i = 0; i < this.token.length; i++)
					{
						char c = this.buffer[this.token.start - this.bufferStart + i];
						if (c < ' ')
						{
							char c2 = c;
							if (c2 != '\t')
							{
								if (c2 != '\n')
								{
									if (c2 == '\r')
									{
										stringBuilder.Append(StringLookup.aew(355735));
									}
								}
								else
								{
									stringBuilder.Append(StringLookup.aew(355726));
								}
							}
							else
							{
								stringBuilder.Append(StringLookup.aew(355717));
							}
						}
						else
						{
							stringBuilder.Append(c);
						}
					}
					result = stringBuilder.ToString();
				}
				return result;
			}
		}

		public ParseState ParserState
		{
			get
			{
				return this.state;
			}
		}

		public Production CurrentProduction
		{
			get
			{
				return this.stack[this.stackTop].Production;
			}
		}

		public int StackDepth
		{
			get
			{
				return this.depth;
			}
		}

		/// <summary>
		/// Reads further input to collect the comment, so the scanner's position moves.
		/// commentBuilder exists only during the read so that the read methods can append to it.
		/// Without a symbol or a comment kind, the result is empty.
		/// </summary>
		public string CommentText
		{
			get
			{
				if (this.token.Symbol != null)
				{
					switch (this.token.Symbol.symbolType)
					{
					case SymbolType.CommentStart:
					{
						this.commentBuilder = new StringBuilder();
						this.ReadBlockComment();
						string blockText = this.commentBuilder.ToString();
						this.commentBuilder = null;
						return blockText;
					}
					case SymbolType.CommentLine:
					{
						this.commentBuilder = new StringBuilder();
						// A line comment starts with the already-matched lexeme, then collects the
						// rest of the line.
						this.commentBuilder.Append(this.Lexeme);
						this.ReadLineComment();
						this.SkipToLineEnd();
						string lineText = this.commentBuilder.ToString();
						this.commentBuilder = null;
						return lineText;
					}
					}
				}
				return string.Empty;
			}
		}

		private enum TokenKind
		{
			None,
			Ignored,
			Terminal,
			Comment,
			Error,
			EndOfFile,
			Unknown
		}

		/// <summary>
		/// A struct, so the stack and lookahead hold copies and changes to one never show in
		/// another.
		/// </summary>
		private struct TokenState
		{
			internal Symbol Symbol;

			internal string lexeme;

			internal int start;

			internal int length;

			internal int line;

			internal int column;

			internal object value;
		}

		private struct StackItem
		{
			internal TokenState Token;

			internal ParseState State;

			internal Production Production;
		}
	}
}
