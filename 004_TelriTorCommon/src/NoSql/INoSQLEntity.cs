/*
 * Declares a NoSQL row as a set of named columns, with an indexer, bulk set and clear, a key
 * check, single adds and lookups named Safe.
 */
using System.Collections.Generic;

namespace TelriTor.Common.NoSql
{
    public interface INoSQLEntity
    {
        IEnumerable<INoSQLColumn> GetPropertiesWithoutSysProps();
        IEnumerable<INoSQLColumn> GetProperties();
        INoSQLColumn this[string key] { get; set; }
        void SetProperties(IEnumerable<INoSQLColumn> properties);
        void RemoveAllProperties();
        bool ContainsKey(string key);
        object GetValueSafe(string key);
        INoSQLColumn GetColumnSafe(string key);
        void AddProperty(INoSQLColumn col);
    }
}
