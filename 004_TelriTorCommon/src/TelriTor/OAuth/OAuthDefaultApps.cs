/*
 * Holds one shared OAuthAppInfo per provider, each built from a client id, a secret and two
 * optional URL arguments when the class is first used. The fields are public, static and not
 * readonly, so any caller can read an entry and also replace it for every later reader.
 */
using Nemiro.OAuth;

namespace TelriTor.OAuth
{
    public static class OAuthDefaultApps
    {
        /// <summary>
        /// These private constants are read only by the field initializers below.
        /// </summary>
        private const string GoogleAppClientId = "YOUR_GOOGLE_CLIENT_ID";
        private const string GoogleAppClientSecret = "YOUR_GOOGLE_CLIENT_SECRET";

        private const string GoogleAdWordsAppId = "YOUR_GOOGLE_ADWORDS_CLIENT_ID";
        private const string GoogleAdWordsAppSecret = "YOUR_GOOGLE_ADWORDS_CLIENT_SECRET";

        private const string GoogleCalendarAppId = "YOUR_GOOGLE_CALENDAR_CLIENT_ID";
        private const string GoogleCalendarAppSecret = "YOUR_GOOGLE_CALENDAR_CLIENT_SECRET";

        private const string LinkedInAppId = "YOUR_LINKEDIN_CLIENT_ID";
        private const string LinkedInAppSecret = "YOUR_LINKEDIN_CLIENT_SECRET";

        /// <summary>
        /// AdWords and Calendar pass the same fourth argument, and every Google-based entry leaves
        /// the third argument null.
        /// </summary>
        public static OAuthAppInfo GoogleAdWordsApp = new OAuthAppInfo(GoogleAdWordsAppId, GoogleAdWordsAppSecret, null, "https://oauth-callback.example/oauth2/google");
        public static OAuthAppInfo GoogleCalendarApp = new OAuthAppInfo(GoogleCalendarAppId, GoogleCalendarAppSecret, null, "https://oauth-callback.example/oauth2/google");

        public static OAuthAppInfo GoogleSearchConsoleApp = new OAuthAppInfo("YOUR_GOOGLE_SEARCH_CONSOLE_CLIENT_ID",
            "YOUR_GOOGLE_SEARCH_CONSOLE_CLIENT_SECRET", null, "http://localhost:8888/1A2B3C4D1A2B3C4D/service/oauth2A");

        public static OAuthAppInfo GoogleYoutubeApp = new OAuthAppInfo("YOUR_GOOGLE_YOUTUBE_CLIENT_ID",
                        "YOUR_GOOGLE_YOUTUBE_CLIENT_SECRET", null, "http://127.0.0.1:7012");



        public static OAuthAppInfo GoogleDriveApp = new OAuthAppInfo("YOUR_GOOGLE_DRIVE_CLIENT_ID",
            "YOUR_GOOGLE_DRIVE_CLIENT_SECRET",null,"http://localhost:8889/1A2B3C4D1q2w3e4r/oauth2/google");

        /// <summary>
        /// Sheets repeats the Drive id, secret and fourth argument, so changing the Drive entry
        /// leaves Sheets as it was unless both are edited.
        /// </summary>
        public static OAuthAppInfo GoogleSheetsApp = new OAuthAppInfo("YOUR_GOOGLE_DRIVE_CLIENT_ID",
            "YOUR_GOOGLE_DRIVE_CLIENT_SECRET", null, "http://localhost:8889/1A2B3C4D1q2w3e4r/oauth2/google");

        /// <summary>
        /// Analytics and BigQuery pass the same fourth argument, a loopback address on port 8887.
        /// </summary>
        public static OAuthAppInfo GoogleAnalyticsApp = new OAuthAppInfo("YOUR_GOOGLE_ANALYTICS_CLIENT_ID",
            "YOUR_GOOGLE_ANALYTICS_CLIENT_SECRET", null, "http://127.0.0.1:8887");

        public static OAuthAppInfo GoogleBigQueryApp = new OAuthAppInfo("YOUR_GOOGLE_BIGQUERY_CLIENT_ID",
            "YOUR_GOOGLE_BIGQUERY_CLIENT_SECRET", null, "http://127.0.0.1:8887");

        /// <summary>
        /// LinkedIn, MailChimp, HubSpot and Xero set the third argument and leave the fourth null,
        /// the reverse of most Google entries.
        /// </summary>
        public static OAuthAppInfo LinkedInApp = new OAuthAppInfo(LinkedInAppId,
            LinkedInAppSecret, "https://www.linkedin.com/uas/oauth2/authorization", null);

        /// <summary>
        /// GoogleApp, TwitterApp and DropboxApp pass null for both URL arguments, so only the id
        /// and secret come from this class.
        /// </summary>
        public static OAuthAppInfo GoogleApp = new OAuthAppInfo(GoogleAppClientId,
            GoogleAppClientSecret, null, null);

        public static OAuthAppInfo TwitterApp = new OAuthAppInfo("YOUR_TWITTER_CONSUMER_KEY",
            "YOUR_TWITTER_CONSUMER_SECRET", null, null);

        public static OAuthAppInfo DropboxApp = new OAuthAppInfo("YOUR_DROPBOX_APP_KEY",
            "YOUR_DROPBOX_APP_SECRET", null, null);

        public static OAuthAppInfo MailChimpApp = new OAuthAppInfo("YOUR_MAILCHIMP_CLIENT_ID",
            "YOUR_MAILCHIMP_CLIENT_SECRET", "https://login.mailchimp.com/oauth2/authorize", null);

        public static OAuthAppInfo HubSpotApp = new OAuthAppInfo("YOUR_HUBSPOT_CLIENT_ID",
            "YOUR_HUBSPOT_CLIENT_SECRET", "https://app.hubspot.com/oauth/authorize", null);

        public static OAuthAppInfo XeroApp = new OAuthAppInfo("YOUR_XERO_CLIENT_ID",
            "YOUR_XERO_CLIENT_SECRET", "https://login.xero.com/identity/connect/authorize", null);
    }
}
