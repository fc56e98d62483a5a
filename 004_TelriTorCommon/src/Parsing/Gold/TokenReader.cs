/*
 * Serves an in-memory list of QueryToken objects through a forward cursor. Read returns the next
 * token and advances, or null at the end. PickNext peeks by reading and stepping back, and Undo
 * steps back one place but never below zero. Read(true) turns the end-of-list null into a
 * ParseException.
 */
using System.Collections.Generic;
using TelriTor.Common.Parser.Query;

namespace Parsing.Gold
{
	internal class TokenReader : ITokenReader
	{
		private int position;

		private List<QueryToken> tokens;

		public TokenReader()
		{
			this.tokens = new List<QueryToken>();
		}

		internal void Add(QueryToken token)
		{
			this.tokens.Add(token);
		}

		public void Undo()
		{
			this.position--;
			if (this.position < 0)
			{
				this.position = 0;
			}
		}

		/// <summary>
		/// Never advances. It returns the next token only if its symbol name equals exactSymbol
		/// exactly, and null otherwise.
		/// </summary>
		public QueryToken PickNextExact(string exactSymbol)
		{
			QueryToken queryToken = this.PickNext();
			QueryToken result;
			if (queryToken != null && queryToken.Symbol.Name == exactSymbol)
			{
				result = queryToken;
			}
			else
			{
				result = null;
			}
			return result;
		}

		public QueryToken PickNext()
		{
			QueryToken queryToken = this.Read();
			// Undo only after a real read, because at the end Read leaves the position unchanged.
			if (queryToken != null)
			{
				this.Undo();
			}
			return queryToken;
		}

		public QueryToken Read(bool throwIfNotFound)
		{
			QueryToken queryToken = this.Read();
			if (throwIfNotFound && queryToken == null)
			{
				throw new ParseException(StringLookup.aew(355655));
			}
			return queryToken;
		}

		public QueryToken Read()
		{
			QueryToken result;
			if (this.position == this.tokens.Count)
			{
				result = null;
			}
			else
			{
				result = this.tokens[this.position++];
			}
			return result;
		}
	}
}
