/*
 * Represents a segment as a GoogleResource subclass with settable properties, and a ToString that
 * prints its type, segment id, name and definition on one line.
 */
#region

using System;

#endregion

namespace TelriTor.GoogleData.GoogleAnalytics
{
    // ReSharper disable once InconsistentNaming
    public class GoogleAnalyticsSegment : GoogleResource
    {
        public GoogleAnalyticsSegment()
        {
        }

        public string id { get; set; }
        public string segmentId { get; set; }
        public string type { get; set; }
        public string definition { get; set; }
        public DateTime created { get; set; }
        public DateTime updated { get; set; }
        public string name { get; set; }
        public string kind { get; set; }

        public override string ToString()
        {
            // Null properties print as empty text, and id, kind and both dates are left out.
            return string.Format("type:{0} segment:{1} name:{2} def:{3}", type, segmentId, name, definition);
        }
    }
}
