/*
 * One LALR state, holding its index, the symbol transitions it was built with, and the action
 * transitions exposed through Transitions. Count measures only the symbol transitions.
 */
using System;

namespace Parsing.Gold
{
	internal class ParseState
	{
		private int index;

		private Transition[] symbolTransitions;

		internal Transition[] Transitions;

		public ParseState(int index, Transition[] symbols, Transition[] lalrActions)
		{
			this.index = index;
			this.symbolTransitions = symbols;
			this.Transitions = lalrActions;
		}

		public int Index
		{
			get
			{
				return this.index;
			}
		}

		public int Count
		{
			get
			{
				return this.symbolTransitions.Length;
			}
		}
	}
}
