/*
 * Output modes for the JSON generator. The four described members number 0 to 3 in the same order
 * as GenOutputMode, and four alias names reuse those values, so each value has two names.
 */
using System.ComponentModel;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Transform.JsonGeneratorTransform
{
    
    public enum JsonOutputMode
    {
        [Description("Output Single JSON - Multi Content Format (Batching Allowed)")]
        SingleFileMultiContentFormat,
        [Description("Output Single JSON - Array Format (Batching Mode Allowed)")]
        SingleFileArrayFormat,
        [Description("Output One JSON per Parent Input Row")]
        MultiFileFormat,
        [Description("Single Dataset Array (Batching Allowed)")]
        SingleDatasetArrayFormat,
        // The names the generator editor's page uses.
        LinesInSingleFile = MultiFileFormat,
        /// <summary>
        /// Since the alias shares its target's value, the two compare equal, and turning the value
        /// back into a name may give either one.
        /// </summary>
        ArrayInSingleFile = SingleFileArrayFormat,
        CSharpTypes = SingleFileMultiContentFormat,
        ObjInSingleFile = SingleDatasetArrayFormat
    }

}
