using System.ComponentModel;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// MsSqlServer and Postgre are other names of SqlServer and PostgreSql.
    /// </summary>
    public enum DbEngineType
    {
        [Description("Microsoft SQL Server")]
        SqlServer,
        PostgreSql,
        Redshift,
        Oracle,
        OleDB,
        ODBC,
        MySql,
        Generic = 7,
        MsSqlServer = SqlServer,
        Postgre = PostgreSql
    }
}
