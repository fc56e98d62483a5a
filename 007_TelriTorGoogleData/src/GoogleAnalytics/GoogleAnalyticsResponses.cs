using System;
using System.Collections.Generic;
using System.Data;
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
        public override DataTable GetDataTable()
        {
            FilterPath = "$.rows[*]";
            return base.GetDataTable();
        }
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
