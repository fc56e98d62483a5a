/*
 * Lets an object hold input columns and add one. Every setting of AddInputColumn after datatype
 * defaults to zero, false or null, so a name and a type are enough.
 */
using System.Collections.Generic;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiInputColumns
    {
        List<IApiColumn> InputColumns { get; set; }
        List<IApiColumn> InputColumnsWithTemplate { get; }
        IApiColumn AddInputColumn(string name, SsisDataType datatype, int len = 0, int precision = 0, int scale = 0, bool isKey = false, string functions = null, bool isRaw = false, string alias = null, string valueTemplate = null, bool hideName = false);
    }
}
