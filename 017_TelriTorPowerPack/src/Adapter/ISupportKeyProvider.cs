/*
 * Exposes a component's key names as a list of strings.
 */
using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter
{
	public interface ISupportKeyProvider
	{
		List<string> Keys { get; }
	}
}
