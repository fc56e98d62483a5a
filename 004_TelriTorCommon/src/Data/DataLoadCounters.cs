/*
 * Holds running row totals for a data load, split by operation.
 */
namespace TelriTor.Common.Data {

	public class DataLoadCounters
	{
		public long TotalRows;

		public long TotalFailed;
		public long InsertCount;
		public long UpdateCount;
		public long DeleteCount;
		public long UpsertCount;
	}
}
