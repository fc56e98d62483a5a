/*
 * Request body content types, each with a Description that names its MIME type. Default is the
 * zero value, and Raw sends no content type.
 */
using System.ComponentModel;

namespace TelriTor.Common.Web
{
	public enum HttpRequestContentType
	{
		[Description("Default")]
		Default,
		[Description("Text (text/plain)")]
		TextPlain,
		[Description("JSON (application/json)")]
		ApplicationJson,
		[Description("XML (application/xml)")]
		ApplicationXml,
		[Description("XML (text/xml)")]
		TextXml,
		[Description("XML (text/xml;charset=UTF-8)")]
		TextXmlUtf8,
		[Description("HTML (text/html)")]
		TextHtml,
		[Description("Form (application/x-www-form-urlencoded)")]
		ApplicationFormUrlencoded,
		[Description("Binary (application/octet-stream)")]
		ApplicationOctetStream,
		[Description("Raw (No content-type)")]
		Raw,
		[Description("Multipart Mixed (multipart/mixed)")]
		MultiPartMixed,
		[Description("GraphQL (application/graphql)")]
		ApplicationGraphql,
		/// <summary>
		/// This alias has the same value as ApplicationFormUrlencoded, so the two compare equal and
		/// either name may be printed for it.
		/// </summary>
		UrlEncoded = ApplicationFormUrlencoded
	}
}
