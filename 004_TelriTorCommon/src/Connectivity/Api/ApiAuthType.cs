/*
 * Kinds of authentication, held in IApiAuth.AuthType; Notset is 0, the default.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiAuthType
    {
        Notset,
        Http,
        OAuth
    }
}
