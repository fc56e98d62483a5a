/*
 * Turns ADO.NET command objects into matching data adapters and command builders, and resolves
 * DbProviderFactory instances by provider kind. SQL Server, OLE DB and ODBC are handled with
 * direct type checks. SQLite, MySQL and PostgreSQL factories are reached by reflection on type and
 * assembly names.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace TelriTor.Common
{
    public static class DataFactory
    {
        /// <summary>
        /// Keys for GetDbProviderFactory; every member except SqlServer is resolved there by
        /// reflection.
        /// </summary>
        public enum DataAccessProviderTypes
        {
            SqlServer,
            SqLite,
            MySql,
            PostgreSql,
        }

        /// <summary>
        /// Checks run in order and the first match wins. The SQLite branch matches the exact full
        /// type name and builds its adapter through reflection; Type.GetType with throwOnError true
        /// throws if the adapter type cannot be resolved. Anything else falls through to a
        /// case-insensitive name test.
        /// </summary>
        public static IDbDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            if (cmd is SqlCommand)
                return new SqlDataAdapter((SqlCommand)cmd);
            else if (cmd.GetType().FullName == "Devart.Data.SQLite.SQLiteCommand")
                return (IDbDataAdapter)Activator.CreateInstance(Type.GetType("Devart.Data.SQLite.SQLiteDataAdapter", true), new object[] { cmd });
            else if (cmd is OleDbCommand)
                return new OleDbDataAdapter((OleDbCommand)cmd);
            else if (cmd is OdbcCommand)
                return new OdbcDataAdapter((OdbcCommand)cmd);
            else
            {
                // Matches when the short type name contains POSTGRE in any case. The adapter comes
                // from the PostgreSql factory, and the cast to DbCommand throws
                // InvalidCastException if the command isn't one.
                if (cmd.GetType().Name.ToUpperInvariant().Contains("POSTGRE"))
                {
                    var da = GetDbProviderFactory(DataAccessProviderTypes.PostgreSql).CreateDataAdapter();
                    da.SelectCommand = (DbCommand)cmd;
                    return da;
                }

                throw new NotImplementedException("Type [" + cmd.GetType().Name + "] is not supported.");
            }
        }



        /// <summary>
        /// Reads the type's static Instance property; if that yields null, loads the named assembly
        /// and tries once more. A result that is still null throws, while a non-null object that
        /// isn't a DbProviderFactory comes back as null from the as cast.
        /// </summary>
        public static DbProviderFactory GetDbProviderFactory(string dbProviderFactoryTypename, string assemblyName)
        {
            object factory = ReflectionHelper.GetStaticProperty(dbProviderFactoryTypename, "Instance");
            if (factory == null)
                if (ReflectionHelper.LoadAssembly(assemblyName) != null)
                    factory = ReflectionHelper.GetStaticProperty(dbProviderFactoryTypename, "Instance");

            if (factory == null)
                throw new InvalidOperationException("Driver Not Found: " + dbProviderFactoryTypename);

            return factory as DbProviderFactory;
        }

        public static DbProviderFactory GetDbProviderFactory(DataAccessProviderTypes type)
        {
            if (type == DataAccessProviderTypes.SqlServer) return SqlClientFactory.Instance;
            else if (type == DataAccessProviderTypes.SqLite) return GetDbProviderFactory("System.Data.SQLite.SQLiteFactory", "System.Data.SQLite");
            else if (type == DataAccessProviderTypes.MySql) return GetDbProviderFactory("MySql.Data.MySqlClient.MySqlClientFactory", "MySql.Data");
            else if (type == DataAccessProviderTypes.PostgreSql) return GetDbProviderFactory("Npgsql.NpgsqlFactory", "Npgsql");
            else
                throw new NotSupportedException(string.Format("Not Supported Type : " + type.ToString()));
        }

        /// <summary>
        /// Only SQL Server, OLE DB and ODBC adapters are accepted, so the SQLite and PostgreSQL
        /// adapters made by CreateDataAdapter end here with NotImplementedException.
        /// </summary>
        public static DbCommandBuilder CreateCommandBuilder(IDbDataAdapter da)
        {
            if (da is SqlDataAdapter) return new SqlCommandBuilder((SqlDataAdapter)da);
            else if (da is OleDbDataAdapter) return new OleDbCommandBuilder((OleDbDataAdapter)da);
            else if (da is OdbcDataAdapter) return new OdbcCommandBuilder((OdbcDataAdapter)da);
            else
                throw new NotImplementedException("Type [" + da.GetType().Name + "] is not supported.");

        }

    }

}
