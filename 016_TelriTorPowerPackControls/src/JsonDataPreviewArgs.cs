using System;
using System.Collections.Generic;
using TelriTor.Common.NoSql;
using TelriTor.Common.Web;
using TelriTor.Json;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// What a JSON preview reads (a path or a direct value, read with the request settings, at most
    /// Limit rows, with the filter FilterInfo) and, after the preview, the documents it read (JsonDocList).
    /// </summary>
    public class JsonDataPreviewArgs
    {
        public string Path;
        public string Value;
        public Func<string, object> ReadVariableFun;
        public int Limit;
        public HttpRequestInfo HttpRequestInfo;
        public bool TreatDataAsObject;
        public JsonFilterInfo FilterInfo;
        public IEnumerable<INoSQLEntity> JsonDocList;
    }
}
