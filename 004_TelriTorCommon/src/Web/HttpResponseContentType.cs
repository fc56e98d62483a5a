/*
 * Response content kinds: none, JSON, XML, regex or auto, with JsonPath as an alias of Json.
 */
namespace TelriTor.Common.Web
{
	public enum HttpResponseContentType
	{

		None,
		Json,
		Xml,
		Regex,
		Auto,
		JsonPath = Json
	}
}
