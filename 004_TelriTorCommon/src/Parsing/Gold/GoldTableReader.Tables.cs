using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TelriTor.Common.Parser.Query.Engine;

namespace Parsing.Gold
{
	/// <summary>
	/// Reads the compiled grammar tables: a header string, then records. Each record is the byte
	/// 'M', an entry count and the entries; each entry is a type byte (RecordType / EntryKind
	/// codes) and its value. The first entry names the record.
	/// </summary>
	internal partial class GoldTableReader
	{
		private const byte MultiTypeRecord = 77;

		private Symbol errorSymbol;

		/// <summary>
		/// The symbol given to input that no token matches.
		/// </summary>
		internal Symbol ErrorSymbol
		{
			get
			{
				return this.errorSymbol;
			}
		}

		private void ReadTables()
		{
			// A file without the expected header is no table file: IsValid stays false.
			if (this.ReadString() != HeaderSignature)
			{
				return;
			}
			int startSymbolIndex = 0;
			Stream stream = this.reader.BaseStream;
			while (stream.Position < stream.Length)
			{
				if (this.reader.ReadByte() != MultiTypeRecord)
				{
					return;
				}
				object[] entries = new object[this.reader.ReadUInt16()];
				for (int i = 0; i < entries.Length; i++)
				{
					entries[i] = this.ReadEntry();
				}
				switch ((RecordType)Convert.ToInt32(entries[0]))
				{
				case RecordType.Production:
					this.name = (string)entries[1];
					this.version = (string)entries[2];
					this.author = (string)entries[3];
					this.about = (string)entries[4];
					startSymbolIndex = (int)entries[6];
					break;
				case RecordType.TableRecord:
					this.symbols = new Symbol[(int)entries[1]];
					this.characterSets = new string[(int)entries[2]];
					this.Productions = new Production[(int)entries[3]];
					this.StackEntries = new StackEntry[(int)entries[4]];
					this.StateCount = (int)entries[5];
					this.States = new ParseState[this.StateCount];
					break;
				case RecordType.CharSet:
					this.characterSets[(int)entries[1]] = (string)entries[2];
					break;
				case RecordType.SymbolRecord:
				{
					Symbol symbol = new Symbol((int)entries[1], (string)entries[2], (SymbolType)(int)entries[3]);
					this.symbols[symbol.Index] = symbol;
					break;
				}
				case RecordType.Rule:
				{
					Symbol[] body = new Symbol[entries.Length - 4];
					for (int i = 0; i < body.Length; i++)
					{
						body[i] = this.symbols[(int)entries[4 + i]];
					}
					int index = (int)entries[1];
					this.Productions[index] = new Production(index, this.symbols[(int)entries[2]], body);
					break;
				}
				case RecordType.InitialState:
					this.initialDfaState = (int)entries[1];
					this.currentStateIndex = (int)entries[2];
					break;
				case RecordType.DfaState:
					this.ReadDfaState(entries);
					break;
				case RecordType.LalrState:
					this.ReadLalrState(entries);
					break;
				}
			}
			this.currentSymbolIndex = startSymbolIndex;
			this.StartSymbol = this.symbols[startSymbolIndex];
			foreach (Symbol symbol in this.symbols)
			{
				if (symbol.SymbolType == SymbolType.End && this.EndSymbol == null)
				{
					this.EndSymbol = symbol;
				}
				if (symbol.SymbolType == SymbolType.Error && this.errorSymbol == null)
				{
					this.errorSymbol = symbol;
				}
			}
			this.current = this.StackEntries[this.initialDfaState];
			this.isValid = true;
		}

		/// <summary>
		/// index, accepts, accepted symbol, reserved, then (character set, target, reserved) per
		/// edge. Every character of an edge's set leads to its target state.
		/// </summary>
		private void ReadDfaState(object[] entries)
		{
			int index = (int)entries[1];
			Symbol accept = (bool)entries[2] ? this.symbols[(int)entries[3]] : null;
			SparseTable edges = new SparseTable();
			for (int i = 5; i + 1 < entries.Length; i += 3)
			{
				foreach (char c in this.characterSets[(int)entries[i]])
				{
					edges[c] = (int)entries[i + 1];
				}
			}
			edges.IsFrozen = true;
			this.StackEntries[index] = new StackEntry(index, accept, edges);
		}

		/// <summary>
		/// index, reserved, then (symbol, action, target, reserved) per action. Goto actions are
		/// the state's symbol transitions; the others are its LALR actions.
		/// </summary>
		private void ReadLalrState(object[] entries)
		{
			int index = (int)entries[1];
			List<Transition> gotos = new List<Transition>();
			List<Transition> actions = new List<Transition>();
			for (int i = 3; i + 2 < entries.Length; i += 4)
			{
				ParserAction action = (ParserAction)(int)entries[i + 1];
				Transition transition = new Transition(index, this.symbols[(int)entries[i]], action, (int)entries[i + 2]);
				if (action == ParserAction.Goto)
				{
					gotos.Add(transition);
				}
				else
				{
					actions.Add(transition);
				}
			}
			this.States[index] = new ParseState(index, gotos.ToArray(), actions.ToArray());
		}

		private object ReadEntry()
		{
			switch ((EntryKind)this.reader.ReadByte())
			{
			case EntryKind.Error:
				return null;
			case EntryKind.Reduce:
				return this.reader.ReadByte() == 1;
			case EntryKind.Accept:
				return (int)this.reader.ReadByte();
			case EntryKind.Initial:
				return (int)this.reader.ReadUInt16();
			case EntryKind.Shift:
				return this.ReadString();
			default:
				throw new InvalidDataException("Unknown entry type in grammar tables");
			}
		}

		/// <summary>
		/// A UTF-16 string ended by a zero character.
		/// </summary>
		private string ReadString()
		{
			StringBuilder sb = new StringBuilder();
			char c;
			while ((c = (char)this.reader.ReadUInt16()) != '\0')
			{
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
