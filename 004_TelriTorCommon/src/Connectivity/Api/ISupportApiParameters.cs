/*
 * Lets an object hold parameters, add them, and apply them to an instance through ApplyProperties.
 * In ApplyProperties both extra lists default to null and skipScopedProp defaults to true. In both
 * Add methods, required defaults to false and target defaults to an empty string.
 */
using System.Collections.Generic;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiParameters
    {
        List<IApiParameter> Parameters { get; set; }
        void ApplyProperties(List<IApiParameter> props, object instance, List<IApiParameter> listSupportedParams = null, List<IApiParameter> listOverridenParams = null, bool skipScopedProp=true);
        IApiParameter AddPropertyParameter(string name, string value, bool required = false, string target = "");
        IApiParameter AddParameter(string name, string value, ApiParameterType type = ApiParameterType.Default, bool required = false, string target = "");
    }
}
