/*
 * Pairs a state number with a symbol and a SparseTable of per-symbol data. The constructor's index
 * fills State, head fills Lookahead (also exposed as Symbol), and handle fills Data.
 */
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	internal class StackEntry
	{
		private int state;

		internal Symbol Lookahead;

		internal SparseTable Data;

		public StackEntry(int index, Symbol head, SparseTable handle)
		{
			this.state = index;
			this.Lookahead = head;
			this.Data = handle;
		}

		public int State
		{
			get
			{
				return this.state;
			}
		}

		public Symbol Symbol
		{
			get
			{
				return this.Lookahead;
			}
		}
	}
}
