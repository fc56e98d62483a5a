/*
 * Enums for where the SQL text comes from and which result shape is returned, with result values
 * pinned to 0, 1 and 2.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public enum SqlStatementSourceType
    {
        DirectValue, Variable
    }

    public enum ExecuteSqlResultsetType
    {
        None = 0,
        FullResultset = 1,
        SingleValue = 2
    }
}
