/*
 * These are the same two enums as the Redshift version; SingleValue is 2 here, by declaration
 * order.
 */
namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    public enum SqlStatementSourceType { DirectValue, Variable };
    public enum ExecuteSqlResultsetType { None, FullResultset, SingleValue };
}
