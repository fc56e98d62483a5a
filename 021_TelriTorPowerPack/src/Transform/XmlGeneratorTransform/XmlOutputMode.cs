/*
 * Output modes for the XML generator: one document for all records (0), one per parent record (1),
 * or a single dataset array (2), each with an alias sharing its value.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Transform.XmlGeneratorTransform
{
    
    public enum XmlOutputMode
    {
        [Description("Output One Xml Document for all records (Batching Allowed)")]
        SingleFileFormat,
        [Description("Output One Xml Document for each parent record")]
        MultiFileFormat,
        [Description("Single Dataset Array (Batching Allowed)")]
        SingleDatasetArrayFormat,
        // The names the generator editor's page uses.
        EachRowToSingleFile = MultiFileFormat,
        SingleDocumentMultiLines = SingleFileFormat,
        OneDatasetPerFileInXmlContent = SingleDatasetArrayFormat
    }

}
