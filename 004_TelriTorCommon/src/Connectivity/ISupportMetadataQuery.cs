/*
 * Metadata lookups. Views, tables or both are returned as lists of names, and a table name gives
 * its fields or key fields.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Connectivity
{
    public interface ISupportMetadataQuery
    {
        List<string> GetViews();
        List<string> GetTables();
        List<string> GetTablesAndViews();
        List<string> GetTableFields(string requestTableName);
        List<string> GetKeyFields(string requestTableName);
    }
}
