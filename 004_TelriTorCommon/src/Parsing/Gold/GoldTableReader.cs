/*
 * Holds the tables of a grammar loaded from a binary file: header metadata, symbols, character
 * sets, productions, stack entries and LALR parse states. It also holds the current symbol, entry
 * and state positions. The constructor rejects a null reader and calls ReadTables immediately, so
 * loading happens during construction. The enums give the byte codes that identify record types
 * and entry kinds in the file.
 */
using System;
using System.IO;
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	internal partial class GoldTableReader
	{
		/// <summary>
		/// Expected header text of a table file.
		/// </summary>
		public const string HeaderSignature = "GOLD Parser Tables/v1.0";

		private string version;

		private string name;

		private string about;

		private string author;

		private int currentSymbolIndex;

		private bool isValid;

		private Symbol[] symbols;

		private string[] characterSets;

		internal Production[] Productions;

		internal StackEntry[] StackEntries;

		internal ParseState[] States;

		internal int StateCount;

		internal StackEntry current;

		internal int currentStateIndex;

		private BinaryReader reader;

		private int initialDfaState;

		internal Symbol StartSymbol;

		internal Symbol EndSymbol;

		public GoldTableReader(BinaryReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException(StringLookup.aew(355704));
			}
			this.reader = reader;
			this.ReadTables();
		}

		public string Version
		{
			get
			{
				return this.version;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public string About
		{
			get
			{
				return this.about;
			}
		}

		public string Author
		{
			get
			{
				return this.author;
			}
		}

		/// <summary>
		/// Indexes symbols with currentSymbolIndex; the Scanner puts this symbol at the bottom of
		/// its parse stack.
		/// </summary>
		public Symbol CurrentSymbol
		{
			get
			{
				return this.symbols[this.currentSymbolIndex];
			}
		}

		public bool IsValid
		{
			get
			{
				return this.isValid;
			}
		}

		public StackEntry CurrentEntry
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Indexes States with currentStateIndex; the Scanner takes it as its starting state.
		/// </summary>
		public ParseState CurrentState
		{
			get
			{
				return this.States[this.currentStateIndex];
			}
		}

		public Symbol LastSymbol
		{
			get
			{
				return this.EndSymbol;
			}
		}

		private enum RecordType
		{
			Empty = 0,
			Comment = 33,
			CharSet = 67,
			DfaState = 68,
			InitialState = 73,
			LalrState = 76,
			Production = 80,
			Rule = 82,
			SymbolRecord = 83,
			TableRecord = 84
		}

		private enum EntryKind
		{
			Reduce = 66,
			Error = 69,
			Initial = 73,
			Shift = 83,
			Accept = 98
		}

		/// <summary>
		/// Inclusive-looking Low/High pair of integers used while reading ranges.
		/// </summary>
		private struct Range
		{
			public int Low;

			public int High;
		}
	}
}
