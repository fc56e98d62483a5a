/*
 * Contract that exposes a list of key names as strings.
 */
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportKeyProvider
    {
        List<string> Keys { get; }
    }
}
