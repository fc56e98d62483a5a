using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Web;
using TelriTor.Rest.Framework;

namespace TelriTor.Rest
{
    /// <summary>
    /// A read or write request on a RestConnection. TableName names a table or an endpoint of
    /// the API configuration; Parameters override the endpoint's parameter values.
    /// </summary>
    public class ApiDataRequest : SqlDataRequest
    {
        public ApiDataRequest()
        {
            Parameters = new List<IApiParameter>();
            AutoDetectForRowByRowSave = true;
        }

        public List<IApiParameter> Parameters { get; set; }

        /// <summary>
        /// An unknown table name is called as a URL (optionally "METHOD url") instead of failing.
        /// </summary>
        public bool DoNotValidateTableName { get; set; }

        /// <summary>
        /// Returns one row per call with the response body, status code and headers
        /// (__RawOutput, __StatusCode, __Headers) instead of parsed rows.
        /// </summary>
        public bool RawOutput { get; set; }

        public ApiDataWriteMode ApiWriteMode { get; set; }

        /// <summary>
        /// Leaves the endpoint's parameters out of the input columns of a write.
        /// </summary>
        public bool DoNotUseMappedParaMode { get; set; }

        /// <summary>
        /// Row of the parent endpoint that a child request is made for.
        /// </summary>
        public INoSQLEntity ParentRow { get; set; }

        /// <summary>
        /// Keeps the document built from the input rows (InputDocument) for the caller.
        /// </summary>
        public bool CaptureInputDocument { get; set; }

        /// <summary>
        /// Body built from the input rows of the current write call.
        /// </summary>
        public string InputDocument { get; set; }

        /// <summary>
        /// Sends each row in its own call when rows carry parameter values or BatchSize is 1.
        /// </summary>
        public bool AutoDetectForRowByRowSave { get; set; }

        /// <summary>
        /// True when an input column carries a parameter value (@param_name).
        /// </summary>
        public bool HasMappedPara
        {
            get
            {
                return Columns != null && Columns.Any(c => IsParaColumn(c.Name) || IsParaColumn(c.ExternalColumnName));
            }
        }

        internal static bool IsParaColumn(string name)
        {
            return name != null && name.StartsWith(ApiCommon.ParamColumnPrefix);
        }

        public HttpErrorHandlingOptions HttpErrorHandlingOptions { get; set; }

        /// <summary>
        /// The component's response output is attached, so write responses are read.
        /// </summary>
        public bool OutputAttached { get; set; }

        public long MaxRequestSizeBytes { get; set; }

        public override void Reset()
        {
            base.Reset();
            InputDocument = null;
            ProcessedRowCount = 0;
        }
    }
}
