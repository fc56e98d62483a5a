/*
 * The output-mode enum that IGeneratorTransform.GetOutputModeGeneric returns, with explicit values
 * 0 to 3.
 */
using System.Xml.Serialization;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    public enum GenOutputMode
    {
        SingleFileFormat = 0,
        SingleFileArrayFormat = 1,
        MultiFileFormat = 2,
        SingleDatasetArrayFormat = 3
        
    }
}
