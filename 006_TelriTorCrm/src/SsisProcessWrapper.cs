/*
 * Pairs a list of column descriptions with an untyped describe result object.
 */
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.Crm
{
    internal class SsisProcessWrapper
    {
        public List<IColumnInfo> SsisColumns { get; set; }
        public object DescribeResult { get; set; }
    }
}
