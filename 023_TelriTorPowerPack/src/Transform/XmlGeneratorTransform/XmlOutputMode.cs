/*
 * XML output modes. SingleDatasetArrayFormat is 2 here but 3 in GenOutputMode, so a plain integer
 * cast does not carry that member across.
 */
namespace TelriTor.PowerPack.Transform.XmlGeneratorTransform
{
    public enum XmlOutputMode
    {
        [System.ComponentModel.Description("Output One Xml Document for all records (Batching Allowed)")]
        SingleFileFormat = 0,
        [System.ComponentModel.Description("Output One Xml Document for each parent record")]
        MultiFileFormat = 1,
        [System.ComponentModel.Description("Single Dataset Array (Batching Allowed)")]
        SingleDatasetArrayFormat = 2,
    }
}
