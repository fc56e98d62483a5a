/*
 * Data format choices; Auto and JSon are aliases equal to Default (0) and Json (1).
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiDataFormat
    {
        Default,
        Json,
        Xml,
        Csv,
        JsonLines,
        SQLResultset,
        AnyTextXml,
        Auto = Default,
        JSon = Json
    }
}
