using System.ComponentModel;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Generic is given 7 explicitly, so the numbers 3 through 6 are unused.
    /// </summary>
    public enum DbEngineType
    {
        [Description("Microsoft SQL Server")]
        SqlServer,
        PostgreSql,
        Redshift,
        Generic = 7
    }
}
