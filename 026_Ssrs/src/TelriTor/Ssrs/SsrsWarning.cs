/*
 * Holds one server warning as text, filled in by SetSsrsWarning in both services.
 */
namespace TelriTor.Ssrs
{
	public class SsrsWarning
	{
		public string Code;
		public string Severity;
		public string ObjectName;
		public string ObjectType;
		public string Message;

		public SsrsWarning()
		{
		}
	}
}
