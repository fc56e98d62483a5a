/*
 * Defines the shared types of the HTML table source: a callback shape for per-cell error handling
 * and two enums. One enum chooses whether input comes from URLs or a literal HTML string. The
 * other chooses how the table is located.
 */
using static Microsoft.SqlServer.Dts.Pipeline.DataType;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.Windows.Forms;
using Needle.Tasks;
using TelriTor.Core;
using TelriTor.PowerPack.Common;
using System;
using TelriTor.PowerPack.Helpers;
using TelriTor.PowerPack.Helpers.Exceptions;
using Microsoft.SqlServer.Dts.Pipeline.Localization;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common.Config;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    /// <summary>
    /// Handler for a cell that failed; the int return and the ref flag let it report a result and
    /// tell the caller that the error was ignored instead of redirected.
    /// </summary>
    public delegate int HandleErrorForOutputDelegate(ColumnInfoBase ci, int errorBufferRowCnt, Exception ex, object cellData, ref bool errorIgnoredButNotRedirected);

    /// <summary>
    /// No explicit values, so DirectUrl is 0 and DirectValue is 1; reordering or inserting members
    /// shifts these numbers.
    /// </summary>
    public enum AccessMode
    {
        [System.ComponentModel.Description("Direct URL(s)")]
        DirectUrl,
        [System.ComponentModel.Description("Direct HTML String")]
        DirectValue
    }

    /// <summary>
    /// Values run from 0 (ByNumber) to 3 (ByXPathCustom); each Description text is the label shown
    /// for a choice.
    /// </summary>
    public enum TableExtractType
    {
        [System.ComponentModel.Description("Table Number (e.g. 1,2,3...)")]
        ByNumber,
        [System.ComponentModel.Description("CSS Class Name (e.g my-class)")]
        ByCss,
        [System.ComponentModel.Description("XPath for <table> node")]
        ByXPath,
        [System.ComponentModel.Description("XPath for <div> or custom node types")]
        ByXPathCustom
    }

}
