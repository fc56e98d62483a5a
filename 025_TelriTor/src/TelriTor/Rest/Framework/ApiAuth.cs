using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// A way to sign in to the service (&lt;Auth Name="http" ConnectionString="CredentialType=Basic" /&gt;).
    /// ConnectionString configures the HTTP connection the requests go through; the REST
    /// connection's own credentials are added to it.
    /// </summary>
    public class ApiAuth : ApiParameterizedObject, IApiAuth
    {
        public ApiAuth(IApiConfig config) : base(config)
        {
        }

        public string TestParameters { get; set; }
        public string TestEndPoint { get; set; }
        public bool TestParser { get; set; }
        public ApiAuthType AuthType { get; set; }
        public string ConnectionString { get; set; }
        public string DefaultServiceUrl { get; set; }
        public string Notes { get; set; }
    }
}
