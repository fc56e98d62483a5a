// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.DataTransformationServices.Design, the designer's
// helpers for connection managers; only the members the project calls.
using System;
using Microsoft.DataTransformationServices.Controls.ProviderInfos;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;

namespace Microsoft.DataTransformationServices.Design
{
    /// <summary>
    /// Designer helpers for connection managers. Editors call them by reflection.
    /// </summary>
    public static class ConnectionManagerUtils
    {
        /// <summary>
        /// Applies an edited connection string to the connection manager (which hands it to its
        /// inner object). The error service, when given, is not used: nothing here fails.
        /// </summary>
        static bool EditConnectionStringWithSqlClientParser(ConnectionManager connectionManager, string connectionString, IErrorCollectionService errorCollectionService)
        {
            connectionManager.ConnectionString = connectionString;
            return true;
        }
    }

    /// <summary>
    /// The data-flow designer's helpers for component properties and columns.
    /// </summary>
    public static class PipelineUtils
    {
        /// <summary>
        /// The value of a custom property of the component.
        /// </summary>
        public static object GetComponentPropertyValue(IDTSComponentMetaData100 metadata, string propertyName)
        {
            return metadata.CustomPropertyCollection[propertyName].Value;
        }

        public static ColumnInfo GetMappingFilesColumnInfoFromVirtualColumn(IDTSVirtualInputColumn100 column, string name)
        {
            return new ColumnInfo { Name = name, DataType = column.DataType, Length = column.Length, Precision = column.Precision, Scale = column.Scale };
        }

        /// <summary>
        /// The designer writes a CREATE TABLE from the provider's data type mapping files, which
        /// are SSIS's own and not part of this stand-in: refused.
        /// </summary>
        public static string GetCreateTableStringUsingMappingFiles(ConnectionManager connectionManager, IServiceProvider serviceProvider, string tableName, ColumnInfoCollection columns, string quotePrefix, string quoteSuffix)
        {
            throw new NotSupportedException("The data type mapping files of the SSIS designer are not available here.");
        }
    }
}
