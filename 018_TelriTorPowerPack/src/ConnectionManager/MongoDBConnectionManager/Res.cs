namespace TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager
{
    /// <summary>
    /// Written from its callers: the MongoDB connection editor's resource strings (caption, help
    /// keyword and link, default connection string). Their resource file is in no part, so they
    /// are blank, like the HTTP editor's.
    /// </summary>
    static class Res
    {
        public static string Caption_MongoDBConnectionManagerCaption => "";
        public static string HelpKeywordMongoDB => "";
        public static string HelpLinkMongoDB => "";
        public static string DefaultConnectionStringMongoDB => "";
    }
}
