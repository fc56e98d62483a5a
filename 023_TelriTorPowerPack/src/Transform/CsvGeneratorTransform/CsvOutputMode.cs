/*
 * CSV output modes: one document for many rows, or one per parent row. The explicit values are 0
 * and 1.
 */
namespace TelriTor.PowerPack.Transform.CsvGeneratorTransform
{
    public enum CsvOutputMode
    {
        [System.ComponentModel.Description("Output Single Csv for multiple input rows (Batching Allowed)")]
        SingleFileFormat = 0,
        [System.ComponentModel.Description("Output One Csv Document per parent row")]
        MultiFileFormat = 1,
    }
}
