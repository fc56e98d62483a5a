/*
 * Output modes for the CSV generator: one file for many rows (0) or one per parent row (1). Two
 * alias names share those same two values.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Transform.CsvGeneratorTransform
{
    public enum CsvOutputMode
    {
        [Description("Output Single Csv for multiple input rows (Batching Allowed)")]
        SingleFileFormat,
        [Description("Output One Csv Document per parent row")]
        MultiFileFormat,
        // The names the generator editor's page uses.
        EachRowToSingleFile = MultiFileFormat,
        CommaSeparated = SingleFileFormat
    }
}
