/*
 * Reads rows for a request as an enumerable of SqlDataRow.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Data
{
    public interface ISqlDataReader 
    {
         IEnumerable<SqlDataRow> GetRows(SqlDataRequest request);   
    }
}
