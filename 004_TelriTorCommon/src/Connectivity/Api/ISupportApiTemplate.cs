/*
 * ISupportApiTemplate names a template; ISupportApiTemplateParameters extends it with a read-only
 * ParametersWithTemplate list.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiTemplate
    {
        string Template { get; set; }
    }

    public interface ISupportApiTemplateParameters : ISupportApiTemplate
    {
        List<IApiParameter> ParametersWithTemplate { get; }
    }


}
