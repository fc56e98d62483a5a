using System.Collections.Generic;

namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Provides a list of authentication Keys which is being used by component and is configurable.
    /// </summary>
    public interface ISupportKeyProvider
    {
        /// <summary>
        /// These are the names of the authentication keys that the component lets users configure.
        /// </summary>
        List<string> Keys { get; }
    }
}
