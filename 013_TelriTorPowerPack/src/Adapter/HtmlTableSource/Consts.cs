/*
 * Declares where the HTML comes from, how a table is picked out of it, and the delegate type for
 * handling a per-cell output error.
 */
using TelriTor.PowerPack.Common;
using System.ComponentModel;
using System;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
	public enum AccessMode
	{
		[Description("Direct URL(s)")]
		DirectUrl,
		[Description("Direct HTML String")]
		DirectValue

	}
	public enum TableExtractType
	{
		[Description("Table Number (e.g. 1,2,3...)")]
		ByNumber,

		[Description("CSS Class Name (e.g my-class)")]
		ByCss,

		[Description("XPath for <table> node")]
		ByXPath,

		[Description("XPath for <div> or custom node types")] 
        ByXPathCustom,
    }

	/// <summary>
	/// Because the flag is passed by ref, a handler can set errorIgnoredButNotRedirected, and the
	/// caller reads the new value after the call.
	/// </summary>
	public delegate int HandleErrorForOutputDelegate(ColumnInfoBase ci, int errorBufferRowCnt, Exception ex, object cellData, ref bool errorIgnoredButNotRedirected);
}
