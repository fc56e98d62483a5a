using System;
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	/// <summary>
	/// Reading of the input into tokens with the table's DFA. The buffer grows instead of sliding,
	/// so bufferStart stays 0 and buffer indexes equal input positions.
	/// </summary>
	internal sealed partial class Scanner
	{
		private void ResetBuffer()
		{
			this.bufferStart = 0;
			this.bufferPosition = 0;
			this.bufferLength = 0;
			this.lineStart = 0;
		}

		/// <summary>
		/// Reads the longest run of input that the DFA accepts and makes it the current token.
		/// At the end of input the token is the end symbol; a character that starts no token
		/// becomes a one-character error token.
		/// </summary>
		internal Symbol ReadToken()
		{
			this.token = default(TokenState);
			this.token.start = this.Position;
			this.token.line = this.lineNumber;
			this.token.column = this.ColumnNumber;
			if (!this.EnsureChars(1))
			{
				this.token.Symbol = this.language.LastSymbol;
				return this.token.Symbol;
			}
			StackEntry state = this.language.CurrentEntry;
			Symbol accepted = null;
			int acceptedLength = 0;
			int length = 0;
			while (this.EnsureChars(length + 1))
			{
				object target = state.Data[this.buffer[this.bufferPosition + length]];
				if (!(target is int))
				{
					break;
				}
				state = this.language.StackEntries[(int)target];
				length++;
				if (state.Symbol != null)
				{
					accepted = state.Symbol;
					acceptedLength = length;
				}
			}
			if (accepted == null)
			{
				accepted = this.language.ErrorSymbol;
				acceptedLength = 1;
			}
			this.token.Symbol = accepted;
			this.token.length = acceptedLength;
			this.Advance(acceptedLength);
			return accepted;
		}

		/// <summary>
		/// Reads tokens up to the end that closes the current block comment, nested openers
		/// included, and appends their text.
		/// </summary>
		private void ReadBlockComment()
		{
			this.commentBuilder.Append(this.Lexeme);
			this.commentDepth = 1;
			while (this.commentDepth > 0)
			{
				Symbol symbol = this.ReadToken();
				if (symbol == null || symbol.SymbolType == SymbolType.End)
				{
					break;
				}
				this.commentBuilder.Append(this.Lexeme);
				if (symbol.SymbolType == SymbolType.CommentStart)
				{
					this.commentDepth++;
				}
				else if (symbol.SymbolType == SymbolType.CommentEnd)
				{
					this.commentDepth--;
				}
			}
		}

		/// <summary>
		/// Appends the rest of the line, without its line break.
		/// </summary>
		private void ReadLineComment()
		{
			while (this.EnsureChars(1))
			{
				char c = this.buffer[this.bufferPosition];
				if (c == '\r' || c == '\n')
				{
					break;
				}
				this.commentBuilder.Append(c);
				this.Advance(1);
			}
		}

		/// <summary>
		/// Steps over the line break (\r\n, \n or \r) at the current position.
		/// </summary>
		private void SkipToLineEnd()
		{
			if (this.EnsureChars(1) && this.buffer[this.bufferPosition] == '\r')
			{
				this.Advance(1);
			}
			if (this.EnsureChars(1) && this.buffer[this.bufferPosition] == '\n')
			{
				this.Advance(1);
			}
		}

		private void Advance(int count)
		{
			for (int i = 0; i < count; i++)
			{
				char c = this.buffer[this.bufferPosition++];
				if (c == '\n')
				{
					this.lineNumber++;
					this.lineStart = this.bufferPosition;
				}
			}
		}

		/// <summary>
		/// Makes count characters from the current position available, reading more input and
		/// growing the buffer as needed. False when the input ends first.
		/// </summary>
		private bool EnsureChars(int count)
		{
			while (this.bufferLength < this.bufferPosition + count)
			{
				if (this.bufferLength == this.bufferSize)
				{
					char[] grown = new char[this.bufferSize * 2 + 1];
					Array.Copy(this.buffer, grown, this.bufferLength);
					this.buffer = grown;
					this.bufferSize *= 2;
				}
				int read = this.source.Read(this.buffer, this.bufferLength, this.bufferSize - this.bufferLength);
				if (read <= 0)
				{
					return false;
				}
				this.bufferLength += read;
			}
			return true;
		}
	}
}
