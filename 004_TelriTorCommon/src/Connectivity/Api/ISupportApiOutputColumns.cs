/*
 * Lets an object hold output columns and add one. AddOutputColumn takes alias before precision and
 * scale, while AddInputColumn takes it after them, so positional calls differ between the two.
 */
using System.Collections.Generic;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiOutputColumns
    {
        List<IApiColumn> OutputColumns { get; set; }
        List<IApiColumn> OutputColumnsWithTemplate { get; }

        IApiColumn AddOutputColumn(string name, SsisDataType datatype, int len = 0, string alias = null, 
            int precision = 0, int scale = 0, string functions = null, string valueTemplate = null);
    }
}
