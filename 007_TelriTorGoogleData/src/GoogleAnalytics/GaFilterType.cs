/*
 * Lists three filter modes, each tagged with a Description attribute holding readable label text.
 */
using System.ComponentModel;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    public enum GaFilterType
    {
        [Description("Default")] Default = 0,

        [Description("NOT (Negate below match)")]
        Not = 1,

        [Description("Blank (Overrides Global Setting)")]
        Blank = 2
    }
}
