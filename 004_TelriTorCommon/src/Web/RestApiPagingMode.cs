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
		ByPostData,
		ByResponseHeader,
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
		ByResponseAttribute = ByNextLink,
		QueryString = ByUrlParameter,
		ByPageParameter = ByUrlParameter,
		ByUrlPageNumber = ByUrlParameter,
		CustomSearch = ByUrlParameterMulti,
		ByDoubleRecordParameter = ByUrlParameterMulti,
		PathSegment = ByUrlPath,
		ByPageTag_PageNumber = ByUrlPath,
		ByPageTag_RecordNumber = ByUrlPath,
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
