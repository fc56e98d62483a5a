using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.Crm
{
    /// <summary>
    /// The outcome of saving one record.
    /// </summary>
    public class SaveResultBase : ISaveResult
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
