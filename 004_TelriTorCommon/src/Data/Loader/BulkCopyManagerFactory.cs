/*
 * Picks the bulk-copy implementation for a database engine: SQL Server gets a SqlBulkCopyManager
 * built from the raw connection and options, and every other engine gets a GenericBulkCopyManager
 * that also receives the parent connection wrapper.
 */
using System.Data;

namespace TelriTor.Common.Data.Loader
{
    public static class BulkCopyManagerFactory
    {


        public static IBulkCopyManager CreateCopyManager(DbEngineType engine, ISqlDataConnection connParent, IDbConnection conn, IBulkCopyManagerOptions options)
        {

            switch (engine)
            {
                case DbEngineType.SqlServer:
                    return new SqlBulkCopyManager(conn, options);
                case DbEngineType.Oracle:
                     return new GenericBulkCopyManager(connParent, conn,  options);
                // OleDB and ODBC break out of the switch and reach the generic fallback below, as
                // does any engine value not listed.
                case DbEngineType.OleDB:
                    break;
                case DbEngineType.ODBC:
                    break;
                case DbEngineType.Postgre:
                    return new GenericBulkCopyManager(connParent, conn,  options);
                case DbEngineType.MySql:
                    return new GenericBulkCopyManager(connParent, conn,  options);
                case DbEngineType.Generic:
                    return new GenericBulkCopyManager(connParent, conn,  options);
            }

            return new GenericBulkCopyManager(connParent, conn, options);
        }
    }

}
