using System.ComponentModel;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// MsSqlServer and Postgre are other names of SqlServer and PostgreSql; MsSql_Ado, MsSql_OleDb
    /// and MsSql_Odbc name SQL Server reached through ADO.NET, OLE DB and ODBC; Unknown is Generic.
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
        Postgre = PostgreSql,
        MsSql_Ado = SqlServer,
        MsSql_OleDb = OleDB,
        MsSql_Odbc = ODBC,
        Unknown = Generic,
        SQLServer = SqlServer
    }
}
