using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Data;

namespace TelriTor.Rest
{
    /// <summary>
    /// Outcome of one write call: success or the error, and one row of the response.
    /// </summary>
    public class ApiSaveResult : ISaveResult
    {
        public ApiSaveResult(SqlDataRow row)
        {
            Row = row ?? new SqlDataRow();
            Success = true;
        }

        public bool Success { get; set; }
        public string ErrorMessage { get; set; }

        public SqlDataRow Row { get; private set; }

        /// <summary>
        /// The response row's columns.
        /// </summary>
        public IDictionary<string, object> Values
        {
            get { return Row.KeyValuePairs.ToDictionary(p => p.Key, p => p.Value); }
        }
    }
}
