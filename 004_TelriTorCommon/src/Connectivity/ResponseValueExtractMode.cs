/*
 * Where a value is taken from in a response: Body (0, the default), Header or Cookie.
 */
using System.ComponentModel;

namespace TelriTor.Common.Connectivity
{
    public enum ResponseValueExtractMode
    {
        [Description("Extract From Body")]
        Body,
        [Description("Extract From Response Header")]
        Header,
        [Description("Extract From Response Cookie")]
        Cookie
    }
}
