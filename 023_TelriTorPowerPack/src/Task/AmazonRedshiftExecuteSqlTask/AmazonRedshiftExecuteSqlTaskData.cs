/*
 * Members are numbered from 0 in declaration order, so SingleValue is 2.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public enum SqlStatementSourceType { DirectValue, Variable };
    public enum ExecuteSqlResultsetType { None, FullResultset, SingleValue };
}
