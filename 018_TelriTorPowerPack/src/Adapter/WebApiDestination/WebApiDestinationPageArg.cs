/*
 * Options object handed to the destination page; its one flag defaults to true.
 */
namespace TelriTor.PowerPack.Adapter.WebApiDestination
{
	public class WebApiDestinationPageArg
	{
		public bool ReinitializeMetadataOnSave = true;
	}
}
