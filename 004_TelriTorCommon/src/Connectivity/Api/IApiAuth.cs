/*
 * An API authentication entry. It joins the API object, ordering, parameter, template and notes
 * contracts, and adds its AuthType, connection string, default service URL and test settings.
 */
using System;
using TelriTor.Common.Util;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiAuth : IApiObject, IComparable<ISupportApiOrder>, ISupportApiParameters, ISupportApiTemplateParameters, ISupportApiTemplate, ISupportApiNotes
    {
        string TestParameters { get; set; }
        string TestEndPoint { get; set; }
        bool TestParser { get; set; }
        ApiAuthType AuthType { get; set; }
        string ConnectionString { get; set; }
        string DefaultServiceUrl { get; set; }
    }
}
