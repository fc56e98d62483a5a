// Written from its caller, AzureStorageConnection.SaveRecords: the outcome of saving one record.
using System.Collections.Generic;

namespace TelriTor.Common.Data
{
    public class SqlSaveResult : ISaveResult
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
