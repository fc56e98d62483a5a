namespace TelriTor.Common.Web
{
	/// <summary>
	/// How the next page of a REST API response is requested.
	/// </summary>
	public enum RestApiPagingMode
	{
		Default,
		Off,
		Notset,
		ByNextLink,
		ByUrlParameter,
		ByUrlParameterMulti,
		ByUrlPath,
		ByUrlPageNumber,
		ByPostData,
		ByResponseAttribute,
		ByResponseHeader,
		ByPageParameter,
		ByDoubleRecordParameter,
		ByPageTag_PageNumber,
		ByPageTag_RecordNumber,
		ByPageTokenInHeader,
		ByPageTokenInBody,
		ByRelLinkInHeader,
		QueryString,
		CustomSearch,
		PathSegment,
		HeaderKeyValue,
		HeaderLinks,
		HeaderToken,
		PostBody,
		PageNumber,
		Offset,
		UrlFindPage
	}

	/// <summary>
	/// How the last page is detected when paging by URL.
	/// </summary>
	public enum UrlPagingEndDetectionStrategy
	{
		DetectBasedOnRecordCount,
		DetectWhenResultEmpty,
		FileNotFound,
		DetectBasedOnMultipleRules
	}
}
