/*
 * Ways JSON data is output: as columns, as columns with functions cleaned by regex, or as raw
 * documents in strict or shell mode. The numbers are spaced out: 0, 2, 10 and 11.
 */
using System.ComponentModel;

namespace TelriTor.Common.Util
{
    public enum JsonColumnOutputMode
    {
        [Description("Output Columns (Strict Mode)")]
        Columns = 0,

        [Description("Output Columns (Shell Mode + RegX to Clean Functions **SLOW**)")]
        ColumnsWithCleanJson = 2,

        [Description("Output Raw JSON documents (Strict Mode)")]
        RawDocuments = 10,

        [Description("Output Raw JSON documents (Shell Mode)")]
        RawDocumentsShellMode = 11,

        // Other names the parts give the same modes.
        ValueOnly = Columns,
        /// <summary>
        /// Aliases share their target's number, so ValueOnly, TextAndNumbers and
        /// SeparateColumnPerProp all equal Columns (0) and compare equal to it.
        /// </summary>
        TextAndNumbers = Columns,
        EntireDocAsText = RawDocuments,
        SeparateColumnPerProp = Columns,
        SeparateColumnPerOutputMode = ColumnsWithCleanJson,
        RawJosnOut = RawDocuments
    }
}
