/*
 * Maps integer keys to objects through interchangeable storage behind one indexer. DenseStorage
 * keeps entries sorted by key and binary-searches them. SortedStorage scans its entries from the
 * highest key down. FilledStorage is a 256-slot array indexed directly. A new table starts with a
 * DenseStorage of capacity 32, and writes go through the storage's Store. Missing keys read as
 * null, except that FilledStorage returns its Sentinel for unfilled slots 0 to 255.
 */
using System.Linq;

namespace Parsing.Gold
{
	internal partial class SparseTable
	{
		private const int MaxFilledKey = 255;

		private const int InitialCapacity = 32;

		private const int GrowthSize = 32;

		private const int SortedThreshold = 12;

		private const int MaxKey = 2147483647;

		private bool isFrozen;

		private SparseStorage storage;

		public SparseTable()
		{
			this.storage = new DenseStorage(InitialCapacity);
		}

		public int Count
		{
			get
			{
				return this.storage.Count;
			}
		}

		public bool IsFrozen
		{
			get
			{
				return this.isFrozen;
			}
			set
			{
				// OnFrozenChanged runs before the flag changes, so during the call isFrozen still
				// holds the old value and the argument holds the new one.
				if (this.isFrozen != value)
				{
					this.OnFrozenChanged(value);
					this.isFrozen = value;
				}
			}
		}

		public object this[int symbolIndex]
		{
			get
			{
				return this.storage[symbolIndex];
			}
			set
			{
				this.storage.Store(symbolIndex, value);
			}
		}

		private struct Entry
		{
			internal int Key;

			internal object Value;

			internal Entry(int key, object value)
			{
				this.Key = key;
				this.Value = value;
			}
		}

		private abstract class SparseStorage
		{
			internal int Count;

			protected SparseStorage()
			{
			}

			internal abstract object this[int key]
			{
				get;
			}

			internal abstract Entry Lookup(int key);

			internal abstract void Store(int key, object value);
		}

		private partial class DenseStorage : SparseStorage
		{
			internal Entry[] entries;

			internal int maxKey;

			internal DenseStorage(int capacity)
			{
				this.entries = new Entry[capacity];
			}

			/// <summary>
			/// Lower-bound binary search that needs entries[0..Count) ascending by key. Keys larger
			/// than maxKey, or an empty store, return null at once. Trace with keys 2, 5, 9 looking
			/// for 5: mid 1 gives high 1, mid 0 gives low 1, the loop stops and entries[1] matches.
			/// </summary>
			internal override object this[int key]
			{
				get
				{
					int low = 0;
					int high = this.Count - 1;
					if (high >= 0 && key <= this.maxKey)
					{
						do
						{
							int mid = (high + low) / 2;
							if (key <= this.entries[mid].Key)
							{
								high = mid;
							}
							else
							{
								low = mid + 1;
							}
						}
						while (low < high);
						if (key == this.entries[low].Key)
						{
							return this.entries[low].Value;
						}
					}
					return null;
				}
			}
		}

		private partial class FilledStorage : SparseStorage
		{
			private object[] values;

			internal FilledStorage()
			{
				// All 256 slots, keys 0 to 255, start as Sentinel.Instance, so a key never set
				// reads as the Sentinel rather than null.
				this.values = new object[256];
				int i = this.values.Length;
				while (--i >= 0)
				{
					this.values[i] = Sentinel.Instance;
				}
			}

			internal override object this[int key]
			{
				get
				{
					// Keys outside 0 to 255 read as null.
					if (key >= this.values.Length || key < 0)
					{
						return null;
					}
					return this.values[key];
				}
			}
		}

		private partial class SortedStorage : SparseStorage
		{
			private Entry[] entries;

			internal SortedStorage(int capacity)
			{
				this.entries = new Entry[capacity];
			}

			/// <summary>
			/// Walks downward and stops at the first key not above the target, so entries must be
			/// ascending. With keys 2, 5, 9 looking for 6: 9 is skipped, then 5 is not equal, so
			/// the result is null.
			/// </summary>
			internal override object this[int key]
			{
				get
				{
					int i = this.Count;
					while (--i >= 0)
					{
						Entry entry = this.entries[i];
						int entryKey = entry.Key;
						if (entryKey <= key)
						{
							if (entryKey == key)
							{
								return entry.Value;
							}
							return null;
						}
					}
					return null;
				}
			}
		}

		private class Sentinel
		{
			/// <summary>
			/// One shared instance, recognised by reference.
			/// </summary>
			internal static Sentinel Instance = new Sentinel();
		}
	}
}
