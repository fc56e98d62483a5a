using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// An editor that offers examples (for example sample queries) to load into its pages.
    /// </summary>
    public interface ISupportExamples
    {
        /// <summary>
        /// The examples for the given page (or editor object).
        /// </summary>
        List<ExampleInfo> GetExamples(object ui);
    }
}
