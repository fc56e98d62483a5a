/*
 * SSL and TLS version choices. Each version up to TLS 1.2 has an exact member and an "or higher"
 * member, while TLS 1.3 has only the exact one. Default is zero and Any is 65535.
 */
using System.ComponentModel;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Web
{
	//https://en.wikipedia.org/wiki/Transport_Layer_Security. 
	public enum SslVersion
	{
		[Description("System Default")]
		Default,

		[Description("SSL v3.0")]
		Ssl3,
		[Description("SSL v3.0 or higher")]
		Ssl3Plus,
		[Description("TLS v1.0")]
		Tls,
		[Description("TLS v1.0 or higher")]
		TlsPlus,
		[Description("TLS v1.1")]
		Tls11,
		[Description("TLS v1.1 or higher")]
		Tls11Plus,
		[Description("TLS v1.2")]
		Tls12,
        [Description("TLS v1.2 or higher")]
		Tls12Plus,
        [Description("TLS v1.3")]
		Tls13,
        /// <summary>
        /// Any is fixed at 65535, so adding members before it does not change its number.
        /// </summary>
        [Description("Any Version")]
		Any = 65535
    }
}
