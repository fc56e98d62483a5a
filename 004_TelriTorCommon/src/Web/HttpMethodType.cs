/*
 * HTTP method names, standard and extended; GET is the zero value, so an unset field means GET.
 */
using TelriTor.Common.Log;
using TelriTor.Common.Parser;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Web
{
	public enum HttpMethodType
	{
		GET,
		POST,
		PUT,
		HEAD,
		DELETE,
		LIST,
		PATCH,
		COPY,
		OPTIONS,
		LINK,
		UNLINK,
		PURGE,
		UNLOCK,
		VIEW,
		CONNECT
	}
}
