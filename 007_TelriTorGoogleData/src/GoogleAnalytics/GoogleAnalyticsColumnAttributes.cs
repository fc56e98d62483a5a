/*
 * Holds eight public string fields describing a column, with no logic; each field stays null until
 * something assigns it.
 */
#region


#endregion

namespace TelriTor.GoogleData.GoogleAnalytics
{
    public class GoogleAnalyticsColumnAttributes
    {
        public GoogleAnalyticsColumnAttributes()
        {
        }

        public string type;

        public string dataType;

        public string group;

        public string status;

        public string uiName;

        public string description;

        public string allowedInSegments;

        public string calculation;
    }
}
