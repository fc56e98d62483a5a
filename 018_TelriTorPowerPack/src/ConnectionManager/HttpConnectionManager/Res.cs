namespace TelriTor.PowerPack.ConnectionManager.HttpConnectionManager
{
    /// <summary>
    /// Written from its callers: the HTTP connection editor's resource strings (caption, help
    /// keyword and link, default connection string). Their resource file is in no part, so they
    /// are blank, like the other editors' missing resources.
    /// </summary>
    static class Res
    {
        public static string Caption_HTTPConnectionManagerCaption => "";
        public static string HelpKeywordHTTP => "";
        public static string HelpLinkHTTP => "";
        public static string DefaultConnectionStringHTTP => "";
    }
}
