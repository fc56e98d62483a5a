/*
 * Declares metadata about one CRM object: its name, fields, raw describe result and columns.
 */
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.Crm
{
    internal interface ICrmMetadataSource
    {
        List<IColumnInfo> SsisColumns { get; set; }
        IEnumerable<object> Fields { get; }
        object DescribeResult { get; set; }
        string ObjectName { get; }
    }
}
