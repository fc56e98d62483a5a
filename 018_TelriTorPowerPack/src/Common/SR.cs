// The editors' resource strings SR_<Key>.GetString(): their resource set is in no file. As .NET's own
// SR classes do when their resources are missing, each gives its resource key.
namespace TelriTor.PowerPack.Common
{
    public static class SR_Title { public static string GetString() => "Title"; }
    public static class SR_PleaseSupplyFile { public static string GetString() => "PleaseSupplyFile"; }
    public static class SR_PleaseSupplyFileTt { public static string GetString() => "PleaseSupplyFileTt"; }
    public static class SR_PleaseSupplyUrl { public static string GetString() => "PleaseSupplyUrl"; }
    public static class SR_PleaseSupplyUrlTt { public static string GetString() => "PleaseSupplyUrlTt"; }
    public static class SR_PleaseSupplyRequiredOptions { public static string GetString() => "PleaseSupplyRequiredOptions"; }
    public static class SR_PleaseSupplyRequiredOptionsTt { public static string GetString() => "PleaseSupplyRequiredOptionsTt"; }
    public static class SR_PleaseConfigureCrmConnectorConnection { public static string GetString() => "PleaseConfigureCrmConnectorConnection"; }
    public static class SR_PleaseConfigureCrmConnectorConnectionTt { public static string GetString() => "PleaseConfigureCrmConnectorConnectionTt"; }
}
