/*
 * Reads rows for a request as a sequence of NoSQL entities.
 */
using System.Collections.Generic;
using TelriTor.Common.NoSql;

namespace TelriTor.Common.Data
{
    public interface INoSqlDataReader
    {
        IEnumerable<INoSQLEntity> GetRowsNoSql(SqlDataRequest request);
    }
}
