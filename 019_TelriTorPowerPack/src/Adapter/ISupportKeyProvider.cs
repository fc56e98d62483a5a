/*
 * Declares a contract that exposes a list of key strings.
 */
using System.Collections.Generic;

namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportKeyProvider
    {
        List<string> Keys { get; }
    }
}
