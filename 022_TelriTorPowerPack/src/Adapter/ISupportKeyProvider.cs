/*
 * Exposes key names as a List, which callers receive by reference.
 */
using System.Collections.Generic;

namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportKeyProvider
    {

        List<string> Keys { get; }
    }
}
