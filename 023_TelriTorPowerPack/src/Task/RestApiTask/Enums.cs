/*
 * Defines where the REST task reads its request URL from and where it saves the response.
 * Description attributes attach display text, and explicit numbers fix each member's integer
 * value.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    public enum HttpRequestAccessMode
    {
        [Description("Direct Url")]
        DirectUrl = 0,
        [Description("Url from variable")]
        UrlFromVariable = 2,
        [Description("Url from connection")]
        UrlFromConnection = 3,
    }

    public enum HttpResponseAccessMode
    {
        [Description("Save to Variable")]
        Variable = 0,
        [Description("Save to File")]
        File = 1
    }
}
