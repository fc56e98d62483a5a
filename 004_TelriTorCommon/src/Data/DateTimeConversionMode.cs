using System.ComponentModel;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Conversion applied to date values on output; None leaves them unchanged.
    /// </summary>
    public enum DateTimeConversionMode
    {
        [Description("Default")]
        None,
        [Description("Output As Local Time")]
        UtcToLocal,
        [Description("Output As UTC Time")]
        LocalToUtc,
        [Description("Output As ISO format")]
        FormatISO,
        // Other name for the mode of values read while metadata is built: left as they are.
        ConvertForMeta = None
    }
}
