/*
 * Maps a storage type, given either as a NoSQLType value or as a type-name string, to the Azure
 * table implementations of column, entity, context, helper and parser type. The string overloads
 * accept any name that contains "TableStorage", while the enum overloads need exactly
 * AzureTableStorage. Any other input throws a plain Exception that names the type. Context and
 * helper creation cast the helper and connection they are given to the Azure types, so callers
 * must pass Azure objects.
 */
using System;

using TelriTor.Common.NoSql;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Azure.Storage;
using TelriTor.Common.Parser.Query;


namespace TelriTor.Azure
{
    public class AzureNoSQLFactory : INoSQLFactory
    {
        /// <summary>
        /// Forwards a matching name to the enum overload. A null typeName throws
        /// NullReferenceException from Contains before the type check runs.
        /// </summary>
        [Obsolete("Use other override instead")]
        public INoSQLColumn CreateNoSQLColumn(string typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            if (typeName.Contains("TableStorage"))
                return CreateNoSQLColumn(NoSQLType.AzureTableStorage, colName, dataType, value, options);

            throw new Exception("Failed to create NoSQLColumn. Invalid Type " + typeName);
        }

        public INoSQLColumn CreateNoSQLColumn(NoSQLType typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            // dataType is cast to string, so a non-string value throws InvalidCastException here.
            if (typeName == NoSQLType.AzureTableStorage)
                return new AzureTableColumn(colName, (string)dataType, value);

            throw new Exception("Failed to create NoSQLColumn. Invalid Type " + typeName.ToString());
        }

        public INoSQLEntity CreateNoSQLEntity(NoSQLType typeName)
        {
            if (typeName == NoSQLType.AzureTableStorage)
                return new AzureTableEntity();

            throw new Exception("Failed to create NoSQLEntity. Invalid Type " + typeName.ToString());
        }

        public INoSQLContext CreateNoSQLContext(string typeName, INoSQLHelper helper)
        {
            if (typeName.Contains("TableStorage"))
                return new AzureTableContext((AzureStorageConnection)helper.Connection, (AzureTableStorageHelper)helper);

            throw new Exception("Failed to create NoSQLContext. Invalid Type " + typeName);
        }

        public INoSQLHelper CreateNoSQLHelper(string typeName, ICloudStorageConnection connection)
        {
            if (typeName.Contains("TableStorage"))
                return new AzureTableStorageHelper((AzureStorageConnection)connection, new AzureNoSQLFactory());

            throw new Exception("Failed to create NoSQLHelper. Invalid Type " + typeName);
        }

        public string GetNoSQLEntityQueryHelp(string typeName)
        {
            // Returns the same fixed help string for every typeName, including names that other
            // methods reject.
            return "https://help.example/links/?id=ssis_powerpack_help&src=azuretablestoragesource_query";
        }

        public ParserType GetParserType(string typeName)
        {
            if (typeName.Contains("TableStorage"))
                return ParserType.AzureTableStorageSQL;

            throw new Exception("Failed to find Parser. Invalid Type " + typeName);
        }
    }
}
