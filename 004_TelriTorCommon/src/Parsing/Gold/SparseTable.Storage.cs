using System;

namespace Parsing.Gold
{
	/// <summary>
	/// Writing and freezing of the table. Freezing moves the entries into the storage that reads
	/// fastest for them: keys 0..255 into FilledStorage, a few keys into SortedStorage, others stay
	/// dense. Thawing moves them back into DenseStorage.
	/// </summary>
	internal partial class SparseTable
	{
		private void OnFrozenChanged(bool frozen)
		{
			// The entries are copied out first, because the target storage replaces the current
			// one.
			Entry[] entries = ToEntries(this.storage);
			SparseStorage target;
			if (!frozen)
			{
				target = new DenseStorage(Math.Max(InitialCapacity, entries.Length));
			}
			else if (entries.Length == 0 || (entries[0].Key >= 0 && entries[entries.Length - 1].Key <= MaxFilledKey))
			{
				target = new FilledStorage();
			}
			else if (entries.Length <= SortedThreshold)
			{
				target = new SortedStorage(entries.Length);
			}
			else
			{
				// When there are more keys than SortedThreshold and some fall outside
				// 0..MaxFilledKey, the table stays dense.
				return;
			}
			foreach (Entry entry in entries)
			{
				target.Store(entry.Key, entry.Value);
			}
			this.storage = target;
		}

		/// <summary>
		/// Inserts or replaces key in entries[0..count-1], kept ascending by Key. Returns the
		/// array, grown by GrowthSize when it was full.
		/// </summary>
		private static Entry[] StoreSorted(Entry[] entries, ref int count, int key, object value)
		{
			int i = count;
			// The search runs from the end, so keys added in ascending order cost no shifting.
			// Example: inserting 7 into [2, 5, 9] gives [2, 5, 7, 9].
			while (i > 0 && entries[i - 1].Key > key)
			{
				i--;
			}
			// A duplicate key replaces the old value, and count does not change.
			if (i > 0 && entries[i - 1].Key == key)
			{
				entries[i - 1].Value = value;
				return entries;
			}
			if (count == entries.Length)
			{
				Entry[] grown = new Entry[entries.Length + GrowthSize];
				Array.Copy(entries, grown, count);
				entries = grown;
			}
			Array.Copy(entries, i, entries, i + 1, count - i);
			entries[i] = new Entry(key, value);
			count++;
			return entries;
		}

		private static Entry[] ToEntries(SparseStorage storage)
		{
			DenseStorage dense = storage as DenseStorage;
			if (dense != null)
			{
				return dense.ToEntries();
			}
			SortedStorage sorted = storage as SortedStorage;
			if (sorted != null)
			{
				return sorted.ToEntries();
			}
			return ((FilledStorage)storage).ToEntries();
		}

		private static Entry[] Copy(Entry[] entries, int count)
		{
			Entry[] result = new Entry[count];
			Array.Copy(entries, result, count);
			return result;
		}

		private partial class DenseStorage
		{
			internal override Entry Lookup(int key)
			{
				return new Entry(key, this[key]);
			}

			internal override void Store(int key, object value)
			{
				this.entries = StoreSorted(this.entries, ref this.Count, key, value);
				if (key > this.maxKey)
				{
					this.maxKey = key;
				}
			}

			internal Entry[] ToEntries()
			{
				return Copy(this.entries, this.Count);
			}
		}

		private partial class SortedStorage
		{
			internal override Entry Lookup(int key)
			{
				return new Entry(key, this[key]);
			}

			internal override void Store(int key, object value)
			{
				this.entries = StoreSorted(this.entries, ref this.Count, key, value);
			}

			internal Entry[] ToEntries()
			{
				return Copy(this.entries, this.Count);
			}
		}

		private partial class FilledStorage
		{
			internal override Entry Lookup(int key)
			{
				return new Entry(key, this[key]);
			}

			internal override void Store(int key, object value)
			{
				// Keys outside the array throw ArgumentOutOfRangeException.
				if (key < 0 || key >= this.values.Length)
				{
					throw new ArgumentOutOfRangeException("key");
				}
				// Count rises only on the first store into an empty (Sentinel) slot.
				if (this.values[key] == Sentinel.Instance)
				{
					this.Count++;
				}
				this.values[key] = value;
			}

			internal Entry[] ToEntries()
			{
				Entry[] result = new Entry[this.Count];
				int n = 0;
				for (int i = 0; i < this.values.Length; i++)
				{
					// Sentinel slots are skipped, so the result holds Count entries, ascending by
					// key.
					if (this.values[i] != Sentinel.Instance)
					{
						result[n++] = new Entry(i, this.values[i]);
					}
				}
				return result;
			}
		}
	}
}
