/*
 * Holds the parameters of a reporting query as a Newtonsoft.Json-serializable object. The
 * JsonProperty attributes map hyphenated wire names such as start-date and max-results onto C#
 * members, and unattributed fields serialize under their own names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    public class DataQuery
    {
        public string ids;
        [JsonProperty("start-date")]
        public string startdate { get; set; }
        [JsonProperty("end-date")]
        public string enddate { get; set; }
        public string dimensions;
        public List<string> metrics;
        public string samplingLevel;
        /// <summary>
        /// Typed as object, so the serialized sort value can be any JSON shape.
        /// </summary>
        public object sort;
        public string filters;
        public string segment;
        [JsonProperty("start-index")]
        public int startIndex { get; set; }
        [JsonProperty("max-results")]
        public long maxResults { get; set; }
        [JsonProperty("include-empty-rows")]
        public bool includeemptyrows { get; set; }
    }


}
