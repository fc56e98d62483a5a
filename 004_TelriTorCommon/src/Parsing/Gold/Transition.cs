/*
 * One table transition, holding a state index, a symbol, a ParserAction and a target index, all
 * set in the constructor; Target stays writable inside the assembly.
 */
using System;
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	internal class Transition
	{
		private int stateIndex;

		private Symbol symbol;

		private ParserAction action;

		internal int Target;

		/// <summary>
		/// The character argument fills StateIndex, and actionIndex fills Target and TargetIndex.
		/// </summary>
		public Transition(int character, Symbol symbol, ParserAction action, int actionIndex)
		{
			this.stateIndex = character;
			this.symbol = symbol;
			this.action = action;
			this.Target = actionIndex;
		}

		public int StateIndex
		{
			get
			{
				return this.stateIndex;
			}
		}

		public Symbol Symbol
		{
			get
			{
				return this.symbol;
			}
		}

		public ParserAction Action
		{
			get
			{
				return this.action;
			}
		}

		public int TargetIndex
		{
			get
			{
				return this.Target;
			}
		}
	}
}
