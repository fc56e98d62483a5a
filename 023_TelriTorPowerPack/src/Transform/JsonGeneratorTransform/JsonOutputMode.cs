/*
 * JSON output modes. Their values 0 to 3 line up with GenOutputMode, where member 0 is named
 * SingleFileFormat instead.
 */
namespace TelriTor.PowerPack.Transform.JsonGeneratorTransform
{
    public enum JsonOutputMode
    {
        [System.ComponentModel.Description("Output Single JSON - Multi Content Format (Batching Allowed)")]
        SingleFileMultiContentFormat = 0,
        [System.ComponentModel.Description("Output Single JSON - Array Format (Batching Mode Allowed)")]
        SingleFileArrayFormat = 1,
        [System.ComponentModel.Description("Output One JSON per Parent Input Row")]
        MultiFileFormat = 2,
        [System.ComponentModel.Description("Single Dataset Array (Batching Allowed)")]
        SingleDatasetArrayFormat = 3
    }
}
