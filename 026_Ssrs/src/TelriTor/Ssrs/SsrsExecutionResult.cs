using System;
using System.Collections.Generic;
using System.Text;

namespace TelriTor.Ssrs
{
    /// <summary>
    /// The state of one report execution, copied from the server's execution info by
    /// ReportGenArgs.SetExecutionResult.
    /// </summary>
    public class SsrsExecutionResult
    {
        public bool HasSnapshot; //indicates whether a report snapshot has been generated and stored in history
        public bool NeedsProcessing; //indicates wheter a report needs to be processed because of invalidated parameters or data source configurations
        public bool AllowQueryExecution; //indicates whether the current user has permissions to execute queries for dataset retrieval
        public bool CredentialsRequired; //indicates whether additional credentials are required to retrieve data based on a stored data source reference
        public bool ParametersRequired; //indicates whether a report execution requires parameters
        public DateTime ExpirationDateTime; //specifies date and cache expiratoin date and time for a report execution.
        public DateTime ExecutionDateTime; //represents time when report was retrieved form the report server. This is the time report was read from cache or when the report processing was finished.
        public int NumPages; //total number of pages that report will generate upon rendering.
        public bool HasDocumentMap; //indicates whether the report has document map. Document map is the index of the report.
        public string ExecutionID; //execution ID associated with the report session.
        public string ReportPath; //full report path on the report server
        public string HistoryID; //report history identified. null if there is no work with history.

        public double PageWidth;
        public double PageHeight;
        public double PageMarginTop;
        public double PageMarginBottom;
        public double PageMarginLeft;
        public double PageMarginRight;

        /// <summary>
        /// Lists each parameter as "Name (value)" followed by a newline and a comma. Only the last
        /// trailing comma is trimmed. Throws when Parameters is null.
        /// </summary>
        public string ParametersCSV
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> row in Parameters)
                {
                    sb.AppendFormat("{0} ({1}){2},", row.Key, row.Value, Environment.NewLine);
                }
                return sb.ToString().TrimEnd(",".ToCharArray());
            }
        }

        /// <summary>
        /// Returns the text after the last slash, e.g. "/MyReports/SalesByProduct" gives
        /// "SalesByProduct". A path with no slash is returned as it is.
        /// </summary>
        public string ReportName
        {
            get
            {
                if (string.IsNullOrEmpty(ReportPath)) return "";

                int i = ReportPath.LastIndexOf("/", StringComparison.Ordinal);
                if (i < 0) return ReportPath;
                return ReportPath.Substring(i).TrimStart("/".ToCharArray());
            }
        }

        public int AutoRefreshInterval; //Interval in seconds to refresh the report.

        public List<KeyValuePair<string, object>> Parameters;
    }

}
