/*
 * Option enums for the Redshift SQL task; the explicit numbers keep stored integer values stable.
 */
using System.Threading.Tasks;
namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public enum ExecuteSqlResultsetType { None = 0, FullResultset = 1, SingleValue = 2 }
    public enum SqlStatementSourceType { DirectValue = 0, Variable = 1 }

}
