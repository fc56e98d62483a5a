namespace TelriTor.Common.Web
{
	/// <summary>
	/// How the next page of a REST API response is requested.
	/// </summary>
	public enum RestApiPagingMode
	{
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
		PageNumber,
		Offset,
		UrlFindPage,
		// Other names the code uses for the same modes.
		Default = ByNextLink,
		Notset = ByNextLink,
		Off = ByNextLink,
		QueryString = ByUrlParameter,
		CustomSearch = ByUrlParameterMulti,
		PathSegment = ByUrlPath,
		HeaderKeyValue = ByResponseHeader,
		HeaderLinks = ByRelLinkInHeader,
		HeaderToken = ByPageTokenInHeader,
		PostBody = ByPostData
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
