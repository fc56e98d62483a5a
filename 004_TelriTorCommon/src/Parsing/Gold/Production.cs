/*
 * One grammar rule, made of a head nonterminal and the ordered symbols it reduces, with an index
 * and a text rendering of head, separator and body.
 */
using System;
using System.Linq;
using System.Text;
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	internal class Production
	{
		private int index;

		internal Symbol head;

		internal Symbol[] symbols;

		internal bool isUnitRule;

		public Production(int index, Symbol head, Symbol[] reduction)
		{
			this.index = index;
			this.head = head;
			this.symbols = reduction;
			// A unit rule has exactly one body symbol, and that symbol is a nonterminal, e.g. head
			// <A> with body <B>. An empty body or a lone terminal is not a unit rule.
			this.isUnitRule = (reduction.Length == 1 && reduction[0].SymbolType == SymbolType.NonTerminal);
		}

		public int Index
		{
			get
			{
				return this.index;
			}
		}

		public Symbol Head
		{
			get
			{
				return this.head;
			}
		}

		public string HeadText
		{
			get
			{
				// Uses the head's Name rather than Symbol.ToString, so the result is always
				// wrapped in angle brackets whatever the head's type.
				return '<' + this.head.Name?.ToString() + '>';
			}
		}

		public int Length
		{
			get
			{
				return this.symbols.Length;
			}
		}

		public Symbol this[int index]
		{
			get
			{
				return this.symbols[index];
			}
		}

		public bool IsUnitRule
		{
			get
			{
				return this.isUnitRule;
			}
		}

		/// <summary>
		/// Body symbols rendered through Symbol.ToString and joined by single spaces with no
		/// trailing space. An empty body gives an empty string.
		/// </summary>
		public string SymbolsText
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < this.symbols.Length; i++)
				{
					stringBuilder.Append(this.symbols[i].ToString());
					if (i < this.symbols.Length - 1)
					{
						stringBuilder.Append(' ');
					}
				}
				return stringBuilder.ToString();
			}
		}

		public override string ToString()
		{
			// A lookup string separates head and body.
			return this.HeadText + StringLookup.aew(355805) + this.SymbolsText;
		}
	}
}
