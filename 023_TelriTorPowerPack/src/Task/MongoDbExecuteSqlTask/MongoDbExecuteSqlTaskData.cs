/*
 * RawResult is pinned at 4, so no result member equals 3.
 */
namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    public enum SqlStatementSourceType { DirectValue, Variable };
    public enum ExecuteSqlResultsetType { None, FullResultset, SingleValue, RawResult = 4 };
}
