/*
 * Result and statement source options for the PostgreSQL task, numbered to match the Redshift
 * task's enums.
 */
namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
     
    public enum ExecuteSqlResultsetType { None = 0, FullResultset = 1, SingleValue = 2 }
    public enum SqlStatementSourceType { DirectValue = 0, Variable = 1 }

}
