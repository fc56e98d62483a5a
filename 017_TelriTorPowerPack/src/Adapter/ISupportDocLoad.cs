/*
 * Lets a component name a raw-document input port and convert documents to JSON text.
 */
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter
{
	public interface ISupportDocLoad
	{
		string PortName { get; }
		string PortDescription { get; }

		string ColumnPatternToAdd { get; }
	}

	public interface ISupportJsonConvert
	{
		string GetJson(string doc);
	}
}
