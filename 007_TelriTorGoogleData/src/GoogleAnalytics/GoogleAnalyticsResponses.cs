using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelriTor.Json;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    /// <summary>
    /// A page of an Analytics API reply with its paging fields. The rows are read from the raw
    /// JSON at FilterPath.
    /// </summary>
    public class GoogleResponseBase
    {
        public string kind;
        public int itemsPerPage;
        public long totalResults;
        public long startIndex;
        public long rowCount;
        public string nextLink;

        [NonSerialized]
        public string RawData;

        [NonSerialized]
        public string FilterPath;

        /// <summary>
        /// True while the service offers a next page.
        /// </summary>
        public virtual bool HasMoreData
        {
            get { return !string.IsNullOrEmpty(nextLink); }
        }

        public virtual DataTable GetDataTable()
        {
            return JsonHelper.GetJsonDataTableFromString(RawData, new JsonFilterInfo(FilterPath ?? "$") { IncludeParentColumns = true });
        }

        /// <summary>
        /// The page's rows, each as a JSON object of its column names and typed values.
        /// </summary>
        public virtual List<string> GetJsonTable()
        {
            DataTable dt = GetDataTable();
            return dt.Rows.Cast<DataRow>()
                .Select(r => JsonHelper.SerializeToString(dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r.IsNull(c) ? null : r[c])))
                .ToList();
        }

        /// <summary>
        /// Empties the page: its data and paging are gone.
        /// </summary>
        public virtual void Reset()
        {
            RawData = null;
            nextLink = null;
            totalResults = rowCount = 0;
        }
    }

    public class QueryInfo
    {
        [Newtonsoft.Json.JsonProperty("start-index")]
        public long startIndex;

        [Newtonsoft.Json.JsonProperty("max-results")]
        public long maxResults;
    }

    public class ProfileInfo
    {
        public string profileId;
        public string accountId;
        public string webPropertyId;
        public string internalWebPropertyId;
        public string profileName;
    }

    /// <summary>
    /// A v3 report page: column headers and rows of text values, typed by each header's
    /// dataType.
    /// </summary>
    public class GoogleDataResponse : GoogleResponseBase
    {
        public QueryInfo query;
        public ProfileInfo profileInfo;
        public List<ColumnHeader> columnHeaders;
        public List<List<string>> rows;

        public override DataTable GetDataTable()
        {
            DataTable dt = new DataTable();
            if (columnHeaders == null) return dt;
            foreach (ColumnHeader h in columnHeaders)
            {
                h.typ = GetColumnType(h.dataType);
                dt.Columns.Add(h.nameForDataTable, h.typ);
            }
            if (rows == null) return dt;
            foreach (List<string> row in rows)
            {
                DataRow dr = dt.NewRow();
                for (int i = 0; i < columnHeaders.Count && i < row.Count; i++)
                    dr[i] = row[i] == null ? (object)DBNull.Value : Convert.ChangeType(row[i], columnHeaders[i].typ, System.Globalization.CultureInfo.InvariantCulture);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public override void Reset()
        {
            base.Reset();
            rows = null;
        }

        private static Type GetColumnType(string dataType)
        {
            switch (dataType)
            {
                case "INTEGER": return typeof(long);
                case "FLOAT":
                case "PERCENT":
                case "TIME":
                case "CURRENCY": return typeof(double);
                default: return typeof(string);
            }
        }
    }

    /// <summary>
    /// A GA4 runReport page; its rows are read from the raw JSON.
    /// </summary>
    public class GoogleDataResponse4 : GoogleResponseBase
    {
        public List<ColumnHeader> dimensionHeaders;
        public List<ColumnHeader> metricHeaders;
        public List<Ga4Row> rows;

        public override DataTable GetDataTable()
        {
            FilterPath = "$.rows[*]";
            return base.GetDataTable();
        }

        /// <summary>
        /// The rows as JSON objects of the headers' names and the values; a whole-number or
        /// decimal metric as a number.
        /// </summary>
        public override List<string> GetJsonTable()
        {
            List<string> list = new List<string>();
            foreach (Ga4Row row in rows ?? new List<Ga4Row>())
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                for (int i = 0; i < (dimensionHeaders?.Count ?? 0) && i < row.dimensionValues.Count; i++)
                    values[dimensionHeaders[i].name] = row.dimensionValues[i].value;
                for (int i = 0; i < (metricHeaders?.Count ?? 0) && i < row.metricValues.Count; i++)
                {
                    string v = row.metricValues[i].value;
                    long l;
                    double d;
                    values[metricHeaders[i].name] = long.TryParse(v, out l) ? l
                        : double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : (object)v;
                }
                list.Add(JsonHelper.SerializeToString(values));
            }
            return list;
        }
    }

    /// <summary>
    /// A GA4 report row: its dimension and metric values in the order of the headers.
    /// </summary>
    public class Ga4Row
    {
        public List<Ga4Value> dimensionValues = new List<Ga4Value>();
        public List<Ga4Value> metricValues = new List<Ga4Value>();
    }

    public class Ga4Value
    {
        public string value;
    }

    public class GoogleColumnResponse : GoogleResponseBase
    {
        public List<GoogleAnalyticsColumn> items;
    }

    public class GoogleSegmentResponse : GoogleResponseBase
    {
        public List<GoogleAnalyticsSegment> items;
    }

    /// <summary>
    /// The paging part of a GA4 report request body.
    /// </summary>
    public class GoogleGa4Body
    {
        public int limit;
        public int offset;
    }

    public class WebProperty
    {
        public string id;
        public string name;
        public string displayName;
        public string webPropertyId;
        public string internalWebPropertyId;
        public string websiteUrl;
        public List<WebProfile> WebProfileList = new List<WebProfile>();
    }

    public class WebProfile
    {
        public string id;
        public string name;
    }

    /// <summary>
    /// One profile (view) or GA4 property that a report is read for, with its tracker and
    /// account.
    /// </summary>
    public class GaProfileInfo
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
        public string TrackerId { get; set; }
        public string TrackerName { get; set; }
        public string AccountId { get; set; }
        public string AccountName { get; set; }
    }

    /// <summary>
    /// A helper that reads report data for a Google data connection.
    /// </summary>
    public interface IGoogleDataHelper
    {
    }

    /// <summary>
    /// A helper whose connection can be tested against its service.
    /// </summary>
    public interface IOAuthDataTest
    {
    }
}
