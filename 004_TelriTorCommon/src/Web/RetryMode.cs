/*
 * When a failed web request is retried: never, on any web, IO or timeout error, on matching status
 * codes, or on matching message text. Lists are separated by '|', as in 429|501.
 */
using System.ComponentModel;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Web
{
	public enum RetryMode
	{
		[Description("Do not retry")]
		None,

		[Description("Retry for any web, io, timeout errors")]
		RetryAny,

		[Description("Retry for throttling or matching HTTP status code(s)  (e.g. 429|501)")]
		RetryWhenStatusCodeMatch,

		[Description("Retry if error message contains specified string(s) (e.g. nessage1|message2)")]
		RetryWhenMessageMatch
	}
}
