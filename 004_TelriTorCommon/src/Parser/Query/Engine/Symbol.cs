/*
 * Represents one grammar symbol by index, name and SymbolType and renders it in grammar notation:
 * nonterminals in angle brackets, terminals with special characters quoted, and other kinds in
 * parentheses. The rendered text is computed on the first ToString call and cached.
 */
using System;
using System.Linq;
using System.Text;
using Parsing.Gold;

namespace TelriTor.Common.Parser.Query.Engine
{
	public class Symbol
	{
		private const string SpecialCharacters = "|-+*?()[]{}<>!";

		internal int index;

		private string name;

		/// <summary>
		/// Cache for ToString; null until first use, and never reset because the name and type do
		/// not change.
		/// </summary>
		private string text;

		internal SymbolType symbolType;

		public Symbol(int index, string name, SymbolType symbolType)
		{
			this.index = index;
			this.name = name;
			this.symbolType = symbolType;
		}

		public int Index
		{
			get
			{
				return this.index;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public SymbolType SymbolType
		{
			get
			{
				return this.symbolType;
			}
		}

		public override string ToString()
		{
			if (this.text == null)
			{
				switch (this.SymbolType)
				{
				case SymbolType.NonTerminal:
					this.text = '<' + this.Name + '>';
					break;
				case SymbolType.Terminal:
					this.text = Symbol.FormatTerminal(this.Name);
					break;
				default:
					this.text = '(' + this.Name + ')';
					break;
				}
			}
			return this.text;
		}

		/// <summary>
		/// Each character from the lookup set, and each double quote, is wrapped in single quotes,
		/// so a plus sign in the name becomes '+'. A single quote is replaced by a lookup string,
		/// and all other characters pass through.
		/// </summary>
		private static string FormatTerminal(string text)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\'')
				{
					stringBuilder.Append(StringLookup.aew(122039));
				}
				else
				{
					if (Symbol.IsSpecialCharacter(c) || c == '"')
					{
						stringBuilder.Append(new char[]
						{
							'\'',
							c,
							'\''
						});
					}
					else
					{
						stringBuilder.Append(c);
					}
				}
			}
			return stringBuilder.ToString();
		}

		private static bool IsSpecialCharacter(char c)
		{
			return StringLookup.aew(355816).IndexOf(c) >= 0;
		}
	}
}
